/*
 * Runs the USB logger path end to end against a JSON file that the tests treat as the connected
 * logger. A class fixture points the environment variable named by hid.LoggerFileVariable at a
 * per-process file, starts the CUSB singleton once, and turns each CUSB event into an item on a
 * queue. Tests take from these queues with a 20-second timeout. A logger is plugged in by writing
 * that file from stubs/usb-logger.json, optionally edited, and unplugged by deleting it. Tests
 * drive CUSB or a separate UsbCommand and check both the reported USBParameters and the rewritten
 * file, while a few check DataFactory and CalculateParameters with no device.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using LanroVel.Consts;
using LanroVel.Devices.Usb;
using LanroVel.Models;
using LanroVel.Monitor;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LanroVel.Tests
{
    /// <summary>
    /// CUSB's monitor, started once and kept running for UsbTests as MainForm keeps it, with the
    /// stand-in logger (stubs/usb-logger.json, changed as a test needs) plugged in and out.
    /// </summary>
    public class UsbMonitor : IDisposable
    {
        /// <summary>
        /// The process id in the name keeps test processes that run at the same time from sharing
        /// one logger file.
        /// </summary>
        public readonly string LoggerFile = Path.Combine(Path.GetTempPath(), "lanrovel-usb-logger-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".json");
        public readonly CUSB Usb = CUSB.GetInstance();
        /// <summary>
        /// Each event handler below adds to one of these queues, and tests block on them through
        /// Take, so events are checked in the order CUSB raised them.
        /// </summary>
        public readonly BlockingCollection<Tuple<USBParameters, string>> Loaded = new BlockingCollection<Tuple<USBParameters, string>>();
        public readonly BlockingCollection<string> Disconnected = new BlockingCollection<string>();
        public readonly BlockingCollection<USBParameters> Completed = new BlockingCollection<USBParameters>();
        public readonly BlockingCollection<Tuple<bool, string>> Notified = new BlockingCollection<Tuple<bool, string>>();
        /// <summary>
        /// Progress is a plain queue because tests only inspect its last entry after the download
        /// completes and never wait on it.
        /// </summary>
        public readonly ConcurrentQueue<int[]> Progress = new ConcurrentQueue<int[]>();
        /// <summary>
        /// Flags that a single test turns on and resets in a finally block, because one fixture
        /// instance serves every test in the class.
        /// </summary>
        public bool CancelOnProgress, UnplugOnLoaded;
        /// <summary>
        /// Set from CUSB's event handlers so Unplug knows whether a disconnect event is still owed.
        /// </summary>
        private bool connected;

        public UsbMonitor()
        {
            // A file left from an earlier run is removed before Run, so the monitor starts with
            // nothing plugged in.
            File.Delete(LoggerFile);
            Environment.SetEnvironmentVariable(hid.LoggerFileVariable, LoggerFile);
            // connected is set before the item is queued, so a test that has taken the Loaded item
            // and then unplugs is sure to wait for the matching disconnect.
            Usb.EParametersLoaded += (p, dsn) =>
            {
                connected = true;
                // Deleting the file here removes the logger while CUSB's thread is still
                // delivering its arrival.
                if (UnplugOnLoaded)
                    File.Delete(LoggerFile);
                Loaded.Add(Tuple.Create(p, dsn));
            };
            Usb.EDeviceDisconnected += dsn => { connected = false; Disconnected.Add(dsn); };
            Usb.EDownloadComplete += p => Completed.Add(p);
            Usb.ENotify += (error, text) => Notified.Add(Tuple.Create(error, text));
            Usb.EDownloadProgress += (current, total, message) =>
            {
                Progress.Enqueue(new[] { current, total });
                // Cancelling from inside the progress callback stops the download after the first
                // reply that reports progress.
                if (CancelOnProgress)
                    Usb.DownloadCancel();
            };
            // Started only after every handler is attached, so no early event is lost.
            Usb.Run();
        }

        /// <summary>
        /// The example logger file as the test changes it, written while nothing is plugged in.
        /// </summary>
        public void Write(Action<JObject> change)
        {
            // Unplugging first means the file is only replaced while no logger is loaded and every
            // queue is empty.
            Unplug();
            string example = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' directory, one parent at a time, until it reaches
            // the folder that holds stubs/usb-logger.json.
            while (!File.Exists(Path.Combine(example, "stubs", "usb-logger.json")))
                example = Path.GetDirectoryName(example.TrimEnd(Path.DirectorySeparatorChar));
            JObject logger = JObject.Parse(File.ReadAllText(Path.Combine(example, "stubs", "usb-logger.json")));
            change?.Invoke(logger);
            // The JSON is written to a side file and then moved into place, so the monitor never
            // reads a half-written logger. The Unplug above deleted the destination, which
            // File.Move requires.
            File.WriteAllText(LoggerFile + ".tmp", logger.ToString());
            File.Move(LoggerFile + ".tmp", LoggerFile);
        }

        /// <summary>
        /// Plugs in the changed example logger; its parameters as CUSB reports them.
        /// </summary>
        public USBParameters Plug(Action<JObject> change = null)
        {
            Write(change);
            // Waits until CUSB has read the new file and reported it, and returns only the
            // parameters, dropping the DSN.
            return Take(Loaded).Item1;
        }

        /// <summary>
        /// Removes the logger file; the disconnected DSN if CUSB had the logger.
        /// </summary>
        public string Unplug()
        {
            File.Delete(LoggerFile);
            // Only waits when a logger was loaded; waiting otherwise would fail after the full
            // timeout.
            string dsn = connected ? Take(Disconnected) : null;
            // Emptying every queue keeps one test's leftover events from satisfying the next
            // test's Take.
            Drain(Loaded);
            Drain(Disconnected);
            Drain(Completed);
            Drain(Notified);
            while (Progress.TryDequeue(out _)) { }
            return dsn;
        }

        private static void Drain<T>(BlockingCollection<T> events)
        {
            while (events.TryTake(out _)) { }
        }

        public JObject Logger()
        {
            return JObject.Parse(File.ReadAllText(LoggerFile));
        }

        public static T Take<T>(BlockingCollection<T> events)
        {
            // On timeout the message names the element type. For Loaded that is Tuple`2, because
            // Type.Name keeps the generic arity suffix.
            Assert.True(events.TryTake(out T item, 20000), "no " + typeof(T).Name + " event");
            return item;
        }

        public static JArray Readings(int count, float temp = 4f)
        {
            // Builds count pairs of temperature and 50. For example, Readings(3) gives
            // [[4,50],[4,50],[4,50]].
            return new JArray(Enumerable.Range(0, count).Select(i => new JArray(temp, 50f)));
        }

        public void Dispose()
        {
            // Leaves no file and no variable behind once the class's tests finish.
            Unplug();
            Environment.SetEnvironmentVariable(hid.LoggerFileVariable, null);
        }
    }

    /// <summary>
    /// IClassFixture gives every test here the same UsbMonitor, and xUnit runs tests within one
    /// class one after another, which the shared queues and flags rely on.
    /// </summary>
    public class UsbTests : IClassFixture<UsbMonitor>
    {
        private readonly UsbMonitor monitor;

        public UsbTests(UsbMonitor monitor)
        {
            this.monitor = monitor;
        }

        [Fact]
        public void PluggedLoggerIsReportedWithItsParameters()
        {
            // Uses Write instead of Plug so the test can take the Loaded tuple itself and check
            // its DSN.
            monitor.Write(null);
            var loaded = UsbMonitor.Take(monitor.Loaded);
            USBParameters p = loaded.Item1;
            Assert.Equal("USB:TH26030001", loaded.Item2);
            Assert.Equal(ModelType.ET8TH, p.ModelValue);
            Assert.Equal("ET8TH", p.ModelDesc);
            Assert.Equal("TH26030001", p.SerialNum);
            Assert.Equal(20, p.RecordsNumberActual);
            Assert.Equal("冷链一号", p.TravelDesc);
            Assert.Equal(8f, p.UpperLimitTempValue[0]);
            // the logger's statistics: reading 12 (8.6) is above the limit of 8
            Assert.Equal(8.6f, p.MaxTemValue);
            Assert.Equal(1, p.AlarmEventUpTemp[0]);
            Assert.Equal(T._("报警"), p.AlarmStatusUpTempDesc[0]);
            Assert.Equal(new DateTime(2026, 3, 1, 8, 12, 0).ToString(Default.DateTimeFormat), p.FirstTiggeredTempDSC);
        }

        [Fact]
        public void DownloadReadsEveryRecordAndTheMark()
        {
            USBParameters p = monitor.Plug();
            monitor.Usb.Download(p);
            USBParameters read = UsbMonitor.Take(monitor.Completed);

            // The 20 rows match RecordsNumberActual from the first test.
            Assert.Equal(20, read.RecordDT.Rows.Count);
            // the last of four replies holds two records: 3 * 6 + 2
            Assert.Equal(new[] { 20, 20 }, monitor.Progress.Last());
            Assert.Equal(new DateTime(2026, 3, 1, 8, 19, 0), read.RecordDT.Rows[19]["Time"]);
            Assert.Equal(5.9f, read.RecordDT.Rows[19]["Value1"]);
            // Id is one-based, so subtracting one gives the zero-based index of the only marked
            // reading, 5.
            Assert.Equal(new[] { 5 }, read.RecordDT.Rows.Cast<System.Data.DataRow>().Where(r => (bool)r["Mark"]).Select(r => (int)r["Id"] - 1));
            string time = new DateTime(2026, 3, 1, 8, 5, 0).ToString(Default.DateTimeFormat);
            Assert.Equal(new[] { "1:" + time + " 4.5" + Public.Sensor1Unit + " 52.5" + Public.Sensor2Unit }, read.MarkRecord);
        }

        [Fact]
        public void FullLoggerConnectsAndIsReadWhole()
        {
            // Replaces the example readings with 20000 entries, which is the largest count these
            // tests load.
            USBParameters p = monitor.Plug(logger => logger["Readings"] = UsbMonitor.Readings(20000));
            Assert.Equal(20000, p.RecordsNumberActual);
            monitor.Usb.Download(p);
            Assert.Equal(20000, UsbMonitor.Take(monitor.Completed).RecordDT.Rows.Count);
        }

        [Fact]
        public void MarkedLowVoltageHumidityIsNamed()
        {
            // Sets the humidity of reading 5, the marked one, so the mark text shows the T._
            // string in place of a humidity value.
            USBParameters p = monitor.Plug(logger => logger["Readings"][5][1] = -1110f);
            monitor.Usb.Download(p);
            string time = new DateTime(2026, 3, 1, 8, 5, 0).ToString(Default.DateTimeFormat);
            Assert.Equal(new[] { "1:" + time + " 4.5" + Public.Sensor1Unit + " " + T._("低电压") }, UsbMonitor.Take(monitor.Completed).MarkRecord);
        }

        [Fact]
        public void CancelledDownloadEndsWithWhatWasRead()
        {
            USBParameters p = monitor.Plug(logger => logger["Readings"] = UsbMonitor.Readings(120));
            monitor.CancelOnProgress = true;
            try
            {
                monitor.Usb.Download(p);
                USBParameters read = UsbMonitor.Take(monitor.Completed);
                // The lower bound is one six-record reply and the upper bound is one reply short
                // of all 120. Any count in between shows the cancel took effect partway through.
                Assert.InRange(read.RecordDT.Rows.Count, 6, 114);
            }
            finally
            {
                monitor.CancelOnProgress = false;
            }
        }

        [Fact]
        public void SetParametersWritesThemAndReadsThemBack()
        {
            USBParameters p = monitor.Plug();
            p.IntervalValue = 120;
            p.TravelDesc = "冷链二号";
            p.UpperLimitTempValue[0] = 9.5f;
            // Mode 0 writes the edited fields. The device is then expected to notify success and
            // report itself loaded again.
            monitor.Usb.SetParameters(p, 0);

            Assert.Equal(Tuple.Create(false, T._("参数设置成功")), UsbMonitor.Take(monitor.Notified));
            USBParameters read = UsbMonitor.Take(monitor.Loaded).Item1;
            Assert.Equal(120, read.IntervalValue);
            Assert.Equal("冷链二号", read.TravelDesc);
            Assert.Equal(9.5f, read.UpperLimitTempValue[0]);
            JObject logger = monitor.Logger();
            Assert.Equal(120, (int)logger["IntervalValue"]);
            Assert.Equal("冷链二号", (string)logger["TravelDesc"]);
            Assert.Equal(9.5f, (float)logger["UpperLimitTempValue"][0]);
        }

        [Fact]
        public void QuickFormatClearsTheRecords()
        {
            USBParameters p = monitor.Plug();
            // Mode 1 formats the logger. The reload that follows must show zero records, and the
            // file's Readings array must be empty.
            monitor.Usb.SetParameters(p, 1);

            Assert.Equal(Tuple.Create(false, T._("快速格式化成功")), UsbMonitor.Take(monitor.Notified));
            Assert.Equal(0, UsbMonitor.Take(monitor.Loaded).Item1.RecordsNumberActual);
            Assert.Empty(monitor.Logger()["Readings"]);
        }

        [Fact]
        public void StopStopsARecordingLoggerAndReadsIt()
        {
            USBParameters p = monitor.Plug();
            monitor.Usb.SetStop(p);

            Assert.Equal(Tuple.Create(false, T._("设备停止成功")), UsbMonitor.Take(monitor.Notified));
            // The file's state changes to 8, and the logger is then downloaded with all 20
            // records.
            Assert.Equal(8, (int)monitor.Logger()["DeviceStateValue"]);
            USBParameters read = UsbMonitor.Take(monitor.Completed);
            Assert.Equal(20, read.RecordDT.Rows.Count);
            Assert.Equal(T._("软件停止"), read.StopModeActualDesc);
        }

        [Fact]
        public void StopFailsForALoggerNotRecording()
        {
            // State 1 makes the logger not recording, so the stop must fail and leave that state
            // unchanged in the file.
            USBParameters p = monitor.Plug(logger => logger["DeviceStateValue"] = 1);
            monitor.Usb.SetStop(p);

            Assert.Equal(Tuple.Create(true, T._("设备停止失败")), UsbMonitor.Take(monitor.Notified));
            Assert.Equal(1, (int)monitor.Logger()["DeviceStateValue"]);
        }

        [Fact]
        public void RemovingTheLoggerReportsItDisconnected()
        {
            // removed while the program takes in its arrival (MainForm's handler runs on CUSB's thread)
            monitor.UnplugOnLoaded = true;
            try
            {
                // Plug still returns, because the handler queues Loaded after deleting the file.
                monitor.Plug();
            }
            finally
            {
                monitor.UnplugOnLoaded = false;
            }
            Assert.Equal("USB:TH26030001", UsbMonitor.Take(monitor.Disconnected));
        }

        [Fact]
        public void MonitorGoesOnWhenAHandlerFails()
        {
            monitor.Plug();
            int calls = 0;
            // Throws only on its first call. The fixture's handler was attached earlier, so it has
            // already queued the DSN before this one throws.
            Action<string> fail = dsn => { if (calls++ == 0) throw new InvalidOperationException(); };
            monitor.Usb.EDeviceDisconnected += fail;
            File.Delete(monitor.LoggerFile);
            // The first report comes from the pass whose handler threw.
            UsbMonitor.Take(monitor.Disconnected);
            // the next pass reports the removal again, and a logger plugged in later is read
            UsbMonitor.Take(monitor.Disconnected);
            // Detached so later tests see only the fixture's handler.
            monitor.Usb.EDeviceDisconnected -= fail;
            monitor.Usb.Download(monitor.Plug());
            Assert.Equal(20, UsbMonitor.Take(monitor.Completed).RecordDT.Rows.Count);
        }

        [Fact]
        public void ShadowDataIsCountedOnce()
        {
            // Adds four shadow readings at 9, above every example reading, so the maximum shows
            // whether they were counted.
            USBParameters p = monitor.Plug(logger => logger["Shadow"] = UsbMonitor.Readings(4, 9f));
            Public.IsDownloadShadowData = true;
            try
            {
                for (int i = 0; i < 2; i++)
                {
                    monitor.Usb.Download(p);
                    USBParameters read = UsbMonitor.Take(monitor.Completed);
                    // 20 stored plus 4 shadow gives 24 on both downloads, never 28.
                    Assert.Equal(24, read.RecordsNumberActual);
                    Assert.Equal(24, read.RecordDT.Rows.Count);
                    // the statistics are recomputed with the shadow data
                    Assert.Equal(9f, read.MaxTemValue);
                }
            }
            finally
            {
                // The flag is global to the program, so it is restored even when an assertion
                // fails.
                Public.IsDownloadShadowData = false;
            }
            // a download retried on the same item
            var cmd = new UsbCommand(new DeviceID(USB.VendorId, ModelType.ET8TH));
            for (int i = 0; i < 2; i++)
            {
                // Reuses p, which already holds the shadow rows, to show that a repeated GetRecord
                // does not add them again.
                cmd.GetRecord(p, true);
                Wait(() => cmd.Flag);
            }
            Assert.Equal(24, p.RecordsNumberActual);
            Assert.Equal(24, cmd.TransmissionProgress["TotalNumber"]);
        }

        [Fact]
        public void FewerThanSixRecordsAreReadInOneReply()
        {
            // Three readings is fewer than one reply's six records. Emptying Marks keeps mark data
            // out of the count.
            monitor.Plug(logger => { logger["Readings"] = UsbMonitor.Readings(3); logger["Marks"] = new JArray(); });
            var cmd = new UsbCommand(new DeviceID(USB.VendorId, ModelType.ET8TH));
            // GetParameter fills RcItem, and Flag is polled until the command has finished.
            cmd.GetParameter();
            Wait(() => cmd.Flag);
            cmd.GetRecord(cmd.RcItem, false);
            Wait(() => cmd.Flag);

            Assert.Equal(3, cmd.RcItem.RecordDT.Rows.Count);
            Assert.Equal(3, cmd.TransmissionProgress["CurrentNumber"]);
        }

        [Fact]
        public void IncompatibleLoggerIsNotTaken()
        {
            // A protocol version one above DataFactory.ProtocolVersionMax must be refused.
            monitor.Write(logger => logger["ProtocolVersion"] = DataFactory.ProtocolVersionMax + 1);
            var cmd = new UsbCommand(new DeviceID(USB.VendorId, ModelType.ET8TH));
            cmd.GetParameter();
            Wait(() => !cmd.RcItem.IsCompatible);

            Assert.False(cmd.Flag);
            // No Loaded event arrives even after two seconds.
            Assert.False(monitor.Loaded.TryTake(out _, 2000));
            // connected is still false here, so Unplug only clears the file and the queues.
            monitor.Unplug();
        }

        [Fact]
        public void TimedStartInThePastIsRejected()
        {
            monitor.Plug();
            var cmd = new UsbCommand(new DeviceID(USB.VendorId, ModelType.ET8TH));
            cmd.GetParameter();
            Wait(() => cmd.Flag);
            USBParameters p = cmd.RcItem;
            p.StartModelValue = 2;
            p.StartTimeValue = DateTime.Now.AddHours(1);
            // With a start time in the future, GetListForSet returns 0 as its second item.
            Assert.Equal(0, DataFactory.GetListForSet(p).Item2);
            p.StartTimeValue = DateTime.Now.AddHours(-1);
            cmd.SetParameter(p);

            // With a start time an hour in the past, SetParameter reports 2, and after a short
            // pause the file still holds StartModelValue 0.
            Assert.Equal(2, cmd.setParResult);
            Thread.Sleep(200);
            Assert.Equal(0, (int)monitor.Logger()["StartModelValue"]);
        }

        [Fact]
        public void SetSendsAsManyPacketsAsUsbCommandCounts()
        {
            var p = new USBParameters { ProtocolVersion = 21 };
            // The packet count depends on ProtocolVersion and DeviceNameSetAvailable: 5 at version
            // 21, 6 at version 22, and 7 once the name is settable.
            Assert.Equal(5, DataFactory.GetListForSet(p).Item1.Count);
            p.ProtocolVersion = 22;
            Assert.Equal(6, DataFactory.GetListForSet(p).Item1.Count);
            p.DeviceNameSetAvailable = true;
            Assert.Equal(7, DataFactory.GetListForSet(p).Item1.Count);

            // a command holding another item (a blank one: five packets) sends the seven of this one
            USBParameters item = monitor.Plug();
            item.TravelDesc = "冷链二号";
            var cmd = new UsbCommand(new DeviceID(USB.VendorId, ModelType.ET8TH));
            // The packets are counted from the item passed in, not from the command's own RcItem.
            cmd.SetParameter(item);
            Wait(() => cmd.Flag);
            Thread.Sleep(200);
            Assert.Equal("冷链二号", (string)monitor.Logger()["TravelDesc"]);
        }

        [Fact]
        public void AlarmNeedsItsDelayInOneStretchOrInAll()
        {
            // Readings come one minute apart at 9, 4, 9, 4 against an upper limit of 8 and a delay
            // of 2. That gives two separate single readings above the limit, 120 seconds in total.
            var p = new USBParameters { IntervalValue = 60, AlarmModeTempValue = 1 };
            p.UpperLimitTempValue = new[] { 8f, Public.UnsedUpperSensor1(p), Public.UnsedUpperSensor1(p) };
            p.AlarmDelayUpperTempValue[0] = 2;
            float[] temps = { 9f, 4f, 9f, 4f };
            for (int i = 0; i < temps.Length; i++)
                p.RecordDT.Rows.Add(TestData.Start.AddMinutes(i), temps[i], 50f, false, false, "0");

            // In single mode each stretch is one reading, shorter than the delay, so two events
            // are counted but the status stays normal.
            p.AlarmTypeUpperTempDesc[0] = T._("单次");
            p.CalculateParameters();
            Assert.Equal(2, p.AlarmEventUpTemp[0]);
            Assert.Equal(Public.TimeToString(120, true), p.TotalTimeUpTempDesc[0]);
            Assert.Equal(T._("正常"), p.AlarmStatusUpTempDesc[0]);
            Assert.Equal(0, p.DeviceAlarmStatusValue);

            // In cumulative mode the second high reading, at minute 2, brings the total up to the
            // delay. That reading's time becomes the first trigger, and the device alarm status
            // becomes 1.
            p.AlarmTypeUpperTempDesc[0] = T._("累计");
            p.CalculateParameters();
            Assert.Equal(T._("报警"), p.AlarmStatusUpTempDesc[0]);
            Assert.Equal(TestData.Start.AddMinutes(2).ToString(Default.DateTimeFormat), p.FirstTiggeredTempDSC);
            Assert.Equal(1, p.DeviceAlarmStatusValue);
        }

        private static void Wait(Func<bool> done)
        {
            // Polls up to 100 times at 50 ms, about five seconds, then asserts once more so a
            // condition still unmet fails the test.
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(50);
            Assert.True(done());
        }
    }
}
