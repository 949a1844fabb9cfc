/*
 * Shows a borderless, always-on-top 800x600 upgrade dialog with a localized title, a message and
 * two buttons. Accept, Cancel or the timeout each set bResult and close the form, and callers read
 * the choice afterwards through GetResult. Load starts the shared static timer, and OnFormClosed
 * stops it and detaches the handler, so each shown instance gets a fresh countdown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LormeDor;

namespace VelbeTec {
  public class FCUpgrade : System.Windows.Forms.Form {
    // Closes the dialog as declined when it is left unattended for two minutes.
    private static System.Windows.Forms.Timer TimeoutTimer = new System.Windows.Forms.Timer();

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Stays false when the form closes by any path other than btnOK, including the timeout.
    /// </summary>
    private bool bResult = false;
    private LormeDor.DemoText textFCUpgrade;
    private LormeDor.DemoButton btnOK;
    private LormeDor.DemoButton btnCancel;
    private LormeDor.DemoText textMsg;

    public FCUpgrade() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Must follow InitializeComponent, because the controls exist only after it runs; the
      // localized fonts and texts replace the designer defaults.
      textFCUpgrade.FontName = Program.g_local.FancyFont;
      textFCUpgrade.Text = Program.g_local.GetLocalString("Upgrade Title");
      textMsg.FontName = Program.g_local.NormalFont;
      textMsg.Text = Program.g_local.GetLocalString("Upgrade Msg");
      btnOK.FontName = Program.g_local.NormalFont;
      btnOK.Text = Program.g_local.GetLocalString("Accept");
      btnCancel.FontName = Program.g_local.NormalFont;
      btnCancel.Text = Program.g_local.GetLocalString("Cancel");
    }

    public bool GetResult() {
      return bResult;
    }

    private void btnCancel_Click(object sender, System.EventArgs e) {
      bResult = false;
      Close();
    }

    private void btnOK_Click(object sender, System.EventArgs e) {
      bResult = true;
      Close();
    }

    private void FCUpgrade_Load(object sender, System.EventArgs e) {
      btnOK.SetFinalSize();
      btnCancel.SetFinalSize();
	  
      // The timer is static and shared by every instance, so this handler is detached again in
      // OnFormClosed; without that, a later dialog would add a second handler.
      TimeoutTimer.Tick += new EventHandler(TimeoutTimerEventProcessor);
      TimeoutTimer.Interval = 120000;
      TimeoutTimer.Start();
    }

    // Fires when the dialog has been left unattended; the upgrade is treated as declined.
    private void TimeoutTimerEventProcessor(Object myObject, EventArgs myEventArgs) {
      bResult = false;
      Close();
    }

    protected override void OnFormClosed(FormClosedEventArgs e) {
      TimeoutTimer.Stop();
      // Removing a newly built delegate works because delegates for the same instance and method
      // compare equal.
      TimeoutTimer.Tick -= new EventHandler(TimeoutTimerEventProcessor);
      base.OnFormClosed(e);
    }

    /// Clean up any resources being used.
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      textMsg = new LormeDor.DemoText();
      btnCancel = new LormeDor.DemoButton();
      btnOK = new LormeDor.DemoButton();
      textFCUpgrade = new LormeDor.DemoText();
      SuspendLayout();
      // 
      // textMsg
      // 
      textMsg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      textMsg.Font = new System.Drawing.Font("Arial", 45.38452F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      textMsg.FontName = "Arial";
      textMsg.ForeColor = System.Drawing.Color.FromArgb((int)(((byte)(1))), (int)(((byte)(96))), (int)(((byte)(152))));
      textMsg.Location = new System.Drawing.Point(77, 173);
      textMsg.MultiLine = true;
      textMsg.Name = "textMsg";
      textMsg.Size = new System.Drawing.Size(651, 201);
      textMsg.TabIndex = 0;
      textMsg.Text = "Would you like to upgrade to First Class using your Frequent Flyer Points?";
      textMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      textMsg.TextHeight = 0.75F;
      textMsg.Transparent = true;
      // 
      // btnCancel
      // 
      btnCancel.DisabledColor = System.Drawing.Color.DarkGray;
      btnCancel.Font = new System.Drawing.Font("Arial", 78.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      btnCancel.FontName = "Arial";
      btnCancel.Location = new System.Drawing.Point(36, 460);
      btnCancel.MultiLine = false;
      btnCancel.Name = "btnCancel";
      btnCancel.NormalImage = global::VelbeTec.Properties.Resources.ButtonReject;
      btnCancel.OverColor = System.Drawing.Color.SteelBlue;
      btnCancel.PressedColor = System.Drawing.Color.Orange;
      btnCancel.PressedOffset = new System.Drawing.Point(0, 0);
      btnCancel.Size = new System.Drawing.Size(200, 105);
      btnCancel.TabIndex = 1;
      btnCancel.Text = "Cancel";
      btnCancel.TextHeight = 0.75D;
      btnCancel.TextOffsetX = 0D;
      btnCancel.TextOffsetY = 0D;
      btnCancel.TextWidth = 1D;
      btnCancel.Transparent = true;
      btnCancel.UseVisualStyleBackColor = true;
      btnCancel.Click += new System.EventHandler(btnCancel_Click);
      // 
      // btnOK
      // 
      btnOK.DisabledColor = System.Drawing.Color.DarkGray;
      btnOK.Font = new System.Drawing.Font("Arial", 78.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      btnOK.FontName = "Arial";
      btnOK.Location = new System.Drawing.Point(559, 460);
      btnOK.MultiLine = false;
      btnOK.Name = "btnOK";
      btnOK.NormalImage = global::VelbeTec.Properties.Resources.ButtonAccept;
      btnOK.OverColor = System.Drawing.Color.SteelBlue;
      btnOK.PressedColor = System.Drawing.Color.Orange;
      btnOK.PressedOffset = new System.Drawing.Point(0, 0);
      btnOK.Size = new System.Drawing.Size(200, 105);
      btnOK.TabIndex = 2;
      btnOK.Text = "Accept";
      btnOK.TextHeight = 0.75D;
      btnOK.TextOffsetX = 0D;
      btnOK.TextOffsetY = 0D;
      btnOK.TextWidth = 1D;
      btnOK.Transparent = true;
      btnOK.UseVisualStyleBackColor = true;
      btnOK.Click += new System.EventHandler(btnOK_Click);
      // 
      // textFCUpgrade
      // 
      textFCUpgrade.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      textFCUpgrade.Font = new System.Drawing.Font("Arial", 76.63835F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      textFCUpgrade.FontName = "Arial";
      textFCUpgrade.ForeColor = System.Drawing.Color.FromArgb((int)(((byte)(1))), (int)(((byte)(96))), (int)(((byte)(152))));
      textFCUpgrade.Location = new System.Drawing.Point(36, 39);
      textFCUpgrade.MultiLine = false;
      textFCUpgrade.Name = "textFCUpgrade";
      textFCUpgrade.Size = new System.Drawing.Size(723, 105);
      textFCUpgrade.TabIndex = 3;
      textFCUpgrade.Text = "First Class Upgrade";
      textFCUpgrade.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      textFCUpgrade.TextHeight = 0.75F;
      textFCUpgrade.Transparent = true;
      // 
      // FCUpgrade
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      BackgroundImage = global::VelbeTec.Properties.Resources.FCUpgrade;
      BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      ClientSize = new System.Drawing.Size(800, 600);
      ControlBox = false;
      Controls.Add(textFCUpgrade);
      Controls.Add(btnOK);
      Controls.Add(btnCancel);
      Controls.Add(textMsg);
      DoubleBuffered = true;
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "FCUpgrade";
      ShowIcon = false;
      ShowInTaskbar = false;
      SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      Text = "FCUpgrade";
      TopMost = true;
      Load += new System.EventHandler(FCUpgrade_Load);
      ResumeLayout(false);
    }
  }
}
