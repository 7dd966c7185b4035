/*
 * Builds a one-device .xls report workbook in memory with NPOI and returns it as a stream
 * positioned at its start. ExportExcelSingleUsb first creates the data sheet or sheets, a curve
 * sheet holding the image from picPath, and one shared set of fonts and cell styles. It then fills
 * the first data sheet from the top with a summary: title, device and trip details, configuration,
 * marks, alarm thresholds and statistics. Below the summary it writes every row of RecordDT,
 * moving to a second data sheet once the first has no rows left. A single rowIndex counter carries
 * the write position through all of this and is reset once for the second sheet. Signature and
 * audit sheets are added at the end only when their lists are non-empty, and per-reading cell
 * formatting is handed to DataTableExcel.
 */
using LanroVel.Models;
using Newtonsoft.Json;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace LanroVel.Utils
{
    internal partial class ExportReport
    {
        /// <summary>
        /// Every value comes from LanroVelar, time is appended as plain text to the creation label,
        /// and picPath must name a readable file that is embedded on the curve sheet. The file is
        /// read before any report row is written, so a missing or locked file throws out of this
        /// method and no stream is returned. The caller receives a new MemoryStream and is
        /// responsible for disposing it.
        /// </summary>
        private MemoryStream ExportExcelSingleUsb(USBParameters LanroVelar, string time, string picPath)
        {
            // Builds the text of the maximum, minimum and average statistics cells. It starts
            // empty for the maximum row and is cleared again before the minimum and average rows,
            // so each cell holds only its own values.
            string str = string.Empty;
            // HSSFWorkbook writes the binary .xls format, which is where the 65,536-row sheet
            // limit used below comes from. Every sheet, style, font and picture in this method
            // belongs to this one workbook.
            HSSFWorkbook workbook = new HSSFWorkbook();
            HSSFSheet sheet1 = null;
            HSSFSheet sheet2 = null;
            // Holds the name of the first data sheet. It gets the "_1" suffix only when the
            // readings are split over two sheets; otherwise the plain name is used.
            string str1 = T._("数据表");
            // An .xls sheet holds at most 65,536 rows (indexes 0 to 65535). The report rows before
            // the readings on the first sheet, the reading header included, take up to 35 of them
            // (rows 0 to 34 with three alarm levels and humidity). Above 65,501 readings the
            // reading table may not fit, so it is split into a "_1" and a "_2" sheet, and only then
            // is the second sheet created; with fewer report rows the "_2" sheet can stay empty. At
            // 65,501 readings or fewer, sheet2 stays null and every reading goes on the first sheet.
            if (LanroVelar.RecordDT.Rows.Count > 65536 - 35)
            {
                // Both data sheets are created here, before the curve sheet, so the tabs run first
                // data sheet, second data sheet, then curve.
                str1 = T._("数据表") + "_1";
                sheet1 = (HSSFSheet)workbook.CreateSheet(str1);
                sheet2 = (HSSFSheet)workbook.CreateSheet(T._("数据表") + "_2");
                // 80 * 80 = 6,400, and NPOI column widths are counted in 1/256 of a character, so
                // columns A to F are each 25 characters wide. Giving sheet2 the same widths as
                // sheet1 keeps the continued reading table lined up with the first part.
                sheet2.SetColumnWidth(0, 80 * 80);
                sheet2.SetColumnWidth(1, 80 * 80);
                sheet2.SetColumnWidth(2, 80 * 80);
                sheet2.SetColumnWidth(3, 80 * 80);
                sheet2.SetColumnWidth(4, 80 * 80);
                sheet2.SetColumnWidth(5, 80 * 80);
            }
            // In the split case sheet1 already exists and this is skipped; in every other case
            // this is where the single data sheet is created, still ahead of the curve sheet.
            if (sheet1 == null)
            {
                sheet1 = (HSSFSheet)workbook.CreateSheet(str1);
            }

            // Created after the data sheets so it sits to their right. The signature and audit
            // sheets are added last, at the end of the method.
            HSSFSheet curveSheet = (HSSFSheet)workbook.CreateSheet(T._("曲线图"));
            sheet1.SetColumnWidth(0, 80 * 80);
            sheet1.SetColumnWidth(1, 80 * 80);
            sheet1.SetColumnWidth(2, 80 * 80);
            sheet1.SetColumnWidth(3, 80 * 80);
            sheet1.SetColumnWidth(4, 80 * 80);
            sheet1.SetColumnWidth(5, 80 * 80);
            // The one write position for the first sheet. Each section below creates its row at
            // the updated value, so the summary rows are packed from row 0 downward with no gaps.
            int rowIndex = 0;
            // Five colour fonts are created once and shared. Each colour serves both a numeric
            // style and a date-time style further down, so a reading and its timestamp can share a
            // colour.
            HSSFFont fontG = (HSSFFont)workbook.CreateFont();
            fontG.Color = HSSFColor.BrightGreen.Index;//绿色
            HSSFFont fontB = (HSSFFont)workbook.CreateFont();
            fontB.Color = HSSFColor.Black.Index;
            HSSFFont fontR = (HSSFFont)workbook.CreateFont();
            fontR.Color = HSSFColor.Red.Index;
            HSSFFont fontBLU = (HSSFFont)workbook.CreateFont();
            fontBLU.Color = HSSFColor.Blue.Index;
            HSSFFont fontGrey = (HSSFFont)workbook.CreateFont();
            fontGrey.Color = HSSFColor.Grey50Percent.Index;
            //报告表头
            HSSFCellStyle style0 = (HSSFCellStyle)workbook.CreateCellStyle();
            // Title font: 20 point and blue, used only for the centred heading on row 0.
            HSSFFont font1 = (HSSFFont)workbook.CreateFont();
            font1.FontHeightInPoints = 20;//设置字体大小
            // Boldweight follows the Excel scale, where 400 is normal and 700 is bold. The summary
            // fonts use the values set here, and the reading headers use 700.
            font1.Boldweight = 400;
            font1.Color = HSSFColor.Blue.Index;
            style0.SetFont(font1);
            style0.Alignment = HorizontalAlignment.Center;
            //设备信息
            HSSFCellStyle styleDevice = (HSSFCellStyle)workbook.CreateCellStyle();
            // Section heading font, 15 point, used for the section titles, the alarm table header
            // and the blank row shown when no alarm mode applies.
            HSSFFont font2 = (HSSFFont)workbook.CreateFont();
            font2.FontHeightInPoints = 15;//设置字体大小
            font2.Boldweight = 300;//加粗
            styleDevice.SetFont(font2);
            styleDevice.Alignment = HorizontalAlignment.Left;
            //行程描述
            HSSFCellStyle styleJourney = (HSSFCellStyle)workbook.CreateCellStyle();
            HSSFFont font3 = (HSSFFont)workbook.CreateFont();
            font3.Color = HSSFColor.Red.Index;
            font3.FontHeightInPoints = 14;//设置字体大小
            font3.Boldweight = 100;//加粗
            styleJourney.SetFont(font3);
            styleJourney.Alignment = HorizontalAlignment.Right;
            //标记时间
            HSSFCellStyle styleMark = (HSSFCellStyle)workbook.CreateCellStyle();
            HSSFFont font4 = (HSSFFont)workbook.CreateFont();
            font4.FontHeightInPoints = 14;//设置字体大小
            font4.Boldweight = 100;//加粗
            styleMark.SetFont(font4);
            styleMark.Alignment = HorizontalAlignment.Right;
            //设备信息表格
            HSSFCellStyle styleDeviceTable = (HSSFCellStyle)workbook.CreateCellStyle();
            HSSFFont font5 = (HSSFFont)workbook.CreateFont();
            font5.FontHeightInPoints = 10;//设置字体大小
            font5.Boldweight = 200;//加粗
            styleDeviceTable.SetFont(font5);
            // The workhorse style of the summary. Nearly every label and value cell in the device,
            // trip, configuration and statistics rows uses it, left aligned at 10 point.
            styleDeviceTable.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("0.0");
            styleDeviceTable.Alignment = HorizontalAlignment.Left;
            //标记记录
            HSSFDataFormat df = (HSSFDataFormat)workbook.CreateDataFormat();
            // The five date-time styles differ only in font colour: green, grey, red, blue and
            // black. They are passed to DataTableExcel in pairs with the numeric styles of the
            // same colour.
            HSSFCellStyle styleMarkRecord = (HSSFCellStyle)workbook.CreateCellStyle();
            styleMarkRecord.DataFormat = df.GetFormat(Consts.Default.DateTimeFormat);
            styleMarkRecord.Alignment = HorizontalAlignment.Center;
            styleMarkRecord.SetFont(fontG);
            HSSFCellStyle styleMarkRecordGrey = (HSSFCellStyle)workbook.CreateCellStyle();
            styleMarkRecordGrey.DataFormat = df.GetFormat(Consts.Default.DateTimeFormat);
            styleMarkRecordGrey.Alignment = HorizontalAlignment.Center;
            styleMarkRecordGrey.SetFont(fontGrey);
            HSSFCellStyle MarkRecordRed = (HSSFCellStyle)workbook.CreateCellStyle();
            MarkRecordRed.DataFormat = df.GetFormat(Consts.Default.DateTimeFormat);
            MarkRecordRed.Alignment = HorizontalAlignment.Center;
            MarkRecordRed.SetFont(fontR);
            HSSFCellStyle MarkRecordBlue = (HSSFCellStyle)workbook.CreateCellStyle();
            MarkRecordBlue.DataFormat = df.GetFormat(Consts.Default.DateTimeFormat);
            MarkRecordBlue.Alignment = HorizontalAlignment.Center;
            MarkRecordBlue.SetFont(fontBLU);
            HSSFCellStyle MarkRecordBlack = (HSSFCellStyle)workbook.CreateCellStyle();
            MarkRecordBlack.DataFormat = df.GetFormat(Consts.Default.DateTimeFormat);
            MarkRecordBlack.Alignment = HorizontalAlignment.Center;
            MarkRecordBlack.SetFont(fontB);


            // Centred numeric styles in green (style2), grey (style3), red (style4), blue (style5)
            // and black (style6). style2 also colours the mark cells, style5 marks lower alarms
            // that are not normal, style3 shades the humidity ideal-zone row, and style6 is passed
            // to the signature and audit tables.
            HSSFCellStyle style2 = (HSSFCellStyle)workbook.CreateCellStyle();
            style2.Alignment = HorizontalAlignment.Center;
            style2.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            style2.SetFont(fontG);

            HSSFCellStyle style3 = (HSSFCellStyle)workbook.CreateCellStyle();
            style3.Alignment = HorizontalAlignment.Center;
            style3.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            style3.SetFont(fontGrey);

            HSSFCellStyle style4 = (HSSFCellStyle)workbook.CreateCellStyle();
            style4.Alignment = HorizontalAlignment.Center;
            style4.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            style4.SetFont(fontR);

            HSSFCellStyle style5 = (HSSFCellStyle)workbook.CreateCellStyle();
            style5.Alignment = HorizontalAlignment.Center;
            style5.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            style5.SetFont(fontBLU);

            HSSFCellStyle style6 = (HSSFCellStyle)workbook.CreateCellStyle();
            style6.Alignment = HorizontalAlignment.Center;
            style6.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            style6.SetFont(fontB);

            // Left-aligned black and red styles for the alarm threshold rows. Black is used for a
            // level that is normal or unused, and red for an upper level whose status is anything
            // else.
            HSSFCellStyle styleMarkRecordBlack = (HSSFCellStyle)workbook.CreateCellStyle();
            styleMarkRecordBlack.Alignment = HorizontalAlignment.Left;
            styleMarkRecordBlack.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            styleMarkRecordBlack.SetFont(fontB);

            HSSFCellStyle styleMarkRecordRed = (HSSFCellStyle)workbook.CreateCellStyle();
            styleMarkRecordRed.Alignment = HorizontalAlignment.Left;
            styleMarkRecordRed.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            styleMarkRecordRed.SetFont(fontR);

            // Left-aligned grey, used to dim configuration cells for features the device lacks and
            // to shade the temperature ideal-zone and separator rows.
            HSSFCellStyle styleGreyLeft = (HSSFCellStyle)workbook.CreateCellStyle();
            styleGreyLeft.Alignment = HorizontalAlignment.Left;
            styleGreyLeft.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.0");
            styleGreyLeft.SetFont(fontGrey);

            HSSFCellStyle style16 = (HSSFCellStyle)workbook.CreateCellStyle();
            style16.Alignment = HorizontalAlignment.Left;
            style16.DataFormat = HSSFDataFormat.GetBuiltinFormat("0");
            style16.SetFont(fontR);

            HSSFCellStyle style17 = (HSSFCellStyle)workbook.CreateCellStyle();
            style17.Alignment = HorizontalAlignment.Left;
            style17.DataFormat = HSSFDataFormat.GetBuiltinFormat("0");
            style17.SetFont(fontBLU);

            HSSFCellStyle style18 = (HSSFCellStyle)workbook.CreateCellStyle();
            style18.Alignment = HorizontalAlignment.Left;
            style18.DataFormat = HSSFDataFormat.GetBuiltinFormat("0");
            style18.SetFont(fontB);



            // The whole file is read into memory and registered with the workbook as JPEG whatever
            // its actual content. AddPicture returns the index that CreatePicture needs.
            byte[] byteIcon = System.IO.File.ReadAllBytes(picPath);
            int pictureIdx = workbook.AddPicture(byteIcon, NPOI.SS.UserModel.PictureType.JPEG);

            HSSFPatriarch patriarch = (HSSFPatriarch)curveSheet.CreateDrawingPatriarch();
            // The anchor runs from column 0, row 0 to column 1, row 3. The dx2 of 1023 is the
            // largest offset inside a cell that HSSF allows. Resize then sets the picture to its
            // own natural size, keeping the top-left corner at A1.
            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 1023, 0, 0, 0, 1, 3);
            HSSFPicture pict = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIdx);
            pict.Resize();


            #region 添加Excel文档属性信息
            // Every document property is left as an empty string, and only the creation time is
            // filled, from the local clock at export time.
            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "";
            workbook.DocumentSummaryInformation = dsi;
            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            si.Author = ""; //填加xls文件作者信息
            si.ApplicationName = ""; //填加xls文件创建程序信息
            si.LastAuthor = ""; //填加xls文件最后保存者信息
            si.Comments = ""; //填加xls文件备注信息
            si.Title = ""; //填加xls文件标题信息
            si.Subject = "";//填加文件主题信息
            si.CreateDateTime = DateTime.Now;
            workbook.SummaryInformation = si;
            #endregion
            #region 第一页报告
            // Row 0 holds the report title, centred across the merge from column A to E. The merge
            // uses a literal 0 because rowIndex is still 0 here.
            HSSFRow firstrowT = (HSSFRow)sheet1.CreateRow(rowIndex);
            firstrowT.HeightInPoints = 25;
            firstrowT.CreateCell(0).SetCellValue(T._("数据报告"));
            firstrowT.GetCell(0).CellStyle = style0;
            sheet1.AddMergedRegion(new NPOI.SS.Util.Region(0, 0, 0, 4));

            // Each "rowIndex += 1" inside CreateRow moves the counter before the row is created,
            // and the merge that follows reuses the same value, so both refer to the new row.
            // Adding or removing a row in any section shifts every later row. For example, this
            // row is 1 and the trip heading is 6.
            HSSFRow firstrowY = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowY.HeightInPoints = 25;
            firstrowY.CreateCell(0).SetCellValue(T._("文件创建于:") + time);
            firstrowY.GetCell(0).CellStyle = styleMark;
            sheet1.AddMergedRegion(new NPOI.SS.Util.Region(rowIndex, 0, rowIndex, 4));

            // The journey row holds an empty string but keeps its style and merge, so it still
            // takes up row 2 and the device section starts at row 3.
            HSSFRow firstrowJourney = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowJourney.HeightInPoints = 25;
            firstrowJourney.CreateCell(0).SetCellValue(string.Empty);
            firstrowJourney.GetCell(0).CellStyle = styleJourney;
            sheet1.AddMergedRegion(new NPOI.SS.Util.Region(rowIndex, 0, rowIndex, 4));

            HSSFRow deviceHX = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            deviceHX.HeightInPoints = 25;
            deviceHX.CreateCell(0).SetCellValue(T._("设备信息"));
            deviceHX.GetCell(0).CellStyle = styleDevice;
            // Section headings merge A to F, the mark-time heading covers A to G, and most others
            // cover A to E.
            sheet1.AddMergedRegion(new NPOI.SS.Util.Region(rowIndex, 0, rowIndex, 5));

            // Paired layout used through the summary: a label in column 0, its value in column 1,
            // an empty spacer in column 2, a second label in column 3 and its value in column 4.
            // All five cells get styleDeviceTable, the spacer included.
            HSSFRow deviceD = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            deviceD.HeightInPoints = 25;
            deviceD.CreateCell(0).SetCellValue(T._("设备型号"));
            deviceD.CreateCell(1).SetCellValue(LanroVelar.ModelDesc);
            deviceD.CreateCell(2).SetCellValue(string.Empty);
            deviceD.CreateCell(3).SetCellValue(T._("传感器类型"));
            // The sensor cell lists only the first sensor in two cases: when the second sensor has
            // no alarm support, or when the model value is 53256 with the built-in sensor type.
            // The same test decides whether humidity appears in the thresholds, in the statistics
            // and in the column headers of both data sheets. Change all of them
            // together, or the report will show humidity in one place and not another.
            if (!LanroVelar.Sensor2AlarmAviable)
            {
                deviceD.CreateCell(4).SetCellValue(Consts.Public.Sensor1Name + "(" + LanroVelar.SensorTypeTempDesc + ")");
            }
            else if (LanroVelar.ModelValue == Consts.ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置"))
            {
                deviceD.CreateCell(4).SetCellValue(Consts.Public.Sensor1Name + "(" + LanroVelar.SensorTypeTempDesc + ")");
            }
            else
            {
                deviceD.CreateCell(4).SetCellValue(Consts.Public.Sensor1Name + " & " + Consts.Public.Sensor2Name + "(" + LanroVelar.SensorTypeTempDesc + ")");
            }
            deviceD.GetCell(0).CellStyle = styleDeviceTable;
            deviceD.GetCell(1).CellStyle = styleDeviceTable;
            deviceD.GetCell(2).CellStyle = styleDeviceTable;
            deviceD.GetCell(3).CellStyle = styleDeviceTable;
            deviceD.GetCell(4).CellStyle = styleDeviceTable;

            // Row 5 pairs the serial number with the firmware version, both taken as display text
            // from LanroVelar.
            HSSFRow deviceDCode = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            deviceDCode.HeightInPoints = 25;
            deviceDCode.CreateCell(0).SetCellValue(T._("序列号"));
            deviceDCode.CreateCell(1).SetCellValue(LanroVelar.SerialNum);
            deviceDCode.CreateCell(2).SetCellValue(string.Empty);
            deviceDCode.CreateCell(3).SetCellValue(T._("固件版本号"));
            deviceDCode.CreateCell(4).SetCellValue(LanroVelar.FirmwareVersionDesc);
            deviceDCode.GetCell(0).CellStyle = styleDeviceTable;
            deviceDCode.GetCell(1).CellStyle = styleDeviceTable;
            deviceDCode.GetCell(2).CellStyle = styleDeviceTable;
            deviceDCode.GetCell(3).CellStyle = styleDeviceTable;
            deviceDCode.GetCell(4).CellStyle = styleDeviceTable;

            // The trip section is rows 6 to 8: a merged heading, then the trip code and trip
            // description, each filling only columns 0 and 1.
            HSSFRow firstrowTravel = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowTravel.HeightInPoints = 25;
            firstrowTravel.CreateCell(0).SetCellValue(T._("行程描述"));
            firstrowTravel.GetCell(0).CellStyle = styleDevice;
            sheet1.AddMergedRegion(new NPOI.SS.Util.Region(rowIndex, 0, rowIndex, 4));
            HSSFRow firstrowTravelCode = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowTravelCode.HeightInPoints = 25;
            firstrowTravelCode.CreateCell(0).SetCellValue(T._("行程编码"));
            firstrowTravelCode.CreateCell(1).SetCellValue(LanroVelar.TravelNum);
            firstrowTravelCode.GetCell(0).CellStyle = styleDeviceTable;
            firstrowTravelCode.GetCell(1).CellStyle = styleDeviceTable;
            HSSFRow firstrowTravelDesc = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowTravelDesc.HeightInPoints = 25;
            firstrowTravelDesc.CreateCell(0).SetCellValue(T._("行程描述"));
            firstrowTravelDesc.CreateCell(1).SetCellValue(LanroVelar.TravelDesc);
            firstrowTravelDesc.GetCell(0).CellStyle = styleDeviceTable;
            firstrowTravelDesc.GetCell(1).CellStyle = styleDeviceTable;
            // The configuration heading at row 9 merges A to F, like the device heading. It is
            // followed by four paired rows, 10 to 13.
            HSSFRow devices = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            devices.HeightInPoints = 25;
            devices.CreateCell(0).SetCellValue(T._("配置信息"));
            devices.GetCell(0).CellStyle = styleDevice;
            sheet1.AddMergedRegion(new NPOI.SS.Util.Region(rowIndex, 0, rowIndex, 5));
            HSSFRow firstrowStart = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowStart.HeightInPoints = 25;
            firstrowStart.CreateCell(0).SetCellValue(T._("启动模式"));
            firstrowStart.CreateCell(1).SetCellValue(LanroVelar.StartModelDesc);
            firstrowStart.CreateCell(2).SetCellValue(string.Empty);
            firstrowStart.CreateCell(3).SetCellValue(T._("记录间隔"));
            firstrowStart.CreateCell(4).SetCellValue(LanroVelar.IntervalDesc);
            firstrowStart.GetCell(0).CellStyle = styleDeviceTable;
            firstrowStart.GetCell(1).CellStyle = styleDeviceTable;
            firstrowStart.GetCell(2).CellStyle = styleDeviceTable;
            firstrowStart.GetCell(3).CellStyle = styleDeviceTable;
            firstrowStart.GetCell(4).CellStyle = styleDeviceTable;
            HSSFRow firstrowDelayNum = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowDelayNum.HeightInPoints = 25;
            firstrowDelayNum.CreateCell(0).SetCellValue(T._("启动延时"));
            firstrowDelayNum.CreateCell(1).SetCellValue(LanroVelar.DelayTimeDSC);
            firstrowDelayNum.CreateCell(2).SetCellValue(string.Empty);
            firstrowDelayNum.CreateCell(3).SetCellValue(T._("多重启动"));
            firstrowDelayNum.CreateCell(4).SetCellValue(LanroVelar.RepeatedlyStartDesc);
            firstrowDelayNum.GetCell(0).CellStyle = styleDeviceTable;
            firstrowDelayNum.GetCell(1).CellStyle = styleDeviceTable;
            firstrowDelayNum.GetCell(2).CellStyle = styleDeviceTable;
            firstrowDelayNum.GetCell(3).CellStyle = styleDeviceTable;
            firstrowDelayNum.GetCell(4).CellStyle = styleDeviceTable;
            HSSFRow firstrowTime = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowTime.HeightInPoints = 25;
            firstrowTime.CreateCell(0).SetCellValue(T._("时区"));
            firstrowTime.CreateCell(1).SetCellValue(LanroVelar.TimeZoneDesc);
            firstrowTime.CreateCell(2).SetCellValue(string.Empty);
            firstrowTime.CreateCell(3).SetCellValue(T._("停止模式"));
            firstrowTime.CreateCell(4).SetCellValue(LanroVelar.StopModeSetDesc);
            firstrowTime.GetCell(0).CellStyle = styleDeviceTable;
            firstrowTime.GetCell(1).CellStyle = styleDeviceTable;
            firstrowTime.GetCell(2).CellStyle = styleDeviceTable;
            firstrowTime.GetCell(3).CellStyle = styleDeviceTable;
            firstrowTime.GetCell(4).CellStyle = styleDeviceTable;
            HSSFRow firstrowPattern = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowPattern.HeightInPoints = 25;
            firstrowPattern.CreateCell(0).SetCellValue(T._("光照"));
            firstrowPattern.CreateCell(1).SetCellValue(LanroVelar.IlluminationDesc);
            firstrowPattern.CreateCell(2).SetCellValue(string.Empty);
            firstrowPattern.CreateCell(3).SetCellValue(T._("超限间隔缩短"));
            firstrowPattern.CreateCell(4).SetCellValue(LanroVelar.IntervalShortenedDesc);
            // The illumination pair and the interval-shortening pair are dimmed separately, so a
            // device can show one greyed and the other normal. The text in those cells is written
            // whether or not the feature is available.
            if (LanroVelar.IlluminationAviable)
            {
                firstrowPattern.GetCell(0).CellStyle = styleDeviceTable;
                firstrowPattern.GetCell(1).CellStyle = styleDeviceTable;
                firstrowPattern.GetCell(2).CellStyle = styleDeviceTable;
            }
            else
            {
                firstrowPattern.GetCell(0).CellStyle = styleGreyLeft;
                firstrowPattern.GetCell(1).CellStyle = styleGreyLeft;
                firstrowPattern.GetCell(2).CellStyle = styleGreyLeft;
            }
            if (LanroVelar.IntervalShortenedAvailable)
            {
                firstrowPattern.GetCell(3).CellStyle = styleDeviceTable;
                firstrowPattern.GetCell(4).CellStyle = styleDeviceTable;
            }
            else
            {
                firstrowPattern.GetCell(3).CellStyle = styleGreyLeft;
                firstrowPattern.GetCell(4).CellStyle = styleGreyLeft;
            }
            // The mark heading is row 14. The rows under it hold the mark records.
            HSSFRow firstrowMark = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowMark.HeightInPoints = 25;
            firstrowMark.CreateCell(0).SetCellValue(T._("标记时间"));
            firstrowMark.GetCell(0).CellStyle = styleDevice;
            sheet1.AddMergedRegion(new NPOI.SS.Util.Region(rowIndex, 0, rowIndex, 6));

            // Both mark rows are created on every call, even when there are no marks. This keeps
            // the alarm header on row 17 however many marks there are.
            HSSFRow firstrowMarkTime = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowMarkTime.HeightInPoints = 25;
            HSSFRow firstrowMarkTimeAction = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowMarkTimeAction.HeightInPoints = 25;
            if (LanroVelar.MarkRecord.Count > 0)
            {
                // Marks 0 to 4 fill columns 0 to 4 of the first mark row, and from mark 5 on they
                // fill the second row at column f - 5. With seven marks, marks 0 to 4 go to A to E
                // of row 15 and marks 5 and 6 go to A and B of row 16. Each mark's text comes from
                // GetMarkRecord and is shown in green.
                for (int f = 0; f < LanroVelar.MarkRecord.Count; f++)
                {
                    string strMarkResult = GetMarkRecord(LanroVelar, LanroVelar.MarkRecord[f]);

                    if (f < 5)
                    {
                        firstrowMarkTime.CreateCell(f).SetCellValue(strMarkResult);
                        firstrowMarkTime.GetCell(f).CellStyle = style2;
                    }
                    else
                    {
                        firstrowMarkTimeAction.CreateCell(f - 5).SetCellValue(strMarkResult);
                        firstrowMarkTimeAction.GetCell(f - 5).CellStyle = style2;
                    }
                }
            }
            else
            {

                // With no marks the first mark row shows "N/A" in column 0, and the second mark
                // row is left with no cells.
                firstrowMarkTime.CreateCell(0).SetCellValue(T._("N/A"));
                firstrowMarkTime.GetCell(0).CellStyle = styleDeviceTable;
            }
            // Alarm table header on row 17 with five columns. Each threshold row below fills the
            // same five columns: the limit text, its alarm delay, the time spent past it, the
            // event count and the status text.
            HSSFRow firstrowAlarmStatus = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowAlarmStatus.HeightInPoints = 25;
            firstrowAlarmStatus.CreateCell(0).SetCellValue(T._("报警阈值"));
            firstrowAlarmStatus.CreateCell(1).SetCellValue(T._("报警延迟"));
            firstrowAlarmStatus.CreateCell(2).SetCellValue(T._("超限时长"));
            firstrowAlarmStatus.CreateCell(3).SetCellValue(T._("超限次数"));
            firstrowAlarmStatus.CreateCell(4).SetCellValue(T._("报警状态"));
            firstrowAlarmStatus.GetCell(0).CellStyle = styleDevice;
            firstrowAlarmStatus.GetCell(1).CellStyle = styleDevice;
            firstrowAlarmStatus.GetCell(2).CellStyle = styleDevice;
            firstrowAlarmStatus.GetCell(3).CellStyle = styleDevice;
            firstrowAlarmStatus.GetCell(4).CellStyle = styleDevice;
            // AlarmModeTempValue chooses the table body. Mode 2 writes six temperature rows and,
            // when humidity is shown, three more; mode 1 writes three rows; any other value writes
            // one blank row. The statistics heading therefore lands on row 24 or 27 in mode 2, row
            // 21 in mode 1 and row 19 otherwise.
            if (LanroVelar.AlarmModeTempValue == 2)
            {
                // Holds the style chosen for the current threshold row. It is reassigned before
                // each row, so one row's colour never carries into the next.
                HSSFCellStyle stylehj = null;
                // A level counts as unused when its limit equals either sentinel from
                // UnsedUpperSensor1 or UnsedLowerSensor1. An unused level still takes a row, so
                // the table keeps its shape, but only the label is written and the row is black.
                if (LanroVelar.UpperLimitTempValue[2] == Consts.Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.UpperLimitTempValue[2] == Consts.Public.UnsedLowerSensor1(LanroVelar))
                {
                    stylehj = styleMarkRecordBlack;
                    HSSFRow firstrowAlarmT3 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                    firstrowAlarmT3.HeightInPoints = 25;
                    firstrowAlarmT3.CreateCell(0).SetCellValue(T._("高于3:"));
                    firstrowAlarmT3.CreateCell(1).SetCellValue(string.Empty);
                    firstrowAlarmT3.CreateCell(2).SetCellValue(string.Empty);
                    firstrowAlarmT3.CreateCell(3).SetCellValue(string.Empty);
                    firstrowAlarmT3.CreateCell(4).SetCellValue(string.Empty);


                    firstrowAlarmT3.GetCell(0).CellStyle = stylehj;
                    firstrowAlarmT3.GetCell(1).CellStyle = stylehj;
                    firstrowAlarmT3.GetCell(2).CellStyle = stylehj;
                    firstrowAlarmT3.GetCell(3).CellStyle = stylehj;
                    firstrowAlarmT3.GetCell(4).CellStyle = stylehj;

                }
                else
                {
                    // The status is compared by exact string match with the text T._ returns for
                    // "正常" ("normal"). Any other status text, including an empty one, turns the
                    // row red.
                    if (LanroVelar.AlarmStatusUpTempDesc[2] == T._("正常"))
                    {
                        stylehj = styleMarkRecordBlack;
                    }
                    else
                    {
                        stylehj = styleMarkRecordRed;
                    }

                    HSSFRow firstrowAlarmT3 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
                    firstrowAlarmT3.HeightInPoints = 25;
                    // The array index is the level number minus one, so index 2 is level 3. The
                    // limit is printed with the OneDecimalPoint format and Sensor1Unit appended to
                    // the label.
                    firstrowAlarmT3.CreateCell(0).SetCellValue(T._("高于3:") + LanroVelar.UpperLimitTempValue[2].ToString(Consts.Default.OneDecimalPoint) + Consts.Public.Sensor1Unit);
                    firstrowAlarmT3.CreateCell(1).SetCellValue(LanroVelar.AlarmDelayUpperTempDesc[2]);
                    firstrowAlarmT3.CreateCell(2).SetCellValue(LanroVelar.TotalTimeUpTempDesc[2]);
                    firstrowAlarmT3.CreateCell(3).SetCellValue(LanroVelar.AlarmEventUpTemp[2].ToString());
                    firstrowAlarmT3.CreateCell(4).SetCellValue(LanroVelar.AlarmStatusUpTempDesc[2]);

                    firstrowAlarmT3.GetCell(0).CellStyle = stylehj;
                    firstrowAlarmT3.GetCell(1).CellStyle = stylehj;
                    firstrowAlarmT3.GetCell(2).CellStyle = stylehj;
                    firstrowAlarmT3.GetCell(3).CellStyle = stylehj;
                    firstrowAlarmT3.GetCell(4).CellStyle = stylehj;
                }
                // Level 2 follows the same rule as level 3: a label only when its limit is a
                // sentinel, otherwise the values, red unless the status is normal.
                if (LanroVelar.UpperLimitTempValue[1] == Consts.Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.UpperLimitTempValue[1] == Consts.Public.UnsedLowerSensor1(LanroVelar))
                {
                    stylehj = styleMarkRecordBlack;
                    HSSFRow firstrowAlarmT2 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                    firstrowAlarmT2.HeightInPoints = 25;
                    firstrowAlarmT2.CreateCell(0).SetCellValue(T._("高于2:"));
                    firstrowAlarmT2.CreateCell(1).SetCellValue(string.Empty);
                    firstrowAlarmT2.CreateCell(2).SetCellValue(string.Empty);
                    firstrowAlarmT2.CreateCell(3).SetCellValue(string.Empty);
                    firstrowAlarmT2.CreateCell(4).SetCellValue(string.Empty);


                    firstrowAlarmT2.GetCell(0).CellStyle = stylehj;
                    firstrowAlarmT2.GetCell(1).CellStyle = stylehj;
                    firstrowAlarmT2.GetCell(2).CellStyle = stylehj;
                    firstrowAlarmT2.GetCell(3).CellStyle = stylehj;
                    firstrowAlarmT2.GetCell(4).CellStyle = stylehj;
                }
                else
                {
                    if (LanroVelar.AlarmStatusUpTempDesc[1] == T._("正常"))
                    {
                        stylehj = styleMarkRecordBlack;
                    }
                    else
                    {
                        stylehj = styleMarkRecordRed;
                    }
                    HSSFRow firstrowAlarmT2 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                    firstrowAlarmT2.HeightInPoints = 25;
                    firstrowAlarmT2.CreateCell(0).SetCellValue(T._("高于2:") + LanroVelar.UpperLimitTempValue[1].ToString(Consts.Default.OneDecimalPoint) + Consts.Public.Sensor1Unit);
                    firstrowAlarmT2.CreateCell(1).SetCellValue(LanroVelar.AlarmDelayUpperTempDesc[1]);
                    firstrowAlarmT2.CreateCell(2).SetCellValue(LanroVelar.TotalTimeUpTempDesc[1]);
                    firstrowAlarmT2.CreateCell(3).SetCellValue(LanroVelar.AlarmEventUpTemp[1].ToString());
                    firstrowAlarmT2.CreateCell(4).SetCellValue(LanroVelar.AlarmStatusUpTempDesc[1]);

                    firstrowAlarmT2.GetCell(0).CellStyle = stylehj;
                    firstrowAlarmT2.GetCell(1).CellStyle = stylehj;
                    firstrowAlarmT2.GetCell(2).CellStyle = stylehj;
                    firstrowAlarmT2.GetCell(3).CellStyle = stylehj;
                    firstrowAlarmT2.GetCell(4).CellStyle = stylehj;
                }

                // Upper level 1 has no sentinel test in this mode, so its limit and values are
                // printed on every mode-2 report. Its colour still depends on the status text.
                if (LanroVelar.AlarmStatusUpTempDesc[0] == T._("正常"))
                {
                    stylehj = styleMarkRecordBlack;
                }
                else
                {
                    stylehj = styleMarkRecordRed;
                }
                HSSFRow firstrowAlarmT1 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                firstrowAlarmT1.HeightInPoints = 25;
                firstrowAlarmT1.CreateCell(0).SetCellValue(T._("高于1:") + LanroVelar.UpperLimitTempValue[0].ToString(Consts.Default.OneDecimalPoint) + Consts.Public.Sensor1Unit);
                firstrowAlarmT1.CreateCell(1).SetCellValue(LanroVelar.AlarmDelayUpperTempDesc[0]);
                firstrowAlarmT1.CreateCell(2).SetCellValue(LanroVelar.TotalTimeUpTempDesc[0]);
                firstrowAlarmT1.CreateCell(3).SetCellValue(LanroVelar.AlarmEventUpTemp[0].ToString());
                firstrowAlarmT1.CreateCell(4).SetCellValue(LanroVelar.AlarmStatusUpTempDesc[0]);

                firstrowAlarmT1.GetCell(0).CellStyle = stylehj;
                firstrowAlarmT1.GetCell(1).CellStyle = stylehj;
                firstrowAlarmT1.GetCell(2).CellStyle = stylehj;
                firstrowAlarmT1.GetCell(3).CellStyle = stylehj;
                firstrowAlarmT1.GetCell(4).CellStyle = stylehj;
                // The ideal-zone row sits between the upper and lower levels and is entirely grey.
                // Its delay column shows the fixed text for "不限", and its time column shows
                // ReasonableTimeTempDSC.
                HSSFRow firstrowAlarmReasonable = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                firstrowAlarmReasonable.HeightInPoints = 25;
                firstrowAlarmReasonable.CreateCell(0).SetCellValue(T._("理想区域"));
                firstrowAlarmReasonable.CreateCell(1).SetCellValue(T._("不限"));
                firstrowAlarmReasonable.CreateCell(2).SetCellValue(LanroVelar.ReasonableTimeTempDSC);
                firstrowAlarmReasonable.CreateCell(3).SetCellValue(string.Empty);
                firstrowAlarmReasonable.CreateCell(4).SetCellValue(string.Empty);
                firstrowAlarmReasonable.GetCell(0).CellStyle = styleGreyLeft;
                firstrowAlarmReasonable.GetCell(1).CellStyle = styleGreyLeft;
                firstrowAlarmReasonable.GetCell(2).CellStyle = styleGreyLeft;
                firstrowAlarmReasonable.GetCell(3).CellStyle = styleGreyLeft;
                firstrowAlarmReasonable.GetCell(4).CellStyle = styleGreyLeft;

                // A lower level whose status is not normal uses style5, which is blue and centred,
                // where the upper levels use left-aligned red.
                if (LanroVelar.AlarmStatusDownTempDesc[0] == T._("正常"))
                {
                    stylehj = styleMarkRecordBlack;
                }
                else
                {
                    stylehj = style5;
                }
                // Lower level 1 is printed without a sentinel test, matching upper level 1. Read
                // top to bottom, the table runs from the highest threshold, level 3, down to lower
                // level 2.
                HSSFRow firstrowAlarmL1 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
                firstrowAlarmL1.HeightInPoints = 25;
                firstrowAlarmL1.CreateCell(0).SetCellValue(T._("低于1:") + LanroVelar.LowerLimitTempValue[0].ToString(Consts.Default.OneDecimalPoint) + Consts.Public.Sensor1Unit);
                firstrowAlarmL1.CreateCell(1).SetCellValue(LanroVelar.AlarmDelayLowerTempDesc[0]);
                firstrowAlarmL1.CreateCell(2).SetCellValue(LanroVelar.TotalTimeDownTempDesc[0]);
                firstrowAlarmL1.CreateCell(3).SetCellValue(LanroVelar.AlarmEventDownTemp[0].ToString());
                firstrowAlarmL1.CreateCell(4).SetCellValue(LanroVelar.AlarmStatusDownTempDesc[0]);
                firstrowAlarmL1.GetCell(0).CellStyle = stylehj;
                firstrowAlarmL1.GetCell(1).CellStyle = stylehj;
                firstrowAlarmL1.GetCell(2).CellStyle = stylehj;
                firstrowAlarmL1.GetCell(3).CellStyle = stylehj;
                firstrowAlarmL1.GetCell(4).CellStyle = stylehj;
                // Lower level 2 uses the same sentinel test as the upper levels, with the
                // temperature sentinels.
                if (LanroVelar.LowerLimitTempValue[1] == Consts.Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.LowerLimitTempValue[1] == Consts.Public.UnsedLowerSensor1(LanroVelar))
                {
                    stylehj = styleMarkRecordBlack;

                    HSSFRow firstrowAlarmL2 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                    firstrowAlarmL2.HeightInPoints = 25;
                    firstrowAlarmL2.CreateCell(0).SetCellValue(T._("低于2:"));
                    firstrowAlarmL2.CreateCell(1).SetCellValue(string.Empty);
                    firstrowAlarmL2.CreateCell(2).SetCellValue(string.Empty);
                    firstrowAlarmL2.CreateCell(3).SetCellValue(string.Empty);
                    firstrowAlarmL2.CreateCell(4).SetCellValue(string.Empty);


                    firstrowAlarmL2.GetCell(0).CellStyle = stylehj;
                    firstrowAlarmL2.GetCell(1).CellStyle = stylehj;
                    firstrowAlarmL2.GetCell(2).CellStyle = stylehj;
                    firstrowAlarmL2.GetCell(3).CellStyle = stylehj;
                    firstrowAlarmL2.GetCell(4).CellStyle = stylehj;
                }
                else
                {
                    if (LanroVelar.AlarmStatusDownTempDesc[1] == T._("正常"))
                    {
                        stylehj = styleMarkRecordBlack;
                    }
                    else
                    {
                        stylehj = style5;
                    }
                    HSSFRow firstrowAlarmL2 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                    firstrowAlarmL2.HeightInPoints = 25;
                    firstrowAlarmL2.CreateCell(0).SetCellValue(T._("低于2:") + LanroVelar.LowerLimitTempValue[1].ToString(Consts.Default.OneDecimalPoint) + Consts.Public.Sensor1Unit);
                    firstrowAlarmL2.CreateCell(1).SetCellValue(LanroVelar.AlarmDelayLowerTempDesc[1]);
                    firstrowAlarmL2.CreateCell(2).SetCellValue(LanroVelar.TotalTimeDownTempDesc[1]);
                    firstrowAlarmL2.CreateCell(3).SetCellValue(LanroVelar.AlarmEventDownTemp[1].ToString());
                    firstrowAlarmL2.CreateCell(4).SetCellValue(LanroVelar.AlarmStatusDownTempDesc[1]);

                    firstrowAlarmL2.GetCell(0).CellStyle = stylehj;
                    firstrowAlarmL2.GetCell(1).CellStyle = stylehj;
                    firstrowAlarmL2.GetCell(2).CellStyle = stylehj;
                    firstrowAlarmL2.GetCell(3).CellStyle = stylehj;
                    firstrowAlarmL2.GetCell(4).CellStyle = stylehj;
                }
                // When this test passes, three more rows are added (humidity above, ideal zone,
                // humidity below), which moves the statistics section down by three rows.
                if (LanroVelar.Sensor2AlarmAviable && !(LanroVelar.ModelValue == Consts.ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置")))
                {
                    // Humidity has a single level at index 0. It is tested against the second
                    // sensor's sentinels, and its limits carry Sensor2Unit.
                    if (LanroVelar.UpperLimitHumiValue[0] == Consts.Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.UpperLimitHumiValue[0] == Consts.Public.UnsedLowerSensor2(LanroVelar))
                    {
                        stylehj = styleMarkRecordBlack;

                        HSSFRow firstrowAlarmR = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                        firstrowAlarmR.HeightInPoints = 25;
                        firstrowAlarmR.CreateCell(0).SetCellValue(T._("高于:"));
                        firstrowAlarmR.CreateCell(1).SetCellValue(string.Empty);
                        firstrowAlarmR.CreateCell(2).SetCellValue(string.Empty);
                        firstrowAlarmR.CreateCell(3).SetCellValue(string.Empty);
                        firstrowAlarmR.CreateCell(4).SetCellValue(string.Empty);


                        firstrowAlarmR.GetCell(0).CellStyle = stylehj;
                        firstrowAlarmR.GetCell(1).CellStyle = stylehj;
                        firstrowAlarmR.GetCell(2).CellStyle = stylehj;
                        firstrowAlarmR.GetCell(3).CellStyle = stylehj;
                        firstrowAlarmR.GetCell(4).CellStyle = stylehj;
                    }
                    else
                    {
                        if (LanroVelar.AlarmStatusUpHumiDesc[0] == T._("正常"))
                        {
                            stylehj = styleMarkRecordBlack;
                        }
                        else
                        {
                            stylehj = styleMarkRecordRed;
                        }
                        HSSFRow firstrowAlarmR = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
                        firstrowAlarmR.HeightInPoints = 25;
                        firstrowAlarmR.CreateCell(0).SetCellValue(T._("高于:") + LanroVelar.UpperLimitHumiValue[0].ToString(Consts.Default.OneDecimalPoint) + Consts.Public.Sensor2Unit);
                        firstrowAlarmR.CreateCell(1).SetCellValue(LanroVelar.AlarmDelayUpperHumiDesc[0]);
                        firstrowAlarmR.CreateCell(2).SetCellValue(LanroVelar.TotalTimeUpHumiDesc[0]);
                        firstrowAlarmR.CreateCell(3).SetCellValue(LanroVelar.AlarmEventUpHumi[0].ToString());
                        firstrowAlarmR.CreateCell(4).SetCellValue(LanroVelar.AlarmStatusUpHumiDesc[0]);
                        firstrowAlarmR.GetCell(0).CellStyle = stylehj;
                        firstrowAlarmR.GetCell(1).CellStyle = stylehj;
                        firstrowAlarmR.GetCell(2).CellStyle = stylehj;
                        firstrowAlarmR.GetCell(3).CellStyle = stylehj;
                        firstrowAlarmR.GetCell(4).CellStyle = stylehj;
                    }
                    // Unlike the temperature ideal zone, this row uses style3, which is grey but
                    // centred. Its time cell is left blank when either the upper or the lower
                    // humidity limit is a sentinel, and it shows ReasonableTimeHumiDSC only when
                    // both are set.
                    HSSFRow firstrowAlarmFReasonableT = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
                    firstrowAlarmFReasonableT.HeightInPoints = 25;
                    firstrowAlarmFReasonableT.CreateCell(0).SetCellValue(T._("理想区域"));
                    firstrowAlarmFReasonableT.CreateCell(1).SetCellValue(T._("不限"));
                    if (LanroVelar.UpperLimitHumiValue[0] == Consts.Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.UpperLimitHumiValue[0] == Consts.Public.UnsedLowerSensor2(LanroVelar) || LanroVelar.LowerLimitHumiValue[0] == Consts.Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.LowerLimitHumiValue[0] == Consts.Public.UnsedLowerSensor2(LanroVelar))
                    {
                        firstrowAlarmFReasonableT.CreateCell(2).SetCellValue(string.Empty);
                    }
                    else
                    {
                        firstrowAlarmFReasonableT.CreateCell(2).SetCellValue(LanroVelar.ReasonableTimeHumiDSC);
                    }

                    firstrowAlarmFReasonableT.CreateCell(3).SetCellValue(string.Empty);
                    firstrowAlarmFReasonableT.CreateCell(4).SetCellValue(string.Empty);

                    firstrowAlarmFReasonableT.GetCell(0).CellStyle = style3;
                    firstrowAlarmFReasonableT.GetCell(1).CellStyle = style3;
                    firstrowAlarmFReasonableT.GetCell(2).CellStyle = style3;
                    firstrowAlarmFReasonableT.GetCell(3).CellStyle = style3;
                    firstrowAlarmFReasonableT.GetCell(4).CellStyle = style3;

                    // Lower humidity follows the temperature rules: a black label-only row when
                    // unused, blue style5 when the status is not normal, and black otherwise.
                    if (LanroVelar.LowerLimitHumiValue[0] == Consts.Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.LowerLimitHumiValue[0] == Consts.Public.UnsedLowerSensor2(LanroVelar))
                    {
                        stylehj = styleMarkRecordBlack;

                        HSSFRow firstrowAlarmF = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                        firstrowAlarmF.HeightInPoints = 25;
                        firstrowAlarmF.CreateCell(0).SetCellValue(T._("低于:"));
                        firstrowAlarmF.CreateCell(1).SetCellValue(string.Empty);
                        firstrowAlarmF.CreateCell(2).SetCellValue(string.Empty);
                        firstrowAlarmF.CreateCell(3).SetCellValue(string.Empty);
                        firstrowAlarmF.CreateCell(4).SetCellValue(string.Empty);


                        firstrowAlarmF.GetCell(0).CellStyle = stylehj;
                        firstrowAlarmF.GetCell(1).CellStyle = stylehj;
                        firstrowAlarmF.GetCell(2).CellStyle = stylehj;
                        firstrowAlarmF.GetCell(3).CellStyle = stylehj;
                        firstrowAlarmF.GetCell(4).CellStyle = stylehj;
                    }
                    else
                    {
                        if (LanroVelar.AlarmStatusDownHumiDesc[0] == T._("正常"))
                        {
                            stylehj = styleMarkRecordBlack;
                        }
                        else
                        {
                            stylehj = style5;
                        }
                        HSSFRow firstrowAlarmF = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
                        firstrowAlarmF.HeightInPoints = 25;
                        firstrowAlarmF.CreateCell(0).SetCellValue(T._("低于:") + LanroVelar.LowerLimitHumiValue[0].ToString(Consts.Default.OneDecimalPoint) + Consts.Public.Sensor2Unit);
                        firstrowAlarmF.CreateCell(1).SetCellValue(LanroVelar.AlarmDelayLowerHumiDesc[0]);
                        firstrowAlarmF.CreateCell(2).SetCellValue(LanroVelar.TotalTimeDownHumiDesc[0]);
                        firstrowAlarmF.CreateCell(3).SetCellValue(LanroVelar.AlarmEventDwonHumi[0].ToString());
                        firstrowAlarmF.CreateCell(4).SetCellValue(LanroVelar.AlarmStatusDownHumiDesc[0]);
                        firstrowAlarmF.GetCell(0).CellStyle = stylehj;
                        firstrowAlarmF.GetCell(1).CellStyle = stylehj;
                        firstrowAlarmF.GetCell(2).CellStyle = stylehj;
                        firstrowAlarmF.GetCell(3).CellStyle = stylehj;
                        firstrowAlarmF.GetCell(4).CellStyle = stylehj;
                    }
                }

            }
            else if (LanroVelar.AlarmModeTempValue == 1)
            {
                // Mode 1 shows one upper and one lower temperature level, both at index 0, with a
                // separator row between them.
                HSSFCellStyle style10 = null;
                if (LanroVelar.UpperLimitTempValue[0] == Consts.Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.UpperLimitTempValue[0] == Consts.Public.UnsedLowerSensor1(LanroVelar))
                {
                    style10 = styleMarkRecordBlack;

                    // In the unused case six cells are created and styled, columns 0 to 5. The
                    // filled case that follows writes five.
                    HSSFRow firstrowAlarmU1 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                    firstrowAlarmU1.HeightInPoints = 25;
                    firstrowAlarmU1.CreateCell(0).SetCellValue(T._("高于1:"));
                    firstrowAlarmU1.CreateCell(1).SetCellValue(string.Empty);
                    firstrowAlarmU1.CreateCell(2).SetCellValue(string.Empty);
                    firstrowAlarmU1.CreateCell(3).SetCellValue(string.Empty);
                    firstrowAlarmU1.CreateCell(4).SetCellValue(string.Empty);
                    firstrowAlarmU1.CreateCell(5).SetCellValue(string.Empty);


                    firstrowAlarmU1.GetCell(0).CellStyle = style10;
                    firstrowAlarmU1.GetCell(1).CellStyle = style10;
                    firstrowAlarmU1.GetCell(2).CellStyle = style10;
                    firstrowAlarmU1.GetCell(3).CellStyle = style10;
                    firstrowAlarmU1.GetCell(4).CellStyle = style10;
                    firstrowAlarmU1.GetCell(5).CellStyle = style10;
                }
                else
                {
                    if (LanroVelar.AlarmStatusUpTempDesc[0] == T._("正常"))
                    {
                        style10 = styleMarkRecordBlack;
                    }
                    else
                    {
                        style10 = styleMarkRecordRed;
                    }
                    HSSFRow firstrowAlarmU1 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
                    firstrowAlarmU1.HeightInPoints = 25;
                    firstrowAlarmU1.CreateCell(0).SetCellValue(T._("高于1:") + LanroVelar.UpperLimitTempValue[0].ToString(Consts.Default.OneDecimalPoint) + Consts.Public.Sensor1Unit);
                    firstrowAlarmU1.CreateCell(1).SetCellValue(LanroVelar.AlarmDelayUpperTempDesc[0]);
                    firstrowAlarmU1.CreateCell(2).SetCellValue(LanroVelar.TotalTimeUpTempDesc[0]);
                    firstrowAlarmU1.CreateCell(3).SetCellValue(LanroVelar.AlarmEventUpTemp[0].ToString());
                    firstrowAlarmU1.CreateCell(4).SetCellValue(LanroVelar.AlarmStatusUpTempDesc[0]);
                    firstrowAlarmU1.GetCell(0).CellStyle = style10;
                    firstrowAlarmU1.GetCell(1).CellStyle = style10;
                    firstrowAlarmU1.GetCell(2).CellStyle = style10;
                    firstrowAlarmU1.GetCell(3).CellStyle = style10;
                    firstrowAlarmU1.GetCell(4).CellStyle = style10;
                }
                // Grey blank row standing where mode 2 has its ideal-zone row. It keeps the upper
                // and lower levels visually apart.
                HSSFRow firstrowAlarmReasonalbleU1 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
                firstrowAlarmReasonalbleU1.HeightInPoints = 25;
                firstrowAlarmReasonalbleU1.CreateCell(0).SetCellValue(string.Empty);
                firstrowAlarmReasonalbleU1.CreateCell(1).SetCellValue(string.Empty);
                firstrowAlarmReasonalbleU1.CreateCell(2).SetCellValue(string.Empty);
                firstrowAlarmReasonalbleU1.CreateCell(3).SetCellValue(string.Empty);
                firstrowAlarmReasonalbleU1.CreateCell(4).SetCellValue(string.Empty);


                firstrowAlarmReasonalbleU1.GetCell(0).CellStyle = styleGreyLeft;
                firstrowAlarmReasonalbleU1.GetCell(1).CellStyle = styleGreyLeft;
                firstrowAlarmReasonalbleU1.GetCell(2).CellStyle = styleGreyLeft;
                firstrowAlarmReasonalbleU1.GetCell(3).CellStyle = styleGreyLeft;
                firstrowAlarmReasonalbleU1.GetCell(4).CellStyle = styleGreyLeft;
                // Lower level 1 in mode 1 gets a sentinel test, unlike mode 2, so an unset lower
                // limit shows only its label.
                if (LanroVelar.LowerLimitTempValue[0] == Consts.Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.LowerLimitTempValue[0] == Consts.Public.UnsedLowerSensor1(LanroVelar))
                {
                    style10 = styleMarkRecordBlack;

                    HSSFRow firstrowAlarmD1 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);

                    firstrowAlarmD1.HeightInPoints = 25;
                    firstrowAlarmD1.CreateCell(0).SetCellValue(T._("低于1:"));
                    firstrowAlarmD1.CreateCell(1).SetCellValue(string.Empty);
                    firstrowAlarmD1.CreateCell(2).SetCellValue(string.Empty);
                    firstrowAlarmD1.CreateCell(3).SetCellValue(string.Empty);
                    firstrowAlarmD1.CreateCell(4).SetCellValue(string.Empty);
                    firstrowAlarmD1.CreateCell(5).SetCellValue(string.Empty);


                    firstrowAlarmD1.GetCell(0).CellStyle = style10;
                    firstrowAlarmD1.GetCell(1).CellStyle = style10;
                    firstrowAlarmD1.GetCell(2).CellStyle = style10;
                    firstrowAlarmD1.GetCell(3).CellStyle = style10;
                    firstrowAlarmD1.GetCell(4).CellStyle = style10;
                    firstrowAlarmD1.GetCell(5).CellStyle = style10;
                }
                else
                {
                    if (LanroVelar.AlarmStatusDownTempDesc[0] == T._("正常"))
                    {
                        style10 = styleMarkRecordBlack;
                    }
                    else
                    {
                        style10 = style5;
                    }
                    HSSFRow firstrowAlarmD1 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
                    firstrowAlarmD1.HeightInPoints = 25;
                    firstrowAlarmD1.CreateCell(0).SetCellValue(T._("低于1:") + LanroVelar.LowerLimitTempValue[0].ToString(Consts.Default.OneDecimalPoint) + Consts.Public.Sensor1Unit);
                    firstrowAlarmD1.CreateCell(1).SetCellValue(LanroVelar.AlarmDelayLowerTempDesc[0]);
                    firstrowAlarmD1.CreateCell(2).SetCellValue(LanroVelar.TotalTimeDownTempDesc[0]);
                    firstrowAlarmD1.CreateCell(3).SetCellValue(LanroVelar.AlarmEventDownTemp[0].ToString());
                    firstrowAlarmD1.CreateCell(4).SetCellValue(LanroVelar.AlarmStatusDownTempDesc[0]);
                    firstrowAlarmD1.GetCell(0).CellStyle = style10;
                    firstrowAlarmD1.GetCell(1).CellStyle = style10;
                    firstrowAlarmD1.GetCell(2).CellStyle = style10;
                    firstrowAlarmD1.GetCell(3).CellStyle = style10;
                    firstrowAlarmD1.GetCell(4).CellStyle = style10;
                }
            }
            else
            {
                // For any alarm mode other than 1 or 2, one empty row in the heading style is
                // written under the alarm header, and the statistics heading follows on the next
                // row.
                HSSFRow firstrowAlarmNoneSet = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
                firstrowAlarmNoneSet.HeightInPoints = 25;
                firstrowAlarmNoneSet.CreateCell(0).SetCellValue(string.Empty);
                firstrowAlarmNoneSet.CreateCell(1).SetCellValue(string.Empty);
                firstrowAlarmNoneSet.CreateCell(2).SetCellValue(string.Empty);
                firstrowAlarmNoneSet.CreateCell(3).SetCellValue(string.Empty);
                firstrowAlarmNoneSet.CreateCell(4).SetCellValue(string.Empty);

                firstrowAlarmNoneSet.GetCell(0).CellStyle = styleDevice;
                firstrowAlarmNoneSet.GetCell(1).CellStyle = styleDevice;
                firstrowAlarmNoneSet.GetCell(2).CellStyle = styleDevice;
                firstrowAlarmNoneSet.GetCell(3).CellStyle = styleDevice;
                firstrowAlarmNoneSet.GetCell(4).CellStyle = styleDevice;
            }

            // The statistics heading merges A to E, and the four paired rows below it combine
            // value cells with record times and counts.
            HSSFRow firstrowStatistics = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowStatistics.HeightInPoints = 25;
            firstrowStatistics.CreateCell(0).SetCellValue(T._("统计信息"));
            firstrowStatistics.GetCell(0).CellStyle = styleDevice;
            sheet1.AddMergedRegion(new NPOI.SS.Util.Region(rowIndex, 0, rowIndex, 4));
            HSSFRow firstrowMax = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowMax.HeightInPoints = 25;
            firstrowMax.CreateCell(0).SetCellValue(T._("最大值"));
            // The temperature part of the cell becomes NotApplicable when the maximum equals
            // either temperature sentinel; otherwise it is MaxTemDSC followed by Sensor1Unit.
            if (LanroVelar.MaxTemValue == Consts.Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.MaxTemValue == Consts.Public.UnsedLowerSensor1(LanroVelar))
            {
                str = str + Consts.Default.NotApplicable;
            }
            else
            {
                str = str + LanroVelar.MaxTemDSC + Consts.Public.Sensor1Unit;
            }
            // The humidity part is appended after " / " under the same sensor test used for the
            // humidity column. For example, with MaxTemDSC "25.3" and MaxHumiDSC "60.1" the cell
            // reads "25.3" + Sensor1Unit + " / 60.1" + Sensor2Unit.
            if (LanroVelar.Sensor2AlarmAviable)
            {
                if (!(LanroVelar.ModelValue == Consts.ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置")))
                {
                    if (LanroVelar.MaxHumiValue == Consts.Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.MaxHumiValue == Consts.Public.UnsedLowerSensor2(LanroVelar))
                    {
                        str = str + " / " + Consts.Default.NotApplicable;
                    }
                    else
                    {
                        // When the display text itself already equals NotApplicable, the unit is
                        // left off so the cell does not show a unit after "N/A".
                        str = str + " / " + LanroVelar.MaxHumiDSC + (LanroVelar.MaxHumiDSC == Consts.Default.NotApplicable ? string.Empty : Consts.Public.Sensor2Unit);
                    }
                }
            }
            firstrowMax.CreateCell(1).SetCellValue(str);
            firstrowMax.CreateCell(2).SetCellValue(string.Empty);
            firstrowMax.CreateCell(3).SetCellValue(T._("首条记录时间"));
            firstrowMax.CreateCell(4).SetCellValue(LanroVelar.FirstRecordTimeDSC);
            firstrowMax.GetCell(0).CellStyle = styleDeviceTable;
            firstrowMax.GetCell(1).CellStyle = styleDeviceTable;
            firstrowMax.GetCell(2).CellStyle = styleDeviceTable;
            firstrowMax.GetCell(3).CellStyle = styleDeviceTable;
            firstrowMax.GetCell(4).CellStyle = styleDeviceTable;
            HSSFRow firstrowMin = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowMin.HeightInPoints = 25;
            firstrowMin.CreateCell(0).SetCellValue(T._("最小值"));
            // Cleared here so the minimum cell does not start with the maximum row's text. The
            // average row is cleared the same way.
            str = string.Empty;
            if (LanroVelar.MinTemValue == Consts.Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.MinTemValue == Consts.Public.UnsedLowerSensor1(LanroVelar))
            {
                str += Consts.Default.NotApplicable;
            }
            else
            {
                str = str + LanroVelar.MinTemDSC + Consts.Public.Sensor1Unit;
            }
            if (LanroVelar.Sensor2AlarmAviable)
            {
                if (!(LanroVelar.ModelValue == Consts.ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置")))
                {
                    if (LanroVelar.MinHumiValue == Consts.Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.MinHumiValue == Consts.Public.UnsedLowerSensor2(LanroVelar))
                    {
                        str = str + " / " + Consts.Default.NotApplicable;
                    }
                    else
                    {
                        str = str + " / " + LanroVelar.MinHumiDSC + (LanroVelar.MinHumiDSC == Consts.Default.NotApplicable ? string.Empty : Consts.Public.Sensor2Unit);
                    }
                }
            }
            firstrowMin.CreateCell(1).SetCellValue(str);
            firstrowMin.CreateCell(2).SetCellValue(string.Empty);
            firstrowMin.CreateCell(3).SetCellValue(T._("末条记录时间"));
            // The last-record cell adds the actual stop mode in parentheses after the time, for
            // example "<time>(<stop mode>)".
            firstrowMin.CreateCell(4).SetCellValue(LanroVelar.LastRecordTIimeDSC + "(" + LanroVelar.StopModeActualDesc + ")");
            firstrowMin.GetCell(0).CellStyle = styleDeviceTable;
            firstrowMin.GetCell(1).CellStyle = styleDeviceTable;
            firstrowMin.GetCell(2).CellStyle = styleDeviceTable;
            firstrowMin.GetCell(3).CellStyle = styleDeviceTable;
            firstrowMin.GetCell(4).CellStyle = styleDeviceTable;
            HSSFRow firstrowAverage = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowAverage.HeightInPoints = 25;
            firstrowAverage.CreateCell(0).SetCellValue(T._("平均值"));
            str = string.Empty;
            if (LanroVelar.AverageTemValue == Consts.Public.UnsedUpperSensor1(LanroVelar) || LanroVelar.AverageTemValue == Consts.Public.UnsedLowerSensor1(LanroVelar))
            {
                str += Consts.Default.NotApplicable;
            }
            else
            {
                str = str + LanroVelar.AverageTemDSC + Consts.Public.Sensor1Unit;
            }
            if (LanroVelar.Sensor2AlarmAviable)
            {
                if (!(LanroVelar.ModelValue == Consts.ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置")))
                {
                    if (LanroVelar.AverageHumiValue == Consts.Public.UnsedUpperSensor2(LanroVelar) || LanroVelar.AverageHumiValue == Consts.Public.UnsedLowerSensor2(LanroVelar))
                    {
                        str = str + " / " + Consts.Default.NotApplicable;
                    }
                    else
                    {
                        str = str + " / " + LanroVelar.AverageHumiDSC + (LanroVelar.AverageHumiDSC == Consts.Default.NotApplicable ? string.Empty : Consts.Public.Sensor2Unit);
                    }
                }
            }
            firstrowAverage.CreateCell(1).SetCellValue(str);
            firstrowAverage.CreateCell(2).SetCellValue(string.Empty);
            firstrowAverage.CreateCell(3).SetCellValue(T._("持续时间"));
            firstrowAverage.CreateCell(4).SetCellValue(LanroVelar.ElapsedTimeDesc);
            firstrowAverage.GetCell(0).CellStyle = styleDeviceTable;
            firstrowAverage.GetCell(1).CellStyle = styleDeviceTable;
            firstrowAverage.GetCell(2).CellStyle = styleDeviceTable;
            firstrowAverage.GetCell(3).CellStyle = styleDeviceTable;
            firstrowAverage.GetCell(4).CellStyle = styleDeviceTable;
            HSSFRow firstrowMidT = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowMidT.HeightInPoints = 25;
            firstrowMidT.CreateCell(0).SetCellValue(T._("平均动力学温度(MKT)"));
            // Only the upper temperature sentinel is checked here. A value equal to the lower
            // sentinel is still printed as MKTDSC with the unit.
            if (LanroVelar.MKTValue == Consts.Public.UnsedUpperSensor1(LanroVelar))
            {
                firstrowMidT.CreateCell(1).SetCellValue(Consts.Default.NotApplicable);
            }
            else
            {
                firstrowMidT.CreateCell(1).SetCellValue(LanroVelar.MKTDSC + Consts.Public.Sensor1Unit);
            }
            firstrowMidT.CreateCell(2).SetCellValue(string.Empty);
            firstrowMidT.CreateCell(3).SetCellValue(T._("数据点数"));
            // The point count shows RecordsNumberActual as text. It is not derived from the number
            // of rows written below.
            firstrowMidT.CreateCell(4).SetCellValue(LanroVelar.RecordsNumberActual.ToString());
            firstrowMidT.GetCell(0).CellStyle = styleDeviceTable;
            firstrowMidT.GetCell(1).CellStyle = styleDeviceTable;
            firstrowMidT.GetCell(2).CellStyle = styleDeviceTable;
            firstrowMidT.GetCell(3).CellStyle = styleDeviceTable;
            firstrowMidT.GetCell(4).CellStyle = styleDeviceTable;
            HSSFRow firstrowFirstTriggered = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowFirstTriggered.HeightInPoints = 25;
            // Both sensors get a first-alarm label and value on every report, even when humidity
            // is hidden everywhere else.
            firstrowFirstTriggered.CreateCell(0).SetCellValue(T._("首次报警") + "(" + Consts.Public.Sensor1Name + ")");
            firstrowFirstTriggered.CreateCell(1).SetCellValue(LanroVelar.FirstTiggeredTempDSC);
            firstrowFirstTriggered.CreateCell(2).SetCellValue(string.Empty);
            firstrowFirstTriggered.CreateCell(3).SetCellValue(T._("首次报警") + "(" + Consts.Public.Sensor2Name + ")");
            firstrowFirstTriggered.CreateCell(4).SetCellValue(LanroVelar.FirstTiggeredHumiDSC);
            firstrowFirstTriggered.GetCell(0).CellStyle = styleDeviceTable;
            firstrowFirstTriggered.GetCell(1).CellStyle = styleDeviceTable;
            firstrowFirstTriggered.GetCell(2).CellStyle = styleDeviceTable;
            firstrowFirstTriggered.GetCell(3).CellStyle = styleDeviceTable;
            firstrowFirstTriggered.GetCell(4).CellStyle = styleDeviceTable;

            // Two blank rows in the table style close the summary.
            HSSFRow firstrowFirstTriggered1 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowFirstTriggered1.HeightInPoints = 25;
            firstrowFirstTriggered1.CreateCell(0).SetCellValue(string.Empty);
            firstrowFirstTriggered1.CreateCell(1).SetCellValue(string.Empty);
            firstrowFirstTriggered1.CreateCell(2).SetCellValue(string.Empty);
            firstrowFirstTriggered1.CreateCell(3).SetCellValue(string.Empty);
            firstrowFirstTriggered1.CreateCell(4).SetCellValue(string.Empty);
            firstrowFirstTriggered1.GetCell(0).CellStyle = styleDeviceTable;
            firstrowFirstTriggered1.GetCell(1).CellStyle = styleDeviceTable;
            firstrowFirstTriggered1.GetCell(2).CellStyle = styleDeviceTable;
            firstrowFirstTriggered1.GetCell(3).CellStyle = styleDeviceTable;
            firstrowFirstTriggered1.GetCell(4).CellStyle = styleDeviceTable;

            HSSFRow firstrowFirstTriggered1_2 = (HSSFRow)sheet1.CreateRow(rowIndex += 1);
            firstrowFirstTriggered1_2.HeightInPoints = 25;
            firstrowFirstTriggered1_2.CreateCell(0).SetCellValue(string.Empty);
            firstrowFirstTriggered1_2.CreateCell(1).SetCellValue(string.Empty);
            firstrowFirstTriggered1_2.CreateCell(2).SetCellValue(string.Empty);
            firstrowFirstTriggered1_2.CreateCell(3).SetCellValue(string.Empty);
            firstrowFirstTriggered1_2.CreateCell(4).SetCellValue(string.Empty);

            firstrowFirstTriggered1_2.GetCell(0).CellStyle = styleDeviceTable;
            firstrowFirstTriggered1_2.GetCell(1).CellStyle = styleDeviceTable;
            firstrowFirstTriggered1_2.GetCell(2).CellStyle = styleDeviceTable;
            firstrowFirstTriggered1_2.GetCell(3).CellStyle = styleDeviceTable;
            firstrowFirstTriggered1_2.GetCell(4).CellStyle = styleDeviceTable;
            #endregion
            #region 第二页数据表


            #region 测点表
            // The reading table header goes at the current rowIndex, and readings start on the row
            // after it. This is why rowIndex is advanced right after the header.
            HSSFRow row1 = (HSSFRow)sheet1.CreateRow(rowIndex);
            // Bold (700), centred, 10-point style for the reading column headers, created once for
            // the first sheet's header row.
            HSSFCellStyle titleStyle = (HSSFCellStyle)workbook.CreateCellStyle();
            HSSFFont titleFont = (HSSFFont)workbook.CreateFont();
            titleFont.FontHeightInPoints = 10;//设置字体大小
            titleFont.Boldweight = 700;//加粗
            titleStyle.SetFont(titleFont);
            titleStyle.Alignment = HorizontalAlignment.Center;
            row1.CreateCell(0).SetCellValue(T._("序号"));

            row1.GetCell(0).CellStyle = titleStyle;
            row1.CreateCell(1).SetCellValue(T._("时间"));
            row1.GetCell(1).CellStyle = titleStyle;
            row1.CreateCell(2).SetCellValue(Consts.Public.Sensor1Name + Consts.Public.Sensor1Unit);
            row1.GetCell(2).CellStyle = titleStyle;
            if (LanroVelar.Sensor2AlarmAviable)
            {
                if (!(LanroVelar.ModelValue == Consts.ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置")))
                {
                    row1.CreateCell(3).SetCellValue(Consts.Public.Sensor2Name + Consts.Public.Sensor2Unit);
                    row1.GetCell(3).CellStyle = titleStyle;
                }
            }
            // The first reading goes on the row after the header. From here the counter is
            // advanced once per reading.
            rowIndex++;
            // Readings are written in DataTable order, one worksheet row each. An empty table
            // leaves only the header row.
            foreach (DataRow dr in LanroVelar.RecordDT.Rows)
            {
                HSSFRow row = null;
                // The spill starts only after the first sheet has used its last legal row, index
                // 65535. For example, if the reading header sits at row 34, readings fill rows 35
                // to 65535, which is 65,501 readings. Reading 65,502 is then the first one written
                // to the second sheet.
                if (sheet1.LastRowNum >= 65535)
                {
                    // rowIndex is 65536 only for the first reading after row 65535 has been
                    // written on sheet1. That reading resets the counter to 0, writes the header
                    // on row 0 of sheet2 and lands on row 1. The readings after it continue on
                    // rows 2, 3 and so on without passing through this branch again.
                    if (rowIndex == 65536)
                    {
                        rowIndex = 0;
                        HSSFRow row12 = (HSSFRow)sheet2.CreateRow(rowIndex);
                        // The second sheet's header gets its own style, matching the first: bold,
                        // centred and 10 point.
                        HSSFCellStyle titleStyle2 = (HSSFCellStyle)workbook.CreateCellStyle();
                        HSSFFont titleFont2 = (HSSFFont)workbook.CreateFont();
                        titleFont2.FontHeightInPoints = 10;//设置字体大小
                        titleFont2.Boldweight = 700;//加粗
                        titleStyle2.SetFont(titleFont2);
                        titleStyle2.Alignment = HorizontalAlignment.Center;
                        row12.CreateCell(0).SetCellValue(T._("序号"));
                        row12.GetCell(0).CellStyle = titleStyle2;
                        row12.CreateCell(1).SetCellValue(T._("时间"));
                        row12.GetCell(1).CellStyle = titleStyle2;
                        row12.CreateCell(2).SetCellValue(Consts.Public.Sensor1Name + Consts.Public.Sensor1Unit);
                        row12.GetCell(2).CellStyle = titleStyle2;
                        // This column header must use the same sensor test as the first sheet's
                        // header. Otherwise the two data sheets would show different
                        // column sets.
                        if (LanroVelar.Sensor2AlarmAviable)
                        {
                            if (!(LanroVelar.ModelValue == Consts.ModelType.GSP08A && LanroVelar.SensorTypeTempDesc == T._("内置")))
                            {
                                row12.CreateCell(3).SetCellValue(Consts.Public.Sensor2Name + Consts.Public.Sensor2Unit);
                                row12.GetCell(3).CellStyle = titleStyle2;
                            }
                        }
                        rowIndex++;
                    }
                    // sheet2 is non-null here. The first sheet holds at least 65,501 readings, so
                    // reaching this branch needs more readings than that, which is the same count
                    // that caused sheet2 to be created.
                    row = (HSSFRow)sheet2.CreateRow(rowIndex);
                    // The row is created before the call and passed by ref along with the sheet
                    // and its index. The styles go in colour pairs, numeric style then date-time
                    // style: grey, red, black, blue and green.
                    DataTableExcel(LanroVelar, sheet2, rowIndex, dr, style3, styleMarkRecordGrey, style4, MarkRecordRed, style6, MarkRecordBlack, style5, MarkRecordBlue, style2, styleMarkRecord, ref row, 0);
                }
                else
                {
                    row = (HSSFRow)sheet1.CreateRow(rowIndex);
                    // Same call as for the second sheet, so readings look identical on either
                    // sheet. Only the target sheet and row differ.
                    DataTableExcel(LanroVelar, sheet1, rowIndex, dr, style3, styleMarkRecordGrey, style4, MarkRecordRed, style6, MarkRecordBlack, style5, MarkRecordBlue, style2, styleMarkRecord, ref row, 0);
                }
                // Shared by both branches, so the counter advances on whichever sheet received the
                // reading.
                rowIndex++;
            }
            #endregion


            #region 签名
            // Signature and audit lists are fetched only after the data sheets are finished, so
            // both sheets appear after the curve sheet in that order.
            List<SignInfo> signInfos = getSignInfos(LanroVelar);
            // The signature sheet is added only when there is at least one signature. The audit
            // sheet below follows the same rule, so a report may have neither.
            if (signInfos.Count > 0)
            {
                HSSFSheet SheetSign = (HSSFSheet)workbook.CreateSheet(T._("签名信息"));
                // The signature table is drawn with style6, the black centred numeric style.
                signTableExcel(SheetSign, style6, signInfos);
            }
            #endregion
            #region 运营商记录
            List<UserLog> logInfos = getLogInfos(LanroVelar);
            if (logInfos.Count > 0)
            {
                HSSFSheet SheetLog = (HSSFSheet)workbook.CreateSheet(T._("审计信息"));
                // The audit table uses the same style6 as the signature table.
                recentLogsTableEXCEL(SheetLog, style6, logInfos);
            }
            #endregion
            #endregion

            // The stream is not disposed here, because ownership passes to the caller with the
            // return value.
            MemoryStream memoryStream = new MemoryStream();
            {
                // Write serializes the whole workbook at once, so every sheet, style and picture
                // must be complete before this call.
                workbook.Write(memoryStream);
                memoryStream.Flush();
                // Write leaves the position at the end of the data. Resetting it to 0 lets the
                // caller read or copy the file from its first byte without seeking.
                memoryStream.Position = 0L;
                return memoryStream;
            }
        }
    }
}
