/*
 * Starts the manager: it hooks an assembly resolver into the app domain before any form is made,
 * so assemblies the runtime does not find itself are looked up by name, then runs MainForm.
 */
using System;
using System.Windows.Forms;

namespace Polenter.TwinFolders
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point of MirrorFoldersManager.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            AssemblyResolver resolver = new AssemblyResolver();
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => resolver.Resolve(e.Name);

            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
