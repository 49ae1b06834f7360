using System;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using UIControl;
using Xunit;

namespace Netiffer.Tests
{
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Drops the process-wide capture object, so each test starts without records or a running
        /// capture.
        /// </summary>
        public void Dispose()
        {
            NetifferDll.DeleteNetiffer();
        }

        [Fact]
        public void MainWindow_CapturesListsShowsFiltersClearsAndCloses()
        {
            using (UdpClient receiver = Capture.Udp())
            using (UdpClient first = Capture.Udp())
            using (UdpClient second = Capture.Udp())
            using (frmMain frm = new frmMain())
            {
                frm.Show();
                Find(frm, "txtAdapter").Text = "lo";
                Find(frm, "txtDstPort").Text = Capture.Port(receiver).ToString();
                ((ComboBox)Find(frm, "cboProtocol")).SelectedIndex = 2;
                Click(frm, "mnuStart");
                Capture.Send(first, receiver, "first");
                Capture.Send(second, receiver, "second");

                ListView list = (ListView)Find(frm, "lvRecords");
                // Records arrive outside the UI thread. WaitFor pumps messages so the virtual list
                // can grow.
                Assert.True(Capture.WaitFor(() => list.VirtualListSize == 2));
                Assert.Contains("Sniffer", ((StatusStrip)Find(frm, "stsMain")).Items[0].Text);
                Assert.Equal("UDP", list.Items[1].SubItems[2].Text);
                // Column 3 holds the source as address:port.
                Assert.Equal("127.0.0.1:" + Capture.Port(second), list.Items[1].SubItems[3].Text);

                list.SelectedIndices.Add(1);
                // The shown bytes are private to the control and read by reflection.
                FieldInfo shown = typeof(HexEditControl).GetField("m_HexEditDataBytes", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.Equal("second", Encoding.ASCII.GetString((byte[])shown.GetValue(Find(frm, "hexData"))));

                // The filter keeps the selected row's conversation, so only the packet from second
                // remains.
                Click(frm, "mnuFilter");
                Assert.Equal(1, list.VirtualListSize);
                Assert.Equal("127.0.0.1:" + Capture.Port(second), list.Items[0].SubItems[3].Text);
                Click(frm, "mnuRemoveFilter");
                Assert.Equal(2, list.VirtualListSize);
                // Removing the filter restores the capture order, with first back at row 0.
                Assert.Equal("127.0.0.1:" + Capture.Port(first), list.Items[0].SubItems[3].Text);
                Click(frm, "mnuClear");
                Assert.Equal(0, list.VirtualListSize);
                Capture.Send(second, receiver, "after");
                // Clearing does not stop the capture.
                Assert.True(Capture.WaitFor(() => list.VirtualListSize == 1));
                Assert.Equal("127.0.0.1:" + Capture.Port(second), list.Items[0].SubItems[3].Text);

                frm.Close();
                // Closing the window deletes the capture object, and the handle then reads as
                // zero.
                Assert.Equal(IntPtr.Zero, NetifferDll.GetNetifferHandle());
            }
        }

        static Control Find(Form frm, String name)
        {
            return frm.Controls.Find(name, true)[0];
        }

        static void Click(Form frm, String name)
        {
            // Searches only the drop-down items one level under each top menu.
            frm.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripItem>())
                .First(item => item.Name == name).PerformClick();
        }
    }
}
