/*
 * Lets the user pick a range of flash sectors, either in main flash or, on AP-capable MCUs, in
 * system memory, and computes a CRC over that range on a worker thread through CLinkInterface. The
 * constructor must be followed by InitForm, which builds both sector lists and restores the
 * indexes that FormClosed saved in ShareParameter. A click on the CRC button starts GetCRC_Thread,
 * which reads the selections through Invoke, validates them, queries the target's slib layout,
 * rejects ranges that straddle slib, then requests the CRC and shows it in label_CRCValue.
 * m_ThreadRun prevents a second run and blocks closing while a run is in progress.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class FlashCRCForm : Form
    {
        #region 成员变量
        /// <summary>
        /// Compared with the inclusive sector count in GetCRC_Thread: sectors 0..126 give 127 and
        /// pass, sectors 0..127 give 128 and are refused.
        /// </summary>
        const int AT32F413_CRC_MAX_PAGENUM = 127;       // AT32F413每次最多计算127页

        /// <summary>
        /// Set by InitForm; it chooses the F413 defaults and limit and is passed to every link
        /// call, so InitForm must run before a CRC is requested.
        /// </summary>
        private MCUSERIALS m_MCUSerial;
        /// <summary>
        /// Index of the memory position whose sector list is currently loaded, so re-picking the
        /// same entry does not rebuild the lists.
        /// </summary>
        private int m_PosInMCULast = 0;
        private CLinkInterface m_CLinkInterface = null;

        /// <summary>
        /// Set on the UI thread by the click handler and cleared by the worker on every return path
        /// of GetCRC_Thread; FormClosing reads it to refuse closing.
        /// </summary>
        private bool m_ThreadRun;
        /// <summary>
        /// Signature SetOprationInfo uses to re-post itself onto the UI thread.
        /// </summary>
        public delegate void dSetInfo(string str, Color tc);
        #endregion

        #region 构造函数，初始化和卸载
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="LinkInterface"></param>
        public FlashCRCForm(CLinkInterface LinkInterface)
        {
            InitializeComponent();

            // Gives the position combo a value before InitForm, which may replace it.
            comboBox_PosInMCU.SelectedIndex = 0;
            m_PosInMCULast = 0;
            m_CLinkInterface = LinkInterface;
        }



        /// <summary>
        /// 初始化窗体， mcuserial为当前使用的MCU型号
        /// </summary>
        /// <param name="MCUSerial"></param>
        public void InitForm(MCUSERIALS MCUSerial, bool APMode = false)
        {
            // Stored first because InitMainFlashCRCSector reads it to choose the default end
            // sector.
            m_MCUSerial = MCUSerial;

             
            // Uses the non-short-circuit &, so both operands are evaluated; the position is
            // selectable only when the MCU supports AP mode and the caller asked for it.
            if (ShareParameter.MCUHaveAPMode(m_MCUSerial) & APMode)
            {
                // 如果是ap模式，存储器位置可以选择, 需要修改起始和终止sector
                label_PosInMCU.Enabled = true;
                comboBox_PosInMCU.Enabled = true;
                // A saved index of 1 reopens on the system memory list; any other saved value
                // falls back to main flash.
                if (ShareParameter.FlashCRCPositionIndex == 1) // 如果remember上次用户设置
                {
                    comboBox_PosInMCU.SelectedIndex = 1;
                    m_PosInMCULast = 1;
                    InitSysMemoryCRCSector();
                }
                else
                {
                    comboBox_PosInMCU.SelectedIndex = 0;
                    m_PosInMCULast = 0;
                    InitMainFlashCRCSector();
                }
            }
            else
            {

                // 如果不是AP模式，存储器位置不可选，Sector已固定
                label_PosInMCU.Enabled = false;
                // The disabled combo keeps its current index, 0 after the constructor, which
                // GetCRC_Thread later reads as main flash.
                comboBox_PosInMCU.Enabled = false;
                InitMainFlashCRCSector();
            }


            // 记忆上次用户的选择
            if (ShareParameter.FlashCRCStartSectorIndex < comboBox_StartSector.Items.Count)
                comboBox_StartSector.SelectedIndex = ShareParameter.FlashCRCStartSectorIndex;
            // Saved indexes are applied only when they fit the list just built; a larger saved
            // index keeps the default, while a saved -1 passes the check and leaves nothing
            // selected.
            if (ShareParameter.FlashCRCEndSectorIndex < comboBox_EndSector.Items.Count)
                comboBox_EndSector.SelectedIndex = ShareParameter.FlashCRCEndSectorIndex;
        }


        /// <summary>
        /// 根据FlashSize初始化主存储器的起始和结束Sector列表
        /// </summary>
        private void InitMainFlashCRCSector()
        {
            uint flashsize = ShareParameter.GetFlashSize();
            uint pagesize = (uint)ShareParameter.FlashSectorSize;
            uint pagecount = 0;
            int index = 0;

            // Integer division drops a partial trailing sector; for example 256 KB of flash with 2
            // KB sectors gives 128 entries, Sector0--0x08000000 through Sector127--0x0803F800.
            pagecount = flashsize / pagesize;

            // 初始化comboBoxCRCSectorStart
            comboBox_StartSector.Items.Clear();
            if (comboBox_StartSector.Items.Count == 0)
            {
                index = 0;
                for (; index < pagecount; index++)
                {
                    // Only the text carries the address; GetCRC_Thread uses SelectedIndex, so list
                    // position must equal sector number.
                    comboBox_StartSector.Items.Add("Sector" + index.ToString() + "--0x" + (0x08000000 + (uint)index * pagesize).ToString("X8"));
                }

                comboBox_StartSector.SelectedIndex = 0;
            }

            // 初始化comboBoxCRCSectorEnd
            comboBox_EndSector.Items.Clear();
            if (comboBox_EndSector.Items.Count == 0)
            {
                index = 0;
                for (; index < pagecount; index++)
                {
                    comboBox_EndSector.Items.Add("Sector" + index.ToString() + "--0x" + (0x08000000 + (uint)index * pagesize).ToString("X8"));
                }
                // For AT32F413 the default end is the second-to-last sector: with 128 sectors that
                // is index 126, so the default range 0..126 is exactly AT32F413_CRC_MAX_PAGENUM
                // sectors.
                if (m_MCUSerial == MCUSERIALS.AT32F413)
                    comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 2;
                else
                    comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
        }

        /// <summary>
        /// 根据系统存储器大小初始化起始和结束Sector列表
        /// </summary>
        private void InitSysMemoryCRCSector()
        {
            int index = 0;

            // System memory uses the OTP3 size and base address instead of the flash size and
            // 0x08000000.
            uint flashsize = ShareParameter.ATCHIP_OTP3_SIZE;
            uint pagesize = (uint)ShareParameter.FlashSectorSize;
            uint pagecount = 0;

            pagecount = flashsize / pagesize;


            // 初始化comboBoxCRCSectorStart
            comboBox_StartSector.Items.Clear();
            index = 0;
            comboBox_StartSector.Items.Clear();
            if (comboBox_StartSector.Items.Count == 0)
            {
                index = 0;
                for (; index < pagecount; index++)
                {
                    // The label shows index + 16384 while the combo index stays zero-based; index
                    // 0 appears as Sector16384 at ATCHIP_OTP3_ADDRESS, matching the offset
                    // GetCRC_Thread adds for position 1.
                    comboBox_StartSector.Items.Add("Sector" + (index + 16384).ToString() + "--0x" + ((uint)ShareParameter.ATCHIP_OTP3_ADDRESS + (uint)index * pagesize).ToString("X8"));
                }

                comboBox_StartSector.SelectedIndex = 0;
            }

            // 初始化comboBoxCRCSectorEnd
            index = 0;
            comboBox_EndSector.Items.Clear();
            if (comboBox_EndSector.Items.Count == 0)
            {
                index = 0;
                for (; index < pagecount; index++)
                {
                    comboBox_EndSector.Items.Add("Sector" + (index + 16384).ToString() + "--0x" + ((uint)ShareParameter.ATCHIP_OTP3_ADDRESS + (uint)index * pagesize).ToString("X8"));
                }
                // Unlike main flash, the default end here is always the last sector, with no
                // AT32F413 adjustment.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }

        }


        /// <summary>
        /// 存储器位置改变时，重新初始化起始和结束Sector列表
        /// </summary>
        private void comboBox_SlibPosInMCU_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // 之前选择的结果不变，直接退出
            if (m_PosInMCULast == comboBox_PosInMCU.SelectedIndex)
            {
                // Returning here keeps the user's current start and end selections instead of
                // resetting them.
                return;
            }

            // Rebuilding resets both sector combos to their defaults, discarding the previous
            // choice.
            if (comboBox_PosInMCU.SelectedIndex == 0)// 主存储器
            {
                InitMainFlashCRCSector();
            }
            else  // 系统存储器
            {
                InitSysMemoryCRCSector();
            }
            // Recorded only after the lists have been rebuilt for the new position.
            m_PosInMCULast = comboBox_PosInMCU.SelectedIndex;
        }
        #endregion






        #region 点击事件
        /// <summary>
        /// 显示操作信息（可跨线程调用）
        /// </summary>
        /// <param name="str"></param>
        /// <param name="tc"></param>
        public void SetOprationInfo(string str, Color tc)
        {
            // Called straight from the worker; BeginInvoke queues the update without waiting, and
            // any exception it throws, such as when the form's handle no longer exists, is
            // swallowed.
            if (this.InvokeRequired)
            {
                try
                {
                    this.BeginInvoke(new dSetInfo(SetOprationInfo), new object[] { str, tc });
                }
                catch
                {
                }
            }
            else
            {
                label_CRCValue.Text = str;
                label_CRCValue.ForeColor = tc;
            }
        }


        /// <summary>
        /// 开始计算CRC
        /// </summary>
        private void GetCRC_Thread()
        {
            // 1. 获取起始 || 2. 结束
            int slaveSP = (int)this.Invoke(new Func<int>(() => comboBox_StartSector.SelectedIndex));
            // Synchronous Invoke reads each index on the UI thread; an empty selection yields -1.
            int slaveEP = (int)this.Invoke(new Func<int>(() => comboBox_EndSector.SelectedIndex));

            // 2. 开始CRC（用户选择的Sector）


            if (slaveEP < slaveSP)
            {
                // The cursor has not been changed yet, so only m_ThreadRun needs resetting before
                // returning.
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Sector_Select_Error1"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                m_ThreadRun = false;
                return;
            }

            // 如果是AT32F413MCU，只能用户计算某个区域使用
            // 如果计算区域超过127 sector, 将读取被禁止（重启eboot后恢复）
            // 防止用户读废，弹窗警告用户
            if (m_MCUSerial == MCUSERIALS.AT32F413)
            {
                // Inclusive count: start 10 and end 136 give 127 and pass, end 137 gives 128 and
                // is refused.
                if (slaveEP - slaveSP + 1 > AT32F413_CRC_MAX_PAGENUM)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("CRC_F413_MaxLeng_Warning_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    m_ThreadRun = false;
                    return;
                }
            }
            // Read after validation; 1 means the system memory list, which changes both the slib
            // comparison and the sector numbering below.
            int positionSelect = (int)this.Invoke(new Func<int>(() => comboBox_PosInMCU.SelectedIndex));

            bool CRCInSlib = false;
            int ret = 0;
            byte usrSlibShareFlashEnable = 0;
            ushort usrSlibStartSector = 0, usrSlibEndSector = 0;
            ushort usrGlobalStartSector = 0, usrGlobalEndSector = 0;
            byte useSlibSector = 0;

            // From here on, every return path restores the arrow cursor before clearing
            // m_ThreadRun.
            this.Invoke(new Action(() => this.Cursor = Cursors.WaitCursor));
            SetOprationInfo(CInfoStringName.GetInfoString("CRC_Calculating_Info"), Color.Black);
            ret = m_CLinkInterface.GetTargetSlibState(m_MCUSerial, out usrSlibShareFlashEnable, out usrSlibStartSector, out usrSlibEndSector, out usrGlobalStartSector, out usrGlobalEndSector, out useSlibSector);

            // Any nonzero return is treated as failure and the out values are ignored.
            if (ret != 0)
            {
                this.Invoke(new Action(() => this.Cursor = Cursors.Arrow));
                SetOprationInfo(CInfoStringName.GetInfoString("CRC_Calculation_Failed_Info"), Color.Red);
                m_ThreadRun = false;
                return;
            }

            // 计算区域在slib内或与slib混合（自动退出）
            if (usrSlibShareFlashEnable == 1)
            {
                // Defaults to the global end sector; when slib sits in system memory on an
                // AP-capable MCU, the last index of the end combo is used instead, which only
                // matters when position 1 is shown because differing positions exit early in
                // IsSlibSectorAndOtherSectorMixed.
                ushort SlibFlashEndSector = usrGlobalEndSector;
                if (useSlibSector == 1)
                {
                    if (ShareParameter.MCUHaveAPMode(m_MCUSerial))
                        SlibFlashEndSector = (ushort)((int)this.Invoke(new Func<int>(() => comboBox_EndSector.Items.Count)) - 1);
                }
                // useSlibSector is passed as slib's position and compared with the combo index, so
                // both must use the same 0 = main flash, 1 = system memory coding.
                if (IsSlibSectorAndOtherSectorMixed(slaveSP, slaveEP, positionSelect, usrSlibStartSector, SlibFlashEndSector, useSlibSector, out CRCInSlib))
                {
                    string slibinfo = string.Empty;
                    if (useSlibSector == 0)
                    {
                        // The error text names slib's sector range, prefixed by the matching
                        // position entry from the combo.
                        slibinfo = "Sector" + usrSlibStartSector.ToString() + "-----Sector" + usrGlobalEndSector.ToString();
                        slibinfo = (string)this.Invoke(new Func<string>(() => comboBox_PosInMCU.Items[0].ToString())) + "  " + slibinfo;
                    }
                    else
                    {
                        slibinfo = "Sector" + usrSlibStartSector.ToString() + "-----Sector" + ((int)this.Invoke(new Func<int>(() => comboBox_EndSector.Items.Count)) - 1).ToString();
                        slibinfo = (string)this.Invoke(new Func<string>(() => comboBox_PosInMCU.Items[1].ToString())) + "  " + slibinfo;
                    }
                    this.Invoke(new Action(() => { this.Cursor = Cursors.Arrow; label_CRCValue.Text = string.Empty; }));
                    SetOprationInfo(string.Empty, Color.Black);
                    MessageBox.Show(CInfoStringName.GetInfoString("CRC_inSlibOrOtherArea_MixedError_Info") + slibinfo, CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    m_ThreadRun = false;
                    return; // 退出
                }
            }

            uint sectorSize = (uint)ShareParameter.FlashSectorSize;
            ushort StartSector = (ushort)slaveSP;
            // Holds the number of sectors, not an end index: start 4 and end 9 give 6.
            ushort endsector = (ushort)(slaveEP - slaveSP + 1);
            uint crcValue = 0;

            if (positionSelect == 1)
            {
                // System memory sectors are addressed from 16384, so combo index 2 is sent as
                // 16386.
                StartSector = (ushort)(StartSector + 16384);
            }

            bool result = false;
            // CRCInSlib is true only when the range lies wholly inside slib, because mixed ranges
            // have already exited.
            result = m_CLinkInterface.GetTargetCRCValue(m_MCUSerial, sectorSize, StartSector, endsector, CRCInSlib, out crcValue);

            if (result == true)
            {
                // X8 pads to eight hex digits, e.g. 0x0000ABCD.
                SetOprationInfo("0x" + crcValue.ToString("X8"), Color.Green);
            }
            else
            {
                SetOprationInfo(CInfoStringName.GetInfoString("CRC_Calculation_Failed_Info"), Color.Red);
            }
            this.Invoke(new Action(() => this.Cursor = Cursors.Arrow));
            m_ThreadRun = false;
        }

        private void button_GetCRC_Click(object sender, EventArgs e)
        {
           


            // Runs only on the UI thread, so the check and set cannot interleave between clicks;
            // only the worker clears the flag.
            if (m_ThreadRun == true)
            {
                return;
            }
            m_ThreadRun = true;
            // This is set before the thread starts; GetCRC_Thread reaches the combo boxes, Cursor
            // and label text through Invoke. The property
            // is static, so it affects every control in the process.
            Control.CheckForIllegalCrossThreadCalls = false;
            System.Threading.Thread th = null;
            th = new System.Threading.Thread(GetCRC_Thread);
            // Copying the cultures makes culture-dependent formatting on the worker follow the UI
            // thread's settings.
            th.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            th.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // The apartment state has to be set before Start.
            th.SetApartmentState(System.Threading.ApartmentState.STA);
            th.Start();


        }


        /// <summary>
        /// 判断计算CRC区域与Slib是否存在覆盖情况
        /// </summary>
        /// <param name="CRCSP">CRC开始Flash扇区</param>
        /// <param name="CRCEP">CRC结束Flash扇区</param>
        /// <param name="CRCPosition">位置-存储器或AP</param>
        /// <param name="SlibSP">Slib扇区</param>
        /// <param name="SlibEP">Slib扇区</param>
        /// <param name="SlibPosition">位置-存储器或AP</param>
        /// <returns>CRC区域与Slib混合时返回true</returns>
        private bool IsSlibSectorAndOtherSectorMixed(int CRCSP, int CRCEP, int CRCPosition, int SlibSP, int SlibEP, int SlibPosition, out bool CRCInSlib)
        {
            // 位置不同
            if (CRCPosition != SlibPosition)
            {
                // With slib at sectors 10..20 in the same position: 2..8 lies before it, 12..18
                // inside, 21..30 after, and 5..15 is mixed.
                CRCInSlib = false;
                return false;
            }
            // 范围在slib前
            if (CRCSP < SlibSP && CRCEP < SlibSP)
            {
                CRCInSlib = false;
                return false;
            }
            // 在slib内
            else if ((CRCSP >= SlibSP && CRCSP <= SlibEP) && (CRCEP >= SlibSP && CRCEP <= SlibEP))
            {
                CRCInSlib = true;
                // A range wholly inside slib is allowed but flagged so the CRC request is made as
                // an slib computation.
                return false;
            }
            else if (CRCSP > SlibEP && CRCEP > SlibEP)
            {
                // CRC在Slib后
                CRCInSlib = false;
                return false;
            }
            else
            {
                // 混合情况
                CRCInSlib = true;
                // Reached by every range that touches slib and extends outside it, including one
                // enclosing it such as 5..25 against 10..20.
                return true;
            }
        }

        private void button_Close_Click(object sender, EventArgs e)
        {

            
            // Close raises FormClosing, which cancels the close while a CRC run is active.
            Close();
        }

        private void FlashCRCForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 正在计算CRC
            if (m_ThreadRun)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("CRC_Calculating_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancelling keeps the form open, so FormClosed does not save the selections in
                // that case.
                e.Cancel = true;
            }
        }

        private void FlashCRCForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // These indexes are what InitForm restores the next time the form is opened.
            ShareParameter.FlashCRCPositionIndex = comboBox_PosInMCU.SelectedIndex;
            ShareParameter.FlashCRCStartSectorIndex = comboBox_StartSector.SelectedIndex;
            ShareParameter.FlashCRCEndSectorIndex = comboBox_EndSector.SelectedIndex;
        }


        #endregion

    }
}
