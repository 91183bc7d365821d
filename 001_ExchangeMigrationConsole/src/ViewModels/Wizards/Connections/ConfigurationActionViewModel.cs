/*
 * View model for one step of a connection configuration check, holding its description, details
 * text, check state and optional error report. It opens a details dialog for the state and report
 * on request. An ActionStatus assignment that SetProperty reports as a change raises
 * ActionStatusChanged with the new state, so an owning page can react to it.
 */
using System;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using C2Common;
using ExchangeMigration.Console.Properties;
using C2ExchangeMigration.Native.Interop;
using ExchangeMigration.Console.Models;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
	//-------------------------------------------------------------------------
	internal class ConfigurationActionViewModel : ViewModelBase
	{
		#region Properties
		//---
		private IDialogService	m_serviceDialogs;

		//---
		private string m_strDescription = string.Empty;
		public string	Description {
			get { return m_strDescription; }
			set {
				SetProperty(ref m_strDescription, value, "Description");
			}
		}

		//---
		private string m_strDetails = string.Empty;
		public string	Details {
			get { return m_strDetails; }
			set {
				SetProperty(ref m_strDetails, value, "Details");
			}
		}

		//---
		public event Action<CheckActionState>	ActionStatusChanged;
		private CheckActionState	m_status;
		public CheckActionState	ActionStatus {
			get { return m_status; }
			set {
				// The event is raised only when SetProperty returns true, so an assignment it does
				// not count as a change notifies no one.
				if (SetProperty(ref m_status, value, "ActionStatus")) {
					NotifyActionStatusChanged(value);
				}
			}
		}

		//---
		private ErrorMessageReport m_errorReport;
		public ErrorMessageReport	ErrorReport {
			get { return m_errorReport; }
			set { SetProperty(ref m_errorReport, value, "ErrorReport"); }
		}

		//---
		private string	m_strUrl = string.Empty;
		#endregion

		#region Commands
		//---
		public RelayCommand	CommandShowDetails { get; private set; }
		#endregion

		//---------------------------------------------------------------------
		public ConfigurationActionViewModel(IDialogService serviceDialogs, string strDescription, string strUrl)
		{
			Ensure.ParamNotNull(serviceDialogs, "serviceDialogs");
			m_serviceDialogs = serviceDialogs;

			// The fields are written directly rather than through the setters, so construction
			// raises no property notifications.
			m_strDescription = strDescription;
			m_strUrl = strUrl;

			CommandShowDetails = new RelayCommand(OnCommandShowDetails);
		}

		//---------------------------------------------------------------------
		private void OnCommandShowDetails()
		{
			try {
				// The dialog gets the state and error report as they are at the moment of the
				// click.
				var dialog = new DlgConfigurationDetailsViewModel(m_status, m_errorReport);
				m_serviceDialogs.ShowDialog(dialog);
			} catch (Exception) { }
		}

		//-------------------------------------------------------------------------
		private void NotifyActionStatusChanged(CheckActionState state)
		{
			// With no subscribers the delegate is null, and the early return avoids invoking it.
			if (ActionStatusChanged == null) {
				return;
			}

			ActionStatusChanged.Invoke(state);
		}
	}
}
