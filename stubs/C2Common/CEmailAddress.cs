// Stand-in for the maker's C2Common.CEmailAddress: splits an e-mail address (or a UPN of the same
// user@domain form) into its parts and checks its form.
using System.Text.RegularExpressions;

namespace C2Common
{
    /// <summary>
    /// An address split at its last '@'.
    /// </summary>
    public class CEmailAddress
    {
        /// <summary>
        /// The part after the last '@'; empty when the address has none.
        /// </summary>
        public string Domain { get; private set; }

        public CEmailAddress(string strAddress)
        {
            string strTrimmed = (strAddress ?? string.Empty).Trim();
            int nAt = strTrimmed.LastIndexOf('@');
            Domain = (nAt < 0) ? string.Empty : strTrimmed.Substring(nAt + 1);
            m_strAddress = strTrimmed;
        }

        private readonly string m_strAddress;

        /// <summary>
        /// True for "local@domain.tld": one '@', no spaces, a dot inside the domain.
        /// </summary>
        public bool IsValidFormat()
        {
            return Regex.IsMatch(m_strAddress, @"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$");
        }
    }
}
