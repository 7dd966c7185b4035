/*
 * Edits the three security-policy values in a Dialog, starting from what the database holds.
 * Saving writes the policy to the database and also replaces Default.SecurityPolicy, which
 * Dialog.CheckNewPassword reads, so a new least length applies from the next password check on.
 */
using System;
using System.Windows.Forms;
using LanroVel.Conf;
using LanroVel.Consts;
using LanroVel.Utils;

namespace LanroVel.Forms.FDA
{
    /// <summary>
    /// The security policy: minutes without input before the lock, days a password stays valid
    /// and the least length of a password; saved to the database and put in force.
    /// </summary>
    public class Config : Dialog
    {
        internal readonly NumericUpDown nudInactiveTimeout;
        internal readonly NumericUpDown nudPasswordExpiryDays;
        internal readonly NumericUpDown nudMinPasswordLength;
        internal readonly Button btnSave;

        public Config() : base(T._("安全策略"))
        {
            SecurityPolicy policy = Db.ReadSecurityPolicy();
            // Maximum is set before Value in each initializer because NumericUpDown refuses a
            // Value outside its range: a stored 120 would fail against the default maximum of 100.
            // Stored values must lie within these ranges.
            nudInactiveTimeout = AddRow(T._("无操作锁定（分钟，0 不锁定）"), new NumericUpDown { Maximum = 1440, Value = policy.InactiveTimeout });
            nudPasswordExpiryDays = AddRow(T._("密码有效期（天，0 不过期）"), new NumericUpDown { Maximum = 3650, Value = policy.PasswordExpiryDays });
            nudMinPasswordLength = AddRow(T._("密码最小长度"), new NumericUpDown { Minimum = 1, Maximum = 32, Value = policy.MinPasswordLength });
            btnSave = AddButton(T._("保存"), btnSave_Click);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var policy = new SecurityPolicy
            {
                InactiveTimeout = (int)nudInactiveTimeout.Value,
                PasswordExpiryDays = (int)nudPasswordExpiryDays.Value,
                MinPasswordLength = (int)nudMinPasswordLength.Value,
            };
            // The database is written first, then the policy in force is replaced, and the change
            // is logged before the dialog closes with OK.
            Db.SaveSecurityPolicy(policy);
            Default.SecurityPolicy = policy;
            logger.Info(Actions.SYSTEM_EVENT, T._("修改安全策略"));
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
