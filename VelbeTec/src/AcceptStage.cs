/*
 * Displays a full-screen itinerary page where the traveller accepts or refuses, and reports the
 * next stage through the delegate given to the constructor. The constructor first reports Exit and
 * builds the controls. It then stretches the form over Program.g_rScreen and fills in localized
 * text, the traveller from Program.g_traveller and today's date, and it starts a two-minute timer.
 * Accept reports BagCheck, Reject reports TryAgain, Exit reports Exit and the timer reports Start,
 * and each path then closes the form through InternalCloseForm. The first Resize that brings the
 * form to full screen size finishes the button sizing, once.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
  /// <summary>
  /// Shows the traveller's itinerary to accept or refuse.
  /// </summary>
  public class AcceptStage : Form
  {
    /// <summary>
    /// Static, so one timer is shared by every AcceptStage; each constructor adds a Tick handler
    /// and both close paths remove it again with an equal delegate (same method, same instance).
    /// </summary>
    private static System.Windows.Forms.Timer TimeoutTimer = new System.Windows.Forms.Timer();

    private DemoText textTitle;
    private DemoPicture pictureLogo;
    private DemoPicture pictureItinerary;
    private DemoText textName;
    private DemoText textFlight1;
    private DemoText textFlight2;
    private DemoText textDate;
    private DemoButton btnAccept;
    private DemoButton btnReject;
    private DemoButton btnExit;
    /// <summary>
    /// Guards Start_ClientSizeChanged so the buttons get their final size only once per form.
    /// </summary>
    private bool notInitted = true;
    /// <summary>
    /// Static, so it holds the delegate of the most recently built AcceptStage.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
    private IContainer components = null;

    public AcceptStage(Main.DelegateNextStage nextStage)
    {
      NextStage = nextStage;

      // initial screen is Exit
      NextStage.Invoke(Main.Stages.Exit);

      InitializeComponent();
      this.TopMost = true;

      // Location, Maximized and Size together put the form on the Program.g_rScreen rectangle;
      // Start_ClientSizeChanged waits for exactly that width and height.
      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      this.textTitle.FontName = Program.g_local.NormalFont;
      this.textTitle.Text = Program.g_local.GetLocalString("Accept Title");

      // The lines sit on the itinerary picture, so they scale from its design size.
      foreach (DemoText text in new DemoText[] { textName, textFlight1, textFlight2, textDate })
      {
        // Passes the itinerary picture's size, 520 by 300 from InitializeComponent, not the form's
        // size.
        text.SetBaseSize(this.pictureItinerary.Width, this.pictureItinerary.Height);
        text.FontName = Program.g_local.NormalFont;
      }
      // KeypadStage sets this when Enter is pressed with at least one digit typed.
      this.textName.Text = Program.g_traveller;
      this.textFlight1.Text = Program.g_local.GetLocalString("Flight Line 1");
      this.textFlight2.Text = Program.g_local.GetLocalString("Flight Line 2");
      // usflag writes the month first, ukflag the day first.
      this.textDate.Text = DateTime.Today.ToString(Program.g_usFlag ? "MM/dd/yyyy" : "dd/MM/yyyy", CultureInfo.InvariantCulture);

      this.btnAccept.FontName = Program.g_local.NormalFont;
      this.btnAccept.Text = Program.g_local.GetLocalString("Accept");
      this.btnReject.FontName = Program.g_local.NormalFont;
      this.btnReject.Text = Program.g_local.GetLocalString("Reject");

      // When the cursor is off, the form loads its cursor from the file NULL.CUR and each button
      // gets the same flag.
      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
      this.btnExit.ShowCursor(Program.g_showCursor);
      this.btnAccept.ShowCursor(Program.g_showCursor);
      this.btnReject.ShowCursor(Program.g_showCursor);
      // With g_noExit set, the Exit button is hidden and Start_ClientSizeChanged also skips its
      // sizing.
      if (Program.g_noExit) this.btnExit.Hide();

      TimeoutTimer.Tick += new EventHandler(TimeoutTimerEventProcessor);
      // 120000 ms is two minutes, counted from construction; button clicks do not restart it.
      TimeoutTimer.Interval = 120000;  // in miliseconds
      TimeoutTimer.Start();
    } // end of AcceptStage

    /// <summary>
    /// Stops and unsubscribes before Close so the shared timer no longer calls this form's handler;
    /// OnFormClosed repeats both steps, and a second Stop or removal changes nothing.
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
      // Example: on a 1280 by 1024 screen, Resize events at the designed 800 by 600 are ignored;
      // the first one at 1280 by 1024 sizes the buttons and clears notInitted.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height && notInitted)
      {
        notInitted = false;
        this.btnAccept.SetFinalSize();
        this.btnReject.SetFinalSize();
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    private void btnAccept_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.BagCheck);
      InternalCloseForm();
    } // end of btnAccept_Click

    private void btnReject_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.TryAgain);
      InternalCloseForm();
    } // end of btnReject_Click

    private void btnExit_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Exit);
      InternalCloseForm();
    } // end of btnExit_Click()

    /// <summary>
    /// Fires two minutes after construction unless a button closed the form first.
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
      if (this.BackgroundImage != null) this.BackgroundImage.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Lays out the controls at an 800 by 600 design size and wires each button's Click. The four
    /// text lines are added inside pictureItinerary, so their locations are relative to that
    /// picture. The constructor replaces the texts set here with localized strings.
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureLogo = new LormeDor.DemoPicture();
      this.textTitle = new LormeDor.DemoText();
      this.pictureItinerary = new LormeDor.DemoPicture();
      this.textName = new LormeDor.DemoText();
      this.textFlight1 = new LormeDor.DemoText();
      this.textFlight2 = new LormeDor.DemoText();
      this.textDate = new LormeDor.DemoText();
      this.btnAccept = new LormeDor.DemoButton();
      this.btnReject = new LormeDor.DemoButton();
      this.btnExit = new LormeDor.DemoButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureItinerary)).BeginInit();
      this.pictureItinerary.SuspendLayout();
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
      this.textTitle.Text = "Is this your itinerary?";
      // 
      // pictureItinerary
      // 
      this.pictureItinerary.BackgroundImage = global::VelbeTec.Properties.Resources.Itinerary;
      this.pictureItinerary.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.pictureItinerary.Controls.Add(this.textName);
      this.pictureItinerary.Controls.Add(this.textFlight1);
      this.pictureItinerary.Controls.Add(this.textFlight2);
      this.pictureItinerary.Controls.Add(this.textDate);
      this.pictureItinerary.Location = new System.Drawing.Point(140, 160);
      this.pictureItinerary.Name = "pictureItinerary";
      this.pictureItinerary.Size = new System.Drawing.Size(520, 300);
      this.pictureItinerary.TabIndex = 4;
      this.pictureItinerary.TabStop = false;
      // 
      // textName
      // 
      this.textName.Font = new System.Drawing.Font("Arial", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
      this.textName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(96)))), ((int)(((byte)(152)))));
      this.textName.Location = new System.Drawing.Point(24, 24);
      this.textName.Name = "textName";
      this.textName.Size = new System.Drawing.Size(472, 48);
      this.textName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // textFlight1
      // 
      this.textFlight1.Font = new System.Drawing.Font("Arial", 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.textFlight1.ForeColor = System.Drawing.Color.Black;
      this.textFlight1.Location = new System.Drawing.Point(24, 100);
      this.textFlight1.Name = "textFlight1";
      this.textFlight1.Size = new System.Drawing.Size(472, 40);
      this.textFlight1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.textFlight1.TextHeight = 0.7D;
      // 
      // textFlight2
      // 
      this.textFlight2.Font = new System.Drawing.Font("Arial", 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.textFlight2.ForeColor = System.Drawing.Color.Black;
      this.textFlight2.Location = new System.Drawing.Point(24, 152);
      this.textFlight2.Name = "textFlight2";
      this.textFlight2.Size = new System.Drawing.Size(472, 40);
      this.textFlight2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.textFlight2.TextHeight = 0.7D;
      // 
      // textDate
      // 
      this.textDate.Font = new System.Drawing.Font("Arial", 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.textDate.ForeColor = System.Drawing.Color.Black;
      this.textDate.Location = new System.Drawing.Point(24, 232);
      this.textDate.Name = "textDate";
      this.textDate.Size = new System.Drawing.Size(472, 40);
      this.textDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.textDate.TextHeight = 0.7D;
      // 
      // btnReject
      // 
      this.btnReject.Font = new System.Drawing.Font("Arial", 51.6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnReject.Location = new System.Drawing.Point(36, 495);
      this.btnReject.Name = "btnReject";
      this.btnReject.NormalImage = global::VelbeTec.Properties.Resources.ButtonReject;
      this.btnReject.OverColor = System.Drawing.Color.SteelBlue;
      this.btnReject.PressedColor = System.Drawing.Color.Orange;
      this.btnReject.Size = new System.Drawing.Size(200, 86);
      this.btnReject.TabIndex = 5;
      this.btnReject.Text = "Reject";
      this.btnReject.TextHeight = 0.6D;
      this.btnReject.TextWidth = 0.8D;
      this.btnReject.Click += new System.EventHandler(this.btnReject_Click);
      // 
      // btnAccept
      // 
      this.btnAccept.Font = new System.Drawing.Font("Arial", 51.6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnAccept.Location = new System.Drawing.Point(564, 495);
      this.btnAccept.Name = "btnAccept";
      this.btnAccept.NormalImage = global::VelbeTec.Properties.Resources.ButtonAccept;
      this.btnAccept.OverColor = System.Drawing.Color.SteelBlue;
      this.btnAccept.PressedColor = System.Drawing.Color.Orange;
      this.btnAccept.Size = new System.Drawing.Size(200, 86);
      this.btnAccept.TabIndex = 6;
      this.btnAccept.Text = "Accept";
      this.btnAccept.TextHeight = 0.6D;
      this.btnAccept.TextWidth = 0.8D;
      this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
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
      this.btnExit.TabIndex = 7;
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // AcceptStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnAccept);
      this.Controls.Add(this.btnReject);
      this.Controls.Add(this.pictureItinerary);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AcceptStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Accept Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureItinerary)).EndInit();
      this.pictureItinerary.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  } // end of AcceptStage class
} // End of namespace VelbeTec
