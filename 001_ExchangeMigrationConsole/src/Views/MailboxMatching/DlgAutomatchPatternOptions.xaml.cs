/*
 * Sets up the dialog for editing automatch pattern options. Once the window handle exists, it
 * hides the window icon and the minimize and maximize buttons, and it hooks the view model's
 * finish action so the dialog closes with a positive result. The Add button opens a context menu
 * of conditions next to itself.
 */
using System;
using System.Windows;
using C2ExchangeMigration.Native.Interop;
using ExchangeMigration.Console.ViewModels;
using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.MailboxMatching {
    /// <summary>
    /// Logika interakcji dla klasy DlgAutomatchPatternOptions.xaml
    /// </summary>
    public partial class DlgAutomatchPatternOptions : Window {
        public DlgAutomatchPatternOptions() {
            InitializeComponent();
        }
        protected override void OnSourceInitialized(EventArgs e) {
            C2ExchangeMigration.Native.Interop.WindowStyle.HideWindowIcon(this);
            C2ExchangeMigration.Native.Interop.WindowStyle.HideMinimizeAndMaximizeButtons(this);
            (DataContext as DlgAutomatchPatternOptionsViewModel).ActionFinish = () => {
                DialogResult = true;
                Close();
            };
        }
        private void OnButtonAddClick(object sender, RoutedEventArgs e) {
            try{
                // FindResource throws if the key is missing, and the catch below logs it. The null
                // check only covers a resource of another type.
                ContextMenu menu = this.FindResource("ContextMenuAddCondition") as ContextMenu;
                if(menu != null){
                    menu.PlacementTarget = sender as Button;
                    menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
                    menu.IsOpen = true;
                }
            } catch(Exception exc){
                C2Common.Patterns.CSingletonT<CLogFile>.Instance.LogException(exc);
            }
        }

    }
}
