using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace C2ExchangeMigration.Common.Settings.Console
{
    /// <summary>
    /// Reads an object kept by <see cref="ArchiveWriter"/> in an XML file.
    /// </summary>
    public class ArchiveReader
    {
        /// <summary>
        /// A missing or unreadable file, or one holding another type, gives a new default object,
        /// never null.
        /// </summary>
        public T ReadArchive<T>(string strFilePath) where T : class, new()
        {
            if (!File.Exists(strFilePath))
            {
                return new T();
            }

            try
            {
                using (FileStream stream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    return (new NetDataContractSerializer().ReadObject(reader) as T) ?? new T();
                }
            }
            catch (SerializationException)
            {
                return new T();
            }
            catch (XmlException)
            {
                return new T();
            }
        }
    }
}
