// Stand-in for the maker's C2EWS.PowerShell executor: runs cmdlets in a remote PowerShell session
// of an Exchange server (Office 365's by default) and hands back their output objects. The
// session is answered by RemoteSession over the mail server stand-in.
using System;
using System.Collections.Generic;

namespace C2EWS.PowerShell
{
    /// <summary>
    /// A cmdlet and its named parameters; a parameter with a null value is a switch.
    /// </summary>
    public class CPowerShellCommand
    {
        public CPowerShellCommand(string strName)
        {
            Name = strName;
            Parameters = new List<KeyValuePair<string, object>>();
        }

        public string Name { get; private set; }

        public List<KeyValuePair<string, object>> Parameters { get; private set; }

        public CPowerShellCommand AddParameter(string strName, object value)
        {
            Parameters.Add(new KeyValuePair<string, object>(strName, value));
            return this;
        }

        public object this[string strName]
        {
            get { return Parameters.Find(p => string.Equals(p.Key, strName, StringComparison.OrdinalIgnoreCase)).Value; }
        }

        public bool Has(string strName)
        {
            return Parameters.Exists(p => string.Equals(p.Key, strName, StringComparison.OrdinalIgnoreCase));
        }

        public override string ToString()
        {
            return Name + string.Concat(Parameters.ConvertAll(p => " -" + p.Key + (p.Value == null ? "" : " '" + p.Value + "'")));
        }
    }

    /// <summary>
    /// One output object of a cmdlet: its properties by name.
    /// </summary>
    public class CPowerShellExecutorResult
    {
        private readonly Dictionary<string, object> m_properties;

        public CPowerShellExecutorResult(Dictionary<string, object> properties)
        {
            m_properties = new Dictionary<string, object>(properties, StringComparer.OrdinalIgnoreCase);
        }

        public T GetValueOrDefault<T>(string strName)
        {
            object value;
            return m_properties.TryGetValue(strName, out value) && value is T ? (T)value : default(T);
        }

        /// <summary>
        /// The property's value; an empty string when the object has no such property.
        /// </summary>
        public object FindValue(string strName)
        {
            object value;
            return m_properties.TryGetValue(strName, out value) && value != null ? value : string.Empty;
        }
    }

    public class CPowerShellExecutor : IDisposable
    {
        public static readonly Uri Office365Uri = new Uri("https://outlook.office365.com/powershell-liveid/");

        private readonly string m_strUserName;
        private readonly string m_strPassword;
        private RemoteSession m_session;

        /// <summary>
        /// A session of Office 365's remote PowerShell.
        /// </summary>
        public CPowerShellExecutor(string strUserName, string strPassword)
            : this(Office365Uri, strUserName, strPassword)
        {
        }

        public CPowerShellExecutor(Uri uri, string strUserName, string strPassword)
        {
            ConnectionUri = uri;
            m_strUserName = strUserName;
            m_strPassword = strPassword;
        }

        public Uri ConnectionUri { get; private set; }

        /// <summary>
        /// Opens the session unless it is open; a refused sign-in throws.
        /// </summary>
        public void Connect()
        {
            if (m_session == null)
                m_session = RemoteSession.Open(ConnectionUri, m_strUserName, m_strPassword);
        }

        /// <summary>
        /// Runs the command and returns its last output object (one without properties when
        /// there is none). A cmdlet error throws.
        /// </summary>
        public CPowerShellExecutorResult Proceed(CPowerShellCommand command)
        {
            CPowerShellExecutorResult last = new CPowerShellExecutorResult(new Dictionary<string, object>());
            Proceed(x => { last = x; return true; }, command);
            return last;
        }

        /// <summary>
        /// Runs a command without parameters; with bThrowOnError false a cmdlet error is
        /// ignored, while a session that cannot be opened still throws.
        /// </summary>
        public CPowerShellExecutorResult Proceed(string strCommand, bool bThrowOnError)
        {
            Connect();
            try
            {
                return Proceed(new CPowerShellCommand(strCommand));
            }
            catch (InvalidOperationException)
            {
                if (bThrowOnError)
                    throw;
                return new CPowerShellExecutorResult(new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Runs the command and passes its output objects to onResult in turn until it returns
        /// false.
        /// </summary>
        public void Proceed(Func<CPowerShellExecutorResult, bool> onResult, CPowerShellCommand command)
        {
            Connect();
            foreach (var result in m_session.Invoke(command))
            {
                if (!onResult(new CPowerShellExecutorResult(result)))
                    break;
            }
        }

        public void Dispose()
        {
            m_session = null;
        }
    }
}
