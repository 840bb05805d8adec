/*
 * Provides a dialog for reading and writing up to 48 bytes of target memory through a
 * CLinkInterface, showing the data as bytes, 16-bit or 32-bit values in two grids of three 16-byte
 * rows each. A read checks the hex address and the length alignment, then fills a buffer through
 * ATLINKDebugReadMemoryTarget. For the wider widths the bytes are swapped into m_readBuff, and
 * UpdateRTableData renders the result; changing the read width renders the same m_readBuff again.
 * Edits in the write grid are mirrored byte by byte into m_WTableBuff so that a width change can
 * rebuild the cells, and a write parses the visible cells into bytes for
 * ATLINKDebugWriteMemoryTarget. Addresses, lengths and widths are restored from ShareParameter in
 * the constructor and saved back there when the form closes.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Resources;
using System.Windows.Forms;
using System.Data;

namespace MivoNia
{
    /// <summary>
    /// Each grid holds exactly three data rows, one per 16-byte block, with the row's hex address
    /// in column 0. Cell positions are computed everywhere as byte / 16 for the row and (byte % 16)
    /// / bytesPerCell + 1 for the column.
    /// </summary>
    public class ATLinkDebugForm : System.Windows.Forms.Form
    {
      
        #region Variable

        /// <summary>
        /// Same control as numericUpDown_Wlength, held as UpDownBase so its TextChanged event can
        /// be subscribed; upW_TextChanged refills the box when its text is emptied.
        /// </summary>
        private UpDownBase upW;
        /// <summary>
        /// Same control as numericUpDown_Rlength, used the same way for the read length through
        /// upR_TextChanged.
        /// </summary>
        private UpDownBase upR;

        private System.Windows.Forms.Label label_Read;
        private System.Windows.Forms.TextBox textBoxAddr_Read;
        private System.Windows.Forms.Label label_Write;
        private System.Windows.Forms.TextBox textBoxAddr_Write;
        private System.Windows.Forms.Button button_Read;
        private System.Windows.Forms.Button button_Write;
        private System.Windows.Forms.RadioButton radioButton_R1x;
        private System.Windows.Forms.RadioButton radioButton_R2x;
        private System.Windows.Forms.RadioButton radioButton_R4x;
        private System.Windows.Forms.NumericUpDown numericUpDown_Rlength;
        private System.Windows.Forms.Label label_Rlength;
        private System.Windows.Forms.Label label_Wlength;
        private System.Windows.Forms.NumericUpDown numericUpDown_Wlength;
        private System.Windows.Forms.DataGridView dataGridView_R;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dataGridView_W;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButton_W4x;
        private System.Windows.Forms.RadioButton radioButton_W2x;
        private System.Windows.Forms.RadioButton radioButton_W1x;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button_ClearWTable;
        private System.Windows.Forms.Button button_ClearRTable;

        /// <summary>
        /// Column labels for byte view: the address column plus one column per byte offset 0 to F
        /// within a 16-byte row, 17 columns in all.
        /// </summary>
        private string[] header0={"Address","0","1","2","3","4","5","6","7",
                                          "8","9","A","B","C","D","E","F"};
        /// <summary>
        /// Labels for 16-bit view, one column per 2-byte offset, 9 columns; InitDataTable and
        /// ClearTableData depend on the counts 17, 9 and 5.
        /// </summary>
        private string[] header1={"Address","0","2","4","6","8","A","C","E"};
        /// <summary>
        /// Labels for 32-bit view, one column per 4-byte offset, 5 columns.
        /// </summary>
        private string[] header2={"Address","0","4","8","C"};

        private System.Windows.Forms.Label label_ReadInfo;
        private System.Windows.Forms.Label label_WriteInfo;
        private System.Windows.Forms.Label label_Note;

        /// <summary>
        /// Holds the write grid's current cell editor; it is replaced each time
        /// EditingControlShowing fires.
        /// </summary>
        private DataGridViewTextBoxEditingControl m_DGVTxt = null;

        /// <summary>
        /// Link used for every memory read and write; it is assigned once, in the constructor.
        /// </summary>
        CLinkInterface m_CLinkInterface;

        /// <summary>
        /// Bytes of the last successful read, held after any byte swap in the order
        /// UpdateRTableData expects. It is null after a failed read or a clear, and a width change
        /// then only empties the read grid.
        /// </summary>
        private byte[] m_readBuff = null;
        /// <summary>
        /// Address of the last successful read, used to relabel the address column when the read
        /// width changes.
        /// </summary>
        private UInt32 m_readBaseAddr = 0x08000000;

        /// <summary>
        /// One hex string per byte of the 48-byte write area, with the low byte of each cell stored
        /// first; an empty string means the byte was never entered or was cleared.
        /// dataGridView_W_CellValueChanged keeps it in step, and UpdateWTableData rebuilds the grid
        /// from it after a width change.
        /// </summary>
        private string[] m_WTableBuff = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Public Method

        /// <summary>
        /// The order of the steps below matters, because setting radio buttons, text and up-down
        /// values raises the handlers wired in InitializeComponent.
        /// </summary>
        public ATLinkDebugForm(CLinkInterface LinkInterface)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // From here on, emptying the write length text triggers upW_TextChanged.
            upW = numericUpDown_Wlength;
            upW.TextChanged += new System.EventHandler(upW_TextChanged);

            upR = numericUpDown_Rlength;
            upR.TextChanged += new System.EventHandler(upR_TextChanged);

            // All 48 slots must be non-null before the write radio button is checked below: that
            // raises radioButton_W1x_CheckedChanged, whose UpdateWTableData calls Trim on every
            // slot.
            m_WTableBuff = new string[48];
            for (int i = 0; i < 48; i++) m_WTableBuff[i] = String.Empty;

            m_CLinkInterface = LinkInterface;

            // When this changes the buttons' state, their CheckedChanged handlers build both grids
            // in 8-bit layout, so the grids have rows before the address and length changes below
            // update them.
            radioButton_R1x.Checked = true;
            radioButton_W1x.Checked = true;

            // Saved addresses are shown as eight hex digits; setting the write address raises
            // textBoxAddr_Write_TextChanged, which relabels the write grid's address column.
            textBoxAddr_Read.Text = ShareParameter.ATLinkDebugReadAddress.ToString("X8");
            textBoxAddr_Write.Text = ShareParameter.ATLinkDebugWriteAddress.ToString("X8");

            // A saved length outside the up-down's 1 to 48 range falls back to 4, since the Value
            // setter rejects out-of-range values with an exception.
            if ((ShareParameter.ATLinkDebugReadLength >= (uint)this.numericUpDown_Rlength.Minimum)
                && (ShareParameter.ATLinkDebugReadLength <= (uint)this.numericUpDown_Rlength.Maximum))
                this.numericUpDown_Rlength.Value = ShareParameter.ATLinkDebugReadLength;
            else
                this.numericUpDown_Rlength.Value = 4;

            // Same fallback for the write length; changing this value also relabels the write
            // grid's address column through its ValueChanged handler.
            if ((ShareParameter.ATLinkDebugWriteLength >= (uint)this.numericUpDown_Wlength.Minimum)
                && (ShareParameter.ATLinkDebugWriteLength <= (uint)this.numericUpDown_Wlength.Maximum))
                this.numericUpDown_Wlength.Value = ShareParameter.ATLinkDebugWriteLength;
            else
                this.numericUpDown_Wlength.Value = 4;

            // The read grid is display only, while the write grid is edited in place.
            dataGridView_R.ReadOnly = true;
            dataGridView_R.Font = new Font("Arial", 8f);

            dataGridView_W.ReadOnly = false;
            dataGridView_W.Font = new Font("Arial", 8f);

            // Saved widths are byte counts 1, 2 or 4, and any other value falls back to byte view.
            // The grid is also rebuilt explicitly, because checking a button that is already
            // checked raises no CheckedChanged. The read grid gets a data length of 0, so its
            // address column starts blank.
            if (ShareParameter.ATLinkDebugReadBit == 1)
            {
                radioButton_R1x.Checked = true;
                InitDataTable(dataGridView_R, ShareParameter.ATLinkDebugReadAddress, 8, 0, header0);
            }
            else if (ShareParameter.ATLinkDebugReadBit == 2)
            {
                radioButton_R2x.Checked = true;
                InitDataTable(dataGridView_R, ShareParameter.ATLinkDebugReadAddress, 16, 0, header1);
            }
            else if (ShareParameter.ATLinkDebugReadBit == 4)
            {
                radioButton_R4x.Checked = true;
                InitDataTable(dataGridView_R, ShareParameter.ATLinkDebugReadAddress, 32, 0, header2);
            }
            else
            {
                radioButton_R1x.Checked = true;
                InitDataTable(dataGridView_R, ShareParameter.ATLinkDebugReadAddress, 8, 0, header0);
            }

            // The write grid is rebuilt with the current write length, so its address column
            // labels the rows in use; for example, a length of 20 labels rows 0 and 1.
            if (ShareParameter.ATLinkDebugWriteBit == 1)
            {
                radioButton_W1x.Checked = true;
                InitDataTable(dataGridView_W, ShareParameter.ATLinkDebugWriteAddress, 8, (int)numericUpDown_Wlength.Value, header0);
            }
            else if (ShareParameter.ATLinkDebugWriteBit == 2)
            {
                radioButton_W2x.Checked = true;
                InitDataTable(dataGridView_W, ShareParameter.ATLinkDebugWriteAddress, 16, (int)numericUpDown_Wlength.Value, header1);
            }
            else if (ShareParameter.ATLinkDebugWriteBit == 4)
            {
                radioButton_W4x.Checked = true;
                InitDataTable(dataGridView_W, ShareParameter.ATLinkDebugWriteAddress, 32, (int)numericUpDown_Wlength.Value, header2);
            }
            else
            {
                radioButton_W1x.Checked = true;
                InitDataTable(dataGridView_W, ShareParameter.ATLinkDebugWriteAddress, 8, (int)numericUpDown_Wlength.Value, header0);
            }

        }

        #endregion

        #region Private Method

        /// <summary>
        /// Replaces the grid's DataSource with a new three-row table whose columns come from
        /// tempheader, all data cells empty. Row i gets the address baseAddr + 16 * i only when
        /// dataLength &gt; 16 * i, so a length of 20 labels rows 0 and 1 and leaves row 2 blank,
        /// and a length of 0 labels none. bitNum must match tempheader: 8 with 17 labels, 16 with
        /// 9, 32 with 5.
        /// </summary>
        private void InitDataTable(System.Windows.Forms.DataGridView dataGridView, UInt32 baseAddr, int bitNum, int dataLength, string[] tempheader)
        {
            DataTable table = null;
            // Sized for the widest layout; only the first tempheader.Length entries are set and
            // used.
            string[] rowTxt = new string[18];

            table = new DataTable();

            for (int h = 0; h < tempheader.Length; h++)
            {
                table.Columns.Add(tempheader[h]);
                rowTxt[h] = String.Empty;
            }

            for (int i = 0; i < 3; i++)
            {
                if (dataLength > (i * 16))
                    rowTxt[0] = "0x" + (baseAddr + (UInt32)(i * 16)).ToString("X8");
                else
                    rowTxt[0] = String.Empty;

                if (bitNum == 32)
                {
                    // Each row gets exactly as many values as the table has columns: 5, 9 or 17.
                    table.Rows.Add(new Object[] {  
                                    rowTxt[0], rowTxt[1], rowTxt[2], rowTxt[3], rowTxt[4] });
                }
                else if (bitNum == 16)
                {
                    table.Rows.Add(new Object[] {  
                                    rowTxt[0], rowTxt[1], rowTxt[2], rowTxt[3], rowTxt[4], 
                                    rowTxt[5], rowTxt[6], rowTxt[7], rowTxt[8] });
                }
                else
                {
                    table.Rows.Add(new Object[] {  
                                    rowTxt[0], rowTxt[1], rowTxt[2], rowTxt[3], rowTxt[4], 
                                    rowTxt[5], rowTxt[6], rowTxt[7], rowTxt[8], rowTxt[9], 
                                    rowTxt[10], rowTxt[11], rowTxt[12], rowTxt[13], rowTxt[14], rowTxt[15], rowTxt[16] });
                }
            }

            // The previous table is emptied and disposed, and the grid is detached by setting
            // DataSource to null before the new table is attached.
            DataTable oldTable = (DataTable)dataGridView.DataSource;
            if (oldTable != null)
            {
                oldTable.Clear();
                oldTable.Columns.Clear();
                oldTable.Dispose();
                oldTable = null;
            }
            dataGridView.DataSource = oldTable;
            dataGridView.DataSource = table;
            // Column settings are applied after binding because the grid's columns are generated
            // from the newly bound table.
            dataGridView.Columns[0].Width = 90;
            dataGridView.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            for (int i = 1; i < table.Columns.Count; i++)
            {
                dataGridView.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                // Each data cell is sized to its hex width, which MaxInputLength also enforces
                // while typing: 2 digits for a byte, 4 for a 16-bit value, 8 for a 32-bit value.
                switch (table.Columns.Count)
                {
                    case 17:
                        dataGridView.Columns[i].Width = 30;
                        ((DataGridViewTextBoxColumn)dataGridView.Columns[i]).MaxInputLength = 2;
                        break;
                    case 9:
                        dataGridView.Columns[i].Width = 60;
                        ((DataGridViewTextBoxColumn)dataGridView.Columns[i]).MaxInputLength = 4;
                        break;
                    case 5:
                        dataGridView.Columns[i].Width = 120;
                        ((DataGridViewTextBoxColumn)dataGridView.Columns[i]).MaxInputLength = 8;
                        break;
                    default:
                        dataGridView.Columns[i].Width = 30;
                        ((DataGridViewTextBoxColumn)dataGridView.Columns[i]).MaxInputLength = 2;
                        break;
                }

            }

            // The address column stays in view when scrolling and cannot be edited.
            dataGridView.Columns[0].DefaultCellStyle.BackColor = Color.SandyBrown;
            dataGridView.Columns[0].Frozen = true;
            dataGridView.Columns[0].ReadOnly = true;
        }

        /// <summary>
        /// Shared CheckedChanged handler of the three read width buttons; it decides the layout
        /// from which button is checked rather than from sender. It rebuilds the read grid for that
        /// width and redraws m_readBuff at m_readBaseAddr, so the last read can be viewed as bytes,
        /// 16-bit or 32-bit values without reading again.
        /// </summary>
        private void radioButton_R1x_CheckedChanged(object sender, EventArgs e)
        {
            byte radioCheckNo = 0;
            string[] header = null;

            UInt32 base_Addr = m_readBaseAddr;
            int length = (int)numericUpDown_Rlength.Value;

            if (radioButton_R1x.Checked)
            {
                radioCheckNo = 8;
                header = header0;
            }
            else if (radioButton_R2x.Checked)
            {
                radioCheckNo = 16;
                header = header1;
            }
            else if (radioButton_R4x.Checked)
            {
                radioCheckNo = 32;
                header = header2;
            }
            else
            {
                radioCheckNo = 8;
                header = header0;
            }

            InitDataTable(dataGridView_R, base_Addr, radioCheckNo, 0, header);
            UpdateRTableData(m_readBuff, base_Addr, radioCheckNo);
        }

        /// <summary>
        /// Reverses the byte order inside each 4-byte group, so 11 22 33 44 becomes 44 33 22 11.
        /// Nothing is copied, and buff_1x keeps its contents, when either buffer is null, the
        /// lengths differ or the length is not a multiple of 4; button_Read_Click checks the 4-byte
        /// alignment first.
        /// </summary>
        private void DataTrans_4xTo1x(byte[] buff_4x, byte[] buff_1x)
        {
            if (buff_1x == null || buff_4x == null) return;
            if (buff_4x.Length != buff_1x.Length) return;
            if (buff_4x.Length % 4 != 0) return;

            for (int i = 0; i < buff_4x.Length; i += 4)
            {
                buff_1x[i + 3] = buff_4x[i + 0];
                buff_1x[i + 2] = buff_4x[i + 1];
                buff_1x[i + 1] = buff_4x[i + 2];
                buff_1x[i + 0] = buff_4x[i + 3];
            }
        }

        /// <summary>
        /// Swaps the two bytes of each pair, so AB CD becomes CD AB, under the same conditions as
        /// DataTrans_4xTo1x but with a multiple of 2.
        /// </summary>
        private void DataTrans_2xTo1x(byte[] buff_2x, byte[] buff_1x)
        {
            if (buff_1x == null || buff_2x == null) return;
            if (buff_2x.Length != buff_1x.Length) return;
            if (buff_2x.Length % 2 != 0) return;

            for (int i = 0; i < buff_2x.Length; i += 2)
            {
                buff_1x[i + 1] = buff_2x[i + 0];
                buff_1x[i + 0] = buff_2x[i + 1];
            }
        }

        /// <summary>
        /// Empties the data cells, then writes readBuff into the read grid in the given width; when
        /// readBuff is null the grid is left cleared. A wide cell prepends each following byte, so
        /// it shows its bytes in reverse buffer order: buffer 44 33 22 11 shows as 11223344.
        /// readBuff must not exceed 48 bytes, the capacity of the three rows.
        /// </summary>
        private void UpdateRTableData(byte[] readBuff, UInt32 addressR, byte format)
        {
            ClearTableData(dataGridView_R, format);
            if (readBuff == null) return;
            int allLength = readBuff.Length;

            // Row 0 is always labelled, and rows 1 and 2 only when the data reaches them; 17
            // bytes, for example, label rows 0 and 1.
            dataGridView_R.Rows[0].Cells[0].Value = "0x" + addressR.ToString("X8");
            if (allLength > 16)
                dataGridView_R.Rows[1].Cells[0].Value = "0x" + (addressR + 16).ToString("X8");
            else
                dataGridView_R.Rows[1].Cells[0].Value = String.Empty;
            if (allLength > 32)
                dataGridView_R.Rows[2].Cells[0].Value = "0x" + (addressR + 32).ToString("X8");
            else
                dataGridView_R.Rows[2].Cells[0].Value = String.Empty;

            // Bytes are counted from 1, so i % 2 == 0 closes a 16-bit cell at row (i-1)/16, column
            // ((i-1)%16)/2 + 1; for example, i = 18 lands in row 1, column 1.
            if (format == 16)
            {
                string readTxt = String.Empty;
                for (int i = 1; i <= allLength; i++)
                {
                    if (i % 2 == 0)
                    {
                        readTxt = readBuff[i - 1].ToString("X2") + readTxt;
                        dataGridView_R.Rows[(i - 1) / 16].Cells[((i - 1) % 16) / 2 + 1].Value = readTxt;
                        readTxt = String.Empty;
                    }
                    else if (i == allLength)
                    {
                        // A lone last byte is padded on the left with spaces. This happens when an
                        // odd-length buffer from a byte read is shown in 16-bit view after a width
                        // change.
                        readTxt = "    " + readBuff[i - 1].ToString("X2");
                        dataGridView_R.Rows[(i - 1) / 16].Cells[((i - 1) % 16) / 2 + 1].Value = readTxt;
                        readTxt = String.Empty;
                    }
                    else
                        readTxt = readBuff[i - 1].ToString("X2") + readTxt;
                }
            }
            else if (format == 32)
            {
                string readTxt = String.Empty;
                for (int i = 1; i <= allLength; i++)
                {
                    // Same scheme with four bytes per cell: i % 4 == 0 closes a cell, so i = 8
                    // fills row 0, column 2.
                    if (i % 4 == 0)
                    {
                        readTxt = readBuff[i - 1].ToString("X2") + readTxt;
                        dataGridView_R.Rows[(i - 1) / 16].Cells[((i - 1) % 16) / 4 + 1].Value = readTxt;
                        readTxt = String.Empty;
                    }
                    else if (i == allLength)
                    {
                        // A trailing group of one to three bytes is padded on the left with
                        // spaces, fewer as more bytes are present. For example, with 5 bytes the
                        // fifth byte sits alone in row 0, column 2 behind twelve spaces.
                        readTxt = readBuff[i - 1].ToString("X2") + readTxt;
                        if (readTxt.Length == 2) readTxt = "            " + readTxt;
                        else if (readTxt.Length == 4) readTxt = "        " + readTxt;
                        else if (readTxt.Length == 6) readTxt = "    " + readTxt;
                        dataGridView_R.Rows[(i - 1) / 16].Cells[((i - 1) % 16) / 4 + 1].Value = readTxt;
                        readTxt = String.Empty;
                    }
                    else
                        readTxt = readBuff[i - 1].ToString("X2") + readTxt;
                }
            }
            else
            {
                // Byte view puts byte i in row i / 16, column i % 16 + 1; byte 20, for example,
                // goes to row 1, column 5.
                for (int i = 0; i < allLength; i++)
                {
                    dataGridView_R.Rows[i / 16].Cells[(i % 16) + 1].Value = readBuff[i].ToString("X2");
                }
            }
        }

        /// <summary>
        /// Empties the data cells of all three rows and leaves the address column. 128 / format + 1
        /// gives the column count, 17, 9 or 5 for format 8, 16 or 32, so format must be one of
        /// these and match the grid's current layout.
        /// </summary>
        private void ClearTableData(System.Windows.Forms.DataGridView dataGridView, byte format)
        {
            int columnNo = (128 / format) + 1;
            for (int i = 1; i < columnNo; i++)
            {
                dataGridView.Rows[0].Cells[i].Value = String.Empty;
                dataGridView.Rows[1].Cells[i].Value = String.Empty;
                dataGridView.Rows[2].Cells[i].Value = String.Empty;
            }
        }

        /// <summary>
        /// Key filter that accepts hex digits and backspace (character 8) and marks every other key
        /// handled so it is not entered; it is attached to the write grid's cell editor.
        /// </summary>
        private void textBoxAddr_Read_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = ("0123456789ABCDEFabcdef" + Convert.ToChar(8)).IndexOf(Char.ToUpper(e.KeyChar)) < 0;
        }

        /// <summary>
        /// Shared CheckedChanged handler of the write width buttons. It first rounds the write
        /// length up to a multiple of the cell width, so 5 becomes 6 for 16-bit and 8 for 32-bit;
        /// 48, the maximum, is a multiple of both, so the result stays in range. It then rebuilds
        /// the grid and refills it from m_WTableBuff, so entered data survives a width change.
        /// </summary>
        private void radioButton_W1x_CheckedChanged(object sender, EventArgs e)
        {
            int radioCheckNo = 0;
            string[] header = null;

            if (radioButton_W2x.Checked)
            {
                radioCheckNo = 16;
                header = header1;
                if (numericUpDown_Wlength.Value % 2 != 0)
                    numericUpDown_Wlength.Value = numericUpDown_Wlength.Value + 1;
            }
            else if (radioButton_W4x.Checked)
            {
                radioCheckNo = 32;
                header = header2;
                if (numericUpDown_Wlength.Value % 4 != 0)
                    numericUpDown_Wlength.Value = ((int)numericUpDown_Wlength.Value / 4 + 1) * 4;
            }
            else
            {
                radioCheckNo = 8;
                header = header0;
            }

            // The address column is relabelled from the current write address text and the
            // possibly rounded length.
            UInt32 base_Addr = ShareParameter.StringToUInt32(textBoxAddr_Write.Text, 16);
            int length = (int)numericUpDown_Wlength.Value;

            InitDataTable(dataGridView_W, base_Addr, radioCheckNo, length, header);

            UpdateWTableData(m_WTableBuff, (byte)radioCheckNo);
        }

        /// <summary>
        /// Also wired to the write length's ValueChanged and called from upW_TextChanged. It
        /// relabels only the address column of the existing write grid and returns when the grid
        /// has no rows yet.
        /// </summary>
        private void textBoxAddr_Write_TextChanged(object sender, System.EventArgs e)
        {
            UInt32 base_Addr = ShareParameter.StringToUInt32(textBoxAddr_Write.Text, 16);
            int length = (int)numericUpDown_Wlength.Value;

            if (dataGridView_W.Rows.Count == 0) return;
            dataGridView_W.Rows[0].Cells[0].Value = "0x" + base_Addr.ToString("X8");
            // Rows 1 and 2 are labelled only when the length reaches them; a length of 33, for
            // example, labels all three rows.
            if (length > 16)
                dataGridView_W.Rows[1].Cells[0].Value = "0x" + (base_Addr + 16).ToString("X8");
            else
                dataGridView_W.Rows[1].Cells[0].Value = String.Empty;
            if (length > 32)
                dataGridView_W.Rows[2].Cells[0].Value = "0x" + (base_Addr + 32).ToString("X8");
            else
                dataGridView_W.Rows[2].Cells[0].Value = String.Empty;
        }

        /// <summary>
        /// When the length text is emptied, puts back the minimum for the width: 2, 4 or 1. That
        /// assignment raises this handler again with non-empty text, which then relabels the
        /// address column.
        /// </summary>
        private void upW_TextChanged(object sender, System.EventArgs e)
        {
            if (upW.Text == String.Empty)
            {
                if (radioButton_W2x.Checked)
                {
                    upW.Text = "2";
                }
                else if (radioButton_W4x.Checked)
                {
                    upW.Text = "4";
                }
                else
                {
                    upW.Text = "1";
                }
            }
            else
                textBoxAddr_Write_TextChanged(sender, e);
        }

        /// <summary>
        /// Same refill as upW_TextChanged for the read length; the read grid has no address labels
        /// to refresh until a read succeeds.
        /// </summary>
        private void upR_TextChanged(object sender, System.EventArgs e)
        {
            if (upR.Text == String.Empty)
            {
                if (radioButton_R2x.Checked)
                {
                    upR.Text = "2";
                }
                else if (radioButton_R4x.Checked)
                {
                    upR.Text = "4";
                }
                else
                {
                    upR.Text = "1";
                }
            }
        }

        /// <summary>
        /// InitDataTable already treats every column as a text box column, so the editor is a text
        /// box control. Its text is selected so typing replaces the cell, and the hex key filter is
        /// attached.
        /// </summary>
        private void dataGridView_W_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            m_DGVTxt = (DataGridViewTextBoxEditingControl)e.Control;
            m_DGVTxt.SelectAll();
            m_DGVTxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(textBoxAddr_Read_KeyPress);
        }


        /// <summary>
        /// Validation stops before the link is called. An empty or non-hex address, or a length
        /// that is not a multiple of 2 or 4 in 16- or 32-bit mode, shows an error and leaves
        /// m_readBuff and the grid unchanged.
        /// </summary>
        private void button_Read_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxAddr_Read.Text))
            {
                label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Failed_Info");
                label_ReadInfo.ForeColor = Color.Red;
                MessageBox.Show(CInfoStringName.GetInfoString("Debug_Read_Address_Info") + " "
                    + CInfoStringName.GetInfoString("Isnot_Empty_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1,
                    (MessageBoxOptions)0);
                return;
            }
            if (!ShareParameter.IsHexadecimal(textBoxAddr_Read.Text))
            {
                label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Failed_Info");
                label_ReadInfo.ForeColor = Color.Red;
                MessageBox.Show(CInfoStringName.GetInfoString("Debug_Read_Address_Info") + " "
                    + CInfoStringName.GetInfoString("Input_HEX_Error_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1,
                    (MessageBoxOptions)0);
                return;
            }

            int readLength = (int)numericUpDown_Rlength.Value;
            if (radioButton_R2x.Checked)
            {
                if (readLength % 2 != 0)
                {
                    label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Failed_Info");
                    label_ReadInfo.ForeColor = Color.Red;
                    MessageBox.Show(CInfoStringName.GetInfoString("Debug_Read_Length_Info") + " "
                        + CInfoStringName.GetInfoString("Input_2BytesAligned_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)0);
                    return;
                }
            }
            else if (radioButton_R4x.Checked)
            {
                if (readLength % 4 != 0)
                {
                    label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Failed_Info");
                    label_ReadInfo.ForeColor = Color.Red;
                    MessageBox.Show(CInfoStringName.GetInfoString("Debug_Read_Length_Info") + " "
                        + CInfoStringName.GetInfoString("Input_4BytesAligned_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)0);
                    return;
                }
            }

            // m_readBuff is replaced before the read, so a failed read discards the previous data
            // and leaves it null; m_readBaseAddr changes only on success.
            UInt32 address = ShareParameter.StringToUInt32(this.textBoxAddr_Read.Text, 16);
            byte retVal = 0;
            byte radioCheckNo = 0;
            byte[] readBuff_4x = new byte[readLength];
            m_readBuff = new byte[readLength];
            if (radioButton_R2x.Checked)
            {
                radioCheckNo = 16;
                // For 16-bit reads the link fills a separate buffer, and the bytes of each pair
                // are swapped into m_readBuff. UpdateRTableData reverses them again, so link bytes
                // AB CD show as ABCD.
                retVal = m_CLinkInterface.ATLINKDebugReadMemoryTarget(address, readLength, readBuff_4x, radioCheckNo);
                if (retVal != 0)
                {
                    m_readBuff = null;
                    label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Failed_Info");
                    label_ReadInfo.ForeColor = Color.Red;
                    MessageBox.Show(CInfoStringName.GetInfoString("Debug_Read_Failed_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)0);
                    return;
                }
                DataTrans_2xTo1x(readBuff_4x, m_readBuff);
                m_readBaseAddr = address;
                UpdateRTableData(m_readBuff, address, radioCheckNo);
                label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Success_Info");
                label_ReadInfo.ForeColor = Color.Green;
            }
            else if (radioButton_R4x.Checked)
            {
                radioCheckNo = 32;
                // 32-bit reads work the same way with 4-byte groups: 11 22 33 44 from the link
                // shows as 11223344.
                retVal = m_CLinkInterface.ATLINKDebugReadMemoryTarget(address, readLength, readBuff_4x, radioCheckNo);
                if (retVal != 0)
                {
                    m_readBuff = null;
                    label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Failed_Info");
                    label_ReadInfo.ForeColor = Color.Red;
                    MessageBox.Show(CInfoStringName.GetInfoString("Debug_Read_Failed_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)0);
                    return;
                }
                DataTrans_4xTo1x(readBuff_4x, m_readBuff);
                m_readBaseAddr = address;
                UpdateRTableData(m_readBuff, address, radioCheckNo);
                label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Success_Info");
                label_ReadInfo.ForeColor = Color.Green;
            }
            else
            {
                radioCheckNo = 8;
                // Byte reads go straight into m_readBuff with no reordering.
                retVal = m_CLinkInterface.ATLINKDebugReadMemoryTarget(address, readLength, m_readBuff, radioCheckNo);
                if (retVal != 0)
                {
                    m_readBuff = null;
                    label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Failed_Info");
                    label_ReadInfo.ForeColor = Color.Red;
                    MessageBox.Show(CInfoStringName.GetInfoString("Debug_Read_Failed_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)0);
                    return;
                }
                m_readBaseAddr = address;
                UpdateRTableData(m_readBuff, address, radioCheckNo);
                label_ReadInfo.Text = CInfoStringName.GetInfoString("Debug_Read_Success_Info");
                label_ReadInfo.ForeColor = Color.Green;
            }
        }

        /// <summary>
        /// Checks the address and length alignment as button_Read_Click does, then parses the cells
        /// covering the write length into bytes. It sends them with the selected width in one
        /// ATLINKDebugWriteMemoryTarget call; each failure shows an error and turns the status
        /// label red.
        /// </summary>
        private void button_Write_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxAddr_Write.Text))
            {
                label_WriteInfo.Text = CInfoStringName.GetInfoString("Debug_Write_Failed_Info");
                label_WriteInfo.ForeColor = Color.Red;
                MessageBox.Show(CInfoStringName.GetInfoString("Debug_Write_Address_Info") + " "
                    + CInfoStringName.GetInfoString("Isnot_Empty_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1,
                    (MessageBoxOptions)0);
                return;
            }
            if (!ShareParameter.IsHexadecimal(textBoxAddr_Write.Text))
            {
                label_WriteInfo.Text = CInfoStringName.GetInfoString("Debug_Write_Failed_Info");
                label_WriteInfo.ForeColor = Color.Red;
                MessageBox.Show(CInfoStringName.GetInfoString("Debug_Write_Address_Info") + " "
                    + CInfoStringName.GetInfoString("Input_HEX_Error_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1,
                    (MessageBoxOptions)0);
                return;
            }

            // Width in bits, 8, 16 or 32, used both for parsing the grid and as the link's width
            // argument.
            byte radioCheckNo = 0;
            int writeLength = (int)numericUpDown_Wlength.Value;
            if (radioButton_W2x.Checked)
            {
                if (writeLength % 2 != 0)
                {
                    label_WriteInfo.Text = CInfoStringName.GetInfoString("Debug_Write_Failed_Info");
                    label_WriteInfo.ForeColor = Color.Red;
                    MessageBox.Show(CInfoStringName.GetInfoString("Debug_Write_Length_Info") + " "
                        + CInfoStringName.GetInfoString("Input_2BytesAligned_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)0);
                    return;
                }
                radioCheckNo = 16;
            }
            else if (radioButton_W4x.Checked)
            {
                if (writeLength % 4 != 0)
                {
                    label_WriteInfo.Text = CInfoStringName.GetInfoString("Debug_Write_Failed_Info");
                    label_WriteInfo.ForeColor = Color.Red;
                    MessageBox.Show(CInfoStringName.GetInfoString("Debug_Write_Length_Info") + " "
                        + CInfoStringName.GetInfoString("Input_4BytesAligned_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        (MessageBoxOptions)0);
                    return;
                }
                radioCheckNo = 32;
            }
            else
            {
                radioCheckNo = 8;
            }

            // Any empty or wrong-length cell within the write length aborts the write before the
            // link is called.
            byte[] writeBuff = new byte[writeLength];
            if (!GetWriteBuffFromDataTale(dataGridView_W, radioCheckNo, writeBuff))
            {
                label_WriteInfo.Text = CInfoStringName.GetInfoString("Debug_Write_Failed_Info");
                label_WriteInfo.ForeColor = Color.Red;
                MessageBox.Show(CInfoStringName.GetInfoString("Debug_Get_WriteData_Error_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1,
                    (MessageBoxOptions)0);
                return;
            }
            UInt32 address = ShareParameter.StringToUInt32(textBoxAddr_Write.Text, 16);
            // A non-zero return counts as failure, as it does for reads.
            byte retVal = m_CLinkInterface.ATLINKDebugWriteMemoryTarget(address, writeLength, writeBuff, radioCheckNo);
            if (retVal != 0)
            {
                label_WriteInfo.Text = CInfoStringName.GetInfoString("Debug_Write_Failed_Info");
                label_WriteInfo.ForeColor = Color.Red;
                MessageBox.Show(CInfoStringName.GetInfoString("Debug_Write_Failed_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1,
                    (MessageBoxOptions)0);
            }
            else
            {
                label_WriteInfo.Text = CInfoStringName.GetInfoString("Debug_Write_Success_Info");
                label_WriteInfo.ForeColor = Color.Green;
            }
        }

        /// <summary>
        /// Parses the cells covering writeBuff.Length bytes into writeBuff. It returns false at the
        /// first empty cell, or at a cell that is not exactly 4 or 8 characters in 16- or 32-bit
        /// view. Wide cells are split in text order, so cell 1234 yields 12 then 34, matching the
        /// order in which UpdateRTableData shows read bytes. writeBuff.Length must be a multiple of
        /// the cell width and at most 48.
        /// </summary>
        private bool GetWriteBuffFromDataTale(System.Windows.Forms.DataGridView dataGridView, byte bitNum, byte[] writeBuff)
        {
            if (writeBuff == null) return false;
            if (bitNum == 16)
            {
                for (int i = 0; i < writeBuff.Length; i += 2)
                {
                    string dataTxt = dataGridView.Rows[i / 16].Cells[(i % 16) / 2 + 1].Value.ToString();
                    if (string.IsNullOrEmpty(dataTxt)) return false;
                    if (dataTxt.Length != 4) return false;
                    writeBuff[i] = Convert.ToByte(dataTxt.Substring(0, 2), 16);
                    writeBuff[i + 1] = Convert.ToByte(dataTxt.Substring(2, 2), 16);
                }
            }
            else if (bitNum == 32)
            {
                for (int i = 0; i < writeBuff.Length; i += 4)
                {
                    string dataTxt = dataGridView.Rows[i / 16].Cells[(i % 16) / 4 + 1].Value.ToString();
                    if (string.IsNullOrEmpty(dataTxt)) return false;
                    if (dataTxt.Length != 8) return false;
                    writeBuff[i] = Convert.ToByte(dataTxt.Substring(0, 2), 16);
                    writeBuff[i + 1] = Convert.ToByte(dataTxt.Substring(2, 2), 16);
                    writeBuff[i + 2] = Convert.ToByte(dataTxt.Substring(4, 2), 16);
                    writeBuff[i + 3] = Convert.ToByte(dataTxt.Substring(6, 2), 16);
                }
            }
            else
            {
                // Byte cells are not length-checked, so a single digit such as 5 is taken as 05.
                for (int i = 0; i < writeBuff.Length; i++)
                {
                    string dataTxt = dataGridView.Rows[i / 16].Cells[(i % 16) + 1].Value.ToString();
                    if (string.IsNullOrEmpty(dataTxt)) return false;
                    writeBuff[i] = Convert.ToByte(dataGridView.Rows[i / 16].Cells[(i % 16) + 1].Value.ToString(), 16);
                }
            }
            return true;
        }

        /// <summary>
        /// Mirrors each edited data cell into m_WTableBuff, low byte first, at index row * 16 +
        /// (column - 1) * bytesPerCell. For example, 1234 typed into row 1, column 2 in 16-bit view
        /// stores 34 at index 18 and 12 at index 19. An empty cell clears its byte slots, and the
        /// address column is skipped.
        /// </summary>
        private void dataGridView_W_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int row = e.RowIndex;
            int column = e.ColumnIndex;
            if (column < 1) return;

            string txt = dataGridView_W.Rows[row].Cells[column].Value.ToString();
            if (radioButton_W2x.Checked)
            {
                if (String.IsNullOrEmpty(txt))
                {
                    m_WTableBuff[row * 16 + (column - 1) * 2 + 0] = String.Empty;
                    m_WTableBuff[row * 16 + (column - 1) * 2 + 1] = String.Empty;
                }
                else
                {
                    // The parsed value is split with masks, so only its low 16 bits reach the two
                    // slots.
                    UInt32 cellValue = ShareParameter.StringToUInt32(txt.Trim(), 16);
                    m_WTableBuff[row * 16 + (column - 1) * 2 + 0] = (cellValue & 0x000000FF).ToString("X2");
                    m_WTableBuff[row * 16 + (column - 1) * 2 + 1] = ((cellValue & 0x0000FF00) >> 8).ToString("X2");
                }

            }
            else if (radioButton_W4x.Checked)
            {
                if (String.IsNullOrEmpty(txt))
                {
                    m_WTableBuff[row * 16 + (column - 1) * 4 + 0] = String.Empty;
                    m_WTableBuff[row * 16 + (column - 1) * 4 + 1] = String.Empty;
                    m_WTableBuff[row * 16 + (column - 1) * 4 + 2] = String.Empty;
                    m_WTableBuff[row * 16 + (column - 1) * 4 + 3] = String.Empty;
                }
                else
                {

                    UInt32 cellValue = ShareParameter.StringToUInt32(txt.Trim(), 16);
                    m_WTableBuff[row * 16 + (column - 1) * 4 + 0] = (cellValue & 0x000000FF).ToString("X2");
                    m_WTableBuff[row * 16 + (column - 1) * 4 + 1] = ((cellValue & 0x0000FF00) >> 8).ToString("X2");
                    m_WTableBuff[row * 16 + (column - 1) * 4 + 2] = ((cellValue & 0x00FF0000) >> 16).ToString("X2");
                    m_WTableBuff[row * 16 + (column - 1) * 4 + 3] = ((cellValue & 0xFF000000) >> 24).ToString("X2");
                }
            }
            else
            {
                if (String.IsNullOrEmpty(txt))
                {
                    m_WTableBuff[row * 16 + (column - 1)] = String.Empty;
                }
                else
                {
                    UInt32 cellValue = ShareParameter.StringToUInt32(txt.Trim(), 16);
                    m_WTableBuff[row * 16 + (column - 1)] = (cellValue & 0x000000FF).ToString("X2");
                }
            }
        }

        /// <summary>
        /// Rebuilds every data cell of the write grid from all 48 entries of writeTxtBuff in the
        /// given width, which must match the grid's layout. In 16-bit view a cell is the high byte
        /// then the low byte, with 00 filling a missing half, so 34 and empty give 0034. A cell
        /// stays empty only when both of its bytes are empty.
        /// </summary>
        private void UpdateWTableData(string[] writeTxtBuff, byte format)
        {
            int txtLength = writeTxtBuff.Length;

            if (format == 16)
            {
                string tableTxt = String.Empty;
                for (int i = 0; i < txtLength; i += 2)
                {
                    if (string.IsNullOrEmpty(writeTxtBuff[i].Trim()) && string.IsNullOrEmpty(writeTxtBuff[i + 1].Trim()))
                    {
                        tableTxt = "";
                    }
                    else if (!string.IsNullOrEmpty(writeTxtBuff[i].Trim()) && string.IsNullOrEmpty(writeTxtBuff[i + 1].Trim()))
                    {
                        tableTxt = "00" + writeTxtBuff[i];
                    }
                    else if (string.IsNullOrEmpty(writeTxtBuff[i].Trim()) && !string.IsNullOrEmpty(writeTxtBuff[i + 1].Trim()))
                    {
                        tableTxt = writeTxtBuff[i + 1] + "00";
                    }
                    else
                    {
                        tableTxt = writeTxtBuff[i + 1] + writeTxtBuff[i];
                    }
                    dataGridView_W.Rows[i / 16].Cells[(i % 16) / 2 + 1].Value = tableTxt;
                    tableTxt = String.Empty;
                }
            }
            else if (format == 32)
            {
                // 32-bit cells are assembled from byte 3 down to byte 0, with 00 for missing
                // bytes, so 78, 56, empty, 12 give 12005678; all four empty leave the cell empty.
                string tableTxt = String.Empty;
                for (int i = 0; i < txtLength; i += 4)
                {
                    if (string.IsNullOrEmpty(writeTxtBuff[i].Trim()) && string.IsNullOrEmpty(writeTxtBuff[i + 1].Trim())
                        && string.IsNullOrEmpty(writeTxtBuff[i + 2].Trim()) && string.IsNullOrEmpty(writeTxtBuff[i + 3].Trim()))
                    {
                        tableTxt = String.Empty;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(writeTxtBuff[i].Trim())) tableTxt = "00";
                        else tableTxt = writeTxtBuff[i];
                        if (string.IsNullOrEmpty(writeTxtBuff[i + 1].Trim())) tableTxt = "00" + tableTxt;
                        else tableTxt = writeTxtBuff[i + 1] + tableTxt;
                        if (string.IsNullOrEmpty(writeTxtBuff[i + 2].Trim())) tableTxt = "00" + tableTxt;
                        else tableTxt = writeTxtBuff[i + 2] + tableTxt;
                        if (string.IsNullOrEmpty(writeTxtBuff[i + 3].Trim())) tableTxt = "00" + tableTxt;
                        else tableTxt = writeTxtBuff[i + 3] + tableTxt;
                    }
                    dataGridView_W.Rows[i / 16].Cells[(i % 16) / 4 + 1].Value = tableTxt;
                    tableTxt = String.Empty;
                }
            }
            else
            {
                // Byte view copies each entry into its own cell.
                for (int i = 0; i < txtLength; i++)
                {
                    dataGridView_W.Rows[i / 16].Cells[(i % 16) + 1].Value = writeTxtBuff[i];
                }
            }
        }

        /// <summary>
        /// Empties the write grid's data cells in the layout of the checked width; the address
        /// column stays.
        /// </summary>
        private void button_ClearWTable_Click(object sender, EventArgs e)
        {
            if (radioButton_W2x.Checked)
            {
                ClearTableData(dataGridView_W, 16);
            }
            else if (radioButton_W4x.Checked)
            {
                ClearTableData(dataGridView_W, 32);
            }
            else
            {
                ClearTableData(dataGridView_W, 8);
            }
        }

        /// <summary>
        /// Empties the read grid and drops m_readBuff so a later width change does not redraw the
        /// old data.
        /// </summary>
        private void button_ClearRTable_Click(object sender, EventArgs e)
        {
            if (radioButton_R2x.Checked)
            {
                ClearTableData(dataGridView_R, 16);
            }
            else if (radioButton_R4x.Checked)
            {
                ClearTableData(dataGridView_R, 32);
            }
            else
            {
                ClearTableData(dataGridView_R, 8);
            }

            m_readBuff = null;
        }

        /// <summary>
        /// Saves the dialog state for the next time it is opened; the constructor reads these
        /// values back. Widths are stored as byte counts 1, 2 or 4, not as the bit counts the grids
        /// use.
        /// </summary>
        private void ATLinkDebugForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ShareParameter.ATLinkDebugReadAddress = ShareParameter.StringToUInt32(textBoxAddr_Read.Text, 16);

            ShareParameter.ATLinkDebugWriteAddress = ShareParameter.StringToUInt32(textBoxAddr_Write.Text, 16);

            ShareParameter.ATLinkDebugReadLength = (uint)this.numericUpDown_Rlength.Value;

            ShareParameter.ATLinkDebugWriteLength = (uint)this.numericUpDown_Wlength.Value;

            if (radioButton_R2x.Checked)
            {
                ShareParameter.ATLinkDebugReadBit = 2;
            }
            else if (radioButton_R4x.Checked)
            {
                ShareParameter.ATLinkDebugReadBit = 4;
            }
            else
            {
                ShareParameter.ATLinkDebugReadBit = 1;
            }

            if (radioButton_W2x.Checked)
            {
                ShareParameter.ATLinkDebugWriteBit = 2;
            }
            else if (radioButton_W4x.Checked)
            {
                ShareParameter.ATLinkDebugWriteBit = 4;
            }
            else
            {
                ShareParameter.ATLinkDebugWriteBit = 1;
            }
        }

        // Dispose
        protected override void Dispose(bool disposing)
		{
			// components holds only the designer-created components; the controls on the form are
			// disposed by base.Dispose.
			if (disposing && components != null)
			{
				components.Dispose();
			}
            base.Dispose(disposing);
		 
        }

        // InitializeComponent
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATLinkDebugForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label_Read = new System.Windows.Forms.Label();
            this.textBoxAddr_Read = new System.Windows.Forms.TextBox();
            this.label_Write = new System.Windows.Forms.Label();
            this.textBoxAddr_Write = new System.Windows.Forms.TextBox();
            this.button_Read = new System.Windows.Forms.Button();
            this.button_Write = new System.Windows.Forms.Button();
            this.radioButton_R1x = new System.Windows.Forms.RadioButton();
            this.radioButton_R2x = new System.Windows.Forms.RadioButton();
            this.radioButton_R4x = new System.Windows.Forms.RadioButton();
            this.numericUpDown_Rlength = new System.Windows.Forms.NumericUpDown();
            this.label_Rlength = new System.Windows.Forms.Label();
            this.label_Wlength = new System.Windows.Forms.Label();
            this.numericUpDown_Wlength = new System.Windows.Forms.NumericUpDown();
            this.dataGridView_R = new System.Windows.Forms.DataGridView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label_ReadInfo = new System.Windows.Forms.Label();
            this.button_ClearRTable = new System.Windows.Forms.Button();
            this.dataGridView_W = new System.Windows.Forms.DataGridView();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label_WriteInfo = new System.Windows.Forms.Label();
            this.button_ClearWTable = new System.Windows.Forms.Button();
            this.radioButton_W4x = new System.Windows.Forms.RadioButton();
            this.radioButton_W2x = new System.Windows.Forms.RadioButton();
            this.radioButton_W1x = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label_Note = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Rlength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Wlength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_R)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_W)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Read
            // 
            resources.ApplyResources(this.label_Read, "label_Read");
            this.label_Read.Name = "label_Read";
            // 
            // textBoxAddr_Read
            // 
            resources.ApplyResources(this.textBoxAddr_Read, "textBoxAddr_Read");
            this.textBoxAddr_Read.Name = "textBoxAddr_Read";
            // 
            // label_Write
            // 
            resources.ApplyResources(this.label_Write, "label_Write");
            this.label_Write.Name = "label_Write";
            // 
            // textBoxAddr_Write
            // 
            resources.ApplyResources(this.textBoxAddr_Write, "textBoxAddr_Write");
            this.textBoxAddr_Write.Name = "textBoxAddr_Write";
            this.textBoxAddr_Write.TextChanged += new System.EventHandler(this.textBoxAddr_Write_TextChanged);
            // 
            // button_Read
            // 
            resources.ApplyResources(this.button_Read, "button_Read");
            this.button_Read.Name = "button_Read";
            this.button_Read.UseVisualStyleBackColor = true;
            this.button_Read.Click += new System.EventHandler(this.button_Read_Click);
            // 
            // button_Write
            // 
            resources.ApplyResources(this.button_Write, "button_Write");
            this.button_Write.Name = "button_Write";
            this.button_Write.UseVisualStyleBackColor = true;
            this.button_Write.Click += new System.EventHandler(this.button_Write_Click);
            // 
            // radioButton_R1x
            // 
            resources.ApplyResources(this.radioButton_R1x, "radioButton_R1x");
            this.radioButton_R1x.Name = "radioButton_R1x";
            this.radioButton_R1x.TabStop = true;
            this.radioButton_R1x.UseVisualStyleBackColor = true;
            this.radioButton_R1x.CheckedChanged += new System.EventHandler(this.radioButton_R1x_CheckedChanged);
            // 
            // radioButton_R2x
            // 
            resources.ApplyResources(this.radioButton_R2x, "radioButton_R2x");
            this.radioButton_R2x.Name = "radioButton_R2x";
            this.radioButton_R2x.TabStop = true;
            this.radioButton_R2x.UseVisualStyleBackColor = true;
            this.radioButton_R2x.CheckedChanged += new System.EventHandler(this.radioButton_R1x_CheckedChanged);
            // 
            // radioButton_R4x
            // 
            resources.ApplyResources(this.radioButton_R4x, "radioButton_R4x");
            this.radioButton_R4x.Name = "radioButton_R4x";
            this.radioButton_R4x.TabStop = true;
            this.radioButton_R4x.UseVisualStyleBackColor = true;
            this.radioButton_R4x.CheckedChanged += new System.EventHandler(this.radioButton_R1x_CheckedChanged);
            // 
            // numericUpDown_Rlength
            // 
            resources.ApplyResources(this.numericUpDown_Rlength, "numericUpDown_Rlength");
            this.numericUpDown_Rlength.Maximum = new decimal(new int[] {
            48,
            0,
            0,
            0});
            this.numericUpDown_Rlength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_Rlength.Name = "numericUpDown_Rlength";
            this.numericUpDown_Rlength.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // label_Rlength
            // 
            resources.ApplyResources(this.label_Rlength, "label_Rlength");
            this.label_Rlength.Name = "label_Rlength";
            // 
            // label_Wlength
            // 
            resources.ApplyResources(this.label_Wlength, "label_Wlength");
            this.label_Wlength.Name = "label_Wlength";
            // 
            // numericUpDown_Wlength
            // 
            resources.ApplyResources(this.numericUpDown_Wlength, "numericUpDown_Wlength");
            this.numericUpDown_Wlength.Maximum = new decimal(new int[] {
            48,
            0,
            0,
            0});
            this.numericUpDown_Wlength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_Wlength.Name = "numericUpDown_Wlength";
            this.numericUpDown_Wlength.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numericUpDown_Wlength.ValueChanged += new System.EventHandler(this.textBoxAddr_Write_TextChanged);
            // 
            // dataGridView_R
            // 
            this.dataGridView_R.AllowUserToAddRows = false;
            this.dataGridView_R.AllowUserToDeleteRows = false;
            this.dataGridView_R.AllowUserToResizeColumns = false;
            resources.ApplyResources(this.dataGridView_R, "dataGridView_R");
            this.dataGridView_R.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.SandyBrown;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_R.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_R.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_R.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.dataGridView_R.EnableHeadersVisualStyles = false;
            this.dataGridView_R.Name = "dataGridView_R";
            this.dataGridView_R.RowHeadersVisible = false;
            this.dataGridView_R.RowTemplate.Height = 23;
            this.dataGridView_R.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_R.VirtualMode = true;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox1.Controls.Add(this.label_ReadInfo);
            this.groupBox1.Controls.Add(this.button_ClearRTable);
            this.groupBox1.Controls.Add(this.radioButton_R4x);
            this.groupBox1.Controls.Add(this.radioButton_R2x);
            this.groupBox1.Controls.Add(this.radioButton_R1x);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label_ReadInfo
            // 
            resources.ApplyResources(this.label_ReadInfo, "label_ReadInfo");
            this.label_ReadInfo.Name = "label_ReadInfo";
            // 
            // button_ClearRTable
            // 
            resources.ApplyResources(this.button_ClearRTable, "button_ClearRTable");
            this.button_ClearRTable.Name = "button_ClearRTable";
            this.button_ClearRTable.UseVisualStyleBackColor = true;
            this.button_ClearRTable.Click += new System.EventHandler(this.button_ClearRTable_Click);
            // 
            // dataGridView_W
            // 
            this.dataGridView_W.AllowUserToAddRows = false;
            this.dataGridView_W.AllowUserToDeleteRows = false;
            this.dataGridView_W.AllowUserToResizeColumns = false;
            resources.ApplyResources(this.dataGridView_W, "dataGridView_W");
            this.dataGridView_W.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.SandyBrown;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_W.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_W.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_W.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.dataGridView_W.EnableHeadersVisualStyles = false;
            this.dataGridView_W.Name = "dataGridView_W";
            this.dataGridView_W.RowHeadersVisible = false;
            this.dataGridView_W.RowTemplate.Height = 23;
            this.dataGridView_W.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_W.VirtualMode = true;
            this.dataGridView_W.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_W_CellValueChanged);
            this.dataGridView_W.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_W_EditingControlShowing);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox2.Controls.Add(this.label_WriteInfo);
            this.groupBox2.Controls.Add(this.button_ClearWTable);
            this.groupBox2.Controls.Add(this.radioButton_W4x);
            this.groupBox2.Controls.Add(this.radioButton_W2x);
            this.groupBox2.Controls.Add(this.radioButton_W1x);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label_WriteInfo
            // 
            resources.ApplyResources(this.label_WriteInfo, "label_WriteInfo");
            this.label_WriteInfo.Name = "label_WriteInfo";
            // 
            // button_ClearWTable
            // 
            resources.ApplyResources(this.button_ClearWTable, "button_ClearWTable");
            this.button_ClearWTable.Name = "button_ClearWTable";
            this.button_ClearWTable.UseVisualStyleBackColor = true;
            this.button_ClearWTable.Click += new System.EventHandler(this.button_ClearWTable_Click);
            // 
            // radioButton_W4x
            // 
            resources.ApplyResources(this.radioButton_W4x, "radioButton_W4x");
            this.radioButton_W4x.Name = "radioButton_W4x";
            this.radioButton_W4x.TabStop = true;
            this.radioButton_W4x.UseVisualStyleBackColor = true;
            this.radioButton_W4x.CheckedChanged += new System.EventHandler(this.radioButton_W1x_CheckedChanged);
            // 
            // radioButton_W2x
            // 
            resources.ApplyResources(this.radioButton_W2x, "radioButton_W2x");
            this.radioButton_W2x.Name = "radioButton_W2x";
            this.radioButton_W2x.TabStop = true;
            this.radioButton_W2x.UseVisualStyleBackColor = true;
            this.radioButton_W2x.CheckedChanged += new System.EventHandler(this.radioButton_W1x_CheckedChanged);
            // 
            // radioButton_W1x
            // 
            resources.ApplyResources(this.radioButton_W1x, "radioButton_W1x");
            this.radioButton_W1x.Name = "radioButton_W1x";
            this.radioButton_W1x.TabStop = true;
            this.radioButton_W1x.UseVisualStyleBackColor = true;
            this.radioButton_W1x.CheckedChanged += new System.EventHandler(this.radioButton_W1x_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label_Note
            // 
            resources.ApplyResources(this.label_Note, "label_Note");
            this.label_Note.ForeColor = System.Drawing.Color.Blue;
            this.label_Note.Name = "label_Note";
            // 
            // ATLinkDebugForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label_Note);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView_W);
            this.Controls.Add(this.dataGridView_R);
            this.Controls.Add(this.label_Wlength);
            this.Controls.Add(this.numericUpDown_Wlength);
            this.Controls.Add(this.label_Rlength);
            this.Controls.Add(this.numericUpDown_Rlength);
            this.Controls.Add(this.button_Write);
            this.Controls.Add(this.button_Read);
            this.Controls.Add(this.label_Write);
            this.Controls.Add(this.textBoxAddr_Write);
            this.Controls.Add(this.label_Read);
            this.Controls.Add(this.textBoxAddr_Read);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "ATLinkDebugForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ATLinkDebugForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Rlength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Wlength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_R)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_W)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

    }
}
