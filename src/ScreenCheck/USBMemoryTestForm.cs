/*
 * USB memory check screen. It listens for USB attach and detach notifications, and also runs that
 * handler once at construction with the current attach state. An attach shows "Exporting" and
 * starts a 500 ms timer that polls for the \Hard Disk folder. When the folder appears, the timer
 * stops and MemoryTest writes the ASCII text USBTEST to a file there, reads the whole file back,
 * and passes only if the text matches. If the folder does not appear within 21 ticks, the label
 * switches to USBNotFound. Either MemoryTest or the Failed button removes the subscription,
 * records the USBMEMORY result and shows the main form.
 */
using System;
using System.Windows.Forms;
using DPC.Windows.Forms;
using Tools.Forms;
using System.IO;
using System.Text;
using System.Threading;

using XmasCE.OS;
using XmasCE.Application.Core;


namespace Tools.ScreenCheck
{
	public class USBMemoryTestForm : ucForm
	{
		#region field -----------------------------------------------------------

		private ucLabel lblMSG;

		private ucButton btnFailed; 
        #endregion -----------------------------------------------------
        	#region property --------------------------------------------------

		public static USBMemoryTestForm Entity
		{
			get
			{
				// A disposed form is replaced by a new one, with _testResult back to false and a
				// fresh subscription.
				if ( _entity == null || _entity.IsDisposed )
				{
					_entity = new USBMemoryTestForm();
				}

				return _entity;
			}
		}
		#endregion -------------------------------------------------------

		#region dispose ---------------------------------------------------------

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
            // The polling timer is not part of components, so it is released here and the field is
            // cleared so a repeat call skips it.
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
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
            this.lblMSG = new DPC.Windows.Forms.ucLabel();
            this.btnFailed = new DPC.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // lblMSG
            // 
            this.lblMSG.IsDefaultColorKey = false;
            this.lblMSG.Location = new System.Drawing.Point(39, 196);
            this.lblMSG.Name = "lblMSG";
            this.lblMSG.Size = new System.Drawing.Size(400, 50);
            this.lblMSG.TabIndex = 0;
            this.lblMSG.Text = "ucLabel1";
            this.lblMSG.TextImageRelationStyle = DPC.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            // 
            // btnFailed
            // 
            this.btnFailed.CancelSelectedColor = false;
            this.btnFailed.IsDefaultColorKey = true;
            this.btnFailed.Location = new System.Drawing.Point(168, 398);
            this.btnFailed.Name = "btnFailed";
            this.btnFailed.Size = new System.Drawing.Size(100, 80);
            this.btnFailed.TabIndex = 1;
            this.btnFailed.Text = "Failed";
            this.btnFailed.TextHeight = 50;
            this.btnFailed.TextMarin = 0;
            this.btnFailed.TransParent = false;
            this.btnFailed.Tapped += new System.EventHandler(this.btnFailed_Tapped);
            // 
            // USBMemoryTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.btnFailed);
            this.Controls.Add(this.lblMSG);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "USBMemoryTestForm";
            this.Text = "USBMemoryTest";
            this.ResumeLayout(false);

		}
		#endregion -----------------------------------------------------

		#region field -----------------------------------------------------------

		private static USBMemoryTestForm _entity = null;

        private System.ComponentModel.IContainer components = null;

		public Boolean _testResult = false;

        System.Windows.Forms.Timer timer = null;
        #endregion -----------------------------------------------------
		#region constructor -----------------------------------------------------

		/// <summary>
		/// 构造函数
		/// </summary>
		public USBMemoryTestForm()
		{
            InitializeComponent();
            this.lblMSG.Font = this.btnFailed.Font = new System.Drawing.Font("Lucida Sans Unicode", 14, System.Drawing.FontStyle.Regular);

            timer = new System.Windows.Forms.Timer();
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);

            DeviceMonitor.OnUSBDetectNotificaton += new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);

            // Called directly with an empty disk name so that a disk already attached starts
            // polling without waiting for a notification; the handler does not use the name.
            DeviceMonitor_OnUSBDetectNotificaton(this, "", DeviceMonitor.IsUsbDiskAttached);
		}
        private void DeviceMonitor_OnUSBDetectNotificaton(object sender, string diskName, bool bAttached)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                // Each attach or detach resets the miss count, so every attach gets a full polling
                // window.
                tickCount = 0;
                if (bAttached)
                {
                    this.lblMSG.Text = "Exporting";
                    timer.Enabled = true;
                }
                else
                {
                    this.lblMSG.Text = "USBRemoved";
                    timer.Enabled = false;
                    this.lblMSG.Visible = true;
                }
            });
        }
        #endregion --------------------------------------------------     

        #region handler ---------------------------------------------------------
        /// <summary>
        /// Counts consecutive timer ticks that found no \Hard Disk folder since the last attach,
        /// detach or success.
        /// </summary>
        int tickCount = 0;
        private void timer_Tick(object sender, EventArgs e)
        {
            if (Directory.Exists(@"\Hard Disk"))
            {
                tickCount = 0;
                timer.Enabled = false;
                MemoryTest();
            }
            else
            {
                tickCount++;
                // Polling gives up on the 21st miss, about 10.5 seconds after the attach at 500 ms
                // per tick, and then waits for the next attach notification.
                if (tickCount > 20)
                {
                    timer.Enabled = false;
                    this.lblMSG.LocalizableTextKeyword = "USBNotFound";
                    tickCount = 0;
                }
            }
        }

        private void MemoryTest()
        {
            String filePath = @"Hard Disk\TUSB.txt";
           
            FileStream fileStream = null;
            FileStream aFile = null;
            if (!Directory.Exists(@"\Hard Disk"))
            {
                this._testResult = false;
            }
            try
            {
                if (!File.Exists(filePath))
                {
                    //文件不存在，则创建该文件  
                    string directoryName = Path.GetDirectoryName(filePath);
                    // Creates the Hard Disk folder part of the path, if it is missing, before the
                    // file is created.
                    if (directoryName.Length > 0) Directory.CreateDirectory(directoryName);
                    fileStream = new FileStream(filePath, FileMode.Create);
                }
                else
                {
                    //文件存在，则清除内容  
                    // Truncate drops the old contents. The read-back compares the whole file, so
                    // leftover bytes beyond the new ones would make it fail.
                    fileStream = new FileStream(filePath, FileMode.Truncate);
                }

                // Write       
                string marker = "USBTEST";
                byte[] writedata = Encoding.ASCII.GetBytes(marker);

                fileStream.Write(writedata, 0, writedata.Length);
                fileStream.Close();

                // The read-back uses the file's actual length, so the 7 bytes of USBTEST decode
                // back to the marker and the test passes; any other length or content fails.
                aFile = new FileStream(filePath, FileMode.Open);
                byte[] filecontents = new byte[aFile.Length];
                aFile.Position = 0;
                aFile.Read(filecontents, 0, filecontents.Length);
                aFile.Close();

                String s = Encoding.ASCII.GetString(filecontents, 0, filecontents.Length);

                _testResult = s == marker;
                this.DialogResult = DialogResult.OK;
            }
            catch
            {
                // Any I/O exception, for instance the disk going away mid-test, counts as a
                // failure.
                _testResult = false;
                this.DialogResult = DialogResult.OK;
            }
            finally
            {
                // Runs on success and failure alike: stop polling, close the files, drop the USB
                // subscription, report, close, and show the main form. A new delegate instance
                // unsubscribes because delegates compare by target and method.
                timer.Enabled = false;
                if (fileStream != null) fileStream.Close();
                if (aFile != null) aFile.Close();

                DeviceMonitor.OnUSBDetectNotificaton -= new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
                MainForm.Entity.WriteTestStatus(SELFTEST.USBMEMORY, _testResult);
                this.DialogResult = DialogResult.OK;
                MainForm.Entity.Show();
            }
        }

        private void btnFailed_Tapped(object sender, EventArgs e)
        {
            // Skips the file test: it stops polling, removes the subscription and records
            // _testResult, which is false unless a MemoryTest on this form instance already set
            // it.
            timer.Enabled = false;
            DeviceMonitor.OnUSBDetectNotificaton -= new OnUSBDetectNotificatonHandler(DeviceMonitor_OnUSBDetectNotificaton);
            MainForm.Entity.WriteTestStatus(SELFTEST.USBMEMORY, _testResult);
            this.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }
		#endregion -----------------------------------------------------

	}
}
