/*
 * Runs the chip-protection checks and device steps of the download form, and stamps serial numbers
 * and MAC values. The address checks reject an SN or MAC target that overlaps any part of a loaded
 * file. The FAP checks compare the first byte of the user system data file with the chosen level
 * and ask the user through dialogs whether to go on. Each *Operation method has the same shape:
 * stop on m_CancelFlag, set the progress display, make one device call through m_CLinkInterface or
 * a helper, then report the result in green or red. The result also goes to the operation label,
 * the timestamped log through m_ShowResultEvent and, on failure, a message box. State is shared
 * through flags: FAPStatusInFile refreshes m_WriteOPTFlag from the checkbox, and the show-again
 * choices from the dialogs are written back into fields that the checks read on later calls.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

namespace MivoNia
{
    public partial class DownLoadForm : Form
    {
        /// <summary>
        /// Returns true only when m_SNAddress passes the text check and no byte of the 4-byte span
        /// that starts there falls inside any part of any file in ShareParameter.listFileInfo.
        /// Every part of every file is tested even after a hit, and one hit is enough to leave
        /// valid false.
        /// </summary>
        private bool SNAddrValidCheck()
        {
            if (!ShareParameter.txt_SNaddress_ValidInfo(m_SNAddress))
            {
                return false;
            }
            else
            {
                bool valid = true;
                // The address text is parsed as hexadecimal, the same way the write and erase
                // methods below parse it.
                UInt32 address = ShareParameter.StringToUInt32(m_SNAddress, 16);
                for (int j = 0; j < ShareParameter.listFileInfo.Count; j++)
                {
                    FileInfo fileInfo = ShareParameter.listFileInfo[j];
                    for (int i = 0; i < fileInfo.partInfo.Count; i++)
                    {
                        UInt32 partStartAddress = 0;
                        string loadFileType = fileInfo.LoadFileType.ToUpper();
                        partStartAddress = fileInfo.partInfo[i].PartStartAddress;
                        // Tests the first byte of the span against the part's inclusive range
                        // [start, start + size - 1]. Example: a part at 0x08000000 of size 0x1000
                        // ends at 0x08000FFF, so an SN address of 0x08000FFE is rejected here.
                        if (partStartAddress <= address && address <= partStartAddress + fileInfo.partInfo[i].PartSize - 1)
                        {
                            valid = false;
                        }
                        // Tests the last byte of the span, address + 3. Example: with the same
                        // part, an address of 0x07FFFFFE reaches 0x08000001 and is rejected here,
                        // although its first byte lies outside the part.
                        if (partStartAddress <= address + 4 - 1 && address + 4 - 1 <= partStartAddress + fileInfo.partInfo[i].PartSize - 1)
                        {
                            valid = false;
                        }
                    }
                }
                return valid;
            }
        }

        /// <summary>
        /// Same check as SNAddrValidCheck, but for m_MacAddress with a 6-byte span, so the last
        /// byte tested is address + 5.
        /// </summary>
        private bool MacAddrValidCheck()
        {
            if (!ShareParameter.txt_MacAddress_ValidInfo(m_MacAddress))
            {
                return false;
            }
            else
            {
                bool valid = true;
                UInt32 address = ShareParameter.StringToUInt32(m_MacAddress, 16);
                for (int j = 0; j < ShareParameter.listFileInfo.Count; j++)
                {
                    FileInfo fileInfo = ShareParameter.listFileInfo[j];
                    for (int i = 0; i < fileInfo.partInfo.Count; i++)
                    {
                        UInt32 partStartAddress = 0;
                        string loadFileType = fileInfo.LoadFileType.ToUpper();
                        partStartAddress = fileInfo.partInfo[i].PartStartAddress;
                        if (partStartAddress <= address && address <= partStartAddress + fileInfo.partInfo[i].PartSize - 1)
                        {
                            valid = false;
                        }
                        // Example: a part starting at 0x08010000 rejects a MAC address of
                        // 0x0800FFFC, because its span ends at 0x08010001.
                        if (partStartAddress <= address + 6 - 1 && address + 6 - 1 <= partStartAddress + fileInfo.partInfo[i].PartSize - 1)
                        {
                            valid = false;
                        }
                    }
                }
                return valid;
            }
        }
        /// <summary>
        /// Returns false only when the user declines in the conflict dialog. Every other path lets
        /// the download go on, including a failed read of the user system data file.
        /// </summary>
        private bool FAPLevelCheck()
        {
            // Once the user has chosen in the dialog not to see it again, the whole check is
            // skipped.
            if (!m_FAPConflictMessageShowFlag)
                return true;

            // A conflict is only possible when protection is enabled and user system data is
            // written in the same run.
            bool opt_flash_cbox_state = m_EnableFAPFlag && m_WriteOPTFlag;
            if (opt_flash_cbox_state)
            {
                // The stored level is zero-based: 0 gives fap_level 1, and 1 gives fap_level 2.
                byte fap_level = (byte)(m_EnableFAPLevel + 1);
                if (!ReadUserSystemDataFromFile_ForDownload(ShareParameter.DownloadUserSystemDataFilePath, ShareParameter.AT32DeviceSerial, m_UserSystemData))
                {
                    return true;
                }
                // The first byte of the file decides the case. 0xA5 never conflicts, 0xCC
                // conflicts with level 1 and 0xFF with level 2, and any other pairing passes.
                if (m_UserSystemData[0] == 0xA5)
                {
                    return true;
                }
                else if ((m_UserSystemData[0] == 0xCC && fap_level == 1) || ((m_UserSystemData[0] == 0xFF) && fap_level == 2))
                {
                    FAPConflictMessageBox fapConflictMessageBox = new FAPConflictMessageBox();
                    // Dialogs of this worker thread are shown on the window's thread, as Mono needs.
                    Invoke(new Func<DialogResult>(() => fapConflictMessageBox.ShowDialog(this)));
                    // The show-again choice is kept in the flag tested at the top, so unchecking
                    // it suppresses this dialog on later calls.
                    m_FAPConflictMessageShowFlag = fapConflictMessageBox.m_showAgainFlag;
                    return fapConflictMessageBox.m_continueFlag;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Asks for confirmation before level 2 protection, and again when the user system data
        /// file has a first byte of 0xCC. Returns false when the user cancels either dialog or when
        /// the file cannot be read.
        /// </summary>
        private bool FAPLevelWarning()
        {
            if (m_EnableFAPFlag)
            {
                // Uses the same zero-based mapping as FAPLevelCheck: an m_EnableFAPLevel of 1
                // gives level 2.
                byte fap_level = (byte)(m_EnableFAPLevel + 1);
                if (fap_level == 2)
                {
                    HighLevelFAPMessageForm highLevelFAPMessageForm = new HighLevelFAPMessageForm();

                    // Invoke returns object, so the dialog result is cast back to DialogResult.
                    DialogResult dr = (DialogResult)Invoke(new Func<DialogResult>(() => highLevelFAPMessageForm.ShowDialog(this)));
                    if (dr == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }

            // This check still runs after the first dialog was accepted, so the same form can
            // appear twice in a row.
            if (m_WriteOPTFlag)
            {
                // Unlike FAPLevelCheck, a failed read here stops the download.
                if (!ReadUserSystemDataFromFile_ForDownload(ShareParameter.DownloadUserSystemDataFilePath, ShareParameter.AT32DeviceSerial, m_UserSystemData))
                {
                    return false;
                }
                // A first byte of 0xCC, which FAPLevelCheck pairs with level 1, triggers the same
                // confirmation form here.
                if (m_UserSystemData[0] == 0xCC)
                {
                    HighLevelFAPMessageForm highLevelFAPMessageForm = new HighLevelFAPMessageForm();

                    DialogResult dr = (DialogResult)Invoke(new Func<DialogResult>(() => highLevelFAPMessageForm.ShowDialog(this)));
                    if (dr == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when user system data is being written and its first byte is anything other
        /// than 0xA5. Returns false when writing is off, when the file cannot be read, or when the
        /// byte is 0xA5.
        /// </summary>
        private bool FAPStatusInFile()
        {
            // Also refreshes m_WriteOPTFlag from the checkbox. FAPLevelCheck and FAPLevelWarning
            // read that field later.
            m_WriteOPTFlag = cbox_writeUserSystemData.Checked;
            if (!m_WriteOPTFlag)
                return false;
            if (!ReadUserSystemDataFromFile_ForDownload(ShareParameter.DownloadUserSystemDataFilePath, ShareParameter.AT32DeviceSerial, m_UserSystemData))
                return false;

            if (m_UserSystemData[0] != 0xA5)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Warns when protection is left off for the targets being programmed, and returns false
        /// only if the user declines a warning.
        /// </summary>
        private bool FAPMessageContinue()
        {
            // Flash, SYS and SPIM targets share one warning. It is skipped when protection is
            // enabled, when the user has turned the message off, or when FAPStatusInFile reports
            // that the written user system data has a first byte other than 0xA5.
            if (inFlashFlag || inSYSFlag || inSPIMFlag)
            {
                if (!m_EnableFAPFlag)
                {
                    if (m_FAPMessageShowFlag)
                    {
                        if (!FAPStatusInFile())
                        {
                            FAPMessageBox fapMessageBox = new FAPMessageBox();
                            Invoke(new Func<DialogResult>(() => fapMessageBox.ShowDialog(this)));
                            m_FAPMessageShowFlag = fapMessageBox.m_showAgainFlag;
                            // Accepting does not return here, so the BLE check below still runs.
                            if (!fapMessageBox.m_continueFlag)
                                return fapMessageBox.m_continueFlag;
                        }
                    }
                }
            }
            // BLE targets have their own enable flag, their own show-again flag and their own
            // dialog.
            if (inBLEFlag)
            {
                if (!m_EnableBLEFAPFlag)
                {
                    if (m_FAPBLEMessageShowFlag)
                    {
                        FAPBLEMessageBox fapBLEMessageBox = new FAPBLEMessageBox();
                        fapBLEMessageBox.ShowDialog(this);
                        m_FAPBLEMessageShowFlag = fapBLEMessageBox.m_showAgainFlag;
                        // Returns the answer from the BLE dialog directly, whatever happened with
                        // the earlier warning.
                        return fapBLEMessageBox.m_continueFlag;
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// 使能芯片保护功能
        /// </summary>
        private bool EnableFAPOperation(int FAPLevel)
        {
            // Each operation checks for a pending cancel before it touches the device. The cancel
            // path reports through OperationCancelInfo and does not call SetFinishedProgress.
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }

            // SetAllProgress is called before the device call, and SetFinishedProgress after it on
            // both the success and the failure path.
            SetAllProgress();

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("EnableFAP_Program_Wait_Info"));
            
            // FAPLevel is passed unchanged to EnableFAPToDevice. This method only reports the
            // result.
            bool res = EnableFAPToDevice(FAPLevel);
            if (res)
            {
                // Each result line in the log is stamped with the local long time and followed by
                // a blank line.
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("EnableFAP_Program_Success_Info") + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("EnableFAP_Program_Success_Info"));
            }
            else
            {
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("EnableFAP_Program_Fail_Info") + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("EnableFAP_Program_Fail_Info"));
                // The progress display is finished before the message box, which blocks until the
                // user closes it.
                SetFinishedProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("EnableFAP_Program_Fail_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            SetFinishedProgress();
            return true;
        }

        /// <summary>
        /// Same sequence as EnableFAPOperation, but protection is enabled by a single call on
        /// m_CLinkInterface that takes no level argument.
        /// </summary>
        private bool EnableBLEFAPOperation()
        {
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }

            SetAllProgress();

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Wait_Info"));
            
            bool res = m_CLinkInterface.ATLINK_BLE_EnableAccessProtected();
            if (res)
            {
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Success_Info") + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Success_Info"));
            }
            else
            {
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Fail_Info") + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Fail_Info"));
                SetFinishedProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Fail_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            SetFinishedProgress();
            return true;
        }

        /// <summary>
        /// exceptFAP defaults to false and is only passed on to WriteUserSystemDataToDevice
        /// together with FAPLevel. Its effect is decided there.
        /// </summary>
        private bool WriteUserSystemDataOperation(int FAPLevel, bool exceptFAP = false)
        {
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }

            SetAllProgress();

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("UserSystemData_Program_Wait_Info"));
            
            bool res = WriteUserSystemDataToDevice(FAPLevel, exceptFAP);
            if (res)
            {
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("UserSystemData_Program_Success_Info") + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("UserSystemData_Program_Success_Info"));
            }
            else
            {
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("UserSystemData_Program_Fail_Info") + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("UserSystemData_Program_Fail_Info"));
                SetFinishedProgress();
                // This failure box uses the warning caption with an error icon.
                MessageBox.Show(CInfoStringName.GetInfoString("UserSystemData_Program_Fail_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            SetFinishedProgress();
            return true;
        }

        /// <summary>
        /// 烧写SN号
        /// </summary>
        private bool WriteSNOperation()
        {
            // Writes the serial number from textBox_SNNum to m_SNAddress. On success it advances
            // the number by the step and saves the new value to the configuration file.
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }

            SetAllProgress();

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("SN_Program_Wait_Info"));

            // A protected SN address ends the operation before anything is written.
            if (m_CLinkInterface.HasBeenEraseWriteProtect(ShareParameter.StringToUInt32(m_SNAddress, 16)))
            {
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("SN_Addr_Protected") + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("SN_Addr_Protected"));
                SetFinishedProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("SN_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            // Addresses from 0x08400000 up to, but not including, 0x09400000 get the Bank3
            // settings from ShareParameter applied before the write. Other addresses skip this
            // call.
            if ((ShareParameter.StringToUInt32(m_SNAddress, 16) >= 0x08400000) && (ShareParameter.StringToUInt32(m_SNAddress, 16) < 0x09400000))
            {
                m_CLinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap, (byte)ShareParameter.Bank3Type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
            }
            bool res = m_CLinkInterface.WriteSNNumber(m_SNAddress, textBox_SNNum.Text, ShareParameter.AT32DeviceSerial);
            if (res)
            {
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("SN_Program_Success_Info") + " " + textBox_SNNum.Text + "->" + m_SNAddress + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("SN_Program_Success_Info") + " " + textBox_SNNum.Text + "->" + m_SNAddress);

                // Both text boxes are read as hexadecimal. Example: SN "0000000A" with step "2"
                // gives 0xC, which ToString("X8") shows as "0000000C".
                ShareParameter.DownloadSNLastNum = ShareParameter.IntParse(textBox_SNNum.Text, NumberStyles.HexNumber) + ShareParameter.IntParse(textBox_SNStep.Text, NumberStyles.HexNumber);
                textBox_SNNum.Text = ShareParameter.DownloadSNLastNum.ToString("X8");

                // Without a configuration file the method returns false even though the device
                // write has already succeeded. The advanced number then exists only in
                // ShareParameter and in the text box.
                if (!File.Exists(ShareParameter.ConfigFilePath))
                {
                    SetFinishedProgress();
                    return false;
                }

                XmlDocument doc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                // Saves the advanced number, not the one just written to the device.
                OperateXML.SetXMLNodeInnerText(doc, "Configuration/DownloadSNLastNum", textBox_SNNum.Text);
                OperateXML.SaveXMLDoc(doc, ShareParameter.ConfigFilePath);
            }
            else
            {
                // On failure the message box comes first, and the log lines follow once it is
                // closed. An extra blank line is also appended to the log.
                MessageBox.Show(CInfoStringName.GetInfoString("SN_Program_Fail_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("SN_Program_Fail_Info") + " " + textBox_SNNum.Text + "->" + m_SNAddress + "\r\n\r\n";
                m_ShowResultEvent(str);
                m_ShowResultEvent("\r\n");
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("SN_Program_Fail_Info"));
                SetFinishedProgress();
                return false;
            }
            SetFinishedProgress();
            return true;
        }

        /// <summary>
        /// 烧写网卡Mac地址
        /// </summary>
        private bool WriteMacOperation()
        {
            // Writes m_MacValue at m_MacAddress. On success it advances the MAC text box and, when
            // auto increase is on, the saved last value.
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }

            SetAllProgress();

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Mac_Program_Wait_Info"));

            // As with the SN, a protected target address aborts before the write. Unlike
            // WriteSNOperation, no Bank3 setup is done here.
            if (m_CLinkInterface.HasBeenEraseWriteProtect(ShareParameter.StringToUInt32(m_MacAddress, 16)))
            {
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Mac_Addr_Protected") + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Mac_Addr_Protected"));
                SetFinishedProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("Mac_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            bool res = m_CLinkInterface.WriteMacValue(m_MacAddress, "FFFF" + m_MacValue, ShareParameter.AT32DeviceSerial);
            if (res)
            {
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Mac_Program_Success_Info") + " " + m_MacValue + "->" + m_MacAddress + "\r\n\r\n";
                m_ShowResultEvent(str);
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Mac_Program_Success_Info") + " " + m_MacValue + "->" + m_MacAddress);
                if (m_macAutoIncrease)
                {
                    // DownloadMacLastValue only advances when auto increase is on, but
                    // textBox_Mac6 below is advanced after every successful write.
                    ShareParameter.DownloadMacLastValue++;
                }
                UInt32 macValue = ShareParameter.StringToUInt32(textBox_Mac6.Text, 16);
                // Parses textBox_Mac6 as hex and adds one, so "0A" becomes "0B". X2 only sets a
                // minimum of two digits, so "FF" becomes "100".
                textBox_Mac6.Text = (macValue + 1).ToString("X2");

                if (!File.Exists(ShareParameter.ConfigFilePath))
                {
                    SetFinishedProgress();
                    return false;
                }
                XmlDocument doc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                // Saves DownloadMacLastValue as at least six hex digits, so 0x1234 is stored as
                // "001234".
                OperateXML.SetXMLNodeInnerText(doc, "Configuration/DownloadMacLastValue", ShareParameter.DownloadMacLastValue.ToString("X6"));
                OperateXML.SaveXMLDoc(doc, ShareParameter.ConfigFilePath);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Mac_Program_Fail_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Mac_Program_Fail_Info") + " " + m_MacValue + "->" + m_MacAddress + "\r\n\r\n";
                m_ShowResultEvent(str);
                m_ShowResultEvent("\r\n");
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Mac_Program_Fail_Info"));
                SetFinishedProgress();
                return false;
            }
            SetFinishedProgress();
            return true;
        }

        /// <summary>
        /// Erases what the download needs in up to three steps: the regions of all loaded files,
        /// then the SN sector if SN writing is on, then the MAC sector when MAC writing is on over
        /// a BLE connection. A protected target or a failed erase is reported and returns false.
        /// </summary>
        private bool SectorEraseOperation()
        {
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }
            // When GetLinkType returns 1, the erase is skipped entirely and reported as success.
            if (m_CLinkInterface.GetLinkType() == 1)
                return true;
            byte applyResult = 0;
            string resultStr = string.Empty;
            // Erasing uses SetPersentProgress instead of SetAllProgress and does not call
            // SetFinishedProgress on any path.
            SetPersentProgress();

            resultStr = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("Sector_Erase_Wait_Info") + "\r\n";
            m_ShowResultEvent(resultStr);

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Sector_Erase_Wait_Info"));

            for (int i = 0; i < ShareParameter.listFileInfo.Count; i++)
            {
                FileInfo fileInfo = ShareParameter.listFileInfo[i];
                // Protection is checked for every file before any erase begins, so one protected
                // file stops the run before this method erases anything.
                if (m_CLinkInterface.HasBeenEraseWriteProtect(fileInfo))
                {
                    string str = DateTime.Now.ToLongTimeString().ToString() + " :  " + "[" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("Download_Addr_Protected") + "\r\n\r\n";
                    m_ShowResultEvent(str);
                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Download_Addr_Protected"));
                    MessageBox.Show(fileInfo.FilePath + " " + CInfoStringName.GetInfoString("Download_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return false;
                }
                // Bit 0x02 of FileInMemoPos selects files that need the Bank3 settings. The call
                // is repeated for each such file.
                if ((ShareParameter.listFileInfo[i].FileInMemoPos & 0x02) == 0x02)
                {
                    m_CLinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap, (byte)ShareParameter.Bank3Type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
                }
            }

            // Checked again so that a cancel requested during the checks above stops the run
            // before the erase starts.
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }
            // SectorErase returns 0 on success. 0xa1 is handled as a cancel, and any other value
            // as a failure.
            applyResult = m_CLinkInterface.SectorErase(ShareParameter.listFileInfo);

            if (applyResult != 0)
            {
                if (applyResult == 0xa1)
                {
                    OperationCancelInfo();
                    return false;
                }
                resultStr = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("Sector_Erase_Failed_Info") + "\r\n\r\n";
                m_ShowResultEvent(resultStr);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Sector_Erase_Failed_Info"));
                MessageBox.Show(CInfoStringName.GetInfoString("Sector_Erase_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            else
            {
                // The SN sector is erased separately, after the file regions, with the same
                // protection check and Bank3 range test as WriteSNOperation.
                if (m_WriteSNFlag)
                {
                    if (m_CLinkInterface.HasBeenEraseWriteProtect(ShareParameter.StringToUInt32(m_SNAddress, 16)))
                    {
                        string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("SN_Addr_Protected") + "\r\n\r\n";
                        m_ShowResultEvent(str);
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("SN_Addr_Protected"));
                        MessageBox.Show(CInfoStringName.GetInfoString("SN_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        return false;
                    }
                    if ((ShareParameter.StringToUInt32(m_SNAddress, 16) >= 0x08400000) && (ShareParameter.StringToUInt32(m_SNAddress, 16) < 0x09400000))
                    {
                        m_CLinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap, (byte)ShareParameter.Bank3Type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
                    }
                    UInt32 SNaddr = ShareParameter.StringToUInt32(m_SNAddress, 16);
                    // This overload takes only the SN address, not the file list.
                    applyResult = m_CLinkInterface.SectorErase(SNaddr);
                    if (applyResult != 0)
                    {
                        resultStr = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("Sector_Erase_Failed_Info") + "\r\n\r\n";
                        m_ShowResultEvent(resultStr);
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("Sector_Erase_Failed_Info"));
                        MessageBox.Show(CInfoStringName.GetInfoString("Sector_Erase_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        return false;
                    }
                }
                // The MAC sector is only erased in the two BLE connection states, and it uses the
                // same protection and Bank3 steps as the SN sector.
                if (m_WriteMacFlag && ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED) || (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)))
                {
                    if (m_CLinkInterface.HasBeenEraseWriteProtect(ShareParameter.StringToUInt32(m_MacAddress, 16)))
                    {
                        string str = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Mac_Addr_Protected") + "\r\n\r\n";
                        m_ShowResultEvent(str);
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("Mac_Addr_Protected"));
                        MessageBox.Show(CInfoStringName.GetInfoString("Mac_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        return false;
                    }
                    if ((ShareParameter.StringToUInt32(m_MacAddress, 16) >= 0x08400000) && (ShareParameter.StringToUInt32(m_MacAddress, 16) < 0x09400000))
                    {
                        m_CLinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap, (byte)ShareParameter.Bank3Type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
                    }
                    UInt32 MacAddr = ShareParameter.StringToUInt32(m_MacAddress, 16);
                    applyResult = m_CLinkInterface.SectorErase(MacAddr);
                    if (applyResult != 0)
                    {
                        resultStr = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("Sector_Erase_Failed_Info") + "\r\n\r\n";
                        m_ShowResultEvent(resultStr);
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("Sector_Erase_Failed_Info"));
                        MessageBox.Show(CInfoStringName.GetInfoString("Sector_Erase_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        return false;
                    }
                }
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Sector_Erase_Finished_Info"));
                resultStr = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("Sector_Erase_Finished_Info") + "\r\n\r\n";
                m_ShowResultEvent(resultStr);

                return true;
            }
        }

        /// <summary>
        /// BLE counterpart of SectorEraseOperation: one BLESectorErase call over all files, with no
        /// protection checks and no SN or MAC sector.
        /// </summary>
        private bool BLESectorEraseOperation()
        {
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }
            // Same link-type shortcut as SectorEraseOperation: a link type of 1 skips the erase
            // and reports success.
            if (m_CLinkInterface.GetLinkType() == 1)
                return true;
            byte applyResult = 0;
            string resultStr = string.Empty;
            SetPersentProgress();

            resultStr = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("BLE_Sector_Erase_Wait_Info") + "\r\n";
            m_ShowResultEvent(resultStr);

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("BLE_Sector_Erase_Wait_Info"));

            applyResult = m_CLinkInterface.BLESectorErase(ShareParameter.listFileInfo);
            if (applyResult != 0)
            {
                // Same return codes as SectorErase: 0xa1 is reported as a cancel, and any other
                // nonzero value as a failure.
                if (applyResult == 0xa1)
                {
                    OperationCancelInfo();
                    return false;
                }
                resultStr = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("Sector_Erase_Failed_Info") + "\r\n\r\n";
                m_ShowResultEvent(resultStr);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Sector_Erase_Failed_Info"));
                MessageBox.Show(CInfoStringName.GetInfoString("Sector_Erase_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            SetOprationInfoColor(Color.Green);
            SetOprationInfo(CInfoStringName.GetInfoString("Sector_Erase_Finished_Info"));
            resultStr = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("Sector_Erase_Finished_Info") + "\r\n\r\n";
            m_ShowResultEvent(resultStr);

            return true;
        }
    }
}
