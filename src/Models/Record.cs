using System;

namespace LanroVel.Models
{
    /// <summary>
    /// One reading: its time, the two sensors' values and whether the logger was paused.
    /// </summary>
    [Serializable]
    public class Record
    {
        public DateTime Time;
        public float Temp;
        public float Hum;
        public int Pause;
    }
}
