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

-- 月租（群组）主副车牌
CREATE TABLE IF NOT EXISTS MonCdOtherPlate (
  id INT AUTO_INCREMENT PRIMARY KEY,
  cdId VARCHAR(50) NOT NULL, othercdId VARCHAR(50) NOT NULL, ParkID VARCHAR(50),
  UNIQUE KEY (cdId, othercdId)
);
