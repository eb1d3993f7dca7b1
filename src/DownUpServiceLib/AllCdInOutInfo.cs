/*
 * Applies trade sync pushes to parking entry and exit records. SaveParkingInfo(DataSet) feeds up
 * to five tables into SyncTradeInfo, which handles each row according to its PushType: delete,
 * change plate, exit, restore entry or insert a new entry, mostly through TmpCdInOutInfoTemp
 * business calls. A plate change that matches a monthly vehicle goes instead to
 * MonCdToTmpInOutInfoTemp, which copies the temporary entry into a monthly entry and closes the
 * temporary one. Tables 3 and 4 run first, then tables 0, 1 and 2 in order, each only if the one
 * before it succeeded. The static business objects are shared by all instances.
 */
using PMS.BLL.businessSetting;
using PMS.BLL.hardwareSetting;
using PMS.BLL.parkCharges;
using System;
using System.Data;
using Common;

namespace DownUpServiceLib
{
    public class AllCdInOutInfo: BaseProcess
    {
        /// <summary>
        /// The single-table overload does no work and always reports false; only the DataSet
        /// overload processes sync data.
        /// </summary>
        public override bool SaveParkingInfo(DataTable dt)
        {
            return false;
        }
        /// <summary>
        /// Shared by every instance; SyncTradeInfo stores entries whose serial starts with YZ
        /// through it, while MonCdToTmpInOutInfoTemp declares its own local variable of the same
        /// name.
        /// </summary>
        public static readonly MonCdInOutInfoTemp monCdInOutInfoTemp = new MonCdInOutInfoTemp();
        /// <summary>
        /// Shared device lookup, queried with the device address taken from field 5 when a PushType
        /// 10 row is synced.
        /// </summary>
        public static readonly PMS.BLL.hardwareSetting.DevConnDevInfo connDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();
        /// <summary>
        /// 处理交易同步信息
        /// </summary>
        /// <param name="ds">交易同步数据</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataSet ds)
        {
            // Accumulates the outcome of the optional tables 3 and 4, so a failure there still
            // makes the final result false even when tables 0 to 2 succeed.
            bool result = true;
            try
            {
                // Tables 0 to 2 are indexed without a count check; a DataSet with fewer than three
                // tables throws, and the catch below returns false.
                DataTable dt1 = ds.Tables[0];//删除交易
                DataTable dt2 = ds.Tables[1];//修改交易
                DataTable dt3 = ds.Tables[2];//同步入场
                // Tables 3 and 4 are optional and are processed before tables 0 to 2.
                if (ds.Tables.Count > 3)
                {
                    DataTable dt4 = ds.Tables[3];//离场交易
                    result &= SyncTradeInfo(dt4, 3);
                }
                if (ds.Tables.Count > 4)
                {
                    DataTable dt5 = ds.Tables[4];//恢复入场信息
                    result &= SyncTradeInfo(dt5, 4);
                }
                // Tables 0, 1 and 2 run as a chain: a false from one skips the rest and falls
                // through to the final return false. For example, if table 0 succeeds and table 1
                // fails, table 2 is never applied.
                if (SyncTradeInfo(dt1, 0))
                {
                    if (SyncTradeInfo(dt2, 1))
                    {
                        // True only if table 2 and both optional tables succeeded.
                        return SyncTradeInfo(dt3, 2) && result;
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
            return false;
        }
        /// <summary>
        /// Returns false only when an exception escapes, which also abandons the remaining rows; a
        /// failed delete, update, exit or restore is only logged, and the method still returns
        /// true. The tag is the table index and is passed to each business call, but the action for
        /// a row is chosen only by its PushType, so any table can carry any push type.
        /// </summary>
        private bool SyncTradeInfo(DataTable dt, int tag)
        {
            try
            {
                TmpCdInOutInfoTemp tmpBusiness = new TmpCdInOutInfoTemp();
                // A null or empty table counts as success.
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string serialNum = dt.Rows[i]["PushKey"].ToString();
                        string pushtype = dt.Rows[i]["PushType"].ToString();
                        // PushType values other than 6, 7, 8, 9 and 10 match no branch, and the
                        // row is skipped without logging.
                        if (pushtype == "7")
                        {
                            if (tmpBusiness.AllCdInfo_DeleteBySerialNum(serialNum, tag))
                            {
                                ExLog.ExceptionLog("删除交易信息成功" + serialNum);
                            }
                            else
                            {
                                ExLog.ExceptionLog("删除交易信息失败" + serialNum);
                            }
                        }
                        //修改车牌号
                        if (pushtype == "6")
                        {
                            // AddMessage2 holds the new plate, optionally followed by '|' and the
                            // plate picture. For example, P|pic.jpg gives plate P and picture
                            // pic.jpg, while a bare P leaves the picture empty.
                            string[] infos = dt.Rows[i]["AddMessage2"].ToString().Split('|');
                            string PlateNo = infos[0];
                            string PlateNo_pic = string.Empty;
                            if (infos.Length > 1)
                            {
                                //有车牌图片
                                PlateNo_pic = infos[1];
                            }
                            if (!string.IsNullOrEmpty(PlateNo))
                            {
                                var parkId=dt.Rows[i]["ParkID"].ToString();
                                // A non-null result for the new plate in this park sends the row
                                // to the monthly conversion instead of updating the temporary
                                // trade.
                                var monModel = monCdBusiness.GetModel(PlateNo,parkId);
                                if (monModel != null)
                                {
                                    ExLog.ExceptionLog("修改后的车牌是未过期的月租,插入月租入场信息,结束临停交易" + PlateNo);
                                    // The conversion's return value is not used, and continue
                                    // skips the plate update for this row.
                                    MonCdToTmpInOutInfoTemp(serialNum, PlateNo);
                                    continue;
                                }
                                if (tmpBusiness.AllCdInfo_UpdateBySerialNum(serialNum, PlateNo,PlateNo_pic ,tag))
                                {
                                    ExLog.ExceptionLog("修改交易信息成功" + serialNum+","+PlateNo);
                                }
                                else
                                {
                                    ExLog.ExceptionLog("修改交易信息失败" + serialNum);
                                }
                            }
                            else
                            {
                                ExLog.ExceptionLog("未获取到修改的车牌号:" + serialNum);
                            }
                        }
                        if (pushtype == "8")
                        {
                            if (tmpBusiness.AllCdInfo_ExitBySerialNum(serialNum, tag))
                            {                              
                                 ExLog.ExceptionLog("离场交易信息成功" + serialNum);                            
                            }
                            else
                            {
                                //离场出错不重传
                                ExLog.ExceptionLog("离场交易信息失败" + serialNum);                                
                            }

                        }
                        if (pushtype == "9")
                        {
                            //重新设置为入场
                            if (tmpBusiness.AllCdInfo_EntryBySerialNum(serialNum, tag))
                            {                               
                                    ExLog.ExceptionLog("恢复入场成功" + serialNum);                              
                            }
                            else
                            {
                                ExLog.ExceptionLog("恢复入场失败" + serialNum);
                                
                            }

                        }
                        //10 新增同步入场信息
                        if (pushtype == "10")
                        {
                            // AddMessage2 is a '|'-separated record read by position: 0 is the
                            // card id, 1 the entry time, 2 the entry picture, 4 the car number and
                            // 5 the device address; field 3 is not read.
                            var tmpInfo = dt.Rows[i]["AddMessage2"].ToString();
                            ExLog.ExceptionLog("同步入场信息" + tmpInfo + "\\" + serialNum);
                            string[] infos = tmpInfo.Split('|');
                            // At least six fields and a parseable time at index 1 are required;
                            // otherwise the row is only logged as incomplete.
                            if (infos.Length > 5 && DateTime.TryParse(infos[1], out DateTime inTm))
                            {
                                string parkId=string.Empty;
                                var connDevInfoModel=connDevInfo.GetParkIdByDev(infos[5]);
                                if (dt != null)
                                {
                                    parkId = dt.Rows[i]["ParkID"].ToString();
                                }
                                //月租入场信息
                                if (serialNum.StartsWith("YZ"))
                                {
                                    // Serials with the YZ prefix, which MonCdToTmpInOutInfoTemp
                                    // also gives converted entries, are stored as monthly entries
                                    // with inUserCode 0.
                                    var monCdInOutInfo = new PMS.Model.parkCharges.MonCdInOutInfoTemp()
                                    {
                                        cdId = infos[0],
                                        inPic = infos[2],
                                        serialNum = serialNum,
                                        inTm = inTm,
                                        inUserCode = "0",
                                        inDevAdr = infos[5],
                                        inCarNo = infos[4],
                                        ParkID= parkId
                                    };

                                    monCdInOutInfoTemp.Add(monCdInOutInfo);
                                }
                                else
                                {
                                    // Any other serial becomes a temporary entry with inUserCode
                                    // 1.
                                    var tmpCdInOutInfoTemp = new PMS.Model.parkCharges.TmpCdInOutInfoTemp()
                                    {
                                        cd_id = infos[0],
                                        inTm = inTm,
                                        inPic = infos[2],
                                        serialNum = serialNum,
                                        inUserCode = "1",
                                        inDevAdr = infos[5],
                                        inCarNo = infos[4],
                                        parkId = parkId
                                    };
                                    tmpBusiness.Add(tmpCdInOutInfoTemp);
                                }
                                ExLog.ExceptionLog("同步入场信息操作成功" + serialNum);
                            }
                            else
                            {
                                ExLog.ExceptionLog("同步入场信息数据不全" + serialNum);
                            }

                        }
                    }
                }
                return true;

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }


        }
        /// <summary>
        /// 临停入场信息转为月租入场信息，并结束临停交易
        /// </summary>
        /// <param name="serialNum">临停交易流水号</param>
        /// <param name="Plate"></param>
        public bool MonCdToTmpInOutInfoTemp(string serialNum,string Plate)
        {
            try
            {
                TmpCdInOutInfoTemp tmpCdInOutInfoTemp = new TmpCdInOutInfoTemp();
                // This local instance hides the static field of the same name.
                MonCdInOutInfoTemp monCdInOutInfoTemp = new MonCdInOutInfoTemp();
                // Looks up the temporary entry by its serial; if none exists, nothing is written
                // and false is returned.
                var tmpModel = tmpCdInOutInfoTemp.GetModelBySerialNum(serialNum);
                if (tmpModel != null)
                {
                    ExLog.ExceptionLog("修改车牌为" + Plate + ",临停转月租，找到" + serialNum + "临停入场信息，入场时间："+tmpModel.inTm.ToString()+"id:"+tmpModel.id.ToString());
                    // The monthly entry reuses the temporary entry's entry time, picture, device
                    // and park, and takes the new plate as both card id and car number. The serial
                    // gets the YZ prefix, so serial S becomes YZS and later syncs route it as
                    // monthly.
                    var model = new PMS.Model.parkCharges.MonCdInOutInfoTemp()
                    {
                        cdId = Plate,
                        inPic = tmpModel.inPic,
                        serialNum = "YZ" + tmpModel.serialNum,
                        inTm = tmpModel.inTm,
                        inUserCode = "0",
                        inDevAdr = tmpModel.inDevAdr,
                        inCarNo = Plate,
                        ParkID = tmpModel.parkId,
                    };
                    monCdInOutInfoTemp.Add(model);
                    // Closes the temporary trade at zero duration: the exit, payment and deadline
                    // times all equal the entry time, and dealTag 1 with a remark marks it as
                    // converted.
                    tmpModel.outTm = tmpModel.inTm;
                    tmpModel.payTm = tmpModel.outTm;
                    tmpModel.deadline = tmpModel.outTm;
                    tmpModel.dealTag = 1;
                    tmpModel.remarks = "临时转月租";
                    tmpCdInOutInfoTemp.Update(tmpModel);
                    // Returned after both writes are issued; the results of Add and Update do not
                    // affect it.
                    return true;
                }
                else
                {
                    ExLog.ExceptionLog("修改车牌,临停转月租，未找到" + serialNum + "临停入场信息");
                }
                return false;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("临停转月租异常：" + ex.ToString());
                return false;
            }
        }

    }
}
