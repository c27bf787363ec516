/*
 * Full-screen colour check. Each tap on the form moves to the next entry in colors and repaints
 * the whole client area in that colour. A tap while the last colour is showing wraps back to the
 * first colour and reveals the result buttons. Those buttons write the DeadPixels result to the
 * main form and show it again. In the FRIEND test type, OnLoad relabels the pass button "Next",
 * only that button is revealed, and passing sends a native message that starts the drawing test.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tools.Forms;

namespace Tools.ScreenCheck
{
    public class DeadPixelsForm : ucForm
    {
        private DPC.Windows.Forms.ucButton btnPassed;
        private DPC.Windows.Forms.ucButton btnFailed;
        /// <summary>
        /// Position in colors of the colour to paint; kept within 0..4 by the click handler and
        /// read by OnPaint.
        /// </summary>
        private int index;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Shown in this order, one colour per tap. White comes first because index starts at 0.
        /// </summary>
        private Color[] colors = new Color[] { Color.White,Color.Red,Color.Green,Color.Black,Color.Blue};
        /// <summary>
        /// Set only in OnPaint, to the colour just painted.
        /// </summary>
        private Color enableColor;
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
            this.btnPassed = new DPC.Windows.Forms.ucButton();
            this.btnFailed = new DPC.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // btnPassed
            // 
            this.btnPassed.Border = true;
            this.btnPassed.CancelSelectedColor = false;
            this.btnPassed.IsDefaultColorKey = true;
            this.btnPassed.Location = new System.Drawing.Point(289, 657);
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
            this.btnFailed.Location = new System.Drawing.Point(89, 657);
            this.btnFailed.Name = "btnFailed";
            this.btnFailed.Size = new System.Drawing.Size(100, 80);
            this.btnFailed.TabIndex = 1;
            this.btnFailed.Text = "Failed";
            this.btnFailed.TextHeight = 50;
            this.btnFailed.TextMarin = 0;
            this.btnFailed.TransParent = false;
            this.btnFailed.Tapped += new System.EventHandler(this.btnFailed_Tapped);
            // 
            // DeadPixelsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.btnPassed);
            this.Controls.Add(this.btnFailed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DeadPixelsForm";
            this.ResumeLayout(false);

        }

        #endregion

        static DeadPixelsForm _entity = null;
        /// <summary>
        /// Returns the cached form, building a new one when none exists or the last one has been
        /// disposed, so the test can be opened again after it closes.
        /// </summary>
        public static DeadPixelsForm Entity
        {
            get
            {
                if (_entity == null || _entity.IsDisposed)
                {
                    _entity = new DeadPixelsForm();
                }
                return _entity;
            }
        }
        public bool _testResult = false;
        public DeadPixelsForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            SuspendLayout();
            // The buttons stay hidden until every colour has been shown once.
            btnFailed.Visible = btnPassed.Visible = false;
            this.BackColor = Color.White;
            index = 0; //颜色，下标
            this.Click += new EventHandler(DeadPixelsForm_Click);
            ResumeLayout(false);
        }
        protected override void OnLoad(EventArgs e)
        {
            if (MainForm.TestType == SELFTEST.FRIEND)//dpc
            {
                this.btnPassed.Text = "Next";
            }
            base.OnLoad(e);
        }
        private void DeadPixelsForm_Click(object sender, EventArgs e)
        {
            // A tap while Blue (index 4) is showing goes back to White (index 0) and shows the
            // buttons.
            if (++index > colors.Length - 1)//颜色下标
            {
                index = 0;            //停下
                btnPassed.Visible = btnFailed.Visible = true;
                if (MainForm.TestType == SELFTEST.FRIEND)//dpc
                {
                    // The FRIEND run keeps only the pass button, labelled "Next".
                    this.btnFailed.Visible = false;
                }
            }
            // Refresh repaints at once, so OnPaint runs with the new index before the sound plays.
            this.Refresh();
            
            Sound.touchSound.PlaySound();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            // Paints into an off-screen bitmap the size of the form and copies it in one DrawImage
            // call, so the screen changes in one step; the fixed 480x800 fill matches ClientSize.
            Bitmap b = new Bitmap(this.Width, this.Height);
            Graphics gs = Graphics.FromImage(b);
            gs.Clear(this.BackColor);     //设置背景色
            //顺序渲染背景颜色
            enableColor = colors[index];  //颜色下次覆盖下一个颜色
            using (SolidBrush brush = new SolidBrush(enableColor))
                gs.FillRectangle(brush, new Rectangle(0, 0, 480, 800));
            g.DrawImage(b, 0, 0);
            gs.Dispose();
            b.Dispose();
        }
        private void btnFailed_Tapped(object sender, EventArgs e)
        {
            //测试失败
            MainForm.Entity.WriteTestStatus((int)Context.DpcItemEnum.DeadPixels, false);
            // Both buttons set DialogResult to OK whatever the outcome; the pass or fail itself is
            // carried only by WriteTestStatus.
            this.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }

        private void btnPassed_Tapped(object sender, EventArgs e)
        {
            //测试成功
            MainForm.Entity.WriteTestStatus((int)Context.DpcItemEnum.DeadPixels, true);
            this.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
            if (MainForm.TestType == SELFTEST.FRIEND)//DPC
            {
                // In the FRIEND run, passing moves straight on to the drawing test.
                MainForm.SendNativeMessage("DRAWER_TEST");
            }
        }
    }
}
