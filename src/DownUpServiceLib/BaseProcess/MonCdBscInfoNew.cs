/*
 * Imports monthly-pass customers from a DataSet, where table 2 holds the base records and table 3
 * links main and secondary plates. Each base row is parsed and saved, but only when
 * GetMonKdIDModel returns a positive value for its MonKdID. After a successful save, Status
 * decides whether the vehicle's open entry record moves between the monthly and temporary in/out
 * tables. For Status 1 or 999, TmpCdToMonthInOutInfoTemp closes a monthly entry and opens a
 * temporary one. For Status 0, MonCdToTmpInOutInfoTemp moves a temporary entry to the monthly side
 * through ToMonthly, or adds a pending monthly record for the period not yet paid. The plate links
 * are written after all base rows.
 */
using Common;
using Newtonsoft.Json.Linq;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Model.parkCharges;
using System;
using System.Data;
using System.Linq;

namespace DownUpServiceLib
{
    public class MonCdBscInfoNew : BaseProcess
    {
        /// <summary>
        /// These business objects are static, so every instance shares them, and the static
        /// ToMonthly can use them too.
        /// </summary>
        private static readonly PMS.BLL.parkCharges.MonCdInOutInfoTemp monCdInOutInfoTemp = new PMS.BLL.parkCharges.MonCdInOutInfoTemp();
        private static readonly PMS.BLL.parkCharges.MonCdInOutInAreaInfoTemp monCdInOutInAreaInfoTemp = new PMS.BLL.parkCharges.MonCdInOutInAreaInfoTemp();
        private static readonly PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempBusiness = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
        /// <summary>
        /// Used only for the pass-type check before a base row is saved.
        /// </summary>
        private static readonly MonCdKdInfoBusiness monCdKdBusiness = new MonCdKdInfoBusiness();
        /// <summary>
        /// Only the DataSet overload imports anything; this overload always returns false.
        /// </summary>
        public override bool SaveParkingInfo(DataTable dt) { return false; }

        public override bool SaveParkingInfo(DataSet ds)
        {
            try
            {
                // Tables are taken by index, so a DataSet with fewer than four tables throws here;
                // the catch below logs it and returns false.
                DataTable dt_base = ds.Tables[2];//基本信息
                DataTable dt_other = ds.Tables[3];//主副车牌信息

                if (dt_base != null && dt_base.Rows.Count > 0)
                {
                    for (int i = 0; i < dt_base.Rows.Count; i++)
                    {
                        // A null model means parsing failed and was already logged; that row is
                        // skipped and the loop goes on, unlike the plate loop below, which aborts.
                        PMS.Model.businessSetting.MonCdBscInfo modelmoncdbscinfo = GetMonCdBscInfoModel(dt_base.Rows[i]);
                        if (modelmoncdbscinfo == null)
                        {
                            ExLog.ExceptionLog("获取月租基本信息Model失败");
                            continue;
                        }
                        // Rows whose MonKdID gets a non-positive result are logged and not saved,
                        // so pass types must be imported first.
                        if (monCdKdBusiness.GetMonKdIDModel(modelmoncdbscinfo.MonKdID) > 0)
                        {
                            // Read before Add_Cloud_New, so this holds the record as it was before
                            // this row is written; it is later used to find the previous expiry
                            // date.
                            PMS.Model.businessSetting.MonCdBscInfo monCdBscInfoModelOld = monCdBusiness.GetModel_ExpireDate(modelmoncdbscinfo.cdId);

                            int addResult = monCdBusiness.Add_Cloud_New(modelmoncdbscinfo);
                            if (addResult <= 0)//--添加月租客户基本信息
                            {
                                //失败写入日志
                                ExLog.ExceptionLog(modelmoncdbscinfo.cdId + "月租基本信息插入失败");
                            }
                            else
                            {
                                // Status 1 or 999: the entry is converted only when
                                // monCdBusiness.GetModel finds no record for this plate and park.
                                if (modelmoncdbscinfo.Status == 1 || modelmoncdbscinfo.Status == 999)
                                {
                                    ExLog.ExceptionLog(modelmoncdbscinfo.cdId + "月租删除成功，查看是否有入场信息，转临时");
                                    if (monCdBusiness.GetModel(modelmoncdbscinfo.cdId, modelmoncdbscinfo.ParkID) == null)
                                    {
                                        //没有有效订单
                                        ExLog.ExceptionLog(modelmoncdbscinfo.cdId + "没有有效订单,转临时");
                                        // The current time becomes the new temporary entry time,
                                        // and st_tm is the cut-off that decides whether the
                                        // conversion happens at all.
                                        TmpCdToMonthInOutInfoTemp(modelmoncdbscinfo.cdId, DateTime.Now, modelmoncdbscinfo.st_tm, modelmoncdbscinfo.ParkID);
                                    }
                                    else
                                    {
                                        ExLog.ExceptionLog(modelmoncdbscinfo.cdId + "有有效订单，不转临时");
                                    }
                                }
                                else if (modelmoncdbscinfo.Status == 0)
                                {
                                    //新加月租 查看账户余额
                                    ExLog.ExceptionLog(modelmoncdbscinfo.cdId + "新加月租，判断有效期是否比临停入场时间早");
                                    // Only dates are compared, so a pass whose ov_tm falls earlier
                                    // today still counts as valid; a pass that ended yesterday is
                                    // only logged.
                                    if (modelmoncdbscinfo.ov_tm.Date >= DateTime.Now.Date)
                                    {
                                        MonCdToTmpInOutInfoTemp(modelmoncdbscinfo.cdId, modelmoncdbscinfo.st_tm, modelmoncdbscinfo.LeftMon, monCdBscInfoModelOld, modelmoncdbscinfo.ParkID);
                                    }
                                    else
                                    {
                                        ExLog.ExceptionLog(modelmoncdbscinfo.cdId + "新加月租，已过期" + modelmoncdbscinfo.ov_tm.Date);
                                    }
                                }
                            }
                        }
                        else
                        {
                            ExLog.ExceptionLog("月租基本信息不插入，类型" + modelmoncdbscinfo.MonKdID + "还未下载");
                        }
                    }
                }
                // Plate links are processed whether or not the base rows above saved successfully.
                if (dt_other != null && dt_other.Rows.Count > 0)
                {
                    for (int i = 0; i < dt_other.Rows.Count; i++)
                    {
                        // Status is optional and defaults to 0; a blank value makes int.Parse
                        // throw, which ends the whole import with false.
                        int sta = 0;
                        if (dt_other.Columns.Contains("Status"))
                        {
                            sta = int.Parse(dt_other.Rows[i]["Status"].ToString());
                        }
                        string othercdId = dt_other.Rows[i]["othercdId"].ToString();//副车牌号
                        string orderId = string.Empty;
                        if (dt_other.Columns.Contains("orderId"))
                        {
                            orderId = dt_other.Rows[i]["orderId"].ToString();
                            // An orderId of "0" or empty falls back to cdId, but only when the
                            // orderId column exists; without that column, orderId stays empty.
                            if (orderId == "0" || string.IsNullOrEmpty(orderId))
                            {
                                if (dt_other.Columns.Contains("cdId"))
                                {
                                    orderId = dt_other.Rows[i]["cdId"].ToString();
                                }
                            }
                        }
                        string parkId = string.Empty;
                        if (dt_other.Columns.Contains("ParkID"))
                        {
                            parkId = dt_other.Rows[i]["ParkID"].ToString();
                        }
                        // The first failed link returns false at once; rows already written from
                        // either table remain, and later rows are not processed.
                        int addOtherResult = monCdBusiness.AddOtherPlate_Cloud_New(orderId, othercdId, sta, parkId);
                        if (addOtherResult <= 0)
                        {
                            ExLog.ExceptionLog(dt_other.Rows[i]["orderId"].ToString() + "：" + dt_other.Rows[i]["othercdId"].ToString() + "月租主副车牌信息插入失败");
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into false; writes made before it are not
                // undone.
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Columns cdId, addMsg1, ov_tm, st_tm, Spaces, Status and MonKdID are required; a missing
        /// or unparsable value is logged and null is returned. leftMon, allAddMon and parkId are
        /// set only when present and non-empty, otherwise the model keeps its defaults.
        /// </summary>
        private PMS.Model.businessSetting.MonCdBscInfo GetMonCdBscInfoModel(DataRow dr)
        {
            PMS.Model.businessSetting.MonCdBscInfo model = new PMS.Model.businessSetting.MonCdBscInfo();
            try
            {
                model.cdId = dr["cdId"].ToString();
                // The order id is read from the addMsg1 column.
                model.orderId = dr["addMsg1"].ToString();
                model.ov_tm = DateTime.Parse(dr["ov_tm"].ToString());
                model.st_tm = DateTime.Parse(dr["st_tm"].ToString());
                model.outStatus = "init";
                model.inStatus = "init";
                model.Spaces = int.Parse(dr["Spaces"].ToString());
                model.Status = int.Parse(dr["Status"].ToString());
                model.MonKdID = dr["MonKdID"].ToString();
                if (dr.Table.Columns.Contains("leftMon") && !string.IsNullOrEmpty(dr["leftMon"].ToString()))
                {
                    model.LeftMon = decimal.Parse(dr["leftMon"].ToString());
                }
                if (dr.Table.Columns.Contains("allAddMon") && !string.IsNullOrEmpty(dr["allAddMon"].ToString()))
                {
                    model.allAddMon = float.Parse(dr["allAddMon"].ToString());
                }
                if (dr.Table.Columns.Contains("parkId") && !string.IsNullOrEmpty(dr["parkId"].ToString()))
                {
                    model.ParkID = dr["parkId"].ToString();
                }
                return model;

            }
            catch (Exception ex)
            { ExLog.ExceptionLog(ex.ToString()); return null; }
        }

        #region 月租转临停
        /// <summary>
        /// 月租转临停
        /// </summary>
        /// <param name="Plate">车牌号</param>
        /// <param name="InTm">入场时间</param>
        /// <returns></returns>
        public bool TmpCdToMonthInOutInfoTemp(string Plate, DateTime InTm, DateTime st_tm, string parkId)
        {
            // Takes the latest monthly entry for the plate and park. If it started before the date
            // of st_tm, adds a temporary entry and closes the monthly one with outTm, payTm and
            // deadline all set to InTm and dealTag 1. Returns true only on that path.
            try
            {
                //拿着月租的进场信息
                MonCdInOutInfoTemp MonCdInOutInfoTempModel = monCdInOutInfoTemp.GetModelDesc(Plate, parkId);
                if (MonCdInOutInfoTempModel != null)
                {
                    ExLog.ExceptionLog("月租转临停，找到" + Plate + "月租入场信息，入场时间：" + MonCdInOutInfoTempModel.inTm.ToString());
                    // The cut-off is midnight on st_tm's date. For example, with st_tm at 08:30 on
                    // day D, an entry at 07:00 on D aborts, while an entry on the day before D
                    // converts.
                    if (MonCdInOutInfoTempModel.inTm >= st_tm.Date)
                    {
                        ExLog.ExceptionLog("入场时间大于有效期开始时间" + st_tm.Date.ToString() + "，放弃转化操作");
                        return false;
                    }
                    TmpCdInOutInfoTemp TmpCdInOutInfoTempModel = new TmpCdInOutInfoTemp
                    {
                        cd_id = MonCdInOutInfoTempModel.cdId,
                        inPic = MonCdInOutInfoTempModel.inPic,
                        serialNum = "TP" + MonCdInOutInfoTempModel.serialNum,
                        inTm = InTm,  //这个时候再获取车牌入场时间已经无意义了，故将入场时间变化为月转临的发生时间
                        inUserCode = "1",
                        inDevAdr = MonCdInOutInfoTempModel.inDevAdr,
                        inCarNo = MonCdInOutInfoTempModel.inCarNo
                    };
                    // The temporary record is added before the monthly record is updated; an
                    // exception in between is caught and returns false after the temporary record
                    // is already written.
                    tmpCdInOutInfoTempBusiness.Add(TmpCdInOutInfoTempModel);//增加一条临时信息

                    //计算时产生数据
                    MonCdInOutInfoTempModel.outTm = TmpCdInOutInfoTempModel.inTm;
                    MonCdInOutInfoTempModel.payTm = MonCdInOutInfoTempModel.outTm;
                    MonCdInOutInfoTempModel.deadline = MonCdInOutInfoTempModel.outTm;
                    MonCdInOutInfoTempModel.outDevAdr = TmpCdInOutInfoTempModel.outDevAdr;
                    MonCdInOutInfoTempModel.dealTag = 1;
                    MonCdInOutInfoTempModel.remarks = "月租转临时";
                    monCdInOutInfoTemp.Update(MonCdInOutInfoTempModel);
                    return true;
                }
                else
                {
                    ExLog.ExceptionLog("月租转临停，未找到" + Plate + "月租入场信息");
                    return false;
                }

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("月租转临停异常：" + ex.ToString());
                return false;
            }
        }



        #endregion

        /// <summary>
        /// 临停转月租
        /// </summary>
        /// <param name="Plate"></param>
        /// <param name="st_tm"></param>
        /// <param name="LeftMon"></param>
        /// <param name="monCdBscInfoModelOld"></param>
        /// <param name="ParkID"></param>
        /// <returns></returns>
        public bool MonCdToTmpInOutInfoTemp(string Plate, DateTime st_tm, decimal LeftMon, PMS.Model.businessSetting.MonCdBscInfo monCdBscInfoModelOld, string ParkID)
        {
            // Returns true only on the direct-conversion path; the other paths can still write
            // records and return false, so the result does not tell whether anything was saved.
            try
            {
                //查临停入场记录是否存在
                TmpCdInOutInfoTemp TmpCdInOutInfoTempModel = tmpCdInOutInfoTempBusiness.GetModelDescId(Plate, 0, ParkID);
                if (TmpCdInOutInfoTempModel != null)
                {
                    ExLog.ExceptionLog("临停转月租，找到" + Plate + "临停入场信息，入场时间：" + TmpCdInOutInfoTempModel.inTm + ",有效期开始时间:" + st_tm.Date + ",余额:" + LeftMon);
                    // Converts directly when the validity start date is not after the temporary
                    // entry time, or when any balance is left. Example: entry at 10:00 on day D
                    // and st_tm on D gives D 00:00 <= D 10:00, so it converts directly. With st_tm
                    // on D+3 and LeftMon 0, the else branch runs.
                    if (st_tm.Date <= TmpCdInOutInfoTempModel.inTm || LeftMon > 0)//月租有效期小于等于临停入场时间,有余额直接转
                    {
                        ExLog.ExceptionLog("有效期小于入场时间,直接转月租");
                        ToMonthly(Plate, TmpCdInOutInfoTempModel);
                        return true;
                    }
                    else
                    {
                        ExLog.ExceptionLog("有效期大于入场时间 先把临停转月租");
                        // Captured before ToMonthly, because ToMonthly overwrites deadline on this
                        // same object with its entry time.
                        DateTime paidDeadline = TmpCdInOutInfoTempModel.deadline;
                        ToMonthly(Plate, TmpCdInOutInfoTempModel);
                        ExLog.ExceptionLog("有效期大于入场时间 再插入月租待缴费表");

                        ExLog.ExceptionLog("临停入场时间:" + TmpCdInOutInfoTempModel.inTm + ",临停付费状态:" + TmpCdInOutInfoTempModel.payTag +
                            ",临停付费时间:" + TmpCdInOutInfoTempModel.payTm + ",临停deadline:" + TmpCdInOutInfoTempModel.deadline + ",有效期开始时间:" + st_tm.Date);//有效期大于入场时间.查看临停付费状态，2018-10-4
                        // With a positive payTag other than 997, the pending monthly record starts
                        // at the captured paid deadline; otherwise it starts at the original entry
                        // time. In both cases it ends at the validity start date with payTag 0.
                        if (TmpCdInOutInfoTempModel.payTag > 0 && TmpCdInOutInfoTempModel.payTag != 997)//存在有效缴费信息
                        {
                            MonCdInOutInfoTemp MonCdInOutInfoTempModelnew = new MonCdInOutInfoTemp
                            {
                                cdId = TmpCdInOutInfoTempModel.cd_id,
                                serialNum = "YZ" + TmpCdInOutInfoTempModel.serialNum,
                                inTm = paidDeadline, //入场时间选取支付内嵌截至时间
                                deadline = st_tm.Date,
                                payTag = 0,
                            };

                            monCdInOutInfoTemp.AddTransfer(MonCdInOutInfoTempModelnew);//增加一条待缴费月租信息
                        }
                        else //情况比较特殊，不太可能会发生
                        {
                            MonCdInOutInfoTemp MonCdInOutInfoTempModelnew = new MonCdInOutInfoTemp
                            {
                                cdId = TmpCdInOutInfoTempModel.cd_id,
                                serialNum = "YZ" + TmpCdInOutInfoTempModel.serialNum,
                                inTm = TmpCdInOutInfoTempModel.inTm,  //用老的入场时间
                                deadline = st_tm.Date,
                                payTag = 0,
                            };
                            monCdInOutInfoTemp.AddTransfer(MonCdInOutInfoTempModelnew);//增加一条待缴费月租信息
                        }
                    }
                }
                else
                {
                    // With no temporary entry, the previous pass record decides the result; the
                    // null-conditional keeps this log safe when no previous record exists.
                    ExLog.ExceptionLog("临停转月租，未找到" + Plate + "临停入场信息,新月租有效期开始时间是" + st_tm.Date + "上一个月租截止日期是" + monCdBscInfoModelOld?.ov_tm.Date);
                    // Runs only when a previous pass existed and ended before today. Example: an
                    // old expiry on day D and a new start on D+10 give a pending record from D+1
                    // to D+10, provided a monthly entry is found for the plate.
                    if (monCdBscInfoModelOld != null && monCdBscInfoModelOld.ov_tm.Date < DateTime.Now.Date)
                    {
                        ExLog.ExceptionLog("新加月租，判断是否有过期月租，并且还在场内，增加一条临时入场信息,入场时间是" + monCdBscInfoModelOld.ov_tm.Date.AddDays(1));
                        MonCdInOutInfoTemp monbase = monCdInOutInfoTemp.GetModelDesc(Plate, ParkID);
                        if (monbase != null)
                        {
                            MonCdInOutInfoTemp MonCdInOutInfoTempModelnew = new MonCdInOutInfoTemp
                            {
                                cdId = monbase.cdId,
                                serialNum = monbase.serialNum,     //serialNum为交易订单号，和老的重复，导致老的会自动删除
                                inTm = monCdBscInfoModelOld.ov_tm.Date.AddDays(1),  //用老的过期有效日期
                                deadline = st_tm.Date,
                                payTag = 0,
                            };
                            monCdInOutInfoTemp.AddTransfer(MonCdInOutInfoTempModelnew);//增加一条待缴费月租信息
                        }
                    }
                    else
                    {
                        ExLog.ExceptionLog("新加月租，没有过期月租");
                    }
                }
                // All paths other than the direct conversion reach here and return false.
                return false;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("临停转月租异常：" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 增加月租，转换，对应临停记录转到月租表中
        /// </summary>
        /// <param name="Plate">车牌号</param>
        /// <param name="TmpCdInOutInfoTempModel">临停入场信息</param>
        private static void ToMonthly(string Plate, TmpCdInOutInfoTemp TmpCdInOutInfoTempModel)
        {
            //将临时车入场信息插入月租表
            MonCdInOutInfoTemp MonCdInOutInfoTempModel = new MonCdInOutInfoTemp
            {
                cdId = TmpCdInOutInfoTempModel.cd_id,
                inPic = TmpCdInOutInfoTempModel.inPic,
                serialNum = "YZ" + TmpCdInOutInfoTempModel.serialNum,
                inTm = TmpCdInOutInfoTempModel.inTm,
                inUserCode = "0",
                inDevAdr = TmpCdInOutInfoTempModel.inDevAdr,
                inCarNo = TmpCdInOutInfoTempModel.inCarNo
            };
            // Copies the temporary entry into the monthly table with a "YZ" serial prefix, the
            // same entry time and inUserCode "0".
            monCdInOutInfoTemp.Add(MonCdInOutInfoTempModel);

            //计算时产生数据
            TmpCdInOutInfoTempModel.outTm = TmpCdInOutInfoTempModel.inTm;
            TmpCdInOutInfoTempModel.payTm = TmpCdInOutInfoTempModel.outTm;
            TmpCdInOutInfoTempModel.deadline = TmpCdInOutInfoTempModel.outTm;
            TmpCdInOutInfoTempModel.dealTag = 1;
            TmpCdInOutInfoTempModel.remarks = "临时转月租";
            tmpCdInOutInfoTempBusiness.Update(TmpCdInOutInfoTempModel);




            // The in-area record is looked up by plate only, without the park id.
            TmpCdInOutInfoTemp inAreaModel = tmpCdInOutInfoTempBusiness.GetModel_InArea(Plate);
            if (inAreaModel != null)
            {
                // The in-area temporary record is closed at the current time and then mirrored
                // into the monthly in-area table with an "MC" serial prefix.
                inAreaModel.outTm = DateTime.Now;
                inAreaModel.payTm = inAreaModel.outTm;
                inAreaModel.deadline = inAreaModel.outTm;
                inAreaModel.outDevAdr = TmpCdInOutInfoTempModel.outDevAdr;
                inAreaModel.dealTag = 1;
                inAreaModel.remarks = "临时转月租";
                tmpCdInOutInfoTempBusiness.UpdateInArea(inAreaModel);
                //只有进入和离开状态，才有转换月租
                //修改临停记录内嵌状态
                //增加月租内嵌记录
                MonCdInOutInAreaInfoTemp monCdInOutInAreaInfoTempModel = new MonCdInOutInAreaInfoTemp
                {
                    cdId = Plate,
                    serialNum = "MC" + TmpCdInOutInfoTempModel.serialNum,
                    inTm = inAreaModel.inTm,
                    inDevAdr = inAreaModel.inDevAdr,
                    inUserCode = inAreaModel.inUserCode,
                    inPic = inAreaModel.inPic,
                    inCarNo = inAreaModel.inCarNo
                };
                // A failed in-area insert is only logged; ToMonthly returns normally, and the
                // updates already made stay in place.
                try
                {
                    monCdInOutInAreaInfoTemp.Add(monCdInOutInAreaInfoTempModel);
                }
                catch (Exception ex)
                {
                    ExLog.ExceptionLog("插入月租内嵌异常：" + ex.ToString());
                }
            }
            else
            {
                ExLog.ExceptionLog("直接转月租,无内嵌入场信息");
            }
        }
    }
}
