using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.Dashboard
{
    /// <summary>
    /// Dashboard box that leads a new user to the first connection and job (HowToStartBoxViewModel).
    /// </summary>
    public partial class CtrlHowToStartBox : UserControl
    {
        public CtrlHowToStartBox()
        {
            InitializeComponent();
        }
    }
}
