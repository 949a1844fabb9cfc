/*
 * Shows a full-screen wait page whose hourglass image advances on each tick of a shared
 * half-second timer, then reports the next stage through the delegate passed to the constructor.
 * The constructor reports Exit first, so any close before the fourth tick leaves Exit as the
 * outcome. The fourth tick reports Accept, and the Exit button reports Exit again. Closing by the
 * form's own methods or by any other path stops the timer and detaches this form's Tick handler. A
 * Resize handler sizes the Exit button once the form reaches the screen's dimensions.
 */
using System;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
  public class WaitStage : Form
  {
    /// <summary>
    /// Static, so one timer serves every WaitStage. Each constructor adds a Tick handler, and
    /// closing the form removes it.
    /// </summary>
    private static System.Windows.Forms.Timer WaitTimer = new System.Windows.Forms.Timer();
    /// <summary>
    /// Static, so a later WaitStage replaces the delegate that every live instance's handlers
    /// invoke.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
    private DemoText textTitle;
    private DemoPicture pictureLogo;
    private DemoPicture pictureHourGlass;
    /// <summary>
    /// Tick counter: values 1 to 3 pick the next hourglass image, and 4 ends the stage.
    /// </summary>
    private int count = 0;
    private bool notInitted = true;
    private DemoButton btnExit;
    private IContainer components = null;

    public WaitStage(Main.DelegateNextStage nextStage)
    {
      NextStage = nextStage;

      // initial screen is exit
      NextStage.Invoke(Main.Stages.Exit);
      notInitted = true;

      InitializeComponent();

      this.TopMost = true;

      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      this.textTitle.FontName = Program.g_local.NormalFont;
      this.textTitle.Text  = Program.g_local.GetLocalString("Wait Title");

      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
      this.btnExit.ShowCursor(Program.g_showCursor);
      if (Program.g_noExit) this.btnExit.Hide();

      count = 0;
      WaitTimer.Tick += new EventHandler(WaitTimerEventProcessor);
      WaitTimer.Interval = 500;  // in miliseconds
      WaitTimer.Start();       
    } // end of WaitStage()

    private void InternalCloseForm()
    {
      WaitTimer.Stop();
      // The new delegate compares equal to the one added in the constructor because it targets the
      // same method on this instance. OnFormClosed then removes it again, which has no effect.
      WaitTimer.Tick -= new EventHandler(WaitTimerEventProcessor);
      this.Close();

    } // end of InternalCloseForm

    // A close by any other path, such as the system's close key, stops the timer too.
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      WaitTimer.Stop();
      WaitTimer.Tick -= new EventHandler(WaitTimerEventProcessor);
      base.OnFormClosed(e);
    } // end of OnFormClosed

    private void Start_ClientSizeChanged(object sender, EventArgs e)
    {
      // Resize fires on every size change. The flag makes the button sizing run only the first
      // time the form matches the screen size, and the sizing is skipped when the button is
      // hidden.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height && notInitted)
      {
        notInitted = false;
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    private void WaitTimerEventProcessor(Object myObject, EventArgs myEventArgs)
    {
      this.count++;
      // At 500 ms per tick, the fourth tick comes about two seconds after Start, after Sand2,
      // Sand3 and Sand4 have each shown for one interval.
      if (count == 4)
      {
        NextStage.Invoke(Main.Stages.Accept);
        InternalCloseForm();
      }
      else
      {
        switch (count)
        {
          case 1:
            this.pictureHourGlass.BackgroundImage = VelbeTec.Properties.Resources.Sand2;
            break;

          case 2:
            this.pictureHourGlass.BackgroundImage = VelbeTec.Properties.Resources.Sand3;
            break;

          case 3:
            this.pictureHourGlass.BackgroundImage = VelbeTec.Properties.Resources.Sand4;
            break;
        } // end of switch
      }
    } // end of WaitTimerEventProcessor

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
      // The form's background image is disposed here as well, whether or not disposing is true.
      if (this.BackgroundImage != null) this.BackgroundImage.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureLogo = new LormeDor.DemoPicture();
      this.textTitle = new LormeDor.DemoText();
      this.pictureHourGlass = new LormeDor.DemoPicture();
      this.btnExit = new LormeDor.DemoButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureHourGlass)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureLogo
      // 
      this.pictureLogo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
      this.pictureLogo.BackgroundImage = global::VelbeTec.Properties.Resources.MainLogo;
      this.pictureLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.pictureLogo.FavorImageHeight = true;
      this.pictureLogo.InitialImage = null;
      this.pictureLogo.Location = new System.Drawing.Point(6, 2);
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
      this.textTitle.Text = "Please wait...";
      this.textTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.textTitle.TextHeight = 0.75D;
      this.textTitle.Transparent = true;
      // 
      // pictureHourGlass
      // 
      this.pictureHourGlass.BackgroundImage = global::VelbeTec.Properties.Resources.Sand1;
      this.pictureHourGlass.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.pictureHourGlass.FavorImageHeight = true;
      this.pictureHourGlass.Location = new System.Drawing.Point(328, 184);
      this.pictureHourGlass.LockAspectRatio = true;
      this.pictureHourGlass.Name = "pictureHourGlass";
      this.pictureHourGlass.Size = new System.Drawing.Size(144, 260);
      this.pictureHourGlass.TabIndex = 4;
      this.pictureHourGlass.TabStop = false;
      this.pictureHourGlass.Transparent = true;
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
      this.btnExit.TabIndex = 6;
      this.btnExit.TextHeight = 0.75D;
      this.btnExit.TextOffsetX = 0D;
      this.btnExit.TextOffsetY = 0D;
      this.btnExit.TextWidth = 1D;
      this.btnExit.Transparent = true;
      this.btnExit.UseVisualStyleBackColor = true;
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // WaitStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.pictureHourGlass);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Margin = new System.Windows.Forms.Padding(6);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "WaitStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Wait Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureHourGlass)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  } // End of class WaitStage
} // End of namespace VelbeTec
