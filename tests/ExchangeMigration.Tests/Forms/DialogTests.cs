/*
 * Tests for the dialog windows, driven through real modal dialogs by Ui.Drive. Ui.Drive shows a
 * dialog, runs each step against the open dialog in turn, and returns the texts of any message
 * boxes raised on the way. Every test leaves its result in one of three places: those messages,
 * the dialog's own DialogResult or lists, or the MigrationServiceStore singleton. The singleton
 * holds target connections and reporting settings, so every test starts and ends with it reset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Common.Settings.Reporting;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Forms;
using ExchangeMigration.Forms.Properties;
using Xunit;

namespace ExchangeMigration.Tests.Forms
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so the shared store and dialogs
    /// are not touched by two tests at once.
    /// </summary>
    [Collection("WinForms")]
    public class DialogTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own connection with a fresh ID, so a match on ID at the end can only
        /// come from this connection.
        /// </summary>
        readonly ExchangeConnection m_connection = new ExchangeConnection(Guid.NewGuid(), "migadmin@contoso.com", "migadmin@contoso.com", "pw", true, "", "", "contoso.com");

        /// <summary>
        /// xUnit builds a new instance for each test, so calling Dispose here clears what an
        /// earlier test or class left in the singleton.
        /// </summary>
        public DialogTests()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Resets to no target connections and default reporting settings, with reporting off,
            // which the refusal test relies on.
            MigrationServiceStore.Instance.ReloadTargetConnections(new Connection[0]);
            MigrationServiceStore.Instance.UploadReportingSettings(new MigrationReportingSettings());
        }

        [Fact]
        public void ColumnChooserRefusesOkWithoutAColumnKeepsTheCheckedOnesAndIgnoresCancel()
        {
            // The dialog changes this list in place, so it is checked after the dialog closes and
            // reused by the second dialog.
            var selected = new List<MailboxGridColumns> { MailboxGridColumns.MailboxDisplayName };
            var others = new ColumnsCollectionBase();
            others.Columns.Add(MailboxGridColumns.Priority);
            using (var dlg = new CDlgDefineView(selected, others))
            {
                // Item 0 is the checked MailboxDisplayName and item 1 is the unchecked Priority,
                // as the indexes in the steps assume.
                var list = (CheckedListBox)dlg.Controls.OfType<CheckedListBox>().Single();
                Button ok = dlg.AcceptButton as Button;
                // Step one unchecks the only column and presses OK, which should raise the warning
                // and keep the dialog open. Step two checks Priority and presses OK, which should
                // close the dialog.
                var messages = Ui.Drive(() => dlg.ShowDialog(), DialogResult.OK,
                    () => { list.SetItemChecked(0, false); ok.PerformClick(); },
                    () => { list.SetItemChecked(1, true); ok.PerformClick(); });
                Assert.Equal(new[] { "No columns have been selected. Please select at least one column." }, messages);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(new[] { MailboxGridColumns.Priority }, selected.ToArray());
            }
            // This dialog opens from the updated list, so Cancel must leave the list exactly as it
            // is.
            using (var dlg = new CDlgDefineView(selected, others))
            {
                var list = (CheckedListBox)dlg.Controls.OfType<CheckedListBox>().Single();
                Ui.Drive(() => dlg.ShowDialog(), DialogResult.OK, () => { list.SetItemChecked(0, false); ((Button)dlg.CancelButton).PerformClick(); });
                Assert.Equal(new[] { MailboxGridColumns.Priority }, selected.ToArray());
            }
        }

        [Theory]
        [InlineData(Buttons.OK, false)]
        [InlineData(Buttons.YesNoCancel, true)]
        public void LinkedMessageBoxShowsTheChosenButtons(Buttons buttons, bool bNoAndCancel)
        {
            using (var dlg = new CDlgLinkedMessageBox("Text with a link", "Caption", new LinkArea(10, 4), new Size(450, 160), "http://kb.example/", buttons))
            {
                bool bNo = false, bCancel = false;
                Ui.Drive(() => dlg.ShowDialog(), DialogResult.OK,
                    () =>
                    {
                        // Button visibility is read while the dialog is still showing, before OK
                        // closes it.
                        bNo = Ui.Field<Button>(dlg, "m_wndBtnNo").Visible;
                        bCancel = Ui.Field<Button>(dlg, "m_wndBtnCancel").Visible;
                        Ui.Field<Button>(dlg, "m_wndBtnOk").PerformClick();
                    });
                Assert.Equal(new[] { bNoAndCancel, bNoAndCancel }, new[] { bNo, bCancel });
                // The OK button closes the linked message box with Yes, not OK.
                Assert.Equal(DialogResult.Yes, dlg.DialogResult);
            }
        }

        [Theory]
        [InlineData(true, false, false, "IDS_DLG_REPORTS_OPTIONS_INFO_NO_TARGET_CONNECTION")]
        [InlineData(false, false, false, "IDS_DLG_REPORTS_OPTIONS_INFO_NO_SEND_EMAILS_OPTIONS")]
        [InlineData(false, true, false, "IDS_REPORT_NO_RECURRENCE_SET")]
        [InlineData(false, false, true, "IDS_NO_EMAILS_PROVIDED")]
        [InlineData(false, false, true, "IDS_INVALID_EMAIL_ADDRESSES")]
        public void ReportOptionsRefuseIncompleteSettings(bool bNoConnection, bool bSchedule, bool bTrigger, string strWarning)
        {
            // With no target connection, the missing-connection warning is raised first, whatever
            // the other flags are.
            MigrationServiceStore.Instance.ReloadTargetConnections(bNoConnection ? new Connection[0] : new Connection[] { m_connection });
            // The last two cases share their flags and differ only here: "ann@contoso" has no
            // top-level domain and is refused as invalid.
            string strTo = strWarning == "IDS_INVALID_EMAIL_ADDRESSES" ? "ann@contoso;bob@contoso.com" : "";
            using (var dlg = new DlgReportOptions())
            {
                var messages = Ui.Drive(() => dlg.ShowDialog(), DialogResult.OK,
                    () =>
                    {
                        Ui.Field<CheckBox>(dlg, "m_wndCheckBoxReportingOn").Checked = true;
                        Ui.Field<CheckBox>(dlg, "m_wndCheckEventErrorOccurr").Checked = bTrigger;
                        Ui.Field<CheckBox>(dlg, "m_wndCheckBoxRecurrence").Checked = bSchedule;
                        Ui.Field<TextBox>(dlg, "m_wndTextBoxTo").Text = strTo;
                        Ui.Field<Button>(dlg, "m_wndButtonOk").PerformClick();
                    },
                    () => Ui.Field<Button>(dlg, "m_wndButtonCancel").PerformClick());
                // string.Format ignores the extra argument for messages without a placeholder, so
                // one expected text serves every case.
                Assert.Equal(new[] { string.Format(Resources.ResourceManager.GetString(strWarning), "ann@contoso") }, messages);
            }
            // The dialog was cancelled, so nothing was uploaded and reporting stays off.
            Assert.False(new ServiceSettingsStorageCaller().Service.DownloadReportingSettings().IsMailReportingOn);
        }

        [Fact]
        public void ReportOptionsUploadTheSettingsOnOk()
        {
            MigrationServiceStore.Instance.ReloadTargetConnections(new Connection[] { m_connection });
            using (var dlg = new DlgReportOptions())
            {
                var messages = Ui.Drive(() => dlg.ShowDialog(), DialogResult.OK,
                    () =>
                    {
                        // Index 0 is m_connection, the only target connection loaded above.
                        Ui.Field<ComboBox>(dlg, "m_wndComboServers").SelectedIndex = 0;
                        Ui.Field<CheckBox>(dlg, "m_wndCheckBoxReportingOn").Checked = true;
                        Ui.Field<RadioButton>(dlg, "m_wndRadioGeneral").Checked = true;
                        Ui.Field<CheckBox>(dlg, "m_wndCheckEventWholeMigrationFinish").Checked = true;
                        // The stored list at the end shows this text is split on ";" with the
                        // spaces trimmed.
                        Ui.Field<TextBox>(dlg, "m_wndTextBoxCc").Text = "ann@contoso.com; bob@contoso.com";
                        Ui.Field<Button>(dlg, "m_wndButtonOk").PerformClick();
                    });
                Assert.Empty(messages);
            }
            MigrationReportingSettings stored = new ServiceSettingsStorageCaller().Service.DownloadReportingSettings();
            Assert.True(stored.IsMailReportingOn);
            Assert.Equal(MigrationReportVerbosity.GENERAL, stored.Verbosity);
            Assert.Equal(new[] { MigrationReportingTrigger.WholeMigrationFinish }, stored.Triggers.ToArray());
            // The To box was never filled in, yet the stored recipient is the account of the
            // chosen connection.
            Assert.Equal(new[] { "migadmin@contoso.com" }, stored.SendingSettings.ToRecipients);
            Assert.Equal(new[] { "ann@contoso.com", "bob@contoso.com" }, stored.SendingSettings.CcRecipients);
            Assert.Equal(m_connection.ID, stored.SendingSettings.ServerConnection.ID);
        }
    }
}
