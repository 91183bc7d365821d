/*
 * View model for a small dialog that edits one delimiter character: the caller may pre-fill
 * CustomDelimiter, the OK command only invokes ActionFinish if it is set, and the caller then
 * reads CustomDelimiter back.
 */
using C2Wpf.Common.Mvvm;
using System;
using System.Windows;

namespace ExchangeMigration.Console.ViewModels.Csv
{
	internal class CsvOtherDelimiterViewModel : ViewModelBase
	{
		public char CustomDelimiter { get; set; }

		public Action ActionFinish { get; set; }

		public RelayCommand<Window> CommandButtonOk
		{
			get;
			private set;
		}

		public CsvOtherDelimiterViewModel()
		{
			CommandButtonOk = new RelayCommand<Window>(OnCommandButtonOk);
		}

		public CsvOtherDelimiterViewModel(char defaultDelimiter)
			: this()
		{
			CustomDelimiter = defaultDelimiter;
		}

		private void OnCommandButtonOk(Window window)
		{
			if (ActionFinish != null) {
				ActionFinish();
			}
		}
	}
}
