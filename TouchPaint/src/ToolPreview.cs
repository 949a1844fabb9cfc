/*
 * Shows a borderless, topmost preview of the current painting tool. Each Preview setter stores one
 * selection and calls Refresh, which repaints at once. The Paint handler then reads those shared
 * fields. It picks a mask bitmap from the resources by tool and sub-tool, copies it, and ORs the
 * tool colour's RGB bits into every pixel. It draws the result centred, at toolSize pixels, or at
 * a fixed 100 for the fill tool.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;


namespace TouchPaint
{
	public class ToolPreview : System.Windows.Forms.Form
	{


		private System.ComponentModel.IContainer components = null;
        private Main.PaintTools tool = Main.PaintTools.PAINT_BRUSH;
        private Main.BrushTools brush = Main.BrushTools.BRUSH_SOLID;
        private Main.StippleTools stipple = Main.StippleTools.STIPPLE_1;
        private Main.ShapeTools shape = Main.ShapeTools.SHAPE_CIRCLE;
        private Main.CaligraphyTools caligraphy = Main.CaligraphyTools.CALIGRAPHY_1;
        /// <summary>
        /// Alpha is zero so that OR-ing this colour into a mask pixel never changes that pixel's
        /// alpha; PreviewToolColor keeps alpha at zero.
        /// </summary>
        private Color toolColor = Color.FromArgb(0, 0, 0, 0);
        /// <summary>
        /// Edge length in pixels of the drawn preview; in a 132x131 client area a size of 50 is
        /// drawn at (66-25, 65-25) = (41, 40).
        /// </summary>
        private int toolSize = 50;

		public ToolPreview()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
            // UserPaint, painting only in WM_PAINT and double buffering make the handler draw
            // everything into a back buffer, so each Refresh from a setter redraws without a
            // separate background erase.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ToolPreview
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::TouchPaint.Properties.Resources.ToolPreviewBack;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(132, 131);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ToolPreview";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ToolPreview";
            this.TopMost = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ToolPreview_Paint);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Sets the current preview tool.
        /// </summary>
        public Main.PaintTools PreviewTool
        {
            set
            {
                tool = value;
                // Refresh repaints synchronously, so setting several properties in a row paints
                // once per setter call.
                Refresh();
            }
        }

        /// <summary>
        /// Sets the current preview brush.
        /// </summary>
        public Main.BrushTools PreviewBrush
        {
            set
            {
                brush = value;
                Refresh();
            }
        }

        /// <summary>
        /// Sets the current preview stipple.
        /// </summary>
        public Main.StippleTools PreviewStipple
        {
            set
            {
                stipple = value;
                Refresh();
            }
        }

        /// <summary>
        /// Sets the current preview shape.
        /// </summary>
        public Main.ShapeTools PreviewShape
        {
            set
            {
                shape = value;
                Refresh();
            }
        }

        /// <summary>
        /// Sets the current preview caligraphy.
        /// </summary>
        public Main.CaligraphyTools PreviewCaligraphy
        {
            set
            {
                caligraphy = value;
                Refresh();
            }
        }

        /// <summary>
        /// Sets the current tool color.
        /// </summary>
        public Color PreviewToolColor
        {
            set
            {
                // The incoming alpha is dropped so ToArgb gives only RGB bits; red (255,0,0)
                // becomes 0x00FF0000.
                toolColor = Color.FromArgb(0, value.R, value.G, value.B);
                Refresh();
            }
        }

        /// <summary>
        /// Sets the current tool size.
        /// </summary>
        public int PreviewToolSize
        {
            set
            {
                toolSize = value;
                Refresh();
            }
        }

        private void ToolPreview_Paint(object sender, PaintEventArgs e)
        {

            Bitmap toolShape;
            Bitmap resource;

            // PAINT_BRUSH shares the default branch, so every tool value assigns resource.
            switch (tool)
            {
                case Main.PaintTools.PAINT_BRUSH:
                default:
                    // Unknown sub-tool values in each inner switch fall back to the first
                    // variant's mask.
                    switch (brush)
                    {
                        case Main.BrushTools.BRUSH_SOLID:
                            resource = Properties.Resources.BrushShapeSolid;
                            break;
                        case Main.BrushTools.BRUSH_FEATHERED:
                            resource = Properties.Resources.BrushShapeFeathered;
                            break;
                        default:
                            resource = Properties.Resources.BrushShapeSolid;
                            break;
                    }

                    break;
                case Main.PaintTools.PAINT_STIPPLED:
                    switch (stipple)
                    {
                        case Main.StippleTools.STIPPLE_1:
                            resource = Properties.Resources.BrushShapeStippled;
                            break;
                        case Main.StippleTools.STIPPLE_2:
                            resource = Properties.Resources.BrushShapeStippled2;
                            break;
                        case Main.StippleTools.STIPPLE_3:
                            resource = Properties.Resources.BrushShapeStippled3;
                            break;
                        default:
                            resource = Properties.Resources.BrushShapeStippled;
                            break;
                    }

                    break;
                case Main.PaintTools.PAINT_SHAPES:
                    switch (shape)
                    {
                        case Main.ShapeTools.SHAPE_CIRCLE:
                            resource = Properties.Resources.BrushShapeCircles;
                            break;
                        case Main.ShapeTools.SHAPE_HEART:
                            resource = Properties.Resources.BrushShapeHearts;
                            break;
                        case Main.ShapeTools.SHAPE_PAW:
                            resource = Properties.Resources.BrushShapePaws;
                            break;
                        default:
                            resource = Properties.Resources.BrushShapeCircles;
                            break;
                    }

                    break;
                case Main.PaintTools.PAINT_CALIGRAPHY:
                    switch (caligraphy)
                    {

                        case Main.CaligraphyTools.CALIGRAPHY_1:
                            resource = Properties.Resources.BrushShapeCaligraphy;
                            break;
                        case Main.CaligraphyTools.CALIGRAPHY_2:
                            resource = Properties.Resources.BrushShapeCaligraphy2;
                            break;
                        default:
                            resource = Properties.Resources.BrushShapeCaligraphy;
                            break;
                    }

                    break;
                // The eraser is previewed with the solid brush mask.
                case Main.PaintTools.ERASER:
                    resource = Properties.Resources.BrushShapeSolid;
                    break;

                case Main.PaintTools.PAINT_FILL:
                    resource = Properties.Resources.PaintCanShape;
                    break;
            }

            // The tint is written into this new Bitmap, not into the resource image, a fresh copy
            // from the resources that is released here. Bitmap(Image) gives a 32bpp ARGB bitmap,
            // one int per pixel.
            toolShape = new Bitmap(resource);
            resource.Dispose();
            
            int hex;
            
            Rectangle rec = new Rectangle(0, 0, toolShape.Width, toolShape.Height);
            Bitmap bmp = toolShape;
            BitmapData bmpData = bmp.LockBits(rec, ImageLockMode.ReadWrite, bmp.PixelFormat);
            
            IntPtr ptr = bmpData.Scan0;

            // A 32bpp row has no padding, so a 64x64 mask gives 4096 ints.
            int pixelCount = toolShape.Width * toolShape.Height;

            // Holds the locked pixels as ARGB ints, one per pixel, in row order.
            int[] pixel = new int[pixelCount];

            System.Runtime.InteropServices.Marshal.Copy(ptr, pixel, 0, pixelCount);


            // OR can only set bits. With green 0x0000FF00, an opaque black mask pixel 0xFF000000
            // becomes 0xFF00FF00, opaque green. A transparent 0x00000000 becomes 0x0000FF00 and
            // stays transparent. White 0xFFFFFFFF stays white.
            for (int i = 0; i < pixel.Length; i++)
            {
                hex = toolColor.ToArgb();
                pixel[i] |= hex;
            }


            // The tinted values must be copied back before UnlockBits; otherwise the bitmap keeps
            // the untinted mask.
            System.Runtime.InteropServices.Marshal.Copy(pixel, 0, ptr, pixelCount);

            bmp.UnlockBits(bmpData);


            // The paint can ignores toolSize and is always drawn 100x100 around the centre.
            if (tool == Main.PaintTools.PAINT_FILL)
                e.Graphics.DrawImage(toolShape, Width / 2 - 50, Height / 2 - 50, 100, 100);
            else
                e.Graphics.DrawImage(toolShape, Width / 2 - toolSize / 2, Height / 2 - toolSize / 2, toolSize, toolSize);
            // A new tinted bitmap is built on every paint, so it is released once drawn.
            toolShape.Dispose();
        }
		

	}
}
