/*
 * Imports group (package) types from a DataSet. Each row of table 0 becomes a TmpCdKdInfo model
 * and is paired with the first row of table 1 whose packageId equals its MonKdID; both are then
 * added through TmpCdKdInfoBusiness.Add_Cloud. The first row that fails to build, has no matching
 * time row or gets 0 back from the add stops the import and returns false. Rows added before it
 * are not undone here.
 */
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using System;
using System.Data;
using System.Linq;
using Common;

namespace DownUpServiceLib
{
    public class TmpCdKdInfo: BaseProcess
    {
        public override bool SaveParkingInfo(DataSet ds)
        {
            try
            {
                // Table 1 is read even when table 0 is empty; a DataSet with only one table
                // throws, and the catch returns false.
                DataTable dt = ds.Tables[0];
                var dt1 = ds.Tables[1];
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var KdModel = GetTmpKdModel(dt.Rows[i]);
                        if (KdModel == null)
                        {
                            ExLog.ExceptionLog("获取群组类型Model失败");
                            return false;
                        }
                        // Only the first row with a matching packageId is used; later duplicates
                        // in table 1 are ignored.
                        var dtt = dt1.AsEnumerable().Where(dt1 => dt1.Field<string>("packageId") == KdModel.MonKdID).FirstOrDefault();
                        var model = dtt == null ? null : GetMonCdLimitTmInfo(dtt);
                        if (model == null)
                        {
                            ExLog.ExceptionLog("获取群组分时信息Model失败");
                            return false;
                        }
                        if (tmpBusiness.Add_Cloud(KdModel, model) == 0)
                        {
                            ExLog.ExceptionLog("群组类型插入失败");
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
        /// The single-table overload ignores its input and always reports success.
        /// </summary>
        public override bool SaveParkingInfo(DataTable dt)
        {
            return true;
    }
    /// <summary>
    /// One business instance per object, used for every Add_Cloud call.
    /// </summary>
    readonly TmpCdKdInfoBusiness tmpBusiness = new TmpCdKdInfoBusiness();
        /// <summary>
        /// 得到模型
        /// </summary>
        /// <param name="dr">数据行</param>
        private PMS.Model.businessSetting.TmpCdKdInfo GetTmpKdModel(DataRow dr)
        {
            // The columns name, freeSpace, rateId, packageId, settle_tag and Status are required.
            // A missing column, or a value Convert.ToInt16 cannot take (such as text or 40000,
            // which is beyond Int16), throws, and the bare catch returns null.
            try
            {
                PMS.Model.businessSetting.TmpCdKdInfo model = new PMS.Model.businessSetting.TmpCdKdInfo();
                //获取群组名称
                model.name = dr["name"].ToString();
                //获取群组免费时长
                model.deposit = Convert.ToInt16(dr["freeSpace"].ToString());
                //获取群组限行规则值
                model.cloud_rateId = dr["rateId"].ToString();
                // The cloud rate id is kept as text in cloud_rateId, while the numeric rateId is
                // set to 0.
                model.rateId = 0;
                //获取群组编号
                model.MonKdID = dr["packageId"].ToString();
                ////获取群组跨天停车时，是否按最大收费
                model.settle_tag = Convert.ToInt16(dr["settle_tag"].ToString());
                ////启用状态
                model.Status = Convert.ToInt16(dr["Status"].ToString());
                string parkid = string.Empty;
                // ParkID is optional and defaults to an empty string when the column is absent.
                if (dr.Table.Columns.Contains("ParkID"))
                {
                     parkid = dr["ParkID"].ToString();
                }
                model.ParkID = parkid;
                return model;
            }
            catch
            {
                return null;
            }
        }
    }
}
