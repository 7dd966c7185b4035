using System;
using System.Collections.Generic;
using LanroVel.Consts;
using LanroVel.Utils;

namespace LanroVel.Models
{
    /// <summary>
    /// A user of the compliance module (Public.LoginUser). Without the module there is no login
    /// and the default account may do everything.
    /// </summary>
    public class Account
    {
        public int Id;
        public string Username = "";
        public string Fullname = "";
        public string Type = "";
        public bool ChangedPwd = true;
        public DateTime PwdChangedAt = DateTime.Now;
        public List<string> Permissions = new List<string>();

        public bool HasPermission(string permission)
        {
            return !Public.EnableFDAModule || Permissions.Contains(permission);
        }

        public bool PwdExpired()
        {
            int days = Default.SecurityPolicy.PasswordExpiryDays;
            return days > 0 && PwdChangedAt.AddDays(days) < DateTime.Now;
        }

        /// <summary>
        /// The audit rows written for a saved data set.
        /// </summary>
        public List<UserLog> RecentLogs(int parameterID)
        {
            return Db.GetDb().GetLogs(parameterID);
        }
    }
}
