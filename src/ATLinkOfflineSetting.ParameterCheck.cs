/*
 * Validates the offline-project settings form and then starts the save to the device on a worker
 * thread. The OK-button handler runs its checks in a fixed order and stops at the first one that
 * fails. First it checks the project-file restrictions, then the device status. Next,
 * SaveParametersCheck(0) checks every input field, and at its end picks a storage area for each
 * loaded file. After that come the FAP and Slib checks, and only then is SendNewProjectThread
 * started. SaveParametersCheck works only on form controls and shared fields (m_listFileInfo,
 * m_codeCount, m_listFileStoragePos and others); it shows a message box and returns false at the
 * first problem.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// Returns true only when every check passes; each failing check shows one message box and
        /// returns at once, so the user sees one problem per attempt. A saveFlag of 0 is the call
        /// made from the OK button; it adds the duplicate-name check, the capacity check and the
        /// per-file size check, and assigns storage positions at the end. Any other value skips all
        /// four, so the method only checks fields. The checks that ask for confirmation (long file
        /// names, AP mode, FAP) return false when the user picks Cancel.
        /// </summary>
        private bool SaveParametersCheck(int saveFlag)
        {
            // The number of loaded files must be between 1 and 5; zero shows an error and six or
            // more shows a warning, and both cases return false.
            if (m_listFileInfo.Count == 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("MuliFile_No_File_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            else if (m_listFileInfo.Count > 5)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("MultiFile_Max_Number_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            // The project descriptor is required. Its length is checked next in bytes, not in
            // characters.
            if (string.IsNullOrEmpty(textBox_Descriptor.Text))
            {
                MessageBox.Show(label_ProjectDescriptor.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            // Counts bytes under Encoding.Default, so characters that encode to several bytes use
            // more of the 16-byte limit. A 16-letter ASCII name passes and a 17-letter one fails.
            byte[] bytes = System.Text.Encoding.Default.GetBytes(textBox_Descriptor.Text);
            if (bytes.Length > 16)
            {
                MessageBox.Show(label_ProjectDescriptor.Text + " " + CInfoStringName.GetInfoString("Info_Offline_Descriptor_Greater"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            // These checks apply only to a new save (saveFlag 0), because they compare against
            // projects and code areas that already exist.
            if (saveFlag == 0)
            {
                // The descriptor is compared exactly, with case counted, against the project_name
                // of every entry in m_listProjectExtraPara; any match rejects the save.
                for (int i = 0; i < m_listProjectExtraPara.Count; i++)
                {
                    if (m_listProjectExtraPara[i].project_name == textBox_Descriptor.Text)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("ATLink_Offline_ProjectDescriptor_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                        return false;
                    }
                }
                // New files plus code entries already stored must fit in m_codeCount areas. For
                // example, with m_codeCount 8 and 3 stored entries, 5 new files pass (8) but 6
                // fail (9).
                if (m_listFileInfo.Count + m_listCodePara.Count > m_codeCount)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_Offline_SA_NotEnough_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
            }
            // The loop runs two checks on each file: a size limit, which applies only for saveFlag
            // 0, and a file-name length check, which applies always.
            for (int i = 0; i < m_listFileInfo.Count; i++)
            {
                if (saveFlag == 0)
                {
                    var item = m_listFileInfo[i];
                    int iFileSize = item.FileSize;
                    // The per-file limit is 0x1000000 split evenly over m_codeCount areas. With
                    // m_codeCount 4, the limit is 0x400000 (4,194,304); a FileSize of 4,194,305 is
                    // rejected.
                    if (iFileSize > (0x1000000u / m_codeCount))
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("ATLink_Offline_SASize_NotEnough_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                        return false;
                    }
                }

                // The file-type string is measured in Encoding.Default bytes against
                // OFFLINE_FILENAME_DESCRIP_LENGTH. A name over the limit does not reject the save;
                // it only asks for confirmation, and Cancel aborts.
                byte[] filenameArray = System.Text.Encoding.Default.GetBytes(m_listFileInfo[i].LoadFileType);
                if (filenameArray.Length > OFFLINE_FILENAME_DESCRIP_LENGTH)
                {
                    if (MessageBox.Show("\"" + m_listFileInfo[i].LoadFileType + "\" " + CInfoStringName.GetInfoString("Info_Offline_Filename_Greater"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0) == DialogResult.Cancel)
                        return false;
                }
            }
            // A device type and a download interface must both be selected; SelectedIndex is -1
            // when nothing is chosen.
            if (comboBox_MCUDeviceType.SelectedIndex < 0)
            {
                MessageBox.Show(label_Device.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            if (comboBox_DownloadInterface_config.SelectedIndex < 0)
            {
                MessageBox.Show(label1label_DownloadInterface_config.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            // The download-count limit is checked only when its checkbox is ticked. The text must
            // be non-empty and numeric before it is converted.
            if (checkBox_DownloadTimes.Checked)
            {
                if (string.IsNullOrEmpty(textBox_DownloadTimes.Text))
                {
                    MessageBox.Show(checkBox_DownloadTimes.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (!ShareParameter.IsNumbers(textBox_DownloadTimes.Text))
                {
                    MessageBox.Show(checkBox_DownloadTimes.Text + " " + CInfoStringName.GetInfoString("Input_Numbers_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                UInt32 iDownloadTime = ShareParameter.StringToUInt32(textBox_DownloadTimes.Text, AT32WB415_OFFLINE_INDEX);
                // iDownloadTime is unsigned, so the first test catches only zero. The accepted
                // range is 1 through 3,999,999.
                if ((iDownloadTime <= 0) || (iDownloadTime >= 4000000))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DownloadTimes_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
            }
            // These checks apply only to MCUs that GetMCUIndexFromSerialsName and MCUHaveFAPLevel2
            // report as supporting FAP level 2. With FAP enabled, a level must be chosen.
            if (MCUHaveFAPLevel2(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                if (cbox_EnableFAP.Checked)
                {
                    if (comboBox_FAPLevel.SelectedIndex == -1)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("FAP_LevelChoose_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                        return false;
                    }
                }

                // AP-mode checks apply only when the first download interface entry (index 0) is
                // selected and the AP-mode box is ticked.
                if (comboBox_DownloadInterface_config.SelectedIndex == 0)
                {
                    if (checkBox_APMode.Checked)
                    {
                        if (string.IsNullOrEmpty(textBox_APModeKey.Text))
                        {
                            MessageBox.Show(checkBox_APMode.Text + " " + label_APModeKey.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                            return false;
                        }
                        if (!ShareParameter.IsHexadecimal(textBox_APModeKey.Text))
                        {
                            MessageBox.Show(checkBox_APMode.Text + " " + label_APModeKey.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                            return false;
                        }
                        // The key text must already be valid hexadecimal. Once parsed as base 16
                        // it must equal the fixed constant below, or the save is rejected.
                        UInt32 uiAPKey = ShareParameter.StringToUInt32(textBox_APModeKey.Text, 16);
                        if (uiAPKey != 0xA35F6D24u)
                        {
                            MessageBox.Show(checkBox_APMode.Text + " " + label_APModeKey.Text + " " + CInfoStringName.GetInfoString("APMode_key_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                            return false;
                        }
                        /* If enable APMode feature of serial download, It will warning again. */
                        if (MessageBox.Show(CInfoStringName.GetInfoString("Enable_APMode_Warning_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0) == DialogResult.Cancel)
                        {
                            return false;
                        }
                    }

                }
            }

            // When the flash-type combo is enabled, a flash type must be chosen and the address
            // text must be non-empty and hexadecimal.
            if (comboBoxFlashType.Enabled)
            {
                if ((comboBoxFlashType.SelectedIndex == -1) || (textBoxFLASHDA.Text == string.Empty))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("NOSPIM_TypeOrDA_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (string.IsNullOrEmpty(textBoxFLASHDA.Text))
                {
                    MessageBox.Show(label_SPIMDA.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (!ShareParameter.IsHexadecimal(textBoxFLASHDA.Text))
                {
                    MessageBox.Show(label_SPIMDA.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
            }


            // Each file's download address is passed to MultiFileDownloadAddrValidCheck in list
            // order; the first false result ends the whole check. No other message box is shown
            // here.
            for (int i = 0; i < m_listFileInfo.Count; i++)
            {
                bool m_bRet = false;
                m_bRet = MultiFileDownloadAddrValidCheck(m_listFileInfo[i]);
                if (m_bRet == false)
                    return false;
            }

            // With serial-number writing enabled, the address, current value and step must each be
            // non-empty and hexadecimal. After that the address goes through SNAddrValid, and then
            // a sector-clash check on its base-16 value, in that order.
            if (cbox_writeSN.Checked)
            {
                if (string.IsNullOrEmpty(textBox_SNAddr.Text))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + label_SNAddress.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (!ShareParameter.IsHexadecimal(textBox_SNAddr.Text))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + label_SNAddress.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (string.IsNullOrEmpty(textBox_SNNum.Text))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + label_CurrentSN.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (!ShareParameter.IsHexadecimal(textBox_SNNum.Text))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + label_CurrentSN.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (string.IsNullOrEmpty(textBox_SNStep.Text))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + label_SNStep.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (!ShareParameter.IsHexadecimal(textBox_SNStep.Text))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + label_SNStep.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                string strAddr = textBox_SNAddr.Text;
                if (!SNAddrValid(strAddr))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("SN_Addr_Invalid_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                // The clash check runs only after SNAddrValid has passed, so the hex conversion
                // here always gets text that was already checked as hexadecimal.
                if (!SNDownloadAddrSectorClashCheck((UInt32)(ShareParameter.StringToUInt32(strAddr, 16))))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("SN_Addr_SectorInvalid_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
            }

            // MAC writing follows the same pattern as the serial number. The MAC address field and
            // all six byte boxes must be non-empty and hexadecimal. Then MacAddrValid runs,
            // followed by the sector-clash check on the parsed address.
            if (cbox_writeMac.Checked)
            {
                if (string.IsNullOrEmpty(textBox_MacAddr.Text))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + textBox_MacAddr.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (!ShareParameter.IsHexadecimal(textBox_MacAddr.Text))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + textBox_MacAddr.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (string.IsNullOrEmpty(textBox_Mac1.Text) || string.IsNullOrEmpty(textBox_Mac2.Text) ||
                    string.IsNullOrEmpty(textBox_Mac3.Text) || string.IsNullOrEmpty(textBox_Mac4.Text) ||
                    string.IsNullOrEmpty(textBox_Mac5.Text) || string.IsNullOrEmpty(textBox_Mac6.Text))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + labelDeviceAddr.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (!(ShareParameter.IsHexadecimal(textBox_Mac1.Text) && ShareParameter.IsHexadecimal(textBox_Mac2.Text) &&
                    ShareParameter.IsHexadecimal(textBox_Mac3.Text) && ShareParameter.IsHexadecimal(textBox_Mac4.Text) &&
                    ShareParameter.IsHexadecimal(textBox_Mac5.Text) && ShareParameter.IsHexadecimal(textBox_Mac6.Text)))
                {
                    MessageBox.Show(tabPage_ATLinkSetting.Text + " " + labelDeviceAddr.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                string strAddr = textBox_MacAddr.Text;
                if (!MacAddrValid(strAddr))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Mac_Addr_Invalid_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (!MacDownloadAddrSectorClashCheck((UInt32)(ShareParameter.StringToUInt32(strAddr, 16))))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Mac_Addr_SectorInvalid_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
            }

            // User system data needs both a chosen path and loaded content. A path whose load
            // produced no data (m_UserSystemData is null) is rejected with a message separate from
            // the empty-path one.
            if (cbox_writeUserSystemData.Checked)
            {
                if (string.IsNullOrEmpty(m_UserSystemDataFilePath))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Path_Error"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (m_UserSystemData == null)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Failed"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            // OTP data works the same way: the file box must be filled and m_listWriteOTPData must
            // hold at least one entry.
            if (this.checkBox_WriteOTPData.Checked == true)
            {
                if (string.IsNullOrEmpty(this.textBox_OTPDataFile.Text))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_OTPData_Loadfile_Path_Error"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (m_listWriteOTPData.Count == 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_OTPData_Loadfile_Failed"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            // FAPMessageContinue is the last check before storage is assigned; when it returns
            // false the save is abandoned.
            if (FAPMessageContinue() == false)
                return false;

            // Storage areas are picked only after every other check has passed. A cancelled or
            // failed check therefore leaves the earlier positions alone.
            if (saveFlag == 0)
            {
                // Positions from an earlier attempt are cleared first; the current list is passed
                // to GetATLinkOneIdleStorageArea as an input for each file.
                m_listFileStoragePos.Clear();
                for (int i = 0; i < m_listFileInfo.Count; i++)
                {
                    // A return of 0xFF means no idle area is left. Files handled before that point
                    // keep the positions already set on them and added to m_listFileStoragePos.
                    byte j = GetATLinkOneIdleStorageArea(m_DataAreaValidFlag, m_listFileStoragePos, m_codeCount);
                    if (j == 0xFF)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("ATLink_Offline_SA_NotEnough_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                        return false;
                    }
                    // The element is copied out, changed and written back to the list, so the new
                    // StoreATLinkPosition is kept in m_listFileInfo. The files' list order sets
                    // the order in which areas are taken.
                    FileInfo fileextra = m_listFileInfo[i];
                    m_listFileStoragePos.Add(j);
                    fileextra.StoreATLinkPosition = j;
                    m_listFileInfo[i] = fileextra;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts the save. The checks run on the UI thread in a fixed order, and any failure
        /// returns without starting the worker thread.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            InitProgressBarAndInfo();

            // In project-file mode the restriction fields are loaded from their _projectFileMode
            // copies. Otherwise they are cleared, so a restriction from an earlier project-file
            // load does not carry over to a normal save.
            if (m_projectFileMode == true)
            {
                only_oneATLink_flag = only_oneATLink_flag_projectFileMode;
                str_ATLink_SN = str_ATLink_SN_projectFileMode;
                str_ATLink_AIN = str_ATLink_AIN_projectFileMode;
                only_oneDownload_flag = only_oneDownload_flag_projectFileMode;
                str_oneDownloadKey = str_oneDownloadKey_projectFileMode;

                bool canDownload = false;
                // The connected device reports whether it supports one-time download. A project
                // that needs that feature is refused when the device reports no support, and the
                // reason is also shown in red in the status area.
                m_CLinkInterface.ATLINKGetProjectOneDownloadFunc(out canDownload);
                if ((canDownload == false) && (only_oneDownload_flag == true))
                {
                    SetOprationInfo(CInfoStringName.GetInfoString("ProjectFile_SaveOneATLink_NotSupport_Error_Info"));
                    SetOperationInfoColor(Color.Red);
                    MessageBox.Show(CInfoStringName.GetInfoString("ProjectFile_SaveOneATLink_NotSupport_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return;
                }
                // A project tied to one unit must be saved to the unit whose serial number matches
                // str_ATLink_SN exactly; the expected number is added to the message.
                if (only_oneATLink_flag == true)
                {
                    if (ShareParameter.ATLinkSerialsNumber != str_ATLink_SN)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("ProjectFile_SaveOneATLink_Error_Info") + " " + str_ATLink_SN, CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                        return;
                    }
                }
                if (only_oneDownload_flag == true)
                {
                    // The AIN match is checked only for project files of version 4 or later. Older
                    // files with one-time download skip this check.
                    if (m_projectFileVersion >= 4)
                    {
                        if (ShareParameter.ATLinkAINNumber != str_ATLink_AIN)
                        {
                            MessageBox.Show(CInfoStringName.GetInfoString("ProjectFile_SaveOneDownload_AIN_Error_Info") + " " + str_ATLink_AIN, CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                            return;
                        }
                    }
                }
            }
            else
            {
                only_oneATLink_flag = false;
                str_ATLink_SN = string.Empty;
                str_ATLink_AIN = string.Empty;
                only_oneDownload_flag = false;
                str_oneDownloadKey = string.Empty;
            }

            // The device status is checked before the form fields. SaveParametersCheck(0) then
            // validates the fields and fills m_listFileStoragePos, which the worker thread runs
            // with.
            if (ATLinkStatusCheck() == false)
                return;

            if (SaveParametersCheck(0) == false)
                return;

            // The FAP checks run after storage has been assigned. For MCUs that
            // MCUFAPLevel2CanNotDisable reports true, an extra FAPLevelWarning confirmation comes
            // before FAPLevelCheck.
            if (MCUHaveFAPLevel2(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                if (MCUFAPLevel2CanNotDisable(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
                {
                    if (FAPLevelWarning() == false)
                    {
                        return;
                    }
                }
                if (FAPLevelCheck() == false)
                {
                    return;
                }
            }

            // Slib checks are skipped when the selected MCU maps to index 0. Disabling and
            // enabling are checked independently, so both can run when both boxes are ticked.
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) != 0)
            {
                if (checkBox_DisableSlib.Checked)
                {
                    if (DisableSlibParamCheck() == false)
                        return;
                }
                if (checkBox_EnableSlib.Checked)
                {
                    // SaveParametersCheck has already rejected a negative device-type index, so on
                    // this path the enable-Slib check runs whenever its box is ticked.
                    if (comboBox_MCUDeviceType.SelectedIndex >= 0)
                    {
                        if (EnableSlibParameterCheck() == false)
                            return;
                    }
                }
            }
            Control.CheckForIllegalCrossThreadCalls = false;
            Thread myThread = null;
            // The save runs on a new thread so the UI thread returns from the click. The thread
            // copies the UI thread's culture and UI culture so that localized strings and number
            // formats match the form. It is set to a single-threaded apartment before Start, since
            // SetApartmentState is only allowed before the thread starts.
            myThread = new Thread(SendNewProjectThread);
            myThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            myThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            myThread.SetApartmentState(ApartmentState.STA);
            myThread.Start();
        }
    }
}
