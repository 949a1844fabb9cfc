using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LormeDor;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TouchPaint
{
    /// <summary>
    /// Raised with the surface as sender after Clear and after every mouse release, so once per
    /// tap, stroke or fill.
    /// </summary>
    public delegate void PaintSurfaceChangeHandler(Object sender);

    /// <summary>
    /// The PaintSurface class that handles the main drawing for the application
    /// </summary>
    public class PaintSurface : Control
    {
        /// <summary>
        /// The background image for the drawing surface
        /// </summary>
        protected Image backgroundImage;

        /// <summary>
        /// The drawing surface bitmap
        /// </summary>
        protected Bitmap surface;

        /// <summary>
        /// The PaintTool that is currently being used
        /// </summary>
        private Main.PaintTools tool = Main.PaintTools.PAINT_BRUSH;

        /// <summary>
        /// The BrushTool this is currently being used
        /// </summary>
        private Main.BrushTools brush = Main.BrushTools.BRUSH_SOLID;

        /// <summary>
        /// The StippleTool that is currently being used
        /// </summary>
        private Main.StippleTools stipple = Main.StippleTools.STIPPLE_1;

        /// <summary>
        /// The ShapeTool that is currently being used
        /// </summary>
        private Main.ShapeTools shape = Main.ShapeTools.SHAPE_CIRCLE;

        /// <summary>
        /// The Caligraphy Tool that is currently being used
        /// </summary>
        private Main.CaligraphyTools caligraphy = Main.CaligraphyTools.CALIGRAPHY_1;

        /**************************  ImageFill Values *****************************/ 
        private int m_startColor;
        private int m_fillColor;
        /// <summary>
        /// The array is indexed [x, y] and reallocated for every fill.
        /// </summary>
        private bool[,] m_pixelsChecked;
        /// <summary>
        /// This holds one int per pixel, row by row, and SetFinalSize allocates it together with
        /// m_rgbUndoValues.
        /// </summary>
        private int[] m_rgbFFValues;
        private int[] m_rgbUndoValues;
        private Size m_bmpSize;
        private Queue m_checkQueue;
        protected bool m_fillingColor;
        /**************************************************************************/ 

        /**************************  ImageErase Values *****************************/
        private BitmapData eraserData;
        private int[] eraserValues;
        /***************************************************************************/ 

        /// <summary>
        /// Stores the size of the image drawing surface in order to calculate tool and brush sizes
        /// relative to the size of the drawing surface to ensure that tools still use well with different sized
        /// drawing surfaces
        /// </summary>
        protected Size baseSize = new Size(800, 600);

        /// <summary>
        /// The drawing color
        /// </summary>
        protected Color toolColor = Color.FromArgb(0, 0, 0, 0);

        /// <summary>
        /// The image to be displayed at the tied to the mouse pointer now
        /// </summary>
        protected Bitmap toolCursor = null;

        /// <summary>
        /// The starting point for the next painting stroke
        /// </summary>
        protected Point lastPoint;

        /// <summary>
        /// The size of the drawing tool in pixels
        /// </summary>
        protected int toolSize = 50;

        private PaintSurfaceChangeHandler changeHandler;

        /// <summary>
        /// Subscribers are added and removed under a lock on this instance.
        /// </summary>
        public event PaintSurfaceChangeHandler PaintSurfaceChanged
        {
            add { lock (this) { changeHandler += value; } }
            remove { lock (this) { changeHandler -= value; } }
        }

        ////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Initializes the PaintSurface class and its events
        /// </summary>
        public PaintSurface()
        {
            // Attached the events this class defines in its base class
            Paint += new PaintEventHandler(this.OnPaint);
            MouseDown += new MouseEventHandler(this.OnMouseDown);
            MouseUp += new MouseEventHandler(this.OnMouseUp);
            MouseMove += new MouseEventHandler(this.OnMouseMove);

            // Styles required for anti-flicker operation
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            // Initialize all drawing attributes to default values
            PaintTool = Main.PaintTools.PAINT_BRUSH;
            PaintColor = Color.Black;
            PaintSize = 50;
        }

        /// <summary>
        /// Disposes this class and its components
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The eraser's bitmap is still locked (see RebuildBrush).
                if (toolCursor != null && tool == Main.PaintTools.ERASER)
                    toolCursor.UnlockBits(eraserData);
                if (toolCursor != null) toolCursor.Dispose();
                if (surface != null) surface.Dispose();
                if (backgroundImage != null) backgroundImage.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the size of the drawing surface when the application is started
        /// </summary>
        public virtual void SetFinalSize()
        {
            // If the main applications size was changed, the resize to the new one
            if (Parent.Size != baseSize)
            {
                Point oldLoc = this.Location;
                Size oldSize = this.Size;

                // Position and size scale by the parent size over baseSize. X 100 at a design
                // width of 800 becomes 128 in a 1024 wide parent.
                this.Location = new Point((oldLoc.X * Parent.Size.Width) / baseSize.Width, (oldLoc.Y * Parent.Size.Height) / baseSize.Height);
                int newWidth = (oldSize.Width * Parent.Size.Width) / baseSize.Width;
                // The width is rounded down to a multiple of 4. A width of 500 designed for 800,
                // in a 1366 wide parent, gives 853, which is stored as 852. A result of 0 becomes
                // 2 so the bitmaps below never have zero size.
                if (newWidth % 4 > 0)
                    newWidth = newWidth - (newWidth % 4);
                if (newWidth == 0)
                    newWidth = 2;

                int newHeight = (oldSize.Height * Parent.Size.Height) / baseSize.Height;
                if (newHeight % 4 > 0)
                    newHeight = newHeight - (newHeight % 4);
                if (newHeight == 0)
                    newHeight = 2;
                this.Size = new Size(newWidth, newHeight);
                // Recording the new parent size makes a repeat call with the same parent skip the
                // rescale.
                this.baseSize = Parent.Size;
            }

            //Initialize the background image to the image background size in this.Size
            this.backgroundImage = new Bitmap(Size.Width, Size.Height);
            // If the main application's background is not null, then copy the part of main applications
            // background that lies under the drawing surface into this.backgroundImage
            if (this.backgroundImage != null && Parent.BackgroundImage != null)
            {
                Graphics g = Graphics.FromImage(this.backgroundImage);
                Size bgSize = Parent.BackgroundImage.Size;
                // This maps the control rectangle into the background image's pixels. A 1600 wide
                // image in an 800 wide parent, with the control at X 100 and 400 wide, reads from
                // X 200 for 800 pixels and shrinks that to fit.
                Point bgLocation = new Point((this.Location.X * bgSize.Width) / Parent.Size.Width, (this.Location.Y * bgSize.Height) / Parent.Size.Height);
                Size drawingSize = new Size((this.Size.Width * bgSize.Width) / Parent.Size.Width, (this.Size.Height * bgSize.Height) / Parent.Size.Height);
                g.DrawImage(Parent.BackgroundImage, new Rectangle(new Point(0, 0), this.backgroundImage.Size), new Rectangle(bgLocation, drawingSize), GraphicsUnit.Pixel);
                g.Save();
                g.Dispose();
            }

            // Initialize BitBlt surface based on actual Control Size
            this.surface = new Bitmap( Size.Width, Size.Height, PixelFormat.Format32bppArgb );

            if (this.surface != null)
            {
                Rectangle rect = new Rectangle(0, 0, surface.Width, surface.Height);
                BitmapData bmpData = surface.LockBits(rect, ImageLockMode.ReadWrite, surface.PixelFormat);
                IntPtr Scan0 = bmpData.Scan0;
                // Copying Width × Height ints as one block relies on Format32bppArgb rows being
                // exactly 4 × Width bytes. The fill and undo buffers are sized to the surface here
                // and must be reallocated whenever the surface is. Until this runs, surface is
                // null, so painting, Clear and Undo would fail.
                int surfaceSize = surface.Width * surface.Height;
                int[] rgbValues = new int[surfaceSize];

                //Hold Arrays to preform Flood Fill Operations, so we don't need to allocate space every time one is done
                m_rgbFFValues = new int[surfaceSize];
                m_rgbUndoValues = new int[surfaceSize];

                System.Runtime.InteropServices.Marshal.Copy(Scan0, rgbValues, 0, surfaceSize);

                for (int counter = 0; counter < rgbValues.Length; counter++)
                {
                    rgbValues[counter] |= Color.FromArgb(0, 0, 0, 0).ToArgb();
                }

                System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, Scan0, surfaceSize);
                surface.UnlockBits(bmpData);
            }
            Refresh();
        }

        /// <summary>
        /// Fills the bitmap in 'surface' with BackColour, making
        /// the background look as would initially be expected, saving the page for undo first
        /// </summary>
        public void Clear()
        {
            this.SaveForUndo();
            Rectangle rect = new Rectangle(0,0,Width,Height);
            BitmapData bmpData = surface.LockBits(rect, ImageLockMode.ReadWrite, surface.PixelFormat);
            IntPtr Scan0 = bmpData.Scan0;
            // Width and Height must equal the surface size, as they do after SetFinalSize.
            int surfaceSize = Width*Height;
            int[] rgbValues = new int[surfaceSize];

            System.Runtime.InteropServices.Marshal.Copy(Scan0, rgbValues, 0, surfaceSize);

            for (int counter = 0; counter < rgbValues.Length; counter++)
            {
                // Color.Transparent has alpha 0 and white RGB, so cleared pixels show the
                // background.
                rgbValues[counter] = Color.Transparent.ToArgb();
            }

            System.Runtime.InteropServices.Marshal.Copy( rgbValues, 0, Scan0, surfaceSize );
            surface.UnlockBits(bmpData);
            Refresh();

            // Listeners are told after the repaint.
            if (changeHandler != null) changeHandler(this);
        }
 
        /// <summary>
        /// Sets the paint tool for this drawing surface and rebuilds the brush
        /// </summary>
        public Main.PaintTools PaintTool
        {
            set
            {
                // This tests the tool being replaced, so it must run before tool is assigned.
                // RebuildBrush leaves the eraser bitmap locked, so it has to be unlocked before
                // Dispose. The other tool setters repeat this step.
                if (tool == Main.PaintTools.ERASER)
                {
                    if (toolCursor != null)
                    {
                        toolCursor.UnlockBits(eraserData);
                        toolCursor.Dispose();
                        toolCursor = null;
                    }
                }
                this.tool = value;
                this.RebuildBrush();
            }
        }

        /// <summary>
        /// Sets the brush tool for this drawing surface and rebuilds the brush
        /// </summary>
        public Main.BrushTools BrushTool
        {
            set
            {
                if (tool == Main.PaintTools.ERASER)
                {
                    if (toolCursor != null)
                    {
                        toolCursor.UnlockBits(eraserData);
                        toolCursor.Dispose();
                        toolCursor = null;
                    }
                }
                this.brush = value;
                this.RebuildBrush();
            }
        }

        /// <summary>
        /// Sets the stipple tool for this drawing surface and rebuilds the brush
        /// </summary>
        public Main.StippleTools StippleTool
        {
            set
            {
                if (tool == Main.PaintTools.ERASER)
                {
                    if (toolCursor != null)
                    {
                        toolCursor.UnlockBits(eraserData);
                        toolCursor.Dispose();
                        toolCursor = null;
                    }
                }
                this.stipple = value;
                this.RebuildBrush();
            }
        }

        /// <summary>
        /// Sets the shape tool for this drawing surface and rebuilds the brush
        /// </summary>
        public Main.ShapeTools ShapeTool
        {
            set
            {
                if (tool == Main.PaintTools.ERASER)
                {
                    if (toolCursor != null)
                    {
                        toolCursor.UnlockBits(eraserData);
                        toolCursor.Dispose();
                        toolCursor = null;
                    }
                }

                this.shape = value;
                this.RebuildBrush();
            }
        }

        /// <summary>
        /// Sets the caligraphy tool for this drawing surface and rebuilds the brush
        /// </summary>
        public Main.CaligraphyTools CaligraphyTool
        {
            set
            {
                if (tool == Main.PaintTools.ERASER)
                {
                    if (toolCursor != null)
                    {
                        toolCursor.UnlockBits(eraserData);
                        toolCursor.Dispose();
                        toolCursor = null;
                    }
                }
                this.caligraphy = value;
                this.RebuildBrush();
            }
        }

        /// <summary>
        /// Sets the color for this drawing surface and rebuilds the brush
        /// </summary>
        public Color PaintColor
        {
            set
            {
                if (tool == Main.PaintTools.ERASER)
                {
                    if (toolCursor != null)
                    {
                        toolCursor.UnlockBits(eraserData);
                        toolCursor.Dispose();
                        toolCursor = null;
                    }
                }
                // Alpha is forced to 0 because RebuildBrush ORs this value into every brush pixel.
                // A nonzero alpha would raise the alpha of every pixel, and at 255 the whole brush
                // square would paint. FloodFill builds its own opaque colour from the RGB.
                this.toolColor = Color.FromArgb(0, value.R, value.G, value.B);
                this.RebuildBrush();
            }
        }

        /// <summary>
        /// Sets the size for this drawing surface and rebuilds the brush
        /// </summary>
        public int PaintSize
        {
            set
            {
                if (tool == Main.PaintTools.ERASER)
                {
                    if (toolCursor != null)
                    {
                        toolCursor.UnlockBits(eraserData);
                        toolCursor.Dispose();
                        toolCursor = null;
                    }
                }
                // toolSize is both the brush bitmap's width and height and the centring offset. It
                // must be positive, since a Bitmap of size 0 cannot be created.
                this.toolSize = value;
                this.RebuildBrush();
            }
        }

        /// <summary>
        /// Handles the onPaint event of the drawing surface to display
        /// the background image then the surface bitmap
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">The PaintEventArgs</param>
        protected virtual void OnPaint(Object sender, PaintEventArgs e)
        {
            // The background is drawn first and the surface over it. Surface pixels with alpha
            // below 255 let the picture show through, which is how erasing reveals it.
            if (this.backgroundImage != null)
            {
                e.Graphics.DrawImage(this.backgroundImage, 0, 0, this.Size.Width, this.Size.Height);
            }

            if (this.surface != null)
            {
                e.Graphics.DrawImage(this.surface, 0, 0, this.Size.Width, this.Size.Height);
            }
        }

        /// <summary>
        /// Initializes the component for the drawing surface
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PaintSurface
            // 
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Handles the onMouseDown event for the drawing surface by saving the current surface for undo,
        /// calling the PaintAt() member and storing the last point
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">The MouseEventArgs transmitted with the event</param>
        private void OnMouseDown(Object sender, MouseEventArgs e)
        {
            // Capture marks a stroke in progress. OnMouseMove paints only while it is set, and
            // moves outside the control still arrive.
            this.Capture = true;

            // The snapshot is taken before the first imprint, so Undo removes the whole stroke,
            // tap or fill. Each press overwrites it, so only one step is kept.
            this.SaveForUndo();

            this.PaintAt(e.X, e.Y);

            // This is set after PaintAt so the next PaintTo interpolates from the press point.
            this.lastPoint = new Point(e.X, e.Y);

            this.Refresh();
        }

        /// <summary>
        /// Handles the onMouseMove event for the drawing surface by checking whether still drawing
        /// and calling PaintTo() accordingly
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">MouseEventArgs transmitted with the event</param>
        private void OnMouseMove(Object sender, MouseEventArgs e)
        {
            if (!this.Capture)
                return;

            PaintTo(e.X, e.Y);

            this.lastPoint = new Point(e.X, e.Y);

            this.Refresh();
        }

        /// <summary>
        /// Handles the onMouseUp event for the drawing surface by stopping capture 
        /// to the drawing surface from the mouse
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">MouseEventArgs transmitted with the event</param>
        private void OnMouseUp(Object sender, MouseEventArgs e)
        {
            // The change is reported once per release, not per move.
            this.Capture = false;
            if (changeHandler != null) changeHandler(this);
        }

        /// <summary>
        /// Paints a single point on the drawing surface when the user simply taps once on it
        /// </summary>
        /// <param name="x">Integer representing the x-coordinate to paint on</param>
        /// <param name="y">Integer representing the y-coordinate to paint on</param>
        private void PaintAt(int x, int y)
        {
            // Fill runs only on press, and PaintTo ignores it, so dragging does not refill. Fill
            // does not use toolCursor.
            if (tool == Main.PaintTools.PAINT_FILL)
            {
                FloodFill(x, y);
                return;
            }
            if (toolCursor == null)
                return;

            if (tool == Main.PaintTools.ERASER)
            {
                this.Erase(x, y);
            }
            else
            {
                Graphics g = Graphics.FromImage(surface);
                // The imprint is centred on the touch point. toolSize 50 at (100, 100) is drawn
                // with its top-left at (75, 75).
                g.DrawImage(toolCursor, new Point(x - this.toolSize / 2, y - this.toolSize / 2));
                g.Save();
                g.Dispose();
            }
        }

        /// <summary>
        /// Paints a segment of a single painting stroke on the drawing surface
        /// based on the difference between successive points in the stroke
        /// </summary>
        /// <param name="x">Integer representing the x-coordinate to paint on</param>
        /// <param name="y">Integer representing the y-coordinate to paint on</param>
        private void PaintTo(int x, int y)
        {
            if (toolCursor == null || tool == Main.PaintTools.PAINT_FILL)
                return;

            float deltaX = (float)x - lastPoint.X;
            float deltaY = (float)y - lastPoint.Y;

            // Based on the tool in use, calculate the number of imprints of the tool that need 
            // to be laid down on the drawing surface to give proper painting distance
            int numImprints = 1;
            switch (this.tool)
            {
                case Main.PaintTools.PAINT_BRUSH:
                    switch (this.brush)
                    {
                        case Main.BrushTools.BRUSH_FEATHERED:
                            // The imprint count is half the Manhattan distance. A move of dx 30,
                            // dy 10 gives 20 imprints.
                            numImprints = (int)((Math.Abs(deltaX) + Math.Abs(deltaY)) / 2);
                            break;
                        default:
                            // Solid brushes use a quarter of that: dx 30, dy 10 gives 20 / 4 = 5
                            // imprints.
                            numImprints = (int)((Math.Abs(deltaX) + Math.Abs(deltaY)) / 2) / 4;
                            break;
                    }
                    break;
                // Stipples and shapes get one imprint per move event, so their spacing follows the
                // distance moved between events.
                case Main.PaintTools.PAINT_STIPPLED:
                    numImprints = 1;
                    break;
                case Main.PaintTools.PAINT_SHAPES:
                    numImprints = 1;
                    break;
                case Main.PaintTools.PAINT_CALIGRAPHY:
                    numImprints = (int)((Math.Abs(deltaX) + Math.Abs(deltaY)) / 2);
                    break;
                case Main.PaintTools.ERASER:
                    numImprints = (int)((Math.Abs(deltaX) + Math.Abs(deltaY)) / 2) / 4;
                    break;
            }

            // Short moves give 0. Clamping to 1 keeps at least one imprint and keeps the divisions
            // below from dividing by zero.
            if (numImprints < 1) numImprints = 1;

            // This is the step per imprint: dx 30 over 5 imprints gives 6 px. Imprints start one
            // step past lastPoint and the last lands on (x, y). The previous call or PaintAt
            // already painted lastPoint itself.
            deltaX = deltaX / numImprints;
            deltaY = deltaY / numImprints;

            // Paint each imprint of the tool into the drawing surface
            float tempX = this.lastPoint.X + deltaX;
            float tempY = this.lastPoint.Y + deltaY;

            if (tool == Main.PaintTools.ERASER)
            {
                for (int loopoffset = 0; loopoffset < numImprints; loopoffset++)
                {
                    // Erase locks rows around y and indexes columns from x, so an imprint centred
                    // off the surface is skipped. DrawImage in the other branch clips by itself.
                    if ((int)tempX >= 0 && (int)tempX < surface.Width && (int)tempY >= 0 && (int)tempY < surface.Height)
                        Erase((int)tempX, (int)tempY);
                    tempX += deltaX;
                    tempY += deltaY;
                }
            }
            else
            {
                Graphics g = Graphics.FromImage(surface);

                for (int loopoffset = 0; loopoffset < numImprints; loopoffset++)
                {
                    g.DrawImage(this.toolCursor, new Point((int)tempX - this.toolSize / 2, (int)tempY - this.toolSize / 2));
                    tempX += deltaX;
                    tempY += deltaY;
                }
                g.Save();
                g.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds the current painting brush based on the updated attributes from the
        /// canvas size, the brush to use, the color and the size
        /// </summary>
        private void RebuildBrush()
        {
            //Prevent fill from breaking 
            if (tool == Main.PaintTools.PAINT_FILL)
                return;

            // The previous brush is released here; the setters release a locked eraser first.
            if (toolCursor != null)
                toolCursor.Dispose();

            // Create an Image of the Brush Type
            switch (this.tool)
            {
                case Main.PaintTools.PAINT_BRUSH:
                    switch (this.brush)
                    {
                        case Main.BrushTools.BRUSH_SOLID:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapeSolid);
                            break;
                        case Main.BrushTools.BRUSH_FEATHERED:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapeFeathered);
                            break;
                    }
                    break;
                case Main.PaintTools.PAINT_STIPPLED:
                    switch (this.stipple)
                    {
                        case Main.StippleTools.STIPPLE_1:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapeStippled);
                            break;
                        case Main.StippleTools.STIPPLE_2:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapeStippled2);
                            break;
                        case Main.StippleTools.STIPPLE_3:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapeStippled3);
                            break;
                    }
                    break;
                case Main.PaintTools.PAINT_SHAPES:
                    switch (this.shape)
                    {
                        case Main.ShapeTools.SHAPE_CIRCLE:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapeCircles);
                            break;
                        case Main.ShapeTools.SHAPE_HEART:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapeHearts);
                            break;
                        case Main.ShapeTools.SHAPE_PAW:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapePaws);
                            break;
                    }
                    break;
                case Main.PaintTools.PAINT_CALIGRAPHY:
                    switch (this.caligraphy)
                    {
                        case Main.CaligraphyTools.CALIGRAPHY_1:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapeCaligraphy);
                            break;
                        case Main.CaligraphyTools.CALIGRAPHY_2:
                            toolCursor = new Bitmap(TouchPaint.Properties.Resources.BrushShapeCaligraphy2);
                            break;
                    }
                    break;

                case Main.PaintTools.ERASER:
                    toolCursor = new Bitmap(TouchPaint.Properties.Resources.EraserShape);
                    break;
            }

            if (tool == Main.PaintTools.ERASER)
            {
                // Resize it to appropriate size
                
                Bitmap newtoolCursor = new Bitmap(toolSize, toolSize, PixelFormat.Format32bppArgb);

                // The eraser is not coloured; Erase uses only the alpha of its scaled mask.
                Graphics g = Graphics.FromImage(newtoolCursor);

                g.DrawImage(toolCursor, new Rectangle(new Point(0, 0), new Size(toolSize, toolSize)),
                    new Rectangle(new Point(0, 0), toolCursor.Size), GraphicsUnit.Pixel);

                g.Save();
                g.Dispose();

                toolCursor.Dispose();
                toolCursor = newtoolCursor;

                // Convert the new toolCursor into 32 bit ARGB Pixel Format for later use
                Rectangle rect = new Rectangle(0, 0, toolCursor.Width, toolCursor.Height);
                // The eraser bitmap stays locked so Erase can read eraserData.Width as the mask
                // row length. eraserValues holds its pixels row by row, toolSize × toolSize. While
                // the tool is ERASER, toolCursor must be unlocked before it is disposed.
                eraserData = toolCursor.LockBits(rect, ImageLockMode.ReadWrite, toolCursor.PixelFormat);
                IntPtr Scan0 = eraserData.Scan0;
                int bmpDataSize = toolCursor.Width * toolCursor.Height;
                eraserValues = new int[bmpDataSize];

                // Keep orginal bitmap values so you can recover it later
                System.Runtime.InteropServices.Marshal.Copy(Scan0, eraserValues, 0, bmpDataSize);
            }
            else
            {
                // Convert the new toolCursor into 32 bit ARGB Pixel Format for later use
                Rectangle rect = new Rectangle(0, 0, toolCursor.Width, toolCursor.Height);
                BitmapData bmpData = toolCursor.LockBits(rect, ImageLockMode.ReadWrite, toolCursor.PixelFormat);
                IntPtr Scan0 = bmpData.Scan0;
                int bmpDataSize = toolCursor.Width * toolCursor.Height;
                int[] rgbValues = new int[bmpDataSize];

                // Paint the toolCursor with the Set Color
                System.Runtime.InteropServices.Marshal.Copy(Scan0, rgbValues, 0, bmpDataSize);

                for (int counter = 0; counter < rgbValues.Length; counter++)
                {
                    // toolColor always has alpha 0, so this OR leaves each pixel's alpha, and with
                    // it the brush shape, untouched and only sets bits in its RGB. The colour goes
                    // in before scaling, so the resized brush is interpolated from coloured
                    // pixels.
                    rgbValues[counter] |= this.toolColor.ToArgb();
                }

                System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, Scan0, bmpDataSize);
                toolCursor.UnlockBits(bmpData);

                // Resize it to appropriate size
                Bitmap newtoolCursor = new Bitmap(toolSize, toolSize, PixelFormat.Format32bppArgb);

                Graphics g = Graphics.FromImage(newtoolCursor);

                g.DrawImage(toolCursor, new Rectangle(new Point(0, 0), new Size(toolSize, toolSize)),
                    new Rectangle(new Point(0, 0), toolCursor.Size), GraphicsUnit.Pixel);

                g.Save();
                g.Dispose();

                toolCursor.Dispose();
                toolCursor = newtoolCursor;
            }
        }

        /// <summary>
        /// Erases a toolCursor sized circle from the point (x,y) without using
        /// an eraser color
        /// </summary>
        /// <param name="x">Integer representing the x-coordinate to erase from</param>
        /// <param name="y">Integer representing the y-coordinate to erase from</param>
        private void Erase(int x, int y)
        {
            //Make sure we don't overrun the image

            int cutOffRow = 0;
            int yOrigin = y - (toolSize / 2);

            if (yOrigin < 0)
            {
                // If the eraser square starts above the surface, the locked band starts at row 0
                // and the first cutOffRow mask rows are skipped. toolSize 50 at y = 10 gives
                // yOrigin -15, so mask row 15 covers surface row 0.
                cutOffRow = Math.Abs(yOrigin);
                yOrigin = 0;
            }

            // endY is one past the last eraser row. toolSize 50 at y = 100 covers rows 75 to
            // 124 and gives 125. It is clamped inside the surface so LockBits gets a rectangle
            // within the bitmap.
            int endY = y - (toolSize / 2) + (toolSize);

            if (endY >= (surface.Height))
            {
                endY = surface.Height;
            }

            // Full-width rows from the top down to the band's end are locked, since libgdiplus also
            // writes a lock starting below row 0 back over row 0. Column c of band row r sits at
            // c + (r + yOrigin) * bmpData.Width.
            Rectangle rect = new Rectangle(0, 0, surface.Width, endY);
            BitmapData bmpData = surface.LockBits(rect, ImageLockMode.ReadWrite, surface.PixelFormat);
            IntPtr Scan0 = bmpData.Scan0;
            int surfaceSize = bmpData.Height * bmpData.Width;
            int[] rgbValues = new int[surfaceSize];

            System.Runtime.InteropServices.Marshal.Copy(Scan0, rgbValues, 0, surfaceSize);

            // Run through all of the eraser pixels and apply its alpha value to this surface
            int xOrigin = x - (toolSize / 2);

            for (int rowCounter = 0; rowCounter < endY - yOrigin; rowCounter++)
            {
                for (int colCounter = 0; colCounter < toolSize; colCounter++)
                {
                    // Columns outside the control are skipped. This relies on Width matching the
                    // surface width set by SetFinalSize.
                    if (xOrigin + colCounter >= 0 && (xOrigin + colCounter) < this.Width)
                    {
                        // rowCounter + cutOffRow picks the mask row for this band row, so a mask
                        // clipped at the top still lines up with the surface.
                        Color eraserColor = Color.FromArgb(eraserValues[colCounter + ((rowCounter + cutOffRow) * eraserData.Width)]);

                        if (eraserColor.A < 255)
                            rgbValues[xOrigin + colCounter + (rowCounter + yOrigin) * bmpData.Width] &= ~(Color.FromArgb(255 - eraserColor.A, 0, 0, 0).ToArgb());
                    }
                }
            }

            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, Scan0, surfaceSize);
            surface.UnlockBits(bmpData);
        }

        /// <summary>
        /// Saves the current drawing surface for undo
        /// </summary>
        private void SaveForUndo()
        {
            Rectangle rect = new Rectangle(0, 0, surface.Width, surface.Height);
            BitmapData bmpData = surface.LockBits(rect, ImageLockMode.ReadWrite, surface.PixelFormat);

            IntPtr Scan0 = bmpData.Scan0;

            int surfaceSize = bmpData.Height * bmpData.Width;

            // The copy is Width × Height ints, matching m_rgbUndoValues as allocated in
            // SetFinalSize.
            System.Runtime.InteropServices.Marshal.Copy(Scan0, this.m_rgbUndoValues, 0, surfaceSize);

            surface.UnlockBits(bmpData);
        }

        /// <summary>
        /// Performs an undo of the drawing surface using the values saved in the previous movement of the painting
        /// </summary>
        public void Undo()
        {
            Rectangle rect = new Rectangle(0, 0, surface.Width, surface.Height);
            BitmapData bmpData = surface.LockBits(rect, ImageLockMode.ReadWrite, surface.PixelFormat);

            IntPtr Scan0 = bmpData.Scan0;

            int surfaceSize = bmpData.Height * bmpData.Width;

            // This restores the single snapshot, and a second Undo restores the same one again.
            // Before any press the buffer still holds zeros, so the surface becomes fully
            // transparent.
            System.Runtime.InteropServices.Marshal.Copy(this.m_rgbUndoValues, 0, Scan0, surfaceSize);

            surface.UnlockBits(bmpData);

            Refresh();
        }

        /// <summary>
        /// Performs a flood fill starting at (x, y), until filling
        /// the full region which contains that pixel (based on color).
        /// The pixel must contain the same color as the starting pixel 
        /// in order to have the flood-fill spread to it.
        /// </summary>
        /// <param name="x">Integer representing the x-coordinate of the seed pixel</param>
        /// <param name="y">Integer representing the y-coordinate of the seed pixel</param>
        private void FloodFill(int x, int y)
        {
            Rectangle rect = new Rectangle(0, 0, surface.Width, surface.Height);
            BitmapData bmpData = surface.LockBits(rect, ImageLockMode.ReadWrite, surface.PixelFormat);

            IntPtr Scan0 = bmpData.Scan0;

            int surfaceSize = bmpData.Height * bmpData.Width;

            // Pixels are filled in m_rgbFFValues and written back in one copy, so the surface
            // stays locked for the whole fill.
            System.Runtime.InteropServices.Marshal.Copy(Scan0, this.m_rgbFFValues, 0, surfaceSize);

            // Get the color to fill with
            m_fillColor = Color.FromArgb(255, toolColor.R, toolColor.G, toolColor.B).ToArgb();

            // Get the color to replace
            m_startColor = m_rgbFFValues[x + y * bmpData.Width];

            // m_startColor is an int and 0xFF000000 is a uint, so both widen to long. The test is
            // then true for any nonzero alpha, including alpha 128 and up, where the int is
            // negative. Alpha 0 selects the exact-RGB transparent fill; any other alpha selects
            // the colour-distance fill.
            if ((m_startColor & 0xFF000000) > 0)
                m_fillingColor = true;
            else
                m_fillingColor = false;

            // Set the background image size
            this.m_bmpSize = new Size(bmpData.Width, bmpData.Height);

            // Reset the pixels checked
            m_pixelsChecked = new bool[bmpData.Width + 1, bmpData.Height + 1];

            // Reset the check queue
            m_checkQueue = new Queue();

            // Focus directly where you clicked first
            if (m_fillingColor)
            {
                QueueFloodFillColor(x, y);
                // This is a breadth-first walk. A pixel may be queued up to four times, but
                // m_pixelsChecked lets it be filled only once.
                while (this.m_checkQueue.Count > 0)
                {
                    Point p = (Point)m_checkQueue.Dequeue();
                    QueueFloodFillColor(p.X, p.Y);
                }
            }
            else
            {
                QueueFloodFillTransparent(x, y);
                while (this.m_checkQueue.Count > 0)
                {
                    Point p = (Point)m_checkQueue.Dequeue();
                    QueueFloodFillTransparent(p.X, p.Y);
                }
            }

            System.Runtime.InteropServices.Marshal.Copy(this.m_rgbFFValues, 0, Scan0, surfaceSize);
            surface.UnlockBits(bmpData);
        }

        /// <summary>
        /// Queues a point for processing by an iterative binary flood filler,
        /// The pixel is only processed if it is transparent
        /// </summary>
        /// <param name="x">Integer representing the x coordinate of the pixel to check</param>
        /// <param name="y">Integer representing the y coordinate of the pixel to check</param>
        private void QueueFloodFillTransparent(int x, int y)
        {
            // take out of bounds
            if (x < 0)
                return;
            // A pixel joins the region only when its RGB equals the seed's exactly, whatever its
            // alpha, and only if that alpha is below 255. An opaque pixel with the seed's RGB
            // stops the spread and is left unmarked. Cleared pixels have white RGB, while erased
            // ones keep the paint's RGB, so the two form separate regions.
            if (x >= m_bmpSize.Width)
                return;

            if (y < 0)
                return;
            if (y >= m_bmpSize.Height)
                return;

            // get the start colour, without the alpha (its the same as the alpha)
            uint matchColor = (uint)(m_startColor & 0xFFFFFF);

            // get current point, check if the alpha is 0/1
            uint currentAlpha = (uint)(m_rgbFFValues[x + y * m_bmpSize.Width] & 0xFF000000);

            // get current colour
            uint baseColor = (uint)(m_rgbFFValues[x + y * m_bmpSize.Width] & 0xFFFFFF);

            // check if its bee flooded already, and that it meets our original colour
            if (m_pixelsChecked[x, y] == false && baseColor == matchColor)
            {
                // make sure that this wasnt already the filled colour
                if ((currentAlpha >> 24) < 255)
                    m_rgbFFValues[x + y * m_bmpSize.Width] = m_fillColor;
                else
                    return;  // stops during new filling sessions

                // make sure we dont check it again.
                m_pixelsChecked[x, y] = true;

                // queue surrounding points for possible flood fill
                m_checkQueue.Enqueue(new Point(x + 1, y));
                m_checkQueue.Enqueue(new Point(x, y + 1));
                m_checkQueue.Enqueue(new Point(x - 1, y));
                m_checkQueue.Enqueue(new Point(x, y - 1));
            }
        }

        /// <summary>
        /// Queues a point for processing by an iterative flood fillers
        /// The pixel is only processed if its color is close to the start color
        /// </summary>
        /// <param name="x">Integer representing the x-coordinate of the pixel to check</param>
        /// <param name="y">Integer representing the y-coordinate of the pixel to check</param>
        private void QueueFloodFillColor(int x, int y)
        {
            // take out of bounds
            if (x < 0)
                return;
            else if (x >= m_bmpSize.Width)
                return;

            if (y < 0)
                return;

            if (y >= m_bmpSize.Height)
                return;

            // get current color of point
            uint currentAlpha = (uint)(m_rgbFFValues[x + y * m_bmpSize.Width] & 0xFF000000);

            // get current color of point
            uint currentColor = (uint)(m_rgbFFValues[x + y * m_bmpSize.Width] & 0xFFFFFF);

            // Compare all three color values
            int tempR = (int)((currentColor >> 16) & 0xFF) - ((m_startColor >> 16) & 0xFF);
            int tempG = (int)((currentColor >> 8) & 0xFF) - ((m_startColor >> 8) & 0xFF);
            int tempB = (int)(currentColor & 0xFF) - (m_startColor & 0xFF);

            // The colour distance is the sum of the channel differences and must be below 64 for
            // the fill to spread. Seed (200, 100, 50) against (250, 100, 60) gives 60 and is
            // filled; against (250, 120, 60) it gives 80 and stops. Alpha is not compared, only
            // required to be nonzero, so transparent pixels bound this fill.
            uint compare = (uint)(Math.Abs(tempR) + Math.Abs(tempG) + Math.Abs(tempB));

            // continue flood fill if point is in range
            if (!m_pixelsChecked[x, y] && (currentAlpha >> 24) > 0 && compare < 64)
            {
                // replace the colour
                m_rgbFFValues[x + y * m_bmpSize.Width] = m_fillColor;

                // make sure this point is not checked again
                m_pixelsChecked[x, y] = true;

                // queue surrounding points 
                m_checkQueue.Enqueue(new Point(x + 1, y));
                m_checkQueue.Enqueue(new Point(x, y + 1));
                m_checkQueue.Enqueue(new Point(x - 1, y));
                m_checkQueue.Enqueue(new Point(x, y - 1));
            }
        }
    }
}
