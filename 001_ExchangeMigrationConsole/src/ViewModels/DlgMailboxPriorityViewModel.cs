/*
 * Holds a mailbox priority for an edit dialog. It starts from the caller's value, and Priority
 * raises change notification so the view can update it.
 */
using System;
using C2Common;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels
{
    internal class DlgMailboxPriorityViewModel : DialogViewModel
    {
        #region Constructor

        public DlgMailboxPriorityViewModel(Int32 nPriority, IDialogService serviceDialog, IMessageBoxService serviceMessageBox)
            : base(serviceDialog, serviceMessageBox)
        {
            Ensure.ParamNotNull(serviceDialog, nameof(serviceDialog));
            Ensure.ParamNotNull(serviceMessageBox, nameof(serviceMessageBox));

            // The constructor writes the field directly, so setting the initial value raises no
            // notification.
            m_nPriority = nPriority;
        }

        #endregion

        #region Public Properties

        public Int32 Priority
        {
            get => m_nPriority;
            set => SetProperty(ref m_nPriority, value);
        }

        #endregion

        #region Private Members

        private Int32 m_nPriority;

        #endregion
    }
}
