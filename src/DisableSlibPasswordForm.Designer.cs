namespace MivoNia
{
    partial class DisableSlibPasswordForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisableSlibPasswordForm));
            this.btn_OK = new System.Windows.Forms.Button();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBox_EndSector = new System.Windows.Forms.ComboBox();
            this.label_EndSector = new System.Windows.Forms.Label();
            this.comboBox_StartDataSector = new System.Windows.Forms.ComboBox();
            this.label_StartDataSector = new System.Windows.Forms.Label();
            this.comboBox_StartSector = new System.Windows.Forms.ComboBox();
            this.label_StartSector = new System.Windows.Forms.Label();
            this.comboBox_SlibPosInMCU = new System.Windows.Forms.ComboBox();
            this.label_SlibPosInMCU = new System.Windows.Forms.Label();
            this.label_SlibCount2 = new System.Windows.Forms.Label();
            this.label_SlibCount1 = new System.Windows.Forms.Label();
            this.label_SlibStatusInfo = new System.Windows.Forms.Label();
            this.label_SLibStatus = new System.Windows.Forms.Label();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_OK
            // 
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btn_Cancel);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.textBoxPassword);
            this.panel1.Controls.Add(this.btn_OK);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBox_EndSector);
            this.groupBox1.Controls.Add(this.label_EndSector);
            this.groupBox1.Controls.Add(this.comboBox_StartDataSector);
            this.groupBox1.Controls.Add(this.label_StartDataSector);
            this.groupBox1.Controls.Add(this.comboBox_StartSector);
            this.groupBox1.Controls.Add(this.label_StartSector);
            this.groupBox1.Controls.Add(this.comboBox_SlibPosInMCU);
            this.groupBox1.Controls.Add(this.label_SlibPosInMCU);
            this.groupBox1.Controls.Add(this.label_SlibCount2);
            this.groupBox1.Controls.Add(this.label_SlibCount1);
            this.groupBox1.Controls.Add(this.label_SlibStatusInfo);
            this.groupBox1.Controls.Add(this.label_SLibStatus);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // comboBox_EndSector
            // 
            this.comboBox_EndSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_EndSector, "comboBox_EndSector");
            this.comboBox_EndSector.FormattingEnabled = true;
            this.comboBox_EndSector.Name = "comboBox_EndSector";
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
            // label_StartDataSector
            // 
            resources.ApplyResources(this.label_StartDataSector, "label_StartDataSector");
            this.label_StartDataSector.Name = "label_StartDataSector";
            // 
            // comboBox_StartSector
            // 
            this.comboBox_StartSector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_StartSector, "comboBox_StartSector");
            this.comboBox_StartSector.FormattingEnabled = true;
            this.comboBox_StartSector.Name = "comboBox_StartSector";
            // 
            // label_StartSector
            // 
            resources.ApplyResources(this.label_StartSector, "label_StartSector");
            this.label_StartSector.Name = "label_StartSector";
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
            // 
            // label_SlibPosInMCU
            // 
            resources.ApplyResources(this.label_SlibPosInMCU, "label_SlibPosInMCU");
            this.label_SlibPosInMCU.Name = "label_SlibPosInMCU";
            // 
            // label_SlibCount2
            // 
            resources.ApplyResources(this.label_SlibCount2, "label_SlibCount2");
            this.label_SlibCount2.Name = "label_SlibCount2";
            // 
            // label_SlibCount1
            // 
            resources.ApplyResources(this.label_SlibCount1, "label_SlibCount1");
            this.label_SlibCount1.Name = "label_SlibCount1";
            // 
            // label_SlibStatusInfo
            // 
            resources.ApplyResources(this.label_SlibStatusInfo, "label_SlibStatusInfo");
            this.label_SlibStatusInfo.Name = "label_SlibStatusInfo";
            // 
            // label_SLibStatus
            // 
            resources.ApplyResources(this.label_SLibStatus, "label_SLibStatus");
            this.label_SLibStatus.Name = "label_SLibStatus";
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // DisableSlibPasswordForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "DisableSlibPasswordForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label label_SlibCount2;
        private System.Windows.Forms.Label label_SlibCount1;
        private System.Windows.Forms.Label label_SlibStatusInfo;
        private System.Windows.Forms.Label label_SLibStatus;
        private System.Windows.Forms.ComboBox comboBox_SlibPosInMCU;
        private System.Windows.Forms.Label label_SlibPosInMCU;
        private System.Windows.Forms.ComboBox comboBox_EndSector;
        private System.Windows.Forms.Label label_EndSector;
        private System.Windows.Forms.ComboBox comboBox_StartDataSector;
        private System.Windows.Forms.Label label_StartDataSector;
        private System.Windows.Forms.ComboBox comboBox_StartSector;
        private System.Windows.Forms.Label label_StartSector;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
