using System;
using System.Runtime.InteropServices;

namespace LanroVel.Devices.COM
{
    /// <summary>
    /// CH341PtSetDevNotify keeps the delegate it is given. The caller must keep that delegate
    /// referenced for as long as the notification is registered, or the garbage collector can free
    /// it.
    /// </summary>
    class CH340
    {
        /// <summary> 回调函数[USB事件监听] </summary>
        /// <param name="iDeviceID"></param>
        /// <param name="notifyRoutine"></param>
        /// <returns></returns>
        [DllImport("CH341PT.DLL", CharSet = CharSet.Ansi, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        public static extern Boolean CH341PtSetDevNotify(String iDeviceID, CH341PT_NOTIFY_ROUTINE notifyRoutine);
        /// <summary> 枚举设备名中是否有CH341设备[USB事件监听] </summary>
        /// <param name="iPortName">端口名称</param>
        /// <returns></returns>
        [DllImport("CH341PT.DLL", CharSet = CharSet.Ansi, BestFitMapping = true, ThrowOnUnmappableChar = false)] 
        public static extern Boolean CH341PtNameIsCH341(String iPortName); 
        /// <summary> 发送远程消息【USB事件监听】 </summary>
        /// <param name="hWnd">窗体句柄</param>
        /// <param name="Msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport("User32.dll")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);  
    }
}
