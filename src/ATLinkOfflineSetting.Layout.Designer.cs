namespace MivoNia
{
    public partial class ATLinkOfflineSetting : System.Windows.Forms.Form
    {
      

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MivoNia.ATLinkOfflineSetting));
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_SaveProject = new System.Windows.Forms.Button();
            this.groupBox_DataStorageArea = new System.Windows.Forms.GroupBox();
            this.label_StorageSize = new System.Windows.Forms.Label();
            this.comboBox_InputNum = new System.Windows.Forms.ComboBox();
            this.label_StatusT16 = new System.Windows.Forms.Label();
            this.label_Status16 = new System.Windows.Forms.Label();
            this.label_StatusT15 = new System.Windows.Forms.Label();
            this.label_Status15 = new System.Windows.Forms.Label();
            this.label_StatusT14 = new System.Windows.Forms.Label();
            this.label_Status14 = new System.Windows.Forms.Label();
            this.label_StatusT13 = new System.Windows.Forms.Label();
            this.label_Status13 = new System.Windows.Forms.Label();
            this.label_StatusT12 = new System.Windows.Forms.Label();
            this.label_Status12 = new System.Windows.Forms.Label();
            this.label_StatusT11 = new System.Windows.Forms.Label();
            this.label_Status11 = new System.Windows.Forms.Label();
            this.label_StatusT10 = new System.Windows.Forms.Label();
            this.label_Status10 = new System.Windows.Forms.Label();
            this.label_StatusT9 = new System.Windows.Forms.Label();
            this.label_Status9 = new System.Windows.Forms.Label();
            this.label_StatusT8 = new System.Windows.Forms.Label();
            this.label_Status8 = new System.Windows.Forms.Label();
            this.label_StatusT7 = new System.Windows.Forms.Label();
            this.label_Status7 = new System.Windows.Forms.Label();
            this.label_StatusT6 = new System.Windows.Forms.Label();
            this.label_Status6 = new System.Windows.Forms.Label();
            this.label_StatusT5 = new System.Windows.Forms.Label();
            this.label_Status5 = new System.Windows.Forms.Label();
            this.label_StatusT4 = new System.Windows.Forms.Label();
            this.label_Status4 = new System.Windows.Forms.Label();
            this.label_StatusT3 = new System.Windows.Forms.Label();
            this.label_Status3 = new System.Windows.Forms.Label();
            this.label_StatusT2 = new System.Windows.Forms.Label();
            this.label_Status2 = new System.Windows.Forms.Label();
            this.label_StatusT1 = new System.Windows.Forms.Label();
            this.label_Status1 = new System.Windows.Forms.Label();
            this.label_haveData = new System.Windows.Forms.Label();
            this.label_IdleText = new System.Windows.Forms.Label();
            this.label_StatusData = new System.Windows.Forms.Label();
            this.label_StatusIdle = new System.Windows.Forms.Label();
            this.label_AreaStatus = new System.Windows.Forms.Label();
            this.button_SaveAreaNumber = new System.Windows.Forms.Button();
            this.label_AreaNumber = new System.Windows.Forms.Label();
            this.button_offlineDownloadBegin = new System.Windows.Forms.Button();
            this.comboBox_DownloadProject = new System.Windows.Forms.ComboBox();
            this.label_DownloadProject = new System.Windows.Forms.Label();
            this.txt_UserSystemDataFile = new System.Windows.Forms.TextBox();
            this.btn_OpenUserSystemDataFile = new System.Windows.Forms.Button();
            this.listView_MultiFileList = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader4 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader5 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.button_DeleteFile = new System.Windows.Forms.Button();
            this.button_AddFile = new System.Windows.Forms.Button();
            this.groupBox_ProjectSetting = new System.Windows.Forms.GroupBox();
            this.comboBox_MCUProductType = new System.Windows.Forms.ComboBox();
            this.groupBox_BLE = new System.Windows.Forms.GroupBox();
            this.checkBox_BLE_EnableFAP = new System.Windows.Forms.CheckBox();
            this.label_BLE_EraseOptions = new System.Windows.Forms.Label();
            this.comboBox_BLE_EraseOptions = new System.Windows.Forms.ComboBox();
            this.button_LoadPara = new System.Windows.Forms.Button();
            this.label_APModeKey2 = new System.Windows.Forms.Label();
            this.tabControl_Setting = new System.Windows.Forms.TabControl();
            this.tabPage_SN_Setting = new System.Windows.Forms.TabPage();
            this.textBox_SNNum = new System.Windows.Forms.TextBox();
            this.cbox_writeSN = new System.Windows.Forms.CheckBox();
            this.labelcurrentsn2 = new System.Windows.Forms.Label();
            this.label_SNAddress = new System.Windows.Forms.Label();
            this.label_CurrentSN = new System.Windows.Forms.Label();
            this.labeladdr2 = new System.Windows.Forms.Label();
            this.textBox_SNStep = new System.Windows.Forms.TextBox();
            this.textBox_SNAddr = new System.Windows.Forms.TextBox();
            this.label_SNStep = new System.Windows.Forms.Label();
            this.labelstep2 = new System.Windows.Forms.Label();
            this.tabPage_SPIM_Setting = new System.Windows.Forms.TabPage();
            this.radioButton_OffLineRemap1 = new System.Windows.Forms.RadioButton();
            this.radioButton_OffLineRemap0 = new System.Windows.Forms.RadioButton();
            this.label_SPIMType = new System.Windows.Forms.Label();
            this.label_SPIMSize = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBox_SPIMSize = new System.Windows.Forms.ComboBox();
            this.textBoxFLASHDA = new System.Windows.Forms.TextBox();
            this.label_SPIMDA = new System.Windows.Forms.Label();
            this.comboBoxFlashType = new System.Windows.Forms.ComboBox();
            this.tabPage_Slib_Setting = new System.Windows.Forms.TabPage();
            this.comboBox_SlibPosInMCU = new System.Windows.Forms.ComboBox();
            this.label_SlibPosInMCU = new System.Windows.Forms.Label();
            this.checkBox_EnableSlib = new System.Windows.Forms.CheckBox();
            this.textBox_SlibPassword_Disable = new System.Windows.Forms.TextBox();
            this.label_SlibPassword_Enable1 = new System.Windows.Forms.Label();
            this.checkBox_DisableSlib = new System.Windows.Forms.CheckBox();
            this.label_SlibPassword_Enable2 = new System.Windows.Forms.Label();
            this.label_SlibPassword_Disable2 = new System.Windows.Forms.Label();
            this.label_StartSector = new System.Windows.Forms.Label();
            this.label_SlibPassword_Disable1 = new System.Windows.Forms.Label();
            this.comboBox_StartSector = new System.Windows.Forms.ComboBox();
            this.comboBox_EndSector = new System.Windows.Forms.ComboBox();
            this.label_StartDataSector = new System.Windows.Forms.Label();
            this.label_EndSector = new System.Windows.Forms.Label();
            this.comboBox_StartDataSector = new System.Windows.Forms.ComboBox();
            this.textBox_SlibPassword_Enable = new System.Windows.Forms.TextBox();
            this.tabPage_Mac_Setting = new System.Windows.Forms.TabPage();
            this.cbox_AutoIncrease = new System.Windows.Forms.CheckBox();
            this.cbox_writeMac = new System.Windows.Forms.CheckBox();
            this.labelWriteAddr = new System.Windows.Forms.Label();
            this.textBox_Mac1 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox_Mac3 = new System.Windows.Forms.TextBox();
            this.textBox_Mac6 = new System.Windows.Forms.TextBox();
            this.textBox_Mac5 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelHex = new System.Windows.Forms.Label();
            this.labelDeviceAddr = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_MacAddr = new System.Windows.Forms.TextBox();
            this.textBox_Mac2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_Mac4 = new System.Windows.Forms.TextBox();
            this.tabPage_OTP_Setting = new System.Windows.Forms.TabPage();
            this.button_OpenOTPDataFile = new System.Windows.Forms.Button();
            this.textBox_OTPDataFile = new System.Windows.Forms.TextBox();
            this.checkBox_WriteOTPData = new System.Windows.Forms.CheckBox();
            this.button_SavePara = new System.Windows.Forms.Button();
            this.label_APModeKey = new System.Windows.Forms.Label();
            this.textBox_APModeKey = new System.Windows.Forms.TextBox();
            this.label_FAPEnable = new System.Windows.Forms.Label();
            this.checkBox_APMode = new System.Windows.Forms.CheckBox();
            this.comboBox_DownloadInterface_config = new System.Windows.Forms.ComboBox();
            this.label1label_DownloadInterface_config = new System.Windows.Forms.Label();
            this.comboBox_ResetOption = new System.Windows.Forms.ComboBox();
            this.checkBox_ResetRun = new System.Windows.Forms.CheckBox();
            this.comboBox_FAPLevel = new System.Windows.Forms.ComboBox();
            this.cbox_EnableFAP = new System.Windows.Forms.CheckBox();
            this.cbox_writeUserSystemData = new System.Windows.Forms.CheckBox();
            this.comboBox_MCUType = new System.Windows.Forms.ComboBox();
            this.comboBox_EraseOption = new System.Windows.Forms.ComboBox();
            this.label_EraseOption = new System.Windows.Forms.Label();
            this.checkBox_DownloadTimes = new System.Windows.Forms.CheckBox();
            this.textBox_DownloadTimes = new System.Windows.Forms.TextBox();
            this.checkBox_EncryptionTransmit = new System.Windows.Forms.CheckBox();
            this.checkBoxVerify = new System.Windows.Forms.CheckBox();
            this.comboBox_MCUDeviceType = new System.Windows.Forms.ComboBox();
            this.label_Device = new System.Windows.Forms.Label();
            this.label_ProjectDescriptor = new System.Windows.Forms.Label();
            this.textBox_Descriptor = new System.Windows.Forms.TextBox();
            this.label_ProjectStatus2 = new System.Windows.Forms.Label();
            this.label_ProjectStatus1 = new System.Windows.Forms.Label();
            this.button_OpenOffProjectFile = new System.Windows.Forms.Button();
            this.button_SaveOffProjectFile = new System.Windows.Forms.Button();
            this.label_OperationInfo = new System.Windows.Forms.Label();
            this.label_persent = new System.Windows.Forms.Label();
            this.progressBar_Opration = new System.Windows.Forms.ProgressBar();
            this.comboBox_ProjectName = new System.Windows.Forms.ComboBox();
            this.label_Project = new System.Windows.Forms.Label();
            this.button_AddProject = new System.Windows.Forms.Button();
            this.button_DeleteProject = new System.Windows.Forms.Button();

            this.tabControl_ATLink = new System.Windows.Forms.TabControl();
            this.tabPage_ATLinkSetting = new System.Windows.Forms.TabPage();
            this.comboBox_UartAutoBoot = new System.Windows.Forms.ComboBox();
            this.label_UartAutoBoot = new System.Windows.Forms.Label();
            this.comboBox_BLE_SPI_Rate = new System.Windows.Forms.ComboBox();
            this.label_BLE_SPI_Rate = new System.Windows.Forms.Label();
            this.button_SWDAuto = new System.Windows.Forms.Button();
            this.comboBox_USBToUsart = new System.Windows.Forms.ComboBox();
            this.label_USBToUsart = new System.Windows.Forms.Label();
            this.groupBox_Machineburning = new System.Windows.Forms.GroupBox();
            this.button_SaveMachineBurnning = new System.Windows.Forms.Button();
            this.label_BusyPinValue = new System.Windows.Forms.Label();
            this.label_BusyPin = new System.Windows.Forms.Label();
            this.trackBar_BusyPin = new System.Windows.Forms.TrackBar();
            this.label_StartPinValue = new System.Windows.Forms.Label();
            this.label_StartPin = new System.Windows.Forms.Label();
            this.trackBar_StartPin = new System.Windows.Forms.TrackBar();
            this.radioButton_HighLevel = new System.Windows.Forms.RadioButton();
            this.radioButton_LowLevel = new System.Windows.Forms.RadioButton();
            this.label_Polarity = new System.Windows.Forms.Label();
            this.checkBox_MachineburningEnable = new System.Windows.Forms.CheckBox();
            this.comboBox_Buzzer = new System.Windows.Forms.ComboBox();
            this.label_Buzzer = new System.Windows.Forms.Label();
            this.groupBox_OutputVoltage = new System.Windows.Forms.GroupBox();

            this.label_TVCCValue = new System.Windows.Forms.Label();
            this.label_TVCCText = new System.Windows.Forms.Label();

            this.button_SaveVoltageLevel = new System.Windows.Forms.Button();
            this.label_V = new System.Windows.Forms.Label();
            this.textBox_VoltageCustomValue = new System.Windows.Forms.TextBox();
            this.comboBox_VoltageEnable = new System.Windows.Forms.ComboBox();
            this.radioButton_VoltageLeve3 = new System.Windows.Forms.RadioButton();
            this.label_outputEnable = new System.Windows.Forms.Label();
            this.radioButton_VoltageLeve2 = new System.Windows.Forms.RadioButton();
            this.radioButton_VoltageLeve1 = new System.Windows.Forms.RadioButton();
            this.comboBox_ButtomFreeWaitTime = new System.Windows.Forms.ComboBox();
            this.label1_ButtoFfreeWaitTime = new System.Windows.Forms.Label();
            this.button_FactoryParam = new System.Windows.Forms.Button();
            this.button_Cancel1 = new System.Windows.Forms.Button();
            this.comboBox_ResetMode = new System.Windows.Forms.ComboBox();
            this.label_ResetMode = new System.Windows.Forms.Label();
            this.button_SaveEncKey = new System.Windows.Forms.Button();
            this.textBox_key = new System.Windows.Forms.TextBox();
            this.label_EncryptionKey = new System.Windows.Forms.Label();
            this.comboBox_SWSpeed = new System.Windows.Forms.ComboBox();
            this.label_SWSpeed = new System.Windows.Forms.Label();
            this.tabPage_OfflineConfig = new System.Windows.Forms.TabPage();
            this.tabPage_OfflineDownload = new System.Windows.Forms.TabPage();
            this.button_SaveActiProject = new System.Windows.Forms.Button();
            this.label_activeProject1 = new System.Windows.Forms.Label();
            this.label_activeProject = new System.Windows.Forms.Label();
            this.textBox_DownloadInterface = new System.Windows.Forms.TextBox();
            this.comboBox_BootSwitch = new System.Windows.Forms.ComboBox();
            this.comboBox_BaudRate = new System.Windows.Forms.ComboBox();
            this.label_BootSwitch = new System.Windows.Forms.Label();
            this.label_BaudRate = new System.Windows.Forms.Label();
            this.label_DownloadInterface = new System.Windows.Forms.Label();
            this.label_DownloadedTimes = new System.Windows.Forms.Label();
            this.textBox_DownloadedTimes = new System.Windows.Forms.TextBox();
            this.label_FailedTimes = new System.Windows.Forms.Label();
            this.textBox_FailedTimes = new System.Windows.Forms.TextBox();
            this.label_DownLoadAllTimes = new System.Windows.Forms.Label();
            this.button_Cancel2 = new System.Windows.Forms.Button();
            this.button_Stop = new System.Windows.Forms.Button();
            this.button_OfflineButtonFree = new System.Windows.Forms.Button();
            this.label_OfflineDown = new System.Windows.Forms.Label();
            this.progressBar_OfflineDown = new System.Windows.Forms.ProgressBar();
            this.label_ResidualTims = new System.Windows.Forms.Label();
            this.textBox_ResidualTimes = new System.Windows.Forms.TextBox();
            this.label_DownloadSuccessTimes = new System.Windows.Forms.Label();
            this.textBox_SuccessTimes = new System.Windows.Forms.TextBox();
            this.label_DownloadAllTimesText = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox_DataStorageArea.SuspendLayout();
            this.groupBox_ProjectSetting.SuspendLayout();
            this.groupBox_BLE.SuspendLayout();
            this.tabControl_Setting.SuspendLayout();
            this.tabPage_SN_Setting.SuspendLayout();
            this.tabPage_SPIM_Setting.SuspendLayout();
            this.tabPage_Slib_Setting.SuspendLayout();
            this.tabPage_Mac_Setting.SuspendLayout();
            this.tabPage_OTP_Setting.SuspendLayout();
            this.tabControl_ATLink.SuspendLayout();
            this.tabPage_ATLinkSetting.SuspendLayout();
            this.groupBox_Machineburning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_BusyPin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_StartPin)).BeginInit();
            this.groupBox_OutputVoltage.SuspendLayout();
            this.tabPage_OfflineConfig.SuspendLayout();
            this.tabPage_OfflineDownload.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            
            resources.ApplyResources(this.button_SaveProject, "button_SaveProject");
            this.button_SaveProject.Name = "button_SaveProject";
            this.button_SaveProject.UseVisualStyleBackColor = true;
            this.button_SaveProject.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // groupBox_DataStorageArea
            // 
            this.groupBox_DataStorageArea.Controls.Add(this.label_StorageSize);
            this.groupBox_DataStorageArea.Controls.Add(this.comboBox_InputNum);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT16);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status16);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT15);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status15);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT14);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status14);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT13);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status13);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT12);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status12);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT11);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status11);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT10);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status10);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT9);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status9);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT8);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status8);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT7);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status7);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT6);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status6);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT5);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status5);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT4);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status4);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT3);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status3);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT2);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status2);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusT1);
            this.groupBox_DataStorageArea.Controls.Add(this.label_Status1);
            this.groupBox_DataStorageArea.Controls.Add(this.label_haveData);
            this.groupBox_DataStorageArea.Controls.Add(this.label_IdleText);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusData);
            this.groupBox_DataStorageArea.Controls.Add(this.label_StatusIdle);
            this.groupBox_DataStorageArea.Controls.Add(this.label_AreaStatus);
            this.groupBox_DataStorageArea.Controls.Add(this.button_SaveAreaNumber);
            this.groupBox_DataStorageArea.Controls.Add(this.label_AreaNumber);
            resources.ApplyResources(this.groupBox_DataStorageArea, "groupBox_DataStorageArea");
            this.groupBox_DataStorageArea.Name = "groupBox_DataStorageArea";
            this.groupBox_DataStorageArea.TabStop = false;

            
            resources.ApplyResources(this.label_StorageSize, "label_StorageSize");
            this.label_StorageSize.Name = "label_StorageSize";

            this.comboBox_InputNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_InputNum, "comboBox_InputNum");
            this.comboBox_InputNum.FormattingEnabled = true;
            this.comboBox_InputNum.Items.AddRange(new object[] {
            resources.GetString("comboBox_InputNum.Items"),
            resources.GetString("comboBox_InputNum.Items1"),
            resources.GetString("comboBox_InputNum.Items2"),
            resources.GetString("comboBox_InputNum.Items3"),
            resources.GetString("comboBox_InputNum.Items4")});
            this.comboBox_InputNum.Name = "comboBox_InputNum";
            this.comboBox_InputNum.SelectedIndexChanged += new System.EventHandler(this.comboBox_InputNum_SelectedIndexChanged);
            // 
            // label_StatusT16
            // 
            resources.ApplyResources(this.label_StatusT16, "label_StatusT16");
            this.label_StatusT16.Name = "label_StatusT16";
            // 
            // label_Status16
            // 
            resources.ApplyResources(this.label_Status16, "label_Status16");
            this.label_Status16.ForeColor = System.Drawing.Color.Green;
            this.label_Status16.Name = "label_Status16";
            // 
            // label_StatusT15
            // 
            resources.ApplyResources(this.label_StatusT15, "label_StatusT15");
            this.label_StatusT15.Name = "label_StatusT15";
            // 
            // label_Status15
            // 
            resources.ApplyResources(this.label_Status15, "label_Status15");
            this.label_Status15.ForeColor = System.Drawing.Color.Green;
            this.label_Status15.Name = "label_Status15";
            // 
            // label_StatusT14
            // 
            resources.ApplyResources(this.label_StatusT14, "label_StatusT14");
            this.label_StatusT14.Name = "label_StatusT14";
            // 
            // label_Status14
            // 
            resources.ApplyResources(this.label_Status14, "label_Status14");
            this.label_Status14.ForeColor = System.Drawing.Color.Green;
            this.label_Status14.Name = "label_Status14";
            // 
            // label_StatusT13
            // 
            resources.ApplyResources(this.label_StatusT13, "label_StatusT13");
            this.label_StatusT13.Name = "label_StatusT13";
            // 
            // label_Status13
            // 
            resources.ApplyResources(this.label_Status13, "label_Status13");
            this.label_Status13.ForeColor = System.Drawing.Color.Green;
            this.label_Status13.Name = "label_Status13";
            // 
            // label_StatusT12
            // 
            resources.ApplyResources(this.label_StatusT12, "label_StatusT12");
            this.label_StatusT12.Name = "label_StatusT12";
            // 
            // label_Status12
            // 
            resources.ApplyResources(this.label_Status12, "label_Status12");
            this.label_Status12.ForeColor = System.Drawing.Color.Green;
            this.label_Status12.Name = "label_Status12";
            // 
            // label_StatusT11
            // 
            resources.ApplyResources(this.label_StatusT11, "label_StatusT11");
            this.label_StatusT11.Name = "label_StatusT11";
            // 
            // label_Status11
            // 
            resources.ApplyResources(this.label_Status11, "label_Status11");
            this.label_Status11.ForeColor = System.Drawing.Color.Green;
            this.label_Status11.Name = "label_Status11";
            // 
            // label_StatusT10
            // 
            resources.ApplyResources(this.label_StatusT10, "label_StatusT10");
            this.label_StatusT10.Name = "label_StatusT10";
            // 
            // label_Status10
            // 
            resources.ApplyResources(this.label_Status10, "label_Status10");
            this.label_Status10.ForeColor = System.Drawing.Color.Green;
            this.label_Status10.Name = "label_Status10";
            // 
            // label_StatusT9
            // 
            resources.ApplyResources(this.label_StatusT9, "label_StatusT9");
            this.label_StatusT9.Name = "label_StatusT9";
            // 
            // label_Status9
            // 
            resources.ApplyResources(this.label_Status9, "label_Status9");
            this.label_Status9.ForeColor = System.Drawing.Color.Green;
            this.label_Status9.Name = "label_Status9";
            // 
            // label_StatusT8
            // 
            resources.ApplyResources(this.label_StatusT8, "label_StatusT8");
            this.label_StatusT8.Name = "label_StatusT8";
            // 
            // label_Status8
            // 
            resources.ApplyResources(this.label_Status8, "label_Status8");
            this.label_Status8.ForeColor = System.Drawing.Color.Green;
            this.label_Status8.Name = "label_Status8";
            // 
            // label_StatusT7
            // 
            resources.ApplyResources(this.label_StatusT7, "label_StatusT7");
            this.label_StatusT7.Name = "label_StatusT7";
            // 
            // label_Status7
            // 
            resources.ApplyResources(this.label_Status7, "label_Status7");
            this.label_Status7.ForeColor = System.Drawing.Color.Green;
            this.label_Status7.Name = "label_Status7";
            // 
            // label_StatusT6
            // 
            resources.ApplyResources(this.label_StatusT6, "label_StatusT6");
            this.label_StatusT6.Name = "label_StatusT6";
            // 
            // label_Status6
            // 
            resources.ApplyResources(this.label_Status6, "label_Status6");
            this.label_Status6.ForeColor = System.Drawing.Color.Green;
            this.label_Status6.Name = "label_Status6";
            // 
            // label_StatusT5
            // 
            resources.ApplyResources(this.label_StatusT5, "label_StatusT5");
            this.label_StatusT5.Name = "label_StatusT5";
            // 
            // label_Status5
            // 
            resources.ApplyResources(this.label_Status5, "label_Status5");
            this.label_Status5.ForeColor = System.Drawing.Color.Green;
            this.label_Status5.Name = "label_Status5";
            // 
            // label_StatusT4
            // 
            resources.ApplyResources(this.label_StatusT4, "label_StatusT4");
            this.label_StatusT4.Name = "label_StatusT4";
            // 
            // label_Status4
            // 
            resources.ApplyResources(this.label_Status4, "label_Status4");
            this.label_Status4.ForeColor = System.Drawing.Color.Green;
            this.label_Status4.Name = "label_Status4";
            // 
            // label_StatusT3
            // 
            resources.ApplyResources(this.label_StatusT3, "label_StatusT3");
            this.label_StatusT3.Name = "label_StatusT3";
            // 
            // label_Status3
            // 
            resources.ApplyResources(this.label_Status3, "label_Status3");
            this.label_Status3.ForeColor = System.Drawing.Color.Green;
            this.label_Status3.Name = "label_Status3";
            // 
            // label_StatusT2
            // 
            resources.ApplyResources(this.label_StatusT2, "label_StatusT2");
            this.label_StatusT2.Name = "label_StatusT2";
            // 
            // label_Status2
            // 
            resources.ApplyResources(this.label_Status2, "label_Status2");
            this.label_Status2.ForeColor = System.Drawing.Color.Green;
            this.label_Status2.Name = "label_Status2";
            // 
            // label_StatusT1
            // 
            resources.ApplyResources(this.label_StatusT1, "label_StatusT1");
            this.label_StatusT1.Name = "label_StatusT1";
            // 
            // label_Status1
            // 
            resources.ApplyResources(this.label_Status1, "label_Status1");
            this.label_Status1.ForeColor = System.Drawing.Color.Green;
            this.label_Status1.Name = "label_Status1";

            resources.ApplyResources(this.label_haveData, "label_haveData");
            this.label_haveData.Name = "label_haveData";

            resources.ApplyResources(this.label_IdleText, "label_IdleText");
            this.label_IdleText.Name = "label_IdleText";

            resources.ApplyResources(this.label_StatusData, "label_StatusData");
            this.label_StatusData.ForeColor = System.Drawing.Color.Red;
            this.label_StatusData.Name = "label_StatusData";

            resources.ApplyResources(this.label_StatusIdle, "label_StatusIdle");
            this.label_StatusIdle.ForeColor = System.Drawing.Color.Green;
            this.label_StatusIdle.Name = "label_StatusIdle";

            resources.ApplyResources(this.label_AreaStatus, "label_AreaStatus");
            this.label_AreaStatus.Name = "label_AreaStatus";

            resources.ApplyResources(this.button_SaveAreaNumber, "button_SaveAreaNumber");
            this.button_SaveAreaNumber.Name = "button_SaveAreaNumber";
            this.button_SaveAreaNumber.UseVisualStyleBackColor = true;
            this.button_SaveAreaNumber.Click += new System.EventHandler(this.button_SaveAreaNumber_Click);

            resources.ApplyResources(this.label_AreaNumber, "label_AreaNumber");
            this.label_AreaNumber.Name = "label_AreaNumber";

            resources.ApplyResources(this.button_offlineDownloadBegin, "button_offlineDownloadBegin");
            this.button_offlineDownloadBegin.Name = "button_offlineDownloadBegin";
            this.button_offlineDownloadBegin.UseVisualStyleBackColor = true;
            this.button_offlineDownloadBegin.Click += new System.EventHandler(this.button_offlineDownloadBegin_Click);
            // 
            // comboBox_DownloadProject
            // 
            this.comboBox_DownloadProject.BackColor = System.Drawing.SystemColors.Window;
            this.comboBox_DownloadProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_DownloadProject, "comboBox_DownloadProject");
            this.comboBox_DownloadProject.ForeColor = System.Drawing.SystemColors.WindowText;
            this.comboBox_DownloadProject.FormattingEnabled = true;
            this.comboBox_DownloadProject.Name = "comboBox_DownloadProject";
            // 
            // label_DownloadProject
            // 
            resources.ApplyResources(this.label_DownloadProject, "label_DownloadProject");
            this.label_DownloadProject.Name = "label_DownloadProject";
            // 
            // txt_UserSystemDataFile
            // 
            resources.ApplyResources(this.txt_UserSystemDataFile, "txt_UserSystemDataFile");
            this.txt_UserSystemDataFile.Name = "txt_UserSystemDataFile";
            this.txt_UserSystemDataFile.ReadOnly = true;
            this.txt_UserSystemDataFile.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txt_OriginalFile_MouseClick);
            this.txt_UserSystemDataFile.MouseLeave += new System.EventHandler(this.txt_OriginalFile_MouseLeave);

            resources.ApplyResources(this.btn_OpenUserSystemDataFile, "btn_OpenUserSystemDataFile");
            this.btn_OpenUserSystemDataFile.Name = "btn_OpenUserSystemDataFile";
            this.btn_OpenUserSystemDataFile.UseVisualStyleBackColor = true;
            this.btn_OpenUserSystemDataFile.Click += new System.EventHandler(this.btn_OpenUserSystemDataFile_Click);
            // 
            // listView_MultiFileList
            // 
            this.listView_MultiFileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            resources.ApplyResources(this.listView_MultiFileList, "listView_MultiFileList");
            this.listView_MultiFileList.FullRowSelect = true;
            this.listView_MultiFileList.GridLines = true;
            this.listView_MultiFileList.Name = "listView_MultiFileList";
            this.listView_MultiFileList.UseCompatibleStateImageBehavior = false;
            this.listView_MultiFileList.View = System.Windows.Forms.View.Details;
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // button_DeleteFile
            // 
            resources.ApplyResources(this.button_DeleteFile, "button_DeleteFile");
            this.button_DeleteFile.Name = "button_DeleteFile";
            this.button_DeleteFile.UseVisualStyleBackColor = true;
            this.button_DeleteFile.Click += new System.EventHandler(this.button_DeleteFile_Click);
            // 
            // button_AddFile
            // 
            resources.ApplyResources(this.button_AddFile, "button_AddFile");
            this.button_AddFile.Name = "button_AddFile";
            this.button_AddFile.UseVisualStyleBackColor = true;
            this.button_AddFile.Click += new System.EventHandler(this.button_AddFile_Click);
            // 
            // groupBox_ProjectSetting
            // 
            this.groupBox_ProjectSetting.Controls.Add(this.comboBox_MCUProductType);
            this.groupBox_ProjectSetting.Controls.Add(this.groupBox_BLE);
            this.groupBox_ProjectSetting.Controls.Add(this.button_LoadPara);
            this.groupBox_ProjectSetting.Controls.Add(this.label_APModeKey2);
            this.groupBox_ProjectSetting.Controls.Add(this.tabControl_Setting);
            this.groupBox_ProjectSetting.Controls.Add(this.button_SavePara);
            this.groupBox_ProjectSetting.Controls.Add(this.label_APModeKey);
            this.groupBox_ProjectSetting.Controls.Add(this.textBox_APModeKey);
            this.groupBox_ProjectSetting.Controls.Add(this.label_FAPEnable);
            this.groupBox_ProjectSetting.Controls.Add(this.checkBox_APMode);
            this.groupBox_ProjectSetting.Controls.Add(this.comboBox_DownloadInterface_config);
            this.groupBox_ProjectSetting.Controls.Add(this.label1label_DownloadInterface_config);
            this.groupBox_ProjectSetting.Controls.Add(this.comboBox_ResetOption);
            this.groupBox_ProjectSetting.Controls.Add(this.checkBox_ResetRun);
            this.groupBox_ProjectSetting.Controls.Add(this.comboBox_FAPLevel);
            this.groupBox_ProjectSetting.Controls.Add(this.btn_OpenUserSystemDataFile);
            this.groupBox_ProjectSetting.Controls.Add(this.cbox_EnableFAP);
            this.groupBox_ProjectSetting.Controls.Add(this.txt_UserSystemDataFile);
            this.groupBox_ProjectSetting.Controls.Add(this.cbox_writeUserSystemData);
            this.groupBox_ProjectSetting.Controls.Add(this.comboBox_MCUType);
            this.groupBox_ProjectSetting.Controls.Add(this.comboBox_EraseOption);
            this.groupBox_ProjectSetting.Controls.Add(this.label_EraseOption);
            this.groupBox_ProjectSetting.Controls.Add(this.checkBox_DownloadTimes);
            this.groupBox_ProjectSetting.Controls.Add(this.textBox_DownloadTimes);
            this.groupBox_ProjectSetting.Controls.Add(this.checkBox_EncryptionTransmit);
            this.groupBox_ProjectSetting.Controls.Add(this.checkBoxVerify);
            this.groupBox_ProjectSetting.Controls.Add(this.comboBox_MCUDeviceType);
            this.groupBox_ProjectSetting.Controls.Add(this.label_Device);
            this.groupBox_ProjectSetting.Controls.Add(this.label_ProjectDescriptor);
            this.groupBox_ProjectSetting.Controls.Add(this.textBox_Descriptor);
            this.groupBox_ProjectSetting.Controls.Add(this.listView_MultiFileList);
            this.groupBox_ProjectSetting.Controls.Add(this.button_DeleteFile);
            this.groupBox_ProjectSetting.Controls.Add(this.button_AddFile);
            resources.ApplyResources(this.groupBox_ProjectSetting, "groupBox_ProjectSetting");
            this.groupBox_ProjectSetting.Name = "groupBox_ProjectSetting";
            this.groupBox_ProjectSetting.TabStop = false;
            // 
            // comboBox_MCUProductType
            // 
            this.comboBox_MCUProductType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_MCUProductType, "comboBox_MCUProductType");
            this.comboBox_MCUProductType.FormattingEnabled = true;
            this.comboBox_MCUProductType.Name = "comboBox_MCUProductType";
            this.comboBox_MCUProductType.SelectionChangeCommitted += new System.EventHandler(this.comboBox_MCUProductType_SelectionChangeCommitted);
            // 
            // groupBox_BLE
            // 
            this.groupBox_BLE.Controls.Add(this.checkBox_BLE_EnableFAP);
            this.groupBox_BLE.Controls.Add(this.label_BLE_EraseOptions);
            this.groupBox_BLE.Controls.Add(this.comboBox_BLE_EraseOptions);
            resources.ApplyResources(this.groupBox_BLE, "groupBox_BLE");
            this.groupBox_BLE.Name = "groupBox_BLE";
            this.groupBox_BLE.TabStop = false;
            // 
            // checkBox_BLE_EnableFAP
            // 
            resources.ApplyResources(this.checkBox_BLE_EnableFAP, "checkBox_BLE_EnableFAP");
            this.checkBox_BLE_EnableFAP.Name = "checkBox_BLE_EnableFAP";
            this.checkBox_BLE_EnableFAP.UseVisualStyleBackColor = true;
            // 
            // label_BLE_EraseOptions
            // 
            resources.ApplyResources(this.label_BLE_EraseOptions, "label_BLE_EraseOptions");
            this.label_BLE_EraseOptions.Name = "label_BLE_EraseOptions";
            // 
            // comboBox_BLE_EraseOptions
            // 
            this.comboBox_BLE_EraseOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_BLE_EraseOptions, "comboBox_BLE_EraseOptions");
            this.comboBox_BLE_EraseOptions.FormattingEnabled = true;
            this.comboBox_BLE_EraseOptions.Items.AddRange(new object[] {
            resources.GetString("comboBox_BLE_EraseOptions.Items"),
            resources.GetString("comboBox_BLE_EraseOptions.Items1"),
            resources.GetString("comboBox_BLE_EraseOptions.Items2"),
            resources.GetString("comboBox_BLE_EraseOptions.Items3")});
            this.comboBox_BLE_EraseOptions.Name = "comboBox_BLE_EraseOptions";
            // 
            // button_LoadPara
            // 
            resources.ApplyResources(this.button_LoadPara, "button_LoadPara");
            this.button_LoadPara.Name = "button_LoadPara";
            this.button_LoadPara.UseVisualStyleBackColor = true;
            this.button_LoadPara.Click += new System.EventHandler(this.button_LoadPara_Click);
            // 
            // label_APModeKey2
            // 
            resources.ApplyResources(this.label_APModeKey2, "label_APModeKey2");
            this.label_APModeKey2.Name = "label_APModeKey2";
            // 
            // tabControl_Setting
            // 
            this.tabControl_Setting.Controls.Add(this.tabPage_SN_Setting);
            this.tabControl_Setting.Controls.Add(this.tabPage_SPIM_Setting);
            this.tabControl_Setting.Controls.Add(this.tabPage_Slib_Setting);
            this.tabControl_Setting.Controls.Add(this.tabPage_Mac_Setting);
            this.tabControl_Setting.Controls.Add(this.tabPage_OTP_Setting);
            resources.ApplyResources(this.tabControl_Setting, "tabControl_Setting");
            this.tabControl_Setting.Name = "tabControl_Setting";
            this.tabControl_Setting.SelectedIndex = 0;
            // 
            // tabPage_SN_Setting
            // 
            this.tabPage_SN_Setting.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_SN_Setting.Controls.Add(this.textBox_SNNum);
            this.tabPage_SN_Setting.Controls.Add(this.cbox_writeSN);
            this.tabPage_SN_Setting.Controls.Add(this.labelcurrentsn2);
            this.tabPage_SN_Setting.Controls.Add(this.label_SNAddress);
            this.tabPage_SN_Setting.Controls.Add(this.label_CurrentSN);
            this.tabPage_SN_Setting.Controls.Add(this.labeladdr2);
            this.tabPage_SN_Setting.Controls.Add(this.textBox_SNStep);
            this.tabPage_SN_Setting.Controls.Add(this.textBox_SNAddr);
            this.tabPage_SN_Setting.Controls.Add(this.label_SNStep);
            this.tabPage_SN_Setting.Controls.Add(this.labelstep2);
            resources.ApplyResources(this.tabPage_SN_Setting, "tabPage_SN_Setting");
            this.tabPage_SN_Setting.Name = "tabPage_SN_Setting";
            // 
            // textBox_SNNum
            // 
            resources.ApplyResources(this.textBox_SNNum, "textBox_SNNum");
            this.textBox_SNNum.Name = "textBox_SNNum";
            // 
            // cbox_writeSN
            // 
            resources.ApplyResources(this.cbox_writeSN, "cbox_writeSN");
            this.cbox_writeSN.Name = "cbox_writeSN";
            this.cbox_writeSN.UseVisualStyleBackColor = true;
            this.cbox_writeSN.Click += new System.EventHandler(this.cbox_writeSN_Click);
            // 
            // labelcurrentsn2
            // 
            resources.ApplyResources(this.labelcurrentsn2, "labelcurrentsn2");
            this.labelcurrentsn2.Name = "labelcurrentsn2";
            // 
            // label_SNAddress
            // 
            resources.ApplyResources(this.label_SNAddress, "label_SNAddress");
            this.label_SNAddress.Name = "label_SNAddress";
            // 
            // label_CurrentSN
            // 
            resources.ApplyResources(this.label_CurrentSN, "label_CurrentSN");
            this.label_CurrentSN.Name = "label_CurrentSN";
            // 
            // labeladdr2
            // 
            resources.ApplyResources(this.labeladdr2, "labeladdr2");
            this.labeladdr2.Name = "labeladdr2";
            // 
            // textBox_SNStep
            // 
            resources.ApplyResources(this.textBox_SNStep, "textBox_SNStep");
            this.textBox_SNStep.Name = "textBox_SNStep";
            // 
            // textBox_SNAddr
            // 
            resources.ApplyResources(this.textBox_SNAddr, "textBox_SNAddr");
            this.textBox_SNAddr.Name = "textBox_SNAddr";
            this.textBox_SNAddr.TextChanged += new System.EventHandler(this.textBox_SNAddr_TextChanged);
            // 
            // label_SNStep
            // 
            resources.ApplyResources(this.label_SNStep, "label_SNStep");
            this.label_SNStep.Name = "label_SNStep";
            // 
            // labelstep2
            // 
            resources.ApplyResources(this.labelstep2, "labelstep2");
            this.labelstep2.Name = "labelstep2";
            // 
            // tabPage_SPIM_Setting
            // 
            this.tabPage_SPIM_Setting.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_SPIM_Setting.Controls.Add(this.radioButton_OffLineRemap1);
            this.tabPage_SPIM_Setting.Controls.Add(this.radioButton_OffLineRemap0);
            this.tabPage_SPIM_Setting.Controls.Add(this.label_SPIMType);
            this.tabPage_SPIM_Setting.Controls.Add(this.label_SPIMSize);
            this.tabPage_SPIM_Setting.Controls.Add(this.label10);
            this.tabPage_SPIM_Setting.Controls.Add(this.comboBox_SPIMSize);
            this.tabPage_SPIM_Setting.Controls.Add(this.textBoxFLASHDA);
            this.tabPage_SPIM_Setting.Controls.Add(this.label_SPIMDA);
            this.tabPage_SPIM_Setting.Controls.Add(this.comboBoxFlashType);
            resources.ApplyResources(this.tabPage_SPIM_Setting, "tabPage_SPIM_Setting");
            this.tabPage_SPIM_Setting.Name = "tabPage_SPIM_Setting";
            // 
            // radioButton_OffLineRemap1
            // 
            resources.ApplyResources(this.radioButton_OffLineRemap1, "radioButton_OffLineRemap1");
            this.radioButton_OffLineRemap1.Name = "radioButton_OffLineRemap1";
            this.radioButton_OffLineRemap1.UseVisualStyleBackColor = true;
            // 
            // radioButton_OffLineRemap0
            // 
            resources.ApplyResources(this.radioButton_OffLineRemap0, "radioButton_OffLineRemap0");
            this.radioButton_OffLineRemap0.Checked = true;
            this.radioButton_OffLineRemap0.Name = "radioButton_OffLineRemap0";
            this.radioButton_OffLineRemap0.TabStop = true;
            this.radioButton_OffLineRemap0.UseVisualStyleBackColor = true;
            // 
            // label_SPIMType
            // 
            resources.ApplyResources(this.label_SPIMType, "label_SPIMType");
            this.label_SPIMType.Name = "label_SPIMType";
            // 
            // label_SPIMSize
            // 
            resources.ApplyResources(this.label_SPIMSize, "label_SPIMSize");
            this.label_SPIMSize.Name = "label_SPIMSize";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // comboBox_SPIMSize
            // 
            this.comboBox_SPIMSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_SPIMSize, "comboBox_SPIMSize");
            this.comboBox_SPIMSize.FormattingEnabled = true;
            this.comboBox_SPIMSize.Items.AddRange(new object[] {
            resources.GetString("comboBox_SPIMSize.Items"),
            resources.GetString("comboBox_SPIMSize.Items1"),
            resources.GetString("comboBox_SPIMSize.Items2"),
            resources.GetString("comboBox_SPIMSize.Items3"),
            resources.GetString("comboBox_SPIMSize.Items4")});
            this.comboBox_SPIMSize.Name = "comboBox_SPIMSize";
            // 
            // textBoxFLASHDA
            // 
            resources.ApplyResources(this.textBoxFLASHDA, "textBoxFLASHDA");
            this.textBoxFLASHDA.Name = "textBoxFLASHDA";
            this.textBoxFLASHDA.ShortcutsEnabled = false;
            // 
            // label_SPIMDA
            // 
            resources.ApplyResources(this.label_SPIMDA, "label_SPIMDA");
            this.label_SPIMDA.Name = "label_SPIMDA";
            // 
            // comboBoxFlashType
            // 
            this.comboBoxFlashType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxFlashType, "comboBoxFlashType");
            this.comboBoxFlashType.FormattingEnabled = true;
            this.comboBoxFlashType.Name = "comboBoxFlashType";
            this.comboBoxFlashType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxFlashType_SelectionChangeCommitted);
            // 
            // tabPage_Slib_Setting
            // 
            this.tabPage_Slib_Setting.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_Slib_Setting.Controls.Add(this.comboBox_SlibPosInMCU);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPosInMCU);
            this.tabPage_Slib_Setting.Controls.Add(this.checkBox_EnableSlib);
            this.tabPage_Slib_Setting.Controls.Add(this.textBox_SlibPassword_Disable);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPassword_Enable1);
            this.tabPage_Slib_Setting.Controls.Add(this.checkBox_DisableSlib);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPassword_Enable2);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPassword_Disable2);
            this.tabPage_Slib_Setting.Controls.Add(this.label_StartSector);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPassword_Disable1);
            this.tabPage_Slib_Setting.Controls.Add(this.comboBox_StartSector);
            this.tabPage_Slib_Setting.Controls.Add(this.comboBox_EndSector);
            this.tabPage_Slib_Setting.Controls.Add(this.label_StartDataSector);
            this.tabPage_Slib_Setting.Controls.Add(this.label_EndSector);
            this.tabPage_Slib_Setting.Controls.Add(this.comboBox_StartDataSector);
            this.tabPage_Slib_Setting.Controls.Add(this.textBox_SlibPassword_Enable);
            resources.ApplyResources(this.tabPage_Slib_Setting, "tabPage_Slib_Setting");
            this.tabPage_Slib_Setting.Name = "tabPage_Slib_Setting";
            // 
            // comboBox_SlibPosInMCU
            // 
            this.comboBox_SlibPosInMCU.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_SlibPosInMCU, "comboBox_SlibPosInMCU");
            this.comboBox_SlibPosInMCU.FormattingEnabled = true;
            this.comboBox_SlibPosInMCU.Items.AddRange(new object[] {
            resources.GetString("comboBox_SlibPosInMCU.Items"),
            resources.GetString("comboBox_SlibPosInMCU.Items1")});
            this.comboBox_SlibPosInMCU.Name = "comboBox_SlibPosInMCU";
            this.comboBox_SlibPosInMCU.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SlibPosInMCU_SelectionChangeCommitted);
            // 
            // label_SlibPosInMCU
            // 
            resources.ApplyResources(this.label_SlibPosInMCU, "label_SlibPosInMCU");
            this.label_SlibPosInMCU.Name = "label_SlibPosInMCU";
            // 
            // checkBox_EnableSlib
            // 
            resources.ApplyResources(this.checkBox_EnableSlib, "checkBox_EnableSlib");
            this.checkBox_EnableSlib.Name = "checkBox_EnableSlib";
            this.checkBox_EnableSlib.UseVisualStyleBackColor = true;
            this.checkBox_EnableSlib.CheckedChanged += new System.EventHandler(this.checkBox_EnableSlib_CheckedChanged);
            // 
            // textBox_SlibPassword_Disable
            // 
            resources.ApplyResources(this.textBox_SlibPassword_Disable, "textBox_SlibPassword_Disable");
            this.textBox_SlibPassword_Disable.Name = "textBox_SlibPassword_Disable";
            // 
            // label_SlibPassword_Enable1
            // 
            resources.ApplyResources(this.label_SlibPassword_Enable1, "label_SlibPassword_Enable1");
            this.label_SlibPassword_Enable1.Name = "label_SlibPassword_Enable1";
            // 
            // checkBox_DisableSlib
            // 
            resources.ApplyResources(this.checkBox_DisableSlib, "checkBox_DisableSlib");
            this.checkBox_DisableSlib.Name = "checkBox_DisableSlib";
            this.checkBox_DisableSlib.UseVisualStyleBackColor = true;
            this.checkBox_DisableSlib.CheckedChanged += new System.EventHandler(this.checkBox_DisableSlib_CheckedChanged);
            // 
            // label_SlibPassword_Enable2
            // 
            resources.ApplyResources(this.label_SlibPassword_Enable2, "label_SlibPassword_Enable2");
            this.label_SlibPassword_Enable2.Name = "label_SlibPassword_Enable2";
            // 
            // label_SlibPassword_Disable2
            // 
            resources.ApplyResources(this.label_SlibPassword_Disable2, "label_SlibPassword_Disable2");
            this.label_SlibPassword_Disable2.Name = "label_SlibPassword_Disable2";
            // 
            // label_StartSector
            // 
            resources.ApplyResources(this.label_StartSector, "label_StartSector");
            this.label_StartSector.Name = "label_StartSector";
            // 
            // label_SlibPassword_Disable1
            // 
            resources.ApplyResources(this.label_SlibPassword_Disable1, "label_SlibPassword_Disable1");
            this.label_SlibPassword_Disable1.Name = "label_SlibPassword_Disable1";
            // 
            // comboBox_StartSector
            // 
            this.comboBox_StartSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_StartSector, "comboBox_StartSector");
            this.comboBox_StartSector.FormattingEnabled = true;
            this.comboBox_StartSector.Name = "comboBox_StartSector";
            // 
            // comboBox_EndSector
            // 
            this.comboBox_EndSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_EndSector, "comboBox_EndSector");
            this.comboBox_EndSector.FormattingEnabled = true;
            this.comboBox_EndSector.Name = "comboBox_EndSector";
            // 
            // label_StartDataSector
            // 
            resources.ApplyResources(this.label_StartDataSector, "label_StartDataSector");
            this.label_StartDataSector.Name = "label_StartDataSector";
            // 
            // label_EndSector
            // 
            resources.ApplyResources(this.label_EndSector, "label_EndSector");
            this.label_EndSector.Name = "label_EndSector";
            // 
            // comboBox_StartDataSector
            // 
            this.comboBox_StartDataSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_StartDataSector, "comboBox_StartDataSector");
            this.comboBox_StartDataSector.FormattingEnabled = true;
            this.comboBox_StartDataSector.Name = "comboBox_StartDataSector";
            // 
            // textBox_SlibPassword_Enable
            // 
            resources.ApplyResources(this.textBox_SlibPassword_Enable, "textBox_SlibPassword_Enable");
            this.textBox_SlibPassword_Enable.Name = "textBox_SlibPassword_Enable";
            // 
            // tabPage_Mac_Setting
            // 
            this.tabPage_Mac_Setting.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_Mac_Setting.Controls.Add(this.cbox_AutoIncrease);
            this.tabPage_Mac_Setting.Controls.Add(this.cbox_writeMac);
            this.tabPage_Mac_Setting.Controls.Add(this.labelWriteAddr);
            this.tabPage_Mac_Setting.Controls.Add(this.textBox_Mac1);
            this.tabPage_Mac_Setting.Controls.Add(this.label5);
            this.tabPage_Mac_Setting.Controls.Add(this.textBox_Mac3);
            this.tabPage_Mac_Setting.Controls.Add(this.textBox_Mac6);
            this.tabPage_Mac_Setting.Controls.Add(this.textBox_Mac5);
            this.tabPage_Mac_Setting.Controls.Add(this.label2);
            this.tabPage_Mac_Setting.Controls.Add(this.labelHex);
            this.tabPage_Mac_Setting.Controls.Add(this.labelDeviceAddr);
            this.tabPage_Mac_Setting.Controls.Add(this.label3);
            this.tabPage_Mac_Setting.Controls.Add(this.label4);
            this.tabPage_Mac_Setting.Controls.Add(this.textBox_MacAddr);
            this.tabPage_Mac_Setting.Controls.Add(this.textBox_Mac2);
            this.tabPage_Mac_Setting.Controls.Add(this.label1);
            this.tabPage_Mac_Setting.Controls.Add(this.textBox_Mac4);
            resources.ApplyResources(this.tabPage_Mac_Setting, "tabPage_Mac_Setting");
            this.tabPage_Mac_Setting.Name = "tabPage_Mac_Setting";
            // 
            // cbox_AutoIncrease
            // 
            resources.ApplyResources(this.cbox_AutoIncrease, "cbox_AutoIncrease");
            this.cbox_AutoIncrease.Name = "cbox_AutoIncrease";
            this.cbox_AutoIncrease.UseVisualStyleBackColor = true;
            // 
            // cbox_writeMac
            // 
            resources.ApplyResources(this.cbox_writeMac, "cbox_writeMac");
            this.cbox_writeMac.Name = "cbox_writeMac";
            this.cbox_writeMac.UseVisualStyleBackColor = true;
            this.cbox_writeMac.Click += new System.EventHandler(this.cbox_writeMac_Click);
            // 
            // labelWriteAddr
            // 
            resources.ApplyResources(this.labelWriteAddr, "labelWriteAddr");
            this.labelWriteAddr.Name = "labelWriteAddr";
            // 
            // textBox_Mac1
            // 
            resources.ApplyResources(this.textBox_Mac1, "textBox_Mac1");
            this.textBox_Mac1.Name = "textBox_Mac1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBox_Mac3
            // 
            resources.ApplyResources(this.textBox_Mac3, "textBox_Mac3");
            this.textBox_Mac3.Name = "textBox_Mac3";
            // 
            // textBox_Mac6
            // 
            resources.ApplyResources(this.textBox_Mac6, "textBox_Mac6");
            this.textBox_Mac6.Name = "textBox_Mac6";
            // 
            // textBox_Mac5
            // 
            resources.ApplyResources(this.textBox_Mac5, "textBox_Mac5");
            this.textBox_Mac5.Name = "textBox_Mac5";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelHex
            // 
            resources.ApplyResources(this.labelHex, "labelHex");
            this.labelHex.Name = "labelHex";
            // 
            // labelDeviceAddr
            // 
            resources.ApplyResources(this.labelDeviceAddr, "labelDeviceAddr");
            this.labelDeviceAddr.Name = "labelDeviceAddr";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBox_MacAddr
            // 
            resources.ApplyResources(this.textBox_MacAddr, "textBox_MacAddr");
            this.textBox_MacAddr.Name = "textBox_MacAddr";
            // 
            // textBox_Mac2
            // 
            resources.ApplyResources(this.textBox_Mac2, "textBox_Mac2");
            this.textBox_Mac2.Name = "textBox_Mac2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBox_Mac4
            // 
            resources.ApplyResources(this.textBox_Mac4, "textBox_Mac4");
            this.textBox_Mac4.Name = "textBox_Mac4";
            // 
            // tabPage_OTP_Setting
            // 
            this.tabPage_OTP_Setting.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_OTP_Setting.Controls.Add(this.button_OpenOTPDataFile);
            this.tabPage_OTP_Setting.Controls.Add(this.textBox_OTPDataFile);
            this.tabPage_OTP_Setting.Controls.Add(this.checkBox_WriteOTPData);
            resources.ApplyResources(this.tabPage_OTP_Setting, "tabPage_OTP_Setting");
            this.tabPage_OTP_Setting.Name = "tabPage_OTP_Setting";
            // 
            // button_OpenOTPDataFile
            // 
            resources.ApplyResources(this.button_OpenOTPDataFile, "button_OpenOTPDataFile");
            this.button_OpenOTPDataFile.Name = "button_OpenOTPDataFile";
            this.button_OpenOTPDataFile.UseVisualStyleBackColor = true;
            this.button_OpenOTPDataFile.Click += new System.EventHandler(this.button_OpenOTPDataFile_Click);
            // 
            // textBox_OTPDataFile
            // 
            resources.ApplyResources(this.textBox_OTPDataFile, "textBox_OTPDataFile");
            this.textBox_OTPDataFile.Name = "textBox_OTPDataFile";
            this.textBox_OTPDataFile.ReadOnly = true;
            // 
            // checkBox_WriteOTPData
            // 
            resources.ApplyResources(this.checkBox_WriteOTPData, "checkBox_WriteOTPData");
            this.checkBox_WriteOTPData.Name = "checkBox_WriteOTPData";
            this.checkBox_WriteOTPData.UseVisualStyleBackColor = true;
            this.checkBox_WriteOTPData.CheckedChanged += new System.EventHandler(this.checkBoxWriteOTPData_CheckedChanged);
            // 
            // button_SavePara
            // 
            resources.ApplyResources(this.button_SavePara, "button_SavePara");
            this.button_SavePara.Name = "button_SavePara";
            this.button_SavePara.UseVisualStyleBackColor = true;
            this.button_SavePara.Click += new System.EventHandler(this.button_SavePara_Click);
            // 
            // label_APModeKey
            // 
            resources.ApplyResources(this.label_APModeKey, "label_APModeKey");
            this.label_APModeKey.Name = "label_APModeKey";
            // 
            // textBox_APModeKey
            // 
            resources.ApplyResources(this.textBox_APModeKey, "textBox_APModeKey");
            this.textBox_APModeKey.Name = "textBox_APModeKey";
            // 
            // label_FAPEnable
            // 
            resources.ApplyResources(this.label_FAPEnable, "label_FAPEnable");
            this.label_FAPEnable.Name = "label_FAPEnable";
            this.label_FAPEnable.Click += new System.EventHandler(this.label_FAPEnable_Click);
            // 
            // checkBox_APMode
            // 
            resources.ApplyResources(this.checkBox_APMode, "checkBox_APMode");
            this.checkBox_APMode.Name = "checkBox_APMode";
            this.checkBox_APMode.UseVisualStyleBackColor = true;
            this.checkBox_APMode.Click += new System.EventHandler(this.checkBox_APMode_Click);
            // 
            // comboBox_DownloadInterface_config
            // 
            this.comboBox_DownloadInterface_config.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_DownloadInterface_config, "comboBox_DownloadInterface_config");
            this.comboBox_DownloadInterface_config.FormattingEnabled = true;
            this.comboBox_DownloadInterface_config.Items.AddRange(new object[] {
            resources.GetString("comboBox_DownloadInterface_config.Items"),
            resources.GetString("comboBox_DownloadInterface_config.Items1")});
            this.comboBox_DownloadInterface_config.Name = "comboBox_DownloadInterface_config";
            this.comboBox_DownloadInterface_config.SelectionChangeCommitted += new System.EventHandler(this.comboBox_DownloadInterface_config_SelectionChangeCommitted);
            // 
            // label1label_DownloadInterface_config
            // 
            resources.ApplyResources(this.label1label_DownloadInterface_config, "label1label_DownloadInterface_config");
            this.label1label_DownloadInterface_config.Name = "label1label_DownloadInterface_config";
            // 
            // comboBox_ResetOption
            // 
            this.comboBox_ResetOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_ResetOption, "comboBox_ResetOption");
            this.comboBox_ResetOption.FormattingEnabled = true;
            this.comboBox_ResetOption.Items.AddRange(new object[] {
            resources.GetString("comboBox_ResetOption.Items"),
            resources.GetString("comboBox_ResetOption.Items1")});
            this.comboBox_ResetOption.Name = "comboBox_ResetOption";
            // 
            // checkBox_ResetRun
            // 
            resources.ApplyResources(this.checkBox_ResetRun, "checkBox_ResetRun");
            this.checkBox_ResetRun.Name = "checkBox_ResetRun";
            this.checkBox_ResetRun.UseVisualStyleBackColor = true;
            // 
            // comboBox_FAPLevel
            // 
            this.comboBox_FAPLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_FAPLevel, "comboBox_FAPLevel");
            this.comboBox_FAPLevel.FormattingEnabled = true;
            this.comboBox_FAPLevel.Items.AddRange(new object[] {
            resources.GetString("comboBox_FAPLevel.Items"),
            resources.GetString("comboBox_FAPLevel.Items1")});
            this.comboBox_FAPLevel.Name = "comboBox_FAPLevel";
            this.comboBox_FAPLevel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.comboBox_FAPLevel_MouseClick);
            this.comboBox_FAPLevel.MouseLeave += new System.EventHandler(this.comboBox_FAPLevel_MouseLeave);
            this.comboBox_FAPLevel.MouseHover += new System.EventHandler(this.comboBox_FAPLevel_MouseHover);
            // 
            // cbox_EnableFAP
            // 
            resources.ApplyResources(this.cbox_EnableFAP, "cbox_EnableFAP");
            this.cbox_EnableFAP.Name = "cbox_EnableFAP";
            this.cbox_EnableFAP.UseVisualStyleBackColor = true;
            this.cbox_EnableFAP.CheckedChanged += new System.EventHandler(this.cbox_EnableFAP_CheckedChanged);
            // 
            // cbox_writeUserSystemData
            // 
            resources.ApplyResources(this.cbox_writeUserSystemData, "cbox_writeUserSystemData");
            this.cbox_writeUserSystemData.Name = "cbox_writeUserSystemData";
            this.cbox_writeUserSystemData.UseVisualStyleBackColor = true;
            this.cbox_writeUserSystemData.CheckedChanged += new System.EventHandler(this.cbox_writeUserSystemData_CheckedChanged);
            // 
            // comboBox_MCUType
            // 
            this.comboBox_MCUType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_MCUType, "comboBox_MCUType");
            this.comboBox_MCUType.FormattingEnabled = true;
            this.comboBox_MCUType.Name = "comboBox_MCUType";
            this.comboBox_MCUType.SelectionChangeCommitted += new System.EventHandler(this.comboBox_MCUType_SelectionChangeCommitted);
            // 
            // comboBox_EraseOption
            // 
            this.comboBox_EraseOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_EraseOption, "comboBox_EraseOption");
            this.comboBox_EraseOption.FormattingEnabled = true;
            this.comboBox_EraseOption.Name = "comboBox_EraseOption";
            // 
            // label_EraseOption
            // 
            resources.ApplyResources(this.label_EraseOption, "label_EraseOption");
            this.label_EraseOption.Name = "label_EraseOption";
            // 
            // checkBox_DownloadTimes
            // 
            resources.ApplyResources(this.checkBox_DownloadTimes, "checkBox_DownloadTimes");
            this.checkBox_DownloadTimes.Name = "checkBox_DownloadTimes";
            this.checkBox_DownloadTimes.UseVisualStyleBackColor = true;
            // 
            // textBox_DownloadTimes
            // 
            resources.ApplyResources(this.textBox_DownloadTimes, "textBox_DownloadTimes");
            this.textBox_DownloadTimes.Name = "textBox_DownloadTimes";
            // 
            // checkBox_EncryptionTransmit
            // 
            resources.ApplyResources(this.checkBox_EncryptionTransmit, "checkBox_EncryptionTransmit");
            this.checkBox_EncryptionTransmit.Name = "checkBox_EncryptionTransmit";
            this.checkBox_EncryptionTransmit.UseVisualStyleBackColor = true;
            this.checkBox_EncryptionTransmit.Click += new System.EventHandler(this.checkBox_EncryptionTransmit_Click);
            // 
            // checkBoxVerify
            // 
            resources.ApplyResources(this.checkBoxVerify, "checkBoxVerify");
            this.checkBoxVerify.Name = "checkBoxVerify";
            this.checkBoxVerify.UseVisualStyleBackColor = true;
            // 
            // comboBox_MCUDeviceType
            // 
            this.comboBox_MCUDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_MCUDeviceType, "comboBox_MCUDeviceType");
            this.comboBox_MCUDeviceType.FormattingEnabled = true;
            this.comboBox_MCUDeviceType.Name = "comboBox_MCUDeviceType";
            this.comboBox_MCUDeviceType.SelectionChangeCommitted += new System.EventHandler(this.comboBox_MCUDeviceType_SelectionChangeCommitted);
            // 
            // label_Device
            // 
            resources.ApplyResources(this.label_Device, "label_Device");
            this.label_Device.Name = "label_Device";
            // 
            // label_ProjectDescriptor
            // 
            resources.ApplyResources(this.label_ProjectDescriptor, "label_ProjectDescriptor");
            this.label_ProjectDescriptor.Name = "label_ProjectDescriptor";
            // 
            // textBox_Descriptor
            // 
            resources.ApplyResources(this.textBox_Descriptor, "textBox_Descriptor");
            this.textBox_Descriptor.Name = "textBox_Descriptor";
            // 
            // label_ProjectStatus2
            // 
            resources.ApplyResources(this.label_ProjectStatus2, "label_ProjectStatus2");
            this.label_ProjectStatus2.ForeColor = System.Drawing.Color.Green;
            this.label_ProjectStatus2.Name = "label_ProjectStatus2";
            // 
            // label_ProjectStatus1
            // 
            resources.ApplyResources(this.label_ProjectStatus1, "label_ProjectStatus1");
            this.label_ProjectStatus1.ForeColor = System.Drawing.Color.Green;
            this.label_ProjectStatus1.Name = "label_ProjectStatus1";
            // 
            // button_OpenOffProjectFile
            // 
            resources.ApplyResources(this.button_OpenOffProjectFile, "button_OpenOffProjectFile");
            this.button_OpenOffProjectFile.Name = "button_OpenOffProjectFile";
            this.button_OpenOffProjectFile.UseVisualStyleBackColor = true;
            this.button_OpenOffProjectFile.Click += new System.EventHandler(this.button_OpenOffProjectFile_Click);
            // 
            // button_SaveOffProjectFile
            // 
            resources.ApplyResources(this.button_SaveOffProjectFile, "button_SaveOffProjectFile");
            this.button_SaveOffProjectFile.Name = "button_SaveOffProjectFile";
            this.button_SaveOffProjectFile.UseVisualStyleBackColor = true;
            this.button_SaveOffProjectFile.Click += new System.EventHandler(this.button_SaveOffProjectFile_Click);
            // 
            // label_OperationInfo
            // 
            resources.ApplyResources(this.label_OperationInfo, "label_OperationInfo");
            this.label_OperationInfo.Name = "label_OperationInfo";
            // 
            // label_persent
            // 
            resources.ApplyResources(this.label_persent, "label_persent");
            this.label_persent.Name = "label_persent";
            // 
            // progressBar_Opration
            // 
            resources.ApplyResources(this.progressBar_Opration, "progressBar_Opration");
            this.progressBar_Opration.Name = "progressBar_Opration";
            // 
            // comboBox_ProjectName
            // 
            this.comboBox_ProjectName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_ProjectName, "comboBox_ProjectName");
            this.comboBox_ProjectName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboBox_ProjectName.FormattingEnabled = true;
            this.comboBox_ProjectName.Name = "comboBox_ProjectName";
            this.comboBox_ProjectName.SelectionChangeCommitted += new System.EventHandler(this.comboBox_ProjectName_SelectionChangeCommitted);
            // 
            // label_Project
            // 
            resources.ApplyResources(this.label_Project, "label_Project");
            this.label_Project.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label_Project.Name = "label_Project";
            // 
            // button_AddProject
            // 
            resources.ApplyResources(this.button_AddProject, "button_AddProject");
            this.button_AddProject.ForeColor = System.Drawing.Color.Green;
            this.button_AddProject.Name = "button_AddProject";
            this.button_AddProject.UseVisualStyleBackColor = true;
            this.button_AddProject.Click += new System.EventHandler(this.button_AddProject_Click);
            // 
            // button_DeleteProject
            // 
            resources.ApplyResources(this.button_DeleteProject, "button_DeleteProject");
            this.button_DeleteProject.ForeColor = System.Drawing.Color.Red;
            this.button_DeleteProject.Name = "button_DeleteProject";
            this.button_DeleteProject.UseVisualStyleBackColor = true;
            this.button_DeleteProject.Click += new System.EventHandler(this.button_DeleteProject_Click);
            // 
            // tabControl_ATLink
            // 
            this.tabControl_ATLink.Controls.Add(this.tabPage_ATLinkSetting);
            this.tabControl_ATLink.Controls.Add(this.tabPage_OfflineConfig);
            this.tabControl_ATLink.Controls.Add(this.tabPage_OfflineDownload);
            resources.ApplyResources(this.tabControl_ATLink, "tabControl_ATLink");
            this.tabControl_ATLink.Name = "tabControl_ATLink";
            this.tabControl_ATLink.SelectedIndex = 0;
            this.tabControl_ATLink.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_ATLink_Selected);
            // 
            // tabPage_ATLinkSetting
            // 
            this.tabPage_ATLinkSetting.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_ATLinkSetting.Controls.Add(this.comboBox_UartAutoBoot);
            this.tabPage_ATLinkSetting.Controls.Add(this.label_UartAutoBoot);
            this.tabPage_ATLinkSetting.Controls.Add(this.comboBox_BLE_SPI_Rate);
            this.tabPage_ATLinkSetting.Controls.Add(this.label_BLE_SPI_Rate);
            this.tabPage_ATLinkSetting.Controls.Add(this.button_SWDAuto);
            this.tabPage_ATLinkSetting.Controls.Add(this.comboBox_USBToUsart);
            this.tabPage_ATLinkSetting.Controls.Add(this.label_USBToUsart);
            this.tabPage_ATLinkSetting.Controls.Add(this.groupBox_Machineburning);
            this.tabPage_ATLinkSetting.Controls.Add(this.comboBox_Buzzer);
            this.tabPage_ATLinkSetting.Controls.Add(this.label_Buzzer);
            this.tabPage_ATLinkSetting.Controls.Add(this.groupBox_OutputVoltage);
            this.tabPage_ATLinkSetting.Controls.Add(this.comboBox_ButtomFreeWaitTime);
            this.tabPage_ATLinkSetting.Controls.Add(this.label1_ButtoFfreeWaitTime);
            this.tabPage_ATLinkSetting.Controls.Add(this.button_FactoryParam);
            this.tabPage_ATLinkSetting.Controls.Add(this.button_Cancel1);
            this.tabPage_ATLinkSetting.Controls.Add(this.comboBox_ResetMode);
            this.tabPage_ATLinkSetting.Controls.Add(this.label_ResetMode);
            this.tabPage_ATLinkSetting.Controls.Add(this.button_SaveEncKey);
            this.tabPage_ATLinkSetting.Controls.Add(this.textBox_key);
            this.tabPage_ATLinkSetting.Controls.Add(this.label_EncryptionKey);
            this.tabPage_ATLinkSetting.Controls.Add(this.comboBox_SWSpeed);
            this.tabPage_ATLinkSetting.Controls.Add(this.label_SWSpeed);
            this.tabPage_ATLinkSetting.Controls.Add(this.groupBox_DataStorageArea);
            resources.ApplyResources(this.tabPage_ATLinkSetting, "tabPage_ATLinkSetting");
            this.tabPage_ATLinkSetting.Name = "tabPage_ATLinkSetting";
            // 
            // comboBox_UartAutoBoot
            // 
            this.comboBox_UartAutoBoot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_UartAutoBoot, "comboBox_UartAutoBoot");
            this.comboBox_UartAutoBoot.FormattingEnabled = true;
            this.comboBox_UartAutoBoot.Items.AddRange(new object[] {
            resources.GetString("comboBox_UartAutoBoot.Items"),
            resources.GetString("comboBox_UartAutoBoot.Items1")});
            this.comboBox_UartAutoBoot.Name = "comboBox_UartAutoBoot";
            this.comboBox_UartAutoBoot.SelectionChangeCommitted += new System.EventHandler(this.comboBox_UartAutoBoot_SelectionChangeCommitted);
            // 
            // label_UartAutoBoot
            // 
            resources.ApplyResources(this.label_UartAutoBoot, "label_UartAutoBoot");
            this.label_UartAutoBoot.Name = "label_UartAutoBoot";
            // 
            // comboBox_BLE_SPI_Rate
            // 
            this.comboBox_BLE_SPI_Rate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_BLE_SPI_Rate, "comboBox_BLE_SPI_Rate");
            this.comboBox_BLE_SPI_Rate.FormattingEnabled = true;
            this.comboBox_BLE_SPI_Rate.Items.AddRange(new object[] {
            resources.GetString("comboBox_BLE_SPI_Rate.Items"),
            resources.GetString("comboBox_BLE_SPI_Rate.Items1"),
            resources.GetString("comboBox_BLE_SPI_Rate.Items2")});
            this.comboBox_BLE_SPI_Rate.Name = "comboBox_BLE_SPI_Rate";
            this.comboBox_BLE_SPI_Rate.SelectionChangeCommitted += new System.EventHandler(this.comboBox_BLE_SPI_Rate_SelectionChangeCommitted);
            // 
            // label_BLE_SPI_Rate
            // 
            resources.ApplyResources(this.label_BLE_SPI_Rate, "label_BLE_SPI_Rate");
            this.label_BLE_SPI_Rate.Name = "label_BLE_SPI_Rate";
            // 
            // button_SWDAuto
            // 
            resources.ApplyResources(this.button_SWDAuto, "button_SWDAuto");
            this.button_SWDAuto.ForeColor = System.Drawing.Color.Black;
            this.button_SWDAuto.Name = "button_SWDAuto";
            this.button_SWDAuto.UseVisualStyleBackColor = true;
            this.button_SWDAuto.Click += new System.EventHandler(this.button_SWDAuto_Click);
            // 
            // comboBox_USBToUsart
            // 
            this.comboBox_USBToUsart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_USBToUsart, "comboBox_USBToUsart");
            this.comboBox_USBToUsart.FormattingEnabled = true;
            this.comboBox_USBToUsart.Items.AddRange(new object[] {
            resources.GetString("comboBox_USBToUsart.Items"),
            resources.GetString("comboBox_USBToUsart.Items1")});
            this.comboBox_USBToUsart.Name = "comboBox_USBToUsart";
            this.comboBox_USBToUsart.SelectionChangeCommitted += new System.EventHandler(this.comboBox_USBToUsart_SelectionChangeCommitted);
            // 
            // label_USBToUsart
            // 
            resources.ApplyResources(this.label_USBToUsart, "label_USBToUsart");
            this.label_USBToUsart.Name = "label_USBToUsart";
            // 
            // groupBox_Machineburning
            // 
            this.groupBox_Machineburning.Controls.Add(this.button_SaveMachineBurnning);
            this.groupBox_Machineburning.Controls.Add(this.label_BusyPinValue);
            this.groupBox_Machineburning.Controls.Add(this.label_BusyPin);
            this.groupBox_Machineburning.Controls.Add(this.trackBar_BusyPin);
            this.groupBox_Machineburning.Controls.Add(this.label_StartPinValue);
            this.groupBox_Machineburning.Controls.Add(this.label_StartPin);
            this.groupBox_Machineburning.Controls.Add(this.trackBar_StartPin);
            this.groupBox_Machineburning.Controls.Add(this.radioButton_HighLevel);
            this.groupBox_Machineburning.Controls.Add(this.radioButton_LowLevel);
            this.groupBox_Machineburning.Controls.Add(this.label_Polarity);
            this.groupBox_Machineburning.Controls.Add(this.checkBox_MachineburningEnable);
            resources.ApplyResources(this.groupBox_Machineburning, "groupBox_Machineburning");
            this.groupBox_Machineburning.Name = "groupBox_Machineburning";
            this.groupBox_Machineburning.TabStop = false;
            // 
            // button_SaveMachineBurnning
            // 
            resources.ApplyResources(this.button_SaveMachineBurnning, "button_SaveMachineBurnning");
            this.button_SaveMachineBurnning.ForeColor = System.Drawing.Color.Red;
            this.button_SaveMachineBurnning.Name = "button_SaveMachineBurnning";
            this.button_SaveMachineBurnning.UseVisualStyleBackColor = true;
            this.button_SaveMachineBurnning.Click += new System.EventHandler(this.button_SaveMachineBurnning_Click);
            // 
            // label_BusyPinValue
            // 
            resources.ApplyResources(this.label_BusyPinValue, "label_BusyPinValue");
            this.label_BusyPinValue.Name = "label_BusyPinValue";
            // 
            // label_BusyPin
            // 
            resources.ApplyResources(this.label_BusyPin, "label_BusyPin");
            this.label_BusyPin.Name = "label_BusyPin";
            // 
            // trackBar_BusyPin
            // 
            this.trackBar_BusyPin.LargeChange = AT32WB415_OFFLINE_INDEX;
            resources.ApplyResources(this.trackBar_BusyPin, "trackBar_BusyPin");
            this.trackBar_BusyPin.Maximum = 1000;
            this.trackBar_BusyPin.Minimum = 20;
            this.trackBar_BusyPin.Name = "trackBar_BusyPin";
            this.trackBar_BusyPin.SmallChange = AT32WB415_OFFLINE_INDEX;
            this.trackBar_BusyPin.TickFrequency = AT32WB415_OFFLINE_INDEX;
            this.trackBar_BusyPin.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_BusyPin.Value = 20;
            this.trackBar_BusyPin.ValueChanged += new System.EventHandler(this.trackBar_BusyPin_ValueChanged);
            // 
            // label_StartPinValue
            // 
            resources.ApplyResources(this.label_StartPinValue, "label_StartPinValue");
            this.label_StartPinValue.Name = "label_StartPinValue";
            // 
            // label_StartPin
            // 
            resources.ApplyResources(this.label_StartPin, "label_StartPin");
            this.label_StartPin.Name = "label_StartPin";
            // 
            // trackBar_StartPin
            // 
            this.trackBar_StartPin.LargeChange = AT32WB415_OFFLINE_INDEX;
            resources.ApplyResources(this.trackBar_StartPin, "trackBar_StartPin");
            this.trackBar_StartPin.Maximum = 1000;
            this.trackBar_StartPin.Minimum = 20;
            this.trackBar_StartPin.Name = "trackBar_StartPin";
            this.trackBar_StartPin.SmallChange = AT32WB415_OFFLINE_INDEX;
            this.trackBar_StartPin.TickFrequency = AT32WB415_OFFLINE_INDEX;
            this.trackBar_StartPin.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_StartPin.Value = 20;
            this.trackBar_StartPin.ValueChanged += new System.EventHandler(this.trackBar_StartPin_ValueChanged);
            // 
            // radioButton_HighLevel
            // 
            resources.ApplyResources(this.radioButton_HighLevel, "radioButton_HighLevel");
            this.radioButton_HighLevel.Name = "radioButton_HighLevel";
            this.radioButton_HighLevel.TabStop = true;
            this.radioButton_HighLevel.UseVisualStyleBackColor = true;
            // 
            // radioButton_LowLevel
            // 
            resources.ApplyResources(this.radioButton_LowLevel, "radioButton_LowLevel");
            this.radioButton_LowLevel.Name = "radioButton_LowLevel";
            this.radioButton_LowLevel.TabStop = true;
            this.radioButton_LowLevel.UseVisualStyleBackColor = true;
            // 
            // label_Polarity
            // 
            resources.ApplyResources(this.label_Polarity, "label_Polarity");
            this.label_Polarity.Name = "label_Polarity";
            // 
            // checkBox_MachineburningEnable
            // 
            resources.ApplyResources(this.checkBox_MachineburningEnable, "checkBox_MachineburningEnable");
            this.checkBox_MachineburningEnable.Name = "checkBox_MachineburningEnable";
            this.checkBox_MachineburningEnable.UseVisualStyleBackColor = true;
            this.checkBox_MachineburningEnable.CheckedChanged += new System.EventHandler(this.checkBox_MachineburningEnable_CheckedChanged);
            // 
            // comboBox_Buzzer
            // 
            this.comboBox_Buzzer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_Buzzer, "comboBox_Buzzer");
            this.comboBox_Buzzer.FormattingEnabled = true;
            this.comboBox_Buzzer.Items.AddRange(new object[] {
            resources.GetString("comboBox_Buzzer.Items"),
            resources.GetString("comboBox_Buzzer.Items1")});
            this.comboBox_Buzzer.Name = "comboBox_Buzzer";
            this.comboBox_Buzzer.SelectionChangeCommitted += new System.EventHandler(this.comboBox_Buzzer_SelectionChangeCommitted);
            // 
            // label_Buzzer
            // 
            resources.ApplyResources(this.label_Buzzer, "label_Buzzer");
            this.label_Buzzer.Name = "label_Buzzer";
            // 
            // groupBox_OutputVoltage
            // 
            this.groupBox_OutputVoltage.Controls.Add(this.label_TVCCValue);
            this.groupBox_OutputVoltage.Controls.Add(this.label_TVCCText);
            this.groupBox_OutputVoltage.Controls.Add(this.button_SaveVoltageLevel);
            this.groupBox_OutputVoltage.Controls.Add(this.label_V);
            this.groupBox_OutputVoltage.Controls.Add(this.textBox_VoltageCustomValue);
            this.groupBox_OutputVoltage.Controls.Add(this.comboBox_VoltageEnable);
            this.groupBox_OutputVoltage.Controls.Add(this.radioButton_VoltageLeve3);
            this.groupBox_OutputVoltage.Controls.Add(this.label_outputEnable);
            this.groupBox_OutputVoltage.Controls.Add(this.radioButton_VoltageLeve2);
            this.groupBox_OutputVoltage.Controls.Add(this.radioButton_VoltageLeve1);
            resources.ApplyResources(this.groupBox_OutputVoltage, "groupBox_OutputVoltage");
            this.groupBox_OutputVoltage.Name = "groupBox_OutputVoltage";
            this.groupBox_OutputVoltage.TabStop = false;
            // 
            // label_TVCCValue
            // 
            resources.ApplyResources(this.label_TVCCValue, "label_TVCCValue");
            this.label_TVCCValue.Name = "label_TVCCValue";
            // 
            // label_TVCCText
            // 
            resources.ApplyResources(this.label_TVCCText, "label_TVCCText");
            this.label_TVCCText.Name = "label_TVCCText";
            // 
            // button_SaveVoltageLevel
            // 
            resources.ApplyResources(this.button_SaveVoltageLevel, "button_SaveVoltageLevel");
            this.button_SaveVoltageLevel.ForeColor = System.Drawing.Color.Red;
            this.button_SaveVoltageLevel.Name = "button_SaveVoltageLevel";
            this.button_SaveVoltageLevel.UseVisualStyleBackColor = true;
            this.button_SaveVoltageLevel.Click += new System.EventHandler(this.button_SaveVoltageLevel_Click);
            // 
            // label_V
            // 
            resources.ApplyResources(this.label_V, "label_V");
            this.label_V.Name = "label_V";
            // 
            // textBox_VoltageCustomValue
            // 
            resources.ApplyResources(this.textBox_VoltageCustomValue, "textBox_VoltageCustomValue");
            this.textBox_VoltageCustomValue.Name = "textBox_VoltageCustomValue";
            // 
            // comboBox_VoltageEnable
            // 
            this.comboBox_VoltageEnable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_VoltageEnable, "comboBox_VoltageEnable");
            this.comboBox_VoltageEnable.FormattingEnabled = true;
            this.comboBox_VoltageEnable.Items.AddRange(new object[] {
            resources.GetString("comboBox_VoltageEnable.Items"),
            resources.GetString("comboBox_VoltageEnable.Items1")});
            this.comboBox_VoltageEnable.Name = "comboBox_VoltageEnable";
            this.comboBox_VoltageEnable.SelectionChangeCommitted += new System.EventHandler(this.comboBox_VoltageEnable_SelectionChangeCommitted);
            // 
            // radioButton_VoltageLeve3
            // 
            resources.ApplyResources(this.radioButton_VoltageLeve3, "radioButton_VoltageLeve3");
            this.radioButton_VoltageLeve3.Name = "radioButton_VoltageLeve3";
            this.radioButton_VoltageLeve3.TabStop = true;
            this.radioButton_VoltageLeve3.UseVisualStyleBackColor = true;
            this.radioButton_VoltageLeve3.CheckedChanged += new System.EventHandler(this.radioButton_VoltageLeve3_CheckedChanged);
            // 
            // label_outputEnable
            // 
            resources.ApplyResources(this.label_outputEnable, "label_outputEnable");
            this.label_outputEnable.Name = "label_outputEnable";
            // 
            // radioButton_VoltageLeve2
            // 
            resources.ApplyResources(this.radioButton_VoltageLeve2, "radioButton_VoltageLeve2");
            this.radioButton_VoltageLeve2.Name = "radioButton_VoltageLeve2";
            this.radioButton_VoltageLeve2.TabStop = true;
            this.radioButton_VoltageLeve2.UseVisualStyleBackColor = true;
            this.radioButton_VoltageLeve2.CheckedChanged += new System.EventHandler(this.radioButton_VoltageLeve2_CheckedChanged);
            // 
            // radioButton_VoltageLeve1
            // 
            resources.ApplyResources(this.radioButton_VoltageLeve1, "radioButton_VoltageLeve1");
            this.radioButton_VoltageLeve1.Name = "radioButton_VoltageLeve1";
            this.radioButton_VoltageLeve1.TabStop = true;
            this.radioButton_VoltageLeve1.UseVisualStyleBackColor = true;
            this.radioButton_VoltageLeve1.CheckedChanged += new System.EventHandler(this.radioButton_VoltageLeve1_CheckedChanged);
            // 
            // comboBox_ButtomFreeWaitTime
            // 
            this.comboBox_ButtomFreeWaitTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_ButtomFreeWaitTime, "comboBox_ButtomFreeWaitTime");
            this.comboBox_ButtomFreeWaitTime.FormattingEnabled = true;
            this.comboBox_ButtomFreeWaitTime.Items.AddRange(new object[] {
            resources.GetString("comboBox_ButtomFreeWaitTime.Items"),
            resources.GetString("comboBox_ButtomFreeWaitTime.Items1"),
            resources.GetString("comboBox_ButtomFreeWaitTime.Items2"),
            resources.GetString("comboBox_ButtomFreeWaitTime.Items3"),
            resources.GetString("comboBox_ButtomFreeWaitTime.Items4")});
            this.comboBox_ButtomFreeWaitTime.Name = "comboBox_ButtomFreeWaitTime";
            this.comboBox_ButtomFreeWaitTime.SelectionChangeCommitted += new System.EventHandler(this.comboBox_ButtomFreeWaitTime_SelectionChangeCommitted);
            // 
            // label1_ButtoFfreeWaitTime
            // 
            resources.ApplyResources(this.label1_ButtoFfreeWaitTime, "label1_ButtoFfreeWaitTime");
            this.label1_ButtoFfreeWaitTime.Name = "label1_ButtoFfreeWaitTime";
            // 
            // button_FactoryParam
            // 
            resources.ApplyResources(this.button_FactoryParam, "button_FactoryParam");
            this.button_FactoryParam.Name = "button_FactoryParam";
            this.button_FactoryParam.UseVisualStyleBackColor = true;
            this.button_FactoryParam.Click += new System.EventHandler(this.button_FactoryParam_Click);
            // 
            // button_Cancel1
            // 
            resources.ApplyResources(this.button_Cancel1, "button_Cancel1");
            this.button_Cancel1.Name = "button_Cancel1";
            this.button_Cancel1.UseVisualStyleBackColor = true;
            this.button_Cancel1.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // comboBox_ResetMode
            // 
            this.comboBox_ResetMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_ResetMode, "comboBox_ResetMode");
            this.comboBox_ResetMode.FormattingEnabled = true;
            this.comboBox_ResetMode.Name = "comboBox_ResetMode";
            this.comboBox_ResetMode.SelectionChangeCommitted += new System.EventHandler(this.comboBox_ResetMode_SelectionChangeCommitted);
            // 
            // label_ResetMode
            // 
            resources.ApplyResources(this.label_ResetMode, "label_ResetMode");
            this.label_ResetMode.Name = "label_ResetMode";
            // 
            // button_SaveEncKey
            // 
            resources.ApplyResources(this.button_SaveEncKey, "button_SaveEncKey");
            this.button_SaveEncKey.Name = "button_SaveEncKey";
            this.button_SaveEncKey.UseVisualStyleBackColor = true;
            this.button_SaveEncKey.Click += new System.EventHandler(this.button_SaveEncKey_Click);
            // 
            // textBox_key
            // 
            resources.ApplyResources(this.textBox_key, "textBox_key");
            this.textBox_key.Name = "textBox_key";
            // 
            // label_EncryptionKey
            // 
            resources.ApplyResources(this.label_EncryptionKey, "label_EncryptionKey");
            this.label_EncryptionKey.Name = "label_EncryptionKey";
            // 
            // comboBox_SWSpeed
            // 
            this.comboBox_SWSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_SWSpeed, "comboBox_SWSpeed");
            this.comboBox_SWSpeed.FormattingEnabled = true;
            this.comboBox_SWSpeed.Items.AddRange(new object[] {
            resources.GetString("comboBox_SWSpeed.Items"),
            resources.GetString("comboBox_SWSpeed.Items1"),
            resources.GetString("comboBox_SWSpeed.Items2"),
            resources.GetString("comboBox_SWSpeed.Items3"),
            resources.GetString("comboBox_SWSpeed.Items4")});
            this.comboBox_SWSpeed.Name = "comboBox_SWSpeed";
            this.comboBox_SWSpeed.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SWSpeed_SelectionChangeCommitted);
            // 
            // label_SWSpeed
            // 
            resources.ApplyResources(this.label_SWSpeed, "label_SWSpeed");
            this.label_SWSpeed.Name = "label_SWSpeed";
            // 
            // tabPage_OfflineConfig
            // 
            this.tabPage_OfflineConfig.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_OfflineConfig.Controls.Add(this.comboBox_ProjectName);
            this.tabPage_OfflineConfig.Controls.Add(this.progressBar_Opration);
            this.tabPage_OfflineConfig.Controls.Add(this.button_SaveProject);
            this.tabPage_OfflineConfig.Controls.Add(this.button_DeleteProject);
            this.tabPage_OfflineConfig.Controls.Add(this.button_Cancel);
            this.tabPage_OfflineConfig.Controls.Add(this.groupBox_ProjectSetting);
            this.tabPage_OfflineConfig.Controls.Add(this.label_ProjectStatus2);
            this.tabPage_OfflineConfig.Controls.Add(this.button_AddProject);
            this.tabPage_OfflineConfig.Controls.Add(this.label_persent);
            this.tabPage_OfflineConfig.Controls.Add(this.label_Project);
            this.tabPage_OfflineConfig.Controls.Add(this.label_OperationInfo);
            this.tabPage_OfflineConfig.Controls.Add(this.button_OpenOffProjectFile);
            this.tabPage_OfflineConfig.Controls.Add(this.label_ProjectStatus1);
            this.tabPage_OfflineConfig.Controls.Add(this.button_SaveOffProjectFile);
            resources.ApplyResources(this.tabPage_OfflineConfig, "tabPage_OfflineConfig");
            this.tabPage_OfflineConfig.Name = "tabPage_OfflineConfig";
            // 
            // tabPage_OfflineDownload
            // 
            this.tabPage_OfflineDownload.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_OfflineDownload.Controls.Add(this.button_SaveActiProject);
            this.tabPage_OfflineDownload.Controls.Add(this.label_activeProject1);
            this.tabPage_OfflineDownload.Controls.Add(this.label_activeProject);
            this.tabPage_OfflineDownload.Controls.Add(this.textBox_DownloadInterface);
            this.tabPage_OfflineDownload.Controls.Add(this.comboBox_BootSwitch);
            this.tabPage_OfflineDownload.Controls.Add(this.comboBox_BaudRate);
            this.tabPage_OfflineDownload.Controls.Add(this.label_BootSwitch);
            this.tabPage_OfflineDownload.Controls.Add(this.label_BaudRate);
            this.tabPage_OfflineDownload.Controls.Add(this.label_DownloadInterface);
            this.tabPage_OfflineDownload.Controls.Add(this.label_DownloadedTimes);
            this.tabPage_OfflineDownload.Controls.Add(this.textBox_DownloadedTimes);
            this.tabPage_OfflineDownload.Controls.Add(this.label_FailedTimes);
            this.tabPage_OfflineDownload.Controls.Add(this.textBox_FailedTimes);
            this.tabPage_OfflineDownload.Controls.Add(this.label_DownLoadAllTimes);
            this.tabPage_OfflineDownload.Controls.Add(this.button_Cancel2);
            this.tabPage_OfflineDownload.Controls.Add(this.button_Stop);
            this.tabPage_OfflineDownload.Controls.Add(this.button_OfflineButtonFree);
            this.tabPage_OfflineDownload.Controls.Add(this.label_OfflineDown);
            this.tabPage_OfflineDownload.Controls.Add(this.progressBar_OfflineDown);
            this.tabPage_OfflineDownload.Controls.Add(this.label_ResidualTims);
            this.tabPage_OfflineDownload.Controls.Add(this.textBox_ResidualTimes);
            this.tabPage_OfflineDownload.Controls.Add(this.label_DownloadSuccessTimes);
            this.tabPage_OfflineDownload.Controls.Add(this.textBox_SuccessTimes);
            this.tabPage_OfflineDownload.Controls.Add(this.label_DownloadAllTimesText);
            this.tabPage_OfflineDownload.Controls.Add(this.button_offlineDownloadBegin);
            this.tabPage_OfflineDownload.Controls.Add(this.comboBox_DownloadProject);
            this.tabPage_OfflineDownload.Controls.Add(this.label_DownloadProject);
            resources.ApplyResources(this.tabPage_OfflineDownload, "tabPage_OfflineDownload");
            this.tabPage_OfflineDownload.Name = "tabPage_OfflineDownload";
            // 
            // button_SaveActiProject
            // 
            resources.ApplyResources(this.button_SaveActiProject, "button_SaveActiProject");
            this.button_SaveActiProject.ForeColor = System.Drawing.Color.Red;
            this.button_SaveActiProject.Name = "button_SaveActiProject";
            this.button_SaveActiProject.UseVisualStyleBackColor = true;
            this.button_SaveActiProject.Click += new System.EventHandler(this.button_SaveActiProject_Click);
            // 
            // label_activeProject1
            // 
            resources.ApplyResources(this.label_activeProject1, "label_activeProject1");
            this.label_activeProject1.Name = "label_activeProject1";
            // 
            // label_activeProject
            // 
            resources.ApplyResources(this.label_activeProject, "label_activeProject");
            this.label_activeProject.Name = "label_activeProject";
            // 
            // textBox_DownloadInterface
            // 
            resources.ApplyResources(this.textBox_DownloadInterface, "textBox_DownloadInterface");
            this.textBox_DownloadInterface.Name = "textBox_DownloadInterface";
            this.textBox_DownloadInterface.ReadOnly = true;
            // 
            // comboBox_BootSwitch
            // 
            this.comboBox_BootSwitch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_BootSwitch, "comboBox_BootSwitch");
            this.comboBox_BootSwitch.FormattingEnabled = true;
            this.comboBox_BootSwitch.Items.AddRange(new object[] {
            resources.GetString("comboBox_BootSwitch.Items"),
            resources.GetString("comboBox_BootSwitch.Items1")});
            this.comboBox_BootSwitch.Name = "comboBox_BootSwitch";
            this.comboBox_BootSwitch.SelectionChangeCommitted += new System.EventHandler(this.comboBox_BootSwitch_SelectionChangeCommitted);
            // 
            // comboBox_BaudRate
            // 
            this.comboBox_BaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_BaudRate, "comboBox_BaudRate");
            this.comboBox_BaudRate.FormattingEnabled = true;
            this.comboBox_BaudRate.Items.AddRange(new object[] {
            resources.GetString("comboBox_BaudRate.Items"),
            resources.GetString("comboBox_BaudRate.Items1"),
            resources.GetString("comboBox_BaudRate.Items2")});
            this.comboBox_BaudRate.Name = "comboBox_BaudRate";
            this.comboBox_BaudRate.SelectionChangeCommitted += new System.EventHandler(this.comboBox_BaudRate_SelectionChangeCommitted);
            // 
            // label_BootSwitch
            // 
            resources.ApplyResources(this.label_BootSwitch, "label_BootSwitch");
            this.label_BootSwitch.Name = "label_BootSwitch";
            // 
            // label_BaudRate
            // 
            resources.ApplyResources(this.label_BaudRate, "label_BaudRate");
            this.label_BaudRate.Name = "label_BaudRate";
            // 
            // label_DownloadInterface
            // 
            resources.ApplyResources(this.label_DownloadInterface, "label_DownloadInterface");
            this.label_DownloadInterface.Name = "label_DownloadInterface";
            // 
            // label_DownloadedTimes
            // 
            resources.ApplyResources(this.label_DownloadedTimes, "label_DownloadedTimes");
            this.label_DownloadedTimes.Name = "label_DownloadedTimes";
            // 
            // textBox_DownloadedTimes
            // 
            resources.ApplyResources(this.textBox_DownloadedTimes, "textBox_DownloadedTimes");
            this.textBox_DownloadedTimes.Name = "textBox_DownloadedTimes";
            this.textBox_DownloadedTimes.ReadOnly = true;
            // 
            // label_FailedTimes
            // 
            resources.ApplyResources(this.label_FailedTimes, "label_FailedTimes");
            this.label_FailedTimes.Name = "label_FailedTimes";
            // 
            // textBox_FailedTimes
            // 
            resources.ApplyResources(this.textBox_FailedTimes, "textBox_FailedTimes");
            this.textBox_FailedTimes.Name = "textBox_FailedTimes";
            this.textBox_FailedTimes.ReadOnly = true;
            // 
            // label_DownLoadAllTimes
            // 
            resources.ApplyResources(this.label_DownLoadAllTimes, "label_DownLoadAllTimes");
            this.label_DownLoadAllTimes.Name = "label_DownLoadAllTimes";
            // 
            // button_Cancel2
            // 
            resources.ApplyResources(this.button_Cancel2, "button_Cancel2");
            this.button_Cancel2.Name = "button_Cancel2";
            this.button_Cancel2.UseVisualStyleBackColor = true;
            this.button_Cancel2.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_Stop
            // 
            resources.ApplyResources(this.button_Stop, "button_Stop");
            this.button_Stop.Name = "button_Stop";
            this.button_Stop.UseVisualStyleBackColor = true;
            this.button_Stop.Click += new System.EventHandler(this.button_Stop_Click);
            // 
            // button_OfflineButtonFree
            // 
            resources.ApplyResources(this.button_OfflineButtonFree, "button_OfflineButtonFree");
            this.button_OfflineButtonFree.Name = "button_OfflineButtonFree";
            this.button_OfflineButtonFree.UseVisualStyleBackColor = true;
            this.button_OfflineButtonFree.Click += new System.EventHandler(this.button_OfflineButtonFree_Click);
            // 
            // label_OfflineDown
            // 
            resources.ApplyResources(this.label_OfflineDown, "label_OfflineDown");
            this.label_OfflineDown.Name = "label_OfflineDown";
            // 
            // progressBar_OfflineDown
            // 
            resources.ApplyResources(this.progressBar_OfflineDown, "progressBar_OfflineDown");
            this.progressBar_OfflineDown.Name = "progressBar_OfflineDown";
            // 
            // label_ResidualTims
            // 
            resources.ApplyResources(this.label_ResidualTims, "label_ResidualTims");
            this.label_ResidualTims.Name = "label_ResidualTims";
            // 
            // textBox_ResidualTimes
            // 
            resources.ApplyResources(this.textBox_ResidualTimes, "textBox_ResidualTimes");
            this.textBox_ResidualTimes.Name = "textBox_ResidualTimes";
            this.textBox_ResidualTimes.ReadOnly = true;
            // 
            // label_DownloadSuccessTimes
            // 
            resources.ApplyResources(this.label_DownloadSuccessTimes, "label_DownloadSuccessTimes");
            this.label_DownloadSuccessTimes.Name = "label_DownloadSuccessTimes";
            // 
            // textBox_SuccessTimes
            // 
            resources.ApplyResources(this.textBox_SuccessTimes, "textBox_SuccessTimes");
            this.textBox_SuccessTimes.Name = "textBox_SuccessTimes";
            this.textBox_SuccessTimes.ReadOnly = true;
            // 
            // label_DownloadAllTimesText
            // 
            resources.ApplyResources(this.label_DownloadAllTimesText, "label_DownloadAllTimesText");
            this.label_DownloadAllTimesText.Name = "label_DownloadAllTimesText";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ATLinkOfflineSetting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl_ATLink);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "ATLinkOfflineSetting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ATLinkOfflineSetting_FormClosing);
            this.groupBox_DataStorageArea.ResumeLayout(false);
            this.groupBox_DataStorageArea.PerformLayout();
            this.groupBox_ProjectSetting.ResumeLayout(false);
            this.groupBox_ProjectSetting.PerformLayout();
            this.groupBox_BLE.ResumeLayout(false);
            this.groupBox_BLE.PerformLayout();
            this.tabControl_Setting.ResumeLayout(false);
            this.tabPage_SN_Setting.ResumeLayout(false);
            this.tabPage_SN_Setting.PerformLayout();
            this.tabPage_SPIM_Setting.ResumeLayout(false);
            this.tabPage_SPIM_Setting.PerformLayout();
            this.tabPage_Slib_Setting.ResumeLayout(false);
            this.tabPage_Slib_Setting.PerformLayout();
            this.tabPage_Mac_Setting.ResumeLayout(false);
            this.tabPage_Mac_Setting.PerformLayout();
            this.tabPage_OTP_Setting.ResumeLayout(false);
            this.tabPage_OTP_Setting.PerformLayout();
            this.tabControl_ATLink.ResumeLayout(false);
            this.tabPage_ATLinkSetting.ResumeLayout(false);
            this.tabPage_ATLinkSetting.PerformLayout();
            this.groupBox_Machineburning.ResumeLayout(false);
            this.groupBox_Machineburning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_BusyPin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_StartPin)).EndInit();
            this.groupBox_OutputVoltage.ResumeLayout(false);
            this.groupBox_OutputVoltage.PerformLayout();
            this.tabPage_OfflineConfig.ResumeLayout(false);
            this.tabPage_OfflineConfig.PerformLayout();
            this.tabPage_OfflineDownload.ResumeLayout(false);
            this.tabPage_OfflineDownload.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
