/*
 * Backs a dialog that lists the run folders of one job's log directory, opens a chosen folder, and
 * saves the logs as a zip in a folder the user picks. The constructor reads the folder names once.
 * Open hands the selected folder to the shell. Save All builds a scratch copy of the general logs
 * plus this job's logs, compresses it and then deletes it. Copying recurses through CopyAll, which
 * skips one named folder and any folder named Temp. Errors are logged, and failures while saving
 * end in one error message.
 */
using C2Common.Patterns;
using C2ExchangeMigration;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Properties;
using C2Zip2.Native.Interop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ExchangeMigration.Console.ViewModels
{
    using Common = C2ExchangeMigration.Common;
    internal class DlgLogFilePickerViewModel : DialogViewModel
    {
        private string m_strJobId;
        private string m_strJobLogsPath;

        public RelayCommand CommandButtonOpen { get; private set; }
        public RelayCommand CommandButtonSaveAll { get; private set; }
        public string SelectedFolder { get; set; }
        public ObservableCollection<string> LogFiles { get; private set; }

        public DlgLogFilePickerViewModel(string strJobId, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox) : base(serviceDialogs, serviceMessageBox)
        {
            m_strJobId = strJobId;

            CommandButtonSaveAll = new RelayCommand(OnCommandButtonSaveAll);
            CommandButtonOpen = new RelayCommand(OnCommandButtonOpen);

            // Resolves to Logs\Jobs\<job id>; the open and zip paths are built from the same
            // parts.
            m_strJobLogsPath = Path.Combine(Common.Directories.Logs, "Jobs", m_strJobId);

            try
            {
                if (Directory.Exists(m_strJobLogsPath))
                {
                    // Lists only subdirectory names, not files. If the job folder is missing,
                    // neither LogFiles nor SelectedFolder is set here.
                    LogFiles = new ObservableCollection<string>(Directory.EnumerateDirectories(m_strJobLogsPath).Select(f => Path.GetFileName(f)));
                    // Preselects the first folder, or null when the job has none.
                    SelectedFolder = LogFiles.FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                CLogFile.Instance.LogException(e);
                LogFiles = new ObservableCollection<string>();
            }
        }

        /// <summary>
        /// The skip name is matched case-insensitively at every depth, including against the source
        /// directory itself.
        /// </summary>
        public void Copy(string strSourceDirectory, string strTargetDirectory, string strFolderToSkip = "")
        {
            DirectoryInfo diSource = new DirectoryInfo(strSourceDirectory);
            DirectoryInfo diTarget = new DirectoryInfo(strTargetDirectory);
            CopyAll(diSource, diTarget, ref strFolderToSkip);
        }

        public void OnCommandButtonOpen()
        {
            if (string.IsNullOrWhiteSpace(SelectedFolder))
                return;

            try
            {
                // Passing a folder path to Process.Start opens that folder through the shell.
                Process.Start(Path.Combine(Common.Directories.Logs, "Jobs", m_strJobId, SelectedFolder));
            }
            catch (Exception e)
            {
                MessageBoxService.ShowError(Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
                CLogFile.Instance.LogException(e);
            }
        }

        private void OnCommandButtonSaveAll()
        {
            try
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    // Cancelling the picker returns without any message.
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;

                    string strTargetZipLocation = dialog.SelectedPath;

                    if (!string.IsNullOrWhiteSpace(strTargetZipLocation))
                        TryZipFiles(strTargetZipLocation);
                }
            }
            catch (Exception e)
            {
                MessageBoxService.ShowError(Resources.IDS_LOGS_WINDOW_ZIP_LOG_FILES);
                CLogFile.Instance.LogException(e);
            }
        }

        private string PrepareTemporaryLogDirectory()
        {
            // The scratch folder sits inside Logs, so the Temp check in CopyAll keeps it from
            // being copied into itself.
            string strTempDirectory = Path.Combine(Common.Directories.Logs, "Temp");
            string strSourceDirectory = Path.Combine(Common.Directories.Logs, "Jobs", m_strJobId);

            try
            {
                // Clears leftovers from an earlier run so stale files are not zipped.
                RemoveDirectoryIfExists(strTempDirectory);
                // Copies the general logs without the whole Jobs tree, then adds back only this
                // job's folder under Temp\<job id>.
                Copy(Common.Directories.Logs, strTempDirectory, "Jobs");
                if (Directory.Exists(strSourceDirectory))
                    Copy(strSourceDirectory, Path.Combine(strTempDirectory, m_strJobId));
            }
            catch (Exception e) 
            {
                CLogFile.Instance.LogException(e);
                // Rethrown so TryZipFiles rethrows too and OnCommandButtonSaveAll shows the zip
                // error.
                throw;
            }

            return strTempDirectory;
        }

        private void RemoveDirectoryIfExists(string strDirectory)
        {
            if (Directory.Exists(strDirectory))
                Directory.Delete(strDirectory, true);
        }

        private void CopyAll(DirectoryInfo source, DirectoryInfo target, ref string strFolderToSkip)
        {
            // Checks the root as well, because the loop below tests only subdirectories.
            if (source.Name.Equals(strFolderToSkip, StringComparison.OrdinalIgnoreCase) || source.Name.Equals("Temp", StringComparison.OrdinalIgnoreCase))
                return;

            Directory.CreateDirectory(target.FullName);

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                if (diSourceSubDir.Name.Equals(strFolderToSkip, StringComparison.OrdinalIgnoreCase) || diSourceSubDir.Name.Equals("Temp", StringComparison.OrdinalIgnoreCase))
                    continue;

                // Creates the target subfolder before recursing. The CreateDirectory call in the
                // nested CopyAll then has no effect.
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir, ref strFolderToSkip);
            }
        }

        private void TryZipFiles(string strTargetZipLocation)
        {
            try
            {
                string strSourceDirectory = PrepareTemporaryLogDirectory();
                string strZipFilePath = Path.Combine(strTargetZipLocation, $"{m_strJobId}.zip");

                long iSame = 0;
                // Avoids overwriting an existing archive. For example, if 42.zip and 42(1).zip
                // already exist, the loop stops at 42(2).zip.
                while (File.Exists(strZipFilePath))
                {
                    iSame++;
                    strZipFilePath = Path.Combine(strTargetZipLocation, $"{m_strJobId}({iSame}).zip");
                }

                Zip.CompressDirectory(strSourceDirectory, strZipFilePath);
                // The scratch copy is removed only after compression succeeds. After a failure it
                // stays until the next save clears it.
                RemoveDirectoryIfExists(strSourceDirectory);
            }
            catch (Exception e)
            {
                CLogFile.Instance.LogException(e);
                throw;
            }
        }
    }
}
