/*
 * Touch and drawing check. Each press appends its coordinates to a text log drawn in green at the
 * top left. Dragging draws black line segments straight onto the form. Clear wipes the screen, and
 * the other buttons write the DPC_Touch_BT result to the main form. lastPoint links MouseMove with
 * MouseUp and Clear, while text and lines are shared by MouseDown and Clear. Strokes and text are
 * drawn with CreateGraphics and are not stored, so a repaint of the form does not redraw them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tools.Forms;

namespace Tools.ScreenCheck
{
    public class DrawerForm : ucForm
    {
        private DPC.Windows.Forms.ucButton btnFailed;
        private DPC.Windows.Forms.ucButton btnClear;
        private DPC.Windows.Forms.ucButton btnPassed;
        /// <summary>
        /// Count of coordinate rows currently held in text.
        /// </summary>
        private int lines;

        /// <summary>
        /// 释放所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为真；否则为假。</param>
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
            this.btnFailed = new DPC.Windows.Forms.ucButton();
            this.btnClear = new DPC.Windows.Forms.ucButton();
            this.btnPassed = new DPC.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // btnFailed
            // 
            this.btnFailed.Border = true;
            this.btnFailed.CancelSelectedColor = false;
            this.btnFailed.IsDefaultColorKey = true;
            this.btnFailed.Location = new System.Drawing.Point(197, 629);
            this.btnFailed.Name = "btnFailed";
            this.btnFailed.Size = new System.Drawing.Size(100, 80);
            this.btnFailed.TabIndex = 0;
            this.btnFailed.Text = "Failed";
            this.btnFailed.TextHeight = 50;
            this.btnFailed.TextMarin = 0;
            this.btnFailed.TransParent = false;
            this.btnFailed.Tapped += new System.EventHandler(this.btnFailed_Tapped);
            // 
            // btnClear
            // 
            this.btnClear.Border = true;
            this.btnClear.CancelSelectedColor = false;
            this.btnClear.IsDefaultColorKey = true;
            this.btnClear.Location = new System.Drawing.Point(3, 629);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(100, 80);
            this.btnClear.TabIndex = 1;
            this.btnClear.Text = "Clear";
            this.btnClear.TextHeight = 50;
            this.btnClear.TextMarin = 0;
            this.btnClear.TransParent = false;
            this.btnClear.Tapped += new System.EventHandler(this.btnClear_Tapped);
            // 
            // btnPassed
            // 
            this.btnPassed.Border = true;
            this.btnPassed.CancelSelectedColor = false;
            this.btnPassed.IsDefaultColorKey = true;
            this.btnPassed.Location = new System.Drawing.Point(378, 629);
            this.btnPassed.Name = "btnPassed";
            this.btnPassed.Size = new System.Drawing.Size(100, 80);
            this.btnPassed.TabIndex = 2;
            this.btnPassed.Text = "Succeed";
            this.btnPassed.TextHeight = 50;
            this.btnPassed.TextMarin = 0;
            this.btnPassed.TransParent = false;
            this.btnPassed.Tapped += new System.EventHandler(this.btnPassed_Tapped);
            // 
            // DrawerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.Controls.Add(this.btnFailed);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnPassed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DrawerForm";
            this.Text = "DrawerForm";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DrawerForm_MouseUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DrawerForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DrawerForm_MouseMove);
            this.ResumeLayout(false);

        }

        #endregion

        static DrawerForm _entity = null;
        public static DrawerForm Entity
        {
            get
            {
                if (_entity == null || _entity.IsDisposed)
                {
                    _entity = new DrawerForm();
                }
                return _entity;
            }
        }

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Point.Empty means no stroke is in progress; a real touch at (0,0) also equals
        /// Point.Empty.
        /// </summary>
        private Point lastPoint = Point.Empty;
        /// <summary>
        /// The very first move after construction does not store its point, so the first two moves
        /// ever received draw nothing and drawing starts on the third.
        /// </summary>
        private bool firstEnter = true;
        /// <summary>
        /// Width in pixels of the coordinate text column.
        /// </summary>
        private int width = 200;
        private string text = string.Empty;
        public bool _testResult = false;

        public DrawerForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            this.BackColor = Color.White;
        }

        protected override void OnLoad(EventArgs e)
        {
            // The FRIEND run offers no fail path. The pass button becomes "Next".
            if (MainForm.TestType == SELFTEST.FRIEND)//量产
            {
                this.btnFailed.Visible = false;
                this.btnPassed.Text = "Next";
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// 鼠标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawerForm_MouseDown(object sender, MouseEventArgs e)
        {
            text += string.Format("Coordinate:({0},{1})\r\n", e.X, e.Y);
            lines++;
            // On the 20th press, lines reaches 20, so the log and counter reset and the column
            // from x 10 to 210 is painted over. The new coordinate was already dropped with the
            // text, so it is not shown; the 21st press starts a fresh list.
            if (lines > 19)
            {
                lines = 0;
                this.text = string.Empty;
                using (Graphics g = this.CreateGraphics())
                using (SolidBrush brush = new SolidBrush(this.BackColor))
                {
                    g.FillRectangle(brush, 10, 10, this.width, this.Height);
                }
            }
            using (Graphics g = this.CreateGraphics())
            using (SolidBrush brush = new SolidBrush(Color.Green))
            {
                // The whole log is redrawn at the same place each time, over the earlier text.
                g.DrawString(text, this.Font, brush, new RectangleF(10, 10, width, this.Height));
            }
            Sound.touchSound.PlaySound();
        }
        /// <summary>
        /// 鼠标移动点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawerForm_MouseMove(object sender, MouseEventArgs e)
        {
            Point curPoint = new Point(e.X, e.Y);
            // A segment is drawn only when the stroke already has a previous point.
            if (lastPoint != Point.Empty)
            {
                using (Graphics g = this.CreateGraphics())
                using (Pen pen = new Pen(Color.Black, 2))
                {
                    g.DrawLine(pen, lastPoint.X, lastPoint.Y, curPoint.X, curPoint.Y);
                }
            }
            if (firstEnter) firstEnter = false;
            else lastPoint = curPoint;
        }
        /// <summary>
        /// 鼠标抬起事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrawerForm_MouseUp(object sender, MouseEventArgs e)
        {
            // Ending the stroke here keeps the next press from joining onto the last line.
            lastPoint = Point.Empty;
        }

        /// <summary>
        /// 测试成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPassed_Tapped(object sender, EventArgs e)
        {
            MainForm.Entity.WriteTestStatus((int)Context.DpcItemEnum.DPC_Touch_BT, true);
            this.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
            // In the FRIEND run, passing also sends CLOSE_TEST after the main form is shown.
            if (MainForm.TestType == SELFTEST.FRIEND) MainForm.SendNativeMessage("CLOSE_TEST");
        }

        /// <summary>
        /// 测试失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFailed_Tapped(object sender, EventArgs e)
        {
            MainForm.Entity.WriteTestStatus((int)Context.DpcItemEnum.DPC_Touch_BT, false);
            this.DialogResult = DialogResult.OK;
            MainForm.Entity.Show();
        }
        /// <summary>
        /// 清屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Tapped(object sender, EventArgs e)
        {
            text = string.Empty;
            lines = 0;
            using (Graphics g = this.CreateGraphics())
            using (SolidBrush brush = new SolidBrush(this.ForeColor))
            {
                // Clears the whole client area, strokes included; the string drawn after it is
                // empty.
                g.Clear(this.BackColor);
                g.DrawString(text, this.Font, brush, new RectangleF(0, 0, width, this.Height));
            }
            // The next move starts a new stroke instead of joining the last point.
            this.lastPoint = Point.Empty;
            Sound.touchSound.PlaySound();
        }
    }
}
