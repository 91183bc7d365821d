/*
 * Persists each connection's list of target users as one XML file under the cache directory.
 * TargetUsersCache is the stored shape. TargetUsersCacheManager stores, loads and deletes it by
 * connection ID, and locks around stores and loads within one instance.
 */
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace ExchangeMigration.Console.Data
{
    [DataContract(Namespace = "http://www.vendor.example")]
    public class TargetUsersCache
    {
        [DataMember]
        public List<UserDescription> Users { get; private set; }

        [DataMember]
        public bool HasPublicFolders { get; set; }

        public TargetUsersCache(IEnumerable<UserDescription> users)
        {
            // Copies the sequence into a new list, so later changes to the caller's collection do
            // not reach the cache; a null sequence makes the List constructor throw.
            Users = new List<UserDescription>(users);
            HasPublicFolders = false;
        }

        public TargetUsersCache()
        {
            Users = new List<UserDescription>();
            HasPublicFolders = false;
        }
    }

    public class TargetUsersCacheManager
    {
        public TargetUsersCacheManager(string strCacheName)
        {
            Ensure.ParamNotNullOrEmpty(strCacheName, "strCacheName");
            // The cache name becomes a folder under Directories.Cache, so the parameterless
            // constructor works with Cache\Users\<connection ID>.xml.
            this.m_strCacheName = strCacheName;
        }

        public TargetUsersCacheManager() : this("Users")
        {
        }

        public virtual void Update(Guid connectionID, TargetUsersCache cache)
        {
            try
            {
                // The lock belongs to this instance, so it only serializes calls made through the
                // same manager; a failed store is swallowed.
                lock (m_cs)
                {
                    var pSettingsLoader = new SettingsLoader(Path.Combine(Directories.Cache, m_strCacheName, connectionID + ".xml"), true);
                    pSettingsLoader.Store(cache);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when the file exists and loads to a non-null object; a missing file,
        /// an exception or a null result gives false with cache set to null.
        /// </summary>
        public virtual bool Load(Guid connectionID, out TargetUsersCache cache)
        {
            cache = null;

            try
            {
                lock (m_cs)
                {
                    var strFile = Path.Combine(Directories.Cache, m_strCacheName, connectionID + ".xml");

                    if (File.Exists(strFile))
                    {
                        var pSettingsLoader = new SettingsLoader(strFile, true);
                        cache = pSettingsLoader.Load<TargetUsersCache>();
                    }
                }
            }
            catch
            {
            }

            return (cache != null);
        }

        /// <summary>
        /// Deletes the connection's cache file if it exists, ignoring any error.
        /// </summary>
        public virtual void Remove(Guid connectionID)
        {
            try
            {
                var strFile = Path.Combine(Directories.Cache, m_strCacheName, connectionID + ".xml");

                if (File.Exists(strFile))
                {
                    File.Delete(strFile);
                }
            }
            catch
            {
            }
        }

        private readonly string m_strCacheName;
        private object m_cs = new object();
    }
}
