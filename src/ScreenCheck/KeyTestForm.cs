/*
 * Runs a key test: each of the 24 labels in `panel1` is tagged with the key it stands for. Every
 * key press turns the matching label green. Once no label in `panel1` is still white, the form
 * records a pass as test status 8 through `MainForm.Entity`, sets `DialogResult` to OK and shows
 * the main form. Close records a failure in the same slot. `KeyPreview` routes keys to the form
 * before the focused control, and `ProcessDialogKey` lets the arrows and Enter through as ordinary
 * keys.
 */
using DPC.Core.Settings;
using DPC.Windows.Forms;
using DPC.Resources.Themes;
using System;
using System.Drawing;
using System.Windows.Forms;
using Tools.Forms;
namespace Tools.ScreenCheck
{
    public class KeyTestForm : ucForm
    {
        private bool _testResult = false;
        public KeyTestForm()
        {
            InitializeComponent();
            // Every control in `panel1` needs a `Keys` value in its `Tag`, because
            // `KeyTestForm_KeyDown` casts each control to `Label` and its tag to `Keys`. A control
            // added there without such a tag would make that cast throw.
            this.lblVent.Tag = Keys.F2;
            this.lblStandby.Tag = Keys.F3;
            this.lblControl.Tag = Keys.F4;
            this.lblSave.Tag = Keys.F5;
            this.lblSetup.Tag = Keys.F6;
            this.lblHome.Tag = Keys.F7;
            this.lblD0.Tag = Keys.D0;
            this.lblD1.Tag = Keys.D1;
            this.lblD2.Tag = Keys.D2;
            this.lblD3.Tag = Keys.D3;
            this.lblD4.Tag = Keys.D4;
            this.lblD5.Tag = Keys.D5;
            this.lblD6.Tag = Keys.D6;
            this.lblD7.Tag = Keys.D7;
            this.lblD8.Tag = Keys.D8;
            this.lblD9.Tag = Keys.D9;
            this.lblADD.Tag = Keys.Add;
            this.lblDecimal.Tag = Keys.Decimal;
            this.lblUp.Tag = Keys.Up;
            this.lblLeft.Tag = Keys.Left;
            this.lblDown.Tag = Keys.Down;
            this.lblRight.Tag = Keys.Right;
            this.lblEsc.Tag = Keys.Escape;
            this.lblEnter.Tag = Keys.Enter;
            // With `KeyPreview` on, `KeyDown` fires on the form even while `panel1` or the button
            // holds focus.
            this.KeyDown += KeyTestForm_KeyDown;
            this.KeyPreview = true;
            this.Activate();
            this.panel1.Focus();
        }

        private void KeyTestForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // `e.KeyCode` carries no modifier bits, so Shift+5 still matches the `D5` tile. Only
            // the first matching tile turns green. Pressing a key twice, or a key with no tile,
            // changes no colour but still runs the completion check below.
            foreach (var item in this.panel1.Controls)
            {
                Label lbl = (Label)item;
                if (e.KeyCode == (Keys)lbl.Tag)
                {
                    lbl.BackColor = Color.Green;
                    break;
                }
            }

            // unfinished is set when any tile is still White. The pass is recorded only when no
            // tile is White.
            bool unfinished = false;
            foreach (var item in this.panel1.Controls)
            {
                Label lbl = (Label)item;
                if (lbl.BackColor == Color.White)
                {
                    unfinished = true;
                    break;
                }
            }

            // Example: after 23 distinct tiled keys one tile is still white and nothing happens.
            // The 24th tiled key turns it green, and the pass is written.
            if (!unfinished)
            {
                _testResult = true;
                MainForm.Entity.WriteTestStatus(8, _testResult);
                base.DialogResult = DialogResult.OK;
                MainForm.Entity.Show();
            }
        }

        /// <summary>
        /// No key is a dialog key here: the arrows and Enter reach KeyDown too, instead of moving
        /// the focus or clicking the focused button.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }

        /// <summary>
        /// The failure is written however many tiles are already green.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            _testResult = false;
            MainForm.Entity.WriteTestStatus(8, _testResult);
            base.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }

        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblVent = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblEnter = new System.Windows.Forms.Label();
            this.lblEsc = new System.Windows.Forms.Label();
            this.lblDown = new System.Windows.Forms.Label();
            this.lblRight = new System.Windows.Forms.Label();
            this.lblLeft = new System.Windows.Forms.Label();
            this.lblUp = new System.Windows.Forms.Label();
            this.lblDecimal = new System.Windows.Forms.Label();
            this.lblD0 = new System.Windows.Forms.Label();
            this.lblD9 = new System.Windows.Forms.Label();
            this.lblD8 = new System.Windows.Forms.Label();
            this.lblD6 = new System.Windows.Forms.Label();
            this.lblD5 = new System.Windows.Forms.Label();
            this.lblADD = new System.Windows.Forms.Label();
            this.lblD7 = new System.Windows.Forms.Label();
            this.lblD4 = new System.Windows.Forms.Label();
            this.lblD3 = new System.Windows.Forms.Label();
            this.lblD2 = new System.Windows.Forms.Label();
            this.lblD1 = new System.Windows.Forms.Label();
            this.lblHome = new System.Windows.Forms.Label();
            this.lblSetup = new System.Windows.Forms.Label();
            this.lblSave = new System.Windows.Forms.Label();
            this.lblControl = new System.Windows.Forms.Label();
            this.lblStandby = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular);
            this.label2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label2.Location = new System.Drawing.Point(41, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(639, 41);
            this.label2.Text = "按键测试";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(380, 39);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 40);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblVent
            // 
            this.lblVent.BackColor = System.Drawing.Color.White;
            this.lblVent.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblVent.Location = new System.Drawing.Point(15, 30);
            this.lblVent.Name = "lblVent";
            this.lblVent.Size = new System.Drawing.Size(60, 25);
            this.lblVent.Text = "Vent";
            this.lblVent.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblEnter);
            this.panel1.Controls.Add(this.lblEsc);
            this.panel1.Controls.Add(this.lblDown);
            this.panel1.Controls.Add(this.lblRight);
            this.panel1.Controls.Add(this.lblLeft);
            this.panel1.Controls.Add(this.lblUp);
            this.panel1.Controls.Add(this.lblDecimal);
            this.panel1.Controls.Add(this.lblD0);
            this.panel1.Controls.Add(this.lblD9);
            this.panel1.Controls.Add(this.lblD8);
            this.panel1.Controls.Add(this.lblD6);
            this.panel1.Controls.Add(this.lblD5);
            this.panel1.Controls.Add(this.lblADD);
            this.panel1.Controls.Add(this.lblD7);
            this.panel1.Controls.Add(this.lblD4);
            this.panel1.Controls.Add(this.lblD3);
            this.panel1.Controls.Add(this.lblD2);
            this.panel1.Controls.Add(this.lblD1);
            this.panel1.Controls.Add(this.lblHome);
            this.panel1.Controls.Add(this.lblSetup);
            this.panel1.Controls.Add(this.lblSave);
            this.panel1.Controls.Add(this.lblControl);
            this.panel1.Controls.Add(this.lblStandby);
            this.panel1.Controls.Add(this.lblVent);
            this.panel1.Location = new System.Drawing.Point(0, 123);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(480, 296);
            // 
            // lblEnter
            // 
            this.lblEnter.BackColor = System.Drawing.Color.White;
            this.lblEnter.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblEnter.Location = new System.Drawing.Point(414, 250);
            this.lblEnter.Name = "lblEnter";
            this.lblEnter.Size = new System.Drawing.Size(60, 25);
            this.lblEnter.Text = "Enter";
            this.lblEnter.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblEsc
            // 
            this.lblEsc.BackColor = System.Drawing.Color.White;
            this.lblEsc.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblEsc.Location = new System.Drawing.Point(294, 250);
            this.lblEsc.Name = "lblEsc";
            this.lblEsc.Size = new System.Drawing.Size(60, 25);
            this.lblEsc.Text = "Esc";
            this.lblEsc.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblDown
            // 
            this.lblDown.BackColor = System.Drawing.Color.White;
            this.lblDown.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblDown.Location = new System.Drawing.Point(355, 200);
            this.lblDown.Name = "lblDown";
            this.lblDown.Size = new System.Drawing.Size(60, 25);
            this.lblDown.Text = "↓";
            this.lblDown.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblRight
            // 
            this.lblRight.BackColor = System.Drawing.Color.White;
            this.lblRight.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblRight.Location = new System.Drawing.Point(414, 150);
            this.lblRight.Name = "lblRight";
            this.lblRight.Size = new System.Drawing.Size(60, 25);
            this.lblRight.Text = "→";
            this.lblRight.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLeft
            // 
            this.lblLeft.BackColor = System.Drawing.Color.White;
            this.lblLeft.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblLeft.Location = new System.Drawing.Point(294, 150);
            this.lblLeft.Name = "lblLeft";
            this.lblLeft.Size = new System.Drawing.Size(60, 25);
            this.lblLeft.Text = "←";
            this.lblLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblUp
            // 
            this.lblUp.BackColor = System.Drawing.Color.White;
            this.lblUp.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblUp.Location = new System.Drawing.Point(355, 100);
            this.lblUp.Name = "lblUp";
            this.lblUp.Size = new System.Drawing.Size(60, 25);
            this.lblUp.Text = "↑";
            this.lblUp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblDecimal
            // 
            this.lblDecimal.BackColor = System.Drawing.Color.White;
            this.lblDecimal.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblDecimal.Location = new System.Drawing.Point(215, 250);
            this.lblDecimal.Name = "lblDecimal";
            this.lblDecimal.Size = new System.Drawing.Size(60, 25);
            this.lblDecimal.Text = ".";
            this.lblDecimal.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD0
            // 
            this.lblD0.BackColor = System.Drawing.Color.White;
            this.lblD0.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD0.Location = new System.Drawing.Point(115, 250);
            this.lblD0.Name = "lblD0";
            this.lblD0.Size = new System.Drawing.Size(60, 25);
            this.lblD0.Text = "0";
            this.lblD0.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD9
            // 
            this.lblD9.BackColor = System.Drawing.Color.White;
            this.lblD9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD9.Location = new System.Drawing.Point(215, 200);
            this.lblD9.Name = "lblD9";
            this.lblD9.Size = new System.Drawing.Size(60, 25);
            this.lblD9.Text = "9";
            this.lblD9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD8
            // 
            this.lblD8.BackColor = System.Drawing.Color.White;
            this.lblD8.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD8.Location = new System.Drawing.Point(115, 200);
            this.lblD8.Name = "lblD8";
            this.lblD8.Size = new System.Drawing.Size(60, 25);
            this.lblD8.Text = "8";
            this.lblD8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD6
            // 
            this.lblD6.BackColor = System.Drawing.Color.White;
            this.lblD6.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD6.Location = new System.Drawing.Point(215, 150);
            this.lblD6.Name = "lblD6";
            this.lblD6.Size = new System.Drawing.Size(60, 25);
            this.lblD6.Text = "6";
            this.lblD6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD5
            // 
            this.lblD5.BackColor = System.Drawing.Color.White;
            this.lblD5.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD5.Location = new System.Drawing.Point(115, 150);
            this.lblD5.Name = "lblD5";
            this.lblD5.Size = new System.Drawing.Size(60, 25);
            this.lblD5.Text = "5";
            this.lblD5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblADD
            // 
            this.lblADD.BackColor = System.Drawing.Color.White;
            this.lblADD.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblADD.Location = new System.Drawing.Point(15, 250);
            this.lblADD.Name = "lblADD";
            this.lblADD.Size = new System.Drawing.Size(60, 25);
            this.lblADD.Text = "±";
            this.lblADD.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD7
            // 
            this.lblD7.BackColor = System.Drawing.Color.White;
            this.lblD7.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD7.Location = new System.Drawing.Point(15, 200);
            this.lblD7.Name = "lblD7";
            this.lblD7.Size = new System.Drawing.Size(60, 25);
            this.lblD7.Text = "7";
            this.lblD7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD4
            // 
            this.lblD4.BackColor = System.Drawing.Color.White;
            this.lblD4.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD4.Location = new System.Drawing.Point(15, 150);
            this.lblD4.Name = "lblD4";
            this.lblD4.Size = new System.Drawing.Size(60, 25);
            this.lblD4.Text = "4";
            this.lblD4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD3
            // 
            this.lblD3.BackColor = System.Drawing.Color.White;
            this.lblD3.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD3.Location = new System.Drawing.Point(215, 100);
            this.lblD3.Name = "lblD3";
            this.lblD3.Size = new System.Drawing.Size(60, 25);
            this.lblD3.Text = "3";
            this.lblD3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD2
            // 
            this.lblD2.BackColor = System.Drawing.Color.White;
            this.lblD2.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD2.Location = new System.Drawing.Point(115, 100);
            this.lblD2.Name = "lblD2";
            this.lblD2.Size = new System.Drawing.Size(60, 25);
            this.lblD2.Text = "2";
            this.lblD2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblD1
            // 
            this.lblD1.BackColor = System.Drawing.Color.White;
            this.lblD1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblD1.Location = new System.Drawing.Point(15, 100);
            this.lblD1.Name = "lblD1";
            this.lblD1.Size = new System.Drawing.Size(60, 25);
            this.lblD1.Text = "1";
            this.lblD1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblHome
            // 
            this.lblHome.BackColor = System.Drawing.Color.White;
            this.lblHome.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblHome.Location = new System.Drawing.Point(390, 30);
            this.lblHome.Name = "lblHome";
            this.lblHome.Size = new System.Drawing.Size(60, 25);
            this.lblHome.Text = "Home";
            this.lblHome.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSetup
            // 
            this.lblSetup.BackColor = System.Drawing.Color.White;
            this.lblSetup.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblSetup.Location = new System.Drawing.Point(315, 30);
            this.lblSetup.Name = "lblSetup";
            this.lblSetup.Size = new System.Drawing.Size(60, 25);
            this.lblSetup.Text = "Setup";
            this.lblSetup.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSave
            // 
            this.lblSave.BackColor = System.Drawing.Color.White;
            this.lblSave.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblSave.Location = new System.Drawing.Point(240, 30);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(60, 25);
            this.lblSave.Text = "Save";
            this.lblSave.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblControl
            // 
            this.lblControl.BackColor = System.Drawing.Color.White;
            this.lblControl.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblControl.Location = new System.Drawing.Point(165, 30);
            this.lblControl.Name = "lblControl";
            this.lblControl.Size = new System.Drawing.Size(60, 25);
            this.lblControl.Text = "Control";
            this.lblControl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblStandby
            // 
            this.lblStandby.BackColor = System.Drawing.Color.White;
            this.lblStandby.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.lblStandby.Location = new System.Drawing.Point(90, 30);
            this.lblStandby.Name = "lblStandby";
            this.lblStandby.Size = new System.Drawing.Size(60, 25);
            this.lblStandby.Text = "Measure";
            this.lblStandby.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // KeyTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "KeyTestForm";
            this.Text = "KeyTest";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public static KeyTestForm Entity
        {
            get
            {
                // Tile colours are set only in `InitializeComponent`, so a fresh instance starts
                // all white. A reused, undisposed instance keeps the tiles it has already greened.
                if (_entity == null || _entity.IsDisposed)
                {
                    _entity = new KeyTestForm();
                }
                return _entity;
            }
        }
        private static KeyTestForm _entity = null;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblVent;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblSetup;
        private System.Windows.Forms.Label lblSave;
        private System.Windows.Forms.Label lblControl;
        private System.Windows.Forms.Label lblStandby;
        private System.Windows.Forms.Label lblHome;
        private System.Windows.Forms.Label lblD1;
        private System.Windows.Forms.Label lblD2;
        private System.Windows.Forms.Label lblD3;
        private System.Windows.Forms.Label lblADD;
        private System.Windows.Forms.Label lblD7;
        private System.Windows.Forms.Label lblD4;
        private System.Windows.Forms.Label lblDecimal;
        private System.Windows.Forms.Label lblD0;
        private System.Windows.Forms.Label lblD9;
        private System.Windows.Forms.Label lblD8;
        private System.Windows.Forms.Label lblD6;
        private System.Windows.Forms.Label lblD5;
        private System.Windows.Forms.Label lblEnter;
        private System.Windows.Forms.Label lblEsc;
        private System.Windows.Forms.Label lblDown;
        private System.Windows.Forms.Label lblRight;
        private System.Windows.Forms.Label lblLeft;
        private System.Windows.Forms.Label lblUp;
    }
}
