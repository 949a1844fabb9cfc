namespace LormeDor
{
    using System;
    using System.Drawing;
    using System.Timers;
    using System.Windows.Forms;

    /// Onscreen-Touch Screen Button
    ///
    /// inherits from DemoButtonBase
    ///
    /// DemoButton
    ///
    /// A concrete extension of DemoButtonBase, which defines the basic button behavior,
    /// such as going from pressed to released by the user, setting normal state and returning
    /// the button appearance to the appropriate state.  This implementation also "remembers" the
    /// button state for enabled and disabled, taking charge of whether a user press (mouse event)
    /// changes the status of the button.  A press that lasts longer than half a second
    /// changes the button state to Held.  The DemoControlLib includes a DemoToggleButton for
    /// toggle switches.
    ///
    /// The DemoButtonBase button state echoing is implemented using an Event delegate of type
    /// DemoButtonStateChangedHandler.  Clients register a callback of type
    /// DemoButtonStateChangedHandler, and then each time the button state echo Event is
    /// broadcast, the client receives notice.  The Handler callback follows the standard
    /// Object, EventArgs format defined by the .NET framework.
    public class DemoButton : DemoButtonBase
    {
        protected System.Timers.Timer    heldTimer = new System.Timers.Timer();
        protected bool                   showCursor = true;
        
        public DemoButton()
        {
            heldTimer.Interval = 500;
            // The hold fires on the UI thread, like the other state changes.
            heldTimer.SynchronizingObject = this;
            heldTimer.Elapsed += new ElapsedEventHandler(HeldTimer_Elapsed);
        }
        public void ShowCursor( bool show )
        {
            showCursor = show;
        }
        
        protected void HeldTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            heldTimer.Enabled = false;
            buttonState = eButtonState.Held;            
            NotifyButtonStateEcho(this,eButtonState.Held);                   
        }
        protected override void OnClick(EventArgs e)
        {
            if( ClickRegionEnabled && !IsPointInClickRegion(
                                        this.PointToClient(System.Windows.Forms.Cursor.Position)) ) return;
            base.OnClick(e);
        }
        protected override void OnMouseLeave(object sender, EventArgs e)
        {
            if (this.Enabled)
            {
                if (buttonState != eButtonState.Normal)
                {
                    if (normalImageSet) Image = normalImage;
                    buttonState = eButtonState.Normal;
                    heldTimer.Enabled = false;

                    if( showCursor ) this.Cursor = System.Windows.Forms.Cursors.Default;
                    this.Invalidate();
                 
                    NotifyButtonStateEcho(sender,eButtonState.Normal);
                }
            }
            else
            {
                if (buttonState != eButtonState.Disabled)
                {
                    if (disabledImageSet) Image = disabledImage;
                    buttonState = eButtonState.Disabled;
                    this.Invalidate();
                }
            }
        }
        protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.Enabled)
            {
                if( IsPointInClickRegion( new Point( e.X, e.Y) ) )
                {
                    if(buttonState != eButtonState.Pressed && buttonState != eButtonState.Held )
                    {

                        if( pressedImageSet ) Image = pressedImage;
                        buttonState = eButtonState.Pressed;
                        this.Invalidate();
                    
                        NotifyButtonStateEcho(sender,eButtonState.Pressed);
                        
                        heldTimer.Enabled = true;
                    }
                }
                else
                { 
                    if( showCursor ) this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            if(! this.Enabled )
            {
                if( showCursor ) this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
        protected override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
               if (this.Enabled)
                {
                    if ( buttonState != eButtonState.Normal)
                    {
                        if (normalImageSet) Image = normalImage;
                        buttonState = eButtonState.Normal;
                        this.Invalidate();
                        heldTimer.Enabled = false;
                    }

                }
                NotifyButtonStateEcho(sender, eButtonState.Normal); 
        }
        protected override void OnMouseEnter(object sender, EventArgs e)
        {
            if (this.Enabled)
            {
                if( IsPointInClickRegion(
                        this.PointToClient(System.Windows.Forms.Cursor.Position)) )
                {
                    if(buttonState != eButtonState.Over)
                    {
                        if (overImageSet) Image = overImage;
                        buttonState = eButtonState.Over;
                        this.Invalidate();

                        if( showCursor ) this.Cursor = System.Windows.Forms.Cursors.Hand;

                        NotifyButtonStateEcho(sender,eButtonState.Over);
                    }
                }
                else
                {
                    if( showCursor ) this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            if(! this.Enabled )
            {
                if( showCursor ) this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
        protected override void OnEnabledChanged(object sender, EventArgs e)
        {
            if (!this.Enabled)
            {
                heldTimer.Enabled = false;
                if (buttonState != eButtonState.Disabled)
                {
                    if (disabledImageSet) Image = disabledImage;
                    buttonState = eButtonState.Disabled;
                    this.Invalidate();
                }
            }
            else
            {
                if (buttonState != eButtonState.Normal)
                {
                    if (normalImageSet) Image = normalImage;
                    buttonState = eButtonState.Normal;
                    this.Invalidate();
                }
            }
        }    
    
    } //***End class DemoButton***//
}
