using System.IO;
using Xunit;

namespace PrivoLin.Tests
{
    public class StartTests : DeviceTest
    {
        public StartTests(AppFixture server) : base(server) { }

        [Fact]
        public void FirstRunGoesFromSplashToLanguageWelcomeAndLogin_ThenTheLanguageIsKept()
        {
            // The splash shows "Loading" first.
            Assert.Contains("Loading", Start());
            Phone.WaitFor("Please select your language");
            Phone.Tap("English");
            Phone.WaitFor("Join The Experience");
            Phone.Tap("Join The Experience");
            Phone.WaitFor("Forgot your password?");

            // A restart keeps the chosen language and skips the language screen.
            Start();
            var screen = Phone.WaitFor("Forgot your password?");
            Assert.DoesNotContain("Please select your language", screen);

            // An empty Cash.txt counts as no saved choice, so the language screen returns.
            File.WriteAllText(Path.Combine(Storage, "files", "Cash.txt"), "");
            Start();
            Phone.WaitFor("Please select your language");
        }

        [Fact]
        public void BackReturnsToThePreviousScreen_AndOnTheFirstScreenClosesTheApp()
        {
            Start();
            Phone.WaitFor("English");
            Phone.Tap("English");
            Phone.WaitFor("Join The Experience");
            Phone.Back();
            Phone.WaitFor("Please select your language");
            // Chosen again, English leads straight to login, without the welcome screen.
            Phone.Tap("English");
            Phone.WaitFor("Forgot your password?");
            Phone.Tap("Forgot your password?");
            Phone.WaitFor("Forget Password");
            Phone.Tap("Back.png");
            Phone.WaitFor("Forgot your password?");
            // Back from login returns to the language screen. Back there closes the app.
            Phone.Back();
            Phone.WaitFor("Please select your language");
            Assert.False(Phone.Closed);
            Phone.Back();
            Assert.True(Phone.Closed);
        }
    }
}
