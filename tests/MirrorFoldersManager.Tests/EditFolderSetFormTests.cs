/*
 * Drives EditFolderSetForm through real modal dialogs. ShowDialog opens the form while
 * FormTools.Answer runs one step per timer tick on the form opened last, so each lambda acts on
 * whichever window is on top at that moment. The tests check that OK with existing folders copies
 * them into the folder set, and that a missing folder brings up a message box and keeps the dialog
 * open without changing the set. A third test checks that the folder links start what their text
 * boxes name. Each test gets two fresh temporary folders, deleted with their contents in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Polenter.TwinFolders;
using Polenter.TwinFolders.Editing;
using Polenter.TwinFolders.Tools;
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

        /// <summary>
        /// The Answer timers are disposed only after ShowDialog returns, so the steps keep running
        /// while the dialog and any message box are open.
        /// </summary>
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
            // The set starts with empty folders, so every folder checked afterwards must have come
            // from the dialog.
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
            // The second step receives the message box AllowExit shows, because it is then the
            // form opened last. Closing it returns to the dialog, which the third step finds still
            // visible.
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
            // AllowExit returned false before assigning anything, so the set still holds its old
            // right folder.
            Assert.Equal(right, folderSet.Folder2);
        }

        /// <summary>
        /// Writes an executable script that leaves its arguments in its mark file.
        /// </summary>
        private string NewScript(string name)
        {
            string script = Path.Combine(left, name);
            // The script writes to a .tmp file and then renames it, so ReadMark never reads a
            // half-written mark file.
            File.WriteAllText(script, "#!/bin/sh\necho \"$*\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.mark\"\n");
            // chmod must finish before the script is started, or it would lack the execute bit.
            Process.Start("chmod", "+x " + script).WaitForExit();
            return script;
        }

        private static string ReadMark(string script)
        {
            string mark = script + ".mark";
            // Waits up to about ten seconds (100 tries of 100 ms) for the started script. If the
            // mark never appears, ReadAllText throws and the test fails.
            for (int i = 0; i < 100 && !File.Exists(mark); i++)
                Thread.Sleep(100);
            return File.ReadAllText(mark).Trim();
        }

        private static void ClickLink(Form form, string name)
        {
            LinkLabel link = Find<LinkLabel>(form, name);
            // OnLinkClicked is protected, so it is called by reflection to raise LinkClicked as a
            // click on the first link would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        [Fact]
        public void LinksStartWhatTheirBoxesName()
        {
            string leftScript = NewScript("left.sh");
            string rightScript = NewScript("right.sh");
            using (EditFolderSetForm form = new EditFolderSetForm(new EditingContainerForRootFolderSet(new RootFolderSet(leftScript, rightScript))))
            {
                ClickLink(form, "linkLeft");
                // An empty mark means the script was started with no arguments.
                Assert.Equal("", ReadMark(leftScript));
                ClickLink(form, "linkRight");
                Assert.Equal("", ReadMark(rightScript));
            }

            string script = NewScript("arguments.sh");
            // ProcessStarter is checked on its own: the argument string "a b" must reach the
            // script unchanged.
            ProcessStarter.Start(script, "a b");
            Assert.Equal("a b", ReadMark(script));
        }
    }
}
