/*
 * Code-behind for the source-connection management dialog. It opens the New button's context menu
 * beside that button, and it turns a double-click on a list item into the view model's
 * edit-connection command. The view model is taken from DataContext, so DataContext must hold it
 * before the handlers run. Any exception in either handler is shown in an error message box titled
 * with the application name instead of propagating.
 */
using C2ExchangeMigration.Common;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Diagnostics.CodeAnalysis;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Interaction logic for DlgManageSourceConnections.xaml
    /// </summary>
    public partial class DlgManageSourceConnections : DialogWindow
    {
        //------------------------------------------------------------------------------
        public DlgManageSourceConnections(): base()
        {
            // Loads the XAML layout that defines m_wndButtonNew, so it must run before the
            // handlers below can reach that field.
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

        //------------------------------------------------------------------------------
        private void OnButtonNewClick (
            object sender,
            System.Windows.RoutedEventArgs e)
        { 
            // A button without a context menu throws here, and the catch below reports that
            // instead of letting it escape the click event.
            try
            {
                // Open the new connection context menu to the right of the button
                m_wndButtonNew.ContextMenu.IsEnabled = true;
                // Anchoring the menu to the clicked button makes the Right placement measure from
                // that button; a sender that is not a Button gives a null target through the as
                // cast.
                m_wndButtonNew.ContextMenu.PlacementTarget = (sender as Button);
                m_wndButtonNew.ContextMenu.Placement = PlacementMode.Right;
                // Opening comes last, so the menu appears with its target and placement already
                // set.
                m_wndButtonNew.ContextMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.IDS_ERROR_OCCURRED, ex.Message),
                    ApplicationInfo.Name,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
        //--------------------------------------------------------------------------
        private void OnListBoxItemDoubleClick (
            object sender,
            MouseButtonEventArgs e)
        {
            // Only double-clicks raised by a ListBoxItem run the edit command, and the command
            // gets null as its parameter, so no item is passed from this handler.
            try
            {
                // If this is a ListBoxItem, check the manager view model
                if (sender is ListBoxItem)
                {
                    // Get the manager view model
                    DlgManageSourceConnectionsViewModel vm = this.DataContext as DlgManageSourceConnectionsViewModel;
                    // If DataContext is missing or holds another type, the double-click silently
                    // does nothing.
                    if (vm == null)
                        return;

                    // Edit the connection
                    vm.CommandEditConnection.Execute(null);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown by the edit command also land here and are shown in the same
                // error box.
                MessageBox.Show(
                    string.Format(Properties.Resources.IDS_ERROR_OCCURRED, ex.Message),
                    ApplicationInfo.Name,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
    }
}
