// Stand-in for the network time page the game fetches (open.baidu.com/special/time/): a loopback HTTP server that the process uses as its http_proxy.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public static class TimeServer
{
    public static TimeSpan offset;  // added to the clock, e.g. TimeSpan.FromDays(1) for "tomorrow"
    static TcpListener listener;

    static TimeServer() { Host.onReset += () => offset = TimeSpan.Zero; }

    public static void Start()
    {
        lock (typeof(TimeServer))
        {
            if (listener != null) return;
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "TimeServer" }.Start();
            string proxy = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            Environment.SetEnvironmentVariable("http_proxy", proxy);
            HttpClient.DefaultProxy = new WebProxy(proxy);
#pragma warning disable SYSLIB0014
            WebRequest.DefaultWebProxy = HttpClient.DefaultProxy;
#pragma warning restore SYSLIB0014
        }
    }

    // the time page: Baidu's script call with the epoch milliseconds
    static string Page()
    {
        return "<html><head><script>window.baidu_time(" + (DateTimeOffset.UtcNow + offset).ToUnixTimeMilliseconds() + ");</script></head><body></body></html>";
    }

    static void Serve()
    {
        while (true)
        {
            TcpClient c = listener.AcceptTcpClient();
            ThreadPool.QueueUserWorkItem(_ => Answer(c));
        }
    }

    // answers any request (a proxy request line carries the absolute URL) with the time page
    static void Answer(TcpClient c)
    {
        using (c)
        using (NetworkStream s = c.GetStream())
        {
            byte[] buf = new byte[4096];
            StringBuilder head = new StringBuilder();
            int n;
            while (head.ToString().IndexOf("\r\n\r\n", StringComparison.Ordinal) < 0 && (n = s.Read(buf, 0, buf.Length)) > 0)
                head.Append(Encoding.ASCII.GetString(buf, 0, n));
            byte[] body = Encoding.UTF8.GetBytes(Page());
            byte[] top = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            s.Write(top, 0, top.Length);
            s.Write(body, 0, body.Length);
        }
    }
}
