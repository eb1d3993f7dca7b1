/*
 * Imports links between first-level rates and second-generation rates by passing each whole
 * DataRow to ParkBusiness.Add_T_PAK_Rate_ToSecRate and requiring a result of 1. Failures are
 * logged and return false, as do exceptions.
 */
using System;
using System.Data;
using Common;
using PMS.BLL.sysSetting;

namespace DownUpServiceLib
{
    public class T_PAK_Rate_ToSecRate : BaseProcess
    {
        private readonly ParkBusiness parkBusiness = new ParkBusiness();

        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int n = 0; n < dt.Rows.Count; n++)
                    {
                        DataRow dataRow = dt.Rows[n];
                        // All rows share one table, so a missing RateOneID_SecID column fails this
                        // check on the first row and the loop ends via break, returning true with
                        // nothing written.
                        if (dataRow.Table.Columns.Contains("RateOneID_SecID"))
                        {
                            string RateOneID_SecID = dataRow["RateOneID_SecID"].ToString();
                            
                            // The row is passed whole, so the columns it needs are read by
                            // Add_T_PAK_Rate_ToSecRate rather than checked here.
                            int iResult = parkBusiness.Add_T_PAK_Rate_ToSecRate(dataRow);
                            if (iResult == 1)
                            {
                                ExLog.ExceptionLog(RateOneID_SecID + "二代费率绑定关系，添加成功");
                            }
                            else
                            {
                                ExLog.ExceptionLog(RateOneID_SecID + "二代费率绑定关系，添加失败");
                                return false;
                            }
                        }
                        else
                        {
                            break;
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
    }
}
