namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// Fields that can be mapped to a CSV column, grouped by the kind of CSV file.
    /// </summary>
    public enum EnumCsvColumn
    {
        // Users file: IMAP users, or users already matched (automatch from file).
        LOGIN_EMAIL,
        PASSWORD,
        FIRST_NAME,
        LAST_NAME,
        DISPLAY_NAME,
        SOURCE_TYPE,
        TARGET_TYPE,
        MATCH_WITH,
        ArchiveSourceA,
        ArchiveSourceB,

        // File of Exchange mailboxes with their targets.
        SourceEmail,
        SourceUserId,
        SourceFirstName,
        SourceLastName,
        SourceDisplayName,
        SourceUserType,
        TargetUserType,
        AdditionalTargetEmail,
        AdditionalTargetUserId,

        // IMAP users as listed in the loaded users grid.
        Destination,
        Password,
        DestinationPassword,
        Surname,
        GivenName,
    }
}
