/*
 * Shows a full-screen prompt for a card swipe, reads the card reader's keystrokes, and reports the
 * next stage through the delegate passed in. The constructor records Exit as the next stage, fits
 * the form to Program.g_rScreen, resets the reader and starts a timeout. A completed read reports
 * Wait, Back reports Identify, Exit reports Exit and the timeout reports Start. Each of these
 * paths then calls InternalCloseForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
  /// <summary>
  /// Asks for a card swipe. The card reader input arrives as keystrokes.
  /// </summary>
  public class SwipeStage : Form
  {
    /// <summary>
    /// Static, so every SwipeStage shares one timer. Each constructor adds a handler and restarts
    /// it, and both close paths remove the handler again.
    /// </summary>
    private static System.Windows.Forms.Timer TimeoutTimer = new System.Windows.Forms.Timer();
    /// <summary>
    /// Also static, so each new SwipeStage replaces the delegate that every handler invokes.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
    private DemoText textTitle;
    private DemoPicture pictureLogo;
    private DemoAnimStack animCard;
    private DemoButton btnBack;
    private DemoButton btnExit;
    /// <summary>
    /// Cleared on the first resize to full-screen size, so the button sizing in
    /// Start_ClientSizeChanged runs only once.
    /// </summary>
    private bool notInitted = true;
    private IContainer components = null;

    public SwipeStage(Main.DelegateNextStage nextStage)
    {
      NextStage = nextStage;

      // initial screen is exit
      NextStage.Invoke(Main.Stages.Exit);

      InitializeComponent();
      this.TopMost = true;

      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      // Reset MSR status
      Program.ResetMSR();

      this.textTitle.FontName = Program.g_local.NormalFont;
      this.textTitle.Text = Program.g_local.GetLocalString("Swipe Title");

      this.btnBack.FontName = Program.g_local.NormalFont;
      this.btnBack.Text = Program.g_local.GetLocalString("Back");

      // With the cursor turned off, the form loads its cursor from the file NULL.CUR and both
      // buttons hide theirs.
      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
      this.btnExit.ShowCursor(Program.g_showCursor);
      this.btnBack.ShowCursor(Program.g_showCursor);
      if (Program.g_noExit) this.btnExit.Hide();

      // The card slides through the reader, again and again.
      if (Program.g_showanimation != Program.AnimationLevels.None)
      {
        this.animCard.LinearAnimation(new PointF(25, 40), new PointF(75, 40), new SizeF(48, 50), new SizeF(48, 50),
          30, 25, 0.5f, 0, 1, false, DemoAnimStack.Movements.Linear, 0);
        this.animCard.StartAnimation();
      }

      TimeoutTimer.Tick += new EventHandler(TimeoutTimerEventProcessor);
      // 120000 ms gives two minutes without a completed swipe before the timer reports Start.
      TimeoutTimer.Interval = 120000;  // in miliseconds
      TimeoutTimer.Start();
    } // end of SwipeStage

    /// <summary>
    /// Stops the timer before unhooking it so no further Tick reaches this form, then stops the
    /// card animation and closes. Close also runs OnFormClosed, whose second removal of the handler
    /// does nothing.
    /// </summary>
    private void InternalCloseForm()
    {
      TimeoutTimer.Stop();
      TimeoutTimer.Tick -= new EventHandler(TimeoutTimerEventProcessor);
      this.animCard.StopAnimation();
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
      // Resize fires on every size change, including the maximise in the constructor. The buttons
      // are sized only when the form matches the screen rectangle exactly, and the hidden Exit
      // button is skipped.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height && notInitted)
      {
        notInitted = false;
        this.btnBack.SetFinalSize();
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    /// <summary>
    /// KeyPreview lets the form see reader keystrokes first. Each one is marked handled so that
    /// none reaches a button.
    /// </summary>
    private void SwipeStage_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (Program.MSRKey(e.KeyChar))
      { // MSR is done reading
        NextStage.Invoke(Main.Stages.Wait);
        InternalCloseForm();
      }
      e.Handled = true;
    } // end of SwipeStage_KeyPress

    private void btnBack_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Identify);
      InternalCloseForm();
    } // end of btnBack_Click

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
      this.animCard = new LormeDor.DemoAnimStack();
      this.btnBack = new LormeDor.DemoButton();
      this.btnExit = new LormeDor.DemoButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.animCard)).BeginInit();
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
      this.textTitle.Text = "Please swipe your card";
      this.textTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.textTitle.TextHeight = 0.75D;
      this.textTitle.Transparent = true;
      // 
      // animCard
      // 
      this.animCard.AnimImage = global::VelbeTec.Properties.Resources.MSRCard;
      this.animCard.BottomImage = global::VelbeTec.Properties.Resources.MSRBottom;
      this.animCard.ImagePosBottom = new System.Drawing.Point(100, 130);
      this.animCard.ImageSizeBottom = new System.Drawing.Size(300, 80);
      this.animCard.TopImage = global::VelbeTec.Properties.Resources.MSRTop;
      this.animCard.ImagePosTop = new System.Drawing.Point(100, 170);
      this.animCard.ImageSizeTop = new System.Drawing.Size(300, 80);
      this.animCard.Location = new System.Drawing.Point(150, 170);
      this.animCard.Name = "animCard";
      this.animCard.Size = new System.Drawing.Size(500, 300);
      this.animCard.TabIndex = 4;
      this.animCard.TabStop = false;
      // 
      // btnBack
      // 
      this.btnBack.BackColor = System.Drawing.Color.Transparent;
      this.btnBack.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnBack.FlatAppearance.BorderSize = 0;
      this.btnBack.Font = new System.Drawing.Font("Arial", 58.70306F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnBack.FontName = "Arial";
      this.btnBack.ForeColor = System.Drawing.Color.Black;
      this.btnBack.Location = new System.Drawing.Point(23, 495);
      this.btnBack.MultiLine = false;
      this.btnBack.Name = "btnBack";
      this.btnBack.NormalImage = global::VelbeTec.Properties.Resources.ButtonBack;
      this.btnBack.OverColor = System.Drawing.Color.SteelBlue;
      this.btnBack.PressedColor = System.Drawing.Color.Orange;
      this.btnBack.PressedOffset = new System.Drawing.Point(0, 0);
      this.btnBack.Size = new System.Drawing.Size(154, 86);
      this.btnBack.TabIndex = 6;
      this.btnBack.Text = "Back";
      this.btnBack.TextHeight = 0.75D;
      this.btnBack.TextOffsetX = 0D;
      this.btnBack.TextOffsetY = 0D;
      this.btnBack.TextWidth = 0.75D;
      this.btnBack.Transparent = true;
      this.btnBack.UseVisualStyleBackColor = false;
      this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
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
      // SwipeStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnBack);
      this.Controls.Add(this.animCard);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Margin = new System.Windows.Forms.Padding(6);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SwipeStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Swipe Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SwipeStage_KeyPress);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.animCard)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  } // End of class SwipeStage
} // End of namespace VelbeTec
