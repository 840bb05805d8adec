namespace MivoNia
{
    partial class MainFunctionForm
    {
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFunctionForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tsslbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txt_address = new System.Windows.Forms.TextBox();
            this.buttonMemoryRefresh = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbox_datawidth = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txt_Size = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.button_DeleteFile = new System.Windows.Forms.Button();
            this.listView_MultiFileList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.displayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readMemoryOfFileSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.VerifyMemoryOfFileSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cRCVerifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button_AddFile = new System.Windows.Forms.Button();
            this.button_DownLoad = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_memo1 = new System.Windows.Forms.TabPage();
            this.groupBox_memo1 = new System.Windows.Forms.GroupBox();
            this.dataGridView_memo1 = new System.Windows.Forms.DataGridView();
            this.button_EnableBank3 = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.txt_RAMsize = new System.Windows.Forms.TextBox();
            this.tabPage_file1 = new System.Windows.Forms.TabPage();
            this.groupBox_file1 = new System.Windows.Forms.GroupBox();
            this.dataGridView_file1 = new System.Windows.Forms.DataGridView();
            this.txt_CheckSum = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.button_connect = new System.Windows.Forms.Button();
            this.textBox_DeviceInfo = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox_Extra = new System.Windows.Forms.GroupBox();
            this.btn_SPIM_Config = new System.Windows.Forms.Button();
            this.btn_QSPI_Config = new System.Windows.Forms.Button();
            this.label_BLE_Status = new System.Windows.Forms.Label();
            this.button_FlashCRC = new System.Windows.Forms.Button();
            this.richTextBox_ATLINKInfo = new System.Windows.Forms.TextBox();
            this.button_CRC = new System.Windows.Forms.Button();
            this.comboBox_LinkType = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.file1SaveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.memory1SaveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.MakeEnFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_JLink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ATLink = new System.Windows.Forms.ToolStripMenuItem();
            this.targetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.massEraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flashEraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extFlashEraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SysMemoEraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setcorEraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.blockEraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.QSPIEraseFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.QSPIEraseSectorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.UserSystemDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OTPtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.accessProtectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FAPenableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FAPdisableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.accessProtectToolStripMenuItem_415 = new System.Windows.Forms.ToolStripMenuItem();
            this.FAPLevel1enableToolStripMenuItem_415 = new System.Windows.Forms.ToolStripMenuItem();
            this.FAPLevel2enableToolStripMenuItem_415 = new System.Windows.Forms.ToolStripMenuItem();
            this.FAPDisableToolStripMenuItem_415 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.DisableSlibToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.APModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.programeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.FlashCRCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.DebugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.blueToothModuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BLE_eraseMainSpaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BLE_setcorEraseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.BLE_accessPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BLE_Access_enableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BLE_Access_disableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.bLEDebugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.简体中文ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ATLinkConDiagramStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ATLinkFWUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ATLinkFWUpdateManualtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ATLinkFWUpdateOnlinetoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ICPAutoDownload_toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WeldefenResouceDownload_toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage_memo1.SuspendLayout();
            this.groupBox_memo1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_memo1)).BeginInit();
            this.tabPage_file1.SuspendLayout();
            this.groupBox_file1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_file1)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox_Extra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsslbl
            // 
            this.tsslbl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tsslbl, "tsslbl");
            this.tsslbl.ForeColor = System.Drawing.Color.Black;
            this.tsslbl.Name = "tsslbl";
            // 
            // toolStripStatusLabel1
            // 
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Spring = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslbl,
            this.toolStripStatusLabel1});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txt_address);
            this.groupBox3.Controls.Add(this.buttonMemoryRefresh);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.cbox_datawidth);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.txt_Size);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // txt_address
            // 
            resources.ApplyResources(this.txt_address, "txt_address");
            this.txt_address.Name = "txt_address";
            this.txt_address.TextChanged += new System.EventHandler(this.txt_address_TextChanged);
            // 
            // buttonMemoryRefresh
            // 
            resources.ApplyResources(this.buttonMemoryRefresh, "buttonMemoryRefresh");
            this.buttonMemoryRefresh.Name = "buttonMemoryRefresh";
            this.buttonMemoryRefresh.UseVisualStyleBackColor = true;
            this.buttonMemoryRefresh.Click += new System.EventHandler(this.buttonMemoryRefresh_Click);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cbox_datawidth
            // 
            this.cbox_datawidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbox_datawidth, "cbox_datawidth");
            this.cbox_datawidth.FormattingEnabled = true;
            this.cbox_datawidth.Items.AddRange(new object[] {
            resources.GetString("cbox_datawidth.Items"),
            resources.GetString("cbox_datawidth.Items1"),
            resources.GetString("cbox_datawidth.Items2")});
            this.cbox_datawidth.Name = "cbox_datawidth";
            this.cbox_datawidth.SelectionChangeCommitted += new System.EventHandler(this.cbox_datawidth_SelectionChangeCommitted);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // txt_Size
            // 
            resources.ApplyResources(this.txt_Size, "txt_Size");
            this.txt_Size.Name = "txt_Size";
            this.txt_Size.TextChanged += new System.EventHandler(this.txt_Size_TextChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.button_DeleteFile);
            this.groupBox4.Controls.Add(this.listView_MultiFileList);
            this.groupBox4.Controls.Add(this.button_AddFile);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // button_DeleteFile
            // 
            resources.ApplyResources(this.button_DeleteFile, "button_DeleteFile");
            this.button_DeleteFile.Name = "button_DeleteFile";
            this.button_DeleteFile.UseVisualStyleBackColor = true;
            this.button_DeleteFile.Click += new System.EventHandler(this.button_DeleteFile_Click);
            // 
            // listView_MultiFileList
            // 
            this.listView_MultiFileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listView_MultiFileList.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.listView_MultiFileList, "listView_MultiFileList");
            this.listView_MultiFileList.FullRowSelect = true;
            this.listView_MultiFileList.GridLines = true;
            this.listView_MultiFileList.Name = "listView_MultiFileList";
            this.listView_MultiFileList.UseCompatibleStateImageBehavior = false;
            this.listView_MultiFileList.View = System.Windows.Forms.View.Details;
            this.listView_MultiFileList.Click += new System.EventHandler(this.listView_MultiFileList_Click);
            this.listView_MultiFileList.DoubleClick += new System.EventHandler(this.listView_MultiFileList_DoubleClick);
            this.listView_MultiFileList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView_MultiFileList_MouseDown);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.displayToolStripMenuItem,
            this.readMemoryOfFileSizeToolStripMenuItem,
            this.VerifyMemoryOfFileSizeToolStripMenuItem,
            this.cRCVerifyToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // displayToolStripMenuItem
            // 
            this.displayToolStripMenuItem.Name = "displayToolStripMenuItem";
            resources.ApplyResources(this.displayToolStripMenuItem, "displayToolStripMenuItem");
            this.displayToolStripMenuItem.Click += new System.EventHandler(this.displayToolStripMenuItem_Click);
            // 
            // readMemoryOfFileSizeToolStripMenuItem
            // 
            this.readMemoryOfFileSizeToolStripMenuItem.Name = "readMemoryOfFileSizeToolStripMenuItem";
            resources.ApplyResources(this.readMemoryOfFileSizeToolStripMenuItem, "readMemoryOfFileSizeToolStripMenuItem");
            this.readMemoryOfFileSizeToolStripMenuItem.Click += new System.EventHandler(this.readMemoryOfFileSizeToolStripMenuItem_Click);
            // 
            // VerifyMemoryOfFileSizeToolStripMenuItem
            // 
            this.VerifyMemoryOfFileSizeToolStripMenuItem.Name = "VerifyMemoryOfFileSizeToolStripMenuItem";
            resources.ApplyResources(this.VerifyMemoryOfFileSizeToolStripMenuItem, "VerifyMemoryOfFileSizeToolStripMenuItem");
            this.VerifyMemoryOfFileSizeToolStripMenuItem.Click += new System.EventHandler(this.VerifyMemoryOfFileSizeToolStripMenuItem_Click);
            // 
            // cRCVerifyToolStripMenuItem
            // 
            this.cRCVerifyToolStripMenuItem.Name = "cRCVerifyToolStripMenuItem";
            resources.ApplyResources(this.cRCVerifyToolStripMenuItem, "cRCVerifyToolStripMenuItem");
            this.cRCVerifyToolStripMenuItem.Click += new System.EventHandler(this.cRCVerifyToolStripMenuItem_Click);
            // 
            // button_AddFile
            // 
            resources.ApplyResources(this.button_AddFile, "button_AddFile");
            this.button_AddFile.Name = "button_AddFile";
            this.button_AddFile.UseVisualStyleBackColor = true;
            this.button_AddFile.Click += new System.EventHandler(this.button_AddFile_Click);
            // 
            // button_DownLoad
            // 
            resources.ApplyResources(this.button_DownLoad, "button_DownLoad");
            this.button_DownLoad.Name = "button_DownLoad";
            this.button_DownLoad.UseVisualStyleBackColor = true;
            this.button_DownLoad.Click += new System.EventHandler(this.programeToolStripMenuItem_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.AllowDrop = true;
            this.tabControl1.Controls.Add(this.tabPage_memo1);
            this.tabControl1.Controls.Add(this.tabPage_file1);
            this.tabControl1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage_memo1
            // 
            this.tabPage_memo1.Controls.Add(this.groupBox_memo1);
            resources.ApplyResources(this.tabPage_memo1, "tabPage_memo1");
            this.tabPage_memo1.Name = "tabPage_memo1";
            this.tabPage_memo1.UseVisualStyleBackColor = true;
            // 
            // groupBox_memo1
            // 
            resources.ApplyResources(this.groupBox_memo1, "groupBox_memo1");
            this.groupBox_memo1.Controls.Add(this.dataGridView_memo1);
            this.groupBox_memo1.Controls.Add(this.button_EnableBank3);
            this.groupBox_memo1.Controls.Add(this.label15);
            this.groupBox_memo1.Controls.Add(this.txt_RAMsize);
            this.groupBox_memo1.Name = "groupBox_memo1";
            this.groupBox_memo1.TabStop = false;
            // 
            // dataGridView_memo1
            // 
            this.dataGridView_memo1.AllowUserToAddRows = false;
            this.dataGridView_memo1.AllowUserToDeleteRows = false;
            this.dataGridView_memo1.AllowUserToResizeColumns = false;
            this.dataGridView_memo1.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridView_memo1, "dataGridView_memo1");
            this.dataGridView_memo1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.SandyBrown;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_memo1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_memo1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_memo1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.dataGridView_memo1.EnableHeadersVisualStyles = false;
            this.dataGridView_memo1.Name = "dataGridView_memo1";
            this.dataGridView_memo1.RowHeadersVisible = false;
            this.dataGridView_memo1.RowTemplate.Height = 23;
            this.dataGridView_memo1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_memo1.VirtualMode = true;
            this.dataGridView_memo1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_memo1_CellContentClick);
            this.dataGridView_memo1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            this.dataGridView_memo1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_EditingControlShowing);
            // 
            // button_EnableBank3
            // 
            resources.ApplyResources(this.button_EnableBank3, "button_EnableBank3");
            this.button_EnableBank3.Name = "button_EnableBank3";
            this.button_EnableBank3.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // txt_RAMsize
            // 
            resources.ApplyResources(this.txt_RAMsize, "txt_RAMsize");
            this.txt_RAMsize.Name = "txt_RAMsize";
            this.txt_RAMsize.ReadOnly = true;
            this.txt_RAMsize.TabStop = false;
            // 
            // tabPage_file1
            // 
            this.tabPage_file1.Controls.Add(this.groupBox_file1);
            resources.ApplyResources(this.tabPage_file1, "tabPage_file1");
            this.tabPage_file1.Name = "tabPage_file1";
            this.tabPage_file1.UseVisualStyleBackColor = true;
            // 
            // groupBox_file1
            // 
            resources.ApplyResources(this.groupBox_file1, "groupBox_file1");
            this.groupBox_file1.Controls.Add(this.dataGridView_file1);
            this.groupBox_file1.Name = "groupBox_file1";
            this.groupBox_file1.TabStop = false;
            // 
            // dataGridView_file1
            // 
            this.dataGridView_file1.AllowUserToAddRows = false;
            this.dataGridView_file1.AllowUserToDeleteRows = false;
            this.dataGridView_file1.AllowUserToResizeColumns = false;
            this.dataGridView_file1.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridView_file1, "dataGridView_file1");
            this.dataGridView_file1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.SandyBrown;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_file1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_file1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_file1.EnableHeadersVisualStyles = false;
            this.dataGridView_file1.Name = "dataGridView_file1";
            this.dataGridView_file1.RowHeadersVisible = false;
            this.dataGridView_file1.RowTemplate.Height = 23;
            this.dataGridView_file1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_file1.VirtualMode = true;
            this.dataGridView_file1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            this.dataGridView_file1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_EditingControlShowing);
            // 
            // txt_CheckSum
            // 
            this.txt_CheckSum.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            resources.ApplyResources(this.txt_CheckSum, "txt_CheckSum");
            this.txt_CheckSum.Name = "txt_CheckSum";
            this.txt_CheckSum.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // button_connect
            // 
            this.button_connect.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.button_connect, "button_connect");
            this.button_connect.Name = "button_connect";
            this.button_connect.UseVisualStyleBackColor = true;
            this.button_connect.Click += new System.EventHandler(this.button_connect_Click);
            // 
            // textBox_DeviceInfo
            // 
            this.textBox_DeviceInfo.BackColor = System.Drawing.Color.PowderBlue;
            resources.ApplyResources(this.textBox_DeviceInfo, "textBox_DeviceInfo");
            this.textBox_DeviceInfo.ForeColor = System.Drawing.Color.Black;
            this.textBox_DeviceInfo.Name = "textBox_DeviceInfo";
            this.textBox_DeviceInfo.ReadOnly = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.groupBox_Extra);
            this.panel1.Controls.Add(this.label_BLE_Status);
            this.panel1.Controls.Add(this.button_FlashCRC);
            this.panel1.Controls.Add(this.richTextBox_ATLINKInfo);
            this.panel1.Controls.Add(this.button_CRC);
            this.panel1.Controls.Add(this.comboBox_LinkType);
            this.panel1.Controls.Add(this.button_DownLoad);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.textBox_DeviceInfo);
            this.panel1.Controls.Add(this.button_connect);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.txt_CheckSum);
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.panel1.Name = "panel1";
            // 
            // groupBox_Extra
            // 
            this.groupBox_Extra.Controls.Add(this.btn_SPIM_Config);
            this.groupBox_Extra.Controls.Add(this.btn_QSPI_Config);
            resources.ApplyResources(this.groupBox_Extra, "groupBox_Extra");
            this.groupBox_Extra.Name = "groupBox_Extra";
            this.groupBox_Extra.TabStop = false;
            // 
            // btn_SPIM_Config
            // 
            resources.ApplyResources(this.btn_SPIM_Config, "btn_SPIM_Config");
            this.btn_SPIM_Config.Name = "btn_SPIM_Config";
            this.btn_SPIM_Config.UseVisualStyleBackColor = true;
            this.btn_SPIM_Config.Click += new System.EventHandler(this.btn_SPIM_Config_Click);
            // 
            // btn_QSPI_Config
            // 
            resources.ApplyResources(this.btn_QSPI_Config, "btn_QSPI_Config");
            this.btn_QSPI_Config.Name = "btn_QSPI_Config";
            this.btn_QSPI_Config.UseVisualStyleBackColor = true;
            this.btn_QSPI_Config.Click += new System.EventHandler(this.btn_QSPI_Config_Click);
            // 
            // label_BLE_Status
            // 
            resources.ApplyResources(this.label_BLE_Status, "label_BLE_Status");
            this.label_BLE_Status.Name = "label_BLE_Status";
            // 
            // button_FlashCRC
            // 
            resources.ApplyResources(this.button_FlashCRC, "button_FlashCRC");
            this.button_FlashCRC.Name = "button_FlashCRC";
            this.button_FlashCRC.UseVisualStyleBackColor = true;
            this.button_FlashCRC.Click += new System.EventHandler(this.button_FlashCRC_Click);
            // 
            // richTextBox_ATLINKInfo
            // 
            this.richTextBox_ATLINKInfo.BackColor = System.Drawing.Color.PowderBlue;
            resources.ApplyResources(this.richTextBox_ATLINKInfo, "richTextBox_ATLINKInfo");
            this.richTextBox_ATLINKInfo.Name = "richTextBox_ATLINKInfo";
            this.richTextBox_ATLINKInfo.ReadOnly = true;
            // 
            // button_CRC
            // 
            resources.ApplyResources(this.button_CRC, "button_CRC");
            this.button_CRC.Name = "button_CRC";
            this.button_CRC.UseVisualStyleBackColor = true;
            this.button_CRC.Click += new System.EventHandler(this.button_CRC_Click);
            // 
            // comboBox_LinkType
            // 
            this.comboBox_LinkType.BackColor = System.Drawing.Color.White;
            this.comboBox_LinkType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_LinkType, "comboBox_LinkType");
            this.comboBox_LinkType.ForeColor = System.Drawing.Color.Black;
            this.comboBox_LinkType.FormattingEnabled = true;
            this.comboBox_LinkType.Items.AddRange(new object[] {
            resources.GetString("comboBox_LinkType.Items"),
            resources.GetString("comboBox_LinkType.Items1")});
            this.comboBox_LinkType.Name = "comboBox_LinkType";
            this.comboBox_LinkType.SelectedIndexChanged += new System.EventHandler(this.comboBox_LinkType_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.file1SaveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.memory1SaveAsToolStripMenuItem,
            this.toolStripSeparator6,
            this.MakeEnFileMenuItem,
            this.toolStripSeparator3,
            this.quitToolStripMenuItem});
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            // 
            // file1SaveAsToolStripMenuItem
            // 
            resources.ApplyResources(this.file1SaveAsToolStripMenuItem, "file1SaveAsToolStripMenuItem");
            this.file1SaveAsToolStripMenuItem.Name = "file1SaveAsToolStripMenuItem";
            this.file1SaveAsToolStripMenuItem.Click += new System.EventHandler(this.file1SaveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // memory1SaveAsToolStripMenuItem
            // 
            resources.ApplyResources(this.memory1SaveAsToolStripMenuItem, "memory1SaveAsToolStripMenuItem");
            this.memory1SaveAsToolStripMenuItem.Name = "memory1SaveAsToolStripMenuItem";
            this.memory1SaveAsToolStripMenuItem.Click += new System.EventHandler(this.memory1SaveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // MakeEnFileMenuItem
            // 
            resources.ApplyResources(this.MakeEnFileMenuItem, "MakeEnFileMenuItem");
            this.MakeEnFileMenuItem.Name = "MakeEnFileMenuItem";
            this.MakeEnFileMenuItem.Click += new System.EventHandler(this.MakeEnFileMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // quitToolStripMenuItem
            // 
            resources.ApplyResources(this.quitToolStripMenuItem, "quitToolStripMenuItem");
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // toolStripMenuItem_JLink
            // 
            resources.ApplyResources(this.toolStripMenuItem_JLink, "toolStripMenuItem_JLink");
            this.toolStripMenuItem_JLink.Name = "toolStripMenuItem_JLink";
            this.toolStripMenuItem_JLink.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripMenuItem_ATLink
            // 
            resources.ApplyResources(this.toolStripMenuItem_ATLink, "toolStripMenuItem_ATLink");
            this.toolStripMenuItem_ATLink.Name = "toolStripMenuItem_ATLink";
            this.toolStripMenuItem_ATLink.Click += new System.EventHandler(this.toolStripMenuItem_ATLink_Click);
            // 
            // targetToolStripMenuItem
            // 
            this.targetToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.massEraseToolStripMenuItem,
            this.flashEraseToolStripMenuItem,
            this.extFlashEraseToolStripMenuItem,
            this.SysMemoEraseToolStripMenuItem,
            this.setcorEraseToolStripMenuItem,
            this.blockEraseToolStripMenuItem,
            this.toolStripSeparator14,
            this.QSPIEraseFlashToolStripMenuItem,
            this.QSPIEraseSectorsToolStripMenuItem,
            this.toolStripSeparator4,
            this.UserSystemDataToolStripMenuItem,
            this.OTPtoolStripMenuItem,
            this.toolStripSeparator2,
            this.accessProtectToolStripMenuItem,
            this.accessProtectToolStripMenuItem_415,
            this.toolStripSeparator5,
            this.DisableSlibToolStripMenuItem,
            this.toolStripSeparator7,
            this.APModeToolStripMenuItem,
            this.toolStripSeparator8,
            this.programeToolStripMenuItem,
            this.toolStripSeparator10,
            this.FlashCRCToolStripMenuItem,
            this.toolStripSeparator9,
            this.DebugToolStripMenuItem,
            this.toolStripSeparator13});
            resources.ApplyResources(this.targetToolStripMenuItem, "targetToolStripMenuItem");
            this.targetToolStripMenuItem.Name = "targetToolStripMenuItem";
            // 
            // massEraseToolStripMenuItem
            // 
            resources.ApplyResources(this.massEraseToolStripMenuItem, "massEraseToolStripMenuItem");
            this.massEraseToolStripMenuItem.Name = "massEraseToolStripMenuItem";
            this.massEraseToolStripMenuItem.Click += new System.EventHandler(this.massEraseToolStripMenuItem_Click);
            // 
            // flashEraseToolStripMenuItem
            // 
            resources.ApplyResources(this.flashEraseToolStripMenuItem, "flashEraseToolStripMenuItem");
            this.flashEraseToolStripMenuItem.Name = "flashEraseToolStripMenuItem";
            this.flashEraseToolStripMenuItem.Click += new System.EventHandler(this.flashEraseToolStripMenuItem_Click);
            // 
            // extFlashEraseToolStripMenuItem
            // 
            resources.ApplyResources(this.extFlashEraseToolStripMenuItem, "extFlashEraseToolStripMenuItem");
            this.extFlashEraseToolStripMenuItem.Name = "extFlashEraseToolStripMenuItem";
            this.extFlashEraseToolStripMenuItem.Click += new System.EventHandler(this.extFlashEraseToolStripMenuItem_Click);
            // 
            // SysMemoEraseToolStripMenuItem
            // 
            resources.ApplyResources(this.SysMemoEraseToolStripMenuItem, "SysMemoEraseToolStripMenuItem");
            this.SysMemoEraseToolStripMenuItem.Name = "SysMemoEraseToolStripMenuItem";
            this.SysMemoEraseToolStripMenuItem.Click += new System.EventHandler(this.SysMemoEraseToolStripMenuItem_Click);
            // 
            // setcorEraseToolStripMenuItem
            // 
            resources.ApplyResources(this.setcorEraseToolStripMenuItem, "setcorEraseToolStripMenuItem");
            this.setcorEraseToolStripMenuItem.Name = "setcorEraseToolStripMenuItem";
            this.setcorEraseToolStripMenuItem.Click += new System.EventHandler(this.setcorEraseToolStripMenuItem_Click);
            // 
            // blockEraseToolStripMenuItem
            // 
            resources.ApplyResources(this.blockEraseToolStripMenuItem, "blockEraseToolStripMenuItem");
            this.blockEraseToolStripMenuItem.Name = "blockEraseToolStripMenuItem";
            this.blockEraseToolStripMenuItem.Click += new System.EventHandler(this.blockEraseToolStripMenuItem_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // 
            // QSPIEraseFlashToolStripMenuItem
            // 
            resources.ApplyResources(this.QSPIEraseFlashToolStripMenuItem, "QSPIEraseFlashToolStripMenuItem");
            this.QSPIEraseFlashToolStripMenuItem.Name = "QSPIEraseFlashToolStripMenuItem";
            this.QSPIEraseFlashToolStripMenuItem.Click += new System.EventHandler(this.QSPIEraseFlashToolStripMenuItem_Click);
            // 
            // QSPIEraseSectorsToolStripMenuItem
            // 
            resources.ApplyResources(this.QSPIEraseSectorsToolStripMenuItem, "QSPIEraseSectorsToolStripMenuItem");
            this.QSPIEraseSectorsToolStripMenuItem.Name = "QSPIEraseSectorsToolStripMenuItem";
            this.QSPIEraseSectorsToolStripMenuItem.Click += new System.EventHandler(this.QSPIEraseSectorsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // UserSystemDataToolStripMenuItem
            // 
            resources.ApplyResources(this.UserSystemDataToolStripMenuItem, "UserSystemDataToolStripMenuItem");
            this.UserSystemDataToolStripMenuItem.Name = "UserSystemDataToolStripMenuItem";
            this.UserSystemDataToolStripMenuItem.Click += new System.EventHandler(this.UserSystemDataToolStripMenuItem_Click);
            // 
            // OTPtoolStripMenuItem
            // 
            resources.ApplyResources(this.OTPtoolStripMenuItem, "OTPtoolStripMenuItem");
            this.OTPtoolStripMenuItem.Name = "OTPtoolStripMenuItem";
            this.OTPtoolStripMenuItem.Click += new System.EventHandler(this.OTPtoolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // accessProtectToolStripMenuItem
            // 
            this.accessProtectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FAPenableToolStripMenuItem,
            this.FAPdisableToolStripMenuItem});
            resources.ApplyResources(this.accessProtectToolStripMenuItem, "accessProtectToolStripMenuItem");
            this.accessProtectToolStripMenuItem.Name = "accessProtectToolStripMenuItem";
            // 
            // FAPenableToolStripMenuItem
            // 
            this.FAPenableToolStripMenuItem.Name = "FAPenableToolStripMenuItem";
            resources.ApplyResources(this.FAPenableToolStripMenuItem, "FAPenableToolStripMenuItem");
            this.FAPenableToolStripMenuItem.Click += new System.EventHandler(this.FAPenableToolStripMenuItem_Click);
            // 
            // FAPdisableToolStripMenuItem
            // 
            this.FAPdisableToolStripMenuItem.Name = "FAPdisableToolStripMenuItem";
            resources.ApplyResources(this.FAPdisableToolStripMenuItem, "FAPdisableToolStripMenuItem");
            this.FAPdisableToolStripMenuItem.Click += new System.EventHandler(this.FAPdisableToolStripMenuItem_Click);
            // 
            // accessProtectToolStripMenuItem_415
            // 
            this.accessProtectToolStripMenuItem_415.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FAPLevel1enableToolStripMenuItem_415,
            this.FAPLevel2enableToolStripMenuItem_415,
            this.FAPDisableToolStripMenuItem_415});
            resources.ApplyResources(this.accessProtectToolStripMenuItem_415, "accessProtectToolStripMenuItem_415");
            this.accessProtectToolStripMenuItem_415.Name = "accessProtectToolStripMenuItem_415";
            // 
            // FAPLevel1enableToolStripMenuItem_415
            // 
            this.FAPLevel1enableToolStripMenuItem_415.Name = "FAPLevel1enableToolStripMenuItem_415";
            resources.ApplyResources(this.FAPLevel1enableToolStripMenuItem_415, "FAPLevel1enableToolStripMenuItem_415");
            this.FAPLevel1enableToolStripMenuItem_415.Click += new System.EventHandler(this.FAPLevel1enableToolStripMenuItem_415_Click);
            // 
            // FAPLevel2enableToolStripMenuItem_415
            // 
            this.FAPLevel2enableToolStripMenuItem_415.Name = "FAPLevel2enableToolStripMenuItem_415";
            resources.ApplyResources(this.FAPLevel2enableToolStripMenuItem_415, "FAPLevel2enableToolStripMenuItem_415");
            this.FAPLevel2enableToolStripMenuItem_415.Click += new System.EventHandler(this.FAPLevel2enableToolStripMenuItem_415_Click);
            // 
            // FAPDisableToolStripMenuItem_415
            // 
            this.FAPDisableToolStripMenuItem_415.Name = "FAPDisableToolStripMenuItem_415";
            resources.ApplyResources(this.FAPDisableToolStripMenuItem_415, "FAPDisableToolStripMenuItem_415");
            this.FAPDisableToolStripMenuItem_415.Click += new System.EventHandler(this.FAPDisableToolStripMenuItem_415_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // DisableSlibToolStripMenuItem
            // 
            resources.ApplyResources(this.DisableSlibToolStripMenuItem, "DisableSlibToolStripMenuItem");
            this.DisableSlibToolStripMenuItem.Name = "DisableSlibToolStripMenuItem";
            this.DisableSlibToolStripMenuItem.Click += new System.EventHandler(this.DisableSlibToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // APModeToolStripMenuItem
            // 
            resources.ApplyResources(this.APModeToolStripMenuItem, "APModeToolStripMenuItem");
            this.APModeToolStripMenuItem.Name = "APModeToolStripMenuItem";
            this.APModeToolStripMenuItem.Click += new System.EventHandler(this.APModeToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // programeToolStripMenuItem
            // 
            resources.ApplyResources(this.programeToolStripMenuItem, "programeToolStripMenuItem");
            this.programeToolStripMenuItem.Name = "programeToolStripMenuItem";
            this.programeToolStripMenuItem.Click += new System.EventHandler(this.programeToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // FlashCRCToolStripMenuItem
            // 
            resources.ApplyResources(this.FlashCRCToolStripMenuItem, "FlashCRCToolStripMenuItem");
            this.FlashCRCToolStripMenuItem.Name = "FlashCRCToolStripMenuItem";
            this.FlashCRCToolStripMenuItem.Click += new System.EventHandler(this.FlashCRCToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // DebugToolStripMenuItem
            // 
            resources.ApplyResources(this.DebugToolStripMenuItem, "DebugToolStripMenuItem");
            this.DebugToolStripMenuItem.Name = "DebugToolStripMenuItem";
            this.DebugToolStripMenuItem.Click += new System.EventHandler(this.DebugToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // blueToothModuleToolStripMenuItem
            // 
            this.blueToothModuleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem,
            this.BLE_eraseMainSpaceToolStripMenuItem,
            this.BLE_setcorEraseToolStripMenuItem,
            this.toolStripSeparator11,
            this.BLE_accessPToolStripMenuItem,
            this.toolStripSeparator12,
            this.bLEDebugToolStripMenuItem});
            resources.ApplyResources(this.blueToothModuleToolStripMenuItem, "blueToothModuleToolStripMenuItem");
            this.blueToothModuleToolStripMenuItem.Name = "blueToothModuleToolStripMenuItem";
            // 
            // BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem
            // 
            resources.ApplyResources(this.BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem, "BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem");
            this.BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem.Name = "BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem";
            this.BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem.Click += new System.EventHandler(this.BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem_Click);
            // 
            // BLE_eraseMainSpaceToolStripMenuItem
            // 
            resources.ApplyResources(this.BLE_eraseMainSpaceToolStripMenuItem, "BLE_eraseMainSpaceToolStripMenuItem");
            this.BLE_eraseMainSpaceToolStripMenuItem.Name = "BLE_eraseMainSpaceToolStripMenuItem";
            this.BLE_eraseMainSpaceToolStripMenuItem.Click += new System.EventHandler(this.BLE_eraseMainSpaceToolStripMenuItem_Click);
            // 
            // BLE_setcorEraseToolStripMenuItem
            // 
            resources.ApplyResources(this.BLE_setcorEraseToolStripMenuItem, "BLE_setcorEraseToolStripMenuItem");
            this.BLE_setcorEraseToolStripMenuItem.Name = "BLE_setcorEraseToolStripMenuItem";
            this.BLE_setcorEraseToolStripMenuItem.Click += new System.EventHandler(this.BLE_setcorEraseToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // BLE_accessPToolStripMenuItem
            // 
            this.BLE_accessPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BLE_Access_enableToolStripMenuItem,
            this.BLE_Access_disableToolStripMenuItem});
            resources.ApplyResources(this.BLE_accessPToolStripMenuItem, "BLE_accessPToolStripMenuItem");
            this.BLE_accessPToolStripMenuItem.Name = "BLE_accessPToolStripMenuItem";
            // 
            // BLE_Access_enableToolStripMenuItem
            // 
            this.BLE_Access_enableToolStripMenuItem.Name = "BLE_Access_enableToolStripMenuItem";
            resources.ApplyResources(this.BLE_Access_enableToolStripMenuItem, "BLE_Access_enableToolStripMenuItem");
            this.BLE_Access_enableToolStripMenuItem.Click += new System.EventHandler(this.BLE_Access_enableToolStripMenuItem_Click);
            // 
            // BLE_Access_disableToolStripMenuItem
            // 
            this.BLE_Access_disableToolStripMenuItem.Name = "BLE_Access_disableToolStripMenuItem";
            resources.ApplyResources(this.BLE_Access_disableToolStripMenuItem, "BLE_Access_disableToolStripMenuItem");
            this.BLE_Access_disableToolStripMenuItem.Click += new System.EventHandler(this.BLE_Access_disableToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // bLEDebugToolStripMenuItem
            // 
            resources.ApplyResources(this.bLEDebugToolStripMenuItem, "bLEDebugToolStripMenuItem");
            this.bLEDebugToolStripMenuItem.Name = "bLEDebugToolStripMenuItem";
            this.bLEDebugToolStripMenuItem.Click += new System.EventHandler(this.bLEDebugToolStripMenuItem_Click);
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem,
            this.简体中文ToolStripMenuItem});
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            // 
            // englishToolStripMenuItem
            // 
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.englishToolStripMenuItem_Click);
            // 
            // 简体中文ToolStripMenuItem
            // 
            resources.ApplyResources(this.简体中文ToolStripMenuItem, "简体中文ToolStripMenuItem");
            this.简体中文ToolStripMenuItem.Name = "简体中文ToolStripMenuItem";
            this.简体中文ToolStripMenuItem.Click += new System.EventHandler(this.简体中文ToolStripMenuItem_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolStripMenuItem_JLink,
            this.toolStripMenuItem_ATLink,
            this.targetToolStripMenuItem,
            this.blueToothModuleToolStripMenuItem,
            this.languageToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.manualToolStripMenuItem,
            this.ATLinkConDiagramStripMenuItem,
            this.ATLinkFWUpdateToolStripMenuItem,
            this.ATLinkFWUpdateManualtoolStripMenuItem,
            this.ATLinkFWUpdateOnlinetoolStripMenuItem,
            this.ICPAutoDownload_toolStripMenuItem,
            this.WeldefenResouceDownload_toolStripMenuItem,
            this.versionToolStripMenuItem});
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.Image = global::MivoNia.Properties.Resources._new;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            // 
            // manualToolStripMenuItem
            // 
            resources.ApplyResources(this.manualToolStripMenuItem, "manualToolStripMenuItem");
            this.manualToolStripMenuItem.Name = "manualToolStripMenuItem";
            this.manualToolStripMenuItem.Click += new System.EventHandler(this.manualToolStripMenuItem_Click);
            // 
            // ATLinkConDiagramStripMenuItem
            // 
            resources.ApplyResources(this.ATLinkConDiagramStripMenuItem, "ATLinkConDiagramStripMenuItem");
            this.ATLinkConDiagramStripMenuItem.Name = "ATLinkConDiagramStripMenuItem";
            this.ATLinkConDiagramStripMenuItem.Click += new System.EventHandler(this.ATLinkConDiagramStripMenuItem_Click);
            // 
            // ATLinkFWUpdateToolStripMenuItem
            // 
            resources.ApplyResources(this.ATLinkFWUpdateToolStripMenuItem, "ATLinkFWUpdateToolStripMenuItem");
            this.ATLinkFWUpdateToolStripMenuItem.Name = "ATLinkFWUpdateToolStripMenuItem";
            this.ATLinkFWUpdateToolStripMenuItem.Click += new System.EventHandler(this.ATLinkFWUpdateToolStripMenuItem_Click);
            // 
            // ATLinkFWUpdateManualtoolStripMenuItem
            // 
            resources.ApplyResources(this.ATLinkFWUpdateManualtoolStripMenuItem, "ATLinkFWUpdateManualtoolStripMenuItem");
            this.ATLinkFWUpdateManualtoolStripMenuItem.Name = "ATLinkFWUpdateManualtoolStripMenuItem";
            this.ATLinkFWUpdateManualtoolStripMenuItem.Click += new System.EventHandler(this.ATLinkFWUpdateManualtoolStripMenuItem_Click);
            // 
            // ATLinkFWUpdateOnlinetoolStripMenuItem
            // 
            this.ATLinkFWUpdateOnlinetoolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.ATLinkFWUpdateOnlinetoolStripMenuItem, "ATLinkFWUpdateOnlinetoolStripMenuItem");
            this.ATLinkFWUpdateOnlinetoolStripMenuItem.Image = global::MivoNia.Properties.Resources._new;
            this.ATLinkFWUpdateOnlinetoolStripMenuItem.Name = "ATLinkFWUpdateOnlinetoolStripMenuItem";
            this.ATLinkFWUpdateOnlinetoolStripMenuItem.Click += new System.EventHandler(this.ATLinkFWUpdateOnlinetoolStripMenuItem_Click);
            // 
            // ICPAutoDownload_toolStripMenuItem
            // 
            this.ICPAutoDownload_toolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.ICPAutoDownload_toolStripMenuItem, "ICPAutoDownload_toolStripMenuItem");
            this.ICPAutoDownload_toolStripMenuItem.Image = global::MivoNia.Properties.Resources._new;
            this.ICPAutoDownload_toolStripMenuItem.Name = "ICPAutoDownload_toolStripMenuItem";
            this.ICPAutoDownload_toolStripMenuItem.Click += new System.EventHandler(this.ICPAutoDownload_toolStripMenuItem_Click);
            // 
            // WeldefenResouceDownload_toolStripMenuItem
            // 
            resources.ApplyResources(this.WeldefenResouceDownload_toolStripMenuItem, "WeldefenResouceDownload_toolStripMenuItem");
            this.WeldefenResouceDownload_toolStripMenuItem.Name = "WeldefenResouceDownload_toolStripMenuItem";
            this.WeldefenResouceDownload_toolStripMenuItem.Click += new System.EventHandler(this.WeldefenResouceDownload_toolStripMenuItem_Click);
            // 
            // versionToolStripMenuItem
            // 
            resources.ApplyResources(this.versionToolStripMenuItem, "versionToolStripMenuItem");
            this.versionToolStripMenuItem.Name = "versionToolStripMenuItem";
            this.versionToolStripMenuItem.Click += new System.EventHandler(this.versionToolStripMenuItem_Click);
            // 
            // MainFunctionForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainFunctionForm";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_memo1.ResumeLayout(false);
            this.groupBox_memo1.ResumeLayout(false);
            this.groupBox_memo1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_memo1)).EndInit();
            this.tabPage_file1.ResumeLayout(false);
            this.groupBox_file1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_file1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox_Extra.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
