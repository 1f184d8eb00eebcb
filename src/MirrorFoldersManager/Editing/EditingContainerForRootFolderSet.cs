using System.IO;
using System.Windows.Forms;

namespace Polenter.TwinFolders.Editing
{
    /// <summary>
    /// Holds the RootFolderSet which is edited in EditFolderSetForm.
    /// </summary>
    public class EditingContainerForRootFolderSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditingContainerForRootFolderSet"/> class.
        /// </summary>
        /// <param name="rootFolderSet">The folder set to edit.</param>
        public EditingContainerForRootFolderSet(RootFolderSet rootFolderSet)
        {
            RootFolderSet = rootFolderSet;
        }

        /// <summary>
        /// Gets the edited folder set.
        /// </summary>
        public RootFolderSet RootFolderSet { get; private set; }

        /// <summary>
        /// Checks the form data. If both folders exist, they are taken into the RootFolderSet.
        /// </summary>
        /// <param name="formData">The properties read from the form.</param>
        /// <returns>true if the form may be closed.</returns>
        public bool AllowExit(RootFolderSet formData)
        {
            // Left is checked first and the check short-circuits, so at most one message is shown
            // per attempt. Directory.Exists is false for null or empty paths, so blank boxes are
            // rejected.
            if (!folderExists("Left", formData.Folder1) || !folderExists("Right", formData.Folder2))
            {
                return false;
            }

            // The fields are copied into the held instance instead of replacing it, so callers
            // holding that reference see the edits. Nothing changes when validation fails.
            RootFolderSet.Folder1 = formData.Folder1;
            RootFolderSet.Folder2 = formData.Folder2;
            RootFolderSet.MoveInsteadOfCopy = formData.MoveInsteadOfCopy;
            return true;
        }

        /// <summary>
        /// Shows a message if the folder does not exist.
        /// </summary>
        private static bool folderExists(string side, string path)
        {
            if (Directory.Exists(path))
            {
                return true;
            }
            MessageBox.Show(string.Format("{0} folder does not exist: {1}", side, path), "Folder set",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }
}
