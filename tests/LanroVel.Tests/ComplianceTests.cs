/*
 * Exercises the compliance module's permission, password, login, inactivity lock, audit log and
 * policy rules through Account, Db and the forms, clicking buttons with PerformClick and reading
 * status labels. The constructor switches the module on. Tests then change the shared statics
 * Public.LoginUser and Default.SecurityPolicy and write users and logs to the real database.
 * Dispose deletes the users made and puts the statics and the stored policy back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LanroVel.Audit;
using LanroVel.Conf;
using LanroVel.Consts;
using LanroVel.Forms.FDA;
using LanroVel.Forms.FDA.AuditTrail;
using LanroVel.Forms.FDA.User;
using LanroVel.Models;
using LanroVel.Utils;
using Xunit;

namespace LanroVel.Tests
{
    /// <summary>
    /// The compliance module with the module on; each test restores the module's state (off, no
    /// login, the default policy) and removes the users it made.
    /// </summary>
    public class ComplianceTests : IDisposable
    {
        private const string Password = "secret1";
        private readonly List<string> users = new List<string>();

        public ComplianceTests()
        {
            Public.EnableFDAModule = true;
        }

        public void Dispose()
        {
            Public.EnableFDAModule = false;
            Public.LoginUser = new Account();
            Default.SecurityPolicy = new SecurityPolicy();
            // Resetting Default.SecurityPolicy alone is not enough; the stored row is deleted too,
            // or a policy saved by the Config test would be read back later.
            Db.GetDb().Execute("DELETE FROM config WHERE name = 'SecurityPolicy'");
            foreach (string username in users)
            {
                Db.GetDb().Execute("DELETE FROM users WHERE username = @p0", username);
            }
        }

        private string newName()
        {
            // The name is u followed by the first 8 hex digits of a new Guid, 9 characters in all,
            // so it is unlikely to collide with users left from earlier runs.
            string username = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            users.Add(username);
            return username;
        }

        /// <summary>
        /// A plain user saved in the database and read back as a login gives it.
        /// </summary>
        private Account addUser(bool changedPwd, DateTime pwdChangedAt, params Permissions[] permissions)
        {
            var account = new Account
            {
                Username = newName(), Fullname = "Test", Type = EnumAccountType.user.ToString(), ChangedPwd = changedPwd, PwdChangedAt = pwdChangedAt,
                Permissions = permissions.Select(p => p.ToString()).ToList()
            };
            Db.GetDb().AddUser(account, Password);
            // The account is returned as CheckLogin reads it, so fields such as Permissions and
            // PwdChangedAt are checked after a round trip through the database.
            return Db.GetDb().CheckLogin(account.Username, Password);
        }

        [Fact]
        public void UserWithoutPermissionIsRefusedUnlessTheModuleIsOff()
        {
            Account user = addUser(true, DateTime.Now, Permissions.VIEW_AUDIT_TRAIL);
            Assert.False(user.HasPermission(Permissions.CONFIGURE_DEVICE.ToString()));
            Assert.True(user.HasPermission(Permissions.VIEW_AUDIT_TRAIL.ToString()));
            Public.EnableFDAModule = false;
            Assert.True(user.HasPermission(Permissions.CONFIGURE_DEVICE.ToString()));
        }

        [Fact]
        public void PasswordExpiresAfterThePolicysDays()
        {
            Default.SecurityPolicy.PasswordExpiryDays = 30;
            // With 30 days allowed, a password changed 31 days ago has expired and one changed 29
            // days ago has not.
            Assert.True(addUser(true, DateTime.Now.AddDays(-31)).PwdExpired());
            Assert.False(addUser(true, DateTime.Now.AddDays(-29)).PwdExpired());
            Default.SecurityPolicy.PasswordExpiryDays = 0;
            // An expiry of 0 days turns expiry off: even a password about ten years old is still
            // valid.
            Assert.False(addUser(true, DateTime.Now.AddDays(-3650)).PwdExpired());
        }

        [Fact]
        public void LoginRefusesAndLogsAWrongPasswordThenLogsTheUserIn()
        {
            Account user = addUser(true, DateTime.Now);
            DateTime from = DateTime.Now.AddSeconds(-1);
            var login = new Login();
            login.Show();
            login.txtUsername.Text = user.Username;
            login.txtPassword.Text = "wrong";
            login.btnLogin.PerformClick();
            // A wrong password leaves the dialog open, shows the error and changes no login user.
            Assert.True(login.Visible);
            Assert.Equal(T._("用户名或密码错误"), login.lblStatus.Text);
            Assert.NotEqual(user.Username, Public.LoginUser.Username);

            login.txtPassword.Text = Password;
            login.btnLogin.PerformClick();
            Assert.Equal(user.Username, Public.LoginUser.Username);
            Assert.False(login.Visible);
            DataTable logs = Db.GetDb().QueryLogs(from, DateTime.Now.AddSeconds(1), user.Username);
            // Both attempts log the action LOGIN. The first row is the failed attempt, with the
            // failure text as its details.
            Assert.Equal(new[] { "LOGIN", "LOGIN" }, logs.Rows.Cast<DataRow>().Select(r => r["action"].ToString()));
            Assert.Equal(T._("登录失败：用户名或密码错误"), logs.Rows[0]["details"]);
        }

        [Fact]
        public void InactivityLocksBehindLoginAndInputRestartsTheClock()
        {
            Account user = addUser(true, DateTime.Now);
            // Five minutes of inactivity lock the program, as the times passed to Check below
            // show.
            Default.SecurityPolicy.InactiveTimeout = 5;
            var inactivityLock = new InactivityLock();
            DateTime created = DateTime.Now;
            System.Threading.Thread.Sleep(300);
            // 0x0100 is WM_KEYDOWN. PreFilterMessage must return false so the key still reaches
            // its control, and it restarts the inactivity clock.
            var key = System.Windows.Forms.Message.Create(IntPtr.Zero, 0x0100, IntPtr.Zero, IntPtr.Zero);
            Assert.False(inactivityLock.PreFilterMessage(ref key));
            // The key came at least 300 ms after created, so created + 5 min + 100 ms is under
            // five minutes after it, and Check does not lock.
            Assert.False(inactivityLock.Check(created.AddMinutes(5).AddMilliseconds(100)));

            // The lock shows the Login dialog; the user logs in through it.
            var timer = new Timer { Interval = 100 };
            // Check shows Login modally and blocks until it closes. This timer ticks on the
            // dialog's message loop, finds the form and logs the user in.
            timer.Tick += (sender, e) =>
            {
                Login login = Application.OpenForms.OfType<Login>().FirstOrDefault();
                if (login == null) return;
                timer.Stop();
                login.txtUsername.Text = user.Username;
                login.txtPassword.Text = Password;
                login.btnLogin.PerformClick();
            };
            timer.Start();
            // Six minutes after the last input is past the timeout, so Check locks and returns
            // true once the login has been made.
            Assert.True(inactivityLock.Check(DateTime.Now.AddMinutes(6)));
            timer.Dispose();
            Assert.Equal(user.Username, Public.LoginUser.Username);
            // The login restarted the clock, so four minutes later nothing locks.
            Assert.False(inactivityLock.Check(DateTime.Now.AddMinutes(4)));
        }

        [Fact]
        public void AddAdminSavesAnAdminWithEveryPermission()
        {
            var addAdmin = new AddAdmin();
            var results = new List<bool>();
            addAdmin.delegateAddUser += results.Add;
            addAdmin.Show();
            addAdmin.txtUsername.Text = newName();
            addAdmin.txtFullname.Text = "Admin";
            addAdmin.txtPassword.Text = Password;
            addAdmin.txtConfirm.Text = Password + "x";
            addAdmin.btnSave.PerformClick();
            Assert.Equal(T._("两次输入的密码不一致"), addAdmin.lblStatus.Text);
            Assert.Empty(results);

            addAdmin.txtConfirm.Text = Password;
            addAdmin.btnSave.PerformClick();
            addAdmin.Close();
            // There is only one result: the refused attempt with mismatched passwords raised
            // nothing.
            Assert.Equal(new[] { true }, results);
            Account admin = Db.GetDb().CheckLogin(addAdmin.txtUsername.Text, Password);
            Assert.Equal(EnumAccountType.admin.ToString(), admin.Type);
            Assert.True(admin.ChangedPwd);
            foreach (Permissions permission in Enum.GetValues(typeof(Permissions)))
            {
                Assert.True(admin.HasPermission(permission.ToString()));
            }
        }

        [Fact]
        public void UserInfoRefusesAPasswordThePolicyRejectsThenChangesIt()
        {
            // The user has never changed the password, and the password is 100 days old.
            Public.LoginUser = addUser(false, DateTime.Now.AddDays(-100));
            Default.SecurityPolicy.MinPasswordLength = 8;
            var userInfo = new UserInfo(true);
            userInfo.Show();
            // Each row holds the old password, the new password, the confirmation and the expected
            // status. The rows cover a wrong old password, seven characters against a minimum of
            // 8, and a mismatched confirmation.
            var refusals = new[]
            {
                new[] { "wrong", "abcdefgh", "abcdefgh", T._("原密码错误") },
                new[] { Password, "abc1234", "abc1234", string.Format(T._("密码长度不能少于 {0} 位"), 8) },
                new[] { Password, "abcdefgh", "abcdefgi", T._("两次输入的密码不一致") },
            };
            foreach (string[] refusal in refusals)
            {
                userInfo.txtOldPassword.Text = refusal[0];
                userInfo.txtNewPassword.Text = refusal[1];
                userInfo.txtConfirm.Text = refusal[2];
                userInfo.btnChange.PerformClick();
                Assert.Equal(refusal[3], userInfo.lblStatus.Text);
                Assert.True(userInfo.Visible);
            }
            // With the minimum lowered to 6, the seven-character Password passes the length rule,
            // leaving only the rule against reusing the old password.
            Default.SecurityPolicy.MinPasswordLength = 6;
            userInfo.txtNewPassword.Text = userInfo.txtConfirm.Text = Password;
            userInfo.btnChange.PerformClick();
            Assert.Equal(T._("新密码不能与原密码相同"), userInfo.lblStatus.Text);

            userInfo.txtNewPassword.Text = userInfo.txtConfirm.Text = "abcdefgh";
            userInfo.btnChange.PerformClick();
            // A successful change hides the dialog. The new password then logs in, ChangedPwd is
            // set and the change time is new, so the password has not expired.
            Assert.False(userInfo.Visible);
            Account changed = Db.GetDb().CheckLogin(Public.LoginUser.Username, "abcdefgh");
            Assert.True(changed.ChangedPwd);
            Assert.False(changed.PwdExpired());
        }

        [Fact]
        public void AuditTrailListsTheLogOfATimeRangeAndUser()
        {
            Account first = addUser(true, DateTime.Now);
            Account second = addUser(true, DateTime.Now);
            Public.LoginUser = first;
            // Logged through the audit logger, which records it under Public.LoginUser, the first
            // user.
            logger.Info(Actions.SAVE_DATA, "saved", 7);
            Db.GetDb().AddLog(second.Username, Actions.LOGIN.ToString(), "login", 0);
            using (var host = new Form())
            {
                var manage = new Manage();
                host.Controls.Add(manage);
                host.Show();
                manage.Show();
                manage.cboUser.SelectedItem = first.Username;
                manage.btnQuery.PerformClick();
                DataGridViewRow row = Assert.Single(manage.dgvLogs.Rows.Cast<DataGridViewRow>());
                // Columns 1 to 3 hold the user, action and details. Column 0 holds the time,
                // checked to be within 5 s of now.
                Assert.Equal(new object[] { first.Username, "SAVE_DATA", "saved" }, new[] { row.Cells[1].Value, row.Cells[2].Value, row.Cells[3].Value });
                Assert.Equal(DateTime.Now, (DateTime)row.Cells[0].Value, TimeSpan.FromSeconds(5));

                manage.cboUser.SelectedIndex = 0;
                // With the first user entry selected and the range starting one minute in the
                // future, no log falls inside it.
                manage.dtpFrom.Value = DateTime.Now.AddMinutes(1);
                manage.btnQuery.PerformClick();
                Assert.Empty(manage.dgvLogs.Rows);
            }
        }

        [Fact]
        public void ConfigSavesThePolicyAndPutsItInForce()
        {
            var config = new Config();
            config.Show();
            config.nudInactiveTimeout.Value = 3;
            config.nudPasswordExpiryDays.Value = 0;
            config.nudMinPasswordLength.Value = 10;
            config.btnSave.PerformClick();
            SecurityPolicy saved = Db.ReadSecurityPolicy();
            Assert.Equal(new[] { 3, 0, 10 }, new[] { saved.InactiveTimeout, saved.PasswordExpiryDays, saved.MinPasswordLength });
            Assert.Equal(10, Default.SecurityPolicy.MinPasswordLength);
        }
    }
}
