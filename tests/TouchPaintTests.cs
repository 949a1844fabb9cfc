/*
 * Builds TouchPaint's Main form directly after setting, by reflection, the static options
 * Program.Main would set, and drives it with synthetic mouse events through Ui. Strokes are
 * checked by reading pixels of the paint surface's private bitmap, where alpha 0 means unpainted,
 * and tool state is checked through private fields such as currBrush, currShape and toolSize.
 * Colours are picked by dragging on the colour control at points over known bands. Dispose closes
 * both the preview form and Main and pumps messages, so each test starts with no form of the
 * previous one open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TouchPaint;
using Xunit;

namespace Tests
{
    // TouchPaint, driven through Main as Program.Main builds it.
    public class TouchPaintTests : IDisposable
    {
        /// <summary>
        /// Set by Start and null until then, so Dispose does nothing for a test that never started.
        /// </summary>
        Main main;

        public TouchPaintTests() { Ui.UseFolderOf("TouchPaint"); }

        /// <summary>
        /// Called by xUnit after each test, and also by ExitClosesUnlessNoexit partway through; the
        /// IsDisposed check makes a second call, or a call after picExit has closed Main, do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (main != null && !main.IsDisposed)
            {
                ((Form)Ui.Field<object>(main, "preview")).Close();
                main.Close();
            }
            Ui.Pump(50);
        }

        // Sets Program's options as Program.Main does for the given arguments and shows Main full-screen,
        // on the first screen or on the given screen rectangle.
        void Start(bool noExit = false, Rectangle screen = default(Rectangle))
        {
            Type program = typeof(Main).Assembly.GetType("TouchPaint.Program");
            program.GetField("g_noExit").SetValue(null, noExit);
            program.GetField("g_showCursor").SetValue(null, false);
            program.GetField("g_monitor").SetValue(null, 0);
            // default(Rectangle) is empty, so without a screen argument the first screen's bounds
            // are used.
            program.GetField("g_rScreen").SetValue(null, screen.IsEmpty ? Screen.AllScreens[0].Bounds : screen);
            main = new Main();
            main.Show();
            // 300 ms lets the form lay out, paint and start its timers before the test acts on it.
            Ui.Pump(300);
        }

        /// <summary>
        /// Searches every descendant of main by name and fails the test when none matches.
        /// </summary>
        Control C(string name) { return Ui.Find<Control>(main, name); }

        void Click(string name)
        {
            // Raises the protected OnClick directly, then pumps messages so that a repaint or
            // preview started by the click can run.
            Ui.Raise(C(name), "OnClick", EventArgs.Empty);
            Ui.Pump(20);
        }

        /// <summary>
        /// Coordinates are in the surface bitmap's pixels, not the form's.
        /// </summary>
        Color At(int x, int y) { return ((Bitmap)Ui.Field<object>(C("ctrlPaintSurface"), "surface")).GetPixel(x, y); }

        // A press, moves and release on the control; on the paint surface this is one stroke.
        void Drag(string control, params int[] xy)
        {
            // xy holds x,y pairs: the first pair is the press, each later pair a move, and the
            // release repeats the last pair. A single pair therefore gives a tap, with press and
            // release at the same point and no move.
            Control c = C(control);
            Ui.Down(c, xy[0], xy[1]);
            for (int i = 2; i < xy.Length; i += 2)
                Ui.Move(c, xy[i], xy[i + 1]);
            Ui.Up(c, xy[xy.Length - 2], xy[xy.Length - 1]);
            Ui.Pump(20);
        }

        // The colour control lies over the background's colour bands: red near its left end, blue further right.
        void PickRed() { Drag("ctrlToolColor", 20, 64); }
        /// <summary>
        /// Both picks press at y 64: x 20 is over red and x 247 over blue on the default screen's
        /// layout.
        /// </summary>
        void PickBlue() { Drag("ctrlToolColor", 247, 64); }

        [Fact]
        public void StartsFullScreenWithOptions()
        {
            Start();
            Size screen = Screen.AllScreens[0].Bounds.Size;
            Assert.Equal(screen, main.Size);
            // The surface takes the full screen width and about 493/600 of its height, each
            // rounded down to a multiple of 4. Example: on 1920x1080 the width is 1920, and
            // 493*1080/600 = 887 becomes 884.
            Assert.Equal(new Size(screen.Width / 4 * 4, 493 * screen.Height / 600 / 4 * 4), C("ctrlPaintSurface").Size);
            Assert.NotEqual(Cursors.Default, main.Cursor);
            Assert.True(C("picExit").Visible);
            Assert.False(C("picUndo").Enabled);
        }

        [Fact]
        public void EveryPaintToolPaintsInThePickedColour()
        {
            Start();
            PickRed();
            Drag("ctrlPaintSurface", 100, 300, 400, 300);
            Assert.Equal(Color.Red.ToArgb(), At(250, 300).ToArgb());
            // A point 100 px below the stroke stays transparent, so a stroke paints only around
            // its path.
            Assert.Equal(0, At(250, 400).A);
            int x = 100;
            // Each tool taps 150 px further right than the one before (x 250, 400, 550), so the
            // marks never overlap.
            foreach (string tool in new[] { "picBrushStippled", "picBrushShapes", "picBrushCaligraphy" })
            {
                Click(tool);
                Drag("ctrlPaintSurface", x += 150, 500);
                Assert.Equal(Color.Red.ToArgb(), At(x, 500).ToArgb());
            }
        }

        [Fact]
        public void SecondTapCyclesTheVariantAndOtherToolsKeepTheirs()
        {
            Start();
            Click("picBrushSolid");
            // Clicking the already selected solid brush switches it to the feathered variant; the
            // first click on shapes only selects that tool, which starts at circle.
            Assert.Equal(Main.BrushTools.BRUSH_FEATHERED, Ui.Field<object>(main, "currBrush"));
            Click("picBrushShapes");
            Assert.Equal(Main.ShapeTools.SHAPE_CIRCLE, Ui.Field<object>(main, "currShape"));
            // Each further click cycles circle, heart, paw and back to circle.
            foreach (Main.ShapeTools shape in new[] { Main.ShapeTools.SHAPE_HEART, Main.ShapeTools.SHAPE_PAW, Main.ShapeTools.SHAPE_CIRCLE, Main.ShapeTools.SHAPE_HEART })
            {
                Click("picBrushShapes");
                Assert.Equal(shape, Ui.Field<object>(main, "currShape"));
            }
            // After switching away and back, the first click on shapes only reselects it: the
            // shape stays heart and the brush stays feathered.
            Click("picBrushSolid");
            Click("picBrushShapes");
            Assert.Equal(Main.ShapeTools.SHAPE_HEART, Ui.Field<object>(main, "currShape"));
            Assert.Equal(Main.BrushTools.BRUSH_FEATHERED, Ui.Field<object>(main, "currBrush"));
        }

        [Fact]
        public void EraserMakesPaintTransparentUnderItOnly()
        {
            Start();
            PickRed();
            // The stroke at y 20 lies out of the eraser's reach and shows that erasing stays
            // local.
            Drag("ctrlPaintSurface", 100, 20, 400, 20);
            Drag("ctrlPaintSurface", 100, 300, 400, 300);
            Click("picEraser");
            Assert.False(C("ctrlToolColor").Enabled);
            // A single tap at 250 clears only around that point; x 150 on the same stroke and the
            // upper stroke keep full alpha.
            Drag("ctrlPaintSurface", 250, 300);
            Assert.Equal(0, At(250, 300).A);
            Assert.Equal(255, At(150, 300).A);
            Assert.Equal(255, At(250, 20).A);
            // After the eraser the brush paints and previews in the picked colour again.
            Click("picBrushSolid");
            Drag("ctrlPaintSurface", 250, 450);
            Assert.Equal(Color.Red.ToArgb(), At(250, 450).ToArgb());
            // The preview's toolColor is expected to be red with alpha 0.
            Assert.Equal(Color.FromArgb(0, Color.Red).ToArgb(), Ui.Field<Color>(Ui.Field<object>(main, "preview"), "toolColor").ToArgb());
        }

        [Fact]
        public void EraserClipsAtTheSurfaceEdges()
        {
            Start();
            Click("picPaintCan");
            // Filling the empty surface makes it opaque, which is what lets the eraser's marks be
            // seen as alpha 0.
            Drag("ctrlPaintSurface", 10, 10);
            Click("picEraser");
            int bottom = C("ctrlPaintSurface").Height - 5;
            // The stroke runs from 5 px below the top to 5 px above the bottom, so the eraser's
            // reach crosses both edges; rows 0 and bottom must be cleared there, while x 200 stays
            // untouched.
            Drag("ctrlPaintSurface", 100, 5, 100, bottom);
            Assert.Equal(0, At(100, 0).A);
            Assert.Equal(0, At(100, bottom).A);
            Assert.Equal(255, At(200, 5).A);
        }

        [Fact]
        public void FillFillsInsideAClosedRingOnly()
        {
            Start();
            PickRed();
            // The pairs trace a closed 100 by 100 square, starting and ending at 600,300.
            Drag("ctrlPaintSurface", 600, 300, 700, 300, 700, 400, 600, 400, 600, 300);
            Click("picPaintCan");
            Assert.False(C("ctrlToolWidth").Enabled);
            PickBlue();
            Drag("ctrlPaintSurface", 650, 350);
            // Inside the ring is blue, the ring stays red, and outside it at x 800 stays
            // unpainted.
            Assert.Equal(Color.Blue.ToArgb(), At(650, 350).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), At(600, 300).ToArgb());
            Assert.Equal(0, At(800, 350).A);
        }

        [Fact]
        public void FillOnPaintRecoloursOnlyThatPaint()
        {
            Start();
            PickRed();
            Drag("ctrlPaintSurface", 100, 300, 400, 300);
            Click("picPaintCan");
            PickBlue();
            Drag("ctrlPaintSurface", 250, 300);
            // Filling at 250 recolours the whole stroke as far as x 110, while the empty area
            // below it stays transparent.
            Assert.Equal(Color.Blue.ToArgb(), At(110, 300).ToArgb());
            Assert.Equal(0, At(250, 400).A);
        }

        [Fact]
        public void WidthSetsTheNextStrokesSize()
        {
            Start();
            // A press at a fifth of the control's height gives a small width: a tap paints 5 px
            // from its centre but not 15 px. At four fifths the mark reaches 35 px out.
            Drag("ctrlToolWidth", 5, C("ctrlToolWidth").Height / 5);
            Drag("ctrlPaintSurface", 300, 300);
            Assert.Equal(255, At(305, 300).A);
            Assert.Equal(0, At(315, 300).A);
            Drag("ctrlToolWidth", 5, C("ctrlToolWidth").Height * 4 / 5);
            Drag("ctrlPaintSurface", 600, 300);
            Assert.Equal(255, At(635, 300).A);
        }

        [Fact]
        public void WidthIsKeptWithin5And95()
        {
            Start();
            // A press above the control's top clamps toolSize to 5, and a drag to y 1000 clamps it
            // to 95.
            Drag("ctrlToolWidth", 5, -50);
            Assert.Equal(5, Ui.Field<object>(C("ctrlPaintSurface"), "toolSize"));
            Drag("ctrlToolWidth", 5, 10, 5, 1000);
            Assert.Equal(95, Ui.Field<object>(C("ctrlPaintSurface"), "toolSize"));
        }

        [Fact]
        public void ColourPickReachesTheSurface()
        {
            Start();
            // The first stroke paints in the colour under the cursor at the palette's bottom, black.
            Drag("ctrlPaintSurface", 300, 100);
            // Before any pick, the surface uses the colour control's toolColor.
            Assert.Equal(Ui.Field<Color>(C("ctrlToolColor"), "toolColor").ToArgb(), At(300, 100).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), At(300, 100).ToArgb());
            PickBlue();
            Drag("ctrlPaintSurface", 300, 300);
            Assert.Equal(Color.Blue.ToArgb(), At(300, 300).ToArgb());
        }

        [Fact]
        public void ColourPickReachesTheSurfaceOnAn800x600Screen()
        {
            // The form already has the screen's size when it starts; blue lies at 195 of the 281 wide control.
            Start(screen: new Rectangle(0, 0, 800, 600));
            // x 195 falls on blue in the 281 px wide colour control on this screen size.
            Drag("ctrlToolColor", 195, 50);
            Drag("ctrlPaintSurface", 300, 300);
            Assert.Equal(Color.Blue.ToArgb(), At(300, 300).ToArgb());
            Assert.True(Ui.Field<int>(C("ctrlToolColor"), "cursorSize") > 0);
        }

        [Fact]
        public void PreviewShowsOnAChangeForOneSecond()
        {
            Start();
            Form preview = (Form)Ui.Field<object>(main, "preview");
            Click("picBrushStippled");
            Assert.True(preview.Visible);
            // 1300 ms leaves a margin over the one second the preview stays.
            Ui.Pump(1300);
            Assert.False(preview.Visible);
        }

        [Fact]
        public void PreviewStaysWhileTheWidthIsHeld()
        {
            Start();
            Form preview = (Form)Ui.Field<object>(main, "preview");
            Control width = C("ctrlToolWidth");
            // A press without a release keeps the preview past one second; it hides within 1.3 s
            // after the release.
            Ui.Down(width, 5, 30);
            Ui.Pump(1300);
            Assert.True(preview.Visible);
            Ui.Up(width, 5, 30);
            Ui.Pump(1300);
            Assert.False(preview.Visible);
        }

        [Fact]
        public void UndoTakesBackTheLastStrokeOnce()
        {
            Start();
            Drag("ctrlPaintSurface", 100, 200, 400, 200);
            Drag("ctrlPaintSurface", 100, 400, 400, 400);
            Assert.True(C("picUndo").Enabled);
            Click("picUndo");
            Assert.Equal(0, At(250, 400).A);
            Assert.Equal(255, At(250, 200).A);
            // Only one step is kept, so undo is disabled after it has been used once.
            Assert.False(C("picUndo").Enabled);
        }

        [Fact]
        public void NewPageClearsTheSurface()
        {
            Start();
            Drag("ctrlPaintSurface", 100, 200, 400, 200);
            Click("picClear");
            Assert.Equal(0, At(250, 200).A);
            // Clearing the page can be undone like a stroke.
            Assert.True(C("picUndo").Enabled);
            Click("picUndo");
            Assert.Equal(255, At(250, 200).A);
        }

        [Fact]
        public void ExitClosesUnlessNoexit()
        {
            Start(noExit: true);
            Assert.False(C("picExit").Visible);
            // Closes the noexit form so that Start can build a fresh one; the Dispose xUnit calls
            // later finds main already disposed.
            Dispose();
            Start();
            Click("picExit");
            Assert.True(main.IsDisposed);
        }
    }
}
