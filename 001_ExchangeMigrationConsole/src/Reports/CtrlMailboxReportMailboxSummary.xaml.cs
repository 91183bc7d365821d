using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ExchangeMigration.Console.Reports
{
    /// <summary>
    /// Summary part of report
    /// </summary>
    public partial class CtrlMailboxReportMailboxSummary : UserControl
    {
		public CtrlMailboxReportMailboxSummary()
		{
			this.InitializeComponent();
            Loaded += CtrlMailboxReportMailboxSummary_Loaded;
        }

        /// <summary>
        /// The license row is collapsed in XAML and shown only for Office 365. Nothing here
        /// collapses it again on a later load.
        /// </summary>
        private void CtrlMailboxReportMailboxSummary_Loaded(object sender, RoutedEventArgs e)
        {
            if (C2ExchangeMigration.Common.ApplicationInfo.IsOffice365)
            {
                m_wndTextBoxLicense.Visibility = Visibility.Visible;
                m_wndTextBoxLicenseDescription.Visibility = Visibility.Visible;
            }
        }
    }
}
