/*
 * Gets a free loopback TCP port by starting a listener on port 0 so the OS picks one, reading it
 * back, then stopping.
 */
using System.Net;
using System.Net.Sockets;

namespace Tests
{
    public static class Ports
    {
        public static int Free()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
