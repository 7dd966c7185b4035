using System;

namespace LanroVel.Models
{
    /// <summary>
    /// A signature put on a saved data set (compliance module).
    /// </summary>
    [Serializable]
    public class SignInfo
    {
        public int Index;
        public string Username;
        public string Fullname;
        public string Meaning;
        public DateTime Time;
    }
}
