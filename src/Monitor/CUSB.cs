/*
 * Watches USB data loggers from one background thread. While nothing is connected, it tries each
 * supported device type in list order, and the first one that answers becomes currCmd. While
 * connected, each pass compares the device count. A drop reports a disconnect and returns to
 * scanning; an unchanged count lets queued set, download and stop requests run. Operations on
 * UsbCommand start a request and then poll its Flag (done) or Error within Stopwatch time limits.
 * Public methods only queue requests, and exceptions end the current step, not the thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using LanroVel.Consts;
using LanroVel.Devices.Usb;
using LanroVel.Models;
using LanroVel.Utils;

namespace LanroVel.Monitor
{
    public sealed class CUSB
    {
        private static CUSB instance;
        /// <summary>
        /// Poll interval in milliseconds (500 ms).
        /// </summary>
        public const int MONITOR_SLEEP_TIME = 500;
        /// <summary>
        /// Time limit in seconds for waiting on Flag or Error.
        /// </summary>
        private const int TIMEOUT_READ = 10;
        /// <summary>
        /// Pause in milliseconds after a successful write or stop, before the device is read again.
        /// </summary>
        public const int SET_PARAMETER_SLEEP_TIME = 3000;
        private static readonly object lockObject = new object();

        /// <summary>
        /// One command per USB.SupportDevice entry, in that order; this order decides which device
        /// wins if several answer.
        /// </summary>
        private List<UsbCommand> cmds;
        /// <summary>
        /// Null means the worker is scanning; otherwise it is the command for the connected device.
        /// </summary>
        public UsbCommand currCmd;
        private string currDsn;

        public event Action<string> EDeviceDisconnected;
        public event Action<USBParameters, string> EParametersLoaded;
        public event Action<int, int, string> EDownloadProgress;
        public event Action<USBParameters> EDownloadComplete;
        public event Action<bool, string> ENotify;

        private bool deviceConnected;
        private bool cancelDownload;

        private bool canSetParameters;
        /// <summary>
        /// The queued set request's own item, so that a download or stop queued after it does
        /// not change what is written.
        /// </summary>
        private USBParameters parametersToSet;
        private USBParameters parameters;
        private bool canDownload;
        private bool canSetStop;

        private const bool SUCCESS = false, ERROR = true;
        private int setParMode;

        /// <summary>
        /// Device count taken at connect time and updated on every rise; doWork compares each new
        /// count with it.
        /// </summary>
        private int lastConnections;
        /// <summary>
        /// Shared by setParameters, download and setStop, each of which restarts it before waiting;
        /// only the worker thread uses it.
        /// </summary>
        Stopwatch stopwatch = Stopwatch.StartNew();

        private CUSB()
        {
            initCmds();
        }

        /// <summary>
        /// init cmds
        /// </summary>
        private void initCmds()
        {
            // Puts the monitor back into scanning with no device connected.
            currCmd = null;
            deviceConnected = false;
            cmds = new List<UsbCommand>();
            foreach (DeviceID id in USB.SupportDevice)
            {
                UsbCommand cmd = new UsbCommand(id);
                cmds.Add(cmd);
            }
        }

        /// <summary>
        /// single instance
        /// </summary>
        public static CUSB GetInstance()
        {
            if (instance == null)
            {
                instance = new CUSB();
            }
            return instance;
        }

        /// <summary>
        /// env run
        /// </summary>
        public void Run()
        {
            new Thread(new ThreadStart(doWork)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// thread work
        /// </summary>
        private void doWork()
        {
            // An exception in a pass is logged and the loop goes on after MONITOR_SLEEP_TIME.
            while (true)
            {
                try
                {
                    // Scans in list order and stops at the first command that sets currCmd; if
                    // none does, the worker sleeps and scans again.
                    if (currCmd == null)
                    {
                        foreach (UsbCommand cmd in cmds)
                        {
                            connect(cmd);
                            if (currCmd != null)
                                break;
                        }
                        if (currCmd == null)
                        {
                            Thread.Sleep(MONITOR_SLEEP_TIME);
                            continue;
                        }
                    }

                    currCmd.MonitorInsertOrOut();
                    int connections = currCmd.GetDeviceCount();

                    // A change in device count means a plug or unplug. A rise (from 0, or another
                    // logger plugged in) is only recorded. A drop reports a disconnect and goes
                    // back to scanning.
                    if (currCmd != null && lastConnections != connections)
                    {
                        // E.g. last 2 and now 1 means disconnect; last 1 and now 2 only stores 2.
                        // Queued requests wait for a pass in which the count is unchanged.
                        if (connections < lastConnections)
                        {
                            deviceConnected = false;
                            EDeviceDisconnected(currDsn);
                            currCmd = null;
                        }
                        lastConnections = connections;
                    }
                    else
                    {
                        // Runs only when the device count is unchanged, in the order set,
                        // download, stop.
                        setParameters();
                        download(currCmd);
                        setStop();
                        Thread.Sleep(MONITOR_SLEEP_TIME);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(Actions.SYSTEM_EVENT, ex.ToString());
                    Thread.Sleep(MONITOR_SLEEP_TIME);
                }
            }//while
        }

        /// <summary>
        /// connect & init
        /// </summary>
        private void connect(UsbCommand cmd)
        {
            try
            {
                // The device is accepted only when Flag is set and Error is clear right after
                // GetParameter; otherwise the next command or the next pass tries again. A command
                // that throws is skipped, so scanning continues.
                if (cmd.GetConnection())
                {
                    if (!deviceConnected)
                    {
                        cmd.GetParameter();
                    }
                    
                    if (!cmd.Flag || cmd.Error || deviceConnected)
                        return;

                    currCmd = cmd;
                    deviceConnected = true;
                    currDsn = getDsn(cmd.RcItem);
                    // Baseline count used by doWork's plug and unplug check.
                    lastConnections = cmd.GetDeviceCount();
                    EParametersLoaded(cmd.RcItem, currDsn);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// get dsn
        /// </summary>
        private string getDsn(USBParameters p)
        {
            try
            {
                // Builds "USB:<serial>", e.g. serial 123 gives "USB:123"; falls back to "USB" if
                // building it throws.
                return "USB:" + p.SerialNum;
            }
            catch
            {
                return "USB";
            }
        }

        /// <summary>
        /// set attr
        /// </summary>
        private void setParameters()
        {
            try
            {
                if (!canSetParameters)
                    return;
                canSetParameters = false;

                // Starts the write, then waits up to 10 s, checking every 500 ms, for Flag or
                // Error. A timeout without Flag counts as a failure.
                currCmd.SetParameter(parametersToSet);

                // waitting setParameter succeed
                stopwatch.Restart();
                while (stopwatch.Elapsed < TimeSpan.FromSeconds(TIMEOUT_READ))
                {
                    if (currCmd.Error || currCmd.Flag)
                        break;
                    Thread.Sleep(MONITOR_SLEEP_TIME);
                }
                if (currCmd.Error || !currCmd.Flag)
                {
                    // Result code 2 adds a message about the start time before the generic failure
                    // text.
                    if (currCmd.setParResult == 2)
                    {
                        ENotify(ERROR, T._("启动时间错误，请进入配置页面修改定时启动时间"));
                    }
                    if(setParMode == 0)
                        ENotify(ERROR, T._("参数设置失败"));
                    else
                        ENotify(ERROR, T._("快速格式化失败"));

                    return;
                }

                // waitting getParameter succeed
                if (currCmd.Flag)
                {
                    // After a successful write it waits 3 s and re-reads for up to 10 s, checking
                    // every 100 ms. Success and EParametersLoaded follow whatever the re-read
                    // returns.
                    Thread.Sleep(SET_PARAMETER_SLEEP_TIME);
                    currCmd.GetParameter();
                    stopwatch.Restart();
                    while (stopwatch.Elapsed < TimeSpan.FromSeconds(TIMEOUT_READ))
                    {
                        if (currCmd.Error || currCmd.Flag)
                            break;
                        Thread.Sleep(100);
                    }
                    if (setParMode == 0)
                        ENotify(SUCCESS, T._("参数设置成功"));
                    else
                        ENotify(SUCCESS, T._("快速格式化成功"));

                    EParametersLoaded(currCmd.RcItem, currDsn);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// download
        /// </summary>
        private void download(UsbCommand cmd)
        {
            try
            {
                // Cleared on every pass, so a cancel made while no download is running has no
                // effect.
                cancelDownload = false;
                if (!canDownload)
                    return;
                canDownload = false;

                // Zeroes the counters so the first progress events do not show the previous
                // download's numbers.
                currCmd.TransmissionProgress["CurrentNumber"] = 0;
                currCmd.TransmissionProgress["TotalNumber"] = 0;
                // Refreshes RcItem for up to 3 s before GetRecord uses it.
                currCmd.GetParameter();

                stopwatch.Restart();
                while (stopwatch.Elapsed < TimeSpan.FromSeconds(3))
                {
                    if (currCmd.Error || currCmd.Flag)
                        break;
                    Thread.Sleep(100);
                }
               
                currCmd.cancelDownload = false;
                currCmd.GetRecord(currCmd.RcItem, Public.IsDownloadShadowData);

                int currentNumber = 0, totalNumber = 0;
                while (true)
                {
                    // cmd and currCmd are the same object here. A -1 result marks Error and closes
                    // the device, so the Error branch below ends the loop.
                    if(cmd.MonitorInsertOrOut() == -1)
                    {
                        currCmd.Error = true;
                        currCmd.CloseDevice();
                    }

                    currentNumber = currCmd.TransmissionProgress["CurrentNumber"];
                    totalNumber = currCmd.TransmissionProgress["TotalNumber"];

                    if (EDownloadProgress != null)
                    {                       
                        EDownloadProgress(currentNumber, totalNumber, currCmd.Message);
                    }
                    // Exit checks run in this order: finished, cancelled, error. An error whose
                    // message is "no record" ends the loop without a notification.
                    if (currCmd.Flag)
                    {
                        cancelDownload = false;
                        break;
                    }
                    if (cancelDownload)
                    {
                        currCmd.cancelDownload = true;
                        cancelDownload = false;
                        break;
                    }

                    if (currCmd.Error)
                    {
                        if (currCmd.Message != "no record")
                            ENotify(ERROR, T._("读取数据失败"));
                        break;
                    }
                   
                    Thread.Sleep(200);
                }

                Thread.Sleep(MONITOR_SLEEP_TIME);
                // Raised after every loop exit, including cancel and error; an exception skips it.
                EDownloadComplete(currCmd.RcItem);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Takes object so it matches thread-start and callback signatures; marks Error when
        /// GetConnection fails.
        /// </summary>
        private void MonitorUsbDevice(object cmd)
        {
            UsbCommand item = cmd as UsbCommand;
            if (!item.GetConnection())
            {
                item.Error = true;
            }
        }

        /// <summary>
        /// stop
        /// </summary>
        private void setStop()
        {
            try
            {
                if (!canSetStop)
                    return;

                currCmd.StopDeviceWork(parameters);

                // The flag is cleared only after StopDeviceWork returns, so if that call throws,
                // the stop is tried again on the next pass.
                canSetStop = false;
                // Waits up to TIMEOUT_READ (10 s) for Flag or Error, checking every 100 ms.
                stopwatch.Restart();
                do
                {
                    if (currCmd.Flag)
                    {
                        Thread.Sleep(SET_PARAMETER_SLEEP_TIME);
                        ENotify(SUCCESS, T._("设备停止成功"));
                        // Queues a download that runs on the next pass, because download already
                        // ran earlier in this pass.
                        Download(parameters);
                        return;
                    }
                    Thread.Sleep(100);
                } while (!currCmd.Error && stopwatch.Elapsed < TimeSpan.FromSeconds(TIMEOUT_READ));
                // Reached when Error is set or the 10 s limit passes without Flag.
                ENotify(ERROR, T._("设备停止失败"));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Queues a download; the worker picks it up on a pass with an unchanged device count.
        /// </summary>
        public void Download(USBParameters p)
        {
            parameters = p;
            canDownload = true;
        }

        public void DownloadCancel()
        {
            cancelDownload = true;
        }

        /// <summary>
        /// A mode of 0 gives parameter-set messages; any other value gives quick-format messages.
        /// </summary>
        public void SetParameters(USBParameters p, int mode)
        {
            parametersToSet = p;
            canSetParameters = true;
            setParMode = mode;
        }

        public void SetStop(USBParameters p)
        {
            parameters = p;
            canSetStop = true;
        }
    }
}
