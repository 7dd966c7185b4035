/*
 * Builds a multi-page PDF report for one USB logger record. The first element of ListPar is read
 * as USBParameters, and its device, trip, configuration, mark, alarm and statistics values are
 * written into a ten-column body table under a header table that carries a status icon. A
 * HeaderEvent attached to the writer gets the serial and trip number, record time and a URL for
 * the page header. Page one holds both tables plus the picture at picPath, and page two holds the
 * table from DataTablePDF. The signature and recent-log tables follow on their own pages only when
 * Public.EnableFDAModule is set. Returns true when the document closes normally and false when any
 * step inside the try throws.
 */
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using RC;
using LanroVel.Consts;
using LanroVel.Models;
using System.Collections.Generic;

namespace LanroVel.Utils
{
    partial class ExportReport
    {
        /// <summary>
        /// ListPar must hold at least one element: indexing an empty list throws before the try, so
        /// the caller gets an exception instead of false. fontSize sizes the fonts built with it
        /// (plain values, ideal zone, limit breaches), while the other fonts use fixed sizes from 5
        /// to 26 points.
        /// </summary>
        public bool ExportPdfSingleUsb(List<Parameters> ListPar, string pdfFile, string fontPath, float fontSize, string time, string picPath)
        {
            string strTemp = string.Empty;
            // The as-cast yields null when the first element is not a USBParameters; the first use
            // of par inside the try then throws, and the method returns false.
            USBParameters par = ListPar[0] as USBParameters;
            string checkResult = string.Empty;
            // Declared outside the try so the outer catch can close the file stream if it was
            // opened before the failure.
            FileStream pdfStream = null;

            try
            {

                BaseFont baseFont;
                // A4 page with left and right margins of 5 points and top and bottom margins of 30
                // points; iTextSharp measures everything on the page in points.
                Document document = new Document(PageSize.A4, 5, 5, 30, 30);
                // fname feeds the FontFactory lookups for font803, font804, font805 and font106,
                // so it follows whichever font was actually created below.
                var fname = "Arial";

                try
                {
                    // The Chinese UI uses the font file at fontPath, so CJK glyphs can be shown.
                    // Other languages use it too, as the caller picks it for the language. If it
                    // cannot be created, the catch falls back to Helvetica with CP1252, which
                    // covers Western text only.
                    if (T.CurrLang == "zh")
                    {
                        // IDENTITY_H selects the Unicode glyph encoding, so any character the font
                        // file covers can be written; a missing or unreadable file throws into the
                        // catch below.
                        baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(fontPath, iTextSharp.text.pdf.BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.NOT_EMBEDDED);
                        fname = fontPath;
                    }
                    else
                    {
                        baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(fontPath, iTextSharp.text.pdf.BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.NOT_EMBEDDED);
                        fname = fontPath;
                    }

                }
                catch (System.Exception )
                {
                    // CP1252 is a single-byte Western code page, so characters outside it cannot
                    // be drawn with this fallback font.
                    baseFont = iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica",iTextSharp.text.pdf.BaseFont.CP1252, iTextSharp.text.pdf.BaseFont.NOT_EMBEDDED);
                    // fname is reset so the FontFactory fonts use the named Arial lookup instead
                    // of the path that just failed.
                    fname = "Arial";
                }


                // The fonts built through FontFactory are looked up by the name in fname, while
                // the others wrap baseFont directly; font804, green at 6 pt, is used for the mark
                // cells below.
                Font font803 = FontFactory.GetFont(fname, fontSize, Font.NORMAL, new BaseColor(50, 205, 50));
                Font font804 = FontFactory.GetFont(fname, 6, Font.NORMAL, new BaseColor(50, 205, 50));
                Font font805 = FontFactory.GetFont(fname, 6, Font.NORMAL, new BaseColor(155, 155, 155));

                // font610 (gray, fontSize) draws the ideal-zone rows of the alarm table; font611
                // (gray, 7 pt) greys out the illumination and shortened-interval rows when the
                // device lacks them.
                Font font610 = new Font(baseFont, fontSize, Font.NORMAL, new BaseColor(155, 155, 155));
                Font font611 = new Font(baseFont, 7, Font.NORMAL, new BaseColor(155, 155, 155));

                Font font106 = FontFactory.GetFont(fname, 5, Font.NORMAL, new BaseColor(255, 0, 0));
                // font107 (red) colours an upper-limit row whose status text differs from the T._
                // text for 正常, and font104 (blue) does the same for a lower-limit row; font100 is
                // the plain font for rows in that normal state.
                Font font107 = new Font(baseFont, fontSize, Font.NORMAL, new BaseColor(255, 0, 0));
                Font font104 = new Font(baseFont, fontSize, Font.NORMAL, new BaseColor(0, 0, 255));

                Font font100 = new Font(baseFont, fontSize);
                // font101, 7 pt black, is the body font of the information rows, and font314 at 10
                // pt is used for the gray section headings.
                Font font101 = new Font(baseFont, 7);

                Font font312 = new Font(baseFont, 10);
                Font font313 = new Font(baseFont, 20, Font.BOLDITALIC);
                Font font314 = new Font(baseFont, 10);
                // font315 and font316, blue at 26 and 10 pt, form the report title and the
                // creation-time line in the header table.
                Font font315 = new Font(baseFont, 26, Font.NORMAL, new BaseColor(0, 0, 255));
                Font font316 = new Font(baseFont, 10, Font.NORMAL, new BaseColor(0, 0, 255));

                //增加图片
                Image img_logo = Image.GetInstance(picPath);


                //创建PDF编辑器实例
                pdfStream = new FileStream(pdfFile, FileMode.Create);
                // FileMode.Create truncates any existing file at pdfFile. The fonts and the logo
                // are loaded before the stream is opened, so a failure there returns false without
                // creating or touching the file.
                PdfWriter writer = PdfWriter.GetInstance(document, pdfStream);

                //打开文件
                document.Open();

                //设置抬头信息
                string UrlValue = Public.url;
                // Selects the URL shown in the page header. JalnoDor products get their own site.
                // A Tlog product whose PdfLanguageValue is 0 gets an empty URL. Everything else
                // uses Public.url.
                if(par.isJalnoDorProduct())
                {
                    UrlValue = Public.JalnoDorWebsiteURL;
                }
                else if(par.IsTlogProduct()&&par.PdfLanguageValue ==  0)
                {
                    UrlValue = string.Empty;
                }
                // The header key is SerialNum and TravelNum joined with an underscore, so serial
                // 123 with trip 4 gives 123_4; RecordDT and the URL chosen above are passed
                // alongside it.
                writer.PageEvent = new HeaderEvent(baseFont, par.SerialNum + "_" + par.TravelNum, par.RecordDT, UrlValue);
                // The template is stored in a static field of HeaderEvent, not on the event
                // instance, so each export replaces the one left by the previous export; it is
                // made from this writer's direct content and therefore has to come after
                // GetInstance.
                HeaderEvent.tpl = writer.DirectContent.CreateTemplate(100, 100);

                // Main body table with ten equal columns: each row must add cells whose colspans
                // sum to 10, for example label 2 + value 3 + label 2 + value 3. DefaultCell
                // settings apply to every later AddCell of a paragraph, so each Colspan and
                // BackgroundColor change below holds until the next one.
                PdfPTable table = new PdfPTable(10);
                table.DefaultCell.Border = 0;
                table.DefaultCell.BorderWidth = 0.8f;
                table.SetWidths(new int[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });

                // Header table: an eight-column title area on the left, with the status icon
                // spanning the right two columns.
                PdfPTable table0 = new PdfPTable(10);
                table0.SetWidths(new int[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 });
                table0.DefaultCell.Border = 0;


                PdfPTable table1 = new PdfPTable(6);
                table1.SetWidths(new int[] { (16), (16), (16), (16), (16), (20) });
                PdfPCell pdfCell = new PdfPCell(new Paragraph(string.Empty, new Font(baseFont, 16)));
                pdfCell.Border = 0;
                pdfCell.BorderWidth = 1;
                pdfCell.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfCell.Colspan = 8;
                pdfCell.Rowspan = 1;
                table0.AddCell(pdfCell);

                // Each branch below assigns img_alarm again. Every icon is read from the Resource
                // folder under the application start path, and a missing file throws into the
                // outer catch.
                Image img_alarm = Image.GetInstance(System.Windows.Forms.Application.StartupPath + @"\Resource\alarm.png");
                // The status icon is chosen by the alarm modes and the device alarm flag: only
                // with both the temperature and the humidity alarm mode 0 does it show the
                // no-alarm icon.
                if(par.AlarmModeHumiValue==0 && par.AlarmModeTempValue==0)
                {
                    img_alarm = Image.GetInstance(System.Windows.Forms.Application.StartupPath + @"\Resource\noAlarm.png");
                }else
                {
                    // Only DeviceAlarmStatusValue 1 gives the alarm icon here; any other value,
                    // such as 0 or 2, gives the ok icon.
                    if (par.DeviceAlarmStatusValue == 1) //alarm event happend
                    {
                        img_alarm = Image.GetInstance(System.Windows.Forms.Application.StartupPath + @"\Resource\alarm.png");
                    }
                    else
                    {
                        img_alarm = Image.GetInstance(System.Windows.Forms.Application.StartupPath + @"\Resource\ok.png");
                    }
                }
                // The icon is drawn at 40 by 40 points whatever the pixel size of the PNG.
                img_alarm.ScaleAbsolute(40, 40);
                PdfPCell pdfCell1 = new PdfPCell(img_alarm);
                pdfCell1.Border = 0;
                pdfCell1.BorderWidth = 1;
                pdfCell1.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdfCell1.Colspan = 2;
                // Rowspan 3 keeps columns nine and ten occupied for the next two rows, which is
                // why pdfCell2 and pdfCell3 span only eight columns.
                pdfCell1.Rowspan = 3;
                table0.AddCell(pdfCell1);


                //4
                PdfPCell pdfCell2 = new PdfPCell(new Paragraph(string.Empty, new Font(baseFont, 16)));
                pdfCell2.Border = 0;
                pdfCell2.BorderWidth = 1;
                pdfCell2.HorizontalAlignment = Element.ALIGN_LEFT;
                pdfCell2.Colspan = 8;
                pdfCell2.Rowspan = 1;
                table0.AddCell(pdfCell2);

                Phrase phrase = new Paragraph(string.Empty);
                // Title and creation time share one cell; the time is the moment of export
                // formatted with Default.DateTimeFormat, not the record time.
                phrase.Add(new Chunk(T._("数据报告"), font315));
                //添加文件描述内容
                phrase.Add(new Chunk(T._("文件创建于:") + System.DateTime.Now.ToString(Default.DateTimeFormat), font316));//时分秒
                PdfPCell pdfCell3 = new PdfPCell(phrase);
                //为段落设置边框
                pdfCell3.Border = PdfPCell.BOTTOM_BORDER;
                pdfCell3.BorderWidth = 1;
                pdfCell3.HorizontalAlignment = Element.ALIGN_LEFT;
                pdfCell3.Colspan = 8;
                pdfCell3.Rowspan = 1;
                table0.AddCell(pdfCell3);


                //4
                table0.DefaultCell.Colspan =10;
                // Seven empty full-width rows under the title add vertical space between the
                // header and the body table.
                table0.AddCell(new Paragraph(string.Empty, font314));
                table0.AddCell(new Paragraph(string.Empty, font314));
                table0.AddCell(new Paragraph(string.Empty, font314));
                table0.AddCell(new Paragraph(string.Empty, font314));
                table0.AddCell(new Paragraph(string.Empty, font314));
                table0.AddCell(new Paragraph(string.Empty, font314));
                table0.AddCell(new Paragraph(string.Empty, font314));


                //7
                table.DefaultCell.Colspan = 10;
                table.DefaultCell.Border = 0;
                table.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // A gray background marks a section heading row; each block below resets to white
                // for its data rows.
                table.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
                table.AddCell(new Paragraph(T._("设备信息"), font314));

                //8
                table.DefaultCell.Border = 0;
                table.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("设备型号") + ":", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.ModelDesc, font101));
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("传感器类型") + ":", font101));
                table.DefaultCell.Colspan = 3;


                // For GSP08A, the sensor cell depends on whether SensorTypeTempDesc equals the T._
                // text for 内置: if so, only Sensor1Name is shown, otherwise both names. Other
                // models go by Sensor2AlarmAviable. Either way the type description follows in
                // parentheses, as in Sensor1Name & Sensor2Name(desc).
                if (par.ModelValue == ModelType.GSP08A)
                {
                    if (par.SensorTypeTempDesc == T._("内置"))
                    {
                        table.AddCell(new Paragraph(Public.Sensor1Name + "(" + par.SensorTypeTempDesc + ")", font101));
                    }
                    else
                    {
                        table.AddCell(new Paragraph(Public.Sensor1Name + " & " + Public.Sensor2Name + "(" + par.SensorTypeTempDesc + ")", font101));
                    }
                }
                else
                {
                    if (!par.Sensor2AlarmAviable)
                    {
                        table.AddCell(new Paragraph(Public.Sensor1Name + "(" + par.SensorTypeTempDesc + ")", font101));
                    }
                    else
                    {
                        table.AddCell(new Paragraph(Public.Sensor1Name + " & " + Public.Sensor2Name + "(" + par.SensorTypeTempDesc + ")", font101));
                    }

                }
                
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("序列号") + ":", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.SerialNum, font101));

                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("固件版本号") + ":", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.FirmwareVersionDesc, font101));

                //10
                table.DefaultCell.Colspan = 10;
                // Full-width empty row used as a spacer before the next heading; the same pattern
                // closes each section below.
                table.AddCell(new Paragraph(string.Empty, font101));

                //11
                table.DefaultCell.Border = 0;
                table.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
                table.AddCell(new Paragraph(T._("行程描述"), font314));

                //12
                #region 数据报告加入行程描述
                table.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);
                // Trip number, trip description and a blank spacer each take a full row, since
                // Colspan is still 10 from the spacer above.
                table.AddCell(new Paragraph(T._("行程编码") + ": " + par.TravelNum, font101));
                table.AddCell(new Paragraph(T._("行程描述") + ": " + par.TravelDesc, font101));
                table.AddCell(new Paragraph(string.Empty, font101));
                #endregion

                //15
                table.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
                table.AddCell(new Paragraph(T._("配置信息"), font314));

                //16
                table.DefaultCell.Border = 0;
                table.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("启动模式") + ":", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.StartModelDesc, font101));
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("记录间隔") + ":", font101));
                table.DefaultCell.Colspan = 3;
                // IntervalValue goes through Public.TimeToString with true as its second argument
                // to get the display text.
                table.AddCell(new Paragraph(Public.TimeToString(par.IntervalValue, true), font101));

                //17
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("启动延时") + ":", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.DelayTimeDSC, font101));
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("多重启动") + ":", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.RepeatedlyStartDesc, font101));

                //18
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("时区") + ":", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.TimeZoneDesc, font101));
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("停止模式") + ":", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.StopModeSetDesc, font101));

                table.DefaultCell.Colspan = 10;
                table.AddCell(new Paragraph(string.Empty, font101));
                // font_temp carries the font choice from row to row; here it starts as the normal
                // 7 pt font and turns gray when illumination is not available.
                Font font_temp = font101;
                if (!par.IlluminationAviable)
                {
                    font_temp = font611;
                }
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("光照") + ":", font_temp));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.IlluminationDesc, font_temp));

                // Both branches assign font_temp, so a gray choice from the illumination row never
                // carries into this row.
                if (!par.IntervalShortenedAvailable)
                {
                    font_temp = font611;
                }
                else
                {
                    font_temp = font101;
                }
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("超限间隔缩短") + ":", font_temp));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.IntervalShortenedDesc, font_temp));

                table.DefaultCell.Colspan = 10;
                table.AddCell(new Paragraph(string.Empty, font101));

                //24
                table.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
                table.AddCell(new Paragraph(T._("标记时间"), font314));

                //25
                table.DefaultCell.Border = 0;
                table.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);
                // Marks are laid out at colspan 2, five per row. The padding loop fills up to ten
                // cells, which is two full rows. With more than ten marks, it fills the last row.
                // With no marks, "N/A" plus nine blanks keeps the same two-row height.
                table.DefaultCell.Colspan = 2;

                //按照最大标记数尽量往上面放
                if (par.MarkRecord.Count > 0)
                {
                    for (int i = 0; i < par.MarkRecord.Count; i++)
                    {
                        // GetMarkRecord turns each entry of par.MarkRecord into its display text,
                        // and each mark takes one two-column cell.
                        string nowMark = GetMarkRecord(par, par.MarkRecord[i]);
                        table.AddCell(new Paragraph(nowMark, font804));
                    }

                    // Worked cases: with 3 marks, i runs 3 to 9 (7 blanks, two rows of five); with
                    // 10 marks, no padding is added; with 12 marks, i runs 12 to 14 (3 blanks),
                    // closing the third row at 15.
                    for (int i = par.MarkRecord.Count; i < 10 || i % 5 != 0; i++)
                    {
                        table.AddCell(new Paragraph(string.Empty, font101));
                    }

                }
                else
                {
                    // With no marks, one N/A cell plus nine blanks gives the same ten cells, and
                    // so the same two rows, as the padded case.
                    table.AddCell(new Paragraph(T._("N/A"), font101));
                    for (int i = 1; i < 10; i++)
                    {
                        table.AddCell(new Paragraph(string.Empty, font101));
                    }
                }

                // 26
                table.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
                // Colspan is still 2 from the mark rows, so these five headings fill the ten
                // columns; every alarm row below also totals ten.
                table.AddCell(new Paragraph(T._("报警阈值"), font314));
                table.AddCell(new Paragraph(T._("报警延迟"), font314));
                table.AddCell(new Paragraph(T._("超限时长"), font314));
                table.AddCell(new Paragraph(T._("超限次数"), font314));
                table.AddCell(new Paragraph(T._("报警状态"), font314));

                //27
                table.DefaultCell.Border = 0;
                table.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);

                #region Tem-mode==aband
                // AlarmModeTempValue 2 lists up to three upper and two lower temperature limits,
                // plus optional humidity limits, from the highest threshold down. Mode 1 lists a
                // single upper and lower limit, and any other value prints the no-alarm row.
                if (par.AlarmModeTempValue == 2)
                {
                    // A limit equal to the value from Public.UnsedUpperSensor1 counts as not set:
                    // only its label is shown, and four empty cells keep the row at ten columns.
                    if (par.UpperLimitTempValue[2] == Public.UnsedUpperSensor1(par))
                    {
                        font_temp = font100;
                        table.AddCell(new Paragraph(T._("高于3:"), font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                    }
                    else
                    {
                        // Red font107 is chosen whenever the status text differs from the T._ text
                        // for 正常, so that limit's row stands out from the rest.
                        if (par.AlarmStatusUpTempDesc[2] == T._("正常"))
                        {
                            font_temp = font100;
                        }
                        else
                        {
                            font_temp = font107;
                        }
                        table.AddCell(new Paragraph(T._("高于3:") + "  " + par.UpperLimitTempValue[2].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit, font_temp));
                        // Delay and alarm type split one two-column slot into two one-column
                        // cells, giving 2 + 1 + 1 + 2 + 2 + 2 = 10. Colspan goes back to 2 for the
                        // last three cells and for the rows that follow.
                        table.DefaultCell.Colspan = 1;
                        table.AddCell(new Paragraph(par.AlarmDelayUpperTempDesc[2], font_temp));
                        // The alarm type text goes through alarmDescFormate and is wrapped in
                        // parentheses.
                        table.AddCell(new Paragraph("("+alarmDescFormate(par.AlarmTypeUpperTempDesc[2]) +")", font_temp));
                        table.DefaultCell.Colspan = 2;
                        table.AddCell(new Paragraph(par.TotalTimeUpTempDesc[2], font_temp));
                        table.AddCell(new Paragraph(par.AlarmEventUpTemp[2].ToString(), font_temp));
                        table.AddCell(new Paragraph(par.AlarmStatusUpTempDesc[2], font_temp));



                    }

                    if (par.UpperLimitTempValue[1] == Public.UnsedUpperSensor1(par))
                    {
                        font_temp = font100;
                        table.AddCell(new Paragraph(T._("高于2:"), font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));

                    }
                    else
                    {
                        if (par.AlarmStatusUpTempDesc[1] == T._("正常"))
                        {
                            font_temp = font100;
                        }
                        else
                        {
                            font_temp = font107;
                        }
                        table.AddCell(new Paragraph(T._("高于2:") + "  " + par.UpperLimitTempValue[1].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit, font_temp));
                        table.DefaultCell.Colspan = 1;
                        table.AddCell(new Paragraph(par.AlarmDelayUpperTempDesc[1], font_temp));
                        table.AddCell(new Paragraph("(" + alarmDescFormate(par.AlarmTypeUpperTempDesc[1]) + ")", font_temp));
                        table.DefaultCell.Colspan = 2;
                        table.AddCell(new Paragraph(par.TotalTimeUpTempDesc[1], font_temp));
                        table.AddCell(new Paragraph(par.AlarmEventUpTemp[1].ToString(), font_temp));
                        table.AddCell(new Paragraph(par.AlarmStatusUpTempDesc[1], font_temp));

                    }
                    // Upper limit 1 has no not-set check in this mode, so it is always printed
                    // with its value.
                    if (par.AlarmStatusUpTempDesc[0] == T._("正常"))
                    {
                        font_temp = font100;
                    }
                    else
                    {
                        font_temp = font107;
                    }
                    table.AddCell(new Paragraph(T._("高于1:") + "  " + par.UpperLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit, font_temp));
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(new Paragraph(par.AlarmDelayUpperTempDesc[0], font_temp));
                    table.AddCell(new Paragraph("(" + alarmDescFormate(par.AlarmTypeUpperTempDesc[0]) + ")", font_temp));
                    table.DefaultCell.Colspan = 2;
                    table.AddCell(new Paragraph(par.TotalTimeUpTempDesc[0], font_temp));
                    table.AddCell(new Paragraph(par.AlarmEventUpTemp[0].ToString(), font_temp));
                    table.AddCell(new Paragraph(par.AlarmStatusUpTempDesc[0], font_temp));


                    //28
                    table.AddCell(new Paragraph(T._("理想区域") + ":", font610));
                    table.AddCell(new Paragraph(T._("不限"), font610));
                    table.AddCell(new Paragraph(par.ReasonableTimeTempDSC, font610));
                    table.AddCell(new Paragraph(string.Empty, font610));
                    table.AddCell(new Paragraph(string.Empty, font610));

                    //29
                    if (par.AlarmStatusDownTempDesc[0] == T._("正常"))
                    {
                        font_temp = font100;
                    }
                    else
                    {
                        font_temp = font104;
                    }
                    // Lower limit 1, like upper limit 1, is always printed; blue font104 takes the
                    // place of red for a status that is not normal.
                    table.AddCell(new Paragraph(T._("低于1:") + "  " + par.LowerLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit, font_temp));
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(new Paragraph(par.AlarmDelayLowerTempDesc[0], font_temp));
                    table.AddCell(new Paragraph("(" + alarmDescFormate(par.AlarmTypeLowerTempDesc[0]) + ")", font_temp));
                    table.DefaultCell.Colspan = 2;
                    table.AddCell(new Paragraph(par.TotalTimeDownTempDesc[0], font_temp));
                    table.AddCell(new Paragraph(par.AlarmEventDownTemp[0].ToString(), font_temp));
                    table.AddCell(new Paragraph(par.AlarmStatusDownTempDesc[0], font_temp));

                    // Lower limit 2 uses the Public.UnsedLowerSensor1 value as its not-set marker;
                    // this mode prints no third lower limit.
                    if (par.LowerLimitTempValue[1] == Public.UnsedLowerSensor1(par))
                    {
                        font_temp = font100;
                        table.AddCell(new Paragraph(T._("低于2:"), font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));
                        table.AddCell(new Paragraph(string.Empty, font_temp));

                    }
                    else
                    {
                        if (par.AlarmStatusDownTempDesc[1] == T._("正常"))
                        {
                            font_temp = font100;
                        }
                        else
                        {
                            font_temp = font104;
                        }
                        table.AddCell(new Paragraph(T._("低于2:") + "  " + par.LowerLimitTempValue[1].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit, font_temp));
                        table.DefaultCell.Colspan = 1;
                        table.AddCell(new Paragraph(par.AlarmDelayLowerTempDesc[1], font_temp));
                        table.AddCell(new Paragraph("(" + alarmDescFormate(par.AlarmTypeLowerTempDesc[1]) + ")", font_temp));
                        table.DefaultCell.Colspan = 2;
                        table.AddCell(new Paragraph(par.TotalTimeDownTempDesc[1], font_temp));
                        table.AddCell(new Paragraph(par.AlarmEventDownTemp[1].ToString(), font_temp));
                        table.AddCell(new Paragraph(par.AlarmStatusDownTempDesc[1], font_temp));


                    }

                    //30
                    if (par.Sensor2AlarmAviable && (!((par.ModelValue == ModelType.GSP08A) && (par.SensorTypeTempDesc == T._("内置")))))
                    {
                        // Humidity has one upper and one lower limit, tested against the Sensor2
                        // not-set values and shown with Public.Sensor2Unit.
                        if (par.UpperLimitHumiValue[0] == Public.UnsedUpperSensor2(par))
                        {
                            font_temp = font100;
                            table.AddCell(new Paragraph(T._("高于:"), font_temp));
                            table.AddCell(new Paragraph(string.Empty, font_temp));
                            table.AddCell(new Paragraph(string.Empty, font_temp));
                            table.AddCell(new Paragraph(string.Empty, font_temp));
                            table.AddCell(new Paragraph(string.Empty, font_temp));

                        }
                        else
                        {
                            if (par.AlarmStatusUpHumiDesc[0] == T._("正常"))
                            {
                                font_temp = font100;
                            }
                            else
                            {
                                font_temp = font107;
                            }
                            table.AddCell(new Paragraph(T._("高于:") + "  " + par.UpperLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor2Unit, font_temp));
                            table.DefaultCell.Colspan = 1;
                            table.AddCell(new Paragraph(par.AlarmDelayUpperHumiDesc[0], font_temp));
                            table.AddCell(new Paragraph("(" + alarmDescFormate(par.AlarmTypeUpperHumiDesc[0]) + ")", font_temp));
                            table.DefaultCell.Colspan = 2;
                            table.AddCell(new Paragraph(par.TotalTimeUpHumiDesc[0], font_temp));
                            table.AddCell(new Paragraph(par.AlarmEventUpHumi[0].ToString(), font_temp));
                            table.AddCell(new Paragraph(par.AlarmStatusUpHumiDesc[0], font_temp));
                        }


                        //32
                        table.AddCell(new Paragraph(T._("理想区域") + ":", font610));
                        table.AddCell(new Paragraph(T._("不限"), font610));
                        table.AddCell(new Paragraph(par.ReasonableTimeHumiDSC, font610));
                        table.AddCell(new Paragraph(string.Empty, font610));
                        table.AddCell(new Paragraph(string.Empty, font610));

                        //29
                        if (par.LowerLimitHumiValue[0] == Public.UnsedLowerSensor2(par))
                        {
                            font_temp = font100;
                            table.AddCell(new Paragraph(T._("低于:"), font_temp));
                            table.AddCell(new Paragraph(string.Empty, font_temp));
                            table.AddCell(new Paragraph(string.Empty, font_temp));
                            table.AddCell(new Paragraph(string.Empty, font_temp));
                            table.AddCell(new Paragraph(string.Empty, font_temp));

                        }
                        else
                        {
                            if (par.AlarmStatusDownHumiDesc[0] == T._("正常"))
                            {
                                font_temp = font100;
                            }
                            else
                            {
                                font_temp = font104;
                            }
                            table.AddCell(new Paragraph(T._("低于:") + "  " + par.LowerLimitHumiValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor2Unit, font_temp));
                            table.DefaultCell.Colspan = 1;
                            table.AddCell(new Paragraph(par.AlarmDelayLowerHumiDesc[0], font_temp));
                            table.AddCell(new Paragraph("(" + alarmDescFormate(par.AlarmTypeLowerHumiDesc[0]) + ")", font_temp));
                            table.DefaultCell.Colspan = 2;
                            table.AddCell(new Paragraph(par.TotalTimeDownHumiDesc[0], font_temp));
                            table.AddCell(new Paragraph(par.AlarmEventDwonHumi[0].ToString(), font_temp));
                            table.AddCell(new Paragraph(par.AlarmStatusDownHumiDesc[0], font_temp));
                        }

                    }
                }
                else if (par.AlarmModeTempValue == 1)
                {
                    // Mode 1 rows have five two-column cells with no separate alarm type cell, so
                    // Colspan stays 2 throughout this branch.
                    if (par.UpperLimitTempValue[0] == Public.UnsedUpperSensor1(par))
                    {
                        // Not-set rows here use font100 directly and leave font_temp unchanged.
                        table.AddCell(new Paragraph(T._("高于1:"), font100));
                        table.AddCell(new Paragraph(string.Empty, font100));
                        table.AddCell(new Paragraph(string.Empty, font100));
                        table.AddCell(new Paragraph(string.Empty, font100));
                        table.AddCell(new Paragraph(string.Empty, font100));

                    }
                    else
                    {
                        if (par.AlarmStatusUpTempDesc[0] == T._("正常"))
                        {
                            font_temp = font100;
                        }
                        else
                        {
                            font_temp = font107;
                        }
                        table.AddCell(new Paragraph(T._("高于1:") + "  " + par.UpperLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit, font_temp));
                        table.AddCell(new Paragraph(par.AlarmDelayUpperTempDesc[0], font_temp));
                        table.AddCell(new Paragraph(par.TotalTimeUpTempDesc[0], font_temp));
                        table.AddCell(new Paragraph(par.AlarmEventUpTemp[0].ToString(), font_temp));
                        table.AddCell(new Paragraph(par.AlarmStatusUpTempDesc[0], font_temp));

                    }

                    // A blank five-cell row takes the place of the ideal-zone row between the
                    // upper and lower limits.
                    table.AddCell(new Paragraph(string.Empty, font100));
                    table.AddCell(new Paragraph(string.Empty, font100));
                    table.AddCell(new Paragraph(string.Empty, font100));
                    table.AddCell(new Paragraph(string.Empty, font100));
                    table.AddCell(new Paragraph(string.Empty, font100));

                    if (par.LowerLimitTempValue[0] == Public.UnsedLowerSensor1(par))
                    {
                        table.AddCell(new Paragraph(T._("低于1:"), font100));
                        table.AddCell(new Paragraph(string.Empty, font100));
                        table.AddCell(new Paragraph(string.Empty, font100));
                        table.AddCell(new Paragraph(string.Empty, font100));
                        table.AddCell(new Paragraph(string.Empty, font100));

                    }
                    else
                    {
                        if (par.AlarmStatusDownTempDesc[0] == T._("正常"))
                        {
                            font_temp = font100;
                        }
                        else
                        {
                            font_temp = font104;
                        }
                        table.AddCell(new Paragraph(T._("低于1:") + "  " + par.LowerLimitTempValue[0].ToString(Default.OneDecimalPoint) + Public.Sensor1Unit, font_temp));
                        table.AddCell(new Paragraph(par.AlarmDelayLowerTempDesc[0], font_temp));
                        table.AddCell(new Paragraph(par.TotalTimeDownTempDesc[0], font_temp));
                        table.AddCell(new Paragraph(par.AlarmEventDownTemp[0].ToString(), font_temp));
                        table.AddCell(new Paragraph(par.AlarmStatusDownTempDesc[0], font_temp));

                    }

                }
                else
                {
                    // Any other alarm mode shows a one-column 无报警 cell, followed by empty cells at
                    // Colspan 10 that pad out the section.
                    font_temp = font100;
                    table.DefaultCell.Colspan = 1;
                    table.AddCell(new Paragraph(T._("无报警"), font_temp));
                    table.DefaultCell.Colspan = 10;
                    table.AddCell(new Paragraph(string.Empty, font_temp));
                    table.DefaultCell.Colspan = 10;
                    table.AddCell(new Paragraph(string.Empty, font_temp));
                    table.AddCell(new Paragraph(string.Empty, font_temp));
                    table.AddCell(new Paragraph(string.Empty, font_temp));
                    table.AddCell(new Paragraph(string.Empty, font_temp));
                    table.AddCell(new Paragraph(string.Empty, font_temp));
                    

                }

                #endregion

                //33
                table.DefaultCell.Colspan = 10;
                table.AddCell(new Paragraph(string.Empty, font101));

                //34
                table.DefaultCell.BackgroundColor = new BaseColor(155, 155, 155);
                table.AddCell(new Paragraph(T._("统计信息"), font314));


                //36
                table.DefaultCell.BackgroundColor = new BaseColor(255, 255, 255);
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("最大值") + ":", font101));
                table.DefaultCell.Colspan = 3;
                strTemp = string.Empty;
                // Each statistic starts with the temperature value, or Default.NotApplicable when
                // it matches either not-set value for sensor 1.
                if ((par.MaxTemValue == Public.UnsedUpperSensor1(par)) || (par.MaxTemValue == Public.UnsedLowerSensor1(par)))
                {
                    strTemp += Default.NotApplicable;
                }
                else
                {
                    strTemp += par.MaxTemDSC + Public.Sensor1Unit;
                }
                // The second sensor part is appended only when it has a real value,
                // Sensor2AlarmAviable is true, and the device is not a GSP08A with the 内置 type.
                // Example: MaxTemDSC 25.3 and MaxHumiDSC 60.0 give 25.3 + Sensor1Unit + " / 60.0"
                // + Sensor2Unit. If MaxHumiDSC is the N/A text, its unit is dropped.
                if ((par.MaxHumiValue == Public.UnsedUpperSensor2(par)) || (par.MaxHumiValue == Public.UnsedLowerSensor2(par)) || (!par.Sensor2AlarmAviable))
                {
                    strTemp += string.Empty;
                }
                else if ((par.ModelValue == ModelType.GSP08A) && par.SensorTypeTempDesc == T._("内置"))
                {
                    strTemp += string.Empty;
                }
                else
                {
                    strTemp += " / " + par.MaxHumiDSC + ((par.MaxHumiDSC == Default.NotApplicable) ? string.Empty : Public.Sensor2Unit);

                }
                table.AddCell(new Paragraph(strTemp, font101));


                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("首条记录时间") + ": ", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.FirstRecordTimeDSC, font101));


                //37
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("最小值") + ":", font101));
                table.DefaultCell.Colspan = 3;
                strTemp = string.Empty;
                // The same rules as for the maximum apply to the minimum values.
                if ((par.MinTemValue == Public.UnsedUpperSensor1(par)) || (par.MinTemValue == Public.UnsedLowerSensor1(par)))
                {
                    strTemp += Default.NotApplicable;
                }
                else
                {
                    strTemp += par.MinTemDSC + Public.Sensor1Unit;
                }
                if ((par.MinHumiValue == Public.UnsedUpperSensor2(par)) || (par.MinHumiValue == Public.UnsedLowerSensor2(par)) || (!par.Sensor2AlarmAviable))
                {
                    strTemp += string.Empty;
                }
                else if ((par.ModelValue == ModelType.GSP08A) && par.SensorTypeTempDesc == T._("内置"))
                {
                    strTemp += string.Empty;
                }
                else
                {
                    strTemp += " / " + par.MinHumiDSC + ((par.MinHumiDSC == Default.NotApplicable) ? string.Empty : Public.Sensor2Unit);

                }
                table.AddCell(new Paragraph(strTemp, font101));
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("末条记录时间") + ":", font101));
                table.DefaultCell.Colspan = 3;
                // The last record time is followed by the actual stop mode in parentheses.
                table.AddCell(new Paragraph(par.LastRecordTIimeDSC+"("+par.StopModeActualDesc+")", font101));

                //38
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("平均值") + ":", font101));
                table.DefaultCell.Colspan = 3;
                strTemp = string.Empty;
                // The average follows the same N/A and second-sensor rules as the maximum and
                // minimum.
                if ((par.AverageTemValue == Public.UnsedUpperSensor1(par)) || (par.AverageTemValue == Public.UnsedLowerSensor1(par)))
                {
                    strTemp += Default.NotApplicable;
                }
                else
                {
                    strTemp += par.AverageTemDSC + Public.Sensor1Unit;
                }

                if ((par.AverageHumiValue == Public.UnsedUpperSensor2(par)) || (par.AverageHumiValue == Public.UnsedLowerSensor2(par)) || (!par.Sensor2AlarmAviable))
                {
                    strTemp += string.Empty;
                }
                else if ((par.ModelValue == ModelType.GSP08A) && par.SensorTypeTempDesc == T._("内置"))
                {
                    strTemp += string.Empty;
                }
                else
                {
                    strTemp += " / " + par.AverageHumiDSC + ((par.AverageHumiDSC == Default.NotApplicable) ? string.Empty : Public.Sensor2Unit);

                }
                table.AddCell(new Paragraph(strTemp, font101));



                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("持续时间") + ":", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.ElapsedTimeDesc, font101));

                //39
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("平均动力学温度(MKT)") + ":", font101));
                table.DefaultCell.Colspan = 3;
                // MKT is a single temperature value, shown as N/A under the same not-set test as
                // the other sensor 1 statistics.
                if ((par.MKTValue == Public.UnsedUpperSensor1(par)) || (par.MKTValue == Public.UnsedLowerSensor1(par)))
                {
                    table.AddCell(new Paragraph(Default.NotApplicable, font101));
                }
                else
                {
                    table.AddCell(new Paragraph(par.MKTDSC + Public.Sensor1Unit, font101));
                }


                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("数据点数") + ": ", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.RecordsNumberActual.ToString(), font101));

                table.DefaultCell.Colspan = 2;
                // First-alarm rows are printed for both sensors regardless of sensor 2
                // availability, with the sensor names from Public inside each label.
                table.AddCell(new Paragraph(T._("首次报警") + "(" + Public.Sensor1Name + "):", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.FirstTiggeredTempDSC, font101));

                //41
                table.DefaultCell.Colspan = 2;
                table.AddCell(new Paragraph(T._("首次报警") + "(" + Public.Sensor2Name + "):", font101));
                table.DefaultCell.Colspan = 3;
                table.AddCell(new Paragraph(par.FirstTiggeredHumiDSC, font101));




                //填充图片
                img_logo.ScaleAbsolute(465f, 300f);


                // The data, signature and recent-log tables are all built before anything is added
                // to the document, so a failure in any of them ends in the catch and returns
                // false.
                PdfPTable pdfDataTable_1 = DataTablePDF(font100, font610, font107, font104, font803, font106, par);
                PdfPTable pdfSignTable = signTablePdf(baseFont, par);

                PdfPTable pdfRecentTable = recentLogsTablePDF(baseFont, par);


                document.Add(table0);
                document.Add(table);
                // SetAbsolutePosition places the logo's lower-left corner 65 points from the left
                // and 80 points from the bottom. With the 465 by 300 scaling, it covers x 65 to
                // 530 and y 80 to 380 on page one, independent of where the tables end.
                img_logo.SetAbsolutePosition(65, 80);
                document.Add(img_logo);
                // NewPage starts page two for the data table; later pages follow from the table's
                // own length.
                document.NewPage();

                document.Add(pdfDataTable_1);
                // The signature and recent-log pages are added only when Public.EnableFDAModule is
                // set, and the recent-log page is skipped when par.EltType is true.
                if (Public.EnableFDAModule)
                {
                    document.NewPage();
                    document.Add(pdfSignTable);


                    if (!par.EltType)
                    {
                        document.NewPage(); 
                        document.Add(pdfRecentTable);
                    }
                }
                //关闭document
                document.Close();


                // Reached only after document.Close has finished writing the PDF through the
                // writer.
                return true;
            }
            catch (System.Exception )
            {
                // Any exception from font, image, file or table code lands here. The stream is
                // closed if it was opened, the file made by FileMode.Create is left in place, and
                // the caller gets false with no exception detail.
                pdfStream?.Close();
                return false;
            }
        }

    }
}
