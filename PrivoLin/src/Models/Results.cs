namespace PrivoLin
{
    /// <summary>
    /// Replies of the web service: error is "0" on success, else msg tells why.
    /// </summary>
    public class ErrorChecker
    {
        public string error { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// Outcome of checking one reply, as returned by Settings.CheckError.
    /// </summary>
    public class ErrorCheckerResult
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }

    public class LoginResult : ErrorChecker
    {
        public User data { get; set; }
    }

    /// <summary>
    /// Adds no data field to error and msg.
    /// </summary>
    public class CreateAccountResult : ErrorChecker
    {
    }

    public class AutoQTextResult : ErrorChecker
    {
        public AutoQText data { get; set; }
    }

    public class AutoQText
    {
        public string text { get; set; }
    }

    public class ForgetPassword : ErrorChecker
    {
        public ForgetPasswordData data { get; set; }
    }

    public class ForgetPasswordData
    {
        /// <summary>
        /// The member value that ForgetPasswordScreen hands to the code screen as UserId.
        /// </summary>
        public string member { get; set; }
    }
}
