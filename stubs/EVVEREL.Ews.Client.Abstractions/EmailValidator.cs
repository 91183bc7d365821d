// Stand-in for the maker's EVVEREL.Ews.Client.Abstractions.EmailValidator: whether a text is an SMTP address.
using System.Text.RegularExpressions;

namespace EVVEREL.Ews.Client.Abstractions
{
    public static class EmailValidator
    {
        private static readonly Regex s_address = new Regex(@"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~.-]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)*$", RegexOptions.CultureInvariant);

        /// <summary>
        /// A local part and a domain around one '@', e.g. "john.smith@contoso.com" or the console's sample
        /// "rambo4@anydomain"; spaces anywhere or a missing part make it invalid.
        /// </summary>
        public static bool IsValidEmailAddress(string strAddress)
        {
            return strAddress != null && s_address.IsMatch(strAddress);
        }
    }
}
