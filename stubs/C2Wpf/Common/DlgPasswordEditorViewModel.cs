// Stand-in for the maker's C2Wpf.Common.DlgPasswordEditorViewModel: the dialog in which a password is typed, starting
// from the current one. Uses no WPF type.
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;

namespace C2Wpf.Common
{
    public class DlgPasswordEditorViewModel : DialogViewModel
    {
        private string m_strPassword;

        public DlgPasswordEditorViewModel(IDialogService serviceDialogs, string strPassword)
            : base(serviceDialogs, null)
        {
            m_strPassword = strPassword ?? string.Empty;
        }

        /// <summary>
        /// The password as typed; read by the caller after OK.
        /// </summary>
        public string Password
        {
            get { return m_strPassword; }
            set { SetProperty(ref m_strPassword, value); }
        }
    }
}
