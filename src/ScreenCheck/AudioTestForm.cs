/*
 * Sound check screen. A progress bar shows the wave-out volume as a 0–100 percent, and every
 * change to its value is written back to the system volume. The + and − buttons step the value by
 * Delta once per tap. Holding either button starts a 250 ms timer whose ticks keep stepping in the
 * same direction until the button is released or the bound is reached, and each step plays the
 * touch sound, as does each press at a bound. Succeed or Failed records the SOUND result on the
 * main form, sets DialogResult and shows the main form.
 */
using System;
using System.Windows.Forms;
using DPC.Windows.Forms;
using Tools.Forms;
using DPC.Core;
using XmasCE.OS;
using System.Threading;

namespace Tools.ScreenCheck
{
    public class AudioTestForm : ucForm
    {
        #region field -----------------------------------------------------------

        /// <summary>
        /// 音量
        /// </summary>
        private ucProgressBar progressBar;

        /// <summary>
        /// 向上
        /// </summary>
        private ucButton btnUp;

        /// <summary>
        /// 上下
        /// </summary>
        private ucButton btnDown;

        /// <summary>
        /// 通过
        /// </summary>
        private ucButton btnPassed;

        /// <summary>
        /// 不通过
        /// </summary>
        private ucButton btnFailed;

        #endregion -----------------------------------------------------
        #region property --------------------------------------------------

        /// <summary>
        /// 实体对象
        /// </summary>
        public static AudioTestForm Entity
        {
            // A new form is built when none exists or the last one was disposed, so a closed
            // screen comes back fresh and reads the system volume again in its constructor.
            get
            {
                if (_entity == null || _entity.IsDisposed)
                {
                    _entity = new AudioTestForm();
                }
                return _entity;
            }
        }

        #endregion -------------------------------------------------------
        #region field -----------------------------------------------------------

        private static AudioTestForm _entity = null;
        private System.Windows.Forms.Timer mousePressTimer = null;

        /// <summary>
        /// Step size in percent, used by both taps and timer ticks.
        /// </summary>
        public readonly uint Delta = 10;

        /// <summary>
        /// Direction set on each mouse-down and read by every timer tick: true steps down, false
        /// steps up.
        /// </summary>
        private bool _isDecreasing = false;

        public Boolean _testResult = false;

        #endregion -----------------------------------------------------
        #region constructor -----------------------------------------------------

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AudioTestForm()
        {
            InitializeComponent();

            // The timer is created disabled and is not added to components, so Dispose releases it
            // explicitly.
            this.mousePressTimer = new System.Windows.Forms.Timer();
            this.mousePressTimer.Interval = 250;
            this.mousePressTimer.Enabled = false;
            this.mousePressTimer.Tick += new System.EventHandler(this.MousePressTimer_Tick);

            this.SuspendLayout();
            // The tags are the only link between a button and its direction in btn_MouseDown:
            // "Down" means decrease, and any other tag means increase.
            btnUp.Tag = "Up";
            btnDown.Tag = "Down";
            btnUp.MouseDown += new MouseEventHandler(btn_MouseDown);
            btnDown.MouseDown += new MouseEventHandler(btn_MouseDown);
            btnUp.MouseUp += new MouseEventHandler(btn_MouseUp);
            btnDown.MouseUp += new MouseEventHandler(btn_MouseUp);

            progressBar.Minimum = 0;
            progressBar.Maximum = 100;
            // The bar starts at the current system volume percent.
            progressBar.Value = Platform.Multimedia.GetWaveOutVolumePercent();
            progressBar.CanProgressBarClick = false;
            // Calls ucForm's own ResumeLayout, so redraw comes back on without a forced repaint.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Event handler for mouse down event of the buttons.
        /// </summary>
        /// <param name="sender">The instance of the object which generated the event.</param>
        /// <param name="e">The events arguments.</param>
        private void btn_MouseDown(object sender, MouseEventArgs e)
        {
            // The cast relies on the sender being one of the two ucButtons wired in the
            // constructor, whose Tag is set there.
            string tag = ((ucButton)sender).Tag.ToString();
            if (tag == "Down")
                _isDecreasing = true;
            else _isDecreasing = false;
            // Repeat runs until MouseUp disables the timer or the bar reaches its bound.
            mousePressTimer.Enabled = true;
        }
        /// <summary>
        /// Event handler for mouse up event of the buttons(to reset the timer)
        /// </summary>
        /// <param name="sender">The instance of the object which generated the event.</param>
        /// <param name="e">The events arguments.</param>
        private void btn_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing either button stops the repeat, whichever button started it.
            mousePressTimer.Enabled = false;
        }
        /// <summary>
        /// provides increment/decrement functionality of volume level while the button is clicked for long(timer helps out)
        /// </summary>
        /// <param name="sender">The instance of the object which generated the event.</param>
        /// <param name="e">The events arguments.</param>
        private void MousePressTimer_Tick(object sender, EventArgs e)
        {
            // The range test comes before the step, so repeat stops once the bar already reads
            // the bound it is moving towards. Before that each tick moves it by Delta and clicks.
            if (_isDecreasing ? progressBar.Value <= 0 : progressBar.Value >= 100)
            {
                // For example, holding + from 80 gives 90 and then 100 on the next two ticks; the
                // third tick sees 100, plays the click and stops the timer.
                Sound.touchSound.PlaySound();
                mousePressTimer.Enabled = false;
            }
            else
            {
                if (_isDecreasing)
                    progressBar.Value = Math.Max(progressBar.Value - Delta, 0);
                else progressBar.Value = Math.Min(progressBar.Value + Delta, 100);

                Sound.touchSound.PlaySound();
            }
        }
        #endregion --------------------------------------------------     
        #region handler ---------------------------------------------------------

        private void btnDown_Tapped(object sender, EventArgs e)
        {
            // A tap at the floor only plays the click; otherwise the value drops by Delta and is
            // clamped at 0, so 30 becomes 20.
            if (progressBar.Value <= 0)
            {
                Sound.touchSound.PlaySound();
            }
            else
            {
                progressBar.Value = Math.Max(progressBar.Value - Delta, 0);

                Sound.touchSound.PlaySound();
            }
        }

        private void btnUp_Tapped(object sender, EventArgs e)
        {
            // Mirrors btnDown_Tapped upwards and clamps at 100, so 95 becomes 100 rather than 105.
            if (progressBar.Value >= 100)
            {
                Sound.touchSound.PlaySound();
            }
            else
            {
                progressBar.Value = Math.Min(progressBar.Value + Delta, 100);

                 Sound.touchSound.PlaySound();
            }
        }

        private void progressBar_ProgressBarValueChanged(float value)
        {
            // The float value is cast to a whole unsigned percent, which drops any fraction: 42.7
            // sets the volume to 42.
            Platform.Multimedia.SetWaveOutVolumePercent((UInt32)value);
        }

        private void btnFailed_Tapped(object sender, EventArgs e)
        {
            // Pass and fail differ only in the flag written. Both set DialogResult, which ends the
            // form if it was opened with ShowDialog, and then show the main form.
            MainForm.Entity.WriteTestStatus(SELFTEST.SOUND, false);
            this.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }

        private void btnPassed_Tapped(object sender, EventArgs e)
        {
            MainForm.Entity.WriteTestStatus(SELFTEST.SOUND, true);

            this.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }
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
            // The timer is released whether or not disposing is true, and the field is cleared so
            // a second Dispose call skips it.
            if (mousePressTimer != null)
            {
                mousePressTimer.Dispose();
                mousePressTimer = null;
            }
            base.Dispose(disposing);
        }
        #endregion --------------------------------------------------
        #region methods for designer --------------------------------------------

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioTestForm));
            this.progressBar = new DPC.Windows.Forms.ucProgressBar();
            this.btnUp = new DPC.Windows.Forms.ucButton();
            this.btnDown = new DPC.Windows.Forms.ucButton();
            this.btnPassed = new DPC.Windows.Forms.ucButton();
            this.btnFailed = new DPC.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.DisplayFormat = DPC.Windows.Forms.DisplayFormat.getProgressBarTextHandler;
            this.progressBar.Location = new System.Drawing.Point(89, 200);
            this.progressBar.Name = "progressBar";
            this.progressBar.ProgressBar = ((System.Drawing.Image)(resources.GetObject("progressBar.ProgressBar")));
            this.progressBar.ProgressBarSolid = ((System.Drawing.Image)(resources.GetObject("progressBar.ProgressBarSolid")));
            this.progressBar.Size = new System.Drawing.Size(302, 30);
            this.progressBar.TabIndex = 8;
            this.progressBar.TransParent = false;
            this.progressBar.ProgressBarValueChanged += new DPC.Windows.Forms.ProgressBarValueChangedHandler(this.progressBar_ProgressBarValueChanged);
            // 
            // btnUp
            // 
            this.btnUp.Border = true;
            this.btnUp.CancelSelectedColor = false;
            this.btnUp.IsDefaultColorKey = true;
            this.btnUp.Location = new System.Drawing.Point(397, 178);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(80, 80);
            this.btnUp.TabIndex = 10;
            this.btnUp.Text = "+";
            this.btnUp.TextHeight = 50;
            this.btnUp.TextMarin = 0;
            this.btnUp.TransParent = true;
            this.btnUp.Tapped += new System.EventHandler(this.btnUp_Tapped);
            // 
            // btnDown
            // 
            this.btnDown.Border = true;
            this.btnDown.CancelSelectedColor = false;
            this.btnDown.IsDefaultColorKey = true;
            this.btnDown.Location = new System.Drawing.Point(3, 178);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(80, 80);
            this.btnDown.TabIndex = 9;
            this.btnDown.Text = "-";
            this.btnDown.TextHeight = 50;
            this.btnDown.TextMarin = 0;
            this.btnDown.TransParent = true;
            this.btnDown.Tapped += new System.EventHandler(this.btnDown_Tapped);
            // 
            // btnPassed
            // 
            this.btnPassed.Border = true;
            this.btnPassed.CancelSelectedColor = false;
            this.btnPassed.IsDefaultColorKey = true;
            this.btnPassed.Location = new System.Drawing.Point(269, 375);
            this.btnPassed.Name = "btnPassed";
            this.btnPassed.Size = new System.Drawing.Size(100, 80);
            this.btnPassed.TabIndex = 11;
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
            this.btnFailed.Location = new System.Drawing.Point(99, 375);
            this.btnFailed.Name = "btnFailed";
            this.btnFailed.Size = new System.Drawing.Size(100, 80);
            this.btnFailed.TabIndex = 12;
            this.btnFailed.Text = "Failed";
            this.btnFailed.TextHeight = 50;
            this.btnFailed.TextMarin = 0;
            this.btnFailed.TransParent = false;
            this.btnFailed.Tapped += new System.EventHandler(this.btnFailed_Tapped);
            // 
            // AudioTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnPassed);
            this.Controls.Add(this.btnFailed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AudioTestForm";
            this.Text = "SoundTestForm";
            this.ResumeLayout(false);

        }

        #endregion --------------------------------------------------
    }
}
