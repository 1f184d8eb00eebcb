using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Polenter.ListViewControllers
{
    /// <summary>
    /// Takes control of a virtual ListView. Use this class to populate your virtual list view.
    /// </summary>
    public class VirtualListController<T> : ListControllerBase<T> where T : class
    {
        private IList<T> _items;

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualListController"/> class.
        /// </summary>
        /// <param name="listView">the virtual list view</param>
        public VirtualListController(ListView listView)
            : base(listView)
        {
            // Unlike StaticListController, this constructor does not set VirtualMode itself.
            ListView.RetrieveVirtualItem += ListViewRetrieveVirtualItem;
        }

        /// <summary>
        /// Fills the specified virtual list view with items
        /// </summary>
        public void Fill(IList<T> items)
        {
            ClearList();

            // Keeps the caller's list rather than a copy; VirtualListSize is taken from its count
            // only here.
            _items = items;
            ListView.VirtualListSize = _items.Count;
        }

        private void ListViewRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Items are built on demand, so this runs again each time the view asks for an index.
            var data = _items[e.ItemIndex];
            var wrapper = new ListItemWrapper<T> { Data = data };
            OnCreatingListViewItem(wrapper);
            e.Item = wrapper.Item;
        }

        /// <summary>
        /// Gets all list items.
        /// </summary>
        protected override IList<T> GetItemsCore()
        {
            // Before Fill this returns a new empty list instead of null.
            if (_items == null)
                _items = new List<T>();
            return _items;
        }

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        protected override T GetItemCore(int index)
        {
            if (_items == null)
                return null;
            if (index >= _items.Count)
                return null;

            return _items[index];
        }

        /// <summary>
        /// Gets all selected items.
        /// </summary>
        protected override IList<T> GetSelectedItemsCore()
        {
            List<T> selectedItems = new List<T>();

            foreach (int index in ListView.SelectedIndices)
            {
                // SelectedIndices match positions in _items because VirtualListSize was set to its
                // count.
                selectedItems.Add(_items[index]);
            }

            return selectedItems;
        }
    }
}
