/*
 * Holds a static object field, null until assigned, and a flag.
 */
namespace LanroVel.Monitor
{
    class Const
    {

        public static object SyncObject;
        public Const()
        {
        }
        public const bool DEVICE_DISCONNECTED = false;          // 设备关闭

    }
}
