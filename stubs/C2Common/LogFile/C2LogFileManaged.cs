// Stand-in for the maker's C2Common.LogFile.C2LogFileManaged: base of the product's managed logs;
// a derived log says where it writes (EnsureLogFileManagerExists), what opens each file
// (GetReportHeader) and what starts each line (GetLinePrefix).
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using C2Common.Patterns;

namespace C2Common.LogFile
{
    /// <summary>
    /// A log written through m_pManager, which the derived class creates on first write.
    /// </summary>
    public abstract class C2LogFileManaged
    {
        private static readonly Lazy<C2LogFileManaged> s_instance =
            new Lazy<C2LogFileManaged>(FindApplicationLog, LazyThreadSafetyMode.PublicationOnly);

        private readonly object m_cs = new object();

        /// <summary>
        /// Set by EnsureLogFileManagerExists.
        /// </summary>
        protected C2LogFileManager m_pManager;

        /// <summary>
        /// The application's log: the C2LogFileManaged type that a class derived from CSingletonT
        /// names (e.g. "class LogFile : CSingletonT&lt;CLogFile&gt;"), that singleton's instance.
        /// </summary>
        public static C2LogFileManaged Instance
        {
            get { return s_instance.Value; }
        }

        protected abstract void EnsureLogFileManagerExists();

        protected abstract string GetReportHeader();

        protected abstract string GetLinePrefix();

        /// <summary>
        /// Opens the log ahead of its first line: the derived class sets up where it writes.
        /// </summary>
        public void Open()
        {
            lock (m_cs)
                EnsureLogFileManagerExists();
        }

        /// <summary>
        /// Writes the exception's type, message and stack trace, then those of each inner exception.
        /// </summary>
        public void LogException(Exception e)
        {
            var sb = new StringBuilder();
            for (Exception ex = e; ex != null; ex = ex.InnerException)
            {
                if (ex != e)
                    sb.Append("Inner exception: ");
                sb.AppendFormat("{0}: {1}", ex.GetType().FullName, ex.Message).AppendLine();
                if (ex.StackTrace != null)
                    sb.AppendLine(ex.StackTrace);
            }
            WriteLine(sb.ToString().TrimEnd());
        }

        /// <summary>
        /// As LogException(e), after a line saying where or while doing what it was caught.
        /// </summary>
        public void LogException(Exception e, string strContext)
        {
            WriteLine(strContext);
            LogException(e);
        }

        /// <summary>
        /// Writes an information line.
        /// </summary>
        public void LogInfoMessage(string strMessage)
        {
            WriteLine(strMessage);
        }

        /// <summary>
        /// Writes an error line.
        /// </summary>
        public void LogErrorMessage(string strMessage)
        {
            WriteLine(strMessage);
        }

        /// <summary>
        /// Writes an error line formatted as string.Format(strFormat, args).
        /// </summary>
        public void LogErrorMessageV(string strFormat, params object[] args)
        {
            WriteLine(string.Format(strFormat, args));
        }

        private void WriteLine(string strText)
        {
            lock (m_cs)
            {
                EnsureLogFileManagerExists();
                m_pManager.Write(GetReportHeader, GetLinePrefix() + strText + Environment.NewLine);
            }
        }

        private static C2LogFileManaged FindApplicationLog()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // Types whose dependencies are missing (e.g. WPF under Mono) come back null.
                    types = ex.Types;
                }

                foreach (Type type in types)
                {
                    Type baseType = type?.BaseType;
                    if (baseType != null && baseType.IsGenericType
                        && baseType.GetGenericTypeDefinition() == typeof(CSingletonT<>)
                        && typeof(C2LogFileManaged).IsAssignableFrom(baseType.GetGenericArguments()[0]))
                    {
                        return (C2LogFileManaged)baseType.GetProperty("Instance").GetValue(null);
                    }
                }
            }
            throw new InvalidOperationException("No class derived from CSingletonT<> names the application's C2LogFileManaged log.");
        }
    }
}
