namespace C2ExchangeMigration.Common.Settings.Connections
{
    /// <summary>
    /// The Microsoft cloud an Office 365 connection belongs to, or on-premises Exchange.
    /// </summary>
    public enum CloudType
    {
        /// <summary>The worldwide Office 365 cloud.</summary>
        Public,
        US,
        China,
        ExchangeOnlineGermany,
        OnPremises
    }
}
