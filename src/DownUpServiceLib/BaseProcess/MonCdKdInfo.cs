/*
 * Imports monthly pass types from a DataSet. Table 0 holds the types, table 1 the time-limit rows
 * keyed by packageId, and table 4 the type-to-area links. Tables 5 and 6 hold area rules and their
 * time limits, used when at least seven tables exist, and table 7 holds type-to-rule bindings,
 * used when at least eight exist. Area rules are saved first. Then each type is parsed, its limit
 * row is found, its rule bindings are replaced, and the type is saved either after its area links
 * are replaced or directly. A parse failure or a missing limit row stops the import with false,
 * leaving earlier types saved.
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
    public class MonCdKdInfo : BaseProcess
    {
        private readonly MonCdKdInfoBusiness monCdKdBusiness = new MonCdKdInfoBusiness();

        public override bool SaveParkingInfo(DataSet ds)
        {
            try
            {
                // Tables 0 and 1 are required, and table 4 is read inside the loop, so a smaller
                // DataSet throws and the catch returns false.
                DataTable dt_base = ds.Tables[0];
                DataTable dt_time = ds.Tables[1];
                // Area rules are saved once, before any type, even when there are no type rows.
                if (ds.Tables.Count >= 7)
                {
                    SaveMonKdAreaRule(ds);
                }
                if (dt_base != null && dt_base.Rows.Count > 0)
                {
                    for (int i = 0; i < dt_base.Rows.Count; i++)
                    {
                        PMS.Model.businessSetting.MonCdKdInfo model = GetMonKdModel(dt_base.Rows[i]);
                        if (model == null)
                        {
                            ExLog.ExceptionLog("获取月租类型Model失败");
                            // One bad row aborts the whole import; types saved before it stay,
                            // later ones are skipped.
                            return false;
                        }
                        // Field<string> requires packageId to be a string column; any other column
                        // type throws InvalidCastException.
                        var ddt = from dt1 in dt_time.AsEnumerable()
                                  where dt1.Field<string>("packageId") == model.MonKdID
                                  select dt1;
                        if (!ddt.Any())
                        {
                            ExLog.ExceptionLog(model.name + " 未找到限制时段信息");
                            return false;
                        }
                        // Only the first matching limit row is used; any further matches are
                        // ignored.
                        DataTable dt = ddt.CopyToDataTable();

                        MonCdLimitTmInfo monCdLimitTmInfoModel = GetMonCdLimitTmInfo(dt.Rows[0]);
                        if (monCdLimitTmInfoModel == null)
                        {
                            ExLog.ExceptionLog("获取月租分时信息Model失败");
                            return false;
                        }

                        //更新月租类型和区域的关联关系
                        SaveMonKdToAreaRule(ds, model);

                        //添加客户类型
                        int addResult = -1;
                        //更新月租类型和区域的管理关系
                        DataTable MonKdAreaDt = ds.Tables[4];
                        // When table 4 has a packageId column, the type is saved only after all of
                        // its area links are added. The result of either save is only logged, so
                        // the import still returns true when Add_Cloud fails.
                        if (MonKdAreaDt.Columns.Contains("packageId"))
                        {
                            addResult = SaveMonKdInfo(model, monCdLimitTmInfoModel, addResult, MonKdAreaDt);
                        }
                        else
                        {
                            addResult = monCdKdBusiness.Add_Cloud(model, monCdLimitTmInfoModel);
                            if (addResult > 0)
                            {
                                ExLog.ExceptionLog(model.name + " 月租类型信息插入成功");
                            }
                            else
                            {
                                ExLog.ExceptionLog(model.name + " 月租类型插入失败,可能已经存在");
                            }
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
        /// Runs only when an eighth table exists. Old bindings for the type are deleted before any
        /// matching rows are searched, so a type with no rows in table 7 ends up with no bindings
        /// at all.
        /// </summary>
        private void SaveMonKdToAreaRule(DataSet ds, PMS.Model.businessSetting.MonCdKdInfo model)
        {
            if (ds.Tables.Count >= 8)
            {
                DataTable MonKdToAreaDt = ds.Tables[7];
                monCdKdBusiness.DeleteMonToAreaRule(model.MonKdID);
                var ddt = from dt1 in MonKdToAreaDt.AsEnumerable()
                          where dt1.Field<string>("packageId") == model.MonKdID
                          select dt1;
                if (!ddt.Any())
                {
                    ExLog.ExceptionLog(model.name + " 未找到区域收费规则和月租类型绑定关系表");
                    return;
                }
                foreach (DataRow dr in ddt)
                {
                    monCdKdBusiness.AddMonToAreaRule(dr);
                }
            }
        }

        /// <summary>
        /// Area links are deleted before the new rows are checked. With no matching rows, the links
        /// are removed, the type is not saved, and addResult comes back unchanged (-1 from the
        /// caller).
        /// </summary>
        private int SaveMonKdInfo(PMS.Model.businessSetting.MonCdKdInfo model, MonCdLimitTmInfo monCdLimitTmInfoModel, int addResult, DataTable MonKdAreaDt)
        {
            var ddt1 = from dt1 in MonKdAreaDt.AsEnumerable()
                       where dt1.Field<string>("packageId") == model.MonKdID
                       select dt1;
            int tmp = monCdKdBusiness.MonKd_Area_Delete_Cloud(model.MonKdID);
            if (ddt1.Any())
            {
                if (tmp > 0)
                {
                    ExLog.ExceptionLog(model.name + " 月租类型删除关联区域信息成功");
                }
                DataTable dt = ddt1.CopyToDataTable();
                int rowCount = dt.Rows.Count;
                int addedCount = 0;
                for (int j = 0; j < rowCount; j++)
                {
                    string packageId = dt.Rows[j]["packageId"].ToString();
                    string areaId = dt.Rows[j]["areaId"].ToString();
                    tmp = monCdKdBusiness.MonKd_Area_Add_Cloud(packageId, areaId);
                    if (tmp > 0)
                    {
                        ExLog.ExceptionLog(model.name + " 月租类型关联区域" + areaId + " 信息插入成功");
                        addedCount++;
                    }
                    else
                    {
                        ExLog.ExceptionLog(model.name + " 月租类型关联区域" + areaId + " 信息插入失败,可能已经存在");
                    }
                }
                // All-or-nothing: with 3 matching rows and only 2 added, the type itself is not
                // saved.
                if (rowCount == addedCount)
                {
                    addResult = monCdKdBusiness.Add_Cloud(model, monCdLimitTmInfoModel);
                    if (addResult > 0)
                    {
                        ExLog.ExceptionLog(model.name + " 月租类型信息插入成功");
                    }
                    else
                    {
                        ExLog.ExceptionLog(model.name + " 月租类型插入失败,可能已经存在");
                    }
                }
                else
                {
                    ExLog.ExceptionLog(model.name + " 月租类型关联区域部分插入失败");
                }
            }
            else
            {
                ExLog.ExceptionLog(model.name + " 未找到关联区域信息");
            }

            return addResult;
        }

        /// <summary>
        /// For each rule in table 5, takes the first table-6 row with the same RuleId. If none
        /// exists, an empty MonCdLimitTmInfo is saved with the rule. Always returns 0, and the
        /// caller ignores the result.
        /// </summary>
        private int SaveMonKdAreaRule(DataSet ds)
        {
            foreach (DataRow dataRow in ds.Tables[5].Rows)
            {

                var ddt = from dt1 in ds.Tables[6].AsEnumerable()
                          where dt1.Field<string>("RuleId") == dataRow["RuleId"].ToString()
                          select dt1;
                MonCdLimitTmInfo monCdLimitTmInfo = new MonCdLimitTmInfo();
                if (!ddt.Any())
                {
                    ExLog.ExceptionLog(dataRow["RuleName"].ToString() + " 未找到限制时段信息");
                }
                else
                {
                    DataTable dt = ddt.CopyToDataTable();
                    monCdLimitTmInfo = GetMonCdLimitTmInfo(dt.Rows[0]);
                }

                monCdKdBusiness.AddAreaRule(dataRow, monCdLimitTmInfo);
            }

            return 0;
        }

        /// <summary>
        /// Only the DataSet overload imports; this one always returns false.
        /// </summary>
        public override bool SaveParkingInfo(DataTable dt) { return false; }

        /**
        * 获取月租类型Model
        * dr：数据行
        */
        private PMS.Model.businessSetting.MonCdKdInfo GetMonKdModel(DataRow dr)
        {
            // Columns name, psbkSta, shouldPay, months, IntervalTm, feteDaySta, restDaySta,
            // MonKdID and Status are required; any missing or unparsable value is logged and null
            // is returned. ClearTag is always 0.
            PMS.Model.businessSetting.MonCdKdInfo MonKdInfoModel = new PMS.Model.businessSetting.MonCdKdInfo();

            try
            {
                MonKdInfoModel.name = dr["name"].ToString();
                MonKdInfoModel.psbkSta = int.Parse(dr["psbkSta"].ToString());
                MonKdInfoModel.shouldPay = float.Parse(dr["shouldPay"].ToString());
                MonKdInfoModel.months = int.Parse(dr["months"].ToString());
                MonKdInfoModel.IntervalTm = int.Parse(dr["IntervalTm"].ToString());
                MonKdInfoModel.feteDaySta = int.Parse(dr["feteDaySta"].ToString());
                MonKdInfoModel.restDaySta = int.Parse(dr["restDaySta"].ToString());
                MonKdInfoModel.MonKdID = dr["MonKdID"].ToString();
                MonKdInfoModel.Status = int.Parse(dr["Status"].ToString());
                // Only the column's presence is checked here, so an empty PaytmType makes
                // int.Parse throw and the whole model becomes null.
                if (dr.Table.Columns.Contains("PaytmType"))
                {
                    MonKdInfoModel.PaytmType = int.Parse(dr["PaytmType"].ToString());
                }
                if (dr.Table.Columns.Contains("rateId"))
                {
                    MonKdInfoModel.RateId = dr["rateId"].ToString();
                }
                MonKdInfoModel.ClearTag = 0;
                if (dr.Table.Columns.Contains("st_tm") && !string.IsNullOrEmpty(dr["st_tm"].ToString()))
                {
                    MonKdInfoModel.st_tm = DateTime.Parse(dr["st_tm"].ToString());
                }
                if (dr.Table.Columns.Contains("ov_tm") && !string.IsNullOrEmpty(dr["ov_tm"].ToString()))
                {
                    MonKdInfoModel.ov_tm = DateTime.Parse(dr["ov_tm"].ToString());
                }
                if (dr.Table.Columns.Contains("Spaces") && !string.IsNullOrEmpty(dr["Spaces"].ToString()))
                {
                    MonKdInfoModel.Spaces = int.Parse(dr["Spaces"].ToString());
                }
                if (dr.Table.Columns.Contains("alarmMon") && !string.IsNullOrEmpty(dr["alarmMon"].ToString()))
                {
                    MonKdInfoModel.AlarmMon = decimal.Parse(dr["alarmMon"].ToString());
                }
                if (dr.Table.Columns.Contains("leftMon") && !string.IsNullOrEmpty(dr["leftMon"].ToString()))
                {
                    MonKdInfoModel.LeftMon = decimal.Parse(dr["leftMon"].ToString());
                }
                if (dr.Table.Columns.Contains("allAddMon") && !string.IsNullOrEmpty(dr["allAddMon"].ToString()))
                {
                    MonKdInfoModel.AllAddMon = decimal.Parse(dr["allAddMon"].ToString());
                }
                if (dr.Table.Columns.Contains("ParkID") && !string.IsNullOrEmpty(dr["ParkID"].ToString()))
                {
                    MonKdInfoModel.ParkID = dr["ParkID"].ToString();
                }
                // LEDShow and LEDVoice are copied whenever the column exists, even if empty.
                if (dr.Table.Columns.Contains("LEDShow"))
                {
                    MonKdInfoModel.LEDShow = dr["LEDShow"].ToString();
                }
                if (dr.Table.Columns.Contains("LEDVoice"))
                {
                    MonKdInfoModel.LEDVoice = dr["LEDVoice"].ToString();
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                MonKdInfoModel = null;
            }

            return MonKdInfoModel;
        }
    }
}
