/*
 * Drives a dialog where the user picks the encoding, delimiter, qualifier and header flag for a
 * CSV file and maps its columns to source and target user fields. Each option change calls
 * ReadPreview, which re-reads the first ten records, trims them, rebuilds Preview, raises
 * PreviewChanged and regenerates ColumnsList from the first row. Column choices are kept in one
 * dictionary, and SetColumn keeps each CSV column assigned to at most one field. The OK command
 * checks the four mandatory fields, packs everything into CsvParsingSettings and calls
 * ActionFinish. ComboBoxCsvLoaderViewModel links delimiter selection to ReadPreview, and
 * CheckBomEncoding picks a fixed encoding when the file starts with a byte order mark.
 */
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
using C2ExchangeMigration.Common;
using C2Common.LogFile;
using C2Common.Patterns;
using C2WinUI;
using Microsoft.Exchange.WebServices.Data;
using C2ExchangeMigration.Common.Settings.Automatch;


namespace ExchangeMigration.Console.ViewModels.Csv
{
    class CsvExchangeMailboxesLoaderViewModel : C2Wpf.Common.Mvvm.ViewModelBase
    {
        /// <summary>
        /// Shows warnings and errors and opens the custom delimiter dialog.
        /// </summary>
        IDialogServiceEx m_dialogService;

        /// <summary>
        /// Every field key is present from the start, so the property getters can index it
        /// directly. A null value means the field is not mapped. OnCommandButtonOk copies only the
        /// non-null entries.
        /// </summary>
        Dictionary<EnumCsvColumn, CsvUsersLoaderViewModel.ColumnModel> m_columnModels = new Dictionary<EnumCsvColumn, CsvUsersLoaderViewModel.ColumnModel>()
        {
            { EnumCsvColumn.SourceEmail, null },
            { EnumCsvColumn.SourceUserId, null },              
            { EnumCsvColumn.SourceFirstName, null },
            { EnumCsvColumn.SourceLastName, null },
            { EnumCsvColumn.SourceDisplayName, null },
            { EnumCsvColumn.SourceUserType, null },
            { EnumCsvColumn.TargetUserType, null },
            { EnumCsvColumn.AdditionalTargetEmail, null },
            { EnumCsvColumn.AdditionalTargetUserId, null }
        };
        string m_strCsvFileName;
        bool m_bHeadersAvailable;

        /// <summary>
        /// Replaced in PrepareQualifiers by the first entry of AllQualifiersCollection, so the
        /// selection is an item of that list.
        /// </summary>
        CsvUsersLoaderViewModel.QualifierModel m_selectedQualifier = new CsvUsersLoaderViewModel.QualifierModel(Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_DOUBLE_QUOTES, '\"');
        ObservableListEx<CsvUsersLoaderViewModel.ColumnModel> m_columnList = new ObservableListEx<CsvUsersLoaderViewModel.ColumnModel>();
        EncodingInfo m_selectedEncoding;

        /// <summary>
        /// Raised after each successful preview rebuild, before the columns are regenerated.
        /// </summary>
        public event EventHandler PreviewChanged;
        /// <summary>
        /// Holds at most ten trimmed rows from the last parse; the first row sets the column count
        /// and, when headers are on, the column titles.
        /// </summary>
        List<string[]> m_lastParsingResult = new List<string[]>();

        /// <summary>
        /// The order matters: the qualifiers must exist before ReadPreview uses
        /// m_selectedQualifier, and the delimiter combo is built with ReadPreview as its selection
        /// callback. The encoding is written to the field rather than through SelectedEncoding, so
        /// the preview is read only once, at the end.
        /// </summary>
        public CsvExchangeMailboxesLoaderViewModel(string strCsvFileName, IDialogServiceEx dialogService,  bool bSourceTypeVisible)
        {
            C2Common.Ensure.ParamNotNullOrEmpty(strCsvFileName, "strCsvFileName");
            C2Common.Ensure.ParamNotNull(dialogService, "dialogService");

            m_strCsvFileName = strCsvFileName;
            m_dialogService = dialogService;

            SourceTypeVisible = bSourceTypeVisible;

            PrepareQualifiers();

            CommandButtonOk = new C2Wpf.Common.Mvvm.RelayCommand<Window>(OnCommandButtonOk);

            var delimiters = PrepareDelimiters();

            ComboBoxViewModelDelimiter = new ComboBoxCsvLoaderViewModel(delimiters, ReadPreview);
            // This entry opens the custom delimiter dialog instead of naming a delimiter; while it
            // is selected, ReadPreview skips parsing.
            ComboBoxViewModelDelimiter.Items.Add(new ComboBoxItemCommandModel(Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_OTHER, OnCommandOtherDelimiterSelected));


            // Encoding
            Encoding encoding = null;
            CodePages = new List<EncodingInfo>();
            // Lists every encoding the platform knows, sorted by display name, for the code page
            // list.
            CodePages.AddRange(System.Text.Encoding.GetEncodings().OrderBy(x => x.DisplayName));

            if (File.Exists(m_strCsvFileName))
            {
                // With a byte order mark, the matching code page is selected and the list is
                // locked, because the file itself fixes the encoding.
                if ((encoding = CheckBomEncoding.GetEncoding(m_strCsvFileName))!=null)
                {
                    m_selectedEncoding = CodePages.FirstOrDefault(x => x.CodePage == encoding.CodePage);
                    IsCodePagesListEnabled = false;                    
                }
                else
                {
                    // Without a mark, the system default code page is preselected and the user may
                    // change it.
                    m_selectedEncoding = CodePages.FirstOrDefault(x => x.CodePage == System.Text.Encoding.Default.CodePage);
                    IsCodePagesListEnabled = true;
                }
            }
            else
            {
                m_selectedEncoding = CodePages.FirstOrDefault(x => x.CodePage == System.Text.Encoding.Default.CodePage);
                IsCodePagesListEnabled = true;
            }

            // Encoding

            ReadPreview();
        }


        /// <summary>
        /// Called after OK has filled CsvParsingSettings, so the caller can read the result there.
        /// </summary>
        public Action ActionFinish { get; set; }

        /// <summary>
        /// Stays null until OK completes validation and builds the settings.
        /// </summary>
        public CsvFileParsingSettings CsvParsingSettings { get; protected set; }

        public List<EncodingInfo> CodePages { get; set; }

        /// <summary>
        /// Set only in the constructor; it has no change notification.
        /// </summary>
        public bool IsCodePagesListEnabled { get; set; }

        /// <summary>
        /// Replaced on each ReadPreview; its setter raises nothing, so PreviewChanged is the signal
        /// to refresh.
        /// </summary>
        public CsvUsersLoaderViewModel.PreviewModel Preview { get; private set; }


        public ComboBoxCsvLoaderViewModel ComboBoxViewModelDelimiter { get; private set; }

        /// <summary>
        /// Changing the flag re-parses, because the column titles come from the first row only when
        /// headers are on.
        /// </summary>
        public bool AreHeadersAvailable
        {
            get { return m_bHeadersAvailable; }
            set
            {
                SetProperty(ref m_bHeadersAvailable, value, nameof(AreHeadersAvailable));
                ReadPreview();
            }
        }

        public CsvUsersLoaderViewModel.QualifierModel SelectedQualifier
        {
            get { return m_selectedQualifier; }
            set { SetProperty(ref m_selectedQualifier, value, nameof(SelectedQualifier)); ReadPreview(); }
        }

        public EncodingInfo SelectedEncoding
        {
            get { return m_selectedEncoding; }
            set
            {
                SetProperty(ref m_selectedEncoding, value, nameof(SelectedEncoding));
                ReadPreview();
            }
        }

        /// <summary>
        /// Each mapping property reads its dictionary entry and writes through SetColumn, which may
        /// clear other fields that use the same column.
        /// </summary>
        public CsvUsersLoaderViewModel.ColumnModel SelectedSourceEmailColumn
        {
            get { return m_columnModels[EnumCsvColumn.SourceEmail]; }
            set
            {
                SetColumn(EnumCsvColumn.SourceEmail, value);
            }
        }

        public CsvUsersLoaderViewModel.ColumnModel SelectedSourceIdColumn
        {
            get { return m_columnModels[EnumCsvColumn.SourceUserId]; }
            set
            {
                SetColumn(EnumCsvColumn.SourceUserId, value);                
            }
        }

        public CsvUsersLoaderViewModel.ColumnModel SelectedSourceFirstNameColumn
        {
            get { return m_columnModels[EnumCsvColumn.SourceFirstName]; }
            set
            {
                SetColumn(EnumCsvColumn.SourceFirstName, value);
            }
        }

        public CsvUsersLoaderViewModel.ColumnModel SelectedSourceLastNameColumn
        {
            get { return m_columnModels[EnumCsvColumn.SourceLastName]; }
            set
            {
                SetColumn(EnumCsvColumn.SourceLastName, value);
            }
        }

        public CsvUsersLoaderViewModel.ColumnModel SelectedSourceDisplayNameColumn
        {
            get { return m_columnModels[EnumCsvColumn.SourceDisplayName]; }
            set
            {
                SetColumn(EnumCsvColumn.SourceDisplayName, value);
            }
        }

        public CsvUsersLoaderViewModel.ColumnModel SelectedSourceTypeColumn
        {
            get { return m_columnModels[EnumCsvColumn.SourceUserType]; }
            set
            {
                SetColumn(EnumCsvColumn.SourceUserType, value);
            }
        }

        /// <summary>
        /// Fixed by the constructor argument.
        /// </summary>
        public bool SourceTypeVisible { get; private set; }

        public CsvUsersLoaderViewModel.ColumnModel SelectedTargetTypeColumn
        {
            get { return m_columnModels[EnumCsvColumn.TargetUserType]; }
            set
            {
                SetColumn(EnumCsvColumn.TargetUserType, value);
            }
        }

        public CsvUsersLoaderViewModel.ColumnModel SelectedTargetEmailColumn
        {
            get { return m_columnModels[EnumCsvColumn.AdditionalTargetEmail]; }
            set
            {
                SetColumn(EnumCsvColumn.AdditionalTargetEmail, value);
            }
        }

        public CsvUsersLoaderViewModel.ColumnModel SelectedTargetIdColumn
        {
            get { return m_columnModels[EnumCsvColumn.AdditionalTargetUserId]; }
            set
            {
                SetColumn(EnumCsvColumn.AdditionalTargetUserId, value);
            }
        }

        /// <summary>
        /// The setter refills the existing collection instead of swapping it, so anything bound to
        /// this instance sees the new items.
        /// </summary>
        public ObservableListEx<CsvUsersLoaderViewModel.ColumnModel> ColumnsList
        {
            get { return m_columnList; }
            set
            {
                m_columnList.Clear();
                m_columnList.AddRange(value);
            }
        }

        public List<CsvUsersLoaderViewModel.QualifierModel> AllQualifiersCollection { get; private set; }

        public C2Wpf.Common.Mvvm.RelayCommand<Window> CommandButtonOk { get; set; }

        /// <summary>
        /// Opens the file read-only on every call and parses at most ten records, the header row
        /// included when present. Any failure, such as a missing file or an unusable code page,
        /// shows the read error and is logged; the previous preview and column list then stay as
        /// they were.
        /// </summary>
        public void ReadPreview()
        {
            try
            {
                ComboBoxItemDelimiterModel selectedDelimiter = ComboBoxViewModelDelimiter.SelectedItem as ComboBoxItemDelimiterModel;

                if (selectedDelimiter == null)
                {
                    return;         // no valid delimiter selected - no sense of generating preview
                }

                using (var fs = new FileStream(m_strCsvFileName, FileMode.Open, FileAccess.Read))
                {
                    var csvReader = new CsvReader(fs, System.Text.Encoding.GetEncoding(SelectedEncoding.CodePage), selectedDelimiter.DelimiterCharacter, m_selectedQualifier.QualifierCharacter);

                    // For example, a file with a header and 50 data rows yields the header plus
                    // nine data rows.
                    m_lastParsingResult = csvReader.ReadCsv().Take(10).ToList();
                    TrimCsvLineColumns(m_lastParsingResult);

                    Preview = new CsvUsersLoaderViewModel.PreviewModel(m_bHeadersAvailable, m_lastParsingResult);

                    if (PreviewChanged != null)
                    {
                        PreviewChanged(this, EventArgs.Empty);
                    }

                    GenerateColumns();
                }
            }
            catch (Exception ex)
            {
                m_dialogService.MessageBoxService.ShowError(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_FAILED_TO_READ_FROM_FILE);
                CLogFile.Instance.LogException(ex);
            }
        }

        private void TrimCsvLineColumns(List<string[]> collectionCsvLineColumns)
        {
            for (int csvLineIndex = 0; csvLineIndex < collectionCsvLineColumns.Count(); csvLineIndex++)
            {
                for (int columnIndex = 0; columnIndex < collectionCsvLineColumns[csvLineIndex].Count(); columnIndex++)
                {
                    collectionCsvLineColumns[csvLineIndex][columnIndex] = collectionCsvLineColumns[csvLineIndex][columnIndex].Trim();                    
                }
            }
        }

        /// <summary>
        /// Builds one column per cell of the first row, with the index equal to the cell position.
        /// With headers, the title is the cell text; without them, titles are numbered from 1, so
        /// three cells give "Column 1" to "Column 3" at indices 0 to 2. Cells beyond the first
        /// row's length get no column. An empty parse keeps the old list, and m_columnModels is not
        /// touched here.
        /// </summary>
        private void GenerateColumns()
        {
            if (m_lastParsingResult == null || !m_lastParsingResult.Any())
            {
                return;
            }

            // m_lastParsingResult.First() => get the first parsed data line
            List<CsvUsersLoaderViewModel.ColumnModel> generatedCollection = new List<CsvUsersLoaderViewModel.ColumnModel>();
            var firstDataLineOfCsv = m_lastParsingResult.First();
            for (int i = 0; i < firstDataLineOfCsv.Length; i++)
            {
                string strItemTitle = "";

                if (m_bHeadersAvailable)
                {
                    strItemTitle = firstDataLineOfCsv[i];
                }
                else
                {
                    strItemTitle = string.Format("Column {0}", i + 1);
                }

                generatedCollection.Add(new CsvUsersLoaderViewModel.ColumnModel(strItemTitle, i));
            }

            ColumnsList.Clear();
            ColumnsList.AddRange(generatedCollection);
        }

        /// <summary>
        /// Invoked by the command entry. The dialog is prefilled with the first custom delimiter
        /// already in the list, or with ';' when there is none.
        /// </summary>
        private void OnCommandOtherDelimiterSelected()
        {
            try
            {
                // prefill dialog with ';' or with the custom delimiter already in the list (if found, use char property of ComboBoxItemCustomDelimiterModel)
                char customDelimiter = ';';

                ComboBoxItemDelimiterModel delimiterFromList =
                    ComboBoxViewModelDelimiter.Items.FirstOrDefault(x => x is ComboBoxItemCustomDelimiterModel) as ComboBoxItemDelimiterModel;

                if (delimiterFromList != null)
                {
                    customDelimiter = delimiterFromList.DelimiterCharacter;
                }

                var otherDelimiterVM = new CsvOtherDelimiterViewModel(customDelimiter);

                var bDialogResult = m_dialogService.ShowDialog(otherDelimiterVM);

                // A null result, as when the dialog is closed without an answer, counts as cancel.
                if (!bDialogResult.GetValueOrDefault())
                {
                    return;
                }

                ComboBoxItemDelimiterModel existingDelimiter = ComboBoxViewModelDelimiter.Items.OfType<ComboBoxItemDelimiterModel>().FirstOrDefault(x => x.DelimiterCharacter == otherDelimiterVM.CustomDelimiter);

                // Selecting an existing item goes through the combo's SelectedItem setter, which
                // calls ReadPreview.
                if (existingDelimiter != null)
                {
                    // user specified one on previously defined delimiters (;) (,) (Tab) ( ) => no need to add it to the list
                    ComboBoxViewModelDelimiter.SelectedItem = existingDelimiter;
                }
                else
                {
                    // user specified new delimiter => add it to the list of available item
                    // define "new" ComboBox item
                    ComboBoxItemCustomDelimiterModel newDelimiter = new ComboBoxItemCustomDelimiterModel(string.Format(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_OTHER_USER_SELECTED, otherDelimiterVM.CustomDelimiter), otherDelimiterVM.CustomDelimiter);
                    ComboBoxViewModelDelimiter.AddItem(newDelimiter);

                    OnAnyPropertyChanged();   // update subscribers - the selection have been changes => preview is to be recreated!
                }
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// These four standard delimiters come first; custom ones are appended later.
        /// </summary>
        private List<ComboBoxItemDelimiterModel> PrepareDelimiters()
        {
            return new List<ComboBoxItemDelimiterModel>()
            {
                new ComboBoxItemDelimiterModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_SEMICOLON, ';'), // uses Properties.Resources as translated text
                new ComboBoxItemDelimiterModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_COMMA, ','), // uses Properties.Resources as translated text
                new ComboBoxItemDelimiterModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_TAB, '\t'),
                new ComboBoxItemDelimiterModel(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_DELIMITER_SPACE, ' ')
            };
        }

        /// <summary>
        /// Clears every field that currently uses the same column index before assigning it, so one
        /// CSV column feeds one field. For example, if column 2 is the source email and is then
        /// chosen for the source id, the source email becomes null. A null value only unmaps this
        /// field. ToList takes a snapshot, because writing to the dictionary while enumerating its
        /// keys would throw.
        /// </summary>
        private void SetColumn(EnumCsvColumn EnumCsvColumn, CsvUsersLoaderViewModel.ColumnModel newColumnValue)
        {
            try
            {
                if (newColumnValue != null)
                {
                    // remove old columns
                    foreach (EnumCsvColumn column in m_columnModels.Keys.Where(k => m_columnModels[k]!=null && m_columnModels[k].ColumnIndex== newColumnValue.ColumnIndex).ToList())
                    {
                        m_columnModels[column] = null;
                    }

                }

                m_columnModels[EnumCsvColumn] = newColumnValue;
                // Several fields may have changed, so a general change notification is raised
                // rather than one for this property.
                OnAnyPropertyChanged();
            }
            catch (Exception ex)
            {
                CLogFile.Instance.LogException(ex);
            }
        }


        /// <summary>
        /// The '\0' character stands for the None entry.
        /// </summary>
        private void PrepareQualifiers()
        {
            AllQualifiersCollection = new List<CsvUsersLoaderViewModel.QualifierModel>()
            {
                new CsvUsersLoaderViewModel.QualifierModel(Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_DOUBLE_QUOTES, '\"'),
                new CsvUsersLoaderViewModel.QualifierModel(Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_SINGLE_QUOTES, '\''),
                new CsvUsersLoaderViewModel.QualifierModel(Properties.Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_OPTIONS_GROUP_QUALIFIER_NONE, '\0')
            };

            m_selectedQualifier = AllQualifiersCollection[0];
        }

        /// <summary>
        /// Any exception, including a missing real delimiter selection, shows the read error and is
        /// logged instead of closing the dialog.
        /// </summary>
        private void OnCommandButtonOk(Window window)
        {
            try
            {

                if (!Validate())
                {
                    return;
                }

                var csvColumnDictionary = new CsvColumnAssociationsDictionary();

                foreach (var pair in m_columnModels.Where(pair => pair.Value != null))
                {
                    // Only mapped fields are stored, as field to zero-based column index.
                    csvColumnDictionary[pair.Key] = pair.Value.ColumnIndex;
                }

                // finally check for ComboBoxViewModelDelimiter
                var selectedItemDelimiter = ComboBoxViewModelDelimiter.SelectedItem as ComboBoxItemDelimiterModel;

                if (selectedItemDelimiter == null)
                {
                    throw new InvalidOperationException();
                }

                // The encoding is saved by its name, and the header flag records whether the first
                // row is a header.
                CsvParsingSettings = new CsvFileParsingSettings(m_strCsvFileName, SelectedEncoding.Name, selectedItemDelimiter.DelimiterCharacter, SelectedQualifier.QualifierCharacter,
                    AreHeadersAvailable, csvColumnDictionary);

                if (ActionFinish != null)
                {
                    ActionFinish();
                }
            }
            catch (Exception ex)
            {
                m_dialogService.MessageBoxService.ShowError(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_FILE_FAILED_TO_READ_FROM_FILE);
                CLogFile.Instance.LogErrorMessageV("Csv file parsing error: {0}, {1}", ex.Message, ex);
            }
        }


        /// <summary>
        /// Source email, source id, target email and target id are mandatory; the name, display
        /// name and type columns are optional.
        /// </summary>
        private bool Validate()
        {
            if(SelectedSourceEmailColumn==null || SelectedSourceIdColumn==null || SelectedTargetEmailColumn==null || SelectedTargetIdColumn==null)
            {
                m_dialogService.MessageBoxService.ShowWarning(Resources.IDS_IMPORT_MAILBOXES_FROM_CSV_MANDATORY_FIELDS_VALIDATE);
                return false;
            }

            return true;
        }
    }


    /// <summary>
    /// A combo box model that runs a callback after every assignment to SelectedItem; the loader
    /// passes ReadPreview, so each delimiter change re-parses the file.
    /// </summary>
    public class ComboBoxCsvLoaderViewModel : ComboBoxViewModel
    {

        Action m_selectItemAction;

        public ComboBoxCsvLoaderViewModel(IEnumerable<ComboBoxItemModel> items, Action selectItemAction) : base(items)
        {
            m_selectItemAction = selectItemAction;

        }

        public override ComboBoxItemModel SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                base.SelectedItem = value;

                if (m_selectItemAction != null)
                {
                    m_selectItemAction();
                }
            }
        }
    }

    /// <summary>
    /// Reads the first four bytes and compares them against known byte order marks in order,
    /// returning the encoding of the first match. It returns null when nothing matches or the file
    /// cannot be read, and the caller then falls back to the default code page.
    /// </summary>
    class CheckBomEncoding
    {
        public static Encoding GetEncoding(string strFilename)
        {
            try
            {
                // Read the BOM
                var bom = new byte[4];
                using (var file = new FileStream(strFilename, FileMode.Open, FileAccess.Read))
                {
                    file.Read(bom, 0, 4);
                }

                // Analyze the BOM
                if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
                if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
                if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
                if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
                if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;
                return null;
            }
            catch
            {
                return null;
            }
        }
    }

}
