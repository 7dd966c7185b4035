using System;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Utils;

namespace LanroVel.Forms.FDA.User
{
    /// <summary>
    /// The logged-in user and the change of their password, checked against the old one and the
    /// security policy. When the change is required, leaving the dialog without it logs the user
    /// out and ends the program.
    /// </summary>
    public class UserInfo : Dialog
    {
        internal readonly TextBox txtOldPassword;
        internal readonly TextBox txtNewPassword;
        internal readonly TextBox txtConfirm;
        internal readonly Button btnChange;
        private readonly bool mustChangePassword;
        private bool changed;

        public UserInfo(bool mustChangePassword) : base(T._("用户信息"))
        {
            this.mustChangePassword = mustChangePassword;
            AddRow(T._("用户名"), new Label { Text = Public.LoginUser.Username });
            AddRow(T._("姓名"), new Label { Text = Public.LoginUser.Fullname });
            AddRow(T._("类型"), new Label { Text = T._(Public.LoginUser.Type) });
            txtOldPassword = AddPasswordRow(T._("原密码"));
            txtNewPassword = AddPasswordRow(T._("新密码"));
            txtConfirm = AddPasswordRow(T._("确认密码"));
            btnChange = AddButton(T._("修改密码"), btnChange_Click);
            FormClosed += (sender, e) =>
            {
                if (this.mustChangePassword && !changed)
                {
                    logger.Info(Actions.LOGOUT, T._("未修改密码，退出系统"));
                    Environment.Exit(0);
                }
            };
        }

        private void btnChange_Click(object sender, EventArgs e)
        {
            string error = CheckNewPassword(txtNewPassword.Text, txtConfirm.Text);
            if (Db.GetDb().CheckLogin(Public.LoginUser.Username, txtOldPassword.Text) == null)
            {
                error = T._("原密码错误");
            }
            else if (error == null && txtNewPassword.Text == txtOldPassword.Text)
            {
                error = T._("新密码不能与原密码相同");
            }
            if (error != null)
            {
                lblStatus.Text = error;
                return;
            }
            Db.GetDb().ChangePassword(Public.LoginUser, txtNewPassword.Text);
            logger.Info(Actions.SYSTEM_EVENT, T._("修改密码"));
            changed = true;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
