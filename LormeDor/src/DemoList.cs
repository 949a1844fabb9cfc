/*
 * Shows a scrollable list of strings over a copy of the matching part of its parent's background
 * image, draws the selected line in green and reports selection through the DemoListStateEcho
 * event. SetFinalSize must run once the control has a parent with a background image: it scales
 * the control, builds the background bitmap and brushes and arms the autoscroll timer. Row
 * geometry comes later, when the first paint measures the first item and sets NumLines.
 * ScrollOffset, ItemHitTest and the scroll methods all divide Height by that value. Pressing or
 * dragging inside selects the row under the pointer, and dragging above or below the list lets the
 * timer scroll it.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;

namespace LormeDor
{
    /// <summary>
    /// Summary description for DemoList.
    /// </summary>
    public class DemoList : Control
    {
        /// <summary>
        /// Crop of the parent's background at this control's size, built by SetFinalSize and drawn
        /// first on every paint.
        /// </summary>
        protected Image backgroundImage = null;
        protected SolidBrush textBrush = null;
        protected SolidBrush selectedBrush = null;
        /// <summary>
        /// Parent size that the current Location, Size and Font were laid out for; SetFinalSize
        /// scales from it and then stores the parent's size.
        /// </summary>
        protected Size baseSize = new Size(800, 600);
        /// <summary>
        /// Number of rows that fit; stays 1 until OnPaint measures the first item, and every row
        /// height is the integer Height / NumLines.
        /// </summary>
        protected int NumLines = 1;
        /// <summary>
        /// Index of the highlighted item, or -1 for none.
        /// </summary>
        protected int Selected = -1;
        /// <summary>
        /// Y of the first row in pixels: 0 at the top, negative when scrolled, down to
        /// BottomOffset.
        /// </summary>
        protected int ScrollOffset = 0;
        /// <summary>
        /// ScrollOffset that puts the last item on the bottom row; 0 when the items do not fill
        /// the list.
        /// </summary>
        protected int BottomOffset
        {
            get
            {
                // With 10 items, 4 rows and Height 200 a row is 50 px, giving -(6 * 50) = -300;
                // with 3 items the product is +50, so the result is 0.
                return Math.Min(0, -((Items.Count - NumLines) * (Height / NumLines)));
            }
        }
        protected string fontName = "Arial";
        /// <summary>
        /// +1 while the pointer is above the list (the offset grows and earlier rows come into
        /// view), -1 while it is below, and 0 when not autoscrolling.
        /// </summary>
        protected int autoscrollDir = 0;
        protected System.Timers.Timer scrollTimer = new System.Timers.Timer();

        public event DemoListStateChangedHandler DemoListStateEcho;

        private List<string> Items = new List<string>();

        public DemoList()
        {
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.MouseDown += new MouseEventHandler(OnMouseDown);
            this.MouseUp += new MouseEventHandler(OnMouseUp);
            this.MouseMove += new MouseEventHandler(OnMouseMove);
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (backgroundImage != null)
                backgroundImage.Dispose();
            if (textBrush != null)
                textBrush.Dispose();
            if (selectedBrush != null)
                selectedBrush.Dispose();
            scrollTimer.Dispose();
            base.Dispose(disposing);
        }

        public virtual void SetFinalSize()
        {
            // Location, size and font are scaled by the parent's size over baseSize; width and
            // height are rounded down to a multiple of 4, and 0 becomes 2.
            if (Parent.Size != baseSize && Font.Size >= 0f) // We have been resized
            {
                Point oldLocation = this.Location;
                Size oldSize = this.Size;

                Location = new Point(oldLocation.X * Parent.Size.Width / baseSize.Width,
                    oldLocation.Y * Parent.Size.Height / baseSize.Height);
                // Example: width 203 with the parent grown from 800 to 1024 wide gives 203 * 1024
                // / 800 = 259, minus 259 % 4 = 3, giving 256.
                int newWidth = oldSize.Width * Parent.Size.Width / baseSize.Width;
                if (newWidth % 4 > 0)
                    newWidth -= newWidth % 4;
                if (newWidth == 0)
                    newWidth = 2;
                int newHeight = oldSize.Height * Parent.Size.Height / baseSize.Height;
                if (newHeight % 4 > 0)
                    newHeight -= newHeight % 4;
                if (newHeight == 0)
                    newHeight = 2;
                Size = new Size(newWidth, newHeight);
                float newFontSize = Font.Size * Parent.Size.Height / baseSize.Height;
                if (newFontSize < 1)
                    newFontSize = 1;
                Font = new Font(fontName, newFontSize, Font.Style, Font.Unit);
                baseSize = Parent.Size;
            }

            backgroundImage = new Bitmap(Size.Width, Size.Height);

            if (backgroundImage != null)
            {
                Graphics g = Graphics.FromImage(backgroundImage);
                // Get correct portion of background image based on our location and size                    
                Size computedRes = Parent.BackgroundImage.Size;
                // The crop maps the control's bounds from parent coordinates to image pixels: with
                // an 800x600 parent and a 1600x1200 image, bounds (100, 50, 200, 100) read (200,
                // 100, 400, 200). Parent.BackgroundImage is used unchecked, so it must be set
                // before this call.
                Point cropLocation = new Point(Location.X * computedRes.Width / Parent.Size.Width, Location.Y * computedRes.Height / Parent.Size.Height);
                Size cropSize = new Size(Size.Width * computedRes.Width / Parent.Size.Width, Size.Height * computedRes.Height / Parent.Size.Height);
                g.DrawImage(Parent.BackgroundImage, new Rectangle(new Point(0, 0), backgroundImage.Size), new Rectangle(cropLocation, cropSize), GraphicsUnit.Pixel);
                
				g.Save();
				// Find font size that fits twenty characters across the width
				SizeF testSize = g.MeasureString("12345678901234567890", Font);
				// Font size is taken as proportional to measured width: Width 200 and a 10-unit
				// font whose test string measures 100 px give 20.
				float newSize = (Width * Font.Size) / testSize.Width;
				Font = new Font( fontName, newSize, Font.Style, GraphicsUnit.Pixel );

                g.Dispose();
            }

            // OnPaint draws every item with these brushes, so SetFinalSize must run before the
            // list paints any item.
            textBrush = new SolidBrush(ForeColor);
            selectedBrush = new SolidBrush(Color.Green);

            scrollTimer.Interval = 50;
            // Ticks run on the UI thread, where the list scrolls, repaints and raises its event.
            scrollTimer.SynchronizingObject = this;
            scrollTimer.Elapsed += new ElapsedEventHandler(ScrollTimer_Elapsed);

            // Stored last, so a later call rescales only if the parent has changed size since.
            baseSize = Parent.Size;
        }

        /// <summary>
        /// FontName
        /// </summary>		
        [Description("Set the font face (name) for this control")]
        public string FontName
        {
            set
            {
                fontName = value;
                // The font becomes as tall in pixels as the control; OnPaint shrinks it when the
                // first item is wider than the control or while NumLines is still 1.
                if (Height > 0)
                    Font = new Font(fontName, this.Height, Font.Style, GraphicsUnit.Pixel);
            }
            get
            {
                return fontName;
            }
        }

        public void AddItem(string item)
        {
            Items.Add(item);
            // Each addition jumps to the end and selects the new item, which raises
            // DemoListStateEcho.
            ScrollToBottom();
        }

        public void RemoveItem( int index )
        {
            // Out-of-range indexes are ignored, with no event and no repaint.
            if (index < 0)
                return;
            if (!(index < Items.Count))  // index never less than 0!
                return;
            Items.RemoveAt(index);
            // The selection stays on its item when a line before it goes, and is clamped to the
            // last remaining item. The event fires and the control repaints in every branch,
            // through ScrollToBottom in the middle one.
            if (index < Selected)
                Selected--;
            if (Items.Count == 0 )
            {
                Selected = -1;
                if (DemoListStateEcho != null)
                    DemoListStateEcho.Invoke(this, new DemoListStateEventArgs(this, Selected, EventArgs.Empty));
            }
            else if (!(Selected < Items.Count))
            {
                // Example: with four items and item 3 selected, removing item 3 leaves three; 3 is
                // not below 3, so the selection moves to item 2 and the list scrolls to the
                // bottom.
                Selected = Items.Count-1;
                ScrollToBottom();
            }
            else if (DemoListStateEcho != null)
                DemoListStateEcho.Invoke(this, new DemoListStateEventArgs(this, Selected, EventArgs.Empty));
            this.Invalidate();
        }

        public void ChangeItem(int index, string item)
        {
            // An index outside the list throws from the List indexer before anything changes.
            Items[index] = item;
            // A row is off screen when its top is above 0 or its bottom is past Height. With 50 px
            // rows, Height 200 and ScrollOffset -100, index 1 has its top at -50 and index 6 its
            // bottom at 250, so both are scrolled to; index 5 ends at exactly 200 and is only
            // repainted.
            if (ScrollOffset + index * (Height / NumLines) < 0)
                ScrollToItem(index);
            else if (ScrollOffset + (index + 1) * (Height / NumLines) > Height)
                ScrollToItem(index);
            else
                Invalidate();
        }

        public void ClearItems()
        {
            Items.Clear();
            // Resets the offset so rows added later start at the top.
            ScrollToTop();
            Selected = -1;
            if (DemoListStateEcho != null)
                DemoListStateEcho.Invoke(this, new DemoListStateEventArgs(this, Selected, EventArgs.Empty));
            this.Invalidate();
        }

        public void ScrollToTop()
        {
            // Jumping to the top also selects the first item, or none on an empty list, and raises
            // the event even if nothing changed.
            ScrollOffset = 0;
            if (Items.Count > 0)
                Selected = 0;
            else
                Selected = -1;
            if (DemoListStateEcho != null)
                DemoListStateEcho.Invoke(this, new DemoListStateEventArgs(this, Selected, EventArgs.Empty));
            Invalidate();
        }

        public void ScrollToBottom()
        {
            // Jumping to the bottom also selects the last item, or none on an empty list, and
            // raises the event even if nothing changed.
            ScrollOffset = BottomOffset;
            if (Items.Count > 0)
                Selected = Items.Count - 1;
            else
                Selected = -1;
            if (DemoListStateEcho != null)
                DemoListStateEcho.Invoke(this, new DemoListStateEventArgs(this, Selected, EventArgs.Empty));
            Invalidate();
        }

        public void ScrollToItem(int index)
        {
            // Centres the item on row NumLines / 2. Items in the first half-screen go to the top
            // and items in the last half-screen go to the bottom; those branches also move the
            // selection to the first or last item, while the middle branch only scrolls.
            if (index <= NumLines / 2)
                ScrollToTop();
            else if (index > Items.Count - NumLines / 2)
                ScrollToBottom();
            else
            {
                // With 4 rows of 50 px and 10 items, index 5 gives -((5 - 2) * 50) = -150, which
                // puts item 5 at y 100, the third row.
                ScrollOffset = -((index - NumLines / 2) * (Height / NumLines));
                Invalidate();
            }
        }

        public void SetSelection(int index)
        {
            // Only the upper bound is clamped: -1 from ItemHitTest passes through and clears the
            // selection, and on an empty list any non-negative index becomes -1.
            if (index >= Items.Count)
                index = Items.Count - 1;
            // The event and repaint happen only on a real change, so dragging within one row
            // reports it once.
            if ((Selected != index))
            {
                Selected = index;
                if (DemoListStateEcho != null)
                    DemoListStateEcho.Invoke(this, new DemoListStateEventArgs(this, Selected, EventArgs.Empty));
                Invalidate();
            }
        }

        public int GetSelection()
        {
            return Selected;
        }

        protected virtual void OnPaint(object sender, PaintEventArgs e)
        {
            if (backgroundImage != null)
            {
                e.Graphics.DrawImage(backgroundImage, 0, 0, Size.Width, Size.Height);
            }

            // An empty list shows only its background, and NumLines keeps its last value.
            if (Items.Count < 1)
                return;

            SizeF lineSize = e.Graphics.MeasureString(Items[0], Font);
            // The first item sets the scale for every line. If it is wider than the control, or
            // NumLines is still 1, the font is resized so that item spans the width, and NumLines
            // becomes how many of its lines fit.
            if (((int)lineSize.Width > Width) || (NumLines == 1))
            {
                float newSize = (Width * Font.Size) / lineSize.Width;
                Font = new Font(fontName, newSize, Font.Style, GraphicsUnit.Pixel);
                lineSize = e.Graphics.MeasureString(Items[0], Font);
                NumLines = (int)(Height / lineSize.Height);
                // Items added before NumLines was known scrolled by a row the height of the list.
                ScrollOffset = Math.Max(ScrollOffset, BottomOffset);
            }

            // Rows start at ScrollOffset and step by the integer row height; rows outside the
            // control are still drawn and cut off by the clip.
            RectangleF textRectangle = new RectangleF(0, ScrollOffset, Width, Height / NumLines);

            int index = 0;
            foreach (string text in Items)
            {
                // The post-increment compares this item's own index before moving on to the next.
                if (index++ == Selected)
                    e.Graphics.DrawString(text, Font, selectedBrush,textRectangle);
                else
                    e.Graphics.DrawString(text, Font, textBrush,textRectangle);
                textRectangle.Location = new PointF(textRectangle.Location.X, textRectangle.Location.Y + Height/NumLines);
            }
        }

        protected virtual void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Capture keeps MouseMove and MouseUp arriving while the pointer is outside the
            // control, and autoscroll depends on that.
            Capture = true;
            // Pressing on blank space below the last item clears the selection (-1).
            SetSelection(ItemHitTest(e.Y));
        }

        protected virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A running autoscroll keeps its direction until the pointer comes back inside.
                // There the timer stops and the row under the pointer is selected again.
                if (e.Y < 0) // scroll toward top
                {
                    if (autoscrollDir == 0)
                    {
                        autoscrollDir = 1;
                        scrollTimer.Enabled = true;
                    }
                }
                else if (e.Y > Height)
                {
                    if (autoscrollDir == 0)
                    {
                        autoscrollDir = -1;
                        scrollTimer.Enabled = true;
                    }
                }
                else
                {
                    if (autoscrollDir != 0)
                    {
                        autoscrollDir = 0;
                        scrollTimer.Enabled = false;
                    }
                    SetSelection(ItemHitTest(e.Y));
                }
            }
        }

        protected virtual void OnMouseUp(object sender, MouseEventArgs e)
        {
            Capture = false;
            // Releasing the button stops autoscroll; the selection stays where it was.
            if (autoscrollDir != 0)
            {
                autoscrollDir = 0;
                scrollTimer.Enabled = false;
            }
        }

        protected virtual int ItemHitTest(int y)
        {
            // Example: y 120 with ScrollOffset -150 and 50 px rows gives (120 + 150) / 50 = 5.
            int evaluatedIndex = (y - ScrollOffset) / (Height / NumLines);

            if (evaluatedIndex < 0) // can't hit anything.
                return -1;
            if (evaluatedIndex > Items.Count - 1) // hit blank area at bottom, don't allow selection
                return -1;
            return evaluatedIndex;
        }

        protected void ScrollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Each tick moves 10 px. Past either limit the list snaps to that end through
            // ScrollToTop or ScrollToBottom and the timer stops; a list that is not full has
            // both limits at 0.
            int newScrollOffset = ScrollOffset + autoscrollDir * 10;
            // Reaching an end selects the first or last item and raises the event. Example:
            // scrolling up from -20, the ticks give -10 and then 0; the next value, 10, snaps to
            // the top.
            if (newScrollOffset < BottomOffset)
            {
                ScrollToBottom();
                autoscrollDir = 0;
                scrollTimer.Enabled = false;
            }
            else if (newScrollOffset > 0)
            {
                ScrollToTop();
                autoscrollDir = 0;
                scrollTimer.Enabled = false;
            }
            else
            {
                ScrollOffset = newScrollOffset;
                Invalidate();
            }
        }


    }
}
