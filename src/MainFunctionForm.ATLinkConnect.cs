/*
 * Connects to a debug probe on a background STA thread and fills in the window's probe details.
 * ConnectOperation starts ConnectThread, and ATLinkConnect does the work: it resets the native
 * library, lists the probes, lets the user pick one when there are several, enumerates again and
 * opens the chosen probe. It then reads the serial, version and application state, upgrades
 * firmware when needed and appends a summary to richTextBox_ATLINKInfo. Upgrades go through
 * ATLinkFWUpgradeAndReconnect, which chooses between a downloaded image and an empty path, then
 * through ATLinkFWUpgradeAndReconnect_sub, which flashes, reconnects and drives the progress bar.
 * Most failure paths show an error, log it with OprationInfoDisplay and call
 * DisConnectOperation(1, true, 0) before returning false; probe facts are published through
 * ShareParameter fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO;
using System.Linq;

namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
        
        /// <summary>
        /// Returns true only after the probe has been opened, identified as a known hardware
        /// variant and summarised on screen. Native calls that return a byte signal success with 0,
        /// and ATLINKOpen signals it with a bool. Control widgets are touched through Invoke in
        /// some places and directly in others.
        /// </summary>
        private bool ATLinkConnect()
        {
            byte deviceListLens = 99;
            DeviceNameInfo deviceNameInfo = new DeviceNameInfo();
            deviceNameInfo.deviceInfo = new byte[ATLINKAPP.USERCODE_SIZE * Convert.ToInt32(ATLINKAPP.MAXHIDDEVICE)];

            string[] deviceInfo = new string[ATLINKAPP.MAXHIDDEVICE];
            char[] deviceSerils = null;
            //先进行一次初始化操作，是为了能够获得连接CMSIS-DAP设备的个数
            m_LinkInterface.m_mutex.WaitOne();
            // The exit call runs while m_mutex is held, so anything else that takes the same mutex
            // cannot use the library while it is torn down. The ATLINK_Init that follows runs
            // outside the lock.
            ATLINKLIB.ATLINK_Exit();
            m_LinkInterface.m_mutex.ReleaseMutex();

            byte ret = ATLINKLIB.ATLINK_Init();

            if (ret != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("HID_Init_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("HID_Init_Error_Info"), false);
                DisConnectOperation(1, true, 0);

                return false;
            }
            // Sets the transfer-type rule before the list is read. The transport actually in use
            // is read back later with ATLINK_GetTransType, and that value can be HID or WinUSB.
            m_LinkInterface.ATLINK_SetTransTypeRule(IxriDor_V2._0_2_4.ATLINK_TransType_define.ATLINK_TRANS_TYPE_WINUSB);
            // Fills deviceListLens with the probe count and replaces deviceNameInfo with the
            // library's buffer, which makes the allocation above it only a starting value.
            ATLINKLIB.ATLINK_GetATLinkDeviceList(out deviceListLens, out deviceNameInfo);

            if (deviceListLens <= 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_NoDevice_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_NoDevice_Error_Info"), false);
                DisConnectOperation(1, true, 0);

                return false;
            }

            // The chooser appears only when more than one probe is found. With exactly one probe,
            // deviceSerils stays null, and that null is what ATLINKOpen receives.
            if (deviceListLens > 1)
            {
                ATLinkList atlinkfile = new ATLinkList();
                int i = 0;

                for (i = 0; i < deviceListLens; i++)
                {
                    int j = 0;

                    for (j = 0; j < ATLINKAPP.USERCODE_SIZE; j++)
                    {
                        if (deviceNameInfo.deviceInfo[i * ATLINKAPP.USERCODE_SIZE + j] == 0)
                            break;

                        deviceInfo[i] += ((char)deviceNameInfo.deviceInfo[i * ATLINKAPP.USERCODE_SIZE + j]).ToString();
                    }
                }

                atlinkfile.GetATLinkInfo();  //得到所有的设备的信息，型号和序列号
                atlinkfile.AddItems();      //将得到的设备信息列到ListView
                //如果用户选择确定，则刷新界面信息，并重新连接选择的设备，否则不连接返回

                // Shown on the window's thread: under Mono a dialog drawn by the connect thread breaks
                // the drawing library.
                if ((DialogResult)Invoke(new Func<DialogResult>(() => atlinkfile.ShowDialog(this))) == System.Windows.Forms.DialogResult.OK)
                {
                    // The serial chosen in the dialog, as a char array, is what selects the probe
                    // to open later.
                    deviceSerils = atlinkfile.m_DeviceSerils.ToArray();
                }
                else
                {
                    // Cancelling the chooser returns without a message and without
                    // DisConnectOperation, unlike the error paths.
                    return false;
                }
            }

            // After a choice the link is dropped, the library is initialised again and the probes
            // are listed again. The checks in this second pass repeat those of the first, so the
            // open works from a fresh list.
            m_LinkInterface.ATLinkDisConnect();
            ret = ATLINKLIB.ATLINK_Init();

            if (ret != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("HID_Init_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("HID_Init_Error_Info"), false);
                DisConnectOperation(1, true, 0);

                return false;
            }
            m_LinkInterface.ATLINK_SetTransTypeRule(IxriDor_V2._0_2_4.ATLINK_TransType_define.ATLINK_TRANS_TYPE_WINUSB);
            ATLINKLIB.ATLINK_GetATLinkDeviceList(out deviceListLens, out deviceNameInfo);

            if (deviceListLens <= 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_NoDevice_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_NoDevice_Error_Info"), false);
                DisConnectOperation(1, true, 0);

                return false;
            }

            bool retFlag = false;

            // With a serial from the chooser, that probe is opened. With a single probe,
            // deviceSerils is still null here.
            retFlag = m_LinkInterface.ATLINKOpen(deviceSerils);
            if (retFlag == false)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                DisConnectOperation(1, true, 0);

                return false;
            }
            m_LinkInterface.ATLink_SetICPVersion(0x30020);
            string tmpName = string.Empty;
            ret = m_LinkInterface.ATLINKGetSerialNumber(out tmpName);

            if (ret != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                DisConnectOperation(1, true, 0);

                return false;
            }

            ShareParameter.ATLinkSerialsNumber = tmpName;   //将ATLink序列号写入公共参数

            // Four bytes: bytes 0 to 2 are the firmware version shown as Va.b.c in the summary,
            // and byte 3 is the hardware variant compared against ATLinkHWVerison.
            byte[] byATLinkVersion = new byte[4];

            ret = m_LinkInterface.GetATLINKVersion(byATLinkVersion);
            if (ret != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                DisConnectOperation(1, true, 0);

                return false;
            }

            byte user_appState = 0;

            // An app state other than 1 leads to the forced-upgrade prompt below.
            ret = m_LinkInterface.ATLINKGetAppState(out user_appState);
            if (ret != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                DisConnectOperation(1, true, 0);

                return false;
            }
            // Answering No stops the connection after logging a cancel notice. Answering Yes
            // forces an upgrade with mustUpgradeFlag and noAppFlag both true, then re-reads the
            // version because byATLinkVersion describes the old firmware.
            if (user_appState != 1)
            {
                if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_NoApp_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Cancel_Info"), true);
                    DisConnectOperation(1, true, 0);

                    return false;
                }
                //强制更新
                if (!ATLinkFWUpgradeAndReconnect(byATLinkVersion, true, true))
                    return false;

                ret = m_LinkInterface.GetATLINKVersion(byATLinkVersion);
                if (ret != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                            MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                    DisConnectOperation(1, true, 0);

                    return false;
                }
            }

            string atlinkTypeName = string.Empty;
            
            // m_ATLinkVersion is assigned before the byte is checked against the known variants,
            // whereas ShareParameter.ATLinkType is set only after a match.
            m_ATLinkVersion = ((ATLinkHWVerison)byATLinkVersion[3]);

            // Maps the variant byte to a display name, and several variant codes share one name. A
            // byte that matches none of the known variants ends the connection with the open
            // error.
            if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ)
                atlinkTypeName = "AT-Link-EZ";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_BASIC)
                atlinkTypeName = "AT-Link";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_V)
                atlinkTypeName = "AT-Link-V";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_PRO || byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_PRO_E)
                atlinkTypeName = "AT-Link-Pro";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ_E)
                atlinkTypeName = "AT-Link-EZ";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_BASIC_E)
                atlinkTypeName = "AT-Link";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_ISO)
                atlinkTypeName = "AT-Link ISO";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_BASIC_E1)
                atlinkTypeName = "AT-Link";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ_E256)
                atlinkTypeName = "AT-Link-EZ";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_PLUS)
                atlinkTypeName = "AT-Link Plus";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ_BLE)
                atlinkTypeName = "AT-Link-EZ BLE";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ_BLE_E)
                atlinkTypeName = "AT-Link-EZ BLE";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_SLT_WB415_V10)
                atlinkTypeName = "ATSLT_WB415";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_SLT_WB415_V11)
                atlinkTypeName = "ATSLT_WB415";
            else if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10)
                atlinkTypeName = "AT-Link ISO Plus";
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                DisConnectOperation(1, true, 0);

                return false;
            }
            ShareParameter.ATLinkType = ((ATLinkHWVerison)byATLinkVersion[3]);

            // Only these two variants have their display firmware checked.
            if (byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_PRO || byATLinkVersion[3] == (byte)ATLinkHWVerison.HW_VERSION_PRO_E) //=========================AT-Link-PRO进行LCD固件校验
            {
                byte[] lcdVersion = new byte[2];

                // Fills the two bytes of lcdVersion, which are combined below.
                ret = m_LinkInterface.ATLINKGetLCDFWVersion(2, lcdVersion);

                if (ret != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                            MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                    DisConnectOperation(1, true, 0);

                    return false;
                }

                // Big-endian combine: for example, bytes 0x01 and 0x05 give 0x0105, which is 261.
                int lcdFWVersion = (lcdVersion[0] << 8) + lcdVersion[1];

                // A display firmware version of 0 is treated like a missing application: the same
                // prompt appears, then an upgrade runs with noAppFlag left false and the version
                // is read again.
                if (lcdFWVersion == 0)
                {
                    if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_NoApp_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Cancel_Info"), true);
                        DisConnectOperation(1, true, 0);

                        return false;
                    }
                    //强制更新
                    if (!ATLinkFWUpgradeAndReconnect(byATLinkVersion, true))
                        return false;

                    ret = m_LinkInterface.GetATLINKVersion(byATLinkVersion);
                    if (ret != 0)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                                MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                        DisConnectOperation(1, true, 0);

                        return false;
                    }
                }
                else if (lcdFWVersion == 0xFFFF)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_LCDConnect_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                            MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                }
            }
            //判断是否需要更新固件
            bool needUpgrade = ATLinkFWNeedUpgrade(byATLinkVersion);
            // needUpgrade is worked out on the connect thread, and only the menu styling is
            // marshalled to the window thread. The help item shows its image whenever either the
            // firmware-update item or the auto-download item does.
            Invoke(new MethodInvoker(() =>
            {
                if (needUpgrade)
                {
                    ATLinkFWUpdateOnlinetoolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                }
                else
                {
                    ATLinkFWUpdateOnlinetoolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    // The firmware item was just set to Text, so the first test is always true and
                    // the outcome depends only on ICPAutoDownload_toolStripMenuItem.
                    if (ATLinkFWUpdateOnlinetoolStripMenuItem.DisplayStyle == ToolStripItemDisplayStyle.Text && ICPAutoDownload_toolStripMenuItem.DisplayStyle == ToolStripItemDisplayStyle.Text)
                    {
                        helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    }
                    else
                    {
                        helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    }
                }
            }));
            //检查fw是否需要更新，需要更新则提示用户是否更新
            if (ShareParameter.ShowFWUpgradeBox)
            {
                // Asks ATLinkFWNeedUpgrade again with the same bytes used for needUpgrade above.
                if (ATLinkFWNeedUpgrade(byATLinkVersion))
                {
                    FWConfirmMessageBox fwbox = new FWConfirmMessageBox();

                    // The dialog runs on the window thread, and its flags are read after it
                    // closes. Its show-again flag becomes ShowFWUpgradeBox, so when that flag
                    // comes back false this block is skipped on later connects.
                    Invoke(new Func<DialogResult>(() => fwbox.ShowDialog(this)));
                    ShareParameter.ShowFWUpgradeBox = fwbox.m_showAgainFlag;
                    if (fwbox.m_continueFlag)
                    {
                        // mustUpgradeFlag is false here, so if the download fails the user may
                        // decline the fallback firmware and the connection ends.
                        if (!ATLinkFWUpgradeAndReconnect(byATLinkVersion, false))
                            return false;

                        ret = m_LinkInterface.GetATLINKVersion(byATLinkVersion);
                        if (ret != 0)
                        {
                            MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                            OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                            DisConnectOperation(1, true, 0);

                            return false;
                        }
                        // After a successful optional upgrade the menu styling is reset with the
                        // same rule as the no-upgrade branch above, but on the connect thread.
                        ATLinkFWUpdateOnlinetoolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                        if (ATLinkFWUpdateOnlinetoolStripMenuItem.DisplayStyle == ToolStripItemDisplayStyle.Text && ICPAutoDownload_toolStripMenuItem.DisplayStyle == ToolStripItemDisplayStyle.Text)
                        {
                            helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                        }
                        else
                        {
                            helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                        }

                    }
                }


            }

            string ainNumber = string.Empty;
            string tmp = string.Empty;

            // The AIN is read for every variant except the five EZ-family codes listed. For those
            // codes ainNumber and tmp stay empty, so the summary has no AIN part and
            // ShareParameter.ATLinkAINNumber is set to an empty string.
            if (byATLinkVersion[3] != (byte)ATLinkHWVerison.HW_VERSION_EZ && byATLinkVersion[3] != (byte)ATLinkHWVerison.HW_VERSION_EZ_E && byATLinkVersion[3] != (byte)ATLinkHWVerison.HW_VERSION_EZ_E256 && byATLinkVersion[3] != (byte)ATLinkHWVerison.HW_VERSION_EZ_BLE && byATLinkVersion[3] != (byte)ATLinkHWVerison.HW_VERSION_EZ_BLE_E)
            {
                ret = m_LinkInterface.GetATLINKAIN(out ainNumber);

                if (ret != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                            MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                    DisConnectOperation(1, true, 0);

                    return false;
                }
                else
                {
                    tmp = CInfoStringName.GetInfoString("ATLink_AIN_Info") + ": " + ainNumber;
                }
            }

            byte transType = 0;
            string transtypeInfo = "";

            // The returned status is ignored. Any transport other than HID or WinUSB leaves the
            // label empty.
            m_LinkInterface.ATLINK_GetTransType(out transType);
            if (transType == IxriDor_V2._0_2_4.ATLINK_TransType_define.ATLINK_TRANS_TYPE_HID)
                transtypeInfo = "(HID)";
            else if (transType == IxriDor_V2._0_2_4.ATLINK_TransType_define.ATLINK_TRANS_TYPE_WINUSB)
                transtypeInfo = "(WinUSB)";

            ShareParameter.ATLinkAINNumber = ainNumber;

            // ToString("") gives plain decimal, so bytes {2, 1, 5, v} produce "V2.1.5" after the
            // localised prefix.
            string atlinkFWinfo = CInfoStringName.GetInfoString("ATLink_FWVersion_Info") + ": V" + byATLinkVersion[0].ToString("") + "." + byATLinkVersion[1].ToString("") + "." + byATLinkVersion[2].ToString("");
            // Appends a spacer line, then the name, version and AIN line, then the serial and
            // transport line. The last line has no trailing line break.
            Invoke(new MethodInvoker(() =>
            {
                richTextBox_ATLINKInfo.AppendText("  " + "\r\n");
                richTextBox_ATLINKInfo.AppendText(atlinkTypeName + "     " + atlinkFWinfo + "    " + tmp + "\r\n");
                richTextBox_ATLINKInfo.AppendText(CInfoStringName.GetInfoString("ATLink_SerialNumber_Info") + ":    " + tmpName + "      " + transtypeInfo);
            }));

            OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Connect_Success_Info"), true);
            return true;
        }



        /// <summary>
        /// Flashes FWPath, passed unchanged to ATLinkFWUpdate, and reconnects afterwards.
        /// m_updateFWFlag is true only while the flash runs and is cleared on both outcomes before
        /// any message box. The progress bar is closed on every exit, but DisConnectOperation runs
        /// only when the flash itself fails.
        /// </summary>
        private bool ATLinkFWUpgradeAndReconnect_sub(string FWPath, bool noAppFlag = false)
        {
            SetProgressBarInfo(CInfoStringName.GetInfoString("ATLink_FWUpdata_Processing_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Processing_Info"), false);
            ShowProgressBar(1);
            m_updateFWFlag = true;
            if (ATLinkFWUpgrade.ATLinkFWUpdate(this.m_LinkInterface, FWPath, noAppFlag))
            {
                m_updateFWFlag = false;
                SetProgressStep(100, 100);
                SetProgressBarInfo(CInfoStringName.GetInfoString("ATLink_FWUpdata_Finished_Info"));
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Finished_Info"), false);
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_Finished_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

                //需要进行重连操作（断开以前连接的ATLINK设备，
                Thread.Sleep(3000);
                if (!ATLinkReConnect())
                {
                    CloseProgressBar();
                    return false;
                }
            }
            else
            {
                m_updateFWFlag = false;
                SetProgressBarInfo(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"));
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"), false);
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

                DisConnectOperation(1, true, 0);
                CloseProgressBar();

                return false;
            }
            CloseProgressBar();
            return true;
        }

        /// <summary>
        /// Chooses which image to flash. When the server reports a newer version, the file is
        /// downloaded and validated and is used only if both steps succeed. Otherwise a forced
        /// upgrade goes straight to an empty-path flash, and an optional one asks the user only
        /// when the empty-path file is newer than the running firmware. When the server reports
        /// nothing newer, the empty-path flash runs whatever mustUpgradeFlag is.
        /// </summary>
        private bool ATLinkFWUpgradeAndReconnect(byte[] bATLinkVersion, bool mustUpgradeFlag ,bool noAppFlag = false)
        {
            int bNeedOnlineDownload = 0; //判断是否需要在线更新
            // Only the out value bNeedOnlineDownload steers the branch, and 1 means the server
            // holds a newer file.
            int retValue = GetATLinkFWLatestVersion((ATLinkHWVerison)bATLinkVersion[3], out bNeedOnlineDownload);
            bool checkFlag = false; //检查从服务器下载的文件是否合法
            string filePath = string.Empty;
            string warningInfo = string.Empty;

            if (bNeedOnlineDownload == 1)//服务器有新版本的文件
            {
                checkFlag = true;
                // An empty return counts as a failed download, and warningInfo records which of
                // the two checks failed.
                filePath = ATLinkOnlineDownload_ForConnect((ATLinkHWVerison)bATLinkVersion[3]);  //下载合法的ATLink固件文件

                if (filePath != string.Empty)
                {
                    // Any nonzero result marks the downloaded file as invalid for this hardware
                    // variant.
                    int retCheck = ATLinkFWUpgrade.GetATLinkFWFileValid(filePath, (ATLinkHWVerison)bATLinkVersion[3]);

                    if (retCheck != 0)
                    {
                        warningInfo = CInfoStringName.GetInfoString("Downloaded_FWFile_Format_Error_Info");
                        checkFlag = false;
                    }
                }
                else
                {
                    warningInfo = CInfoStringName.GetInfoString("Downloaded_FWFile_Failed_Error_Info");
                    checkFlag = false;
                }
                if (checkFlag) //从服务器下载到可用，使用下载的固件文件更新
                {
                    bool retUpdate = ATLinkFWUpgradeAndReconnect_sub(filePath, noAppFlag);
                    // The downloaded file is deleted after the flash attempt, whether or not the
                    // flash succeeded, and the flash result is returned.
                    System.IO.File.Delete(filePath);

                    return retUpdate;
                }
                else  //判断是固件否存在，存在则询问用户是否使用，用户选择使用，则使用，否则中断升级过程
                {
                    // A forced upgrade skips the prompt and the version comparison, so warningInfo
                    // is never shown on this path.
                    if (mustUpgradeFlag)
                    {
                        return ATLinkFWUpgradeAndReconnect_sub(string.Empty, noAppFlag);
                    }

                    // Packs the three version bytes for comparison: for example, {1, 2, 3} gives
                    // 0x010203, which is 66051. defaultFWVersion is compared on that same scale.
                    int currentFWVersion = (bATLinkVersion[0] << 16) + (bATLinkVersion[1] << 8) + bATLinkVersion[2];
                    int defaultFWVersion = 0;

                    ATLinkFWUpgrade.GetATLinkFWFileVersion(out defaultFWVersion, (ATLinkHWVerison)bATLinkVersion[3], string.Empty);

                    // Only a strictly newer empty-path file is offered. An equal or older one ends
                    // in the error branch, which shows warningInfo.
                    if (defaultFWVersion > currentFWVersion)//有可用的固件文件
                    {
                        // Cancel logs the failure, disconnects and closes the progress bar. OK
                        // flashes the empty-path image.
                        if (MessageBox.Show(warningInfo + CInfoStringName.GetInfoString("Upgrade_Default_ATLinkFWFile_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.Cancel)
                        {
                            SetProgressBarInfo(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"));
                            OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"), false);
                            DisConnectOperation(1, true, 0);
                            CloseProgressBar();

                            return false;
                        }
                        else
                            return ATLinkFWUpgradeAndReconnect_sub(string.Empty, noAppFlag);
                    }
                    else // 无可用的fw文件
                    {
                        MessageBox.Show(warningInfo, CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

                        SetProgressBarInfo(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"));
                        OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_FWUpdata_Failed_Info"), false);
                        DisConnectOperation(1, true, 0);
                        CloseProgressBar();

                        return false;
                    }
                }
            }
            else  //无服务器固件推送，则使用默认的固件更新
            {
                // Reached when the server reports no newer file, including when
                // bNeedOnlineDownload is any value other than 1.
                return ATLinkFWUpgradeAndReconnect_sub(string.Empty, noAppFlag);
            }
        }

        /// <summary>
        /// Runs ConnectThread on a new thread so the window stays responsive while the probe is
        /// opened. The thread copies the caller's CurrentCulture and CurrentUICulture so that
        /// culture-dependent formatting and resources match the window thread. It is set to STA
        /// because WinForms dialogs shown from a thread need that apartment state. Before starting
        /// the thread, the method turns off the cross-thread control check for every thread.
        /// </summary>
        private void ConnectOperation()
        {
            //任何线程都可以访问控件
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            Thread thread1 = new Thread(ConnectThread);
            thread1.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread1.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread1.SetApartmentState(ApartmentState.STA);
            thread1.Start();
        }


        private void button_connect_Click(object sender, EventArgs e)
        {
            ConnectOperation();
        }

        /// <summary>
        /// Refreshes the connection panel from ShareParameter.m_ConnectFlag. When called off the
        /// window thread, it re-queues itself through Invoke and returns. Both fore colours are
        /// reset to black first, so each branch starts from the same colours. str1 is the probe
        /// text, str2 the device text and str3 the wireless status text.
        /// </summary>
        private void dlf_ShowResultEvent6(string str1,string str2,string str3)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => dlf_ShowResultEvent6(str1, str2, str3)));
                return;
            }
            label_BLE_Status.ForeColor = Color.Black;
            textBox_DeviceInfo.ForeColor = Color.Black;
            // When only the probe is connected, the device and status fields are cleared and the
            // button offers disconnect.
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_CONNECTED)
            {
                richTextBox_ATLINKInfo.Text = str1;
                textBox_DeviceInfo.Text = string.Empty;
                label_BLE_Status.Text = string.Empty;
                UpdateConnectButtonInfo(CInfoStringName.GetInfoString("DisConnect_Opration_Info"), Color.Green);
            }
            else if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
            {
                richTextBox_ATLINKInfo.Text = str1;
                textBox_DeviceInfo.Text = str2;

                // With a chip connected, the status text is shown, in red, only for the AT32WB415
                // series. Any other series gets an empty status.
                if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32WB415)
                {
                    label_BLE_Status.Text = str3;
                    label_BLE_Status.ForeColor = Color.Red;
                }
                else
                {
                    label_BLE_Status.Text = string.Empty;
                }
                UpdateConnectButtonInfo(CInfoStringName.GetInfoString("DisConnect_Opration_Info"), Color.Green);
            }

            else if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED)
            {
                // In the wireless-only state the device text turns red and the status text turns
                // green.
                richTextBox_ATLINKInfo.Text = str1;
                textBox_DeviceInfo.Text = str2;
                textBox_DeviceInfo.ForeColor = Color.Red;

                label_BLE_Status.Text = str3;
                label_BLE_Status.ForeColor = Color.Green;
                UpdateConnectButtonInfo(CInfoStringName.GetInfoString("DisConnect_Opration_Info"), Color.Green);
            }
            else if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
            {
                richTextBox_ATLINKInfo.Text = str1;
                textBox_DeviceInfo.Text = str2;

                label_BLE_Status.Text = str3;
                label_BLE_Status.ForeColor = Color.Green;

                UpdateConnectButtonInfo(CInfoStringName.GetInfoString("DisConnect_Opration_Info"), Color.Green);
            }
            else
            {
                // Any other state clears all three fields and sets the button back to connect in
                // red.
                richTextBox_ATLINKInfo.Text = "";
                textBox_DeviceInfo.Text = string.Empty;
                label_BLE_Status.Text = string.Empty;
                UpdateConnectButtonInfo(CInfoStringName.GetInfoString("Connect_Opration_Info"), Color.Red);
            }
        }

    }
}
