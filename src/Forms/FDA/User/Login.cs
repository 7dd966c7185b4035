using System;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Models;
using LanroVel.Utils;

namespace LanroVel.Forms.FDA.User
{
    /// <summary>
    /// The compliance module's login, at start and when the program is locked. A wrong password
    /// is refused on the status line and logged; leaving the dialog without a login ends the
    /// program.
    /// </summary>
    public class Login : Dialog
    {
        internal readonly TextBox txtUsername;
        internal readonly TextBox txtPassword;
        internal readonly Button btnLogin;
        private bool loggedIn;

        public Login() : base(T._("用户登录"))
        {
            txtUsername = AddRow(T._("用户名"), new TextBox());
            txtPassword = AddPasswordRow(T._("密码"));
            btnLogin = AddButton(T._("登录"), btnLogin_Click);
            Default.SecurityPolicy = Db.ReadSecurityPolicy();
            FormClosed += (sender, e) =>
            {
                if (!loggedIn) Environment.Exit(0);
            };
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            Account account = Db.GetDb().CheckLogin(txtUsername.Text, txtPassword.Text);
            if (account == null)
            {
                lblStatus.Text = T._("用户名或密码错误");
                Db.GetDb().AddLog(txtUsername.Text, Actions.LOGIN.ToString(), T._("登录失败：用户名或密码错误"), 0);
                txtPassword.Clear();
                return;
            }
            loggedIn = true;
            Public.LoginUser = account;
            logger.Info(Actions.LOGIN, T._("登录成功"));
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
