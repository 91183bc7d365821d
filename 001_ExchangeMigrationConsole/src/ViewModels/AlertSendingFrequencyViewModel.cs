/*
 * Supplies the choices for how often alert emails are sent: a unit from AlertEmailSendingFrequency
 * and an integer value, starting at 30 and Day. The option list is filled once from every enum
 * value.
 */
using System;
using System.Collections.Generic;

using C2Wpf.Common.Mvvm;
using C2ExchangeMigration.Common.Alerts;
using System.Windows;

namespace ExchangeMigration.Console.ViewModels
{
    internal class AlertSendingFrequencyViewModel
        : ViewModelBase
    {
        private List<AlertEmailSendingFrequency> m_frequencyOptions = new List<AlertEmailSendingFrequency>();
        /// <summary>
        /// Initial values shown before anything else sets these properties.
        /// </summary>
        private int m_frequencyValue = 30;
        private AlertEmailSendingFrequency m_frequencySelected = AlertEmailSendingFrequency.Day;

        public AlertSendingFrequencyViewModel()
        {
            // Enum.GetValues returns the members in ascending order of their underlying values,
            // which sets the order of FrequencyOptions.
            foreach (AlertEmailSendingFrequency currentFrequency in Enum.GetValues(typeof(AlertEmailSendingFrequency)))
            {
                FrequencyOptions.Add(currentFrequency);
            }
        }

        public AlertEmailSendingFrequency FrequencySelected
        {
            get { return (m_frequencySelected); }
            set { SetProperty(ref m_frequencySelected, value, nameof(FrequencySelected)); }
        }

        public int FrequencyValue
        {
            get { return (m_frequencyValue); }
            set { SetProperty(ref m_frequencyValue, value, nameof(FrequencyValue)); }
        }

        public List<AlertEmailSendingFrequency> FrequencyOptions
        {
            get { return (m_frequencyOptions); }
            set { SetProperty(ref m_frequencyOptions, value, nameof(FrequencyOptions)); }
        }
    }
}
