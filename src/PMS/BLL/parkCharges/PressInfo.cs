/*
 * Looks up the PressInfo row for an exit device address. When several rows match, only the first
 * returned row is mapped, and null comes back when none match.
 */
using PMS.Common.DBUtility;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 出口车道当前显示的车辆
    /// </summary>
    public class PressInfo
    {
        /// <summary>
        /// 获取出口当前显示的车辆，无记录返回null
        /// </summary>
        public Model.parkCharges.PressInfo GetModel(string devAdr)
        {
            return DbHelperMySQL.GetModel<Model.parkCharges.PressInfo>("SELECT * FROM PressInfo WHERE devAdr=@devAdr", new { devAdr });
        }
    }
}
