using EVVEREL.Authentication;
using EVVEREL.Graph.Client.Services.Applications;
using C2ExchangeMigration.Common.Settings.Connections;
using Microsoft.Identity.Client;
using System;
using System.Threading.Tasks;

namespace ExchangeMigration.Console.ActiveDirectory
{
    /// <summary>
    /// Describes interface for installing/uninstalling application service for the migration system into the Azure directory.
    /// </summary>
    /// <remarks>
    /// The client is acquiring Remote Access rights to the directory for changing.
    /// </remarks>
    interface IADApplicationSetup
    {
        /// <summary>
        /// Installs application into the target directory.
        /// </summary>
        Task<ApplicationDescCertificate> InstallAsync(OAuthToken authentication, AzureCloudInstance cloudInstance, ApplicationCreateRequest applicationDesc);
        /// <summary>
        /// Uninstalls application.
        /// </summary>
        Task UninstallAsync(OAuthToken authentication, AzureCloudInstance cloudInstance, string strApplicationClientID);
    }
}
