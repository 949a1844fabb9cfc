using System;
using System.Windows.Forms;
using System.Drawing;

namespace TouchPaint
{
    //color of the tool changed
    public delegate void ToolColorChangedHandler(object sender, ToolColorEventArgs e);
    //user has choosen a new tool color
    //then release the mouse button
    public delegate void ToolColorDoneHandler(object sender);

    public class ToolColorEventArgs : EventArgs
    {
        private object ctrlToolColor;
        private Color curColor;
        private EventArgs triggerEventArgs;

        public ToolColorEventArgs(object ctrl, Color color, EventArgs args)
        {
            this.ctrlToolColor = ctrl;
            this.curColor = color;
            this.triggerEventArgs = args;
        }

        public Color ToolColor
        {
            get { return this.curColor; }
        }
    }

    /// <summary>
    /// Color picker sized relative to the parent. Its palette is the part of the parent's
    /// background image under it, and the picked color is the palette pixel under the cursor.
    /// </summary>
    public class ToolColor : Control
    {
        //set attributes for current tool

        // color of the tool
        protected Color toolColor = Color.FromArgb(255,0,0,0);

        //set attributes for control
        //the cursor image of the pallet
        protected Image cursorImage = global::TouchPaint.Properties.Resources.PalleteCursor;
        //background image of the control
        protected Image backgroundImage = null;
        //Point the of cursor
        protected Point cursorPos = new Point(0,0);
        //Size of cursor
        protected int cursorSize = 0;

        //base size used to caculate the final size
        protected Size baseSize = new Size(800,600);

        //the rectangle of the pallete
        protected Rectangle palleteRect = new Rectangle();
        //the pallete
        protected Bitmap Palette;//for caculate the color

        //the color under the cursor
        public Color CurrentColor
        {
            get { return this.toolColor; }
        }

        //define events
        public event ToolColorChangedHandler ToolColorChanged;
        public event ToolColorDoneHandler ToolColorDone;

        //constructor
        public ToolColor()
        {
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.MouseDown += new MouseEventHandler(this.OnMouseDown);
            this.MouseUp += new MouseEventHandler(this.OnMouseUp);
            this.MouseMove += new MouseEventHandler(this.OnMouseMove);
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        //override dispose method
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.backgroundImage != null) this.backgroundImage.Dispose();
                if (this.Palette != null) this.Palette.Dispose();
                if (this.cursorImage != null) this.cursorImage.Dispose();
            }
            base.Dispose(disposing);
        }

        //set the final size of the control
        public virtual void SetFinalSize()
        {

            // Scales only when the parent size differs from the size last scaled against, so a
            // repeated call at the same parent size keeps the layout.
            if (this.Parent.Size != baseSize && this.Font.Size >= 0)
            {
                //caculate the position and the size of the control

                Point oldLoc = this.Location;
                Size oldSize = this.Size;

                // Integer scaling: location (100,50) with parent 1024x768 and base 800x600 gives
                // (128,64).
                this.Location = new Point(oldLoc.X * this.Parent.Size.Width / baseSize.Width, oldLoc.Y * this.Parent.Size.Height / baseSize.Height);
                int width = oldSize.Width * this.Parent.Size.Width / baseSize.Width;
                // At that scale a width of 130 gives 166, rounded down to 164. A result of 0
                // becomes 2 so the bitmap below has a nonzero size.
                if ((width % 4) > 0) width -= (width % 4);//ensure Width can divided by 4
                if (width == 0) width = 2;
                int height = oldSize.Height * this.Parent.Size.Height / baseSize.Height;
                if ((height % 4) > 0) height -= (height % 4);//ensure Height can divided by 4
                if (height == 0) height = 2;
                this.Size = new Size(width, height);

                // Later calls scale relative to this parent size.
                baseSize = this.Parent.Size;
            }

            // The cursor is a sixth of the height, at any parent size. For a 400x120 control the
            // palette rectangle below is (10,8,386,111), and CalcColor uses its Width and Height as
            // the largest X and Y, which keeps sampled pixels inside the bitmap.
            this.cursorSize = this.Size.Height / 6;

            //caculate the rectangle pos of pallete
            palleteRect = new Rectangle(this.Size.Width/40,this.Size.Height/15, this.Size.Width - this.Size.Width / 28, this.Size.Height - this.Size.Height / 13);

            
            //get background image of the control, releasing the one of an earlier call
            if (this.backgroundImage != null) this.backgroundImage.Dispose();
            this.backgroundImage = new Bitmap(this.Size.Width,this.Size.Height);

            if (this.backgroundImage != null)
            {
                Image imageCopy = (Image)this.backgroundImage.Clone();
                    Graphics g = Graphics.FromImage(this.backgroundImage);

                    Size tmpSize = Parent.BackgroundImage.Size;
                    // Maps the control's place in the parent into background image pixels: an
                    // image of 1600x1200 behind a parent of 800x600 turns (100,50) into (200,100).
                    Point pos = new Point(this.Location.X * tmpSize.Width/this.Parent.Size.Width, this.Location.Y * tmpSize.Height/this.Parent.Size.Height);

                    Size size = new Size(this.Size.Width * tmpSize.Width / this.Parent.Size.Width, this.Size.Height * tmpSize.Height / this.Parent.Size.Height);

                    // Stretches that region of the parent's background to fill the control.
                    g.DrawImage(Parent.BackgroundImage, new Rectangle(new Point(0, 0), this.backgroundImage.Size), new Rectangle(pos, size), GraphicsUnit.Pixel);
                    g.Save();
                    g.Dispose();
                    imageCopy.Dispose();
                
                // CalcColor samples this copy. The initial color below is taken at bottom center,
                // clamped into the palette.
                if (this.Palette != null) this.Palette.Dispose();
                this.Palette = new Bitmap(this.backgroundImage);
            }
            
            //update the current color
            CalcColor(this.Size.Width / 2, this.Size.Height);

            this.Refresh();
        }

        protected virtual void OnPaint(object sender, PaintEventArgs e)
        {
            if (this.backgroundImage != null)
            {
                e.Graphics.DrawImage(this.backgroundImage, 0, 0, this.Size.Width, this.Size.Height);
            }
            // The cursor is drawn only while enabled, centered on the picked point.
            if (this.cursorImage != null && this.Enabled == true)
            {
                e.Graphics.DrawImage(this.cursorImage, this.cursorPos.X - this.cursorSize/2, this.cursorPos.Y - this.cursorSize/2, this.cursorSize, this.cursorSize);
            }
        }

        //auto generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // ToolColor
            //
            this.ResumeLayout(false);

        }

        //mouse event
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Capture keeps mouse moves arriving while dragging outside the control and marks a
            // press in progress.
            Capture = true;

            CalcColor(e.X,e.Y);

            if (this.ToolColorChanged != null)
                this.ToolColorChanged(this,
                    new ToolColorEventArgs(this, this.toolColor, EventArgs.Empty));

            Refresh();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Moves without a press pick nothing.
            if (!Capture) return;

            Color oldColor = this.toolColor;
            CalcColor(e.X,e.Y);

            // Raised only when the color actually changed, unlike on press.
            if (this.ToolColorChanged != null && oldColor != this.toolColor)
                this.ToolColorChanged(this,
                    new ToolColorEventArgs(this, this.toolColor, EventArgs.Empty));

            Refresh();
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            Capture = false;

            // Raised on every release, even if the color did not change.
            if (this.ToolColorDone != null)
                this.ToolColorDone(this);
        }

        //caculate and judge mouse point color
        private void CalcColor(int mouseX, int mouseY)
        {
            //chose the theard hold point
            if (mouseX < palleteRect.X)
                mouseX = palleteRect.X;
            else if (mouseX > palleteRect.Width)
                mouseX = palleteRect.Width;

            if (mouseY < palleteRect.Y)
                mouseY = palleteRect.Y;
            else if (mouseY > palleteRect.Height)
                mouseY = palleteRect.Height;
            
            this.cursorPos = new Point(mouseX, mouseY);

            //caculate pixel in client map
            if (this.backgroundImage != null)
            {
                this.toolColor = this.Palette.GetPixel(mouseX,mouseY);
            }
        }

    }
}
