/*
 * Writes the memory contents shown in a DataGridView to disk as a raw binary image, an Intel HEX
 * file or a Motorola S-record file, chosen by the extension of the path picked in a save dialog.
 * MemorySaveFile runs on the UI thread. It checks the grid, asks for a start address when the
 * first row's address is 0x00000000, and for binary output splits the rows into address-contiguous
 * parts. It then packs the table and those results into a FileOpenParam and starts one worker
 * thread. Each worker reads the same DataTable again, turns every hex cell into bytes, writes its
 * file, and reports through the progress bar, the status line and message boxes. The rest of the
 * file refreshes the grid at a new data width, stores the Bank3 size in the XML config, and sets
 * up menus per MCU.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {

        /// <summary>
        /// What MemorySaveFile hands to its writer thread.
        /// </summary>
        private class FileOpenParam
        {
            /// <summary>
            /// Target file for the HEX and S-record writers, and for a binary save that has a
            /// single part; left null when the binary save is split into several files.
            /// </summary>
            public string filename1;
            /// <summary>
            /// Folder for the numbered part files; set only when a binary save has more than one
            /// part.
            /// </summary>
            public string filepath;
            /// <summary>
            /// Number of binary parts; the binary writer loops this many times and the other
            /// writers never read it.
            /// </summary>
            public int partNum;
            /// <summary>
            /// Start row of each binary part, followed by one extra entry equal to the row count,
            /// so part j covers rows partBeginLine[j] up to partBeginLine[j + 1] - 1. Example:
            /// three rows split after the second give [0, 2, 3].
            /// </summary>
            public List<int> partBeginLine;
            /// <summary>
            /// The grid's own DataTable reference, so the worker reads the table as it stands while
            /// the worker runs.
            /// </summary>
            public DataTable ds;
        }

        /// <summary>
        /// Entry point for saving the grid: validates it, picks the output format from the chosen
        /// file's extension, gathers what the writer needs and returns as soon as the worker thread
        /// starts, so success or failure is reported later by that thread. Any return before a
        /// thread is started leaves the disk untouched.
        /// </summary>
        public void MemorySaveFile(DataGridView dataGridView)
        {
            // A grid bound to nothing and a grid with no rows get the same warning, both in a box
            // and in the status line.
            if (dataGridView.DataSource == null)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("GridView_Nodata_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(CInfoStringName.GetInfoString("GridView_Nodata_Info"), true);
                return;
            }

            if (dataGridView.Rows.Count < 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("GridView_Nodata_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(CInfoStringName.GetInfoString("GridView_Nodata_Info"), true);
                return;
            }

            // The cast expects the grid to be bound directly to a DataTable; the writers read this
            // table, not the grid cells, and parse column 0 as the row address in hex text.
            DataTable dataTable = (DataTable)(dataGridView.DataSource);
            ArrayList arrList = new ArrayList();

            // Columns 1 to dtColCount - 2 are the data cells; none of the writers reads the last
            // column.
            int dtColCount = dataTable.Columns.Count;
            int dtRowCount = dataTable.Rows.Count;

            //创建一个保存文件对话框
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            //设置文件类型
            saveFileDialog.Filter = "Bin Files(*.bin)|*.bin|Hex Files(*.hex)|*.hex|S Files(*.s19)|*.s19|S Files(*.srec)|*.srec";
            //打开保存文件对话框
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                //保存文件全部路径
                ShareParameter.SaveFilePath = saveFileDialog.FileName;
                string strFileName = "";
                strFileName = ShareParameter.SaveFilePath;

                OprationInfoDisplay(CInfoStringName.GetInfoString("File_Save_Wait_Info"), false);

                // A path that is not rooted stops the save here, so nothing is written. The
                // status line still shows the wait message set just above.
                if (!Path.IsPathRooted(strFileName)) return;

                long bintxt_count = 0;
                long readtxt_count = bintxt_count;

                // The format depends only on the last three or four characters, compared in upper
                // case: .hex selects Intel HEX, .s19 or .srec selects Motorola S3 records, and any
                // other ending, including .bin, is written as raw binary.
                if (strFileName.Substring((strFileName.Length - 3), 3).ToUpper() == "HEX")//保存为Intel的Hex文件格式
                {
                    // When the first row's address text is exactly 0x00000000, the HEX writer adds
                    // ShareParameter.Memorystartsddress to every row address; this dialog comes
                    // first, and cancelling it aborts the save with a status message.
                    if (dataTable.Rows[0][0].ToString() == "0x00000000")
                    {
                        MemoryStartAddressForm msaf = new MemoryStartAddressForm();
                        DialogResult dr = msaf.ShowDialog(this);

                        if (dr != DialogResult.OK)
                        {
                            OprationInfoDisplay(CInfoStringName.GetInfoString("File_Save_Cancel_Info"), true);
                            return;
                        }
                    }

                    FileOpenParam fopar = new FileOpenParam();
                    fopar.filename1 = strFileName;
                    fopar.ds = dataTable;

                    // The cross-thread check is a static setting, so turning it off here applies
                    // to every control and lets the worker update the status line directly.
                    Control.CheckForIllegalCrossThreadCalls = false;
                    Thread thread = new Thread(new ParameterizedThreadStart(MemorySaveFileHexThread));
                    // The worker takes the UI thread's culture and UI culture, so
                    // culture-sensitive work on it behaves as it does on the UI thread.
                    thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    thread.Start(fopar);
                } else if (strFileName.Substring(strFileName.Length - 3, 3).ToUpper() == "S19"
                    || strFileName.Substring(strFileName.Length - 4, 4).ToUpper() == "SREC") //Save Motorola S file format
                {
                    // Same start-address prompt as for HEX; the S-record writer applies the same
                    // 0x00000000 offset rule.
                    if (dataTable.Rows[0][0].ToString() == "0x00000000")
                    {
                        MemoryStartAddressForm msaf = new MemoryStartAddressForm();
                        DialogResult dr = msaf.ShowDialog(this);

                        if (dr != DialogResult.OK)
                        {
                            OprationInfoDisplay(CInfoStringName.GetInfoString("File_Save_Cancel_Info"), true);
                            return;
                        }
                    }
                    FileOpenParam fopar = new FileOpenParam();
                    fopar.filename1 = strFileName;
                    fopar.ds = dataTable;

                    Control.CheckForIllegalCrossThreadCalls = false;
                    Thread thread = new Thread(new ParameterizedThreadStart(MemorySaveFileMotorolaSThread));
                    thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    thread.Start(fopar);
                } else { //save as binary file
                    // The binary branch makes a dry pass over the rows first, so a bad cell or a
                    // declined multi-part prompt stops the save before any file or folder is
                    // created.
                    int i, j;
                    int new_add = 0;
                    // old_add holds the previous row's full address. Starting it at 0 means a
                    // first row at address 0 passes the same-address test, and a first row far
                    // from 0 passes the gap test; either one opens part 1.
                    int old_add = 0;
                    int blockNum = 0;
                    // Set when the previous row held fewer than 16 bytes, which forces the next
                    // row to start a new part.
                    bool newBlock = false;
                    ArrayList arrayList = new ArrayList();
                    List<int> tmp_list = new List<int>();
                    // split file by new linear base address
                    for (i = 0; i < dtRowCount; i++)
                    {
                        // A new part starts when the address repeats, jumps by more than 16 in
                        // either direction, or follows a short row, and each start is recorded as
                        // a row index in tmp_list. Example: rows at 0x08000000, 0x08000010 and
                        // 0x08000800 differ by 16 and then by 0x7F0, so tmp_list becomes [0, 2]:
                        // one part is rows 0-1 and the other is row 2.
                        new_add = ShareParameter.StringToInt32(dataTable.Rows[i][0].ToString(), 16);
                        string tmp_addr = dataTable.Rows[i][0].ToString();
                        if ((new_add - old_add == 0) || (Math.Abs(new_add - old_add) > 16) || newBlock )
                        {
                            blockNum++;
                            newBlock = false;
                            tmp_list.Add(i);
                        }
                        old_add = ShareParameter.StringToInt32(tmp_addr, 16);
                        new_add = ShareParameter.StringToInt32(tmp_addr.Substring(6, 4), 16);

                        //调整char值为byte数组
                        arrayList.Clear();
                        // Each cell is 2, 4, 6 or 8 hex digits, giving one to four bytes. It is
                        // split into byte pairs taken from the right, so the least significant
                        // byte comes first: "1234ABCD" becomes CD, AB, 34, 12. An empty cell ends
                        // the row, and any other length aborts the save.
                        for (j = 1; j < dtColCount - 1; j++)
                        {
                            if (dataTable.Rows[i][j].ToString().Length == 0) //此处为空，结束
                            {
                                break;
                            }
                            else if (dataTable.Rows[i][j].ToString().Length == 2)
                            {
                                arrayList.Add(dataTable.Rows[i][j].ToString());
                            }
                            else if (dataTable.Rows[i][j].ToString().Length == 4)
                            {
                                arrayList.Add(dataTable.Rows[i][j].ToString().Substring(2, 2));
                                arrayList.Add(dataTable.Rows[i][j].ToString().Substring(0, 2));
                            }
                            else if (dataTable.Rows[i][j].ToString().Length == 6)
                            {
                                arrayList.Add(dataTable.Rows[i][j].ToString().Substring(4, 2));
                                arrayList.Add(dataTable.Rows[i][j].ToString().Substring(2, 2));
                                arrayList.Add(dataTable.Rows[i][j].ToString().Substring(0, 2));
                            }
                            else if (dataTable.Rows[i][j].ToString().Length == 8)
                            {
                                arrayList.Add(dataTable.Rows[i][j].ToString().Substring(6, 2));
                                arrayList.Add(dataTable.Rows[i][j].ToString().Substring(4, 2));
                                arrayList.Add(dataTable.Rows[i][j].ToString().Substring(2, 2));
                                arrayList.Add(dataTable.Rows[i][j].ToString().Substring(0, 2));
                            }
                            else
                            {
                                MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                                return;
                            }
                        }
                        // This pass needs only the byte count; the bytes themselves are rebuilt by
                        // the writer thread.
                        if (arrayList.Count < 16)
                        {
                            newBlock = true;
                        }
                        arrayList.Clear();
                    }
                    // The closing entry, equal to the row count, gives the last part its end row.
                    tmp_list.Add(dtRowCount);


                    // With no part start recorded there is nothing to write, so the save is
                    // reported as failed.
                    if (blockNum <= 0)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                        return;
                    }

                    if (blockNum + 1 != tmp_list.Count) 
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                        return;
                    }

                    // More than one part means several output files, so the user must confirm;
                    // answering No ends the save without a status message.
                    if (blockNum > 1)
                    {
                        if (MessageBox.Show(CInfoStringName.GetInfoString("Save_Multiple_Addr_File"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            return;
                    }


                    string subpath=null;
                    if (blockNum > 1)
                    {

                        // The parts go into a folder next to the chosen file, named after it
                        // without its extension. For example, C:\out\image.bin gives the folder
                        // C:\out\image, and image.bin itself is not created.
                        string tmp_filename = Path.GetFileNameWithoutExtension(strFileName);
                        string tmp_path = Path.GetDirectoryName(strFileName);
                        subpath = tmp_path + "\\" + tmp_filename;
                        if (!Directory.Exists(subpath)) // if it doesn't exist, create 
                        {
                            Directory.CreateDirectory(subpath);
                        }
                    }


                    FileOpenParam fopar = new FileOpenParam();
                    // A single part writes to the chosen name; several parts leave filename1 null,
                    // and the writer builds the file names inside subpath.
                    if(blockNum== 1)
                        fopar.filename1 = strFileName;
                    else
                        fopar.filepath  = subpath;
                    fopar.partNum = blockNum;
                    fopar.partBeginLine = tmp_list;
                    fopar.ds = dataTable;
                    Control.CheckForIllegalCrossThreadCalls = false;
                    Thread thread = new Thread(new ParameterizedThreadStart(MemorySaveFileBinThread));
                    thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                    thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    thread.Start(fopar);
                }
            }
        }

        /// <summary>
        /// Null when the file cannot be created, e.g. when another program holds it or it is
        /// read-only.
        /// </summary>
        private static FileStream CreateSaveFile(string filename)
        {
            // FileMode.Create replaces the contents of an existing file; exceptions other than
            // these two, such as one for a malformed path, still propagate to the calling thread.
            try { return new FileStream(filename, FileMode.Create); }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }

        /// <summary>
        /// Writes each part as raw bytes: one file for a single part, otherwise one file per part
        /// named "&lt;part number&gt;_&lt;first row address&gt;.bin" in the part folder, e.g.
        /// 2_0x08000800.bin. A file that cannot be created, or a malformed cell, stops the whole
        /// run; parts already written stay on disk, and the progress bar is set to 100 before
        /// returning.
        /// </summary>
        private void MemorySaveFileBinThread(Object obj1)
        {
            FileOpenParam fopar = (FileOpenParam)obj1;
            int num = fopar.partNum;
            string filename = fopar.filename1;
            string filepath = fopar.filepath;
            List<int> partLine = fopar.partBeginLine;
            DataTable dataTable = fopar.ds;
            int dtColCount = dataTable.Columns.Count;
            int dtRowCount = dataTable.Rows.Count;

            ArrayList arrayList = new ArrayList();
            // blockCount advances once per pass of the outer loop, so it always equals j and
            // selects the same part as partLine[j].
            int blockCount = 0;
            int i_Row = 0;
            // savedRows counts across all parts, so the percentage covers the whole table rather
            // than the current file.
            int savedRows = 0;

            ShowProgressBar(1);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("File_Save_Wait_Info"));

            for (int j = 0; j < num; j++)
            {

                FileStream fileStream = null;

                //创建文件以写入  
                if (num == 1)
                {
                    fileStream = CreateSaveFile(filename);
                }
                else
                {
                    int tmp = j + 1;
                    // The name uses the address text exactly as it appears in column 0, including
                    // its 0x prefix.
                    string tmp_filename = tmp.ToString() + "_" + dataTable.Rows[partLine[j]][0].ToString() + ".bin";
                    filename = filepath + "\\" + tmp_filename;
                    fileStream = CreateSaveFile(filename);
                }
                if (fileStream == null)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);

                    frm_Progress.SetProgress(100, 100);
                    return;
                }

                BinaryWriter bw = new BinaryWriter(fileStream);

                int progressBar_pctInt = 0;

                // Rows from this part's start index up to, but not including, the next part's
                // start index.
                for (i_Row = partLine[blockCount]; i_Row < partLine[blockCount + 1]; i_Row++)
                {
                    //同一地址行中16字节数据，调整char值为byte数组
                    for (int i = 1; i < dtColCount - 1; i++)
                    {
                        // Same byte split as in MemorySaveFile; it is repeated here because that
                        // pass kept only the byte counts.
                        if (dataTable.Rows[i_Row][i].ToString().Length == 0) //此处为空，结束
                        {
                            break;
                        }
                        else if (dataTable.Rows[i_Row][i].ToString().Length == 2) //数据宽度8bit
                        {
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString());
                        }
                        else if (dataTable.Rows[i_Row][i].ToString().Length == 4) //数据宽度16bit，拆分字节
                        {
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString().Substring(2, 2));
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString().Substring(0, 2));
                        }
                        else if (dataTable.Rows[i_Row][i].ToString().Length == 6) //数据宽度24bit，拆分字节
                        {
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString().Substring(4, 2));
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString().Substring(2, 2));
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString().Substring(0, 2));
                        }
                        else if (dataTable.Rows[i_Row][i].ToString().Length == 8) //数据宽度32bit，拆分字节
                        {
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString().Substring(6, 2));
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString().Substring(4, 2));
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString().Substring(2, 2));
                            arrayList.Add(dataTable.Rows[i_Row][i].ToString().Substring(0, 2));
                        }
                        else
                        {
                            MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                            OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);

                            frm_Progress.SetProgress(100, 100);

                            bw.Close();
                            fileStream.Close();

                            return;
                        }
                    }

                    // Each hex pair becomes one byte, written in row order; the file holds no
                    // addresses, so only the part boundaries and the file names carry address
                    // information.
                    for (int i = 0; i < arrayList.Count; i++)
                    {
                        //保存数据
                        bw.Write(Convert.ToByte((string)(arrayList[i]), 16));
                    }
                    arrayList.Clear();

                    //刷新进度条，每1%刷新一次
                    savedRows++;
                    // Percent of all rows saved, truncated. The bar updates only when the whole
                    // percent rises, e.g. every fourth row with 400 rows. Each update also pauses
                    // the worker for 5 ms, so about 100 updates add roughly half a second.
                    int progressBar_pct = (int)(savedRows * 1.0 / dtRowCount * 100);
                    if (progressBar_pct > progressBar_pctInt)
                    {
                        frm_Progress.SetProgress(100, progressBar_pct);
                        progressBar_pctInt = progressBar_pct;
                        Thread.Sleep(5);
                    }
                }
                blockCount++;

                // The writer and stream are closed for each part before the next file is opened,
                // so every finished part is complete on disk even if a later part fails.
                bw.Close();
                fileStream.Close();

                OprationInfoDisplay(CInfoStringName.GetInfoString("File_Saveas_Info") + " [" + filename + "]", false);
            }

            frm_Progress.SetProgress(100, 100);

            OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Success_Info"), true);
            MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }

        /// <summary>
        /// Writes the table as Intel HEX. Each row becomes a type-00 data record at the low 16 bits
        /// of its address. A type-04 extended linear address record goes before it whenever the
        /// rules below call for one, and a type-01 end record closes the file.
        /// </summary>
        private void MemorySaveFileHexThread(Object obj1)
        {
            FileOpenParam fopar = (FileOpenParam)obj1;
            string filename = fopar.filename1;
            DataTable dataTable = fopar.ds;

            FileStream fileStream = CreateSaveFile(filename);
            if (fileStream == null)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                return;
            }
            StreamWriter sw = new StreamWriter(fileStream);

            string s = "";
            string str = "";

            int dtColCount = dataTable.Columns.Count;
            int dtRowCount = dataTable.Rows.Count;

            int i, j;
            string strData = string.Empty;
            byte checksum = 0;

            int checkSum = 0;
            ArrayList arrList = new ArrayList();

            string tempData = "";
            byte dataNum = 0;
            string change_buff = "";

            // Starting at -100 makes the first row's difference exceed 16 for any non-negative
            // address, so such a file opens with a type-04 record.
            int add_old = -100;
            int add_new = 0;
            // Set after a row at offset 0xFFF0 or after a short row; it forces the next row to
            // emit a fresh type-04 record.
            bool newLineBaseAdd = false;

            ShowProgressBar(1);
            SetProgressBarInfo(CInfoStringName.GetInfoString("File_Save_Wait_Info"));
            SetProgressStep(100, 0);

            int progressBar_pctInt = 0;

            //write file
            for (i = 0; i < dtRowCount; i++)
            {
                int int_add = 0;
                string str_add = string.Empty;


                if (dataTable.Rows[0][0].ToString() == "0x00000000")
                {
                    // For an offset table, the row address plus the start address is reformatted
                    // as 0x and eight hex digits, so the substring positions used below also work
                    // on it.
                    int_add = ShareParameter.StringToInt32(dataTable.Rows[i][0].ToString(), 16) + ShareParameter.StringToInt32(ShareParameter.Memorystartsddress, 16);
                    str_add = "0x" + int_add.ToString("X8");
                }
                else
                {
                    int_add = ShareParameter.StringToInt32(dataTable.Rows[i][0].ToString(), 16);
                    str_add = dataTable.Rows[i][0].ToString();
                }

                // An upward jump of more than 16, or a pending flag, emits a type-04 record
                // carrying address characters 2 to 5, the upper 16 bits. Its checksum is 0x100
                // minus 0x06 (the bytes 02, 00, 00, 04) minus the two address bytes, cut to one
                // byte: 0x0800 gives 0x100 - 0x0E = 0xF2, and for 0xFFFF the sum 0x204 wraps to
                // 0xFC.
                if (((int_add - add_old) > 16) || newLineBaseAdd)
                {
                    tempData = str_add;

                    //:02 0000 04 0800 F2
                    checksum = (byte)(0x100 - (0x06 + Convert.ToByte(tempData.Substring(2, 2), 16) + Convert.ToByte(tempData.Substring(4, 2), 16)));
                    s = ":02000004" + tempData.Substring(2, 2) + tempData.Substring(4, 2) + checksum.ToString("X2") + "\r\n";
                    sw.Write(s);
                    s = string.Empty;
                    newLineBaseAdd = false;
                }

                add_old = ShareParameter.StringToInt32(str_add, 16);
                // Characters 6 to 9 of the address text are its low 16 bits, which become the data
                // record's address field; e.g. 0x08001230 gives 0x1230.
                add_new = ShareParameter.StringToInt32(str_add.Substring(6, 4), 16);

                // 0xFFF0 is the last 16-byte row below a 64 KiB boundary, so a following
                // contiguous row falls in the next segment and needs its own type-04 record.
                if (add_new == 0xfff0) //Reset vector is FFF0,next line is new add
                {
                    newLineBaseAdd = true;
                }
 

                checkSum = 0;
                arrList.Clear();
                // Same byte split as in the other writers: byte pairs are taken from the right of
                // each cell, least significant first.
                for (j = 1; j < dtColCount - 1; j++)
                {
                    int columnByteCount = dataTable.Rows[i][j].ToString().Length;
                    if (dataTable.Rows[i][j].ToString().Length == 0) //此处为空，结束
                    {
                        break;
                    }
                    else if (dataTable.Rows[i][j].ToString().Length == 2)
                    {
                        arrList.Add(dataTable.Rows[i][j].ToString());
                    }
                    else if (dataTable.Rows[i][j].ToString().Length == 4)
                    {
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(2, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(0, 2));
                    }
                    else if (dataTable.Rows[i][j].ToString().Length == 6)
                    {
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(4, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(2, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(0, 2));
                    }
                    else if (dataTable.Rows[i][j].ToString().Length == 8)
                    {
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(6, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(4, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(2, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(0, 2));
                    }
                    else
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);

                        // On a bad cell the partly written file is closed and kept on disk,
                        // without an end record.
                        sw.Close();
                        fileStream.Close();

                        CloseProgressBar();
                        return;
                    }
                }

                // checkSum collects the data bytes as integers; strData and dataNum are reset only
                // after the record has been built.
                for (int k = 0; k < arrList.Count; k++)
                {
                    checkSum += ShareParameter.StringToInt32(arrList[k].ToString(), 16);

                    strData += arrList[k].ToString();
                    dataNum++;
                }

                // A row with fewer than 16 bytes forces a type-04 record before the next row.
                if (dataNum < 16)
                {
                    newLineBaseAdd = true;

                }

                //校验:一共多少个字节
                change_buff = dataNum.ToString("X2") + add_new.ToString("X4") + "00";

                // The record header is the byte count, the 16-bit offset and type 00, e.g.
                // 10123400 for 16 bytes at offset 0x1234; its bytes are added to the checksum as
                // well.
                arrList = ShareParameter.SplitLength(change_buff, 2);
                for (j = 0; j < arrList.Count; j++)
                {
                    checkSum += ShareParameter.StringToInt32((string)(arrList[j]), 16);
                }

                s = s + ":" + change_buff.ToUpper();
                s += strData;

                strData = "";
                dataNum = 0;

                // total is 0x100. Subtracting the full sum and printing the result as eight hex
                // digits gives a two's-complement value whose last two digits are the record
                // checksum. Example: a sum of 0x3F5 gives 0x100 - 0x3F5 = -757, printed FFFFFD0B,
                // so the checksum is 0B.
                int total = ShareParameter.IntParse("100", System.Globalization.NumberStyles.HexNumber);
                int subChk = total - checkSum;

                String tmp_chk = subChk.ToString("X8");
                ArrayList arr = new ArrayList();
                arr = ShareParameter.SplitLength(tmp_chk, 2);
                // Keeping only the last pair drops the higher digits, so sums above 0xFF still
                // yield the correct low byte.
                str = arr[arr.Count - 1].ToString();

                s = s + str + "\r\n";
                sw.Write(s);
                s = string.Empty;
                
                //刷新进度条，每1%刷新一次
                int progressBar_pct = (int)(i * 1.0 / dtRowCount * 100);
                // The percent uses the row index before the row is counted, so the loop reaches at
                // most 99; the final 100 is set after the end record.
                if (progressBar_pct > progressBar_pctInt)
                {
                    SetProgressStep(100, progressBar_pct);
                    progressBar_pctInt = progressBar_pct;
                    Thread.Sleep(5);
                }
            }

            // Type-01 end-of-file record, with checksum 0xFF (0x100 - 0x01).
            s = ":00000001FF\r\n";
            sw.Write(s);

            sw.Flush();
            sw.Close();
            fileStream.Close();
            SetProgressStep(100, 100);
            OprationInfoDisplay(CInfoStringName.GetInfoString("File_Saveas_Info") + " [" + filename + "]", false);

            OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Success_Info"), true);
            MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }

        /// <summary>
        /// Writes the table as Motorola S3 records, one per row with a full 32-bit address,
        /// followed by an S9 terminator. The same 0x00000000 rule adds
        /// ShareParameter.Memorystartsddress to each address. No segment records are needed,
        /// because every S3 record carries the whole address.
        /// </summary>
        private void MemorySaveFileMotorolaSThread(Object obj1)
        {
            FileOpenParam fopar = (FileOpenParam)obj1;
            string filename = fopar.filename1;
            DataTable dataTable = fopar.ds;

            FileStream fileStream = CreateSaveFile(filename);
            if (fileStream == null)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);
                return;
            }
            StreamWriter sw = new StreamWriter(fileStream);

            string s = "";

            int dtColCount = dataTable.Columns.Count;
            int dtRowCount = dataTable.Rows.Count;

            byte DateLength = 0;

            int i, j;
            byte checksum = 0;
            int checkSum = 0;
            ArrayList arrList = new ArrayList();

            ShowProgressBar(1);
            SetProgressBarInfo(CInfoStringName.GetInfoString("File_Save_Wait_Info"));
            SetProgressStep(100, 0);

            int progressBar_pctInt = 0;

            for (i = 0; i < dtRowCount; i++)
            {
                // Each row builds its record from scratch: type S3, count, eight-digit address,
                // data and checksum.
                int intAdd = 0;
                checkSum = 0;
                s = string.Empty;
                s += "S3";

                if (dataTable.Rows[0][0].ToString() == "0x00000000")
                {
                    intAdd = ShareParameter.StringToInt32(dataTable.Rows[i][0].ToString(), 16) + ShareParameter.StringToInt32(ShareParameter.Memorystartsddress, 16);
                }
                else
                {
                    intAdd = ShareParameter.StringToInt32(dataTable.Rows[i][0].ToString(), 16);
                }

                arrList = new ArrayList();
                for (j = 1; j < dtColCount - 1; j++)
                {
                    if (dataTable.Rows[i][j].ToString().Length == 0) //此处为空，结束
                    {
                        break;
                    }
                    else if (dataTable.Rows[i][j].ToString().Length == 2)
                    {
                        arrList.Add(dataTable.Rows[i][j].ToString());
                    }
                    else if (dataTable.Rows[i][j].ToString().Length == 4)
                    {
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(2, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(0, 2));
                    }
                    else if (dataTable.Rows[i][j].ToString().Length == 6)
                    {
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(4, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(2, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(0, 2));
                    }
                    else if (dataTable.Rows[i][j].ToString().Length == 8)
                    {
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(6, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(4, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(2, 2));
                        arrList.Add(dataTable.Rows[i][j].ToString().Substring(0, 2));
                    }
                    else
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Error_Info"), true);

                        sw.Close();
                        fileStream.Close();

                        CloseProgressBar();
                        return;
                    }
                }

                // The count byte covers the four address bytes, the data bytes and the checksum
                // byte: 16 data bytes give 16 + 5 = 21, written as 15.
                DateLength = (byte)(arrList.Count);
                DateLength += 5;
                s += DateLength.ToString("X2");

                // The checksum sums the count, each of the four address bytes and every data byte.
                // The top-byte mask is a uint constant, so that term is computed as long and cast
                // back, and the mask keeps bits 24 to 31 even when intAdd is negative.
                checkSum += DateLength;
                s += intAdd.ToString("X8");

                // 4 bytes
                checkSum += (int)((intAdd & 0xff000000) >> 24);
                checkSum += (intAdd & 0xff0000) >> 16;
                checkSum += (intAdd & 0xff00) >> 8;
                checkSum += (intAdd & 0xff);
                

                // Each data byte is added to the sum masked to 8 bits and appended as two
                // upper-case hex digits.
                for (int k = 0; k < arrList.Count; k++)
                {
                    int val = ShareParameter.StringToInt32(arrList[k].ToString(), 16);
                    
                    checkSum += val & 0xff;
                    s += val.ToString("X2");
                }


                // The checksum is the ones' complement of the low byte of the sum: a sum of 0x3F5
                // keeps F5 and gives 0xFF - 0xF5 = 0x0A.
                checksum = (byte)(checkSum & 0xff);
                checksum = (byte)(0xff - checksum);

                s += checksum.ToString("X2");
                s += "\r\n";
                sw.Write(s);
                s = string.Empty;

                checkSum = 0;

                //刷新进度条，每1%刷新一次
                int progressBar_pct = (int)(i * 1.0 / dtRowCount * 100);
                if (progressBar_pct > progressBar_pctInt)
                {
                    SetProgressStep(100, progressBar_pct);
                    progressBar_pctInt = progressBar_pct;
                    Thread.Sleep(5);
                }
            }

            // S9 terminator with a zero 16-bit start address; its count is 03 and its checksum is
            // 0xFF - 0x03 = 0xFC.
            s = "S9030000FC\r\n";
            sw.Write(s);

            sw.Flush();
            sw.Close();
            fileStream.Close();
            SetProgressStep(100, 100);
            OprationInfoDisplay(CInfoStringName.GetInfoString("File_Saveas_Info") + " [" + filename + "]", false);
            OprationInfoDisplay(CInfoStringName.GetInfoString("Save_Data_Success_Info"), true);
            MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
        }

        private void txt_address_KeyPress(object sender, KeyPressEventArgs e)
        {

        }
        /// <summary>
        /// Shows the displayed file and the memory range again in the new data width.
        /// </summary>
        private bool RefreshGridView(int bits)
        {
            // The file is reloaded into the table at the new width only when a path is recorded
            // and the file still exists. The memory-range refresh runs in either case, and its
            // result is returned. tempFileInfo is passed by ref, but nothing here writes it back
            // to ShareParameter.CurrentDisplayFileInfo.
            if (!string.IsNullOrEmpty(ShareParameter.CurrentDisplayFileInfo.FilePath) && File.Exists(ShareParameter.CurrentDisplayFileInfo.FilePath))
            {
                FileInfo tempFileInfo = ShareParameter.CurrentDisplayFileInfo;
                AddValueToTable(bits, ref tempFileInfo);
            }
            // The bit count is cast straight to ProgramDataWidth, so the enum receives the number
            // 8, 16 or 32.
            return ShowMemeoyInfoForRefresh((ProgramDataWidth)bits, txt_address.Text, txt_Size.Text);
        }

        /// <summary>
        /// Maps the data-width selection to bits: index 0 or no selection (-1) gives 8, index 1
        /// gives 16, and any other index gives 32; the outcome is reported in the status line.
        /// </summary>
        private void ThreadRefreshGridView()
        {
            bool bSuccess = false;

            if (cbox_datawidth.SelectedIndex == 0 || cbox_datawidth.SelectedIndex == -1)
            {
                bSuccess = RefreshGridView(8);
            }
            else if (cbox_datawidth.SelectedIndex == 1)
            {
                bSuccess = RefreshGridView(16);
            }
            else
            {
                bSuccess = RefreshGridView(32);
            }

            if (bSuccess)
                OprationInfoDisplay(CInfoStringName.GetInfoString("DataWidth_ChangeFinish_Info"), true);
            else
                OprationInfoDisplay(CInfoStringName.GetInfoString("DataWidth_ChangeFailed_Info"), true);
        }

        /// <summary>
        /// Sets the Bank3 erase wait from the size text and saves the size to the config file. Any
        /// text not listed gets the same wait as 16MB, which is 70.
        /// </summary>
        private void Bank3Size_updata(string size)
        {
            switch (size)
            {
                case "1MB":
                    eraseBank3WaitTime = 10;
                    break;
                case "2MB":
                    eraseBank3WaitTime = 15;
                    break;
                case "4MB":
                    eraseBank3WaitTime = 25;
                    break;
                case "8MB":
                    eraseBank3WaitTime = 35;
                    break;
                case "16MB":
                    eraseBank3WaitTime = 70;
                    break;
                default:
                    eraseBank3WaitTime = 70;
                    break;
            }

            ShareParameter.Bank3Size = size;

            // ShareParameter.Bank3Size is already updated above, so a missing config file skips
            // only the XML update.
            if (!File.Exists(ShareParameter.ConfigFilePath))
                return;

            // The whole config document is loaded and saved back in order to change the one
            // Configuration/Bank3Size node.
            XmlDocument xmlDoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
            OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Bank3Size", ShareParameter.Bank3Size.ToString());
            OperateXML.SaveXMLDoc(xmlDoc, ShareParameter.ConfigFilePath);
        }

        /// <summary>
        /// Sets the menus and buttons for the F403. SPIM configuration is enabled and QSPI
        /// disabled; the CRC items, the 415 and AP-mode items and block erase are hidden; the Bank3
        /// remap and the AP-mode flag are cleared.
        /// </summary>
        private void InitUIAndParam_F403()
        {
            // erase tab
            SysMemoEraseToolStripMenuItem.Visible = false;
            extFlashEraseToolStripMenuItem.Visible = true;
            flashEraseToolStripMenuItem.Visible = true;

            //init reamp
            ShareParameter.Bank3Remap = 0;

            // setting tab
            btn_SPIM_Config.ForeColor = Color.Black;
            btn_SPIM_Config.Enabled = true;
            btn_QSPI_Config.Enabled = false;

            // crc tab
            button_CRC.Visible = false;
            cRCVerifyToolStripMenuItem.Visible = false;
            button_FlashCRC.Visible = false;
            FlashCRCToolStripMenuItem.Visible = false;
            toolStripSeparator9.Visible = false;

            //设置     
            DisableSlibToolStripMenuItem.Visible = false;
            toolStripSeparator7.Visible = false;
            accessProtectToolStripMenuItem_415.Visible = false;
            accessProtectToolStripMenuItem.Visible = true;
            APModeToolStripMenuItem.Visible = false;
            toolStripSeparator8.Visible = false;
            blockEraseToolStripMenuItem.Visible = false;

            //init AP mode falg
            ShareParameter.MCUIsAPMode = false;
        }

        /// <summary>
        /// Same settings as InitUIAndParam_F403, except that the disable-SLIB item and its
        /// separator are shown, the CRC items depend on GetMCU413Type, and
        /// ShareParameter.Bank3Remap is left unchanged.
        /// </summary>
        private void InitUIAndParam_F413()
        {
            //erase
            SysMemoEraseToolStripMenuItem.Visible = false;
            extFlashEraseToolStripMenuItem.Visible = true;
            flashEraseToolStripMenuItem.Visible = true;

            //setting
            btn_SPIM_Config.ForeColor = Color.Black;
            btn_SPIM_Config.Enabled = true;
            btn_QSPI_Config.Enabled = false;

            //crc
            int mcu413Type = GetMCU413Type();
            DisableSlibToolStripMenuItem.Visible = true;
            toolStripSeparator7.Visible = true;
            // Only type 2 shows the CRC buttons, menu items and separator; every other value hides
            // them.
            if (mcu413Type == 2)
            {
                button_CRC.Visible = true;
                cRCVerifyToolStripMenuItem.Visible = true;
                button_FlashCRC.Visible = true;
                FlashCRCToolStripMenuItem.Visible = true;
                toolStripSeparator9.Visible = true;
            }
            else
            {
                button_CRC.Visible = false;
                cRCVerifyToolStripMenuItem.Visible = false;
                button_FlashCRC.Visible = false;
                FlashCRCToolStripMenuItem.Visible = false;
                toolStripSeparator9.Visible = false;
            }
            //setting
            accessProtectToolStripMenuItem_415.Visible = false;
            accessProtectToolStripMenuItem.Visible = true;
            APModeToolStripMenuItem.Visible = false;
            toolStripSeparator8.Visible = false;
            blockEraseToolStripMenuItem.Visible = false;

            //init AP mode falg
            ShareParameter.MCUIsAPMode = false;
        }
    }
}
