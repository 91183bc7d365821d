using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace C2ExchangeMigration.Common.Settings.Console
{
    /// <summary>
    /// Keeps an object in an XML file for <see cref="ArchiveReader"/>. The XML names the .NET
    /// types, so derived types inside the object need no declaring.
    /// </summary>
    public class ArchiveWriter
    {
        /// <summary>
        /// Creates the folder when needed and replaces the file.
        /// </summary>
        public void WriteArchive<T>(string strFilePath, T value)
        {
            string strDirectory = Path.GetDirectoryName(strFilePath);
            if (!string.IsNullOrEmpty(strDirectory))
            {
                Directory.CreateDirectory(strDirectory);
            }

            using (FileStream stream = new FileStream(strFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
            {
                new NetDataContractSerializer().WriteObject(writer, value);
            }
        }
    }
}
