/*
 * Imports plate-colour rate bindings: each row supplies the plate colour, the common, holiday and
 * weekend rate IDs, a status and a park, plus optional area and package IDs. These go to
 * ParkBusiness.Add_RatePlateColor with the fixed kind "color". Success is logged for each row; any
 * result other than 1 logs and returns false at once, and exceptions are logged and reported as
 * false.
 */
using System;
using System.Data;
using Common;
using PMS.BLL.sysSetting;
namespace DownUpServiceLib
{
    public class T_PAK_RatePlateColor : BaseProcess
    {
        static ParkBusiness parkBusiness = new ParkBusiness();

        public override bool SaveParkingInfo(DataSet ds)
        {
            return false;
        }

        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int n = 0; n < dt.Rows.Count; n++ )
                    {
                        //插入一条车牌颜色费率信息
                        //PlateColor	车牌颜色
                        //CommRateID	一级费率ID(当前时段)
                        //HolidayRateID	节日当天费率ID
                        //WeekEndRateID	周末费率ID
                        //Status	是否有效（1：表示有效，0：表示无效）

                        int iStatus = int.Parse(dt.Rows[n]["Status"].ToString());
                        string plateColor = dt.Rows[n]["plateColor"].ToString();
                        string CommRateID = dt.Rows[n]["CommRateID"].ToString();
                        string HolidayRateID = dt.Rows[n]["HolidayRateID"].ToString();
                        string WeekEndRateID = dt.Rows[n]["WeekEndRateID"].ToString();
                        // ParkID is required here, unlike ParkingAreaID and package_id; a missing
                        // column throws and the catch returns false.
                        string sParkID = dt.Rows[n]["ParkID"].ToString();
                        // Optional columns default to empty strings when absent.
                        string parkAreaID = string.Empty;
                        string packageID = string.Empty;
                        if (dt.Columns.Contains("ParkingAreaID"))
                        {
                            parkAreaID = dt.Rows[n]["ParkingAreaID"].ToString();
                        }
                        if (dt.Columns.Contains("package_id"))
                        {
                            packageID = dt.Rows[n]["package_id"].ToString();
                        }
                        int iResult = parkBusiness.Add_RatePlateColor(plateColor, CommRateID, HolidayRateID, WeekEndRateID, iStatus, parkAreaID, sParkID, "color", packageID);
                        // Only a result of exactly 1 counts as success.
                        if (iResult == 1)
                        {
                            ExLog.ExceptionLog(plateColor + "车牌颜色费率，添加成功");
                        }
                        else
                        {
                            ExLog.ExceptionLog(plateColor + "车牌颜色费率，添加失败");
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
            return true;
        }
    }
}
