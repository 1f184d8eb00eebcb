using System.Windows.Forms;

namespace Polenter.ListViewControllers
{
    /// <summary>
    /// Usefull wrapper which connects the Data with the ListViewItem representation.
    /// The display and tag of ListViewItem refers to attributes in Data.
    /// </summary>
    public class ListItemWrapper<T>
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        public T Data { get; set; }
        /// <summary>
        /// The ListViewItem representation of Data.
        /// </summary>
        public ListViewItem Item { get; set; }
    }
}
