/*
 * Builds one offline-programming project record from the settings form and sends it to the probe,
 * then supports the rest of the project editor around that send. SendNewProjectThread reads nearly
 * every control into a CODE_PARA, uses the file-list helpers for the BLE state and CRC, and calls
 * SendNewProjectSetting. It wraps that call in synchronous Invoke calls that disable and then
 * re-enable the controls. The add, delete and select handlers reset or reload the form state that
 * this send later reads, including m_listFileInfo, m_UserSystemData and the key strings. The Set*
 * methods at the end let any thread update the status labels and progress bars by posting the
 * change to the window's thread, and several of them cache the last value so repeated calls skip
 * redundant control writes.
 */
using System;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using Microsoft.Win32;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : System.Windows.Forms.Form
    {

        /// <summary>
        /// Fills a new CODE_PARA from the form and sends it once; it changes controls only through
        /// Invoke, so it can run on a worker thread. Some checks, such as a too-high BMaxNum,
        /// missing user system data or an empty OTP list, return before anything is sent and show
        /// no message.
        /// </summary>
        private void SendNewProjectThread()
        {
            CODE_PARA cp = new CODE_PARA();  //每次发送更新一个
            byte[] bData;
            int icount, index;
            byte i;
            uint tempvalue;
            int tempIndex;
            bool sendResult;
            byte resultValue;
            byte remapFlag;

            // With several files the record is marked as a multi-image project, 0xb0 plus BMaxNum
            // plus 1, and must stay within 0xb0 to 0xbf; for example BMaxNum 2 gives 0xb3, while
            // BMaxNum 15 gives 0xc0 and the send is abandoned. One file, or none, uses the
            // single-image marker 0xa0. The delete handler relies on these same two ranges.
            if (m_listFileInfo.Count > 1)
            {
                resultValue = (byte)(0xb0 + BMaxNum + 1);
                if (resultValue > 0xbf)
                    return;
                cp.para_valid = resultValue;
                cp.para_cnt = (byte)m_listFileInfo.Count;  //此图片的个数
                cp.para_sequence = 0;          //此图片的序列号
            }
            else
            {
                cp.para_valid = 0xa0;
                cp.para_cnt = 1;  //此图片的个数
                cp.para_sequence = 0;          //此图片的序列号
            }

            // Key strings are read as hex, two characters per byte, starting with the first byte.
            // A string that is too short leaves the remaining bytes at zero, so "1A2B" in a
            // four-byte key gives 1A 2B 00 00. Convert.ToByte throws on a pair that is not valid
            // hex. When the flag is off, both keys are all zero.
            if (only_oneDownload_flag == false)
            {
                for (i = 0; i < cp.one_download_key.Length; i++)
                    cp.one_download_key[i] = 0;
                for (i = 0; i < cp.ATLink_AID_key.Length; i++)
                    cp.ATLink_AID_key[i] = 0;
            }
            else
            {
                for (i = 0; i < cp.one_download_key.Length; i++)
                {
                    if (str_oneDownloadKey.Length >= ((i + 1) * 2))
                        cp.one_download_key[i] = Convert.ToByte(str_oneDownloadKey.Substring(i * 2, 2), 16);
                    else
                        cp.one_download_key[i] = 0;
                }

                for (i = 0; i < cp.ATLink_AID_key.Length; i++)
                {
                    if (str_ATLink_AIN.Length >= ((i + 1) * 2))
                        cp.ATLink_AID_key[i] = Convert.ToByte(str_ATLink_AIN.Substring(i * 2, 2), 16);
                    else
                        cp.ATLink_AID_key[i] = 0;
                }
            }

            if (only_oneATLink_flag == false)
            {
                for (i = 0; i < cp.ATLink_SN_key.Length; i++)
                    cp.ATLink_SN_key[i] = 0;
            }
            else
            {
                for (i = 0; i < cp.ATLink_SN_key.Length; i++)
                {
                    if (str_ATLink_SN.Length >= ((i + 1) * 2))
                        cp.ATLink_SN_key[i] = Convert.ToByte(str_ATLink_SN.Substring(i * 2, 2), 16);
                    else
                        cp.ATLink_SN_key[i] = 0;
                }
            }

            // The descriptor is a fixed 16-byte field and is cleared first, so a shorter name is
            // padded with zeros.
            for (i = 0; i < 16; i++)
            {
                cp.project_descriptor_name[i] = 0;
            }

            bData = Encoding.Default.GetBytes(textBox_Descriptor.Text);
            icount = bData.Length;
            index = 0;

            // A name longer than 16 bytes keeps its last 16 bytes, not its first; a 20-byte name
            // starts copying at index 4 and copies bytes 4 through 19.
            if (icount > 16)
            {
                icount = 16;
                index = bData.Length - 16;
            }

            for (i = 0; i < icount; i++, index++)
            {
                cp.project_descriptor_name[i] = bData[index];
            }

            if (cbox_writeSN.Checked)
                cp.sn_flag = 1;
            else
                cp.sn_flag = 0;
            // The SN address, start value and step are read as hex text, whatever the write-SN
            // checkbox says.
            cp.sn_addr = ShareParameter.StringToUInt32(textBox_SNAddr.Text, 16);
            cp.sn_initial_val = ShareParameter.StringToUInt32(textBox_SNNum.Text, 16);
            cp.sn_inc_val = ShareParameter.StringToUInt32(textBox_SNStep.Text, 16);

            if (cbox_writeMac.Checked)
                cp.mac_flag = 1;
            else
                cp.mac_flag = 0;
            cp.mac_initial_addr = ShareParameter.StringToUInt32(textBox_MacAddr.Text, 16);
            // The six MAC boxes are hex octets packed into one 48-bit value, with Mac1 as the most
            // significant; 00 11 22 33 44 55 gives 0x001122334455.
            cp.mac_initial_val = (ShareParameter.StringToUInt64(textBox_Mac1.Text, 16) << 40) +
                                 (ShareParameter.StringToUInt64(textBox_Mac2.Text, 16) << 32) +
                                 (ShareParameter.StringToUInt64(textBox_Mac3.Text, 16) << 24) +
                                 (ShareParameter.StringToUInt64(textBox_Mac4.Text, 16) << 16) +
                                 (ShareParameter.StringToUInt64(textBox_Mac5.Text, 16) << 8) +
                                 (ShareParameter.StringToUInt64(textBox_Mac6.Text, 16));
            cp.mac_auto_inc = (byte)(cbox_AutoIncrease.Checked ? 1 : 0);

            // The download limit is read as decimal text; with the limit off, the field is sent as
            // all ones, 0xffffffff.
            if (checkBox_DownloadTimes.Checked)
                cp.limited_times = ShareParameter.StringToUInt32(textBox_DownloadTimes.Text, 10);
            else
                cp.limited_times = 0xffffffff;


            // Writing user system data needs a file already loaded by
            // btn_OpenUserSystemDataFile_Click; if none is loaded, the whole send stops here.
            if (cbox_writeUserSystemData.Checked)
            {
                if (m_UserSystemData == null)
                    return;
            }

            // The OTP area starts at the first entry's address and counts 32 bytes per entry, so
            // three entries give 96 bytes; an empty list stops the send.
            if (checkBox_WriteOTPData.Checked)
            {
                if (m_listWriteOTPData.Count == 0)
                    return;
                cp.otp_enable = 0x01;
                cp.otp_start_addr = m_listWriteOTPData[0].PartAddress;
                cp.otp_size = (uint)(m_listWriteOTPData.Count * 32);
            }
            else
            {
                cp.otp_enable = 0;
                cp.otp_start_addr = 0;
                cp.otp_size = 0;
            }

            // The device ID is looked up by MCU series, from the series name, and then by the
            // device combo index, so both combos must have a selection.
            cp.mcu_type = ShareParameter.DeviceIDList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
            // Erase option index 0 maps to 0 and index 2 maps to 3; index 1, and any other index
            // including -1, maps to 1.
            if (comboBox_EraseOption.SelectedIndex == 0)
                cp.erase_option = 0;
            else if (comboBox_EraseOption.SelectedIndex == 2)  //RetainCB
                cp.erase_option = 3;
            else
                cp.erase_option = 1;

            if (checkBoxVerify.Checked)
                cp.verify_option = 1;
            else
                cp.verify_option = 0;

            // FAP level 2 is sent only when the MCU series supports it and the second level is
            // chosen; every other enabled case sends level 1.
            if (cbox_EnableFAP.Checked)
            {
                if (MCUHaveFAPLevel2(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
                {
                    if (comboBox_FAPLevel.SelectedIndex == 0)
                        cp.FAP_Enable = 1;
                    else if (comboBox_FAPLevel.SelectedIndex == 1)
                        cp.FAP_Enable = 2;
                    else
                        cp.FAP_Enable = 1;
                }
                else
                    cp.FAP_Enable = 0x01;
            }
            else
                cp.FAP_Enable = 0x00;
            // The AP mode key is one 32-bit hex value split into four bytes, most significant
            // first, so "12345678" gives 12 34 56 78. When AP mode is off, or the MCU has no AP
            // mode, the key is FF FF FF FF.
            if (MCUHaveAPMode(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                if (checkBox_APMode.Checked)
                {
                    tempvalue = ShareParameter.StringToUInt32(textBox_APModeKey.Text, 16);  //十六进制
                    cp.sys_APMode_key[0] = (byte)((tempvalue & 0xff000000) >> 24);
                    cp.sys_APMode_key[1] = (byte)((tempvalue & 0xff0000) >> 16);
                    cp.sys_APMode_key[2] = (byte)((tempvalue & 0xff00) >> 8);
                    cp.sys_APMode_key[3] = (byte)(tempvalue & 0xff);
                }
                else
                {
                    cp.sys_APMode_key[0] = 0xff;
                    cp.sys_APMode_key[1] = 0xff;
                    cp.sys_APMode_key[2] = 0xff;
                    cp.sys_APMode_key[3] = 0xff;
                }
            }
            else
            {
                cp.sys_APMode_key[0] = 0xff;
                cp.sys_APMode_key[1] = 0xff;
                cp.sys_APMode_key[2] = 0xff;
                cp.sys_APMode_key[3] = 0xff;
            }

            // The reset mode is the raw combo index; an unselected combo, -1, becomes 0xFF under
            // the unchecked byte cast.
            cp.reset_mode = (byte)comboBox_ResetOption.SelectedIndex;
            if (checkBox_ResetRun.Checked)
                cp.reset_and_run_option = 0x01;
            else
                cp.reset_and_run_option = 0x00;

            
            if (checkBox_EncryptionTransmit.Checked)
                cp.Encryption_flag = 0x01;
            else
                cp.Encryption_flag = 0x00;

            if (cbox_writeUserSystemData.Checked)
                cp.opt_data_flag = 1;
            else
                cp.opt_data_flag = 0;

            // The SPIM size text is read as the decimal number before "MB", in mebibytes, so
            // "16MB" gives 16 * 1024 * 1024 = 16777216 bytes; with no selection the size is 0.
            if (comboBox_SPIMSize.SelectedIndex == -1)
                cp.spim_size = 0;
            else
            {
                string str = comboBox_SPIMSize.SelectedItem.ToString();
                cp.spim_size = ShareParameter.StringToUInt32(str.Substring(0, str.IndexOf("MB")), 10) * 1024 * 1024;
            }

            for (i = 0; i < 16; i++)
            {
                cp.spim_descriptor_name[i] = 0;
            }

            // The flash type name is copied into the 16-byte field one char per byte, keeping only
            // each char's low 8 bits and at most 16 chars.
            if (comboBoxFlashType.SelectedIndex != -1)
            {
                char[] tt =comboBoxFlashType.SelectedItem.ToString().ToArray();
                for (i = 0; i < tt.Length; i++)
                {
                    if (i >= 16)
                        break;
                    cp.spim_descriptor_name[i] = (byte)tt[i];
                }
            }

            // resultValue is reused here as the flash type code from TypeValue; it defaults to 1
            // when no flash type is selected.
            index = comboBoxFlashType.SelectedIndex;
            if (index >= 0)
                resultValue = (byte)TypeValue[index];
            else
                resultValue = 1;

            // The remap flag is set only when the remap-1 option is checked on series 0x01, 0x03,
            // 0x04 or AT32A403A_OFFLINE_INDEX, and the three listed device names are always sent
            // with 0.
            remapFlag = 0;
            if (radioButton_OffLineRemap1.Checked &&
                    ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 0x01) ||
                    (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 0x03) ||
                    (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A403A_OFFLINE_INDEX) ||
                    (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 0x04)))
            {
                string deviceName = comboBox_MCUDeviceType.Text.ToString();
                if ((deviceName == "AT32F413KCU7-4") || (deviceName == "AT32F413KBU7-4") || (deviceName == "AT32F413TBU7"))
                    remapFlag = 0;
                else
                    remapFlag = 1;
            }

            // spim_info packs the type code above two low bits, with the remap flag in bit 0; type
            // 2 with remap 1 gives (2 << 2) + 1 = 9.
            cp.spim_info = (byte)((resultValue << 2) + remapFlag);
            cp.spim_da = ShareParameter.StringToUInt32(textBoxFLASHDA.Text, 16);

            // Series index 0 never sends the SLIB-disable request, even when the box is checked.
            if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) != 0) && checkBox_DisableSlib.Checked)
            {
                cp.slib_disable_flag = 0x01;
                cp.slib_disable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Disable.Text, 16);
            }
            else
            {
                cp.slib_disable_flag = 0x00;
                cp.slib_disable_password = 0;
            }

            // tempvalue is reused for the device's flash size, and tempIndex is the absolute
            // sector where the sector combos begin. Each sector sent is the combo index plus
            // tempIndex, so tempIndex 2 with start index 5 sends sector 7.
            tempvalue = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
            tempIndex = GetSlibBeginSector(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), tempvalue);

            // On series 0x01, 0x03, 0x04 and AT32A403A, choosing the last data-sector item sends
            // the marker 0x7ff instead of a sector number. The system-area SLIB fields stay zero.
            if (((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 0x01) ||
                    (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 0x03) ||
                    (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A403A_OFFLINE_INDEX) ||
                    (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 0x04)) && checkBox_EnableSlib.Checked)
            {
                cp.slib_enable_flag = 0x01;
                cp.slib_enable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                cp.slib_startsector = (ushort)(comboBox_StartSector.SelectedIndex + tempIndex);
                if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                    cp.slib_startdatasector = 0x7ff;
                else
                    cp.slib_startdatasector = (ushort)(comboBox_StartDataSector.SelectedIndex + tempIndex);
                cp.slib_endsector = (ushort)(comboBox_EndSector.SelectedIndex + tempIndex);
                cp.slib_sys_enable = 0;
                cp.slib_sys_startdatasector = 0;
            }
            else if (((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 0x06) ||
                    (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 0x07)) && checkBox_EnableSlib.Checked)
            {
                cp.slib_enable_flag = 0x01;
                cp.slib_enable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                cp.slib_startsector = (ushort)(comboBox_StartSector.SelectedIndex + tempIndex);
                if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                    cp.slib_startdatasector = 0xffff;
                else
                    cp.slib_startdatasector = (ushort)(comboBox_StartDataSector.SelectedIndex + tempIndex);
                cp.slib_endsector = (ushort)(comboBox_EndSector.SelectedIndex + tempIndex);
                cp.slib_sys_enable = 0;
                cp.slib_sys_startdatasector = 0;
            }
            else if (MCUHaveAPMode(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)) && checkBox_EnableSlib.Checked)
            {
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                {
                    cp.slib_enable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                    cp.slib_enable_flag = 0x01;
                    cp.slib_startsector = (ushort)(comboBox_StartSector.SelectedIndex + tempIndex);
                    if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                        cp.slib_startdatasector = 0x7ff;
                    else
                        cp.slib_startdatasector = (ushort)(comboBox_StartDataSector.SelectedIndex + tempIndex);
                    cp.slib_endsector = (ushort)(comboBox_EndSector.SelectedIndex + tempIndex);
                    cp.slib_sys_enable = 0;
                    cp.slib_sys_startdatasector = 0;
                }
                else if (comboBox_SlibPosInMCU.SelectedIndex == 1)
                {
                    // In the system-area case the password is still read, although
                    // slib_enable_flag stays 0 and the main-flash sectors are zeroed.
                    cp.slib_enable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                    cp.slib_enable_flag = 0;
                    cp.slib_startsector = 0;
                    cp.slib_startdatasector = 0x0000;
                    cp.slib_endsector = 0;
                    cp.slib_sys_enable = 1;
                    if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                        cp.slib_sys_startdatasector = 0x0ff;
                    else
                        cp.slib_sys_startdatasector = (byte)comboBox_StartDataSector.SelectedIndex;
                }
                else
                {
                    cp.slib_enable_flag = 0;
                    cp.slib_enable_password = 0;
                    cp.slib_startsector = 0;
                    cp.slib_startdatasector = 0x000;
                    cp.slib_endsector = 0;
                    cp.slib_sys_enable = 0; 
                    cp.slib_sys_startdatasector = 0x000;
                }
            }
            else
            {
                cp.slib_enable_flag = 0;
                cp.slib_enable_password = 0;
                cp.slib_startsector = 0;
                cp.slib_startdatasector = 0x000;
                cp.slib_endsector = 0;
                cp.slib_sys_enable = 0;
                cp.slib_sys_startdatasector = 0x000;
            }

            // Only interface index 1 selects port 1; index 0, no selection and any other index all
            // give port 0.
            if (comboBox_DownloadInterface_config.SelectedIndex == 0)
                cp.port_select = 0;
            else if (comboBox_DownloadInterface_config.SelectedIndex == 1)
                cp.port_select =1;
            else
                cp.port_select = 0;

            cp.otp2_length = (uint)GetMCUUserSystemDataLength();
            // spi_ble_state tells whether any file goes to BLE flash and whether all of them do
            // (see GetDownloadFileinBLEState).
            cp.spi_ble_state = GetDownloadFileinBLEState();

            // The BLE erase option is the combo index plus one, 1 to 3, with 0 meaning no
            // selection; the AddProject handler presets index 1, which sends 2.
            if (comboBox_BLE_EraseOptions.SelectedIndex == 0)
                cp.spi_ble_erase_option = 0x01;
            else if (comboBox_BLE_EraseOptions.SelectedIndex == 1)
                cp.spi_ble_erase_option = 0x02;
            else if (comboBox_BLE_EraseOptions.SelectedIndex == 2)  //RetainCB
                cp.spi_ble_erase_option = 0x03;
            else
                cp.spi_ble_erase_option = 0;

            if (checkBox_BLE_EnableFAP.Checked)
                cp.spi_ble_protect = 0x01;
            else
                cp.spi_ble_protect = 0;
            // The BLE image CRC is computed only when at least one file targets BLE, since
            // building it scans the whole BLE flash image.
            if (cp.spi_ble_state != 0)
                cp.spi_ble_crc = GetDownloadFileinBLECRC();
            else
                cp.spi_ble_crc = 0;
            

            // The flag stays set only while SendNewProjectSetting runs and is cleared at the end
            // whatever the result. Because Invoke waits for the window's thread, the controls are
            // disabled before the send starts and re-enabled before the result is handled.
            m_SendNewProjectMode = true;
            Invoke(new dSetControl(() => SendProjectControlStatus(false)));
            sendResult = SendNewProjectSetting(cp);
            Invoke(new dSetControl(() => SendProjectControlStatus(true)));
            
            // On failure nothing further is shown here. On success the descriptor becomes the
            // current project name, and the ServiceNotification option lets the message box be
            // shown from this thread without an owner window.
            if (sendResult)
            {
                m_CurrentProjectName = textBox_Descriptor.Text;
                // On success the project list is reloaded from the probe, so the new project
                // appears in it. The controls are changed on the window's thread, as Mono needs.
                Invoke(new dSetControl(() => { InitATLinkOfflineCodeConfig(m_codeCount); UpdataDataAreaStatus(); }));
                System.Windows.Forms.MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                                                                 MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                                 MessageBoxDefaultButton.Button1,
                                                                 MessageBoxOptions.ServiceNotification);
                SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Success_Info"));
                SetOperationInfoColor(Color.Green);
            }
            
            m_SendNewProjectMode = false;
        }

        /// <summary>
        /// Returns true if at least one file has bit 0x08 set in FileInMemoPos, the marker this
        /// file uses for BLE-targeted files; an empty list gives false.
        /// </summary>
        private bool IsDownloadFileinBLE()
        {
            bool isBleState = false;
            bool isMCUState = false;
            int i;
            for (i = 0; i < m_listFileInfo.Count; i++)
            {
                if ((m_listFileInfo[i].FileInMemoPos & 0x08) == 0x08)
                {
                    isBleState = true;
                }
                else
                {
                    isMCUState = true;
                }
            }

            return isBleState;
        }

        /// <summary>
        /// Returns true if at least one file lacks the BLE bit, or if SN writing is checked, since
        /// the SN always goes to the MCU. An empty list with SN unchecked gives false.
        /// </summary>
        private bool IsDownloadFileinATMCU()
        {
            bool isBleState = false;
            bool isMCUState = false;
            int i;
            for (i = 0; i < m_listFileInfo.Count; i++)
            {
                if ((m_listFileInfo[i].FileInMemoPos & 0x08) == 0x08)
                {
                    isBleState = true;
                }
                else
                {
                    isMCUState = true;
                }
            }

            if (cbox_writeSN.Checked)
                isMCUState = true;

            return isMCUState;
        }
        /// <summary>
        /// Builds the state byte from the same scan. Bit 0 means some file targets BLE and bit 1
        /// means every file does. Two BLE files give 3, one BLE and one MCU file give 1, and an
        /// empty list or MCU-only files give 0.
        /// </summary>
        private byte GetDownloadFileinBLEState()
        {
            byte bleState = 0;
            bool isBleState = false;
            bool isMCUState = false;
            int i;
            for (i = 0; i < m_listFileInfo.Count; i++)
            {
                if ((m_listFileInfo[i].FileInMemoPos & 0x08) == 0x08)
                {
                    isBleState = true;
                }
                else
                {
                    isMCUState = true;
                }
            }

            if (isBleState)
                bleState += 1;
            if (isBleState && (isMCUState == false))
                bleState += 2;
            return bleState;
        }

        /// <summary>
        /// Recreates the BLE flash contents to checksum them. A buffer the size of the BLE flash is
        /// filled with 0xFF, and each part of each BLE-targeted file is copied in at its
        /// PartStartAddress. Bytes past the end of the buffer are dropped, and where parts overlap,
        /// the later part overwrites the earlier one.
        /// </summary>
        private uint GetDownloadFileinBLECRC()
        {
            uint crcValue=0xffffffff;
            int filecount = (int)ShareParameter.AT32_WB415_BLE_FLASH_SIZE;
            byte[] checkdata=new byte[filecount];
            uint readFileOffsetAddr;
            int i, j, k;

            for (i = 0; i < filecount; i++)
                checkdata[i] = 0xff;

            readFileOffsetAddr = 0;
            for (i = 0; i < m_listFileInfo.Count; i++)
            {
                readFileOffsetAddr += (uint)m_listFileInfo[i].FileSize;
                //判断是否下载到BLE中
                if ((m_listFileInfo[i].FileInMemoPos & 0x08) == 0x08)
                {
                    for (j = 0; j < m_listFileInfo[i].partInfo.Count; j++)
                    {
                        uint flashoffset = m_listFileInfo[i].partInfo[j].PartStartAddress;
                        for (k = 0; k < m_listFileInfo[i].partInfo[j].PartSize; k++)
                        {
                            if (flashoffset < checkdata.Length)
                                checkdata[flashoffset++] = m_listFileInfo[i].partInfo[j].pData[k];
                            else
                                break;
                        }
                    }
                }
            }

            // The CRC runs over the whole buffer, including the 0xFF gaps, starting from
            // 0xffffffff, and HigBitToLowBit is then applied to the result before it is returned.
            m_CLinkInterface.GetCRCCode(checkdata, filecount, ref crcValue);
            crcValue = m_CLinkInterface.HigBitToLowBit(crcValue);
            return crcValue;
        }
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        //用户系统数据
        private void btn_OpenUserSystemDataFile_Click(object sender, EventArgs e)
        {
            // Picking a file that cannot be read sets m_UserSystemData to null, which discards any
            // data loaded before, and returns early, so checkBox_runCanBeEnable runs only after a
            // cancel or a successful load.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "All FIles(*.*)|*.*|Bin Files(*.bin)|*.bin|Hex Files(*.hex)|*.hex"; //设置要选择的文件的类型
            if (openFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                m_UserSystemData = ReadUserSystemDataFromFile_ATLinkOffline(openFileDialog1.FileName);
                if (m_UserSystemData == null)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Failed"),
                        CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                m_UserSystemDataFilePath = openFileDialog1.FileName;
                txt_UserSystemDataFile.Text = ShareParameter.FilePathLengthProcess(openFileDialog1.FileName, 60);
                // A successful load ticks the write box itself, so SendNewProjectThread will
                // include the data.
                cbox_writeUserSystemData.Checked = true;
            }
            checkBox_runCanBeEnable();
        }

        /// <summary>
        /// Reads up to 2048 bytes into a buffer prefilled with 0xFF, so unread bytes stay erased.
        /// The result is 4096 bytes, with each byte followed by its bitwise complement: 0x5A
        /// becomes 5A A5 and an unwritten 0xFF becomes FF 00. Returns null when the read fails.
        /// </summary>
        public byte[] ReadUserSystemDataFromFile_ATLinkOffline(string filePath)
        {
            byte[] bufferData=new byte[2048];
            int i;
            for (i = 0; i < 2048; i++)
            {
                bufferData[i] = 0xff;
            }
            if (CUserSystemData.ReadUserSystemDataFromFile(filePath, bufferData))
            {
                byte[] rebuffer = new byte[4096];
                for (i = 0; i < 2048; i++)
                {
                    rebuffer[i * 2] = bufferData[i];
                    rebuffer[(i * 2) + 1] = (byte)(~bufferData[i]);
                }
                return rebuffer;
            }
            return null;
        }

        /// <summary>
        /// Clears the current project name before the selected project's parameters are shown, so
        /// the name is set again only after a successful send.
        /// </summary>
        private void comboBox_ProjectName_SelectionChangeCommitted(object sender, EventArgs e)
        {
            m_CurrentProjectName = String.Empty;
            UpdataProjectParamDisplay(comboBox_ProjectName.SelectedIndex);
            ProjectFileOpendEnableControl();
        }

        /// <summary>
        /// Deletes the selected project on the probe. A single-image project, 0xa0, passes its
        /// first code list area position as the offset, while a multi-image project, 0xb0 to 0xbf,
        /// passes the number of positions. Records with any other marker send no delete command but
        /// still reach the reload below.
        /// </summary>
        private void button_DeleteProject_Click(object sender, EventArgs e)
        {
            int mod;
            mod = comboBox_ProjectName.SelectedIndex;
            //判断选取有效性
            if (mod == -1)
                return;

            //判断ATLink活动状态
            if (ATLinkStatusCheck() == false)
                return;

            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_DeleteOperation_Info"),
                                CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                return;

            this.Cursor = Cursors.WaitCursor;

            int i;
            byte offset, state;
            for (i = 0; i < m_listProjectPara.Count; i++)
            {
                if (i == mod)
                {
                    if (m_listProjectPara[i].para_valid == 0xa0)
                    {
                        offset = m_listProjectExtraPara[i].code_ListAreaPos[0];
                        state = m_CLinkInterface.ATLINKDeleteOfflineConfIndex(m_listProjectPara[i].para_valid, offset);
                        // A nonzero status from the probe restores the cursor and reports the
                        // error, and the project list is not reloaded.
                        if (0 != state)
                        {
                            this.Cursor = Cursors.Arrow;
                            OperationResultErrorInfo(state, CInfoStringName.GetInfoString("ATLink_DeleteConf_Failed_Info"), false);
                            return;
                        }
                    }
                    else if (m_listProjectPara[i].para_valid >= 0xb0 && m_listProjectPara[i].para_valid <= 0xbf)
                    {
                        offset = (byte)m_listProjectExtraPara[i].code_ListAreaPos.Count;
                        state = m_CLinkInterface.ATLINKDeleteOfflineConfIndex(m_listProjectPara[i].para_valid, offset);
                        if (0 != state)
                        {
                            this.Cursor = Cursors.Arrow;
                            OperationResultErrorInfo(state, CInfoStringName.GetInfoString("ATLink_DeleteConf_Failed_Info"), false);
                            return;
                        }
                    }
                    break;
                }
            }

            // Reloads the project parameters from the probe, so the list and its indices match
            // what remains after the delete.
            InitATLinkOfflineParam();
            this.Cursor = Cursors.Arrow;
            MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeleteConf_Success_Info"),
                                CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Shows or hides the FAP level and AP mode controls together and always resets the FAP
        /// level to its first entry. The AP mode controls are enabled only while download interface
        /// index 0 is selected.
        /// </summary>
        private void SpecialParamDisplay_MCU_TypeEflash(bool dispFlag)
        {
            comboBox_FAPLevel.Visible = dispFlag;
            comboBox_FAPLevel.SelectedIndex = 0;
            checkBox_APMode.Visible = dispFlag;
            label_APModeKey2.Visible = dispFlag;
            textBox_APModeKey.Visible = dispFlag;
            label_APModeKey.Visible = dispFlag;
            if(comboBox_DownloadInterface_config.SelectedIndex== 0)  //引脚
            {
                checkBox_APMode.Enabled = true;
                label_APModeKey2.Enabled = true;
                textBox_APModeKey.Enabled = true;
                label_APModeKey.Enabled = true;
            }
            else
            {
                checkBox_APMode.Enabled = false;
                label_APModeKey2.Enabled = false;
                textBox_APModeKey.Enabled = false;
                label_APModeKey.Enabled = false;
            }

        }

        /// <summary>
        /// Resets the form to a blank new project. It clears the file list, user system data, the
        /// key strings and the MCU selection, and sets defaults such as verify on, erase index 1
        /// and the SN values 08010000, 00000001 and 00000001. The SLIB, MAC, OTP and SPIM controls
        /// are disabled until an MCU is chosen.
        /// </summary>
        private void button_AddProject_Click(object sender, EventArgs e)
        {
            EnableAddProject();
            textBox_Descriptor.Text = String.Empty;
            m_addProjectMode = true;
            m_projectFileVersion = 0;
            comboBox_EraseOption.SelectedIndex = 1;
            comboBox_BLE_EraseOptions.SelectedIndex = 1;

            m_projectFileMode = false;
            only_oneATLink_flag = false;
            str_ATLink_SN = String.Empty;
            str_ATLink_AIN = String.Empty;
            only_oneDownload_flag = false;
            str_oneDownloadKey = String.Empty;

            SetProjectFileStatusInfo1(string.Empty);
            SetProjectFileStatusInfo2(string.Empty);
            InitProgressBarAndInfo();

            comboBox_MCUType.SelectedIndex = -1;
            comboBox_MCUDeviceType.Items.Clear();
            comboBox_MCUDeviceType.SelectedIndex = -1;

            SlibParamDisplayControl(false, false);
            SpecialParamDisplay_MCU_TypeEflash(false);
            comboBox_DownloadInterface_config.SelectedIndex = 0;

            listView_MultiFileList.Items.Clear();
            //删文件列表
            m_listFileInfo.Clear();

            txt_UserSystemDataFile.Text = String.Empty;
            m_UserSystemDataFilePath = string.Empty;
            m_UserSystemData = null;
            cbox_writeUserSystemData.Checked = false;

            checkBox_EncryptionTransmit.Enabled = true;
            checkBox_EncryptionTransmit.Checked = false;
            cbox_EnableFAP.Checked = false;
            checkBox_ResetRun.Checked = false;
            checkBox_ResetRun.Enabled = true;
            checkBox_DownloadTimes.Checked = false;
            checkBoxVerify.Checked = true;
            cbox_writeSN.Checked = false;
            textBox_DownloadTimes.Text = String.Empty;
            comboBoxFlashType.SelectedIndex = -1;
            comboBox_SPIMSize.SelectedIndex = -1;
            cbox_writeSN.Checked = false;
            EnableSNParamDisplay(false);
            textBox_SNAddr.Text = "08010000";
            textBox_SNNum.Text = "00000001";
            textBox_SNStep.Text = "00000001";
            checkBox_DisableSlib.Enabled = false;
            checkBox_EnableSlib.Enabled = false;
            checkBox_DisableSlib.Checked = false;
            checkBox_EnableSlib.Checked = false;
            textBox_SlibPassword_Disable.Text = String.Empty;
            textBox_SlibPassword_Enable.Text = String.Empty;
            comboBox_StartSector.SelectedIndex = -1;
            comboBox_StartDataSector.SelectedIndex = -1;
            comboBox_EndSector.SelectedIndex = -1;
            checkBox_APMode.Checked = false;
            textBox_APModeKey.Text = String.Empty;
            radioButton_OffLineRemap0.Checked = true;
            EnableSPIMParamDisplay(false);
            cbox_writeSN.Enabled = true;
            cbox_writeSN.Checked = false;
            cbox_writeMac.Enabled = false;
            cbox_writeMac.Checked = false;
            checkBox_WriteOTPData.Enabled = false;
            checkBox_WriteOTPData.Checked = false;
            textBox_OTPDataFile.Enabled = false;
            button_OpenOTPDataFile.Enabled = false;
            EnableBLEParamDisplay(false);
            EnableMacParamDisplay(false);
            EnabledOTPParamDisplay(false);

            // A PasswordChar of '\0' shows the SLIB passwords as plain text for the new project.
            textBox_SlibPassword_Enable.PasswordChar = '\0';
            textBox_SlibPassword_Disable.PasswordChar = '\0';
        }

        /// <summary>
        /// The Set* methods below share one pattern. From another thread, BeginInvoke queues the
        /// same method on the window's thread and returns without waiting. Any exception from
        /// queuing, such as when the window handle no longer exists, is swallowed, and the update
        /// is lost.
        /// </summary>
        public void SetOprationInfo(string str)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetOprationInfo(SetOprationInfo), new object[] { str });
                }
                catch
                {
                }
            }
            else
            {
                label_OperationInfo.Text = str;
            }
        }

        public void SetOperationInfoColor(Color tc)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetInfoColor(SetOperationInfoColor), new object[] { tc });
                }
                catch
                {
                }
            }
            else
            {
                label_OperationInfo.ForeColor = tc;
            }

        }
        /// <summary>
        /// The color is written only when it differs from m_lastColor, so repeated calls during a
        /// download cause no repaint.
        /// </summary>
        public void SetDownloadInfoColor(Color tc)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetInfoColor(SetDownloadInfoColor), new object[] { tc });
                }
                catch
                {
                }
            }
            else
            {
                if (tc != m_lastColor)
                {
                    label_OfflineDown.ForeColor = tc;
                    m_lastColor = tc;
                }
            }

        }
        /// <summary>
        /// Like the color setter, the text is written only when it differs from m_lastStr.
        /// </summary>
        public void SetDownloadProgressInfo(string str)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetOprationInfo(SetDownloadProgressInfo), new object[] { str });
                }
                catch
                {
                }
            }
            else
            {
                if (str != m_lastStr)
                {
                    label_OfflineDown.Text = str;
                    m_lastStr = str;
                }
            }


        }


        /// <summary>
        /// Maximum is set before Value so that a current within the new range is accepted. The
        /// label shows current followed by "%" without scaling by total, so total 200 with current
        /// 50 shows "50%".
        /// </summary>
        public void SetProgress(int total, int current)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetProgress(SetProgress), new object[] { total, current });
                }
                catch
                {
                }
            }
            else
            {
                progressBar_Opration.Maximum = total;
                progressBar_Opration.Value = current;
                label_persent.Text = current.ToString() + "%";
            }
        }

        /// <summary>
        /// Maximum is written on every call, but Value is written only when current differs from
        /// m_lastCrurent.
        /// </summary>
        public void SetDownloadProgress(int total, int current)
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetProgress(SetDownloadProgress), new object[] { total, current });
                }
                catch
                {
                }
            }
            else
            {
                progressBar_OfflineDown.Maximum = total;
                if (current != m_lastCrurent)
                {
                    progressBar_OfflineDown.Value = current;
                    m_lastCrurent = current;
                }

            }
        }

        /// <summary>
        /// Switches the download bar to marquee only once; m_lastSytle remembers the style so later
        /// calls do nothing.
        /// </summary>
        public void SetDownloadAllProgress()
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetControl(SetDownloadAllProgress), new object[] { });
                }
                catch
                {
                }
            }
            else
            {
                if (m_lastSytle != ProgressBarStyle.Marquee)
                {
                    progressBar_OfflineDown.Style = ProgressBarStyle.Marquee;
                    m_lastSytle = ProgressBarStyle.Marquee;
                };
            }
        }

        /// <summary>
        /// On the first switch back from marquee, this resets the bar to a 0 to 100 continuous
        /// scale starting at 0; while the style is already continuous, calls change nothing.
        /// </summary>
        public void SetDownloadPersentProgress()
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetControl(SetDownloadPersentProgress), new object[] { });
                }
                catch
                {
                }
            }
            else
            {
                if (m_lastSytle != ProgressBarStyle.Continuous)
                {
                    progressBar_OfflineDown.Maximum = 100;
                    progressBar_OfflineDown.Value = 0;
                    progressBar_OfflineDown.Style = ProgressBarStyle.Continuous;
                    m_lastSytle = ProgressBarStyle.Continuous;

                };
            }
        }

    }
    
}
