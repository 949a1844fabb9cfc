/*
 * Shows a full-screen apology with a Return button and reports the next stage through the delegate
 * passed in. The constructor records Exit as the next stage, fits the form to Program.g_rScreen,
 * localises the texts and starts a timeout. Return reports Identify, Exit reports Exit and the
 * timeout reports Start. Each path then calls InternalCloseForm, which stops and unhooks the
 * static timer before closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
  /// <summary>
  /// Apology after a refused itinerary. Return goes back to Identify, and two minutes alone back to Start.
  /// </summary>
  public class TryAgainStage : Form
  {
    /// <summary>
    /// Static, so every TryAgainStage shares one timer. Each constructor adds a handler and
    /// restarts it, and both close paths remove the handler.
    /// </summary>
    private static System.Windows.Forms.Timer TimeoutTimer = new System.Windows.Forms.Timer();
    /// <summary>
    /// Static: each new instance replaces the delegate that all handlers invoke.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
    private DemoText textTitle;
    private DemoText textMsg;
    private DemoPicture pictureLogo;
    private DemoButton btnReturn;
    private DemoButton btnExit;
    /// <summary>
    /// Cleared on the first resize to full-screen size, so the button sizing in
    /// Start_ClientSizeChanged runs only once.
    /// </summary>
    private bool notInitted = true;
    private IContainer components = null;

    public TryAgainStage(Main.DelegateNextStage nextStage)
    {
      NextStage = nextStage;

      // initial screen is exit
      NextStage.Invoke(Main.Stages.Exit);

      InitializeComponent();
      this.TopMost = true;

      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      this.textTitle.FontName = Program.g_local.NormalFont;
      this.textTitle.Text = Program.g_local.GetLocalString("TryAgain Title");

      this.textMsg.FontName = Program.g_local.NormalFont;
      this.textMsg.Text = Program.g_local.GetLocalString("TryAgain Text");

      this.btnReturn.FontName = Program.g_local.NormalFont;
      this.btnReturn.Text = Program.g_local.GetLocalString("Return");

      // With the cursor turned off, the form takes its cursor from the file NULL.CUR and both
      // buttons hide theirs.
      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
      this.btnExit.ShowCursor(Program.g_showCursor);
      this.btnReturn.ShowCursor(Program.g_showCursor);
      if (Program.g_noExit) this.btnExit.Hide();

      TimeoutTimer.Tick += new EventHandler(TimeoutTimerEventProcessor);
      // 120000 ms gives two minutes before the timer reports Start.
      TimeoutTimer.Interval = 120000;  // in miliseconds
      TimeoutTimer.Start();
    } // end of TryAgainStage

    /// <summary>
    /// Stopping first means no Tick fires during the close. Close then runs OnFormClosed, where
    /// removing the already removed handler does nothing.
    /// </summary>
    private void InternalCloseForm()
    {
      TimeoutTimer.Stop();
      TimeoutTimer.Tick -= new EventHandler(TimeoutTimerEventProcessor);
      this.Close();
    } // end of InternalCloseForm

    // A close by any other path, such as the system's close key, stops the timer too.
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      TimeoutTimer.Stop();
      TimeoutTimer.Tick -= new EventHandler(TimeoutTimerEventProcessor);
      base.OnFormClosed(e);
    } // end of OnFormClosed

    private void Start_ClientSizeChanged(object sender, EventArgs e)
    {
      // Runs on each Resize, including the maximise in the constructor. The buttons are sized only
      // when the form matches the screen rectangle exactly, and the hidden Exit button is skipped.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height && notInitted)
      {
        notInitted = false;
        this.btnReturn.SetFinalSize();
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    private void btnReturn_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Identify);
      InternalCloseForm();
    } // end of btnReturn_Click

    private void btnExit_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Exit);
      InternalCloseForm();
    } // end of btnExit_Click()

    private void TimeoutTimerEventProcessor(Object myObject, EventArgs myEventArgs)
    {
      // back to beginning
      NextStage.Invoke(Main.Stages.Start);
      InternalCloseForm();
    } // end of TimeoutTimerEventProcessor

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      // The background image is disposed whatever the disposing flag, after any container
      // components.
      if (this.BackgroundImage != null) this.BackgroundImage.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      this.pictureLogo = new LormeDor.DemoPicture();
      this.textTitle = new LormeDor.DemoText();
      this.textMsg = new LormeDor.DemoText();
      this.btnReturn = new LormeDor.DemoButton();
      this.btnExit = new LormeDor.DemoButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureLogo
      // 
      this.pictureLogo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
      this.pictureLogo.BackgroundImage = global::VelbeTec.Properties.Resources.MainLogo;
      this.pictureLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.pictureLogo.FavorImageHeight = true;
      this.pictureLogo.InitialImage = null;
      this.pictureLogo.Location = new System.Drawing.Point(7, 2);
      this.pictureLogo.LockAspectRatio = true;
      this.pictureLogo.Name = "pictureLogo";
      this.pictureLogo.Size = new System.Drawing.Size(85, 108);
      this.pictureLogo.TabIndex = 3;
      this.pictureLogo.TabStop = false;
      this.pictureLogo.Transparent = true;
      // 
      // textTitle
      // 
      this.textTitle.Font = new System.Drawing.Font("Arial", 39.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
      this.textTitle.FontName = "Arial";
      this.textTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(96)))), ((int)(((byte)(152)))));
      this.textTitle.Location = new System.Drawing.Point(92, 92);
      this.textTitle.MultiLine = false;
      this.textTitle.Name = "textTitle";
      this.textTitle.Size = new System.Drawing.Size(621, 53);
      this.textTitle.TabIndex = 1;
      this.textTitle.Text = "We are sorry";
      this.textTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.textTitle.TextHeight = 0.75D;
      this.textTitle.Transparent = true;
      // 
      // textMsg
      // 
      this.textMsg.Font = new System.Drawing.Font("Arial", 45F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.textMsg.FontName = "Arial";
      this.textMsg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(96)))), ((int)(((byte)(152)))));
      this.textMsg.Location = new System.Drawing.Point(92, 190);
      this.textMsg.MultiLine = true;
      this.textMsg.Name = "textMsg";
      this.textMsg.Size = new System.Drawing.Size(621, 200);
      this.textMsg.TabIndex = 2;
      this.textMsg.Text = "Please try again, or ask an agent at the counter for help.";
      this.textMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.textMsg.TextHeight = 0.75D;
      this.textMsg.Transparent = true;
      // 
      // btnReturn
      // 
      this.btnReturn.BackColor = System.Drawing.Color.Transparent;
      this.btnReturn.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnReturn.FlatAppearance.BorderSize = 0;
      this.btnReturn.Font = new System.Drawing.Font("Arial", 58.70306F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnReturn.FontName = "Arial";
      this.btnReturn.ForeColor = System.Drawing.Color.Black;
      this.btnReturn.Location = new System.Drawing.Point(300, 460);
      this.btnReturn.MultiLine = false;
      this.btnReturn.Name = "btnReturn";
      this.btnReturn.NormalImage = global::VelbeTec.Properties.Resources.ButtonReturn;
      this.btnReturn.OverColor = System.Drawing.Color.SteelBlue;
      this.btnReturn.PressedColor = System.Drawing.Color.Orange;
      this.btnReturn.PressedOffset = new System.Drawing.Point(0, 0);
      this.btnReturn.Size = new System.Drawing.Size(200, 86);
      this.btnReturn.TabIndex = 6;
      this.btnReturn.Text = "Return";
      this.btnReturn.TextHeight = 0.75D;
      this.btnReturn.TextOffsetX = 0D;
      this.btnReturn.TextOffsetY = 0D;
      this.btnReturn.TextWidth = 0.75D;
      this.btnReturn.Transparent = true;
      this.btnReturn.UseVisualStyleBackColor = false;
      this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
      // 
      // btnExit
      // 
      this.btnExit.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnExit.Font = new System.Drawing.Font("Arial", 44.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
      this.btnExit.FontName = "Arial";
      this.btnExit.ForeColor = System.Drawing.Color.SteelBlue;
      this.btnExit.Location = new System.Drawing.Point(689, 5);
      this.btnExit.MultiLine = false;
      this.btnExit.Name = "btnExit";
      this.btnExit.NormalImage = global::VelbeTec.Properties.Resources.ButtonExit;
      this.btnExit.OverColor = System.Drawing.Color.SteelBlue;
      this.btnExit.PressedColor = System.Drawing.Color.Orange;
      this.btnExit.PressedOffset = new System.Drawing.Point(0, 0);
      this.btnExit.Size = new System.Drawing.Size(104, 56);
      this.btnExit.TabIndex = 7;
      this.btnExit.TextHeight = 0.75D;
      this.btnExit.TextOffsetX = 0D;
      this.btnExit.TextOffsetY = 0D;
      this.btnExit.TextWidth = 1D;
      this.btnExit.Transparent = true;
      this.btnExit.UseVisualStyleBackColor = true;
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // TryAgainStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnReturn);
      this.Controls.Add(this.textMsg);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Margin = new System.Windows.Forms.Padding(6);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TryAgainStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Try Again Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  } // End of class TryAgainStage
} // End of namespace VelbeTec
