/*
 * Drives the CCOM singleton against a logger process started from the stubs folder and asserts on
 * the events it raises. The CCOM instance and its event queues are static and wired once, because
 * xUnit builds a new class instance for each test. Each constructor empties the queues, copies a
 * fresh logger file to the temp folder, starts the process, and waits for the process's ready line
 * and then the first parameters event. Tests change the received parameters, call a CCOM method
 * and Take the events it raises. Dispose kills the process and waits for the disconnect.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Monitor;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LanroVel.Tests
{
    /// <summary>
    /// A serial logger through CCOM as MainForm joins it: the stand-in serial logger
    /// (stubs/serial-logger.py with stubs/serial-logger.json, a humidity model holding 15
    /// readings) is started before each test and stopped after it.
    /// </summary>
    public class ComTests : IDisposable
    {
        static readonly BlockingCollection<Tuple<COMParameters, string>> loaded = new BlockingCollection<Tuple<COMParameters, string>>();
        static readonly BlockingCollection<string> disconnected = new BlockingCollection<string>();
        static readonly BlockingCollection<Tuple<bool, string>> notified = new BlockingCollection<Tuple<bool, string>>();
        static readonly BlockingCollection<COMParameters> completed = new BlockingCollection<COMParameters>();
        static readonly BlockingCollection<int> progress = new BlockingCollection<int>();
        static CCOM ccom;

        readonly string file = Path.Combine(Path.GetTempPath(), "lanrovel-serial-logger.json");
        readonly Process logger;
        readonly COMParameters parameters;
        readonly string dsn;

        public ComTests()
        {
            // Handlers are attached only on the first construction. Attaching them per instance
            // would add one more copy of every event for each test already run.
            if (ccom == null)
            {
                ccom = CCOM.GetInstance();
                ccom.EParametersLoaded += (p, dsn) => loaded.Add(Tuple.Create(p, dsn));
                ccom.EDeviceDisconnected += dsn => disconnected.Add(dsn);
                ccom.ENotify += (error, text) => notified.Add(Tuple.Create(error, text));
                ccom.EDownloadComplete += p => completed.Add(p);
                ccom.EDownloadProgress += (current, total, text) => progress.Add(current);
                ccom.Run();
            }
            // TryTake without a timeout returns at once, so the loop ends when all five queues are
            // empty. Events a previous test left untaken, such as its progress events, are dropped
            // here so Take sees only this test's events.
            while (loaded.TryTake(out _) || disconnected.TryTake(out _) || notified.TryTake(out _) || completed.TryTake(out _) || progress.TryTake(out _))
            {
            }
            string stubs = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(stubs, "stubs")))
                stubs = Path.GetDirectoryName(stubs);
            stubs = Path.Combine(stubs, "stubs");
            // Overwriting the temp copy each time means that changes a previous test made through
            // the logger, such as a new interval or a stop, never carry over.
            File.Copy(Path.Combine(stubs, "serial-logger.json"), file, true);
            logger = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(stubs, "serial-logger.py") + "\" \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // Blocks until the process prints its first line. If the process exits first,
                // ReadLine returns null and the assertion fails.
                Assert.Equal("ready", logger.StandardOutput.ReadLine());
                var first = Take(loaded);
                parameters = first.Item1;
                dsn = first.Item2;
            }
            catch (Exception)
            {
                // The constructor is failing, so there is no instance for Dispose to run on. The
                // process is killed here so it does not outlive the test.
                logger.Kill();
                throw;
            }
        }

        public void Dispose()
        {
            // UnpluggingRaisesDisconnected has already killed the process. Stopping it again would
            // wait for a second disconnect that never comes and fail after 10 s.
            if (!logger.HasExited)
            {
                StopLogger();
            }
        }

        string StopLogger()
        {
            logger.Kill();
            logger.WaitForExit();
            return Take(disconnected);
        }

        static T Take<T>(BlockingCollection<T> events, int seconds = 10)
        {
            // TryTake waits at most seconds × 1000 ms, 10 s by default. On timeout the assertion
            // fails with this message instead of hanging.
            Assert.True(events.TryTake(out T item, seconds * 1000), "no event from CCOM in " + seconds + " s");
            return item;
        }

        JObject LoggerFile()
        {
            return JObject.Parse(File.ReadAllText(file));
        }

        [Fact]
        public void ConnectReadsTheLoggersParameters()
        {
            Assert.Equal("RC4HC", parameters.ModelDesc);
            Assert.Equal("COM:/dev/ttyUSB0:A000000015", dsn);
            Assert.Equal(15, parameters.RecordsNumberActual);
            Assert.True(parameters.Sensor2AlarmAviable);
            Assert.Equal(60, parameters.IntervalValue);
            Assert.Equal("cold chain", parameters.TravelDesc);
            Assert.Equal(8f, parameters.UpperLimitTempValue[0]);
            Assert.Equal(20f, parameters.LowerLimitHumiValue[0]);
            // Fifteen readings 60 seconds apart put the last one 14 × 60 s after the first.
            Assert.Equal("2026-03-01 08:14:00", parameters.LastRecordTIimeDSC);
        }

        [Fact]
        public void DownloadReadsTheReadingsWithProgress()
        {
            ccom.Download(parameters);
            COMParameters p = Take(completed);
            Assert.True(progress.Count > 0);
            Assert.Equal(15, p.RecordDT.Rows.Count);
            Assert.Equal(new DateTime(2026, 3, 1, 8, 14, 0), p.RecordDT.Rows[14]["Time"]);
            Assert.Equal(64f, p.RecordDT.Rows[14]["Value2"]);
            Assert.Equal(9.5f, p.MaxTemValue);
            // The maximum of 9.5 lies above the upper limit of 8 read at connect, so the first
            // sensor's upper alarm is set.
            Assert.Equal("报警", p.AlarmStatusUpTempDesc[0]);
            // The first reading over the limit is the fourth one, index 3, three minutes after the
            // first reading.
            Assert.Equal("2026-03-01 08:03:00", p.FirstTiggeredTempDSC);
        }

        [Fact]
        public void SetParametersWritesAndReadsBack()
        {
            parameters.TravelDesc = "pharmacy 2";
            parameters.SerialNum = "B000000002";
            parameters.IntervalValue = 300;
            parameters.UpperLimitTempValue[0] = 25f;
            parameters.StroageModelDesc = "循环存储";
            // All five changes go in one SetParameters call. The success notice comes first, then
            // CCOM reads the block back and raises the parameters event.
            ccom.SetParameters(parameters, 0);
            Assert.Equal(Tuple.Create(false, "参数设置成功"), Take(notified));
            COMParameters p = Take(loaded).Item1;
            Assert.Equal("pharmacy 2", p.TravelDesc);
            Assert.Equal("B000000002", p.SerialNum);
            Assert.Equal(300, p.IntervalValue);
            Assert.Equal(25f, p.UpperLimitTempValue[0]);
            Assert.Equal("循环存储", p.StroageModelDesc);
            Assert.Equal(0, p.RecordsNumberActual);
            DateTime clock = DateTime.Parse((string)LoggerFile()["clock"]);
            // The logger's clock was set within the last minute, so setting parameters also sends
            // the computer's current time.
            Assert.InRange(clock, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void EightCharacterPasswordIsKeptWhole()
        {
            parameters.PasswordAllowValue = 1;
            parameters.Password = "abc12345";
            ccom.SetParameters(parameters, 0);
            Assert.Equal(Tuple.Create(false, "参数设置成功"), Take(notified));
            Assert.Equal("abc12345", Take(loaded).Item1.Password);
        }

        [Fact]
        public void TimedStartReadsBackAndNoDelayIsOffered()
        {
            var form = new Forms.Setting.COM.Rc4HC(parameters);
            Assert.Empty(form.Controls.Find("txtDelay", true));
            Assert.Empty(form.Controls.Find("txtDelayUpperTemp0", true));
            DateTime start = DateTime.Today.AddDays(1).AddHours(9);
            parameters.StartModelValue = 2;
            parameters.StartTimeValue = start;
            ccom.SetParameters(parameters, 0);
            Assert.Equal(Tuple.Create(false, "参数设置成功"), Take(notified));
            COMParameters p = Take(loaded).Item1;
            Assert.Equal("定时启动", p.StartModelDesc);
            Assert.Equal(start.ToString(Default.DateTimeFormat), p.LoggerStartTimeDSC);
            Assert.Equal(start, new Forms.Setting.COM.Rc4HC(p).Controls.Find("dtpStartTime", true).OfType<DateTimePicker>().Single().Value);
        }

        [Fact]
        public void SummaryShowsTheAlarmOfAReadingBeyondTheLimitWithoutCounts()
        {
            ccom.Download(parameters);
            var form = new Forms.Summary.COM.Rc4HC(Take(completed));
            Assert.Equal("报警", form.Controls.Find("lblUpperLimitTemp0Status", true).Single().Text);
        }

        [Fact]
        public void MalformedSerialNumberIsRefused()
        {
            parameters.SerialNum = "B-2";
            ccom.SetParameters(parameters, 0);
            Assert.Equal(Tuple.Create(true, "序列号格式错误"), Take(notified));
            // The serial stored by the logger is unchanged, so the malformed value was refused
            // before anything was written.
            Assert.Equal("A000000015", (string)LoggerFile()["serial"]);
        }

        [Fact]
        public void SetStopStopsTheLogger()
        {
            ccom.SetStop(parameters);
            Assert.Equal(Tuple.Create(false, "设备停止成功"), Take(notified));
            Assert.Equal("已停止", Take(loaded).Item1.StopModeActualDesc);
            Assert.Equal("stopped", (string)LoggerFile()["state"]);
        }

        [Fact]
        public void UnpluggingRaisesDisconnected()
        {
            Assert.Equal("COM:/dev/ttyUSB0:A000000015", StopLogger());
        }
    }
}
