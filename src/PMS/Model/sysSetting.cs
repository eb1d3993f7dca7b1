/*
 * A single plain data type for one car park, holding its PMSID, contact text, service URLs and ETC
 * values as strings with no validation.
 */
namespace PMS.Model.sysSetting
{
    /// <summary>
    /// 停车场
    /// </summary>
    public class Park
    {
        public string PMSID { get; set; }
        public string name { get; set; }
        public string addr { get; set; }
        public string phone { get; set; }
        public string ScanPayUrl { get; set; }
        public string UploadUrl { get; set; }
        public string UnSenseServer { get; set; }
        public string WxChangeUrl { get; set; }
        public string VIPServer { get; set; }
        public string OnlinePayUrl { get; set; }
        /// <summary>
        /// Shares its name with the MyVar field read from pms.conf, but the two values are set
        /// independently.
        /// </summary>
        public string ClientAPIUrl { get; set; }
        public string PhotoUrl { get; set; }
        public string ETCUrl { get; set; }
        public string ETC_ParkCode { get; set; }
        public string ETC_CertPwd { get; set; }
        public string CompanyID { get; set; }
    }
}
