using System;
using System.Windows.Forms;

namespace POSDemo
{
    static class Program
    {
        public static bool g_noExit     = false;        // Command line noexit
        public static bool g_showCursor = false;        // Command line showcursor
        public static int g_monitor = 0;                // Monitor to use for main window
        public static System.Drawing.Rectangle g_rScreen = new System.Drawing.Rectangle(0, 0, 800, 600);

        // The main entry point for the application.
        [STAThread]
        static void Main(string[] args)
        {
            // Handle command line arguments
            foreach (string a in args)
            {
                if (a == "noexit") g_noExit = true;
                else if (a == "showcursor") g_showCursor = true;
                else if (a == "monitor1") g_monitor = 0;
                else if (a == "monitor2") g_monitor = 1;
                else if (a == "monitor3") g_monitor = 2;
                else if (a == "monitor4") g_monitor = 3;
            }

            // Select monitor and set up screen rectangle

            // Bad monitor number, warn user and show on primary monitor
            if (g_monitor >= System.Windows.Forms.Screen.AllScreens.Length)
            {
                string s = "An invalid monitor number was selected from the command line. The Primary display will be used instead.";
                MessageBox.Show(s, "Invalid Monitor Selection",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                g_monitor = 0;

                // Loop through screens, is this screen the primary screen?
                for (int i = 0; i < System.Windows.Forms.Screen.AllScreens.Length; i++)
                {
                    if (System.Windows.Forms.Screen.AllScreens[i].DeviceName == System.Windows.Forms.Screen.PrimaryScreen.DeviceName)
                        g_monitor = i;
                }
            }

            // Screen size of this monitor
            g_rScreen = System.Windows.Forms.Screen.AllScreens[g_monitor].Bounds;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Main());
        }
    }
}
