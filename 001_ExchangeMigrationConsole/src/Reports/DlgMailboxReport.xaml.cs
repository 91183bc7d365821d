/*
 * Code-behind for a mailbox report window that pairs a tree of mailboxes with a list of reasons.
 * Once content is rendered, the first tree node is selected. Selecting a node searches its visual
 * subtree for four named radio buttons, and when Failures, Total and Migrated are all unchecked it
 * checks Exclusions, runs its command and selects the first list row. The expand and collapse
 * handlers walk the tree recursively, forcing layout so child containers exist. Header clicks sort
 * the reason list and flip the direction when the same header is clicked again, and each handler
 * reports exceptions in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C2ExchangeMigration.Common;

namespace ExchangeMigration.Console.Reports
{
    /// <summary>
    /// Interaction logic for DlgMailboxReport.xaml
    /// </summary>
    public partial class DlgMailboxReport : Window
    {
        /// <summary>
        /// Remembers the last sorted header and direction, so a repeated click on the same header
        /// can toggle the order.
        /// </summary>
        private GridViewColumnHeader m_lastHeaderClicked = null;
        private ListSortDirection m_lastDirection = ListSortDirection.Ascending;

        public DlgMailboxReport()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs once the window's native handle exists, which the native style calls need.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            C2ExchangeMigration.Native.Interop.WindowStyle.HideWindowIcon(this);
            C2ExchangeMigration.Native.Interop.WindowStyle.DisableMinimizeButton(this);
        }

        /// <summary>
        /// Selection waits until content is rendered because ContainerFromIndex returns null until
        /// the item containers have been generated.
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            SelectFirstTreeViewNode();
        }

        private void SelectFirstTreeViewNode()
        {
            TreeViewItem root = FindTreeViewVisualParent(m_wndTreeViewMailbox.ItemContainerGenerator.ContainerFromIndex(0));
            if (root == null)
            {
                return;
            }
            root.IsSelected = true;
        }

        private void OnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The checked radio button sits inside a tree item, so the handler walks up to
                // that item and focuses it. Marking the event handled stops it bubbling further.
                TreeViewItem parent = FindTreeViewVisualParent(e.OriginalSource as DependencyObject);
                if (parent != null)
                {
                    parent.Focus();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        /// <summary>
        /// Returns the source itself if it is already a TreeViewItem. Returns null when the source
        /// is null or no ancestor is a TreeViewItem.
        /// </summary>
        private TreeViewItem FindTreeViewVisualParent(DependencyObject source)
        {
            while (source != null && !(source is TreeViewItem))
            {
                source = System.Windows.Media.VisualTreeHelper.GetParent(source);
            }

            return source as TreeViewItem;
        }

        private void OnExpandAllClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                ExpandAllNodes(m_wndTreeViewMailbox.Items, m_wndTreeViewMailbox.ItemContainerGenerator);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void OnCollapsAllClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                ExpandAllNodes(m_wndTreeViewMailbox.Items, m_wndTreeViewMailbox.ItemContainerGenerator, false);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void ExpandAllNodes(ItemCollection items, ItemContainerGenerator generator, Boolean bAction = true)
        {
            foreach (object i in items)
            {
                TreeViewItem item = FindTreeViewVisualParent(generator.ContainerFromIndex(items.IndexOf(i)));
                if (item == null)
                {
                    // The method returns rather than skipping, so the first item without a
                    // generated container ends the walk of the rest of that level.
                    return;
                }
                // A child's container is generated only after its parent expands and layout runs,
                // which is why this is set and layout is updated before recursing.
                item.IsExpanded = bAction;
                item.UpdateLayout();
                ExpandAllNodes(item.Items, item.ItemContainerGenerator, bAction);
            }
        }

        private void OnListViewReasonColumnHeaderClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

                // Only headers of columns with a display binding are sortable. The padding header
                // beyond the last column and an empty list are ignored.
                if (headerClicked != null && headerClicked.Column != null && headerClicked.Column.DisplayMemberBinding != null && m_wndListViewReason.ItemsSource != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    // A different header starts ascending. The same header flips the direction, so
                    // clicks go ascending, descending, ascending.
                    if (headerClicked != m_lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (m_lastDirection == ListSortDirection.Ascending)
                        {
                            direction = System.ComponentModel.ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = System.ComponentModel.ListSortDirection.Ascending;
                        }
                    }

                    Binding b = headerClicked.Column.DisplayMemberBinding as Binding;
                    // The sort key is the binding's property path. For example, a column bound to
                    // "Name" sorts the view by the Name property.
                    String sortBy = b.Path.Path;

                    Sort(sortBy, direction);

                    // The sort state is saved only after Sort returns, so a thrown exception
                    // leaves the previous header and direction in place.
                    m_lastHeaderClicked = headerClicked;
                    m_lastDirection = direction;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(m_wndListViewReason.ItemsSource);
            if (dataView == null)
            {
                return;
            }
            // Clearing first keeps exactly one sort key, so the newly clicked column replaces the
            // previous one instead of adding to it.
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }
        /// <summary>
        /// Get reasons list depend on selected control
        /// </summary>
        private void OnTreeViewMailboxSelected(object sender, RoutedEventArgs e)
        {
            try
            {
                m_wndTreeViewMailbox.Tag = e.OriginalSource;

                TreeViewItem parent = e.OriginalSource as TreeViewItem;
                // The buttons are found by Name inside the selected item's own subtree. A node
                // that lacks any of the four is left unchanged.
                RadioButton rbFailures = FindControlInTreeView(parent, x => x is RadioButton && (x as RadioButton).Name == "Failures") as RadioButton;
                RadioButton rbExlusions = FindControlInTreeView(parent, x => x is RadioButton && (x as RadioButton).Name == "Exclusions") as RadioButton;
                RadioButton rbMigrated = FindControlInTreeView(parent, x => x is RadioButton && (x as RadioButton).Name == "Migrated") as RadioButton;
                RadioButton rbTotal = FindControlInTreeView(parent, x => x is RadioButton && (x as RadioButton).Name == "Total") as RadioButton;

                if (rbExlusions != null && rbFailures != null && rbTotal != null && rbMigrated != null)
                {
                    // Comparing a nullable IsChecked with false is true only for an explicit
                    // false. An indeterminate (null) button therefore prevents the default choice.
                    if (rbFailures.IsChecked == false && rbTotal.IsChecked == false && rbMigrated.IsChecked == false)
                    {
                        rbExlusions.IsChecked = true;
                        // Setting IsChecked in code does not run the button's Command, so it is
                        // executed here with a null parameter before the first list row is
                        // selected.
                        rbExlusions.Command.Execute(null);
                        m_wndListViewReason.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name);
            }
        }

        /// <summary>
        /// Yields the direct visual children of the parent, or nothing when it has none.
        /// </summary>
        private IEnumerable<DependencyObject> GetChildren(DependencyObject parent)
        {
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            if (childrenCount > 0)
            {
                for (var i = 0; i < childrenCount; i++)
                {
                    yield return VisualTreeHelper.GetChild(parent, i);
                }
            }
            else
            {
                yield break;
            }
        }

        private DependencyObject FindControlInTreeView(DependencyObject parent, Predicate<DependencyObject> predicate)
        {
            // Searches breadth-first. Each pass tests one depth level, and SelectMany builds the
            // next level from it. The parent itself is never tested, and the search ends with null
            // once a level is empty.
            for (var children = GetChildren(parent); children.Any(); children = children.SelectMany(x => GetChildren(x)))
            {
                foreach (var child in children) if (predicate(child)) return child;
            }
            return null;
        }

    }
}
