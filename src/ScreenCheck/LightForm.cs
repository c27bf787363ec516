/*
 * Screen brightness check. A progress bar from 0 to 100 shows the current backlight percent and
 * drives it: every value change is written back to the backlight. The + and − buttons step the
 * value by Delta on a tap. While a button is held, a 250 ms timer repeats the step until release
 * or until the bound is reached. Passed and Failed record the outcome in check slot 3 of MainForm
 * and bring the menu back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DPC.Windows.Forms;

using Tools.Forms;

namespace Tools.ScreenCheck
{
    public class LightForm : ucForm
    {
        private static LightForm _entity = null;
        /// <summary>
        /// Lazily creates the form and creates it again once the previous instance has been
        /// disposed, so callers always get a usable form.
        /// </summary>
        public static LightForm Entity
        {
            get
            {
                if (_entity == null || _entity.IsDisposed)
                {
                    _entity = new LightForm();
                }
                return _entity;
            }
        }

        private System.Windows.Forms.MainMenu mainMenu1;
        private DPC.Windows.Forms.ucProgressBar progressBar;
        private DPC.Windows.Forms.ucButton btnUp;
        private DPC.Windows.Forms.ucButton btnDown;
        private DPC.Windows.Forms.ucLabel lblText;
        private DPC.Windows.Forms.ucButton btnPassed;
        private DPC.Windows.Forms.ucButton btnFailed;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer mousePressTimer = null;
        public bool _testResult = false;
        private bool _isDecreasing = false;
        /// <summary>
        /// Steps are clamped at the bounds. For example, at 95 a step up gives Min(105, 100) = 100.
        /// </summary>
        public readonly uint Delta = 10;//调节一次的亮度，如果屏幕无法全调试，把10调高（可修改）
        public LightForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // The timer starts disabled and runs only between MouseDown and MouseUp of a step
            // button. The first repeated step comes one interval after the press.
            mousePressTimer = new System.Windows.Forms.Timer();
            mousePressTimer.Interval = 250;
            mousePressTimer.Enabled = false;
            mousePressTimer.Tick += new EventHandler(MousePressTimer_Tick);
            // btn_MouseDown reads these tags to choose the direction.
            btnUp.Tag = "Up";
            btnDown.Tag = "Down";
            
            btnUp.MouseDown += new System.Windows.Forms.MouseEventHandler(btn_MouseDown);
            btnDown.MouseDown += new System.Windows.Forms.MouseEventHandler(btn_MouseDown);
            btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(btn_MouseUp);
            btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(btn_MouseUp);

            this.BackColor = Color.White;
            progressBar.Minimum = 0;
            progressBar.Maximum = 100;
            // The bar starts at the backlight level the device currently has.
            progressBar.Value = DPC.Core.Platform.BackLight.GetBackLightPercent();
            // Clicks on the bar itself are turned off, so only the buttons change the value.
            progressBar.CanProgressBarClick = false;
        }

        /// <summary>
        /// 按钮按下
        /// </summary>
        private void btn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string tag = ((ucButton)sender).Tag.ToString();
            // Only the "Down" tag sets _isDecreasing, and that makes every tick subtract instead of
            // add.
            if (tag == "Down")
                _isDecreasing = true;
            else
                _isDecreasing = false;
            mousePressTimer.Enabled = true;
        }
        /// <summary>
        /// 按钮弹起
        /// </summary>
        private void btn_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            mousePressTimer.Enabled = false;
        }

        private void MousePressTimer_Tick(object sender, EventArgs e)
        {
            // The timer stops itself once Value has reached the bound it is stepping towards;
            // before that it keeps stepping while the button is held.
            if (_isDecreasing ? progressBar.Value <= 0 : progressBar.Value >= 100)
            {
                // Reaching the bound still gives audible feedback before the timer turns itself
                // off.
                Sound.touchSound.PlaySound();
                mousePressTimer.Enabled = false;
            }
            else
            {
                if (_isDecreasing)
                    progressBar.Value = Math.Max(progressBar.Value - Delta, 0);
                else
                    progressBar.Value = Math.Min(progressBar.Value + Delta, 100);
                Sound.touchSound.PlaySound();
            }
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

			// The repeat timer is created in code rather than in components, so it is disposed
			// here on both the disposing and the finalizer path.
			if (mousePressTimer != null)
			{
				mousePressTimer.Dispose();
				mousePressTimer = null;
			}

            base.Dispose(disposing);
        }

		#region 屏幕亮度测试
		/// <summary>
		/// 设计界面，主要是对亮度进行加减。
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightForm));
            this.progressBar = new DPC.Windows.Forms.ucProgressBar();
            this.btnUp = new DPC.Windows.Forms.ucButton();
            this.btnDown = new DPC.Windows.Forms.ucButton();
            this.btnPassed = new DPC.Windows.Forms.ucButton();
            this.btnFailed = new DPC.Windows.Forms.ucButton();
            this.lblText = new DPC.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.DisplayFormat = DPC.Windows.Forms.DisplayFormat.Number;
            this.progressBar.Location = new System.Drawing.Point(20, 419);
            this.progressBar.Name = "progressBar";
            this.progressBar.ProgressBar = ((System.Drawing.Image)(resources.GetObject("progressBar.ProgressBar")));
            this.progressBar.ProgressBarSolid = ((System.Drawing.Image)(resources.GetObject("progressBar.ProgressBarSolid")));
            this.progressBar.Size = new System.Drawing.Size(439, 30);
            this.progressBar.TabIndex = 8;
            this.progressBar.TransParent = false;
            this.progressBar.ProgressBarValueChanged += new DPC.Windows.Forms.ProgressBarValueChangedHandler(this.progressBar_ProgressBarValueChanged);
            // 
            // btnUp
            // 
            this.btnUp.Border = true;
            this.btnUp.CancelSelectedColor = false;
            this.btnUp.IsDefaultColorKey = true;
            this.btnUp.Location = new System.Drawing.Point(397, 325);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(80, 80);
            this.btnUp.TabIndex = 10;
            this.btnUp.Text = "+";
            this.btnUp.TextHeight = 50;
            this.btnUp.TextMarin = 0;
            this.btnUp.TransParent = false;
            this.btnUp.Tapped += new System.EventHandler(this.btnUp_Tapped);
            // 
            // btnDown
            // 
            this.btnDown.Border = true;
            this.btnDown.CancelSelectedColor = false;
            this.btnDown.IsDefaultColorKey = true;
            this.btnDown.Location = new System.Drawing.Point(3, 325);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(80, 80);
            this.btnDown.TabIndex = 9;
            this.btnDown.Text = "-";
            this.btnDown.TextHeight = 50;
            this.btnDown.TextMarin = 0;
            this.btnDown.TransParent = false;
            this.btnDown.Tapped += new System.EventHandler(this.btnDown_Tapped);
            // 
            // btnPassed
            // 
            this.btnPassed.Border = true;
            this.btnPassed.CancelSelectedColor = false;
            this.btnPassed.IsDefaultColorKey = true;
            this.btnPassed.Location = new System.Drawing.Point(279, 549);
            this.btnPassed.Name = "btnPassed";
            this.btnPassed.Size = new System.Drawing.Size(100, 80);
            this.btnPassed.TabIndex = 0;
            this.btnPassed.Text = "Succeed";
            this.btnPassed.TextHeight = 50;
            this.btnPassed.TextMarin = 0;
            this.btnPassed.TransParent = false;
            this.btnPassed.Tapped += new System.EventHandler(this.btnPassed_Tapped);
            // 
            // btnFailed
            // 
            this.btnFailed.Border = true;
            this.btnFailed.CancelSelectedColor = false;
            this.btnFailed.IsDefaultColorKey = true;
            this.btnFailed.Location = new System.Drawing.Point(77, 549);
            this.btnFailed.Name = "btnFailed";
            this.btnFailed.Size = new System.Drawing.Size(100, 80);
            this.btnFailed.TabIndex = 1;
            this.btnFailed.Text = "Failed";
            this.btnFailed.TextHeight = 50;
            this.btnFailed.TextMarin = 0;
            this.btnFailed.TransParent = false;
            this.btnFailed.Tapped += new System.EventHandler(this.btnFailed_Tapped);
            // 
            // lblText
            // 
            this.lblText.ForeColor = System.Drawing.Color.Black;
            this.lblText.IsDefaultColorKey = false;
            this.lblText.Location = new System.Drawing.Point(20, 58);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(439, 150);
            this.lblText.TabIndex = 8;
            this.lblText.Text = "屏幕亮度测试";
            this.lblText.TextImageRelationStyle = DPC.Windows.Forms.TextImageRelationStyle.Text;
            // 
            // LightForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnPassed);
            this.Controls.Add(this.btnFailed);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LightForm";
            this.Text = " ";
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        private void btnPassed_Tapped(object sender, EventArgs e)
        {
            // Slot 3 is the brightness slot. MainForm stores the result, writes it out and updates
            // its Light caption.
            MainForm.Entity.WriteTestStatus(3, true);//写状态到文件
            // Setting DialogResult closes the form if it was shown modally. MainForm is then made
            // visible again.
            DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }

        private void btnFailed_Tapped(object sender, EventArgs e)
        {
            MainForm.Entity.WriteTestStatus(3, false);//写状态到文件
            DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }

        private void btnUp_Tapped(object sender, EventArgs e)
        {
            // Taps stop at the bounds before stepping, like the held-button timer.
            if (progressBar.Value >= 100)
            {
                return;
            }
            progressBar.Value = Math.Min(progressBar.Value + Delta, 100);
        }

        private void btnDown_Tapped(object sender, EventArgs e)
        {
            if (progressBar.Value <= 0)
            {
                return;
            }
            progressBar.Value = Math.Max(progressBar.Value - Delta, 0);
        }
        private void progressBar_ProgressBarValueChanged(float value)
        {
            // The bar reports a float, which is truncated to a whole percent for the backlight.
            DPC.Core.Platform.BackLight.SetBackLightPercent((uint)value);
        }

    }
}
