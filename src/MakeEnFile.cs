/*
 * Encrypts a firmware image with a key typed by the user and writes the result next to the source
 * file. button_OK_Click validates the key and the chosen file, then picks one of three converters
 * by file extension. HEX and S19/SREC files are parsed through MainFunctionForm.OpenDownloadFile,
 * each part is encrypted in place, and the parts are written back as Intel HEX or Motorola S3
 * records. BIN files are read whole, encrypted once and written as raw bytes. Each converter
 * returns the new path, or an empty string on failure, and that value decides which message is
 * shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace MivoNia
{
    /// <summary>
    /// 生成加密文件界面
    /// </summary>
    public partial class MakeEnFile : Form
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string m_DeviceSerils = string.Empty;

        /// <summary>
        /// Limit handed to ShareParameter.FilePathLengthProcess when a path is shown in a text box;
        /// the full paths stay in m_OriginalFilePath and m_EncryptionFilePath.
        /// </summary>
        private const int DOWNLOAD_PATH_MAXLEN = 63;

        private CLinkInterface m_CLinkInterface;

        /// <summary>
        /// Full path chosen in the open dialog; encryption works from this value, not from the text
        /// box, which usually holds a shortened form.
        /// </summary>
        private string m_OriginalFilePath;

        /// <summary>
        /// Full path of the last output file. It is empty before any run, after a failed run, and
        /// after a new source file is chosen.
        /// </summary>
        private string m_EncryptionFilePath;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="LinkInterface"></param>
        public MakeEnFile(CLinkInterface LinkInterface)
        {
            InitializeComponent();

            m_CLinkInterface = LinkInterface;

            // The form is clamped to the primary screen's working area, so neither its height nor
            // its width exceeds it.
            int widthOffset = 0;
            int heightOffset = 0;
            int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;

            if (this.Height > screenHeight)
            {
                this.Height = screenHeight;
                widthOffset = 0;
            }
            if (this.Width > screenWidth)
            {
                this.Width = screenWidth;
                heightOffset = 0;
            }

            this.Width += widthOffset;
            this.Height += heightOffset;
        }

        /// <summary>
        /// HEX文件加密
        /// </summary>
        private string HexFileEncrption(string filePath, string ATLinkSN)
        {
            //write file
            string enFilePath = filePath.Substring(0, filePath.Length - 3);
            // The last three characters of the path are replaced, so "app.hex" becomes "app.henc".
            enFilePath += "henc";

            // The output file is created or truncated before the source is parsed, so each failure
            // return below must close the writer and the stream before returning an empty path.
            FileStream writeFs = new FileStream(enFilePath, FileMode.Create);
            //获取StreamWriter对象
            StreamWriter sw = new StreamWriter(writeFs);

            //打开文件
            string FileName = filePath.Substring(filePath.LastIndexOfAny(new char[] { '\\', '/' }));
            // FileName still starts with the separator found by LastIndexOfAny, so Substring(1)
            // removes it to give the bare file name passed as LoadFileType.
            string s = FileName.Substring(1);
            string FilePath_BIG = s.ToUpper();

            FileInfo loadFile = default(FileInfo);

            loadFile.FilePath = filePath;
            loadFile.LoadFileType = s;
            byte[] encryptionKeyTemp = null;
            // OpenDownloadFile fills loadFile.partInfo with the parsed parts. Every part's bytes
            // are replaced by their encrypted form before any record is written.
            if (MainFunctionForm.OpenDownloadFile(ref loadFile, false))
            {
                for (int index = 0; index < loadFile.partInfo.Count; index++)
                {
                    encryptionKeyTemp = null;
                    Encryption.ByteDataEncryption(loadFile.partInfo[index].PartSize, ATLinkSN, loadFile.partInfo[index].pData, ref encryptionKeyTemp);
                    // A null result or a result longer than the part's buffer aborts with an empty
                    // path. Otherwise the encrypted bytes overwrite the start of pData and
                    // PartSize becomes the encrypted length, so the writer below emits exactly
                    // that many bytes.
                    if (encryptionKeyTemp == null)
                    {
                        sw.Close();
                        writeFs.Close();
                        return string.Empty;
                    }
                    if (encryptionKeyTemp.Length > loadFile.partInfo[index].pData.Length)
                    {
                        sw.Close();
                        writeFs.Close();
                        return string.Empty;
                    }
                    Array.Copy(encryptionKeyTemp, loadFile.partInfo[index].pData, encryptionKeyTemp.Length);
                    loadFile.partInfo[index].PartSize = encryptionKeyTemp.Length;
                }
            }
            else
            {
                sw.Close();
                writeFs.Close();
                return string.Empty;
            }

            string strLine = string.Empty;

            for (int index = 0; index < loadFile.partInfo.Count; index++)
            {
                // Each part opens with an extended linear address record carrying the upper 16
                // bits of its start address. Its checksum is the two's complement of 0x06 (byte
                // count 2 plus record type 4) plus both address bytes. For start 0x08000000 the
                // sum is 0x0E, giving ":020000040800F2".
                string startAddress = loadFile.partInfo[index].PartStartAddress.ToString("X8");
                byte addressByte = (byte)(0x100 - (0x06 + Convert.ToByte(startAddress.Substring(0, 2), 16) + Convert.ToByte(startAddress.Substring(2, 2), 16)));
                strLine = ":02000004" + startAddress.Substring(0, 2) + startAddress.Substring(2, 2) + addressByte.ToString("X2") + "\r\n";
                sw.Write(strLine);

                // Parts are written as 16-byte data records followed by one shorter record for the
                // remainder, so a 40-byte part gives two full lines and one 8-byte line.
                int lineCount = loadFile.partInfo[index].PartSize / 16;
                int remainCount = loadFile.partInfo[index].PartSize % 16;
                int hexAddress = 0;
                for (int i = 0; i < lineCount; i++)
                {
                    UInt32 binAddress = (UInt32)(loadFile.partInfo[index].PartStartAddress + i * 0x10);

                    //写入一行固定字符
                    strLine = string.Empty;
                    // A data record is ":10", the low 16 bits of the address, record type "00",
                    // the data bytes, then the checksum.
                    strLine += ":10" + binAddress.ToString("X8").Substring(4, 4) + "00";
                    // The checksum sum starts from the byte count and both address bytes and then
                    // adds every data byte. The two's complement of its low byte is written; a low
                    // byte of 0 gives 0x100, which the byte cast turns into 0.
                    hexAddress = 0x10 + (int)((binAddress & 0xff00) >> 8) + (int)(binAddress & 0x00ff);

                    for (int j = 0; j < 0x10; j++)
                    {
                        byte tempvalue = loadFile.partInfo[index].pData[i * 0x10 + j];
                        hexAddress += tempvalue;
                        strLine += tempvalue.ToString("X2");
                    }

                    addressByte = (byte)(hexAddress & 0xff);
                    addressByte = (byte)(0x100 - addressByte);
                    strLine += addressByte.ToString("X2");
                    strLine += "\r\n";
                    sw.Write(strLine);
                    binAddress += 0x10;
                }

                if (remainCount > 0)
                {
                    // The remainder record starts right after the last full line and uses
                    // remainCount as its byte count, both in the text and in the checksum sum.
                    UInt32 binAddress = (UInt32)(loadFile.partInfo[index].PartStartAddress + lineCount * 0x10);

                    //写入一行固定字符
                    strLine = string.Empty;
                    strLine += ":" + remainCount.ToString("X2") + binAddress.ToString("X8").Substring(4, 4) + "00";
                    hexAddress = remainCount + (int)((binAddress & 0xff00) >> 8) + (int)(binAddress & 0x00ff);

                    for (int j = 0; j < remainCount; j++)
                    {
                        byte tempvalue = loadFile.partInfo[index].pData[lineCount * 0x10 + j];
                        hexAddress += tempvalue;
                        strLine += tempvalue.ToString("X2");
                    }

                    addressByte = (byte)(hexAddress & 0xff);
                    addressByte = (byte)(0x100 - addressByte);
                    strLine += addressByte.ToString("X2");
                    strLine += "\r\n";
                    sw.Write(strLine);
                }
            }

            // Intel HEX end-of-file record, written once after all parts.
            strLine = ":00000001FF\r\n";
            sw.Write(strLine);
            sw.Close();
            writeFs.Close();

            return enFilePath;
        }

        /// <summary>
        /// Motorola格式文件加密
        /// </summary>
        private string MotorolaSFileEncrption(string filePath, string ATLinkSN)
        {
            //write file
            string enFilePath = string.Empty;
            // The four-character check runs first so that "app.srec" loses its whole extension;
            // "app.srec" and "app.s19" both become "app.senc".
            if (filePath.Substring(filePath.Length - 4, 4).ToUpper() == "SREC")
                enFilePath = filePath.Substring(0, filePath.Length - 4);
            else
                enFilePath = filePath.Substring(0, filePath.Length - 3);
            enFilePath += "senc";

            FileStream writeFs = new FileStream(enFilePath, FileMode.Create);
            //获取StreamWriter对象
            StreamWriter sw = new StreamWriter(writeFs);

            //打开文件
            string FileName = filePath.Substring(filePath.LastIndexOfAny(new char[] { '\\', '/' }));
            string s = FileName.Substring(1);
            string FilePath_BIG = s.ToUpper();

            FileInfo loadFile = default(FileInfo);

            loadFile.FilePath = filePath;
            loadFile.LoadFileType = s;
            byte[] encryptionKeyTemp = null;
            // Parsing and per-part encryption follow the same steps as in HexFileEncrption; only
            // the output records differ.
            if (MainFunctionForm.OpenDownloadFile(ref loadFile, false))
            {
                for (int index = 0; index < loadFile.partInfo.Count; index++)
                {
                    encryptionKeyTemp = null;
                    Encryption.ByteDataEncryption(loadFile.partInfo[index].PartSize, ATLinkSN, loadFile.partInfo[index].pData, ref encryptionKeyTemp);
                    if (encryptionKeyTemp == null)
                    {
                        sw.Close();
                        writeFs.Close();
                        return string.Empty;
                    }
                    if (encryptionKeyTemp.Length > loadFile.partInfo[index].pData.Length)
                    {
                        sw.Close();
                        writeFs.Close();
                        return string.Empty;
                    }
                    Array.Copy(encryptionKeyTemp, loadFile.partInfo[index].pData, encryptionKeyTemp.Length);
                    loadFile.partInfo[index].PartSize = encryptionKeyTemp.Length;
                }
            }
            else
            {
                sw.Close();
                writeFs.Close();
                return string.Empty;
            }

            string strLine = string.Empty;

            for (int index = 0; index < loadFile.partInfo.Count; index++)
            {
                int lineCount = loadFile.partInfo[index].PartSize / 16;
                int remainCount = loadFile.partInfo[index].PartSize % 16;
                // Here binAddress carries the full 32-bit address and advances by 0x10 after each
                // full line, so the remainder line continues from it.
                UInt32 binAddress = (UInt32)(loadFile.partInfo[index].PartStartAddress);

                int hexAddress = 0;
                for (int i = 0; i < lineCount; i++)
                {
                    strLine = string.Empty;

                    // Each line is an S3 record. Its count byte is the data length plus 5,
                    // covering four address bytes and the checksum, so full lines carry 0x15.
                    strLine += "S3";
                    hexAddress = 0;
                    byte tempvalue;
                    tempvalue = 0x10;
                    tempvalue += 0x05; //LEN
                    strLine += tempvalue.ToString("X2");
                    hexAddress += tempvalue;
                    strLine += binAddress.ToString("X8");
                    // The checksum sums the count, all four address bytes and the data, then takes
                    // 0xFF minus the low byte. For count 0x15, address 0x08000000 and data summing
                    // to 0x100, the sum is 0x11D, the low byte 0x1D, and the checksum 0xE2.
                    hexAddress += (int)((binAddress & 0xff000000) >> 24);
                    hexAddress += (int)(binAddress & 0x00ff0000) >> 16;
                    hexAddress += (int)(binAddress & 0x0000ff00) >> 8;
                    hexAddress += (int)(binAddress & 0x000000ff);

                    for (int j = 0; j < 0x10; j++)
                    {
                        tempvalue = loadFile.partInfo[index].pData[i * 0x10 + j];
                        hexAddress += tempvalue;
                        strLine += tempvalue.ToString("X2");
                    }

                    tempvalue = (byte)(hexAddress & 0xff);
                    tempvalue = (byte)(0xff - tempvalue);
                    strLine += tempvalue.ToString("X2");
                    strLine += "\r\n";
                    sw.Write(strLine);
                    binAddress += 0x10;
                }

                if (remainCount > 0)
                {
                    strLine = string.Empty;

                    strLine += "S3";
                    hexAddress = 0;
                    byte tempvalue;
                    // The remainder line uses remainCount + 5 as its count and follows the same
                    // checksum rule.
                    tempvalue = (byte)remainCount;
                    tempvalue += 0x05; //LEN
                    strLine += tempvalue.ToString("X2");
                    hexAddress += tempvalue;
                    strLine += binAddress.ToString("X8");
                    hexAddress += (int)((binAddress & 0xff000000) >> 24);
                    hexAddress += (int)(binAddress & 0x00ff0000) >> 16;
                    hexAddress += (int)(binAddress & 0x0000ff00) >> 8;
                    hexAddress += (int)(binAddress & 0x000000ff);

                    for (int j = 0; j < remainCount; j++)
                    {
                        tempvalue = loadFile.partInfo[index].pData[lineCount * 0x10 + j];
                        hexAddress += tempvalue;
                        strLine += tempvalue.ToString("X2");
                    }

                    tempvalue = (byte)(hexAddress & 0xff);
                    tempvalue = (byte)(0xff - tempvalue);
                    strLine += tempvalue.ToString("X2");
                    strLine += "\r\n";
                    sw.Write(strLine);
                }
            }

            // S9 termination record with address 0000; its checksum 0xFC is 0xFF minus the sum
            // 0x03.
            strLine = "S9030000FC\r\n";
            sw.Write(strLine);
            sw.Close();
            writeFs.Close();

            return enFilePath;
        }

        /// <summary>
        /// 二进制文件加密
        /// </summary>
        private string BinFileEncrption(string filePath, string ATLinkSN)
        {
            // The whole binary is read into memory one byte at a time, with the buffer sized from
            // the stream length cast to int.
            FileStream streamInput = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            BinaryReader binInput = new BinaryReader(streamInput);

            //文件中有多少字节
            int FileLength = (int)(streamInput.Length);
            byte[] FileBuffer = new byte[FileLength];
            byte[] encryptionKeyTemp = null;
            for (int i = 0; i < FileLength; i++)
            {
                FileBuffer[i] = binInput.ReadByte();
            }
            binInput.Close();
            streamInput.Close();

            encryptionKeyTemp = null;
            // The encrypted array is written out exactly as returned, so its length may differ
            // from the input; it is not copied back into FileBuffer.
            Encryption.ByteDataEncryption(FileLength, ATLinkSN, FileBuffer, ref encryptionKeyTemp);
            if (encryptionKeyTemp == null)
                return string.Empty;

            // "app.bin" becomes "app.benc". The output is created only after encryption has
            // succeeded, so this path needs no cleanup on failure.
            string enFilePath = filePath.Substring(0, filePath.Length - 3);
            enFilePath += "benc";

            FileStream write_fs = new FileStream(enFilePath, FileMode.Create);
            BinaryWriter write_bw = new BinaryWriter(write_fs);

            for (int i = 0; i < encryptionKeyTemp.Length; i++)
            {
                write_bw.Write(encryptionKeyTemp[i]);
            }
            write_bw.Close();
            write_fs.Close();

            return enFilePath;
        }

        /// <summary>
        /// 加密按钮
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            string ATLinkSN = txt_InputSN.Text;

            // The key checks run in order: the ShareParameter.IsLettersAndNumbers test, a length
            // of 6 to 24 characters, then a non-zero value from SW_GetEncrptionKey. Each failure
            // shows a message and returns before any file is opened.
            if (!ShareParameter.IsLettersAndNumbers(ATLinkSN))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Encryption_Key_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                return;
            }
            else if (string.IsNullOrEmpty(ATLinkSN) || ATLinkSN.Length < 6 || ATLinkSN.Length > 24)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Encryption_Key_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                return;
            }

            UInt32 Key1 = Encryption.SW_GetEncrptionKey(ATLinkSN);
            if (Key1 == 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Encryption_Key_Error1_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                return;
            }

            // Only the text box is tested for emptiness; the path used from here on is
            // m_OriginalFilePath.
            if (string.IsNullOrEmpty(txt_OriginalFile.Text))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Encryption_File_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                return;
            }

            string FilePath = m_OriginalFilePath;
            string FileName = FilePath.Substring(FilePath.LastIndexOfAny(new char[] { '\\', '/' }));
            string s = FileName.Substring(1);
            string FilePath_BIG = s.ToUpper();
            // The previous output path is cleared before converting, so a failed run never leaves
            // an older result on display.
            m_EncryptionFilePath = string.Empty;
            textBox_EncryptionFilePath.Text = string.Empty;

            // Dispatch compares the end of the upper-cased name, so "App.Hex" matches "HEX". A
            // name ending in S19 or SREC goes to the Motorola writer.
            if (FilePath_BIG.Substring(FilePath_BIG.Length - 3, 3) == "HEX") // HEX
            {
                m_EncryptionFilePath = HexFileEncrption(FilePath, ATLinkSN);
                textBox_EncryptionFilePath.Text = ShareParameter.FilePathLengthProcess(m_EncryptionFilePath, DOWNLOAD_PATH_MAXLEN);
            }
            else if (FilePath_BIG.Substring(FilePath_BIG.Length - 3, 3) == "BIN") // BIN
            {
                m_EncryptionFilePath = BinFileEncrption(FilePath, ATLinkSN);
                textBox_EncryptionFilePath.Text = ShareParameter.FilePathLengthProcess(m_EncryptionFilePath, DOWNLOAD_PATH_MAXLEN);
            }
            else if ((FilePath_BIG.Substring(FilePath_BIG.Length - 3, 3) == "S19")
                     || (FilePath_BIG.Substring(FilePath_BIG.Length - 4, 4) == "SREC")) // Motorola
            {
                m_EncryptionFilePath = MotorolaSFileEncrption(FilePath, ATLinkSN);
                textBox_EncryptionFilePath.Text = ShareParameter.FilePathLengthProcess(m_EncryptionFilePath, DOWNLOAD_PATH_MAXLEN);
            }
            else
            {
                MessageBox.Show(s + " " + CInfoStringName.GetInfoString("File_Format_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                return;
            }

            // An empty path from any converter means it failed, whether parsing, encryption or the
            // size check stopped it.
            if (m_EncryptionFilePath == string.Empty)
            {
                MessageBox.Show(s + " " + CInfoStringName.GetInfoString("Encryption_File_failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Encryption_File_Finished_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, 0);
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btn_OpenOriginalFile_Click(object sender, EventArgs e)
        {
            // Choosing a new source clears the output path, so the two boxes never show a source
            // together with the output of a different file.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "All FIles(*.*)|*.*|Bin Files(*.bin)|*.bin|Hex Files(*.hex)|*.hex|S Files(*.srec,*.s19)|*.srec;*.s19";
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                m_OriginalFilePath = openFileDialog1.FileName;
                txt_OriginalFile.Text = ShareParameter.FilePathLengthProcess(openFileDialog1.FileName, DOWNLOAD_PATH_MAXLEN);
                textBox_EncryptionFilePath.Text = string.Empty;
                m_EncryptionFilePath = string.Empty;
            }
        }

        private void txt_OriginalFile_MouseClick(object sender, MouseEventArgs e)
        {
            // The read-only box shows the full path while it is clicked; MouseLeave puts the
            // shortened form back.
            txt_OriginalFile.Text = m_OriginalFilePath;
        }

        private void txt_OriginalFile_MouseLeave(object sender, EventArgs e)
        {
            txt_OriginalFile.Text = ShareParameter.FilePathLengthProcess(m_OriginalFilePath, DOWNLOAD_PATH_MAXLEN);
        }

        private void textBox_EncryptionFilePath_MouseClick(object sender, MouseEventArgs e)
        {
            // Same full-path-on-click behaviour as the source box, using the stored output path.
            textBox_EncryptionFilePath.Text = m_EncryptionFilePath;
        }

        private void textBox_EncryptionFilePath_MouseLeave(object sender, EventArgs e)
        {
            textBox_EncryptionFilePath.Text = ShareParameter.FilePathLengthProcess(m_EncryptionFilePath, DOWNLOAD_PATH_MAXLEN);
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, and only when one was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体布局
        private Button button_Cancel;
        /// <summary>
        /// Its Click event is wired to button_OK_Click, which runs the whole validation and
        /// encryption sequence.
        /// </summary>
        private Button button_Begin;
        private TextBox txt_OriginalFile;
        private Label label_OriginalFile;
        private Button btn_OpenOriginalFile;
        private Label label_EncryptionFile;
        private TextBox textBox_EncryptionFilePath;
        private TextBox txt_InputSN;
        private Label label_key;
        private Label label1;

        /// <summary>
        /// 窗体布局
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MakeEnFile));
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Begin = new System.Windows.Forms.Button();
            this.txt_OriginalFile = new System.Windows.Forms.TextBox();
            this.label_OriginalFile = new System.Windows.Forms.Label();
            this.btn_OpenOriginalFile = new System.Windows.Forms.Button();
            this.label_EncryptionFile = new System.Windows.Forms.Label();
            this.textBox_EncryptionFilePath = new System.Windows.Forms.TextBox();
            this.txt_InputSN = new System.Windows.Forms.TextBox();
            this.label_key = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            resources.ApplyResources(this.button_Begin, "button_Begin");
            this.button_Begin.Name = "button_Begin";
            this.button_Begin.UseVisualStyleBackColor = true;
            this.button_Begin.Click += new System.EventHandler(this.button_OK_Click);
            resources.ApplyResources(this.txt_OriginalFile, "txt_OriginalFile");
            this.txt_OriginalFile.Name = "txt_OriginalFile";
            this.txt_OriginalFile.ReadOnly = true;
            this.txt_OriginalFile.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txt_OriginalFile_MouseClick);
            this.txt_OriginalFile.MouseLeave += new System.EventHandler(this.txt_OriginalFile_MouseLeave);
            resources.ApplyResources(this.label_OriginalFile, "label_OriginalFile");
            this.label_OriginalFile.Name = "label_OriginalFile";
            resources.ApplyResources(this.btn_OpenOriginalFile, "btn_OpenOriginalFile");
            this.btn_OpenOriginalFile.Name = "btn_OpenOriginalFile";
            this.btn_OpenOriginalFile.UseVisualStyleBackColor = true;
            this.btn_OpenOriginalFile.Click += new System.EventHandler(this.btn_OpenOriginalFile_Click);
            resources.ApplyResources(this.label_EncryptionFile, "label_EncryptionFile");
            this.label_EncryptionFile.Name = "label_EncryptionFile";
            resources.ApplyResources(this.textBox_EncryptionFilePath, "textBox_EncryptionFilePath");
            this.textBox_EncryptionFilePath.Name = "textBox_EncryptionFilePath";
            this.textBox_EncryptionFilePath.ReadOnly = true;
            this.textBox_EncryptionFilePath.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox_EncryptionFilePath_MouseClick);
            this.textBox_EncryptionFilePath.MouseLeave += new System.EventHandler(this.textBox_EncryptionFilePath_MouseLeave);
            resources.ApplyResources(this.txt_InputSN, "txt_InputSN");
            this.txt_InputSN.Name = "txt_InputSN";
            resources.ApplyResources(this.label_key, "label_key");
            this.label_key.Name = "label_key";
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Name = "label1";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_key);
            this.Controls.Add(this.label_EncryptionFile);
            this.Controls.Add(this.txt_InputSN);
            this.Controls.Add(this.textBox_EncryptionFilePath);
            this.Controls.Add(this.btn_OpenOriginalFile);
            this.Controls.Add(this.label_OriginalFile);
            this.Controls.Add(this.txt_OriginalFile);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Begin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "MakeEnFile";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
