/*
 * Imports group customer records, where table 2 holds the base rows, table 3 the plates and table
 * 4 the device-group links. Each row is parsed and saved with Add_Cloud, then its device links and
 * plates are added through the base-class helpers. The first failure at any step returns false,
 * leaving earlier rows saved and later rows unprocessed.
 */
using Common;
using Newtonsoft.Json.Linq;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using System;
using System.Data;
using System.Linq;

namespace DownUpServiceLib
{
    public class TmpCdBscInfo : BaseProcess
    {
        private TmpCdBscInfoBusiness tmpCdBusiness = new TmpCdBscInfoBusiness();

        public override bool SaveParkingInfo(DataSet ds)
        {
            try
            {
                DataTable dt_base = ds.Tables[2];
                DataTable dt_other = ds.Tables[3];
                // Table 4 is required even when there are no base rows; a DataSet with fewer
                // tables throws and the catch returns false.
                DataTable TmpcdToDevAppTable = ds.Tables[4];
                if (dt_base != null && dt_base.Rows.Count > 0)
                {
                    for (int i = 0; i < dt_base.Rows.Count; i++)
                    {
                        PMS.Model.businessSetting.TmpCdBscInfo modeltmpcd = GetTmpCdBscModel(dt_base.Rows[i]);
                        if (modeltmpcd == null)
                        {
                            ExLog.ExceptionLog("获取群组基本信息Model失败");
                            return false;
                        }

                        // Device links and plates are added only after a positive save result; a
                        // non-positive result aborts the import.
                        int addResult = tmpCdBusiness.Add_Cloud(modeltmpcd);
                        if (addResult > 0)//--添加群组客户类型基本信息
                        {
                            //"成功"
                            #region 新增群组客户和设备的分组相关联
                            if (!AddMonCdToDevInfo(modeltmpcd.cdId, TmpcdToDevAppTable))
                            {
                                ExLog.ExceptionLog("群组基本信息插入失败");
                                return false;
                            }
                            #endregion

                            // The whole plate table is passed along with this row's cdId.
                            if (!AddOtherPlateInfo(modeltmpcd.cdId, dt_other))
                            {
                                ExLog.ExceptionLog("群组主副车牌信息插入失败");
                                return false;
                            }
                        }
                        else
                        {
                            ExLog.ExceptionLog("群组基本信息插入失败");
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

        /// <summary>
        /// Only the DataSet overload imports; this one always returns false.
        /// </summary>
        public override bool SaveParkingInfo(DataTable dt) { return false; }

        private PMS.Model.businessSetting.TmpCdBscInfo GetTmpCdBscModel(DataRow dr)
        {
            // st_tm and ov_tm are kept as strings without parsing; only Status is parsed. ParkID
            // is optional and stays empty when its column is missing. kd_id, cdTag and IsOpen are
            // fixed at 0, 1 and 1.
            PMS.Model.businessSetting.TmpCdBscInfo model = new PMS.Model.businessSetting.TmpCdBscInfo();
            try
            {
                string ParkID = string.Empty;
                if (dr.Table.Columns.Contains("ParkID"))
                {
                    ParkID = dr["ParkID"].ToString();
                }

                model.kd_id = 0;
                model.cdId = dr["cdId"].ToString();
                model.cdCode = dr["cdCode"].ToString();
                model.st_tm = dr["st_tm"].ToString();
                model.ov_tm = dr["ov_tm"].ToString();
                model.MonKdID = dr["MonKdID"].ToString();
                model.Status = int.Parse(dr["Status"].ToString());
                model.cdTag = 1;
                model.IsOpen = 1;
                model.ParkID = ParkID;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                model = null;
            }

            return model;
        }
    }
}
