/*
 * Drives the LormeDor controls on borderless forms that have an 800x600 background image. It
 * checks their states, images, painted colours, bounds, list scrolling and animation timing. Make
 * builds a form holding the given controls, and Show also parks the cursor and shows the form. The
 * tests then send mouse input, run the message loop through Ui.Pump or Application.DoEvents, and
 * assert. Expected bounds are the design bounds times the ratio of form size to 800x600, for
 * example 1.28 for 1024x768. Private fields such as NumLines, ScrollOffset and timerMode are read
 * by name, so renaming them breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LormeDor;
using Xunit;

namespace Tests
{
    // The controls of LormeDor on a shown form, laid out for 800x600 as the programs do.
    public class LibraryTests
    {
        /// <summary>
        /// Builds the form without showing it, so a caller can hook Load first, as the pre-filled
        /// list test does; most tests go through Show instead.
        /// </summary>
        static Form Make(int width, int height, params Control[] controls)
        {
            Form form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            // Manual placement puts the form at its Location, (0,0) by default, rather than at a
            // position Windows chooses.
            form.StartPosition = FormStartPosition.Manual;
            form.Size = new Size(width, height);
            form.BackgroundImage = Img(Color.Navy, 800, 600);
            form.Controls.AddRange(controls);
            return form;
        }

        static Form Show(int width, int height, params Control[] controls)
        {
            Form form = Make(width, height, controls);
            // Moves the real pointer to (1023, 767) before showing. That point is below every
            // control these tests place, even after 1.28 scaling, so no control starts out under
            // the pointer.
            Cursor.Position = new Point(1023, 767);
            form.Show();
            Ui.Pump(100);
            return form;
        }

        /// <summary>
        /// Each call returns a new solid bitmap, 8x8 unless sizes are given; tests tell a control's
        /// current image apart with Assert.Same, so every state gets its own object.
        /// </summary>
        static Bitmap Img(Color color, int width = 8, int height = 8)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }

        static int AnimX(DemoAnimStack anim)
        {
            Point p = anim.AnimImagePosition;
            return p.X;
        }

        /// <summary>
        /// Measures the control's current Text in its current Font on the control's own Graphics;
        /// the fitting tests accept up to 10% over the width, e.g. under 220 pixels for a 200-wide
        /// label.
        /// </summary>
        static float TextWidth(Control c)
        {
            using (Graphics g = c.CreateGraphics())
                return g.MeasureString(c.Text, c.Font).Width;
        }

        /// <summary>
        /// Renders the control through DrawToBitmap and scans the shot column by column for a pixel
        /// whose ARGB equals the colour, returning on the first hit. A colour that never appears
        /// costs Width x Height GetPixel calls, 20,000 for a 200x100 button.
        /// </summary>
        static bool Shows(Control c, Color color)
        {
            using (Bitmap shot = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(shot, new Rectangle(Point.Empty, c.Size));
                for (int x = 0; x < c.Width; x++)
                    for (int y = 0; y < c.Height; y++)
                        if (shot.GetPixel(x, y).ToArgb() == color.ToArgb())
                            return true;
            }
            return false;
        }

        /// <summary>
        /// Each state image has its own colour: white normal, yellow over, green pressed, gray
        /// disabled.
        /// </summary>
        static DemoButton Button(int x, int y, int w, int h)
        {
            DemoButton b = new DemoButton();
            b.Bounds = new Rectangle(x, y, w, h);
            b.NormalImage = Img(Color.White);
            b.OverImage = Img(Color.Yellow);
            b.PressedImage = Img(Color.Green);
            b.DisabledImage = Img(Color.Gray);
            return b;
        }

        /// <summary>
        /// Looks up the list named "list" and calls SetFinalSize before the first item. It then
        /// adds numbered lines such as "Line  3  Coffee  1.50", where {0,2} pads the index to two
        /// characters. Ui.Pump(100) follows only the first item; the rest get Ui.Pump(0).
        /// </summary>
        static DemoList List(Form form, int items)
        {
            DemoList list = Ui.Find<DemoList>(form, "list");
            list.SetFinalSize();
            for (int i = 0; i < items; i++)
            {
                list.AddItem(string.Format("Line {0,2}  Coffee  1.50", i));
                Ui.Pump(i == 0 ? 100 : 0);
            }
            return list;
        }

        /// <summary>
        /// On an 800x600 form the list keeps its 200x200 bounds at (100,100), so the row arithmetic
        /// in the list tests starts from those numbers.
        /// </summary>
        static Form ListForm()
        {
            DemoList list = new DemoList();
            list.Name = "list";
            list.Bounds = new Rectangle(100, 100, 200, 200);
            return Show(800, 600, list);
        }

        // DemoButton
        [Fact]
        public void ButtonHeldAfterHalfSecondThenNormalOnRelease()
        {
            DemoButton button = Button(100, 100, 200, 100);
            using (Show(800, 600, button))
            {
                // seen is filled under a lock in case echoes arrive on another thread; the thread
                // check below requires the Held echo, at least, on the test's own thread.
                List<eButtonState> seen = new List<eButtonState>();
                int heldThread = 0;
                button.DemoButtonStateEcho += (s, e) => { lock (seen) seen.Add(e.ButtonState); };
                button.DemoButtonStateEcho += (s, e) => { if (e.ButtonState == eButtonState.Held) heldThread = Thread.CurrentThread.ManagedThreadId; };
                // The press swaps in PressedImage at once; Held only comes after Ui.Pump(800),
                // past the half second the test name gives.
                Ui.Down(button, 50, 50);
                Assert.Equal(eButtonState.Pressed, button.ButtonState);
                Assert.Same(button.PressedImage, button.Image);
                Ui.Pump(800);
                Assert.Equal(eButtonState.Held, button.ButtonState);
                // Held must be raised on the thread that runs the form, not from a background
                // callback.
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, heldThread);
                Ui.Up(button, 50, 50);
                // Exactly these three echoes, in this order; a repeated Held or any state between
                // them fails the test.
                Assert.Equal(new[] { eButtonState.Pressed, eButtonState.Held, eButtonState.Normal }, seen.ToArray());
                Assert.Same(button.NormalImage, button.Image);
            }
        }

        [Fact]
        public void ButtonOverDisabledAndBackToNormal()
        {
            DemoButton button = Button(100, 100, 200, 100);
            button.Text = "HH";
            button.OverColor = Color.Magenta;
            using (Show(800, 600, button))
            {
                button.SetFinalSize();
                // No magenta pixel may show before the enter, and one must show after it, so
                // OverColor is painted only in the Over state.
                Assert.False(Shows(button, Color.Magenta));
                Ui.Raise(button, "OnMouseEnter", EventArgs.Empty);
                Assert.Equal(eButtonState.Over, button.ButtonState);
                Assert.Same(button.OverImage, button.Image);
                Assert.True(Shows(button, Color.Magenta));
                Ui.Raise(button, "OnMouseLeave", EventArgs.Empty);
                Assert.Same(button.NormalImage, button.Image);
                // Setting Enabled alone must switch state, image and the painted colour;
                // DisabledColor is the button's default, since the test never sets it.
                button.Enabled = false;
                Assert.Equal(eButtonState.Disabled, button.ButtonState);
                Assert.Same(button.DisabledImage, button.Image);
                Assert.True(Shows(button, button.DisabledColor));
                // A press while disabled is ignored and the state stays Disabled; re-enabling
                // returns to NormalImage, not to a state left from that press.
                Ui.Down(button, 50, 50);
                Assert.Equal(eButtonState.Disabled, button.ButtonState);
                button.Enabled = true;
                Assert.Same(button.NormalImage, button.Image);
            }
        }

        [Fact]
        public void ButtonClickRegionLimitsPressAndClick()
        {
            DemoButton button = Button(100, 100, 100, 100);
            using (Show(800, 600, button))
            {
                // The region is given by the centre (50,50) and 40. The corner point (5,5), about
                // 64 pixels from that centre, must fall outside it, and the centre must fall
                // inside it.
                button.SetClickRegion(new Point(50, 50), 40);
                int clicks = 0;
                Ui.Down(button, 5, 5);
                Assert.Equal(eButtonState.Normal, button.ButtonState);
                Ui.Up(button, 5, 5);
                Ui.Down(button, 50, 50);
                Assert.Equal(eButtonState.Pressed, button.ButtonState);
                Ui.Up(button, 50, 50);
                // The handler is added after the mouse presses, so clicks counts only the two
                // PerformClick calls.
                button.Click += delegate { clicks++; };
                // PerformClick carries no position, so the real cursor is moved to the screen
                // point of (5,5) or (50,50). Only the click with the cursor inside the region
                // counts, which ties the click check to Cursor.Position.
                Cursor.Position = button.PointToScreen(new Point(5, 5));
                button.PerformClick();
                Assert.Equal(0, clicks);
                Cursor.Position = button.PointToScreen(new Point(50, 50));
                button.PerformClick();
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void ButtonSetFinalSizeScalesOnceAndFitsText()
        {
            DemoButton button = Button(100, 50, 200, 100);
            button.Text = "A label far too long for this button";
            using (Show(1024, 768, button))
            {
                // On 1024x768 the factor is 1.28 both ways, so (100,50,200,100) becomes
                // (128,64,256,128). The long label must also shrink until it measures under 1.1
                // times the new width, 281.6 pixels.
                button.SetFinalSize();
                Assert.Equal(new Rectangle(128, 64, 256, 128), button.Bounds);
                Assert.True(TextWidth(button) < button.Width * 1.1);
                // A second call must leave the bounds alone; scaling again would multiply them by
                // 1.28 a second time.
                button.SetFinalSize();
                Assert.Equal(new Rectangle(128, 64, 256, 128), button.Bounds);
            }
        }

        [Fact]
        public void ButtonEchoPairFollowsPartnerUntilDisabled()
        {
            DemoButton a = Button(100, 100, 100, 100), b = Button(300, 100, 100, 100);
            using (Show(800, 600, a, b))
            {
                // The link works both ways: disabling a disables b and shows b's DisabledImage,
                // and enabling b enables a again.
                DemoButtonBase.EnableEchoButtonPair(a, b);
                a.Enabled = false;
                Assert.False(b.Enabled);
                Assert.Same(b.DisabledImage, b.Image);
                b.Enabled = true;
                Assert.True(a.Enabled);
                List<object> seen = new List<object>();
                a.DemoButtonStateEcho += (s, e) => { lock (seen) seen.Add(e.ButtonItem + " " + e.ButtonState); };
                // A press on a mirrors Pressed onto b. After the hold a is Held, b keeps its
                // PressedImage, and a's echo names itself, so the ButtonItem-and-state string
                // equals a + " Held".
                Ui.Down(a, 50, 50);
                Assert.Equal(eButtonState.Pressed, b.ButtonState);
                Ui.Pump(800);
                Assert.Equal(eButtonState.Held, a.ButtonState);
                Assert.Same(b.PressedImage, b.Image);
                Assert.Contains(a + " " + eButtonState.Held, seen);
                Ui.Up(a, 50, 50);
                Assert.Equal(eButtonState.Normal, b.ButtonState);
                // After unlinking, disabling a must leave b enabled.
                DemoButtonBase.DisableEchoButtonPair(a, b);
                a.Enabled = false;
                Assert.True(b.Enabled);
            }
        }

        // DemoToggleButton
        [Fact]
        public void ToggleReleaseTogglesAndPairFollows()
        {
            DemoToggleButton a = new DemoToggleButton(), b = new DemoToggleButton();
            a.Bounds = new Rectangle(100, 100, 100, 100);
            b.Bounds = new Rectangle(300, 100, 100, 100);
            // Only NormalImage and PressedImage are set, which is all the tap and pair steps below
            // use.
            foreach (DemoToggleButton t in new[] { a, b })
            {
                t.NormalImage = Img(Color.White);
                t.PressedImage = Img(Color.Green);
            }
            using (Show(800, 600, a, b))
            {
                // Each tap of a flips Active on both buttons, with b showing Pressed while active
                // and Normal while not; Toggled fires on a for each flip, two in all.
                DemoToggleButton.EnableEchoButtonPair(a, b);
                int toggled = 0;
                a.Toggled += delegate { toggled++; };
                Ui.Tap(a);
                Assert.True(a.Active);
                Assert.True(b.Active);
                Assert.Equal(eButtonState.Pressed, b.ButtonState);
                Ui.Tap(a);
                Assert.False(a.Active);
                Assert.False(b.Active);
                Assert.Equal(eButtonState.Normal, b.ButtonState);
                Assert.Equal(2, toggled);
            }
        }

        [Fact]
        public void ToggleOutsideRegionOrDisabledOrWithoutImage()
        {
            DemoToggleButton toggle = new DemoToggleButton();
            toggle.Bounds = new Rectangle(100, 100, 100, 100);
            using (Show(800, 600, toggle))
            {
                // With no PressedImage a press fails: the test expects an ArgumentException
                // wrapped in a TargetInvocationException, while setting PressedImage to null
                // throws the ArgumentException directly.
                Exception e = Assert.Throws<TargetInvocationException>(() => Ui.Down(toggle, 50, 50));
                Assert.IsType<ArgumentException>(e.InnerException);
                Assert.Throws<ArgumentException>(() => toggle.PressedImage = null);
                toggle.PressedImage = Img(Color.Green);
                // The release at (80,80) lies outside the region set by 10,10,20,20, so Active
                // stays false.
                toggle.SetClickRegion(10, 10, 20, 20);
                Ui.Up(toggle, 80, 80);
                Assert.False(toggle.Active);
                int toggled = 0;
                toggle.Toggled += delegate { toggled++; };
                // Setting Active on a disabled toggle must raise no Toggled; whether Active itself
                // changed is not checked.
                toggle.Enabled = false;
                toggle.Active = true;
                Assert.Equal(0, toggled);
            }
        }

        // DemoText
        [Fact]
        public void TextScalesWithParentAndShrinksToWidth()
        {
            DemoText text = new DemoText();
            text.TextHeight = 0.75;
            text.Bounds = new Rectangle(100, 50, 200, 40);
            text.Text = "A line much too long for the label";
            using (Form form = Show(800, 600, text))
            {
                // On 800x600 the bounds stay, and the long text must push the font below size 30
                // until it measures under 220 pixels.
                Assert.Equal(new Rectangle(100, 50, 200, 40), text.Bounds);
                Assert.True(TextWidth(text) < text.Width * 1.1);
                float first = text.Font.Size;
                Assert.True(first < 30);
                // After the form grows to 1024x768 and the label refreshes, position and width
                // scale by 1.28, to (128,64) and 256, and the height becomes 48. The font must
                // grow and still fit.
                form.Size = new Size(1024, 768);
                text.Refresh();
                Assert.Equal(new Rectangle(128, 64, 256, 48), text.Bounds);
                Assert.True(text.Font.Size > first);
                Assert.True(TextWidth(text) < text.Width * 1.1);
            }
        }

        [Fact]
        public void TextMultiLineShrinksUntilAllFits()
        {
            DemoText text = new DemoText();
            text.Bounds = new Rectangle(100, 100, 200, 80);
            text.MultiLine = true;
            text.Text = "Several words that need more than two lines of this label";
            using (Show(800, 600, text))
            {
                // The font must shrink below 60 until the whole text wraps into a 200x60 box,
                // which is 20 pixels shorter than the control. MeasureString there must fit every
                // character, on more than one line.
                Assert.True(text.Font.Size < 60);
                using (Graphics g = text.CreateGraphics())
                {
                    int fitted, lines;
                    g.MeasureString(text.Text, text.Font, new SizeF(200, 60), new StringFormat(), out fitted, out lines);
                    Assert.Equal(text.Text.Length, fitted);
                    Assert.True(lines > 1);
                }
            }
        }

        // DemoPicture
        [Fact]
        public void PictureScalesWithParent()
        {
            DemoPicture picture = new DemoPicture();
            picture.Bounds = new Rectangle(100, 100, 200, 100);
            picture.BackgroundImage = Img(Color.Red);
            picture.BackgroundImageLayout = ImageLayout.Stretch;
            // 1024x768 scales (100,100,200,100) by 1.28 to (128,128,256,128).
            using (Show(1024, 768, picture))
                Assert.Equal(new Rectangle(128, 128, 256, 128), picture.Bounds);
        }

        [Fact]
        public void PictureLockedAspectKeepsItsAnchoredEdges()
        {
            AnchorStyles[] anchors = { AnchorStyles.None, AnchorStyles.Top | AnchorStyles.Left, AnchorStyles.Right, AnchorStyles.Bottom | AnchorStyles.Right, AnchorStyles.Bottom };
            // 1024x600: the width grows by 1.28, the height keeps; a 200x100 picture at (600,400) becomes 256x128.
            int[] y = { 386, 400, 386, 372, 372 };
            // The locked height follows the width from 100 to 128, and the 28 extra pixels go by
            // anchor. None or Right alone centres the picture (400 - 14 = 386). Top|Left keeps the
            // top at 400. Bottom and Bottom|Right keep the bottom at 500 (500 - 128 = 372). X is
            // 600 x 1.28 = 768 in all five.
            for (int i = 0; i < anchors.Length; i++)
            {
                DemoPicture picture = new DemoPicture();
                picture.Bounds = new Rectangle(600, 400, 200, 100);
                picture.LockAspectRatio = true;
                picture.Anchor = anchors[i];
                using (Show(1024, 600, picture))
                    Assert.Equal(new Rectangle(768, y[i], 256, 128), picture.Bounds);
            }
        }

        // DemoList
        [Fact]
        public void ListAddSelectsNewItemAndRemoveClampsSelection()
        {
            using (Form form = ListForm())
            {
                DemoList list = List(form, 0);
                List<int> seen = new List<int>();
                // Each AddItem selects the new line and echoes its index, giving 0, 1, 2.
                list.DemoListStateEcho += (s, e) => seen.Add(e.SelectedItem);
                list.AddItem("First line");
                list.AddItem("Second line");
                list.AddItem("Third line");
                Ui.Pump(100);
                Assert.Equal(new[] { 0, 1, 2 }, seen.ToArray());
                list.RemoveItem(2);
                Assert.Equal(1, list.GetSelection());
                list.RemoveItem(0);
                Assert.Equal(0, list.GetSelection());
                // A removed line is repainted away when the selection stays and when the list empties.
                int painted = 0;
                list.Invalidated += delegate { painted++; };
                list.AddItem("Fourth line");
                list.SetSelection(0);
                painted = 0;
                list.RemoveItem(1);
                Assert.Equal(0, list.GetSelection());
                Assert.True(painted > 0);
                painted = 0;
                list.RemoveItem(0);
                // Removing the only line leaves -1, no selection.
                Assert.Equal(-1, list.GetSelection());
                Assert.True(painted > 0);
                list.AddItem("Fifth line");
                list.AddItem("Sixth line");
                list.AddItem("Seventh line");
                // Selecting 1 and removing 0 keeps the selected text, now at index 0.
                list.SetSelection(1);
                list.RemoveItem(0);
                Assert.Equal(0, list.GetSelection());
                // ClearItems leaves -1 and echoes -1 as the last state.
                list.ClearItems();
                Assert.Equal(-1, list.GetSelection());
                Assert.Equal(-1, seen[seen.Count - 1]);
            }
        }

        [Fact]
        public void ListTapSelectsRowAndBlankBelowSelectsNothing()
        {
            using (Form form = ListForm())
            {
                DemoList list = List(form, 2);
                // Row height is the list height divided by NumLines. For instance, 200 pixels and
                // 8 lines give 25, so the taps land at y 12 and 62, the middles of rows 0 and 2.
                // With two items row 2 is blank, and tapping it clears the selection to -1.
                int row = list.Height / Ui.Field<int>(list, "NumLines");
                Ui.Down(list, 5, row / 2);
                Ui.Up(list, 5, row / 2);
                Assert.Equal(0, list.GetSelection());
                Ui.Down(list, 5, row * 2 + row / 2);
                Ui.Up(list, 5, row * 2 + row / 2);
                Assert.Equal(-1, list.GetSelection());
            }
        }

        [Fact]
        public void ListScrollsToTopBottomAndItem()
        {
            using (Form form = ListForm())
            {
                DemoList list = List(form, 30);
                // After 30 additions the last line is selected and shown at the bottom. The offset
                // is minus the rows above the window, -(30 - lines) x row, e.g. -550 for 8 lines
                // of 25.
                int lines = Ui.Field<int>(list, "NumLines"), row = list.Height / lines;
                Assert.Equal(-(30 - lines) * row, Ui.Field<int>(list, "ScrollOffset"));
                list.ScrollToTop();
                Assert.Equal(0, list.GetSelection());
                Assert.Equal(0, Ui.Field<int>(list, "ScrollOffset"));
                list.ScrollToItem(15);
                Assert.Equal(-(15 - lines / 2) * row, Ui.Field<int>(list, "ScrollOffset"));
                // ChangeItem also selects the changed line and scrolls it back into view at the
                // bottom.
                list.ChangeItem(29, "Changed");
                Assert.Equal(29, list.GetSelection());
                Assert.Equal(-(30 - lines) * row, Ui.Field<int>(list, "ScrollOffset"));
            }
        }

        [Fact]
        public void ListFilledBeforeItIsShownShowsItsLastLines()
        {
            DemoList list = new DemoList();
            list.Bounds = new Rectangle(100, 100, 200, 200);
            using (Form form = Make(800, 600, list))
            {
                form.Load += delegate
                {
                    list.SetFinalSize();
                    for (int i = 0; i < 10; i++)
                        list.AddItem(string.Format("Line {0,2}  Coffee  1.50", i));
                };
                form.Show();
                Ui.Pump(100);
                int lines = Ui.Field<int>(list, "NumLines"), row = list.Height / lines;
                Assert.True(lines > 1);
                Assert.Equal(-Math.Max(0, 10 - lines) * row, Ui.Field<int>(list, "ScrollOffset"));
                Assert.Equal(9, list.GetSelection());
            }
        }

        [Fact]
        public void ListDragAboveAutoscrollsToTheTop()
        {
            using (Form form = ListForm())
            {
                DemoList list = List(form, 12);
                List<int> threads = new List<int>();
                list.DemoListStateEcho += (s, e) => { lock (threads) threads.Add(Thread.CurrentThread.ManagedThreadId); };
                Ui.Down(list, 5, 5);
                Ui.Move(list, 5, -20);
                Ui.Pump(200);
                int offset = Ui.Field<int>(list, "ScrollOffset");
                Assert.True(offset > -(12 - Ui.Field<int>(list, "NumLines")) * (list.Height / Ui.Field<int>(list, "NumLines")));
                Ui.Pump(2000);
                Assert.Equal(0, Ui.Field<int>(list, "ScrollOffset"));
                Assert.Equal(0, list.GetSelection());
                Assert.All(threads, id => Assert.Equal(Thread.CurrentThread.ManagedThreadId, id));
                Ui.Up(list, 5, -20);
            }
            using (Form form = ListForm())
            {
                DemoList list = List(form, 3);
                Ui.Down(list, 5, 5);
                Ui.Move(list, 5, -20);
                Ui.Pump(500);
                Assert.Equal(0, Ui.Field<int>(list, "ScrollOffset"));
                Assert.Equal(0, list.GetSelection());
                Ui.Up(list, 5, -20);
            }
        }

        // DemoAnimStack
        [Fact]
        public void AnimStackMovesFromStartToEndOverItsSteps()
        {
            DemoAnimStack anim = new DemoAnimStack();
            anim.Bounds = new Rectangle(100, 100, 200, 100);
            anim.AnimImage = Img(Color.Red);
            using (Show(800, 600, anim))
            {
                // The first position (-10,40) is the start point (0,50) less half of the 20x20
                // AnimImageSize asserted below; each of the four steps then moves x by 50, ending
                // at 190.
                anim.LinearAnimation(new PointF(0, 50), new PointF(100, 50), new SizeF(10, 20), new SizeF(10, 20), 4, 25, 0, 0, 0, false, DemoAnimStack.Movements.Linear, 0);
                anim.StartAnimation();
                Assert.Equal(new Point(-10, 40), anim.AnimImagePosition);
                List<int> xs = new List<int>();
                // The loop condition is checked right after DoEvents, so the last position,
                // reached along with step 4, is read only after the loop. Recording it inside as
                // well would add a sixth entry and fail the test.
                for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end && anim.AnimCurrStep < 4; Application.DoEvents())
                    if (!xs.Contains(AnimX(anim)))
                        xs.Add(AnimX(anim));
                xs.Add(AnimX(anim));
                Assert.Equal(new[] { -10, 40, 90, 140, 190 }, xs.ToArray());
                Assert.Equal(new Size(20, 20), anim.AnimImageSize);
                anim.StopAnimation();
            }
        }

        [Fact]
        public void AnimStackWaitsThroughStartEndAndRepeatDelays()
        {
            DemoAnimStack anim = new DemoAnimStack();
            anim.Bounds = new Rectangle(100, 100, 200, 100);
            using (Show(800, 600, anim))
            {
                // The animation has delays of 0.3 each and two steps. The loop records each change
                // of timerMode and x until seven changes or four seconds. The expected cycle is a
                // start delay at the start x, then three positions 100 apart, an end delay at the
                // end x, a repeat delay back at the start, and a new start delay.
                anim.LinearAnimation(new PointF(0, 50), new PointF(100, 50), new SizeF(10, 20), new SizeF(10, 20), 2, 20, 0.3f, 0.3f, 0.3f, false, DemoAnimStack.Movements.Linear, 0);
                anim.StartAnimation();
                List<string> seen = new List<string>();
                for (DateTime end = DateTime.Now.AddSeconds(4); DateTime.Now < end && seen.Count < 7; Application.DoEvents())
                {
                    string now = Ui.Field<object>(anim, "timerMode") + " " + AnimX(anim);
                    if (seen.Count == 0 || seen[seen.Count - 1] != now)
                        seen.Add(now);
                }
                Assert.Equal(new[] { "StartDelay -10", "Animation -10", "Animation 90", "Animation 190", "EndDelay 190", "RepeatDelay -10", "StartDelay -10" }, seen.ToArray());
                anim.StopAnimation();
            }
        }

        [Fact]
        public void AnimStackScalesItselfAndItsImagesWithParent()
        {
            DemoAnimStack anim = new DemoAnimStack();
            anim.Bounds = new Rectangle(100, 100, 200, 100);
            anim.TopImage = Img(Color.Blue);
            anim.ImagePosTop = new Point(10, 20);
            anim.ImageSizeTop = new Size(50, 25);
            anim.BottomImage = Img(Color.Green);
            anim.ImageSizeBottom = new Size(200, 100);
            // 1024x768 scales the control and its image geometry by 1.28, dropping fractions:
            // ImagePosTop (10,20) becomes (12,25) from 12.8 and 25.6, ImageSizeTop (50,25) becomes
            // (64,32), and ImageSizeBottom (200,100) becomes (256,128).
            using (Show(1024, 768, anim))
            {
                Assert.Equal(new Rectangle(128, 128, 256, 128), anim.Bounds);
                Assert.Equal(new Point(12, 25), anim.ImagePosTop);
                Assert.Equal(new Size(64, 32), anim.ImageSizeTop);
                Assert.Equal(new Size(256, 128), anim.ImageSizeBottom);
            }
        }

        // CustomerDisplay
        [Fact]
        public void CustomerDisplayOnMissingPortFailsAndWritesNothing()
        {
            // Port 97 is expected to be absent, so Open returns false; Reset, Clear and SetText
            // afterwards must return without throwing.
            CustomerDisplay display = new CustomerDisplay();
            Assert.False(display.Open(97));
            display.Reset();
            display.Clear();
            display.SetText(0, "Nothing to show".PadRight(20));
        }
    }
}
