// Stand-in for the maker's EVVEREL.Graph.Client.Services.Licenses: the tenant's subscribed SKUs
// (GET /subscribedSkus) with their units.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MailServers;
using Microsoft.Graph;

namespace EVVEREL.Graph.Client.Services.Licenses
{
    public interface ILicensesService
    {
        Task<IList<LicenseDesc>> GetLicensesAsync(CancellationToken cancellation);
    }

    public class LicenseDesc
    {
        internal LicenseDesc(Organization tenant, OrgLicense license)
        {
            string strInitialDomain = tenant.Domains.FirstOrDefault(d => d.EndsWith(".onmicrosoft.com", StringComparison.OrdinalIgnoreCase)) ?? tenant.Name;
            Id = license.SkuId;
            SkuPartNumber = license.SkuPartNumber;
            AccountSkuId = strInitialDomain.Split('.')[0] + ":" + license.SkuPartNumber;
            ActiveUnits = license.Enabled;
            WarningUnits = license.Warning;
            ConsumedUnits = tenant.Users.Count(u => u.Licenses.Contains(license.SkuId));
            ServicePlans = license.ServicePlans ?? new List<string>();
        }

        /// <summary>SKU id.</summary>
        public Guid Id { get; private set; }
        public string SkuPartNumber { get; private set; }
        /// <summary>"tenant:SKU", e.g. "fabrikam:ENTERPRISEPACK".</summary>
        public string AccountSkuId { get; private set; }
        public int ActiveUnits { get; private set; }
        public int WarningUnits { get; private set; }
        /// <summary>Units assigned to users.</summary>
        public int ConsumedUnits { get; private set; }
        public IList<string> ServicePlans { get; private set; }

        /// <summary>
        /// The SKU includes an Exchange Online mailbox plan (EXCHANGE_S_FOUNDATION, part of many
        /// SKUs, gives no mailbox).
        /// </summary>
        public bool IsLicensedToCreateMailbox()
        {
            return ServicePlans.Any(p => p.StartsWith("EXCHANGE_S_", StringComparison.OrdinalIgnoreCase) && !string.Equals(p, "EXCHANGE_S_FOUNDATION", StringComparison.OrdinalIgnoreCase));
        }
    }

    public class LicensesService : ILicensesService
    {
        private readonly GraphServiceClient m_client;

        public LicensesService(GraphServiceClient client)
        {
            m_client = client ?? throw new ArgumentNullException(nameof(client));
        }

        public async Task<IList<LicenseDesc>> GetLicensesAsync(CancellationToken cancellation)
        {
            Organization tenant = await GraphRequest.AuthorizeAsync(m_client, "/subscribedSkus", cancellation,
                "Organization.Read.All", "Directory.Read.All", "Directory.ReadWrite.All").ConfigureAwait(false);
            return tenant.Licenses.Select(l => new LicenseDesc(tenant, l)).ToList();
        }
    }
}
