// Stand-in for the maker's C2Wpf.Controls.ViewModels.CtrlItemsPickerViewModel: the view model of a picker that loads
// items from a data source by a filter text, in the background, and keeps the ones the user selected. Uses no WPF
// type.
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace C2Wpf.Controls.ViewModels
{
    public class CtrlItemsPickerViewModel : ViewModelBase
    {
        /// <summary>
        /// Where the picker's items come from: GetItemsAsync may answer from a cache, ForceLoadFromDataSource never.
        /// </summary>
        public interface IDataSource2
        {
            Task<IList> GetItemsAsync(string strFilter, CancellationToken cancellation);

            Task<IList> ForceLoadFromDataSource(string strFilter, CancellationToken cancellation);
        }

        private readonly IMessageBoxService m_serviceMessageBox;
        private CancellationTokenSource m_cancellation;
        private string m_strFilter;
        private bool m_bIsLoading;

        public CtrlItemsPickerViewModel(IDataSource2 dataSource, IMessageBoxService serviceMessageBox)
        {
            DataSource = dataSource;
            m_serviceMessageBox = serviceMessageBox;
            CommandSearch = new RelayCommand(() => Load(false));
            CommandRefresh = new RelayCommand(() => Load(true));
            CommandCancel = new RelayCommand(() => m_cancellation?.Cancel());
        }

        public IDataSource2 DataSource { get; set; }

        /// <summary>
        /// The items last loaded.
        /// </summary>
        public ObservableList<object> Items { get; } = new ObservableList<object>();

        /// <summary>
        /// The items the user selected (kept by the view).
        /// </summary>
        public ObservableList<object> ItemsSelected { get; } = new ObservableList<object>();

        public string Filter
        {
            get { return m_strFilter; }
            set { SetProperty(ref m_strFilter, value); }
        }

        public bool IsLoading
        {
            get { return m_bIsLoading; }
            private set { SetProperty(ref m_bIsLoading, value); }
        }

        /// <summary>
        /// Loads the items matching Filter.
        /// </summary>
        public RelayCommand CommandSearch { get; }

        /// <summary>
        /// As CommandSearch, from the data source itself.
        /// </summary>
        public RelayCommand CommandRefresh { get; }

        /// <summary>
        /// Cancels the load in progress.
        /// </summary>
        public RelayCommand CommandCancel { get; }

        /// <summary>
        /// Raised by the view when an item is double-clicked.
        /// </summary>
        public event EventHandler ItemDoubleClick;

        public void OnItemDoubleClick()
        {
            ItemDoubleClick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Replaces the items with those loaded; a newer load cancels an older one. A failure is shown, a
        /// cancellation is not.
        /// </summary>
        private async void Load(bool bForce)
        {
            m_cancellation?.Cancel();
            var cancellation = m_cancellation = new CancellationTokenSource();
            IsLoading = true;
            try
            {
                IList items = bForce
                    ? await DataSource.ForceLoadFromDataSource(Filter, cancellation.Token)
                    : await DataSource.GetItemsAsync(Filter, cancellation.Token);
                cancellation.Token.ThrowIfCancellationRequested();
                Items.Clear();
                ItemsSelected.Clear();
                Items.AddRange(items.Cast<object>());
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                m_serviceMessageBox?.Show(ex);
            }
            finally
            {
                if (m_cancellation == cancellation)
                    IsLoading = false;
            }
        }
    }
}
