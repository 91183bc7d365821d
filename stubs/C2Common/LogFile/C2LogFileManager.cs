// Stand-in for the maker's C2Common.LogFile.C2LogFileManager: the rotating file writer behind a
// C2LogFileManaged log.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace C2Common.LogFile
{
    /// <summary>
    /// Writes to "yyyy.MM.dd HH.mm.ss.fff.ext" files in one folder: a new file for each manager and
    /// whenever the current one would pass the size limit, keeping only the newest files.
    /// </summary>
    public class C2LogFileManager
    {
        private readonly string m_strFolder;
        private readonly int m_nMaxFiles;
        private readonly long m_nMaxFileSize;
        private readonly string m_strExtension;
        private readonly object m_cs = new object();
        private string m_strCurrentFile;

        /// <summary>
        /// Keeps at most nMaxFiles files of about nMaxFileSize bytes each, named with strExtension
        /// (given without the dot).
        /// </summary>
        public C2LogFileManager(string strFolder, int nMaxFiles, long nMaxFileSize, string strExtension)
        {
            Ensure.ParamNotNullOrEmpty(strFolder, nameof(strFolder));
            Ensure.ParamNotNullOrEmpty(strExtension, nameof(strExtension));
            if (nMaxFiles < 1)
                throw new ArgumentOutOfRangeException(nameof(nMaxFiles));
            if (nMaxFileSize < 1)
                throw new ArgumentOutOfRangeException(nameof(nMaxFileSize));

            m_strFolder = strFolder;
            m_nMaxFiles = nMaxFiles;
            m_nMaxFileSize = nMaxFileSize;
            m_strExtension = strExtension.TrimStart('.');
        }

        /// <summary>
        /// Appends strText; the text getHeader gives opens every new file.
        /// </summary>
        internal void Write(Func<string> getHeader, string strText)
        {
            lock (m_cs)
            {
                byte[] text = Encoding.UTF8.GetBytes(strText);
                if (m_strCurrentFile == null || !File.Exists(m_strCurrentFile)
                    || new FileInfo(m_strCurrentFile).Length + text.Length > m_nMaxFileSize)
                {
                    StartNewFile();
                    Append(Encoding.UTF8.GetBytes(getHeader()));
                }
                Append(text);
            }
        }

        private void StartNewFile()
        {
            Directory.CreateDirectory(m_strFolder);

            // Names sort in creation order; a clash within the same millisecond gets "_1", "_2", ...
            string strName = DateTime.Now.ToString("yyyy.MM.dd HH.mm.ss.fff", CultureInfo.InvariantCulture);
            string strPath = Path.Combine(m_strFolder, strName + "." + m_strExtension);
            for (int i = 1; File.Exists(strPath); i++)
                strPath = Path.Combine(m_strFolder, string.Format("{0}_{1}.{2}", strName, i, m_strExtension));
            m_strCurrentFile = strPath;
            File.WriteAllBytes(m_strCurrentFile, new byte[0]);

            // The newest files stay, including the one just started; a file still open elsewhere
            // is left for a later pass.
            var oldFiles = new DirectoryInfo(m_strFolder).GetFiles("*." + m_strExtension)
                .OrderByDescending(f => f.Name, StringComparer.Ordinal)
                .Where(f => f.FullName != Path.GetFullPath(m_strCurrentFile))
                .Skip(m_nMaxFiles - 1);
            foreach (var file in oldFiles)
            {
                try { file.Delete(); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        private void Append(byte[] data)
        {
            using (var stream = new FileStream(m_strCurrentFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
            {
                stream.Write(data, 0, data.Length);
            }
        }
    }
}
