using System;
using System.Windows.Forms;

namespace Polenter.ListViewControllers
{
    /// <summary>
    /// Represents the method that will handle the CreatingListViewItem event of a ListControllerBase.
    /// </summary>
    public delegate void ListItemWrapperEventHandler<T>(object sender, ListItemWrapperEventArgs<T> e);

    /// <summary>
    /// The argument of the event that is fired, when a ListViewItem is gonna be created
    /// </summary>
    [Serializable()]
    public class ListItemWrapperEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Left null until something assigns it; the constructor only sets Data.
        /// </summary>
        private ListViewItem _item;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListItemWrapperEventArgs"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public ListItemWrapperEventArgs(T data)
        {
            // Item is not set here and stays null until a handler assigns the ListViewItem that
            // represents Data.
            Data = data;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        public T Data { get; set; }
        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        public ListViewItem Item
        {
            get { return _item; }
            set { _item = value; }
        }
    }
}
