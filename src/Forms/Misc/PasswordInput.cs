using System.Drawing;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Utils;
using Message = LanroVel.Utils.Message;

namespace LanroVel.Forms.Misc
{
    /// <summary>
    /// Asks for a logger's password: OK closes it only when the password entered is the
    /// device's; a wrong one is refused and logged under the action it guards.
    /// </summary>
    public class PasswordInput : Form
    {
        private readonly string devicePassword;
        private readonly Actions action;
        private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Location = new Point(12, 36), Width = 260, UseSystemPasswordChar = true };
        private readonly Button btnOK = new Button { Name = "btnOK", Location = new Point(116, 70), Text = T._("确定") };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Location = new Point(197, 70), Text = T._("取消"), DialogResult = DialogResult.Cancel };

        public PasswordInput(string prompt, string devicePassword, Actions action)
        {
            this.devicePassword = devicePassword;
            this.action = action;
            Text = T._("设备密码");
            Font = Default.EnFont;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(284, 105);
            var lblPrompt = new Label { Name = "lblPrompt", Location = new Point(12, 12), AutoSize = true, Text = prompt };
            btnOK.Click += (s, e) => CheckPassword();
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblPrompt, txtPassword, btnOK, btnCancel });
        }

        private void CheckPassword()
        {
            if (txtPassword.Text == devicePassword)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            logger.Info(action, T._("设备密码错误"));
            Message.ShowWarning(T._("密码错误, 请重新输入"));
            txtPassword.SelectAll();
            txtPassword.Focus();
        }
    }
}
