using C2ExchangeMigration.Common.Settings;
using System;

namespace ExchangeMigration.Console.ViewModels
{
    ///// <summary>
    ///// Represents a class interated with alerts failed item settings
    ///// </summary>
    internal class AlertNotificationFailedItemsViewModel : AlertNotificationOptionsViewModel
    {
        private int m_minimalItemsCount;

        ///// <summary>
        ///// Represents a minimal items count
        ///// </summary>
        public int MinimalItemsCount
        {
            get { return m_minimalItemsCount; }
            set { this.SetProperty(ref m_minimalItemsCount, value, nameof(MinimalItemsCount)); }
        }

        ///// <summary>
        ///// Represents a class constructor
        ///// </summary>
        ///// <param name="data">Model part of for user iteraction</param>
        ///// <param name="strDescription">Notification message</param>
        ///// <param name="isNotificationEditable">Determins whether notitfication is editable and selectable</param>
        public AlertNotificationFailedItemsViewModel(AlertFailedItemsReportingConfiguration data, string strDescription, bool isNotificationEditable = true) : base(data, strDescription, isNotificationEditable)
        {
            // Only the count is copied here; the two selection flags are handled by the base
            // constructor.
            this.m_minimalItemsCount = data.MinimalItemsCount;
        }

        ///// <summary>
        ///// Represents a function which returns relistic data indepnent of the viewmodel
        ///// </summary>
        ///// <returns></returns>
        public override AlertReportingConfiguration GetData()
        {
            // Builds a new configuration from the current edits, so the source data is not changed
            // until the caller stores this result.
            return new AlertFailedItemsReportingConfiguration(this.MinimalItemsCount, this.IsAlertNotificationSelected, this.IsEmailNotificationSelected);
        }
    }
}
