// Stand-in for the callers of the migration Windows service: every caller's Service reaches the
// one in-process MigrationServiceStore that all callers in the process share.
using C2ExchangeMigration.Common.Services;

namespace C2ExchangeMigration.Engine.Services
{
    public class ServiceMigrationJobsManagementCaller
    {
        public IServiceMigrationJobsManagement Service
        {
            get { return MigrationServiceStore.Instance; }
        }
    }

    public class ServiceSettingsStorageCaller
    {
        public IServiceSettingsStorage Service
        {
            get { return MigrationServiceStore.Instance; }
        }
    }

    public class ServiceConnectionsSettingsCaller
    {
        public IServiceConnectionsSettings Service
        {
            get { return MigrationServiceStore.Instance; }
        }
    }
}
