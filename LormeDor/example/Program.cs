/*
 * A demo window is built from the LormeDor controls. The constructor first runs
 * InitializeComponent, then gives every control a bitmap made by MakeImage. Load calls
 * SetFinalSize on three controls and adds a first line by calling the Add button's click handler.
 * The lines list and listLines receive the same strings in the same order, so a selected index
 * from the list also indexes lines. The toggle button starts and stops the ball animation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LormeDor;

namespace LormeDorExample
{
    /// <summary>
    /// One form with each LormeDor control: the button adds a line to the list, the toggle starts
    /// and stops the animation and the label shows the selected line.
    /// </summary>
    public class ExampleForm : Form
    {
        private DemoText textSelected;
        private DemoList listLines;
        private DemoPicture picLogo;
        private DemoAnimStack animBall;
        private DemoButton btnAdd;
        private DemoToggleButton btnAnimate;
        /// <summary>
        /// Only appended to, in step with listLines, so index i here matches item i in that
        /// control.
        /// </summary>
        private List<string> lines = new List<string>();

        private void InitializeComponent()
        {
            this.textSelected = new LormeDor.DemoText();
            this.listLines = new LormeDor.DemoList();
            this.picLogo = new LormeDor.DemoPicture();
            this.animBall = new LormeDor.DemoAnimStack();
            this.btnAdd = new LormeDor.DemoButton();
            this.btnAnimate = new LormeDor.DemoToggleButton();
            this.SuspendLayout();
            // 
            // textSelected
            // 
            this.textSelected.ForeColor = System.Drawing.Color.White;
            this.textSelected.Location = new System.Drawing.Point(20, 20);
            this.textSelected.Name = "textSelected";
            this.textSelected.Size = new System.Drawing.Size(760, 60);
            this.textSelected.Text = "No line selected";
            this.textSelected.TextHeight = 0.75D;
            // 
            // listLines
            // 
            this.listLines.ForeColor = System.Drawing.Color.White;
            this.listLines.Location = new System.Drawing.Point(20, 100);
            this.listLines.Name = "listLines";
            this.listLines.Size = new System.Drawing.Size(360, 300);
            this.listLines.DemoListStateEcho += new LormeDor.DemoListStateChangedHandler(this.listLines_DemoListStateEcho);
            // 
            // picLogo
            // 
            this.picLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picLogo.Location = new System.Drawing.Point(420, 100);
            this.picLogo.LockAspectRatio = true;
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(160, 120);
            // 
            // animBall
            // 
            this.animBall.Location = new System.Drawing.Point(420, 240);
            this.animBall.Name = "animBall";
            this.animBall.Size = new System.Drawing.Size(360, 160);
            // 
            // btnAdd
            // 
            this.btnAdd.ForeColor = System.Drawing.Color.White;
            this.btnAdd.Location = new System.Drawing.Point(20, 440);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.OverColor = System.Drawing.Color.Yellow;
            this.btnAdd.PressedColor = System.Drawing.Color.Black;
            this.btnAdd.Size = new System.Drawing.Size(240, 80);
            this.btnAdd.TextHeight = 0.5D;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnAnimate
            // 
            this.btnAnimate.ForeColor = System.Drawing.Color.White;
            this.btnAnimate.Location = new System.Drawing.Point(300, 440);
            this.btnAnimate.Name = "btnAnimate";
            this.btnAnimate.OverColor = System.Drawing.Color.Yellow;
            this.btnAnimate.PressedColor = System.Drawing.Color.Black;
            this.btnAnimate.Size = new System.Drawing.Size(240, 80);
            this.btnAnimate.TextHeight = 0.5D;
            this.btnAnimate.Toggled += new System.EventHandler(this.btnAnimate_Toggled);
            // 
            // ExampleForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.btnAnimate);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.animBall);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.listLines);
            this.Controls.Add(this.textSelected);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ExampleForm";
            this.Size = new System.Drawing.Size(800, 600);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LormeDor example";
            this.Load += new System.EventHandler(this.ExampleForm_Load);
            this.ResumeLayout(false);
        }

        public ExampleForm()
        {
            // Must run first: it creates the controls that the following lines assign images to.
            InitializeComponent();
            // Every image is a plain bitmap made here.
            this.BackgroundImage = MakeImage(Color.MidnightBlue, Color.MidnightBlue, 800, 600);
            this.picLogo.BackgroundImage = MakeImage(Color.Gold, Color.DarkRed, 160, 120);
            this.animBall.BottomImage = MakeImage(Color.SteelBlue, Color.SteelBlue, 360, 160);
            this.animBall.ImageSizeBottom = new Size(360, 160);
            this.animBall.AnimImage = MakeImage(Color.Transparent, Color.Orange, 64, 64);
            this.animBall.LinearAnimation(new PointF(10, 50), new PointF(90, 50), new SizeF(15, 35), new SizeF(15, 35),
                40, 25, 0, 0.5f, 0, false, DemoAnimStack.Movements.Linear, 0);
            foreach (DemoButton button in new DemoButton[] { this.btnAdd, this.btnAnimate })
            {
                button.NormalImage = MakeImage(Color.SteelBlue, Color.SteelBlue, 240, 80);
                button.OverImage = MakeImage(Color.LightSteelBlue, Color.LightSteelBlue, 240, 80);
                button.PressedImage = MakeImage(Color.Orange, Color.Orange, 240, 80);
                button.DisabledImage = MakeImage(Color.Gray, Color.Gray, 240, 80);
            }
            this.btnAdd.Text = "Add line";
            this.btnAnimate.Text = "Animate";
        }

        // A rectangle of one colour with an ellipse of another inside it.
        private static Bitmap MakeImage(Color back, Color fore, int width, int height)
        {
            // The ellipse is drawn with bounds width-1 by height-1 so it stays inside the bitmap,
            // e.g. 0,0 to 239,79 for 240 by 80; equal colours give a flat fill.
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(back);
                using (Brush brush = new SolidBrush(fore))
                    g.FillEllipse(brush, 0, 0, width - 1, height - 1);
            }
            return bitmap;
        }

        private void ExampleForm_Load(object sender, EventArgs e)
        {
            this.btnAdd.SetFinalSize();
            this.btnAnimate.SetFinalSize();
            this.listLines.SetFinalSize();
            // Calls the click handler directly so the list starts with one line.
            btnAdd_Click(this, EventArgs.Empty);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Count+1 is read before Add, so numbering starts at 1; D3 pads to three digits, e.g.
            // 7 becomes 007.
            lines.Add(string.Format("Line {0:D3} at {1:HH:mm:ss}", lines.Count + 1, DateTime.Now));
            this.listLines.AddItem(lines[lines.Count - 1]);
        }

        private void btnAnimate_Toggled(object sender, EventArgs e)
        {
            if (this.btnAnimate.Active)
                this.animBall.StartAnimation();
            else
            {
                this.animBall.StopAnimation();
                this.animBall.Invalidate();
            }
        }

        private void listLines_DemoListStateEcho(object sender, DemoListStateEventArgs e)
        {
            // A negative index means nothing is selected; otherwise it indexes lines, relying on
            // the two lists staying aligned.
            this.textSelected.Text = e.SelectedItem < 0 ? "No line selected" : lines[e.SelectedItem];
            this.textSelected.SetFinalSize();
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Has to be called before the first window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ExampleForm());
        }
    }
}
