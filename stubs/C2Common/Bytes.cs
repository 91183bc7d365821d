// Stand-in for the maker's C2Common.Bytes: a byte count built from binary units (1 MB = 1024 KB),
// and the speed formatting the console shows for transfer rates.
using System;
using System.Globalization;

namespace C2Common
{
    /// <summary>
    /// A number of bytes; convert to long explicitly to get the count.
    /// </summary>
    public struct Bytes
    {
        private const long MB = 1024L * 1024L;

        private readonly long m_nBytes;

        private Bytes(long nBytes)
        {
            m_nBytes = nBytes;
        }

        public static Bytes FromMB(long nMegabytes)
        {
            return new Bytes(checked(nMegabytes * MB));
        }

        public static explicit operator long(Bytes bytes)
        {
            return bytes.m_nBytes;
        }
    }

    public static class BytesExtensions
    {
        private static readonly string[] s_units = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Formats a rate given in bytes, e.g. 1536.0.FormatSpeed("/s") gives "1.5 KB/s" (current
        /// culture, at most one decimal, units of 1024).
        /// </summary>
        public static string FormatSpeed(this double dBytes, string strSuffix)
        {
            int nUnit = 0;
            double dValue = dBytes;
            while (Math.Abs(dValue) >= 1024.0 && nUnit < s_units.Length - 1)
            {
                dValue /= 1024.0;
                nUnit++;
            }
            return string.Format(CultureInfo.CurrentCulture, "{0:0.#} {1}{2}", dValue, s_units[nUnit], strSuffix);
        }
    }
}
