using PMS.Common.DBUtility;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 临时车进出记录（流水号以 YZ 开头的为月租车记录，在月租表中）
    /// </summary>
    public class TmpCdInOutInfoTemp
    {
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
            return DbHelperMySQL.Update("TmpCdInOutInfoTemp", Columns, "serialNum=@serialNum", model) > 0;
        }

        /// <summary>
        /// 车牌最新一条记录（dealTag 0 为在场），parkId为空或记录未带停车场时不限停车场
        /// </summary>
        public Model.parkCharges.TmpCdInOutInfoTemp GetModelDescId(string plate, int dealTag, string parkId)
        {
            return DbHelperMySQL.GetModel<Model.parkCharges.TmpCdInOutInfoTemp>("SELECT * FROM TmpCdInOutInfoTemp WHERE cd_id=@plate AND dealTag=@dealTag AND (@parkId='' OR IFNULL(parkId,'') IN ('', @parkId)) ORDER BY inTm DESC, id DESC LIMIT 1", new { plate, dealTag, parkId });
        }

        /// <summary>
        /// 车牌在内嵌区域的在场记录
        /// </summary>
        public Model.parkCharges.TmpCdInOutInfoTemp GetModel_InArea(string plate)
        {
            return DbHelperMySQL.GetModel<Model.parkCharges.TmpCdInOutInfoTemp>("SELECT * FROM TmpCdInOutInAreaInfoTemp WHERE cd_id=@plate AND dealTag=0 ORDER BY inTm DESC, id DESC LIMIT 1", new { plate });
        }

        /// <summary>
        /// 按流水号更新内嵌区域记录
        /// </summary>
        public bool UpdateInArea(Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            return DbHelperMySQL.Update("TmpCdInOutInAreaInfoTemp", Columns, "serialNum=@serialNum", model) > 0;
        }
    }
}
