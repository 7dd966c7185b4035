using System;

namespace LanroVel.Models
{
    /// <summary>
    /// A serial logger's parameters.
    /// </summary>
    [Serializable]
    public class COMParameters : Parameters
    {
        public COMParameters()
        {
            DeviceProtocolMode = Consts.Enums.ProtocolMode.COM;
        }
    }
}
