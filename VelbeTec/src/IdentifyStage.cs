/*
 * Shows a full-screen screen where the user chooses how to identify: swipe a card, enter a
 * reservation number, go back or exit. Every path ends the same way: a stage is reported through
 * the static NextStage delegate, then InternalCloseForm stops the shared timer and closes the
 * form. A completed card read typed in as keystrokes reports Wait, and the two-minute timer
 * reports Start. The constructor defaults the next stage to Exit, places the form over
 * Program.g_rScreen, applies localized fonts and texts and starts the timer. Resize rebalances the
 * button fonts once the form reaches full screen size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
	/// <summary>
	/// Screen where the traveller identifies himself.
	/// </summary>
	public class IdentifyStage : Form
	{
    /// <summary>
    /// Static and shared by every IdentifyStage. The handler added in the constructor is removed
    /// when the form closes.
    /// </summary>
    private static System.Windows.Forms.Timer TimeoutTimer = new System.Windows.Forms.Timer();

    private DemoText textTitle;
    private DemoPicture pictureLogo;
    private DemoButton btnSwipe;
    private DemoButton btnResNumber;
    private DemoButton btnBack;
    private DemoButton btnExit;
    /// <summary>
    /// Static, so the delegate passed to the most recently constructed IdentifyStage is the one
    /// every handler reports to.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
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

    private void InitializeComponent()
    {
      this.btnResNumber = new LormeDor.DemoButton();
      this.btnSwipe = new LormeDor.DemoButton();
      this.pictureLogo = new LormeDor.DemoPicture();
      this.textTitle = new LormeDor.DemoText();
      this.btnBack = new LormeDor.DemoButton();
      this.btnExit = new LormeDor.DemoButton();
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
      this.SuspendLayout();
      // 
      // btnResNumber
      // 
      this.btnResNumber.BackColor = System.Drawing.Color.Transparent;
      this.btnResNumber.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.btnResNumber.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnResNumber.FlatAppearance.BorderSize = 0;
      this.btnResNumber.Font = new System.Drawing.Font("Arial", 30.49365F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnResNumber.FontName = "Arial";
      this.btnResNumber.ForeColor = System.Drawing.Color.SteelBlue;
      this.btnResNumber.Location = new System.Drawing.Point(471, 193);
      this.btnResNumber.MultiLine = true;
      this.btnResNumber.Name = "btnResNumber";
      this.btnResNumber.NormalImage = global::VelbeTec.Properties.Resources.ButtonHuge;
      this.btnResNumber.OverColor = System.Drawing.Color.SteelBlue;
      this.btnResNumber.PressedColor = System.Drawing.Color.Orange;
      this.btnResNumber.PressedOffset = new System.Drawing.Point(0, 0);
      this.btnResNumber.Size = new System.Drawing.Size(216, 257);
      this.btnResNumber.TabIndex = 5;
      this.btnResNumber.Text = "Enter your reservation number";
      this.btnResNumber.TextHeight = 0.5D;
      this.btnResNumber.TextOffsetX = -0.05D;
      this.btnResNumber.TextOffsetY = 0D;
      this.btnResNumber.TextWidth = 0.9D;
      this.btnResNumber.Transparent = true;
      this.btnResNumber.UseVisualStyleBackColor = false;
      this.btnResNumber.Click += new System.EventHandler(this.btnResNumber_Click);
      // 
      // btnSwipe
      // 
      this.btnSwipe.BackColor = System.Drawing.Color.Transparent;
      this.btnSwipe.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.btnSwipe.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnSwipe.FlatAppearance.BorderSize = 0;
      this.btnSwipe.Font = new System.Drawing.Font("Arial", 27.44429F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnSwipe.FontName = "Arial";
      this.btnSwipe.ForeColor = System.Drawing.Color.SteelBlue;
      this.btnSwipe.Location = new System.Drawing.Point(117, 193);
      this.btnSwipe.MultiLine = true;
      this.btnSwipe.Name = "btnSwipe";
      this.btnSwipe.NormalImage = global::VelbeTec.Properties.Resources.ButtonHuge;
      this.btnSwipe.OverColor = System.Drawing.Color.SteelBlue;
      this.btnSwipe.PressedColor = System.Drawing.Color.Orange;
      this.btnSwipe.PressedOffset = new System.Drawing.Point(0, 0);
      this.btnSwipe.Size = new System.Drawing.Size(220, 257);
      this.btnSwipe.TabIndex = 4;
      this.btnSwipe.Text = "Swipe any credit card   to identify yourself";
      this.btnSwipe.TextHeight = 0.6D;
      this.btnSwipe.TextOffsetX = -0.05D;
      this.btnSwipe.TextOffsetY = 0D;
      this.btnSwipe.TextWidth = 0.8D;
      this.btnSwipe.Transparent = true;
      this.btnSwipe.UseVisualStyleBackColor = false;
      this.btnSwipe.Click += new System.EventHandler(this.btnSwipe_Click);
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
      this.textTitle.Text = "Tell us who you are";
      this.textTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.textTitle.TextHeight = 0.75D;
      this.textTitle.Transparent = true;
      // 
      // btnBack
      // 
      this.btnBack.BackColor = System.Drawing.Color.Transparent;
      this.btnBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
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
      // IdentifyStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnBack);
      this.Controls.Add(this.btnResNumber);
      this.Controls.Add(this.btnSwipe);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Margin = new System.Windows.Forms.Padding(6);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "IdentifyStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Identify Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IdentifyStage_KeyPress);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      this.ResumeLayout(false);

    }

    private IContainer components = null;

	  /// <summary>
	  /// Requests Exit first, so a close by any other path leaves Exit as the next stage. The card
	  /// reader state is reset before any keystroke can arrive.
	  /// </summary>
	  public IdentifyStage(Main.DelegateNextStage nextStage)
    {
      NextStage = nextStage;

      // initial screen is Exit
      NextStage.Invoke(Main.Stages.Exit);

      // Must come before the lines below, since it creates the controls they set and wires the
      // Resize handler that the size changes trigger.
      InitializeComponent();
      this.TopMost = true;

      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      // Making Size equal to g_rScreen is what lets Start_ClientSizeChanged pass its full-size
      // check.
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      // Reset MSR status
      Program.ResetMSR();

      // The localized font name and text replace the designer's Arial and English defaults.
      this.textTitle.FontName = Program.g_local.NormalFont;
      this.textTitle.Text = Program.g_local.GetLocalString("Identify Title");

      this.btnSwipe.FontName = Program.g_local.NormalFont;
      this.btnSwipe.Text = Program.g_local.GetLocalString("Swipe Text");

      this.btnResNumber.FontName = Program.g_local.NormalFont;
      this.btnResNumber.Text = Program.g_local.GetLocalString("Reservation Number Text");

      this.btnBack.FontName = Program.g_local.NormalFont;
      this.btnBack.Text = Program.g_local.GetLocalString("Back");

      // NULL.CUR is loaded from the working directory, and the Cursor constructor throws if that
      // file is missing.
      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");

      this.btnExit.ShowCursor(Program.g_showCursor);
      this.btnSwipe.ShowCursor(Program.g_showCursor);
      this.btnResNumber.ShowCursor(Program.g_showCursor);
      this.btnBack.ShowCursor(Program.g_showCursor);
      
		  if (Program.g_noExit) this.btnExit.Hide();

      // 120000 ms is two minutes, counted from when the screen opens. Nothing in this form
      // restarts it on a touch or a key.
      TimeoutTimer.Tick += new EventHandler(TimeoutTimerEventProcessor);
      // A handler is added on every construction, so the removals in InternalCloseForm and
      // OnFormClosed are what keep handlers from piling up on the static timer.
      TimeoutTimer.Interval = 120000;  // in miliseconds  
      TimeoutTimer.Start();
    } // end of IdentifyStage

    /// <summary>
    /// The timer is stopped first so the timeout cannot fire after a choice has been made. Every
    /// caller sets the next stage before calling this.
    /// </summary>
    private void InternalCloseForm()
    {
      TimeoutTimer.Stop();
      // Removing this instance's handler keeps a closed form from receiving ticks meant for a
      // later IdentifyStage.
      TimeoutTimer.Tick -= new EventHandler(TimeoutTimerEventProcessor);
      if (this.pictureLogo.BackgroundImage != null)
        this.pictureLogo.BackgroundImage.Dispose();

      this.textTitle.Dispose();

      this.btnSwipe.Dispose();
      this.btnResNumber.Dispose();
      this.btnBack.Dispose();      
      // Close raises FormClosed, so OnFormClosed stops the timer and removes the handler a second
      // time; removing a handler that is no longer attached does nothing.
      this.Close();
    } // end of InternalCloseForm

    // A close by any other path, such as the system's close key, stops the timer too.
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      TimeoutTimer.Stop();
      TimeoutTimer.Tick -= new EventHandler(TimeoutTimerEventProcessor);
      base.OnFormClosed(e);
    } // end of OnFormClosed

    /// <summary>
    /// Both large buttons end on the same font size: the smaller fitted size times 0.98. For
    /// example, 30.5 and 27.4 give 26.9 for both.
    /// </summary>
    private void Start_ClientSizeChanged(object sender, EventArgs e)
    {
      // Resize fires several times while the form is maximizing. No flag guards this block, so
      // every Resize at full size repeats it.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height)
      {
        this.btnSwipe.SetFinalSize();
        this.btnResNumber.SetFinalSize();

        // When both sizes are equal, the else branch runs and both buttons get the swipe size
        // times 0.98.
        if (this.btnResNumber.Font.Size < this.btnSwipe.Font.Size)
        {
          // The button whose size is read is changed last, so both lines read the same unscaled
          // value.
          this.btnSwipe.FontSize = this.btnResNumber.Font.Size * 0.98;
          this.btnResNumber.FontSize = this.btnResNumber.Font.Size * 0.98;
        }
        else
        {
          // Same order as above: btnSwipe, the source of the size, is changed last.
          this.btnResNumber.FontSize = this.btnSwipe.Font.Size * 0.98;
          this.btnSwipe.FontSize = this.btnSwipe.Font.Size * 0.98;
        }
        
        this.btnBack.SetFinalSize();
        // A hidden Exit button is not sized.
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    private void btnSwipe_Click(object sender, EventArgs e)
    {
      // Swipe, Keypad and Start below are only recorded here; this form does not open them.
      NextStage.Invoke(Main.Stages.Swipe);
      InternalCloseForm();
    } // end of btnSwipe_Click()

    private void btnResNumber_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Keypad);
     InternalCloseForm();
    } // end of btnResNumber_Click()

    private void btnBack_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Start);
      InternalCloseForm();
    } // end of btnBack_Click

    /// <summary>
    /// KeyPreview is on, so card reader input arrives here as keystrokes. Program.MSRKey reports
    /// when a read is complete.
    /// </summary>
    private void IdentifyStage_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Until MSRKey reports a finished read, the form stays open and the key is simply swallowed.
      if (Program.MSRKey(e.KeyChar))
      { // MSR is done reading
        // Wait rather than Swipe, because the card has already been read on this screen.
        NextStage.Invoke(Main.Stages.Wait);
        InternalCloseForm();
      }
      // Every key is swallowed, so reader data never reaches a control as text.
      e.Handled = true;
    } // end of IdentifyStage_KeyPress

    private void btnExit_Click(object sender, EventArgs e)
    {
      NextStage.Invoke(Main.Stages.Exit);
      InternalCloseForm();
    } // end of btnExit_Click()

    /// <summary>
    /// Returns to Start two minutes after the screen opened, whatever was touched.
    /// </summary>
    private void TimeoutTimerEventProcessor(Object myObject, EventArgs myEventArgs)
    {
      // back to beginning
      NextStage.Invoke(Main.Stages.Start);
      // InternalCloseForm stops the timer, so this tick cannot fire a second time.
      InternalCloseForm();
    } // end of TimeoutTimerEventProcessor
  } // end of IdentifyStage class
} // End of namespace VelbeTec
