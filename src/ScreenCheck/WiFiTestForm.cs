/*
 * Wi-Fi check that runs itself. One second after construction, a background thread calls
 * btnClose_Click on the UI thread. That handler reads the adapter status from the Laird SDK,
 * formats the access point MAC bytes as dotted hex and shows it. It records DPC_WIFI as passed
 * only when WLAN is enabled in settings and a MAC string was built, then sets DialogResult and
 * shows the main form. The Close button runs the same handler, so a press plus the timed call
 * writes the result twice.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tools.Forms;
namespace Tools.ScreenCheck
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class WiFiTestForm : ucForm
    {
        private DPC.Windows.Forms.ucLabel lblMacInfo;
        private DPC.Windows.Forms.ucButton btnClose;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMacInfo = new DPC.Windows.Forms.ucLabel();
            this.btnClose = new DPC.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // lblMacInfo
            // 
            this.lblMacInfo.IsDefaultColorKey = false;
            this.lblMacInfo.Location = new System.Drawing.Point(38, 195);
            this.lblMacInfo.Name = "lblMacInfo";
            this.lblMacInfo.Size = new System.Drawing.Size(400, 50);
            this.lblMacInfo.TabIndex = 1;
            this.lblMacInfo.Text = "MacInfo";
            this.lblMacInfo.TextImageRelationStyle = DPC.Windows.Forms.TextImageRelationStyle.CENTER;
            // 
            // btnClose
            // 
            this.btnClose.CancelSelectedColor = false;
            this.btnClose.IsDefaultColorKey = true;
            this.btnClose.Location = new System.Drawing.Point(226, 392);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(103, 71);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.TextHeight = 50;
            this.btnClose.TextMarin = 0;
            this.btnClose.TransParent = false;
            this.btnClose.Tapped += new System.EventHandler(this.btnClose_Click);
            // 
            // WiFiTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblMacInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WiFiTestForm";
            this.Text = "WiFiTestForm";
            this.ResumeLayout(false);

        }

        #endregion

        static WiFiTestForm _entity = null;
        public static WiFiTestForm Entity
        {
            get
            {
                if (_entity == null || _entity.IsDisposed)
                {
                    _entity = new WiFiTestForm();
                }
                return _entity;
            }
        }

        public bool _testResult = false;
        private Thread _thread = null;
        public WiFiTestForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            SuspendLayout();
            // With WLAN disabled, DialogResult is set in the constructor; the timed handler later
            // records the failure.
            if (!DPC.Core.Settings.DPCHost.WLANEnable)
            {
                _testResult = false;//dpc模式下则直接判定为异常
                this.DialogResult = DialogResult.OK;
            }
            this.btnClose.Font = this.lblMacInfo.Font = new System.Drawing.Font("Arial", 18f, System.Drawing.FontStyle.Bold);
            ResumeLayout(false);
            // This thread is not kept in _thread. It waits one second, then runs the handler
            // through UIThreadSafe so the controls are touched on the UI thread.
            new Thread(new ThreadStart(() =>
            {
                Thread.Sleep(1000);
                XmasCE.OS.UIHelper.UIThreadSafe(this, () =>
                {
                    this.btnClose_Click(this, new EventArgs());
                });
            })).Start();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Laird.WIFI.SDK.CF10G_STATUS status = new Laird.WIFI.SDK.CF10G_STATUS();
            Laird.WIFI.SDK.GetCurrentStatus(ref status);
            string mac = string.Empty;
            try
            {
                foreach (byte b in status.AP_MAC)
                {
                    // No leading zero is added: bytes 0x00 and 0x1A give "0.1a." before the trim.
                    mac += Convert.ToString(b, 16) + ".";
                }
                // Drops the trailing dot. An empty AP_MAC leaves mac empty, so Remove(-1, 1)
                // throws and the catch clears mac, which makes the result fail.
                mac = mac.Remove(mac.Length-1,1) ;
            }
            catch 
            {
                _testResult = false;
                mac = string.Empty;
            }
            this.lblMacInfo.Text = "MacInfo：" + mac;
            // A failure is written when WLAN is disabled or the MAC string is empty.
            if (DPC.Core.Settings.DPCHost.WLANEnable && !string.IsNullOrEmpty(mac))
                MainForm.Entity.WriteTestStatus((int)Context.DpcItemEnum.DPC_WIFI, true);
            else
                MainForm.Entity.WriteTestStatus((int)Context.DpcItemEnum.DPC_WIFI, false);
            this.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }
    }
}
