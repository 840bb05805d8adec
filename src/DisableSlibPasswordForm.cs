/*
 * Shows whether SLIB is enabled on the connected MCU and which flash sectors it covers, and
 * collects a hexadecimal password for lifting it. The caller first calls SetSlibStatus with the
 * raw enable flag, the reMainCnt value and the raw start, data-start and end sector numbers.
 * SetSlibStatus picks a per-series routine that rebuilds the three sector combo boxes from the
 * flash geometry in ShareParameter, then turns the raw sector numbers into list indices. When the
 * user enters an acceptable password, it is stored in m_password and the dialog closes with
 * DialogResult.OK; Cancel closes it with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class DisableSlibPasswordForm : Form
    {
        /// <summary>
        /// Holds the parsed password only after btn_OK_Click accepts the input. If the dialog is
        /// cancelled it keeps its earlier value (0 on a new dialog), so callers should read it only
        /// when the result is OK.
        /// </summary>
        public UInt32 m_password = 0;

        /// <summary>
        /// Copy of reMainCnt from SetSlibStatus, displayed as text in label_SlibCount2.
        /// </summary>
        public int m_SlibCnt;
        /// <summary>
        /// Raw enable flag from SetSlibStatus: 1 means enabled in the normal flash area and 2 means
        /// enabled in the system area. 0 and any other value show the sectors as disabled, and
        /// values above 2 display "NA".
        /// </summary>
        public byte m_SlibStaus;

        public DisableSlibPasswordForm()
        {
            // The sector combo boxes have no items until SetSlibStatus fills them, so that call
            // populates the dialog.
            InitializeComponent();
        }
        /// <summary>
        /// 设置SLib的状态
        /// </summary>
        /// <param name="reMainCnt"></param>
        /// <param name="enableFlag"></param>
        public void SetSlibStatus(int reMainCnt, int enableFlag, UInt16 SlibSP, UInt16 SlibSDP, UInt16 SlibEP)
        {
            // The flag turns into two values for the per-series routines below. SlibStatus is 1
            // when SLIB is enabled, and SlibPosition is 1 for the system area, which only the
            // TypeEflash path reads. For example, flag 2 gives 1 and 1, while flag 7 gives 0 and
            // 0.
            m_SlibStaus = (byte)enableFlag;

            byte SlibStatus = 0;
            byte SlibPosition = 0;

            //设置SLIB 使能状态和SLIB逻辑区(普通/系统）
            if (m_SlibStaus == 1)
            {
                SlibStatus = 1;  //SLIB Enable
                SlibPosition = 0; //SLIB is normal sector
            }
            else if (m_SlibStaus == 2)
            {
                SlibStatus = 1;  //SLIB Enable
                SlibPosition = 1; //SLIB is system sector
            }
            else
            {
                SlibStatus = 0;  //SLIB Disable
                SlibPosition = 0; //SLIB is normal sector
            }

            //SLIB扇区起始地址信息初始化
            switch (ShareParameter.AT32DeviceSerial)
            {
                // Each branch rebuilds the sector lists before choosing selections, because the
                // selection routines index into whatever items the lists hold at that moment.
                case MCUSERIALS.AT32F413:
                    InitSlibSector(ShareParameter.AT32DeviceSerial);
                    InitSlibSectorStatus_F413(SlibStatus, SlibSP, SlibSDP, SlibEP);

                    label_SlibCount1.Visible = true;
                    label_SlibCount2.Visible = true;
                    break;
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32A403A:
                    InitSlibSector(ShareParameter.AT32DeviceSerial);
                    InitSlibSectorStatus_F403A_F407(SlibStatus, SlibSP, SlibSDP, SlibEP);

                    label_SlibCount1.Visible = true;
                    label_SlibCount2.Visible = true;
                    break;
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32WB415:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    // This path builds its own lists inside InitSlibSectorStatus_MCU_TypeEflash,
                    // either main-flash sectors or system-area sectors, so InitSlibSector is not
                    // called here. The reMainCnt labels are hidden for these series.
                    InitSlibSectorStatus_MCU_TypeEflash(ShareParameter.AT32DeviceSerial, SlibStatus, SlibPosition, SlibSP, SlibSDP, SlibEP);

                    label_SlibCount1.Visible = false;
                    label_SlibCount2.Visible = false;
                    break;
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    InitSlibSector(ShareParameter.AT32DeviceSerial);
                    InitSlibSectorStatus_F435_F437(SlibStatus, SlibSP, SlibSDP, SlibEP);
                    // For F435/F437 the reMainCnt labels are hidden only with 4096-byte sectors
                    // and shown for any other sector size.
                    if (ShareParameter.FlashSectorSize == 4096)
                    {
                        label_SlibCount1.Visible = false;
                        label_SlibCount2.Visible = false;
                    }
                    else
                    {
                        label_SlibCount1.Visible = true;
                        label_SlibCount2.Visible = true;
                    }

                    break;
                // Series not listed above get no sector lists built, so the three sector combo
                // boxes keep whatever items they already had, which is none on a new dialog.
                default:

                    label_SlibCount1.Visible = true;
                    label_SlibCount2.Visible = true;
                    break;
            }

            m_SlibCnt = reMainCnt;
            m_SlibStaus = (byte)enableFlag;

            // The password box and OK button are usable only for flags 1 and 2. For 0 and unknown
            // flags, the position combo is cleared to no selection and the sector labels are
            // greyed. Only the labels change here; the Enabled state of the sector combo boxes is
            // not touched.
            if (m_SlibStaus == 0)
            {
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Disable");
                label_SlibStatusInfo.ForeColor = Color.Black;
                label1.Enabled = false;
                textBoxPassword.Enabled = false;
                btn_OK.Enabled = false;

                comboBox_SlibPosInMCU.SelectedIndex = -1;
                label_SlibPosInMCU.Enabled = false;

                label_StartSector.Enabled = false;
                label_StartDataSector.Enabled = false;
                label_EndSector.Enabled = false;
            }
            else if (m_SlibStaus == 1)
            {
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Enable");
                label_SlibStatusInfo.ForeColor = Color.Green;
                label1.Enabled = true;
                textBoxPassword.Enabled = true;
                btn_OK.Enabled = true;

                // Index 0 pairs with SlibPosition 0 and index 1 with SlibPosition 1, matching the
                // order of the two resource items the designer loads into this combo box.
                comboBox_SlibPosInMCU.SelectedIndex = 0;

                // With flag 1 the position label is enabled only when ShareParameter.MCUIsAPMode
                // is set; with flag 2 it is enabled unconditionally.
                if (ShareParameter.MCUIsAPMode)
                {
                    label_SlibPosInMCU.Enabled = true;
                }
                else
                {
                    label_SlibPosInMCU.Enabled = false;
                }

                label_StartSector.Enabled = true;
                label_StartDataSector.Enabled = true;
                label_EndSector.Enabled = true;
            }
            else if (m_SlibStaus == 2)
            {
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Enable");
                label_SlibStatusInfo.ForeColor = Color.Green;
                label1.Enabled = true;
                textBoxPassword.Enabled = true;
                btn_OK.Enabled = true;

                comboBox_SlibPosInMCU.SelectedIndex = 1;

                label_SlibPosInMCU.Enabled = true;

                label_StartSector.Enabled = true;
                label_StartDataSector.Enabled = true;
                label_EndSector.Enabled = true;
            }
            else
            {
                // Flags other than 0, 1 and 2 show the literal "NA" instead of a localized string.
                label_SlibStatusInfo.Text = "NA";
                label_SlibStatusInfo.ForeColor = Color.Black;
                label1.Enabled = false;
                textBoxPassword.Enabled = false;
                btn_OK.Enabled = false;

                comboBox_SlibPosInMCU.SelectedIndex = -1;
                label_SlibPosInMCU.Enabled = false;

                label_StartSector.Enabled = false;
                label_StartDataSector.Enabled = false;
                label_EndSector.Enabled = false;
            }

            // The count text is set for every series but is visible only where the series branch
            // above left label_SlibCount2 visible.
            label_SlibCount2.Text = m_SlibCnt.ToString();
        }

        /// <summary>
        /// 取消键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves m_password unchanged.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 确认键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Validation has three stages: empty text, then non-hex text, then a value of 0 or
            // 0xFFFFFFFF. Each failing stage shows an error box and leaves the dialog open, and
            // the first two prefix the message with label1's caption so it names the field.
            if (String.IsNullOrEmpty(textBoxPassword.Text))
            {
                MessageBox.Show(label1.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {

                #region 检测——解除保护 密码输入是否为Hex格式
                if (!ShareParameter.IsHexadecimal(textBoxPassword.Text))
                {
                    MessageBox.Show(label1.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
                #endregion




                // The text is parsed as base 16, so "1A2B3C4D" becomes 0x1A2B3C4D. This runs only
                // after ShareParameter.IsHexadecimal has accepted the text.
                UInt32 password = (UInt32)ShareParameter.StringToUInt32(textBoxPassword.Text, 16);

                // The values 0 and all-ones are refused; any other 32-bit value is accepted.
                if (password == 0 || password == 0xFFFFFFFF)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_DisablePassword_InputError"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // The value is stored before DialogResult is set, so it is already in place
                    // when the caller gets the OK result.
                    m_password = password;
                    DialogResult = DialogResult.OK;
                    this.Close();
                }

            }
        }

        /// <summary>
        /// 扇区起始地址选项框初始化
        /// </summary>
        /// <param name="MCUSerial"></param>
        private void InitSlibSector(MCUSERIALS MCUSerial)
        {
            // InitSlibSector fills the start, data-start and end combo boxes with main-flash
            // sectors as "SectorN--0xADDRESS", with addresses counted from 0x08000000. This first
            // switch only chooses the caption of label_StartDataSector for each series.
            switch (MCUSerial)
            {
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE1");
                    break;
                default:
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE2");
                    break;
            }


            // flashSizeOffset is the first sector number listed, and flashSectorCount is one past
            // the last. Both stay 0 for a series not handled by the switch below, which leaves all
            // three lists empty.
            int i = 0;
            int flashSizeOffset = 0;

            // FlashSectorSize divides the flash size below, so it has to be nonzero.
            uint FlashSize = ShareParameter.GetFlashSize();
            uint FlashSectorSize = (uint)ShareParameter.FlashSectorSize;

            UInt32 flashSectorCount = 0;

            switch (MCUSerial)
            {
                case MCUSERIALS.AT32F413:

                    // F413 caps the listed flash at 0x10000 bytes and drops the last sector. For
                    // example, 64 KB with 1024-byte sectors gives 64 - 1 = 63, and offset 4 starts
                    // the list at Sector4, so the entries run from Sector4 to Sector62 (0x08001000
                    // to 0x0800F800).
                    if (FlashSize > 0x10000) FlashSize = 0x10000;

                    //内嵌FW类型的MCU的相应BootLoader区(前32K)始终是存在，禁止用户修改
                    //系统存储器要特别注意内部实际包含的最大存储空间
                    flashSectorCount = (FlashSize / FlashSectorSize) - 1;

                    // With 1024-byte sectors the first four sectors (4 KB) are left out of the
                    // list; with any other sector size the first two are.
                    if (FlashSectorSize == 1024)
                        flashSizeOffset = 4;
                    else
                        flashSizeOffset = 2;
                    break;
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32WB415:
                    //内嵌FW类型的MCU的相应BootLoader区(前32K)始终是存在，禁止用户修改
                    //系统存储器要特别注意内部实际包含的最大存储空间
                    flashSectorCount = (FlashSize / FlashSectorSize);

                    // F415 and WB415 use the full reported size with no cap and no dropped last
                    // sector, but the same leading skip as F413.
                    if (FlashSectorSize == 1024)
                        flashSizeOffset = 4;
                    else
                        flashSizeOffset = 2;
                    break;
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32A403A:
                    // F403A/F407/A403A cap the listed flash at 0x20000 bytes. With 2048-byte
                    // sectors that is 64 sectors, listed from Sector2 (0x08001000) to Sector63
                    // (0x0801F800).
                    if (FlashSize > 0x20000) FlashSize = 0x20000;
                    flashSectorCount = (FlashSize / FlashSectorSize);

                    if (FlashSectorSize == 1024)
                        flashSizeOffset = 4;
                    else
                        flashSizeOffset = 2;
                    break;
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:

                    // F435/F437 list every sector of the reported flash, starting at Sector0.
                    flashSectorCount = (FlashSize / FlashSectorSize);
                    flashSizeOffset = 0;
                    break;
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    // These series also list the whole flash from Sector0.
                    flashSectorCount = (FlashSize / FlashSectorSize);
                    flashSizeOffset = 0;
                    break;


            }


            // The Count check after Clear always passes. Each list is rebuilt from scratch on
            // every call, so repeated calls do not append duplicate entries.
            comboBox_StartSector.Items.Clear();

            if (comboBox_StartSector.Items.Count == 0)
            {
                i = flashSizeOffset;

                for (; i < flashSectorCount; i++)
                {
                    // i * FlashSectorSize mixes int and uint, so C# evaluates it as long, and the
                    // sum with the long base is formatted as 8 hex digits. For example, Sector10
                    // with 1024-byte sectors prints 0x08002800.
                    comboBox_StartSector.Items.Add("Sector" + i.ToString() + "--0x" + (0x08000000L + i * FlashSectorSize).ToString("X8"));
                }

                // Selecting index 0 needs at least one entry, since WinForms throws
                // ArgumentOutOfRangeException for index 0 on an empty list. So flashSectorCount
                // has to exceed flashSizeOffset here.
                comboBox_StartSector.SelectedIndex = 0;
            }

            comboBox_StartDataSector.Items.Clear();
            if (comboBox_StartDataSector.Items.Count == 0)
            {
                i = flashSizeOffset;
                for (; i < flashSectorCount; i++)
                {
                    comboBox_StartDataSector.Items.Add("Sector" + i.ToString() + "--0x" + (0x08000000L + i * FlashSectorSize).ToString("X8"));
                }

                // A "None" entry is appended last, and only when real sectors exist. The status
                // routines select Count - 1 to show it when the device reports no data area.
                if (comboBox_StartDataSector.Items.Count > 0)
                    comboBox_StartDataSector.Items.Add("None");

                // The status routines clear all three selections to -1 before choosing their own,
                // so these initial index-0 selections do not survive them.
                comboBox_StartDataSector.SelectedIndex = 0;
            }

            comboBox_EndSector.Items.Clear();
            if (comboBox_EndSector.Items.Count == 0)
            {
                i = flashSizeOffset;

                for (; i < flashSectorCount; i++)
                {
                    comboBox_EndSector.Items.Add("Sector" + i.ToString() + "--0x" + (0x08000000L + i * FlashSectorSize).ToString("X8"));
                }

                comboBox_EndSector.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// SLIB显示初始化 AT32F413
        /// </summary>
        /// <param name="SlibStatus"></param>
        /// <param name="SlibSP"></param>
        /// <param name="SlibSDP"></param>
        /// <param name="SlibEP"></param>
        private void InitSlibSectorStatus_F413(byte SlibStatus, UInt16 SlibSP, UInt16 SlibSDP, UInt16 SlibEP)
        {
            // The F413 routine clears all three selections first, so with SlibStatus 0 the lists
            // stay filled but nothing is selected.
            comboBox_StartSector.SelectedIndex = -1;
            comboBox_StartDataSector.SelectedIndex = -1;
            comboBox_EndSector.SelectedIndex = -1;

            if (SlibStatus == 1)
            {
                UInt16 flashSizeOffset = 0;
                UInt32 FlashSectorSize = (UInt32)ShareParameter.FlashSectorSize;

                if (FlashSectorSize == 1024)
                    flashSizeOffset = 4;
                else
                    flashSizeOffset = 2;

                // The subtraction is done in ushort, so a sector number below the offset wraps to
                // a large value (1 - 2 becomes 65535) and ends up as -1; the >= 0 test is always
                // true for an unsigned value. For example, with 1024-byte sectors SlibSP 10 gives
                // index 6, which is the "Sector10" entry.
                SlibSP = (ushort)(SlibSP - flashSizeOffset);

                if (SlibSP >= 0 && SlibSP < comboBox_StartSector.Items.Count)
                    comboBox_StartSector.SelectedIndex = SlibSP;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                // A raw value of 0x7FF means no data area and selects the trailing "None" entry.
                if (SlibSDP == 0x7FF)//说明不存在数据空间
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else
                {
                    SlibSDP = (ushort)(SlibSDP - flashSizeOffset);

                    //FlashBootLoader 起始地址//SLIB的区域带 Bootloader的会显示很大的一瞬
                    if (SlibSDP >= 0 && SlibSDP < comboBox_StartDataSector.Items.Count)
                        comboBox_StartDataSector.SelectedIndex = SlibSDP;
                    else
                        comboBox_StartDataSector.SelectedIndex = -1;
                };
                // The end sector follows the same offset rule as the start sector, and a value
                // that wraps below the offset leaves no selection.
                SlibEP = (ushort)(SlibEP - flashSizeOffset);

                if (SlibEP >= 0 && SlibEP < comboBox_EndSector.Items.Count)
                    comboBox_EndSector.SelectedIndex = SlibEP;
                else
                    comboBox_EndSector.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// SLIB显示初始化 AT32F403A AT32F407
        /// </summary>
        /// <param name="SlibSP"></param>
        /// <param name="SlibSDP"></param>
        /// <param name="SlibEP"></param>
        private void InitSlibSectorStatus_F403A_F407(byte SlibStatus, UInt16 SlibSP, UInt16 SlibSDP, UInt16 SlibEP)
        {
            // The F403A/F407 routine maps sector numbers exactly as the F413 routine does, with
            // the same 0x7FF no-data value and 4-or-2 offset. Only the list from InitSlibSector
            // differs: it is capped at 0x20000 bytes and keeps the last sector.
            comboBox_StartSector.SelectedIndex = -1;
            comboBox_StartDataSector.SelectedIndex = -1;
            comboBox_EndSector.SelectedIndex = -1;

            if (SlibStatus == 1)
            {
                UInt16 flashSizeOffset = 0;
                UInt32 FlashSectorSize = (UInt32)ShareParameter.FlashSectorSize;

                if (FlashSectorSize == 1024)
                    flashSizeOffset = 4;
                else
                    flashSizeOffset = 2;

                SlibSP = (ushort)(SlibSP - flashSizeOffset);

                if (SlibSP >= 0 && SlibSP < comboBox_StartSector.Items.Count)
                    comboBox_StartSector.SelectedIndex = SlibSP;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                if (SlibSDP == 0x7FF)//说明不存在数据空间
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else
                {
                    SlibSDP = (ushort)(SlibSDP - flashSizeOffset);

                    //FlashBootLoader 起始地址//SLIB的区域带 Bootloader的会显示很大的一瞬
                    if (SlibSDP >= 0 && SlibSDP < comboBox_StartDataSector.Items.Count)
                        comboBox_StartDataSector.SelectedIndex = SlibSDP;
                    else
                        comboBox_StartDataSector.SelectedIndex = -1;
                };
                SlibEP = (ushort)(SlibEP - flashSizeOffset);

                if (SlibEP >= 0 && SlibEP < comboBox_EndSector.Items.Count)
                    comboBox_EndSector.SelectedIndex = SlibEP;
                else
                    comboBox_EndSector.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// SLIB显示初始化 AT32F435 AT32F437
        /// </summary>
        /// <param name="SlibSP"></param>
        /// <param name="SlibSDP"></param>
        /// <param name="SlibEP"></param>
        private void InitSlibSectorStatus_F435_F437(byte SlibStatus, UInt16 SlibSP, UInt16 SlibSDP, UInt16 SlibEP)
        {
            // For F435/F437 the lists start at Sector0, so raw sector numbers are used as indices
            // unchanged.
            comboBox_StartSector.SelectedIndex = -1;
            comboBox_StartDataSector.SelectedIndex = -1;
            comboBox_EndSector.SelectedIndex = -1;

            if (SlibStatus == 1)
            {
                UInt16 flashSizeOffset = 0;

                //FlashSectorSize为4K时固定从第一个扇区开始处理
                flashSizeOffset = 0;

                SlibSP = (ushort)(SlibSP - flashSizeOffset);

                if (SlibSP >= 0 && SlibSP < comboBox_StartSector.Items.Count)
                    comboBox_StartSector.SelectedIndex = SlibSP;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                // These series use 0xFFFF instead of 0x7FF as the no-data-area value.
                if (SlibSDP == 0xFFFF)//说明不存在数据空间
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else
                {
                    SlibSDP = (ushort)(SlibSDP - flashSizeOffset);

                    //FlashBootLoader 起始地址//SLIB的区域带 Bootloader的会显示很大的一瞬
                    if (SlibSDP >= 0 && SlibSDP < comboBox_StartDataSector.Items.Count)
                        comboBox_StartDataSector.SelectedIndex = SlibSDP;
                    else
                        comboBox_StartDataSector.SelectedIndex = -1;
                };
                SlibEP = (ushort)(SlibEP - flashSizeOffset);

                if (SlibEP >= 0 && SlibEP < comboBox_EndSector.Items.Count)
                    comboBox_EndSector.SelectedIndex = SlibEP;
                else
                    comboBox_EndSector.SelectedIndex = -1;
            }
        }


        /// <summary>
        /// SLIB显示初始化 AT32F415 AT32F421 AT32F425 AT32L021 AT32WB415 AT32F423 AT32F405 AT32F402 AT32F455 AT32F456
        /// </summary>
        /// <param name="SlibSP"></param>
        /// <param name="SlibSDP"></param>
        /// <param name="SlibEP"></param>
        private void InitSlibSectorStatus_MCU_TypeEflash(MCUSERIALS MCUSerias, byte SlibStatus, byte SlibPosition, UInt16 SlibSP, UInt16 SlibSDP, UInt16 SlibEP)
        {
            // This routine chooses between the main-flash view and the system-area view.
            // SlibPosition is 1 only for flag 2, so flag 1 takes the first branch. The last branch
            // covers a disabled SLIB and only rebuilds the main-flash lists, with nothing
            // selected.
            if (SlibStatus == 1 && SlibPosition == 0)//normal area
            {
                SlibStatusDisplay_MCU_TypeEflash(MCUSerias, SlibStatus, SlibSP, SlibSDP, SlibEP);
            }
            else if (SlibStatus == 1 && SlibPosition == 1)//system area
            {
                SysSlibStatusDisplay_MCU_TypeEflash(MCUSerias, SlibSDP);
            }
            else //SLIB状态
            {
                SlibStatusDisplay_MCU_TypeEflash(MCUSerias, SlibStatus, SlibSP, SlibSDP, SlibEP);
            }
        }

        /// <summary>
        /// SLIB的系统区域的扇区初始化
        /// </summary>
        /// <param name="MCUSerial"></param>
        private void InitSysSlibSector_MCU_TypeEflash(MCUSERIALS MCUSerial)
        {
            //SLIB区域起始地址显示
            switch (MCUSerial)
            {
                // InitSysSlibSector_MCU_TypeEflash builds the system-area lists used when SLIB
                // sits in the system area. It first sets the data-start caption the same way
                // InitSlibSector does.
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE1");
                    break;
                default:
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE2");
                    break;

            }


            int i = 0;

            // The system area spans ATCHIP_OTP3_SIZE bytes from ATCHIP_OTP3_ADDRESS. The integer
            // division leaves out any partial sector at its end.
            UInt32 AT32F415_OTP3_SIZE = ShareParameter.ATCHIP_OTP3_SIZE;

            UInt32 FlashSectorSize = (UInt32)ShareParameter.FlashSectorSize;

            UInt32 flashSectorCount = 0;


            flashSectorCount = AT32F415_OTP3_SIZE / FlashSectorSize;
            i = 0;

            comboBox_StartSector.Items.Clear();
            if (comboBox_StartSector.Items.Count == 0)
            {
                i = 0;

                for (; i < flashSectorCount; i++)
                {
                    // Entries are numbered from Sector16384 upward. For example, an area of 4096
                    // bytes with 1024-byte sectors lists Sector16384 to Sector16387, at the base
                    // address plus 0, 0x400, 0x800 and 0xC00.
                    comboBox_StartSector.Items.Add("Sector" + (i + 16384).ToString() + "--0x" + (ShareParameter.ATCHIP_OTP3_ADDRESS + i * FlashSectorSize).ToString("X8"));
                }
                // Unlike InitSlibSector, this method selects nothing, so an empty area does not
                // fail at this point; the caller chooses the selections.
                comboBox_StartSector.SelectedIndex = -1;
            }

            i = 0;
            comboBox_StartDataSector.Items.Clear();
            if (comboBox_StartDataSector.Items.Count == 0)
            {
                i = 0;
                for (; i < flashSectorCount; i++)
                {
                    comboBox_StartDataSector.Items.Add("Sector" + (i + 16384).ToString() + "--0x" + (ShareParameter.ATCHIP_OTP3_ADDRESS + i * FlashSectorSize).ToString("X8"));
                }

                // The same trailing "None" entry as the main-flash data list is added here.
                if (comboBox_StartDataSector.Items.Count > 0)
                    comboBox_StartDataSector.Items.Add("None");

                comboBox_StartDataSector.SelectedIndex = -1;
            }

            i = 0;
            comboBox_EndSector.Items.Clear();
            if (comboBox_EndSector.Items.Count == 0)
            {
                i = 0;
                for (; i < flashSectorCount; i++)
                {
                    comboBox_EndSector.Items.Add("Sector" + (i + 16384).ToString() + "--0x" + (ShareParameter.ATCHIP_OTP3_ADDRESS + i * FlashSectorSize).ToString("X8"));
                }

                comboBox_EndSector.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// SLIB显示初始化——系统区域 AT32F415 AT32F421 AT32F425 AT32L021 AT32WB415 AT32F423 AT32F405 AT32F402 AT32F455 AT32F456
        /// </summary>
        /// <param name="SlibSDP"></param>
        private void SysSlibStatusDisplay_MCU_TypeEflash(MCUSERIALS MCUSerias, UInt16 SlibSDP)
        {
            // A system-area SLIB spans the whole listed area, so the start is set to the first
            // entry and the end to the last. The data start uses SlibSDP directly as an index from
            // the area start, with no offset subtracted.
            InitSysSlibSector_MCU_TypeEflash(MCUSerias);

            // Index 0 requires the system area to contain at least one full sector.
            comboBox_StartSector.SelectedIndex = 0;


            // Here the no-data-area value is 0xFF, whereas the main-flash routines use 0x7FF or
            // 0xFFFF.
            if (SlibSDP == 0xFF)//说明不存在数据空间
            {
                comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
            }
            else
            {
                //FlashBootLoader 起始地址//SLIB的区域带 Bootloader的会显示很大的一瞬
                if (SlibSDP >= 0 && SlibSDP < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = SlibSDP;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
            };
            // Count - 1 on an empty list gives -1, which just leaves no selection.
            comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;

        }

        /// <summary>
        /// SLIB显示初始化 AT32F415 AT32F421 AT32F425 AT32L021 AT32WB415 AT32F423 AT32F405 AT32F402 AT32F455 AT32F456
        /// </summary>
        /// <param name="SlibSP"></param>
        /// <param name="SlibSDP"></param>
        /// <param name="SlibEP"></param>
        private void SlibStatusDisplay_MCU_TypeEflash(MCUSERIALS MCUSerias, byte SlibStatus, UInt16 SlibSP, UInt16 SlibSDP, UInt16 SlibEP)
        {
            // The main-flash view for the TypeEflash series rebuilds its lists first, so the index
            // mapping below uses the current flash geometry.
            InitSlibSector(MCUSerias);

            comboBox_StartSector.SelectedIndex = -1;
            comboBox_StartDataSector.SelectedIndex = -1;
            comboBox_EndSector.SelectedIndex = -1;

            if (SlibStatus == 1)
            {
                UInt16 flashSizeOffset = 0;

                UInt32 FlashSectorSize = (UInt32)ShareParameter.FlashSectorSize;

                // The offset comes from ShareParameter.GetSlibBeginSector for the globally
                // selected series, not the MCUSerias parameter; SetSlibStatus passes that same
                // global value. Indices line up only if this offset equals the first sector number
                // InitSlibSector listed.
                flashSizeOffset = (UInt16)ShareParameter.GetSlibBeginSector(ShareParameter.AT32DeviceSerial, FlashSectorSize);


                SlibSP = (ushort)(SlibSP - flashSizeOffset);

                if (SlibSP >= 0 && SlibSP < comboBox_StartSector.Items.Count)
                    comboBox_StartSector.SelectedIndex = SlibSP;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                // As for F413/F403A, 0x7FF selects the trailing "None" entry.
                if (SlibSDP == 0x7FF)//说明不存在数据空间
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else
                {
                    SlibSDP = (ushort)(SlibSDP - flashSizeOffset);

                    //FlashBootLoader 起始地址//SLIB的区域带 Bootloader的会显示很大的一瞬
                    if (SlibSDP >= 0 && SlibSDP < comboBox_StartDataSector.Items.Count)
                        comboBox_StartDataSector.SelectedIndex = SlibSDP;
                    else
                        comboBox_StartDataSector.SelectedIndex = -1;
                };
                // The end sector uses the same offset, and a value below it wraps to a large
                // number and leaves no selection.
                SlibEP = (ushort)(SlibEP - flashSizeOffset);

                if (SlibEP >= 0 && SlibEP < comboBox_EndSector.Items.Count)
                    comboBox_EndSector.SelectedIndex = SlibEP;
                else
                    comboBox_EndSector.SelectedIndex = -1;
            }
        }
    }
}
