using System;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Utils;

namespace LanroVel.Forms.FDA.User
{
    /// <summary>
    /// The compliance module's inactivity lock: keyboard and mouse messages restart the idle
    /// clock; once Default.SecurityPolicy.InactiveTimeout minutes pass without any, the program is
    /// locked behind the Login dialog.
    /// </summary>
    public class InactivityLock : IMessageFilter
    {
        private const int WM_KEYFIRST = 0x0100;
        private const int WM_KEYLAST = 0x0109;
        private const int WM_MOUSEFIRST = 0x0200;
        private const int WM_MOUSELAST = 0x020E;

        private DateTime lastInput = DateTime.Now;
        private bool locked;

        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            if ((m.Msg >= WM_KEYFIRST && m.Msg <= WM_KEYLAST) || (m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST))
            {
                lastInput = DateTime.Now;
            }
            return false;
        }

        /// <summary>
        /// Locks the program when the policy's minutes have passed from the last input to now and
        /// returns once a user logs in again; true when it locked. A timer calls it.
        /// </summary>
        public bool Check(DateTime now)
        {
            int minutes = Default.SecurityPolicy.InactiveTimeout;
            if (locked || minutes <= 0 || now - lastInput < TimeSpan.FromMinutes(minutes)) return false;
            locked = true;
            logger.Info(Actions.LOGOUT, T._("长时间未操作，系统已锁定"));
            new Login().ShowDialog();
            lastInput = DateTime.Now;
            locked = false;
            return true;
        }
    }
}
