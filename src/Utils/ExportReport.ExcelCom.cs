/*
 * Builds a legacy Excel workbook for one serial logger's data set with NPOI's HSSF classes and
 * returns it in a MemoryStream. The method first creates all fonts and cell styles, puts the chart
 * picture from picPath on the second sheet and fills the document properties. It then writes the
 * summary block on the first sheet, with num as the row cursor, and the reading table from a fixed
 * row, with rowIndex as the cursor. Sheets for endorsements and audit entries are added only when
 * getSignInfos and getLogInfos return entries, and signTableExcel and recentLogsTableEXCEL fill
 * them. Sensor names, units and the unset-limit values come from the static Public class, and
 * formats and the error value come from Default, so the labels, the limits and the table header
 * all use the same shared values.
 */
using LanroVel.Consts;
using LanroVel.Models;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;

namespace LanroVel.Utils
{
    partial class ExportReport
    {        
        /// <summary>
        /// 生成并输出EXCEL
        /// </summary>
        public MemoryStream ExportExcelSingleCom(COMParameters LanroVelar, string time, string picPath)
        {
            // Builds the report workbook in sheet order: readings, chart image, then the
            // endorsement and audit sheets when they have entries. The summary block's rows are
            // built top-down with num, and the reading table starts at the fixed row set further
            // down.
            HSSFWorkbook hssfworkbook = new HSSFWorkbook();
            // The data sheet is created first and the chart sheet second, so they are always the
            // first two tabs. The endorsement and audit sheets, when present, are appended after
            // them in that order.
            HSSFSheet sheet = (HSSFSheet)hssfworkbook.CreateSheet(T._("数据表"));
            HSSFSheet sheet2 = (HSSFSheet)hssfworkbook.CreateSheet(T._("曲线图"));
            // Widths are in 1/256ths of a character, so 3000 + 3400 = 6400 gives about 25
            // characters for each of the six columns that the merged title rows span.
            sheet.SetColumnWidth(0, 3000 + 3400);
            sheet.SetColumnWidth(1, 3000 + 3400);
            sheet.SetColumnWidth(2, 3000 + 3400);
            sheet.SetColumnWidth(3, 3000 + 3400);
            sheet.SetColumnWidth(4, 3000 + 3400);
            sheet.SetColumnWidth(5, 3000 + 3400);
            // Two separate row cursors are used. num walks the summary block one row at a time,
            // and rowIndex is used only for the reading table; its starting value of 0 is
            // overwritten before it is first read.
            int rowIndex = 0;
            int num = 0;
            // Five colours encode each reading row: bright green for marked rows, black for
            // normal, red for above the upper limit, blue for below the lower limit, and grey for
            // readings equal to Default.ErrorValueSoftware.
            HSSFFont hSSFFont = (HSSFFont)hssfworkbook.CreateFont();
            // Fonts are shared objects, and several styles point at the same one. Changing a
            // colour here changes every style that uses it: the grey hSSFFont5, for example, backs
            // styles 6, 9, 16 and 18, and the red hSSFFont3 backs styles 10, 15, 19 and 22.
            hSSFFont.Color = HSSFColor.BrightGreen.Index;
            HSSFFont hSSFFont2 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont2.Color = HSSFColor.Black.Index;
            HSSFFont hSSFFont3 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont3.Color = HSSFColor.Red.Index;
            HSSFFont hSSFFont4 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont4.Color = HSSFColor.Blue.Index;
            HSSFFont hSSFFont5 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont5.Color = HSSFColor.Grey50Percent.Index;
            // Style 1 is used only for the report title in row 0: 20 point and centred across the
            // merged six columns. In HSSF a Boldweight of 400 is the normal weight, so the title
            // is large but not bold.
            HSSFCellStyle hSSFCellStyle = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            HSSFFont hSSFFont6 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont6.FontHeightInPoints = 20;
            hSSFFont6.Boldweight = 400;
            hSSFCellStyle.SetFont(hSSFFont6);
            hSSFCellStyle.Alignment = HorizontalAlignment.Center;
            // Style 2 is the section heading style, 15 point and left aligned. It is used for the
            // device, travel and statistics headings and for the three cells of the alarm settings
            // header row.
            HSSFCellStyle hSSFCellStyle2 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            HSSFFont hSSFFont7 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont7.FontHeightInPoints = 15;
            hSSFFont7.Boldweight = 300;
            hSSFCellStyle2.SetFont(hSSFFont7);
            hSSFCellStyle2.Alignment = HorizontalAlignment.Left;
            // Style 3 is red, 14 point and right aligned. It is applied only to the empty spacer
            // row, so its colour shows only if text is ever written there.
            HSSFCellStyle hSSFCellStyle3 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            HSSFFont hSSFFont8 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont8.Color = HSSFColor.Red.Index;
            hSSFFont8.FontHeightInPoints = 14;
            hSSFFont8.Boldweight = 100;
            hSSFCellStyle3.SetFont(hSSFFont8);
            hSSFCellStyle3.Alignment = HorizontalAlignment.Right;
            // Style 4 right-aligns the creation line in row 1. Because that row is merged across
            // columns 0 to 5, the text sits at the right edge of column 5.
            HSSFCellStyle hSSFCellStyle4 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            HSSFFont hSSFFont9 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont9.FontHeightInPoints = 14;
            hSSFFont9.Boldweight = 100;
            hSSFCellStyle4.SetFont(hSSFFont9);
            hSSFCellStyle4.Alignment = HorizontalAlignment.Right;
            // Style 5 is the body style for most label and value cells in the summary, at 10
            // point. Its numeric format has no visible effect there, because those cells are
            // written with string values.
            HSSFCellStyle hSSFCellStyle5 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            HSSFFont hSSFFont10 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont10.FontHeightInPoints = 10;
            hSSFFont10.Boldweight = 200;
            hSSFCellStyle5.SetFont(hSSFFont10);
            hSSFCellStyle5.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle5.Alignment = HorizontalAlignment.Left;
            // Grey summary style, used to fill the humidity statistics rows when the second sensor
            // has no alarm data.
            HSSFCellStyle hSSFCellStyle6 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFFont10.Boldweight = 200;
            hSSFCellStyle6.SetFont(hSSFFont5);
            hSSFCellStyle6.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle6.Alignment = HorizontalAlignment.Left;
            // Grey style used when the device settings rows are greyed by the ModelValue and
            // ProtocolVersion checks below.
            HSSFCellStyle hSSFCellStyle7 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            // Style 7 matches style 5 but with a grey font. Swapping style 5 for style 7 is how
            // the summary shows a setting as greyed while its text stays readable.
            HSSFFont hSSFFont11 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont11.Color = HSSFColor.Grey50Percent.Index;
            hSSFFont11.FontHeightInPoints = 10;
            hSSFFont11.Boldweight = 200;
            hSSFCellStyle7.SetFont(hSSFFont11);
            hSSFCellStyle7.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle7.Alignment = HorizontalAlignment.Left;
            // One DataFormat instance is shared so styles 8 to 13 all resolve
            // Default.DateTimeFormat to the same format index. The time cells themselves hold
            // formatted text, so this format does not reformat them.
            HSSFDataFormat dataFormat = (HSSFDataFormat)hssfworkbook.CreateDataFormat();
            // Styles 8 to 12 are for the reading table's time column, one per row colour: green,
            // grey, red, blue, black.
            HSSFCellStyle hSSFCellStyle8 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle8.DataFormat = dataFormat.GetFormat(Default.DateTimeFormat);
            hSSFCellStyle8.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle8.SetFont(hSSFFont);
            HSSFCellStyle hSSFCellStyle9 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle9.DataFormat = dataFormat.GetFormat(Default.DateTimeFormat);
            hSSFCellStyle9.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle9.SetFont(hSSFFont5);
            HSSFCellStyle hSSFCellStyle10 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle10.DataFormat = dataFormat.GetFormat(Default.DateTimeFormat);
            hSSFCellStyle10.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle10.SetFont(hSSFFont3);
            HSSFCellStyle hSSFCellStyle11 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle11.DataFormat = dataFormat.GetFormat(Default.DateTimeFormat);
            hSSFCellStyle11.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle11.SetFont(hSSFFont4);
            HSSFCellStyle hSSFCellStyle12 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle12.DataFormat = dataFormat.GetFormat(Default.DateTimeFormat);
            hSSFCellStyle12.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle12.SetFont(hSSFFont2);
            // Style 13 is the left-aligned body style with the date format and the same font as
            // style 5. It is used for start, first and last record times, for minimum and maximum
            // values and for a few plain cells; all of these hold strings, so the format does not
            // change what is shown.
            HSSFCellStyle hSSFCellStyle13 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            HSSFFont hSSFFont12 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont12.FontHeightInPoints = 10;
            hSSFFont12.Boldweight = 200;
            hSSFCellStyle13.SetFont(hSSFFont10);
            hSSFCellStyle13.DataFormat = dataFormat.GetFormat(Default.DateTimeFormat);
            hSSFCellStyle13.Alignment = HorizontalAlignment.Left;
            // Styles 14 to 16 are left aligned for the alarm summary rows: 14 is black for a
            // normal or unset limit, 15 is red for an upper-limit alarm, and 16 is grey for the
            // ideal zone rows.
            HSSFCellStyle hSSFCellStyle14 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle14.Alignment = HorizontalAlignment.Left;
            hSSFCellStyle14.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle14.SetFont(hSSFFont2);
            HSSFCellStyle hSSFCellStyle15 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle15.Alignment = HorizontalAlignment.Left;
            hSSFCellStyle15.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle15.SetFont(hSSFFont3);
            HSSFCellStyle hSSFCellStyle16 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle16.Alignment = HorizontalAlignment.Left;
            hSSFCellStyle16.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle16.SetFont(hSSFFont5);
            // Styles 17 to 21 are for the index and value columns of the reading table, in the
            // same colour order as 8 to 12. The loop compares cellStyle2 against style 21 to
            // detect an otherwise normal row.
            HSSFCellStyle hSSFCellStyle17 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle17.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle17.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle17.SetFont(hSSFFont);
            HSSFCellStyle hSSFCellStyle18 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle18.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle18.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle18.SetFont(hSSFFont5);
            HSSFCellStyle hSSFCellStyle19 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle19.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle19.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle19.SetFont(hSSFFont3);
            HSSFCellStyle hSSFCellStyle20 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle20.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle20.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle20.SetFont(hSSFFont4);
            HSSFCellStyle hSSFCellStyle21 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle21.Alignment = HorizontalAlignment.Center;
            hSSFCellStyle21.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle21.SetFont(hSSFFont2);
            HSSFCellStyle hSSFCellStyle22 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle22.Alignment = HorizontalAlignment.Left;
            hSSFCellStyle22.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle22.SetFont(hSSFFont3);
            HSSFCellStyle hSSFCellStyle23 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle23.Alignment = HorizontalAlignment.Left;
            hSSFCellStyle23.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle23.SetFont(hSSFFont4);
            HSSFCellStyle hSSFCellStyle24 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            hSSFCellStyle24.Alignment = HorizontalAlignment.Left;
            hSSFCellStyle24.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            hSSFCellStyle24.SetFont(hSSFFont2);
            // picPath must name a readable file; ReadAllBytes throws if it is missing, and no
            // workbook is returned. The bytes are registered as JPEG whatever the file holds.
            byte[] bytes = File.ReadAllBytes(picPath);
            // AddPicture stores the bytes in the workbook and returns the picture index that
            // CreatePicture needs to place it on a sheet.
            int index = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
            // The drawing patriarch belongs to the chart sheet only, so the picture never overlaps
            // the data sheet's summary or table.
            HSSFPatriarch hSSFPatriarch = (HSSFPatriarch)sheet2.CreateDrawingPatriarch();
            // The anchor covers columns 0 to 1 and rows 0 to 3 only as a starting box. Resize then
            // sizes the picture from its own dimensions, placing its top-left corner at A1 on the
            // chart sheet.
            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 1023, 0, 0, 0, 1, 3);
            ((HSSFPicture)hSSFPatriarch.CreatePicture(anchor, index)).Resize();
            // Document properties are set to empty strings; only the creation time carries a
            // value.
            DocumentSummaryInformation documentSummaryInformation = PropertySetFactory.CreateDocumentSummaryInformation();
            documentSummaryInformation.Company = "";
            hssfworkbook.DocumentSummaryInformation = documentSummaryInformation;
            SummaryInformation summaryInformation = PropertySetFactory.CreateSummaryInformation();
            summaryInformation.Author = "";
            summaryInformation.ApplicationName = "";
            summaryInformation.LastAuthor = "";
            summaryInformation.Comments = "";
            summaryInformation.Title = "";
            summaryInformation.Subject = "";
            // CreateDateTime records the moment of export in local time. This is separate from the
            // time argument, which is only shown as text in the creation line.
            summaryInformation.CreateDateTime = DateTime.Now;
            hssfworkbook.SummaryInformation = summaryInformation;
            // Row 0 uses num at 0. Every following summary row is created with ++num, so after
            // each CreateRow num equals the index of the row just written, and the merged regions
            // below reuse num for that reason.
            HSSFRow hSSFRow = (HSSFRow)sheet.CreateRow(num);
            hSSFRow.HeightInPoints = 25f;
            hSSFRow.CreateCell(0).SetCellValue(T._("数据报告"));
            hSSFRow.GetCell(0).CellStyle = hSSFCellStyle;
            // Region takes (firstRow, firstCol, lastRow, lastCol), so each heading spans columns 0
            // to 5, matching the six widened columns.
            sheet.AddMergedRegion(new Region(0, 0, 0, 5));
            HSSFRow hSSFRow2 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow2.HeightInPoints = 25f;
            // The time argument is appended exactly as passed; the caller decides its text form.
            hSSFRow2.CreateCell(0).SetCellValue(T._("文件创建于:") + time);
            hSSFRow2.GetCell(0).CellStyle = hSSFCellStyle4;
            sheet.AddMergedRegion(new Region(num, 0, num, 5));
            // Row 2 is an empty red-styled spacer. Removing it shifts every summary row up by one.
            HSSFRow hSSFRow3 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow3.HeightInPoints = 25f;
            hSSFRow3.CreateCell(0).SetCellValue("");
            hSSFRow3.GetCell(0).CellStyle = hSSFCellStyle3;
            sheet.AddMergedRegion(new Region(num, 0, num, 5));
            // Row 3 is the device section heading. Like the title rows, it is merged across all
            // six columns.
            HSSFRow hSSFRow4 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow4.HeightInPoints = 25f;
            hSSFRow4.CreateCell(0).SetCellValue(T._("设备信息"));
            hSSFRow4.GetCell(0).CellStyle = hSSFCellStyle2;
            sheet.AddMergedRegion(new Region(num, 0, num, 5));
            // Row 4 holds three label and value pairs across columns 0 to 5. Values such as
            // IntervalValue are turned into strings, so Excel treats them as text and not as
            // numbers.
            HSSFRow hSSFRow5 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow5.HeightInPoints = 25f;
            hSSFRow5.CreateCell(0).SetCellValue(T._("设备型号"));
            hSSFRow5.CreateCell(1).SetCellValue(LanroVelar.ModelDesc);
            hSSFRow5.CreateCell(2).SetCellValue(T._("记录间隔"));
            hSSFRow5.CreateCell(3).SetCellValue(LanroVelar.IntervalValue.ToString());
            hSSFRow5.CreateCell(4).SetCellValue(T._("启动时间"));
            hSSFRow5.CreateCell(5).SetCellValue(LanroVelar.LoggerStartTimeDSC);
            hSSFRow5.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow5.GetCell(1).CellStyle = hSSFCellStyle5;
            hSSFRow5.GetCell(2).CellStyle = hSSFCellStyle5;
            hSSFRow5.GetCell(3).CellStyle = hSSFCellStyle5;
            hSSFRow5.GetCell(4).CellStyle = hSSFCellStyle5;
            hSSFRow5.GetCell(5).CellStyle = hSSFCellStyle13;
            // Row 5 shows the temperature unit from Public.Sensor1Unit. The same static value is
            // appended to the limits, the statistics and the table header, so all parts of the
            // report show the same unit.
            HSSFRow hSSFRow6 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow6.HeightInPoints = 25f;
            hSSFRow6.CreateCell(0).SetCellValue(T._("总空间"));
            hSSFRow6.CreateCell(1).SetCellValue(LanroVelar.DevicerCapacityMax.ToString());
            hSSFRow6.CreateCell(2).SetCellValue(T._("按键停止"));
            hSSFRow6.CreateCell(3).SetCellValue(LanroVelar.ButtonStopAllowDesc);
            hSSFRow6.CreateCell(4).SetCellValue(T._("温度单位"));
            hSSFRow6.CreateCell(5).SetCellValue(Public.Sensor1Unit);
            hSSFRow6.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow6.GetCell(1).CellStyle = hSSFCellStyle5;
            hSSFRow6.GetCell(2).CellStyle = hSSFCellStyle5;
            hSSFRow6.GetCell(3).CellStyle = hSSFCellStyle5;
            hSSFRow6.GetCell(4).CellStyle = hSSFCellStyle5;
            hSSFRow6.GetCell(5).CellStyle = hSSFCellStyle13;
            HSSFRow hSSFRow7 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow7.HeightInPoints = 25f;
            hSSFRow7.CreateCell(0).SetCellValue(T._("存储方式"));
            // A feature the logger does not support is shown as Default.NotApplicable instead of
            // its description. The cell keeps the normal style unless the ModelValue check below
            // greys it.
            if (LanroVelar.StroageModelAvailable)
            {
                hSSFRow7.CreateCell(1).SetCellValue(LanroVelar.StroageModelDesc);
            }
            else
            {
                hSSFRow7.CreateCell(1).SetCellValue(Default.NotApplicable);
            }
            hSSFRow7.CreateCell(2).SetCellValue(T._("报警音"));
            if (LanroVelar.AlarmToneAllowAvailable)
            {
                hSSFRow7.CreateCell(3).SetCellValue(LanroVelar.AlarmToneAllowDesc);
            }
            else
            {
                hSSFRow7.CreateCell(3).SetCellValue(Default.NotApplicable);
            }
            // Empty cells 4 and 5 are created so that a style can be set on every one of the six
            // columns; GetCell on a cell that was never created returns null.
            hSSFRow7.CreateCell(4).SetCellValue("");
            hSSFRow7.CreateCell(5).SetCellValue("");
            hSSFRow7.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow7.GetCell(1).CellStyle = hSSFCellStyle5;
            // Both cells of the alarm tone setting are greyed for ModelValue 50; the value text is
            // still written.
            if (LanroVelar.ModelValue == 50)
            {
                hSSFRow7.GetCell(2).CellStyle = hSSFCellStyle7;
                hSSFRow7.GetCell(3).CellStyle = hSSFCellStyle7;
            }
            else
            {
                hSSFRow7.GetCell(2).CellStyle = hSSFCellStyle5;
                hSSFRow7.GetCell(3).CellStyle = hSSFCellStyle5;
            }
            hSSFRow7.GetCell(4).CellStyle = hSSFCellStyle5;
            hSSFRow7.GetCell(5).CellStyle = hSSFCellStyle13;
            // Row 7 pairs the key tone setting with the interval-shortened setting, and each is
            // greyed by its own rule below.
            HSSFRow hSSFRow8 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow8.HeightInPoints = 25f;
            hSSFRow8.CreateCell(0).SetCellValue(T._("按键提示音"));
            if (LanroVelar.KeyToneAllowAvailable)
            {
                hSSFRow8.CreateCell(1).SetCellValue(LanroVelar.KeyToneAllowDesc);
            }
            else
            {
                hSSFRow8.CreateCell(1).SetCellValue(Default.NotApplicable);
            }
            hSSFRow8.CreateCell(2).SetCellValue(T._("超限间隔缩短"));
            if (LanroVelar.IntervalShortenedAvailable)
            {
                hSSFRow8.CreateCell(3).SetCellValue(LanroVelar.IntervalShortenedDesc);
            }
            else
            {
                hSSFRow8.CreateCell(3).SetCellValue(Default.NotApplicable);
            }
            hSSFRow8.CreateCell(4).SetCellValue("");
            hSSFRow8.CreateCell(5).SetCellValue("");
            // The same ModelValue 50 rule that greys the alarm tone pair in row 6 greys the key
            // tone pair here, in columns 0 and 1.
            if (LanroVelar.ModelValue == 50)
            {
                hSSFRow8.GetCell(0).CellStyle = hSSFCellStyle7;
                hSSFRow8.GetCell(1).CellStyle = hSSFCellStyle7;
            }
            else
            {
                hSSFRow8.GetCell(0).CellStyle = hSSFCellStyle5;
                hSSFRow8.GetCell(1).CellStyle = hSSFCellStyle5;
            }
            // The interval-shortened setting is greyed for every protocol version except 48.
            if (LanroVelar.ProtocolVersion != 48)
            {
                hSSFRow8.GetCell(2).CellStyle = hSSFCellStyle7;
                hSSFRow8.GetCell(3).CellStyle = hSSFCellStyle7;
            }
            else
            {
                hSSFRow8.GetCell(2).CellStyle = hSSFCellStyle5;
                hSSFRow8.GetCell(3).CellStyle = hSSFCellStyle5;
            }
            hSSFRow8.GetCell(4).CellStyle = hSSFCellStyle5;
            hSSFRow8.GetCell(5).CellStyle = hSSFCellStyle5;
            // Row 8 is the travel section heading, merged across six columns. The serial number
            // and the travel description follow it, in columns 0 and 1 only.
            HSSFRow hSSFRow9 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow9.HeightInPoints = 25f;
            hSSFRow9.CreateCell(0).SetCellValue(T._("行程描述"));
            hSSFRow9.GetCell(0).CellStyle = hSSFCellStyle2;
            sheet.AddMergedRegion(new Region(num, 0, num, 5));
            HSSFRow hSSFRow10 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow10.HeightInPoints = 25f;
            hSSFRow10.CreateCell(0).SetCellValue(T._("序列号"));
            hSSFRow10.CreateCell(1).SetCellValue(LanroVelar.SerialNum);
            hSSFRow10.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow10.GetCell(1).CellStyle = hSSFCellStyle5;
            HSSFRow hSSFRow11 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow11.HeightInPoints = 25f;
            hSSFRow11.CreateCell(0).SetCellValue(T._("行程描述"));
            hSSFRow11.CreateCell(1).SetCellValue(LanroVelar.TravelDesc);
            hSSFRow11.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow11.GetCell(1).CellStyle = hSSFCellStyle5;
            // The alarm settings header uses the heading style on three cells and is not merged.
            // The alarm rows below use only columns 0 to 2.
            HSSFRow hSSFRow12 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow12.HeightInPoints = 25f;
            hSSFRow12.CreateCell(0).SetCellValue(T._("报警设置"));
            hSSFRow12.CreateCell(1).SetCellValue(T._("报警状态"));
            hSSFRow12.CreateCell(2).SetCellValue("");
            hSSFRow12.GetCell(0).CellStyle = hSSFCellStyle2;
            hSSFRow12.GetCell(1).CellStyle = hSSFCellStyle2;
            hSSFRow12.GetCell(2).CellStyle = hSSFCellStyle2;
            // Row 12 is created before the branch, and its height is set inside each branch
            // because the two paths write different content.
            HSSFRow hSSFRow13 = (HSSFRow)sheet.CreateRow(++num);
            // cellStyle is left without a value here. Every branch below assigns it before use,
            // and the same variable is reused for each of the alarm rows that follow.
            HSSFCellStyle cellStyle;
            // A limit equal to the value from Public.UnsedUpperSensor1 counts as not set. The
            // label is shown without a number, the status is left blank, and the normal style is
            // used.
            if (LanroVelar.UpperLimitTempValue[0] == Public.UnsedUpperSensor1(LanroVelar))
            {
                cellStyle = hSSFCellStyle14;
                hSSFRow13.HeightInPoints = 25f;
                hSSFRow13.CreateCell(0).SetCellValue(T._("高于1:"));
                hSSFRow13.CreateCell(1).SetCellValue("");
                hSSFRow13.CreateCell(2).SetCellValue("");
                hSSFRow13.GetCell(0).CellStyle = cellStyle;
                hSSFRow13.GetCell(1).CellStyle = cellStyle;
                hSSFRow13.GetCell(2).CellStyle = cellStyle;
            }
            else
            {
                // Both sides pass through T._, so the comparison works in any UI language only as
                // long as the status text was produced with the same translation. Any other status
                // text colours the row red.
                if (LanroVelar.AlarmStatusUpTempDesc[0] == T._("正常"))
                {
                    cellStyle = hSSFCellStyle14;
                }
                else
                {
                    cellStyle = hSSFCellStyle15;
                }
                hSSFRow13.HeightInPoints = 25f;
                // The limit number and the unit are joined onto the label in one text cell, and
                // the status description goes into column 1. For example, an upper limit of 30
                // becomes the label text followed by 30 in Default.OneDecimalPoint format and then
                // the unit.
                hSSFRow13.CreateCell(0).SetCellValue(T._("高于1:") + LanroVelar.UpperLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit);
                hSSFRow13.CreateCell(1).SetCellValue(LanroVelar.AlarmStatusUpTempDesc[0]);
                hSSFRow13.CreateCell(2).SetCellValue("");
                hSSFRow13.GetCell(0).CellStyle = cellStyle;
                hSSFRow13.GetCell(1).CellStyle = cellStyle;
                hSSFRow13.GetCell(2).CellStyle = cellStyle;
            }
            // The ideal zone row is always written between the upper and lower limit rows, in the
            // grey style 16 and with empty values.
            HSSFRow hSSFRow14 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow14.HeightInPoints = 25f;
            hSSFRow14.CreateCell(0).SetCellValue(T._("理想区域"));
            hSSFRow14.CreateCell(1).SetCellValue("");
            hSSFRow14.CreateCell(2).SetCellValue("");
            hSSFRow14.GetCell(0).CellStyle = hSSFCellStyle16;
            hSSFRow14.GetCell(1).CellStyle = hSSFCellStyle16;
            hSSFRow14.GetCell(2).CellStyle = hSSFCellStyle16;
            // Same not-set rule for the lower temperature limit. An active non-normal status is
            // coloured blue rather than red.
            if (LanroVelar.LowerLimitTempValue[0] == Public.UnsedLowerSensor1(LanroVelar))
            {
                cellStyle = hSSFCellStyle14;
                // In both branches the row is created inside the branch, so num moves forward
                // exactly once whichever branch runs.
                HSSFRow hSSFRow15 = (HSSFRow)sheet.CreateRow(++num);
                hSSFRow15.HeightInPoints = 25f;
                hSSFRow15.CreateCell(0).SetCellValue(T._("低于1:"));
                hSSFRow15.CreateCell(1).SetCellValue("");
                hSSFRow15.CreateCell(2).SetCellValue("");
                hSSFRow15.GetCell(0).CellStyle = cellStyle;
                hSSFRow15.GetCell(1).CellStyle = cellStyle;
                hSSFRow15.GetCell(2).CellStyle = cellStyle;
            }
            else
            {
                if (LanroVelar.AlarmStatusDownTempDesc[0] == T._("正常"))
                {
                    cellStyle = hSSFCellStyle14;
                }
                else
                {
                    // Style 11 is the blue, centred time-column style. The text of a non-normal
                    // lower-limit row is therefore centred, while the red style 15 used for the
                    // upper limit is left aligned.
                    cellStyle = hSSFCellStyle11;
                }
                HSSFRow hSSFRow16 = (HSSFRow)sheet.CreateRow(++num);
                hSSFRow16.HeightInPoints = 25f;
                hSSFRow16.CreateCell(0).SetCellValue(T._("低于1:") + LanroVelar.LowerLimitTempValue[0].ToString(Consts.Default.OneDecimalPoint) + Public.Sensor1Unit);
                hSSFRow16.CreateCell(1).SetCellValue(LanroVelar.AlarmStatusDownTempDesc[0]);
                hSSFRow16.CreateCell(2).SetCellValue("");
                hSSFRow16.GetCell(0).CellStyle = cellStyle;
                hSSFRow16.GetCell(1).CellStyle = cellStyle;
                hSSFRow16.GetCell(2).CellStyle = cellStyle;
            }
            // With second-sensor alarms, three more rows are written (upper, ideal, lower). This
            // moves the statistics block down by three rows.
            if (LanroVelar.Sensor2AlarmAviable)
            {
                // The upper humidity limit counts as not set only when it equals both of the
                // values from Public.UnsedUpperSensor2 and Public.UnsedLowerSensor2.
                if (LanroVelar.UpperLimitHumiValue[0] == Public.UnsedUpperSensor2(LanroVelar) && LanroVelar.UpperLimitHumiValue[0] == Public.UnsedLowerSensor2(LanroVelar))
                {
                    cellStyle = hSSFCellStyle14;
                    HSSFRow hSSFRow17 = (HSSFRow)sheet.CreateRow(++num);
                    hSSFRow17.HeightInPoints = 25f;
                    hSSFRow17.CreateCell(0).SetCellValue(T._("高于:"));
                    hSSFRow17.CreateCell(1).SetCellValue("");
                    hSSFRow17.CreateCell(2).SetCellValue("");
                    hSSFRow17.GetCell(0).CellStyle = cellStyle;
                    hSSFRow17.GetCell(1).CellStyle = cellStyle;
                    hSSFRow17.GetCell(2).CellStyle = cellStyle;
                }
                else
                {
                    if (LanroVelar.AlarmStatusUpHumiDesc[0] == T._("正常"))
                    {
                        cellStyle = hSSFCellStyle14;
                    }
                    else
                    {
                        cellStyle = hSSFCellStyle15;
                    }
                    HSSFRow hSSFRow18 = (HSSFRow)sheet.CreateRow(++num);
                    hSSFRow18.HeightInPoints = 25f;
                    // Humidity limits take Public.Sensor2Unit and the same one-decimal format as
                    // the temperature rows.
                    hSSFRow18.CreateCell(0).SetCellValue(T._("高于:") + LanroVelar.UpperLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor2Unit);
                    hSSFRow18.CreateCell(1).SetCellValue(LanroVelar.AlarmStatusUpHumiDesc[0]);
                    hSSFRow18.CreateCell(2).SetCellValue("");
                    hSSFRow18.GetCell(0).CellStyle = cellStyle;
                    hSSFRow18.GetCell(1).CellStyle = cellStyle;
                    hSSFRow18.GetCell(2).CellStyle = cellStyle;
                }
                HSSFRow hSSFRow19 = (HSSFRow)sheet.CreateRow(++num);
                hSSFRow19.HeightInPoints = 25f;
                hSSFRow19.CreateCell(0).SetCellValue(T._("理想区域"));
                hSSFRow19.CreateCell(1).SetCellValue("");
                hSSFRow19.CreateCell(2).SetCellValue("");
                hSSFRow19.GetCell(0).CellStyle = hSSFCellStyle16;
                hSSFRow19.GetCell(1).CellStyle = hSSFCellStyle16;
                hSSFRow19.GetCell(2).CellStyle = hSSFCellStyle16;
                // The lower humidity limit counts as not set only when it equals the negation of
                // both values.
                if (LanroVelar.LowerLimitHumiValue[0] == -Public.UnsedUpperSensor2(LanroVelar) && LanroVelar.LowerLimitHumiValue[0] == -Public.UnsedLowerSensor2(LanroVelar))
                {
                    cellStyle = hSSFCellStyle14;
                    HSSFRow hSSFRow20 = (HSSFRow)sheet.CreateRow(++num);
                    hSSFRow20.HeightInPoints = 25f;
                    hSSFRow20.CreateCell(0).SetCellValue(T._("低于:"));
                    hSSFRow20.CreateCell(1).SetCellValue("");
                    hSSFRow20.CreateCell(2).SetCellValue("");
                    hSSFRow20.GetCell(0).CellStyle = cellStyle;
                    hSSFRow20.GetCell(1).CellStyle = cellStyle;
                    hSSFRow20.GetCell(2).CellStyle = cellStyle;
                }
                else
                {
                    if (LanroVelar.AlarmStatusDownHumiDesc[0] == T._("正常"))
                    {
                        cellStyle = hSSFCellStyle14;
                    }
                    else
                    {
                        // A non-normal lower humidity status uses the same blue, centred style 11
                        // as the lower temperature row.
                        cellStyle = hSSFCellStyle11;
                    }
                    HSSFRow hSSFRow21 = (HSSFRow)sheet.CreateRow(++num);
                    hSSFRow21.HeightInPoints = 25f;
                    hSSFRow21.CreateCell(0).SetCellValue(T._("低于:") + LanroVelar.LowerLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor2Unit);
                    hSSFRow21.CreateCell(1).SetCellValue(LanroVelar.AlarmStatusDownHumiDesc[0]);
                    hSSFRow21.CreateCell(2).SetCellValue("");
                    hSSFRow21.GetCell(0).CellStyle = cellStyle;
                    hSSFRow21.GetCell(1).CellStyle = cellStyle;
                    hSSFRow21.GetCell(2).CellStyle = cellStyle;
                }
            }
            // The statistics heading falls on row 15 without second-sensor alarms and on row 18
            // with them, because the humidity block above adds three rows.
            HSSFRow hSSFRow22 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow22.HeightInPoints = 25f;
            hSSFRow22.CreateCell(0).SetCellValue(T._("统计信息"));
            hSSFRow22.GetCell(0).CellStyle = hSSFCellStyle2;
            sheet.AddMergedRegion(new Region(num, 0, num, 5));
            HSSFRow hSSFRow23 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow23.HeightInPoints = 25f;
            hSSFRow23.CreateCell(0).SetCellValue(T._("已记录次数"));
            // The record count is written as a string, so Excel shows it as text and not as a
            // number.
            hSSFRow23.CreateCell(1).SetCellValue(LanroVelar.RecordsNumberActual.ToString());
            hSSFRow23.CreateCell(2).SetCellValue("");
            hSSFRow23.CreateCell(3).SetCellValue(T._("平均动力学温度(MKT)"));
            hSSFRow23.CreateCell(4).SetCellValue(LanroVelar.MKTDSC);
            hSSFRow23.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow23.GetCell(1).CellStyle = hSSFCellStyle5;
            hSSFRow23.GetCell(2).CellStyle = hSSFCellStyle5;
            hSSFRow23.GetCell(3).CellStyle = hSSFCellStyle5;
            hSSFRow23.GetCell(4).CellStyle = hSSFCellStyle5;
            HSSFRow hSSFRow24 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow24.HeightInPoints = 25f;
            hSSFRow24.CreateCell(0).SetCellValue(T._("首条记录时间"));
            // First and last record times come in as preformatted descriptions and are written as
            // text in the date-formatted style 13.
            hSSFRow24.CreateCell(1).SetCellValue(LanroVelar.FirstRecordTimeDSC);
            hSSFRow24.CreateCell(2).SetCellValue("");
            hSSFRow24.CreateCell(3).SetCellValue(T._("末条记录时间"));
            hSSFRow24.CreateCell(4).SetCellValue(LanroVelar.LastRecordTIimeDSC);
            hSSFRow24.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow24.GetCell(1).CellStyle = hSSFCellStyle13;
            hSSFRow24.GetCell(2).CellStyle = hSSFCellStyle5;
            hSSFRow24.GetCell(3).CellStyle = hSSFCellStyle5;
            hSSFRow24.GetCell(4).CellStyle = hSSFCellStyle13;
            HSSFRow hSSFRow25 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow25.HeightInPoints = 25f;
            // The statistic labels include Public.Sensor1Name in brackets, so renaming the sensor
            // changes these labels and the table header together.
            hSSFRow25.CreateCell(0).SetCellValue(T._("最大值") + "(" + Public.Sensor1Name + ")");
            // A statistic equal to Default.ErrorValueSoftware is shown as Default.NotApplicable
            // instead of a number.
            if (LanroVelar.MaxTemValue != Default.ErrorValueSoftware)
            {
                hSSFRow25.CreateCell(1).SetCellValue(LanroVelar.MaxTemDSC + Public.Sensor1Unit);
            }
            else
            {
                hSSFRow25.CreateCell(1).SetCellValue(Default.NotApplicable);
            }
            hSSFRow25.CreateCell(2).SetCellValue("");
            hSSFRow25.CreateCell(3).SetCellValue(T._("最小值") + "(" + Public.Sensor1Name + ")");
            // Minimum and maximum are checked separately, so one cell can show a number while the
            // other shows Default.NotApplicable.
            if (LanroVelar.MinTemValue != Default.ErrorValueSoftware)
            {
                hSSFRow25.CreateCell(4).SetCellValue(LanroVelar.MinTemDSC + Public.Sensor1Unit);
            }
            else
            {
                hSSFRow25.CreateCell(4).SetCellValue(Default.NotApplicable);
            }
            hSSFRow25.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow25.GetCell(1).CellStyle = hSSFCellStyle13;
            hSSFRow25.GetCell(2).CellStyle = hSSFCellStyle5;
            hSSFRow25.GetCell(3).CellStyle = hSSFCellStyle5;
            hSSFRow25.GetCell(4).CellStyle = hSSFCellStyle13;
            HSSFRow hSSFRow26 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow26.HeightInPoints = 25f;
            hSSFRow26.CreateCell(0).SetCellValue(T._("平均值") + "(" + Public.Sensor1Name + ")");
            // The average is shown as not applicable when it equals the error value.
            if (LanroVelar.AverageTemValue != Default.ErrorValueSoftware)
            {
                hSSFRow26.CreateCell(1).SetCellValue(LanroVelar.AverageTemDSC + Public.Sensor1Unit);
            }
            else
            {
                hSSFRow26.CreateCell(1).SetCellValue(Default.NotApplicable);
            }
            hSSFRow26.CreateCell(2).SetCellValue("");
            // The duration text goes into column 4 of the same row as the average, keeping the
            // two-pair layout of this block.
            hSSFRow26.CreateCell(3).SetCellValue(T._("持续时间"));
            hSSFRow26.CreateCell(4).SetCellValue(LanroVelar.ElapsedTimeDesc);
            hSSFRow26.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow26.GetCell(1).CellStyle = hSSFCellStyle5;
            hSSFRow26.GetCell(2).CellStyle = hSSFCellStyle5;
            hSSFRow26.GetCell(3).CellStyle = hSSFCellStyle5;
            hSSFRow26.GetCell(4).CellStyle = hSSFCellStyle5;
            HSSFRow hSSFRow27 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow27.HeightInPoints = 25f;
            hSSFRow27.CreateCell(0).SetCellValue(T._("首次报警") + "(" + Public.Sensor1Name + ")");
            // The first-alarm description for the temperature sensor is written as given, with no
            // error-value check.
            hSSFRow27.CreateCell(1).SetCellValue(LanroVelar.FirstTiggeredTempDSC);
            hSSFRow27.CreateCell(2).SetCellValue("");
            hSSFRow27.CreateCell(3).SetCellValue("");
            hSSFRow27.CreateCell(4).SetCellValue("");
            hSSFRow27.GetCell(0).CellStyle = hSSFCellStyle5;
            hSSFRow27.GetCell(1).CellStyle = hSSFCellStyle5;
            hSSFRow27.GetCell(2).CellStyle = hSSFCellStyle5;
            hSSFRow27.GetCell(3).CellStyle = hSSFCellStyle5;
            hSSFRow27.GetCell(4).CellStyle = hSSFCellStyle5;
            // These three rows are always created, with or without second-sensor data, so the
            // block keeps the same height. Without that data they are filled with not-applicable
            // text in grey.
            HSSFRow hSSFRow28 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow28.HeightInPoints = 25f;
            HSSFRow hSSFRow29 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow29.HeightInPoints = 25f;
            HSSFRow hSSFRow30 = (HSSFRow)sheet.CreateRow(++num);
            hSSFRow30.HeightInPoints = 25f;
            // With second-sensor alarms, the humidity statistics follow the same rules as
            // temperature: the body styles, the date style on minimum and maximum, and
            // Default.NotApplicable for any value equal to the error value.
            if (LanroVelar.Sensor2AlarmAviable)
            {
                hSSFRow28.CreateCell(0).SetCellValue(T._("最大值") + "(" + Public.Sensor2Name + ")");
                if (LanroVelar.MaxHumiValue != Default.ErrorValueSoftware)
                {
                    hSSFRow28.CreateCell(1).SetCellValue(LanroVelar.MaxHumiDSC + Public.Sensor2Unit);
                }
                else
                {
                    hSSFRow28.CreateCell(1).SetCellValue(Default.NotApplicable);
                }
                hSSFRow28.CreateCell(2).SetCellValue("");
                hSSFRow28.CreateCell(3).SetCellValue(T._("最小值") + "(" + Public.Sensor2Name + ")");
                if (LanroVelar.MinHumiValue != Default.ErrorValueSoftware)
                {
                    hSSFRow28.CreateCell(4).SetCellValue(LanroVelar.MinHumiDSC + Public.Sensor2Unit);
                }
                else
                {
                    hSSFRow28.CreateCell(4).SetCellValue(Default.NotApplicable);
                }
                hSSFRow28.GetCell(0).CellStyle = hSSFCellStyle5;
                hSSFRow28.GetCell(1).CellStyle = hSSFCellStyle13;
                hSSFRow28.GetCell(2).CellStyle = hSSFCellStyle5;
                hSSFRow28.GetCell(3).CellStyle = hSSFCellStyle5;
                hSSFRow28.GetCell(4).CellStyle = hSSFCellStyle13;
                hSSFRow29.CreateCell(0).SetCellValue(T._("平均值") + "(" + Public.Sensor2Name + ")");
                if (LanroVelar.AverageHumiValue != Default.ErrorValueSoftware)
                {
                    hSSFRow29.CreateCell(1).SetCellValue(LanroVelar.AverageHumiDSC + Public.Sensor2Unit);
                }
                else
                {
                    hSSFRow29.CreateCell(1).SetCellValue(Default.NotApplicable);
                }
                hSSFRow29.CreateCell(2).SetCellValue("");
                hSSFRow29.CreateCell(3).SetCellValue("");
                hSSFRow29.CreateCell(4).SetCellValue("");
                hSSFRow29.GetCell(0).CellStyle = hSSFCellStyle5;
                hSSFRow29.GetCell(1).CellStyle = hSSFCellStyle5;
                hSSFRow29.GetCell(2).CellStyle = hSSFCellStyle5;
                hSSFRow29.GetCell(3).CellStyle = hSSFCellStyle5;
                hSSFRow29.GetCell(4).CellStyle = hSSFCellStyle5;
                hSSFRow30.CreateCell(0).SetCellValue(T._("首次报警") + "(" + Public.Sensor2Name + ")");
                hSSFRow30.CreateCell(1).SetCellValue(LanroVelar.FirstTiggeredHumiDSC);
                hSSFRow30.CreateCell(2).SetCellValue("");
                hSSFRow30.CreateCell(3).SetCellValue("");
                hSSFRow30.CreateCell(4).SetCellValue("");
                hSSFRow30.GetCell(0).CellStyle = hSSFCellStyle5;
                hSSFRow30.GetCell(1).CellStyle = hSSFCellStyle5;
                hSSFRow30.GetCell(2).CellStyle = hSSFCellStyle5;
                hSSFRow30.GetCell(3).CellStyle = hSSFCellStyle5;
                hSSFRow30.GetCell(4).CellStyle = hSSFCellStyle5;
            }
            else
            {
                // Without second-sensor alarms, the labels still name Public.Sensor2Name; every
                // value is not applicable and every cell, labels included, is grey.
                hSSFRow28.CreateCell(0).SetCellValue(T._("最大值") + "(" + Public.Sensor2Name + ")");
                hSSFRow28.CreateCell(1).SetCellValue(Default.NotApplicable);
                hSSFRow28.CreateCell(2).SetCellValue("");
                hSSFRow28.CreateCell(3).SetCellValue(T._("最小值") + "(" + Public.Sensor2Name + ")");
                hSSFRow28.CreateCell(4).SetCellValue(Default.NotApplicable);
                hSSFRow28.GetCell(0).CellStyle = hSSFCellStyle6;
                hSSFRow28.GetCell(1).CellStyle = hSSFCellStyle6;
                hSSFRow28.GetCell(2).CellStyle = hSSFCellStyle6;
                hSSFRow28.GetCell(3).CellStyle = hSSFCellStyle6;
                hSSFRow28.GetCell(4).CellStyle = hSSFCellStyle6;
                hSSFRow29.CreateCell(0).SetCellValue(T._("平均值") + "(" + Public.Sensor2Name + ")");
                hSSFRow29.CreateCell(1).SetCellValue(Default.NotApplicable);
                hSSFRow29.CreateCell(2).SetCellValue("");
                hSSFRow29.CreateCell(3).SetCellValue("");
                hSSFRow29.CreateCell(4).SetCellValue("");
                hSSFRow29.GetCell(0).CellStyle = hSSFCellStyle6;
                hSSFRow29.GetCell(1).CellStyle = hSSFCellStyle6;
                hSSFRow29.GetCell(2).CellStyle = hSSFCellStyle6;
                hSSFRow29.GetCell(3).CellStyle = hSSFCellStyle6;
                hSSFRow29.GetCell(4).CellStyle = hSSFCellStyle6;
                hSSFRow30.CreateCell(0).SetCellValue(T._("首次报警") + "(" + Public.Sensor2Name + ")");
                hSSFRow30.CreateCell(1).SetCellValue(Default.NotApplicable);
                hSSFRow30.CreateCell(2).SetCellValue("");
                hSSFRow30.CreateCell(3).SetCellValue("");
                hSSFRow30.CreateCell(4).SetCellValue("");
                hSSFRow30.GetCell(0).CellStyle = hSSFCellStyle6;
                hSSFRow30.GetCell(1).CellStyle = hSSFCellStyle6;
                hSSFRow30.GetCell(2).CellStyle = hSSFCellStyle6;
                hSSFRow30.GetCell(3).CellStyle = hSSFCellStyle6;
                hSSFRow30.GetCell(4).CellStyle = hSSFCellStyle6;
            }
            // The table header is pinned to row 28 and does not follow num. The summary ends at
            // row 26 with the humidity alarm rows and at row 23 without them, so row 27 onward
            // stays free in both cases. Summary rows added past row 27 would collide with the
            // table.
            rowIndex = 28;
            HSSFRow hSSFRow31 = (HSSFRow)sheet.CreateRow(rowIndex);
            // Style 26 is the table header style. At weight 700, the HSSF bold weight, it is the
            // only bold style in the table.
            HSSFCellStyle hSSFCellStyle26 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            HSSFFont hSSFFont13 = (HSSFFont)hssfworkbook.CreateFont();
            hSSFFont13.FontHeightInPoints = 10;
            hSSFFont13.Boldweight = 700;
            hSSFCellStyle26.SetFont(hSSFFont13);
            hSSFCellStyle26.Alignment = HorizontalAlignment.Center;
            // The header covers columns 0 to 3: index, time, first sensor and second sensor.
            // Columns 4 and 5 stay empty in the table.
            hSSFRow31.CreateCell(0).SetCellValue(T._("序号"));
            hSSFRow31.GetCell(0).CellStyle = hSSFCellStyle26;
            hSSFRow31.CreateCell(1).SetCellValue(T._("时间"));
            hSSFRow31.GetCell(1).CellStyle = hSSFCellStyle26;
            hSSFRow31.CreateCell(2).SetCellValue(Public.Sensor1Name + Public.Sensor1Unit);
            hSSFRow31.GetCell(2).CellStyle = hSSFCellStyle26;
            // The second sensor column header is always written. Data rows only fill column 3 when
            // Sensor2AlarmAviable is true.
            hSSFRow31.CreateCell(3).SetCellValue(Public.Sensor2Name + Public.Sensor2Unit);
            hSSFRow31.GetCell(3).CellStyle = hSSFCellStyle26;
            // These start as blank styles and are replaced on every reading row. After the loop,
            // cellStyle2 holds the last row's style, or this blank style when RecordDT has no
            // rows; that value is what the endorsement and audit sheets receive.
            HSSFCellStyle cellStyle2 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            HSSFCellStyle cellStyle3 = (HSSFCellStyle)hssfworkbook.CreateCellStyle();
            // The header is at row 28, so the first reading goes to row 29, and each loop pass
            // moves rowIndex down by one.
            rowIndex++;
            // RecordDT must have columns Value1, Value2, Time, num, Mark and Pause. Value1 and
            // Value2 are unboxed with (float), so a column of any other type, or DBNull, throws
            // InvalidCastException. For Value1 that exception is not caught.
            foreach (DataRow dataRow in LanroVelar.RecordDT.Rows)
            {
                // Rows are written in the order they appear in RecordDT. Nothing is sorted or
                // filtered, so the caller controls the order and which readings appear.
                HSSFRow hSSFRow32 = (HSSFRow)sheet.CreateRow(rowIndex);
                // The row colour is decided from temperature first. A value equal to an upper
                // limit counts as above it, and a value equal to a lower limit counts as below it,
                // because the comparisons are >= and <=.
                if ((float)dataRow["Value1"] == Default.ErrorValueSoftware)
                {
                    cellStyle2 = hSSFCellStyle18;
                    cellStyle3 = hSSFCellStyle9;
                }
                else if ((float)dataRow["Value1"] >= LanroVelar.UpperLimitTempValue[0])
                {
                    cellStyle2 = hSSFCellStyle19;
                    cellStyle3 = hSSFCellStyle10;
                }
                else if ((float)dataRow["Value1"] <= LanroVelar.LowerLimitTempValue[0])
                {
                    cellStyle2 = hSSFCellStyle20;
                    cellStyle3 = hSSFCellStyle11;
                }
                else
                {
                    cellStyle2 = hSSFCellStyle21;
                    cellStyle3 = hSSFCellStyle12;
                }
                // The humidity check runs only when the second sensor has alarm data. Otherwise
                // column 3 is left empty and colour depends on temperature and the mark alone.
                if (LanroVelar.Sensor2AlarmAviable)
                {
                    try
                    {
                        // Humidity can only colour a row whose temperature is normal. A
                        // temperature alarm colour is never overridden by humidity.
                        if (cellStyle2 == hSSFCellStyle21)
                        {
                            if ((float)dataRow["Value2"] >= LanroVelar.UpperLimitHumiValue[0])
                            {
                                cellStyle2 = hSSFCellStyle19;
                                cellStyle3 = hSSFCellStyle10;
                            }
                            else if ((float)dataRow["Value2"] <= LanroVelar.LowerLimitHumiValue[0])
                            {
                                cellStyle2 = hSSFCellStyle20;
                                cellStyle3 = hSSFCellStyle11;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The catch is reached only when the row was already in the normal style
                        // 21, because Value2 is read only inside that test, so resetting to styles
                        // 21 and 12 keeps the colours the row already had.
                        cellStyle2 = hSSFCellStyle21;
                        cellStyle3 = hSSFCellStyle12;
                    }
                }
                // A marked row is always shown in bright green, overriding alarm and error colours
                // alike.
                if ((bool)dataRow["Mark"])
                {
                    cellStyle2 = hSSFCellStyle17;
                    cellStyle3 = hSSFCellStyle8;
                }
                HSSFCell hSSFCell = (HSSFCell)hSSFRow32.CreateCell(0);
                // The index column is written with ToString, so it is a text cell. A DBNull value
                // gives an empty string.
                string value2 = dataRow["Id"].ToString();
                hSSFCell.SetCellValue(value2);
                hSSFCell.CellStyle = cellStyle2;
                HSSFCell hSSFCell2 = (HSSFCell)hSSFRow32.CreateCell(1);
                // Time is converted with Convert.ToDateTime and written as text in
                // Default.DateTimeFormat. A string value is parsed using the current culture.
                string value3 = Convert.ToDateTime(dataRow["Time"]).ToString(Default.DateTimeFormat);
                // SetCellValue with a string stores text, so the time column sorts and filters as
                // text in Excel and not as dates.
                hSSFCell2.SetCellValue(value3);
                hSSFCell2.CellStyle = cellStyle3;
                // On a paused row, the value cell shows the pause text and column 3 is not created
                // at all.
                if ((bool)dataRow["Pause"])
                {
                    // The pause test comes before the error-value test, so a paused row shows the
                    // pause text even when Value1 is the error value. Its colour was already
                    // chosen from Value1 above, so a paused row can still appear red, blue, grey
                    // or green.
                    HSSFCell hSSFCell3 = (HSSFCell)hSSFRow32.CreateCell(2);
                    hSSFCell3.SetCellValue(T._("暂停"));
                    hSSFCell3.CellStyle = cellStyle2;
                }
                else
                {
                    // An error reading is shown as NC text rather than a number, so it does not
                    // appear as a numeric value in the sheet.
                    if ((float)dataRow["Value1"] == Default.ErrorValueSoftware)
                    {
                        HSSFCell hSSFCell4 = (HSSFCell)hSSFRow32.CreateCell(2);
                        hSSFCell4.SetCellValue(T._("NC"));
                        hSSFCell4.CellStyle = cellStyle2;
                    }
                    else
                    {
                        HSSFCell hSSFCell5 = (HSSFCell)hSSFRow32.CreateCell(2);
                        // The float is widened and rounded to one decimal before storing, for
                        // example 23.46 is stored as 23.5. The "0.0" style then shows exactly one
                        // decimal.
                        double value4 = Math.Round(Convert.ToSingle(dataRow["Value1"]), 1);
                        hSSFCell5.SetCellValue(value4);
                        hSSFCell5.CellStyle = cellStyle2;
                    }
                    if (LanroVelar.Sensor2AlarmAviable)
                    {
                        // A Value2 that cannot be unboxed as a float is written as NC rather than
                        // stopping the export.
                        try
                        {
                            // A humidity error value is written as NC in column 3, in the same
                            // colour as the rest of the row.
                            if ((float)dataRow["Value2"] == Default.ErrorValueSoftware)
                            {
                                HSSFCell hSSFCell6 = (HSSFCell)hSSFRow32.CreateCell(3);
                                hSSFCell6.SetCellValue(T._("NC"));
                                hSSFCell6.CellStyle = cellStyle2;
                            }
                            else
                            {
                                HSSFCell hSSFCell7 = (HSSFCell)hSSFRow32.CreateCell(3);
                                // Math.Round uses banker's rounding by default, so an exact
                                // halfway value rounds to the even digit. For example, 12.25,
                                // which a float holds exactly, is stored as 12.2 and not 12.3.
                                double value5 = Math.Round(Convert.ToSingle(dataRow["Value2"]), 1);
                                hSSFCell7.SetCellValue(value5);
                                hSSFCell7.CellStyle = cellStyle2;
                            }
                        }
                        catch (Exception)
                        {
                            HSSFCell hSSFCell8 = (HSSFCell)hSSFRow32.CreateCell(3);
                            hSSFCell8.SetCellValue(T._("NC"));
                            hSSFCell8.CellStyle = cellStyle2;
                        }
                    }
                }
                rowIndex++;
            }
            // Signature entries are gathered only after the table is written. The returned list is
            // read through Count, so it must not be null.
            List<SignInfo> signInfos = getSignInfos(LanroVelar);
            // The endorsement sheet is only added when at least one entry exists, so its sheet
            // position depends on what is present.
            if (signInfos.Count > 0)
            {
                HSSFSheet sheet3 = (HSSFSheet)hssfworkbook.CreateSheet(T._("签注信息"));
                // The endorsement sheet is created and named first, then filled by signTableExcel,
                // using the style left in cellStyle2 by the loop.
                signTableExcel(sheet3, cellStyle2, signInfos);
            }
            // Audit entries are fetched the same way. A null list would throw on Count before any
            // sheet is added.
            List<UserLog> logInfos = getLogInfos(LanroVelar);
            // The audit sheet is added last, and only when log entries exist.
            if (logInfos.Count > 0)
            {
                HSSFSheet sheet4 = (HSSFSheet)hssfworkbook.CreateSheet(T._("审计信息"));
                recentLogsTableEXCEL(sheet4, cellStyle2, logInfos);
            }
            // The stream is created here and returned without being disposed, so the caller owns
            // it and must close it.
            MemoryStream memoryStream = new MemoryStream();
            {
                // Write serializes the whole workbook in one pass, all sheets included. Until this
                // call nothing has been written to the stream.
                hssfworkbook.Write(memoryStream);
                memoryStream.Flush();
                // Position is reset to 0 so a reader of the returned stream starts at the
                // beginning of the workbook bytes.
                memoryStream.Position = 0L;
                return memoryStream;
            }
        }
    }
}
