/*
 * Immutable data for a button state echo: the constructor stores the source item, the new
 * eButtonState and the EventArgs that caused the change, and read-only properties expose them.
 */
namespace LormeDor
{
    using System;

	public class DemoButtonStateEventArgs :  EventArgs
	{
        private  Object            buttonItem;
        /// <summary>
        /// TriggerEventArgs returns this as Object, so readers must cast it back to EventArgs.
        /// </summary>
        private  EventArgs         triggerEventArgs;
        private  eButtonState          buttonState;
        //
        public eButtonState ButtonState{get { return buttonState;} }
        //
        public Object      ButtonItem { get { return buttonItem;} }
        //
        public Object      TriggerEventArgs{ get { return triggerEventArgs;} }
        //
        public DemoButtonStateEventArgs(Object buttonItem, 
                                       eButtonState buttonState,
                                       EventArgs args)
        {
            this.buttonItem        = buttonItem;
            this.triggerEventArgs  = args;
            this.buttonState       = buttonState;
        }
	}
}
