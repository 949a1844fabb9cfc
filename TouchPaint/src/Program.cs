#pragma warning disable 0219

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TouchPaint
{
	static class Program
	{
		public static bool g_noExit = false;
		public static bool g_showCursor = false;
		public static int g_monitor = 0;
		public static System.Drawing.Rectangle g_rScreen = new System.Drawing.Rectangle(0, 0, 800, 600);

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			foreach (string s in args)
			{
				// Arguments are matched exactly and case-sensitively, unknown ones are ignored,
				// and the last monitor option given wins.
				if (s == "noexit")
				 g_noExit = true;
				else if (s == "showcursor")
				 g_showCursor = true;
				else if (s == "monitor1")
				 g_monitor = 0;
				else if (s == "monitor2")
				 g_monitor = 1; 
				else if (s == "monitor3")
				 g_monitor = 2;
				else if (s == "monitor4")
				 g_monitor = 3;
			}

			// These must run before the first window is created, the message box below included.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			//
			// Bounce back to default primary display if they requested a display
			// index that is out of bounds
			//
			if (g_monitor >= Screen.AllScreens.Length)
			{
				string s = "An invalid monitor number was selected from the command line. The Primary display will be used instead.";
				MessageBox.Show(s,
						"Invalid Monitor Selection",
					    MessageBoxButtons.OK,
					    MessageBoxIcon.Warning);
				g_monitor = 0;

				//
				// If we are using the primary monitor, locate the device number
				//
				for (int i = 0; i < Screen.AllScreens.Length; ++i)
				{
					// The primary display need not be at index 0, so its index is found by
					// matching device names; if none matches, index 0 is kept.
					if (Screen.AllScreens[i].DeviceName == Screen.PrimaryScreen.DeviceName)
						g_monitor = i;
				}
			}

			// Bounds are in virtual-screen coordinates, so a secondary display can have a negative
			// origin.
			g_rScreen = Screen.AllScreens[g_monitor].Bounds;

			// Exceptions raised before this point are not caught here.
			try
			{
			Application.Run(new Main());
			}
			catch (Exception xc)
			{
				string sMsg = xc.Message + "\n";
				sMsg +=  "Module: " + xc.Source + "\n";
				sMsg +=  "Stack: " + xc.StackTrace + "\n";
				MessageBox.Show(sMsg,
				                "POSDemo Exception Occured",
				                MessageBoxButtons.OK, 
				                MessageBoxIcon.Warning);
			}
		}
	}

	public class ToolWidthEventArgs : EventArgs
	{
		object ctrlToolWidth;
		int curWidth;
		EventArgs triggerEventArgs;

		public ToolWidthEventArgs(object ctrl, int width, EventArgs args)
		{
			ctrlToolWidth = ctrl;
			curWidth = width;
			triggerEventArgs = args;
		}

		public int ToolWidth
		{
			get
			{
				return curWidth;
			}
		}
	}

}
