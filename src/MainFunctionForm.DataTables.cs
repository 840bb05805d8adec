/*
 * Builds the hex-dump tables shown in the form's file and memory tabs, and handles the erase
 * callbacks. AddFileDataToTable turns each part of a loaded file into rows of 16 bytes at 8, 16 or
 * 32-bit width. It merges the per-part tables and hands them, with an address-range and checksum
 * summary, to the SetFileInfo1_* setters. ShowMemeoyInfoForDownload does the same for bytes read
 * from the device through m_LinkInterface, skipping an active SLIB instruction area, and reports
 * through the SetMemoryInfo1_* setters. Those setters marshal onto the UI thread with Invoke, so
 * both builders can run on a worker thread such as the one dlf_ShowResultEvent7 starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
        #region Public Functions

        
        /// <summary>
        /// Fills the file grid from the parts already loaded into tempFileinfo.partInfo; nothing is
        /// read from disk here beyond the existence check. A bitnum of 32 or 16 selects that word
        /// layout and any other value selects the byte layout. infostr is shown in the progress
        /// window. Any exception inside the try is swallowed by the catch, which only sets progress
        /// to 100 and leaves the grid as it was.
        /// </summary>
        public void AddFileDataToTable(int bitnum, int GridViewNum, FileInfo tempFileinfo, string infostr =null)
        {       
            // A missing file returns before the progress bar is shown, with no message.
            if (!File.Exists(tempFileinfo.FilePath))
            {
                return;
            }            
            ShowProgressBar(1);
            frm_Progress.SetOprationInfo(infostr);
            try
            {
                string[] header = null;
                // FileSize also becomes TotalNum, the divisor of the progress calculation, so this
                // check keeps that division away from zero.
                if (tempFileinfo.FileSize == 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("File_Empty_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("File_Empty_Error_Info"), true);
                    CloseProgressBar();
                    return;
                }
                // x_maxWrongTime counts the bytes buffered in my_data1 for the current row (0 to
                // 16). x_currwrongTime counts the rows already emitted for the current part and
                // gives each row's address offset. Both are reset for every part.
                int x_maxWrongTime = 0;
                int x_currwrongTime = 0;
                byte[] my_data1 = new byte[16];
                string data_chararea = string.Empty;
                List<DataTable> tempList = new List<DataTable>();
                DataTable tempSubTable = null;
                // The row arrays built below have 6 values for 32-bit, 10 for 16-bit and 18 for
                // 8-bit, so the matching header must have that many columns.
                if (bitnum == 32) header = header2;
                else if (bitnum == 16) header = header1;
                else header = header0;
                // Reused for every row: slot 0 holds the address, the data cells follow, and the
                // last slot used by the layout holds the text column.
                string[] mystr = new string[18];
                byte[] tempFileArray = new byte[0x10000];
                int TotalNum = tempFileinfo.FileSize;
                int CurrentReadNum = 0;
                // Each part gets its own table, so row addresses restart from that part's own
                // start address instead of running on from the previous part.
                for(int partIndex=0;partIndex<tempFileinfo.partInfo.Count;partIndex++)
                {
                    HEXFILEPARTINFO currentPart = tempFileinfo.partInfo[partIndex];
                    tempSubTable = new DataTable();
                    for (int j = 0; j < header.Length; j++)
                    {
                        tempSubTable.Columns.Add(header[j]);
                    }
                    // Progress is updated once per part and scaled to 95, leaving the last 5
                    // percent for merging. Example: 1000 of 2000 bytes done gives 1000/2000*95 =
                    // 47.
                    int persent = (int)(CurrentReadNum * 1.0 / TotalNum * 95);
                    frm_Progress.SetProgress(100, persent);
                    System.Threading.Thread.Sleep(5);
                    x_maxWrongTime = 0;
                    x_currwrongTime = 0;
                    //窗体显示在 DataGridView 的数据区添加的行数                    
                    for (int i = 0; i < currentPart.PartSize; i++)
                    {
                        my_data1[x_maxWrongTime] = currentPart.pData[i];
                        x_maxWrongTime++;
                        CurrentReadNum++;
                        // A row is flushed when 16 bytes are buffered or the part ends, so a
                        // 37-byte part yields rows of 16, 16 and 5 bytes.
                        if (x_maxWrongTime == 16 || i + 1 == currentPart.PartSize)
                        {
                            uint curdata_addr = currentPart.PartStartAddress;
                            // Example: part start 0x08000000 and the third row (x_currwrongTime 2)
                            // gives 0x08000020.
                            uint tempvaluedata = (uint)(16 * x_currwrongTime + curdata_addr);
                            mystr[0] = "0x" + tempvaluedata.ToString("X8");
                            x_currwrongTime++;
                            // The text column decodes only the first x_maxWrongTime bytes of
                            // my_data1. On a short row the bytes after x_maxWrongTime are stale data
                            // from the previous row, not new data.
                            data_chararea = Encoding.Default.GetString(my_data1, 0, x_maxWrongTime).Replace("\0", ".").Trim();
                            // NUL and backspace bytes both appear as '.' in the text column.
                            data_chararea = data_chararea.Replace("\x08", ".");
                            if (bitnum == 16)
                            {
                                // Pairs are shown little-endian: bytes 34 12 show as 1234. With 5
                                // bytes, j=0 and j=2 give full words, j=4 hits (j+1)==5 and shows
                                // the lone byte, and j=6 to 14 give empty cells.
                                for (int j = 0; j < 16; j += 2)
                                {
                                    if ((j + 1) == x_maxWrongTime)
                                        mystr[j / 2 % 16 + 1] = my_data1[j].ToString("X2");//对列号
                                    else if (j >= x_maxWrongTime)
                                        mystr[j / 2 % 16 + 1] = string.Empty;
                                    else
                                        mystr[j / 2 % 16 + 1] = my_data1[j + 1].ToString("X2") + my_data1[j].ToString("X2");
                                    // The text cell is written whenever this word is the last one
                                    // or reaches the buffered count; either way it ends up holding
                                    // data_chararea.
                                    if (((j + 2) % 16 == 0) || (j + 2) >= x_maxWrongTime)
                                        mystr[9] = data_chararea;
                                }
                                tempSubTable.Rows.Add(new object[] { mystr[0], mystr[1], mystr[2], mystr[3], mystr[4], mystr[5], mystr[6],
                                                                       mystr[7], mystr[8], mystr[9] });
                            }
                            else if (bitnum == 32)
                            {
                                // Words are shown little-endian, with shorter cells for a partial
                                // last word. Example with 6 bytes: j=0 gives b3b2b1b0, j=4 meets
                                // (j+2)==6 and gives b5b4, and j=8 and j=12 are empty.
                                for (int j = 0; j < 16; j += 4)
                                {
                                    if ((j + 1) == x_maxWrongTime)
                                        mystr[j / 4 % 4 + 1] = my_data1[j].ToString("X2");
                                    else if ((j + 2) == x_maxWrongTime)
                                        mystr[j / 4 % 4 + 1] = my_data1[j + 1].ToString("X2") + my_data1[j].ToString("X2");
                                    else if ((j + 3) == x_maxWrongTime)
                                        mystr[j / 4 % 4 + 1] = my_data1[j + 2].ToString("X2") + my_data1[j + 1].ToString("X2") + my_data1[j].ToString("X2");
                                    else if (j >= x_maxWrongTime)
                                        mystr[j / 4 % 4 + 1] = string.Empty;
                                    else
                                        mystr[j / 4 % 4 + 1] = my_data1[j + 3].ToString("X2") + my_data1[j + 2].ToString("X2") + my_data1[j + 1].ToString("X2") + my_data1[j].ToString("X2");

                                    if (((j + 4) % 16 == 0) || (j + 4) >= x_maxWrongTime)
                                        mystr[5] = data_chararea;
                                }
                                tempSubTable.Rows.Add(new object[] { mystr[0], mystr[1], mystr[2], mystr[3], mystr[4], mystr[5] });
                            }
                            else
                            {
                                // The text cell, slot 17, is filled at the last buffered byte,
                                // which on a full row is j=15.
                                for (int j = 0; j < 16; j++)
                                {
                                    if ((j + 1) == x_maxWrongTime)
                                    {
                                        mystr[j % 16 + 1] = my_data1[j].ToString("X2");
                                        mystr[17] = data_chararea;
                                    }
                                    else if (j >= x_maxWrongTime)
                                        mystr[j % 16 + 1] = string.Empty;
                                    else
                                        mystr[j % 16 + 1] = my_data1[j].ToString("X2");
                                }
                                tempSubTable.Rows.Add(new object[] { mystr[0], mystr[1], mystr[2], mystr[3], mystr[4], mystr[5],
                                                                     mystr[6], mystr[7], mystr[8], mystr[9], mystr[10], mystr[11],
                                                                     mystr[12], mystr[13], mystr[14], mystr[15], mystr[16],
                                                                     mystr[17] });
                            }
                            // Restarting the count makes the next byte land in my_data1[0],
                            // beginning a new row.
                            x_maxWrongTime = 0;
                        }
                    }
                    if (tempSubTable != null)
                        tempList.Add(tempSubTable);
                }
                // 文件名
                string tempstrFile = tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.LastIndexOfAny(new char[] { '\\', '/' }));
                // groupbox 显示
                string fileInfostrFile = CInfoStringName.GetInfoString("File_Info") + tempstrFile.Substring(1);
                // 数据的起止地址
                string startEndAddress = string.Empty;
                uint startaddress = 0;
                uint EndAddress = 0;
                // This reads partInfo[0], so at least one part is needed. With none, the exception
                // is caught below and the grid stays unchanged.
                startaddress = tempFileinfo.partInfo[0].PartStartAddress;
                for(int i=0;i<tempFileinfo.partInfo.Count;i++)
                {
                    if((i+1) == tempFileinfo.partInfo.Count)
                    {
                        EndAddress = tempFileinfo.partInfo[i].PartEndAddress;
                        startEndAddress += CInfoStringName.GetInfoString("Address_Range_Info") + "[0x" + startaddress.ToString("X8") + " 0x" + EndAddress.ToString("X8") + "]    ";
                    }
                    else
                    {
                        // Adjacent parts whose start plus size meets the next start are shown as
                        // one range. Example: [0x08000000, size 0x100] then a part at 0x08000100
                        // make one range, but a next part at 0x08000200 starts a second range.
                        if (tempFileinfo.partInfo[i].PartStartAddress + tempFileinfo.partInfo[i].PartSize != tempFileinfo.partInfo[i + 1].PartStartAddress)
                        {
                            EndAddress = tempFileinfo.partInfo[i].PartEndAddress;
                            startEndAddress += CInfoStringName.GetInfoString("Address_Range_Info") + "[0x" + startaddress.ToString("X8") + " 0x" + EndAddress.ToString("X8") + "]    ";
                            startaddress = tempFileinfo.partInfo[i + 1].PartStartAddress;
                        }
                    }
                }
                // The checksum is stored on tempFileinfo and is only formatted here as 8 hex
                // digits.
                startEndAddress += CInfoStringName.GetInfoString("CheckSum_Info") + ": 0x" + tempFileinfo.Filechecksum.ToString("X8");
                string fileInfostr2 = startEndAddress;
                System.Threading.Thread.Sleep(5);

                if (tempList.Count > 0)
                {
                    DataTable valuetable = null;
                    // Clone copies the column layout only. ImportRow then copies each row into the
                    // single table, and every per-part table is emptied and dropped as soon as its
                    // rows are copied.
                    valuetable = tempList[0].Clone();
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        foreach (DataRow dr in tempList[i].Rows)
                        {
                            valuetable.ImportRow(dr);
                        }
                        tempList[i].Clear();
                        tempList[i].Columns.Clear();
                        tempList[i] = null;
                    }
                    tempList.Clear();
                    tempList = null;                    
                    frm_Progress.SetProgress(100, 95);
                    System.Threading.Thread.Sleep(5);
                    // Each setter uses Invoke, which waits for the UI thread, so the grid is bound
                    // before the tab text (file name) and group text (ranges and checksum) change.
                    SetFileInfo1_table(valuetable);
                    SetFileInfo1_TabInfo(fileInfostrFile);
                    SetFileInfo1_groupInfo(fileInfostr2);
                    GC.Collect();
                }
                frm_Progress.SetProgress(100, 100);
                System.Threading.Thread.Sleep(5);
            }
            catch
            {
                GC.Collect();
                frm_Progress.SetProgress(100, 100);
                System.Threading.Thread.Sleep(5);
            }
        }
        /// <summary>
        /// Fixes GridViewNum to 1 and shows the opening message in the progress window.
        /// </summary>
        private void AddValueToTable(int bitnum, ref FileInfo tempFileinfo)
        {
            AddFileDataToTable(bitnum, 1, tempFileinfo, CInfoStringName.GetInfoString("Is_Openning_Info"));
        }

        /// <summary>
        /// The instruction part of an active SLIB, sectors SlibSP up to the data start SlibSDP (or
        /// to SlibEP when it has no data part), cannot be read. Status 0 gives an empty range.
        /// </summary>
        private void GetSlibInstructionArea(int sectorSize, int status, ushort SlibSP, ushort SlibSDP, ushort SlibEP, out uint startAddress, out uint endAddress)
        {
            startAddress = 0;
            endAddress = 0;
            if (status == 0)
                return;
            // Example with sectorSize 1024, SlibSP 10, SlibSDP 12, SlibEP 15: endSector is 11, so
            // the range is base+0x2800 to base+0x2FFF. With SlibSDP 0, which is not above SlibSP,
            // endSector is 15 and the range ends at base+0x3FFF.
            uint endSector = (SlibSDP > SlibSP && SlibSDP <= SlibEP) ? (uint)SlibSDP - 1 : SlibEP;
            startAddress = ShareParameter.ATCHIP_FLASH_BASE_ADDRESS + (uint)SlibSP * (uint)sectorSize;
            endAddress = ShareParameter.ATCHIP_FLASH_BASE_ADDRESS + (endSector + 1) * (uint)sectorSize - 1;
        }

        /// <summary>
        /// Where the SLIB range lies in the read range: 0 apart, 1 over the read start, 2 over the
        /// read end, 3 inside the read range, 4 over all of it.
        /// </summary>
        private int GetSlibAddressInReadAddressPositon(uint readStart, uint readEnd, uint slibStart, uint slibEnd)
        {
            // Covering (4) is tested before 1 and 2 because a covering range would also pass both
            // of those tests. Example: read 0x100..0x1FF and SLIB 0x180..0x27F overlap, the SLIB
            // starts after the read start and ends at or past the read end, so the result is 2.
            if (slibEnd < readStart || slibStart > readEnd)
                return 0;
            if (slibStart <= readStart && slibEnd >= readEnd)
                return 4;
            if (slibStart <= readStart)
                return 1;
            if (slibEnd >= readEnd)
                return 2;
            return 3;
        }

        /// <summary>
        /// Loads the file through FileOperation.OpenFile and shows an error box for each failure
        /// code. It returns false for codes 1, 2 and 3 and true for any other code.
        /// </summary>
        public static bool OpenDownloadFile(ref FileInfo tempFileinfo, bool ThreadDisplay = false)
        {
            MessageBoxOptions x_option = 0;
            // ServiceNotification makes the box appear on the active desktop without an owner
            // window, for calls made off the UI thread.
            if (ThreadDisplay == true)
            {
                x_option = MessageBoxOptions.ServiceNotification;
            }

            int resultMessageInfo = FileOperation.OpenFile(ref tempFileinfo);
            if (resultMessageInfo == 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("File_Path_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, x_option);
                return false;
            }
            else if (resultMessageInfo == 2)
            {
                MessageBox.Show(tempFileinfo.FilePath + " " + CInfoStringName.GetInfoString("File_Format_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                     MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, x_option);
                return false;
            }
            else if (resultMessageInfo == 3)
            {
                MessageBox.Show(tempFileinfo.FilePath + " " + CInfoStringName.GetInfoString("File_Format_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                     MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, x_option);
                return false;
            }
            return true;
        }

        #endregion

        #region 线程函数

        /// <summary>
        /// Binds d to the memory grid and sets its column layout, or clears the grid when d is
        /// null. Called off the UI thread, it re-enters itself there through Invoke and waits for
        /// it.
        /// </summary>
        private void SetMemoryInfo1_table(DataTable d)
        {           
            if (this.dataGridView_memo1.InvokeRequired)
            {
                SetGradViewCallback d2 = new SetGradViewCallback(SetMemoryInfo1_table);
                this.Invoke(d2, new object[] { d });
            }
            else
            {
                if (d != null)
                {
                    dataGridView_memo1.DataSource = d;
                    // The last column is the text column and column 0 the address. Neither can be
                    // sorted, so the dump keeps its address order.
                    dataGridView_memo1.Columns[d.Columns.Count - 1].Width = 200;
                    dataGridView_memo1.Columns[d.Columns.Count - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                    dataGridView_memo1.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
                    for (int i = 1; i < d.Columns.Count - 1; i++)
                    {
                        dataGridView_memo1.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                        // Width and input length follow the layout implied by the column count: 18
                        // columns use 2-digit byte cells, 10 use 4-digit halfword cells, 6 use
                        // 8-digit word cells, and any other count uses the byte settings.
                        switch (d.Columns.Count)
                        {
                            case 18:
                                dataGridView_memo1.Columns[i].Width = 30;
                                (dataGridView_memo1.Columns[i] as DataGridViewTextBoxColumn).MaxInputLength = 2;
                                break;
                            case 10:
                                dataGridView_memo1.Columns[i].Width = 50;
                                (dataGridView_memo1.Columns[i] as DataGridViewTextBoxColumn).MaxInputLength = 4;
                                break;
                            case 6:
                                dataGridView_memo1.Columns[i].Width = 90;
                                (dataGridView_memo1.Columns[i] as DataGridViewTextBoxColumn).MaxInputLength = 8;
                                break;
                            default:
                                dataGridView_memo1.Columns[i].Width = 30;
                                (dataGridView_memo1.Columns[i] as DataGridViewTextBoxColumn).MaxInputLength = 2;
                                break;
                        }
                    }
                    dataGridView_memo1.Columns[0].DefaultCellStyle.BackColor = Color.SandyBrown;
                    // Freezing the address column keeps it visible while the data columns scroll
                    // sideways.
                    dataGridView_memo1.Columns[0].Frozen = true;
                }
                else
                {
                    // With a null argument, the bound table is emptied and detached and the group
                    // caption is cleared. This happens only when the grid shows more than one row.
                    if (dataGridView_memo1.Rows.Count > 1)
                    {
                        d = (DataTable)dataGridView_memo1.DataSource;
                        d.Rows.Clear();
                        d.Columns.Clear();
                        d = null;
                        dataGridView_memo1.DataSource = d;
                        groupBox_memo1.Text = string.Empty;
                    }
                }
            }
        }
        private void SetMemoryInfo1_groupInfo(string text1)
        {
            if (this.groupBox_memo1.InvokeRequired)
            {
                SetGradViewText d2 = new SetGradViewText(SetMemoryInfo1_groupInfo);
                this.Invoke(d2, new object[] { text1 });
            }
            else
            {
                groupBox_memo1.Text = text1;
            }
        }
        /// <summary>
        /// Same layout as SetMemoryInfo1_table, but with no null branch: d is dereferenced, so it
        /// has to be non-null.
        /// </summary>
        private void SetFileInfo1_table(DataTable d)
        {
            if (this.dataGridView_file1.InvokeRequired)
            {
                SetGradViewCallback d2 = new SetGradViewCallback(SetFileInfo1_table);
                this.Invoke(d2, new object[] { d });
            }
            else
            {
                dataGridView_file1.DataSource = d;
                dataGridView_file1.Columns[d.Columns.Count - 1].Width = 200;
                dataGridView_file1.Columns[d.Columns.Count - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView_file1.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
                for (int i = 1; i < d.Columns.Count - 1; i++)
                {
                    dataGridView_file1.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                    switch (d.Columns.Count)
                    {
                        case 18:
                            dataGridView_file1.Columns[i].Width = 30;
                            (dataGridView_file1.Columns[i] as DataGridViewTextBoxColumn).MaxInputLength = 2;
                            break;
                        case 10:
                            dataGridView_file1.Columns[i].Width = 50;
                            (dataGridView_file1.Columns[i] as DataGridViewTextBoxColumn).MaxInputLength = 4;
                            break;
                        case 6:
                            dataGridView_file1.Columns[i].Width = 90;
                            (dataGridView_file1.Columns[i] as DataGridViewTextBoxColumn).MaxInputLength = 8;
                            break;
                        default:
                            dataGridView_file1.Columns[i].Width = 30;
                            (dataGridView_file1.Columns[i] as DataGridViewTextBoxColumn).MaxInputLength = 2;
                            break;
                    }
                }
                dataGridView_file1.Columns[0].DefaultCellStyle.BackColor = Color.SandyBrown;
                dataGridView_file1.Columns[0].Frozen = true;
            }
        }

        private void SetFileInfo1_groupInfo(string text1)
        {
            if (this.groupBox_file1.InvokeRequired)
            {
                SetGradViewText d2 = new SetGradViewText(SetFileInfo1_groupInfo);
                this.Invoke(d2, new object[] { text1 });
            }
            else
            {
                groupBox_file1.Text = text1;
            }
        }
        private void SetFileInfo1_TabInfo(string text1)
        {
            if (this.tabPage_file1.InvokeRequired)
            {
                SetGradViewText d2 = new SetGradViewText(SetFileInfo1_TabInfo);
                this.Invoke(d2, new object[] { text1 });
            }
            else
            {
                tabPage_file1.Text = text1;
            }
        }

        #endregion

        #region 按钮事件
        public void RefreshPersentAndInfo(string str, string str1)
        {
            // Composes a line such as the sector text, then str, then " @0x" and str1, then the
            // erase-finished text, and shows it with false as the second argument.
            OprationInfoDisplay(CInfoStringName.GetInfoString("Sector_Info") + str + " @0x" + str1 + " "+ CInfoStringName.GetInfoString("Erase_Finished_Info"), false);
        }
        /// <summary>
        /// 擦除执行事件回调函数
        /// </summary>
        public byte dlf_ShowResultEvent3(int eraseFlag)
        {
            // eraseFlag selects the target: 0 main flash at its full size, 1 external flash
            // (Bank3), 2 system memory, 3 BLE all space, 4 BLE code space, 5 QSPI chip. The return
            // is 0 on success or the link's error code.
            byte resultErrorCode = 0;
            if (eraseFlag == 0)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("Flash_Erase_Wait_Info"), false);
                // 160 is returned when the pre-operation check fails. The BLE and QSPI branches
                // use their own check methods but return the same value.
                if (!BeginOperationCheck(true)) return 160;
                uint tempSize = ShareParameter.GetFlashSize();
                resultErrorCode=m_LinkInterface.FlashErase(tempSize, ShareParameter.AT32DeviceSerial);
                // A nonzero link code is returned at once, so the completion message is not shown.
                if (resultErrorCode != 0)
                {                    
                    return resultErrorCode;
                }
                OprationInfoDisplay(CInfoStringName.GetInfoString("Flash_Erase_Info"), true);
            }
            else if (eraseFlag == 1)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("ExtFlash_Erase_Wait_Info"), false);
                if (!BeginOperationCheck(true)) return 160;
                // Bank3 is enabled with its remap, type, size and an address parsed from a base-16
                // string before the erase is issued.
                m_LinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap,(byte)ShareParameter.Bank3Type,ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
                resultErrorCode = m_LinkInterface.ExtFlashErase(eraseBank3WaitTime,ShareParameter.AT32DeviceSerial);
                if (resultErrorCode != 0)
                {
                        
                    return resultErrorCode;
                }
                OprationInfoDisplay(CInfoStringName.GetInfoString("ExtFlash_Erase_Info"), true);
            }
            else if(eraseFlag == 2)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("SysMemo_Erase_Wait_Info"), false);
                if (!BeginOperationCheck(true)) return 160;
                resultErrorCode = m_LinkInterface.SysMemoryErase();
                if (resultErrorCode != 0)
                {                    
                    return resultErrorCode;
                }
                OprationInfoDisplay(CInfoStringName.GetInfoString("SysMemo_Erase_Info"), true);
            }
            else if (eraseFlag == 3)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Wait_Info"), false);
                if (!BeginBLEOperationCheck(true)) return 160;
                resultErrorCode = m_LinkInterface.ATLINK_BLE_Erase_AllSpace();
                if (resultErrorCode != 0)
                {
                    return resultErrorCode;
                }
                OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Info"), true);
            }
            else if (eraseFlag == 4)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Wait_Info"), false);
                if (!BeginBLEOperationCheck(true)) return 160;
                resultErrorCode = m_LinkInterface.ATLINK_BLE_Erase_CodeSpace();
                if (resultErrorCode != 0)
                {
                    return resultErrorCode;
                }
                OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Info"), true);
            }
            else if (eraseFlag == 5)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Wait_Info"), false);
                if (!BeginQSPIOperationCheck(true)) return 160;
                resultErrorCode = m_LinkInterface.QSPI_ChipErase();
                if (resultErrorCode != 0)
                {
                    return resultErrorCode;
                }
                OprationInfoDisplay(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Info"), true);
            }
            // A flag outside 0 to 5 returns 0 without doing anything.
            return resultErrorCode;
        }

        /// <summary>
        /// Empties and unbinds the memory grid and clears its caption. It touches the controls
        /// directly with no Invoke, unlike the setters above, and always returns true.
        /// </summary>
        private bool dlf_ShowResultEvent4()
        {
            groupBox_memo1.Text = "";
            DataTable dt = (System.Data.DataTable)dataGridView_memo1.DataSource;
            if (dt != null)
            {
                dt.Clear();
            }
            dt = null;
            dataGridView_memo1.DataSource = dt; 
            GC.Collect();
            return true;
        }
        /// <summary>
        /// Appends str to the checksum box. Called from another thread, it re-queues itself on the
        /// UI thread through Invoke.
        /// </summary>
        private void dlf_ShowResultEvent5(string str)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => dlf_ShowResultEvent5(str)));
                return;
            }
            txt_CheckSum.AppendText(str);
        }

        /// <summary>
        /// Refreshes the UI file list. If the file at fileIndex has the same path and start address
        /// as the file currently displayed, its table is rebuilt on a new thread.
        /// </summary>
        private void dlf_ShowResultEvent7(int fileIndex)
        {
            AddFileInfoToUIList(ShareParameter.listFileInfo);
            FileInfo tempFileInfo = ShareParameter.listFileInfo[fileIndex];
            if(tempFileInfo.FilePath == ShareParameter.CurrentDisplayFileInfo.FilePath && tempFileInfo.StartAddress == ShareParameter.CurrentDisplayFileInfo.StartAddress)
            {
                // This static switch turns off the WinForms cross-thread check for all controls,
                // so OpenFileToTableDisplay can read cbox_datawidth from the worker thread.
                CheckForIllegalCrossThreadCalls = false;              
                Thread th = new Thread(OpenFileToTableDisplay);
                // Copying both cultures makes culture-dependent formatting and resource lookups on
                // the worker match the calling thread.
                th.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                th.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                th.Start(fileIndex);
            }
        }

        /// <summary>
        /// Thread entry point that receives the file index boxed as object. It picks the width from
        /// the combo box and rebuilds the file table. m_showProgressBarFlag is cleared for the load
        /// and set back afterwards.
        /// </summary>
        private void OpenFileToTableDisplay(object index)
        {
            m_showProgressBarFlag = false;       
            int fileIndex = (int)index;
            FileInfo tempfileInfo = ShareParameter.listFileInfo[fileIndex];
            int bitnum = 8;
            // Index 0, or -1 when nothing is selected, gives 8-bit; index 1 gives 16-bit; any
            // other index gives 32-bit.
            if (cbox_datawidth.SelectedIndex == 0 || cbox_datawidth.SelectedIndex ==-1)
            {
                bitnum = 8;// header0;
            }
            else if (cbox_datawidth.SelectedIndex == 1)
                {
                    bitnum = 16;// header1;
                }
                else
                {
                    bitnum = 32;// header2;
                }
            AddValueToTable(bitnum,ref tempfileInfo);
            // Recorded only after the table is built, so later comparisons in dlf_ShowResultEvent7
            // see the file actually on screen.
            ShareParameter.CurrentDisplayFileInfo = ShareParameter.listFileInfo[fileIndex];
            m_showProgressBarFlag = true;
        }

        /// <summary>
        /// Reads the device memory covering each part of tempFileInfo, builds the memory grid
        /// through m_LinkInterface.MemoryUpdateGridViewAndCheckSum, and shows the ranges and summed
        /// checksum. resetrunflag is not read here. A failed read closes the progress bar, reports
        /// the link code and abandons the whole display.
        /// </summary>
        private void ShowMemeoyInfoForDownload(int bitNum, int resetrunflag, ref FileInfo tempFileInfo)
        {
            ShowProgressBar(1);
            SetProgressBarInfo(CInfoStringName.GetInfoString("Memory_Reading_Info")); 

            string fileType = tempFileInfo.LoadFileType.ToUpper();            
            //SCB_ICSR
            ushort Value_PENDSTSET = 0x00;
            //SYSTICK
            ushort Value_CSR = 0; 
            //SCB_AIRCR
            ushort Value_SEX = 0;
            ushort Value_VTOR = 0;
            int GetratusValue = 0;
            uint startaddresscode = 0;
            uint endaddresscode = 0;  
            // The SLIB status is queried only for J-Link with these two series. Otherwise
            // GetratusValue stays 0 and the skipped range stays 0..0.
            if(ShareParameter.LinkType == "J-Link")
            {
                if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F415 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32WB415)
                {
                    GetratusValue = GetSlibStatus(out Value_PENDSTSET, out Value_CSR, out Value_SEX, out Value_VTOR);
                    GetSlibInstructionArea(ShareParameter.FlashSectorSize, GetratusValue, Value_PENDSTSET, Value_CSR, Value_SEX, out startaddresscode, out endaddresscode);
                }
            }
            
            List<DataTable> tempList = new List<DataTable>();
            DataTable tempSubTable = null;
            int CurrentReadLen = 0;
            int CurrentreadTotalLen = 0;
            // Bit 1 of FileInMemoPos marks a file placed in Bank3, which is enabled before any
            // read.
            if ((tempFileInfo.FileInMemoPos & 0x2) == 2)
            {
                //Bank3不能直接读取。需要先使能
                m_LinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap, (byte)ShareParameter.Bank3Type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
            }

            byte resultMessageInfo = 0;
            int TotalNum = tempFileInfo.FileSize;
            int CurrentreadNum = 0;
            for (int partIndex = 0; partIndex < tempFileInfo.partInfo.Count; partIndex++)
            {
                // readMemeoryData receives the part laid out at its own offsets. tempArray is
                // scratch space for partial reads, which always land from index 0 and are then
                // copied into place.
                byte[] readMemeoryData = new byte[tempFileInfo.partInfo[partIndex].PartSize];
                byte[] tempArray = new byte[tempFileInfo.partInfo[partIndex].PartSize];
                int startAddr = (int)tempFileInfo.partInfo[partIndex].PartStartAddress;
                int readSize =(int)tempFileInfo.partInfo[partIndex].PartSize;
                for (int i = 0; i < tempFileInfo.partInfo[partIndex].PartSize; i++)
                {
                    readMemeoryData[i] = 0;
                    tempArray[i] = 0;
                }
                // Same gate as the status query above, plus a positive status. Without it, the
                // addresses are read in full.
                if ((ShareParameter.LinkType == "J-Link") && (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F415 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32WB415) && GetratusValue>0)
                {                 
                    // The running CurrentreadNum passed with TotalNum to each ReadMemory grows by
                    // exactly readSize per part, counting skipped bytes as well.
                    int result = GetSlibAddressInReadAddressPositon((uint)startAddr, (uint)(startAddr + readSize - 1), startaddresscode, endaddresscode);
                    if (result == 1)
                    {
                        // SLIB covers the part start. Example: part 0x08000000..0x080007FF and
                        // SLIB ending at 0x080003FF give CurrentReadLen1 0x400 skipped and
                        // readSize1 0x400 read from 0x08000400 into offset 0x400.
                        uint readStartaddress = endaddresscode+1;
                        int CurrentReadLen1 = (int)endaddresscode - startAddr+1;
                        int readSize1 = startAddr + readSize-1 - (int)endaddresscode;
                        resultMessageInfo = m_LinkInterface.ReadMemory(readStartaddress, readSize1, tempArray, CurrentreadNum, TotalNum,ShareParameter.AT32DeviceSerial);
                        if (resultMessageInfo != 0)
                        {
                            CloseProgressBar();
                            OperationResultErrorInfo(resultMessageInfo, CInfoStringName.GetInfoString("Memory_Read_Failed_Info"), true);
                            return;
                        }
                        else
                        {                            
                            CurrentreadNum = CurrentreadNum + readSize1;
                        }
                        
                        CurrentreadNum += CurrentReadLen1;
                        Array.Copy(tempArray, 0, readMemeoryData, (int)CurrentReadLen1, (int)readSize1);
                    }
                    else if(result == 2)
                    {
                        // SLIB covers the part end. Example: part 0x08000000..0x080007FF and SLIB
                        // from 0x08000600 read CurrentReadLen1 0x600 from the start and leave
                        // readSize1 0x200 at the end as zeros.
                        uint readStartaddress = (uint)startAddr;
                        int readSize1 = startAddr + readSize - (int)startaddresscode;
                        int CurrentReadLen1 = (int)startaddresscode - startAddr;
                        resultMessageInfo = m_LinkInterface.ReadMemory(readStartaddress, CurrentReadLen1, tempArray, CurrentreadNum, TotalNum, ShareParameter.AT32DeviceSerial);
                        if (resultMessageInfo != 0)
                        {
                            CloseProgressBar();
                            OperationResultErrorInfo(resultMessageInfo, CInfoStringName.GetInfoString("Memory_Read_Failed_Info"), true);
                            return;
                        }
                        else
                        {
                            CurrentreadNum = CurrentreadNum + CurrentReadLen1;
                        }

                        CurrentreadNum += readSize1;
                        Array.Copy(tempArray, 0, readMemeoryData, 0, (int)CurrentReadLen1);
                    }
                    else if (result ==3)
                    {
                        // SLIB lies inside the part. Example: part 0x08000000..0x080007FF and SLIB
                        // 0x08000200..0x080003FF read 0x200 bytes, skip 0x200, then read readSize2
                        // 0x400 from 0x08000400.
                        uint readStartaddress = (uint)startAddr;
                        uint readStartaddress1 = endaddresscode + 1;
                        int CurrentReadLen1 = (int)startaddresscode - startAddr;
                        int readSize1 = (int)endaddresscode - (int)startaddresscode+1;
                        int readSize2 = startAddr + readSize-1 - (int)endaddresscode;

                        resultMessageInfo = m_LinkInterface.ReadMemory(readStartaddress, CurrentReadLen1, tempArray, CurrentreadNum, TotalNum, ShareParameter.AT32DeviceSerial);
                        if (resultMessageInfo != 0)
                        {
                            CloseProgressBar();
                            OperationResultErrorInfo(resultMessageInfo, CInfoStringName.GetInfoString("Memory_Read_Failed_Info"), true);
                            return;
                        }
                        else
                        {
                            CurrentreadNum = CurrentreadNum + CurrentReadLen1;
                        }
                        CurrentreadNum += readSize1;
                        // This copy has to run before the second read, which overwrites tempArray
                        // from index 0.
                        Array.Copy(tempArray, 0, readMemeoryData, 0, (int)CurrentReadLen1);

                        resultMessageInfo = m_LinkInterface.ReadMemory(readStartaddress1, readSize2, tempArray, CurrentreadNum, TotalNum, ShareParameter.AT32DeviceSerial);
                        if (resultMessageInfo != 0)
                        {
                            CloseProgressBar();
                            OperationResultErrorInfo(resultMessageInfo, CInfoStringName.GetInfoString("Memory_Read_Failed_Info"), true);
                            return;
                        }
                        else
                        {
                            CurrentreadNum = CurrentreadNum + readSize2;
                        }
                        Array.Copy(tempArray, 0, readMemeoryData, (int)CurrentReadLen1+(int)readSize1, (int)readSize2);
                    }
                    else if(result == 4)
                    {
                        // The whole part lies in the SLIB area, so nothing is read and the part is
                        // displayed as zeros.
                        CurrentreadNum = CurrentreadNum + readSize;
                    }
                    else
                    {
                        // Status 0 (no overlap) reads the part in one call, as in the ordinary
                        // case below.
                        resultMessageInfo = m_LinkInterface.ReadMemory((uint)startAddr, readSize, readMemeoryData, CurrentreadNum, TotalNum, ShareParameter.AT32DeviceSerial);
                        if (resultMessageInfo != 0)
                        {
                            CloseProgressBar();
                            OperationResultErrorInfo(resultMessageInfo, CInfoStringName.GetInfoString("Memory_Read_Failed_Info"), true);
                            return;
                        }
                        else
                        {                            
                            CurrentreadNum = CurrentreadNum + readSize;
                        }
                    }
                }                 
                else
                {
                    resultMessageInfo = m_LinkInterface.ReadMemory((uint)startAddr, readSize, readMemeoryData, CurrentreadNum, TotalNum, ShareParameter.AT32DeviceSerial);                    
                    if (resultMessageInfo != 0)
                    {
                        CloseProgressBar();
                        OperationResultErrorInfo(resultMessageInfo, CInfoStringName.GetInfoString("Memory_Read_Failed_Info"), true);
                        return;
                    }
                    else
                    {                        
                        CurrentreadNum = CurrentreadNum + readSize;
                    }
                }
                

                // Returns the part's table and, through CurrentReadLen, a per-part value that is
                // summed into the checksum shown below.
                tempSubTable = m_LinkInterface.MemoryUpdateGridViewAndCheckSum(((uint)startAddr).ToString("X8"), tempFileInfo.partInfo[partIndex].PartSize, bitNum, out CurrentReadLen, readMemeoryData);
                CurrentreadTotalLen += CurrentReadLen;
                tempList.Add(tempSubTable);
            }
            // The sum is stored globally before the empty check, so it is set even when no table
            // is shown.
            ShareParameter.Memorychecksum = CurrentreadTotalLen;
            if (tempList.Count <= 0)
            {
                CloseProgressBar();
                return;
            }
           
            DataTable valuetable = null;
            // Same merge as in AddFileDataToTable: schema cloned, rows imported, and per-part
            // tables emptied and dropped.
            valuetable = tempList[0].Clone();
            for (int i = 0; i < tempList.Count; i++)
            {
                foreach (DataRow dr in tempList[i].Rows)
                {
                    valuetable.ImportRow(dr);
                }
                tempList[i].Clear();
                tempList[i].Columns.Clear();
                tempList[i] = null;
            }
            tempList.Clear();
            tempList = null;

            int datasize = 0;
            string  tempdisplayaddr = string.Empty;
            uint startaddress = 0;
            uint EndAddress = 0;

            startaddress = tempFileInfo.partInfo[0].PartStartAddress;
            // Same range merging as for the file view, so the two captions list ranges in the same
            // form for the same parts.
            for (int i = 0; i < tempFileInfo.partInfo.Count; i++)
            {
                datasize = datasize + tempFileInfo.partInfo[i].PartSize;
                if ((i + 1) == tempFileInfo.partInfo.Count)
                {
                    EndAddress = tempFileInfo.partInfo[i].PartEndAddress;
                    tempdisplayaddr = tempdisplayaddr + CInfoStringName.GetInfoString("Address_Range_Info") + "[0x" + startaddress.ToString("X8") + " 0x" + EndAddress.ToString("X8") + "]    ";
                }
                else
                {
                    if (tempFileInfo.partInfo[i].PartStartAddress + tempFileInfo.partInfo[i].PartSize != tempFileInfo.partInfo[i + 1].PartStartAddress)
                    {
                        EndAddress = tempFileInfo.partInfo[i].PartEndAddress;
                        tempdisplayaddr = tempdisplayaddr + CInfoStringName.GetInfoString("Address_Range_Info") + "[0x" + startaddress.ToString("X8") + " 0x" + EndAddress.ToString("X8") + "]    ";
                        startaddress = tempFileInfo.partInfo[i + 1].PartStartAddress;
                    }
                }
            }


            tempdisplayaddr = tempdisplayaddr + CInfoStringName.GetInfoString("CheckSum_Info") + ": 0x" + CurrentreadTotalLen.ToString("X8");
            // Each setter waits on the UI thread through Invoke, so the progress bar closes only
            // after the grid and caption are updated.
            SetMemoryInfo1_table(valuetable);
            SetMemoryInfo1_groupInfo(tempdisplayaddr);
            CloseProgressBar();
        }
        #endregion

    }

    
}
