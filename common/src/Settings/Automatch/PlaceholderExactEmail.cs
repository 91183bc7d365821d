using System;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// The whole e-mail address taken as it is: an e-mail format of any text alone. Matching
    /// compares the login parts of both addresses.
    /// </summary>
    [Serializable]
    public class PlaceholderExactEmail : PlaceholderEmail
    {
        public PlaceholderExactEmail()
            : base(new IPlaceholder[] { new PlaceholderAnyText() })
        {
        }
    }
}
