/*
 * A full-screen touch paint window. Picture buttons pick a tool family, and tapping the active
 * family again cycles its variant. Each choice is pushed both to the PaintSurface, which draws,
 * and to a floating ToolPreview. The width and colour controls feed their changes to the same two
 * targets. Showing the preview stops a shared one-second timer; a selection or a control's done
 * event restarts it, and its tick hides the preview. Undo is enabled by the surface's change event
 * and disabled after one undo.
 */
namespace TouchPaint
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

	public class Main : System.Windows.Forms.Form
	{
		private LormeDor.DemoPicture picBrushSolid;
		private LormeDor.DemoPicture picBrushStippled;
		private LormeDor.DemoPicture picBrushShapes;
		private LormeDor.DemoPicture picBrushCaligraphy;
		private LormeDor.DemoPicture picEraser;
		private ToolWidth ctrlToolWidth;
		private ToolColor ctrlToolColor;
		private PaintSurface ctrlPaintSurface;
		private LormeDor.DemoPicture picClear;
		private LormeDor.DemoPicture picPaintCan;
		private LormeDor.DemoPicture picUndo;
		private LormeDor.DemoPicture picExit;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        
		/// <summary>
		/// The current family and each family's variant are kept apart, so a family's last variant
		/// comes back when it is picked again.
		/// </summary>
		private PaintTools currTool = PaintTools.PAINT_BRUSH;
		private BrushTools currBrush = BrushTools.BRUSH_SOLID;
		private StippleTools currStipple = StippleTools.STIPPLE_1;
		private ShapeTools currShape = ShapeTools.SHAPE_CIRCLE;
		private CaligraphyTools currCaligraphy = CaligraphyTools.CALIGRAPHY_1;
		private ToolPreview preview = new ToolPreview();
		/// <summary>
		/// Guards the one-time sizing in Main_ClientSizeChanged, which the constructor can also
		/// call directly.
		/// </summary>
		private bool notInitted = true;
		/// <summary>
		/// Static, so every Main instance shares it, while each constructor adds its own Tick
		/// handler to it.
		/// </summary>
		private static Timer previewTimer = new Timer();

		/// <summary>
		/// The solid-brush button toggles between these two.
		/// </summary>
		public enum BrushTools : int
		{
			BRUSH_SOLID = 0,
			BRUSH_FEATHERED = 1,
		}

		public enum CaligraphyTools : int
		{
			CALIGRAPHY_1 = 0,
			CALIGRAPHY_2 = 1,
		}

		/// <summary>
		/// SelectTool switches on these to decide which button gets its selected image.
		/// </summary>
		public enum PaintTools : int
		{
			ERASER = 0,
			PAINT_BRUSH = 1,
			PAINT_STIPPLED = 2,
			PAINT_SHAPES = 3,
			PAINT_CALIGRAPHY = 4,
			PAINT_FILL = 5,
		}

		public enum ShapeTools : int
		{
			SHAPE_CIRCLE = 0,
			SHAPE_HEART = 1,
			SHAPE_PAW = 2,
		}

		public enum StippleTools : int
		{
			STIPPLE_1 = 0,
			STIPPLE_2 = 1,
			STIPPLE_3 = 2,
		}

		/// <summary>
		/// Values passed to the winmm PlaySound call; the sound helpers below use only SND_NOWAIT.
		/// </summary>
		[Flags]
		public enum PlaySoundFlags : int
		{
			SND_SYNC = 0x0000,  /* play synchronously (default) */
			SND_ASYNC = 0x0001,  /* play asynchronously */
			SND_NODEFAULT = 0x0002,  /* silence (!default) if sound not found */
			SND_LOOP = 0x0008,  /* loop the sound until next sndPlaySound */
			SND_NOSTOP = 0x0010,  /* don't stop any currently playing sound */
			SND_NOWAIT = 0x00002000,
			SND_FILENAME = 0x00020000,  /* name is file name */
			SND_RESOURCE = 0x00040004,  /* name is resource name or atom */
		}

        /// <summary>
        /// Callers pass a bare wav name, a zero module handle and SND_NOWAIT, and ignore the bool
        /// result, so a missing sound has no effect on the UI code.
        /// </summary>
        [DllImport("winmm.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);
        
		public Main()
		{	
			// Set before InitializeComponent so the ClientSizeChanged it raises cannot run the
			// one-time sizing early.
			notInitted = true;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The form has no border or control box, so with this flag the hidden exit button
			// leaves no close control on screen.
			if (Program.g_noExit)
				picExit.Hide();

			this.TopMost = true;
			// The form is placed on and sized to the configured screen rectangle rather than the
			// designer's 800x600 layout.
			this.Location = new Point(Program.g_rScreen.X, Program.g_rScreen.Y);
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Size = new System.Drawing.Size(Program.g_rScreen.Width, Program.g_rScreen.Height);
			// On a screen of the designer's 800x600 no size change follows, so the sizing runs here.
			Main_ClientSizeChanged(this, EventArgs.Empty);
			if (!Program.g_showCursor)
				Cursor = new System.Windows.Forms.Cursor("NULL.CUR");
			PlayPageFlip();
			
			// The timer is wired but not started here; a tool selection or a done event starts it.
			previewTimer.Tick += new System.EventHandler(TimerEventProcessor);
			// One second after the last start, the tick hides the preview.
			previewTimer.Interval = 1000;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is released only on explicit disposal, not from the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			this.picEraser = new LormeDor.DemoPicture();
			this.picBrushCaligraphy = new LormeDor.DemoPicture();
			this.picBrushShapes = new LormeDor.DemoPicture();
			this.picBrushStippled = new LormeDor.DemoPicture();
			this.picBrushSolid = new LormeDor.DemoPicture();
			this.picClear = new LormeDor.DemoPicture();
			this.picPaintCan = new LormeDor.DemoPicture();
			this.picUndo = new LormeDor.DemoPicture();
			this.picExit = new LormeDor.DemoPicture();
			this.ctrlToolColor = new TouchPaint.ToolColor();
			this.ctrlToolWidth = new TouchPaint.ToolWidth();
			this.ctrlPaintSurface = new TouchPaint.PaintSurface();
			((System.ComponentModel.ISupportInitialize)(this.picEraser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picBrushCaligraphy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picBrushShapes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picBrushStippled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picBrushSolid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picClear)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picPaintCan)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picUndo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picExit)).BeginInit();
			this.SuspendLayout();
			// 
			// picEraser
			// 
			this.picEraser.BackgroundImage = Properties.Resources.Eraser;
			this.picEraser.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picEraser.FavorImageHeight = false;
			this.picEraser.Location = new System.Drawing.Point(572, 503);
			this.picEraser.LockAspectRatio = false;
			this.picEraser.Name = "picEraser";
			this.picEraser.Size = new System.Drawing.Size(112, 45);
			this.picEraser.TabIndex = 4;
			this.picEraser.TabStop = false;
			this.picEraser.Transparent = true;
			this.picEraser.DoubleClick += new System.EventHandler(this.picEraser_Click);
			this.picEraser.Click += new System.EventHandler(this.picEraser_Click);
			// 
			// picBrushCaligraphy
			// 
			this.picBrushCaligraphy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picBrushCaligraphy.BackgroundImage")));
			this.picBrushCaligraphy.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picBrushCaligraphy.FavorImageHeight = false;
			this.picBrushCaligraphy.Location = new System.Drawing.Point(107, 552);
			this.picBrushCaligraphy.LockAspectRatio = false;
			this.picBrushCaligraphy.Name = "picBrushCaligraphy";
			this.picBrushCaligraphy.Size = new System.Drawing.Size(80, 45);
			this.picBrushCaligraphy.TabIndex = 3;
			this.picBrushCaligraphy.TabStop = false;
			this.picBrushCaligraphy.Transparent = true;
			this.picBrushCaligraphy.DoubleClick += new System.EventHandler(this.picBrushCaligraphy_Click);
			this.picBrushCaligraphy.Click += new System.EventHandler(this.picBrushCaligraphy_Click);
			// 
			// picBrushShapes
			// 
			this.picBrushShapes.BackgroundImage = Properties.Resources.BrushCircles;
			this.picBrushShapes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picBrushShapes.FavorImageHeight = false;
			this.picBrushShapes.Location = new System.Drawing.Point(21, 552);
			this.picBrushShapes.LockAspectRatio = false;
			this.picBrushShapes.Name = "picBrushShapes";
			this.picBrushShapes.Size = new System.Drawing.Size(80, 45);
			this.picBrushShapes.TabIndex = 2;
			this.picBrushShapes.TabStop = false;
			this.picBrushShapes.Transparent = true;
			this.picBrushShapes.DoubleClick += new System.EventHandler(this.picBrushShapes_Click);
			this.picBrushShapes.Click += new System.EventHandler(this.picBrushShapes_Click);
			// 
			// picBrushStippled
			// 
			this.picBrushStippled.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picBrushStippled.BackgroundImage")));
			this.picBrushStippled.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picBrushStippled.FavorImageHeight = false;
			this.picBrushStippled.Location = new System.Drawing.Point(107, 503);
			this.picBrushStippled.LockAspectRatio = false;
			this.picBrushStippled.Name = "picBrushStippled";
			this.picBrushStippled.Size = new System.Drawing.Size(80, 45);
			this.picBrushStippled.TabIndex = 1;
			this.picBrushStippled.TabStop = false;
			this.picBrushStippled.Transparent = true;
			this.picBrushStippled.DoubleClick += new System.EventHandler(this.picBrushStippled_Click);
			this.picBrushStippled.Click += new System.EventHandler(this.picBrushStippled_Click);
			// 
			// picBrushSolid
			// 
			this.picBrushSolid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picBrushSolid.BackgroundImage")));
			this.picBrushSolid.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picBrushSolid.FavorImageHeight = false;
			this.picBrushSolid.Location = new System.Drawing.Point(21, 503);
			this.picBrushSolid.LockAspectRatio = false;
			this.picBrushSolid.Name = "picBrushSolid";
			this.picBrushSolid.Size = new System.Drawing.Size(80, 45);
			this.picBrushSolid.TabIndex = 0;
			this.picBrushSolid.TabStop = false;
			this.picBrushSolid.Transparent = true;
			this.picBrushSolid.DoubleClick += new System.EventHandler(this.picBrushSolid_Click);
			this.picBrushSolid.Click += new System.EventHandler(this.picBrushSolid_Click);
			// 
			// picClear
			// 
			this.picClear.BackgroundImage = Properties.Resources.New;
			this.picClear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picClear.FavorImageHeight = true;
			this.picClear.Location = new System.Drawing.Point(705, 503);
			this.picClear.LockAspectRatio = true;
			this.picClear.Name = "picClear";
			this.picClear.Size = new System.Drawing.Size(83, 94);
			this.picClear.TabIndex = 8;
			this.picClear.TabStop = false;
			this.picClear.Transparent = true;
			this.picClear.DoubleClick += new System.EventHandler(this.picClear_Click);
			this.picClear.Click += new System.EventHandler(this.picClear_Click);
			// 
			// picPaintCan
			// 
			this.picPaintCan.BackgroundImage = Properties.Resources.PaintCan;
			this.picPaintCan.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picPaintCan.FavorImageHeight = false;
			this.picPaintCan.Location = new System.Drawing.Point(572, 552);
			this.picPaintCan.LockAspectRatio = false;
			this.picPaintCan.Name = "picPaintCan";
			this.picPaintCan.Size = new System.Drawing.Size(50, 45);
			this.picPaintCan.TabIndex = 9;
			this.picPaintCan.TabStop = false;
			this.picPaintCan.Transparent = true;
			this.picPaintCan.DoubleClick += new System.EventHandler(this.picPaintCan_Click);
			this.picPaintCan.Click += new System.EventHandler(this.picPaintCan_Click);
			// 
			// picUndo
			// 
			this.picUndo.BackgroundImage = Properties.Resources.UndoDisabled;
			this.picUndo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picUndo.FavorImageHeight = false;
			this.picUndo.Location = new System.Drawing.Point(634, 552);
			this.picUndo.LockAspectRatio = false;
			this.picUndo.Name = "picUndo";
			this.picUndo.Size = new System.Drawing.Size(50, 45);
			this.picUndo.TabIndex = 10;
			this.picUndo.TabStop = false;
			this.picUndo.Transparent = true;
			this.picUndo.DoubleClick += new System.EventHandler(this.picUndo_Click);
			this.picUndo.Click += new System.EventHandler(this.picUndo_Click);
			// 
			// picExit
			// 
			this.picExit.BackgroundImage = Properties.Resources.ButtonExit;
			this.picExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picExit.FavorImageHeight = true;
			this.picExit.Location = new System.Drawing.Point(727, 2);
			this.picExit.LockAspectRatio = false;
			this.picExit.Name = "picExit";
			this.picExit.Size = new System.Drawing.Size(71, 47);
			this.picExit.TabIndex = 11;
			this.picExit.TabStop = false;
			this.picExit.Transparent = true;
			this.picExit.Click += new System.EventHandler(this.picExit_Click);
			// 
			// ctrlToolColor
			// 
			this.ctrlToolColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ctrlToolColor.BackgroundImage")));
			this.ctrlToolColor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ctrlToolColor.Location = new System.Drawing.Point(271, 499);
			this.ctrlToolColor.Name = "ctrlToolColor";
			this.ctrlToolColor.Size = new System.Drawing.Size(281, 100);
			this.ctrlToolColor.TabIndex = 6;
			this.ctrlToolColor.ToolColorDone += new TouchPaint.ToolColorDoneHandler(this.ctrlToolColor_ToolColorDone);
			this.ctrlToolColor.ToolColorChanged += new TouchPaint.ToolColorChangedHandler(this.ctrlToolColor_ToolColorChanged);
			// 
			// ctrlToolWidth
			// 
			this.ctrlToolWidth.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ctrlToolWidth.BackgroundImage")));
			this.ctrlToolWidth.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ctrlToolWidth.Location = new System.Drawing.Point(213, 503);
			this.ctrlToolWidth.Name = "ctrlToolWidth";
			this.ctrlToolWidth.Size = new System.Drawing.Size(37, 94);
			this.ctrlToolWidth.TabIndex = 5;
			this.ctrlToolWidth.ToolWidthChanged += new TouchPaint.ToolWidthChangedHandler(this.ctrlToolWidth_ToolWidthChanged);
			this.ctrlToolWidth.ToolWidthDone += new TouchPaint.ToolWidthDoneHandler(this.ctrlToolWidth_ToolWidthDone);
			// 
			// ctrlPaintSurface
			// 
			this.ctrlPaintSurface.Location = new System.Drawing.Point(0, 0);
			this.ctrlPaintSurface.Name = "ctrlPaintSurface";
			this.ctrlPaintSurface.Size = new System.Drawing.Size(800, 493);
			this.ctrlPaintSurface.TabIndex = 7;
			this.ctrlPaintSurface.PaintSurfaceChanged += new TouchPaint.PaintSurfaceChangeHandler(this.ctrlPaintSurface_Changed);
			// 
			// Main
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = Properties.Resources.TPBack;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.ControlBox = false;
			this.Controls.Add(this.picExit);
			this.Controls.Add(this.picUndo);
			this.Controls.Add(this.picPaintCan);
			this.Controls.Add(this.picClear);
			this.Controls.Add(this.ctrlToolColor);
			this.Controls.Add(this.ctrlToolWidth);
			this.Controls.Add(this.picEraser);
			this.Controls.Add(this.picBrushCaligraphy);
			this.Controls.Add(this.picBrushShapes);
			this.Controls.Add(this.picBrushStippled);
			this.Controls.Add(this.picBrushSolid);
			this.Controls.Add(this.ctrlPaintSurface);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Main";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Touch Paint";
			this.TopMost = true;
			this.ClientSizeChanged += new System.EventHandler(this.Main_ClientSizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.picEraser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picBrushCaligraphy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picBrushShapes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picBrushStippled)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picBrushSolid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picClear)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picPaintCan)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picUndo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picExit)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void Main_ClientSizeChanged(object sender, System.EventArgs e)
		{
			// Sizing waits until the form has grown to the full screen rectangle, or runs from the
			// constructor when it already has. Earlier size changes, such as the designer's 800x600
			// client size, are skipped, and notInitted makes this block run only once.
			if (notInitted && this.Size.Width == Program.g_rScreen.Width && this.Size.Height == Program.g_rScreen.Height) { 
				notInitted = false;
				// The null checks allow for a call made before InitializeComponent has created the
				// controls.
				if (this.ctrlToolWidth != null) this.ctrlToolWidth.SetFinalSize();
				if (this.ctrlToolColor != null) this.ctrlToolColor.SetFinalSize();
				if (this.ctrlPaintSurface != null) this.ctrlPaintSurface.SetFinalSize();

				// A fresh canvas has nothing to undo, so undo starts disabled until the surface
				// reports a change.
				this.picUndo.Enabled = false;
				this.picUndo.BackgroundImage = Properties.Resources.UndoDisabled;
				// Sets the initial button images and pushes the colour control's current colour to
				// the surface and preview.
				SelectTool(PaintTools.PAINT_BRUSH);
			}
		}

		/// <summary>
		/// Wipes the surface; the undo button is left as it is.
		/// </summary>
		private void picClear_Click(object sender, System.EventArgs e)
		{
			this.ctrlPaintSurface.Clear();
			PlayPageFlip();
		}

		private void picEraser_Click(object sender, System.EventArgs e)
		{
			// The eraser ignores colour, so only width stays adjustable.
			this.ctrlToolColor.Enabled = false;
			this.ctrlToolWidth.Enabled = true;
			SelectTool(PaintTools.ERASER);
			// Must follow SelectTool, which sets the paint colour from the colour control; set
			// earlier, black would be overwritten.
			this.ctrlPaintSurface.PaintColor = Color.Black;
			this.ctrlPaintSurface.PaintTool = currTool;

			this.preview.PreviewToolColor = Color.Black;
			this.preview.PreviewTool = currTool;
			UpdatePreview();
			previewTimer.Start();
            PlayClick();
		}

		private void picPaintCan_Click(object sender, System.EventArgs e)
		{
			// Fill uses colour but has no width, so the width control is disabled.
			this.ctrlToolColor.Enabled = true;
			this.ctrlToolWidth.Enabled = false;
			SelectTool(PaintTools.PAINT_FILL);
			this.ctrlPaintSurface.PaintTool = currTool;

			this.preview.PreviewTool = currTool;
			UpdatePreview();
			previewTimer.Start();
            PlayClick();
        }

		/// <summary>
		/// The first tap on this button selects the brush with a click sound; a tap while the brush
		/// is already active toggles its variant with a pop. For example, with the brush active and
		/// solid, a tap makes it feathered.
		/// </summary>
		private void picBrushSolid_Click(object sender, System.EventArgs e)
		{
			this.ctrlToolColor.Enabled = true;
			this.ctrlToolWidth.Enabled = true;
			if (currTool == PaintTools.PAINT_BRUSH) {
				if (currBrush == BrushTools.BRUSH_SOLID)
					currBrush = BrushTools.BRUSH_FEATHERED;
				else
					currBrush = BrushTools.BRUSH_SOLID;
                PlayPop();
            }
            else
			{
				currTool = PaintTools.PAINT_BRUSH;
				PlayClick();
            }

			// Runs after the variant changes so the button picks up the new variant's selected
			// image.
			SelectTool(PaintTools.PAINT_BRUSH);
			this.preview.PreviewTool = currTool;
			this.preview.PreviewBrush = currBrush;
			this.ctrlPaintSurface.PaintTool = currTool;
			this.ctrlPaintSurface.BrushTool = currBrush;
			UpdatePreview();
			previewTimer.Start();
        }

		/// <summary>
		/// Same pattern as the solid brush, but the stipple variant cycles 1, 2, 3, then back to 1.
		/// </summary>
		private void picBrushStippled_Click(object sender, System.EventArgs e)
		{
			this.ctrlToolColor.Enabled = true;
			this.ctrlToolWidth.Enabled = true;
			if (currTool == PaintTools.PAINT_STIPPLED) {
				if (currStipple == StippleTools.STIPPLE_1)
					currStipple = StippleTools.STIPPLE_2;
				else if (currStipple == StippleTools.STIPPLE_2)
					currStipple = StippleTools.STIPPLE_3;
				else
					currStipple = StippleTools.STIPPLE_1;
                PlayPop();
            }
            else
			{
				currTool = PaintTools.PAINT_STIPPLED;
				PlayClick();
            }

			SelectTool(PaintTools.PAINT_STIPPLED);
			this.preview.PreviewTool = currTool;
			this.preview.PreviewStipple = currStipple;
			this.ctrlPaintSurface.PaintTool = currTool;
			this.ctrlPaintSurface.StippleTool = currStipple;
			UpdatePreview();
			previewTimer.Start();
        }

		/// <summary>
		/// Repeat taps cycle circle, heart, paw, then circle again; the surface and preview both
		/// get the new shape.
		/// </summary>
		private void picBrushShapes_Click(object sender, System.EventArgs e)
		{
			this.ctrlToolColor.Enabled = true;
			this.ctrlToolWidth.Enabled = true;
			if (currTool == PaintTools.PAINT_SHAPES) {
				if (currShape == ShapeTools.SHAPE_CIRCLE)
					currShape = ShapeTools.SHAPE_HEART;
				else if (currShape == ShapeTools.SHAPE_HEART)
					currShape = ShapeTools.SHAPE_PAW;
				else
					currShape = ShapeTools.SHAPE_CIRCLE;
                PlayPop();
            }
            else
			{
				currTool = PaintTools.PAINT_SHAPES;
                PlayClick();
            }

			SelectTool(PaintTools.PAINT_SHAPES);
			this.preview.PreviewTool = currTool;
			this.preview.PreviewShape = currShape;
			this.ctrlPaintSurface.PaintTool = currTool;
			this.ctrlPaintSurface.ShapeTool = currShape;
			UpdatePreview();
			previewTimer.Start();
        }

		/// <summary>
		/// Repeat taps toggle between the two calligraphy variants.
		/// </summary>
		private void picBrushCaligraphy_Click(object sender, System.EventArgs e)
		{
			this.ctrlToolColor.Enabled = true;
			this.ctrlToolWidth.Enabled = true;
			if (currTool == PaintTools.PAINT_CALIGRAPHY) {
				if (currCaligraphy == CaligraphyTools.CALIGRAPHY_1)
					currCaligraphy = CaligraphyTools.CALIGRAPHY_2;
				else
					currCaligraphy = CaligraphyTools.CALIGRAPHY_1;
                PlayPop();
            }
            else
			{
				currTool = PaintTools.PAINT_CALIGRAPHY;
                PlayClick();
            }

			SelectTool(PaintTools.PAINT_CALIGRAPHY);
			this.preview.PreviewTool = currTool;
			this.preview.PreviewCaligraphy = currCaligraphy;
			this.ctrlPaintSurface.PaintTool = currTool;
			this.ctrlPaintSurface.CaligraphyTool = currCaligraphy;
			UpdatePreview();
			previewTimer.Start();
		}
		/// <summary>
		/// Only one undo is offered per change: the button stays disabled until the surface raises
		/// its change event again.
		/// </summary>
		private void picUndo_Click(object sender, System.EventArgs e)
		{
            PlayUndo();
            this.ctrlPaintSurface.Undo();
			this.picUndo.Enabled = false;
			this.picUndo.BackgroundImage = Properties.Resources.UndoDisabled;
		}

		private void picExit_Click(object sender, System.EventArgs e)
		{
            // No SND_ASYNC flag is passed, so under the synchronous default the sound plays before
            // Close runs.
            PlayPageFlipR();
            this.Close();
		}
		/// <summary>
		/// Every button is reset to its unselected image for its current variant, and then only the
		/// active family's button gets a selected image. Callers must set the variant fields first
		/// and push the variant to the surface themselves, because only the tool and colour are
		/// pushed here.
		/// </summary>
		protected void SelectTool(PaintTools tool)
		{
			this.ctrlPaintSurface.PaintTool = tool;
			currTool = tool;
			// Every tool paints in the colour the colour control shows; the eraser then sets black.
			this.ctrlPaintSurface.PaintColor = this.ctrlToolColor.CurrentColor;
			this.preview.PreviewToolColor = this.ctrlToolColor.CurrentColor;

			this.picEraser.BackgroundImage = Properties.Resources.Eraser;
			this.picPaintCan.BackgroundImage = Properties.Resources.PaintCan;

			// An inactive family's button still shows its current variant, so the user can see
			// which variant a tap will bring back.
			switch (currBrush) {
				case BrushTools.BRUSH_SOLID:
					this.picBrushSolid.BackgroundImage = Properties.Resources.BrushSolid;
					break;
				case BrushTools.BRUSH_FEATHERED:
					this.picBrushSolid.BackgroundImage = Properties.Resources.BrushFeathered;
					break;
			}

			switch (currStipple) {
				case StippleTools.STIPPLE_1:
					this.picBrushStippled.BackgroundImage = Properties.Resources.BrushStippled;
					break;
				case StippleTools.STIPPLE_2:
					this.picBrushStippled.BackgroundImage = Properties.Resources.BrushStippled2;
					break;
				case StippleTools.STIPPLE_3:
					this.picBrushStippled.BackgroundImage = Properties.Resources.BrushStippled3;
					break;
			}

			switch (currShape) {
				case ShapeTools.SHAPE_CIRCLE:
					this.picBrushShapes.BackgroundImage = Properties.Resources.BrushCircles;
					break;
				case ShapeTools.SHAPE_HEART:
					this.picBrushShapes.BackgroundImage = Properties.Resources.BrushHearts;
					break;
				case ShapeTools.SHAPE_PAW:
					this.picBrushShapes.BackgroundImage = Properties.Resources.BrushPaws;
					break;
			}
			
			switch (currCaligraphy) {
				case CaligraphyTools.CALIGRAPHY_1:
					this.picBrushCaligraphy.BackgroundImage = Properties.Resources.BrushCaligraphy;
					break;
				case CaligraphyTools.CALIGRAPHY_2:
					this.picBrushCaligraphy.BackgroundImage = Properties.Resources.BrushCaligraphy2;
					break;
			}

			// Eraser and fill have no variants, so each has a single selected image.
			switch (currTool) {
				case PaintTools.ERASER:
					this.picEraser.BackgroundImage = Properties.Resources.EraserSelected;
					break;
				case PaintTools.PAINT_FILL:
					this.picPaintCan.BackgroundImage = Properties.Resources.PaintCanSelected;
					break;
				case PaintTools.PAINT_BRUSH:
					switch (currBrush) {
						case BrushTools.BRUSH_SOLID:
							this.picBrushSolid.BackgroundImage = Properties.Resources.BrushSolidSelected;
							break;
						case BrushTools.BRUSH_FEATHERED:
							this.picBrushSolid.BackgroundImage = Properties.Resources.BrushFeatheredSelected;
							break;
					}
					break;
				case PaintTools.PAINT_STIPPLED:
					switch (currStipple) {
						case StippleTools.STIPPLE_1:
							this.picBrushStippled.BackgroundImage = Properties.Resources.BrushStippledSelected;
							break;
						case StippleTools.STIPPLE_2:
							this.picBrushStippled.BackgroundImage = Properties.Resources.BrushStippled2Selected;
							break;
						case StippleTools.STIPPLE_3:
							this.picBrushStippled.BackgroundImage = Properties.Resources.BrushStippled3Selected;
							break;
					}
					break;
				case PaintTools.PAINT_SHAPES:
					switch (currShape) {
						case ShapeTools.SHAPE_CIRCLE:
							this.picBrushShapes.BackgroundImage = Properties.Resources.BrushCirclesSelected;
							break;
						case ShapeTools.SHAPE_HEART:
							this.picBrushShapes.BackgroundImage = Properties.Resources.BrushHeartsSelected;
							break;
						case ShapeTools.SHAPE_PAW:
							this.picBrushShapes.BackgroundImage = Properties.Resources.BrushPawsSelected;
							break;
					}
					break;
				case PaintTools.PAINT_CALIGRAPHY:
					switch (currCaligraphy) {
						case CaligraphyTools.CALIGRAPHY_1:
							this.picBrushCaligraphy.BackgroundImage = Properties.Resources.BrushCaligraphySelected;
							break;
						case CaligraphyTools.CALIGRAPHY_2:
							this.picBrushCaligraphy.BackgroundImage = Properties.Resources.BrushCaligraphy2Selected;
							break;
					}
					break;
			}
		}

		/// <summary>
		/// UpdatePreview stops the timer, so the preview stays up while the width is dragged;
		/// ToolWidthDone restarts the countdown.
		/// </summary>
		private void ctrlToolWidth_ToolWidthChanged(object sender, ToolWidthEventArgs e)
		{
			int width = e.ToolWidth;
			this.preview.PreviewToolSize = width;
			this.ctrlPaintSurface.PaintSize = width;
			UpdatePreview();
		}

		private void ctrlToolWidth_ToolWidthDone(object sender)
		{
			previewTimer.Start();
		}

		/// <summary>
		/// The colour goes to the preview and the surface together so they match; the done handler
		/// below starts the hide countdown.
		/// </summary>
		private void ctrlToolColor_ToolColorChanged(object sender, ToolColorEventArgs e)
		{
			Color color = e.ToolColor;
			this.preview.PreviewToolColor = color;
			this.ctrlPaintSurface.PaintColor = color;
			UpdatePreview();
		}

		private void ctrlToolColor_ToolColorDone(object sender)
		{
			previewTimer.Start();
		}

		/// <summary>
		/// Raised by the surface after drawing changes it; this is the only place undo is
		/// re-enabled.
		/// </summary>
		private void ctrlPaintSurface_Changed(object sender)
		{
			this.picUndo.Enabled = true;
			this.picUndo.BackgroundImage = Properties.Resources.UndoEnabled;
		}

		/// <summary>
		/// Stopping the timer keeps the preview from being hidden while the user is still
		/// adjusting.
		/// </summary>
		private void UpdatePreview() 
		{ 
			previewTimer.Stop();

			if (!preview.Visible) { 
				preview.Show(); 
				preview.BringToFront(); 
				// Centred horizontally and at one third of the screen's height. For example, with
				// a 1024x768 screen at 0,0 and a 200x100 preview, x is 512-100=412 and y is
				// 256-50=206. The position is set only when the preview goes from hidden to shown.
				preview.Location = new System.Drawing.Point(Program.g_rScreen.X + Program.g_rScreen.Width/2 - preview.Size.Width/2, Program.g_rScreen.Y + Program.g_rScreen.Height/3 - preview.Size.Height/2); 
			} else
				preview.BringToFront();
		} 

		/// <summary>
		/// The timer is not stopped here, so it keeps ticking; the Visible check makes later ticks
		/// do nothing until UpdatePreview stops it.
		/// </summary>
		private void TimerEventProcessor(Object myObject, EventArgs myEventArgs) 
		{ 
			if (preview.Visible)
				preview.Hide();
		} 

        /// <summary>
        /// Like the other helpers below, it plays a wav named relative to the working directory,
        /// with no SND_ASYNC flag, so under the synchronous default the call returns after the
        /// clip.
        /// </summary>
        private void PlayPageFlip()
        {
			PlaySound(@"PageFlip.wav", IntPtr.Zero, PlaySoundFlags.SND_NOWAIT);
			return;
		}
        /// <summary>
        /// The reverse page-flip sound, played only on exit.
        /// </summary>
        private void PlayPageFlipR()
        {
			PlaySound(@"PageFlipR.wav", IntPtr.Zero, PlaySoundFlags.SND_NOWAIT);
			return;
		}

        /// <summary>
        /// Played when a tool family is newly selected.
        /// </summary>
        private void PlayClick()
        {
			PlaySound(@"Click.wav", IntPtr.Zero, PlaySoundFlags.SND_NOWAIT);
			return;
        }

        /// <summary>
        /// Played when a repeat tap changes the active family's variant.
        /// </summary>
        private void PlayPop()
        {
			PlaySound(@"Pop.wav", IntPtr.Zero, PlaySoundFlags.SND_NOWAIT);
			return;
		}

        /// <summary>
        /// Played before the surface's Undo call in the undo handler.
        /// </summary>
        private void PlayUndo()
        {
			PlaySound(@"Undo.wav", IntPtr.Zero, PlaySoundFlags.SND_NOWAIT);
			return;
        }
    }
}
