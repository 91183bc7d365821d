// Stand-in for Limilabs' IMAP client (Limilabs.Client.IMAP.Imap, Mail.dll), which is not served on NuGet: the
// members the console calls, handing on to MailKit's ImapClient.
using System;
using System.Security.Authentication;
using MailKit.Net.Imap;
using MailKit.Security;

namespace Limilabs.Client
{
    public class SSLConfiguration
    {
        public SslProtocols EnabledSslProtocols { get; set; } = SslProtocols.Default;
    }
}

namespace Limilabs.Client.IMAP
{
    public class Imap : IDisposable
    {
        private readonly ImapClient m_client = new ImapClient();

        public SSLConfiguration SSLConfiguration { get; } = new SSLConfiguration();

        /// <summary>
        /// Connects without encryption and reads the server's greeting.
        /// </summary>
        public void Connect(string host, int port)
        {
            m_client.Connect(host, port, SecureSocketOptions.None);
        }

        /// <summary>
        /// Connects over TLS with the configured protocols and reads the server's greeting.
        /// </summary>
        public void ConnectSSL(string host, int port)
        {
            m_client.SslProtocols = SSLConfiguration.EnabledSslProtocols;
            m_client.Connect(host, port, SecureSocketOptions.SslOnConnect);
        }

        public void Dispose()
        {
            m_client.Dispose();
        }
    }
}
