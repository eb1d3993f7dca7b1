/*
 * Reads and writes monthly-rental customer records and their links: package-to-area links, main
 * and secondary plates, and the customer rows themselves. Add_Cloud_New resolves the local package
 * id from MonKdID before saving, so a package that is not yet stored leaves kd_id at 0.
 * GetModel_ExpireDate returns the latest record whatever its status, while GetModel returns only a
 * record that is active today. The writers log exceptions and return 0, and the two readers let
 * exceptions through.
 */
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
                // This variant writes no Status. AddOtherPlate_Cloud_New below also writes Status
                // and puts an order id in the cdId column.
                return DbHelperMySQL.Save("MonCdOtherPlate", "cdId,othercdId,ParkID", new { cdId, othercdId, ParkID = parkId });
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 车牌本次下载前的月租记录（有效期最晚的一条），无则返回null
        /// </summary>
        public Model.businessSetting.MonCdBscInfo GetModel_ExpireDate(string cdId)
        {
            // Ordering by ov_tm descending picks the record with the latest end date, with no
            // filter on Status or park.
            return DbHelperMySQL.GetModel<Model.businessSetting.MonCdBscInfo>("SELECT * FROM MonCdBscInfo WHERE cdId=@cdId ORDER BY ov_tm DESC LIMIT 1", new { cdId });
        }

        /// <summary>
        /// 云端下载月租客户：kd_id 取其月租类型，按车牌+订单添加或更新，返回id，0为失败
        /// </summary>
        public int Add_Cloud_New(Model.businessSetting.MonCdBscInfo model)
        {
            try
            {
                // An unknown MonKdID gives kd_id 0 rather than an error, and the customer is still
                // saved with that value.
                model.kd_id = Convert.ToInt32(DbHelperMySQL.GetSingle("SELECT id FROM MonCdKdInfo WHERE MonKdID=@MonKdID", model) ?? 0);
                return DbHelperMySQL.Save("MonCdBscInfo", "cdId,orderId,st_tm,ov_tm,outStatus,inStatus,Spaces,Status,MonKdID,kd_id,LeftMon,allAddMon,ParkID", model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 车牌今天有效的月租记录（Status 0），parkId为空时不限停车场，无则返回null
        /// </summary>
        public Model.businessSetting.MonCdBscInfo GetModel(string cdId, string parkId)
        {
            // st_tm and ov_tm are compared by date only. A record that starts later today, or ends
            // earlier today, still counts as valid for the whole day.
            return DbHelperMySQL.GetModel<Model.businessSetting.MonCdBscInfo>("SELECT * FROM MonCdBscInfo WHERE cdId=@cdId AND Status=0 AND DATE(st_tm)<=CURDATE() AND DATE(ov_tm)>=CURDATE() AND (@parkId='' OR ParkID=@parkId) ORDER BY ov_tm DESC LIMIT 1", new { cdId, parkId });
        }

        /// <summary>
        /// 添加或更新订单的副车牌，返回id，0为失败
        /// </summary>
        public int AddOtherPlate_Cloud_New(string orderId, string othercdId, int status, string parkId)
        {
            try
            {
                // The order id is written into the cdId column.
                return DbHelperMySQL.Save("MonCdOtherPlate", "cdId,othercdId,Status,ParkID", new { cdId = orderId, othercdId, Status = status, ParkID = parkId });
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
