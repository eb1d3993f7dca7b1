/*
 * Looks up and stores parking areas downloaded from the cloud. GetModelAreaID checks whether an
 * area exists locally, and AreaKd_ADD_Cloud_Tao saves an area and then its sub-area row.
 * AreaByParkingSpace_ADD_Cloud_WBM saves space counts under a local area id. Save failures are
 * logged and reported as 0.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.areaSetting
{
    /// <summary>
    /// 区域
    /// </summary>
    public class AreaKd1Business
    {
        /// <summary>
        /// 区域是否已下载：返回本地区域id，0为未下载（parkId为空时不限停车场）
        /// </summary>
        public int GetModelAreaID(string ParkingAreaID, string parkId)
        {
            // An empty parkId makes the (@parkId='' OR ...) test true for every row, so any park
            // matches. A missing row gives null, which ?? turns into 0.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("SELECT id FROM AreaKd1 WHERE ParkingAreaID=@ParkingAreaID AND (@parkId='' OR ParkID=@parkId)", new { ParkingAreaID, parkId }) ?? 0);
        }

        /// <summary>
        /// 云端下载区域及其分区：按ParkingAreaID添加或更新，返回区域id，0为失败
        /// </summary>
        public int AreaKd_ADD_Cloud_Tao(Model.areaSetting.AreaKd1 model, Model.areaSetting.AreaKd2 model2)
        {
            try
            {
                int id = DbHelperMySQL.Save("AreaKd1", "name,nml_rateId,feteDay_rateId,restDay_rateId,MaxTempCarNum,StartTm,EndTm,ParkingAreaID,WarnTime,IsFulll,Status,IsShowLEDSpaces,TimeOutPayType,FreeCarRule,UsableSpace,maxCarNumLED,minCarNumLED,ParkID", model);
                // The sub-area row has to be saved after the area because it takes the new area id
                // as areaKd1_id. If that second save throws, 0 is returned even though the area
                // save has already run.
                model2.areaKd1_id = id;
                DbHelperMySQL.Save("AreaKd2", "areaKd1_id,name,curCarNum,maxCarNum,freeTm,leaveTm,isIn,is_valid", model2);
                return id;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 添加或更新区域的车位信息，返回id，0为失败
        /// </summary>
        public int AreaByParkingSpace_ADD_Cloud_WBM(Model.areaSetting.ParkingSpace model, int areaId)
        {
            try
            {
                // areaId comes from the second argument rather than from the model and is passed
                // to Save as a separate object.
                return DbHelperMySQL.Save("ParkingSpace", "areaId,extend,extend1,totalNum,oilNum,oilUseNum,totalUseNum,status", model, new { areaId });
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
