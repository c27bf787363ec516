/*
 * LAN check screen for the adapter named CPSW3G1. The constructor opens the adapter, turns DHCP on
 * if it is off, and shows the adapter's IP and gateway; a static IP-changed event refreshes them
 * later. Tapping Ping waits half a second, then passes only if the media monitor reports a
 * connected link and the IP label no longer reads 0.0.0.0. The check reads link state and label
 * text rather than sending traffic. The result goes to the main form, which is then shown, and
 * closing the form removes the static event subscription.
 */
using System;
using System.Windows.Forms;
using Tools.Forms;
using DPC.Windows.Forms;
using System.Threading;
using XmasCE.OS;
using XmasCE.OS.Net;

namespace Tools.ScreenCheck
{
    public class LANTestForm : ucForm
    {
        #region field -----------------------------------------------------------
        private ucButton btnPing;

        private ucLabel lblGateway;

        private ucLabel lblIP;

        public Boolean _testResult;
        private EthernetClass adapter;
        private NICMediaStateMonitor LanMonitor;

        #endregion -----------------------------------------------------
        #region dispose ---------------------------------------------------------

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion --------------------------------------------------
        #region methods for designer --------------------------------------------

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnPing = new DPC.Windows.Forms.ucButton();
            this.lblGateway = new DPC.Windows.Forms.ucLabel();
            this.lblIP = new DPC.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // btnPing
            // 
            this.btnPing.Alignment = DPC.Windows.Forms.Alignment.FormatFlagsNoClip;
            this.btnPing.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnPing.Location = new System.Drawing.Point(190, 360);
            this.btnPing.Name = "btnPing";
            this.btnPing.Size = new System.Drawing.Size(100, 80);
            this.btnPing.TabIndex = 0;
            this.btnPing.Text = "Ping";
            this.btnPing.TextHeight = 50;
            this.btnPing.TransParent = false;
            // 
            // lblGateway
            // 
            this.lblGateway.Alignment = DPC.Windows.Forms.Alignment.FormatFlagsNoClip;
            this.lblGateway.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblGateway.Location = new System.Drawing.Point(5, 5);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Size = new System.Drawing.Size(400, 50);
            this.lblGateway.TabIndex = 1;
            this.lblGateway.Text = "ucLabel1";
            this.lblGateway.TextImageRelationStyle = DPC.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // lblIP
            // 
            this.lblIP.Alignment = DPC.Windows.Forms.Alignment.FormatFlagsNoClip;
            this.lblIP.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblIP.Location = new System.Drawing.Point(5, 61);
            this.lblIP.Name = "lblIP";
            this.lblIP.Size = new System.Drawing.Size(400, 50);
            this.lblIP.TabIndex = 2;
            this.lblIP.Text = "ucLabel1";
            this.lblIP.TextImageRelationStyle = DPC.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // LANTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.lblGateway);
            this.Controls.Add(this.btnPing);
            this.Controls.Add(this.lblIP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LANTestForm";
            this.Text = "LANTestForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LANTestForm_Closing);
            this.ResumeLayout(false);

        }

        #endregion --------------------------------------------------
        #region field -----------------------------------------------------------

        private static LANTestForm _entity = null;
        private System.ComponentModel.IContainer components = null;
        #endregion -----------------------------------------------------
        #region property --------------------------------------------------

        /// <summary>
        /// 实体对象
        /// </summary>
        public static LANTestForm Entity
        {
            get
            {
                // A new form is built once the last one is disposed, which repeats the adapter
                // setup and the event subscription.
                if (_entity == null || _entity.IsDisposed)
                {
                    _entity = new LANTestForm();
                }
                return _entity;
            }
        }
        #endregion -------------------------------------------------------
        #region constructor -----------------------------------------------------

        public LANTestForm()
        {
            InitializeComponent();
            try
            {
                // The same adapter name is given to the media-state monitor and the address
                // queries below, so all must change together.
                adapter = new EthernetClass("CPSW3G1");
            }
            catch
            {
                // If the adapter cannot be opened, the form is marked failed and DialogResult is
                // set, but construction continues with adapter null, so the DHCP step below is
                // skipped.
                this.DialogResult = DialogResult.OK;
                _testResult = false;
            }

            if (adapter != null && !adapter.DhcpEnabled)
                adapter.SetDHCPEnabled(true);
            
            btnPing.Tapped += new EventHandler(btnPing_Tapped );
            // This static event keeps the form reachable and called until LANTestForm_Closing
            // removes the handler.
            EthernetClass.OnIPAddressChanged += new OnIPAddressChangedEventHandler(EthernetClass_OnIPAddressChanged);
            LanMonitor = new NICMediaStateMonitor("CPSW3G1");
            // Addresses are read once here; later changes arrive through
            // EthernetClass_OnIPAddressChanged.
            IP_ADAPTER_INFO info = Native.GetAdapterInfo("CPSW3G1");
            this.SuspendLayout();
            this.lblGateway.Font = this.lblIP.Font = new System.Drawing.Font("Arial", 18, System.Drawing.FontStyle.Bold);
            this.btnPing.Font = new System.Drawing.Font("Arial", 24, System.Drawing.FontStyle.Bold);
            this.lblGateway.Text = "Gateway:" + info.GatewayList.IpAddress.Address;
            this.lblIP.Text = "IP:" + info.IpAddressList.IpAddress.Address;
            this.ResumeLayout(false);
        }
        #endregion --------------------------------------------------    

        #region handler ---------------------------------------------------------

        private void EthernetClass_OnIPAddressChanged()
        {
            // The adapter query runs on the thread that raised the event; only the label writes
            // are passed to UIHelper.UIThreadSafe with this form.
            IP_ADAPTER_INFO info = Native.GetAdapterInfo("CPSW3G1");
            UIHelper.UIThreadSafe(this, () =>
            {
                this.lblIP.Text = "IP:" + info.IpAddressList.IpAddress.Address;
                this.lblGateway.Text = "Gateway:" + info.GatewayList.IpAddress.Address;

            });
        }

        private void Ping()
        {
            // This runs on the UI thread from the tap handler, so the screen is blocked for the
            // half-second wait.
            Thread.Sleep(500);

            if (LanMonitor.IsMediaStateConnected && !String.Equals(lblIP.Text, "IP:0.0.0.0"))
                _testResult = true;
            else
            {
                _testResult = false;
            }
        }

        private void btnPing_Tapped(object sender, EventArgs e)
        {
            // Ping must run first because WriteTestStatus records the _testResult that Ping
            // leaves.
            Ping();
            MainForm.Entity.WriteTestStatus(SELFTEST.LAN, _testResult);
            this.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }
        #endregion -----------------------------------------------------

        private void LANTestForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Undoes the subscription made in the constructor; a fresh delegate for the same
            // method and target matches the stored one.
            EthernetClass.OnIPAddressChanged -= new OnIPAddressChangedEventHandler(EthernetClass_OnIPAddressChanged);
        }
    }
}
