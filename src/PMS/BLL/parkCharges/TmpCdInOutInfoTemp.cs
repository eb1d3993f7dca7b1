/*
 * Manages temporary-car entry and exit records, routed by serial number: the private Table helper
 * sends numbers starting with "YZ" to MonCdInOutInfoTemp and all others to TmpCdInOutInfoTemp. The
 * two tables name the plate column differently (cdId versus cd_id), so reads alias the column and
 * plate updates pick the right name. Methods add records, update them, look them up by plate or
 * serial, and switch records between present (dealTag 0) and left (dealTag 1). Inner-area records
 * live in TmpCdInOutInAreaInfoTemp. Exceptions reach the caller.
 */
using PMS.Common.DBUtility;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 临时车进出记录（流水号以 YZ 开头的为月租车记录，在月租表中）
    /// </summary>
    public class TmpCdInOutInfoTemp
    {
        /// <summary>
        /// Add, Update and UpdateInArea share this column set. Each name takes its value from the
        /// model property of the same name.
        /// </summary>
        private const string Columns = "cd_id,serialNum,inTm,inPic,inUserCode,inDevAdr,inCarNo,outTm,payTm,deadline,outDevAdr,dealTag,payTag,remarks,parkId";

        /// <summary>
        /// 添加临时车入场记录
        /// </summary>
        public int Add(Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            return DbHelperMySQL.Save("TmpCdInOutInfoTemp", Columns, model);
        }

        /// <summary>
        /// 按流水号更新临时车记录
        /// </summary>
        public bool Update(Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            // Returns true when at least one row has the model's serialNum.
            return DbHelperMySQL.Update("TmpCdInOutInfoTemp", Columns, "serialNum=@serialNum", model) > 0;
        }

        /// <summary>
        /// 按流水号更新记录：type 0 临时表，2 月租表
        /// </summary>
        public bool Update(Model.parkCharges.TmpCdInOutInfoTemp model, int type)
        {
            // type 2 writes to the monthly table, and any other value writes to the temporary
            // table. Only the exit and payment columns are written, so entry fields stay as they
            // were.
            return DbHelperMySQL.Update(type == 2 ? "MonCdInOutInfoTemp" : "TmpCdInOutInfoTemp", "outTm,payTm,deadline,outDevAdr,dealTag,payTag,remarks,leaveTm,shouldPay,ptickets,payPcAdr,cashierCode", "serialNum=@serialNum", model) > 0;
        }

        /// <summary>
        /// 车牌最新一条记录（dealTag 0 为在场），parkId为空或记录未带停车场时不限停车场
        /// </summary>
        public Model.parkCharges.TmpCdInOutInfoTemp GetModelDescId(string plate, int dealTag, string parkId)
        {
            // dealTag selects the state, for example 0 for cars still inside. An empty or null
            // parkId matches every park, as do records with no park.
            return DbHelperMySQL.GetModel<Model.parkCharges.TmpCdInOutInfoTemp>("SELECT * FROM TmpCdInOutInfoTemp WHERE cd_id=@plate AND dealTag=@dealTag AND (@parkId='' OR IFNULL(parkId,'') IN ('', @parkId)) ORDER BY inTm DESC, id DESC LIMIT 1", new { plate, dealTag, parkId });
        }

        /// <summary>
        /// 车牌在内嵌区域的在场记录
        /// </summary>
        public Model.parkCharges.TmpCdInOutInfoTemp GetModel_InArea(string plate)
        {
            // Reads the inner-area table into the same model type, because GetModel matches
            // columns to properties by name. Returns null when the plate has no present record
            // there.
            return DbHelperMySQL.GetModel<Model.parkCharges.TmpCdInOutInfoTemp>("SELECT * FROM TmpCdInOutInAreaInfoTemp WHERE cd_id=@plate AND dealTag=0 ORDER BY inTm DESC, id DESC LIMIT 1", new { plate });
        }

        /// <summary>
        /// 按流水号更新内嵌区域记录
        /// </summary>
        public bool UpdateInArea(Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            // Writes the full Columns list, including parkId, to the inner-area table.
            return DbHelperMySQL.Update("TmpCdInOutInAreaInfoTemp", Columns, "serialNum=@serialNum", model) > 0;
        }

        /// <summary>
        /// 流水号所在的表：YZ 开头为月租表，否则为临时表
        /// </summary>
        private static string Table(string serialNum)
        {
            // Only an upper-case "YZ" prefix selects the monthly table. For example, "YZ123" goes
            // to MonCdInOutInfoTemp and "T123" goes to TmpCdInOutInfoTemp. A null serialNum throws
            // here.
            return serialNum.StartsWith("YZ") ? "MonCdInOutInfoTemp" : "TmpCdInOutInfoTemp";
        }

        /// <summary>
        /// 按流水号获取未完成的记录（YZ 开头在月租表），无则返回null
        /// </summary>
        public Model.parkCharges.TmpCdInOutInfoTemp GetModelBySerialNum(string serialNum)
        {
            // The monthly table names its plate column cdId, so the query aliases it as cd_id to
            // fill the model's cd_id property.
            string plate = serialNum.StartsWith("YZ") ? "cdId AS cd_id" : "cd_id";
            // Only rows with dealTag=0 are returned, so a car that has already left yields null.
            return DbHelperMySQL.GetModel<Model.parkCharges.TmpCdInOutInfoTemp>("SELECT *, " + plate + " FROM " + Table(serialNum) + " WHERE serialNum=@serialNum AND dealTag=0", new { serialNum });
        }

        /// <summary>
        /// 删除交易记录
        /// </summary>
        public bool AllCdInfo_DeleteBySerialNum(string serialNum, int tag)
        {
            // Returns true when at least one row was deleted from the table chosen by the serial
            // prefix.
            return DbHelperMySQL.ExecuteSql("DELETE FROM " + Table(serialNum) + " WHERE serialNum=@serialNum", new { serialNum }) > 0;
        }

        /// <summary>
        /// 修改交易记录的车牌（及车牌图片）
        /// </summary>
        public bool AllCdInfo_UpdateBySerialNum(string serialNum, string plate, string platePic, int tag)
        {
            string plateColumn = serialNum.StartsWith("YZ") ? "cdId" : "cd_id";
            // Both the plate column and inCarNo receive the new plate. An empty or null platePic
            // keeps the stored inPic, because null is sent as an empty string.
            return DbHelperMySQL.ExecuteSql("UPDATE " + Table(serialNum) + " SET " + plateColumn + "=@plate, inCarNo=@plate, inPic=IF(@platePic='', inPic, @platePic) WHERE serialNum=@serialNum", new { serialNum, plate, platePic }) > 0;
        }

        /// <summary>
        /// 交易记录离场
        /// </summary>
        public bool AllCdInfo_ExitBySerialNum(string serialNum, int tag)
        {
            // Marks the record as left. An existing outTm is kept, and only a missing one is set
            // to the database's current time.
            return DbHelperMySQL.ExecuteSql("UPDATE " + Table(serialNum) + " SET dealTag=1, outTm=IFNULL(outTm, NOW()) WHERE serialNum=@serialNum", new { serialNum }) > 0;
        }

        /// <summary>
        /// 交易记录恢复为在场
        /// </summary>
        public bool AllCdInfo_EntryBySerialNum(string serialNum, int tag)
        {
            // Reverses an exit: dealTag returns to 0, outTm is cleared to NULL and outDevAdr is
            // emptied.
            return DbHelperMySQL.ExecuteSql("UPDATE " + Table(serialNum) + " SET dealTag=0, outTm=NULL, outDevAdr='' WHERE serialNum=@serialNum", new { serialNum }) > 0;
        }
    }
}
