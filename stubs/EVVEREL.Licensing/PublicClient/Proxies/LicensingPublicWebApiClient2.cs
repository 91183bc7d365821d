// Stand-in for the maker's EVVEREL.Licensing.PublicClient.Proxies.LicensingPublicWebApiClient2: posts the console's
// licence requests to the licence server through the HttpClient it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EVVEREL.Licensing.Models;
using EVVEREL.Licensing.Models.Exceptions;

namespace EVVEREL.Licensing.PublicClient.Proxies
{
    public class LicensingPublicWebApiClient2 : ILicensingPublicWebApiClient
    {
        private readonly HttpClient m_httpClient;
        private readonly Uri m_serviceUrl;
        private readonly ProductSeatVersion m_seatVersion;

        public LicensingPublicWebApiClient2(HttpClient httpClient, string publicServiceUrl, ProductSeatVersion seatVersion)
        {
            m_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            m_serviceUrl = new Uri(publicServiceUrl.EndsWith("/") ? publicServiceUrl : publicServiceUrl + "/");
            m_seatVersion = seatVersion;
        }

        public Task<LicenseKeyDesc> GetLicense(string productId, string licenseKey, string trialId, CancellationToken cancellation)
        {
            return Post("license", productId, licenseKey, trialId, cancellation);
        }

        public Task<LicenseKeyDesc> ActivateLicenseKey(string productId, string licenseKey, string trialId, CancellationToken cancellation)
        {
            return Post("activation", productId, licenseKey, trialId, cancellation);
        }

        /// <summary>
        /// 404 means no licence (null); any other failure throws LicensingException with the server's text.
        /// </summary>
        private async Task<LicenseKeyDesc> Post(string strResource, string productId, string licenseKey, string trialId, CancellationToken cancellation)
        {
            var fields = new Dictionary<string, string>
            {
                { "product", productId ?? string.Empty },
                { "key", licenseKey ?? string.Empty },
                { "trialId", trialId ?? string.Empty },
                { "seats", m_seatVersion.ToString() },
            };
            using (var content = new FormUrlEncodedContent(fields))
            using (var response = await m_httpClient.PostAsync(new Uri(m_serviceUrl, strResource), content, cancellation).ConfigureAwait(false))
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                    return null;

                string strBody = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    throw new LicensingException(string.IsNullOrWhiteSpace(strBody) ? response.ReasonPhrase : strBody);

                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(strBody)))
                    return (LicenseKeyDesc)new DataContractJsonSerializer(typeof(LicenseKeyDesc)).ReadObject(stream);
            }
        }
    }
}
