using System.Diagnostics;

namespace Polenter.TwinFolders.Tools
{
    public static class ProcessStarter
    {
        /// <param name="filename"> The filename of the process. </param>
        /// <param name="arguments"> Arguments passed to the process. </param>
        public static void Start(string filename, string arguments) 
        {
            Process.Start(filename, arguments);
        }

        /// <param name="command"> The command to run. </param>
        public static void Start(string command) 
        {
            // The whole string is the file name for Process.Start, so it is not split into a
            // program and arguments.
            Process.Start(command);
        }
    }
}
