/*
 * Plain data types for site hardware: PCs with their port name strings, entry and exit lane
 * devices with camera and area fields, device-to-PC bindings, per-lane card limits, LED control
 * cards and their screens, and self-service pay devices. Records refer to one another through
 * string addresses such as devAdr and pcAdr, and none of them holds logic.
 */
namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// PC端（服务器、收银端、管理端）
    /// </summary>
    public class PcInfo
    {
        public string pcAdr { get; set; }
        public string pcName { get; set; }
        public int leaveTm { get; set; }
        public string LEDCom { get; set; }
        public string devCom { get; set; }
        public string scanCom { get; set; }
        public string readCdDev { get; set; }
        public string CreateRFIDCom { get; set; }
        public string readCdCom { get; set; }
        public string createCdCom { get; set; }
        /// <summary>
        /// videoModel, hasTckIn and tckInOffline are ints, so the type accepts any integer rather
        /// than only on and off values.
        /// </summary>
        public int videoModel { get; set; }
        public int hasTckIn { get; set; }
        public int tckInOffline { get; set; }
        public string ReadRFIDCom { get; set; }
        public string ReadCitizenCom { get; set; }
        public string ReadICCom { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 进出口设备
    /// </summary>
    public class DevConnDevInfo
    {
        public string devAdr { get; set; }
        public int devStatus { get; set; }
        public string areaName { get; set; }
        public string devWay { get; set; }
        public string tckDevAdr { get; set; }
        public string cdDevAdr { get; set; }
        public string devName { get; set; }
        /// <summary>
        /// Carries three area references of different types: the ints areaKd1_id and AreaId, and
        /// the string ParkingAreaID. AreaKd1 itself is keyed only by the string ParkingAreaID.
        /// </summary>
        public int areaKd1_id { get; set; }
        public int AreaId { get; set; }
        public string AlarmIP { get; set; }
        public string devTag { get; set; }
        public string ParkingAreaID { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// ServerPC and ClientPC are free strings, and nothing here checks them against any
        /// PcInfo.pcAdr.
        /// </summary>
        public string ServerPC { get; set; }
        public string ClientPC { get; set; }
        public string DevIP { get; set; }
        public string BackUpCameraIP { get; set; }
        public string ETCIP { get; set; }
        public string HealthCode_Id { get; set; }
        public string cameraType { get; set; }
        public string cameraUserName { get; set; }
        public string cameraPassword { get; set; }
        public string ParkID { get; set; }
        public string CameraSerialno { get; set; }
    }

    /// <summary>
    /// PC端与设备的绑定
    /// </summary>
    public class DevSetting
    {
        public int id { get; set; }
        /// <summary>
        /// Each row pairs one devAdr with one pcAdr, so a device bound to several PCs needs several
        /// rows. The type does not prevent duplicate pairs.
        /// </summary>
        public string devAdr { get; set; }
        public string pcAdr { get; set; }
        public int status { get; set; }
    }

    /// <summary>
    /// 车道限制卡位（各类卡是否限制进出）
    /// </summary>
    public class DevLimitInfo
    {
        public string DevAdr { get; set; }
        /// <summary>
        /// One int per card kind for a single DevAdr. The values are not constrained to 0 or 1 by
        /// the type.
        /// </summary>
        public int TempCard { get; set; }
        public int MonthCard { get; set; }
        public int AddMonCard { get; set; }
        public int ETCCard { get; set; }
        public int NumCard { get; set; }
        public int BusinessCard { get; set; }
    }

    /// <summary>
    /// LED 控制卡，CardAddress 由数据库添加时生成
    /// </summary>
    public class ControlCard
    {
        public int CardAddress { get; set; }
        public string addStr1 { get; set; }
        public string addStr2 { get; set; }
        public int CardType { get; set; }
        public int CommunicationMode { get; set; }
        /// <summary>
        /// NetPort is an int, while SerialBaud is text and must be parsed before it can be used as
        /// a number.
        /// </summary>
        public int NetPort { get; set; }
        public string SerialBaud { get; set; }
        /// <summary>
        /// LEDInfo has its own screeHeight, screeWidth, x_index and y_index, so a screen's size is
        /// stored separately from the card's.
        /// </summary>
        public int ScreemHeight { get; set; }
        public int ScreemWidth { get; set; }
        public string IpAddress { get; set; }
        public string LEDColor { get; set; }
        public int SoundVolume { get; set; }
    }

    /// <summary>
    /// 控制卡下的 LED 屏
    /// </summary>
    public class LEDInfo
    {
        public string name { get; set; }
        public int cardAdr { get; set; }
        public int screeHeight { get; set; }
        public int screeWidth { get; set; }
        public int x_index { get; set; }
        public int y_index { get; set; }
        public string area { get; set; }
        public int direction { get; set; }
    }

    /// <summary>
    /// 自助缴费设备
    /// </summary>
    public class PayStation
    {
        public string PayStationID { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string Type { get; set; }
        public string ParkingAreaID { get; set; }
        /// <summary>
        /// HeartbeatInterval and LeaveTm are plain ints, and the type fixes no unit for them.
        /// </summary>
        public int HeartbeatInterval { get; set; }
        public int LeaveTm { get; set; }
        public int DelState { get; set; }
        public int IsCenter { get; set; }
        public string DevIP { get; set; }
        /// <summary>
        /// Uses ParkInfoID where the other hardware types use ParkID.
        /// </summary>
        public string ParkInfoID { get; set; }
    }
}
