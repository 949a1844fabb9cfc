using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace POSDemo
{
	/// <summary>
	/// Display text meeaging screen.
	/// </summary>
	public class TouchToStart : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set on the prompt's own thread and read from callers on other threads; null means no
		/// prompt is open.
		/// </summary>
		static TouchToStart formInstance = null;

		/// <summary>
		/// Set by the prompt's thread once a new prompt is shown.
		/// </summary>
		static AutoResetEvent formShown = new AutoResetEvent(false);

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private LormeDor.DemoText textTouchToStart;
		private System.ComponentModel.IContainer components = null;
        DelegateCloseForm delegateCloseForm = null;

        public TouchToStart()
		{
            InitializeComponent();

            // Set after InitializeComponent so the localized text replaces the designer's
            // placeholder.
            textTouchToStart.Text = Main.lsettings.GetLocalString("Touch menu");

            textTouchToStart.TextHeight = 0.75;
            textTouchToStart.FontName = Main.lsettings.NormalFont;

            delegateCloseForm = new DelegateCloseForm(InternalCloseForm);

            if (Program.g_showCursor == false)
                Cursor = new Cursor("NULL.CUR");
        }

        public static void ShowTouchToStart()
        {
            // Returns once the prompt is shown, so CloseTouchToStart reaches it at once: the
            // prompt runs modally on its own thread, which does not keep the program running.
            Thread th = new Thread(new ThreadStart(MyTouchToStartThreadFunc));
            th.IsBackground = true;
            th.Start();
            formShown.WaitOne();
        }

        public static void CloseTouchToStart()
        {
            // Invoke runs the close on the thread that created the form, because that thread owns
            // the form. The field is read once, as the prompt's thread clears it after a click.
            TouchToStart form = formInstance;
            if (form != null)
                form.Invoke(form.delegateCloseForm);
        }

        private static void MyTouchToStartThreadFunc()
        {
            TouchToStart form = new TouchToStart();
            form.Shown += delegate { formInstance = form; formShown.Set(); };
            form.ShowDialog();
            form.Dispose();
        }

        private void InternalCloseForm()
        {
            Close();
            // Cleared after closing so later CloseTouchToStart calls do nothing.
            formInstance = null;
        }

        private void textTouchToStart_Click(object sender, System.EventArgs e)
        {
            InternalCloseForm();
        }

        private void TouchToStart_ClientSizeChanged(object sender, System.EventArgs e)
        {
            textTouchToStart.SetBaseSize(this.Width, this.Height);
            textTouchToStart.SetFinalSize();

            TopMost = true;

            // Centres the prompt on g_rScreen, e.g. X 0, width 1024, form width 602 gives left
            // 211.
            Location = new System.Drawing.Point(Program.g_rScreen.X + (Program.g_rScreen.Width - this.Width) / 2,
                                   Program.g_rScreen.Y + (Program.g_rScreen.Height - this.Height) / 2);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
            if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if (BackgroundImage != null)
					BackgroundImage.Dispose();
				if (Program.g_showCursor == false)
					Cursor.Dispose();
			}
			base.Dispose( disposing );
		}
        
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TouchToStart));
			this.textTouchToStart = new LormeDor.DemoText();
			this.SuspendLayout();
			// 
			// textTouchToStart
			// 
			this.textTouchToStart.Font = new System.Drawing.Font("Arial", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textTouchToStart.ForeColor = System.Drawing.Color.White;
			this.textTouchToStart.Location = new System.Drawing.Point(42, 40);
			this.textTouchToStart.Name = "textTouchToStart";
			this.textTouchToStart.Size = new System.Drawing.Size(520, 67);
			this.textTouchToStart.TabIndex = 0;
			this.textTouchToStart.Text = "Touch menu to start...";
			this.textTouchToStart.Click += new System.EventHandler(this.textTouchToStart_Click);
			// 
			// TouchToStart
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(602, 140);
			this.Controls.Add(this.textTouchToStart);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "TouchToStart";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ClientSizeChanged += new System.EventHandler(this.TouchToStart_ClientSizeChanged);
			this.ResumeLayout(false);

			}
		#endregion
	}
}
