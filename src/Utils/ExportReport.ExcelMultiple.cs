/*
 * Builds a legacy binary Excel workbook that compares several devices side by side and writes it
 * to a file, returning true on success and false on any exception. All fonts and cell styles are
 * created once at the start and then shared by every cell. The statistics sheet is filled one row
 * at a time: each row loops over the devices and gives device i the column pair 2i and 2i+1. The
 * data sheet gives each device a block of columns whose width comes from dataTableColumnNumber,
 * and DataTableExcel fills each record row. The third sheet holds only the supplied picture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using LanroVel.Consts;
using LanroVel.Models;

namespace LanroVel.Utils
{
    internal partial class ExportReport
    {
        /// <summary>
        /// Each element of DL becomes one column pair on the statistics sheet and one column block
        /// on the data sheet, in list order. path is the output file, which is created or
        /// overwritten. picPath must name a readable image file, because it is read before any
        /// sheet content is written. The method returns true only after the file has been written
        /// and closed. Every failure returns false and no exception escapes, so callers see only
        /// the flag.
        /// </summary>
        public bool ExportExcelMultiple(List<Parameters> DL, string path, string picPath)
        {
            // One catch covers the whole export. This includes a missing picture, an index past
            // the end of a limit or description array, and a locked output file. If the failure
            // happens before the FileStream is opened, the file at path is left untouched.
            try
            {
                // cacMK is scratch text for the combined statistic cells in the maximum, minimum
                // and average rows. It is cleared at the start of each device so one device's text
                // never carries into the next.
                string cacMK = string.Empty;
                // HSSFWorkbook writes the BIFF8 .xls format. That format allows 256 columns and
                // 65,536 rows per sheet. With two columns per device, the statistics sheet holds
                // at most 128 devices, and on the data sheet the three leading rows plus the
                // record rows must fit within the row limit.
                HSSFWorkbook cacWb = new HSSFWorkbook();
                // The sheets are created in this order, so the tabs appear as statistics, data
                // table and chart. Each name passes through the T._ lookup before it is used.
                HSSFSheet cacHSSFSheet1 = (HSSFSheet)cacWb.CreateSheet(T._("统计信息"));
                HSSFSheet cacHSSFSheet2 = (HSSFSheet)cacWb.CreateSheet(T._("数据表"));
                HSSFSheet cacHSSFSheet3 = (HSSFSheet)cacWb.CreateSheet(T._("曲线图"));
                // Column widths are in units of 1/256 of a character. 64 * 100 = 6400 units, which
                // is 25 characters. Setting 140 columns covers the pairs of 70 devices; columns
                // past that keep the default width.
                for (int i = 0; i < 140; i++)
                {
                    cacHSSFSheet1.SetColumnWidth(i, 64 * 100);
                }
                // rowIndex2 is the row cursor for the statistics sheet. It is pre-incremented
                // before every CreateRow, so rows are contiguous from 0, and it is reused later
                // for the data sheet. rowIndex1 later holds the first record row of the data
                // sheet.
                int rowIndex1 = 0;
                int rowIndex2 = 0;
                // The picture is read before any styles or rows exist. A missing or unreadable
                // file therefore throws straight into the catch and the method returns false.
                byte[] bytes = System.IO.File.ReadAllBytes(picPath);
                // AddPicture stores the bytes in the workbook and returns their index. The data is
                // always declared as JPEG, whatever format the file actually holds.
                int pictureIdx = cacWb.AddPicture(bytes, NPOI.SS.UserModel.PictureType.JPEG);
                HSSFPatriarch patriarch2 = (HSSFPatriarch)cacHSSFSheet3.CreateDrawingPatriarch();
                // The arguments are dx1, dy1, dx2, dy2, col1, row1, col2, row2, so the picture is
                // anchored at the top-left corner of cell A1. Only that corner matters here:
                // Resize on the next lines scales the picture to its own image size and replaces
                // the bottom-right corner given in the anchor.
                HSSFClientAnchor anchor2 = new HSSFClientAnchor(0, 0, 1023, 0, 0, 0, 1, 3);
                HSSFPicture pict2 = (HSSFPicture)patriarch2.CreatePicture(anchor2, pictureIdx);
                pict2.Resize();
                // Five coloured fonts are created once: green, black, red, blue and 50% grey. Each
                // one backs two styles below, a "0.0" number style and a date-time style of the
                // same colour. Creating fonts and styles once, rather than per cell, keeps their
                // number fixed no matter how many records are exported.
                HSSFFont cacFontLv = (HSSFFont)cacWb.CreateFont();
                cacFontLv.Color = NPOI.HSSF.Util.HSSFColor.BrightGreen.Index;
                HSSFFont cacFontHei = (HSSFFont)cacWb.CreateFont();
                cacFontHei.Color = NPOI.HSSF.Util.HSSFColor.Black.Index;
                HSSFFont cacFontHong = (HSSFFont)cacWb.CreateFont();
                cacFontHong.Color = NPOI.HSSF.Util.HSSFColor.Red.Index;
                HSSFFont cacFontLan = (HSSFFont)cacWb.CreateFont();
                cacFontLan.Color = NPOI.HSSF.Util.HSSFColor.Blue.Index;
                HSSFFont cacFontHui = (HSSFFont)cacWb.CreateFont();
                cacFontHui.Color = NPOI.HSSF.Util.HSSFColor.Grey50Percent.Index;
                // D17 is the report title style: 20 point, centred. On the Excel weight scale 400
                // is normal weight.
                HSSFCellStyle cacCellStyleD17 = (HSSFCellStyle)cacWb.CreateCellStyle();
                HSSFFont cacFontD17 = (HSSFFont)cacWb.CreateFont();
                cacFontD17.FontHeightInPoints = 20;
                cacFontD17.Boldweight = 400;
                cacCellStyleD17.SetFont(cacFontD17);
                cacCellStyleD17.Alignment = HorizontalAlignment.Center;
                // D18 is the heading style: 15 point, left-aligned. It is used for every device
                // heading and section heading, and these cells are merged across the device's two
                // columns.
                HSSFCellStyle cacCellStyleD18 = (HSSFCellStyle)cacWb.CreateCellStyle();
                HSSFFont cacFontD18 = (HSSFFont)cacWb.CreateFont();
                cacFontD18.FontHeightInPoints = 15;
                cacFontD18.Boldweight = 300;
                cacCellStyleD18.SetFont(cacFontD18);
                cacCellStyleD18.Alignment = HorizontalAlignment.Left;
                HSSFCellStyle cacCellStyleD20 = (HSSFCellStyle)cacWb.CreateCellStyle();
                HSSFFont cacFontD20 = (HSSFFont)cacWb.CreateFont();
                cacFontD20.Color = HSSFColor.Red.Index;
                cacFontD20.FontHeightInPoints = 14;
                cacFontD20.Boldweight = 100;
                cacCellStyleD20.SetFont(cacFontD20);
                cacCellStyleD20.Alignment = HorizontalAlignment.Right;
                // D21 is 14 point and centred. It formats the file-creation line in row 1.
                HSSFCellStyle cacCellStyleD21 = (HSSFCellStyle)cacWb.CreateCellStyle();
                HSSFFont cacFontD21 = (HSSFFont)cacWb.CreateFont();
                cacFontD21.FontHeightInPoints = 14;
                cacFontD21.Boldweight = 100;
                cacCellStyleD21.SetFont(cacFontD21);
                cacCellStyleD21.Alignment = HorizontalAlignment.Center;
                // D22 is the style for most label and value cells on the statistics sheet. It uses
                // a 10 point font in the default colour and asks for the "0.0" format. Almost
                // every value written with it is a string, and a number format does not change how
                // text is displayed.
                HSSFCellStyle cacCellStyleD22 = (HSSFCellStyle)cacWb.CreateCellStyle();
                HSSFFont cacFontD22 = (HSSFFont)cacWb.CreateFont();
                cacFontD22.FontHeightInPoints = 10;
                cacFontD22.Boldweight = 200;
                cacCellStyleD22.SetFont(cacFontD22);
                // cacSetDateFormat2 is the workbook's table of number formats. GetFormat returns
                // the index of a format string and adds the string if it is missing. The five
                // date-time styles pass the same Default.DateTimeFormat, so they share one entry.
                HSSFDataFormat cacSetDateFormat2 = (HSSFDataFormat)cacWb.CreateDataFormat();
                cacCellStyleD22.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0.0");
                cacCellStyleD22.Alignment = HorizontalAlignment.Left;
                // CL, CB, CC, CD and CE are the date-time styles in green, grey, red, blue and
                // black. CB also greys out statistics-sheet rows that do not apply to a device.
                // Those cells hold strings, so its date format has no visible effect there.
                HSSFCellStyle cacCellStyleCL = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyleCL.DataFormat = cacSetDateFormat2.GetFormat(Default.DateTimeFormat);
                cacCellStyleCL.Alignment = HorizontalAlignment.Left;
                cacCellStyleCL.SetFont(cacFontLv);
                HSSFCellStyle cacCellStyleCB = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyleCB.DataFormat = cacSetDateFormat2.GetFormat(Default.DateTimeFormat);
                cacCellStyleCB.Alignment = HorizontalAlignment.Left;
                cacCellStyleCB.SetFont(cacFontHui);
                HSSFCellStyle cacCellStyleCC = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyleCC.DataFormat = cacSetDateFormat2.GetFormat(Default.DateTimeFormat);
                cacCellStyleCC.Alignment = HorizontalAlignment.Left;
                cacCellStyleCC.SetFont(cacFontHong);
                HSSFCellStyle cacCellStyleCD = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyleCD.DataFormat = cacSetDateFormat2.GetFormat(Default.DateTimeFormat);
                cacCellStyleCD.Alignment = HorizontalAlignment.Left;
                cacCellStyleCD.SetFont(cacFontLan);
                HSSFCellStyle cacCellStyleCE = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyleCE.DataFormat = cacSetDateFormat2.GetFormat(Default.DateTimeFormat);
                cacCellStyleCE.Alignment = HorizontalAlignment.Left;
                cacCellStyleCE.SetFont(cacFontHei);
                // Styles 18 to 22 use the "0.0" format in green, grey, red, blue and black. This
                // is the same colour order as the CL-to-CE date styles, and the DataTableExcel
                // call pairs each one with its date twin.
                HSSFCellStyle cacCellStyle18 = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyle18.Alignment = HorizontalAlignment.Left;
                cacCellStyle18.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0.0");
                cacCellStyle18.SetFont(cacFontLv);
                HSSFCellStyle cacCellStyle19 = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyle19.Alignment = HorizontalAlignment.Left;
                cacCellStyle19.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0.0");
                cacCellStyle19.SetFont(cacFontHui);
                HSSFCellStyle cacCellStyle20 = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyle20.Alignment = HorizontalAlignment.Left;
                cacCellStyle20.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0.0");
                cacCellStyle20.SetFont(cacFontHong);
                HSSFCellStyle cacCellStyle21 = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyle21.Alignment = HorizontalAlignment.Left;
                cacCellStyle21.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0.0");
                cacCellStyle21.SetFont(cacFontLan);
                HSSFCellStyle cacCellStyle22 = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyle22.Alignment = HorizontalAlignment.Left;
                cacCellStyle22.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0.0");
                cacCellStyle22.SetFont(cacFontHei);
                // Styles 23 to 25 repeat the pattern with the "0" format in red, blue and black.
                HSSFCellStyle cacCellStyle23 = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyle23.Alignment = HorizontalAlignment.Left;
                cacCellStyle23.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0");
                cacCellStyle23.SetFont(cacFontHong);
                HSSFCellStyle cacCellStyle24 = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyle24.Alignment = HorizontalAlignment.Left;
                cacCellStyle24.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0");
                cacCellStyle24.SetFont(cacFontLan);
                HSSFCellStyle cacCellStyle25 = (HSSFCellStyle)cacWb.CreateCellStyle();
                cacCellStyle25.Alignment = HorizontalAlignment.Left;
                cacCellStyle25.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0");
                cacCellStyle25.SetFont(cacFontHei);
                // The document summary and summary property sets hold file metadata. Every field
                // is a fixed value except the creation time, which is taken when this runs.
                NPOI.HPSF.DocumentSummaryInformation dsi = NPOI.HPSF.PropertySetFactory.CreateDocumentSummaryInformation();
                dsi.Company = "";
                cacWb.DocumentSummaryInformation = dsi;
                NPOI.HPSF.SummaryInformation si = NPOI.HPSF.PropertySetFactory.CreateSummaryInformation();
                si.Author = "";
                si.ApplicationName = "";
                si.LastAuthor = "";
                si.Comments = "";
                si.Title = "";
                si.Subject = "";
                si.CreateDateTime = DateTime.Now;
                cacWb.SummaryInformation = si;

                // Row 0 holds the report title, merged from column 0 to column DL.Count * 2. With
                // 3 devices that is columns 0 to 6, one column past the last device pair (4 and
                // 5).
                HSSFRow cacHSSFRow1 = (HSSFRow)cacHSSFSheet1.CreateRow(rowIndex2);
                cacHSSFRow1.HeightInPoints = 25;
                cacHSSFRow1.CreateCell(0).SetCellValue(T._("数据报告"));
                cacHSSFRow1.GetCell(0).CellStyle = cacCellStyleD17;
                cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, 0, rowIndex2, (DL.Count * 2)));
                // Row 1 holds the creation time as text formatted with Default.DateTimeFormat, not
                // as a date cell. Its merge has the same width as the title merge.
                HSSFRow cacHSSFRow2 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow2.HeightInPoints = 25;
                cacHSSFRow2.CreateCell(0).SetCellValue(T._("文件创建于:") + DateTime.Now.ToString(Default.DateTimeFormat));
                cacHSSFRow2.GetCell(0).CellStyle = cacCellStyleD21;
                cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, 0, rowIndex2, (DL.Count * 2)));
                // Row 2 holds one heading per device, merged over that device's pair. The heading
                // is the label, the 1-based device number, ": ", then SerialNum and TravelNum
                // joined with no separator. Device index 1 gets number 2 and spans columns 2 and
                // 3.
                HSSFRow cacHSSFRow3 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow3.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow3.CreateCell(i * 2).SetCellValue(T._("设备型号") + (i + 1).ToString() + ": " + DL[i].SerialNum + DL[i].TravelNum);
                    cacHSSFRow3.GetCell(i * 2).CellStyle = cacCellStyleD18;
                    cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, i * 2, rowIndex2, i * 2 + 1));
                }
                // Row 3 is the device-information section heading, merged per device like row 2.
                // Each later row has height 25 points and puts the label at 2i and the value at 2i
                // + 1.
                HSSFRow cacHSSFRow4 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow4.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow4.CreateCell(i * 2).SetCellValue(T._("设备信息"));
                    cacHSSFRow4.GetCell(i * 2).CellStyle = cacCellStyleD18;
                    cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, i * 2, rowIndex2, i * 2 + 1));
                }
                // The model row writes each device's ModelDesc beside the label. Both cells use
                // D22.
                HSSFRow cacHSSFRow5 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow5.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow5.CreateCell(i * 2).SetCellValue(T._("设备型号"));
                    cacHSSFRow5.CreateCell(1 + i * 2).SetCellValue(DL[i].ModelDesc);
                    cacHSSFRow5.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow5.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The recording-interval row writes the already-formatted IntervalDesc string.
                HSSFRow cacHSSFRow6 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow6.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow6.CreateCell(i * 2).SetCellValue(T._("记录间隔"));
                    cacHSSFRow6.CreateCell(1 + i * 2).SetCellValue(DL[i].IntervalDesc);
                    cacHSSFRow6.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow6.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The unit row writes the shared Public.Sensor1Unit for every device, so every
                // pair shows the same unit regardless of device.
                HSSFRow cacHSSFRow63 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow63.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow63.CreateCell(i * 2).SetCellValue(T._("温度单位"));
                    cacHSSFRow63.CreateCell(1 + i * 2).SetCellValue(Public.Sensor1Unit);
                    cacHSSFRow63.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow63.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // A sensor type is shown only when ModelValue equals 21; every other model gets
                // Default.NotApplicable. The cells use the normal D22 style in both cases, so this
                // row is never greyed.
                HSSFRow cacHSSFRow64 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow64.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow64.CreateCell(i * 2).SetCellValue(T._("传感器类型"));
                    if (DL[i].ModelValue == 21)
                    {
                        cacHSSFRow64.CreateCell(1 + i * 2).SetCellValue(DL[i].SensorTypeTempDesc);
                    }
                    else
                    {
                        cacHSSFRow64.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    cacHSSFRow64.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow64.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // Rows of this shape are gated by a per-device availability flag. When the flag is
                // false, the label still appears, the value becomes Default.NotApplicable, and
                // both cells take the grey CB style. When it is true, the description is shown in
                // D22.
                HSSFRow cacHSSFRow65 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow65.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].StartModelAvailable)
                    {
                        cacHSSFRow65.CreateCell(i * 2).SetCellValue(T._("启动模式"));
                        cacHSSFRow65.CreateCell(1 + i * 2).SetCellValue(DL[i].StartModelDesc);
                        cacHSSFRow65.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow65.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow65.CreateCell(i * 2).SetCellValue(T._("启动模式"));
                        cacHSSFRow65.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow65.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow65.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // Two conditions decide this row. If RepeatedlyStartAvailable is false, the row is
                // greyed with N/A. If it is true but ModelValue is not 21, the value is still N/A
                // but in the normal D22 style. Only an available flag together with model 21 shows
                // RepeatedlyStartDesc.
                HSSFRow cacHSSFRow66 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow66.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].RepeatedlyStartAvailable)
                    {
                        cacHSSFRow66.CreateCell(i * 2).SetCellValue(T._("多重启动"));
                        if (DL[i].ModelValue == 21)
                        {
                            cacHSSFRow66.CreateCell(1 + i * 2).SetCellValue(DL[i].RepeatedlyStartDesc);
                        }
                        else
                        {
                            cacHSSFRow66.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        cacHSSFRow66.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow66.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow66.CreateCell(i * 2).SetCellValue(T._("多重启动"));
                        cacHSSFRow66.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow66.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow66.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The firmware-version row has no flag and always shows FirmwareVersionDesc.
                HSSFRow cacHSSFRow67 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow67.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow67.CreateCell(i * 2).SetCellValue(T._("版本"));
                    cacHSSFRow67.CreateCell(1 + i * 2).SetCellValue(DL[i].FirmwareVersionDesc);
                    cacHSSFRow67.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow67.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The start-delay row always shows the preformatted DelayTimeDSC string.
                HSSFRow cacHSSFRow68 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow68.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow68.CreateCell(i * 2).SetCellValue(T._("启动延时"));
                    cacHSSFRow68.CreateCell(1 + i * 2).SetCellValue(DL[i].DelayTimeDSC);
                    cacHSSFRow68.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow68.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The pause row uses the same two-condition rule as the repeated-start row:
                // availability greys the row, and ModelValue 21 decides between PauseAllowDesc and
                // N/A.
                HSSFRow cacHSSFRow69 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow69.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].PauseAllowAvailable)
                    {
                        cacHSSFRow69.CreateCell(i * 2).SetCellValue(T._("允许暂停"));
                        if (DL[i].ModelValue == 21)
                        {
                            cacHSSFRow69.CreateCell(1 + i * 2).SetCellValue(DL[i].PauseAllowDesc);
                        }
                        else
                        {
                            cacHSSFRow69.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        cacHSSFRow69.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow69.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow69.CreateCell(i * 2).SetCellValue(T._("允许暂停"));
                        cacHSSFRow69.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow69.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow69.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The time-zone row shows TimeZoneDesc when TimeZoneAvailable is set; otherwise it
                // shows a greyed N/A.
                HSSFRow cacHSSFRow70 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow70.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].TimeZoneAvailable)
                    {
                        cacHSSFRow70.CreateCell(i * 2).SetCellValue(T._("时区"));
                        cacHSSFRow70.CreateCell(1 + i * 2).SetCellValue(DL[i].TimeZoneDesc);
                        cacHSSFRow70.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow70.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow70.CreateCell(i * 2).SetCellValue(T._("时区"));
                        cacHSSFRow70.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow70.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow70.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The button-stop row shows ButtonStopAllowDesc when ButtonStopAllowAvailable is
                // set; otherwise it shows a greyed N/A.
                HSSFRow cacHSSFRow71 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow71.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].ButtonStopAllowAvailable)
                    {
                        cacHSSFRow71.CreateCell(i * 2).SetCellValue(T._("按键停止"));
                        cacHSSFRow71.CreateCell(1 + i * 2).SetCellValue(DL[i].ButtonStopAllowDesc);
                        cacHSSFRow71.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow71.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow71.CreateCell(i * 2).SetCellValue(T._("按键停止"));
                        cacHSSFRow71.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow71.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow71.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The key-tone row is gated by KeyToneAllowAvailable and shows KeyToneAllowDesc
                // when set.
                HSSFRow cacHSSFRow72 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow72.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].KeyToneAllowAvailable)
                    {
                        cacHSSFRow72.CreateCell(i * 2).SetCellValue(T._("按键提示音"));
                        cacHSSFRow72.CreateCell(1 + i * 2).SetCellValue(DL[i].KeyToneAllowDesc);
                        cacHSSFRow72.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow72.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow72.CreateCell(i * 2).SetCellValue(T._("按键提示音"));
                        cacHSSFRow72.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow72.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow72.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The alarm-tone row is gated by AlarmToneAllowAvailable and shows
                // AlarmToneAllowDesc when set.
                HSSFRow cacHSSFRow73 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow73.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].AlarmToneAllowAvailable)
                    {
                        cacHSSFRow73.CreateCell(i * 2).SetCellValue(T._("报警"));
                        cacHSSFRow73.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmToneAllowDesc);
                        cacHSSFRow73.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow73.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow73.CreateCell(i * 2).SetCellValue(T._("报警"));
                        cacHSSFRow73.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow73.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow73.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The storage-mode row is gated by StroageModelAvailable and shows
                // StroageModelDesc when set.
                HSSFRow cacHSSFRow74 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow74.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].StroageModelAvailable)
                    {
                        cacHSSFRow74.CreateCell(i * 2).SetCellValue(T._("存储方式"));
                        cacHSSFRow74.CreateCell(1 + i * 2).SetCellValue(DL[i].StroageModelDesc);
                        cacHSSFRow74.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow74.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow74.CreateCell(i * 2).SetCellValue(T._("存储方式"));
                        cacHSSFRow74.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow74.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow74.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The interval-shortening row is gated by IntervalShortenedAvailable and shows
                // IntervalShortenedDesc when set.
                HSSFRow cacHSSFRow75 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow75.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].IntervalShortenedAvailable)
                    {
                        cacHSSFRow75.CreateCell(i * 2).SetCellValue(T._("超限间隔缩短"));
                        cacHSSFRow75.CreateCell(1 + i * 2).SetCellValue(DL[i].IntervalShortenedDesc);
                        cacHSSFRow75.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow75.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow75.CreateCell(i * 2).SetCellValue(T._("超限间隔缩短"));
                        cacHSSFRow75.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow75.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow75.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // A section heading that starts the trip block. It is merged across each device's
                // pair with style D18.
                HSSFRow cacHSSFRow76 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow76.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow76.CreateCell(i * 2).SetCellValue(T._("行程描述"));
                    cacHSSFRow76.GetCell(i * 2).CellStyle = cacCellStyleD18;
                    cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, i * 2, rowIndex2, i * 2 + 1));
                }
                // TravelNum is shown when TravelNumAvailable is set. The same TravelNum is also
                // joined into the device headings on both sheets whether or not the flag is set.
                HSSFRow cacHSSFRow77 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow77.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].TravelNumAvailable)
                    {
                        cacHSSFRow77.CreateCell(i * 2).SetCellValue(T._("行程编码"));
                        cacHSSFRow77.CreateCell(1 + i * 2).SetCellValue(DL[i].TravelNum);
                        cacHSSFRow77.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow77.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow77.CreateCell(i * 2).SetCellValue(T._("行程编码"));
                        cacHSSFRow77.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow77.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow77.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The trip-description row has no flag and always shows TravelDesc.
                HSSFRow cacHSSFRow78 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow78.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow78.CreateCell(i * 2).SetCellValue(T._("行程描述"));
                    cacHSSFRow78.CreateCell(1 + i * 2).SetCellValue(DL[i].TravelDesc);
                    cacHSSFRow78.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow78.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // A section heading that starts the statistics block (maximum, minimum, average,
                // MKT and so on).
                HSSFRow cacHSSFRow79 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow79.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow79.CreateCell(i * 2).SetCellValue(T._("统计信息"));
                    cacHSSFRow79.GetCell(i * 2).CellStyle = cacCellStyleD18;
                    cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, i * 2, rowIndex2, i * 2 + 1));
                }
                // The maximum cell joins the sensor 1 and sensor 2 parts with "/". Sensor 1
                // becomes N/A when MaxTemValue equals either unused-value sentinel from Public;
                // otherwise it is MaxTemDSC plus the unit. The sensor 2 part is added only when
                // Sensor2AlarmAviable is set. Example: "25.3" with unit U1 and "60.1" with unit U2
                // gives "25.3U1/60.1U2". A sentinel temperature gives the N/A text, "/", then
                // "60.1U2".
                HSSFRow cacHSSFRow80 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow80.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow80.CreateCell(i * 2).SetCellValue(T._("最大值"));
                    cacMK = string.Empty;
                    if (DL[i].MaxTemValue == Public.UnsedUpperSensor1(DL[i]) || DL[i].MaxTemValue == Public.UnsedLowerSensor1(DL[i]))
                    {
                        cacMK = Default.NotApplicable;
                    }
                    else
                    {
                        cacMK = cacMK + DL[i].MaxTemDSC + Public.Sensor1Unit;
                    }
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].MaxHumiValue == Public.UnsedUpperSensor2(DL[i]) || DL[i].MaxHumiValue == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacMK = cacMK + "/" + Default.NotApplicable;
                        }
                        else
                        {
                            cacMK = cacMK + "/" + DL[i].MaxHumiDSC + Public.Sensor2Unit;
                        }
                    }
                    cacHSSFRow80.CreateCell(1 + i * 2).SetCellValue(cacMK);
                    cacHSSFRow80.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow80.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The minimum cell follows the maximum-cell rule, using MinTemValue and
                // MinHumiValue for the sentinel tests and the DSC strings for display.
                HSSFRow cacHSSFRow81 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow81.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow81.CreateCell(i * 2).SetCellValue(T._("最小值"));
                    cacMK = string.Empty;
                    if (DL[i].MinTemValue == Public.UnsedUpperSensor1(DL[i]) || DL[i].MinTemValue == Public.UnsedLowerSensor1(DL[i]))
                    {
                        cacMK = Default.NotApplicable;
                    }
                    else
                    {
                        cacMK = cacMK + DL[i].MinTemDSC + Public.Sensor1Unit;
                    }
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].MinHumiValue == Public.UnsedUpperSensor2(DL[i]) || DL[i].MinHumiValue == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacMK = cacMK + "/" + Default.NotApplicable;
                        }
                        else
                        {
                            cacMK = cacMK + "/" + DL[i].MinHumiDSC + Public.Sensor2Unit;
                        }
                    }
                    cacHSSFRow81.CreateCell(1 + i * 2).SetCellValue(cacMK);
                    cacHSSFRow81.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow81.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The average cell follows the same rule, using AverageTemValue and
                // AverageHumiValue.
                HSSFRow cacHSSFRow82 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow82.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow82.CreateCell(i * 2).SetCellValue(T._("平均值"));
                    cacMK = string.Empty;
                    if (DL[i].AverageTemValue == Public.UnsedUpperSensor1(DL[i]) || DL[i].AverageTemValue == Public.UnsedLowerSensor1(DL[i]))
                    {
                        cacMK = Default.NotApplicable;
                    }
                    else
                    {
                        cacMK = cacMK + DL[i].AverageTemDSC + Public.Sensor1Unit;
                    }
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].AverageHumiValue == Public.UnsedUpperSensor2(DL[i]) || DL[i].AverageHumiValue == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacMK = cacMK + "/" + Default.NotApplicable;
                        }
                        else
                        {
                            cacMK = cacMK + "/" + DL[i].AverageHumiDSC + Public.Sensor2Unit;
                        }
                    }
                    cacHSSFRow82.CreateCell(1 + i * 2).SetCellValue(cacMK);
                    cacHSSFRow82.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow82.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // MKT is shown only when MKTAvailable is set. Its sentinel test compares MKTValue
                // with the lower unused values of both sensor 1 and sensor 2, not the upper ones.
                // The value is MKTDSC with the sensor 1 unit.
                HSSFRow cacHSSFRow83 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow83.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].MKTAvailable)
                    {
                        cacHSSFRow83.CreateCell(i * 2).SetCellValue(T._("平均动力学温度(MKT)"));
                        if (DL[i].MKTValue == Public.UnsedLowerSensor1(DL[i]) || DL[i].MKTValue == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow83.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow83.CreateCell(1 + i * 2).SetCellValue(DL[i].MKTDSC + Public.Sensor1Unit);
                        }
                        cacHSSFRow83.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow83.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow83.CreateCell(i * 2).SetCellValue(T._("平均动力学温度(MKT)"));
                        cacHSSFRow83.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow83.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow83.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // Rows 84 and 85 carry the same label. This first one shows StopModeActualDesc.
                // The next one shows StopModeSetDesc, so only their order tells them apart.
                HSSFRow cacHSSFRow84 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow84.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].StopModeActualAvailable)
                    {
                        cacHSSFRow84.CreateCell(i * 2).SetCellValue(T._("停止模式"));
                        cacHSSFRow84.CreateCell(1 + i * 2).SetCellValue(DL[i].StopModeActualDesc);
                        cacHSSFRow84.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow84.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow84.CreateCell(i * 2).SetCellValue(T._("停止模式"));
                        cacHSSFRow84.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow84.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow84.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The second stop-mode row is gated by StopModeSetAvailable and shows the
                // configured stop mode.
                HSSFRow cacHSSFRow85 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow85.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].StopModeSetAvailable)
                    {
                        cacHSSFRow85.CreateCell(i * 2).SetCellValue(T._("停止模式"));
                        cacHSSFRow85.CreateCell(1 + i * 2).SetCellValue(DL[i].StopModeSetDesc);
                        cacHSSFRow85.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow85.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow85.CreateCell(i * 2).SetCellValue(T._("停止模式"));
                        cacHSSFRow85.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow85.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow85.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;

                    }
                }
                // The record count is written through ToString, so the cell holds text rather than
                // a number Excel could total.
                HSSFRow cacHSSFRow86 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow86.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow86.CreateCell(i * 2).SetCellValue(T._("数据点数"));
                    cacHSSFRow86.CreateCell(1 + i * 2).SetCellValue(DL[i].RecordsNumberActual.ToString());
                    cacHSSFRow86.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow86.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The first record time is written as the preformatted FirstRecordTimeDSC string,
                // not as a date cell.
                HSSFRow cacHSSFRow87 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow87.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow87.CreateCell(i * 2).SetCellValue(T._("首条记录时间"));
                    cacHSSFRow87.CreateCell(1 + i * 2).SetCellValue(DL[i].FirstRecordTimeDSC);
                    cacHSSFRow87.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow87.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The last record time comes from LastRecordTIimeDSC, also as text.
                HSSFRow cacHSSFRow88 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow88.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow88.CreateCell(i * 2).SetCellValue(T._("末条记录时间"));
                    cacHSSFRow88.CreateCell(1 + i * 2).SetCellValue(DL[i].LastRecordTIimeDSC);
                    cacHSSFRow88.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow88.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The elapsed-time row shows ElapsedTimeDesc for every device.
                HSSFRow cacHSSFRow89 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow89.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow89.CreateCell(i * 2).SetCellValue(T._("持续时间"));
                    cacHSSFRow89.CreateCell(1 + i * 2).SetCellValue(DL[i].ElapsedTimeDesc);
                    cacHSSFRow89.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow89.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The first-alarm time for sensor 1 is shown only for devices whose
                // DeviceProtocolMode is USB. Devices on any other protocol get a greyed N/A. The
                // label includes Public.Sensor1Name in brackets.
                HSSFRow cacHSSFRow90 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow90.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        cacHSSFRow90.CreateCell(i * 2).SetCellValue(T._("首次报警") + "(" + Public.Sensor1Name + ")");
                        cacHSSFRow90.CreateCell(1 + i * 2).SetCellValue(DL[i].FirstTiggeredTempDSC);
                        cacHSSFRow90.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow90.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow90.CreateCell(i * 2).SetCellValue(T._("首次报警") + "(" + Public.Sensor1Name + ")");
                        cacHSSFRow90.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow90.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow90.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // This is the sensor 2 counterpart of the previous row, showing
                // FirstTiggeredHumiDSC for USB devices.
                HSSFRow cacHSSFRow91 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow91.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        cacHSSFRow91.CreateCell(i * 2).SetCellValue(T._("首次报警") + "(" + Public.Sensor2Name + ")");
                        cacHSSFRow91.CreateCell(1 + i * 2).SetCellValue(DL[i].FirstTiggeredHumiDSC);
                        cacHSSFRow91.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow91.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow91.CreateCell(i * 2).SetCellValue(T._("首次报警") + "(" + Public.Sensor2Name + ")");
                        cacHSSFRow91.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow91.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow91.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // A section heading that starts the first alarm block, which lists the configured
                // limit values.
                HSSFRow cacHSSFRow92 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow92.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow92.CreateCell(i * 2).SetCellValue(T._("报警"));
                    cacHSSFRow92.GetCell(i * 2).CellStyle = cacCellStyleD18;
                    cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, i * 2, rowIndex2, i * 2 + 1));
                }
                // The third upper limit, UpperLimitTempValue[2], is tested in order. Non-USB
                // devices get a greyed row. For USB devices, AlarmModeTempValue 0 or 1 gives N/A,
                // and a limit equal to either sensor 1 sentinel gives N/A. Otherwise the value is
                // formatted with Default.OneDecimalPoint and followed by the unit. Index 2 must
                // exist in the array, or the whole export returns false.
                HSSFRow cacHSSFRow93 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow93.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        cacHSSFRow93.CreateCell(i * 2).SetCellValue(T._("高于3:") + "(" + T._("临时") + ")");
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow93.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow93.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[2] == Public.UnsedUpperSensor1(DL[i]) || DL[i].UpperLimitTempValue[2] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow93.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow93.CreateCell(1 + i * 2).SetCellValue(DL[i].UpperLimitTempValue[2].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit);
                        }
                        cacHSSFRow93.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow93.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow93.CreateCell(i * 2).SetCellValue(T._("高于3:") + "(" + T._("临时") + ")");
                        cacHSSFRow93.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow93.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow93.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The second upper limit follows the same rule with index 1.
                HSSFRow cacHSSFRow94 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow94.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        cacHSSFRow94.CreateCell(i * 2).SetCellValue(T._("高于2:") + "(" + T._("临时") + ")");
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow94.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow94.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[1] == Public.UnsedUpperSensor1(DL[i]) || DL[i].UpperLimitTempValue[1] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow94.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow94.CreateCell(1 + i * 2).SetCellValue(DL[i].UpperLimitTempValue[1].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit);
                        }
                        cacHSSFRow94.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow94.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow94.CreateCell(i * 2).SetCellValue(T._("高于2:") + "(" + T._("临时") + ")");
                        cacHSSFRow94.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow94.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow94.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // For the first upper limit, USB devices test only AlarmModeTempValue 0, so mode 1
                // still shows the value. Non-USB devices skip the mode test entirely: they show
                // the value or a sentinel N/A in the normal D22 style instead of being greyed.
                HSSFRow cacHSSFRow95 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow95.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        cacHSSFRow95.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + T._("临时") + ")");
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow95.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[0] == Public.UnsedUpperSensor1(DL[i]) || DL[i].UpperLimitTempValue[0] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow95.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow95.CreateCell(1 + i * 2).SetCellValue(DL[i].UpperLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit);
                        }
                        cacHSSFRow95.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow95.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow95.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + T._("临时") + ")");
                        if (DL[i].UpperLimitTempValue[0] == Public.UnsedUpperSensor1(DL[i]) || DL[i].UpperLimitTempValue[0] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow95.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow95.CreateCell(1 + i * 2).SetCellValue(DL[i].UpperLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit);
                        }
                        cacHSSFRow95.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow95.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                }
                // The ideal range is N/A for AlarmModeTempValue 0 or 1 on any protocol. Otherwise
                // it joins the label, ":", the lower and upper first limits with their default
                // ToString, and the unit. Example: lower 2 and upper 8 give the label, ":2 ", the
                // word for "to", " 8" and the unit. Unlike the single-limit rows, no one-decimal
                // format is applied here.
                HSSFRow cacHSSFRow96 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow96.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow96.CreateCell(i * 2).SetCellValue(T._("理想区域"));
                    if (DL[i].AlarmModeTempValue == 0 || DL[i].AlarmModeTempValue == 1)
                    {
                        cacHSSFRow96.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    else
                    {
                        cacHSSFRow96.CreateCell(1 + i * 2).SetCellValue(T._("理想区域") + ":" + DL[i].LowerLimitTempValue[0].ToString() + " " + T._("至") + " " + DL[i].UpperLimitTempValue[0].ToString() + Public.Sensor1Unit);
                    }
                    cacHSSFRow96.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow96.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The first lower limit mirrors the first-upper-limit row: USB devices test only
                // mode 0 and the sentinels, and non-USB devices show the value or N/A without
                // greying.
                HSSFRow cacHSSFRow97 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow97.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        cacHSSFRow97.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + T._("临时") + ")");
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow97.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitTempValue[0] == Public.UnsedUpperSensor1(DL[i]) || DL[i].LowerLimitTempValue[0] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow97.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow97.CreateCell(1 + i * 2).SetCellValue(DL[i].LowerLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit);
                        }
                        cacHSSFRow97.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow97.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow97.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + T._("临时") + ")");
                        if (DL[i].LowerLimitTempValue[0] == Public.UnsedUpperSensor1(DL[i]) || DL[i].LowerLimitTempValue[0] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow97.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow97.CreateCell(1 + i * 2).SetCellValue(DL[i].LowerLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit);
                        }
                        cacHSSFRow97.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow97.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                }
                // The second lower limit is greyed for non-USB devices. For USB devices, modes 0
                // and 1 give N/A, and then only the lower sentinel is tested before the value is
                // shown.
                HSSFRow cacHSSFRow98 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow98.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        cacHSSFRow98.CreateCell(i * 2).SetCellValue(T._("低于2:") + "(" + T._("临时") + ")");
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow98.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow98.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitTempValue[1] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow98.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow98.CreateCell(1 + i * 2).SetCellValue(DL[i].LowerLimitTempValue[1].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit);
                        }
                        cacHSSFRow98.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow98.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow98.CreateCell(i * 2).SetCellValue(T._("低于2:") + "(" + T._("临时") + ")");
                        cacHSSFRow98.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow98.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow98.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The sensor 2 upper limit is gated by Sensor2AlarmAviable, not by protocol. Only
                // AlarmModeTempValue 0 forces N/A. The label cell is created before the branch, so
                // the else path only fills the value and greys both cells.
                HSSFRow cacHSSFRow99 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow99.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow99.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow99.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].UpperLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow99.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow99.CreateCell(1 + i * 2).SetCellValue(DL[i].UpperLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor2Unit);
                        }
                        cacHSSFRow99.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow99.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow99.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow99.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow99.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The sensor 2 lower limit follows the same rule, using LowerLimitHumiValue[0] and
                // the sensor 2 sentinels.
                HSSFRow cacHSSFRow100 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow100.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow100.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow100.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].LowerLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow100.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow100.CreateCell(1 + i * 2).SetCellValue(DL[i].LowerLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor2Unit);

                        }
                        cacHSSFRow100.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow100.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow100.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow100.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow100.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // A second alarm heading starts the delay block. Each delay row decides N/A with
                // the same test as the matching limit row, then shows the string at the same index
                // of the AlarmDelay description arrays. From here on, labels are written before
                // the protocol test, so non-USB rows keep their label.
                HSSFRow cacHSSFRow101 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow101.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow101.CreateCell(i * 2).SetCellValue(T._("报警"));
                    cacHSSFRow101.GetCell(i * 2).CellStyle = cacCellStyleD18;
                    cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, i * 2, rowIndex2, i * 2 + 1));
                }
                // The third-upper delay shows AlarmDelayUpperTempDesc[2]. Only USB devices with
                // mode 2 or higher and a non-sentinel UpperLimitTempValue[2] reach it.
                HSSFRow cacHSSFRow102 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow102.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow102.CreateCell(i * 2).SetCellValue(T._("高于3:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow102.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow102.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[2] == Public.UnsedUpperSensor1(DL[i]) || DL[i].UpperLimitTempValue[2] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow102.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow102.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmDelayUpperTempDesc[2]);
                        }
                        cacHSSFRow102.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow102.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow102.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow102.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow102.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The second-upper delay uses index 1 of both the limit and the delay description
                // arrays.
                HSSFRow cacHSSFRow103 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow103.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow103.CreateCell(i * 2).SetCellValue(T._("高于2:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow103.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow103.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[1] == Public.UnsedUpperSensor1(DL[i]) || DL[i].UpperLimitTempValue[1] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow103.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow103.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmDelayUpperTempDesc[1]);
                        }
                        cacHSSFRow103.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow103.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow103.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow103.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow103.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The first-upper delay excludes only mode 0. Mode 1 still reaches
                // AlarmDelayUpperTempDesc[0] when the limit is not a sentinel.
                HSSFRow cacHSSFRow104 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow104.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow104.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow104.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[0] == Public.UnsedUpperSensor1(DL[i]) || DL[i].UpperLimitTempValue[0] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow104.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow104.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmDelayUpperTempDesc[0]);
                        }
                        cacHSSFRow104.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow104.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow104.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow104.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow104.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The first-lower delay shows AlarmDelayLowerTempDesc[0]. It uses the same
                // mode-0-only exclusion as the first upper delay.
                HSSFRow cacHSSFRow105 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow105.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow105.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow105.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitTempValue[0] == Public.UnsedUpperSensor1(DL[i]) || DL[i].LowerLimitTempValue[0] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow105.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow105.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmDelayLowerTempDesc[0]);
                        }
                        cacHSSFRow105.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow105.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow105.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow105.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow105.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The second-lower delay excludes modes 0 and 1 and tests both sensor 1 sentinels
                // on LowerLimitTempValue[1].
                HSSFRow cacHSSFRow106 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow106.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow106.CreateCell(i * 2).SetCellValue(T._("低于2:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow106.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow106.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitTempValue[1] == Public.UnsedUpperSensor1(DL[i]) || DL[i].LowerLimitTempValue[1] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow106.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow106.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmDelayLowerTempDesc[1]);
                        }
                        cacHSSFRow106.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow106.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow106.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow106.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow106.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // Unlike the sensor 2 limit rows, the sensor 2 delay rows are gated by USB
                // protocol, not Sensor2AlarmAviable. They also exclude modes 0 and 1.
                HSSFRow cacHSSFRow107 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow107.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow107.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow107.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow107.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].UpperLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow107.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow107.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmDelayUpperHumiDesc[0]);
                        }
                        cacHSSFRow107.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow107.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow107.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow107.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow107.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The sensor 2 lower delay shows AlarmDelayLowerHumiDesc[0] under the same
                // protocol and mode rules.
                HSSFRow cacHSSFRow108 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow108.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow108.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow108.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow108.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].LowerLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow108.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow108.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmDelayLowerHumiDesc[0]);
                        }
                        cacHSSFRow108.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow108.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow108.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow108.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow108.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // A section heading that starts the block of total time spent outside each limit.
                HSSFRow cacHSSFRow109 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow109.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow109.CreateCell(i * 2).SetCellValue(T._("超限时长"));
                    cacHSSFRow109.GetCell(i * 2).CellStyle = cacCellStyleD18;
                    cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, i * 2, rowIndex2, i * 2 + 1));
                }
                // The third-upper total shows TotalTimeUpTempDesc[2]. Here only the upper sentinel
                // is compared, not the lower one.
                HSSFRow cacHSSFRow110 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow110.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow110.CreateCell(i * 2).SetCellValue(T._("高于3:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow110.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow110.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[2] == Public.UnsedUpperSensor1(DL[i]))
                        {
                            cacHSSFRow110.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow110.CreateCell(1 + i * 2).SetCellValue(DL[i].TotalTimeUpTempDesc[2]);
                        }
                        cacHSSFRow110.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow110.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow110.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow110.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow110.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The second-upper total follows the same rule with index 1.
                HSSFRow cacHSSFRow111 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow111.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow111.CreateCell(i * 2).SetCellValue(T._("高于2:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow111.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow111.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[1] == Public.UnsedUpperSensor1(DL[i]))
                        {
                            cacHSSFRow111.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow111.CreateCell(1 + i * 2).SetCellValue(DL[i].TotalTimeUpTempDesc[1]);
                        }
                        cacHSSFRow111.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow111.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow111.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow111.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow111.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The first-upper total greys nothing for non-USB devices. They show
                // TotalTimeUpTempDesc[0] directly in D22, with no mode or sentinel test.
                HSSFRow cacHSSFRow112 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow112.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow112.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow112.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[0] == Public.UnsedUpperSensor1(DL[i]))
                        {
                            cacHSSFRow112.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow112.CreateCell(1 + i * 2).SetCellValue(DL[i].TotalTimeUpTempDesc[0]);
                        }
                        cacHSSFRow112.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow112.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow112.CreateCell(1 + i * 2).SetCellValue(DL[i].TotalTimeUpTempDesc[0]);
                        cacHSSFRow112.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow112.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                }
                // The ideal-zone time is ReasonableTimeTempDSC. Only a USB device with
                // AlarmModeTempValue 0 gets N/A; every non-USB device shows the value.
                HSSFRow cacHSSFRow113 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow113.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow113.CreateCell(i * 2).SetCellValue(T._("理想区域"));
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow113.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow113.CreateCell(1 + i * 2).SetCellValue(DL[i].ReasonableTimeTempDSC);
                        }
                        cacHSSFRow113.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow113.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow113.CreateCell(1 + i * 2).SetCellValue(DL[i].ReasonableTimeTempDSC);
                        cacHSSFRow113.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow113.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                }
                // The first-lower total tests only the lower sentinel for USB devices. Non-USB
                // devices show TotalTimeDownTempDesc[0] unconditionally.
                HSSFRow cacHSSFRow114 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow114.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow114.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow114.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitTempValue[0] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow114.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow114.CreateCell(1 + i * 2).SetCellValue(DL[i].TotalTimeDownTempDesc[0]);
                        }
                        cacHSSFRow114.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow114.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow114.CreateCell(1 + i * 2).SetCellValue(DL[i].TotalTimeDownTempDesc[0]);
                        cacHSSFRow114.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow114.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                }
                // The second-lower total is greyed for non-USB devices. USB devices need mode 2 or
                // higher and a non-sentinel LowerLimitTempValue[1].
                HSSFRow cacHSSFRow115 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow115.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow115.CreateCell(i * 2).SetCellValue(T._("低于2:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow115.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow115.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitTempValue[1] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow115.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow115.CreateCell(1 + i * 2).SetCellValue(DL[i].TotalTimeDownTempDesc[1]);
                        }
                        cacHSSFRow115.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow115.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow115.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow115.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow115.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The sensor 2 totals are gated by Sensor2AlarmAviable and exclude modes 0 and 1
                // before the sensor 2 sentinel test.
                HSSFRow cacHSSFRow116 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow116.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow116.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow116.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow116.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].UpperLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow116.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow116.CreateCell(1 + i * 2).SetCellValue(DL[i].TotalTimeUpHumiDesc[0]);
                        }
                        cacHSSFRow116.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow116.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow116.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow116.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow116.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The sensor 2 lower total shows TotalTimeDownHumiDesc[0] under the same
                // conditions.
                HSSFRow cacHSSFRow117 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow117.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow117.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow117.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow117.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].LowerLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow117.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow117.CreateCell(1 + i * 2).SetCellValue(DL[i].TotalTimeDownHumiDesc[0]);
                        }
                        cacHSSFRow117.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow117.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow117.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow117.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow117.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // An alarm heading that starts the block of alarm event values.
                HSSFRow cacHSSFRow118 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow118.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow118.CreateCell(i * 2).SetCellValue(T._("报警"));
                    cacHSSFRow118.GetCell(i * 2).CellStyle = cacCellStyleD18;
                    cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, i * 2, rowIndex2, i * 2 + 1));
                }
                // Only this event row converts its element with ToString, so the cell always holds
                // text. The other event rows pass the array element straight to SetCellValue, so
                // their cell type follows whichever SetCellValue overload matches the element
                // type.
                HSSFRow cacHSSFRow119 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow119.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow119.CreateCell(i * 2).SetCellValue(T._("高于3:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow119.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow119.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[2] == Public.UnsedUpperSensor1(DL[i]))
                        {
                            cacHSSFRow119.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow119.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmEventUpTemp[2].ToString());
                        }
                        cacHSSFRow119.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow119.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow119.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow119.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow119.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The second-upper event uses AlarmEventUpTemp[1], under the same protocol, mode
                // and upper-sentinel rule as the duration rows.
                HSSFRow cacHSSFRow120 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow120.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow120.CreateCell(i * 2).SetCellValue(T._("高于2:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow120.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow120.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[1] == Public.UnsedUpperSensor1(DL[i]))
                        {
                            cacHSSFRow120.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow120.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmEventUpTemp[1]);
                        }
                        cacHSSFRow120.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow120.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow120.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow120.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow120.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // This row and the next have no protocol test. Every device, USB or not, gets N/A
                // only for mode 0 or a sentinel limit, and is never greyed.
                HSSFRow cacHSSFRow121 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow121.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow121.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + T._("临时") + ")");
                    if (DL[i].AlarmModeTempValue == 0)
                    {
                        cacHSSFRow121.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    else if (DL[i].UpperLimitTempValue[0] == Public.UnsedUpperSensor1(DL[i]))
                    {
                        cacHSSFRow121.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    else
                    {
                        cacHSSFRow121.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmEventUpTemp[0]);
                    }
                    cacHSSFRow121.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow121.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The first-lower event shows AlarmEventDownTemp[0] for every protocol. Only mode
                // 0 or the lower sentinel gives N/A.
                HSSFRow cacHSSFRow122 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow122.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow122.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + T._("临时") + ")");
                    if (DL[i].AlarmModeTempValue == 0)
                    {
                        cacHSSFRow122.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    else if (DL[i].LowerLimitTempValue[0] == Public.UnsedLowerSensor1(DL[i]))
                    {
                        cacHSSFRow122.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    else
                    {
                        cacHSSFRow122.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmEventDownTemp[0]);
                    }
                    cacHSSFRow122.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow122.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The second-lower event is restricted to USB devices with mode 2 or higher and a
                // non-sentinel LowerLimitTempValue[1].
                HSSFRow cacHSSFRow123 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow123.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow123.CreateCell(i * 2).SetCellValue(T._("低于2:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow123.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow123.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitTempValue[1] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow123.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow123.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmEventDownTemp[1]);
                        }
                        cacHSSFRow123.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow123.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow123.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow123.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow123.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The sensor 2 event rows are gated by Sensor2AlarmAviable and exclude modes 0 and
                // 1.
                HSSFRow cacHSSFRow124 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow124.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow124.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow124.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow124.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].UpperLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow124.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow124.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmEventUpHumi[0]);
                        }
                        cacHSSFRow124.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow124.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow124.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow124.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow124.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The sensor 2 lower event reads AlarmEventDwonHumi[0] under the same rule as the
                // upper event.
                HSSFRow cacHSSFRow125 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow125.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow125.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow125.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow125.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].LowerLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow125.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow125.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmEventDwonHumi[0]);
                        }
                        cacHSSFRow125.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow125.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow125.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow125.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow125.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // An alarm heading that starts the block of alarm status descriptions, the last
                // rows of the statistics sheet.
                HSSFRow cacHSSFRow126 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow126.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow126.CreateCell(i * 2).SetCellValue(T._("报警"));
                    cacHSSFRow126.GetCell(i * 2).CellStyle = cacCellStyleD18;
                    cacHSSFSheet1.AddMergedRegion(new Region(rowIndex2, i * 2, rowIndex2, i * 2 + 1));
                }
                // The third-upper status shows AlarmStatusUpTempDesc[2] for USB devices with mode
                // 2 or higher and a non-sentinel upper limit.
                HSSFRow cacHSSFRow127 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow127.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow127.CreateCell(i * 2).SetCellValue(T._("高于3:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow127.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow127.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[2] == Public.UnsedUpperSensor1(DL[i]))
                        {
                            cacHSSFRow127.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow127.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmStatusUpTempDesc[2]);
                        }
                        cacHSSFRow127.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow127.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow127.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow127.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow127.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }

                }
                // The second-upper status uses index 1 under the same conditions.
                HSSFRow cacHSSFRow128 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow128.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow128.CreateCell(i * 2).SetCellValue(T._("高于2:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow128.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow128.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitTempValue[1] == Public.UnsedUpperSensor1(DL[i]))
                        {
                            cacHSSFRow128.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow128.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmStatusUpTempDesc[1]);
                        }
                        cacHSSFRow128.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow128.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow128.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow128.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow128.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // Like the event rows, the first-limit status rows apply to every protocol. They
                // depend only on mode 0 and the relevant sentinel.
                HSSFRow cacHSSFRow129 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow129.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow129.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + T._("临时") + ")");
                    if (DL[i].AlarmModeTempValue == 0)
                    {
                        cacHSSFRow129.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    else if (DL[i].UpperLimitTempValue[0] == Public.UnsedUpperSensor1(DL[i]))
                    {
                        cacHSSFRow129.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    else
                    {
                        cacHSSFRow129.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmStatusUpTempDesc[0]);
                    }
                    cacHSSFRow129.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow129.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The first-lower status shows AlarmStatusDownTempDesc[0] unless the mode is 0 or
                // the lower limit equals the lower sentinel.
                HSSFRow cacHSSFRow130 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow130.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow130.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + T._("临时") + ")");
                    if (DL[i].AlarmModeTempValue == 0)
                    {
                        cacHSSFRow130.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    else if (DL[i].LowerLimitTempValue[0] == Public.UnsedLowerSensor1(DL[i]))
                    {
                        cacHSSFRow130.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                    }
                    else
                    {
                        cacHSSFRow130.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmStatusDownTempDesc[0]);
                    }
                    cacHSSFRow130.GetCell(i * 2).CellStyle = cacCellStyleD22;
                    cacHSSFRow130.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                }
                // The second-lower status is USB-only and shows AlarmStatusDownTempDesc[1].
                HSSFRow cacHSSFRow131 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow131.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow131.CreateCell(i * 2).SetCellValue(T._("低于2:") + "(" + T._("临时") + ")");
                    if (DL[i].DeviceProtocolMode == Enums.ProtocolMode.USB)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow131.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow131.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitTempValue[1] == Public.UnsedLowerSensor1(DL[i]))
                        {
                            cacHSSFRow131.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow131.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmStatusDownTempDesc[1]);
                        }
                        cacHSSFRow131.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow131.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow131.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow131.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow131.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The sensor 2 status rows follow the sensor 2 event rule and read
                // AlarmStatusUpHumiDesc[0].
                HSSFRow cacHSSFRow132 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow132.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow132.CreateCell(i * 2).SetCellValue(T._("高于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow132.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow132.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].UpperLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].UpperLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow132.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow132.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmStatusUpHumiDesc[0]);
                        }
                        cacHSSFRow132.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow132.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow132.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow132.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow132.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // The sensor 2 lower status reads AlarmStatusDownHumiDesc[0]. This is the final
                // statistics row, and rowIndex2 is then reused.
                HSSFRow cacHSSFRow133 = (HSSFRow)cacHSSFSheet1.CreateRow(++rowIndex2);
                cacHSSFRow133.HeightInPoints = 25;
                for (int i = 0; i < DL.Count; i++)
                {
                    cacHSSFRow133.CreateCell(i * 2).SetCellValue(T._("低于1:") + "(" + Public.Sensor2Name + ")");
                    if (DL[i].Sensor2AlarmAviable)
                    {
                        if (DL[i].AlarmModeTempValue == 0)
                        {
                            cacHSSFRow133.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].AlarmModeTempValue == 1)
                        {
                            cacHSSFRow133.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else if (DL[i].LowerLimitHumiValue[0] == Public.UnsedUpperSensor2(DL[i]) || DL[i].LowerLimitHumiValue[0] == Public.UnsedLowerSensor2(DL[i]))
                        {
                            cacHSSFRow133.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        }
                        else
                        {
                            cacHSSFRow133.CreateCell(1 + i * 2).SetCellValue(DL[i].AlarmStatusDownHumiDesc[0]);
                        }
                        cacHSSFRow133.GetCell(i * 2).CellStyle = cacCellStyleD22;
                        cacHSSFRow133.GetCell(1 + i * 2).CellStyle = cacCellStyleD22;
                    }
                    else
                    {
                        cacHSSFRow133.CreateCell(1 + i * 2).SetCellValue(Default.NotApplicable);
                        cacHSSFRow133.GetCell(i * 2).CellStyle = cacCellStyleCB;
                        cacHSSFRow133.GetCell(1 + i * 2).CellStyle = cacCellStyleCB;
                    }
                }
                // Work moves to the data sheet. rowIndex2 restarts at 0, but every CreateRow below
                // pre-increments it. Row 0 therefore stays empty, the headings go in row 1, the
                // column titles in row 2, and records start at row 3.
                rowIndex2 = 0;
                // 120 * 1000 / 32 is integer arithmetic and gives 3750 units, about 14.6
                // characters, applied to 150 columns.
                for (int i = 0; i < 150; i++)
                {
                    cacHSSFSheet2.SetColumnWidth(i, 120 * 1000 / 32);
                }
                rowIndex1 = 0;
                // Row 1 holds the device headings. Each is merged over its device's block, using
                // the same text as the statistics-sheet headings.
                HSSFRow cacHSSFRow019 = (HSSFRow)cacHSSFSheet2.CreateRow(++rowIndex2);
                cacHSSFRow019.HeightInPoints = 25;
                // blockStart is the first column of the current device's block. It is reset to 0
                // before each pass over DL, so the headings, titles and record cells of one device
                // line up in the same columns.
                int blockStart = 0;
                for (int i = 0; i < DL.Count; i++)
                {
                    // blockWidth is the width of one device block on the data sheet:
                    // dataTableColumnNumber plus one. Device i's block starts at blockStart, the
                    // sum of the earlier blocks' widths. With widths 4 and 3, device 0 spans
                    // columns 0 to 3 and device 1 spans columns 4 to 6, and the heading merge
                    // covers exactly that span.
                    int blockWidth = dataTableColumnNumber(DL[i]) + 1;
                    cacHSSFRow019.CreateCell(blockStart).SetCellValue(T._("设备型号") + (i + 1).ToString() + ": " + DL[i].SerialNum + DL[i].TravelNum);
                    cacHSSFRow019.GetCell(blockStart).CellStyle = cacCellStyleD18;
                    cacHSSFSheet2.AddMergedRegion(new Region(rowIndex2, blockStart, rowIndex2, blockStart + (blockWidth - 1)));
                    blockStart += blockWidth;
                }
                // Row 2 holds the column titles for each block, in a bold style created just for
                // this row.
                HSSFRow cacHSSFRow1910 = (HSSFRow)cacHSSFSheet2.CreateRow(++rowIndex2);
                // The title style uses a 10 point font with weight 700, which is bold on the Excel
                // weight scale, and left alignment.
                HSSFCellStyle cacSetFooterCellStyle20 = (HSSFCellStyle)cacWb.CreateCellStyle();
                HSSFFont cacFontff20 = (HSSFFont)cacWb.CreateFont();
                cacFontff20.FontHeightInPoints = 10;
                cacFontff20.Boldweight = 700;
                cacSetFooterCellStyle20.SetFont(cacFontff20);
                cacSetFooterCellStyle20.Alignment = HorizontalAlignment.Left;
                blockStart = 0;
                for (int i = 0; i < DL.Count; i++)
                {
                    // hasIllumination is true only when ContainProperty reports IlluminationAviable
                    // and that property is set. The && short-circuits, so the property is read only
                    // after the check passes. hasIllumination decides which title set a four-column
                    // block gets.
                    bool hasIllumination = false;
                    // This width must equal the one computed in the heading pass and the record
                    // pass. Otherwise the titles would drift away from the merged headings above
                    // them.
                    int blockWidth = dataTableColumnNumber(DL[i]) + 1;
                    if (Public.ContainProperty(DL[i], "IlluminationAviable") && DL[i].IlluminationAviable)
                    {
                        hasIllumination = true;
                    }
                    // The branch is chosen from blockWidth and hasIllumination. Every branch writes
                    // the sequence-number title, the time title and the first sensor's name at
                    // offsets 0, 1 and 2 of the block.
                    if (blockWidth == 5)
                    {
                        // A five-column block titles its first four columns as sequence, time,
                        // sensor 1 and sensor 2. The fifth title cell is created empty but still
                        // takes the bold style.
                        cacHSSFRow1910.CreateCell(blockStart).SetCellValue(T._("序号"));
                        cacHSSFRow1910.CreateCell(1 + blockStart).SetCellValue(T._("时间"));
                        cacHSSFRow1910.CreateCell(2 + blockStart).SetCellValue(Public.Sensor1Name);
                        cacHSSFRow1910.CreateCell(3 + blockStart).SetCellValue(Public.Sensor2Name);
                        cacHSSFRow1910.CreateCell(4 + blockStart).SetCellValue(string.Empty);
                        cacHSSFRow1910.GetCell(blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(1 + blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(2 + blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(3 + blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(4 + blockStart).CellStyle = cacSetFooterCellStyle20;
                    }
                    else if (blockWidth == 4 && (!hasIllumination))
                    {
                        // A four-column block without illumination names both sensors in its last
                        // two columns.
                        cacHSSFRow1910.CreateCell(blockStart).SetCellValue(T._("序号"));
                        cacHSSFRow1910.CreateCell(1 + blockStart).SetCellValue(T._("时间"));
                        cacHSSFRow1910.CreateCell(2 + blockStart).SetCellValue(Public.Sensor1Name);
                        cacHSSFRow1910.CreateCell(3 + blockStart).SetCellValue(Public.Sensor2Name);
                        cacHSSFRow1910.GetCell(blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(1 + blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(2 + blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(3 + blockStart).CellStyle = cacSetFooterCellStyle20;
                    }
                    else if (blockWidth == 4 && hasIllumination)
                    {
                        // A four-column block with illumination names only sensor 1. Its fourth
                        // title cell is created empty with the bold style.
                        cacHSSFRow1910.CreateCell(blockStart).SetCellValue(T._("序号"));
                        cacHSSFRow1910.CreateCell(1 + blockStart).SetCellValue(T._("时间"));
                        cacHSSFRow1910.CreateCell(2 + blockStart).SetCellValue(Public.Sensor1Name);
                        cacHSSFRow1910.CreateCell(3 + blockStart).SetCellValue(string.Empty);
                        cacHSSFRow1910.GetCell(blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(1 + blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(2 + blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(3 + blockStart).CellStyle = cacSetFooterCellStyle20;
                    }
                    else if (blockWidth == 3)
                    {
                        // A three-column block has only sequence, time and sensor 1 titles. A
                        // width outside 3 to 5 writes no titles but still advances blockStart.
                        cacHSSFRow1910.CreateCell(blockStart).SetCellValue(T._("序号"));
                        cacHSSFRow1910.CreateCell(1 + blockStart).SetCellValue(T._("时间"));
                        cacHSSFRow1910.CreateCell(2 + blockStart).SetCellValue(Public.Sensor1Name);
                        cacHSSFRow1910.GetCell(blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(1 + blockStart).CellStyle = cacSetFooterCellStyle20;
                        cacHSSFRow1910.GetCell(2 + blockStart).CellStyle = cacSetFooterCellStyle20;
                    }
                    blockStart += blockWidth;
                }
                // D28 and D29 are created with default settings. D28 styles the empty filler cells
                // written for devices that have run out of records.
                HSSFCellStyle cacCellStyleD28 = (HSSFCellStyle)cacWb.CreateCellStyle();
                HSSFCellStyle cacCellStyleD29 = (HSSFCellStyle)cacWb.CreateCellStyle();
                // After the title row rowIndex2 is 2, so rowIndex1 becomes 3, the sheet row of the
                // first record.
                rowIndex1 = ++rowIndex2;
                // The record loop runs recordDTRowsCount times. Nothing is written below the
                // titles when it is 0 or less.
                int recordDTRowsCount = MultipleRecordMaxRows(DL);
                if (recordDTRowsCount > 0)
                {
                    for (int i = 0; i < recordDTRowsCount; i++)
                    {
                        // Sheet row 3 + i is created for every iteration, even when some devices
                        // have no record at index i.
                        HSSFRow cacHSSFRow_Data = (HSSFRow)cacHSSFSheet2.CreateRow(rowIndex1 + i);
                        blockStart = 0;
                        // blockStart restarts at 0 on every record row, so each device's cells
                        // land in its own block.
                        for (int j = 0; j < DL.Count; j++)
                        {
                            int blockWidth = dataTableColumnNumber(DL[j]) + 1;
                            // Each device is filled only while i is below its own RecordDT row
                            // count. A shorter device gets blank cells further down, so its block
                            // does not shift later devices.
                            if (DL[j].RecordDT.Rows.Count > i)
                            {
                                // The row is handed over by ref together with the block's first
                                // column, blockStart. The ten styles go in fixed colour pairs, each
                                // a "0.0" style followed by the date-time style of the same
                                // colour: grey, red, black, blue, then green. Reordering them
                                // changes which colour each argument carries.
                                DataTableExcel(DL[j], cacHSSFSheet1, rowIndex1, DL[j].RecordDT.Rows[i]
                                , cacCellStyle19, cacCellStyleCB, cacCellStyle20, cacCellStyleCC,
                                cacCellStyle22, cacCellStyleCE, cacCellStyle21, cacCellStyleCD, cacCellStyle18,
                                cacCellStyleCL,
                                ref cacHSSFRow_Data, blockStart);
                            }
                            else
                            {
                                // The filler writes blockWidth empty strings. Example: for device
                                // records 5 and 3 with width 4, sheet rows 6 and 7 get four empty
                                // cells in the second device's block.
                                for (int p = 0; p < blockWidth; p++)
                                {
                                    HSSFCell cell = (HSSFCell)cacHSSFRow_Data.CreateCell(blockStart + p);
                                    cell.SetCellValue(string.Empty);
                                    cell.CellStyle = cacCellStyleD28;
                                }
                            }
                            // The block advances by the same width in both branches, so the next
                            // device's block starts at the same column whether or not this device
                            // had a record.
                            blockStart += blockWidth;
                        }
                    }
                }
                // The whole workbook is serialised to memory before the output file is opened. If
                // Write throws, the catch returns false and an existing file at path is not
                // truncated.
                using (MemoryStream ms = new MemoryStream())
                {
                    cacWb.Write(ms);
                    ms.Flush();
                    ms.Position = 0;
                    // FileMode.Create creates the file or truncates an existing one. If another
                    // process holds the file open, the constructor throws and the method returns
                    // false.
                    using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        // ToArray copies the whole buffer, and one Write call puts it in the file.
                        // Disposing the stream at the end of the using block closes the file.
                        byte[] data = ms.ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                    }
                }
                // true is returned only after the file stream has been flushed and disposed.
                return true;
            }
            catch (Exception)
            {
                // Any exception from the steps above lands here. The caller gets false with no
                // detail, and a file that was already opened and truncated may be left incomplete.
                return false;
            }
        }
    }
}
