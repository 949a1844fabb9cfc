/*
 * A WinForms control that draws a set number of text lines over the matching slice of its parent's
 * background image. SetFinalSize rescales location, size and font from baseSize to the parent's
 * current size. It then copies that parent background region into a private bitmap and creates the
 * text brush. OnPaint draws the bitmap, then each line in its own equal-height band.
 * SetNumberOfLines, SetLine and ClearDisplay manage the shared line list, and the last two repaint
 * through Invalidate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace POSDemo
{
	/// <summary>
	/// Summary description for POSDisplay.
	/// </summary>
	public class POSDisplay : System.Windows.Forms.Control
	{
		protected Image backgroundImage;
		protected SolidBrush textBrush;
		/// <summary>
		/// Parent size the current layout was scaled for; starts at 800x600 and is replaced after
		/// each rescale, so a later call with an unchanged parent size skips rescaling.
		/// </summary>
		protected Size baseSize;
		/// <summary>
		/// Used as a divisor in OnPaint, so it must be nonzero before painting.
		/// </summary>
		protected int NumLines;
		protected string fontName;

		private StringFormat textFormat;

		private List<string> Lines;

		public POSDisplay()
		{
			NumLines = 2;
			baseSize = new Size(800, 600);
			fontName = "Arial";
			textFormat = new StringFormat();
			Lines = new List<string>();
			this.Paint += new PaintEventHandler(OnPaint);
			SetStyle(ControlStyles.UserPaint, true);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (backgroundImage != null)
					backgroundImage.Dispose();
				if (textBrush != null)
					textBrush.Dispose();
				textFormat.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Properties
		[Description("Set the font face (name) for this control")]
		public string FontName
		{
			get { return fontName; }
			set 
			{ 
				fontName = value; 
				if ((Height > 0) && (Font != null)) // avoid GDI+ errors
					Font = new Font(fontName, Height, Font.Style, System.Drawing.GraphicsUnit.Pixel);
			}
		}
		#endregion

		/// <summary>
		/// Appends numLines empty entries to any lines already present; SetLine can only write
		/// indices created here.
		/// </summary>
		public void SetNumberOfLines(int numLines)
		{
			NumLines = numLines;
			for (int i=0; i<numLines; i++)
				Lines.Add("");
		}

		public virtual void SetFinalSize()
		{	// adjust all components as required for the size
			if (Parent.Size != baseSize)
			{
				if (Font != null)
					if (Font.Size >= 0.0f) // avoid GDI+ errors
						{
							Point tmpPoint = Location;
							Size tmpSize = Size;
							Size parentSize = Parent.Size;
							Location = new Point(tmpPoint.X * parentSize.Width / baseSize.Width, tmpPoint.Y * parentSize.Height / baseSize.Height);
							int newWidth = tmpSize.Width * Parent.Size.Width/baseSize.Width;
							// Example: width 130 scaled from 800 to 1024 gives 166, trimmed to
							// 164.
							if (newWidth % 4 > 0) // make sure it is an integral number of 4
								newWidth -= (newWidth % 4);
							if (newWidth == 0)
								newWidth = 2;
							int newHeight = tmpSize.Height * Parent.Size.Height/baseSize.Height;
							if (newHeight % 4 > 0) // make sure it is an integral number of 4
								newHeight -= (newHeight % 4);
							if (newHeight == 0)
								newHeight = 2;
							Size = new Size(newWidth, newHeight);

							// Font scales by the height ratio only, with a floor of 1.
							float newFH = Font.Size * Parent.Size.Height/baseSize.Height;
							if (newFH < 1)
								newFH = 1;
							Font = new Font(fontName, newFH, Font.Style, Font.Unit);
							textFormat.Alignment = System.Drawing.StringAlignment.Near;
							textFormat.LineAlignment = System.Drawing.StringAlignment.Center;
							
							// Recording the new size keeps repeat calls from scaling the same
							// control twice.
							baseSize = Parent.Size;
						}
			}

			if (backgroundImage != null)
				backgroundImage.Dispose();
			backgroundImage = new Bitmap(Size.Width, Size.Height);
			if (backgroundImage != null)
			{
				Image tmpImage = (Image)backgroundImage.Clone();
				Graphics tmpGraph = Graphics.FromImage(backgroundImage);
				// Parent.BackgroundImage is dereferenced without a check, so the parent needs a
				// background image here.
				Size parentBGSize = Parent.BackgroundImage.Size;
				// Calculate the rectangle of the background of the parent corresponding to this display
				// extract that and place it in this control's image
				Point locTranslated = new Point(this.Location.X * parentBGSize.Width / Parent.Size.Width,
					this.Location.Y * parentBGSize.Height / Parent.Size.Height);
				Size sizeTranslated = new Size(this.Size.Width * parentBGSize.Width / Parent.Size.Width,
					this.Size.Height * parentBGSize.Height / Parent.Size.Height);
				tmpGraph.DrawImage(Parent.BackgroundImage, new Rectangle(new Point(0,0), backgroundImage.Size),
					new Rectangle(locTranslated, sizeTranslated), GraphicsUnit.Pixel);
				tmpGraph.Save();
							
				// Scales the font height by width over measured width so the 20-character sample
				// spans the control, then applies 0.75.
				SizeF tmpSize = tmpGraph.MeasureString("12345678901234567890", Font);
				float newFS = tmpSize.Height * Width / tmpSize.Width;
				Font = new Font(fontName, newFS*0.75f, Font.Style, GraphicsUnit.Pixel);

				tmpGraph.Dispose();
				tmpImage.Dispose();
			}

			if (textBrush != null)
				textBrush.Dispose();
			textBrush = new SolidBrush(ForeColor);
		}

		public void SetLine(int index, string str)
		{
			// Out-of-range indices are ignored with no repaint.
			if ((index < 0) || (index >= Lines.Count))
				return;

			Lines[index] = str;

			Invalidate();
		}

		public void ClearDisplay()
		{
			for (int i=0; i<Lines.Count; i++)
				Lines[i] = "";

			Invalidate();
		}

		protected virtual void OnPaint(object sender, PaintEventArgs e)
		{
			if (backgroundImage != null)
				e.Graphics.DrawImage(backgroundImage, 0, 0, Size.Width, Size.Height);

			// Band height uses integer division, e.g. Height 100 with 3 lines gives 33-pixel
			// bands.
			RectangleF R = new RectangleF(0.0f, 0.0f, Width, Height/NumLines);
			foreach (string item in Lines)
			{
				e.Graphics.DrawString(item, Font, textBrush, R, textFormat);
				R.Location = new PointF(R.Location.X, R.Location.Y + Height / NumLines);
			}
		}


	}
}
