/*
 * Maps mailbox GUIDs to primary SMTP addresses in one of three ways: a directory search of the
 * local domain, the user list of an Office 365 tenant through Graph, or one PowerShell mailbox
 * lookup per GUID against Exchange. All three skip Guid.Empty and leave unresolved GUIDs out of
 * the result. Progress is reported only for resolved GUIDs, as (resolved so far, ids.Count), so
 * the total still counts skipped and unresolved entries.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Management.Automation;
using System.Threading;
using System.Threading.Tasks;
using C2Common;
using C2Common.Extensions;
using EVVEREL.Graph.Client.Services.Users;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Extensions;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.Services
{
	internal class ServiceEmailAddressResolver : IServiceEmailAddressResolver
	{
		private readonly IMigrationExchangeService m_serviceExchange;

		public ServiceEmailAddressResolver(IMigrationExchangeService serviceExchange )
		{
			Ensure.ParamNotNull(serviceExchange, nameof(serviceExchange));
			m_serviceExchange = serviceExchange;
		}

		public async Task<IDictionary<Guid, string>> ResolveEmailAddressesLocalAsync(ICollection<Guid> ids, IProgressEx<Pair<int, int>> progress, CancellationToken cancellation )
		{
			using( var searcher = new DirectorySearcher() )
			{
				searcher.SearchScope = SearchScope.Subtree;
				searcher.CacheResults = false;
				searcher.PropertiesToLoad.AddRange(new[] { "proxyAddresses" });
				// The blocking directory queries run on a pool thread. The searcher stays alive
				// until the task finishes because the await sits inside the using block. The
				// cancellation token is not checked here.
				return await Task.Run( () =>
				{
					int nProcessedCount = 0;
					var results = new Dictionary<Guid, string>();
					foreach( var id in ids.Where( x => x != Guid.Empty ) )
					{
						// The GUID's bytes, in ToByteArray order, become two-digit hex values
						// joined by backslashes, which the filter turns into an LDAP escaped
						// binary match; bytes 0x0a, 0x1f, ... give (msExchMailboxGuid=\0a\1f...).
						string key = string.Join("\\", id.ToByteArray().Select(b => b.ToString("x2")));
						searcher.Filter = $@"(msExchMailboxGuid=\{key})";
						var searchResult = searcher.FindOne();
						if( searchResult != null )
						{
							var addresses = searchResult.GetValuesOrDefault<string>("proxyAddresses");
							const string strPrefix = "SMTP:";
							string strPrimary = addresses.FirstOrDefault(address => address.StartsWith(strPrefix, StringComparison.Ordinal) );
							if( !string.IsNullOrEmpty(strPrimary) )
							{
                                results.Add(id, strPrimary.Substring(strPrefix.Length));
                                // The first report carries 0 because the counter is read before it
                                // is incremented.
                                progress.Report(new Pair<int, int>(nProcessedCount++, ids.Count));
							}
						}
					}
					return (IDictionary<Guid, string>)results;
				}).ConfigureAwait(false);
			}
		}

		public async Task<IDictionary<Guid, string>> ResolveEmailAddressesAsync( Office365Connection connection, ICollection<Guid> ids, IProgressEx<Pair<int, int>> progress, CancellationToken cancellation )
		{
			Ensure.ParamNotNull(connection, nameof(connection));
			Ensure.ParamNotNull(ids, nameof(ids));

			// All tenant users are fetched once, then each GUID is matched by a linear search
			// through that list.
			var list = await m_serviceExchange.ConnectGraph(connection).UserService.GetUsersAsync(cancellation).ConfigureAwait(false);
			var results = new Dictionary<Guid, string>();
			int nProcessedCount = 0;
			foreach( var id in ids.Where( x => x != Guid.Empty ) )
			{
				// The match compares the user's Id string with the GUID's default lowercase
				// hyphenated form.
				var user = list.FirstOrDefault( x => x.Id == id.ToString() );
				if( user != null && !string.IsNullOrWhiteSpace(user.Mail) )
				{
					results[id] = user.Mail;
					progress.Report(new Pair<int, int>(nProcessedCount++, ids.Count));
				}
			}
			return results;
		}

		public async Task<IDictionary<Guid, string>> ResolveEmailAddressesAsync(ExchangeConnection connection, ICollection<Guid> ids, IProgressEx<Pair<int, int>> progress, CancellationToken cancellation )
		{
			Ensure.ParamNotNull(connection, nameof(connection));
			Ensure.ParamNotNull(ids, nameof(ids));

			var psClient = await m_serviceExchange.ConnectPsAsync(connection, cancellation).ConfigureAwait(false);
			var results = new Dictionary<Guid, string>();
			int nProcessedCount = 0;
			foreach( var id in ids.Where( x => x != Guid.Empty ) )
			{
				// Lookups run one after another, each awaited before the next GUID starts.
				var desc = await psClient.ServiceMailboxes.GetMailboxAsync(id.ToString(), cancellation ).ConfigureAwait(false);
				if( desc != null )
				{
					results[id] = desc.PrimarySmtpAddress;
					progress.Report(new Pair<int, int>(nProcessedCount++, ids.Count));
				}
			}

			return results;
		}
	}
}
