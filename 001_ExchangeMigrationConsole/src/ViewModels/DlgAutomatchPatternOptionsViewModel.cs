/*
 * Backs the dialog where the user either keeps a list of automatch patterns or points to a CSV
 * file of already matched users. The constructor copies the incoming settings into a separate
 * pattern list and two mode flags. Each command edits that local state through child dialogs shown
 * by the dialog service. Only OnCommandOk, after checking the active mode, builds a new
 * AutomatchSettings in Settings and calls ActionFinish, so Settings stays null until then.
 */
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Services;
using ExchangeMigration.Console.ViewModels.Csv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using C2ExchangeMigration.Common.Configuration;
using C2WinUI;

namespace ExchangeMigration.Console.ViewModels
{
	/// <summary>
	/// The view model of the dialog for defining automatch patterns.
	/// </summary>
	class DlgAutomatchPatternOptionsViewModel : ViewModelBase
	{
		public bool UseAutomatchPatterns
		{
			get => m_bUseAutomatchPatterns;
			set => SetProperty(ref m_bUseAutomatchPatterns, value);
		}

		public bool UseFileMatching
		{
			get => m_bUseFileMatching;
			set => SetProperty(ref m_bUseFileMatching, value);
		}

		public string CsvFilePath
		{
			get => m_strMatchingFilePath;
			set => SetProperty(ref m_strMatchingFilePath, value);
		}

		public ObservableListEx<AutomatchPattern> Patterns { get; set; }
		public AutomatchPattern SelectedPattern
		{
			get => m_selectedPattern;
			set
			{
				SetProperty(ref m_selectedPattern, value);
				// IsItemSelected is computed from this value, so its change is announced here by
				// hand; without it, controls bound to IsItemSelected would not update when the
				// selection changes.
				OnPropertyChanged(nameof(IsItemSelected));
			}
		}

		public bool IsItemSelected => SelectedPattern != null;
		public RelayCommand CommandOk { get; set; }
		public RelayCommand CommandLoadFile { get; set; }
		public RelayCommand CommandAddCustomPattern { get; set; }
		public RelayCommand CommandAddPredefinedPattern { get; set; }
		public RelayCommand CommandEditPattern { get; set; }
		public RelayCommand CommandRemovePattern { get; set; }
		public RelayCommand CommandOpenLearnMoreWebsite { get; set; }
		public RelayCommand CommandFileWorkMode { get; private set;  }
		public RelayCommand CommandPatternsWorkMode { get; private set;  }
		public Action ActionFinish { get; set; }

		/// <summary>
		/// Null until OnCommandOk passes its checks; the caller reads the result from here after
		/// ActionFinish runs.
		/// </summary>
		public AutomatchSettings Settings { get; private set; }

		private bool m_bUseAutomatchPatterns = true;
		private string m_strMatchingFilePath = string.Empty;
		private IDialogServiceEx m_dialogService;
		private AutomatchPattern m_selectedPattern;
		private bool m_bUseFileMatching;
		/// <summary>
		/// Null until the CSV dialog is confirmed, unless the incoming settings already had file
		/// settings; OK rejects file mode while it is null.
		/// </summary>
		private CsvFileParsingSettings m_settingsFileMatching;
		private MigrationType m_migrationType;

		public DlgAutomatchPatternOptionsViewModel(IDialogServiceEx dialogService, AutomatchSettings settings, MigrationType migrationType)
		{
			C2Common.Ensure.ParamNotNull(settings, nameof(settings));

			Patterns = new ObservableListEx<AutomatchPattern>();
			m_dialogService = dialogService;
			m_migrationType = migrationType;
			// The two modes start mutually exclusive: settings with UseFileMatching true open in
			// file mode, otherwise in pattern mode. The two mode commands below keep that by
			// always setting both flags.
			m_bUseAutomatchPatterns = !settings.UseFileMatching;
			m_bUseFileMatching = settings.UseFileMatching;
			m_settingsFileMatching = settings.FileMatchingSettings;

			if (m_settingsFileMatching != null)
			{
				m_strMatchingFilePath = m_settingsFileMatching.CsvFilePath;
			}

			// The patterns go into this dialog's own list, so adding or removing entries here
			// leaves the settings' list unchanged; the result is built as a new object on OK.
			Patterns.AddRange(settings.Patterns);
			CommandOk = new RelayCommand(OnCommandOk);
			CommandLoadFile = new RelayCommand(OnCommandLoadFile);
			CommandAddPredefinedPattern = new RelayCommand(OnCommandAddPredefinedPattern);
			CommandEditPattern = new RelayCommand(OnCommandEditPattern);
			CommandRemovePattern = new RelayCommand(OnCommandRemovePattern);
			CommandAddCustomPattern = new RelayCommand(OnCommandAddCustomPattern);
			CommandOpenLearnMoreWebsite = new RelayCommand(OnLearnMoreClicked);
			CommandPatternsWorkMode = new RelayCommand(() => { UseAutomatchPatterns = true; UseFileMatching = false; });
			CommandFileWorkMode = new RelayCommand(() => { UseFileMatching = true; UseAutomatchPatterns = false; });
		}

		#region Implementation

		private void OnCommandOk()
		{
			try
			{
				// Each check applies only to the active mode, so an empty pattern list is accepted
				// in file mode and missing CSV settings are accepted in pattern mode. On failure
				// the warning is shown and ActionFinish is not called, leaving Settings unset.
				if ((this.UseAutomatchPatterns == true) && Patterns.IsEmpty)
				{
					m_dialogService.MessageBoxService.ShowWarning(Properties.Resources.IDS_AUTOMATCH_OPTIONS_WARNING_NO_PATTERN_DEFINED);
					return;
				}
				if ((this.UseFileMatching == true) && m_settingsFileMatching == null)
				{
					m_dialogService.MessageBoxService.ShowWarning(Properties.Resources.IDS_AUTOMATCH_OPTIONS_WARNING_NO_FILE_DEFINED);
					return;
				}

				// A new object is built rather than editing the passed one, and Clear drops
				// whatever the new instance starts with, so the result holds exactly the dialog's
				// patterns. Both the patterns and the file settings are stored whichever mode is
				// active; UseFileMatching decides which one applies.
				Settings = new AutomatchSettings();
				Settings.Patterns.Clear();
				Settings.Patterns.AddRange(Patterns);
				Settings.FileMatchingSettings = m_settingsFileMatching;
				Settings.UseFileMatching = this.UseFileMatching;

				// call finish here
				ActionFinish?.Invoke();
			}
			catch (Exception ex)
			{
				// Unlike the other commands, a failure here is only logged, with no message shown
				// to the user.
				CLogFile.Instance.LogException(ex);
			}
		}
		/// <summary>
		/// Opens a dialog an prompts the user for a csv file
		/// </summary>
		private void OnCommandLoadFile()
		{
			try
			{
				string strPatternFileType = "Supported format (.csv)|*.csv";
				OpenFileDialogViewModel dlg = new OpenFileDialogViewModel(strPatternFileType, ".csv");

				if (m_dialogService.ShowDialog(dlg) == false)
				{
					return;
				}

				// The current CSV settings are handed in so the second dialog can start from them.
				// Cancelling either the file picker or this dialog returns before anything is
				// assigned, keeping the previous file settings and path.
				CsvAlreadyMatchedUsersViewModel csvSettingsDlg = new CsvAlreadyMatchedUsersViewModel(dlg.FileName, m_dialogService, m_settingsFileMatching, m_migrationType);
				if (m_dialogService.ShowDialog(csvSettingsDlg) == false)
				{
					return;
				}
				m_settingsFileMatching = csvSettingsDlg.CsvParsingSettings;
				this.CsvFilePath = m_settingsFileMatching.CsvFilePath;

				// Called after the new settings and path are stored so that bindings reflect the
				// new file state.
				OnAnyPropertyChanged();
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex);
			}
		}

		private void OnCommandAddPredefinedPattern()
		{
			try
			{
				PredefinedOptionsViewModel predefinedOptionsDlg = new PredefinedOptionsViewModel();
				if (m_dialogService.ShowDialog(predefinedOptionsDlg) == false)
				{
					return;
				}

				Patterns.Add(predefinedOptionsDlg.SelectedAutomatchPattern);
				// The new pattern is appended at the end, so selecting the last item highlights
				// what was just added.
				SelectedPattern = this.Patterns.Last();
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex);
				m_dialogService.MessageBoxService.ShowError(string.Format(Properties.Resources.IDS_ERROR_OCCURRED, ex.Message));
			}
		}

		private void OnCommandAddCustomPattern()
		{
			try
			{
				AutomatchPatternEditorViewModel dlg = new AutomatchPatternEditorViewModel(m_dialogService);
				if (m_dialogService.ShowDialog(dlg) != true)
				{
					return;
				}

				Patterns.Add(dlg.GetPattern());
				// Same as for predefined patterns: the new pattern is the last item and becomes
				// the selection.
				SelectedPattern = this.Patterns.Last();
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex);
				m_dialogService.MessageBoxService.ShowError(string.Format(Properties.Resources.IDS_ERROR_OCCURRED, ex.Message));
			}
		}

		private void OnCommandEditPattern()
		{
			try
			{
				if (this.SelectedPattern == null)
				{
					return;
				}

				// The editor receives the selected pattern to start from and, when confirmed,
				// supplies the edited pattern through GetPattern.
				AutomatchPatternEditorViewModel dlg = new AutomatchPatternEditorViewModel(m_dialogService, this.SelectedPattern);
				if (m_dialogService.ShowDialog(dlg) != true)
				{
					return;
				}

				// The entry is replaced at the same index so list order is kept, and the selection
				// moves to the replacement because the old object is no longer in the list. If no
				// entry Equals the selection, nothing changes.
				for (int i = 0; i < Patterns.Count; i++)
				{
					if (Patterns[i].Equals(this.SelectedPattern))
					{
						Patterns.RemoveAt(i);
						Patterns.Insert(i, dlg.GetPattern());
						this.SelectedPattern = Patterns[i];
						break;
					}
				}
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex);
				m_dialogService.MessageBoxService.ShowError(string.Format(Properties.Resources.IDS_ERROR_OCCURRED, ex.Message));
			}
		}

		private void OnCommandRemovePattern()
		{
			try
			{
				if (this.SelectedPattern == null)
				{
					return;
				}

				// The index is read before removal to choose the next selection: the previous
				// neighbour, or the new first item when the removed one was first or not found.
				// Example: in [A, B, C], removing B (index 1) selects A; removing A (index 0)
				// selects B; removing the only item selects null, which clears IsItemSelected.
				int nIndex = Patterns.IndexOf(this.SelectedPattern);

				Patterns.Remove(this.SelectedPattern);
				if (nIndex <= 0)
				{
					this.SelectedPattern = this.Patterns.FirstOrDefault();
				}
				else
				{
					this.SelectedPattern = this.Patterns[nIndex - 1];
				}

				// Refreshes the default collection view over Patterns so views bound to it redraw
				// after the removal.
				CollectionViewSource.GetDefaultView(Patterns).Refresh();
			}
			catch (Exception ex)
			{
				CLogFile.Instance.LogException(ex);
				m_dialogService.MessageBoxService.ShowError(string.Format(Properties.Resources.IDS_ERROR_OCCURRED, ex.Message));
			}
		}

		private void OnLearnMoreClicked()
		{
			try
			{
				// The help configuration is loaded on each click to get the link that is opened.
				C2Common.HyperlinkNavigator.Open(CHelpConfigLoader<HelpConfig>.Load().UrlHelpAutomatchPattern);
			}
			catch (System.Exception ex)
			{
				CLogFile.Instance.LogException(ex);
				m_dialogService.MessageBoxService.ShowError(global::ExchangeMigration.Console.Properties.Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
			}
		}
		#endregion
	}
}
