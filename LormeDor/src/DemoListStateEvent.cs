/*
 * Event data for DemoListStateEcho, holding the reporting control, the selection index (-1 for
 * none) and the arguments of the triggering event.
 */
using System;

namespace LormeDor
{
	/// <summary>
	/// Summary description for DemoListStateEventArgs.
	/// </summary>
	public class DemoListStateEventArgs : EventArgs
	{
		private Object listItem;
		private EventArgs triggerEventArgs;
        /// <summary>
        /// DemoList reports its Selected value here.
        /// </summary>
        private int currSelection;

        public int SelectedItem
        {
            get
            {
                return currSelection;
            }
        }

		public Object TriggerEventArgs
		{
			get
			{
				return triggerEventArgs;
			}
		}

        public DemoListStateEventArgs(Object listItem, int currSelection, EventArgs args)
		{
			this.listItem = listItem;
			this.triggerEventArgs = args;
            this.currSelection = currSelection;
		}
	}
}
