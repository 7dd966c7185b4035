using System;
using System.Data;
using System.IO;
using LanroVel.Conf;
using LanroVel.Models;
using Newtonsoft.Json.Linq;

namespace LanroVel.Consts
{
    /// <summary>
    /// The program's shared state: its fixed facts (from the settings file), the settings in
    /// force and the logged-in user.
    /// </summary>
    public class Public
    {
        public const string SysConfigFile = "SysConfig.json";

        public static string companyName = "";
        public static string softwareVersion = "";
        public static string url = "";
        public static string JalnoDorWebsiteURL = "";
        public static string Sensor1Name = "温度";
        public static string Sensor2Name = "湿度";
        public static string Sensor1Unit = "℃";
        public static string Sensor2Unit = "%RH";

        public static bool EnableFDAModule;
        public static bool IsDownloadShadowData;
        public static UploadConf uploadConf = new UploadConf();
        public static Email generalEmail = new Email();
        public static bool EnableUploadCloud
        {
            get { return uploadConf != null && uploadConf.Enable; }
        }
        public static Account LoginUser = new Account();

        /// <summary>
        /// Limits a logger reports for an alarm level that is not set: the ends of the range its
        /// tenths of a degree (or of a percent) can hold.
        /// </summary>
        public static float UnsedUpperSensor1(Parameters p) { return 3276.7f; }
        public static float UnsedLowerSensor1(Parameters p) { return -3276.8f; }
        public static float UnsedUpperSensor2(Parameters p) { return 3276.7f; }
        public static float UnsedLowerSensor2(Parameters p) { return -3276.8f; }

        /// <summary>
        /// Reads the program's fixed facts from the settings file beside the program.
        /// </summary>
        public static void loadSysConfig()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SysConfigFile);
            JObject conf = JObject.Parse(File.ReadAllText(path));
            companyName = (string)conf["companyName"];
            softwareVersion = (string)conf["softwareVersion"];
            url = (string)conf["url"];
            JalnoDorWebsiteURL = (string)conf["JalnoDorWebsiteURL"];
            Sensor1Unit = (string)conf["Sensor1Unit"];
            Sensor2Unit = (string)conf["Sensor2Unit"];
        }

        public static bool ContainProperty(object instance, string propertyName)
        {
            Type type = instance.GetType();
            return type.GetProperty(propertyName) != null || type.GetField(propertyName) != null;
        }

        /// <summary>
        /// The table of a logger's records.
        /// </summary>
        public static DataTable CreateTable()
        {
            DataTable dt = new DataTable("Records");
            dt.Columns.Add("Time", typeof(DateTime));
            dt.Columns.Add("Value1", typeof(float));
            dt.Columns.Add("Value2", typeof(float));
            dt.Columns.Add("Pause", typeof(bool));
            dt.Columns.Add("Mark", typeof(bool));
            dt.Columns.Add("Illumination", typeof(string));
            // 序号: the record's number, from 1
            DataColumn id = dt.Columns.Add("Id", typeof(int));
            id.AutoIncrement = true;
            id.AutoIncrementSeed = 1;
            return dt;
        }

        /// <summary>
        /// A span of seconds as days, hours, minutes and seconds ("1天2时0分5秒"); with
        /// skipZero the parts that are 0 are left out ("1天2时5秒").
        /// </summary>
        public static string TimeToString(long seconds, bool skipZero)
        {
            long[] parts = { seconds / 86400, seconds % 86400 / 3600, seconds % 3600 / 60, seconds % 60 };
            string[] units = { T._("天"), T._("时"), T._("分"), T._("秒") };
            string text = "";
            for (int i = 0; i < parts.Length; i++)
            {
                bool onlySeconds = i == parts.Length - 1 && text == "";
                if (parts[i] == 0 && (skipZero || text == "") && !onlySeconds)
                    continue;
                text += parts[i] + units[i];
            }
            return text;
        }
    }
}
