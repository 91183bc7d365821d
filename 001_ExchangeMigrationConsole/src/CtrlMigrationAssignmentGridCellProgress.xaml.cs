/*
 * A WPF button shown in a migration-assignment grid cell picks its control template from the row
 * item's migration status and sends clicks to one of two view-model commands. When the data
 * context changes, the status PropertyChanged subscription moves from the old row item's
 * Statistics to the new one. Unloaded detaches it and Loaded reattaches it to the same item, so a
 * cell that is out of view stops reacting. Every status notification reapplies the template, and
 * handler exceptions are traced rather than rethrown.
 */
using ExchangeMigration.Console.ViewModels;
using ExchangeMigration.Console.Data;

using C2ExchangeMigration.Common;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace ExchangeMigration.Console
{
    public partial class CtrlMigrationAssignmentGridCellProgress : Button
    {
        /// <summary>
        /// Current row item. It is null when the data context is not a MigrationAssignmentListItem,
        /// and then no handler is attached and UpdateControlState is not called.
        /// </summary>
        private MigrationAssignmentListItem m_mailbox;

        /// <summary>
        /// Defaults to null, and while it is unset OnButtonClick returns without running any
        /// command.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = 
            DependencyProperty.Register(
                nameof(ViewModel),
                typeof(MigrationAssignmentsListViewModel),
                typeof(CtrlMigrationAssignmentGridCellProgress),
                new FrameworkPropertyMetadata(null));

        internal MigrationAssignmentsListViewModel ViewModel
        {
            get { return (MigrationAssignmentsListViewModel)GetValue( ViewModelProperty ); }
            set { SetValue( ViewModelProperty, value ); }
        }

        public CtrlMigrationAssignmentGridCellProgress()
        {
            InitializeComponent();

            m_wndButton.Unloaded += OnControlUnload;
            // Reattaches when the cell loads again with the same row item.
            m_wndButton.Loaded += OnControlLoad;
        }

        private void OnControlLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_mailbox != null)
                {
                    // Removing before adding keeps exactly one subscription if Loaded fires twice
                    // with no Unloaded between. Removing a handler that is not attached has no
                    // effect.
                    m_mailbox.Statistics.PropertyChanged -= OnPropertyChanged;
                    m_mailbox.Statistics.PropertyChanged += OnPropertyChanged;
                    UpdateControlState();
                }
            }
            catch (Exception exc)
            {
                Trace.TraceError(exc.Message, exc);
            }
        }
        
        private void OnControlUnload(object sender, RoutedEventArgs e)
        {
            if (m_mailbox != null)
            {
                m_mailbox.Statistics.PropertyChanged -= OnPropertyChanged;
            }
        }


        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The handler on any earlier item is removed here, so a reused cell reacts only
                // to the current item's changes.
                if (m_mailbox != null)
                {
                    m_mailbox.Statistics.PropertyChanged -= OnPropertyChanged;
                }
                m_mailbox = e.NewValue as MigrationAssignmentListItem;
                if (m_mailbox == null)
                {
                    return;
                }

                m_mailbox.Statistics.PropertyChanged += OnPropertyChanged;

                UpdateControlState();
            }
            catch (Exception exc)
            {
                Trace.TraceError(exc.Message, exc);
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                UpdateControlState();
            }
            catch (Exception exc)
            {
                Trace.TraceError(exc.Message, exc);
            }
        }


        private void UpdateControlState()
        {
            // Needs a non-null m_mailbox. Every caller reaches here only after checking it, either
            // directly or by being subscribed to it.
            MigrationStatus nStatus = m_mailbox.Statistics.Condition.Status;

            switch (nStatus)
            {
                // Queued and InProgress share the in-progress template. Every other status,
                // Completed included, uses TemplateNotStarted. If a resource key is not found, the
                // 'as' cast yields null and the template is cleared.
                case MigrationStatus.Queued:
                case MigrationStatus.InProgress:
                    m_wndButton.Template = m_wndButton.FindResource("TemplateInProgress") as ControlTemplate;
                    break;

                default:
                    m_wndButton.Template = m_wndButton.FindResource("TemplateNotStarted") as ControlTemplate;
                    break;
            }
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ViewModel == null)
                {
                    return;
                }

                // The conditions are ORed, so IsCriticalError opens the alert details whatever the
                // status. For example, InProgress with a critical error shows alert details, while
                // InProgress without one shows the report. Both commands run with a null
                // parameter.
                if ( m_mailbox.Statistics.Condition.Status == MigrationStatus.Completed ||
                     m_mailbox.Statistics.Condition.Status == MigrationStatus.CompletedWithErrors ||
                     m_mailbox.Statistics.Condition.IsCriticalError )
                {
                    ViewModel.CommandShowMailboxAlertDetails.Execute(null);
                }
                else
                {
                    ViewModel.CommandViewMailboxReport.Execute(null);
                }
            }
            catch(Exception exc)
            {
                Trace.TraceError(exc.Message, exc);
            }
        }
    }
}
