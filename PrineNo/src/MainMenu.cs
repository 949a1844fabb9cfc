/*
 * Full-screen launcher menu. The constructor first builds the designer layout and then moves and
 * sizes the form to Program.g_rScreen. It then swaps in localized text and fonts from
 * Program.g_local and hides the cursor or the Exit button as the Program flags say. Buttons get
 * their final sizes once the form matches the screen rectangle. Each demo button starts a sibling
 * executable through StartDemo, and Exit closes the form.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LormeDor;

namespace PrineNo
{
	/// <summary>
	/// Main menu that starts the other demo programs.
	/// </summary>
	public class MainMenu : Form
	{
    private DemoText textTitle;
    private DemoButton btnVelbeTec;
    private DemoButton btnPOSDemo;
    private DemoButton btnTouchPaint;
    private DemoButton btnExit;
    private IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.textTitle = new LormeDor.DemoText();
      this.btnVelbeTec = new LormeDor.DemoButton();
      this.btnPOSDemo = new LormeDor.DemoButton();
      this.btnTouchPaint = new LormeDor.DemoButton();
      this.btnExit = new LormeDor.DemoButton();
      this.SuspendLayout();
      // 
      // textTitle
      // 
      this.textTitle.ForeColor = System.Drawing.Color.White;
      this.textTitle.Location = new System.Drawing.Point(50, 40);
      this.textTitle.MultiLine = false;
      this.textTitle.Name = "textTitle";
      this.textTitle.Size = new System.Drawing.Size(700, 80);
      this.textTitle.TabIndex = 0;
      this.textTitle.Text = "Demos";
      this.textTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.textTitle.TextHeight = 0.75D;
      this.textTitle.Transparent = true;
      // 
      // btnVelbeTec
      // 
      this.btnVelbeTec.BackColor = System.Drawing.Color.SteelBlue;
      this.btnVelbeTec.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnVelbeTec.ForeColor = System.Drawing.Color.White;
      this.btnVelbeTec.Location = new System.Drawing.Point(150, 160);
      this.btnVelbeTec.Name = "btnVelbeTec";
      this.btnVelbeTec.OverColor = System.Drawing.Color.White;
      this.btnVelbeTec.PressedColor = System.Drawing.Color.Orange;
      this.btnVelbeTec.Size = new System.Drawing.Size(500, 90);
      this.btnVelbeTec.TabIndex = 1;
      this.btnVelbeTec.Text = "Check-in";
      this.btnVelbeTec.TextHeight = 0.5D;
      this.btnVelbeTec.TextWidth = 0.9D;
      this.btnVelbeTec.Click += new System.EventHandler(this.btnVelbeTec_Click);
      // 
      // btnPOSDemo
      // 
      this.btnPOSDemo.BackColor = System.Drawing.Color.SteelBlue;
      this.btnPOSDemo.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnPOSDemo.ForeColor = System.Drawing.Color.White;
      this.btnPOSDemo.Location = new System.Drawing.Point(150, 280);
      this.btnPOSDemo.Name = "btnPOSDemo";
      this.btnPOSDemo.OverColor = System.Drawing.Color.White;
      this.btnPOSDemo.PressedColor = System.Drawing.Color.Orange;
      this.btnPOSDemo.Size = new System.Drawing.Size(500, 90);
      this.btnPOSDemo.TabIndex = 2;
      this.btnPOSDemo.Text = "Point of sale";
      this.btnPOSDemo.TextHeight = 0.5D;
      this.btnPOSDemo.TextWidth = 0.9D;
      this.btnPOSDemo.Click += new System.EventHandler(this.btnPOSDemo_Click);
      // 
      // btnTouchPaint
      // 
      this.btnTouchPaint.BackColor = System.Drawing.Color.SteelBlue;
      this.btnTouchPaint.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnTouchPaint.ForeColor = System.Drawing.Color.White;
      this.btnTouchPaint.Location = new System.Drawing.Point(150, 400);
      this.btnTouchPaint.Name = "btnTouchPaint";
      this.btnTouchPaint.OverColor = System.Drawing.Color.White;
      this.btnTouchPaint.PressedColor = System.Drawing.Color.Orange;
      this.btnTouchPaint.Size = new System.Drawing.Size(500, 90);
      this.btnTouchPaint.TabIndex = 3;
      this.btnTouchPaint.Text = "Paint";
      this.btnTouchPaint.TextHeight = 0.5D;
      this.btnTouchPaint.TextWidth = 0.9D;
      this.btnTouchPaint.Click += new System.EventHandler(this.btnTouchPaint_Click);
      // 
      // btnExit
      // 
      this.btnExit.BackColor = System.Drawing.Color.SteelBlue;
      this.btnExit.DisabledColor = System.Drawing.Color.DarkGray;
      this.btnExit.ForeColor = System.Drawing.Color.White;
      this.btnExit.Location = new System.Drawing.Point(680, 520);
      this.btnExit.Name = "btnExit";
      this.btnExit.OverColor = System.Drawing.Color.White;
      this.btnExit.PressedColor = System.Drawing.Color.Orange;
      this.btnExit.Size = new System.Drawing.Size(104, 56);
      this.btnExit.TabIndex = 4;
      this.btnExit.Text = "Exit";
      this.btnExit.TextHeight = 0.5D;
      this.btnExit.TextWidth = 0.9D;
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // MainMenu
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.MidnightBlue;
      this.ClientSize = new System.Drawing.Size(800, 600);
      this.ControlBox = false;
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.btnTouchPaint);
      this.Controls.Add(this.btnPOSDemo);
      this.Controls.Add(this.btnVelbeTec);
      this.Controls.Add(this.textTitle);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MainMenu";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Main Menu";
      this.Resize += new System.EventHandler(this.MainMenu_Resize);
      this.ResumeLayout(false);
    }

    public MainMenu()
    {
      InitializeComponent();
      this.TopMost = true;

      // Position, maximized state and size all come from g_rScreen, so the form covers the chosen
      // monitor rather than the designer's 800x600.
      this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
      this.WindowState = FormWindowState.Maximized;
      this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);

      this.textTitle.FontName = Program.g_local.FancyFont;
      this.textTitle.Text = Program.g_local.GetLocalString("Menu Title");
      this.btnVelbeTec.FontName = Program.g_local.NormalFont;
      this.btnVelbeTec.Text = Program.g_local.GetLocalString("Check-in");
      this.btnPOSDemo.FontName = Program.g_local.NormalFont;
      this.btnPOSDemo.Text = Program.g_local.GetLocalString("Point of Sale");
      this.btnTouchPaint.FontName = Program.g_local.NormalFont;
      this.btnTouchPaint.Text = Program.g_local.GetLocalString("Paint");
      this.btnExit.FontName = Program.g_local.NormalFont;
      this.btnExit.Text = Program.g_local.GetLocalString("Exit");

      // The cursor file name is relative, so it is looked up in the current working directory.
      if (!Program.g_showCursor) this.Cursor = new System.Windows.Forms.Cursor("NULL.CUR");

      this.btnVelbeTec.ShowCursor(Program.g_showCursor);
      this.btnPOSDemo.ShowCursor(Program.g_showCursor);
      this.btnTouchPaint.ShowCursor(Program.g_showCursor);
      this.btnExit.ShowCursor(Program.g_showCursor);

      if (Program.g_noExit) this.btnExit.Hide();
    }

    private void MainMenu_Resize(object sender, EventArgs e)
    {
      // Sizing is skipped for any size that differs from the screen rectangle, and there is no
      // once-only flag, so every matching resize repeats it.
      if (Size.Width == Program.g_rScreen.Width &&
        Size.Height == Program.g_rScreen.Height)
      {
        this.btnVelbeTec.SetFinalSize();
        this.btnPOSDemo.SetFinalSize();
        this.btnTouchPaint.SetFinalSize();
        // A hidden Exit button is left at its designer size.
        if (!Program.g_noExit) this.btnExit.SetFinalSize();
      }
    }

    /// <summary>
    /// Starts a demo program from its own output folder beside this one, with the arguments
    /// collected in g_args.
    /// </summary>
    private void StartDemo(string name)
    {
      // With this assembly in directory D, StartDemo("POSDemo") resolves to
      // D\..\POSDemo\POSDemo.exe.
      string folder = Path.Combine(Path.GetDirectoryName(typeof(MainMenu).Assembly.Location), Path.Combine("..", name));
      ProcessStartInfo info = new ProcessStartInfo(Path.Combine(folder, name + ".exe"), Program.g_args);
      // Relative file names the demo opens, such as TouchPaint's sound files, are resolved inside
      // its own folder.
      info.WorkingDirectory = folder;
      // Process.Start returns without waiting, so the menu stays open behind the demo.
      Process.Start(info);
    }

    private void btnVelbeTec_Click(object sender, EventArgs e)
    {
      StartDemo("VelbeTec");
    }

    private void btnPOSDemo_Click(object sender, EventArgs e)
    {
      StartDemo("POSDemo");
    }

    private void btnTouchPaint_Click(object sender, EventArgs e)
    {
      StartDemo("TouchPaint");
    }

    private void btnExit_Click(object sender, EventArgs e)
    {
      // Closing this form, the one passed to Application.Run, ends the program.
      Close();
    }
  }
}
