/*
 * Stores monthly package types downloaded from the cloud with their time-limit rows, plus the
 * areas and area charging rules bound to each package, and reads a package back by local id.
 * Add_Cloud and AddAreaRule save the parent row first and then write the MonCdLimitTmInfo row. The
 * delete methods remove every binding of a package at once by its cloud MonKdID. Only Add_Cloud
 * and MonKd_Area_Add_Cloud catch and log exceptions; the other methods let them reach the caller.
 */
using System;
using System.Data;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 月租类型（月租包）、限制时段、关联区域与区域收费规则
    /// </summary>
    public class MonCdKdInfoBusiness
    {
        /// <summary>
        /// Shared with TmpCdKdInfoBusiness, so package types and group types write limit rows with
        /// the same columns, including kd_id and RuleId.
        /// </summary>
        internal const string LimitColumns = "kd_id,MonKdID,RuleId,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,LimDay,IsFreeHolidays,ParkID";

        /// <summary>
        /// 月租类型是否已下载：返回本地id，0为未下载
        /// </summary>
        public int GetMonKdIDModel(string MonKdID)
        {
            return Convert.ToInt32(DbHelperMySQL.GetSingle("SELECT id FROM MonCdKdInfo WHERE MonKdID=@MonKdID", new { MonKdID }) ?? 0);
        }

        /// <summary>
        /// 按本地id获取月租类型（费率 RateId、缴费方式 PaytmType），不存在返回null
        /// </summary>
        public Model.businessSetting.MonCdKdInfo GetModel(int kd_id, int kdType)
        {
            return DbHelperMySQL.GetModel<Model.businessSetting.MonCdKdInfo>("SELECT * FROM MonCdKdInfo WHERE id=@kd_id", new { kd_id });
        }

        /// <summary>
        /// 云端下载月租类型及其限制时段：按MonKdID添加或更新，返回id，0为失败
        /// </summary>
        public int Add_Cloud(Model.businessSetting.MonCdKdInfo model, Model.businessSetting.MonCdLimitTmInfo limitTm)
        {
            try
            {
                // The package row is saved first because the limit row needs the returned id in
                // kd_id.
                limitTm.kd_id = DbHelperMySQL.Save("MonCdKdInfo", "name,psbkSta,shouldPay,months,IntervalTm,feteDaySta,restDaySta,MonKdID,Status,PaytmType,RateId,ClearTag,st_tm,ov_tm,Spaces,AlarmMon,LeftMon,AllAddMon,ParkID,LEDShow,LEDVoice", model);
                DbHelperMySQL.Save("MonCdLimitTmInfo", LimitColumns, limitTm);
                return limitTm.kd_id;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 删除月租类型与区域收费规则的绑定
        /// </summary>
        public int DeleteMonToAreaRule(string MonKdID)
        {
            // packageId is compared with the cloud MonKdID, not with the local id.
            return DbHelperMySQL.ExecuteSql("DELETE FROM MonToAreaRule WHERE packageId=@MonKdID", new { MonKdID });
        }

        /// <summary>
        /// 添加月租类型与区域收费规则的绑定（packageId、RuleId）
        /// </summary>
        public int AddMonToAreaRule(DataRow dr)
        {
            // The column values are taken directly from the downloaded DataRow.
            return DbHelperMySQL.Save("MonToAreaRule", "packageId,RuleId", dr);
        }

        /// <summary>
        /// 删除月租类型关联的区域，返回删除行数
        /// </summary>
        public int MonKd_Area_Delete_Cloud(string MonKdID)
        {
            return DbHelperMySQL.ExecuteSql("DELETE FROM MonKdToArea WHERE packageId=@MonKdID", new { MonKdID });
        }

        /// <summary>
        /// 添加月租类型关联的区域，返回id，0为失败
        /// </summary>
        public int MonKd_Area_Add_Cloud(string packageId, string areaId)
        {
            try
            {
                return DbHelperMySQL.Save("MonKdToArea", "packageId,areaId", new { packageId, areaId });
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 添加或更新区域收费规则（下载行全部列存于 RowJson）及其限制时段，返回id
        /// </summary>
        public int AddAreaRule(DataRow dr, Model.businessSetting.MonCdLimitTmInfo limitTm)
        {
            // Only RuleId and RuleName get their own columns. The row is also passed to
            // DbHelperMySQL.RowJson, and the result is stored as RowJson.
            int id = DbHelperMySQL.Save("AreaRule", "RuleId,RuleName,RowJson", dr, new { RowJson = DbHelperMySQL.RowJson(dr) });
            // A limit row is written only when limitTm has a non-empty RuleId. The rule's id is
            // returned in either case.
            if (!string.IsNullOrEmpty(limitTm.RuleId))
            {
                DbHelperMySQL.Save("MonCdLimitTmInfo", LimitColumns, limitTm);
            }
            return id;
        }
    }
}
