/*
 * Turns downloaded parameter tables into local database rows for a parking system. Each class
 * derives from BaseProcess and overrides SaveParkingInfo(DataTable), which walks the rows in
 * order, parses each row into a model with a private mapper and passes it to a business-layer
 * call. The DataSet overloads here do no work and return false. The classes cover first- and
 * second-level special rates, holiday entries, a local clean-up command, parking areas with their
 * sub-areas and spaces, and the car park record with its linked settings. Areas check that the
 * rate they reference already exists locally, so rate tables must be saved before area tables;
 * most failures are written to Common.ExLog and end the table with false, though some classes log
 * and carry on.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.areaSetting;
using PMS.BLL.businessSetting;
using PMS.BLL.common;
using PMS.BLL.hardwareSetting;
using PMS.BLL.parkCharges;
using PMS.BLL.sysSetting;
using PMS.Model.sysSetting;
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DownUpServiceLib
{

    /// <summary>
    /// 一级特殊费率信息下载解析
    /// </summary>
    public class SpecialRateInfoOne : BaseProcess
    {
        /// <summary>
        /// Shared working model: SaveParkingInfo and GetRate1Model both assign it, so after each
        /// row it holds that row's parsed values; the initial instance is replaced before it is
        /// read.
        /// </summary>
        private PMS.Model.businessSetting.SpecialRateInfoOne sRateModel = new PMS.Model.businessSetting.SpecialRateInfoOne();
        /// <summary>
        /// One business object, reused for every row of every call on this instance.
        /// </summary>
        private PMS.BLL.businessSetting.SpecialRateInfoOneBusiness sRateBusiness = new SpecialRateInfoOneBusiness();
        /// <summary>
        /// DataSet input is not handled by this class; the set is never read and the call returns
        /// false.
        /// </summary>
        public override bool SaveParkingInfo(DataSet ds)
        {
            return false;
        }
        /// <summary>
        /// DataTable 保存一级特殊费率信息
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataTable dt)
        {
            // An exception from any row's parsing or insert lands in the catch below and returns
            // false; rows inserted before it stay inserted, since nothing here undoes them.
            try
            {
                // A null or empty table saves nothing and still returns true.
                if (dt != null && dt.Rows.Count > 0)
                {
                    //遍历DataTable生成Model
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // GetRate1Model throws on a bad numeric column rather than returning null,
                        // so such rows end in the catch block.
                        sRateModel = GetRate1Model(dt.Rows[i]);
                        if (sRateModel == null)
                        {
                            Common.ExLog.ExceptionLog("获取一级特殊费率Model失败");
                            return false;
                        }
                        // A positive result counts as success; zero or a negative value logs the
                        // rate name and stops the whole table with false, leaving later rows
                        // unprocessed.
                        int result = sRateBusiness.SpecialRateInfoOne_ADD_Cloud_Tao(sRateModel);
                        if (result > 0)
                        {
                            Common.ExLog.ExceptionLog(sRateModel.name + "一级特殊费率插入成功");
                        }
                        else
                        {
                            Common.ExLog.ExceptionLog(sRateModel.name + "一级特殊费率插入失败");
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {

                Common.ExLog.ExceptionLog(e.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// GetDataRowToRateModel 获取对应Model
        /// </summary>
        /// <param name="dataRow"></param>
        /// <returns></returns>
        private PMS.Model.businessSetting.SpecialRateInfoOne GetRate1Model(DataRow dataRow)
        {
            // Every column except ParkId is required: a missing column, or text that int.Parse or
            // float.Parse rejects, throws to the caller. For example freeTm "30" gives 30, while
            // freeTm "" throws FormatException. ParkID falls back to an empty string when the
            // table has no ParkId column.
            sRateModel = new PMS.Model.businessSetting.SpecialRateInfoOne()
            {
                freeTm = int.Parse(dataRow["freeTm"].ToString()),
                name = dataRow["name"].ToString(),
                fstDayMon = float.Parse(dataRow["fstDayMon"].ToString()),
                thenDayMon = float.Parse(dataRow["thenDayMon"].ToString()),
                isForBuss = int.Parse(dataRow["isForBuss"].ToString()),
                promotion = float.Parse(dataRow["promotion"].ToString()),
                RateOneID = dataRow["RateOneID"].ToString(),
                Status = int.Parse(dataRow["Status"].ToString()),
                ParkID = dataRow.Table.Columns.Contains("ParkId") ? dataRow["ParkId"].ToString() : string.Empty
            };
            return sRateModel;
        }
    }

    /// <summary>
    /// 二级特殊费率信息下载解析
    /// </summary>
    public class SpecialRateOneConnInfo : BaseProcess
    {
        /// <summary>
        /// Returns false without reading the DataSet; only the DataTable overload saves anything.
        /// </summary>
        public override bool SaveParkingInfo(DataSet ds)
        {
            return false;
        }

        /// <summary>
        /// DataTable 保存二级特殊费率信息
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataTable dt)
        {
            // Returns true in every path, including a null table (the loop's exception is caught)
            // and rows that failed, so failures show only in the log and not in the result.
            try
            {
                //遍历DataTable生成Model
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A row whose columns fail to parse yields null and is skipped with a log
                    // entry; the remaining rows are still processed.
                    PMS.Model.businessSetting.SpecialRateOneConnInfo model = GetRate2Model(dt.Rows[i]);
                    if (model == null)
                    {
                        Common.ExLog.ExceptionLog("获取二级特殊费率" + "Model失败");
                        continue;
                    }
                    // A new business object is created for each row; only a result of exactly 0 is
                    // logged as a failure, and processing continues either way.
                    int result = new PMS.BLL.businessSetting.SpecialRateOneConnInfoBusiness().SpecialRateOneConnInfo_ADD_Cloud_Tao(model);
                    if (result == 0)
                    {
                        Common.ExLog.ExceptionLog(model.id.ToString() + "二级特殊费率插入失败");
                    }
                }
            }
            catch (Exception e)
            {

                Common.ExLog.ExceptionLog(e.ToString());
            }
            return true;
        }

        /// <summary>
        /// 获取二级特殊费率对应Model
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private PMS.Model.businessSetting.SpecialRateOneConnInfo GetRate2Model(DataRow dr)
        {
            // Parsing is wrapped so that any bad or missing column becomes a logged null instead
            // of an exception; father_id, perOrder and perTm are integers and perMon is a float,
            // e.g. perMon "1.5" gives 1.5, while RateOneId is copied as text.
            PMS.Model.businessSetting.SpecialRateOneConnInfo model = new PMS.Model.businessSetting.SpecialRateOneConnInfo();
            try
            {
                model.father_id = int.Parse(dr["father_id"].ToString());
                model.perMon = float.Parse(dr["perMon"].ToString());
                model.perOrder = int.Parse(dr["perOrder"].ToString());
                model.perTm = int.Parse(dr["perTm"].ToString());
                model.RateOneId = dr["RateOneId"].ToString();

            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                model = null;
            }
            return model;
        }
    }

    /// <summary>
    /// 节假日参数
    /// </summary>
    public class T_PAK_FeteDayInfo : BaseProcess
    {
        /// <summary>
        /// Static, so every instance of this class shares one business object.
        /// </summary>
        private static readonly FeteDayInfoBusiness feteDayBusiness = new FeteDayInfoBusiness();
        /// <summary>
        /// Per-instance working model, overwritten for each row.
        /// </summary>
        PMS.Model.businessSetting.FeteDayInfo model = new PMS.Model.businessSetting.FeteDayInfo();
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
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        model = GetModel(dt.Rows[i]);
                        if (model == null)
                        {
                            Common.ExLog.ExceptionLog("获取节假日Model失败");
                        }
                        int result = -1;
                        // Status 1 adds the holiday; any other status deletes the entry for that
                        // day and car park, so the same table both inserts and removes holidays.
                        if (model.Status == 1)
                        {
                            result = feteDayBusiness.Add(model);
                        }
                        else
                        {
                            result = feteDayBusiness.Delete(model.theDay, model.ParkID);
                        }
                        // Both Add and Delete count as successful only when they return 0; any
                        // other value logs and ends the table with false, leaving later rows
                        // unprocessed.
                        if (result == 0)
                        {
                            Common.ExLog.ExceptionLog(model.name + "节假日添加成功");
                        }
                        else
                        {
                            Common.ExLog.ExceptionLog(model.name + "节假日添加失败");
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                return false;
            }

            return true;
        }
        private PMS.Model.businessSetting.FeteDayInfo GetModel(DataRow dataRow)
        {
            // name and theDay are copied as text; Discount goes through Convert.ToDecimal and
            // Status through int.Parse, so a blank value in either throws into the caller's catch.
            // ParkID is optional and defaults to an empty string.
            return new PMS.Model.businessSetting.FeteDayInfo()
            {
                name = dataRow["name"].ToString(),
                theDay = dataRow["theDay"].ToString(),
                Discount = Convert.ToDecimal(dataRow["Discount"].ToString()),
                Status = int.Parse(dataRow["Status"].ToString()),
                ParkID = dataRow.Table.Columns.Contains("ParkID") ? dataRow["ParkID"].ToString() : string.Empty
            };
        }
    }

    /// <summary>
    /// 本地数据清理工作
    /// </summary>
    public class T_PAK_ParkDataOperate : BaseProcess
    {
        /// <summary>
        /// Static business object shared by all instances.
        /// </summary>
        private static readonly ParkDataOperate bll = new ParkDataOperate();
        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // record_id is read as pipe-separated text whose second segment is the
                        // command type, e.g. "x|1" gives type 1. If the value has no '|' or its
                        // second segment is not an integer, type stays -1.
                        string[] record_ids = Cell_GetString(dt.Rows[i], "record_id", "").Split('|');
                        int type = -1;
                        if (record_ids.Length > 1 && int.TryParse(record_ids[1], out int obj_type))
                        {
                            type = obj_type;
                        }
                        if (type == -1)
                        {
                            // Bad rows are logged with the whole table serialized as JSON and
                            // skipped; they do not fail the call.
                            Common.ExLog.ExceptionLog("数据错误【" + i.ToString() + "】：" + JsonConvert.SerializeObject(dt));
                            continue;
                        }
                        //类型：1清理月卡
                        switch (type)
                        {
                            // Type 1 clears monthly-card data and a false result from it stops the
                            // table with false; any other type is accepted and does nothing.
                            case 1:
                                if (!bll.MonthPackage_Delete())
                                {
                                    return false;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                return false;
            }
            return true;
        }
        public override bool SaveParkingInfo(DataSet ds)
        {
            return false;
        }
    }

    /// <summary>
    /// 4.1.4.8	区域与区域分区模型参数：T_PAK_ParkingArea
    /// </summary>
    public class T_PAK_ParkingArea : BaseProcess
    {
        private readonly AreaKd1Business areaKd1Business = new AreaKd1Business();
        private readonly RateInfoList1Business rate1Business = new RateInfoList1Business();
        /// <summary>
        /// Saves the parking spaces for an area from the same row once the area has an id.
        /// </summary>
        private readonly BaseInfo_Insert_DB.T_PAK_ParkingAreaByParkingSpace spaceBusiness = new BaseInfo_Insert_DB.T_PAK_ParkingAreaByParkingSpace();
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
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each row carries both the area and its sub-area; if either fails to
                        // parse, the whole table stops with false.
                        PMS.Model.areaSetting.AreaKd1 model = GetModel(dt.Rows[i]);
                        PMS.Model.areaSetting.AreaKd2 model2 = GetModel2(dt.Rows[i]);
                        if (model == null || model2 == null)
                        {
                            Common.ExLog.ExceptionLog("获取区域Model失败");
                            return false;
                        }
                        //判断对应的费率是否存在
                        int IsExistRateId = 0;
                        // CommRateID encodes the rate table in its first character and the rate id
                        // in the rest: "1" selects the normal first-level rates, any other prefix
                        // the special first-level rates. For example "1007" looks up normal rate
                        // "007" and "2007" special rate "007". An empty CommRateID makes Substring
                        // throw, which the outer catch turns into false.
                        string rateId = model.nml_rateId.Substring(1, model.nml_rateId.Length - 1);
                        if (model.nml_rateId.Substring(0, 1) == "1")
                        {
                            IsExistRateId = rate1Business.GetModelRateOneID(rateId);
                        }
                        else
                        {
                            IsExistRateId = rate1Business.GetModelSpecialRateOneID(rateId);
                        }
                        // The area is inserted only when the referenced rate is already stored, so
                        // rate tables have to be saved before this one; otherwise the table stops
                        // with false at this row.
                        if (IsExistRateId > 0)
                        {
                            // The result is the new area id, 0 meaning failure, and it is passed
                            // on so the spaces can be linked to the area.
                            int result = areaKd1Business.AreaKd_ADD_Cloud_Tao(model, model2);
                            if (result == 0)
                            {
                                Common.ExLog.ExceptionLog("区域插入失败");
                                return false;
                            }
                            Common.ExLog.ExceptionLog("区域插入成功" + model.name + "ID:" + result.ToString());

                            // The space save's result is ignored, so a failure there does not fail
                            // the area table.
                            spaceBusiness.SaveParkingInfo(dt.Rows[i], result);
                        }
                        else
                        {
                            Common.ExLog.ExceptionLog("区域不插入，费率" + model.nml_rateId + "还未下载");
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                return false;
            }
            return true;
        }

        private PMS.Model.areaSetting.AreaKd1 GetModel(DataRow dr)
        {
            PMS.Model.areaSetting.AreaKd1 model = new PMS.Model.areaSetting.AreaKd1();
            try
            {

                // ParkingAreaName, CommRateID, HolidayRateID, WeekEndRateID, ParkingAreaID, Status
                // and IsShowLEDSpaces are read without a column check, so a table lacking any of
                // them throws and the method returns null.
                model.name = dr["ParkingAreaName"].ToString();
                model.nml_rateId = dr["CommRateID"].ToString();
                model.feteDay_rateId = dr["HolidayRateID"].ToString();
                model.restDay_rateId = dr["WeekEndRateID"].ToString();
                // These defaults are overwritten further down when the MaxTempCarNum, StartTm or
                // EndTm columns exist.
                model.MaxTempCarNum = 0;
                model.StartTm = null;
                model.EndTm = null;
                model.ParkingAreaID = dr["ParkingAreaID"].ToString();
                // Optional integer columns follow one pattern: an absent column leaves the model
                // default, blank text gives 0, and anything else goes through int.Parse, so
                // non-numeric text throws and nulls the model.
                if (dr.Table.Columns.Contains("WarnTime"))
                {
                    if (dr["WarnTime"].ToString() == "")
                    {
                        model.WarnTime = 0;
                    }
                    else
                    {
                        model.WarnTime = int.Parse(dr["WarnTime"].ToString());
                    }
                }
                // Extend1 feeds the IsFulll flag.
                if (dr.Table.Columns.Contains("Extend1"))
                {
                    if (dr["Extend1"].ToString() == "")
                    {
                        model.IsFulll = 0;
                    }
                    else
                    {
                        model.IsFulll = int.Parse(dr["Extend1"].ToString());
                    }
                }
                // Status and IsShowLEDSpaces treat blank text as 0 but, unlike the optional
                // columns, must be present in the table.
                if (string.IsNullOrEmpty(dr["Status"].ToString()))
                {
                    model.Status = 0;
                }
                else
                {
                    model.Status = int.Parse(dr["Status"].ToString());
                }
                if (string.IsNullOrEmpty(dr["IsShowLEDSpaces"].ToString()))
                {
                    model.IsShowLEDSpaces = 0;
                }
                else
                {
                    model.IsShowLEDSpaces = int.Parse(dr["IsShowLEDSpaces"].ToString());
                }

                if (dr.Table.Columns.Contains("TimeOutPayType"))
                {
                    if (string.IsNullOrEmpty(dr["TimeOutPayType"].ToString()))
                    {
                        model.TimeOutPayType = 0;
                    }
                    else
                    {
                        model.TimeOutPayType = int.Parse(dr["TimeOutPayType"].ToString());
                    }
                }


                #region 暂未修改部分数据库

                if (dr.Table.Columns.Contains("MaxTempCarNum"))
                {
                    if (string.IsNullOrEmpty(dr["MaxTempCarNum"].ToString()))
                    {
                        model.MaxTempCarNum = 0;
                    }
                    else
                    {
                        model.MaxTempCarNum = int.Parse(dr["MaxTempCarNum"].ToString());
                    }
                }
                // Blank StartTm or EndTm keeps null; otherwise DateTime.Parse uses the current
                // culture, and text it rejects nulls the whole model.
                if (dr.Table.Columns.Contains("StartTm"))
                {
                    if (string.IsNullOrEmpty(dr["StartTm"].ToString()))
                    {
                        model.StartTm = null;
                    }
                    else
                    {
                        model.StartTm = DateTime.Parse(dr["StartTm"].ToString());
                    }
                }
                if (dr.Table.Columns.Contains("EndTm"))
                {
                    if (string.IsNullOrEmpty(dr["EndTm"].ToString()))
                    {
                        model.EndTm = null;
                    }
                    else
                    {
                        model.EndTm = DateTime.Parse(dr["EndTm"].ToString());
                    }
                }

                #endregion
                if (dr.Table.Columns.Contains("FreeCarRule"))
                {
                    model.FreeCarRule = dr["FreeCarRule"].ToString();
                }
                // Unlike the fields above, these integer columns have no blank check, so an empty
                // value throws and the model becomes null.
                if (dr.Table.Columns.Contains("UsableSpace"))
                {
                    model.UsableSpace = int.Parse(dr["UsableSpace"].ToString());
                }
                if (dr.Table.Columns.Contains("maxCarNumLED"))
                {
                    model.maxCarNumLED = int.Parse(dr["maxCarNumLED"].ToString());
                }
                if (dr.Table.Columns.Contains("minCarNumLED"))
                {
                    model.minCarNumLED = int.Parse(dr["minCarNumLED"].ToString());
                }
                // The ParkinglotID column supplies the model's ParkID; without it ParkID keeps the
                // model default.
                if (dr.Table.Columns.Contains("ParkinglotID"))
                {
                    model.ParkID = dr["ParkinglotID"].ToString();
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and reported as null, which the caller treats as a
                // failure of the whole table.
                Common.ExLog.ExceptionLog(e.ToString());
                model = null;
            }
            return model;
        }

        private PMS.Model.areaSetting.AreaKd2 GetModel2(DataRow dr)
        {
            PMS.Model.areaSetting.AreaKd2 model = new PMS.Model.areaSetting.AreaKd2();
            try
            {

                // CurUseSpace, TotalSpace, LeaveTime, Grade and ParkingAreaName are required; a
                // missing column or non-numeric value makes the method return null.
                model.curCarNum = int.Parse(dr["CurUseSpace"].ToString());
                // Left at 0 here; the sub-area is passed together with the area to
                // AreaKd_ADD_Cloud_Tao.
                model.areaKd1_id = 0;
                // The sub-area name is the area name prefixed with "Sub", e.g. "North" becomes
                // "SubNorth".
                model.name = "Sub" + dr["ParkingAreaName"].ToString();
                model.maxCarNum = int.Parse(dr["TotalSpace"].ToString());
                model.freeTm = 0;
                model.leaveTm = int.Parse(dr["LeaveTime"].ToString());
                // Grade is stored in isIn.
                model.isIn = int.Parse(dr["Grade"].ToString());
                // Defaults to 1 and is overridden only by a non-blank Extend2.
                model.is_valid = 1;
                if (dr.Table.Columns.Contains("Extend2") && dr["Extend2"].ToString() != "")
                {
                    model.is_valid = int.Parse(dr["Extend2"].ToString());
                }
                // Extend3 supplies freeTm; a blank or missing column keeps 0.
                if (dr.Table.Columns.Contains("Extend3"))
                {
                    if (dr["Extend3"].ToString() == "")
                    {
                        model.freeTm = 0;
                    }
                    else
                    {
                        model.freeTm = int.Parse(dr["Extend3"].ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                model = null;
            }
            return model;
        }
    }

    /// <summary>
    /// 4.1.4.9	T_PAK_Parkinglot 停车场参数信息下载
    /// </summary>
    public class T_PAK_Parkinglot : BaseProcess
    {
        private readonly ParkBusiness parkBusiness = new ParkBusiness();
        private readonly PMS.BLL.hardwareSetting.PcInfo pcInfo = new PMS.BLL.hardwareSetting.PcInfo();
        private readonly LedDevInfo ledDevInfo = new LedDevInfo();
        public override bool SaveParkingInfo(DataSet ds)
        {
            return false;
        }
        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                //保存下载的参数信息
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Each row runs a chain of saves: the park record, then the company link, then
                    // the storage and local-platform settings, the LED device ports, the 5001 PC
                    // record and finally the payment settings. Once the park record is saved, a
                    // failure from the settings step onward returns false immediately; if the park
                    // save itself fails, the later steps are skipped for that row and the loop
                    // continues.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Park model;
                        int type;
                        //解析
                        model = GetParkModel(dt.Rows[i], out type);
                        bool result = false;
                        switch (type)
                        {
                            case 1:
                                result = parkBusiness.Update(model);
                                break;
                            case 2:
                                result = parkBusiness.ADD(model) > 0;
                                break;
                        }

                        Common.ExLog.ExceptionLog("park表保存结果" + result.ToString());
                        if (result)
                        {
                            // The company save is logged, but its outcome, including an exception,
                            // does not change result.
                            try
                            {
                                bool com_res = parkBusiness.EditCompany(model);
                                Common.ExLog.ExceptionLog("park_company表保存结果" + com_res.ToString());
                            }
                            catch (Exception e)
                            {
                                Common.ExLog.ExceptionLog("park_company表保存结果" + e.ToString());
                            }
                        }
                        if (result)
                        {
                            try
                            {
                                DataRow row = dt.Rows[i];
                                string ParkinglotID = string.Empty;
                                // Storage credentials and local-platform settings are copied from
                                // the row column by column; each indexer throws if its column is
                                // missing, which the surrounding catch turns into false.
                                JObject o_cos = new JObject();
                                o_cos.Add("AccessKeyId", row["AccessKeyId"].ToString());
                                o_cos.Add("AccessKeySecret", row["AccessKeySecret"].ToString());
                                o_cos.Add("Endpoint", row["Endpoint"].ToString());
                                o_cos.Add("BucketName", row["BucketName"].ToString());
                                JObject o_other = new JObject();
                                o_other.Add("park_code", row["local_park_code"].ToString());
                                o_other.Add("appid", row["local_appid"].ToString());
                                o_other.Add("appsecret", row["local_appsecret"].ToString());
                                o_other.Add("url", row["local_url"].ToString());
                                o_other.Add("qr_url", row["local_qr_url"].ToString());
                                o_other.Add("invoice_url", row["local_invoice_url"].ToString());
                                o_other.Add("invoice_qr_url", row["local_invoice_qr_url"].ToString());
                                o_other.Add("invoice_key", row["local_invoice_key"].ToString());
                                // TransportType defaults to "0" when the column is absent; ParkID
                                // is added only when ParkinglotID exists, and otherwise stays
                                // empty for the LED update below.
                                if (row.Table.Columns.Contains("local_TransportType"))
                                {
                                    o_other.Add("TransportType", row["local_TransportType"].ToString());
                                }
                                else
                                {
                                    o_other.Add("TransportType", "0");
                                }
                                if (row.Table.Columns.Contains("ParkinglotID"))
                                {
                                    ParkinglotID = row["ParkinglotID"].ToString();
                                    o_other.Add("ParkID", ParkinglotID);
                                }
                                // Success means ADD_Other returned a positive count.
                                result = parkBusiness.ADD_Other(o_cos, o_other) > 0;
                                Common.ExLog.ExceptionLog("park_other表保存结果" + result.ToString());
                                if (result)
                                {
                                    //保存port
                                    string[] ports = row["Extend2"].ToString().Split('|');
                                    // Extend2 must hold at least three pipe-separated values,
                                    // passed in a fixed order: for "a|b|c" the call receives b,
                                    // then a, then an empty string, then c, with ParkinglotID as
                                    // both first and last argument. Fewer than three segments
                                    // throws, and the catch returns false.
                                    result = ledDevInfo.Update(ParkinglotID, ports[1], ports[0], "", ports[2], ParkinglotID);
                                    Common.ExLog.ExceptionLog("ledDevInfo表保存结果" + result.ToString());
                                    if (result)
                                    {
                                        //保存pcInfo_5001
                                        PMS.Model.hardwareSetting.PcInfo model_pcInfo = pcInfo.GetModel("5001", "");
                                        // The PC record with address 5001 is looked up first, then
                                        // either added or updated from the same row data; result
                                        // takes the outcome of whichever call runs.
                                        if (model_pcInfo == null)
                                        {
                                            model_pcInfo = GetControlsDataToPcInfoModel(row);
                                            if (result = pcInfo.Add(model_pcInfo))
                                            {
                                                Common.ExLog.ExceptionLog("pcInfo_5001添加成功");
                                            }
                                            //修改
                                        }
                                        else
                                        {
                                            model_pcInfo = GetControlsDataToPcInfoModel(row);
                                            if (result = pcInfo.Update(model_pcInfo))
                                            {
                                                Common.ExLog.ExceptionLog("pcInfo_5001修改成功");
                                            }
                                        }


                                        // Payment settings are saved only after the PC record
                                        // succeeded.
                                        if (result)
                                        {
                                            // Both payment objects get a tag built from "A0" plus
                                            // companyCode and locationId, e.g. companyCode "12"
                                            // and locationId "34" give "A01234"; every listed
                                            // column is required.
                                            JObject o_ali = new JObject();
                                            o_ali.Add("alipayID", row["alipayID"].ToString());
                                            o_ali.Add("alipayName", row["alipayName"].ToString());
                                            o_ali.Add("alipay_pid", row["alipay_pid"].ToString());
                                            o_ali.Add("alipay_app_id", row["alipay_app_id"].ToString());
                                            o_ali.Add("alipay_charset", row["alipay_charset"].ToString());
                                            o_ali.Add("alipay_sign_type", row["alipay_sign_type"].ToString());
                                            o_ali.Add("alipay_rsa_public_key", row["alipay_rsa_public_key"].ToString());
                                            o_ali.Add("rsa_private_key", row["rsa_private_key"].ToString());
                                            o_ali.Add("alipay_buyid", row["alipay_buyid"].ToString());
                                            o_ali.Add("alipayType", row["alipayType"].ToString());
                                            o_ali.Add("TagName_ali", "A0" + row["companyCode"].ToString() + row["locationId"].ToString());
                                            o_ali.Add("GoodsName_ali", row["alipay_sellerid"].ToString());
                                            JObject o_wechat = new JObject();
                                            o_wechat.Add("WeChatID", row["WeChatID"].ToString());
                                            o_wechat.Add("WeChatName", row["WeChatName"].ToString());
                                            o_wechat.Add("WeChatAPPID", row["WeChatAPPID"].ToString());
                                            o_wechat.Add("WeChatMCHID", row["WeChatMCHID"].ToString());
                                            o_wechat.Add("WeChatSubMCHID", row["WeChatSubMCHID"].ToString());
                                            o_wechat.Add("WeChatKEY", row["WeChatKEY"].ToString());
                                            o_wechat.Add("WeChatSSLCERT_PASSWORD", row["WeChatSSLCERT_PASSWORD"].ToString());
                                            o_wechat.Add("WeChatAPPSECRET", row["WeChatAPPSECRET"].ToString());
                                            o_wechat.Add("isWxService", row["isWxService"].ToString());
                                            o_wechat.Add("MiniWeChatAPPID", row["MiniWeChatAPPID"].ToString());
                                            o_wechat.Add("MiniWeChatAPPSECRET", row["MiniWeChatAPPSECRET"].ToString());
                                            o_wechat.Add("TemplateID_In", row["TemplateID_In"].ToString());
                                            o_wechat.Add("TemplateID_Out", row["TemplateID_Out"].ToString());
                                            o_wechat.Add("TemplateID_Pay", row["TemplateID_Pay"].ToString());
                                            o_wechat.Add("WeChatType", row["WeChatType"].ToString());
                                            o_wechat.Add("MchPrivateKey", row["MchPrivateKey"].ToString());
                                            o_wechat.Add("PlatPublicKey", row["PlatPublicKey"].ToString());
                                            o_wechat.Add("TagName_wechat", "A0" + row["companyCode"].ToString() + row["locationId"].ToString());
                                            o_wechat.Add("GoodsName_wechat", row["wechat_sellerid"].ToString());
                                            o_wechat.Add("ParkinglotID", row["ParkinglotID"].ToString());
                                            //保存微信支付宝参数
                                            if (result = parkBusiness.AddWechatAndAlipayConfig_DORLEVIK(o_wechat, o_ali))
                                            {
                                                Common.ExLog.ExceptionLog("微信支付宝参数保存成功");
                                            }
                                            else
                                            {
                                                Common.ExLog.ExceptionLog("微信支付宝参数保存失败");
                                            }
                                        }
                                    }
                                    // A false result at any step of the settings chain ends the
                                    // whole table here, leaving later rows unsaved.
                                    if (!result)
                                    {
                                        return false;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Common.ExLog.ExceptionLog(e.ToString());
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// 信息转换为硬件表参数
        /// </summary>
        /// <returns></returns>
        private PMS.Model.hardwareSetting.PcInfo GetControlsDataToPcInfoModel(DataRow dr)
        {
            // Fixed identity for the server PC record: address 5001, name Server, placeholder
            // texts for the device fields, and devCom set to the machine's first IPv4 address from
            // GetLocalIP_Linux, which may be null.
            PMS.Model.hardwareSetting.PcInfo model = new PMS.Model.hardwareSetting.PcInfo()
            {
                pcAdr = "5001",
                pcName = "Server",
                LEDCom = "无LED灯",
                devCom = GetLocalIP_Linux(),
                readCdCom = "无优惠券",
                videoModel = 0,
            };
            // Extend4 needs at least four pipe-separated values; e.g. "A|B|1|2" sets
            // ReadCitizenCom to A, ReadICCom to B, hasTckIn to 1 and tckInOffline to 2. With fewer
            // segments fixed defaults are used instead. The third and fourth segments go through
            // int.Parse, so non-numeric text throws to the caller's catch.
            string[] comName = dr["Extend4"].ToString().Split('|');
            if (comName.Length >= 4)
            {
                model.ReadCitizenCom = comName[0];
                model.ReadICCom = comName[1];
                model.hasTckIn = int.Parse(comName[2]);
                model.tckInOffline = int.Parse(comName[3]);
            }
            else
            {
                model.ReadCitizenCom = "20000";
                model.ReadICCom = "20000";
                model.hasTckIn = 600000;
                model.tckInOffline = 100000;
            }
            model.readCdDev = dr["CommunicationServer"].ToString();
            // ParkID is cleared rather than taken from the row.
            model.ParkID = "";
            return model;
        }
        /// <summary>
        /// 获取本机IP linux
        /// </summary>
        /// <returns></returns>
        private string GetLocalIP_Linux()
        {
            // Scans every network interface's unicast addresses and returns the first IPv4 one
            // that is not loopback, in enumeration order; interface state is not checked, and null
            // comes back when no such address exists.
            return NetworkInterface.GetAllNetworkInterfaces()
                 .Select(p => p.GetIPProperties())
                 .SelectMany(p => p.UnicastAddresses)
                 .Where(p => p.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(p.Address))
                 .FirstOrDefault()?.Address.ToString();
        }
        /// <summary>
        /// T_PAK_Parkinglot转Park Model
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private Park GetParkModel(DataRow dr, out int type)
        {
            // The existing Park table row for this ParkinglotID supplies PMSID and UploadUrl;
            // Rows[0] needs that row to exist, and an empty result throws up to SaveParkingInfo's
            // catch.
            string parkId = dr["ParkinglotID"].ToString();
            DataTable dt = parkBusiness.GetList(parkId).Tables["Park"];
            string pmsID = dt.Rows[0]["PMSID"].ToString();
            string uploadURL = dt.Rows[0]["UploadUrl"].ToString();
            // PayUrl must contain a '|': segment 0 becomes WxChangeUrl, and segment 1, when not
            // blank, replaces the local IP in the service URLs below. Without a '|' the later
            // IPs[1] read throws.
            string[] IPs = dr["PayUrl"].ToString().Split('|');
            string parkName = dr["ParkinglotName"].ToString();
            string address = dr["LocalServerIP"].ToString();
            string port = dr["LocalServerPort"].ToString().Split(',')[0];
            string photo = dr["ftpPicInfo"].ToString();
            // The QR column plus a fixed page path forms the scan-pay address, unless a QRNew
            // column replaces it below.
            string scanpay = dr["QR"].ToString() + "/ScanBarcodeForm/PayForm.aspx";
            string unsenseServer = dr["UnSenseServer"].ToString();
            string VIPServer = dr["VIPServer"].ToString();
            // PMSID decides update versus insert: a found model is edited in place and keeps its
            // other fields, otherwise a new Park is built from the same values.
            Park parkModel = parkBusiness.GetModel(pmsID);
            if (parkModel != null)
            {
                type = 1;
                parkModel.name = parkName;
                parkModel.addr = address + ":" + port;
                parkModel.phone = photo;
                parkModel.ScanPayUrl = scanpay;
                parkModel.UploadUrl = uploadURL;
                parkModel.UnSenseServer = unsenseServer;
                //IP网段转换
                parkModel.WxChangeUrl = IPs[0];
                parkModel.VIPServer = VIPServer;
            }
            else
            {
                type = 2;
                parkModel = new Park()
                {
                    name = parkName,
                    addr = address + ":" + port,
                    phone = photo,
                    PMSID = pmsID,
                    ScanPayUrl = scanpay,
                    UploadUrl = uploadURL,
                    UnSenseServer = unsenseServer,
                    WxChangeUrl = IPs[0],
                    VIPServer = VIPServer
                };
            }
            if (dr.Table.Columns.Contains("QRNew"))
            {
                // QRNew wins over QR when the column exists, with every '?' removed.
                parkModel.ScanPayUrl = dr["QRNew"].ToString().Replace("?", "");
            }
            // Blank phone, VIPServer and UnSenseServer get separator-only placeholders ("::::" and
            // ":") instead of staying empty.
            if (string.IsNullOrEmpty(parkModel.phone))
            {
                parkModel.phone = "::::";
            }
            if (string.IsNullOrEmpty(parkModel.VIPServer))
            {
                parkModel.VIPServer = ":";
            }
            if (string.IsNullOrEmpty(parkModel.UnSenseServer))
            {
                parkModel.UnSenseServer = ":";
            }
            // An address that is missing or longer than 16 characters is only logged; it is still
            // used below unless PayUrl supplies one.
            string IP = GetLocalIP_Linux();
            if (string.IsNullOrEmpty(IP) || IP.Length > 16)
            {
                Common.ExLog.ExceptionLog("车场信息下载，获取IP异常" + IP);
            }
            //特殊处理省服务
            if (!string.IsNullOrEmpty(IPs[1]))
            {
                IP = IPs[1];
            }
            parkModel.OnlinePayUrl = "http://" + IP + ":9980/OnlinePayService.asmx";
            parkModel.ClientAPIUrl = "http://" + IP + ":5000";
            parkModel.PhotoUrl = "http://" + IP + ":9990";
            //传递ETC信息
            if (dr.Table.Columns.Contains("ETCUrl"))
            {
                // The ETC fields and CompanyID are optional and are set only when their columns
                // exist, so an updated park otherwise keeps its stored values.
                parkModel.ETCUrl = dr["ETCUrl"].ToString();
            }
            if (dr.Table.Columns.Contains("ETC_ParkCode"))
            {
                parkModel.ETC_ParkCode = dr["ETC_ParkCode"].ToString();
            }
            if (dr.Table.Columns.Contains("ETC_CertPwd"))
            {
                parkModel.ETC_CertPwd = dr["ETC_CertPwd"].ToString();
            }
            if (dr.Table.Columns.Contains("CompanyID"))
            {
                parkModel.CompanyID = dr["CompanyID"].ToString();
            }
            return parkModel;
        }
    }

}
