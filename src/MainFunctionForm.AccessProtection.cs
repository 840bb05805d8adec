/*
 * Handles the form's actions that change or inspect a connected chip through m_LinkInterface:
 * enabling and disabling access protection, reading back or verifying the memory behind a selected
 * file, and opening the flash CRC dialog. It also runs the periodic AT-Link connection check. Each
 * UI handler follows the same order: require a connected status, set the wait cursor, and probe
 * the J-Link path or AT-Link status. The FAP handlers also call PreConnect. The device work then
 * goes to a new thread that carries the UI thread's cultures. Workers report through
 * OprationInfoDisplay, the progress form and message boxes, and call DisConnectOperation when the
 * target cannot be reached. timer2 starts ConnectedStatusCheckThread for AT-Link only, and
 * ThreadWorkFlag stops a new check from starting while one is running.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
       //-------------------------------------------------------------------------------------
        private void FAPenableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A confirmation comes first. Answering No only logs the cancel message, while Yes
            // goes on to EnableFAPOpration with level 1, so this menu item never requests level 2.
            if (MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_RP_E_Message"),
                    CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, 0) == DialogResult.No)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), true);
            }
            else
                EnableFAPOpration(1);
         }

        //-------------------------------------------------------------------------------------
        public void EnableFAPOpration(int level)
        {
            // Only the two states that include an MCU link are accepted. BLE-only or disconnected
            // states stop here, before the wait cursor is set, so this path needs no cursor reset.
            if ((ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_CONNECTED) && (ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)) //判断是否已经连接
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return;
            }

            // From here on, every early return puts the cursor back to Arrow; otherwise the wait
            // cursor would stay on the form after a failed probe.
            this.Cursor = Cursors.WaitCursor;

            // The link type string chooses the probe: "J-Link" checks the configured J-Link path,
            // and any other value is treated as an AT-Link and its status is checked. On failure
            // this method shows nothing itself and only restores the cursor.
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
                    return ;  
                }                
            }
            // PreConnect is called on the UI thread before any worker starts, so an unreachable
            // target is reported here. DisConnectOperation is then called with RESULT_SUCCESS
            // before the cursor is restored.
            if (!m_LinkInterface.PreConnect())                                    //判断连接是否成功
            {
                 MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay(CInfoStringName.GetInfoString("CantConnect_Error_Info"),true);
                DisConnectOperation(ShareParameter.RESULT_SUCCESS);
                this.Cursor = Cursors.Arrow;
                return;
            }
            this.Cursor = Cursors.Arrow;

            Control.CheckForIllegalCrossThreadCalls = false;
            // The device work runs on its own thread so the form stays responsive while the
            // progress bar is shown. The worker gets the UI thread's culture and UI culture, so
            // anything culture-dependent behaves as it does on the UI thread.
            Thread thrd = new Thread(EnableFAPToDevice);
            thrd.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            thrd.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // level is boxed here and unboxed in EnableFAPToDevice with a direct int cast, so only
            // an int may be passed to Start.
            thrd.Start(level);

        }

        //-------------------------------------------------------------------------------------

        public void EnableFAPToDevice(Object level)
        {
            int pwrlevel;

            // The cast throws InvalidCastException if the thread was started with anything other
            // than a boxed int.
            pwrlevel = (int)level;

            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("EnableFAP_Program_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("EnableFAP_Program_Wait_Info"), false);
            // isprotect is overwritten by the out argument. The branches below treat 1 or 2 as
            // already protected and -1 as an unreachable target, and let every other value go on
            // to the write.
            Int32 isprotect = 0;
            byte ret;
            // A non-success return ends the operation before isprotect is looked at. The progress
            // bar opened above is closed on this exit path and on every later one.
            ret=m_LinkInterface.IsAccessProtected(out isprotect, ShareParameter.AT32DeviceSerial);
            if (ret!=ShareParameter.RESULT_SUCCESS)
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("EnableFAP_Program_Fail_Info"), true);
                OperationResultErrorInfo(ret,CInfoStringName.GetInfoString("EnableFAP_Program_Fail_Info"),true);
                return;
            }

            // Both protected values stop the request, so enabling never rewrites a chip that
            // already reports either level; the user gets a warning instead.
            if (isprotect == 1 || isprotect == 2)
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("EnableFAP_Has_Been_Info"), true);
                MessageBox.Show(CInfoStringName.GetInfoString("EnableFAP_Has_Been_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return;
            }

            // -1 is treated as a lost target: after the error box, the form disconnects with
            // DisConnectOperation(RESULT_SUCCESS, false, 1). Any value other than 1, 2 or -1 falls
            // through to the read and write below.
            if (isprotect == -1)
            {
                CloseProgressBar();
                MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("CantConnect_Error_Info"), true);
                DisConnectOperation(ShareParameter.RESULT_SUCCESS, false, 1);
                return;
            }
            
            // The whole 2048-byte user system data block is read, one byte is changed, and the
            // block is written back, so every other byte keeps the value read from the device. If
            // the read fails, nothing is written.
            byte[] pbyData = new byte[2048];
            if (!m_LinkInterface.ReadUserSystemData(ShareParameter.AT32DeviceSerial,pbyData))                                 //读取数据
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("EnableFAP_Program_Fail_Info"), true);
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("EnableFAP_Program_Fail_Info"), true);
                return;
            }

            // Byte 0 takes 0xCC only when level 2 is asked for and MCUHaveFAPLevel2 is true for
            // the current serial; every other case writes 0xFF. For example, level 2 on a device
            // without level-2 support writes 0xFF, the same as level 1, and level 0 or 3 also
            // writes 0xFF.
            if (pwrlevel == 1)
            {
                pbyData[0] = 0xFF;              //修改数据
            }
            else if (pwrlevel == 2)
            {
                if ((ShareParameter.MCUHaveFAPLevel2(ShareParameter.AT32DeviceSerial)))
                    pbyData[0] = 0xCC;
                else
                    pbyData[0] = 0xFF;
            }
            else
            {
                pbyData[0] = 0xFF;          //修改数据
            }

            bool retbool;
            // WriteUserSystemDataCheck returns only a bool, so success or failure is all that is
            // known here. Both branches close the progress bar before reporting.
            retbool = m_LinkInterface.WriteUserSystemDataCheck(ShareParameter.AT32DeviceSerial, pbyData);   //写入数据
            if (retbool == false)                        //写入数据判断是否成功
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("EnableFAP_Program_Fail_Info"), true);
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("EnableFAP_Program_Fail_Info"), true);
            }
            else
            {
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("EnableFAP_Program_Success_Info"), true);
                MessageBox.Show(CInfoStringName.GetInfoString("EnableFAP_Program_Success_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
            return;
        }

        //=======================================================================
        private void FAPdisableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This is the same guard as in EnableFAPOpration: only LINK_MCU_CONNECTED and
            // LINK_MCU_BLE_CONNECTED pass. The checks below repeat that method step for step, and
            // the probe steps also appear in button_FlashCRC_Click, so a change to one set usually
            // belongs in the others.
            if ((ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_CONNECTED) && (ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)) //判断是否已经连接
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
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
            // As in the enable path, the reachability test runs on the UI thread, so a dead target
            // is reported before the worker starts.
            if (!m_LinkInterface.PreConnect())                                    //判断连接是否成功
            {
                MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"),
                                CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay(CInfoStringName.GetInfoString("CantConnect_Error_Info"), true);
                DisConnectOperation(ShareParameter.RESULT_SUCCESS);
                this.Cursor = Cursors.Arrow;
                return;
            }
            this.Cursor = Cursors.Arrow;

            Control.CheckForIllegalCrossThreadCalls = false;
            // DisableFAPOperation takes no parameter, so the thread is started without an
            // argument.
            Thread thrd = new Thread(DisableFAPOperation);
            thrd.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            thrd.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thrd.Start();
        }
        //-------------------------------------------------------------------------------------
        public void DisableFAPOperation()
        {
            // Unlike the enable worker, no progress bar is shown until the protection state is
            // known and the user has confirmed. The confirmation box below is raised from this
            // worker thread with ServiceNotification.
            OprationInfoDisplay(CInfoStringName.GetInfoString("Disable_FAP_Info"), false);
            
            Int32 isprotect;
            byte ret;
            // The state is read first so the next step can be chosen: 0 ends with a warning, 1 or
            // 2 leads to removal, and -1 disconnects. Any other value ends the method with no
            // message.
            ret=m_LinkInterface.IsAccessProtected(out isprotect,ShareParameter.AT32DeviceSerial);
            if (ret != ShareParameter.RESULT_SUCCESS)     //如果不成功，报错退出
            {
                 OprationInfoDisplay(CInfoStringName.GetInfoString("Disable_FAP_Failed_Info"), true);
                 OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("Disable_FAP_Failed_Info"), true);
                 return;
             }

            if (isprotect == 0)       //如果未加密，那么不需要做disable
             {
                 OprationInfoDisplay(CInfoStringName.GetInfoString("Disable_Has_Been_Info"), true);
                 MessageBox.Show(CInfoStringName.GetInfoString("Disable_Has_Been_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                 return;       //芯片未加密，不需要下面去做取消加密操作
             }
            else if (isprotect == 1 || isprotect == 2)    //加密了，尝试取消加密
             {
                 // Answering No logs the cancel message and leaves the chip untouched, since
                 // nothing has been written yet.
                 if (MessageBox.Show(CInfoStringName.GetInfoString("DisableReadPro_Confirm_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.No)
                 {
                     OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), true);
                     return;
                 }
                 ShowProgressBar(0);
                 frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("Disable_FAP_Info"));
                 bool ret_bool;
                 // The level found above (1 or 2) and ShareParameter.FlashSize are handed to
                 // DisableAccessProtection as they are; the call reports only success or failure.
                 ret_bool = m_LinkInterface.DisableAccessProtection(ShareParameter.AT32DeviceSerial,isprotect, ShareParameter.FlashSize);
                 if (ret_bool == false)           //取消芯片加密失败
                 {
                     CloseProgressBar();
                     OprationInfoDisplay(CInfoStringName.GetInfoString("Disable_FAP_Failed_Info"), true);
                     OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("Disable_FAP_Failed_Info"), true);
                     return;
                 }

                 CloseProgressBar();
                 OprationInfoDisplay(CInfoStringName.GetInfoString("Disable_FAP_Success_Info"), true);
                 MessageBox.Show(CInfoStringName.GetInfoString("Disable_FAP_Success_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
             }
            else if (isprotect == -1)
             {
                 CloseProgressBar();
                 MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                 OprationInfoDisplay(CInfoStringName.GetInfoString("CantConnect_Error_Info"), true);
                 // This is the same disconnect call the enable worker uses for -1, with false and
                 // 1 as the extra arguments.
                 DisConnectOperation(ShareParameter.RESULT_SUCCESS, false, 1);
                 return;
             }

        }
        //===============================================================================
        private void displayToolStripMenuItem_Click(object sender, EventArgs e)      //显示选择的文件数据
        {
            DisplaySelectedFileData();
        }
        //===============================================================================
        bool FileCheckBeforeDownload(FileInfo tempFileInfo)
        {
            // The suffix tests compare the upper-cased LoadFileType, so "benc" and "BENC" are
            // treated alike.
            string fileName = tempFileInfo.LoadFileType.ToUpper();

            bool fileChek;

            if (ShareParameter.LinkType == "J-Link")
            {
                // This assumes LoadFileType has at least 4 characters. A shorter value makes
                // Substring throw. J-Link cannot program the encrypted formats ending in BENC,
                // HENC or SENC.
                if ((fileName.Substring(fileName.Length - 4, 4) == "BENC") ||
                    (fileName.Substring(fileName.Length - 4, 4) == "HENC") ||
                    (fileName.Substring(fileName.Length - 4, 4) == "SENC"))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("JLINK_NotSupport_FileFormat_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                    return false;
                }
            }

           // MultiFileDownloadAddrValidCheck does the address check for every link type, and its
           // result decides the return value. The read-back and verify handlers below also call
           // this method before starting.
           fileChek=MultiFileDownloadAddrValidCheck(tempFileInfo);
           if (fileChek==false)
               return false;
           
          return true;
        }

        //===============================================================================
        private bool ReadMemory_Check_ForFile(int fileNum)
        {
            // An index outside listFileInfo gives false without any message, unlike the connection
            // failure below.
            if ((fileNum < 0) || (fileNum >= ShareParameter.listFileInfo.Count))
                return false;

            // This test relies on the ordering of DeviceConnectStatus: any value below
            // LINK_MCU_CONNECTED is refused. The FAP and CRC handlers instead accept only the two
            // MCU states by equality.
            if (ShareParameter.m_ConnectFlag < DeviceConnectStatus.LINK_MCU_CONNECTED)   //判断是否已经连接
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return false;
            }
            this.Cursor = Cursors.WaitCursor;

            // Only the link probe runs here; PreConnect is not called, and the cursor is back to
            // Arrow before the storage checks.
            if (ShareParameter.LinkType == "J-Link")
            {
                if (!JlinkPathCheck(ShareParameter.JLinkPath))
                {
                    this.Cursor = Cursors.Arrow;
                    return false;
                }
            }
            else
            {
                if (!ATLinkStatusCheck())
                {
                    this.Cursor = Cursors.Arrow;
                    return false;
                }
            }
            this.Cursor = Cursors.Arrow;

            bool mcuCheck = false;
            bool bleCheck = false;
            // Several position bits can be set at once. For example, memoPos 0x09 sets both
            // mcuCheck and bleCheck, so BeginOperationCheck and BeginBLEOperationCheck must both
            // pass. memoPos 0 sets neither, and the method returns true with no device check.
            uint memoPos = ShareParameter.listFileInfo[fileNum].FileInMemoPos;

            if (((memoPos & 0x01) == 0x01) || ((memoPos & 0x02) == 0x02) || ((memoPos & 0x04) == 0x04))   //文件位于芯片存储区
                mcuCheck = true;
            if ((memoPos & 0x08) == 0x08)                    //文件位于BLE存储区
                bleCheck = true;

            if (mcuCheck)
            {
                if (!BeginOperationCheck(false))
                    return false;
            }
            if (bleCheck)
            {
                if (!BeginBLEOperationCheck(false))
                    return false;
            }
            return true;
        }
        //===============================================================================
        private void readMemoryOfFileSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An empty list returns silently; the loop below stops at the first selected item.
            if (listView_MultiFileList.Items.Count == 0)
                return;

            int fileIndex;
            for (fileIndex = 0; fileIndex < listView_MultiFileList.Items.Count; fileIndex++)   //查找选中的文件
            {
                if (listView_MultiFileList.Items[fileIndex].Selected)
                    break;
            }

            // With nothing selected, the loop leaves fileIndex equal to the list view item count.
            // That case is detected by comparing with listFileInfo.Count, which relies on the list
            // view holding one row per listFileInfo entry.
            if (fileIndex == ShareParameter.listFileInfo.Count)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Memory_Choose_NoFile_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                return;
            }
            if (!ReadMemory_Check_ForFile(fileIndex))
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            if (!FileCheckBeforeDownload(ShareParameter.listFileInfo[fileIndex]))
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            tabControl1.SelectedIndex = 0;
            this.Cursor = Cursors.Arrow;

            Control.CheckForIllegalCrossThreadCalls = false;
            Thread thrd = new Thread(ReadMemoryOfFileSizeThread);
            thrd.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            thrd.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // fileIndex is boxed for the thread and unboxed with an int cast in
            // ReadMemoryOfFileSizeThread.
            thrd.Start(fileIndex);
        }
        //-------------------------------------------------------------------------------------
        private void ReadMemoryOfFileSizeThread(object obj1)
        {
            int fileIndex = (int)obj1;
            // FileInfo here is the program's own type, not System.IO.FileInfo, as its
            // LoadFileType, partInfo and FileInMemoPos members show.
            FileInfo tempFileInfo = ShareParameter.listFileInfo[fileIndex];

            ShareParameter.Memorychecksum = 0;
            // ShareParameter.Memorychecksum is reset to 0 before every read-back. The data width
            // combo box picks the unit: index 0 gives 8, index 1 gives 16, and anything else gives
            // 32, including -1 when nothing is selected.
            if (cbox_datawidth.SelectedIndex == 0)
                ShowMemeoyInfoForDownload(8, 0, ref tempFileInfo);
            else if (cbox_datawidth.SelectedIndex == 1)
                ShowMemeoyInfoForDownload(16, 0, ref tempFileInfo);
            else
                ShowMemeoyInfoForDownload(32, 0, ref tempFileInfo);
        }
        //===============================================================================
        private void VerifyMemoryOfFileSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selection search and checks are the same as in
            // readMemoryOfFileSizeToolStripMenuItem_Click; only the thread body differs.
            if (listView_MultiFileList.Items.Count == 0)
                return;

            int fileIndex;
            for (fileIndex = 0; fileIndex < listView_MultiFileList.Items.Count; fileIndex++)   //查找选中的文件
            {
                if (listView_MultiFileList.Items[fileIndex].Selected)
                    break;
            }

            if (fileIndex == ShareParameter.listFileInfo.Count)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Memory_Choose_NoFile_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                return;
            }
            if (!ReadMemory_Check_ForFile(fileIndex))
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            if (!FileCheckBeforeDownload(ShareParameter.listFileInfo[fileIndex]))
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            tabControl1.SelectedIndex = 0;
            this.Cursor = Cursors.Arrow;

            Control.CheckForIllegalCrossThreadCalls = false;
            Thread thrd = new Thread(VerifyMemoryOfFileSizeThread);
            thrd.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            thrd.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thrd.Start(fileIndex);
        }
        //-------------------------------------------------------------------------------------
        private void VerifyMemoryOfFileSizeThread(object obj1)
        {
            int fileIndex = (int)obj1;
            FileInfo tempFileInfo = ShareParameter.listFileInfo[fileIndex];

            // The link type chooses the verify routine, and any value other than "J-Link" uses the
            // AT-Link one. 0 is passed as bitNum.
            if (ShareParameter.LinkType == "J-Link")
                ReadMemeoyInfoForCheck_JLink(0, ref tempFileInfo);
            else
                ReadMemeoyInfoForCheck_ATLink(0, ref tempFileInfo);
        }

        /// <summary>
        /// Reads every part of the file back and compares it byte by byte. Encrypted files are
        /// compared after the read data is encrypted with the verify key, as after a download.
        /// </summary>
        private void ReadMemeoyInfoForCheck_ATLink(int bitNum, ref FileInfo tempFileInfo)
        {
            ShowProgressBar(1);
            SetProgressBarInfo(CInfoStringName.GetInfoString("Memory_Reading_Info"));
            // When the file lies in SPIM flash, Bank 3 is enabled before any part is read. The
            // call passes the remap, the type, the external flash size, and the Bank3FLASHDA
            // string parsed in base 16.
            if ((tempFileInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_SPIM_FLASH) != 0)
                m_LinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap, (byte)ShareParameter.Bank3Type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
            string fileType = tempFileInfo.LoadFileType.ToUpper();
            // Encryption is decided from the suffix of the upper-cased file type, using the same
            // three suffixes that FileCheckBeforeDownload refuses for J-Link.
            bool encrypted = fileType.EndsWith("HENC") || fileType.EndsWith("BENC") || fileType.EndsWith("SENC");
            int readNum = 0;
            // Parts are read in partInfo order, and each gets a fresh buffer of its own size.
            foreach (HEXFILEPARTINFO part in tempFileInfo.partInfo)
            {
                byte[] data = new byte[part.PartSize];
                byte result;
                // Start addresses from ATCHIP_QSPI_START_ADDRESS up to, but not including,
                // ATCHIP_QSPI_END_ADDRESS go through QSPI_ReadMemory, and all others go through
                // ReadMemory. Only the start address is tested, so a part is routed as a whole.
                if (part.PartStartAddress >= ShareParameter.ATCHIP_QSPI_START_ADDRESS && part.PartStartAddress < ShareParameter.ATCHIP_QSPI_END_ADDRESS)
                    result = m_LinkInterface.QSPI_ReadMemory(part.PartStartAddress, part.PartSize, data, readNum, tempFileInfo.FileSize, ShareParameter.AT32DeviceSerial);
                else
                    result = m_LinkInterface.ReadMemory(part.PartStartAddress, part.PartSize, data, readNum, tempFileInfo.FileSize, ShareParameter.AT32DeviceSerial);
                // Any nonzero result counts as a failure and ends the check at that part; the data
                // read so far is not compared.
                if (result != 0)
                {
                    CloseProgressBar();
                    OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Memory_Read_Failed_Info"), true);
                    return;
                }
                // readNum is the running byte offset handed to the next read together with
                // FileSize. For example, parts of 0x400 and 0x200 bytes are read with readNum 0
                // and then 0x400.
                readNum += part.PartSize;
                if (encrypted)
                    Encryption.ByteDataEncryption(part.PartSize, ShareParameter.ATLinkEncKeyForVerify, data, ref data);
                // The first differing byte ends the check. Its address is the part start plus the
                // offset: start 0x00001000 with i = 0x10 is reported as 0x00001010, in eight hex
                // digits.
                for (int i = 0; i < part.PartSize; i++)
                {
                    if (data == null || data[i] != part.pData[i])
                    {
                        CloseProgressBar();
                        OprationInfoDisplay(tempFileInfo.FilePath + " " + CInfoStringName.GetInfoString("Memory_ReadCheck_Error_Info") + " 0x" + (part.PartStartAddress + (uint)i).ToString("X8"), true);
                        MessageBox.Show(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Memory_ReadCheck_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        return;
                    }
                }
            }
            // Success is reported only after every part has matched. A file with no parts reaches
            // here at once and is reported as matching.
            CloseProgressBar();
            OprationInfoDisplay(tempFileInfo.FilePath + " " + CInfoStringName.GetInfoString("Memory_ReadCheck_Success_Info"), true);
            MessageBox.Show(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Memory_ReadCheck_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }

        /// <summary>
        /// J-Link reads through the same interface; it has no QSPI and takes no encrypted files.
        /// </summary>
        private void ReadMemeoyInfoForCheck_JLink(int bitNum, ref FileInfo tempFileInfo)
        {
            ReadMemeoyInfoForCheck_ATLink(bitNum, ref tempFileInfo);
        }

        //===============================================================================
        private void listView_MultiFileList_MouseDown(object sender, MouseEventArgs e)
        {

        }
        //===============================================================================
        private void ConnectedStatusCheckThread()
        {
            //if current connect state is disconnected.

            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED)
            {
                // The method runs once per launch from timer2_Tick and clears ThreadWorkFlag on
                // every return, which lets timer2 start the next check. The first three tests stop
                // quietly, without disconnecting, when there is nothing to check or no open link.
                ThreadWorkFlag = false;
                return;
            }

            if (m_LinkInterface == null)
            {
                ThreadWorkFlag = false;
                return;
            }
            if (m_LinkInterface.GetLinkHandle() == (IntPtr)ShareParameter.ATLink_Open_Faild)
            {
                ThreadWorkFlag = false;
                return;
            }

            ulong Cur_Time=0;
            ulong Last_Time = 0;
            ulong Last_Target_Time = 0;
            // Times are whole seconds read from the link layer. Failing to get the last AT-Link
            // communication time is taken as loss of the adapter itself.
            m_LinkInterface.ATLINKGetCurrentTimeSeconds(out Cur_Time);

            Byte byteFunRet;
            byteFunRet=m_LinkInterface.ATLINKGetLastATLinkCommunicationTimes(out Last_Time);   //获取最近一次成功通讯时间

            if (byteFunRet != ShareParameter.RESULT_SUCCESS)
            {
                DisConnectOperation(ShareParameter.RESULT_SUCCESS, true);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Device_ATLINK_Disconnected_Info"),true);
                ThreadWorkFlag = false;
                return;
            }

            #region atlink连接状态
                // The adapter is probed only when the last AT-Link exchange is more than 2 seconds
                // old. For example, Cur_Time 105 and Last_Time 102 give 3 and trigger a probe; 104
                // would give 2 and skip it. Because the values are ulong, a Last_Time later than
                // Cur_Time wraps to a huge difference and also triggers the probe.
                if ((Cur_Time - Last_Time) > 2)
                {
                    if (m_LinkInterface.GetLinkHandle() == (IntPtr)ShareParameter.ATLink_Open_Faild)
                    {
                        ThreadWorkFlag = false;
                        return;
                    }
                    int connectstate;
                    // A result of 0 means the adapter did not answer and forces a disconnect. 1
                    // ends this round with the connection kept and skips the target and BLE
                    // checks. 2 goes on to those checks below.
                    connectstate = ATLinkStatusCheckNoMessage();
                    if (connectstate == 0)
                    {
                        DisConnectOperation(ShareParameter.RESULT_ERROR_OPERATE_FAIL, true);                   
                        OprationInfoDisplay(CInfoStringName.GetInfoString("Device_ATLINK_Disconnected_Info"), true);
                        ThreadWorkFlag = false;
                        return;
                    }
                    if (connectstate == 1)
                    {
                        ThreadWorkFlag = false;
                        return;
                    }
                }
                //we think the atlink-connect state keep online when some times not communication;
                //set current time again
                m_LinkInterface.ATLINKGetCurrentTimeSeconds(out Cur_Time);

                // Target checks apply only in states that include an MCU link. A failed timestamp
                // query, a failed state query and a state flag of 0 all lead to the same
                // disconnect, with 1 as the last argument and a red message in textBox_DeviceInfo.
                if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED) || (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
                {
                    byteFunRet = m_LinkInterface.ATLINKGetLastTargetCommunicationTimes(out Last_Target_Time);
                    if (byteFunRet != ShareParameter.RESULT_SUCCESS)
                    {
                                
                        OprationInfoDisplay(CInfoStringName.GetInfoString("Device_Target_Disconnected_Info"), true); 
                        DisConnectOperation(ShareParameter.RESULT_ERROR_OPERATE_FAIL, true, 1);
                        textBox_DeviceInfo.Text = CInfoStringName.GetInfoString("Device_Target_Disconnected_Info");
                        textBox_DeviceInfo.ForeColor = Color.Red;
                        ThreadWorkFlag = false;
                        return;
                    }
                    //if current time and last-communication-time is big, we think the chip maybe disconnected with atlink;
                    if ((Cur_Time - Last_Target_Time) > 2)
                    {
                        if (m_LinkInterface.GetLinkHandle() == (IntPtr)ShareParameter.ATLink_Open_Faild)
                        {
                            ThreadWorkFlag = false;
                            return;
                        }
                        Byte flag = 0;
                        Byte connState = m_LinkInterface.ATLINKGetTargetConnectState(out flag);
                        if (connState != ShareParameter.RESULT_SUCCESS)
                        {
                            OprationInfoDisplay(CInfoStringName.GetInfoString("Device_Target_Disconnected_Info"), true); 
                            DisConnectOperation(ShareParameter.RESULT_ERROR_OPERATE_FAIL, true, 1);
                            textBox_DeviceInfo.Text = CInfoStringName.GetInfoString("Device_Target_Disconnected_Info");
                            textBox_DeviceInfo.ForeColor = Color.Red;
                            ThreadWorkFlag = false;
                            return;
                        }

                        if (flag == 0)
                        {
                            OprationInfoDisplay(CInfoStringName.GetInfoString("Device_Target_Disconnected_Info"), true); 
                            DisConnectOperation(ShareParameter.RESULT_ERROR_OPERATE_FAIL, true, 1);
                            textBox_DeviceInfo.Text = CInfoStringName.GetInfoString("Device_Target_Disconnected_Info");
                            textBox_DeviceInfo.ForeColor = Color.Red;
                            ThreadWorkFlag = false;
                            return;
                        }
                    }
                }

                // The time is read again so that time spent in the target checks is not counted
                // against the BLE timestamp.
                m_LinkInterface.ATLINKGetCurrentTimeSeconds(out Cur_Time);

                // BLE checks run for LINK_BLE_CONNECTED and LINK_MCU_BLE_CONNECTED. They mirror
                // the target checks, but pass 2 as the last DisConnectOperation argument and write
                // the red message to label_BLE_Status. Last_Target_Time is reused to hold the BLE
                // timestamp.
                if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED) || (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
                {
                    byteFunRet = m_LinkInterface.ATLINKGetLastBLECommunicationTimes(out Last_Target_Time);
                    if (byteFunRet != ShareParameter.RESULT_SUCCESS)
                    {
                        OprationInfoDisplay(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), true);
                        DisConnectOperation(ShareParameter.RESULT_ERROR_OPERATE_FAIL, true, 2);
                        label_BLE_Status.Text = CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info");
                        label_BLE_Status.ForeColor = Color.Red;
                        ThreadWorkFlag = false;
                        return;
                    }
                    //if current time and last-communication-time is big, we think the chip maybe disconnected with atlink;
                    if ((Cur_Time - Last_Target_Time) > 2)
                    {
                        if (m_LinkInterface.GetLinkHandle() == (IntPtr)ShareParameter.ATLink_Open_Faild)
                        {
                            ThreadWorkFlag = false;
                            return;
                        }
                        Byte BLE_connState = 0;
                        Byte BLEconnState = m_LinkInterface.ATLINK_BLE_GetConnectState(out BLE_connState);
                        if (BLEconnState != ShareParameter.RESULT_SUCCESS)
                        {
                            OprationInfoDisplay(CInfoStringName.GetInfoString("Device_Target_Disconnected_Info"), true);
                            DisConnectOperation(ShareParameter.RESULT_ERROR_OPERATE_FAIL, true, 2);
                            label_BLE_Status.Text = CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info");
                            label_BLE_Status.ForeColor = Color.Red;
                            ThreadWorkFlag = false;
                            return;
                        }
                        //BLE DISCONNECTED
                        if (BLE_connState == 0)
                        {
                            OprationInfoDisplay(CInfoStringName.GetInfoString("Device_Target_Disconnected_Info"), true);
                            DisConnectOperation(ShareParameter.RESULT_ERROR_OPERATE_FAIL, true, 2);
                            label_BLE_Status.Text = CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info");
                            label_BLE_Status.ForeColor = Color.Red;
                            ThreadWorkFlag = false;
                            return;
                        }
                    }
                }
                // Reaching this point means every applicable check passed, and the connection
                // state is left unchanged.
                ThreadWorkFlag = false;
            #endregion
        }
        /// <summary>
        /// The tick runs on the UI thread. No check starts for any link type other than "AT-Link",
        /// or while m_OnlineButtonFree or m_updateFWFlag is true.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            //only in MCU_ATLINK connect mode,timer2 is eabled;
            if (ShareParameter.LinkType == "AT-Link")
            {
                //=1,not connected buttonDown;
                if (ShareParameter.m_OnlineButtonFree == true) return;
                if (m_updateFWFlag == true) return;

                if (ThreadWorkFlag == false)
                {
                    Control.CheckForIllegalCrossThreadCalls = false;
                    Thread thrdMultFileData = null;
                    thrdMultFileData = new Thread(ConnectedStatusCheckThread);
                    thrdMultFileData.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    thrdMultFileData.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                    // SetApartmentState has to be called before Start; the check thread runs as
                    // STA.
                    thrdMultFileData.SetApartmentState(ApartmentState.STA);
                    // The flag is set before Start, so a tick arriving before the thread runs
                    // cannot launch a second check.
                    ThreadWorkFlag = true;
                    thrdMultFileData.Start();
                }
            }
        }
        //===============================================================================
        private int ATLinkStatusCheckNoMessage()
        {
            byte returnresult;
            byte stateFlag=0;
            // The method returns 0 when either query fails and 1 when the button-free flag is 1.
            // It also returns 1 when the offline step state is anything other than 1. It returns 2
            // only when the button flag is not 1 and the step state is 1; for example, button flag
            // 0 with step state 1 gives 2.
            returnresult=m_LinkInterface.ATLINKGetButtonFreeState(out stateFlag);
            if (returnresult != ShareParameter.RESULT_SUCCESS)
            {
                return 0;
            }
            else
            {
                if (stateFlag == 1)             //ATLINK BUTTON FREE
                {
                    return 1;                   //atlink,连接成功
                }
                else
                {
                    // stateFlag is reused to hold the second query's result.
                    stateFlag = 0;
                    returnresult=m_LinkInterface.ATLINKGetOfflineStepState(out stateFlag);  //获取离线下载步骤
                    if (returnresult != ShareParameter.RESULT_SUCCESS)
                        return 0;
                    else
                    {
                        if (stateFlag != 1)
                        {
                            return 1;                   //atlink,连接成功
                        }
                    }
                }
                return 2;                               //顺利执行命令返回序列2或3，需要执行复位操作，且连接状态保持
            }         
        }

        //button flash crc click  
        private void button_FlashCRC_Click(object sender, EventArgs e)
        {
            // Only the two MCU states pass, as in the FAP handlers. Unlike those handlers,
            // PreConnect is not called before the dialog opens.
            if ((ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_CONNECTED) && (ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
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

            bool isReadOut = false;

            // The AP mode byte is only read on MCUs that have AP mode; for others, isReadOut stays
            // false. A nonzero byte sets isReadOut to true.
            if (ShareParameter.MCUHaveAPMode(ShareParameter.AT32DeviceSerial))         //判断是否支持APMode模式
            {
                //获取目标芯片是否READOUT加密保护模式
                byte byEnterAPMode = 0;      //default disable

                // If the query fails, the cursor is restored and no dialog opens.
                byte flashRetcode1 = m_LinkInterface.GetSysAPMode_Target(out byEnterAPMode);    //get target chip AP mode set status
                if (flashRetcode1 != ShareParameter.RESULT_SUCCESS)               //get target chip AP mode set status
                {
                    OperationResultErrorInfo(flashRetcode1, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("Info_Operation_Succeed"), true);
                    this.Cursor = Cursors.Arrow;
                    return ;
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                    if (byEnterAPMode == 0)
                        isReadOut = false;
                    else
                        isReadOut = true;
                }
            }

            this.Cursor = Cursors.Arrow;
            // The dialog gets the same m_LinkInterface and is shown modally, so this handler does
            // not return until it is closed.
            FlashCRCForm frm_flashCRC = new FlashCRCForm(m_LinkInterface);
            frm_flashCRC.InitForm(ShareParameter.AT32DeviceSerial,isReadOut);
            frm_flashCRC.ShowDialog(this);
           
        }
    }
}
