using System.Linq;
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using System.IO;
using System;

namespace ExchangeMigration.Console.Data.Exchange
{
	/// <summary>
	/// Cache manager for mailbox databases.
	/// </summary>
	public class MailboxDatabaseCacheManager
	{
		#region Fields

		/// <summary>
		/// Guards every read and write of m_cache.Items and the store that follows a change.
		/// </summary>
		private object m_cs = new object();
		/// <summary>
		/// Cache for mailboxes databases.
		/// </summary>
		private MailboxDatabaseCache m_cache = new MailboxDatabaseCache();

		#endregion

		#region Constructors

		public MailboxDatabaseCacheManager()
			: this(true)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MailboxDatabaseCacheManager"/> class.
		/// </summary>
		protected MailboxDatabaseCacheManager(bool bLoadFromFile)
		{
			// Passing false starts from an empty cache and skips the file, so a derived class can
			// run without the cache directory.
			if (bLoadFromFile)
			{
				CXmlSettingsLoader settingsLoader = new SettingsLoader(Path.Combine(Directories.Cache, "Mailbox.Database.Cache.xml"), true);
				// The loaded value replaces the empty default, so whatever TryLoad returns for a
				// missing or unreadable file becomes the cache.
				this.m_cache = settingsLoader.TryLoad<MailboxDatabaseCache>();
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Updates the specified cache.
		/// </summary>
		/// <param name="cache">The cache.</param>
		public void Update(MailboxDatabaseCacheItem cache)
		{
			// Any failure, including a failed store, is swallowed, so a caller cannot tell whether
			// the cache was updated or written.
			try
			{
				lock (m_cs)
				{
					// Removing before adding keeps one item per connection; a second Update for
					// the same connection replaces the first.
					this.m_cache.Items.RemoveAll(database => database.ConnectionID == cache.ConnectionID);
					this.m_cache.Items.Add(cache);
					// Stored inside the lock so the file is written from a list no other thread is
					// changing.
					OnStoreCacheData();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Finds the specified connection ID.
		/// </summary>
		/// <param name="connectionID">The connection ID.</param>
		/// <param name="cache">The cache.</param>
		/// <returns></returns>
		public bool Find(Guid connectionID, out MailboxDatabaseCacheItem cache)
		{
			// Set first so the out value is null when the lookup throws and the method returns
			// false.
			cache = null;

			try
			{
				lock (this.m_cs)
				{
					// The item itself is returned, not a copy, so changes to its list after the
					// lock is released are not guarded.
					cache = this.m_cache.Items.FirstOrDefault(item => item.ConnectionID.Equals(connectionID));
				}
			}
			catch
			{ }

			return cache != null;
		}

		/// <summary>
		/// Removes the specified connection ID.
		/// </summary>
		/// <param name="connectionID">The connection ID.</param>
		public void Remove(Guid connectionID)
		{
			try
			{
				lock (m_cs)
				{
					// Removing an unknown connection changes nothing but still rewrites the file.
					this.m_cache.Items.RemoveAll(item => item.ConnectionID.Equals(connectionID));
					OnStoreCacheData();
				}
			}
			catch
			{ }
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Stores the cache data.
		/// </summary>
		protected virtual void OnStoreCacheData()
		{
			// Uses the same file name as the constructor; both must stay in step or a later start
			// loads a different file.
			CXmlSettingsLoader settingsLoader = new SettingsLoader(Path.Combine(Directories.Cache, "Mailbox.Database.Cache.xml"), true);
			settingsLoader.TryStore(this.m_cache);
		}
		#endregion
	}
}
