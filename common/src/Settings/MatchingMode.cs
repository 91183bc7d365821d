namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// How the target of a migration assignment was chosen, or why none was.
    /// </summary>
    public enum MatchingMode
    {
        /// <summary>No matching has been made yet.</summary>
        NotSpecified,
        /// <summary>No target was found; the description gives the reason.</summary>
        None,
        Empty,
        Skipped,
        /// <summary>Target looked up by the source e-mail address.</summary>
        LookupEmail,
        /// <summary>Chosen by the user.</summary>
        Manual,
        /// <summary>Found by the automatch process.</summary>
        Automatch,
        /// <summary>A new mailbox is created on the target.</summary>
        NewMailbox,
        /// <summary>Taken from a matching file.</summary>
        Direct,
        /// <summary>Given by target mailbox ID, as in a CSV file.</summary>
        ParamMailboxId,
        /// <summary>Picked from the target users listed over PowerShell.</summary>
        PowerShell,
        UserStructure
    }
}
