using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;

namespace LanroVel.Forms.Misc
{
    /// <summary>
    /// 上传云端: finds saved data sets, uploads the chosen ones to the cloud platform with the
    /// cloud settings in force and shows each one's result.
    /// </summary>
    public class Upload : Form
    {
        internal readonly DateTimePicker dtpFrom = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Value = DateTime.Today.AddMonths(-1), Location = new Point(50, 12), Width = 140 };
        internal readonly DateTimePicker dtpTo = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Value = DateTime.Today.AddDays(1), Location = new Point(220, 12), Width = 140 };
        internal readonly TextBox txtSerial = new TextBox { Location = new Point(440, 12), Width = 120 };
        internal readonly Button btnQuery = new Button { Text = T._("查询"), Location = new Point(580, 10) };
        internal readonly DataGridView dgvData = new DataGridView { Location = new Point(12, 44), Size = new Size(736, 320), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
        internal readonly Button btnUpload = new Button { Text = T._("上传"), Location = new Point(12, 376), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
        internal readonly Label lblResult = new Label { Location = new Point(100, 381), AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
        /// <summary>The data sets found, with the columns "choose" and "result".</summary>
        internal DataTable data;

        public Upload()
        {
            Text = T._("上传云端");
            ClientSize = new Size(760, 410);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Text = T._("从"), Location = new Point(12, 16), AutoSize = true });
            Controls.Add(new Label { Text = T._("至"), Location = new Point(196, 16), AutoSize = true });
            Controls.Add(new Label { Text = T._("序列号"), Location = new Point(380, 16), AutoSize = true });
            Controls.AddRange(new Control[] { dtpFrom, dtpTo, txtSerial, btnQuery, dgvData, btnUpload, lblResult });

            dgvData.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "choose", HeaderText = T._("选择"), Width = 50 });
            string[,] columns = { { "serial_num", T._("序列号") }, { "model_desc", T._("型号") }, { "first_time", T._("开始时间") }, { "last_time", T._("结束时间") }, { "record_count", T._("记录数") }, { "result", T._("结果") } };
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                var column = new DataGridViewTextBoxColumn { DataPropertyName = columns[i, 0], HeaderText = columns[i, 1], ReadOnly = true, Width = 110 };
                if (columns[i, 0].EndsWith("_time"))
                    column.DefaultCellStyle.Format = Default.DateTimeFormat;
                dgvData.Columns.Add(column);
            }
            btnQuery.Click += btnQuery_Click;
            btnUpload.Click += btnUpload_Click;
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            data = Db.GetDb().QueryData(dtpFrom.Value, dtpTo.Value, txtSerial.Text.Trim());
            data.Columns.Add("choose", typeof(bool));
            data.Columns.Add("result", typeof(string));
            foreach (DataRow row in data.Rows)
            {
                row["choose"] = false;
            }
            dgvData.DataSource = data;
            lblResult.Text = string.Format(T._("共 {0} 条数据"), data.Rows.Count);
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (data == null) return;
            dgvData.EndEdit();
            int succeeded = 0, failed = 0;
            Cursor = Cursors.WaitCursor;
            foreach (DataRow row in data.Rows)
            {
                if (!(bool)row["choose"]) continue;
                int id = Convert.ToInt32(row["id"]);
                Parameters p = Db.GetDb().LoadData(id);
                if (HttpHelper.AutoUploadFile(new List<Parameters> { p }, Public.uploadConf, id, p.SerialNum))
                {
                    row["result"] = T._("上传成功");
                    succeeded++;
                }
                else
                {
                    row["result"] = T._("上传失败");
                    failed++;
                }
            }
            Cursor = Cursors.Default;
            lblResult.Text = succeeded + failed == 0 ? T._("请选择要上传的数据") : string.Format(T._("上传成功 {0} 条，失败 {1} 条"), succeeded, failed);
            logger.Info(Actions.SYSTEM_EVENT, lblResult.Text);
        }
    }
}
