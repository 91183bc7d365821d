/*
 * Sets up the console's managed log file: the folder it is written to, the banner at the top of a
 * report and the prefix in front of each line.
 */
using C2Common.LogFile;
using C2ExchangeMigration.Common;
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace ExchangeMigration.Console.Loggers
{
    internal class ExchangeClientLogFileManaged : C2LogFileManaged
    {
        protected override void EnsureLogFileManagerExists()
        {
            // The manager is created on first need and then reused.
            if (m_pManager != null)
            {
                return;
            }

            this.m_pManager = new C2LogFileManager(Path.Combine(Directories.Logs, "Exchange.Console"), 20, 2097152L, "txt");
        }

        protected override string GetReportHeader()
        {
            StringBuilder strbHeader = new StringBuilder();
            strbHeader.Append('-', 100).AppendLine();
            // {0,5} right-aligns the application name in a five-character field, padding shorter
            // names with spaces.
            strbHeader.AppendLine(string.Format("{0,5} Exchange Client ver. {1}", ApplicationInfo.Name, C2ExchangeMigration.Common.ApplicationInfo.Version));
            strbHeader.Append('-', 100).AppendLine();

            return strbHeader.ToString();
        }

        protected override string GetLinePrefix()
        {
            // Each line starts with the local time as yyyy.MM.dd HH:mm:ss and the managed thread
            // ID, followed by a tab.
            return string.Format("{0:yyyy.MM.dd HH:mm:ss} {1}\t", DateTime.Now, Thread.CurrentThread.ManagedThreadId);
        }
    }
}
