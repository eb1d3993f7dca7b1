/*
 * Stores a cloud-downloaded group customer only once its group type exists locally. The type's
 * local id, found by MonKdID, becomes kd_id, then DbHelperMySQL.Save writes the listed columns. A
 * missing type and any exception are both logged and returned as 0, so the result alone does not
 * tell them apart.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 群组客户
    /// </summary>
    public class TmpCdBscInfoBusiness
    {
        /// <summary>
        /// 云端下载群组客户：kd_id 取其群组类型，按cdId添加或更新，返回id，0为失败（群组类型未下载时不保存）
        /// </summary>
        public int Add_Cloud(Model.businessSetting.TmpCdBscInfo model)
        {
            try
            {
                model.kd_id = Convert.ToInt32(DbHelperMySQL.GetSingle("SELECT id FROM TmpCdKdInfo WHERE MonKdID=@MonKdID", model) ?? 0);
                if (model.kd_id == 0)
                {
                    ExLog.ExceptionLog("群组客户" + model.cdId + "不插入，群组类型" + model.MonKdID + "还未下载");
                    return 0;
                }
                return DbHelperMySQL.Save("TmpCdBscInfo", "kd_id,cdId,cdCode,st_tm,ov_tm,MonKdID,Status,cdTag,IsOpen,ParkID", model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
