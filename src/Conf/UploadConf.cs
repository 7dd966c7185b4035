namespace LanroVel.Conf
{
    /// <summary>
    /// The cloud platform settings (config "UploadConf").
    /// </summary>
    public class UploadConf
    {
        public bool Enable;
        public string IPAdd = "";
        public string UserName = "";
        public string Password = "";
    }
}
