/*
 * Stores coupon data downloaded from the cloud: coupon bindings, their links to discount base
 * records, the base records themselves, discount time slots and long-term free bindings. It also
 * reads and updates temporary-car payment records in AddMonToTmpDealTemp. Each cloud method passes
 * its table and column list to the private Save, which upserts the row and turns any exception
 * into a logged 0. The AddMonToTmpDealTemp methods do not catch exceptions.
 */
using System;
using Common;
using PMS.Common.DBUtility;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 优惠券（云端下载）
    /// </summary>
    public class T_Trade_CouponInfo
    {
        /// <summary>
        /// 按唯一键添加或更新，返回id，0为失败
        /// </summary>
        private static int Save(string table, string columns, object model)
        {
            try
            {
                // Returns the inserted or matched id. Whether a repeated download updates or adds
                // a row depends on the table's unique keys.
                return DbHelperMySQL.Save(table, columns, model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                // Callers read 0 as failure.
                return 0;
            }
        }

        /// <summary>
        /// 优惠券绑定，按serialNum添加或更新（status 1 为解绑），0为失败
        /// </summary>
        public int Add_Cloud(Model.parkCharges.T_Trade_CouponInfo model)
        {
            // A coupon with status 1 is still upserted here, not deleted. The status column
            // records that it was unbound.
            return Save("T_Trade_CouponInfo", "serialNum,trans_serialNum,parkId,car_no,coupon_amount,coupon_discount,coupon_time,status,use_time,addmonId,actual_coupon_amount,actual_coupon_discount,actual_coupon_time,coupon_rateId,DiscountType,DisTimeType,CanUseTmForFree,MerchantName,DiscountTypeName,EmploymentsName,RelieveTm", model);
        }

        /// <summary>
        /// 优惠券与优惠基本信息的关联，0为失败
        /// </summary>
        public int Add_Cloud_Bind_BaseInfo(Model.parkCharges.T_Trade_CouponInfo_BscInfo model)
        {
            return Save("T_Trade_CouponInfo_BscInfo", "serialNum,T_PAK_DiscountInfoID", model);
        }

        /// <summary>
        /// 优惠基本信息，按T_PAK_DiscountInfoID添加或更新，0为失败
        /// </summary>
        public int Add_Cloud_BaseInfo(Model.parkCharges.T_PAK_DiscountInfo model)
        {
            // Values come from the model's properties of the same names, so SerialNum and ParkId
            // must match the model's casing as written.
            return Save("T_PAK_DiscountInfo", "SerialNum,ValidityStartTm,ValidityEndTm,merchant_id,T_PAK_DiscountInfoID,Remark,TypeID,UserID,Name,DealTag,Code,AddMsg1,AddMsg2,AddMsg3,MTime,ParkId", model);
        }

        /// <summary>
        /// 优惠类型时间段，0为失败
        /// </summary>
        public int Add_Cloud_TimePoint(Model.parkCharges.T_PAK_DiscountType_TimePoint model)
        {
            return Save("T_PAK_DiscountType_TimePoint", "T_PAK_DiscountTypeID,S_TimePoint,E_TimePoint,ParkId", model);
        }

        /// <summary>
        /// 长期优惠券绑定，按LTFreeID添加或更新（Status 1 为解绑），0为失败
        /// </summary>
        public int Add_LTFreeInfo_Cloud(Model.parkCharges.T_Trade_CouponInfo_LTFreeInfo model)
        {
            // Unbinding (Status 1) is stored as a field update, like any other download.
            return Save("T_Trade_CouponInfo_LTFreeInfo", "LTFreeID,ParkId,Car_no,Merchant,Status,StartTm,EndTm,DiscountTypeID,EmploymentsId,CTm,MerchantName,DiscountTypeName,EmploymentsName,RelieveTm", model);
        }
    }

    /// <summary>
    /// 临时车缴费记录
    /// </summary>
    public class AddMonToTmpDealTemp
    {
        /// <summary>
        /// 按id获取，不存在返回null
        /// </summary>
        public Model.parkCharges.AddMonToTmpDealTemp GetModel(string id)
        {
            // Returns null when no row has this id.
            return DbHelperMySQL.GetModel<Model.parkCharges.AddMonToTmpDealTemp>("SELECT * FROM AddMonToTmpDealTemp WHERE id=@id", new { id });
        }

        /// <summary>
        /// 按id更新缴费结果
        /// </summary>
        public bool Update(Model.parkCharges.AddMonToTmpDealTemp model)
        {
            // Writes only the payment columns. Returns true when a row with the model's id exists.
            return DbHelperMySQL.Update("AddMonToTmpDealTemp", "addMonReal,ptickets,addMonTm,AddMsg1,AddMsg3,Remark,addMonUserCode,AddMonChange,ParkId", "id=@id", model) > 0;
        }
    }
}
