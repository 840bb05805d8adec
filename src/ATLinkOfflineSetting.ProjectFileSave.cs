/*
 * Builds an offline programming project for a selected MCU from the settings on this form, then
 * encrypts it and writes it to disk. The form's controls, file list, OTP list and user system data
 * all feed one header object. That header is turned into a fixed 1348-byte block. The block is
 * followed by the firmware files, the optional user system data and the OTP records, and then a
 * 4-byte checksum. The whole image is encrypted under a 24-character time-based key, and that key
 * is stored in clear in front of the ciphertext. The open-button handler reloads such a file
 * through OfflineProjectFileOpen.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting :Form
    {
        /// <summary>
        /// Returns false when the serialised header is not 1348 bytes, when user system data is
        /// enabled but m_UserSystemData is null, when OTP writing is enabled but the OTP list is
        /// empty, or when encryption yields no output; otherwise it writes the file and returns
        /// true.
        /// </summary>
        private bool OfflineProjectFileSave(string encFilePath)
        {
            OfflineProjectFileHeader offlineProjectHeader = new OfflineProjectFileHeader();
            offlineProjectHeader.file_version = 7u;
            // The device ID comes from a jagged table: the row is the MCU series index derived
            // from the series combo text, and the column is the device-type combo index.
            offlineProjectHeader.mcu_type = ShareParameter.DeviceIDList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
            offlineProjectHeader.code_number = (uint)m_listFileInfo.Count;
            // Records one start address, length and name length per loaded file, in list order;
            // the payload loop below writes the files in that same order, so the two stay aligned.
            for (int i = 0; i < m_listFileInfo.Count; i++)
            {
                offlineProjectHeader.code_begin_addr[i] = m_listFileInfo[i].StartAddress;
                offlineProjectHeader.code_length[i] = (uint)m_listFileInfo[i].FileSize;
                // Encoding.Default is used for every string in this method, so the lengths stored
                // here match the bytes copied later only while the same encoding is used for both.
                byte[] bytes6 = Encoding.Default.GetBytes(m_listFileInfo[i].LoadFileType);
                offlineProjectHeader.code_name_length[i] = (uint)bytes6.Length;
            }
            string text = string.Empty;
            if (cbox_writeUserSystemData.Checked)
            {
                offlineProjectHeader.opt_data_flag = 1;
                string text2 = string.Empty;
                try
                {
                    // The file name is whatever follows the last slash or backslash. With no
                    // separator, LastIndexOfAny returns -1, Substring(-1) throws, and the catch
                    // keeps the whole path as the name.
                    text2 = m_UserSystemDataFilePath.Substring(m_UserSystemDataFilePath.LastIndexOfAny(new char[] { '\\', '/' }));
                    text = text2.Substring(1);
                }
                catch
                {
                    text = m_UserSystemDataFilePath;

                }
                byte[] bytes7 = Encoding.Default.GetBytes(text);
                offlineProjectHeader.opt_name_length = (uint)bytes7.Length;
                // The stored length comes from the MCU's user-system-data size, not from
                // m_UserSystemData; the later copy takes exactly this many bytes from that array.
                offlineProjectHeader.opt_data_length = (uint)GetMCUUserSystemDataLength();
            }
            else
            {
                offlineProjectHeader.opt_data_flag = 0;
                offlineProjectHeader.opt_name_length = 0u;
                offlineProjectHeader.opt_data_length = 0u;
            }
            string text3 = string.Empty;
            if (checkBox_WriteOTPData.Checked)
            {
                offlineProjectHeader.otp_enable = 1;
                string text4 = string.Empty;
                try
                {
                    // The file name is taken the same way as for user system data: the text after
                    // the last path separator, or the whole path when there is no separator.
                    text4 = m_OTPDataFilePath.Substring(m_OTPDataFilePath.LastIndexOfAny(new char[] { '\\', '/' }));
                    text3 = text4.Substring(1);
                }
                catch
                {
                    text3 = m_OTPDataFilePath;
                }
                byte[] bytes7 = Encoding.Default.GetBytes(text3);
                offlineProjectHeader.otp_file_name_length = (uint)bytes7.Length;
                // Each OTP record takes 40 bytes in the output, so this is the record count times
                // 40; for example, 3 records give 120.
                offlineProjectHeader.otp_size = (uint)(m_listWriteOTPData.Count * 40);
            }
            else
            {
                offlineProjectHeader.otp_enable = 0;
                offlineProjectHeader.otp_file_name_length = 0u;
                offlineProjectHeader.otp_size = 0u;
            }
            // Maps the erase combo to the file code: index 0 gives 0, index 2 gives 3, and any
            // other index, including 1 or no selection, gives 1.
            if (comboBox_EraseOption.SelectedIndex == 0)
            {
                offlineProjectHeader.erase_option = 0;
            }
            else if (comboBox_EraseOption.SelectedIndex == 2)
            {
                offlineProjectHeader.erase_option = 3;
            }
            else
            {
                offlineProjectHeader.erase_option = 1;
            }
            if (checkBoxVerify.Checked)
            {
                offlineProjectHeader.verify_option = 1;
            }
            else
            {
                offlineProjectHeader.verify_option = 0;
            }
            // Only index 1 selects port 1; index 0, any other index and no selection all store 0.
            if (comboBox_DownloadInterface_config.SelectedIndex == 0)
            {
                offlineProjectHeader.port_select = 0;
            }
            else if (comboBox_DownloadInterface_config.SelectedIndex == 1)
            {
                offlineProjectHeader.port_select = 1;
            }
            else
            {
                offlineProjectHeader.port_select = 0;
            }
            offlineProjectHeader.spi_ble_state = GetDownloadFileinBLEState();
            // BLE erase indices 0, 1 and 2 are stored shifted up by one, as 1, 2 and 3. With no
            // selection (-1), the stored value is 0.
            if (comboBox_BLE_EraseOptions.SelectedIndex == 0)
            {
                offlineProjectHeader.spi_ble_erase_option = 1;
            }
            else if (comboBox_BLE_EraseOptions.SelectedIndex == 1)
            {
                offlineProjectHeader.spi_ble_erase_option = 2;
            }
            else if (comboBox_BLE_EraseOptions.SelectedIndex == 2)
            {
                offlineProjectHeader.spi_ble_erase_option = 3;
            }
            else
            {
                offlineProjectHeader.spi_ble_erase_option = 0;
            }
            if (checkBox_BLE_EnableFAP.Checked)
            {
                offlineProjectHeader.spi_ble_protect = 1;
            }
            else
            {
                offlineProjectHeader.spi_ble_protect = 0;
            }
            offlineProjectHeader.spi_ble_crc = GetDownloadFileinBLECRC();
            // With protection on, level 2 is stored only when the series supports it and the level
            // combo is at index 1; every other enabled case stores level 1.
            if (cbox_EnableFAP.Checked)
            {
                if (MCUHaveFAPLevel2(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
                {
                    if (comboBox_FAPLevel.SelectedIndex == 0)
                    {
                        offlineProjectHeader.FAP_Enable = 1;
                    }
                    else if (comboBox_FAPLevel.SelectedIndex == 1)
                    {
                        offlineProjectHeader.FAP_Enable = 2;
                    }
                    else
                    {
                        offlineProjectHeader.FAP_Enable = 1;
                    }
                }
                else
                {
                    offlineProjectHeader.FAP_Enable = 1;
                }
            }
            else
            {
                offlineProjectHeader.FAP_Enable = 0;
            }
            // The AP-mode key is stored as four big-endian bytes parsed from hex, so "12345678"
            // becomes 12 34 56 78. All 0xFF is stored when the series has no AP mode or the box is
            // unchecked.
            if (MCUHaveAPMode(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                if (checkBox_APMode.Checked)
                {
                    uint num = ShareParameter.StringToUInt32(textBox_APModeKey.Text, 16);
                    offlineProjectHeader.sys_APMode_key[0] = (byte)((num & 0xFF000000u) >> 24);
                    offlineProjectHeader.sys_APMode_key[1] = (byte)((num & 0xFF0000u) >> 16);
                    offlineProjectHeader.sys_APMode_key[2] = (byte)((num & 0xFF00u) >> 8);
                    offlineProjectHeader.sys_APMode_key[3] = (byte)(num & 0xFFu);
                }
                else
                {
                    offlineProjectHeader.sys_APMode_key[0] = 0xFF;
                    offlineProjectHeader.sys_APMode_key[1] = 0xFF;
                    offlineProjectHeader.sys_APMode_key[2] = 0xFF;
                    offlineProjectHeader.sys_APMode_key[3] = 0xFF;
                }

            }
            else
            {
                offlineProjectHeader.sys_APMode_key[0] = 0xFF;
                offlineProjectHeader.sys_APMode_key[1] = 0xFF;
                offlineProjectHeader.sys_APMode_key[2] = 0xFF;
                offlineProjectHeader.sys_APMode_key[3] = 0xFF;
            }
            // The combo index is cast directly to a byte, so no selection (-1) is stored as 255.
            offlineProjectHeader.reset_mode = (byte)comboBox_ResetOption.SelectedIndex;
            if (checkBox_ResetRun.Checked)
            {
                offlineProjectHeader.reset_and_run_option = 1;
            }
            else
            {
                offlineProjectHeader.reset_and_run_option = 0;
            }
            if (cbox_writeSN.Checked)
            {
                offlineProjectHeader.sn_flag = 1;
            }
            else
            {
                offlineProjectHeader.sn_flag = 0;
            }
            // The SN fields are parsed and stored even when SN writing is off; sn_flag alone tells
            // the reader whether to use them.
            offlineProjectHeader.sn_addr = ShareParameter.StringToUInt32(textBox_SNAddr.Text, 16);
            offlineProjectHeader.sn_initial_val = ShareParameter.StringToUInt32(textBox_SNNum.Text, 16);
            offlineProjectHeader.sn_inc_val = ShareParameter.StringToUInt32(textBox_SNStep.Text, 16);
            if (cbox_writeMac.Checked)
            {
                offlineProjectHeader.mac_flag = 1;
            }
            else
            {
                offlineProjectHeader.mac_flag = 0;
            }
            offlineProjectHeader.mac_initial_addr = ShareParameter.StringToUInt32(textBox_MacAddr.Text, 16);
            // Packs six hex octets into a 48-bit value, with the first box in the most significant
            // byte. For example, 11 22 33 44 55 66 gives 0x112233445566.
            offlineProjectHeader.mac_initial_val = (ShareParameter.StringToUInt64(textBox_Mac1.Text, 16) << 40) + (ShareParameter.StringToUInt64(textBox_Mac2.Text, 16) << 32) + (ShareParameter.StringToUInt64(textBox_Mac3.Text, 16) << 24) + (ShareParameter.StringToUInt64(textBox_Mac4.Text, 16) << 16) + (ShareParameter.StringToUInt64(textBox_Mac5.Text, 16) << 8) + ShareParameter.StringToUInt64(textBox_Mac6.Text, 16);
            offlineProjectHeader.mac_auto_inc = (byte)(cbox_AutoIncrease.Checked ? 1u : 0u);
            if (checkBox_DownloadTimes.Checked)
            {
                offlineProjectHeader.limited_times = ShareParameter.StringToUInt32(textBox_DownloadTimes.Text, 10);
            }
            else
            {
                // An unchecked limit is stored as uint.MaxValue rather than 0.
                offlineProjectHeader.limited_times = uint.MaxValue;
            }
            if (checkBox_EncryptionTransmit.Checked)
            {
                offlineProjectHeader.Encryption_flag = 1;
            }
            else
            {
                offlineProjectHeader.Encryption_flag = 0;
            }
            byte[] bytes = Encoding.Default.GetBytes(textBox_Descriptor.Text);
            int num2 = bytes.Length;
            int num3 = 0;
            // A descriptor longer than 16 bytes keeps only its last 16 bytes. For a 20-byte text,
            // num3 starts at 4, so bytes 4 to 19 land in slots 0 to 15.
            if (num2 > 16)
            {
                num2 = 16;
                num3 = bytes.Length - 16;
            }
            // The header advances the source index num3 while the body advances the destination
            // index j, so the two move together.
            for (int j = 0; j < num2; num3++)
            {
                offlineProjectHeader.project_descriptor_name[j] = bytes[num3];
                j++;
            }
            byte b = 0;
            b = (byte)comboBoxFlashType.SelectedIndex;
            byte b2 = 0;
            if (radioButton_OffLineRemap1.Checked)
            {
                b2 = 1;
            }
            // The flash-type index sits above bit 1 and the remap flag is bit 0. For example, type
            // index 2 with remap 1 gives (2 << 2) + 1 = 9.
            offlineProjectHeader.spim_info = (byte)((b << 2) + b2);
            offlineProjectHeader.spim_da = ShareParameter.StringToUInt32(textBoxFLASHDA.Text, 16);
            if (comboBox_SPIMSize.SelectedIndex == -1)
            {
                offlineProjectHeader.spim_size = 0u;
            }
            else
            {
                string text5 = comboBox_SPIMSize.SelectedItem.ToString();
                // The item text before "MB" is parsed as a decimal number of megabytes and
                // converted to bytes; for example, "16MB" gives 16 × 1024 × 1024 = 16777216.
                offlineProjectHeader.spim_size = ShareParameter.StringToUInt32(text5.Substring(0, text5.IndexOf("MB")), 10) * 1024u * 1024u;
            }
            // The flash name buffer is cleared first, so a name shorter than 16 characters leaves
            // trailing zeros; each character is then narrowed to a byte.
            for (int i = 0; i < 16; i++)
            {
                offlineProjectHeader.spim_descriptor_name[i] = 0;
            }
            if (comboBoxFlashType.SelectedIndex != -1)
            {
                char[] array = comboBoxFlashType.SelectedItem.ToString().ToArray();
                for (int k = 0; k < array.Length && k < 16; k++)
                {
                    offlineProjectHeader.spim_descriptor_name[k] = (byte)array[k];
                }
            }
            // Disabling the security library is recorded only for a nonzero series index; series
            // index 0 always stores flag and password as 0.
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) > 0 && checkBox_DisableSlib.Checked)
            {
                offlineProjectHeader.slib_disable_flag = 1;
                offlineProjectHeader.slib_disable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Disable.Text, 16);
            }
            else
            {
                offlineProjectHeader.slib_disable_flag = 0;
                offlineProjectHeader.slib_disable_password = 0u;
            }
            // The flash size for the selected series and device fixes the first sector that the
            // security-library combos count from; every sector combo index below is offset by this
            // value.
            uint num4 = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
            int sLIBBeginSector = GetSlibBeginSector(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), num4);
            // The branches are tested in order and the first match wins. These series mark the
            // last "start data sector" item with 2047, series 6 and 7 use 65535 instead, and
            // AP-mode series choose between main flash and the system area.
            if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 1 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 3 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A403A_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 4) && checkBox_EnableSlib.Checked)
            {
                offlineProjectHeader.slib_enable_flag = 1;
                offlineProjectHeader.slib_enable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                // The stored sector is the combo index plus the base sector; for example, index 3
                // with a base of 32 gives sector 35.
                offlineProjectHeader.slib_startsector = (ushort)(comboBox_StartSector.SelectedIndex + sLIBBeginSector);
                if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                {
                    offlineProjectHeader.slib_startdatasector = 2047;
                }
                else
                {
                    offlineProjectHeader.slib_startdatasector = (ushort)(comboBox_StartDataSector.SelectedIndex + sLIBBeginSector);
                }
                offlineProjectHeader.slib_endsector = (ushort)(comboBox_EndSector.SelectedIndex + sLIBBeginSector);
                offlineProjectHeader.slib_sys_enable = 0;
                offlineProjectHeader.slib_sys_startdatasector = 0;
            }
            else if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 6 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 7) && checkBox_EnableSlib.Checked)
            {
                offlineProjectHeader.slib_enable_flag = 1;
                offlineProjectHeader.slib_enable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                offlineProjectHeader.slib_startsector = (ushort)(comboBox_StartSector.SelectedIndex + sLIBBeginSector);
                if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                {
                    offlineProjectHeader.slib_startdatasector = 65535;
                }
                else
                {
                    offlineProjectHeader.slib_startdatasector = (ushort)(comboBox_StartDataSector.SelectedIndex + sLIBBeginSector);
                }
                offlineProjectHeader.slib_endsector = (ushort)(comboBox_EndSector.SelectedIndex + sLIBBeginSector);
                offlineProjectHeader.slib_sys_enable = 0;
                offlineProjectHeader.slib_sys_startdatasector = 0;
            }
            else if (MCUHaveAPMode(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)) && checkBox_EnableSlib.Checked)
            {
                // Position 0 keeps the library in main flash, using the same fields and 2047
                // marker as the first branch. Position 1 clears the main-flash fields and uses the
                // system-area fields, with 255 marking the last item.
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                {
                    offlineProjectHeader.slib_enable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                    offlineProjectHeader.slib_enable_flag = 1;
                    offlineProjectHeader.slib_startsector = (ushort)(comboBox_StartSector.SelectedIndex + sLIBBeginSector);
                    if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                    {
                        offlineProjectHeader.slib_startdatasector = 2047;
                    }
                    else
                    {
                        offlineProjectHeader.slib_startdatasector = (ushort)(comboBox_StartDataSector.SelectedIndex + sLIBBeginSector);
                    }
                    offlineProjectHeader.slib_endsector = (ushort)(comboBox_EndSector.SelectedIndex + sLIBBeginSector);
                    offlineProjectHeader.slib_sys_enable = 0;
                    offlineProjectHeader.slib_sys_startdatasector = 0;
                }
                else if (comboBox_SlibPosInMCU.SelectedIndex == 1)
                {
                    offlineProjectHeader.slib_enable_password = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                    offlineProjectHeader.slib_enable_flag = 0;
                    offlineProjectHeader.slib_startsector = 0;
                    offlineProjectHeader.slib_startdatasector = 0;
                    offlineProjectHeader.slib_endsector = 0;
                    offlineProjectHeader.slib_sys_enable = 1;
                    if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                    {
                        offlineProjectHeader.slib_sys_startdatasector = 255;
                    }
                    else
                    {
                        // In the system-area case the raw combo index is stored with no
                        // base-sector offset.
                        offlineProjectHeader.slib_sys_startdatasector = (byte)comboBox_StartDataSector.SelectedIndex;
                    }
                }
                else
                {
                    offlineProjectHeader.slib_enable_flag = 0;
                    offlineProjectHeader.slib_enable_password = 0u;
                    offlineProjectHeader.slib_startsector = 0;
                    offlineProjectHeader.slib_startdatasector = 0;
                    offlineProjectHeader.slib_endsector = 0;
                    offlineProjectHeader.slib_sys_enable = 0;
                    offlineProjectHeader.slib_sys_startdatasector = 0;
                }
            }
            else
            {
                offlineProjectHeader.slib_enable_flag = 0;
                offlineProjectHeader.slib_enable_password = 0u;
                offlineProjectHeader.slib_startsector = 0;
                offlineProjectHeader.slib_startdatasector = 0;
                offlineProjectHeader.slib_endsector = 0;
                offlineProjectHeader.slib_sys_enable = 0;
                offlineProjectHeader.slib_sys_startdatasector = 0;
            }
            offlineProjectHeader.only_oneATLink = (byte)(only_oneATLink_flag ? 1u : 0u);
            if (!only_oneATLink_flag)
            {
                for (int i = 0; i < offlineProjectHeader.ATLink_sn.Length; i++)
                {
                    offlineProjectHeader.ATLink_sn[i] = 0;
                }
            }
            else
            {
                // With the single-ATLink restriction on, the serial-number array is replaced by
                // the encoded serial string rather than filled in place, so its length follows the
                // string.
                offlineProjectHeader.ATLink_sn = Encoding.Default.GetBytes(str_ATLink_SN);
            }
            offlineProjectHeader.only_oneDownload = (byte)(only_oneDownload_flag ? 1u : 0u);
            if (!only_oneDownload_flag)
            {
                for (int i = 0; i < offlineProjectHeader.oneDownloadKey.Length; i++)
                {
                    offlineProjectHeader.oneDownloadKey[i] = 0;
                }
                for (int i = 0; i < offlineProjectHeader.ATLink_AIN.Length; i++)
                {
                    offlineProjectHeader.ATLink_AIN[i] = 0;
                }
            }
            else
            {
                // The key and AIN strings are read as hex pairs, one byte per pair. Slots beyond
                // the string's length are zero-filled; for example, "A1B2" into a four-byte array
                // gives A1 B2 00 00.
                for (int i = 0; i < offlineProjectHeader.oneDownloadKey.Length; i++)
                {
                    if (str_oneDownloadKey.Length >= (i + 1) * 2)
                    {
                        offlineProjectHeader.oneDownloadKey[i] = Convert.ToByte(str_oneDownloadKey.Substring(i * 2, 2), 16);
                    }
                    else
                    {
                        offlineProjectHeader.oneDownloadKey[i] = 0;
                    }
                }
                for (int i = 0; i < offlineProjectHeader.ATLink_AIN.Length; i++)
                {
                    if (str_ATLink_AIN.Length >= (i + 1) * 2)
                    {
                        offlineProjectHeader.ATLink_AIN[i] = Convert.ToByte(str_ATLink_AIN.Substring(i * 2, 2), 16);
                    }
                    else
                    {
                        offlineProjectHeader.ATLink_AIN[i] = 0;
                    }
                }
            }
            // The header must serialise to exactly 1348 bytes, because the payload offsets below
            // start right after it.
            byte[] array2 = FileHeadStructToBytes(offlineProjectHeader);
            if (array2.Length != 1348)
            {
                return false;
            }
            // num5 totals the space the payload needs: the header, the optional user-data name and
            // data, the optional OTP name and data, and each file's type name plus its size.
            int num5 = 1348;
            int num6 = 0;
            if (offlineProjectHeader.opt_data_flag == 1)
            {
                num5 += (int)offlineProjectHeader.opt_name_length;
                num5 += (int)offlineProjectHeader.opt_data_length;
            }
            if (offlineProjectHeader.otp_enable == 1)
            {
                num5 += (int)offlineProjectHeader.otp_file_name_length;
                num5 += (int)offlineProjectHeader.otp_size * 40;
            }
            for (int l = 0; l < m_listFileInfo.Count; l++)
            {
                byte[] bytes3 = Encoding.Default.GetBytes(m_listFileInfo[l].LoadFileType);
                num5 += bytes3.Length;
                num5 += m_listFileInfo[l].FileSize;
            }
            // The total is rounded up to a multiple of 4, and 4 more bytes are reserved for the
            // checksum; for example, 1350 rounds to 1352, giving a 1356-byte buffer.
            if (num5 % 4 != 0) num5 = ((num5 / 4) + 1) * 4;
            byte[] array3 = new byte[num5 + 4];
            Array.Copy(array2, array3, array2.Length);
            num6 += array2.Length;

            /*according to user file sequnce to arrange binary*/
            for (int l = 0; l < m_listFileInfo.Count; l++)
            {
                byte[] bytes5 = Encoding.Default.GetBytes(m_listFileInfo[l].LoadFileType);
                Array.Copy(bytes5, 0, array3, num6, bytes5.Length);
                num6 += bytes5.Length;

                for (int k = 0; k < m_listFileInfo[l].partInfo.Count; k++)
                {
                    Array.Copy(m_listFileInfo[l].partInfo[k].pData, 0, array3, num6, m_listFileInfo[l].partInfo[k].PartSize);
                    num6 += m_listFileInfo[l].partInfo[k].PartSize;
                }
            }

            byte[] bytes2;

            // The user-data name and data follow the files; exactly opt_data_length bytes are
            // copied from m_UserSystemData.
            if (offlineProjectHeader.opt_data_flag == 1)
            {
                bytes2 = Encoding.Default.GetBytes(text);
                Array.Copy(bytes2, 0, array3, num6, bytes2.Length);
                num6 += bytes2.Length;
                if (m_UserSystemData != null)
                {
                    Array.Copy(m_UserSystemData, 0, array3, num6, offlineProjectHeader.opt_data_length);
                    num6 += (int)offlineProjectHeader.opt_data_length;
                }
                else return false;
            }
            byte[] bytes4;
            if (offlineProjectHeader.otp_enable == 1)
            {
                bytes4 = Encoding.Default.GetBytes(text3);
                Array.Copy(bytes4, 0, array3, num6, bytes4.Length);
                num6 += bytes4.Length;
                if (m_listWriteOTPData.Count > 0)
                {
                    // The OTP block is sized at 40 bytes per record. Each record is a big-endian
                    // 4-byte address, pData, a lock byte and a write byte, so 40 bytes are only
                    // reached when pData is 34 bytes long.
                    int num7 = m_listWriteOTPData.Count * 40;
                    byte[] array4 = new byte[num7];
                    int num8 = 0;
                    for (int l = 0; l < m_listWriteOTPData.Count; l++)
                    {
                        array4[num8++] = (byte)((m_listWriteOTPData[l].PartAddress >> 24) & 0xFFu);
                        array4[num8++] = (byte)((m_listWriteOTPData[l].PartAddress >> 16) & 0xFFu);
                        array4[num8++] = (byte)((m_listWriteOTPData[l].PartAddress >> 8) & 0xFFu);
                        array4[num8++] = (byte)(m_listWriteOTPData[l].PartAddress & 0xFFu);
                        Array.Copy(m_listWriteOTPData[l].pData, 0, array4, num8, m_listWriteOTPData[l].pData.Length);
                        num8 += m_listWriteOTPData[l].pData.Length;
                        array4[num8++] = m_listWriteOTPData[l].LockFlag;
                        array4[num8++] = m_listWriteOTPData[l].WriteFlag;
                    }
                    Array.Copy(array4, 0, array3, num6, num7);
                    num6 += num7;
                }
                else return false;
            }

            // The checksum is the byte sum of everything except the last four bytes, including any
            // zero padding, and it wraps at 32 bits.
            uint num9 = 0u;
            for (int l = 0; l < array3.Length - 4; l++)
            {
                num9 += array3[l];
            }
            // Subtracts 175 - n for n from 0 to 15, which is 2800 - 120 = 2680 in total.
            for (uint num10 = 0u; num10 < 16u; num10++)
            {
                num9 -= 175u - num10;
            }
            // In single-download mode, the file version (7) is also added to the sum.
            if (only_oneDownload_flag)
            {
                num9 += offlineProjectHeader.file_version;
            }
            // The checksum is stored big-endian in the four bytes reserved at the end of the
            // buffer.
            array3[array3.Length - 4] = (byte)((num9 >> 24) & 0xFFu);
            array3[array3.Length - 3] = (byte)((num9 >> 16) & 0xFFu);
            array3[array3.Length - 2] = (byte)((num9 >> 8) & 0xFFu);
            array3[array3.Length - 1] = (byte)(num9 & 0xFFu);
            byte[] dst = null;
            // The key is the current UTC file time written as decimal digits, padded by appending
            // loop indices until it reaches 24 characters; an 18-digit value gets "012345"
            // appended.
            string text7 = DateTime.Now.ToFileTimeUtc().ToString();
            int length = text7.Length;
            for (int i = 0; i < 24 - length; i++)
            {
                text7 += i.ToString();
            }
            // The whole buffer, checksum included, is encrypted under this key; a null dst means
            // the encryption failed.
            Encryption.ByteDataEncryption(array3.Length, text7, array3, ref dst);
            if (dst == null)
            {
                return false;
            }
            // Each key character is narrowed to one byte, giving a 24-byte clear prefix that a
            // reader needs in order to decrypt the rest.
            byte[] array5 = new byte[24];
            char[] array6 = text7.ToArray();
            for (int i = 0; i < array6.Length; i++)
            {
                array5[i] = (byte)array6[i];
            }
            // The output file is the 24-byte key followed by the ciphertext.
            byte[] array7 = new byte[dst.Length + 24];
            Array.Copy(array5, 0, array7, 0, 24);
            Array.Copy(dst, 0, array7, 24, dst.Length);
            // FileMode.Create replaces any existing file at this path; the bytes are written one
            // at a time before the writer and stream are closed.
            FileStream fileStream = new FileStream(encFilePath, FileMode.Create);
            BinaryWriter binaryWriter = new BinaryWriter(fileStream);
            for (int i = 0; i < array7.Length; i++)
            {
                binaryWriter.Write(array7[i]);
            }
            binaryWriter.Close();
            fileStream.Close();
            return true;
        }

        /// <summary>
        /// Clears the progress display and lets the user pick an .atcp project. On a successful
        /// load, it reports success, makes the descriptor editable and switches the form into
        /// project-file mode. A cancelled dialog or a failed load changes nothing here.
        /// </summary>
        private void button_OpenOffProjectFile_Click(object sender, EventArgs e)
        {
            InitProgressBarAndInfo();
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "Atcp Files(*.atcp)|*.atcp";
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                bool flag = OfflineProjectFileOpen(openFileDialog.FileName);
                if (flag)
                {
                    MessageBox.Show(openFileDialog.FileName + " " + CInfoStringName.GetInfoString("Open_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    textBox_Descriptor.ReadOnly = false;
                    m_projectFileMode = true;
                }
            }
        }
    }
}
