/*
 * Checks the data view, its exports and the history query on logger data made by TestData, mostly
 * saved through Db and loaded back by id so the screens see what the database returns. Each screen
 * is embedded in a plain host window and pumped with Application.DoEvents. It is then read through
 * its grid cells, its chart bitmap and the files it exports. Each test uses its own serial
 * numbers, so rows left by other tests do not disturb its counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;
using Xunit;

namespace LanroVel.Tests
{
    /// <summary>
    /// The data view, its exports and the history query, on data saved through Db, as MainForm
    /// shows them: embedded in a window.
    /// </summary>
    public class DataScreenTests
    {
        /// <summary>
        /// Embeds the form in a 1000 × 700 host, shows both and runs pending messages once, so
        /// layout and the chart are drawn before anything is read.
        /// </summary>
        private static T Show<T>(T embedded) where T : Form
        {
            var host = new Form { Size = new Size(1000, 700) };
            host.Controls.Add(embedded);
            embedded.Show();
            host.Show();
            Application.DoEvents();
            return embedded;
        }

        /// <summary>
        /// Saves the data, loads it back by the returned id and opens a view of that one logger
        /// with that id.
        /// </summary>
        private static Forms.DataView.Base SavedDataView(Parameters logger)
        {
            int id = Db.GetDb().SaveData(logger);
            return Show(new Forms.DataView.Base(new List<Parameters> { Db.GetDb().LoadData(id) }, id));
        }

        private static bool HasColour(Forms.DataView.Base view, Color colour)
        {
            // Scans the whole chart image pixel by pixel for an exact ARGB match and stops at the
            // first one, so shades close to a colour do not count.
            var bmp = (Bitmap)view.chart.curve.MasterPicture.Image;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).ToArgb() == colour.ToArgb()) return true;
            return false;
        }

        private static List<string> Column(Forms.DataView.Base view, string name)
        {
            return view.dgvRecords.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[name].Value.ToString()).ToList();
        }

        [Fact]
        public void DataViewOfSavedLoggerShowsItsCurveAndAllRecords()
        {
            var view = SavedDataView(TestData.Logger<USBParameters>("V5005", ModelType.ET8T, "ET8T"));
            Assert.Equal(8, view.dgvRecords.Rows.Count);
            // The first sensor's column header is its name followed by its unit in brackets.
            Assert.Contains("9.5", Column(view, Public.Sensor1Name + "(" + Public.Sensor1Unit + ")"));
            // The fourth record, index 3, carries the alarm text, which is compared trimmed.
            Assert.Equal("高温报警", Column(view, "报警")[3].Trim());
            Assert.Equal("标记", Column(view, "标记")[5]);
            Assert.True(HasColour(view, Color.Red), "the reading above the limit");
            Assert.True(HasColour(view, Color.LimeGreen), "the mark");
        }

        [Fact]
        public void FilterNarrowsCurveAndTableAndRaisesFilterResult()
        {
            var view = SavedDataView(TestData.Logger<USBParameters>("V5006", ModelType.ET8T, "ET8T"));
            List<Parameters> result = null;
            view.EFilterResult += list => result = list;
            view.dtpFrom.Value = TestData.Start.AddMinutes(1);
            view.dtpTo.Value = TestData.Start.AddMinutes(3);
            // The range is inclusive at both ends: the readings at minutes 1, 2 and 3 are kept.
            view.btnFilter.PerformClick();
            Application.DoEvents();

            // EFilterResult hands over one logger holding only the three kept rows, and the grid
            // shows the same three.
            Assert.Equal(3, Assert.Single(result).RecordDT.Rows.Count);
            Assert.Equal("V5006", result[0].SerialNum);
            Assert.Equal(3, view.dgvRecords.Rows.Count);
            // The marked reading, at minute 5, is outside the range, so its green dot is gone.
            Assert.False(HasColour(view, Color.LimeGreen), "the mark lies outside the range");
        }

        [Fact]
        public void FilteredDataHasTheStatisticsAndMarksOfTheRecordsKept()
        {
            // The id is 0 because this data was never saved. The two loggers are of different
            // kinds and are filtered together.
            var view = Show(new Forms.DataView.Base(new List<Parameters> { TestData.Logger<USBParameters>("V5013", ModelType.ET8TH, "ET8TH"), TestData.Logger<COMParameters>("V5014", ModelType.RC4HA, "RC-4HA") }, 0));
            view.Filter(TestData.Start.AddMinutes(4), TestData.Start.AddMinutes(7));
            foreach (Parameters p in view.shown)
            {
                // Statistics are recomputed over minutes 4 to 7 only. The maximum is 4.7 and the
                // upper alarm is normal, since the reading of 9.5 lies outside the range.
                Assert.Equal(4.7f, p.MaxTemValue);
                Assert.Equal(TestData.Start.AddMinutes(4).ToString(Default.DateTimeFormat), p.FirstRecordTimeDSC);
                Assert.Equal("正常", p.AlarmStatusUpTempDesc[0]);
            }
            // The mark at minute 5 is listed as its number, its time, then each sensor's reading
            // with its unit.
            string mark = "1:" + TestData.Start.AddMinutes(5).ToString(Default.DateTimeFormat) + " 4.5" + Public.Sensor1Unit + " 55" + Public.Sensor2Unit;
            Assert.Equal(new[] { mark }, view.shown[0].MarkRecord);
            view.Filter(TestData.Start.AddMinutes(6), TestData.Start.AddMinutes(7));
            Assert.Empty(view.shown[0].MarkRecord);
        }

        [Fact]
        public void EachExportWritesSerialNumberAndValues()
        {
            TestData.InstallArt();
            var usb = SavedDataView(TestData.Logger<USBParameters>("V5007", ModelType.ET8TH, "ET8TH"));
            var com = SavedDataView(TestData.Logger<COMParameters>("V5008", ModelType.RC4HA, "RC-4HA"));
            foreach (var view in new[] { usb, com })
            {
                string serial = view.shown[0].SerialNum;
                string pdf = ExportTests.Temp(".pdf"), xls = ExportTests.Temp(".xls"), txt = ExportTests.Temp(".txt");
                Assert.True(view.Export(pdf));
                Assert.True(view.Export(xls));
                Assert.True(view.Export(txt));
                // The text export is read with the GB2312 encoding. Each export, PDF, Excel and
                // text, must contain the serial and the 9.5 reading.
                foreach (string text in new[] { ExportTests.PdfText(pdf), ExportTests.ExcelText(xls), File.ReadAllText(txt, Encoding.GetEncoding("gb2312")) })
                {
                    Assert.Contains(serial, text);
                    Assert.Contains("9.5", text);
                }
            }
            // Both loggers in one view, with id 0, export to a single Excel file holding both
            // serials.
            var both = Show(new Forms.DataView.Base(new List<Parameters> { usb.shown[0], com.shown[0] }, 0));
            string multiple = ExportTests.Temp(".xls");
            Assert.True(both.Export(multiple));
            string all = ExportTests.ExcelText(multiple);
            Assert.Contains("V5007", all);
            Assert.Contains("V5008", all);
        }

        [Fact]
        public void EltFileReadsBackAsTheSameParametersAndRecords()
        {
            Db db = Db.GetDb();
            int id = db.SaveData(TestData.Logger<USBParameters>("V5009", ModelType.ET8TH, "ET8TH"));
            // A signature and a log are added for the saved id, so the export has both to carry.
            db.Execute("INSERT INTO signs (parameter_id, idx, username, fullname, meaning, time) VALUES (@p0, 1, 'qa', 'Q A', 'reviewed', @p1)", id, Misc.GetDBCurrDateTime());
            db.AddLog("qa", "SAVE_DATA", "saved", id);
            var view = Show(new Forms.DataView.Base(new List<Parameters> { db.LoadData(id) }, id));
            string elt = ExportTests.Temp(".elt");
            Assert.True(view.Export(elt));
            Parameters saved = view.shown[0], read;
            using (var stream = File.OpenRead(elt))
            {
                // The file is read back the way the program reads an .elt file: BinaryFormatter
                // with MainForm.EltBinder as its binder.
                read = (Parameters)new BinaryFormatter { Binder = new MainForm.EltBinder() }.Deserialize(stream);
            }
            Assert.IsType<USBParameters>(read);
            Assert.True(read.EltType);
            Assert.Equal(saved.SerialNum, read.SerialNum);
            Assert.Equal(saved.UpperLimitTempValue, read.UpperLimitTempValue);
            Assert.Equal(saved.MarkRecord, read.MarkRecord);
            Assert.Equal("reviewed", Assert.Single(read.Signs).Meaning);
            Assert.Equal("saved", Assert.Single(read.Logs).Details);
            Assert.Equal(saved.RecordDT.Rows.Count, read.RecordDT.Rows.Count);
            for (int i = 0; i < saved.RecordDT.Rows.Count; i++)
            {
                Assert.Equal(saved.RecordDT.Rows[i].ItemArray, read.RecordDT.Rows[i].ItemArray);
            }

            // an imported file written again keeps the signatures it came with
            var again = Show(new Forms.DataView.Base(new List<Parameters> { read }, 0));
            string copy = ExportTests.Temp(".elt");
            Assert.True(again.Export(copy));
            using (var stream = File.OpenRead(copy))
            {
                Assert.Equal("reviewed", Assert.Single(((Parameters)new BinaryFormatter { Binder = new MainForm.EltBinder() }.Deserialize(stream)).Signs).Meaning);
            }
        }

        [Fact]
        public void FailedReadingsShowAsSuchWithoutAlarm()
        {
            var logger = TestData.Logger<COMParameters>("V5010", ModelType.RC4HA, "RC-4HA");
            // Each failed reading is shown as its own text instead of a number, and raises no
            // alarm text.
            logger.RecordDT.Rows[1]["Value1"] = Default.ErrorValueSoftware;
            logger.RecordDT.Rows[2]["Value1"] = -1002f;
            var view = SavedDataView(logger);
            List<string> values = Column(view, Public.Sensor1Name + "(" + Public.Sensor1Unit + ")");
            Assert.Equal("NC", values[1]);
            Assert.Equal("低电压", values[2]);
            Assert.Equal("", Column(view, "报警")[2]);
        }

        [Fact]
        public void ChartShowsOnlyTheLoggersTicked()
        {
            var loggers = new List<Parameters> { TestData.Logger<USBParameters>("V5011", ModelType.ET8T, "ET8T"), TestData.Logger<USBParameters>("V5012", ModelType.ET8T, "ET8T") };
            loggers[1].RecordDT.Rows[0]["Value1"] = 1f;
            var view = Show(new Forms.DataView.Base(loggers, 0));
            Color second = Color.Green;
            Assert.True(HasColour(view, second));
            // Unticking the second logger in the list hides its curve: the display state turns
            // false and no pixel of its colour remains.
            view.chart.lstLoggers.SetItemChecked(1, false);
            Assert.Equal(new List<bool> { true, false }, view.chart.curve.CurveDisplayState);
            Assert.False(HasColour(view, second));
        }

        [Fact]
        public void QueryFindsLoggerSavedInRangeBySerialAndOpensIt()
        {
            // The serial is Q plus 8 hex digits from a new Guid, so only this logger can match.
            string serial = "Q" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int id = Db.GetDb().SaveData(TestData.Logger<COMParameters>(serial, ModelType.RC4HA, "RC-4HA"));
            var query = Show(new Forms.Query.Base());
            List<Parameters> opened = null;
            List<int> ids = null;
            query.EQueryDataLoaded += (list, pids) => { opened = list; ids = pids; };
            query.txtSerialNum.Text = serial;

            query.dtpFrom.Value = TestData.Start.AddDays(1);
            query.dtpTo.Value = TestData.Start.AddDays(2);
            query.btnQuery.PerformClick();
            // A range a day after the data's time finds nothing, so the query filters by time as
            // well as serial.
            Assert.Empty(query.dgvResult.Rows);

            query.dtpFrom.Value = TestData.Start.AddHours(-1);
            query.dtpTo.Value = TestData.Start.AddHours(1);
            query.btnQuery.PerformClick();
            Application.DoEvents();
            var row = Assert.Single(query.dgvResult.Rows.Cast<DataGridViewRow>());
            Assert.Equal(serial, row.Cells["编号"].Value);
            row.Selected = true;
            // Opening the selected row raises EQueryDataLoaded with the saved id and the loaded
            // logger with all eight records.
            query.btnOpen.PerformClick();

            Assert.Equal(id, Assert.Single(ids));
            Assert.Equal(serial, Assert.Single(opened).SerialNum);
            Assert.Equal(8, opened[0].RecordDT.Rows.Count);
        }
    }
}
