/*
 * Keeps observable lists of source and target connections in step with the connection settings
 * service. Each change is sent to the service first, then applied to the local list, then
 * announced through the messenger so views can refresh. A new ServiceConnectionsSettingsCaller is
 * created for every call rather than one being held.
 */
using System;
using System.Linq;
using C2ExchangeMigration.Common.Services;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Engine.Services;
using ExchangeMigration.Console.Common;
using ExchangeMigration.Console.Messages;
using C2Wpf.Common.Mvvm;
using Connection = C2ExchangeMigration.Common.Settings.Connections.Connection;

namespace ExchangeMigration.Console.Services
{
	internal class ServiceConnections : IServiceConnections
	{
		public ObservableListEx<Connection> SourceConnections { get; private set; }
		public ObservableListEx<EwsConnection> TargetConnections { get; private set; }

		public ServiceConnections( )
		{
			var serviceConnections = new ServiceConnectionsSettingsCaller();
			Connection[] sourceConnections = serviceConnections.Service.QuerySourceConnections();
			SourceConnections = new ObservableListEx<Connection>(sourceConnections);
			Connection[] connections = serviceConnections.Service.QueryTargetConnections();
			// Only EWS connections are kept among the targets; any other connection type the
			// service returns is left out of the list.
			TargetConnections = new ObservableListEx<EwsConnection>(connections.OfType<EwsConnection>());
		}

		public void RegisterSourceConnection( Connection connection )
		{
			// The service call comes first, so if it throws, the local list and the listeners are
			// left unchanged.
			new ServiceConnectionsSettingsCaller().Service.RegisterSourceConnection(connection);
			SourceConnections.Add(connection);
			MessengerFactory.Default.Send<MessageSourceConnectionsChanged>(new MessageSourceConnectionsChanged());
		}

		public void RegisterTargetConnection( EwsConnection connection )
		{
			new ServiceConnectionsSettingsCaller().Service.RegisterTargetConnection(connection);
			TargetConnections.Add(connection);
			MessengerFactory.Default.Send<MessageTargetConnectionsChanged>(new MessageTargetConnectionsChanged());
		}

		public void ReloadSourceConnections( System.Collections.Generic.IEnumerable< Connection > connections )
		{
			// The service receives an array snapshot, and the local list is then cleared and
			// refilled from the same sequence.
			new ServiceConnectionsSettingsCaller().Service.ReloadSourceConnections(connections.ToArray());
			SourceConnections.Clear();
			SourceConnections.AddRange(connections);
			MessengerFactory.Default.Send<MessageSourceConnectionsChanged>(new MessageSourceConnectionsChanged());
		}

		public void ReloadTargetConnections( System.Collections.Generic.IEnumerable< EwsConnection > connections )
		{
			new ServiceConnectionsSettingsCaller().Service.ReloadTargetConnections(connections.ToArray());
			TargetConnections.Clear();
			TargetConnections.AddRange(connections);
			MessengerFactory.Default.Send<MessageTargetConnectionsChanged>(new MessageTargetConnectionsChanged());
		}

		/// <summary>
		/// Each call hands back the Service of a fresh caller.
		/// </summary>
		public IServiceConnectionsSettings GetConnectionServiceSettings( )
		{
			return new ServiceConnectionsSettingsCaller().Service;
		}
	}
}
