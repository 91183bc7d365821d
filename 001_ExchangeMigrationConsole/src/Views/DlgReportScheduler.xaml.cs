using System.ComponentModel;
using System.Windows;
using C2ExchangeMigration.Common.Settings.Scheduler;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels;

namespace ExchangeMigration.Console.Views
{
    /// <summary>
    /// Report schedule: every week between two dates, or individual numbered weeks. The hours of
    /// the week are picked on the WinForms weekly grid, which cannot be bound, so its schedule and
    /// enabled state are passed to and from the view model here.
    /// </summary>
    public partial class DlgReportScheduler : DialogWindow
    {
        public DlgReportScheduler()
        {
            InitializeComponent();
            m_wndScheduler.EventGridSelectionChanged += OnGridSelectionChanged;
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DlgReportSchedulerViewModel vmOld)
                vmOld.PropertyChanged -= OnViewModelPropertyChanged;
            if (!(e.NewValue is DlgReportSchedulerViewModel vm))
                return;

            vm.PropertyChanged += OnViewModelPropertyChanged;
            m_wndScheduler.Value = vm.GridValue;
            m_wndScheduler.GridEnabled = vm.IsGridEnable;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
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
