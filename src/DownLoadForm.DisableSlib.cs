/*
 * Writes user system data to the target through m_CLinkInterface and reads it back to check it,
 * and disables the slib on a worker thread. It also wires the form's option controls to each other
 * and pushes status and progress to the label and progress bar from any thread. Both write methods
 * copy m_UserSystemData, adjust the first byte, call WriteUserSystemDataCheck, and then either
 * compare a ReadUserSystemData readback or query IsAccessProtected. The slib path runs in a fixed
 * order: button_DisableSlib_Click validates m_SlibStaus and the password, then starts
 * DisableSlibThread. That thread calls DisableSlibFunction, which dispatches on
 * ShareParameter.AT32DeviceSerial, and then rereads the status through GetSlibStatus.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Linq;

namespace MivoNia
{
    public partial class DownLoadForm : Form
    {
        /// <summary>
        /// Writes a derived copy of m_UserSystemData in which byte 0 is 0xa5 and every byte is 0xff
        /// except indexes 8 and 16 to 23, which keep their loaded values. For a 2048-byte buffer
        /// this keeps 9 loaded bytes, sets 1 byte to 0xa5 and sets the other 2038 to 0xff. Success
        /// also needs a readback that matches that copy.
        /// </summary>
        public bool WriteUserSystemDataToDevice_SPIMKEY_EOPBO()
        {
            if (m_CLinkInterface == null)
            {
                return false;
            }
            else
            {
                if (m_UserSystemData == null)
                    return false;
                // Bounds the readback comparison below; it can be shorter than the buffer, so
                // bytes past this count are written but never compared.
                int UserSystemDataLength = CUserSystemData.GetUserSystemDataLength(ShareParameter.AT32DeviceSerial);
                byte[] systemData_temp = new byte[m_UserSystemData.Length];
                // Works on a copy so the loaded m_UserSystemData stays unchanged for later writes.
                Array.Copy(m_UserSystemData, systemData_temp, m_UserSystemData.Length);
                systemData_temp[0] = 0xa5;
                for (int i = 1; i < systemData_temp.Length; i++)
                {
                    if ((i == 8) || ((i >= 16) && (i <= 23)))
                    {
                        continue;
                    }
                    else
                        systemData_temp[i] = 0xff;
                }
                // A failed write returns before any readback is attempted.
                if (m_CLinkInterface.WriteUserSystemDataCheck(ShareParameter.AT32DeviceSerial, systemData_temp) == false)
                    return false;
                // The readback buffer is always 2048 bytes, so the length test below passes only
                // when m_UserSystemData is also exactly 2048 bytes long.
                byte[] presentData = new byte[2048];
                if (m_CLinkInterface.ReadUserSystemData(ShareParameter.AT32DeviceSerial, presentData) == true)
                {
                    if (presentData.Length != systemData_temp.Length)
                        return false;
                    for (int i = 0; i < UserSystemDataLength; i++)
                    {
                        // On AT32F435 and AT32F437 the readback bytes at indexes 36 and 37 are
                        // excluded from the comparison, so a difference there does not fail the
                        // check.
                        if (((ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435) || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437)) && ((i == 36) || (i == 37)))
                        {
                            continue;
                        }
                        else if (systemData_temp[i] != presentData[i])
                            return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Writes m_UserSystemData with byte 0 possibly replaced according to FAPLevel and
        /// exceptFAP, and then verifies the result in one of two ways. If byte 0 ends up 0xa5 (the
        /// same value as 165), the data is read back and compared. For any other value, success
        /// depends on the device reporting access-protection level 1 or 2. m_UserSystemData is
        /// dereferenced without a null check, so it must be loaded before this is called.
        /// </summary>
        public bool WriteUserSystemDataToDevice(int FAPLevel, bool exceptFAP = false)
        {
            if (m_CLinkInterface == null)
            {
                return false;
            }
            else
            {
                int UserSystemDataLength = CUserSystemData.GetUserSystemDataLength(ShareParameter.AT32DeviceSerial);
                byte[] systemData_temp = new byte[m_UserSystemData.Length];
                Array.Copy(m_UserSystemData, systemData_temp, m_UserSystemData.Length);
                // FAPLevel 0 or below leaves the file's byte 0 as loaded. For example, with
                // FAPLevel 2 on an MCU that has level 2 and a loaded byte 0 of 0xa5, byte 0
                // becomes 0xcc and the protection-status branch is taken.
                if (FAPLevel > 0)
                {
                    if (ShareParameter.MCUHaveFAPLevel2(ShareParameter.AT32DeviceSerial) == true)
                    {
                        // A loaded 0xcc is kept even when FAPLevel is 1, so the level can be
                        // raised here but not lowered.
                        if (systemData_temp[0] != 0xcc)
                        {
                            if (FAPLevel == 1)
                            { systemData_temp[0] = 255; }
                            else if (FAPLevel == 2)
                            { systemData_temp[0] = 0xcc; }
                        }
                    }
                    else
                    {
                        // MCUs without level 2 always get 255 when any positive FAPLevel is asked
                        // for, including 2.
                        systemData_temp[0] = 255;
                    }
                }
                // exceptFAP overrides every choice above, so the write always takes the
                // readback-compare branch.
                if (exceptFAP == true)
                {
                    systemData_temp[0] = 0xa5;
                }
                if (systemData_temp[0] == 165)
                {
                    if (m_CLinkInterface.WriteUserSystemDataCheck(ShareParameter.AT32DeviceSerial, systemData_temp) == false)
                        return false;
                    byte[] readbackSystemData = new byte[2048];
                    if (m_CLinkInterface.ReadUserSystemData(ShareParameter.AT32DeviceSerial, readbackSystemData) == true)
                    {
                        if (readbackSystemData.Length != systemData_temp.Length)
                            return false;
                        // Uses the same comparison rule as the other write method: it stops at
                        // UserSystemDataLength and skips indexes 36 and 37 on AT32F435/AT32F437.
                        for (int i = 0; i < UserSystemDataLength; i++)
                        {
                            if (((ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435) || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437)) && ((i == 36) || (i == 37)))
                            {
                                continue;
                            }
                            else if (systemData_temp[i] != readbackSystemData[i])
                                return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (m_CLinkInterface.WriteUserSystemDataCheck(ShareParameter.AT32DeviceSerial, systemData_temp) == false)
                        return false;
                    MCUSERIALS mcuSerial = ShareParameter.AT32DeviceSerial;
                    // For 0xcc on MCUs where ShareParameter.MCUFAPLevel2CanNotDisable is true, a
                    // successful write is taken as success without querying the protection state.
                    if ((systemData_temp[0] == 0xcc) && ShareParameter.MCUFAPLevel2CanNotDisable(mcuSerial))
                    {
                        return true;
                    }
                    else
                    {
                        int FAPLevel_temp = 0;
                        byte byteResult;
                        // A non-zero byte from IsAccessProtected means the query itself failed,
                        // and the method returns false whatever FAPLevel_temp holds.
                        byteResult = m_CLinkInterface.IsAccessProtected(out FAPLevel_temp, ShareParameter.AT32DeviceSerial);
                        if (byteResult != 0)
                            return false;
                        if ((FAPLevel_temp == 1) || (FAPLevel_temp == 2))
                        {
                            return true;
                        }
                        else
                            return false;
                    }
                }
                // Reached only from the 0xa5 branch after every compared byte matched.
                return true;
            }
        }
        /// <summary>
        /// Returns the byte from ShowResultEvent3 unchanged, after a fixed 500 ms pause on the
        /// calling thread.
        /// </summary>
        private byte EraseFlash(int eraseflag)
        {
            byte blResult = ShowResultEvent3(eraseflag);
            Thread.Sleep(500);
            return blResult;
        }

        /// <summary>
        /// Sets both the form's m_CancelFlag and the interface's cancel flag, then reports the
        /// cancel in the status label and as a timestamped log line. The interface flag is cleared
        /// again in DownLoadForm_FormClosing when the form is allowed to close.
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            m_CancelFlag = true;
            m_CLinkInterface.SetCancelFlag(true);
            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("ATLink_Operation_Canceling_Info"));
            string showinfo = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("ATLink_Operation_Canceling_Info") + "\r\n\r\n";
            ShowResultEvent5(showinfo);
        }
        /// <summary>
        /// m_WriteSNFlag is updated before the download-position, erase-type and option-enable
        /// refreshes run, in the same order that textBox_SNAddr_TextChanged uses.
        /// </summary>
        private void cbox_writeSN_CheckedChanged(object sender, EventArgs e)
        {
            if (cbox_writeSN.Checked)
            {
                WriteSNInit(true);
            }
            else
            {
                WriteSNInit(false);
            }
            m_WriteSNFlag = cbox_writeSN.Checked;
            UpdateDownloadPositionFlag();
            EraseTypeSet();
            OptionsEnableControl();
        }
        /// <summary>
        /// Enables or disables all nine serial-number controls (the address, step and
        /// current-number labels and text boxes) together.
        /// </summary>
        private void WriteSNInit(bool flag)
        {
            this.labeladdr1.Enabled = flag;
            labeladdr2.Enabled = flag;
            textBox_SNAddr.Enabled = flag;
            labelstep1.Enabled = flag;
            labelstep2.Enabled = flag;
            textBox_SNStep.Enabled = flag;
            labelcurrentsn1.Enabled = flag;
            labelcurrentsn2.Enabled = flag;
            textBox_SNNum.Enabled = flag;
        }
        /// <summary>
        /// Runs only after a close that DownLoadForm_FormClosing did not cancel, so values are
        /// never saved while a download is blocking the close.
        /// </summary>
        private void DownLoadForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveComponentValue();
        }
        /// <summary>
        /// The group box, the path box and the browse button follow the checkbox together. The run
        /// option is then re-evaluated, because checkBox_runCanBeEnable looks at this checkbox.
        /// </summary>
        private void cbox_writeUserSystemData_CheckedChanged(object sender, EventArgs e)
        {
            if (cbox_writeUserSystemData.Checked == true)
            {
                groupBox4.Enabled = true;
                txt_UserSystemDataFile.Enabled = true;
                btn_OpenUserSystemDataFile.Enabled = true;
            }
            else
            {
                groupBox4.Enabled = false;
                txt_UserSystemDataFile.Enabled = false;
                btn_OpenUserSystemDataFile.Enabled = false;
            }
            checkBox_runCanBeEnable();
        }
        /// <summary>
        /// Shortens a path for display, as ShareParameter.FilePathLengthProcess does for the other
        /// dialogs.
        /// </summary>
        public string FilePathLengthProcess(string filePath, int maxLen)
        {
            return ShareParameter.FilePathLengthProcess(filePath, maxLen);
        }
        /// <summary>
        /// The filter lists "All Files" first, so it is the default selection. The chosen file is
        /// parsed straight into the m_UserSystemData buffer.
        /// </summary>
        private void btn_OpenUserSystemDataFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All FIles(*.*)|*.*|Bin Files(*.bin)|*.bin|Hex Files(*.hex)|*.hex";

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // On a failed load the display is cleared, but
                // ShareParameter.DownloadUserSystemDataFilePath keeps its previous value. The
                // early return also skips checkBox_runCanBeEnable.
                if (ReadUserSystemDataFromFile_ForDownload(openFileDialog.FileName, ShareParameter.AT32DeviceSerial, m_UserSystemData) != true)
                {
                    txt_UserSystemDataFile.Text = string.Empty;
                    return;
                }

                // The full path is stored while the text box shows a copy shortened to
                // UserSystemData_PATH_MAXLEN. The two mouse handlers below swap between these
                // forms.
                ShareParameter.DownloadUserSystemDataFilePath = openFileDialog.FileName;
                txt_UserSystemDataFile.Text = FilePathLengthProcess(ShareParameter.DownloadUserSystemDataFilePath, UserSystemData_PATH_MAXLEN);
            }
            // Also runs when the dialog is cancelled, so the run option reflects the currently
            // stored path.
            checkBox_runCanBeEnable();
        }

        /// <summary>
        /// Clicking shows the full stored path; leaving the box puts the shortened form back.
        /// </summary>
        private void txt_UserSystemDataFile_MouseClick(object sender, MouseEventArgs e)
        {
            txt_UserSystemDataFile.Text = ShareParameter.DownloadUserSystemDataFilePath;
        }

        private void txt_UserSystemDataFile_MouseLeave(object sender, EventArgs e)
        {
            txt_UserSystemDataFile.Text = FilePathLengthProcess(ShareParameter.DownloadUserSystemDataFilePath, UserSystemData_PATH_MAXLEN);
        }

        /// <summary>
        /// Checks the path in three steps: it must be non-empty, the file must exist, and it must
        /// parse into the caller's buffer. Each failure shows a warning box and writes a
        /// timestamped log line. The empty-path and missing-file cases share one message key. The
        /// buffer is filled in place, so the caller passes the array it wants loaded.
        /// </summary>
        public bool ReadUserSystemDataFromFile_ForDownload(string filePath, MCUSERIALS MCU_Serials, byte[] UserSystemData)
        {
            if (string.IsNullOrEmpty(filePath) == true)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Path_Error"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                string showinfo = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Path_Error") + "\r\n\r\n";
                ShowResultEvent5(showinfo);
                return false;
            }
            if (File.Exists(filePath) == false)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Path_Error"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                string showinfo = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Path_Error") + "\r\n\r\n";
                ShowResultEvent5(showinfo);
                return false;
            }
            if (CUserSystemData.ReadUserSystemDataFromFile(filePath, UserSystemData) == false)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Failed"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                string showinfo = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Failed") + "\r\n\r\n";
                ShowResultEvent5(showinfo);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Called from worker threads as well as the UI thread. Off the UI thread the update is
        /// queued with BeginInvoke and this call returns before the label changes. An exception
        /// from BeginInvoke, for example once the window handle is gone, is swallowed and the
        /// update is dropped.
        /// </summary>
        public void SetOprationInfo(string str)
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new ATLinkOfflineSetting.dSetOprationInfo(SetOprationInfo), str);
                }
                catch { }
            }
            else
            {
                label_OperationInfo.Text = str;
            }
        }
        public void SetOprationInfoColor(Color tc)
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new ATLinkOfflineSetting.dSetInfoColor(SetOprationInfoColor), tc);
                }
                catch { }
            }
            else
            {
                label_OperationInfo.ForeColor = tc;
            }
        }

        /// <summary>
        /// Maximum is assigned before Value, because WinForms rejects a Value outside Minimum to
        /// Maximum. The label shows current followed by "%" whatever total is, so it is a true
        /// percentage only when total is 100. For example, total 200 and current 50 shows "50%"
        /// while the bar is a quarter full.
        /// </summary>
        public void SetProgress(int total, int current)
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new ATLinkOfflineSetting.dSetProgress(SetProgress), total, current);
                }
                catch { }
            }
            else
            {
                progressBar_Opration.Maximum = total;
                progressBar_Opration.Value = current;
                label_persent.Text = current.ToString() + "%";
            }
        }
        /// <summary>
        /// Switches to an indeterminate marquee bar with an empty percentage label, for operations
        /// that report no step count.
        /// </summary>
        public void SetAllProgress()
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new ATLinkOfflineSetting.dSetControl(SetAllProgress));
                }
                catch { }
            }
            else
            {
                progressBar_Opration.Style = ProgressBarStyle.Marquee;
                label_persent.Text = string.Empty;
            }
        }
        /// <summary>
        /// Returns to a continuous 0-to-100 bar at zero, ready for SetProgress calls with total
        /// 100.
        /// </summary>
        public void SetPersentProgress()
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new ATLinkOfflineSetting.dSetControl(SetPersentProgress));
                }
                catch { }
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
        /// Because these setters post with BeginInvoke in call order, a finish posted after earlier
        /// progress updates is applied last on the UI thread.
        /// </summary>
        public void SetFinishedProgress()
        {
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new ATLinkOfflineSetting.dSetControl(SetFinishedProgress));
                }
                catch { }
            }
            else
            {
                progressBar_Opration.Style = ProgressBarStyle.Continuous;
                progressBar_Opration.Maximum = 100;
                progressBar_Opration.Value = 100;
                label_persent.Text = "100%";
            }
        }
        /// <summary>
        /// While m_DownloadFlag is true the close is refused with a warning. Otherwise the
        /// interface's cancel flag is reset before the form closes.
        /// </summary>
        private void DownLoadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_DownloadFlag == true)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Close_DownloadForm_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                e.Cancel = true;
            }
            else
            {
                m_CLinkInterface.SetCancelFlag(false);
            }
        }

        private void button_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles Click rather than CheckedChanged, so setting Checked in code does not run this.
        /// </summary>
        private void cbox_verification_Click(object sender, EventArgs e)
        {
            if (cbox_verification.Checked == true)
            {
                InitEncryptionKeyForVefiry();
            }
            else
            {
                EnableENCKeyControl(false);
            }

        }
        /// <summary>
        /// Reports a completed cancel with a different message key from btn_Cancel_Click, and does
        /// not touch either cancel flag.
        /// </summary>
        private void OperationCancelInfo()
        {
            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"));
            string showinfo = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info") + "\r\n\r\n";
            ShowResultEvent5(showinfo);
        }

        /// <summary>
        /// Any edit to the serial-number address reruns the same three refreshes as toggling the
        /// serial-number checkbox.
        /// </summary>
        private void textBox_SNAddr_TextChanged(object sender, EventArgs e)
        {
            UpdateDownloadPositionFlag();
            EraseTypeSet();
            OptionsEnableControl();
        }

        private void checkBox_BottomFree_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_BottomFree.Checked == true)
            {
                label1_ButtoFfreeWaitTime.Enabled = true;
                comboBox_ButtomFreeWaitTime.Enabled = true;
            }
            else
            {
                label1_ButtoFfreeWaitTime.Enabled = false;
                comboBox_ButtomFreeWaitTime.Enabled = false;
            }
            checkBox_runCanBeEnable();
        }

        /// <summary>
        /// Enabling FAP always disables the run option, so the run state is recomputed on every
        /// change.
        /// </summary>
        private void cbox_EnableFAP_CheckedChanged(object sender, EventArgs e)
        {
            checkBox_runCanBeEnable();
        }

        /// <summary>
        /// Decides whether the run option is available, with conditions checked in priority order.
        /// It is disabled if FAP is checked, if bottom-free is both checked and enabled, or if user
        /// system data is selected and its stored file exists and FAPStatusInFile reports true. In
        /// every other case it is enabled. Only the stored path is checked here, not the contents
        /// of m_UserSystemData.
        /// </summary>
        private void checkBox_runCanBeEnable()
        {
            if (cbox_EnableFAP.Checked == true)
            {
                checkBox_run.Enabled = false;
            }
            else if (checkBox_BottomFree.Checked == true && checkBox_BottomFree.Enabled == true)
            {
                checkBox_run.Enabled = false;
            }
            else
            {
                if (cbox_writeUserSystemData.Checked == true)
                {
                    if (!string.IsNullOrEmpty(ShareParameter.DownloadUserSystemDataFilePath))
                    {
                        if (File.Exists(ShareParameter.DownloadUserSystemDataFilePath))
                        {
                            if (FAPStatusInFile() == true)
                            {
                                checkBox_run.Enabled = false;
                                return;
                            }
                        }
                    }
                }
                checkBox_run.Enabled = true;
            }
        }
        /// <summary>
        /// m_SlibStaus 2 is reported as an error and 0 as a warning. Any other value goes on to the
        /// password check.
        /// </summary>
        private bool DisableSlibParamCheck()
        {
            if (m_SlibStaus == 2)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (m_SlibStaus == 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Hasbeen_Disable"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                return DisableSlibPasswordCheck();
            }
        }
        /// <summary>
        /// Accepts a non-empty hexadecimal string whose 32-bit value is neither 0x00000000 nor
        /// 0xFFFFFFFF. For example, "0" and "FFFFFFFF" are rejected, while "1234ABCD" passes.
        /// </summary>
        private bool DisableSlibPasswordCheck()
        {
            if (string.IsNullOrEmpty(textBox_SlibPassword_Disable.Text) == true)
            {
                MessageBox.Show(label_SlibPassword_Disable1.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"),
                                CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK,
                                MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            if (ShareParameter.IsHexadecimal(textBox_SlibPassword_Disable.Text) == false)
            {
                MessageBox.Show(label_SlibPassword_Disable1.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            else
            {
                // The parsed value is not kept; each DisableSlibFunction_* variant parses the text
                // box again, so the text must not change between the check and the thread.
                uint disablePassword = ShareParameter.StringToUInt32(textBox_SlibPassword_Disable.Text, 16);
                if ((disablePassword == 0x00000000) || (disablePassword == 0xffffffff))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_DisablePassword_InputError"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Picks the disable routine for the current MCU family. AT32F403_1, AT32F403_2 and
        /// families not listed return true without contacting the device. DisableSlibThread ignores
        /// this result and judges the outcome by rereading the slib status afterwards.
        /// </summary>
        private bool DisableSlibFunction()
        {
            bool temp = true;
            MCUSERIALS MCUSE = ShareParameter.AT32DeviceSerial;
            switch (MCUSE)
            {
                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                    temp = true;
                    break;
                case MCUSERIALS.AT32F413:
                    temp = DisableSlibFunction_F413();
                    break;
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32A403A:
                    temp = DisableSlibFunction_F403A_F407();
                    break;
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    temp = DisableSlibFunction_F435_F437();
                    break;
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32WB415:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    temp = DisableSlibFunction_MCU_TypeEflash(MCUSE);
                    break;
                default:
                    temp = true;
                    break;
            }
            return temp;
        }
        private bool DisableSlibFunction_F413()
        {
            // Runs on the worker thread, so each UI setter here is queued onto the UI thread
            // rather than applied directly.
            SetAllProgress();
            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_Wait_Info"));
            uint disablePassword = ShareParameter.StringToUInt32(textBox_SlibPassword_Disable.Text, 16);
            byte byteResult = 0;
            // A non-zero result byte from SetTargetDisableSlib means failure; zero means success.
            byteResult = m_CLinkInterface.SetTargetDisableSlib(MCUSERIALS.AT32F413, disablePassword);
            SetFinishedProgress();
            if (byteResult != 0)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"));
                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_succeed_Info"));
                return true;
            }
        }
        /// <summary>
        /// Unlike the fixed-family variants, this passes the actual serial through to the
        /// interface. Which call is used depends on the register position reported by
        /// GetSlibPosition_MCU_TypeEflash.
        /// </summary>
        private bool DisableSlibFunction_MCU_TypeEflash(MCUSERIALS MCUSerias)
        {
            SetAllProgress();
            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_Wait_Info"));
            uint disablePassword = ShareParameter.StringToUInt32(textBox_SlibPassword_Disable.Text, 16);
            int RegPosition = 0;
            // If the position cannot be read, the method reports failure without issuing any
            // disable command. The marquee progress started above is then left running.
            if (GetSlibPosition_MCU_TypeEflash(MCUSerias, out RegPosition) == false)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"));
                return false;
            }
            byte byteResult = 0;
            // Position 0 uses SetTargetDisableSlib; any other position uses
            // SetTargetDisableSysSlib.
            if (RegPosition == 0)
                byteResult = m_CLinkInterface.SetTargetDisableSlib(MCUSerias, disablePassword);
            else
                byteResult = m_CLinkInterface.SetTargetDisableSysSlib(MCUSerias, disablePassword);
            SetFinishedProgress();
            if (byteResult != 0)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"));
                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_succeed_Info"));
                return true;
            }
        }
        private bool DisableSlibFunction_F403A_F407()
        {
            SetAllProgress();
            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_Wait_Info"));
            uint disablePassword = ShareParameter.StringToUInt32(textBox_SlibPassword_Disable.Text, 16);
            byte byteResult = 0;
            // AT32F403A, AT32F407 and AT32A403A all pass the AT32F403A serial to the interface.
            byteResult = m_CLinkInterface.SetTargetDisableSlib(MCUSERIALS.AT32F403A, disablePassword);
            SetFinishedProgress();
            if (byteResult != 0)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"));
                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_succeed_Info"));
                return true;
            }
        }
        private bool DisableSlibFunction_F435_F437()
        {
            SetAllProgress();
            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_Wait_Info"));
            uint disablePassword = ShareParameter.StringToUInt32(textBox_SlibPassword_Disable.Text, 16);
            byte byteResult = 0;
            // AT32F435 and AT32F437 both pass the AT32F435 serial to the interface.
            byteResult = m_CLinkInterface.SetTargetDisableSlib(MCUSERIALS.AT32F435, disablePassword);
            SetFinishedProgress();
            if (byteResult != 0)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"));
                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_succeed_Info"));
                return true;
            }
        }
        /// <summary>
        /// Runs on the worker thread started by button_DisableSlib_Click. It touches
        /// button_DisableSlib directly, which that method allows by turning off cross-thread
        /// checks.
        /// </summary>
        private void DisableSlibThread()
        {
            button_DisableSlib.Enabled = false;
            DisableSlibFunction();
            button_DisableSlib.Enabled = true;
            // The status is reread after the attempt, so this outcome overwrites the success or
            // failure message that DisableSlibFunction just posted.
            if (GetSlibStatus() == false)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Info_Slib_Status_Null"));
                return;
            }
            else
            {
                // m_SlibStaus still 1 after the refresh means the slib is still active, so the
                // attempt is reported as failed.
                if (m_SlibStaus == 1)
                {
                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("Disable_Slib_failed_Info"));
                }
                else
                {
                    if ((ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F413) || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403A) || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F407) || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32A403A)
                        || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435) || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437))
                    {
                        // Applies only to the six families listed above. For example,
                        // m_SlibRemainTimes of 9 shows the warning, while 10 does not.
                        if (m_SlibRemainTimes < 10)
                        {
                            MessageBox.Show(CInfoStringName.GetInfoString("Slib_RemainTimes_LessThanTen_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Starts the disable on a new thread only when m_SlibStaus is neither 2 nor 0 and the
        /// password passes DisableSlibPasswordCheck.
        /// </summary>
        private void button_DisableSlib_Click(object sender, EventArgs e)
        {
            if (DisableSlibParamCheck() == false)
                return;
            if (m_SlibStaus == 2)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (m_SlibStaus == 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Hasbeen_Disable"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                if (DisableSlibPasswordCheck() == false)
                    return;
                // This static setting applies to every control in the process from this point on,
                // not only to this form.
                Control.CheckForIllegalCrossThreadCalls = false;
                Thread DisableSlibthd = null;
                DisableSlibthd = new Thread(DisableSlibThread);
                // Copying both cultures makes anything culture-dependent on the worker behave as
                // it does on the UI thread.
                DisableSlibthd.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                DisableSlibthd.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                // The apartment state must be set before Start. The worker then runs as a
                // single-threaded apartment, the same as the UI thread.
                DisableSlibthd.SetApartmentState(ApartmentState.STA);
                // The thread is not stored and is a foreground thread by default, so it cannot be
                // joined or cancelled from here and keeps the process alive until it finishes.
                DisableSlibthd.Start();
            }
        }
    }
}
