namespace MivoNia
{
    partial class SPIMConfigForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SPIMConfigForm));
            this.btn_OK = new System.Windows.Forms.Button();
            this.label_BLE_Status = new System.Windows.Forms.Label();
            this.radioButton_Remap1 = new System.Windows.Forms.RadioButton();
            this.radioButton_Remap0 = new System.Windows.Forms.RadioButton();
            this.textBox_Bank3Size = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_SPIMType = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button_SPIMChoose = new System.Windows.Forms.Button();
            this.textBox_SPIMFLASHDA = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.checkBox_ENBank3 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btn_OK
            // 
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // label_BLE_Status
            // 
            resources.ApplyResources(this.label_BLE_Status, "label_BLE_Status");
            this.label_BLE_Status.Name = "label_BLE_Status";
            // 
            // radioButton_Remap1
            // 
            resources.ApplyResources(this.radioButton_Remap1, "radioButton_Remap1");
            this.radioButton_Remap1.Name = "radioButton_Remap1";
            this.radioButton_Remap1.TabStop = true;
            this.radioButton_Remap1.UseVisualStyleBackColor = true;
            // 
            // radioButton_Remap0
            // 
            resources.ApplyResources(this.radioButton_Remap0, "radioButton_Remap0");
            this.radioButton_Remap0.Name = "radioButton_Remap0";
            this.radioButton_Remap0.TabStop = true;
            this.radioButton_Remap0.UseVisualStyleBackColor = true;
            this.radioButton_Remap0.CheckedChanged += new System.EventHandler(this.radioButton_Remap0_CheckedChanged);
            // 
            // textBox_Bank3Size
            // 
            resources.ApplyResources(this.textBox_Bank3Size, "textBox_Bank3Size");
            this.textBox_Bank3Size.Name = "textBox_Bank3Size";
            this.textBox_Bank3Size.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBox_SPIMType
            // 
            resources.ApplyResources(this.textBox_SPIMType, "textBox_SPIMType");
            this.textBox_SPIMType.Name = "textBox_SPIMType";
            this.textBox_SPIMType.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // button_SPIMChoose
            // 
            resources.ApplyResources(this.button_SPIMChoose, "button_SPIMChoose");
            this.button_SPIMChoose.Name = "button_SPIMChoose";
            this.button_SPIMChoose.UseVisualStyleBackColor = true;
            this.button_SPIMChoose.Click += new System.EventHandler(this.button_SPIMChoose_Click);
            // 
            // textBox_SPIMFLASHDA
            // 
            resources.ApplyResources(this.textBox_SPIMFLASHDA, "textBox_SPIMFLASHDA");
            this.textBox_SPIMFLASHDA.Name = "textBox_SPIMFLASHDA";
            this.textBox_SPIMFLASHDA.TextChanged += new System.EventHandler(this.textBox_SPIMFLASHDA_TextChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // checkBox_ENBank3
            // 
            resources.ApplyResources(this.checkBox_ENBank3, "checkBox_ENBank3");
            this.checkBox_ENBank3.Name = "checkBox_ENBank3";
            this.checkBox_ENBank3.UseVisualStyleBackColor = true;
            this.checkBox_ENBank3.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBox_ENBank3_MouseClick);
            // 
            // SPIMConfigForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_BLE_Status);
            this.Controls.Add(this.radioButton_Remap1);
            this.Controls.Add(this.radioButton_Remap0);
            this.Controls.Add(this.textBox_Bank3Size);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_SPIMType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button_SPIMChoose);
            this.Controls.Add(this.textBox_SPIMFLASHDA);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.checkBox_ENBank3);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SPIMConfigForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SPIMConfigForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Label label_BLE_Status;
        private System.Windows.Forms.RadioButton radioButton_Remap1;
        private System.Windows.Forms.RadioButton radioButton_Remap0;
        private System.Windows.Forms.TextBox textBox_Bank3Size;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_SPIMType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button_SPIMChoose;
        private System.Windows.Forms.TextBox textBox_SPIMFLASHDA;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox checkBox_ENBank3;
    }
}
