/*
 * Shows audit-log rows in a grid, queried by time range and user name. The query runs when the
 * button is clicked and again each time the form becomes visible, and each run reads the current
 * picker and user values.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Utils;

namespace LanroVel.Forms.FDA.AuditTrail
{
    /// <summary>
    /// The audit trail, embedded in MainForm: the log rows of a time range, of one user or all.
    /// </summary>
    public class Manage : Form
    {
        /// <summary>
        /// The default range covers the whole of today, from 00:00:00 to 23:59:59.
        /// </summary>
        internal readonly DateTimePicker dtpFrom = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = Default.DateTimeFormat, Width = 160, Value = DateTime.Today };
        internal readonly DateTimePicker dtpTo = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = Default.DateTimeFormat, Width = 160, Value = DateTime.Today.AddDays(1).AddSeconds(-1) };
        internal readonly ComboBox cboUser = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly Button btnQuery = new Button { Text = T._("查询"), AutoSize = true };
        /// <summary>
        /// AutoGenerateColumns is off, so only the four columns added below appear, each bound by
        /// DataPropertyName to a field of the query result.
        /// </summary>
        internal readonly DataGridView dgvLogs = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect
        };

        public Manage()
        {
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            var filter = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            filter.Controls.AddRange(new Control[] {
                new Label { Text = T._("开始时间"), AutoSize = true, Anchor = AnchorStyles.Left }, dtpFrom,
                new Label { Text = T._("结束时间"), AutoSize = true, Anchor = AnchorStyles.Left }, dtpTo,
                new Label { Text = T._("用户"), AutoSize = true, Anchor = AnchorStyles.Left }, cboUser, btnQuery });
            dgvLogs.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = T._("时间"), DataPropertyName = "created_at", DefaultCellStyle = { Format = Default.DateTimeFormat } });
            dgvLogs.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = T._("用户"), DataPropertyName = "username" });
            dgvLogs.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = T._("操作"), DataPropertyName = "action" });
            dgvLogs.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = T._("详情"), DataPropertyName = "details", FillWeight = 300 });
            // The grid is added before the filter bar because WinForms docks the last-added
            // control first: the bar takes the top and the grid fills the rest.
            Controls.Add(dgvLogs);
            Controls.Add(filter);
            // A blank first entry is selected by default, so the first query runs with an empty
            // user name.
            cboUser.Items.Add("");
            foreach (DataRow row in Db.GetDb().GetAllUsers().Rows)
            {
                cboUser.Items.Add(row["username"].ToString());
            }
            cboUser.SelectedIndex = 0;
            btnQuery.Click += (sender, e) => LoadLogs();
            VisibleChanged += (sender, e) =>
            {
                // Hiding the form also fires VisibleChanged; this check skips the query then.
                if (Visible) LoadLogs();
            };
        }

        private void LoadLogs()
        {
            dgvLogs.DataSource = Db.GetDb().QueryLogs(dtpFrom.Value, dtpTo.Value, cboUser.Text);
        }
    }
}
