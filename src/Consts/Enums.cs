namespace LanroVel.Consts
{
    public class Enums
    {
        /// <summary>
        /// How a logger is connected; USB (0) selects the USB layout in the exports.
        /// </summary>
        public enum ProtocolMode
        {
            USB = 0,
            COM = 1
        }
    }
}
