/*
 * A borderless, top-most dialog shows four size buttons in a row and records which one is pressed.
 * The constructor runs the designer setup first, then gives each button localized text, a smaller
 * text height, the configured font and a pressed offset. Each click handler stores its size and
 * closes the form, and callers read the choice through GetSize afterwards, getting none if the
 * form closed another way. When the cursor is hidden, the constructor loads a cursor file that
 * Dispose releases under the same check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace POSDemo

{
	/// <summary>
	/// Handles the Item Size screen, allowing select of single item size.
	/// </summary>
	public class Sizes : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays none if the form closes without a size button being pressed.
		/// </summary>
		MenuItem.ItemSizes size = MenuItem.ItemSizes.none;

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private LormeDor.DemoButton btnSmall;
        private LormeDor.DemoButton btnMed;
        private LormeDor.DemoButton btnLarge;
		private LormeDor.DemoButton btnXLarge;
		/// <summary>
		/// InitializeComponent never assigns this, so it stays null and Dispose's null check skips
		/// it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        public Sizes()
		{
			// Must run first because it creates the buttons, so the assignments below would hit
			// null fields if it ran later.
			InitializeComponent();

            btnSmall.Text = Main.lsettings.GetLocalString("Small");
            // Set after InitializeComponent, so 0.4 replaces the designer's 0.5.
            btnSmall.TextHeight = 0.4;
            btnSmall.FontName = Main.lsettings.NormalFont;
            btnSmall.PressedOffset = new Point(2, 2);

            btnMed.Text = Main.lsettings.GetLocalString("Med");
            btnMed.TextHeight = 0.4;
            btnMed.FontName = Main.lsettings.NormalFont;
            btnMed.PressedOffset = new Point(2, 2);

            btnLarge.Text = Main.lsettings.GetLocalString("Large");
            btnLarge.TextHeight = 0.4;
            btnLarge.FontName = Main.lsettings.NormalFont;
            btnLarge.PressedOffset = new Point(2, 2);

            btnXLarge.Text = Main.lsettings.GetLocalString("X Large");
            btnXLarge.TextHeight = 0.4;
            btnXLarge.FontName = Main.lsettings.NormalFont;
            btnXLarge.PressedOffset = new Point(2, 2);

            // The cursor file name is relative, so it is looked up from the current directory.
            if (Program.g_showCursor == false)
                Cursor = new Cursor("NULL.CUR");
        }

        /// <summary>
        /// Read after the dialog closes. Returns none when no size was chosen.
        /// </summary>
        public MenuItem.ItemSizes GetSize()
        {
            // Each call returns the last stored size, so repeated calls give the same value.
            return size;
        }

        private void btnSmall_Click(object sender, System.EventArgs e)
        {
            // Records the size before closing so GetSize sees it once the dialog returns.
            size = MenuItem.ItemSizes.small;
            Close();
        }

        private void btnMed_Click(object sender, System.EventArgs e)
        {
            size = MenuItem.ItemSizes.med;
            Close();
        }

        private void btnLarge_Click(object sender, System.EventArgs e)
        {
            size = MenuItem.ItemSizes.large;
            Close();
        }

        private void btnXLarge_Click(object sender, System.EventArgs e)
        {
            size = MenuItem.ItemSizes.x_large;
            Close();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
            // Managed parts are released only when disposing is true.
            if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (Program.g_showCursor == false)
					Cursor.Dispose();
			}
			// Runs last so the base form tears down its controls after the fields above are
			// released.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.btnSmall = new LormeDor.DemoButton();
            this.btnMed = new LormeDor.DemoButton();
            this.btnLarge = new LormeDor.DemoButton();
            this.btnXLarge = new LormeDor.DemoButton();
            this.SuspendLayout();
            // 
            // btnSmall
            // 
            this.btnSmall.BackColor = System.Drawing.Color.Gray;
            this.btnSmall.DisabledColor = System.Drawing.Color.DarkGray;
            this.btnSmall.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnSmall.ForeColor = System.Drawing.Color.White;
            this.btnSmall.Location = new System.Drawing.Point(12, 12);
            this.btnSmall.Name = "btnSmall";
            this.btnSmall.NormalImage = null;
            this.btnSmall.OverColor = System.Drawing.Color.White;
            this.btnSmall.PressedColor = System.Drawing.Color.White;
            this.btnSmall.Size = new System.Drawing.Size(170, 100);
            this.btnSmall.TabIndex = 6;
            this.btnSmall.TextHeight = 0.5;
            this.btnSmall.UseVisualStyleBackColor = false;
            this.btnSmall.Click += new System.EventHandler(this.btnSmall_Click);
            // 
            // btnMed
            // 
            this.btnMed.BackColor = System.Drawing.Color.Gray;
            this.btnMed.DisabledColor = System.Drawing.Color.DarkGray;
            this.btnMed.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnMed.ForeColor = System.Drawing.Color.White;
            this.btnMed.Location = new System.Drawing.Point(202, 12);
            this.btnMed.Name = "btnMed";
            this.btnMed.NormalImage = null;
            this.btnMed.OverColor = System.Drawing.Color.White;
            this.btnMed.PressedColor = System.Drawing.Color.White;
            this.btnMed.Size = new System.Drawing.Size(170, 100);
            this.btnMed.TabIndex = 7;
            this.btnMed.TextHeight = 0.5;
            this.btnMed.UseVisualStyleBackColor = false;
            this.btnMed.Click += new System.EventHandler(this.btnMed_Click);
            // 
            // btnLarge
            // 
            this.btnLarge.BackColor = System.Drawing.Color.Gray;
            this.btnLarge.DisabledColor = System.Drawing.Color.DarkGray;
            this.btnLarge.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnLarge.ForeColor = System.Drawing.Color.White;
            this.btnLarge.Location = new System.Drawing.Point(390, 12);
            this.btnLarge.Name = "btnLarge";
            this.btnLarge.NormalImage = null;
            this.btnLarge.OverColor = System.Drawing.Color.White;
            this.btnLarge.PressedColor = System.Drawing.Color.White;
            this.btnLarge.Size = new System.Drawing.Size(170, 100);
            this.btnLarge.TabIndex = 8;
            this.btnLarge.TextHeight = 0.5;
            this.btnLarge.UseVisualStyleBackColor = false;
            this.btnLarge.Click += new System.EventHandler(this.btnLarge_Click);
            // 
            // btnXLarge
            // 
            this.btnXLarge.BackColor = System.Drawing.Color.Gray;
            this.btnXLarge.DisabledColor = System.Drawing.Color.DarkGray;
            this.btnXLarge.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnXLarge.ForeColor = System.Drawing.Color.White;
            this.btnXLarge.Location = new System.Drawing.Point(578, 12);
            this.btnXLarge.Name = "btnXLarge";
            this.btnXLarge.NormalImage = null;
            this.btnXLarge.OverColor = System.Drawing.Color.White;
            this.btnXLarge.PressedColor = System.Drawing.Color.White;
            this.btnXLarge.Size = new System.Drawing.Size(170, 100);
            this.btnXLarge.TabIndex = 9;
            this.btnXLarge.TextHeight = 0.5;
            this.btnXLarge.UseVisualStyleBackColor = false;
            this.btnXLarge.Click += new System.EventHandler(this.btnXLarge_Click);
            // 
            // Sizes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(760, 125);
            this.ControlBox = false;
            this.Controls.Add(this.btnXLarge);
            this.Controls.Add(this.btnLarge);
            this.Controls.Add(this.btnMed);
            this.Controls.Add(this.btnSmall);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Sizes";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sizes";
            this.TopMost = true;
            this.ResumeLayout(false);

		}
		#endregion
	}
}
