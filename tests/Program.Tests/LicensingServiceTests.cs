/*
 * Runs the local licensing server on a free loopback port and calls the four service operations
 * through the generated SOAP client, each of which must answer "refused". Once the server is
 * closed, the same address must fail with EndpointNotFoundException, which ties those answers to
 * the server.
 */
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Engine.MultiThreading.AppLicensingServiceReference;
using Xunit;

namespace Program.Tests
{
    public class LicensingServiceTests
    {
        [Fact]
        public void EveryOperationIsRefusedByTheStandIn()
        {
            // Port 0 lets the OS pick a free port, and the probe is stopped at once so the HTTP
            // server can bind that number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener server = LicensingServer.Program.Start(port);
            try
            {
                var client = new AppLicensingServicePortTypeClient(new BasicHttpBinding(),
                    new EndpointAddress("http://127.0.0.1:" + port + "/"));
                Assert.Equal("refused", client.Register("App", "1.0", "KEY", "user"));
                Assert.Equal("refused", client.Validate("hash"));
                Assert.Equal("refused", client.Block("hash"));
                Assert.Equal("refused", client.Activate("hash"));
                client.Close();
            }
            finally
            {
                server.Close();
            }
            // The replies come from the endpoint: with nothing listening there, the call fails.
            var unanswered = new AppLicensingServicePortTypeClient(new BasicHttpBinding(),
                new EndpointAddress("http://127.0.0.1:" + port + "/"));
            Assert.Throws<EndpointNotFoundException>(() => unanswered.Validate("hash"));
        }
    }
}
