using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Xunit;

namespace IXVATO.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port with a fresh folder, and the library and the
    /// demo program on it as Program does.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        readonly Process _Server;
        public readonly string ConnectionString;

        public DatabaseFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder to the one holding IXVATO.slnx, to find the
            // server's build beside it.
            while (!File.Exists(Path.Combine(root, "IXVATO.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string server = Path.Combine(root, "stubs", "SqlServer", "bin", "Debug", "net10.0", "SqlServerStandIn.dll");

            // Port 0 lets the system choose a free port, and the probe is stopped at once so the
            // server can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string data = Path.Combine(Path.GetTempPath(), "ixvato-tests-" + Guid.NewGuid().ToString("N"));

            _Server = Process.Start(new ProcessStartInfo("dotnet", "\"" + server + "\" --port " + port + " --data \"" + data + "\" --login tester:Secret1")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the server's first output line, so the connection below comes after it
            // has started.
            _Server.StandardOutput.ReadLine();

            ConnectionString = SQLConnectionAdapter.CreateConnectionString("127.0.0.1," + port, "TestDb", false, "tester", "Secret1");
            Initialization.Start(Assembly.Load("IXVATO"), ConnectionString);
            Initialization.Start(Assembly.Load("IXVATODemoProject"), ConnectionString);
        }

        public void Dispose()
        {
            _Server.Kill();
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
