using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace TrayServer
{
    /// <summary>
    /// Port checks for the web server's address.
    /// </summary>
    internal static class TcpPortService
    {
        /// <summary>
        /// True when this process may not listen on the port at all (a reserved or privileged port).
        /// </summary>
        public static bool IsPortLocked(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
                return false;
            }
            catch (SocketException ex)
            {
                return ex.SocketErrorCode == SocketError.AccessDenied;
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// The port of url, or the next higher one that no TCP listener uses.
        /// </summary>
        public static Task<int> GetNextAvailablePort(string url)
        {
            return Task.Run(() =>
            {
                var used = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(e => e.Port).ToList();
                var port = new Uri(url).Port;
                while (port < IPEndPoint.MaxPort && used.Contains(port))
                    port++;
                return port;
            });
        }
    }
}
