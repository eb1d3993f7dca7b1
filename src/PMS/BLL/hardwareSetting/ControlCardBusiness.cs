/*
 * Deletes and adds LED control cards. A device's cards are the rows whose addStr2 holds its
 * devAdr.
 */
using System;
using PMS.Common.DBUtility;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// LED 控制卡
    /// </summary>
    public class ControlCardBusiness
    {
        /// <summary>
        /// 删除设备的控制卡，返回删除行数
        /// </summary>
        public int DeleteLEDInfo(string devAdr)
        {
            return DbHelperMySQL.ExecuteSql("DELETE FROM ControlCard WHERE addStr2=@devAdr", new { devAdr });
        }

        /// <summary>
        /// 添加控制卡，CardAddress 取数据库生成的编号
        /// </summary>
        public bool Add(Model.hardwareSetting.ControlCard model)
        {
            // The insert and SELECT LAST_INSERT_ID() run as one command, so the generated id comes
            // back as the scalar and becomes CardAddress. Add succeeds only if that id is
            // positive.
            model.CardAddress = Convert.ToInt32(DbHelperMySQL.GetSingle("INSERT INTO ControlCard (addStr1,addStr2,CardType,CommunicationMode,NetPort,SerialBaud,ScreemHeight,ScreemWidth,IpAddress,LEDColor,SoundVolume)"
                + " VALUES (@addStr1,@addStr2,@CardType,@CommunicationMode,@NetPort,@SerialBaud,@ScreemHeight,@ScreemWidth,@IpAddress,@LEDColor,@SoundVolume); SELECT LAST_INSERT_ID();", model));
            return model.CardAddress > 0;
        }
    }
}
