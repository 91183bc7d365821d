/*
 * Bindable status for one operation: a check state, a description and a message, each raising
 * change notifications through SetProperty. The constructors write fields directly, and the state
 * defaults to NotStarted when only a description is given. Update goes through the properties, so
 * bound views refresh.
 */
using System.ComponentModel;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.Models
{
	internal class OperationStatusModel : BindableBase
	{
		private CheckActionState m_state;

		public CheckActionState State
		{
			get { return m_state; }
			set { SetProperty(ref m_state, value, () => State); }
		}

		public string Description
		{
			get { return m_strDescription; }
			set { SetProperty(ref m_strDescription, value, () => Description); }
		}

		public string Message
		{
			get { return m_strMessage; }
			set { SetProperty(ref m_strMessage, value, () => Message); }
		}

		public OperationStatusModel(string strDescription)
			: this(CheckActionState.NotStarted, strDescription)
		{
		}

		#region	PRIVATE Members
		private string m_strDescription = string.Empty;
		private string m_strMessage = string.Empty;

		public OperationStatusModel(CheckActionState state, string strDescription)
		{
			m_state = state;
			m_strDescription = strDescription;
		}

		/// <summary>
		/// Sets the state and description but leaves Message unchanged.
		/// </summary>
		internal void Update(CheckActionState state, string strDescription)
		{
			State = state;
			Description = strDescription;
		}
		#endregion	PRIVATE Members
	}
}
