/*
 * Asks through one check box whether to lift access protection, and sets disableFAPFlag when the
 * form closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 连接时芯片处于访问保护状态：选择是否解除保护（解除会擦除Flash）
    /// </summary>
    public class FAPMessageForm : Form
    {
        /// <summary>
        /// 以OK关闭且勾选了解除保护
        /// </summary>
        public bool disableFAPFlag = false;

        public FAPMessageForm()
        {
            InitializeComponent();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Both conditions are needed: a ticked box followed by Cancel or the close box still
            // leaves the flag false.
            disableFAPFlag = DialogResult == DialogResult.OK && checkBox_DisableFAP.Checked;
            base.OnFormClosed(e);
        }

        #region 窗体布局
        private Label label_Message;
        private CheckBox checkBox_DisableFAP;
        private Button button_OK;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FAPMessageForm));
            this.label_Message = new Label();
            this.checkBox_DisableFAP = new CheckBox();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Message, "label_Message");
            this.label_Message.Name = "label_Message";
            resources.ApplyResources(this.checkBox_DisableFAP, "checkBox_DisableFAP");
            this.checkBox_DisableFAP.Name = "checkBox_DisableFAP";
            this.checkBox_DisableFAP.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.label_Message);
            this.Controls.Add(this.checkBox_DisableFAP);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FAPMessageForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
