using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// NetifferDll keeps one capture object for the whole process
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Netiffer.Tests
{
    // Loopback traffic and the waits that the capture tests share
    static class Capture
    {
        /// <summary>
        /// Polls up to 250 times, 20 ms apart, so about 5 seconds. DoEvents lets queued form
        /// messages and timers run between checks. The final check still counts a condition met
        /// during the last sleep.
        /// </summary>
        public static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 250 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        public static UdpClient Udp()
        {
            // Port 0 lets the system pick a free port.
            return new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        }

        public static int Port(UdpClient udp)
        {
            return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
        }

        public static void Send(UdpClient from, UdpClient to, String text)
        {
            // ASCII gives one byte per character, so text.Length is the byte count.
            from.Send(Encoding.ASCII.GetBytes(text), text.Length, (IPEndPoint)to.Client.LocalEndPoint);
        }

        public static IntPtr Start(Int32 type, Int32 dstport, Int32 protocol, bool bDux, bool bWithProcess = false)
        {
            IntPtr hNetiffer = NetifferDll.GetNetifferHandle(type);
            NetifferDll.Netiffer_Setting(hNetiffer, "", 0, "127.0.0.1", dstport, protocol, bDux);
            NetifferDll.Netiffer_WithProcess(hNetiffer, bWithProcess);
            Assert.Equal(0, NetifferDll.Netiffer_Start(hNetiffer, "lo"));
            return hNetiffer;
        }
    }
}
