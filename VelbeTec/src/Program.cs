using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LormeDor;

namespace VelbeTec
{


    static class Program
    {
        //global variables
        public static bool g_usFlag = true;
        public static bool g_noExit = false;
        public static bool g_timeout = false;
        public static bool g_showCursor = false;
        /// <summary>
        /// This is an index into Screen.AllScreens.
        /// </summary>
        public static int g_monitor = 0;	//0=primary, 1=1, 2=2, 3=3
        public static AnimationLevels g_showanimation = AnimationLevels.Maximum;
        public static System.Drawing.Rectangle g_rScreen = new System.Drawing.Rectangle(0, 0, 800, 600);
        public static Settings g_settings = new Settings();
        public static LocalSettings g_local = new LocalSettings();
        public static string g_currentLocalization;
        public static string g_traveller = "";     // Who was identified: the swiped name or the reservation number typed

        public enum AnimationLevels
        {
            None=0,
            Minimal,
            Maximum
        }

        [Flags]
        public enum PlaySoundFlags : int
        {
            SND_SYNC = 0x0000,  /* Default, play synchronously. */
            SND_ASYNC = 0x0001,  /* play asynchronously */
            SND_NODEFAULT = 0x0002,  /* silence not default */
            SND_LOOP = 0x0008,  /* keep playing until stopped */
            SND_NOSTOP = 0x0010,  /* silence platform if another sound playing */
            SND_NOWAIT = 0x00002000, /* do nothing if the driver is busy */
            SND_FILENAME = 0x00020000, /* name is file name */
            SND_RESOURCE = 0x00040004, /* name is resource name or atom */
        }

        [DllImport("winmm.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(string szSound, System.IntPtr hMod, PlaySoundFlags flags);

        public static void Printer()
        {
            // Async, so the calling UI thread is not blocked while the file plays.
            Program.PlaySound("Printer2.wav", System.IntPtr.Zero, Program.PlaySoundFlags.SND_ASYNC);
        }
        public static void StartUp()
        {
            Program.PlaySound("MD_Flourish.wav", System.IntPtr.Zero, Program.PlaySoundFlags.SND_ASYNC);
        }
        public static void Swoosh()
        {
            Program.PlaySound("MD_Ding.wav", System.IntPtr.Zero, Program.PlaySoundFlags.SND_ASYNC);
        }
        public static void Beep()
        {
            Program.PlaySound("MD_Click.wav", System.IntPtr.Zero, Program.PlaySoundFlags.SND_ASYNC);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Parse command line arguments working out applicable flags.
            foreach (string s in args)
            {
                // Matches are exact and case-sensitive, unknown arguments are ignored, and when
                // options conflict the last one wins.
                if (s == "noexit") g_noExit = true;
                //If noexit specified, user is unable to close the application.

                else if (s == "timeout") g_timeout = true;
                //If timeout specified, main window will close down
                //after a certain amount of time has passed.

                else if (s == "showcursor") g_showCursor = true;
                //If showcursor specified, mouse pointer is definitely
                //visible in main window.

                else if (s == "monitor1") g_monitor = 0;
                else if (s == "monitor2") g_monitor = 1;
                else if (s == "monitor3") g_monitor = 2;
                else if (s == "monitor4") g_monitor = 3;

                //specify which monitor to display main window on.

                else if (s == "usflag") g_usFlag = true;
                else if (s == "ukflag") g_usFlag = false;

                else if (s == "noanimation") g_showanimation = AnimationLevels.None;
                else if (s == "minanimation") g_showanimation = AnimationLevels.Minimal;

                //specify whether or not to use animations. Default is to use full.
            }
            // These must run before any window is created, the warning box below included.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // monitorN selects index N-1 in Screen.AllScreens; an index beyond the attached
            // displays falls back to the primary screen's index.
            if (g_monitor >= Screen.AllScreens.Length)
            {
                string s = "An invalid monitor number was selected from the command line. The Primary display will be used instead.";
                MessageBox.Show(s, "Invalid Monitor Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                g_monitor = 0;
                // If no DeviceName matches, index 0 is kept.
                for (int i = 0; i < Screen.AllScreens.Length; i++)
                {
                    if (Screen.AllScreens[i].DeviceName == Screen.PrimaryScreen.DeviceName)
                        g_monitor = i;
                }
            }
            // This replaces the 800x600 default with the chosen display's bounds.
            g_rScreen = Screen.AllScreens[g_monitor].Bounds;

            g_currentLocalization = g_settings.LocalizationFile;
            g_local.ReadSettings(g_currentLocalization);
            
			Application.Run(new Main());
        }

        static bool msrDone = false;
        static string msrKeys = "";
        static string msrUserName = "";

        /// <summary>
        /// The last parsed name is kept, so MSRUserName still returns it until the next swipe
        /// completes.
        /// </summary>
        public static void ResetMSR()
        {
            msrDone = false;
            msrKeys = "";
        }

        public static bool MSRKey(char c)
        {
            // After a completed swipe, every key is ignored until ResetMSR is called, so a second
            // swipe cannot mix into the first.
            if (!msrDone)
            {
                msrKeys += c;
                // (char)Keys.Return is the carriage return; only that key completes a swipe, and
                // it is the only case that returns true.
                if (c == (char)Keys.Return)
                {
                    msrDone = true;
                    msrUserName = "";

                    int caret = 0;
                    int slash = 0, slash2 = 0;

                    string firstName = "", lastName = "";

                    char[] delimiters = { '/', '$', ' ' };
                    // Parsing starts after the first '^'. Example: "X^SMITH/JOHN ?\r" gives lastName
                    // "SMITH", firstName "JOHN" and user name "JOHN SMITH".
                    caret = msrKeys.IndexOf('^') + 1;
                    // If there is no '^', or it is the first character, no field is read and the
                    // user name becomes a single space.
                    if ((caret - 1) > 0)
                    {
                        slash = msrKeys.IndexOfAny(delimiters, caret);
                        // IndexOfAny returns -1 when no '/', '$' or space follows, so the field is
                        // left empty.
                        if (slash >= caret)
                        {
                            lastName = msrKeys.Substring(caret, slash - caret);
                            //Remove digits from last name
                            lastName = RemoveMSRDigits(lastName);

                            slash2 = msrKeys.IndexOfAny(delimiters, slash + 1);
                            if (slash2 >= slash)
                            {
                                firstName = msrKeys.Substring(slash + 1, slash2 - slash - 1);
                                //Remove digits from first name
                                firstName = RemoveMSRDigits(firstName);

                                int slash3 = msrKeys.IndexOfAny(delimiters, slash2 + 1);
                                if (slash3 >= slash2)
                                {
                                    string mName = msrKeys.Substring(slash2 + 1, slash3 - slash2 - 1);		//mname

                                    //grab mName, not used in this version
                                    mName = RemoveMSRDigits(mName);
                                }
                            }
                        }
                    }

                    // The second field comes first in the result, and the two are always joined by
                    // one space, even when both are empty.
                    msrUserName = firstName + " " + lastName;
                    g_traveller = msrUserName;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove any digits from the string and return the remaining characters
        /// </summary>
        /// <param name="str">string from which to remove digits</param>
        /// <returns>str with digits removed</returns>
        private static string RemoveMSRDigits(string str)
        {
            string strOut = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (!char.IsDigit(str[i]))
                    strOut += str[i];
            }
            return strOut;
        }

        /// <summary>
        /// Access a string that contains the user's name, 
        /// parsed from the magnetic stripe.
        /// </summary>
        public static string MSRUserName
        {
            get
            {
                return msrUserName;
            }
        }
    }
}
