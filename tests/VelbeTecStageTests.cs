/*
 * Creates each check-in stage form as Main creates it, passing a delegate that stores the stage it
 * asks for next in reported, then shows the form and clicks its DemoButtons or taps the seat map
 * with synthetic mouse events. The constructor sets Program's static screen bounds and reads the
 * English.xml settings before any stage is built. Seat taps are given as fractions of the map's
 * artwork and scrolled to its top, and the selection is read from the map's private pSelSeat and
 * bSelFirstClass. The FCUpgrade dialog opens while the tap is being handled, so it is answered
 * from a timer started before the tap.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using LormeDor;
using VelbeTec;
using Xunit;

namespace Tests
{
    // The check-in stages from the itinerary to the boarding pass, each created as Main creates it.
    public class VelbeTecStageTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this starts at None. Several tests find
        /// Exit here right after Show, so showing a stage reports Exit before any click.
        /// </summary>
        Main.Stages reported = Main.Stages.None;

        public VelbeTecStageTests()
        {
            Ui.UseFolderOf("VelbeTec");
            Program.g_rScreen = Screen.PrimaryScreen.Bounds;
            Program.g_local.ReadSettings("English.xml");
        }

        T Show<T>(Func<Main.DelegateNextStage, T> create) where T : Form
        {
            // The delegate only records the requested stage; no next form is created.
            T stage = create(next => reported = next);
            stage.Show();
            Ui.Pump(100);
            return stage;
        }

        static void Click(Form stage, string button)
        {
            Ui.Find<DemoButton>(stage, button).PerformClick();
        }

        // Taps the seat map at a fraction of its artwork, the map scrolled to the top.
        static void TapSeat(Seats map, double x, double y)
        {
            // Example: x 0.5 on artwork 800 px wide taps at 400. The map is scrolled to the top,
            // so the fractions are measured from the artwork's top edge.
            Image art = (Image)Ui.Field<object>(map, "backgroundImage");
            map.ScrollToTop();
            Ui.Down(map, (int)(x * art.Width), (int)(y * art.Height));
            Ui.Up(map, (int)(x * art.Width), (int)(y * art.Height));
        }

        [Theory]
        [InlineData("btnAccept", Main.Stages.BagCheck)]
        [InlineData("btnReject", Main.Stages.TryAgain)]
        public void ItineraryAcceptedGoesToBagsAndRefusedToTryAgain(string button, Main.Stages next)
        {
            using (Form stage = Show(d => new AcceptStage(d)))
            {
                Assert.Equal(Main.Stages.Exit, reported);
                Click(stage, button);
                Assert.Equal(next, reported);
            }
        }

        [Theory]
        [InlineData(true, "MM/dd/yyyy")]
        [InlineData(false, "dd/MM/yyyy")]
        public void ItineraryDateIsMonthFirstUnderUsflagAndDayFirstUnderUkflag(bool usFlag, string format)
        {
            // g_usFlag is a static that later tests also read, so the finally block restores true.
            Program.g_usFlag = usFlag;
            try
            {
                using (Form stage = Show(d => new AcceptStage(d)))
                {
                    Assert.Equal(DateTime.Today.ToString(format, CultureInfo.InvariantCulture), Ui.Find<DemoText>(stage, "textDate").Text);
                    Click(stage, "btnReject");
                }
            }
            finally
            {
                Program.g_usFlag = true;
            }
        }

        [Fact]
        public void EveryBagButtonGoesToTheSeatMap()
        {
            // A fresh stage is shown for each button, because the click moves the flow on to the
            // seat map.
            foreach (string button in new[] { "btnBags0", "btnBags1", "btnBags2", "btnBags3" })
            {
                using (Form stage = Show(d => new BagsStage(d)))
                {
                    Assert.Equal(Main.Stages.Exit, reported);
                    Click(stage, button);
                    Assert.Equal(Main.Stages.Seating, reported);
                }
            }
        }

        [Fact]
        public void TapSelectsAFreeEconomySeatButNotATakenOne()
        {
            using (Form stage = Show(d => new SeatStage(d)))
            {
                Seats map = Ui.Find<Seats>(stage, "seats");
                TapSeat(map, 0.227, 0.303);     // first economy row, seat A: free
                // pSelSeat holds the seat across in X and the row in Y: seat A of the first
                // economy row is (0, 0).
                Assert.Equal(new Point(0, 0), Ui.Field<object>(map, "pSelSeat"));
                TapSeat(map, 0.426, 0.303);     // same row, seat C: taken
                // A tap on a taken seat leaves the earlier selection in place.
                Assert.Equal(new Point(0, 0), Ui.Field<object>(map, "pSelSeat"));
                Assert.False((bool)Ui.Field<object>(map, "bSelFirstClass"));
                Click(stage, "btnAccept");
                Assert.Equal(Main.Stages.BoardingPass, reported);
            }
        }

        [Theory]
        [InlineData("btnCancel", false)]
        [InlineData("btnOK", true)]
        public void FirstClassSeatAsksForTheUpgradeAndTheAnswerDecides(string answer, bool upgraded)
        {
            using (Form stage = Show(d => new SeatStage(d)))
            {
                Seats map = Ui.Find<Seats>(stage, "seats");
                bool asked = false;
                // Set before the tap, because TapSeat returns only after the modal dialog has been
                // answered.
                Ui.Answer<FCUpgrade>(dialog => { asked = true; Click(dialog, answer); });
                TapSeat(map, 0.311, 0.039);     // first class row 1, seat B: free
                Assert.True(asked);
                Assert.Equal(upgraded, (bool)Ui.Field<object>(map, "bSelFirstClass"));
                // Accepting selects first class row 1, seat B as (1, 0); declining leaves the
                // selection at (2, 9).
                Assert.Equal(upgraded ? new Point(1, 0) : new Point(2, 9), Ui.Field<object>(map, "pSelSeat"));
                Click(stage, "btnBack");
                Assert.Equal(Main.Stages.BagCheck, reported);
            }
        }

        // Once a resize has asked for the upgrade again, declining it keeps the first class seat chosen before.
        [Fact]
        public void DecliningALaterUpgradeKeepsTheFirstClassSeatChosen()
        {
            using (Form stage = Show(d => new SeatStage(d)))
            {
                Seats map = Ui.Find<Seats>(stage, "seats");
                Ui.Answer<FCUpgrade>(dialog => Click(dialog, "btnOK"));
                TapSeat(map, 0.311, 0.039);     // first class row 1, seat B
                // After this resize, a first class tap asks for the upgrade again.
                map.SetFinalSize();
                Ui.Answer<FCUpgrade>(dialog => Click(dialog, "btnCancel"));
                TapSeat(map, 0.230, 0.039);     // row 1, seat A: free, upgrade declined
                Assert.True((bool)Ui.Field<object>(map, "bSelFirstClass"));
                Assert.Equal(new Point(1, 0), Ui.Field<object>(map, "pSelSeat"));
                Click(stage, "btnBack");
            }
        }

        [Fact]
        public void ATapJustBelowTheLastRowTakesTheLastRow()
        {
            using (Form stage = Show(d => new SeatStage(d)))
            {
                Seats map = Ui.Find<Seats>(stage, "seats");
                Ui.Answer<FCUpgrade>(dialog => Click(dialog, "btnOK"));
                TapSeat(map, 0.311, 0.039);     // upgraded once, first class taps select directly
                TapSeat(map, 0.311, 0.253);     // half a seat below the last first class row, seat B
                // Rows are counted within each class: (1, 5) is seat B in the last first class
                // row, and (0, 21) below is seat A in the last economy row.
                Assert.Equal(new Point(1, 5), Ui.Field<object>(map, "pSelSeat"));
                TapSeat(map, 0.227, 0.978);     // half a seat below the last economy row, seat A
                Assert.Equal(new Point(0, 21), Ui.Field<object>(map, "pSelSeat"));
                Click(stage, "btnBack");
            }
        }

        [Fact]
        public void SeatMapTimeoutUnderTheUpgradeDialogClosesBothAndGoesToStart()
        {
            using (Form stage = Show(d => new SeatStage(d)))
            {
                ((Timer)typeof(SeatStage).GetField("TimeoutTimer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Interval = 500;
                FCUpgrade upgrade = null;
                Ui.Answer<FCUpgrade>(dialog => upgrade = dialog);
                // Closes a dialog the timeout left open, so that a failure does not wait two minutes
                Timer rescue = new Timer();
                rescue.Interval = 3000;
                rescue.Tick += delegate { rescue.Stop(); if (upgrade != null) upgrade.Close(); };
                rescue.Start();
                TapSeat(Ui.Find<Seats>(stage, "seats"), 0.311, 0.039);     // returns when the dialog closes
                Ui.Pump(200);
                rescue.Dispose();
                // The timeout reports Start and hides both the dialog and the stage.
                Assert.Equal(Main.Stages.Start, reported);
                Assert.False(upgrade.Visible);
                Assert.False(stage.Visible);
            }
        }

        [Fact]
        public void PrintingGoesOnToThankYouByItself()
        {
            using (Form stage = Show(d => new PrintingStage(d)))
            {
                Assert.Equal(Main.Stages.Exit, reported);
                // Waits 3.5 s with no input; the printing stage moves on to ThankYou by itself
                // within that time.
                Ui.Pump(3500);
                Assert.Equal(Main.Stages.ThankYou, reported);
                Assert.False(stage.Visible);
            }
        }
    }
}
