namespace PMS.BLL.ConnectServer
{
    /// <summary>
    /// 收银客户端的 TCP 客户端
    /// </summary>
    public class ConnectClientServer
    {
        public static readonly ConnectClientServer Instance = new ConnectClientServer();

        /// <summary>
        /// 向设备 devAdr 绑定的收银客户端 ip:port 发送一条消息
        /// </summary>
        public bool SendMsgToServer(string msg, string ip, string port, string devAdr, string apiUrl)
        {
            return ConnectPlateServer.Instance.SendMsgToServer(msg, ip, port);
        }
    }
}
