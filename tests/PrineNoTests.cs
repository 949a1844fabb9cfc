/*
 * Runs the PrineNo launcher's Program.Main in-process through reflection, resetting its static
 * g_noExit and g_args first, and answers the modal menu from a timer that Ui.Answer starts before
 * Main opens it. One test clicks the TouchPaint button, then finds the new TouchPaint process by
 * comparing pgrep results taken before and after the click, reads its command line and working
 * folder from /proc, and kills it at the end. The other tests check what the noexit argument does
 * to the exit button and to g_args, and that the exit button closes the menu.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MainMenu = PrineNo.MainMenu;
using Xunit;

namespace Tests
{
    // The launcher, run through Program.Main with the menu answered from a timer.
    public class PrineNoTests
    {
        /// <summary>
        /// Program is looked up by name in the menu's assembly; Get and RunMain reach its statics
        /// and Main through this type.
        /// </summary>
        static readonly Type program = typeof(MainMenu).Assembly.GetType("PrineNo.Program");

        public PrineNoTests() { Ui.UseFolderOf("PrineNo"); }

        /// <summary>
        /// Reads a public static field of Program, such as g_args after Main has returned.
        /// </summary>
        static object Get(string name) { return program.GetField(name).GetValue(null); }

        // Runs Program.Main with the given arguments; the action sees the shown menu and must close it.
        static void RunMain(string[] args, Action<MainMenu> action)
        {
            // Resets the statics that Main fills from its arguments, so nothing left by an earlier
            // test carries over; NoExitHidesExitAndIsNotHandedOn expects g_args to hold only
            // "showcursor " afterwards.
            program.GetField("g_noExit").SetValue(null, false);
            program.GetField("g_args").SetValue(null, "");
            // The timer has to be started before Main is invoked, because Main does not return
            // while the menu is shown, and only a timer tick run by the menu's message loop can
            // reach the form.
            Ui.Answer<MainMenu>(action);
            program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        /// <summary>
        /// Returns the command's trimmed standard output. The output is read to the end before
        /// WaitForExit, so the child cannot block on a full pipe.
        /// </summary>
        static string Run(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output.Trim();
            }
        }

        static int[] PaintProcesses()
        {
            // pgrep -f matches against full command lines and prints one pid per line; with no
            // match, RemoveEmptyEntries yields an empty array.
            string pids = Run("pgrep", "-f TouchPaint/TouchPaint.exe");
            return Array.ConvertAll(pids.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
        }

        [Fact]
        public void PaintButtonStartsTouchPaintFromItsFolderWithTheArguments()
        {
            // Taken before the click, so a TouchPaint that was already running is not mistaken for
            // the one the button starts.
            int[] before = PaintProcesses();
            string title = null;
            RunMain(new[] { "showcursor", "monitor1" }, menu =>
            {
                title = Ui.Find<Control>(menu, "textTitle").Text;
                Ui.Find<Button>(menu, "btnTouchPaint").PerformClick();
                menu.Close();
            });
            Assert.Equal("Touch a demo to start it", title);
            int pid = -1;
            // Polls up to 50 times at 100 ms, about five seconds, for a pid that is not in before.
            for (int i = 0; i < 50 && pid < 0; i++)
            {
                foreach (int p in PaintProcesses())
                    if (Array.IndexOf(before, p) < 0) pid = p;
                System.Threading.Thread.Sleep(100);
            }
            Assert.True(pid > 0, "TouchPaint was not started");
            try
            {
                // Each argument in /proc cmdline ends with a NUL, so after the replace every
                // argument is followed by a space, including the last one.
                string commandLine = File.ReadAllText("/proc/" + pid + "/cmdline").Replace('\0', ' ');
                Assert.EndsWith("TouchPaint.exe showcursor monitor1 ", commandLine);
                Assert.Equal(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "TouchPaint")),
                             Run("readlink", "/proc/" + pid + "/cwd"));
            }
            finally
            {
                // Runs in finally, so the started TouchPaint is killed even when an assertion
                // fails.
                Process.GetProcessById(pid).Kill();
            }
        }

        [Fact]
        public void NoExitHidesExitAndIsNotHandedOn()
        {
            bool exitVisible = true;
            RunMain(new[] { "noexit", "showcursor" }, menu =>
            {
                exitVisible = Ui.Find<Control>(menu, "btnExit").Visible;
                menu.Close();
            });
            Assert.False(exitVisible);
            // noexit is consumed by the launcher, and only "showcursor" followed by a space
            // reaches g_args.
            Assert.Equal("showcursor ", Get("g_args"));
        }

        [Fact]
        public void ExitClosesTheMenu()
        {
            MainMenu shown = null;
            RunMain(new[] { "showcursor" }, menu =>
            {
                shown = menu;
                Assert.True(Ui.Find<Control>(menu, "btnExit").Visible);
                Ui.Find<Button>(menu, "btnExit").PerformClick();
            });
            // The action never closes the menu itself, so a disposed menu shows the exit button
            // closed it.
            Assert.True(shown.IsDisposed);
        }
    }
}
