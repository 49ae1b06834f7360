using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace Netiffer.Tests
{
    public class NetifferDllTests : IDisposable
    {
        public void Dispose()
        {
            // The plug-in is stopped before the capture object is deleted.
            NetifferDll.StartPlugIn(false);
            NetifferDll.DeleteNetiffer();
        }

        static Int32 Records()
        {
            // Both indices are inclusive. For example, min 0 and max 2 give 3 records.
            return NetifferDll.GetRecordMaxIndex() - NetifferDll.GetRecordMinIndex() + 1;
        }

        /// <summary>
        /// Key -1 reads the full list. Any other key reads the rows filtered by that record's
        /// conversation.
        /// </summary>
        static TNETINFO Record(Int32 row, Int32 key = -1)
        {
            TNETINFO info = new TNETINFO(0, 0, 0, 0);
            Assert.True(NetifferDll.GetNetRecordInfo(row, key, ref info));
            return info;
        }

        static String Data(TNETINFO info)
        {
            return Encoding.ASCII.GetString(NetifferDll.GetNetRecordData(info.lIndex, info.lDataLen));
        }

        static Int32 NetworkPort(Int32 port)
        {
            // Ports are stored in network byte order. On a little-endian host, port 4660 (0x1234)
            // becomes 13330 (0x3412). The UInt16 cast keeps ports above 32767 positive.
            return (UInt16)IPAddress.HostToNetworkOrder((Int16)port);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Sniffer_KeepsTheSetPort_AndTheReplyOnlyWithBothDirections(bool bDux)
        {
            using (UdpClient kept = Capture.Udp())
            using (UdpClient other = Capture.Udp())
            using (UdpClient sender = Capture.Udp())
            {
                Capture.Start(NetifferDll.NETIFFER_SNIFFER, Capture.Port(kept), 2, bDux);
                // Sent to a port other than the set one, so it is never recorded.
                Capture.Send(sender, other, "dropped");
                Capture.Send(sender, kept, "kept");
                // The reply goes from the set port. It is recorded only with bDux, so without it
                // row 1 is "last".
                Capture.Send(kept, sender, "reply");
                Capture.Send(sender, kept, "last");
                Assert.True(Capture.WaitFor(() => Records() >= (bDux ? 3 : 2)));

                // The wait accepts more, but the count must be exact.
                Assert.Equal(bDux ? 3 : 2, Records());
                TNETINFO info = Record(0);
                Assert.Equal("kept", Data(info));
                Assert.Equal(2, info.lType);
                Assert.Equal(NetworkPort(Capture.Port(sender)), info.SourcePort);
                Assert.Equal(NetworkPort(Capture.Port(kept)), info.DestinationPort);
                // The address bytes are in network order, read as Int32 the same way the record
                // holds them.
                Assert.Equal(BitConverter.ToInt32(IPAddress.Loopback.GetAddressBytes(), 0), info.DestinationIP);
                Assert.Equal(bDux ? "reply" : "last", Data(Record(1)));
            }
        }

        [Fact]
        public void Proxy_RelaysAndRecordsBothDirections()
        {
            TcpListener target = new TcpListener(IPAddress.Loopback, 0);
            // The listener only reserves a free port and is stopped so the proxy can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            target.Start();
            free.Start();
            Int32 listenPort = ((IPEndPoint)free.LocalEndpoint).Port;
            Int32 targetPort = ((IPEndPoint)target.LocalEndpoint).Port;
            free.Stop();

            IntPtr hNetiffer = NetifferDll.GetNetifferHandle(NetifferDll.NETIFFER_PROXY);
            NetifferDll.Netiffer_Setting(hNetiffer, "127.0.0.1", listenPort, "127.0.0.1", targetPort, 0, true);
            Assert.Equal(0, NetifferDll.Netiffer_Start(hNetiffer, ""));
            using (TcpClient client = new TcpClient("127.0.0.1", listenPort))
            using (TcpClient server = target.AcceptTcpClient())
            {
                Assert.Equal("ping", Relay(client, server, "ping"));
                Assert.Equal("pong!", Relay(server, client, "pong!"));
                Assert.True(Capture.WaitFor(() => Records() == 2));
                Assert.Equal("ping", Data(Record(0)));
                Assert.Equal(NetworkPort(targetPort), Record(0).DestinationPort);
                Assert.Equal("pong!", Data(Record(1)));
                // The reply record is addressed to the client's port, not to the proxy's listening
                // port.
                Assert.Equal(NetworkPort(((IPEndPoint)client.Client.LocalEndPoint).Port), Record(1).DestinationPort);
            }
            target.Stop();
        }

        static String Relay(TcpClient from, TcpClient to, String text)
        {
            from.GetStream().Write(Encoding.ASCII.GetBytes(text), 0, text.Length);
            Byte[] buffer = new Byte[text.Length];
            // A single Read may return fewer bytes than were sent.
            for (Int32 n = 0; n < buffer.Length; )
                n += to.GetStream().Read(buffer, n, buffer.Length - n);
            return Encoding.ASCII.GetString(buffer);
        }

        [Fact]
        public void WithProcess_NamesTheProcessOwningTheSocket()
        {
            using (UdpClient receiver = Capture.Udp())
            using (UdpClient sender = Capture.Udp())
            {
                Capture.Start(NetifferDll.NETIFFER_SNIFFER, Capture.Port(receiver), 2, false, true);
                Capture.Send(sender, receiver, "whose");
                Assert.True(Capture.WaitFor(() => Records() == 1));
                // The sender lives in this process, so the owning process ID is this test's.
                Assert.Equal(Process.GetCurrentProcess().Id, Record(0).ProcessID);
                Assert.NotEqual(String.Empty, NetifferDll.GetProcessName(0));
            }
        }

        [Fact]
        public void SaveAs_ThenOpenTheDataFile_BringsTheRecordsBack()
        {
            String file = Path.GetTempFileName();
            using (UdpClient receiver = Capture.Udp())
            using (UdpClient sender = Capture.Udp())
            {
                IntPtr hNetiffer = Capture.Start(NetifferDll.NETIFFER_SNIFFER, Capture.Port(receiver), 2, false, true);
                Capture.Send(sender, receiver, "one");
                Capture.Send(sender, receiver, "two");
                Assert.True(Capture.WaitFor(() => Records() == 2));
                // Returns the number of records written.
                Assert.Equal(2, NetifferDll.Netiffer_SaveAs(hNetiffer, file));
            }

            // The capture object is shared, so asking for a data-file handle replaces the sniffer.
            // GetNetifferType confirms this below.
            IntPtr hFile = NetifferDll.GetNetifferHandle(NetifferDll.NETIFFER_DATFILE);
            Assert.Equal(0, NetifferDll.Netiffer_Start(hFile, file));
            Assert.Equal(NetifferDll.NETIFFER_DATFILE, NetifferDll.GetNetifferType());
            Assert.Equal(2, Records());
            Assert.Equal("two", Data(Record(1)));
            // The owning process ID is saved with each record and comes back from the file.
            Assert.Equal(Process.GetCurrentProcess().Id, Record(1).ProcessID);
            Assert.NotEqual(String.Empty, NetifferDll.GetProcessName(1));
            File.Delete(file);
        }

        [Fact]
        public void Start_FailsOnAMissingAdapterOrDataFile()
        {
            Assert.NotEqual(0, NetifferDll.Netiffer_Start(NetifferDll.GetNetifferHandle(NetifferDll.NETIFFER_SNIFFER), "no-such-adapter"));
            Assert.NotEqual(0, NetifferDll.Netiffer_Start(NetifferDll.GetNetifferHandle(NetifferDll.NETIFFER_DATFILE), "/no/such/file"));
            // A failed start leaves no records.
            Assert.Equal(0, Records());
        }

        [Fact]
        public void Filter_KeepsTheSelectedConversationInBothDirections()
        {
            using (UdpClient a = Capture.Udp())
            using (UdpClient b = Capture.Udp())
            using (UdpClient c = Capture.Udp())
            {
                Capture.Start(NetifferDll.NETIFFER_SNIFFER, 0, 2, false);
                Capture.Send(a, b, "a to b");
                Capture.Send(a, c, "a to c");
                Capture.Send(b, a, "b to a");
                Assert.True(Capture.WaitFor(() => Records() >= 3));
                // Stopped so no new packet shifts the rows during the scan.
                NetifferDll.Netiffer_Stop(NetifferDll.GetNetifferHandle());

                Int32 key = -1;
                for (Int32 row = 0; row < Records(); row++)
                    if (Data(Record(row)) == "a to b")
                        key = Record(row).lIndex;
                // "a to b" and "b to a" share the conversation. "a to c" does not.
                Assert.Equal(2, NetifferDll.GetFilterRecords(key));
                Assert.Equal("a to b", Data(Record(0, key)));
                Assert.Equal("b to a", Data(Record(1, key)));
                TNETINFO info = new TNETINFO(0, 0, 0, 0);
                // A row past the filtered count is refused.
                Assert.False(NetifferDll.GetNetRecordInfo(2, key, ref info));
            }
        }

        [Fact]
        public void Clear_DropsTheRecordsAndRestartsTheIndices()
        {
            using (UdpClient receiver = Capture.Udp())
            using (UdpClient sender = Capture.Udp())
            {
                Capture.Start(NetifferDll.NETIFFER_SNIFFER, Capture.Port(receiver), 2, false);
                Capture.Send(sender, receiver, "old");
                Assert.True(Capture.WaitFor(() => Records() == 1));
                // This overload fills NetifferDll._netinfo instead of a passed record.
                Assert.True(NetifferDll.GetNetRecordInfo(0, -1));

                NetifferDll.ClearNetRecord();
                Assert.Equal(0, Records());
                Capture.Send(sender, receiver, "newer");
                Assert.True(Capture.WaitFor(() => Records() == 1));
                Assert.True(NetifferDll.GetNetRecordInfo(0, -1));
                // Clearing restarts lIndex at 0.
                Assert.Equal(0, NetifferDll._netinfo.lIndex);
                Assert.Equal("newer", Data(NetifferDll._netinfo));
            }
        }

        [Fact]
        public void PlugIn_IsRefusedBeforeALoadAndStartsAfterIt()
        {
            NetifferDll.GetNetifferHandle(NetifferDll.NETIFFER_SNIFFER);
            // Starting is refused until a plug-in has been loaded.
            Assert.False(NetifferDll.StartPlugIn(true));
            Assert.True(NetifferDll.LoadDicomPlugIn(IntPtr.Zero));
            Assert.True(NetifferDll.StartPlugIn(true));
            Assert.True(NetifferDll.IsStartedPlugIn);
            // A stop call returns false.
            Assert.False(NetifferDll.StartPlugIn(false));
        }
    }
}
