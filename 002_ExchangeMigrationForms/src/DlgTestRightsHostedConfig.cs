/*
 * Supplies the startup settings shared by the hosted Exchange rights-test dialog and the
 * users-browser dialog: header image, product name, help links, a rights test and a log. The
 * rights test succeeds when the connection's EWS service can bind to the user's Inbox. Help URLs
 * are read from the help configuration on each property access.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using C2EWSUI;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;

using C2Common.LogFile;
using C2EWS;
using Microsoft.Exchange.WebServices.Data;
using C2WinUI;

namespace ExchangeMigration.Forms
{
	internal class DlgTestRightsHostedConfig : CDlgTestRightsHostedExchange.IStartupConfig, CDlgUsersBrowserHostedExchange.IStartupConfig
	{
		public Image HeaderBarImage
		{
			get { return Properties.Resources.headerBar; }
		}

		public string ProductName
		{
			get { return ApplicationInfo.Name; }
		}

		[SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
		public Action<CConnectionTesterHostedParams> TestAction
		{
			get
			{
				// The returned delegate runs once per test, with the parameters built by the
				// dialog; a null bind result is turned into an exception so that the test fails.
				return x =>
				{
					Folder inbox = Folder.Bind(x.ExchangeService.Service, WellKnownFolderName.Inbox);
					if (inbox == null)
						throw new Exception("Failed to bind to the user's inbox folder.");
				};
			}
		}

		public string UrlHelpTestRightsHostedExchange
		{
			// The help configuration is loaded again each time this property is read.
			get { return CHelpConfigLoader<HelpConfig>.Load().UrlHelpTestRightsHostedExchange; }
		}

		public string UrlHelpUsersBrowserHostedExchange
		{
			get { return CHelpConfigLoader<HelpConfig>.Load().UrlHelpUsersBrowserHostedExchange; }
		}

		public IC2LogFile2 Log
		{
			// Consumers get no log object from this configuration.
			get { return null; }
		}
	}
}
