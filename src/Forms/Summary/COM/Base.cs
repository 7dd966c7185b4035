using LanroVel.Models;

namespace LanroVel.Forms.Summary.COM
{
    /// <summary>
    /// A serial logger's summary (its parameters hold no state).
    /// </summary>
    public class Base : Sheet
    {
        public Base(COMParameters p) : base(p, null)
        {
        }
    }
}
