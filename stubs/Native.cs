// Stand-in for the device maker's XmasCE.OS window calls: the Windows CE window manager is kept
// in this process. A window's procedure, when one is set, is called through its function
// pointer; a window's own procedure repaints on WM_PAINT and answers zero to the rest.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DPC.Windows;

namespace XmasCE.OS
{
    public enum WM
    {
        DESTROY = 0x2,
        WM_SETREDRAW = 0xB,
        WM_PAINT = 0xF,
        COPYDATA = 0x4A,
        USER = 0x400
    }

    public enum GWL
    {
        WNDPROC = -4
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public int dwData;
        public int cbData;
        public IntPtr lpData;
    }

    public static class UIHelper
    {
        /// <summary>
        /// Runs the action on the control's thread.
        /// </summary>
        public static void UIThreadSafe(Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
    }

    public static partial class Native
    {
        private static readonly Dictionary<IntPtr, IntPtr> procedures = new Dictionary<IntPtr, IntPtr>();

        /// <summary>
        /// This desktop has no task bar to hide.
        /// </summary>
        public static void HideTaskBar()
        {
        }

        /// <summary>
        /// The procedure set for the window, zero for the window's own.
        /// </summary>
        public static IntPtr GetWindowLong(IntPtr hWnd, GWL index)
        {
            IntPtr procedure;
            lock (procedures)
                return procedures.TryGetValue(hWnd, out procedure) ? procedure : IntPtr.Zero;
        }

        public static IntPtr SetWindowLong(IntPtr hWnd, GWL index, IntPtr procedure)
        {
            lock (procedures)
            {
                IntPtr previous = GetWindowLong(hWnd, index);
                procedures[hWnd] = procedure;
                return previous;
            }
        }

        public static IntPtr SetWindowLong(IntPtr hWnd, GWL index, int procedure)
        {
            return SetWindowLong(hWnd, index, new IntPtr(procedure));
        }

        public static IntPtr SendMessage(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            return CallWindowProc(GetWindowLong(hWnd, GWL.WNDPROC), hWnd, msg, wParam, lParam);
        }

        public static IntPtr SendMessage(IntPtr hWnd, WM msg, IntPtr wParam, ref COPYDATASTRUCT lParam)
        {
            IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
            try
            {
                Marshal.StructureToPtr(lParam, data, false);
                return SendMessage(hWnd, msg, wParam, data);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        public static IntPtr CallWindowProc(IntPtr procedure, IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (procedure != IntPtr.Zero)
            {
                WndProcDelegate call = (WndProcDelegate)Marshal.GetDelegateForFunctionPointer(procedure, typeof(WndProcDelegate));
                return call(hWnd, msg, wParam, lParam);
            }
            Control control = Control.FromHandle(hWnd);
            if (msg == WM.WM_PAINT && control != null)
                control.Refresh();
            return IntPtr.Zero;
        }

        /// <summary>
        /// The handle of this process's form captioned windowName; every form here is of the
        /// class #NETCF_AGL_BASE_.
        /// </summary>
        public static IntPtr FindWindow(string className, string windowName)
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form.Text == windowName)
                    return form.Handle;
            }
            return IntPtr.Zero;
        }
    }
}
