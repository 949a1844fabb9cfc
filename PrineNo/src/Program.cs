/*
 * Starts the application: it reads command-line switches into static fields, picks a display and
 * loads localized text from the file named in settings. It then runs the main menu form. These
 * static fields are program-wide state, so they are filled before the menu opens. An exception
 * that escapes the menu loop is shown in a warning box, after which Main returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Xml.Serialization;
using LormeDor;

namespace PrineNo
{
    static class Program
    {
        public static bool g_noExit     = false;
        public static bool g_showCursor = false;
        public static int  g_monitor    = 0;
        public static Rectangle g_rScreen = new Rectangle(0, 0, 800, 600);
        public static string g_args     = "";
        public static Settings g_settings = new Settings();
        public static LocalSettings g_local = new LocalSettings();
        public static string g_currentLocalization;

        [STAThread]
        static void Main(string[] args)
        {
            // Switches must match exactly. When several monitor switches are given, the last one
            // wins.
            foreach (string arg in args)
            {
                if (arg == "noexit") g_noExit = true;
                else if (arg == "showcursor") g_showCursor = true;
                else if (arg == "monitor1") g_monitor = 0;
                else if (arg == "monitor2") g_monitor = 1;
                else if (arg == "monitor3") g_monitor = 2;
                else if (arg == "monitor4") g_monitor = 3;

                // Every argument except noexit is kept, known or not, and each is followed by a
                // space, so showcursor monitor2 becomes "showcursor monitor2 ".
                if (arg != "noexit") g_args += arg + " ";
            }
            // For example, monitor2 on a one-screen system gives index 1, which is out of range.
            if (g_monitor >= Screen.AllScreens.Length)
            {
                string mess = "An invalid monitor number was selected from the command line. The Primary display will be used instead.";
                MessageBox.Show(mess, "Invalid Monitor Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                g_monitor = 0;
                for (int i = 0; i < Screen.AllScreens.Length; i++)
                {
                    // If no device name matches, index 0 stays selected.
                    if (Screen.AllScreens[i].DeviceName == Screen.PrimaryScreen.DeviceName) g_monitor = i;
                }
            }
            g_rScreen = Screen.AllScreens[g_monitor].Bounds;
            g_currentLocalization = g_settings.LocalizationFile;
            g_local.ReadSettings(g_currentLocalization);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try { Application.Run(new MainMenu()); } 
            catch (Exception ex)
            {
                string mess = "" + ex.Message + "\n";
                mess += "Module: " + ex.Source  + "\n";
                mess += "Stack: " + ex.StackTrace + "\n";
                MessageBox.Show(mess, "Prineno main menu exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
