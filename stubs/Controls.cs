// Stand-in for the device maker's control library DPC.Windows.Forms: the button, label and
// progress bar that the forms use, drawn plainly with GDI+.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DPC.Windows.Forms
{
    public delegate void ProgressBarValueChangedHandler(float value);

    public enum DisplayFormat { getProgressBarTextHandler, Number }

    public enum Alignment { FormatFlagsNoClip }

    public enum TextImageRelationStyle { TextBeforeImage, Text, CENTER }

    /// <summary>
    /// A button that raises Tapped when clicked and paints its text centred.
    /// </summary>
    public class ucButton : Control
    {
        public bool Border { get; set; }
        public bool CancelSelectedColor { get; set; }
        public bool IsDefaultColorKey { get; set; }
        public int TextHeight { get; set; }
        public int TextMarin { get; set; }
        public bool TransParent { get; set; }
        public Alignment Alignment { get; set; }

        public event EventHandler Tapped;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Tapped != null) Tapped(this, e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color back = TransParent ? BackColor : Color.DimGray;
            Color fore = back.GetBrightness() > 0.5f ? Color.Black : Color.White;
            e.Graphics.Clear(back);
            using (Brush brush = new SolidBrush(fore))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            }
            if (Border)
            {
                using (Pen pen = new Pen(fore, 2)) GraphicsHelper.DrawRectangle(e.Graphics, pen, ClientRectangle);
            }
        }
    }

    /// <summary>
    /// A label that paints its text, white unless ForeColor is set.
    /// </summary>
    public class ucLabel : Control
    {
        public ucLabel()
        {
            ForeColor = Color.White;
        }

        public Alignment Alignment { get; set; }
        public TextImageRelationStyle TextImageRelationStyle { get; set; }
        public bool IsDefaultColorKey { get; set; }

        /// <summary>
        /// Shows the text of the keyword; with no translation table here that is the keyword.
        /// </summary>
        public string LocalizableTextKeyword
        {
            set { Text = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle);
            }
        }
    }

    /// <summary>
    /// A bar between Minimum and Maximum: the track image, the filled share in the solid image,
    /// and the value as a number.
    /// </summary>
    public class ucProgressBar : Control
    {
        private float current;

        public ucProgressBar()
        {
            Maximum = 100;
        }

        public event ProgressBarValueChangedHandler ProgressBarValueChanged;

        public float Minimum { get; set; }
        public float Maximum { get; set; }
        public bool CanProgressBarClick { get; set; }
        public DisplayFormat DisplayFormat { get; set; }
        public Image ProgressBar { get; set; }
        public Image ProgressBarSolid { get; set; }
        public bool TransParent { get; set; }

        /// <summary>
        /// Kept within Minimum..Maximum; each change raises ProgressBarValueChanged.
        /// </summary>
        public float Value
        {
            get { return current; }
            set
            {
                float kept = Math.Max(Minimum, Math.Min(Maximum, value));
                if (kept == current) return;
                current = kept;
                Invalidate();
                if (ProgressBarValueChanged != null) ProgressBarValueChanged(kept);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            if (ProgressBar != null) g.DrawImage(ProgressBar, ClientRectangle);
            float share = Maximum > Minimum ? (current - Minimum) / (Maximum - Minimum) : 0;
            if (ProgressBarSolid != null) g.DrawImage(ProgressBarSolid, new Rectangle(0, 0, (int)(Width * share), Height));
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = format.LineAlignment = StringAlignment.Center;
                g.DrawString(((int)current).ToString(), Font, Brushes.OrangeRed, ClientRectangle, format);
            }
        }
    }

    public static class GraphicsHelper
    {
        /// <summary>
        /// Draws the rectangle with the whole stroke inside its bounds.
        /// </summary>
        public static void DrawRectangle(Graphics g, Pen pen, Rectangle bounds)
        {
            float w = pen.Width;
            g.DrawRectangle(pen, bounds.X + w / 2, bounds.Y + w / 2, bounds.Width - w, bounds.Height - w);
        }
    }

    public static class Utility
    {
        public static bool IsDesignTime
        {
            get { return System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime; }
        }
    }
}

namespace DPC.Windows
{
    public delegate IntPtr WndProcDelegate(IntPtr hWnd, XmasCE.OS.WM msg, IntPtr wParam, IntPtr lParam);
}
