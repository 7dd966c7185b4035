using LanroVel.Models;

namespace LanroVel.Forms.Setting.COM
{
    /// <summary>
    /// A serial logger's setting form: its serial number can always be set (COMCommand's
    /// SetSerialNumber).
    /// </summary>
    public class Base : Sheet
    {
        public Base(COMParameters p) : base(p, true)
        {
        }
    }
}
