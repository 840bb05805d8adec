/*
 * Edits the fill byte used for file CRC checks. The text box starts with the current
 * ShareParameter.FileCRCFillData, and OK stores a new value only after the text passes the empty
 * and hex checks.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 文件CRC校验选项：文件未覆盖的扇区字节的填充值，结果写入ShareParameter.FileCRCFillData
    /// </summary>
    public class FileCRCForm : Form
    {
        public FileCRCForm()
        {
            InitializeComponent();
            // Shown as two hex digits, so a fill value of 0xFF appears as "FF".
            textBox_FillData.Text = ShareParameter.FileCRCFillData.ToString("X2");
        }

        /// <summary>
        /// 返回错误信息的键，输入有效时返回null
        /// </summary>
        private string CheckFillData()
        {
            if (string.IsNullOrEmpty(textBox_FillData.Text))
                return "Isnot_Empty_Info";
            if (!ShareParameter.IsHexadecimal(textBox_FillData.Text))
                return "Input_HEX_Error_Info";
            return null;
        }

        /// <summary>
        /// There is no Cancel button, so closing the window any other way leaves FileCRCFillData
        /// unchanged.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            string key = CheckFillData();
            if (key != null)
            {
                MessageBox.Show(label_FillData.Text + " " + CInfoStringName.GetInfoString(key), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The text is parsed as base 16.
            ShareParameter.FileCRCFillData = Convert.ToByte(textBox_FillData.Text, 16);
            DialogResult = DialogResult.OK;
            Close();
        }

        #region 窗体布局
        private Label label_FillData;
        private TextBox textBox_FillData;
        private Button button_OK;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileCRCForm));
            this.label_FillData = new Label();
            this.textBox_FillData = new TextBox();
            this.button_OK = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_FillData, "label_FillData");
            this.label_FillData.Name = "label_FillData";
            resources.ApplyResources(this.textBox_FillData, "textBox_FillData");
            this.textBox_FillData.Name = "textBox_FillData";
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.Name = "button_OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new EventHandler(this.button_OK_Click);
            this.AcceptButton = this.button_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.label_FillData);
            this.Controls.Add(this.textBox_FillData);
            this.Controls.Add(this.button_OK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FileCRCForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
