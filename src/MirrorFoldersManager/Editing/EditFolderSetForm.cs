/*
 * Holds a dialog for editing a pair of folder paths and a move-instead-of-copy flag. The
 * constructor copies the container's RootFolderSet into the controls. Clicking OK sets
 * DialogResult, and the FormClosing handler then builds a fresh RootFolderSet from the controls
 * and asks the container's AllowExit. If AllowExit rejects it, the close is cancelled and
 * DialogResult is reset. The browse buttons fill a path from a folder picker, and the link labels
 * pass the typed path to ProcessStarter. Closing with Cancel skips the check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Polenter.TwinFolders.Tools;

namespace Polenter.TwinFolders.Editing
{
    public class EditFolderSetForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private TextBox tbPathLeft;
        private TextBox tbPathRight;
        private CheckBox cbMove;
        private Button buttonOk;
        private Button buttonCancel;
        private ErrorProvider errorProvider;
        private Button buttonBrowseLeft;
        private Button buttonBrowseRight;
        private LinkLabel linkLeft;
        private LinkLabel linkRight;
        /// <summary>
        /// Supplies the initial folder set and decides through AllowExit whether an OK close may go
        /// ahead; it is assigned once, in the constructor.
        /// </summary>
        private readonly EditingContainerForRootFolderSet editingContainer;

        protected override void Dispose(bool disposing)
        {
            // components owns the ErrorProvider created in InitializeComponent, so disposing it
            // releases that provider together with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.linkLeft = new LinkLabel();
            this.tbPathLeft = new TextBox();
            this.buttonBrowseLeft = new Button();
            this.linkRight = new LinkLabel();
            this.tbPathRight = new TextBox();
            this.buttonBrowseRight = new Button();
            this.cbMove = new CheckBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.errorProvider = new ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // linkLeft
            // 
            this.linkLeft.AutoSize = true;
            this.linkLeft.Location = new Point(12, 15);
            this.linkLeft.Name = "linkLeft";
            this.linkLeft.Text = "Left folder";
            // 
            // tbPathLeft
            // 
            this.tbPathLeft.Location = new Point(100, 12);
            this.tbPathLeft.Name = "tbPathLeft";
            this.tbPathLeft.Size = new Size(300, 20);
            this.tbPathLeft.TextChanged += new EventHandler(this.onChangePathLeft);
            // 
            // buttonBrowseLeft
            // 
            this.buttonBrowseLeft.Location = new Point(406, 10);
            this.buttonBrowseLeft.Name = "buttonBrowseLeft";
            this.buttonBrowseLeft.Size = new Size(30, 23);
            this.buttonBrowseLeft.Text = "...";
            this.buttonBrowseLeft.Click += new EventHandler(this.onBrowseLeft);
            // 
            // linkRight
            // 
            this.linkRight.AutoSize = true;
            this.linkRight.Location = new Point(12, 44);
            this.linkRight.Name = "linkRight";
            this.linkRight.Text = "Right folder";
            // 
            // tbPathRight
            // 
            this.tbPathRight.Location = new Point(100, 41);
            this.tbPathRight.Name = "tbPathRight";
            this.tbPathRight.Size = new Size(300, 20);
            this.tbPathRight.TextChanged += new EventHandler(this.onChangePathRight);
            // 
            // buttonBrowseRight
            // 
            this.buttonBrowseRight.Location = new Point(406, 39);
            this.buttonBrowseRight.Name = "buttonBrowseRight";
            this.buttonBrowseRight.Size = new Size(30, 23);
            this.buttonBrowseRight.Text = "...";
            this.buttonBrowseRight.Click += new EventHandler(this.onBrowseRight);
            // 
            // cbMove
            // 
            this.cbMove.AutoSize = true;
            this.cbMove.Location = new Point(100, 70);
            this.cbMove.Name = "cbMove";
            this.cbMove.Text = "Move instead of copy";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new Point(280, 100);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.onOkClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(361, 100);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.onCancelClick);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // EditFolderSetForm
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(448, 135);
            this.Controls.Add(this.linkLeft);
            this.Controls.Add(this.tbPathLeft);
            this.Controls.Add(this.buttonBrowseLeft);
            this.Controls.Add(this.linkRight);
            this.Controls.Add(this.tbPathRight);
            this.Controls.Add(this.buttonBrowseRight);
            this.Controls.Add(this.cbMove);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditFolderSetForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Folder set";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        #region Initialization 

        public EditFolderSetForm(EditingContainerForRootFolderSet editingContainer)
        {
            // This must run first, because ConnectLinkLabel and SetFolderSet use controls that
            // exist only after InitializeComponent has created them.
            InitializeComponent();
            ConnectLinkLabel(linkLeft, tbPathLeft);
            ConnectLinkLabel(linkRight, tbPathRight);
            
            this.editingContainer = editingContainer;

            // Wert auf Formular schreiben
            this.SetFolderSet(editingContainer.RootFolderSet);
                        

            // The closing handler is the only place the OK data is checked, so without this
            // subscription OK would close with any paths.
            this.FormClosing += onFormClosing;
        }       
        
        /// <summary>
        /// Write Rootfolderset into form.
        /// </summary>
        /// <param name="folderSet">Used for writing into form.</param>
        private void SetFolderSet(RootFolderSet folderSet)
        {
            tbPathLeft.Text = folderSet.Folder1;
            tbPathRight.Text = folderSet.Folder2;
            cbMove.Checked = folderSet.MoveInsteadOfCopy;
        }      

        #endregion

        #region Form event handlers
        
        /// <summary>
        /// Read the content / properties from the form.
        /// </summary>
        /// <returns>A POD saving the properties of a RootFolderSet.</returns>
        private RootFolderSet GetFormData()
        {
            // A new instance is built on each call, so this method never writes to the container's
            // own RootFolderSet; AllowExit receives this copy.
            RootFolderSet folderSetFromForm = new RootFolderSet();

            folderSetFromForm.Folder1 = tbPathLeft.Text;
            folderSetFromForm.Folder2 = tbPathRight.Text;
            folderSetFromForm.MoveInsteadOfCopy = cbMove.Checked;

            return folderSetFromForm;
        }

        private FolderConflictResult CheckConflict(RootFolderSetWrapperFactory factory)
        {
            return default(FolderConflictResult);
        }

        private bool HasConflict(RootFolderSetWrapperFactory factory)
        {
            return true;
        }

        private RootFolderSetWrapper FindConflictingWrapper(RootFolderSetWrapperFactory factory)
        {
            return null;
        }

        private bool IsPathValid(TextBox box)
        {
            return true;
        }

        /// <summary>
        /// Initizalize the the recently used locations.
        /// </summary>
        private static void InitaliseLastPaths(TextBox box)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            // The lambda captures the box, so clicking any item of this menu replaces that box's
            // text with the item's caption.
            menu.ItemClicked += (sender, e) => box.Text = e.ClickedItem.Text;
            box.ContextMenuStrip = menu;

        }

        /// <summary>
        /// Lets the user choose a folder.
        /// </summary>
        /// <param name="folderPath">The folder the browser starts with.</param>
        /// <returns>The chosen folder, or an empty string when cancelled.</returns>
        private static string BrowseFolder(string folderPath)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = folderPath;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.SelectedPath;
                }
            }
            // An empty string marks cancellation; onBrowseLeft and onBrowseRight compare against
            // it, so cancelling the picker leaves the text box unchanged.
            return "";
        }

        private static void ConnectLinkLabel(LinkLabel link, TextBox box)
        {
            // box.Text is read when the link is clicked, not when it is connected, so after
            // editing a path, clicking the link starts whatever is typed at that moment.
            link.LinkClicked += (sender, e) => ProcessStarter.Start(box.Text);
        }
       
        private void onBrowseLeft(object sender, System.EventArgs e)
        {
            string folderPath = BrowseFolder(tbPathLeft.Text);
            if (folderPath != "")
            {
                tbPathLeft.Text = folderPath;
            }
        }

        private void onBrowseRight(object sender, System.EventArgs e)
        {
            string folderPath = BrowseFolder(tbPathRight.Text);
            if (folderPath != "")
            {
                tbPathRight.Text = folderPath;
            }
        }

        private void onOkClick(object sender, System.EventArgs e)
        {
            // If onFormClosing rejected the data, it has reset DialogResult to None, so this check
            // skips Close and the form stays open for correction.
            this.DialogResult = DialogResult.OK;
            // Mono asks onFormClosing already while DialogResult is set
            if (this.DialogResult == DialogResult.OK)
                this.Close();
        }

        private void onCancelClick(object sender, System.EventArgs e)
        {
            // DialogResult is not OK here, so onFormClosing lets this close through without asking
            // the container.
            this.Close();
        }

        private void onChangePathLeft(object sender, System.EventArgs e)
        {
        }

        private void onChangePathRight(object sender, System.EventArgs e)
        {
        }
        
        /// <summary>
        /// Check the name and paths inserted bzy the user if 
        /// he try to close the form.
        /// </summary>
        void onFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs eventArgs)
        {
            // Ask RootFolderSet if we can exit
            // Exit is allowed when OK was clicked and
            // the form data is ok.
            if (this.DialogResult == DialogResult.OK) 
            {
                // AllowExit gets a fresh snapshot of the controls. On false, the close is
                // cancelled and DialogResult is cleared, so the form does not report OK for
                // rejected data, and a later Cancel close is not checked again.
                if (!editingContainer.AllowExit(this.GetFormData()))
                {
                    eventArgs.Cancel = true;
                    this.DialogResult = DialogResult.None;
                }
                
            }        
        }       
        #endregion
    }
}
