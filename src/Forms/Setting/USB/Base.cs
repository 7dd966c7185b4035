using LanroVel.Models;

namespace LanroVel.Forms.Setting.USB
{
    /// <summary>
    /// A USB logger's setting form: its serial number can be set where its name can
    /// (DeviceNameSetAvailable, the seventh set-parameter packet).
    /// </summary>
    public class Base : Sheet
    {
        public Base(USBParameters p) : base(p, p.DeviceNameSetAvailable, true)
        {
        }
    }
}
