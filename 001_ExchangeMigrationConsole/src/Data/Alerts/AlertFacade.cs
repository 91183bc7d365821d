/*
 * Wraps one engine MigrationAlert so the GUI can read it through the AlertFacadeAbstract members,
 * and most members simply pass through to the wrapped alert. The description text is built once in
 * the constructor from the alert's description lines. The assignment and source name come only
 * from alerts derived from MigrationAlertMailboxBase; any other alert gives Guid.Empty and an
 * empty string. IsGlobal depends on JobId, so an alert with no job counts as global.
 */
using ExchangeMigration.Console.Properties;
using System;
using System.Diagnostics;
using System.Text;
using System.Windows;
using C2ExchangeMigration.Common.Alerts;

namespace ExchangeMigration.Console.Data.Alerts
{
    /// <summary>
    /// Facade for GUI, providing alerts. Functionality based on MigrationAlert class.
    /// </summary>
    internal class AlertFacade
        : AlertFacadeAbstract
    {
        #region Fields
        /// <summary>
        /// Engine alert.
        /// </summary>
        protected MigrationAlert m_migrationAlert;

        /// <summary>
        /// Full description of the alert.
        /// </summary>
        private string m_strAlertDescription;
        #endregion

        #region Constructor

        /// <summary>
        /// The constructor reads engineAlert.DescriptionLines at once, so a null engineAlert throws
        /// here rather than later.
        /// </summary>
        public AlertFacade(MigrationAlert engineAlert)
        {
            m_migrationAlert = engineAlert;

            StringBuilder descriptionStringBuilder = new StringBuilder();
            foreach (string description in engineAlert.DescriptionLines)
            {
                // Each line gets "<BR>", and AppendLine then adds Environment.NewLine, so the
                // lines "A" and "B" become "A<BR>\r\nB<BR>\r\n" on Windows.
                descriptionStringBuilder.AppendLine(description + "<BR>");
            }
            // The text is stored here, so each read of AlertDescription returns the same string
            // without rebuilding it.
            m_strAlertDescription = descriptionStringBuilder.ToString();
        }
        #endregion

        #region Implementation of AlertFacadeAbstract

        public override string AlertDescription
        {
            get { return m_strAlertDescription; }
        }

        public override string AlertTitle
        {
            get { return m_migrationAlert.Title; }
        }

        public override AlertType AlertType
        {
            get { return m_migrationAlert.AlertType; }
        }

        public override Visibility IconVisibility
        {
            // The icon is hidden for good news and shown for every other alert.
            get { return IsGoodNews ? Visibility.Collapsed : Visibility.Visible; }
        }

        public override Guid AlertId
        {
            get { return m_migrationAlert.AlertID; }
        }

        public override Guid JobId
        {
            get { return m_migrationAlert.JobId; }
        }

        public override string JobName
        {
            get { return m_migrationAlert.JobName; }
        }

        public override DateTime OccurrenceTime
        {
            get
            {
                // Returns the current time rather than throwing when no engine alert is held.
                if (m_migrationAlert == null)
                {
                    Trace.WriteLine("Null!");
                    return DateTime.Now;
                }
                
                return m_migrationAlert.OccurrenceTime;
            }
        }

        public override bool IsGoodNews
        {
            get { return m_migrationAlert.IsGoodNews; }
        }

        public override bool IsGlobal
        {
            // An alert with no job id (Guid.Empty) is treated as global.
            get { return JobId == Guid.Empty; }
        }

        /// <summary>
        /// Gets the AssignmentID. May be Guid.Empty.
        /// </summary>
        /// <value></value>
        public override Guid AssignmentID
        {
            get
            {
                // The "as" cast gives null for alerts not derived from MigrationAlertMailboxBase,
                // and those report Guid.Empty.
                MigrationAlertMailboxBase mailboxAlert = m_migrationAlert as MigrationAlertMailboxBase;
                if (mailboxAlert == null)
                {
                    return Guid.Empty;
                }
                
                return mailboxAlert.AssignmentID;
            }
        }
        /// <summary>
        /// Additional info - source name, which generated alert - mailbox, private folder
        /// </summary>
        public override String MigrationSourceName
        {
            get
            {
                // The same cast as in AssignmentID; alerts that are not mailbox alerts have no
                // source name.
                MigrationAlertMailboxBase mailboxAlert = m_migrationAlert as MigrationAlertMailboxBase;
                if (mailboxAlert == null)
                {
                    return string.Empty;
                }

                return mailboxAlert.SourceName;
            }
        }

        /// <summary>
        /// Indicater that alert can be removed
        /// </summary>
        /// <value><c>true</c> if [can remove]; otherwise, <c>false</c>.</value>
        public override bool CanRemove
        {
            // Engine alerts can always be removed, unlike AlertFacadePermanent, which returns
            // false.
            get { return true; }
        }
        #endregion       
    }
}
