/*
 * Shows a list of logger readings as a chart above a record table, lets the user narrow them to a
 * time range, and exports what is shown. The constructor sets the date pickers from the data, then
 * ShowData builds both views from shown. Filter replaces shown with filtered copies and calls
 * ShowData again, leaving the loaded parameters untouched so a wider range can be applied later.
 * EFilterResult reports shown on load and after each filter, and Export saves the curve image
 * before picking a writer by file extension.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Controls;
using LanroVel.Devices.COM;
using LanroVel.Devices.Usb;
using LanroVel.Models;
using LanroVel.Utils;
using Message = LanroVel.Utils.Message;
using Newtonsoft.Json;

namespace LanroVel.Forms.DataView
{
    /// <summary>
    /// 数据图表：曲线和记录表，按时间筛选，导出 PDF、Excel、TXT 和 elt 文件
    /// </summary>
    public class Base : Form
    {
        /// <summary>
        /// 筛选后的数据（邮件等按它发送）
        /// </summary>
        public event Action<List<Parameters>> EFilterResult;

        /// <summary>
        /// The loggers as loaded; nothing here changes them, and every Filter call starts again
        /// from them.
        /// </summary>
        private readonly List<Parameters> parameters;
        private readonly int parameterID;
        /// <summary>
        /// What the chart, table and exports use: parameters itself until the first filter, then
        /// the filtered copies.
        /// </summary>
        internal List<Parameters> shown;

        internal readonly DateTimePicker dtpFrom = new DateTimePicker(), dtpTo = new DateTimePicker();
        internal readonly Button btnFilter = new Button(), btnExport = new Button();
        internal readonly DataGridView dgvRecords = new DataGridView();
        private readonly SplitContainer split = new SplitContainer();
        internal Chart.Base chart;

        public Base(List<Parameters> parameters, int parameterID)
        {
            this.parameters = parameters;
            this.parameterID = parameterID;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            BackColor = Color.White;

            FlowLayoutPanel tools = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            foreach (DateTimePicker dtp in new[] { dtpFrom, dtpTo })
            {
                dtp.Format = DateTimePickerFormat.Custom;
                dtp.CustomFormat = Default.DateTimeFormat;
                dtp.Width = 170;
            }
            // Starting from the two extremes, the loop ends with the earliest and latest record
            // time over all loggers; with no rows at all first stays greater than last, so the
            // pickers keep their defaults.
            DateTime first = DateTime.MaxValue, last = DateTime.MinValue;
            foreach (Parameters p in parameters)
            {
                foreach (DataRow row in p.RecordDT.Rows)
                {
                    DateTime time = (DateTime)row["Time"];
                    if (time < first) first = time;
                    if (time > last) last = time;
                }
            }
            if (first <= last)
            {
                dtpFrom.Value = first;
                dtpTo.Value = last;
            }
            btnFilter.Text = T._("筛选");
            btnFilter.Click += (s, e) => Filter(dtpFrom.Value, dtpTo.Value);
            btnExport.Text = T._("导出");
            btnExport.Click += btnExport_Click;
            tools.Controls.AddRange(new Control[] {
                new Label { Text = T._("从"), AutoSize = true, Margin = new Padding(3, 8, 0, 0) }, dtpFrom,
                new Label { Text = T._("到"), AutoSize = true, Margin = new Padding(3, 8, 0, 0) }, dtpTo, btnFilter, btnExport });

            split.Dock = DockStyle.Fill;
            split.Orientation = Orientation.Horizontal;
            dgvRecords.Dock = DockStyle.Fill;
            dgvRecords.ReadOnly = true;
            dgvRecords.AllowUserToAddRows = false;
            dgvRecords.RowHeadersVisible = false;
            dgvRecords.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            split.Panel2.Controls.Add(dgvRecords);
            // The split is added before the tool bar because WinForms docks the last-added control
            // first: the bar takes the top 32 pixels and the split fills the rest.
            Controls.Add(split);
            Controls.Add(tools);

            shown = parameters;
            ShowData();
            // Raised on Load rather than in the constructor, since the event can have no handlers
            // until the creator attaches them after construction.
            Load += (s, e) => { if (EFilterResult != null) EFilterResult(shown); };
        }

        /// <summary>
        /// 第二路读数是否有效：GSP08A 看探头（内置只有一路），其它看传感器数（0 或 3 有两路）
        /// </summary>
        private static bool HasSecondSensor(Parameters p)
        {
            if (p.ModelValue == ModelType.GSP08A) return p.SensorTypeTempDesc != T._("内置");
            return p.SensorNumberValue == 0 || p.SensorNumberValue == 3;
        }

        /// <summary>
        /// 显示 shown 的曲线和记录表
        /// </summary>
        private void ShowData()
        {
            // Each call replaces the chart: disposing the old one also takes it out of Panel1
            // before a new one is built for shown.
            if (chart != null) chart.Dispose();
            chart = new Chart.Base(shown);
            split.Panel1.Controls.Add(chart);
            chart.Show();

            // The second-reading column is added when any shown logger has one; loggers without it
            // get an empty cell there, so every row has the same number of cells.
            bool second = shown.Exists(HasSecondSensor);
            DataTable table = new DataTable();
            table.Columns.Add(T._("序号"), typeof(int));
            table.Columns.Add(T._("编号"));
            table.Columns.Add(T._("时间"));
            table.Columns.Add(Public.Sensor1Name + "(" + Public.Sensor1Unit + ")");
            if (second) table.Columns.Add(Public.Sensor2Name + "(" + Public.Sensor2Unit + ")");
            table.Columns.Add(T._("标记"));
            table.Columns.Add(T._("报警"));
            foreach (Parameters p in shown)
            {
                foreach (DataRow row in p.RecordDT.Rows)
                {
                    List<object> cells = new List<object> { row["Id"], p.SerialNum, ((DateTime)row["Time"]).ToString(Default.DateTimeFormat), ValueText(row["Value1"]) };
                    if (second) cells.Add(HasSecondSensor(p) ? ValueText(row["Value2"]) : "");
                    cells.Add((bool)row["Mark"] ? T._("标记") : (bool)row["Pause"] ? T._("暂停") : "");
                    // Each alarm text ends in a space, so a row can show a temperature and a
                    // humidity alarm side by side.
                    string alarm = Alarm(row["Value1"], p.AlarmModeTempValue != 0, p.UpperLimitTempValue[0], p.LowerLimitTempValue[0], T._("高温报警"), T._("低温报警"));
                    if (HasSecondSensor(p))
                        alarm += Alarm(row["Value2"], p.Sensor2AlarmAviable, p.UpperLimitHumiValue[0], p.LowerLimitHumiValue[0], T._("高湿报警"), T._("低湿报警"));
                    cells.Add(alarm);
                    table.Rows.Add(cells.ToArray());
                }
            }
            dgvRecords.DataSource = table;
            // Colours are set by position: the last column is the alarm text and the one before it
            // the mark or pause text.
            dgvRecords.Columns[table.Columns.Count - 1].DefaultCellStyle.ForeColor = Color.Red;
            dgvRecords.Columns[table.Columns.Count - 2].DefaultCellStyle.ForeColor = Color.LimeGreen;
        }

        private static string ValueText(object value)
        {
            // A missing value or the software error value shows as NC, two further fixed values
            // get their own translated text, and anything else shows with one decimal.
            if (value == DBNull.Value || (float)value == Default.ErrorValueSoftware) return T._("NC");
            if ((float)value == -1001f) return T._("USB");
            if ((float)value == -1002f) return T._("低电压");
            return ((float)value).ToString(Default.OneDecimalPoint);
        }

        /// <summary>
        /// 读数超出一级上下限时的报警文字（上下限相同为未设置）
        /// </summary>
        private static string Alarm(object value, bool enabled, float upper, float lower, string upText, string downText)
        {
            // Example: upper 8, lower 2: 9.5 gives the high text, 8.0 gives nothing because both
            // limits are exclusive, and 1.5 gives the low text.
            if (!enabled || upper == lower || value == DBNull.Value || (float)value <= Default.ErrorValueSoftware) return "";
            if ((float)value > upper) return upText + " ";
            if ((float)value < lower) return downText + " ";
            return "";
        }

        /// <summary>
        /// 只留下 from 到 to 之间的记录，刷新曲线和记录表，并报告筛选结果
        /// </summary>
        internal void Filter(DateTime from, DateTime to)
        {
            shown = new List<Parameters>();
            foreach (Parameters p in parameters)
            {
                // A JSON round trip gives an independent copy of the same runtime type, so the
                // statistics recomputed below do not overwrite those of the loaded logger.
                Parameters copy = (Parameters)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(p), p.GetType());
                // DataTable.Clone copies the columns but no rows; ImportRow then adds the rows in
                // range, both ends included: from 10:00 to 11:00 keeps a row at 11:00.
                copy.RecordDT = p.RecordDT.Clone();
                foreach (DataRow row in p.RecordDT.Rows)
                {
                    DateTime time = (DateTime)row["Time"];
                    if (time >= from && time <= to) copy.RecordDT.ImportRow(row);
                }
                copy.RecordsNumberActual = copy.RecordDT.Rows.Count;
                // the statistics and marks of the records kept, as a read works them out
                if (copy is USBParameters usb)
                {
                    // Marks outside the range are dropped before the mark string is rebuilt from
                    // those that remain.
                    usb.MarkRecordList.RemoveAll(m => m.Time < from || m.Time > to);
                    usb.CalculateParameters();
                    usb.MarkRecord = UsbCommand.GetMarkString(usb);
                }
                else
                    COMCommand.Calculate((COMParameters)copy);
                shown.Add(copy);
            }
            ShowData();
            if (EFilterResult != null) EFilterResult(shown);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            // Only a single logger can go to PDF, TXT or elt; several loggers get the Excel choice
            // alone.
            dialog.Filter = shown.Count == 1 ? "PDF(*.pdf)|*.pdf|Excel(*.xls)|*.xls|TXT(*.txt)|*.txt|File(*.elt)|*.elt" : "Excel(*.xls)|*.xls";
            dialog.FileName = shown.Count == 1 ? shown[0].SerialNum : "";
            if (dialog.ShowDialog() != DialogResult.OK) return;
            bool ok;
            // An exception during export is logged and reported as a failure, so it does not
            // escape the click handler.
            try
            {
                ok = Export(dialog.FileName);
            }
            catch (Exception ex)
            {
                logger.Error(Actions.SYSTEM_EVENT, ex.ToString());
                ok = false;
            }
            if (ok) Message.ShowInfo(T._("导出成功"));
            else Message.ShowError(T._("导出失败"));
        }

        /// <summary>
        /// 把显示的数据导出到 path，格式按扩展名：pdf、xls（多台时为多台的表）、txt，其它为 elt
        /// </summary>
        internal bool Export(string path)
        {
            ExportReport report = new ExportReport(parameterID);
            string time = DateTime.Now.ToString(Default.DateTimeFormat);
            // The curve image is saved first because the PDF and Excel writers read it from
            // Curve.PicPath.
            chart.curve.SaveBtmp();
            // The extension is lower-cased, so .PDF counts as PDF; any extension not listed, .elt
            // included, writes an elt file.
            switch (Path.GetExtension(path).ToLower())
            {
                case ".pdf":
                    if (shown[0].DeviceProtocolMode == Enums.ProtocolMode.USB)
                        return report.ExportPdfSingleUsb(shown, path, ReportFont(), 5, time, Curve.PicPath);
                    return report.ExportPdfSingleCom(shown, path, ReportFont(), 5, time, Curve.PicPath);
                case ".xls":
                    if (shown.Count == 1) return report.ExportExcelSingle(shown[0], path, time, Curve.PicPath);
                    return report.ExportExcelMultiple(shown, path, Curve.PicPath);
                case ".txt":
                    return report.ExportTxt(shown, path);
                default:
                    return SaveElt(path);
            }
        }

        /// <summary>
        /// 写 elt 文件：BinaryFormatter 序列化的 Parameters，带签名和操作记录（导入的数据已带）
        /// </summary>
        private bool SaveElt(string path)
        {
            Parameters p = shown[0];
            // An imported elt already carries its signatures and logs and is written as it is;
            // otherwise a copy gets the flag, signatures and logs, so shown[0] is left unchanged.
            if (!p.EltType)
            {
                p = (Parameters)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(p), p.GetType());
                // The copy takes the shown record table, so the file holds the rows currently
                // shown.
                p.RecordDT = shown[0].RecordDT;
                p.EltType = true;
                p.Signs = Db.GetDb().GetAllSignInfos(parameterID);
                p.Logs = Public.LoginUser.RecentLogs(parameterID);
            }
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, p);
            }
            return true;
        }

        /// <summary>
        /// 报表的中文字体：系统的中文 TrueType 字体文件（ttc 取第一个字体）
        /// </summary>
        private static string ReportFont()
        {
            // Traditional Chinese takes its font from FontUtil; other languages try the candidate
            // files in order and get an empty string when none exists.
            if (T.CurrLang == "zh-TW") return FontUtil.GetFontZhTW();
            string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            foreach (string file in new[] { Path.Combine(fonts, "msyh.ttc"), Path.Combine(fonts, "simsun.ttc"), "/usr/share/fonts/truetype/wqy/wqy-microhei.ttc" })
            {
                if (File.Exists(file)) return file + ",0";
            }
            return string.Empty;
        }
    }
}
