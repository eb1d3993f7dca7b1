using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 月租（群组）客户
    /// </summary>
    public class MonCdBscInfoBusiness
    {
        /// <summary>
        /// 添加或更新月租包与区域的关联，返回id，0为失败
        /// </summary>
        public int AddDevConn(string cdId, string areaId, short isCharge)
        {
            try
            {
                return DbHelperMySQL.Save("MonCdToDevInfo", "cdId,areaId,isCharge", new { cdId, areaId, isCharge });
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 添加或更新主副车牌，返回id，0为失败
        /// </summary>
        public int AddOtherPlate_Cloud(string cdId, string othercdId, string parkId)
        {
            try
            {
                return DbHelperMySQL.Save("MonCdOtherPlate", "cdId,othercdId,ParkID", new { cdId, othercdId, ParkID = parkId });
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
