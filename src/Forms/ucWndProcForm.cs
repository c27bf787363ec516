/*
 * Swaps the native window procedure of the form for a managed delegate once its handle exists
 * (outside design mode), so derived forms can see raw window messages. DefWndProc handles four
 * cases itself. On destroy it puts the saved procedure back and forwards the message. One custom
 * user message goes to OnReLayout and the message value 0x10000 goes to OnAppNotified. WM_COPYDATA
 * text can end the application. Every other message is passed to the saved previous procedure.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DPC.Windows;
using XmasCE.OS;
using DPC.Windows.Forms;


namespace Tools.Forms
{
    public class ucWndProcForm : ucForm
    {
        protected IntPtr prevWndProc;
        /// <summary>
        /// Keeps the delegate referenced for as long as native code may call through its function
        /// pointer; otherwise the garbage collector could reclaim it while the window still uses
        /// it.
        /// </summary>
        protected WndProcDelegate newWndProc;
        protected IntPtr m_hwndControl;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucWndProcForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(480, 800);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ucWndProcForm";
            this.Text = "ucForm";
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ucWndProcForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }


        ~ucWndProcForm()
        {
            base.Dispose(false);
        }
        # region bug ?

        /// <summary>
        /// Returning false keeps the designer from serializing BackColor.
        /// </summary>
        private bool ShouldSerializeBackColor()
        {
            return false;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // In design mode the window is left unhooked, so the designer keeps its own procedure.
            if (!ucForm.IsDesignMode)
                Subclass();
        }

        private void Subclass()
        {
            newWndProc = new WndProcDelegate(DefWndProc);
            // The old procedure is read before the new one is installed so it can be chained to
            // and restored later.
            prevWndProc = XmasCE.OS.Native.GetWindowLong(this.Handle, XmasCE.OS.GWL.WNDPROC);
            XmasCE.OS.Native.SetWindowLong(this.Handle, XmasCE.OS.GWL.WNDPROC, Marshal.GetFunctionPointerForDelegate(newWndProc));
        }

        private void Unsubclass()
        {
            // Zero means either the window was never subclassed or the procedure was already
            // restored, so a second call does nothing.
            if (prevWndProc == IntPtr.Zero) return;
            unchecked
            {
                XmasCE.OS.Native.SetWindowLong(this.Handle, XmasCE.OS.GWL.WNDPROC, (int)prevWndProc);//GWL.WNDPROC
            }
            prevWndProc = IntPtr.Zero;
        }

        protected virtual IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            switch (msg)
            {
                case WM.DESTROY:
                    // The saved pointer is copied first because Unsubclass clears prevWndProc, and
                    // the destroy message still has to reach the old procedure.
                    IntPtr oldWndProc = prevWndProc;
                    Unsubclass();
                    return Native.CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
                case WM.USER + 2:
                    // wParam is passed on as the sending window handle and lParam as a count,
                    // going by the parameter names of OnReLayout.
                    OnReLayout(wParam, lParam.ToInt32());
                    return IntPtr.Zero;
                case (WM)0x10000:
                    OnAppNotified(wParam, lParam);
                    return IntPtr.Zero;
                case WM.COPYDATA:
                    COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                    byte[] bytes = new byte[cds.cbData];
                    Marshal.Copy(cds.lpData, bytes, 0, bytes.Length);
                    string data = Encoding.Default.GetString(bytes, 0, bytes.Length);
                    // A nonzero dwData from the sender is passed to the exit call as its flag.
                    bool bSendConfigUpdateEvent = cds.dwData != 0;
                    // Only an exact match of the decoded bytes ends the application. WM_COPYDATA
                    // is answered with zero either way and is never forwarded.
                    if (!String.IsNullOrEmpty(data) && "EXIT_ATC_EXE_NOTIFY".Equals(data))
                    {
                        DPC.Core.ApplicationEx.Exit(bSendConfigUpdateEvent);
                    }
                    return IntPtr.Zero;
            }
            return Native.CallWindowProc(prevWndProc, hWnd, msg, wParam, lParam);
        }

        protected virtual void OnReLayout(IntPtr hWndFrom, int subWndCount)
        {
        }

        protected virtual void OnAppNotified(IntPtr wParam, IntPtr lParam)
        { 
        }
        # endregion
    }
}
