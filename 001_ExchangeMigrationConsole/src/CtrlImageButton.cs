using System.Windows.Controls;

namespace ExchangeMigration.Console
{
    /// <summary>
    /// Small flat button beside a filter box (run filter, clear filter); its content is set where
    /// it is placed.
    /// </summary>
    public class CtrlImageButton : Button
    {
    }
}
