namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// Which items the time filter keeps relative to its starting date.
    /// </summary>
    public enum TimeFrameDirection
    {
        All,
        Newer,
        Older
    }
}
