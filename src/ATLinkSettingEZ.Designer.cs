namespace MivoNia
{
    partial class ATLinkSettingEZ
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATLinkSettingEZ));
            this.button_FactoryParam = new System.Windows.Forms.Button();
            this.comboBox_ResetMode = new System.Windows.Forms.ComboBox();
            this.label_ResetMode = new System.Windows.Forms.Label();
            this.button_SaveEncKey = new System.Windows.Forms.Button();
            this.textBox_key = new System.Windows.Forms.TextBox();
            this.label_EncryptionKey = new System.Windows.Forms.Label();
            this.comboBox_SWSpeed = new System.Windows.Forms.ComboBox();
            this.label_SWSpeed = new System.Windows.Forms.Label();
            this.button_Cancel1 = new System.Windows.Forms.Button();
            this.comboBox_USBToUsart = new System.Windows.Forms.ComboBox();
            this.label_USBToUsart = new System.Windows.Forms.Label();
            this.button_SWDAuto = new System.Windows.Forms.Button();
            this.comboBox_BLE_SPI_Rate = new System.Windows.Forms.ComboBox();
            this.label_BLE_SPI_Rate = new System.Windows.Forms.Label();
            this.comboBox_UartAutoBoot = new System.Windows.Forms.ComboBox();
            this.label_UartAutoBoot = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_FactoryParam
            // 
            resources.ApplyResources(this.button_FactoryParam, "button_FactoryParam");
            this.button_FactoryParam.Name = "button_FactoryParam";
            this.button_FactoryParam.UseVisualStyleBackColor = true;
            this.button_FactoryParam.Click += new System.EventHandler(this.button_FactoryParam_Click);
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
            // button_Cancel1
            // 
            resources.ApplyResources(this.button_Cancel1, "button_Cancel1");
            this.button_Cancel1.Name = "button_Cancel1";
            this.button_Cancel1.UseVisualStyleBackColor = true;
            this.button_Cancel1.Click += new System.EventHandler(this.button_Cancel1_Click);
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
            // button_SWDAuto
            // 
            resources.ApplyResources(this.button_SWDAuto, "button_SWDAuto");
            this.button_SWDAuto.ForeColor = System.Drawing.Color.Black;
            this.button_SWDAuto.Name = "button_SWDAuto";
            this.button_SWDAuto.UseVisualStyleBackColor = true;
            this.button_SWDAuto.Click += new System.EventHandler(this.button_SWDAuto_Click);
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
            // ATLinkSettingEZ
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBox_UartAutoBoot);
            this.Controls.Add(this.label_UartAutoBoot);
            this.Controls.Add(this.comboBox_BLE_SPI_Rate);
            this.Controls.Add(this.label_BLE_SPI_Rate);
            this.Controls.Add(this.button_SWDAuto);
            this.Controls.Add(this.comboBox_USBToUsart);
            this.Controls.Add(this.label_USBToUsart);
            this.Controls.Add(this.button_Cancel1);
            this.Controls.Add(this.button_FactoryParam);
            this.Controls.Add(this.comboBox_ResetMode);
            this.Controls.Add(this.label_ResetMode);
            this.Controls.Add(this.button_SaveEncKey);
            this.Controls.Add(this.textBox_key);
            this.Controls.Add(this.label_EncryptionKey);
            this.Controls.Add(this.comboBox_SWSpeed);
            this.Controls.Add(this.label_SWSpeed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "ATLinkSettingEZ";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button button_FactoryParam;
        private System.Windows.Forms.ComboBox comboBox_ResetMode;
        private System.Windows.Forms.Label label_ResetMode;
        private System.Windows.Forms.Button button_SaveEncKey;
        private System.Windows.Forms.TextBox textBox_key;
        private System.Windows.Forms.Label label_EncryptionKey;
        private System.Windows.Forms.ComboBox comboBox_SWSpeed;
        private System.Windows.Forms.Label label_SWSpeed;
        private System.Windows.Forms.Button button_Cancel1;
        private System.Windows.Forms.ComboBox comboBox_USBToUsart;
        private System.Windows.Forms.Label label_USBToUsart;
        private System.Windows.Forms.Button button_SWDAuto;
        private System.Windows.Forms.ComboBox comboBox_BLE_SPI_Rate;
        private System.Windows.Forms.Label label_BLE_SPI_Rate;
        private System.Windows.Forms.ComboBox comboBox_UartAutoBoot;
        private System.Windows.Forms.Label label_UartAutoBoot;
    }
}
