/*
 * Draws three layers inside a picture box: a fixed bottom image, a middle image that moves and
 * resizes in a straight line from a start to an end percentage of the control, and a fixed top
 * image drawn last. LinearAnimation stores the path and timing, and StartAnimation begins it. One
 * Windows Forms timer then steps a small state machine through start delay, frames, end delay and
 * repeat delay, and each frame calls MoveImage to recompute the middle image's rectangle and
 * repaint. On paint, when the parent's size differs from the size the layout was last computed
 * for, the control first rescales its own bounds and the fixed images' sizes and positions in
 * proportion.
 */
namespace LormeDor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DemoAnimStack : System.Windows.Forms.PictureBox
    {
        #region MemberData
        //
        //Action and Timer Related Variables
        //
        public enum Movements { None, Linear }
        /// <summary>
        /// Which wait the shared timer is timing; the tick handler branches on it, and OnPaint
        /// leaves the animated image out while it is None or RepeatDelay.
        /// </summary>
        public enum TimerMode { None, StartDelay, EndDelay, RepeatDelay, Animation };
        /// <summary>
        /// Start and end centers of the animated image, in percent of the control's width and
        /// height; MoveImage interpolates between them.
        /// </summary>
        protected PointF         AnimStartPosition;
        protected PointF         AnimEndPosition;
        /// <summary>
        /// Start and end sizes of the animated image, also in percent of the control's width and
        /// height.
        /// </summary>
        protected SizeF          AnimStartSize;
        protected SizeF          AnimEndSize;
        /// <summary>
        /// Number of interpolation steps; AnimCurrStep runs from 0 through AnimSteps inclusive, so
        /// one pass shows AnimSteps + 1 frames.
        /// </summary>
        protected int            AnimSteps;
        /// <summary>
        /// Frames per second; the frame interval is 1000 / AnimFPS milliseconds truncated to an
        /// int, so 25 gives 40 ms.
        /// </summary>
        protected float          AnimFPS;
        /// <summary>
        /// Delays are in seconds and are multiplied by 1000 for the timer interval, so 1.5 gives
        /// 1500 ms; zero or less skips that wait.
        /// </summary>
        protected float          AnimStartDelay;
        protected float          AnimEndDelay;
        protected float          AnimRepeatDelay;
        protected bool           AnimPingPong;
        protected Movements      AnimMovement;
        protected int            AnimStrength;
        /// <summary>
        /// Parent size the current layout was computed for, starting at 800x600; OnPaint rescales
        /// everything from this size to the parent's actual size and then stores the new size.
        /// </summary>
        protected Size           ParentSize = new Size(800, 600);
        /// <summary>
        /// Top-left corner and pixel size of the animated image, written by MoveImage and read by
        /// OnPaint.
        /// </summary>
        public    Point          AnimImagePosition;
        public    Size           AnimImageSize;
        /// <summary>
        /// When set, SizeControl keeps the control's height-to-width ratio and scales only the side
        /// chosen by favorHeightControl, deriving the other.
        /// </summary>
        protected bool           lockAspectControl = false;
        protected bool           favorHeightControl = false;
        private TimerMode        timerMode = TimerMode.None;

        //
        //Animation Rendering Related Variables
        //
        public  int              AnimCurrStep = 0;
        /// <summary>
        /// Windows Forms timer, so ticks run on the UI thread and may touch the control directly;
        /// one instance serves every delay and frame by changing its Interval.
        /// </summary>
        private System.Windows.Forms.Timer AnimationTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// These images are disposed in Dispose, so the control owns whatever is assigned to them.
        /// </summary>
        protected Image          imageTop = null;
        protected Image          imageAnim = null;
        protected Image          imageBottom = null;
        protected bool           stretchImageTop = false;
        protected bool           stretchImageAnim = false;
        protected bool           stretchImageBottom = false;
        /// <summary>
        /// Per-layer flags passed to SizeImage when the control is rescaled; see SizeImage for how
        /// lock and favor combine.
        /// </summary>
        protected bool           lockAspectTop = false;
        protected bool           lockAspectAnim = false;
        protected bool           lockAspectBottom = false;
        protected bool           favorHeightTop = false;
        protected bool           favorHeightAnim = false;
        protected bool           favorHeightBottom = false;
        /// <summary>
        /// Pixel sizes of the top and bottom images, 1x1 by default and again after the image is
        /// cleared; OnPaint scales them on parent resize.
        /// </summary>
        protected Size           imageSizeTop = new Size(1, 1);
        protected Size           imageSizeBottom = new Size(1, 1);
        /// <summary>
        /// Pixel offsets of the top and bottom images inside the control, scaled together with the
        /// control on parent resize.
        /// </summary>
        protected Point          imagePosTop = new Point(0, 0);
        protected Point          imagePosBottom = new Point(0, 0);
        #endregion
        
        #region Constructors
        #endregion
      
        /// <summary>
        /// The control subscribes to its own Paint event and to the timer's Tick. It also turns on
        /// double-buffered user painting, so the Refresh issued each frame is drawn off-screen
        /// first.
        /// </summary>
        public DemoAnimStack()
        {
            this.BackColor = Color.Transparent;
            this.Paint += new PaintEventHandler(OnPaint);
            AnimationTimer.Tick += new EventHandler(AnimationTimerEventProcessor);
       //
       // Form Double Buffering and Paint Userprocessor
       //
           
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
        }
        
        #region Accessors And Mutators
        //
        public Image TopImage
        {
            get { return imageTop; }
            set {
                imageTop = value;
                // Clearing the image also puts its stored size back to 1x1.
                if (value == null) imageSizeTop = new Size(1, 1);
            }
        }
        //
        public Image AnimImage
        {
            get { return imageAnim; }
            set { imageAnim = value; }
        }
        //
        public Image BottomImage
        {
            get { return imageBottom; }
            set
            {
                imageBottom = value;
                if (value == null) imageSizeBottom = new Size(1, 1);
            }
        }
        //
        public bool LockAspectControl
        {
            get { return lockAspectControl; }
            set { lockAspectControl = value; }
        }
        //
        public bool FavorHeightControl
        {
            get { return favorHeightControl; }
            set { favorHeightControl = value; }
        }
        //
        public bool StretchImageTop
        {
            get { return stretchImageTop; }
            set { stretchImageTop = value; }
        }
        //
        public bool StretchImageAnim
        {
            get { return stretchImageAnim; }
            set { stretchImageAnim = value; }
        }
        //
        public bool StretchImageBottom
        {
            get { return stretchImageBottom; }
            set { stretchImageBottom = value; }
        }
        //
        public bool LockAspectTop
        {
            get { return lockAspectTop; }
            set { lockAspectTop = value; }
        }
        //
        public bool LockAspectAnim
        {
            get { return lockAspectAnim; }
            set { lockAspectAnim = value; }
        }
        //
        public bool LockAspectBottom
        {
            get { return lockAspectBottom; }
            set { lockAspectBottom = value; }
        }
        //
        public bool FavorHeightTop
        {
            get { return favorHeightTop; }
            set { favorHeightTop = value; }
        }
        //
        public bool FavorHeightAnim
        {
            get { return favorHeightAnim; }
            set { favorHeightAnim = value; }
        }
        //
        public bool FavorHeightBottom
        {
            get { return favorHeightBottom; }
            set { favorHeightBottom = value; }
        }
        //
        public Size ImageSizeTop
        {
            get { return imageSizeTop; }
            set { imageSizeTop = value; }
        }
        //
        public Size ImageSizeBottom
        {
            get { return imageSizeBottom; }
            set { imageSizeBottom = value; }
        }
        //
        public Point ImagePosTop
        {
            get { return imagePosTop; }
            set { imagePosTop = value; }
        }
        //
        public Point ImagePosBottom
        {
            get { return imagePosBottom; }
            set { imagePosBottom = value; }
        }
        #endregion
        //
        public void StartAnimation()
        {
            //Animate On
            if (AnimStartDelay > 0)
            {
                // The image is placed at step 0 and shown there while the start delay runs; frames
                // start on the tick that ends the delay.
                timerMode = TimerMode.StartDelay;
                AnimCurrStep = 0; //Start position
                MoveImage();
                AnimationTimer.Interval = (int)(AnimStartDelay * 1000);
                AnimationTimer.Start();
            }
            else
            {
                // With no start delay, frames begin at once at the frame rate.
                timerMode = TimerMode.Animation;
                AnimCurrStep = 0; //Start position
                MoveImage();
                AnimationTimer.Interval = (int)(1000 / AnimFPS);
                AnimationTimer.Start();
            }
        }
        //
        public void StopAnimation()
        {
            //Stop Animating
            AnimationTimer.Stop();
            // With the mode at None, the animated image is left out at the next paint.
            timerMode = TimerMode.None;
        }
        //
        public void LinearAnimation(PointF startPosition, PointF endPosition,
             SizeF startSize, SizeF endSize,
             int steps, float fps, float startDelay, float endDelay, float repeatDelay,
             bool pingPong, Movements movement, int strength)
        {
            // Only stores the settings; nothing moves until StartAnimation is called, and
            // positions and sizes are read as percentages by MoveImage.
            AnimStartPosition = startPosition;
            AnimEndPosition = endPosition;
            AnimStartSize = startSize;
            AnimEndSize = endSize;
            //
            AnimSteps = steps;
            AnimFPS = fps;
            AnimStartDelay = startDelay;
            AnimEndDelay = endDelay;
            AnimRepeatDelay = repeatDelay;
            AnimPingPong = pingPong;
            AnimMovement = movement;
            AnimStrength = strength;
        }
        //
        //Terminate the Timer and release the images
        //
        protected override void Dispose(bool disposing)
        {
            // The timer is stopped first so no tick can reach MoveImage or a repaint after the
            // images are disposed.
            AnimationTimer.Stop();
            if (imageTop != null) imageTop.Dispose();
            if (imageAnim != null) imageAnim.Dispose();
            if (imageBottom != null) imageBottom.Dispose();
            base.Dispose(disposing);
        }
       //
        private void AnimationTimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // Cycle: StartDelay, then Animation until the step passes AnimSteps, then EndDelay
            // and/or RepeatDelay, then back through StartAnimation. If both end and repeat delays
            // are zero, the animation loops straight back to step 0.
            switch (timerMode)
            {
                case TimerMode.None:
                    break;
                // The start delay is over, so the same timer switches to the frame interval; the
                // step stays at 0 and advances on the next tick.
                case TimerMode.StartDelay:
                    AnimationTimer.Stop();
                    timerMode = TimerMode.Animation;
                    AnimationTimer.Interval = (int)(1000 / AnimFPS);
                    AnimationTimer.Start();
                    break;
                // After the end delay, either wait at the start position, hidden, for the repeat
                // delay, or restart at once; StartAnimation applies the start delay again on each
                // cycle.
                case TimerMode.EndDelay:
                    AnimationTimer.Stop();
                    if (AnimRepeatDelay > 0)
                    {
                        timerMode = TimerMode.RepeatDelay;
                        AnimCurrStep = 0; //Start position
                        MoveImage();
                        AnimationTimer.Interval = (int)(AnimRepeatDelay * 1000);
                        AnimationTimer.Start();
                    }
                    else
                    {
                        StartAnimation();
                    }
                    break;
                // The repeat delay is over, so a new cycle begins through StartAnimation.
                case TimerMode.RepeatDelay:
                    AnimationTimer.Stop();
                    StartAnimation();
                    break;
                case TimerMode.Animation:
                    // The step is advanced before the check, so the frame at AnimSteps is drawn
                    // and the pass ends on the following tick; with AnimSteps 4 the steps shown
                    // are 0, 1, 2, 3 and 4.
                    AnimCurrStep++;
                    if (AnimCurrStep > AnimSteps) //Animation done
                    {
                        if (AnimEndDelay > 0 || AnimRepeatDelay > 0)
                        {
                            // StopAnimation halts the timer before its interval changes; it also
                            // sets the mode to None, which is overwritten just below.
                            StopAnimation();
                            if (AnimEndDelay > 0)
                            {
                                timerMode = TimerMode.EndDelay;
                                AnimationTimer.Interval = (int)(AnimEndDelay * 1000);
                                AnimationTimer.Start();
                            }
                            else
                            {
                                // The mode is set before MoveImage, so the repaint it triggers
                                // already sees RepeatDelay and hides the animated image during the
                                // wait.
                                timerMode = TimerMode.RepeatDelay;
                                AnimationTimer.Interval = (int)(AnimRepeatDelay * 1000);
                                AnimationTimer.Start();
                                AnimCurrStep = 0; //Start position
                                MoveImage();
                            }
                        }
                        else
                        {
                            AnimCurrStep = 0;
                            MoveImage();
                        }
                    }
                    else MoveImage();
                    break;
            }
        }
        
        //
        protected void SizeControl()
        {
            // Rescales the control's bounds from ParentSize to the parent's current size in
            // integer arithmetic, so ParentSize must still hold the old size here; OnPaint updates
            // it afterwards. Example without aspect lock: a parent going from 800x600 to 1600x1200
            // turns a 200x100 control at (100,100) into 400x200 at (200,200).
            Point tmpLocation = this.Location;
            Size tmpSize = this.Size;
            //Adjust Dimensions for Control
            if (LockAspectControl)
            {
                // Height over width of the size before scaling, e.g. 100 / 200 = 0.5.
                double aspect = (double)this.Size.Height / (double)this.Size.Width;
                int maxHeight, maxWidth;
                if (FavorHeightControl)
                {
                    // Only the height follows the parent's height change and the width is derived:
                    // 100 high with parent height 600 to 900 gives 150, and width 150 / 0.5 = 300.
                    maxHeight = (tmpSize.Height * this.Parent.Size.Height) / ParentSize.Height;
                    this.Size = new Size((int)(maxHeight / aspect), maxHeight);
                }
                else
                {
                    // Only the width follows the parent's width change: 200 wide with parent width
                    // 800 to 1600 gives 400, and height 400 * 0.5 = 200.
                    maxWidth = (tmpSize.Width * this.Parent.Size.Width) / ParentSize.Width;
                    this.Size = new Size(maxWidth, (int)(maxWidth * aspect));
                }
                // The old center is scaled with the parent and the resized control is recentered
                // on it, so an aspect-locked control keeps its center at the same relative place.
                Point tmpCenter = new Point(tmpLocation.X + (tmpSize.Width / 2), tmpLocation.Y + (tmpSize.Height / 2));
                Point newCenter = new Point((tmpCenter.X * this.Parent.Size.Width) / ParentSize.Width,
                    (tmpCenter.Y * this.Parent.Size.Height) / ParentSize.Height);
                this.Location = new Point(newCenter.X - (this.Size.Width / 2), newCenter.Y - (this.Size.Height / 2));
            }
            else
            {
                // Without aspect lock, width and x follow the parent's width ratio, and height and
                // y follow its height ratio, independently.
                this.Size = new Size((tmpSize.Width * this.Parent.Size.Width) / ParentSize.Width,
                                        (tmpSize.Height * this.Parent.Size.Height) / ParentSize.Height);
                this.Location = new Point((tmpLocation.X * this.Parent.Size.Width) / ParentSize.Width,
                    (tmpLocation.Y * this.Parent.Size.Height) / ParentSize.Height);
            }
        }
        //
        protected Size SizeImage(Size size, Boolean stretch, Boolean lockAspect, Boolean favorHeight, PointF scale)
        {
            // Scales a stored image size by the control's own scale factors from OnPaint. With
            // lockAspect only one factor is used, scale.Y with favorHeight and otherwise scale.X,
            // and the other side keeps the original ratio. Example: 100x50 with scale (2, 1.5)
            // gives 200x100 when locked favoring width, and 200x75 when unlocked.
            Size imageSize;
            if (lockAspect)
            {
                double aspect = (double)size.Height / (double)size.Width;
                if (favorHeight)
                {
                    int newHeight = (int)(size.Height * scale.Y);
                    imageSize = new Size((int)(newHeight / aspect), newHeight);
                }
                else
                {
                    int newWidth = (int)(size.Width * scale.X);
                    imageSize = new Size(newWidth, (int)(newWidth * aspect));
                }
            }
            else
            {
                imageSize = new Size((int)(size.Width * scale.X), (int)(size.Height * scale.Y));
            }
            return imageSize;
        }
        //
        protected Point PositionImage(Point position, PointF scale)
        {
            // Scales an offset by the same factors, truncating toward zero: (10,20) with scale
            // (2,1.5) becomes (20,30).
            return new Point((int)(position.X * scale.X), (int)(position.Y * scale.Y));
        }
        //
        protected void MoveImage()
        {
            // Interpolates linearly from start to end at AnimCurrStep; sizes are percent of the
            // control and positions are the image center in percent. Example: size 10 to 30 over 4
            // steps is 20 percent at step 2, which is 40x20 in a 200x100 control. Position (0,50)
            // to (100,50) at step 2 is (50,50), a center of (100,50), so the top-left is (80,40).
            SizeF sizeStep = new SizeF((AnimEndSize.Width - AnimStartSize.Width) / AnimSteps,
                                (AnimEndSize.Height - AnimStartSize.Height) / AnimSteps);
            SizeF tmpSize = new SizeF(AnimStartSize.Width + (sizeStep.Width * AnimCurrStep),
                                    AnimStartSize.Height + (sizeStep.Height * AnimCurrStep));
            AnimImageSize = new Size((int)(this.Width * tmpSize.Width / 100.0), (int)(this.Height * tmpSize.Height / 100.0));
            //
            SizeF posStep = new SizeF((AnimEndPosition.X - AnimStartPosition.X) / AnimSteps,
                                        (AnimEndPosition.Y - AnimStartPosition.Y) / AnimSteps);
            PointF pos = new PointF(AnimStartPosition.X + (posStep.Width * AnimCurrStep),
                                    AnimStartPosition.Y + (posStep.Height * AnimCurrStep));
            // Half the image size is subtracted so that the percent position marks the image's
            // center, not its corner.
            AnimImagePosition = new Point((int)(this.Width * pos.X / 100.0) - AnimImageSize.Width / 2,
                                            (int)(this.Height * pos.Y / 100.0) - AnimImageSize.Height / 2);
            // Refresh repaints synchronously, so each frame is drawn before the tick handler
            // returns.
            this.Refresh();
        }
        //
        protected virtual void OnPaint(Object sender, PaintEventArgs e)
        {
         //This acts like a form load - need to know the media size for this form
            if (this.Parent.Size != ParentSize)
            {
                //
                //Adjust Dimensions for Control
                //
                Point tmpLocation = this.Location;
                // This block runs only when the parent's size differs from ParentSize, i.e. on a
                // first paint under a parent not sized 800x600 and after each parent resize. The
                // old control size is kept to derive the scale applied to the fixed images. The
                // parent is dereferenced here, so the control must sit in a parent when painted.
                Size tmpSize = this.Size;
                SizeControl();
                //Adjust Dimensions for Images
                PointF scale = new PointF((float)this.Size.Width / (float)tmpSize.Width,
                                            (float)this.Size.Height / (float)tmpSize.Height);
                
                // Fixed images scale by how much the control itself just changed, e.g. 200 to 400
                // wide gives scale.X = 2.
                if (TopImage != null)
                {
                    ImageSizeTop = SizeImage(ImageSizeTop, StretchImageTop, LockAspectTop, FavorHeightTop, scale);
                    ImagePosTop = PositionImage(ImagePosTop, scale);
                }
                if (BottomImage != null)
                {
                    ImageSizeBottom = SizeImage(ImageSizeBottom, StretchImageBottom, LockAspectBottom, FavorHeightBottom, scale);
                    ImagePosBottom = PositionImage(ImagePosBottom, scale);
                }
                
                // Stored after all scaling so later paints skip this block until the parent's size
                // changes again.
                ParentSize = this.Parent.Size;
//
                MoveImage();
                //
                //Draw the part of the parent's background that lies behind the control
                //
                Size backgroundSize;
                Point sourceLocation;
                Size sourceSize;
                // Maps the control's rectangle onto the parent's background image, treating that
                // image as stretched over the parent, and draws that slice as the backdrop.
                // Example: background 1600 wide, parent 800 wide, control at x 100 and 200 wide
                // reads source x 200, width 400. Because this sits inside the resize block, it
                // runs only on those paints.
                if (this.Parent.BackgroundImage != null)
                {
                    backgroundSize = this.Parent.BackgroundImage.Size;
                    sourceLocation = new Point((this.Location.X * backgroundSize.Width) / this.Parent.Size.Width,
                                                (this.Location.Y * backgroundSize.Height) / this.Parent.Size.Height);
                    sourceSize = new Size((this.Size.Width * backgroundSize.Width) / this.Parent.Size.Width,
                                            (this.Size.Height * backgroundSize.Height) / this.Parent.Size.Height);
                    e.Graphics.DrawImage(this.Parent.BackgroundImage, new Rectangle(new Point(0, 0), this.Size),
                                            new Rectangle(sourceLocation, sourceSize), GraphicsUnit.Pixel);
                }
        }
            // A hidden control draws none of the layers.
            if (!Visible) return;

            //Draw Images
            if (imageBottom != null)
            {
                // Layers are drawn bottom, then animated, then top, so the top image overlays the
                // moving one.
                e.Graphics.DrawImage(imageBottom, ImagePosBottom.X, ImagePosBottom.Y, ImageSizeBottom.Width, ImageSizeBottom.Height);
            }
            if (imageAnim != null) { //Don't draw the image if we are not animating

                // The animated image is drawn during the start delay, the frames and the end
                // delay; it is left out when stopped or in the repeat delay.
                if( timerMode != TimerMode.None && timerMode != TimerMode.RepeatDelay )
                {
                    e.Graphics.DrawImage(imageAnim, AnimImagePosition.X, AnimImagePosition.Y, AnimImageSize.Width, AnimImageSize.Height);
                }
            }
            if (imageTop != null)
            {
                e.Graphics.DrawImage(imageTop, ImagePosTop.X, ImagePosTop.Y, ImageSizeTop.Width, ImageSizeTop.Height);
            }
        }

        //
        //Needed for Designable and Dock/Anchor
        //
        private  void InitializeComponent() 
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        //
    }
    //
}
