using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ExchangeMigration.Console.Reports
{
    public class CtrlTreeListViewItem : TreeViewItem
    {
        /// <summary>
        /// -1 means the level has not been computed yet.
        /// </summary>
        private int m_level = -1;
        public int Level
        {
            get
            {
                if (m_level != -1)
                    return m_level;

                // Root rows are level 0 and each child is its parent's level plus one. The value
                // is cached after the first read.
                CtrlTreeListViewItem parent =
                    ItemsControlFromItemContainer(this) as CtrlTreeListViewItem;

                m_level = (parent != null) ? parent.Level + 1 : 0;

                return m_level;
            }
        }

        /// <summary>
        /// Children get the same container type, so the Level chain continues at every depth.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CtrlTreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CtrlTreeListViewItem;
        }
    }
}
