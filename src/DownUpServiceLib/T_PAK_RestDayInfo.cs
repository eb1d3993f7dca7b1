/*
 * Stores weekly rest-day settings for each park: each row becomes a RestDayInfo whose seven day
 * fields are integers. The park's existing settings are looked up, then either updated or added as
 * a new record. A failed update or add is logged and returns false. Exceptions, including parse
 * failures from GetRestDayInfoModel, which has no catch of its own, are logged and return false.
 * The DataSet overload always returns false.
 */
using System;
using System.Data;
using Common;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Common.DBUtility;

namespace DownUpServiceLib
{
    public class T_PAK_RestDayInfo : BaseProcess
    {
        static PMS.BLL.businessSetting.RestDayInfoBusiness restDayBusiness = new PMS.BLL.businessSetting.RestDayInfoBusiness();

        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int n = 0; n < dt.Rows.Count; n++)
                    {
                        RestDayInfo RestDayInfoModel = GetRestDayInfoModel(dt.Rows[n]);
                        
                        if (RestDayInfoModel == null)
                        {
                            ExLog.ExceptionLog("获取双休日Model失败");
                        }

                        bool bIsUpdate = false;
                        //根据停车场ID区分，如果该停车场有设置，就覆盖，否则就插入
                        DataSet dsRestDayInfo = restDayBusiness.GetListByParkID("zh-CN", RestDayInfoModel.ParkID);
                        // The lookup uses the fixed culture "zh-CN" and the model's ParkID; any
                        // row in the first result table selects Update, otherwise Add succeeds
                        // only with a positive return.
                        if (dsRestDayInfo != null && dsRestDayInfo.Tables[0].Rows.Count > 0)
                            bIsUpdate = restDayBusiness.Update(RestDayInfoModel);
                        else
                            bIsUpdate = restDayBusiness.Add(RestDayInfoModel) > 0;

                        if (bIsUpdate)
                        {
                            ExLog.ExceptionLog("双休日操作成功");
                        }
                        else
                        {
                            ExLog.ExceptionLog("双休日操作失败");
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
            return true;
        }

        public override bool SaveParkingInfo(DataSet ds)
        {
            return false;
        }

        /// <summary>
        /// Throws rather than returning null when a column is missing or a day value is not an
        /// integer; the caller's catch handles it.
        /// </summary>
        private RestDayInfo GetRestDayInfoModel(DataRow dr)
        {
            RestDayInfo RestDayInfoModel = new RestDayInfo();
            RestDayInfoModel.Monday = int.Parse(dr["Monday"].ToString());
            RestDayInfoModel.Tuesday = int.Parse(dr["Tuesday"].ToString());
            RestDayInfoModel.Wednesday = int.Parse(dr["Wednesday"].ToString());
            RestDayInfoModel.Thursday = int.Parse(dr["Thursday"].ToString());
            RestDayInfoModel.Friday = int.Parse(dr["Friday"].ToString());
            RestDayInfoModel.Saturday = int.Parse(dr["Saturday"].ToString());
            RestDayInfoModel.Sunday = int.Parse(dr["Sunday"].ToString());
            // The source column is RestDayID, stored as RestID.
            RestDayInfoModel.RestID = dr["RestDayID"].ToString();
            RestDayInfoModel.ParkID = dr["ParkID"].ToString();
            return RestDayInfoModel;
        }
    }
}
