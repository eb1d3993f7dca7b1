using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 出口车道当前显示的车辆（车道程序写入）
    /// </summary>
    public class PressInfo
    {
        public string devAdr { get; set; }
        public string carNum { get; set; }
    }
}
