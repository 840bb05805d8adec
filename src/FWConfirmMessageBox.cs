using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// AT-Link有新固件时询问是否升级
    /// </summary>
    public class FWConfirmMessageBox : Form
    {
        /// <summary>
        /// 为false时以后不再提示
        /// </summary>
        public bool m_showAgainFlag = true;
        public bool m_continueFlag = false;

        public FWConfirmMessageBox()
        {
            InitializeComponent();
            label_Message.Text = CInfoStringName.GetInfoString("ATLink_New_Version_Info");
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_continueFlag = DialogResult == DialogResult.OK;
            m_showAgainFlag = !checkBox_NoShow.Checked;
            base.OnFormClosed(e);
        }

        #region 窗体布局
        private Label label_Message;
        private CheckBox checkBox_NoShow;
        private Button button_Continue;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FWConfirmMessageBox));
            this.label_Message = new Label();
            this.checkBox_NoShow = new CheckBox();
            this.button_Continue = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Message, "label_Message");
            this.label_Message.Name = "label_Message";
            resources.ApplyResources(this.checkBox_NoShow, "checkBox_NoShow");
            this.checkBox_NoShow.Name = "checkBox_NoShow";
            this.checkBox_NoShow.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.button_Continue, "button_Continue");
            this.button_Continue.DialogResult = DialogResult.OK;
            this.button_Continue.Name = "button_Continue";
            this.button_Continue.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.button_Continue;
            this.CancelButton = this.button_Cancel;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.label_Message);
            this.Controls.Add(this.checkBox_NoShow);
            this.Controls.Add(this.button_Continue);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FWConfirmMessageBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
