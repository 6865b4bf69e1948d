using System;
using System.Windows.Forms;

namespace SynchDataSrv
{
    static class Program
    {
        /// <summary>
        /// 程序入口：args[0] 为 KIS 连接属性串
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new MainForm(args));
        }
    }
}
