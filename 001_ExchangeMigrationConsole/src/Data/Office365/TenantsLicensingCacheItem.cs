/*
 * One tenant's cached licensing plans, stamped with the local time the item was built. The cache
 * manager uses that stamp to expire the entry after an hour.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ExchangeMigration.Console.Data.Office365
{
  [DataContract(Namespace = "http://www.calnelia.com")]
  public class TenantsLicensingCacheItem
  {
    [DataMember]
    public Guid TenantID { get; private set; }

    [DataMember]
    public List<LicensingPlanDescription> Plans { get; private set; }

    [DataMember]
    public DateTime TimeStamp { get; private set; }

    /// <summary>
    /// Used in case when license plans are retrieved.
    /// </summary>
    public TenantsLicensingCacheItem(Guid tenantID)
    {
      TenantID = tenantID;
      Plans = new List<LicensingPlanDescription>();
      // Local time, not UTC. Lookups compare it against DateTime.Now.
      TimeStamp = DateTime.Now;
    }

    public TenantsLicensingCacheItem(Guid tenantID, IEnumerable<LicensingPlanDescription> plans) :
    this(tenantID)
    {
      Plans.AddRange(plans);
    }
  }
}
