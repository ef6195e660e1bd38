using Xunit;
using static PrivoLin.Tests.AccountTests;

namespace PrivoLin.Tests
{
    public class ScriptsTests : DeviceTest
    {
        public ScriptsTests(AppFixture server) : base(server) { }

        void OpenActions(string subject)
        {
            var screen = Phone.WaitFor(subject);
            // A row's action button is numbered one before its subject text.
            Phone.Tap((NumberOf(screen, subject) - 1).ToString());
            Phone.WaitFor("(sheet) Focus: [View] [Edit] [Delete] [Cancel]");
        }

        [Fact]
        public void OwnScriptsComeBeforeTheSamples_AndCanBeSearchedViewedEditedAndDeletedForGood()
        {
            StartLoggedIn();
            Phone.Tap("Create your own script");
            var screen = Phone.WaitFor("Add Script");
            Phone.Tap("Save");
            WaitForToast("Please enter the title");
            Phone.Type("Title", "Quarterly Review");
            // The script body is the unlabelled "[: ]" field.
            Phone.Type(NumberOf(screen, "[: ]").ToString(), "Sales grew in every region this quarter");
            Phone.Tap("Save");
            screen = Phone.WaitFor("Quarterly Review");
            // "Sales grew in every region this quarter" counts 7 words.
            Assert.Contains("[3] Quarterly Review\n[4] 7 Words", screen);
            // The samples still follow the account's own script.
            Assert.Contains("Every great presentation", screen);

            Phone.Tap("Search.png");
            // Upper-case "QUARTERLY" finds "Quarterly Review", so search ignores case.
            Phone.Type("Search", "QUARTERLY");
            screen = Phone.WaitFor("[Search: QUARTERLY]");
            Assert.Contains("Quarterly Review", screen);
            Assert.DoesNotContain("Good morning everyone", screen);
            // A null text must bring back the full list too; the empty string then leaves the box
            // blank.
            Phone.Type("Search", null);
            Assert.Contains("Good morning everyone", Phone.Look());
            Phone.Type("Search", "");

            OpenActions("Quarterly Review");
            Phone.Answer("View");
            screen = Phone.WaitFor("Sales grew in every region this quarter");
            // View mode offers no Save.
            Assert.DoesNotContain("Save", screen);
            Phone.Back();

            OpenActions("Quarterly Review");
            Phone.Answer("Edit");
            Phone.WaitFor("Edit Script");
            Phone.Type("Title", "Annual Review");
            Phone.Tap("Save");
            screen = Phone.WaitFor("Annual Review");
            Assert.DoesNotContain("Quarterly Review", screen);

            OpenActions("Annual Review");
            Phone.Answer("Delete");
            Phone.WaitFor("Are you sure you want to delete this Script?");
            Phone.Answer("Yes");
            screen = Phone.WaitFor("Good morning everyone");
            Assert.DoesNotContain("Annual Review", screen);

            // After a restart the deleted script stays gone.
            Start();
            screen = Phone.WaitFor("Good morning everyone");
            Assert.DoesNotContain("Annual Review", screen);
        }

        [Fact]
        public void ASampleOpensReadOnly()
        {
            StartLoggedIn();
            var screen = Phone.WaitFor("Good morning everyone");
            Phone.Tap((NumberOf(screen, "Good morning everyone") - 1).ToString());
            screen = Phone.WaitFor("Good morning everyone and thank you for joining us today.");
            // A sample opens directly, with no action sheet.
            Assert.DoesNotContain("(sheet)", screen);
            Assert.DoesNotContain("Save", screen);
        }
    }
}
