/*
 * Connects the form to a target chip through either an AT-Link or a J-Link probe, then reshapes
 * menus and buttons for the chip family it finds. ConnectThread is the entry point: when
 * ShareParameter.m_ConnectFlag is DISCONNECTED it runs the sequence for the selected probe, and
 * otherwise it disconnects. Each sequence reads the protection status, PID and UID or project ID.
 * It may ask the user to pick a chip or to lift access protection, through modal dialogs run on
 * the form's thread. It then passes the PID and serial to ConnectTarget_ATLink or
 * ConnectTarget_JLink. These store flash size, sector size and boot memory in ShareParameter and
 * advance m_ConnectFlag, and later operations read these values.
 */
using MivoNia.Properties;
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
        #region MCU_Param

        /// <summary>
        /// Sets up the menus for the family this branch handles. It hides external flash erase and
        /// shows the _415 access-protect item and the AP mode item. It disables SPIM, and enables
        /// QSPI only for F402, F405, F455, F456 or F457 over AT-Link. Its last step asks
        /// IsSysAPMode whether the chip is in AP mode and stores the answer in
        /// ShareParameter.MCUIsAPMode.
        /// </summary>
        private void InitUIAndParam_MCU_TypeEflash()
        {
            this.extFlashEraseToolStripMenuItem.Visible = false;
            this.DisableSlibToolStripMenuItem.Visible = true;
            this.toolStripSeparator7.Visible = true;

            this.accessProtectToolStripMenuItem_415.Visible = true;
            this.accessProtectToolStripMenuItem.Visible = false;
            this.APModeToolStripMenuItem.Visible = true;
            this.toolStripSeparator8.Visible = true;

            // Bank3En is kept as text, so other code compares against the string "false" rather
            // than a bool.
            ShareParameter.Bank3En = "false";
            this.btn_SPIM_Config.ForeColor = System.Drawing.Color.Black;
            this.btn_SPIM_Config.Enabled = false;
            // Both conditions must hold for QSPI; for example an AT32F405 reached through J-Link
            // still gets a disabled QSPI button.
            if ((ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F402)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F405)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F455)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F456)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F457)
                )
            {
                if (ShareParameter.LinkType == "AT-Link")
                {
                    this.btn_QSPI_Config.Enabled = true;
                }
                else
                {
                    this.btn_QSPI_Config.Enabled = false;
                }
            }
            else
            {
                this.btn_QSPI_Config.Enabled = false;
            }
            // CRC和软件校验
            this.button_CRC.Visible = true;
            this.cRCVerifyToolStripMenuItem.Visible = true;
            this.button_FlashCRC.Visible = true;
            this.FlashCRCToolStripMenuItem.Visible = true;
            this.toolStripSeparator9.Visible = true;
            this.blockEraseToolStripMenuItem.Visible = false;



            // The AP-mode answer is stored in ShareParameter before the menus are chosen, so other
            // operations see the same value. Flash erase is visible in both branches; only system
            // memory erase depends on it.
            ShareParameter.MCUIsAPMode = IsSysAPMode();
            if (ShareParameter.MCUIsAPMode)
            {
                this.SysMemoEraseToolStripMenuItem.Visible = true;
                this.flashEraseToolStripMenuItem.Visible = true;
            }
            else
            {
                this.SysMemoEraseToolStripMenuItem.Visible = false;
                this.flashEraseToolStripMenuItem.Visible = true;
            }
        }

        /// <summary>
        /// Profile for F403A/F407: SPIM is enabled and QSPI is disabled, external flash erase is
        /// offered, and the non-_415 access-protect item replaces the AP mode items.
        /// </summary>
        private void InitUIAndParam_F403A_F407()
        {
            this.SysMemoEraseToolStripMenuItem.Visible = false;
            this.extFlashEraseToolStripMenuItem.Visible = true;
            this.flashEraseToolStripMenuItem.Visible = true;

            this.btn_SPIM_Config.ForeColor =  System.Drawing.Color.Black;
            this.btn_SPIM_Config.Enabled = true;
            this.btn_QSPI_Config.Enabled = false;

            this.DisableSlibToolStripMenuItem.Visible = true;
            this.toolStripSeparator7.Visible = true;

            this.button_CRC.Visible = true;
            this.cRCVerifyToolStripMenuItem.Visible = true;
            this.button_FlashCRC.Visible = true;
            this.FlashCRCToolStripMenuItem.Visible = true;
            this.toolStripSeparator9.Visible = true;


            this.accessProtectToolStripMenuItem_415.Visible = false;
            this.accessProtectToolStripMenuItem.Visible = true;
            this.APModeToolStripMenuItem.Visible = false;
            this.toolStripSeparator8.Visible = false;

            this.blockEraseToolStripMenuItem.Visible = false;
            // Resetting the shared flag keeps an AP-mode value left by an earlier connection from
            // reaching this family.
            ShareParameter.MCUIsAPMode = false;
        }

        /// <summary>
        /// Profile for F435/F437. It differs from F403A/F407 only in these settings: QSPI is
        /// enabled instead of SPIM, external flash erase is hidden, and block erase is shown.
        /// </summary>
        private void InitUIAndParam_F435_F437()
        {
            this.SysMemoEraseToolStripMenuItem.Visible = false;
            this.extFlashEraseToolStripMenuItem.Visible = false;
            this.flashEraseToolStripMenuItem.Visible = true;

            this.btn_SPIM_Config.ForeColor = System.Drawing.Color.Black;
            this.btn_SPIM_Config.Enabled = false;
            this.btn_QSPI_Config.Enabled = true;

            this.DisableSlibToolStripMenuItem.Visible = true;
            this.toolStripSeparator7.Visible = true;

            this.button_CRC.Visible = true;
            this.cRCVerifyToolStripMenuItem.Visible = true;
            this.button_FlashCRC.Visible = true;
            this.FlashCRCToolStripMenuItem.Visible = true;
            this.toolStripSeparator9.Visible = true;


            this.accessProtectToolStripMenuItem_415.Visible = false;
            this.accessProtectToolStripMenuItem.Visible = true;
            this.APModeToolStripMenuItem.Visible = false;
            this.toolStripSeparator8.Visible = false;

            this.blockEraseToolStripMenuItem.Visible = true;
            ShareParameter.MCUIsAPMode = false;
        }
        #endregion

        #region Connect_Param
        /// <summary>
        /// Both arguments are keys into CInfoStringName: the first becomes the dialog text, the
        /// second the red device-info text. The dialog blocks until OK. The connection is then torn
        /// down, and the red status is written after that.
        /// </summary>
        private void UpdateConnectErrorInfo(string errorInfo1, string errorInfo2)
        {
            MessageBox.Show(CInfoStringName.GetInfoString(errorInfo1),
                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.ServiceNotification);

            DisConnectOperation(1, true, 1);
            UpdateTextBoxDeviceInfo(CInfoStringName.GetInfoString(errorInfo2), Color.Red);
        }

        /// <summary>
        /// When called off the UI thread, the method re-enters itself through Invoke. Invoke is
        /// synchronous, so the caller waits until the button has changed.
        /// </summary>
        private void UpdateConnectButtonInfo(string errorInfo1, System.Drawing.Color tColor)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => UpdateConnectButtonInfo(errorInfo1, tColor)));
                return;
            }
            this.button_connect.Text = errorInfo1;
            this.button_connect.ForeColor = tColor;
        }

        /// <summary>
        /// Same marshalling pattern as the connect button, applied to the device-info text box.
        /// </summary>
        private void UpdateTextBoxDeviceInfo(string errorInfo1, System.Drawing.Color tColor)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => UpdateTextBoxDeviceInfo(errorInfo1, tColor)));
                return;
            }
            this.textBox_DeviceInfo.Text = errorInfo1;
            this.textBox_DeviceInfo.ForeColor = tColor;
        }

        /// <summary>
        /// Runs only for the listed AT-Link hardware versions; with any other probe hardware,
        /// neither the BLE fields nor the flag change. With an MCU already connected, only a WB415
        /// goes on to a BLE connect; other chips get their BLE flash fields zeroed.
        /// </summary>
        private void ATLink_BLEConnect()
        {
            if ((ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_PLUS)
                || (ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10)
                || (ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_SLT_WB415_V10)
                || (ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_SLT_WB415_V11)
                || (ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_EZ_BLE)
                || (ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_EZ_BLE_E)
              )
            {
                if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
                {
                    if (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32WB415)
                    {
                        ShareParameter.BLEFlashSectorSize = 0;
                        ShareParameter.BLEFlashSize = 0;
                        ShareParameter.BLEFlashAddress = 0;
                        return;
                    }
                }
                // Reached when the MCU is a WB415 or no MCU connection is recorded. On success the
                // flag moves from LINK_CONNECTED to LINK_BLE_CONNECTED, and any other state
                // becomes LINK_MCU_BLE_CONNECTED.
                if (m_LinkInterface.ATLINK_Connect_BLETarget())
                {
                    if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_CONNECTED)
                        ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_BLE_CONNECTED;
                    else if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
                        ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_MCU_BLE_CONNECTED;
                    else
                        ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_MCU_BLE_CONNECTED;

                    // The WB415 BLE flash constants are used for every listed probe hardware once
                    // the BLE target answers.
                    ShareParameter.BLEFlashSectorSize = ShareParameter.AT32_WB415_BLE_SECTOR_SIZE;
                    ShareParameter.BLEFlashSize = ShareParameter.AT32_WB415_BLE_FLASH_SIZE;
                    ShareParameter.BLEFlashAddress = ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS;

                    BLE_StatusVisibleControl(true);
                    label_BLE_Status.Text = CInfoStringName.GetInfoString("BLE_ATLink_Connect_Info");
                    label_BLE_Status.ForeColor = System.Drawing.Color.Green;
                }
                else
                {
                    // Zero sizes and address tell later BLE operations that no BLE flash is
                    // available.
                    ShareParameter.BLEFlashSectorSize = 0;
                    ShareParameter.BLEFlashSize = 0;
                    ShareParameter.BLEFlashAddress = 0;
                }
            }
        }

        /// <summary>
        /// Target-side sequence for AT-Link. It checks that the chip answers and reads the
        /// protection state, PID and UID. For a protected chip with no readable UID, the user
        /// selects the part and it is sent to the probe. The user may then lift protection before
        /// ConnectTarget_ATLink finishes. Each early return shows an error or disconnects, and
        /// closes the progress bar.
        /// </summary>
        private void ATLink_ATChipConnect()
        {
            int AccProtectStatusIndex = 0;
            bool IsSupport2Standard = false;

            byte ret = (byte)(UInt32)m_LinkInterface.SetTargetState(1);//AT-Link连接判断是否能和目标芯片通信
            // Any nonzero result aborts the connection before other registers are read.
            if (ret != 0)
            {
                UpdateConnectErrorInfo("CantConnect_Target_Error_Info", "Device_Connect_failed_Info");
                   
                CloseProgressBar();
                return;
            }


            AccProtectStatusIndex = 0;
            ret = (byte)(UInt32)m_LinkInterface.IsAccessProtected(out AccProtectStatusIndex, ShareParameter.AT32DeviceSerial);//获取芯片的Flash保护状态
            if (ret != 0)
            {
                UpdateConnectErrorInfo("Read_DeviceInfo_Error_Info", "Read_DeviceInfo_Error_Info");

                CloseProgressBar();
                return;
            }
            else
            {
                // A status of 1 or 2 marks the chip as protected and enables the dialog steps
                // below. A status of -1 aborts. Any other value, such as 0, continues as
                // unprotected.
                if ((AccProtectStatusIndex == 1) || (AccProtectStatusIndex == 2))
                {
                    IsSupport2Standard = true;
                }
                else if (AccProtectStatusIndex == -1)
                {
                    UpdateConnectErrorInfo("CantConnect_Target_Error_Info", "Device_Connect_failed_Info");

                    CloseProgressBar();
                    return;
                }
            }

            int PidInfoValue = 0;
            int UidInfoValue = 0;
            MCUSERIALS AT32MCU_Serial = MCUSERIALS.AT32ErrorMCU2;

            m_LinkInterface.ReadPIDInfo(out PidInfoValue, MCUSERIALS.AT32ErrorMCU2);
            // If the UID cannot be read, a protected chip still continues: the user picks the
            // part. An unprotected chip with an unreadable UID is an error.
            if (!m_LinkInterface.ReadUIDInfo(out UidInfoValue, MCUSERIALS.AT32ErrorMCU2))
            {
                if (IsSupport2Standard)
                {
                    if (!GetSelectMCU_UID(out AT32MCU_Serial))
                    {
                        DisConnectOperation(1, true, 1);
                        UpdateTextBoxDeviceInfo(CInfoStringName.GetInfoString("Device_Connect_failed_Info"), Color.Red);

                        CloseProgressBar();
                        return;
                    }
                    // The enum value of the chosen serial is narrowed to a byte for the probe
                    // command, together with the PID already read.
                    byte MCUType = ((byte)(AT32MCU_Serial));

                    ret = (byte)(UInt32)m_LinkInterface.ATLINKSetTargetDeviceID(((byte)(MCUType)), PidInfoValue);
                    if (ret != 0)
                    {
                        UpdateConnectErrorInfo("CantConnect_Target_Error_Info", "Device_Connect_failed_Info");

                        CloseProgressBar();
                        return;
                    }
                }
                else
                {
                    
                    UpdateConnectErrorInfo("Read_DeviceInfo_Error_Info", "Read_DeviceInfo_Error_Info");

                    CloseProgressBar();
                    return;
                }
            }
            else
                AT32MCU_Serial = (MCUSERIALS)UidInfoValue;


            // For protected chips, Cancel in FAPMessageForm aborts. Otherwise the connection goes
            // on, and protection is lifted only if disableFAPFlag is set. If the flag is clear,
            // the chip stays protected.
            if (IsSupport2Standard)
            {
                FAPMessageForm fapFrom = new FAPMessageForm();
                // Dialogs of this worker thread are shown on the window's thread, as Mono needs.
                DialogResult result = (DialogResult)Invoke(new Func<DialogResult>(() => fapFrom.ShowDialog(this)));
                if (result == DialogResult.Cancel)
                {
                    DisConnectOperation(1, true, 1);
                    UpdateTextBoxDeviceInfo(CInfoStringName.GetInfoString("Device_Connect_failed_Info"), Color.Red);

                    CloseProgressBar();
                    return;
                }

                if (fapFrom.disableFAPFlag)
                {
                    frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("Disable_FAP_Info"));


                    
                    // The AT-Link path passes an empty string as the third argument, where the
                    // J-Link path passes the flash size text.
                    bool success_result = m_LinkInterface.DisableAccessProtection(AT32MCU_Serial, AccProtectStatusIndex, string.Empty);
                    if (success_result == false)
                    {
                        UpdateConnectErrorInfo("Disable_FAP_Failed_Info", "Device_Connect_failed_Info");

                        CloseProgressBar();
                        return;
                    }
                    else
                    {
                        // The UID is re-read after protection is lifted. If the read fails, the
                        // serial from the UID or the selection dialog is kept.
                        int UIDInfoValue = 0xff;
                        success_result = m_LinkInterface.ReadUIDInfo(out UIDInfoValue, MCUSERIALS.AT32ErrorMCU2);
                        if (success_result)
                        {
                            AT32MCU_Serial = (MCUSERIALS)UIDInfoValue;
                        }
                    }
                }
            }

            // Reached whether or not protection was lifted, with the serial from the UID, the
            // dialog or the re-read.
            ConnectTarget_ATLink(PidInfoValue, AT32MCU_Serial);

            // Closes the progress bar on the success path; each early return above closes it
            // separately.
            CloseProgressBar();
        }

        /// <summary>
        /// Connects the probe first. The button switches to the green disconnect text as soon as
        /// the probe alone is linked, with the flag at LINK_CONNECTED. If ATLinkConnect fails, the
        /// method returns with nothing else changed.
        /// </summary>
        private void ATLinkAndTargetConnect()
        {
            if (ATLinkConnect())
            {
                ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_CONNECTED;
                UpdateConnectButtonInfo(CInfoStringName.GetInfoString("DisConnect_Opration_Info"), System.Drawing.Color.Green);
            }
            else
            {
                return;
            }

            // A failed probe status check leaves the flag at LINK_CONNECTED and only reports
            // failure in the text box.
            if (ATLinkStatusCheck() == false)
            {
                UpdateTextBoxDeviceInfo(CInfoStringName.GetInfoString("Device_Connect_failed_Info"), Color.Red);
                return;
            }


            // The progress bar appears only after the probe checks, so the two early returns above
            // have none to close.
            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("Connect_Device_Info"));

            #region BLE配置－ATLINK
            // The chip is connected before BLE is tried. ATLink_BLEConnect reads the m_ConnectFlag
            // and AT32DeviceSerial values that the chip connection sets.
            BLE_StatusVisibleControl(false);
            ATLink_ATChipConnect();
            ATLink_BLEConnect();

            // If a WB415 is still at LINK_MCU_CONNECTED here, no BLE link was made: either the
            // probe hardware is not in the BLE list or the BLE connect failed. The label then
            // shows the not-connected text in red.
            if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32WB415)
            {
                if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
                {
                    BLE_StatusVisibleControl(true);
                    Invoke(new MethodInvoker(() =>
                    {
                        label_BLE_Status.Text = CInfoStringName.GetInfoString("BLE_ATLink_NotConnect_Info");
                        label_BLE_Status.ForeColor = System.Drawing.Color.Red;
                    }));
                }
            }

            #endregion

            Invoke(new MethodInvoker(() =>
            {
                // The Bluetooth module menu is shown for either flag that includes a BLE link.
                if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED)
                    || (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
                {
                    this.blueToothModuleToolStripMenuItem.Visible = true;
                }
                else
                {
                    this.blueToothModuleToolStripMenuItem.Visible = false;
                }
            }));

            #region QSPI配置
            // QSPI configuration loads only when the flag is exactly LINK_MCU_CONNECTED and the
            // serial is one of the eight listed. The path is the working directory plus the
            // serial's enum name. For example, AT32F435 gives "<current dir>\QSPI\AT32F435.xml".
            if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
                && ((ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F402)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F405)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F490)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F455)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F456)
                || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F457))
                )
            {
                string QSPIConfigFilePath = System.Environment.CurrentDirectory;
                ShareParameter.QSPIConfigFilePath = QSPIConfigFilePath + "\\QSPI\\" + ShareParameter.AT32DeviceSerial + ".xml";

                // When loading succeeds, settings are read from ShareParameter.ConfigFilePath. The
                // QSPI status display is refreshed either way.
                if (ShareParameter.LoadQSPIConfigFromXml())
                {
                    ShareParameter.ReadQSPIConfigFromXml(ShareParameter.ConfigFilePath);
                }
                updateQSPIStatus();

                // File entries are re-placed against the memory map after the QSPI settings
                // change, then the UI list is rebuilt from them.
                MultiFileUpdateInfo();
                AddFileInfoToUIList(ShareParameter.listFileInfo);
            }

            #endregion

            // QSPIEn is cleared for every serial outside the same eight QSPI families. This keeps
            // a value left by an earlier chip from showing the QSPI erase items below.
            if ((ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F402)
                && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F405)
                && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F490)
                && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F435)
                && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F437)
                && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F455)
                && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F456)
                && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F457)
                )
            {
                ShareParameter.QSPIEn = false;
            }


            Invoke(new MethodInvoker(() =>
            {
                // The QSPI erase items and their separator follow QSPIEn together.
                if (ShareParameter.QSPIEn)
                {
                    this.toolStripSeparator14.Visible = true;
                    this.QSPIEraseFlashToolStripMenuItem.Visible = true;
                    this.QSPIEraseSectorsToolStripMenuItem.Visible = true;
                }
                else
                {
                    this.toolStripSeparator14.Visible = false;
                    this.QSPIEraseFlashToolStripMenuItem.Visible = false;
                    this.QSPIEraseSectorsToolStripMenuItem.Visible = false;
                }
            }));

        }

        /// <summary>
        /// Re-runs CheckFileInMemoPos on each entry of ShareParameter.listFileInfo. A list indexer
        /// cannot be passed by ref, so each entry goes through a local that is stored back. An
        /// empty list does nothing, and the result is always true.
        /// </summary>
        private bool MultiFileUpdateInfo()
        {
            for (int i = 0; i < ShareParameter.listFileInfo.Count; i++)
            {
                FileInfo fileinfo = ShareParameter.listFileInfo[i];
                ShareParameter.CheckFileInMemoPos(ref fileinfo);
                ShareParameter.listFileInfo[i] = fileinfo;
            }
            return true;
        }

        /// <summary>
        /// Completes an AT-Link connection from the PID and serial. The flash text is
        /// UpdataFlashSize plus "KB", for example 512 gives "512KB". An empty part number means the
        /// device is not supported. Otherwise boot memory, flash size and sector size are stored,
        /// the flag gains the MCU state, and the UI is rebuilt for the new serial.
        /// </summary>
        private void ConnectTarget_ATLink(int PidInfoValue, MCUSERIALS UidInfoValue)
        {
            string flashSizeValue = UpdataFlashSize(PidInfoValue).ToString() + "KB";
            UInt32 bootload_address, bootload_size;
            if (string.IsNullOrEmpty(flashSizeValue))
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("DeviceInfo_NotSupport_Error_Info"), false);
                UpdateConnectErrorInfo("DeviceInfo_NotSupport_Error_Info", "Device_Connect_failed_Info");
            }
            else
            {
                m_strPartNo = string.Empty;
                m_strPartNo = UpdataPartNumber(PidInfoValue, UidInfoValue);
                if (string.IsNullOrEmpty(m_strPartNo))
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("DeviceInfo_NotSupport_Error_Info"), false);
                    UpdateConnectErrorInfo("DeviceInfo_NotSupport_Error_Info", "Device_Connect_failed_Info");
                }
                else
                {
                    bootload_address = 0;
                    bootload_size = 0;
                    // The boot memory address and size for this serial are stored as the OTP3
                    // values used elsewhere.
                    ShareParameter.GetBootMemoryInfo(UidInfoValue, out bootload_address, out bootload_size);
                    ShareParameter.ATCHIP_OTP3_SIZE = bootload_size;
                    ShareParameter.ATCHIP_OTP3_ADDRESS = bootload_address;

                    ShareParameter.FlashSize = flashSizeValue;
                    ShareParameter.FlashSectorSize = UpdataFlashSectorSize(PidInfoValue);

                    string editValue = CInfoStringName.GetInfoString("PartNo_Name_Info") + ":" + "   " + m_strPartNo +
                                       "       " + CInfoStringName.GetInfoString("FlashSize_Name_Info") + ":" + " " + flashSizeValue;
                    UpdateTextBoxDeviceInfo(editValue, Color.Black);

                    // LINK_CONNECTED becomes LINK_MCU_CONNECTED, and LINK_BLE_CONNECTED becomes
                    // LINK_MCU_BLE_CONNECTED. Any other state is also treated as MCU plus BLE.
                    if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_CONNECTED)
                        ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_MCU_CONNECTED;
                    else if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED)
                        ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_MCU_BLE_CONNECTED;
                    else
                        ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_MCU_BLE_CONNECTED;

                    ShareParameter.AT32Device = m_strPartNo;
                    // The serial is stored before InitUIAndParam runs, because that setup code
                    // reads ShareParameter.AT32DeviceSerial.
                    ShareParameter.AT32DeviceSerial = UidInfoValue;
                    InitUIAndParam(ShareParameter.AT32DeviceSerial);

                    UpdateConnectButtonInfo(CInfoStringName.GetInfoString("DisConnect_Opration_Info"), System.Drawing.Color.Green);

                    // The device-info line just written is copied into the operation log ahead of
                    // the success message.
                    OprationInfoDisplay(textBox_DeviceInfo.Text, false);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("Device_Connect_Success_Info"), true);
                }
            }
        }

        /// <summary>
        /// Shows MCUSelectForm on the form's thread and returns its chosen serial. Any result other
        /// than OK, including closing the window, returns false and leaves the serial at
        /// AT32ErrorMCU2.
        /// </summary>
        private bool GetSelectMCU_UID(out MCUSERIALS UidInfoValue)
        {
            UidInfoValue = MCUSERIALS.AT32ErrorMCU2;
            MCUSelectForm mcuselectFrom = new MCUSelectForm();
            DialogResult result = (DialogResult)Invoke(new Func<DialogResult>(() => mcuselectFrom.ShowDialog(this)));
            if (result != DialogResult.OK)
            {
                return false;
            }

            UidInfoValue = mcuselectFrom.GetMCU_UID();
            return true;
        }

        /// <summary>
        /// J-Link sequence. It checks the J-Link version and path and reads the core ID to set the
        /// debug base. It reads the project ID, protection state and PID. When the project ID is
        /// unusable, it falls back to the UID or a user choice. It may lift protection, then hands
        /// off to ConnectTarget_JLink.
        /// </summary>
        private void JLinkAndTargetConnect()
        {
            // A JlinkVersion below 62003 stops the connection before any probe call and leaves
            // SPIM disabled.
            if (ShareParameter.JlinkVersion < 62003)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Version_Low_Info"),
                               CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                               MessageBoxButtons.OK, MessageBoxIcon.Warning,
                               MessageBoxDefaultButton.Button1,
                               MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("JLlink_Version_Low_Info"), true);
                this.btn_SPIM_Config.ForeColor = System.Drawing.Color.Black;
                this.btn_SPIM_Config.Enabled = false;
                ShareParameter.Bank3En = "false";
                return;
            }

            // Resets the SPIM, QSPI and BLE panels. It hides the Bluetooth and QSPI erase menus,
            // because this path never turns them on.
            SPIMParamVisibleControl(true);
            QSPIParamVisibleControl(true);
            BLE_StatusVisibleControl(false);
            Invoke(new MethodInvoker(() =>
            {
                this.blueToothModuleToolStripMenuItem.Visible = false;
                this.toolStripSeparator14.Visible = false;
                this.QSPIEraseFlashToolStripMenuItem.Visible = false;
                this.QSPIEraseSectorsToolStripMenuItem.Visible = false;
            }));

            // Switches the link interface to link type 1 before any J-Link call below.
            m_LinkInterface.SetLinkType(1);

            // A failed path check returns before the progress bar is shown, with the connect flag
            // unchanged.
            if (!JlinkPathCheck(ShareParameter.JLinkPath))
            {
                return;
            }

            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("Connect_Device_Info"));

            ShareParameter.AT32Device = "Cortex-M4";
            if (!m_LinkInterface.ReadMCUCoreIDInfo(out ShareParameter.AT32DeviceCore))
            {
                UpdateConnectErrorInfo("CantConnect_Error_Info", "Device_Connect_failed_Info");
                CloseProgressBar();
                return;
            }

            // Core ID 0 selects Cortex-M0 with debug base 0x40015800. Core ID 4, and every other
            // value, selects Cortex-M4 with 0xE0042000.
            if (ShareParameter.AT32DeviceCore == 4)
            {
                ShareParameter.AT32Device = "Cortex-M4";
                ShareParameter.AT32MCU_DEBUGBASE_ADDR = 0xE0042000;
            }
            else if (ShareParameter.AT32DeviceCore == 0)
            {
                ShareParameter.AT32Device = "Cortex-M0";
                ShareParameter.AT32MCU_DEBUGBASE_ADDR = 0x40015800;
            }
            else
            {
                ShareParameter.AT32Device = "Cortex-M4";
                ShareParameter.AT32MCU_DEBUGBASE_ADDR = 0xE0042000;
            }

            MCUSERIALS UidInfoValue = MCUSERIALS.AT32ErrorMCU2;
            int excute_PIDValue = 0;
            #region MAIN
            // A project ID of 0 or 0xFF, or a failed read, leaves the serial at AT32ErrorMCU2.
            // That placeholder is still passed to DetermineMCUBaseAddr below.
            if (m_LinkInterface.ReadProjectIDInfo(out excute_PIDValue))
            {
                if ((excute_PIDValue != 0) && (excute_PIDValue != 0xFF))
                {
                    UidInfoValue = (MCUSERIALS)excute_PIDValue;
                }
                else
                    UidInfoValue = MCUSERIALS.AT32ErrorMCU2;
            }
            #endregion
            ShareParameter.DetermineMCUBaseAddr(UidInfoValue);

            #region 检查是否保护
            bool IsSupport2Standard = false;
            int AccProtectStatusIndex = 0;
            // Only the status index is used here: 1 or 2 marks the chip protected, -1 aborts, and
            // other values continue as unprotected.
            m_LinkInterface.IsAccessProtected(out AccProtectStatusIndex, UidInfoValue);
            if ((AccProtectStatusIndex == 1) || (AccProtectStatusIndex == 2))
            {
                IsSupport2Standard = true;
            }
            else if (AccProtectStatusIndex == -1)
            {
                UpdateConnectErrorInfo("CantConnect_Error_Info", "Device_Connect_failed_Info");
                CloseProgressBar();
                return;
            }
            #endregion
            int PidInfoValue = 0;
            // A failed PID read reports an error and ends the method, because the rest sits in the
            // else branch.
            if (!m_LinkInterface.ReadPIDInfo(out PidInfoValue, UidInfoValue))
            {
                UpdateConnectErrorInfo("CantConnect_Error_Info", "Device_Connect_failed_Info");
                CloseProgressBar();
            }
            else
            {
                string flashSizeValue = UpdataFlashSize(PidInfoValue).ToString() + "KB";
                if (string.IsNullOrEmpty(flashSizeValue))
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("DeviceInfo_NotSupport_Error_Info"), false);
                    UpdateConnectErrorInfo("DeviceInfo_NotSupport_Error_Info", "Device_Connect_failed_Info");
                    CloseProgressBar();
                }
                else
                {
                    #region FAP
                    int UIDInfoValue = 0;

                    // The UID is consulted only when the project ID gave one of the error
                    // placeholders. A UID of 0 or 0xFF counts as unreadable. A protected chip then
                    // asks the user, and an unprotected one fails.
                    if ((UidInfoValue == MCUSERIALS.AT32ErrorMCU1) || (UidInfoValue == MCUSERIALS.AT32ErrorMCU2))
                    {
                        // The UID read is given the serial from the previous connection still held
                        // in ShareParameter, not the placeholder.
                        if (!m_LinkInterface.ReadUIDInfo(out UIDInfoValue, ShareParameter.AT32DeviceSerial))
                        {
                            UpdateConnectErrorInfo("CantConnect_Error_Info", "Read_DeviceInfo_Error_Info");
                            CloseProgressBar();
                            return;
                        }

                        if ((UIDInfoValue == 0xFF) || (UIDInfoValue == 0))
                        {
                            if (IsSupport2Standard)
                            {
                                if (!GetSelectMCU_UID(out UidInfoValue))
                                {
                                    DisConnectOperation(1, true, 1);
                                    UpdateTextBoxDeviceInfo(CInfoStringName.GetInfoString("Device_Connect_failed_Info"), Color.Red);
                                    CloseProgressBar();
                                    return;
                                }
                            }
                            else
                            {
                                UpdateConnectErrorInfo("CantConnect_Error_Info", "Read_DeviceInfo_Error_Info");
                                CloseProgressBar();
                                return;
                            }
                        }
                        else
                            UidInfoValue = (MCUSERIALS)UIDInfoValue;
                    }
                    // The serial is stored before the protection dialog, so the re-read after
                    // unprotecting uses the new value.
                    ShareParameter.AT32DeviceSerial = UidInfoValue;
                    if (IsSupport2Standard)
                    {
                        FAPMessageForm fapFrom = new FAPMessageForm();
                        DialogResult result = (DialogResult)Invoke(new Func<DialogResult>(() => fapFrom.ShowDialog(this)));
                        if (result == DialogResult.Cancel)
                        {
                            DisConnectOperation(1, true, 1);
                            UpdateTextBoxDeviceInfo(CInfoStringName.GetInfoString("Device_Connect_failed_Info"), Color.Red);
                            CloseProgressBar();
                            return;
                        }

                        if (fapFrom.disableFAPFlag)
                        {
                            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("Disable_FAP_Info"));
                            // The J-Link path passes the flash size text, for example "256KB", to
                            // the unprotect call.
                            bool success_result = m_LinkInterface.DisableAccessProtection(UidInfoValue, AccProtectStatusIndex, flashSizeValue);
                            if (success_result)
                            {
                                int UIDInfoValue1 = 0;
                                success_result = m_LinkInterface.ReadUIDInfo(out UIDInfoValue1, ShareParameter.AT32DeviceSerial);
                                // A re-read UID replaces the serial only when it is neither 0 nor
                                // 0xFF. Otherwise the serial from the project ID, UID or dialog
                                // stays.
                                if ((UIDInfoValue1 != 0xFF) && (UIDInfoValue1 != 0))
                                {
                                    UidInfoValue = (MCUSERIALS)UIDInfoValue1;
                                    ShareParameter.AT32DeviceSerial = UidInfoValue;
                                }
                            }

                        }
                    }
                    #endregion
                    // Reached for both protected and unprotected chips once a serial is settled.
                    ConnectTarget_JLink(PidInfoValue, UidInfoValue);

                    CloseProgressBar();
                }
            }
        }

        /// <summary>
        /// Completes a J-Link connection. Unlike the AT-Link version, it also requires
        /// JLinkSupportATDevice to accept the part number. It runs the L021 SRAM step for that
        /// serial and sets the flag straight to LINK_MCU_CONNECTED. A WB415 gets a red label saying
        /// BLE is not supported over J-Link.
        /// </summary>
        private void ConnectTarget_JLink(int PidInfoValue, MCUSERIALS UidInfoValue)
        {
            string flashSizeValue = UpdataFlashSize(PidInfoValue).ToString() + "KB";
            uint bootload_address, bootload_size;
            if (string.IsNullOrEmpty(flashSizeValue))
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("DeviceInfo_NotSupport_Error_Info"), false);
                UpdateConnectErrorInfo("DeviceInfo_NotSupport_Error_Info", "Device_Connect_failed_Info");
            }
            else
            {
                m_strPartNo = string.Empty;
                m_strPartNo = UpdataPartNumber(PidInfoValue, UidInfoValue);                
                if (string.IsNullOrEmpty(m_strPartNo))
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("DeviceInfo_NotSupport_Error_Info"), false);
                    UpdateConnectErrorInfo("DeviceInfo_NotSupport_Error_Info", "Device_Connect_failed_Info");
                }
                else if (!JLinkSupportATDevice(m_strPartNo))
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("JLlink_Copyfile_Error_Info"), false);
                    UpdateConnectErrorInfo("JLlink_Copyfile_Error_Info", "Device_Connect_failed_Info");
                }
                else
                {
                    // L021 适配
                    if (UidInfoValue == MCUSERIALS.AT32L021)
                    {
                        // Runs before boot memory and flash values are stored, and only for
                        // AT32L021.
                        L021OperateSRAMData();
                    }

                    bootload_address = 0;
                    bootload_size = 0;
                    ShareParameter.GetBootMemoryInfo(UidInfoValue, out bootload_address, out bootload_size);
                    ShareParameter.ATCHIP_OTP3_SIZE = bootload_size;
                    ShareParameter.ATCHIP_OTP3_ADDRESS = bootload_address;

                    ShareParameter.FlashSize = flashSizeValue;
                    ShareParameter.FlashSectorSize = UpdataFlashSectorSize(PidInfoValue);

                    ShareParameter.AT32Device = m_strPartNo;
                    // Uses ShareParameter.AT32DeviceSerial, which the caller already set to this
                    // serial.
                    InitUIAndParam(ShareParameter.AT32DeviceSerial);

                    // The flag is set directly, since this path never creates a BLE link.
                    ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_MCU_CONNECTED;

                    string editValue = CInfoStringName.GetInfoString("PartNo_Name_Info") + ":" + "   " + m_strPartNo +
                                       "       " + CInfoStringName.GetInfoString("FlashSize_Name_Info") + ":" + " " + flashSizeValue;
                    UpdateTextBoxDeviceInfo(editValue, Color.Black);
                    UpdateConnectButtonInfo(CInfoStringName.GetInfoString("DisConnect_Opration_Info"), System.Drawing.Color.Green);

                    OprationInfoDisplay(textBox_DeviceInfo.Text, false);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("Device_Connect_Success_Info"), true);

                    if (UidInfoValue == MCUSERIALS.AT32WB415)
                    {
                        BLE_StatusVisibleControl(true);
                        label_BLE_Status.Text = CInfoStringName.GetInfoString("BLE_JLink_NotSupport_Info");
                        label_BLE_Status.ForeColor = System.Drawing.Color.Red;
                    }
                }

            }
        }

        /// <summary>
        /// Reads the L021 user system data register and writes SRAM only when bit 9 is clear. For
        /// example, a value of 0x200 gives 1 and nothing is written, while 0x1FF gives 0 and the
        /// write runs. A failed read skips the write.
        /// </summary>
        private void L021OperateSRAMData()
        {
            UInt32 valueRead = 0;

            // 读取UserData数据
            if (!m_LinkInterface.JLinkReadUserSystemDataSSDRegInfo_L021(out valueRead))
            {
                return;
            }

            // 检查bit[9]是否为1
            valueRead = ((valueRead >> 9) & 0x01);
            if (valueRead == 0)
            {
                m_LinkInterface.JLinkWriteSram_L021();
            }
        }

        /// <summary>
        /// Returns 0 for any serial other than AT32F413. For an F413, bits 4 to 6 of UID byte 9
        /// decide the result. For example, byte 0x8F gives (0x8F&gt;&gt;4)&amp;7 = 0, so it returns
        /// 1, while 0x25 gives 2, so it returns 2. A failed UID read also returns 2.
        /// </summary>
        private int GetMCU413Type()
        {
            MCUSERIALS AT32MCU_Serial = ShareParameter.AT32DeviceSerial;

            if (AT32MCU_Serial == MCUSERIALS.AT32F413)
            {
                //确定是否为G0类型芯片
                Byte[] UIDADD = new byte[12];
                byte MCU_PAD_Flag = 1;
                if (m_LinkInterface.GetTargetDeviceUID(UIDADD, ShareParameter.AT32DeviceSerial) == 0)
                {
                    MCU_PAD_Flag = ((byte)((UIDADD[9] >> 4) & 0x7));
                }
                else
                    MCU_PAD_Flag = 1;

                if (MCU_PAD_Flag == 0)
                {
                    return 1;//"AT32F413G-4"
                }
                else
                    return 2;//"AT32F413G-6"
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #region Operate_Event
        /// <summary>
        /// m_isConnecting blocks a second call while one is running. The method acts as a toggle: a
        /// disconnected state starts the selected probe's connect sequence, and any other state
        /// disconnects.
        /// </summary>
        private void ConnectThread()
        {
            if (m_isConnecting) return;
            m_isConnecting = true;

            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED)
            {
                if (ShareParameter.LinkType == "AT-Link")
                {
                    ATLinkAndTargetConnect();
                }
                else
                {
                    JLinkAndTargetConnect();
                }
            }
            else
            {
                if (ShareParameter.LinkType == "AT-Link")
                {
                    // The target is reset and run only when an MCU is part of the link. A BLE-only
                    // AT-Link connection, and any J-Link connection, skip straight to the
                    // disconnect.
                    if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED) || (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
                    {
                        m_LinkInterface.RestAndRun();
                    }
                }

                // After the disconnect, the SPIM, QSPI and BLE panels return to their defaults,
                // ready for the next connect.
                DisConnectOperation(0, true, 0);
                SPIMParamVisibleControl(true);
                QSPIParamVisibleControl(true);
                BLE_StatusVisibleControl(false);
            }
            m_isConnecting = false;
        }
        #endregion
    }
}
