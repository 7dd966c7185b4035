/*
 * Holds everything read from one logger as public fields, most with defaults, so a new instance
 * has empty texts and three-slot arrays rather than nulls. Values that code compares or computes
 * with sit beside the texts that are shown as they are. The summary picks between them, and the
 * *Available flags decide which texts it shows at all. Records, marks, signatures and audit rows
 * travel with the same object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LanroVel.Consts;
using Newtonsoft.Json;

namespace LanroVel.Models
{
    /// <summary>
    /// What a logger holds: its settings and state as values and as the texts the screens and
    /// reports print, its statistics, and its records (RecordDT, columns from Public.CreateTable()).
    /// </summary>
    [Serializable]
    public class Parameters
    {
        /// <summary>
        /// Set to COM by COMParameters' constructor. The summary shows the start delay, alarm
        /// delays, time beyond limits and event counts only when this is USB.
        /// </summary>
        public Enums.ProtocolMode DeviceProtocolMode;
        public int ProtocolVersion;
        public bool EltType;
        /// <summary>
        /// True by default; the summary enables its set-parameter and quick-format buttons from it.
        /// </summary>
        public bool CanSet = true;

        /// <summary>
        /// Compared with ModelType values, such as ModelType.GSP08A in the summary's second-sensor
        /// test.
        /// </summary>
        public int ModelValue;
        public string ModelDesc = "";
        public string SerialNum = "";
        public string TravelNum = "";
        public string TravelDesc = "";
        public string Password = "";
        public int PasswordAllowValue;
        public string FirmwareVersionDesc = "";
        /// <summary>
        /// Also compared in that test with the translated text of 内置, so it matches only when
        /// worded as the current translation.
        /// </summary>
        public string SensorTypeTempDesc = "";
        public int SensorNumberValue = 1;
        public int DevicerCapacityMax;
        public int DeviceAlarmStatusValue;

        /// <summary>
        /// The summary formats the interval from this value through Public.TimeToString, not from
        /// IntervalDesc.
        /// </summary>
        public int IntervalValue;
        public string IntervalDesc = "";
        public string DelayTimeDSC = "";
        public string StartModelDesc = "";
        public string RepeatedlyStartDesc = "";
        public string TimeZoneDesc = "";
        public string StopModeSetDesc = "";
        public string StopModeActualDesc = "";
        public string PauseAllowDesc = "";
        public string ButtonStopAllowDesc = "";
        public string KeyToneAllowDesc = "";
        public string AlarmToneAllowDesc = "";
        public string StroageModelDesc = "";
        public string IntervalShortenedDesc = "";
        public string IlluminationDesc = "";
        public string LoggerStartTimeDSC = "";

        /// <summary>
        /// False hides the matching row in the summary. Sensor2AlarmAviable also decides whether
        /// any second-sensor reading, limit or first alarm is shown.
        /// </summary>
        public bool Sensor2AlarmAviable;
        public bool IlluminationAviable;
        public bool TravelNumAvailable;
        public bool StartModelAvailable;
        public bool RepeatedlyStartAvailable;
        public bool TimeZoneAvailable;
        public bool StopModeSetAvailable;
        public bool StopModeActualAvailable;
        public bool PauseAllowAvailable;
        public bool ButtonStopAllowAvailable;
        public bool KeyToneAllowAvailable;
        public bool AlarmToneAllowAvailable;
        public bool StroageModelAvailable;
        public bool IntervalShortenedAvailable;
        public bool MKTAvailable;

        /// <summary>
        /// 1 and 2 select the summary's two alarm layouts; any other value is shown as no alarm.
        /// </summary>
        public int AlarmModeTempValue;
        public string AlarmModeTempDesc = "";
        /// <summary>
        /// Three slots each, one per level from index 0, and a slot holding the sensor's unused
        /// sentinel counts as not set. The summary reads upper indices 0 to 2, lower 0 to 1, and
        /// humidity index 0 only.
        /// </summary>
        public float[] UpperLimitTempValue = new float[3];
        public float[] LowerLimitTempValue = new float[3];
        public float[] UpperLimitHumiValue = new float[3];
        public float[] LowerLimitHumiValue = new float[3];
        public string[] UpperLimitTempDSC = { "", "", "" };
        public string[] LowerLimitTempDSC = { "", "", "" };
        public string[] UpperLimitHumiDSC = { "", "", "" };
        public string[] LowerLimitHumiDSC = { "", "", "" };
        public string[] AlarmDelayUpperTempDesc = { "", "", "" };
        public string[] AlarmDelayLowerTempDesc = { "", "", "" };
        public string[] AlarmDelayUpperHumiDesc = { "", "", "" };
        public string[] AlarmDelayLowerHumiDesc = { "", "", "" };
        public string[] TotalTimeUpTempDesc = { "", "", "" };
        public string[] TotalTimeDownTempDesc = { "", "", "" };
        public string[] TotalTimeUpHumiDesc = { "", "", "" };
        public string[] TotalTimeDownHumiDesc = { "", "", "" };
        public string[] AlarmStatusUpTempDesc = { "", "", "" };
        public string[] AlarmStatusDownTempDesc = { "", "", "" };
        public string[] AlarmStatusUpHumiDesc = { "", "", "" };
        public string[] AlarmStatusDownHumiDesc = { "", "", "" };
        /// <summary>
        /// Event counts per level, shown only for USB loggers.
        /// </summary>
        public int[] AlarmEventUpTemp = new int[3];
        public int[] AlarmEventDownTemp = new int[3];
        public int[] AlarmEventUpHumi = new int[3];
        public int[] AlarmEventDwonHumi = new int[3];

        public int RecordsNumberActual;
        /// <summary>
        /// A value equal to Default.ErrorValueSoftware or to a sensor-1 unused sentinel makes the
        /// summary print "--" instead of the matching text.
        /// </summary>
        public float MaxTemValue, MinTemValue, AverageTemValue;
        public float MaxHumiValue, MinHumiValue, AverageHumiValue;
        public float MKTValue;
        public string MaxTemDSC = "", MinTemDSC = "", AverageTemDSC = "";
        public string MaxHumiDSC = "", MinHumiDSC = "", AverageHumiDSC = "";
        public string MKTDSC = "";
        public string FirstRecordTimeDSC = "";
        public string LastRecordTIimeDSC = "";
        public string ElapsedTimeDesc = "";
        public string FirstTiggeredTempDSC = "";
        public string FirstTiggeredHumiDSC = "";
        public string ReasonableTimeTempDSC = "";

        // Settable values the setting forms edit and the protocols write (texts above are
        // what the logger reports back). StartModelValue: 0 按键启动, 1 立即启动, 2 定时启动 at
        // StartTimeValue; DelayTimeValue: start delay in minutes; TimeZoneValue: minutes east of
        // UTC; StopModeSetValue: 0 记满停止, 1 按键停止, 2 软件停止; alarm delays in minutes,
        // one per limit as the limit arrays.
        public int StartModelValue;
        public DateTime StartTimeValue;
        public int DelayTimeValue;
        public int TimeZoneValue;
        public int StopModeSetValue;
        public int[] AlarmDelayUpperTempValue = new int[3];
        public int[] AlarmDelayLowerTempValue = new int[3];
        public int[] AlarmDelayUpperHumiValue = new int[3];
        public int[] AlarmDelayLowerHumiValue = new int[3];

        /// <summary>
        /// Left out of Json.NET output. An instance read back from JSON holds the fresh table its
        /// initializer creates, not the saved records.
        /// </summary>
        [JsonIgnore]
        public DataTable RecordDT = Public.CreateTable();
        /// <summary>
        /// These lists start empty, never null, on a new instance.
        /// </summary>
        public List<string> MarkRecord = new List<string>();
        public List<SignInfo> Signs = new List<SignInfo>();
        public List<UserLog> Logs = new List<UserLog>();
    }
}
