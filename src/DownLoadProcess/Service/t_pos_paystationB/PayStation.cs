/*
 * Stores downloaded pay stations, splitting the rows by their Type column. Manual and Manage rows
 * are PC clients: each is mapped to a PC record and added or updated by serial number and park.
 * Manual clients then have their card-issuing and card-reading device addresses bound to that PC.
 * Every other type is a self-service device saved through Add_Cloud. The model and pcModel fields
 * are overwritten for each row, and any failed mapping or save ends the call with false.
 */
using Common;
using PMS.BLL.hardwareSetting;
using System;
using System.Data;

namespace DownUpServiceLib
{
    /// <summary>
    /// PayStation的下载
    /// </summary>
    public class PayStation : BaseProcess
    {
        /// <summary>
        /// 1、Entity 数据操作对象
        /// </summary>
        private readonly PayStationBussiness paystationB = new PayStationBussiness();
        /// <summary>
        /// GetModel reassigns this for every self-service row, so it only holds the most recent
        /// one.
        /// </summary>
        PMS.Model.hardwareSetting.PayStation model = new PMS.Model.hardwareSetting.PayStation();

        PMS.Model.hardwareSetting.PcInfo pcModel = new PMS.Model.hardwareSetting.PcInfo();
        PMS.BLL.hardwareSetting.PcInfo pcInfo = new PMS.BLL.hardwareSetting.PcInfo();
        PMS.BLL.hardwareSetting.DevSettingBusiness devSettingBusiness = new PMS.BLL.hardwareSetting.DevSettingBusiness();

        /// <summary>
        /// 需要按照表的类型分别做处理
        /// </summary>
        /// <param name="dt">表对象</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    //遍历数据表
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string Type = dt.Rows[i]["Type"].ToString();
                        // Type is compared without regard to case, so "manual" or "MANAGE" also
                        // count as PC clients.
                        if (Type.ToUpper() == "Manual".ToUpper() || Type.ToUpper() == "Manage".ToUpper())
                        {
                            //有人值守收费处的PC端
                            //插入数据库，对重复数据进行替换
                            pcModel = DataRowToModel(dt.Rows[i], Type);
                            if (pcModel == null)
                            {
                                ExLog.ExceptionLog("获取收银端管理端Model失败");
                                return false;
                            }

                            // A PC is matched by pcAdr, taken from the row's serialNum, together
                            // with ParkID. A match is updated rather than added.
                            if (pcInfo.GetModel(pcModel.pcAdr, pcModel.ParkID) == null)
                            {
                                if (!pcInfo.Add(pcModel))
                                {
                                    ExLog.ExceptionLog("收银端管理端插入失败");
                                    return false;
                                }
                                else
                                {
                                    ExLog.ExceptionLog(pcModel.pcAdr + "收银端管理端成功");
                                    // Binding runs only after a successful add or update.
                                    BindClientDev(pcModel);
                                }
                            }
                            else
                            {
                                if (!pcInfo.Update(pcModel))
                                {
                                    ExLog.ExceptionLog("收银端管理端更新失败");
                                    return false;
                                }
                                else
                                {
                                    ExLog.ExceptionLog(pcModel.pcAdr + "收银端管理端更新成功");
                                    BindClientDev(pcModel);
                                }
                            }
                        }
                        else
                        {
                            //智能设备
                            model = GetModel(dt.Rows[i]);
                            if (model == null)
                            {
                                ExLog.ExceptionLog("获取自助设备Model失败");
                                return false;
                            }
                            // A return of 0 from Add_Cloud counts as failure; any other value
                            // counts as success.
                            if (paystationB.Add_Cloud(model) == 0)
                            {
                                ExLog.ExceptionLog("自助设备插入失败");
                                return false;
                            }
                            else
                            {
                                ExLog.ExceptionLog(model.PayStationID + "自助设备信息成功");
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
        /// 绑定发卡设备和读卡设备到
        /// </summary>
        /// <param name="pcModel"></param>
        private void BindClientDev(PMS.Model.hardwareSetting.PcInfo pcModel)
        {
            // Only Manual rows get videoModel 1 from DataRowToModel, so only those clients have
            // devices bound.
            if (pcModel.videoModel == 1)
            {
                BindClientDevAdr(pcModel, pcModel.CreateRFIDCom);
                BindClientDevAdr(pcModel, pcModel.readCdDev);
            }
        }
        private void BindClientDevAdr(PMS.Model.hardwareSetting.PcInfo pcModel, string DevAdr)
        {
            PMS.Model.hardwareSetting.DevSetting devSettingModel = new PMS.Model.hardwareSetting.DevSetting
            {
                devAdr = DevAdr,
                pcAdr = pcModel.pcAdr,
                status = 1
            };
            // An existing binding for this devAdr is rewritten in place. It takes the id of the
            // first row GetListByDevadr returns, so afterwards it points at this PC with status 1.
            if (devSettingBusiness.Exists(devSettingModel.devAdr, ""))
            {
                //已存在则先查出id再更新
                DataTable dt = devSettingBusiness.GetListByDevadr(devSettingModel.devAdr).Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    devSettingModel.id = int.Parse(devSettingBusiness.GetListByDevadr(devSettingModel.devAdr).Tables[0].Rows[0]["id"].ToString());
                    if (devSettingBusiness.Update(devSettingModel) > 0)
                    {
                        ExLog.ExceptionLog(pcModel.pcAdr + "\\" + devSettingModel.devAdr + "开闸关联地址更新绑定成功");
                    }
                    else
                    {
                        ExLog.ExceptionLog(pcModel.pcAdr + "\\" + devSettingModel.devAdr + "开闸关联地址更新绑定失败");
                    }
                }
                else
                {
                    ExLog.ExceptionLog(pcModel.pcAdr + "\\" + devSettingModel.devAdr + "开闸关联地址获取失败");
                }
            }
            else
            {
                devSettingBusiness.Add(devSettingModel);
                ExLog.ExceptionLog(pcModel.pcAdr + "\\" + devSettingModel.devAdr + "开闸关联地址插入绑定成功");
            }
        }

        private PMS.Model.hardwareSetting.PayStation GetModel(DataRow dr)
        {
            try
            {
                // A missing required column or a bad number is logged and yields null, which fails
                // the whole download.
                model = new PMS.Model.hardwareSetting.PayStation();
                model.Name = dr["devName"].ToString();//名称
                model.SerialNumber = dr["serialNum"].ToString();//MAC
                model.Type = dr["Type"].ToString();//类型
                model.ParkingAreaID = dr["AddMsg1"].ToString();//进出口Entry类型设备对应的停车区域编号
                // An empty heartbeatInterval defaults to 60 and an empty LeaveTime to 0. Other
                // values must parse as integers.
                if (string.IsNullOrEmpty(dr["heartbeatInterval"].ToString()))
                {
                    model.HeartbeatInterval = 60;
                }
                else
                {
                    model.HeartbeatInterval = int.Parse(dr["heartbeatInterval"].ToString());//心跳时长
                }
                if (string.IsNullOrEmpty(dr["LeaveTime"].ToString()))
                {
                    model.LeaveTm = 0;
                }
                else
                {
                    model.LeaveTm = int.Parse(dr["LeaveTime"].ToString());//离开时间
                }
                // A status of True, in any letter case, gives DelState 1; anything else gives 0.
                if (dr["status"].ToString().ToUpper() == "TRUE")
                {
                    model.DelState = 1;
                }
                else
                {
                    model.DelState = 0;
                }
                model.PayStationID = dr["PayStationID"].ToString();
                // IsCenter is set only when its column exists and is not empty.
                if (dr.Table.Columns.Contains("IsCenter") && !string.IsNullOrEmpty(dr["IsCenter"].ToString()))
                {
                    model.IsCenter = int.Parse(dr["IsCenter"].ToString());//设备本身是否中央服务端程序，0为否，1为是
                }
                if (dr.Table.Columns.Contains("extend2"))
                {
                    model.DevIP = dr["extend2"].ToString();//设备IP
                }
                if (dr.Table.Columns.Contains("ParkInfoID"))
                {
                    model.ParkInfoID = dr["ParkInfoID"].ToString();//停车场编号
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }
            return model;
        }


        /// <summary>
        /// 更换字段
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public PMS.Model.hardwareSetting.PcInfo DataRowToModel(DataRow dataRow, string Type)
        {
            // Unlike GetModel, this method has no catch, so a missing column or bad number throws
            // to SaveParkingInfo, which logs it and returns false.
            PMS.Model.hardwareSetting.PcInfo model = new PMS.Model.hardwareSetting.PcInfo
            {
                pcAdr = dataRow["serialNum"].ToString(),
                pcName = dataRow["devName"].ToString(),
            };
            if (dataRow["LeaveTime"].ToString() != "")
            {
                model.leaveTm = int.Parse(dataRow["LeaveTime"].ToString());
            }
            model.LEDCom = dataRow["LEDUsb"].ToString();
            model.devCom = dataRow["extend2"].ToString();
            model.scanCom = dataRow["ScannerUsb"].ToString();
            model.createCdCom = dataRow["CardReaderUsb"].ToString();
            // Both interval values are stored as text in ReadCitizenCom and ReadICCom.
            model.ReadCitizenCom = dataRow["IdenticalIntervalTime"].ToString();//当唯一识别时间间隔
            model.ReadICCom = dataRow["IllegalIntervalTime"].ToString();//不唯一识别时间间隔

            // Manual rows fill hasTckIn, ReadRFIDCom, readCdCom, CreateRFIDCom and readCdDev from
            // their columns and set videoModel to 1. Manage rows store only CommServer in
            // readCdDev and set videoModel to 0.
            if (Type.ToUpper() == "Manual".ToUpper())
            {
                if (dataRow["IsCenter"].ToString() != "")
                {
                    model.hasTckIn = int.Parse(dataRow["IsCenter"].ToString());
                }
                model.ReadRFIDCom = dataRow["ServerPort"].ToString();
                model.readCdCom = dataRow["GateUsb"].ToString();
                model.CreateRFIDCom = dataRow["EntranceEquipment"].ToString();
                model.readCdDev = dataRow["AddMsg1"].ToString();
                model.videoModel = 1;
            }
            else
            {
                //管理端只保存读卡器IP地址
                model.readCdDev = dataRow["CommServer"].ToString();
                model.videoModel = 0;
            }
            // An empty ParkID leaves the model's default ParkID, which is then used in the
            // existing-PC lookup.
            if (dataRow["ParkID"].ToString() != "")
            {
                model.ParkID = dataRow["ParkID"].ToString();
            }
            return model;
        }

        /// <summary>
        /// 需要按照表的类型分别做处理
        /// </summary>
        /// <param name="ds">表对象</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataSet ds)
        {
            // Always reports failure; pay station rows are handled only by the DataTable overload.
            return false;
        }
    }
}
