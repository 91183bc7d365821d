using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Dashboard
{
    /// <summary>
    /// Dashboard box of the help links: about, updates, licensing, quick tour and log files (HelpBoxViewModel).
    /// </summary>
    public partial class CtrlHelpBox : UserControl
    {
        public CtrlHelpBox()
        {
            InitializeComponent();
        }
    }
}
