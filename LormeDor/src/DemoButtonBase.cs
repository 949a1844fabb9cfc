/*
 * Draws a WinForms button entirely from its own state images (normal, over, pressed, disabled) and
 * auto-sized, state-colored text, over a private crop of the parent's background. The constructor
 * wires five abstract handlers that derived classes supply, together with the shared OnMouseMove
 * and OnPaint, to the control's events. SetFinalSize is the required last setup step: it rescales
 * Location and Size from the layout size, bakes the parent background into the state images,
 * builds the background crop and fits the font. An optional GraphicsPath click region limits where
 * hovering counts. Two buttons can be linked so that each mirrors the other's echoed state and
 * Enabled value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LormeDor
{
    /// <summary>
    /// This is the base class for all sphere and rectangular buttons.  It handles all basic button like behavior including:
    /// setting and showing normal, disabled, pressed and over images.  Setting the click region (to allow a round or 
    /// oval buttons.  Allows the text on the button to be effeciently auto labeled and sized
    /// </summary>
    public abstract class DemoButtonBase : Button
    {
        /// <summary>
        /// Layout size that Location and Size were designed against. SetFinalSize scales from this
        /// size to Parent.Size and then stores Parent.Size here, so a repeat call with an unchanged
        /// parent does not rescale again.
        /// </summary>
        protected Size baseSize = new Size(800,600); 
        protected string fontName = "Arial";
        /// <summary>
        /// Zero or less means auto sizing: the font pixel size is Height * TextHeight, and
        /// CheckFont may shrink it further. A positive value fixes the pixel size and turns
        /// shrinking off.
        /// </summary>
        protected double fontSize = 0;
        /// <summary>
        /// Fraction of Width that bounds wrapped text when CheckFont measures in multi-line mode.
        /// </summary>
        protected double textWidth = 1.0f;
        /// <summary>
        /// Fraction of Height, used both as the auto font pixel size and as the height of the
        /// multi-line measuring box.
        /// </summary>
        protected double textHeight = 0.75f;
        /// <summary>
        /// Fractions of Width and Height that OnPaint adds to the text rectangle after alignment.
        /// </summary>
        protected double textOffsetX = 0.0f;
        protected double textOffsetY = 0.0f;
        /// <summary>
        /// Pixel shift added to the text only while the state is Pressed or Held.
        /// </summary>
        protected Point pressedOffset = new Point(0, 0);
        /// <summary>
        /// Text brush colors for the Over, Pressed/Held and Disabled states. The Normal state uses
        /// ForeColor.
        /// </summary>
        protected Color overColor = Color.Red;
        protected Color pressedColor = Color.Green;
        protected Color disabledColor = Color.DarkGray;
        /// <summary>
        /// Selects wrapped measuring in CheckFont and wrapped drawing in OnPaint.
        /// </summary>
        protected bool multiLine = false;
        /// <summary>
        /// When true and the parent has a background image, SetFinalSize composites that background
        /// into the state images and OnPaint draws the background crop beneath Image. When false,
        /// OnPaint fills with BackColor instead.
        /// </summary>
        protected bool transparent = true;

        /// <summary>
        /// Created together by CreateClickRegion. The window-bound graphics is what IsVisible uses
        /// for hit testing, so both are only meaningful while clickRegionEnabled is true.
        /// </summary>
        protected GraphicsPath pathData;
        protected Graphics graphics;
        protected bool clickRegionEnabled;

        /// <summary>
        /// Each flag records whether its image was last set to a non-null value. EchoButtonState
        /// checks overImageSet and pressedImageSet to decide whether to fall back to Normal.
        /// </summary>
        protected bool overImageSet;
        protected bool disabledImageSet;
        protected bool pressedImageSet;
        protected bool normalImageSet;

        /// <summary>
        /// Current visual state. It selects the text color and the pressed offset, and it decides
        /// which image setter swaps the visible Image immediately.
        /// </summary>
        protected eButtonState buttonState;

        /// <summary>
        /// The control owns these images. SetFinalSize draws into them in place, and Dispose
        /// disposes them.
        /// </summary>
        protected Image overImage = null;
        protected Image disabledImage = null;
        protected Image pressedImage = null;
        protected Image normalImage = null;
        /// <summary>
        /// Private crop of the parent background at the button's bounds, rebuilt by every
        /// SetFinalSize and drawn beneath the state image.
        /// </summary>
        protected Image backgroundImage = null;

        /// <summary>
        /// pure virtual functions that all inherited classes must define
        /// </summary>
        protected abstract void OnMouseLeave(object sender, EventArgs e);

        /// <summary>
        /// OnMouseMove also calls OnMouseEnter on every buttonless move inside the click region,
        /// and OnMouseLeave on every move outside it, so both must tolerate repeated calls.
        /// </summary>
        protected abstract void OnMouseEnter(object sender, EventArgs e);

        /// <summary>
        /// OnMouseMove also calls this on every move while any mouse button is held, wherever the
        /// pointer is, so it runs repeatedly during a drag.
        /// </summary>
        protected abstract void OnMouseDown(object sender, MouseEventArgs e);

        protected abstract void OnMouseUp(object sender, MouseEventArgs e);

        /// <summary>
        /// Also fires when a linked partner copies its Enabled value onto this button through
        /// OnDemoButtonEnabledChangedEchoHandler.
        /// </summary>
        protected abstract void OnEnabledChanged(object sender, EventArgs e);

        /// <summary>
        /// Declare a "button state changed" event.
        /// The control that contains the button subscribes to this event
        /// so it knows when to enable or disable itself based on the state of the button.
        /// For example:
        /// Container:  DemoButton DISCONNECT
        /// Contained:  DemoButton CONNECT
        ///
        /// When the user presses DISCONNECT,  on the MouseUp event, the button will set it's state to "pressed" and then fire the ButtonStateChanged
        /// event.  The container will handle this event, and upon receiving the event will set the state of the CONNECT button to enabled.
        ///
        /// Note, the event is fired by the Mouse Up handler so that the logic will run before the regular button click handler
        /// </summary>
        [Category("Echo")]
        [Description("Notifies subscribers that a state change in the button has occurred, typically another DemoControls button")]
        public event DemoButtonStateChangedHandler DemoButtonStateEcho;

        /// <summary>
        /// Read-only from outside. Only this class and derived classes change buttonState.
        /// </summary>
        [Browsable(false)]
        public eButtonState ButtonState
        {
            get
            {
                return buttonState;
            }
        }

        [Category("Appearance")]
        [Description("Image displayed when the button is enabled or other images are not set")]
        public Image NormalImage
        {
            get
            {
                return normalImage;
            }
            // Setting any value, including null, also clears the button text. Set Text after
            // NormalImage, or the text is lost.
            set
            {
                if (value != null)
                {
                    normalImage = value;
                    normalImageSet = true;
                    // The visible Image switches only when the button is already in the Normal
                    // state. Otherwise the new picture appears on the next change to Normal.
                    // Clearing to null leaves whatever Image currently shows.
                    if (buttonState == eButtonState.Normal)
                        Image = normalImage;
                }
                else
                {
                    normalImage = null;
                    normalImageSet = false;
                }
                if (Text != null && Text.Length > 0)
                    Text = null;
            }
        }

        [Category("Appearance")]
        [Description("Image displayed when the user places the mouse over the button")]
        [DefaultValue(null)]
        public Image OverImage
        {
            get
            {
                return overImage;
            }
            // The image is shown immediately only while the state is Over. Null clears the flag,
            // so EchoButtonState then falls back to Normal for Over requests.
            set
            {
                if (value != null)
                {
                    overImage = value;
                    overImageSet = true;
                    if (buttonState == eButtonState.Over)
                        Image = overImage;
                }
                else
                {
                    overImage = null;
                    overImageSet = false;
                }
            }
        }

        [Category("Appearance")]
        [Description("Image displayed when the button is disabled")]
        [DefaultValue(null)]
        public Image DisabledImage
        {
            // The image is shown immediately only while the state is Disabled. Clearing it does
            // not change the current Image.
            set
            {
                if (value != null)
                {
                    disabledImage = value;
                    disabledImageSet = true;
                    if (buttonState == eButtonState.Disabled)
                        Image = disabledImage;
                }
                else
                {
                    disabledImage = null;
                    disabledImageSet = false;
                }
            }
            get
            {
                return disabledImage;
            }
        }


        [Category("Appearance")]
        [Description("Image displayed when the user presses the button")]
        [DefaultValue(null)]
        public Image PressedImage
        {
            // The pressed picture serves both the Pressed and Held states, as the check below
            // shows.
            set
            {
                if (value != null)
                {
                    pressedImage = value;
                    pressedImageSet = true;
                    if (buttonState == eButtonState.Pressed ||
                        buttonState == eButtonState.Held)
                        Image = pressedImage;
                }
                else
                {
                    pressedImage = null;
                    pressedImageSet = false;
                }
            }
            get
            {
                return pressedImage;
            }
        }

        //
        // hide this button property since normal, over, pressed and disabled images are used
        //
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Image Image
        {
            // OnPaint draws this property as the current state picture. The state image setters
            // and EchoButtonState assign it, so the designer neither shows nor saves it.
            set
            {
                base.Image = value;
            }
            get
            {
                return base.Image;
            }
        }

        //
        // hide this button property since normal, over, pressed and disabled images are used
        //
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new FlatStyle FlatStyle 
        {
            // The constructor sets this to Flat. With UserPaint on, the Paint handler draws the
            // button's face.
            set
            {
                base.FlatStyle = value;
            }
            get
            {
                return base.FlatStyle;
            }
        }

        //
        // hide this button property since normal, over, pressed and disabled images are used
        //
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new ImageList ImageList
        {
            // Pass-through that is kept out of the designer. OnPaint reads only Image.
            set
            {
                base.ImageList = value;
            }
            get
            {
                return base.ImageList;
            }
        }

        //
        // hide this button property since normal, over, pressed and disabled images are used
        //
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new int ImageIndex
        {
            set
            {
                base.ImageIndex = value;
            }
            get
            {
                return base.ImageIndex;
            }
        }

        //
        // hide this button property since normal, over, pressed and disabled images are used
        //
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Image BackgroundImage
        {
            // This is the base property, distinct from the private backgroundImage field that
            // OnPaint draws.
            set
            {
                base.BackgroundImage = value;
            }
            get
            {
                return base.BackgroundImage;
            }
        }

        //
        // hide this rather pointless property that allows you to disable a clickRegion
        //
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ClickRegionEnabled
        {
            // Reads true only after a SetClickRegion call.
            get
            {
                return clickRegionEnabled;
            }
            set
            {
                // True may only come from SetClickRegion, because a region needs a path and a
                // window graphics.
                if (value)
                    throw new InvalidOperationException("ClickRegionEnabled can only be set to true by calling setClickRegion");
                // Setting false disposes the existing path and graphics. When no region exists,
                // only the flag is written.
                if (clickRegionEnabled)
                    DestroyClickRegion();
                clickRegionEnabled = false;
            }
        }

        [Description("Text height of text on the button in fraction of button height. Typical value range 0.5 to 1.0")]
        public bool MultiLine
        {
            get
            {
                return multiLine;
            }
            // Rebuilds the font at the auto size unless FontSize is fixed. For example, a 60 px
            // tall button at 0.5 gets a 30 px font, and Font.Style is kept.
            set
            {
                multiLine = value;
                if (value)
                {
                    Font = new Font(fontName, fontSize > 0.0f ? (float)fontSize : (float)(Height * TextHeight), Font.Style, GraphicsUnit.Pixel);
                }
                else
                {
                    Font = new Font(fontName, fontSize > 0.0f ? (float)fontSize : (float)(Height * TextHeight), Font.Style, GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// Adjust font and text size based on button size
        /// </summary>
        [Description("Height of text on the button in fraction of button height. Typical value range 0.5 to 1.0")]
        public double TextHeight
        {
            get
            {
                return textHeight;
            }
            set
            {
                // A clamped value re-enters this setter with an in-range value. The font is
                // therefore rebuilt twice: once in the nested call and once below.
                if (value > 0.0f && value <= 2.0f)
                    textHeight = value;
                else if (value <= 0.0f)
                    TextHeight = 0.1;
                else if (value > 2.0f)
                    TextHeight = 2.0;
                // The pixel size is Height times the fraction: a 40px button at 0.75 gives a 30px
                // font. Values outside (0, 2] are clamped to 0.1 or 2.0 through the setter itself.
                // A fixed FontSize is kept.
                Font = new Font(fontName, fontSize > 0.0f ? (float)fontSize : (float)(Height * TextHeight), Font.Style, GraphicsUnit.Pixel);
            }
        }

        [Description("Width of text on the button in fraction of button height. Typical value range 0.5 to 1.0")]
        public double TextWidth
        {
            get
            {
                return textWidth;
            }
            // Out-of-range values are clamped the same way as TextHeight. A NaN fails all three
            // tests and leaves the value unchanged. No font is rebuilt here; the new width takes
            // effect when CheckFont next measures multi-line text.
            set
            {
                if (value > 0.0f && value <= 2.0f)
                    textWidth = value;
                else if (value <= 0.0f)
                    TextWidth = 0.1;
                else if (value > 2.0f)
                    TextWidth = 2.0;
            }
        }

        [Description("X offset of text on the button in fraction of button width.")]
        public double TextOffsetX
        {
            get
            {
                return textOffsetX;
            }
            // Values in (-2, 2] are kept, and anything else is pinned to -2 or 2. For example, 0.1
            // on a 120 px wide button moves the text 12 px right in OnPaint. Nothing is repainted
            // until the next paint.
            set
            {
                if (value > -2.0f && value <= 2.0f)
                    textOffsetX = value;
                else if (value <= -2.0f)
                    textOffsetX = -2.0;
                else if (value > 2.0f)
                    textOffsetX = 2.0;
            }
        }

        [Description("Y offset of text on the button in fraction of button height.")]
        public double TextOffsetY
        {
            get
            {
                return textOffsetY;
            }
            // Same clamping as TextOffsetX, scaled by Height. For example, 0.25 on a 40 px tall
            // button moves the text 10 px down.
            set
            {
                if (value > -2.0f && value <= 2.0f)
                    textOffsetY = value;
                else if (value <= -2.0f)
                    textOffsetY = -2.0;
                else if (value > 2.0f)
                    textOffsetY = 2.0;
            }
        }

        [Description("Set the font face (name) for this control")]
        public string FontName
        {
            get
            {
                return fontName;
            }
            // The face name is stored even when the font cannot be rebuilt yet. SetFinalSize
            // applies it later.
            set
            {
                fontName = value;
                // A zero height would ask for a zero-size font, which the Font constructor
                // rejects. A fixed FontSize is kept.
                if (Height > 0)
                    Font = new Font(fontName, fontSize > 0.0f ? (float)fontSize : (float)(Height * TextHeight), Font.Style, GraphicsUnit.Pixel);
            }
        }

        [Description("Set the font size to a staic size (turnss off auto sizing). Or set to 0 to turn auto sizign back on")]
        public double FontSize
        {
            get
            {
                return fontSize;
            }
            // With Height at 0 the value is only stored, and SetFinalSize applies it. Setting 0 or
            // less returns to auto sizing at Height * TextHeight.
            set
            {
                fontSize = value;
                if (Height > 0)
                {
                    if (fontSize > 0.0f)
                        Font = new Font(fontName, (float)fontSize, Font.Style, GraphicsUnit.Pixel);
                    else
                        Font = new Font(fontName, (float)(Height * TextHeight), Font.Style, GraphicsUnit.Pixel);
                }
            }
        }

        [Description("Adding an 'Over color' to the build in 'Fore color'.")]
        public Color OverColor
        {
            get
            {
                return overColor;
            }
            // The setters for these colors do not invalidate, so a change shows only at the next
            // repaint.
            set
            {
                overColor = value;
            }
        }

        [Description("Adding a 'Pressed color' to the build in 'Fore color'.")]
        public Color PressedColor
        {
            get
            {
                return pressedColor;
            }
            set
            {
                pressedColor = value;
            }
        }

        [Description("Adding a 'Disabled color' to the build in 'Fore color'.")]
        public Color DisabledColor
        {
            get
            {
                return disabledColor;
            }
            set
            {
                disabledColor = value;
            }
        }

        [Description("Specify an x and y ofset for the text when a button is pressed.")]
        public Point PressedOffset
        {
            get
            {
                return pressedOffset;
            }
            // Added in pixels after the fractional text offsets, while the state is Pressed or
            // Held.
            set
            {
                pressedOffset = value;
            }
        }

        [Description("If true, control shows background of parent, if false it shows the background color of this control.")]
        public bool Transparent 
        {
            get
            {
                return transparent;
            }
            // Read by SetFinalSize and OnPaint. Set it before SetFinalSize for it to affect the
            // baked state images.
            set
            {
                transparent = value;
            }
        }

        //
        // constructor
        //
        public DemoButtonBase()
        {
            // These handlers take (sender, e) and are bound to the events, so they are separate
            // from Control's own OnMouseEnter(EventArgs)-style overrides and run through event
            // dispatch.
            FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            clickRegionEnabled = false;
            MouseLeave += new EventHandler(OnMouseLeave);
            MouseDown += new MouseEventHandler(OnMouseDown);
            MouseUp += new MouseEventHandler(OnMouseUp);
            MouseEnter += new EventHandler(OnMouseEnter);
            MouseMove +=new MouseEventHandler(OnMouseMove);
            EnabledChanged += new EventHandler(OnEnabledChanged);
            Paint += new PaintEventHandler(OnPaint);
            buttonState = eButtonState.Normal;
            // These styles make the control paint itself inside WM_PAINT into an off-screen
            // buffer, which the Paint handler fills.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();
        }

        /// <summary>
        /// This function will scale the images and transparency rgionsof the control into the correct form.
        /// Make sure all the changes are made before calling this. Size overImage, normalImage, etc.
        /// </summary>
        public virtual void SetFinalSize()
        {
            // Parent must be set, and the state images must be assigned before this runs, because
            // they are edited in place.
            Point oldLocation;
            Size oldSize;
            if (Parent.Size != baseSize)
            {
                oldLocation = this.Location;
                oldSize = this.Size;
                // Integer scaling from baseSize to the parent size, truncating each result. For
                // example, with 800x600 scaled to 1024x768, location (100,50) becomes (128,64),
                // and size (80,40) becomes (102,51) because 80*1024/800 is 102.4.
                this.Location = new Point(oldLocation.X * Parent.Size.Width / baseSize.Width, oldLocation.Y * Parent.Size.Height / baseSize.Height);
                this.Size = new Size(oldSize.Width * Parent.Size.Width / baseSize.Width, oldSize.Height * Parent.Size.Height / baseSize.Height);
            }

            Image imageCopy;
            Graphics g;
            Size backgroundSize;
            Point cropLocation;
            Size cropSize;

            //
            // New sizes of button and parent are final size, scale the images and background colors
            //
            if (transparent && Parent.BackgroundImage != null) // for transparent sphere controls only
            {
                if (overImage != null)
                {
                    imageCopy = (Image)overImage.Clone();
                    g = Graphics.FromImage(overImage);
                    backgroundSize = Parent.BackgroundImage.Size;
                    // Maps the button rectangle from parent coordinates to background-image
                    // pixels. For example, with a 1600x1200 background behind an 800x600 parent,
                    // location (100,50) and size (80,40) give a crop at (200,100) of size
                    // (160,80).
                    cropLocation = new Point(this.Location.X * backgroundSize.Width / Parent.Size.Width, this.Location.Y * backgroundSize.Height / Parent.Size.Height);
                    cropSize = new Size(this.Size.Width * backgroundSize.Width / Parent.Size.Width, this.Size.Height * backgroundSize.Height / Parent.Size.Height);
                    g.DrawImage(Parent.BackgroundImage, new Rectangle(new Point(0, 0), overImage.Size), new Rectangle(cropLocation, cropSize), GraphicsUnit.Pixel);
                    // The untouched copy is drawn over the background at the same size, so only
                    // the image's transparent areas let the background through.
                    g.DrawImage(imageCopy, new Rectangle(new Point(0, 0), overImage.Size), new Rectangle(new Point(0, 0), overImage.Size), GraphicsUnit.Pixel);
                    g.Save();
                    g.Dispose();
                    imageCopy.Dispose();
                }
                if (disabledImage != null)
                {
                    imageCopy = (Image)disabledImage.Clone();
                    g = Graphics.FromImage(disabledImage);
                    backgroundSize = Parent.BackgroundImage.Size;
                    cropLocation = new Point(this.Location.X * backgroundSize.Width / Parent.Size.Width, this.Location.Y * backgroundSize.Height / Parent.Size.Height);
                    cropSize = new Size(this.Size.Width * backgroundSize.Width / Parent.Size.Width, this.Size.Height * backgroundSize.Height / Parent.Size.Height);
                    g.DrawImage(Parent.BackgroundImage, new Rectangle(new Point(0, 0), disabledImage.Size), new Rectangle(cropLocation, cropSize), GraphicsUnit.Pixel);
                    g.DrawImage(imageCopy, new Rectangle(new Point(0, 0), disabledImage.Size), new Rectangle(new Point(0, 0), disabledImage.Size), GraphicsUnit.Pixel);
                    g.Save();
                    g.Dispose();
                    imageCopy.Dispose();
                }
                if (pressedImage != null)
                {
                    imageCopy = (Image)pressedImage.Clone();
                    g = Graphics.FromImage(pressedImage);
                    backgroundSize = Parent.BackgroundImage.Size;
                    cropLocation = new Point(this.Location.X * backgroundSize.Width / Parent.Size.Width, this.Location.Y * backgroundSize.Height / Parent.Size.Height);
                    cropSize = new Size(this.Size.Width * backgroundSize.Width / Parent.Size.Width, this.Size.Height * backgroundSize.Height / Parent.Size.Height);
                    g.DrawImage(Parent.BackgroundImage, new Rectangle(new Point(0, 0), pressedImage.Size), new Rectangle(cropLocation, cropSize), GraphicsUnit.Pixel);
                    g.DrawImage(imageCopy, new Rectangle(new Point(0, 0), pressedImage.Size), new Rectangle(new Point(0, 0), pressedImage.Size), GraphicsUnit.Pixel);
                    g.Save();
                    g.Dispose();
                    imageCopy.Dispose();
                }
                if (normalImage != null)
                {
                    // Same crop arithmetic as above. Computing it before cloning does not change
                    // the result.
                    backgroundSize = Parent.BackgroundImage.Size;
                    cropLocation = new Point(this.Location.X * backgroundSize.Width / Parent.Size.Width, this.Location.Y * backgroundSize.Height / Parent.Size.Height);
                    cropSize = new Size(this.Size.Width * backgroundSize.Width / Parent.Size.Width, this.Size.Height * backgroundSize.Height / Parent.Size.Height);
                    imageCopy = (Image)normalImage.Clone();
                    g = Graphics.FromImage(normalImage);

                    g.DrawImage(Parent.BackgroundImage, new Rectangle(new Point(0, 0), normalImage.Size), new Rectangle(cropLocation, cropSize), GraphicsUnit.Pixel);
                    g.DrawImage(imageCopy, new Rectangle(new Point(0, 0), normalImage.Size), new Rectangle(new Point(0, 0), normalImage.Size), GraphicsUnit.Pixel);

                    g.Save();
                    g.Dispose();
                    imageCopy.Dispose();
                }
            }

            // this is used for all buttons
            if (backgroundImage != null) backgroundImage.Dispose();
            backgroundImage = new Bitmap(Size.Width, Size.Height);

            // Without a parent background image, the new bitmap stays blank and OnPaint draws it
            // as is.
            if (backgroundImage != null && Parent.BackgroundImage != null)
            {
                imageCopy = (Image)backgroundImage.Clone();
                g = Graphics.FromImage(backgroundImage);
                backgroundSize = Parent.BackgroundImage.Size;
                cropLocation = new Point(this.Location.X * backgroundSize.Width / Parent.Size.Width, this.Location.Y * backgroundSize.Height / Parent.Size.Height);
                cropSize = new Size(this.Size.Width * backgroundSize.Width / Parent.Size.Width, this.Size.Height * backgroundSize.Height / Parent.Size.Height);
                g.DrawImage(Parent.BackgroundImage, new Rectangle(new Point(0, 0), backgroundImage.Size), new Rectangle(cropLocation, cropSize), GraphicsUnit.Pixel);
                g.Save();
                g.Dispose();
                imageCopy.Dispose();
            }

            // The font is reset to full size before fitting, so shrinking starts over from Height
            // * TextHeight instead of compounding earlier shrinks.
            if (fontSize <= 0.0f)
                Font = new Font(fontName, (float)(Height * TextHeight), Font.Style, GraphicsUnit.Pixel);
            else
                Font = new Font(fontName, (float)fontSize, Font.Style, GraphicsUnit.Pixel);
            // Measures against a graphics on the background bitmap, wrapped in PaintEventArgs, so
            // CheckFont can fit the font now rather than at the first paint.
            g = Graphics.FromImage(backgroundImage);
            PaintEventArgs pe = new PaintEventArgs(g, new Rectangle(0, 0, Size.Width, Size.Height));
            CheckFont(pe);
            g.Dispose();
            pe.Dispose();
            // Recording the parent size makes this the new layout size. A later call scales only
            // by any further change in the parent's size.
            baseSize = Parent.Size;
        }

        /// <summary>
        /// This can be used to set the state of the button to pressed, over or normal
        /// </summary>
        public virtual void EchoButtonState(eButtonState newButtonState)
        {
            // A disabled button ignores echoed states. Disabled and Held requests match no branch
            // and do nothing.
            if (this.Enabled)
            {
                if (newButtonState == eButtonState.Pressed)
                {
                    // A Pressed request without a pressed image becomes a Normal request. For
                    // example, with no pressed image while Over, the button switches to Normal and
                    // shows normalImage, which may be null, leaving only the background.
                    if (pressedImageSet)
                    {
                        if (buttonState != eButtonState.Pressed)
                        {
                            Image = pressedImage;
                            buttonState = eButtonState.Pressed;
                            this.Invalidate();
                        }
                    }
                    else
                        newButtonState = eButtonState.Normal;
                }
                // An Over request falls back to Normal in the same way when no over image is set.
                if (newButtonState == eButtonState.Over)
                {
                    if (overImageSet)
                    {
                        if (buttonState != eButtonState.Over)
                        {
                            Image = overImage;
                            buttonState = eButtonState.Over;
                            this.Invalidate();
                        }
                    }
                    else
                        newButtonState = eButtonState.Normal;
                }
                if (newButtonState == eButtonState.Normal)
                {
                    // Repeating the current state changes nothing and does not repaint.
                    if (buttonState != eButtonState.Normal)
                    {
                        Image = normalImage;
                        buttonState = eButtonState.Normal;
                        this.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Fires the button state changed event to subscribers
        /// </summary>
        protected void NotifyButtonStateEcho(object sender, eButtonState buttonStateEcho)
        {
            // Raised with this button as the event sender, while the sender passed in travels
            // inside the event args. With no subscribers, nothing happens.
            if (DemoButtonStateEcho != null)
                DemoButtonStateEcho(this, new DemoButtonStateEventArgs(sender, buttonStateEcho, EventArgs.Empty));
        }

        //
        // used to create and destroy the click region
        //
        private void CreateClickRegion()
        {
            // Calling SetClickRegion again replaces the old region instead of adding to it.
            if (clickRegionEnabled) DestroyClickRegion();
            pathData = new GraphicsPath();
            pathData.FillMode = FillMode.Winding;
            // Reading Handle creates the window handle if it does not exist yet, so a region can
            // be set before the control is shown.
            graphics = Graphics.FromHwnd(Handle);
        }

        /// <summary>
        /// The fields keep the disposed objects. Callers either set clickRegionEnabled to false or
        /// immediately create new ones.
        /// </summary>
        private void DestroyClickRegion()
        {
            pathData.Dispose();
            graphics.Dispose();
        }

        /// <summary>
        /// Check to see if a point is in the click region
        /// </summary>
        /// <param name="point">Point to check</param>
        /// <returns>true the point is in the click area</returns>
        protected bool IsPointInClickRegion(Point point)
        {
            // Points are in client pixels. With no region, every point counts as inside, so
            // OnMouseMove always treats the pointer as over the button.
            if (clickRegionEnabled)
                return pathData.IsVisible(point, graphics);
            else
                return true;
        }

        /// <summary>
        /// Setup the click region for a circular button
        /// </summary>
        public void SetClickRegion(Point center, int radius)
        {
            // The center and radius describe a circle. For example, a center at (20,20) with
            // radius 15 becomes a 30x30 ellipse box at (5,5).
            SetClickRegion(center.X, center.Y, radius);
        }

        /// <summary>
        /// Setup the click region for a rectangular button.
        /// </summary>
        public void SetClickRegion(int x, int y, int width, int height)
        {
            SetClickRegion(new Rectangle(x, y, width, height));
        }

        public void SetClickRegion(int x, int y, int radius)
        {
            CreateClickRegion();
            // The bounding box is centered on (x, y), with width and height both equal to the
            // diameter.
            pathData.AddEllipse(x - radius, y - radius, radius * 2, radius * 2);
            pathData.CloseFigure();
            clickRegionEnabled = true;
        }

        public void SetClickRegion(Rectangle rectangle)
        {
            CreateClickRegion();
            // The rectangle is in client pixels, like every other click region.
            pathData.AddRectangle(rectangle);
            pathData.CloseFigure();
            clickRegionEnabled = true;
        }

        public void SetClickRegion(Point[] points)
        {
            CreateClickRegion();
            // The path uses Winding fill mode, set in CreateClickRegion, so overlapping parts of a
            // self-crossing polygon still count as inside.
            pathData.AddPolygon(points);
            pathData.CloseFigure();
            clickRegionEnabled = true;
        }

        /// <summary>
        /// Set the font size based on the button size to make the text fit
        /// </summary>
        protected SizeF CheckFont(PaintEventArgs e)
        {

            // Returns the text size that OnPaint uses to place the text, and may replace Font with
            // a smaller one. This initial size is overwritten on both branches.
            SizeF sf = new SizeF(100.0f, 10.0f);
            if (MultiLine)
            {
                StringFormat sft = new StringFormat();
                sft.FormatFlags = 0;
                int charactersFitted;
                int linesFilled;
                // Wraps the text inside a box of Width * TextWidth by Height * TextHeight and
                // reports how many characters fit.
                sf = e.Graphics.MeasureString(Text, Font, new SizeF((float)(Width * TextWidth), (float)(Height * TextHeight)), sft, out charactersFitted, out linesFilled);
                // A fixed FontSize returns the first measurement as is, without shrinking or extra
                // height.
                if (fontSize > 0)
                {
                    sft.Dispose();
                    return sf;
                }
                // Each pass cuts the font to 75 percent and measures again, for example 30 px,
                // then 22.5 px, then 16.875 px, until every character fits. Empty text fits at
                // once.
                while (charactersFitted < Text.Length)
                {
                    Font = new Font(fontName, Font.Size * 0.75f, Font.Style, GraphicsUnit.Pixel);
                    sf = e.Graphics.MeasureString(Text, Font, new SizeF((float)(Width * TextWidth), (float)(Height * TextHeight)), sft, out charactersFitted, out linesFilled);

                }
                // Adds 15 percent height, truncated, to the measured height. For example, 40
                // becomes 46, and 33 becomes 37 because 4.95 truncates to 4.
                sf.Height += (int)(sf.Height * 0.15);
                sft.Dispose();
            }
            else
            {
                // Single-line text is measured without wrapping.
                sf = e.Graphics.MeasureString(Text, Font);
                if (fontSize > 0)
                    return sf;
                // Only width is checked here. The font is scaled once in proportion. For example,
                // with a 100 px button, a 30 px font and text measuring 150 px, the new size is 20
                // px, and the text is measured again.
                if (sf.Width > Width)
                {
                    float newFontSize =  (Width * Font.Size) / sf.Width;
                    Font = new Font(fontName, newFontSize, Font.Style, GraphicsUnit.Pixel);
                    sf = e.Graphics.MeasureString(Text, Font);
                }
            }
            return sf;
        }

        //
        // draws the background, the current state image and the text of the button
        //
        protected virtual void OnPaint(object sender, PaintEventArgs e)
        {

            // When a state image is present, a background goes down first: BackColor when opaque,
            // or the parent crop when transparent. The state image is then stretched over it.
            // Sizes of Width + 1 and Height + 1 reach one pixel past the client area.
            if (Image != null)
            {
                if (!transparent)
                {
                    using (SolidBrush backBrush = new SolidBrush(BackColor))
                        e.Graphics.FillRectangle(backBrush, new Rectangle(0, 0, Width + 1, Height + 1));
                }
                else
                {
                    if (backgroundImage != null)
                    {
                        e.Graphics.DrawImage(backgroundImage, 0, 0, Size.Width + 1, Size.Height + 1);
                    }
                }
                e.Graphics.DrawImage(Image, 0, 0, Size.Width + 1, Size.Height + 1);
            }
            else if (backgroundImage != null)
            {
                e.Graphics.DrawImage(backgroundImage, 0, 0, Size.Width + 1, Size.Height + 1);
            }
            else
            {
                // With neither a state image nor a background crop, the button is filled with
                // BackColor and outlined with a 2 px ForeColor border.
                using (SolidBrush backBrush = new SolidBrush(BackColor))
                    e.Graphics.FillRectangle(backBrush, new Rectangle(0, 0, Size.Width + 1, Size.Height + 1));
                using (Pen pen = new Pen(ForeColor, 2))
                    e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, Size.Width + 1, Size.Height + 1));
            }
            if (Text.Length > 0)
            {
                // Fitting runs on every paint and may replace Font while painting.
                SizeF sf = CheckFont(e);

                Brush brush;
                RectangleF rect;
                // Held shares the pressed color. Any state not listed uses ForeColor.
                switch (buttonState)
                {
                    case eButtonState.Disabled: 
                        brush = new SolidBrush(DisabledColor); 
                        break;
                    case eButtonState.Over: 
                        brush = new SolidBrush(OverColor); 
                        break;
                    case eButtonState.Pressed: 
                        brush = new SolidBrush(PressedColor); 
                        break;
                    case eButtonState.Held:
                        brush = new SolidBrush(PressedColor);
                        break;
                    case eButtonState.Normal: 
                    default: 
                        brush = new SolidBrush(ForeColor); 
                        break;
                }

                // Only the horizontal part of TextAlign is honored, and text is always centered
                // vertically. For example, Width 120, Height 40 and text of 80x20 give a centered
                // rectangle at (20,10).
                switch (TextAlign)
                {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        rect = new RectangleF((Width - sf.Width) / 2, (Height - sf.Height) / 2, sf.Width, sf.Height);
                        break;

                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        rect = new RectangleF(Width - sf.Width, (Height - sf.Height) / 2, sf.Width, sf.Height);
                        break;

                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                    default:
                        rect = new RectangleF(0, (Height - sf.Height) / 2, sf.Width, sf.Height);
                        break;
                }
                // Offsets are applied after alignment. Continuing the example, TextOffsetX 0.1
                // adds 12 px to give (32,10), and a pressedOffset of (2,2) while pressed gives
                // (34,12).
                rect.X += (float)(Width * TextOffsetX);
                rect.Y += (float)(Height * TextOffsetY);
                if (buttonState == eButtonState.Pressed || buttonState == eButtonState.Held)
                {
                    rect.X += pressedOffset.X;
                    rect.Y += pressedOffset.Y;
                }
                if (MultiLine)
                {
                    StringFormat sft = new StringFormat();
                    //  StringFormatFlags.NoClip overrides other flags so that it will calculate the 
                    //  full length of the text, and from that alter the orientation of vertical text.
                    sft.FormatFlags = StringFormatFlags.NoClip;

                    //  StringFormatFlags.FitBlackBox overrides StringFormatFlags.NoClip to respect range.
                    sft.FormatFlags = StringFormatFlags.FitBlackBox;

                    // The rectangle width comes from measuring with this same font, so the text
                    // wraps the way CheckFont measured it.
                    e.Graphics.DrawString(Text, Font, brush, rect, sft);
                    sft.Dispose();
                }
                else
                {
                    // Drawn without a StringFormat, so the text is not wrapped to the measured
                    // box.
                    e.Graphics.DrawString(Text, Font, brush, rect);
                }
                // A new brush is made on each paint, so it is disposed here.
                brush.Dispose();
            }
        }

        //
        // The default mouse move handlere.
        protected virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            // A disabled button ignores movement.
            if (Enabled)
            {
                // With no button held, the click region decides between enter and leave on every
                // move. With any button held, the move is treated as a press wherever the pointer
                // is.
                if (e.Button == MouseButtons.None)
                {
                    if (IsPointInClickRegion(new Point(e.X, e.Y)))
                        OnMouseEnter(sender, e);
                    else
                        OnMouseLeave(sender, e);
                }
                else
                    OnMouseDown(sender, e);
            }
        }

        /// <summary>
        /// Handles an incoming button state changed event from another DemoButtonBase or related class such as DemoSphereButton
        /// Reciprocating classes should handle state changes in the inherited classes OnMouseDown, OnMouseUp for the demo button class
        /// and OnMouseMove for the sphere buttons.
        /// </summary>
        protected void OnDemoButtonStateEchoHandler(object sender, DemoButtonStateEventArgs e)
        {
            // The echoed state passes through EchoButtonState, so a disabled receiver ignores it
            // and missing images fall back to Normal.
            EchoButtonState(e.ButtonState);
        }

        protected void OnDemoButtonEnabledChangedEchoHandler(object sender, EventArgs e)
        {
            // The sender must be a DemoButtonBase; any other sender makes this cast throw
            // InvalidCastException.
            DemoButtonBase button = (DemoButtonBase)sender;
            // The equality check ends the two-way loop. For example, when A is disabled, B copies
            // the value and raises its own EnabledChanged, and A's handler then finds the values
            // equal and stops.
            if (Enabled != button.Enabled)
                Enabled = button.Enabled;
        }

        //
        // Clean up the region data when the class is destroyed
        //
        protected override void Dispose(bool disposing)
        {
            // The state images passed to the setters are disposed along with the control, so an
            // Image object should not be shared with another control.
            if (disposing)
            {
                if (normalImage != null)
                    normalImage.Dispose();
                if (pressedImage != null)
                    pressedImage.Dispose();
                if (disabledImage != null)
                    disabledImage.Dispose();
                if (overImage != null)
                    overImage.Dispose();
                if (backgroundImage != null)
                    backgroundImage.Dispose();
                // The region's path and graphics are released here as well.
                if (clickRegionEnabled)
                    DestroyClickRegion();
                if (pathData != null)
                    pathData.Dispose();
                if (graphics != null)
                    graphics.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Enable a pair of buttons to communicate state changed events to each other.  This is used to disable
        /// a button when an associated button is pressed and ready to revert back when the associated button
        /// is again active.  For example, the "disconnect" button may be disabled when the it is pressed
        /// enabling the "connect" button to become active
        /// </summary>
        /// <param name="buttonA">a DemoButtonBase reference to one of the buttons in the 
        ///                       pair   </param>
        /// <param name="buttonB">a DemoButtonBase reference to be associated with
        ///                       buttonA</param>
        public static void EnableEchoButtonPair(DemoButtonBase buttonA, DemoButtonBase buttonB)
        {
            // Links both directions at once. State flows only when a derived handler calls
            // NotifyButtonStateEcho, while Enabled stays synced through the standard event.
            // Calling this twice for the same pair subscribes each handler twice.
            buttonA.DemoButtonStateEcho += new DemoButtonStateChangedHandler(buttonB.OnDemoButtonStateEchoHandler);
            buttonB.DemoButtonStateEcho += new DemoButtonStateChangedHandler(buttonA.OnDemoButtonStateEchoHandler);
            buttonA.EnabledChanged += new EventHandler(buttonB.OnDemoButtonEnabledChangedEchoHandler);
            buttonB.EnabledChanged += new EventHandler(buttonA.OnDemoButtonEnabledChangedEchoHandler);
        }

        /// <summary>
        /// Disable a pair of buttons from communicate state changed events
        /// </summary>
        /// <param name="buttonA">a DemoButtonBase reference to one of the buttons in the 
        ///                       pair   </param>
        /// <param name="buttonB">a DemoButtonBase reference to be associated with
        ///                       buttonA</param>
        public static void DisableEchoButtonPair(DemoButtonBase buttonA, DemoButtonBase buttonB)
        {
            // New delegates compare equal to the subscribed ones by target and method, so each
            // line removes one earlier subscription.
            buttonA.DemoButtonStateEcho -= new DemoButtonStateChangedHandler(buttonB.OnDemoButtonStateEchoHandler);
            buttonB.DemoButtonStateEcho -= new DemoButtonStateChangedHandler(buttonA.OnDemoButtonStateEchoHandler);
            buttonA.EnabledChanged -= new EventHandler(buttonB.OnDemoButtonEnabledChangedEchoHandler);
            buttonB.EnabledChanged -= new EventHandler(buttonA.OnDemoButtonEnabledChangedEchoHandler);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DemoButtonBase
            // 
            this.ResumeLayout(false);

        }

    }

}
