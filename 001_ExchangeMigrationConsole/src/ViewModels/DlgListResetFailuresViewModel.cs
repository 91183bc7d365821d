/*
 * Shows the assignments whose reset failed and copies them to the clipboard as text. Each
 * assignment becomes one line made of the source name, a semicolon and the target name. Any error
 * while building or setting the text is shown through the message box service.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using ExchangeMigration.Console.Properties;
using C2Common;
using C2ExchangeMigration.Common.Settings;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Interaction logic for DlgListResetFailures.xaml
    /// </summary>
    internal class DlgListResetFailuresViewModel : DialogViewModel
    {
        public RelayCommand CommandToClipboard { get; private set; }

        /// <summary>
        /// Stored as given and enumerated again on each copy.
        /// </summary>
        public IEnumerable<MigrationAssignment> Failures { get; private set; }

        public DlgListResetFailuresViewModel(IEnumerable<MigrationAssignment> failures, IMessageBoxService messageBoxService)
            :base(null, messageBoxService)
        {
            Ensure.ParamNotNull(failures, nameof(failures));
            Ensure.ParamNotNull(messageBoxService, nameof(messageBoxService));

            Failures = failures;

            CommandToClipboard = new RelayCommand(OnCommandToClipboard);
        }

        private void OnCommandToClipboard()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // A null MigrationTarget gives an empty target part. For example, source A with no
                // target becomes the line "A;".
                Failures.ForEach(x => sb.AppendLine(x.MigrationSource.SourceName + ";" + x.MigrationTarget?.TargetName));

                Clipboard.SetText(sb.ToString());
            }
            catch (Exception ex)
            {
                MessageBoxService.Show(ex, ExchangeMigration.Console.Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }
    }
}
