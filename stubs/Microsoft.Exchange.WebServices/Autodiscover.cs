// Stand-in for the EWS Managed API's autodiscover client (Microsoft.Exchange.WebServices.Autodiscover),
// which is not served: the user settings an organisation publishes, answered by the mail server
// stand-in (MailServers.MailServerHost) for the organisation serving the domain.
using System;
using System.Collections.Generic;
using System.Net;
using MailServers;
using Microsoft.Exchange.WebServices.Data;

namespace Microsoft.Exchange.WebServices.Autodiscover
{
    public enum UserSettingName
    {
        UserDisplayName,
        UserDN,
        InternalEwsUrl,
        ExternalEwsUrl,
    }

    public enum AutodiscoverErrorCode
    {
        NoError,
        InvalidUser,
    }

    public class GetUserSettingsResponse
    {
        public GetUserSettingsResponse()
        {
            Settings = new Dictionary<UserSettingName, object>();
        }

        public AutodiscoverErrorCode ErrorCode { get; internal set; }

        public string ErrorMessage { get; internal set; }

        public IDictionary<UserSettingName, object> Settings { get; private set; }
    }

    public class AutodiscoverLocalException : Exception
    {
        public AutodiscoverLocalException(string message)
            : base(message)
        {
        }
    }

    public class AutodiscoverService
    {
        public AutodiscoverService(ExchangeVersion requestedServerVersion)
            : this(null, requestedServerVersion)
        {
        }

        /// <summary>
        /// domain: where autodiscover is looked for; null takes the domain of each address asked
        /// about.
        /// </summary>
        public AutodiscoverService(string domain, ExchangeVersion requestedServerVersion)
        {
            Domain = domain;
            RequestedServerVersion = requestedServerVersion;
        }

        public string Domain { get; private set; }

        public ExchangeVersion RequestedServerVersion { get; private set; }

        public ExchangeCredentials Credentials { get; set; }

        /// <summary>
        /// The requested settings of the mailbox of the address. With web credentials the account
        /// must sign in to the organisation (401 otherwise); an address without a mailbox there
        /// answers InvalidUser.
        /// </summary>
        public GetUserSettingsResponse GetUserSettings(string userSmtpAddress, params UserSettingName[] userSettingNames)
        {
            string strDomain = string.IsNullOrEmpty(Domain) ? (userSmtpAddress ?? string.Empty).Substring((userSmtpAddress ?? string.Empty).LastIndexOf('@') + 1) : Domain;
            Organization organization = MailServerHost.FindByAddress(strDomain);
            if (organization == null)
                throw new AutodiscoverLocalException("The Autodiscover service couldn't be located.");

            if (Credentials is WebCredentials web)
            {
                try
                {
                    MailServerHost.SignIn(web.User, web.Password, out Organization signedIn);
                    if (signedIn != organization)
                        throw new MailServerException(401, "Unauthorized", "Unauthorized");
                }
                catch (MailServerException e)
                {
                    throw new ServiceRequestException($"The request failed. The remote server returned an error: ({e.StatusCode}) {(HttpStatusCode)e.StatusCode}.", e) { HttpStatusCode = (HttpStatusCode)e.StatusCode };
                }
            }

            var response = new GetUserSettingsResponse();
            OrgUser user = organization.FindMailbox(userSmtpAddress);
            if (user == null)
            {
                response.ErrorCode = AutodiscoverErrorCode.InvalidUser;
                response.ErrorMessage = $"The email address can't be found. ({userSmtpAddress})";
                return response;
            }

            string strEwsUrl = $"https://{organization.Server}/EWS/Exchange.asmx";
            foreach (UserSettingName name in userSettingNames)
            {
                switch (name)
                {
                    case UserSettingName.UserDisplayName: response.Settings[name] = user.DisplayName; break;
                    case UserSettingName.UserDN: response.Settings[name] = user.DistinguishedName; break;
                    default: response.Settings[name] = strEwsUrl; break;
                }
            }
            return response;
        }
    }
}
