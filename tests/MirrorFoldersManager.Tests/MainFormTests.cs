/*
 * Runs MainForm end to end with its application data redirected to a fresh temporary folder, so
 * the folder set file it loads and saves belongs to each test alone. Dialogs are answered by
 * FormTools.Answer steps that fill both path boxes and press OK. The paths given are existing
 * folders, as the edit dialog refuses missing ones. The tests check that an added set survives a
 * close and reopen, that edit and remove change both the list and the saved file, and that Edit
 * with no selection opens no dialog. They also check which names AssemblyResolver resolves.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Polenter.SoaTools;
using Polenter.TwinFolders;
using Polenter.TwinFolders.Editing;
using Xunit;
using static Polenter.Tests.FormTools;

namespace Polenter.Tests
{
    public class MainFormTests : IDisposable
    {
        private readonly string applicationData = NewTempFolder();
        /// <summary>
        /// The old value is kept so Dispose can restore it; the variable is process-wide and would
        /// otherwise carry over into other tests.
        /// </summary>
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public MainFormTests()
        {
            // Mono reads the user's application data from XDG_CONFIG_HOME
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", applicationData);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(applicationData, true);
        }

        private static MainForm ShowMainForm()
        {
            MainForm mainForm = new MainForm();
            mainForm.Show();
            return mainForm;
        }

        private static ListView.ListViewItemCollection Lines(MainForm mainForm)
        {
            return Find<ListView>(mainForm, "listFolderSets").Items;
        }

        private static Action<Form> FillAndOk(string left, string right)
        {
            return form =>
            {
                Find<TextBox>(form, "tbPathLeft").Text = left;
                Find<TextBox>(form, "tbPathRight").Text = right;
                Find<Button>(form, "buttonOk").PerformClick();
            };
        }

        [Fact]
        public void AddedFolderSetIsListedAgainAfterRestart()
        {
            // The expected line comes from a RootFolderSet with the same folders, so the test does
            // not depend on how ToString formats them.
            string line = new RootFolderSet(applicationData, Path.GetTempPath()).ToString();
            using (MainForm mainForm = ShowMainForm())
            {
                // PerformClick returns only after the modal dialog has closed, so the Answer
                // timers are disposed after they have done their work.
                using (Answer(FillAndOk(applicationData, Path.GetTempPath())))
                {
                    Find<Button>(mainForm, "buttonAdd").PerformClick();
                }
                Assert.Equal(line, Lines(mainForm)[0].Text);
                mainForm.Close();
            }

            // onFormClosed wrote the file under the redirected application data folder.
            Assert.True(File.Exists(Path.Combine(applicationData, "MirrorFoldersManager", "RootFolderSets.bin")));
            using (MainForm mainForm = ShowMainForm())
            {
                Assert.Equal(line, Lines(mainForm)[0].Text);
                // A count of 1 shows the reload neither lost the set nor added it twice.
                Assert.Equal(1, Lines(mainForm).Count);
            }
        }

        [Fact]
        public void EditChangesTheLineAndRemoveTakesItOut()
        {
            string filename = Path.Combine(applicationData, "MirrorFoldersManager", "RootFolderSets.bin");
            // The file is written before the form is made, since MainForm reads it only in its
            // constructor.
            SerializationTools.Save(new RootFolderSetCollection { new RootFolderSet("a1", "a2") }, filename);
            using (MainForm mainForm = ShowMainForm())
            {
                Lines(mainForm)[0].Selected = true;
                using (Answer(FillAndOk(Path.GetTempPath(), applicationData)))
                {
                    Find<Button>(mainForm, "buttonEdit").PerformClick();
                }
                Assert.Equal(new RootFolderSet(Path.GetTempPath(), applicationData).ToString(), Lines(mainForm)[0].Text);

                Lines(mainForm)[0].Selected = true;
                Find<Button>(mainForm, "buttonRemove").PerformClick();
                Assert.Equal(0, Lines(mainForm).Count);
                mainForm.Close();
            }
            // Closing saved the emptied list, which loads back as an empty collection, not null.
            Assert.Empty(SerializationTools.Load<RootFolderSetCollection>(filename));
        }

        [Fact]
        public void EditWithNothingSelectedOpensNothing()
        {
            bool opened = false;
            using (MainForm mainForm = ShowMainForm())
            using (Answer(form =>
            {
                // No dialog opens, so the step can only see the main form. It checks the type so
                // it never closes the main form.
                opened = form is EditFolderSetForm;
                if (opened)
                    form.Close();
            }))
            {
                Find<Button>(mainForm, "buttonEdit").PerformClick();
            }
            Assert.False(opened);
        }

        [Fact]
        public void AssemblyResolverLoadsSoaToolsAndInterface()
        {
            AssemblyResolver resolver = new AssemblyResolver();
            // Full display names are passed; the version and culture parts do not stop Resolve
            // from giving the assembly with the matching simple name.
            Assert.Equal("Polenter.SoaTools", resolver.Resolve("Polenter.SoaTools, Version=1.2.0.0, Culture=neutral").GetName().Name);
            Assert.Equal("TwinFolders.Interface", resolver.Resolve("TwinFolders.Interface, Version=1.0.0.0").GetName().Name);
            // A name it does not handle gives null, which an AssemblyResolve handler returns to
            // mean not resolved.
            Assert.Null(resolver.Resolve("System.Other, Version=1.0.0.0"));
        }
    }
}
