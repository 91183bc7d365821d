using System;

namespace C2ExchangeMigration.Common.Alerts
{
    /// <summary>
    /// Unit of the interval between alert e-mails (the count is stored beside it).
    /// </summary>
    [Serializable]
    public enum AlertEmailSendingFrequency
    {
        Day,
    }
}
