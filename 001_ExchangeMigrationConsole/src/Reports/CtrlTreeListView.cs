using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;

namespace ExchangeMigration.Console.Reports
{
    /// <summary>
    /// TreeView whose rows share GridView columns. Every container it generates is a
    /// CtrlTreeListViewItem, so nested rows can report their Level.
    /// </summary>
    public class CtrlTreeListView : TreeView, INotifyPropertyChanged
    {
        private GridViewColumnCollection m_columns;

        public event PropertyChangedEventHandler PropertyChanged;

        public CtrlTreeListView()
        {
            SelectedItemChanged += OnSelectedItemChange;
        }
        
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CtrlTreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CtrlTreeListViewItem;
        }

        /// <summary>
        /// Created on first access, so columns can be added in XAML without assigning the
        /// collection.
        /// </summary>
        public GridViewColumnCollection Columns
        {
            get
            {
                if (m_columns == null)
                    m_columns = new GridViewColumnCollection();
                return m_columns;
            }
        }

        /// <summary>
        /// Registered as "SelectedMigrationItem" so bindings can use that name. It mirrors
        /// TreeView.SelectedItem, which is read-only.
        /// </summary>
        public static readonly DependencyProperty SelectedItem_Property =
          DependencyProperty.Register("SelectedMigrationItem", typeof(object), typeof(CtrlTreeListView),
          new PropertyMetadata(null));

        private void OnSelectedItemChange(object sender, RoutedPropertyChangedEventArgs<object> args)
        {
            SelectedMigrationItem = SelectedItem;
        }

        public object SelectedMigrationItem {
            get { return GetValue(SelectedItem_Property); }
            set {
                SetValue(SelectedItem_Property, value);
                // Only sets made through this property raise PropertyChanged. A SetValue from a
                // binding bypasses the setter.
                NotifyPropertyChanged("SelectedMigrationItem");
            }
        }
        
        private void NotifyPropertyChanged(string strPropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }

}
