using System.Collections.Generic;
using System.Linq;

namespace C2ExchangeMigration.Common.Alerts
{
    /// <summary>
    /// Holds back alerts of type T until a batch has at least the minimum number of them; all other
    /// alerts pass unchanged.
    /// </summary>
    public class AlertsOccurenceRestrictor<T> where T : MigrationAlert
    {
        private readonly int m_nMinimumCount;

        /// <summary>
        /// A minimum of 0 or 1 lets every alert through.
        /// </summary>
        public AlertsOccurenceRestrictor(int nMinimumCount)
        {
            m_nMinimumCount = nMinimumCount;
        }

        /// <summary>
        /// The alerts in their order, without the T alerts when there are fewer than the minimum.
        /// </summary>
        public IEnumerable<MigrationAlert> Restrict(IEnumerable<MigrationAlert> alerts)
        {
            List<MigrationAlert> list = alerts.ToList();
            if (list.OfType<T>().Count() >= m_nMinimumCount)
                return list;
            return list.Where(alert => !(alert is T));
        }
    }
}
