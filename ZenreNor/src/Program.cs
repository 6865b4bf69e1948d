/*
 * Entry point: Main keeps its arguments in a static list for later reads, then runs FormMain until
 * that window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenreNor
{
    static class Program
    {
        /// <summary>
        /// Main 的参数（不含程序路径），args[0] 为 KIS 的 props 字符串
        /// </summary>
        private static List<string> mArgs = new List<string>();

        /// <summary>
        /// Returns the same list object each time, not a copy, so a change by one caller is seen by
        /// all.
        /// </summary>
        public static List<string> GetCommandLineArgs()
        {
            return mArgs;
        }

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            mArgs = new List<string>(args);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
