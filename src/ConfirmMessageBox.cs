/*
 * Shows a continue/cancel prompt with a "don't show again" check box and, when it closes, leaves
 * the answer in two public fields. Subclasses choose the message key, and their own resources
 * supply the layout texts.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 询问是否继续的提示框：提示文字、“不再提示”选项、继续和取消按钮。
    /// Each kind of prompt is a subclass with its own resources (texts of the buttons and, where
    /// no message key is given, of the message).
    /// </summary>
    public class ConfirmMessageBox : Form
    {
        /// <summary>
        /// 为false时以后不再提示
        /// </summary>
        public bool m_showAgainFlag = true;
        /// <summary>
        /// True only when the form closed with OK, which the Continue button and the Enter key
        /// give.
        /// </summary>
        public bool m_continueFlag = false;

        /// <summary>
        /// A null key keeps the message text from the subclass's resources.
        /// </summary>
        protected ConfirmMessageBox(string messageKey)
        {
            InitializeComponent();
            if (messageKey != null)
                label_Message.Text = CInfoStringName.GetInfoString(messageKey);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Set on close so callers can read both flags once ShowDialog returns.
            m_continueFlag = DialogResult == DialogResult.OK;
            m_showAgainFlag = !checkBox_NoShow.Checked;
            base.OnFormClosed(e);
        }

        #region 窗体布局
        private Label label_Message;
        private CheckBox checkBox_NoShow;
        private Button button_Continue;
        private Button button_Cancel;

        /// <summary>
        /// GetType() makes each subclass load its own resource texts.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(GetType());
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
            this.Name = GetType().Name;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
