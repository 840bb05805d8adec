/*
 * Asks for a name and accepts it only when it is non-empty, made only of letters or digits, and
 * not already in the list given to SetTempNameList. The dialog closes with OK only after all three
 * checks pass; the caller then reads the result with GetName. Cancel closes without any check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 自动识别的SPIM类型命名
    /// </summary>
    public class AutoDetectNameForm : Form
    {
        private List<string> m_TempNameList = new List<string>();

        public AutoDetectNameForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 已有的类型名，新名字不能与之重复
        /// </summary>
        public void SetTempNameList(List<string> nameList)
        {
            // The list is kept by reference, so later changes the caller makes to it are seen
            // here. If this is never called, the empty default list rejects no name.
            m_TempNameList = nameList;
        }

        public string GetName()
        {
            return textBox_Name.Text;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            string name = textBox_Name.Text;
            string info = null;
            // The checks run in order and only the first failure is shown. The duplicate test uses
            // List.Contains with default string equality, so it is case-sensitive.
            if (string.IsNullOrEmpty(name))
                info = label_Name.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info");
            else if (!ShareParameter.StrIsLettersOrNumbers(name))
                info = label_Name.Text + " " + CInfoStringName.GetInfoString("Input_Letters_Numbers_Error_Info");
            else if (m_TempNameList.Contains(name))
                info = CInfoStringName.GetInfoString("SPIMName_Same_Info");
            if (info != null)
            {
                MessageBox.Show(info, CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        #region 窗体布局
        private Label label_Name;
        private TextBox textBox_Name;
        private Button button_OK;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoDetectNameForm));
            this.label_Name = new Label();
            this.textBox_Name = new TextBox();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Name, "label_Name");
            this.label_Name.Name = "label_Name";
            resources.ApplyResources(this.textBox_Name, "textBox_Name");
            this.textBox_Name.Name = "textBox_Name";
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
            this.Controls.Add(this.label_Name);
            this.Controls.Add(this.textBox_Name);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "AutoDetectNameForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
