/*
 * Shows the boarding-pass printing screen as one modal stage in the flow that Main runs. The
 * constructor first reports Exit as the next stage, then starts the pass animation, calls
 * Program.Printer and starts a shared three-second timer. When the timer fires, the stage reports
 * ThankYou and closes; the exit button reports Exit and closes instead. Both paths go through
 * InternalCloseForm, and OnFormClosed detaches the timer handler on any other close, so a later
 * PrintingStage does not inherit a stale handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
  /// <summary>
  /// Prints the boarding pass: the pass slides out of the printer, then the Thank You stage
  /// follows on its own.
  /// </summary>
  public class PrintingStage : Form
  {
    /// <summary>
    /// Static, so one timer serves every PrintingStage. Each constructor adds a Tick handler, and
    /// closing the form removes it.
    /// </summary>
    private static System.Windows.Forms.Timer PrintTimer = new System.Windows.Forms.Timer();

    private DemoText textTitle;
    private DemoPicture pictureLogo;
    private DemoAnimStack animPrinter;
    private DemoButton btnExit;
    private bool notInitted = true;
    /// <summary>
    /// Static, so each new PrintingStage replaces the delegate held for the one before; the
    /// handlers read it when they fire.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
    private IContainer components = null;

    public PrintingStage(Main.DelegateNextStage nextStage)
    {
      // Reporting Exit up front means any close that skips the timer and button handlers, such as
      // Main's timeout closing the top form, ends the stage loop rather than showing this stage
      // again.
      NextStage = nextStage;

      // initial screen is Exit
      NextStage.Invoke(Main.Stages.Exit);

      InitializeComponent();
      this.TopMost = true;

      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      this.textTitle.FontName = Program.g_local.NormalFont;
      this.textTitle.Text = Program.g_local.GetLocalString("Printing Title");

      // The blank cursor is loaded by file name whenever the cursor is to be hidden.
      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
      this.btnExit.ShowCursor(Program.g_showCursor);
      if (Program.g_noExit) this.btnExit.Hide();

      // The pass slides from under the upper tray onto the lower one in two seconds, in percent
      // of the printer picture. Without animation it lies still where it ends.
      PointF passOut = new PointF(50, 70);
      PointF passIn = (Program.g_showanimation == Program.AnimationLevels.None) ? passOut : new PointF(50, 17);
      this.animPrinter.LinearAnimation(passIn, passOut, new SizeF(70, 28), new SizeF(70, 28),
        20, 10, 0, 2, 0, false, DemoAnimStack.Movements.Linear, 0);
      this.animPrinter.StartAnimation();
      Program.Printer();

      // ThankYou follows once the pass has been out for a second.
      PrintTimer.Tick += new EventHandler(PrintTimerEventProcessor);
      PrintTimer.Interval = 3000;  // in miliseconds
      PrintTimer.Start();
    } // end of PrintingStage

    private void InternalCloseForm()
    {
      PrintTimer.Stop();
      // A fresh delegate removes the earlier one because delegates compare equal by target and
      // method; OnFormClosed repeats the removal, which then does nothing.
      PrintTimer.Tick -= new EventHandler(PrintTimerEventProcessor);
      this.animPrinter.StopAnimation();
      this.Close();
    } // end of InternalCloseForm

    // A close by any other path, such as the system's close key, stops the timer too.
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      PrintTimer.Stop();
      PrintTimer.Tick -= new EventHandler(PrintTimerEventProcessor);
      base.OnFormClosed(e);
    } // end of OnFormClosed

    private void Start_ClientSizeChanged(object sender, EventArgs e)
    {
      // Runs on every Resize, but the exit button is sized only once, when the form first reaches
      // the configured screen size, and only if the button is shown.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height && notInitted)
      {
        notInitted = false;
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    private void PrintTimerEventProcessor(Object myObject, EventArgs myEventArgs)
    {
      // The next stage is reported before closing, since Main's loop reads it as soon as
      // ShowDialog returns.
      NextStage.Invoke(Main.Stages.ThankYou);
      InternalCloseForm();
    } // end of PrintTimerEventProcessor

    private void btnExit_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Exit);
      InternalCloseForm();
    } // end of btnExit_Click()

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      if (this.BackgroundImage != null) this.BackgroundImage.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      this.pictureLogo = new LormeDor.DemoPicture();
      this.textTitle = new LormeDor.DemoText();
      this.animPrinter = new LormeDor.DemoAnimStack();
      this.btnExit = new LormeDor.DemoButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.animPrinter)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureLogo
      // 
      this.pictureLogo.BackgroundImage = global::VelbeTec.Properties.Resources.MainLogo;
      this.pictureLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.pictureLogo.FavorImageHeight = true;
      this.pictureLogo.Location = new System.Drawing.Point(7, 2);
      this.pictureLogo.LockAspectRatio = true;
      this.pictureLogo.Name = "pictureLogo";
      this.pictureLogo.Size = new System.Drawing.Size(85, 108);
      this.pictureLogo.TabIndex = 3;
      this.pictureLogo.TabStop = false;
      // 
      // textTitle
      // 
      this.textTitle.Font = new System.Drawing.Font("Arial", 39.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
      this.textTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(96)))), ((int)(((byte)(152)))));
      this.textTitle.Location = new System.Drawing.Point(92, 92);
      this.textTitle.Name = "textTitle";
      this.textTitle.Size = new System.Drawing.Size(621, 53);
      this.textTitle.TabIndex = 1;
      this.textTitle.Text = "Printing your boarding pass...";
      // 
      // animPrinter
      // 
      this.animPrinter.AnimImage = global::VelbeTec.Properties.Resources.BoardingPass;
      this.animPrinter.BottomImage = global::VelbeTec.Properties.Resources.LowerTray;
      this.animPrinter.ImagePosBottom = new System.Drawing.Point(0, 280);
      this.animPrinter.ImagePosTop = new System.Drawing.Point(0, 40);
      this.animPrinter.ImageSizeBottom = new System.Drawing.Size(360, 44);
      this.animPrinter.ImageSizeTop = new System.Drawing.Size(360, 44);
      this.animPrinter.Location = new System.Drawing.Point(220, 170);
      this.animPrinter.Name = "animPrinter";
      this.animPrinter.Size = new System.Drawing.Size(360, 360);
      this.animPrinter.TabIndex = 4;
      this.animPrinter.TabStop = false;
      this.animPrinter.TopImage = global::VelbeTec.Properties.Resources.UpperTray;
      // 
      // btnExit
      // 
      this.btnExit.Font = new System.Drawing.Font("Arial", 44.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
      this.btnExit.ForeColor = System.Drawing.Color.SteelBlue;
      this.btnExit.Location = new System.Drawing.Point(689, 5);
      this.btnExit.Name = "btnExit";
      this.btnExit.NormalImage = global::VelbeTec.Properties.Resources.ButtonExit;
      this.btnExit.OverColor = System.Drawing.Color.SteelBlue;
      this.btnExit.PressedColor = System.Drawing.Color.Orange;
      this.btnExit.Size = new System.Drawing.Size(104, 56);
      this.btnExit.TabIndex = 6;
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // PrintingStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.animPrinter);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PrintingStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Printing Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.animPrinter)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  } // end of PrintingStage class
} // End of namespace VelbeTec
