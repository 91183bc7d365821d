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
        private const long GB = 1024L * MB;

        private readonly long m_nBytes;

        public Bytes(long nBytes)
        {
            m_nBytes = nBytes;
        }

        public static Bytes FromMB(decimal nMegabytes)
        {
            return new Bytes(checked((long)(nMegabytes * MB)));
        }

        public static Bytes FromGB(decimal nGigabytes)
        {
            return new Bytes(checked((long)(nGigabytes * GB)));
        }

        public static Bytes FromBytes(long nBytes)
        {
            return new Bytes(nBytes);
        }

        /// <summary>
        /// The count in MB, with the fraction, e.g. 1.5 for 1536 KB.
        /// </summary>
        public decimal ToMB()
        {
            return (decimal)m_nBytes / MB;
        }

        public decimal ToGB()
        {
            return (decimal)m_nBytes / GB;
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
        /// The count as Bytes, e.g. 1048576L.FromBytes().ToMB() gives 1.
        /// </summary>
        public static Bytes FromBytes(this long nBytes)
        {
            return Bytes.FromBytes(nBytes);
        }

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
