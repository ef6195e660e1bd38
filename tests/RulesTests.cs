using Xunit;

namespace PrivoLin.Tests
{
    /// <summary>The rules the jobs rest on that need no device.</summary>
    public class RulesTests
    {
        /// <summary>
        /// Needs an "@" and a dot in the domain with text after it; a domain without a dot is
        /// rejected.
        /// </summary>
        [Theory]
        [InlineData("someone@example.org", true)]
        [InlineData("a.b@mail.example.co", true)]
        [InlineData("", false)]
        [InlineData("someone.example.org", false)]
        [InlineData("someone@example", false)]
        [InlineData("some.one@example.", false)]
        [InlineData("first.last@localhost", false)]
        public void EmailRule(string email, bool valid)
        {
            Assert.Equal(valid, Settings.IsValidEmail(email));
        }

        [Fact]
        public void ServerReplyIsCutFromItsWrapperAndCheckedForError()
        {
            // GetJson keeps only the text inside the XML string wrapper and returns unwrapped
            // input as it is.
            var wrapped = "<?xml version=\"1.0\"?><string xmlns=\"urn:x\">{\"error\":\"0\",\"msg\":\"\"}</string>";
            Assert.Equal("{\"error\":\"0\",\"msg\":\"\"}", Settings.GetJson(wrapped));
            Assert.Equal("{\"error\":\"1\"}", Settings.GetJson("{\"error\":\"1\"}"));

            // Error "0" passes; error "1" fails and carries msg as Message.
            Assert.True(Settings.CheckError(Settings.GetJson(wrapped)).IsSuccess);
            var failed = Settings.CheckError("{\"error\":\"1\",\"msg\":\"Wrong code\"}");
            Assert.False(failed.IsSuccess);
            Assert.Equal("Wrong code", failed.Message);
        }

        /// <summary>
        /// Leading spaces are skipped. Text that starts in Arabic fails even with a later Latin
        /// letter, and empty text fails.
        /// </summary>
        [Theory]
        [InlineData("Hello there", true)]
        [InlineData("   Hi", true)]
        [InlineData("مرحبا", false)]
        [InlineData("مرحبا بكم a", false)]
        [InlineData("", false)]
        public void EnglishIsJudgedByTheFirstFiveLetters(string text, bool english)
        {
            Assert.Equal(english, Settings.IsEnglish(text));
        }
    }
}
