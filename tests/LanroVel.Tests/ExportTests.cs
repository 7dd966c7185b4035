/*
 * Checks the PDF, Excel and text reports that ExportReport writes for a USB logger and a serial
 * logger by reading the written files back. PDFs are read through the pdftotext program, .xls
 * workbooks through NPOI, and text files as gb2312. Each test gets fresh logger data from TestData
 * and writes to randomly named files in the temporary directory. Most checks look for the serial
 * number and a reading in the extracted text. The Excel checks also trace which sheet and row
 * readings and logger blocks land on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace LanroVel.Tests
{
    public class ExportTests
    {
        public const string Font = "/usr/share/fonts/truetype/wqy/wqy-microhei.ttc,0";
        private readonly ExportReport report = new ExportReport(0);
        private readonly USBParameters usb = TestData.Logger<USBParameters>("U3003", ModelType.ET8TH, "ET8TH");
        private readonly COMParameters com = TestData.Logger<COMParameters>("C4004", ModelType.RC4HA, "RC-4HA");

        public ExportTests()
        {
            // xUnit builds this class anew for every test, so InstallArt runs before each one.
            TestData.InstallArt();
        }

        public static string Temp(string ext)
        {
            // Random names keep tests from sharing a file; the files are not deleted afterwards.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ext);
        }

        public static string PdfText(string pdf)
        {
            // With - as its output, pdftotext writes the text to standard output, which is decoded
            // as UTF-8 so the Chinese labels compare correctly.
            var proc = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 });
            // Reading all of the output before WaitForExit keeps the child process from blocking
            // on a full pipe.
            string text = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            return text;
        }

        public static string ExcelText(string xls)
        {
            using (var fs = File.OpenRead(xls))
            {
                return ExcelText(new HSSFWorkbook(fs));
            }
        }

        public static string ExcelText(HSSFWorkbook wb)
        {
            // Appends every cell of every row on every sheet, in order, each followed by '|'.
            // Cells a row has no entry for are skipped, so tests can match a label followed by the
            // next cell as label|value.
            var sb = new StringBuilder();
            for (int s = 0; s < wb.NumberOfSheets; s++)
                foreach (IRow row in wb.GetSheetAt(s))
                    foreach (ICell cell in row)
                        sb.Append(cell.ToString()).Append('|');
            return sb.ToString();
        }

        [Fact]
        public void PdfReportsHoldSerialNumberAndReadings()
        {
            string pdfUsb = Temp(".pdf"), pdfCom = Temp(".pdf");
            Assert.True(report.ExportPdfSingleUsb(new List<Parameters> { usb }, pdfUsb, Font, 5, "2026-03-02", TestData.Picture()));
            Assert.True(report.ExportPdfSingleCom(new List<Parameters> { com }, pdfCom, Font, 5, "2026-03-02", TestData.Picture()));
            string textUsb = PdfText(pdfUsb), textCom = PdfText(pdfCom);
            Assert.Contains("U3003", textUsb);
            Assert.Contains("9.5", textUsb);
            Assert.Contains("C4004", textCom);
            Assert.Contains("9.5", textCom);
        }

        [Fact]
        public void PdfFooterCountsThePages()
        {
            string pdf = Temp(".pdf");
            Assert.True(report.ExportPdfSingleUsb(new List<Parameters> { usb }, pdf, Font, 5, "2026-03-02", TestData.Picture()));
            // two pages: the summary, then the records
            string text = PdfText(pdf);
            // The footer is written as the page number, a slash, a space and the total.
            Assert.Contains("1/ 2", text);
            Assert.Contains("2/ 2", text);
        }

        [Fact]
        public void ExcelReportsOfOneOrSeveralLoggersHoldTheirReadings()
        {
            foreach (Parameters p in new Parameters[] { usb, com })
            {
                string xls = Temp(".xls");
                Assert.True(report.ExportExcelSingle(p, xls, "2026-03-02", TestData.Picture()));
                string text = ExcelText(xls);
                Assert.Contains(p.SerialNum, text);
                Assert.Contains("9.5", text);
            }
            string multiple = Temp(".xls");
            Assert.True(report.ExportExcelMultiple(new List<Parameters> { usb, com }, multiple, TestData.Picture()));
            string all = ExcelText(multiple);
            Assert.Contains("U3003", all);
            Assert.Contains("C4004", all);
            Assert.Contains("57", all);
        }

        [Fact]
        public void TxtReportHoldsSerialNumberAndReadings()
        {
            foreach (Parameters p in new Parameters[] { usb, com })
            {
                string txt = Temp(".txt");
                Assert.True(report.ExportTxt(new List<Parameters> { p }, txt));
                // exported again to the same file, as after the save dialog's overwrite
                Assert.True(report.ExportTxt(new List<Parameters> { p }, txt));
                string text = File.ReadAllText(txt, Encoding.GetEncoding("gb2312"));
                // A single match means the second export replaced the file rather than adding to
                // it. The serial number is used as a regex pattern, which works for these letters
                // and digits.
                Assert.Single(Regex.Matches(text, p.SerialNum));
                Assert.Contains("9.5", text);
            }
        }

        [Fact]
        public void SerialTxtReportShowsEachSensorsFirstAlarmAndLowerLimitStatus()
        {
            // temperature above its upper limit from 08:03, humidity below its lower limit at 08:00
            com.RecordDT.Rows[0]["Value2"] = 10f;
            // Calculate runs on the changed data before the export, and the expected first-alarm
            // times depend on it.
            Devices.COM.COMCommand.Calculate(com);
            string txt = Temp(".txt");
            Assert.True(report.ExportTxt(new List<Parameters> { com }, txt));
            string text = File.ReadAllText(txt, Encoding.GetEncoding("gb2312"));
            // The temperature time comes first and the humidity time second, separated by '/'.
            Assert.Contains("首次报警:2026-03-01 08:03:00/2026-03-01 08:00:00", text);
            Assert.Matches("低于1:\\(温度\\).*正常", text);
            Assert.Matches("低于1:\\(湿度\\).*报警", text);
        }

        [Fact]
        public void SerialTxtReportThatCannotBeBuiltIsAFailure()
        {
            // readings held as double, not float
            com.RecordDT = new DataTable();
            // Id and Time take the default string type. With Value1 as double the report cannot be
            // built, and ExportTxt must report that by returning false rather than by throwing.
            com.RecordDT.Columns.Add("Id");
            com.RecordDT.Columns.Add("Time");
            com.RecordDT.Columns.Add("Value1", typeof(double));
            com.RecordDT.Rows.Add("1", "2026-03-01 08:00:00", 4.0);
            Assert.False(report.ExportTxt(new List<Parameters> { com }, Temp(".txt")));
        }

        [Fact]
        public void ExcelStreamOfOneLoggerCanBeRead()
        {
            // ExportExcelSingleCom returns a stream that HSSFWorkbook can open directly.
            Assert.Contains("C4004", ExcelText(new HSSFWorkbook(report.ExportExcelSingleCom(com, "2026-03-02", TestData.Picture()))));
        }

        [Fact]
        public void ExcelRecordWithoutValueShowsLowVoltage()
        {
            // The missing value in the third record is what must appear as 低电压 in the sheet.
            usb.RecordDT.Rows[2]["Value1"] = DBNull.Value;
            string xls = Temp(".xls");
            Assert.True(report.ExportExcelSingle(usb, xls, "2026-03-02", TestData.Picture()));
            Assert.Contains("低电压", ExcelText(xls));
        }

        [Fact]
        public void ExcelReadingsPastTheFirstSheetGoOnTheSecond()
        {
            // 65,507 readings fit under the report rows of the first sheet: the last 13 spill
            USBParameters full = TestData.Logger<USBParameters>("U6006", ModelType.ET8TH, "ET8TH", 65520);
            string xls = Temp(".xls");
            Assert.True(report.ExportExcelSingle(full, xls, "2026-03-02", TestData.Picture()));
            using (var fs = File.OpenRead(xls))
            {
                ISheet second = new HSSFWorkbook(fs).GetSheetAt(1);
                Assert.Equal("65520", second.GetRow(second.LastRowNum).GetCell(0).ToString());
            }
        }

        [Fact]
        public void ExcelOfLoggersOfDifferentWidthsKeepsEachInItsBlock()
        {
            // a two-sensor logger (four columns) before a one-sensor logger with fewer records (three columns)
            COMParameters one = TestData.Logger<COMParameters>("C5005", ModelType.RC4, "RC-4", 3);
            one.SensorNumberValue = 1;
            one.Sensor2AlarmAviable = false;
            // first is the first record's time, formatted the way the sheet writes times.
            string xls = Temp(".xls"), first = TestData.Start.ToString(Default.DateTimeFormat);
            Assert.True(report.ExportExcelMultiple(new List<Parameters> { usb, one }, xls, TestData.Picture()));
            using (var fs = File.OpenRead(xls))
            {
                ISheet data = new HSSFWorkbook(fs).GetSheetAt(1);
                // Reads columns 0 to 7 of a row, joined by '|'. A missing cell gives an empty
                // field through ?., so the empty eighth column still shows as a trailing
                // separator.
                Func<int, string> row = r => string.Join("|", Enumerable.Range(0, 8).Select(c => data.GetRow(r).GetCell(c)?.ToString()));
                // Row 2 holds the headers: four columns for the two-sensor logger, then three for
                // the one-sensor logger, with column 7 empty.
                Assert.Equal("序号|时间|温度|湿度|序号|时间|温度|", row(2));
                Assert.Equal("1|" + first + "|4|50|1|" + first + "|4|", row(3));
                // Row 6 holds the fourth record. The USB block still has a reading there, but the
                // one-sensor logger has only three records, so its block is empty.
                Assert.Equal("4|" + TestData.Start.AddMinutes(3).ToString(Default.DateTimeFormat) + "|9.5|53||||", row(6));
            }
        }

        [Fact]
        public void ExcelOfSeveralLoggersHidesLevel2InAlarmMode1()
        {
            // A level-2 lower limit set to 0 must still be printed as Default.NotApplicable, not
            // as its value.
            usb.LowerLimitTempValue[1] = 0f;
            string xls = Temp(".xls");
            Assert.True(report.ExportExcelMultiple(new List<Parameters> { usb, com }, xls, TestData.Picture()));
            // the first level-2 lower row is the limit's, the USB logger's label then its value
            string summary = ExcelText(xls), label = "低于2:(临时)|";
            Assert.StartsWith(Default.NotApplicable + "|", summary.Substring(summary.IndexOf(label) + label.Length));
        }
    }
}
