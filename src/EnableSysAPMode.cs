/*
 * Asks for the AP-mode key as hex text and accepts only one fixed value. A valid entry is stored
 * in m_password and the dialog closes with OK. Otherwise an error naming the field appears and the
 * form stays open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 启用AP模式的密钥输入
    /// </summary>
    public class EnableSysAPMode : Form
    {
        /// <summary>
        /// 对话框以OK关闭时有效
        /// </summary>
        public uint m_password = 0;

        public EnableSysAPMode()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 返回错误信息的键，输入有效时返回null
        /// </summary>
        private string CheckPassword()
        {
            // Checks run in order: empty, then not hex, then wrong value. The first check that
            // fails gives the message key.
            if (string.IsNullOrEmpty(textBox_Password.Text))
                return "Isnot_Empty_Info";
            if (!ShareParameter.IsHexadecimal(textBox_Password.Text))
                return "Input_HEX_Error_Info";
            // The same fixed key the offline project settings accept for AP mode.
            if (ShareParameter.StringToUInt32(textBox_Password.Text, 16) != 0xA35F6D24u)
                return "APMode_key_Error_Info";
            return null;
        }

        /// <summary>
        /// The OK button has no DialogResult of its own, so the form closes with OK only through
        /// this handler.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            string key = CheckPassword();
            if (key != null)
            {
                MessageBox.Show(label_Password.Text + " " + CInfoStringName.GetInfoString(key), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The text is parsed again because CheckPassword returns only a key, not the value.
            m_password = ShareParameter.StringToUInt32(textBox_Password.Text, 16);
            DialogResult = DialogResult.OK;
            Close();
        }

        #region 窗体布局
        private Label label_Password;
        private TextBox textBox_Password;
        private Button button_OK;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EnableSysAPMode));
            this.label_Password = new Label();
            this.textBox_Password = new TextBox();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Password, "label_Password");
            this.label_Password.Name = "label_Password";
            resources.ApplyResources(this.textBox_Password, "textBox_Password");
            this.textBox_Password.Name = "textBox_Password";
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.Name = "button_OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new EventHandler(this.button_OK_Click);
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.label_Password);
            this.Controls.Add(this.textBox_Password);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "EnableSysAPMode";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
