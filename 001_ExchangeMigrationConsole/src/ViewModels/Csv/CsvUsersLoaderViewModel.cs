/*
 * Drives a dialog that maps the columns of a CSV file to mailbox fields. Changing the delimiter,
 * qualifier, encoding or header flag re-runs ReadPreview, which parses the first ten rows,
 * rebuilds the preview, raises PreviewChanged and rebuilds the list of selectable columns.
 * Field-to-column choices live in one dictionary keyed by EnumCsvColumn, and SetColumn keeps each
 * CSV column on at most one field. On OK, the subclass's Validate runs first; the chosen options
 * and column indexes are then packed into CsvParsingSettings before ActionFinish is called.
 */
using C2Common.LogFile;
using C2Common.Patterns;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Automatch;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Models;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace ExchangeMigration.Console.ViewModels.Csv
{
	internal abstract class CsvUsersLoaderViewModel : ViewModelBase
	{
		protected IDialogServiceEx m_dialogService;

		protected String m_strCsvFileName;
		/// <summary>
		/// Null means the field is unmapped. The constructor pre-adds all eight keys, so the
		/// Selected...Column getters never hit a missing key.
		/// </summary>
		protected Dictionary<EnumCsvColumn, ColumnModel> m_columnModels = new Dictionary<EnumCsvColumn, ColumnModel>();
		protected QualifierModel m_selectedQualifier = new QualifierModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_DOUBLE_QUOTES, '"');

		private Boolean m_bHeadersAvailable;
		private ObservableListEx<ColumnModel> m_columnList = new ObservableListEx<ColumnModel>();

		private EncodingInfo m_selectedEncoding = null;

		/// <summary>
		/// Rows from the latest parse, at most ten, with the header row included; GenerateColumns
		/// takes the column names from its first row.
		/// </summary>
		private List<String[]> m_lastParsingResult = new List<String[]>();
		public PreviewModel Preview { get; private set; }

		public List<EncodingInfo> CodePages { get; set; }
		public bool IsCodePagesListEnabled { get; set; }

		/// <summary>
		/// Raised after each rebuilt preview and before the column list is regenerated.
		/// </summary>
		public event EventHandler PreviewChanged;

		public Action ActionFinish { get; set; }

		public CsvFileParsingSettings CsvParsingSettings { get; protected set; }

		public ComboBoxCsvLoaderViewModel ComboBoxViewModelDelimiter { get; private set; }

		protected CsvUsersLoaderViewModel(String strCsvFileName, IDialogServiceEx dialogService, MigrationType migrationType)
		{
			{
				m_columnModels = new Dictionary<EnumCsvColumn, ColumnModel>();
				m_columnModels.Add(EnumCsvColumn.FIRST_NAME, null);
				m_columnModels.Add(EnumCsvColumn.LAST_NAME, null);
				m_columnModels.Add(EnumCsvColumn.DISPLAY_NAME, null);

				m_columnModels.Add(EnumCsvColumn.LOGIN_EMAIL, null);
				m_columnModels.Add(EnumCsvColumn.PASSWORD, null);
	
				m_columnModels.Add(EnumCsvColumn.SOURCE_TYPE, null);
				m_columnModels.Add(EnumCsvColumn.TARGET_TYPE, null);
				m_columnModels.Add(EnumCsvColumn.MATCH_WITH, null);

				m_strCsvFileName = strCsvFileName;

				m_dialogService = dialogService;

				// The source type is shown only when the migration type carries both the IMAP and
				// the Office365 flags.
				SourceTypeVisible = migrationType.HasFlag(MigrationType.IMAP) && migrationType.HasFlag(MigrationType.Office365);

				// The qualifier, the delimiter combo and the encoding must all exist before the
				// ReadPreview call at the end, because it reads each of them.
				PrepareQualifiers();
				CommandButtonOk = new RelayCommand<Window>(OnCommandButtonOk);
				var delimiterList = PrepareDelimiters();
				ComboBoxViewModelDelimiter = new ComboBoxCsvLoaderViewModel(delimiterList, ReadPreview);
				// ReadPreview and the OK handler act only on items that are
				// ComboBoxItemDelimiterModel.
				ComboBoxViewModelDelimiter.Items.Add(new ComboBoxItemCommandModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_OTHER, OnCommandOtherDelimiterSelected));

				CommandLearnMore = new RelayCommand(OnCommandLearnMore);

				Encoding encoding = null;

				CodePages = new List<EncodingInfo>();
				CodePages.AddRange(Encoding.GetEncodings().OrderBy(x => x.DisplayName));

				// A byte order mark fixes the encoding and locks the code page list. Otherwise,
				// and also when the file does not exist, the system default code page is
				// preselected and the list stays editable.
				if (File.Exists(m_strCsvFileName) && (encoding = CheckBomEncoding.GetEncoding(m_strCsvFileName)) != null)
				{
					m_selectedEncoding = CodePages.FirstOrDefault(x => x.CodePage == encoding.CodePage);
					IsCodePagesListEnabled = false;
				}
				else
				{
					m_selectedEncoding = CodePages.FirstOrDefault(x => x.CodePage == Encoding.Default.CodePage);

					IsCodePagesListEnabled = true;
				}
			}

			ReadPreview();
		}

		/// <summary>
		/// Called first by the OK handler; returning false stops it before any settings are built.
		/// </summary>
		protected abstract Boolean Validate();

		protected abstract void OnCommandLearnMore();

		public Boolean AreHeadersAvailable
		{
			get
			{
				return this.m_bHeadersAvailable;
			}
			set
			{
				// This setter, like the qualifier and encoding setters, stores the value and then
				// re-parses, so the preview and the column indexes follow the new option.
				SetProperty(ref this.m_bHeadersAvailable, value);

				ReadPreview();
			}
		}

		public QualifierModel SelectedQualifier
		{
			get
			{
				return this.m_selectedQualifier;
			}
			set
			{
				SetProperty(ref this.m_selectedQualifier, value);

				ReadPreview();
			}
		}

		public EncodingInfo SelectedEncoding
		{
			get
			{
				return this.m_selectedEncoding;
			}
			set
			{
				SetProperty(ref m_selectedEncoding, value);
				ReadPreview();
			}
		}
		public ColumnModel SelectedFirstNameColumn
		{
			get
			{
				return m_columnModels[EnumCsvColumn.FIRST_NAME];
			}
			set
			{
				SetColumn(EnumCsvColumn.FIRST_NAME, value);
			}
		}

		public ColumnModel SelectedLastNameColumn
		{
			get
			{
				return m_columnModels[EnumCsvColumn.LAST_NAME];
			}
			set
			{
				SetColumn(EnumCsvColumn.LAST_NAME, value);
			}
		}

		public ColumnModel SelectedSourceTypeColumn
		{
			get
			{
				return m_columnModels[EnumCsvColumn.SOURCE_TYPE];
			}
			set
			{
				SetColumn(EnumCsvColumn.SOURCE_TYPE, value);
			}
		}

		public Boolean SourceTypeVisible { get; private set; }

		public ColumnModel SelectedTargetTypeColumn
		{
			get
			{
				return m_columnModels[EnumCsvColumn.TARGET_TYPE];
			}
			set
			{
				SetColumn(EnumCsvColumn.TARGET_TYPE, value);
			}
		}

		public ColumnModel SelectedLoginEmailColumn
		{
			get
			{
				return m_columnModels[EnumCsvColumn.LOGIN_EMAIL];
			}
			set
			{
				SetColumn(EnumCsvColumn.LOGIN_EMAIL, value);
			}
		}

		public ColumnModel SelectedMatchWithEmailColumn
		{
			get
			{
				return m_columnModels[EnumCsvColumn.MATCH_WITH];
			}
			set
			{
				SetColumn(EnumCsvColumn.MATCH_WITH, value);
			}
		}

		public ColumnModel SelectedDisplayNameColumn
		{
			get
			{
				return m_columnModels[EnumCsvColumn.DISPLAY_NAME];
			}
			set
			{
				SetColumn(EnumCsvColumn.DISPLAY_NAME, value);
			}
		}

		public ColumnModel SelectedPasswordColumn
		{
			get
			{
				return m_columnModels[EnumCsvColumn.PASSWORD];
			}
			set
			{
				SetColumn(EnumCsvColumn.PASSWORD, value);
			}
		}

		public ObservableListEx<ColumnModel> ColumnsList
		{
			get
			{
				return this.m_columnList;
			}
			set
			{
				// Copies the items into the existing list instead of replacing it, so bindings to
				// ColumnsList keep the same instance.
				this.m_columnList.Clear();
				this.m_columnList.AddRange(value);
			}
		}

		public List<QualifierModel> AllQualifiersCollection
		{
			get;
			private set;
		}
		public ICommand CommandButtonOk
		{
			get;
			set;
		}

		public RelayCommand CommandLearnMore
		{
			get;
			set;
		}

		public void ReadPreview()
		{
			try
			{
				// Returns quietly when the selected item is not a delimiter, and the last preview
				// is left as it was.
				var comboDelimiter = ComboBoxViewModelDelimiter.SelectedItem as ComboBoxItemDelimiterModel;
				if (comboDelimiter == null)
					return;

				using (var fileToRead = new FileStream(m_strCsvFileName, FileMode.Open, FileAccess.Read))
				{
					var reader = new CsvReader(fileToRead, Encoding.GetEncoding(SelectedEncoding.CodePage), comboDelimiter.DelimiterCharacter, m_selectedQualifier.QualifierCharacter);
					// Only the first ten rows are parsed; when headers are on, one of those rows
					// becomes the header line.
					m_lastParsingResult = reader.ReadCsv().Take(10).ToList();

					TrimCsvLineColumns(m_lastParsingResult);

					Preview = new PreviewModel(m_bHeadersAvailable, m_lastParsingResult);

					if (PreviewChanged != null)
					{
						PreviewChanged(this, EventArgs.Empty);
					}

					GenerateColumns();
				}
			}
			catch (Exception ex)
			{
				// Any failure while opening or parsing the file shows one generic error and is
				// logged.
				m_dialogService.MessageBoxService.ShowError(ExchangeMigration.Console.Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_FAILED_TO_READ_FROM_FILE);

				C2LogFileManaged.Instance.LogException(ex);
			}
		}

		private void TrimCsvLineColumns(List<String[]> collectionCsvLineColumns)
		{
			for (int i = 0; i < collectionCsvLineColumns.Count(); i++)
			{
				for (int j = 0; j < collectionCsvLineColumns[i].Count(); j++)
				{
					// The password column is not trimmed, so leading and trailing spaces in
					// passwords are kept. Until a password column is chosen, every cell is
					// trimmed.
					if (SelectedPasswordColumn == null || SelectedPasswordColumn.ColumnIndex != j)
					{
						collectionCsvLineColumns[i][j] = collectionCsvLineColumns[i][j].Trim();
					}
				}
			}
		}

		private void GenerateColumns()
		{
			if (m_lastParsingResult == null || !m_lastParsingResult.Any())
			{
				return;
			}

			List<ColumnModel> columnsCollection = new List<ColumnModel>();

			// The first row alone sets the column count, so later rows that have more cells add no
			// selectable columns.
			String[] firstLine = m_lastParsingResult.First();

			for (int j = 0; j < firstLine.Length; j++)
			{
				String strColumnName = String.Empty;
				if (m_bHeadersAvailable)
				{
					strColumnName = firstLine[j];
				}
				else
				{
					// Without headers the names are 1-based: a three-cell first row gives "Column
					// 1" to "Column 3", with indexes 0 to 2.
					strColumnName = String.Format("Column {0}", j + 1);
				}

				columnsCollection.Add(new ColumnModel(strColumnName, j));
			}

			// Existing mappings keep their old ColumnModel objects after this rebuild; only
			// ColumnIndex is compared or saved.
			ColumnsList.Clear();
			ColumnsList.AddRange(columnsCollection);
		}

		private void OnCommandOtherDelimiterSelected()
		{
			try
			{
				char defaultDelimiter = ';';

				// Pre-fills the dialog with ';', or with the character of the first custom
				// delimiter item if one was added earlier.
				var lastCustomDelimiter = ComboBoxViewModelDelimiter.Items.FirstOrDefault(x => x is ComboBoxItemCustomDelimiterModel) as ComboBoxItemDelimiterModel;
				if (lastCustomDelimiter != null)
				{
					defaultDelimiter = lastCustomDelimiter.DelimiterCharacter;
				}

				var otherDelimiterVM = new CsvOtherDelimiterViewModel(defaultDelimiter);

				// Any result other than true, null included, cancels.
				if (m_dialogService.ShowDialog(otherDelimiterVM) != true)
					return;

				// If the entered character is already listed, built-in or custom, that item is
				// selected and no duplicate is added; entering ',' selects the comma item.
				var availableMatch = ComboBoxViewModelDelimiter.Items.OfType<ComboBoxItemDelimiterModel>().FirstOrDefault(x => x.DelimiterCharacter == otherDelimiterVM.CustomDelimiter);
				if (availableMatch != null)
				{
					ComboBoxViewModelDelimiter.SelectedItem = availableMatch;
					return;
				}


				var newCustomDelimiter = new ComboBoxItemCustomDelimiterModel(String.Format(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_OTHER_USER_SELECTED, otherDelimiterVM.CustomDelimiter), otherDelimiterVM.CustomDelimiter);
				ComboBoxViewModelDelimiter.AddItem(newCustomDelimiter);
				OnAnyPropertyChanged();
			}
			catch (Exception exc)
			{
				C2LogFileManaged.Instance.LogException(exc);
			}
		}

		private List<ComboBoxItemDelimiterModel> PrepareDelimiters()
		{
			return new List<ComboBoxItemDelimiterModel>()
			{
				new ComboBoxItemDelimiterModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_SEMICOLON, ';'),
				new ComboBoxItemDelimiterModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_COMMA, ','),
				new ComboBoxItemDelimiterModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_TAB, '\t'),
				new ComboBoxItemDelimiterModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_SPACE, ' ')
			};
		}

		private void SetColumn(EnumCsvColumn EnumCsvColumn, ColumnModel newColumnValue)
		{
			try
			{
				if (newColumnValue != null)
				{
					// Before mapping, any field already on the same column index is unmapped, this
					// one included. For example, picking column 2 for Password clears Login Email
					// if it held column 2. ToList takes a snapshot of the keys so the dictionary
					// can be changed inside the loop.
					foreach (var k in m_columnModels.Keys.Where(k => m_columnModels[k] != null && m_columnModels[k].ColumnIndex == newColumnValue.ColumnIndex).ToList())
					{
						m_columnModels[k] = null;
					}
				}
				// A null value is allowed and simply unmaps the field.
				m_columnModels[EnumCsvColumn] = newColumnValue;

				OnAnyPropertyChanged();
			}
			catch (Exception exc)
			{
				// Failures here are only logged; the user sees no message.
				C2LogFileManaged.Instance.LogException(exc);
			}
		}

		private void PrepareQualifiers()
		{
			AllQualifiersCollection = new List<QualifierModel>()
			{
				new QualifierModel(ExchangeMigration.Console.Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_DOUBLE_QUOTES, '"'),
				new QualifierModel(ExchangeMigration.Console.Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_SINGLE_QUOTES, '\''),
				new QualifierModel(ExchangeMigration.Console.Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_NONE, '\0')
			};

			// The first entry, double quotes, is selected by default.
			m_selectedQualifier = AllQualifiersCollection[0];
		}

		private void OnCommandButtonOk(Window window)
		{
			try
			{
				if (!Validate())
					return;

				CsvColumnAssociationsDictionary associations = new CsvColumnAssociationsDictionary();
				// Only mapped fields go into the associations, each as its zero-based column
				// index.
				foreach (var pair in m_columnModels.Where(pair => pair.Value != null))
				{
					associations[pair.Key] = pair.Value.ColumnIndex;
				}

				var comboSelectedDelimiter = ComboBoxViewModelDelimiter.SelectedItem as ComboBoxItemDelimiterModel;

				// A selection that is not a delimiter throws here, so the catch below reports it
				// as a read error.
				if (comboSelectedDelimiter == null)
					throw new InvalidOperationException();

				// The encoding is stored by Name, while ReadPreview resolves it by CodePage. The
				// settings are set before ActionFinish so the finishing code can read them.
				CsvParsingSettings = new CsvFileParsingSettings(m_strCsvFileName, SelectedEncoding.Name, comboSelectedDelimiter.DelimiterCharacter, SelectedQualifier.QualifierCharacter, AreHeadersAvailable, associations);

				if (ActionFinish != null)
				{
					ActionFinish();
				}
			}
			catch (Exception exc)
			{
				m_dialogService.MessageBoxService.ShowError(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_FAILED_TO_READ_FROM_FILE);

				C2LogFileManaged.Instance.LogErrorMessageV("Csv file parsing error: {0}, {1}", exc.Message, exc);
			}
		}

		#region Nested classes
		internal class QualifierModel
		{
			public String QualifierDescription { get; private set; }
			public Char QualifierCharacter { get; private set; }

			public QualifierModel(String strQualifierDescription, Char cQualifier)
			{
				QualifierDescription = strQualifierDescription;
				QualifierCharacter = cQualifier;
			}
		}

		/// <summary>
		/// A selectable CSV column: its header or generated name plus its zero-based position,
		/// which is what field mappings store.
		/// </summary>
		internal class ColumnModel
		{
			public String ColumnName { get; private set; }
			public Int32 ColumnIndex { get; private set; }

			public ColumnModel(String strColumnName, Int32 columnIndex)
			{
				ColumnName = strColumnName;
				ColumnIndex = columnIndex;
			}
		}

		internal class PreviewModel
		{
			public List<String> ColumnHeaders { get; private set; }
			public List<String[]> CsvPreviewData { get; private set; }

			public PreviewModel(Boolean bHasHeaders, IEnumerable<String[]> csvLinesCollection)
			{
				ColumnHeaders = new List<String>();
				// ToList gives the preview its own list, so removing the header row here leaves
				// m_lastParsingResult intact, and GenerateColumns still reads the header names
				// from it.
				CsvPreviewData = csvLinesCollection.ToList();

				if (!CsvPreviewData.Any())
					return;

				if (bHasHeaders)
				{
					ExtractColumnHeaders();
				}
				else
				{
					GenerateHeaders();
				}
			}

			private void ExtractColumnHeaders()
			{
				foreach (var strHeaderValue in CsvPreviewData.ElementAt(0))
				{
					ColumnHeaders.Add(strHeaderValue);
				}

				// With headers on, ten parsed rows are shown as one header line and nine data
				// rows.
				CsvPreviewData.RemoveAt(0);
			}

			private void GenerateHeaders()
			{
				var firstLine = CsvPreviewData.ElementAt(0);
				for (Int32 i = 0; i < firstLine.Length; i++)
				{
					// Labels are numbered from 1 through the resource format string, and the width
					// of the first row sets how many there are.
					ColumnHeaders.Add(String.Format(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_DATA_PREVIEW_COLUMN_NAME, i + 1));
				}
			}
		}
		#endregion
	}
}
