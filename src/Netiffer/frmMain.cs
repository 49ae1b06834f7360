using System;
using System.Net;
using System.Windows.Forms;

namespace Netiffer {
    public partial class frmMain : Form {
        // Capture types in the order of cboType's items
        private static readonly Int32[] netifferTypes = {
            NetifferDll.NETIFFER_SNIFFER, NetifferDll.NETIFFER_HOOKAPI, NetifferDll.NETIFFER_MAPSVR, NetifferDll.NETIFFER_PROXY };
        // Names of the NETIFFER_* values, shown in the status bar
        private static readonly String[] typeNames = { "Sniffer", "Map server", "Hook API", "Data file", "Proxy" };
        // Record index whose conversation the list shows, or -1 for every record
        private Int32 iFilterKey = -1;
        // Record index of the selected row, kept since Mono's virtual ListView drops its selection when the size changes
        private Int32 iSelectedRecord = -1;

        public frmMain()
        {
            InitializeComponent();
            cboType.SelectedIndex = 0;
            cboProtocol.SelectedIndex = 0;
        }

        private void mnuStart_Click(object sender, EventArgs e)
        {
            Int32 srcport, dstport;
            if (!Int32.TryParse(txtSrcPort.Text, out srcport) || !Int32.TryParse(txtDstPort.Text, out dstport))
            {
                MessageBox.Show("A port is not a number.", Text);
                return;
            }

            IntPtr hNetiffer = NetifferDll.GetNetifferHandle(netifferTypes[cboType.SelectedIndex]);
            // Protocol items: 0 any, 1 TCP, 2 UDP
            NetifferDll.Netiffer_Setting(hNetiffer, txtSrcIP.Text, srcport, txtDstIP.Text, dstport, cboProtocol.SelectedIndex, chkDux.Checked);
            NetifferDll.Netiffer_WithProcess(hNetiffer, chkProcess.Checked);
            Int32 iResult = NetifferDll.Netiffer_Start(hNetiffer, txtAdapter.Text);
            if (iResult != 0)
                MessageBox.Show("The capture could not start (error " + iResult + ").", Text);
            RefreshRecords();
        }

        private void mnuStop_Click(object sender, EventArgs e)
        {
            NetifferDll.Netiffer_Stop(NetifferDll.GetNetifferHandle());
        }

        private void mnuOpen_Click(object sender, EventArgs e)
        {
            if (dlgOpen.ShowDialog() != DialogResult.OK)
                return;

            Int32 iResult = NetifferDll.Netiffer_Start(NetifferDll.GetNetifferHandle(NetifferDll.NETIFFER_DATFILE), dlgOpen.FileName);
            // The file's records replace the current ones, the cached one among them
            NetifferDll._netinfo.lIndex = -1;
            ShowRecords(-1);
            if (iResult != 0)
                MessageBox.Show("The data file could not be opened (error " + iResult + ").", Text);
        }

        private void mnuSaveAs_Click(object sender, EventArgs e)
        {
            if (dlgSave.ShowDialog() != DialogResult.OK)
                return;

            Int32 iCount = NetifferDll.Netiffer_SaveAs(NetifferDll.GetNetifferHandle(), dlgSave.FileName);
            MessageBox.Show((iCount < 0) ? "The records could not be saved." : iCount + " records saved.", Text);
        }

        private void mnuClear_Click(object sender, EventArgs e)
        {
            NetifferDll.ClearNetRecord();
            ShowRecords(-1);
        }

        private void mnuFilter_Click(object sender, EventArgs e)
        {
            if (iSelectedRecord != -1)
                ShowRecords(iSelectedRecord);
        }

        private void mnuRemoveFilter_Click(object sender, EventArgs e)
        {
            ShowRecords(-1);
        }

        private void mnuDicom_Click(object sender, EventArgs e)
        {
            if (!NetifferDll.LoadDicomPlugIn(Handle) || !NetifferDll.StartPlugIn(true))
                MessageBox.Show("The DICOM plug-in could not be started.", Text);
            RefreshRecords();
        }

        private void mnuPlugInSetting_Click(object sender, EventArgs e)
        {
            NetifferDll.SettingPlugIn();
        }

        private void mnuPlugInStop_Click(object sender, EventArgs e)
        {
            NetifferDll.StartPlugIn(false);
            RefreshRecords();
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            RefreshRecords();
        }

        private void ShowRecords(Int32 iKey)
        {
            // Without a filter the old records may be gone, and the selected one with them
            if (iKey == -1)
                iSelectedRecord = -1;
            iFilterKey = iKey;
            RefreshRecords();
            lvRecords.Invalidate();
        }

        private void RefreshRecords()
        {
            Int32 iRecords = 0;
            if (iFilterKey != -1)
                iRecords = NetifferDll.GetFilterRecords(iFilterKey);
            else if (NetifferDll.GetNetifferHandle() != IntPtr.Zero)
                iRecords = NetifferDll.GetRecordMaxIndex() - NetifferDll.GetRecordMinIndex() + 1;

            if (lvRecords.VirtualListSize != iRecords)
                lvRecords.VirtualListSize = iRecords;

            Int32 iType = NetifferDll.GetNetifferType();
            lblStatus.Text = String.Format("Records: {0}   Type: {1}   Plug-in: {2}", iRecords,
                (iType < 0 || iType >= typeNames.Length) ? "none" : typeNames[iType], NetifferDll.IsStartedPlugIn ? "started" : "stopped");
        }

        private void lvRecords_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            e.Item = new ListViewItem(String.Empty);
            if (!NetifferDll.GetNetRecordInfo(e.ItemIndex, iFilterKey))
                return;

            TNETINFO info = NetifferDll._netinfo;
            String sProcess = NetifferDll.GetProcessName(info.lIndex);
            e.Item.Text = info.lIndex.ToString();
            e.Item.SubItems.AddRange(new String[] {
                info.lTime.ToString(),
                (info.lType == 1) ? "TCP" : "UDP",
                Endpoint(info.SourceIP, info.SourcePort),
                Endpoint(info.DestinationIP, info.DestinationPort),
                info.lDataLen.ToString(),
                (info.ProcessID == 0) ? sProcess : sProcess + " (" + info.ProcessID + ")" });
        }

        private void lvRecords_SelectedIndexChanged(object sender, EventArgs e)
        {
            TNETINFO info = new TNETINFO(0, 0, 0, 0);
            if (lvRecords.SelectedIndices.Count > 0 && NetifferDll.GetNetRecordInfo(lvRecords.SelectedIndices[0], iFilterKey, ref info))
            {
                iSelectedRecord = info.lIndex;
                hexData.AddHexEditData(NetifferDll.GetNetRecordData(info.lIndex, info.lDataLen));
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            tmrRefresh.Stop();
            NetifferDll.DeleteNetiffer();
        }

        // IP and port arrive in network byte order
        private static String Endpoint(Int32 ip, Int32 port)
        {
            return new IPAddress((UInt32)ip).ToString() + ":" + (UInt16)IPAddress.NetworkToHostOrder((Int16)port);
        }
    }
}
