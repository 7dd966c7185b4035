namespace LanroVel.Utils
{
    class MathUtil
    {
        /// <summary>
        /// 截断，保留一位小数
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        public static float Round(float f)
        {
            // 先放大10倍
            var f1 = f * 10;
            // 去除小数值
            var i = (int)f1;
            // 再缩小10倍
            var d = i / 10d;
            return (float)d;
        }
    }
}
