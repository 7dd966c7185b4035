using System;
using System.Linq;
using System.Windows.Forms;
using LanroVel.Audit;
using LanroVel.Models;
using LanroVel.Utils;

namespace LanroVel.Forms.FDA.User
{
    /// <summary>
    /// Tells whether the first admin account was saved.
    /// </summary>
    public delegate void addUserResult(bool result);

    /// <summary>
    /// Asks for the first admin account when the compliance module starts without one. The admin
    /// holds every permission and chose the password, so need not change it at the first login.
    /// </summary>
    public class AddAdmin : Dialog
    {
        public event addUserResult delegateAddUser;

        internal readonly TextBox txtUsername;
        internal readonly TextBox txtFullname;
        internal readonly TextBox txtPassword;
        internal readonly TextBox txtConfirm;
        internal readonly Button btnSave;

        public AddAdmin() : base(T._("设置管理员账号"))
        {
            txtUsername = AddRow(T._("用户名"), new TextBox());
            txtFullname = AddRow(T._("姓名"), new TextBox());
            txtPassword = AddPasswordRow(T._("密码"));
            txtConfirm = AddPasswordRow(T._("确认密码"));
            btnSave = AddButton(T._("保存"), btnSave_Click);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string error = txtUsername.Text.Trim() == "" ? T._("请输入用户名") : CheckNewPassword(txtPassword.Text, txtConfirm.Text);
            if (error != null)
            {
                lblStatus.Text = error;
                return;
            }
            var admin = new Account
            {
                Username = txtUsername.Text.Trim(),
                Fullname = txtFullname.Text.Trim(),
                Type = EnumAccountType.admin.ToString(),
                Permissions = Enum.GetNames(typeof(Permissions)).ToList(),
            };
            Db.GetDb().AddUser(admin, txtPassword.Text);
            delegateAddUser?.Invoke(true);
        }
    }
}
