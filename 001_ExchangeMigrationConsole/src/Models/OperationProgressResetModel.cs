/*
 * Immutable carrier for a migration assignment and two progress counts, total and current. The
 * counts are stored as given, with no check that current stays within total.
 */
using C2Common;
using C2ExchangeMigration.Common.Settings;

namespace ExchangeMigration.Console.Models
{
    class OperationProgressResetModel
    {
        public MigrationAssignment Assignment { get; private set; }
        public int Total { get; private set; }
        public int Current { get; private set; }

        public OperationProgressResetModel(MigrationAssignment assignment, int total, int current)
        {
            Ensure.ParamNotNull(assignment, "assignment");
            Assignment = assignment;
            Total = total;
            Current = current;
        }
    }
}
