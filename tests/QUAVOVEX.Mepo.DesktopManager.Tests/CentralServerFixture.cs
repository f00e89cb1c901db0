using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using QUAVOVEX.Mepo.CentralServer;
using Xunit;

namespace QUAVOVEX.Mepo.DesktopManager.Tests
{
    /// <summary>
    /// The central server's stand-in on a free port of this machine, and the program's shipped
    /// configuration with its addresses moved to that port, made the configuration the clients read.
    /// </summary>
    public sealed class CentralServerFixture : IDisposable
    {
        public const string ShippedAddress = "http://localhost:52480/";

        public CentralServerFixture()
        {
            // Binding to port 0 makes the system choose an unused port, which is read back from
            // LocalEndpoint; the listener is stopped at once so the server can bind that same
            // port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.Address = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();

            this.App = CentralServerProgram.Start(this.Address);
            this.Data = this.App.Services.GetRequiredService<CentralServerData>();

            string shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ProgramApp.config"));
            // If the shipped config lacks this address, the Replace below would change nothing and
            // clients would still target the shipped port, so the fixture fails here instead.
            Assert.Contains(ShippedAddress, shipped);
            this.ConfigFilePath = Path.Combine(Path.GetTempPath(), "mepo-tests", Guid.NewGuid().ToString("N") + ".config");
            Directory.CreateDirectory(Path.GetDirectoryName(this.ConfigFilePath));
            File.WriteAllText(this.ConfigFilePath, shipped.Replace(ShippedAddress, this.Address));
            // APP_CONFIG_FILE is the AppContext key System.Configuration reads for the config file
            // path; it is set in the constructor so it is in place before tests create clients.
            AppContext.SetData("APP_CONFIG_FILE", this.ConfigFilePath);
        }

        public string Address { get; private set; }
        public string ConfigFilePath { get; private set; }
        public WebApplication App { get; private set; }
        public CentralServerData Data { get; private set; }

        public void Dispose()
        {
            AppContext.SetData("APP_CONFIG_FILE", null);
            this.App.StopAsync().Wait();
            File.Delete(this.ConfigFilePath);
        }
    }
}
