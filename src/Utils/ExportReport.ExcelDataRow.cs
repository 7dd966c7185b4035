/*
 * Writes one exported logger record into a row of an old-format Excel sheet through NPOI, and
 * counts the data columns for an export. DataTableExcel first picks one matched pair of styles:
 * one for the record cells and one for the time cell. The pair depends on the record's Value1
 * status codes, the alarm limits, the Value2 limits and the Mark flag. It then fills cells left to
 * right from the given column: Id, time, a status or value cell, an optional Value2 cell and an
 * optional illumination cell. dataTableColumnNumber derives a column count from the same model,
 * sensor-type and illumination settings, and neither method keeps state between calls.
 */
using System;
using System.Data;
using NPOI.HSSF.UserModel;
using LanroVel.Consts;

namespace LanroVel.Utils
{
    #region 数据表导出Excel类
    partial class ExportReport
    {


        //数据表导出 Excel
        #region 数据表导出Excel


        // 导出成Excel
        private NPOI.HSSF.UserModel.HSSFRow DataTableExcel(LanroVel.Models.Parameters loggerPar, NPOI.HSSF.UserModel.HSSFSheet sheet, int rowIndex, DataRow row, NPOI.HSSF.UserModel.HSSFCellStyle cellStylePause, NPOI.HSSF.UserModel.HSSFCellStyle dateStylePause, NPOI.HSSF.UserModel.HSSFCellStyle cellStyleUp, NPOI.HSSF.UserModel.HSSFCellStyle dateStyleUp, NPOI.HSSF.UserModel.HSSFCellStyle cellStyleNormal, NPOI.HSSF.UserModel.HSSFCellStyle dateStyleNormal, NPOI.HSSF.UserModel.HSSFCellStyle cellStyleDown, NPOI.HSSF.UserModel.HSSFCellStyle dateStyleDown, NPOI.HSSF.UserModel.HSSFCellStyle cellStyleMark, NPOI.HSSF.UserModel.HSSFCellStyle dateStyleMark
            , ref NPOI.HSSF.UserModel.HSSFRow hssfrow, int excelColumnIndex)

        {

            // hr is the row object passed by ref and is never reassigned, so the returned row and
            // the caller's row are one object.
            NPOI.HSSF.UserModel.HSSFRow hr = hssfrow;
            // Normal is the fallback pair; every branch below sets cellStyle and dateStyle
            // together, so the record cells and the time cell always show the same state.
            HSSFCellStyle cellStyle = cellStyleNormal;
            HSSFCellStyle dateStyle = dateStyleNormal;

            // A DBNull Value1 marks a low-voltage record: it keeps the style chosen so far (the
            // normal style unless Mark applies) and its time cell shows the low-voltage text
            // instead of a time.
            object val = row["Value1"];
            if (!(val is DBNull))
            {
                // Value1 codes are checked in order: Default.ErrorValueSoftware, -1001 or a set
                // Pause flag choose the pause pair, -1002 chooses the up pair, and only an
                // ordinary reading reaches the limit checks; the casts expect the column to hold
                // floats.
                if ((float)row["Value1"] == Default.ErrorValueSoftware || (float)row["Value1"] == -1001f || (bool)row["Pause"])
                {
                    cellStyle = cellStylePause;
                    dateStyle = dateStylePause;
                }
                else if ((float)row["Value1"] == -1002f)
                {
                    cellStyle = cellStyleUp;
                    dateStyle = dateStyleUp;
                }
                else
                {
                    // When the temperature alarm mode is the translated no-alarm text, no limits
                    // are compared and the pair stays normal, Value2 included.
                    if (loggerPar.AlarmModeTempDesc == T._("无报警"))
                    {
                        cellStyle = cellStyleNormal;
                        dateStyle = dateStyleNormal;
                    }
                    else
                    {
                        // Only element 0 of each limit array is compared, and a value equal to a
                        // limit stays normal, e.g. upper limit 8.0 with Value1 8.0 stays normal
                        // while 8.1 becomes up.
                        if ((float)row["Value1"] > loggerPar.UpperLimitTempValue[0])
                        {
                            cellStyle = cellStyleUp;
                            dateStyle = dateStyleUp;
                        }
                        else if ((float)row["Value1"] < loggerPar.LowerLimitTempValue[0])
                        {
                            cellStyle = cellStyleDown;
                            dateStyle = dateStyleDown;
                        }
                        else
                        {
                            cellStyle = cellStyleNormal;
                            dateStyle = dateStyleNormal;
                        }

                        if (loggerPar.Sensor2AlarmAviable)
                        {
                            // Value2 takes part unless the model is GSP08A with the internal
                            // sensor type; the same test decides below whether a Value2 cell is
                            // written.
                            if (loggerPar.ModelValue != ModelType.GSP08A || loggerPar.SensorTypeTempDesc != T._("内置"))
                            {
                                try
                                {
                                    // Value2 is consulted only while temperature has left the pair
                                    // at normal, so a temperature alarm wins over a Value2 alarm.
                                    if (cellStyle == cellStyleNormal)
                                    {
                                        if (!(row["Value2"] is DBNull))
                                        {
                                            if ((float)row["Value2"] > loggerPar.UpperLimitHumiValue[0])
                                            {
                                                cellStyle = cellStyleUp;
                                                dateStyle = dateStyleUp;
                                            }
                                            else if ((float)row["Value2"] < loggerPar.LowerLimitHumiValue[0])
                                            {
                                                cellStyle = cellStyleDown;
                                                dateStyle = dateStyleDown;
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // The cast fails before any assignment, so a failed Value2
                                    // read leaves the pair at normal.
                                    cellStyle = cellStyleNormal;
                                    dateStyle = dateStyleNormal;
                                }
                            }
                        }
                    }
                }
            }

            // Mark is tested last and overrides every pause, alarm or normal choice, including for
            // a DBNull Value1.
            if ((bool)row["Mark"])
            {
                cellStyle = cellStyleMark;
                dateStyle = dateStyleMark;
            }

            // Id goes in the starting column and the time in the next; each further cell advances
            // excelColumnIndex by one, so the last column used depends on which branches run.
            NPOI.HSSF.UserModel.HSSFCell hCell = (HSSFCell)hr.CreateCell(excelColumnIndex);
            String str = row["Id"].ToString();
            hCell.SetCellValue(str);
            hCell.CellStyle = cellStyle;

            excelColumnIndex++;
            NPOI.HSSF.UserModel.HSSFCell hCellTime = (HSSFCell)hr.CreateCell(excelColumnIndex);

            String strTime;

            if (val is DBNull)
            {
                strTime = T._("低电压");
            }
            else if ((float)row["Value1"] == -1002f)
            {
                // A -1002 record still shows its time here; its low-voltage text goes in the value
                // cell instead.
                strTime = Convert.ToDateTime(row["Time"]).ToString(Default.DateTimeFormat);
            }
            else
            {
                strTime = Convert.ToDateTime(row["Time"]).ToString(Default.DateTimeFormat);
            }


            hCellTime.SetCellValue(strTime);

            hCellTime.CellStyle = dateStyle;
            // Pause is tested first and applies even when Value1 is DBNull; a DBNull Value1
            // without Pause writes no cell here, so any following cell lands right after the time.
            if ((bool)row["Pause"])
            {
                excelColumnIndex++;
                NPOI.HSSF.UserModel.HSSFCell hCellpausecommand = (HSSFCell)hr.CreateCell(excelColumnIndex);
                hCellpausecommand.SetCellValue(T._("暂停"));
                hCellpausecommand.CellStyle = cellStyle;
            }
            else if (!(val is DBNull))
            {
                if ((float)row["Value1"] == -1001f)
                {
                    excelColumnIndex++;
                    NPOI.HSSF.UserModel.HSSFCell hCellpausecommand = (HSSFCell)hr.CreateCell(excelColumnIndex);
                    hCellpausecommand.SetCellValue(T._("USB"));
                    hCellpausecommand.CellStyle = cellStyle;
                }
                else if ((float)row["Value1"] == Default.ErrorValueSoftware)
                {
                    excelColumnIndex++;
                    NPOI.HSSF.UserModel.HSSFCell hCellpausecommand = (HSSFCell)hr.CreateCell(excelColumnIndex);
                    hCellpausecommand.SetCellValue(T._("NC"));
                    hCellpausecommand.CellStyle = cellStyle;
                }
                else if ((float)row["Value1"] == -1002f)
                {
                    excelColumnIndex++;
                    NPOI.HSSF.UserModel.HSSFCell hCellpausecommand = (HSSFCell)hr.CreateCell(excelColumnIndex);
                    hCellpausecommand.SetCellValue(T._("低电压"));
                    hCellpausecommand.CellStyle = cellStyle;
                }
                else
                {
                    excelColumnIndex++;
                    NPOI.HSSF.UserModel.HSSFCell hCellval1 = (HSSFCell)hr.CreateCell(excelColumnIndex);
                    // Stored as a number, not text, e.g. a reading of 23.46 becomes 23.5.
                    double val1 = Math.Round(Convert.ToSingle(row["Value1"]), 1);   //解决Excel单元格温度保留一位小数问题
                    hCellval1.SetCellValue(val1);
                    hCellval1.CellStyle = cellStyle;
                }
            }

            if (loggerPar.Sensor2AlarmAviable)
            {
                if (loggerPar.ModelValue != ModelType.GSP08A || loggerPar.SensorTypeTempDesc != T._("内置"))
                {
                    excelColumnIndex++;
                    NPOI.HSSF.UserModel.HSSFCell hCellval2 = (HSSFCell)hr.CreateCell(excelColumnIndex);
                    // The Value2 cell repeats the status word derived from Pause and Value1, so a
                    // status record shows it in both value columns.
                    if ((bool)row["Pause"])
                    {
                        hCellval2.SetCellValue(T._("暂停"));
                        hCellval2.CellStyle = cellStyle;
                    }
                    else if (val is DBNull)
                    {
                        hCellval2.SetCellValue(T._("低电压"));
                        hCellval2.CellStyle = cellStyle;
                    }
                    else if ((float)row["Value1"] == -1001f)
                    {
                        hCellval2.SetCellValue(T._("USB"));
                        hCellval2.CellStyle = cellStyle;
                    }
                    else if ((float)row["Value1"] == Default.ErrorValueSoftware)
                    {
                        hCellval2.SetCellValue(T._("NC"));
                        hCellval2.CellStyle = cellStyle;
                    }
                    else if ((float)row["Value1"] == -1002f)
                    {
                        hCellval2.SetCellValue(T._("低电压"));
                        hCellval2.CellStyle = cellStyle;
                    }
                    else
                    {
                        try
                        {
                            // Convert.ToSingle throws on a DBNull or unconvertible Value2, and the
                            // catch writes NC in its place.
                            double val2 = Math.Round(Convert.ToSingle(row["Value2"]), 1);   //解决Excel单元格湿度保留一位小数问题
                            hCellval2.SetCellValue(val2);
                            hCellval2.CellStyle = cellStyle;
                        }
                        catch (Exception)
                        {
                            hCellval2.SetCellValue(T._("NC"));
                            hCellval2.CellStyle = cellStyle;
                        }
                    }
                }
            }

            if (loggerPar.IlluminationAviable)
            {
                excelColumnIndex++;
                NPOI.HSSF.UserModel.HSSFCell hCellIllumination = (HSSFCell)hr.CreateCell(excelColumnIndex);
                // Equals runs on the stored object, so only a string "1" matches; any other value,
                // a numeric 1 included, leaves the cell empty.
                if (row["Illumination"].Equals("1"))
                {
                    hCellIllumination.SetCellValue(LanroVel.Consts.Default.illuminationSymbol);
                    hCellIllumination.CellStyle = cellStyle;
                }
                else
                {
                    hCellIllumination.SetCellValue(string.Empty);
                    hCellIllumination.CellStyle = cellStyle;
                }
            }
            // Returning the row lets callers chain on it, though it is the same object they passed
            // in.
            return hr;

        }




        /// <summary>
        /// Returns a count from 2 to 4 derived only from the model, the sensor settings and whether
        /// illumination is on.
        /// </summary>
        private int dataTableColumnNumber(LanroVel.Models.Parameters loggerPar)
        {
            int excelColumnCount = 3;
            bool IlluminationAviable = false;

            // IlluminationAviable is read only when Public.ContainProperty reports it on
            // loggerPar; otherwise illumination counts as off.
            if (Public.ContainProperty(loggerPar, "IlluminationAviable"))
            {
                if (loggerPar.IlluminationAviable)
                {
                    IlluminationAviable = true;
                }
            }
            // For GSP08A the internal sensor type gives 2 and any other type 3, plus one for
            // illumination, e.g. internal with illumination gives 3.
            if (loggerPar.ModelValue == ModelType.GSP08A)
            {
                if (loggerPar.SensorTypeTempDesc == T._("内置"))
                {
                    excelColumnCount = 2;

                }
                else
                {
                    excelColumnCount = 3;
                }

                if (IlluminationAviable)
                {
                    excelColumnCount++;
                }
            }
            else
            {
                // Other models: SensorNumberValue 0 or 3 gives 3, or 4 with illumination; 1 or 2
                // gives 2, or 3 with illumination; any other value keeps the starting 3 whatever
                // the illumination.
                if (loggerPar.SensorNumberValue == 0 || loggerPar.SensorNumberValue == 3)
                {
                    if (IlluminationAviable)
                    {
                        excelColumnCount = 4;
                    }
                }
                if (loggerPar.SensorNumberValue == 0 || loggerPar.SensorNumberValue == 3)
                {
                    if (!IlluminationAviable)
                    {
                        excelColumnCount = 3;
                    }
                }
                if (loggerPar.SensorNumberValue == 1 || loggerPar.SensorNumberValue == 2)
                {
                    if (IlluminationAviable)
                    {
                        excelColumnCount = 3;
                    }
                }
                if (loggerPar.SensorNumberValue == 1 || loggerPar.SensorNumberValue == 2)
                {
                    if (!IlluminationAviable)
                    {
                        excelColumnCount = 2;
                    }
                }
            }
            return excelColumnCount;

        }








        #endregion








    }



    #endregion
}
