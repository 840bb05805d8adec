/*
 * Loads firmware image files into a shared list for an offline programming project, shows that
 * list in a list view, lets the user remove entries, and sends every entry with its encrypted
 * project settings to the connected device. An add goes from the button handler to
 * OpenFileForOfflineAdd, which reads and pads the file through OpenDownloadFile_4Bytes, checks
 * addresses, appends to m_listFileInfo and rebuilds the list view. Deletion and
 * SendNewProjectSetting work on that same m_listFileInfo, and the list view rows are rebuilt from
 * it in order, so row index and list index match. The FAP helpers decide whether a confirmation
 * dialog must be shown first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Security;
namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// Reads the file into tempFileinfo, reports read status 1, 2 or 3 in a message box and
        /// returns false, then pads every part to a multiple of 4 bytes with 0xFF. It updates each
        /// padded part's size, end address and checksum, then recomputes FileSize and the file
        /// checksum. ThreadDisplay adds ServiceNotification to the message boxes. Each part's pData
        /// must have room for up to three extra bytes, because the padding is written past
        /// PartSize.
        /// </summary>
        public static bool OpenDownloadFile_4Bytes(ref FileInfo tempFileinfo, bool ThreadDisplay = false)
        {
            int TempRemainLength;
            int TempAddLength;
            int sectionSize;
            int i;
            MessageBoxOptions TempMessageBoxOption;
            // Zero means no extra message box options unless ThreadDisplay changes it.
            TempMessageBoxOption = (MessageBoxOptions)0;

            if (ThreadDisplay)
            {
                TempMessageBoxOption = MessageBoxOptions.ServiceNotification;
            }
            int ReadStatus = 0;

            // Any status other than 1, 2 or 3 falls through to the padding step.
            ReadStatus = FileOperation.OpenFile(ref tempFileinfo);
            if (ReadStatus == 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("File_Path_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, TempMessageBoxOption);
                return false;
            }
            if (ReadStatus == 2)
            {
                MessageBox.Show(tempFileinfo.FilePath + " " + CInfoStringName.GetInfoString("File_Format_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, TempMessageBoxOption);
                return false;
            }
            if (ReadStatus == 3)
            {
                MessageBox.Show(tempFileinfo.FilePath + " " + CInfoStringName.GetInfoString("File_Format_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, TempMessageBoxOption);
                return false;
            }
            //判段下载的长度是否为4Byte的倍数，不是则补齐数据
            int FilechecksumAdd = 0;

            for (int nIndex = 0; nIndex < tempFileinfo.partInfo.Count; ++nIndex)
            {
                // Parts that are already aligned are left untouched, checksum included.
                if (tempFileinfo.partInfo[nIndex].PartSize % 4 == 0)
                {
                    continue;
                }
                TempRemainLength = tempFileinfo.partInfo[nIndex].PartSize;
                // Rounds up to the next multiple of 4: a PartSize of 10 gives (10 / 4 + 1) * 4 =
                // 12, so pData[10] and pData[11] become 0xFF.
                sectionSize = (TempRemainLength / 4 + 1) * 4;
                TempAddLength = 0;
                for (; TempRemainLength < sectionSize; )
                {
                    tempFileinfo.partInfo[nIndex].pData[TempRemainLength] = (byte)0xFF;
                    // Each padding byte adds 0xFF to the part checksum and the file checksum, so
                    // two padding bytes add 0x1FE to both.
                    TempAddLength += 0xFF;
                    FilechecksumAdd += 0xFF;
                    i = TempRemainLength;
                    TempRemainLength = i + 1;
                }

                tempFileinfo.partInfo[nIndex].PartSize = TempRemainLength;
                // The end address is inclusive: a part at 0x08000000 padded to 12 bytes ends at
                // 0x0800000B.
                tempFileinfo.partInfo[nIndex].PartEndAddress = (uint)(tempFileinfo.partInfo[nIndex].PartStartAddress + TempRemainLength - 1);
                tempFileinfo.partInfo[nIndex].PartChecksum += TempAddLength;
            }
            // FileSize is the sum of the padded part sizes, so any gaps between parts are not
            // counted.
            tempFileinfo.FileSize = 0;
            for (int nIndex = 0; nIndex < tempFileinfo.partInfo.Count; ++nIndex)
            {
                tempFileinfo.FileSize += (int)tempFileinfo.partInfo[nIndex].PartSize;
            }
            tempFileinfo.Filechecksum += FilechecksumAdd;
            return true;
        }
        /// <summary>
        /// Picks the loader from the uppercase ending of the file name. Hex and S-record files may
        /// become several list entries. Bin files become one entry and need a start address, taken
        /// from beginAddr or, when beginAddr is the UInt32.MaxValue default, asked from the user.
        /// Returns false, and leaves m_listFileInfo unchanged, on any read error, address conflict,
        /// cancelled dialog or unknown ending.
        /// </summary>
        private bool OpenFileForOfflineAdd(string fileFullPath, UInt32 beginAddr = UInt32.MaxValue)
        {
            FileInfo tempFileinfo = new FileInfo();
            List<FileInfo> listMultiFileInfo = new List<FileInfo>();

            tempFileinfo.FilePath = fileFullPath;
            // Splitting on both separators keeps only the bare file name, which LoadFileType then
            // holds and the list view shows.
            string[] splitFileFullPath = tempFileinfo.FilePath.Split('\\', '/');
            tempFileinfo.LoadFileType = splitFileFullPath[splitFileFullPath.Length - 1];

            string loadFileType = tempFileinfo.LoadFileType.ToUpper();
            // Only the last 3 or 4 characters are compared, so "APP.hex" and "app.HEX" are both
            // taken as hex.
            if (loadFileType.Substring(loadFileType.Length - 3, 3) == "HEX"
                || loadFileType.Substring(loadFileType.Length - 4, 4) == "HENC"
                || loadFileType.Substring(loadFileType.Length - 4, 4) == "SREC"
                || loadFileType.Substring(loadFileType.Length - 3, 3) == "S19"
                || loadFileType.Substring(loadFileType.Length - 4, 4) == "SENC")
            {
                // Padding runs before the address checks, so they see the padded sizes and end
                // addresses.
                if (!OpenDownloadFile_4Bytes(ref tempFileinfo))
                    return false;
                // Compares the new file against the entries already in m_listFileInfo.
                if (!MultiFileDownloadAddrCheck(tempFileinfo, m_listFileInfo))
                {
                    return false;
                }

                // Fills listMultiFileInfo with entries built from the parts of tempFileinfo.
                MultiPartHexToMultiBin(tempFileinfo, listMultiFileInfo);

                string strClashSector = "";
                bool isOK = false;
                // Each new entry is checked against the other new entries, with its own index
                // passed in; the loop stops at the first clash, leaving isOK false.
                for (int multiIndex = 0; multiIndex < listMultiFileInfo.Count; ++multiIndex)
                {
                    isOK = MultiFileDownloadAddrSectorClashCheck(listMultiFileInfo[multiIndex], listMultiFileInfo, out strClashSector, multiIndex);
                    if (!isOK)
                    {
                        break;
                    }
                }

                if (!isOK)
                {
                    // Cancel drops the whole file; OK merges the entries that share a sector
                    // before they are stored.
                    if (MessageBox.Show(CInfoStringName.GetInfoString("HexFile_AddressSector_Same_Info") + tempFileinfo.LoadFileType, CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0) == DialogResult.Cancel)
                        return false;
                    MultiPartHexSameSectorCombine(listMultiFileInfo);
                }
                for (int multiIndex = 0; multiIndex < listMultiFileInfo.Count; ++multiIndex)
                {
                    FileInfo tempFileInfo = listMultiFileInfo[multiIndex];
                    // A position of 255 is not below 16, so the list view shows an empty position
                    // column for it.
                    tempFileInfo.StoreATLinkPosition = 255;
                    // Runs on each entry before it is stored; SendNewProjectSetting later reads
                    // FileInMemoPos from the stored entries.
                    ShareParameter.CheckFileInMemoPos(ref tempFileInfo);
                    m_listFileInfo.Add(tempFileInfo);
                }
                AddFileInfoToUIList(m_listFileInfo);
            }
            else if (loadFileType.Substring(loadFileType.Length - 3, 3) == "BIN"
                        || loadFileType.Substring(loadFileType.Length - 4, 4) == "BENC")
            {
                if (beginAddr == UInt32.MaxValue)
                {
                    bool is14kram;
                    is14kram = false;
                    // Only the AT32WB415 MCU index passes true to the address form.
                    if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32WB415_OFFLINE_INDEX)
                        is14kram = true;
                    BinFileAddressForm binFile = new BinFileAddressForm(is14kram);
                    binFile.SetBeginAddress(null);

                    if (binFile.ShowDialog(this) == DialogResult.OK)
                    {
                        // The text from the form is parsed as base 16.
                        tempFileinfo.StartAddress = ShareParameter.StringToUInt32(binFile.GetAddr(), 16);
                        tempFileinfo.StoreATLinkPosition = 255;
                    }
                    else
                        return false;
                }
                else
                {
                    tempFileinfo.StartAddress = beginAddr;
                    tempFileinfo.StoreATLinkPosition = 255;
                }
                // Reading and padding happen after StartAddress is set, so the address check below
                // sees the chosen start.
                if (!OpenDownloadFile_4Bytes(ref tempFileinfo))
                    return false;
                if (MultiFileDownloadAddrCheck(tempFileinfo, m_listFileInfo))
                {
                    ShareParameter.CheckFileInMemoPos(ref tempFileinfo);
                    m_listFileInfo.Add(tempFileinfo);
                    AddFileInfoToUIList(m_listFileInfo);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Any other ending is rejected without reading the file.
                MessageBox.Show(CInfoStringName.GetInfoString("File_Format_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            return true;
        }
        private void button_AddFile_Click(object sender, EventArgs e)
        {
            // The count is of list entries, not of files picked, and a hex or S-record file can
            // add more than one entry.
            if (m_listFileInfo.Count >= 5)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("MultiFile_Max_Number_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                return;
            }
            // An MCU type that maps to an index and a selected device type are both needed before
            // a file can be added.
            if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == -1) || (comboBox_MCUDeviceType.SelectedIndex == -1))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("MultiFile_Add_NoDevice_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                return;
            }
            OpenFileDialog FileDialog = new OpenFileDialog();
            // The first filter, all files, is the default, so wrong endings are caught by the
            // suffix check in OpenFileForOfflineAdd.
            FileDialog.Filter = "All FIles(*.*)|*.*|Bin Files(*.bin,*.benc)|*.bin;*.benc|Hex Files(*.hex,*.henc)|*.hex;*.henc" +
                    "|S Files(*.srec,*.s19,*.senc)|*.srec;*.s19;*.senc";

            if (FileDialog.ShowDialog(this) == DialogResult.OK)
            {
                if (!OpenFileForOfflineAdd(FileDialog.FileName))
                    return;
                // The save button is only enabled after a successful add in project-file mode.
                if (m_projectFileMode)
                {
                    button_SaveOffProjectFile.Enabled = true;
                }
                // These checks run again because the file list just changed.
                EnableSPIMParamCheck();
                EnableBLEParamCheck();
                EnableAPModeParamCheck();
            }
        }

        /// <summary>
        /// Rebuilds the list view from listFileInfo, showing each entry as one range from
        /// StartAddress and FileSize instead of its part ranges. For example StartAddress
        /// 0x08000000 and FileSize 0x100 show as "08000000--080000FF".
        /// </summary>
        private void AddFileInfoToUIList_ForProject(List<FileInfo> listFileInfo)
        {
            listView_MultiFileList.Items.Clear();
            for (int index = 0; index < listFileInfo.Count; ++index)
            {
                FileInfo tempFileInfo = listFileInfo[index];
                ListViewItem fileElement = new ListViewItem();
                // Lets each sub-item keep its own style, not the row's.
                fileElement.UseItemStyleForSubItems = false;
                fileElement.SubItems.Add(tempFileInfo.LoadFileType);
                int fileSizeTemp = tempFileInfo.FileSize;
                fileElement.SubItems.Add(fileSizeTemp.ToString());
                uint StartAddr = 0;
                uint EndAddr = 0;
                StartAddr = tempFileInfo.StartAddress;
                EndAddr = StartAddr + (uint)tempFileInfo.FileSize - 1;
                fileElement.SubItems.Add(tempFileInfo.StartAddress.ToString("X8") + "--" + EndAddr.ToString("X8"));
                // Positions 0 to 15 are shown 1-based, as A1 to A16; 255 and other higher values
                // show blank.
                if (tempFileInfo.StoreATLinkPosition < 16)
                {
                    fileElement.SubItems.Add("A" + (tempFileInfo.StoreATLinkPosition + 1));
                }
                else
                    fileElement.SubItems.Add(string.Empty);
                // The number column is 1-based and counts the rows added so far.
                fileElement.SubItems[0].Text = (listView_MultiFileList.Items.Count + 1).ToString();

                listView_MultiFileList.Items.Add(fileElement);
            }
            // The five base widths add up to 540, so the columns fill the list width: at width 810
            // the factor is 1.5, giving 60, 292, 105, 210 and 142 after truncation.
            listView_MultiFileList.Columns[0].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 40);
            listView_MultiFileList.Columns[1].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 195);
            listView_MultiFileList.Columns[2].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 70);
            listView_MultiFileList.Columns[3].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 140);
            listView_MultiFileList.Columns[4].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 95);
        }
        /// <summary>
        /// Rebuilds the list view from listFileInfo and joins parts that touch into comma-separated
        /// ranges. Parts at 0x08000000 (size 0x100), 0x08000100 (size 0x40) and 0x08001000 (size
        /// 0x10) show as "08000000-0800013F,08001000-0800100F". Each entry needs at least one part,
        /// because part 0 is read first.
        /// </summary>
        private void AddFileInfoToUIList(List<FileInfo> listFileInfo)
        {
            listView_MultiFileList.Items.Clear();
            for (int index = 0; index < listFileInfo.Count; ++index)
            {
                FileInfo tempFileInfo = listFileInfo[index];
                ListViewItem fileElement = new ListViewItem();
                fileElement.UseItemStyleForSubItems = false;
                fileElement.SubItems.Add(tempFileInfo.LoadFileType);
                int fileSizeTemp = tempFileInfo.FileSize;
                fileElement.SubItems.Add(fileSizeTemp.ToString());
                string tempAddr = string.Empty;
                uint tempBegin = 0;
                uint tempEnd = 0;
                tempBegin = tempFileInfo.partInfo[0].PartStartAddress;
                for (int i = 0; i < tempFileInfo.partInfo.Count; ++i)
                {
                    // The last part always closes the current range, with no trailing comma.
                    if (i + 1 == tempFileInfo.partInfo.Count)
                    {
                        tempEnd = tempFileInfo.partInfo[i].PartEndAddress;
                        tempAddr += tempBegin.ToString("X8") + "-" + tempEnd.ToString("X8");
                        break;
                    }
                    // The next part starts right after this one, so the range is extended.
                    if (tempFileInfo.partInfo[i].PartStartAddress + tempFileInfo.partInfo[i].PartSize == tempFileInfo.partInfo[i + 1].PartStartAddress)
                    {
                        continue;
                    }
                    // A gap closes the current range and starts a new one at the next part.
                    tempEnd = tempFileInfo.partInfo[i].PartEndAddress;
                    tempAddr += tempBegin.ToString("X8") + "-" + tempEnd.ToString("X8") + ",";
                    tempBegin = tempFileInfo.partInfo[i + 1].PartStartAddress;
                }
                fileElement.SubItems.Add(tempAddr);

                if (tempFileInfo.StoreATLinkPosition < 16)
                {
                    fileElement.SubItems.Add("A" + (tempFileInfo.StoreATLinkPosition + 1));
                }
                else
                    fileElement.SubItems.Add(string.Empty);
                fileElement.SubItems[0].Text = (listView_MultiFileList.Items.Count + 1).ToString();

                listView_MultiFileList.Items.Add(fileElement);
            }
            listView_MultiFileList.Columns[0].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 40);
            listView_MultiFileList.Columns[1].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 195);
            listView_MultiFileList.Columns[2].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 70);
            listView_MultiFileList.Columns[3].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 140);
            listView_MultiFileList.Columns[4].Width = (int)(listView_MultiFileList.Width * 1.0 / 540 * 95);
        }
        /// <summary>
        /// Deletes the first selected row, or the last row when none is selected, and does nothing
        /// on an empty list. The row index is used on m_listFileInfo directly, which works because
        /// the rows are rebuilt from that list in order.
        /// </summary>
        private void button_DeleteFile_Click(object sender, EventArgs e)
        {
            int deleteindex = -1;
            int i = 0;
            string deleteFilePath = string.Empty;
            for (i = 0; i < listView_MultiFileList.Items.Count; ++i)
            {
                if (listView_MultiFileList.Items[i].Selected)
                {
                    deleteindex = i;
                    break;
                }
            }
            if (deleteindex == -1)
            {
                if (listView_MultiFileList.Items.Count > 0)
                    deleteindex = listView_MultiFileList.Items.Count - 1;
            }
            if (deleteindex >= 0)
            {
                deleteFilePath = m_listFileInfo[deleteindex].FilePath;
                m_listFileInfo.RemoveAt(deleteindex);

                string loadFileType = deleteFilePath.ToUpper();
                // For hex and S-record paths, every other entry with the same FilePath is removed
                // too, so entries added from one file go together.
                if (loadFileType.Substring(loadFileType.Length - 3, 3) == "HEX"
                    || loadFileType.Substring(loadFileType.Length - 4, 4) == "HENC" 
                    || loadFileType.Substring(loadFileType.Length - 3, 3) == "S19" 
                    || loadFileType.Substring(loadFileType.Length - 4, 4) == "SREC" 
                    || loadFileType.Substring(loadFileType.Length - 4, 4) == "SENC")
                {
                    // Walks backwards so RemoveAt does not shift entries that are still to be
                    // visited.
                    for (i = m_listFileInfo.Count - 1; i >= 0; --i)
                    {
                        if (m_listFileInfo[i].FilePath == deleteFilePath)
                        {
                            m_listFileInfo.RemoveAt(i);
                        }
                    }
                }
                AddFileInfoToUIList(m_listFileInfo);
                EnableSPIMParamCheck();
                EnableBLEParamCheck();
            }

        }
        /// <summary>
        /// For each list entry in order, writes and verifies its data, optionally writes the
        /// encrypted user system data and OTP data, then fills the per-file fields of
        /// nProjectSetting and sends it as four encrypted 60-byte parts. The first nonzero device
        /// return stops everything: the error is shown in red and false is returned. Entries before
        /// the failing one have already been sent.
        /// </summary>
        private bool SendNewProjectSetting(CODE_PARA nProjectSetting)
        {
            uint data_size = 0;
            uint sram_addr = 0;
            nProjectSetting.download_data_flag = 1;
            nProjectSetting.spim_flag = 0;
            // data_size is the total of all entry sizes and is passed to every write; spim_flag is
            // set if any entry has bit 1 (value 2) of FileInMemoPos set.
            for (int index = 0; index < m_listFileInfo.Count; ++index)
            {
                data_size += (uint)m_listFileInfo[index].FileSize;
                if ((m_listFileInfo[index].FileInMemoPos & (uint)(1 << 1)) == (uint)(1 << 1))
                {
                    nProjectSetting.spim_flag = 1;
                }
            }
            if (nProjectSetting.sn_flag == 1)
            {
                uint snAddr = nProjectSetting.sn_addr;
                // A serial number address in the range 0x08400000 up to but not including
                // 0x09400000 also sets spim_flag.
                if (snAddr >= 0X8400000 && snAddr < 0X9400000)
                    nProjectSetting.spim_flag = 1;
            }

            byte ATLinkReturnValue;
            for (int index = 0; index < m_listFileInfo.Count; ++index)
            {
                SetOprationInfo(CInfoStringName.GetInfoString("OfflineProject_Programming_Info"));
                // sram_addr is the sum of the earlier entries' sizes: with sizes 0x1000 and 0x800
                // the entries are written at offsets 0 and 0x1000.
                ATLinkReturnValue = m_CLinkInterface.ATLINKWriteMainDataDevice(m_listFileInfo[index], sram_addr, data_size);
                if (ATLinkReturnValue != 0)
                {
                    SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Error_Info"));
                    SetOperationInfoColor(Color.Red);
                    SetPersentProgress();
                    OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                    return false;
                }
                // The offset advances right after a good write, before verification.
                sram_addr += (uint)m_listFileInfo[index].FileSize;
                ATLinkReturnValue = m_CLinkInterface.ATLINKVerifyMainDataDevice(m_listFileInfo[index]);
                if (ATLinkReturnValue != 0)
                {
                    SetOprationInfo(CInfoStringName.GetInfoString("Verification_Failed_Info"));
                    SetOperationInfoColor(Color.Red);
                    SetPersentProgress();
                    OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Verification_Failed_Info"), true);
                    return false;
                }
                if (nProjectSetting.opt_data_flag == 1)
                {
                    // The user system data is encrypted with the link serial number and written
                    // for every entry, to that entry's storage position.
                    int UserSystemDataLength = GetMCUUserSystemDataLength();
                    byte[] encryptBuffer = new byte[UserSystemDataLength];
                    Encryption.ByteDataEncryption(UserSystemDataLength, ShareParameter.ATLinkSerialsNumber, m_UserSystemData, ref encryptBuffer);
                    ATLinkReturnValue = m_CLinkInterface.ATLINKWriteOPTDataDevice(m_listFileInfo[index].StoreATLinkPosition,UserSystemDataLength,encryptBuffer);
                    if (ATLinkReturnValue != 0)
                    {
                        SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Error_Info"));
                        SetOperationInfoColor(Color.Red);
                        SetPersentProgress();
                        OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                        return false;
                    }
                }
                if (nProjectSetting.otp_enable == 1)
                {
                    // Each OTP record gives OFFLINE_FILENAME_DESCRIP_LENGTH bytes from its pData,
                    // so each pData must hold at least that many bytes.
                    int validWrite = m_listWriteOTPData.Count;
                    byte[] writeDataStatus = new byte[OFFLINE_FILENAME_DESCRIP_LENGTH * validWrite];
                    byte[] writeStatus = new byte[validWrite];
                    byte[] lockStatus = new byte[validWrite];
                    uint startAddress = 0x0;
                    for (int writeIndex = 0; writeIndex < m_listWriteOTPData.Count; ++writeIndex)
                    {
                        Array.Copy(m_listWriteOTPData[writeIndex].pData, 0, writeDataStatus, writeIndex * OFFLINE_FILENAME_DESCRIP_LENGTH, OFFLINE_FILENAME_DESCRIP_LENGTH);
                        // The flags are inverted for the device: a WriteFlag or LockFlag of 0
                        // becomes 0x1, and any other value becomes 0x0.
                        if (m_listWriteOTPData[writeIndex].WriteFlag == 0)
                        {
                            writeStatus[writeIndex] = 0x1;
                        }
                        else
                        {
                            writeStatus[writeIndex] = 0x0;
                        }

                        if (m_listWriteOTPData[writeIndex].LockFlag == 0)
                        {
                            lockStatus[writeIndex] = 0x1;
                        }
                        else
                        {
                            lockStatus[writeIndex] = 0x0;
                        }
                    }
                    byte[] xorData = new byte[writeDataStatus.Length];
                    // Only the OTP data block is encrypted; the lock and write status arrays are
                    // sent as they are.
                    Encryption.ByteDataEncryption(writeDataStatus.Length, ShareParameter.ATLinkSerialsNumber, writeDataStatus, ref xorData);

                    // Data, lock parameters and write parameters are sent in that order, all from
                    // address 0.
                    ATLinkReturnValue = m_CLinkInterface.ATLINKOffWriteOTPDataDevice(m_listFileInfo[index].StoreATLinkPosition, startAddress, xorData.Length, xorData);
                    if (ATLinkReturnValue != 0)
                    {
                        SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Error_Info"));
                        SetOperationInfoColor(Color.Red);
                        SetPersentProgress();
                        OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                        return false;
                    }
                    ATLinkReturnValue = m_CLinkInterface.ATLINKOffSetOTPLockParametersDevice(m_listFileInfo[index].StoreATLinkPosition, startAddress, lockStatus.Length, lockStatus);
                    if (ATLinkReturnValue != 0)
                    {
                        SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Error_Info"));
                        SetOperationInfoColor(Color.Red);
                        SetPersentProgress();
                        OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                        return false;
                    }
                    ATLinkReturnValue = m_CLinkInterface.ATLINKOffSetOTPWriteParametersDevice(m_listFileInfo[index].StoreATLinkPosition, startAddress, writeStatus.Length, writeStatus);
                    if (ATLinkReturnValue != 0)
                    {
                        SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Error_Info"));
                        SetOperationInfoColor(Color.Red);
                        SetPersentProgress();
                        OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                        return false;
                    }

                }
                // A single entry always has sequence 0; otherwise the entry index is used, cut to
                // a byte.
                if (m_listFileInfo.Count == 1)
                    nProjectSetting.para_sequence = 0;
                else
                {
                    nProjectSetting.para_sequence = (byte)index;
                }
                nProjectSetting.code_length = (uint)m_listFileInfo[index].FileSize;
                nProjectSetting.code_begin_addr = m_listFileInfo[index].StartAddress;

                // The name field is zeroed first, so shorter names leave zero bytes after them.
                for (int clearIndex = 0; clearIndex < OFFLINE_FILENAME_DESCRIP_LENGTH; ++clearIndex)
                {
                    nProjectSetting.file_descriptor_name[clearIndex] = 0;
                }
                // maintlength is the length of the extension including its dot, for example 4 for
                // ".hex".
                int maintindex = m_listFileInfo[index].LoadFileType.LastIndexOf(".");
                int maintlength = m_listFileInfo[index].LoadFileType.Length - maintindex;
                byte[] btFileNmae = Encoding.Default.GetBytes(m_listFileInfo[index].LoadFileType);
                int length = btFileNmae.Length;
                int ihex = 0;
                // A name that is too long keeps its extension: the head is cut short and the
                // extension bytes are copied after it. For example, if the limit were 16,
                // "a_long_firmware_name.hex" (24 bytes) has 12 head bytes copied, then ihex jumps
                // from 12 to 20, giving "a_long_firmw.hex".
                if (length > OFFLINE_FILENAME_DESCRIP_LENGTH)
                {
                    ihex = 0;
                    for (int copyIndex = 0; copyIndex < OFFLINE_FILENAME_DESCRIP_LENGTH; ++copyIndex, ihex++)
                    {
                        if (ihex == OFFLINE_FILENAME_DESCRIP_LENGTH - maintlength)
                            ihex = length - maintlength;
                        nProjectSetting.file_descriptor_name[copyIndex] = btFileNmae[ihex];
                    }                    
                }
                else
                {
                    for (int copyIndex = 0; copyIndex < length; ++copyIndex)
                    {
                        nProjectSetting.file_descriptor_name[copyIndex] = btFileNmae[copyIndex];
                    }
                }
                // The serialized setting is cut into bytes 0 to 59, 60 to 119 and 120 to 179, plus
                // bytes 180 to 199 in a 60-byte buffer whose last 40 bytes stay zero. Each part is
                // then encrypted as 60 bytes, so the serialized form must be at least 200 bytes
                // long.
                byte[] configBytesAo = new byte[60];
                byte[] configBytesAencoding = null;
                byte[] configBytesB = new byte[60];
                byte[] configBytesBencoding = null;
                byte[] configBytesC = new byte[60];
                byte[] configBytesC2 = null;
                byte[] configBytesD = new byte[60];
                byte[] configBytesDencoding = null;
                byte[] temp = StructToBytes(nProjectSetting);
                Array.Copy(temp, 0, configBytesAo, 0, 60);
                Array.Copy(temp, 60, configBytesB, 0, 60);
                Array.Copy(temp, 120, configBytesC, 0, 60);
                Array.Copy(temp, 180, configBytesD, 0, 20);
                //文件数据加密
                Encryption.ByteDataEncryption(60, ShareParameter.ATLinkSerialsNumber, configBytesAo, ref configBytesAencoding);
                Encryption.ByteDataEncryption(60, ShareParameter.ATLinkSerialsNumber, configBytesB, ref configBytesBencoding);
                Encryption.ByteDataEncryption(60, ShareParameter.ATLinkSerialsNumber, configBytesC, ref configBytesC2);
                Encryption.ByteDataEncryption(60, ShareParameter.ATLinkSerialsNumber, configBytesD, ref configBytesDencoding);
                // Parts A, B, C and D are sent in that order, to the storage position of the
                // current entry.
                ATLinkReturnValue = m_CLinkInterface.ATLINKSetOfflineConfigApart(m_listFileInfo[index].StoreATLinkPosition, 60, configBytesAencoding);
                if (ATLinkReturnValue != 0)
                {
                    SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Error_Info"));
                    SetOperationInfoColor(Color.Red);
                    SetPersentProgress();
                    OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                    return false;
                }
                ATLinkReturnValue = m_CLinkInterface.ATLINKSetOfflineConfigBpart(m_listFileInfo[index].StoreATLinkPosition, 60, configBytesBencoding);
                if (ATLinkReturnValue != 0)
                {
                    SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Error_Info"));
                    SetOperationInfoColor(Color.Red);
                    SetPersentProgress();
                    OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                    return false;
                }
                ATLinkReturnValue = m_CLinkInterface.ATLINKSetOfflineConfigCpart(m_listFileInfo[index].StoreATLinkPosition, 60, configBytesC2);
                if (ATLinkReturnValue != 0)
                {
                    SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Error_Info"));
                    SetOperationInfoColor(Color.Red);
                    SetPersentProgress();
                    OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                    return false;
                }
                ATLinkReturnValue = m_CLinkInterface.ATLINKSetOfflineConfigDpart(m_listFileInfo[index].StoreATLinkPosition, 60, configBytesDencoding);
                if (ATLinkReturnValue != 0)
                {
                    // A file data length error on part D gets its own message; every other code
                    // gets the general save error.
                    if (ATLinkReturnValue ==  (int)UsbOperationErrorCode.EC_ADD_FILEDATE_LENGTHERR)
                    {
                        SetOprationInfo(CInfoStringName.GetInfoString("ProjectFile_SaveOneDownload_Error_Info"));
                        SetOperationInfoColor(Color.Red);
                        SetPersentProgress();
                        OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("ProjectFile_SaveOneDownload_Error_Info"), true);
                        return false;
                    }
                    SetOprationInfo(CInfoStringName.GetInfoString("Save_Data_Error_Info"));
                    SetOperationInfoColor(Color.Red);
                    SetPersentProgress();
                    OperationResultErrorInfo(ATLinkReturnValue, CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                    return false;
                }
            }
            // Reached only when every entry has gone through all its steps.
            return true;
        }
        /*****
        ****判断文件是否设置了FAP LEVEL2
        ******/
        private bool FAPStatusInFile()
        {
            // Returns true only when writing user system data is checked, that data exists and its
            // first byte is not 0xA5.
            if (!cbox_writeUserSystemData.Checked)
            {
                return false;
            }
            if (m_UserSystemData == null) return false;
            if (m_UserSystemData[0] != 0xA5)
                return true;
            else
                return false;
        }
        /********
         **FAP弹窗
         ******************/
        private bool FAPMessageContinue()
        {
            // Returns false only when the user declines in one of the two FAP dialogs. The MCU
            // dialog is shown when an MCU file is being downloaded, FAP is not enabled, its show
            // flag is set and FAPStatusInFile is false. The BLE dialog follows the same rule
            // without the file check. Each dialog's show-again choice is stored back, so unticking
            // it stops that dialog in later calls.
            bool ATMCUisInDownload = false;
            bool BLEisInDownload = false;

            ATMCUisInDownload = IsDownloadFileinATMCU();
            BLEisInDownload = IsDownloadFileinBLE();
            if (ATMCUisInDownload)
            {
                if (!cbox_EnableFAP.Checked)
                {
                    if (m_FAPMessageShowFlag)
                    {
                        if (!FAPStatusInFile())
                        {
                            FAPMessageBox showFapMesssage = new FAPMessageBox();
                            showFapMesssage.ShowDialog(this);
                            m_FAPMessageShowFlag = showFapMesssage.m_showAgainFlag;
                            // Declining the MCU dialog returns at once; continuing goes on to the
                            // BLE check.
                            if (!showFapMesssage.m_continueFlag)
                                return showFapMesssage.m_continueFlag;
                        }
                    }
                }
            }
            if (BLEisInDownload)
            {
                if (!checkBox_BLE_EnableFAP.Checked)
                {
                    if (m_FAPBLEMessageShowFlag)
                    {
                        FAPBLEMessageBox showFapMesssage = new FAPBLEMessageBox();
                        showFapMesssage.ShowDialog(this);
                        m_FAPBLEMessageShowFlag = showFapMesssage.m_showAgainFlag;
                        // The BLE dialog's answer is returned directly.
                        return showFapMesssage.m_continueFlag;
                    }
                }
            }
            return true;
        }


    }
}
