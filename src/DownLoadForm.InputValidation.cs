/*
 * Works out which memory regions the loaded files and the serial-number address touch, builds the
 * erase-option list from those regions, saves the form's controls into the XML configuration, and
 * checks file, serial-number and MAC addresses before a download. UpdateDownloadPositionFlag sets
 * the region flags (inFlashFlag and the others) that EraseTypeSet reads, so it must run first
 * whenever the file list or the SN address changes. MultiFileDownloadCheck reloads each entry of
 * ShareParameter.listFileInfo and replaces entries whose checksum changed. It then validates each
 * part's address range through File_address_ValidInfo and the static txt_*_ValidInfo range checks.
 * Failures are shown to the user in a message box, sometimes also in the red operation-info label,
 * and returned as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace MivoNia
{
    public partial class DownLoadForm : Form
    {
        /// <summary>
        /// 通过加载文件路径来区分下载地址区域
        /// </summary>
        public void UpdateDownloadPositionFlag()
        {

            // All five flags are cleared first, so a region stays marked only if some current file
            // or the SN address still lies in it; without this, flags left from a previously
            // loaded file list would carry over.
            inFlashFlag = false;
            inSPIMFlag = false;
            inSYSFlag = false;
            inBLEFlag = false;
            inQSPIFlag = false;
            // FileInMemoPos is a bit mask and a file may set several bits: a value of 3 (1|2) sets
            // both inFlashFlag and inSPIMFlag. Flags are ORed across all files, so an empty list
            // leaves every flag false.
            for (int i = 0; i < ShareParameter.listFileInfo.Count; i++)
            {
                if ((ShareParameter.listFileInfo[i].FileInMemoPos & 1u) == 1u)
                {
                    inFlashFlag = true;
                }
                // Bit 2 marks SPIM, bit 4 SYS, bit 8 BLE and bit 16 QSPI; each test is
                // independent, so one file can raise any mix of them.
                if ((ShareParameter.listFileInfo[i].FileInMemoPos & 2u) == 2u)
                {
                    inSPIMFlag = true;
                }
                if ((ShareParameter.listFileInfo[i].FileInMemoPos & 4u) == 4u)
                {
                    inSYSFlag = true;
                }
                if ((ShareParameter.listFileInfo[i].FileInMemoPos & 8u) == 8u)
                {
                    inBLEFlag = true;
                }
                if ((ShareParameter.listFileInfo[i].FileInMemoPos & 16u) == 16u)
                {
                    inQSPIFlag = true;
                }
            }
            // When SN writing is on, the SN address counts as a download target too, so its region
            // is marked even if no file covers it.
            if (m_WriteSNFlag)
            {
                // The text box is parsed in base 16, so the text "08001000" gives 0x08001000.
                uint addr = ShareParameter.StringToUInt32(textBox_SNAddr.Text, 16);
                // The SPIM window is considered only on parts for which MCUHaveSPIM reports true;
                // on other parts an address there marks nothing.
                if (ShareParameter.MCUHaveSPIM(ShareParameter.AT32DeviceSerial))
                {
                    if (addr >= 0x08400000u && addr < 0x09400000u)
                    {
                        inSPIMFlag = true;
                    }
                }
                // This is the same window that txt_address_ValidInfo checks against GetFlashSize;
                // an SN address such as 0x08001000 marks inFlashFlag.
                if (addr >= 0x08000000u && addr < 0x08400000u)
                {
                    inFlashFlag = true;
                }
                if (ShareParameter.MCUHaveAPMode(ShareParameter.AT32DeviceSerial))
                {
                    // The OTP3 window runs from ATCHIP_OTP3_ADDRESS up to but not including
                    // ATCHIP_OTP3_ADDRESS + ATCHIP_OTP3_SIZE, and is looked at only when
                    // MCUHaveAPMode reports true.
                    if (addr >= ShareParameter.ATCHIP_OTP3_ADDRESS && addr < (ShareParameter.ATCHIP_OTP3_ADDRESS + ShareParameter.ATCHIP_OTP3_SIZE))
                        inSYSFlag = true;
                }

            }
        }
        /// <summary>
        /// 擦除设置
        /// </summary>
        public void EraseTypeSet()
        {
            // The list is rebuilt from scratch on each call so that entries from an earlier region
            // set are dropped. The order of the Add calls below fixes the indexes under which
            // DownloadEraseType is saved and restored.
            comboBox_EraseOptions.Items.Clear();

            // region collects one localized name per marked region in a fixed order: SYS, Flash,
            // SPIM, QSPI. inBLEFlag adds nothing to this list.
            var region = new List<string>();
            if (inSYSFlag)
            {
                region.Add(CInfoStringName.GetInfoString("SYSM_All_Erase_Info"));
            }
            if (inFlashFlag)
            {
                region.Add(CInfoStringName.GetInfoString("Flash_All_Erase_Info"));
            }
            if (inSPIMFlag)
            {
                region.Add(CInfoStringName.GetInfoString("SPIM_All_Erase_Info"));
            }

            if (inQSPIFlag)
            {
                region.Add(CInfoStringName.GetInfoString("QSPI_All_Erase_Info"));
            }
            //区域都有需要全部擦除
            if (inFlashFlag && inSPIMFlag && inSYSFlag && inQSPIFlag)
            {
                // When all four regions are marked, the single option string
                // ATLink_EraseOption3_Info is used instead of a joined list of region names.
                comboBox_EraseOptions.Items.Add(CInfoStringName.GetInfoString("ATLink_EraseOption3_Info"));
            }
            else
            {
                // region_str starts as null rather than empty so that the null test below can tell
                // whether any region was marked; += on a null string treats it as empty.
                string region_str = null;
                // Names are joined with the localized And_Info text only between items. For
                // example, with Flash and SPIM marked the result is the Flash name, And_Info, then
                // the SPIM name; a space and All_Erase_Info are appended afterwards.
                for (int i = 0; i < region.Count; i++)
                {
                    region_str += region[i];
                    if (i < (region.Count - 1))
                    {
                        region_str += CInfoStringName.GetInfoString("And_Info");
                    }
                }

                if (region_str != null)
                {
                    region_str += " ";
                    region_str += CInfoStringName.GetInfoString("All_Erase_Info");
                    comboBox_EraseOptions.Items.Add(region_str);
                }
                else
                {
                    // With no region marked (for example an empty file list and SN writing off),
                    // the code falls back to the same option as the all-regions case, so the combo
                    // box still gets a first entry.
                    comboBox_EraseOptions.Items.Add(CInfoStringName.GetInfoString("ATLink_EraseOption3_Info"));
                }
            }
            // Further options depend on the connected probe type; with no link interface, no entry
            // is added after the first one.
            if (m_CLinkInterface != null)
            {
                if (m_CLinkInterface.GetLinkType() == (int)LinkType.J_LINK)
                {
                    // The condition reduces to inFlashFlag || inSPIMFlag || inQSPIFlag. For a
                    // J-Link, ATLink_EraseOption0_Info is always added last, so its index is 1 or
                    // 2 depending on this test.
                    if (!(inFlashFlag == false && inSPIMFlag == false) || inQSPIFlag == true)
                    {
                        comboBox_EraseOptions.Items.Add(CInfoStringName.GetInfoString("ATLink_EraseOption1_Info"));
                    }

                    comboBox_EraseOptions.Items.Add(CInfoStringName.GetInfoString("ATLink_EraseOption0_Info"));
                }
                else
                {
                    // Every other link type gets ATLink_EraseOption1_Info as the second and last
                    // entry.
                    comboBox_EraseOptions.Items.Add(CInfoStringName.GetInfoString("ATLink_EraseOption1_Info"));
                }
            }
            // The saved index is reused only while it still fits the rebuilt list; otherwise index
            // 1 is selected.
            if (ShareParameter.DownloadEraseType < comboBox_EraseOptions.Items.Count)
            {
                comboBox_EraseOptions.SelectedIndex = ShareParameter.DownloadEraseType;
            }
            else comboBox_EraseOptions.SelectedIndex = 1;

            // The BLE combo box keeps its current items; the saved DownloadBLEEraseType is applied
            // with the same bound check and the same fallback to index 1.
            if (ShareParameter.DownloadBLEEraseType < comboBox_BLE_EraseOptions.Items.Count)
            {
                comboBox_BLE_EraseOptions.SelectedIndex = ShareParameter.DownloadBLEEraseType;
            }
            else comboBox_BLE_EraseOptions.SelectedIndex = 1;

            // Both controls are enabled after every rebuild, whichever regions were found.
            label_EraseOptions.Enabled = true;
            comboBox_EraseOptions.Enabled = true;

        }
        /// <summary>
        /// 保存当前控件状态到配置文件
        /// </summary>
        public void SaveComponentValue()
        {
            // Without an existing config file nothing is written, and the ShareParameter fields
            // are also left unchanged, since every assignment below comes after this return.
            if (!File.Exists(ShareParameter.ConfigFilePath)) return;

            // Each setting is written both to its ShareParameter field and to the matching
            // Configuration/... node of this in-memory document; the file on disk is updated only
            // once, by SaveXMLDoc at the end.
            XmlDocument xml = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);

            // Combo-box selections are stored as their index, which EraseTypeSet later restores.
            // When nothing is selected, SelectedIndex is -1 and is saved as "-1".
            ShareParameter.DownloadEraseType = this.comboBox_EraseOptions.SelectedIndex;
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadEraseType", Convert.ToString(ShareParameter.DownloadEraseType));
            ShareParameter.DownloadBLEEraseType = this.comboBox_BLE_EraseOptions.SelectedIndex;
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadBLEEraseType", Convert.ToString(ShareParameter.DownloadBLEEraseType));
            // Each check box is stored as the integer 1 or 0 in ShareParameter and as the string
            // "1" or "0" in the XML.
            if (this.checkBox_BLE_DisableFAP.Checked)
            {
                ShareParameter.DownloadBLEDisableFAP = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadBLEDisableFAP", "1");
            }
            else
            {
                ShareParameter.DownloadBLEDisableFAP = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadBLEDisableFAP", "0");
            }
            if (this.checkBox_BLE_EnableFAP.Checked)
            {
                ShareParameter.DownloadBLEEnableFAP = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadBLEEnableFAP", "1");
            }
            else
            {
                ShareParameter.DownloadBLEEnableFAP = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadBLEEnableFAP", "0");
            }

            if (this.cbox_verification.Checked)
            {
                ShareParameter.DownloadVerifyFlag = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadVerifyFlag", "1");
            }
            else
            {
                ShareParameter.DownloadVerifyFlag = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadVerifyFlag", "0");
            }

            if (this.checkBox_BottomFree.Checked)
            {
                ShareParameter.DownloadButtomFree = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadButtomFree", "1");
            }
            else
            {
                ShareParameter.DownloadButtomFree = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadButtomFree", "0");
            }
            // The wait time is saved as the list position of the chosen entry, not as a time
            // value, so the combo box's item order must stay stable for a saved index to keep its
            // meaning.
            ShareParameter.ButtomFreeWaitTime = this.comboBox_ButtomFreeWaitTime.SelectedIndex;
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/ButtomFreeWaitTime", Convert.ToString(ShareParameter.ButtomFreeWaitTime));
            if (this.checkBoxDisableFAP.Checked)
            {
                ShareParameter.DownloadDisableFAP = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadDisableFAP", "1");
            }
            else
            {
                ShareParameter.DownloadDisableFAP = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadDisableFAP", "0");
            }
            if (this.cbox_EnableFAP.Checked)
            {
                ShareParameter.DownloadEnableFAP = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadEnableFAP", "1");
            }
            else
            {
                ShareParameter.DownloadEnableFAP = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadEnableFAP", "0");
            }

            // The FAP level is likewise saved as the selected index, written straight from the
            // control.
            ShareParameter.DownloadEnableFAPLevel = this.comboBox_FAPLevel.SelectedIndex;
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadEnableFAPLevel", Convert.ToString(this.comboBox_FAPLevel.SelectedIndex));

            if (this.cbox_writeSN.Checked)
            {
                ShareParameter.DownloadSNFlag = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadSNFlag", "1");
            }
            else
            {
                ShareParameter.DownloadSNFlag = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadSNFlag", "0");
            }

            if (this.cbox_writeMac.Checked)
            {
                ShareParameter.DownloadMacFlag = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadMacFlag", "1");
            }
            else
            {
                ShareParameter.DownloadMacFlag = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadMacFlag", "0");
            }

            if (this.cbox_writeUserSystemData.Checked)
            {
                ShareParameter.DownloadUserSystemDataFlag = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadUserSystemDataFlag", "1");
            }
            else
            {
                ShareParameter.DownloadUserSystemDataFlag = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadUserSystemDataFlag", "0");
            }
                                    

            // The Slib options are read from their check boxes only when m_HaveSlibFlag is set;
            // otherwise both are forced to 0, so the config never keeps an enabled Slib value for
            // a part without that option.
            if (m_HaveSlibFlag)
            {                
                if (this.checkBox_DisableSlib.Checked)
                {
                    ShareParameter.DownloadDisableSlib = 1;
                    OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadDisableSlib", "1");
                }
                else
                {
                    ShareParameter.DownloadDisableSlib = 0;
                    OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadDisableSlib", "0");
                }
                if (this.checkBox_EnableSlib.Checked)
                {
                    ShareParameter.DownloadEnableSlib = 1;
                    OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadEnableSlib", "1");
                }
                else
                {
                    ShareParameter.DownloadEnableSlib = 0;
                    OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadEnableSlib", "0");
                }
            }
            else
            {
                ShareParameter.DownloadDisableSlib = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadDisableSlib", "0");
                ShareParameter.DownloadEnableSlib = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadEnableSlib", "0");
            }

            // No control is read for this path; the current ShareParameter value is written back
            // unchanged.
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadUserSystemDataFilePath", ShareParameter.DownloadUserSystemDataFilePath);

            // The SN and MAC numeric fields are parsed as hex into ShareParameter, while the XML
            // receives the raw text-box string, so the stored text keeps the user's formatting,
            // such as leading zeros.
            ShareParameter.DownloadSNAddr = ShareParameter.IntParse(this.textBox_SNAddr.Text, System.Globalization.NumberStyles.HexNumber);
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadSNAddr", this.textBox_SNAddr.Text);

            ShareParameter.DownloadSNLastNum = ShareParameter.IntParse(this.textBox_SNNum.Text, System.Globalization.NumberStyles.HexNumber);
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadSNLastNum", this.textBox_SNNum.Text);

            ShareParameter.DownloadSNStep = ShareParameter.IntParse(this.textBox_SNStep.Text, System.Globalization.NumberStyles.HexNumber);
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadSNStep", this.textBox_SNStep.Text);

            ShareParameter.DownloadMacAddr = ShareParameter.IntParse(this.textBox_MacAddr.Text, System.Globalization.NumberStyles.HexNumber);
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadMacAddr", this.textBox_MacAddr.Text);

            // ToLower makes the XML hold "true" or "false" instead of the "True" or "False" that
            // Convert.ToString returns.
            ShareParameter.DownloadMacAutoIncrease = this.cbox_AutoIncrease.Checked;
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadMacAutoIncrease", Convert.ToString(this.cbox_AutoIncrease.Checked).ToLower());

            // The six MAC byte boxes are parsed as hex and packed most-significant first into the
            // low 48 bits: 00, 11, 22, 33, 44, 55 gives 0x001122334455. Each box is expected to
            // hold one byte (at most FF), since the additions act as a byte-wise OR only then.
            UInt64 macAddrVal = ShareParameter.StringToUInt64(textBox_Mac1.Text, 16) << 40;
            macAddrVal += ShareParameter.StringToUInt64(textBox_Mac2.Text, 16) << 32;
            macAddrVal += ShareParameter.StringToUInt64(textBox_Mac3.Text, 16) << 24;
            macAddrVal += ShareParameter.StringToUInt64(textBox_Mac4.Text, 16) << 16;
            macAddrVal += ShareParameter.StringToUInt64(textBox_Mac5.Text, 16) << 8;
            macAddrVal += ShareParameter.StringToUInt64(textBox_Mac6.Text, 16);
            ShareParameter.DownloadMacLastValue = macAddrVal;
            // X12 writes exactly twelve upper-case hex digits, zero-padded, for example
            // 001122334455.
            OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadMacLastValue", macAddrVal.ToString("X12"));
            if (this.checkBox_run.Checked)
            {
                ShareParameter.DownloadResetRunFlag = 1;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadResetRunFlag", "1");
            }
            else
            {
                ShareParameter.DownloadResetRunFlag = 0;
                OperateXML.SetXMLNodeInnerText(xml, "Configuration/DownloadResetRunFlag", "0");
            }


            // The document reaches disk only here; if an earlier step throws, this call is not
            // reached and the file stays as it was.
            OperateXML.SaveXMLDoc(xml, ShareParameter.ConfigFilePath);
        }
        /// <summary>
        /// 加载文件检查
        /// </summary>
        /// <returns></returns>
        private bool MultiFileDownloadCheck()
        {

            // Each entry is reopened from disk, so changes made to a file after it was added are
            // picked up before download. The first failing entry ends the check with false, and
            // later entries are not examined.
            for (int i = 0; i < ShareParameter.listFileInfo.Count; ++i)
            {
                FileInfo tempFileInfo = ShareParameter.listFileInfo[i];

                // A false result from OpenDownloadFile aborts the whole check at once.
                if (!MainFunctionForm.OpenDownloadFile(ref tempFileInfo, false)) return false;

                // tempFileInfo is updated through ref here, before its checksum is compared with a
                // fresh read of the list entry.
                ShareParameter.CheckFileInMemoPos(ref tempFileInfo);

                FileInfo listTempInfo = ShareParameter.listFileInfo[i];
                //多文件直接下载
                if (tempFileInfo.Filechecksum == listTempInfo.Filechecksum)
                {
                    // The checksum is unchanged, so the stored entry is kept and its part
                    // addresses are validated as they are.
                    if (!File_address_ValidInfo(listTempInfo)) return false;
                }
                else
                {
                    // The checksum changed, so the reloaded info replaces the list entry and
                    // ShowResultEvent7 is raised for that row before the new addresses are
                    // validated.
                    ShareParameter.listFileInfo[i] = tempFileInfo;
                    ShowResultEvent7(i);
                    if (!File_address_ValidInfo(tempFileInfo)) return false;
                }
                // The clash check runs on the list entry, which may just have been replaced. The
                // out parameter names the file it conflicts with and is used only in the warning
                // text.
                string FileName = string.Empty;
                bool rstcode = ShareParameter.MultiFileDownloadAddrClashCheck(ShareParameter.listFileInfo[i], out FileName,i);//检查地址冲突
                if (!rstcode)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("MultiFile_Address_Same_Info") + FileName + " / " + ShareParameter.listFileInfo[i].LoadFileType, CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Checks every part's start and end address. The rule to apply is chosen per part from its
        /// start address alone, and the end address is then held to that same rule. The first
        /// failing part sets a red status line, shows an error box and returns false; a file with
        /// no parts passes.
        /// </summary>
        private bool File_address_ValidInfo(FileInfo tempFileInfo)
        {
            UInt32 beginAddr = 0;
            UInt32 endAddr = 0;
            for (int i = 0; i < tempFileInfo.partInfo.Count; i++)
            {
                string fileType = tempFileInfo.LoadFileType.ToUpper();
                beginAddr = tempFileInfo.partInfo[i].PartStartAddress;
                endAddr = tempFileInfo.partInfo[i].PartEndAddress;
                // Addresses below 0x08000000 use the BLE sector-erase window only when
                // m_EraseBLEFlag equals 2. Otherwise they fall through to the general check below,
                // where txt_address_ValidInfo applies BLEFlashSize instead.
                if (beginAddr < 0x08000000u && (m_EraseBLEFlag == 2))
                {
                    if (txt_BLESectorErase_address_ValidInfo(beginAddr.ToString("X8")) == false || txt_BLESectorErase_address_ValidInfo(endAddr.ToString("X8")) == false)
                    {
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_BLESector_Flash_Error_Info"));
                        MessageBox.Show(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_BLESector_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }
                else
                {
                    // For two of the listed series, qspiCheck holds only when the start lies in
                    // the QSPI window; for the other listed series it holds for any address, so
                    // every part of those series goes through txt_QSPI_address_ValidInfo instead
                    // of txt_address_ValidInfo.
                    bool qspiCheck = ((ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437)
                                      && beginAddr >= ShareParameter.ATCHIP_QSPI_START_ADDRESS && beginAddr < ShareParameter.ATCHIP_QSPI_END_ADDRESS)
                                     || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F402
                                     || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F405
                                     || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F490
                                     || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F455
                                     || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F456
                                     || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F457;
                    if (qspiCheck)
                    {
                        if (txt_QSPI_address_ValidInfo(beginAddr.ToString("X8")) == false || txt_QSPI_address_ValidInfo(endAddr.ToString("X8")) == false)
                        {
                            SetOprationInfoColor(Color.Red);
                            SetOprationInfo(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Greaterthan_QSPI_Error_Info"));
                            MessageBox.Show(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Greaterthan_QSPI_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            return false;
                        }
                    }
                    else
                    {
                        // All remaining parts use the flash, bank, OTP and BLE range check. A part
                        // from 0x08000000 to 0x0800FFFF passes when GetFlashSize returns at least
                        // 0x10000.
                        if (txt_address_ValidInfo(beginAddr.ToString("X8")) == false || txt_address_ValidInfo(endAddr.ToString("X8")) == false)
                        {
                            SetOprationInfoColor(Color.Red);
                            SetOprationInfo(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"));
                            MessageBox.Show(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Static check on a hex address string. Only addresses below 0x08000000 can pass, and only
        /// while the connection state is one of the two BLE-connected states and the address lies
        /// in [BLEFlashAddress, BLEFlashAddress + AT32_WB415_BLE_SECTORERASE_MAX_FLASH_SIZE). Null
        /// or empty input returns false.
        /// </summary>
        public static bool txt_BLESectorErase_address_ValidInfo(string strAddr)
        {
            if (string.IsNullOrEmpty(strAddr))
            {
                return false;
            }
            else
            {
                // Parsing is in base 16, which is why File_address_ValidInfo formats its addresses
                // with X8 before calling.
                UInt32 addr = ShareParameter.StringToUInt32(strAddr, 16);
                if (addr < 0x08000000u)
                {
                    if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED || ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
                    {
                        if (addr >= ShareParameter.BLEFlashAddress && addr < (ShareParameter.BLEFlashAddress + ShareParameter.AT32_WB415_BLE_SECTORERASE_MAX_FLASH_SIZE))
                            return true;
                    }
                    return false;
                }
                else return false;
            }

        }
        /// <summary>
        /// Accepts an address by region. Below 0x08000000 it must lie in the BLE flash window while
        /// a BLE link is connected. From 0x08000000 it must stay within the device flash size. From
        /// 0x08400000 to below 0x09400000 it needs Bank3En not to be "false" and must stay within
        /// the external flash size. In the OTP3 window it needs MCUIsAPMode. Anything else is
        /// rejected; null or empty input returns false.
        /// </summary>
        public static bool txt_address_ValidInfo(string strAddr)
        {
            if (string.IsNullOrEmpty(strAddr))
            {
                return false;
            }
            else
            {
                UInt32 addr = ShareParameter.StringToUInt32(strAddr, 16);
                // Both sizes are read on every call, even when the address falls outside their
                // windows.
                UInt32 FlashSize = ShareParameter.GetFlashSize();
                UInt32 ExtFlashSize = ShareParameter.GetExtFlashSize();

                if (addr < 0x08000000u)
                {
                    if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED || ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
                    {
                        if (addr >= ShareParameter.BLEFlashAddress && addr < (ShareParameter.BLEFlashAddress + ShareParameter.BLEFlashSize))
                            return true;
                    }
                    return false;
                }
                else
                {
                    if (addr >= 0x08000000u && addr < 0x08400000u)
                    {
                        // The bound includes the last byte: with FlashSize 0x40000, 0x0803FFFF
                        // passes and 0x08040000 fails. A FlashSize of 0 wraps the bound to
                        // 0x07FFFFFF, which rejects every address in this window.
                        if ((addr > (0x08000000u + FlashSize - 1)))
                        {
                            return false;
                        }
                    }
                    else if (addr >= 0x08400000u && addr < 0x09400000u)
                    {
                        // Bank3En is compared as a string, so only the exact lower-case text
                        // "false" closes this window; any other value, including empty, leaves the
                        // decision to the size check.
                        if (ShareParameter.Bank3En == "false")
                        {
                            return false;
                        }
                        // Same inclusive bound as main flash, measured from 0x08400000: with
                        // ExtFlashSize 0x100000, 0x084FFFFF passes and 0x08500000 fails.
                        if (addr > (0x08400000u + ExtFlashSize - 1))
                        {
                            return false;
                        }
                    }
                    else if (addr >= ShareParameter.ATCHIP_OTP3_ADDRESS && addr < (ShareParameter.ATCHIP_OTP3_ADDRESS + ShareParameter.ATCHIP_OTP3_SIZE))
                    {
                        if (!ShareParameter.MCUIsAPMode)
                            return false;
                    }
                    else
                    {
                        return false;
                    }
                    return true;
                }
            }
        }
        /// <summary>
        /// Static check applied to parts routed here by qspiCheck; null or empty text yields false
        /// before any parsing.
        /// </summary>
        public static bool txt_QSPI_address_ValidInfo(string strAddr)
        {
            if (string.IsNullOrEmpty(strAddr))
            {
                return false;
            }
            else
            {
                UInt32 addr = ShareParameter.StringToUInt32(strAddr, 16);
                if (addr >= ShareParameter.ATCHIP_QSPI_START_ADDRESS && addr < ShareParameter.ATCHIP_QSPI_END_ADDRESS)
                {
                    return true;
                }
                else return true;
            }
        }
        /// <summary>
        /// SN地址是否有效
        /// </summary>
        /// <returns></returns>
        private bool SNAddrValid()
        {
            if (string.IsNullOrEmpty(m_SNAddress))
            {
                MessageBox.Show(labeladdr1.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            if (!ShareParameter.IsHexadecimal(m_SNAddress))
            {
                MessageBox.Show(labeladdr1.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            // Four-byte alignment is required only on an ATLINK probe: 0x08001002 fails there
            // (remainder 2) but passes this step on other links. GetLinkType is called directly,
            // so a link interface must exist before this method runs.
            if (m_CLinkInterface.GetLinkType() == (int)LinkType.ATLINK)
            {
                UInt32 addr = ShareParameter.StringToUInt32(m_SNAddress, 16);
                if (addr % 4 != 0)
                {
                    MessageBox.Show(labeladdr1.Text + " " + CInfoStringName.GetInfoString("Input_4BytesAligned_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(m_SNValue))
            {
                MessageBox.Show(labelcurrentsn1.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            if (!ShareParameter.IsHexadecimal(m_SNValue))
            {
                MessageBox.Show(labelcurrentsn1.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            if (string.IsNullOrEmpty(m_SNStep))
            {
                MessageBox.Show(labelstep1.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            if (!ShareParameter.IsHexadecimal(m_SNStep))
            {
                MessageBox.Show(labelstep1.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
          
            // An SN address from 0x08400000 up to 0x093FFFFF is refused with a warning while
            // Bank3En is "false", before the general SNAddrValidCheck runs.
            UInt32 sn_addr = ShareParameter.StringToUInt32(m_SNAddress, 16);
            if (sn_addr >= 0x08400000u && sn_addr < 0x09400000u)
            {
                if (ShareParameter.Bank3En == "false")
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("SNFlash_Include_Bank13_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }

            // SNAddrValidCheck gives the final verdict only after every format check has passed;
            // its failure uses a generic invalid-address message instead of a field label.
            if (!SNAddrValidCheck())
            {
                MessageBox.Show(CInfoStringName.GetInfoString("SN_Addr_Invalid_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// MAC地址是否有效
        /// </summary>
        /// <returns></returns>
        private bool MacAddrValid()
        {
            if (string.IsNullOrEmpty(m_MacAddress))
            {
                MessageBox.Show(labelWriteAddr.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            if (!ShareParameter.IsHexadecimal(m_MacAddress))
            {
                MessageBox.Show(textBox_MacAddr.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            if (m_CLinkInterface.GetLinkType() == (int)LinkType.ATLINK)
            {
                // On an ATLINK probe, 0x0801FFFC passes because it divides by 4, while 0x0801FFFE
                // fails with the alignment error.
                UInt32 addr = ShareParameter.StringToUInt32(m_MacAddress, 16);
                if (addr % 4 != 0)
                {
                    MessageBox.Show(textBox_MacAddr.Text + " " + CInfoStringName.GetInfoString("Input_4BytesAligned_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(m_MacValue))
            {
                MessageBox.Show(labelDeviceAddr.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }
            if (!ShareParameter.IsHexadecimal(m_MacValue))
            {
                MessageBox.Show(labelDeviceAddr.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }

            // The same bank window as for the SN address applies: while Bank3En is "false", a MAC
            // address from 0x08400000 up to 0x093FFFFF is refused with a warning.
            UInt32 mac_addr = ShareParameter.StringToUInt32(m_MacAddress, 16);
            if (mac_addr >= 0x08400000u && mac_addr < 0x09400000u)
            {
                if (ShareParameter.Bank3En == "false")
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("MacFlash_Include_Bank13_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            // MacAddrValidCheck decides last, once the format, alignment and bank checks have
            // passed; its failure shows a generic invalid-address message.
            if (!MacAddrValidCheck())
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Mac_Addr_Invalid_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }
 
        
    }
}
