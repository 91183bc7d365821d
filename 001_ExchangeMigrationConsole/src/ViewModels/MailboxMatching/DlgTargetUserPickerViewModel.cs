/*
 * Lets the user pick a target user, mailbox or archive mailbox from the target Exchange server.
 * ExecuteOperation starts a background enumeration. The enumeration reads users from a
 * per-connection cache. On a cache miss it verifies the connection account, lists users through
 * Graph for Office 365 connections or through PowerShell otherwise, probes for public folders and
 * stores the result in the cache. Every UI update, including the IsEnumerating flag, the result
 * list and error messages, is sent as an Action through a progress object whose handler runs it.
 * Refresh drops the cache entry and enumerates again, closing cancels a running enumeration
 * through the shared token source, and OK requires a usable selection.
 */
using C2Common;
using C2Common.LogFile;
using C2Common.Patterns;
using EVVEREL.Ews.Client.Abstractions;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Exceptions;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ExchangeMigration.Console.ViewModels.MailboxMatching
{
    internal class DlgTargetUserPickerViewModel : DialogViewModel, IDisposable
    {
        private readonly IMigrationExchangeService m_exchangeService;

        private EwsConnection m_connection;

        private bool m_bIsEnumerating;

        /// <summary>
        /// Shared by every enumeration started from this dialog. OnClosing cancels it,
        /// InternalOperationCompleted checks it to stay silent after a cancel, and Dispose disposes
        /// it.
        /// </summary>
        CancellationTokenSource m_cts = new CancellationTokenSource();

        // Matching to pass to the calling context
        private TargetMatchingModel m_matching;

        private Visibility m_publicFolderExist = Visibility.Collapsed;

        /// <summary>
        /// Store of enumerated users keyed by connection ID. GetUsersInternal reads and updates it,
        /// and OnCommandRefresh removes this connection's entry.
        /// </summary>
        internal TargetUsersCacheManager Cache { get; set; }

        /// <summary>
        /// Invoked from the IsEnumerating setter after every assignment, so the caller can react
        /// when enumeration starts or stops.
        /// </summary>
        public Action RefreshActionChange;

        /// <summary>
        /// Only the connection is checked for null. The archive flags select the title, the
        /// description, the filter label and the learn-more visibility; for example, a primary
        /// target gives FilterLabel "User/" followed by the primary mailbox resource text and ":".
        /// </summary>
        public DlgTargetUserPickerViewModel(IDialogServiceEx serviceDialog, IMigrationExchangeService consoleExchangeService, EwsConnection connection, bool bSourceIsArchiveMailbox, bool bTargetIsArchiveMailbox)
            :base(serviceDialog, serviceDialog?.MessageBoxService)
        {
            Ensure.ParamNotNull(connection, nameof(connection));

            m_exchangeService = consoleExchangeService;
            m_connection = connection;

            Matchings = new ObservableListEx<TargetMatchingModel>();

            CommandRefresh = new RelayCommand(OnCommandRefresh);

            Cache = new TargetUsersCacheManager();
            TargetIsArchiveMailbox  = bTargetIsArchiveMailbox;
            string sourceMailboxDescription = bSourceIsArchiveMailbox ? Properties.Resources.IDS_ARCHIVE_MAILBOX : Properties.Resources.IDS_PRIMARY_MAILBOX_IMPLICITE;
            string targetMailboxDescription = bTargetIsArchiveMailbox ? Properties.Resources.IDS_ARCHIVE_MAILBOX : $"user/{Properties.Resources.IDS_PRIMARY_MAILBOX_IMPLICITE}";
            string targetMailboxCapitalized = bTargetIsArchiveMailbox ? Properties.Resources.IDS_ARCHIVE_MAILBOX_CAPITALIZED : $"User/{Properties.Resources.IDS_PRIMARY_MAILBOX_IMPLICITE}";
            WindowTitle = string.Format(Properties.Resources.IDS_MATCH_TARGET_TITLE, targetMailboxDescription); ;
            if (bTargetIsArchiveMailbox)
            { 
                WindowDescription = string.Format(Resources.IDS_MATCH_TARGET_DESCRIPTION_ARCHIVE, Properties.Resources.IDS_ARCHIVE_MAILBOX, sourceMailboxDescription);
            }
            else
            {
                WindowDescription = string.Format(Resources.IDS_MATCH_TARGET_DESCRIPTION_PRIMARY, sourceMailboxDescription);
            }
            LearnMoreVisible = !bTargetIsArchiveMailbox;
            FilterLabel = $"{targetMailboxCapitalized}:";
        }

        #region Overrides

        protected override void OnCommandOk()
        {
            // OK proceeds only with a selection; otherwise a warning is shown and the dialog stays
            // open.
            if (SelectedMatching == null)
            {
                MessageBoxService.ShowWarning(Properties.Resources.IDS_TARGETUSER_WINDOW_USER_NOT_SELECTED_WARNING);
                return;
            }

            // User models stand for users without a mailbox, and picking one is refused where
            // IsMailboxCreationSupported returns false.
            if (SelectedMatching is TargetMatchingUserModel && !IsMailboxCreationSupported())
            {
                MessageBoxService.ShowInfo(Properties.Resources.IDS_MSG_MAILBOX_CREATION_NOT_SUPPORTED_IN_GERMANY);
                return;
            }

            base.OnCommandOk();
        }

        /// <summary>
        /// On success the result is reported and the method returns, so InternalOperationCompleted
        /// is reported only after an exception. In that case the finally block clears IsEnumerating
        /// before the error is shown.
        /// </summary>
        private async Task InternalOperationEnumerate(IProgressEx<Action> progress)
        {
            Exception error = null;
            try
            {
                try
                {
                    progress.Report(() => { IsEnumerating = true; });

                    List<TargetMatchingModel> result;
                    if (TargetIsArchiveMailbox)
                    {
                        result = await GetArchiveMailboxes();
                    }
                    else
                    {
                        result = await GetUsers();
                    }

                    progress.Report(() => InternalOperationReportResult(result));
                    return;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }
            finally
            {
                progress.Report(() => { IsEnumerating = false; });
            }

            progress.Report(() => InternalOperationCompleted(error));
        }

        /// <summary>
        /// Gets the users from the cache or list them from Exchange.
        /// </summary>
        private async Task<(List<UserDescription> Users, TargetUsersCache Cache)> GetUsersInternal()
        {
            List<UserDescription> users = new List<UserDescription>();
            // A cache hit for this connection ID skips the server entirely; its users are copied
            // into a new list before returning.
            if (Cache.Load(m_connection.ID, out var cache))
            {
                users.AddRange(cache.Users);
                return (users, cache);
            }

            // On a miss, the code connects to EWS and enumerates users with the dialog's
            // cancellation token.
            var ewsClient = await m_exchangeService.ConnectEwsAsync(m_connection, m_cts.Token);
            users = await EnumerateUsers(ewsClient, m_cts.Token);

            cache = new TargetUsersCache(users);

            // Public folder detection is optional: any exception is swallowed, and
            // HasPublicFolders keeps whatever value the new cache object holds.
            try // do not fail if not supported.
            {
                ConnectTargetExchange ctx = new ConnectTargetExchange(ewsClient);
                bool exist = await ctx.PublicFoldersExists(m_cts.Token);
                cache.HasPublicFolders = exist;
            }
            catch { }

            // The cache is stored even when the public folder probe failed, so later loads reuse
            // the same users and flag until a refresh removes the entry.
            Cache.Update(m_connection.ID, cache);
            return new ValueTuple<List<UserDescription>, TargetUsersCache>(users, cache);
        }

        private async Task<List<TargetMatchingModel>> GetUsers()
        {
            // add public folders item
            var ret = new List<TargetMatchingModel>();

            var getRes = await GetUsersInternal();
            var users = getRes.Item1;
            var cache = getRes.Item2;

            // The public folders entry, when present, is added before any user, so it heads the
            // list.
            if (cache.HasPublicFolders)
            {
                ret.Add(new TargetMatchingPublicFoldersModel(true, new C2ExchangeMigration.Common.Settings.MatchingDescription(C2ExchangeMigration.Common.Settings.MatchingMode.PowerShell)));
            }

            // Mail users are excluded; every other user becomes a mailbox or user model through
            // ResolveMatchingModel.
            foreach (UserDescription user in users.Where(element => !element.IsMailUser))
            {
                TargetMatchingModel model = ResolveMatchingModel(user);
                ret.Add(model);
            }

            return ret;
        }

        private async Task<List<TargetMatchingModel>> GetArchiveMailboxes()
        {
            var ret = new List<TargetMatchingModel>();

            var getRes = await GetUsersInternal();
            var users = getRes.Item1;

            // Archive candidates must be non-mail users with a mailbox and a non-empty primary
            // SMTP address. This method runs only for archive targets, so ResolveMatchingModel
            // always takes its archive branch here.
            foreach (UserDescription user in users.Where(element => !element.IsMailUser && element.HasMailbox && !string.IsNullOrEmpty(element.PrimarySmtpAddress)))
            {
                TargetMatchingModel model = ResolveMatchingModel(user);
                ret.Add(model);
            }

            return ret;
        }

        /// <summary>
        /// Users with a mailbox become archive or primary mailbox models carrying the user GUID as
        /// MailboxID, and users without one become user models carrying the UPN. Every model gets
        /// the primary SMTP address, a display name and a PowerShell matching description.
        /// </summary>
        private TargetMatchingModel ResolveMatchingModel(UserDescription user)
        {
            TargetMatchingModel model = null;
            if (user.HasMailbox)
            {
                if(this.TargetIsArchiveMailbox)
                {
                    // The mailbox gets matched by the email address of the user archive model, however the proxy GUID creation uses the 
                    // mailbox ID, so make sure this is correctly set.
                    model = new TargetMatchingArchiveMailboxModel { MailboxID = user.Guid };
                }
                else
                {
                    model = new TargetMatchingMailboxModel { MailboxID = user.Guid };

                }
            }
            else
            {
                model = new TargetMatchingUserModel { UserPrincipalName = user.UserPrincipalName };
            }

            model.EmailAddress = user.PrimarySmtpAddress;
            model.Name = ResolveDisplayName(user);
            model.Description = new C2ExchangeMigration.Common.Settings.MatchingDescription(C2ExchangeMigration.Common.Settings.MatchingMode.PowerShell);

            return model;
        }

        /// <summary>
        /// Falls back from DisplayName to the first and last name to the UPN. For example, an empty
        /// DisplayName with FirstName "Ann" and an empty LastName gives "Ann " trimmed to "Ann".
        /// Both names empty give a single space, which trims to empty and yields the UPN.
        /// </summary>
        private string ResolveDisplayName(UserDescription user)
        {
            if (!string.IsNullOrEmpty(user.DisplayName))
            {
                return user.DisplayName;
            }
            var tmp = string.Format("{0} {1}", user.FirstName, user.LastName).Trim();
            if (!string.IsNullOrEmpty(tmp))
            {
                return tmp;
            }

            return user.UserPrincipalName;
        }

        internal void InternalOperationReportResult(List<TargetMatchingModel> matchings)
        {
            // A null list leaves the current items untouched; otherwise the whole list is
            // replaced.
            if (matchings == null)
            {
                return;
            }
            Matchings.Clear();
            Matchings.AddRange(matchings);

            // The public folder info box is shown only for primary targets whose result contains
            // no public folders entry.
            if (TargetIsArchiveMailbox || Matchings.Any(item => item is TargetMatchingPublicFoldersModel))
            {
                PublicFolderInfoVisibility = Visibility.Collapsed;
            }
            else
            {
                PublicFolderInfoVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Reached only after a failed enumeration. Nothing is shown for a null exception or once
        /// cancellation was requested, and any exception raised while showing the message is
        /// swallowed.
        /// </summary>
        private void InternalOperationCompleted(Exception ex = null)
        {
            try
            {
                if (ex == null || m_cts.IsCancellationRequested)
                {
                    return;
                }

                string strMsg = $"Failed to list AD users from the target server.\n\n{ex.Message}";
                // A connection discrepancy, thrown directly or wrapped one level deep, gets a
                // dialog with a help link instead of a plain error box.
                if (ex is ConnectionDiscrepancyException || ex.InnerException is ConnectionDiscrepancyException)
                {
                    var tmp = new DlgTemplateMessageBoxViewModel(
                            strMsg,
                            Common.Urls.HelpConfigurationEwsServerConnectionFailedMismatch,
                            MessageBoxImage.Error);
                    DialogService.ShowDialog(tmp);
                }
                else
                {
                    MessageBoxService.ShowError(strMsg);
                }
            }
            catch
            {
            }
        }

        private void OnCommandRefresh()
        {
            try
            {
                // A refresh is ignored while an enumeration runs. Otherwise removing the cache
                // entry forces GetUsersInternal back to the server.
                if (IsEnumerating)
                {
                    return;
                }

                Cache.Remove(m_connection.ID);
                Matchings.Clear();
                ExecuteOperation();
            }
            catch (Exception ex)
            {
                MessageBoxService.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// The account check runs before any listing, so an exception from it aborts enumeration
        /// and reaches InternalOperationCompleted.
        /// </summary>
        private async Task<List<UserDescription>> EnumerateUsers(IEwsClient ewsClient, CancellationToken cancellationToken)
        {
            // Verify that the configured account has what we need
            await EwsConnectionVerifier.VerifyConnectionAccount(ewsClient, m_connection, false, cancellationToken);

            List<UserDescription> ret;
            // Office 365 connections are listed through Graph; any other connection is treated as
            // an on-premises Exchange connection reached over PowerShell.
            if (m_connection is Office365Connection officeConnection)
            {
                var cli = m_exchangeService.ConnectGraph(officeConnection);
                var enumerator = new UsersEnumeratorHosted(cli);
                ret = await enumerator.EnumerateAsync(cancellationToken);
            }
            else
            {
                var session = await m_exchangeService.ConnectPsAsync(m_connection as ExchangeConnection, cancellationToken);
                var enumerator = new UsersEnumeratorOnPremises(session);
                ret = await enumerator.EnumerateAsync(cancellationToken);
            }

            return ret;
        }
        #endregion

        public override bool OnClosing(bool? bDialogResult)
        {
            // Cancellation is requested only while enumerating; the base implementation decides
            // whether closing goes ahead.
            if (IsEnumerating)
            {
                // Abort enumeration
                m_cts.Cancel();
            }

            return base.OnClosing(bDialogResult);
        }

        public void ExecuteOperation()
        {
            // The progress handler simply runs each reported Action, and the task is created with
            // the shared cancellation token.
            IProgressEx<Action> progress = new ProgressEx<Action>(action => action());
            Task progressOperationTask = new Task(async () => InternalOperationEnumerate(progress), m_cts.Token);
            progressOperationTask.Start();
        }

        public void Dispose()
        {
            if (m_cts != null)
            {
                m_cts.Dispose();
            }
        }

        #region Properties
        public ObservableListEx<TargetMatchingModel> Matchings { get; private set; }

        /// <summary>
        /// Backed by m_matching, the value handed back to the calling context; OnCommandOk refuses
        /// to close while it is null.
        /// </summary>
        public TargetMatchingModel SelectedMatching
        {
            get { return m_matching; }
            set { SetProperty(ref m_matching, value); }
        }

        public bool TargetIsArchiveMailbox
        {
            get;private set;
        }

        public bool IsEnumerating
        {
            get { return m_bIsEnumerating; }
            // RefreshActionChange runs on every set, after SetProperty.
            set { SetProperty(ref m_bIsEnumerating, value); RefreshActionChange?.Invoke(); }
        }

        /// <summary>
        /// Gets a value indicating whether the public folder info box should be
        /// displayed to the user when enumerating users in the target.
        /// </summary>
        public Visibility PublicFolderInfoVisibility
        {
            get { return m_publicFolderExist; }
            set { SetProperty(ref m_publicFolderExist, value); }
        }
        #endregion

        #region Commands
        public RelayCommand CommandRefresh { get; private set; }
        #endregion

        public string WindowTitle
        {
            get; private set;
        }

        public string WindowDescription
        {
            get; private set;
        }

        public string FilterLabel
        {
            get; private set;
        }

        public bool LearnMoreVisible
        {
            get; private set;
        }

        private bool IsMailboxCreationSupported()
        {
            // Only the Germany cloud doesn't support mailbox creation.
            if (!(m_connection is Office365Connection officeConnection))
            {
                // Connections that are not Office 365 return true without any cloud check.
                return true;
            }

            return officeConnection.Cloud != CloudType.ExchangeOnlineGermany;
        }
    }
}
