/*
 * Holds the on-screen alert and email notification choices for one alert configuration, seeded
 * from that configuration. GetData then builds a new AlertReportingConfiguration from the same
 * alert list and the current choices; the original m_data object is never changed.
 */
using C2ExchangeMigration.Common.Settings;
using C2Common;
using C2Wpf.Common.Mvvm;
using System;

//------------------------------------------------------------
namespace ExchangeMigration.Console.ViewModels
{
    class AlertNotificationOptionsViewModel : BindableBase
    {
        private AlertReportingConfiguration m_data;
        private bool m_isAlertNotificationSelected;
        private bool m_isEmailNotificationSelected;

        // Properties
        public bool IsEnabled { get; private set; }
        public bool IsAlertNotificationSelected
        {
            get => m_isAlertNotificationSelected;
            set
            {
                // Turning the alert off also turns email off, so email can never stay selected
                // without the alert. Email is cleared first, so both change notifications fire.
                // Turning the alert on leaves email as it was.
                if (value == false && m_isEmailNotificationSelected == true)
                    IsEmailNotificationSelected = value;
                SetProperty(ref m_isAlertNotificationSelected, value);
            }
        }
        public bool IsEmailNotificationSelected
        {
            get => m_isEmailNotificationSelected;
            set
            {
                SetProperty(ref m_isEmailNotificationSelected, value);
            }
        }
        public string Description { get; private set; }

        public AlertNotificationOptionsViewModel(AlertReportingConfiguration data, string strDescription, bool notificationEditable = true)
        {
            // Ensure
            Ensure.ParamNotNull(data, nameof(data));

            // Members initialization
            m_data = data;
            Description = strDescription;
            m_isAlertNotificationSelected = data.ShowAlert;
            m_isEmailNotificationSelected = data.EmailNotification;
            // The factory passes false for migration-limit alerts, which leaves the options
            // disabled.
            IsEnabled = notificationEditable;
        }

        // Methods
        public virtual AlertReportingConfiguration GetData()
        {
            // Returns a new instance, so the caller gets a fresh configuration on each call.
            return new AlertReportingConfiguration(m_data.Alerts, IsAlertNotificationSelected, m_isEmailNotificationSelected);
        }
    }
}
