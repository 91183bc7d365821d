// Stand-in for the maker's C2EWS.Exchange.Autodiscover.CAutodiscoverLocal: finds a mailbox's
// EWS endpoint through the EWS API's autodiscover, in a given domain or in the address's own.
using System;
using System.Net;
using C2Common.LogFile;
using Microsoft.Exchange.WebServices.Autodiscover;
using Microsoft.Exchange.WebServices.Data;

namespace C2EWS.Exchange.Autodiscover
{
    public class CAutodiscoverLocal
    {
        private readonly AutodiscoverService m_service;

        /// <summary>
        /// Looks in the domain of each address, without signing in.
        /// </summary>
        public CAutodiscoverLocal(ExchangeVersion version)
        {
            m_service = new AutodiscoverService(version);
        }

        public CAutodiscoverLocal(ExchangeVersion version, string strDomain, NetworkCredential credential)
            : this(version, strDomain, credential, null)
        {
        }

        /// <summary>
        /// Looks in the domain, signed in with the credential; failures are logged to the log when
        /// one is given.
        /// </summary>
        public CAutodiscoverLocal(ExchangeVersion version, string strDomain, NetworkCredential credential, IC2LogFile2 log)
        {
            m_service = new AutodiscoverService(strDomain, version);
            if (credential != null)
                m_service.Credentials = new WebCredentials(credential.UserName, credential.Password);
            Log = log;
        }

        public IC2LogFile2 Log { get; private set; }

        public GetUserSettingsResponse GetUserSettings(string strEmailAddress, params UserSettingName[] settings)
        {
            try
            {
                return m_service.GetUserSettings(strEmailAddress, settings);
            }
            catch (Exception e)
            {
                if (Log != null)
                    Log.LogException(e, "Autodiscover of " + strEmailAddress);
                throw;
            }
        }

        /// <summary>
        /// The EWS URL of the address's mailbox.
        /// </summary>
        public Uri GetEwsUrl(string strEmailAddress)
        {
            return new Uri(ExtensionsGetUserSettingsResponse.GetInternalEwsUrl(GetUserSettings(strEmailAddress, UserSettingName.InternalEwsUrl, UserSettingName.ExternalEwsUrl)));
        }
    }

    public static class ExtensionsGetUserSettingsResponse
    {
        /// <summary>
        /// The internal EWS URL of the response, or else its external one; an error answer throws.
        /// </summary>
        public static string GetInternalEwsUrl(this GetUserSettingsResponse response)
        {
            if (response.ErrorCode != AutodiscoverErrorCode.NoError)
                throw new InvalidOperationException(response.ErrorMessage);

            object url;
            if (response.Settings.TryGetValue(UserSettingName.InternalEwsUrl, out url) || response.Settings.TryGetValue(UserSettingName.ExternalEwsUrl, out url))
                return (string)url;
            throw new InvalidOperationException("Autodiscover returned no EWS URL.");
        }
    }
}
