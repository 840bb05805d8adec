/*
 * Fills and drives the form's storage-area controls: the multi-file list view, sixteen pairs of
 * status labels, the data-file path box and the area-count save button. The save handler is the
 * main path. It checks the link and asks for confirmation, then validates the chosen count and
 * writes it through m_CLinkInterface. It reads the count back and uses that value to set the
 * visible label pairs, the combo selection and m_codeCount before refreshing the rest of the form.
 * m_InputNumSelectedIndex holds the last accepted combo index and puts the combo back whenever a
 * change is refused or fails.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.IO.Ports;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {

        /// <summary>
        /// 更新多文件数据传输列表
        /// </summary>
        private void AddProjectDataInfoToUIList(List<string> listFileName, List<uint> listBeginAddress, List<uint> listLength, List<byte> listPos)
        {
            // The four lists are read in parallel by index, and the row count comes from
            // listBeginAddress, so the other three lists must hold at least as many entries.
            // Clearing first makes Items.Count + 1 number the rows 1, 2, 3 and so on.
            listView_MultiFileList.Items.Clear();
            for (int i = 0; i < listBeginAddress.Count; i++)
            {
                ListViewItem lvi = new ListViewItem();
                // Turning this off lets each sub-item keep its own colour and font instead of
                // taking the row's style.
                lvi.UseItemStyleForSubItems = false;
                string filename_str = listFileName[i];
                lvi.SubItems.Add(filename_str);
                lvi.SubItems.Add(listLength[i].ToString());
                // The range ends at the last byte, not one past it: start 0x08000000 with length
                // 256 shows 08000000--080000FF.
                string address_range = listBeginAddress[i].ToString("X8") + "--" + (listBeginAddress[i] + listLength[i] - 1).ToString("X8");
                lvi.SubItems.Add(address_range);
                // Positions are zero-based in the list but shown from A1, so 0 shows as A1 and 3
                // as A4.
                string Pos_str = "A" + (listPos[i] + 1).ToString();
                lvi.SubItems.Add(Pos_str);

                // Sub-item 0 is the one the item is created with, so the row number lands in the
                // first column ahead of the four added above.
                lvi.SubItems[0].Text = (listView_MultiFileList.Items.Count + 1).ToString();
                listView_MultiFileList.Items.Add(lvi);
            }
        }

        // 编号状态数量显示
        private void DataAreaStatusNumberControl(byte number)
        {
            // Every pair is hidden first, then pairs are shown in order with a return once the
            // count is reached. Only 1, 2, 4 and 8 stop early; 16, or any other value such as 3,
            // ends with all sixteen pairs shown.
            label_StatusT1.Visible = false;
            label_Status1.Visible = false;
            label_StatusT2.Visible = false;
            label_Status2.Visible = false;
            label_StatusT3.Visible = false;
            label_Status3.Visible = false;
            label_StatusT4.Visible = false;
            label_Status4.Visible = false;
            label_StatusT5.Visible = false;
            label_Status5.Visible = false;
            label_StatusT6.Visible = false;
            label_Status6.Visible = false;
            label_StatusT7.Visible = false;
            label_Status7.Visible = false;
            label_StatusT8.Visible = false;
            label_Status8.Visible = false;
            label_StatusT9.Visible = false;
            label_Status9.Visible = false;
            label_StatusT10.Visible = false;
            label_Status10.Visible = false;
            label_StatusT11.Visible = false;
            label_Status11.Visible = false;
            label_StatusT12.Visible = false;
            label_Status12.Visible = false;
            label_StatusT13.Visible = false;
            label_Status13.Visible = false;
            label_StatusT14.Visible = false;
            label_Status14.Visible = false;
            label_StatusT15.Visible = false;
            label_Status15.Visible = false;
            label_StatusT16.Visible = false;
            label_Status16.Visible = false;

            label_StatusT1.Visible = true;
            label_Status1.Visible = true;
            if (number == 1)
                return;

            label_StatusT2.Visible = true;
            label_Status2.Visible = true;
            if (number == 2)
                return;
            label_StatusT3.Visible = true;
            label_Status3.Visible = true;
            label_StatusT4.Visible = true;
            label_Status4.Visible = true;
            if (number == 4)
                return;
            label_StatusT5.Visible = true;
            label_Status5.Visible = true;
            label_StatusT6.Visible = true;
            label_Status6.Visible = true;
            label_StatusT7.Visible = true;
            label_Status7.Visible = true;
            label_StatusT8.Visible = true;
            label_Status8.Visible = true;
            if (number == 8)
                return;
            label_StatusT9.Visible = true;
            label_Status9.Visible = true;
            label_StatusT10.Visible = true;
            label_Status10.Visible = true;
            label_StatusT11.Visible = true;
            label_Status11.Visible = true;
            label_StatusT12.Visible = true;
            label_Status12.Visible = true;
            label_StatusT13.Visible = true;
            label_Status13.Visible = true;
            label_StatusT14.Visible = true;
            label_Status14.Visible = true;
            label_StatusT15.Visible = true;
            label_Status15.Visible = true;
            label_StatusT16.Visible = true;
            label_Status16.Visible = true;
        }

        


        // 鼠标进入时显示文件全路径
        private void txt_OriginalFile_MouseClick(object sender, MouseEventArgs e)
        {
            // Both handlers rebuild the box text from m_UserSystemDataFilePath, so the box only
            // displays the path and the field is the value to change.
            txt_UserSystemDataFile.Text = m_UserSystemDataFilePath;
        }
        // 鼠标离开时，当文件路径过长时，执行缩略显示
        private void txt_OriginalFile_MouseLeave(object sender, EventArgs e)
        {
            txt_UserSystemDataFile.Text = ShareParameter.FilePathLengthProcess(m_UserSystemDataFilePath, 60);
        }

        /// <summary>
        /// Writes the selected storage-area count to the device and refreshes the form from the
        /// value the device reports back. Every exit before the write succeeds puts the combo back
        /// to m_InputNumSelectedIndex, so it keeps showing the last accepted count.
        /// </summary>
        private void button_SaveAreaNumber_Click(object sender, EventArgs e)
        {
            if (ATLinkStatusCheck() == false)
            {
                comboBox_InputNum.SelectedIndex = m_InputNumSelectedIndex;
                return;
            }

            // 弹框提示
            if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_CodeNum_Modify_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                comboBox_InputNum.SelectedIndex = m_InputNumSelectedIndex;
                return;
            }

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // The combo text is parsed as decimal, and Convert.ToByte throws on text that is not a
            // number or is above 255.
            byte codeCountTmp = Convert.ToByte(comboBox_InputNum.Text, 10);
            // Only 1, 2, 4, 8 and 16 pass; for example, 3 or 32 is turned away here before
            // anything reaches the device.
            if (codeCountTmp != 1 && codeCountTmp != 2 && codeCountTmp != 4 && codeCountTmp != 8 && codeCountTmp != 16)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_CodeNum_ParamError_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                this.Cursor = Cursors.Arrow;
                comboBox_InputNum.SelectedIndex = m_InputNumSelectedIndex;
                return;
            }

            byte ret = m_CLinkInterface.ATLinkSetCodeNumber(codeCountTmp);

            if (ret != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                this.Cursor = Cursors.Arrow;
                comboBox_InputNum.SelectedIndex = m_InputNumSelectedIndex;
                return;
            }
            // The new index is stored as soon as the write succeeds, so if the read-back below
            // fails, the combo stays on the written value rather than being reverted.
            m_InputNumSelectedIndex = comboBox_InputNum.SelectedIndex;
            codeCountTmp = 0;
            // From here on, the count read back from the device, not the one written, drives the
            // labels, the combo and m_codeCount.
            ret = m_CLinkInterface.ATLinkGetCodeNumber(out codeCountTmp);

            if (ret != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                this.Cursor = Cursors.Arrow;
                return;
            }

            DataAreaStatusNumberControl(codeCountTmp);
            // Items are matched by their text. If the read-back count has no matching item, the
            // combo and m_InputNumSelectedIndex keep the values set above.
            for (int i = 0; i < comboBox_InputNum.Items.Count; i++)
            {
                if (codeCountTmp.ToString() == comboBox_InputNum.Items[i].ToString())
                {
                    comboBox_InputNum.SelectedIndex = i;
                    m_InputNumSelectedIndex = i;
                    break;
                }
            }
            // m_codeCount is updated before the two refresh calls, so anything they take from it
            // sees the read-back count.
            m_codeCount = codeCountTmp;
            ResettingDataAreaStatus();
            InitATLinkOfflineParam();
            this.Cursor = Cursors.Arrow;
            MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, 0);
        }
    }
}
