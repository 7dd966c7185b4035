using LanroVel.Models;

namespace LanroVel.Forms.Setting.COM
{
    /// <summary>
    /// A serial logger's setting form: its serial number can always be set (COMCommand's
    /// SetSerialNumber); it keeps no start delay and no alarm delays.
    /// </summary>
    public class Base : Sheet
    {
        public Base(COMParameters p) : base(p, true, false)
        {
        }
    }
}
