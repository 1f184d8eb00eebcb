using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Polenter.ListViewControllers
{
    /// <summary>
    /// Controls a default .NET ListView.
    /// </summary>
    public class StaticListController<T> : ListControllerBase<T> where T : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaticListController"/> class.
        /// </summary>
        /// <param name="listView">staic (default) list view</param>
        public StaticListController(ListView listView)
            : base(listView)
        {
            // Turn off virtual mode to be sure
            ListView.VirtualMode = false;
        }

        /// <summary>
        /// Gets all list items.
        /// </summary>
        protected override IList<T> GetItemsCore()
        {
            List<T> result = new List<T>();
            foreach (ListViewItem lvi in ListView.Items)
            {
                // Assumes every item's Tag holds a T; a Tag of another type makes this cast throw,
                // and a null Tag adds null.
                T data = (T)lvi.Tag;
                result.Add(data);
            }

            return result;
        }

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        protected override T GetItemCore(int index)
        {
            // Only indexes past the end yield null; a negative index still reaches the collection
            // indexer.
            if (index >= ListView.Items.Count)
                return null;

            return (T)ListView.Items[index].Tag;
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        public void AddItem(T item)
        {
            ListItemWrapper<T> wrapper = new ListItemWrapper<T>();
            wrapper.Data = item;
            // A handler must set wrapper.Item here, since that ListViewItem is what gets added to
            // the list.
            OnCreatingListViewItem(wrapper);
            ListView.Items.Add(wrapper.Item);
        }

        /// <summary>
        /// Adds the items.
        /// </summary>
        public void AddItems(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                // Each item is added separately without BeginUpdate; Fill batches the redraw
                // instead.
                AddItem(item);
            }
        }

        /// <summary>
        /// Renew the list item.
        /// </summary>
        public void UpdateItem(T item)
        {
            int index = GetIndexOfItem(item);
            // A negative index means the item was not found, and then nothing is updated.
            if (index > -1)
                UpdateItemAt(index, item);
        }

        /// <summary>
        /// Updates the item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        public void UpdateItemAt(int index, T item)
        {
            ListItemWrapper<T> wrapper = new ListItemWrapper<T>();
            wrapper.Data = item;
            OnCreatingListViewItem(wrapper);
            ListView.Items[index] = wrapper.Item;
        }

        /// <summary>
        /// Removes the list item.
        /// </summary>
        public void RemoveItem(T item)
        {
            int index = GetIndexOfItem(item);
            if (index > -1)
                RemoveItemAt(index);
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemoveItemAt(int index)
        {
            T data = GetItem(index);

            // When GetItem returns null, for an index past the end or a null Tag, nothing is
            // removed.
            if (data != null)
            {
                // Reference comparison, since T is a class; clearing first keeps FocusedItem from
                // pointing at data no longer in the list.
                if (FocusedItem == data)
                {
                    FocusedItem = null;
                }
                ListView.Items.RemoveAt(index);
            }

        }

        /// <summary>
        /// Fills the list with the given items.
        /// </summary>
        public void Fill(IList<T> items)
        {
            ClearList();

            // The finally block guarantees EndUpdate even if an event handler throws, so drawing
            // is never left suspended.
            ListView.BeginUpdate();
            try
            {
                foreach (T item in items)
                {
                    AddItem(item);
                }
            }
            finally
            {
                ListView.EndUpdate();
            }

        }

        /// <summary>
        /// Selects the items which were not selected and vice versa.
        /// </summary>
        public void InvertSelection()
        {
            ListView.BeginUpdate();
            try
            {
                foreach (ListViewItem lvi in ListView.Items)
                {
                    lvi.Selected = !lvi.Selected;
                }
            }
            finally
            {
                ListView.EndUpdate();
            }

        }

        protected override IList<T> GetSelectedItemsCore()
        {
            List<T> selectedItems = new List<T>();

            foreach (ListViewItem lvi in ListView.SelectedItems)
            {
                T data = (T)lvi.Tag;
                selectedItems.Add(data);
            }
            return selectedItems;
        }
    }
}
