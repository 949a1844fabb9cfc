/*
 * Runs the POSDemo sales screen as Program builds it and checks menus, the tape, the ticket, the
 * customer display lines, payment and the touch-to-start prompt. The constructor switches to the
 * POSDemo folder and resets Program's static screen bounds and no-exit flag. Start shows a new
 * Main and waits for the prompt, which most tests close at once; Dispose closes any prompt before
 * the form. Buttons are found by name and clicked, while display lines, tape items, the ticket and
 * the customer display are read from private fields by name. Main.settings and Main.lsettings are
 * static, so tests that change them restore them in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using LormeDor;
using POSDemo;
using LocalSettings = POSDemo.LocalSettings;
using MenuItem = POSDemo.MenuItem;
using Xunit;

namespace Tests
{
    // The sales screen of POSDemo as Program builds it, run in bin/POSDemo with its Settings.xml and English.xml.
    public class POSDemoTests : IDisposable
    {
        /// <summary>
        /// The form under test; Start replaces it, and Dispose closes only the last one, or nothing
        /// when no test called Start.
        /// </summary>
        Main main;

        public POSDemoTests()
        {
            Ui.UseFolderOf("POSDemo");
            Program.g_rScreen = Screen.PrimaryScreen.Bounds;
            Program.g_noExit = false;
        }

        public void Dispose()
        {
            // Mono lets no form close under the prompt's modal loop
            TouchToStart.CloseTouchToStart();
            Ui.Pump(100);
            if (main != null)
                main.Close();
            Ui.Pump(100);
        }

        // The touch-to-start prompt, which runs on a thread of its own, or null while none is open.
        static TouchToStart Prompt()
        {
            // Polls up to 100 times, with Ui.Pump(20) between tries. OpenForms is copied into an
            // array first because the prompt's own thread can add or remove forms during the scan,
            // and a foreach over the live collection would then fail.
            for (int i = 0; i < 100; i++, Ui.Pump(20))
            {
                Form[] forms = new Form[Application.OpenForms.Count];
                ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
                foreach (Form f in forms)
                    if (f is TouchToStart && f.IsHandleCreated && f.Visible)
                        return (TouchToStart)f;
            }
            return null;
        }

        // Mono disables the sales screen while the prompt's modal loop runs, so most tests close the prompt first.
        void Start(bool keepPrompt = false)
        {
            main = new Main();
            main.Show();
            // Start fails unless a prompt appears, then polls up to 100 times until Main is
            // enabled again.
            Assert.NotNull(Prompt());
            if (!keepPrompt)
                TouchToStart.CloseTouchToStart();
            for (int i = 0; i < 100 && !main.Enabled; i++)
                Ui.Pump(20);
        }

        void Click(string name)
        {
            Ui.Find<DemoButton>(main, name).PerformClick();
            Ui.Pump(20);
        }

        // Touches an item of a page; a sized item gets the size button named, or its dialog is closed for null.
        void Item(int page, int item, string size = null)
        {
            // MenuData[page, item].Sizes tells whether the item opens a Sizes dialog; the answer
            // is set up before btnItem is clicked, because that click opens the dialog.
            Click("btnPage" + page);
            if (Main.lsettings.MenuData[page, item].Sizes)
                Ui.Answer<Sizes>(s => { if (size == null) s.Close(); else Ui.Find<DemoButton>(s, size).PerformClick(); });
            Click("btnItem" + item);
        }

        void Keys(string keys)
        {
            // "3.7" becomes btn3, btnPoint, btn7.
            foreach (char c in keys)
                Click(c == '.' ? "btnPoint" : "btn" + c);
        }

        List<string> Display { get { return Ui.Field<List<string>>(Ui.Find<POSDisplay>(main, "displayPOS"), "Lines"); } }
        DemoList List { get { return Ui.Find<DemoList>(main, "listTape"); } }
        List<string> Tape { get { return Ui.Field<List<string>>(List, "Items"); } }
        Ticket Ticket { get { return Ui.Field<Ticket>(main, "ticket"); } }

        [Fact]
        public void SettingsAndTheLocalizationFileNamedThereAreRead()
        {
            // ComPort 4 comes from Settings.xml in the POSDemo folder; the labels and the first
            // display line come from English.xml.
            Assert.Equal(4, Main.settings.ComPort);
            Start();
            Assert.Equal("Merch", Ui.Find<DemoButton>(main, "btnPage3").Text);
            Assert.Equal("Pay", Ui.Find<DemoButton>(main, "btnPay").Text);
            Assert.Equal("Touch your menu selection", Display[0]);

            // Test.xml is English.xml with "7.75" replaced by "15" and "Merch" by "Gifts", so
            // re-reading must give tax rate 15 and the new page title. The finally block restores
            // English.xml because lsettings is shared with later tests.
            File.WriteAllText("Test.xml", File.ReadAllText("English.xml").Replace("\"7.75\"", "\"15\"").Replace("\"Merch\"", "\"Gifts\""));
            Main.settings.LocalizationFile = "Test.xml";
            try
            {
                Assert.True(Main.lsettings.ReadSettings());
                Assert.Equal(15f, Main.lsettings.TaxRate);
                Assert.Equal("Gifts", Main.lsettings.MenuTitle[3]);
            }
            finally
            {
                Main.settings.LocalizationFile = "English.xml";
                Main.lsettings.ReadSettings();
                File.Delete("Test.xml");
            }
        }

        [Fact]
        public void PromptShowsCentredAndATouchedItemClosesIt()
        {
            Start(true);
            TouchToStart prompt = Prompt();
            // The prompt must be centred horizontally within g_rScreen, which the constructor sets
            // to the primary screen.
            Assert.Equal(Program.g_rScreen.X + (Program.g_rScreen.Width - prompt.Width) / 2, prompt.Left);
            Ui.Answer<Sizes>(s => Ui.Find<DemoButton>(s, "btnSmall").PerformClick());
            // OnClick is raised on item 0 while the prompt is open, and the Sizes answer picks
            // small. The prompt must then be hidden, and the tape must hold one small Coffee at
            // 1.50.
            Ui.Raise(Ui.Find<DemoButton>(main, "btnItem0"), "OnClick", EventArgs.Empty);
            Ui.Pump(200);
            Assert.False(prompt.Visible);
            Assert.Equal(new[] { "1  S Coffee               1.50" }, Tape);
        }

        [Fact]
        public void APromptClosedRightAfterItIsShownStaysClosed()
        {
            Start();
            TouchToStart.ShowTouchToStart();
            TouchToStart.CloseTouchToStart();
            // A close right after a show must win: polling then finds no visible prompt.
            Assert.Null(Prompt());
        }

        [Fact]
        public void FourPagesOfTenItemsWithEmptyOnesHidden()
        {
            Start();
            // Item 8 is hidden on page 2 but shown on page 0, and item 6 is hidden on page 0, so
            // each page shows or hides its item buttons on its own.
            Assert.Equal(new[] { "Coffee", "Tea", "Food", "Merch" }, Enumerable.Range(0, 4).Select(i => Ui.Find<DemoButton>(main, "btnPage" + i).Text));
            Click("btnPage2");
            Assert.Equal("Biscotti", Ui.Find<DemoButton>(main, "btnItem0").Text);
            Assert.False(Ui.Find<DemoButton>(main, "btnItem8").Visible);
            Click("btnPage0");
            Assert.Equal("White Mocha", Ui.Find<DemoButton>(main, "btnItem8").Text);
            Assert.True(Ui.Find<DemoButton>(main, "btnItem8").Visible);
            Assert.False(Ui.Find<DemoButton>(main, "btnItem6").Visible);
        }

        [Fact]
        public void SizedItemsAskTheSizeAndTheSameItemAndSizeMerge()
        {
            Start();
            // The same item and size merge into one line: two medium Lattes make 3.70 = 2 x 1.85.
            // A large Latte stays on its own line, a closed dialog adds nothing, and Biscotti asks
            // no size, giving three ticket entries.
            Item(0, 2, "btnMed");
            Item(0, 2, "btnMed");
            Item(0, 2, "btnLarge");
            Item(0, 2, null);
            Item(2, 0);
            Assert.Equal(new[] { "2  M Latte                3.70", "1  L Latte                1.85", "1    Biscotti             1.50" }, Tape);
            Assert.Equal(3, Ticket.Count);
        }

        [Fact]
        public void TapeScrollsSelectsAndChangesCounts()
        {
            Start();
            Item(2, 0);
            Item(2, 1);
            Item(2, 2);
            // btnTop and btnBot select the first and last lines, and the display's first line
            // shows the selected line in 20 characters.
            Click("btnTop");
            Assert.Equal(0, List.GetSelection());
            Assert.Equal("1    Biscotti   1.50", Display[0]);
            Click("btnBot");
            Assert.Equal(2, List.GetSelection());
            Ui.Down(List, 2, 1);
            Ui.Up(List, 2, 1);
            Assert.Equal(0, List.GetSelection());
            // Plus raises the count; two minus presses take Biscotti from 2 to 0 and remove its
            // line.
            Click("btnPlus");
            Assert.StartsWith("2    Biscotti", Tape[0]);
            Click("btnMinus");
            Click("btnMinus");
            Assert.Equal(2, Tape.Count);
            Assert.Equal(2, Ticket.Count);
            Click("btnBot");
            Keys("4");
            Assert.Equal("4", Display[0]);
            // Enter sets the typed count on the selected line, giving four Scones at 6.00. A typed
            // 0 leaves two lines, and btnClear then removes the selected Scone, leaving Tart.
            Click("btnEnter");
            Assert.Equal("4    Scone                6.00", Tape[1]);
            Keys("0");
            Click("btnEnter");
            Assert.Equal(2, Tape.Count);
            Click("btnClear");
            Assert.Equal(1, Ticket.Count);
            Assert.StartsWith("1    Tart", Tape.Single());
        }

        [Fact]
        public void KeysWithNothingSelectedChangeNothing()
        {
            Start();
            // With an empty tape and nothing selected, none of these keys add a line or change the
            // display.
            Click("btnPlus");
            Click("btnMinus");
            Click("btnClear");
            Keys("3");
            Click("btnEnter");
            Assert.Empty(Tape);
            Assert.Equal(new[] { "Touch your menu selection", "" }, Display);
        }

        [Fact]
        public void TotalAndTaxOnTheDisplayAndTaxIncludedPrices()
        {
            Start();
            Item(0, 0, "btnSmall");
            Item(3, 0);
            // Only the mug is taxed: 7.75% of 6.95 is 0.539, shown as 0.54, and 1.50 + 6.95 + 0.54
            // = 8.99. Display lines cut the name so each fits in 20 characters.
            Assert.Equal(new[] { "1    Mug - Ce   6.95", "Tax  0.54 Tot   8.99" }, Display);
            // Included mode adds the tax to the taxed line, 6.95 + 0.54 = 7.49, while the coffee
            // stays 1.50 and the total line is unchanged; finally restores NotIncluded in the
            // shared settings.
            Main.lsettings.TaxMode = LocalSettings.TaxDisplayMode.Included;
            try
            {
                Assert.EndsWith("  1.50", Ticket.GetDisplayString(0, 20));
                Assert.EndsWith("  7.49", Ticket.GetDisplayString(1, 20));
                Assert.Equal("Tax  0.54 Tot   8.99", Ticket.GetTotalString(20));
            }
            finally
            {
                Main.lsettings.TaxMode = LocalSettings.TaxDisplayMode.NotIncluded;
            }
        }

        [Fact]
        public void EverySizeLinesUpTheItemName()
        {
            // A ticket on its own, without the form. Each of the five ItemSizes values gives its
            // letter, or a blank for the first, in one column, so every name starts at the same
            // place.
            Ticket ticket = new Ticket();
            foreach (MenuItem.ItemSizes size in Enum.GetValues(typeof(MenuItem.ItemSizes)))
                ticket.Add(new MenuItem("Latte", 1.85f, false, true) { ItemSize = size });
            Assert.Equal(new[] { "1    Latte      1.85", "1  S Latte      1.85", "1  M Latte      1.85", "1  L Latte      1.85", "1  X Latte      1.85" },
                Enumerable.Range(0, 5).Select(i => ticket.GetDisplayString(i, 20)));
        }

        [Fact]
        public void CustomerDisplayIsOpenedOnTheComPortAndClosedAtExit()
        {
            Start();
            // The display's port is named COM plus the ComPort setting but is not open, and
            // selling still works; closing Main must set the Port field to null.
            CustomerDisplay display = Ui.Field<CustomerDisplay>(main, "customerDisplay");
            SerialPort port = Ui.Field<SerialPort>(display, "Port");
            Assert.Equal("COM" + Main.settings.ComPort, port.PortName);
            Assert.False(port.IsOpen);
            Item(2, 0);
            Assert.Single(Tape);
            main.Close();
            Assert.Null(Ui.Field<SerialPort>(display, "Port"));
        }

        [Fact]
        public void CashBelowTheTotalIsRefusedAndEnoughGivesChange()
        {
            Start();
            Item(2, 0);
            Item(2, 1);
            Click("btnPay");
            // Biscotti at 1.50 and the second item make 3.75 with no tax. A tender of 3.70 is
            // refused and the prompt stays, while 5 gives change of 1.25.
            Assert.Equal(new[] { "Swipe card or enter amount for cash", "Tax  0.00 Tot   3.75" }, Display);
            Keys("3.7");
            Click("btnEnter");
            Assert.Equal("Swipe card or enter amount for cash", Display[0]);
            Keys("5");
            Click("btnEnter");
            Assert.Equal(new[] { "Tendered: $5.00", "Change: $1.25" }, Display);
            // After Ui.Pump(1700) the thanks shows, and a later Enter changes neither the tape nor
            // the 3.75 total.
            Ui.Pump(1700);
            Assert.Equal("Thank you", Display[0]);
            // The tendered amount is not typed any more
            Click("btnEnter");
            Assert.StartsWith("1    Biscotti", Tape[0]);
            Assert.Equal(3.75f, Ticket.GetTotal(), 2);
        }

        [Fact]
        public void CashOfTheShownTotalIsEnough()
        {
            Start();
            Item(3, 1);
            Click("btnPay");
            Assert.Equal("Tax  0.77 Tot  10.76", Display[1]);
            // Typing exactly the shown total, tax included, must count as enough and give change
            // of 0.00.
            Keys("10.76");
            Click("btnEnter");
            Assert.Equal("Change: $0.00", Display[1]);
        }

        [Fact]
        public void CardSwipeIsAuthorizedThenThanked()
        {
            Start();
            Item(2, 0);
            // A swipe typed before Pay leaves the display on the sold line.
            Ui.Type(main, "%B41^A?\r");
            Assert.Equal("1    Biscotti   1.50", Display[0]);
            Click("btnPay");
            // After Pay, a full swipe typed into Main shows Authorizing..., and the thanks after
            // Ui.Pump(1700).
            Ui.Type(main, "%B4111111111111111^TEST/CARD^2512?\r");
            Assert.Equal("Authorizing...", Display[0]);
            Ui.Pump(1700);
            Assert.Equal("Thank you", Display[0]);
            // On the next sale the reader's keys reach the sales screen again
            Click("btnNew");
            Assert.NotNull(Prompt());
            TouchToStart.CloseTouchToStart();
            Ui.Pump(200);
            Item(2, 1);
            Click("btnPay");
            Assert.True(main.ContainsFocus);
        }

        [Fact]
        public void NewEmptiesTapeTicketAndDisplayAndShowsThePromptAgain()
        {
            Start();
            Item(2, 0);
            Item(2, 1);
            Click("btnNew");
            Assert.Empty(Tape);
            Assert.Equal(0, Ticket.Count);
            // A new sale resets the display to its first prompt line and an empty second line.
            Assert.Equal(new[] { "Touch your menu selection", "" }, Display);
            Assert.NotNull(Prompt());
        }

        [Fact]
        public void ExitClosesAndNoexitHidesIt()
        {
            // With g_noExit set, the exit button is hidden, and that form is closed by hand. A
            // second Start with the flag cleared uses btnExit, which must dispose Main.
            Program.g_noExit = true;
            Start();
            Assert.False(Ui.Find<DemoButton>(main, "btnExit").Visible);
            main.Close();
            Program.g_noExit = false;
            Start();
            Click("btnExit");
            Assert.True(main.IsDisposed);
        }
    }
}
