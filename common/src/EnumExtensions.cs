using System;
using System.ComponentModel;
using System.Reflection;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Display text of enum values.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// The value's [Description] text, or its name when it has none (or is not a single
        /// declared member).
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            if (value == null)
                return string.Empty;

            string strName = value.ToString();
            FieldInfo field = value.GetType().GetField(strName, BindingFlags.Public | BindingFlags.Static);
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? strName;
        }
    }
}
