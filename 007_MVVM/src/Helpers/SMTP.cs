using System;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;

namespace Helpers
{
    /// <summary>Sends mail through the SMTP server of the settings (ServerEmail, ServerPort, EmailLogin, EmailPass);
    /// a server on this machine (ServerEmail "localhost" or a loopback address, for a try) is spoken to without TLS.</summary>
    public class SMTP
    {
        private readonly string _host;
        private readonly string _login;
        private readonly int _port;
        private readonly string _password;

        public SMTP(string host, string login, int port, string password)
        {
            _host = host;
            _login = login;
            _port = port;
            _password = password;
        }

        /// <summary>Sends the mail from the login's address; a failure's message goes to onError.</summary>
        public async Task SendMail(string to, string body, string subject, Action<string> onError)
        {
            try
            {
                using (var client = new SmtpClient(_host, _port))
                using (var message = new MailMessage(_login, to, subject, body))
                {
                    client.EnableSsl = !(_host == "localhost" || (IPAddress.TryParse(_host, out var address) && IPAddress.IsLoopback(address)));
                    client.DeliveryMethod = SmtpDeliveryMethod.Network;
                    client.Credentials = new NetworkCredential(_login, _password);
                    await client.SendMailAsync(message);
                }
            }
            catch (Exception ex)
            {
                onError?.Invoke(ex.InnerException?.Message ?? ex.Message);
            }
        }
    }
}
