/*
 * Edits two related locks for a project file: binding it to one ATLink serial number of 24 hex
 * characters, and an optional one-download mode with its own 16-character AIN and a generated key.
 * The caller fills the form with SetParam, shows it, and after DialogResult.OK reads the public m_
 * fields. SetParam sets m_oneDownloadKey, and toggling the one-download box replaces or clears it.
 * The check boxes are linked: checking one-download checks the ATLink lock, and unchecking the
 * ATLink lock unchecks one-download.
 */
using System;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkProjectFileSetting : Form
    {
        public bool m_oneATLink = false;
        public bool m_oneDownload = false;
        public string m_ATLinkSN = string.Empty;
        public string m_ATLinkAIN = string.Empty;
        public string m_oneDownloadKey = string.Empty;


        public ATLinkProjectFileSetting()
        {
            InitializeComponent();
        }

        public void SetParam(bool one_ATLink, string strSN, bool one_Download, string one_DownloadKey,string strAIN)
        {
            textBox_ATLinkSN.Text = strSN;
            textBox_ATLinkAIN.Text = strAIN;
            if (one_Download)
            {
                checkBox_OneDownload.Enabled = false;
                textBox_ATLinkAIN.Enabled = false;
                label2.Enabled = false;
                // Once one-download is active its settings are locked, but an empty, all-zero or
                // all-F AIN counts as unset, so the AIN box is reopened for entry.
                if (string.IsNullOrEmpty(strAIN) || (strAIN == "0000000000000000") || (strAIN == "FFFFFFFFFFFFFFFF"))
                {
                    textBox_ATLinkAIN.Enabled = true;
                    label2.Enabled = true;
                }

                // One-download implies the ATLink lock, so the SN controls below are handled as if
                // the ATLink lock were already on.
                one_ATLink = one_Download;
            }
            else
            {
                checkBox_OneDownload.Enabled = true;
                textBox_ATLinkAIN.Enabled = true;
                label2.Enabled = true;
            }
            checkBox_OneDownload.Checked = one_Download;
            m_oneDownloadKey = one_DownloadKey;

            if (one_ATLink)
            {
                cbox_OneATLink.Enabled = false;
                label1.Enabled = false;
                textBox_ATLinkSN.Enabled = false;
                // Same rule for the SN: a locked but unset SN (empty, 24 zeros or 24 F characters)
                // can still be typed in.
                if (string.IsNullOrEmpty(strSN) || (strSN == "000000000000000000000000") || (strSN == "FFFFFFFFFFFFFFFFFFFFFFFF"))
                {
                    textBox_ATLinkSN.Enabled = true;
                    label1.Enabled = true;
                }
            }
            else
            {
                cbox_OneATLink.Enabled = true;
                label1.Enabled = true;
                textBox_ATLinkSN.Enabled = true;
            }
            cbox_OneATLink.Checked = one_ATLink;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (cbox_OneATLink.Checked)
            {
                if (string.IsNullOrEmpty(textBox_ATLinkSN.Text))
                {
                    MessageBox.Show(label1.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The SN must be exactly 24 characters that ShareParameter.IsHexadecimal accepts;
                // any failure returns with the form still open.
                if (textBox_ATLinkSN.Text.Length != 24 || !ShareParameter.IsHexadecimal(textBox_ATLinkSN.Text))
                {
                    MessageBox.Show(label1.Text + CInfoStringName.GetInfoString("SN_Length_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Zeros are compared as typed since digits have no case, while F is compared after
                // ToUpper because KeyPress uppercases only typed characters, not pasted text.
                if ((textBox_ATLinkSN.Text == "000000000000000000000000") || ((textBox_ATLinkSN.Text.ToUpper() == "FFFFFFFFFFFFFFFFFFFFFFFF")))
                {
                    MessageBox.Show(label1.Text + CInfoStringName.GetInfoString("CANNOT_FF00_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                m_ATLinkSN = textBox_ATLinkSN.Text;
                m_oneATLink = true;


            }
            else
                m_oneATLink = false;

            if (checkBox_OneDownload.Checked)
            {
                if (string.IsNullOrEmpty(textBox_ATLinkAIN.Text))
                {
                    MessageBox.Show(label2.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The AIN goes through the same three checks as the SN, with a length of 16
                // instead of 24.
                if (textBox_ATLinkAIN.Text.Length != 16 || !ShareParameter.IsHexadecimal(textBox_ATLinkAIN.Text))
                {
                    MessageBox.Show(label2.Text + CInfoStringName.GetInfoString("AIN_Length_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if ((textBox_ATLinkAIN.Text == "0000000000000000") || ((textBox_ATLinkAIN.Text.ToUpper() == "FFFFFFFFFFFFFFFF")))
                {
                    MessageBox.Show(label2.Text + CInfoStringName.GetInfoString("CANNOT_FF00_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                m_ATLinkAIN = textBox_ATLinkAIN.Text;
                m_oneDownload = true;

            }
            else
                m_oneDownload = false;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void textBox_ATLinkSN_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Uppercases each typed character before the text box inserts it, so hex entries
            // arrive in the uppercase form the all-F checks compare against.
            e.KeyChar = Convert.ToChar(e.KeyChar.ToString().ToUpper());
        }

        private void checkBox_OneDownload_Click(object sender, EventArgs e)
        {
            if (checkBox_OneDownload.Checked)
            {
               // Checking one-download creates a fresh key and forces the ATLink lock on;
               // unchecking discards the key.
               m_oneDownloadKey = GetOneDownloadKey();
                cbox_OneATLink.Checked = true;
            }
            else
            {
                m_oneDownloadKey = string.Empty;
            }
        }


        /// <summary>
        /// Builds a 16-character time stamp key: the last two decimal digits of the year, then
        /// month, day, hour, minute and second as two hex digits each, then milliseconds as four
        /// hex digits; for example, month 12 gives "0C" and 999 ms gives "03E7".
        /// </summary>
        private string GetOneDownloadKey()
        {
            string tempStr = DateTime.Now.Year.ToString().Substring(2, 2);
            tempStr += DateTime.Now.Month.ToString("X2");
            tempStr += DateTime.Now.Day.ToString("X2");
            tempStr += DateTime.Now.Hour.ToString("X2");
            tempStr += DateTime.Now.Minute.ToString("X2");
            tempStr += DateTime.Now.Second.ToString("X2");
            tempStr += DateTime.Now.Millisecond.ToString("X4");
            return tempStr;
        }

        private void textBox_ATLinkAIN_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.KeyChar = Convert.ToChar(e.KeyChar.ToString().ToUpper());
        }

        private void cbox_OneATLink_Click(object sender, EventArgs e)
        {
            if (cbox_OneATLink.Checked)
            {
                
            }
            else
            {
                // Dropping the ATLink lock also drops one-download, since one-download depends on
                // it.
                checkBox_OneDownload.Checked = false;
                
            }
        }
    }
}
