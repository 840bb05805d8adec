/*
 * Lets the user set the path of JLink.exe. The dialog opens with the stored path and a version
 * label, Browse fills the text box, and OK writes the path to ShareParameter.JLinkPath only when
 * the file exists. Cancel leaves the stored path unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// J-Link程序（JLink.exe）路径设置，结果写入ShareParameter.JLinkPath
    /// </summary>
    public class JlinkSetting : Form
    {
        public JlinkSetting()
        {
            InitializeComponent();
            textBox_Path.Text = ShareParameter.JLinkPath;
            // The version is stored as a number, for example 62003 for V6.20c.
            int version = ShareParameter.JlinkVersion;
            // A value of zero or less leaves the label's designer text. Example: 68602 gives 6,
            // then 686 % 100 = 86, then 2 maps to 'b', so V6.86b. A last part of 0 adds no letter,
            // so 70000 gives V7.00.
            if (version > 0)
                label_VersionValue.Text = "V" + (version / 10000) + "." + (version / 100 % 100).ToString("D2") + (version % 100 > 0 ? ((char)('a' + version % 100 - 1)).ToString() : string.Empty);
        }

        private void button_Browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "JLink.exe|JLink.exe";
            // Kept as the program keeps it: the install folder, then "\JLink.exe".
            if (dlg.ShowDialog(this) == DialogResult.OK)
                textBox_Path.Text = Path.GetDirectoryName(dlg.FileName) + "\\" + Path.GetFileName(dlg.FileName);
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // When the typed path does not name an existing file, the dialog shows an error and
            // stays open so the user can correct the path.
            if (!File.Exists(textBox_Path.Text))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Jlink_Path_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            ShareParameter.JLinkPath = textBox_Path.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        #region 窗体布局
        private Label label_Path;
        private TextBox textBox_Path;
        private Button button_Browse;
        private Label label_Version;
        private Label label_VersionValue;
        private Button button_OK;
        private Button button_Cancel;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(JlinkSetting));
            this.label_Path = new Label();
            this.textBox_Path = new TextBox();
            this.button_Browse = new Button();
            this.label_Version = new Label();
            this.label_VersionValue = new Label();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Path, "label_Path");
            this.label_Path.Name = "label_Path";
            resources.ApplyResources(this.textBox_Path, "textBox_Path");
            this.textBox_Path.Name = "textBox_Path";
            resources.ApplyResources(this.button_Browse, "button_Browse");
            this.button_Browse.Name = "button_Browse";
            this.button_Browse.UseVisualStyleBackColor = true;
            this.button_Browse.Click += new EventHandler(this.button_Browse_Click);
            resources.ApplyResources(this.label_Version, "label_Version");
            this.label_Version.Name = "label_Version";
            resources.ApplyResources(this.label_VersionValue, "label_VersionValue");
            this.label_VersionValue.Name = "label_VersionValue";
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
            this.Controls.Add(this.label_Path);
            this.Controls.Add(this.textBox_Path);
            this.Controls.Add(this.button_Browse);
            this.Controls.Add(this.label_Version);
            this.Controls.Add(this.label_VersionValue);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "JlinkSetting";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
