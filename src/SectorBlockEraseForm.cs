/*
 * Lists the erasable units of one memory region as checkable rows and erases the checked ones on a
 * worker thread. The constructor picks base address, size and unit size by mode, and stores each
 * row's start address in its Tag. The erase click gathers addresses and labels, asks for
 * confirmation, locks the form through SetBusy and starts EraseThread. EraseThread erases unit by
 * unit through EraseOne and posts progress back with BeginInvoke. At the end it unlocks the form,
 * logs a result and raises the finish event with main flash and SPIM flags.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 扇区擦除（mode 0）、块擦除（mode 1）和BLE扇区擦除（mode 2）
    /// </summary>
    public class SectorBlockEraseForm : Form
    {
        /// <summary>
        /// Receives each log line already prefixed with the time and ending in CR LF, as built by
        /// ShowResult.
        /// </summary>
        public delegate void ShowResultDelegate(string str);
        /// <summary>
        /// 擦除过程的日志文字
        /// </summary>
        public event ShowResultDelegate ShowResultEvent;

        public delegate void SectorEraseFinishDelegate(bool flashFlag, bool SPIMFlag);
        /// <summary>
        /// 擦除结束，参数表示主Flash和SPIM是否有扇区被擦除
        /// </summary>
        public event SectorEraseFinishDelegate SectorEraseFinishEvent;

        private CLinkInterface m_LinkInterface;
        /// <summary>
        /// 0 sector, 1 block, 2 BLE sector; fixed for the life of the form and also read by the
        /// worker thread.
        /// </summary>
        private int m_mode;
        /// <summary>
        /// True from the erase click until the worker's final UI callback; while set, FormClosing
        /// cancels any close.
        /// </summary>
        private bool m_busy = false;

        public SectorBlockEraseForm(CLinkInterface linkInterface, uint flashSize, uint extFlashSize, uint bleSize, int mode)
        {
            InitializeComponent();
            m_LinkInterface = linkInterface;
            m_mode = mode;
            columnHeader_Sector.Text = CInfoStringName.GetInfoString(mode == 1 ? "Block_Info" : "Sector_Info").Trim();
            listView_Sectors.BeginUpdate();
            if (mode == 2)
            {
                AddItems(ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS, bleSize, (uint)ShareParameter.AT32_WB415_BLE_SECTOR_SIZE);
            }
            else
            {
                // Main flash is split by block size in mode 1 and by sector size in mode 0.
                AddItems(ShareParameter.ATCHIP_FLASH_BASE_ADDRESS, flashSize, (uint)(mode == 1 ? ShareParameter.FlashBlockSize : ShareParameter.FlashSectorSize));
                // Through J-Link only main flash sectors can be erased.
                if (mode == 0 && m_LinkInterface.GetLinkType() == 0)
                    AddItems(ShareParameter.ATCHIP_SPIM_BASE_ADDRESS, extFlashSize, ShareParameter.ATCHIP_SPIM_PAGE_SIZE);
            }
            listView_Sectors.EndUpdate();
        }

        private void AddItems(uint baseAddress, uint size, uint unitSize)
        {
            // The unitSize > 0 test keeps the division from failing, and the count rounds down: a
            // size of 10000 with 4096-byte units gives two rows, at base and base + 0x1000, and
            // the partial tail is not listed.
            for (uint i = 0; unitSize > 0 && i < size / unitSize; i++)
            {
                ListViewItem item = new ListViewItem(i.ToString());
                item.SubItems.Add("0x" + (baseAddress + i * unitSize).ToString("X8"));
                // button_Erase_Click unboxes this as uint, so Tag must stay a uint.
                item.Tag = baseAddress + i * unitSize;
                listView_Sectors.Items.Add(item);
            }
        }

        private void checkBox_SelectAll_Click(object sender, EventArgs e)
        {
            listView_Sectors.BeginUpdate();
            foreach (ListViewItem item in listView_Sectors.Items)
                item.Checked = checkBox_SelectAll.Checked;
            listView_Sectors.EndUpdate();
        }

        private void button_Erase_Click(object sender, EventArgs e)
        {
            int count = listView_Sectors.CheckedItems.Count;
            if (count == 0)
                return;
            uint[] addresses = new uint[count];
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
            {
                // CheckedItems keeps list order, so units are erased from the lowest address
                // upward within each region.
                addresses[i] = (uint)listView_Sectors.CheckedItems[i].Tag;
                names[i] = listView_Sectors.CheckedItems[i].Text;
            }
            if (m_mode != 2)
            {
                byte state, position;
                ushort remainCount, startSector, dataStartSector, endSector;
                // The extra warning appears only when the state query itself returns 0 and reports
                // a nonzero state; a failed query goes straight to the normal confirmation.
                if (m_LinkInterface.GetTargetSlibState(ShareParameter.AT32DeviceSerial, out state, out remainCount, out startSector, out dataStartSector, out endSector, out position) == 0 && state != 0)
                {
                    if (MessageBox.Show(CInfoStringName.GetInfoString(m_mode == 1 ? "Info_Slib_Block_No_Erase" : "Info_Slib_Sector_No_Erase"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;
                }
            }
            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_EraseOperation_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            // Locking the controls before the thread starts stops a second erase click or a close
            // from racing the worker.
            SetBusy(true);
            Thread thread = new Thread(() => EraseThread(addresses, names));
            thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thread.Start();
        }

        private void EraseThread(uint[] addresses, string[] names)
        {
            string unitName = CInfoStringName.GetInfoString(m_mode == 1 ? "Block_Info" : "Sector_Info");
            string error = null;
            bool flashFlag = false;
            bool SPIMFlag = false;
            Report(0, addresses.Length, CInfoStringName.GetInfoString(m_mode == 2 ? "BLE_Sector_Erase_Wait_Info" : "Sector_Erase_Wait_Info"));
            // Bank 3 setup runs once, before the loop, and only when sector mode has a checked
            // address at or above the SPIM base.
            if (m_mode == 0 && Array.Exists(addresses, a => a >= ShareParameter.ATCHIP_SPIM_BASE_ADDRESS))
                m_LinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap, (byte)ShareParameter.Bank3Type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
            // The loop stops at the first protected or failed unit, so later checked units are
            // left untouched.
            for (int i = 0; i < addresses.Length && error == null; i++)
            {
                if (m_mode != 2 && m_LinkInterface.HasBeenEraseWriteProtect(addresses[i]))
                    error = CInfoStringName.GetInfoString("CheckedItem_Protected");
                else if (EraseOne(addresses[i]) != 0)
                    error = CInfoStringName.GetInfoString("Sector_Erase_Failed_Info");
                else
                {
                    // The flags cover only units erased before any failure, and stay false in BLE
                    // mode.
                    flashFlag |= m_mode != 2 && addresses[i] < ShareParameter.ATCHIP_SPIM_BASE_ADDRESS;
                    SPIMFlag |= m_mode != 2 && addresses[i] >= ShareParameter.ATCHIP_SPIM_BASE_ADDRESS;
                    Report(i + 1, addresses.Length, unitName + names[i] + " @0x" + addresses[i].ToString("X8") + " " + CInfoStringName.GetInfoString("Erase_Finished_Info"));
                }
            }
            // Everything after the loop touches controls, so it is queued on the UI thread; the
            // finish event fires even when an error stopped the loop.
            BeginInvoke(new MethodInvoker(() =>
            {
                SetBusy(false);
                ShowResult(error ?? CInfoStringName.GetInfoString("Sector_Erase_Finished_Info"));
                if (SectorEraseFinishEvent != null)
                    SectorEraseFinishEvent(flashFlag, SPIMFlag);
                if (error != null)
                    MessageBox.Show(error, CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }));
        }

        /// <summary>
        /// 擦除一个扇区或块，返回0为成功
        /// </summary>
        private byte EraseOne(uint address)
        {
            if (m_mode == 2)
                return m_LinkInterface.ATLINK_BLE_SectorErase(address, 1);
            if (m_LinkInterface.GetLinkType() == 1)
            {
                // Link type 1 erases by sector index range: with 2048-byte sectors, an address
                // 6144 bytes above the flash base gives first = 3, and block mode widens it to
                // block size / sector size sectors, so a 65536-byte block covers sectors 3 through
                // 34.
                int sectorSize = ShareParameter.FlashSectorSize;
                int first = (int)(address - ShareParameter.ATCHIP_FLASH_BASE_ADDRESS) / sectorSize;
                int count = m_mode == 1 ? ShareParameter.FlashBlockSize / sectorSize : 1;
                m_LinkInterface.JLinkMainFlashSectorErase(first, first + count - 1, sectorSize);
                return 0;
            }
            // Other links use their own block or sector erase call, and EraseThread treats its
            // nonzero return as failure.
            if (m_mode == 1)
                return m_LinkInterface.ATLINKBlockErase(address);
            return m_LinkInterface.SectorErase(address);
        }

        private void Report(int done, int total, string text)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                // Maximum is set before Value so that done, which never exceeds total, stays in
                // range.
                progressBar_Erase.Maximum = total;
                progressBar_Erase.Value = done;
                ShowResult(text);
            }));
        }

        private void ShowResult(string text)
        {
            if (ShowResultEvent != null)
                ShowResultEvent(DateTime.Now.ToLongTimeString() + " : " + text + "\r\n");
        }

        private void SetBusy(bool busy)
        {
            m_busy = busy;
            listView_Sectors.Enabled = !busy;
            checkBox_SelectAll.Enabled = !busy;
            button_Erase.Enabled = !busy;
            button_Close.Enabled = !busy;
            Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
        }

        private void SectorBlockEraseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Keeping the form open while busy leaves the window alive for the worker's pending
            // BeginInvoke callbacks.
            e.Cancel = m_busy;
        }

        #region 窗体布局
        private ListView listView_Sectors;
        private ColumnHeader columnHeader_Sector;
        private ColumnHeader columnHeader_Address;
        private CheckBox checkBox_SelectAll;
        private ProgressBar progressBar_Erase;
        private Button button_Erase;
        private Button button_Close;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SectorBlockEraseForm));
            this.listView_Sectors = new ListView();
            this.columnHeader_Sector = new ColumnHeader();
            this.columnHeader_Address = new ColumnHeader();
            this.checkBox_SelectAll = new CheckBox();
            this.progressBar_Erase = new ProgressBar();
            this.button_Erase = new Button();
            this.button_Close = new Button();
            this.SuspendLayout();
            this.listView_Sectors.CheckBoxes = true;
            this.listView_Sectors.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader_Sector,
            this.columnHeader_Address});
            resources.ApplyResources(this.listView_Sectors, "listView_Sectors");
            this.listView_Sectors.FullRowSelect = true;
            this.listView_Sectors.GridLines = true;
            this.listView_Sectors.Name = "listView_Sectors";
            this.listView_Sectors.UseCompatibleStateImageBehavior = false;
            this.listView_Sectors.View = View.Details;
            resources.ApplyResources(this.columnHeader_Sector, "columnHeader_Sector");
            resources.ApplyResources(this.columnHeader_Address, "columnHeader_Address");
            resources.ApplyResources(this.checkBox_SelectAll, "checkBox_SelectAll");
            this.checkBox_SelectAll.Name = "checkBox_SelectAll";
            this.checkBox_SelectAll.UseVisualStyleBackColor = true;
            this.checkBox_SelectAll.Click += new EventHandler(this.checkBox_SelectAll_Click);
            resources.ApplyResources(this.progressBar_Erase, "progressBar_Erase");
            this.progressBar_Erase.Name = "progressBar_Erase";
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
            this.Controls.Add(this.listView_Sectors);
            this.Controls.Add(this.checkBox_SelectAll);
            this.Controls.Add(this.progressBar_Erase);
            this.Controls.Add(this.button_Erase);
            this.Controls.Add(this.button_Close);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "SectorBlockEraseForm";
            this.FormClosing += new FormClosingEventHandler(this.SectorBlockEraseForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
