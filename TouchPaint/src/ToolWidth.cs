/*
 * Implements a vertical slider that picks a tool thickness from 5 to 95 percent of its height.
 * Mouse down captures the mouse and computes the thickness from the pointer's Y. Moves while
 * captured recompute it. Each of these raises ToolWidthChanged and repaints the marker image at
 * that height. Mouse up releases capture and raises ToolWidthDone. SetFinalSize separately
 * rescales the control from a layout drawn for 800x600 to its parent's size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TouchPaint
{
    //tool width changed event
    public delegate void ToolWidthChangedHandler(object sender, ToolWidthEventArgs e);
    //user has given a new  tool width
    //then release the mouse button
    public delegate void ToolWidthDoneHandler(object sender);

    public class ToolWidth : System.Windows.Forms.Control
    {

        protected Image cursorImage = global::TouchPaint.Properties.Resources.SizeBar;
        public event ToolWidthChangedHandler ToolWidthChanged;
        public event ToolWidthDoneHandler ToolWidthDone;
        protected System.Drawing.Image backgroundImage;
        /// <summary>
        /// The parent size that the current Location and Size are expressed for. It is updated
        /// after each rescale, so repeated calls scale from the last size and do not compound.
        /// </summary>
        protected Size baseSize = new Size(800, 600);
        /// <summary>
        /// Percent of the control height, kept in 5..95 by CalcThickness.
        /// </summary>
        protected int thickness = 50;

        public ToolWidth()
        {
            Paint += new PaintEventHandler(OnPaint);
            MouseDown += new MouseEventHandler(OnMouseDown);
            MouseUp += new MouseEventHandler(OnMouseUp);
            MouseMove += new MouseEventHandler(OnMouseMove);
            SetStyle(ControlStyles.UserPaint, true);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Set Size and Position from final base resolution (800x600)
        /// </summary>
        public virtual void SetFinalSize()
        {
            // Requires Parent to be set. Nothing changes when the parent already has baseSize.
            if (Parent.Size != baseSize && Font.Size >= 0)
            {
                //Change Position
                Point pt = Location;
                Size sz = Size;

                Location = new Point(pt.X * Parent.Size.Width / baseSize.Width, pt.Y * Parent.Size.Height / baseSize.Height);

                //Change Size  
                int iWidth = sz.Width * Parent.Size.Width / baseSize.Width;
                // Width is rounded down to a multiple of 4. For example, 30 at a 1024-wide parent
                // gives 30*1024/800 = 38, which becomes 36. A result of 0 becomes 2 so the control
                // keeps a visible size.
                if (iWidth % 4 > 0)
                    iWidth -= iWidth % 4;

                if (iWidth == 0)
                    iWidth = 2;

                int iHeight = sz.Height * Parent.Size.Height / baseSize.Height;
                if (iHeight % 4 > 0)
                    iHeight -= iHeight % 4;

                if (iHeight == 0)
                    iHeight = 2;

                Size = new Size(iWidth, iHeight);

                // Record the new base so the next call scales relative to this size.
                baseSize = Parent.Size;

            }
        }

        protected virtual void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

            //BackgroundImage
            if (BackgroundImage != null)
            {
                e.Graphics.DrawImage(BackgroundImage, 0, 0, Size.Width, Size.Height);
            }

            //Cursor Image
            if (cursorImage != null && this.Enabled)
            {
                // The marker is stretched to the control's width with its aspect ratio kept; a
                // 20x10 image on a 40-wide control is 20 high.
                int iHeight = (int)(cursorImage.Height * (((float)(this.Size.Width)) / cursorImage.Width));
                // Centres the marker on the thickness line, 2 pixels higher. For height 200,
                // thickness 50 and marker height 20, this gives 100 - 10 - 2 = 88.
                int iPos = (int)(thickness * (Size.Height / 100f) - iHeight / 2) - 2;
                e.Graphics.DrawImage(cursorImage, 0, iPos, this.Size.Width, iHeight);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ToolWidth
            // 
            this.ResumeLayout(false);
            
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Capture keeps moves reported outside the control and marks a drag as active for
            // OnMouseMove.
            Capture = true;
            CalcThickness(e.Y);

            if (ToolWidthChanged != null)
                ToolWidthChanged(this, new ToolWidthEventArgs(this, thickness, EventArgs.Empty));

            Refresh();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Moves without a prior press are ignored.
            if (!Capture)
                return;

                CalcThickness(e.Y);

            if (ToolWidthChanged != null)
                ToolWidthChanged(this, new ToolWidthEventArgs(this, thickness, EventArgs.Empty));

            Refresh();
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // Ending capture stops OnMouseMove from updating until the next press.
            Capture = false;

            if (ToolWidthDone != null)
                ToolWidthDone(this);
            
        }

        private void CalcThickness(int mouseY)
        {
            // Maps Y to a percent of height. Y 50 on a 200-high control gives 25. A pointer above
            // the control gives a negative value, which is clamped to 5.
            thickness = (int)(mouseY * (100f / Height));

            if (thickness < 5)
                thickness = 5;
            else if (thickness > 95)
                thickness = 95;
        }


    }
}
