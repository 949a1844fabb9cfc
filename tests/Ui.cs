using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Drives Windows Forms controls the way a finger would, for the tests.
    static class Ui
    {
        // Runs the tests of a program in its own output folder (bin/<name>/), where its data files are.
        public static void UseFolderOf(string program)
        {
            Directory.SetCurrentDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", program));
        }

        // Lets the form paint and its timers run for the given time.
        public static void Pump(int milliseconds = 50)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            Control[] found = parent.Controls.Find(name, true);
            Assert.True(found.Length > 0, name + " not found");
            return (T)found[0];
        }

        // Raises a protected Control event method such as OnClick or OnMouseEnter.
        public static void Raise(Control control, string method, EventArgs args)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { args });
        }

        // Reads a private field of an object.
        public static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        public static void Down(Control control, int x, int y)
        {
            Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public static void Move(Control control, int x, int y)
        {
            Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
        }

        public static void Up(Control control, int x, int y)
        {
            Raise(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        // A press and release in the middle of the control.
        public static void Tap(Control control)
        {
            Down(control, control.Width / 2, control.Height / 2);
            Up(control, control.Width / 2, control.Height / 2);
            Pump(20);
        }

        public static void Type(Control control, string keys)
        {
            foreach (char key in keys)
                Raise(control, "OnKeyPress", new KeyPressEventArgs(key));
        }

        // Presses and releases a key as the keyboard does: the key messages go to the window that has
        // the keyboard focus and pass through the message loop (Mono's XplatUI).
        public static void Key(Keys key)
        {
            Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type msg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
            BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            IntPtr focus = (IntPtr)xplat.GetMethod("GetFocus", all).Invoke(null, null);
            MethodInfo post = xplat.GetMethod("PostMessage", all, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            foreach (int message in new[] { 0x100, 0x101 })     // WM_KEYDOWN, WM_KEYUP
                post.Invoke(null, new object[] { focus, Enum.ToObject(msg, message), (IntPtr)key, IntPtr.Zero });
            Pump(50);
        }

        // Answers the next modal dialog of type T with the given action, from a timer started before it opens.
        public static void Answer<T>(Action<T> action) where T : Form
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is T && form.Visible)
                    {
                        timer.Stop();
                        timer.Dispose();
                        action((T)form);
                        return;
                    }
                }
            };
            timer.Start();
        }
    }
}
