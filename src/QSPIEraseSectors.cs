/*
 * Validates the user's erase choice on the UI thread, asks for confirmation, and then runs the
 * chosen erase through CLinkInterface on a worker thread. The worker sends its progress back with
 * BeginInvoke: ShowResultEvent receives time-stamped log lines, and a message box shows the
 * outcome. While an erase runs, SetBusy disables the controls and the form refuses to close, so
 * this form starts only one erase at a time.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// QSPI Flash的扇区、块或整片擦除
    /// </summary>
    public class QSPIEraseSectors : Form
    {
        public delegate void ShowResultDelegate(string str);
        /// <summary>
        /// 擦除结果的日志文字
        /// </summary>
        public event ShowResultDelegate ShowResultEvent;

        private CLinkInterface m_LinkInterface;
        private bool m_busy = false;

        public QSPIEraseSectors(CLinkInterface linkInterface)
        {
            InitializeComponent();
            m_LinkInterface = linkInterface;
            radioButton_Sector.Text = CInfoStringName.GetInfoString("QSPI_Sector_Erase_Info");
            radioButton_Block.Text = CInfoStringName.GetInfoString("QSPI_Block_Erase_Info");
            radioButton_Chip.Text = CInfoStringName.GetInfoString("QSPI_Chip_Erase_Info");
            textBox_Address.Text = ShareParameter.ATCHIP_QSPI_START_ADDRESS.ToString("X8");
        }

        private void radioButton_Chip_CheckedChanged(object sender, EventArgs e)
        {
            // Chip erase takes neither an address nor a count, so both inputs are disabled while
            // it is selected.
            textBox_Address.Enabled = !radioButton_Chip.Checked;
            numericUpDown_Count.Enabled = !radioButton_Chip.Checked;
        }

        private void button_Erase_Click(object sender, EventArgs e)
        {
            string info = null;
            // The checks run in order and the first failure sets the message. Link type 1 is
            // rejected first. Then QSPI must be enabled, and for sector or block erase the address
            // must be non-empty hex within the QSPI range.
            if (m_LinkInterface.GetLinkType() == 1)
                info = CInfoStringName.GetInfoString("QSPI_JLink_NotSupport_Info");
            else if (!ShareParameter.QSPIEn)
                info = CInfoStringName.GetInfoString("QSPI_Disabled_Info");
            else if (!radioButton_Chip.Checked)
            {
                if (string.IsNullOrEmpty(textBox_Address.Text))
                    info = label_Address.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info");
                else if (!ShareParameter.IsHexadecimal(textBox_Address.Text))
                    info = label_Address.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info");
                else
                {
                    uint address = ShareParameter.StringToUInt32(textBox_Address.Text, 16);
                    // The range end is exclusive: an address equal to ATCHIP_QSPI_END_ADDRESS is
                    // rejected.
                    if (address < ShareParameter.ATCHIP_QSPI_START_ADDRESS || address >= ShareParameter.ATCHIP_QSPI_END_ADDRESS)
                        info = CInfoStringName.GetInfoString("Greaterthan_QSPI_Error_Info");
                }
            }
            if (info != null)
            {
                MessageBox.Show(info, CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_EraseOperation_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // The radio buttons map to the type codes EraseThread expects: sector 0, block 1,
            // otherwise chip 2.
            int type = radioButton_Sector.Checked ? 0 : (radioButton_Block.Checked ? 1 : 2);
            uint start = ShareParameter.StringToUInt32(textBox_Address.Text, 16);
            // The up-down control is limited to 1 through 65535, so the value always fits in a
            // ushort.
            ushort count = (ushort)numericUpDown_Count.Value;
            // The form becomes busy before the thread starts, so a second click or a close request
            // cannot get in while the erase is pending.
            SetBusy(true);
            Thread thread = new Thread(() => EraseThread(type, start, count));
            // The worker takes this thread's culture and UI culture, so culture-dependent code
            // running on it behaves as it does on the UI thread.
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.Start();
        }

        /// <summary>
        /// type: 0 扇区, 1 块, 2 整片
        /// </summary>
        private void EraseThread(int type, uint address, ushort count)
        {
            // All three key arrays are indexed by type, so their order must follow the codes 0, 1
            // and 2.
            string[] waitKeys = { "QSPI_Sector_Erase_Wait_Info", "QSPI_Block_Erase_Wait_Info", "QSPI_AllSpace_Erase_Wait_Info" };
            string[] finishedKeys = { "QSPI_Sector_Erase_Finished_Info", "QSPI_Block_Erase_Finished_Info", "QSPI_AllSpace_Erase_Info" };
            string[] failedKeys = { "QSPI_Sector_Erase_Failed_Info", "QSPI_Block_Erase_Failed_Info", "QSPI_AllSpace_Erase_Failed_Info" };
            // BeginInvoke queues the log update on the UI thread without making the worker wait
            // for it.
            BeginInvoke(new MethodInvoker(() => ShowResult(CInfoStringName.GetInfoString(waitKeys[type]))));
            byte result;
            // The erase call blocks the worker. A result of 0 counts as success and any other
            // value as failure.
            if (type == 0)
                result = m_LinkInterface.QSPI_SectorErase(address, count);
            else if (type == 1)
                result = m_LinkInterface.QSPI_BlockErase(address, count);
            else
                result = m_LinkInterface.QSPI_ChipErase();
            // On the UI thread, busy is cleared first, then the outcome is logged and shown in a
            // message box.
            BeginInvoke(new MethodInvoker(() =>
            {
                SetBusy(false);
                string text = CInfoStringName.GetInfoString(result == 0 ? finishedKeys[type] : failedKeys[type]);
                ShowResult(text);
                MessageBox.Show(text, CInfoStringName.GetInfoString(result == 0 ? "Messagebox_Confirm_Info" : "Messagebox_Error_Info"), MessageBoxButtons.OK, result == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            }));
        }

        private void ShowResult(string text)
        {
            // Each log line holds the local long time, a colon and the text, and ends in CRLF.
            // Nothing is sent when no handler is attached.
            if (ShowResultEvent != null)
                ShowResultEvent(DateTime.Now.ToLongTimeString() + " : " + text + "\r\n");
        }

        private void SetBusy(bool busy)
        {
            m_busy = busy;
            groupBox_Type.Enabled = !busy;
            button_Erase.Enabled = !busy;
            button_Close.Enabled = !busy;
            Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
        }

        private void QSPIEraseSectors_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close attempt, including the title bar's close box, is cancelled while an
            // erase is running.
            e.Cancel = m_busy;
        }

        #region 窗体布局
        private GroupBox groupBox_Type;
        private RadioButton radioButton_Sector;
        private RadioButton radioButton_Block;
        private RadioButton radioButton_Chip;
        private Label label_Address;
        private TextBox textBox_Address;
        private Label label_Count;
        private NumericUpDown numericUpDown_Count;
        private Button button_Erase;
        private Button button_Close;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QSPIEraseSectors));
            this.groupBox_Type = new GroupBox();
            this.radioButton_Sector = new RadioButton();
            this.radioButton_Block = new RadioButton();
            this.radioButton_Chip = new RadioButton();
            this.label_Address = new Label();
            this.textBox_Address = new TextBox();
            this.label_Count = new Label();
            this.numericUpDown_Count = new NumericUpDown();
            this.button_Erase = new Button();
            this.button_Close = new Button();
            this.groupBox_Type.SuspendLayout();
            ((ISupportInitialize)(this.numericUpDown_Count)).BeginInit();
            this.SuspendLayout();
            this.groupBox_Type.Controls.Add(this.radioButton_Sector);
            this.groupBox_Type.Controls.Add(this.radioButton_Block);
            this.groupBox_Type.Controls.Add(this.radioButton_Chip);
            this.groupBox_Type.Controls.Add(this.label_Address);
            this.groupBox_Type.Controls.Add(this.textBox_Address);
            this.groupBox_Type.Controls.Add(this.label_Count);
            this.groupBox_Type.Controls.Add(this.numericUpDown_Count);
            resources.ApplyResources(this.groupBox_Type, "groupBox_Type");
            this.groupBox_Type.Name = "groupBox_Type";
            this.groupBox_Type.TabStop = false;
            resources.ApplyResources(this.radioButton_Sector, "radioButton_Sector");
            this.radioButton_Sector.Checked = true;
            this.radioButton_Sector.Name = "radioButton_Sector";
            this.radioButton_Sector.TabStop = true;
            this.radioButton_Sector.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.radioButton_Block, "radioButton_Block");
            this.radioButton_Block.Name = "radioButton_Block";
            this.radioButton_Block.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.radioButton_Chip, "radioButton_Chip");
            this.radioButton_Chip.Name = "radioButton_Chip";
            this.radioButton_Chip.UseVisualStyleBackColor = true;
            this.radioButton_Chip.CheckedChanged += new EventHandler(this.radioButton_Chip_CheckedChanged);
            resources.ApplyResources(this.label_Address, "label_Address");
            this.label_Address.Name = "label_Address";
            resources.ApplyResources(this.textBox_Address, "textBox_Address");
            this.textBox_Address.Name = "textBox_Address";
            resources.ApplyResources(this.label_Count, "label_Count");
            this.label_Count.Name = "label_Count";
            resources.ApplyResources(this.numericUpDown_Count, "numericUpDown_Count");
            this.numericUpDown_Count.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numericUpDown_Count.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_Count.Name = "numericUpDown_Count";
            this.numericUpDown_Count.Value = new decimal(new int[] { 1, 0, 0, 0 });
            resources.ApplyResources(this.button_Erase, "button_Erase");
            this.button_Erase.Name = "button_Erase";
            this.button_Erase.UseVisualStyleBackColor = true;
            this.button_Erase.Click += new EventHandler(this.button_Erase_Click);
            resources.ApplyResources(this.button_Close, "button_Close");
            this.button_Close.DialogResult = DialogResult.Cancel;
            this.button_Close.Name = "button_Close";
            this.button_Close.UseVisualStyleBackColor = true;
            this.CancelButton = this.button_Close;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBox_Type);
            this.Controls.Add(this.button_Erase);
            this.Controls.Add(this.button_Close);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "QSPIEraseSectors";
            this.FormClosing += new FormClosingEventHandler(this.QSPIEraseSectors_FormClosing);
            this.groupBox_Type.ResumeLayout(false);
            this.groupBox_Type.PerformLayout();
            ((ISupportInitialize)(this.numericUpDown_Count)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
