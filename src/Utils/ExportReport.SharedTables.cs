/*
 * Builds the tables that the PDF and Excel exports share: a signature table and an audit-log
 * table, each with a PDF builder and an Excel writer, plus a paged PDF table of recorded readings.
 * The signature and audit tables only get content when Public.EnableFDAModule is on and their list
 * is non-empty; otherwise the PDF builders return a table with no rows and the Excel writers leave
 * the sheet untouched. getSignInfos and getLogInfos choose where those lists come from: the lists
 * carried on Parameters when EltType is set, otherwise lookups keyed by the class's parameterID
 * field. DataTablePDF reads loggerPar.RecordDT and places six groups of record columns side by
 * side, 100 rows per block.
 */
using System;
using System.Collections.Generic;

using Colors = System.Drawing.Color;
using System.Linq;

using WinForm = System.Windows.Forms;

using iTextSharp.text;
using iTextSharp.text.pdf;
using Paragraph = iTextSharp.text.Paragraph;
using ITextRectangle = iTextSharp.text.Rectangle;

using System.IO.Compression;
using System.Windows;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;

using LanroVel.Models;
using LanroVel.Consts;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace LanroVel.Utils
{
    partial class ExportReport
    {
        /// <summary>
        /// Returns a 5-column table that has a grey title row spanning all columns, a header row,
        /// and one row per signature. It returns the table with no rows when the FDA module is off
        /// or no signatures are found, so callers can add it to the document either way.
        /// </summary>
        private PdfPTable signTablePdf(BaseFont baseFont, Parameters par)
        {
            Font font = new Font(baseFont, 10);
            PdfPTable tbl = new PdfPTable(5);
            // These widths are relative, not absolute: the last column gets 30/100 of the table
            // width, which leaves room for the formatted signing time.
            tbl.SetWidths(new int[] { 10,20, 20,20, 30});

            if (Public.EnableFDAModule)
            {
                List<SignInfo> signInfos = getSignInfos( par);
                if(signInfos.Count > 0)
                {
                    // AddCell(Paragraph) copies DefaultCell's settings when the cell is added.
                    // Changing these settings here affects only the cells added after this point.
                    tbl.DefaultCell.Colspan = 5;
                    tbl.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    tbl.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
                    tbl.AddCell(new Paragraph(T._("签名信息"), font));
                    // Colspan must go back to 1 before the header cells are added. If it stayed at
                    // 5, each header would fill a whole row on its own.
                    tbl.DefaultCell.Colspan = 1;
                    tbl.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    tbl.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);
                    tbl.AddCell(new Paragraph(T._("序号"), font));
                    tbl.AddCell(new Paragraph(T._("用户名"), font));
                    tbl.AddCell(new Paragraph(T._("真实姓名"), font));
                    tbl.AddCell(new Paragraph(T._("签注"), font));
                    tbl.AddCell(new Paragraph(T._("签名时间"), font));

                    // Each signature adds exactly five cells, one per column, so every signature
                    // fills exactly one row.
                    foreach (SignInfo sign in signInfos)
                    {
                        tbl.AddCell(new Paragraph(sign.Index.ToString(), font));
                        tbl.AddCell(new Paragraph(sign.Username, font));
                        tbl.AddCell(new Paragraph(sign.Fullname, font));
                        tbl.AddCell(new Paragraph(sign.Meaning, font));
                        tbl.AddCell(new Paragraph(sign.Time.ToString(Default.DateTimeFormat), font));
                    }
                }
            }
            // If nothing was added, the table still has its 5 columns but no rows.
            return tbl;
        }

        /// <summary>
        /// Excel输出时签名信息处理
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="style"></param>
        /// <param name="signInfos"></param>
        private void signTableExcel(HSSFSheet sheet, HSSFCellStyle style, List<SignInfo> signInfos)
        {
            // Any exception thrown while the rows are built is caught and discarded. Rows already
            // created stay in the sheet.
            try
            {
                int i = 0;
                // This changes the style object passed in by the caller. Every other cell that
                // shares this style is centred as well.
                style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                // The && stops evaluation early, so signInfos.Count is never read when the FDA
                // module is off.
                if (Public.EnableFDAModule && signInfos.Count > 0)
                {
                    // The header is always written to row 0 of the given sheet, and data rows
                    // follow at 1, 2, …. The sheet is expected to hold only this table. Unlike the
                    // PDF version, there is no title row.
                    HSSFRow headerRow = (HSSFRow)sheet.CreateRow(i);

                    headerRow.HeightInPoints = 25;
                    headerRow.CreateCell(0).SetCellValue(T._("序号"));
                    headerRow.CreateCell(1).SetCellValue(T._("用户名"));
                    headerRow.CreateCell(2).SetCellValue(T._("真实姓名"));
                    headerRow.CreateCell(3).SetCellValue(T._("签注"));
                    headerRow.CreateCell(4).SetCellValue(T._("签名时间"));

                    headerRow.GetCell(0).CellStyle = style;
                    headerRow.GetCell(1).CellStyle = style;
                    headerRow.GetCell(2).CellStyle = style;
                    headerRow.GetCell(3).CellStyle = style;
                    headerRow.GetCell(4).CellStyle = style;

                    foreach (SignInfo sign in signInfos)
                    {
                        // The pre-increment moves to the next row before it is created. With three
                        // signatures, the data lands in rows 1, 2 and 3 under the header in row 0.
                        HSSFRow dataRow = (HSSFRow)sheet.CreateRow(++i);

                        dataRow.HeightInPoints = 25;
                        dataRow.CreateCell(0).SetCellValue(sign.Index.ToString());
                        dataRow.CreateCell(1).SetCellValue(sign.Username);
                        dataRow.CreateCell(2).SetCellValue(sign.Fullname);
                        dataRow.CreateCell(3).SetCellValue(sign.Meaning);
                        dataRow.CreateCell(4).SetCellValue(sign.Time.ToString(Default.DateTimeFormat));

                        dataRow.GetCell(0).CellStyle = style;
                        dataRow.GetCell(1).CellStyle = style;
                        dataRow.GetCell(2).CellStyle = style;
                        dataRow.GetCell(3).CellStyle = style;
                        dataRow.GetCell(4).CellStyle = style;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// pdf和excel文件操作记录table
        /// </summary>
        /// <param name="baseFont"></param>
        /// <param name="par"></param>
        /// <returns></returns>
		private PdfPTable recentLogsTablePDF(BaseFont baseFont, Parameters par)
        {
            // Works like signTablePdf with four columns: time, user, action and details. The
            // details column gets the largest share of the width, 45 parts out of 100.
            PdfPTable table = new PdfPTable(4);
            table.SetWidths(new int[] { 25,15,15,45});
            Font font = new Font(baseFont, 10);
            // The table stays empty unless the FDA module is enabled and getLogInfos returns at
            // least one entry.
            if (Public.EnableFDAModule)
            {
                List<UserLog> logs = getLogInfos( par);
                if(logs.Count > 0)
                {
                    table.DefaultCell.Colspan = 4;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
                    table.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
                    table.AddCell(new Paragraph(T._("审计"), font));
                    table.DefaultCell.Colspan = 1;
                    table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                    table.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);
                    table.AddCell(new Paragraph(T._("时间"), font));
                    table.AddCell(new Paragraph(T._("用户名"), font));
                    table.AddCell(new Paragraph(T._("操作"), font));
                    table.AddCell(new Paragraph(T._("详情"), font));

                    foreach (UserLog log in logs)
                    {
                        table.AddCell(new Paragraph(log.CreatedAt.ToString(Default.DateTimeFormat), font));
                        table.AddCell(new Paragraph(log.Username, font));
                        // The stored action value is passed through T._ so it appears in the UI
                        // language. Username and details are written as stored.
                        table.AddCell(new Paragraph(T._(log.Action), font));
                        table.AddCell(new Paragraph(log.Details, font));
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Excel输出时审计信息处理
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="style"></param>
        /// <param name="logs"></param>
        private void recentLogsTableEXCEL(HSSFSheet sheet, HSSFCellStyle style, List<UserLog> logs)
        {
            try
            {
                int i = 0;
                // Like signTableExcel, this centres the caller's style and writes the header to
                // row 0 with one row per log after it.
                style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                if (Public.EnableFDAModule && logs.Count > 0)
                {
                    HSSFRow headerRow = (HSSFRow)sheet.CreateRow(i);

                    headerRow.HeightInPoints = 25;
                    headerRow.CreateCell(0).SetCellValue(T._("时间"));
                    headerRow.CreateCell(1).SetCellValue(T._("用户名"));
                    headerRow.CreateCell(2).SetCellValue(T._("操作"));
                    headerRow.CreateCell(3).SetCellValue(T._("详情"));

                    headerRow.GetCell(0).CellStyle = style;
                    headerRow.GetCell(1).CellStyle = style;
                    headerRow.GetCell(2).CellStyle = style;
                    headerRow.GetCell(3).CellStyle = style;

                    foreach (UserLog log in logs)
                    {
                        HSSFRow dataRow = (HSSFRow)sheet.CreateRow(++i);

                        dataRow.HeightInPoints = 25;
                        // The parameterless ToString is used here, so the time follows the current
                        // culture's default format rather than Default.DateTimeFormat.
                        dataRow.CreateCell(0).SetCellValue(log.CreatedAt.ToString());
                        dataRow.CreateCell(1).SetCellValue(log.Username);
                        dataRow.CreateCell(2).SetCellValue(T._(log.Action));
                        dataRow.CreateCell(3).SetCellValue(log.Details);

                        dataRow.GetCell(0).CellStyle = style;
                        dataRow.GetCell(1).CellStyle = style;
                        dataRow.GetCell(2).CellStyle = style;
                        dataRow.GetCell(3).CellStyle = style;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// When EltType is set, the signatures carried on the parameters object are used. Otherwise
        /// they are loaded through db using the class field parameterID, not a value read from
        /// datalogPar. The empty list created first is replaced in both branches.
        /// </summary>
        private List<SignInfo> getSignInfos(Parameters datalogPar)
        {
            List<SignInfo> signInfos = new List<SignInfo>();
            if (datalogPar.EltType)
            {
                signInfos = datalogPar.Signs;
            }
            else
            {
                signInfos = db.GetAllSignInfos(parameterID);
            }
            return signInfos;
        }

        /// <summary>
        /// Same source choice as getSignInfos. When EltType is not set, the logs come from the
        /// logged-in user's RecentLogs, keyed by the class field parameterID.
        /// </summary>
        private List<UserLog> getLogInfos(Parameters datalogPar)
        {
            List<UserLog> logs = new List<UserLog>();
            if (datalogPar.EltType)
            {
                logs = datalogPar.Logs;
            }
            else
            {
                logs = Public.LoginUser.RecentLogs(parameterID);
            }

            return logs;

        }

        /// <summary>
        /// Returns a table whose columns repeat in six groups, one group per record column. Each
        /// group has ColNumber cells: time, Value1, and then, depending on ColNumber and
        /// illumination, Value2 and/or an illumination mark. Records fill the table in blocks of
        /// 600: 100 rows down each of the six groups.
        /// </summary>
        private PdfPTable DataTablePDF(Font fontNormal, Font fontPause, Font fontUp, Font fontDown, Font fontMark, Font fontBattery, Parameters loggerPar)
        {
            Font font;
            string str = string.Empty;

            PdfPTable logTable;
            // These first values set up an 18-column layout. The branches below replace the table
            // and the header list once dataTableColumnNumber has decided the real column count.
            int ColNumber = 3;
            List<string> headerList = new List<string>() 
            {T._("时间"),Public.Sensor1Unit,Public.Sensor2Unit};
            logTable = new PdfPTable(ColNumber * 6);
            logTable.SetWidths(new int[] { 4,5,5,4,5,5,4,5,5,4,5,5,4,5,5,4,5,5});
            bool haveIllumination = false;
            // The property is checked for existence before it is read, so a Parameters value
            // without IlluminationAviable is treated as having no illumination.
            if (Public.ContainProperty(loggerPar, "IlluminationAviable") && loggerPar.IlluminationAviable)
            {
                haveIllumination = true;
            }
            ColNumber = dataTableColumnNumber(loggerPar);
            // Four columns per group: time, sensor 1, sensor 2 and a narrow illumination column. 6
            // groups × 4 gives 24 table columns, and the widths repeat 6,4,4,2.
            if (ColNumber == 4)
            {
                logTable = new PdfPTable(ColNumber * 6);
                logTable.SetWidths(new int[]{6, 4, 4, 2, 6, 4, 4, 2, 6, 4, 4, 2, 6, 4, 4, 2, 6, 4, 4, 2, 6, 4, 4, 2 });
                headerList = new List<string>
                    (ColNumber)
                {T._("时间"),Public.Sensor1Unit,Public.Sensor2Unit, string.Empty};
            }
            else if (ColNumber == 3 && !haveIllumination)
            {
                logTable = new PdfPTable(ColNumber * 6);
                logTable.SetWidths(new int[] { 6, 4, 4, 6, 4, 4, 6, 4, 4, 6, 4, 4, 6, 4, 4, 6, 4, 4 });
                headerList = new List<string>
                    (ColNumber)
                    {T._("时间"),Public.Sensor1Unit,Public.Sensor2Unit };
            }
            else if (ColNumber == 3 && haveIllumination)
            {
                // With illumination and three columns, the third column holds the illumination
                // symbol instead of sensor 2, so its header is blank.
                logTable = new PdfPTable(ColNumber * 6);
                logTable.SetWidths(new int[] { 6, 4, 4, 6, 4, 4, 6, 4, 4, 6, 4, 4, 6, 4, 4, 6, 4, 4 });
                headerList = new List<string>
                    (ColNumber)
                {T._("时间"),Public.Sensor1Unit, string.Empty };
            }
            else if (ColNumber == 2)
            {
                // Two columns per group (time and sensor 1) give 12 table columns of equal width.
                logTable = new PdfPTable(ColNumber * 6);
                logTable.SetWidths(new int[] { 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8 });
                headerList = new List<string>
                    (ColNumber)
                    {T._("时间"),Public.Sensor1Unit };
            }
            logTable.DefaultCell.FixedHeight = 7.8f;
            logTable.DefaultCell.Padding = 0.0f;

            // The header text is chosen from i modulo ColNumber. With ColNumber 3, i = 1,2,3,4…
            // maps to remainders 1,2,0,1…, which give headerList[0],[1],[2],[0]…. Remainder 1
            // marks the start of a group and gets a left border; remainder 0 marks the end and
            // gets a right border.
            for (int i = 1; i <= ColNumber * 6; i++)
            {
                if (i % ColNumber == 1)
                {
                    PdfPCell cell = new PdfPCell(new Paragraph(headerList[0], fontNormal));
                    cell.Padding = 0.5f;
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    cell.FixedHeight = 7.7f;
                    cell.Border = ITextRectangle.LEFT_BORDER + ITextRectangle.TOP_BORDER + ITextRectangle.BOTTOM_BORDER;
                    logTable.AddCell(cell);
                }
                else if (i % ColNumber == 0)
                {
                    PdfPCell cell = new PdfPCell(new Paragraph(headerList[ColNumber - 1], fontNormal));
                    cell.Padding = 0.5f;
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    cell.FixedHeight = 7.7f;
                    cell.Border = ITextRectangle.RIGHT_BORDER + ITextRectangle.TOP_BORDER + ITextRectangle.BOTTOM_BORDER;
                    logTable.AddCell(cell);
                }
                else
                {
                    PdfPCell cell = new PdfPCell(new Paragraph(headerList[i % ColNumber - 1], fontNormal));
                    cell.Padding = 0.5f;
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    cell.FixedHeight = 7.7f;
                    cell.Border = ITextRectangle.TOP_BORDER + ITextRectangle.BOTTOM_BORDER;
                    logTable.AddCell(cell);
                }

            }
            // The first row counts as a header, so iText repeats it at the top of every PDF page
            // the table is split across.
            logTable.HeaderRows = 1;

            // Each of the six record columns in a block holds 100 consecutive records.
            int pageItemNumber = 100;
            int dataLength = pageItemNumber - 1;
            // page is the index of the first record in the current block and moves forward by 600
            // each time. The loop ends once that index reaches the record count.
            for (int page = 0; page < loggerPar.RecordDT.Rows.Count; )
            {
                // dataLength is 99 in both cases, so every block always produces 100 table rows.
                // Record positions past the end are filled with blank cells further down.
                if (page + pageItemNumber > loggerPar.RecordDT.Rows.Count)
                {
                    dataLength = 99;
                }
                for (int i = 0; i <= dataLength; i++)
                {
                    //draw 6 line in one page for one print page
                    for (int j = 1; j <= 6; j++)
                    {
                        // The record index is page + i + 100·(j−1). In the second block (page
                        // 600), row i = 5 of group j = 3 shows record 805, so each group reads
                        // downward through 100 consecutive records.
                        if (page + i + pageItemNumber * (j - 1) < loggerPar.RecordDT.Rows.Count)
                        {
                            // Value1 is unboxed with (float), so the column must hold
                            // System.Single values; any other type throws here, outside a try. The
                            // sentinel readings (ErrorValueSoftware, -1001, -1002) and paused
                            // records are drawn with fontPause.
                            if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"] == Default.ErrorValueSoftware ||
                                (float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"] == -1001f)
                            {
                                font = fontPause;
                            }
                            else if ((bool)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Pause"])
                            {
                                font = fontPause;
                            }
                            else if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"] == -1002f)
                            {
                                font = fontPause;
                            }
                            else if (loggerPar.AlarmModeTempDesc == T._("无报警"))
                            {
                                font = fontNormal;
                            }
                            else
                            {
                                //if value1 is fie value we matching the up and down value
                                if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"] > loggerPar.UpperLimitTempValue[0])
                                {
                                    font = fontUp;
                                }
                                else if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"] < loggerPar.LowerLimitTempValue[0])
                                {
                                    font = fontDown;
                                }
                                else
                                {
                                    font = fontNormal;
                                }
                                // Sensor 2 is checked only if sensor 1 was within limits. A sensor
                                // 1 alarm font therefore takes priority over a sensor 2 alarm.
                                if (loggerPar.Sensor2AlarmAviable)
                                {
                                    try
                                    {
                                        if (font == fontNormal)
                                        {
                                            if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value2"] > loggerPar.UpperLimitHumiValue[0])
                                            {
                                                font = fontUp;
                                            }
                                            else if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value2"] < loggerPar.LowerLimitHumiValue[0])
                                            {
                                                font = fontDown;
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        font = fontNormal;
                                    }
                                }
                            }
                            // A marked record gets fontMark no matter which alarm or pause font
                            // was chosen above. The only later change is the red low-voltage copy
                            // below.
                            if ((bool)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Mark"])
                            {
                                font = fontMark;
                            }
                            // The red colour is set on a copy of the Font object, so the shared
                            // font keeps its colour for the other cells.
                            if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"] == -1002f)
                            {
                                str = "  " + T._("低电压");
                                font = new Font(font);
                                font.Color = BaseColor.Red;
                            }
                            // cellTimeFormate receives the current record's time, its index and
                            // the previous record's time. Record 0 has no previous record, so its
                            // own time is passed twice.
                            if (page + i + pageItemNumber * (j - 1) == 0)
                            {
                                str = cellTimeFormate(loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Time"].ToString(), page + i + pageItemNumber * (j - 1), loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Time"].ToString()); 
                            }
                            else
                            {
                                str = cellTimeFormate(loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Time"].ToString(), page + i + pageItemNumber * (j - 1), loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1) - 1]["Time"].ToString());
                            }

                            PdfPCell cellTime = new PdfPCell(new Paragraph(str, font));
                            cellTime.Padding = 0.5f;
                            cellTime.HorizontalAlignment = Element.ALIGN_RIGHT;
                            cellTime.FixedHeight = 7.7f;

                            // Cells in row 0 of a block get a top border and cells in row 99 get a
                            // bottom border, so each 100-row block is drawn as a closed box.
                            if (i == 0)
                            {
                                cellTime.Border = ITextRectangle.LEFT_BORDER + ITextRectangle.TOP_BORDER;
                            }
                            else if (i == 99)
                            {
                                cellTime.Border = ITextRectangle.LEFT_BORDER + ITextRectangle.BOTTOM_BORDER;
                            }
                            else
                            {
                                cellTime.Border = ITextRectangle.LEFT_BORDER;
                            }

                            logTable.AddCell(cellTime);

                            str = string.Empty;
                            // The value cell shows status text instead of a number in this order:
                            // paused, then -1001, then ErrorValueSoftware, then -1002. A paused
                            // record shows the pause text even if it also holds a sentinel value.
                            if ((bool)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Pause"])
                            {
                                cellTime = new PdfPCell(new Paragraph(@"   " + T._("暂停"), font));
                            }
                            else if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"] == -1001f)
                            {
                                cellTime = new PdfPCell(new Paragraph(@"   " + T._("USB"), font));
                            }
                            else if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"] == Default.ErrorValueSoftware)
                            {
                                cellTime = new PdfPCell(new Paragraph(@"   " + T._("NC"), font));
                            }
                            else if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"] == -1002f)
                            {
                                cellTime = new PdfPCell(new Paragraph(@"    " + T._("低电压"), font));
                            }
                            else if (ColNumber == 2)//only sensor 1
                            {
                                // The leading spaces move the number to the right inside the
                                // left-aligned cell. The two-column layout uses more spaces
                                // because its value column is wider.
                                cellTime = new PdfPCell(new Paragraph("     " + Convert.ToSingle(loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"]).ToString(Default.OneDecimalPoint), font));

                            }
                            else if (ColNumber == 3)//only sensor 1 with audio/photo
                            {
                                cellTime = new PdfPCell(new Paragraph("  " + Convert.ToSingle(loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"]).ToString(Default.OneDecimalPoint), font));
                            }
                            else //4colum,2 sensor
                            {
                                cellTime = new PdfPCell(new Paragraph("  " + Convert.ToSingle(loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value1"]).ToString(Default.OneDecimalPoint), font));
                            }
                            // With two columns the value cell is the last in its group and carries
                            // the right border. In the other layouts it only carries the top or
                            // bottom border.
                            if (ColNumber == 2)
                            {
                                if (i == 0)
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER + ITextRectangle.TOP_BORDER;
                                }
                                else if (i == 99)
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER + ITextRectangle.BOTTOM_BORDER;
                                }
                                else
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER;
                                }
                            }
                            else
                            {
                                if (i == 0)
                                {
                                    cellTime.Border = ITextRectangle.TOP_BORDER;
                                }
                                else if (i == 99)
                                {
                                    cellTime.Border = ITextRectangle.BOTTOM_BORDER;
                                }
                                else
                                {
                                    cellTime.Border = ITextRectangle.NO_BORDER;
                                }
                            }

                            cellTime.Padding = 0.5f;
                            cellTime.HorizontalAlignment = Element.ALIGN_LEFT;
                            cellTime.FixedHeight = 7.7f;
                            logTable.AddCell(cellTime);
                            // Every branch from here must add exactly ColNumber cells per group.
                            // If one cell were missing, every following cell would shift into the
                            // wrong column.
                            if (ColNumber == 3 && !haveIllumination)
                            {
                                if (loggerPar.SensorNumberValue == 0 || loggerPar.SensorNumberValue == 3)
                                {
                                    try
                                    {
                                        // Value2 is checked for the same sentinel values as
                                        // Value1, but only when SensorNumberValue is 0 or 3. For
                                        // any other sensor setup the cell is left blank.
                                        if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value2"] == -1001f)
                                        {
                                            cellTime = new PdfPCell(new Paragraph(@"   " + T._("USB"), font));
                                        }
                                        else if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value2"] == Default.ErrorValueSoftware)
                                        {
                                            cellTime = new PdfPCell(new Paragraph(@"   " + T._("NC"), font));
                                        }
                                        else if ((float)loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value2"] == -1002f)
                                        {
                                            cellTime = new PdfPCell(new Paragraph(T._("低电压"), font));
                                        }
                                        else
                                        {
                                            cellTime = new PdfPCell(new Paragraph(@" " + Convert.ToSingle(loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value2"]).ToString(Default.OneDecimalPoint), font));
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        cellTime = new PdfPCell(new Paragraph(@"   " + T._("NC"), font));

                                    }
                                }
                                else
                                {
                                    cellTime = new PdfPCell(new Paragraph(@"   " + string.Empty, font));
                                }

                                cellTime.Padding = 0.5f;

                                if (i == 0)
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER + ITextRectangle.TOP_BORDER;
                                }
                                else if (i == 99)
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER + ITextRectangle.BOTTOM_BORDER;
                                }
                                else
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER;
                                }
                                logTable.AddCell(cellTime);
                            }
                            else if (ColNumber == 3 && haveIllumination)
                            {
                                // Equals compares the boxed cell value with the string "1", so the
                                // symbol appears only if the Illumination column holds that exact
                                // string.
                                if (loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Illumination"].Equals("1"))
                                {
                                    cellTime = new PdfPCell(new Paragraph(Default.illuminationSymbol, font));
                                }
                                else
                                {
                                    cellTime = new PdfPCell(new Paragraph(string.Empty, font));
                                }
                                cellTime.Padding = 0.5f;
                                if (i == 0)
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER + ITextRectangle.TOP_BORDER;
                                }
                                else if (i == 99)
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER + ITextRectangle.BOTTOM_BORDER;
                                }
                                else
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER;
                                }

                                logTable.AddCell(cellTime);                               
                            }
                            else if (ColNumber > 3)
                            {
                                try
                                {
                                    if (loggerPar.SensorNumberValue == 0 || loggerPar.SensorNumberValue == 3)
                                    {
                                        cellTime = new PdfPCell(new Paragraph(@"  " + Convert.ToSingle(loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Value2"]).ToString(Default.OneDecimalPoint), font));
                                    }
                                    else
                                    {
                                        cellTime = new PdfPCell(new Paragraph(@"   " + string.Empty, font));
                                    }
                                }
                                catch (Exception)
                                {
                                    cellTime = new PdfPCell(new Paragraph(@"   " + string.Empty, font));
                                }

                                cellTime.Padding = 0.5f;
                                if (i == 0)
                                {
                                    cellTime.Border = ITextRectangle.TOP_BORDER;
                                }
                                else if (i == 99)
                                {
                                    cellTime.Border = ITextRectangle.BOTTOM_BORDER;
                                }
                                else
                                {
                                    cellTime.Border = ITextRectangle.NO_BORDER;
                                }



                                logTable.AddCell(cellTime);
                            }

                            // This fourth cell closes the group and carries the right border that
                            // the three-column branches put on their third cell.
                            if (ColNumber == 4)
                            {
                                if (loggerPar.RecordDT.Rows[page + i + pageItemNumber * (j - 1)]["Illumination"].Equals("1"))
                                {
                                    cellTime = new PdfPCell(new Paragraph(Default.illuminationSymbol, font));
                                }
                                else
                                {
                                    cellTime = new PdfPCell(new Paragraph(string.Empty, font));
                                }
                                cellTime.Padding = 0.5f;
                                if (i == 0)
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER + ITextRectangle.TOP_BORDER;
                                }
                                else if (i == 99)
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER + ITextRectangle.BOTTOM_BORDER;
                                }
                                else
                                {
                                    cellTime.Border = ITextRectangle.RIGHT_BORDER;
                                }

                                logTable.AddCell(cellTime);
                            }


                        }
                        else
                        {
                            // Record positions past the end of the data get ColNumber empty cells
                            // each. The borders follow the same left/right and top/bottom rules as
                            // filled cells, so the box around the block stays complete.
                            for (int num = 0; num < ColNumber; num++)
                            {
                                PdfPCell cellTime = new PdfPCell(new Paragraph(string.Empty, fontNormal));
                                cellTime.FixedHeight = 7.7f;
                                cellTime.Padding = 0.5f;
                                if (i == 0)
                                {
                                    if (num == 0)
                                    {
                                        cellTime.Border = ITextRectangle.LEFT_BORDER + ITextRectangle.TOP_BORDER;
                                    }
                                    else if (num == ColNumber - 1)
                                    {
                                        cellTime.Border = ITextRectangle.TOP_BORDER + ITextRectangle.RIGHT_BORDER;
                                    }
                                    else
                                    {
                                        cellTime.Border = ITextRectangle.TOP_BORDER;
                                    }
                                }
                                else if (i == 99)
                                {
                                    if (num == 0)
                                    {
                                        cellTime.Border = ITextRectangle.LEFT_BORDER + ITextRectangle.BOTTOM_BORDER;
                                    }
                                    else if (num == ColNumber - 1)
                                    {
                                        cellTime.Border = ITextRectangle.BOTTOM_BORDER + ITextRectangle.RIGHT_BORDER;
                                    }
                                    else
                                    {
                                        cellTime.Border = ITextRectangle.BOTTOM_BORDER;
                                    }
                                }
                                else
                                {
                                    if (num == 0)
                                    {
                                        cellTime.Border = ITextRectangle.LEFT_BORDER;
                                    }
                                    else if (num == ColNumber - 1)
                                    {
                                        cellTime.Border = ITextRectangle.RIGHT_BORDER;
                                    }
                                    else
                                    {
                                        cellTime.Border = ITextRectangle.NO_BORDER;
                                    }
                                }

                                logTable.AddCell(cellTime);
                            }
                        }
                    }
                }
                //Per page has printed datalimit or 6 page, and goto the next page.
                page += 6 * pageItemNumber;
            }
            return logTable;
        }
    }
}
