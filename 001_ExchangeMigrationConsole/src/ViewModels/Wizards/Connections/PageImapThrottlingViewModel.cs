using ExchangeMigration.Console.Exceptions;
using ExchangeMigration.Console.Properties;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using System;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// A viewmodel that handles the functionality of throttling page in IMAP
    /// </summary>
    internal class PageImapThrottlingViewModel : PageConnectionSettingsBaseViewModel
    {
        #region Public Properties

        /// <summary>
        /// Byte limits are kept in bytes; the properties below show and accept them in larger
        /// units.
        /// </summary>
        private int m_nMaxImapSessionsPerMailbox;
        private C2Common.Bytes m_bytesHourlyLimit = new C2Common.Bytes(0L);
        private C2Common.Bytes m_bytesDailyLimit = new C2Common.Bytes(0L);
        private int m_nBackOffHourCount;

        /// <summary>
        /// The maximum number of concurrent IMAP connection per mailbox
        /// </summary>
        public int MaxImapSessionsPerMailbox
        {
            get
            {
                return m_nMaxImapSessionsPerMailbox;
            }
            set
            {
                SetProperty(ref m_nMaxImapSessionsPerMailbox, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of hours to wait before retrying
        /// </summary>
        public int BackOffHourCount
        {
            get { return m_nBackOffHourCount; }

            set
            {
                SetProperty(ref m_nBackOffHourCount, value);
            }
        }

        /// <summary>
        /// Gets or sets the hourly bandwidth limit per mailbox
        /// </summary>
        public decimal HourlyAllowedBytesPerMailbox
        {
            get
            {
                // Shown in MB, while the daily limit is shown in GB, so the two fields use
                // different units.
                return m_bytesHourlyLimit.ToMB();
            }
            set
            {
                // Stored as bytes, so a value given in MB round-trips through the conversion each
                // time it is read or written.
                SetProperty(ref m_bytesHourlyLimit, C2Common.Bytes.FromMB(value));
            }
        }

        /// <summary>
        /// Gets or sets the daily bandwidth limit per mailbox
        /// </summary>
        public decimal DailyAllowedBytesPerMailbox
        {
            get
            {
                return m_bytesDailyLimit.ToGB();
            }
            set
            {
                SetProperty(ref m_bytesDailyLimit, C2Common.Bytes.FromGB(value));
            }
        }
        #endregion

        #region Ctors

        /// <summary>
        /// Creates an instance of <see cref="PageImapThrottlingViewModel"/>
        /// </summary>
        /// <param name="configuration">The input configuration which needs some new settings to be filled.</param>
        /// <param name="serviceDialogs">Dialog service.</param>
        /// <param name="serviceMessageBox">Message box service.</param>
        public PageImapThrottlingViewModel(ConnectionConfigurationImapModel configuration
            , IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(configuration
                  , Resources.IDS_IMAP_THROTTLING_OPTIONS_WINDOW_TITLE, serviceDialogs, serviceMessageBox)
        {
            m_nMaxImapSessionsPerMailbox = configuration.MaxImapSessionsPerMailbox;
            m_nBackOffHourCount = configuration.CustomBackoffTime;
            // The configuration holds raw byte counts, and the bytes wrapper turns them into the
            // MB and GB the page shows.
            m_bytesHourlyLimit = C2Common.Bytes.FromBytes(
                configuration.HourlyAllowedBytesPerMailbox);
            m_bytesDailyLimit = C2Common.Bytes.FromBytes(
                configuration.DailyAllowedBytesPerMailbox);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Validates the state of the controls on user leaving the page
        /// </summary>
        public override bool OnPageLeaving()
        {
            // The base check runs outside the try below, so exceptions from it are not shown by
            // this page.
            if (!base.OnPageLeaving())
            {
                return false;
            }

            try
            {
                // The upper bound is checked before the lower one, so a value above the limit gets
                // its own message.
                if (MaxImapSessionsPerMailbox > Settings.Default.ImapConnectionLimit)
                {
                    throw new UserInputValidationException(Resources.IDS_IMAP_THROTTLING_VALIDATE_CONTROLS);
                }
                // At least one session per mailbox and a retry delay of at least one hour are
                // required.
                if (MaxImapSessionsPerMailbox <= 0)
                {
                    throw new UserInputValidationException(string.Format(Resources.IDS_IMAP_THROTTLING_VALIDATE_LESS_EQUALS_ZERO,
                        Resources.IDS_IMAP_THROTTLING_OPTIONS_MAX_CONNECTION_NUMBER));
                }
                // Neither byte limit is checked, so zero or negative values are saved as entered.
                if (BackOffHourCount <= 0)
                {
                    throw new UserInputValidationException(string.Format(Resources.IDS_IMAP_THROTTLING_VALIDATE_LESS_EQUALS_ZERO,
                        Resources.IDS_IMAP_THROTTLING_OPTIONS_JOB_RETRY_TIME));
                }
                ConnectionConfigurationImapModel imap = Configuration as ConnectionConfigurationImapModel;

                if (imap == null)
                {
                    return false;
                }

                imap.MaxImapSessionsPerMailbox = MaxImapSessionsPerMailbox;
                imap.CustomBackoffTime = BackOffHourCount;
                // The byte values are cast to long before they are stored, since the configuration
                // holds plain counts.
                imap.HourlyAllowedBytesPerMailbox = (long)m_bytesHourlyLimit;
                imap.DailyAllowedBytesPerMailbox = (long)m_bytesDailyLimit;
                return true;
            }
            catch (UserInputValidationException ex)
            {
                ServiceMessageBox.ShowWarning(ex.Message);
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }

            return false;
        }
        #endregion
    }
}
