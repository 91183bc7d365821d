namespace ExchangeMigration.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using C2ExchangeMigration.Common;
    using C2ExchangeMigration.Common.Settings.Connections;
    using C2ExchangeMigration.Common.Settings.Reporting;
    using C2ExchangeMigration.Common.Settings.Scheduler;
    using C2ExchangeMigration.Engine.Services;
    using C2WinUI.Dialogs;
    using C2ExchangeMigration.Common.Configuration;
    using ExchangeMigration.Forms.Properties;

    /// <summary>
    /// Provides UI for reports options
    /// </summary>
    public partial class DlgReportOptions : Form
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DlgReportOptions"/> class
        /// </summary>
        public DlgReportOptions()
        {
            // Controls must exist before ApplySettingsOnUI writes to them.
            this.InitializeComponent();

            var service = new ServiceSettingsStorageCaller();
            // Read once at construction. OnLoad downloads the settings again for the server
            // selection.
            m_settings = service.Service.DownloadReportingSettings();
            // The server combo is still empty here, so SelectConnection leaves nothing selected.
            // OnLoad selects the connection again after filling the list.
            this.ApplySettingsOnUI(m_settings);

            // These handlers are attached only after the settings have been applied, so the
            // initial load never raises them. ApplySettingsOnUI sets the enabled state itself for
            // that reason.
            m_wndCheckBoxRecurrence.CheckedChanged += (object sender, EventArgs args) =>
            {
                this.m_wndButtonSchedule.Enabled = this.m_wndCheckBoxRecurrence.Checked;
            };

            m_wndCheckBoxReportingOn.CheckedChanged += (object sender, EventArgs args) =>
            {
                this.EnableDisableReportControls(this.m_wndCheckBoxReportingOn.Checked);
            };

            // Items are added in OnLoad, after this display member is set.
            m_wndComboServers.DisplayMember = "DisplayName";
        }

        public void EnableDisableReportControls(bool bEnable)
        {
            m_wndGroupBoxReportType.Enabled = bEnable;
            this.m_wndGroupBoxSendOnEvent.Enabled = bEnable;
            this.m_wndGroupBoxSending.Enabled = bEnable;
        }

        #endregion

        #region Methods

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancel, or any close other than OK, skips both validation and saving.
            if (this.DialogResult != DialogResult.OK)
            {
                base.OnFormClosing(e);
                return;
            }

            // Each failed check below sets e.Cancel and returns, which keeps the dialog open. The
            // finally block still calls the base handler on those paths.
            try
            {
                var service = new ServiceConnectionsSettingsCaller();
                int nTargetConnectionsCount = service.Service.QueryTargetConnections().Length;
                // Only checked when reporting is on. With reporting off, the settings save even if
                // no target connection exists.
                if (nTargetConnectionsCount < 1 && this.m_wndCheckBoxReportingOn.Checked)
                {
                    MessageBox.Show(Resources.IDS_DLG_REPORTS_OPTIONS_INFO_NO_TARGET_CONNECTION, ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (e != null)
                    {
                        e.Cancel = true;
                    }

                    return;
                }

                var settings = this.PrepareSettings();

                // When reporting is on, at least one trigger or the schedule option is required.
                if (settings.Triggers.Count < 1 && !settings.UseScheduledReporting && settings.IsMailReportingOn)
                {
                    MessageBox.Show(Resources.IDS_DLG_REPORTS_OPTIONS_INFO_NO_SEND_EMAILS_OPTIONS, ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (e != null)
                    {
                        e.Cancel = true;
                    }

                    return;
                }

                if (settings.UseScheduledReporting)
                {
                    // A schedule that is missing or empty is rejected only while reporting is on.
                    if (settings.ReportingSchedule == null || settings.ReportingSchedule.IsEmpty)
                    {
                        if (settings.IsMailReportingOn)
                        {
                            MessageBox.Show(Resources.IDS_REPORT_NO_RECURRENCE_SET, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            if (e != null)
                            {
                                e.Cancel = true;
                            }

                            return;
                        }
                    }
                }

                // One address in any of To, Cc or Bcc is enough.
                if (settings.SendingSettings.ToRecipients.Count < 1 && settings.SendingSettings.BccRecipients.Count < 1 && settings.SendingSettings.CcRecipients.Count < 1 && settings.IsMailReportingOn)
                {
                    MessageBox.Show(Resources.IDS_NO_EMAILS_PROVIDED, ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    if (e != null)
                    {
                        e.Cancel = true;
                    }

                    return;
                }

                var wrongAddresses = settings.SendingSettings.GetInvalidAddresses();
                if (wrongAddresses.Any() && settings.IsMailReportingOn)
                {
                    // Invalid addresses are listed one per line in the warning.
                    MessageBox.Show(string.Format(Resources.IDS_INVALID_EMAIL_ADDRESSES, string.Join(Environment.NewLine, wrongAddresses)), ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (e != null)
                    {
                        e.Cancel = true;
                    }
                    
                    return;
                }

                // Only the reporting settings are uploaded. Other sections keep their stored values.
                var settingsCaller = new ServiceSettingsStorageCaller();
                settingsCaller.Service.UploadReportingSettings(settings);
            }
            catch (Exception exc)
            {
                // An exception leaves e.Cancel unset, so the dialog still closes after the error
                // is shown.
                CDlgErrorReport.Show(exc, ApplicationInfo.Name, this);
            }
            finally
            {
                // Runs on every path, including the early returns after e.Cancel was set.
                base.OnFormClosing(e);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                var service = new ServiceConnectionsSettingsCaller();
                var items = service.Service.QueryTargetConnections();

                foreach (var item in items)
                {
                    // Items keep their service type, so SelectConnection can compare IDs and
                    // PrepareSettings can cast back.
                    m_wndComboServers.Items.Add(item);
                }

                var settingsCaller = new ServiceSettingsStorageCaller();
                var defaultEmailServer = settingsCaller.Service.DownloadReportingSettings().SendingSettings.ServerConnection;
                if (defaultEmailServer != null)
                {
                    this.SelectConnection(defaultEmailServer);
                    // Called directly because SelectedIndexChanged does not fire if the index was
                    // already set. It fills To only when all three recipient boxes are empty.
                    this.UpdateTextBoxTO(null, null);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// DETAILED is the fallback when neither of the other two radio buttons is checked.
        /// </summary>
        public MigrationReportVerbosity ReportVerbosity
        {
            get
            {
                if (m_wndRadioDetailedErrors.Checked)
                {
                    return MigrationReportVerbosity.DETAILED_ERROR;
                }

                if (m_wndRadioGeneral.Checked)
                {
                    return MigrationReportVerbosity.GENERAL;
                }

                return MigrationReportVerbosity.DETAILED;
            }
        }

        private void OnScheduleButtonClick(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new CDlgScheduler(Resources.IDS_DLG_CAPTION_REPORTS_SCHEDULE, Resources.IDS_DLG_DESCRIPTION_REPORTS_SCHEDULE))
                {
                    dlg.StartPosition = FormStartPosition.CenterParent;

                    // A missing or empty schedule is replaced by a weekly one before editing.
                    if (m_reportSchedule == null || m_reportSchedule.IsEmpty)
                    {
                        m_reportSchedule = new ScheduleForEveryWeek();
                    }

                    // The scheduler edits a clone, so Cancel leaves m_reportSchedule unchanged.
                    dlg.Value = m_reportSchedule.Clone();
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        m_reportSchedule = dlg.Value;
                    }
                }
            }
            catch (Exception exc)
            {
                CDlgErrorReport.Show(exc, ApplicationInfo.Name, this);
            }
        }

        private void PopulateRecipientBox(TextBox textBox, List<string> recipients)
        {
            var str = new StringBuilder();
            foreach (var item in recipients)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    str.Append(item);
                    str.Append(';');
                }
            }

            textBox.Text = str.ToString();
        }

        private List<string> GetRecipientsFromString(string strRecipients)
        {
            var result = new List<string>();
            if (string.IsNullOrEmpty(strRecipients))
            {
                return result;
            }

            strRecipients = strRecipients.Replace(" ", "");
            var splittedStr = strRecipients.Split(';');

            foreach (var item in splittedStr)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Apply given settings on UI 
        /// </summary>
        /// <param name="settings">given settings</param>
        internal void ApplySettingsOnUI(MigrationReportingSettings settings)
        {
            //General page
            m_wndCheckBoxReportingOn.Checked = settings.IsMailReportingOn;
            // Needed because the CheckedChanged handler is not attached yet when the constructor
            // calls this.
            this.EnableDisableReportControls(settings.IsMailReportingOn);

            // An unlisted verbosity leaves the designer default, the detailed-for-all radio,
            // checked.
            switch (settings.Verbosity)
            {
                case MigrationReportVerbosity.DETAILED:
                    m_wndRadioDetailedAll.Checked = true;
                    break;
                case MigrationReportVerbosity.DETAILED_ERROR:
                    m_wndRadioDetailedErrors.Checked = true;
                    break;
                case MigrationReportVerbosity.GENERAL:
                    m_wndRadioGeneral.Checked = true;
                    break;
            }

            m_wndCheckBoxRecurrence.Checked = settings.UseScheduledReporting;
            m_wndButtonSchedule.Enabled = settings.UseScheduledReporting;
            // The schedule is kept even when recurrence is off, so switching it back on restores
            // it.
            m_reportSchedule = settings.ReportingSchedule;

            //Send on event page
            m_wndCheckEventWholeMigrationFinish.Checked = settings.Triggers.Contains(MigrationReportingTrigger.WholeMigrationFinish);
            m_wndCheckEventSchedulerStart.Checked = settings.Triggers.Contains(MigrationReportingTrigger.SchedulerStart);
            m_wndCheckEventMailboxFinish.Checked = settings.Triggers.Contains(MigrationReportingTrigger.MailboxMigrationFinish);
            m_wndCheckEventErrorOccurr.Checked = settings.Triggers.Contains(MigrationReportingTrigger.ErrorOccurr);

            //Email Options
            if (settings.SendingSettings.ServerConnection != null)
            {
                this.SelectConnection(settings.SendingSettings.ServerConnection);
            }

            this.PopulateRecipientBox(m_wndTextBoxTo, settings.SendingSettings.ToRecipients);
            this.PopulateRecipientBox(m_wndTextBoxCc, settings.SendingSettings.CcRecipients);
            this.PopulateRecipientBox(m_wndTextBoxBCc, settings.SendingSettings.BccRecipients);
        }

        /// <summary>
        /// Matches by ID, because the combo items come from a separate service call. The connection
        /// must not be null, and callers check this. With no match, the selection is cleared.
        /// </summary>
        public void SelectConnection(Connection connection)
        {
            for (int i = 0; i < m_wndComboServers.Items.Count; i++)
            {
                var serverConnection = m_wndComboServers.Items[i] as Connection;
                if (serverConnection != null && serverConnection.ID == connection.ID)
                {
                    m_wndComboServers.SelectedIndex = i;
                    return;
                }
            }

            m_wndComboServers.SelectedIndex = -1;
        }

        /// <summary>
        /// Get current settings
        /// </summary>
        /// <returns>reports settings</returns>
        internal MigrationReportingSettings PrepareSettings()
        {
            // Values not set below keep whatever the MigrationReportingSettings constructor gives
            // them.
            var result = new MigrationReportingSettings();

            // Makes sure only the checked events below end up as triggers.
            result.Triggers.Clear();
            result.IsMailReportingOn = m_wndCheckBoxReportingOn.Checked;
            result.Verbosity = ReportVerbosity;

            if (m_wndCheckEventWholeMigrationFinish.Checked)
            {
                result.Triggers.Add(MigrationReportingTrigger.WholeMigrationFinish);
            }

            if (m_wndCheckEventMailboxFinish.Checked)
            {
                result.Triggers.Add(MigrationReportingTrigger.MailboxMigrationFinish);
            }

            if (m_wndCheckEventSchedulerStart.Checked)
            {
                result.Triggers.Add(MigrationReportingTrigger.SchedulerStart);
            }

            if (m_wndCheckEventErrorOccurr.Checked)
            {
                result.Triggers.Add(MigrationReportingTrigger.ErrorOccurr);
            }

            result.UseScheduledReporting = m_wndCheckBoxRecurrence.Checked;
            // Saved even when UseScheduledReporting is false, so the schedule is not lost.
            result.ReportingSchedule = m_reportSchedule;

            //Mail options
            MigrationReportSendingSettings sendingSettings = new MigrationReportSendingSettings();
            // A selected item that is not an EwsConnection, or no selection, gives null
            // here.
            sendingSettings.ServerConnection = m_wndComboServers.SelectedItem as EwsConnection;
            sendingSettings.ToRecipients.AddRange(GetRecipientsFromString(m_wndTextBoxTo.Text));
            sendingSettings.CcRecipients.AddRange(GetRecipientsFromString(m_wndTextBoxCc.Text));
            sendingSettings.BccRecipients.AddRange(GetRecipientsFromString(m_wndTextBoxBCc.Text));
            result.SendingSettings = sendingSettings;

            return result;
        }

        /// <summary>
        /// \brief Update m_wndTextBoxTo when changed text in combobox with login servers
        /// </summary>
        private void UpdateTextBoxTO(object sender, EventArgs e)
        {
            // Any recipient text already entered is never overwritten.
            if (!string.IsNullOrEmpty(m_wndTextBoxTo.Text) || !string.IsNullOrEmpty(m_wndTextBoxBCc.Text) || !string.IsNullOrEmpty(m_wndTextBoxCc.Text))
            {
                return;
            }

            var service = new ServiceConnectionsSettingsCaller();
            var items = service.Service.QueryTargetConnections().OfType<EwsConnection>();

            if (!items.Any())
            {
                return;
            }

            // Compares the shown combo text with UserPrincipalName, ignoring case. If the display
            // name differs, nothing is filled.
            var currentItem = items.FirstOrDefault(c => m_wndComboServers.Text.Equals(c.UserPrincipalName, StringComparison.OrdinalIgnoreCase));
            if (currentItem == null)
            {
                return;
            }

            m_wndTextBoxTo.Text = currentItem.UserPrincipalName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Data members

        /// <summary>
        /// Report settings loaded when the dialog was created
        /// </summary>
        private MigrationReportingSettings m_settings;

        /// <summary>
        /// Cached schedule settings for reports in order not to lose it while editing
        /// </summary>
        private ISchedule m_reportSchedule;

        /// <summary>
        /// Required designer variable.
        /// </summary> 
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cancel button
        /// </summary>
        private System.Windows.Forms.Button m_wndButtonCancel;

        /// <summary>
        /// Ok button
        /// </summary>
        private System.Windows.Forms.Button m_wndButtonOk;
        #endregion
    }
}
