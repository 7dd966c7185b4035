/*
 * Builds and writes the plain-text data report for a device's records. ExportTxt takes the first
 * Parameters in the list, picks the USB builder or the serial builder spliceTxtContentCom by its
 * protocol mode, appends the FDA signature and audit sections when that module is enabled, and
 * writes the result to a file. spliceTxtContentCom lays the report out as a centred title, one
 * "name:value" line per setting and statistic through formateParStr, the alarm limit rows, and a
 * space-padded table with one line per record row. GetMarkRecord stands apart: it shortens a mark
 * text for one model with a built-in sensor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using LanroVel.Models;

namespace LanroVel.Utils
{
    internal partial class ExportReport
    {

        /// <summary>
        /// 拼接导出的串口报告的数据
        /// </summary>
        public string spliceTxtContentCom(Parameters LanroVelar)
        {
            // Any exception while building the report is passed on to the caller, which reports
            // the export as failed.
            Encoding encoding = System.Text.Encoding.GetEncoding("gb2312");
            // A one-character string, so space.PadRight(n) or space.PadLeft(n) yields n spaces for
            // any n of at least 1.
            string space = " ";
            char paddingChar = ' ';

            StringBuilder am_txt = new StringBuilder();
            // The starting 40 is replaced at once by the width derived from the title.
            int lineWidth = 40;
            // The title is centred near column 45: in gb2312 each Chinese character takes two
            // bytes, matching its two columns in a fixed-width font, so half the byte count is the
            // title's half-width. For the untranslated four-character title that is 8 bytes, 45 -
            // 4 = 41 spaces, plus 4 characters makes 45, and the extra 15 gives lineWidth 60. A
            // translated title of 92 or more bytes makes the width negative and PadRight throws.
            lineWidth = (space.PadRight(45 - encoding.GetBytes(T._("数据报告")).Length / 2, paddingChar) + T._("数据报告")).Length + 15;
            am_txt.Append(space.PadRight(45 - encoding.GetBytes(T._("数据报告")).Length / 2, paddingChar) + T._("数据报告") + Environment.NewLine);

            // Indents the creation stamp by lineWidth spaces (60 in the example) to push it to the
            // right; DateTime.Now is the moment of export, not a record time.
            am_txt.Append(space.PadLeft(lineWidth, paddingChar) + T._("文件创建于:") + DateTime.Now.ToString(LanroVel.Consts.Default.DateTimeFormat) + Environment.NewLine);
            // Each setting line begins with CRLF, which ends the line before it, and reads as
            // "label:value" without a space.
            am_txt.Append("\r\n" + formateParStr(T._("设备型号"), LanroVelar.ModelDesc));
            am_txt.Append("\r\n" + formateParStr(T._("序列号"), LanroVelar.SerialNum));
            am_txt.Append("\r\n" + formateParStr(T._("行程描述"), LanroVelar.TravelDesc));
            am_txt.Append("\r\n" + formateParStr(T._("记录间隔"), LanroVelar.IntervalDesc));
            am_txt.Append("\r\n" + formateParStr(T._("启动时间"), LanroVelar.LoggerStartTimeDSC));
            am_txt.Append("\r\n" + formateParStr(T._("按键停止"), LanroVelar.ButtonStopAllowDesc));

            // Optional settings show the device's description only when their availability flag is
            // set, and NotApplicable otherwise; the storage and interval checks test the negated
            // flag and the alarm-tone check the plain flag, with the same outcome.
            if (!LanroVelar.StroageModelAvailable)
            {
                am_txt.Append("\r\n" + formateParStr(T._("存储方式"), Consts.Default.NotApplicable));
            }
            else
            {
                am_txt.Append("\r\n" + formateParStr(T._("存储方式"), LanroVelar.StroageModelDesc));
            }

            if (LanroVelar.AlarmToneAllowAvailable)
            {
                am_txt.Append("\r\n" + formateParStr(T._("报警音"), LanroVelar.AlarmToneAllowDesc));
            }
            else
            {
                am_txt.Append("\r\n" + formateParStr(T._("报警音"), Consts.Default.NotApplicable));
            }

            if (!LanroVelar.IntervalShortenedAvailable)
            {
                am_txt.Append("\r\n" + formateParStr(T._("超限间隔缩短"), Consts.Default.NotApplicable));
            }
            else
            {
                am_txt.Append("\r\n" + formateParStr(T._("超限间隔缩短"), LanroVelar.IntervalShortenedDesc));
            }
            am_txt.Append("\r\n" + formateParStr(T._("已记录次数"), LanroVelar.RecordsNumberActual.ToString()));
            am_txt.Append("\r\n" + formateParStr(T._("平均动力学温度(MKT)"), LanroVelar.MKTDSC));
            am_txt.Append("\r\n" + formateParStr(T._("首条记录时间"), LanroVelar.FirstRecordTimeDSC));
            am_txt.Append("\r\n" + formateParStr(T._("末条记录时间"), LanroVelar.LastRecordTIimeDSC));

            // Each statistic row shows the temperature text with its unit and, when sensor 2 is
            // enabled, a slash and the humidity text with its unit. Each part on its own becomes
            // NotApplicable when its raw value equals ErrorValueSoftware, so a missing humidity
            // maximum gives the temperature with unit, "/", then NotApplicable.
            string strValue = string.Empty;
            // 最大值
            if (LanroVelar.MaxTemValue == Consts.Default.ErrorValueSoftware)
            {
                strValue = Consts.Default.NotApplicable;
            }
            else
            {
                strValue = LanroVelar.MaxTemDSC + Consts.Public.Sensor1Unit;
            }

            if (LanroVelar.Sensor2AlarmAviable)
            {
                if (LanroVelar.MaxHumiValue == Consts.Default.ErrorValueSoftware)
                {
                    strValue += "/" + Consts.Default.NotApplicable;
                }
                else
                {
                    strValue += "/" + LanroVelar.MaxHumiDSC + Consts.Public.Sensor2Unit;
                }
            }
            am_txt.Append("\r\n" + formateParStr(T._("最大值") + "(" + Consts.Public.Sensor1Name + ")", strValue));
            // 最小值
            strValue = string.Empty;
            // Same layout as the maximum row, using the minimum values.
            if (LanroVelar.MinTemValue == Consts.Default.ErrorValueSoftware)
            {
                strValue = Consts.Default.NotApplicable;
            }
            else
            {
                strValue = LanroVelar.MinTemDSC + Consts.Public.Sensor1Unit;
            }

            if (LanroVelar.Sensor2AlarmAviable)
            {
                if (LanroVelar.MinHumiValue == Consts.Default.ErrorValueSoftware)
                {
                    strValue += "/" + Consts.Default.NotApplicable;
                }
                else
                {
                    strValue += "/" + LanroVelar.MinHumiDSC + Consts.Public.Sensor2Unit;
                }
            }
            am_txt.Append("\r\n" + formateParStr(T._("最小值") + "(" + Consts.Public.Sensor1Name + ")", strValue));
            // 平均值
            strValue = string.Empty;
            // Same layout again, using the average values.
            if (LanroVelar.AverageTemValue == Consts.Default.ErrorValueSoftware)
            {
                strValue = Consts.Default.NotApplicable;
            }
            else
            {
                strValue = LanroVelar.AverageTemDSC + Consts.Public.Sensor1Unit;
            }

            if (LanroVelar.Sensor2AlarmAviable)
            {
                if (LanroVelar.AverageHumiValue == Consts.Default.ErrorValueSoftware)
                {
                    strValue += "/" + Consts.Default.NotApplicable;
                }
                else
                {
                    strValue += "/" + LanroVelar.AverageHumiDSC + Consts.Public.Sensor2Unit;
                }
            }
            am_txt.Append("\r\n" + formateParStr(T._("平均值") + "(" + Consts.Public.Sensor1Name + ")", strValue));
            // 首次报警时间
            strValue = string.Empty;
            // The temperature's first alarm, then the humidity's after a slash.
            strValue = LanroVelar.FirstTiggeredTempDSC.ToString();
            // No error-value check is made for the first-alarm texts; they are printed as given.
            if (LanroVelar.Sensor2AlarmAviable)
            {
                strValue += "/" + LanroVelar.FirstTiggeredHumiDSC;
            }
            am_txt.Append("\r\n" + formateParStr(T._("首次报警"), strValue));
            am_txt.Append("\r\n" + formateParStr(T._("持续时间"), LanroVelar.ElapsedTimeDesc.ToString()));
            // Reused for each limit row and cleared before the next, so one row's text never
            // carries into another.
            StringBuilder spliceRow = new StringBuilder();

            am_txt.Append("\r\n");
            spliceRow.Append(T._("高于1:") + "(" + Consts.Public.Sensor1Name + ")");
            // Index 0 is the first upper limit. When it equals the unused value from
            // UnsedUpperSensor1, NotApplicable follows the label directly; otherwise the limit
            // with its unit and then the alarm status follow, each after four spaces.
            if (LanroVelar.UpperLimitTempValue[0] == Consts.Public.UnsedUpperSensor1(LanroVelar))
            {
                spliceRow.Append(Consts.Default.NotApplicable);
            }
            else
            {
                spliceRow.Append("    " + LanroVelar.UpperLimitTempDSC[0] + Consts.Public.Sensor1Unit);
                spliceRow.Append("    " + LanroVelar.AlarmStatusUpTempDesc[0]);
            }
            am_txt.Append(spliceRow + "\r\n");
            spliceRow.Clear();

            spliceRow.Append(T._("低于1:") + "(" + Consts.Public.Sensor1Name + ")");
            // Same test for the first lower limit, against UnsedLowerSensor1.
            if (LanroVelar.LowerLimitTempValue[0] == Consts.Public.UnsedLowerSensor1(LanroVelar))
            {
                spliceRow.Append(Consts.Default.NotApplicable);
            }
            else
            {
                spliceRow.Append("    " + LanroVelar.LowerLimitTempDSC[0] + Consts.Public.Sensor1Unit);
                spliceRow.Append("    " + LanroVelar.AlarmStatusDownTempDesc[0]);
            }
            am_txt.Append(spliceRow + "\r\n");

            // The humidity limit rows are written only when sensor 2 is enabled, with the same
            // layout as the temperature rows.
            if (LanroVelar.Sensor2AlarmAviable)
            {
                spliceRow.Clear();
                spliceRow.Append(T._("高于1:") + "(" + Consts.Public.Sensor2Name + ")");
                // The humidity limits are compared against the sensor 2 unused-limit values.
                if (LanroVelar.UpperLimitHumiValue[0] == Consts.Public.UnsedUpperSensor2(LanroVelar))
                {
                    spliceRow.Append(Consts.Default.NotApplicable);
                }
                else
                {
                    spliceRow.Append("    " + LanroVelar.UpperLimitHumiDSC[0] + Consts.Public.Sensor2Unit);
                    spliceRow.Append("    " + LanroVelar.AlarmStatusUpHumiDesc[0]);
                }
                am_txt.Append(spliceRow + "\r\n");

                spliceRow.Clear();
                spliceRow.Append(T._("低于1:") + "(" + Consts.Public.Sensor2Name + ")");
                if (LanroVelar.LowerLimitHumiValue[0] == Consts.Public.UnsedLowerSensor2(LanroVelar))
                {
                    spliceRow.Append(Consts.Default.NotApplicable);
                }
                else
                {
                    spliceRow.Append("    " + LanroVelar.LowerLimitHumiDSC[0] + Consts.Public.Sensor2Unit);
                    spliceRow.Append("    " + LanroVelar.AlarmStatusDownHumiDesc[0]);
                }
                am_txt.Append(spliceRow + "\r\n");
            }


            //插入2个空行
            am_txt.Append("\r\n");
            am_txt.Append("\r\n");
            // Header labels are right-aligned into fixed widths. The time column is 30 wide when
            // IsWin10 is set and 26 otherwise, and each unit follows its label with no space
            // between them.
            if (LanroVelar.Sensor2AlarmAviable)
            {
                am_txt.Append(T._("序号").PadLeft(10, ' ')
                + T._("时间").PadLeft(IsWin10 ? 30 : 26, ' ')
                + T._("温度").PadLeft(7, ' ')
                + Consts.Public.Sensor1Unit + T._("湿度").PadLeft(10, ' ') + Consts.Public.Sensor2Unit + "\r\n");
            }
            else
            {
                am_txt.Append(T._("序号").PadLeft(10, ' ')
                + T._("时间").PadLeft(IsWin10 ? 30 : 26, ' ')
                + T._("温度").PadLeft(IsWin10 ? 10 : 8, ' ')
                + Consts.Public.Sensor1Unit + "\r\n");
            }


            // One table line per row of RecordDT, in its current order; with no rows only the
            // header appears. The columns Id, Time and Value1, plus Value2 when sensor 2 is
            // enabled, must exist, or the lookup throws to the caller.
            foreach (System.Data.DataRow row in LanroVelar.RecordDT.Rows)
            {
                am_txt.Append(row["Id"].ToString().PadLeft(10, ' '));
                // If Time holds a DateTime, ToString uses the current culture's default format,
                // not the Consts.Default.DateTimeFormat used for the creation stamp.
                am_txt.Append(row["Time"].ToString().PadLeft(30, ' '));

                string columeValue = string.Empty;

                // A missing value and the software error value both print as the translated NC
                // text.
                if (row["Value1"] is DBNull)
                {
                    columeValue = T._("NC");
                }
                else
                {
                    // The direct float cast assumes the column holds float values, and a
                    // different numeric type throws. That throw is passed on to the caller.
                    if ((float)row["Value1"] == Consts.Default.ErrorValueSoftware)
                    {
                        columeValue = T._("NC");
                    }
                    else
                    {
                        // Rounded to one decimal place, with the default to-even rule at
                        // midpoints, so 23.46 becomes 23.5; it is written with the current
                        // culture's decimal separator.
                        columeValue = Math.Round(Convert.ToSingle(row["Value1"]), 1).ToString();
                    }
                }
                // Right-aligned in 10 characters; a longer value is not cut, which shifts the
                // columns after it.
                am_txt.Append(columeValue.PadLeft(10, ' '));

                if (LanroVelar.Sensor2AlarmAviable)
                {
                    if (row["Value2"] is DBNull)
                    {
                        columeValue = T._("NC");
                    }
                    else
                    {
                        if ((float)row["Value2"] == Consts.Default.ErrorValueSoftware)
                        {
                            columeValue = T._("NC");
                        }
                        else
                        {
                            columeValue = Math.Round(Convert.ToSingle(row["Value2"]), 1).ToString();
                        }
                    }
                    // Humidity is right-aligned in 15 characters by the same rule.
                    am_txt.Append(columeValue.PadLeft(15, ' '));
                }

                am_txt.Append("\r\n");
            }
            return am_txt.ToString();
        }

        /// <summary>
        /// 格式转换
        /// </summary>
        private string formateParStr(string name, string value)
        {
            // Gives "name:value"; a null value gives "name:" because string.Format writes null as
            // empty.
            return string.Format("{0}:{1}", name, value);
        }

        /// <summary>
        /// 导出原始txt文件
        /// </summary>
        public bool ExportTxt(List<Parameters> ListPar, string filePath)
        {
            // Any failure is caught and reported only as false: an empty or null list, a builder
            // exception, a bad path or an I/O error. Nothing is written when building fails, since
            // the file is opened only after the text is complete.
            try
            {
                string txt = string.Empty;
                // Only the first Parameters in the list is exported; any others are ignored.
                if (ListPar[0].DeviceProtocolMode == Consts.Enums.ProtocolMode.USB)
                {
                    txt = spliceTxtContentUsb(ListPar[0]);
                }
                else
                {
                    txt = spliceTxtContentCom(ListPar[0]);
                }

                // The signature and audit sections follow the record table. Each generator returns
                // an empty string when it has nothing to show, and then the text stays unchanged.
                if (Consts.Public.EnableFDAModule)
                {
                    var SignInfoTxt = genFdaSignInfos4Txt(ListPar[0]);
                    var FDAInfoTxt = genFdaUserLogs4Txt(ListPar[0]);
                    txt += SignInfoTxt;
                    txt += FDAInfoTxt;
                }

                // The file is created anew, so exporting again to the same path replaces the
                // report. Text is written in the system default ANSI code page.
                using (FileStream fs = new FileStream(filePath, FileMode.Create))
                using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                {
                    // One more CRLF ends the report.
                    sw.Write(txt + "\r\n");
                    sw.Flush();
                    sw.Close();
                    fs.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 生成FDA签名txt格式
        /// </summary>
        string genFdaSignInfos4Txt(Parameters p)
        {
            // Returns an empty string when the FDA module is off or there are no signatures, so
            // the caller can append the result unconditionally. Otherwise the section is a blank
            // line, a title, a header row and one row per signature, in the order getSignInfos
            // returns.
            if (!Consts.Public.EnableFDAModule)
            {
                return string.Empty;
            }

            var signInfos = getSignInfos(p);
            if (signInfos.Count == 0)
            {
                return string.Empty;
            }
            var strBuilder = new StringBuilder();
            strBuilder.AppendLine();
            strBuilder.AppendLine(T._("签名信息"));

            // The "zh" language gets its own header widths; the data rows below use the same
            // widths, 10, 15, 15 and 18, for every language.
            switch (T.CurrLang)
            {
                case "zh":
                    strBuilder.Append(T._("序号").PadRight(8, ' '));
                    strBuilder.Append(T._("用户名").PadRight(12, ' '));
                    strBuilder.Append(T._("真实姓名").PadRight(11, ' '));
                    strBuilder.Append(T._("签注").PadRight(18, ' '));
                    strBuilder.AppendLine(T._("签名时间").PadRight(15, ' '));
                    break;

                default:
                    strBuilder.Append(T._("序号").PadRight(10, ' '));
                    strBuilder.Append(T._("用户名").PadRight(15, ' '));
                    strBuilder.Append(T._("真实姓名").PadRight(15, ' '));
                    strBuilder.Append(T._("签注").PadRight(20, ' '));
                    strBuilder.AppendLine(T._("签名时间").PadRight(15, ' '));
                    break;
            }

            foreach (var info in signInfos)
            {
                // A null user name, full name or meaning throws here; ExportTxt turns that into
                // false.
                strBuilder.Append(info.Index.ToString().PadRight(10, ' '));
                strBuilder.Append(info.Username.PadRight(15, ' '));
                strBuilder.Append(info.Fullname.PadRight(15, ' '));
                strBuilder.Append(info.Meaning.PadRight(18, ' '));
                // The time is the last column and is not padded.
                strBuilder.Append(info.Time.ToString(LanroVel.Consts.Default.DateTimeFormat));
                strBuilder.AppendLine();
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// 生成FDA审核信息
        /// </summary>
        string genFdaUserLogs4Txt(Parameters p)
        {
            // Same empty-string rules as the signature section, here for the audit log entries
            // from getLogInfos.
            if (!Consts.Public.EnableFDAModule)
            {
                return string.Empty;
            }

            var logInfos = getLogInfos(p);
            if (logInfos.Count == 0)
            {
                return string.Empty;
            }

            var strBuilder = new StringBuilder();
            strBuilder.AppendLine();
            strBuilder.AppendLine(T._("审计"));

            switch (T.CurrLang)
            {
                case "zh":
                    strBuilder.Append(T._("时间").PadRight(23, ' '));
                    strBuilder.Append(T._("用户名").PadRight(12, ' '));
                    strBuilder.Append(T._("操作").PadRight(21, ' '));
                    strBuilder.AppendLine(T._("详情"));
                    break;

                default:
                    strBuilder.Append(T._("时间").PadRight(25, ' '));
                    strBuilder.Append(T._("用户名").PadRight(15, ' '));
                    strBuilder.Append(T._("操作").PadRight(20, ' '));
                    strBuilder.AppendLine(T._("详情"));
                    break;
            }

            foreach (var info in logInfos)
            {
                // Each entry has the time padded to 25, the user name to 15, the action passed
                // through T._ so it appears in the current language and padded to 18, then the
                // details as stored.
                strBuilder.Append(info.CreatedAt.ToString(LanroVel.Consts.Default.DateTimeFormat).PadRight(25, ' '));
                strBuilder.Append(info.Username.PadRight(15, ' '));
                strBuilder.Append(T._(info.Action).PadRight(18, ' '));
                strBuilder.Append(info.Details);
                strBuilder.AppendLine();
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// 获取特定参数的标注
        /// </summary>
        public string GetMarkRecord(USBParameters uSBParameters, string markRecord)
        {
            // Only for a GSP08A whose temperature sensor is described as built-in is the text cut
            // after its first "°C", so "12.3°C/45%" becomes "12.3°C". Other models, the two-space
            // text, and texts with no "°C" or with "°C" at the very start come back unchanged.
            string str = markRecord;

            try
            {
                if (uSBParameters.ModelValue == Consts.ModelType.GSP08A &&
                           uSBParameters.SensorTypeTempDesc == T._("内置"))
                {
                    if (str != "  ")
                    {
                        int index = str.IndexOf("°C");
                        // IndexOf returns -1 when "°C" is missing and 0 when the text starts with
                        // it; both fail index > 0 and leave the text as it was.
                        if (index > 0 && index < str.Length)
                        {
                            // Remove(index) keeps everything before "°C", and the unit is then
                            // added back, so the result ends exactly at the first "°C".
                            string strtemp = str.Remove(index);
                            if (index < str.Length)
                            {
                                strtemp += "°C";
                            }
                            str = strtemp;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, such as one from a null argument, returns the mark text as passed
                // in.
                return markRecord;
            }
            return str;
        }
    }
}
