/*
 * Loads an encrypted offline project file and pushes its settings into the form.
 * OfflineProjectFileOpen reads the whole file, treats the first 24 bytes as the key and the rest
 * as ciphertext, and decrypts it. It parses the fixed-length header with BytesToFileHeadStuct and
 * checks a trailing additive checksum and the declared section lengths. Only after those checks
 * pass does it clear the form's file list, user data and OTP state and rebuild them from the
 * payload. UpdateParamInfoProjectFile then maps header fields onto the form's controls, gating
 * newer fields on file_version. ProjectFileOpendEnableControl locks most of those controls so the
 * loaded project is shown but not edited.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Globalization;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : System.Windows.Forms.Form
    {
        /// <summary>
        /// Every rejection path shows the same error box and returns false; true comes back only
        /// after every section is parsed and the UI is updated. After the header, the decrypted
        /// payload holds, for each of code_number images, the name bytes then the code bytes.
        /// Optional user-data name and data come next, then the optional OTP file name and OTP
        /// records, and the last 4 bytes hold the checksum.
        /// </summary>
        private bool OfflineProjectFileOpen(string encFilePath)
        {
            FileStream fileStream = new FileStream(encFilePath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fileStream);
            // The stream length is cast to int and used as the size of every buffer below.
            int encryFileLength = (int)fileStream.Length;
            // Files shorter than 1376 bytes are rejected before any byte is read, which also
            // guarantees the 24-byte key prefix split below never runs past the end.
            if (encryFileLength < 1376)
            {
                MessageBox.Show(encFilePath + " " + CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                fileStream.Close();
                br.Close();
                return false;
            }

            byte[] encryBytes = new byte[encryFileLength];
            byte[] bufferEncry = new byte[encryFileLength - 24];
            byte[] codeEncryption = new byte[24];

            // The whole file is read one byte at a time into encryBytes; both reader and stream
            // are closed right after.
            for (int i = 0; i < encryFileLength; i++)
            {
                encryBytes[i] = br.ReadByte();
            }
            fileStream.Close();
            br.Close();

            // The first 24 bytes become the decryption key material, and everything after them is
            // the ciphertext, so bufferEncry is exactly the file length minus 24.
            Array.Copy(encryBytes, 0, codeEncryption, 0, 24);
            Array.Copy(encryBytes, 24, bufferEncry, 0, encryFileLength - 24);

            string EncryptionStr = String.Empty;
            char[] c = new char[24];
            // Each key byte is widened straight to a char with no text decoding, so byte value
            // 0x41 becomes char code 0x41 and every byte keeps its value in the key string.
            for (int i = 0; i < 24; i++)
            {
                c[i] = (char)codeEncryption[i];
                EncryptionStr += c[i].ToString();
            }

            byte[] bufferPt = null;
            // Decryption writes its result through bufferPt; a null result after the call is the
            // only failure signal checked here.
            Encryption.ByteDataDecryption(bufferEncry.Length, EncryptionStr, bufferEncry, ref  bufferPt);
            if (bufferPt == null)
            {
                MessageBox.Show(encFilePath + " " + CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }

            // The decrypted data must at least hold the header, or the header copy below would
            // read past its end.
            if (bufferPt.Length < OFFLINE_PROJECTFILE_HEADER_LENGTH)
            {
                MessageBox.Show(encFilePath + " " + CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            byte[] bufferHead = new byte[OFFLINE_PROJECTFILE_HEADER_LENGTH];
            Array.Copy(bufferPt, 0, bufferHead, 0, bufferHead.Length);

            OfflineProjectFileHeader headInformation = null;
            // BytesToFileHeadStuct returning null means the header bytes could not be parsed, and
            // the file is rejected.
            headInformation = BytesToFileHeadStuct(bufferHead);
            if (headInformation == null)
            {
                MessageBox.Show(encFilePath + " " + CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            // m_projectFileVersion is set here, before the checksum and length checks, so it holds
            // this file's version even if a later check rejects the file.
            m_projectFileVersion = headInformation.file_version;
            uint checkSum = 0;
            // The expected checksum is the last 4 decrypted bytes read big-endian, e.g. trailing
            // bytes 00 00 0A 1B give 0x0A1B = 2587.
            uint filechecksum = (uint)((bufferPt[bufferPt.Length - 4] << 24) + (bufferPt[bufferPt.Length - 3] << 16) + (bufferPt[bufferPt.Length - 2] << 8) + (bufferPt[bufferPt.Length - 1]));
            // The computed checksum is the plain sum of every decrypted byte before those last 4,
            // header included, wrapping around as uint arithmetic does.
            for (int i = 0; i < bufferPt.Length - 4; i++)
            {
                checkSum += bufferPt[i];
            }
            if (headInformation.file_version > 1)
            {
                // For versions above 1 the loop subtracts 175, 174, ..., 160, which is 2680 in
                // total, so the stored value must equal the byte sum minus 2680 (mod 2^32).
                for (uint i = 0; i < 16; i++)
                {
                    checkSum -= 175 - i;
                }
                if (headInformation.file_version >= 4)
                {
                    // From version 4, a file with only_oneDownload set also adds file_version to
                    // the sum, e.g. a version 7 file expects byte sum minus 2680 plus 7.
                    if (headInformation.only_oneDownload == 1)
                        checkSum += headInformation.file_version;
                }
            }
            if (checkSum != filechecksum)
            {
                MessageBox.Show(encFilePath + " " + CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            // First pass: the total payload size the header declares is added up here without
            // touching any state, so a bad file can be rejected before anything is cleared.
            int dataLenth = OFFLINE_PROJECTFILE_HEADER_LENGTH;
            // The image count is capped at 16 before the loops below index the per-image header
            // arrays with it.
            if (headInformation.code_number > 16)
            {
                MessageBox.Show(encFilePath + " " + CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }

            if (headInformation.opt_data_flag == 1)
            {
                dataLenth += (int)headInformation.opt_name_length;
                dataLenth += (int)headInformation.opt_data_length;
            }
            if (headInformation.otp_enable == 1)
            {
                dataLenth += (int)headInformation.otp_file_name_length;
                dataLenth += (int)headInformation.otp_size;
            }


            // Each image contributes its name length plus its code length, e.g. two images with
            // names of 12 and 10 bytes and code of 4096 and 200 bytes add 4318.
            for (int i = 0; i < (int)headInformation.code_number; i++)
            {
                dataLenth += (int)headInformation.code_name_length[i];
                dataLenth += (int)headInformation.code_length[i];
            }
            // This is only a lower bound: extra bytes after the declared sections, such as the
            // checksum, are allowed. Passing it keeps the image and user-data source copies below
            // inside bufferPt.
            if (bufferPt.Length < dataLenth)
            {
                MessageBox.Show(encFilePath + " " + CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }

            //移除添加的文件信息
            listView_MultiFileList.Items.Clear();
            // State is cleared only after every check above has passed, so a rejected file leaves
            // the previously loaded file list, user data and OTP list in place.
            m_listFileInfo.Clear();

            //移除自定义数据文件
            txt_UserSystemDataFile.Text = String.Empty;
            m_UserSystemDataFilePath = String.Empty;
            m_UserSystemData = null;
            m_listWriteOTPData.Clear();

            // Second pass: the read offset restarts just after the header and advances by each
            // section as it is consumed, in the same order the first pass summed them.
            dataLenth = OFFLINE_PROJECTFILE_HEADER_LENGTH;

            for (int i = 0; i < (int)headInformation.code_number; i++)
            {
                // Each image is turned into a FileInfo whose partInfo holds its code split into
                // address-tagged parts.
                FileInfo m_hexFile = new FileInfo();
                m_hexFile.partInfo = new List<HEXFILEPARTINFO>();

                m_hexFile.StartAddress = headInformation.code_begin_addr[i];
                m_hexFile.StoreATLinkPosition = 0xFF;
                m_hexFile.FileSize = (int)headInformation.code_length[i];

                byte[] buffer = new byte[headInformation.code_name_length[i]];
                Array.Copy(bufferPt, dataLenth, buffer, 0, headInformation.code_name_length[i]);
                dataLenth += (int)headInformation.code_name_length[i];

                // The name bytes are decoded with the system default code page, and the same
                // string is stored as both LoadFileType and FilePath.
                m_hexFile.LoadFileType = System.Text.Encoding.Default.GetString(buffer);
                m_hexFile.FilePath = System.Text.Encoding.Default.GetString(buffer);

                UInt32 codelength = headInformation.code_length[i];
                UInt32 i_addr = 0;
                // Code is cut into 64 KiB parts plus a remainder. For example, 150000 bytes
                // starting at 0x08000000 give cnt 2 and mod 18928, with parts at
                // 0x08000000-0x0800FFFF, 0x08010000-0x0801FFFF and 0x08020000-0x080249EF.
                UInt32 szPackage = 65536;
                UInt32 cnt = codelength / szPackage;
                UInt32 mod = codelength % szPackage;
                i_addr = headInformation.code_begin_addr[i];

                if (cnt != 0)
                {
                    for (int j = 0; j < cnt; j++)
                    {
                        HEXFILEPARTINFO hexpro_new = new HEXFILEPARTINFO();
                        // Array.Copy writes into pData directly, so the HEXFILEPARTINFO
                        // constructor must already have allocated pData with at least 65536 bytes.
                        Array.Copy(bufferPt, dataLenth, hexpro_new.pData, 0, szPackage);
                        hexpro_new.PartStartAddress = i_addr;
                        hexpro_new.PartEndAddress = i_addr + szPackage - 1;
                        hexpro_new.PartSize = (int)szPackage;
                        hexpro_new.PartChecksum = 0;
                        // Each part's checksum is the sum of its data bytes, recomputed here from
                        // the copied data.
                        for (int z = 0; z < hexpro_new.PartSize; z++)
                            hexpro_new.PartChecksum += hexpro_new.pData[z];

                        dataLenth += (int)szPackage;
                        i_addr += szPackage;

                        m_hexFile.partInfo.Add(hexpro_new);
                    }
                }

                // The remainder part covers the last codelength mod 65536 bytes and starts where
                // the last full part ended; with codelength an exact multiple of 65536 no
                // remainder part is added.
                if (mod != 0)
                {
                    HEXFILEPARTINFO hexpro_new = new HEXFILEPARTINFO();
                    Array.Copy(bufferPt, dataLenth, hexpro_new.pData, 0, mod);
                    hexpro_new.PartStartAddress = i_addr;
                    hexpro_new.PartEndAddress = i_addr + mod - 1;
                    hexpro_new.PartSize = (int)mod;
                    hexpro_new.PartChecksum = 0;
                    for (int z = 0; z < hexpro_new.PartSize; z++)
                        hexpro_new.PartChecksum += hexpro_new.pData[z];

                    dataLenth += (int)mod;
                    i_addr += mod;

                    m_hexFile.partInfo.Add(hexpro_new);
                }

                // CheckFileInMemoPos receives the FileInfo by ref and may update it before it is
                // added to m_listFileInfo.
                ShareParameter.CheckFileInMemoPos(ref m_hexFile);
                m_listFileInfo.Add(m_hexFile);
                // The list view is refreshed with the whole list after each image is added, not
                // once at the end.
                AddFileInfoToUIList_ForProject(m_listFileInfo);
            }

            //自定义数据

            m_strOptName = String.Empty;
            // User data is read only when the header flag is 1; its name string is kept in
            // m_strOptName for UpdateParamInfoProjectFile to show.
            if (headInformation.opt_data_flag == 1)
            {
                byte[] buffername = new byte[headInformation.opt_name_length];
                Array.Copy(bufferPt, dataLenth, buffername, 0, headInformation.opt_name_length);
                m_strOptName = System.Text.Encoding.Default.GetString(buffername);
                dataLenth += (int)headInformation.opt_name_length;

                // The 4096-byte buffer is first filled with the repeating pair 0xFF, 0x00, and the
                // file's data then overwrites it from the start. Array.Copy throws if
                // opt_data_length exceeds 4096.
                m_UserSystemData = new byte[4096];
                for (int i = 0; i < 2048; i++)
                {
                    m_UserSystemData[i * 2] = 0xFF;
                    m_UserSystemData[i * 2 + 1] = 0x00;
                }
                Array.Copy(bufferPt, dataLenth, m_UserSystemData, 0, headInformation.opt_data_length);
                dataLenth += (int)headInformation.opt_data_length;
            }

            //otp 配置
            if (headInformation.otp_enable == 1)
            {
                OTP_CONFIG_INFO info;

                // The OTP file name is decoded with the default code page into m_OTPDataFilePath,
                // which UpdateParamInfoProjectFile later displays.
                byte[] buffername = new byte[headInformation.otp_file_name_length];
                Array.Copy(bufferPt, dataLenth, buffername, 0, headInformation.otp_file_name_length);
                m_OTPDataFilePath = System.Text.Encoding.Default.GetString(buffername);
                dataLenth += (int)headInformation.otp_file_name_length;
                int m_otpIndex_temp = dataLenth;
                // The record count is otp_size divided by 40 with integer division, e.g. otp_size
                // 120 gives 3 records. A separate cursor, m_otpIndex_temp, walks the record bytes.
                for (int i = 0; i < headInformation.otp_size / 40; i++)
                {
                    info = new OTP_CONFIG_INFO();
                    // Each record starts with a big-endian 32-bit address, then
                    // OFFLINE_FILENAME_DESCRIP_LENGTH data bytes, then a lock flag byte and a
                    // write flag byte.
                    info.PartAddress = (UInt32)((bufferPt[m_otpIndex_temp] << 24) + (bufferPt[m_otpIndex_temp + 1] << 16) + (bufferPt[m_otpIndex_temp + 2] << 8) + (bufferPt[m_otpIndex_temp + 3]));
                    m_otpIndex_temp = m_otpIndex_temp + 4;
                    Array.Copy(bufferPt, m_otpIndex_temp, info.pData, 0, OFFLINE_FILENAME_DESCRIP_LENGTH);
                    m_otpIndex_temp = m_otpIndex_temp + OFFLINE_FILENAME_DESCRIP_LENGTH;
                    info.LockFlag = bufferPt[m_otpIndex_temp++];
                    info.WriteFlag = bufferPt[m_otpIndex_temp++];

                    m_listWriteOTPData.Add(info);

                }

                // The main offset advances by 40 bytes per record actually added to
                // m_listWriteOTPData.
                dataLenth += m_listWriteOTPData.Count * 40;
            }

            //更新界面信息
            UpdateParamInfoProjectFile(headInformation);
            // This call disables button_AddFile and textBox_Descriptor, so the three re-enables
            // after it must stay after it or those controls remain disabled.
            ProjectFileOpendEnableControl();
            button_AddFile.Enabled = true;
            button_SaveProject.Enabled = true;
            textBox_Descriptor.Enabled = true;
            return true;
        }

        /// <summary>
        /// Copies header fields into the form's controls and project-file-mode fields. It reads
        /// m_strOptName and m_OTPDataFilePath, so it must run after OfflineProjectFileOpen has
        /// parsed them.
        /// </summary>
        private void UpdateParamInfoProjectFile(OfflineProjectFileHeader objProjectFile)
        {
            // A null header leaves every control and field unchanged.
            if (objProjectFile == null) return;

            // The restriction fields are reset first, so a file that lacks them never inherits
            // values from the previously opened one.
            only_oneATLink_flag_projectFileMode = false;
            str_ATLink_SN_projectFileMode = String.Empty;
            str_ATLink_AIN_projectFileMode = String.Empty;

            only_oneDownload_flag_projectFileMode = false;
            str_oneDownloadKey_projectFileMode = String.Empty;

            // Version 1 files carry no ATLink or one-download restriction, so both status lines
            // are blanked.
            if (objProjectFile.file_version <= 1)
            {
                SetProjectFileStatusInfo1(String.Empty);
                SetProjectFileStatusInfo2(String.Empty);
            }
            else
            {
                only_oneATLink_flag_projectFileMode = objProjectFile.only_oneATLink == 1 ? true : false;
                if (only_oneATLink_flag_projectFileMode)
                {
                    // The serial is decoded with the default code page and kept as-is, with no
                    // trimming of trailing NUL bytes.
                    str_ATLink_SN_projectFileMode = System.Text.Encoding.Default.GetString(objProjectFile.ATLink_sn);
                    SetProjectFileStatusInfo1(CInfoStringName.GetInfoString("ProjectFile_Status1_Info"));
                }
                else
                {
                    SetProjectFileStatusInfo1(String.Empty);
                }

                only_oneDownload_flag_projectFileMode = objProjectFile.only_oneDownload == 1 ? true : false;
                if (only_oneDownload_flag_projectFileMode)
                {
                    // The one-download key and the AIN are each turned into uppercase hex, two
                    // digits per byte, e.g. bytes 0x0A, 0xFF give "0AFF". The AIN is only read
                    // when one-download is enabled.
                    for (int i = 0; i < objProjectFile.oneDownloadKey.Length; i++)
                        str_oneDownloadKey_projectFileMode += objProjectFile.oneDownloadKey[i].ToString("X2");

                    for (int i = 0; i < objProjectFile.ATLink_AIN.Length; i++)
                        str_ATLink_AIN_projectFileMode += objProjectFile.ATLink_AIN[i].ToString("X2");

                    SetProjectFileStatusInfo2(CInfoStringName.GetInfoString("ProjectFile_Status2_Info"));
                }
                else
                {
                    SetProjectFileStatusInfo2(String.Empty);
                }
            }
            //工程名称
            textBox_Descriptor.Text = System.Text.Encoding.Default.GetString(objProjectFile.project_descriptor_name);
            // The descriptor is cut at the first NUL character, so a zero-padded name shows
            // without its padding.
            if (!(textBox_Descriptor.Text.IndexOf("\0") == -1))
                textBox_Descriptor.Text = textBox_Descriptor.Text.Substring(0, textBox_Descriptor.Text.IndexOf("\0"));
            //产品类型
            MCUSERIALS mcuSerial = (MCUSERIALS)((objProjectFile.mcu_type >> OFFLINE_FILENAME_DESCRIP_LENGTH) & 0xFF);
            int index = GetProductIndexFromSerials(mcuSerial);

            // An unknown series, signalled by a negative index, leaves no product selected and
            // skips the MCU type list rebuild below.
            if (index < 0)
                comboBox_MCUProductType.SelectedIndex = -1;
            else
                comboBox_MCUProductType.SelectedIndex = index;

            // The MCU type combo is refilled with the product's type names, and the first one is
            // selected as a default before the exact match below.
            if (comboBox_MCUProductType.SelectedIndex != -1)
            {
                int Length = ShareParameter.ProductMCUTypeList[index].Length;
                comboBox_MCUType.Items.Clear();
                for (int i = 0; i < Length; i++)
                {
                    comboBox_MCUType.Items.Add(ShareParameter.ProductMCUTypeList[index][i]);
                }
                comboBox_MCUType.SelectedIndex = 0;
            }

            //mcu类型
            index = GetMCUIndexFromSerials(mcuSerial);

            // A series index past the end of the refilled list clears the MCU type selection.
            if (index < comboBox_MCUType.Items.Count)
                comboBox_MCUType.SelectedIndex = index;
            else
                comboBox_MCUType.SelectedIndex = -1;

            //当前类型对应数据
            index = GetMCUIndexFromSerialsName(comboBox_MCUType.Text);

            // From here on, index holds the series index found from the MCU type combo text. The
            // FAP, AP-mode and Slib checks further down all use this value, not the product index.
            UpdateSlibNameDisplay(GetMCUIndexFromSerialsName(comboBox_MCUType.Text));

            // The device list is refilled with entry 0 as the default, then replaced by the first
            // entry whose device ID equals mcu_type exactly.
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) != -1)
            {
                int Length = ShareParameter.DevicePartNoList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)].Length;
                comboBox_MCUDeviceType.Items.Clear();

                for (int i = 0; i < Length; i++)
                {
                    comboBox_MCUDeviceType.Items.Add(ShareParameter.DevicePartNoList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][i]);
                }
                comboBox_MCUDeviceType.SelectedIndex = 0;

                for (int i = 0; i < Length; i++)
                {
                    if (objProjectFile.mcu_type == ShareParameter.DeviceIDList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][i])
                    {
                        comboBox_MCUDeviceType.SelectedIndex = i;
                        break;
                    }
                }
            }
            // UInt32.MaxValue marks an unlimited download count, shown as an unchecked box and
            // "0".
            if (objProjectFile.limited_times == UInt32.MaxValue)
            {
                checkBox_DownloadTimes.Checked = false;
                textBox_DownloadTimes.Text = "0";
            }
            else
            {
                checkBox_DownloadTimes.Checked = true;
                textBox_DownloadTimes.Text = objProjectFile.limited_times.ToString();
            }
            // Erase option 0 maps to item 0 and 3 maps to item 2; any other value, not only 1,
            // maps to item 1.
            if (objProjectFile.erase_option == 0)
                comboBox_EraseOption.SelectedIndex = 0;
            else if (objProjectFile.erase_option == 3)
                comboBox_EraseOption.SelectedIndex = 2;
            else
                comboBox_EraseOption.SelectedIndex = 1;

            if (objProjectFile.verify_option == 1)
                checkBoxVerify.Checked = true;
            else
                checkBoxVerify.Checked = false;

            // Only port values 0 and 1 select an interface; any other value clears the selection.
            if (objProjectFile.port_select == 0)
                comboBox_DownloadInterface_config.SelectedIndex = 0;
            else if (objProjectFile.port_select == 1)
                comboBox_DownloadInterface_config.SelectedIndex = 1;
            else
                comboBox_DownloadInterface_config.SelectedIndex = -1;

            // FAP_Enable 1 and 2 select level items 0 and 1; any other value unchecks FAP and
            // leaves the level combo's previous selection as it was.
            if (objProjectFile.FAP_Enable == 1)
            {
                cbox_EnableFAP.Checked = true;
                comboBox_FAPLevel.SelectedIndex = 0;
            }
            else if (objProjectFile.FAP_Enable == 2)
            {
                cbox_EnableFAP.Checked = true;
                comboBox_FAPLevel.SelectedIndex = 1;
            }
            else
                cbox_EnableFAP.Checked = false;

            if (MCUHaveFAPLevel2(index))
            {
                comboBox_FAPLevel.Visible = true;
            }
            else
            {
                comboBox_FAPLevel.Visible = false;
            }
            if (MCUHaveAPMode(index))
            {
                checkBox_APMode.Visible = true;
                label_APModeKey2.Visible = true;
                textBox_APModeKey.Visible = true;
                label_APModeKey.Visible = true;
                // The AP-mode key is read big-endian from 4 bytes, e.g. 12 34 56 78 gives
                // 0x12345678 shown as "12345678". All-zero and all-ones keys both count as no key.
                UInt32 m_apModeKey = (UInt32)((objProjectFile.sys_APMode_key[0] << 24) | (objProjectFile.sys_APMode_key[1] << 16) | (objProjectFile.sys_APMode_key[2] << 8) | (objProjectFile.sys_APMode_key[3]));
                if (m_apModeKey == 0 || m_apModeKey == 0xFFFFFFFF)
                {
                    checkBox_APMode.Checked = false;
                    textBox_APModeKey.Text = String.Empty;
                }
                else
                {
                    checkBox_APMode.Checked = true;
                    textBox_APModeKey.Text = m_apModeKey.ToString("X8");
                }
            }
            else
            {
                checkBox_APMode.Visible = false;
                label_APModeKey2.Visible = false;
                textBox_APModeKey.Visible = false;
                label_APModeKey.Visible = false;
            }

            if (objProjectFile.reset_and_run_option == 1)
                checkBox_ResetRun.Checked = true;
            else
                checkBox_ResetRun.Checked = false;

            // A reset mode outside the combo's item range leaves the previous selection in place.
            if (objProjectFile.reset_mode < comboBox_ResetOption.Items.Count)
            {
                comboBox_ResetOption.SelectedIndex = (int)objProjectFile.reset_mode;
            }

            if (objProjectFile.Encryption_flag == 1)
                checkBox_EncryptionTransmit.Checked = true;
            else
                checkBox_EncryptionTransmit.Checked = false;

            //自定义数据
            if (objProjectFile.opt_data_flag == 1)
            {
                // The user-data path shown is the name parsed from the file, shortened by
                // FilePathLengthProcess with a limit of 60 for display.
                cbox_writeUserSystemData.Checked = true;
                m_UserSystemDataFilePath = m_strOptName;
                txt_UserSystemDataFile.Text = ShareParameter.FilePathLengthProcess(m_UserSystemDataFilePath, 60);
            }
            else
            {
                cbox_writeUserSystemData.Checked = false;
                m_UserSystemDataFilePath = String.Empty;
                txt_UserSystemDataFile.Text = String.Empty;
            }

            if (cbox_writeSN.Checked)
                EnableSNParamDisplay(true);
            else
                EnableSNParamDisplay(false);

            // The SN flag from the file sets the checkbox and the SN field state, and this
            // overrides the call made just above.
            if (objProjectFile.sn_flag == 1)
            {
                cbox_writeSN.Checked = true;
                EnableSNParamDisplay(true);
            }
            else
            {
                cbox_writeSN.Checked = false;
                EnableSNParamDisplay(false);
            }
            // SN address, initial value and step are shown as 8-digit uppercase hex.
            textBox_SNAddr.Text = objProjectFile.sn_addr.ToString("X8");
            textBox_SNNum.Text = objProjectFile.sn_initial_val.ToString("X8");
            textBox_SNStep.Text = objProjectFile.sn_inc_val.ToString("X8");

            string spimDesStr = String.Empty;
            // The 16 flash descriptor bytes are widened one-to-one to chars, NUL bytes included,
            // so the match below uses Contains rather than equality.
            char[] p = new char[16];
            for (int i = 0; i < 16; i++)
            {
                p[i] = (char)objProjectFile.spim_descriptor_name[i];
                spimDesStr += p[i].ToString();
            }
            int n = 0;
            // The first flash type whose name appears anywhere in the descriptor is selected; if
            // none matches, n reaches the item count and the selection is cleared.
            for (n = 0; n < comboBoxFlashType.Items.Count; n++)
            {
                if (spimDesStr.Contains(comboBoxFlashType.Items[n].ToString()))
                {
                    comboBoxFlashType.SelectedIndex = n;
                    break;
                }
            }
            if (n == comboBoxFlashType.Items.Count)
                comboBoxFlashType.SelectedIndex = -1;

            if (comboBoxFlashType.SelectedIndex == -1)
            {
                comboBox_SPIMSize.SelectedIndex = -1;
            }
            else
            {
                // The flash size is converted from bytes to whole megabytes for the item text,
                // e.g. 8388608 gives "8MB"; sizes below 1 MiB give "0MB".
                UInt32 m_size = objProjectFile.spim_size / 1024 / 1024;
                string str = m_size.ToString() + "MB";
                comboBox_SPIMSize.SelectedItem = str;
            }
            textBoxFLASHDA.Text = objProjectFile.spim_da.ToString("X8");

            byte p2 = 0;
            // Only the low two bits of spim_info are tested: 0 selects remap 0, and any of 1, 2 or
            // 3 selects remap 1.
            p2 = (byte)(objProjectFile.spim_info & 0x03);
            if (p2 == 0)
            {
                radioButton_OffLineRemap0.Checked = true;
                radioButton_OffLineRemap1.Checked = false;
            }
            else
            {
                radioButton_OffLineRemap0.Checked = false;
                radioButton_OffLineRemap1.Checked = true;
            }


            // The Slib parameter loader is chosen by MCU series index, and each branch hides the
            // Slib parameter area afterwards.
            if (index == 1)
            {
                InitProjectSlibParam_413(index, objProjectFile);
                SlibParamDisplayControl(false, false);
            }
            else if (index == 2 || index == AT32WB415_OFFLINE_INDEX)
            {
                InitProjectSlibParam_415(index, objProjectFile);
                SlibParamDisplayControl(false, false);
            }
            else if (index == 3 || index == 18 || index == 4)
            {
                InitProjectSlibParam_F403AF407(index, objProjectFile);
                SlibParamDisplayControl(false, false);
            }
            else if (index == 5 || index == 8 || index == 9)
            {
                InitProjectSlibParam_F421_F425_L021(index, objProjectFile);
                SlibParamDisplayControl(false, false);
            }
            else if (index == 11 || index == 19 || index == 12 || index == 13 ||
                index == AT32F490_OFFLINE_INDEX)
            {
                InitProjectSlibParam_F423_A423_F405_F402_F490(index, objProjectFile);
                SlibParamDisplayControl(false, false);
            }
            else if (index == 15 || index == 16 || index == AT32F457_OFFLINE_INDEX)
            {
                InitProjectSlibParam_F455_F456_F457(index, objProjectFile);
                SlibParamDisplayControl(false, false);
            }
            else if (index == 6 || index == 7)
            {
                InitProjectSlibParam_F435F437(index, objProjectFile);
                SlibParamDisplayControl(false, false);
            }
            else if (index == 20 || index == 21 || index == AT32G412_OFFLINE_INDEX)
            {
                InitProjectSlibParam_M412_M416_G412(index, objProjectFile);
                SlibParamDisplayControl(false, false);
            }
            else if (index == AT32F422_OFFLINE_INDEX || index == 24)
            {
                InitProjectSlibParam_F422_426(index, objProjectFile);
                SlibParamDisplayControl(false, false);
            }
            else
            {
                // A series with no Slib loader gets its Slib checkboxes, passwords and sector
                // selections cleared.
                checkBox_DisableSlib.Checked = false;
                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = String.Empty;
                textBox_SlibPassword_Enable.Text = String.Empty;
                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
                comboBox_SlibPosInMCU.SelectedIndex = -1;
                SlibParamDisplayControl(false, false);
            }

            // BLE fields exist only from version 5. Erase values 0, 1, 2 and 3 map to items 3, 0,
            // 1 and 2, and any other value leaves the combo unchanged.
            if (objProjectFile.file_version >= 5)
            {
                if (objProjectFile.spi_ble_erase_option == 0)
                    comboBox_BLE_EraseOptions.SelectedIndex = 3;
                else if (objProjectFile.spi_ble_erase_option == 1)
                    comboBox_BLE_EraseOptions.SelectedIndex = 0;
                else if (objProjectFile.spi_ble_erase_option == 2)
                    comboBox_BLE_EraseOptions.SelectedIndex = 1;
                else if (objProjectFile.spi_ble_erase_option == 3)
                    comboBox_BLE_EraseOptions.SelectedIndex = 2;

                if (objProjectFile.spi_ble_protect == 1)
                {
                    checkBox_BLE_EnableFAP.Checked = true;
                }
                else
                {
                    checkBox_BLE_EnableFAP.Checked = false;
                }
            }
            else
            {
                comboBox_BLE_EraseOptions.SelectedIndex = -1;
                checkBox_BLE_EnableFAP.Checked = false;
            }

            // MAC fields exist only from version 6.
            if (objProjectFile.file_version >= 6)
            {
                if (objProjectFile.mac_flag == 1)
                {
                    cbox_writeMac.Checked = true;
                    EnableMacParamDisplay(true);
                }
                else
                {
                    cbox_writeMac.Checked = false;
                    EnableMacParamDisplay(false);
                }
                textBox_MacAddr.Text = objProjectFile.mac_initial_addr.ToString("X8");
                cbox_AutoIncrease.Checked = Convert.ToBoolean(objProjectFile.mac_auto_inc);
                string[] mac_total = new String[6];
                for (int i = 0; i < 6; i++)
                {
                    UInt32 temp;
                    byte mac_temp;
                    // Byte i of mac_initial_val, counted from the least significant, lands in slot
                    // 5 - i, so textBox_Mac6 gets the lowest byte and textBox_Mac1 the byte
                    // shifted by 40 bits.
                    temp = (UInt32)((objProjectFile.mac_initial_val >> (i * 8)) & 0xFF);
                    mac_temp = (byte)temp;
                    mac_total[(5 - i)] = mac_temp.ToString("X2");
                }
                if (mac_total.Count() == 6)
                {
                    // Each byte string is parsed back as hex and reformatted as two uppercase
                    // digits.
                    textBox_Mac1.Text = ShareParameter.IntParse(mac_total[0], NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac2.Text = ShareParameter.IntParse(mac_total[1], NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac3.Text = ShareParameter.IntParse(mac_total[2], NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac4.Text = ShareParameter.IntParse(mac_total[3], NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac5.Text = ShareParameter.IntParse(mac_total[4], NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac6.Text = ShareParameter.IntParse(mac_total[5], NumberStyles.HexNumber).ToString("X2");
                }
            }
            else
            {
                // Older files get a fixed default MAC address text, auto-increase off and an
                // all-zero MAC.
                cbox_writeMac.Checked = false;
                EnableMacParamDisplay(false);
                textBox_MacAddr.Text = "0x00027FF0";
                cbox_AutoIncrease.Checked = false;
                textBox_Mac1.Text = "00";
                textBox_Mac2.Text = "00";
                textBox_Mac3.Text = "00";
                textBox_Mac4.Text = "00";
                textBox_Mac5.Text = "00";
                textBox_Mac6.Text = "00";
            }

            // OTP settings exist only from version 7. The displayed path is the m_OTPDataFilePath
            // parsed during open, shortened for display with a limit of 60.
            if (objProjectFile.file_version >= 7)
            {
                if (objProjectFile.otp_enable == 1)
                {
                    checkBox_WriteOTPData.Checked = true;
                    InitOTPAndLOCKInfo();
                    EnabledOTPParamDisplay(true);
                    textBox_OTPDataFile.Text = ShareParameter.FilePathLengthProcess(m_OTPDataFilePath, 60);
                }
                else
                {
                    checkBox_WriteOTPData.Checked = false;
                    EnabledOTPParamDisplay(false);
                }
            }
            else
            {
                checkBox_WriteOTPData.Checked = false;
                EnabledOTPParamDisplay(false);
                textBox_OTPDataFile.Text = "";
            }
            // The SPIM and BLE checks run last, after every related control has been set from the
            // file.
            EnableSPIMParamCheck();
            EnableBLEParamCheck();
        }

        /// <summary>
        /// Disables the editing controls and the parameter load and save buttons so a loaded
        /// project's settings are shown but not changed. OfflineProjectFileOpen re-enables a few of
        /// them right after calling this.
        /// </summary>
        private void ProjectFileOpendEnableControl()
        {
            button_AddFile.Enabled = false;
            button_DeleteFile.Enabled = false;

            btn_OpenUserSystemDataFile.Enabled = false;
            checkBox_EncryptionTransmit.Enabled = false;
            checkBox_DownloadTimes.Enabled = false;
            textBox_DownloadTimes.Enabled = false;
            cbox_writeUserSystemData.Enabled = false;

            label_EraseOption.Enabled = false;
            comboBox_EraseOption.Enabled = false;

            label1label_DownloadInterface_config.Enabled = false;
            comboBox_DownloadInterface_config.Enabled = false;
            label_FAPEnable.Enabled = false;
            cbox_EnableFAP.Enabled = false;
            comboBox_FAPLevel.Enabled = false;
            checkBox_ResetRun.Enabled = false;
            checkBoxVerify.Enabled = false;
            textBox_Descriptor.Enabled = false;
            comboBox_MCUProductType.Enabled = false;
            comboBox_MCUType.Enabled = false;
            comboBox_MCUDeviceType.Enabled = false;
            checkBox_APMode.Enabled = false;
            label_APModeKey.Enabled = false;
            label_APModeKey2.Enabled = false;
            textBox_APModeKey.Enabled = false;
            button_SaveOffProjectFile.Enabled = false;
            // Clearing m_addProjectMode leaves the add-project mode when a project file is loaded.
            m_addProjectMode = false;
            button_LoadPara.Enabled = false;
            button_SavePara.Enabled = false;
            // Both Slib password boxes are masked with '*' so the loaded passwords are not shown
            // in clear text.
            textBox_SlibPassword_Enable.PasswordChar = '*';
            textBox_SlibPassword_Disable.PasswordChar = '*';

            EnableSPIMParamDisplay(false);
            cbox_writeSN.Enabled = false;
            EnableSNParamDisplay(false);
            cbox_writeMac.Enabled = false;
            EnableMacParamDisplay(false);
            checkBox_WriteOTPData.Enabled = false;
            EnabledOTPParamDisplay(false);
            EnableBLEParamDisplay(false);
            SlibParamDisplayControl(false, false);
        }

    }
}
