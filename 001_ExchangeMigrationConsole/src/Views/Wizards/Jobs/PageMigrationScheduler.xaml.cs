using System.ComponentModel;
using System.Windows.Controls;
using C2ExchangeMigration.Common.Settings.Scheduler;
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.ViewModels.Wizards.Jobs;

namespace ExchangeMigration.Console.Views.Wizards.Jobs
{
    /// <summary>
    /// Job wizard page for the delta migration scheduler. The hours of the week are picked on the
    /// WinForms weekly grid, which cannot be bound, so its schedule and enabled state are passed to
    /// and from the page's scheduler view model here while the page is shown.
    /// </summary>
    public partial class PageMigrationScheduler : UserControl
    {
        public PageMigrationScheduler()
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
            if (!(dataContext is PageMigrationSchedulerViewModel vm))
                return;

            vm.Scheduler.PropertyChanged -= OnSchedulerPropertyChanged;
            if (!bAttach)
                return;

            vm.Scheduler.PropertyChanged += OnSchedulerPropertyChanged;
            m_wndScheduler.Value = vm.Scheduler.GridValue;
            m_wndScheduler.GridEnabled = vm.Scheduler.IsGridEnable;
        }

        private void OnSchedulerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var scheduler = (DlgReportSchedulerViewModel)sender;
            if (e.PropertyName == nameof(DlgReportSchedulerViewModel.GridValue))
                m_wndScheduler.Value = scheduler.GridValue;
            else if (e.PropertyName == nameof(DlgReportSchedulerViewModel.IsGridEnable))
                m_wndScheduler.GridEnabled = scheduler.IsGridEnable;
        }

        private void OnGridSelectionChanged(ScheduleForWeek scheduleForWeek)
        {
            if (DataContext is PageMigrationSchedulerViewModel vm)
                vm.Scheduler.GridValue = scheduleForWeek;
        }
    }
}
