// Stand-in for the maker's C2EWSUI.ConnectionWizard check states and the IP-address warning
// settings of the EWS endpoint page.
using System.Collections.Generic;

namespace C2EWSUI.ConnectionWizard
{
    public enum EnumCheckState
    {
        NotPerformed,
        NotConfigured,
        Success,
        Warning,
        Error,
    }

    /// <summary>
    /// The outcome of a check and its error or warning text.
    /// </summary>
    public interface ICtrlCheckState
    {
        EnumCheckState State { get; }

        string Message { get; }
    }

    public class CStateToUrlDictionary : Dictionary<EnumCheckState, string>
    {
    }

    /// <summary>
    /// The warning shown when a server is given by IP address: Warning takes the link as {0};
    /// WarningUrlText is shown with its last line as the link to WarningUrl.
    /// </summary>
    public class CIPCheckerConfig
    {
        public bool Enabled { get; set; }

        public string Warning { get; set; }

        public string WarningUrlText { get; set; }

        public string WarningUrl { get; set; }
    }
}
