namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// PC端（服务器、收银端、管理端）
    /// </summary>
    public class PcInfo
    {
        public string pcAdr { get; set; }
        public string pcName { get; set; }
        public int leaveTm { get; set; }
        public string LEDCom { get; set; }
        public string devCom { get; set; }
        public string scanCom { get; set; }
        public string readCdDev { get; set; }
        public string CreateRFIDCom { get; set; }
        public string readCdCom { get; set; }
        public string createCdCom { get; set; }
        public int videoModel { get; set; }
        public int hasTckIn { get; set; }
        public int tckInOffline { get; set; }
        public string ReadRFIDCom { get; set; }
        public string ReadCitizenCom { get; set; }
        public string ReadICCom { get; set; }
        public string ParkID { get; set; }
    }
}
