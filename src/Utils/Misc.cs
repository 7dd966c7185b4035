/*
 * Small static DateTime helpers. The two database helpers drop the fraction of a second by
 * formatting to whole seconds and parsing back, so 10:15:30.750 becomes 10:15:30. On failure they
 * log the error and return the input or the current time unchanged. ConvertToLocalDateTime
 * converts any object and shows an error message when its format is wrong.
 */
using System;

namespace LanroVel.Utils
{
    class Misc
    {
        /// <summary>
        /// 将 DateTime 类型转化为 SQLite 支持的日期计算 格式
        /// </summary>
        public static DateTime GetDBDateTime(DateTime datetime)
        {
            try
            {
                datetime = DateTime.Parse(datetime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            catch (Exception ex)
            {
                logger.Error(Actions.SYSTEM_EVENT, ex.ToString());
            }
            return datetime;
        }

        /// <summary>
        /// 将 DateTime 类型转化为 SQLite 支持的日期计算 格式
        /// </summary>
        public static DateTime GetDBCurrDateTime()
        {
            DateTime datetime = DateTime.Now;
            try
            {
                datetime = DateTime.Parse(datetime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            catch (Exception ex)
            {
                logger.Error(Actions.SYSTEM_EVENT, ex.ToString());
            }
            return datetime;
        }

        /// <summary>
        /// 将数据时间转换为本地时间格式
        /// </summary>
        public static DateTime ConvertToLocalDateTime(object datetime)
        {
            // This stays the default DateTime (year 1) when conversion fails with a
            // FormatException; other exception types reach the caller.
            var d = new DateTime();
            try
            {
                d = Convert.ToDateTime(datetime);
            }
            catch (FormatException ex)
            {
                Message.ShowError(ex.ToString() + datetime);
            }
            return d;
        }
    }
}
