namespace Netiffer {
    partial class frmMain {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCapture = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStart = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStop = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClear = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPlugIn = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDicom = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPlugInSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPlugInStop = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlSetting = new System.Windows.Forms.Panel();
            this.lblType = new System.Windows.Forms.Label();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.lblAdapter = new System.Windows.Forms.Label();
            this.txtAdapter = new System.Windows.Forms.TextBox();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.cboProtocol = new System.Windows.Forms.ComboBox();
            this.lblSrcIP = new System.Windows.Forms.Label();
            this.txtSrcIP = new System.Windows.Forms.TextBox();
            this.lblSrcPort = new System.Windows.Forms.Label();
            this.txtSrcPort = new System.Windows.Forms.TextBox();
            this.lblDstIP = new System.Windows.Forms.Label();
            this.txtDstIP = new System.Windows.Forms.TextBox();
            this.lblDstPort = new System.Windows.Forms.Label();
            this.txtDstPort = new System.Windows.Forms.TextBox();
            this.chkDux = new System.Windows.Forms.CheckBox();
            this.chkProcess = new System.Windows.Forms.CheckBox();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.lvRecords = new System.Windows.Forms.ListView();
            this.colNo = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colProtocol = new System.Windows.Forms.ColumnHeader();
            this.colSource = new System.Windows.Forms.ColumnHeader();
            this.colDestination = new System.Windows.Forms.ColumnHeader();
            this.colLength = new System.Windows.Forms.ColumnHeader();
            this.colProcess = new System.Windows.Forms.ColumnHeader();
            this.hexData = new UIControl.HexEditControl();
            this.stsMain = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.menuMain.SuspendLayout();
            this.pnlSetting.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.stsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuCapture,
            this.mnuView,
            this.mnuPlugIn});
            this.menuMain.Name = "menuMain";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpen,
            this.mnuSaveAs});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            // 
            // mnuOpen
            // 
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Text = "&Open data file...";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // mnuSaveAs
            // 
            this.mnuSaveAs.Name = "mnuSaveAs";
            this.mnuSaveAs.Text = "&Save as...";
            this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
            // 
            // mnuCapture
            // 
            this.mnuCapture.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuStart,
            this.mnuStop,
            this.mnuClear});
            this.mnuCapture.Name = "mnuCapture";
            this.mnuCapture.Text = "&Capture";
            // 
            // mnuStart
            // 
            this.mnuStart.Name = "mnuStart";
            this.mnuStart.Text = "S&tart";
            this.mnuStart.Click += new System.EventHandler(this.mnuStart_Click);
            // 
            // mnuStop
            // 
            this.mnuStop.Name = "mnuStop";
            this.mnuStop.Text = "Sto&p";
            this.mnuStop.Click += new System.EventHandler(this.mnuStop_Click);
            // 
            // mnuClear
            // 
            this.mnuClear.Name = "mnuClear";
            this.mnuClear.Text = "&Clear";
            this.mnuClear.Click += new System.EventHandler(this.mnuClear_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFilter,
            this.mnuRemoveFilter});
            this.mnuView.Name = "mnuView";
            this.mnuView.Text = "&View";
            // 
            // mnuFilter
            // 
            this.mnuFilter.Name = "mnuFilter";
            this.mnuFilter.Text = "&Filter conversation";
            this.mnuFilter.Click += new System.EventHandler(this.mnuFilter_Click);
            // 
            // mnuRemoveFilter
            // 
            this.mnuRemoveFilter.Name = "mnuRemoveFilter";
            this.mnuRemoveFilter.Text = "&Remove filter";
            this.mnuRemoveFilter.Click += new System.EventHandler(this.mnuRemoveFilter_Click);
            // 
            // mnuPlugIn
            // 
            this.mnuPlugIn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDicom,
            this.mnuPlugInSetting,
            this.mnuPlugInStop});
            this.mnuPlugIn.Name = "mnuPlugIn";
            this.mnuPlugIn.Text = "&Plug-in";
            // 
            // mnuDicom
            // 
            this.mnuDicom.Name = "mnuDicom";
            this.mnuDicom.Text = "&DICOM";
            this.mnuDicom.Click += new System.EventHandler(this.mnuDicom_Click);
            // 
            // mnuPlugInSetting
            // 
            this.mnuPlugInSetting.Name = "mnuPlugInSetting";
            this.mnuPlugInSetting.Text = "&Setting";
            this.mnuPlugInSetting.Click += new System.EventHandler(this.mnuPlugInSetting_Click);
            // 
            // mnuPlugInStop
            // 
            this.mnuPlugInStop.Name = "mnuPlugInStop";
            this.mnuPlugInStop.Text = "S&top";
            this.mnuPlugInStop.Click += new System.EventHandler(this.mnuPlugInStop_Click);
            // 
            // pnlSetting
            // 
            this.pnlSetting.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblType,
            this.cboType,
            this.lblAdapter,
            this.txtAdapter,
            this.lblProtocol,
            this.cboProtocol,
            this.lblSrcIP,
            this.txtSrcIP,
            this.lblSrcPort,
            this.txtSrcPort,
            this.lblDstIP,
            this.txtDstIP,
            this.lblDstPort,
            this.txtDstPort,
            this.chkDux,
            this.chkProcess});
            this.pnlSetting.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSetting.Name = "pnlSetting";
            this.pnlSetting.Size = new System.Drawing.Size(780, 68);
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(8, 11);
            this.lblType.Name = "lblType";
            this.lblType.Text = "Type";
            // 
            // cboType
            // 
            this.cboType.Location = new System.Drawing.Point(70, 8);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(110, 21);
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.Items.AddRange(new object[] { "Sniffer", "Hook API", "Map server", "Proxy" });
            // 
            // lblAdapter
            // 
            this.lblAdapter.AutoSize = true;
            this.lblAdapter.Location = new System.Drawing.Point(190, 11);
            this.lblAdapter.Name = "lblAdapter";
            this.lblAdapter.Text = "Adapter";
            // 
            // txtAdapter
            // 
            this.txtAdapter.Location = new System.Drawing.Point(250, 8);
            this.txtAdapter.Name = "txtAdapter";
            this.txtAdapter.Size = new System.Drawing.Size(90, 21);
            // 
            // lblProtocol
            // 
            this.lblProtocol.AutoSize = true;
            this.lblProtocol.Location = new System.Drawing.Point(350, 11);
            this.lblProtocol.Name = "lblProtocol";
            this.lblProtocol.Text = "Protocol";
            // 
            // cboProtocol
            // 
            this.cboProtocol.Location = new System.Drawing.Point(420, 8);
            this.cboProtocol.Name = "cboProtocol";
            this.cboProtocol.Size = new System.Drawing.Size(80, 21);
            this.cboProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProtocol.Items.AddRange(new object[] { "Any", "TCP", "UDP" });
            // 
            // lblSrcIP
            // 
            this.lblSrcIP.AutoSize = true;
            this.lblSrcIP.Location = new System.Drawing.Point(8, 41);
            this.lblSrcIP.Name = "lblSrcIP";
            this.lblSrcIP.Text = "Source IP";
            // 
            // txtSrcIP
            // 
            this.txtSrcIP.Location = new System.Drawing.Point(70, 38);
            this.txtSrcIP.Name = "txtSrcIP";
            this.txtSrcIP.Size = new System.Drawing.Size(110, 21);
            // 
            // lblSrcPort
            // 
            this.lblSrcPort.AutoSize = true;
            this.lblSrcPort.Location = new System.Drawing.Point(190, 41);
            this.lblSrcPort.Name = "lblSrcPort";
            this.lblSrcPort.Text = "Port";
            // 
            // txtSrcPort
            // 
            this.txtSrcPort.Location = new System.Drawing.Point(250, 38);
            this.txtSrcPort.Name = "txtSrcPort";
            this.txtSrcPort.Size = new System.Drawing.Size(90, 21);
            this.txtSrcPort.Text = "0";
            // 
            // lblDstIP
            // 
            this.lblDstIP.AutoSize = true;
            this.lblDstIP.Location = new System.Drawing.Point(350, 41);
            this.lblDstIP.Name = "lblDstIP";
            this.lblDstIP.Text = "Destination IP";
            // 
            // txtDstIP
            // 
            this.txtDstIP.Location = new System.Drawing.Point(440, 38);
            this.txtDstIP.Name = "txtDstIP";
            this.txtDstIP.Size = new System.Drawing.Size(110, 21);
            // 
            // lblDstPort
            // 
            this.lblDstPort.AutoSize = true;
            this.lblDstPort.Location = new System.Drawing.Point(560, 41);
            this.lblDstPort.Name = "lblDstPort";
            this.lblDstPort.Text = "Port";
            // 
            // txtDstPort
            // 
            this.txtDstPort.Location = new System.Drawing.Point(600, 38);
            this.txtDstPort.Name = "txtDstPort";
            this.txtDstPort.Size = new System.Drawing.Size(70, 21);
            this.txtDstPort.Text = "0";
            // 
            // chkDux
            // 
            this.chkDux.AutoSize = true;
            this.chkDux.Location = new System.Drawing.Point(520, 10);
            this.chkDux.Name = "chkDux";
            this.chkDux.Text = "Both directions";
            // 
            // chkProcess
            // 
            this.chkProcess.AutoSize = true;
            this.chkProcess.Location = new System.Drawing.Point(640, 10);
            this.chkProcess.Name = "chkProcess";
            this.chkProcess.Text = "With process";
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitMain.Panel1.Controls.Add(this.lvRecords);
            this.splitMain.Panel2.Controls.Add(this.hexData);
            this.splitMain.Size = new System.Drawing.Size(780, 440);
            this.splitMain.SplitterDistance = 240;
            // 
            // lvRecords
            // 
            this.lvRecords.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNo,
            this.colTime,
            this.colProtocol,
            this.colSource,
            this.colDestination,
            this.colLength,
            this.colProcess});
            this.lvRecords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvRecords.FullRowSelect = true;
            this.lvRecords.HideSelection = false;
            this.lvRecords.MultiSelect = false;
            this.lvRecords.Name = "lvRecords";
            this.lvRecords.View = System.Windows.Forms.View.Details;
            this.lvRecords.VirtualMode = true;
            this.lvRecords.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvRecords_RetrieveVirtualItem);
            this.lvRecords.SelectedIndexChanged += new System.EventHandler(this.lvRecords_SelectedIndexChanged);
            // 
            // colNo
            // 
            this.colNo.Text = "No.";
            this.colNo.Width = 60;
            // 
            // colTime
            // 
            this.colTime.Text = "Time";
            this.colTime.Width = 90;
            // 
            // colProtocol
            // 
            this.colProtocol.Text = "Protocol";
            this.colProtocol.Width = 60;
            // 
            // colSource
            // 
            this.colSource.Text = "Source";
            this.colSource.Width = 150;
            // 
            // colDestination
            // 
            this.colDestination.Text = "Destination";
            this.colDestination.Width = 150;
            // 
            // colLength
            // 
            this.colLength.Text = "Length";
            this.colLength.Width = 60;
            // 
            // colProcess
            // 
            this.colProcess.Text = "Process";
            this.colProcess.Width = 150;
            // 
            // hexData
            // 
            this.hexData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hexData.Name = "hexData";
            // 
            // stsMain
            // 
            this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus});
            this.stsMain.Name = "stsMain";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Enabled = true;
            this.tmrRefresh.Interval = 500;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // dlgOpen
            // 
            this.dlgOpen.Title = "Open data file";
            // 
            // frmMain
            // 
            this.ClientSize = new System.Drawing.Size(780, 560);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.pnlSetting);
            this.Controls.Add(this.stsMain);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.Name = "frmMain";
            this.Text = "Netiffer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.pnlSetting.ResumeLayout(false);
            this.pnlSetting.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.stsMain.ResumeLayout(false);
            this.stsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveAs;
        private System.Windows.Forms.ToolStripMenuItem mnuCapture;
        private System.Windows.Forms.ToolStripMenuItem mnuStart;
        private System.Windows.Forms.ToolStripMenuItem mnuStop;
        private System.Windows.Forms.ToolStripMenuItem mnuClear;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuFilter;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveFilter;
        private System.Windows.Forms.ToolStripMenuItem mnuPlugIn;
        private System.Windows.Forms.ToolStripMenuItem mnuDicom;
        private System.Windows.Forms.ToolStripMenuItem mnuPlugInSetting;
        private System.Windows.Forms.ToolStripMenuItem mnuPlugInStop;
        private System.Windows.Forms.Panel pnlSetting;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Label lblAdapter;
        private System.Windows.Forms.TextBox txtAdapter;
        private System.Windows.Forms.Label lblProtocol;
        private System.Windows.Forms.ComboBox cboProtocol;
        private System.Windows.Forms.Label lblSrcIP;
        private System.Windows.Forms.TextBox txtSrcIP;
        private System.Windows.Forms.Label lblSrcPort;
        private System.Windows.Forms.TextBox txtSrcPort;
        private System.Windows.Forms.Label lblDstIP;
        private System.Windows.Forms.TextBox txtDstIP;
        private System.Windows.Forms.Label lblDstPort;
        private System.Windows.Forms.TextBox txtDstPort;
        private System.Windows.Forms.CheckBox chkDux;
        private System.Windows.Forms.CheckBox chkProcess;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.ListView lvRecords;
        private System.Windows.Forms.ColumnHeader colNo;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.ColumnHeader colProtocol;
        private System.Windows.Forms.ColumnHeader colSource;
        private System.Windows.Forms.ColumnHeader colDestination;
        private System.Windows.Forms.ColumnHeader colLength;
        private System.Windows.Forms.ColumnHeader colProcess;
        private UIControl.HexEditControl hexData;
        private System.Windows.Forms.StatusStrip stsMain;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.Timer tmrRefresh;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.SaveFileDialog dlgSave;
    }
}
