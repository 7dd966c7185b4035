/*
 * Writes a one-device data report to a PDF file. The first page holds a cover block with a status
 * icon, the creation time and a title, then a summary table of device settings, alarm limits and
 * statistics, then a picture at a fixed spot. The data table follows on its own page, and when the
 * FDA option is on the signature and recent-log tables follow too. Only the first Parameters
 * record supplies values. Every font comes from one BaseFont built from fontPath, with a Helvetica
 * fallback, and the fonts are passed to DataTablePDF, signTablePdf and recentLogsTablePDF. Layout
 * comes from changing each table's DefaultCell colspan, border and background between AddCell
 * calls, so the order of these statements matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LanroVel.Models;
using LanroVel.Consts;
using iTextSharp.text.pdf;
using iTextSharp.text;
using iTextSharp.text.pdf.draw;
using RC;

namespace LanroVel.Utils
{
    internal partial class ExportReport
    {
        /// <summary>
        /// Builds the whole PDF in one pass and returns true once the document is closed; it never
        /// returns false. Only font loading is caught, so a missing image file, an unwritable
        /// pdfFile or an empty ListPar throws to the caller. ListPar must hold at least one record
        /// because ListPar[0] is read throughout. time is printed as given on the creation line,
        /// and picPath is the picture placed on the first page.
        /// </summary>
        public bool ExportPdfSingleCom(List<Parameters> ListPar, string pdfFile, string fontPath, float fontSize, string time, string picPath)
        {
            //设置字体
            BaseFont baseFont;
            // A4 page with 5-point left and right margins and 30-point top and bottom margins.
            var document = new Document(PageSize.A4, 5f, 5f, 30f, 30f);
            // Holds fontPath when that font loads, or "Arial" after the fallback. It is used again
            // near the end to build the 5-point red font for the data table.
            var typefaceFamily = "Arial";
            try
            {
                // Both languages load fontPath with Identity-H encoding, which addresses glyphs by
                // CID so that Chinese labels can be drawn.
                if (T.CurrLang == "zh")
                {
                    baseFont = BaseFont.CreateFont(fontPath, BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
                    typefaceFamily = fontPath;
                }
                else
                {
                    baseFont = BaseFont.CreateFont(fontPath, BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
                    typefaceFamily = fontPath;
                }
            }
            catch (Exception ex)
            {
                // Any failure to load fontPath falls back to the built-in Helvetica with CP1252, a
                // single-byte Western encoding. typefaceFamily is reset so that the later
                // FontFactory call gets that name instead of the path.
                baseFont = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                typefaceFamily = "Arial";
            }
            // All fonts below share baseFont. The four coloured fonts and titleBlack use the
            // caller's fontSize and serve the alarm rows and the data table. The colours are green
            // 50,205,50, gray 155,155,155, red 255,0,0 and blue 0,0,255.
            var titleGreen = new iTextSharp.text.Font(baseFont, fontSize, Font.NORMAL, new BaseColor(50, 205, 50));
            var title1Gray = new iTextSharp.text.Font(baseFont, fontSize, Font.NORMAL, new BaseColor(155, 155, 155));
            var titleRed = new iTextSharp.text.Font(baseFont, fontSize, Font.NORMAL, new BaseColor(255, 0, 0));
            var titleBlue = new iTextSharp.text.Font(baseFont, fontSize, Font.NORMAL, new BaseColor(0, 0, 255));//蓝色
            var titleBlack = new iTextSharp.text.Font(baseFont, fontSize);
            // Fixed 7-point fonts for the summary lines: black for values, and gray for entries
            // whose Available flag is false. The two 10-point fonts serve section headers and the
            // cover text.
            var titlePlayInfo = new iTextSharp.text.Font(baseFont, 7f);
            var titlePlayInfo1 = new iTextSharp.text.Font(baseFont, 7f, Font.NORMAL, new BaseColor(155, 155, 155));
            var dataTableTitleF = new iTextSharp.text.Font(baseFont, 10f);
            var pFont = new iTextSharp.text.Font(baseFont, 10f);

            // The picture is loaded before the output FileStream is opened, so a bad picPath
            // throws before pdfFile is created or truncated.
            Image logo = Image.GetInstance(picPath);

            // FileMode.Create overwrites an existing file of that name. The page event is attached
            // before document.Open and receives the first record's serial number and record time,
            // plus Public.url.
            PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(pdfFile, FileMode.Create));
            writer.PageEvent = new HeaderEvent(baseFont, ListPar[0].SerialNum, ListPar[0].RecordDT, Public.url);
            document.Open();
            // HeaderEvent.tpl is a static field, so the 100 by 100 point template is set on the
            // class, not on the event instance above. It is taken from the writer's direct content
            // after the document is open.
            HeaderEvent.tpl = writer.DirectContent.CreateTemplate(100f, 100f);
            // Summary grid with ten equal relative widths, so each column is a tenth of the table
            // width. Every row below is laid out as colspans that add up to 10.
            var tabSummarize = new PdfPTable(10);
            tabSummarize.DefaultCell.Border = 0;
            tabSummarize.DefaultCell.BorderWidth = 0.8f;
            tabSummarize.SetWidths(new int[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
            // Cover grid whose relative widths sum to 100, so each one is a percentage of the
            // table width. Zero-based column 7 is zero wide and column 8 takes 32 percent.
            var tabCoverPage = new PdfPTable(10);
            tabCoverPage.SetWidths(new int[] { 10, 10, 10, 10, 10, 10, 6, 0, 32, 2 });
            tabCoverPage.DefaultCell.Border = 0;

            PdfPCell cell;

            // 第 1 行 1 列用【项目空行】填充
            Paragraph paraEmptyRow = new Paragraph(" ", new iTextSharp.text.Font(baseFont, 16));
            // Row 1 starts with a blank 16-point cell across columns 0-6. A cell built with new
            // PdfPCell keeps its own Border and Colspan; DefaultCell settings apply only to the
            // AddCell overloads that take a phrase, image or table.
            cell = new PdfPCell(paraEmptyRow);
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_CENTER; //0靠左   1居中  2靠右
            cell.Colspan = 7;
            tabCoverPage.AddCell(cell);


            paraEmptyRow = new Paragraph("", new iTextSharp.text.Font(baseFont, 16));
            paraEmptyRow.Add(new Chunk("", iTextSharp.text.FontFactory.GetFont("Arial", 32, Font.BOLD, new BaseColor(0,112,165))));
            paraEmptyRow.Add(new Chunk("", iTextSharp.text.FontFactory.GetFont("Arial", 32, Font.BOLD, new BaseColor(0, 112, 165))));
            paraEmptyRow.Add(new Chunk("", iTextSharp.text.FontFactory.GetFont("Arial", 32, Font.NORMAL, new BaseColor(0, 112, 165))));
            paraEmptyRow.Add(new Chunk("", iTextSharp.text.FontFactory.GetFont("Arial", 32, Font.NORMAL, new BaseColor(0, 112, 165))));

            // This two-column cell covers columns 7-8 and spans three rows, so those columns are
            // already filled in the next two cover rows and later cells flow around them.
            cell = new PdfPCell(paraEmptyRow);
            cell.Padding = 0;
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_RIGHT; //0靠左   1居中  2靠右
            cell.Colspan = 2;
            cell.Rowspan = 3;
            tabCoverPage.AddCell(cell);
            // Single-column nested table added through AddCell(PdfPTable). It takes DefaultCell's
            // colspan of 1 and lands in column 9, which completes row 1 (7 + 2 + 1 = 10 columns).
            PdfPTable tabInner = new PdfPTable(1);
            tabInner.DefaultCell.Border = 0;


            cell = new PdfPCell(new Paragraph("", iTextSharp.text.FontFactory.GetFont("Arial", 12, Font.BOLD, new BaseColor(0, 112, 165))));
            cell.Padding = 0;
            cell.Border = 0;
            cell.Colspan = 1;
            cell.Rowspan = 1;
            tabInner.AddCell(cell);

            PdfPCell cell7= new PdfPCell(new Paragraph("", iTextSharp.text.FontFactory.GetFont("Arial", 25, Font.BOLD, new BaseColor(204, 0, 0))));
            cell7.Padding = 0;
            cell7.Border = 0;
            tabInner.AddCell(cell7);
            tabCoverPage.AddCell(tabInner);

            // The status icon depends on DeviceAlarmStatusValue: 1 selects alarm.png and any other
            // value selects ok.png. The files are read from the Resource folder under the
            // application's startup directory.
            Image statusIcon = Image.GetInstance(System.Windows.Forms.Application.StartupPath + "\\Resource\\noAlarm.png");

            if (ListPar[0].DeviceAlarmStatusValue == 1)
            {
                statusIcon = Image.GetInstance(System.Windows.Forms.Application.StartupPath + "\\Resource\\alarm.png");
            }
            else
            {
                statusIcon = Image.GetInstance(System.Windows.Forms.Application.StartupPath + "\\Resource\\ok.png");
            }
            // Scaled to 30 by 30 points and added through AddCell(Image), so it takes
            // DefaultCell's colspan of 1 and opens row 2 in column 0.
            statusIcon.ScaleAbsolute(30, 30);
            tabCoverPage.AddCell(statusIcon);

            // Text block for row 2: a leading newline, the creation line in pFont, a 2-point
            // newline used as a thin spacer, then the 24-point bold report title.
            paraEmptyRow = new Paragraph("\n", new iTextSharp.text.Font(baseFont, 12));
            paraEmptyRow.Add(new Chunk(T.@_("文件创建于:") + time + "\n", pFont));
            paraEmptyRow.Add(new Chunk("\n", new iTextSharp.text.Font(baseFont, 2)));
            // ListPar.Count is read only here; every other value in the report comes from
            // ListPar[0].
            if (ListPar.Count > 1)
            {
                paraEmptyRow.Add(new Chunk(T.@_("数据报告"), new iTextSharp.text.Font(baseFont, 24, Font.BOLD)));//多
            }
            else
            {
                paraEmptyRow.Add(new Chunk(T.@_("数据报告"), new iTextSharp.text.Font(baseFont, 24, Font.BOLD)));
            }
            // Five-column cell in columns 1-5 beside the icon. The colspan-1 blank after it fills
            // column 6, and the three-row cell from row 1 holds columns 7-8.
            cell = new PdfPCell(paraEmptyRow);
            cell.Border = 0;
            cell.HorizontalAlignment = Element.ALIGN_LEFT; //0靠左   1居中  2靠右
            cell.Colspan = 5;
            cell.Rowspan = 1;
            tabCoverPage.AddCell(cell);
            // DefaultCell.Colspan is set before each blank AddCell because these calls take their
            // span from DefaultCell. The run of full-width blank rows pads the cover table ahead
            // of the summary.
            tabCoverPage.DefaultCell.Colspan = 1;
            tabCoverPage.AddCell(new Paragraph(string.Empty, pFont));

            tabCoverPage.DefaultCell.Colspan = 7;
            tabCoverPage.AddCell(new Paragraph(string.Empty));

            tabCoverPage.DefaultCell.Colspan = 1;
            tabCoverPage.AddCell(new Paragraph(string.Empty, pFont));
            tabCoverPage.DefaultCell.Colspan = 10;
            tabCoverPage.AddCell(new Paragraph(string.Empty, pFont));
            tabCoverPage.AddCell(new Paragraph(string.Empty, pFont));
            tabCoverPage.AddCell(new Paragraph(string.Empty, pFont));
            tabCoverPage.AddCell(new Paragraph(string.Empty, pFont));
            tabCoverPage.AddCell(new Paragraph(string.Empty, pFont));
            tabCoverPage.AddCell(new Paragraph(string.Empty, pFont));
            tabCoverPage.AddCell(new Paragraph(string.Empty, pFont));
            
            // Section header pattern: a full-width cell on gray 155,155,155, then Border 0 and a
            // white background for the plain cells that follow. These settings stay on
            // DefaultCell, so each later header sets gray before its AddCell and white after it.
            tabSummarize.DefaultCell.Colspan = 10;
            tabSummarize.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
            tabSummarize.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;//0靠左   1居中  2靠右
            tabSummarize.AddCell(new Paragraph(T.@_("设备信息"), dataTableTitleF));
            tabSummarize.DefaultCell.Border = 0;
            tabSummarize.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);

            //第一行4定义
            tabSummarize.DefaultCell.Colspan = 3;
            tabSummarize.AddCell(new Paragraph(T.@_("设备型号") + ": " + ListPar[0].ModelDesc, titlePlayInfo));
            tabSummarize.DefaultCell.Colspan = 1;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));

            tabSummarize.DefaultCell.Colspan = 2;
            tabSummarize.AddCell(new Paragraph(T.@_("记录间隔") + ":" + ListPar[0].IntervalDesc, titlePlayInfo));
            tabSummarize.DefaultCell.Colspan = 1;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));

            tabSummarize.DefaultCell.Colspan = 3;
            tabSummarize.AddCell(new Paragraph(T.@_("启动时间") + ": " + ListPar[0].LoggerStartTimeDSC, titlePlayInfo));

            tabSummarize.DefaultCell.Colspan = 3;
            tabSummarize.AddCell(new Paragraph(T.@_("总空间") + ": " + ListPar[0].DevicerCapacityMax.ToString(), titlePlayInfo));

            tabSummarize.DefaultCell.Colspan = 1;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));

            //第2行4列定义
            tabSummarize.DefaultCell.Colspan = 2;
            tabSummarize.AddCell(new Paragraph(T.@_("按键停止") + ": " + ListPar[0].ButtonStopAllowDesc, titlePlayInfo));
            tabSummarize.DefaultCell.Colspan = 1;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));

            tabSummarize.DefaultCell.Colspan = 3;
            tabSummarize.AddCell(new Paragraph(T.@_("温度单位") + ":" + Public.Sensor1Unit, titlePlayInfo));

            // Third grid row: storage method in columns 0-2, alarm tone in 4-5 and a blank in 7-9.
            // An entry whose Available flag is false prints "--" in the gray 7-point font instead
            // of its description.
            tabSummarize.DefaultCell.Colspan = 3;
            if (!ListPar[0].StroageModelAvailable)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("存储方式") + ": --", titlePlayInfo1));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("存储方式") + ": " + ListPar[0].StroageModelDesc, titlePlayInfo));
            }

            tabSummarize.DefaultCell.Colspan = 1;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));

            //第3行4列定义
            tabSummarize.DefaultCell.Colspan = 2;
            if (ListPar[0].AlarmToneAllowAvailable)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("报警音") + ": " + ListPar[0].AlarmToneAllowDesc, titlePlayInfo));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("报警音") + ": --", titlePlayInfo1));
            }
            tabSummarize.DefaultCell.Colspan = 1;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));

            tabSummarize.DefaultCell.Colspan = 3;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));

            // Fourth grid row: key tone in columns 0-2, shortened interval in 4-5 and a blank in
            // 7-9. A full-width blank row follows as spacing before the trip section.
            tabSummarize.DefaultCell.Colspan = 3;
            if (!ListPar[0].KeyToneAllowAvailable)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("按键提示音") + ": --", titlePlayInfo1));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("按键提示音") + ":" + ListPar[0].KeyToneAllowDesc, titlePlayInfo));
            }

            tabSummarize.DefaultCell.Colspan = 1;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));

            //第4行4列定义
            tabSummarize.DefaultCell.Colspan = 2;
            if (!ListPar[0].IntervalShortenedAvailable)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("超限间隔缩短") + ": --", titlePlayInfo1));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("超限间隔缩短") + ": " + ListPar[0].IntervalShortenedDesc, titlePlayInfo));
            }
            tabSummarize.DefaultCell.Colspan = 1;
            tabSummarize.AddCell(new Paragraph(string.Empty));

            tabSummarize.DefaultCell.Colspan = 3;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));

            tabSummarize.DefaultCell.Colspan = 10;
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));
            //row7
            tabSummarize.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
            // Colspan is still 10 here, so the trip header, the serial number line and the trip
            // description each take a full row.
            tabSummarize.AddCell(new Paragraph(T.@_("行程描述"), dataTableTitleF));
            tabSummarize.DefaultCell.Border = 0;
            tabSummarize.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);
            tabSummarize.AddCell(new Paragraph(T.@_("序列号")+ ": " + ListPar[0].SerialNum.ToString(), titlePlayInfo));
            tabSummarize.AddCell(new Paragraph(T.@_("行程描述") + ": " + ListPar[0].TravelDesc, titlePlayInfo));
            //报警
            tabSummarize.DefaultCell.Colspan = 5;
            // The alarm block uses colspan 5, so each pair of AddCell calls below forms one row.
            // The limit setting sits on the left half and its status text on the right, under the
            // two gray headers.
            tabSummarize.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
            tabSummarize.AddCell(new Paragraph(T.@_("报警设置"), dataTableTitleF));
            tabSummarize.AddCell(new Paragraph(T.@_("报警状态"), dataTableTitleF));
            tabSummarize.DefaultCell.Border = 0;
            tabSummarize.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);



            // When the upper limit equals the value Public.UnsedUpperSensor1 returns for this
            // record, only the bare label is printed and the status half stays blank. Otherwise
            // the limit is formatted with Default.OneDecimalPoint and followed by the sensor 1
            // unit.
            if (ListPar[0].UpperLimitTempValue[0] == Public.UnsedUpperSensor1(ListPar[0]))
            {
                tabSummarize.AddCell(new Paragraph(T.@_("高于1:"), titleBlack));
                tabSummarize.AddCell(new Paragraph(string.Empty, titleBlack));
            }
            else
            {
                Font paraMaxTemp;

                // The font is chosen by comparing the status text with the translated "正常" string.
                // AlarmStatusUpTempDesc[0] must match what T.@_ returns exactly for the row to
                // stay black; any other text selects the alert colour.
                if (ListPar[0].AlarmStatusUpTempDesc[0] == T.@_("正常"))
                {
                    paraMaxTemp = titleBlack;
                }
                else
                {
                    // An exceeded upper limit is shown in red (titleRed holds 255,0,0), and an
                    // exceeded lower limit in blue.
                    paraMaxTemp = titleRed;
                }

                tabSummarize.AddCell(new Paragraph(T.@_("高于1:") + "  " +
                    ListPar[0].UpperLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit, paraMaxTemp));
                tabSummarize.AddCell(new Paragraph(ListPar[0].AlarmStatusUpTempDesc[0], paraMaxTemp));

            }

            // Gray ideal-zone row between the upper and lower limit rows, with an empty status
            // half.
            tabSummarize.AddCell(new Paragraph(T.@_("理想区域") + ":", title1Gray));
            tabSummarize.AddCell(new Paragraph(string.Empty, title1Gray));

            // The lower limit follows the same rules as the upper one, checked against
            // Public.UnsedLowerSensor1. A status that is not normal turns both cells blue.
            if (ListPar[0].LowerLimitTempValue[0] == Public.UnsedLowerSensor1(ListPar[0]))
            {
                tabSummarize.AddCell(new Paragraph(T.@_("低于1:"), titleBlack));
                tabSummarize.AddCell(new Paragraph(string.Empty, titleBlack));
            }
            else
            {
                Font paraMinTemp;

                if (ListPar[0].AlarmStatusDownTempDesc[0] == T.@_("正常"))
                {
                    paraMinTemp = titleBlack;

                }
                else
                {
                    paraMinTemp = titleBlue;
                }

                tabSummarize.AddCell(new Paragraph(T.@_("低于1:") + "  " + ListPar[0].LowerLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit, paraMinTemp));
                tabSummarize.AddCell(new Paragraph(ListPar[0].AlarmStatusDownTempDesc[0], paraMinTemp));

            }

            // Sensor 2 limit rows follow the same three-row pattern with the sensor 2 unit. They
            // are added only when Sensor2AlarmAviable is true; otherwise the alarm block ends
            // after the sensor 1 lower-limit row.
            if (ListPar[0].Sensor2AlarmAviable)
            {
                if (ListPar[0].UpperLimitHumiValue[0] == Public.UnsedUpperSensor2(ListPar[0]))
                {
                    var paraMaxHumi = titleBlack;
                    tabSummarize.AddCell(new Paragraph(T.@_("高于:"), paraMaxHumi));
                    tabSummarize.AddCell(new Paragraph(string.Empty, paraMaxHumi));
                }
                else
                {
                    Font paraMaxHumi;
                    if (ListPar[0].AlarmStatusUpHumiDesc[0] == T.@_("正常"))
                    {
                        paraMaxHumi = titleBlack;
                    }
                    else
                    {
                        paraMaxHumi = titleRed;
                    }

                    tabSummarize.AddCell(new Paragraph(T.@_("高于:") + "  " + ListPar[0].UpperLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor2Unit, paraMaxHumi));
                    tabSummarize.AddCell(new Paragraph(ListPar[0].AlarmStatusUpHumiDesc[0], paraMaxHumi));

                }

                tabSummarize.AddCell(new Paragraph(T.@_("理想区域") + ":", title1Gray));
                tabSummarize.AddCell(new Paragraph(string.Empty, title1Gray));

                if (ListPar[0].LowerLimitHumiValue[0] == Public.UnsedLowerSensor2(ListPar[0]))
                {
                    var paraMinHumi = titleBlack;
                    tabSummarize.AddCell(new Paragraph(T.@_("低于:"), paraMinHumi));
                    tabSummarize.AddCell(new Paragraph(string.Empty, paraMinHumi));
                }
                else
                {
                    Font paraMinHumi;
                    if (ListPar[0].AlarmStatusDownHumiDesc[0] == T.@_("正常"))
                    {
                        paraMinHumi = titleBlack;

                    }
                    else
                    {
                        paraMinHumi = titleBlue;
                    }

                    tabSummarize.AddCell(new Paragraph(T.@_("低于:") + "  " + ListPar[0].LowerLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor2Unit, paraMinHumi));
                    tabSummarize.AddCell(new Paragraph(ListPar[0].AlarmStatusDownHumiDesc[0], paraMinHumi));

                }


            }

            //============统计信息
            tabSummarize.DefaultCell.Colspan = 10;
            // Colspan returns to 10 because the alarm block left it at 5. A blank full-width row
            // comes first, then the gray statistics header.
            tabSummarize.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);
            tabSummarize.AddCell(new Paragraph(string.Empty, titlePlayInfo));
            tabSummarize.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
            tabSummarize.AddCell(new Paragraph(T.@_("统计信息"), dataTableTitleF));
            tabSummarize.DefaultCell.Border = 0;
            tabSummarize.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);

            // Statistics rows use colspans 3, 3 and 4, giving three entries per row with no
            // gutters. Row one is record count with first and last record time; row two is
            // maximum, minimum and average for sensor 1; row three is first alarm, MKT and elapsed
            // time.
            tabSummarize.DefaultCell.Colspan = 3;
            tabSummarize.AddCell(new Paragraph(T.@_("已记录次数") + ": " + ListPar[0].RecordsNumberActual.ToString(), titlePlayInfo));

            tabSummarize.DefaultCell.Colspan = 3;
            tabSummarize.AddCell(new Paragraph(T.@_("首条记录时间") + ": " + ListPar[0].FirstRecordTimeDSC, titlePlayInfo));

            tabSummarize.DefaultCell.Colspan = 4;
            tabSummarize.AddCell(new Paragraph(T.@_("末条记录时间") + ": " + ListPar[0].LastRecordTIimeDSC, titlePlayInfo));
            //=============row10

            tabSummarize.DefaultCell.Colspan = 3;

            // ErrorValueSoftware marks a missing statistic and prints "--".
            if (ListPar[0].MaxTemValue == Default.ErrorValueSoftware)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最大值") +"("+ Public.Sensor1Name +"): --", titlePlayInfo));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最大值") + "(" + Public.Sensor1Name + "): " + ListPar[0].MaxTemDSC + Public.Sensor1Unit, titlePlayInfo));
            }
            
            tabSummarize.DefaultCell.Colspan = 3;
            if (ListPar[0].MinTemValue == Default.ErrorValueSoftware)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最小值") + "(" + Public.Sensor1Name + "): --", titlePlayInfo));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最小值") + "(" + Public.Sensor1Name + "): " + ListPar[0].MinTemDSC + Public.Sensor1Unit, titlePlayInfo));
            }

            tabSummarize.DefaultCell.Colspan = 4;
            if (ListPar[0].AverageTemValue == Default.ErrorValueSoftware)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("平均值") + "(" + Public.Sensor1Name + "): --", titlePlayInfo));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("平均值") + "(" + Public.Sensor1Name + "): " + ListPar[0].AverageTemDSC + Public.Sensor1Unit, titlePlayInfo));
            }

            tabSummarize.DefaultCell.Colspan = 3;
            tabSummarize.AddCell(new Paragraph(T.@_("首次报警") + "(" + Public.Sensor1Name + "): " + ListPar[0].FirstTiggeredTempDSC, titlePlayInfo));
            tabSummarize.AddCell(new Paragraph(T.@_("平均动力学温度(MKT)") + ": " + ListPar[0].MKTDSC + Public.Sensor1Unit, titlePlayInfo));
            tabSummarize.DefaultCell.Colspan = 4;
            tabSummarize.AddCell(new Paragraph(T.@_("持续时间") + ": " + ListPar[0].ElapsedTimeDesc, titlePlayInfo));
            tabSummarize.DefaultCell.Colspan = 3;
            // Sensor 2 statistics have three outcomes. Gray "--" appears when Sensor2AlarmAviable
            // is false, normal "--" when the value equals Default.ErrorValueSoftware, and
            // otherwise the formatted text with the sensor 2 unit. These rows are added whether or
            // not sensor 2 exists.
            if (!ListPar[0].Sensor2AlarmAviable)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最大值") + "(" + Public.Sensor2Name + "): --", titlePlayInfo1));
            }
            else if(ListPar[0].MaxHumiValue == Default.ErrorValueSoftware)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最大值") + "(" + Public.Sensor2Name + "): --", titlePlayInfo));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最大值") + "(" + Public.Sensor2Name + "): " + ListPar[0].MaxHumiDSC + Public.Sensor2Unit, titlePlayInfo));
            }
            tabSummarize.DefaultCell.Colspan = 3;
            if (!ListPar[0].Sensor2AlarmAviable)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最小值") + "(" + Public.Sensor2Name + "): --", titlePlayInfo1));
            }
            else if (ListPar[0].MinHumiValue == Default.ErrorValueSoftware)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最小值") + "(" + Public.Sensor2Name + "): --", titlePlayInfo));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("最小值") + "(" + Public.Sensor2Name + "): " + ListPar[0].MinHumiDSC + Public.Sensor2Unit, titlePlayInfo));
            }
            tabSummarize.DefaultCell.Colspan = 4;
            if (!ListPar[0].Sensor2AlarmAviable)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("平均值") + "(" + Public.Sensor2Name + "): --", titlePlayInfo1));
            }
            else if (ListPar[0].AverageHumiValue == Default.ErrorValueSoftware)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("平均值") + "(" + Public.Sensor2Name + "): --", titlePlayInfo));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("平均值") + "(" + Public.Sensor2Name + "): " + ListPar[0].AverageHumiDSC + Public.Sensor2Unit, titlePlayInfo));
            }
            

            // The sensor 2 first-alarm line takes a full row at colspan 10 and closes the
            // statistics section.
            tabSummarize.DefaultCell.Colspan = 10;
            if (ListPar[0].Sensor2AlarmAviable)
            {
                tabSummarize.AddCell(new Paragraph(T.@_("首次报警") + "(" + Public.Sensor2Name + "): " + ListPar[0].FirstTiggeredHumiDSC, titlePlayInfo));
            }
            else
            {
                tabSummarize.AddCell(new Paragraph(T.@_("首次报警") + "(" + Public.Sensor2Name + "): --", titlePlayInfo1));
            }

            

            // Red 5-point font for the data table, built by FontFactory from typefaceFamily rather
            // than from baseFont.
            iTextSharp.text.Font titleRed5 = FontFactory.GetFont(typefaceFamily, 5f, Font.NORMAL, new BaseColor(255, 0, 0));
            // All three tables are built from the first record before anything is added to the
            // document. The signature and recent-log tables are built even when the FDA option
            // later leaves them out.
            PdfPTable dataTable = DataTablePDF(titleBlack, title1Gray, titleRed, titleBlue, titleGreen, titleRed5, ListPar[0]);
            PdfPTable tabsignTablePdf = signTablePdf(baseFont, ListPar[0]);
            PdfPTable tabrecentLogsTablePDF = recentLogsTablePDF(baseFont, ListPar[0]);

            // The picture is stretched to exactly 465 by 300 points, ignoring its own aspect
            // ratio.
            logo.ScaleAbsolute(465, 300);
            // The cover and summary tables flow from the top of the first page, ahead of the
            // picture.
            document.Add(tabCoverPage);
            document.Add(tabSummarize);
            // The picture is pinned 65 points from the left and 80 from the bottom, so it is drawn
            // at those coordinates instead of following the tables. On A4 (595 by 842 points) its
            // right edge sits at 65 + 465 = 530.
            logo.SetAbsolutePosition(65, 80);
            document.Add(logo);
            // NewPage starts the data table on a page of its own.
            document.NewPage();
            document.Add(dataTable);

            // With Public.EnableFDAModule on, the signature table gets its own page. The
            // recent-log table follows on another page unless EltType is true.
            if (Public.EnableFDAModule)
            {
                document.NewPage();
                document.Add(tabsignTablePdf);
                document.NewPage();
                if (!ListPar[0].EltType)
                {
                    document.Add(tabrecentLogsTablePDF);
                }
            }
            
            // Close finishes the PDF, and through the writer it also closes the FileStream opened
            // above.
            document.Close();

            return true;
        }
    }
}
