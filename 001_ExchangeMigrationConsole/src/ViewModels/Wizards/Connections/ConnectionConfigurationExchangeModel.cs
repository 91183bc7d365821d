/*
 * Holds the editable fields of an Exchange connection for the wizard. The constructor copies a
 * stored ExchangeConnection into plain properties, and the UI edits them. OnConfigureConnection
 * then builds a fresh ExchangeConnection from the current values under the same ID. While editing,
 * the password travels as a string taken from ToString. It is wrapped in a new EncryptedString
 * only when the connection is rebuilt.
 */
using C2Common;
using C2ExchangeMigration.Common.Settings.Connections;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Principal;
using System.Windows.Controls;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    [ExcludeFromCodeCoverage]
    internal class ConnectionConfigurationExchangeModel : ConnectionConfigurationModel
    {
        #region Construction

        /// <summary>
        /// Starts from a default ExchangeConnection, so both the field values and the ID come from
        /// that default object.
        /// </summary>
        public ConnectionConfigurationExchangeModel() : this(new ExchangeConnection())
        {
        }

        public ConnectionConfigurationExchangeModel(ExchangeConnection connection)
            : base(connection)
        {
            Ensure.ParamNotNull(connection, "connection");

            UseAutodiscover = connection.UseAutodiscover;
            ExchangeServerName = connection.ServerName;
            ExchangeWebServicesUrl = connection.Url;
            UserPrincipalName = connection.UserPrincipalName;
            UserPrimarySmtpAddress = connection.SmtpAddress;
            UserPassword = connection.Password.ToString();
            Domain = connection.Domain;
            ValidationID = connection.ValidationID;
            // A null UseNoDomain on the stored connection becomes false here, so rebuilding the
            // connection writes an explicit false.
            UseNoDomain = connection.UseNoDomain.GetValueOrDefault();
        }

        #endregion

        #region Operations

        protected override Connection OnConfigureConnection(Guid id)
        {
            // Passes the ID property, which equals the id argument whenever this is reached
            // through ConfigureConnection.
            return new ExchangeConnection(ID)
            {
                UseAutodiscover = UseAutodiscover,
                ServerName = ExchangeServerName,
                Url = ExchangeWebServicesUrl,
                UserPrincipalName = UserPrincipalName,
                SmtpAddress = UserPrimarySmtpAddress,
                Password = new C2Common.Crypt.EncryptedString(UserPassword),
                Domain = Domain,
                ValidationID = ValidationID,
                UseNoDomain = UseNoDomain
            };
        }

        #endregion

        #region Members

        public bool UseAutodiscover { get; set; }

        public string ExchangeServerName { get; set; }

        public string ExchangeWebServicesUrl { get; set; }

        public string UserPrincipalName { get; set; }

        public string UserPrimarySmtpAddress { get; set; }

        public string UserPassword { get; set; }

        public string Domain { get; set; }

        public string ValidationID { get; set; }
        public bool UseNoDomain { get; set; }

        #endregion
    }
}
