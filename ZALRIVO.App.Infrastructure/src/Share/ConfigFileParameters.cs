namespace ZALRIVO.App.Infrastructure.Share
{
    /// <summary>
    /// Files read from the controller on upload.
    /// </summary>
    public class ConfigFileParameters
    {
        public string CfgFile { get; set; }
        public string Dbx13File { get; set; }
        public string OnbrdFile { get; set; }
        public string HwFile { get; set; }
        public string LanverexDev { get; set; }
    }
}
