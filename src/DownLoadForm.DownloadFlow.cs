/*
 * Runs one programming pass on the connected target. BeginDownload checks the Slib state and, if
 * asked, switches it off, then removes FAP where its flags allow and may write user system data
 * first. It then hands off to ATLinkDownloadFunc or JLinkDownloadFunc by link type, and afterwards
 * writes user system data or enables FAP, resets the target and updates progress. Every step
 * signals failure by returning false or returning early, and the first failure ends the pass. The
 * steps share form fields: m_SlibStaus is read right after each GetSlibStatus call, and
 * m_CancelFlag is polled between device operations.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class DownLoadForm : Form
    {
        /// <summary>
        /// The order is fixed: Slib checks, FAP removal, an optional early user system data write,
        /// the link-specific erase and download, the write or FAP enable, BLE FAP, reset and run,
        /// then the finished progress. Each failing step returns at once, so SetFinishedProgress is
        /// reached only when every enabled step succeeded.
        /// </summary>
        public void BeginDownload()
        {

            // Slib checks run only when m_HaveSlibFlag is set, along one of two routes. With
            // m_DisableSlibFlag set, an active Slib (status not 0) is switched off first.
            // Otherwise an active Slib (status 1) leads to compatibility checks of the planned
            // download against it.
            if (m_HaveSlibFlag)
            {
                // The status must be readable before any decision is made. If the read fails, the
                // pass stops here without touching the device.
                if (!GetSlibStatus())
                {
                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("Info_Slib_Status_Null"));
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null"),
                                                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Hand,
                                                        MessageBoxDefaultButton.Button1,
                                                        MessageBoxOptions.ServiceNotification);
                    return;
                }

                // Disabling is attempted only when the status is not already 0, so a target with
                // status 0 goes straight on to the FAP step.
                if (m_DisableSlibFlag && m_SlibStaus != 0)
                {
                    // DisableSlibFunction shows its own failure, so this line only returns.
                    if (!DisableSlibFunction())
                        return;

                    // The disable call's result alone does not end the check. The status is read
                    // again, and a value still equal to 1 is reported as a failed disable.
                    if (!GetSlibStatus())
                    {
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("Info_Slib_Status_Null"));
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null"),
                                                              CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                              MessageBoxButtons.OK,
                                                              MessageBoxIcon.Hand,
                                                              MessageBoxDefaultButton.Button1,
                                                              MessageBoxOptions.ServiceNotification);
                        return;
                    }

                    if (m_SlibStaus == 1)
                    {
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"));
                        MessageBox.Show(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"),
                                                              CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                              MessageBoxButtons.OK,
                                                              MessageBoxIcon.Hand,
                                                              MessageBoxDefaultButton.Button1,
                                                              MessageBoxOptions.ServiceNotification);
                        return;
                    }

                    // For these serials a low remaining count only warns, and the pass continues
                    // once the box is closed. For example, m_SlibRemainTimes 9 shows the warning
                    // and 10 does not.
                    if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F413 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403A ||
                        ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F407 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32A403A || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437)
                    {
                        if (m_SlibRemainTimes < 10)
                        {
                            MessageBox.Show(CInfoStringName.GetInfoString("Slib_RemainTimes_LessThanTen_Info"),
                                                                  CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                                                                  MessageBoxButtons.OK,
                                                                  MessageBoxIcon.Warning,
                                                                  MessageBoxDefaultButton.Button1,
                                                                  (MessageBoxOptions)0);
                        }
                    }
                }
                else
                {
                    // On the route without disabling, only status 1 runs the checks below; any
                    // other readable status skips them.
                    if (!GetSlibStatus())
                    {
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("Info_Slib_Status_Null"));
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null"),
                                                              CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                              MessageBoxButtons.OK,
                                                              MessageBoxIcon.Hand,
                                                              MessageBoxDefaultButton.Button1,
                                                              MessageBoxOptions.ServiceNotification);
                        return;
                    }

                    if (m_SlibStaus == 1)
                    {
                        // Both checks stop the pass on failure and show their own messages.
                        if (!MultiFileDownloadInSlibCheck())
                            return;

                        if (!SNAddressInSlibCheck())
                            return;

                        // With status 1 and m_WriteOPTFlag set, byte 8 of m_UserSystemData must
                        // agree with byte 8 on the device under the rule stated below. These three
                        // serials compare only bit 0 of that byte.
                        if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403A || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F407 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32A403A)
                        {
                            //Slib ENABLE, In writeOPT, SRAM EOPB0 must == Flash EOPB0
                            if (m_WriteOPTFlag)
                            {
                                // A 2 KiB buffer receives the device's current user system data,
                                // of which only byte 8 is used here. A failed read stops the pass
                                // with no message from this method.
                                byte[] dataBuf = new byte[2 * 1024];
                                if (!m_CLinkInterface.ReadUserSystemData(ShareParameter.AT32DeviceSerial, dataBuf))
                                {
                                    return;
                                }
                                // Example: buffer byte 0x01 against device byte 0x00 differs in
                                // bit 0, so the error box appears and the pass stops. 0x03 against
                                // 0x01 agrees in bit 0 and passes.
                                if ((m_UserSystemData[1 * 8 + 0] & 0x0001) != (dataBuf[1 * 8 + 0] & 0x0001))
                                {
                                    MessageBox.Show(CInfoStringName.GetInfoString("AT403A_EOPB0_Notset_Info"),
                                                              CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                              MessageBoxButtons.OK,
                                                              MessageBoxIcon.Hand,
                                                              MessageBoxDefaultButton.Button1,
                                                              MessageBoxOptions.ServiceNotification);
                                    return;
                                }
                            }
                        }
                        else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437)
                        {
                            //Slib ENABLE, In writeOPT, SRAM EOPB0 must == Flash EOPB0
                            if (m_WriteOPTFlag)
                            {
                                // bError gathers the result of the comparison below so that one
                                // message box covers every mismatch case.
                                byte[] dataBuf = new byte[2 * 1024];
                                bool bError = false;

                                if (!m_CLinkInterface.ReadUserSystemData(ShareParameter.AT32DeviceSerial, dataBuf))
                                {
                                    return;
                                }

                                // The number of compared bits depends on flash size. Above 256 KiB
                                // the low three bits of byte 8 are compared; otherwise only the
                                // low two are.
                                if (ShareParameter.GetFlashSize() > 256 * 1024)
                                {
                                    // Values 0 to 5 must match the device exactly, while 6 and 7
                                    // count as equal to each other. So buffer 6 with device 7
                                    // passes, and buffer 6 with device 5 sets bError. Example:
                                    // buffer 0x03 and device 0x0B both have low bits 3, so there
                                    // is no error.
                                    if (((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x00) && ((dataBuf[1 * 8 + 0] & (0x07)) != 0x00)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x01) && ((dataBuf[1 * 8 + 0] & (0x07)) != 0x01)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x02) && ((dataBuf[1 * 8 + 0] & (0x07)) != 0x02)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x03) && ((dataBuf[1 * 8 + 0] & (0x07)) != 0x03)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x04) && ((dataBuf[1 * 8 + 0] & (0x07)) != 0x04)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x05) && ((dataBuf[1 * 8 + 0] & (0x07)) != 0x05)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x06) && ((dataBuf[1 * 8 + 0] & (0x07)) != 0x06) &&
                                            !((dataBuf[1 * 8 + 0] & (0x07)) == 0x07)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x07) && ((dataBuf[1 * 8 + 0] & (0x07)) != 0x06) &&
                                            !((dataBuf[1 * 8 + 0] & (0x07)) == 0x07)) bError = true;
                                    // When the accepted 6/7 pair differs, the whole of byte 8 in
                                    // m_UserSystemData is replaced by the device's byte, including
                                    // the bits outside the mask. The buffer then matches the
                                    // device in that byte from here on. Example: buffer 0x06 and
                                    // device 0x07 leave the buffer at 0x07.
                                    if ((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x06 && ((dataBuf[1 * 8 + 0] & (0x07)) == 0x07))
                                        m_UserSystemData[1 * 8 + 0] = dataBuf[1 * 8 + 0];

                                    // This is the same replacement for the reverse pair, buffer 7
                                    // and device 6.
                                    if ((m_UserSystemData[1 * 8 + 0] & (0x07)) == 0x07 && ((dataBuf[1 * 8 + 0] & (0x07)) == 0x06))
                                        m_UserSystemData[1 * 8 + 0] = dataBuf[1 * 8 + 0];
                                }
                                else
                                {
                                    // This is the two-bit form of the same rule: 0 and 1 must
                                    // match exactly, while 2 and 3 are accepted as each other.
                                    // Example: buffer 0x02 with device 0x03 passes, and buffer
                                    // 0x01 with device 0x00 sets bError.
                                    if (((m_UserSystemData[1 * 8 + 0] & (0x03)) == 0x00) && ((dataBuf[1 * 8 + 0] & (0x03)) != 0x00)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x03)) == 0x01) && ((dataBuf[1 * 8 + 0] & (0x03)) != 0x01)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x03)) == 0x02) && ((dataBuf[1 * 8 + 0] & (0x03)) != 0x02) &&
                                            !((dataBuf[1 * 8 + 0] & (0x03)) == 0x03)) bError = true;
                                    else if (((m_UserSystemData[1 * 8 + 0] & (0x03)) == 0x03) && ((dataBuf[1 * 8 + 0] & (0x03)) != 0x02) &&
                                            !((dataBuf[1 * 8 + 0] & (0x03)) == 0x03)) bError = true;
                                    // As above, an accepted 2/3 mismatch copies the device's byte
                                    // 8 over the buffer's byte 8.
                                    if ((m_UserSystemData[1 * 8 + 0] & (0x03)) == 0x02 && ((dataBuf[1 * 8 + 0] & (0x03)) == 0x03))
                                        m_UserSystemData[1 * 8 + 0] = dataBuf[1 * 8 + 0];

                                    if ((m_UserSystemData[1 * 8 + 0] & (0x03)) == 0x03 && ((dataBuf[1 * 8 + 0] & (0x03)) == 0x02))
                                        m_UserSystemData[1 * 8 + 0] = dataBuf[1 * 8 + 0];
                                }

                                // The error text is the same one used by the three-serial branch
                                // above.
                                if (bError)
                                {
                                    MessageBox.Show(CInfoStringName.GetInfoString("AT403A_EOPB0_Notset_Info"),
                                                              CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                              MessageBoxButtons.OK,
                                                              MessageBoxIcon.Hand,
                                                              MessageBoxDefaultButton.Button1,
                                                              MessageBoxOptions.ServiceNotification);
                                    return;
                                }
                            }
                        }
                    }//endif (m_SlibStaus == 1)
                }
            }

            // This runs for every target, with or without Slib. It stops the pass when FAP is on
            // and either may not or could not be removed.
            if (!DisableFAPOperation())
                return;

            // User system data is written before the download only when one of these conditions
            // holds and m_WriteOPTFlag is set. A failed write stops the pass before any erase or
            // download.
            if (IsUseSPIMEncryption() || IsEnableSlibAndWriteEOPB0())
            {
                if (m_WriteOPTFlag)
                {
                    SetAllProgress();
                    SetOprationInfoColor(Color.Black);
                    SetOprationInfo(CInfoStringName.GetInfoString("Programming_Wait_Info"));
                    if (!WriteUserSystemDataToDevice_SPIMKEY_EOPBO())
                    {
                        return;
                    }
                }
            }

            // Only the LINK_ATLINK value goes to ATLinkDownloadFunc; every other link type value
            // goes to JLinkDownloadFunc.
            if (m_CLinkInterface.GetLinkType() == CLinkInterface.LINK_ATLINK)
            {
                if (!ATLinkDownloadFunc())
                    return;
            }
            else
            {
                if (!JLinkDownloadFunc())
                    return;
            }

            // There are four combinations of m_WriteOPTFlag and m_EnableFAPFlag: both, write only,
            // FAP only, or neither. The level is passed as m_EnableFAPLevel + 1, so a stored 0
            // arrives as 1 and a stored 1 as 2. The write-only case passes 0 instead.
            if (m_WriteOPTFlag && m_EnableFAPFlag)
            {
                if (!WriteUserSystemDataOperation(m_EnableFAPLevel+1, false))
                {
                    return;
                }
            }
            else
            {
                if (m_WriteOPTFlag)
                {
                    if (!WriteUserSystemDataOperation(0, false))
                    {
                        return;
                    }
                }
                else
                {
                    if (m_EnableFAPFlag)
                    {
                        if (!EnableFAPOperation(m_EnableFAPLevel+1))
                        {
                            return;
                        }
                    }
                }
            }
            
            // BLE FAP is enabled only when BLE content is part of this download and
            // m_EnableBLEFAPFlag is set. It always runs after the main target's write or FAP step.
            if (inBLEFlag && m_EnableBLEFAPFlag)
            {
                if (!EnableBLEFAPOperation())
                {
                    return;
                }
            }            
            
            // A nonzero RestAndRun result returns here, so neither the finished progress nor the
            // change-device text is shown.
            if (m_ResetRun)
            {
                if (m_CLinkInterface.RestAndRun() != 0)
                {
                    return;
                }
            }

            //After operate
            Thread.Sleep(10);
            // This point is reached only after every enabled step above succeeded.
            SetFinishedProgress();

            // With m_BottomFreeFlag set, the last status line is the green change-device text
            // instead of whatever the previous step left.
            if (m_BottomFreeFlag)
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Change_Device_Info"));
            }           
        }

        /// <summary>
        /// This route runs an optional full erase, then either the combined Slib call or a plain
        /// download followed by an optional SN write. It returns false on the first failure, which
        /// makes BeginDownload stop.
        /// </summary>
        private bool JLinkDownloadFunc()
        {
            // Only m_EraseFlag 0 erases here. This route has no sector erase, so any other value
            // downloads without erasing.
            if (m_EraseFlag == 0)
            {
                if (!AllEraseOperation())
                {
                    return false;
                }
            }

            // When Slib enabling is requested, one combined call takes the place of the separate
            // download and SN steps of the other branch. The Slib status is then read back.
            if (m_HaveSlibFlag && m_EnableSlibFlag)
            {
                if (!MultiFileDownloadWriteSNForJLinkSlibOperation())
                {
                    return false;
                }

                if (!GetSlibStatus())
                {
                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("Info_Slib_Status_Null"));
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null"),
                                                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Hand,
                                                        MessageBoxDefaultButton.Button1,
                                                        MessageBoxOptions.ServiceNotification);
                    return false;
                }

                // A status of 0 after the combined call is reported as a failed enable.
                if (m_SlibStaus == 0)
                {
                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("Enable_Slib_failed_Info"));
                    MessageBox.Show(CInfoStringName.GetInfoString("Enable_Slib_failed_Info"),
                                                          CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                          MessageBoxButtons.OK,
                                                          MessageBoxIcon.Hand,
                                                          MessageBoxDefaultButton.Button1,
                                                          MessageBoxOptions.ServiceNotification);
                    return false;
                }
            }
            else
            {
                // The SN write is attempted only after a successful download, and only when
                // m_WriteSNFlag is set.
                if (!MultiFileDownloadOperation())
                {
                    return false;
                }

                if (m_WriteSNFlag)
                {
                    if (!WriteSNOperation())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Steps run in this order: Slib enable, QSPI setup, erase, BLE erase, download, SN write,
        /// then a target state change with a Slib status check. Slib is enabled before anything is
        /// erased, so every failure from the erase onward calls Reset_After_SlibEnable before
        /// returning false.
        /// </summary>
        private bool ATLinkDownloadFunc()
        {
            if (m_HaveSlibFlag && m_EnableSlibFlag)
            {
                if (!EnableSlibFunction())
                    return false;
            }

            // QSPI settings are sent only when QSPI content is selected and ShareParameter.QSPIEn
            // is set, using ShareParameter's QSPISendConfiguration with the current link. A
            // failure here stops the pass before any erase, without calling
            // Reset_After_SlibEnable.
            if (inQSPIFlag && ShareParameter.QSPIEn)
            {
                if (!ShareParameter.QSPISendConfiguration(m_CLinkInterface))
                {
                    String info= DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("QSPI_Clock_Enable_Failed_Info") + "\r\n\r\n";
                    ShowResultEvent5(info);
                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("QSPI_Clock_Enable_Failed_Info"));

                    // Link type value 1 gets an extra SetPersentProgress before the message box;
                    // the QSPI helpers below make the same check.
                    if (m_CLinkInterface.GetLinkType() == 1)
                        SetPersentProgress();
                     
                    MessageBox.Show(CInfoStringName.GetInfoString("QSPI_Clock_Enable_Failed_Info"),
                                                CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning,
                                                MessageBoxDefaultButton.Button1,
                                                MessageBoxOptions.ServiceNotification);
                    return false;
                }
            }
                        
            // The main areas are erased only if flash, SPIM, system or QSPI content is selected.
            // m_EraseFlag 0 picks a full erase and 1 a sector erase; any other value skips
            // erasing.
            if ((inFlashFlag || inSPIMFlag || inSYSFlag || inQSPIFlag))
            {
                if (m_EraseFlag == 0)
                {
                    if (!AllEraseOperation())
                    {
                        //重認證 Slib Enable
                        Reset_After_SlibEnable();
                        return false;
                    }
                }
                else if (m_EraseFlag == 1)
                {
                    if (!SectorEraseOperation())
                    {
                        //重認證 Slib Enable
                        Reset_After_SlibEnable();
                        return false;
                    }
                }
            }
            // BLE erase ignores m_EraseFlag and runs whenever BLE content is selected.
            if (inBLEFlag)
            {
                if (!BLEEraseOperation())
                {
                    //重認證 Slib Enable
                    Reset_After_SlibEnable();
                    return false;
                }
            }
            // The download runs even when no erase was done. The SN write is attempted only after
            // the download succeeds.
            if (!MultiFileDownloadOperation())
            {
                //重認證 Slib Enable
                Reset_After_SlibEnable();
                return false;
            }
            else
            {
                if (m_WriteSNFlag)
                {
                    if (!WriteSNOperation())
                    {
                        //重認證 Slib Enable
                        Reset_After_SlibEnable();
                        return false;
                    }
                }

                // After the download, SetTargetState(0) comes before the status read. A nonzero
                // result returns false without any message. A status of 0 afterwards is reported
                // as a failed enable.
                if (m_HaveSlibFlag && m_EnableSlibFlag)
                {
                    if (m_CLinkInterface.SetTargetState(0) != 0)
                    {
                        return false;
                    }

                    if (!GetSlibStatus())
                    {
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("Info_Slib_Status_Null"));
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null"),
                                                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Hand,
                                                            MessageBoxDefaultButton.Button1,
                                                            MessageBoxOptions.ServiceNotification);
                        return false;
                    }

                    if (m_SlibStaus == 0)
                    {
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("Enable_Slib_failed_Info"));
                        MessageBox.Show(CInfoStringName.GetInfoString("Enable_Slib_failed_Info"),
                                                              CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                                              MessageBoxButtons.OK,
                                                              MessageBoxIcon.Hand,
                                                              MessageBoxDefaultButton.Button1,
                                                              MessageBoxOptions.ServiceNotification);
                        return false;
                    }


                }//end if
            }

            return true;
        }

        //--------------------QSPI Send Configuration -------------------
        public bool QSPISendConfiguration()
        {
            // Clock and GPIO bits are written before the register base address and the state. The
            // first stage that fails stops the sequence.
            if (!QSPI_BitOperate())
                return false;

            if (!QSPI_SetRegisterBaseAddr_And_SetState())
                return false;

            return true;
        }

        /// <summary>
        /// The method writes each clock-enable entry of ShareParameter.QSPI_Current_Config, then
        /// each entry of every GPIO group, in list order. With both lists empty it returns true
        /// without any write.
        /// </summary>
        private bool QSPI_BitOperate()
        {
            String info = String.Empty;
            int errCode = 0;

            //Step 1.Clock Info
            for (int i = 0; i < ShareParameter.QSPI_Current_Config.listClockEnable.Count; i++)
            {
                ClockEnbaleConfig CEC = ShareParameter.QSPI_Current_Config.listClockEnable[i];
                // The cancel check comes before every write, so a cancel stops the sequence
                // between two writes, never during one.
                if (m_CancelFlag)
                {
                    OperationCancelInfo();
                    return false;
                }

                // The LINK_ATLINK type gets SetPersentProgress before each write; other link types
                // get SetAllProgress.
                if (m_CLinkInterface.GetLinkType() == CLinkInterface.LINK_ATLINK)
                    SetPersentProgress();
                else
                    SetAllProgress();
                
                // A return of 0 means success. 0xA1 is handled as a cancel and shows only the
                // cancel info. Any other nonzero code shows the clock-enable failure in the log,
                // the status line and a warning box.
                errCode = m_CLinkInterface.QSPI_Bit_Write(CEC);
                if (errCode != 0)
                {
                    if (errCode == 0xA1) //operation cancel
                    {
                        OperationCancelInfo();
                        return false;
                    }

                    // The log line is the time, a separator, the text and a blank line, passed
                    // through ShowResultEvent5.
                    info = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("QSPI_Clock_Enable_Failed_Info") + "\r\n\r\n";
                    ShowResultEvent5.Invoke(info);
                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("QSPI_Clock_Enable_Failed_Info"));

                    if (m_CLinkInterface.GetLinkType() == 1)
                        SetPersentProgress();

                    MessageBox.Show(CInfoStringName.GetInfoString("QSPI_Clock_Enable_Failed_Info"),
                                                CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning,
                                                MessageBoxDefaultButton.Button1,
                                                MessageBoxOptions.ServiceNotification);
                    return false;
                }
            }

            //Setp 2.GPIO Info
            for (int i = 0; i < ShareParameter.QSPI_Current_Config.listQSPI_GPIO.Count; i++)
            {
                // Each GPIO group holds its own entry list, written with the same call as the
                // clock entries. A failure shows the GPIO text instead of the clock text.
                for (int j = 0; j < ShareParameter.QSPI_Current_Config.listQSPI_GPIO[i].listCEC.Count; j++)
                {
                    ClockEnbaleConfig CEC = ShareParameter.QSPI_Current_Config.listQSPI_GPIO[i].listCEC[j];

                    if (m_CancelFlag)
                    {
                        OperationCancelInfo();
                        return false;
                    }

                    if (m_CLinkInterface.GetLinkType() == CLinkInterface.LINK_ATLINK)
                        SetPersentProgress();
                    else
                        SetAllProgress();

                    errCode = m_CLinkInterface.QSPI_Bit_Write(CEC);
                    if (errCode != 0)
                    {
                        if (errCode == 0xA1) //operation cancel
                        {
                            OperationCancelInfo();
                            return false;
                        }

                        info = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("QSPI_GPIO_Config_Failed_Info") + "\r\n\r\n";
                        ShowResultEvent5.Invoke(info);
                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(CInfoStringName.GetInfoString("QSPI_GPIO_Config_Failed_Info"));

                        if (m_CLinkInterface.GetLinkType() == 1)
                            SetPersentProgress();

                        MessageBox.Show(CInfoStringName.GetInfoString("QSPI_GPIO_Config_Failed_Info"),
                                                     CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                                                     MessageBoxButtons.OK,
                                                     MessageBoxIcon.Warning,
                                                     MessageBoxDefaultButton.Button1,
                                                     MessageBoxOptions.ServiceNotification);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This sets the QSPI register base address from the current configuration, then sets the
        /// state to 0. Cancel is checked once before both calls, not between them.
        /// </summary>
        private bool QSPI_SetRegisterBaseAddr_And_SetState()
        {
            String info = String.Empty;
            int errCode = 0;

            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }

            //Setp 1. SetRegierBaseAddr
            if (m_CLinkInterface.GetLinkType() == CLinkInterface.LINK_ATLINK)
                SetPersentProgress();
            else
                SetAllProgress();

            // Error handling matches QSPI_BitOperate: 0xA1 is a cancel, and other nonzero codes
            // show the base-address failure text.
            errCode = m_CLinkInterface.QSPI_Set_Register_Base_Addr(ShareParameter.QSPI_Current_Config.baseAddr);
            if (errCode != 0)
            {
                if (errCode == 0xA1) //operation cancel
                {
                    OperationCancelInfo();
                    return false;
                }

                info = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("QSPI_Set_Register_Base_Addr_Failed_Info") + "\r\n\r\n";
                ShowResultEvent5.Invoke(info);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("QSPI_Set_Register_Base_Addr_Failed_Info"));

                if (m_CLinkInterface.GetLinkType() == 1)
                    SetPersentProgress();

                MessageBox.Show(CInfoStringName.GetInfoString("QSPI_Set_Register_Base_Addr_Failed_Info"),
                                             CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning,
                                             MessageBoxDefaultButton.Button1,
                                             MessageBoxOptions.ServiceNotification);
                return false;
            }

            //Setp 2. SetState
            errCode = m_CLinkInterface.QSPI_Set_State(0);//0: QSPI mode; 1: SPI mode
            // This is reached only after the base address was set. It has its own failure text, so
            // the log shows which of the two calls failed.
            if (errCode != 0)
            {
                if (errCode == 0xA1) //operation cancel
                {
                    OperationCancelInfo();
                    return false;
                }

                info = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("QSPI_Set_State_Failed_Info") + "\r\n\r\n";
                ShowResultEvent5.Invoke(info);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("QSPI_Set_State_Failed_Info"));

                if (m_CLinkInterface.GetLinkType() == 1)
                    SetPersentProgress();

                MessageBox.Show(CInfoStringName.GetInfoString("QSPI_Set_State_Failed_Info"),
                                             CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning,
                                             MessageBoxDefaultButton.Button1,
                                             MessageBoxOptions.ServiceNotification);
                return false;
            }

            return true;
        }


        /// <summary>
        /// It acts only when Slib enabling was requested: it puts the target in state 0 and reads
        /// the Slib status again. It returns false only when SetTargetState fails. Its callers
        /// return false whatever it returns.
        /// </summary>
        private bool Reset_After_SlibEnable()
        {
            if (m_HaveSlibFlag && m_EnableSlibFlag)
            {
                if (m_CLinkInterface.SetTargetState(0) != 0)
                {
                    return false;
                }
                // The status read's result is not checked here.
                GetSlibStatus();
            }
            return true;
        }

        //disable FAP
        public bool DisableFAPOperation()
        {

            // A cancel requested before this step ends the pass without any device access.
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }

            //USB or USB And BLE Mode, DisableFAP
            if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED) ||
                (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
            {
                // The MCU part runs for the MCU-only and the combined MCU-and-BLE connections. The
                // BLE part below runs for BLE-only and the combined one, so a combined connection
                // goes through both.
                SetAllProgress();
                int nFlashProtectedType = 0;
                // A nonzero ProtectStatus means the query itself failed, and it is reported
                // through OperationResultErrorInfo. Otherwise types 1 and 2 count as locked and -1
                // as no connection. Any other value passes as unlocked.
                byte ProtectStatus = m_CLinkInterface.IsAccessProtected(out nFlashProtectedType, ShareParameter.AT32DeviceSerial);
                if (ProtectStatus != 0)
                {
                    SetPersentProgress();
                    SetOprationInfoColor(Color.Red);
                   
                    OperationResultErrorInfo(ProtectStatus, CInfoStringName.GetInfoString("CantConnect_Error_Info"), true);
                    return false;
                }

                // A locked target without m_DisableFAPFlag fails only when flash, system or SPIM
                // content is to be written. Otherwise the pass continues with FAP left on.
                if ((nFlashProtectedType == 1) || (nFlashProtectedType == 2))//Flash is Locked
                {
                    if (!m_DisableFAPFlag)
                    {
                        if (inFlashFlag || inSYSFlag || inSPIMFlag)
                        {
                            SetOprationInfoColor(Color.Red);
                            SetOprationInfo(CInfoStringName.GetInfoString("Read_Protected_Info"));

                            string info = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Read_Protected_Info") + "\r\n\r\n";
                            ShowResultEvent5.Invoke(info);
                            SetPersentProgress();

                            MessageBox.Show(CInfoStringName.GetInfoString("Read_Protected_Info"),
                             CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Warning,
                             MessageBoxDefaultButton.Button1,
                             MessageBoxOptions.ServiceNotification);

                            return false;
                        }
                    }
                    else
                    {
                        SetOprationInfoColor(Color.Black);
                        SetOprationInfo(CInfoStringName.GetInfoString("Disable_FAP_Info"));

                        // The removal call gets the type found above together with the serial and
                        // ShareParameter.FlashSize. A false result stops the pass with the failure
                        // text.
                        bool bStatus = m_CLinkInterface.DisableAccessProtection(ShareParameter.AT32DeviceSerial, nFlashProtectedType, ShareParameter.FlashSize);
                        if (!bStatus)
                        {
                            SetOprationInfoColor(Color.Red);
                            SetOprationInfo(CInfoStringName.GetInfoString("Disable_FAP_Failed_Info"));

                            string info = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Disable_FAP_Failed_Info") + "\r\n\r\n";
                            ShowResultEvent5.Invoke(info);
                            SetPersentProgress();

                            MessageBox.Show(CInfoStringName.GetInfoString("Disable_FAP_Failed_Info"),
                             CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Warning,
                             MessageBoxDefaultButton.Button1,
                             MessageBoxOptions.ServiceNotification);

                            return false;
                        }
                    }
                }
                else if(nFlashProtectedType == -1)//can not connect
                {
                    // A missing connection shows an error box, while the locked cases above use
                    // warning boxes.
                    string info = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("CantConnect_Error_Info") + "\r\n\r\n";
                    ShowResultEvent5.Invoke(info);
                    SetPersentProgress();

                    MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"),
                             CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Hand,
                             MessageBoxDefaultButton.Button1,
                             MessageBoxOptions.ServiceNotification);
                    return false;
                }

                // The MCU part ends with SetPersentProgress whether FAP was absent, removed or
                // left on.
                SetPersentProgress();
            }
            //USB-BLE Mode DisableBLEFAP
            if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED) ||
                (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
            {
                // For the BLE side every nonzero type, a negative one included, counts as locked;
                // there is no separate no-connection case here.
                SetAllProgress();
                int nFlashProtectedType = 0;
                byte ProtectStatus = m_CLinkInterface.ATLINK_BLE_IsAccessProtected(out nFlashProtectedType);
                if (ProtectStatus != 0)
                {
                    SetPersentProgress();
                    SetOprationInfoColor(Color.Red);

                    OperationResultErrorInfo(ProtectStatus, CInfoStringName.GetInfoString("CantConnect_Error_Info"), true);
                    return false;
                }

                if (nFlashProtectedType != 0)//Flash is Locked
                {
                    // Without m_DisableBLEFAPFlag, a locked BLE side fails the pass only when BLE
                    // content is selected.
                    if (!m_DisableBLEFAPFlag)
                    {
                        if (inBLEFlag)
                        {
                            SetOprationInfoColor(Color.Red);
                            SetOprationInfo(CInfoStringName.GetInfoString("BLE_Read_Protected_Info"));

                            string info = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("BLE_Read_Protected_Info") + "\r\n\r\n";
                            ShowResultEvent5.Invoke(info);
                            SetPersentProgress();

                            MessageBox.Show(CInfoStringName.GetInfoString("BLE_Read_Protected_Info"),
                             CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Warning,
                             MessageBoxDefaultButton.Button1,
                             MessageBoxOptions.ServiceNotification);

                            return false;
                        }
                    }
                    else
                    {
                        SetOprationInfoColor(Color.Black);
                        SetOprationInfo(CInfoStringName.GetInfoString("BLE_Disable_FAP_Info"));

                        bool bStatus = m_CLinkInterface.ATLINK_BLE_DisableAccessProtected();
                        if (!bStatus)
                        {
                            SetOprationInfoColor(Color.Red);
                            SetOprationInfo(CInfoStringName.GetInfoString("BLE_Disable_FAP_Failed_Info"));

                            string info = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("BLE_Disable_FAP_Failed_Info") + "\r\n\r\n";
                            ShowResultEvent5.Invoke(info);
                            SetPersentProgress();

                            MessageBox.Show(CInfoStringName.GetInfoString("BLE_Disable_FAP_Failed_Info"),
                             CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Warning,
                             MessageBoxDefaultButton.Button1,
                             MessageBoxOptions.ServiceNotification);

                            return false;
                        }
                    }
                }
                SetPersentProgress();
            }
            // True means every part that applies to the current connection found no lock, removed
            // it, or was allowed to leave it.
            return true;
        }

        //enable FAP
        public bool EnableFAPToDevice(int FAPLevel)
        {
            // This method enables FAP directly. It returns true at once, with no write, when the
            // target already reports type 1 or 2. It returns false when the link is null, the
            // query fails or the type is -1.
            if (m_CLinkInterface == null)
            {
                return false;
            }

            int nFlashProtectedType = 0;
            byte ProtectStatus = m_CLinkInterface.IsAccessProtected(out nFlashProtectedType, ShareParameter.AT32DeviceSerial);
            if (ProtectStatus != 0)
                return false;

            if ((nFlashProtectedType == 1) || (nFlashProtectedType == 2))
            {
                return true;
            }
            else if (nFlashProtectedType == -1)//can not connect
            {
                return false;
            }

            // The current user system data is read first so that only byte 0 changes and every
            // other byte is written back as read.
            byte[] dataBuf = new byte[2 * 1024];
            if (!m_CLinkInterface.ReadUserSystemData(ShareParameter.AT32DeviceSerial, dataBuf)) //get Current USD Data
            {
                return false;
            }
            // Byte 0 gets 0xCC only for level 2 on a serial that MCUHaveFAPLevel2 accepts. Level
            // 1, any other level, and level 2 on other serials all get 0xFF.
            if (FAPLevel == 1)
                dataBuf[0] = 0xFF;
            else if (FAPLevel == 2)
            {
                if (ShareParameter.MCUHaveFAPLevel2(ShareParameter.AT32DeviceSerial))
                    dataBuf[0] = 0xCC;
                else
                    dataBuf[0] = 0xFF;
            }
            else
                dataBuf[0] = 0xFF;

            // WriteUserSystemDataCheck writes the whole 2 KiB buffer back. A false result returns
            // false with no message from this method.
            if (!m_CLinkInterface.WriteUserSystemDataCheck(ShareParameter.AT32DeviceSerial, dataBuf))//write USD Data and check
            {
                return false;
            }

            MCUSERIALS mcuSerial = ShareParameter.AT32DeviceSerial;
            // The lock state is queried again to confirm, except when 0xCC was written on a serial
            // for which MCUFAPLevel2CanNotDisable is true; that case returns true without a
            // re-check. Example: level 1 writes 0xFF, so the re-check always runs, and only type 1
            // or 2 then returns true.
            if (dataBuf[0] != 0xCC || !ShareParameter.MCUFAPLevel2CanNotDisable(mcuSerial))
            {
                nFlashProtectedType = 0;
                ProtectStatus = m_CLinkInterface.IsAccessProtected(out nFlashProtectedType, ShareParameter.AT32DeviceSerial);
                if (ProtectStatus != 0)
                    return false;

                if ((nFlashProtectedType == 1) || (nFlashProtectedType == 2))
                {
                    return true;
                }
                return false;
            }
            return true;
        }
    }
}
