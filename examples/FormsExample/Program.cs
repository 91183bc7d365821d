// Opens 002's dialogs, one per argument (all in turn without one):
//   report    report options (its Schedule button opens the scheduler)
//   scheduler the scheduler alone
//   columns   the column chooser
//   message   the message box with a link
//   wizard    the target Exchange connection wizard (Contoso's administrator of the mail server stand-in)
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C2ExchangeMigration.Common.MailboxColumns;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Forms;
using ExchangeMigration.Forms.WizardTarget;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        // The connection is registered before any dialog opens, and the same object is later
        // passed to the wizard.
        var admin = new ExchangeConnection(Guid.NewGuid(), "migadmin@contoso.com", "migadmin@contoso.com", "Contoso-Migration-1", true, "", "", "contoso.com");
        new ServiceConnectionsSettingsCaller().Service.RegisterTargetConnection(admin);

        var dialogs = new Dictionary<string, Action>
        {
            { "report", () => Console.WriteLine("report options: " + new DlgReportOptions().ShowDialog() + ", reporting on: " + new ServiceSettingsStorageCaller().Service.DownloadReportingSettings().IsMailReportingOn) },
            { "scheduler", () => Console.WriteLine("scheduler: " + new CDlgScheduler("Schedule", "Choose the hours.").ShowDialog()) },
            { "columns", () =>
                {
                    // The list is printed after the dialog closes, so it shows the columns as the
                    // dialog left them.
                    var selected = new List<MailboxGridColumns> { MailboxGridColumns.MailboxDisplayName };
                    var others = new ExchangeColumnsCollection();
                    // The displayed column is removed from the others so that it is not offered
                    // twice.
                    others.Columns.Remove(MailboxGridColumns.MailboxDisplayName);
                    Console.WriteLine("columns: " + new CDlgDefineView(selected, others).ShowDialog() + ", " + string.Join(", ", selected));
                } },
            { "message", () => Console.WriteLine("message: " + new CDlgLinkedMessageBox("Resetting the state migrates the mailbox again. Read more.", "Reset mailbox migration state", new LinkArea(47, 10), new Size(450, 160), "http://kb.example/?sts=2799", Buttons.YesNoCancel).ShowDialog()) },
            { "wizard", () =>
                {
                    // A cancelled wizard, or a result that is not an ExchangeConnection, gives
                    // null and prints as cancelled.
                    var result = CTargetExchangeConfigurator.ConfigureConnection(admin) as ExchangeConnection;
                    Console.WriteLine("wizard: " + (result == null ? "cancelled" : result.UserPrincipalName + " on " + (result.UseAutodiscover ? "autodiscover" : result.ServerName) + ", domain " + result.Domain));
                } },
        };
        // With no arguments every dialog opens in turn; an unknown name throws
        // KeyNotFoundException.
        foreach (string name in args.Length > 0 ? args : new List<string>(dialogs.Keys).ToArray())
            dialogs[name]();
    }
}
