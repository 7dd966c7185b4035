using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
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
            TestData.InstallArt();
        }

        public static string Temp(string ext)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ext);
        }

        public static string PdfText(string pdf)
        {
            var proc = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 });
            string text = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            return text;
        }

        public static string ExcelText(string xls)
        {
            var sb = new StringBuilder();
            using (var fs = File.OpenRead(xls))
            {
                var wb = new HSSFWorkbook(fs);
                for (int s = 0; s < wb.NumberOfSheets; s++)
                    foreach (IRow row in wb.GetSheetAt(s))
                        foreach (ICell cell in row)
                            sb.Append(cell.ToString()).Append('|');
            }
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
                Assert.Single(Regex.Matches(text, p.SerialNum));
                Assert.Contains("9.5", text);
            }
        }

        [Fact]
        public void SerialTxtReportShowsEachSensorsFirstAlarmAndLowerLimitStatus()
        {
            // temperature above its upper limit from 08:03, humidity below its lower limit at 08:00
            com.RecordDT.Rows[0]["Value2"] = 10f;
            Devices.COM.COMCommand.Calculate(com);
            string txt = Temp(".txt");
            Assert.True(report.ExportTxt(new List<Parameters> { com }, txt));
            string text = File.ReadAllText(txt, Encoding.GetEncoding("gb2312"));
            Assert.Contains("首次报警:2026-03-01 08:03:00/2026-03-01 08:00:00", text);
            Assert.Matches("低于1:\\(温度\\).*正常", text);
            Assert.Matches("低于1:\\(湿度\\).*报警", text);
        }

        [Fact]
        public void SerialTxtReportThatCannotBeBuiltIsAFailure()
        {
            // readings held as double, not float
            com.RecordDT = new DataTable();
            com.RecordDT.Columns.Add("Id");
            com.RecordDT.Columns.Add("Time");
            com.RecordDT.Columns.Add("Value1", typeof(double));
            com.RecordDT.Rows.Add("1", "2026-03-01 08:00:00", 4.0);
            Assert.False(report.ExportTxt(new List<Parameters> { com }, Temp(".txt")));
        }
    }
}
