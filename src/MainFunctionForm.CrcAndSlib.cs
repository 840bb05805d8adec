/*
 * Runs CRC verification, SLIB disabling, FAP level changes and system-memory AP-mode setup for the
 * main form, each started from a menu or button handler. Every handler validates the connection
 * and link on the UI thread, then usually turns off cross-thread checks and starts a worker thread
 * that drives m_LinkInterface and reports through the shared progress bar, the operation log and
 * service-notification message boxes. The CRC workers re-derive the target file from
 * listView_MultiFileList and read its entry in ShareParameter.listFileInfo, so both collections
 * must stay index-aligned. SLIB state is read through GetSlibStatus, whose 0/1/2 result selects
 * which disable command DisableSlibFunction sends.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Media;
using MivoNia;

namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
        #region CRC校验
        /// <summary>
        /// Entry point for CRC verification, also reached from the menu with null arguments, which
        /// it never reads. FileCRCForm is shown modally first, before any connection or link check,
        /// and its result is not read here.
        /// </summary>
        private void button_CRC_Click(object sender, EventArgs e)// CRC校验函数
        {
            FileCRCForm frm = new FileCRCForm();
            frm.ShowDialog(this);

            // Any connection state that compares below LINK_MCU_CONNECTED is refused before the
            // cursor changes, so no cursor reset is needed on this path.
            if (ShareParameter.m_ConnectFlag < DeviceConnectStatus.LINK_MCU_CONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return;
            }

            // The wait cursor is set here, so every early return below must restore the arrow
            // cursor itself.
            this.Cursor = Cursors.WaitCursor;
            if (ShareParameter.LinkType == "J-Link")
            {
                if (!JlinkPathCheck(ShareParameter.JLinkPath))
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }
            else
            {
                if (!ATLinkStatusCheck())
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }

            // Picks the file to verify: the first selected row, or the last row when nothing is
            // selected. For example, three rows with none selected gives index 2; an empty list
            // leaves -1 and triggers the warning below.
            int FileIndex = -1;
            for (int i = 0; i < listView_MultiFileList.Items.Count; i++)
            {
                if (listView_MultiFileList.Items[i].Selected == true)
                {
                    FileIndex = i;
                    break;
                }
            }

            if (FileIndex == -1)
                if (listView_MultiFileList.Items.Count > 0)
                    FileIndex = listView_MultiFileList.Items.Count - 1;

            if (FileIndex < 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Memory_Choose_NoFile_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Cursor = Cursors.Arrow;
                return;
            }

            //SPIM
            if ((ShareParameter.listFileInfo[FileIndex].FileInMemoPos & 2u) == 2u)
            {
                // Reached when the file's FileInMemoPos has bit value 2 set; the QSPI check below
                // does the same for bit value 16. Either one ends the operation before any thread
                // starts.
                MessageBox.Show(CInfoStringName.GetInfoString("Memory_CRCCheck_NotSuportSPIM_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Cursor = Cursors.Arrow;
                return;
            }
            //QSPI
            if ((ShareParameter.listFileInfo[FileIndex].FileInMemoPos & 16u) == 16u)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Memory_CRCCheck_NotSuportQSPI_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Cursor = Cursors.Arrow;
                return;
            }

            // For bit value 8 the BLE module must first pass BLEModuleCheck(false). Verification
            // is then refused if the connection state is one of the two BLE-linked states.
            if ((ShareParameter.listFileInfo[FileIndex].FileInMemoPos & 8u) == 8u)//BLE模式检查
            {
                //不支持蓝牙读SPIM的CRC校验功能
                if (!BLEModuleCheck(false))//是否插入BLE模块
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
                if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED ||
                    ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Memory_CRCCheck_NotSuportBLE_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }

            // Runs the same pre-download file checks as programming, using the chosen index.
            if (!MultiFileCheckBeforeDownload(FileIndex))
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            this.Cursor = Cursors.Arrow;
            // The worker thread reads the list view and updates form controls directly, which
            // would otherwise raise cross-thread exceptions in WinForms.
            CheckForIllegalCrossThreadCalls = false;

            // The worker is given the UI thread's culture and UI culture so that it runs with the
            // same settings. The file index is not passed to it; the worker works it out again.
            Thread myLoadFileThread = new Thread(new ThreadStart(FileCRCCheckThread));
            myLoadFileThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            myLoadFileThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            myLoadFileThread.Start();
        }
        /// <summary>
        /// Dispatches on the link type string: the exact value "J-Link" takes the J-Link path, and
        /// any other value takes the ATLink path.
        /// </summary>
        private void FileCRCCheckThread()// CRC校验线程函数
        {
            if (ShareParameter.LinkType == "J-Link")
            {
                JLinkFileCRCCheckThread();
                return;
            }

            ATLinkFileCRCCheckThread();
        }

        // JLink模式下CRC校验函数
        private void JLinkFileCRCCheckThread()
        {
            // Repeats the selection rule from the click handler, because the selection may have
            // changed since the click.
            int FileIndex = -1;
            for (int i = 0; i < listView_MultiFileList.Items.Count; i++)
            {
                if (listView_MultiFileList.Items[i].Selected == true)
                {
                    FileIndex = i;
                    break;
                }
            }

            if (FileIndex == -1)
                if (listView_MultiFileList.Items.Count > 0)
                    FileIndex = listView_MultiFileList.Items.Count - 1;

            int[] SectorList = null;
            // The index must also be valid for listFileInfo, not only for the list view, before
            // sector indexes are requested for that file.
            if ((FileIndex < ShareParameter.listFileInfo.Count) && (FileIndex >= 0))
            {
                SectorList = ShareParameter.GetNecessarySectorIndex(ShareParameter.listFileInfo[FileIndex],
                ShareParameter.FlashSectorSize, ShareParameter.ATCHIP_OTP3_ADDRESS, ShareParameter.ATCHIP_OTP3_SIZE);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Memory_Choose_NoFile_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return;
            }

            // The J-Link path never advances the progress step; the bar stays up only as a wait
            // indicator until it is closed.
            ShowProgressBar(0);
            SetProgressBarInfo(ShareParameter.listFileInfo[FileIndex].LoadFileType + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Wait_Info"));
            OprationInfoDisplay(ShareParameter.listFileInfo[FileIndex].FilePath + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Wait_Info"), false);

            bool isSuccess = false;
            // One CRC per sector, stored at the same position as the sector in SectorList, so the
            // two arrays passed to the target query stay paired.
            uint[] FileCRCCode = new uint[SectorList.Length];
            for (int i = 0; i < SectorList.Length; i++)
            {
                byte[] SectorData = null;
                int StractSize = 0;
                // Fetches the file bytes covering the given sector, with StractSize as the length
                // used for the CRC. A failure on any sector aborts the whole check, and no target
                // CRC is read.
                isSuccess = m_LinkInterface.GetNecessarySectorData(ShareParameter.listFileInfo[FileIndex], SectorList[i], out SectorData, out StractSize);
                if (!isSuccess)
                {
                    OprationInfoDisplay(ShareParameter.listFileInfo[FileIndex].FilePath + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), true);
                    MessageBox.Show(ShareParameter.listFileInfo[FileIndex].LoadFileType + " " +
                        CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    CloseProgressBar();
                    return;
                }
                // 获取源文件的CRC检验码
                FileCRCCode[i] = m_LinkInterface.GetLoadFileCRCCode_413(SectorData, StractSize);
            }

            // 获取目标扇区的CRC检验码
            isSuccess = m_LinkInterface.JLINKGetTargetSectorCRCValue(ShareParameter.AT32DeviceSerial,(uint)ShareParameter.FlashSectorSize,SectorList, FileCRCCode);
            // The J-Link call compares every sector in one step and returns a single bool, so a
            // read error and a CRC mismatch both end in the same error message here. If SectorList
            // is empty, both arrays are empty when passed.
            if (isSuccess)
            {
                CloseProgressBar();
                OprationInfoDisplay(ShareParameter.listFileInfo[FileIndex].FilePath + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Success_Info"), true);
                MessageBox.Show(ShareParameter.listFileInfo[FileIndex].LoadFileType + " " +
                    CInfoStringName.GetInfoString("Memory_CRCCheck_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
            else
            {
                CloseProgressBar();
                OprationInfoDisplay(ShareParameter.listFileInfo[FileIndex].FilePath + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), true);
                MessageBox.Show(ShareParameter.listFileInfo[FileIndex].LoadFileType + " " +
                    CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
        }

        // ATLink模式下CRC校验函数
        private void ATLinkFileCRCCheckThread()
        {
            // Same file selection and bounds check as the J-Link worker, repeated for the ATLink
            // path.
            int FileIndex = -1;
            for (int i = 0; i < listView_MultiFileList.Items.Count; i++)
            {
                if (listView_MultiFileList.Items[i].Selected == true)
                {
                    FileIndex = i;
                    break;
                }
            }

            if (FileIndex == -1)
                if (listView_MultiFileList.Items.Count > 0)
                    FileIndex = listView_MultiFileList.Items.Count - 1;

            int[] SectorList = null;
            if ((FileIndex < ShareParameter.listFileInfo.Count) && (FileIndex >= 0))
            {
                SectorList = ShareParameter.GetNecessarySectorIndex(ShareParameter.listFileInfo[FileIndex],
                ShareParameter.FlashSectorSize, ShareParameter.ATCHIP_OTP3_ADDRESS, ShareParameter.ATCHIP_OTP3_SIZE);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Memory_Choose_NoFile_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return;
            }

            // Unlike the J-Link path, this worker computes and compares CRCs one sector at a time
            // and advances the progress bar after each sector.
            ShowProgressBar(1);
            SetProgressBarInfo(ShareParameter.listFileInfo[FileIndex].LoadFileType + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Wait_Info"));
            OprationInfoDisplay(ShareParameter.listFileInfo[FileIndex].FilePath + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Wait_Info"), false);

            for (int i = 0; i < SectorList.Length; i++)
            {
                byte[] SectorData = null;
                int StractSize = 0;
                // A failure to get the sector data aborts immediately; earlier sectors that
                // already matched do not change the outcome.
                bool isSuccess = m_LinkInterface.GetNecessarySectorData(ShareParameter.listFileInfo[FileIndex], SectorList[i], out SectorData, out StractSize);
                if (!isSuccess)
                {
                    OprationInfoDisplay(ShareParameter.listFileInfo[FileIndex].FilePath + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), true);
                    MessageBox.Show(ShareParameter.listFileInfo[FileIndex].LoadFileType + " " +
                        CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    CloseProgressBar();
                    return;
                }

                // 获取源文件的CRC检验码
                UInt32 FileCRCCode = m_LinkInterface.GetLoadFileCRCCode_413(SectorData, StractSize);

                // 获取目标扇区的CRC检验码
                byte result = 0;
                UInt32 targetSectorCRCCode = 0;
                // The sector index is narrowed to ushort for the ATLink command, so it must lie in
                // 0..65535.
                result = m_LinkInterface.ATLINKGetTargetSectorCRCValue((ushort)SectorList[i], out targetSectorCRCCode);
                // A nonzero byte is a link error code, passed to OperationResultErrorInfo so that
                // it is shown as a specific error rather than as a CRC mismatch.
                if (result != 0)
                {
                    OprationInfoDisplay(ShareParameter.listFileInfo[FileIndex].FilePath + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), true);
                    OperationResultErrorInfo(result, ShareParameter.listFileInfo[FileIndex].LoadFileType + " " +
                        CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), true);
                    CloseProgressBar();
                    return;
                }

                // The first sector whose target CRC differs from the file CRC ends the check;
                // later sectors are not read.
                if (targetSectorCRCCode != FileCRCCode)
                {
                    OprationInfoDisplay(ShareParameter.listFileInfo[FileIndex].FilePath + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), true);
                    MessageBox.Show(ShareParameter.listFileInfo[FileIndex].LoadFileType + " " +
                        CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    CloseProgressBar();
                    return;
                }

                // Percentage of sectors done, truncated toward zero. With 3 sectors: i=0 gives
                // (1/3)*100 = 33.3, so 33; i=1 gives 66; i=2 gives 100.
                int PercentStep = (int)(((i + 1) * 1.0 / SectorList.Length) * 100);
                SetProgressStep(100, PercentStep);
            }

            // Reached only when every sector matched. When SectorList is empty the loop body never
            // runs and success is still reported.
            CloseProgressBar();
            OprationInfoDisplay(ShareParameter.listFileInfo[FileIndex].FilePath + " " + CInfoStringName.GetInfoString("Memory_CRCCheck_Success_Info"), true);
            MessageBox.Show(ShareParameter.listFileInfo[FileIndex].LoadFileType + " " +
                CInfoStringName.GetInfoString("Memory_CRCCheck_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }

        /// <summary>
        /// Delegates to the CRC button handler, which ignores sender and e, so passing nulls is
        /// harmless.
        /// </summary>
        private void cRCVerifyToolStripMenuItem_Click(object sender, EventArgs e)// 编程模式->CRC校验
        {
            button_CRC_Click(null, null);
        }
        #endregion
        #region 禁止SLIB
        //status为0表示目标不支持SLib
        #region 获取目标芯片的Slib状态
        private int GetSlibStatus(out ushort SlibSP, out ushort SlibSDP, out ushort SlibEP, out ushort SlibCnt)
        {
            // The out values are zeroed first so that every early return below hands callers zeros
            // rather than stale data.
            SlibSP = 0;
            SlibSDP = 0;
            SlibEP = 0;
            SlibCnt = 0;
            // Without a link interface the target is treated as having no SLIB enabled (result 0).
            if (m_LinkInterface == null)
            {
                return 0;
            }
            int result = 0;
            byte SlibStatus = 0;
            byte SlibEccPass = 0;
            MCUSERIALS Serial = ShareParameter.AT32DeviceSerial;
            switch (Serial)
            {
                // These two series return 0 without querying the target, as does any series that
                // is not listed.
                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                    return 0;
                case MCUSERIALS.AT32F413:
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32WB415:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32A403A:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    // Reads the SLIB state, remaining count, address fields and the ECC-pass byte.
                    // A nonzero result is treated like an unsupported target and returns 0, not an
                    // error.
                    result = m_LinkInterface.GetTargetSlibState(Serial, out SlibStatus, out SlibCnt, out SlibSP, out SlibSDP, out SlibEP, out SlibEccPass);
                    if (result != 0)
                    {
                        return 0;
                    }
                    break;
                default:// 不支持Slib，返回未打开用户Slib
                    return 0;
            }

            // Mapping: status 1 with SlibEccPass 0x01 gives 2; status 1 with any other SlibEccPass
            // value gives 1; any status other than 1 gives 0. DisableSlibFunction uses 1 and 2 to
            // choose the disable command.
            if (SlibStatus == 1)
            {
                if (SlibEccPass == 0x00)
                {
                    return 1;
                }
                else if (SlibEccPass == 0x01)
                {
                    return 2;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return 0;
            }
        }
        #endregion

        private void DisableSlibToolStripMenuItem_Click(object sender, EventArgs e)// Slib函数
        {
            // Only the MCU-connected and MCU-plus-BLE-connected states are accepted here, which is
            // stricter than the ordered comparison used by the CRC handler.
            if (ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_CONNECTED &&
                ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            if (ShareParameter.LinkType == "J-Link")
            {
                if (!JlinkPathCheck(ShareParameter.JLinkPath))
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }
            else
            {
                if (!ATLinkStatusCheck())
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }
            if (m_LinkInterface == null)
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            // PreConnect must succeed before the target can be queried. On failure the link is
            // torn down through DisConnectOperation before the cursor is restored.
            if (!m_LinkInterface.PreConnect())
            {
                MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                OprationInfoDisplay(CInfoStringName.GetInfoString("CantConnect_Error_Info"), true);
                DisConnectOperation(0, false, 0);
                this.Cursor = Cursors.Arrow;
                return;
            }

            this.Cursor = Cursors.Arrow;

            // 获取芯片当前Slib状态信息
            ushort SlibSP = 0, SlibSDP = 0, SlibEP = 0, SlibCnt = 0;
            // The state is read on the UI thread so the password dialog can show the remaining
            // count, the status and the address values before the user confirms.
            int SlibStatusFlag = GetSlibStatus(out SlibSP, out SlibSDP, out SlibEP, out SlibCnt);

            DisableSlibPasswordForm frm = new DisableSlibPasswordForm();
            frm.SetSlibStatus(SlibCnt, SlibStatusFlag, SlibSP, SlibSDP, SlibEP);
            // The thread starts only when the dialog returns OK; the password travels to the
            // thread as a boxed object argument.
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                CheckForIllegalCrossThreadCalls = false;

                Thread myDisableSlibThread = new Thread(new ParameterizedThreadStart(DisableSlibThread));
                myDisableSlibThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                myDisableSlibThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                myDisableSlibThread.Start(frm.m_password);// 开启禁止Slib线程
            }
        }

        /// <summary>
        /// Runs on the worker thread. It reads the SLIB state again instead of reusing the dialog's
        /// values, so the command it picks matches the target state at this moment.
        /// </summary>
        private void DisableSlibThread(object obj)// 禁止Slib线程
        {
            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("Disable_Slib_Wait_Info"), false);

            // Unboxing with (uint) needs the boxed m_password value to be exactly a uint; any
            // other boxed type would throw here.
            uint password = (uint)obj;

            // 获取芯片当前Slib状态信息
            ushort SlibSP = 0, SlibSDP = 0, SlibEP = 0, SlibCnt = 0;
            // A flag of 0 here makes DisableSlibFunction return false, so a target with no SLIB
            // enabled is reported as a failed disable.
            int SlibStatusFlag = GetSlibStatus(out SlibSP, out SlibSDP, out SlibEP, out SlibCnt);

            // 禁止用户SLIB
            if (!DisableSlibFunction(password, SlibStatusFlag))
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"), true);
                MessageBox.Show(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return;
            }

            // 重新获取芯片当前Slib状态信息
            SlibStatusFlag = GetSlibStatus(out SlibSP, out SlibSDP, out SlibEP, out SlibCnt);
            if (SlibStatusFlag != 0)
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"), true);
                MessageBox.Show(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
            else
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("Disable_Slib_succeed_Info"), true);
                MessageBox.Show(CInfoStringName.GetInfoString("Disable_Slib_succeed_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                // For these four series the count returned by the second read is compared with
                // ATLINKFWFILE_VERSION_LENGTH, and an extra warning is shown when it is lower.
                if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403A ||
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F407 ||
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F413 ||
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32A403A)
                {
                    if (SlibCnt < (ushort)ATLINKFWFILE_VERSION_LENGTH)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Slib_RemainTimes_LessThanTen_Info"),
                           CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    }
                }
            }
        }

        /// <summary>
        /// Flag 1 sends the user SLIB disable command and flag 2 sends the system SLIB variant,
        /// both with the password. Any other flag returns false without contacting the target, and
        /// any nonzero command result also returns false.
        /// </summary>
        private bool DisableSlibFunction(uint password, int SlibStatusFlag)// 禁止Slib功能函数
        {
            byte result = 0;
            MCUSERIALS ATSeries = ShareParameter.AT32DeviceSerial;

            if (SlibStatusFlag == 1)
                result = m_LinkInterface.SetTargetDisableSlib(ATSeries, password);
            else if (SlibStatusFlag == 2)
                result = m_LinkInterface.SetTargetDisableSysSlib(ATSeries, password);
            else
                return false;

            if (result != 0)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 413FAP
        /// <summary>
        /// The F415 disable item reuses the general FAP disable handler with null arguments.
        /// </summary>
        private void FAPDisableToolStripMenuItem_415_Click(object sender, EventArgs e)// AT32F415禁用FAP
        {
            FAPdisableToolStripMenuItem_Click(null, null);
        }

        /// <summary>
        /// The user must answer Yes before EnableFAPOpration(1) runs; No is logged as a cancelled
        /// operation and nothing is sent.
        /// </summary>
        private void FAPLevel1enableToolStripMenuItem_415_Click(object sender, EventArgs e)// AT32F415使能Level1 FAP
        {
            if (MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_RP_E_Message"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, 0) == DialogResult.No)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), true);
                return;
            }
            EnableFAPOpration(1);
        }

        private void FAPLevel2enableToolStripMenuItem_415_Click(object sender, EventArgs e)// AT32F415使能Level2 FAP
        {
            // Series for which MCUFAPLevel2CanNotDisable is true get the dedicated warning form,
            // and only a Cancel result stops the operation. Other series get a plain Yes/No
            // confirmation, where No stops it.
            if (ShareParameter.MCUFAPLevel2CanNotDisable(ShareParameter.AT32DeviceSerial))
            {
                HighLevelFAPMessageForm frm = new HighLevelFAPMessageForm();
                DialogResult resultFlag = frm.ShowDialog(this);
                if (resultFlag == DialogResult.Cancel)
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), true);
                    return;
                }
            }
            else
            {
                if (MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_SRP_E_Message"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, 0) == DialogResult.No)
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), true);
                    return;
                }
            }
            EnableFAPOpration(2);
        }
        #endregion

        #region AP模式设置
        private void APModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // BeginOperationCheck(false) performs the connection and link checks here, in place of
            // the explicit checks the other handlers repeat.
            if (!BeginOperationCheck(false))
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            this.Cursor = Cursors.Arrow;
            CheckForIllegalCrossThreadCalls = false;
            Thread myEnableSysMemoryAPThread = new Thread(new ThreadStart(EnableSysMemoryAPMode));
            myEnableSysMemoryAPThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            myEnableSysMemoryAPThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            myEnableSysMemoryAPThread.Start();
        }
        /// <summary>
        /// Runs on the worker thread and shows its confirmation and password dialogs from there. It
        /// keeps ShareParameter.MCUIsAPMode and the visibility of the system-memory erase item in
        /// line with what the target reports.
        /// </summary>
        public void EnableSysMemoryAPMode()// 设置AP模式
        {
            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("Enable_APMode_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("Enable_APMode_Wait_Info"), false);

            // 查询目标是否启用System Memory
            byte CurSysMemoryAP_Flag = 0;
            // The target is queried first so that a target already in AP mode is not sent the set
            // command or asked for a password.
            byte result = m_LinkInterface.GetSysAPMode_Target(out CurSysMemoryAP_Flag);
            if (result != 0)
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("Enable_APMode_Fail_Info"), true);
                OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Enable_APMode_Fail_Info"), true);
                return;
            }
            // Already enabled: the shared flag and the erase menu items are updated to match the
            // target, but the user still gets a warning rather than a success message.
            if (CurSysMemoryAP_Flag == 1)// 已经启用
            {
                ShareParameter.MCUIsAPMode = true;
                SysMemoEraseToolStripMenuItem.Visible = true;//SYSTEM擦除显示
                flashEraseToolStripMenuItem.Visible = true;
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("HasBeen_APMode_Info"), true);
                MessageBox.Show(CInfoStringName.GetInfoString("HasBeen_APMode_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return;
            }

            // Both the warning confirmation and the password dialog can cancel. Each cancel closes
            // the progress bar before returning, because the bar is shown before any prompt.
            DialogResult Flag = MessageBox.Show(CInfoStringName.GetInfoString("Enable_APMode_Warning_Info"),
                CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            if (Flag == DialogResult.Cancel)
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("Cancel_Operation_Info"), true);
                return;
            }
            EnableSysAPMode myPasswordForm = new EnableSysAPMode();
            if (myPasswordForm.ShowDialog(this) == DialogResult.Cancel)
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("Cancel_Operation_Info"), true);
                return;
            }

            uint SysMemoryPass = myPasswordForm.m_password;
            // On failure the shared flag is cleared and the system-memory erase item is hidden;
            // the flash erase item stays visible in every branch of this method.
            result = m_LinkInterface.SetSysAPMode_Target(SysMemoryPass);
            if (result != 0)
            {
                ShareParameter.MCUIsAPMode = false;
                SysMemoEraseToolStripMenuItem.Visible = false;//SYSTEM擦除隐藏
                flashEraseToolStripMenuItem.Visible = true;
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("Enable_APMode_Fail_Info"), true);
                OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Enable_APMode_Fail_Info"), true);
                return;
            }

            ShareParameter.MCUIsAPMode = true;
            SysMemoEraseToolStripMenuItem.Visible = true;//SYSTEM擦除显示
            flashEraseToolStripMenuItem.Visible = true;
            CloseProgressBar();
            OprationInfoDisplay(CInfoStringName.GetInfoString("Enable_APMode_Success_Info"), true);
            MessageBox.Show(CInfoStringName.GetInfoString("Enable_APMode_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }

        /// <summary>
        /// The grid is cleared on the UI thread after the user confirms and before the erase worker
        /// starts, so old memory contents are not left on screen during the erase.
        /// </summary>
        private void SysMemoEraseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_EraseOperation_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                return;

            ClearMemoDataGridView();
            CheckForIllegalCrossThreadCalls = false;
            Thread myEraseThread = new Thread(new ThreadStart(SysMemoryEraseThread));
            myEraseThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            myEraseThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            myEraseThread.Start();
        }
        #endregion
    }


}
