/*
 * Shows the sectors of the EPP map as a list view with checkboxes. SetSize must be called before
 * AddItems, which builds the rows from the stored sizes and keeps the user data. That data then
 * decides which rows share one EPP bit and which rows count as protected. A user's check is
 * widened to the whole group through Check; the nested events it causes stop early, so the handler
 * set by SetItemCheckedDelegate sees only the user's own click.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// EPP扇区映射列表：每个主Flash扇区一行，其后每个其他存储区（SPIM、系统存储区）一行。
    /// 勾选表示该扇区擦写保护，W列显示对应的EPP位值（0为保护）。
    /// </summary>
    public class MapingList : ListView
    {
        private uint m_flashSize = 0;
        private uint m_extFlashSize = 0;
        private uint m_sysMemoSize = 0;
        private CUserSystemData m_UserSystemData = null;
        private ItemCheckedEventHandler m_ItemCheckedHandler = null;
        // Set while checks are changed from code, so the user handler sees only user clicks.
        private bool m_updating = false;

        public MapingList()
        {
            InitializeComponent();
        }

        public void RemoveColumnR()
        {
            Columns.Remove(columnHeader_R);
        }

        /// <summary>
        /// Sizes are in bytes. A zero extFlashSize or sysMemoSize adds no row for that area.
        /// </summary>
        public void SetSize(uint flashSize, uint extFlashSize, uint sysMemoSize)
        {
            m_flashSize = flashSize;
            m_extFlashSize = extFlashSize;
            m_sysMemoSize = sysMemoSize;
        }

        public void AddItems(CUserSystemData userSystemData)
        {
            m_UserSystemData = userSystemData;
            uint sectorSize = (uint)ShareParameter.FlashSectorSize;
            BeginUpdate();
            Items.Clear();
            // Rows cover whole sectors only: a flash size of 0x40000 with 2048-byte sectors gives
            // 128 rows, and a remainder smaller than one sector gets no row. A sector size of 0
            // adds no flash rows.
            for (uint i = 0; sectorSize > 0 && i < m_flashSize / sectorSize; i++)
                AddItem(ShareParameter.ATCHIP_FLASH_BASE_ADDRESS + i * sectorSize, sectorSize);
            if (m_extFlashSize > 0)
                AddItem(ShareParameter.ATCHIP_SPIM_BASE_ADDRESS, m_extFlashSize);
            if (m_sysMemoSize > 0)
                AddItem(ShareParameter.ATCHIP_OTP3_ADDRESS, m_sysMemoSize);
            EndUpdate();
            RefreshIteamWValue();
        }

        private void AddItem(uint address, uint size)
        {
            // The first column shows the row's own index, so the displayed numbers match both the
            // Items indexes and the indexes that GetEPPMapSectorIndex returns.
            ListViewItem item = new ListViewItem(Items.Count.ToString());
            item.SubItems.Add("0x" + address.ToString("X8"));
            // Sizes divisible by 1024 are shown in KB and all others in bytes: 2048 shows 2KB,
            // while 1536 shows 1536B.
            item.SubItems.Add(size % 1024 == 0 ? (size / 1024).ToString() + "KB" : size.ToString() + "B");
            // Blank subitems fill the remaining columns, so R and W, or W alone after
            // RemoveColumnR, have a subitem whose text can be set.
            for (int i = 3; i < Columns.Count; i++)
                item.SubItems.Add(string.Empty);
            Items.Add(item);
        }

        public void SetItemCheckedDelegate(ItemCheckedEventHandler handler)
        {
            m_ItemCheckedHandler = handler;
        }

        public void Check(int[] indexes, bool check)
        {
            m_updating = true;
            foreach (int index in indexes)
            {
                // Indexes outside the current rows are skipped.
                if (index >= 0 && index < Items.Count)
                    Items[index].Checked = check;
            }
            m_updating = false;
        }

        public void CheckAll(bool check)
        {
            m_updating = true;
            foreach (ListViewItem item in Items)
                item.Checked = check;
            m_updating = false;
        }

        public int GetItemsNum()
        {
            return Items.Count;
        }

        /// <summary>
        /// 刷新扇区写权限值（W列）
        /// </summary>
        public void RefreshIteamWValue()
        {
            if (m_UserSystemData == null)
                return;
            // The W column is looked up by IndexOf because RemoveColumnR shifts it one place to
            // the left.
            int column = Columns.IndexOf(columnHeader_W);
            bool[] isProtected = new bool[Items.Count];
            // The indexes returned for the current row count mark the protected rows. Indexes at
            // or past the row count are dropped, and every row not listed gets 1.
            foreach (int index in m_UserSystemData.GetEPPMapSectorIndex(Items.Count))
            {
                if (index < Items.Count)
                    isProtected[index] = true;
            }
            for (int i = 0; i < Items.Count; i++)
                Items[i].SubItems[column].Text = isProtected[i] ? "0" : "1";
        }

        /// <summary>
        /// 一个EPP位保护一组扇区，用户勾选一个扇区时整组一起勾选
        /// </summary>
        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            // The base call raises ItemChecked for every change, so event subscribers also see
            // checks made from code; the delegate is reached only below.
            base.OnItemChecked(e);
            if (m_updating)
                return;
            if (m_UserSystemData != null)
                Check(m_UserSystemData.GetEPPMapSectorIndex(e.Item.Index, Items.Count), e.Item.Checked);
            if (m_ItemCheckedHandler != null)
                m_ItemCheckedHandler(this, e);
        }

        #region 控件布局
        private ColumnHeader columnHeader_Sector;
        private ColumnHeader columnHeader_Address;
        private ColumnHeader columnHeader_Size;
        private ColumnHeader columnHeader_R;
        private ColumnHeader columnHeader_W;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MapingList));
            this.columnHeader_Sector = new ColumnHeader();
            this.columnHeader_Address = new ColumnHeader();
            this.columnHeader_Size = new ColumnHeader();
            this.columnHeader_R = new ColumnHeader();
            this.columnHeader_W = new ColumnHeader();
            resources.ApplyResources(this.columnHeader_Sector, "columnHeader_Sector");
            resources.ApplyResources(this.columnHeader_Address, "columnHeader_Address");
            resources.ApplyResources(this.columnHeader_Size, "columnHeader_Size");
            resources.ApplyResources(this.columnHeader_R, "columnHeader_R");
            resources.ApplyResources(this.columnHeader_W, "columnHeader_W");
            this.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader_Sector,
            this.columnHeader_Address,
            this.columnHeader_Size,
            this.columnHeader_R,
            this.columnHeader_W});
            this.FullRowSelect = true;
            this.GridLines = true;
            this.HideSelection = false;
            this.UseCompatibleStateImageBehavior = false;
            this.View = View.Details;
        }
        #endregion
    }
}
