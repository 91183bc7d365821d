/*
 * Runs a multi-page wizard. The Previous, Next, Finish, Cancel and Enter commands move
 * SelectedPageIndex through Pages or call the owner-supplied ActionFinish and ActionCancel. Every
 * index change goes through OnSelectedPageIndexChanged, which recomputes the three button flags,
 * calls the new page's OnPageEntered and raises SelectedPageIndexChanged. Pages get a veto through
 * OnPageLeaving before Next and Finish, and before Previous only when the earlier page has not
 * been seen.
 */
using System;
using System.Linq;
using C2Common;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.ViewModels.Wizards
{
    internal class DlgWizardViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised last in OnSelectedPageIndexChanged, after the button flags and the new page have
        /// been updated.
        /// </summary>
        public event Action<int> SelectedPageIndexChanged;

        #region Base Properties

        public string WindowCaption { get; protected set; }
        public ObservableListEx<PageBaseViewModel> Pages { get; protected set; }
        /// <summary>
        /// Yields null when the index is outside Pages, for example while the list is still empty.
        /// </summary>
        public PageBaseViewModel SelectedPage => Pages.ElementAtOrDefault(m_nSelectedPageIndex);
        protected int m_nSelectedPageIndex = -1;
        public int SelectedPageIndex
        {
            get => m_nSelectedPageIndex;
            set
            {
                // Setting the same index again does nothing, so page-entry logic and the event run
                // only on real changes.
                if (!SetProperty(ref m_nSelectedPageIndex, value))
                    return;

                OnSelectedPageIndexChanged(value);
            }
        }

        protected bool m_bIsPreviousButtonEnabled;

        public bool PreviousButtonEnabled
        {
            get => m_bIsPreviousButtonEnabled;
            set => SetProperty(ref m_bIsPreviousButtonEnabled, value);
        }

        protected bool m_bIsNextButtonEnabled;

        public bool NextButtonEnabled
        {
            get => m_bIsNextButtonEnabled;
            protected set => SetProperty(ref m_bIsNextButtonEnabled, value);
        }

        protected bool m_bIsFinishButtonEnabled;
        public bool FinishButtonEnabled
        {
            get => m_bIsFinishButtonEnabled;
            protected set => SetProperty(ref m_bIsFinishButtonEnabled, value);
        }
        public RelayCommand CommandPrevious { get; private set; }
        public RelayCommand CommandNext { get; private set; }
        public RelayCommand CommandCancel { get; private set; }
        public RelayCommand CommandFinish { get; private set; }
        public RelayCommand CommandKeyEnter { get; private set; }

        /// <summary>
        /// In edit mode Finish is enabled on every page instead of only the last one.
        /// </summary>
        protected bool m_bInEditMode;

        public Action ActionCancel { get; set; }
        public Action ActionFinish { get; set; }

        protected IDialogService ServiceDialogs { get; private set; }
        protected IMessageBoxService ServiceMessageBox { get; private set; }
        #endregion

        #region Construcor / Destructor

        protected DlgWizardViewModel(bool bInEditMode, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox) : this(string.Empty, bInEditMode, serviceDialogs, serviceMessageBox)
        { }

        /// <summary>
        /// Default consturctor
        /// </summary>
        protected DlgWizardViewModel(string strWindowCaption, bool bInEditMode, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
        {
            Ensure.ParamNotNull(strWindowCaption, nameof(strWindowCaption));
            Ensure.ParamNotNull(serviceDialogs, nameof(serviceDialogs));
            Ensure.ParamNotNull(serviceMessageBox, nameof(serviceMessageBox));

            // The field is set directly, so no change handling runs during construction. Page 0
            // gets no OnPageEntered call, and the buttons keep these initial values, with Finish
            // off even in edit mode, until the index first changes.
            m_nSelectedPageIndex = 0;
            m_bInEditMode = bInEditMode;
            m_bIsNextButtonEnabled = true;
            m_bIsPreviousButtonEnabled = false;
            m_bIsFinishButtonEnabled = false;
            WindowCaption = strWindowCaption;
            Pages = new ObservableListEx<PageBaseViewModel>();

            CommandPrevious = new RelayCommand(OnCommandPrevious);
            CommandNext = new RelayCommand(OnCommandNext);
            CommandFinish = new RelayCommand(OnCommandFinish);
            CommandCancel = new RelayCommand(OnCommandCancel);
            CommandKeyEnter = new RelayCommand(OnCommandKeyEnter);

            ServiceDialogs = serviceDialogs;
            ServiceMessageBox = serviceMessageBox;
        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// Called before the previous page is entered.
        /// Process the current wizard page.
        /// </summary>
        protected virtual void OnCommandPrevious()
        {
            try
            {
                // Exceptions from page callbacks are caught and shown to the user rather than
                // propagated to the command.
                if (m_nSelectedPageIndex == 0)
                    return;

                PageBaseViewModel currentPage = Pages.ElementAtOrDefault(m_nSelectedPageIndex);
                if (currentPage == null)
                    return;

                PageBaseViewModel previousPage = Pages.ElementAtOrDefault(m_nSelectedPageIndex - 1);
                // Because of short-circuiting, OnPageLeaving runs only when the previous page is
                // not yet seen; once it has been seen, going back skips the current page's veto.
                // The previous page always exists here, since the index is at least 1.
                if (previousPage.Seen == false && currentPage.OnPageLeaving() == false)
                    return;

                SelectedPageIndex--;
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Called before the next page is entered.
        /// Process the current wizard page.
        /// </summary>
        protected virtual void OnCommandNext()
        {
            try
            {
                // With an empty Pages list, Count - 1 is -1, so this check passes, but the null
                // current page below ends the command.
                if (m_nSelectedPageIndex == Pages.Count - 1)
                    return;

                PageBaseViewModel currentPage = Pages.ElementAtOrDefault(m_nSelectedPageIndex);
                if (currentPage == null)
                    return;

                // A page returning false blocks navigation and stays selected.
                if (currentPage.OnPageLeaving() == false)
                    return;

                SelectedPageIndex++;
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Called when the user press 'finish'.
        /// </summary>
        protected virtual void OnCommandFinish()
        {
            try
            {
                PageBaseViewModel currentPage = Pages.ElementAtOrDefault(m_nSelectedPageIndex);
                if (currentPage == null)
                    return;

                // The last page's OnPageLeaving still runs before finishing, so its validation can
                // cancel Finish.
                if (currentPage.OnPageLeaving() == false)
                    return;

                ActionFinish?.Invoke();
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Called when the user chooses to cancel the wizard
        /// </summary>
        protected virtual void OnCommandCancel()
        {
            try
            {

                // Cancel performs no page checks; closing is left entirely to ActionCancel.
                ActionCancel?.Invoke();
            }
            catch (Exception ex)
            {
                ServiceMessageBox.Show(ex, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
            }
        }

        /// <summary>
        /// Called when the selected page index is changed.
        /// </summary>
        protected virtual void OnSelectedPageIndexChanged(int nSelectedIndex)
        {
            // With 3 pages at index 2: Previous true, Next false, and Finish true. At index 1 in
            // edit mode, Finish is also true.
            PreviousButtonEnabled = nSelectedIndex > 0;
            NextButtonEnabled = nSelectedIndex < Pages.Count - 1;
            FinishButtonEnabled = (nSelectedIndex == Pages.Count - 1 || m_bInEditMode); //mark the finish button as active if it is the last page, or not a new configuration

            // SelectedPage is computed from the index, so its change must be announced by hand.
            OnPropertyChanged(nameof(SelectedPage));

            PageBaseViewModel page = Pages.ElementAtOrDefault(nSelectedIndex);
            page.OnPageEntered();
            SelectedPageIndexChanged?.Invoke(nSelectedIndex);
        }

        #endregion

        /// <summary>
        /// Called when the user press enter/ back key.
        /// If it's the last page of the wizard (Finish) - Finishes the wizard
        /// Otherwise move to the next page
        /// </summary>
        public virtual void OnCommandKeyEnter()
        {
            // Next takes precedence, so in edit mode on a page before the last, Enter advances
            // rather than finishes.
            if (NextButtonEnabled)
            {
                OnCommandNext();
            }
            else if (FinishButtonEnabled)
            {
                OnCommandFinish();
            }
        }
    }
}
