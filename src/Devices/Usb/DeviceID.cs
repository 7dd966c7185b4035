namespace LanroVel.Devices.Usb
{
    /// <summary>
    /// A USB device's vendor and product IDs, as the HID class looks them up.
    /// </summary>
    public class DeviceID
    {
        public readonly int VendorId;
        public readonly int ProductId;

        public DeviceID(int vendorId, int productId)
        {
            VendorId = vendorId;
            ProductId = productId;
        }
    }
}
