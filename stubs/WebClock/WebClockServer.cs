// Stand-in for the web clock http://www.beijing-time.org/time.asp: a loopback server, reached as
// an HTTP proxy, that answers with the machine's clock in Beijing time (UTC+8).
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WebClock
{
    public class WebClockServer
    {
        private TcpListener listener;

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public static WebClockServer Start(int port)
        {
            WebClockServer server = new WebClockServer { listener = new TcpListener(IPAddress.Loopback, port) };
            server.listener.Start();
            Task.Run(server.AcceptLoop);
            return server;
        }

        public void Stop()
        {
            listener.Stop();
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return; // the listener was stopped
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 5000;
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                    string line;
                    while ((line = reader.ReadLine()) != null && line.Length > 0)
                    {
                    }
                    string path = request.Length > 1 ? request[1].Split('?')[0] : string.Empty;
                    bool found = path.EndsWith("/time.asp", StringComparison.OrdinalIgnoreCase);
                    DateTime now = DateTime.UtcNow.AddHours(8);
                    string body = found
                        ? string.Format(CultureInfo.InvariantCulture,
                            "nyear={0};\r\nnmonth={1};\r\nnday={2};\r\nnhrs={3};\r\nnmin={4};\r\nnsec={5};\r\n",
                            now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second)
                        : "not found\r\n";
                    byte[] reply = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found")
                        + "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length
                        + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(reply, 0, reply.Length);
                }
                catch (Exception)
                {
                    // A client that goes away or times out just ends its connection.
                }
            }
        }

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 18080;
            WebClockServer server = Start(port);
            Console.WriteLine("web clock on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
