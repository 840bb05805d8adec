/*
 * Lets the user pick a firmware file and confirm using it. The full path chosen in the file dialog
 * is kept in m_FWFilePath for the caller. The read-only text box normally shows that path
 * shortened by ShareParameter.FilePathLengthProcess with a limit of DOWNLOAD_PATH_MAXLEN. It shows
 * the full path after a click, until the mouse leaves. OK succeeds only for an existing file that
 * the user then confirms.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace MivoNia
{
    public partial class ATLinkFWPath : Form
    {
        private const int DOWNLOAD_PATH_MAXLEN = 60;
        public string m_FWFilePath = string.Empty;

        public ATLinkFWPath()
        {
            InitializeComponent();

            m_FWFilePath = string.Empty;

            int heightDelta = 0;
            int widthDelta = 0;
            // Shrinks the form to fit the primary screen's working area when the designer size is
            // larger in either dimension.
            int nheight = Screen.PrimaryScreen.WorkingArea.Height;
            int nwidth = Screen.PrimaryScreen.WorkingArea.Width;

            if (Height > nheight)
            {
                this.Height = nheight;
                heightDelta = 0;
            }

            if (Width > nwidth)
            {
                this.Width = nwidth;
                widthDelta = 0;
            }

            this.Width += widthDelta;
            this.Height += heightDelta;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            string strTitle = CInfoStringName.GetInfoString("Messagebox_Confirm_Info");

            // A file picked earlier may have been moved or deleted before OK is pressed, so its
            // existence is checked again here; on failure the form stays open.
            if (string.IsNullOrEmpty(m_FWFilePath) || !File.Exists(m_FWFilePath))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_Confirm_Info"), strTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }

            // Setting DialogResult on a modally shown form closes it, so no Close call is needed
            // on this path.
            this.DialogResult = DialogResult.OK;
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btn_OpenOriginalFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog open_file = new OpenFileDialog();
            open_file.Filter = "Supported Files(*.benc)|*.benc;|All FIles(*.*)|*.*";
            if (open_file.ShowDialog(this) == DialogResult.OK)
            {
               m_FWFilePath = open_file.FileName;
               txt_OriginalFile.Text = ShareParameter.FilePathLengthProcess(open_file.FileName, DOWNLOAD_PATH_MAXLEN);
            }
        }

        private void txt_OriginalFile_MouseClick(object sender, MouseEventArgs e)
        {
            txt_OriginalFile.Text = m_FWFilePath;
        }

        private void txt_OriginalFile_MouseLeave(object sender, EventArgs e)
        {
            txt_OriginalFile.Text = ShareParameter.FilePathLengthProcess(m_FWFilePath, DOWNLOAD_PATH_MAXLEN);
        }
    }
}
