/*
 * Checks download addresses for a multi-file offline project against the selected MCU series and
 * device. It finds the flash sector size, tests whether files share sectors, and checks each
 * contiguous run of file parts against the system-memory, main flash, SPIM and BLE windows. It
 * also checks SN and MAC addresses against those windows and against the loaded file parts. Every
 * check reads chip data through GetMCUIndexFromSerialsName and the ShareParameter tables, keyed by
 * the MCU type and device combo boxes, so a device must be selected first. Other handlers switch
 * the SPIM and AP-mode controls on from file start addresses, reset the link's factory data, check
 * download counters, and save the project to an .atcp file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// 根据相关参数，取得PT，WB系列芯片的Sector Size
        /// </summary>
        /// <returns>Sector Size</returns>
        public int GetFlashSectorSize()
        {
            // Every branch below assigns sectorSize, so this starting value is never returned as
            // it stands.
            int sectorSize = 2048;
            // The row is the selected series and the column is the selected device, so a device
            // must be selected before this is called.
            ulong DeviceCode = ShareParameter.DeviceIDList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][
                    comboBox_MCUDeviceType.SelectedIndex];
            // Four device codes are fixed here: two give 4096 and two give 2048. Every other
            // device asks UpdataFlashSectorSize, passing the series index and the code cast to
            // int.
            if (DeviceCode == 60129542129ul || DeviceCode == 64424509425ul)
                sectorSize = 4096;
            else if (DeviceCode == 60129542128ul || DeviceCode == 64424509424ul)
                sectorSize = 2048;
            else
                sectorSize = UpdataFlashSectorSize(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), (int)DeviceCode);
            return sectorSize;
        }

        /// <summary>
        /// 多个文件下载扇区冲突检验
        /// </summary>
        /// <param name="newFileInfo">需要检验的文件</param>
        /// <param name="tmpListFileInfo">文件信息集合</param>
        /// <param name="fileName">导致冲突的文件名称，如果没有冲突返回空字符串</param>
        /// <param name="currentIndex">如果是在删除状态下调用检验，此值为行号</param>
        /// <returns>true-检验正确；false-检验有扇区冲突</returns>
        public bool MultiFileDownloadAddrSectorClashCheck(FileInfo newFileInfo, List<FileInfo> tmpListFileInfo, out string fileName, int currentIndex = -1)
        {
            // Assigned first so that a true result always comes back with an empty name.
            fileName = string.Empty;
            //获取扇区大小
            int sectorSize = GetFlashSectorSize();

            //取得系统存储区信息
            uint bank1size = 0;
            uint bank2size = 0;
            // The two values returned by GetBootMemoryInfo are handed to GetNecessarySectorIndex
            // as bank1size and bank2size when it turns each file into sector indexes.
            GetBootMemoryInfo(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), out bank1size, out bank2size);

            //取得传入文件的相关信息，要占的扇区
            int[] newsectorList = ShareParameter.GetNecessarySectorIndex(newFileInfo, sectorSize, bank1size, bank2size);

            // Each stored file is compared sector by sector with the new file, and the first
            // shared index ends the whole check. For example, if the new file covers {4,5} and a
            // stored file covers {5,6}, j=0 with k=1 matches on 5 and that stored file's name is
            // reported.
            for (int i = 0; i < tmpListFileInfo.Count; i++) //历史下载内容每个文件循环检验一下
            {
                //如果是删除的情况，从备份文件集合中需要排除自己
                if (i == currentIndex)
                    continue;

                //取得当前循环文件要占的扇区
                int[] tempSectorList = ShareParameter.GetNecessarySectorIndex(tmpListFileInfo[i], sectorSize, bank1size, bank2size);
                //两个集合比较检查是否有冲突
                for (int j = 0; j < tempSectorList.Length; j++)  //每个下载片段比较
                {
                    // The cost grows with the product of the two list lengths for every stored
                    // file. That is fine for a few files, but large sector lists multiply quickly.
                    for (int k = 0; k < newsectorList.Length; k++)  //传入需要检验的文件循环比较
                    {
                        if (tempSectorList[j] == newsectorList[k])
                        {
                            string tempFilePath = tmpListFileInfo[i].FilePath;
                            // Keeps the text from the last backslash onward; the next line then
                            // drops the backslash. For example, path C:\fw\app.bin gives
                            // "\app.bin" here and then app.bin.
                            string tempFileName = tempFilePath.Substring(tempFilePath.LastIndexOf(@"\"));
                            fileName = tempFileName.Substring(1);
                            // Returns on the first clash, so only one conflicting file is ever
                            // named even if several overlap.
                            return false;
                        }
                    }
                }
            }
            // Reached when no stored file, apart from the skipped currentIndex row, shares a
            // sector, and also when the list is empty.
            return true;
        }

        ///<summary>  
        /// 文件下载地址检验,如果分片code地址不连续则分别判断  
        ///</summary>  
        ///<param name="tempFileInfo">需要检验的下载引用结构体</param> 
        ///<returns>true-检验正确 false-检验无效</returns> 
        private bool MultiFileDownloadAddrValidCheck(FileInfo tempFileInfo)
        {
            // The parts of one file are merged into address runs, and each run is range-checked
            // once through FileAddressValidCheck.
            uint start = 0;
            uint end = 0;
            // partInfo must hold at least one part, because the first run always starts at part 0.
            start = tempFileInfo.partInfo[0].PartStartAddress;

            //start和end地址区间需要连续，如果code00 和code01 地址不连续则分开检查
            for (int i = 0; i < tempFileInfo.partInfo.Count; i++)
            {
                if (i + 1 != tempFileInfo.partInfo.Count)
                {
                    // Part i and part i+1 join into one run when part i ends exactly where the
                    // next one starts. The sum is computed in long so start plus size cannot wrap.
                    // For example, 0x08000000 with size 0x400 followed by 0x08000400 forms one
                    // run.
                    if ((long)tempFileInfo.partInfo[i].PartStartAddress + tempFileInfo.partInfo[i].PartSize == tempFileInfo.partInfo[i + 1].PartStartAddress)
                    {
                        //如果地址连续则start不变，与后面一片地址连续检查
                        continue;
                    }
                    // A gap closes the current run at part i's end address. The run is checked,
                    // and start then moves to the first part of the next run.
                    end = tempFileInfo.partInfo[i].PartEndAddress;
                    // LoadFileType is passed as the info text, so any warning box names the file
                    // type that failed.
                    bool result = FileAddressValidCheck(tempFileInfo.LoadFileType, start, end);
                    if (result == false)
                        return false;
                    // Only reached after a successful check, so a failed run stops the scan before
                    // later parts are looked at.
                    start = tempFileInfo.partInfo[i + 1].PartStartAddress;
                }
                else  //最后一次 
                {
                    // The last part always closes the final run. A single-part file is therefore
                    // checked once, from its start address to its end address.
                    end = tempFileInfo.partInfo[i].PartEndAddress;
                    bool result = FileAddressValidCheck(tempFileInfo.LoadFileType, start, end);
                    if (result == false)
                        return false;
                }
            }
            // All runs passed their region checks.
            return true;
        }


        ///<summary>  
        /// 文件下载地址检验  如果不同mcu类型封装不同，起始地址会不同，要显示mcu类型和对应地址 
        ///</summary>  
        ///<param name="info">用来显示是哪个类型名称没有通过检查</param> 
        ///<param name="beginAddr">需要检验的起始地址</param> 
        ///<param name="endAddr">需要检验的结束地址</param> 
        ///<returns>true-检验正确 false-检验无效</returns> 
        private bool FileAddressValidCheck(string info, uint beginAddr, uint endAddr)
        {
            // With no device selected there is no flash size to check against, so the address is
            // rejected without a message.
            if (this.comboBox_MCUDeviceType.SelectedIndex < 0)
                return false;

            // Flash size comes from the FlashSizeList row for the series and the column for the
            // device, the same layout as DeviceIDList.
            uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][this.comboBox_MCUDeviceType.SelectedIndex];
            uint SPIMSize = 0;

            //需要检查是否相同芯片类型
            if (comboBox_SPIMSize.SelectedIndex == -1)
                SPIMSize = 0;
            else
            {
                string tmpStr = comboBox_SPIMSize.SelectedItem.ToString();
                // The SPIM item text is read up to "MB" and scaled to bytes. For example, "16MB"
                // gives 16 * 1024 * 1024 = 16777216. With no selection SPIMSize stays 0.
                SPIMSize = ShareParameter.StringToUInt32((tmpStr.Substring(0, tmpStr.IndexOf("MB"))), AT32WB415_OFFLINE_INDEX) * 1024 * 1024;
            }

            uint sysMemo_Addr = 0;
            uint sysMemo_size = 0;
            // Here the two outputs are used as the system-memory start address and its size.
            GetBootMemoryInfo(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), out sysMemo_Addr, out sysMemo_size);

            // The system-memory window is tested first, on the begin address only. Inside it, the
            // address is accepted only if the series has AP mode, the AP-mode box is checked and
            // the download interface index is not 1. Every other combination shows a warning.
            if (beginAddr >= sysMemo_Addr && beginAddr < sysMemo_Addr + sysMemo_size)
            {
                if (MCUHaveAPMode(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
                {
                    if (checkBox_APMode.Checked && comboBox_DownloadInterface_config.SelectedIndex != 1)
                    {
                        // The end address must also lie below the end of the window. A run that
                        // starts in system memory but spills past it is rejected.
                        if (endAddr >= sysMemo_Addr + sysMemo_size)
                        {
                            MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_SysMemo_Error_Info"),
                                CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_Include_SysMemo_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            else
            {
                // Outside system memory, the begin address picks the region. Below 0x08000000 only
                // the BLE window of AT32WB415_OFFLINE_INDEX is allowed; up to 0x08400000 is main
                // flash; up to 0x09400000 is SPIM; anything higher is rejected.
                if (beginAddr < 0x08000000)
                {
                    if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32WB415_OFFLINE_INDEX)
                    {
                        // BLE erase option index 2 limits the window to
                        // AT32_WB415_BLE_SECTORERASE_MAX_FLASH_SIZE above
                        // AT32_WB415_BLE_FLASH_ADDRESS. Other options allow
                        // AT32_WB415_BLE_FLASH_SIZE. Both ends must lie within base to base +
                        // limit, with both bounds included.
                        if (comboBox_BLE_EraseOptions.SelectedIndex == 2)
                        {
                            if ((beginAddr > ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS + ShareParameter.AT32_WB415_BLE_SECTORERASE_MAX_FLASH_SIZE) || (beginAddr < ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS)
                                || (endAddr > ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS + ShareParameter.AT32_WB415_BLE_SECTORERASE_MAX_FLASH_SIZE) || (endAddr < ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS))
                            {
                                MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_BLESector_Flash_Error_Info"),
    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                        else
                        {
                            if ((beginAddr > ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS + ShareParameter.AT32_WB415_BLE_FLASH_SIZE) || (beginAddr < ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS)
                                || (endAddr > ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS + ShareParameter.AT32_WB415_BLE_FLASH_SIZE) || (endAddr < ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS))
                            {
                                MessageBox.Show(info + " " + CInfoStringName.GetInfoString("Greaterthan_BLEMemo_Error_Info"),
    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else if (beginAddr < 0x08400000)
                {
                    // The upper bound is inclusive. With flashSize 0x10000, an end of 0x08010000
                    // passes and an end of 0x08010001 fails. The begin address is already at least
                    // 0x08000000 here, so only the end needs a lower bound.
                    if ((beginAddr > 0x08000000 + flashSize)
                        || (endAddr > 0x08000000 + flashSize)
                        || (endAddr < 0x08000000))
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else if (beginAddr < 0x09400000)
                {
                    // Series without SPIM support reject any SPIM address before its size is
                    // looked at.
                    if (false == MCUHaveSPIM(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_NotSuport_SPIM_Error_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    // The same inclusive test as for main flash, using the byte size parsed from
                    // the SPIM combo box.
                    if ((beginAddr > 0x08400000 + SPIMSize)
                        || (endAddr > 0x08400000 + SPIMSize)
                        || (endAddr < 0x08400000))
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_SPIM_Error_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else   //台外的地址均认为是不合法的
                {
                    MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Reached only when the flash, SPIM or BLE branch found no violation.
                return true;
            }
        }

        /// <summary>
        /// Shows or hides the SN fields to match the checkbox. It then re-runs the SPIM check,
        /// because an SN address inside the SPIM window also needs the SPIM fields.
        /// </summary>
        private void cbox_writeSN_Click(object sender, EventArgs e)
        {
            if (cbox_writeSN.Checked)
                EnableSNParamDisplay(true);
            else
                EnableSNParamDisplay(false);
            EnableSPIMParamCheck();
        }

        /// <summary>
        /// 描述：检验SN的起始地址是否符合要求
        /// </summary>
        /// <param name="SNAddress">欲检验的SN地址</param>
        /// <returns>true或false的检验结果</returns>
        private bool SNAddrValid(string SNAddress)
        {
            // With no device selected, neither flash size nor series can be used, so the SN
            // address is refused.
            if (this.comboBox_MCUDeviceType.SelectedIndex < 0)
                return false;

            uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][this.comboBox_MCUDeviceType.SelectedIndex];
            uint SPIMSize = 0;
            //需要检查是否相同芯片类型
            if (comboBox_SPIMSize.SelectedIndex == -1)
                SPIMSize = 0;
            else
            {
                string tmpStr = comboBox_SPIMSize.SelectedItem.ToString();
                // The SPIM size is parsed exactly as in FileAddressValidCheck, so both checks
                // agree on the SPIM window.
                SPIMSize = ShareParameter.StringToUInt32((tmpStr.Substring(0, tmpStr.IndexOf("MB"))), AT32WB415_OFFLINE_INDEX) * 1024 * 1024;
            }
            // The range check comes first. Only an address that fits a memory window is then
            // tested against the loaded files.
            if (this.txt_address_ValidInfo(SNAddress, flashSize, SPIMSize) == false)
            {
                return false;
            }
            else
            {
                //检测用户代码区是否符合要求
                bool result = true;
                // The SN is parsed as hex and treated as a 4-byte field. It fails if its first
                // byte or its last byte (address + 3) lies inside any part's range, from
                // PartStartAddress to PartStartAddress + PartSize - 1.
                uint SNAddrValue = ShareParameter.StringToUInt32(SNAddress, 16);
                for (int i = 0; i < m_listFileInfo.Count; i++)
                {
                    FileInfo tempFileInfo = m_listFileInfo[i];
                    for (int j = 0; j < tempFileInfo.partInfo.Count; j++)
                    {
                        uint quoteFileStartAddr = 0;
                        string quoteFileSuffixName = tempFileInfo.LoadFileType.ToUpper();
                        quoteFileStartAddr = tempFileInfo.partInfo[j].PartStartAddress;
                        // For example, a part at 0x08000000 with size 0x1000 ends at 0x08000FFF.
                        // An SN at 0x08000FFE overlaps it, while an SN at 0x08001000 passes.
                        if ((quoteFileStartAddr <= SNAddrValue) &&
                            (SNAddrValue <= (quoteFileStartAddr + tempFileInfo.partInfo[j].PartSize - 1)))
                        {
                            // There is no early return, so every part of every file is still
                            // scanned. Any single hit leaves the result false.
                            result = false;
                        }
                        // This is the last-byte test. It catches an SN that starts just before a
                        // part and runs into it.
                        if (quoteFileStartAddr <= SNAddrValue + 4 - 1 &&
                        SNAddrValue + 4 - 1 <= (quoteFileStartAddr + tempFileInfo.partInfo[j].PartSize - 1))
                        {
                            result = false;
                        }
                    }
                }
                return result;
            }
        }

        private bool MacAddrValid(string MacAddress)
        {
            // No device selected means the MAC address is refused outright.
            if (this.comboBox_MCUDeviceType.SelectedIndex < 0)
                return false;

            uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][this.comboBox_MCUDeviceType.SelectedIndex];
            {
                //检测用户代码区是否符合要求
                bool result = true;
                // The MAC is parsed as hex and treated as an 8-byte field that must not touch any
                // file part. Unlike the SN check, no memory-window range check is applied first.
                uint MacAddrValue = ShareParameter.StringToUInt32(MacAddress, 16);
                for (int i = 0; i < m_listFileInfo.Count; i++)
                {
                    FileInfo tempFileInfo = m_listFileInfo[i];
                    for (int j = 0; j < tempFileInfo.partInfo.Count; j++)
                    {
                        uint quoteFileStartAddr = 0;
                        string quoteFileSuffixName = tempFileInfo.LoadFileType.ToUpper();
                        quoteFileStartAddr = tempFileInfo.partInfo[j].PartStartAddress;
                        // For example, with a part ending at 0x08000FFF, a MAC at 0x08000FFA fails
                        // on its first byte, and a MAC at 0x08000FF0 fails on its last byte,
                        // 0x08000FF7.
                        if ((quoteFileStartAddr <= MacAddrValue) &&
                            (MacAddrValue <= (quoteFileStartAddr + tempFileInfo.partInfo[j].PartSize - 1)))
                        {
                            result = false;
                        }
                        // Here the last byte is MacAddrValue + 7, matching the 8-byte length. The
                        // SN check uses + 3.
                        if (quoteFileStartAddr <= MacAddrValue + 8 - 1 &&
    MacAddrValue + 8 - 1 <= (quoteFileStartAddr + tempFileInfo.partInfo[j].PartSize - 1))
                        {
                            result = false;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Accepts a hex address only if a 4-byte field starting there fits one window. The windows
        /// are main flash (0x08000000 to 0x08000000 + flashSize - 1), SPIM (0x08400000 to
        /// 0x08400000 + SPIMSize - 1) on SPIM-capable series, or system memory when AP mode is
        /// available and enabled.
        /// </summary>
        private bool txt_address_ValidInfo(string strAddr, uint flashSize, uint SPIMSize)
        {
            // An empty or null text fails before any parsing or chip lookup.
            if (string.IsNullOrEmpty(strAddr))
            {
                return false;
            }
            else
            {
                uint sysMemo_Addr = 0;
                uint sysMemo_size = 0;
                GetBootMemoryInfo(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), out sysMemo_Addr, out sysMemo_size);
                uint value = ShareParameter.StringToUInt32(strAddr, 16);

                // Anything below the main flash base is rejected. Because the flash and SPIM
                // ranges are tested before system memory, the system-memory branch is reached only
                // for addresses at or above 0x09400000.
                if (value < 0x08000000)
                {
                    return false;
                }
                else
                {
                    if (value >= 0x08000000 && value < 0x08400000)
                    {
                        if (value > (0x08000000 + flashSize - 1))
                        {
                            return false;
                        }
                        // This is the last-byte check. With flashSize 0x10000 the top address is
                        // 0x0800FFFF, so 0x0800FFFC passes (ending at 0x0800FFFF) and 0x0800FFFD
                        // fails.
                        if ((uint)(value + 4 - 1) > (0x08000000 + flashSize - 1))
                        {
                            return false;
                        }
                    }
                    else if (value >= 0x08400000 && value < 0x09400000)
                    {
                        if (false == MCUHaveSPIM(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
                            return false;

                        // With no SPIM size selected the top becomes 0x083FFFFF, so every address
                        // in this window fails.
                        if (value > (0x08400000 + SPIMSize - 1))
                        {
                            return false;
                        }
                        if ((uint)(value + 4 - 1) > (0x08400000 + SPIMSize - 1))
                        {
                            return false;
                        }
                    }
                    else if (value >= sysMemo_Addr && value < (uint)(sysMemo_Addr + sysMemo_size))
                    {
                        if (MCUHaveAPMode(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
                        {
                            // Here the interface index must be exactly 0, with AP mode checked.
                            // Any other combination rejects the address.
                            if (checkBox_APMode.Checked && comboBox_DownloadInterface_config.SelectedIndex == 0)
                            {
                                if ((uint)(value) > (sysMemo_Addr + sysMemo_size - 1))
                                {
                                    return false;
                                }
                                // The 4-byte field must end inside system memory. For example, an
                                // address 2 bytes below the window's end fails.
                                if ((uint)(value + 4 - 1) > (sysMemo_Addr + sysMemo_size - 1))
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else   //不支持系统内存的芯片，此处也认为不合法
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                    // Reached only from the flash, SPIM or system-memory branches after their
                    // bounds held.
                    return true;
                }
            }
        }

        private void button_SaveResetMode_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Stores whether the settings tab is the active one. Link parameters are reloaded only
        /// when the link handle is valid and the form is visible, so hidden forms and a closed link
        /// skip the reload.
        /// </summary>
        private void tabControl_ATLink_Selected(object sender, TabControlEventArgs e)
        {
            if (tabControl_ATLink.SelectedTab == tabPage_ATLinkSetting)
                m_InATLinkSettingSector = true;
            else
                m_InATLinkSettingSector = false;

            if (m_CLinkInterface.GetLinkHandle() != (IntPtr)(-1) && //linkhandle =-1是无效状态
                this.Visible)
            {
                InitATLinkParam();
            }
        }

        /// <summary>
        /// Re-evaluates SPIM visibility on every edit of the SN address text.
        /// </summary>
        private void textBox_SNAddr_TextChanged(object sender, EventArgs e)
        {
            EnableSPIMParamCheck();
        }

        /// <summary>
        /// Shows the SPIM fields when any relevant start address lies from 0x08400000 up to but not
        /// including 0x09400000. The addresses come from m_listFileInfo in add-project mode,
        /// otherwise from the selected project's code_ListBeginAddress, plus the SN address when SN
        /// writing is on.
        /// </summary>
        public void EnableSPIMParamCheck()
        {
            // Parsed up front but only used when the SN box is checked, at the end of the method.
            uint SN_StartAddr_DInt = ShareParameter.StringToUInt32(this.textBox_SNAddr.Text, 16);
            // Hidden first, so removing the last SPIM file or moving the SN address hides the
            // fields again. Any match below turns them back on.
            EnableSPIMParamDisplay(false);
            if (m_addProjectMode)
            {
                for (int i = 0; i < m_listFileInfo.Count; i++)
                {
                    uint tmpAddr = m_listFileInfo[i].StartAddress;
                    if (tmpAddr >= 0x08400000 && tmpAddr < 0x09400000)
                        EnableSPIMParamDisplay(true);
                }
            }
            else
            {
                // With no project selected, only the SN address can turn the SPIM fields on.
                if (this.comboBox_ProjectName.SelectedIndex != -1)
                {
                    for (int i = 0; i < m_listProjectExtraPara[this.comboBox_ProjectName.SelectedIndex].code_ListBeginAddress.Count; i++)
                    {
                        uint tmpAddr = m_listProjectExtraPara[this.comboBox_ProjectName.SelectedIndex].code_ListBeginAddress[i];
                        if (tmpAddr >= 0x08400000 && tmpAddr < 0x09400000)
                            EnableSPIMParamDisplay(true);
                    }
                }
            }

            if (cbox_writeSN.Checked)
            {
                if (SN_StartAddr_DInt >= 0x08400000 && SN_StartAddr_DInt < 0x09400000)
                    EnableSPIMParamDisplay(true);
            }
        }

        /// <summary>
        /// Enables the AP-mode checkbox, key box and labels when a loaded file starts inside the
        /// system-memory window of the current series group and the interface index is 0. Nothing
        /// here disables them. Each group tests its own window against every file's StartAddress.
        /// </summary>
        public void EnableAPModeParamCheck()
        {
            uint SN_StartAddr_DInt = ShareParameter.StringToUInt32(this.textBox_SNAddr.Text, 16);
            //AT32WB415芯片
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 2 || 
                GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32WB415_OFFLINE_INDEX)
            {
                for (int i = 0; i < m_listFileInfo.Count; i++)
                {
                    uint tmpAddr = m_listFileInfo[i].StartAddress;
                    // Here the window is 0x1FFFAC00 up to but not including 0x1FFFF400, for series
                    // index 2 and AT32WB415_OFFLINE_INDEX.
                    if (tmpAddr >= 0x1FFFAC00
                        && tmpAddr < 0x1FFFF400)
                    {
                        if (this.comboBox_DownloadInterface_config.SelectedIndex == 0)
                        {
                            this.checkBox_APMode.Enabled = true;
                            this.label_APModeKey2.Enabled = true;
                            this.textBox_APModeKey.Enabled = true;
                            this.label_APModeKey.Enabled = true;
                        }
                        // The loop stops at the first file in the window even when the interface
                        // index is not 0, since later files could not change the outcome.
                        break;
                    }
                }
            }

            //AT32W605芯片
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 5 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 8 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 9)
            {
                for (int i = 0; i < m_listFileInfo.Count; i++)
                {
                    uint tmpAddr = m_listFileInfo[i].StartAddress;
                    // Here the window is 0x1FFFE400 up to but not including 0x1FFFF400, for series
                    // indices 5, 8 and 9.
                    if (tmpAddr >= 0x1FFFE400
                        && tmpAddr < 0x1FFFF400)
                    {
                        if (this.comboBox_DownloadInterface_config.SelectedIndex == 0)
                        {
                            this.checkBox_APMode.Enabled = true;
                            this.label_APModeKey2.Enabled = true;
                            this.textBox_APModeKey.Enabled = true;
                            this.label_APModeKey.Enabled = true;
                        }
                        break;
                    }
                }
            }

            //AT32F421芯片
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F423_OFFLINE_INDEX
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A423_OFFLINE_INDEX 
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F405_OFFLINE_INDEX 
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F402_OFFLINE_INDEX
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F490_OFFLINE_INDEX)
            {
                for (int i = 0; i < m_listFileInfo.Count; i++)
                {
                    uint tmpAddr = m_listFileInfo[i].StartAddress;
                    // Here the window is 0x1FFFA400 up to but not including 0x1FFFF400, for the
                    // five *_OFFLINE_INDEX series in the condition above.
                    if (tmpAddr >= 0x1FFFA400
                        && tmpAddr < 0x1FFFF400)
                    {
                        if (this.comboBox_DownloadInterface_config.SelectedIndex == 0)
                        {
                            this.checkBox_APMode.Enabled = true;
                            this.label_APModeKey2.Enabled = true;
                            this.textBox_APModeKey.Enabled = true;
                            this.label_APModeKey.Enabled = true;
                        }
                        break;
                    }
                }
            }

            //AT32WM552芯片
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 20
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32M416_OFFLINE_INDEX
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32G412_OFFLINE_INDEX 
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F422_OFFLINE_INDEX
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 24)
            {
                for (int i = 0; i < m_listFileInfo.Count; i++)
                {
                    uint tmpAddr = m_listFileInfo[i].StartAddress;
                    // Here the window is 0x1FFF8000 up to but not including 0x1FFFF000, for
                    // indices 20 and 24 and the three named series.
                    if (tmpAddr >= 0x1FFF8000
                        && tmpAddr < 0x1FFFF000)
                    {
                        if (this.comboBox_DownloadInterface_config.SelectedIndex == 0)
                        {
                            this.checkBox_APMode.Enabled = true;
                            this.label_APModeKey2.Enabled = true;
                            this.textBox_APModeKey.Enabled = true;
                            this.label_APModeKey.Enabled = true;
                        }
                        break;
                    }
                }
            }

            //AT32F455芯片
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F455_OFFLINE_INDEX
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 16
                || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F457_OFFLINE_INDEX)
            {
                for (int i = 0; i < m_listFileInfo.Count; i++)
                {
                    uint tmpAddr = m_listFileInfo[i].StartAddress;
                    // Here the window is 0x1FFF7C00 up to but not including 0x1FFFE400, for index
                    // 16 and the two named series.
                    if (tmpAddr >= 0x1FFF7C00
                        && tmpAddr < 0x1FFFE400)
                    {
                        if (this.comboBox_DownloadInterface_config.SelectedIndex == 0)
                        {
                            this.checkBox_APMode.Enabled = true;
                            this.label_APModeKey2.Enabled = true;
                            this.textBox_APModeKey.Enabled = true;
                            this.label_APModeKey.Enabled = true;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Needs a working link and a Yes answer before it asks the link for a factory data reset.
        /// A return value of 0 counts as success and reloads the dialog through InitDlg.
        /// </summary>
        private void button_FactoryParam_Click(object sender, EventArgs e)
        {
            if (ATLinkStatusCheck() == false)
                return;
            //警告
            if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_CodeNum_Modify_Info"),
CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // The wait cursor is set before the blocking reset call and restored after both
            // outcomes.
            this.Cursor = Cursors.WaitCursor;
            byte retValue = this.m_CLinkInterface.ATLINKFactoryDataReset();
            if (retValue == 0)
            {
                InitDlg();
                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed"),
                    CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// 描述：检查下载次数是否在有效范围内
        /// </summary>
        /// <returns>true为有效，false为无效</returns>
        public bool DownloadTimesCheck()
        {
            // "Unlimited", or any empty field, skips the check and counts as valid.
            if ((label_DownLoadAllTimes.Text == "Unlimited") || (label_DownLoadAllTimes.Text == string.Empty)
                || (textBox_SuccessTimes.Text == string.Empty) || (textBox_FailedTimes.Text == string.Empty))
                return true;

            int DownLoadAllTimes = ShareParameter.StringToInt32(label_DownLoadAllTimes.Text, AT32WB415_OFFLINE_INDEX);
            int DownLoadSuccessTimes = ShareParameter.StringToInt32(textBox_SuccessTimes.Text, AT32WB415_OFFLINE_INDEX);
            int DownLoadFailedTimes = ShareParameter.StringToInt32(textBox_FailedTimes.Text, AT32WB415_OFFLINE_INDEX);
            // Valid only while the total exceeds success plus failed. For example, total 100 with
            // 60 successes and 39 failures gives 99, which is valid; with 40 failures the sum is
            // 100 and the result is false.
            if (DownLoadAllTimes <= (DownLoadSuccessTimes + DownLoadFailedTimes))
                return false;

            return true;
        }

        /// <summary>
        /// Runs the parameter, FAP and SLIB checks, collects the link and download restrictions
        /// from a dialog, then saves the project file. Any failed check or a cancelled dialog
        /// returns early.
        /// </summary>
        private void button_SaveOffProjectFile_Click(object sender, EventArgs e)
        {
            InitProgressBarAndInfo();
            // Argument 1 is passed to SaveParametersCheck; a false result stops the save before
            // any dialog opens.
            if (!SaveParametersCheck(1))
                return;

            //4337M1.0需求AT32M416芯片FAP的检测相关提示
            if (MCUHaveFAPLevel2(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                // The FAP warning is shown only for series whose FAP level 2 cannot be disabled.
                // FAPLevelCheck then runs for every series that has FAP level 2.
                if (MCUFAPLevel2CanNotDisable(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
                {
                    if (!FAPLevelWarning())
                    {
                        return;
                    }
                }
                if (!FAPLevelCheck())   //判断是否允许操作FAP相关操作
                {
                    return;
                }
            }

            // Series index 0 skips both SLIB checks. The power-on SLIB check also needs a device
            // selected.
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) > 0)
            {
                //5116P1.0 ATLink增加“降SLIB”功能
                if (this.checkBox_DisableSlib.Checked)
                {
                    if (false == DisableSlibParamCheck())
                        return;
                }

                //5231P1.0 增加上电增强功能
                if (this.checkBox_EnableSlib.Checked && this.comboBox_MCUDeviceType.SelectedIndex >= 0)
                {
                    //参数有效性检查
                    if (false == EnableSlibParameterCheck())
                        return;
                }
            }

            // In project-file mode the dialog is seeded from the *_projectFileMode fields.
            // Otherwise it gets the connected link's serial and AIN numbers, with both
            // restrictions off and an empty download key.
            ATLinkProjectFileSetting it = new ATLinkProjectFileSetting();
            //5126P1.0
            if (m_projectFileMode)
                it.SetParam(only_oneATLink_flag_projectFileMode, str_ATLink_SN_projectFileMode, only_oneDownload_flag_projectFileMode, str_oneDownloadKey_projectFileMode, str_ATLink_AIN_projectFileMode);
            else
                it.SetParam(false, ShareParameter.ATLinkSerialsNumber, false, string.Empty, ShareParameter.ATLinkAINNumber);
            // Cancelling here returns before any instance field is changed.
            if (it.ShowDialog(this) != DialogResult.OK)
                return;

            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "Atcp Files(*.atcp)|*.atcp";

            if (fileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The dialog values are copied into the instance fields only after a file name is
                // chosen, just before OfflineProjectFileSave is called.
                this.only_oneATLink_flag = it.m_oneATLink;
                this.str_ATLink_SN = it.m_ATLinkSN;
                this.str_ATLink_AIN = it.m_ATLinkAIN;
                this.only_oneDownload_flag = it.m_oneDownload;
                this.str_oneDownloadKey = it.m_oneDownloadKey;
                bool success = OfflineProjectFileSave(fileDialog.FileName);
                if (success)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Savefile_Succeed"),
                        CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                }
                else
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Savefile_Failed"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                }
            }

            // The fields are cleared whether the save succeeded, failed or the file dialog was
            // cancelled. They hold the dialog values only while OfflineProjectFileSave runs.
            this.only_oneATLink_flag = false;
            this.str_ATLink_SN = string.Empty;
            this.str_ATLink_AIN = string.Empty;
            this.only_oneDownload_flag = false;
            this.str_oneDownloadKey = string.Empty;
        }

    }
}
