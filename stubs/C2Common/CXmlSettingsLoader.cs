// Stand-in for the maker's C2Common.CXmlSettingsLoader: reads and writes one settings object as an
// XML file with the data-contract serializer (types mark stored members with [DataMember]).
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace C2Common
{
    /// <summary>
    /// One XML settings file. Load/Store throw on failure; TryLoad/TryStore do not.
    /// </summary>
    public class CXmlSettingsLoader
    {
        private readonly string m_strFilePath;
        private readonly bool m_bCreateFolder;

        /// <summary>
        /// With bCreateFolder, storing creates the file's folder when it is missing.
        /// </summary>
        public CXmlSettingsLoader(string strFilePath, bool bCreateFolder)
        {
            Ensure.ParamNotNullOrEmpty(strFilePath, nameof(strFilePath));
            m_strFilePath = strFilePath;
            m_bCreateFolder = bCreateFolder;
        }

        public T Load<T>()
        {
            using (var reader = XmlReader.Create(m_strFilePath))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }

        /// <summary>
        /// Gives a new, empty T when the file is missing or unreadable: the callers keep what
        /// it returns as their settings and use them at once.
        /// </summary>
        public T TryLoad<T>()
        {
            try
            {
                if (File.Exists(m_strFilePath))
                    return Load<T>();
            }
            catch (Exception)
            {
            }
            return Activator.CreateInstance<T>();
        }

        /// <summary>
        /// Writes to a temporary file first, so a failed write leaves the previous file intact.
        /// </summary>
        public void Store<T>(T settings)
        {
            string strFolder = Path.GetDirectoryName(Path.GetFullPath(m_strFilePath));
            if (m_bCreateFolder && !Directory.Exists(strFolder))
                Directory.CreateDirectory(strFolder);

            string strTempPath = m_strFilePath + ".tmp";
            using (var writer = XmlWriter.Create(strTempPath, new XmlWriterSettings { Indent = true }))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, settings);
            }
            if (File.Exists(m_strFilePath))
                File.Delete(m_strFilePath);
            File.Move(strTempPath, m_strFilePath);
        }

        /// <summary>
        /// Returns false instead of throwing when the file cannot be written.
        /// </summary>
        public bool TryStore<T>(T settings)
        {
            try
            {
                Store(settings);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
