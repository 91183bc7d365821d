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
    /// that registers new Azure app for a target Exchange organization.
    /// </summary>
    internal class Office365ConfigurationRegisterTargetApplicationStepViewModel : Office365ConfigurationRegisterApplicationStepViewModel
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Office365ConfigurationRegisterTargetApplicationStepViewModel"/> class.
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
        public Office365ConfigurationRegisterTargetApplicationStepViewModel(
            IDialogService serviceDialogs,
            ConnectionConfigurationOffice365Model configuration,
            IADApplicationSetup applicationSetup)
            : base(serviceDialogs,
                  configuration,
                  applicationSetup)
        {
            // Sets the help link for this step.
            this.Url = Urls.HelpUrlRegisterTargetApplication;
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
            // A new Guid on every call gives each registration its own URI.
            string strApplicationUri = $"api://{strTenantId}/CalneLiaMigration-{Guid.NewGuid()}";
            var request = new ApplicationCreateRequest(
                ApplicationInfo.Name + " Target",
                new Uri(strApplicationUri),
                new Uri("https://localhost"),
                new Uri("https://localhost"),
                true);

            // Exchange access is the same as for the source registration.
            request.ResourceAccesses.Add(
                new ResourceAccessExchangeOnline(
                    ResourceAccessExchangeOnline.UseExchangeWebServicesWithFullAccess));
            // The target also gets write access to users, directory data and devices, so that
            // objects can be created and updated in the destination tenant.
            request.ResourceAccesses.Add(
                new ResourceAccessMicrosoftGraph(
                    ResourceAccessMicrosoftGraph.ReadAndWriteAllUsersFullProfiles,
                    ResourceAccessMicrosoftGraph.ReadAllUsersFullProfiles,
                    ResourceAccessMicrosoftGraph.ReadAndWriteDirectoryData,
                    ResourceAccessMicrosoftGraph.ReadDirectoryData,
                    ResourceAccessMicrosoftGraph.ReadAndWriteDevices,
                    ResourceAccessMicrosoftGraph.ReadAndWriteAllUserMailboxSettings));

            return request;
        }
    }
}
