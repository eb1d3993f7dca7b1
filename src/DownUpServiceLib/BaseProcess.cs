/*
 * Defines the shared base for the row importers: each subclass turns a DataTable of downloaded
 * rows into model objects and hands them to a business-layer call. The helpers here map a
 * monthly-package limit row into a MonCdLimitTmInfo, write device-area and extra-plate link rows
 * through the shared monCdBusiness instance, and read cells with a fallback when a column is
 * absent. Both SaveParkingInfo overloads are abstract, so every subclass must supply a DataTable
 * and a DataSet version. The link writers stop and return false at the first row whose insert
 * reports zero or less, after logging it.
 */
using System;
using System.Data;
using Common;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Common.DBUtility;
namespace DownUpServiceLib
{
    public abstract class BaseProcess
    {
        /// <summary>
        /// Entry point for one downloaded table; a false result follows an error logged through
        /// ExLog by the subclass.
        /// </summary>
        public abstract bool SaveParkingInfo(DataTable dt);
        public abstract bool SaveParkingInfo(DataSet ds);

        /// <summary>
        /// 获取MonCdLimitTmInfo
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public MonCdLimitTmInfo GetMonCdLimitTmInfo(DataRow dr)
        {
            MonCdLimitTmInfo model = new MonCdLimitTmInfo();

            // kd_id is fixed at 0; the package link is carried by MonKdID, read from the packageId
            // column.
            model.kd_id = 0;
            model.Monday = dr["Monday"].ToString();
            model.Tuesday = dr["Tuesday"].ToString();
            model.Wednesday = dr["Wednesday"].ToString();
            model.Thursday = dr["Thursday"].ToString();
            model.Friday = dr["Friday"].ToString();
            model.Saturday = dr["Saturday"].ToString();
            model.Sunday = dr["Sunday"].ToString();
            model.LimDay = dr["LimDay"].ToString();
            //在线月租包关联月租车
            model.MonKdID = dr["packageId"].ToString();
            // A feed without IsFreeHolidays maps to "0", while RuleId and ParkID below are simply
            // left unset when their columns are absent.
            model.IsFreeHolidays = dr.Table.Columns.Contains("IsFreeHolidays") ? dr["IsFreeHolidays"].ToString() : "0";
            if (dr.Table.Columns.Contains("RuleId"))
            {
                model.RuleId = dr["RuleId"].ToString();
            }
            if (dr.Table.Columns.Contains("ParkID"))
            {
                model.ParkID = dr["ParkID"].ToString();
            }
            return model;

        }


        /// <summary>
        /// 月租包设备关系表
        /// </summary>
        /// <param name="cdId"></param>
        /// <param name="DevDt"></param>
        /// <returns></returns>
        public bool AddMonCdToDevInfo(string cdId, DataTable DevDt)
        {
            // A null or empty table counts as success, so callers get true with nothing written.
            if (DevDt != null && DevDt.Rows.Count > 0)
            {

                int i;
                for (i = 0; i < DevDt.Rows.Count; i++)
                {

                    string cdDetailsID = DevDt.Rows[i]["cdId"].ToString();
                    string areaid = DevDt.Rows[i]["areaId"].ToString();
                    // isCharge must parse as a short; a blank or non-numeric cell throws
                    // FormatException, which this method does not catch.
                    short ischarg = short.Parse(DevDt.Rows[i]["isCharge"].ToString());

                    // Any result of zero or less stops the loop and returns false; rows written
                    // before it are not undone by this method.
                    int iResult = monCdBusiness.AddDevConn(cdDetailsID, areaid, ischarg);
                    if (iResult <= 0)
                    {
                        ExLog.ExceptionLog(cdDetailsID + "：" + areaid + "月租区域关联信息插入失败");
                        return false;
                    }
                }
            }
            return true;
        }    
        /// <summary>
        /// 附加车牌表
        /// </summary>
        /// <param name="cdId"></param>
        /// <param name="PlateDt"></param>
        /// <returns></returns>
        public bool AddOtherPlateInfo(string cdId, DataTable PlateDt)
        {
            if (PlateDt != null && PlateDt.Rows.Count > 0)
            {

                int i;
                for (i = 0; i < PlateDt.Rows.Count; i++)
                {

                    string cdDetailsID = PlateDt.Rows[i]["cdId"].ToString();
                    string othercdId = PlateDt.Rows[i]["othercdId"].ToString();
                    // ParkID is optional; without the column an empty string is passed to
                    // AddOtherPlate_Cloud.
                    string sParkID = string.Empty;
                    if (PlateDt.Columns.Contains("ParkID"))
                    {
                        sParkID = PlateDt.Rows[i]["ParkID"].ToString();
                    }

                    int iResult = monCdBusiness.AddOtherPlate_Cloud(cdDetailsID, othercdId, sParkID);
                    if (iResult <= 0)
                    {
                        ExLog.ExceptionLog(cdDetailsID + "：" + othercdId + "月租主副车牌信息插入失败");
                        return false;
                    }
                }
            }
            return true;
        }



        /// <summary>
        /// Returns defaultValue when the row is null or the column is missing. A database null
        /// reaches ToString as DBNull, giving an empty string rather than the default.
        /// </summary>
        public string Cell_GetString(DataRow dr, string colName, string defaultValue = "")
        {
            string getValue = defaultValue;
            if (dr != null)
            {
                if (dr.Table.Columns.Contains(colName))
                {
                    if (dr[colName] != null)
                    {
                        getValue = dr[colName].ToString();
                    }

                }
            }
            return getValue;
        }

        /// <summary>
        /// Falls back to defaultValue (-1 unless given) for a null row, a missing column, or text
        /// that int.TryParse rejects; for example a cell "12" yields 12, while "12.5" or a database
        /// null (empty text) yields the default.
        /// </summary>
        public int Cell_GetInt(DataRow dr, string colName, int defaultValue = -1)
        {
            int getValue = defaultValue;
            if (dr != null)
            {
                if (dr.Table.Columns.Contains(colName))
                {
                    if (dr[colName] != null)
                    {
                        int parsed;
                        if (int.TryParse(dr[colName].ToString(), out parsed))
                        {
                            getValue = parsed;
                        }
                    }

                }
            }
            return getValue;
        }

        /// <summary>
        /// Per-instance business object used by AddMonCdToDevInfo and AddOtherPlateInfo.
        /// </summary>
        public PMS.BLL.businessSetting.MonCdBscInfoBusiness monCdBusiness = new PMS.BLL.businessSetting.MonCdBscInfoBusiness();
    }
}
