/*
 * Main menu of the self-test tool. Buttons open each check's singleton form, and the form shown
 * last is hidden whenever another is opened. Check forms report back through WriteTestStatus,
 * which records a per-check byte, writes the whole status array out through MappedMemoryWriter and
 * adds PASS or Fail to the matching caption. Another process can drive the menu with WM_COPYDATA
 * strings that open a check, return to the menu or close it. SendNativeMessage sends such strings
 * and finds its target window by this form's title. Messages other than WM_COPYDATA skip the base
 * class handling and go straight to the saved procedure.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DPC.Windows;
using XmasCE.OS;
using DPC.Windows.Forms;
using Tools.Forms;
using Tools.Common;
namespace Tools.ScreenCheck
{
    public class MainForm : ucWndProcForm
    {
        private static MainForm entity = null;
        public static MainForm Entity
        {
            get
            {
                if (entity == null || entity.IsDisposed)
                {
                    entity = new MainForm();
                }
                return entity;
            }
        }

        
        /// <summary>
        /// One slot per check, in the index order WriteTestStatus uses. The whole array is written
        /// on every update.
        /// </summary>
        private byte[] _testStatus = new byte[9];//0表示没测试，1表示测试通过,2表示测试未通过
        /// <summary>
        /// With SELFTEST.FRIEND, OnLoad hides the Light, Ble and Audio buttons and opens the dead
        /// pixel check automatically.
        /// </summary>
        public static int TestType = SELFTEST.MASTER;

        /// <summary>
        /// An index outside 0–8 is ignored. For example, WriteTestStatus(3, false) sets slot 3 to
        /// 2, writes all nine bytes, and changes the Light caption to "Light(Fail)".
        /// </summary>
        public void WriteTestStatus(int index, bool testPassed)
        {
            if (index < 0 || index > (_testStatus.Length - 1)) return;
            _testStatus[index] = testPassed ? (byte)1 : (byte)2;
            //写状态到文件
            MappedMemoryWriter.Write(_testStatus);

            #region 填充检测主界面菜单的内容
            string resultStr = testPassed ? "PASS" : "Fail";
            switch (index)
            {
                // Slots 4, 5, 7 and 8 are stored and written out, but no caption changes for them.
                case 0://亮点检测
                    btnDeadPixels.Text = string.Format("{0}({1})", "DeadPixel", resultStr );
                    break;
                case 1://钱箱检测
                    btnDrawer.Text = string.Format("{0}({1})", "Drawer", resultStr );
                    break;
                case 2://喇叭检测
                    btnAudio.Text = string.Format("{0}({1})", "Audio", resultStr );
                    break;
                case 3://亮度检测
                    btnLight.Text = string.Format("{0}({1})", "Light", resultStr );
                    break;
                case 4://WiFi检测
                    break;
                case 5://LAN检测
                    break;
                case 6://Ble检测
                    btnBle.Text = string.Format("{0}({1})", "Ble", resultStr );
                    break;
                case 7://U盘检测
                    break;
                case 8://Key检测
                    break;
            }
            #endregion
        }

        /// <summary>
        /// The key test form is hidden here as well because btnKey_Tapped does not record it in
        /// prevForm.
        /// </summary>
        private void ShowEntityForm(ucForm form)
        {
            if (KeyTestForm.Entity != null ) KeyTestForm.Entity.Hide() ;
            if (prevForm != null ) prevForm.Hide();
            // prevForm remembers the last form shown so that the next one can hide it.
            prevForm = form;
            form.Show();
        }
        private ucForm prevForm = null;
        public MainForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // The taskbar is hidden as soon as the menu is constructed.
            Native.HideTaskBar();
            //启动的时候全置为失败，等待检测后再置为成功
            MappedMemoryWriter.Write(_testStatus);
        }


        protected override void OnLoad(EventArgs e)
        {
            // The FRIEND run shows only the dead pixel and drawer checks and opens the dead pixel
            // check by itself. The one-second sleep runs on the UI thread after load.
            if (TestType == SELFTEST.FRIEND)
            {
                btnLight.Visible = btnBle.Visible = btnAudio.Visible = false;
                BeginInvoke(new Action(() => {
                    System.Threading.Thread.Sleep(1000);
                    btnDeadPixels_Tapped(null, null);
                }));
            }
            base.OnLoad(e);
        }

        private void btnDeadPixels_Tapped(object sender, EventArgs e)
        {
            ShowEntityForm(DeadPixelsForm.Entity);
        }

        private void btnDrawer_Tapped(object sender, EventArgs e)
        {
            ShowEntityForm(DrawerForm.Entity);
        }

        private void btnAudio_Tapped(object sender, EventArgs e)
        {
            ShowEntityForm(AudioTestForm.Entity);
        }

        private void btnLight_Tapped(object sender, EventArgs e)
        {
            ShowEntityForm(LightForm.Entity);
        }

        private void btnWiFi_Tapped(object sender, EventArgs e)
        {
            ShowEntityForm(WiFiTestForm.Entity);
        }

        private void btnLAN_Tapped(object sender, EventArgs e)
        {
            ShowEntityForm(LANTestForm.Entity);
        }

        private void btnBle_Tapped(object sender, EventArgs e)
        {
            ShowEntityForm(BleTestForm.Entity);
        }

        private void btnUSBMemory_Tapped(object sender, EventArgs e)
        {
            ShowEntityForm(USBMemoryTestForm.Entity);
        }

        private void btnKey_Tapped(object sender, EventArgs e)
        {
            // Unlike ShowEntityForm, this path disposes the current key test instance instead of
            // hiding it, and it leaves prevForm unchanged.
            if (KeyTestForm.Entity != null) KeyTestForm.Entity.Dispose();
            if (prevForm != null) { prevForm.Hide(); }
            KeyTestForm.Entity.Show();
        }

        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            // dwData is not read here. The bytes are decoded with the system default encoding and
            // compared exactly, and strings that match nothing are answered with zero and dropped.
            if (msg == WM.COPYDATA)
            {
                COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                byte[] bytes = new byte[cds.cbData];
                Marshal.Copy(cds.lpData, bytes, 0, bytes.Length);
                string data = Encoding.Default.GetString(bytes, 0, bytes.Length);
                if (!string.IsNullOrEmpty(data) && "MainForm".Equals(data))
                {
                    // Return to menu: hides the key test form and the last check form, then shows
                    // this form.
                    if (KeyTestForm.Entity != null) KeyTestForm.Entity.Hide();
                    if (prevForm != null) { prevForm.Hide(); }
                    this.Show();
                }
                else if (!string.IsNullOrEmpty(data) && "DEAD_PIXEL_TEST".Equals(data))
                {
                    // Each command reuses the tap handler, so opening a check remotely behaves
                    // exactly like tapping its button.
                    btnDeadPixels_Tapped(this, new EventArgs());
                }
                else if (!string.IsNullOrEmpty(data) && "DRAWER_TEST".Equals(data))
                {
                    btnDrawer_Tapped(this, new EventArgs());
                }
                else if (!string.IsNullOrEmpty(data) && "AUDIO_TEST".Equals(data))
                {
                    btnAudio_Tapped(this, new EventArgs());
                }
                else if (!string.IsNullOrEmpty(data) && "LIGHT_TEST".Equals(data))
                {
                    btnLight_Tapped(this, new EventArgs());
                }
                else if (!string.IsNullOrEmpty(data) && "BLE_TEST".Equals(data))
                {
                    btnBle_Tapped(this, new EventArgs());
                }
                else if (!string.IsNullOrEmpty(data) && "CLOSE_TEST".Equals(data))
                {
                    btnClose_Tapped(this, new EventArgs());
                }
                return IntPtr.Zero;
            }
            else
                return Native.CallWindowProc(prevWndProc, hWnd, msg, wParam, lParam);
        }

        private void btnClose_Tapped(object sender, EventArgs e)
        {
            // Closing logs the request and then disposes the menu form.
            Common.Logger.Info("Close ScreenAndAudioTesterExt");
            Dispose();
        }

        //发送Native消息
        public static void SendNativeMessage(string data)
        {
            // The window is matched by class name and title. If none is found, nothing is
            // allocated or sent.
            IntPtr hWnd = Native.FindWindow("#NETCF_AGL_BASE_", "ScreenAndAudioChecker");
            if (hWnd != IntPtr.Zero)
            {
                byte[] bytes = Encoding.Default.GetBytes(data);
                int length = bytes.Length;
                IntPtr ptrData = Marshal.AllocHGlobal(length);
                Marshal.Copy(bytes, 0, ptrData, length);

                COPYDATASTRUCT cds = new COPYDATASTRUCT();
                // dwData 0 means that a receiver using the base class handling of the exit string
                // gets a false flag.
                cds.dwData = 0;
                cds.cbData = length;
                cds.lpData = ptrData;
                Native.SendMessage(hWnd, WM.COPYDATA, IntPtr.Zero, ref cds);
                // The buffer can be freed here because SendMessage returns only after the receiver
                // has handled the message and copied the bytes.
                Marshal.FreeHGlobal(ptrData);
            }
        }
        # region Windows Form Designer generated code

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

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 主界面的生成方法
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDeadPixels = new DPC.Windows.Forms.ucButton();
            this.btnDrawer = new DPC.Windows.Forms.ucButton();
            this.btnAudio = new DPC.Windows.Forms.ucButton();
            this.btnLight = new DPC.Windows.Forms.ucButton();
            this.btnBle = new DPC.Windows.Forms.ucButton();
            this.btnClose = new DPC.Windows.Forms.ucButton();
            this.SuspendLayout();
            //
            // btnDeadPixels
            //
            this.btnDeadPixels.Border = true;
            this.btnDeadPixels.CancelSelectedColor = false;
            this.btnDeadPixels.IsDefaultColorKey = true;
            this.btnDeadPixels.Location = new System.Drawing.Point(17, 23);
            this.btnDeadPixels.Name = "btnDeadPixels";
            this.btnDeadPixels.Size = new System.Drawing.Size(200, 90);
            this.btnDeadPixels.TabIndex = 2;
            this.btnDeadPixels.Text = "DeadPixels";
            this.btnDeadPixels.TextHeight = 50;
            this.btnDeadPixels.TextMarin = 0;
            this.btnDeadPixels.TransParent = false;
            this.btnDeadPixels.Tapped += new System.EventHandler(this.btnDeadPixels_Tapped);
            //
            // btnDrawer
            //
            this.btnDrawer.Border = true;
            this.btnDrawer.CancelSelectedColor = false;
            this.btnDrawer.IsDefaultColorKey = true;
            this.btnDrawer.Location = new System.Drawing.Point(267, 23);
            this.btnDrawer.Name = "btnDrawer";
            this.btnDrawer.Size = new System.Drawing.Size(200, 90);
            this.btnDrawer.TabIndex = 3;
            this.btnDrawer.Text = "Drawer";
            this.btnDrawer.TextHeight = 50;
            this.btnDrawer.TextMarin = 0;
            this.btnDrawer.TransParent = false;
            this.btnDrawer.Tapped += new System.EventHandler(this.btnDrawer_Tapped);
            //
            // btnAudio
            //
            this.btnAudio.Border = true;
            this.btnAudio.CancelSelectedColor = false;
            this.btnAudio.IsDefaultColorKey = true;
            this.btnAudio.Location = new System.Drawing.Point(267, 163);
            this.btnAudio.Name = "btnAudio";
            this.btnAudio.Size = new System.Drawing.Size(200, 90);
            this.btnAudio.TabIndex = 4;
            this.btnAudio.Text = "Audio";
            this.btnAudio.TextHeight = 50;
            this.btnAudio.TextMarin = 0;
            this.btnAudio.TransParent = false;
            this.btnAudio.Tapped += new System.EventHandler(this.btnAudio_Tapped);
            //
            // btnLight
            //
            this.btnLight.Border = true;
            this.btnLight.CancelSelectedColor = false;
            this.btnLight.IsDefaultColorKey = true;
            this.btnLight.Location = new System.Drawing.Point(17, 163);
            this.btnLight.Name = "btnLight";
            this.btnLight.Size = new System.Drawing.Size(200, 90);
            this.btnLight.TabIndex = 5;
            this.btnLight.Text = "Light";
            this.btnLight.TextHeight = 50;
            this.btnLight.TextMarin = 0;
            this.btnLight.TransParent = false;
            this.btnLight.Tapped += new System.EventHandler(this.btnLight_Tapped);
            //
            // btnBle
            //
            this.btnBle.Border = true;
            this.btnBle.CancelSelectedColor = false;
            this.btnBle.IsDefaultColorKey = true;
            this.btnBle.Location = new System.Drawing.Point(17, 303);
            this.btnBle.Name = "btnBle";
            this.btnBle.Size = new System.Drawing.Size(200, 90);
            this.btnBle.TabIndex = 8;
            this.btnBle.Text = "Ble";
            this.btnBle.TextHeight = 50;
            this.btnBle.TextMarin = 0;
            this.btnBle.TransParent = false;
            this.btnBle.Tapped += new System.EventHandler(this.btnBle_Tapped);
            //
            // btnClose
            //
            this.btnClose.Border = true;
            this.btnClose.CancelSelectedColor = false;
            this.btnClose.IsDefaultColorKey = true;
            this.btnClose.Location = new System.Drawing.Point(163, 690);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(148, 64);
            this.btnClose.TabIndex = 12;
            this.btnClose.Text = "Close";
            this.btnClose.TextHeight = 50;
            this.btnClose.TextMarin = 0;
            this.btnClose.TransParent = false;
            this.btnClose.Tapped += new System.EventHandler(this.btnClose_Tapped);
            //
            // MainForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = false;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.btnDeadPixels);
            this.Controls.Add(this.btnDrawer);
            this.Controls.Add(this.btnAudio);
            this.Controls.Add(this.btnLight);
            this.Controls.Add(this.btnBle);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.Text = "ScreenAndAudioChecker";
            this.ResumeLayout(false);

        }
        # endregion

        private DPC.Windows.Forms.ucButton btnDeadPixels;
        private DPC.Windows.Forms.ucButton btnDrawer;
        private DPC.Windows.Forms.ucButton btnAudio;
        private DPC.Windows.Forms.ucButton btnLight;
        private DPC.Windows.Forms.ucButton btnBle;
        private DPC.Windows.Forms.ucButton btnClose;
    }
}
