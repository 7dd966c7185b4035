using System;
using System.Drawing;
using System.Windows.Forms;
using LanroVel.Consts;

namespace LanroVel.Forms.Misc
{
    /// <summary>
    /// 读取数据: the progress of a read, moved by the monitors from their threads; Cancel asks
    /// the monitor to stop, which then completes the read and MainForm closes this dialog.
    /// </summary>
    public class DownloadProgress : Form
    {
        public event Action EDownloadCancel;

        private readonly ProgressBar pbarProgress = new ProgressBar { Name = "pbarProgress", Location = new Point(12, 40), Size = new Size(360, 23) };
        private readonly Label lblMessage = new Label { Name = "lblMessage", Location = new Point(12, 12), Size = new Size(360, 20), Text = T._("正在读取数据...") };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Location = new Point(297, 75), Text = T._("取消") };

        public DownloadProgress()
        {
            Text = T._("读取数据");
            Font = Default.EnFont;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ClientSize = new Size(384, 110);
            btnCancel.Click += (s, e) =>
            {
                btnCancel.Enabled = false;
                lblMessage.Text = T._("正在取消...");
                EDownloadCancel?.Invoke();
            };
            Controls.AddRange(new Control[] { lblMessage, pbarProgress, btnCancel });
        }

        /// <summary>
        /// Shows current of total records read; callable from any thread.
        /// </summary>
        public void Progress(int current, int total, string message)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int, int, string>(Progress), current, total, message);
                return;
            }
            pbarProgress.Maximum = Math.Max(total, 1);
            pbarProgress.Value = Math.Max(0, Math.Min(current, pbarProgress.Maximum));
            if (btnCancel.Enabled)
                lblMessage.Text = string.Format(T._("正在读取数据 {0}/{1}"), current, total);
        }
    }
}
