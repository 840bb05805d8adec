namespace MivoNia
{
    partial class QSPIConfigForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QSPIConfigForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.comboBox_IO0 = new System.Windows.Forms.ComboBox();
            this.label_IO0 = new System.Windows.Forms.Label();
            this.label_QSPISelect = new System.Windows.Forms.Label();
            this.btn_OK = new System.Windows.Forms.Button();
            this.label_IO1 = new System.Windows.Forms.Label();
            this.label_IO3 = new System.Windows.Forms.Label();
            this.label_IO2 = new System.Windows.Forms.Label();
            this.label_CS = new System.Windows.Forms.Label();
            this.label_SCK = new System.Windows.Forms.Label();
            this.label_Addr = new System.Windows.Forms.Label();
            this.comboBox_QSPISelect = new System.Windows.Forms.ComboBox();
            this.comboBox_SCK = new System.Windows.Forms.ComboBox();
            this.comboBox_CS = new System.Windows.Forms.ComboBox();
            this.comboBox_IO3 = new System.Windows.Forms.ComboBox();
            this.comboBox_IO1 = new System.Windows.Forms.ComboBox();
            this.comboBox_IO2 = new System.Windows.Forms.ComboBox();
            this.checkBox_EnQSPI = new System.Windows.Forms.CheckBox();
            this.comboBox_Addr = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button_SetDefault = new System.Windows.Forms.Button();
            this.comboBox_BlockSize = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBox_SectorSize = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbInput1 = new System.Windows.Forms.ComboBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.comboBox_sckout = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox_Busy = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.checkBox_EnQSPICmdType = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.cbInput2 = new System.Windows.Forms.ComboBox();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.buttonSaveFile = new System.Windows.Forms.Button();
            this.buttonLoadFile = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.button_ReadDeviceID = new System.Windows.Forms.Button();
            this.textBox_DeviceID = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.cbInput3 = new System.Windows.Forms.ComboBox();
            this.dataGridView3 = new System.Windows.Forms.DataGridView();
            this.toolTip_info = new System.Windows.Forms.ToolTip(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBox_IO0
            // 
            this.comboBox_IO0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_IO0.FormattingEnabled = true;
            this.comboBox_IO0.Items.AddRange(new object[] {
            resources.GetString("comboBox_IO0.Items"),
            resources.GetString("comboBox_IO0.Items1"),
            resources.GetString("comboBox_IO0.Items2"),
            resources.GetString("comboBox_IO0.Items3"),
            resources.GetString("comboBox_IO0.Items4"),
            resources.GetString("comboBox_IO0.Items5"),
            resources.GetString("comboBox_IO0.Items6")});
            resources.ApplyResources(this.comboBox_IO0, "comboBox_IO0");
            this.comboBox_IO0.Name = "comboBox_IO0";
            // 
            // label_IO0
            // 
            resources.ApplyResources(this.label_IO0, "label_IO0");
            this.label_IO0.Name = "label_IO0";
            // 
            // label_QSPISelect
            // 
            resources.ApplyResources(this.label_QSPISelect, "label_QSPISelect");
            this.label_QSPISelect.Name = "label_QSPISelect";
            // 
            // btn_OK
            // 
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // label_IO1
            // 
            resources.ApplyResources(this.label_IO1, "label_IO1");
            this.label_IO1.Name = "label_IO1";
            // 
            // label_IO3
            // 
            resources.ApplyResources(this.label_IO3, "label_IO3");
            this.label_IO3.Name = "label_IO3";
            // 
            // label_IO2
            // 
            resources.ApplyResources(this.label_IO2, "label_IO2");
            this.label_IO2.Name = "label_IO2";
            // 
            // label_CS
            // 
            resources.ApplyResources(this.label_CS, "label_CS");
            this.label_CS.Name = "label_CS";
            // 
            // label_SCK
            // 
            resources.ApplyResources(this.label_SCK, "label_SCK");
            this.label_SCK.Name = "label_SCK";
            // 
            // label_Addr
            // 
            resources.ApplyResources(this.label_Addr, "label_Addr");
            this.label_Addr.Name = "label_Addr";
            // 
            // comboBox_QSPISelect
            // 
            this.comboBox_QSPISelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_QSPISelect.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_QSPISelect, "comboBox_QSPISelect");
            this.comboBox_QSPISelect.Name = "comboBox_QSPISelect";
            this.comboBox_QSPISelect.SelectedIndexChanged += new System.EventHandler(this.comboBox_QSPI_SelectedIndexChanged);
            // 
            // comboBox_SCK
            // 
            this.comboBox_SCK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_SCK.FormattingEnabled = true;
            this.comboBox_SCK.Items.AddRange(new object[] {
            resources.GetString("comboBox_SCK.Items"),
            resources.GetString("comboBox_SCK.Items1"),
            resources.GetString("comboBox_SCK.Items2"),
            resources.GetString("comboBox_SCK.Items3")});
            resources.ApplyResources(this.comboBox_SCK, "comboBox_SCK");
            this.comboBox_SCK.Name = "comboBox_SCK";
            // 
            // comboBox_CS
            // 
            this.comboBox_CS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_CS.FormattingEnabled = true;
            this.comboBox_CS.Items.AddRange(new object[] {
            resources.GetString("comboBox_CS.Items"),
            resources.GetString("comboBox_CS.Items1"),
            resources.GetString("comboBox_CS.Items2"),
            resources.GetString("comboBox_CS.Items3"),
            resources.GetString("comboBox_CS.Items4")});
            resources.ApplyResources(this.comboBox_CS, "comboBox_CS");
            this.comboBox_CS.Name = "comboBox_CS";
            // 
            // comboBox_IO3
            // 
            this.comboBox_IO3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_IO3.FormattingEnabled = true;
            this.comboBox_IO3.Items.AddRange(new object[] {
            resources.GetString("comboBox_IO3.Items"),
            resources.GetString("comboBox_IO3.Items1"),
            resources.GetString("comboBox_IO3.Items2"),
            resources.GetString("comboBox_IO3.Items3"),
            resources.GetString("comboBox_IO3.Items4"),
            resources.GetString("comboBox_IO3.Items5")});
            resources.ApplyResources(this.comboBox_IO3, "comboBox_IO3");
            this.comboBox_IO3.Name = "comboBox_IO3";
            // 
            // comboBox_IO1
            // 
            this.comboBox_IO1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_IO1.FormattingEnabled = true;
            this.comboBox_IO1.Items.AddRange(new object[] {
            resources.GetString("comboBox_IO1.Items"),
            resources.GetString("comboBox_IO1.Items1"),
            resources.GetString("comboBox_IO1.Items2"),
            resources.GetString("comboBox_IO1.Items3"),
            resources.GetString("comboBox_IO1.Items4"),
            resources.GetString("comboBox_IO1.Items5")});
            resources.ApplyResources(this.comboBox_IO1, "comboBox_IO1");
            this.comboBox_IO1.Name = "comboBox_IO1";
            // 
            // comboBox_IO2
            // 
            this.comboBox_IO2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_IO2.FormattingEnabled = true;
            this.comboBox_IO2.Items.AddRange(new object[] {
            resources.GetString("comboBox_IO2.Items"),
            resources.GetString("comboBox_IO2.Items1"),
            resources.GetString("comboBox_IO2.Items2"),
            resources.GetString("comboBox_IO2.Items3"),
            resources.GetString("comboBox_IO2.Items4"),
            resources.GetString("comboBox_IO2.Items5")});
            resources.ApplyResources(this.comboBox_IO2, "comboBox_IO2");
            this.comboBox_IO2.Name = "comboBox_IO2";
            // 
            // checkBox_EnQSPI
            // 
            resources.ApplyResources(this.checkBox_EnQSPI, "checkBox_EnQSPI");
            this.checkBox_EnQSPI.Name = "checkBox_EnQSPI";
            this.checkBox_EnQSPI.UseVisualStyleBackColor = true;
            this.checkBox_EnQSPI.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox_QSPI_MouseClick);
            // 
            // comboBox_Addr
            // 
            this.comboBox_Addr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Addr.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_Addr, "comboBox_Addr");
            this.comboBox_Addr.Name = "comboBox_Addr";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.button_SetDefault);
            this.groupBox1.Controls.Add(this.comboBox_BlockSize);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.comboBox_SectorSize);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbInput1);
            this.groupBox1.Controls.Add(this.dataGridView1);
            this.groupBox1.Controls.Add(this.comboBox_sckout);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.comboBox_Busy);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
            // 
            // button_SetDefault
            // 
            resources.ApplyResources(this.button_SetDefault, "button_SetDefault");
            this.button_SetDefault.Name = "button_SetDefault";
            this.button_SetDefault.UseVisualStyleBackColor = true;
            this.button_SetDefault.Click += new System.EventHandler(this.button_SetDefault_Click);
            // 
            // comboBox_BlockSize
            // 
            this.comboBox_BlockSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_BlockSize.FormattingEnabled = true;
            this.comboBox_BlockSize.Items.AddRange(new object[] {
            resources.GetString("comboBox_BlockSize.Items"),
            resources.GetString("comboBox_BlockSize.Items1")});
            resources.ApplyResources(this.comboBox_BlockSize, "comboBox_BlockSize");
            this.comboBox_BlockSize.Name = "comboBox_BlockSize";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // comboBox_SectorSize
            // 
            this.comboBox_SectorSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_SectorSize.FormattingEnabled = true;
            this.comboBox_SectorSize.Items.AddRange(new object[] {
            resources.GetString("comboBox_SectorSize.Items"),
            resources.GetString("comboBox_SectorSize.Items1"),
            resources.GetString("comboBox_SectorSize.Items2"),
            resources.GetString("comboBox_SectorSize.Items3"),
            resources.GetString("comboBox_SectorSize.Items4")});
            resources.ApplyResources(this.comboBox_SectorSize, "comboBox_SectorSize");
            this.comboBox_SectorSize.Name = "comboBox_SectorSize";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbInput1
            // 
            this.cbInput1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInput1.ForeColor = System.Drawing.Color.Black;
            this.cbInput1.FormattingEnabled = true;
            resources.ApplyResources(this.cbInput1, "cbInput1");
            this.cbInput1.Name = "cbInput1";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.SandyBrown;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.CurrentCellChanged += new System.EventHandler(this.dataGridView1_CurrentCellChanged);
            this.dataGridView1.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
            this.dataGridView1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView1_Scroll);
            // 
            // comboBox_sckout
            // 
            this.comboBox_sckout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_sckout.FormattingEnabled = true;
            this.comboBox_sckout.Items.AddRange(new object[] {
            resources.GetString("comboBox_sckout.Items"),
            resources.GetString("comboBox_sckout.Items1")});
            resources.ApplyResources(this.comboBox_sckout, "comboBox_sckout");
            this.comboBox_sckout.Name = "comboBox_sckout";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboBox_Busy
            // 
            this.comboBox_Busy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Busy.FormattingEnabled = true;
            this.comboBox_Busy.Items.AddRange(new object[] {
            resources.GetString("comboBox_Busy.Items"),
            resources.GetString("comboBox_Busy.Items1"),
            resources.GetString("comboBox_Busy.Items2"),
            resources.GetString("comboBox_Busy.Items3"),
            resources.GetString("comboBox_Busy.Items4"),
            resources.GetString("comboBox_Busy.Items5"),
            resources.GetString("comboBox_Busy.Items6"),
            resources.GetString("comboBox_Busy.Items7")});
            resources.ApplyResources(this.comboBox_Busy, "comboBox_Busy");
            this.comboBox_Busy.Name = "comboBox_Busy";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBox_QSPISelect);
            this.groupBox2.Controls.Add(this.label_CS);
            this.groupBox2.Controls.Add(this.comboBox_Addr);
            this.groupBox2.Controls.Add(this.label_QSPISelect);
            this.groupBox2.Controls.Add(this.label_Addr);
            this.groupBox2.Controls.Add(this.label_IO1);
            this.groupBox2.Controls.Add(this.comboBox_IO0);
            this.groupBox2.Controls.Add(this.label_SCK);
            this.groupBox2.Controls.Add(this.comboBox_SCK);
            this.groupBox2.Controls.Add(this.label_IO0);
            this.groupBox2.Controls.Add(this.comboBox_CS);
            this.groupBox2.Controls.Add(this.label_IO2);
            this.groupBox2.Controls.Add(this.comboBox_IO3);
            this.groupBox2.Controls.Add(this.comboBox_IO2);
            this.groupBox2.Controls.Add(this.label_IO3);
            this.groupBox2.Controls.Add(this.comboBox_IO1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // checkBox_EnQSPICmdType
            // 
            resources.ApplyResources(this.checkBox_EnQSPICmdType, "checkBox_EnQSPICmdType");
            this.checkBox_EnQSPICmdType.Name = "checkBox_EnQSPICmdType";
            this.checkBox_EnQSPICmdType.UseVisualStyleBackColor = true;
            this.checkBox_EnQSPICmdType.CheckedChanged += new System.EventHandler(this.checkBox_EnQSPICmdType_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textBox2);
            this.groupBox3.Controls.Add(this.cbInput2);
            this.groupBox3.Controls.Add(this.dataGridView2);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            this.textBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox2_KeyPress);
            this.textBox2.Leave += new System.EventHandler(this.textBox2_Leave);
            // 
            // cbInput2
            // 
            this.cbInput2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInput2.ForeColor = System.Drawing.Color.Black;
            this.cbInput2.FormattingEnabled = true;
            resources.ApplyResources(this.cbInput2, "cbInput2");
            this.cbInput2.Name = "cbInput2";
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToResizeRows = false;
            this.dataGridView2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.SandyBrown;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.EnableHeadersVisualStyles = false;
            resources.ApplyResources(this.dataGridView2, "dataGridView2");
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.RowHeadersVisible = false;
            this.dataGridView2.RowTemplate.Height = 23;
            this.dataGridView2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView2.CurrentCellChanged += new System.EventHandler(this.dataGridView2_CurrentCellChanged);
            this.dataGridView2.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView2_EditingControlShowing);
            this.dataGridView2.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView2_Scroll);
            // 
            // buttonSaveFile
            // 
            resources.ApplyResources(this.buttonSaveFile, "buttonSaveFile");
            this.buttonSaveFile.Name = "buttonSaveFile";
            this.buttonSaveFile.UseVisualStyleBackColor = true;
            this.buttonSaveFile.Click += new System.EventHandler(this.buttonSaveFile_Click);
            // 
            // buttonLoadFile
            // 
            resources.ApplyResources(this.buttonLoadFile, "buttonLoadFile");
            this.buttonLoadFile.Name = "buttonLoadFile";
            this.buttonLoadFile.UseMnemonic = false;
            this.buttonLoadFile.UseVisualStyleBackColor = true;
            this.buttonLoadFile.Click += new System.EventHandler(this.buttonLoadFile_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.button_ReadDeviceID);
            this.groupBox4.Controls.Add(this.textBox_DeviceID);
            this.groupBox4.Controls.Add(this.textBox3);
            this.groupBox4.Controls.Add(this.cbInput3);
            this.groupBox4.Controls.Add(this.dataGridView3);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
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
            // button_ReadDeviceID
            // 
            resources.ApplyResources(this.button_ReadDeviceID, "button_ReadDeviceID");
            this.button_ReadDeviceID.Name = "button_ReadDeviceID";
            this.button_ReadDeviceID.Tag = "";
            this.button_ReadDeviceID.UseVisualStyleBackColor = true;
            this.button_ReadDeviceID.Click += new System.EventHandler(this.button_ReadDeviceID_Click);
            this.button_ReadDeviceID.MouseClick += new System.Windows.Forms.MouseEventHandler(this.button_ReadDeviceID_MouseClick);
            this.button_ReadDeviceID.MouseEnter += new System.EventHandler(this.button_ReadDeviceID_MouseEnter);
            this.button_ReadDeviceID.MouseLeave += new System.EventHandler(this.button_ReadDeviceID_MouseLeave);
            this.button_ReadDeviceID.MouseHover += new System.EventHandler(this.button_ReadDeviceID_MouseHover);
            // 
            // textBox_DeviceID
            // 
            resources.ApplyResources(this.textBox_DeviceID, "textBox_DeviceID");
            this.textBox_DeviceID.Name = "textBox_DeviceID";
            this.textBox_DeviceID.ReadOnly = true;
            // 
            // textBox3
            // 
            resources.ApplyResources(this.textBox3, "textBox3");
            this.textBox3.Name = "textBox3";
            this.textBox3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox3_KeyPress);
            this.textBox3.Leave += new System.EventHandler(this.textBox3_Leave);
            // 
            // cbInput3
            // 
            this.cbInput3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbInput3.ForeColor = System.Drawing.Color.Black;
            this.cbInput3.FormattingEnabled = true;
            resources.ApplyResources(this.cbInput3, "cbInput3");
            this.cbInput3.Name = "cbInput3";
            // 
            // dataGridView3
            // 
            this.dataGridView3.AllowUserToAddRows = false;
            this.dataGridView3.AllowUserToResizeRows = false;
            this.dataGridView3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.SandyBrown;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView3.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView3.EnableHeadersVisualStyles = false;
            resources.ApplyResources(this.dataGridView3, "dataGridView3");
            this.dataGridView3.Name = "dataGridView3";
            this.dataGridView3.RowHeadersVisible = false;
            this.dataGridView3.RowTemplate.Height = 23;
            this.dataGridView3.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView3.CurrentCellChanged += new System.EventHandler(this.dataGridView3_CurrentCellChanged);
            this.dataGridView3.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView3_EditingControlShowing);
            this.dataGridView3.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView3_Scroll);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Blue;
            this.label7.Name = "label7";
            // 
            // QSPIConfigForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.buttonLoadFile);
            this.Controls.Add(this.buttonSaveFile);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.checkBox_EnQSPICmdType);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.checkBox_EnQSPI);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "QSPIConfigForm";
            this.Load += new System.EventHandler(this.QSPIConfigForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox comboBox_IO0;
        private System.Windows.Forms.Label label_IO0;
        private System.Windows.Forms.Label label_QSPISelect;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Label label_IO1;
        private System.Windows.Forms.Label label_IO3;
        private System.Windows.Forms.Label label_IO2;
        private System.Windows.Forms.Label label_CS;
        private System.Windows.Forms.Label label_SCK;
        private System.Windows.Forms.ComboBox comboBox_QSPISelect;
        private System.Windows.Forms.ComboBox comboBox_SCK;
        private System.Windows.Forms.ComboBox comboBox_CS;
        private System.Windows.Forms.ComboBox comboBox_IO3;
        private System.Windows.Forms.ComboBox comboBox_IO1;
        private System.Windows.Forms.ComboBox comboBox_IO2;
        private System.Windows.Forms.CheckBox checkBox_EnQSPI;
        private System.Windows.Forms.Label label_Addr;
        private System.Windows.Forms.ComboBox comboBox_Addr;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ComboBox comboBox_sckout;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBox_Busy;
        private System.Windows.Forms.ComboBox cbInput1;
        private System.Windows.Forms.ComboBox comboBox_BlockSize;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBox_SectorSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBox_EnQSPICmdType;
        private System.Windows.Forms.Button button_SetDefault;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.ComboBox cbInput2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Button buttonSaveFile;
        private System.Windows.Forms.Button buttonLoadFile;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.ComboBox cbInput3;
        private System.Windows.Forms.DataGridView dataGridView3;
        private System.Windows.Forms.Button button_ReadDeviceID;
        private System.Windows.Forms.TextBox textBox_DeviceID;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ToolTip toolTip_info;
        private System.Windows.Forms.Label label7;
    }
}
