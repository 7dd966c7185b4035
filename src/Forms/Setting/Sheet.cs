using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;
using Message = LanroVel.Utils.Message;

namespace LanroVel.Forms.Setting
{
    /// <summary>
    /// 设置参数: what the USB and the serial setting forms share. Shows the settable fields the
    /// model offers, checks each entry against what a logger accepts and, when all pass, copies
    /// them into the parameters and raises EShowSetParameters(p, 0); the monitor writes them to
    /// the logger. An entry that does not pass is refused with a warning and nothing is raised.
    /// An embedded form: MainForm adds it to its container.
    /// </summary>
    public class Sheet : Form
    {
        public event Action<Parameters, int> EShowSetParameters;

        // What the loggers accept.
        private const int MaxInterval = 86400, MaxDelay = 1440, MaxTravelNum = 65535, MaxTravelDesc = 32;
        private const float MinTemp = -200, MaxTemp = 200, MinHumi = 0, MaxHumi = 100;
        private static readonly Regex SerialNumRule = new Regex("^[0-9A-Za-z]{1,10}$");
        private static readonly Regex PasswordRule = new Regex("^[0-9A-Za-z]{1,8}$");

        protected readonly Parameters p;
        private readonly TableLayoutPanel grid = new TableLayoutPanel();
        private readonly TextBox txtInterval, txtDelay, txtTravelNum, txtTravelDesc, txtSerialNum, txtPassword;
        private readonly ComboBox cboStartMode, cboTimeZone, cboStopMode;
        private readonly DateTimePicker dtpStartTime;
        private readonly CheckBox chkPassword;
        private readonly List<Limit> limits = new List<Limit>();
        private readonly bool delaysSettable;
        private string error;

        /// <summary>
        /// One alarm limit and its delay. Limits are listed from the lowest to the highest, so
        /// each sensor's limits that are set must rise along the list. An optional level left
        /// empty is not set (the unused sentinel).
        /// </summary>
        private class Limit
        {
            public TextBox Value, Delay;
            public float[] Values;
            public int[] Delays;
            public int Index;
            public string Label;
            public bool Optional, Sensor2;
            public float Unused;
        }

        public Sheet(Parameters p, bool serialNumSettable, bool delaysSettable)
        {
            this.p = p;
            this.delaysSettable = delaysSettable;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            Font = Default.EnFont;
            grid.Dock = DockStyle.Fill;
            grid.AutoScroll = true;
            grid.ColumnCount = 4;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };
            var btnSave = new Button { Name = "btnSave", Text = T._("保存设置"), AutoSize = true };
            btnSave.Click += Save;
            buttons.Controls.Add(btnSave);
            Controls.Add(grid);
            Controls.Add(buttons);

            txtInterval = Box("txtInterval", T._("记录间隔(秒)"), p.IntervalValue.ToString());
            if (p.StartModelAvailable)
            {
                cboStartMode = Choice("cboStartMode", T._("启动模式"), new[] { T._("按键启动"), T._("立即启动"), T._("定时启动") }, p.StartModelValue);
                dtpStartTime = new DateTimePicker { Name = "dtpStartTime", Format = DateTimePickerFormat.Custom, CustomFormat = Default.DateTimeFormat };
                dtpStartTime.Value = p.StartTimeValue > DateTime.Now ? p.StartTimeValue : DateTime.Now.AddHours(1);
                dtpStartTime.Enabled = cboStartMode.SelectedIndex == 2;
                cboStartMode.SelectedIndexChanged += (s, e) => dtpStartTime.Enabled = cboStartMode.SelectedIndex == 2;
                Row(T._("定时启动时间"), dtpStartTime);
            }
            if (delaysSettable)
                txtDelay = Box("txtDelay", T._("启动延时(分钟)"), p.DelayTimeValue.ToString());

            int levels = p.AlarmModeTempValue == 2 ? 3 : p.AlarmModeTempValue == 1 ? 1 : 0;
            for (int i = Math.Min(levels, 2) - 1; i >= 0; i--)
                AddLimit("LowerTemp", T._("低于") + (i + 1), p.LowerLimitTempValue, p.AlarmDelayLowerTempValue, i, Public.UnsedLowerSensor1(p), false);
            for (int i = 0; i < levels; i++)
                AddLimit("UpperTemp", T._("高于") + (i + 1), p.UpperLimitTempValue, p.AlarmDelayUpperTempValue, i, Public.UnsedUpperSensor1(p), false);
            if (p.Sensor2AlarmAviable)
            {
                AddLimit("LowerHumi", T._("低于"), p.LowerLimitHumiValue, p.AlarmDelayLowerHumiValue, 0, Public.UnsedLowerSensor2(p), true);
                AddLimit("UpperHumi", T._("高于"), p.UpperLimitHumiValue, p.AlarmDelayUpperHumiValue, 0, Public.UnsedUpperSensor2(p), true);
            }

            if (p.TimeZoneAvailable)
            {
                var zones = new List<string>();
                for (int minutes = -720; minutes <= 840; minutes += 30)
                    zones.Add(string.Format("UTC{0}{1:00}:{2:00}", minutes < 0 ? "-" : "+", Math.Abs(minutes) / 60, Math.Abs(minutes) % 60));
                cboTimeZone = Choice("cboTimeZone", T._("时区"), zones.ToArray(), (p.TimeZoneValue + 720) / 30);
            }
            if (p.StopModeSetAvailable)
                cboStopMode = Choice("cboStopMode", T._("停止模式"), new[] { T._("记满停止"), T._("按键停止"), T._("软件停止") }, p.StopModeSetValue);
            if (p.TravelNumAvailable)
                txtTravelNum = Box("txtTravelNum", T._("行程编码"), p.TravelNum);
            txtTravelDesc = Box("txtTravelDesc", T._("行程描述"), p.TravelDesc);
            txtTravelDesc.MaxLength = MaxTravelDesc;
            txtSerialNum = Box("txtSerialNum", T._("序列号"), p.SerialNum);
            txtSerialNum.ReadOnly = !serialNumSettable;
            txtPassword = Box("txtPassword", T._("设备密码"), p.Password, false);
            chkPassword = new CheckBox { Name = "chkPassword", Text = T._("启用设备密码"), AutoSize = true, Checked = p.PasswordAllowValue == 1 };
            grid.Controls.Add(chkPassword);
            grid.SetColumnSpan(chkPassword, 2);
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.Enabled = chkPassword.Checked;
            chkPassword.CheckedChanged += (s, e) => txtPassword.Enabled = chkPassword.Checked;
        }

        /// <summary>
        /// A label and its entry; an entry spanning the row's rest, or two to a row.
        /// </summary>
        private void Row(string label, Control control, bool wholeRow = true)
        {
            grid.Controls.Add(new Label { Text = label, AutoSize = true, Padding = new Padding(0, 4, 0, 0) });
            grid.Controls.Add(control);
            if (wholeRow) grid.SetColumnSpan(control, 3);
        }

        private TextBox Box(string name, string label, string text, bool wholeRow = true)
        {
            var box = new TextBox { Name = name, Text = text, Width = 160 };
            Row(label, box, wholeRow);
            return box;
        }

        private ComboBox Choice(string name, string label, string[] items, int index)
        {
            var choice = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            choice.Items.AddRange(items);
            choice.SelectedIndex = index >= 0 && index < items.Length ? index : 0;
            Row(label, choice);
            return choice;
        }

        private void AddLimit(string name, string label, float[] values, int[] delays, int index, float unused, bool sensor2)
        {
            string unit = sensor2 ? Public.Sensor2Unit : Public.Sensor1Unit;
            var limit = new Limit { Values = values, Delays = delays, Index = index, Label = label + "(" + unit + ")", Optional = index > 0, Sensor2 = sensor2, Unused = unused };
            limit.Value = Box("txt" + name + index, limit.Label, values[index] == unused ? "" : values[index].ToString(Default.OneDecimalPoint, CultureInfo.InvariantCulture), false);
            if (delaysSettable)
                limit.Delay = Box("txtDelay" + name + index, T._("报警延迟(分钟)"), delays[index].ToString(), false);
            limits.Add(limit);
        }

        /// <summary>
        /// The entry as a number from min to max (whole when asked); the first entry that is not
        /// sets the error shown.
        /// </summary>
        private double Number(TextBox box, string label, double min, double max, bool whole)
        {
            double value;
            if (!double.TryParse(box.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || value < min || value > max || (whole && value != Math.Floor(value)))
            {
                if (error == null)
                    error = string.Format(T._("{0}: 请输入 {1} 到 {2} 之间的{3}"), label, min, max, whole ? T._("整数") : T._("数值"));
                box.Focus();
            }
            return value;
        }

        private void Save(object sender, EventArgs e)
        {
            error = null;
            var apply = new List<Action>();

            int interval = (int)Number(txtInterval, T._("记录间隔(秒)"), 1, MaxInterval, true);
            apply.Add(() => p.IntervalValue = interval);
            if (cboStartMode != null)
            {
                int mode = cboStartMode.SelectedIndex;
                DateTime start = dtpStartTime.Value;
                if (mode == 2 && start <= DateTime.Now && error == null)
                    error = T._("定时启动时间必须晚于当前时间");
                apply.Add(() => { p.StartModelValue = mode; if (mode == 2) p.StartTimeValue = start; });
            }
            if (txtDelay != null)
            {
                int delay = (int)Number(txtDelay, T._("启动延时(分钟)"), 0, MaxDelay, true);
                apply.Add(() => p.DelayTimeValue = delay);
            }

            float? previous = null, previousSensor2 = null;
            foreach (Limit limit in limits)
            {
                Limit l = limit;
                if (l.Optional && l.Value.Text.Trim() == "")
                {
                    apply.Add(() => l.Values[l.Index] = l.Unused);
                    continue;
                }
                float value = (float)Math.Round(Number(l.Value, l.Label, l.Sensor2 ? MinHumi : MinTemp, l.Sensor2 ? MaxHumi : MaxTemp, false), 1);
                int alarmDelay = l.Delay == null ? l.Delays[l.Index] : (int)Number(l.Delay, l.Label + " " + T._("报警延迟(分钟)"), 0, MaxDelay, true);
                float? below = l.Sensor2 ? previousSensor2 : previous;
                if (below != null && value <= below && error == null)
                    error = string.Format(T._("{0}: 下限必须小于上限, 各级报警值须依次升高"), l.Label);
                if (l.Sensor2) previousSensor2 = value; else previous = value;
                apply.Add(() => { l.Values[l.Index] = value; l.Delays[l.Index] = alarmDelay; });
            }

            if (cboTimeZone != null)
            {
                int zone = cboTimeZone.SelectedIndex * 30 - 720;
                apply.Add(() => p.TimeZoneValue = zone);
            }
            if (cboStopMode != null)
            {
                int stop = cboStopMode.SelectedIndex;
                apply.Add(() => p.StopModeSetValue = stop);
            }
            if (txtTravelNum != null)
            {
                int travel = (int)Number(txtTravelNum, T._("行程编码"), 0, MaxTravelNum, true);
                apply.Add(() => p.TravelNum = travel.ToString());
            }
            string description = txtTravelDesc.Text.Trim();
            apply.Add(() => p.TravelDesc = description);
            string serial = txtSerialNum.Text.Trim();
            if (!txtSerialNum.ReadOnly)
            {
                if (!SerialNumRule.IsMatch(serial) && error == null)
                    error = T._("序列号: 请输入 1 到 10 位字母或数字");
                apply.Add(() => p.SerialNum = serial);
            }
            bool passwordOn = chkPassword.Checked;
            string password = txtPassword.Text;
            if (passwordOn && !PasswordRule.IsMatch(password) && error == null)
                error = T._("设备密码: 请输入 1 到 8 位字母或数字");
            apply.Add(() => { p.PasswordAllowValue = passwordOn ? 1 : 0; if (passwordOn) p.Password = password; });

            if (error != null)
            {
                Message.ShowWarning(error);
                return;
            }
            apply.ForEach(a => a());
            EShowSetParameters?.Invoke(p, 0);
        }
    }
}
