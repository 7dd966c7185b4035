using System;
using System.Windows.Forms;
using LanroVel.Forms.FDA.User;

namespace LanroVel
{
    static class Program
    {
        private static Timer inactivityTimer;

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

        /// <summary>
        /// Watches keyboard and mouse input for the compliance module: after the security
        /// policy's minutes without any, the program locks behind the Login dialog.
        /// </summary>
        public static void AddMessageFilter()
        {
            var inactivityLock = new InactivityLock();
            Application.AddMessageFilter(inactivityLock);
            inactivityTimer = new Timer { Interval = 1000 };
            inactivityTimer.Tick += (sender, e) => inactivityLock.Check(DateTime.Now);
            inactivityTimer.Start();
        }
    }
}
