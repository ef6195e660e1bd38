using System;
using System.IO;
using Xunit;
using static PrivoLin.Tests.AccountTests;

namespace PrivoLin.Tests
{
    public class SettingsTests : DeviceTest
    {
        public SettingsTests(AppFixture server) : base(server) { }

        void OpenSettings(string item)
        {
            Phone.Tap("04 settings-grey.png");
            Phone.WaitFor("Change Password");
            Phone.Tap(item);
        }

        [Fact]
        public void LogoutSendsTheUserToLogin_AlsoAfterARestart()
        {
            StartLoggedIn();
            OpenSettings("Logout");
            Phone.WaitFor("Forgot your password?");
            // A restart after logout still opens at login.
            Start();
            Phone.WaitFor("Forgot your password?");
        }

        [Fact]
        public void InstructionsFromSettingsLetTheNextRecordingSkipThem()
        {
            StartLoggedIn();
            OpenSettings("Instructions");
            Phone.WaitFor("Step One");
            // Next walks Two to Five. Previous steps back to Four, and Start leaves from the last
            // step.
            foreach (var step in new[] { "Step Two", "Step Three", "Step Four", "Step Five" })
            {
                Phone.Tap("Next");
                Phone.WaitFor(step);
            }
            Phone.Tap("Previous");
            Phone.WaitFor("Step Four");
            Phone.Tap("Next");
            Phone.Tap("Start");
            Phone.WaitFor("Create your own script");
            // Right after instructions from settings, the camera opens with no instructions.
            Phone.Tap("Good morning everyone");
            Phone.WaitFor("Record Video");

            // The skip lasts one recording only: the next opening shows Step One again.
            Phone.Back();
            Phone.Tap("Good morning everyone");
            Phone.WaitFor("Step One");
        }

        [Fact]
        public void ChangePasswordCancelsBackToSettings_AndChangesTheLoggedInUsersPassword()
        {
            var email = Guid.NewGuid().ToString("N") + "@example.org";
            StartLoggedIn(email);
            OpenSettings("Change Password");
            Phone.WaitFor("Reset your password");
            // Cancel returns to the settings list, where "Contact Us" marks arrival.
            Phone.Tap("Cancel");
            Phone.WaitFor("Contact Us");
            Phone.Tap("Change Password");
            Phone.Type("Type your new password", "changed1");
            Phone.Type("Re-type your password", "changed1");
            Phone.Tap("Continue");
            Phone.WaitFor("Your password has been changed successfully");
            Phone.Answer("Ok");
            Phone.WaitFor("Contact Us");
            Phone.Tap("Logout");
            Phone.WaitFor("Forgot your password?");
            // Only the new password is used, so the change must have reached the server.
            LogIn(email, "changed1");
        }

        [Fact]
        public void ArabicShowsTheArabicSamples()
        {
            StartLoggedIn();
            OpenSettings("Language");
            Phone.WaitFor("Please select your language");
            Phone.Tap("العربية");
            // Arabic samples replace the English ones, and the tab label changes to Arabic.
            var screen = Phone.WaitFor("صباح الخير");
            Assert.DoesNotContain("Good morning everyone", screen);
            Assert.Contains("النصوص", screen);
        }

        [Fact]
        public void ContactUsChecksTheFormAndMailsTheMessage()
        {
            StartLoggedIn();
            OpenSettings("Contact Us");
            var screen = Phone.WaitFor("Your Message");
            // The message box is the unlabelled "[: ]" field; its number is read once and reused.
            var message = NumberOf(screen, "[: ]").ToString();
            // Checks come in order: a one-letter name, then a one-letter message, then an address
            // without "@".
            Phone.Type("Name", "B");
            Phone.Tap("Send");
            WaitForToast("Please enter your name");
            Phone.Type("Name", "Bob Viewer");
            Phone.Type(message, "x");
            Phone.Tap("Send");
            WaitForToast("Please enter your message");
            Phone.Type(message, "Loved the teleprompter");
            Phone.Type("Email", "bob-at-example.org");
            Phone.Tap("Send");
            WaitForToast("Please enter valid email");
            // Rejected forms send no mail.
            Assert.Empty(Server.Mails());

            Phone.Type("Email", "bob@example.org");
            var smtp = Environment.GetEnvironmentVariable("PRIVOLIN_SMTP_SERVER");
            // Points SMTP at an unused port, which needs the app to read the variable on each
            // send. The finally restores it for the retry and for later tests.
            Environment.SetEnvironmentVariable("PRIVOLIN_SMTP_SERVER", "127.0.0.1:" + AppFixture.FreePort());
            try
            {
                Phone.Tap("Send");
                WaitForToast("Please check your internet connection or try again later");
            }
            finally
            {
                Environment.SetEnvironmentVariable("PRIVOLIN_SMTP_SERVER", smtp);
            }
            Phone.Tap("Send");
            Phone.WaitFor("Your message has been sent successfully");
            Phone.Answer("Ok");
            Phone.WaitFor("Create your own script");
            // Exactly one mail, so the failed attempt sent nothing.
            var mail = Assert.Single(Server.Mails());
            Assert.Contains("Name: Bob Viewer", mail);
            Assert.Contains("Email: bob@example.org", mail);
            Assert.Contains("Message: Loved the teleprompter", mail);
        }
    }
}
