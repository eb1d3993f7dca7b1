/*
 * Turns a synced row of parking space counts into a ParkingSpace model and adds it under the given
 * area through AreaKd1Business. GetModel fills only the columns present in the row, and any parse
 * failure makes it return null, which SaveParkingInfo logs and reports as false. A zero return
 * from the business add also counts as failure.
 */
using Common;
using PMS.BLL.areaSetting;
using PMS.Model.areaSetting;
using System;
using System.Data;


namespace DownUpServiceLib.BaseInfo_Insert_DB
{
    public class T_PAK_ParkingAreaByParkingSpace
    {
        /// <summary>
        /// 同步车位信息至数据库中（添加)
        /// </summary>
        /// <param name="dr">获取到的车位信息</param>
        public bool SaveParkingInfo(DataRow dr, int areaID)
        {
            try
            {
                //将取到的值赋值给ParkingSpace
                ParkingSpace model = GetModel(dr);
                if (model == null)
                {
                    ExLog.ExceptionLog("获取车位Model失败");
                    return false;
                }
                // A return of 0 means the add failed; any other value is logged as the new ID.
                int ret = areaKd1Business.AreaByParkingSpace_ADD_Cloud_WBM(model, areaID);
                if (ret == 0)
                {
                    ExLog.ExceptionLog("T_PAK_ParkingAreaByParkingSpace插入失败");
                    return false;
                }
                ExLog.ExceptionLog("T_PAK_ParkingAreaByParkingSpace插入成功" + model.ParkingAreaID + "ID:" + ret.ToString());
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// 得到模型
        /// </summary>
        /// <param name="dr">数据行</param>
        private ParkingSpace GetModel(DataRow dr)
        {
            ParkingSpace model = new ParkingSpace();
            try
            {
                // Each column is optional; an absent column leaves the model's default value in
                // place.
                if (dr.Table.Columns.Contains("SpaceExtend"))
                {
                    model.extend = dr["SpaceExtend"].ToString();
                }
                if (dr.Table.Columns.Contains("SpaceExtend1"))
                {
                    model.extend1 = dr["SpaceExtend1"].ToString();
                }
                if (dr.Table.Columns.Contains("TotalSpace"))
                {
                    // A DBNull value converts to an empty string, on which int.Parse throws, so
                    // the whole model becomes null instead of being partly filled. The same holds
                    // for any non-numeric count.
                    model.totalNum = int.Parse(dr["TotalSpace"].ToString());
                }

                if (dr.Table.Columns.Contains("oilNum"))
                {
                    model.oilNum = int.Parse(dr["oilNum"].ToString());
                }
                if (dr.Table.Columns.Contains("oilUseNum"))
                {
                    model.oilUseNum = int.Parse(dr["oilUseNum"].ToString());
                }
                if (dr.Table.Columns.Contains("totalUseNum"))
                {
                    model.totalUseNum = int.Parse(dr["totalUseNum"].ToString());
                }
                if (dr.Table.Columns.Contains("Status"))
                {
                    model.status = int.Parse(dr["Status"].ToString());
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                model = null;
            }

            return model;
        }

        /// <summary>
        /// One business instance per object, used by SaveParkingInfo for the add.
        /// </summary>
        readonly AreaKd1Business areaKd1Business = new AreaKd1Business();
    }
}
