using System.Data;
using PMS.Common.DBUtility;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 设备绑定的 PC 端
    /// </summary>
    public class PcPlateIdentify
    {
        /// <summary>
        /// 设备绑定的各 PC 地址（列 msg）
        /// </summary>
        public DataSet GetList(string devAdr)
        {
            return DbHelperMySQL.Query("SELECT pcAdr AS msg FROM DevSetting WHERE devAdr=@devAdr ORDER BY id", new { devAdr });
        }
    }
}
