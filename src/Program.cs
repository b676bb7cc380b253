/*
 * Starts the Windows Forms application on an STA thread with visual styles enabled, running
 * MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace 串口调试工具
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
