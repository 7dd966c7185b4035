using System.Collections.Generic;
using System.Linq;
using LanroVel.Consts;

namespace LanroVel.Devices.Usb
{
    /// <summary>
    /// The USB loggers the program looks for.
    /// </summary>
    public class USB
    {
        /// <summary>
        /// The vendor ID every logger reports; its product ID is its model's ModelType value.
        /// </summary>
        public const int VendorId = 0x4C56;

        public static readonly List<DeviceID> SupportDevice = new[]
        {
            ModelType.ET6, ModelType.ET8F, ModelType.ET8S, ModelType.ET8T, ModelType.ET8TE, ModelType.ET8TH,
            ModelType.ET11P, ModelType.ET21, ModelType.ET51, ModelType.ET51H, ModelType.ET5P, ModelType.ET18,
            ModelType.ET19, ModelType.ET55, ModelType.ET20, ModelType.ET20H, ModelType.MSL1, ModelType.MSL1H,
            ModelType.ET106, ModelType.ET106TH, ModelType.ET106BIO, ModelType.ET8PTE, ModelType.ET8THE,
            ModelType.TL100, ModelType.TL100E, ModelType.TL100H, ModelType.TL100EH, ModelType.GSP08A,
            ModelType.ET8BLE, ModelType.TL100EC, ModelType.TLB100, ModelType.TLB100H, ModelType.TLB100E,
            ModelType.TLB100EH, ModelType.TL100EL, ModelType.ET8UTE
        }.Select(model => new DeviceID(VendorId, model)).ToList();
    }
}
