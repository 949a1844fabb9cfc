/*
 * Turns the base button into a two-state switch: a release inside the click region flips Active,
 * and the Active setter raises Toggled and a toggle echo and shows the pressed image while active.
 * While active, the inherited hover and press handling is bypassed so the pressed image stays up,
 * and the leave and enabled handlers pick the pressed, normal or disabled image from the active
 * flag. EnableEchoButtonPair binds two buttons so each follows the other's state echo, enabled
 * changes and toggle echo. A pressed image is mandatory: the image setters reject null, and mouse
 * enter, down and leave throw if none is set.
 */
namespace LormeDor
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class DemoToggleButton : DemoButton
    {
        //Scratchpad Variables
        //
        private bool               active;
        /// <summary>
        /// When true, Toggled is also raised when turning inactive; the constructor sets it to
        /// true.
        /// </summary>
        protected bool             notifyOnInactive;
        //
        //Events for DemoArtists
        //
        [Category("Action"),
         Description("Occurs when the control is toggled to/from 'Active'")]
        public event EventHandler Toggled;
        //
        //Events for Bound Pairs
        //
        [Category("Echo"),
         Description("Notifies subscribers that a DemoToggleButton toggle state has " +
                     "been changed, typically another DemoToggleButton")]
        public event EventHandler    DemoButtonToggleEcho;

        /// <summary>
        /// Hidden from the designer and not serialized, so Active is set only at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
         Browsable(false)]
        public bool Active
        {
            get{ return active; }
            //
            set
                {
                    // Events fire only while enabled and only when the value actually changes; the
                    // toggle echo fires on every such change. While disabled the field still
                    // changes, but no events fire and the image is left for OnEnabledChanged to
                    // pick later.
                    bool oldActive  =active;

                    //set our state
                    active = value;
                    
                    //no events if we are disabled
                    if ( Enabled && (active != oldActive) )
                    {
                        // Parsed as (!active && notifyOnInactive) || active, because && binds
                        // tighter than ||; so Toggled fires on activation always, and on
                        // deactivation only with notifyOnInactive.
                        if( !active && notifyOnInactive || (active == true) ) NotifyButtonToggled();
                        //
                        NotifyButtonToggleEcho();
                    }

                    //Change button states for selected buttons
                    //
                    if( (Enabled == true) && (pressedImageSet == true) )
                    {
                        // The look follows the flag only when a pressed image exists, and the
                        // state echo tells subscribers, such as a bound partner, about the new
                        // look.
                        if (active == true) //We are active
                        {
                            if(buttonState != eButtonState.Pressed)
                            {
                                Image = pressedImage;
                                buttonState = eButtonState.Pressed;
                                NotifyButtonStateEcho(this, eButtonState.Pressed);
                                this.Invalidate();
                            }
                        }
                        else
                        {
                            if(buttonState != eButtonState.Normal)
                            {
                                Image = normalImage;
                                buttonState = eButtonState.Normal;
                                NotifyButtonStateEcho(this,eButtonState.Normal);
                                this.Invalidate();
                            }
                        }
                    }
                    return;
                }
        }
        [Browsable(false), 
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image ActiveImage
        {
            // Reads the same field as PressedImage, but throws instead of returning a value when
            // no pressed image has been set.
            get
            {
                             
                if (pressedImageSet == false)
                    throw new ArgumentException
                                      ("Mandatory image property for DemoToggleButton can not be null", 
                                     "PressedImage");
                else
                    return pressedImage;
            }

            set
            {
                // Null is rejected; a valid image also marks the pressed image as set, which the
                // mouse handlers require.
                if (value == null)
                    throw new ArgumentException
                                    ("Mandatory image property for DemoToggleButton can not be null",
                                    "ActiveImage");

                    pressedImageSet = true;
                    pressedImage = value;
                    return;
               
            }
        }
        [Description("Image displayed when the user presses the button or it is toggled 'Active'"),
         Category("Appearance")]
        public Image PressedImage
        {
            // Unlike ActiveImage, this getter returns whatever is stored without checking.
            get{return pressedImage;}
            set{
                if (value == null)
                       throw new ArgumentException
                                    ("Mandatory image property for DemoToggleButton can not be null",
                                     "PressedImage");
                                     
                    pressedImageSet = true;
                    pressedImage = value;                    
                    return;
               }
        }
        /// <summary>
        /// Starts inactive, with Toggled raised in both directions.
        /// </summary>
        public DemoToggleButton() : base()
        {
            active = false;
            //set notifyOnInactive
            notifyOnInactive = true;
        }
        /// <summary>
        /// Raised on each enabled change of Active; EnableEchoButtonPair connects it to the
        /// partner's OnDemoButtonToggleEchoHandler.
        /// </summary>
        protected void NotifyButtonToggleEcho()
        {
            if(DemoButtonToggleEcho != null)
                this.DemoButtonToggleEcho(this, EventArgs.Empty);
        }
        protected void NotifyButtonToggled()
        {
            if(Toggled != null)
                this.Toggled(this, EventArgs.Empty);
        }
        //Toggles don't want to use Click, we use MouseUp to Toggle
        protected override void OnClick(EventArgs e){}
        
        /// <summary>
        /// Copies the partner's field straight into active instead of setting Active, so no events
        /// fire and a bound pair cannot echo back and forth without end; the image is not changed
        /// here. The sender must be a DemoToggleButton, or the cast throws.
        /// </summary>
        protected void OnDemoButtonToggleEchoHandler(object sender, EventArgs e)
        {
            DemoToggleButton d = (DemoToggleButton)sender;
            this.active = d.active;
        }
        /// <summary>
        /// An active button keeps its pressed image when the pointer leaves, while an inactive one
        /// returns to normal; when disabled, the disabled image is used if set, otherwise the
        /// normal one.
        /// </summary>
        protected override void OnMouseLeave(object sender, EventArgs e)
        {
            if (this.Enabled)
            {
                if (active)
                {
                    if ((pressedImageSet == true) && (buttonState != eButtonState.Pressed))
                    {
                        Image = pressedImage;
                        buttonState = eButtonState.Pressed;
                        NotifyButtonStateEcho(sender, eButtonState.Pressed);
                        this.Invalidate();
                    }
                }
                else
                {
                    if (buttonState != eButtonState.Normal)
                    {
                        Image = normalImage;
                        buttonState = eButtonState.Normal;
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        NotifyButtonStateEcho(sender,eButtonState.Normal);
                        this.Invalidate();
                    }
                 }
            }
            else
            {
                if (disabledImageSet)
                {
                    if (buttonState != eButtonState.Disabled)
                    {
                        Image = disabledImage;
                        buttonState = eButtonState.Disabled;
                        this.Invalidate();
                    }
                }
                else
                {
                    if (buttonState != eButtonState.Normal)
                    {
                     Image = normalImage;
                     buttonState = eButtonState.Normal;
                     this.Cursor = System.Windows.Forms.Cursors.Default;
                     NotifyButtonStateEcho(sender,eButtonState.Normal);
                    this.Invalidate();
                    }
                }
            }
            // The check runs after the state change, so the look is already updated when the
            // exception is thrown.
            if (pressedImageSet == false)
                          throw new ArgumentException
                                ("Mandatory image property for DemoToggleButton can not be null",
                                 "PressedImage");
            // The cursor is reset here regardless of the ShowCursor setting.
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }
        protected override void OnMouseEnter(object sender, EventArgs e)
        {
            // Hover effects apply only while inactive, so an active button keeps showing its
            // pressed image.
            if (!this.Active) base.OnMouseEnter(sender,e);

            //If the user doesn't provide an ActiveImage that is nonNull (referenced)... break the code.
                   
            if (pressedImageSet == false)
                throw new ArgumentException
                              ("Mandatory image property for DemoToggleButton can not be null",
                              "PressedImage");   
        }
        //Custom behavior for toggle buttons, they don't use Click
        protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // An active button skips the base press, so the base class neither re-enters Pressed
            // nor starts its hold timer; the flip itself happens on mouse up.
            if (!this.Active) base.OnMouseDown(sender,e);

            if (pressedImageSet == false)
                    throw new ArgumentException
                                    ("Mandatory image property for DemoToggleButton can not be null",
                                    "PressedImage");
        }
        /// <summary>
        /// The base release handling is not called; a release inside the click region flips Active,
        /// whose setter swaps the image and raises events, and a release outside does not toggle.
        /// </summary>
        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (this.Enabled) 
            {
                if( IsPointInClickRegion(new Point( e.X, e.Y) ) )
                        Active = !Active; 
            }
        }
        /// <summary>
        /// Disabling shows the disabled image only if one is set; otherwise, and on re-enabling,
        /// the look comes from the active flag, so a change to Active made while disabled shows up
        /// here.
        /// </summary>
        protected override void OnEnabledChanged(object sender, EventArgs e)
        {
            if (!this.Enabled && disabledImageSet)
            {
                if (buttonState != eButtonState.Disabled)
                {
                    Image = disabledImage;
                    buttonState = eButtonState.Disabled;
                    this.Invalidate();
                }
            }
            else
            {
                if (active)
                {
                    if ((pressedImageSet == true) && (buttonState != eButtonState.Pressed))
                    {
                        Image = pressedImage;
                        buttonState = eButtonState.Pressed;
                        this.Invalidate();
                    }
                }
                else
                {
                    if (buttonState != eButtonState.Normal)
                    {
                        Image = normalImage;
                        buttonState = eButtonState.Normal;
                        this.Invalidate();
                    }
                }

              }
        }
        //
        //static methods
        //
        public static void EnableEchoButtonPair(DemoToggleButton buttonA, DemoToggleButton buttonB)
        {
            // Cross-subscribes each button to the other's state echo, enabled change and toggle
            // echo, so either one drives the other; calling it twice for the same pair adds every
            // handler twice.
            buttonA.DemoButtonStateEcho += new DemoButtonStateChangedHandler(buttonB.OnDemoButtonStateEchoHandler);
            buttonB.DemoButtonStateEcho += new DemoButtonStateChangedHandler(buttonA.OnDemoButtonStateEchoHandler);
            buttonA.EnabledChanged += new System.EventHandler(buttonB.OnDemoButtonEnabledChangedEchoHandler);
            buttonB.EnabledChanged += new System.EventHandler(buttonA.OnDemoButtonEnabledChangedEchoHandler);
            buttonA.DemoButtonToggleEcho += new System.EventHandler(buttonB.OnDemoButtonToggleEchoHandler);
            buttonB.DemoButtonToggleEcho += new System.EventHandler(buttonA.OnDemoButtonToggleEchoHandler);
        }
        public static void DisableEchoButtonPair(DemoToggleButton buttonA, DemoToggleButton buttonB)
        {
            // Removing with new delegates works because delegates with the same target and method
            // compare equal; each call removes one subscription of each kind.
            buttonA.DemoButtonStateEcho -= new DemoButtonStateChangedHandler(buttonB.OnDemoButtonStateEchoHandler);
            buttonB.DemoButtonStateEcho -= new DemoButtonStateChangedHandler(buttonA.OnDemoButtonStateEchoHandler);
            buttonA.EnabledChanged -= new System.EventHandler(buttonB.OnDemoButtonEnabledChangedEchoHandler);
            buttonB.EnabledChanged -= new System.EventHandler(buttonA.OnDemoButtonEnabledChangedEchoHandler);
            buttonA.DemoButtonToggleEcho -= new System.EventHandler(buttonB.OnDemoButtonToggleEchoHandler);
            buttonB.DemoButtonToggleEcho -= new System.EventHandler(buttonA.OnDemoButtonToggleEchoHandler);

        }
    }    //***End class DemoToggleButton***//
}
