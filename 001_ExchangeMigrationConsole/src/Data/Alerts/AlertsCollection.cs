/*
 * Holds alert facades in a plain list; CollectionDataContract lets DataContractSerializer write
 * and read it as a collection.
 */
using ExchangeMigration.Console.Properties;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.Serialization;
using C2ExchangeMigration.Common.Alerts;

namespace ExchangeMigration.Console.Data.Alerts
{
    /// <summary>
	/// list of alerts
    /// </summary>
	[CollectionDataContract(Namespace = "http://www.calnelia.com")]
    internal class AlertsCollection : List<AlertFacadeAbstract>
    {
        public AlertsCollection()
        {
        }
    }
}
