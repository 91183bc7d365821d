/*
 * Checks the semicolon-separated address text when the dialog is confirmed. Cancelling closes it
 * without checks. Empty text, or any entry that fails validation, shows a warning and keeps the
 * dialog open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVVEREL.Ews.Client.Abstractions;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.ViewModels;
using ExchangeMigration.Console.Properties;


namespace ExchangeMigration.Console.ViewModels.Dialogs
{
	//manage email addresses viewmodels
	internal class DlgEmailAdressesEditorViewModel : DialogViewModel
	{
		private string m_strEmailAddresses = string.Empty;
		public string EmailAddresses
		{
			get => m_strEmailAddresses;
			set => SetProperty(ref m_strEmailAddresses, value);
		}

		/// <summary>
		/// Returning false keeps the dialog open. Only a true result is validated, so a false or
		/// null result goes straight to the base handling.
		/// </summary>
		public override bool OnClosing(bool? bDialogResult)
		{
			if (bDialogResult != true)
				return base.OnClosing(bDialogResult);

			if (string.IsNullOrEmpty(m_strEmailAddresses))
			{
				MessageBoxService.ShowWarning(Resources.IDS_WARNING_INVALID_EMAIL_ADDRESS);
				return false;
			}

			List<string> lsInvalidEmailAddresses = new List<string>();
			foreach (string strEmail in m_strEmailAddresses.Split(';'))
			{
				if (!string.IsNullOrEmpty(strEmail.Trim()) && !strEmail.Contains("*") &&
				    !EmailValidator.IsValidEmailAddress(strEmail))
					lsInvalidEmailAddresses.Add(strEmail);
			}
			if (!lsInvalidEmailAddresses.Any())
				return base.OnClosing(bDialogResult);

			// Each rejected entry goes on its own line and is inserted into the warning text as
			// one block.
			StringBuilder sb = new StringBuilder();
			foreach (string strAddress in lsInvalidEmailAddresses)
			{
				sb.AppendLine(strAddress);
			}
			MessageBoxService.ShowWarning(string.Format(Resources.IDS_INVALID_EMAIL_ADDRESSES, sb));
			return false;

		}

		public DlgEmailAdressesEditorViewModel(IDialogService serviceDialogs, IMessageBoxService serviceMessageBox) : this(string.Empty, serviceDialogs, serviceMessageBox)
		{
			
		}

		public DlgEmailAdressesEditorViewModel(string strEmailAddresses, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox): base(serviceDialogs, serviceMessageBox)
		{
			m_strEmailAddresses = strEmailAddresses;
		}
	}
}
