/*
 * Imports second-level rate rows into RateInfoList2 models through the static rate2Business.
 * Unlike the first-level importer, a row that fails to map or whose insert returns 0 is logged and
 * skipped, and the loop moves on. True is therefore returned unless an exception escapes the loop.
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
    public class T_PAK_RateInfoList2 : BaseProcess
    {
        static PMS.BLL.businessSetting.RateInfoList2Business rate2Business = new PMS.BLL.businessSetting.RateInfoList2Business();

        public override bool SaveParkingInfo(DataSet ds)
        {
            return false;
        }

        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                // A null table raises NullReferenceException inside the try, so the method returns
                // false; an empty table returns true.
                for (int n = 0; n < dt.Rows.Count; n++)
                {
                    RateInfoList2 Info = GetRate2Model(dt.Rows[n]);
                    if (Info == null)
                    {
                        ExLog.ExceptionLog("获取二级费率Model失败");
                        continue;
                    }
                    int iResult = rate2Business.RateInfoList2_ADD_Cloud_Tao(Info);

                    if (iResult == 0)
                    {
                        ExLog.ExceptionLog(Info.id.ToString() + "二级费率插入失败");
                        continue;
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

        /// <summary>
        /// Maps one row, returning null after logging if a column is missing or a number fails to
        /// parse.
        /// </summary>
        private RateInfoList2 GetRate2Model(DataRow dr)
        {
            RateInfoList2 model = new RateInfoList2();
            try
            {
                model.addMon = float.Parse(dr["addMon"].ToString());
                model.addTm = int.Parse(dr["addTm"].ToString());
                model.baseMon = float.Parse(dr["baseMon"].ToString());
                model.baseTm = int.Parse(dr["baseTm"].ToString());
                model.bgnTm = dr["bgnTm"].ToString();
                model.overTm = dr["overTm"].ToString();
                // rate1_id is left at 0; the link to the first-level rate travels as the RateOneID
                // string.
                model.rate1_id = 0;
                model.RateOneID = dr["RateOneID"].ToString();
                model.isMaxMon = int.Parse(dr["isMaxMon"].ToString());
                model.maxMon = float.Parse(dr["maxMon"].ToString());
                model.Status = int.Parse(dr["Status"].ToString());
                model.addTwoTm = int.Parse(dr["addTwoTm"].ToString());
                model.addTwoMon = float.Parse(dr["addTwoMon"].ToString());
                model.freeTime = int.Parse(dr["freeTime"].ToString());//免费时长
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                model = null;
            }
            return model;
        }
    }
}
