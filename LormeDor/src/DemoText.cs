/*
 * Draws a string over the matching part of its parent's background image and scales itself and its
 * font to the parent's size. Layout runs inside the paint whenever the parent's size differs from
 * parentSize (800x600 unless SetBaseSize sets it) or uiInitted is false. It rescales the bounds,
 * recomputes the background crop, sets the font to TextHeight times the height in pixels, shrinks
 * the font with CheckFont until the text fits and places textRect by TextAlign. After that, every
 * paint draws the crop and the text with a brush rebuilt from ForeColor.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeDor
{
	/// <summary>
	/// Summary description for DemoText.
	/// </summary>
	public class DemoText : Control
	{
		protected Image backgroundImage = null;
		protected SolidBrush drawBrush = null;
		protected RectangleF drawRect;
		/// <summary>
		/// Parent size that the current bounds were laid out for; SetBaseSize sets it and each
		/// layout stores the parent's current size.
		/// </summary>
		protected Size parentSize = new Size( 800, 600 );
		/// <summary>
		/// Font height as a fraction of the control height.
		/// </summary>
		protected double textHeight = 0.75;
		protected string fontName = "Arial";
		protected bool multiLine = false;
		protected bool transparent = true;
		protected ContentAlignment textAlign = ContentAlignment.MiddleCenter;
		protected StringFormat textFormat = new StringFormat( StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap );
		/// <summary>
		/// False makes the next paint lay out even when the parent's size is unchanged.
		/// </summary>
		protected bool uiInitted = false;

		/// <summary>
		/// Part of the parent's background image behind this control, in image pixels; it changes
		/// only during layout.
		/// </summary>
		protected Point cropLocation = new Point(0,0);
		protected Size cropSize = new Size(1,1);

        /// <summary>
        /// Text size that CheckFont measured, used to place textRect.
        /// </summary>
        protected SizeF measuredSize = new SizeF( 1, 1 );
        protected RectangleF textRect = new Rectangle( 0, 0, 1, 1 );

		public DemoText()
		{			
			this.Paint += new PaintEventHandler( this.OnPaint );
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.UserPaint, true );
			this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			this.UpdateStyles();
			uiInitted = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( backgroundImage != null )
				backgroundImage.Dispose();			
			if( drawBrush != null )
				drawBrush.Dispose();			
			if( textFormat != null )
				textFormat.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// SetBaseSize
		/// </summary>
		/// <param name="Width">An integer specifying control width</param>
		/// <param name="Height">An integer specifying control height</param>
		public void SetBaseSize( int Width, int Height )
		{
			// Takes effect at the next layout, which scales the bounds by the parent's size over
			// this size.
			parentSize = new Size( Width, Height );
		}

		/// <summary>
		/// Makes the next paint lay the control out again for its parent's size.
		/// </summary>
		public void SetFinalSize()
		{
			uiInitted = false;
			Invalidate();
		}


		/// <summary>
		/// TextHeight
		/// </summary>
		[Description("Text height of text on the button in fraction of button height. Typical value range 0.5 to 1.0")]
		public double TextHeight
		{
			set
			{
				// Values are clamped to 0.1..2.0. Out-of-range input is reassigned through the
				// property, so the clamped value takes the normal path. The font is in pixels as a
				// fraction of the control height: Height 40 at 0.75 gives a 30 px font. A control with
				// no height yet keeps its font until it is laid out.
				if( value > 0 && value <= 2.0 )
					this.textHeight = value;
				else if( value <= 0 )
					TextHeight = 0.1;
				else if( value > 2.0 )
					TextHeight = 2.0;
				if (Height > 0)
					this.Font = new Font( fontName, (float)(this.Height*TextHeight), Font.Style, GraphicsUnit.Pixel );
            }
			get
			{
				return this.textHeight;
			}
		}

		/// <summary>
		/// TextAlign
		/// </summary>		
		[Description("Text alignment inside the defined control")]
		public ContentAlignment TextAlign
		{			
			set
			{
				this.textAlign = value;				
			}
			get
			{
				return textAlign;
			}
		}

		 /// <summary>
  		/// FontName
		/// </summary>		
		[Description("Set the font face (name) for this control")]
		public string FontName
		{			
			set
			{
				fontName = value;
				if (Height > 0)
					Font = new Font(fontName, (float)(this.Height * TextHeight), Font.Style, GraphicsUnit.Pixel);
            }
			get
			{
				return fontName;
			}
		}

		[Description("Text height of text on the button in fraction of button height. Typical value range 0.5 to 1.0")]
		public bool MultiLine
		{			
			set
			{
				this.multiLine = value;
				// Switching also resets the font to Height * TextHeight pixels.
				if ((Height>0)&&(TextHeight>0)) this.Font = new Font( fontName, (float)(this.Height*TextHeight), Font.Style, GraphicsUnit.Pixel );
            }
			get
			{
				return this.multiLine;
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

		/// <summary>
		/// Shrinks Font until Text fits and returns the size of the text in the final font.
		/// </summary>
		protected SizeF CheckFont( PaintEventArgs e )
		{
			SizeF textSize;

			textSize = new SizeF( 100, 10 );
			if( multiLine )
			{
				int charactersFitted;
				int linesFilled;
				StringFormat sFormat = new StringFormat();

				sFormat.FormatFlags = 0;
				// Wrapped text must fit a box Width wide and Height * TextHeight tall. Each pass
				// that leaves characters out cuts the font to three quarters (32, 24, 18, 13.5
				// px), and empty text fits on the first pass.
				while( true )
				{					
					textSize = e.Graphics.MeasureString( Text, Font, new SizeF( Width, (float)(this.Height*TextHeight) ), sFormat, out charactersFitted, out linesFilled );
					if( charactersFitted < Text.Length ) // shrink font
					{
						Font = new Font( fontName, Font.Size*3/4, Font.Style, GraphicsUnit.Pixel );
					}
					else
					{
						break;
					}
				}
				sFormat.Dispose();
			}
			else // only one line, shrink to fit the width
			{
				textSize = e.Graphics.MeasureString( Text, Font );
				// A single line is scaled in proportion to its overflow: Width 100 and a 30 px
				// font measuring 150 px give 20 px. Text that already fits keeps its size.
				if( textSize.Width > Width )
				{
					float newSize = ( Width*Font.Size)/textSize.Width;					
					Font = new Font( fontName, newSize, Font.Style, GraphicsUnit.Pixel );
				}
				// Measured again so the result matches the font that will be drawn.
				textSize = e.Graphics.MeasureString( Text, Font );
			}

			return textSize;
		}

		protected virtual void OnPaint( object sender, PaintEventArgs e )
		{  			 
			if( this.Parent.Size != parentSize || !uiInitted )
			{				
				if (!this.DesignMode)
				{
					Point oldLocation = this.Location;
					Size oldSize = this.Size;

					Location = new Point( oldLocation.X * this.Parent.Size.Width / parentSize.Width,
						oldLocation.Y * this.Parent.Size.Height / parentSize.Height );
					int newWidth = oldSize.Width * this.Parent.Size.Width / parentSize.Width;
					// Rounded down to a multiple of 4, with 0 becoming 2: 101 px scaled from 800
					// to 1024 wide gives 129 and then 128.
					if (newWidth % 4 > 0)
						newWidth -= newWidth % 4;
					if (newWidth == 0)
						newWidth = 2;
					int newHeight = oldSize.Height * this.Parent.Size.Height / parentSize.Height;
					if (newHeight % 4 > 0)
						newHeight -= newHeight % 4;
					if (newHeight == 0)
						newHeight = 2;
					Size = new Size( newWidth, newHeight );
				}
				// Without a parent background image the old crop values stay; nothing is drawn
				// from them in that case.
				if( this.Parent.BackgroundImage != null )
				{
					Size computedRes = this.Parent.BackgroundImage.Size;
					cropLocation = new Point( this.Location.X*computedRes.Width/this.Parent.Size.Width,this.Location.Y*computedRes.Height/this.Parent.Size.Height);
					cropSize = new Size( this.Size.Width*computedRes.Width/this.Parent.Size.Width, this.Size.Height*computedRes.Height/this.Parent.Size.Height);
				}

				// Each layout starts the font again at full TextHeight size, so shrinking from an
				// earlier, smaller layout does not carry over.
				Font = new Font( fontName, (float)(this.Height*textHeight), Font.Style, GraphicsUnit.Pixel );
				parentSize = this.Parent.Size;				
				measuredSize = CheckFont( e );  // Check font fits nicely!

				// Only the horizontal part of TextAlign counts, and the text is always centred
				// vertically. Centred text with Width 200, Height 40 and a 120x30 measurement goes
				// to (40, 5) with size 121x31; Left and any other value start at x 0.
				switch( TextAlign )
				{
					case ContentAlignment.TopCenter:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.BottomCenter:
						textRect = new RectangleF((Width-measuredSize.Width)/2,(Height-measuredSize.Height)/2,(int)measuredSize.Width+1,(int)measuredSize.Height+1);
						break;
					case ContentAlignment.TopRight:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.BottomRight:
						textRect = new RectangleF(Width-measuredSize.Width,(Height-measuredSize.Height)/2,(int)measuredSize.Width+1,(int)measuredSize.Height+1);
						break;
					default:
						textRect = new RectangleF(0,(Height-measuredSize.Height)/2,(int)measuredSize.Width+1,(int)measuredSize.Height+1);
						break;
				}
				uiInitted = true;
			}		   
			if ( this.Parent.BackgroundImage != null && transparent  )
			{
				e.Graphics.DrawImage( this.Parent.BackgroundImage, new Rectangle( new Point( 0, 0 ), Size), new Rectangle(cropLocation,cropSize), GraphicsUnit.Pixel );
			}
			
			if( Text.Length > 0  )
			{				
				// The brush is rebuilt on every paint so it follows ForeColor and Enabled; the old
				// one is disposed first.
				if( drawBrush != null )
					drawBrush.Dispose();
				if( Enabled )
					drawBrush = new SolidBrush( ForeColor );
				else
					drawBrush = new SolidBrush( Color.FromArgb( ForeColor.R/3, ForeColor.G/3, ForeColor.B/3 ) );				
				if( multiLine )
				{
					StringFormat sFormat = new StringFormat();
					// NoClip lets wrapped lines that run past textRect still show.
					sFormat.FormatFlags = StringFormatFlags.NoClip;										
					e.Graphics.DrawString( Text, Font, drawBrush, this.textRect, sFormat );
					sFormat.Dispose();
				}
				else
				{
					e.Graphics.DrawString( Text, Font, drawBrush, this.textRect);
				}
			}
		}
	
	}
}
