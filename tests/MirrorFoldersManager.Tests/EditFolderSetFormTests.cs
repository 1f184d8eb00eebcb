using System;
using System.IO;
using System.Windows.Forms;
using Polenter.TwinFolders;
using Polenter.TwinFolders.Editing;
using Xunit;
using static Polenter.Tests.FormTools;

namespace Polenter.Tests
{
    public class EditFolderSetFormTests : IDisposable
    {
        private readonly string left = NewTempFolder();
        private readonly string right = NewTempFolder();

        public void Dispose()
        {
            Directory.Delete(left, true);
            Directory.Delete(right, true);
        }

        private static DialogResult ShowDialog(RootFolderSet folderSet, params Action<Form>[] steps)
        {
            using (EditFolderSetForm form = new EditFolderSetForm(new EditingContainerForRootFolderSet(folderSet)))
            using (Answer(steps))
            {
                return form.ShowDialog();
            }
        }

        [Fact]
        public void OkWithExistingFoldersTakesThemIntoTheFolderSet()
        {
            RootFolderSet folderSet = new RootFolderSet("", "", true);
            DialogResult result = ShowDialog(folderSet, form =>
            {
                Find<TextBox>(form, "tbPathLeft").Text = left;
                Find<TextBox>(form, "tbPathRight").Text = right;
                Find<CheckBox>(form, "cbMove").Checked = true;
                Find<Button>(form, "buttonOk").PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(left, folderSet.Folder1);
            Assert.Equal(right, folderSet.Folder2);
            Assert.True(folderSet.MoveInsteadOfCopy);
            Assert.True(folderSet.IsActive);
        }

        [Fact]
        public void OkWithMissingFolderShowsMessageAndKeepsFormOpen()
        {
            string missing = Path.Combine(right, "missing");
            RootFolderSet folderSet = new RootFolderSet(left, right);
            Form message = null;
            bool keptOpen = false;
            DialogResult result = ShowDialog(folderSet,
                form =>
                {
                    Assert.Equal(left, Find<TextBox>(form, "tbPathLeft").Text);
                    Find<TextBox>(form, "tbPathRight").Text = missing;
                    Find<Button>(form, "buttonOk").PerformClick();
                },
                form =>
                {
                    message = form;
                    form.Close();
                },
                form =>
                {
                    keptOpen = form is EditFolderSetForm && form.Visible;
                    Find<Button>(form, "buttonCancel").PerformClick();
                });

            Assert.Equal(DialogResult.Cancel, result);
            Assert.IsNotType<EditFolderSetForm>(message);
            Assert.True(keptOpen);
            Assert.Equal(right, folderSet.Folder2);
        }
    }
}
