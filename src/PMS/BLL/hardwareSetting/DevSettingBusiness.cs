/*
 * Manages the bindings between devices and PCs in DevSetting: checking, adding, deleting, listing
 * and updating them. Exists and Delete treat an empty pcAdr as matching every PC bound to the
 * device. Add and Update log exceptions and return false or 0; the other methods let exceptions
 * through.
 */
using System;
using System.Data;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// PC端与设备的绑定
    /// </summary>
    public class DevSettingBusiness
    {
        /// <summary>
        /// 设备是否已绑定该PC（pcAdr为空时为任一PC）
        /// </summary>
        public bool Exists(string devAdr, string pcAdr)
        {
            // LIMIT 1 is enough because only the presence of a row matters. A null scalar means
            // there is no binding.
            return DbHelperMySQL.GetSingle("SELECT id FROM DevSetting WHERE devAdr=@devAdr AND (@pcAdr='' OR pcAdr=@pcAdr) LIMIT 1", new { devAdr, pcAdr }) != null;
        }

        /// <summary>
        /// 添加绑定
        /// </summary>
        public bool Add(Model.hardwareSetting.DevSetting model)
        {
            try
            {
                return DbHelperMySQL.Save("DevSetting", "devAdr,pcAdr,status", model) > 0;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 删除设备与PC的绑定（pcAdr为空时删除该设备的全部绑定）
        /// </summary>
        public int Delete(string pcAdr, string devAdr)
        {
            // The parameters are ordered pcAdr then devAdr, the reverse of Exists.
            return DbHelperMySQL.ExecuteSql("DELETE FROM DevSetting WHERE devAdr=@devAdr AND (@pcAdr='' OR pcAdr=@pcAdr)", new { devAdr, pcAdr });
        }

        /// <summary>
        /// 设备的全部绑定
        /// </summary>
        public DataSet GetListByDevadr(string devAdr)
        {
            // Rows come back ordered by id, in a table named DevSetting.
            return DbHelperMySQL.Query("SELECT * FROM DevSetting WHERE devAdr=@devAdr ORDER BY id", new { devAdr }, "DevSetting");
        }

        /// <summary>
        /// 按id更新绑定，返回影响行数
        /// </summary>
        public int Update(Model.hardwareSetting.DevSetting model)
        {
            try
            {
                // The row is matched by id, so every field, devAdr included, can change. An
                // unknown id updates nothing and returns 0, the same value as a logged failure.
                return DbHelperMySQL.ExecuteSql("UPDATE DevSetting SET devAdr=@devAdr,pcAdr=@pcAdr,status=@status WHERE id=@id", model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
    }
}
