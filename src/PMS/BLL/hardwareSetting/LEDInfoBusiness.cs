using PMS.Common.DBUtility;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 控制卡下的 LED 屏
    /// </summary>
    public class LEDInfoBusiness
    {
        /// <summary>
        /// 删除进出口设备的全部 LED 屏（屏名为设备编号），返回删除行数
        /// </summary>
        public int DeleteAllLED_EntryExit(string devAdr)
        {
            return DbHelperMySQL.ExecuteSql("DELETE FROM LEDInfo WHERE name=@devAdr", new { devAdr });
        }

        /// <summary>
        /// 添加 LED 屏
        /// </summary>
        public bool Add(Model.hardwareSetting.LEDInfo model)
        {
            return DbHelperMySQL.ExecuteSql("INSERT INTO LEDInfo (name,cardAdr,screeHeight,screeWidth,x_index,y_index,area,direction) VALUES (@name,@cardAdr,@screeHeight,@screeWidth,@x_index,@y_index,@area,@direction)", model) > 0;
        }
    }
}
