using System;

namespace C2ExchangeMigration.Common.Statistics
{
    /// <summary>
    /// Progress of a migration at one moment: the processed fraction of items and the time spent.
    /// </summary>
    [Serializable]
    public class MigrationProgress
    {
        /// <summary>
        /// Fraction of items processed, from 0 to 1 (0.456 means 45.6%).
        /// </summary>
        public double Percentage { get; private set; }

        public TimeSpan Duration { get; private set; }

        public MigrationProgress(double percentage)
            : this(percentage, TimeSpan.Zero)
        {
        }

        public MigrationProgress(double percentage, TimeSpan duration)
        {
            Percentage = Math.Max(0, Math.Min(1, percentage));
            Duration = duration < TimeSpan.Zero ? TimeSpan.Zero : duration;
        }

        /// <summary>
        /// Progress of the given counts: migrated, excluded and failed items all count as processed.
        /// Duration runs from the start to the finish, or to now while still running.
        /// </summary>
        internal static MigrationProgress Calculate(MigrationCondition condition, long totalItemCount, long processedItemCount)
        {
            double percentage;
            if (totalItemCount > 0)
                percentage = (double)processedItemCount / totalItemCount;
            else
                percentage = condition?.Status == MigrationStatus.Completed || condition?.Status == MigrationStatus.CompletedWithErrors ? 1 : 0;

            TimeSpan duration = TimeSpan.Zero;
            if (condition?.StartTime != null)
                duration = (condition.FinishTime ?? DateTime.Now) - condition.StartTime.Value;

            return new MigrationProgress(percentage, duration);
        }
    }
}
