/*
 * Holds a USB logger's parameters on top of Parameters and can rebuild its summary from RecordDT.
 * CalculateParameters reads the rows once into a list, fills the statistics, then calls Alarms
 * four times: upper and lower limits for each of the two sensors. Each Alarms call fills that
 * side's per-level arrays and pulls the shared first-alarm time earlier. ReasonableTimeValueParse
 * must run before DescribeStatistics, because DescribeStatistics turns the computed values,
 * including the reasonable times, into display texts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LanroVel.Consts;
using LanroVel.Devices.Usb;
using LanroVel.Utils;

namespace LanroVel.Models
{
    /// <summary>
    /// A USB (HID) logger's parameters, as DataFactory reads them.
    /// </summary>
    [Serializable]
    public class USBParameters : Parameters
    {
        public int DeviceStateValue;
        public int FirmwareVersionValue;
        public int PdfLanguageValue;
        public int AlarmModeHumiValue;
        public int ShadowNumber;
        public int MarkCountAvailable;
        public int RecordCount;
        /// <summary>
        /// Filled by DataFactory.ReasonableTimeValueParse; DescribeStatistics shows a negative
        /// value as N/A.
        /// </summary>
        public int ReasonableTimeTempValue;
        public int ReasonableTimeHumiValue;
        public string ReasonableTimeHumiDSC = "";
        public bool DeviceNameSetAvailable;
        public bool IsCompatible = true;
        public bool JalnoDor;
        public DateTime FirstRecordTimeValue;
        public DateTime LastRecordTimeValue;
        /// <summary>
        /// Each array has one entry per alarm level, three in all. Alarms treats a level as
        /// cumulative when its entry equals DataFactory.AlarmTypes[1].
        /// </summary>
        public string[] AlarmTypeUpperTempDesc = { "", "", "" };
        public string[] AlarmTypeLowerTempDesc = { "", "", "" };
        public string[] AlarmTypeUpperHumiDesc = { "", "", "" };
        public string[] AlarmTypeLowerHumiDesc = { "", "", "" };
        public List<Record> MarkRecordList = new List<Record>();

        /// <summary>
        /// Db.SaveData stores this protocol mode, and Db.LoadData reads it back to choose
        /// USBParameters when deserializing.
        /// </summary>
        public USBParameters()
        {
            DeviceProtocolMode = Enums.ProtocolMode.USB;
        }

        /// <summary>
        /// The TL100 family (TL100*, TLB100*).
        /// </summary>
        public bool IsTlogProduct()
        {
            // Ten model types count as the family; any other ModelValue gives false.
            switch (ModelValue)
            {
                case ModelType.TL100:
                case ModelType.TL100E:
                case ModelType.TL100H:
                case ModelType.TL100EH:
                case ModelType.TL100EC:
                case ModelType.TL100EL:
                case ModelType.TLB100:
                case ModelType.TLB100H:
                case ModelType.TLB100E:
                case ModelType.TLB100EH:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A logger sold under the JalnoDor brand (the brand flag of its parameter block).
        /// </summary>
        public bool isJalnoDorProduct()
        {
            return JalnoDor;
        }

        /// <summary>
        /// Recomputes from RecordDT what the logger reports of its records (as when shadow data
        /// joins them): the first and last times; the maximum, minimum, average and MKT of the
        /// readings (paused ones and sentinels left out); per alarm level in use the events, the
        /// time beyond the limit and whether it alarmed (its delay reached, in one stretch or in
        /// all as its type says); the first alarm; the time in the ideal zone.
        /// </summary>
        public void CalculateParameters()
        {
            // The first and last times come from the first and last rows, not from the earliest
            // and latest times, so the table must already be in time order.
            List<DataRow> rows = RecordDT.Rows.Cast<DataRow>().ToList();
            RecordCount = rows.Count;
            FirstRecordTimeValue = rows.Count > 0 ? (DateTime)rows[0]["Time"] : DateTime.MinValue;
            LastRecordTimeValue = rows.Count > 0 ? (DateTime)rows[rows.Count - 1]["Time"] : DateTime.MinValue;

            // Only unpaused readings above Default.ErrorValueSoftware count. The humidity list
            // below stays empty when Sensor2AlarmAviable is false, so all humidity statistics fall
            // back to the sentinel.
            List<float> temps = rows.Where(r => !(bool)r["Pause"] && (float)r["Value1"] > Default.ErrorValueSoftware).Select(r => (float)r["Value1"]).ToList();
            List<float> humis = rows.Where(r => Sensor2AlarmAviable && !(bool)r["Pause"] && (float)r["Value2"] > Default.ErrorValueSoftware).Select(r => (float)r["Value2"]).ToList();
            bool hasTemp = temps.Count > 0, hasHumi = humis.Count > 0;
            // An empty list gets the sentinel, because LINQ's Max, Min and Average throw on an
            // empty sequence.
            MaxTemValue = hasTemp ? temps.Max() : Default.ErrorValueSoftware;
            MinTemValue = hasTemp ? temps.Min() : Default.ErrorValueSoftware;
            // The average and the MKT below are rounded by MathUtil.Round. When every reading is
            // 25, the MKT formula returns 25 again: 10000 / (10000 / 298.15) − 273.15.
            AverageTemValue = hasTemp ? MathUtil.Round(temps.Average()) : Default.ErrorValueSoftware;
            // MKT with an activation energy of 83.144 kJ/mol: dH/R = 10000 K
            MKTValue = hasTemp ? MathUtil.Round((float)(10000 / -Math.Log(temps.Average(t => Math.Exp(-10000 / (t + 273.15)))) - 273.15)) : Default.ErrorValueSoftware;
            MaxHumiValue = hasHumi ? humis.Max() : Default.ErrorValueSoftware;
            MinHumiValue = hasHumi ? humis.Min() : Default.ErrorValueSoftware;
            AverageHumiValue = hasHumi ? MathUtil.Round(humis.Average()) : Default.ErrorValueSoftware;

            // Alarm mode 2 means three levels; any other mode value is used as the level count.
            // For example, with mode 1 only level 0 is checked.
            int tempLevels = AlarmModeTempValue == 2 ? 3 : AlarmModeTempValue;
            int humiLevels = !Sensor2AlarmAviable ? 0 : AlarmModeHumiValue == 2 ? 3 : AlarmModeHumiValue;
            // DateTime.MaxValue means no alarm yet. The same variable is passed by ref to the
            // upper and lower calls, so it ends as the earlier alarm of the two sides.
            DateTime firstTemp = DateTime.MaxValue, firstHumi = DateTime.MaxValue;
            Alarms(rows, "Value1", tempLevels, UpperLimitTempValue, Public.UnsedUpperSensor1(this), true, AlarmDelayUpperTempValue, AlarmTypeUpperTempDesc, AlarmEventUpTemp, TotalTimeUpTempDesc, AlarmStatusUpTempDesc, ref firstTemp);
            Alarms(rows, "Value1", tempLevels, LowerLimitTempValue, Public.UnsedLowerSensor1(this), false, AlarmDelayLowerTempValue, AlarmTypeLowerTempDesc, AlarmEventDownTemp, TotalTimeDownTempDesc, AlarmStatusDownTempDesc, ref firstTemp);
            Alarms(rows, "Value2", humiLevels, UpperLimitHumiValue, Public.UnsedUpperSensor2(this), true, AlarmDelayUpperHumiValue, AlarmTypeUpperHumiDesc, AlarmEventUpHumi, TotalTimeUpHumiDesc, AlarmStatusUpHumiDesc, ref firstHumi);
            Alarms(rows, "Value2", humiLevels, LowerLimitHumiValue, Public.UnsedLowerSensor2(this), false, AlarmDelayLowerHumiValue, AlarmTypeLowerHumiDesc, AlarmEventDwonHumi, TotalTimeDownHumiDesc, AlarmStatusDownHumiDesc, ref firstHumi);
            FirstTiggeredTempDSC = firstTemp == DateTime.MaxValue ? Default.NotApplicable : firstTemp.ToString(Default.DateTimeFormat);
            FirstTiggeredHumiDSC = firstHumi == DateTime.MaxValue ? Default.NotApplicable : firstHumi.ToString(Default.DateTimeFormat);
            // The device counts as alarmed if any level of either sensor reached its delay.
            DeviceAlarmStatusValue = firstTemp != DateTime.MaxValue || firstHumi != DateTime.MaxValue ? 1 : 0;

            DataFactory.ReasonableTimeValueParse(this, out ReasonableTimeTempValue, out ReasonableTimeHumiValue);
            DescribeStatistics();
        }

        /// <summary>
        /// One side of a sensor's alarm levels (the upper or the lower limits); first becomes the
        /// time of the earliest alarm if it is earlier.
        /// </summary>
        private void Alarms(List<DataRow> rows, string column, int levels, float[] limits, float unused, bool upper, int[] delays, string[] types, int[] events, string[] totals, string[] states, ref DateTime first)
        {
            // All three levels are always processed, so every array must hold three entries. A
            // level at or above levels can never be beyond its limit, so it ends with 0 events,
            // zero total time and the not-alarmed state.
            for (int k = 0; k < 3; k++)
            {
                int stretch = 0, total = 0;
                bool alarm = false;
                events[k] = 0;
                // The delay is multiplied by 60 and compared with sums of IntervalValue.
                long delay = delays[k] * 60L;
                bool cumulative = types[k] == DataFactory.AlarmTypes[1];
                foreach (DataRow row in rows)
                {
                    float value = (float)row[column];
                    // A row counts as beyond its limit only for an active level whose limit isn't
                    // the unused value, on an unpaused row with a real reading. Upper limits need
                    // a reading strictly above the limit, lower limits strictly below.
                    bool beyond = k < levels && limits[k] != unused && !(bool)row["Pause"] && value > Default.ErrorValueSoftware && (upper ? value > limits[k] : value < limits[k]);
                    // An event is a new run of beyond rows. For example, the pattern no, yes, yes,
                    // no, yes gives 2 events.
                    if (beyond && stretch == 0)
                        events[k]++;
                    stretch = beyond ? stretch + IntervalValue : 0;
                    total += beyond ? IntervalValue : 0;
                    // The alarm is set once per level, at its first row. Example with interval 60
                    // and delay 2 (120): the pattern yes, no, yes alarms at the third row when
                    // cumulative (total 120), but never as a single stretch (stretch 60). With
                    // delay 0, the first beyond row alarms.
                    if (beyond && !alarm && (cumulative ? total : stretch) >= delay)
                    {
                        alarm = true;
                        if ((DateTime)row["Time"] < first)
                            first = (DateTime)row["Time"];
                    }
                }
                // The total time beyond the limit is reported even when the level never alarmed.
                totals[k] = Public.TimeToString(total, true);
                states[k] = DataFactory.AlarmStates[alarm ? 1 : 0];
            }
        }

        /// <summary>
        /// The statistics' texts from their values (N/A where there was no reading).
        /// </summary>
        internal void DescribeStatistics()
        {
            // The sentinel becomes N/A. Values are compared exactly, which works because an empty
            // statistic is assigned the sentinel unchanged.
            MaxTemDSC = Describe(MaxTemValue);
            MinTemDSC = Describe(MinTemValue);
            AverageTemDSC = Describe(AverageTemValue);
            MaxHumiDSC = Describe(MaxHumiValue);
            MinHumiDSC = Describe(MinHumiValue);
            AverageHumiDSC = Describe(AverageHumiValue);
            MKTDSC = Describe(MKTValue);
            FirstRecordTimeDSC = FirstRecordTimeValue == DateTime.MinValue ? Default.NotApplicable : FirstRecordTimeValue.ToString(Default.DateTimeFormat);
            LastRecordTIimeDSC = LastRecordTimeValue == DateTime.MinValue ? Default.NotApplicable : LastRecordTimeValue.ToString(Default.DateTimeFormat);
            // Elapsed time runs from the first to the last row's time. It is N/A when there are no
            // records.
            ElapsedTimeDesc = FirstRecordTimeValue == DateTime.MinValue ? Default.NotApplicable : Public.TimeToString((long)(LastRecordTimeValue - FirstRecordTimeValue).TotalSeconds, false);
            ReasonableTimeTempDSC = ReasonableTimeTempValue < 0 ? Default.NotApplicable : Public.TimeToString(ReasonableTimeTempValue, true);
            ReasonableTimeHumiDSC = ReasonableTimeHumiValue < 0 ? Default.NotApplicable : Public.TimeToString(ReasonableTimeHumiValue, true);
        }

        private static string Describe(float value)
        {
            return value == Default.ErrorValueSoftware ? Default.NotApplicable : value.ToString(Default.OneDecimalPoint);
        }
    }
}
