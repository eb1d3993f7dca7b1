/*
 * Turns downloaded rows of entry and exit devices into local records. Each row is mapped to a
 * device model, checked against its downloaded area, saved through Add_Cloud, and then either
 * linked to its client PC or has its PC link removed. Mapping a row also writes side records as it
 * goes: an LEDIP column replaces the LED control card and screen, and a limitParkUser column
 * stores per-device card limits, so these are written even if the row is rejected afterwards.
 * Linking creates or updates the PC record with defaults and, for a new PC, the host's first IPv4
 * address. Processing stops at the first failing row, and earlier rows stay saved.
 */
using Common;
using PMS.BLL.hardwareSetting;
using System;
using System.Data;
using System.Net;
using System.Net.Sockets;

namespace DownUpServiceLib
{
    /// <summary>
    /// 设备管理下载（包括进出口设备、登录重要设备）
    /// </summary>
    public class DevConnDevInfo : BaseProcess
    {
        /// <summary>
        /// The business objects are created once per instance and reused for every row; the class
        /// holds no other state between calls.
        /// </summary>
        private readonly PMS.BLL.hardwareSetting.DevConnDevInfo devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();
        private readonly ChCtrlInfo chCtrlBusiness = new ChCtrlInfo();
        private readonly ControlCardBusiness cardBusiness = new ControlCardBusiness();
        private readonly LEDInfoBusiness LEDBusiness = new LEDInfoBusiness();
        private readonly PMS.BLL.areaSetting.AreaKd1Business areaKd1Business = new PMS.BLL.areaSetting.AreaKd1Business();
        private readonly PcInfo pcInfo = new PcInfo();
        private readonly PMS.BLL.hardwareSetting.DevSettingBusiness devSettingBusiness = new PMS.BLL.hardwareSetting.DevSettingBusiness();

        /// <summary>
        /// 需要按照表的类型分别做处理
        /// </summary>
        /// <param name="dt">表对象</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                // A null or empty table counts as success and writes nothing.
                if (dt != null && dt.Rows.Count > 0)
                {
                    //遍历数据表
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Building the model already writes this row's LED and limit records,
                        // before the area check below runs.
                        PMS.Model.hardwareSetting.DevConnDevInfo devConnDevInfoModel = GetControlsDataToDevConnDevInfo(dt.Rows[i]);
                        // A null model also enters this branch so that it can be logged. Otherwise
                        // a row is saved only when its cdDevAdr maps to an area ID above zero for
                        // its ParkID, so areas must be downloaded before devices.
                        if (devConnDevInfoModel == null || areaKd1Business.GetModelAreaID(devConnDevInfoModel.cdDevAdr, devConnDevInfoModel.ParkID) > 0)
                        {
                            if (devConnDevInfoModel == null)
                            {
                                ExLog.ExceptionLog("获取进出口设备Model失败");
                                // Returning ends the loop, so later rows are not processed while
                                // earlier rows remain saved.
                                return false;
                            }
                            //添加或更新
                            if (devConnDevInfo.Add_Cloud(devConnDevInfoModel))
                            {
                                //PC端设置信息处理或者添加
                                if (!string.IsNullOrEmpty(devConnDevInfoModel.ClientPC))
                                {
                                    // A non-empty ClientPC binds the device to that PC, so the PC
                                    // record and the device link are created or refreshed.
                                    SavePcInfo(devConnDevInfoModel);
                                }
                                else
                                {
                                    // With no ClientPC, the binding stored for this devAdr is
                                    // removed instead.
                                    devSettingBusiness.Delete(devConnDevInfoModel.ClientPC, devConnDevInfoModel.devAdr);
                                }
                            }
                            else
                            {
                                //添加失败
                                return false;
                            }
                        }
                        else
                        {
                            // Reaching here means the model is non-null and the area lookup
                            // returned zero or less.
                            ExLog.ExceptionLog("进出口设备不插入,区域" + devConnDevInfoModel.cdDevAdr + "未下载");
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the loop, including one from Add_Cloud or the PC steps,
                // fails the whole call.
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加或更新绑定的PC端信息
        /// </summary>
        /// <param name="model"></param>
        private void SavePcInfo(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            // An existing PC for this ClientPC and ParkID supplies the current values. Without
            // one, the fixed defaults below are used and a new record is added.
            PMS.Model.hardwareSetting.PcInfo pcModel = pcInfo.GetModel(model.ClientPC, model.ParkID);
            // devTag decides which field takes the device address: "2" overwrites readCdDev and
            // "1" overwrites CreateRFIDCom, while the other field keeps its stored value or
            // becomes empty. For example, devTag "1" with devAdr "D5" on a new PC gives
            // CreateRFIDCom "D5" and readCdDev "". videoModel is set to 1 on every save.
            PMS.Model.hardwareSetting.PcInfo newPCInfo = new PMS.Model.hardwareSetting.PcInfo
            {
                pcAdr = model.ClientPC,
                pcName = pcModel != null ? pcModel.pcName : "收银" + model.ClientPC,
                leaveTm = pcModel != null ? pcModel.leaveTm : 0,
                LEDCom = pcModel != null ? pcModel.LEDCom : "无LED屏",
                devCom = pcModel != null ? pcModel.devCom : "",
                scanCom = pcModel != null ? pcModel.scanCom : "无扫描枪",
                readCdDev = model.devTag == "2" ? model.devAdr : (pcModel != null ? pcModel.readCdDev : ""),
                CreateRFIDCom = model.devTag == "1" ? model.devAdr : (pcModel != null ? pcModel.CreateRFIDCom : ""),
                readCdCom = pcModel != null ? pcModel.readCdCom : "无道闸",
                createCdCom = pcModel != null ? pcModel.createCdCom : "无",
                videoModel = 1,
                ParkID = model.ParkID
            };
            newPCInfo.hasTckIn = pcModel != null ? pcModel.hasTckIn : 0;
            newPCInfo.ReadRFIDCom = pcModel != null ? pcModel.ReadRFIDCom : ":";
            // The Update and Add results only decide whether success is logged. A failure does not
            // stop the link step below.
            if (pcModel != null)
            {
                //更新
                if (pcInfo.Update(newPCInfo))
                {
                    ExLog.ExceptionLog(newPCInfo.pcName + "修改成功");
                }
            }
            else
            {
                string IP = GetLocalIP();
                // Only a new PC takes the host address. A dotted IPv4 string has at most 15
                // characters. When no IPv4 address is found, GetLocalIP returns an empty string,
                // which also passes this check and gives ReadRFIDCom ":10003".
                if (IP.Length <= 15)
                {
                    newPCInfo.devCom = IP;
                    newPCInfo.ReadRFIDCom = IP + ":10003";
                }
                //添加
                if (pcInfo.Add(newPCInfo))
                {
                    ExLog.ExceptionLog(newPCInfo.pcName + "添加成功,获取IP" + IP);
                }
            }
            //添加绑定关联
            PMS.Model.hardwareSetting.DevSetting devSettingModel = new PMS.Model.hardwareSetting.DevSetting
            {
                devAdr = model.devAdr,
                pcAdr = model.ClientPC
            };
            // The link is added only when this device and PC pair is missing, so repeated
            // downloads do not duplicate it.
            if (!devSettingBusiness.Exists(devSettingModel.devAdr, devSettingModel.pcAdr))
            {
                devSettingBusiness.Add(devSettingModel);
                ExLog.ExceptionLog(devSettingModel.pcAdr + "//" + devSettingModel.devAdr + "PC关联设置添加成功");
            }
        }

        /// <summary>
        /// 获取本地的IP地址
        /// </summary>
        /// <returns></returns>
        private string GetLocalIP()
        {
            // Returns the first IPv4 address from the DNS lookup of the host name, skipping IPv6
            // entries, or an empty string when there is none. Lookup exceptions propagate to
            // SaveParkingInfo's catch.
            IPAddress[] ips = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress ip in ips)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="dr">行对象</param>
        /// <returns></returns>
        private PMS.Model.hardwareSetting.DevConnDevInfo GetControlsDataToDevConnDevInfo(DataRow dr)
        {
            // A missing required column or an unparsable devStatus throws here and turns into a
            // null return, which SaveParkingInfo treats as a failed row. Exceptions from
            // SavelimitParkUser end up here as well.
            try
            {
                PMS.Model.hardwareSetting.DevConnDevInfo model = new PMS.Model.hardwareSetting.DevConnDevInfo
                {
                    devAdr = dr["devAdr"].ToString(),
                    devStatus = int.Parse(dr["devStatus"].ToString()),
                    areaName = "",
                    devWay = dr["devWay"].ToString(),//设备方向
                    tckDevAdr = dr["tckDevAdr"].ToString(),//对应道闸ID
                    cdDevAdr = dr["cdDevAdr"].ToString(),//对应读卡器ID
                    devName = dr["devName"].ToString(),//设备名称
                    areaKd1_id = 0,
                    AreaId = 0,
                    AlarmIP = "",//控制卡设备IP
                    devTag = dr["devTag"].ToString(),
                    ParkingAreaID = dr["areaId"].ToString()
                };
                // Status is compared as text, so a boolean True or the string "true" both give 1.
                // Anything else, including DBNull, gives 0.
                if (dr["Status"].ToString().ToUpper() == "TRUE")
                {
                    model.Status = 1;
                }
                else
                {
                    model.Status = 0;
                }
                model.ServerPC = dr["ServerPC"].ToString();
                model.ClientPC = dr["ClientPC"].ToString();
                // The columns checked with Contains are optional; when one is absent, the model
                // keeps its default for that field.
                if (dr.Table.Columns.Contains("extend2"))
                {
                    model.DevIP = dr["extend2"].ToString();//设备IP
                }

                if (dr.Table.Columns.Contains("AlarmIP"))
                {
                    model.AlarmIP = dr["AlarmIP"].ToString();//报警器IP
                }
                if (dr.Table.Columns.Contains("BackUpCameraIP"))
                {
                    model.BackUpCameraIP = dr["BackUpCameraIP"].ToString();//非一体机下摄像头线路
                }
                if (dr.Table.Columns.Contains("ETCIP"))
                {
                    model.ETCIP = dr["ETCIP"].ToString();//ETC信息IP
                }
                // LED records are written during mapping, so they persist even if the row later
                // fails the area check.
                if (dr.Table.Columns.Contains("LEDIP"))
                {
                    //LED地址等信息处理
                    SaveLEDInfo(dr, model);
                }
                //限制卡位
                if (dr.Table.Columns.Contains("limitParkUser"))
                {
                    //限制卡位
                    SavelimitParkUser(dr, model);
                }
                if (dr.Table.Columns.Contains("HealthCode_Id"))
                {
                    model.HealthCode_Id = dr["HealthCode_Id"].ToString();//健康码扫描设备标识
                }
                if (dr.Table.Columns.Contains("cameraType"))
                {
                    model.cameraType = dr["cameraType"].ToString();//摄像头类型
                }
                if (dr.Table.Columns.Contains("cameraUserName"))
                {
                    model.cameraUserName = dr["cameraUserName"].ToString();//摄像头用户名
                }
                if (dr.Table.Columns.Contains("cameraPassword"))
                {
                    model.cameraPassword = dr["cameraPassword"].ToString();//摄像头密码
                }

                if (dr.Table.Columns.Contains("ParkID"))
                {
                    model.ParkID = dr["ParkID"].ToString();//停车场编号
                }
                if (dr.Table.Columns.Contains("CameraSerialno"))
                {
                    model.CameraSerialno = dr["CameraSerialno"].ToString();//摄像头序列号
                }
                return model;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 对限制卡位数据处理
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="devConnDevInfoModel"></param>
        private void SavelimitParkUser(DataRow dr, PMS.Model.hardwareSetting.DevConnDevInfo devConnDevInfoModel)
        {
            string limitParkUser = dr["limitParkUser"].ToString();
            string[] arr = limitParkUser.Split(',');
            // A value with fewer than four comma-separated parts is ignored. For example,
            // "1,0,1,0" gives TempCard 1, MonthCard 0, AddMonCard 1, ETCCard 0 and NumCard 0,
            // while "1,0,1,0,3" also sets NumCard to 3. A non-numeric part throws, which makes the
            // mapper return null.
            if (arr.Length > 3)
            {
                PMS.Model.hardwareSetting.DevLimitInfo limit = new PMS.Model.hardwareSetting.DevLimitInfo
                {
                    DevAdr = devConnDevInfoModel.devAdr,
                    TempCard = Convert.ToInt32(arr[0]),
                    MonthCard = Convert.ToInt32(arr[1]),
                    AddMonCard = Convert.ToInt32(arr[2]),
                    ETCCard = Convert.ToInt32(arr[3]),
                    NumCard = 0,
                    BusinessCard = 0
                };
                if (arr.Length > 4)
                {
                    limit.NumCard = Convert.ToInt32(arr[4]);
                }
                // BusinessCard is always written as 0 from this path.
                chCtrlBusiness.AddOrUpdate(limit);
            }
        }

        /// <summary>
        /// 数据处理LED以及控制卡
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="devConnDevInfoModel"></param>
        private void SaveLEDInfo(DataRow dr, PMS.Model.hardwareSetting.DevConnDevInfo devConnDevInfoModel)
        {
            // Errors here are caught and only logged, so an LED failure never rejects the device
            // row.
            try
            {
                string LEDIP = dr["LEDIP"].ToString();
                // An empty LEDIP leaves existing control card and screen records untouched.
                if (!string.IsNullOrEmpty(LEDIP))
                {
                    string cardAdr = devConnDevInfoModel.devAdr;
                    // The control card for this devAdr is deleted first so that the Add below
                    // replaces it. A zero count is logged but does not stop the replacement.
                    if (cardBusiness.DeleteLEDInfo(cardAdr) > 0)
                    {
                        ExLog.ExceptionLog("删除控制卡" + cardAdr + "成功");
                    }
                    else
                    {
                        ExLog.ExceptionLog("删除控制卡" + cardAdr + "失败,可能不存在");
                    }
                    // LEDColor defaults to "C1" when the column is missing. SoundVolume defaults
                    // to 9 when its column is missing or does not hold an integer.
                    PMS.Model.hardwareSetting.ControlCard CardModel = GetModelInput(LEDIP, dr.Table.Columns.Contains("LEDColor") ? dr["LEDColor"].ToString() : "C1", dr.Table.Columns.Contains("SoundVolume") && int.TryParse(dr["SoundVolume"].ToString(), out int soundVolume) ? soundVolume : 9, devConnDevInfoModel);
                    if (cardBusiness.Add(CardModel))
                    {
                        ExLog.ExceptionLog("添加控制卡" + dr["LEDIP"].ToString() + "成功");
                        // Screens are deleted and re-added only after the card has been added. If
                        // the card add fails, the existing screens are left as they were.
                        if (LEDBusiness.DeleteAllLED_EntryExit(cardAdr) > 0)
                        {
                            ExLog.ExceptionLog("删除控制卡" + CardModel.CardAddress.ToString() + "下的LED信息成功");
                        }
                        else
                        {
                            ExLog.ExceptionLog("删除控制卡" + CardModel.CardAddress.ToString() + "下的LED信息失败");
                        }
                        //屏号设置为当前设备编号
                        PMS.Model.hardwareSetting.LEDInfo model = GetModelInput(CardModel.CardAddress, devConnDevInfoModel);
                        if (LEDBusiness.Add(model))
                        {
                            ExLog.ExceptionLog("添加控制卡" + CardModel.CardAddress.ToString() + "下的LED信息成功");
                        }
                        else
                        {
                            ExLog.ExceptionLog("添加控制卡" + CardModel.CardAddress.ToString() + "下的LED信息失败");
                        }
                    }
                    else
                    {
                        ExLog.ExceptionLog("添加控制卡" + dr["LEDIP"].ToString() + "失败");
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("添加控制卡" + ex.ToString());
            }
        }

        /// <summary>
        /// 获取LED屏信息
        /// </summary>
        /// <param name="CardAddress"></param>
        /// <param name="devConnDevInfoModel"></param>
        /// <returns></returns>
        private PMS.Model.hardwareSetting.LEDInfo GetModelInput(int CardAddress, PMS.Model.hardwareSetting.DevConnDevInfo devConnDevInfoModel)
        {
            // Builds a single screen entry with fixed size and origin values, an empty area and
            // direction -1.
            return new PMS.Model.hardwareSetting.LEDInfo
            {
                name = devConnDevInfoModel.devAdr.ToString(),
                cardAdr = CardAddress,
                screeHeight = 16,
                screeWidth = 32,
                x_index = 0,
                y_index = 0,
                area = string.Empty,
                direction = -1
            };
        }

        /// <summary>
        /// 获取控制卡信息
        /// </summary>
        /// <param name="LEDIP"></param>
        /// <param name="devConnDevInfoModel"></param>
        /// <returns></returns>
        private PMS.Model.hardwareSetting.ControlCard GetModelInput(string LEDIP, string LEDColor, int SoundVolume, PMS.Model.hardwareSetting.DevConnDevInfo devConnDevInfoModel)
        {
            // addStr2 holds devAdr. addStr1 follows devTag: "2" gives "0", "1" gives "2", and any
            // other tag leaves it unset.
            PMS.Model.hardwareSetting.ControlCard cardModel = new PMS.Model.hardwareSetting.ControlCard
            {
                addStr2 = devConnDevInfoModel.devAdr.ToString(),
                CardType = 7,
                CommunicationMode = 1,
                NetPort = 5005,
                SerialBaud = "",
                ScreemHeight = 32,
                ScreemWidth = 16,
                IpAddress = LEDIP,
                LEDColor = LEDColor,
                SoundVolume = SoundVolume
            };
            if (devConnDevInfoModel.devTag == "2")
            {
                cardModel.addStr1 = "0";
            }
            if (devConnDevInfoModel.devTag == "1")
            {
                cardModel.addStr1 = "2";
            }
            return cardModel;
        }

        /// <summary>
        /// 需要按照表的类型分别做处理
        /// </summary>
        /// <param name="ds">表对象</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataSet ds)
        {
            // Always reports failure; device rows are handled only by the DataTable overload in
            // this class.
            return false;
        }
    }
}
