/*
 * Extends ListBox with a bindable BindableSelectedItems property that mirrors the read-only
 * SelectedItems in both directions. When the user changes the selection, OnSelectionChanged writes
 * the live selection into the property. When a binding sets the property, the change callback
 * applies it as the selection. Each direction compares both sides first and writes only when they
 * differ, so the two handlers do not keep triggering each other.
 */
using System.Linq;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Controls;

namespace ExchangeMigration.Console
{
    #region CtrlBindableSelectedList

    /// <summary>
    /// CtrlBindableSelectedList
    /// </summary>
	/// <remarks>
	/// Allow second way Binding with Selected Items
	/// </remarks>
    public class CtrlBindableSelectedList : ListBox
    {
        #region Dependency properties

        /// <summary>
        /// Selected items property registration
        /// </summary>
        public static readonly DependencyProperty BindableSelectedItemsProperty = DependencyProperty.Register("BindableSelectedItems",
   		    typeof(IList), typeof(CtrlBindableSelectedList), new FrameworkPropertyMetadata(new List<object>(),
		    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnBindableSelectedItemsChanged)));

        #endregion

        #region Getter/setter BindableSelectedItems

        /// <summary>
        /// Get/sets BindableSelectedItems
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public IList BindableSelectedItems
        {
            get { return (IList)GetValue(BindableSelectedItemsProperty); }
            // Writing here fires OnBindableSelectedItemsChanged, and because the property binds
            // two-way by default, it also updates the bound source.
            set { SetValue(BindableSelectedItemsProperty, value); }
        }

        #endregion

		/// <summary>
		/// ctor
		/// </summary>
		public CtrlBindableSelectedList()
		{
		}

		#region Event handlers

		#region - OnSelectionChanged
		
		/// <summary>
		/// OnSelectionChanged
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			var oSourceCollection = this.SelectedItems as ObservableCollection<object>;
			// Copies the bound IList into a List<object> so the comparison works on a snapshot.
			var oDestCollection = this.BindableSelectedItems.Cast<object>().ToList();

			// Except finds items that are selected but missing from the bound list, and the count
			// test catches the reverse. Example: selection {A}, bound {A,B}: Except is empty, but
			// 1 != 2, so the property is updated.
			if (oSourceCollection.Except(oDestCollection).ToList().Any() || oSourceCollection.Count != oDestCollection.Count)
			{
				// Assigns the control's own selection collection, so the callback that follows
				// finds both sides equal and does nothing.
				BindableSelectedItems = SelectedItems;
			}

			// Runs after the sync, so SelectionChanged listeners already see the updated property.
			base.OnSelectionChanged(e);
		}
		#endregion

		#region - OnBindableSelectedItemsChanged
		
		/// <summary>
		/// BindableSelectedItems property changed
		/// </summary>
		/// <param name="oSender"></param>
		/// <param name="oArgs"></param>
		private static void OnBindableSelectedItemsChanged(DependencyObject oSender,DependencyPropertyChangedEventArgs oArgs)
		{
			var oSelectedListBox = (CtrlBindableSelectedList) oSender;
			var oSourceCollection = oSelectedListBox.SelectedItems as ObservableCollection<object>;
			var oDestCollection = oSelectedListBox.BindableSelectedItems.Cast<object>().ToList();

			// The check from OnSelectionChanged, reversed: bound items that are not selected, or a
			// count mismatch, trigger an update.
			if (oDestCollection.Except(oSourceCollection).ToList().Any() || oSourceCollection.Count != oDestCollection.Count)
			{
				// Replaces the whole selection in one step; the resulting OnSelectionChanged then
				// finds both sides equal and writes nothing back.
				oSelectedListBox.SetSelectedItems(oDestCollection);
				oSelectedListBox.Focus();
			}
		}
		#endregion
		#endregion
    }
    #endregion
}
