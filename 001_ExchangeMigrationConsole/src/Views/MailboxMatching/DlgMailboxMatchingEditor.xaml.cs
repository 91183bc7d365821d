using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Models.Office365;
using ExchangeMigration.Console.ViewModels.MailboxMatching;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Matches a job's source mailboxes to target mailboxes. The grid's selection cannot be bound, so it is
    /// handed to the view model here; closing asks the view model, whose answer (saved or not) is the dialog
    /// result, or null to stay open.
    /// </summary>
    public partial class DlgMailboxMatchingEditor : Window
    {
        public DlgMailboxMatchingEditor()
        {
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataContext is DlgMailboxMatchingEditorViewModel vm)
                vm.Selection = ((DataGrid)sender).SelectedItems;
        }

        /// <summary>
        /// The licence menu lists the tenant's plans; the view model takes a licensing option, made here from the
        /// plan clicked.
        /// </summary>
        private void OnLicensePlanClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is DlgMailboxMatchingEditorViewModel vm && (e.OriginalSource as FrameworkElement)?.DataContext is LicensingPlanModel plan)
                vm.CommandLicenseChange.Execute(new LicensingOptionPlanModel(new LicensePlan(plan.PlanID, plan.PlanName)));
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (!(DataContext is DlgMailboxMatchingEditorViewModel vm))
                return;

            bool? bResult = vm.OnClosing();
            if (bResult == null)
                e.Cancel = true;
            else
                DialogResult = bResult;
        }
    }
}
