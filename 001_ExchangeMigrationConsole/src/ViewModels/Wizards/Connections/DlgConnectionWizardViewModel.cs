/*
 * Drives the Finish button of a connection wizard through a verify-then-close cycle kept in
 * ConfigurationState. Selecting the last page swaps Next for Finish, and going back to any earlier
 * page resets the state to NotStarted so verification runs again. Finish in NotStarted runs
 * ConfigureConnection, which hands a cancellation token to the subclass's OnConfigureConnection;
 * Finished closes the dialog, and Failure asks whether to rerun. Cancel raises
 * CancellationRequested, and m_bIsConfigurationRequested decides whether the dialog closes at once
 * or waits for the running check to end.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Threading.Tasks;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.Properties;

using C2ExchangeMigration.Common.Settings.Connections;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal abstract class DlgConnectionWizardViewModel : DlgWizardViewModel
    {
        /// <summary>
        /// Subclasses assign this in their constructor. ServerConnection calls its
        /// ConfigureConnection on every read, so it must be set before that property is used.
        /// </summary>
        protected ConnectionConfigurationModel Configuration
        {
            get;
            set;
        }

        public CheckActionState ConfigurationState
        {
            get;
            private set;
        }

        public Connection ServerConnection
        {
            get { return Configuration.ConfigureConnection(); }
        }

        private string m_strFinishButtonContent = Resources.IDS_CONNECTION_CONFIGURATION_BUTTON;
        public string FinishButtonContent
        {
            get { return m_strFinishButtonContent; }
            protected set { SetProperty(ref m_strFinishButtonContent, value); }
        }

        private Visibility m_finishButtonVisibility = Visibility.Collapsed;
        public Visibility FinishButtonVisibility
        {
            get { return m_finishButtonVisibility; }
            protected set { SetProperty(ref m_finishButtonVisibility, value); }
        }

        private Visibility m_nextButtonVisibility;
        public Visibility NextButtonVisibility
        {
            get { return m_nextButtonVisibility; }
            protected set { SetProperty(ref m_nextButtonVisibility, value); }
        }

        protected event Action CancellationRequested;

        /// <summary>
        /// True only while ConfigureConnection is awaiting the subclass. OnCommandCancel reads it
        /// to choose between closing now and letting the run end first.
        /// </summary>
        protected bool m_bIsConfigurationRequested = false;

        public DlgConnectionWizardViewModel(string strWindowCaption, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
            : base(strWindowCaption, false, serviceDialogs, serviceMessageBox)
        {
        }

        #region Event Handlers

        /// <summary>
        /// With three pages, index 2 hides Next and shows Finish. Index 0 or 1 restores Next, hides
        /// Finish and resets ConfigurationState, so the next Finish verifies again.
        /// </summary>
        protected override void OnSelectedPageIndexChanged(int nSelectedIndex)
        {
            if (nSelectedIndex == Pages.Count - 1)
            {
                NextButtonVisibility = Visibility.Collapsed;
                FinishButtonVisibility = Visibility.Visible;
            }

            if (nSelectedIndex < Pages.Count - 1)
            {
                FinishButtonContent = Resources.IDS_CONNECTION_CONFIGURATION_BUTTON;
                FinishButtonVisibility = Visibility.Collapsed;
                NextButtonVisibility = Visibility.Visible;
                ConfigurationState = CheckActionState.NotStarted;
            }

            base.OnSelectedPageIndexChanged(nSelectedIndex);
        }

        protected override void OnCommandPrevious()
        {
            try
            {
                if (0 == SelectedPageIndex)
                {
                    return;
                }

                var page = Pages.ElementAtOrDefault(SelectedPageIndex);
                if (null == page)
                {
                    return;
                }

                SelectedPageIndex--;
            }
            catch (Exception e)
            {
                ServiceMessageBox.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Declared async void, so every exception has to be caught here. A successful run sets
        /// Finished but keeps the dialog open, so a second Finish is what closes it.
        /// </summary>
        protected override async void OnCommandFinish()
        {
            try
            {
                if (CheckActionState.Finished == ConfigurationState)
                {
                    base.OnCommandFinish();
                    return;
                }

                if (CheckActionState.Failure == ConfigurationState)
                {
                    // No closes despite the failure. Yes resets to NotStarted so the block below
                    // reruns the check. Cancel leaves the dialog and the failed state as they are.
                    var result = ServiceMessageBox.ShowQuestion(Resources.IDS_SERVER_CONNECTION_WIZARD_RERUN_VERIFICATION, MessageBoxButton.YesNoCancel);
                    if (result == MessageBoxResult.No)
                    {
                        base.OnCommandFinish();
                        return;
                    }
                    else if (result == MessageBoxResult.Yes)
                    {
                        ConfigurationState = CheckActionState.NotStarted;
                    }
                    else if(result == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

                if (CheckActionState.NotStarted == ConfigurationState)
                {
                    // Previous and Finish are disabled for the run so it cannot be started twice
                    // or the page changed under it; the finally block re-enables both on every
                    // path.
                    PreviousButtonEnabled = false;
                    FinishButtonEnabled = false;
                    FinishButtonContent = Resources.IDS_SOURCE_CONNECTION_WIZARD_FINISH_BUTTON;
                    ConfigurationState = await ConfigureConnection();
                }
            }
            catch (OperationCanceledException)
            {
                // Reached after ConfigureConnection's finally has already cleared
                // m_bIsConfigurationRequested and removed its cancellation handler.
                CommandCancel.Execute(null);
            }
            catch (Exception e)
            {
                ServiceMessageBox.Show(e, "Failed to save connection settings.");
            }
            finally
            {
                PreviousButtonEnabled = true;
                FinishButtonEnabled = true;
            }
        }

        protected override void OnCommandCancel()
        {
            //
            // Request to cancel an ongoing test/configuration.
            //
            CancellationRequested?.Invoke();

            //
            // Close the dialog if an ongoing test/configuration hasn't been requested. 
            // Otherwise, the cancelation event handler should close the dialog when tests/configuration complete/confirms cancelation.
            //
            if (!m_bIsConfigurationRequested)
            {
                base.OnCommandCancel();
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Implemented per protocol. It returns the resulting state, which OnCommandFinish stores
        /// in ConfigurationState, and receives a token that a Cancel click cancels.
        /// </summary>
        protected abstract Task<CheckActionState> OnConfigureConnection(CancellationToken cancellation);

        /// <summary>
        /// Sets the flag and links CancellationRequested to a fresh token source for one run. The
        /// finally removes the handler and clears the flag on success, failure or cancellation, so
        /// a later Cancel closes the dialog directly.
        /// </summary>
        private async Task<CheckActionState> ConfigureConnection()
        {
            Action handler = null;
            try
            {
                m_bIsConfigurationRequested = true;

                using (var cancellation = new CancellationTokenSource())
                {
                    handler = () => cancellation.Cancel();
                    CancellationRequested += handler;

                    return await OnConfigureConnection(cancellation.Token);
                }
            }
            finally
            {
                CancellationRequested -= handler;
                m_bIsConfigurationRequested = false;
            }
        }

        #endregion
    }
}
