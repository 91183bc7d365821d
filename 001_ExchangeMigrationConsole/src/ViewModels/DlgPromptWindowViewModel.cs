/*
 * Drives a prompt window: shows a message, maps a MessageBoxButton choice to the visible buttons
 * and to whether the first button reads OK or Yes, and can offer a don't-show-again check box.
 */
using C2Wpf.Controls.ViewModels;
using System.Windows;

namespace ExchangeMigration.Console.ViewModels
{
	/// <summary>
	/// The view model of the prompt window.
	/// </summary>
	class DlgPromptWindowViewModel : DialogViewModel
	{
		public string Message
		{
			get => m_strMessage;
			set => SetProperty(ref m_strMessage, value);
		}

		public string ButtonYesOkContent
		{
			get => m_strButtonYesOKContent;
			set => SetProperty(ref m_strButtonYesOKContent, value);
		}

		public Visibility VisibilityButtonNo
		{
			get => m_visiblityButtonNo;
			set => SetProperty(ref m_visiblityButtonNo, value);
		}

		public Visibility VisibilityButtonCancel
		{
			get => m_visiblityButtonCancel;
			set => SetProperty(ref m_visiblityButtonCancel, value);
		}

		public Visibility VisibilityQuestion
		{
			get => m_visiblityQuestion;
			set => SetProperty(ref m_visiblityQuestion, value);
		}

		public bool VisibleDontShowQuestion
		{
			get => m_bVisibilityDontShowQuestion;
			set => SetProperty(ref m_bVisibilityDontShowQuestion, value);
		}

		public bool DontShowQuestion
		{
			get => m_bDontShow;
			set => SetProperty(ref m_bDontShow, value);
		}

		private string m_strMessage;
		private Visibility m_visiblityButtonNo;
		private Visibility m_visiblityButtonCancel;
		/// <summary>
		/// The first button serves as either OK or Yes; it defaults to the OK text and
		/// UpdateControlState sets it again for each button set.
		/// </summary>
		private string m_strButtonYesOKContent = Properties.Resources.IDS_BUTTON_OK;
		private Visibility m_visiblityQuestion;
		private bool m_bVisibilityDontShowQuestion;
		private bool m_bDontShow;

		public DlgPromptWindowViewModel(string strMessage, bool bDontShowQuestion, MessageBoxButton buttons)
		{
			m_strMessage = strMessage;
			// This flag controls only whether the don't-show check box is visible; its checked
			// state, DontShowQuestion, starts false.
			m_bVisibilityDontShowQuestion = bDontShowQuestion;
			m_visiblityQuestion = Visibility.Collapsed;

			UpdateControlState(buttons);
		}

		private void UpdateControlState(MessageBoxButton buttons)
		{
			// OK shows one OK button; OKCancel adds Cancel; YesNo shows Yes and No; YesNoCancel
			// shows all three. The Visibility fields default to Visible, so a value matched by no
			// case leaves No and Cancel visible with the OK text.
			switch (buttons)
			{
				case MessageBoxButton.OK:
					VisibilityButtonCancel = Visibility.Collapsed;
					VisibilityButtonNo = Visibility.Collapsed;
					ButtonYesOkContent = Properties.Resources.IDS_BUTTON_OK;
					break;

				case MessageBoxButton.OKCancel:
					VisibilityButtonCancel = Visibility.Visible;
					VisibilityButtonNo = Visibility.Collapsed;
					ButtonYesOkContent = Properties.Resources.IDS_BUTTON_OK;
					break;

				case MessageBoxButton.YesNoCancel:
					VisibilityButtonCancel = Visibility.Visible;
					VisibilityButtonNo = Visibility.Visible;
					ButtonYesOkContent = Properties.Resources.IDS_BUTTON_YES;
					break;

				case MessageBoxButton.YesNo:
					VisibilityButtonCancel = Visibility.Collapsed;
					VisibilityButtonNo = Visibility.Visible;
					ButtonYesOkContent = Properties.Resources.IDS_BUTTON_YES;
					break;
			}
		}
	}
}
