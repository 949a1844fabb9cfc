/*
 * Exercises the kiosk's check-in stages, its Main driver and LocalSettings through xUnit facts.
 * Each fact sets Program's static options, creates stage forms by reflection with a delegate that
 * appends every reported Main.Stages value to a shared list, and then clicks buttons, sends keys
 * or shortens the stages' private static timers to make them report. The constructor resets the
 * static flags because xUnit builds a new instance per fact while the flags live for the whole
 * process. Assertions read the last report or the whole list, so facts that loop clear the list
 * before each stage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LormeDor;
using VelbeTec;
using Xunit;

namespace Tests
{
    // The kiosk's stages as Main creates them, each handed a delegate that records the stages it reports.
    public class VelbeTecTests : IDisposable
    {
        /// <summary>
        /// Shared by every stage opened in one fact; entries arrive in report order, so Last is the
        /// most recent one.
        /// </summary>
        readonly List<Main.Stages> reported = new List<Main.Stages>();
        /// <summary>
        /// Only forms created through Open are kept here and disposed in Dispose; the Main
        /// instances built directly in the Main facts are not.
        /// </summary>
        readonly List<Form> opened = new List<Form>();

        public VelbeTecTests()
        {
            Ui.UseFolderOf("VelbeTec");
            // These statics persist across facts, so each fact starts from Exit shown, cursor
            // hidden, US flag and Maximum animation; facts that change them rely on this reset
            // instead of restoring them.
            Program.g_noExit = false;
            Program.g_showCursor = false;
            Program.g_usFlag = true;
            Program.g_showanimation = Program.AnimationLevels.Maximum;
        }

        public void Dispose()
        {
            foreach (Form form in opened) form.Dispose();
        }

        Form Open(Type stage)
        {
            // Activator picks the constructor taking a Main.DelegateNextStage, and reported.Add is
            // converted to that delegate, so each report a stage makes lands in the list; a stage
            // type without such a constructor makes CreateInstance throw.
            Form form = (Form)Activator.CreateInstance(stage, new Main.DelegateNextStage(reported.Add));
            opened.Add(form);
            form.Show();
            Ui.Pump(100);
            return form;
        }

        static void Click(Form form, string button)
        {
            Ui.Find<DemoButton>(form, button).PerformClick();
            Ui.Pump(20);
        }

        // Shortens a stage's static timer and returns the interval it had.
        static int Hurry(Type stage, string timer)
        {
            // The field is static, so it is read with a null instance and the timer is shared by
            // every instance of that stage type; the shortened interval therefore carries over to
            // later instances in the same process.
            Timer t = (Timer)stage.GetField(timer, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            int interval = t.Interval;
            // With 50 ms, a 120000 ms timeout fires well within the 300 ms the timeout facts wait.
            t.Interval = 50;
            return interval;
        }

        /// <summary>
        /// Throws when nothing has been reported yet, which fails the fact.
        /// </summary>
        Main.Stages Last { get { return reported[reported.Count - 1]; } }

        [Fact]
        public void MainStartsFullScreenWithTheOptionsAndTheLocalizedStrings()
        {
            // A fresh LocalSettings makes the string check depend on what Main loads, not on an
            // earlier fact.
            Program.g_local = new LocalSettings();
            Rectangle bounds = Rectangle.Empty;
            // The lambda records the start stage's bounds and then clicks its Exit so that Main
            // can return.
            Ui.Answer<StartStage>(start => { bounds = start.Bounds; Click(start, "btnExit"); });
            // Main is private and static, so it is invoked by reflection; the string array is
            // wrapped in an object array so it reaches Main as its single string[] argument.
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null,
                new object[] { new[] { "showcursor", "ukflag", "minanimation", "monitor1", "NoExit" } });

            // The assertions expect showcursor to set the cursor flag, ukflag to clear the US
            // flag, minanimation to select Minimal and monitor1 to use the primary screen, while
            // NoExit in this casing leaves g_noExit false.
            Assert.True(Program.g_showCursor);
            Assert.False(Program.g_usFlag);
            Assert.False(Program.g_noExit);
            Assert.Equal(Program.AnimationLevels.Minimal, Program.g_showanimation);
            Assert.Equal(Screen.PrimaryScreen.Bounds, Program.g_rScreen);
            Assert.Equal(Program.g_rScreen, bounds);
            Assert.Equal("Welcome to VelbeTec", Program.g_local.GetLocalString("Start Title"));
        }

        [Fact]
        public void MainShowsEachStageThatTheLastOneReported()
        {
            // Each entry names the stage expected next and the buttons to click on it; the name is
            // not used by the tick but checked against shown at the end, where Reject on Accept
            // leads to TryAgain and Return there goes back to Identify.
            var steps = new Queue<string[]>(new[] {
                new[] { "StartStage", "btnStart" }, new[] { "IdentifyStage", "btnResNumber" },
                new[] { "KeypadStage", "btnDigit1", "btnEnter" }, new[] { "WaitStage" },
                new[] { "AcceptStage", "btnReject" }, new[] { "TryAgainStage", "btnReturn" },
                new[] { "IdentifyStage", "btnExit" } });
            var shown = new List<string>();
            Form current = null;
            // A WinForms timer ticks on the UI thread while Main's Show runs stages, so the clicks
            // happen from within that loop.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Picks a visible stage other than Main and other than the one already handled, so
                // a stage that stays open across several ticks is acted on once.
                Form stage = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !(f is Main) && f != current);
                if (stage == null || steps.Count == 0) return;
                current = stage;
                shown.Add(stage.GetType().Name);
                // Skip(1) drops the stage name; WaitStage has no buttons listed, so it has to move
                // on by itself.
                foreach (string button in steps.Dequeue().Skip(1)) Click(stage, button);
            };
            timer.Start();
            Main main = new Main();
            main.Show();    // Load runs one stage after another until one reports Exit
            // Disposed before the final pump so no further tick can act on a later form.
            timer.Dispose();
            Ui.Pump();

            Assert.Equal(new[] { "StartStage", "IdentifyStage", "KeypadStage", "WaitStage", "AcceptStage", "TryAgainStage", "IdentifyStage" }, shown);
            Assert.False(main.Visible);
        }

        // A stage that reports None ends the run as Exit does, instead of spinning with no stage shown.
        [Fact]
        public void MainEndsWhenTheNextStageIsNone()
        {
            Main main = new Main();
            // Sets the private nextStage to None before Show, so Load starts from None.
            typeof(Main).GetField("nextStage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, Main.Stages.None);
            main.Show();
            Ui.Pump();
            Assert.False(main.Visible);
        }

        [Fact]
        public void TimeoutOptionClosesTheStageAndTheProgramAfterTwoMinutes()
        {
            // The flag is cleared right after construction while the timeout is still expected, so
            // Main must have read it by then.
            Program.g_timeout = true;
            Main main = new Main();
            Program.g_timeout = false;
            // The static timer starts at 120000 ms, two minutes, and is cut to 50 ms.
            Assert.Equal(120000, Hurry(typeof(Main), "timeoutTimer"));
            main.Show();    // returns once the timer closed the welcome screen, which waits for a touch

            // Puts the shared timer back for later facts: stopped, at two minutes, and without
            // this main's handler; the delegate built by name for the same target and method
            // compares equal to the subscribed one, so the removal matches it.
            Timer timer = (Timer)typeof(Main).GetField("timeoutTimer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            timer.Stop();
            timer.Interval = 120000;
            timer.Tick -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), main, "TimeoutTimerEventProcessor");
            Ui.Pump();
            Assert.True(main.IsDisposed);
        }

        [Fact]
        public void ASwipeOnSwipeStageReportsWaitAndKeepsTheName()
        {
            Form swipe = Open(typeof(SwipeStage));
            // Card track data ending with Return; the expected name turns the SMITH/JOHN field
            // into first name then surname.
            Ui.Type(swipe, "%B4111111111111111^SMITH/JOHN ^2512?\r");

            Assert.Equal(Main.Stages.Wait, Last);
            Assert.Equal("JOHN SMITH", Program.MSRUserName);
            Assert.False(swipe.Visible);
        }

        [Fact]
        public void TheItineraryShowsTheSwipedNameOrTheReservationNumberTyped()
        {
            Ui.Type(Open(typeof(SwipeStage)), "%B4111111111111111^SMITH/JOHN ^2512?\r");
            // The name shown on AcceptStage follows the latest identification: first the swiped
            // name, then the typed reservation number replaces it.
            Assert.Equal("JOHN SMITH", Ui.Find<DemoText>(Open(typeof(AcceptStage)), "textName").Text);
            Form keypad = Open(typeof(KeypadStage));
            foreach (string key in new[] { "btnDigit1", "btnDigit9", "btnDigit1", "btnDigit1", "btnEnter" }) Click(keypad, key);
            Assert.Equal("1911", Ui.Find<DemoText>(Open(typeof(AcceptStage)), "textName").Text);
        }

        // A space or a card reader's Return on the stages without keyboard input presses no button.
        [Fact]
        public void AKeyOnAcceptBagsSeatAndPrintingReportsNoStage()
        {
            // For these four stages Space and Return must press nothing; the Exit click at the end
            // of each pass closes the stage before the next type opens.
            foreach (Type type in new[] { typeof(AcceptStage), typeof(BagsStage), typeof(SeatStage), typeof(PrintingStage) })
            {
                reported.Clear();
                Form stage = Open(type);
                Ui.Key(Keys.Space);
                Ui.Key(Keys.Return);
                // The single Exit expected here is already present before the Exit click, so
                // neither key added a report.
                Assert.Equal(new[] { Main.Stages.Exit }, reported.ToArray());
                Click(stage, "btnExit");
            }
        }

        [Fact]
        public void KeypadTypesDeletesAndEntersOnlyWithDigits()
        {
            Form keypad = Open(typeof(KeypadStage));
            // Delete and Enter on an empty number must leave the keypad open and add no report
            // beyond the expected Exit.
            Click(keypad, "btnDelete");
            Click(keypad, "btnEnter");
            Assert.Equal(new[] { Main.Stages.Exit }, reported.ToArray());
            Assert.True(keypad.Visible);

            foreach (string key in new[] { "btnDigit4", "btnDigit2", "btnDelete", "btnDigit0" }) Click(keypad, key);
            // Traced: 4 and 2 give "42", Delete drops the last digit to "4", and 0 makes "40".
            Assert.Equal("40", Ui.Find<DemoButton>(keypad, "btnNumber").Text);
            Click(keypad, "btnEnter");
            Assert.Equal(Main.Stages.Wait, Last);
            Assert.False(keypad.Visible);
        }

        [Fact]
        public void ButtonsOfStartSwipeKeypadTryAgainAndThankYouLeadOn()
        {
            // Each case holds the stage type, the button to click and the stage it must report.
            var cases = new object[][] {
                new object[] { typeof(StartStage), "btnStart", Main.Stages.Identify },
                new object[] { typeof(SwipeStage), "btnBack", Main.Stages.Identify },
                new object[] { typeof(KeypadStage), "btnBack", Main.Stages.Identify },
                new object[] { typeof(TryAgainStage), "btnReturn", Main.Stages.Identify },
                new object[] { typeof(ThankYouStage), "btnReturn", Main.Stages.Start } };
            foreach (object[] c in cases)
            {
                Form stage = Open((Type)c[0]);
                Click(stage, (string)c[1]);
                Assert.Equal((Main.Stages)c[2], Last);
                Assert.False(stage.Visible);
            }
        }

        [Fact]
        public void StagesLeftAloneGoBackToStart()
        {
            // The third element is the timer's original interval in ms: two minutes for the
            // timeouts, ten seconds for the thank-you stage.
            var cases = new object[][] {
                new object[] { typeof(IdentifyStage), "TimeoutTimer", 120000 },
                new object[] { typeof(SwipeStage), "TimeoutTimer", 120000 },
                new object[] { typeof(KeypadStage), "TimeoutTimer", 120000 },
                new object[] { typeof(TryAgainStage), "TimeoutTimer", 120000 },
                new object[] { typeof(ThankYouStage), "ThankYouTimer", 10000 } };
            foreach (object[] c in cases)
            {
                Form stage = Open((Type)c[0]);
                Assert.Equal((int)c[2], Hurry((Type)c[0], (string)c[1]));
                // 300 ms gives the 50 ms timer several chances to fire and report Start.
                Ui.Pump(300);
                Assert.Equal(Main.Stages.Start, Last);
                Assert.False(stage.Visible);
            }
        }

        // A stage closed from outside its own buttons, as by the system's close key, reports nothing more when its timer would run out.
        [Fact]
        public void AStageClosedFromOutsideStopsItsTimer()
        {
            var cases = new object[][] {
                new object[] { typeof(IdentifyStage), "TimeoutTimer" }, new object[] { typeof(SwipeStage), "TimeoutTimer" },
                new object[] { typeof(KeypadStage), "TimeoutTimer" }, new object[] { typeof(AcceptStage), "TimeoutTimer" },
                new object[] { typeof(TryAgainStage), "TimeoutTimer" }, new object[] { typeof(BagsStage), "TimeoutTimer" },
                new object[] { typeof(SeatStage), "TimeoutTimer" }, new object[] { typeof(PrintingStage), "PrintTimer" },
                new object[] { typeof(ThankYouStage), "ThankYouTimer" } };
            foreach (object[] c in cases)
            {
                reported.Clear();
                Form stage = Open((Type)c[0]);
                // The timer is shortened after opening; after Close, only the Exit entry is
                // expected, so the timer must not report Start.
                Hurry((Type)c[0], (string)c[1]);
                stage.Close();
                Ui.Pump(300);
                Assert.Equal(new[] { Main.Stages.Exit }, reported.ToArray());
            }
        }

        [Fact]
        public void ExitOnEveryStageReportsExitAndIsHiddenUnderNoExit()
        {
            Program.g_local = new LocalSettings();
            // Loads the English strings so no control shows "Missing", the answer GetLocalString
            // gives for an unknown id.
            Program.g_local.ReadSettings("English.xml");
            Type[] stages = { typeof(StartStage), typeof(IdentifyStage), typeof(SwipeStage), typeof(KeypadStage),
                typeof(WaitStage), typeof(AcceptStage), typeof(TryAgainStage), typeof(BagsStage), typeof(SeatStage),
                typeof(PrintingStage), typeof(ThankYouStage) };
            foreach (bool noExit in new[] { false, true })
            {
                Program.g_noExit = noExit;
                foreach (Type type in stages)
                {
                    reported.Clear();
                    Form stage = Open(type);
                    // Only the form's top-level controls are checked, not controls nested inside
                    // them.
                    foreach (Control c in stage.Controls) Assert.NotEqual("Missing", c.Text);
                    Assert.Equal(!noExit, Ui.Find<DemoButton>(stage, "btnExit").Visible);
                    Click(stage, "btnExit");
                    // Under noExit the hidden button's click leaves the stage visible.
                    Assert.Equal(noExit, stage.Visible);
                    // A hidden Exit cannot be clicked; its handler closes the stage for the next one.
                    if (noExit) type.GetMethod("btnExit_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stage, new object[] { null, EventArgs.Empty });
                    Assert.Equal(new[] { Main.Stages.Exit, Main.Stages.Exit }, reported.ToArray());
                }
            }
        }

        [Fact]
        public void AnimationLevelsDecideWhatMoves()
        {
            // The assertions expect the jet to move only at Maximum and the card at every level
            // except None.
            foreach (Program.AnimationLevels level in Enum.GetValues(typeof(Program.AnimationLevels)))
            {
                Program.g_showanimation = level;
                Form start = Open(typeof(StartStage)), swipe = Open(typeof(SwipeStage));
                Ui.Pump(800);
                Assert.Equal(level == Program.AnimationLevels.Maximum, Ui.Find<DemoAnimStack>(start, "animJet").AnimCurrStep > 0);
                Assert.Equal(level != Program.AnimationLevels.None, Ui.Find<DemoAnimStack>(swipe, "animCard").AnimCurrStep > 0);
                Click(start, "btnExit");
                Click(swipe, "btnExit");
            }
        }

        [Fact]
        public void LocalSettingsReadFontsAndStringsAndAnswerMissing()
        {
            LocalSettings local = new LocalSettings();
            // Reads the file named by the default Settings; the fonts and strings come from it.
            Assert.True(local.ReadSettings(new LormeDor.Settings().LocalizationFile));
            Assert.Equal("Arial", local.NormalFont);
            Assert.Equal("Georgia", local.FancyFont);
            Assert.Equal("Touch here to check in", local.GetLocalString("Start Text"));
            Assert.Equal("Missing", local.GetLocalString("No such id"));

            local = new LocalSettings();
            // A missing file makes ReadSettings return false and leaves the fancy font at Times
            // New Roman.
            Assert.False(local.ReadSettings("Nowhere.xml"));
            Assert.Equal("Times New Roman", local.FancyFont);
        }
    }
}
