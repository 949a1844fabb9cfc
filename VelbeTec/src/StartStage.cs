/*
 * Shows the full-screen welcome page on the chosen monitor and reports the traveller's choice
 * through the delegate given to the constructor. The constructor registers Exit as the next stage.
 * Touching Start registers Identify and the Exit button registers Exit, and both then close the
 * form. At the Maximum animation level, a jet animation runs until InternalCloseForm stops it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
  /// <summary>
  /// Welcome screen. It waits for a touch, so it has no timeout.
  /// </summary>
  public class StartStage : Form
  {
    /// <summary>
    /// Static and overwritten by each constructor, so it holds the delegate of the latest
    /// StartStage.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
    private DemoText textTitle;
    private DemoPicture pictureLogo;
    private DemoPicture pictureLogoSwoosh;
    private DemoAnimStack animJet;
    private DemoButton btnStart;
    private DemoButton btnExit;
    private bool notInitted = true;
    private IContainer components = null;

    public StartStage(Main.DelegateNextStage nextStage)
    {
      NextStage = nextStage;

      // initial screen is exit
      NextStage.Invoke(Main.Stages.Exit);

      InitializeComponent();
      this.TopMost = true;

      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      this.textTitle.FontName = Program.g_local.FancyFont;
      this.textTitle.Text = Program.g_local.GetLocalString("Start Title");

      this.btnStart.FontName = Program.g_local.NormalFont;
      this.btnStart.Text = Program.g_local.GetLocalString("Start Text");

      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
      this.btnExit.ShowCursor(Program.g_showCursor);
      this.btnStart.ShowCursor(Program.g_showCursor);
      // With noexit the Exit button is hidden, and Start_ClientSizeChanged skips sizing it.
      if (Program.g_noExit) this.btnExit.Hide();

      // The jet crosses the swoosh from left to right every few seconds.
      if (Program.g_showanimation == Program.AnimationLevels.Maximum)
      {
        // Minimal and None leave the jet unanimated; only Maximum sets up the animation and starts
        // it.
        this.animJet.LinearAnimation(new PointF(-20, 50), new PointF(120, 50), new SizeF(35, 80), new SizeF(35, 80),
          70, 25, 0.5f, 0, 3, false, DemoAnimStack.Movements.Linear, 0);
        this.animJet.StartAnimation();
      }
    } // end of StartStage

    private void InternalCloseForm()
    {
      // Runs for both buttons, whichever animation level was chosen, so StopAnimation is also
      // called when no animation was started.
      this.animJet.StopAnimation();
      this.Close();
    } // end of InternalCloseForm

    private void Start_ClientSizeChanged(object sender, EventArgs e)
    {
      // Acts once, on the first Resize at which the form matches the size of g_rScreen, and sizes
      // Exit only when it is shown.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height && notInitted)
      {
        notInitted = false;
        this.btnStart.SetFinalSize();
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    private void btnStart_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Identify);
      InternalCloseForm();
    } // end of btnStart_Click()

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
    /// <summary>
    /// Designer layout for an 800x600 client area; the Resize handler wired at the end completes
    /// the sizing once the form is maximized.
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureLogo = new LormeDor.DemoPicture();
      this.textTitle = new LormeDor.DemoText();
      this.animJet = new LormeDor.DemoAnimStack();
      this.pictureLogoSwoosh = new LormeDor.DemoPicture();
      this.btnStart = new LormeDor.DemoButton();
      this.btnExit = new LormeDor.DemoButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.animJet)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogoSwoosh)).BeginInit();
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
      this.textTitle.Font = new System.Drawing.Font("Arial", 49.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
      this.textTitle.FontName = "Arial";
      this.textTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(96)))), ((int)(((byte)(152)))));
      this.textTitle.Location = new System.Drawing.Point(92, 40);
      this.textTitle.MultiLine = false;
      this.textTitle.Name = "textTitle";
      this.textTitle.Size = new System.Drawing.Size(621, 66);
      this.textTitle.TabIndex = 1;
      this.textTitle.Text = "Welcome";
      this.textTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.textTitle.TextHeight = 0.75D;
      this.textTitle.Transparent = true;
      // 
      // animJet
      // 
      this.animJet.AnimImage = global::VelbeTec.Properties.Resources.ObsalinJetTrans2;
      this.animJet.BottomImage = global::VelbeTec.Properties.Resources.Swoosh;
      this.animJet.ImagePosBottom = new System.Drawing.Point(0, 0);
      this.animJet.ImageSizeBottom = new System.Drawing.Size(800, 150);
      this.animJet.Location = new System.Drawing.Point(0, 120);
      this.animJet.Name = "animJet";
      this.animJet.Size = new System.Drawing.Size(800, 150);
      this.animJet.TabIndex = 4;
      this.animJet.TabStop = false;
      // 
      // pictureLogoSwoosh
      // 
      this.pictureLogoSwoosh.BackgroundImage = global::VelbeTec.Properties.Resources.LogoSwoosh;
      this.pictureLogoSwoosh.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.pictureLogoSwoosh.Location = new System.Drawing.Point(40, 340);
      this.pictureLogoSwoosh.LockAspectRatio = true;
      this.pictureLogoSwoosh.Name = "pictureLogoSwoosh";
      this.pictureLogoSwoosh.Size = new System.Drawing.Size(390, 130);
      this.pictureLogoSwoosh.TabIndex = 5;
      this.pictureLogoSwoosh.TabStop = false;
      this.pictureLogoSwoosh.Transparent = true;
      // 
      // btnStart
      // 
      this.btnStart.BackColor = System.Drawing.Color.Transparent;
      this.btnStart.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnStart.FlatAppearance.BorderSize = 0;
      this.btnStart.Font = new System.Drawing.Font("Arial", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnStart.FontName = "Arial";
      this.btnStart.ForeColor = System.Drawing.Color.SteelBlue;
      this.btnStart.Location = new System.Drawing.Point(500, 290);
      this.btnStart.MultiLine = true;
      this.btnStart.Name = "btnStart";
      this.btnStart.NormalImage = global::VelbeTec.Properties.Resources.ButtonHuge;
      this.btnStart.OverColor = System.Drawing.Color.SteelBlue;
      this.btnStart.PressedColor = System.Drawing.Color.Orange;
      this.btnStart.PressedOffset = new System.Drawing.Point(0, 0);
      this.btnStart.Size = new System.Drawing.Size(216, 257);
      this.btnStart.TabIndex = 0;
      this.btnStart.Text = "Touch here to check in";
      this.btnStart.TextHeight = 0.5D;
      this.btnStart.TextOffsetX = -0.05D;
      this.btnStart.TextOffsetY = 0D;
      this.btnStart.TextWidth = 0.9D;
      this.btnStart.Transparent = true;
      this.btnStart.UseVisualStyleBackColor = false;
      this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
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
      // StartStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnStart);
      this.Controls.Add(this.pictureLogoSwoosh);
      this.Controls.Add(this.animJet);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Margin = new System.Windows.Forms.Padding(6);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "StartStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Start Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.animJet)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogoSwoosh)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  } // End of class StartStage
} // End of namespace VelbeTec
