using System;

namespace LanroVel.Models
{
    /// <summary>
    /// One row of the audit trail.
    /// </summary>
    [Serializable]
    public class UserLog
    {
        public DateTime CreatedAt;
        public string Username;
        public string Action;
        public string Details;
    }
}
