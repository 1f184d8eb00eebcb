/*
 * Shows the saved folder sets in a list view and lets the user add, edit and remove them through
 * EditFolderSetForm dialogs. The constructor restores the window bounds from Settings, loads the
 * RootFolderSetCollection from a file under application data through SerializationTools, and hands
 * it to a StaticListController, which from then on holds the list. Add, Edit (button or
 * double-click) and Remove change only that controller's items and the objects in it. The file is
 * written only in onFormClosed, which saves the controller's items back to the same path and
 * stores the window bounds.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Polenter.ListViewControllers;
using Polenter.SoaTools;
using Polenter.TwinFolders.Editing;
using Polenter.TwinFolders.Properties;

namespace Polenter.TwinFolders
{
    /// <summary>
    /// The main window: lists the folder sets and lets the user add, edit and remove them.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        private ListView listFolderSets;
        private ColumnHeader columnFolderSet;
        private Button buttonAdd;
        private Button buttonEdit;
        private Button buttonRemove;
        /// <summary>
        /// Owns the folder sets once they are loaded; onFormClosed reads its items back for saving,
        /// so the form keeps no other list of them.
        /// </summary>
        private readonly StaticListController<RootFolderSet> folderSetController;
        private readonly string folderSetsFilename;

        private void InitializeComponent()
        {
            this.listFolderSets = new ListView();
            this.columnFolderSet = new ColumnHeader();
            this.buttonAdd = new Button();
            this.buttonEdit = new Button();
            this.buttonRemove = new Button();
            this.SuspendLayout();
            // 
            // listFolderSets
            // 
            this.listFolderSets.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listFolderSets.Columns.Add(this.columnFolderSet);
            this.listFolderSets.FullRowSelect = true;
            this.listFolderSets.HideSelection = false;
            this.listFolderSets.Location = new Point(12, 12);
            this.listFolderSets.MultiSelect = false;
            this.listFolderSets.Name = "listFolderSets";
            this.listFolderSets.Size = new Size(516, 282);
            this.listFolderSets.View = View.Details;
            // 
            // columnFolderSet
            // 
            this.columnFolderSet.Text = "Folder set";
            this.columnFolderSet.Width = 500;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonAdd.Location = new Point(534, 12);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(75, 23);
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new EventHandler(this.onAddClick);
            // 
            // buttonEdit
            // 
            this.buttonEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonEdit.Location = new Point(534, 41);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new Size(75, 23);
            this.buttonEdit.Text = "Edit";
            this.buttonEdit.Click += new EventHandler(this.onEditClick);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonRemove.Location = new Point(534, 70);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(75, 23);
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.Click += new EventHandler(this.onRemoveClick);
            // 
            // MainForm
            // 
            this.ClientSize = new Size(621, 306);
            this.Controls.Add(this.listFolderSets);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonRemove);
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Mirror Folders Manager";
            this.ResumeLayout(false);
        }

        #region Initialization

        public MainForm()
        {
            InitializeComponent();

            // StartPosition is Manual, so Windows Forms keeps these stored bounds instead of
            // placing the window itself.
            this.Location = Settings.Default.MainFormLocation;
            this.Size = Settings.Default.MainFormSize;

            // Load the folder sets
            folderSetsFilename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "MirrorFoldersManager", "RootFolderSets.bin");
            // Load gives null when the file does not exist yet, as on a first start, so an empty
            // collection is used then.
            RootFolderSetCollection folderSets = SerializationTools.Load<RootFolderSetCollection>(folderSetsFilename) ?? new RootFolderSetCollection();

            folderSetController = new StaticListController<RootFolderSet>(listFolderSets);
            folderSetController.Fill(folderSets);
            folderSetController.DoubleClick += onEditClick;

            this.FormClosed += onFormClosed;
        }

        #endregion

        #region Form event handlers

        /// <summary>
        /// Lets the user edit the folder set in EditFolderSetForm.
        /// </summary>
        /// <returns>true if the user closed the form with OK.</returns>
        private bool EditFolderSet(RootFolderSet folderSet)
        {
            // The dialog edits the given object itself: on OK the container writes the checked
            // folders into it. That is why callers only add the new object or refresh its line
            // afterwards.
            using (EditFolderSetForm form = new EditFolderSetForm(new EditingContainerForRootFolderSet(folderSet)))
            {
                return form.ShowDialog(this) == DialogResult.OK;
            }
        }

        private void onAddClick(object sender, System.EventArgs e)
        {
            RootFolderSet folderSet = new RootFolderSet();
            // A cancelled dialog leaves the new set unused, so nothing is added to the list.
            if (EditFolderSet(folderSet))
            {
                folderSetController.AddItem(folderSet);
            }
        }

        private void onEditClick(object sender, System.EventArgs e)
        {
            RootFolderSet folderSet = folderSetController.GetSelectedItem();
            // GetSelectedItem gives null when no line is selected, so Edit then opens no dialog.
            if (folderSet != null && EditFolderSet(folderSet))
            {
                folderSetController.UpdateItem(folderSet);
            }
        }

        private void onRemoveClick(object sender, System.EventArgs e)
        {
            RootFolderSet folderSet = folderSetController.GetSelectedItem();
            if (folderSet != null)
            {
                folderSetController.RemoveItem(folderSet);
            }
        }

        /// <summary>
        /// Saves the folder sets and the window's location and size.
        /// </summary>
        private void onFormClosed(object sender, FormClosedEventArgs e)
        {
            // The whole list is written on every close. An emptied list is saved as an empty
            // collection and loads back empty.
            SerializationTools.Save(new RootFolderSetCollection(folderSetController.GetItems()), folderSetsFilename);

            Settings.Default.MainFormLocation = this.Location;
            Settings.Default.MainFormSize = this.Size;
            Settings.Default.Save();
        }

        #endregion
    }
}
