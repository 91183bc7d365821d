/*
 * Runs a worker thread that refreshes mailbox migration data from the provider manager on each
 * loop. Unfinished providers go through one updater and finished ones through a statistics
 * updater.
 */
using System;
using System.Linq;
using System.Threading;
using C2Common;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common.Alerts;
using C2ExchangeMigration.Common.Services;
using System.Windows.Threading;

namespace ExchangeMigration.Console.Services
{
	// on every thread loop iteration 
	// download mailbox migration status of active data
	// download mailbox migration status of complete data
	internal class ThreadMailboxMigrationsUpdater : C2Common.C2WorkerThreadBase2
	{
		private MailboxMigrationsProviderManager m_providers;

		public ThreadMailboxMigrationsUpdater(MailboxMigrationsProviderManager providers )
			: base(1000, 1000)
		{
			Ensure.ParamNotNull(providers, nameof(providers));
			m_providers = providers;
		}

		protected override bool OnThreadLoop( CancellationToken token )
		{
			var providers = m_providers.Providers;
			var updaterActive = new MailboxMigrationsProvidersUpdater(); 
			// Active providers are handled before complete ones. Cancellation is checked before
			// each provider, so a stop request interrupts the pass between providers.
			foreach( var provider in providers.Where( p => !p.IsComplete ) )
			{
				token.ThrowIfCancellationRequested();
				updaterActive.Proceed(provider, token);
			}

			var updaterComplete = new MailboxMigrationStatisticsUpdater();
			foreach( var provider in providers.Where( p => p.IsComplete ) )
			{
				token.ThrowIfCancellationRequested();
				updaterComplete.Proceed(provider, token);
			}
			return !token.IsCancellationRequested;
		}

		/// <summary>
		/// A failure in a pass is logged with a fixed message, and the method returns true.
		/// </summary>
		protected override bool OnThreadLoopException( Exception ex )
		{
			CLogFile.Instance.LogException(ex, "Unable to enumerate all mailboxes");
			return true;
		}
	}
}
