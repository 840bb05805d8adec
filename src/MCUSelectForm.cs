/*
 * Lists every MCUSERIALS value except the two error values in a drop-down list and preselects the
 * first. After the dialog closes, the caller reads the chosen series through GetMCU_UID.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 芯片受保护、无法读出UID时，由用户选择芯片系列
    /// </summary>
    public class MCUSelectForm : Form
    {
        public MCUSelectForm()
        {
            InitializeComponent();
            foreach (MCUSERIALS mcu in Enum.GetValues(typeof(MCUSERIALS)))
            {
                if (mcu != MCUSERIALS.AT32ErrorMCU1 && mcu != MCUSERIALS.AT32ErrorMCU2)
                    comboBox_MCU.Items.Add(mcu);
            }
            comboBox_MCU.SelectedIndex = 0;
        }

        public MCUSERIALS GetMCU_UID()
        {
            // The constructor sets SelectedIndex to 0, so an item is selected whenever the list
            // holds at least one value.
            return (MCUSERIALS)comboBox_MCU.SelectedItem;
        }

        #region 窗体布局
        private Label label_MCU;
        private ComboBox comboBox_MCU;
        private Button button_OK;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MCUSelectForm));
            this.label_MCU = new Label();
            this.comboBox_MCU = new ComboBox();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_MCU, "label_MCU");
            this.label_MCU.Name = "label_MCU";
            this.comboBox_MCU.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBox_MCU, "comboBox_MCU");
            this.comboBox_MCU.Name = "comboBox_MCU";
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
            this.Controls.Add(this.label_MCU);
            this.Controls.Add(this.comboBox_MCU);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "MCUSelectForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
