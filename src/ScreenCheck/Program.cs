/*
 * Sets the main form's test type, FRIEND only when the first argument is exactly "1;" and MASTER
 * otherwise, then runs the main form's message loop.
 */
using System;
using DPC.Windows.Forms;
using Tools.Forms;
using System.Windows.Forms;

namespace Tools.ScreenCheck
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [MTAThread]
        static void Main(String[] args)
        {
            if (args == null || args.Length < 1 || args[0] != "1;")
                MainForm.TestType = SELFTEST.MASTER;
            else
                MainForm.TestType = SELFTEST.FRIEND;

            Application.Run(MainForm.Entity);
        }
    }
}
