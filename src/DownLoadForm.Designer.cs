namespace MivoNia
{
    partial class DownLoadForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn_Start;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.CheckBox cbox_verification;
        private System.Windows.Forms.CheckBox cbox_writeUserSystemData;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txt_UserSystemDataFile;
        private System.Windows.Forms.Button btn_OpenUserSystemDataFile;
        private System.Windows.Forms.CheckBox cbox_EnableFAP;
        private System.Windows.Forms.Label label_persent;
        private System.Windows.Forms.ProgressBar progressBar_Opration;
        private System.Windows.Forms.CheckBox checkBox_BottomFree;
        private System.Windows.Forms.CheckBox checkBoxDisableFAP;
        private System.Windows.Forms.CheckBox checkBox_run;
        private System.Windows.Forms.Label label_KeyForVerify;
        private System.Windows.Forms.TextBox textBox_KeyForVerify;
        private System.Windows.Forms.Button button_close;
        private System.Windows.Forms.ComboBox comboBox_ButtomFreeWaitTime;
        private System.Windows.Forms.Label label1_ButtoFfreeWaitTime;
        private System.Windows.Forms.Label label_SlibCount2;
        private System.Windows.Forms.Label label_SlibCount1;
        private System.Windows.Forms.Label label_SlibStatusInfo;
        private System.Windows.Forms.Label label_SLibStatus;
        private System.Windows.Forms.Button button_DisableSlib;
        private System.Windows.Forms.ComboBox comboBox_EraseOptions;
        private System.Windows.Forms.ComboBox comboBox_FAPLevel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox comboBox_BLE_EraseOptions;
        private System.Windows.Forms.Label label_BLE_EraseOptions;
        private System.Windows.Forms.Label label_EraseOptions;
        private System.Windows.Forms.GroupBox groupBox_BLE;
        private System.Windows.Forms.CheckBox checkBox_BLE_DisableFAP;
        private System.Windows.Forms.CheckBox checkBox_BLE_EnableFAP;
        private System.Windows.Forms.Label label_OperationInfo;
        private System.Windows.Forms.TabPage tabPage_Slib_Setting;
        private System.Windows.Forms.ComboBox comboBox_SlibPosInMCU;
        private System.Windows.Forms.Label label_SlibPosInMCU;
        private System.Windows.Forms.CheckBox checkBox_EnableSlib;
        private System.Windows.Forms.TextBox textBox_SlibPassword_Disable;
        private System.Windows.Forms.TextBox textBox_SlibPassword_Enable;
        private System.Windows.Forms.Label label_SlibPassword_Enable1;
        private System.Windows.Forms.CheckBox checkBox_DisableSlib;
        private System.Windows.Forms.Label label_SlibPassword_Enable2;
        private System.Windows.Forms.Label label_SlibPassword_Disable2;
        private System.Windows.Forms.Label label_StartSector;
        private System.Windows.Forms.Label label_SlibPassword_Disable1;
        private System.Windows.Forms.ComboBox comboBox_StartSector;
        private System.Windows.Forms.ComboBox comboBox_EndSector;
        private System.Windows.Forms.Label label_StartDataSector;
        private System.Windows.Forms.Label label_EndSector;
        private System.Windows.Forms.ComboBox comboBox_StartDataSector;
        private System.Windows.Forms.TabPage tabPage_SN_Setting;
        private System.Windows.Forms.TextBox textBox_SNNum;
        private System.Windows.Forms.TextBox textBox_SNAddr;
        private System.Windows.Forms.CheckBox cbox_writeSN;
        private System.Windows.Forms.Label labelcurrentsn2;
        private System.Windows.Forms.Label labeladdr1;
        private System.Windows.Forms.Label labelcurrentsn1;
        private System.Windows.Forms.Label labeladdr2;
        private System.Windows.Forms.Label labelstep1;
        private System.Windows.Forms.Label labelstep2;
        private System.Windows.Forms.TabControl tabControl_Setting;
        private System.Windows.Forms.TextBox textBox_SNStep;
        private System.Windows.Forms.TabPage tabPage_Mac_Setting;
        private System.Windows.Forms.CheckBox cbox_writeMac;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_MacAddr;
        private System.Windows.Forms.TextBox textBox_Mac1;
        private System.Windows.Forms.Label labelDeviceAddr;
        private System.Windows.Forms.Label labelWriteAddr;
        private System.Windows.Forms.Label labelHex;
        private System.Windows.Forms.TextBox textBox_Mac6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox_Mac5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_Mac4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_Mac3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_Mac2;
        private System.Windows.Forms.CheckBox cbox_AutoIncrease;
    }
}
