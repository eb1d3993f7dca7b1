/*
 * Accesses monthly-pass entry and exit records in MonCdInOutInfoTemp, and inner-area entries in
 * MonCdInOutInAreaInfoTemp. GetModelDesc finds a plate's latest record that is still inside. Add
 * and AddTransfer upsert rows, and Update overwrites the row with the same serialNum. Exceptions
 * are not caught here and reach the caller.
 */
using PMS.Common.DBUtility;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 月租车进出记录
    /// </summary>
    public class MonCdInOutInfoTemp
    {
        /// <summary>
        /// Add and Update both use this column set. The plate column here is named cdId, not cd_id
        /// as in the temporary table.
        /// </summary>
        private const string Columns = "cdId,serialNum,inTm,inPic,inUserCode,inDevAdr,inCarNo,outTm,payTm,deadline,outDevAdr,dealTag,payTag,remarks,ParkID";

        /// <summary>
        /// 车牌最新一条在场记录，parkId为空或记录未带停车场时不限停车场
        /// </summary>
        public Model.parkCharges.MonCdInOutInfoTemp GetModelDesc(string plate, string parkId)
        {
            // dealTag=0 marks the car as still inside. DbHelperMySQL sends a null parkId as an
            // empty string, so a null parkId matches every park, and rows whose ParkID is null or
            // empty always match. The newest inTm wins, and the higher id breaks ties.
            return DbHelperMySQL.GetModel<Model.parkCharges.MonCdInOutInfoTemp>("SELECT * FROM MonCdInOutInfoTemp WHERE cdId=@plate AND dealTag=0 AND (@parkId='' OR IFNULL(ParkID,'') IN ('', @parkId)) ORDER BY inTm DESC, id DESC LIMIT 1", new { plate, parkId });
        }

        /// <summary>
        /// 按流水号更新
        /// </summary>
        public bool Update(Model.parkCharges.MonCdInOutInfoTemp model)
        {
            // Returns true when at least one row has the model's serialNum.
            return DbHelperMySQL.Update("MonCdInOutInfoTemp", Columns, "serialNum=@serialNum", model) > 0;
        }

        /// <summary>
        /// 添加月租车入场记录
        /// </summary>
        public int Add(Model.parkCharges.MonCdInOutInfoTemp model)
        {
            return DbHelperMySQL.Save("MonCdInOutInfoTemp", Columns, model);
        }

        /// <summary>
        /// 添加待缴费月租记录（按临停计费至 deadline），同一流水号替换原记录
        /// </summary>
        public int AddTransfer(Model.parkCharges.MonCdInOutInfoTemp model)
        {
            // Only six columns are written. On a duplicate key, the other columns of the existing
            // row keep their values.
            return DbHelperMySQL.Save("MonCdInOutInfoTemp", "cdId,serialNum,inTm,deadline,payTag,dealTag", model);
        }
    }

    /// <summary>
    /// 月租车内嵌区域进出记录
    /// </summary>
    public class MonCdInOutInAreaInfoTemp
    {
        /// <summary>
        /// 添加内嵌区域入场记录
        /// </summary>
        public int Add(Model.parkCharges.MonCdInOutInAreaInfoTemp model)
        {
            return DbHelperMySQL.Save("MonCdInOutInAreaInfoTemp", "cdId,serialNum,inTm,inDevAdr,inUserCode,inPic,inCarNo", model);
        }
    }
}
