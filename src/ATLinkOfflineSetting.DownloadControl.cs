/*
 * Drives the offline-download panel of the settings form and prepares loaded firmware images for
 * it. One group enables or hides parameter controls for the selected MCU. Another starts or
 * cancels offline and button-free downloads through m_CLinkInterface, and saves an encryption key.
 * Each start reads the probe's step state first, then reselects the download project, checks the
 * download-count limit, and only then sends a command. A second group reshapes images: it splits a
 * multi-part file into address-contiguous runs, merges neighbouring files that share a flash
 * sector, and rejects files, SN or MAC addresses that collide with m_listFileInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// Resets the progress bar to an empty continuous 0-of-100 state and clears the percent
        /// label. From a non-UI thread it queues itself onto the UI thread with BeginInvoke
        /// instead. Any exception from BeginInvoke, such as one raised while the form has no
        /// handle, is swallowed, so the reset is then silently dropped.
        /// </summary>
        public void SetPersentProgress()
        {
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetControl(SetPersentProgress));
                }
                catch
                {
                }
            }
            else
            {
                progressBar_Opration.Style = ProgressBarStyle.Continuous;
                progressBar_Opration.Maximum = 100;
                progressBar_Opration.Value = 0;
                label_persent.Text = string.Empty;
            }

        }

        /// <summary>
        /// When the MCU chosen in comboBox_MCUType has no SPIM, every SPIM, destination-address and
        /// remap control is disabled and the remap buttons are hidden, whatever enableFlag says.
        /// Otherwise enableFlag is applied to them, the remap buttons are shown only for some MCUs,
        /// and the flash type can narrow the size box further.
        /// </summary>
        private void EnableSPIMParamDisplay(bool enableFlag)
        {
            if(!MCUHaveSPIM(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                //SPIM
                label_SPIMType.Enabled = false;
                comboBoxFlashType.Enabled = false;
                label_SPIMSize.Enabled = false;
                comboBox_SPIMSize.Enabled = false;

                //Destination Addr
                label_SPIMDA.Enabled = false;
                label10.Enabled = false;
                textBoxFLASHDA.Enabled = false;

                //Remap0
                radioButton_OffLineRemap0.Visible = false;
                radioButton_OffLineRemap1.Visible = false;

                radioButton_OffLineRemap0.Enabled = false;
                radioButton_OffLineRemap1.Enabled = false;

                // The early return also skips the flash-type check at the end, which could
                // otherwise re-enable comboBox_SPIMSize for an MCU without SPIM.
                return;
            }

            //SPIM
            label_SPIMType.Enabled = enableFlag;
            comboBoxFlashType.Enabled = enableFlag;
            label_SPIMSize.Enabled = enableFlag;
            comboBox_SPIMSize.Enabled = enableFlag;

            //Destination Addr
            label_SPIMDA.Enabled = enableFlag;
            label10.Enabled = enableFlag;
            textBoxFLASHDA.Enabled = enableFlag;

            //Remap0
            if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 1) || (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 3)
                || (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A403A_OFFLINE_INDEX)
                || (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 4))
            {
                // This branch covers MCU indices 1, 3, 4 and AT32A403A_OFFLINE_INDEX. Within it,
                // the three device names tested below still hide both remap buttons, but their
                // Enabled state follows enableFlag either way.
                string dtemp = comboBox_MCUDeviceType.Text.ToString();
                if ((dtemp == "AT32F413KCU7-4") || (dtemp == "AT32F413KBU7-4") || (dtemp == "AT32F413TBU7"))
                {
                    radioButton_OffLineRemap0.Visible = false;
                    radioButton_OffLineRemap1.Visible = false;
                }
                else
                {
                    radioButton_OffLineRemap0.Visible = true;
                    radioButton_OffLineRemap1.Visible = true;
                }

                radioButton_OffLineRemap0.Enabled = enableFlag;
                radioButton_OffLineRemap1.Enabled = enableFlag;
            }
            else
            {
                // For every other MCU the remap buttons stay hidden, yet their Enabled state still
                // tracks enableFlag, so a later Visible change would show them in the expected
                // state.
                radioButton_OffLineRemap0.Visible = false;
                radioButton_OffLineRemap1.Visible = false;
                radioButton_OffLineRemap0.Enabled = enableFlag;
                radioButton_OffLineRemap1.Enabled = enableFlag;
            }

            
            // The size box is enabled only for "Common Type1" or "Common Type2"; any other type
            // disables it even though enableFlag is true. The SelectedIndex test comes first
            // because SelectedItem is null when nothing is selected, and then the box keeps the
            // state set above.
            if (enableFlag)
            {
                if (comboBoxFlashType.SelectedIndex == -1)
                    return;
                if (comboBoxFlashType.SelectedItem.ToString() == "Common Type1"
                    || comboBoxFlashType.SelectedItem.ToString() == "Common Type2")
                {
                    comboBox_SPIMSize.Enabled = true;
                }
                else
                {
                    comboBox_SPIMSize.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Toggles the whole MAC group at once. It also sets label_SPIMDA, which
        /// EnableSPIMParamDisplay controls as well, so whichever of the two methods runs last
        /// decides that label's state.
        /// </summary>
        private void EnableMacParamDisplay(bool enableFlag)
        {
            labelWriteAddr.Enabled = enableFlag;
            labelHex.Enabled = enableFlag;
            labelDeviceAddr.Enabled = enableFlag;
            label_SPIMDA.Enabled = enableFlag;
            cbox_AutoIncrease.Enabled = enableFlag;


            textBox_MacAddr.Enabled = enableFlag;
            textBox_Mac1.Enabled = enableFlag;
            textBox_Mac2.Enabled = enableFlag;
            textBox_Mac3.Enabled = enableFlag;
            textBox_Mac4.Enabled = enableFlag;
            textBox_Mac5.Enabled = enableFlag;
            textBox_Mac6.Enabled = enableFlag;

            label1.Enabled = enableFlag;
            label2.Enabled = enableFlag;
            label3.Enabled = enableFlag;
            label4.Enabled = enableFlag;
            label5.Enabled = enableFlag;
        }

        /// <summary>
        /// Toggles the SN address, current-number and step inputs together with their labels.
        /// </summary>
        private void EnableSNParamDisplay(bool enableFlag)
        {
            label_SNAddress.Enabled = enableFlag;
            labeladdr2.Enabled = enableFlag;
            textBox_SNAddr.Enabled = enableFlag;

            label_CurrentSN.Enabled = enableFlag;
            labelcurrentsn2.Enabled = enableFlag;
            textBox_SNNum.Enabled = enableFlag;

            label_SNStep.Enabled = enableFlag;
            labelstep2.Enabled = enableFlag;
            textBox_SNStep.Enabled = enableFlag;

        }

        /// <summary>
        /// Toggles the OTP data checkbox, its file path box and its browse button as one group.
        /// </summary>
        private void EnabledOTPParamDisplay(bool enableFlag)
        {
            checkBox_WriteOTPData.Enabled = enableFlag;
            textBox_OTPDataFile.Enabled =enableFlag;
            button_OpenOTPDataFile.Enabled = enableFlag;
        }
        
        /// <summary>
        /// Refreshes the download-count display for the project selected in
        /// comboBox_DownloadProject. A call from another thread is re-queued with BeginInvoke and
        /// returns at once, so only the UI-thread pass reads the controls.
        /// </summary>
        private void RereadDownloadTimes()
        {
            // Under Mono text set from the monitor thread can break the drawing library.
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetControl(RereadDownloadTimes));
                }
                catch
                {
                }
                return;
            }
            // Index -1 (nothing selected) and the last combo item (the custom entry) both clear
            // the display. So the last item never maps to an entry of m_listProjectPara.
            int tempSelectIndex = comboBox_DownloadProject.SelectedIndex;
            if (tempSelectIndex == -1)
            { //none project selected
                SetDownloadTimeNull();
                return;
            }
            else if (tempSelectIndex == comboBox_DownloadProject.Items.Count - 1)//------------自定义项目
            { //custom project selected
                SetDownloadTimeNull();
                return;
            }

            CODE_PARA tempProjParaTest = new CODE_PARA();
            PROJECTEXTRAINFO tempProjParaExtra = new PROJECTEXTRAINFO();

            #region //原通过获取项目成员变量初始化读取次数控件显示方式，改成增加项目状态的获取接口
            // m_listProjectPara and m_listProjectExtraPara are parallel lists indexed by combo
            // position. If the selected index is past their end, the loop finds nothing and the
            // display is left as it was. A para_valid outside 0xA0 and 0xB0 to 0xBF also updates
            // nothing, but still returns.
            int indexInList = 0;
            for (indexInList = 0; indexInList < m_listProjectPara.Count; indexInList++)
            {
                if (indexInList == tempSelectIndex)
                {
                    tempProjParaTest = m_listProjectPara[indexInList];
                    tempProjParaExtra = m_listProjectExtraPara[indexInList];
                    if (tempProjParaTest.para_valid == 0xA0)
                    {
                        // For 0xA0 the first area position is passed, so code_ListAreaPos must
                        // hold at least one entry here.
                        byte firstpos = tempProjParaExtra.code_ListAreaPos[0];
                        UpdataDownloadTimes(tempProjParaTest.para_valid, firstpos, tempProjParaTest.limited_times);
                    }
                    else if ((tempProjParaTest.para_valid >= 0xB0) && (tempProjParaTest.para_valid <= 0xBF))
                    {
                        // For 0xB0 to 0xBF the number of areas is passed instead. For example,
                        // para_valid 0xB3 with three area positions calls
                        // UpdataDownloadTimes(0xB3, 3, limited_times).
                        byte filecnt = (byte)tempProjParaExtra.code_ListAreaPos.Count;
                        UpdataDownloadTimes(tempProjParaTest.para_valid, filecnt, tempProjParaTest.limited_times);
                    }
                    return;
                }
            }
            #endregion
        }

        /// <summary>
        /// Starts an offline download only after four gates pass in order: the step state can be
        /// read, that state is 1 or 4, a download project can be chosen, and the download-count
        /// limit is not reached. A nonzero code from m_CLinkInterface means failure and is reported
        /// through OperationResultErrorInfo. Returns true only when the begin command itself
        /// returns 0.
        /// </summary>
        private bool OfflineDownloadBegin()
        {
            byte stat_StepBF = 0;
            byte tempresult = 0;

            tempresult = m_CLinkInterface.ATLINKGetOfflineStepState(out stat_StepBF);
            if (tempresult != 0)
            {
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("Info_Operation_Succeed"));
                SetDownloadInfoColor(Color.Red);
                OperationResultErrorInfo(tempresult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return false;
            }

            // Only step states 1 and 4 allow a start; any other value shows the warning and
            // returns without changing anything on the probe.
            if ((stat_StepBF != 1) && (stat_StepBF != 4))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Close_DownloadForm_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            int isel = 0;
            if (UpdataDownloadProject(out isel) == false)
            {
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("No_Invalid_Project_Info"));
                SetDownloadInfoColor(Color.Red);
                MessageBox.Show(CInfoStringName.GetInfoString("No_Invalid_Project_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The combo is switched to the project index that UpdataDownloadProject picked before
            // the count check runs.
            comboBox_DownloadProject.SelectedIndex = isel;

            #region 判断次数上限
            if (DownloadTimesCheck() == false)
            {
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("ATLink_DownloadTimes_Full_Info"));
                SetDownloadInfoColor(Color.Red);
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DownloadTimes_Full_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            #endregion

            // The begin command is sent only after every check passes, so an earlier failure
            // leaves the probe's state untouched.
            tempresult = m_CLinkInterface.ATLINKBeginOfflineDownloadCode();
            if (tempresult != 0)
            {
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("Info_Operation_Succeed"));
                SetDownloadInfoColor(Color.Red);
                OperationResultErrorInfo(tempresult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The result of OfflineDownloadBegin is not used beyond the early return; all user
        /// feedback happens inside it.
        /// </summary>
        private void button_offlineDownloadBegin_Click(object sender, EventArgs e)
        {
            if (OfflineDownloadBegin() == false)
                return;
        }

        /// <summary>
        /// Runs the same gates as OfflineDownloadBegin. Instead of a begin command, it sets the
        /// button-free state to 1 and then shows the programming message. On link errors it does
        /// not set the red text colour the way OfflineDownloadBegin does.
        /// </summary>
        private bool OfflineButtonFreeDownloadBegin()
        {
           byte stat_StepBF = 0;
           byte tempresult = 0;

            tempresult = m_CLinkInterface.ATLINKGetOfflineStepState(out stat_StepBF);
            if (tempresult != 0)
            {
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("Info_Operation_Succeed"));
                OperationResultErrorInfo(tempresult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return false;
            }

            if ((stat_StepBF != 1) && (stat_StepBF != 4))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Close_DownloadForm_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            int isel = 0;
            if (UpdataDownloadProject(out isel) == false)
            {
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("No_Invalid_Project_Info"));
                SetDownloadInfoColor(Color.Red);
                MessageBox.Show(CInfoStringName.GetInfoString("No_Invalid_Project_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            comboBox_DownloadProject.SelectedIndex = isel;

            #region 判断次数上限
            if (DownloadTimesCheck() == false)
            {
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("ATLink_DownloadTimes_Full_Info"));
                SetDownloadInfoColor(Color.Red);
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DownloadTimes_Full_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            #endregion

            tempresult = m_CLinkInterface.ATLINKSetButtonFreeState(1);
            if (tempresult != 0)
            {
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("Info_Operation_Succeed"));
                OperationResultErrorInfo(tempresult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return false;
            }

            SetDownloadProgressInfo(CInfoStringName.GetInfoString("Download_Programming_Info"));
            return true;
        }

        private void button_OfflineButtonFree_Click(object sender, EventArgs e)
        {
            if (OfflineButtonFreeDownloadBegin() == false)
                return;
        }

        /// <summary>
        /// Cancels button-free mode by writing state 0, the counterpart of the 1 written by
        /// OfflineButtonFreeDownloadBegin. It uses the same step-state gate of 1 or 4, and on
        /// success it shows a confirmation and resets the text colour to black.
        /// </summary>
        private void button_Stop_Click(object sender, EventArgs e)
        {
            byte stat_StepBF = 0;
            byte tempresult = m_CLinkInterface.ATLINKGetOfflineStepState(out stat_StepBF);
            if (tempresult != 0)
            {
                OperationResultErrorInfo(tempresult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return;
            }

            if ((stat_StepBF != 1) && (stat_StepBF != 4))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Close_DownloadForm_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            tempresult = m_CLinkInterface.ATLINKSetButtonFreeState(0);
            if (tempresult != 0)
            {
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("Info_Operation_Succeed"));
                OperationResultErrorInfo(tempresult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return;
            }
            MessageBox.Show(CInfoStringName.GetInfoString("ATLink_OfflineBF_Cancel_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            SetDownloadProgressInfo(CInfoStringName.GetInfoString("ATLink_OfflineBF_Cancel_Info"));
            SetDownloadInfoColor(Color.Black);
        }

        /// <summary>
        /// The begin and button-free buttons always share buttonFlag, while the stop button has its
        /// own flag, so callers can enable Stop on its own.
        /// </summary>
        private void EnableDownloadButton(bool buttonFlag, bool stopFlag)
        {
            button_offlineDownloadBegin.Enabled = buttonFlag;
            button_OfflineButtonFree.Enabled = buttonFlag;
            button_Stop.Enabled = stopFlag;
        }

        /// <summary>
        /// Closing is refused while m_SendNewProjectMode is set. Otherwise
        /// m_OfflineStateMonitorMode is cleared, and newth is aborted if it is still running.
        /// </summary>
        private void ATLinkOfflineSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_SendNewProjectMode == true)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Close_DownloadForm_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }
            else
            {
                m_OfflineStateMonitorMode = false;
                // The UI thread pauses for 500 ms between clearing the flag and checking newth. A
                // thread that ended in that window is not aborted.
                Thread.Sleep(500);

                if (newth != null)
                {
                    if (newth.IsAlive)
                    {
                        newth.Abort();
                        newth = null;
                    }
                }
            }
        }

        /// <summary>
        /// A gate for changing probe settings, stricter than the download gates. Button-free mode
        /// must be off (not 1), and the step state must be exactly 1; state 4, which the download
        /// gates accept, is refused here.
        /// </summary>
        private bool ATLinkStatusCheck()
        {
            byte stat_StepBF = 0, buttonFree = 0;
            #region 判断按键脱机模式
            byte tempResult = m_CLinkInterface.ATLINKGetButtonFreeState(out buttonFree);
            if (tempResult != 0)
            {
                OperationResultErrorInfo(tempResult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return false;
            }

            if (buttonFree == 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_ButtonFree_Mode_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
            }
            #endregion

            #region 获取ATLink运行状态时判断处于烧录准备状态
            tempResult = m_CLinkInterface.ATLINKGetOfflineStepState(out stat_StepBF);
            if (tempResult != 0)
            {
                OperationResultErrorInfo(tempResult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return false;
            }
            if (stat_StepBF != 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_BUSY_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Saves the encryption key in order: status check, user confirmation, validation, then the
        /// send. Cancelling the confirmation or failing validation returns before anything is sent
        /// to the probe.
        /// </summary>
        private void button_SaveEncKey_Click(object sender, EventArgs e)
        {
            if (ATLinkStatusCheck() == false)
                return;

            if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_CodeNum_Modify_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            string keytemp = textBox_key.Text;
            byte[] ba = null;
            // Accepts 6 to 24 characters, which IsLettersAndNumbers must then pass; an empty box
            // fails the first test.
            if (string.IsNullOrEmpty(keytemp) || (keytemp.Length < 6) || (keytemp.Length > 24))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Encryption_Key_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                if (ShareParameter.IsLettersAndNumbers(keytemp) == false)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Encryption_Key_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // Encoding.Default uses the system code page, so a key of ASCII letters and digits
            // such as "abc123" becomes 6 bytes, and ba.Length is sent as the key length.
            ba = Encoding.Default.GetBytes(keytemp);

            byte tempResult = m_CLinkInterface.ATLINKSetEncKey(ba.Length, ba);
            if (tempResult != 0)
            {
                OperationResultErrorInfo(tempResult, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                return;
            }
            // InitDlg runs after a successful save and before the success message is shown.
            InitDlg();
            MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info")
                , MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 多文件之间的同Sector的多Part整合
        /// </summary>
        /// <param name="tmpListFileInfo"></param>
        private void MultiPartHexSameSectorCombine(List<FileInfo> tmpListFileInfo)
        {
            // Walks neighbouring pairs in list order, comparing the sector of file i's last byte
            // with the sector of file i+1's first byte. Files are therefore expected to be sorted
            // by ascending address, because BinCombine subtracts the first file's end from the
            // second's start. Lists of zero or one file are left unchanged.
            if (tmpListFileInfo.Count <= 1)
                return;
            List<FileInfo> tmpListNfileinfo = new List<FileInfo>();
            // The sector size comes from GetFlashSectorSize and the memory range from
            // GetBootMemoryInfo for the selected MCU. Both are passed to FlashGetSectorIndex so
            // the two addresses are measured the same way.
            int SectorSize = GetFlashSectorSize();
            uint Memo_base=0;
            uint Memo_size=0;
            GetBootMemoryInfo(GetMCUIndexFromSerialsName(comboBox_MCUType.Text),out Memo_base,out Memo_size);
            for (int i = 0; i < tmpListFileInfo.Count-1; i++)
            {
                FileInfo fileInfo1 = tmpListFileInfo[i];
                FileInfo fileInfo2 = tmpListFileInfo[i + 1];
                int SectorIdx1 = 0;
                int SectorIdx2 = 0;
                // Each file needs at least one part, since the last part's end and the first
                // part's start are read directly.
                uint tempLimitAddr = fileInfo1.partInfo[fileInfo1.partInfo.Count-1].PartEndAddress;
                uint tempLimitAddr2 = fileInfo2.partInfo[0].PartStartAddress;
                SectorIdx1 = ShareParameter.FlashGetSectorIndex(tempLimitAddr, SectorSize, Memo_base, Memo_size);
                SectorIdx2 = ShareParameter.FlashGetSectorIndex(tempLimitAddr2, SectorSize, Memo_base, Memo_size);
                if ((SectorIdx1 == SectorIdx2))
                {
                    FileInfo fileinfotemp = BinCombine(fileInfo1, fileInfo2);
                    tmpListFileInfo[i] = fileinfotemp;
                    tmpListFileInfo.RemoveAt(i + 1);
                    // After a merge the next file is removed, and stepping i back compares the
                    // merged file with its new neighbour, so three or more files in one sector
                    // fold into one.
                    i--;
                }
            }

        }

        /// <summary>
        /// BIN整合
        /// </summary>
        /// <param name="tmpFileInfo1"></param>
        /// <param name="tmpFileInfo2"></param>
        /// <returns></returns>
        private FileInfo BinCombine(FileInfo tmpFileInfo1, FileInfo tmpFileInfo2)
        {
            // Builds one contiguous image: file 1's parts packed back to back, a gap of AddSize
            // bytes, then file 2's parts. For example, file 1 ending at 0x080000FF with FileSize
            // 0x100 and file 2 starting at 0x08000180 with FileSize 0x80 give AddSize 0x180 - 0xFF
            // - 1 = 0x80 and AllSize 0x200. Offsets match addresses only when each file's parts
            // are contiguous and FileSize equals the sum of its PartSize values.
            uint OneSize = (uint)tmpFileInfo1.FileSize;
            uint TwoSize = (uint)tmpFileInfo2.FileSize;
            uint AddSize = tmpFileInfo2.partInfo[0].PartStartAddress - tmpFileInfo1.partInfo[tmpFileInfo1.partInfo.Count - 1].PartEndAddress - 1;
            uint AllSize = OneSize + AddSize + TwoSize;
            byte[] ba = new byte[AllSize];
            for (int i = 0; i < ba.Length; i++)
                ba[i] = 0xFF;
            int cnt = 0;
            for (int i = 0; i < tmpFileInfo1.partInfo.Count; i++)
            {
                for(int j=0;j<tmpFileInfo1.partInfo[i].PartSize;j++)
                {
                    ba[cnt++]=tmpFileInfo1.partInfo[i].pData[j];
                }
            }
            // Moving cnt forward leaves the gap bytes at 0xFF and places file 2 at its address
            // offset from file 1's start.
            cnt += (int)AddSize;
            for (int i = 0; i < tmpFileInfo2.partInfo.Count; i++)
            {
                for(int j=0;j<tmpFileInfo2.partInfo[i].PartSize;j++)
                {
                    ba[cnt++] = tmpFileInfo2.partInfo[i].pData[j];
                }
            }

            cnt = 0;
            uint addrtemp = tmpFileInfo1.StartAddress;
            int bafileSum = 0;
            FileInfo fileinfo = new FileInfo();
            fileinfo.partInfo = new List<HEXFILEPARTINFO>();
            // Re-splits the image into 64 KiB parts starting at file 1's StartAddress, with the
            // last part taking the remainder. For example, 0x18000 bytes give PartCount 2: one
            // part of 0x10000 at the start address and one of 0x8000 at start + 0x10000.
            int PartCount = ba.Length / (0x10000)+1;
            for (uint i = 0; i < PartCount; i++)
            {
                HEXFILEPARTINFO tempHEXPARTInfo = new HEXFILEPARTINFO();
                tempHEXPARTInfo.PartChecksum = 0;
                if (i + 1 == PartCount)//最后一段
                {
                    tempHEXPARTInfo.PartStartAddress = addrtemp+(uint)65536*i;
                    tempHEXPARTInfo.PartSize = ba.Length%65536;
                    tempHEXPARTInfo.PartEndAddress = (uint)(tempHEXPARTInfo.PartStartAddress + tempHEXPARTInfo.PartSize - 1);

                    for (int j = 0; j < tempHEXPARTInfo.PartSize; j++)
                    {
                        tempHEXPARTInfo.pData[j] = ba[i * 65536 + j];
                        // Checksums are plain sums of byte values, 0xFF padding included, kept per
                        // part and for the whole file in int fields.
                        tempHEXPARTInfo.PartChecksum += ba[i * 65536 + j];
                        bafileSum += ba[i * 65536 + j];
                    }
                    fileinfo.partInfo.Add(tempHEXPARTInfo);
                }
                else
                {
                    tempHEXPARTInfo.PartStartAddress = addrtemp + (uint)65536 * i;
                    tempHEXPARTInfo.PartSize = 65536;
                    tempHEXPARTInfo.PartEndAddress = (uint)(tempHEXPARTInfo.PartStartAddress + tempHEXPARTInfo.PartSize -1);

                    for (int j = 0; j < tempHEXPARTInfo.PartSize; j++)
                    {
                        tempHEXPARTInfo.pData[j] = ba[i * 65536 + j];
                        tempHEXPARTInfo.PartChecksum += ba[i * 65536 + j];
                        bafileSum += ba[i * 65536 + j];
                    }
                    fileinfo.partInfo.Add(tempHEXPARTInfo);
                }
            }

            // Path, load type and start address come from file 1, so the merged image is labelled
            // as the first file. The finished FileInfo is passed by ref to CheckFileInMemoPos
            // before it is returned.
            fileinfo.FilePath = tmpFileInfo1.FilePath;
            fileinfo.LoadFileType = tmpFileInfo1.LoadFileType;
            fileinfo.Filechecksum = bafileSum;
            fileinfo.StartAddress = tmpFileInfo1.StartAddress;
            fileinfo.FileSize = ba.Length;
            ShareParameter.CheckFileInMemoPos(ref fileinfo);
            return fileinfo;
        }

        /// <summary>
        /// Splits one multi-part file into runs of address-contiguous parts and appends each run to
        /// tmpListFileInfo as a separate FileInfo, with its own size and checksum sums. For
        /// example, parts at 0x08000000 (size 0x10000), 0x08010000 (size 0x100) and 0x08020000 give
        /// two files: the first two parts together, then the third. A null list returns at once; a
        /// file with no parts is not handled, because partInfo[0] is read.
        /// </summary>
        private void MultiPartHexToMultiBin(FileInfo tempfileinfo, List<FileInfo> tmpListFileInfo)
        {
            if (tmpListFileInfo == null)
                return;
            uint addtempfirst = 0;
            uint addtemp = 0;
            int DataFileSum = 0;
            int DataChecksum = 0;
            addtempfirst = tempfileinfo.partInfo[0].PartStartAddress;
            FileInfo TMPfileinfo = new FileInfo();
            TMPfileinfo.partInfo = new List<HEXFILEPARTINFO> { };
            for (int i = 0; i < tempfileinfo.partInfo.Count; i++)
            {
                HEXFILEPARTINFO temp = new HEXFILEPARTINFO();
                temp.PartStartAddress = tempfileinfo.partInfo[i].PartStartAddress;
                temp.PartEndAddress = tempfileinfo.partInfo[i].PartEndAddress;
                temp.PartSize = tempfileinfo.partInfo[i].PartSize;

                // Copies only the first PartSize bytes of the source part's buffer into the new
                // part's buffer.
                Array.Copy(tempfileinfo.partInfo[i].pData, temp.pData, tempfileinfo.partInfo[i].PartSize);
       
                temp.PartChecksum = tempfileinfo.partInfo[i].PartChecksum;
                DataChecksum += tempfileinfo.partInfo[i].PartChecksum;
                DataFileSum += (tempfileinfo.partInfo[i].PartSize);
                TMPfileinfo.partInfo.Add(temp);
                // The last part always closes the current run and leaves the loop. This test comes
                // before the contiguity test, so partInfo[i + 1] is never read past the end.
                if (i + 1 == tempfileinfo.partInfo.Count)
                {
                    TMPfileinfo.Filechecksum = DataChecksum;
                    TMPfileinfo.FileSize = DataFileSum;
                    DataFileSum = 0;
                    DataChecksum = 0;
                    TMPfileinfo.StartAddress = TMPfileinfo.partInfo[0].PartStartAddress;
                    TMPfileinfo.FilePath = tempfileinfo.FilePath;
                    TMPfileinfo.LoadFileType = tempfileinfo.LoadFileType;
                    ShareParameter.CheckFileInMemoPos(ref TMPfileinfo);
                    tmpListFileInfo.Add(TMPfileinfo);
                    break;
                }

                // A run continues only when start + size equals the next start exactly. A gap, or
                // an overlap (which wraps as uint to a nonzero value), closes the run and starts a
                // new FileInfo.
                if ((tempfileinfo.partInfo[i].PartStartAddress + tempfileinfo.partInfo[i].PartSize
                    - tempfileinfo.partInfo[i + 1].PartStartAddress) != 0)
                {
                    TMPfileinfo.Filechecksum = DataChecksum;
                    TMPfileinfo.FileSize = DataFileSum;
                    DataFileSum = 0;
                    DataChecksum = 0;
                    TMPfileinfo.StartAddress = TMPfileinfo.partInfo[0].PartStartAddress;
                    TMPfileinfo.FilePath = tempfileinfo.FilePath;
                    TMPfileinfo.LoadFileType = tempfileinfo.LoadFileType;
                    ShareParameter.CheckFileInMemoPos(ref TMPfileinfo);
                    tmpListFileInfo.Add(TMPfileinfo);

                    TMPfileinfo = new FileInfo();
                    TMPfileinfo.partInfo = new List<HEXFILEPARTINFO> { };
                    addtemp = tempfileinfo.partInfo[i].PartEndAddress;
                    addtempfirst = tempfileinfo.partInfo[i + 1].PartStartAddress;
                }


            }
        }

        /// <summary>
        /// Two checks in order: any byte overlap with files already in m_listFileInfo, then a
        /// shared-sector check against tmpListFileInfo, with -1 passed through. Each failure shows
        /// a warning naming the conflicting file's LoadFileType and returns false; true means both
        /// checks passed.
        /// </summary>
        private bool MultiFileDownloadAddrCheck(FileInfo newFileInfo, List<FileInfo> tmpListFileInfo)
        {
            bool bret = false;
            string filename = string.Empty;
            bret = MultiFileDownloadAddrClashCheck(newFileInfo, out filename);
            if (bret == false)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("MultiFile_Address_Same_Info") + filename,
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            bret = MultiFileDownloadAddrSectorClashCheck(newFileInfo, tmpListFileInfo, out filename, -1);
            if (bret == false)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("MultiFile_AddressSector_Same_Info") + filename + " / "+newFileInfo.LoadFileType,
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        private bool MultiFileDownloadAddrClashCheck(FileInfo newFileInfo, out string fileName)
        {
            fileName = string.Empty;
            uint a1 = 0, a2 = 0, a3 = 0, a4 = 0;
            if (this.m_listFileInfo == null)
                return true;
            // Compares every part of every loaded file with every part of the new file and stops
            // at the first clash. For example, an existing part 0x08000000 to 0x08000FFF clashes
            // with a new part starting at 0x08000FFF, but not with one starting at 0x08001000. A
            // null m_listFileInfo means there is nothing to clash with.
            for (int i = 0; i < m_listFileInfo.Count; i++)
            {
                FileInfo temp1 = m_listFileInfo[i];
                for (int j = 0; j < temp1.partInfo.Count; j++)
                {
                    a1 = temp1.partInfo[j].PartStartAddress;
                    a2 = temp1.partInfo[j].PartEndAddress;
                    for (int k = 0; k < newFileInfo.partInfo.Count; k++)
                    {
                        a3 = newFileInfo.partInfo[k].PartStartAddress;
                        a4 = newFileInfo.partInfo[k].PartEndAddress;
                        // Counts as a clash if either end of a new part falls inside an existing
                        // part, with both ends inclusive. A new part that fully covers an existing
                        // one also counts.
                        if (a3 >= a1 && a3 <= a2)
                        {
                            fileName = temp1.LoadFileType;
                            return false;
                        }
                        if ((a4 >= a1 && a4 <= a2) || (a3 < a1 && a4 > a2))
                        {
                            fileName = temp1.LoadFileType;
                            return false;
                        }

                    }
                }

            }
            return true;
        }

        /// <summary>
        /// 检查SN所占扇区是否有保护烧录文件区域，如果有，提示覆盖 
        /// </summary>
        /// <param name="SNAddress"></param>
        /// <returns></returns>
        public bool SNDownloadAddrSectorClashCheck(uint SNAddress)
        {
            // Returns false when a sector the 4-byte SN touches is also needed by a loaded file,
            // and true otherwise. The sector size is taken as 2048 bytes, or 1024 when
            // FlashSizeList gives less than 0x40000: a 0x20000-byte device uses 1024, a
            // 0x40000-byte one uses 2048. Both MCU and device must be selected, since
            // SelectedIndex indexes FlashSizeList directly.
            int defaultsize = 2048;     //默认大扇区大小
            uint flashsize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
            if (flashsize < 0x40000)
                defaultsize = 1024;     //小Flash&小扇区
            uint BootMemo_base = 0;
            uint BootMemo_size = 0;
            GetBootMemoryInfo(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), out BootMemo_base, out BootMemo_size);
            // Checking the sector of the first byte and of the fourth byte catches an SN that
            // straddles a sector boundary.
            uint LimitAddrMin = SNAddress + 4 - 1;

            int minIdx = ShareParameter.FlashGetSectorIndex(SNAddress, defaultsize, BootMemo_base, BootMemo_size);
            int maxIdx = ShareParameter.FlashGetSectorIndex(LimitAddrMin, defaultsize, BootMemo_base, BootMemo_size);
            for (int i = 0; i < m_listFileInfo.Count; i++)
            {
                // GetNecessarySectorIndex lists the sectors each loaded file occupies, and a match
                // on either SN sector ends the check with false.
                int[] tempSecIdx = ShareParameter.GetNecessarySectorIndex(m_listFileInfo[i], defaultsize, BootMemo_base, BootMemo_size);
                for (int j = 0; j < tempSecIdx.Length; j++)
                {
                    if (tempSecIdx[j] == minIdx)
                    {
                        return false;
                    }
                    if (tempSecIdx[j] == maxIdx)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 检查MAC地址所占扇区是否与烧录文件区域冲突，如果有，返回否。
        /// </summary>
        /// <param name="MacAddress"></param>
        /// <returns></returns>
        public bool MacDownloadAddrSectorClashCheck(uint MacAddress)
        {
            // Same rule as SNDownloadAddrSectorClashCheck, applied to MacAddress: false when a
            // loaded file needs a sector that the checked bytes touch.
            int defaultsize = 2048;     //默认大扇区大小
            uint flashsize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
            if (flashsize < 0x40000)
                defaultsize = 1024;     //小Flash&小扇区
            uint BootMemo_base = 0;
            uint BootMemo_size = 0;
            GetBootMemoryInfo(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), out BootMemo_base, out BootMemo_size);
            // Only the sectors of the byte at MacAddress and of the byte three above it are
            // compared with each file's sectors.
            uint LimitAddrMin = MacAddress + 4 - 1;

            int minIdx = ShareParameter.FlashGetSectorIndex(MacAddress, defaultsize, BootMemo_base, BootMemo_size);
            int maxIdx = ShareParameter.FlashGetSectorIndex(LimitAddrMin, defaultsize, BootMemo_base, BootMemo_size);
            for (int i = 0; i < m_listFileInfo.Count; i++)
            {
                int[] tempSecIdx = ShareParameter.GetNecessarySectorIndex(m_listFileInfo[i], defaultsize, BootMemo_base, BootMemo_size);
                for (int j = 0; j < tempSecIdx.Length; j++)
                {
                    if (tempSecIdx[j] == minIdx)
                    {
                        return false;
                    }
                    if (tempSecIdx[j] == maxIdx)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
