/*
 * Collects a reservation number on a full-screen digit pad. When Enter is pressed with at least
 * one digit, it stores the number in Program.g_traveller and reports the Wait stage. Each digit
 * button appends its own Text to the private number string, and btnNumber, which has no Click
 * handler, displays it; Delete drops the last character. Back reports Identify, Exit reports Exit
 * and the two-minute timer reports Start, and each then closes the form through InternalCloseForm.
 * The cursor setting and final sizing loop over every DemoButton directly on the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec
{
  /// <summary>
  /// Keypad for the reservation number. Enter goes on only when a digit was typed.
  /// </summary>
  public class KeypadStage : Form
  {
    /// <summary>
    /// Static and shared by every KeypadStage; each constructor adds one handler, and both close
    /// paths remove it.
    /// </summary>
    private static System.Windows.Forms.Timer TimeoutTimer = new System.Windows.Forms.Timer();
    /// <summary>
    /// Static, so it holds the delegate of the most recently built KeypadStage.
    /// </summary>
    private static Main.DelegateNextStage NextStage;
    private DemoText textTitle;
    private DemoPicture pictureLogo;
    private DemoButton btnNumber;
    /// <summary>
    /// Index i holds the key labelled with digit i, 0 to 9, created in InitializeComponent.
    /// </summary>
    private DemoButton[] btnDigits;
    private DemoButton btnDelete;
    private DemoButton btnEnter;
    private DemoButton btnBack;
    private DemoButton btnExit;
    /// <summary>
    /// Starts empty; digit keys append to it and Delete removes its last character.
    /// </summary>
    private string number = "";
    private bool notInitted = true;
    private IContainer components = null;

    public KeypadStage(Main.DelegateNextStage nextStage)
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
      this.textTitle.Text = Program.g_local.GetLocalString("Keypad Title");

      this.btnDelete.FontName = Program.g_local.NormalFont;
      this.btnDelete.Text = Program.g_local.GetLocalString("Delete");

      this.btnEnter.FontName = Program.g_local.NormalFont;
      this.btnEnter.Text = Program.g_local.GetLocalString("Enter");

      this.btnBack.FontName = Program.g_local.NormalFont;
      this.btnBack.Text = Program.g_local.GetLocalString("Back");

      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
      // Covers every DemoButton added straight to the form, including the ten digits and the
      // btnNumber display.
      foreach (Control c in this.Controls)
        if (c is DemoButton) ((DemoButton)c).ShowCursor(Program.g_showCursor);
      if (Program.g_noExit) this.btnExit.Hide();

      TimeoutTimer.Tick += new EventHandler(TimeoutTimerEventProcessor);
      // Two minutes from construction; typing digits does not restart it.
      TimeoutTimer.Interval = 120000;  // in miliseconds
      TimeoutTimer.Start();
    } // end of KeypadStage

    /// <summary>
    /// Stops and unsubscribes before Close so the shared timer stops calling this form;
    /// OnFormClosed then repeats both steps without further effect.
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
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height && notInitted)
      {
        notInitted = false;
        // Sizes every DemoButton on the form and leaves out btnExit only when g_noExit has hidden
        // it.
        foreach (Control c in this.Controls)
          if (c is DemoButton && (c != this.btnExit || !Program.g_noExit)) ((DemoButton)c).SetFinalSize();
      }
    } // end of Start_ClientSizeChanged

    private void btnDigit_Click(object sender, EventArgs e)
    {
      // The digit comes from the pressed key's Text, set to i.ToString() in InitializeComponent;
      // pressing 4 and then 2 gives "42".
      number += ((DemoButton)sender).Text;
      this.btnNumber.Text = number;
    } // end of btnDigit_Click

    private void btnDelete_Click(object sender, EventArgs e)
    {
      // On an empty number Delete changes nothing; "427" becomes "42".
      if (number.Length > 0) number = number.Substring(0, number.Length - 1);
      this.btnNumber.Text = number;
    } // end of btnDelete_Click

    private void btnEnter_Click(object sender, EventArgs e)
    {
      // Nothing happens until at least one digit was typed.
      if (number.Length == 0) return;
      // AcceptStage later shows this value on its name line.
      Program.g_traveller = number;
      NextStage.Invoke(Main.Stages.Wait);
      InternalCloseForm();
    } // end of btnEnter_Click

    private void btnBack_Click(object sender, EventArgs e)
    {
      // Back returns to the Identify stage without keeping the typed number.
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
      if (this.BackgroundImage != null) this.BackgroundImage.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Lays out an 800 by 600 design. Digit i from 1 to 9 is placed at x 290 + 75 × ((i−1) mod 3)
    /// and y 235 + 75 × ((i−1) div 3), so 5 lands at (365,310) and 8 at (365,385). Digit 0 is fixed
    /// at (365,460), one row below 8.
    /// </summary>
    private void InitializeComponent()
    {
      this.pictureLogo = new LormeDor.DemoPicture();
      this.textTitle = new LormeDor.DemoText();
      this.btnNumber = new LormeDor.DemoButton();
      this.btnDigits = new LormeDor.DemoButton[10];
      this.btnDelete = new LormeDor.DemoButton();
      this.btnEnter = new LormeDor.DemoButton();
      this.btnBack = new LormeDor.DemoButton();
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
      this.textTitle.Text = "Enter your reservation number";
      this.textTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.textTitle.TextHeight = 0.75D;
      this.textTitle.Transparent = true;
      // 
      // btnNumber
      // 
      this.btnNumber.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnNumber.Font = new System.Drawing.Font("Arial", 45F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
      this.btnNumber.FontName = "Arial";
      this.btnNumber.ForeColor = System.Drawing.Color.Black;
      this.btnNumber.Location = new System.Drawing.Point(200, 150);
      this.btnNumber.MultiLine = false;
      this.btnNumber.Name = "btnNumber";
      this.btnNumber.NormalImage = global::VelbeTec.Properties.Resources.NumberDisplay;
      this.btnNumber.OverColor = System.Drawing.Color.Black;
      this.btnNumber.PressedColor = System.Drawing.Color.Black;
      this.btnNumber.PressedOffset = new System.Drawing.Point(0, 0);
      this.btnNumber.Size = new System.Drawing.Size(400, 70);
      this.btnNumber.TabStop = false;
      this.btnNumber.TextHeight = 0.75D;
      this.btnNumber.TextOffsetX = 0D;
      this.btnNumber.TextOffsetY = 0D;
      this.btnNumber.TextWidth = 0.9D;
      this.btnNumber.Transparent = true;
      this.btnNumber.UseVisualStyleBackColor = true;
      // 
      // btnDigit0 .. btnDigit9: 1 to 9 in three rows, 0 below 8
      // 
      for (int i = 0; i < 10; i++)
      {
        DemoButton b = new LormeDor.DemoButton();
        b.DisabledColor = System.Drawing.Color.DarkGray;
        b.Font = new System.Drawing.Font("Arial", 45F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
        b.FontName = "Arial";
        b.ForeColor = System.Drawing.Color.Black;
        b.Location = (i == 0) ? new System.Drawing.Point(365, 460) : new System.Drawing.Point(290 + 75 * ((i - 1) % 3), 235 + 75 * ((i - 1) / 3));
        b.MultiLine = false;
        b.Name = "btnDigit" + i;
        b.NormalImage = global::VelbeTec.Properties.Resources.ButtonDigitKey;
        b.OverColor = System.Drawing.Color.SteelBlue;
        b.PressedColor = System.Drawing.Color.Orange;
        b.PressedOffset = new System.Drawing.Point(0, 0);
        b.Size = new System.Drawing.Size(70, 70);
        b.TabIndex = 10 + i;
        b.Text = i.ToString();
        b.TextHeight = 0.75D;
        b.TextOffsetX = 0D;
        b.TextOffsetY = 0D;
        b.TextWidth = 0.75D;
        b.Transparent = true;
        b.UseVisualStyleBackColor = true;
        b.Click += new System.EventHandler(this.btnDigit_Click);
        this.btnDigits[i] = b;
      }
      // 
      // btnDelete
      // 
      this.btnDelete.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnDelete.Font = new System.Drawing.Font("Arial", 45F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnDelete.FontName = "Arial";
      this.btnDelete.ForeColor = System.Drawing.Color.Black;
      this.btnDelete.Location = new System.Drawing.Point(530, 310);
      this.btnDelete.MultiLine = false;
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.NormalImage = global::VelbeTec.Properties.Resources.ButtonDelete;
      this.btnDelete.OverColor = System.Drawing.Color.SteelBlue;
      this.btnDelete.PressedColor = System.Drawing.Color.Orange;
      this.btnDelete.PressedOffset = new System.Drawing.Point(0, 0);
      this.btnDelete.Size = new System.Drawing.Size(140, 70);
      this.btnDelete.TabIndex = 20;
      this.btnDelete.Text = "Delete";
      this.btnDelete.TextHeight = 0.6D;
      this.btnDelete.TextOffsetX = 0D;
      this.btnDelete.TextOffsetY = 0D;
      this.btnDelete.TextWidth = 0.8D;
      this.btnDelete.Transparent = true;
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // btnEnter
      // 
      this.btnEnter.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnEnter.Font = new System.Drawing.Font("Arial", 45F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.btnEnter.FontName = "Arial";
      this.btnEnter.ForeColor = System.Drawing.Color.Black;
      this.btnEnter.Location = new System.Drawing.Point(530, 385);
      this.btnEnter.MultiLine = false;
      this.btnEnter.Name = "btnEnter";
      this.btnEnter.NormalImage = global::VelbeTec.Properties.Resources.ButtonEnter;
      this.btnEnter.OverColor = System.Drawing.Color.SteelBlue;
      this.btnEnter.PressedColor = System.Drawing.Color.Orange;
      this.btnEnter.PressedOffset = new System.Drawing.Point(0, 0);
      this.btnEnter.Size = new System.Drawing.Size(140, 70);
      this.btnEnter.TabIndex = 21;
      this.btnEnter.Text = "Enter";
      this.btnEnter.TextHeight = 0.6D;
      this.btnEnter.TextOffsetX = 0D;
      this.btnEnter.TextOffsetY = 0D;
      this.btnEnter.TextWidth = 0.8D;
      this.btnEnter.Transparent = true;
      this.btnEnter.UseVisualStyleBackColor = true;
      this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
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
      // KeypadStage
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackgroundImage = global::VelbeTec.Properties.Resources.MainBack;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnBack);
      this.Controls.Add(this.btnEnter);
      this.Controls.Add(this.btnDelete);
      this.Controls.AddRange(this.btnDigits);
      this.Controls.Add(this.btnNumber);
      this.Controls.Add(this.pictureLogo);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Arial Narrow", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.KeyPreview = true;
      this.Margin = new System.Windows.Forms.Padding(6);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "KeypadStage";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Keypad Page";
      this.TopMost = true;
      this.Resize += new System.EventHandler(this.Start_ClientSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  } // End of class KeypadStage
} // End of namespace VelbeTec
