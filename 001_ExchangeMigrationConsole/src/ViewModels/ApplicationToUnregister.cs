/*
 * Immutable holder for the close reason, OAuth token, Azure cloud instance and application
 * description of an application to unregister. The constructor rejects a null token, cloud or
 * application description.
 */
using C2ExchangeMigration.Common.Settings.Connections;

//------------------------------------------------------------
using EVVEREL.Authentication;
using Microsoft.Identity.Client;
using C2Common;

namespace ExchangeMigration.Console.ViewModels
{
    class ApplicationToUnregister
    {
        // Properties
        public CloseReason Reason { get; private set; }
        /// <summary>
        /// The setters are private, so all four values are fixed once the constructor has run.
        /// </summary>
        public OAuthToken Token { get; private set; }
        public AzureCloudInstance Cloud { get; private set; }
        public ApplicationDesc ApplicationDesc { get; private set; }

        // C-tor
        public ApplicationToUnregister(
            CloseReason reason,
            OAuthToken token, 
            AzureCloudInstance cloud,
            ApplicationDesc applicationDesc)
        {
            // Ensure
            Ensure.ParamNotNull(token, nameof(token));
            Ensure.ParamNotNull(cloud, nameof(cloud));
            Ensure.ParamNotNull(applicationDesc, nameof(applicationDesc));

            // Members initialization
            Reason = reason;
            Token = token;
            Cloud = cloud;
            ApplicationDesc = applicationDesc;
        }
    }
}
