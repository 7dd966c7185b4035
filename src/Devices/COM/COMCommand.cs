using System;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;

namespace LanroVel.Devices.COM
{
    /// <summary>
    /// A serial logger on a USB-serial (CH340) port. Frames both ways: 0x55, command, payload
    /// length (2 bytes, big-endian), payload, checksum (low byte of the sum of the bytes after
    /// 0x55). The logger answers each request with the same command and a payload whose first
    /// byte is 0 (done) or 1 (refused). Its parameter block (BLOCK_SIZE bytes, offsets below) is
    /// read whole and written in parts at an offset, so what is set reads back the same.
    /// </summary>
    public class COMCommand
    {
        const byte HEAD = 0x55, HANDSHAKE = 1, READ = 2, WRITE = 3, RECORDS = 4, STOP = 5;
        // the parameter block: model (2), sensors (0 or 3 temperature and humidity, 1 or 2
        // temperature, as the reports read SensorNumberValue), firmware (tenths of a version), capacity (4),
        // state (0 waiting, 1 recording, 2 stopped), records (4), clock and start time (4 each,
        // seconds from 2000-01-01), serial number (10 ASCII), description (32 UTF-8), then the
        // settings: interval in seconds (4), start mode (0 key, 1 at once, 2 at the start time),
        // storage (0 stop when full, 1 wrap), key stop, alarm tone, key tone, interval shortened,
        // alarm (0 or 1), the limits in tenths (2 each, signed: upper and lower of sensor 1, then
        // of sensor 2), password on (0 or 1) and password (8 ASCII)
        const int MODEL = 0, SENSORS = 2, FIRMWARE = 3, CAPACITY = 4, STATE = 8, COUNT = 9, CLOCK = 13,
            START = 17, SERIAL = 21, DESCRIPTION = 31, INTERVAL = 63, START_MODE = 67, STORAGE = 68,
            BUTTON_STOP = 69, ALARM_TONE = 70, KEY_TONE = 71, INTERVAL_SHORTENED = 72, ALARM = 73,
            LIMITS = 74, PASSWORD_ALLOW = 82, PASSWORD = 83, BLOCK_SIZE = 91;
        const int SERIAL_LENGTH = 10, DESCRIPTION_LENGTH = 32, PASSWORD_LENGTH = 8;
        const int BAUD_RATE = 115200, TIMEOUT = 300, RECORDS_PER_READ = 50;
        static readonly DateTime Epoch = new DateTime(2000, 1, 1);
        /// <summary>
        /// Model names by ModelType value (EC4A = 1 ... GSP08 = 12).
        /// </summary>
        static readonly string[] ModelNames = { "", "EC4A", "EC4C", "GSP06", "RC4", "RC4HA", "RC4HC", "RC4HD", "RC4HE", "RC5", "RC61", "RC61S", "GSP08" };

        private SerialPort port;
        private DateTime startTime;

        public COMParameters ComItem;
        public string ComName = "";
        public string Message = "";
        public int DataRecordsTotal;
        public volatile int CurrentNumber;
        public volatile bool DownLoadFinishFlag, DownLoadSuccessFlag, CancelDownload;

        public COMCommand(COMParameters p)
        {
            ComItem = p;
        }

        /// <summary>
        /// Finds the logger's port. Without probe, the open port counts while it is still listed;
        /// with probe it must also answer a handshake. Failing that each port is opened and asked,
        /// the last one found first. The logger's cable is a USB-serial (CH340) adapter, so the
        /// built-in UARTs (/dev/ttyS*) that Mono also lists are left out.
        /// </summary>
        public bool SearchHardware(bool probe)
        {
            string[] names = SerialPort.GetPortNames();
            if (port != null && port.IsOpen && names.Contains(ComName) && (!probe || ShakeHands()))
                return true;
            Close();
            foreach (string name in names.Where(n => !n.StartsWith("/dev/ttyS")).OrderBy(n => n != ComName))
            {
                try
                {
                    port = Open(name);
                }
                catch (Exception)
                {
                    continue;
                }
                if (ShakeHands())
                {
                    ComName = name;
                    return true;
                }
                Close();
            }
            Message = T._("未找到设备");
            return false;
        }

        /// <summary>
        /// Whether the logger on the open port answers.
        /// </summary>
        public bool ShakeHands()
        {
            return Request(HANDSHAKE) != null;
        }

        /// <summary>
        /// Reads the parameter block into a new ComItem.
        /// </summary>
        public bool Connection()
        {
            byte[] b = Request(READ);
            if (b == null || b.Length != BLOCK_SIZE)
                return false;
            int model = ParseUtil.ToInt16(b, MODEL);
            if (model < 1 || model >= ModelNames.Length)
            {
                Message = T._("不支持的设备型号") + " " + model;
                return false;
            }
            var p = new COMParameters { ModelValue = model, ModelDesc = ModelNames[model] };
            p.SensorNumberValue = b[SENSORS];
            p.Sensor2AlarmAviable = p.SensorNumberValue == 0 || p.SensorNumberValue == 3;
            p.FirmwareVersionDesc = "V" + (b[FIRMWARE] / 10) + "." + (b[FIRMWARE] % 10);
            p.SensorTypeTempDesc = T._("内置");
            p.DevicerCapacityMax = ParseUtil.ToInt32(b, CAPACITY);
            p.StopModeActualAvailable = true;
            p.StopModeActualDesc = new[] { T._("未启动"), T._("记录中"), T._("已停止") }[Math.Min((int)b[STATE], 2)];
            p.RecordsNumberActual = ParseUtil.ToInt32(b, COUNT);
            p.SerialNum = Text(b, SERIAL, SERIAL_LENGTH);
            p.TravelDesc = Text(b, DESCRIPTION, DESCRIPTION_LENGTH);

            p.IntervalValue = ParseUtil.ToInt32(b, INTERVAL);
            p.IntervalDesc = Public.TimeToString(p.IntervalValue, true);
            p.StartModelAvailable = p.StroageModelAvailable = p.ButtonStopAllowAvailable = true;
            p.AlarmToneAllowAvailable = p.KeyToneAllowAvailable = p.IntervalShortenedAvailable = true;
            p.StartModelValue = b[START_MODE];
            p.StartModelDesc = new[] { T._("按键启动"), T._("立即启动"), T._("定时启动") }[Math.Min((int)b[START_MODE], 2)];
            p.StroageModelDesc = b[STORAGE] == 1 ? T._("循环存储") : T._("存满停止");
            p.ButtonStopAllowDesc = Allow(b[BUTTON_STOP]);
            p.AlarmToneAllowDesc = Allow(b[ALARM_TONE]);
            p.KeyToneAllowDesc = Allow(b[KEY_TONE]);
            p.IntervalShortenedDesc = Allow(b[INTERVAL_SHORTENED]);
            p.AlarmModeTempValue = b[ALARM];
            p.AlarmModeTempDesc = b[ALARM] == 1 ? T._("上下限报警") : T._("不报警");
            p.UpperLimitTempValue = Limits(b, 0, Public.UnsedUpperSensor1(p), p.UpperLimitTempDSC);
            p.LowerLimitTempValue = Limits(b, 1, Public.UnsedLowerSensor1(p), p.LowerLimitTempDSC);
            p.UpperLimitHumiValue = Limits(b, 2, Public.UnsedUpperSensor2(p), p.UpperLimitHumiDSC);
            p.LowerLimitHumiValue = Limits(b, 3, Public.UnsedLowerSensor2(p), p.LowerLimitHumiDSC);
            p.PasswordAllowValue = b[PASSWORD_ALLOW];
            p.Password = Text(b, PASSWORD, PASSWORD_LENGTH);

            startTime = p.StartTimeValue = Epoch.AddSeconds(ParseUtil.ToInt32(b, START));
            bool started = ParseUtil.ToInt32(b, START) != 0;
            p.LoggerStartTimeDSC = started ? startTime.ToString(Default.DateTimeFormat) : Default.NotApplicable;
            p.FirstRecordTimeDSC = p.LastRecordTIimeDSC = p.ElapsedTimeDesc = Default.NotApplicable;
            if (p.RecordsNumberActual > 0)
            {
                long elapsed = (long)(p.RecordsNumberActual - 1) * p.IntervalValue;
                p.FirstRecordTimeDSC = startTime.ToString(Default.DateTimeFormat);
                p.LastRecordTIimeDSC = startTime.AddSeconds(elapsed).ToString(Default.DateTimeFormat);
                p.ElapsedTimeDesc = Public.TimeToString(elapsed, false);
            }
            Calculate(p);
            ComItem = p;
            return true;
        }

        /// <summary>
        /// Sets the logger's clock to this computer's.
        /// </summary>
        public bool SetDeviceTime()
        {
            return Write(CLOCK, Int32Bytes((int)(DateTime.Now - Epoch).TotalSeconds));
        }

        /// <summary>
        /// Sets the description (at most 32 bytes in UTF-8; false, writing nothing, if longer).
        /// </summary>
        public bool SetTravelDSC(string description)
        {
            byte[] text = Encoding.UTF8.GetBytes(description ?? "");
            if (text.Length > DESCRIPTION_LENGTH)
            {
                Message = string.Format(T._("描述不能超过{0}字节"), DESCRIPTION_LENGTH);
                return false;
            }
            Array.Resize(ref text, DESCRIPTION_LENGTH);
            return Write(DESCRIPTION, text);
        }

        /// <summary>
        /// A serial number is 1 to 10 letters or digits; false, writing nothing, for any other.
        /// </summary>
        public bool SetSerialNumber(string serial)
        {
            if (!Regex.IsMatch(serial ?? "", "^[0-9A-Za-z]{1," + SERIAL_LENGTH + "}$"))
            {
                Message = T._("序列号格式错误");
                return false;
            }
            byte[] text = Encoding.ASCII.GetBytes(serial);
            Array.Resize(ref text, SERIAL_LENGTH);
            return Write(SERIAL, text);
        }

        /// <summary>
        /// Writes the settings of p (interval, start mode, the descriptions of the modes and
        /// switches as Connection gives them, alarm, limits, password), then for a timed start its
        /// start time; the logger then clears its records and starts a new recording.
        /// </summary>
        public bool SetParameterCommand(COMParameters p)
        {
            byte[] b = new byte[BLOCK_SIZE];
            Array.Copy(Int32Bytes(p.IntervalValue), 0, b, INTERVAL, 4);
            b[START_MODE] = (byte)p.StartModelValue;
            b[STORAGE] = (byte)(p.StroageModelDesc == T._("循环存储") ? 1 : 0);
            b[BUTTON_STOP] = (byte)(p.ButtonStopAllowDesc == T._("允许") ? 1 : 0);
            b[ALARM_TONE] = (byte)(p.AlarmToneAllowDesc == T._("允许") ? 1 : 0);
            b[KEY_TONE] = (byte)(p.KeyToneAllowDesc == T._("允许") ? 1 : 0);
            b[INTERVAL_SHORTENED] = (byte)(p.IntervalShortenedDesc == T._("允许") ? 1 : 0);
            b[ALARM] = (byte)(p.AlarmModeTempValue == 1 ? 1 : 0);
            float[] limits = { p.UpperLimitTempValue[0], p.LowerLimitTempValue[0], p.UpperLimitHumiValue[0], p.LowerLimitHumiValue[0] };
            for (int i = 0; i < 4; i++)
            {
                short tenths = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(limits[i] * 10)));
                b[LIMITS + i * 2] = (byte)(tenths >> 8);
                b[LIMITS + i * 2 + 1] = (byte)tenths;
            }
            b[PASSWORD_ALLOW] = (byte)(p.PasswordAllowValue == 1 ? 1 : 0);
            Encoding.ASCII.GetBytes(p.Password ?? "").Take(PASSWORD_LENGTH).ToArray().CopyTo(b, PASSWORD);
            return Write(INTERVAL, b.Skip(INTERVAL).ToArray()) && (p.StartModelValue != 2 || Write(START, Int32Bytes((int)(p.StartTimeValue - Epoch).TotalSeconds)));
        }

        /// <summary>
        /// Starts reading ComItem's records on a thread of its own: CurrentNumber advances to
        /// DataRecordsTotal, CancelDownload ends it early, and DownLoadFinishFlag is set at the end
        /// with DownLoadSuccessFlag telling whether every record came.
        /// </summary>
        public void getRecords()
        {
            DownLoadFinishFlag = DownLoadSuccessFlag = CancelDownload = false;
            CurrentNumber = 0;
            DataRecordsTotal = ComItem.RecordsNumberActual;
            ComItem.RecordDT = Public.CreateTable();
            DownLoadSuccessFlag = DownLoadFinishFlag = DataRecordsTotal == 0;
            if (DataRecordsTotal > 0)
                new Thread(ReadRecords) { IsBackground = true }.Start();
        }

        private void ReadRecords()
        {
            COMParameters p = ComItem;
            while (CurrentNumber < DataRecordsTotal && !CancelDownload)
            {
                int count = Math.Min(RECORDS_PER_READ, DataRecordsTotal - CurrentNumber);
                byte[] data = Request(RECORDS, Int32Bytes(CurrentNumber).Concat(new[] { (byte)count }).ToArray());
                if (data == null || data.Length != count * 4)
                    break;
                for (int i = 0; i < count; i++)
                {
                    DateTime time = startTime.AddSeconds((long)(CurrentNumber + i) * p.IntervalValue);
                    p.RecordDT.Rows.Add(time, ParseUtil.ToInt16(data, i * 4) / 10f, ParseUtil.ToInt16(data, i * 4 + 2) / 10f, false, false, "0");
                }
                CurrentNumber += count;
                Message = T._("正在读取数据");
            }
            DownLoadSuccessFlag = CurrentNumber == DataRecordsTotal;
            Calculate(p);
            DownLoadFinishFlag = true;
        }

        /// <summary>
        /// Stops the recording; the logger refuses when it is not recording.
        /// </summary>
        public bool stopLogger()
        {
            return Request(STOP) != null;
        }

        /// <summary>
        /// The statistics and alarm states of p's records (readings that are NC left out); "--"
        /// values (ErrorValueSoftware) while there are none. The first and last record are those
        /// read; while none are, Connection's from the block.
        /// </summary>
        internal static void Calculate(COMParameters p)
        {
            if (p.RecordDT.Rows.Count > 0)
            {
                DateTime first = (DateTime)p.RecordDT.Rows[0]["Time"], last = (DateTime)p.RecordDT.Rows[p.RecordDT.Rows.Count - 1]["Time"];
                p.FirstRecordTimeDSC = first.ToString(Default.DateTimeFormat);
                p.LastRecordTIimeDSC = last.ToString(Default.DateTimeFormat);
                p.ElapsedTimeDesc = Public.TimeToString((long)(last - first).TotalSeconds, false);
            }
            var temp = Statistics(p.RecordDT, "Value1", p.UpperLimitTempValue[0], p.LowerLimitTempValue[0]);
            var humi = Statistics(p.RecordDT, "Value2", p.UpperLimitHumiValue[0], p.LowerLimitHumiValue[0]);
            p.MaxTemValue = temp[0];
            p.MinTemValue = temp[1];
            p.AverageTemValue = temp[2];
            p.MaxHumiValue = humi[0];
            p.MinHumiValue = humi[1];
            p.AverageHumiValue = humi[2];
            p.MaxTemDSC = Decimal(temp[0]);
            p.MinTemDSC = Decimal(temp[1]);
            p.AverageTemDSC = Decimal(temp[2]);
            p.MaxHumiDSC = Decimal(humi[0]);
            p.MinHumiDSC = Decimal(humi[1]);
            p.AverageHumiDSC = Decimal(humi[2]);
            p.AlarmStatusUpTempDesc[0] = Status(temp[3]);
            p.AlarmStatusDownTempDesc[0] = Status(temp[4]);
            p.AlarmStatusUpHumiDesc[0] = Status(humi[3]);
            p.AlarmStatusDownHumiDesc[0] = Status(humi[4]);
            p.DeviceAlarmStatusValue = temp[3] + temp[4] > 0 || p.Sensor2AlarmAviable && humi[3] + humi[4] > 0 ? 1 : 0;
            p.FirstTiggeredTempDSC = FirstAlarm(p.RecordDT, "Value1", p.UpperLimitTempValue[0], p.LowerLimitTempValue[0]);
            p.FirstTiggeredHumiDSC = FirstAlarm(p.RecordDT, "Value2", p.UpperLimitHumiValue[0], p.LowerLimitHumiValue[0]);
            // mean kinetic temperature, activation energy over the gas constant taken as 10000 K
            var kelvin = Readings(p.RecordDT, "Value1").Select(v => v + 273.15).ToList();
            p.MKTAvailable = true;
            p.MKTValue = kelvin.Count == 0 ? Default.ErrorValueSoftware : MathUtil.Round((float)(10000 / -Math.Log(kelvin.Average(k => Math.Exp(-10000 / k))) - 273.15));
            p.MKTDSC = Decimal(p.MKTValue);
        }

        /// <summary>
        /// Maximum, minimum, average, readings at or above the upper limit, at or below the lower.
        /// </summary>
        private static float[] Statistics(DataTable records, string column, float upper, float lower)
        {
            var values = Readings(records, column).ToList();
            if (values.Count == 0)
                return new[] { Default.ErrorValueSoftware, Default.ErrorValueSoftware, Default.ErrorValueSoftware, 0, 0 };
            return new[] { values.Max(), values.Min(), MathUtil.Round(values.Average()), values.Count(v => v >= upper), values.Count(v => v <= lower) };
        }

        private static string FirstAlarm(DataTable records, string column, float upper, float lower)
        {
            DataRow row = records.Rows.Cast<DataRow>().FirstOrDefault(r => (float)r[column] != Default.ErrorValueSoftware && ((float)r[column] >= upper || (float)r[column] <= lower));
            return row == null ? Default.NotApplicable : ((DateTime)row["Time"]).ToString(Default.DateTimeFormat);
        }

        private static System.Collections.Generic.IEnumerable<float> Readings(DataTable records, string column)
        {
            return records.Rows.Cast<DataRow>().Select(r => (float)r[column]).Where(v => v != Default.ErrorValueSoftware);
        }

        private static string Decimal(float value)
        {
            return value == Default.ErrorValueSoftware ? Default.NotApplicable : value.ToString(Default.OneDecimalPoint);
        }

        private static string Status(float alarms)
        {
            return alarms > 0 ? T._("报警") : T._("正常");
        }

        private static string Allow(byte value)
        {
            return value == 1 ? T._("允许") : T._("禁止");
        }

        /// <summary>
        /// A limit at levels 0 to 2 of the block's limit n (only level 0 is on this logger), with
        /// its text.
        /// </summary>
        private static float[] Limits(byte[] b, int n, float unused, string[] texts)
        {
            float value = ParseUtil.ToInt16(b, LIMITS + n * 2) / 10f;
            texts[0] = value.ToString(Default.OneDecimalPoint);
            return new[] { value, unused, unused };
        }

        private static string Text(byte[] b, int offset, int length)
        {
            return Encoding.UTF8.GetString(b, offset, length).TrimEnd('\0');
        }

        private static byte[] Int32Bytes(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private bool Write(int offset, byte[] data)
        {
            return Request(WRITE, new[] { (byte)offset }.Concat(data).ToArray()) != null;
        }

        /// <summary>
        /// Sends one request on the open port; the reply's payload after its status byte, or null
        /// (with Message) when none comes in time, it is out of frame or the logger refuses.
        /// </summary>
        private byte[] Request(byte command, byte[] payload = null)
        {
            payload = payload ?? new byte[0];
            if (port == null || !port.IsOpen)
            {
                Message = T._("未连接设备");
                return null;
            }
            try
            {
                byte[] frame = new byte[payload.Length + 5];
                frame[0] = HEAD;
                frame[1] = command;
                frame[2] = (byte)(payload.Length >> 8);
                frame[3] = (byte)payload.Length;
                payload.CopyTo(frame, 4);
                frame[frame.Length - 1] = Checksum(frame);
                port.DiscardInBuffer();
                port.Write(frame, 0, frame.Length);
                byte[] reply = Receive(4);
                if (reply[0] != HEAD || reply[1] != command)
                    throw new IOException(T._("应答格式错误"));
                reply = reply.Concat(Receive((reply[2] << 8 | reply[3]) + 1)).ToArray();
                if (reply.Length < 6 || Checksum(reply) != reply[reply.Length - 1])
                    throw new IOException(T._("应答校验错误"));
                if (reply[4] != 0)
                {
                    Message = T._("设备拒绝了该命令");
                    return null;
                }
                return reply.Skip(5).Take(reply.Length - 6).ToArray();
            }
            catch (Exception ex) when (ex is IOException || ex is TimeoutException || ex is InvalidOperationException)
            {
                Message = ex.Message;
                return null;
            }
        }

        private byte[] Receive(int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = port.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new IOException(T._("设备已断开"));
                read += n;
            }
            return buffer;
        }

        private static byte Checksum(byte[] frame)
        {
            int sum = 0;
            for (int i = 1; i < frame.Length - 1; i++)
                sum += frame[i];
            return (byte)sum;
        }

        private void Close()
        {
            try
            {
                port?.Close();
            }
            catch (Exception)
            {
            }
            port = null;
        }

        /// <summary>
        /// Opens a port. Under Mono 6.8 SerialPort.Open sets DTR, which a pseudo-terminal (no modem
        /// lines) refuses on current Linux ("Inappropriate ioctl for device"), and fails; such a
        /// port is opened as SerialPort.Open does, without setting the modem lines.
        /// </summary>
        private static SerialPort Open(string name)
        {
            var serial = new SerialPort(name, BAUD_RATE) { ReadTimeout = TIMEOUT, WriteTimeout = TIMEOUT };
            try
            {
                serial.Open();
            }
            catch (IOException) when (Type.GetType("Mono.Runtime") != null)
            {
                const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
                Type stream = typeof(SerialPort).Assembly.GetType("System.IO.Ports.SerialPortStream");
                int fd = (int)stream.GetMethod("open_serial", any).Invoke(null, new object[] { name });
                if (fd < 0 || !(bool)stream.GetMethod("set_attributes", any).Invoke(null, new object[] { fd, BAUD_RATE, Parity.None, 8, StopBits.One, Handshake.None }))
                    throw;
                object opened = FormatterServices.GetUninitializedObject(stream);
                stream.GetField("fd", any).SetValue(opened, fd);
                stream.GetField("read_timeout", any).SetValue(opened, TIMEOUT);
                stream.GetField("write_timeout", any).SetValue(opened, TIMEOUT);
                typeof(SerialPort).GetField("stream", any).SetValue(serial, opened);
                typeof(SerialPort).GetField("is_open", any).SetValue(serial, true);
            }
            return serial;
        }
    }
}
