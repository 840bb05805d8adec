namespace MivoNia
{
    partial class ATLinkProjectFileSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATLinkProjectFileSetting));
            this.cbox_OneATLink = new System.Windows.Forms.CheckBox();
            this.checkBox_OneDownload = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_ATLinkSN = new System.Windows.Forms.TextBox();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_ATLinkAIN = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // cbox_OneATLink
            // 
            resources.ApplyResources(this.cbox_OneATLink, "cbox_OneATLink");
            this.cbox_OneATLink.Name = "cbox_OneATLink";
            this.cbox_OneATLink.UseVisualStyleBackColor = true;
            this.cbox_OneATLink.Click += new System.EventHandler(this.cbox_OneATLink_Click);
            // 
            // checkBox_OneDownload
            // 
            resources.ApplyResources(this.checkBox_OneDownload, "checkBox_OneDownload");
            this.checkBox_OneDownload.Name = "checkBox_OneDownload";
            this.checkBox_OneDownload.UseVisualStyleBackColor = true;
            this.checkBox_OneDownload.Click += new System.EventHandler(this.checkBox_OneDownload_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBox_ATLinkSN
            // 
            resources.ApplyResources(this.textBox_ATLinkSN, "textBox_ATLinkSN");
            this.textBox_ATLinkSN.Name = "textBox_ATLinkSN";
            this.textBox_ATLinkSN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ATLinkSN_KeyPress);
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_OK
            // 
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBox_ATLinkAIN
            // 
            resources.ApplyResources(this.textBox_ATLinkAIN, "textBox_ATLinkAIN");
            this.textBox_ATLinkAIN.Name = "textBox_ATLinkAIN";
            this.textBox_ATLinkAIN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ATLinkAIN_KeyPress);
            // 
            // ATLinkProjectFileSetting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_ATLinkAIN);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_ATLinkSN);
            this.Controls.Add(this.checkBox_OneDownload);
            this.Controls.Add(this.cbox_OneATLink);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "ATLinkProjectFileSetting";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbox_OneATLink;
        private System.Windows.Forms.CheckBox checkBox_OneDownload;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_ATLinkSN;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_ATLinkAIN;
    }
}
