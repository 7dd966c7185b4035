/*
 * Drives a serial-port data logger from one background thread that polls every 2 s. Each pass
 * checks the connection, then carries out any queued requests in a fixed order: set parameters,
 * download, stop. The public request methods only store their argument and raise a flag, and the
 * worker consumes each flag once. Results go back through the events. Those events, other than
 * EDownloadProgress, are raised without a null check, so attach their handlers before calling Run.
 */
using System;
using System.Threading;
using LanroVel.Consts;
using LanroVel.Devices.COM;
using LanroVel.Models;

namespace LanroVel.Monitor
{
    public sealed class CCOM
    {
        /// <summary>
        /// Created on the first GetInstance call and kept for the life of the process.
        /// </summary>
        private static CCOM instance;
        /// <summary>
        /// Pause between worker passes, in milliseconds (2000 = 2 s).
        /// </summary>
        public const int MONITOR_SLEEP_TIME = 2000;

        /// <summary>
        /// One command object serves every connect, set, download and stop; its ComItem holds the
        /// parameters last read from the device.
        /// </summary>
        private COMCommand cmd;
        public event Action<string> EDeviceDisconnected;
        public event Action<COMParameters, string> EParametersLoaded;
        public event Action<int, int, string> EDownloadProgress;
        public event Action<bool, string> ENotify;
        public event Action<COMParameters> EDownloadComplete;
        /// <summary>
        /// Kept after a disconnect, so EDeviceDisconnected reports the key of the device that left.
        /// </summary>
        private string currDsn = "";
        /// <summary>
        /// The first argument of ENotify is true for an error, so SUCCESS is false.
        /// </summary>
        const bool SUCCESS = false, ERROR = true;

        /// <summary>
        /// Set once handshake and Connection succeed; it stops connect from reloading parameters
        /// every pass and lets the disconnect event fire only once.
        /// </summary>
        bool deviceConnected;
        /// <summary>
        /// Set by DownloadCancel but cleared at the start of every download pass, so a cancel made
        /// while no download is running has no effect.
        /// </summary>
        bool cancelDownload;
        bool canSetParameters;
        /// <summary>
        /// The queued set request's own item, so that a download or stop queued after it does
        /// not change what is written.
        /// </summary>
        COMParameters parametersToSet;
        COMParameters parameters;
        bool canSetStop;

        int setParMode;
        bool canDownload;

        private CCOM()
        {
            cmd = new COMCommand(new COMParameters());
        }

        public static CCOM GetInstance()
        {
            if (instance == null)
            {
                instance = new CCOM();
            }
            return instance;
        }

        /// <summary>
        /// env run
        /// </summary>
        public void Run()
        {
            // Each call starts another loop over the same shared state, so call this once.
            new Thread(new ThreadStart(doWork)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// thread work
        /// </summary>
        private void doWork()
        {
            // Requests queued in the same interval run in this order, and a running download holds
            // back a queued stop until it ends.
            while (true)
            {
                connect();
                setParameters();
                download();
                setStop();
                Thread.Sleep(MONITOR_SLEEP_TIME);
            }
        }

        private void connect()
        {
            // Polled on every pass, even while connected, so that an unplug is noticed; both
            // search directions and the handshake must succeed.
            bool read = cmd.SearchHardware(false);
            bool send = cmd.SearchHardware(true);
            bool hand = cmd.ShakeHands();

            // get connection
            if (read && send && hand)
            {
                if (deviceConnected)
                    return;
                // If Connection fails, deviceConnected stays false and the next pass tries again.
                if (!cmd.Connection())
                    return;

                deviceConnected = true;
                currDsn = getDsn(cmd);
                EParametersLoaded(cmd.ComItem, currDsn);
            }
            else // disconnect
            {
                // Only a change from connected to disconnected raises the event.
                if (deviceConnected)
                {
                    deviceConnected = false;
                    EDeviceDisconnected(currDsn);
                }
            }
        }

        /// <summary>
        /// Builds "COM:&lt;port&gt;:&lt;serial&gt;", e.g. port COM3 and serial 123 give
        /// "COM:COM3:123"; falls back to "COM" if building it throws.
        /// </summary>
        private string getDsn(COMCommand cmd)
        {
            try
            {
                return "COM:" + cmd.ComName + ":" + cmd.ComItem.SerialNum;
            }
            catch
            {
                return "COM";
            }
        }

        /// <summary>
        /// set attr
        /// </summary>
        private void setParameters()
        {
            if (!canSetParameters)
                return;
            // The flag is cleared before the work starts, so a failed request is not retried.
            canSetParameters = false;

            // Writes clock, description, serial and parameter block in that order, with 1 s pauses
            // between them; the first step that fails sends an error and skips the remaining
            // steps.
            if (!cmd.SetDeviceTime())
            {
                ENotify(ERROR, T._("设置时钟失败"));
                return;
            }
            Thread.Sleep(1000);

            if (!cmd.SetTravelDSC(parametersToSet.TravelDesc))
            {
                ENotify(ERROR, T._("设置用户信息失败"));
                return;
            }
            Thread.Sleep(1000);

            // An empty serial skips the write, so the device keeps its current serial.
            if (parametersToSet.SerialNum != "")
            {
                if (!cmd.SetSerialNumber(parametersToSet.SerialNum))
                {
                    ENotify(ERROR, T._("序列号格式错误"));
                    return;
                }
            }
            Thread.Sleep(1000);

            bool succeed = cmd.SetParameterCommand(parametersToSet);
            if (succeed)
            {
                // setParMode 0 is a normal parameter write; any other value is reported as a
                // quick format.
                if (setParMode == 0)
                    ENotify(SUCCESS, T._("参数设置成功"));
                else
                    ENotify(SUCCESS, T._("快速格式化成功"));
            }
            else
            {
                if (setParMode == 0)
                {
                    // In normal mode the command's own message is sent before the generic failure
                    // text.
                    ENotify(ERROR, cmd.Message);
                    ENotify(ERROR, T._("参数设置失败"));
                }
                else
                    ENotify(ERROR, T._("快速格式化失败"));
            }
            if (succeed)
            {
                // Re-reads the device, so listeners receive the values now stored on the device
                // rather than parametersToSet.
                cmd.Connection();
                EParametersLoaded(cmd.ComItem, currDsn);
            }
        }

        /// <summary>
        /// download
        /// </summary>
        private void download()
        {
            try
            {
                cancelDownload = false;
                if (!canDownload)
                    return;
                canDownload = false;

                cmd.Connection();
                cmd.getRecords();
                Thread.Sleep(100);
                // A record total of zero after 100 ms ends at once with EDownloadComplete and no
                // progress events.
                if (cmd.DataRecordsTotal ==0)
                {
                    EDownloadComplete(cmd.ComItem);
                    return;
                }

                int currentNumber = 0, totalNumber = 0;
                // Polls every 200 ms. The loop ends only when cmd.DownLoadFinishFlag is set, so a
                // cancel only passes the request to cmd and then waits for it to finish.
                while (true)
                {
                    currentNumber = cmd.CurrentNumber;
                    totalNumber = cmd.DataRecordsTotal;

                    if (EDownloadProgress != null)
                    {
                        EDownloadProgress(currentNumber, totalNumber, cmd.Message);
                    }
                    if (cmd.DownLoadFinishFlag)
                        break;
                    if (cancelDownload)
                    {
                        cancelDownload = false;
                        cmd.CancelDownload = true;
                    }

                    Thread.Sleep(200);
                }

                if (cmd.DownLoadSuccessFlag == false)
                {
                    ENotify(ERROR, T._("读取数据失败"));
                }
                Thread.Sleep(500);
                // Raised after both successful and failed transfers; only the exception path skips
                // it.
                EDownloadComplete(cmd.ComItem);
            }
            catch (Exception)
            {
                canDownload = false;

                ENotify(ERROR, T._("读取数据失败"));
            }
        }

        private void setStop()
        {
            if (!canSetStop)
                return;
            canSetStop = false;

            if (cmd.stopLogger())
            {
                ENotify(SUCCESS, T._("设备停止成功"));
                // After a successful stop the parameters are re-read so listeners see the device's
                // new state.
                cmd.Connection();
                EParametersLoaded(cmd.ComItem, currDsn);
            }
            else
            {
                ENotify(ERROR, T._("设备停止失败"));
            }
        }

        /// <summary>
        /// Queues a download; the worker starts it on its next pass.
        /// </summary>
        public void Download(COMParameters p)
        {
            parameters = p;
            canDownload = true;
        }

        public void DownloadCancel()
        {
            cancelDownload = true;
        }

        public void SetParameters(COMParameters p, int mode)
        {
            parametersToSet = p;
            canSetParameters = true;
            setParMode = mode;
        }

        public void SetStop(COMParameters p)
        {
            parameters = p;
            canSetStop = true;
        }
    }
}
