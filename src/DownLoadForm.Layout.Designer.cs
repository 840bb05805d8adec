namespace MivoNia
{
    partial class DownLoadForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownLoadForm));
            this.btn_Start = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabControl_Setting = new System.Windows.Forms.TabControl();
            this.tabPage_Slib_Setting = new System.Windows.Forms.TabPage();
            this.comboBox_StartSector = new System.Windows.Forms.ComboBox();
            this.checkBox_EnableSlib = new System.Windows.Forms.CheckBox();
            this.button_DisableSlib = new System.Windows.Forms.Button();
            this.label_SlibPassword_Disable2 = new System.Windows.Forms.Label();
            this.label_SLibStatus = new System.Windows.Forms.Label();
            this.comboBox_StartDataSector = new System.Windows.Forms.ComboBox();
            this.label_SlibStatusInfo = new System.Windows.Forms.Label();
            this.label_SlibPassword_Enable2 = new System.Windows.Forms.Label();
            this.comboBox_SlibPosInMCU = new System.Windows.Forms.ComboBox();
            this.label_StartSector = new System.Windows.Forms.Label();
            this.textBox_SlibPassword_Disable = new System.Windows.Forms.TextBox();
            this.label_EndSector = new System.Windows.Forms.Label();
            this.checkBox_DisableSlib = new System.Windows.Forms.CheckBox();
            this.label_SlibPassword_Disable1 = new System.Windows.Forms.Label();
            this.label_SlibCount2 = new System.Windows.Forms.Label();
            this.textBox_SlibPassword_Enable = new System.Windows.Forms.TextBox();
            this.label_SlibPosInMCU = new System.Windows.Forms.Label();
            this.label_StartDataSector = new System.Windows.Forms.Label();
            this.label_SlibPassword_Enable1 = new System.Windows.Forms.Label();
            this.comboBox_EndSector = new System.Windows.Forms.ComboBox();
            this.label_SlibCount1 = new System.Windows.Forms.Label();
            this.tabPage_SN_Setting = new System.Windows.Forms.TabPage();
            this.textBox_SNStep = new System.Windows.Forms.TextBox();
            this.cbox_writeSN = new System.Windows.Forms.CheckBox();
            this.labelcurrentsn1 = new System.Windows.Forms.Label();
            this.textBox_SNAddr = new System.Windows.Forms.TextBox();
            this.labelstep1 = new System.Windows.Forms.Label();
            this.labeladdr1 = new System.Windows.Forms.Label();
            this.labeladdr2 = new System.Windows.Forms.Label();
            this.textBox_SNNum = new System.Windows.Forms.TextBox();
            this.labelstep2 = new System.Windows.Forms.Label();
            this.labelcurrentsn2 = new System.Windows.Forms.Label();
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
            this.groupBox_BLE = new System.Windows.Forms.GroupBox();
            this.checkBox_BLE_DisableFAP = new System.Windows.Forms.CheckBox();
            this.checkBox_BLE_EnableFAP = new System.Windows.Forms.CheckBox();
            this.label_BLE_EraseOptions = new System.Windows.Forms.Label();
            this.comboBox_BLE_EraseOptions = new System.Windows.Forms.ComboBox();
            this.label_EraseOptions = new System.Windows.Forms.Label();
            this.comboBox_ButtomFreeWaitTime = new System.Windows.Forms.ComboBox();
            this.label1_ButtoFfreeWaitTime = new System.Windows.Forms.Label();
            this.comboBox_FAPLevel = new System.Windows.Forms.ComboBox();
            this.comboBox_EraseOptions = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txt_UserSystemDataFile = new System.Windows.Forms.TextBox();
            this.btn_OpenUserSystemDataFile = new System.Windows.Forms.Button();
            this.textBox_KeyForVerify = new System.Windows.Forms.TextBox();
            this.label_KeyForVerify = new System.Windows.Forms.Label();
            this.checkBox_run = new System.Windows.Forms.CheckBox();
            this.checkBoxDisableFAP = new System.Windows.Forms.CheckBox();
            this.checkBox_BottomFree = new System.Windows.Forms.CheckBox();
            this.cbox_EnableFAP = new System.Windows.Forms.CheckBox();
            this.cbox_writeUserSystemData = new System.Windows.Forms.CheckBox();
            this.cbox_verification = new System.Windows.Forms.CheckBox();
            this.label_persent = new System.Windows.Forms.Label();
            this.progressBar_Opration = new System.Windows.Forms.ProgressBar();
            this.label_OperationInfo = new System.Windows.Forms.Label();
            this.button_close = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.tabControl_Setting.SuspendLayout();
            this.tabPage_Slib_Setting.SuspendLayout();
            this.tabPage_SN_Setting.SuspendLayout();
            this.tabPage_Mac_Setting.SuspendLayout();
            this.groupBox_BLE.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Start
            // 
            resources.ApplyResources(this.btn_Start, "btn_Start");
            this.btn_Start.Name = "btn_Start";
            this.btn_Start.UseVisualStyleBackColor = true;
            this.btn_Start.Click += new System.EventHandler(this.btn_Start_Click);
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tabControl_Setting);
            this.groupBox1.Controls.Add(this.groupBox_BLE);
            this.groupBox1.Controls.Add(this.label_EraseOptions);
            this.groupBox1.Controls.Add(this.comboBox_ButtomFreeWaitTime);
            this.groupBox1.Controls.Add(this.label1_ButtoFfreeWaitTime);
            this.groupBox1.Controls.Add(this.comboBox_FAPLevel);
            this.groupBox1.Controls.Add(this.comboBox_EraseOptions);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.textBox_KeyForVerify);
            this.groupBox1.Controls.Add(this.label_KeyForVerify);
            this.groupBox1.Controls.Add(this.checkBox_run);
            this.groupBox1.Controls.Add(this.checkBoxDisableFAP);
            this.groupBox1.Controls.Add(this.checkBox_BottomFree);
            this.groupBox1.Controls.Add(this.cbox_EnableFAP);
            this.groupBox1.Controls.Add(this.cbox_writeUserSystemData);
            this.groupBox1.Controls.Add(this.cbox_verification);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tabControl_Setting
            // 
            this.tabControl_Setting.Controls.Add(this.tabPage_Slib_Setting);
            this.tabControl_Setting.Controls.Add(this.tabPage_SN_Setting);
            this.tabControl_Setting.Controls.Add(this.tabPage_Mac_Setting);
            resources.ApplyResources(this.tabControl_Setting, "tabControl_Setting");
            this.tabControl_Setting.Name = "tabControl_Setting";
            this.tabControl_Setting.SelectedIndex = 0;
            // 
            // tabPage_Slib_Setting
            // 
            this.tabPage_Slib_Setting.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_Slib_Setting.Controls.Add(this.comboBox_StartSector);
            this.tabPage_Slib_Setting.Controls.Add(this.checkBox_EnableSlib);
            this.tabPage_Slib_Setting.Controls.Add(this.button_DisableSlib);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPassword_Disable2);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SLibStatus);
            this.tabPage_Slib_Setting.Controls.Add(this.comboBox_StartDataSector);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibStatusInfo);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPassword_Enable2);
            this.tabPage_Slib_Setting.Controls.Add(this.comboBox_SlibPosInMCU);
            this.tabPage_Slib_Setting.Controls.Add(this.label_StartSector);
            this.tabPage_Slib_Setting.Controls.Add(this.textBox_SlibPassword_Disable);
            this.tabPage_Slib_Setting.Controls.Add(this.label_EndSector);
            this.tabPage_Slib_Setting.Controls.Add(this.checkBox_DisableSlib);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPassword_Disable1);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibCount2);
            this.tabPage_Slib_Setting.Controls.Add(this.textBox_SlibPassword_Enable);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPosInMCU);
            this.tabPage_Slib_Setting.Controls.Add(this.label_StartDataSector);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibPassword_Enable1);
            this.tabPage_Slib_Setting.Controls.Add(this.comboBox_EndSector);
            this.tabPage_Slib_Setting.Controls.Add(this.label_SlibCount1);
            resources.ApplyResources(this.tabPage_Slib_Setting, "tabPage_Slib_Setting");
            this.tabPage_Slib_Setting.Name = "tabPage_Slib_Setting";
            // 
            // comboBox_StartSector
            // 
            this.comboBox_StartSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_StartSector, "comboBox_StartSector");
            this.comboBox_StartSector.FormattingEnabled = true;
            this.comboBox_StartSector.Name = "comboBox_StartSector";
            // 
            // checkBox_EnableSlib
            // 
            resources.ApplyResources(this.checkBox_EnableSlib, "checkBox_EnableSlib");
            this.checkBox_EnableSlib.Name = "checkBox_EnableSlib";
            this.checkBox_EnableSlib.UseVisualStyleBackColor = true;
            // 
            // button_DisableSlib
            // 
            resources.ApplyResources(this.button_DisableSlib, "button_DisableSlib");
            this.button_DisableSlib.Name = "button_DisableSlib";
            this.button_DisableSlib.UseVisualStyleBackColor = true;
            this.button_DisableSlib.Click += new System.EventHandler(this.button_DisableSlib_Click);
            // 
            // label_SlibPassword_Disable2
            // 
            resources.ApplyResources(this.label_SlibPassword_Disable2, "label_SlibPassword_Disable2");
            this.label_SlibPassword_Disable2.Name = "label_SlibPassword_Disable2";
            // 
            // label_SLibStatus
            // 
            resources.ApplyResources(this.label_SLibStatus, "label_SLibStatus");
            this.label_SLibStatus.Name = "label_SLibStatus";
            // 
            // comboBox_StartDataSector
            // 
            this.comboBox_StartDataSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_StartDataSector, "comboBox_StartDataSector");
            this.comboBox_StartDataSector.FormattingEnabled = true;
            this.comboBox_StartDataSector.Name = "comboBox_StartDataSector";
            // 
            // label_SlibStatusInfo
            // 
            resources.ApplyResources(this.label_SlibStatusInfo, "label_SlibStatusInfo");
            this.label_SlibStatusInfo.Name = "label_SlibStatusInfo";
            // 
            // label_SlibPassword_Enable2
            // 
            resources.ApplyResources(this.label_SlibPassword_Enable2, "label_SlibPassword_Enable2");
            this.label_SlibPassword_Enable2.Name = "label_SlibPassword_Enable2";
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
            // label_StartSector
            // 
            resources.ApplyResources(this.label_StartSector, "label_StartSector");
            this.label_StartSector.Name = "label_StartSector";
            // 
            // textBox_SlibPassword_Disable
            // 
            resources.ApplyResources(this.textBox_SlibPassword_Disable, "textBox_SlibPassword_Disable");
            this.textBox_SlibPassword_Disable.Name = "textBox_SlibPassword_Disable";
            // 
            // label_EndSector
            // 
            resources.ApplyResources(this.label_EndSector, "label_EndSector");
            this.label_EndSector.Name = "label_EndSector";
            // 
            // checkBox_DisableSlib
            // 
            resources.ApplyResources(this.checkBox_DisableSlib, "checkBox_DisableSlib");
            this.checkBox_DisableSlib.Name = "checkBox_DisableSlib";
            this.checkBox_DisableSlib.UseVisualStyleBackColor = true;
            // 
            // label_SlibPassword_Disable1
            // 
            resources.ApplyResources(this.label_SlibPassword_Disable1, "label_SlibPassword_Disable1");
            this.label_SlibPassword_Disable1.Name = "label_SlibPassword_Disable1";
            // 
            // label_SlibCount2
            // 
            resources.ApplyResources(this.label_SlibCount2, "label_SlibCount2");
            this.label_SlibCount2.Name = "label_SlibCount2";
            // 
            // textBox_SlibPassword_Enable
            // 
            resources.ApplyResources(this.textBox_SlibPassword_Enable, "textBox_SlibPassword_Enable");
            this.textBox_SlibPassword_Enable.Name = "textBox_SlibPassword_Enable";
            // 
            // label_SlibPosInMCU
            // 
            resources.ApplyResources(this.label_SlibPosInMCU, "label_SlibPosInMCU");
            this.label_SlibPosInMCU.Name = "label_SlibPosInMCU";
            // 
            // label_StartDataSector
            // 
            resources.ApplyResources(this.label_StartDataSector, "label_StartDataSector");
            this.label_StartDataSector.Name = "label_StartDataSector";
            // 
            // label_SlibPassword_Enable1
            // 
            resources.ApplyResources(this.label_SlibPassword_Enable1, "label_SlibPassword_Enable1");
            this.label_SlibPassword_Enable1.Name = "label_SlibPassword_Enable1";
            // 
            // comboBox_EndSector
            // 
            this.comboBox_EndSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_EndSector, "comboBox_EndSector");
            this.comboBox_EndSector.FormattingEnabled = true;
            this.comboBox_EndSector.Name = "comboBox_EndSector";
            // 
            // label_SlibCount1
            // 
            resources.ApplyResources(this.label_SlibCount1, "label_SlibCount1");
            this.label_SlibCount1.Name = "label_SlibCount1";
            // 
            // tabPage_SN_Setting
            // 
            this.tabPage_SN_Setting.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage_SN_Setting.Controls.Add(this.textBox_SNStep);
            this.tabPage_SN_Setting.Controls.Add(this.cbox_writeSN);
            this.tabPage_SN_Setting.Controls.Add(this.labelcurrentsn1);
            this.tabPage_SN_Setting.Controls.Add(this.textBox_SNAddr);
            this.tabPage_SN_Setting.Controls.Add(this.labelstep1);
            this.tabPage_SN_Setting.Controls.Add(this.labeladdr1);
            this.tabPage_SN_Setting.Controls.Add(this.labeladdr2);
            this.tabPage_SN_Setting.Controls.Add(this.textBox_SNNum);
            this.tabPage_SN_Setting.Controls.Add(this.labelstep2);
            this.tabPage_SN_Setting.Controls.Add(this.labelcurrentsn2);
            resources.ApplyResources(this.tabPage_SN_Setting, "tabPage_SN_Setting");
            this.tabPage_SN_Setting.Name = "tabPage_SN_Setting";
            // 
            // textBox_SNStep
            // 
            resources.ApplyResources(this.textBox_SNStep, "textBox_SNStep");
            this.textBox_SNStep.Name = "textBox_SNStep";
            // 
            // cbox_writeSN
            // 
            resources.ApplyResources(this.cbox_writeSN, "cbox_writeSN");
            this.cbox_writeSN.Name = "cbox_writeSN";
            this.cbox_writeSN.UseVisualStyleBackColor = true;
            this.cbox_writeSN.CheckedChanged += new System.EventHandler(this.cbox_writeSN_CheckedChanged);
            // 
            // labelcurrentsn1
            // 
            resources.ApplyResources(this.labelcurrentsn1, "labelcurrentsn1");
            this.labelcurrentsn1.Name = "labelcurrentsn1";
            // 
            // textBox_SNAddr
            // 
            resources.ApplyResources(this.textBox_SNAddr, "textBox_SNAddr");
            this.textBox_SNAddr.Name = "textBox_SNAddr";
            this.textBox_SNAddr.TextChanged += new System.EventHandler(this.textBox_SNAddr_TextChanged);
            // 
            // labelstep1
            // 
            resources.ApplyResources(this.labelstep1, "labelstep1");
            this.labelstep1.Name = "labelstep1";
            // 
            // labeladdr1
            // 
            resources.ApplyResources(this.labeladdr1, "labeladdr1");
            this.labeladdr1.Name = "labeladdr1";
            // 
            // labeladdr2
            // 
            resources.ApplyResources(this.labeladdr2, "labeladdr2");
            this.labeladdr2.Name = "labeladdr2";
            // 
            // textBox_SNNum
            // 
            resources.ApplyResources(this.textBox_SNNum, "textBox_SNNum");
            this.textBox_SNNum.Name = "textBox_SNNum";
            // 
            // labelstep2
            // 
            resources.ApplyResources(this.labelstep2, "labelstep2");
            this.labelstep2.Name = "labelstep2";
            // 
            // labelcurrentsn2
            // 
            resources.ApplyResources(this.labelcurrentsn2, "labelcurrentsn2");
            this.labelcurrentsn2.Name = "labelcurrentsn2";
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
            this.cbox_writeMac.CheckedChanged += new System.EventHandler(this.cbox_writeMac_CheckedChanged);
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
            // groupBox_BLE
            // 
            this.groupBox_BLE.Controls.Add(this.checkBox_BLE_DisableFAP);
            this.groupBox_BLE.Controls.Add(this.checkBox_BLE_EnableFAP);
            this.groupBox_BLE.Controls.Add(this.label_BLE_EraseOptions);
            this.groupBox_BLE.Controls.Add(this.comboBox_BLE_EraseOptions);
            resources.ApplyResources(this.groupBox_BLE, "groupBox_BLE");
            this.groupBox_BLE.Name = "groupBox_BLE";
            this.groupBox_BLE.TabStop = false;
            // 
            // checkBox_BLE_DisableFAP
            // 
            resources.ApplyResources(this.checkBox_BLE_DisableFAP, "checkBox_BLE_DisableFAP");
            this.checkBox_BLE_DisableFAP.Name = "checkBox_BLE_DisableFAP";
            this.checkBox_BLE_DisableFAP.UseVisualStyleBackColor = true;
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
            // label_EraseOptions
            // 
            resources.ApplyResources(this.label_EraseOptions, "label_EraseOptions");
            this.label_EraseOptions.Name = "label_EraseOptions";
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
            // 
            // label1_ButtoFfreeWaitTime
            // 
            resources.ApplyResources(this.label1_ButtoFfreeWaitTime, "label1_ButtoFfreeWaitTime");
            this.label1_ButtoFfreeWaitTime.Name = "label1_ButtoFfreeWaitTime";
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
            // comboBox_EraseOptions
            // 
            this.comboBox_EraseOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_EraseOptions, "comboBox_EraseOptions");
            this.comboBox_EraseOptions.FormattingEnabled = true;
            this.comboBox_EraseOptions.Name = "comboBox_EraseOptions";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txt_UserSystemDataFile);
            this.groupBox4.Controls.Add(this.btn_OpenUserSystemDataFile);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // txt_UserSystemDataFile
            // 
            resources.ApplyResources(this.txt_UserSystemDataFile, "txt_UserSystemDataFile");
            this.txt_UserSystemDataFile.Name = "txt_UserSystemDataFile";
            this.txt_UserSystemDataFile.ReadOnly = true;
            this.txt_UserSystemDataFile.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txt_UserSystemDataFile_MouseClick);
            this.txt_UserSystemDataFile.MouseLeave += new System.EventHandler(this.txt_UserSystemDataFile_MouseLeave);
            // 
            // btn_OpenUserSystemDataFile
            // 
            resources.ApplyResources(this.btn_OpenUserSystemDataFile, "btn_OpenUserSystemDataFile");
            this.btn_OpenUserSystemDataFile.Name = "btn_OpenUserSystemDataFile";
            this.btn_OpenUserSystemDataFile.UseVisualStyleBackColor = true;
            this.btn_OpenUserSystemDataFile.Click += new System.EventHandler(this.btn_OpenUserSystemDataFile_Click);
            // 
            // textBox_KeyForVerify
            // 
            resources.ApplyResources(this.textBox_KeyForVerify, "textBox_KeyForVerify");
            this.textBox_KeyForVerify.Name = "textBox_KeyForVerify";
            // 
            // label_KeyForVerify
            // 
            resources.ApplyResources(this.label_KeyForVerify, "label_KeyForVerify");
            this.label_KeyForVerify.Name = "label_KeyForVerify";
            // 
            // checkBox_run
            // 
            resources.ApplyResources(this.checkBox_run, "checkBox_run");
            this.checkBox_run.Name = "checkBox_run";
            this.checkBox_run.UseVisualStyleBackColor = true;
            // 
            // checkBoxDisableFAP
            // 
            resources.ApplyResources(this.checkBoxDisableFAP, "checkBoxDisableFAP");
            this.checkBoxDisableFAP.Name = "checkBoxDisableFAP";
            this.checkBoxDisableFAP.UseVisualStyleBackColor = true;
            // 
            // checkBox_BottomFree
            // 
            resources.ApplyResources(this.checkBox_BottomFree, "checkBox_BottomFree");
            this.checkBox_BottomFree.Name = "checkBox_BottomFree";
            this.checkBox_BottomFree.UseVisualStyleBackColor = true;
            this.checkBox_BottomFree.CheckedChanged += new System.EventHandler(this.checkBox_BottomFree_CheckedChanged);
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
            // cbox_verification
            // 
            resources.ApplyResources(this.cbox_verification, "cbox_verification");
            this.cbox_verification.Checked = true;
            this.cbox_verification.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbox_verification.Name = "cbox_verification";
            this.cbox_verification.UseVisualStyleBackColor = true;
            this.cbox_verification.Click += new System.EventHandler(this.cbox_verification_Click);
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
            // label_OperationInfo
            // 
            resources.ApplyResources(this.label_OperationInfo, "label_OperationInfo");
            this.label_OperationInfo.Name = "label_OperationInfo";
            // 
            // button_close
            // 
            resources.ApplyResources(this.button_close, "button_close");
            this.button_close.Name = "button_close";
            this.button_close.UseVisualStyleBackColor = true;
            this.button_close.Click += new System.EventHandler(this.button_close_Click);
            // 
            // DownLoadForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.button_close);
            this.Controls.Add(this.label_OperationInfo);
            this.Controls.Add(this.label_persent);
            this.Controls.Add(this.progressBar_Opration);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Start);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "DownLoadForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DownLoadForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DownLoadForm_FormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabControl_Setting.ResumeLayout(false);
            this.tabPage_Slib_Setting.ResumeLayout(false);
            this.tabPage_Slib_Setting.PerformLayout();
            this.tabPage_SN_Setting.ResumeLayout(false);
            this.tabPage_SN_Setting.PerformLayout();
            this.tabPage_Mac_Setting.ResumeLayout(false);
            this.tabPage_Mac_Setting.PerformLayout();
            this.groupBox_BLE.ResumeLayout(false);
            this.groupBox_BLE.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
