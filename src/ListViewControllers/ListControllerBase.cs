using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Polenter.ListViewControllers
{
    /// <summary>
    /// Base for controllers that show items of type T in a ListView. Each ListViewItem carries its
    /// T in Tag, and the lookups by Tag rely on that. Selection state is cached and rebuilt only
    /// when asked for.
    /// </summary>
    public abstract class ListControllerBase<T> where T : class
    {
        private readonly ListView _listView;
        private T _selectedItem;
        private T _focusedItem;
        /// <summary>
        /// Also serves as the cache flag: null means _selectedItem and _focusedItem must be
        /// reloaded from the ListView before they are returned.
        /// </summary>
        private IList<T> _selectedItems;

        protected abstract IList<T> GetItemsCore();
        protected abstract T GetItemCore(int index);
        protected abstract IList<T> GetSelectedItemsCore();

        /// <summary>
        /// Raised when user double clicked in list
        /// </summary>
        public event EventHandler DoubleClick;

        /// <summary>
        /// Raised when user clicked in list
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// Gets the current amount of items in the list
        /// </summary>
        public int GetItemsCount()
        {
            return _listView.Items.Count;
        }

        /// <summary>
        /// Gets how many items are selected (checkbox independent)
        /// </summary>
        public int GetSelectedItemsCount()
        {
            // Reads the ListView directly rather than the cache, so the count is current even
            // while the cache is stale.
            return ListView.SelectedIndices.Count;
        }

        /// <summary>
        /// Gets the indexes of selected items.
        /// </summary>
        public ListView.SelectedIndexCollection GetSelectedIndexes()
        {
            return ListView.SelectedIndices;
        }

        /// <summary>
        /// Gets the index of selected item (or -1 if no item was selected)
        /// </summary>
        public int GetSelectedIndex()
        {
            if (ListView.SelectedIndices.Count == 0)
                return -1;

            return ListView.SelectedIndices[0];
        }


        /// <summary>
        /// Gets the focused item. The focused item is the selected item when MultiSelect
        /// is false. Not nessecery focused with the input cursor (mouse or keyboard) but selected.
        /// </summary>
        public T GetFocusedItem()
        {
            // The cache is reloaded only when stale. A focus set through FocusItem is returned as
            // is until the next selection change clears the cache.
            if (_selectedItems == null)
                refreshSelectedItems();

            return _focusedItem;
        }

        /// <summary>
        /// Can more than one listview item be selected at the same time? (Default = false)
        /// </summary>
        public bool MultiSelect
        {
            get { return _listView.MultiSelect; }
            set { _listView.MultiSelect = value; }
        }

        /// <summary>
        /// Hides the control selection when the control loses focus
        /// </summary>
        public bool HideSelection
        {
            get { return _listView.HideSelection; }
            set { _listView.HideSelection = value; }
        }

        /// <summary>
        /// Sets the selected item to null
        /// </summary>
        public void ClearSelection()
        {
            // Clearing raises SelectedIndexChanged, which drops the cache and raises
            // SelectionChanged.
            ListView.BeginUpdate();
            ListView.SelectedIndices.Clear();
            ListView.EndUpdate();
        }

        /// <summary>
        /// Gets the index of the list view item that displays the specified item.
        /// </summary>
        /// <returns>The list view index of the item that corresponds to the given item, or -1 if the item was not found.</returns>
        public int GetIndexOfItem(T item)
        {
            // Linear search that compares each Tag with Equals, so an overridden Equals on T
            // decides what matches. The first match wins.
            for (int i = 0; i < ListView.Items.Count; i++)
            {
                ListViewItem lvi = ListView.Items[i];
                T data = (T)lvi.Tag;

                if (data.Equals(item))
                    return i;
            }
            return -1;
        }

        public void FocusItem(int index)
        {
            // Any index outside 0..Count-1 clears the focus, including the -1 from a failed lookup
            // or an empty selection.
            if ((index < 0) || (index > ListView.Items.Count - 1))
            {
                ListView.FocusedItem = null;
                _focusedItem = null;
            }
            else
            {
                ListView.FocusedItem = ListView.Items[index];
                _focusedItem = (T)ListView.FocusedItem.Tag;
            }
        }

        public void FocusItem(T item)
        {
            int index = GetIndexOfItem(item);
            FocusItem(index);
        }

        /// <summary>
        /// Selects the displayed items.
        /// </summary>
        public void SelectItems(IEnumerable<T> items)
        {
            // Items that are not displayed are skipped silently. The enumeration order decides
            // which item gets the focus.
            List<int> indexes = new List<int>();
            foreach (T item in items)
            {
                int index = GetIndexOfItem(item);
                if (index > -1)
                    indexes.Add(index);
            }
            SelectItems(indexes);
        }

        /// <summary>
        /// Selects all displayed items
        /// </summary>
        public void SelectItems()
        {
            List<int> indexes = new List<int>();
            for (int i = 0; i < ListView.Items.Count; i++)
            {
                indexes.Add(i);
            }
            SelectItems(indexes);
        }

        /// <summary>
        /// Selects the displayed items.
        /// </summary>
        public void SelectItems(IEnumerable<int> indexes)
        {
            // Replaces the selection rather than extending it.
            ClearSelection();
            ListView.BeginUpdate();
            try
            {
                int firstIndex = -1;
                foreach (int selectedIndex in indexes)
                {
                    // The first index in enumeration order gets the focus, not the lowest one. An
                    // empty sequence leaves -1 and so clears the focus.
                    if (firstIndex == -1)
                        firstIndex = selectedIndex;
                    ListView.SelectedIndices.Add(selectedIndex);
                }
                FocusItem(firstIndex);
            }
            finally
            {
                // Redrawing resumes even if adding an index throws.
                ListView.EndUpdate();
            }

        }


        /// <summary>
        /// Occurs when the selected items has been changed
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Clears the ListView
        /// </summary>
        public void Clear()
        {
            ClearList();
        }

        /// <summary>
        /// Begins the update.
        /// </summary>
        public void BeginUpdate()
        {
            ListView.BeginUpdate();
        }

        /// <summary>
        /// Ends the update.
        /// </summary>
        public void EndUpdate()
        {
            ListView.EndUpdate();
        }

    

        #region private methods
        protected ListView ListView
        {
            get { return _listView; }
        }

        /// <summary>
        /// The ListView now holds references to this controller through these handlers for as long
        /// as the subscriptions last.
        /// </summary>
        protected ListControllerBase(ListView listView)
        {
            _listView = listView;
            _listView.SelectedIndexChanged += ListViewSelectedIndexChanged;
            _listView.DoubleClick += ListViewDoubleClick;
            _listView.Click += ListView_Click;
        }

        void ListView_Click(object sender, EventArgs e)
        {
            OnClick();
        }

        /// <summary>
        /// Raises the <see cref="E:Click"/> event.
        /// </summary>
        protected virtual void OnClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }


        private void ListViewDoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick();
        }

        /// <summary>
        /// Raises the <see cref="E:DoubleClick"/> event.
        /// </summary>
        protected virtual void OnDoubleClick()
        {
            if (DoubleClick != null)
                DoubleClick(this, EventArgs.Empty);
        }
        /// <summary>
        /// Gets all list items. In case of virtual list view the List generates the items on the fly - indepent
        /// from the values of virtual list view.
        /// In other words not only the visible items are being returned.
        /// </summary>
        public IList<T> GetItems()
        {
            return GetItemsCore();
        }

        /// <summary>
        /// Gets the item at the specified index. In case of virtual
        /// list view it generates the item on the fly, independent from
        /// the value of virtual list view.
        /// </summary>
        public T GetItem(int index)
        {
            // Negative indexes return null without asking the derived class. The upper bound is
            // left to GetItemCore.
            if (index < 0)
                return null;
            return GetItemCore(index);
        }

        /// <summary>
        /// Occurs just before a the ListViewItem is created by the Controller. 
        /// You have the option of creating your own ListViewItem.
        /// </summary>
        public event ListItemWrapperEventHandler<T> CreatingListViewItem;

        /// <summary>
        /// Gets the selected the item. If no item is selected it returns null.
        /// </summary>
        public T GetSelectedItem()
        {
            if (_selectedItems == null)
                refreshSelectedItems();
            return _selectedItem;
        }

        /// <summary>
        /// Gets all selected items (checkbox independend). If nothing is selected it returns
        /// an empty list. Multiselect is possible.
        /// </summary>
        public IList<T> GetSelectedItems()
        {
            if (_selectedItems == null)
                refreshSelectedItems();
            return _selectedItems;
        }

        protected T SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }

        protected T FocusedItem
        {
            get { return _focusedItem; }
            set { _focusedItem = value; }
        }

        protected IList<T> SelectedItems
        {
            get { return _selectedItems; }
        }

        /// <summary>
        /// Clears the ListView, but does not send events
        /// </summary>
        protected void ClearList()
        {
            _listView.BeginUpdate();
            // In virtual mode the items are not held in Items, so only VirtualListSize needs
            // resetting.
            if (!_listView.VirtualMode)
                _listView.Items.Clear();
            _listView.EndUpdate();

            _listView.VirtualListSize = 0;
            // Resetting all three makes the next getter reload the selection from the ListView.
            _selectedItems = null;
            _selectedItem = null;
            _focusedItem = null;
        }

        /// <summary>
        /// Creates the item and raises <see cref="E:CreatingListViewItem"/> event.
        /// </summary>
        protected void OnCreatingListViewItem(ListItemWrapper<T> wrapper)
        {
            // A handler may supply its own item in e.Item, which is used as is; its Tag must hold
            // the data for the lookups by Tag to work. The default item uses Data.ToString() for
            // text and tooltip.
            ListItemWrapperEventArgs<T> e = new ListItemWrapperEventArgs<T>(wrapper.Data);

            ListItemWrapperEventHandler<T> handler = CreatingListViewItem;
            if (handler != null)
                handler(this, e);

            if (e.Item != null)
            {
                wrapper.Item = e.Item; // the item might have been replaced so put the new item into wrapper
            }
            else
            {
                // User has not created an item so let's create a standard item
                wrapper.Item = new ListViewItem(wrapper.Data.ToString());
                wrapper.Item.Tag = wrapper.Data;
                wrapper.Item.ToolTipText = wrapper.Item.Text;
            }
        }

        /// <summary>
        /// Only invalidates. The reload waits for the next getter, so a bulk selection that raises
        /// many change events costs one reload.
        /// </summary>
        private void ListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            // remove the optimization objects
            _selectedItems = null;
            onSelectionChanged();
        }

        /// <summary>
        /// Raises the SelectionChanged event
        /// </summary>
        private void onSelectionChanged()
        {
            EventHandler ev = SelectionChanged;
            if (ev != null)
            {
                ev(this, EventArgs.Empty);
            }
        }



        /// <summary>
        /// GetSelectedItemsCore must not return null, since Count is read. The first entry becomes
        /// the selected item; an empty list gives null.
        /// </summary>
        private void refreshSelectedItems()
        {
            _selectedItems = GetSelectedItemsCore();

            if (_selectedItems.Count > 0)
                _selectedItem = _selectedItems[0];
            else
                _selectedItem = null;

            // The focused item comes from the ListView's own focus, not from the selection.
            ListViewItem itemFocused = ListView.FocusedItem;
            if (itemFocused != null)
                _focusedItem = (T)itemFocused.Tag;
            else
                _focusedItem = null;
        }

        #endregion
    }
}
