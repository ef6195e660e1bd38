using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace PrivoLin.Tests
{
    public class AccountTests : DeviceTest
    {
        public AccountTests(AppFixture server) : base(server) { }

        /// <summary>The number of the screen line that holds the text.</summary>
        internal static int NumberOf(string screen, string text) =>
            int.Parse(Regex.Match(screen.Split('\n').First(l => l.Contains(text)), @"^\[(\d+)\]").Groups[1].Value);

        [Fact]
        public void LogInChecksTheFieldsAndTheServer_AndShowsThePassword()
        {
            // A fresh address each run, because the server keeps its accounts in memory for its
            // whole life and refuses an email it already holds.
            var email = Guid.NewGuid().ToString("N") + "@example.org";
            Server.Register(email, "secret1");
            StartAtLogin();
            Phone.Tap("Log In");
            // The checks are reached in order: empty email, empty password, short password, bad
            // email format, and then the server's answer. Each step fixes only the one field that
            // the next check needs.
            WaitForToast("Please Enter Your Email");
            Phone.Type("Email Address", email);
            Phone.Tap("Log In");
            WaitForToast("Please Enter Password");
            // "abc" has three characters, which is too short.
            Phone.Type("Password", "abc");
            Phone.Tap("Log In");
            WaitForToast("Short Password Length..!");
            // "wrongpw" is long enough, so only the email format can fail here.
            Phone.Type("Email Address", "nobody-at-example.org");
            Phone.Type("Password", "wrongpw");
            Phone.Tap("Log In");
            WaitForToast("Please Enter Valid Email");
            // The password is still "wrongpw", so the server refuses the login.
            Phone.Type("Email Address", email);
            Phone.Tap("Log In");
            WaitForToast("Invalid Login Credentials");

            Phone.Tap("Show");
            Assert.Contains("[Password: wrongpw]", Phone.WaitFor("Hide"));
            Phone.Tap("Hide");
            // Seven asterisks, one for each character of "wrongpw".
            Assert.Contains("[Password: *******]", Phone.WaitFor("Show"));

            Phone.Type("Password", "secret1");
            Phone.Tap("Log In");
            Phone.WaitFor("Good morning everyone");
        }

        void FillAccountForm(string email)
        {
            Phone.Type("Full Name", "Ann Presenter");
            Phone.Type("Email", email);
            Phone.Type("Mobile Number", "0501234567");
            Phone.Type("Password", "secret1");
            Phone.Type("Confirm Password", "secret1");
            Phone.Pick("Nationality", 2);
            Phone.Pick("Residence", 10);
            Phone.Tap("Female");
        }

        [Fact]
        public void CreateAccountChecksTheFormRegistersAndRefusesATakenEmail()
        {
            var email = Guid.NewGuid().ToString("N") + "@example.org";
            StartAtLogin();
            Phone.Tap("CreateAccount.png");
            Phone.WaitFor("Full Name");
            Phone.Tap("Create Account");
            WaitForToast("Please enter your full name");
            FillAccountForm(email);
            // A mismatched confirmation, tried before the terms box is ticked.
            Phone.Type("Confirm Password", "secret2");
            Phone.Tap("Create Account");
            WaitForToast("Password field should match confirm password field");
            Phone.Type("Confirm Password", "secret1");
            Phone.Tap("Create Account");
            WaitForToast("you have to accept our terms of service to be able to create an account");

            // The picks 2 and 10 from FillAccountForm must show as these names.
            var screen = Phone.WaitFor("{Residence: United Kingdom}");
            Assert.Contains("{Nationality: United Arab Emirates}", screen);
            Phone.Tap("Terms of Service");
            Phone.WaitFor("Terms And Conditions");
            Phone.Back();
            screen = Phone.WaitFor("I agree to the Terms of Service");
            // The terms checkbox has no text. It sits on the line just above its label, so it is
            // tapped by that number.
            Phone.Tap((NumberOf(screen, "I agree to the Terms of Service") - 1).ToString());
            Phone.Tap("Create Account");
            Phone.WaitFor("(alert) Portal: Your account has been created successfully");
            // The alert must be answered before the login screen comes back.
            Phone.Answer("Ok");
            Phone.WaitFor("Forgot your password?");

            Phone.Tap("CreateAccount.png");
            Phone.WaitFor("Full Name");
            FillAccountForm(email);
            screen = Phone.Look();
            Phone.Tap((NumberOf(screen, "I agree to the Terms of Service") - 1).ToString());
            Phone.Tap("Create Account");
            // The account made above still exists, so the same email is refused.
            WaitForToast("This email is already registered");

            Phone.Back();
            Phone.WaitFor("Forgot your password?");
            LogIn(email, "secret1");
        }

        [Fact]
        public void ForgotPasswordMailsACodeThatLetsTheUserSetANewPassword()
        {
            var email = Guid.NewGuid().ToString("N") + "@example.org";
            Server.Register(email, "secret1");
            StartAtLogin();
            Phone.Tap("Forgot your password?");
            Phone.WaitFor("Forget Password");
            Phone.Tap("Sign Up Now!");
            Phone.WaitFor("Full Name");
            Phone.Back();
            Phone.WaitFor("Forget Password");
            Phone.Type("Email Address", "nobody@example.org");
            Phone.Tap("Reset");
            WaitForToast("Email is not found");

            Phone.Type("Email Address", email);
            Phone.Tap("Reset");
            var screen = Phone.WaitFor("Verify Security Code");
            var mail = Assert.Single(Server.Mails());
            Assert.Contains("To: " + email, mail);
            // The server draws six-digit codes from 100000 to 999999.
            var code = Regex.Match(mail, @"code is (\d{6})").Groups[1].Value;
            // The code field has no label, so its line reads "[: ]". "000000" is below 100000, so
            // it can never match.
            Phone.Type(NumberOf(screen, "[: ]").ToString(), "000000");
            Phone.Tap("Continue");
            WaitForToast("Security code is not matching with the security code which we sent to you");
            // This uses the earlier screen text, because after typing the field no longer reads
            // "[: ]".
            Phone.Type(NumberOf(screen, "[: ]").ToString(), code);
            Phone.Tap("Continue");
            Phone.WaitFor("Reset your password");
            // "newpass1" has eight characters, which passes the server's six-character minimum.
            Phone.Type("Type your new password", "newpass1");
            Phone.Type("Re-type your password", "newpass2");
            Phone.Tap("Continue");
            WaitForToast("Password is not matching");
            Phone.Type("Re-type your password", "newpass1");
            Phone.Tap("Continue");
            Phone.WaitFor("Your password has been changed successfully");
            Phone.Answer("Ok");
            Phone.WaitFor("Forgot your password?");
            LogIn(email, "newpass1");
        }

        [Fact]
        public void ProfileShowsTheAccount()
        {
            var email = Guid.NewGuid().ToString("N") + "@example.org";
            StartLoggedIn(email);
            Phone.Tap("01 user profile-grey.png");
            var screen = Phone.WaitFor("Profile Information");
            foreach (var value in new[] { "Test User", "Egypt", "United Kingdom", "Male", email, "0123456789" })
                Assert.Contains(value, screen);
            Phone.Tap("Back");
            Phone.WaitFor("Create your own script");
        }
    }
}
