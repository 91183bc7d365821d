/*
 * Base for wizard pages. It tracks whether the page has been shown or left (Seen) and whether any
 * other property has changed (IsDirty). The wizard calls OnPageEntered and OnPageLeaving during
 * navigation, and a page can override OnPageLeaving to return false and block it.
 */
using System;
using C2Common;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards
{
    public abstract class PageBaseViewModel : ViewModelBase
    {
        private string m_strTitle = string.Empty;

        //Service providing dialog functionality
        public IDialogService ServiceDialogs { get; private set; }
        protected IMessageBoxService ServiceMessageBox { get; private set; }

        // flag to detect if page has been seen
        private bool m_bSeen;
        public bool Seen
        {
            get => m_bSeen;
            set => SetProperty(ref m_bSeen, value);
        }

        //the title of the page
        public string Title { get => m_strTitle; protected set => m_strTitle = value; }

        //is page dirty (modified from the default values)
        public bool IsDirty { get; protected set; }

        protected PageBaseViewModel(string strTitle, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
        {
            Ensure.ParamNotNull(strTitle, nameof(strTitle));
            m_strTitle = strTitle;
            ServiceDialogs = serviceDialogs;
            ServiceMessageBox = serviceMessageBox;
            // IsDirty is reset last, after these setters have run.
            Seen = false;
            IsDirty = false;
        }

        /// <summary>
        /// Override to validate; returning false stops Next or Finish, and also Previous while the
        /// earlier page is unseen.
        /// </summary>
        public virtual bool OnPageLeaving()
        {
            Seen = true;
            return true;
        }

        public virtual void OnPageEntered()
        {
            Seen = true;
        }

        /// <summary>
        /// Every notification except Seen (compared ignoring case) marks the page dirty, so
        /// navigation alone never dirties it. A null or empty name, meaning all properties changed,
        /// also counts as a change.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            //if something changed we are dirty
            if (string.IsNullOrEmpty(propertyName) || !String.Equals(propertyName, nameof(Seen), StringComparison.OrdinalIgnoreCase))
                IsDirty = true;

            base.OnPropertyChanged(propertyName);
        }
    }
}
