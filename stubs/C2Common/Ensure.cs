// Stand-in for the maker's C2Common.Ensure (the first commit's C2.Patterns and EVVEREL.Patterns references
// to it now name C2Common; neither namespace is declared):
// argument guards that throw the standard argument exceptions.
using System;

namespace C2Common
{
    /// <summary>
    /// Argument checks for the start of public methods and constructors.
    /// </summary>
    public static class Ensure
    {
        /// <summary>
        /// Throws ArgumentNullException naming strParamName when param is null.
        /// </summary>
        public static void ParamNotNull(object param, string strParamName)
        {
            if (param == null)
                throw new ArgumentNullException(strParamName);
        }

        /// <summary>
        /// Throws ArgumentNullException for null and ArgumentException for an empty string.
        /// </summary>
        public static void ParamNotNullOrEmpty(string param, string strParamName)
        {
            if (param == null)
                throw new ArgumentNullException(strParamName);
            if (param.Length == 0)
                throw new ArgumentException("The value cannot be an empty string.", strParamName);
        }

        /// <summary>
        /// Throws ArgumentNullException for null and ArgumentException for an empty or white-space string.
        /// </summary>
        public static void ParamNotNullOrWhitespace(string param, string strParamName)
        {
            if (param == null)
                throw new ArgumentNullException(strParamName);
            if (string.IsNullOrWhiteSpace(param))
                throw new ArgumentException("The value cannot be empty or white space.", strParamName);
        }
    }
}
