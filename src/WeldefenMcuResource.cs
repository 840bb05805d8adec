/*
 * Lists the entries of one section of the resource XML and downloads the selected entry into a
 * folder the user picks. The constructor wires the downloader's progress callbacks and fills the
 * list, storing each entry's URL in the row's Tag and its expected size in the third column. The
 * download click reads both, locks the form and runs Download_ResumeBreakPoint on a worker thread,
 * and progress and the final message come back to the UI thread through BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace MivoNia
{
    /// <summary>
    /// MCU资料下载：列出下载资源XML中的资料，下载所选条目
    /// </summary>
    public class WeldefenMcuResource : Form
    {
        // Entries sit under Configuration/<section>/<entry> like the tool and firmware entries:
        // the first child names the entry, and Version, Size, URL and URLEN follow.
        private const string RESOURCE_SECTION = "WeldefenMcuResource";

        private URLDownload m_URLDownload = new URLDownload();
        private bool m_busy = false;

        public WeldefenMcuResource()
        {
            InitializeComponent();
            m_URLDownload.SetShowProgressPersentEvent(new URLDownload.ShowProgressPersentDelegate(SetProgress));
            m_URLDownload.SetShowProgressInformationEvent(new URLDownload.ShowProgressInformationDelegate(SetInformation));
            // The list is always read from the zh-CN copy; the language only decides which URL
            // element is used.
            LoadResourceList(ShareParameter.strCurrentDir + "\\zh-CN\\" + ShareParameter.URL_XMLRESOURCE_FILENAME);
        }

        private void LoadResourceList(string xmlFile)
        {
            XmlDocument xmlDoc = OperateXML.LoadXMLFile(xmlFile);
            // A missing file or section leaves the list empty.
            XmlNode section = xmlDoc == null ? null : xmlDoc.SelectSingleNode("Configuration/" + RESOURCE_SECTION);
            if (section == null)
                return;
            bool english = ShareParameter.Language != null && ShareParameter.Language.IndexOf("en-") != -1;
            foreach (XmlNode entry in section.ChildNodes)
            {
                // Comments, text nodes and empty elements are skipped, since the first child
                // supplies the row's name.
                if (entry.NodeType != XmlNodeType.Element || entry.FirstChild == null)
                    continue;
                // English UIs prefer URLEN and fall back to URL when it is absent or empty.
                string url = english ? GetChildText(entry, "URLEN") : string.Empty;
                if (string.IsNullOrEmpty(url))
                    url = GetChildText(entry, "URL");
                ListViewItem item = new ListViewItem(entry.FirstChild.InnerText);
                item.SubItems.Add(GetChildText(entry, "Version"));
                item.SubItems.Add(GetChildText(entry, "Size"));
                item.Tag = url;
                listView_Resource.Items.Add(item);
            }
        }

        private static string GetChildText(XmlNode entry, string name)
        {
            XmlNode node = entry.SelectSingleNode(name);
            return node == null ? string.Empty : node.InnerText;
        }

        private void button_Download_Click(object sender, EventArgs e)
        {
            // Rows without a URL can't be downloaded.
            if (listView_Resource.SelectedItems.Count == 0 || string.IsNullOrEmpty((string)listView_Resource.SelectedItems[0].Tag))
                return;
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            string url = (string)listView_Resource.SelectedItems[0].Tag;
            // A size of 0 makes the downloader treat the length as unknown, so the bar switches to
            // marquee and any final file length counts as success.
            int size = ShareParameter.StringToInt32(listView_Resource.SelectedItems[0].SubItems[2].Text, 10);
            // The trailing backslash matters because the downloader appends the file name directly
            // to this folder string.
            string folder = dlg.SelectedPath + "\\";
            SetBusy(true);
            progressBar_Download.Style = size == 0 ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
            Thread thread = new Thread(() =>
            {
                string file;
                bool success = m_URLDownload.Download_ResumeBreakPoint(url, folder, size, out file);
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetBusy(false);
                    progressBar_Download.Style = ProgressBarStyle.Continuous;
                    // The message names the saved file path on both success and failure.
                    MessageBox.Show(CInfoStringName.GetInfoString(success ? "ICP_Download_Success_Info" : "ICP_Download_Failed_Info") + file,
                        CInfoStringName.GetInfoString(success ? "Messagebox_Confirm_Info" : "Messagebox_Error_Info"), MessageBoxButtons.OK, success ? MessageBoxIcon.Information : MessageBoxIcon.Stop);
                }));
            });
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.Start();
        }

        private void SetProgress(int maxNo, int currentNo)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                // The downloader reports (100, percent); Maximum is held at 1 or more and Value
                // clamped into 0..Maximum so an odd report can't make the assignment throw.
                progressBar_Download.Maximum = Math.Max(maxNo, 1);
                progressBar_Download.Value = Math.Min(Math.Max(currentNo, 0), progressBar_Download.Maximum);
            }));
        }

        private void SetInformation(string info)
        {
            BeginInvoke(new MethodInvoker(() => label_Info.Text = info));
        }

        private void SetBusy(bool busy)
        {
            m_busy = busy;
            listView_Resource.Enabled = !busy;
            button_Download.Enabled = !busy;
            button_Close.Enabled = !busy;
        }

        private void WeldefenMcuResource_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while the worker still has UI callbacks to deliver.
            e.Cancel = m_busy;
        }

        #region 窗体布局
        private ListView listView_Resource;
        private ColumnHeader columnHeader_Name;
        private ColumnHeader columnHeader_Version;
        private ColumnHeader columnHeader_Size;
        private Label label_Info;
        private ProgressBar progressBar_Download;
        private Button button_Download;
        private Button button_Close;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WeldefenMcuResource));
            this.listView_Resource = new ListView();
            this.columnHeader_Name = new ColumnHeader();
            this.columnHeader_Version = new ColumnHeader();
            this.columnHeader_Size = new ColumnHeader();
            this.label_Info = new Label();
            this.progressBar_Download = new ProgressBar();
            this.button_Download = new Button();
            this.button_Close = new Button();
            this.SuspendLayout();
            this.listView_Resource.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader_Name,
            this.columnHeader_Version,
            this.columnHeader_Size});
            resources.ApplyResources(this.listView_Resource, "listView_Resource");
            this.listView_Resource.FullRowSelect = true;
            this.listView_Resource.GridLines = true;
            this.listView_Resource.HideSelection = false;
            this.listView_Resource.MultiSelect = false;
            this.listView_Resource.Name = "listView_Resource";
            this.listView_Resource.UseCompatibleStateImageBehavior = false;
            this.listView_Resource.View = View.Details;
            resources.ApplyResources(this.columnHeader_Name, "columnHeader_Name");
            resources.ApplyResources(this.columnHeader_Version, "columnHeader_Version");
            resources.ApplyResources(this.columnHeader_Size, "columnHeader_Size");
            resources.ApplyResources(this.label_Info, "label_Info");
            this.label_Info.Name = "label_Info";
            resources.ApplyResources(this.progressBar_Download, "progressBar_Download");
            this.progressBar_Download.Name = "progressBar_Download";
            resources.ApplyResources(this.button_Download, "button_Download");
            this.button_Download.Name = "button_Download";
            this.button_Download.UseVisualStyleBackColor = true;
            this.button_Download.Click += new EventHandler(this.button_Download_Click);
            resources.ApplyResources(this.button_Close, "button_Close");
            this.button_Close.DialogResult = DialogResult.Cancel;
            this.button_Close.Name = "button_Close";
            this.button_Close.UseVisualStyleBackColor = true;
            this.CancelButton = this.button_Close;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.listView_Resource);
            this.Controls.Add(this.label_Info);
            this.Controls.Add(this.progressBar_Download);
            this.Controls.Add(this.button_Download);
            this.Controls.Add(this.button_Close);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "WeldefenMcuResource";
            this.FormClosing += new FormClosingEventHandler(this.WeldefenMcuResource_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
