namespace LanroVel.Conf
{
    /// <summary>
    /// The general settings (config "General").
    /// </summary>
    public class General
    {
        public string DateFormat;
        public string TimeFormat;
    }
}
