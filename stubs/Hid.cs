// Stand-in for the outside HID class (hid, report) through which the program talks to a USB
// logger, and for the logger behind it. The logger is plugged in while the JSON file named by the
// environment variable LANROVEL_USB_LOGGER exists (and its ModelValue is the handle's product
// ID), unplugged when the file is removed. The file holds the logger's settings and state under
// the names of USBParameters' fields, its readings ("FirstRecord", then one [reading 1,
// reading 2] per IntervalValue seconds in "Readings" and after them in "Shadow"), the indexes of
// marked and paused readings ("Marks", "Paused"). Every command of DataFactory's protocol is
// answered from the file, each reply raised through DataReceived from the handle's own thread;
// a set, format or stop is written back to the file. The file is read again, and the parameter
// block worked out again, only when it has changed, so a full logger answers as fast as a device
// does. See stubs/usb-logger.json.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LanroVel.Models;
using LanroVel.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanroVel.Devices.Usb
{
    /// <summary>
    /// One 64-byte HID report.
    /// </summary>
    public class report : EventArgs
    {
        public byte[] reportBuff = new byte[DataFactory.FrameLength];

        public report(byte id, byte[] buff)
        {
            Array.Copy(buff, reportBuff, Math.Min(buff.Length, reportBuff.Length));
        }
    }

    /// <summary>
    /// A handle on the USB logger with the given IDs.
    /// </summary>
    public class hid
    {
        public const string LoggerFileVariable = "LANROVEL_USB_LOGGER";
        public static bool deviceOpened;
        public event EventHandler DataReceived;

        private static readonly object fileLock = new object();
        // the file as last read (with its path, write time and length) and its parameter frames
        private static Tuple<string, DateTime, long> readStamp;
        private static JObject readFile;
        private static List<byte[]> readFrames;
        private readonly DeviceID device;
        private readonly BlockingCollection<byte[]> commands = new BlockingCollection<byte[]>();
        private Thread logger;
        private bool opened;

        public hid(DeviceID device)
        {
            this.device = device;
        }

        /// <summary>
        /// 0: present and open, 1: present and opened now, 2: absent.
        /// </summary>
        public int CheckDevicePresent()
        {
            if (Logger() == null)
                return 2;
            if (opened)
                return 0;
            opened = deviceOpened = true;
            return 1;
        }

        /// <summary>
        /// -1 when the logger is unplugged, 0 while it is present.
        /// </summary>
        public int MonitorDevice()
        {
            return Logger() == null ? -1 : 0;
        }

        public int GetDeviceCount()
        {
            return Logger() == null ? 0 : 1;
        }

        /// <summary>
        /// Sends one report to the logger; its answer comes through DataReceived.
        /// </summary>
        public void Write(report r, string caption)
        {
            if (logger == null)
            {
                logger = new Thread(Serve) { IsBackground = true };
                logger.Start();
            }
            commands.Add(r.reportBuff);
        }

        public void Dispose()
        {
            opened = deviceOpened = false;
        }

        /// <summary>
        /// The logger's file if it is plugged in and is this handle's model, else null.
        /// </summary>
        private JObject Logger()
        {
            lock (fileLock)
            {
                try
                {
                    string path = Environment.GetEnvironmentVariable(LoggerFileVariable);
                    if (string.IsNullOrEmpty(path) || !File.Exists(path))
                        return null;
                    FileInfo info = new FileInfo(path);
                    var stamp = Tuple.Create(path, info.LastWriteTimeUtc, info.Length);
                    if (!stamp.Equals(readStamp))
                    {
                        readFile = JObject.Parse(File.ReadAllText(path));
                        readFrames = null;
                        readStamp = stamp;
                    }
                    return (int)readFile["ModelValue"] == device.ProductId ? readFile : null;
                }
                catch (Exception e) when (e is IOException || e is JsonException)
                {
                    // removed (or half written) while being read: not there
                    return null;
                }
            }
        }

        private void Serve()
        {
            foreach (byte[] command in commands.GetConsumingEnumerable())
            {
                // a full-speed HID endpoint answers one report a millisecond at best
                Thread.Sleep(1);
                byte[] reply;
                lock (fileLock)
                {
                    JObject file = Logger();
                    if (file == null)
                        continue;
                    reply = Answer(file, command);
                }
                DataReceived?.Invoke(this, new report(0, reply));
            }
        }

        private static byte[] Answer(JObject file, byte[] command)
        {
            switch (command[0])
            {
                case DataFactory.CmdReadParameter:
                    if (readFrames == null)
                        readFrames = DataFactory.Frames(Parameters(file), DataFactory.CmdReadParameter);
                    return readFrames[command[1]];
                case DataFactory.CmdReadRecord:
                    return Records(file, ParseUtil.ToInt32(command, 1), command[5])[0];
                case DataFactory.CmdSetParameter:
                    // what the frame changes, as the logger reads its block back
                    List<byte[]> frames = DataFactory.Frames(Parameters(file), DataFactory.CmdReadParameter);
                    JObject before = JObject.FromObject(DataFactory.ParseParameter(frames));
                    Array.Copy(command, 2, frames[command[1]], 2, DataFactory.PayloadLength);
                    foreach (JProperty field in JObject.FromObject(DataFactory.ParseParameter(frames)).Properties())
                    {
                        if (!JToken.DeepEquals(field.Value, before[field.Name]))
                            file[field.Name] = field.Value;
                    }
                    break;
                case DataFactory.CmdFormat:
                    file["Readings"] = new JArray();
                    file["Shadow"] = new JArray();
                    file["Marks"] = new JArray();
                    file["Paused"] = new JArray();
                    file["DeviceStateValue"] = 1;
                    file["StopModeActualDesc"] = DataFactory.StopModesActual[0];
                    break;
                case DataFactory.CmdStop:
                    if ((int)file["DeviceStateValue"] == 7)
                    {
                        file["DeviceStateValue"] = 8;
                        file["StopModeActualDesc"] = DataFactory.StopModesActual[2];
                    }
                    break;
            }
            File.WriteAllText(Environment.GetEnvironmentVariable(LoggerFileVariable), file.ToString());
            readStamp = null;
            return new byte[] { command[0], command[1] };
        }

        /// <summary>
        /// The logger's parameters with the statistics it keeps of its readings.
        /// </summary>
        private static USBParameters Parameters(JObject file)
        {
            USBParameters p = file.ToObject<USBParameters>();
            p.RecordsNumberActual = List(file, "Readings").Count;
            p.ShadowNumber = List(file, "Shadow").Count;
            p.RecordDT = DataFactory.ListToDataTable(Records(file, 0, p.RecordsNumberActual), p.RecordsNumberActual, p);
            p.CalculateParameters();
            return p;
        }

        /// <summary>
        /// The replies to record requests from start on: count records, six at most to a reply (one
        /// reply, empty where there are none). The mark and pause lists are built once for all of
        /// them; a reading is taken from the file's lists by its index.
        /// </summary>
        private static List<byte[]> Records(JObject file, int start, int count)
        {
            IList<JToken> readings = List(file, "Readings"), shadow = List(file, "Shadow");
            HashSet<int> marks = new HashSet<int>(List(file, "Marks").Select(m => (int)m));
            HashSet<int> paused = new HashSet<int>(List(file, "Paused").Select(m => (int)m));
            List<byte[]> replies = new List<byte[]>();
            do
            {
                byte[] reply = new byte[DataFactory.FrameLength];
                reply[0] = DataFactory.CmdReadRecord;
                int n = Math.Max(0, Math.Min(Math.Min(count, DataFactory.RecordsPerReply), readings.Count + shadow.Count - start));
                reply[1] = (byte)n;
                for (int i = 0; i < n; i++)
                {
                    int index = start + i, at = 2 + i * DataFactory.RecordSize;
                    JToken reading = index < readings.Count ? readings[index] : shadow[index - readings.Count];
                    DateTime time = ((DateTime)file["FirstRecord"]).AddSeconds((double)index * (int)file["IntervalValue"]);
                    DataFactory.Put(reply, at, (long)(time - DataFactory.TimeBase).TotalSeconds, 4);
                    DataFactory.Put(reply, at + 4, (long)Math.Round((float)reading[0] * 10), 2);
                    DataFactory.Put(reply, at + 6, (long)Math.Round((float)reading[1] * 10), 2);
                    reply[at + 8] = (byte)((paused.Contains(index) ? DataFactory.FlagPause : 0) | (marks.Contains(index) ? DataFactory.FlagMark : 0));
                }
                replies.Add(reply);
                start += n;
                count -= n;
            } while (count > 0 && start < readings.Count + shadow.Count);
            return replies;
        }

        private static IList<JToken> List(JObject file, string name)
        {
            return file[name] as JArray ?? new JArray();
        }
    }
}
