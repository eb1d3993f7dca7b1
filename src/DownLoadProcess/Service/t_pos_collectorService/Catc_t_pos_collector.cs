/*
 * Stores downloaded collector accounts and the permission data they depend on. SaveParkingInfo
 * picks the handling from the table's columns: collector_id rows become employee accounts, while
 * FuncID, WebID and RoleID rows are saved as function buttons, menu pages and role groups.
 * Collector rows are accepted only once all three permission tables hold data, so those tables
 * must be downloaded first. Before any account is written, a default permission entry and a
 * default position are created if none exist. Each account is then added, updated or deleted
 * according to its status, and the first failure ends the call with false.
 */
using Common;
using PMS.BLL.userInfoSetting;
using System;
using System.Data;

namespace DownUpServiceLib
{
    /// <summary>
    /// 岗亭等收费员信息下载
    /// </summary>
    public class Catc_t_pos_collector : BaseProcess
    {
        /// <summary>
        /// These fields are static, so every instance shares the same business objects.
        /// </summary>
        private static readonly EmploymentsBusiness empBusiness = new EmploymentsBusiness();
        private static readonly EmpRoleBusiness roleBusiness = new EmpRoleBusiness();
        private static readonly ParkPmtBusiness pmtBusiness = new ParkPmtBusiness();

        /// <summary>
        /// 需要按照表的类型分别做处理
        /// </summary>
        /// <param name="dt">表对象</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataTable dt)
        {
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The column checks run in this order, so a table with several of these
                    // columns takes the first matching branch.
                    if (dt.Columns.Contains("collector_id"))
                    {
                        //    1.进行权限表过滤
                        DataTable funcContent = pmtBusiness.GetWebFunctionPower();
                        // Returning false leaves the collector rows unsaved until function buttons
                        // have been downloaded; the menu and role checks below work the same way.
                        if (funcContent == null || (funcContent != null && funcContent.Rows.Count == 0))
                        {
                            ExLog.ExceptionLog("没有功能按钮,等待下载功能按钮");
                            return false;
                        }
                        DataTable webContent = pmtBusiness.GetWebPower_Cashier();
                        if (webContent == null || (webContent != null && webContent.Rows.Count == 0))
                        {
                            ExLog.ExceptionLog("没有菜单信息,等待下载菜单信息");
                            return false;
                        }
                        DataTable roleContent = pmtBusiness.GetWebPower_Role_Cashier();
                        if (roleContent == null || (roleContent != null && roleContent.Rows.Count == 0))
                        {
                            ExLog.ExceptionLog("没有角色组信息,等待下载角色组信息");
                            return false;
                        }

                        //判断是否存在特定职位
                        //添加校验权限表中是否有数据，如果没有则创建一个权限表并返回主键编号，给岗亭账户分配特定职位编号
                        //当权限表中不存在特定的权限时则需要添加一个默认的管理员权限并指向指定的权限表主键（默认权限表）

                        DataTable dtRole = pmtBusiness.GetList("").Tables["ParkPmt"];
                        // uRole_id stays 0 unless AddRole creates the default position during this
                        // call. New accounts below rely on it.
                        int uRole_id = 0;
                        PMS.Model.userInfoSetting.ParkPmt pmt = new PMS.Model.userInfoSetting.ParkPmt
                        {
                            name = "Default"
                        };
                        int addResult = 0;
                        // When no permission entry exists, a "Default" entry is added. Its Add
                        // result of 0 is treated as success, and the default position is then
                        // created against it.
                        if (dtRole == null || (dtRole != null && dtRole.Rows.Count == 0))
                        {
                            addResult = pmtBusiness.Add(pmt);
                            if (addResult == 0)
                            {
                                ExLog.ExceptionLog(pmt.name + "添加成功");
                                bool roleResult = AddRole(ref uRole_id, pmt, addResult);
                                if (!roleResult)
                                {
                                    return roleResult;
                                }
                            }
                            else
                            {
                                ExLog.ExceptionLog(pmt.name + "添加失败");
                                return false;
                            }
                        }
                        else
                        {
                            // When permission entries already exist, the add is skipped, but
                            // AddRole still makes sure a position exists.
                            bool roleResult = AddRole(ref uRole_id, pmt, addResult);
                            if (!roleResult)
                            {
                                return roleResult;
                            }
                        }

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            PMS.Model.userInfoSetting.Employments empModel = GetEmpModel(dt.Rows[i], uRole_id);
                            if (empModel == null)
                            {
                                ExLog.ExceptionLog("获取岗亭收费员Model失败");
                                return false;
                            }
                            // collector_status 1 keeps the account and adds or updates it. Any
                            // other value deletes the account by uCode.
                            if (empModel.collector_status == 1)
                            {
                                ExLog.ExceptionLog(empModel.uCode + "岗亭账户添加修改");
                                //添加或者修改
                                PMS.Model.userInfoSetting.Employments empModelAdd = empBusiness.GetModel(empModel.uCode);
                                if (empModelAdd != null)
                                {
                                    //岗亭账户存在则修改
                                    empModel.uRole_id = empModelAdd.uRole_id;
                                    bool result1 = empBusiness.Update(empModel);
                                    if (!result1)
                                    {
                                        ExLog.ExceptionLog(empModel.uCode + "岗亭账户修改失败");
                                        return result1;
                                    }
                                }
                                else
                                {
                                    //岗亭账户不存在则添加
                                    if (empModel.uRole_id == 0)
                                    {
                                        // With no position created in this call, a new account
                                        // takes the id of the first EmpRole row. If that table is
                                        // empty, uRole_id stays 0.
                                        DataTable dtRoleAdd = roleBusiness.GetList("", "").Tables["EmpRole"];
                                        if (dtRoleAdd.Rows.Count > 0)
                                        {
                                            empModel.uRole_id = int.Parse(dtRoleAdd.Rows[0]["id"].ToString());
                                        }
                                    }
                                    addResult = empBusiness.Add(empModel);
                                }
                            }
                            else
                            {
                                ExLog.ExceptionLog(empModel.uCode + "岗亭账户删除");
                                addResult = empBusiness.Delete(empModel.uCode);
                            }
                            // Every failing path before this point returns, so addResult is 0 when
                            // a row starts. An update leaves it at 0 and counts as downloaded,
                            // while a non-zero result from Add or Delete ends the call.
                            if (addResult == 0)
                            {
                                ExLog.ExceptionLog(empModel.uCode + "岗亭账户下载成功");
                            }
                            else
                            {
                                ExLog.ExceptionLog(empModel.uCode + "岗亭账户下载失败");
                                return false;
                            }
                        }
                    }
                    else if (dt.Columns.Contains("FuncID"))
                    {
                        // Each permission row is passed whole to its business method, and the
                        // first failed row stops the call; the menu and role loops below follow
                        // the same rule.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (pmtBusiness.AddWebFunctionPower(dt.Rows[i]))
                            {
                                ExLog.ExceptionLog("功能按钮下载成功");
                            }
                            else
                            {
                                ExLog.ExceptionLog("功能按钮下载失败");
                                return false;
                            }
                        }
                    }
                    else if (dt.Columns.Contains("WebID"))
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (pmtBusiness.AddWebPower(dt.Rows[i]))
                            {
                                ExLog.ExceptionLog("页面菜单下载成功");
                            }
                            else
                            {
                                ExLog.ExceptionLog("页面菜单下载失败");
                                return false;
                            }
                        }
                    }
                    else if (dt.Columns.Contains("RoleID"))
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (pmtBusiness.AddWebPower_Role(dt.Rows[i]))
                            {
                                ExLog.ExceptionLog("角色组下载成功");
                            }
                            else
                            {
                                ExLog.ExceptionLog("角色组下载失败");
                                return false;
                            }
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

        /// <summary>
        /// 插入岗亭账户默认职位，如果已有则不做处理
        /// </summary>
        /// <param name="uRole_id"></param>
        /// <param name="pmt"></param>
        /// <returns></returns>
        private bool AddRole(ref int uRole_id, PMS.Model.userInfoSetting.ParkPmt pmt, int addResult)
        {
            // Creates the default position only when the EmpRole table is empty, linking it to the
            // permission entry found by name. Otherwise uRole_id is left unchanged and true is
            // returned.
            DataTable dtRoleAdd = roleBusiness.GetList("", "").Tables["EmpRole"];
            if (dtRoleAdd == null || (dtRoleAdd != null && dtRoleAdd.Rows.Count == 0))
            {
                int pmt_id = pmtBusiness.GetPmtId(pmt.name);
                PMS.Model.userInfoSetting.EmpRole role = new PMS.Model.userInfoSetting.EmpRole
                {
                    name = "默认职位",
                    pmt_id = pmt_id
                };
                // A non-zero id from Add counts as success and becomes the uRole_id given to new
                // accounts.
                uRole_id = roleBusiness.Add(role);
                if (uRole_id != 0)
                {
                    ExLog.ExceptionLog(role.name + "添加成功");
                    return true;
                }
                else
                {
                    ExLog.ExceptionLog(role.name + "添加失败");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 需要按照表的类型分别做处理
        /// </summary>
        /// <param name="ds">表对象</param>
        /// <returns></returns>
        public override bool SaveParkingInfo(DataSet ds)
        {
            // Always reports failure; collector and permission rows are handled only by the
            // DataTable overload.
            return false;
        }

        /// <summary>
        /// 获取岗亭收费员的Model
        /// </summary>
        /// <param name="dr">dataRow</param>
        /// <returns></returns>
        private PMS.Model.userInfoSetting.Employments GetEmpModel(DataRow dr, int uRole_id)
        {
            // A missing required column or a non-numeric collector_status is logged and makes this
            // method return null, which fails the download.
            PMS.Model.userInfoSetting.Employments model = new PMS.Model.userInfoSetting.Employments();
            try
            {
                model.uRole_id = uRole_id;//职位信息
                model.uCode = dr["account"].ToString();//账户
                model.uName = dr["collector_name"].ToString();//真实姓名
                model.uPwd = dr["password"].ToString().Trim();//密码
                model.uPhoto = "";//职位相关照片
                model.isAdmin = 0;//是否是超级管理员，0为普通账户，1为超级账户
                model.uAreaType = 0;
                model.collector_status = int.Parse(dr["collector_status"].ToString());//岗亭账户状态 1有效 0离职
                if (dr.Table.Columns.Contains("RoleID"))
                {
                    model.RoleID = dr["RoleID"].ToString();//角色编号
                }
                if (dr.Table.Columns.Contains("ParkID"))
                {
                    model.ParkID = dr["ParkID"].ToString();//停车场编号
                }
                else
                {
                    // Without a ParkID column, the account is stored under park "0".
                    model.ParkID = "0";
                }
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
