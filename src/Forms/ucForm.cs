/*
 * Base borderless window for the application's screens. It paints itself from one cached bitmap,
 * built on first paint either from Image or from BackColor plus an optional themed border, and it
 * skips the default background erase so only that bitmap is drawn. Its SuspendLayout and
 * ResumeLayout turn window redraw off and on with WM_SETREDRAW rather than only pausing layout,
 * and they do nothing in design mode. Design mode is read once for every derived form in the
 * static constructor, which also gives the designer a dark theme when no theme is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using XmasCE.OS;
using DPC.Windows.Forms;
using DPC.Resources;
using DPC.Resources.Themes;
using DPC.Resources.Themes.Dark;

namespace Tools.Forms
{
    /// <summary>
    /// 应用程序窗口基类
    /// </summary>
    public class ucForm : Form
    {
        /// <summary>
        /// 是否为设计模式
        /// </summary>
        protected static readonly Boolean IsDesignMode;

        /// <summary>
        /// 类静态构造函数
        /// </summary>
        static ucForm()
        {
            IsDesignMode = Utility.IsDesignTime;
            if ( IsDesignMode && ThemeResource.IsNullOrEmpty(ThemeResourceManager.CurrentThemeResource) )    // 如果当前为设计器模式，并且未设置默认主题，则装载暗色主题，否则使用默认主题
            {
                ThemeResourceManager.CurrentThemeResource = new DarkTheme();
            }
        }

        /// <summary>
        /// Read only when the background bitmap is first built, so a value set after the first
        /// paint does not change the cached bitmap.
        /// </summary>
        public Boolean Border 
        {
            get { return _border; }
            set { _border = value; }
        }

        /// <summary>
        /// Follows the WinForms designer ShouldSerialize pattern: Border is written into designer
        /// code only when it is true, since false is the default.
        /// </summary>
        private Boolean ShouldSerializeBorder()
        {
            return _border;
        }

        #region constructor -----------------------------------------------------

        /// <summary>
        /// 构造函数
        /// </summary>
        public ucForm()
        {
            InitializeComponent();
        }

        #endregion -----------------------------------------------------

		#region override method -------------------------------------------------

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(Boolean disposing)
        {
            // Errors while disposing the bitmaps are swallowed, and the finally block still runs
            // base.Dispose so the window itself is released.
            try
            {
                if ( disposing )
                {
                    if ( background != null )
                    {
                        background.Dispose();
                        background = null;
                    }

                    // The form disposes the Image it holds, so an image assigned to Image is
                    // disposed along with the form.
                    if ( image != null )
                    {
                        image.Dispose();
                        image = null;
                    }
                }
            }
            catch {}
            finally
            {
                base.Dispose(disposing);
            }
        }

		#endregion -----------------------------------------------------
        
        #region public method ---------------------------------------------------

        /// <summary>
        /// 暂停布局
        /// </summary>
        public void SuspendLayout()
        {
            // Reading Handle creates the window handle if it does not exist yet, and wParam zero
            // turns redraw off until ResumeLayout. This method hides Control.SuspendLayout rather
            // than overriding it, so a call through a Control or Form reference runs the base
            // method instead.
            if ( !IsDesignMode )
            {
                Native.SendMessage(base.Handle, WM.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// 继续布局
        /// </summary>
        public void ResumeLayout()
        {
            // Same as ResumeLayout(true): redraw comes back on and the window repaints at once.
            ResumeLayout(true);
        }

        /// <summary>
        /// 继续布局
        /// </summary>
        /// <param name="performLayout">是否立即进行布局操作</param>
        public void ResumeLayout(Boolean performLayout)
        {
            if ( !IsDesignMode )
            {
                // wParam 1 turns redraw back on; with performLayout false, nothing is repainted
                // until the next invalidation.
                Native.SendMessage(base.Handle, WM.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                if ( performLayout )
                {
                    // The whole window is marked for repaint first, and SendMessage delivers
                    // WM_PAINT synchronously, so the repaint runs before this returns.
                    base.Invalidate();
                    Native.SendMessage(base.Handle, WM.WM_PAINT, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// 显示窗体，并置于最前
        /// </summary>
        public new void Show()
        {
            // Hides Form.Show with new, so BringToFront happens only when the call is made through
            // a ucForm-typed reference.
            base.Show();
            BringToFront();
        }

        #endregion ------------------------------------------------------

        #region methods for designer --------------------------------------------

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = Color.FromArgb(0, 0, 0);
			this.ClientSize = new System.Drawing.Size(480, 800);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ucForm";
            this.ResumeLayout(false);

        }

		#endregion --------------------------------------------------

	#region field -----------------------------------------------------------

        private Boolean _border = false;

        private Image image = null;

        /// <summary>
        /// 背景图像
        /// </summary>
        private Bitmap background = null;

        #endregion --------------------------------------------------

        #region property --------------------------------------------------

        /// <summary>
        /// 图像
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
            }
        }

        /// <summary>
        /// 背景
        /// </summary>
        public Image Background
        {
            get 
            {
                // The bitmap is built once, at the form's size at that moment, and reused until
                // Dispose; later changes to Image, BackColor, size or Border do not rebuild it.
                if ( background == null)
                {
                    background = new Bitmap(this.Width, this.Height);

                    Graphics g;
                    if ( image != null )
                    {
                        g = Graphics.FromImage(background);
                        // The image is drawn at its own size from the top-left corner; in this
                        // branch BackColor and Border are not used.
                        g.DrawImage(image, 0, 0);
                        g.Dispose();
                    }
                    else
                    {
                        g = Graphics.FromImage(background);
                        g.Clear(this.BackColor);

						if ( Border )
						{
							// A 2-pixel pen in the theme's line colour traces the client
							// rectangle, and the pen is disposed right after use.
							Pen pen = new Pen(ThemesManager.Theme.LineClr, 2);
							GraphicsHelper.DrawRectangle(g, pen, this.ClientRectangle);
							pen.Dispose();
						}
                        
						g.Dispose();
                    }
                }

                return background;
            }
        }

        #endregion --------------------------------------------------

        #region protected handler -----------------------------------------------

        /// <summary>
        /// 界面绘制事件
        /// </summary>
        /// <param name="e">相关参数</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The Background getter builds the bitmap on first paint, so the background field is
            // set by the time its size is read on the next line. The whole bitmap is then copied
            // unscaled to the top-left corner.
            if ( Background != null )
            {
                e.Graphics.DrawImage(Background, 0, 0, new Rectangle(0, 0, background.Width, background.Height), GraphicsUnit.Pixel);
            }
            else
            {
                Pen pen = new Pen(ThemesManager.Theme.LineClr);
                e.Graphics.DrawRectangle(pen, this.ClientRectangle);
                pen.Dispose();
            }
        }

        /// <summary>
        /// 界面绘制背景事件
        /// </summary>
        /// <param name="e">相关参数</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // IMPORTANT: 覆盖，不进行任何操作
        }

        #endregion --------------------------------------------------

    }
}
