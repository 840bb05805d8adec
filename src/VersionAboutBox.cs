/*
 * Shows the tool version and, when a link of type 0 is open and answers all three queries, its
 * product, hardware and firmware versions and serial number.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 版本信息：工具版本，已连接AT-Link时显示其型号、硬件和固件版本及序列号
    /// </summary>
    public class VersionAboutBox : Form
    {
        public VersionAboutBox(CLinkInterface linkInterface)
        {
            InitializeComponent();
            int version = ShareParameter.ICP_TOOL_VERSION;
            // Top bits, middle byte and low byte are shown in hex, the last padded to two digits:
            // 0x010203 gives V1.2.03.
            label_ToolVersion.Text = "V" + (version >> 16).ToString("X") + "." + ((version >> 8) & 0xFF).ToString("X") + "." + (version & 0xFF).ToString("X2");
            // Other link types or a handle of -1 leave the probe label as loaded from resources.
            if (linkInterface.GetLinkType() != 0 || linkInterface.GetLinkHandle() == (IntPtr)(-1))
                return;
            byte[] probeVersion = new byte[4];
            string product;
            string serial;
            // Any nonzero status returns before the label is touched.
            if (linkInterface.GetATLINKVersion(probeVersion) != 0 || linkInterface.ATLINKGetProduct(out product) != 0 || linkInterface.ATLINKGetSerialNumber(out serial) != 0)
                return;
            label_Probe.Text = CInfoStringName.GetInfoString("ATLink_Version_Info") + ": " + product + "  HW " + probeVersion[3].ToString() + "\r\n"
                + CInfoStringName.GetInfoString("ATLink_FWVersion_Info") + ": V" + probeVersion[0] + "." + probeVersion[1] + "." + probeVersion[2] + "\r\n"
                + CInfoStringName.GetInfoString("ATLink_SerialNumber_Info") + ": " + serial;
        }

        #region 窗体布局
        private Label label_Tool;
        private Label label_ToolVersion;
        private Label label_Probe;
        private Button button_OK;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VersionAboutBox));
            this.label_Tool = new Label();
            this.label_ToolVersion = new Label();
            this.label_Probe = new Label();
            this.button_OK = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Tool, "label_Tool");
            this.label_Tool.Name = "label_Tool";
            resources.ApplyResources(this.label_ToolVersion, "label_ToolVersion");
            this.label_ToolVersion.Name = "label_ToolVersion";
            resources.ApplyResources(this.label_Probe, "label_Probe");
            this.label_Probe.Name = "label_Probe";
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.label_Tool);
            this.Controls.Add(this.label_ToolVersion);
            this.Controls.Add(this.label_Probe);
            this.Controls.Add(this.button_OK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "VersionAboutBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
