using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;

namespace LanroVel.Devices.Usb
{
    /// <summary>
    /// The USB logger's protocol. Every frame is a 64-byte HID report whose byte 0 is the command.
    /// The parameter block is readCFGPacketNumber frames, each carrying its number in byte 1 and
    /// 62 bytes of the block after it, with one layout whether read or written: frame 0 the
    /// logger's settings, frames 1-4 the alarm levels, frame 5 the settings of protocol 22 and
    /// up, frame 6 the logger's name (TravelDesc), frames 7-10 what only the logger writes (its
    /// identity, state and statistics). A set sends frames 0-4, 0-5 (protocol 22 and up) or 0-6
    /// (name settable). Numbers are big-endian; readings, limits and statistics are tenths
    /// (3276.7 / -3276.8: level not used); times are seconds since 2000-01-01 (0: none).
    /// </summary>
    public class DataFactory
    {
        public const int readCFGPacketNumber = 11;
        public const byte CmdReadParameter = 0x01, CmdReadRecord = 0x02, CmdSetParameter = 0x03, CmdFormat = 0x04, CmdStop = 0x05;
        /// <summary>
        /// A record reply holds in byte 1 how many records follow from byte 2, up to six of nine
        /// bytes each: time (4), reading 1 (2), reading 2 (2), flags (1).
        /// </summary>
        public const int RecordsPerReply = 6, RecordSize = 9;
        public const byte FlagPause = 1, FlagMark = 2, FlagIllumination = 4;
        /// <summary>
        /// Readings a logger sends instead of a value (GetMarkString shows them): no sensor (NC),
        /// probe unplugged (USB), low battery. RecordDT holds -1000, -1001 and -1002 for them.
        /// </summary>
        public const float DeviceNC = -1000f, DeviceProbeMissing = -1010f, DeviceLowVoltage = -1110f;
        /// <summary>
        /// The newest protocol this program reads; a logger with a newer one is not compatible.
        /// </summary>
        public const int ProtocolVersionMax = 30;
        public const int FrameLength = 64, PayloadLength = 62;
        public static readonly DateTime TimeBase = new DateTime(2000, 1, 1);

        public static readonly string[] StartModes = { T._("按键启动"), T._("立即启动"), T._("定时启动") };
        public static readonly string[] StopModes = { T._("记满停止"), T._("按键停止"), T._("软件停止") };
        public static readonly string[] StopModesActual = { T._("未停止"), T._("按键停止"), T._("软件停止"), T._("记满停止") };
        public static readonly string[] StorageModes = { T._("记满停止"), T._("循环存储") };
        public static readonly string[] Allowed = { T._("禁止"), T._("允许") };
        public static readonly string[] Switches = { T._("关闭"), T._("开启") };
        public static readonly string[] AlarmModes = { T._("不报警"), T._("单一报警"), T._("多级报警") };
        public static readonly string[] AlarmTypes = { T._("单次"), T._("累计") };
        public static readonly string[] AlarmStates = { T._("正常"), T._("报警") };
        public static readonly string[] SensorTypes = { T._("内置"), T._("外置") };

        /// <summary>
        /// The requests for the parameter block, one per frame.
        /// </summary>
        public static List<byte[]> GetListForParameter()
        {
            return Enumerable.Range(0, readCFGPacketNumber).Select(i => Command(CmdReadParameter, i)).ToList();
        }

        /// <summary>
        /// The parameter block's replies (in any order) as the logger's parameters.
        /// </summary>
        public static USBParameters ParseParameter(List<byte[]> list)
        {
            byte[] data = new byte[readCFGPacketNumber * PayloadLength];
            foreach (byte[] frame in list.Where(f => f[1] < readCFGPacketNumber))
            {
                Array.Copy(frame, 2, data, frame[1] * PayloadLength, PayloadLength);
            }
            USBParameters p = new USBParameters();
            Fields(new Block(data, true), p);
            p.ModelDesc = typeof(ModelType).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == p.ModelValue)?.Name ?? p.ModelValue.ToString();
            p.FirmwareVersionDesc = "V" + p.FirmwareVersionValue / 10 + "." + p.FirmwareVersionValue % 10;
            p.IntervalDesc = Public.TimeToString(p.IntervalValue, true);
            p.DelayTimeDSC = Public.TimeToString(p.DelayTimeValue * 60L, true);
            p.StartModelDesc = p.StartModelValue < StartModes.Length ? StartModes[p.StartModelValue] : "";
            p.LoggerStartTimeDSC = p.StartTimeValue == DateTime.MinValue ? Default.NotApplicable : p.StartTimeValue.ToString(Default.DateTimeFormat);
            p.StopModeSetDesc = p.StopModeSetValue < StopModes.Length ? StopModes[p.StopModeSetValue] : "";
            int zone = Math.Abs(p.TimeZoneValue);
            p.TimeZoneDesc = "UTC" + (p.TimeZoneValue < 0 ? "-" : "+") + (zone / 60).ToString("00") + ":" + (zone % 60).ToString("00");
            p.AlarmModeTempDesc = p.AlarmModeTempValue < AlarmModes.Length ? AlarmModes[p.AlarmModeTempValue] : "";
            for (int k = 0; k < 3; k++)
            {
                p.AlarmDelayUpperTempDesc[k] = Public.TimeToString(p.AlarmDelayUpperTempValue[k] * 60L, true);
                p.AlarmDelayLowerTempDesc[k] = Public.TimeToString(p.AlarmDelayLowerTempValue[k] * 60L, true);
                p.AlarmDelayUpperHumiDesc[k] = Public.TimeToString(p.AlarmDelayUpperHumiValue[k] * 60L, true);
                p.AlarmDelayLowerHumiDesc[k] = Public.TimeToString(p.AlarmDelayLowerHumiValue[k] * 60L, true);
                p.UpperLimitTempDSC[k] = p.UpperLimitTempValue[k].ToString(Default.OneDecimalPoint);
                p.LowerLimitTempDSC[k] = p.LowerLimitTempValue[k].ToString(Default.OneDecimalPoint);
                p.UpperLimitHumiDSC[k] = p.UpperLimitHumiValue[k].ToString(Default.OneDecimalPoint);
                p.LowerLimitHumiDSC[k] = p.LowerLimitHumiValue[k].ToString(Default.OneDecimalPoint);
            }
            p.RecordCount = p.RecordsNumberActual;
            p.IsCompatible = p.ProtocolVersion <= ProtocolVersionMax;
            p.DescribeStatistics();
            return p;
        }

        /// <summary>
        /// The request for count records from record start on.
        /// </summary>
        public static byte[] GetListForRecord(int start, int count)
        {
            byte[] frame = Command(CmdReadRecord, 0);
            Put(frame, 1, start, 4);
            frame[5] = (byte)count;
            return frame;
        }

        /// <summary>
        /// The record replies as RecordDT's rows, at most records of them; marked records also go
        /// to p.MarkRecordList with the readings as the logger sent them.
        /// </summary>
        public static DataTable ListToDataTable(List<byte[]> list, int records, USBParameters p)
        {
            DataTable dt = Public.CreateTable();
            p.MarkRecordList.Clear();
            foreach (byte[] frame in list)
            {
                // The last reply holds fewer records than were asked for: byte 1 says how many.
                for (int i = 0; i < frame[1] && i < RecordsPerReply && dt.Rows.Count < records; i++)
                {
                    int at = 2 + i * RecordSize;
                    DateTime time = TimeBase.AddSeconds((uint)ParseUtil.ToInt32(frame, at));
                    float value1 = ParseUtil.ToInt16(frame, at + 4) / 10f;
                    float value2 = ParseUtil.ToInt16(frame, at + 6) / 10f;
                    bool pause = (frame[at + 8] & FlagPause) != 0;
                    bool mark = (frame[at + 8] & FlagMark) != 0;
                    dt.Rows.Add(time, TableValue(value1), TableValue(value2), pause, mark, (frame[at + 8] & FlagIllumination) != 0 ? "1" : "0");
                    if (mark)
                    {
                        p.MarkRecordList.Add(new Record { Time = time, Temp = value1, Hum = value2, Pause = pause ? 1 : 0 });
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Seconds spent in the ideal zone (between the first upper and lower limits) by sensor 1
        /// and sensor 2; -1 where there is nothing to count (no records, no sensor 2).
        /// </summary>
        public static void ReasonableTimeValueParse(USBParameters p, out int reasonableTimeTemp, out int reasonableTimeHumi)
        {
            reasonableTimeTemp = reasonableTimeHumi = -1;
            if (p.RecordDT == null || p.RecordDT.Rows.Count == 0)
                return;
            reasonableTimeTemp = reasonableTimeHumi = 0;
            foreach (DataRow row in p.RecordDT.Rows)
            {
                if ((bool)row["Pause"])
                    continue;
                if (InZone((float)row["Value1"], p.LowerLimitTempValue[0], p.UpperLimitTempValue[0]))
                    reasonableTimeTemp += p.IntervalValue;
                if (InZone((float)row["Value2"], p.LowerLimitHumiValue[0], p.UpperLimitHumiValue[0]))
                    reasonableTimeHumi += p.IntervalValue;
            }
            if (!p.Sensor2AlarmAviable)
                reasonableTimeHumi = -1;
        }

        /// <summary>
        /// The set packets (5, 6 or 7 frames of the parameter block, as UsbCommand counts them)
        /// and 0, or 2 when a timed start is not in the future.
        /// </summary>
        public static Tuple<List<byte[]>, int> GetListForSet(USBParameters p)
        {
            int count = p.DeviceNameSetAvailable ? 7 : p.ProtocolVersion >= 22 ? 6 : 5;
            bool startRejected = p.StartModelValue == 2 && p.StartTimeValue <= DateTime.Now;
            return Tuple.Create(Frames(p, CmdSetParameter).GetRange(0, count), startRejected ? 2 : 0);
        }

        /// <summary>
        /// Clears the logger's records; it waits for its start again.
        /// </summary>
        public static byte[] FormatCommand()
        {
            return Command(CmdFormat, 0);
        }

        /// <summary>
        /// Stops a recording logger.
        /// </summary>
        public static byte[] StopCommand()
        {
            return Command(CmdStop, 0);
        }

        /// <summary>
        /// The whole parameter block as frames with the given command.
        /// </summary>
        internal static List<byte[]> Frames(USBParameters p, byte command)
        {
            Block block = new Block(new byte[readCFGPacketNumber * PayloadLength], false);
            Fields(block, p);
            List<byte[]> frames = new List<byte[]>();
            for (int i = 0; i < readCFGPacketNumber; i++)
            {
                byte[] frame = Command(command, i);
                Array.Copy(block.Data, i * PayloadLength, frame, 2, PayloadLength);
                frames.Add(frame);
            }
            return frames;
        }

        /// <summary>
        /// Writes value big-endian in size bytes from offset on.
        /// </summary>
        internal static void Put(byte[] data, int offset, long value, int size)
        {
            for (int i = 0; i < size; i++)
            {
                data[offset + i] = (byte)(value >> (8 * (size - 1 - i)));
            }
        }

        /// <summary>
        /// The seconds in a span written as Public.TimeToString writes it ("1时30分").
        /// </summary>
        internal static long Seconds(string text)
        {
            long[] scale = { 86400, 3600, 60, 1 };
            string[] units = { T._("天"), T._("时"), T._("分"), T._("秒") };
            long seconds = 0;
            for (int i = 0; i < units.Length; i++)
            {
                Match m = Regex.Match(text ?? "", @"(\d+)" + Regex.Escape(units[i]));
                if (m.Success)
                    seconds += long.Parse(m.Groups[1].Value) * scale[i];
            }
            return seconds;
        }

        /// <summary>
        /// A time written in Default.DateTimeFormat (or any form DateTime reads); MinValue if none.
        /// </summary>
        internal static DateTime ParseTime(string text)
        {
            if (DateTime.TryParseExact(text, Default.DateTimeFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime time) ||
                DateTime.TryParse(text, out time))
                return time;
            return DateTime.MinValue;
        }

        private static byte[] Command(byte command, int frameNumber)
        {
            byte[] frame = new byte[FrameLength];
            frame[0] = command;
            frame[1] = (byte)frameNumber;
            return frame;
        }

        private static float TableValue(float deviceValue)
        {
            if (deviceValue == DeviceProbeMissing)
                return -1001f;
            if (deviceValue == DeviceLowVoltage)
                return -1002f;
            return deviceValue;
        }

        private static bool InZone(float value, float lower, float upper)
        {
            return value > Default.ErrorValueSoftware && value >= lower && value <= upper;
        }

        /// <summary>
        /// The parameter block's fields in their order.
        /// </summary>
        private static void Fields(Block b, USBParameters p)
        {
            b.Frame(0);
            b.Int(ref p.IntervalValue, 4);
            b.Int(ref p.DelayTimeValue, 4);
            b.Int(ref p.StartModelValue, 1);
            b.Time(ref p.StartTimeValue);
            b.Int(ref p.StopModeSetValue, 1);
            b.Code(ref p.RepeatedlyStartDesc, Allowed);
            b.Code(ref p.PauseAllowDesc, Allowed);
            b.Code(ref p.ButtonStopAllowDesc, Allowed);
            b.Code(ref p.KeyToneAllowDesc, Switches);
            b.Code(ref p.AlarmToneAllowDesc, Switches);
            b.Code(ref p.StroageModelDesc, StorageModes);
            b.Int(ref p.AlarmModeTempValue, 1);
            b.Int(ref p.AlarmModeHumiValue, 1);
            b.Int(ref p.PdfLanguageValue, 1);
            b.Int(ref p.PasswordAllowValue, 1);
            b.Text(ref p.Password, 8);
            b.Text(ref p.TravelNum, 16);
            b.Zone(ref p.TimeZoneValue);

            float[][] limits = { p.UpperLimitTempValue, p.LowerLimitTempValue, p.UpperLimitHumiValue, p.LowerLimitHumiValue };
            int[][] delays = { p.AlarmDelayUpperTempValue, p.AlarmDelayLowerTempValue, p.AlarmDelayUpperHumiValue, p.AlarmDelayLowerHumiValue };
            string[][] types = { p.AlarmTypeUpperTempDesc, p.AlarmTypeLowerTempDesc, p.AlarmTypeUpperHumiDesc, p.AlarmTypeLowerHumiDesc };
            for (int side = 0; side < 4; side++)
            {
                b.Frame(1 + side);
                for (int k = 0; k < 3; k++)
                {
                    b.Tenths(ref limits[side][k]);
                    b.Int(ref delays[side][k], 4);
                    b.Code(ref types[side][k], AlarmTypes);
                }
            }

            b.Frame(5);
            b.Code(ref p.IntervalShortenedDesc, Switches);
            b.Code(ref p.IlluminationDesc, Switches);

            b.Frame(6);
            b.Text(ref p.TravelDesc, PayloadLength);

            b.Frame(7);
            b.Int(ref p.ModelValue, 2);
            b.Int(ref p.FirmwareVersionValue, 1);
            b.Int(ref p.ProtocolVersion, 1);
            b.Text(ref p.SerialNum, 16);
            b.Int(ref p.DeviceStateValue, 1);
            b.Int(ref p.DevicerCapacityMax, 4);
            b.Int(ref p.RecordsNumberActual, 4);
            b.Int(ref p.ShadowNumber, 4);
            b.Int(ref p.SensorNumberValue, 1);
            b.Code(ref p.SensorTypeTempDesc, SensorTypes);
            b.Code(ref p.StopModeActualDesc, StopModesActual);
            b.Flag(ref p.CanSet);
            b.Flag(ref p.Sensor2AlarmAviable);
            b.Flag(ref p.IlluminationAviable);
            b.Flag(ref p.TravelNumAvailable);
            b.Flag(ref p.StartModelAvailable);
            b.Flag(ref p.RepeatedlyStartAvailable);
            b.Flag(ref p.TimeZoneAvailable);
            b.Flag(ref p.StopModeSetAvailable);
            b.Flag(ref p.StopModeActualAvailable);
            b.Flag(ref p.PauseAllowAvailable);
            b.Flag(ref p.ButtonStopAllowAvailable);
            b.Flag(ref p.KeyToneAllowAvailable);
            b.Flag(ref p.AlarmToneAllowAvailable);
            b.Flag(ref p.StroageModelAvailable);
            b.Flag(ref p.IntervalShortenedAvailable);
            b.Flag(ref p.MKTAvailable);
            b.Flag(ref p.DeviceNameSetAvailable);
            b.Flag(ref p.JalnoDor);

            b.Frame(8);
            b.Tenths(ref p.MaxTemValue);
            b.Tenths(ref p.MinTemValue);
            b.Tenths(ref p.AverageTemValue);
            b.Tenths(ref p.MaxHumiValue);
            b.Tenths(ref p.MinHumiValue);
            b.Tenths(ref p.AverageHumiValue);
            b.Tenths(ref p.MKTValue);
            b.Time(ref p.FirstRecordTimeValue);
            b.Time(ref p.LastRecordTimeValue);
            b.Int(ref p.DeviceAlarmStatusValue, 1);
            b.Int(ref p.ReasonableTimeTempValue, 4);
            b.Int(ref p.ReasonableTimeHumiValue, 4);
            b.TimeText(ref p.FirstTiggeredTempDSC);
            b.TimeText(ref p.FirstTiggeredHumiDSC);

            int[][] events = { p.AlarmEventUpTemp, p.AlarmEventDownTemp, p.AlarmEventUpHumi, p.AlarmEventDwonHumi };
            string[][] states = { p.AlarmStatusUpTempDesc, p.AlarmStatusDownTempDesc, p.AlarmStatusUpHumiDesc, p.AlarmStatusDownHumiDesc };
            string[][] totals = { p.TotalTimeUpTempDesc, p.TotalTimeDownTempDesc, p.TotalTimeUpHumiDesc, p.TotalTimeDownHumiDesc };
            for (int side = 0; side < 4; side++)
            {
                for (int k = 0; k < 3; k++)
                {
                    b.Frame(9);
                    b.Skip(side * 9 + k * 3);
                    b.Int(ref events[side][k], 2);
                    b.Code(ref states[side][k], AlarmStates);
                    b.Frame(10);
                    b.Skip(side * 12 + k * 4);
                    b.Duration(ref totals[side][k]);
                }
            }
        }

        /// <summary>
        /// Reads the parameter block's fields into their places, or writes them from there: the
        /// one layout of both ways.
        /// </summary>
        private class Block
        {
            public readonly byte[] Data;
            private readonly bool reading;
            private int pos;

            public Block(byte[] data, bool reading)
            {
                Data = data;
                this.reading = reading;
            }

            public void Frame(int n) { pos = n * PayloadLength; }

            public void Skip(int size) { pos += size; }

            public void Int(ref int value, int size)
            {
                long v = Raw(value, size);
                if (reading)
                    value = (int)v;
            }

            public void Flag(ref bool value)
            {
                long v = Raw(value ? 1 : 0, 1);
                if (reading)
                    value = v == 1;
            }

            public void Tenths(ref float value)
            {
                long v = Raw((long)Math.Round(value * 10), 2);
                if (reading)
                    value = (short)v / 10f;
            }

            public void Text(ref string value, int size)
            {
                if (reading)
                {
                    int end = Array.IndexOf(Data, (byte)0, pos, size);
                    value = Encoding.UTF8.GetString(Data, pos, (end < 0 ? pos + size : end) - pos);
                }
                else
                {
                    string text = value ?? "";
                    while (Encoding.UTF8.GetByteCount(text) > size)
                        text = text.Substring(0, text.Length - 1);
                    Encoding.UTF8.GetBytes(text, 0, text.Length, Data, pos);
                }
                pos += size;
            }

            public void Code(ref string value, string[] names)
            {
                long code = Raw(Math.Max(0, Array.IndexOf(names, value)), 1);
                if (reading)
                    value = code < names.Length ? names[code] : "";
            }

            public void Duration(ref string value)
            {
                long seconds = Raw(Seconds(value), 4);
                if (reading)
                    value = Public.TimeToString(seconds, true);
            }

            public void Time(ref DateTime value)
            {
                long seconds = Raw(value > TimeBase ? (long)(value - TimeBase).TotalSeconds : 0, 4);
                if (reading)
                    value = seconds == 0 ? DateTime.MinValue : TimeBase.AddSeconds(seconds);
            }

            public void TimeText(ref string value)
            {
                DateTime time = ParseTime(value);
                Time(ref time);
                if (reading)
                    value = time == DateTime.MinValue ? Default.NotApplicable : time.ToString(Default.DateTimeFormat);
            }

            /// <summary>
            /// A time zone as minutes east of UTC.
            /// </summary>
            public void Zone(ref int minutes)
            {
                long v = Raw(minutes, 2);
                if (reading)
                    minutes = (short)v;
            }

            private long Raw(long value, int size)
            {
                if (!reading)
                    Put(Data, pos, value, size);
                else if (size == 1)
                    value = Data[pos];
                else if (size == 2)
                    value = (ushort)ParseUtil.ToInt16(Data, pos);
                else
                    value = (uint)ParseUtil.ToInt32(Data, pos);
                pos += size;
                return value;
            }
        }
    }
}
