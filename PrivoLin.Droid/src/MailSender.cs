using System;
using System.Net;
using System.Net.Mail;
using PrivoLin;

namespace PrivoLin.Droid
{
    /// <summary>
    /// Sends through SMTP with the values given. PRIVOLIN_SMTP_SERVER (host:port), when set,
    /// names the server to use instead, without TLS or login.
    /// </summary>
    public class MailSender : IMailSender
    {
        public bool SendEmail(string From, string To, string CCMail, string Subject, string Body, int Port, string UserName, string Password, string Host, bool EnableSsl)
        {
            try
            {
                var server = Environment.GetEnvironmentVariable("PRIVOLIN_SMTP_SERVER");
                // LastIndexOf lets the host part contain colons. A value with no colon uses the
                // given settings. A non-numeric port makes int.Parse throw, which returns false.
                var colon = server?.LastIndexOf(':') ?? -1;
                using (var client = colon < 0
                    ? new SmtpClient(Host, Port) { EnableSsl = EnableSsl, Credentials = new NetworkCredential(UserName, Password) }
                    : new SmtpClient(server.Substring(0, colon), int.Parse(server.Substring(colon + 1))))
                using (var message = new MailMessage(From, To, Subject, Body))
                {
                    message.ReplyToList.Add(CCMail);
                    client.Send(message);
                }
                return true;
            }
            catch (Exception)
            {
                // Every failure, parsing included, is reported only as false.
                return false;
            }
        }
    }
}
