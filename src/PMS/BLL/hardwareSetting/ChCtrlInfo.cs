/*
 * Saves a lane's limit settings for each card type and returns true when Save returns a positive
 * id. Exceptions are not caught.
 */
using PMS.Common.DBUtility;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 车道限制卡位
    /// </summary>
    public class ChCtrlInfo
    {
        /// <summary>
        /// 按设备添加或更新限制卡位
        /// </summary>
        public bool AddOrUpdate(Model.hardwareSetting.DevLimitInfo model)
        {
            return DbHelperMySQL.Save("DevLimitInfo", "DevAdr,TempCard,MonthCard,AddMonCard,ETCCard,NumCard,BusinessCard", model) > 0;
        }
    }
}
