namespace LanroVel.Devices.COM
{
    /// <summary>
    /// The routine CH341PT.DLL calls when a CH341 port is plugged in or out (CH340.CH341PtSetDevNotify).
    /// </summary>
    /// <param name="iDevIndexAndEvent">the port's index and the event</param>
    public delegate void CH341PT_NOTIFY_ROUTINE(int iDevIndexAndEvent);
}
