namespace C2ExchangeMigration.Common.Properties
{
    /// <summary>
    /// Texts of the common library. The placeholder names are what the user types in a pattern
    /// and what PlaceholdersCollection.ToString gives back.
    /// </summary>
    public static partial class Resources
    {
        public static string IDS_PLACEHOLDER_FIRST_NAME => "{FirstName}";

        public static string IDS_PLACEHOLDER_LAST_NAME => "{LastName}";

        public static string IDS_PLACEHOLDER_FIRST_LETTER_FIRST_NAME => "{FirstNameLetter}";

        public static string IDS_PLACEHOLDER_FIRST_LETTER_LAST_NAME => "{LastNameLetter}";

        public static string IDS_PLACEHOLDER_ANY_TEXT => "{AnyText}";

        public static string IDS_PLACEHOLDER_TARGET_DOMAIN => "{TargetDomain}";

        public static string IDS_PLACEHOLDER_CREATE_EXACT_EMAIL => "{Email}";

        public static string IDS_PLACEHOLDER_DISPLAY_NAME => "{DisplayName}";
    }
}
