/*
 * Plain data types for roles and booth accounts: permission names, positions carrying an int
 * pmt_id, and employee accounts with role and park fields.
 */
namespace PMS.Model.userInfoSetting
{
    /// <summary>
    /// 权限
    /// </summary>
    public class ParkPmt
    {
        public string name { get; set; }
    }

    /// <summary>
    /// 职位
    /// </summary>
    public class EmpRole
    {
        public string name { get; set; }
        public int pmt_id { get; set; }
    }

    /// <summary>
    /// 岗亭收费员账户
    /// </summary>
    public class Employments
    {
        /// <summary>
        /// Holds the role both as the int uRole_id and the string RoleID. EmpRole has neither
        /// field, so the link target is not held in these types.
        /// </summary>
        public int uRole_id { get; set; }
        public string uCode { get; set; }
        public string uName { get; set; }
        public string uPwd { get; set; }
        public string uPhoto { get; set; }
        public int isAdmin { get; set; }
        public int uAreaType { get; set; }
        public int collector_status { get; set; }
        public string RoleID { get; set; }
        public string ParkID { get; set; }
    }
}
