/*
 * Reads, edits, writes and saves the chip's one-time-programmable area through a grid with one row
 * per 32-byte block. Each row holds the block's hex text and its write and lock check boxes. The
 * constructor picks the data and lock areas by device series and builds the rows. Read and Write
 * go through CLinkInterface after a connection check, while Open and Save move the same rows to
 * and from .attp files. The grid is the only state these actions share.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// OTP数据读写：每行是一个32字节的OTP块及其锁定字节，可存为.attp文件（离线工程使用的格式）
    /// </summary>
    public class FormOTPData : Form
    {
        private const int BLOCK_SIZE = 32;
        // In an .attp record: 4-byte big-endian address, 32 data bytes, lock flag, write flag.
        // Records are packed 38 bytes apart and the file holds 40 bytes per record, the layout
        // ATLinkOfflineSetting.OTPProjectFileOpen reads. A flag of 0 means lock / write.
        private const int RECORD_SIZE = 38;
        private const int RECORD_COUNT_SIZE = 40;

        private CLinkInterface m_LinkInterface;
        /// <summary>
        /// Data and lock area bounds, set only for the listed series. A data length of 0 marks an
        /// unsupported device.
        /// </summary>
        private uint m_DataAddress = 0;
        private int m_DataLength = 0;
        private uint m_LockAddress = 0;
        private int m_LockLength = 0;

        public FormOTPData(CLinkInterface linkInterface)
        {
            InitializeComponent();
            m_LinkInterface = linkInterface;
            // AT32F455/456/457 get 0x1000 bytes from 0x1FFFE400, which is 128 rows. The second
            // group gets 0x400 bytes from 0x1FFFF000, which is 32 rows. Both groups use 0x80 lock
            // bytes at 0x1FFFF500.
            switch (ShareParameter.AT32DeviceSerial)
            {
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                    m_DataAddress = 0x1FFFE400;
                    m_DataLength = 0x1000;
                    m_LockAddress = 0x1FFFF500;
                    m_LockLength = 0x80;
                    break;
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    m_DataAddress = 0x1FFFF000;
                    m_DataLength = 0x400;
                    m_LockAddress = 0x1FFFF500;
                    m_LockLength = 0x80;
                    break;
            }
            // Any other series disables every action button except Close.
            if (m_DataLength == 0)
            {
                label_Area.Text = CInfoStringName.GetInfoString("OTP_No_Support_Info");
                button_Read.Enabled = false;
                button_Write.Enabled = false;
                button_Open.Enabled = false;
                button_Save.Enabled = false;
                button_Clear.Enabled = false;
            }
            else
            {
                // Appends the inclusive range: 0x1FFFF000 + 0x400 - 1 gives 0x1FFFF000 -
                // 0x1FFFF3FF.
                label_Area.Text += " 0x" + m_DataAddress.ToString("X8") + " - 0x" + (m_DataAddress + (uint)m_DataLength - 1).ToString("X8");
                ClearTable();
            }
        }

        private void ClearTable()
        {
            // Each rebuilt row has both check boxes cleared and shows 64 'F' characters, which is
            // 32 bytes of 0xFF. The values follow the column order Write, Address, Data, Lock.
            dataGridView_OTP.Rows.Clear();
            for (int i = 0; i < m_DataLength / BLOCK_SIZE; i++)
                dataGridView_OTP.Rows.Add(false, "0x" + (m_DataAddress + (uint)(i * BLOCK_SIZE)).ToString("X8"), new string('F', BLOCK_SIZE * 2), false);
        }

        private bool IsChecked(int row, DataGridViewColumn column)
        {
            // The cast relies on check cells holding bool values, which both Rows.Add and SetRow
            // store.
            return (bool)dataGridView_OTP.Rows[row].Cells[column.Index].Value;
        }

        private void SetRow(int row, byte[] data, int offset, bool lockFlag, bool writeFlag)
        {
            DataGridViewRow gridRow = dataGridView_OTP.Rows[row];
            // BitConverter gives pairs like "1A-2B". Removing the dashes leaves the form that
            // GetBlock parses back.
            gridRow.Cells[column_Data.Index].Value = BitConverter.ToString(data, offset, BLOCK_SIZE).Replace("-", "");
            gridRow.Cells[column_Lock.Index].Value = lockFlag;
            gridRow.Cells[column_Write.Index].Value = writeFlag;
        }

        /// <summary>
        /// 一行的数据文字转为32字节，不足部分为0xFF；失败时key为错误信息的键
        /// </summary>
        private bool GetBlock(int row, out byte[] block, out string key)
        {
            // Pre-filled with 0xFF so short input is padded: "1234" gives 12 34 followed by 30
            // bytes of 0xFF.
            block = new byte[BLOCK_SIZE];
            for (int i = 0; i < BLOCK_SIZE; i++)
                block[i] = 0xFF;
            key = null;
            // Spaces are dropped, so "12 34" reads as "1234".
            string text = Convert.ToString(dataGridView_OTP.Rows[row].Cells[column_Data.Index].Value).Replace(" ", "");
            // Odd length fails because each byte needs two digits. More than 64 digits is more
            // than one block.
            if (!ShareParameter.IsHexadecimal(text) || text.Length % 2 != 0)
                key = "Input_HEX_Error_Info";
            else if (text.Length > BLOCK_SIZE * 2)
                key = "Input_Data_Out_Max_Info";
            else
            {
                for (int i = 0; i < text.Length / 2; i++)
                    block[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
            }
            return key == null;
        }

        private bool ReadOTP(out string key)
        {
            byte[] data = new byte[m_DataLength];
            byte[] lockData = new byte[m_LockLength];
            // Reads the data area first, then the lock area, with the last argument selecting the
            // area. If either read fails, the grid is left untouched.
            if (m_LinkInterface.ATLINKReadOTPData(m_DataAddress, m_DataLength, data, 0) != 0)
                key = "OTP_Read_Data_Failed_Info";
            else if (m_LinkInterface.ATLINKReadOTPData(m_LockAddress, m_LockLength, lockData, 1) != 0)
                key = "OTP_Read_Lock_Failed_Info";
            else
            {
                for (int i = 0; i < dataGridView_OTP.Rows.Count; i++)
                    SetRow(i, data, i * BLOCK_SIZE, lockData[i] != 0xFF, false);
                key = "OTP_Read_Success_Info";
                return true;
            }
            return false;
        }

        private bool WriteOTP(out string key)
        {
            // AllowUserToAddRows is false, so Rows.Count equals the number of blocks.
            int rowCount = dataGridView_OTP.Rows.Count;
            byte[][] blocks = new byte[rowCount][];
            bool selected = false;
            // This pass only validates the ticked rows, so one bad row stops everything before any
            // device write. Unticked rows keep a null block.
            for (int i = 0; i < rowCount; i++)
            {
                if (!IsChecked(i, column_Write))
                    continue;
                selected = true;
                if (!GetBlock(i, out blocks[i], out key))
                    return false;
            }
            if (!selected)
            {
                key = "OTP_Write_Data_No_Selected_Info";
                return false;
            }
            for (int i = 0; i < rowCount; i++)
            {
                if (blocks[i] == null)
                    continue;
                // Data is sent by offset within the area with selector 0: row 3 goes to 0x60.
                if (m_LinkInterface.ATLINKWriteOTPData((uint)(i * BLOCK_SIZE), BLOCK_SIZE, blocks[i], 0) != 0)
                {
                    key = "OTP_Write_Data_Failed_Info";
                    return false;
                }
                // The lock byte 0x00 is sent by row index with selector 1, and only after that
                // row's data write succeeded. Any failure stops the loop, and rows written before
                // it stay written.
                if (IsChecked(i, column_Lock) && m_LinkInterface.ATLINKWriteOTPData((uint)i, 1, new byte[] { 0x00 }, 1) != 0)
                {
                    key = "OTP_Write_Lock_Failed_Info";
                    return false;
                }
            }
            key = "OTP_Write_Success_Info";
            return true;
        }

        private bool LoadFile(string path)
        {
            byte[] file = File.ReadAllBytes(path);
            // Counts records as length / 40 but steps 38 bytes: a 1280-byte file gives 32 records,
            // the last one at offset 1178.
            for (int i = 0; i < file.Length / RECORD_COUNT_SIZE; i++)
            {
                int index = i * RECORD_SIZE;
                uint address = (uint)((file[index] << 24) | (file[index + 1] << 16) | (file[index + 2] << 8) | file[index + 3]);
                // An address outside the area or off a 32-byte boundary returns false, but rows
                // set before it stay changed.
                if (address < m_DataAddress || address >= m_DataAddress + m_DataLength || (address - m_DataAddress) % BLOCK_SIZE != 0)
                    return false;
                // 0x1FFFF020 with base 0x1FFFF000 maps to row 1, and flag bytes of 0 tick the
                // boxes. Rows the file doesn't name keep their values.
                SetRow((int)(address - m_DataAddress) / BLOCK_SIZE, file, index + 4, file[index + 36] == 0, file[index + 37] == 0);
            }
            return true;
        }

        private bool SaveFile(string path, out string key)
        {
            int rowCount = dataGridView_OTP.Rows.Count;
            // At 40 bytes per row with records 38 apart, 32 rows make 1280 bytes, and the last 64
            // bytes stay zero.
            byte[] file = new byte[rowCount * RECORD_COUNT_SIZE];
            for (int i = 0; i < rowCount; i++)
            {
                byte[] block;
                // An invalid row aborts before the file is written.
                if (!GetBlock(i, out block, out key))
                    return false;
                int index = i * RECORD_SIZE;
                uint address = m_DataAddress + (uint)(i * BLOCK_SIZE);
                // Big-endian, as LoadFile reads it back.
                file[index] = (byte)(address >> 24);
                file[index + 1] = (byte)(address >> 16);
                file[index + 2] = (byte)(address >> 8);
                file[index + 3] = (byte)address;
                Array.Copy(block, 0, file, index + 4, BLOCK_SIZE);
                file[index + 36] = IsChecked(i, column_Lock) ? (byte)0 : (byte)0xFF;
                file[index + 37] = IsChecked(i, column_Write) ? (byte)0 : (byte)0xFF;
            }
            try
            {
                File.WriteAllBytes(path, file);
            }
            catch
            {
                key = "OTP_Save_Data_To_File_Failed_Info";
                return false;
            }
            key = "OTP_Save_Data_To_File_Success_Info";
            return true;
        }

        private void ShowInfo(bool success, string key)
        {
            MessageBox.Show(CInfoStringName.GetInfoString(key), CInfoStringName.GetInfoString(success ? "Messagebox_Confirm_Info" : "Messagebox_Error_Info"),
                MessageBoxButtons.OK, success ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        private bool CheckConnect()
        {
            // Depends on the enum's order: MCU-connected or any later status counts as connected.
            if (ShareParameter.m_ConnectFlag >= DeviceConnectStatus.LINK_MCU_CONNECTED)
                return true;
            MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        private void button_Read_Click(object sender, EventArgs e)
        {
            if (!CheckConnect())
                return;
            string key;
            // The wait cursor covers the blocking device calls.
            Cursor = Cursors.WaitCursor;
            bool success = ReadOTP(out key);
            Cursor = Cursors.Default;
            ShowInfo(success, key);
        }

        private void button_Write_Click(object sender, EventArgs e)
        {
            // Commits a cell still in edit mode so the last typed text or toggled box is seen.
            dataGridView_OTP.EndEdit();
            if (!CheckConnect())
                return;
            string key;
            Cursor = Cursors.WaitCursor;
            bool success = WriteOTP(out key);
            Cursor = Cursors.Default;
            ShowInfo(success, key);
        }

        private void button_Open_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Attp Files(*.attp)|*.attp";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // Only failures are reported; a successful load just updates the grid.
            if (!File.Exists(dlg.FileName))
                ShowInfo(false, "Info_OTPData_Loadfile_Path_Error");
            else if (!LoadFile(dlg.FileName))
                ShowInfo(false, "Info_OTPData_Loadfile_Failed");
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            // Commits pending edits before SaveFile reads the rows.
            dataGridView_OTP.EndEdit();
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Attp Files(*.attp)|*.attp";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            string key;
            bool success = SaveFile(dlg.FileName, out key);
            ShowInfo(success, key);
        }

        private void button_Clear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(CInfoStringName.GetInfoString("Info_Clear_OTP_TABLE"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                ClearTable();
        }

        #region 窗体布局
        private Label label_Area;
        private DataGridView dataGridView_OTP;
        private DataGridViewCheckBoxColumn column_Write;
        private DataGridViewTextBoxColumn column_Address;
        private DataGridViewTextBoxColumn column_Data;
        private DataGridViewCheckBoxColumn column_Lock;
        private Button button_Read;
        private Button button_Write;
        private Button button_Open;
        private Button button_Save;
        private Button button_Clear;
        private Button button_Close;

        /// <summary>
        /// MaxInputLength 64 on the data column equals 32 bytes of hex. The Close button ends the
        /// form as Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormOTPData));
            this.label_Area = new Label();
            this.dataGridView_OTP = new DataGridView();
            this.column_Write = new DataGridViewCheckBoxColumn();
            this.column_Address = new DataGridViewTextBoxColumn();
            this.column_Data = new DataGridViewTextBoxColumn();
            this.column_Lock = new DataGridViewCheckBoxColumn();
            this.button_Read = new Button();
            this.button_Write = new Button();
            this.button_Open = new Button();
            this.button_Save = new Button();
            this.button_Clear = new Button();
            this.button_Close = new Button();
            ((ISupportInitialize)(this.dataGridView_OTP)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Area, "label_Area");
            this.label_Area.Name = "label_Area";
            this.dataGridView_OTP.AllowUserToAddRows = false;
            this.dataGridView_OTP.AllowUserToDeleteRows = false;
            this.dataGridView_OTP.AllowUserToResizeRows = false;
            this.dataGridView_OTP.Columns.AddRange(new DataGridViewColumn[] {
            this.column_Write,
            this.column_Address,
            this.column_Data,
            this.column_Lock});
            resources.ApplyResources(this.dataGridView_OTP, "dataGridView_OTP");
            this.dataGridView_OTP.Name = "dataGridView_OTP";
            this.dataGridView_OTP.RowHeadersVisible = false;
            this.dataGridView_OTP.RowTemplate.Height = 21;
            resources.ApplyResources(this.column_Write, "column_Write");
            this.column_Write.Name = "column_Write";
            resources.ApplyResources(this.column_Address, "column_Address");
            this.column_Address.Name = "column_Address";
            this.column_Address.ReadOnly = true;
            resources.ApplyResources(this.column_Data, "column_Data");
            this.column_Data.MaxInputLength = 64;
            this.column_Data.Name = "column_Data";
            resources.ApplyResources(this.column_Lock, "column_Lock");
            this.column_Lock.Name = "column_Lock";
            resources.ApplyResources(this.button_Read, "button_Read");
            this.button_Read.Name = "button_Read";
            this.button_Read.UseVisualStyleBackColor = true;
            this.button_Read.Click += new EventHandler(this.button_Read_Click);
            resources.ApplyResources(this.button_Write, "button_Write");
            this.button_Write.Name = "button_Write";
            this.button_Write.UseVisualStyleBackColor = true;
            this.button_Write.Click += new EventHandler(this.button_Write_Click);
            resources.ApplyResources(this.button_Open, "button_Open");
            this.button_Open.Name = "button_Open";
            this.button_Open.UseVisualStyleBackColor = true;
            this.button_Open.Click += new EventHandler(this.button_Open_Click);
            resources.ApplyResources(this.button_Save, "button_Save");
            this.button_Save.Name = "button_Save";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new EventHandler(this.button_Save_Click);
            resources.ApplyResources(this.button_Clear, "button_Clear");
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.UseVisualStyleBackColor = true;
            this.button_Clear.Click += new EventHandler(this.button_Clear_Click);
            resources.ApplyResources(this.button_Close, "button_Close");
            this.button_Close.DialogResult = DialogResult.Cancel;
            this.button_Close.Name = "button_Close";
            this.button_Close.UseVisualStyleBackColor = true;
            this.CancelButton = this.button_Close;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.label_Area);
            this.Controls.Add(this.dataGridView_OTP);
            this.Controls.Add(this.button_Read);
            this.Controls.Add(this.button_Write);
            this.Controls.Add(this.button_Open);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.button_Clear);
            this.Controls.Add(this.button_Close);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FormOTPData";
            ((ISupportInitialize)(this.dataGridView_OTP)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
