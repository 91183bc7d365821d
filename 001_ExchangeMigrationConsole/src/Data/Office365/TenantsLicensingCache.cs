/*
 * The root data-contract object saved as the tenant licensing cache file. It holds one list of
 * tenant entries, which starts empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ExchangeMigration.Console.Data.Office365
{
  [DataContract(Namespace = "http://www.calnelia.com")]
  public class TenantsLicensingCache
  {
    [DataMember]
    public List<TenantsLicensingCacheItem> Tenants { get; private set; }

    public TenantsLicensingCache()
    {
      Tenants = new List<TenantsLicensingCacheItem>();
    }
  }
}
