namespace PrivoLin
{
    public interface IMailSender
    {
        /// <summary>
        /// All server settings come in on each call. The result is reported as a bool.
        /// </summary>
        bool SendEmail(string From, string To, string CCMail, string Subject, string Body, int Port, string UserName, string Password, string Host, bool EnableSsl);
    }
}
