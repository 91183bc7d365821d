// Stand-in for the maker's C2WinUI.CHelpConfigLoader<T>: gives the product's help/web-link
// configuration, read once from "<type name>.xml" in the application folder.
using System;
using System.IO;
using System.Xml.Serialization;

namespace C2WinUI
{
    /// <summary>
    /// Loads T with the XML serializer from AppDomain base folder\&lt;T's name&gt;.xml; without
    /// that file, T's own defaults (new T()) apply. The result is loaded once and shared.
    /// </summary>
    public static class CHelpConfigLoader<T> where T : class, new()
    {
        private static readonly Lazy<T> s_config = new Lazy<T>(Read);

        public static T Load()
        {
            return s_config.Value;
        }

        private static T Read()
        {
            string strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(T).Name + ".xml");
            if (!File.Exists(strFile))
                return new T();

            using (var stream = File.OpenRead(strFile))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
