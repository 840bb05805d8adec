namespace MivoNia
{
    partial class FormUserSystemData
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUserSystemData));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel_UserSystemData = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_SystemSettingByte = new System.Windows.Forms.TabPage();
            this.label_NRST_MODE = new System.Windows.Forms.Label();
            this.textBoxUSER = new System.Windows.Forms.TextBox();
            this.checkBox_nBOOT0_SW = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBox_NRST_MODE = new System.Windows.Forms.ComboBox();
            this.checkBox_nWDT_ATO_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_nBOOT0 = new System.Windows.Forms.CheckBox();
            this.checkBox_nSTDBY_RST = new System.Windows.Forms.CheckBox();
            this.textBoxUSER1 = new System.Windows.Forms.TextBox();
            this.checkBox_BTOPT = new System.Windows.Forms.CheckBox();
            this.label_SSB1 = new System.Windows.Forms.Label();
            this.checkBox_nDEPSLP_RST = new System.Windows.Forms.CheckBox();
            this.checkBox_nRAM_PRT_CHK = new System.Windows.Forms.CheckBox();
            this.checkBox_nWDT_DEPSLP = new System.Windows.Forms.CheckBox();
            this.checkBox_nWDT_STDBY = new System.Windows.Forms.CheckBox();
            this.tabPage_BootloaderConfig = new System.Windows.Forms.TabPage();
            this.label16 = new System.Windows.Forms.Label();
            this.textBox_BootKey2 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.textBox_BootKey1 = new System.Windows.Forms.TextBox();
            this.comboBox_BootPerEnable = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBox_SPI1_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_CAN2_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_CAN1_EN = new System.Windows.Forms.CheckBox();
            this.textBox_BootEn2 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.checkBox_I2C3_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_I2C2_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_I2C1_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_USART2_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_SPI2_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_USB_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_USART3_EN = new System.Windows.Forms.CheckBox();
            this.checkBox_USART1_EN = new System.Windows.Forms.CheckBox();
            this.textBox_BootEn1 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.button_SaveUDBin = new System.Windows.Forms.Button();
            this.button_LoadUDBin = new System.Windows.Forms.Button();
            this.button_Clear = new System.Windows.Forms.Button();
            this.dataGridView_W = new System.Windows.Forms.DataGridView();
            this.groupBox_EOPB0 = new System.Windows.Forms.GroupBox();
            this.comboBox_EOPB0 = new System.Windows.Forms.ComboBox();
            this.button_loadfile = new System.Windows.Forms.Button();
            this.buttonSaveFile = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label_SPIMKey7 = new System.Windows.Forms.Label();
            this.textBox_SPIMKey7 = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label_SPIMKey6 = new System.Windows.Forms.Label();
            this.textBox_SPIMKey6 = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label_SPIMKey5 = new System.Windows.Forms.Label();
            this.textBox_SPIMKey5 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label_SPIMKey4 = new System.Windows.Forms.Label();
            this.textBox_SPIMKey4 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label_SPIMKey3 = new System.Windows.Forms.Label();
            this.textBox_SPIMKey3 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label_SPIMKey2 = new System.Windows.Forms.Label();
            this.textBox_SPIMKey2 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label_SPIMKey1 = new System.Windows.Forms.Label();
            this.textBox_SPIMKey1 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label_SPIMKey0 = new System.Windows.Forms.Label();
            this.textBox_SPIMKey0 = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.textBoxEPP10 = new System.Windows.Forms.TextBox();
            this.textBoxEPP16 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxEPP19 = new System.Windows.Forms.TextBox();
            this.textBoxEPP18 = new System.Windows.Forms.TextBox();
            this.textBoxEPP17 = new System.Windows.Forms.TextBox();
            this.textBoxEPP15 = new System.Windows.Forms.TextBox();
            this.textBoxEPP14 = new System.Windows.Forms.TextBox();
            this.textBoxEPP13 = new System.Windows.Forms.TextBox();
            this.textBoxEPP12 = new System.Windows.Forms.TextBox();
            this.textBoxEPP11 = new System.Windows.Forms.TextBox();
            this.textBoxEPP9 = new System.Windows.Forms.TextBox();
            this.textBoxEPP8 = new System.Windows.Forms.TextBox();
            this.textBoxEPP7 = new System.Windows.Forms.TextBox();
            this.textBoxEPP6 = new System.Windows.Forms.TextBox();
            this.textBoxEPP5 = new System.Windows.Forms.TextBox();
            this.textBoxEPP4 = new System.Windows.Forms.TextBox();
            this.mapingListEPP = new MapingList();
            this.checkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.textBoxEPP3 = new System.Windows.Forms.TextBox();
            this.textBoxEPP2 = new System.Windows.Forms.TextBox();
            this.textBoxEPP1 = new System.Windows.Forms.TextBox();
            this.textBoxEPP0 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBox_FAP = new System.Windows.Forms.ComboBox();
            this.textBoxFAP = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel_UserSystemData.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage_SystemSettingByte.SuspendLayout();
            this.tabPage_BootloaderConfig.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_W)).BeginInit();
            this.groupBox_EOPB0.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_UserSystemData
            // 
            resources.ApplyResources(this.panel_UserSystemData, "panel_UserSystemData");
            this.panel_UserSystemData.Controls.Add(this.tabControl1);
            this.panel_UserSystemData.Controls.Add(this.groupBox6);
            this.panel_UserSystemData.Controls.Add(this.groupBox_EOPB0);
            this.panel_UserSystemData.Controls.Add(this.button_loadfile);
            this.panel_UserSystemData.Controls.Add(this.buttonSaveFile);
            this.panel_UserSystemData.Controls.Add(this.groupBox5);
            this.panel_UserSystemData.Controls.Add(this.groupBox4);
            this.panel_UserSystemData.Controls.Add(this.groupBox1);
            this.panel_UserSystemData.Controls.Add(this.buttonApply);
            this.panel_UserSystemData.Controls.Add(this.buttonLoad);
            this.panel_UserSystemData.Name = "panel_UserSystemData";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_SystemSettingByte);
            this.tabControl1.Controls.Add(this.tabPage_BootloaderConfig);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage_SystemSettingByte
            // 
            this.tabPage_SystemSettingByte.Controls.Add(this.label_NRST_MODE);
            this.tabPage_SystemSettingByte.Controls.Add(this.textBoxUSER);
            this.tabPage_SystemSettingByte.Controls.Add(this.checkBox_nBOOT0_SW);
            this.tabPage_SystemSettingByte.Controls.Add(this.label2);
            this.tabPage_SystemSettingByte.Controls.Add(this.comboBox_NRST_MODE);
            this.tabPage_SystemSettingByte.Controls.Add(this.checkBox_nWDT_ATO_EN);
            this.tabPage_SystemSettingByte.Controls.Add(this.checkBox_nBOOT0);
            this.tabPage_SystemSettingByte.Controls.Add(this.checkBox_nSTDBY_RST);
            this.tabPage_SystemSettingByte.Controls.Add(this.textBoxUSER1);
            this.tabPage_SystemSettingByte.Controls.Add(this.checkBox_BTOPT);
            this.tabPage_SystemSettingByte.Controls.Add(this.label_SSB1);
            this.tabPage_SystemSettingByte.Controls.Add(this.checkBox_nDEPSLP_RST);
            this.tabPage_SystemSettingByte.Controls.Add(this.checkBox_nRAM_PRT_CHK);
            this.tabPage_SystemSettingByte.Controls.Add(this.checkBox_nWDT_DEPSLP);
            this.tabPage_SystemSettingByte.Controls.Add(this.checkBox_nWDT_STDBY);
            resources.ApplyResources(this.tabPage_SystemSettingByte, "tabPage_SystemSettingByte");
            this.tabPage_SystemSettingByte.Name = "tabPage_SystemSettingByte";
            this.tabPage_SystemSettingByte.UseVisualStyleBackColor = true;
            // 
            // label_NRST_MODE
            // 
            resources.ApplyResources(this.label_NRST_MODE, "label_NRST_MODE");
            this.label_NRST_MODE.Name = "label_NRST_MODE";
            // 
            // textBoxUSER
            // 
            resources.ApplyResources(this.textBoxUSER, "textBoxUSER");
            this.textBoxUSER.Name = "textBoxUSER";
            this.textBoxUSER.ReadOnly = true;
            // 
            // checkBox_nBOOT0_SW
            // 
            resources.ApplyResources(this.checkBox_nBOOT0_SW, "checkBox_nBOOT0_SW");
            this.checkBox_nBOOT0_SW.Name = "checkBox_nBOOT0_SW";
            this.checkBox_nBOOT0_SW.UseVisualStyleBackColor = true;
            this.checkBox_nBOOT0_SW.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox_nBOOT0_SW_MouseClick);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBox_NRST_MODE
            // 
            this.comboBox_NRST_MODE.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_NRST_MODE, "comboBox_NRST_MODE");
            this.comboBox_NRST_MODE.FormattingEnabled = true;
            this.comboBox_NRST_MODE.Name = "comboBox_NRST_MODE";
            this.comboBox_NRST_MODE.SelectionChangeCommitted += new System.EventHandler(this.comboBox_NRST_MODE_SelectionChangeCommitted);
            // 
            // checkBox_nWDT_ATO_EN
            // 
            resources.ApplyResources(this.checkBox_nWDT_ATO_EN, "checkBox_nWDT_ATO_EN");
            this.checkBox_nWDT_ATO_EN.Name = "checkBox_nWDT_ATO_EN";
            this.checkBox_nWDT_ATO_EN.UseVisualStyleBackColor = true;
            this.checkBox_nWDT_ATO_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxUSER_MouseClick);
            // 
            // checkBox_nBOOT0
            // 
            resources.ApplyResources(this.checkBox_nBOOT0, "checkBox_nBOOT0");
            this.checkBox_nBOOT0.Name = "checkBox_nBOOT0";
            this.checkBox_nBOOT0.UseVisualStyleBackColor = true;
            this.checkBox_nBOOT0.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox_nBOOT0_MouseClick);
            // 
            // checkBox_nSTDBY_RST
            // 
            resources.ApplyResources(this.checkBox_nSTDBY_RST, "checkBox_nSTDBY_RST");
            this.checkBox_nSTDBY_RST.Name = "checkBox_nSTDBY_RST";
            this.checkBox_nSTDBY_RST.UseVisualStyleBackColor = true;
            this.checkBox_nSTDBY_RST.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxUSER_MouseClick);
            // 
            // textBoxUSER1
            // 
            resources.ApplyResources(this.textBoxUSER1, "textBoxUSER1");
            this.textBoxUSER1.Name = "textBoxUSER1";
            this.textBoxUSER1.ReadOnly = true;
            // 
            // checkBox_BTOPT
            // 
            resources.ApplyResources(this.checkBox_BTOPT, "checkBox_BTOPT");
            this.checkBox_BTOPT.Name = "checkBox_BTOPT";
            this.checkBox_BTOPT.UseVisualStyleBackColor = true;
            this.checkBox_BTOPT.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxUSER_MouseClick);
            // 
            // label_SSB1
            // 
            resources.ApplyResources(this.label_SSB1, "label_SSB1");
            this.label_SSB1.Name = "label_SSB1";
            // 
            // checkBox_nDEPSLP_RST
            // 
            resources.ApplyResources(this.checkBox_nDEPSLP_RST, "checkBox_nDEPSLP_RST");
            this.checkBox_nDEPSLP_RST.Name = "checkBox_nDEPSLP_RST";
            this.checkBox_nDEPSLP_RST.UseVisualStyleBackColor = true;
            this.checkBox_nDEPSLP_RST.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxUSER_MouseClick);
            // 
            // checkBox_nRAM_PRT_CHK
            // 
            resources.ApplyResources(this.checkBox_nRAM_PRT_CHK, "checkBox_nRAM_PRT_CHK");
            this.checkBox_nRAM_PRT_CHK.Name = "checkBox_nRAM_PRT_CHK";
            this.checkBox_nRAM_PRT_CHK.UseVisualStyleBackColor = true;
            this.checkBox_nRAM_PRT_CHK.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxUSER_MouseClick);
            // 
            // checkBox_nWDT_DEPSLP
            // 
            resources.ApplyResources(this.checkBox_nWDT_DEPSLP, "checkBox_nWDT_DEPSLP");
            this.checkBox_nWDT_DEPSLP.Name = "checkBox_nWDT_DEPSLP";
            this.checkBox_nWDT_DEPSLP.UseVisualStyleBackColor = true;
            this.checkBox_nWDT_DEPSLP.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxUSER_MouseClick);
            // 
            // checkBox_nWDT_STDBY
            // 
            resources.ApplyResources(this.checkBox_nWDT_STDBY, "checkBox_nWDT_STDBY");
            this.checkBox_nWDT_STDBY.Name = "checkBox_nWDT_STDBY";
            this.checkBox_nWDT_STDBY.UseVisualStyleBackColor = true;
            this.checkBox_nWDT_STDBY.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxUSER_MouseClick);
            // 
            // tabPage_BootloaderConfig
            // 
            this.tabPage_BootloaderConfig.Controls.Add(this.label16);
            this.tabPage_BootloaderConfig.Controls.Add(this.textBox_BootKey2);
            this.tabPage_BootloaderConfig.Controls.Add(this.label14);
            this.tabPage_BootloaderConfig.Controls.Add(this.textBox_BootKey1);
            this.tabPage_BootloaderConfig.Controls.Add(this.comboBox_BootPerEnable);
            this.tabPage_BootloaderConfig.Controls.Add(this.label4);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_SPI1_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_CAN2_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_CAN1_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.textBox_BootEn2);
            this.tabPage_BootloaderConfig.Controls.Add(this.label9);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_I2C3_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_I2C2_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_I2C1_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_USART2_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_SPI2_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_USB_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_USART3_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.checkBox_USART1_EN);
            this.tabPage_BootloaderConfig.Controls.Add(this.textBox_BootEn1);
            this.tabPage_BootloaderConfig.Controls.Add(this.label12);
            resources.ApplyResources(this.tabPage_BootloaderConfig, "tabPage_BootloaderConfig");
            this.tabPage_BootloaderConfig.Name = "tabPage_BootloaderConfig";
            this.tabPage_BootloaderConfig.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // textBox_BootKey2
            // 
            resources.ApplyResources(this.textBox_BootKey2, "textBox_BootKey2");
            this.textBox_BootKey2.Name = "textBox_BootKey2";
            this.textBox_BootKey2.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // textBox_BootKey1
            // 
            resources.ApplyResources(this.textBox_BootKey1, "textBox_BootKey1");
            this.textBox_BootKey1.Name = "textBox_BootKey1";
            this.textBox_BootKey1.ReadOnly = true;
            // 
            // comboBox_BootPerEnable
            // 
            this.comboBox_BootPerEnable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_BootPerEnable, "comboBox_BootPerEnable");
            this.comboBox_BootPerEnable.FormattingEnabled = true;
            this.comboBox_BootPerEnable.Name = "comboBox_BootPerEnable";
            this.comboBox_BootPerEnable.SelectionChangeCommitted += new System.EventHandler(this.comboBox_BootPerEnable_SelectionChangeCommitted);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkBox_SPI1_EN
            // 
            resources.ApplyResources(this.checkBox_SPI1_EN, "checkBox_SPI1_EN");
            this.checkBox_SPI1_EN.Name = "checkBox_SPI1_EN";
            this.checkBox_SPI1_EN.UseVisualStyleBackColor = true;
            this.checkBox_SPI1_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn2_MouseClick);
            // 
            // checkBox_CAN2_EN
            // 
            resources.ApplyResources(this.checkBox_CAN2_EN, "checkBox_CAN2_EN");
            this.checkBox_CAN2_EN.Name = "checkBox_CAN2_EN";
            this.checkBox_CAN2_EN.UseVisualStyleBackColor = true;
            this.checkBox_CAN2_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn2_MouseClick);
            // 
            // checkBox_CAN1_EN
            // 
            resources.ApplyResources(this.checkBox_CAN1_EN, "checkBox_CAN1_EN");
            this.checkBox_CAN1_EN.Name = "checkBox_CAN1_EN";
            this.checkBox_CAN1_EN.UseVisualStyleBackColor = true;
            this.checkBox_CAN1_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn2_MouseClick);
            // 
            // textBox_BootEn2
            // 
            resources.ApplyResources(this.textBox_BootEn2, "textBox_BootEn2");
            this.textBox_BootEn2.Name = "textBox_BootEn2";
            this.textBox_BootEn2.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // checkBox_I2C3_EN
            // 
            resources.ApplyResources(this.checkBox_I2C3_EN, "checkBox_I2C3_EN");
            this.checkBox_I2C3_EN.Name = "checkBox_I2C3_EN";
            this.checkBox_I2C3_EN.UseVisualStyleBackColor = true;
            this.checkBox_I2C3_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn1_MouseClick);
            // 
            // checkBox_I2C2_EN
            // 
            resources.ApplyResources(this.checkBox_I2C2_EN, "checkBox_I2C2_EN");
            this.checkBox_I2C2_EN.Name = "checkBox_I2C2_EN";
            this.checkBox_I2C2_EN.UseVisualStyleBackColor = true;
            this.checkBox_I2C2_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn1_MouseClick);
            // 
            // checkBox_I2C1_EN
            // 
            resources.ApplyResources(this.checkBox_I2C1_EN, "checkBox_I2C1_EN");
            this.checkBox_I2C1_EN.Name = "checkBox_I2C1_EN";
            this.checkBox_I2C1_EN.UseVisualStyleBackColor = true;
            this.checkBox_I2C1_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn1_MouseClick);
            // 
            // checkBox_USART2_EN
            // 
            resources.ApplyResources(this.checkBox_USART2_EN, "checkBox_USART2_EN");
            this.checkBox_USART2_EN.Name = "checkBox_USART2_EN";
            this.checkBox_USART2_EN.UseVisualStyleBackColor = true;
            this.checkBox_USART2_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn1_MouseClick);
            // 
            // checkBox_SPI2_EN
            // 
            resources.ApplyResources(this.checkBox_SPI2_EN, "checkBox_SPI2_EN");
            this.checkBox_SPI2_EN.Name = "checkBox_SPI2_EN";
            this.checkBox_SPI2_EN.UseVisualStyleBackColor = true;
            this.checkBox_SPI2_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn2_MouseClick);
            // 
            // checkBox_USB_EN
            // 
            resources.ApplyResources(this.checkBox_USB_EN, "checkBox_USB_EN");
            this.checkBox_USB_EN.Name = "checkBox_USB_EN";
            this.checkBox_USB_EN.UseVisualStyleBackColor = true;
            this.checkBox_USB_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn1_MouseClick);
            // 
            // checkBox_USART3_EN
            // 
            resources.ApplyResources(this.checkBox_USART3_EN, "checkBox_USART3_EN");
            this.checkBox_USART3_EN.Name = "checkBox_USART3_EN";
            this.checkBox_USART3_EN.UseVisualStyleBackColor = true;
            this.checkBox_USART3_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn1_MouseClick);
            // 
            // checkBox_USART1_EN
            // 
            resources.ApplyResources(this.checkBox_USART1_EN, "checkBox_USART1_EN");
            this.checkBox_USART1_EN.Name = "checkBox_USART1_EN";
            this.checkBox_USART1_EN.UseVisualStyleBackColor = true;
            this.checkBox_USART1_EN.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBootPerEn1_MouseClick);
            // 
            // textBox_BootEn1
            // 
            resources.ApplyResources(this.textBox_BootEn1, "textBox_BootEn1");
            this.textBox_BootEn1.Name = "textBox_BootEn1";
            this.textBox_BootEn1.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.button_SaveUDBin);
            this.groupBox6.Controls.Add(this.button_LoadUDBin);
            this.groupBox6.Controls.Add(this.button_Clear);
            this.groupBox6.Controls.Add(this.dataGridView_W);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // button_SaveUDBin
            // 
            resources.ApplyResources(this.button_SaveUDBin, "button_SaveUDBin");
            this.button_SaveUDBin.Name = "button_SaveUDBin";
            this.button_SaveUDBin.UseVisualStyleBackColor = true;
            this.button_SaveUDBin.Click += new System.EventHandler(this.button_SaveUDBin_Click);
            // 
            // button_LoadUDBin
            // 
            resources.ApplyResources(this.button_LoadUDBin, "button_LoadUDBin");
            this.button_LoadUDBin.Name = "button_LoadUDBin";
            this.button_LoadUDBin.UseVisualStyleBackColor = true;
            this.button_LoadUDBin.Click += new System.EventHandler(this.button_LoadUDBin_Click);
            // 
            // button_Clear
            // 
            resources.ApplyResources(this.button_Clear, "button_Clear");
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.UseVisualStyleBackColor = true;
            this.button_Clear.Click += new System.EventHandler(this.button_Reset_Click);
            // 
            // dataGridView_W
            // 
            this.dataGridView_W.AllowUserToAddRows = false;
            this.dataGridView_W.AllowUserToDeleteRows = false;
            this.dataGridView_W.AllowUserToResizeColumns = false;
            resources.ApplyResources(this.dataGridView_W, "dataGridView_W");
            this.dataGridView_W.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.SandyBrown;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_W.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_W.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_W.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.dataGridView_W.EnableHeadersVisualStyles = false;
            this.dataGridView_W.Name = "dataGridView_W";
            this.dataGridView_W.RowHeadersVisible = false;
            this.dataGridView_W.RowTemplate.Height = 23;
            this.dataGridView_W.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_W.VirtualMode = true;
            this.dataGridView_W.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_W_EditingControlShowing);
            // 
            // groupBox_EOPB0
            // 
            this.groupBox_EOPB0.Controls.Add(this.comboBox_EOPB0);
            resources.ApplyResources(this.groupBox_EOPB0, "groupBox_EOPB0");
            this.groupBox_EOPB0.Name = "groupBox_EOPB0";
            this.groupBox_EOPB0.TabStop = false;
            // 
            // comboBox_EOPB0
            // 
            this.comboBox_EOPB0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_EOPB0, "comboBox_EOPB0");
            this.comboBox_EOPB0.FormattingEnabled = true;
            this.comboBox_EOPB0.Name = "comboBox_EOPB0";
            this.comboBox_EOPB0.SelectionChangeCommitted += new System.EventHandler(this.comboBox_EOPB0_SelectionChangeCommitted);
            // 
            // button_loadfile
            // 
            resources.ApplyResources(this.button_loadfile, "button_loadfile");
            this.button_loadfile.Name = "button_loadfile";
            this.button_loadfile.UseVisualStyleBackColor = true;
            this.button_loadfile.Click += new System.EventHandler(this.button_loadfile_Click);
            // 
            // buttonSaveFile
            // 
            resources.ApplyResources(this.buttonSaveFile, "buttonSaveFile");
            this.buttonSaveFile.Name = "buttonSaveFile";
            this.buttonSaveFile.UseVisualStyleBackColor = true;
            this.buttonSaveFile.Click += new System.EventHandler(this.buttonSaveFile_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label18);
            this.groupBox5.Controls.Add(this.label_SPIMKey7);
            this.groupBox5.Controls.Add(this.textBox_SPIMKey7);
            this.groupBox5.Controls.Add(this.label20);
            this.groupBox5.Controls.Add(this.label_SPIMKey6);
            this.groupBox5.Controls.Add(this.textBox_SPIMKey6);
            this.groupBox5.Controls.Add(this.label22);
            this.groupBox5.Controls.Add(this.label_SPIMKey5);
            this.groupBox5.Controls.Add(this.textBox_SPIMKey5);
            this.groupBox5.Controls.Add(this.label24);
            this.groupBox5.Controls.Add(this.label_SPIMKey4);
            this.groupBox5.Controls.Add(this.textBox_SPIMKey4);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Controls.Add(this.label_SPIMKey3);
            this.groupBox5.Controls.Add(this.textBox_SPIMKey3);
            this.groupBox5.Controls.Add(this.label13);
            this.groupBox5.Controls.Add(this.label_SPIMKey2);
            this.groupBox5.Controls.Add(this.textBox_SPIMKey2);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.label_SPIMKey1);
            this.groupBox5.Controls.Add(this.textBox_SPIMKey1);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.label_SPIMKey0);
            this.groupBox5.Controls.Add(this.textBox_SPIMKey0);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label_SPIMKey7
            // 
            resources.ApplyResources(this.label_SPIMKey7, "label_SPIMKey7");
            this.label_SPIMKey7.Name = "label_SPIMKey7";
            // 
            // textBox_SPIMKey7
            // 
            resources.ApplyResources(this.textBox_SPIMKey7, "textBox_SPIMKey7");
            this.textBox_SPIMKey7.Name = "textBox_SPIMKey7";
            this.textBox_SPIMKey7.ShortcutsEnabled = false;
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label_SPIMKey6
            // 
            resources.ApplyResources(this.label_SPIMKey6, "label_SPIMKey6");
            this.label_SPIMKey6.Name = "label_SPIMKey6";
            // 
            // textBox_SPIMKey6
            // 
            resources.ApplyResources(this.textBox_SPIMKey6, "textBox_SPIMKey6");
            this.textBox_SPIMKey6.Name = "textBox_SPIMKey6";
            this.textBox_SPIMKey6.ShortcutsEnabled = false;
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label_SPIMKey5
            // 
            resources.ApplyResources(this.label_SPIMKey5, "label_SPIMKey5");
            this.label_SPIMKey5.Name = "label_SPIMKey5";
            // 
            // textBox_SPIMKey5
            // 
            resources.ApplyResources(this.textBox_SPIMKey5, "textBox_SPIMKey5");
            this.textBox_SPIMKey5.Name = "textBox_SPIMKey5";
            this.textBox_SPIMKey5.ShortcutsEnabled = false;
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label_SPIMKey4
            // 
            resources.ApplyResources(this.label_SPIMKey4, "label_SPIMKey4");
            this.label_SPIMKey4.Name = "label_SPIMKey4";
            // 
            // textBox_SPIMKey4
            // 
            resources.ApplyResources(this.textBox_SPIMKey4, "textBox_SPIMKey4");
            this.textBox_SPIMKey4.Name = "textBox_SPIMKey4";
            this.textBox_SPIMKey4.ShortcutsEnabled = false;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label_SPIMKey3
            // 
            resources.ApplyResources(this.label_SPIMKey3, "label_SPIMKey3");
            this.label_SPIMKey3.Name = "label_SPIMKey3";
            // 
            // textBox_SPIMKey3
            // 
            resources.ApplyResources(this.textBox_SPIMKey3, "textBox_SPIMKey3");
            this.textBox_SPIMKey3.Name = "textBox_SPIMKey3";
            this.textBox_SPIMKey3.ShortcutsEnabled = false;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label_SPIMKey2
            // 
            resources.ApplyResources(this.label_SPIMKey2, "label_SPIMKey2");
            this.label_SPIMKey2.Name = "label_SPIMKey2";
            // 
            // textBox_SPIMKey2
            // 
            resources.ApplyResources(this.textBox_SPIMKey2, "textBox_SPIMKey2");
            this.textBox_SPIMKey2.Name = "textBox_SPIMKey2";
            this.textBox_SPIMKey2.ShortcutsEnabled = false;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label_SPIMKey1
            // 
            resources.ApplyResources(this.label_SPIMKey1, "label_SPIMKey1");
            this.label_SPIMKey1.Name = "label_SPIMKey1";
            // 
            // textBox_SPIMKey1
            // 
            resources.ApplyResources(this.textBox_SPIMKey1, "textBox_SPIMKey1");
            this.textBox_SPIMKey1.Name = "textBox_SPIMKey1";
            this.textBox_SPIMKey1.ShortcutsEnabled = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label_SPIMKey0
            // 
            resources.ApplyResources(this.label_SPIMKey0, "label_SPIMKey0");
            this.label_SPIMKey0.Name = "label_SPIMKey0";
            // 
            // textBox_SPIMKey0
            // 
            resources.ApplyResources(this.textBox_SPIMKey0, "textBox_SPIMKey0");
            this.textBox_SPIMKey0.Name = "textBox_SPIMKey0";
            this.textBox_SPIMKey0.ShortcutsEnabled = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.textBoxEPP10);
            this.groupBox4.Controls.Add(this.textBoxEPP16);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.textBoxEPP19);
            this.groupBox4.Controls.Add(this.textBoxEPP18);
            this.groupBox4.Controls.Add(this.textBoxEPP17);
            this.groupBox4.Controls.Add(this.textBoxEPP15);
            this.groupBox4.Controls.Add(this.textBoxEPP14);
            this.groupBox4.Controls.Add(this.textBoxEPP13);
            this.groupBox4.Controls.Add(this.textBoxEPP12);
            this.groupBox4.Controls.Add(this.textBoxEPP11);
            this.groupBox4.Controls.Add(this.textBoxEPP9);
            this.groupBox4.Controls.Add(this.textBoxEPP8);
            this.groupBox4.Controls.Add(this.textBoxEPP7);
            this.groupBox4.Controls.Add(this.textBoxEPP6);
            this.groupBox4.Controls.Add(this.textBoxEPP5);
            this.groupBox4.Controls.Add(this.textBoxEPP4);
            this.groupBox4.Controls.Add(this.mapingListEPP);
            this.groupBox4.Controls.Add(this.checkBoxSelectAll);
            this.groupBox4.Controls.Add(this.textBoxEPP3);
            this.groupBox4.Controls.Add(this.textBoxEPP2);
            this.groupBox4.Controls.Add(this.textBoxEPP1);
            this.groupBox4.Controls.Add(this.textBoxEPP0);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // textBoxEPP10
            // 
            resources.ApplyResources(this.textBoxEPP10, "textBoxEPP10");
            this.textBoxEPP10.Name = "textBoxEPP10";
            this.textBoxEPP10.ReadOnly = true;
            // 
            // textBoxEPP16
            // 
            resources.ApplyResources(this.textBoxEPP16, "textBoxEPP16");
            this.textBoxEPP16.Name = "textBoxEPP16";
            this.textBoxEPP16.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxEPP19
            // 
            resources.ApplyResources(this.textBoxEPP19, "textBoxEPP19");
            this.textBoxEPP19.Name = "textBoxEPP19";
            this.textBoxEPP19.ReadOnly = true;
            // 
            // textBoxEPP18
            // 
            resources.ApplyResources(this.textBoxEPP18, "textBoxEPP18");
            this.textBoxEPP18.Name = "textBoxEPP18";
            this.textBoxEPP18.ReadOnly = true;
            // 
            // textBoxEPP17
            // 
            resources.ApplyResources(this.textBoxEPP17, "textBoxEPP17");
            this.textBoxEPP17.Name = "textBoxEPP17";
            this.textBoxEPP17.ReadOnly = true;
            // 
            // textBoxEPP15
            // 
            resources.ApplyResources(this.textBoxEPP15, "textBoxEPP15");
            this.textBoxEPP15.Name = "textBoxEPP15";
            this.textBoxEPP15.ReadOnly = true;
            // 
            // textBoxEPP14
            // 
            resources.ApplyResources(this.textBoxEPP14, "textBoxEPP14");
            this.textBoxEPP14.Name = "textBoxEPP14";
            this.textBoxEPP14.ReadOnly = true;
            // 
            // textBoxEPP13
            // 
            resources.ApplyResources(this.textBoxEPP13, "textBoxEPP13");
            this.textBoxEPP13.Name = "textBoxEPP13";
            this.textBoxEPP13.ReadOnly = true;
            // 
            // textBoxEPP12
            // 
            resources.ApplyResources(this.textBoxEPP12, "textBoxEPP12");
            this.textBoxEPP12.Name = "textBoxEPP12";
            this.textBoxEPP12.ReadOnly = true;
            // 
            // textBoxEPP11
            // 
            resources.ApplyResources(this.textBoxEPP11, "textBoxEPP11");
            this.textBoxEPP11.Name = "textBoxEPP11";
            this.textBoxEPP11.ReadOnly = true;
            // 
            // textBoxEPP9
            // 
            resources.ApplyResources(this.textBoxEPP9, "textBoxEPP9");
            this.textBoxEPP9.Name = "textBoxEPP9";
            this.textBoxEPP9.ReadOnly = true;
            // 
            // textBoxEPP8
            // 
            resources.ApplyResources(this.textBoxEPP8, "textBoxEPP8");
            this.textBoxEPP8.Name = "textBoxEPP8";
            this.textBoxEPP8.ReadOnly = true;
            // 
            // textBoxEPP7
            // 
            resources.ApplyResources(this.textBoxEPP7, "textBoxEPP7");
            this.textBoxEPP7.Name = "textBoxEPP7";
            this.textBoxEPP7.ReadOnly = true;
            // 
            // textBoxEPP6
            // 
            resources.ApplyResources(this.textBoxEPP6, "textBoxEPP6");
            this.textBoxEPP6.Name = "textBoxEPP6";
            this.textBoxEPP6.ReadOnly = true;
            // 
            // textBoxEPP5
            // 
            resources.ApplyResources(this.textBoxEPP5, "textBoxEPP5");
            this.textBoxEPP5.Name = "textBoxEPP5";
            this.textBoxEPP5.ReadOnly = true;
            // 
            // textBoxEPP4
            // 
            resources.ApplyResources(this.textBoxEPP4, "textBoxEPP4");
            this.textBoxEPP4.Name = "textBoxEPP4";
            this.textBoxEPP4.ReadOnly = true;
            // 
            // mapingListEPP
            // 
            resources.ApplyResources(this.mapingListEPP, "mapingListEPP");
            this.mapingListEPP.CheckBoxes = false;
            this.mapingListEPP.Name = "mapingListEPP";
            // 
            // checkBoxSelectAll
            // 
            resources.ApplyResources(this.checkBoxSelectAll, "checkBoxSelectAll");
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.UseVisualStyleBackColor = true;
            this.checkBoxSelectAll.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxSelectAll_MouseClick);
            // 
            // textBoxEPP3
            // 
            resources.ApplyResources(this.textBoxEPP3, "textBoxEPP3");
            this.textBoxEPP3.Name = "textBoxEPP3";
            this.textBoxEPP3.ReadOnly = true;
            // 
            // textBoxEPP2
            // 
            resources.ApplyResources(this.textBoxEPP2, "textBoxEPP2");
            this.textBoxEPP2.Name = "textBoxEPP2";
            this.textBoxEPP2.ReadOnly = true;
            // 
            // textBoxEPP1
            // 
            resources.ApplyResources(this.textBoxEPP1, "textBoxEPP1");
            this.textBoxEPP1.Name = "textBoxEPP1";
            this.textBoxEPP1.ReadOnly = true;
            // 
            // textBoxEPP0
            // 
            resources.ApplyResources(this.textBoxEPP0, "textBoxEPP0");
            this.textBoxEPP0.Name = "textBoxEPP0";
            this.textBoxEPP0.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBox_FAP);
            this.groupBox1.Controls.Add(this.textBoxFAP);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // comboBox_FAP
            // 
            this.comboBox_FAP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_FAP, "comboBox_FAP");
            this.comboBox_FAP.FormattingEnabled = true;
            this.comboBox_FAP.Name = "comboBox_FAP";
            this.comboBox_FAP.SelectionChangeCommitted += new System.EventHandler(this.comboBox_FAP_SelectionChangeCommitted);
            this.comboBox_FAP.MouseClick += new System.Windows.Forms.MouseEventHandler(this.comboBox_FAP_MouseClick);
            this.comboBox_FAP.MouseLeave += new System.EventHandler(this.comboBox_FAP_MouseLeave);
            this.comboBox_FAP.MouseHover += new System.EventHandler(this.comboBox_FAP_MouseHover);
            // 
            // textBoxFAP
            // 
            resources.ApplyResources(this.textBoxFAP, "textBoxFAP");
            this.textBoxFAP.Name = "textBoxFAP";
            this.textBoxFAP.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonLoad
            // 
            resources.ApplyResources(this.buttonLoad, "buttonLoad");
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // FormUserSystemData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel_UserSystemData);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUserSystemData";
            this.panel_UserSystemData.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_SystemSettingByte.ResumeLayout(false);
            this.tabPage_SystemSettingByte.PerformLayout();
            this.tabPage_BootloaderConfig.ResumeLayout(false);
            this.tabPage_BootloaderConfig.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_W)).EndInit();
            this.groupBox_EOPB0.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel_UserSystemData;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox checkBoxSelectAll;
        private System.Windows.Forms.TextBox textBoxEPP3;
        private System.Windows.Forms.TextBox textBoxEPP2;
        private System.Windows.Forms.TextBox textBoxEPP1;
        private System.Windows.Forms.TextBox textBoxEPP0;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonLoad;
        private System.Windows.Forms.CheckBox checkBox_nDEPSLP_RST;
        private System.Windows.Forms.CheckBox checkBox_BTOPT;
        private System.Windows.Forms.CheckBox checkBox_nSTDBY_RST;
        private System.Windows.Forms.CheckBox checkBox_nWDT_ATO_EN;
        private System.Windows.Forms.TextBox textBoxUSER;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBoxFAP;
        private System.Windows.Forms.Label label1;
        private MapingList mapingListEPP;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label_SPIMKey7;
        private System.Windows.Forms.TextBox textBox_SPIMKey7;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label_SPIMKey6;
        private System.Windows.Forms.TextBox textBox_SPIMKey6;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label_SPIMKey5;
        private System.Windows.Forms.TextBox textBox_SPIMKey5;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label_SPIMKey4;
        private System.Windows.Forms.TextBox textBox_SPIMKey4;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label_SPIMKey3;
        private System.Windows.Forms.TextBox textBox_SPIMKey3;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label_SPIMKey2;
        private System.Windows.Forms.TextBox textBox_SPIMKey2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label_SPIMKey1;
        private System.Windows.Forms.TextBox textBox_SPIMKey1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label_SPIMKey0;
        private System.Windows.Forms.TextBox textBox_SPIMKey0;
        private System.Windows.Forms.Button button_loadfile;
        private System.Windows.Forms.Button buttonSaveFile;
        private System.Windows.Forms.GroupBox groupBox_EOPB0;
        private System.Windows.Forms.ComboBox comboBox_FAP;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.DataGridView dataGridView_W;
        private System.Windows.Forms.Button button_Clear;
        private System.Windows.Forms.Button button_SaveUDBin;
        private System.Windows.Forms.Button button_LoadUDBin;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxEPP19;
        private System.Windows.Forms.TextBox textBoxEPP18;
        private System.Windows.Forms.TextBox textBoxEPP17;
        private System.Windows.Forms.TextBox textBoxEPP16;
        private System.Windows.Forms.TextBox textBoxEPP15;
        private System.Windows.Forms.TextBox textBoxEPP14;
        private System.Windows.Forms.TextBox textBoxEPP13;
        private System.Windows.Forms.TextBox textBoxEPP12;
        private System.Windows.Forms.TextBox textBoxEPP11;
        private System.Windows.Forms.TextBox textBoxEPP9;
        private System.Windows.Forms.TextBox textBoxEPP8;
        private System.Windows.Forms.TextBox textBoxEPP7;
        private System.Windows.Forms.TextBox textBoxEPP6;
        private System.Windows.Forms.TextBox textBoxEPP5;
        private System.Windows.Forms.TextBox textBoxEPP4;
        private System.Windows.Forms.TextBox textBoxEPP10;
        private System.Windows.Forms.CheckBox checkBox_nWDT_STDBY;
        private System.Windows.Forms.CheckBox checkBox_nWDT_DEPSLP;
        private System.Windows.Forms.ComboBox comboBox_EOPB0;
        private System.Windows.Forms.CheckBox checkBox_nRAM_PRT_CHK;
        private System.Windows.Forms.Label label_NRST_MODE;
        private System.Windows.Forms.CheckBox checkBox_nBOOT0_SW;
        private System.Windows.Forms.ComboBox comboBox_NRST_MODE;
        private System.Windows.Forms.CheckBox checkBox_nBOOT0;
        private System.Windows.Forms.TextBox textBoxUSER1;
        private System.Windows.Forms.Label label_SSB1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_SystemSettingByte;
        private System.Windows.Forms.TabPage tabPage_BootloaderConfig;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBox_BootKey2;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBox_BootKey1;
        private System.Windows.Forms.ComboBox comboBox_BootPerEnable;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBox_SPI1_EN;
        private System.Windows.Forms.CheckBox checkBox_CAN2_EN;
        private System.Windows.Forms.CheckBox checkBox_CAN1_EN;
        private System.Windows.Forms.TextBox textBox_BootEn2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox checkBox_I2C3_EN;
        private System.Windows.Forms.CheckBox checkBox_I2C2_EN;
        private System.Windows.Forms.CheckBox checkBox_I2C1_EN;
        private System.Windows.Forms.CheckBox checkBox_USART2_EN;
        private System.Windows.Forms.CheckBox checkBox_SPI2_EN;
        private System.Windows.Forms.CheckBox checkBox_USB_EN;
        private System.Windows.Forms.CheckBox checkBox_USART3_EN;
        private System.Windows.Forms.CheckBox checkBox_USART1_EN;
        private System.Windows.Forms.TextBox textBox_BootEn1;
        private System.Windows.Forms.Label label12;
    }
}
