using System;
using System.Diagnostics.CodeAnalysis;
using C2Common.Testing;
using C2EWS;
using C2EWSUI;
using ExchangeMigration.Forms.Properties;
using System.Drawing;
using System.Windows;
using C2Common.LogFile;
using C2ExchangeMigration.Common.Configuration;
using C2WinUI;
using C2ExchangeMigration.Common;
using Microsoft.Exchange.WebServices.Data;
namespace ExchangeMigration.Forms.WizardTarget
{
    // This class is internal by design
    [UrlClassAttribute]
    // ReSharper disable once RedundantNameQualifier
    internal class CDlgTestRightsOnPremisesConfig : C2EWSUI.CDlgTestRightsOnPremises.IStartupConfig
    {
        #region C2EWSUI.CDlgTestRightsOnPremises.IStartupConfig Members
        public Image HeaderBarImage
        {
            // Uses the resource header image, unlike the target wizard config, which has none.
            get { return Resources.headerBar; }
        }

        public IC2LogFile2 Log
        {
            // No log file is given to the rights test.
            get { return null; }
        }

        public string ProductName
        {
            get
            {
                return ApplicationInfo.Name;
            }
        }

        /// <summary>
        /// The suppression covers the plain Exception thrown in the test action.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public Action<CConnectionTesterOnPremisesParams> TestAction
        {
            get
            {
                // The rights test binds the inbox through the tested service, and any exception
                // leaves the action and fails the test.
                return x =>
                {
                    // Binding to inbox 
                    var objFolderIn = Folder.Bind(x.ExchangeService.Service, WellKnownFolderName.Inbox);
                    if (null == objFolderIn)
                    {
                        throw new Exception("Failed to bind to the user's inbox folder.");
                    }
                };
            }
        }

        public string UrlHelpTestRightsOnPremises
        {
            get { return CHelpConfigLoader<HelpConfig>.Load().UrlHelpTestRightsOnPremises; }
        }
        #endregion
    }
}
