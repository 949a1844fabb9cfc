using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace VelbeTec
{
    public class Main : System.Windows.Forms.Form
    {
        public delegate void DelegateNextStage(Stages stage);
        private DelegateNextStage delegateNextStage;

        private System.ComponentModel.IContainer components = null;

        // timeout timers
        static System.Windows.Forms.Timer timeoutTimer = new System.Windows.Forms.Timer();

        public enum Stages : int
        {
            None,
            Start,
            Identify,
            Swipe,
            Keypad,
            Accept,
            TryAgain,
            Wait,
            BagCheck,
            Seating,
            BoardingPass,
            ThankYou,
            Exit
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Main form
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = VelbeTec.Properties.Resources.MainBack;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.Font = new Font( "Arial Narrow", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)) );
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding( 6 );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Main";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "VelbeTec";
            this.Load += new System.EventHandler( this.Main_Load );
            this.ResumeLayout( false );
        }
        #endregion


        /// <summary>
        /// The first stage shown after Load.
        /// </summary>
        Stages nextStage = Stages.Start;

        //--- Constructor ---

        //
        //  Main construction
        //
        public Main()
        {
            InitializeComponent();

            // keep on top, Windows dialogs too ;-)
            TopMost = true;

            // Size and put in the correct place
            Location = new Point( Program.g_rScreen.X, Program.g_rScreen.Y );
            // Maximized state is set and an explicit size is given from the configured screen
            // rectangle.
            WindowState = FormWindowState.Maximized;
            Size = new Size( Program.g_rScreen.Width, Program.g_rScreen.Height );

            // add a event handler so stages can provide us with the next stage to show
            delegateNextStage = new DelegateNextStage( InternalNextStage );

            // add and start our demo or test timeout timer if needed
            if( Program.g_timeout == true )
            {
                // The Tick handler is attached only when the timeout is enabled. ResetTimeout
                // still starts the timer otherwise, but nothing happens on a tick.
                timeoutTimer.Tick += new System.EventHandler( TimeoutTimerEventProcessor );
                // 120000 ms is two minutes.
                timeoutTimer.Interval = 120000;
                timeoutTimer.Start();
            }
        }


        //-------------------------
        //
        //  Main stage/dialog handling 
        //

        private void InternalNextStage( Stages stage )
        {
            // This only records the choice; the loop in Main_Load reads it once the current dialog
            // returns.
            nextStage = stage;
        }


        /// <summary>
        /// Stopping and starting restarts the count, so the two minutes run from the latest stage
        /// change. Touches within one stage do not extend it.
        /// </summary>
        private void ResetTimeout()
        {
            timeoutTimer.Stop();
            timeoutTimer.Start();
        }


        private void TimeoutTimerEventProcessor( Object myObject, EventArgs myEventArgs )
        {
            // time out, close for now: the stage on top closes and leaves Exit as the next stage
            Application.OpenForms[ Application.OpenForms.Count - 1 ].Close();
        }

        private void Main_Load( object sender, EventArgs e )
        {
            // show stages and dialogs as needed.  Each stage will provide us with the
            // next stage so we can continue with the correct one.  All will provide a
            // 'Exit' stage to quit the main window and this app; None quits as well.
            Form stage = null;
            // Every stage runs as a modal dialog inside Load, so each pass blocks until that stage
            // closes. A stage must report its successor through the delegate before closing;
            // otherwise nextStage keeps its value and the same stage is built and shown again.
            while( nextStage != Stages.Exit && nextStage != Stages.None )
            {
                // keep resetting our timeout while we are doing stages
                ResetTimeout();

                // delete the last stage
                if( stage != null )
                {
                    // A form shown with ShowDialog is hidden, not disposed, when it closes, so the
                    // previous stage is released here before the next one is created.
                    stage.Dispose();
                    stage = null;
                }

                // create the stage we need now
                switch( nextStage )
                {
                    case Stages.None:
                    case Stages.Exit:
                        // we are done .....
                        Close();
                        break;

                    case Stages.Start:
                        // This runs each time the flow returns to Start, not just once.
                        Program.StartUp();
                        stage = new StartStage( delegateNextStage );
                        break;

                    case Stages.Identify:
                        Program.Swoosh();
                        stage = new IdentifyStage( delegateNextStage );
                        break;

                    case Stages.Swipe:
                        Program.Swoosh();
                        stage = new SwipeStage( delegateNextStage );
                        break;

                    case Stages.Keypad:
                        Program.Swoosh();
                        stage = new KeypadStage( delegateNextStage );
                        break;

                    case Stages.Accept:
                        Program.Swoosh();
                        stage = new AcceptStage( delegateNextStage );
                        break;

                    case Stages.TryAgain:
                        Program.Swoosh();
                        stage = new TryAgainStage( delegateNextStage );
                        break;

                    case Stages.Wait:
                        Program.Swoosh();
                        stage = new WaitStage( delegateNextStage );
                        break;

                    case Stages.BagCheck:
                        Program.Swoosh();
                        stage = new BagsStage( delegateNextStage );
                        break;

                    case Stages.Seating:
                        Program.Swoosh();
                        stage = new SeatStage( delegateNextStage );
                        break;

                    case Stages.BoardingPass:
                        // this one is special, we print a bit first, then move on
                        Program.Swoosh();
                        // The BoardingPass stage is shown with the printing screen.
                        stage = new PrintingStage( delegateNextStage );
                        break;

                    case Stages.ThankYou:
                        Program.Swoosh();
                        stage = new ThankYouStage( delegateNextStage );
                        break;
                }

                // show the stage
                if( stage != null )
                    stage.ShowDialog();
            }
            if( stage != null )
                stage.Dispose();

            // all done; the form closes once Load has returned
            BeginInvoke( new MethodInvoker( Close ) );
        }
    }
}
