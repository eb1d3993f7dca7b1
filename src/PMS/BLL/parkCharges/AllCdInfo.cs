/*
 * Keeps local copies of plate lists: special-class list rows downloaded as DataRows, ETC
 * authorisations, and the AllCdInfo black list. Each method either deletes the matching row or
 * upserts through DbHelperMySQL.Save. It logs any exception and returns false instead of throwing.
 */
using System;
using System.Data;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 黑白名单、残疾车与 ETC 授权
    /// </summary>
    public class AllCdInfo
    {
        /// <summary>
        /// 名单（SpecialClass 1 黑名单、2 白名单、3 残疾车）：按车牌+类别添加或更新，Status 0 移除
        /// </summary>
        public bool T_PAK_CarkitBlackList(DataRow dr)
        {
            try
            {
                // Status "0" means removal. Any other value, including an empty one, stores the
                // row.
                if (dr["Status"].ToString() == "0")
                {
                    // The DataRow supplies @CarkitNo and @SpecialClass from its columns of the
                    // same name, so both columns must be present in the row.
                    DbHelperMySQL.ExecuteSql("DELETE FROM CarkitBlackList WHERE CarkitNo=@CarkitNo AND SpecialClass=@SpecialClass", dr);
                }
                else
                {
                    // Only the four listed columns are written. The full row is kept as JSON in
                    // RowJson.
                    DbHelperMySQL.Save("CarkitBlackList", "CarkitNo,SpecialClass,Status,RowJson", dr, new { RowJson = DbHelperMySQL.RowJson(dr) });
                }
                // Returns true even when the delete matched no row.
                return true;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// ETC 授权：按车牌添加或更新
        /// </summary>
        public bool OpreateETCList(string plate, string status, string ctm, string parkId)
        {
            try
            {
                // Returns true when Save gives back a nonzero id.
                return DbHelperMySQL.Save("ETCList", "CarNo,Status,CTm,ParkID", new { CarNo = plate, Status = status, CTm = ctm, ParkID = parkId }) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 旧版黑名单：按车牌+区域设置黑名单类型，blackType -1 移除
        /// </summary>
        public bool UpdateAllCdInfo(string plate, string blackType, string areaId)
        {
            try
            {
                if (blackType == "-1")
                {
                    DbHelperMySQL.ExecuteSql("DELETE FROM AllCdInfo WHERE plate=@plate AND areaId=@areaId", new { plate, areaId });
                    // Removal reports success whether or not a row existed.
                    return true;
                }
                return DbHelperMySQL.Save("AllCdInfo", "plate,blackType,areaId", new { plate, blackType, areaId }) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }
    }
}
