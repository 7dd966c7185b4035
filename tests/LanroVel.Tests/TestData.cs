using System;
using System.Drawing;
using System.IO;
using LanroVel.Consts;
using LanroVel.Models;

namespace LanroVel.Tests
{
    /// <summary>
    /// Data sets as a logger leaves them: several records, one mark, one reading above the limit.
    /// </summary>
    static class TestData
    {
        public static readonly DateTime Start = new DateTime(2026, 3, 1, 8, 0, 0);

        public static T Logger<T>(string serial, int model, string modelDesc, int records = 8) where T : Parameters, new()
        {
            var p = new T { SerialNum = serial, ModelValue = model, ModelDesc = modelDesc, TravelNum = "7", TravelDesc = "trip", IntervalValue = 60, SensorNumberValue = 0, Sensor2AlarmAviable = true, AlarmModeTempValue = 1 };
            p.UpperLimitTempValue = new[] { 8f, Public.UnsedUpperSensor1(p), Public.UnsedUpperSensor1(p) };
            p.LowerLimitTempValue = new[] { 2f, Public.UnsedLowerSensor1(p), Public.UnsedLowerSensor1(p) };
            p.UpperLimitHumiValue = new[] { 80f, 0, 0 };
            p.LowerLimitHumiValue = new[] { 20f, 0, 0 };
            for (int i = 0; i < records; i++)
            {
                float temp = i == 3 ? 9.5f : 4f + i / 10f;
                p.RecordDT.Rows.Add(Start.AddMinutes(i), temp, 50f + i, false, i == 5, "0");
            }
            p.RecordsNumberActual = records;
            p.MarkRecord.Add("1:" + Start.AddMinutes(5).ToString(Default.DateTimeFormat) + " 4.5℃ 55%RH");
            if (p is USBParameters u)
            {
                u.MarkRecordList.Add(new Record { Time = Start.AddMinutes(5), Temp = 4.5f, Hum = 55f });
                u.FirstRecordTimeValue = Start;
                u.LastRecordTimeValue = Start.AddMinutes(records - 1);
            }
            return p;
        }

        /// <summary>
        /// The program reads its art from Application.StartupPath, which under the test runner
        /// is the runner's folder: copy the program's art there, as an install would.
        /// </summary>
        public static void InstallArt()
        {
            string target = Path.Combine(System.Windows.Forms.Application.StartupPath, "Resource");
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource")))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
        }

        /// <summary>
        /// The curve image a report embeds.
        /// </summary>
        public static string Picture()
        {
            string path = Path.Combine(Path.GetTempPath(), "lanrovel-curve.png");
            using (var bmp = new Bitmap(200, 100))
            {
                bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }
    }
}
