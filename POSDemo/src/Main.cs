/*
 * The sales screen keeps one ticket, whose lines the tape lists and the two-line display shows.
 * The customer display mirrors those two lines. Menu item buttons add to the ticket, and the
 * tape's selection picks the line that Plus, Minus, Clear and Enter act on. Keypad keys build the
 * entry string, which Enter reads either as a line count or, after Pay, as cash tendered. A card
 * reader's closing Return ends a card payment instead. The fields page, entry and paying hold the
 * screen's state, and ShowLine resets entry and paying whenever it redraws.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace POSDemo
{
    /// <summary>
    /// The sales screen: menu, ticket tape, two-line display, keypad and payment.
    /// </summary>
    public class Main : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared statically; the constructor reads its ComPort to open the customer display.
        /// </summary>
        public static POSSettings settings = new POSSettings();
        public static LocalSettings lsettings = new LocalSettings();

        private POSDisplay displayPOS;
        private LormeDor.DemoList listTape;
        private LormeDor.DemoButton btnTop;
        private LormeDor.DemoButton btnPlus;
        private LormeDor.DemoButton btnMinus;
        private LormeDor.DemoButton btnBot;
        private LormeDor.DemoButton btn7;
        private LormeDor.DemoButton btn8;
        private LormeDor.DemoButton btn9;
        private LormeDor.DemoButton btnClear;
        private LormeDor.DemoButton btn4;
        private LormeDor.DemoButton btn5;
        private LormeDor.DemoButton btn6;
        private LormeDor.DemoButton btnEnter;
        private LormeDor.DemoButton btn1;
        private LormeDor.DemoButton btn2;
        private LormeDor.DemoButton btn3;
        private LormeDor.DemoButton btnPay;
        private LormeDor.DemoButton btn0;
        private LormeDor.DemoButton btnPoint;
        private LormeDor.DemoButton btnNew;
        private LormeDor.DemoButton btnExit;
        private LormeDor.DemoButton btnPage0;
        private LormeDor.DemoButton btnPage1;
        private LormeDor.DemoButton btnPage2;
        private LormeDor.DemoButton btnPage3;
        private LormeDor.DemoButton btnItem0;
        private LormeDor.DemoButton btnItem1;
        private LormeDor.DemoButton btnItem2;
        private LormeDor.DemoButton btnItem3;
        private LormeDor.DemoButton btnItem4;
        private LormeDor.DemoButton btnItem5;
        private LormeDor.DemoButton btnItem6;
        private LormeDor.DemoButton btnItem7;
        private LormeDor.DemoButton btnItem8;
        private LormeDor.DemoButton btnItem9;
        private System.Windows.Forms.Timer timerThanks;
        private System.ComponentModel.IContainer components = null;

        private LormeDor.DemoButton[] pageButtons;
        private LormeDor.DemoButton[] itemButtons;
        private LormeDor.CustomerDisplay customerDisplay = new LormeDor.CustomerDisplay();
        private Ticket ticket = new Ticket();
        /// <summary>
        /// Index into the first dimension of MenuData, kept within the four page buttons.
        /// </summary>
        private int page = 0;               // Menu page shown
        /// <summary>
        /// Built as text, for example keys 1, 2 and . give "12."; it is parsed only when Enter is
        /// pressed.
        /// </summary>
        private string entry = "";          // Digits typed on the keypad
        private bool paying = false;        // After Pay, Enter takes the cash tendered

        // The localization file named in Settings.xml is read once, after Settings.xml
        static Main()
        {
            lsettings.ReadSettings();
        }

        public Main()
        {
            InitializeComponent();

            // Array.IndexOf on these arrays turns a clicked button into its page or item index, so
            // their order must match MenuTitle and the MenuData columns.
            pageButtons = new LormeDor.DemoButton[] { btnPage0, btnPage1, btnPage2, btnPage3 };
            itemButtons = new LormeDor.DemoButton[] { btnItem0, btnItem1, btnItem2, btnItem3, btnItem4,
                btnItem5, btnItem6, btnItem7, btnItem8, btnItem9 };

            // Every button gets the normal font first; the page buttons are then given the menu
            // font, so this order matters.
            foreach (Control c in Controls)
                if (c is LormeDor.DemoButton)
                {
                    ((LormeDor.DemoButton)c).FontName = lsettings.NormalFont;
                    ((LormeDor.DemoButton)c).ShowCursor(Program.g_showCursor);
                }
            // MenuTitle must hold at least four titles, one for each page button.
            for (int i = 0; i < 4; i++)
            {
                pageButtons[i].FontName = lsettings.MenuFont;
                pageButtons[i].Text = lsettings.MenuTitle[i];
            }
            btnTop.Text = lsettings.GetLocalString("Top");
            btnBot.Text = lsettings.GetLocalString("Bot");
            btnClear.Text = lsettings.GetLocalString("Clear");
            btnEnter.Text = lsettings.GetLocalString("Enter");
            btnPay.Text = lsettings.GetLocalString("Pay");
            btnNew.Text = lsettings.GetLocalString("New");

            displayPOS.FontName = lsettings.DisplayFont;
            displayPOS.SetNumberOfLines(2);
            listTape.FontName = lsettings.TapeFont;

            if (Program.g_noExit)
                btnExit.Hide();

            TopMost = true;
            // The form is placed and sized to Program.g_rScreen; Main_Load then scales the 800x600
            // layout to that size.
            Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
            WindowState = FormWindowState.Maximized;
            Size = new Size(Program.g_rScreen.Width, Program.g_rScreen.Height);
            if (Program.g_showCursor == false)
                Cursor = new Cursor("NULL.CUR");

            // Opened before the first ShowText so the start prompt reaches it too; Main_FormClosed
            // closes it.
            customerDisplay.Open(settings.ComPort);
            customerDisplay.Reset();

            // With the ticket still empty, ShowLine(-1) shows the "Touch selection" prompt.
            ShowPage(0);
            ShowLine(-1);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.displayPOS = new POSDemo.POSDisplay();
            this.listTape = new LormeDor.DemoList();
            this.btnTop = new LormeDor.DemoButton();
            this.btnPlus = new LormeDor.DemoButton();
            this.btnMinus = new LormeDor.DemoButton();
            this.btnBot = new LormeDor.DemoButton();
            this.btn7 = new LormeDor.DemoButton();
            this.btn8 = new LormeDor.DemoButton();
            this.btn9 = new LormeDor.DemoButton();
            this.btnClear = new LormeDor.DemoButton();
            this.btn4 = new LormeDor.DemoButton();
            this.btn5 = new LormeDor.DemoButton();
            this.btn6 = new LormeDor.DemoButton();
            this.btnEnter = new LormeDor.DemoButton();
            this.btn1 = new LormeDor.DemoButton();
            this.btn2 = new LormeDor.DemoButton();
            this.btn3 = new LormeDor.DemoButton();
            this.btnPay = new LormeDor.DemoButton();
            this.btn0 = new LormeDor.DemoButton();
            this.btnPoint = new LormeDor.DemoButton();
            this.btnNew = new LormeDor.DemoButton();
            this.btnExit = new LormeDor.DemoButton();
            this.btnPage0 = new LormeDor.DemoButton();
            this.btnPage1 = new LormeDor.DemoButton();
            this.btnPage2 = new LormeDor.DemoButton();
            this.btnPage3 = new LormeDor.DemoButton();
            this.btnItem0 = new LormeDor.DemoButton();
            this.btnItem1 = new LormeDor.DemoButton();
            this.btnItem2 = new LormeDor.DemoButton();
            this.btnItem3 = new LormeDor.DemoButton();
            this.btnItem4 = new LormeDor.DemoButton();
            this.btnItem5 = new LormeDor.DemoButton();
            this.btnItem6 = new LormeDor.DemoButton();
            this.btnItem7 = new LormeDor.DemoButton();
            this.btnItem8 = new LormeDor.DemoButton();
            this.btnItem9 = new LormeDor.DemoButton();
            this.timerThanks = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // displayPOS
            // 
            this.displayPOS.ForeColor = System.Drawing.Color.Lime;
            this.displayPOS.Location = new System.Drawing.Point(20, 15);
            this.displayPOS.Name = "displayPOS";
            this.displayPOS.Size = new System.Drawing.Size(360, 90);
            // 
            // listTape
            // 
            this.listTape.Location = new System.Drawing.Point(20, 115);
            this.listTape.Name = "listTape";
            this.listTape.Size = new System.Drawing.Size(290, 260);
            this.listTape.DemoListStateEcho += new LormeDor.DemoListStateChangedHandler(this.listTape_DemoListStateEcho);
            // 
            // btnTop
            // 
            this.btnTop.Location = new System.Drawing.Point(320, 115);
            this.btnTop.Name = "btnTop";
            this.btnTop.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnTop.Size = new System.Drawing.Size(70, 60);
            this.btnTop.Click += new System.EventHandler(this.btnTop_Click);
            // 
            // btnPlus
            // 
            this.btnPlus.Location = new System.Drawing.Point(320, 182);
            this.btnPlus.Name = "btnPlus";
            this.btnPlus.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnPlus.Size = new System.Drawing.Size(70, 60);
            this.btnPlus.Text = "+";
            this.btnPlus.Click += new System.EventHandler(this.btnPlus_Click);
            // 
            // btnMinus
            // 
            this.btnMinus.Location = new System.Drawing.Point(320, 249);
            this.btnMinus.Name = "btnMinus";
            this.btnMinus.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnMinus.Size = new System.Drawing.Size(70, 60);
            this.btnMinus.Text = "-";
            this.btnMinus.Click += new System.EventHandler(this.btnMinus_Click);
            // 
            // btnBot
            // 
            this.btnBot.Location = new System.Drawing.Point(320, 316);
            this.btnBot.Name = "btnBot";
            this.btnBot.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnBot.Size = new System.Drawing.Size(70, 60);
            this.btnBot.Click += new System.EventHandler(this.btnBot_Click);
            // 
            // btn7
            // 
            this.btn7.Location = new System.Drawing.Point(20, 385);
            this.btn7.Name = "btn7";
            this.btn7.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn7.Size = new System.Drawing.Size(75, 48);
            this.btn7.Text = "7";
            this.btn7.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btn8
            // 
            this.btn8.Location = new System.Drawing.Point(100, 385);
            this.btn8.Name = "btn8";
            this.btn8.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn8.Size = new System.Drawing.Size(75, 48);
            this.btn8.Text = "8";
            this.btn8.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btn9
            // 
            this.btn9.Location = new System.Drawing.Point(180, 385);
            this.btn9.Name = "btn9";
            this.btn9.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn9.Size = new System.Drawing.Size(75, 48);
            this.btn9.Text = "9";
            this.btn9.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(260, 385);
            this.btnClear.Name = "btnClear";
            this.btnClear.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnClear.Size = new System.Drawing.Size(130, 48);
            this.btnClear.TextHeight = 0.6D;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btn4
            // 
            this.btn4.Location = new System.Drawing.Point(20, 438);
            this.btn4.Name = "btn4";
            this.btn4.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn4.Size = new System.Drawing.Size(75, 48);
            this.btn4.Text = "4";
            this.btn4.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btn5
            // 
            this.btn5.Location = new System.Drawing.Point(100, 438);
            this.btn5.Name = "btn5";
            this.btn5.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn5.Size = new System.Drawing.Size(75, 48);
            this.btn5.Text = "5";
            this.btn5.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btn6
            // 
            this.btn6.Location = new System.Drawing.Point(180, 438);
            this.btn6.Name = "btn6";
            this.btn6.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn6.Size = new System.Drawing.Size(75, 48);
            this.btn6.Text = "6";
            this.btn6.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btnEnter
            // 
            this.btnEnter.Location = new System.Drawing.Point(260, 438);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnEnter.Size = new System.Drawing.Size(130, 48);
            this.btnEnter.TextHeight = 0.6D;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // btn1
            // 
            this.btn1.Location = new System.Drawing.Point(20, 491);
            this.btn1.Name = "btn1";
            this.btn1.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn1.Size = new System.Drawing.Size(75, 48);
            this.btn1.Text = "1";
            this.btn1.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btn2
            // 
            this.btn2.Location = new System.Drawing.Point(100, 491);
            this.btn2.Name = "btn2";
            this.btn2.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn2.Size = new System.Drawing.Size(75, 48);
            this.btn2.Text = "2";
            this.btn2.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btn3
            // 
            this.btn3.Location = new System.Drawing.Point(180, 491);
            this.btn3.Name = "btn3";
            this.btn3.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn3.Size = new System.Drawing.Size(75, 48);
            this.btn3.Text = "3";
            this.btn3.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btnPay
            // 
            this.btnPay.Location = new System.Drawing.Point(260, 491);
            this.btnPay.Name = "btnPay";
            this.btnPay.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnPay.Size = new System.Drawing.Size(130, 48);
            this.btnPay.TextHeight = 0.6D;
            this.btnPay.Click += new System.EventHandler(this.btnPay_Click);
            // 
            // btn0
            // 
            this.btn0.Location = new System.Drawing.Point(20, 544);
            this.btn0.Name = "btn0";
            this.btn0.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btn0.Size = new System.Drawing.Size(155, 48);
            this.btn0.Text = "0";
            this.btn0.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btnPoint
            // 
            this.btnPoint.Location = new System.Drawing.Point(180, 544);
            this.btnPoint.Name = "btnPoint";
            this.btnPoint.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnPoint.Size = new System.Drawing.Size(75, 48);
            this.btnPoint.Text = ".";
            this.btnPoint.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(260, 544);
            this.btnNew.Name = "btnNew";
            this.btnNew.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnNew.Size = new System.Drawing.Size(130, 48);
            this.btnNew.TextHeight = 0.6D;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(730, 8);
            this.btnExit.Name = "btnExit";
            this.btnExit.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnExit.Size = new System.Drawing.Size(60, 45);
            this.btnExit.Text = "X";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnPage0
            // 
            this.btnPage0.Location = new System.Drawing.Point(410, 62);
            this.btnPage0.Name = "btnPage0";
            this.btnPage0.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnPage0.Size = new System.Drawing.Size(89, 55);
            this.btnPage0.TextHeight = 0.4D;
            this.btnPage0.Click += new System.EventHandler(this.btnPage_Click);
            // 
            // btnPage1
            // 
            this.btnPage1.Location = new System.Drawing.Point(507, 62);
            this.btnPage1.Name = "btnPage1";
            this.btnPage1.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnPage1.Size = new System.Drawing.Size(89, 55);
            this.btnPage1.TextHeight = 0.4D;
            this.btnPage1.Click += new System.EventHandler(this.btnPage_Click);
            // 
            // btnPage2
            // 
            this.btnPage2.Location = new System.Drawing.Point(604, 62);
            this.btnPage2.Name = "btnPage2";
            this.btnPage2.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnPage2.Size = new System.Drawing.Size(89, 55);
            this.btnPage2.TextHeight = 0.4D;
            this.btnPage2.Click += new System.EventHandler(this.btnPage_Click);
            // 
            // btnPage3
            // 
            this.btnPage3.Location = new System.Drawing.Point(701, 62);
            this.btnPage3.Name = "btnPage3";
            this.btnPage3.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnPage3.Size = new System.Drawing.Size(89, 55);
            this.btnPage3.TextHeight = 0.4D;
            this.btnPage3.Click += new System.EventHandler(this.btnPage_Click);
            // 
            // btnItem0
            // 
            this.btnItem0.Location = new System.Drawing.Point(410, 127);
            this.btnItem0.Name = "btnItem0";
            this.btnItem0.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem0.Size = new System.Drawing.Size(185, 86);
            this.btnItem0.TextHeight = 0.35D;
            this.btnItem0.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // btnItem1
            // 
            this.btnItem1.Location = new System.Drawing.Point(410, 221);
            this.btnItem1.Name = "btnItem1";
            this.btnItem1.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem1.Size = new System.Drawing.Size(185, 86);
            this.btnItem1.TextHeight = 0.35D;
            this.btnItem1.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // btnItem2
            // 
            this.btnItem2.Location = new System.Drawing.Point(410, 315);
            this.btnItem2.Name = "btnItem2";
            this.btnItem2.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem2.Size = new System.Drawing.Size(185, 86);
            this.btnItem2.TextHeight = 0.35D;
            this.btnItem2.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // btnItem3
            // 
            this.btnItem3.Location = new System.Drawing.Point(410, 409);
            this.btnItem3.Name = "btnItem3";
            this.btnItem3.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem3.Size = new System.Drawing.Size(185, 86);
            this.btnItem3.TextHeight = 0.35D;
            this.btnItem3.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // btnItem4
            // 
            this.btnItem4.Location = new System.Drawing.Point(410, 503);
            this.btnItem4.Name = "btnItem4";
            this.btnItem4.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem4.Size = new System.Drawing.Size(185, 86);
            this.btnItem4.TextHeight = 0.35D;
            this.btnItem4.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // btnItem5
            // 
            this.btnItem5.Location = new System.Drawing.Point(605, 127);
            this.btnItem5.Name = "btnItem5";
            this.btnItem5.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem5.Size = new System.Drawing.Size(185, 86);
            this.btnItem5.TextHeight = 0.35D;
            this.btnItem5.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // btnItem6
            // 
            this.btnItem6.Location = new System.Drawing.Point(605, 221);
            this.btnItem6.Name = "btnItem6";
            this.btnItem6.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem6.Size = new System.Drawing.Size(185, 86);
            this.btnItem6.TextHeight = 0.35D;
            this.btnItem6.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // btnItem7
            // 
            this.btnItem7.Location = new System.Drawing.Point(605, 315);
            this.btnItem7.Name = "btnItem7";
            this.btnItem7.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem7.Size = new System.Drawing.Size(185, 86);
            this.btnItem7.TextHeight = 0.35D;
            this.btnItem7.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // btnItem8
            // 
            this.btnItem8.Location = new System.Drawing.Point(605, 409);
            this.btnItem8.Name = "btnItem8";
            this.btnItem8.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem8.Size = new System.Drawing.Size(185, 86);
            this.btnItem8.TextHeight = 0.35D;
            this.btnItem8.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // btnItem9
            // 
            this.btnItem9.Location = new System.Drawing.Point(605, 503);
            this.btnItem9.Name = "btnItem9";
            this.btnItem9.NormalImage = global::POSDemo.Properties.Resources.Transparent;
            this.btnItem9.Size = new System.Drawing.Size(185, 86);
            this.btnItem9.TextHeight = 0.35D;
            this.btnItem9.Click += new System.EventHandler(this.btnItem_Click);
            // 
            // timerThanks
            // 
            this.timerThanks.Interval = 1500;
            this.timerThanks.Tick += new System.EventHandler(this.timerThanks_Tick);
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.btnItem9);
            this.Controls.Add(this.btnItem8);
            this.Controls.Add(this.btnItem7);
            this.Controls.Add(this.btnItem6);
            this.Controls.Add(this.btnItem5);
            this.Controls.Add(this.btnItem4);
            this.Controls.Add(this.btnItem3);
            this.Controls.Add(this.btnItem2);
            this.Controls.Add(this.btnItem1);
            this.Controls.Add(this.btnItem0);
            this.Controls.Add(this.btnPage3);
            this.Controls.Add(this.btnPage2);
            this.Controls.Add(this.btnPage1);
            this.Controls.Add(this.btnPage0);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnPoint);
            this.Controls.Add(this.btn0);
            this.Controls.Add(this.btnPay);
            this.Controls.Add(this.btn3);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.btnEnter);
            this.Controls.Add(this.btn6);
            this.Controls.Add(this.btn5);
            this.Controls.Add(this.btn4);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btn9);
            this.Controls.Add(this.btn8);
            this.Controls.Add(this.btn7);
            this.Controls.Add(this.btnBot);
            this.Controls.Add(this.btnMinus);
            this.Controls.Add(this.btnPlus);
            this.Controls.Add(this.btnTop);
            this.Controls.Add(this.listTape);
            this.Controls.Add(this.displayPOS);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "POSDemo";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Main_FormClosed);
            this.Load += new System.EventHandler(this.Main_Load);
            this.Shown += new System.EventHandler(this.Main_Shown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Main_KeyPress);
            this.ResumeLayout(false);

        }
        #endregion

        // The form has its full-screen size now: scale the 800x600 layout to it
        private void Main_Load(object sender, System.EventArgs e)
        {
            // Runs after the constructor has set the full-screen size, so each control scales to
            // the final form size.
            foreach (Control c in Controls)
                if (c is LormeDor.DemoButton)
                    ((LormeDor.DemoButton)c).SetFinalSize();
            displayPOS.SetFinalSize();
            listTape.SetFinalSize();
        }

        private void Main_Shown(object sender, System.EventArgs e)
        {
            // The touch-to-start screen covers the sales screen until an item is pressed.
            TouchToStart.ShowTouchToStart();
        }

        private void Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            TouchToStart.CloseTouchToStart();
            customerDisplay.Close();
        }

        // Shows the ten items of a menu page; an item without a name is hidden
        private void ShowPage(int newPage)
        {
            page = newPage;
            // Each page holds ten items, MenuData[page, 0] to MenuData[page, 9].
            for (int i = 0; i < 10; i++)
            {
                // FontName sizes the font afresh for the new name
                itemButtons[i].FontName = lsettings.MenuFont;
                itemButtons[i].Text = lsettings.MenuData[page, i].Item;
                itemButtons[i].Visible = (itemButtons[i].Text != "");
            }
        }

        // Shows a line on the display, and on the customer display cut to its 20 characters
        private void ShowText(int line, string text)
        {
            displayPOS.SetLine(line, text);
            // Padding before Substring keeps Substring from failing on short text: "Total 4.50" is
            // padded to 20 characters, and a 25-character text keeps its first 20.
            customerDisplay.SetText(line, text.PadRight(20).Substring(0, 20));
        }

        // Shows a ticket line and the total, or asks for a selection while the ticket is empty
        private void ShowLine(int index)
        {
            // Any redraw through here cancels a pending payment and drops typed digits.
            paying = false;
            entry = "";
            if (ticket.Count == 0)
            {
                ShowText(0, lsettings.GetLocalString("Touch selection"));
                ShowText(1, "");
            }
            else
            {
                ShowText(0, ticket.GetDisplayString(index, 20));
                ShowText(1, ticket.GetTotalString(20));
            }
        }

        // Puts the selected line on the tape again after its count changed, or takes it off when
        // the ticket dropped it
        private void ShowSelected(int lines)
        {
            // The caller passes the line count from before the change. If the ticket now has fewer
            // lines, the selected row is removed; for example, 3 before and 2 after.
            int index = listTape.GetSelection();
            if (ticket.Count < lines)
                listTape.RemoveItem(index);
            else if (index >= 0)
                listTape.ChangeItem(index, ticket.GetDisplayString(index, 30));
            // The selection is read again because RemoveItem may have changed it.
            ShowLine(listTape.GetSelection());
        }

        private void btnPage_Click(object sender, System.EventArgs e)
        {
            ShowPage(Array.IndexOf(pageButtons, sender));
        }

        private void btnItem_Click(object sender, System.EventArgs e)
        {
            TouchToStart.CloseTouchToStart();

            // The item is taken from the current page and the column of the pressed button.
            MenuItem item = new MenuItem(lsettings.MenuData[page, Array.IndexOf(itemButtons, sender)]);
            if (item.Sizes)
            {
                // A dialog closed without a size adds nothing
                Sizes sizes = new Sizes();
                // Modal, so nothing is added until the size dialog closes.
                sizes.ShowDialog();
                item.ItemSize = sizes.GetSize();
                sizes.Dispose();
                if (item.ItemSize == MenuItem.ItemSizes.none)
                    return;
            }

            // Add may return an existing line's index without adding a line. With 3 lines before
            // and still 3 after, the existing row on the tape is updated instead of a new row
            // being appended.
            int lines = ticket.Count;
            int index = ticket.Add(item);
            if (ticket.Count > lines)
                listTape.AddItem(ticket.GetDisplayString(index, 30));
            else
                listTape.ChangeItem(index, ticket.GetDisplayString(index, 30));
            listTape.SetSelection(index);
            ShowLine(index);
        }

        private void listTape_DemoListStateEcho(object sender, LormeDor.DemoListStateEventArgs e)
        {
            // Picking a tape row redraws that line, which also cancels a payment in progress.
            ShowLine(e.SelectedItem);
        }

        private void btnTop_Click(object sender, System.EventArgs e)
        {
            listTape.ScrollToTop();
        }

        private void btnBot_Click(object sender, System.EventArgs e)
        {
            listTape.ScrollToBottom();
        }

        private void btnPlus_Click(object sender, System.EventArgs e)
        {
            // Plus only raises a count, so passing the current count never removes a row.
            ticket.IncCount(listTape.GetSelection());
            ShowSelected(ticket.Count);
        }

        private void btnMinus_Click(object sender, System.EventArgs e)
        {
            // Taken before DecCount so ShowSelected can tell whether the line was dropped.
            int lines = ticket.Count;
            ticket.DecCount(listTape.GetSelection());
            ShowSelected(lines);
        }

        private void btnKey_Click(object sender, System.EventArgs e)
        {
            // Appends the button's caption, which is a digit or the point.
            entry += ((Control)sender).Text;
            ShowText(0, entry);
        }

        // Clear drops what was typed, or else the selected line
        private void btnClear_Click(object sender, System.EventArgs e)
        {
            int lines = ticket.Count;
            // While digits are typed or a payment is pending, the ticket is left alone;
            // ShowSelected then clears the entry and cancels paying through ShowLine.
            if (entry == "" && !paying)
                ticket.Remove(listTape.GetSelection());
            ShowSelected(lines);
        }

        // Enter sets the selected line's count, or after Pay takes the cash tendered
        private void btnEnter_Click(object sender, System.EventArgs e)
        {
            int count;
            decimal tendered;
            // Rounded to cents, away from zero: 12.345 becomes 12.35, the amount the change is
            // worked from.
            decimal total = Math.Round((decimal)ticket.GetTotal(), 2, MidpointRounding.AwayFromZero);

            if (!paying)
            {
                // An entry that is not a whole number, such as "" or "2.5", leaves the count
                // unchanged, but the entry is still cleared.
                if (int.TryParse(entry, out count))
                    ticket.SetCount(listTape.GetSelection(), count);
                ShowSelected(ticket.Count);
            }
            else if (decimal.TryParse(entry, NumberStyles.Number, CultureInfo.InvariantCulture, out tendered) && tendered >= total)
            {
                ShowText(0, lsettings.GetLocalString("Tendered:") + " " + lsettings.CurrencySymbol + tendered.ToString("F2"));
                ShowText(1, lsettings.GetLocalString("Change:") + " " + lsettings.CurrencySymbol + (tendered - total).ToString("F2"));
                paying = false;
                entry = "";
                timerThanks.Start();
            }
            else
                btnPay_Click(sender, e);    // Less than the total is refused
        }

        // The sales screen takes the keyboard focus, so the card reader's keys reach Main_KeyPress
        private void btnPay_Click(object sender, System.EventArgs e)
        {
            btnPay.Focus();
            paying = true;
            entry = "";
            ShowText(0, lsettings.GetLocalString("Swipe card"));
            ShowText(1, ticket.GetTotalString(20));
        }

        // A card reader types the card's data and ends it with Return
        private void Main_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Characters before Return are ignored and not stored. Every key is marked handled, so
            // none reach the buttons.
            if (paying && e.KeyChar == '\r')
            {
                paying = false;
                ShowText(0, lsettings.GetLocalString("Authorizing..."));
                timerThanks.Start();
            }
            e.Handled = true;
        }

        // The reader's closing Return goes on to Main_KeyPress instead of pressing the button
        // touched last
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Returning false applies to every dialog key, including Tab and the arrow keys.
            return false;
        }

        private void timerThanks_Tick(object sender, System.EventArgs e)
        {
            // Stopped on the first tick, so each Start yields a single message.
            timerThanks.Stop();
            ShowText(0, lsettings.GetLocalString("Thank you"));
        }

        private void btnNew_Click(object sender, System.EventArgs e)
        {
            // Stopped so a pending tick cannot write the thanks message over the next sale.
            timerThanks.Stop();
            ticket.Clear();
            listTape.ClearItems();
            // Closing first lets ShowTouchToStart bring the touch-to-start screen up afresh.
            TouchToStart.CloseTouchToStart();
            TouchToStart.ShowTouchToStart();
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
