/*
 * Keeps tenant licensing plans in memory and mirrors them to Tenants.Licensing.Cache.xml in the
 * cache directory. The constructor loads the file. Update replaces a tenant's entry and rewrites
 * the whole file. Find returns an entry only while it is less than an hour old. Both methods lock
 * on one object and swallow any exception.
 */
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExchangeMigration.Console.Data.Office365
{
	public class TenantsLicensingCacheManager
	{
		private TenantsLicensingCache m_cache = new TenantsLicensingCache();
		private object m_cs = new object();

		public TenantsLicensingCacheManager()
		{
			var loader = new SettingsLoader(System.IO.Path.Combine(Directories.Cache, "Tenants.Licensing.Cache.xml"), true);
			m_cache = loader.TryLoad<TenantsLicensingCache>();
		}

		public void Update(TenantsLicensingCacheItem cache)
		{
			try
			{
				lock (m_cs)
				{
					// Removing any existing entry first keeps at most one entry per tenant ID.
					m_cache.Tenants.RemoveAll(tenant => tenant.TenantID == cache.TenantID);
					m_cache.Tenants.Add(cache);

					var loader = new SettingsLoader(System.IO.Path.Combine(Directories.Cache, "Tenants.Licensing.Cache.xml"), true);
					loader.Store(m_cache);
				}

			}
			catch { }
		}

		public bool Find(Guid itemID, out TenantsLicensingCacheItem cache)
		{
			cache = null;
			try
			{
				lock (m_cs)
				{
					cache = m_cache.Tenants.FirstOrDefault(t => t.TenantID == itemID);
					if (cache == null)
					{
						return false;
					}

					// Will not be longer than 1h since last retrieve.
					var diff = DateTime.Now - cache.TimeStamp;
					// For example, an item stamped 10:00 is still returned at 10:59. At 11:00 it
					// is removed, but only from memory, because the file is not rewritten here.
					if (diff.TotalHours >= 1)
					{
						m_cache.Tenants.Remove(cache);
						cache = null;
						return false;
					}
					return true;
				}
			}
			catch { }
			return false;
		}
	}
}
