using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Polenter.Tests
{
    /// <summary>
    /// Answers the dialogs a test opens, and gives it temporary folders.
    /// </summary>
    internal static class FormTools
    {
        /// <summary>
        /// Runs the next step on the form opened last, one step a tick. Dispose stops it.
        /// </summary>
        public static IDisposable Answer(params Action<Form>[] steps)
        {
            // Every timer goes into the container, so disposing it stops and frees them all.
            Container timers = new Container();
            AnswerFrom(0, steps, timers);
            return timers;
        }

        // Mono never fires a timer again while its Tick runs, so each step has its own timer
        private static void AnswerFrom(int next, Action<Form>[] steps, Container timers)
        {
            if (next == steps.Length)
                return;
            Timer timer = new Timer { Interval = 100 };
            timers.Add(timer);
            timer.Tick += (sender, e) =>
            {
                Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
                // No form open yet: keep ticking until one opens.
                if (forms.Length == 0)
                    return;
                timer.Stop();
                // The next timer starts before the step runs, because a step may open a modal
                // dialog that blocks until closed.
                AnswerFrom(next + 1, steps, timers);
                steps[next](forms[forms.Length - 1]);
            };
            timer.Start();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Single throws unless exactly one control in the tree has this name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static string NewTempFolder()
        {
            // A fresh GUID per call keeps tests from sharing folders.
            string path = Path.Combine(Path.GetTempPath(), "mfm-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
