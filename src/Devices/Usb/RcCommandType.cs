namespace LanroVel.Devices.Usb
{
    /// <summary>
    /// What a UsbCommand is waiting for the logger to answer.
    /// </summary>
    public enum RcCommandType
    {
        GetParam,
        GetRecord,
        SetParam,
        Format
    }
}
