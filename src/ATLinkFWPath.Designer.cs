namespace MivoNia
{
    partial class ATLinkFWPath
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATLinkFWPath));
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.txt_OriginalFile = new System.Windows.Forms.TextBox();
            this.label_OriginalFile = new System.Windows.Forms.Label();
            this.btn_OpenOriginalFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.Name = "button_OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // txt_OriginalFile
            // 
            resources.ApplyResources(this.txt_OriginalFile, "txt_OriginalFile");
            this.txt_OriginalFile.Name = "txt_OriginalFile";
            this.txt_OriginalFile.ReadOnly = true;
            this.txt_OriginalFile.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txt_OriginalFile_MouseClick);
            this.txt_OriginalFile.MouseLeave += new System.EventHandler(this.txt_OriginalFile_MouseLeave);
            // 
            // label_OriginalFile
            // 
            resources.ApplyResources(this.label_OriginalFile, "label_OriginalFile");
            this.label_OriginalFile.Name = "label_OriginalFile";
            // 
            // btn_OpenOriginalFile
            // 
            resources.ApplyResources(this.btn_OpenOriginalFile, "btn_OpenOriginalFile");
            this.btn_OpenOriginalFile.Name = "btn_OpenOriginalFile";
            this.btn_OpenOriginalFile.UseVisualStyleBackColor = true;
            this.btn_OpenOriginalFile.Click += new System.EventHandler(this.btn_OpenOriginalFile_Click);
            // 
            // ATLinkFWPath
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btn_OpenOriginalFile);
            this.Controls.Add(this.label_OriginalFile);
            this.Controls.Add(this.txt_OriginalFile);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "ATLinkFWPath";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.TextBox txt_OriginalFile;
        private System.Windows.Forms.Label label_OriginalFile;
        private System.Windows.Forms.Button btn_OpenOriginalFile;
    }
}
