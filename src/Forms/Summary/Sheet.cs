/*
 * Builds a read-only summary of one logger: a four-column grid filled once in the constructor from
 * the given Parameters, with a strip of action buttons docked below. The constructor adds the
 * buttons, then calls the four Show methods in a fixed order, and each of them opens a section.
 * Field, NewRow and Section share a column counter that places two label/value pairs on each row.
 * The buttons only raise events that carry the same Parameters for the owner to act on. Subclasses
 * pass the state text, adjust btnStop and add buttons through AddButton.
 */
using System;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;
using Message = LanroVel.Utils.Message;

namespace LanroVel.Forms.Summary
{
    /// <summary>
    /// 概要信息: what the USB and the serial summary forms share. Shows a logger's model, state,
    /// settings, alarms and statistics as its parameters hold them (the fields the reports print;
    /// a field whose *Available flag is false is left out), with the buttons that act on it.
    /// An embedded form: MainForm adds it to its container.
    /// </summary>
    public class Sheet : Form
    {
        /// <summary>
        /// Raised by the buttons with this form's Parameters. The null-conditional invoke means a
        /// button with no subscriber does nothing.
        /// </summary>
        public event Action<Parameters> EShowSetParameter;
        public event Action<Parameters> ESetStop;
        /// <summary>
        /// The int is passed on a confirmed quick format; the only value raised here is 1.
        /// </summary>
        public event Action<Parameters, int> QuickFormat;

        protected readonly Parameters p;
        /// <summary>
        /// Kept so subclasses can enable or disable the stop button after construction; here it
        /// starts enabled for every logger.
        /// </summary>
        protected readonly Button btnStop;
        private readonly TableLayoutPanel grid = new TableLayoutPanel();
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel();

        /// <param name="state">the logger's state, or null where the parameters hold none</param>
        public Sheet(Parameters p, string state)
        {
            this.p = p;
            // A form must not be top-level to be placed in another control's collection, which is
            // how the owner shows this one.
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            Font = Default.EnFont;
            grid.Dock = DockStyle.Fill;
            grid.AutoScroll = true;
            grid.ColumnCount = 4;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 40;
            // The grid is added before the strip, so the bottom-docked strip is laid out first and
            // the filling grid takes the space left above it.
            Controls.Add(grid);
            Controls.Add(buttons);

            // Setting parameters and quick format both depend on CanSet; stop does not.
            AddButton("btnSetParameter", T._("设置参数"), (s, e) => EShowSetParameter?.Invoke(p)).Enabled = p.CanSet;
            btnStop = AddButton("btnStop", T._("停止记录"), (s, e) => ESetStop?.Invoke(p));
            AddButton("btnQuickFormat", T._("快速格式化"), (s, e) =>
            {
                // Nothing is raised unless the user confirms the prompt.
                if (Message.ShowConfirm(T._("快速格式化将清除设备中的数据, 确定继续吗?")) == DialogResult.OK)
                    QuickFormat?.Invoke(p, 1);
            }).Enabled = p.CanSet;

            // Each section pads the previous row before its title, so reordering these calls
            // reorders the grid without breaking the two-per-row layout.
            ShowDevice(state);
            ShowSettings();
            ShowAlarms();
            ShowStatistics();
        }

        /// <summary>
        /// Appends to the bottom strip in call order and returns the button so the caller can set
        /// Enabled or Visible.
        /// </summary>
        protected Button AddButton(string name, string text, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, AutoSize = true };
            button.Click += click;
            buttons.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// The second sensor's values are shown when it has alarms, except on a GSP-8A whose
        /// sensor is the built-in one (it measures temperature only).
        /// </summary>
        private bool HasSensor2
        {
            get { return p.Sensor2AlarmAviable && !(p.ModelValue == ModelType.GSP08A && p.SensorTypeTempDesc == T._("内置")); }
        }

        private void ShowDevice(string state)
        {
            Section(T._("设备信息"));
            Field("ModelDesc", T._("设备型号"), p.ModelDesc);
            Field("SerialNum", T._("序列号"), p.SerialNum);
            Field("FirmwareVersionDesc", T._("固件版本号"), p.FirmwareVersionDesc);
            // With sensor names A and B and sensor type text X, the value reads "A & B(X)";
            // without a second sensor it reads "A(X)".
            string sensors = HasSensor2 ? Public.Sensor1Name + " & " + Public.Sensor2Name : Public.Sensor1Name;
            Field("SensorTypeTempDesc", T._("传感器类型"), sensors + "(" + p.SensorTypeTempDesc + ")");
            // A null state, as serial loggers pass, drops the row entirely rather than showing it
            // empty.
            if (state != null) Field("DeviceState", T._("设备状态"), state);
            Field("DevicerCapacityMax", T._("总空间"), p.DevicerCapacityMax.ToString());
            // The travel description is shown even where the travel number is not.
            if (p.TravelNumAvailable) Field("TravelNum", T._("行程编码"), p.TravelNum);
            Field("TravelDesc", T._("行程描述"), p.TravelDesc);
        }

        private void ShowSettings()
        {
            Section(T._("配置信息"));
            if (p.StartModelAvailable) Field("StartModelDesc", T._("启动模式"), p.StartModelDesc);
            // Formatted from IntervalValue, not IntervalDesc, though the value label keeps the
            // IntervalDesc name.
            Field("IntervalDesc", T._("记录间隔"), Public.TimeToString(p.IntervalValue, true));
            if (p.DeviceProtocolMode == Enums.ProtocolMode.USB) Field("DelayTimeDSC", T._("启动延时"), p.DelayTimeDSC);
            Field("LoggerStartTimeDSC", T._("启动时间"), p.LoggerStartTimeDSC);
            if (p.RepeatedlyStartAvailable) Field("RepeatedlyStartDesc", T._("多重启动"), p.RepeatedlyStartDesc);
            if (p.TimeZoneAvailable) Field("TimeZoneDesc", T._("时区"), p.TimeZoneDesc);
            if (p.StopModeSetAvailable) Field("StopModeSetDesc", T._("停止模式"), p.StopModeSetDesc);
            if (p.ButtonStopAllowAvailable) Field("ButtonStopAllowDesc", T._("按键停止"), p.ButtonStopAllowDesc);
            if (p.PauseAllowAvailable) Field("PauseAllowDesc", T._("暂停"), p.PauseAllowDesc);
            if (p.KeyToneAllowAvailable) Field("KeyToneAllowDesc", T._("按键提示音"), p.KeyToneAllowDesc);
            if (p.AlarmToneAllowAvailable) Field("AlarmToneAllowDesc", T._("报警音"), p.AlarmToneAllowDesc);
            if (p.StroageModelAvailable) Field("StroageModelDesc", T._("存储方式"), p.StroageModelDesc);
            if (p.IntervalShortenedAvailable) Field("IntervalShortenedDesc", T._("超限间隔缩短"), p.IntervalShortenedDesc);
            if (p.IlluminationAviable) Field("IlluminationDesc", T._("光照"), p.IlluminationDesc);
        }

        /// <summary>
        /// Mode 1: one upper and one lower limit; mode 2: up to three upper and two lower levels
        /// (a level holding the unused sentinel is not set); any other mode: no alarm.
        /// </summary>
        private void ShowAlarms()
        {
            Section(T._("报警设置"));
            // Modes other than 1 and 2 add one no-alarm row. The method then carries on, so with a
            // second sensor its limits are still listed.
            if (p.AlarmModeTempValue != 1 && p.AlarmModeTempValue != 2)
            {
                Field("AlarmModeTempDesc", T._("报警设置"), T._("无报警"));
            }
            // Mode 2 gives 3 upper levels and, through Math.Min below, 2 lower ones. Mode 1 gives
            // 1 of each. Any other mode gives 0, and both loops are skipped.
            int levels = p.AlarmModeTempValue == 2 ? 3 : p.AlarmModeTempValue == 1 ? 1 : 0;
            // Upper levels run from the last index down, so in mode 2 the rows are labelled 3, 2,
            // 1 in that order (i + 1 is appended to the label).
            for (int i = levels - 1; i >= 0; i--)
            {
                // A level equal to the sensor's unused sentinel gets no row and leaves no gap.
                if (p.UpperLimitTempValue[i] == Public.UnsedUpperSensor1(p)) continue;
                Alarm("UpperLimitTemp" + i, T._("高于") + (i + 1), p.UpperLimitTempValue[i], Public.Sensor1Unit,
                    p.AlarmDelayUpperTempDesc[i], p.AlarmStatusUpTempDesc[i], p.TotalTimeUpTempDesc[i], p.AlarmEventUpTemp[i]);
            }
            // The ideal-zone row sits between the upper and lower levels, in mode 2 only.
            if (p.AlarmModeTempValue == 2) Field("ReasonableTimeTempDSC", T._("理想区域"), p.ReasonableTimeTempDSC);
            // Lower levels run upward from index 0; the third array slot is never shown.
            for (int i = 0; i < Math.Min(levels, 2); i++)
            {
                if (p.LowerLimitTempValue[i] == Public.UnsedLowerSensor1(p)) continue;
                Alarm("LowerLimitTemp" + i, T._("低于") + (i + 1), p.LowerLimitTempValue[i], Public.Sensor1Unit,
                    p.AlarmDelayLowerTempDesc[i], p.AlarmStatusDownTempDesc[i], p.TotalTimeDownTempDesc[i], p.AlarmEventDownTemp[i]);
            }
            // Second-sensor alarms use index 0 only and carry no level number in their labels.
            if (!HasSensor2) return;
            if (p.UpperLimitHumiValue[0] != Public.UnsedUpperSensor2(p))
                Alarm("UpperLimitHumi0", T._("高于"), p.UpperLimitHumiValue[0], Public.Sensor2Unit,
                    p.AlarmDelayUpperHumiDesc[0], p.AlarmStatusUpHumiDesc[0], p.TotalTimeUpHumiDesc[0], p.AlarmEventUpHumi[0]);
            if (p.LowerLimitHumiValue[0] != Public.UnsedLowerSensor2(p))
                Alarm("LowerLimitHumi0", T._("低于"), p.LowerLimitHumiValue[0], Public.Sensor2Unit,
                    p.AlarmDelayLowerHumiDesc[0], p.AlarmStatusDownHumiDesc[0], p.TotalTimeDownHumiDesc[0], p.AlarmEventDwonHumi[0]);
        }

        private void Alarm(string name, string label, float limit, string unit, string delay, string status, string totalTime, int events)
        {
            // Each alarm starts on a fresh row, so its limit field and status field share one row.
            NewRow();
            // the alarm delay (a serial logger keeps none), the time beyond the limit and the count
            // of events (worked out for USB loggers only): USB loggers only
            bool usb = p.DeviceProtocolMode == Enums.ProtocolMode.USB;
            // The limit is formatted with Default.OneDecimalPoint and followed by the unit; a USB
            // logger appends two spaces and the delay text.
            Field(name, label, limit.ToString(Default.OneDecimalPoint) + unit + (usb ? "  " + T._("报警延迟") + ": " + delay : ""));
            Field(name + "Status", T._("报警状态"), status + (usb ? "  " + T._("超限时长") + ": " + totalTime + "  " + T._("超限次数") + ": " + events : ""));
        }

        private void ShowStatistics()
        {
            Section(T._("统计信息"));
            // Fields pair left and right in order, so the count and the readings fall on the left
            // and the record times on the right. Without MKT, the first-alarm fields shift one
            // place.
            Field("RecordsNumberActual", T._("已记录次数"), p.RecordsNumberActual.ToString());
            Field("FirstRecordTimeDSC", T._("首条记录时间"), p.FirstRecordTimeDSC);
            Field("MaxTemDSC", T._("最大值"), Readings(p.MaxTemValue, p.MaxTemDSC, p.MaxHumiValue, p.MaxHumiDSC));
            // Where the logger reports how it actually stopped, that text follows the last record
            // time in parentheses.
            Field("LastRecordTIimeDSC", T._("末条记录时间"), p.LastRecordTIimeDSC + (p.StopModeActualAvailable ? "(" + p.StopModeActualDesc + ")" : ""));
            Field("MinTemDSC", T._("最小值"), Readings(p.MinTemValue, p.MinTemDSC, p.MinHumiValue, p.MinHumiDSC));
            Field("ElapsedTimeDesc", T._("持续时间"), p.ElapsedTimeDesc);
            Field("AverageTemDSC", T._("平均值"), Readings(p.AverageTemValue, p.AverageTemDSC, p.AverageHumiValue, p.AverageHumiDSC));
            if (p.MKTAvailable) Field("MKTDSC", T._("平均动力学温度(MKT)"), Reading(p.MKTValue, p.MKTDSC, Public.Sensor1Unit));
            Field("FirstTiggeredTempDSC", T._("首次报警") + "(" + Public.Sensor1Name + ")", p.FirstTiggeredTempDSC);
            if (HasSensor2) Field("FirstTiggeredHumiDSC", T._("首次报警") + "(" + Public.Sensor2Name + ")", p.FirstTiggeredHumiDSC);
        }

        private string Readings(float temp, string tempText, float humi, string humiText)
        {
            string text = Reading(temp, tempText, Public.Sensor1Unit);
            // With a second sensor both readings share one value as "T / H", each with its own
            // unit or "--".
            return HasSensor2 ? text + " / " + Reading(humi, humiText, Public.Sensor2Unit) : text;
        }

        /// <summary>
        /// "--" for a statistic the logger could not work out (no reading, or a sentinel).
        /// </summary>
        private string Reading(float value, string text, string unit)
        {
            // Exact float comparison against the error value and the first sensor's unused
            // sentinels, applied to second-sensor values as well. Text "25.3" with unit U gives
            // "25.3U".
            if (value == Default.ErrorValueSoftware || value == Public.UnsedUpperSensor1(p) || value == Public.UnsedLowerSensor1(p)
                || text == "" || text == Default.NotApplicable)
                return "--";
            return text + unit;
        }

        /// <summary>
        /// 0 when the next field starts a row, 2 when it fills the right half. Field flips it and
        /// NewRow brings it back to 0.
        /// </summary>
        private int column;

        private void NewRow()
        {
            // Pads a half-filled row with an empty pair, whose Field call brings column back to 0.
            if (column != 0) Field(null, "", "");
        }

        private void Section(string title)
        {
            NewRow();
            var label = new Label { Text = title, AutoSize = true, Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold), Padding = new Padding(0, 8, 0, 2) };
            grid.Controls.Add(label);
            // Spanning all four columns, the title takes a whole row. It leaves column unchanged,
            // and NewRow has just set it to 0.
            grid.SetColumnSpan(label, 4);
        }

        /// <summary>
        /// A label and its value; two to a row. The value's control is named "lbl" + name.
        /// </summary>
        private void Field(string name, string label, string value)
        {
            // An empty label, as NewRow's padding uses, gets no colon.
            grid.Controls.Add(new Label { Text = label == "" ? "" : label + ":", AutoSize = true });
            // UseMnemonic is off, so an ampersand in a value, such as the " & " between sensor
            // names, shows as is instead of underlining the next letter. A null name yields the
            // control name "lbl".
            grid.Controls.Add(new Label { Name = "lbl" + name, Text = value, AutoSize = true, UseMnemonic = false });
            // Toggles between 0 and 2: after a row's first field column is 2, after its second it
            // is 0 again.
            column = 2 - column;
        }
    }
}
