/*
 * Sets up console logging. LogFile is a singleton holder for CLogFile, and CLogFile supplies its
 * base class with three things: a file manager created on demand under a Console folder in the
 * logs directory, a dashed report header naming the application and its version, and a per-line
 * prefix of timestamp and thread id.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;

namespace ExchangeMigration.Console
{
	internal class LogFile : CSingletonT<CLogFile>
	{
		public LogFile() { }
	}

	internal class CLogFile: C2LogFileManaged
	{
		protected override void EnsureLogFileManagerExists()
		{
			// The manager is created only on the first call, and later calls reuse the existing
			// instance.
			if (m_pManager == null)
				m_pManager = new C2LogFileManager(@"" + Path.Combine(Directories.Logs, "Console"), 20, 2097152, "txt");
		}

		protected override string GetReportHeader()
		{
			var sb = new StringBuilder();
            // Dashed rules of 100 characters frame the name and version line above and below.
            sb.Append('-', 100).AppendLine();
			// {0,5} right-aligns the name in five characters, so "EVVEREL" is written as "
			// EVVEREL".
			sb.AppendLine(string.Format("{0,5} Console ver. {1}", ApplicationInfo.Name, ApplicationInfo.Version));
            sb.Append('-', 100).AppendLine();
			return sb.ToString();
		}

		protected override string GetLinePrefix()
		{
			// Uses local time to the second, and adds the managed thread id so lines written by
			// different threads can be told apart. The tab separates this prefix from the message
			// text.
			return string.Format("{0:yyyy.MM.dd HH:mm:ss} {1}\t", DateTime.Now, Thread.CurrentThread.ManagedThreadId);
		}
	}
}
