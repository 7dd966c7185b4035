/*
 * Drives a logger on a HID connection through request/reply exchanges: reading its configuration,
 * downloading its records and writing new settings. Each public command resets the counters
 * through Initval, sets CmdType and sends a first frame. Device_DataReceived then takes each reply
 * frame, branches on CmdType, and either sends the next request or ends by parsing the gathered
 * packets into RcItem. The exchange finishes on the event callback, so callers learn the outcome
 * by polling Flag, Error, Message and TransmissionProgress. Record downloads ask for Packet_Len
 * records per frame, and uploadPacketNumber adds correction ("shadow") records to the total when
 * asked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using LanroVel.Consts; 
using LanroVel.Models;
using System.Linq;
using NLog;

namespace LanroVel.Devices.Usb
{
    /// <summary>
    /// Each instance holds the state of one exchange at a time, and every command resets it through
    /// Initval, so starting a second command before the first finishes mixes their replies.
    /// </summary>
    public class UsbCommand
    {
        /// <summary>
        /// Replaced by the table built when a download completes, and the same table is assigned to
        /// RcItem.RecordDT.
        /// </summary>
        private DataTable dt = Public.CreateTable();  //实时温度曲线
        public USBParameters RcItem;
        public hid DeviceHID;
        /// <summary>
        /// Records asked for per request frame; the packet count times this value gives both the
        /// next record offset and the progress count.
        /// </summary>
        private const int Packet_Len = 6;  //一次读数据的包个数
        private const int Set_Parameter = 5; //一次设置的包个数

        /// <summary>
        /// Chooses which branch of Device_DataReceived handles the next reply; after the last set
        /// packet it becomes Format, which the handler's default branch ignores.
        /// </summary>
        public RcCommandType CmdType = RcCommandType.GetParam;
        private List<byte[]> _paramlist;   //读参数时接受到的数据包集合
        private List<byte[]> _datalist;    //读数据时接受到的数据集合
        private List<byte[]> _setParamsList;  //设置参数时的数据包集合

        private bool _readParamResult;      //读参数时命令执行时正常结束
        private bool IsUpLoadShadow;        //该次命令操作是否上传补偿数据
        /// <summary>
        /// Compared by reference in uploadPacketNumber to tell whether this item's
        /// RecordsNumberActual already includes its ShadowNumber.
        /// </summary>
        private USBParameters _shadowCountedItem;  //补偿数据已计入数据量的参数
        private int _upPacketCount = 0;    //读数据时记录已发的包
        /// <summary>
        /// Set by uploadPacketNumber; for 12 records these become 2 packets with a last packet of
        /// 6.
        /// </summary>
        private int _dataPacketSum = 0;    //该数据共有的包数
        private int _packetLenLast = 0;   //最后一包是几个

        private int _setParNow = 0;      //设置参数已下达的包数量
        /// <summary>
        /// Read on each record reply; when true the handler stops asking and finishes with what it
        /// has. Initval does not clear it, so it stays set until the caller resets it.
        /// </summary>
        public bool cancelDownload = false; //取消数据下载

        public string Message { get; set; }
        public bool Flag { get; set; } = false;
        public bool Error { get; set; } = false;
        public int setParResult { get; set; }
        /// <summary>
        /// GetRecord replaces this dictionary, setting TotalNumber to the record count, which
        /// includes correction records when they are uploaded; the handler updates CurrentNumber in
        /// records, not packets.
        /// </summary>
        public Dictionary<string, int> TransmissionProgress { get; set; } //下载进度
        /// <summary>
        /// Recomputed from RcItem by Initval: 5, or 6 when ProtocolVersion is 22 or more, or 7
        /// whenever the device name can be set.
        /// </summary>
        private Int32 _setParCount = Set_Parameter;   //设置参数的包数量
        public UsbCommand()
        {
            Init();
        }
        /// <summary>
        /// Only this form creates DeviceHID, so only here does Init subscribe the reply handler;
        /// the parameterless form leaves DeviceHID null.
        /// </summary>
        public UsbCommand(DeviceID device)
        {
            DeviceHID = new hid(device);
            Init();
        }
        /// <summary>
        /// Builds a fresh RcItem so Initval, which reads RcItem, has an item before the first
        /// command.
        /// </summary>
        private void Init()
        {
            //初始化 hid engine (the parameterless form has no device to listen to)
            if (DeviceHID != null)
                DeviceHID.DataReceived += Device_DataReceived;

            //初始化数据
            RcItem = new USBParameters();
            CmdType = RcCommandType.GetParam;
            Flag = false;
            Error = false;
            _paramlist = new List<byte[]>();
            _datalist = new List<byte[]>();
            _setParamsList = new List<byte[]>();
            TransmissionProgress = new Dictionary<string, int>() { { "CurrentNumber", 0 }, { "TotalNumber", 100 } };

        }

        #region 连接设备
        /// <summary>
        /// Sets Error so a caller polling Error stops waiting for the exchange.
        /// </summary>
        private void Device_OnDisConnected()
        {
            Message = "disconnected";
            Error = true;
        }

        private void Device_OnConnected()
        {
            Message = "connected";
        }
        #endregion

        #region 回调函数
        /// <summary>
        /// Records asked for per frame; Initval sets it back to Packet_Len before each command.
        /// </summary>
        int _packetLen = Packet_Len;
        /// <summary>
        /// Any exception in this handler sets Error, with the exception's text as Message.
        /// </summary>
        private void Device_DataReceived(object sender, EventArgs e)
        {
            // Replies are dropped while the device is closed or when the frame length differs from
            // DataFactory.FrameLength, so such frames never count toward a packet total.
            try
            {
                if (!hid.deviceOpened)
                {
                    return;
                }
                var reply = (report)e;
                if (reply.reportBuff.Length != DataFactory.FrameLength)
                {
                    return;
                }
                //向设备发送获取参数、回复，设备清除所有记录等  ...  的返回帧，只是一个标准的HID 64byte数据帧
                switch (CmdType)
                {
                    // Packets pile up until exactly readCFGPacketNumber have arrived and only then
                    // are parsed; an incompatible result leaves Flag false and Error unset, so a
                    // caller sees neither success nor failure.
                    case RcCommandType.GetParam:  //获取设备参数
                        Message = "reading parameters...";
                        _paramlist.Add(reply.reportBuff);   //获取设备参数时接受到的数据包
                        _readParamResult = true;
                        if (_paramlist.Count == DataFactory.readCFGPacketNumber)
                        {
                            //解析设备参数
                            RcItem = DataFactory.ParseParameter(_paramlist);
                            if (RcItem.IsCompatible == false)
                            {
                                Flag = false;
                                break;
                            }
                            Message = "read parameter succeed";
                            Flag = true;
                        }
                        break;
                    // Each reply counts as one packet and triggers the request for the next, so
                    // only one request is outstanding at a time.
                    case RcCommandType.GetRecord:
                        Message = "reading record...";
                        _datalist.Add(reply.reportBuff);
                        _upPacketCount++;
                        if (_upPacketCount < _dataPacketSum && cancelDownload == false)//记录未读完
                        {
                            // Integer division: after 50 of 168 packets this shows 29%.
                            Message = "sending record(" + _upPacketCount.ToString() + "/" + _dataPacketSum.ToString() + ") (" + (_upPacketCount * 100 / _dataPacketSum).ToString() + "%) ";
                            if (!TransmissionProgress.ContainsKey("CurrentNumber"))
                            {
                                TransmissionProgress.Add("CurrentNumber", _upPacketCount * Packet_Len);
                            }
                            else
                            {
                                TransmissionProgress["CurrentNumber"] = _upPacketCount * Packet_Len;
                            }
                            // The offset is counted in records: after the third reply the next
                            // request starts at record 18.
                            byte[] data = DataFactory.GetListForRecord(_upPacketCount * Packet_Len, _packetLen);
                            SendCommand(data);
                        }
                        else //读完了
                        {
                            // Final count is full packets plus the short last one: 1003
                            // records give 168 packets, so 167 * 6 + 1 = 1003. A cancelled
                            // download counts the full packets it received.
                            int received = _upPacketCount < _dataPacketSum ? _upPacketCount * Packet_Len : (_upPacketCount - 1) * Packet_Len + _packetLenLast;
                            if (!TransmissionProgress.ContainsKey("CurrentNumber"))
                            {
                                TransmissionProgress.Add("CurrentNumber", received);
                            }
                            else
                            {
                                TransmissionProgress["CurrentNumber"] = received;
                            }
                            // The record count passed here includes ShadowNumber when correction
                            // data was uploaded, since uploadPacketNumber added it.
                            dt = DataFactory.ListToDataTable(_datalist, RcItem.RecordsNumberActual,RcItem);
                            RcItem.RecordDT = dt;
                            Message = "data all received!";  //数据已读取完毕！
                            //射频786的产品，老版本上传湿度修正value.

                            if (IsUpLoadShadow || RcItem.FirmwareVersionValue < 13 && RcItem.ModelValue == ModelType.ET8BLE) //上传补偿数据时
                            {
                                // Because && binds tighter than ||, this branch runs for any
                                // correction upload, or for ET8BLE firmware below 13; otherwise
                                // the first and last times come from the table rows.
                                RcItem.CalculateParameters();  //重新计算最大值最小值
                            }
                            else if (RcItem.RecordsNumberActual > 0 && RcItem.DeviceStateValue >= 7)
                            {
                                // With no rows, Rows[0] throws and the outer catch sets Error, so
                                // Flag stays false.
                                RcItem.RecordCount = RcItem.RecordDT.Rows.Count;  //记录条数 设置为有效数
                                RcItem.FirstRecordTimeValue = (DateTime)RcItem.RecordDT.Rows[0]["Time"];  //第一条数据的有效时间
                                RcItem.LastRecordTimeValue = (DateTime)RcItem.RecordDT.Rows[RcItem.RecordDT.Rows.Count - 1]["Time"]; //最后一条数据的有效时间
                            }

                            // Failures here are ignored, leaving the elapsed and reasonable-time
                            // fields as they were, and the download still completes.
                            try
                            {
                                double timePassed = (RcItem.LastRecordTimeValue - RcItem.FirstRecordTimeValue).TotalSeconds;  //实际经过时间
                                RcItem.ElapsedTimeDesc = Public.TimeToString(Convert.ToInt64(timePassed), false);
                                if (RcItem.ModelValue == ModelType.GSP08A && RcItem.FirmwareVersionValue <= 13)
                                {
                                    DataFactory.ReasonableTimeValueParse(RcItem, out int reasonableTimeTemp, out int reasonableTimeHumi);
                                    // A negative result means the value was not found, so the
                                    // existing one on RcItem is kept.
                                    if (reasonableTimeTemp >= 0)
                                    {
                                        RcItem.ReasonableTimeTempValue = reasonableTimeTemp;
                                    }
                                    if (reasonableTimeHumi >= 0)
                                    {
                                        RcItem.ReasonableTimeHumiValue = reasonableTimeHumi;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            } //可能实际不存在数据

                            RcItem.MarkRecord.Clear();
                            // GetMarkString reads the first table row whenever marks exist, so an
                            // empty table with marks throws and ends in Error instead of Flag.
                            RcItem.MarkRecord = GetMarkString(RcItem);
                            Flag = true;
                        }
                        break;
                    default:
                        // Each reply acknowledges one set packet; the next is sent until
                        // _setParCount have gone out, then the format command is sent and success
                        // reported without waiting for its reply.
                        if (CmdType == RcCommandType.SetParam)
                        {
                            Message = "setting parameters...";
                            _setParNow++;
                            if (_setParNow < _setParCount)
                            {
                                // With 5 packets, replies one to four send packets at indexes 1 to
                                // 4 and the fifth reply sends the format command; a list shorter
                                // than _setParCount throws here and ends in Error.
                                SendCommand(_setParamsList[_setParNow]);
                            }
                            else
                            {
                                // Switched before sending so the format command's reply falls into
                                // the default branch and is ignored.
                                CmdType = RcCommandType.Format;
                                SendCommand(DataFactory.FormatCommand());
                                Message = "setting succeed";
                                Flag = true;
                            }
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                Error = true;
            }

        }
        #endregion

        #region public
        /// <summary>
        /// 验证USB设备是否插入/拔出
        /// </summary>
        /// <returns></returns>
        public bool GetConnection()
        {
            // Results 0 and 1 both count as connected; the command methods only reject results
            // above 1.
            int result = this.DeviceHID.CheckDevicePresent();
            if (result == 0)
            {
                Message = "is connected";
                return true;
            }
            else if (result == 1)
            {
                Message = "connect succeed";
                return true;
            }
            else
            {
                Message = "connect faild";
                return false;
            }
        }
        /// <summary>
        /// 读参数
        /// </summary>
        public void GetParameter()
        {
            // Initval runs against the current RcItem, either the last one parsed or the fresh one
            // from Init.
            Initval();
            CmdType = RcCommandType.GetParam;
            this._readParamResult = false;

            if (DeviceHID.CheckDevicePresent() > 1)
            {
                Message = "disconnect";
                Error = true;
                return;
            }
            // Requests go out with 80 ms pauses, and replies are parsed on the callback, so this
            // returns before parsing is done; callers poll Flag or Error.
            foreach (byte[] cmd in DataFactory.GetListForParameter())
            {
                SendCommand(cmd);
                System.Threading.Thread.Sleep(80);
            }
        }
        /// <summary>
        /// 读数据
        /// </summary>
        /// <param name="item"></param>
        /// <param name="isShadow">uploadshadow</param>
        public void GetRecord(USBParameters item, bool isShadow)
        {
            // Runs before the new item is taken, so the packet counters are reset against the
            // previous RcItem.
            Initval();
            CmdType = RcCommandType.GetRecord;
            this.IsUpLoadShadow = isShadow;
            this.RcItem = item;
            if (this.RcItem == null)
            {
                Message = "no parameter";
                Error = true;
                return;
            }
            if (DeviceHID.CheckDevicePresent() > 1)
            {
                Message = "disconnect";
                Error = true;
                return;
            }
            if (this.RcItem.RecordsNumberActual > 0)
            {
                //获取数据
                byte[] _data = DataFactory.GetListForRecord(0, _packetLen);
                if (RcItem.RecordsNumberActual > 0)
                {
                    // May add ShadowNumber into item.RecordsNumberActual, which is why TotalNumber
                    // below includes correction records.
                    uploadPacketNumber(IsUpLoadShadow);
                }

                //重置下载进度
                TransmissionProgress = new Dictionary<string, int>() { { "CurrentNumber", 0 }, { "TotalNumber", RcItem.RecordsNumberActual } };
                // Sent last, after the counters and progress are set, so the first reply finds
                // them ready.
                SendCommand(_data);
            }
            else
            {
                Message = "no record";
                Error = true;
            }
        }
        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="item"></param>
        public void SetParameter(USBParameters item)
        {
            // An absent device returns here without setting Message or Error.
            int result = this.DeviceHID.CheckDevicePresent();
            if (result != 0 && result != 1) return;
            // The item is taken before Initval, which counts the set packets from it.
            this.RcItem = item;
            Initval();
            CmdType = RcCommandType.SetParam;
            // Item1 holds the packets and Item2 a status; sending starts only when the status is 0
            // and the list exists, otherwise nothing is sent and Flag stays false.
            _setParamsList = DataFactory.GetListForSet(RcItem).Item1;
            setParResult = DataFactory.GetListForSet(RcItem).Item2;
            if (DeviceHID.CheckDevicePresent() > 1)
            {
                Message = "disconnect";
                Error = true;
                return;
            }
            if (setParResult == 0 && _setParamsList != null)
            {
                // _setParNow is 0 after Initval, so this sends the first packet; the handler sends
                // the rest.
                SendCommand(_setParamsList[_setParNow]);
            }
        }
        /// <summary>
        /// 停止设备
        /// </summary>
        /// <param name="item"></param>
        public void StopDeviceWork(USBParameters item)
        {
            // Only a DeviceStateValue of 7 allows a stop; Flag is set as soon as the command is
            // sent, not on a reply.
            Flag = false;
            if (item.DeviceStateValue == 7)
            {
                //检查设备是否断开
                if (DeviceHID.CheckDevicePresent() > 1)
                {
                    Message = "disconnect";
                    Error = true;
                    return;
                }
                SendCommand(DataFactory.StopCommand());
                Flag = true;
            }
            else
            {
                Error = true;
                Message = "disable Stop";
            }
        }
        #endregion

        #region private
        /// <summary>
        /// 发送命令数据
        /// </summary>
        /// <param name="b"></param>
        private void SendCommand(byte[] b)
        {
            // Every command goes out as report id 0 with the given bytes.
            var report = new report(0, b);
            DeviceHID.Write(report,T._("读取数据"));
        }
        /// <summary>
        /// 初始化参数
        /// </summary>
        private void Initval()
        {
            // Initval reads RcItem, so RcItem must be non-null before any command runs; GetRecord
            // calls it before it replaces RcItem with its argument, SetParameter after.
            _upPacketCount = 0;  //已发送包数量清0
            // Resetting these keeps counts from an earlier command out of the next packet totals
            // and offsets.
            _packetLen = Packet_Len;  //一次发送几个包  一包一数据
            _dataPacketSum = 0;  //数据包发送总次数清0
            _packetLenLast = 0;   //最后一包是几个
            // A device whose name can be set ends at 7 below whatever this protocol check chose.
            if(RcItem.ProtocolVersion >=22)
            {
                _setParCount = 6;  //usb协议版本为22及以上时下发6个命令
            }
            else
            {
                _setParCount = Set_Parameter;   //设置参数需要的包数
            }
           
            if(RcItem.DeviceNameSetAvailable)  //如果能设置设备名则下发7个命令
            {
                _setParCount = 7;
            }
            if (RcItem.DeviceNameSetAvailable)  //如果能设置设备名则下发7个命令
            {
                _setParCount = 7;
            }
            RcItem.isJalnoDorProduct();
            _setParNow = 0;      //设置命令
            Flag = false;  //ok  timeover
            Error = false;  //disconnect

            // Cleared so packets from an earlier command are not parsed with the new ones.
            _paramlist.Clear();
            _datalist.Clear();
            if (_setParamsList != null)
            {
                _setParamsList.Clear();
            }
        }

        /// <summary>
        /// 计算数据一共有多少个包
        /// </summary>
        /// <param name="uploadShadow"></param>
        private void uploadPacketNumber(bool uploadShadow)
        {
            // Without correction data, 30 records give 5 packets with a last packet of 6, and 1003
            // give 168 with a last packet of 1.
            if (false == uploadShadow)
            {
                if (RcItem.RecordsNumberActual % Packet_Len == 0)
                {
                    _dataPacketSum = RcItem.RecordsNumberActual / Packet_Len;
                    _packetLenLast = Packet_Len;
                }
                else
                {
                    _dataPacketSum = RcItem.RecordsNumberActual / Packet_Len + 1;
                    _packetLenLast = RcItem.RecordsNumberActual % Packet_Len;
                }
            }
            else     //当上传补偿数据时
            {
                // RecordsNumberActual is changed in place on the caller's item, so an item whose
                // correction data an earlier call counted (a retried download) is first taken
                // back to the logger's own count.
                if (RcItem == _shadowCountedItem)
                {
                    RcItem.RecordsNumberActual = RcItem.RecordsNumberActual - RcItem.ShadowNumber;
                }
                // Example: 100 records plus ShadowNumber 8 give 108, so 18 packets with a last of
                // 6, and RecordsNumberActual becomes 108; a retry first takes it back to 100, so
                // the total stays 108.
                if ((RcItem.RecordsNumberActual + RcItem.ShadowNumber) % Packet_Len == 0)
                {
                    _dataPacketSum = (RcItem.RecordsNumberActual + RcItem.ShadowNumber) / Packet_Len;
                    _packetLenLast = Packet_Len;  //最后一包为6
                }
                else
                {
                    _dataPacketSum = (RcItem.RecordsNumberActual + RcItem.ShadowNumber) / Packet_Len + 1;
                    _packetLenLast = (RcItem.RecordsNumberActual + RcItem.ShadowNumber) % Packet_Len;
                }
                RcItem.RecordsNumberActual = RcItem.RecordsNumberActual + RcItem.ShadowNumber;  //将补偿数据计入数据量
                // Remembered so a later call with the same object does not add ShadowNumber a
                // second time.
                _shadowCountedItem = RcItem;
            }
        }
        public int MonitorInsertOrOut()
        {
            return DeviceHID.MonitorDevice();
        }
        public int GetDeviceCount()
        {
            return DeviceHID.GetDeviceCount();
        }
        public void CloseDevice()
        {
            DeviceHID.Dispose();
        }
        /// <summary>
        /// Builds one line per mark, "n:time value", and recounts MarkCountAvailable as the marks
        /// at or after the first record's time, so RecordDT must have a row whenever marks exist.
        /// </summary>
        internal static List<String> GetMarkString(USBParameters item)
        {
            item.MarkCountAvailable = 0;
            List<String> marks = new List<String>();
            for (int i = 0; i < item.MarkRecordList.Count; i++)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                string value = string.Empty;
                string value1 = string.Empty;
                string value2 = string.Empty;
                sb.Append((i + 1).ToString() + ":"); // "序号:"
                String Time = item.MarkRecordList[i].Time.ToString(Default.DateTimeFormat);
                sb.Append(Time + " ");
                // Pause is checked first, then the probe-missing, not-connected and low-voltage
                // values, and only then is the reading printed with its unit.
                if (item.MarkRecordList[i].Pause.ToString() == "1")
                {
                    value1 = T._("暂停");
                } // "暂停"
                else if (item.MarkRecordList[i].Temp == DataFactory.DeviceProbeMissing)
                {
                    value1 = T._("USB");
                }
                else if (item.MarkRecordList[i].Temp == DataFactory.DeviceNC)
                {
                    value1 = T._("NC");
                }
                else if (item.MarkRecordList[i].Temp == DataFactory.DeviceLowVoltage)
                {
                    value1 = T._("低电压"); ;
                }
                else
                    value1 = item.MarkRecordList[i].Temp.ToString() + Public.Sensor1Unit;
                // The second sensor's value is added only when Sensor2AlarmAviable is set;
                // otherwise value2 stays empty.
                if (item.Sensor2AlarmAviable)
                {
                    if (item.MarkRecordList[i].Hum == DataFactory.DeviceProbeMissing)
                    {
                        value2 = T._("USB");
                    }
                    else if (item.MarkRecordList[i].Hum == DataFactory.DeviceNC)
                    {
                        value2 = T._("NC");
                    }
                    else if (item.MarkRecordList[i].Hum == DataFactory.DeviceLowVoltage)
                    {
                        value2 = T._("低电压"); ;
                    }
                    else
                        value2 = item.MarkRecordList[i].Hum.ToString() + Public.Sensor2Unit;
                }
                // Trim drops the trailing space left when value2 is empty, giving "1:" followed by
                // the time and the first value.
                value = value1 + ' ' + value2;
                sb.Append(value.Trim());
                marks.Add(sb.ToString());
                // Marks before the first table row's time are listed but not counted as available.
                if (item.MarkRecordList[i].Time >= Convert.ToDateTime(item.RecordDT.Rows[0]["Time"]))
                {
                    item.MarkCountAvailable++;
                }
            }
            return marks;
        }
        #endregion
    }
}
