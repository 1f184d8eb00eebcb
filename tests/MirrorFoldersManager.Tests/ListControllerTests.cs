/*
 * Checks StaticListController and VirtualListController against a real ListView on a shown form.
 * Three folder sets with distinct folders serve as data. Line text is compared with each set's
 * ToString unless a CreatingListViewItem handler supplies its own item.
 */
using System;
using System.Windows.Forms;
using Polenter.ListViewControllers;
using Polenter.TwinFolders;
using Xunit;

namespace Polenter.Tests
{
    public class ListControllerTests : IDisposable
    {
        // A ListView has a focused item only on a shown form
        private readonly Form form = new Form();
        private readonly ListView listView = new ListView();
        private readonly RootFolderSet a = new RootFolderSet("a1", "a2");
        private readonly RootFolderSet b = new RootFolderSet("b1", "b2");
        private readonly RootFolderSet c = new RootFolderSet("c1", "c2");

        public ListControllerTests()
        {
            form.Controls.Add(listView);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        [Fact]
        public void StaticListControllerFillsAddsUpdatesAndRemoves()
        {
            StaticListController<RootFolderSet> controller = new StaticListController<RootFolderSet>(listView);
            controller.Fill(new[] { c });
            // The second Fill replaces the first, so c appears once, at the end, after AddItem
            // appends it.
            controller.Fill(new[] { a, b });
            controller.AddItem(c);
            Assert.Equal(new[] { a, b, c }, controller.GetItems());
            Assert.Equal(b.ToString(), listView.Items[1].Text);

            b.Folder1 = "changed";
            controller.UpdateItem(b);
            Assert.Equal(b.ToString(), listView.Items[1].Text);
            // UpdateItem keeps the same object at the same index and only refreshes its line text.
            Assert.Same(b, controller.GetItem(1));

            controller.RemoveItem(a);
            Assert.Equal(new[] { b, c }, controller.GetItems());
            // After a is removed only two items remain, so index 2 is out of range and GetItem
            // gives null instead of throwing.
            Assert.Null(controller.GetItem(2));
        }

        [Fact]
        public void ItemCreatedByHandlerIsShown()
        {
            StaticListController<RootFolderSet> controller = new StaticListController<RootFolderSet>(listView);
            // The handler's item replaces the default one. Its Tag is set to the data, and GetItem
            // is expected to give back that same object.
            controller.CreatingListViewItem += (sender, e) => e.Item = new ListViewItem("own " + e.Data.Folder1) { Tag = e.Data };
            controller.Fill(new[] { a });
            Assert.Equal("own a1", listView.Items[0].Text);
            Assert.Same(a, controller.GetItem(0));
        }

        [Fact]
        public void SelectionFollowsSelectItemsAndInvertSelection()
        {
            StaticListController<RootFolderSet> controller = new StaticListController<RootFolderSet>(listView);
            int changes = 0;
            controller.SelectionChanged += (sender, e) => changes++;
            controller.MultiSelect = true;
            controller.Fill(new[] { a, b, c });

            // Items come back in list order whatever order they are passed in: c, a gives a, c.
            // GetSelectedItem is the first of them, and the focus lands on c.
            controller.SelectItems(new[] { c, a });
            Assert.Equal(new[] { a, c }, controller.GetSelectedItems());
            Assert.Same(a, controller.GetSelectedItem());
            Assert.Same(c, controller.GetFocusedItem());
            Assert.True(changes > 0);

            // SelectItems also takes indexes. Selecting index 1 drops the earlier selection and
            // leaves only b, which also takes the focus.
            controller.SelectItems(new[] { 1 });
            Assert.Equal(new[] { b }, controller.GetSelectedItems());
            Assert.Same(b, controller.GetFocusedItem());

            // Inverting {b} within {a, b, c} gives {a, c}.
            controller.InvertSelection();
            Assert.Equal(new[] { a, c }, controller.GetSelectedItems());

            // With no arguments SelectItems selects every line.
            controller.SelectItems();
            Assert.Equal(new[] { a, b, c }, controller.GetSelectedItems());

            controller.ClearSelection();
            Assert.Null(controller.GetSelectedItem());
            // With nothing selected, GetSelectedItem gives null and GetSelectedIndex gives -1.
            Assert.Equal(-1, controller.GetSelectedIndex());
        }

        [Fact]
        public void VirtualListControllerShowsTheItemsOfTheLastFill()
        {
            // The list view is switched to virtual mode before the controller is made. After two
            // Fill calls only the items of the last one are counted, shown and returned.
            listView.VirtualMode = true;
            VirtualListController<RootFolderSet> controller = new VirtualListController<RootFolderSet>(listView);
            controller.Fill(new[] { a });
            controller.Fill(new[] { b, c });

            Assert.Equal(2, controller.GetItemsCount());
            Assert.Equal(c.ToString(), listView.Items[1].Text);
            Assert.Same(c, controller.GetItem(1));
            Assert.Null(controller.GetItem(2));

            controller.SelectItems(new[] { c });
            Assert.Equal(new[] { c }, controller.GetSelectedItems());
            Assert.Same(c, controller.GetFocusedItem());
        }
    }
}
