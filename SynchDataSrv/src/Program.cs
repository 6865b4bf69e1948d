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
            MainForm mainForm = new MainForm(args);
            //主窗体只在托盘显示；句柄创建前设好，Load 中再设时不必重建已最小化的窗口（Mono 下重建会一直等待窗口映射）
            mainForm.ShowInTaskbar = false;
            Application.Run(mainForm);
        }
    }
}
