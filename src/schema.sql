-- 本地停车场数据库（MariaDB），只含下载处理器读写的表和列
-- 云端同一条数据再次下载时按唯一键更新

-- 一级费率
CREATE TABLE IF NOT EXISTS RateInfoList1 (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), promotion FLOAT, freeTm INT, fstDayMon FLOAT, thenDayMon FLOAT, maxMon FLOAT,
  isMaxMon INT, isForBuss INT, isMutiTm INT, RateOneID VARCHAR(50) NOT NULL, Status INT,
  calWithFirstPeriod INT, freeTimeCalType INT, timePoint VARCHAR(200), ParkID VARCHAR(50),
  UNIQUE KEY (RateOneID)
);

-- 二级费率（时段），rate1_id 为所属一级费率
CREATE TABLE IF NOT EXISTS RateInfoList2 (
  id INT AUTO_INCREMENT PRIMARY KEY,
  rate1_id INT, RateOneID VARCHAR(50) NOT NULL, bgnTm VARCHAR(20) NOT NULL, overTm VARCHAR(20),
  baseMon FLOAT, baseTm INT, addMon FLOAT, addTm INT, isMaxMon INT, maxMon FLOAT, Status INT,
  addTwoTm INT, addTwoMon FLOAT, freeTime INT,
  UNIQUE KEY (RateOneID, bgnTm)
);

-- 双休日设置，每个停车场一条
CREATE TABLE IF NOT EXISTS RestDayInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  Monday INT, Tuesday INT, Wednesday INT, Thursday INT, Friday INT, Saturday INT, Sunday INT,
  RestID VARCHAR(50), ParkID VARCHAR(50),
  UNIQUE KEY (ParkID)
);

-- 自助设备找零实况
CREATE TABLE IF NOT EXISTS paystation_now_changecash (
  id INT AUTO_INCREMENT PRIMARY KEY,
  PayStationID VARCHAR(50) NOT NULL,
  CashOut_1 INT, CashOut_5 INT, CashOut_10 INT, CashOut_20 INT, CashOut_50 INT, CoinOut_5 INT, CoinOut_1 INT,
  UNIQUE KEY (PayStationID)
);

-- 自助设备收币实况
CREATE TABLE IF NOT EXISTS paystation_now_receivecash (
  id INT AUTO_INCREMENT PRIMARY KEY,
  PayStationID VARCHAR(50) NOT NULL,
  CoinIn_1 INT, CoinIn_5 INT, CashIn_1 INT, CashIn_5 INT, CashIn_10 INT, CashIn_20 INT, CashIn_50 INT, CashIn_100 INT,
  UNIQUE KEY (PayStationID)
);

-- 月租（群组）包与区域关联
CREATE TABLE IF NOT EXISTS MonCdToDevInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cdId VARCHAR(50) NOT NULL, areaId VARCHAR(50) NOT NULL, isCharge INT,
  UNIQUE KEY (cdId, areaId)
);

-- 月租（群组）主副车牌；月租订单的副车牌 cdId 为订单号
CREATE TABLE IF NOT EXISTS MonCdOtherPlate (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cdId VARCHAR(50) NOT NULL, othercdId VARCHAR(50) NOT NULL, Status INT, ParkID VARCHAR(50),
  UNIQUE KEY (cdId, othercdId)
);

-- 一级特殊费率
CREATE TABLE IF NOT EXISTS SpecialRateInfoOne (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), freeTm INT, fstDayMon FLOAT, thenDayMon FLOAT, isForBuss INT, promotion FLOAT,
  RateOneID VARCHAR(50) NOT NULL, Status INT, ParkID VARCHAR(50),
  UNIQUE KEY (RateOneID)
);

-- 二级特殊费率（阶梯），father_id 为所属一级特殊费率
CREATE TABLE IF NOT EXISTS SpecialRateOneConnInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  father_id INT, perMon FLOAT, perOrder INT NOT NULL, perTm INT, RateOneId VARCHAR(50) NOT NULL,
  UNIQUE KEY (RateOneId, perOrder)
);

-- 节假日
CREATE TABLE IF NOT EXISTS FeteDayInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), theDay VARCHAR(20) NOT NULL, Discount DECIMAL(10,2), Status INT, ParkID VARCHAR(50) NOT NULL,
  UNIQUE KEY (theDay, ParkID)
);

-- 月租客户（月卡），每个订单一条
CREATE TABLE IF NOT EXISTS MonCdBscInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cdId VARCHAR(50) NOT NULL, orderId VARCHAR(50) NOT NULL, st_tm DATETIME, ov_tm DATETIME,
  outStatus VARCHAR(20), inStatus VARCHAR(20), Spaces INT, Status INT, MonKdID VARCHAR(50), kd_id INT,
  LeftMon DECIMAL(10,2), allAddMon FLOAT, ParkID VARCHAR(50),
  UNIQUE KEY (cdId, orderId)
);

-- 区域
CREATE TABLE IF NOT EXISTS AreaKd1 (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), nml_rateId VARCHAR(50), feteDay_rateId VARCHAR(50), restDay_rateId VARCHAR(50),
  MaxTempCarNum INT, StartTm DATETIME, EndTm DATETIME, ParkingAreaID VARCHAR(50) NOT NULL, WarnTime INT,
  IsFulll INT, Status INT, IsShowLEDSpaces INT, TimeOutPayType INT, FreeCarRule VARCHAR(200),
  UsableSpace INT, maxCarNumLED INT, minCarNumLED INT, ParkID VARCHAR(50),
  UNIQUE KEY (ParkingAreaID)
);

-- 区域分区（子区域），每个区域一个
CREATE TABLE IF NOT EXISTS AreaKd2 (
  id INT AUTO_INCREMENT PRIMARY KEY,
  areaKd1_id INT NOT NULL, name VARCHAR(100), curCarNum INT, maxCarNum INT, freeTm INT, leaveTm INT,
  isIn INT, is_valid INT,
  UNIQUE KEY (areaKd1_id)
);

-- 区域车位
CREATE TABLE IF NOT EXISTS ParkingSpace (
  id INT AUTO_INCREMENT PRIMARY KEY,
  areaId INT NOT NULL, extend VARCHAR(200), extend1 VARCHAR(200), totalNum INT, oilNum INT, oilUseNum INT,
  totalUseNum INT, status INT,
  UNIQUE KEY (areaId)
);

-- 停车场；首行为本地服务自身的停车场
CREATE TABLE IF NOT EXISTS Park (
  id INT AUTO_INCREMENT PRIMARY KEY,
  PMSID VARCHAR(50) NOT NULL, name VARCHAR(100), addr VARCHAR(100), phone VARCHAR(200),
  ScanPayUrl VARCHAR(200), UploadUrl VARCHAR(200), UnSenseServer VARCHAR(100), WxChangeUrl VARCHAR(100),
  VIPServer VARCHAR(100), OnlinePayUrl VARCHAR(200), ClientAPIUrl VARCHAR(200), PhotoUrl VARCHAR(200),
  ETCUrl VARCHAR(200), ETC_ParkCode VARCHAR(50), ETC_CertPwd VARCHAR(100), CompanyID VARCHAR(50),
  UNIQUE KEY (PMSID)
);
INSERT IGNORE INTO Park (id, PMSID, name, UploadUrl) VALUES (1, 'P01', '本地停车场', 'http://127.0.0.1:9000/upload');

-- 停车场所属公司
CREATE TABLE IF NOT EXISTS park_company (
  id INT AUTO_INCREMENT PRIMARY KEY,
  PMSID VARCHAR(50) NOT NULL, CompanyID VARCHAR(50),
  UNIQUE KEY (PMSID)
);

-- 对象存储（cos）与本地服务（other）参数，JSON
CREATE TABLE IF NOT EXISTS park_other (
  id INT AUTO_INCREMENT PRIMARY KEY,
  ParkID VARCHAR(50) NOT NULL, cos TEXT, other TEXT,
  UNIQUE KEY (ParkID)
);

-- 微信、支付宝支付参数，JSON
CREATE TABLE IF NOT EXISTS park_payconfig (
  id INT AUTO_INCREMENT PRIMARY KEY,
  ParkID VARCHAR(50) NOT NULL, wechat TEXT, alipay TEXT,
  UNIQUE KEY (ParkID)
);

-- LED 服务端口，每个停车场一条
CREATE TABLE IF NOT EXISTS LedDevInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  ledAdr VARCHAR(50), sendPort VARCHAR(20), listenPort VARCHAR(20), ledIP VARCHAR(50), otherPort VARCHAR(20),
  ParkID VARCHAR(50) NOT NULL,
  UNIQUE KEY (ParkID)
);

-- PC端（5001 为服务器）
CREATE TABLE IF NOT EXISTS PcInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  pcAdr VARCHAR(50) NOT NULL, pcName VARCHAR(100), leaveTm INT, LEDCom VARCHAR(100), devCom VARCHAR(100),
  scanCom VARCHAR(100), readCdDev VARCHAR(100), CreateRFIDCom VARCHAR(100), readCdCom VARCHAR(100),
  createCdCom VARCHAR(100), videoModel INT, hasTckIn INT, tckInOffline INT, ReadRFIDCom VARCHAR(100),
  ReadCitizenCom VARCHAR(100), ReadICCom VARCHAR(100), ParkID VARCHAR(50),
  UNIQUE KEY (pcAdr)
);

-- 车牌颜色（color）与特殊车辆（SpecialCar）费率关联
CREATE TABLE IF NOT EXISTS RatePlateColor (
  id INT AUTO_INCREMENT PRIMARY KEY,
  kind VARCHAR(20) NOT NULL, plateColor VARCHAR(50) NOT NULL, CommRateID VARCHAR(50), HolidayRateID VARCHAR(50),
  WeekEndRateID VARCHAR(50), Status INT, ParkingAreaID VARCHAR(50) NOT NULL, ParkID VARCHAR(50) NOT NULL,
  packageId VARCHAR(50) NOT NULL,
  UNIQUE KEY (kind, plateColor, ParkingAreaID, ParkID, packageId)
);

-- 二代费率绑定关系（下载行全部列存于 RowJson）
CREATE TABLE IF NOT EXISTS T_PAK_Rate_ToSecRate (
  id INT AUTO_INCREMENT PRIMARY KEY,
  RateOneID_SecID VARCHAR(100) NOT NULL, RowJson TEXT,
  UNIQUE KEY (RateOneID_SecID)
);

-- 出口车道当前显示的车辆（车道程序写入）
CREATE TABLE IF NOT EXISTS PressInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  devAdr VARCHAR(50) NOT NULL, carNum VARCHAR(50),
  UNIQUE KEY (devAdr)
);

-- 进出口设备
CREATE TABLE IF NOT EXISTS DevConnDevInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  devAdr VARCHAR(50) NOT NULL, devStatus INT, areaName VARCHAR(100), devWay VARCHAR(20), tckDevAdr VARCHAR(50),
  cdDevAdr VARCHAR(50), devName VARCHAR(100), areaKd1_id INT, AreaId INT, AlarmIP VARCHAR(50), devTag VARCHAR(20),
  ParkingAreaID VARCHAR(50), Status INT, ServerPC VARCHAR(50), ClientPC VARCHAR(50), DevIP VARCHAR(50),
  BackUpCameraIP VARCHAR(50), ETCIP VARCHAR(50), HealthCode_Id VARCHAR(50), cameraType VARCHAR(50),
  cameraUserName VARCHAR(50), cameraPassword VARCHAR(50), ParkID VARCHAR(50), CameraSerialno VARCHAR(100),
  UNIQUE KEY (devAdr)
);

-- PC端与设备的绑定
CREATE TABLE IF NOT EXISTS DevSetting (
  id INT AUTO_INCREMENT PRIMARY KEY,
  devAdr VARCHAR(50) NOT NULL, pcAdr VARCHAR(50) NOT NULL, status INT,
  UNIQUE KEY (devAdr, pcAdr)
);

-- 车道限制卡位
CREATE TABLE IF NOT EXISTS DevLimitInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  DevAdr VARCHAR(50) NOT NULL, TempCard INT, MonthCard INT, AddMonCard INT, ETCCard INT, NumCard INT, BusinessCard INT,
  UNIQUE KEY (DevAdr)
);

-- LED 控制卡（addStr2 为设备编号）
CREATE TABLE IF NOT EXISTS ControlCard (
  CardAddress INT AUTO_INCREMENT PRIMARY KEY,
  addStr1 VARCHAR(50), addStr2 VARCHAR(50), CardType INT, CommunicationMode INT, NetPort INT, SerialBaud VARCHAR(20),
  ScreemHeight INT, ScreemWidth INT, IpAddress VARCHAR(50), LEDColor VARCHAR(20), SoundVolume INT
);

-- 控制卡下的 LED 屏（name 为设备编号）
CREATE TABLE IF NOT EXISTS LEDInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(50), cardAdr INT, screeHeight INT, screeWidth INT, x_index INT, y_index INT, area VARCHAR(50), direction INT
);

-- 自助缴费设备
CREATE TABLE IF NOT EXISTS PayStation (
  id INT AUTO_INCREMENT PRIMARY KEY,
  PayStationID VARCHAR(50) NOT NULL, Name VARCHAR(100), SerialNumber VARCHAR(100), Type VARCHAR(20),
  ParkingAreaID VARCHAR(50), HeartbeatInterval INT, LeaveTm INT, DelState INT, IsCenter INT, DevIP VARCHAR(50),
  ParkInfoID VARCHAR(50),
  UNIQUE KEY (PayStationID)
);

-- 权限
CREATE TABLE IF NOT EXISTS ParkPmt (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(50) NOT NULL,
  UNIQUE KEY (name)
);

-- 职位
CREATE TABLE IF NOT EXISTS EmpRole (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(50), pmt_id INT
);

-- 岗亭收费员账户
CREATE TABLE IF NOT EXISTS Employments (
  id INT AUTO_INCREMENT PRIMARY KEY,
  uCode VARCHAR(50) NOT NULL, uRole_id INT, uName VARCHAR(50), uPwd VARCHAR(100), uPhoto VARCHAR(200),
  isAdmin INT, uAreaType INT, collector_status INT, RoleID VARCHAR(50), ParkID VARCHAR(50),
  UNIQUE KEY (uCode)
);

-- 功能按钮、菜单、角色组（下载行全部列存于 RowJson）
CREATE TABLE IF NOT EXISTS WebFunctionPower (
  id INT AUTO_INCREMENT PRIMARY KEY,
  FuncID VARCHAR(50) NOT NULL, RowJson TEXT,
  UNIQUE KEY (FuncID)
);
CREATE TABLE IF NOT EXISTS WebPower (
  id INT AUTO_INCREMENT PRIMARY KEY,
  WebID VARCHAR(50) NOT NULL, RowJson TEXT,
  UNIQUE KEY (WebID)
);
CREATE TABLE IF NOT EXISTS WebPower_Role (
  id INT AUTO_INCREMENT PRIMARY KEY,
  RoleID VARCHAR(50) NOT NULL, RowJson TEXT,
  UNIQUE KEY (RoleID)
);

-- 月租类型（月租包）
CREATE TABLE IF NOT EXISTS MonCdKdInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), psbkSta INT, shouldPay FLOAT, months INT, IntervalTm INT, feteDaySta INT, restDaySta INT,
  MonKdID VARCHAR(50) NOT NULL, Status INT, PaytmType INT, RateId VARCHAR(50), ClearTag INT, st_tm DATETIME,
  ov_tm DATETIME, Spaces INT, AlarmMon DECIMAL(10,2), LeftMon DECIMAL(10,2), AllAddMon DECIMAL(10,2),
  ParkID VARCHAR(50), LEDShow VARCHAR(200), LEDVoice VARCHAR(200),
  UNIQUE KEY (MonKdID)
);

-- 月租/群组类型（RuleId 为空）与区域收费规则（RuleId）的限制时段
CREATE TABLE IF NOT EXISTS MonCdLimitTmInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  kd_id INT, MonKdID VARCHAR(50) NOT NULL, RuleId VARCHAR(50) NOT NULL, Monday VARCHAR(100), Tuesday VARCHAR(100),
  Wednesday VARCHAR(100), Thursday VARCHAR(100), Friday VARCHAR(100), Saturday VARCHAR(100), Sunday VARCHAR(100),
  LimDay VARCHAR(100), IsFreeHolidays VARCHAR(10), ParkID VARCHAR(50),
  UNIQUE KEY (MonKdID, RuleId)
);

-- 月租类型关联的区域
CREATE TABLE IF NOT EXISTS MonKdToArea (
  id INT AUTO_INCREMENT PRIMARY KEY,
  packageId VARCHAR(50) NOT NULL, areaId VARCHAR(50) NOT NULL,
  UNIQUE KEY (packageId, areaId)
);

-- 区域收费规则（下载行全部列存于 RowJson）
CREATE TABLE IF NOT EXISTS AreaRule (
  id INT AUTO_INCREMENT PRIMARY KEY,
  RuleId VARCHAR(50) NOT NULL, RuleName VARCHAR(100), RowJson TEXT,
  UNIQUE KEY (RuleId)
);

-- 月租类型与区域收费规则的绑定
CREATE TABLE IF NOT EXISTS MonToAreaRule (
  id INT AUTO_INCREMENT PRIMARY KEY,
  packageId VARCHAR(50) NOT NULL, RuleId VARCHAR(50) NOT NULL,
  UNIQUE KEY (packageId, RuleId)
);

-- 群组类型
CREATE TABLE IF NOT EXISTS TmpCdKdInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100), deposit INT, cloud_rateId VARCHAR(50), rateId INT, MonKdID VARCHAR(50) NOT NULL,
  settle_tag INT, Status INT, ParkID VARCHAR(50),
  UNIQUE KEY (MonKdID)
);

-- 群组客户
CREATE TABLE IF NOT EXISTS TmpCdBscInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  kd_id INT, cdId VARCHAR(50) NOT NULL, cdCode VARCHAR(50), st_tm VARCHAR(30), ov_tm VARCHAR(30),
  MonKdID VARCHAR(50), Status INT, cdTag INT, IsOpen INT, ParkID VARCHAR(50),
  UNIQUE KEY (cdId)
);

-- 临时车进出记录（dealTag 0 为在场），车道程序写入
CREATE TABLE IF NOT EXISTS TmpCdInOutInfoTemp (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cd_id VARCHAR(50), serialNum VARCHAR(100) NOT NULL, inTm DATETIME, inPic VARCHAR(200), inUserCode VARCHAR(50),
  inDevAdr VARCHAR(50), inCarNo VARCHAR(50), outTm DATETIME, payTm DATETIME, deadline DATETIME,
  outDevAdr VARCHAR(50), dealTag INT DEFAULT 0, payTag INT DEFAULT 0, remarks VARCHAR(100), parkId VARCHAR(50),
  rateId INT,
  leaveTm INT, shouldPay DECIMAL(10,2), ptickets DECIMAL(10,2), payPcAdr VARCHAR(50), cashierCode VARCHAR(50),
  UNIQUE KEY (serialNum)
);

-- 临时车内嵌区域进出记录
CREATE TABLE IF NOT EXISTS TmpCdInOutInAreaInfoTemp LIKE TmpCdInOutInfoTemp;

-- 月租车进出记录（dealTag 0 为在场；payTag 0 且有 deadline 为待缴费，按临停计费至 deadline）
CREATE TABLE IF NOT EXISTS MonCdInOutInfoTemp (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cdId VARCHAR(50), serialNum VARCHAR(100) NOT NULL, inTm DATETIME, inPic VARCHAR(200), inUserCode VARCHAR(50),
  inDevAdr VARCHAR(50), inCarNo VARCHAR(50), outTm DATETIME, payTm DATETIME, deadline DATETIME,
  outDevAdr VARCHAR(50), dealTag INT DEFAULT 0, payTag INT DEFAULT 0, remarks VARCHAR(100), ParkID VARCHAR(50),
  leaveTm INT, shouldPay DECIMAL(10,2), ptickets DECIMAL(10,2), payPcAdr VARCHAR(50), cashierCode VARCHAR(50),
  UNIQUE KEY (serialNum)
);

-- 月租车内嵌区域进出记录
CREATE TABLE IF NOT EXISTS MonCdInOutInAreaInfoTemp (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cdId VARCHAR(50), serialNum VARCHAR(100) NOT NULL, inTm DATETIME, inDevAdr VARCHAR(50), inUserCode VARCHAR(50),
  inPic VARCHAR(200), inCarNo VARCHAR(50),
  UNIQUE KEY (serialNum)
);

-- 黑名单（1）、白名单（2）、残疾车（3），下载行全部列存于 RowJson
CREATE TABLE IF NOT EXISTS CarkitBlackList (
  id INT AUTO_INCREMENT PRIMARY KEY,
  CarkitNo VARCHAR(50) NOT NULL, SpecialClass VARCHAR(10) NOT NULL, Status INT, RowJson TEXT,
  UNIQUE KEY (CarkitNo, SpecialClass)
);

-- 旧版黑名单
CREATE TABLE IF NOT EXISTS AllCdInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  plate VARCHAR(50) NOT NULL, blackType VARCHAR(10), areaId VARCHAR(50) NOT NULL,
  UNIQUE KEY (plate, areaId)
);

-- ETC 授权
CREATE TABLE IF NOT EXISTS ETCList (
  id INT AUTO_INCREMENT PRIMARY KEY,
  CarNo VARCHAR(50) NOT NULL, Status VARCHAR(10), CTm VARCHAR(30), ParkID VARCHAR(50),
  UNIQUE KEY (CarNo)
);

-- 内部车辆（下载行全部列存于 RowJson）
CREATE TABLE IF NOT EXISTS road_within_special_vehicle (
  id INT AUTO_INCREMENT PRIMARY KEY,
  plate_number VARCHAR(50) NOT NULL, RowJson TEXT,
  UNIQUE KEY (plate_number)
);

-- 预约车辆（下载行全部列存于 RowJson）
CREATE TABLE IF NOT EXISTS T_Trade_CouponInfo_Plate (
  id INT AUTO_INCREMENT PRIMARY KEY,
  car_no VARCHAR(50) NOT NULL, RowJson TEXT,
  UNIQUE KEY (car_no)
);

-- 优惠券绑定（trans_serialNum 为交易流水号，status 0 绑定、1 解绑）
CREATE TABLE IF NOT EXISTS T_Trade_CouponInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  serialNum VARCHAR(100) NOT NULL, trans_serialNum VARCHAR(100), parkId VARCHAR(50), car_no VARCHAR(50),
  coupon_amount DECIMAL(10,2), coupon_discount DECIMAL(10,2), coupon_time INT, status INT, use_time VARCHAR(30),
  addmonId VARCHAR(50), actual_coupon_amount DECIMAL(10,2), actual_coupon_discount DECIMAL(10,2),
  actual_coupon_time INT, coupon_rateId VARCHAR(50), DiscountType INT, DisTimeType INT, CanUseTmForFree INT,
  MerchantName VARCHAR(100), DiscountTypeName VARCHAR(100), EmploymentsName VARCHAR(100), RelieveTm VARCHAR(30),
  UNIQUE KEY (serialNum)
);

-- 优惠券与优惠基本信息的关联
CREATE TABLE IF NOT EXISTS T_Trade_CouponInfo_BscInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  serialNum VARCHAR(100) NOT NULL, T_PAK_DiscountInfoID VARCHAR(50) NOT NULL,
  UNIQUE KEY (serialNum, T_PAK_DiscountInfoID)
);

-- 优惠基本信息
CREATE TABLE IF NOT EXISTS T_PAK_DiscountInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  SerialNum VARCHAR(100), ValidityStartTm DATETIME, ValidityEndTm DATETIME, merchant_id VARCHAR(50),
  T_PAK_DiscountInfoID VARCHAR(50) NOT NULL, Remark VARCHAR(200), TypeID VARCHAR(50), UserID VARCHAR(50),
  Name VARCHAR(100), DealTag INT, Code VARCHAR(50), AddMsg1 VARCHAR(200), AddMsg2 VARCHAR(200), AddMsg3 VARCHAR(200),
  MTime DATETIME, ParkId VARCHAR(50),
  UNIQUE KEY (T_PAK_DiscountInfoID)
);

-- 优惠类型的时间段
CREATE TABLE IF NOT EXISTS T_PAK_DiscountType_TimePoint (
  id INT AUTO_INCREMENT PRIMARY KEY,
  T_PAK_DiscountTypeID VARCHAR(50) NOT NULL, S_TimePoint VARCHAR(20) NOT NULL, E_TimePoint VARCHAR(20), ParkId VARCHAR(50),
  UNIQUE KEY (T_PAK_DiscountTypeID, S_TimePoint)
);

-- 长期优惠券绑定（Status 0 绑定、1 解绑）
CREATE TABLE IF NOT EXISTS T_Trade_CouponInfo_LTFreeInfo (
  id INT AUTO_INCREMENT PRIMARY KEY,
  LTFreeID VARCHAR(50) NOT NULL, ParkId VARCHAR(50), Car_no VARCHAR(50), Merchant VARCHAR(50), Status INT,
  StartTm VARCHAR(30), EndTm VARCHAR(30), DiscountTypeID VARCHAR(50), EmploymentsId VARCHAR(50), CTm VARCHAR(30),
  MerchantName VARCHAR(100), DiscountTypeName VARCHAR(100), EmploymentsName VARCHAR(100), RelieveTm VARCHAR(30),
  UNIQUE KEY (LTFreeID)
);

-- 临时车缴费记录（出口要求缴费时由车道程序写入；AddMsg3 为缴费时间，为空即未缴）
CREATE TABLE IF NOT EXISTS AddMonToTmpDealTemp (
  id INT AUTO_INCREMENT PRIMARY KEY,
  serialNum VARCHAR(100), addMon DECIMAL(10,2), addMonReal DECIMAL(10,2), ptickets DECIMAL(10,2), addMonTm INT,
  AddMsg1 VARCHAR(50), AddMsg3 VARCHAR(30), Remark VARCHAR(50), addMonUserCode VARCHAR(50),
  AddMonChange DECIMAL(10,2), ParkId VARCHAR(50)
);
