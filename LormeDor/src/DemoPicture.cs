/*
 * A PictureBox that resizes itself for its parent's size and draws the matching part of the
 * parent's background image, then its own BackgroundImage in the chosen layout. Each paint
 * compares the parent's size with parentSize, which starts at 800x600. On a difference the paint
 * moves and resizes the control and stores the new size, and that paint draws nothing. Otherwise
 * it draws the parent crop when Transparent is set, then the image. LockAspectRatio and
 * FavorImageHeight decide how the resize keeps the image's shape, and Anchor decides which point
 * stays fixed.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeDor
{	
	/// <summary>
	/// Summary description for DemoPicture.
	/// </summary>
	public class DemoPicture : PictureBox
	{		
		/// <summary>
		/// Parent size that the current bounds belong to; a paint with a different parent size
		/// rescales from it.
		/// </summary>
		protected Size parentSize = new Size( 800, 600 );
		protected bool lockAspectRatio = false;
		protected bool favorImageHeight = false;
		protected bool transparent = true;		

		public DemoPicture()
		{						
			this.Paint += new PaintEventHandler( this.OnPaint );
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.UserPaint, true );
			this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			this.UpdateStyles();
		}


		/// <summary>
		/// LockAspectRatio
		/// </summary>		
		[Description("If true, the image aspect ratio remains fixed even if the parent's doesn't.")]
		public bool LockAspectRatio
		{			
			set
			{
				lockAspectRatio = value;
			}
			get
			{
				return lockAspectRatio;
			}
		}


		/// <summary>
		/// FavorImageHeight
		/// </summary>		
		[Description("If true, the image height scales according to the parents height.")]
		public bool FavorImageHeight
		{			
			set
			{
				favorImageHeight = value;
			}
			get
			{
				return favorImageHeight;
			}
		}

		/// <summary>
		/// Transparent
		/// </summary>
		[Description("If true, control shows background of parent, if false it shows the background color of this control.")]
		public bool Transparent
		{
			set
			{
				this.transparent = value;
			}

			get
			{
				return this.transparent;
			}
        }

		protected override void Dispose( bool disposing )
		{							
			// The control disposes its own BackgroundImage, so an image assigned to it is owned by
			// it from then on.
			if( this.BackgroundImage != null )
				this.BackgroundImage.Dispose();			
			base.Dispose( disposing );
		}

		protected virtual void OnPaint( object sender, PaintEventArgs e )
		{		
			// Layout is skipped in the designer, so bounds stay as placed at design time.
			if( this.Parent.Size != parentSize && !this.DesignMode )
			{
				Point oldLocation = this.Location;
				Size oldSize = this.Size;

				if( lockAspectRatio)
				{			
					// Height-to-width ratio of the current bounds, kept through the resize.
					double origAspect = (double)this.Size.Height/(double)this.Size.Width;
					if( favorImageHeight )
					{
						// Example: a 200x100 control whose parent goes from 800x600 to 1600x900
						// becomes 150 tall and 150 / 0.5 = 300 wide when height is favoured; when
						// width is favoured it becomes 400x200.
						int newHeight = oldSize.Height * this.Parent.Size.Height / parentSize.Height;
						this.Size = new Size( (int)(newHeight/origAspect), newHeight );
					}
					else
					{
						int newWidth = oldSize.Width * this.Parent.Size.Width / parentSize.Width;
						this.Size = new Size( newWidth, (int)(newWidth*origAspect) );
					}

					// Unanchored axes keep the scaled centre. Left and Top keep the scaled near
					// edge, while Right and Bottom keep the scaled far edge.
					PointF scalingFactor = new PointF( (float)this.Parent.Size.Width / (float)parentSize.Width,
						(float)this.Parent.Size.Height / (float)parentSize.Height );

					Point center = new Point( oldLocation.X + oldSize.Width/2, oldLocation.Y + oldSize.Height/2 );
					Point newCenter = new Point( (int)(center.X * scalingFactor.X), (int)(center.Y*scalingFactor.Y) );					

					// Anchor values not listed, such as Top|Bottom, leave Location unchanged. With
					// Right, a control at X 600 and width 200 at scale 2 keeps its right edge at
					// 1600, so X becomes 1600 minus the new width.
					switch( Anchor )
					{
						case AnchorStyles.None:
							Location = new Point( newCenter.X - Size.Width/2, newCenter.Y - Size.Height/2);
							break;
						case AnchorStyles.Left:
							Location = new Point( (int)(oldLocation.X * scalingFactor.X),
								newCenter.Y - Size.Height/2 );
							break;
						case AnchorStyles.Top|AnchorStyles.Left:
							Location = new Point( (int)(oldLocation.X * scalingFactor.X),
								(int)(oldLocation.Y * scalingFactor.Y) );
							break;
						case AnchorStyles.Top:
							Location = new Point( newCenter.X - Size.Width/2,
								(int)(oldLocation.Y * scalingFactor.Y) );
							break;
						case AnchorStyles.Top|AnchorStyles.Right:
							Location = new Point( (int)((oldLocation.X + oldSize.Width) * scalingFactor.X) - Size.Width,
								(int)(oldLocation.Y * scalingFactor.Y) );
							break;
						case AnchorStyles.Right:
							Location = new Point( (int)((oldLocation.X + oldSize.Width) * scalingFactor.X) - Size.Width,
								newCenter.Y - Size.Height/2 );
							break;
						case AnchorStyles.Bottom|AnchorStyles.Right:
							Location = new Point( (int)((oldLocation.X + oldSize.Width) * scalingFactor.X) - Size.Width,
								(int)((oldLocation.Y + oldSize.Height) * scalingFactor.Y) - Size.Height );
							break;
						case AnchorStyles.Bottom:
							Location = new Point( newCenter.X - Size.Width/2,
								(int)((oldLocation.Y + oldSize.Height) * scalingFactor.Y) - Size.Height );
							break;
						case AnchorStyles.Bottom|AnchorStyles.Left:
							Location = new Point( (int)(oldLocation.X * scalingFactor.X),
								(int)((oldLocation.Y + oldSize.Height) * scalingFactor.Y) - Size.Height );
							break;
					}
				}

				else
				{
					// Without locking, each axis scales on its own, so the control's shape follows
					// the parent's.
					this.Size = new Size( oldSize.Width * this.Parent.Size.Width / parentSize.Width, oldSize.Height * this.Parent.Size.Height / parentSize.Height );
					this.Location = new Point( oldLocation.X * this.Parent.Size.Width / parentSize.Width,
						oldLocation.Y * this.Parent.Size.Height / parentSize.Height );
				}

				// Storing the size sends later paints to the drawing branch until the parent
				// resizes again.
				parentSize = this.Parent.Size;
			}

			else
			{
				if( this.Parent.BackgroundImage != null && transparent  )
				{
					// Get correct portion of background image based on our location and size					
					Size computedRes = this.Parent.BackgroundImage.Size;
					// The crop maps the bounds from parent coordinates to image pixels: with an
					// image twice the parent's size, bounds (100, 50, 200, 100) read (200, 100,
					// 400, 200) and are shrunk into the control.
					Point cropLocation = new Point( this.Location.X*computedRes.Width/this.Parent.Size.Width,this.Location.Y*computedRes.Height/this.Parent.Size.Height);
					Size cropSize = new Size( this.Size.Width*computedRes.Width/this.Parent.Size.Width, this.Size.Height*computedRes.Height/this.Parent.Size.Height);
					e.Graphics.DrawImage( this.Parent.BackgroundImage, new Rectangle( new Point( 0, 0 ), Size), new Rectangle(cropLocation,cropSize), GraphicsUnit.Pixel );
				}
				if( this.BackgroundImage != null )
				{				
					switch( BackgroundImageLayout )
					{
						case( ImageLayout.None ):
							e.Graphics.DrawImage( this.BackgroundImage, 0, 0 );
							break;

						case( ImageLayout.Center ):
							// An image larger than the control gets negative offsets and is cut
							// off on every side.
							e.Graphics.DrawImage( this.BackgroundImage, (Size.Width - BackgroundImage.Width)/2, (Size.Height - BackgroundImage.Height)/2 );
							break;

						case( ImageLayout.Stretch ):
							e.Graphics.DrawImage( this.BackgroundImage, 0, 0, this.Size.Width, this.Size.Height );
							break;

						case( ImageLayout.Tile ):
							// Only whole tiles are drawn: a 250 px control with a 100 px image
							// gets two columns and 50 px left bare, and an image larger than the
							// control draws nothing.
							for( int j = 0; j < this.Size.Height/this.BackgroundImage.Height; j++ )
							{
								for( int i = 0; i < this.Size.Width/this.BackgroundImage.Width; i++ )								
									e.Graphics.DrawImage( this.BackgroundImage, i*this.BackgroundImage.Width, j*this.BackgroundImage.Height );										
							}
							break;

						case( ImageLayout.Zoom):
							float aspect = (float)BackgroundImage.Height/(float)BackgroundImage.Width;
							int newWidth;
							int newHeight;
							int xPos;
							int yPos;
							// Fits the image inside the control at its own ratio and centres it on
							// the spare axis: a 300x200 control and a 400x100 image (aspect 0.25)
							// give 300x75 at y 62.
							if( this.Size.Width*aspect <= this.Size.Height )
							{
								newWidth = this.Size.Width;
								newHeight = (int)(this.Size.Width*aspect);
								xPos = 0;
								yPos = (this.Size.Height-newHeight)/2;
								e.Graphics.DrawImage(this.BackgroundImage, xPos, yPos, newWidth, newHeight);
							}
							else
							{
								newWidth = (int)(this.Size.Height/aspect);
								newHeight = this.Size.Height;
								xPos = (this.Size.Width - newWidth)/2;
								yPos = 0;
								e.Graphics.DrawImage(this.BackgroundImage, xPos, yPos, newWidth, newHeight);
                            }
							break;
					}					
				}
			}		
		}
	}
}
