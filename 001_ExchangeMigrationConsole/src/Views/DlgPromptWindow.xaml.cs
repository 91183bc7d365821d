using C2Wpf.Controls.Views;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Asks a question with OK/Yes, No and Cancel buttons as the view model shows them, and an
    /// optional "don't show again" check box. Yes/OK closes with true, No and Cancel with false.
    /// </summary>
    public partial class DlgPromptWindow : DialogWindow
    {
        public DlgPromptWindow()
        {
            InitializeComponent();
        }
    }
}
