/*
 * Applies a synchronised data set of vehicle lists to local storage, one table at a time. Table 0
 * holds blacklist or special-class plates, table 1 ETC authorisations, table 2 special-vehicle
 * rate links, table 3 internal vehicles and table 4 reserved vehicles. Each row is passed to
 * AllCdInfo or ParkBusiness and the result is logged. The first failing row stops the run with
 * false. Rows handled before that failure are not undone here.
 */
using System.Data;
using System.Linq;
using Common;
using PMS.BLL.parkCharges;
using PMS.Common;
using PMS.BLL.sysSetting;


namespace DownUpServiceLib
{
    /// <summary>
    /// The DataSet overload does all the work, while the DataTable overload only returns false.
    /// </summary>
    public class BlackListInfo:BaseProcess
    {
        /// <summary>
        /// Per-instance helper that writes blacklist, special-class and ETC rows.
        /// </summary>
        readonly AllCdInfo allCdInfo = new AllCdInfo();
        /// <summary>
        /// Static, so one ParkBusiness is shared by every BlackListInfo instance; it handles the
        /// rate-link, internal-vehicle and reservation tables.
        /// </summary>
        static readonly ParkBusiness parkBusiness = new ParkBusiness();



        /// <summary>
        /// Always returns false without reading its argument, so callers must use the DataSet
        /// overload.
        /// </summary>
        public override bool SaveParkingInfo(DataTable BlackDt)
        {
            return false;
        }
        /// <summary>
        /// Tables are optional by position: a set with two tables processes only blacklist and ETC
        /// rows. An empty set returns true. Missing required columns, or an unparsable Status in
        /// table 2, throw inside the try, so they are logged and return false.
        /// </summary>
        public override bool SaveParkingInfo(DataSet ds)
        {
            try
            {
                if (ds == null) return false;
                if (ds.Tables.Count>0)
                {
                    DataTable BlackDt = ds.Tables[0];
                    if (BlackDt != null && BlackDt.Rows.Count > 0)
                    {
                        for (int i = 0; i < BlackDt.Rows.Count; i++)
                        {
                            var dr = BlackDt.Rows[i];
                            // Checked for every row but depends only on the table, so a whole
                            // table takes the same path. With this column, rows go to
                            // T_PAK_CarkitBlackList. Without it, they go to OpreateBlackList.
                            if (BlackDt.Columns.Contains("SpecialClass"))//包含此列时 为最新的方法
                            {
                                // Default caption: any SpecialClass value other than 1, 2 or 3
                                // keeps the blacklist label in the log.
                                string caption = "黑名单";
                                switch (dr["SpecialClass"].ToString())
                                {
                                    case "1": caption = "黑名单"; break;
                                    case "2": caption = "白名单"; break;
                                    case "3": caption = "残疾车"; break;
                                }
                                string opmesg = "新增";
                                // Status "0" marks a removal and any other value an addition; this
                                // only changes the log text, because the row itself is passed on.
                                if (dr["Status"].ToString() == "0") opmesg = "移除";
                                if (allCdInfo.T_PAK_CarkitBlackList(dr))
                                {
                                    ExLog.ExceptionLog(opmesg + caption + dr["CarkitNo"].ToString() + "成功");
                                    // Skips the legacy OpreateBlackList call below so a row is
                                    // never applied twice.
                                    continue;
                                }
                                else
                                {
                                    ExLog.ExceptionLog(opmesg + caption + dr["CarkitNo"].ToString() + "失败");
                                    return false;
                                }
                            }
                            if (OpreateBlackList(dr))
                            {
                                ExLog.ExceptionLog("操作黑名单" + dr["CarkitNo"].ToString() + "成功");
                            }
                            else
                            {
                                ExLog.ExceptionLog("操作黑名单失败");
                                return false;
                            }
                        }
                    }
                }


                if (ds.Tables.Count > 1)
                {
                    DataTable ETCDT = ds.Tables[1];
                    if (ETCDT != null && ETCDT.Rows.Count > 0)
                    {
                        for (int i = 0; i < ETCDT.Rows.Count; i++)
                        {
                            string ParkID = string.Empty;
                            // ParkID is optional and stays empty when the column is missing.
                            if (ETCDT.Columns.Contains("ParkID")) ParkID = ETCDT.Rows[i]["ParkID"].ToString();
                            if (OpreateETCList(ETCDT.Rows[i], ParkID))
                            {
                                ExLog.ExceptionLog("ETC授权信息" + ETCDT.Rows[i]["CarNo"].ToString() + "成功");
                            }
                            else
                            {
                                ExLog.ExceptionLog("ETC授权信息" + ETCDT.Rows[i]["CarNo"].ToString() + "失败");
                                return false;
                            }
                        }
                    }
                }
                if (ds.Tables.Count >2)
                {
                    DataTable SpecialClass = ds.Tables[2];
                    if (SpecialClass != null && SpecialClass.Rows.Count > 0)
                    {
                        for (int i = 0; i < SpecialClass.Rows.Count; i++)
                        {
                            // int.Parse throws on an empty or non-numeric Status, so one bad row
                            // ends the whole run through the catch.
                            int Status = int.Parse(SpecialClass.Rows[i]["Status"].ToString());
                            string specialclass = SpecialClass.Rows[i]["SpecialClass"].ToString();
                            string CommRateID = SpecialClass.Rows[i]["CommRateID"].ToString();
                            string HolidayRateID = SpecialClass.Rows[i]["HolidayRateID"].ToString();
                            string WeekEndRateID = SpecialClass.Rows[i]["WeekEndRateID"].ToString();
                            // parkId, ParkingAreaID and package_id are optional columns that
                            // default to empty strings. Status, SpecialClass and the three rate
                            // IDs are required.
                            string parkId = string.Empty;
                            if (SpecialClass.Columns.Contains("parkId"))
                            {
                                parkId = SpecialClass.Rows[i]["parkId"].ToString();
                            }
                            //添加停车场区域ID
                            string ParkingAreaID = string.Empty;
                            string T_Rte_WinPackageID = string.Empty;
                            if (SpecialClass.Columns.Contains("ParkingAreaID"))
                            {
                                ParkingAreaID = SpecialClass.Rows[i]["ParkingAreaID"].ToString();
                            }
                            if (SpecialClass.Columns.Contains("package_id"))
                            {
                                T_Rte_WinPackageID = SpecialClass.Rows[i]["package_id"].ToString();
                            }
                            // Only a return value of exactly 1 counts as success. The fixed
                            // "SpecialCar" argument is passed for every row of this table.
                            if (parkBusiness.Add_RatePlateColor(specialclass, CommRateID, HolidayRateID, WeekEndRateID, Status, ParkingAreaID, parkId, "SpecialCar", T_Rte_WinPackageID) == 1)
                            {
                                ExLog.ExceptionLog("特殊车辆费率关联信息【" + SpecialClass.Rows[i]["SpecialClass"].ToString() + "】成功");
                            }
                            else
                            {
                                ExLog.ExceptionLog("特殊车辆费率关联信息【" + SpecialClass.Rows[i]["SpecialClass"].ToString() + "】失败");
                                return false;
                            }

                        }
                    }
                }
                if (ds.Tables.Count > 3)
                {
                    foreach (DataRow dr in ds.Tables[3].Rows)
                    {
                        // The call runs before the deletion notice is logged, so the notice
                        // follows whatever the call did with a del_flag "1" row.
                        int iflag = parkBusiness.AddCatc_t_road_within_special_vehicle(dr);
                        if (dr["del_flag"].ToString() == "1") ExLog.ExceptionLog("准备删除内部车辆【" + dr["plate_number"].ToString() + "】");
                        if (iflag == 1)
                        {
                            ExLog.ExceptionLog("内部车辆信息【" + dr["plate_number"].ToString() + "】操作成功");
                        }
                        else
                        {
                            ExLog.ExceptionLog("内部车辆信息【" + dr["plate_number"].ToString() + "】操作失败");
                            return false;
                        }
                    }
                }
                if (ds.Tables.Count > 4)
                {
                    foreach (DataRow dr in ds.Tables[4].Rows)
                    {
                        int iflag = parkBusiness.AddT_Trade_CouponInfo_Plate(dr);
                        // Same pattern as table 3, except the deletion marker here is status "1"
                        // and the plate column is car_no.
                        if (dr["status"].ToString() == "1") ExLog.ExceptionLog("准备删除预约车辆【" + dr["car_no"].ToString() + "】");
                        if (iflag == 1)
                        {
                            ExLog.ExceptionLog("预约车辆【" + dr["car_no"].ToString() + "】操作成功");
                        }
                        else
                        {
                            ExLog.ExceptionLog("预约车辆【" + dr["car_no"].ToString() + "】操作失败");
                            return false;
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                // The full exception text is logged, and rows already applied by this point stay
                // applied.
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the plate from CarNo, along with Status and CTm, and forwards them with the park
        /// ID. The result is whatever OpreateETCList reports.
        /// </summary>
        private bool OpreateETCList(DataRow dr, string ParkID)
        {
            string PlateNumber = dr["CarNo"].ToString();
            string Status = dr["Status"].ToString();
            string ctm = dr["CTm"].ToString();
            return allCdInfo.OpreateETCList(PlateNumber, Status, ctm, ParkID);
        }
        /// <summary>
        /// Legacy blacklist path, used when table 0 has no SpecialClass column. Extend1 supplies
        /// the list type.
        /// </summary>
        private bool OpreateBlackList(DataRow dr)
        {
            string ECTCardNumber = dr["CarkitNo"].ToString();
            string Status = dr["Status"].ToString();
            string blackType = dr["Extend1"].ToString();

            string Park_Area_Id = string.Empty;
            if (dr.Table.Columns.Contains("ParkingAreaID"))
            {
                Park_Area_Id = dr["ParkingAreaID"].ToString();
            }
            // For a removal, the type sent is "-1" instead of Extend1. For example, a row with
            // Status "0" and Extend1 "2" is sent with type "-1".
            if (Status == "0")
            {
                blackType = "-1";
            }
            // ParkingAreaID is optional and goes through as empty when the table lacks it.
            return allCdInfo.UpdateAllCdInfo(ECTCardNumber, blackType, Park_Area_Id);
        }


    }
}
