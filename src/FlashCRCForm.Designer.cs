namespace MivoNia
{
    partial class FlashCRCForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlashCRCForm));
            this.comboBox_EndSector = new System.Windows.Forms.ComboBox();
            this.label_EndSector = new System.Windows.Forms.Label();
            this.comboBox_StartSector = new System.Windows.Forms.ComboBox();
            this.label_StartSector = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label_CRCValue = new System.Windows.Forms.Label();
            this.button_GetCRC = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.comboBox_PosInMCU = new System.Windows.Forms.ComboBox();
            this.label_PosInMCU = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBox_EndSector
            // 
            this.comboBox_EndSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_EndSector.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_EndSector, "comboBox_EndSector");
            this.comboBox_EndSector.Name = "comboBox_EndSector";
            // 
            // label_EndSector
            // 
            resources.ApplyResources(this.label_EndSector, "label_EndSector");
            this.label_EndSector.Name = "label_EndSector";
            // 
            // comboBox_StartSector
            // 
            this.comboBox_StartSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_StartSector.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_StartSector, "comboBox_StartSector");
            this.comboBox_StartSector.Name = "comboBox_StartSector";
            // 
            // label_StartSector
            // 
            resources.ApplyResources(this.label_StartSector, "label_StartSector");
            this.label_StartSector.Name = "label_StartSector";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label_CRCValue
            // 
            resources.ApplyResources(this.label_CRCValue, "label_CRCValue");
            this.label_CRCValue.ForeColor = System.Drawing.Color.Red;
            this.label_CRCValue.Name = "label_CRCValue";
            // 
            // button_GetCRC
            // 
            resources.ApplyResources(this.button_GetCRC, "button_GetCRC");
            this.button_GetCRC.Name = "button_GetCRC";
            this.button_GetCRC.UseVisualStyleBackColor = true;
            this.button_GetCRC.Click += new System.EventHandler(this.button_GetCRC_Click);
            // 
            // button_Close
            // 
            resources.ApplyResources(this.button_Close, "button_Close");
            this.button_Close.Name = "button_Close";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // comboBox_PosInMCU
            // 
            this.comboBox_PosInMCU.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_PosInMCU, "comboBox_PosInMCU");
            this.comboBox_PosInMCU.FormattingEnabled = true;
            this.comboBox_PosInMCU.Items.AddRange(new object[] {
            resources.GetString("comboBox_PosInMCU.Items"),
            resources.GetString("comboBox_PosInMCU.Items1")});
            this.comboBox_PosInMCU.Name = "comboBox_PosInMCU";
            this.comboBox_PosInMCU.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SlibPosInMCU_SelectionChangeCommitted);
            // 
            // label_PosInMCU
            // 
            resources.ApplyResources(this.label_PosInMCU, "label_PosInMCU");
            this.label_PosInMCU.Name = "label_PosInMCU";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Name = "label2";
            // 
            // FlashCRCForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_PosInMCU);
            this.Controls.Add(this.label_PosInMCU);
            this.Controls.Add(this.button_Close);
            this.Controls.Add(this.button_GetCRC);
            this.Controls.Add(this.label_CRCValue);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_EndSector);
            this.Controls.Add(this.label_EndSector);
            this.Controls.Add(this.comboBox_StartSector);
            this.Controls.Add(this.label_StartSector);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FlashCRCForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FlashCRCForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FlashCRCForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ComboBox comboBox_EndSector;
        private System.Windows.Forms.Label label_EndSector;
        private System.Windows.Forms.ComboBox comboBox_StartSector;
        private System.Windows.Forms.Label label_StartSector;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_CRCValue;
        private System.Windows.Forms.Button button_GetCRC;
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.ComboBox comboBox_PosInMCU;
        private System.Windows.Forms.Label label_PosInMCU;
        private System.Windows.Forms.Label label2;
    }

   
}
