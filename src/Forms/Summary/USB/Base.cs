using System;
using LanroVel.Consts;
using LanroVel.Models;

namespace LanroVel.Forms.Summary.USB
{
    /// <summary>
    /// A USB logger's summary: its state (7 = recording, the one state it can be stopped in)
    /// and, when it holds shadow records, the button that reads them.
    /// </summary>
    public class Base : Sheet
    {
        public event Action<Parameters> EDownloadShadowData;

        public Base(USBParameters p) : base(p, p.DeviceStateValue == 7 ? T._("记录中") : p.RecordsNumberActual > 0 ? T._("已停止") : T._("未启动"))
        {
            btnStop.Enabled = p.DeviceStateValue == 7;
            AddButton("btnShadowData", T._("读取影子数据"), (s, e) =>
            {
                Public.IsDownloadShadowData = true;
                EDownloadShadowData?.Invoke(p);
            }).Visible = p.ShadowNumber > 0;
        }
    }
}
