namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Represents possible close results for tabs.
    /// </summary>
    internal enum CloseReason
    {
        /// <summary>
        /// Cancel, Accept or Always closing of a tab.
        /// </summary>
        Cancel,
        Accept,
        Always
    }
}
