// 替身（stand-in）：车牌识别服务端（端口 10003）与收银客户端（端口 30001）都是本项目之外的宿主程序，
// 这里只在 127.0.0.1 上监听这两个端口，打印收到的每条消息及其端口。
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DownUpServiceLib.Stubs
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Listen(10003, Print);
            Listen(30001, Print);
            Console.WriteLine("listening on 127.0.0.1:10003 and 127.0.0.1:30001");
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Print(int port, string msg)
        {
            Console.WriteLine("[" + port + "] " + msg);
        }

        /// <summary>
        /// 在 127.0.0.1:port 上监听，每个连接读完后把消息交给 onMessage
        /// </summary>
        public static void Listen(int port, Action<int, string> onMessage)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                        {
                            onMessage(port, reader.ReadToEnd());
                        }
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
        }
    }
}
