using System.ComponentModel;
using System.Windows.Controls;
using C2ExchangeMigration.Common.Settings.Scheduler;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// A schedule (DlgReportSchedulerViewModel): every week between two dates, or numbered weeks, and the hours of
    /// the week. The hours are picked on 002's WinForms weekly grid, which cannot be bound, so its schedule and
    /// enabled state are passed to and from the view model here while the control is shown.
    /// </summary>
    public partial class CtrlScheduler : UserControl
    {
        public CtrlScheduler()
        {
            InitializeComponent();
            m_wndScheduler.EventGridSelectionChanged += OnGridSelectionChanged;
            DataContextChanged += (sender, e) => { Attach(e.OldValue, false); Attach(e.NewValue, true); };
            Loaded += (sender, e) => Attach(DataContext, true);
            Unloaded += (sender, e) => Attach(DataContext, false);
        }

        /// <summary>
        /// Attaching loads the view model's week into the grid; the handler is never added twice.
        /// </summary>
        private void Attach(object dataContext, bool bAttach)
        {
            if (!(dataContext is DlgReportSchedulerViewModel vm))
                return;

            vm.PropertyChanged -= OnSchedulerPropertyChanged;
            if (!bAttach)
                return;

            vm.PropertyChanged += OnSchedulerPropertyChanged;
            m_wndScheduler.Value = vm.GridValue;
            m_wndScheduler.GridEnabled = vm.IsGridEnable;
        }

        private void OnSchedulerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var vm = (DlgReportSchedulerViewModel)sender;
            if (e.PropertyName == nameof(DlgReportSchedulerViewModel.GridValue))
                m_wndScheduler.Value = vm.GridValue;
            else if (e.PropertyName == nameof(DlgReportSchedulerViewModel.IsGridEnable))
                m_wndScheduler.GridEnabled = vm.IsGridEnable;
        }

        private void OnGridSelectionChanged(ScheduleForWeek scheduleForWeek)
        {
            if (DataContext is DlgReportSchedulerViewModel vm)
                vm.GridValue = scheduleForWeek;
        }
    }
}
