using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace VelbeTec
{
	/// <summary>
	/// Seat map control that scrolls the cabin artwork vertically, maps taps to seat positions from
	/// fractional layout tables, and draws the chosen seat.
	/// </summary>
	public class Seats : System.Windows.Forms.Control
	{
		#region Constants
		// Status Events to pass up to CheckInStage
		public enum SeatStatus
		{
			None,
			ScrolledToTop,
			ScrolledToBottom,
			ScrolledToMiddle,
			NewSelection
		}
		#endregion
		
		#region Public Members
		#endregion

		#region Protected Members
		// Layout data for the first class seats
		protected int				FCNumRows = 6;
		protected int				FCNumCols = 6;
		protected double			FCFirstRow = 0.039;
		protected double			FCLastRow = 0.226;
		protected double[]			FCCol = { 0.230, 0.311, 0.460, 0.556, 0.694, 0.772 };
		protected double			FCSeatSize = 0.056;
		// Layout data for the economy seats
		protected int				ECNumRows = 22;
		protected int				ECNumCols = 7;
		protected double			ECFirstRow = 0.303;
		protected double			ECLastRow = 0.956;
		protected double[]			ECCol = {0.227, 0.296, 0.426, 0.509, 0.593, 0.706, 0.775 };
		protected double			ECSeatSize = 0.047;

		// Which seats are taken and which are freee (True is taken)
		protected bool[,]			FCSeatsTaken =
										{	{false, false, true, true, true, false},
											{true, false, false, false, false, false},
											{false, false, false, true, false, true},
											{false, true, false, false, true, true},
											{true, false, true, true, false, false},
											{false, false, false, false, false, false}
										};
		protected bool[,]			ECSeatsTaken =
										{	{false, false, true, true, false, true, false},
											{true, false, false, false, false, false, false},
											{false, false, false, true, false, false, true},
											{false, true, false, false, false, true, true},
											{true, false, true, true, false, false, false},
											{false, false, false, false, true, false, false}
										};

		// Artwork
		protected Image				backgroundImage = null;
		protected Image				selectedImage = null;

		// Internal persistent data
		protected Size				baseSize = new Size(800, 600);
		/// <summary>
		/// This value is used as is until the first scroll, drag or jump clamps it to the range
		/// from 0 down to -(image height - control height).
		/// </summary>
		protected int				scrollOffset = -900;
		protected int				scrollStep = 75;
		protected int				selected = -1;
		protected string			fontName = "Arial";
		protected SolidBrush		textBrush;
		protected SolidBrush		selectedBrush;
		/// <summary>
		/// The field is static, so the delegate set last is the one every Seats instance reports
		/// to.
		/// </summary>
		private static SeatStage.DelegateSeatsStatus	UpdateStatus;

		// Internal work data
		protected int				lastMouseY = 0;
		protected Point				firstMouse = new Point(0, 0);
		
		protected bool				bUpgraded = false;
		private bool				bFirstClass = false;
		private bool				bSeatTaken = false;
		private Point				pSeat = new Point(0, 0);

		private bool				bSelFirstClass = false;
		/// <summary>
		/// The column is in X and the row in Y. This economy seat is highlighted before any tap,
		/// because OnPaint always draws pSelSeat once selectedImage is set.
		/// </summary>
		private Point				pSelSeat = new Point(2, 9);
		
		#endregion

		#region Constructor
		public Seats()
		{
			// Event to trap for Paint method
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.MouseDown +=new MouseEventHandler(OnMouseDown);
			this.MouseUp +=new MouseEventHandler(OnMouseUp);
			this.MouseMove +=new MouseEventHandler(OnMouseMove);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();
			
			return;
		}
		
		// Cleanup
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
		
		// Delegate to update the main Check-In Stage
		public void SetStatusDelegate(SeatStage.DelegateSeatsStatus updateStatus)
		{
			UpdateStatus = updateStatus;
			return;
		}
			
		#endregion
		
		#region Public Properties

		// Selected image, which appears on the seat chosen
		public Image SelectedImage
		{
			get
			{
				return selectedImage;
			}
			set
			{
				if (value != null)
					selectedImage = value;
				else
					selectedImage = null;
			}
		}

		// Design-time determined image, which must be scaled
		// based upon the design-time size of the control
		// relative to its runtime size
		// This is only called when the base size of the control changes
		public virtual void SetFinalSize()
		{
			// Adjust size for runtime parent size relative to design size
			if (this.Parent.Size != baseSize)
			{
				// Do size adjustment only if it makes sense
				if (this.Font.Size >= 0)
				{
					// Keep the old location and size, because both are rescaled from these values.
					Point 	ptLocation = this.Location;
					Size	szSize = this.Size;

					// Set this one first so I know what size my parent is!
					this.Location = new Point((ptLocation.X * this.Parent.Size.Width) / baseSize.Width, 
						(ptLocation.Y * this.Parent.Size.Height) / baseSize.Height);
					
					// Adjust raw sizes to preserve exact multiple of 4 bytes for images!!!
					// Must only do width here because we don't know the real aspect ratio
					int	dx = (szSize.Width * this.Parent.Size.Width) / baseSize.Width;
					// Round down to a multiple of 4, for example 803 becomes 800. A result of 0
					// becomes 2 so the control never collapses.
					if ((dx % 4) > 0)
						dx -= dx % 4;
					if (dx == 0)
						dx = 2;
					// Must only do height here because we don't know the real aspect ratio
					int dy = (szSize.Height * this.Parent.Size.Height) / baseSize.Height;
					if ((dy % 4) > 0)
						dy -= dy % 4;
					if (dy == 0)
						dy = 2;

					// Do it after calculating, location depends on size!
					this.Size = new Size(dx, dy);

					// Adjust the font size itself
					float fHeight = (this.Font.Size * this.Parent.Size.Height) / baseSize.Height;
					if (fHeight < 1.0)
						fHeight = 1.0f;
					Font myNewFont = new System.Drawing.Font(fontName, fHeight, this.Font.Style, this.Font.Unit);

					// Update base size by scaling it, which preserves the location of the control on the parent
					this.Font = myNewFont;
					// Store the new parent size so the next call scales from this size, not from
					// the design size.
					baseSize = this.Parent.Size;
				}
			}

			// Adjust the artwork
			if (this.BackgroundImage != null)
			{
				// The artwork is scaled to the control width and keeps its aspect ratio. For
				// example, a 400 x 1600 source in a 200 wide control becomes 200 x 800.
				if (backgroundImage != null)
					backgroundImage.Dispose();
				backgroundImage = new Bitmap(this.Size.Width, (this.BackgroundImage.Height * this.Size.Width) / this.BackgroundImage.Width);

				if (backgroundImage != null)
				{
					Image img = (Image)backgroundImage.Clone();
					img.Dispose();
					Graphics g = Graphics.FromImage(backgroundImage);
					g.DrawImage(this.BackgroundImage, 
						new Rectangle(new Point(0, 0),	backgroundImage.Size),
						new Rectangle(new Point(0, 0),	this.BackgroundImage.Size),
						GraphicsUnit.Pixel);
					g.Save();

					// Adjust font size so we always display 20 characters
					SizeF		sf = g.MeasureString("12345678901234567890", this.Font);
					// Scale the font so the 20 measured digits span the control width. For
					// example, if size 12 measures 200 pixels in a 400 wide control, the new size
					// is 24.
					float		fHeight = (this.Width * this.Font.Size) / sf.Width;
					this.Font = new System.Drawing.Font(fontName, fHeight, this.Font.Style, GraphicsUnit.Pixel);

					g.Dispose();
				}
			}
			
			// Recreate anything we need based upon our control size
			if (textBrush != null)
				textBrush.Dispose();
			if (selectedBrush != null)
				selectedBrush.Dispose();
			textBrush = new SolidBrush(this.ForeColor);
			selectedBrush = new SolidBrush(Color.Green);
			
			// Update base size
			baseSize = this.Parent.Size;

			// Clear upgrade flag in case we're returning
			bUpgraded = false;

			return;
		}

		// Set the font name, we can't just do it, because the mangling of scaling
		// would not know what face was being used when adjusting the font size (which
		// we always do)
		[System.ComponentModel.Description("Set the font face (name) for this control")] 
		public String FontName 
		{
			get
			{
				return fontName;
			}

			set 
			{
				fontName = value;
				if (Height > 0)
					Font = new System.Drawing.Font(fontName, Height, this.Font.Style, GraphicsUnit.Pixel);
			}
		}
		#endregion
		
		#region Public Methods
		public void ScrollToTop()
		{
			scrollOffset = 0;
			this.Invalidate();
			return;
		}

		public void ScrollToBottom()
		{
			// The offset is negative when the image is taller than the control, which shows the
			// image's last row at the bottom edge.
			scrollOffset = -(backgroundImage.Height - this.Size.Height);
			this.Invalidate();
			return;
		}

		public void ScrollUp()
		{
			// Make Choose Seats scroll faster (but not too fast)
			scrollOffset += scrollStep;

			// Scroll so that the bottom of image reaches the very top of the visible region
			if (scrollOffset > 0)
			{
				// Make sure we don't go so far as to not fill the screen
				scrollOffset = 0;
				
				// Tell Stage that we hit the top of scroll range
				if (UpdateStatus != null)
					this.Invoke(UpdateStatus, new object[] { SeatStatus.ScrolledToBottom });
			}
			else
			{
				// Tell Stage that we are in the middle of scroll range
				if (UpdateStatus != null)
					this.Invoke(UpdateStatus, new object[] { SeatStatus.ScrolledToMiddle });
			}

			this.Invalidate();

			return;
		}

		public void ScrollDown()
		{
			// Make Choose Seats scroll faster (but not too fast)
			scrollOffset -= scrollStep;

			// Scroll so that the top of image reaches the very bottom of the visible region
			if (scrollOffset < -(backgroundImage.Height - this.Size.Height))
			{
				// Make sure we don't go so far as to not fill the screen
				scrollOffset = -(backgroundImage.Height - this.Size.Height);
				
				// Tell Stage that we hit the bottom of scroll range
				if (UpdateStatus != null)
					this.Invoke(UpdateStatus, new object[] { SeatStatus.ScrolledToTop });
			}
			else
			{
				// Tell Stage that we are in the middle of scroll range
				if (UpdateStatus != null)
					this.Invoke(UpdateStatus, new object[] { SeatStatus.ScrolledToMiddle });
			}

			this.Invalidate();

			return;
		}

		public int GetSelection()
		{
			return selected;
		}
		
		#endregion

		#region Protected Methods
		
		protected virtual void OnPaint(object sender, PaintEventArgs e)
		{
			// Quit if image undrawn
			if (backgroundImage == null)
				return;

			// Draw at an offset
			e.Graphics.DrawImage(this.backgroundImage, 0, this.scrollOffset,
				this.backgroundImage.Width, this.backgroundImage.Height);

			int dx, dy, size;

			if (bSelFirstClass)
			{
				// Draw selected first class seat (highlight)
				dx = (int)(FCCol[pSelSeat.X] * backgroundImage.Width);
				// Rows are evenly spaced between the first and last row fractions. In first class
				// the spacing is (0.226 - 0.039) / 5 = 0.0374, so row 2 sits at 0.1138 of the
				// image height.
				dy = (int)((FCFirstRow + pSelSeat.Y * ((FCLastRow - FCFirstRow) / (FCNumRows - 1))) * backgroundImage.Height);
				size = (int)(FCSeatSize * 0.8 * backgroundImage.Width);
			}
			else
			{
				// Draw selected economy seat (highlight)
				dx = (int)(ECCol[pSelSeat.X] * backgroundImage.Width);
				// Economy spacing is (0.956 - 0.303) / 21, about 0.0311 of the image height per
				// row.
				dy = (int)((ECFirstRow + pSelSeat.Y * ((ECLastRow - ECFirstRow) / (ECNumRows - 1))) * backgroundImage.Height);
				size = (int)(ECSeatSize * 0.8 * backgroundImage.Width);
			}
			
			if (selectedImage != null)
				e.Graphics.DrawImage(selectedImage, dx - size, dy - size + this.scrollOffset, size * 2, size * 2);
			
			return;
		}

		protected virtual void OnMouseDown(object sender, MouseEventArgs e)
		{
			// Capture keeps move and up events coming here while a finger drags outside the
			// control.
			Capture = true;
			firstMouse = new Point(e.X, e.Y);
			lastMouseY = e.Y;

			return;
		}

		protected virtual void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Only scroll if not stationary
			if (e.Button == MouseButtons.Left)
			{
				// Move the map by the vertical distance since the last event, then clamp it to the
				// scroll range.
				this.scrollOffset += (e.Y - lastMouseY);

				// Scroll so that the bottom of image reaches the very top of the visible region
				if (this.scrollOffset > 0)
				{
					// Make sure we don't go so far as to not fill the screen
					this.scrollOffset = 0;
					
					// Tell Stage that we hit the top of scroll range
					if (UpdateStatus != null)
						this.Invoke(UpdateStatus, new object[] { SeatStatus.ScrolledToBottom });
				}
				// Scroll so that the top of image reaches the very bottom of the visible region
				else if (this.scrollOffset < -(backgroundImage.Height - this.Size.Height))
				{
					// Make sure we don't go so far as to not fill the screen
					this.scrollOffset = -(backgroundImage.Height - this.Size.Height);
					
					// Tell Stage that we hit the bottom of scroll range
					if (UpdateStatus != null)
						this.Invoke(UpdateStatus, new object[] { SeatStatus.ScrolledToTop });
				}
				else
				{
					// Tell Stage that we are in the middle of scroll range
					if (UpdateStatus != null)
						this.Invoke(UpdateStatus, new object[] { SeatStatus.ScrolledToMiddle });
				}

				// Store the new position so the next move applies only the added distance.
				lastMouseY = e.Y;
				this.Invalidate();
			}

			
			return;
		}

		protected virtual void OnMouseUp(object sender, MouseEventArgs e)
		{
			Capture = false;
			// A press and release within 15 pixels on both axes counts as a tap. Anything larger
			// was a drag and selects nothing.
			if ((Math.Abs(e.X - firstMouse.X) < 15) && (Math.Abs(e.Y - firstMouse.Y) < 15))
			{
				if (ItemHitTest(e.X, e.Y))
				{
					// A taken seat leaves the current selection unchanged.
					if (bSeatTaken == true)
						return;
					else
					{
						if (bFirstClass)
						{
							// The upgrade dialog is shown only until one upgrade is accepted.
							// After that, first class taps select directly until SetFinalSize
							// clears the flag.
							if (! bUpgraded)
							{	
								Program.Swoosh();
								FCUpgrade upgrade = new FCUpgrade();
								upgrade.ShowDialog();
								if (upgrade.GetResult())
									bSelFirstClass = bUpgraded = true;
								else
									return;
							}
							else
								bSelFirstClass = true;
						}
						else
							bSelFirstClass = false;

						Program.Beep();
						// pSeat and bFirstClass come from the ItemHitTest call above, so that call
						// must come first.
						pSelSeat = pSeat;
						Refresh();
					}
				}
			}

			return;
		}

		/// <summary>
		/// Returns true when (x, y) lands on a seat. It then sets pSeat, bFirstClass and bSeatTaken
		/// for the caller. Positions are fractions of the scaled image size.
		/// </summary>
		protected virtual bool ItemHitTest(int x, int y)
		{
			// Calculate relative position and account for scrolling
			bSeatTaken = false;
			// Calculate the relative position on the image
			double rx = (double)x / (double)backgroundImage.Width;
			// Convert the control Y to an image Y. scrollOffset is zero or negative, so this adds
			// the scrolled-off height back.
			y -= scrollOffset;
			double ry = (double)y / (double)backgroundImage.Height;
			
			// Reduce search time by examining bounding box
			if (rx < (FCCol[0] - (FCSeatSize / 2.0)))
				return false;	// Too far left
			if (rx > (FCCol[5] + (FCSeatSize / 2.0)))
				return false;	// Too far right

			if (ry < (FCFirstRow - (FCSeatSize / 2.0)))
				return false;	// Too far above

			int idx;
			double rowDiff;

			// Search in the first class region
			if (ry < (FCLastRow + (FCSeatSize / 2.0)))
			{
				bFirstClass = true;

				//X is fixed by the lookup column and Y is case out of the spacing scheme
				rowDiff = (FCLastRow - FCFirstRow) / (FCNumRows - 1);

				// Get Y coordinate
				ry -= FCFirstRow;
				if (ry < 0.0)
					ry = 0.0;
				// Snap to the nearest row centre. The clamps are needed because a tap up to half a
				// seat above the first row or below the last would otherwise round to a row
				// outside the array.
				ry = Math.Round(ry / rowDiff);
				if (ry > FCNumRows - 1)
					ry = FCNumRows - 1;

				// Search for X coordinate
				for (idx = 0; idx < FCNumCols; idx++)
				{
					if (Math.Abs(rx - FCCol[idx]) < (FCSeatSize / 2.0))
					{
						bSeatTaken = FCSeatsTaken[(int)ry, idx];

						pSeat = new Point(idx, (int)ry);

						return true;
					}
				}

				// Return not found
				return false;
			}

			// Check if in the boundary area between first class and economy
			if (ry < (ECFirstRow - (ECSeatSize / 2.0)))
				return false;

			// Search in the economy class region
			if (ry < (ECLastRow + (ECSeatSize / 2.0)))
			{
				bFirstClass = false;

				//X is fixed by the lookup column and Y is case out of the spacing scheme
				rowDiff = (ECLastRow - ECFirstRow) / (ECNumRows - 1);

				// Get Y coordinate
				ry -= ECFirstRow;
				if (ry < 0.0)
					ry = 0.0;
				ry = Math.Round(ry / rowDiff);
				if (ry > ECNumRows - 1)
					ry = ECNumRows - 1;

				// Search for X coordinate
				for (idx = 0; idx < ECNumCols; idx++)
				{
					if (Math.Abs(rx - ECCol[idx]) < (ECSeatSize / 2.0))
					{
						// ECSeatsTaken holds only 6 rows for 22 economy rows, so the row index
						// wraps with % 6 to stay in range; for example, row 13 reads pattern row
						// 1.
						bSeatTaken = ECSeatsTaken[(int)ry % 6, idx];

						pSeat = new Point(idx, (int)ry);

						return true;
					}
				}

				// Return not found
				return false;
			}

			// Below the bottom of the economy class seat region
			return false;
		}

		#endregion

		#region Private Methods
		#endregion
	}
}
