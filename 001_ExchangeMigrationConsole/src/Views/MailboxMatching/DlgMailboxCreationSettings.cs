/*
 * Dialog for mailbox creation settings that hides its window icon and, once its content is first
 * rendered, shows either the Office 365 or the on-premises Exchange set of panels and email label
 * text, chosen by ApplicationInfo.IsOffice365.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;

using C2ExchangeMigration.Common;

using C2Wpf.Controls.Views;

using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Interaction logic for DlgMailboxCreationSettings.xaml
    /// </summary>
    public partial class DlgMailboxCreationSettings : DialogWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DlgMailboxCreationSettings()
        {
            // Builds the XAML-defined controls, so the panels and text block used in
            // OnContentRendered exist only after this runs.
            this.InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            this.HideWindowIcon = true;

            base.OnSourceInitialized(e);
        }

        protected override void OnContentRendered(EventArgs e)
        {
            // The base call raises ContentRendered first, so its handlers still see the visibility
            // set in XAML.
            base.OnContentRendered(e);

            if (ApplicationInfo.IsOffice365)
            {
                // Collapsed, unlike Hidden, also frees the panel's layout space, so the
                // Exchange-only panels leave no gaps.
                PanelWarningPasswordExchange.Visibility = Visibility.Collapsed;
                PanelWarningPasswordOffice365.Visibility = Visibility.Visible;
                PanelMailboxDatabase.Visibility = Visibility.Collapsed;
                m_wndPanelUPN.Visibility = Visibility.Collapsed;
                this.m_wndTextBlockEmialAddressLabel.Text = Properties.Resources.IDS_AUTOMATCH_CREATE_MAILBOX_OPTIONS_LABEL_FORMAT_EMAIL_DESCRIPTION_OFFICE365;
            }
            else
            {
                // Each panel is set explicitly in both branches, so the result does not rely on
                // XAML defaults.
                PanelWarningPasswordExchange.Visibility = Visibility.Visible;
                PanelWarningPasswordOffice365.Visibility = Visibility.Collapsed;
                PanelMailboxDatabase.Visibility = Visibility.Visible;
                m_wndPanelUPN.Visibility = Visibility.Visible;
                this.m_wndTextBlockEmialAddressLabel.Text = Properties.Resources.IDS_AUTOMATCH_CREATE_MAILBOX_OPTIONS_LABEL_FORMAT_EMAIL_DESCRIPTION_EXCHANGE;
            }
        }
    }
}
