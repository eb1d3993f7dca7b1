/*
 * Stores coupon data downloaded from the cloud in a DataSet, then tries to open the exit gate for
 * any car whose newly bound coupon now covers its fee. SaveParkingInfo reads the tables by
 * position and turns each row into a model with one of the GetCouponInfoModel helpers. It writes
 * them through the shared business objects in a fixed order: coupon bindings, binding-to-base
 * links, discount base info, time points, then long-term bindings. Bindings with status 0 send
 * their trade serial numbers to CarExitByCoupon. It recomputes the fee at the exit and, when the
 * coupon covers it, calls CompleteDeal. CompleteDeal signals the gate and client (using GetPcInfo
 * to find the client) and closes the stored in/out record.
 */
using System;
using System.Data;
using System.Linq;

using Common;
using PMS.BLL.parkCharges;
using PMS.BLL.sysSetting;

namespace DownUpServiceLib
{
    /// <summary>
    /// Handles the coupon download by overriding the DataSet overload of SaveParkingInfo; the
    /// static business objects below are shared by every instance and every call.
    /// </summary>
    public class T_Trade_CouponInfo : BaseProcess
    {
        /// <summary>
        /// Created once per process and used by both the instance parsers and the static exit
        /// helpers, so CarExitByCoupon and CompleteDeal need no instance.
        /// </summary>
        static readonly PMS.BLL.parkCharges.T_Trade_CouponInfo T_Trade_CouponInfoBll = new PMS.BLL.parkCharges.T_Trade_CouponInfo();
        static readonly PMS.BLL.parkCharges.PressInfo PressInfobll = new PMS.BLL.parkCharges.PressInfo();
        static readonly PMS.BLL.parkCharges.AddMonToTmpDealTemp addMonToTmpDealTempBusiness = new PMS.BLL.parkCharges.AddMonToTmpDealTemp();
        static readonly PMS.BLL.businessSetting.MonCdBscInfoBusiness monCdBscInfo = new PMS.BLL.businessSetting.MonCdBscInfoBusiness();
        static readonly PMS.BLL.businessSetting.MonCdKdInfoBusiness monCdKdInfo = new PMS.BLL.businessSetting.MonCdKdInfoBusiness();
        static readonly PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTemp = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
        static readonly PMS.BLL.hardwareSetting.PcPlateIdentify PcPlateIdentifyBll = new PMS.BLL.hardwareSetting.PcPlateIdentify();
        static readonly PMS.BLL.hardwareSetting.PcInfo pcInfoBll = new PMS.BLL.hardwareSetting.PcInfo();

        /// <summary>
        /// The single-table overload stores nothing and reports failure, because coupon data is
        /// only read from a DataSet.
        /// </summary>
        public override bool SaveParkingInfo(DataTable dt)
        {
            return false;
        }
        /// <summary>
        /// Returns true only when every row in every present table is written; the first insert
        /// that returns 0 logs and returns false, and nothing here undoes rows already written. Any
        /// exception, including one thrown inside CarExitByCoupon, is logged and also gives false.
        /// </summary>
        public override bool SaveParkingInfo(DataSet ds)
        {
            try
            {

                if (ds == null) return false;
                DataTable couponinfoDt = null;
                DataTable couponinfobaseDt = null;
                DataTable couponinfotimepointDt = null;
                DataTable discountInfoDt = null;

                // Tables are found by position, not name: 0 coupon bindings, 1 binding-to-base
                // links, 2 discount base info, 3 time points, 4 long-term bindings. A missing
                // position leaves its variable null, so that step is skipped.
                if (ds.Tables.Count > 0) couponinfoDt = ds.Tables[0];
                if (ds.Tables.Count > 1) couponinfobaseDt = ds.Tables[1];
                if (ds.Tables.Count > 2) discountInfoDt = ds.Tables[2];
                if (ds.Tables.Count > 3) couponinfotimepointDt = ds.Tables[3];
                string[] serialnumArr = null;
                // A table 0 that carries an LTFreeID column holds long-term bindings, not ordinary
                // ones, so it is kept out of this loop and left for the long-term step below.
                if (couponinfoDt != null && couponinfoDt.Rows.Count > 0 && !couponinfoDt.Columns.Contains("LTFreeID"))
                {

                    // Sized to the row count so index i matches row i; rows whose status is not 0
                    // leave a null slot, which CarExitByCoupon skips.
                    serialnumArr = new string[couponinfoDt.Rows.Count];
                    for (int i = 0; i < couponinfoDt.Rows.Count; i++)
                    {
                        var info = GetCouponInfoModel(couponinfoDt.Rows[i]);

                        int iResult = T_Trade_CouponInfoBll.Add_Cloud(info);
                        // Status 1 is logged as an unbind before the insert result is checked, so
                        // the log line appears even when the insert then fails.
                        if (info.status == 1)
                        {
                            ExLog.ExceptionLog("优惠券解绑" + info.car_no);
                        }
                        if (iResult == 0)
                        {
                            ExLog.ExceptionLog("优惠券绑定信息插入失败");
                            return false;
                        }
                        // Only status-0 bindings get a serial number queued, so only those rows
                        // can trigger an automatic exit.
                        if (info.status == 0)
                        {
                            serialnumArr[i] = info.trans_serialNum;
                        }
                    }
                }
                if (couponinfobaseDt != null && couponinfobaseDt.Rows.Count > 0)
                {

                    for (int i = 0; i < couponinfobaseDt.Rows.Count; i++)
                    {
                        var info = GetCouponInfoModel_Bind_BaseInfo(couponinfobaseDt.Rows[i]);

                        if (T_Trade_CouponInfoBll.Add_Cloud_Bind_BaseInfo(info) == 0)
                        {
                            ExLog.ExceptionLog("优惠券基本信息和绑定信息关联表插入失败");
                            return false;
                        }
                    }
                }
                if (discountInfoDt != null && discountInfoDt.Rows.Count > 0)
                {
                    for (int i = 0; i < discountInfoDt.Rows.Count; i++)
                    {
                        var info = GetCouponInfoModel_BaseInfo(discountInfoDt.Rows[i]);

                        if (T_Trade_CouponInfoBll.Add_Cloud_BaseInfo(info) == 0)
                        {
                            ExLog.ExceptionLog("优惠券基本信息插入失败");
                            return false;
                        }
                    }
                }
                if (couponinfotimepointDt != null && couponinfotimepointDt.Rows.Count > 0)
                {
                    for (int i = 0; i < couponinfotimepointDt.Rows.Count; i++)
                    {
                        var info = GetCouponInfoModel_timepoint(couponinfotimepointDt.Rows[i]);
                        if (T_Trade_CouponInfoBll.Add_Cloud_TimePoint(info) == 0)
                        {
                            ExLog.ExceptionLog("优惠券时间段信息插入失败");
                            return false;
                        }
                    }
                }
                // The exit check runs only after all four tables are saved, so the fee calculation
                // can see the new bindings, base info and time points.
                if (serialnumArr != null && serialnumArr.Length > 0)
                {


                    CarExitByCoupon(serialnumArr);
                }
                /////////////////////下载长期优惠券信息
                //更新长期优惠券绑定
                DataTable LtDT = null;
                // With exactly one table, table 0 is the long-term candidate; with five or more,
                // table 4 is. For example, one table that has LTFreeID skips the binding loop
                // above and is saved here, while one table without it is saved as bindings and
                // fails the column test at the next check.
                if (ds.Tables.Count == 1)
                {
                    LtDT = ds.Tables[0];
                }
                else if (ds.Tables.Count > 4)
                {
                    LtDT = ds.Tables[4];
                }
                if (LtDT != null && LtDT.Columns.Contains("LTFreeID") && LtDT.Rows.Count > 0)
                {
                    for (int i = 0; i < LtDT.Rows.Count; i++)
                    {
                        var info = GetCouponInfoModel_LTFreeInfo(LtDT.Rows[i]);
                        int iResult = T_Trade_CouponInfoBll.Add_LTFreeInfo_Cloud(info);
                        // As with ordinary bindings, status 1 is logged as an unbind before the
                        // insert result is known; each successful row is logged too.
                        if (info.Status == 1)
                        {
                            ExLog.ExceptionLog("长期优惠券解绑" + info.Car_no);
                        }
                        if (iResult == 0)
                        {
                            ExLog.ExceptionLog("长期优惠券绑定信息插入失败" + info.Car_no);
                            return false;
                        }
                        ExLog.ExceptionLog("长期优惠券绑定信息插入成功" + info.Car_no);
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
        /// Copies one long-term binding row into its model. The required columns are read directly,
        /// so a missing column or a non-integer status throws; the error is logged and null is
        /// returned. The four name and release-time columns are copied only when the table has
        /// them.
        /// </summary>
        private PMS.Model.parkCharges.T_Trade_CouponInfo_LTFreeInfo GetCouponInfoModel_LTFreeInfo(DataRow dr)
        {
            PMS.Model.parkCharges.T_Trade_CouponInfo_LTFreeInfo info = new PMS.Model.parkCharges.T_Trade_CouponInfo_LTFreeInfo();
            try
            {
                info.LTFreeID = dr["LTFreeID"].ToString();
                info.ParkId = dr["parkId"].ToString();
                info.Car_no = dr["car_no"].ToString();
                info.Merchant = dr["Merchant"].ToString();
                info.Status = int.Parse(dr["status"].ToString());
                info.StartTm = dr["StartTm"].ToString();
                info.EndTm = dr["EndTm"].ToString();
                info.DiscountTypeID = dr["DiscountTypeID"].ToString();
                info.EmploymentsId = dr["EmploymentsId"].ToString();
                info.CTm = dr["CTm"].ToString();

                if (dr.Table.Columns.Contains("MerchantName"))
                {
                    info.MerchantName = dr["MerchantName"].ToString();
                }
                if (dr.Table.Columns.Contains("DiscountTypeName"))
                {
                    info.DiscountTypeName = dr["DiscountTypeName"].ToString();
                }
                if (dr.Table.Columns.Contains("EmploymentsName"))
                {
                    info.EmploymentsName = dr["EmploymentsName"].ToString();
                }
                if (dr.Table.Columns.Contains("RelieveTm"))
                {
                    info.RelieveTm = dr["RelieveTm"].ToString();
                }
                return info;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 出场使用优惠券
        /// </summary>
        /// <param name="trans_serialNum"></param>
        private static void CarExitByCoupon(string[] trans_serialNum)
        {
            ExLog.ExceptionLog("遍历查看 车辆是否在出口");
            for (int i = 0; i < trans_serialNum.Length; i++)
            {
                if (!string.IsNullOrEmpty(trans_serialNum[i]))
                {
                    // Looks up the unfinished temporary in/out record for this trade; without one
                    // there is nothing to release.
                    var ctm = tmpCdInOutInfoTemp.GetModelBySerialNum(trans_serialNum[i]);
                    if (ctm != null)
                    {
                        // An empty exit device address means the car has not reached an exit, so
                        // no gate can be opened.
                        if (!string.IsNullOrEmpty(ctm.outDevAdr))
                        {
                            var press = PressInfobll.GetModel(ctm.outDevAdr);
                            // The exit is skipped if it has no press record, or if the record
                            // names a different, non-empty plate (another car has since used the
                            // lane). An empty plate on the press record still counts as this car.
                            if (press == null || (press != null && !string.IsNullOrEmpty(press.carNum) && press.carNum != ctm.inCarNo))
                            {
                                ctm.outDevAdr = "";
                                ExLog.ExceptionLog(ctm.inCarNo + "下载优惠券时 车辆曾经在出口,已经有别的车经过,不处理");
                                continue;
                            }
                            else
                            {
                                ExLog.ExceptionLog(ctm.inCarNo + "下载优惠券时 在出口");
                                string devadr = string.Empty;
                                DateTime inTm = DateTime.Now;
                                DateTime outTm = DateTime.Now;
                                Decimal amount = 0;
                                int duration = 0;
                                string useticket = "0";//使用的代金券总额
                                PMS.Model.hardwareSetting.PayStation payStation = null;//代金券用到的变量
                                var orderId = string.Empty;
                                //根据收费规则
                                var PaytmType = 0;
                                // For serials starting with YZ, the monthly card's rate, order id
                                // and payment-time type are loaded before pricing, so
                                // SearchPayOpreate prices with the card's rate and CompleteDeal
                                // gets the order data.
                                if (ctm.serialNum.StartsWith("YZ"))
                                {
                                    var monModel = monCdBscInfo.GetModel(ctm.cd_id, ctm.parkId);
                                    if (monModel != null)
                                    {
                                        int kdType = 1;
                                        // The card id length picks the card-kind lookup type. For
                                        // example, cdId "12345678" has 8 characters, so kdType is
                                        // 3; "1234567" keeps 1.
                                        if (monModel.cdId.Length >= 8) kdType = 3;
                                        var monCDkd = monCdKdInfo.GetModel(monModel.kd_id, kdType);
                                        // A missing kind record or an empty RateId gives rate 0
                                        // instead of a parse error; a non-numeric RateId still
                                        // throws.
                                        ctm.rateId = int.Parse(string.IsNullOrEmpty(monCDkd?.RateId) ? "0" : monCDkd.RateId);
                                        orderId = monModel.orderId;
                                        PaytmType = monCDkd?.PaytmType ?? 0;
                                    }
                                }
                                // The fee search fills the exit device, times, amount, duration,
                                // coupon total and pay station through its ref arguments; result 0
                                // is only logged, and only result 1 can lead to completion below.
                                var iPayResult = PMS.BLL.InOutOpreate.TempCdOpreate.SearchPayOpreate(ctm.outDevAdr, ctm, ref devadr, ref inTm, ref outTm, ref amount, ref duration, ref useticket, ref payStation);
                                if (iPayResult == 0)
                                {
                                    ExLog.ExceptionLog(trans_serialNum[i] + ",根据费率计算费用=" + amount.ToString());
                                }
                                // useticket arrives as text and starts as "0"; a value that is not
                                // a decimal throws here.
                                var useticketdecimal = decimal.Parse(useticket);
                                //优惠券可以正常减免费用  且大于0
                                if (useticketdecimal > 0)
                                {
                                    //查找的时候与曾经交易的时候 返回值相同 需要没有代金券  或者代金券引起的费用变化小于费用
                                    if (iPayResult == 1 && useticketdecimal >= amount)
                                    {
                                        //更新临时表的出场时间为 匹配的出口的出场时间
                                        ctm.leaveTm = duration;
                                        ctm.shouldPay = amount;
                                        ctm.ptickets = useticketdecimal;
                                        // devadr from the fee search is passed as CompleteDeal's
                                        // paydetailId, which selects the payment-detail row to
                                        // update there.
                                        CompleteDeal(tmpCdInOutInfoTemp, ctm, devadr, orderId, PaytmType);
                                    }
                                }
                                else
                                    ExLog.ExceptionLog(trans_serialNum[i] + ",优惠金额=" + useticketdecimal.ToString() + "不操作");
                            }
                        }
                        else
                            ExLog.ExceptionLog(ctm.inCarNo + "下载优惠券时 不在出口");
                    }
                    else
                        ExLog.ExceptionLog("未找到" + trans_serialNum[i] + "未完成的交易数据");
                }
            }
        }

        /// <summary>
        /// Opens the exit and marks the in/out record as paid by the server. Messaging errors are
        /// caught separately, so a failed gate or client message still lets the record update run;
        /// any later error is logged and swallowed, so the caller never sees it.
        /// </summary>
        private static void CompleteDeal(PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTemp, PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, string paydetailId = "", string orderId = "", int PaytmType = 0)
        {
            try
            {
                ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "优惠后，无需缴费");
                //发送开杆信息
                try
                {
                    string ExitDevAdr = tmpCdInOutInfoTempModel.outDevAdr;
                    // The manual trigger message names this PC and the exit device so the
                    // plate-recognition server can raise that lane's barrier.
                    string SendMsg = "<Msg=Req;Type=ManualTrigger;PCAddress=" + PMS.Common.MyVar.config.PcAdr + ";DevAddress=" + ExitDevAdr + ";ID=CouponMiddleServer;>";
                    PMS.BLL.ConnectPlateServer.Instance.SendMsgToServer(SendMsg, PMS.Common.MyVar.ServerIP, "10003");//给车牌识别服务端发消息

                    PMS.Model.hardwareSetting.PcInfo pcinfo = null;
                    // Only the ref output of GetPcInfo is used here: the client-side PC for the
                    // exit, which receives the clear-text message with the plate. The return value
                    // is ignored.
                    GetPcInfo(ExitDevAdr, ref pcinfo);
                    if (pcinfo != null)
                    {
                        SendMsg = "<Msg=Req;Type=ClearText;PCAddress=" + PMS.Common.MyVar.config.PcAdr + ";DevAddress=" + ExitDevAdr + ";Plate=" + tmpCdInOutInfoTempModel.inCarNo + ";ID=UploadServer;>";
                        PMS.BLL.ConnectServer.ConnectClientServer.Instance.SendMsgToServer(SendMsg, pcinfo.devCom, "30001", ExitDevAdr, PMS.Common.MyVar.ClientAPIUrl);//给客户端发消息
                    }
                }
                catch (System.Exception ex)
                {
                    ExLog.ExceptionLog(ex.ToString());
                }
                // Pay time, out time and deadline all get the same instant, so the record shows
                // the car paid and left together.
                tmpCdInOutInfoTempModel.payTag = 6;
                tmpCdInOutInfoTempModel.payTm = DateTime.Now;
                tmpCdInOutInfoTempModel.outTm = tmpCdInOutInfoTempModel.payTm;
                tmpCdInOutInfoTempModel.deadline = tmpCdInOutInfoTempModel.outTm;
                tmpCdInOutInfoTempModel.payPcAdr = "服务器";
                tmpCdInOutInfoTempModel.dealTag = 1;
                // YZ records are saved with update mode 2 and all others with mode 0, matching the
                // YZ split in CarExitByCoupon.
                if (tmpCdInOutInfoTempModel.serialNum.StartsWith("YZ"))
                {
                    tmpCdInOutInfoTemp.Update(tmpCdInOutInfoTempModel, 2);
                }
                else
                {
                    tmpCdInOutInfoTemp.Update(tmpCdInOutInfoTempModel, 0);
                }

                // An empty paydetailId or "0" means there is no payment-detail row to update, so
                // this step is skipped.
                if (!string.IsNullOrEmpty(paydetailId) && !paydetailId.Equals("0"))//paydetailId不为空则是补录未完成订单
                {
                    var model = addMonToTmpDealTempBusiness.GetModel(paydetailId);
                    if (model != null)
                    {
                        model.AddMsg1 = tmpCdInOutInfoTempModel.payPcAdr;
                        // The payment row records a real payment and change of 0, with the coupon
                        // amount and processed minutes copied from the in/out record, so the deal
                        // shows as paid in full by coupon.
                        model.AddMsg3 = tmpCdInOutInfoTempModel.payTm.ToString("yyyy-MM-dd HH:mm:ss");
                        {
                            model.addMonReal = 0;
                            model.ptickets = tmpCdInOutInfoTempModel.ptickets; //优惠金额

                            model.addMonTm = tmpCdInOutInfoTempModel.leaveTm; //处理后分钟
                            model.Remark = tmpCdInOutInfoTempModel.payTag.ToString();
                            model.addMonUserCode = tmpCdInOutInfoTempModel.cashierCode; //缴费员号
                            model.AddMonChange = 0; //找零
                            model.ParkId = tmpCdInOutInfoTempModel.parkId;
                            addMonToTmpDealTempBusiness.Update(model);
                        }
                    }
                }
                // Runs the monthly spaces check only for YZ records and only when the park setting
                // string has '0' at index 0x5d.
                if ((PMS.Common.MyVar.GetParkInfo((PMS.Common.MyVar.ParkInfoType)0xE, tmpCdInOutInfoTempModel.parkId)[0x5d]) == '0' && tmpCdInOutInfoTempModel.serialNum.StartsWith("YZ"))//校验月租车交款覆盖时 且是补录
                {
                    PMS.BLL.Payment.PaymentBase.CheckMoreThanSpaces_Monthly(new PMS.BLL.Payment.PaymentBase.CheckMoreThanSpaces()
                    {
                        devAdr = tmpCdInOutInfoTempModel.inDevAdr,
                        orderId = orderId,
                        PaytmType = PaytmType,
                        dealTag = tmpCdInOutInfoTempModel.dealTag,
                        strplateno = tmpCdInOutInfoTempModel.cd_id,
                        outTm = tmpCdInOutInfoTempModel.outTm,
                        monCdBscInfo = monCdBscInfo,
                        parkId = tmpCdInOutInfoTempModel.parkId
                    }
                    );
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }


        /// <summary>
        /// Finds the PCs linked to a device. When no link rows exist, it returns a default whose
        /// devCom is the server IP and whose pcAdr is empty. Otherwise each linked PC with
        /// videoModel 0 replaces the return value and every other PC replaces pcinfo_client, so the
        /// last match of each kind wins. If no row fits a kind, that result is null.
        /// </summary>
        public static PMS.Model.hardwareSetting.PcInfo GetPcInfo(string DevAdr, ref PMS.Model.hardwareSetting.PcInfo pcinfo_client)
        {
            // Cleared first so a caller never gets a PC left over from an earlier call.
            pcinfo_client = null;
            PMS.Model.hardwareSetting.PcInfo pcinfo = null;
            using (DataSet ds = PcPlateIdentifyBll.GetList(DevAdr))
            {
                if (ds == null || ds.Tables[0].Rows.Count <= 0)
                {
                    pcinfo = new PMS.Model.hardwareSetting.PcInfo();
                    pcinfo.devCom = PMS.Common.MyVar.ServerIP;
                    pcinfo.pcAdr = "";
                }
                else
                {
                    for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                    {//查找对应视频服务器
                        // Each link row's msg column is passed as the key to load the PC record.
                        var model = pcInfoBll.GetModel(ds.Tables[0].Rows[j]["msg"].ToString(), "");
                        if (model != null)
                        {
                            if (model.videoModel == 0)
                            {
                                pcinfo = model;
                            }
                            else
                            {
                                pcinfo_client = model;
                            }
                        }
                    }
                }
            }
            return pcinfo;
        }
        /// <summary>
        /// Reads the coupon serial and discount id that link a binding to its base info; a missing
        /// column is logged and gives null.
        /// </summary>
        private PMS.Model.parkCharges.T_Trade_CouponInfo_BscInfo GetCouponInfoModel_Bind_BaseInfo(DataRow dataRow)
        {
            PMS.Model.parkCharges.T_Trade_CouponInfo_BscInfo info = new PMS.Model.parkCharges.T_Trade_CouponInfo_BscInfo();
            try
            {
                info.serialNum = dataRow["serialNum"].ToString();
                info.T_PAK_DiscountInfoID = dataRow["T_PAK_DiscountInfoID"].ToString();
                return info;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }

        }
        /// <summary>
        /// Copies one ordinary coupon binding row. Amounts use decimal.Parse and counts int.Parse
        /// on the cell text, so a null or non-numeric cell throws, is logged and gives null.
        /// Optional columns are copied only if present. The model's DiscountType comes from the
        /// column named DiscountType1.
        /// </summary>
        private PMS.Model.parkCharges.T_Trade_CouponInfo GetCouponInfoModel(DataRow dr)
        {
            PMS.Model.parkCharges.T_Trade_CouponInfo info = new PMS.Model.parkCharges.T_Trade_CouponInfo();
            try
            {
                info.serialNum = dr["serialNum"].ToString();
                info.trans_serialNum = dr["trans_serialNum"].ToString();
                info.parkId = dr["parkId"].ToString();
                info.car_no = dr["car_no"].ToString();
                info.coupon_amount = decimal.Parse(dr["coupon_amount"].ToString());
                info.coupon_discount = decimal.Parse(dr["coupon_discount"].ToString());
                info.coupon_time = int.Parse(dr["coupon_time"].ToString());
                info.status = int.Parse(dr["status"].ToString());
                info.use_time = dr["use_time"].ToString();
                info.addmonId = dr["addmonId"].ToString();
                info.actual_coupon_amount = decimal.Parse(dr["actual_coupon_amount"].ToString());
                info.actual_coupon_discount = decimal.Parse(dr["actual_coupon_discount"].ToString());
                info.actual_coupon_time = int.Parse(dr["actual_coupon_time"].ToString());
                if (dr.Table.Columns.Contains("coupon_rateId"))
                {
                    info.coupon_rateId = dr["coupon_rateId"].ToString();
                }
                if (dr.Table.Columns.Contains("DiscountType1"))
                {
                    info.DiscountType = int.Parse(dr["DiscountType1"].ToString());
                }
                if (dr.Table.Columns.Contains("DisTimeType"))
                {
                    info.DisTimeType = int.Parse(dr["DisTimeType"].ToString());
                }
                if (dr.Table.Columns.Contains("CanUseTmForFree"))
                {
                    info.CanUseTmForFree = int.Parse(dr["CanUseTmForFree"].ToString());
                }
                else
                {
                    // -1 marks that the download had no CanUseTmForFree column, so it stays
                    // distinct from any downloaded value.
                    info.CanUseTmForFree = -1;
                }
                if (dr.Table.Columns.Contains("MerchantName"))
                {
                    info.MerchantName = dr["MerchantName"].ToString();
                }
                if (dr.Table.Columns.Contains("DiscountTypeName"))
                {
                    info.DiscountTypeName = dr["DiscountTypeName"].ToString();
                }
                if (dr.Table.Columns.Contains("EmploymentsName"))
                {
                    info.EmploymentsName = dr["EmploymentsName"].ToString();
                }
                if (dr.Table.Columns.Contains("RelieveTm"))
                {
                    info.RelieveTm = dr["RelieveTm"].ToString();
                }
                return info;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }

        }
        /// <summary>
        /// Copies one discount base-info row. The three dates use DateTime.Parse on the cell text,
        /// so the text must parse under the current culture; any failure is logged and gives null.
        /// ParkId is set only when a ParkID column exists.
        /// </summary>
        private PMS.Model.parkCharges.T_PAK_DiscountInfo GetCouponInfoModel_BaseInfo(DataRow dr)
        {
            PMS.Model.parkCharges.T_PAK_DiscountInfo info = new PMS.Model.parkCharges.T_PAK_DiscountInfo();
            try
            {

                info.SerialNum = dr["SerialNum"].ToString();
                info.ValidityStartTm = DateTime.Parse(dr["ValidityStartTm"].ToString());
                info.ValidityEndTm = DateTime.Parse(dr["ValidityEndTm"].ToString());
                info.merchant_id = dr["merchant_id"].ToString();
                info.T_PAK_DiscountInfoID = dr["T_PAK_DiscountInfoID"].ToString();
                info.Remark = dr["Remark"].ToString();
                info.TypeID = dr["TypeID"].ToString();
                info.UserID = dr["UserID"].ToString();
                info.Name = dr["Name"].ToString();
                info.DealTag = int.Parse(dr["DealTag"].ToString());
                info.Code = dr["Code"].ToString();
                info.AddMsg1 = dr["AddMsg1"].ToString();
                info.AddMsg2 = dr["AddMsg2"].ToString();
                info.AddMsg3 = dr["AddMsg3"].ToString();
                info.MTime = DateTime.Parse(dr["MTime"].ToString());
                if (dr.Table.Columns.Contains("ParkID"))
                {
                    info.ParkId = dr["ParkID"].ToString();
                }
                return info;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }

        }
        /// <summary>
        /// Copies one discount-type time window with its start and end points as text and the park
        /// id; a missing column is logged and gives null.
        /// </summary>
        private PMS.Model.parkCharges.T_PAK_DiscountType_TimePoint GetCouponInfoModel_timepoint(DataRow dr)
        {
            PMS.Model.parkCharges.T_PAK_DiscountType_TimePoint info = new PMS.Model.parkCharges.T_PAK_DiscountType_TimePoint();
            try
            {
                info.T_PAK_DiscountTypeID = dr["T_PAK_DiscountTypeID"].ToString();
                info.S_TimePoint = dr["S_TimePoint"].ToString();
                info.E_TimePoint = dr["E_TimePoint"].ToString();
                info.ParkId = dr["ParkId"].ToString();
                return info;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }

        }


    }
}
