// Stand-in for the maker's EVVEREL.Licensing.Http.WebRequestHandlerFactory and, behind it, the licence server: the
// handler contacts no host and answers every request itself, with a refusal.
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EVVEREL.Licensing.Http
{
    public static class WebRequestHandlerFactory
    {
        /// <summary>
        /// The handler that carries the licensing client's requests. The certificate arguments go unused: no request
        /// leaves the process.
        /// </summary>
        public static HttpMessageHandler CreateLicensingHandler(string clientCertificateThumbprint, bool checkServerCertificate)
        {
            return new LicenseServerStandIn();
        }

        /// <summary>
        /// The licence server: it issues no licence, so every request is answered 403 with the reason.
        /// </summary>
        private sealed class LicenseServerStandIn : HttpMessageHandler
        {
            private const string RefusalMessage = "The licence server refuses the request: it issues no licence.";

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                cancellationToken.ThrowIfCancellationRequested();
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.Forbidden) { RequestMessage = request, Content = new StringContent(RefusalMessage) });
            }
        }
    }
}
