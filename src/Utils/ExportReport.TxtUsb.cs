/*
 * Builds the plain-text data report for a Parameters object and returns it as one string of
 * CRLF-ended lines. spliceTxtContentUsb writes its sections in a fixed order: a centred title with
 * the creation time, one formateParStr line per device setting, the mark times, the
 * max/min/average/MKT statistics, the alarm limit lines, a column header, and one row per record
 * in RecordDT. IsWin10 affects only the column header padding. A value that equals what
 * Public.UnsedUpperSensor1/UnsedLowerSensor1 (or the Sensor2 pair) return for the device prints as
 * Default.NotApplicable. The second sensor is shown only when Sensor2AlarmAviable is set and the
 * device is not a GSP08A whose SensorTypeTempDesc equals T._("内置").
 */
using System;
using System.Text;
using System.Data;
using LanroVel.Models;
using LanroVel.Consts;

namespace LanroVel.Utils
{
    partial class ExportReport
    {
        /// <summary>
        /// True when the OS major version is exactly 8 or 10, and false for any other major number.
        /// spliceTxtContentUsb reads it only to pick column header padding widths.
        /// </summary>
        public static bool IsWin10
        {
            get
            {
                if (Environment.OSVersion.Version.Major == 10 || Environment.OSVersion.Version.Major == 8)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Appends every section to one StringBuilder and returns it. It reads collections on the
        /// argument without null checks: MarkRecord, the limit and alarm arrays at the indexes used
        /// below, and RecordDT.
        /// </summary>
        public string spliceTxtContentUsb(Parameters LanroVelar)
        {
            // The title is centred by its GB2312 byte count, not its char count. A CJK character
            // takes two bytes, so half the byte count is roughly the title's display width.
            Encoding encoding = Encoding.GetEncoding("gb2312");
            string space = " ";
            char paddingChar = ' ';
            StringBuilder stringBuilder = new StringBuilder();
            int lineWidth = 40;
            // The second line is indented by this width. Worked example: if the translated title
            // is four Chinese characters, GetBytes gives 8 bytes, 45 - 8/2 = 41, and "
            // ".PadRight(41) is 41 chars. Adding the 4 title chars gives 45, and adding 15 gives
            // lineWidth = 60. PadRight never shortens the one-space string, so a very long title
            // still leaves a length of at least 1 before the title.
            lineWidth = (space.PadRight(45 - encoding.GetBytes(T._("数据报告")).Length / 2, paddingChar) + T._("数据报告")).Length + 15;
            stringBuilder.Append(space.PadRight(45 - encoding.GetBytes(T._("数据报告")).Length / 2, paddingChar) + T._("数据报告") + Environment.NewLine);
            // PadLeft(lineWidth) on a one-char string yields exactly lineWidth spaces, which
            // places the creation timestamp to the right of the centred title.
            stringBuilder.Append(space.PadLeft(lineWidth, paddingChar) + T._("文件创建于:") + DateTime.Now.ToString(LanroVel.Consts.Default.DateTimeFormat) + Environment.NewLine);
            // Each setting row begins with "\r\n" rather than ending with it, so the timestamp
            // line's own NewLine plus this one leaves a blank line before the settings.
            stringBuilder.Append("\r\n" + formateParStr(T._("设备型号"), LanroVelar.ModelDesc));
            stringBuilder.Append("\r\n" + formateParStr(T._("序列号"), LanroVelar.SerialNum));
            stringBuilder.Append("\r\n" + formateParStr(T._("固件版本号"), LanroVelar.FirmwareVersionDesc));
            stringBuilder.Append("\r\n" + formateParStr(T._("行程编码"), LanroVelar.TravelNum));
            stringBuilder.Append("\r\n" + formateParStr(T._("行程描述"), LanroVelar.TravelDesc));
            stringBuilder.Append("\r\n" + formateParStr(T._("启动模式"), LanroVelar.StartModelDesc));
            stringBuilder.Append("\r\n" + formateParStr(T._("记录间隔"), LanroVelar.IntervalDesc));
            stringBuilder.Append("\r\n" + formateParStr(T._("启动延时"), LanroVelar.DelayTimeDSC));
            stringBuilder.Append("\r\n" + formateParStr(T._("多重启动"), LanroVelar.RepeatedlyStartDesc));
            stringBuilder.Append("\r\n" + formateParStr(T._("时区"), LanroVelar.TimeZoneDesc));
            stringBuilder.Append("\r\n" + formateParStr(T._("停止模式"), LanroVelar.StopModeSetDesc));
            stringBuilder.Append("\r\n" + formateParStr(T._("光照"), LanroVelar.IlluminationDesc));
            stringBuilder.Append("\r\n" + formateParStr(T._("超限间隔缩短"), LanroVelar.IntervalShortenedDesc));
            stringBuilder.Append("\r\n" + T._("标记时间"));
            // When there are no marks, the N/A text goes on the same line as the heading, indented
            // four spaces. Otherwise each mark gets its own line beneath the heading.
            if (LanroVelar.MarkRecord.Count > 0)
            {
                for (int i = 0; i < LanroVelar.MarkRecord.Count; i++)
                {
                    string markdate = LanroVelar.MarkRecord[i];
                    // Only a USBParameters instance has its raw mark string converted through
                    // GetMarkRecord. Any other Parameters subtype prints the stored string
                    // unchanged.
                    if (LanroVelar is USBParameters)
                    {
                        markdate = GetMarkRecord((USBParameters)LanroVelar, LanroVelar.MarkRecord[i]);
                    }
                    stringBuilder.Append("\r\n" + markdate);
                }
            }
            else
            {
                stringBuilder.Append("    " + T._("N/A"));
            }
            stringBuilder.Append("\r\n" + formateParStr(T._("首条记录时间"), LanroVelar.FirstRecordTimeDSC));
            stringBuilder.Append("\r\n" + formateParStr(T._("末条记录时间"), LanroVelar.LastRecordTIimeDSC));
            string statValue = string.Empty;
            // Each statistic cell is built in the same way. Sensor 1 prints as N/A if its value
            // equals either sensor-1 sentinel, and as description plus Sensor1Unit otherwise. Then
            // " / " and the sensor-2 part are appended only when sensor 2 passes all three checks.
            // A two-sensor result looks like "<MaxTemDSC><Sensor1Unit> /
            // <MaxHumiDSC><Sensor2Unit>".
            if (LanroVelar.MaxTemValue == Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.MaxTemValue == Public.UnsedLowerSensor1(LanroVelar))
            {
                statValue += Default.NotApplicable;
            }
            else
            {
                statValue += LanroVelar.MaxTemDSC + Public.Sensor1Unit;
            }
            // Sensor 2 is left out completely, with no separator, if its value hits either
            // sensor-2 sentinel or if Sensor2AlarmAviable is false. Any one of these conditions is
            // enough.
            if (LanroVelar.MaxHumiValue == Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.MaxHumiValue == Public.UnsedLowerSensor2(LanroVelar) || !LanroVelar.Sensor2AlarmAviable)
            {
                statValue += string.Empty;
            }
            else
            {
                // A GSP08A whose temperature sensor type equals T._("内置") also drops sensor 2. The
                // comparison is against the translated text, so it depends on the current
                // language's string for that key.
                bool isInnerSensor = LanroVelar.ModelValue == ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置");
                if (isInnerSensor)
                {
                    statValue += string.Empty;
                }
                else
                {
                    // The unit is omitted when the description is already Default.NotApplicable,
                    // so the cell never reads N/A followed by a unit.
                    statValue += " / " + LanroVelar.MaxHumiDSC + (LanroVelar.MaxHumiDSC == Default.NotApplicable ? string.Empty : Public.Sensor2Unit);
                }
            }
            stringBuilder.Append("\r\n" + formateParStr(T._("最大值"), statValue));
            // statValue is reused for each statistic and must be reset first, because the
            // branches above append to it.
            statValue = string.Empty;
            if (LanroVelar.MinTemValue == Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.MinTemValue == Public.UnsedLowerSensor1(LanroVelar))
            {
                statValue += Default.NotApplicable;
            }
            else
            {
                statValue += LanroVelar.MinTemDSC + Public.Sensor1Unit;
            }
            if (LanroVelar.MinHumiValue == Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.MinHumiValue == Public.UnsedLowerSensor2(LanroVelar) || !LanroVelar.Sensor2AlarmAviable)
            {
                statValue += string.Empty;
            }
            else
            {
                bool isInnerSensor = LanroVelar.ModelValue == ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置");
                if (isInnerSensor)
                {
                    statValue += string.Empty;
                }
                else
                {
                    statValue += " / " + LanroVelar.MinHumiDSC + (LanroVelar.MinHumiDSC == Default.NotApplicable ? string.Empty : Public.Sensor2Unit);
                }
            }
            stringBuilder.Append("\r\n" + formateParStr(T._("最小值"), statValue));
            statValue = string.Empty;
            // Same three-part rule as the max and min blocks, applied to the average values.
            if (LanroVelar.AverageTemValue == Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.AverageTemValue == Public.UnsedLowerSensor1(LanroVelar))
            {
                statValue += Default.NotApplicable;
            }
            else
            {
                statValue += LanroVelar.AverageTemDSC + Public.Sensor1Unit;
            }
            if (LanroVelar.AverageHumiValue == Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.AverageHumiValue == Public.UnsedLowerSensor2(LanroVelar) || !LanroVelar.Sensor2AlarmAviable)
            {
                statValue += string.Empty;
            }
            else
            {
                bool isInnerSensor = LanroVelar.ModelValue == ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置");
                if (isInnerSensor)
                {
                    statValue += string.Empty;
                }
                else
                {
                    statValue += " / " + LanroVelar.AverageHumiDSC + (LanroVelar.AverageHumiDSC == Default.NotApplicable ? string.Empty : Public.Sensor2Unit);
                }
            }
            stringBuilder.Append("\r\n" + formateParStr(T._("平均值"), statValue));
            statValue = string.Empty;
            // MKT covers sensor 1 only. statValue is assigned here rather than appended, so the
            // reset on the previous line is not what clears it.
            if (LanroVelar.MKTValue == Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.MKTValue == Public.UnsedLowerSensor1(LanroVelar))
            {
                statValue = Default.NotApplicable;
            }
            else
            {
                statValue = LanroVelar.MKTDSC + Public.Sensor1Unit;
            }
            stringBuilder.Append("\r\n" + formateParStr(T._("平均动力学温度(MKT)"), statValue));
            stringBuilder.Append("\r\n" + formateParStr(T._("持续时间"), LanroVelar.ElapsedTimeDesc));
            // RecordsNumberActual is printed as stored. It is not checked against the number of
            // rows written to the table below.
            stringBuilder.Append("\r\n" + formateParStr(T._("数据点数"), LanroVelar.RecordsNumberActual.ToString()));
            stringBuilder.Append("\r\n" + formateParStr(T._("首次报警") + "(" + Public.Sensor1Name + ")", LanroVelar.FirstTiggeredTempDSC));
            stringBuilder.Append("\r\n" + formateParStr(T._("首次报警") + "(" + Public.Sensor2Name + ")", LanroVelar.FirstTiggeredHumiDSC));
            StringBuilder tempSensor = new StringBuilder();
            // Limit lines are written only when AlarmModeTempValue is 1 or 2. The sensor-2 limit
            // lines are nested inside this check, so any other mode also suppresses them.
            if (LanroVelar.AlarmModeTempValue == 1 || LanroVelar.AlarmModeTempValue == 2)
            {
                // Upper limits are listed from index 2 down to 0, and lower limits from index 0 up
                // to 1. Each limit is then one line, with a four-space gap between fields: label
                // with sensor name, threshold at one decimal plus unit, delay, total time, event
                // count, and status. If the threshold equals the sentinel, the label is followed
                // only by N/A.
                if (LanroVelar.UpperLimitTempValue[2] == Consts.Public.UnsedUpperSensor1(LanroVelar))
                {
                    tempSensor.Append(T._("高于3:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(Default.NotApplicable);
                }
                else
                {
                    tempSensor.Append(T._("高于3:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(LanroVelar.UpperLimitTempValue[2].ToString(Default.OneDecimalPoint) + Consts.Public.Sensor1Unit + "    ");
                    tempSensor.Append(LanroVelar.AlarmDelayUpperTempDesc[2] + "    ");
                    tempSensor.Append(LanroVelar.TotalTimeUpTempDesc[2] + "    ");
                    tempSensor.Append(LanroVelar.AlarmEventUpTemp[2].ToString() + "    ");
                    tempSensor.Append(LanroVelar.AlarmStatusUpTempDesc[2]);
                }
                // tempSensor is reused for every limit line. The Clear after each append keeps one
                // line's text from being carried into the next.
                stringBuilder.Append("\r\n" + tempSensor);
                tempSensor.Clear();
                // Index 1 of each per-limit array belongs to the second upper limit. Every array
                // read in this block must have at least three elements, because index 2 was read
                // just above.
                if (LanroVelar.UpperLimitTempValue[1] == Consts.Public.UnsedUpperSensor1(LanroVelar))
                {
                    tempSensor.Append(T._("高于2:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(Default.NotApplicable);
                }
                else
                {
                    tempSensor.Append(T._("高于2:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(LanroVelar.UpperLimitTempValue[1].ToString(Default.OneDecimalPoint) + Consts.Public.Sensor1Unit + "    ");
                    tempSensor.Append(LanroVelar.AlarmDelayUpperTempDesc[1] + "    ");
                    tempSensor.Append(LanroVelar.TotalTimeUpTempDesc[1] + "    ");
                    tempSensor.Append(LanroVelar.AlarmEventUpTemp[1].ToString() + "    ");
                    tempSensor.Append(LanroVelar.AlarmStatusUpTempDesc[1]);
                }
                stringBuilder.Append("\r\n" + tempSensor);
                tempSensor.Clear();
                if (LanroVelar.UpperLimitTempValue[0] == Consts.Public.UnsedUpperSensor1(LanroVelar))
                {
                    tempSensor.Append(T._("高于1:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(Default.NotApplicable);
                }
                else
                {
                    tempSensor.Append(T._("高于1:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(LanroVelar.UpperLimitTempValue[0].ToString(Default.OneDecimalPoint) + Consts.Public.Sensor1Unit + "    ");
                    tempSensor.Append(LanroVelar.AlarmDelayUpperTempDesc[0] + "    ");
                    tempSensor.Append(LanroVelar.TotalTimeUpTempDesc[0].ToString() + "    ");
                    tempSensor.Append(LanroVelar.AlarmEventUpTemp[0].ToString() + "    ");
                    tempSensor.Append(LanroVelar.AlarmStatusUpTempDesc[0].ToString());
                }
                stringBuilder.Append("\r\n" + tempSensor);
                tempSensor.Clear();
                // The lower limits use their own arrays (LowerLimitTempValue,
                // AlarmDelayLowerTempDesc, TotalTimeDownTempDesc and so on), each indexed from 0
                // like the upper ones.
                if (LanroVelar.LowerLimitTempValue[0] == Consts.Public.UnsedLowerSensor1(LanroVelar))
                {
                    tempSensor.Append(T._("低于1:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(Default.NotApplicable);
                }
                else
                {
                    tempSensor.Append(T._("低于1:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(LanroVelar.LowerLimitTempValue[0].ToString(Default.OneDecimalPoint) + Consts.Public.Sensor1Unit + "    ");
                    tempSensor.Append(LanroVelar.AlarmDelayLowerTempDesc[0] + "    ");
                    tempSensor.Append(LanroVelar.TotalTimeDownTempDesc[0] + "    ");
                    tempSensor.Append(LanroVelar.AlarmEventDownTemp[0].ToString() + "    ");
                    tempSensor.Append(LanroVelar.AlarmStatusDownTempDesc[0]);
                }
                stringBuilder.Append("\r\n" + tempSensor);
                tempSensor.Clear();
                if (LanroVelar.LowerLimitTempValue[1] == Consts.Public.UnsedLowerSensor1(LanroVelar))
                {
                    tempSensor.Append(T._("低于2:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(Default.NotApplicable);
                }
                else
                {
                    tempSensor.Append(T._("低于2:") + "(" + Consts.Public.Sensor1Name + ")    ");
                    tempSensor.Append(LanroVelar.LowerLimitTempValue[1].ToString(Default.OneDecimalPoint) + Consts.Public.Sensor1Unit + "    ");
                    tempSensor.Append(LanroVelar.AlarmDelayLowerTempDesc[1] + "    ");
                    tempSensor.Append(LanroVelar.TotalTimeDownTempDesc[1] + "    ");
                    tempSensor.Append(LanroVelar.AlarmEventDownTemp[1].ToString() + "    ");
                    tempSensor.Append(LanroVelar.AlarmStatusDownTempDesc[1]);
                }
                stringBuilder.Append("\r\n" + tempSensor);
                tempSensor.Clear();
                // Sensor 2 has just one upper line and one lower line, both at index 0. They are
                // shown under the same two conditions that gate its statistics.
                if (LanroVelar.Sensor2AlarmAviable)
                {
                    if (LanroVelar.ModelValue != ModelType.GSP08A || !(LanroVelar.SensorTypeTempDesc == T._("内置")))
                    {
                        if (LanroVelar.UpperLimitHumiValue[0] == Consts.Public.UnsedUpperSensor2(LanroVelar))
                        {
                            tempSensor.Append(T._("高于1:") + "(" + Consts.Public.Sensor2Name + ")    ");
                            tempSensor.Append(Default.NotApplicable);
                        }
                        else
                        {
                            tempSensor.Append(T._("高于1:") + "(" + Consts.Public.Sensor2Name + ")    ");
                            tempSensor.Append(LanroVelar.UpperLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Consts.Public.Sensor2Unit + "    ");
                            tempSensor.Append(LanroVelar.AlarmDelayUpperHumiDesc[0] + "    ");
                            tempSensor.Append(LanroVelar.TotalTimeUpHumiDesc[0] + "    ");
                            tempSensor.Append(LanroVelar.AlarmEventUpHumi[0].ToString() + "    ");
                            tempSensor.Append(LanroVelar.AlarmStatusUpHumiDesc[0]);
                        }
                        stringBuilder.Append("\r\n" + tempSensor);
                        tempSensor.Clear();
                        if (LanroVelar.LowerLimitHumiValue[0] == Consts.Public.UnsedLowerSensor2(LanroVelar))
                        {
                            tempSensor.Append(T._("低于1:") + "(" + Consts.Public.Sensor2Name + ")    ");
                            tempSensor.Append(Default.NotApplicable);
                        }
                        else
                        {
                            tempSensor.Append(T._("低于1:") + "(" + Consts.Public.Sensor2Name + ")    ");
                            tempSensor.Append(LanroVelar.LowerLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Consts.Public.Sensor2Unit + "    ");
                            tempSensor.Append(LanroVelar.AlarmDelayLowerHumiDesc[0] + "    ");
                            tempSensor.Append(LanroVelar.TotalTimeDownHumiDesc[0] + "    ");
                            tempSensor.Append(LanroVelar.AlarmEventDwonHumi[0].ToString() + "    ");
                            tempSensor.Append(LanroVelar.AlarmStatusDownHumiDesc[0]);
                        }
                        stringBuilder.Append("\r\n" + tempSensor);
                        tempSensor.Clear();
                    }
                }
            }
            // Two line breaks end the last limit line and leave one blank line before the column
            // header.
            stringBuilder.Append("\r\n");
            stringBuilder.Append("\r\n");
            // The header padding depends on whether the language is "zh", on whether a second
            // column is shown, and on IsWin10. Some ternaries give the same width in both
            // branches. The data rows below use fixed widths of 10, 30, 10 and 17 whatever header
            // is chosen.
            if (T.CurrLang == "zh")
            {
                if (LanroVelar.Sensor2AlarmAviable)
                {
                    if (LanroVelar.ModelValue == ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置"))
                    {
                        // For a zh GSP08A with the internal sensor type, only one value column is
                        // labelled, which matches the rows that skip Value2 under the same
                        // condition.
                        stringBuilder.Append(T._("序号").PadLeft(10, ' ') + T._("时间").PadLeft(IsWin10 ? 20 : 16, ' ') + T._("温度").PadLeft(IsWin10 ? 17 : 8, ' ') + Consts.Public.Sensor1Unit + "\r\n");
                    }
                    else
                    {
                        stringBuilder.Append(T._("序号").PadLeft(10, ' ') + T._("时间").PadLeft(IsWin10 ? 20 : 16, ' ') + T._("温度").PadLeft(17, ' ') + Consts.Public.Sensor1Unit + T._("湿度").PadLeft(10, ' ') + Consts.Public.Sensor2Unit + "\r\n");
                    }
                }
                else
                {
                    stringBuilder.Append(T._("序号").PadLeft(10, ' ') + T._("时间").PadLeft(IsWin10 ? 20 : 16, ' ') + T._("温度").PadLeft(IsWin10 ? 20 : 16, ' ') + Consts.Public.Sensor1Unit + "\r\n");
                }
            }
            else
            {
                if (LanroVelar.Sensor2AlarmAviable)
                {
                    if (LanroVelar.ModelValue == ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置"))
                    {
                        stringBuilder.Append(T._("序号").PadLeft(10, ' ') + T._("时间").PadLeft(IsWin10 ? 25 : 25, ' ') + T._("温度").PadLeft(IsWin10 ? 18 : 16, ' ') + Consts.Public.Sensor1Unit + "\r\n");
                    }
                    else
                    {
                        stringBuilder.Append(T._("序号").PadLeft(10, ' ') + T._("时间").PadLeft(IsWin10 ? 25 : 25, ' ') + T._("温度").PadLeft(18, ' ') + Consts.Public.Sensor1Unit + T._("湿度").PadLeft(10, ' ') + Consts.Public.Sensor2Unit + "\r\n");
                    }
                }
                else
                {
                    stringBuilder.Append(T._("序号").PadLeft(10, ' ') + T._("时间").PadLeft(IsWin10 ? 25 : 26, ' ') + T._("温度").PadLeft(IsWin10 ? 18 : 16, ' ') + Consts.Public.Sensor1Unit + "\r\n");
                }
            }

            // Each row reads the columns Id, Time and Value1, plus Value2 when sensor 2 is shown.
            // Id is right-aligned in 10 chars, Time in 30, and each value in 10 and 17 chars. A
            // value longer than its width is not truncated, so that row's later columns shift
            // right.
            foreach (DataRow row in LanroVelar.RecordDT.Rows)
            {
                stringBuilder.Append(row["Id"].ToString().PadLeft(10, ' '));
                stringBuilder.Append(row["Time"].ToString().PadLeft(30, ' '));
                string str = string.Empty;
                // The DBNull check must come first, because the next tests unbox the cell with
                // (float). That cast also requires the column to hold System.Single values, since
                // a boxed double or decimal would throw InvalidCastException.
                if (row["Value1"] is DBNull)
                {
                    str = T._("NC");
                }
                else if ((float)row["Value1"] == LanroVel.Consts.Default.ErrorValueSoftware)
                {
                    str = T._("NC");
                }
                else if ((float)row["Value1"] == -1002f)
                {
                    str = T._("低电压");
                }
                else
                {
                    // Math.Round(…, 1) keeps one decimal and uses the default midpoint-to-even
                    // rule. ToString uses the current culture, so 23.46 prints as "23.5", or as
                    // "23,5" under a comma-decimal culture.
                    str = Math.Round(Convert.ToSingle(row["Value1"]), 1).ToString();
                }
                stringBuilder.Append(str.PadLeft(10, ' '));
                // Value2 is written under exactly the same two conditions that added the second
                // header column and the sensor-2 statistics.
                if (LanroVelar.Sensor2AlarmAviable)
                {
                    if (LanroVelar.ModelValue != ModelType.GSP08A || !(LanroVelar.SensorTypeTempDesc == T._("内置")))
                    {
                        // The Value2 cell gets the same checks in the same order as Value1:
                        // DBNull, the software error value, -1002, and only then the rounded
                        // number.
                        if (row["Value2"] is DBNull)
                        {
                            str = T._("NC");
                        }
                        else if ((float)row["Value2"] == LanroVel.Consts.Default.ErrorValueSoftware)
                        {
                            str = T._("NC");
                        }
                        else if ((float)row["Value2"] == -1002f)
                        {
                            str = T._("低电压");
                        }
                        else
                        {
                            str = Math.Round(Convert.ToSingle(row["Value2"]), 1).ToString();
                        }
                        stringBuilder.Append(str.PadLeft(17, ' '));
                    }
                }
                // Each row ends with CRLF, so the returned text ends with a line break even when
                // RecordDT has no rows, right after the header line.
                stringBuilder.Append("\r\n");
            }
            return stringBuilder.ToString();
        }
    }
}
