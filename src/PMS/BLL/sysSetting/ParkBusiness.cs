/*
 * Keeps the local copy of car-park settings and related downloads. These cover the Park row, its
 * company link, storage and payment configuration stored as JSON text, plate-colour rate links,
 * second-generation rate bindings, and two lists of plate rows. Every write is an insert-or-update
 * through DbHelperMySQL.Save, so Update and ADD perform the same operation. DataRow downloads keep
 * their key column plus the full row as JSON. SaveOrRemove decides between delete and upsert from
 * a flag column.
 */
using System;
using System.Data;
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.Common.DBUtility;

namespace PMS.BLL.sysSetting
{
    /// <summary>
    /// 停车场参数
    /// </summary>
    public class ParkBusiness
    {
        /// <summary>
        /// 按PMSID获取停车场列表（表名 Park）
        /// </summary>
        public DataSet GetList(string parkId)
        {
            // Returns an empty table, not null, when no park has this PMSID.
            return DbHelperMySQL.Query("SELECT * FROM Park WHERE PMSID=@parkId", new { parkId }, "Park");
        }

        /// <summary>
        /// 按PMSID获取停车场，不存在返回null
        /// </summary>
        public Model.sysSetting.Park GetModel(string PMSID)
        {
            return DbHelperMySQL.GetModel<Model.sysSetting.Park>("SELECT * FROM Park WHERE PMSID=@PMSID", new { PMSID });
        }

        /// <summary>
        /// ADD writes these columns. Each name is read from the Park model property of the same
        /// name.
        /// </summary>
        private const string ParkColumns = "PMSID,name,addr,phone,ScanPayUrl,UploadUrl,UnSenseServer,WxChangeUrl,VIPServer,OnlinePayUrl,ClientAPIUrl,PhotoUrl,ETCUrl,ETC_ParkCode,ETC_CertPwd,CompanyID";

        /// <summary>
        /// 更新停车场
        /// </summary>
        public bool Update(Model.sysSetting.Park model)
        {
            // Delegates to ADD, whose upsert updates the row when its unique key already exists.
            // Returns true when ADD gives back a nonzero id.
            return ADD(model) > 0;
        }

        /// <summary>
        /// 添加停车场，返回id，0为失败
        /// </summary>
        public int ADD(Model.sysSetting.Park model)
        {
            try
            {
                return DbHelperMySQL.Save("Park", ParkColumns, model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                // Update reads this 0 as failure.
                return 0;
            }
        }

        /// <summary>
        /// 保存停车场所属公司
        /// </summary>
        public bool EditCompany(Model.sysSetting.Park model)
        {
            // Not wrapped in try/catch, so database errors reach the caller.
            return DbHelperMySQL.Save("park_company", "PMSID,CompanyID", model) > 0;
        }

        /// <summary>
        /// 保存对象存储与本地服务参数（park_other），返回id，0为失败
        /// </summary>
        public int ADD_Other(JObject cos, JObject other)
        {
            try
            {
                // ParkID is read from the other object, not from cos. Both objects are stored as
                // compact JSON. A missing ParkID key gives null, which is sent as an empty string.
                return DbHelperMySQL.Save("park_other", "ParkID,cos,other", new { ParkID = (string)other["ParkID"], cos = cos.ToString(Formatting.None), other = other.ToString(Formatting.None) });
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 保存微信、支付宝支付参数
        /// </summary>
        public bool AddWechatAndAlipayConfig_DORLEVIK(JObject wechat, JObject ali)
        {
            try
            {
                // The park id comes from the wechat object's ParkinglotID key. The ali object
                // contributes only its JSON text.
                return DbHelperMySQL.Save("park_payconfig", "ParkID,wechat,alipay", new { ParkID = (string)wechat["ParkinglotID"], wechat = wechat.ToString(Formatting.None), alipay = ali.ToString(Formatting.None) }) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 车牌颜色（kind=color）或特殊车辆（kind=SpecialCar）费率关联，1为成功
        /// </summary>
        public int Add_RatePlateColor(string plateColor, string CommRateID, string HolidayRateID, string WeekEndRateID, int Status, string ParkingAreaID, string ParkID, string kind, string packageId)
        {
            try
            {
                // kind separates plate-colour links from special-vehicle links within the one
                // table.
                DbHelperMySQL.Save("RatePlateColor", "kind,plateColor,CommRateID,HolidayRateID,WeekEndRateID,Status,ParkingAreaID,ParkID,packageId",
                    new { kind, plateColor, CommRateID, HolidayRateID, WeekEndRateID, Status, ParkingAreaID, ParkID, packageId });
                // Returns 1 without checking the id Save produced. Only an exception gives 0.
                return 1;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 二代费率绑定关系，按RateOneID_SecID添加或更新，1为成功
        /// </summary>
        public int Add_T_PAK_Rate_ToSecRate(DataRow dr)
        {
            try
            {
                // Writes only the binding key and the row's JSON. An exception is logged and gives
                // 0.
                DbHelperMySQL.Save("T_PAK_Rate_ToSecRate", "RateOneID_SecID,RowJson", dr, new { RowJson = DbHelperMySQL.RowJson(dr) });
                return 1;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 内部车辆：按plate_number添加或更新，del_flag 1 删除；1为成功
        /// </summary>
        public int AddCatc_t_road_within_special_vehicle(DataRow dr)
        {
            // del_flag "1" deletes the row. Any other value, including DBNull (which prints as
            // empty), upserts it.
            return SaveOrRemove("road_within_special_vehicle", "plate_number", dr, dr["del_flag"].ToString() == "1");
        }

        /// <summary>
        /// 预约车辆：按car_no添加或更新，status 1 删除；1为成功
        /// </summary>
        public int AddT_Trade_CouponInfo_Plate(DataRow dr)
        {
            // status "1" deletes the row. Any other value upserts it.
            return SaveOrRemove("T_Trade_CouponInfo_Plate", "car_no", dr, dr["status"].ToString() == "1");
        }

        /// <summary>
        /// 按编号列保存下载行（全部列存于 RowJson）或删除，1为成功
        /// </summary>
        private static int SaveOrRemove(string table, string key, DataRow dr, bool remove)
        {
            try
            {
                if (remove)
                {
                    // The key's value comes from the DataRow column of the same name. For example,
                    // key plate_number builds WHERE plate_number=@plate_number.
                    DbHelperMySQL.ExecuteSql("DELETE FROM " + table + " WHERE " + key + "=@" + key, dr);
                }
                else
                {
                    // Only the key and RowJson are written. The key must be a unique key for a
                    // repeated download to update instead of adding a row.
                    DbHelperMySQL.Save(table, key + ",RowJson", dr, new { RowJson = DbHelperMySQL.RowJson(dr) });
                }
                // Returns 1 even when the delete matched no row.
                return 1;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
