/*
 * Displays a full-screen page with four bag-count buttons, for none to three bags, plus Back and
 * Exit, and reports the next stage through the constructor's delegate. The constructor reports
 * Exit first, then builds, places and localizes the controls and starts a two-minute timer. Any
 * bag button reports Seating, Back reports Accept, Exit reports Exit and the timer reports Start.
 * Each of these paths then closes the form through InternalCloseForm. The first Resize at full
 * screen size sets the final size of every button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
  /// <summary>
  /// Screen where the traveller tells how many bags he checks, none to three.
  /// </summary>
  public class BagsStage : Form
  {
    /// <summary>
    /// Static, so it is shared by every BagsStage; the handler added in the constructor is removed
    /// by InternalCloseForm and OnFormClosed.
    /// </summary>
    private static System.Windows.Forms.Timer TimeoutTimer = new System.Windows.Forms.Timer();

    private DemoText textTitle;
    private DemoPicture pictureLogo;
    private DemoButton btnBags0;
    private DemoButton btnBags1;
    private DemoButton btnBags2;
    private DemoButton btnBags3;
    private DemoButton btnBack;
    private DemoButton btnExit;
    /// <summary>
    /// Keeps Start_ClientSizeChanged from resizing the buttons more than once.
    /// </summary>
    private bool notInitted = true;
    /// <summary>
    /// Static, so it holds the delegate of the most recently built BagsStage.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
    private IContainer components = null;

    public BagsStage(Main.DelegateNextStage nextStage)
    {
      NextStage = nextStage;

      // initial screen is Exit
      NextStage.Invoke(Main.Stages.Exit);

      InitializeComponent();
      this.TopMost = true;

      // Puts the form on the Program.g_rScreen rectangle, whose width and height
      // Start_ClientSizeChanged later waits for.
      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      this.textTitle.FontName = Program.g_local.NormalFont;
      this.textTitle.Text = Program.g_local.GetLocalString("Bags Title");

      // "Bags 0" to "Bags 3" label the buttons, and every one of them goes on to the seat map.
      DemoButton[] buttons = { btnBags0, btnBags1, btnBags2, btnBags3 };
      for (int i = 0; i < buttons.Length; i++)
      {
        buttons[i].FontName = Program.g_local.NormalFont;
        buttons[i].Text = Program.g_local.GetLocalString("Bags " + i);
        buttons[i].ShowCursor(Program.g_showCursor);
      }

      this.btnBack.FontName = Program.g_local.NormalFont;
      this.btnBack.Text = Program.g_local.GetLocalString("Back");

      // Hides the pointer by loading NULL.CUR when g_showCursor is off, and passes the same flag
      // to the buttons.
      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
      this.btnExit.ShowCursor(Program.g_showCursor);
      this.btnBack.ShowCursor(Program.g_showCursor);
      // A hidden Exit button is also left out of the sizing in Start_ClientSizeChanged.
      if (Program.g_noExit) this.btnExit.Hide();

      TimeoutTimer.Tick += new EventHandler(TimeoutTimerEventProcessor);
      // Two minutes from construction, not restarted by clicks.
      TimeoutTimer.Interval = 120000;  // in miliseconds
      TimeoutTimer.Start();
    } // end of BagsStage

    /// <summary>
    /// Stopping and unsubscribing first keeps the shared static timer from calling this form after
    /// it closes; repeating this in OnFormClosed has no further effect.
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
      // Example: with a 1024 by 768 screen, only the first Resize that reaches 1024 by 768 sizes
      // the six buttons; Resize events before and after it do nothing.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height && notInitted)
      {
        notInitted = false;
        this.btnBags0.SetFinalSize();
        this.btnBags1.SetFinalSize();
        this.btnBags2.SetFinalSize();
        this.btnBags3.SetFinalSize();
        this.btnBack.SetFinalSize();
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    /// <summary>
    /// All four bag buttons have this handler as their Click handler in InitializeComponent.
    /// </summary>
    private void btnBags_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Seating);
      InternalCloseForm();
    } // end of btnBags_Click

    private void btnBack_Click(object sender, EventArgs e)
    {
      // Back returns to the itinerary page.
      NextStage.Invoke(Main.Stages.Accept);
      InternalCloseForm();
    } // end of btnBack_Click

    private void btnExit_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Exit);
      InternalCloseForm();
    } // end of btnExit_Click()

    /// <summary>
    /// Runs when two minutes pass without a button closing the form.
    /// </summary>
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
      // The form's background image is disposed along with the form.
      if (this.BackgroundImage != null) this.BackgroundImage.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Lays out the controls at an 800 by 600 design size. The four 160 by 160 bag buttons are
    /// spaced 187 pixels apart, from x 40 to 601, and all share btnBags_Click. The constructor
    /// replaces the texts set here.
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureLogo = new LormeDor.DemoPicture();
      this.textTitle = new LormeDor.DemoText();
      this.btnBags0 = new LormeDor.DemoButton();
      this.btnBags1 = new LormeDor.DemoButton();
      this.btnBags2 = new LormeDor.DemoButton();
      this.btnBags3 = new LormeDor.DemoButton();
      this.btnBack = new LormeDor.DemoButton();
      this.btnExit = new LormeDor.DemoButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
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
      this.textTitle.Text = "How many bags are you checking?";
      // 
      // btnBags0
      // 
      this.btnBags0.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnBags0.ForeColor = System.Drawing.Color.SteelBlue;
      this.btnBags0.Location = new System.Drawing.Point(40, 190);
      this.btnBags0.Name = "btnBags0";
      this.btnBags0.NormalImage = global::VelbeTec.Properties.Resources.Bags0;
      this.btnBags0.OverColor = System.Drawing.Color.SteelBlue;
      this.btnBags0.PressedColor = System.Drawing.Color.Orange;
      this.btnBags0.Size = new System.Drawing.Size(160, 160);
      this.btnBags0.TabIndex = 4;
      this.btnBags0.Text = "No bags";
      this.btnBags0.TextHeight = 0.15D;
      this.btnBags0.TextOffsetY = 0.35D;
      this.btnBags0.TextWidth = 0.9D;
      this.btnBags0.Click += new System.EventHandler(this.btnBags_Click);
      // 
      // btnBags1
      // 
      this.btnBags1.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnBags1.ForeColor = System.Drawing.Color.SteelBlue;
      this.btnBags1.Location = new System.Drawing.Point(227, 190);
      this.btnBags1.Name = "btnBags1";
      this.btnBags1.NormalImage = global::VelbeTec.Properties.Resources.Bags1;
      this.btnBags1.OverColor = System.Drawing.Color.SteelBlue;
      this.btnBags1.PressedColor = System.Drawing.Color.Orange;
      this.btnBags1.Size = new System.Drawing.Size(160, 160);
      this.btnBags1.TabIndex = 5;
      this.btnBags1.Text = "One bag";
      this.btnBags1.TextHeight = 0.15D;
      this.btnBags1.TextOffsetY = 0.35D;
      this.btnBags1.TextWidth = 0.9D;
      this.btnBags1.Click += new System.EventHandler(this.btnBags_Click);
      // 
      // btnBags2
      // 
      this.btnBags2.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnBags2.ForeColor = System.Drawing.Color.SteelBlue;
      this.btnBags2.Location = new System.Drawing.Point(414, 190);
      this.btnBags2.Name = "btnBags2";
      this.btnBags2.NormalImage = global::VelbeTec.Properties.Resources.Bags2;
      this.btnBags2.OverColor = System.Drawing.Color.SteelBlue;
      this.btnBags2.PressedColor = System.Drawing.Color.Orange;
      this.btnBags2.Size = new System.Drawing.Size(160, 160);
      this.btnBags2.TabIndex = 6;
      this.btnBags2.Text = "Two bags";
      this.btnBags2.TextHeight = 0.15D;
      this.btnBags2.TextOffsetY = 0.35D;
      this.btnBags2.TextWidth = 0.9D;
      this.btnBags2.Click += new System.EventHandler(this.btnBags_Click);
      // 
      // btnBags3
      // 
      this.btnBags3.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnBags3.ForeColor = System.Drawing.Color.SteelBlue;
      this.btnBags3.Location = new System.Drawing.Point(601, 190);
      this.btnBags3.Name = "btnBags3";
      this.btnBags3.NormalImage = global::VelbeTec.Properties.Resources.Bags3;
      this.btnBags3.OverColor = System.Drawing.Color.SteelBlue;
      this.btnBags3.PressedColor = System.Drawing.Color.Orange;
      this.btnBags3.Size = new System.Drawing.Size(160, 160);
      this.btnBags3.TabIndex = 7;
      this.btnBags3.Text = "Three bags";
      this.btnBags3.TextHeight = 0.15D;
      this.btnBags3.TextOffsetY = 0.35D;
      this.btnBags3.TextWidth = 0.9D;
      this.btnBags3.Click += new System.EventHandler(this.btnBags_Click);
      // 
      // btnBack
      // 
      this.btnBack.Font = new System.Drawing.Font("Arial", 58.70306F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnBack.ForeColor = System.Drawing.Color.Black;
      this.btnBack.Location = new System.Drawing.Point(23, 495);
      this.btnBack.Name = "btnBack";
      this.btnBack.NormalImage = global::VelbeTec.Properties.Resources.ButtonBack;
      this.btnBack.OverColor = System.Drawing.Color.SteelBlue;
      this.btnBack.PressedColor = System.Drawing.Color.Orange;
      this.btnBack.Size = new System.Drawing.Size(154, 86);
      this.btnBack.TabIndex = 8;
      this.btnBack.Text = "Back";
      this.btnBack.TextWidth = 0.75D;
      this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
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
      this.btnExit.TabIndex = 9;
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // BagsStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnBack);
      this.Controls.Add(this.btnBags3);
      this.Controls.Add(this.btnBags2);
      this.Controls.Add(this.btnBags1);
      this.Controls.Add(this.btnBags0);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BagsStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Bags Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  } // end of BagsStage class
} // End of namespace VelbeTec
