// Stand-in for SQL Server, which can't be had here: a TDS 7.4 server on 127.0.0.1 that runs the
// statements it receives on SQLite files, one per database, in a data folder.
// Usage: SqlServerStandIn [--port 1433] [--data ./data] [--login NAME:PASSWORD]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 1433;
            string data = "data";
            string login = "sa:sa";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--login": login = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            int colon = login.IndexOf(':');
            if (colon < 0)
            {
                Console.Error.WriteLine("--login takes NAME:PASSWORD");
                return 2;
            }
            Directory.CreateDirectory(data);

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1," + ((IPEndPoint)listener.LocalEndpoint).Port);
            int spid = 51;
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                TdsConnection connection = new TdsConnection(client, data, login.Substring(0, colon), login.Substring(colon + 1), spid++);
                new Thread(connection.Run) { IsBackground = true }.Start();
            }
        }
    }
}
