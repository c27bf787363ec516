/*
 * Shows a borderless 480×800 screen whose only control is a Close button; tapping it records test
 * status 6 with the current `_testResult` through `MainForm.Entity`, sets `DialogResult` to OK and
 * brings the main form back. The static `Entity` property hands out one shared instance and
 * creates it on first use.
 */
using DPC.Core.Settings;
using DPC.Windows.Forms;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Windows.Forms;
using Tools.Forms;
namespace Tools.ScreenCheck
{
    public class BleTestForm : ucForm
    {
        /// <summary>
        /// Public, so code outside the form can set it; whatever it holds when Close is tapped is
        /// what gets written for status 6.
        /// </summary>
        public bool _testResult = false;
        public BleTestForm()
        {
            InitializeComponent();
            this.SuspendLayout();
            // When `DPCHost.BTEnable` is set, the result is reset to false and `DialogResult` is
            // already OK before the form is shown.
            if (DPC.Core.Settings.DPCHost.BTEnable)
            {
                _testResult = false;
                base.DialogResult = DialogResult.OK;
            }
            this.ResumeLayout(false);
        }

        private void btnClose_Tapped(object sender, EventArgs e)
        {
            // The status is written before the form's result is set and the main form is shown
            // again.
            MainForm.Entity.WriteTestStatus(6, _testResult);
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
            this.btnClose = new DPC.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.CancelSelectedColor = false;
            this.btnClose.IsDefaultColorKey = true;
            this.btnClose.Location = new System.Drawing.Point(180, 293);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 80);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.btnClose.TextHeight = 50;
            this.btnClose.TextMarin = 0;
            this.btnClose.TransParent = false;
            this.btnClose.Tapped += new System.EventHandler(this.btnClose_Tapped);
            // 
            // BleTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BleTestForm";
            this.Text = "BleTestForm";
            this.ResumeLayout(false);
        }

        public static BleTestForm Entity
        {
            get
            {
                // A new form is built after the old one is disposed, so callers never receive a
                // disposed form.
                if (_entity == null || _entity.IsDisposed)
                {
                    _entity = new BleTestForm();
                }
                return _entity;
            }
        }
        private static BleTestForm _entity = null;
        private DPC.Windows.Forms.ucButton btnClose;
        private RegistryKey regDeviceName;
    }
}
