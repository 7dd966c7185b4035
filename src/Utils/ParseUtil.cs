/*
 * Reads big-endian signed integers from a byte array at a given offset by copying the bytes out,
 * reversing them on little-endian hosts, and converting with BitConverter.
 */
using System;
using System.Linq;

namespace LanroVel.Utils
{
    class ParseUtil
    {
        /// <summary>
        /// 以大端顺序，取4个字节，转换成int类型
        /// </summary>
        public static int ToInt32(byte[] srcBytes, int startIndex)
        {
            int sizeOfInt32 = 4;
            var copyBytes = new byte[sizeOfInt32];
            // Throws if fewer bytes remain past startIndex than needed, and the copy keeps
            // srcBytes unchanged by the reversal.
            Array.Copy(srcBytes, startIndex, copyBytes, 0, sizeOfInt32);
            if (BitConverter.IsLittleEndian)
            {
                // 小端需要进行反转
                Array.Reverse(copyBytes);
            }
            // Example: bytes 00 00 01 02 give 258 on any host.
            return BitConverter.ToInt32(copyBytes, 0);
        }

       
        /// <summary>
        /// 以大端顺序，取2个字节，转换成int16类型
        /// </summary>
        public static short ToInt16(byte[] srcBytes, int startIndex)
        {
            int sizeOfInt16 = 2;
            var copyBytes = new byte[sizeOfInt16];
            Array.Copy(srcBytes, startIndex, copyBytes, 0, sizeOfInt16);
            if (BitConverter.IsLittleEndian)
            {
                // 小端需要进行反转
                Array.Reverse(copyBytes);
            }
            // Example: bytes FF FE give -2, because the first byte holds the sign bit.
            return BitConverter.ToInt16(copyBytes, 0);
        }
    }
}
