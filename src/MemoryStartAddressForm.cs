/*
 * Edits the start address text kept in ShareParameter.Memorystartsddress. The box starts with the
 * stored text or, when nothing is stored, the flash base address as eight hex digits. OK stores
 * the text only after it passes CheckAddress; Cancel leaves the stored value unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 保存为HEX文件时数据的起始地址，结果写入ShareParameter.Memorystartsddress
    /// </summary>
    public class MemoryStartAddressForm : Form
    {
        public MemoryStartAddressForm()
        {
            InitializeComponent();
            textBox_Address.Text = string.IsNullOrEmpty(ShareParameter.Memorystartsddress) ? ShareParameter.ATCHIP_FLASH_BASE_ADDRESS.ToString("X8") : ShareParameter.Memorystartsddress;
        }

        /// <summary>
        /// 返回错误信息的键，输入有效时返回null
        /// </summary>
        private string CheckAddress()
        {
            if (string.IsNullOrEmpty(textBox_Address.Text))
                return "Isnot_Empty_Info";
            if (!ShareParameter.IsHexadecimal(textBox_Address.Text))
                return "Input_HEX_Error_Info";
            return null;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            string key = CheckAddress();
            if (key != null)
            {
                // The message puts the label's text in front of the localized error, and the
                // dialog stays open for another try.
                MessageBox.Show(label_Address.Text + " " + CInfoStringName.GetInfoString(key), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The text is stored exactly as typed, not as a parsed number.
            ShareParameter.Memorystartsddress = textBox_Address.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        #region 窗体布局
        private Label label_Address;
        private TextBox textBox_Address;
        private Button button_OK;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MemoryStartAddressForm));
            this.label_Address = new Label();
            this.textBox_Address = new TextBox();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Address, "label_Address");
            this.label_Address.Name = "label_Address";
            resources.ApplyResources(this.textBox_Address, "textBox_Address");
            this.textBox_Address.Name = "textBox_Address";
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
            this.Controls.Add(this.label_Address);
            this.Controls.Add(this.textBox_Address);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "MemoryStartAddressForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
