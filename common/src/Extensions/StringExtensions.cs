using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C2ExchangeMigration.Common.Extensions
{
    /// <summary>
    /// String helpers for building and comparing names and e-mail addresses.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Letters that do not decompose into a base letter and a mark.
        /// </summary>
        private static readonly Dictionary<char, string> s_letters = new Dictionary<char, string>
        {
            { 'ł', "l" }, { 'Ł', "L" }, { 'ø', "o" }, { 'Ø', "O" }, { 'đ', "d" }, { 'Đ', "D" },
            { 'ß', "ss" }, { 'æ', "ae" }, { 'Æ', "AE" }, { 'œ', "oe" }, { 'Œ', "OE" }, { 'ı', "i" },
            { 'þ', "th" }, { 'Þ', "TH" }, { 'ð', "d" }, { 'Ð', "D" },
        };

        /// <summary>
        /// The text with diacritics removed, e.g. "Łukasz Żółć" gives "Lukasz Zolc"; null stays
        /// null.
        /// </summary>
        public static string ResolveDiacritics(this string strText)
        {
            if (string.IsNullOrEmpty(strText))
                return strText;

            var builder = new StringBuilder(strText.Length);
            foreach (char ch in strText.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(ch) == UnicodeCategory.NonSpacingMark)
                    continue;
                if (s_letters.TryGetValue(ch, out string strReplacement))
                    builder.Append(strReplacement);
                else
                    builder.Append(ch);
            }
            return builder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
