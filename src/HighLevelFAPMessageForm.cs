/*
 * Shows a fixed-size modal warning whose text comes from the localized string table; the OK and
 * Cancel buttons, also reached by Enter and Esc, close it with DialogResult.OK or Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 启用二级（高级）访问保护前的警告，Cancel放弃操作
    /// </summary>
    public class HighLevelFAPMessageForm : Form
    {
        public HighLevelFAPMessageForm()
        {
            InitializeComponent();
            label_Message.Text = CInfoStringName.GetInfoString("Info_Operation_SRP_E_Warning_Message");
        }

        #region 窗体布局
        private Label label_Message;
        private Button button_OK;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HighLevelFAPMessageForm));
            this.label_Message = new Label();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Message, "label_Message");
            this.label_Message.Name = "label_Message";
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
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "HighLevelFAPMessageForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
