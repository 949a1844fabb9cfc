/*
 * Shows the seat map full screen on the chosen monitor and reports the traveller's choice through
 * the delegate passed to the constructor. The constructor registers Exit as the next stage.
 * Accept, Back, Exit or the two-minute timeout then each register their own stage and close the
 * form. Seats reports its scroll position through SeatsStatus, which enables or disables the up
 * and down buttons. The timer is static, so every instance shares it, and each close path stops it
 * and removes this form's handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
  /// <summary>
  /// Seat map where the traveller scrolls the cabin and picks a seat.
  /// </summary>
  public class SeatStage : Form
  {
    /// <summary>
    /// Seats reports through this when the map reaches an end of its scroll range or leaves it.
    /// </summary>
    public delegate void DelegateSeatsStatus(Seats.SeatStatus status);

    /// <summary>
    /// Static, so each new SeatStage subscribes to this same timer. Removing the handler on close
    /// keeps an old form's handler from firing while a later form is open.
    /// </summary>
    private static System.Windows.Forms.Timer TimeoutTimer = new System.Windows.Forms.Timer();

    private DemoText textTitle;
    private DemoPicture pictureLogo;
    private DemoPicture pictureSeatBack;
    private Seats seats;
    private DemoButton btnUp;
    private DemoButton btnDown;
    private DemoButton btnAccept;
    private DemoButton btnBack;
    private DemoButton btnExit;
    private bool notInitted = true;
    /// <summary>
    /// Static and overwritten by each constructor, so it holds the delegate of the most recently
    /// built SeatStage.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
    private IContainer components = null;

    public SeatStage(Main.DelegateNextStage nextStage)
    {
      NextStage = nextStage;

      // initial screen is Exit
      NextStage.Invoke(Main.Stages.Exit);

      InitializeComponent();
      this.TopMost = true;

      // Seats calls back through this when the map reaches or leaves an end of its scroll range.
      this.seats.SetStatusDelegate(new DelegateSeatsStatus(SeatsStatus));

      // The location is placed on the chosen display before the window is maximized, so the form
      // maximizes on that display rather than on the primary one.
      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      this.textTitle.FontName = Program.g_local.NormalFont;
      this.textTitle.Text = Program.g_local.GetLocalString("Seat Title");

      this.btnAccept.FontName = Program.g_local.NormalFont;
      this.btnAccept.Text = Program.g_local.GetLocalString("Accept");

      this.btnBack.FontName = Program.g_local.NormalFont;
      this.btnBack.Text = Program.g_local.GetLocalString("Back");

      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
      this.btnExit.ShowCursor(Program.g_showCursor);
      this.btnUp.ShowCursor(Program.g_showCursor);
      this.btnDown.ShowCursor(Program.g_showCursor);
      this.btnAccept.ShowCursor(Program.g_showCursor);
      this.btnBack.ShowCursor(Program.g_showCursor);
      // With noexit the Exit button is hidden, and Start_ClientSizeChanged also skips sizing it.
      if (Program.g_noExit) this.btnExit.Hide();

      TimeoutTimer.Tick += new EventHandler(TimeoutTimerEventProcessor);
      // 120000 ms is two minutes, counted from construction, because nothing in this form restarts
      // the timer.
      TimeoutTimer.Interval = 120000;  // in miliseconds
      TimeoutTimer.Start();
    } // end of SeatStage

    private void InternalCloseForm()
    {
      // Close raises OnFormClosed, which repeats these two steps; removing a handler that is no
      // longer attached has no effect.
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
      // Resize can fire several times while the window maximizes. Only the first time the form
      // exactly matches the size of g_rScreen are the controls given their final size, and
      // notInitted keeps this to one pass.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height && notInitted)
      {
        notInitted = false;
        this.seats.SetFinalSize();
        this.btnUp.SetFinalSize();
        this.btnDown.SetFinalSize();
        this.btnAccept.SetFinalSize();
        this.btnBack.SetFinalSize();
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    /// <summary>
    /// Seats names an end by the way the artwork moved: ScrolledToBottom when the first row shows
    /// and the map can go no further up, ScrolledToTop when the last row shows.
    /// </summary>
    private void SeatsStatus(Seats.SeatStatus status)
    {
      // Any other status, such as having left an end, enables both buttons.
      this.btnUp.Enabled = (status != Seats.SeatStatus.ScrolledToBottom);
      this.btnDown.Enabled = (status != Seats.SeatStatus.ScrolledToTop);
    } // end of SeatsStatus

    private void btnUp_Click(object sender, EventArgs e)
    {
      this.seats.ScrollUp();
    } // end of btnUp_Click

    private void btnDown_Click(object sender, EventArgs e)
    {
      this.seats.ScrollDown();
    } // end of btnDown_Click

    private void btnAccept_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.BoardingPass);
      InternalCloseForm();
    } // end of btnAccept_Click

    private void btnBack_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.BagCheck);
      InternalCloseForm();
    } // end of btnBack_Click

    private void btnExit_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Exit);
      InternalCloseForm();
    } // end of btnExit_Click()

    private void TimeoutTimerEventProcessor(Object myObject, EventArgs myEventArgs)
    {
      // back to beginning; a dialog on top, the upgrade, is closed first and the stage once
      // the dialog's loop has ended
      NextStage.Invoke(Main.Stages.Start);
      // OpenForms keeps forms in the order they opened, so the last entry is the newest form. When
      // this stage is itself on top, nothing extra is closed.
      Form top = Application.OpenForms[Application.OpenForms.Count - 1];
      if (top != this) top.Close();
      BeginInvoke(new MethodInvoker(InternalCloseForm));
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
    /// Lays the controls out for an 800x600 client area. The constructor then resizes the form to
    /// g_rScreen, and the Resize handler wired at the end does the final sizing.
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureLogo = new LormeDor.DemoPicture();
      this.textTitle = new LormeDor.DemoText();
      this.pictureSeatBack = new LormeDor.DemoPicture();
      this.seats = new VelbeTec.Seats();
      this.btnUp = new LormeDor.DemoButton();
      this.btnDown = new LormeDor.DemoButton();
      this.btnAccept = new LormeDor.DemoButton();
      this.btnBack = new LormeDor.DemoButton();
      this.btnExit = new LormeDor.DemoButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureSeatBack)).BeginInit();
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
      this.textTitle.Text = "Choose your seat";
      // 
      // pictureSeatBack
      // 
      this.pictureSeatBack.BackgroundImage = global::VelbeTec.Properties.Resources.SeatSelectBack;
      this.pictureSeatBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.pictureSeatBack.Location = new System.Drawing.Point(220, 150);
      this.pictureSeatBack.Name = "pictureSeatBack";
      this.pictureSeatBack.Size = new System.Drawing.Size(360, 440);
      this.pictureSeatBack.TabIndex = 4;
      this.pictureSeatBack.TabStop = false;
      // 
      // seats
      // 
      this.seats.BackgroundImage = global::VelbeTec.Properties.Resources.Seats;
      this.seats.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.seats.ForeColor = System.Drawing.Color.Black;
      this.seats.Location = new System.Drawing.Point(240, 160);
      this.seats.Name = "seats";
      this.seats.SelectedImage = global::VelbeTec.Properties.Resources.SelectedSeat;
      this.seats.Size = new System.Drawing.Size(320, 420);
      this.seats.TabIndex = 5;
      // 
      // btnUp
      // 
      this.btnUp.Location = new System.Drawing.Point(620, 170);
      this.btnUp.Name = "btnUp";
      this.btnUp.NormalImage = global::VelbeTec.Properties.Resources.ButtonUp;
      this.btnUp.OverColor = System.Drawing.Color.SteelBlue;
      this.btnUp.PressedColor = System.Drawing.Color.Orange;
      this.btnUp.Size = new System.Drawing.Size(100, 100);
      this.btnUp.TabIndex = 6;
      this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
      // 
      // btnDown
      // 
      this.btnDown.Location = new System.Drawing.Point(620, 300);
      this.btnDown.Name = "btnDown";
      this.btnDown.NormalImage = global::VelbeTec.Properties.Resources.ButtonDown;
      this.btnDown.OverColor = System.Drawing.Color.SteelBlue;
      this.btnDown.PressedColor = System.Drawing.Color.Orange;
      this.btnDown.Size = new System.Drawing.Size(100, 100);
      this.btnDown.TabIndex = 7;
      this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
      // 
      // btnAccept
      // 
      this.btnAccept.Font = new System.Drawing.Font("Arial", 60F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnAccept.Location = new System.Drawing.Point(600, 495);
      this.btnAccept.Name = "btnAccept";
      this.btnAccept.NormalImage = global::VelbeTec.Properties.Resources.ButtonAccept;
      this.btnAccept.OverColor = System.Drawing.Color.SteelBlue;
      this.btnAccept.PressedColor = System.Drawing.Color.Orange;
      this.btnAccept.Size = new System.Drawing.Size(164, 86);
      this.btnAccept.TabIndex = 8;
      this.btnAccept.Text = "Accept";
      this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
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
      this.btnBack.TabIndex = 9;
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
      this.btnExit.TabIndex = 10;
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // SeatStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnBack);
      this.Controls.Add(this.btnAccept);
      this.Controls.Add(this.btnDown);
      this.Controls.Add(this.btnUp);
      this.Controls.Add(this.seats);
      this.Controls.Add(this.pictureSeatBack);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SeatStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Seat Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureSeatBack)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  } // end of SeatStage class
} // End of namespace VelbeTec
