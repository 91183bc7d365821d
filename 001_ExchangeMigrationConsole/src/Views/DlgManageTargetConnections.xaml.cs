/*
 * Code-behind for the target-connection management dialog. It turns a double-click on a list item
 * into the edit-connection command of the DlgManageTargetConnectionsViewModel held in DataContext.
 * Any exception raised along the way is shown in an error message box titled with the application
 * name instead of escaping the mouse event.
 */
using C2ExchangeMigration.Common;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.ViewModels;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Interaction logic for DlgManageTargetConnections.xaml
    /// </summary>
    public partial class DlgManageTargetConnections : DialogWindow
    {
        //------------------------------------------------------------------------------
        public DlgManageTargetConnections(): base()
        {
            // Builds the XAML-defined content; DataContext must hold the view model before
            // double-clicks can do anything.
            InitializeComponent();
        }

        //------------------------------------------------------------------------------
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // Hide the window icon
            this.HideWindowIcon = true;

            // Call the base
            base.OnSourceInitialized(e);
        }

        //--------------------------------------------------------------------------
        private void OnListBoxItemDoubleClick (
            object sender,
            MouseButtonEventArgs e)
        {
            // Senders other than ListBoxItem are ignored, and the command is executed with a null
            // parameter.
            try
            {
                // If this is a ListBoxItem, check the manager view model
                if (sender is ListBoxItem)
                {
                    // Get the manager view model
                    DlgManageTargetConnectionsViewModel vm = this.DataContext as DlgManageTargetConnectionsViewModel;
                    // Without the expected view model type in DataContext, the handler returns
                    // without editing.
                    if (vm == null)
                        return;

                    // Edit the connection
                    vm.CommandEditConnection.Execute(null);
                }
            }
            catch (Exception ex)
            {
                // The message is IDS_ERROR_OCCURRED formatted with the exception text, so a failed
                // edit is reported rather than propagated.
                MessageBox.Show(
                    string.Format(Properties.Resources.IDS_ERROR_OCCURRED, ex.Message),
                    ApplicationInfo.Name,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
    }
}
