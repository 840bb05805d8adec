/*
 * Handles the firmware and file menu actions of the main form. It checks that a file's address
 * range fits the memory regions the connected chip allows, upgrades the AT-Link probe firmware,
 * applies J-Link and AT-Link settings, and shows details of entries in the multi-file list. An
 * AT-Link upgrade first runs a status check and reads the probe version on the UI thread. It then
 * hands a firmware path (empty when no file was chosen) to ATLinkFWUpdateThread, which drives the
 * progress bar and disconnects when it ends. Selecting a file row shows its first contiguous
 * address span, and double-clicking loads the file on a worker thread that fills the data grid and
 * writes the refreshed entry back into ShareParameter.listFileInfo.
 */
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Security;

namespace MivoNia
{
    public partial class MainFunctionForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns true when [beginAddr, endAddr] is an acceptable target, otherwise warns with
        /// info as the message prefix and returns false. The special regions are tested in a fixed
        /// order: system memory, QSPI, then BLE flash. The first one that contains beginAddr
        /// decides the result, so those ranges never reach the bank checks below.
        /// </summary>
        private bool FileAddressValidCheck(string info, uint beginAddr, uint endAddr)
        {
            uint tmp32bitData, tmp32bitData2;
            // tmp32bitData sizes the window starting at 0x8000000, and tmp32bitData2 sizes the
            // window starting at 0x8400000 used in the SPIM branch.
            tmp32bitData = ShareParameter.GetFlashSize();
            tmp32bitData2 = GetExtFlashSize();
            if (ShareParameter.MCUHaveAPMode(ShareParameter.AT32DeviceSerial))
            {
                if (beginAddr >= ShareParameter.ATCHIP_OTP3_ADDRESS && beginAddr < ShareParameter.ATCHIP_OTP3_ADDRESS + ShareParameter.ATCHIP_OTP3_SIZE)//SysMemo
                {
                    // Outside AP mode, any start address inside the OTP3 range is rejected,
                    // whatever the end address.
                    if (!ShareParameter.MCUIsAPMode)
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_Include_SysMemo_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        OprationInfoDisplay(info + " " + CInfoStringName.GetInfoString("MultiFile_Include_SysMemo_Info"), true);
                        return false;
                    }
                    else
                    {
                        // In AP mode only the end address is bounded, and it must stay strictly
                        // below the end of the OTP3 range. A file that passes returns true at once
                        // and skips the flash checks.
                        if (!(endAddr < ShareParameter.ATCHIP_OTP3_ADDRESS + ShareParameter.ATCHIP_OTP3_SIZE))
                        {
                            MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_SysMemo_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            OprationInfoDisplay(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_SysMemo_Error_Info"), true);
                            return false;
                        }
                        return true;
                    }
                }
            }
            if (ShareParameter.MCUSurpportQSPI(ShareParameter.AT32DeviceSerial))
            {
                if (beginAddr >= ShareParameter.ATCHIP_QSPI_START_ADDRESS && beginAddr < ShareParameter.ATCHIP_QSPI_END_ADDRESS)
                {
                    // A start address in the QSPI window is accepted only when QSPI is enabled.
                    // When it is enabled the end address is not checked here.
                    if (!ShareParameter.QSPIEn)
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_Include_QSPI_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        OprationInfoDisplay(info + " " + CInfoStringName.GetInfoString("MultiFile_Include_QSPI_Info"), true);
                        return false;
                    }
                    else
                        return true;
                }
            }
            // The BLE flash window is considered only while a BLE link is connected; otherwise
            // such addresses fall through to the flash checks.
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED || ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
            {
                if (beginAddr >= ShareParameter.BLEFlashAddress && beginAddr < ShareParameter.BLEFlashAddress + ShareParameter.BLEFlashSize)//BLEFlash
                {
                    if (!(endAddr < ShareParameter.BLEFlashAddress + ShareParameter.BLEFlashSize))
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_BLEMemo_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        OprationInfoDisplay(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_BLEMemo_Error_Info"), true);
                        return false;
                    }
                    return true;
                }
            }
            // Bank3En is compared as the text "false". Any other value, including an empty string,
            // takes the else branch that allows the 0x8400000 area.
            if (ShareParameter.Bank3En == "false")
            {
                // With Bank3En off, starting anywhere in 0x8400000..0x93FFFFF is reported as a
                // bank error before the general range test.
                if (beginAddr >= 0x8400000 && beginAddr < 0x9400000)
                {
                    MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_Include_Bank13_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    OprationInfoDisplay(info + " " + CInfoStringName.GetInfoString("MultiFile_Include_Bank13_Info"), true);
                    return false;
                }
                // Both ends must lie in the window from 0x8000000 to 0x8000000 + flash size, with
                // both bounds inclusive. Example with a flash size of 0x10000: begin 0x08000000
                // and end 0x0800FFFF pass, while end 0x08010001 fails.
                if (!(beginAddr <= 0x8000000 + tmp32bitData && beginAddr >= 0x8000000
                    &&
                    endAddr <= 0x8000000 + tmp32bitData
                    && endAddr >= 0x8000000))
                {
                    MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    OprationInfoDisplay(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"), true);
                    return false;
                }
            }
            else
            {
                // The start address alone picks the window. A file that begins below 0x8400000 is
                // checked against the flash window even if its end reaches beyond it.
                if (beginAddr < 0x8400000)
                {
                    if (!(beginAddr <= 0x8000000 + tmp32bitData && beginAddr >= 0x8000000 
                        &&
                        endAddr <= 0x8000000+ tmp32bitData 
                        && endAddr >= 0x8000000))
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        OprationInfoDisplay(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info"), true);
                        return false;
                    }
                }
                else//SPIM
                {
                    // SPIMParamCheck runs before the range test. When it fails, this method
                    // returns false without adding its own message.
                    if (!SPIMParamCheck())
                    {
                        return false;
                    }
                    // Same inclusive window test as for flash, but based at 0x8400000 and sized by
                    // the external flash size.
                    if (!(beginAddr <= 0x8400000 + tmp32bitData2 && beginAddr >= 0x8400000
                      &&
                      endAddr <= 0x8400000 + tmp32bitData2
                      && endAddr >= 0x8400000))
                    {
                        MessageBox.Show(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_SPIM_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        OprationInfoDisplay(info + " " + CInfoStringName.GetInfoString("MultiFile_AddrRange_SPIM_Error_Info"), true);
                        return false;
                    }
                }
            }
            return true;
        }
#region OTP file
        /// <summary>
        /// Opens the file-making dialog modally, passing it the current link interface.
        /// </summary>
        private void MakeEnFileMenuItem_Click(object sender, EventArgs e)
        {
            MakeEnFile makeEnFileForm = new MakeEnFile(m_LinkInterface);
            makeEnFileForm.ShowDialog(this);
        }
        #endregion

        #region ATLINKFW Update function

        #region ATLINKStatusCheck
        /// <summary>
        /// Queries the probe twice and returns true only when button-free mode is not reported and
        /// the offline step state equals 1. A nonzero return code from either query is shown
        /// through OperationResultErrorInfo and stops the check.
        /// </summary>
        private bool ATLinkStatusCheck()
        {
            byte readBuffer = 0;
            byte cRet = m_LinkInterface.ATLINKGetButtonFreeState(out readBuffer);
            if (cRet != 0)
            {
                OperationResultErrorInfo(cRet, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Info_Operation_Succeed"), true);
                return false;
            }
            else if (readBuffer == 1)
            {
                // A button-free state of 1 means the probe cannot be used from this connection, so
                // the upgrade is refused.
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_ButtonFree_Mode_NotConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_ButtonFree_Mode_NotConnect_Info"), true);
                return false;
            }
            readBuffer = 0;
            // readBuffer is reset first so that a stale value from the first query cannot satisfy
            // the second test.
            cRet = m_LinkInterface.ATLINKGetOfflineStepState(out readBuffer);
            if (cRet != 0)
            {
                OperationResultErrorInfo(cRet, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Info_Operation_Succeed"), true);
                return false;
            }
            else if (readBuffer != 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_BUSY_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_BUSY_Info"), true);
                return false;
            }
            else
                return true;
        }
        #endregion

        /// <summary>
        /// Manual upgrade: the user picks a firmware file, which is validated against the probe's
        /// hardware version. Confirmation is asked only when the file is not newer than the running
        /// firmware.
        /// </summary>
        private void ATLinkFWUpdateManualtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return;
            }
            if (!ATLinkStatusCheck())
                return;
            // GetATLINKVersion fills four bytes. Bytes 0 to 2 form the firmware version, and byte
            // 3 is cast to ATLinkHWVerison.
            byte[] ATLinkVersion = new byte[4];
            byte cRet = m_LinkInterface.GetATLINKVersion(ATLinkVersion);
            if (cRet != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                // A failed version read also drops the connection, so the user must reconnect
                // before trying again.
                DisConnectOperation(1, true, 0);
                return;
            }
            string strFwPath = string.Empty;
            ATLinkFWPath ATFwPathForm = new ATLinkFWPath();
            if (ATFwPathForm.ShowDialog(this) == DialogResult.OK)
            {
                strFwPath = ATFwPathForm.m_FWFilePath;
            }
            else
                return;
            // Passing true adds ServiceNotification to any message box shown by the validator.
            if (!GetATLinkFWFileValid(strFwPath, (ATLinkHWVerison)ATLinkVersion[3], true))
            {
                return;
            }

            int fileVersion = 0;
            // If the file version cannot be read, the comparison and prompt are skipped and the
            // upgrade proceeds.
            if (ATLinkFWUpgrade.GetATLinkFWFileVersion(out fileVersion, (ATLinkHWVerison)ATLinkVersion[3], strFwPath))
            {
                // Packs the three version bytes into one comparable number. For example, bytes 1,
                // 2, 3 give (1<<16)+(2<<8)+3 = 66051.
                int ATLinkDataVersion = (ATLinkVersion[0] << 16) + (ATLinkVersion[1] << 8) + ATLinkVersion[2];
                // An equal or older file needs explicit confirmation, because it would replace
                // firmware that is at least as new. Answering No logs the cancellation and stops.
                if (fileVersion <= ATLinkDataVersion)
                {
                    if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_HighVersion_Confirm_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Cancel_Info"), true);
                        return;
                    }
                }
            }
            // Turning off the cross-thread check lets ATLinkFWUpdateThread update form controls
            // directly without an InvalidOperationException.
            Control.CheckForIllegalCrossThreadCalls = false;
            Thread thread = new Thread(ATLinkFWUpdateThread);
            // The worker copies the UI culture so that the localized strings it fetches match the
            // rest of the interface.
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.Start(strFwPath);
        }
        /// <summary>
        /// Check the ATLINK firmware version and update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ATLinkFWUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Automatic upgrade: it uses the firmware that ATLinkFWUpgrade finds with an empty
            // path, and it only proceeds when that file is newer than the probe's firmware.
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return;
            }
            if (!ATLinkStatusCheck())
                return;
            byte[] ATLinkVersion = new byte[4];
            byte cRet = m_LinkInterface.GetATLINKVersion(ATLinkVersion);
            if (cRet != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                DisConnectOperation(1, true, 0);
                return;
            }
            int fileVersion = 0;
            // An empty path asks ATLinkFWUpgrade for the version of its default firmware. If that
            // lookup fails, no comparison is made and the upgrade still starts.
            if (ATLinkFWUpgrade.GetATLinkFWFileVersion(out fileVersion, (ATLinkHWVerison)ATLinkVersion[3], string.Empty))
            {
                int ATLinkDataVersion = (ATLinkVersion[0] << 16) + (ATLinkVersion[1] << 8) + ATLinkVersion[2];
                if (fileVersion > ATLinkDataVersion)
                {
                    if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_Confirm_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        return;
                }
                else
                {
                    // An equal or older firmware only produces an information box, and the method
                    // returns without upgrading.
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_HighVersion_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    return;
                }
            }
            // The empty path is passed on to the thread, so ATLinkFWUpgrade.ATLinkFWUpdate selects
            // the firmware itself.
            string strFwPath = string.Empty;
            Control.CheckForIllegalCrossThreadCalls = false;
            Thread thread = new Thread(ATLinkFWUpdateThread);
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.Start(strFwPath);
        }

        /// <summary>
        /// ATLink Update Thread
        /// </summary>
        private void ATLinkFWUpdateThread(object fwPath)
        {
            // Runs on a worker thread. The argument must be a string, because the cast would throw
            // for any other type.
            string strFwPath = (string)fwPath;

            SetProgressBarInfo(CInfoStringName.GetInfoString("ATLink_FWUpdata_Processing_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Processing_Info"), false);
            ShowProgressBar(1);
            // m_updateFWFlag stays true while ATLinkFWUpdate runs and is cleared on both outcomes
            // before any message is shown.
            m_updateFWFlag = true;
            // The final false argument is passed through to ATLinkFWUpdate unchanged.
            if (ATLinkFWUpgrade.ATLinkFWUpdate(m_LinkInterface, strFwPath, false))
            {
                m_updateFWFlag = false;
                SetProgressStep(100, 100);
                SetProgressBarInfo(CInfoStringName.GetInfoString("ATLink_FWUpdata_Finished_Reconnect_Info"));
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Finished_Reconnect_Info"), false);
                // ServiceNotification lets this worker thread show a message box without an owner
                // form.
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_Finished_Reconnect_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                // Success and failure both end with DisConnectOperation(0, true, 0), so the probe
                // must be reconnected after an upgrade.
                DisConnectOperation(0, true, 0);
            }
            else
            {
                m_updateFWFlag = false;
                SetProgressBarInfo(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"));
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"), false);
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                DisConnectOperation(0, true, 0);
            }
            // The progress bar is closed only after the user has dismissed the result message.
            CloseProgressBar();
        }

        /// <summary>
        /// ATLink Reconnect
        /// </summary>
        /// <returns></returns>
        private bool ATLinkReConnect()
        {
            // Return code 0 means reconnected and 1 means no device found. Every other value is
            // treated as a device-open error, and both failure paths disconnect with
            // DisConnectOperation(1, true, 0).
            int connectFlag = m_LinkInterface.ATLinkReConnect();
            if (connectFlag == 0)
                return true;
            else if (connectFlag == 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_NoDevice_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_NoDevice_Error_Info"), false);
                DisConnectOperation(1, true, 0);
                return false;
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                DisConnectOperation(1, true, 0);
                return false;
            }
        }

        /// <summary>
        /// Get ATlink firmware file Valid
        /// </summary>
        private bool GetATLinkFWFileValid(string fwPath, ATLinkHWVerison bATLinkVersion, bool threadDisplay)
        {
            // Zero means no extra options. ServiceNotification is added only when threadDisplay is
            // true.
            MessageBoxOptions boxOption = 0;
            if (threadDisplay)
                boxOption = MessageBoxOptions.ServiceNotification;
            // The return code is mapped as follows: 1 and 2 show a file-open failure, 3 shows a
            // firmware and hardware mismatch, and every other value counts as valid.
            int ret = ATLinkFWUpgrade.GetATLinkFWFileValid(fwPath, bATLinkVersion);
            if (ret == 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, boxOption);
                return false;
            }
            else if (ret == 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FileFWNotMatchHW_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, boxOption);
                return false;
            }
            else if (ret == 2)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Open_File_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, boxOption);
                return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// JLink Path setting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // After the J-Link settings dialog closes, the chosen path is read back from
            // ShareParameter.JLinkPath and checked for a usable version.
            JlinkSetting jlinkSetForm = new JlinkSetting();
            jlinkSetForm.ShowDialog(this);

            int JLinkVersion = 0;
            string strJLinkPath = string.Empty;
            // When the version cannot be read, the else branch clears all three J-Link settings
            // and warns.
            if (ReadVersionForJlinkPath(ShareParameter.JLinkPath, out strJLinkPath, out JLinkVersion))
            {
                // An empty folder or zero version counts as unusable, and the stored path, XML
                // path and version are reset.
                if (strJLinkPath == string.Empty || JLinkVersion == 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Version_Low_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    ShareParameter.JLinkPath = string.Empty;
                    ShareParameter.JLinkXMLPath = string.Empty;
                    ShareParameter.JlinkVersion = 0;
                    return;
                }
                // An unchanged version returns without disconnecting or touching the device files.
                if (ShareParameter.JlinkVersion == JLinkVersion)
                {
                    return;
                }
                else
                {
                    // When the version changes, any live connection is closed first, because it
                    // may have been opened with the previous J-Link setup.
                    if (ShareParameter.m_ConnectFlag != DeviceConnectStatus.DISCONNECTED)
                        DisConnectOperation(2, false, 0);
                    ShareParameter.JlinkVersion = JLinkVersion;
                    // The device list XML is expected in the J-Link folder under the fixed name
                    // JLinkDevices.xml.
                    ShareParameter.JLinkXMLPath = strJLinkPath + "\\JLinkDevices.xml";
                    if (JLinkVersion >= 62003)//V6.20
                    {
                        JLinkAddAT32MCU jlinkAddMcuForm = new JLinkAddAT32MCU();
                        // When adding the MCU files fails, the warning appears only if
                        // JLinkHasAT32MCU also finds the MCU missing. Files that already exist are
                        // therefore not reported as an error.
                        if (!jlinkAddMcuForm.AddAT32MCU(strJLinkPath))
                        {
                            if (!JLinkHasAT32MCU(strJLinkPath))
                                MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Copyfile_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                        MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Version_Low_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                // Clearing the settings here also keeps a rejected path from being used at the
                // next connection.
                ShareParameter.JLinkPath = string.Empty;
                ShareParameter.JLinkXMLPath = string.Empty;
                ShareParameter.JlinkVersion = 0;
                MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Version_Low_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Modify ATLINK Paramter / setting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void toolStripMenuItem_ATLink_Click(object sender, EventArgs e)
        {
            // Connected probes whose hardware version is unknown (0) or one of the EZ variants get
            // the EZ settings dialog. Every other case, including no connection, opens the offline
            // settings form.
            if (ShareParameter.m_ConnectFlag > 0
                && (m_ATLinkVersion == 0 || m_ATLinkVersion == ATLinkHWVerison.HW_VERSION_EZ_E || m_ATLinkVersion == ATLinkHWVerison.HW_VERSION_EZ_E256
                || m_ATLinkVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE || m_ATLinkVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE_E))
            {
                ATLinkSettingEZ atlinkSetForm = new ATLinkSettingEZ(m_LinkInterface);
                atlinkSetForm.ShowDialog(this);
            }
            else
            {
                // The part number is set and InitDlg runs before the dialog is shown, so the form
                // opens with the current part's values.
                offLineSettingForm.SetPartNo(m_strPartNo);
                offLineSettingForm.InitDlg();
                offLineSettingForm.ShowDialog(this);
            }
        }


        /// <summary>
        /// Shows an error box for a failed operation. ThreadDisplay adds ServiceNotification so the
        /// box can be raised from a worker thread.
        /// </summary>
        public void OperationResultErrorInfo(byte cResult, string errorInfo, bool ThreadDisplay = false)
        {
            MessageBoxOptions messageOptions = 0;
            if (ThreadDisplay)
            {
                messageOptions = MessageBoxOptions.ServiceNotification;
            }
            // On an AT-Link connection, result codes 1 to 3 are replaced by a generic
            // communication-failure message. Any other code shows the caller's errorInfo.
            if (ShareParameter.LinkType == "AT-Link"
                && (cResult == 1 || cResult == 2 || cResult == 3))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_Communication_failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messageOptions);
            }
            else
            {
                MessageBox.Show(errorInfo, CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messageOptions);
            }
        }


        private void listView_MultiFileList_Click(object sender, EventArgs e)
        {
            int itemSelectIndex = 0;
            // The scan finds the first selected row. If none is selected, the index ends equal to
            // Items.Count.
            for (itemSelectIndex = 0; itemSelectIndex < listView_MultiFileList.Items.Count; ++itemSelectIndex)
            {
                if (listView_MultiFileList.Items[itemSelectIndex].Selected)
                {
                    break;
                }
            }
            // Indexes past the end of listFileInfo are ignored, so the address and size boxes keep
            // their previous values.
            if (itemSelectIndex < ShareParameter.listFileInfo.Count)
            {
                FileInfo currentFileInfo = ShareParameter.listFileInfo[itemSelectIndex];

                string strAddress = string.Empty;
                uint uBeginAddr = 0, uEndAddr = 0;
                // partInfo[0] is read before the loop, so each entry is expected to have at least
                // one part.
                uBeginAddr = currentFileInfo.partInfo[0].PartStartAddress;
                // Walks the parts until the first gap and shows only the span from the first
                // part's start through the last contiguous part's end.
                for (int partNo = 0; partNo < currentFileInfo.partInfo.Count; ++partNo)
                {
                    // If the last part is reached without a gap, the whole file is one span.
                    // Example: start 0x08000000 and end 0x08000FFF give a size of 0x1000, shown as
                    // "00001000".
                    if ((partNo + 1) == currentFileInfo.partInfo.Count)
                    {
                        uEndAddr = currentFileInfo.partInfo[partNo].PartEndAddress;
                        txt_address.Text = uBeginAddr.ToString("X8");
                        txt_Size.Text = (uEndAddr + 1 - uBeginAddr).ToString("X8");
                        break;
                    }
                    // A gap exists when a part's start plus its size differs from the next part's
                    // start. The display stops at the part before that gap.
                    if ((currentFileInfo.partInfo[partNo].PartStartAddress + currentFileInfo.partInfo[partNo].PartSize) != currentFileInfo.partInfo[partNo + 1].PartStartAddress)
                    {
                        uEndAddr = currentFileInfo.partInfo[partNo].PartEndAddress;
                        txt_address.Text = uBeginAddr.ToString("X8");
                        txt_Size.Text = (uEndAddr + 1 - uBeginAddr).ToString("X8");
                        uBeginAddr = currentFileInfo.partInfo[partNo + 1].PartStartAddress;
                        break;
                    }
                }
            }
        }

        private void listView_MultiFileList_DoubleClick(object sender, EventArgs e)
        {
            DisplaySelectedFileData();
        }
        private void DisplaySelectedFileData()
        {
            int itemSelectIndex = 0;
            for (itemSelectIndex = 0; itemSelectIndex < listView_MultiFileList.Items.Count; ++itemSelectIndex)
            {
                if (listView_MultiFileList.Items[itemSelectIndex].Selected)
                {
                    break;
                }
            }
            // An index equal to listFileInfo.Count is treated as no file chosen and only produces
            // a warning.
            if (itemSelectIndex == ShareParameter.listFileInfo.Count)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Memory_Choose_NoFile_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            else if (itemSelectIndex < ShareParameter.listFileInfo.Count)
            {
                tabControl1.SelectedIndex = 1;
                // Grids with more than one row still hold a previous table, which is cleared and
                // detached before the new file is loaded.
                if (dataGridView_file1.Rows.Count > 1)
                {
                    DataTable dgDataTable = (DataTable)dataGridView_file1.DataSource;
                    dgDataTable.Clear();
                    dgDataTable.Columns.Clear();
                    dgDataTable.Dispose();
                    dgDataTable = null;
                    dataGridView_file1.DataSource = dgDataTable;
                }
                groupBox_file1.Text = string.Empty;
                tabPage_file1.Text = CInfoStringName.GetInfoString("TabPage_File1_Info");
                // The file is loaded on a worker thread that writes to grid and list controls
                // directly, which requires the cross-thread check to be off.
                Control.CheckForIllegalCrossThreadCalls = false;
                Thread OpenFileThread = new Thread(OpenFileToTableDisplayAndList);
                OpenFileThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                OpenFileThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                // The row index is passed boxed and is unboxed as an int by
                // OpenFileToTableDisplayAndList.
                OpenFileThread.Start(itemSelectIndex);
            }
        }

        private void OpenFileToTableDisplayAndList(object index)
        {
            int itemIndex = (int)index;
            FileInfo currentFileInfo = ShareParameter.listFileInfo[itemIndex];
            int showDataWidth = 8;
            // Combo index 0, or -1 with nothing selected, shows 8-bit values. Index 1 shows 16-bit
            // values, and any other index shows 32-bit values.
            if (cbox_datawidth.SelectedIndex == 0 || cbox_datawidth.SelectedIndex == -1)
            {
                showDataWidth = 8;
            }
            else if (cbox_datawidth.SelectedIndex == 1)
            {
                showDataWidth = 16;
            }
            else
            {
                showDataWidth = 32;
            }
            // On success, the parsed data fills the table and CheckFileInMemoPos updates the
            // entry's memory position. The entry is then stored back at the same index and
            // recorded as the displayed file.
            if (OpenDownloadFile(ref currentFileInfo, true))
            {
                AddValueToTable(showDataWidth, ref currentFileInfo);

                ShareParameter.CheckFileInMemoPos(ref currentFileInfo);
                ShareParameter.listFileInfo[itemIndex] = currentFileInfo;
                ShareParameter.CurrentDisplayFileInfo = currentFileInfo;
                // The UI list is rebuilt from listFileInfo so that it shows the refreshed entry.
                AddFileInfoToUIList(ShareParameter.listFileInfo);
            }
            else
            {
                // A file that cannot be opened is removed from listFileInfo and the UI list is
                // rebuilt. The method then returns before any reselection.
                ShareParameter.listFileInfo.RemoveAt(itemIndex);
                AddFileInfoToUIList(ShareParameter.listFileInfo);
                return;
            }
            m_showProgressBarFlag = true;
            // The reselection is marshalled through Invoke onto the UI thread, after
            // AddFileInfoToUIList has rebuilt the rows.
            Invoke(new MethodInvoker(() => listView_MultiFileList.Items[itemIndex].Selected = true));
        }

    }
}
