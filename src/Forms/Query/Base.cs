using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;
using Message = LanroVel.Utils.Message;

namespace LanroVel.Forms.Query
{
    /// <summary>
    /// 历史数据：按时间段和编号查询保存的数据，打开选中的几组
    /// </summary>
    public class Base : Form
    {
        /// <summary>
        /// 打开的数据和它们的 id
        /// </summary>
        public event Action<List<Parameters>, List<int>> EQueryDataLoaded;

        internal readonly DateTimePicker dtpFrom = new DateTimePicker(), dtpTo = new DateTimePicker();
        internal readonly TextBox txtSerialNum = new TextBox();
        internal readonly Button btnQuery = new Button(), btnOpen = new Button();
        internal readonly DataGridView dgvResult = new DataGridView();

        public Base()
        {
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
            dtpFrom.Value = DateTime.Today.AddMonths(-1);
            dtpTo.Value = DateTime.Today.AddDays(1);
            btnQuery.Text = T._("查询");
            btnQuery.Click += (s, e) => QueryData();
            btnOpen.Text = T._("打开");
            btnOpen.Click += (s, e) => OpenSelected();
            tools.Controls.AddRange(new Control[] {
                new Label { Text = T._("从"), AutoSize = true, Margin = new Padding(3, 8, 0, 0) }, dtpFrom,
                new Label { Text = T._("到"), AutoSize = true, Margin = new Padding(3, 8, 0, 0) }, dtpTo,
                new Label { Text = T._("编号"), AutoSize = true, Margin = new Padding(3, 8, 0, 0) }, txtSerialNum, btnQuery, btnOpen });

            dgvResult.Dock = DockStyle.Fill;
            dgvResult.ReadOnly = true;
            dgvResult.AllowUserToAddRows = false;
            dgvResult.RowHeadersVisible = false;
            dgvResult.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvResult.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvResult.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) OpenSelected(); };
            Controls.Add(dgvResult);
            Controls.Add(tools);
        }

        /// <summary>
        /// 查询时间段内（有记录落在其中）、编号相符（空为全部）的数据
        /// </summary>
        private void QueryData()
        {
            DataTable found = Db.GetDb().QueryData(dtpFrom.Value, dtpTo.Value, txtSerialNum.Text.Trim());
            DataTable table = new DataTable();
            table.Columns.Add("id", typeof(int));
            table.Columns.Add(T._("编号"));
            table.Columns.Add(T._("型号"));
            table.Columns.Add(T._("开始时间"));
            table.Columns.Add(T._("结束时间"));
            table.Columns.Add(T._("记录条数"), typeof(int));
            foreach (DataRow row in found.Rows)
            {
                table.Rows.Add(Convert.ToInt32(row["id"]), row["serial_num"], row["model_desc"],
                    Convert.ToDateTime(row["first_time"]).ToString(Default.DateTimeFormat),
                    Convert.ToDateTime(row["last_time"]).ToString(Default.DateTimeFormat), Convert.ToInt32(row["record_count"]));
            }
            dgvResult.DataSource = table;
            dgvResult.Columns["id"].Visible = false;
        }

        /// <summary>
        /// 读出选中的数据并报告
        /// </summary>
        private void OpenSelected()
        {
            List<Parameters> parameters = new List<Parameters>();
            List<int> ids = new List<int>();
            foreach (DataGridViewRow row in dgvResult.Rows)
            {
                if (!row.Selected) continue;
                int id = (int)row.Cells["id"].Value;
                ids.Add(id);
                parameters.Add(Db.GetDb().LoadData(id));
            }
            if (ids.Count == 0)
            {
                Message.ShowInfo(T._("请选择数据"));
                return;
            }
            if (EQueryDataLoaded != null) EQueryDataLoaded(parameters, ids);
        }
    }
}
