/*
 * Gate checks for QSPI and BLE work, menu handlers, the multi-file download list and the operation
 * log, all working on static state in ShareParameter (link type, connection flag, AP mode, the
 * file list and the file shown in the grid). Adding a file goes from button_AddFile_Click, which
 * picks the file and, for binary types, a start address, to a worker thread running
 * AddFileToTableAndList, which loads the file, rejects address clashes, fills the grid, appends to
 * ShareParameter.listFileInfo and redraws the list view through AddFileInfoToUIList. Before
 * programming, MultiFileCheckBeforeDownload walks that same list again, checking file formats
 * against the link type, address validity per contiguous range and clashes between files. Methods
 * that can run off the window's thread marshal themselves back with Invoke, and each failed check
 * both shows a message box and writes the same text to the log through OprationInfoDisplay.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
        #region ..........通用验证代码........................
        /// <summary>
        /// Returns true only when the connection flag is exactly LINK_MCU_CONNECTED, the link is
        /// not "J-Link" and ATLinkStatusCheck passes; the checks run in that order and stop at the
        /// first failure, which is shown in a warning box and logged with a blank line after it.
        /// ThreadDisplay adds MessageBoxOptions.ServiceNotification so the box can be shown when
        /// the caller is not the window's thread.
        /// </summary>
        public bool BeginQSPIOperationCheck(bool ThreadDisplay)
        {
            // Zero means no extra options, so a call from the window's thread gets an ordinary
            // message box.
            MessageBoxOptions options = 0;
            if (ThreadDisplay)
            {
                options = MessageBoxOptions.ServiceNotification;
            }
           
            // Equality, not ordering: any other state, including the BLE connection states, fails
            // here.
            if(ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_CONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return false;
            }

            if (ShareParameter.LinkType == "J-Link")
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Addr_QSPI_JLink_NotSupport_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Addr_QSPI_JLink_NotSupport_Info"), true);
                return false;
            }
            else
            {
                // Every link type other than "J-Link" reaches this check, not only "AT-Link".
                if (!this.ATLinkStatusCheck())
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Passes only when the connection flag is not below LINK_BLE_CONNECTED in enum order, the
        /// link is not "J-Link" and the flag is not exactly LINK_MCU_CONNECTED. For the two later
        /// rejections the message depends on the series: AT32WB415 gets a text naming the link or
        /// connection problem, any other series gets the MCU-not-supported text.
        /// </summary>
        public bool BLEModuleCheck(bool ThreadDisplay)
        {
            MessageBoxOptions options = 0;
            if (ThreadDisplay)
            {
                options = MessageBoxOptions.ServiceNotification;
            }
            if (ShareParameter.m_ConnectFlag < DeviceConnectStatus.LINK_BLE_CONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return false;
            }
            // J-Link is always rejected here; the branch only chooses which explanation the user
            // sees.
            if (ShareParameter.LinkType == "J-Link")
            {
                if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32WB415)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("BLE_JLink_NotSupport_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_JLink_NotSupport_Info"), true);
                    return false;
                }
                else
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("BLE_MCU_NotSupport_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_MCU_NotSupport_Info"), true);
                    return false;
                }
            }
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
            {
                if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32WB415)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("BLE_ATLink_NotConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_ATLink_NotConnect_Info"), true);
                    return false;
                }
                else
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("BLE_MCU_NotSupport_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_MCU_NotSupport_Info"), true);
                    return false;
                }
            }
            return true;
        }
        #endregion
        private void dlf_ShowResultEvent7(bool flashFlag, bool SPIMFlag)
        {
            
        }
        #region ..........主功能代码........................
        /// <summary>
        /// The connection check runs first, then the file list check, restoring the arrow cursor on
        /// each early exit. Only when both pass is the shared download dialog dlf re-initialised
        /// (component, then Slib, then Mac) and shown modally over this form.
        /// </summary>
        private void programeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (!DownloadOperationCheck())
            {
                this.Cursor = Cursors.Arrow;
                return;
            }  
            if (!MultiFileCheckBeforeDownload())
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            this.Cursor = Cursors.Arrow;

            dlf.InitComponent();
            dlf.InitSlib();
            dlf.InitMac();
            dlf.ShowDialog(this);
        }
        /// <summary>
        /// With Bank3En equal to the string "true", SPIMParamCheck must pass before the general
        /// connection check. The external flash size is asked for only in that case and is 0
        /// otherwise. The hidden block size is ATCHIP_OTP3_SIZE only when the series supports AP
        /// mode and ShareParameter.MCUIsAPMode is set; that flag is read as last stored here, for
        /// example by MultiFileCheckBeforeDownload, and is not refreshed from the target.
        /// </summary>
        private void UserSystemDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ShareParameter.Bank3En == "true")
            {
                if (!SPIMParamCheck())
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }
            this.Cursor = Cursors.WaitCursor;
            if (!BeginOperationCheck(false))
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            this.Cursor = Cursors.Arrow;

            uint QSPISize = 0;
            if (ShareParameter.Bank3En == "true") QSPISize = this.GetExtFlashSize();
            uint HiddenBlockSize = 0;
            
            if (ShareParameter.MCUHaveAPMode(ShareParameter.AT32DeviceSerial) && ShareParameter.MCUIsAPMode)
            {
                HiddenBlockSize = ShareParameter.ATCHIP_OTP3_SIZE;
            }
            FormUserSystemData fusd = new FormUserSystemData(m_LinkInterface, ShareParameter.AT32DeviceSerial,ShareParameter.GetFlashSize(), QSPISize, HiddenBlockSize);
            fusd.ShowDialog(this);
        }
        /// <summary>
        /// Both manual paths are relative, so File.Exists and the shell open resolve them against
        /// the process's current directory. "en-US" picks the English file and every other language
        /// value picks the other one. The "Open" verb hands the PDF to whatever program the shell
        /// associates with it; a missing file and a failure to start both end in the same error box
        /// and log entry.
        /// </summary>
        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string strPath = string.Empty;
            string chinese_manual_name = "..\\Document\\UM_ICP_Programmer.pdf";
            string english_manual_name = "..\\Document\\UM_ICP_Programmer_En.pdf";
            if (ShareParameter.Language == "en-US")
            {
                strPath = english_manual_name;
            }
            else 
            {
                strPath = chinese_manual_name;
            }
            
            if (System.IO.File.Exists(strPath))
            {
                try
                {
                    Process installProcess = new Process();
                    installProcess.StartInfo.FileName = strPath;
                    installProcess.StartInfo.Verb = "Open";
                    installProcess.StartInfo.CreateNoWindow = true;
                    installProcess.Start();
                }
                catch
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Open_Manual_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("Open_Manual_Error_Info"), true);
                }
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Open_Manual_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Open_Manual_Error_Info"), true);
            }
        }
        /// <summary>
        /// The about box gets the link interface so it can query the connected probe as well as the
        /// application.
        /// </summary>
        private void versionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VersionAboutBox vab = new VersionAboutBox(this.m_LinkInterface);
            vab.ShowDialog(this);
        }
        /// <summary>
        /// Normalises Bank3En: "true" stays "true", and any other value, null included, becomes
        /// "false".
        /// </summary>
        private void checkBox_ENBank3_MouseClick(object sender, MouseEventArgs e)
        {
            if (ShareParameter.Bank3En == "true")
            {
                ShareParameter.Bank3En = "true";
            }
            else
            {
                ShareParameter.Bank3En = "false";
            }
        }
        /// <summary>
        /// Copied into the shared string on every change, with no parsing or validation at this
        /// point.
        /// </summary>
        private void txt_address_TextChanged(object sender, EventArgs e)
        {
            ShareParameter.Address1 = txt_address.Text;
        }
        private void txt_Size_TextChanged(object sender, EventArgs e)
        {
            ShareParameter.Size1 = txt_Size.Text;
        }
       
        /// <summary>
        /// A nonzero return code from the target query counts as "not in AP mode", so a failed read
        /// never reports AP mode; only a flag value of exactly 0x01 returns true.
        /// </summary>
        public bool IsSysAPMode()
        {
            byte APModeFlag = 0;
            byte returnCode = this.m_LinkInterface.GetSysAPMode_Target(out APModeFlag);
            if(returnCode != 0)
            {
                return false;
            }
            if(APModeFlag == 0x01)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With the default fileIndex of -1 every file in the shared list is checked; any other
        /// value checks only the file at that index. An empty list fails straight away. MCUIsAPMode
        /// is refreshed from the target before the loop, so the refresh happens even when a later
        /// check fails.
        /// </summary>
        private bool MultiFileCheckBeforeDownload(int fileIndex=-1)
        {
           
            if (ShareParameter.listFileInfo.Count == 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("MuliFile_No_File_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            
            if (ShareParameter.MCUHaveAPMode(ShareParameter.AT32DeviceSerial))
            {
                ShareParameter.MCUIsAPMode = this.IsSysAPMode();
            }
            else ShareParameter.MCUIsAPMode = false;
            
            for (int i = 0; i < ShareParameter.listFileInfo.Count; i++)
            {
                if (-1 != fileIndex)
                {
                    if(i != fileIndex) continue;
                }

                // LoadFileType holds the file name after the last path separator, so the
                // comparisons below test its final characters: "APP.BENC" gives "BENC" and is
                // refused when the link is J-Link.
                string tail = ShareParameter.listFileInfo[i].LoadFileType.ToUpper();
                //JLINK打开加密BIN和HEX文件提示
                if (ShareParameter.LinkType == "J-Link")
                {
                    if (tail.Substring(tail.Length - 4, 4) == "BENC" || tail.Substring(tail.Length - 4, 4) == "HENC" || tail.Substring(tail.Length - 4, 4) == "SENC")
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("JLINK_NotSupport_FileFormat_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                        return false;
                    }
                }
                // Address validity is checked per contiguous range of the file before clashes with
                // the other files are looked for; the first failure ends the whole check.
                bool flag_AddrExcut = this.MultiFileDownloadAddrValidCheck(ShareParameter.listFileInfo[i]);
                if (!flag_AddrExcut) return false;
                string addrDifName = string.Empty;
                // Here the file's own index is passed, while a file not yet in the list is checked
                // with -1 in MultiFileDownloadAddrCheck.
                flag_AddrExcut = ShareParameter.MultiFileDownloadAddrClashCheck(ShareParameter.listFileInfo[i], out addrDifName,i);
                if (!flag_AddrExcut)
                {
                    // The warning names the clashing file reported by the shared check, then this
                    // file.
                    MessageBox.Show(CInfoStringName.GetInfoString("MultiFile_Address_Same_Info") + addrDifName + " / " + ShareParameter.listFileInfo[i].LoadFileType, CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                    return false;
                }
            }
            
            return true;
        }
        #endregion
       
        #region ..........显示运行记录........................
        /// <summary>
        /// Each entry is the current time in long format, " : ", the text and CRLF; spaceFlag
        /// appends an empty line to separate groups of messages.
        /// </summary>
        private void OprationInfoDisplay(string strInfo, bool spaceFlag = false)
        {
            // Text boxes are written on the window's thread: under Mono a worker thread's write
            // that scrolls one can hang the window.
            if (InvokeRequired)
            {
                // Invoke is synchronous, so a worker caller waits until the line is written; the
                // re-entered call runs on the window's thread and skips this branch.
                Invoke(new MethodInvoker(() => OprationInfoDisplay(strInfo, spaceFlag)));
                return;
            }
            
            txt_CheckSum.AppendText(System.DateTime.Now.ToLongTimeString().ToString() + " : " + strInfo + "\r\n");
            if (spaceFlag)
            {
                txt_CheckSum.AppendText("\r\n");
            }
        }
        #endregion
        #region ..........UI........................
        #region ..........右侧UI代码........................
        /// <summary>
        /// The new width index is stored and logged before ReadMemory_ClickCheck, so a failed check
        /// leaves the new BitMode in place. On success the memory grid is emptied and detached, and
        /// the file grid too only when the displayed file still exists on disk.
        /// ThreadRefreshGridView then rebuilds the grids on a new thread that carries this thread's
        /// culture and UI culture, so localised strings stay in the same language.
        /// </summary>
        private void cbox_datawidth_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ShareParameter.BitMode = cbox_datawidth.SelectedIndex;

            OprationInfoDisplay(CInfoStringName.GetInfoString("DataWidth_Change_Info"),false);
            this.Cursor = Cursors.WaitCursor;
            if (!ReadMemory_ClickCheck())
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            this.Cursor = Cursors.Arrow;
            
            DataTable dt = (DataTable)dataGridView_memo1.DataSource;
            if (dt != null)
            {
                // Clearing the table before detaching it drops its rows at once instead of leaving
                // them to the garbage collector.
                dt.Clear();
            }
            dt = null;
            dataGridView_memo1.DataSource = dt;
            groupBox_memo1.Text = string.Empty;

            if (!string.IsNullOrEmpty(ShareParameter.CurrentDisplayFileInfo.FilePath) && File.Exists(ShareParameter.CurrentDisplayFileInfo.FilePath))
            {
                DataTable dt1 = (DataTable)dataGridView_file1.DataSource;
                if (dt1 != null)
                {
                    dt1.Clear();
                }
                dt1 = null;
                dataGridView_file1.DataSource = dt1;
                groupBox_file1.Text = string.Empty;
            }
            GC.Collect();

            this.Cursor = Cursors.Arrow;
            // This static setting turns off the WinForms cross-thread access check for every
            // control in the process, which the refresh thread relies on when it touches the
            // grids.
            Control.CheckForIllegalCrossThreadCalls = false;
            Thread threadDisplayMainFrame = new Thread(new ThreadStart(ThreadRefreshGridView));
            threadDisplayMainFrame.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            threadDisplayMainFrame.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            threadDisplayMainFrame.Start(); 
        }
        /// <summary>
        /// Returns early when the text already matches, so raising the event again with the same
        /// choice does not reset menus or drop the connection. Otherwise the menus and panels are
        /// switched for AT-Link, J-Link or any other link, both info boxes are cleared, and an
        /// existing connection is closed after LinkType already holds the new value.
        /// </summary>
        private void comboBox_LinkType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ShareParameter.LinkType == comboBox_LinkType.Text)
                return;
            this.BLE_StatusVisibleControl(false);
            ShareParameter.LinkType = comboBox_LinkType.Text;
            if (ShareParameter.LinkType == "AT-Link")
            {
                richTextBox_ATLINKInfo.Visible = true;
                this.toolStripMenuItem_ATLink.Enabled = true;
                this.ATLinkFWUpdateToolStripMenuItem.Enabled = true;
                this.ATLinkFWUpdateManualtoolStripMenuItem.Enabled = true;
                this.ATLinkFWUpdateOnlinetoolStripMenuItem.Enabled = true;
                this.toolStripMenuItem_JLink.Enabled = false;
                this.DebugToolStripMenuItem.Visible = true;
                this.toolStripSeparator9.Visible = true;
                this.OTPtoolStripMenuItem.Visible = true;
                // QSPI controls are switched only in the AT-Link and J-Link branches; the last
                // branch leaves them as they were.
                QSPIParamVisibleControl(true);
            }
            else if (ShareParameter.LinkType == "J-Link")
            {
                richTextBox_ATLINKInfo.Visible = false;
                this.toolStripMenuItem_ATLink.Enabled = false;
                this.ATLinkFWUpdateToolStripMenuItem.Enabled = false;
                this.ATLinkFWUpdateManualtoolStripMenuItem.Enabled = false;
                this.ATLinkFWUpdateOnlinetoolStripMenuItem.Enabled = false;
                this.toolStripMenuItem_JLink.Enabled = true;
                this.DebugToolStripMenuItem.Visible = false;
                this.toolStripSeparator9.Visible = false;
                this.OTPtoolStripMenuItem.Visible = false;
                QSPIParamVisibleControl(false);
                // Only the J-Link branch asks for the AT32 device list to be added for J-Link.
                this.JLinkAddAT32MCU();
            }
            else
            {
                // Any link name other than the two above gets the AT-Link probe menus but, unlike
                // AT-Link, keeps the debug and OTP menus hidden.
                richTextBox_ATLINKInfo.Visible = true;
                this.toolStripMenuItem_ATLink.Enabled = true;
                this.ATLinkFWUpdateToolStripMenuItem.Enabled = true;
                this.ATLinkFWUpdateManualtoolStripMenuItem.Enabled = true;
                this.ATLinkFWUpdateOnlinetoolStripMenuItem.Enabled = true;
                this.toolStripMenuItem_JLink.Enabled = false;
                this.DebugToolStripMenuItem.Visible = false;
                this.toolStripSeparator9.Visible = false;
                this.OTPtoolStripMenuItem.Visible = false;
            }

            richTextBox_ATLINKInfo.Text = string.Empty;
            textBox_DeviceInfo.Text = string.Empty;
            if(ShareParameter.m_ConnectFlag != DeviceConnectStatus.DISCONNECTED)
                this.DisConnectOperation(0, false, 0);
        }
        #endregion
        #region ..........上方UI代码........................
        /// <summary>
        /// Rebuilds the whole list view from the given list on every call, so row i always matches
        /// file i, which button_DeleteFile_Click relies on. Each row holds a 1-based number, the
        /// file name, the size and the address ranges. Consecutive parts are joined into one range
        /// while each part's start plus size equals the next part's start. For parts at 0x08000000
        /// size 0x100, 0x08000100 size 0x100 and 0x08010000, the text is "08000000-" followed by
        /// the second part's end address, a comma, then "08010000-" followed by the third part's
        /// end address.
        /// </summary>
        private void AddFileInfoToUIList(List<FileInfo> listFileInfo)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => AddFileInfoToUIList(listFileInfo)));
                return;
            }
            listView_MultiFileList.Items.Clear();
            // Declared outside the loop, so a single file with a gap switches the column layout
            // for the whole list.
            bool isShowAddr = false;
            for (int i = 0; i < listFileInfo.Count; i++)
            {
                FileInfo tempfileItem = listFileInfo[i];
                ListViewItem listviewitem1 = new ListViewItem();
                listviewitem1.UseItemStyleForSubItems = false;
                listviewitem1.SubItems.Add(tempfileItem.LoadFileType);
                int fileLength = tempfileItem.FileSize;
                listviewitem1.SubItems.Add(fileLength.ToString());
                string addrString = string.Empty;
                uint tempbeginAddr = 0;
                uint tempendAddr = 0;
                tempbeginAddr = tempfileItem.partInfo[0].PartStartAddress;
                for (int j = 0; j < tempfileItem.partInfo.Count; j++)
                {
                    if (j + 1 == tempfileItem.partInfo.Count)
                    {
                        tempendAddr = tempfileItem.partInfo[j].PartEndAddress;
                        addrString = addrString + tempbeginAddr.ToString("X8") + "-" + tempendAddr.ToString("X8");
                        break;
                    }
                    // A gap closes the current range at this part's end address, and the next
                    // range starts at the following part.
                    if (tempfileItem.partInfo[j].PartStartAddress + tempfileItem.partInfo[j].PartSize != tempfileItem.partInfo[j + 1].PartStartAddress)
                    {
                        tempendAddr = tempfileItem.partInfo[j].PartEndAddress;
                        addrString = addrString + tempbeginAddr.ToString("X8") + "-" + tempendAddr.ToString("X8") + ",";
                        tempbeginAddr = tempfileItem.partInfo[j + 1].PartStartAddress;
                        isShowAddr = true;
                    }
                }
                listviewitem1.SubItems.Add(addrString);
                // Set after the row's sub-items are filled, since sub-item 0 is the row's own
                // text; Items.Count + 1 gives 1, 2, 3 in order of adding.
                listviewitem1.SubItems[0].Text = (listView_MultiFileList.Items.Count + 1).ToString();
                listView_MultiFileList.Items.Add(listviewitem1);
            }
            if(isShowAddr)
            {
                // Widths are laid out on a 540-unit scale: with a list 1080 pixels wide the
                // columns become 80, 340, 140 and 1000 pixels, giving the address column most of
                // the room when ranges are split.
                listView_MultiFileList.Columns[0].Width = (int)((double)listView_MultiFileList.Width * 1 / 540* 40);
                listView_MultiFileList.Columns[1].Width = (int)((double)listView_MultiFileList.Width * 1 / 540* 170);
                listView_MultiFileList.Columns[2].Width = (int)((double)listView_MultiFileList.Width * 1 / 540 * 70);
                listView_MultiFileList.Columns[3].Width = (int)((double)listView_MultiFileList.Width * 1 / 540 * 500);
            }
            else
            {
                listView_MultiFileList.Columns[0].Width = (int)((double)listView_MultiFileList.Width * 1 / 540 * 40);
                // Without split ranges the name column gets more room: for a 540-pixel-wide list
                // this gives 40, 275, 70 and 150.
                listView_MultiFileList.Columns[1].Width = (int)((double)listView_MultiFileList.Width * 1 / 540 * 275);
                listView_MultiFileList.Columns[2].Width = (int)((double)listView_MultiFileList.Width * 1 / 540 * 70);
                listView_MultiFileList.Columns[3].Width = (int)((double)listView_MultiFileList.Width * 1 / 540 * 150);               
            }
        }
        /// <summary>
        /// A sixth file is refused before any dialog opens. The chosen file's type is judged by its
        /// uppercase name suffix. Hex and S-record names need no extra input, binary names need a
        /// start address from BinFileAddressForm, and cancelling that dialog drops the file. Any
        /// other name is logged and dropped. The grid is then cleared and loading continues on a
        /// worker thread.
        /// </summary>
        private void button_AddFile_Click(object sender, EventArgs e)
        {
            //最大支持5个文件的下载
            if (ShareParameter.listFileInfo.Count == 5)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("MultiFile_Max_Number_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                return;
            }
            OpenFileDialog openfiledlg = new OpenFileDialog();
            openfiledlg.Filter = "All FIles(*.*)|*.*|Bin Files(*.bin,*.benc)|*.bin;*.benc|Hex Files(*.hex,*.henc)|*.hex;*.henc|S Files(*.srec,*.s19,*.senc)|*.srec;*.s19;*.senc";
            if (openfiledlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                string pathFileName = openfiledlg.FileName;
                // LastIndexOfAny accepts either separator; the substring keeps it, and the next
                // line drops it: "C:\fw\app.hex" gives "\app.hex" and then "app.hex".
                string pathTmp = pathFileName.Substring(pathFileName.LastIndexOfAny(new char[] { '\\', '/' }));
                string filenameExt = pathTmp.Substring(1);
                string tail = filenameExt.ToUpper();
                FileInfo tempFileInfo = new FileInfo();
                tempFileInfo.FilePath = pathFileName;
                tempFileInfo.LoadFileType = filenameExt;
                if (tail.Substring(tail.Length - 3, 3) == "HEX" || tail.Substring(tail.Length - 4, 4) == "HENC")
                {
                    
                }
                else if (tail.Substring(tail.Length - 4, 4) == "SREC" || tail.Substring(tail.Length - 3, 3) == "S19" || tail.Substring(tail.Length - 4, 4) == "SENC")
                {

                }
                else if (tail.Substring(tail.Length - 3, 3) == "BIN" || tail.Substring(tail.Length - 4, 4) == "BENC")
                {
                    bool CannotWriteMCU = false;
                    // Both BLE connection states are passed to the address dialog as a flag that
                    // it cannot write to the MCU.
                    if(ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED || ShareParameter.m_ConnectFlag==DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
                        CannotWriteMCU = true;
                    BinFileAddressForm bfaf = new BinFileAddressForm(CannotWriteMCU);
                    bfaf.SetBeginAddress(null);
                    if (bfaf.ShowDialog(this) == DialogResult.OK)
                    {
                        // The text from the dialog is parsed as base 16, so "8000000" becomes
                        // 0x08000000.
                        tempFileInfo.StartAddress = ShareParameter.StringToUInt32(bfaf.GetAddr(), 16);
                    }
                    else
                        return;
                }
                else
                {
                    this.OprationInfoDisplay(" [" + pathFileName + "] " + CInfoStringName.GetInfoString("Open_Failed_Info"), true);
                    return;
                }
                //清空文件1的区域
                tabControl1.SelectedIndex = 1;
                if (dataGridView_file1.Rows.Count > 1)
                {
                    DataTable dt = (DataTable)dataGridView_file1.DataSource;
                    dt.Clear();
                    dt.Columns.Clear();
                    dt.Dispose();
                    dt = null;
                    dataGridView_file1.DataSource = dt;
                }
                groupBox_file1.Text = string.Empty;
                tabPage_file1.Text = CInfoStringName.GetInfoString("TabPage_File1_Info");
                Control.CheckForIllegalCrossThreadCalls = false;
                Thread threadDownload = new Thread(new ParameterizedThreadStart(this.AddFileToTableAndList));
                threadDownload.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                threadDownload.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                threadDownload.Start(tempFileInfo);
            }
        }
        /// <summary>
        /// Runs on the worker thread started by button_AddFile_Click and reads the width combo box
        /// from there. Index 0 or -1 (nothing selected) gives 8 bits, 1 gives 16, any other gives
        /// 32. The file is shared only after it opens and passes the clash check: its grid is
        /// filled and its memory position is checked, then it is appended to the shared list. The
        /// list view is redrawn from that list, and the file becomes the one shown; if either step
        /// fails nothing is added.
        /// </summary>
        private void AddFileToTableAndList(object fileInfo)
        {
            FileInfo fileinfo = (FileInfo)fileInfo;
            int regWidthBits = 8;
            if (cbox_datawidth.SelectedIndex == 0 || cbox_datawidth.SelectedIndex == -1)
            {
                regWidthBits = 8;
            }
            else if (cbox_datawidth.SelectedIndex == 1)
            {
                regWidthBits = 16;
            }
            else
            {
                regWidthBits = 32;
            }
            if (OpenDownloadFile(ref fileinfo, true))
            {
                if (this.MultiFileDownloadAddrCheck(fileinfo))
                {
                    
                    this.AddValueToTable(regWidthBits,ref fileinfo);
                    ShareParameter.CheckFileInMemoPos(ref fileinfo);
                    ShareParameter.listFileInfo.Add(fileinfo);
                    AddFileInfoToUIList(ShareParameter.listFileInfo);
                    ShareParameter.CurrentDisplayFileInfo = fileinfo;
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Removes the first selected row, or the last row when nothing is selected, and does
        /// nothing on an empty list. If that file is the one on display, matched by path and start
        /// address so the same binary loaded at two addresses is told apart, the current file is
        /// cleared and the file grid emptied. The row index is used straight into the shared list
        /// because the list view is always rebuilt from it in order.
        /// </summary>
        private void button_DeleteFile_Click(object sender, EventArgs e)
        {
            int deleteItemIndex = -1;
            for (int i = 0; i < listView_MultiFileList.Items.Count; i++)
            {
                if (listView_MultiFileList.Items[i].Selected)
                {
                    deleteItemIndex = i;
                    break;
                }
            }
            if ((deleteItemIndex == -1))
            {
                if (listView_MultiFileList.Items.Count > 0)
                    deleteItemIndex = listView_MultiFileList.Items.Count - 1;
            }
            if (deleteItemIndex >= 0)
            {
                if (ShareParameter.listFileInfo[deleteItemIndex].FilePath == ShareParameter.CurrentDisplayFileInfo.FilePath && ShareParameter.listFileInfo[deleteItemIndex].StartAddress == ShareParameter.CurrentDisplayFileInfo.StartAddress)
                {
                    
                    ShareParameter.SetCurrentfileNULL();
                    if (dataGridView_file1.Rows.Count > 1)
                    {
                        DataTable dt = (DataTable)dataGridView_file1.DataSource;
                        dt.Clear();
                        dt.Columns.Clear();
                        dt.Dispose();
                        dt = null;
                        dataGridView_file1.DataSource = dt;
                    }
                    groupBox_file1.Text = string.Empty;
                    tabPage_file1.Text = CInfoStringName.GetInfoString("TabPage_File1_Info");
                }
                ShareParameter.listFileInfo.RemoveAt(deleteItemIndex);
                AddFileInfoToUIList(ShareParameter.listFileInfo);
            }
        }
        /// <summary>
        /// True means no clash was found, despite the variable name; a clash shows a warning naming
        /// both files. ServiceNotification is used because this runs on the file-loading worker
        /// thread, and -1 is passed since the new file is not yet in the shared list.
        /// </summary>
        private bool MultiFileDownloadAddrCheck(FileInfo newFileInfo)
        {
            bool isSameAddr = false;
            string strSameFileName = string.Empty;
            isSameAddr = ShareParameter.MultiFileDownloadAddrClashCheck(newFileInfo, out strSameFileName, -1);
            if (!isSameAddr)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("MultiFile_Address_Same_Info") + strSameFileName + " / " + newFileInfo.LoadFileType, CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Walks the parts the same way as AddFileInfoToUIList, joining parts whose start plus size
        /// reaches the next part's start, and passes each resulting range with the file name to
        /// FileAddressValidCheck. The first range that fails stops the walk and returns false; a
        /// single-part file is checked as one range from its start to its end address.
        /// </summary>
        private bool MultiFileDownloadAddrValidCheck(FileInfo tempFileInfo)
        {
            uint tempbeginAddr = 0;
            uint tempendAddr = 0;
            tempbeginAddr = tempFileInfo.partInfo[0].PartStartAddress;
            for (int j = 0; j < tempFileInfo.partInfo.Count; j++)
            {
                if (j + 1 == tempFileInfo.partInfo.Count)
                {
                    tempendAddr = tempFileInfo.partInfo[j].PartEndAddress;
                    bool retFlag = FileAddressValidCheck(tempFileInfo.LoadFileType, tempbeginAddr, tempendAddr);
                    if (!retFlag) return false;
                    break;
                }
                if (tempFileInfo.partInfo[j].PartStartAddress + tempFileInfo.partInfo[j].PartSize != tempFileInfo.partInfo[j + 1].PartStartAddress)
                {
                    tempendAddr = tempFileInfo.partInfo[j].PartEndAddress;
                    bool retFlag = FileAddressValidCheck(tempFileInfo.LoadFileType, tempbeginAddr, tempendAddr);
                    if (!retFlag) return false;
                    tempbeginAddr = tempFileInfo.partInfo[j + 1].PartStartAddress;
                }
            }
            return true;
        }
        #endregion
        #endregion

    }
}
