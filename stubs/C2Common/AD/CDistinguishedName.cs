// Stand-in for the maker's C2Common.AD.CDistinguishedName: an Active Directory distinguished name
// and its canonical-name form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C2Common.AD
{
    /// <summary>
    /// A distinguished name such as "CN=Anna Smith,OU=Sales,DC=corp,DC=example,DC=com".
    /// </summary>
    public class CDistinguishedName
    {
        private readonly string m_strDistinguishedName;

        public CDistinguishedName(string strDistinguishedName)
        {
            m_strDistinguishedName = strDistinguishedName ?? string.Empty;
        }

        /// <summary>
        /// The canonical name as Windows shows it: the DC parts joined by dots, then the other parts
        /// from the top down after slashes, e.g. "corp.example.com/Sales/Anna Smith"; a domain alone
        /// gives "corp.example.com/". A '/' inside a name is written as "\/".
        /// </summary>
        public string ToCanonicalName()
        {
            var domain = new List<string>();
            var path = new List<string>();
            foreach (string strRdn in SplitUnescaped(m_strDistinguishedName, ','))
            {
                int nEquals = strRdn.IndexOf('=');
                if (nEquals < 0)
                    continue;
                string strType = strRdn.Substring(0, nEquals).Trim();
                string strValue = Unescape(strRdn.Substring(nEquals + 1).Trim());
                if (string.Equals(strType, "DC", StringComparison.OrdinalIgnoreCase))
                    domain.Add(strValue);
                else
                    path.Add(strValue.Replace("/", "\\/"));
            }
            path.Reverse();
            return string.Join(".", domain) + "/" + string.Join("/", path);
        }

        private static IEnumerable<string> SplitUnescaped(string strText, char chSeparator)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < strText.Length; i++)
            {
                if (strText[i] == '\\' && i + 1 < strText.Length)
                {
                    sb.Append(strText[i]).Append(strText[++i]);
                }
                else if (strText[i] == chSeparator)
                {
                    yield return sb.ToString();
                    sb.Clear();
                }
                else
                {
                    sb.Append(strText[i]);
                }
            }
            if (sb.Length > 0)
                yield return sb.ToString();
        }

        /// <summary>
        /// Resolves "\," style escapes and "\XX" hexadecimal (UTF-8) escapes.
        /// </summary>
        private static string Unescape(string strValue)
        {
            var bytes = new List<byte>();
            var sb = new StringBuilder();
            for (int i = 0; i < strValue.Length; i++)
            {
                byte b;
                if (strValue[i] == '\\' && i + 2 < strValue.Length
                    && byte.TryParse(strValue.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                {
                    bytes.Add(b);
                    i += 2;
                    continue;
                }
                if (bytes.Count > 0)
                {
                    sb.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                    bytes.Clear();
                }
                if (strValue[i] == '\\' && i + 1 < strValue.Length)
                    i++;
                sb.Append(strValue[i]);
            }
            if (bytes.Count > 0)
                sb.Append(Encoding.UTF8.GetString(bytes.ToArray()));
            return sb.ToString();
        }
    }
}
