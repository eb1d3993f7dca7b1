/*
 * Sends one UTF-8 text message over a new TCP connection per call, using a shared static instance.
 * It logs the outcome and reports success as a bool.
 */
using System;
using System.Net.Sockets;
using System.Text;
using Common;

namespace PMS.BLL
{
    /// <summary>
    /// 车牌识别服务端的 TCP 客户端
    /// </summary>
    public class ConnectPlateServer
    {
        public static readonly ConnectPlateServer Instance = new ConnectPlateServer();

        /// <summary>
        /// 向 ip:port 发送一条消息
        /// </summary>
        public bool SendMsgToServer(string msg, string ip, string port)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    // A connect that does not finish within 3000 ms is logged as a timeout and
                    // returns false. A refused connection, or a non-numeric port that makes
                    // int.Parse throw, ends up in the catch below.
                    if (!client.ConnectAsync(ip, int.Parse(port)).Wait(3000))
                    {
                        ExLog.ExceptionLog("连接" + ip + ":" + port + "超时");
                        return false;
                    }
                    byte[] data = Encoding.UTF8.GetBytes(msg);
                    // The method only writes and never reads a reply. True means the bytes were
                    // written to the stream, not that the server acted on them.
                    client.GetStream().Write(data, 0, data.Length);
                }
                ExLog.ExceptionLog("发送到" + ip + ":" + port + "：" + msg);
                return true;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("发送到" + ip + ":" + port + "失败：" + ex.Message);
                return false;
            }
        }
    }
}
