using System;
using EVVEREL.Graph.Client.Services.Applications;
using C2Wpf.Common;
using C2ExchangeMigration.Common;
using ExchangeMigration.Console.ActiveDirectory;
using ExchangeMigration.Console.Common;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    /// <summary>
    /// Describes step for configuration process of Office 365 connection. Represents logic for the step of the process
    /// that registers new Azure app for a source Exchange organization.
    /// </summary>
    internal class Office365ConfigurationRegisterSourceApplicationStepViewModel : Office365ConfigurationRegisterApplicationStepViewModel
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Office365ConfigurationRegisterSourceApplicationStepViewModel"/> class.
        /// </summary>
        /// <param name="serviceDialogs">
        /// Service that provides access to MessageBox and file system dialogs.
        /// </param>
        /// <param name="configuration">
        /// Office 365 connection configuration model.
        /// </param>
        /// <param name="applicationSetup">
        /// Application setup implementation.
        /// </param>
        public Office365ConfigurationRegisterSourceApplicationStepViewModel(
            IDialogService serviceDialogs,
            ConnectionConfigurationOffice365Model configuration,
            IADApplicationSetup applicationSetup)
            : base(serviceDialogs,
                  configuration,
                  applicationSetup)
        {
            // Sets the help link for this step.
            this.Url = Urls.HelpUrlRegisterSourceApplication;
        }

        /// <summary>
        /// Builds the application descriptor for this step.
        /// </summary>
        /// <param name="strTenantId">
        /// Target tenant id.
        /// </param>
        /// <returns>
        /// The application descriptor ready to be used for performing 
        /// operation of new application registration.
        /// </returns>
        protected override ApplicationCreateRequest GetApplicationDescriptor(string strTenantId)
        {
            // A new Guid on every call keeps the application URI unique within the tenant, so
            // registering again does not collide with an earlier application.
            string strApplicationUri = $"api://{strTenantId}/CalneLiaMigration-{Guid.NewGuid()}";
            // Both redirect URIs point to localhost.
            var request = new ApplicationCreateRequest(
                ApplicationInfo.Name + " Source",
                new Uri(strApplicationUri),
                new Uri("https://localhost"),
                new Uri("https://localhost"),
                true);

            // Source access covers full EWS access, reading all user profiles, reading directory
            // data and writing mailbox settings.
            request.ResourceAccesses.Add(
                new ResourceAccessExchangeOnline(
                    ResourceAccessExchangeOnline.UseExchangeWebServicesWithFullAccess));
            // Besides mailbox settings, which the target also writes, the source only reads from
            // the directory, unlike the target registration.
            request.ResourceAccesses.Add(
                new ResourceAccessMicrosoftGraph(
                    ResourceAccessMicrosoftGraph.ReadAllUsersFullProfiles,
                    ResourceAccessMicrosoftGraph.ReadDirectoryData,
                    ResourceAccessMicrosoftGraph.ReadAndWriteAllUserMailboxSettings));

            return request;
        }
    }
}
