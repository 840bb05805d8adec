/*
 * Shows and edits a device's user system data block in a Windows Forms dialog. The constructor
 * reads up to 2048 bytes through CLinkInterface into m_UserSystemData and wraps them in a
 * CUserSystemData object. A per-series InitOTP2UIandParam method then fills the combo lists and
 * sets which controls are visible, and the Init methods copy each field into the controls. Control
 * handlers write each change straight into that object and echo the resulting byte as two hex
 * digits. Apply checks the key boxes, then a worker thread writes the object back, or lifts read
 * protection, behind a progress dialog. Load and the file buttons refill the buffer and rerun the
 * same Init methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
namespace MivoNia
{
    public partial class FormUserSystemData : Form
    {
        #region 定义
        /// <summary>
        /// Set_table uses this delegate to re-invoke itself on the grid's thread when it is called
        /// from any other thread.
        /// </summary>
        private delegate void SetGradViewCallback(DataTable d);
        /// <summary>
        /// ShowForm uses this delegate to post itself to the form's thread with BeginInvoke, so the
        /// progress dialog is always opened from the UI thread.
        /// </summary>
        private delegate void dShowForm();

        /// <summary>
        /// Set once in the constructor, this link carries every device query, read and write made
        /// by the dialog. ReadUserSystemDataFromDevice, WriteUserSystemDataToDevice,
        /// GetUserSystemData and GetSlibStatus check it for null. buttonApply_Click and
        /// buttonLoad_Click call it directly.
        /// </summary>
        private CLinkInterface m_CLinkInterface = null;
        /// <summary>
        /// This object parses m_UserSystemData and is the single model the controls read from and
        /// write to. It is built once and then refreshed in place with Set. Most handlers that run
        /// after construction use it without checking for null.
        /// </summary>
        public CUserSystemData m_obUserSystemData { get; private set; } = null;
        /// <summary>
        /// InitDataTable adds one DataTable column per entry: a label column and then eight byte
        /// columns. Its row buffer holds exactly nine cells, so this array must keep nine entries.
        /// </summary>
        string[] header0 = new string[9] { "Date", "0", "1", "2", "3", "4", "5", "6", "7" };//uesrData 9列
        /// <summary>
        /// Holds the text box that the grid is currently using to edit a cell. It is replaced each
        /// time EditingControlShowing fires.
        /// </summary>
        private DataGridViewTextBoxEditingControl m_DGVTxt = null;
        /// <summary>
        /// This raw buffer is shared by device reads and file loads. ReadUserSystemDataFromDevice
        /// refills it with 0xFF before each read. Whatever it holds afterwards is handed to the
        /// CUserSystemData constructor or to Set.
        /// </summary>
        byte[] m_UserSystemData = new byte[2048];

        /// <summary>
        /// Holds the device series. It is assigned in the constructor after the data object is
        /// built, and almost every later branch switches on it.
        /// </summary>
        MCUSERIALS m_MCUSerials;
        /// <summary>
        /// The main flash size in bytes. It sets the sector count handed to CUserSystemData (size
        /// divided by FlashSectorSize), the EPP list size and which EOPB0 entries are offered on
        /// F435/F437.
        /// </summary>
        private uint m_flashSize = 0;
        private uint m_extflashSize = 0;
        private uint m_sysMemoSize = 0;
        /// <summary>
        /// This is true when an external flash size or a system memory size was given. It is passed
        /// to every CUserSystemData constructor call.
        /// </summary>
        private bool m_haveOtherMemory = false;
        /// <summary>
        /// One progress dialog instance is reused for every apply. ShowForm opens it and
        /// ApplyThread closes it with CloseBar on every exit path.
        /// </summary>
        ProgressBarForm frm_Progress = new ProgressBarForm();

        byte m_413MCUMashVersion = 1; // 区分F413 mask：4k-512k=0  8K-1024K=1

        /// <summary>
        /// Holds the EOPB0 byte last read from or written to the device, for F403A, F407, A403A,
        /// F435 and F437. ApplyThread compares the selected entry against it to detect an SRAM
        /// change. The EOPB0 handler writes it back unchanged when the last list entry is chosen.
        /// </summary>
        byte m_EOPB0_Value = 0xFF;
        #endregion

        /// <summary>
        /// The argument order matters to callers: sysMemoSize is optional and defaults to 0. Flash
        /// sizes are in bytes, and they are compared against values such as 256 * 1024 throughout.
        /// </summary>
        public FormUserSystemData(CLinkInterface LinkInterface, MCUSERIALS MCUSerials, uint flashSize, uint extflashSize, uint sysMemoSize = 0)
        {
            InitializeComponent();

            #region 窗口尺寸不超过屏幕工作区
            // Clamps the designer size to the primary screen's working area. For example, a
            // 900-pixel-high form on an 864-pixel working area becomes 864 high, while a smaller
            // form keeps its size.
            int heightOffset = 0;
            int widthOffset = 0;
            int ScWorkableH = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;//可工作区域高度
            int ScWorkableW = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;//可工作区域宽度
            if (this.Height > ScWorkableH)
            {
                this.Height = ScWorkableH;
                heightOffset = 0;
            }
            if (this.Width > ScWorkableW)
            {
                this.Width = ScWorkableW;

                widthOffset = 0;
            }
            this.Width += widthOffset;
            this.Height += heightOffset;
            #endregion

            m_CLinkInterface = LinkInterface;
            // The grid cells use Arial 8. The column headers keep the Arial 9 style assigned in
            // InitializeComponent.
            dataGridView_W.Font = new Font("Arial", 8);

            dataGridView_W.ReadOnly = false;
            m_flashSize = flashSize;
            m_extflashSize = extflashSize;
            m_sysMemoSize = sysMemoSize;
            // A nonzero external flash size or system memory size tells CUserSystemData that
            // memory beyond main flash exists. A value of 0 for both means main flash only.
            if (m_extflashSize > 0 || m_sysMemoSize != 0)
                m_haveOtherMemory = true;
            else
                m_haveOtherMemory = false;

            // The buffer starts as all 0xFF, so it has defined contents even before the first
            // device read.
            for (int i = 0; i < m_UserSystemData.Length; i++)
                m_UserSystemData[i] = 0xFF;

            #region 访问保护等级
            int cAccessProtection = 0;
            // A result of 0 means the query itself succeeded. A reported level of 1 or 2 then
            // disables the editable data controls before anything is read. Any other result leaves
            // the controls as designed.
            if (m_CLinkInterface.IsAccessProtected(out cAccessProtection, ShareParameter.AT32DeviceSerial) == 0)
            {
                if ((cAccessProtection == 1) || (cAccessProtection == 2))
                {
                    EnableDisplay(false);
                }
            }
            #endregion

            // A failed read leaves the buffer as all 0xFF. The dialog then opens showing 0xFF in
            // every field instead of partial data.
            if (!ReadUserSystemDataFromDevice(MCUSerials))
            {
                for (int i = 0; i < m_UserSystemData.Length; i++)
                    m_UserSystemData[i] = 0xFF;
            }

            // The third argument is the sector count and the fourth depends on series and size:
            // 4096 / FlashSectorSize on F435/F437, 4 under 256 KB, and 2 otherwise. For example, a
            // 256 KB part with a 2048-byte sector size would get 128 sectors and the value 2,
            // because 262144 is not under 262144.
            if ((m_obUserSystemData == null) || (m_MCUSerials != MCUSerials))
            {
                if (MCUSerials == MCUSERIALS.AT32F435 || MCUSerials == MCUSERIALS.AT32F437)
                {
                    m_obUserSystemData = new CUserSystemData(MCUSerials, (int)m_flashSize / (int)ShareParameter.FlashSectorSize, (byte)(4096 / ShareParameter.FlashSectorSize), m_UserSystemData, m_haveOtherMemory);
                }
                else
                {
                    if (m_flashSize < 256 * 1024)
                        m_obUserSystemData = new CUserSystemData(MCUSerials, (int)m_flashSize / (int)ShareParameter.FlashSectorSize, 4, m_UserSystemData, m_haveOtherMemory);
                    else
                        m_obUserSystemData = new CUserSystemData(MCUSerials, (int)m_flashSize / (int)ShareParameter.FlashSectorSize, 2, m_UserSystemData, m_haveOtherMemory);
                }
            }
            else
                m_obUserSystemData.Set(m_UserSystemData);
            
            // From here on, this field rather than the constructor argument decides every
            // series-dependent branch in the form.
            m_MCUSerials = MCUSerials;
            // The bootloader tab is taken off for every series. Only
            // InitOTP2UIandParam_F455_F456_F457 adds it back.
            tabControl1.TabPages.Remove(tabPage_BootloaderConfig);

            // The per-series methods fill the FAP, EOPB0, NRST and boot combo lists before
            // InitFAP, InitUSER1, InitBootConfiguration and InitEOPB0 set SelectedIndex. Setting
            // an index beyond Items.Count throws ArgumentOutOfRangeException, so this switch must
            // run first.
            switch (m_MCUSerials)
            {
                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                    InitOTP2UIandParam_F403_F403A_F407();
                    break;
                case MCUSERIALS.AT32F413:
                    InitOTP2UIandParam_F413();
                    break;
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32WB415:
                    InitOTP2UIandParam_F415();
                    break;
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32A403A:
                    // Caches the EOPB0 byte as read from the device, giving ApplyThread and
                    // comboBox_EOPB0_SelectionChangeCommitted their starting comparison value.
                    m_EOPB0_Value = m_obUserSystemData.EOPB0;
                    InitOTP2UIandParam_F403_F403A_F407();
                    break;
                case MCUSERIALS.AT32F421:
                    InitOTP2UIandParam_F421();
                    break;
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    m_EOPB0_Value = m_obUserSystemData.EOPB0;
                    InitOTP2UIandParam_F435_F437();
                    break;
                case MCUSERIALS.AT32F425:
                    InitOTP2UIandParam_F425();
                    break;
                case MCUSERIALS.AT32L021:
                    InitOTP2UIandParam_L021();
                    break;
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32A423:
                    InitOTP2UIandParam_F423();
                    break;
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F490:
                    InitOTP2UIandParam_F405_402_490();
                    break;
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                    InitOTP2UIandParam_F455_F456_F457();
                    break;
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                    InitOTP2UIandParam_M412_M416();
                    break;
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    InitOTP2UIandParam_F422_426();
                    break;
                // Any series not listed falls back to the F403 layout, with two FAP entries and an
                // EOPB0 group.
                default:
                    InitOTP2UIandParam_F403_F403A_F407();
                    break;
            }

            // InitFAP calls EnableDisplay again from the FAP byte, so its result replaces the
            // EnableDisplay(false) made above for a protected device. InitEPP is called only here;
            // it is the only place that adds the sector items to the EPP list.
            InitFAP();
            InitUSER();
            InitUSER1();
            InitBootConfiguration();
            InitData();
            InitEPP();
            InitEOPB0();
            InitBANK3KEY();
            InitSSBCheckBoxTip();
        }

        private void InitSSBCheckBoxTip()
        {
            // A fresh ToolTip component is created for these check boxes, separate from the
            // designer's toolTip1, which is kept for the FAP combo.
            ToolTip m_ToolTip = new ToolTip();
            // Each tip stays up for 60000 ms, which is one minute. It appears after 500 ms of
            // hovering and reappears 500 ms after the pointer moves to another box.
            m_ToolTip.AutoPopDelay = 60000;
            m_ToolTip.InitialDelay = 500;
            m_ToolTip.ReshowDelay = 500;
            m_ToolTip.ShowAlways = false;

            m_ToolTip.SetToolTip(this.checkBox_nWDT_ATO_EN, CInfoStringName.GetInfoString("Info_SSB_nWDT_ATO_EN"));
            m_ToolTip.SetToolTip(this.checkBox_nDEPSLP_RST, CInfoStringName.GetInfoString("Info_SSB_nDEPSLP_RST"));
            m_ToolTip.SetToolTip(this.checkBox_nSTDBY_RST, CInfoStringName.GetInfoString("Info_SSB_nSTDBY_RST"));

            // Only BTOPT's tip depends on the series, because the same box is labelled nBOOT1 or
            // BTOPT by the InitOTP2UIandParam methods. Series in neither list get no tip on it.
            if ((m_MCUSerials == MCUSERIALS.AT32F421) || (m_MCUSerials == MCUSERIALS.AT32F423) || (m_MCUSerials == MCUSERIALS.AT32F425) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490) || (m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32L021) || (m_MCUSerials == MCUSERIALS.AT32A423))
            {
                m_ToolTip.SetToolTip(this.checkBox_BTOPT, CInfoStringName.GetInfoString("Info_SSB_nBOOT1"));
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F403A) || (m_MCUSerials == MCUSERIALS.AT32F407) || (m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437 || (m_MCUSerials == MCUSERIALS.AT32A403A)))
            {
                m_ToolTip.SetToolTip(this.checkBox_BTOPT, CInfoStringName.GetInfoString("Info_SSB_BTOPT"));
            }
            m_ToolTip.SetToolTip(this.checkBox_nWDT_DEPSLP, CInfoStringName.GetInfoString("Info_SSB_nDEPSLP_WDT"));
            m_ToolTip.SetToolTip(this.checkBox_nWDT_STDBY, CInfoStringName.GetInfoString("Info_SSB_nSTDBY_WDT"));
            m_ToolTip.SetToolTip(this.checkBox_nRAM_PRT_CHK, CInfoStringName.GetInfoString("Info_SSB_nRAM_PRT_CHK"));
        }

        private void ShowForm()
        {
            // ApplyThread starts this method on a separate thread. There InvokeRequired is true,
            // so the call is posted to the form's thread and the starting thread ends at once.
            if (InvokeRequired)
            {
                BeginInvoke(new dShowForm(ShowForm));
            }
            else
            {
                // ShowDialog blocks the UI thread's caller until ApplyThread calls
                // frm_Progress.CloseBar. The modal loop keeps the form painting meanwhile.
                frm_Progress.ShowDialog(this);
            }
        }

        private void InitOTP2UIandParam_F403_F403A_F407()
        {
            // The FAP list has two entries here: index 0 maps to 0xA5 and index 1 to 0xFF in
            // comboBox_FAP_SelectionChangeCommitted.
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable"));
            groupBox_EOPB0.Visible = true;
            comboBox_EOPB0.Visible = true;
            comboBox_EOPB0.Items.Clear();
            // Index 0 is written as EOPB0 0xFE and index 1 as 0xFF. InitEOPB0 selects index 1 only
            // when the stored byte is exactly 0xFF.
            comboBox_EOPB0.Items.Add("224KB SRAM");
            comboBox_EOPB0.Items.Add("96KB SRAM");
            // The EOPB0 controls are hidden for this device. WriteUserSystemDataToDevice also
            // forces array byte 8 to 0xFF for the same device.
            if (ShareParameter.AT32Device == "AT32F403CBT6")
            {
                groupBox_EOPB0.Visible = false;
                comboBox_EOPB0.Visible = false;
            }
            checkBox_BTOPT.Text = "BTOPT";
            groupBox5.Visible = true;
            groupBox5.Text = CInfoStringName.GetInfoString("OTP2_Key_SPIM_Name_Info");
            // These three boxes are hidden on this layout. checkBoxUSER_MouseClick passes true in
            // their place when it rebuilds the SSB byte.
            checkBox_nWDT_DEPSLP.Visible = false;
            checkBox_nWDT_STDBY.Visible = false;
            checkBox_nRAM_PRT_CHK.Visible = false;

            EPP_4Bytes_DisplayControl();
        }

        private void InitOTP2UIandParam_F413()
        {
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable"));
            groupBox_EOPB0.Visible = true;
            comboBox_EOPB0.Visible = true;
            comboBox_EOPB0.Items.Clear();
            // Three SRAM entries are offered. The EOPB0 byte written for each index depends on
            // m_413MCUMashVersion, which is set a few lines below.
            comboBox_EOPB0.Items.Add("64KB SRAM");
            comboBox_EOPB0.Items.Add("32KB SRAM");
            comboBox_EOPB0.Items.Add("16KB SRAM");
            // These two device names hide the EOPB0 group. WriteUserSystemDataToDevice forces
            // array byte 8 to 0xFF for them too.
            if ((ShareParameter.AT32Device == "AT32F413C8T7") || (ShareParameter.AT32Device == "AT32FEBKC8T7"))
            {
                groupBox_EOPB0.Visible = false;
                comboBox_EOPB0.Visible = false;
            }
            checkBox_BTOPT.Visible = false;
            groupBox5.Visible = true;
            groupBox5.Text = CInfoStringName.GetInfoString("OTP2_Key_SPIM_Name_Info");

            // Reads the 12-byte unique ID. The version is bits 4 to 6 of byte 9; for example, a
            // byte 9 of 0x25 shifts to 0x2, masks to 2, and gives version 2.
            byte[] MCUUID = new byte[12];
            if (m_CLinkInterface.GetTargetDeviceUID(MCUUID, ShareParameter.AT32DeviceSerial) == 0)
            {
                byte MCU413Mash = (byte)((MCUUID[9] >> 4) & 0x7);
                m_413MCUMashVersion = MCU413Mash;
            }
            else
            {
                // When the ID cannot be read, version 1 is assumed. InitEOPB0 and the EOPB0
                // handler then use the same mapping as for any nonzero version.
                m_413MCUMashVersion = 1;
            }
            checkBox_nWDT_DEPSLP.Visible = false;
            checkBox_nWDT_STDBY.Visible = false;
            checkBox_nRAM_PRT_CHK.Visible = false;

            EPP_4Bytes_DisplayControl();
        }
        private void InitOTP2UIandParam_F415()
        {
            // This series offers three FAP entries. Index 2 maps to 0xCC in
            // comboBox_FAP_SelectionChangeCommitted, and index 1 maps to 0xFF.
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level1"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level2"));
            // F415 and WB415 have no EOPB0 list and no key group. ParamCheck and SetUserSystemData
            // skip the key boxes for them.
            groupBox_EOPB0.Visible = false;
            comboBox_EOPB0.Visible = false;
            comboBox_EOPB0.Items.Clear();
            checkBox_BTOPT.Visible = false;
            groupBox5.Visible = false;
            checkBox_nWDT_DEPSLP.Visible = false;
            checkBox_nWDT_STDBY.Visible = false;
            checkBox_nRAM_PRT_CHK.Visible = false;

            EPP_4Bytes_DisplayControl();
        }

        private void InitOTP2UIandParam_F421()
        {
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level1"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level2"));

            groupBox_EOPB0.Visible = false;
            comboBox_EOPB0.Visible = false;
            comboBox_EOPB0.Items.Clear();
            // The shared BTOPT box is relabelled nBOOT1 here. Its value still goes to the same
            // SetUSER argument and is read back from m_BBFB2.
            checkBox_BTOPT.Text = "nBOOT1";
            groupBox5.Visible = false;
            checkBox_nWDT_DEPSLP.Visible = false;
            checkBox_nWDT_STDBY.Visible = false;
            checkBox_nRAM_PRT_CHK.Visible = false;
            EPP_4Bytes_DisplayControl();
        }
        private void InitOTP2UIandParam_F425()
        {
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level1"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level2"));

            groupBox_EOPB0.Visible = false;
            comboBox_EOPB0.Visible = false;
            comboBox_EOPB0.Items.Clear();
            checkBox_BTOPT.Text = "nBOOT1";
            groupBox5.Visible = false;
            // Unlike F421, this layout shows the two watchdog boxes. checkBoxUSER_MouseClick
            // passes their real states and passes true only for nRAM_PRT_CHK.
            checkBox_nWDT_DEPSLP.Visible = true;
            checkBox_nWDT_STDBY.Visible = true;
            checkBox_nRAM_PRT_CHK.Visible = false;
            EPP_4Bytes_DisplayControl();
        }
        private void InitOTP2UIandParam_L021()
        {
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level1"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level2"));

            groupBox_EOPB0.Visible = false;
            comboBox_EOPB0.Visible = false;
            comboBox_EOPB0.Items.Clear();
            checkBox_BTOPT.Text = "nBOOT1";
            groupBox5.Visible = false;
            checkBox_nWDT_DEPSLP.Visible = true;
            checkBox_nWDT_STDBY.Visible = true;
            // L021 shows all three extra boxes. checkBoxUSER_MouseClick passes each of their
            // states to SetUSER.
            checkBox_nRAM_PRT_CHK.Visible = true;
            EPP_4Bytes_DisplayControl();
        }
        private void InitOTP2UIandParam_F435_F437()
        {
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable"));

            groupBox_EOPB0.Visible = true;
            comboBox_EOPB0.Items.Clear();
            // The EOPB0 list length follows the flash size. Above 448 KB there are seven entries;
            // at exactly 448 KB there are six; below 448 KB there are three. For example, a 1024
            // KB part gets all seven, from 512 KB down to 128 KB.
            if (m_flashSize > 448 * 1024)
            {
                comboBox_EOPB0.Items.Add("512KB SRAM");
                comboBox_EOPB0.Items.Add("448KB SRAM");
                comboBox_EOPB0.Items.Add("384KB SRAM");
                comboBox_EOPB0.Items.Add("320KB SRAM");
                comboBox_EOPB0.Items.Add("256KB SRAM");
                comboBox_EOPB0.Items.Add("192KB SRAM");
                comboBox_EOPB0.Items.Add("128KB SRAM");
            }
            else if (m_flashSize == 448 * 1024)
            {
                comboBox_EOPB0.Items.Add("512KB SRAM");
                comboBox_EOPB0.Items.Add("448KB SRAM");
                comboBox_EOPB0.Items.Add("384KB SRAM");
                comboBox_EOPB0.Items.Add("320KB SRAM");
                comboBox_EOPB0.Items.Add("256KB SRAM");
                comboBox_EOPB0.Items.Add("192KB SRAM");
            }
            else
            {
                comboBox_EOPB0.Items.Add("512KB SRAM");
                comboBox_EOPB0.Items.Add("448KB SRAM");
                comboBox_EOPB0.Items.Add("384KB SRAM");
            }

            checkBox_BTOPT.Text = "BTOPT";
            groupBox5.Visible = true;
            // This series shows all eight key boxes under the QSPI caption. InitEPP and the EPP
            // handlers fill eight EPP text boxes for it.
            groupBox5.Text = CInfoStringName.GetInfoString("OTP2_Key_QSPI_Name_Info");
            checkBox_nWDT_DEPSLP.Visible = true;
            checkBox_nWDT_STDBY.Visible = true;
            checkBox_nRAM_PRT_CHK.Visible = false;
            // F435/F437 are the only series that show EPP boxes 4 to 7. Every other layout calls
            // the four-byte variant.
            EPP_20Bytes_DisplayControl();
        }

        private void InitOTP2UIandParam_F423()
        {
            // F423 and A423 share this layout: three FAP levels, no EOPB0 group, no key group, and
            // the two watchdog boxes shown.
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level1"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level2"));

            groupBox_EOPB0.Visible = false;
            comboBox_EOPB0.Visible = false;
            comboBox_EOPB0.Items.Clear();
            checkBox_BTOPT.Text = "nBOOT1";
            groupBox5.Visible = false;
            checkBox_nWDT_DEPSLP.Visible = true;
            checkBox_nWDT_STDBY.Visible = true;
            checkBox_nRAM_PRT_CHK.Visible = false;
            EPP_4Bytes_DisplayControl();
        }
        private void InitOTP2UIandParam_M412_M416()
        {
            // M412, M416 and G412 use the same control set as F423.
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level1"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level2"));
            groupBox_EOPB0.Visible = false;
            comboBox_EOPB0.Visible = false;
            comboBox_EOPB0.Items.Clear();
            checkBox_BTOPT.Text = "nBOOT1";
            groupBox5.Visible = false;
            checkBox_nWDT_DEPSLP.Visible = true;
            checkBox_nWDT_STDBY.Visible = true;
            checkBox_nRAM_PRT_CHK.Visible = false;
            EPP_4Bytes_DisplayControl();

        }
        private void InitOTP2UIandParam_F422_426()
        {
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level1"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level2"));

            groupBox_EOPB0.Visible = false;
            comboBox_EOPB0.Visible = false;
            comboBox_EOPB0.Items.Clear();
            checkBox_BTOPT.Text = "nBOOT1";
            groupBox5.Visible = false;
            checkBox_nWDT_DEPSLP.Visible = true;
            checkBox_nWDT_STDBY.Visible = true;
            checkBox_nRAM_PRT_CHK.Visible = false;
            // Only F422/F426 show the second system setting byte's controls. InitUSER1 and the
            // nBOOT0, nBOOT0_SW and NRST handlers act only for these two series.
            label_SSB1.Visible = true;
            textBoxUSER1.Visible = true;
            checkBox_nBOOT0.Visible = true;
            checkBox_nBOOT0_SW.Visible = true;
            label_NRST_MODE.Visible = true;
            comboBox_NRST_MODE.Visible = true;
            // Four NRST entries are added, so any index from 0 to 3 taken from m_BnNRST_MODE in
            // InitUSER1 can be selected. Entries 0 and 3 use the same text.
            comboBox_NRST_MODE.Items.Clear();
            comboBox_NRST_MODE.Items.Add(CInfoStringName.GetInfoString("Info_Reset_Input_OutPut"));
            comboBox_NRST_MODE.Items.Add(CInfoStringName.GetInfoString("Info_Reset_Input"));
            comboBox_NRST_MODE.Items.Add(CInfoStringName.GetInfoString("Info_GPIO"));
            comboBox_NRST_MODE.Items.Add(CInfoStringName.GetInfoString("Info_Reset_Input_OutPut"));
            EPP_4Bytes_DisplayControl();
        }
        private void InitOTP2UIandParam_F405_402_490()
        {
            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level1"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level2"));

            groupBox_EOPB0.Visible = false;
            comboBox_EOPB0.Visible = false;
            comboBox_EOPB0.Items.Clear();
            checkBox_BTOPT.Text = "nBOOT1";
            // These series show only keys 0 to 3. ParamCheck, SetUserSystemData and
            // buttonSaveFile_Click read just those four boxes for them.
            groupBox5.Visible = true;
            groupBox5.Text = CInfoStringName.GetInfoString("OTP2_Key_QSPI_Name_Info");
            label_SPIMKey4.Visible = false;
            label24.Visible = false;
            textBox_SPIMKey4.Visible = false;
            label_SPIMKey5.Visible = false;
            label22.Visible = false;
            textBox_SPIMKey5.Visible = false;
            label_SPIMKey6.Visible = false;
            label20.Visible = false;
            textBox_SPIMKey6.Visible = false;
            label_SPIMKey7.Visible = false;
            label18.Visible = false;
            textBox_SPIMKey7.Visible = false;
            checkBox_nWDT_DEPSLP.Visible = true;
            checkBox_nWDT_STDBY.Visible = true;
            checkBox_nRAM_PRT_CHK.Visible = true;
            EPP_4Bytes_DisplayControl();
        }
        private void InitOTP2UIandParam_F455_F456_F457()
        {
            // The bootloader tab removed in the constructor is restored only for F455, F456 and
            // F457.
            tabControl1.TabPages.Add(tabPage_BootloaderConfig);

            comboBox_FAP.Items.Clear();
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level1"));
            comboBox_FAP.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable_Level2"));

            groupBox_EOPB0.Visible = false;
            comboBox_EOPB0.Visible = false;
            comboBox_EOPB0.Items.Clear();
            checkBox_BTOPT.Text = "nBOOT1";
            checkBox_BTOPT.Visible = false;
            groupBox5.Visible = true;
            groupBox5.Text = CInfoStringName.GetInfoString("OTP2_Key_QSPI_Name_Info");
            label_SPIMKey4.Visible = false;
            label24.Visible = false;
            textBox_SPIMKey4.Visible = false;
            label_SPIMKey5.Visible = false;
            label22.Visible = false;
            textBox_SPIMKey5.Visible = false;
            label_SPIMKey6.Visible = false;
            label20.Visible = false;
            textBox_SPIMKey6.Visible = false;
            label_SPIMKey7.Visible = false;
            label18.Visible = false;
            textBox_SPIMKey7.Visible = false;
            checkBox_nWDT_DEPSLP.Visible = true;
            checkBox_nWDT_STDBY.Visible = true;
            checkBox_nRAM_PRT_CHK.Visible = true;

            // Index 1 of the boot combo makes setBootConfigurationStat write the two boot keys and
            // enable the peripheral boxes. Index 0 resets the keys to 0xFF and sets every
            // peripheral bit.
            comboBox_BootPerEnable.Items.Clear();
            comboBox_BootPerEnable.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Disable"));
            comboBox_BootPerEnable.Items.Add(CInfoStringName.GetInfoString("Info_FAP_Enable"));

            EPP_4Bytes_DisplayControl();
        }

        private void EnableDisplay(bool flag)
        {
            // This method toggles the SSB, EOPB0, EPP, key and user data controls. The FAP group
            // and the Apply, Load and file buttons are left out, so a protected device can still
            // be switched back.
            label2.Enabled = flag;
            textBoxUSER.Enabled = flag;
            checkBox_nWDT_ATO_EN.Enabled = flag;
            checkBox_nDEPSLP_RST.Enabled = flag;
            checkBox_nSTDBY_RST.Enabled = flag;
            checkBox_BTOPT.Enabled = flag;
            groupBox_EOPB0.Enabled = flag;
            groupBox4.Enabled = flag;
            mapingListEPP.Enabled = flag;
            label6.Enabled = flag;
            label5.Enabled = flag;
            label7.Enabled = flag;
            label8.Enabled = flag;
            checkBoxSelectAll.Enabled = flag;
            groupBox5.Enabled = flag;
            label_SPIMKey0.Enabled = flag;
            textBox_SPIMKey0.Enabled = flag;
            label_SPIMKey1.Enabled = flag;
            textBox_SPIMKey1.Enabled = flag;
            label_SPIMKey2.Enabled = flag;
            textBox_SPIMKey2.Enabled = flag;
            label_SPIMKey3.Enabled = flag;
            textBox_SPIMKey3.Enabled = flag;
            label_SPIMKey4.Enabled = flag;
            textBox_SPIMKey4.Enabled = flag;
            label_SPIMKey5.Enabled = flag;
            textBox_SPIMKey5.Enabled = flag;
            label_SPIMKey6.Enabled = flag;
            textBox_SPIMKey6.Enabled = flag;
            label_SPIMKey7.Enabled = flag;
            textBox_SPIMKey7.Enabled = flag;
            label10.Enabled = flag;
            label11.Enabled = flag;
            label13.Enabled = flag;
            label15.Enabled = flag;
            label18.Enabled = flag;
            label20.Enabled = flag;
            label22.Enabled = flag;
            label24.Enabled = flag;
            groupBox6.Enabled = flag;
            dataGridView_W.Enabled = flag;
        }

        private void InitFAP()
        {
            if (m_obUserSystemData != null)
            {
                // The raw FAP byte is shown as two hex digits. Only 0xA5 leaves the data controls
                // enabled; any other value disables them.
                textBoxFAP.Text = m_obUserSystemData.FAP.ToString("X2");
                if (m_obUserSystemData.FAP == 0xA5)
                    EnableDisplay(true);
                else
                    EnableDisplay(false);

                // The selection depends on the global ShareParameter.AT32DeviceSerial rather than
                // m_MCUSerials, so the two must name the same series. For three-level series, 0xA5
                // gives index 0, 0xCC gives index 2, and any other byte gives index 1. For
                // example, 0x00 shows the first enabled level.
                switch (ShareParameter.AT32DeviceSerial)
                {
                    case MCUSERIALS.AT32F403_1:
                    case MCUSERIALS.AT32F403_2:
                    case MCUSERIALS.AT32F413:
                    case MCUSERIALS.AT32F403A:
                    case MCUSERIALS.AT32F407:
                    case MCUSERIALS.AT32F435:
                    case MCUSERIALS.AT32F437:
                    case MCUSERIALS.AT32A403A:
                        if (m_obUserSystemData.FAP == 0xA5)
                            comboBox_FAP.SelectedIndex = 0;
                        else
                            comboBox_FAP.SelectedIndex = 1;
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
                        if (m_obUserSystemData.FAP == 0xA5)
                            comboBox_FAP.SelectedIndex = 0;
                        else if (m_obUserSystemData.FAP == 0xCC)
                            comboBox_FAP.SelectedIndex = 2;
                        else
                            comboBox_FAP.SelectedIndex = 1;
                        break;
                    default:
                        if (m_obUserSystemData.FAP == 0xA5)
                            comboBox_FAP.SelectedIndex = 0;
                        else
                            comboBox_FAP.SelectedIndex = 1;
                        break;
                }
            }
        }

        private void InitUSER()
        {
            if (m_obUserSystemData != null)
            {
                // Shows the SSB byte, then copies each flag the data object decoded from it. The
                // shared BTOPT box is driven by m_BBFB2 whether it is labelled BTOPT or nBOOT1.
                textBoxUSER.Text = m_obUserSystemData.SSB.ToString("X2");
                checkBox_nWDT_ATO_EN.Checked = m_obUserSystemData.m_BnWDT_ATO_EN;
                checkBox_nDEPSLP_RST.Checked = m_obUserSystemData.m_BnDEPSLP_RST;
                checkBox_nSTDBY_RST.Checked = m_obUserSystemData.m_BnSTDBY_RST;
                checkBox_BTOPT.Checked = m_obUserSystemData.m_BBFB2;
                // The watchdog flags are loaded only for series whose layout shows those boxes. On
                // the other series the boxes keep their designer state while hidden.
                if ((m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437) || (m_MCUSerials == MCUSERIALS.AT32F425) || (m_MCUSerials == MCUSERIALS.AT32F423) || (m_MCUSerials == MCUSERIALS.AT32A423) || (m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490) || (m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457) || (m_MCUSerials == MCUSERIALS.AT32L021) || (m_MCUSerials == MCUSERIALS.AT32M412) || (m_MCUSerials == MCUSERIALS.AT32M416) || (m_MCUSerials == MCUSERIALS.AT32G412) || (m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
                {
                    checkBox_nWDT_DEPSLP.Checked = m_obUserSystemData.m_BnWDT_DEPSLP;
                    checkBox_nWDT_STDBY.Checked = m_obUserSystemData.m_BnWDT_STDBY;
                }
                // nRAM_PRT_CHK is loaded only for the series that pass its real state to SetUSER
                // in checkBoxUSER_MouseClick.
                if ((m_MCUSerials == MCUSERIALS.AT32L021) || (m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490) || (m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
                {
                    checkBox_nRAM_PRT_CHK.Checked = m_obUserSystemData.m_BnRAM_PRT_CHK;
                }
            }
        }

        private void InitUSER1()
        {
            // Every series except F422 and F426 returns here, so the second system setting byte is
            // neither shown nor edited for them.
            if ((m_MCUSerials != MCUSERIALS.AT32F422) && (m_MCUSerials != MCUSERIALS.AT32F426))
            {
                return;
            }
            if (m_obUserSystemData != null)
            {
                textBoxUSER1.Text = m_obUserSystemData.SSB1.ToString("X2");
                checkBox_nBOOT0_SW.Checked = m_obUserSystemData.m_BnBOOT0_SW;
                checkBox_nBOOT0.Checked = m_obUserSystemData.m_BnBOOT0;
                // The NRST combo index is taken straight from the decoded mode. Values 0 to 3 are
                // valid because InitOTP2UIandParam_F422_426 adds four entries.
                comboBox_NRST_MODE.SelectedIndex=m_obUserSystemData.m_BnNRST_MODE;
            }
        }

        private void InitBootConfiguration()
        {
            if (m_obUserSystemData != null)
            {
                if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
                {
                    // Boot configuration counts as on only when both keys hold 0x4B and 0x5C. Any
                    // other pair, for example 0x4B with 0xFF, selects index 0.
                    if ((m_obUserSystemData.BOOT_KEY1 == 0x4B) && (m_obUserSystemData.BOOT_KEY2 == 0x5C))
                        comboBox_BootPerEnable.SelectedIndex = 1;
                    else
                        comboBox_BootPerEnable.SelectedIndex = 0;

                    // setBootConfigurationStat writes back into the data object. With index 0 it
                    // sets both keys to 0xFF and every peripheral enable bit, even if the bytes
                    // just read held other values.
                    if (comboBox_BootPerEnable.SelectedIndex == 1)
                    {
                        setBootConfigurationStat(true);
                    }
                    else
                    {
                        setBootConfigurationStat(false);
                    }
                }
            }
        }

        private void InitEOPB0()
        {
            if (m_obUserSystemData != null)
            {
                switch (ShareParameter.AT32DeviceSerial)
                {
                    case MCUSERIALS.AT32F403_1:
                    case MCUSERIALS.AT32F403_2:
                    case MCUSERIALS.AT32F403A:
                    case MCUSERIALS.AT32F407:
                    case MCUSERIALS.AT32A403A:
                        // For the F403 group, only an exact 0xFF selects the second entry. For
                        // example, 0xFE or 0x00 both select the first.
                        if (m_obUserSystemData.EOPB0 == 0xFF)
                        {
                            comboBox_EOPB0.SelectedIndex = 1;
                        }
                        else
                        {
                            comboBox_EOPB0.SelectedIndex = 0;
                        }
                        break;
                    case MCUSERIALS.AT32F435:
                    case MCUSERIALS.AT32F437:
                        // Above 256 KB, low three bits v select index v, with 6 and 7 both on
                        // index 6 when the list has it. At 256 KB or less, the low two bits are used, with 2 and 3 both
                        // on index 2.
                        if (m_flashSize > 256 * 1024)
                        {
                            switch (m_obUserSystemData.EOPB0 & 0x7)
                            {
                                case 0:
                                    comboBox_EOPB0.SelectedIndex = 0;
                                    break;
                                case 1:
                                    comboBox_EOPB0.SelectedIndex = 1;
                                    break;
                                case 2:
                                    comboBox_EOPB0.SelectedIndex = 2;
                                    break;
                                case 3:
                                    comboBox_EOPB0.SelectedIndex = 3;
                                    break;
                                case 4:
                                    comboBox_EOPB0.SelectedIndex = 4;
                                    break;
                                case 5:
                                    comboBox_EOPB0.SelectedIndex = 5;
                                    break;
                                case 6:
                                case 7:
                                    if (comboBox_EOPB0.Items.Count > 6)
                                        comboBox_EOPB0.SelectedIndex = 6;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            switch (m_obUserSystemData.EOPB0 & 0x3)
                            {
                                case 0:
                                    comboBox_EOPB0.SelectedIndex = 0;
                                    break;
                                case 1:
                                    comboBox_EOPB0.SelectedIndex = 1;
                                    break;
                                case 2:
                                case 3:
                                    comboBox_EOPB0.SelectedIndex = 2;
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    // F413 decodes only the low two bits, and the meaning depends on the mask
                    // version. For version 0, bits 0, 1 and 3 select indices 0, 1 and 2. For other
                    // versions, bits 0 or 2 select index 0, 3 selects index 1 and 1 selects index
                    // 2. For example, 0xFD under version 1 gives bits 1 and index 2.
                    case MCUSERIALS.AT32F413:
                        if (m_413MCUMashVersion == 0)
                        {
                            // Under version 0, a low-bit value of 2 matches no branch and leaves
                            // the previous selection in place.
                            if ((m_obUserSystemData.EOPB0 & 0x3) == 0)
                            {
                                comboBox_EOPB0.SelectedIndex = 0;
                            }
                            else if ((m_obUserSystemData.EOPB0 & 0x3) == 1)
                            {
                                comboBox_EOPB0.SelectedIndex = 1;
                            }
                            else if ((m_obUserSystemData.EOPB0 & 0x3) == 3)
                            {
                                comboBox_EOPB0.SelectedIndex = 2;
                            }
                        }
                        else
                        {
                            if ((m_obUserSystemData.EOPB0 & 0x3) == 2 || (m_obUserSystemData.EOPB0 & 0x3) == 0)
                            {
                                comboBox_EOPB0.SelectedIndex = 0;
                            }
                            else if ((m_obUserSystemData.EOPB0 & 0x3) == 3)
                            {
                                comboBox_EOPB0.SelectedIndex = 1;
                            }
                            else if ((m_obUserSystemData.EOPB0 & 0x3) == 1)
                            {
                                comboBox_EOPB0.SelectedIndex = 2;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void InitBANK3KEY()
        {
            if (m_obUserSystemData != null)
            {
                // All eight key bytes are written into their boxes on every series, including
                // boxes that the current layout hides.
                textBox_SPIMKey0.Text = m_obUserSystemData.BANK3KEY0.ToString("X2");
                textBox_SPIMKey1.Text = m_obUserSystemData.BANK3KEY1.ToString("X2");
                textBox_SPIMKey2.Text = m_obUserSystemData.BANK3KEY2.ToString("X2");
                textBox_SPIMKey3.Text = m_obUserSystemData.BANK3KEY3.ToString("X2");
                textBox_SPIMKey4.Text = m_obUserSystemData.BANK3KEY4.ToString("X2");
                textBox_SPIMKey5.Text = m_obUserSystemData.BANK3KEY5.ToString("X2");
                textBox_SPIMKey6.Text = m_obUserSystemData.BANK3KEY6.ToString("X2");
                textBox_SPIMKey7.Text = m_obUserSystemData.BANK3KEY7.ToString("X2");
            }
        }

        private void InitData()
        {
            if (m_obUserSystemData != null)
            {
                // Rebuilds the grid from the object's DATA bytes, eight bytes per row, using
                // header0 for the columns.
                InitDataTable(dataGridView_W, m_obUserSystemData.DATA, header0);
            }
        }

        private void InitEPP()
        {
            if (m_obUserSystemData != null)
            {
                // Switches the list to check boxes and sizes it from the three memory sizes, then
                // adds one item per sector of the data object. The checked-item delegate is
                // attached after the items exist.
                mapingListEPP.CheckBoxes = true;
                mapingListEPP.RemoveColumnR();
                mapingListEPP.SetSize(m_flashSize, m_extflashSize, m_sysMemoSize);
                mapingListEPP.AddItems(m_obUserSystemData);
                mapingListEPP.SetItemCheckedDelegate(EPPListItemChecked);
                // Checks the items whose indexes GetEPPMapSectorIndex reports for the list's item
                // count, so the ticks mirror the stored EPP bytes.
                mapingListEPP.Check(m_obUserSystemData.GetEPPMapSectorIndex(mapingListEPP.GetItemsNum()), true);

                // Eight EPP bytes are shown for F435/F437 and four for other series, matching the
                // boxes made visible by the two EPP display methods.
                if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
                {
                    textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                    textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                    textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                    textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                    textBoxEPP4.Text = m_obUserSystemData.EPP[4].ToString("X2");
                    textBoxEPP5.Text = m_obUserSystemData.EPP[5].ToString("X2");
                    textBoxEPP6.Text = m_obUserSystemData.EPP[6].ToString("X2");
                    textBoxEPP7.Text = m_obUserSystemData.EPP[7].ToString("X2");
                }
                else
                {
                    textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                    textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                    textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                    textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                }
                // The select-all box mirrors whether every sector is currently marked in the data
                // object.
                checkBoxSelectAll.Checked = m_obUserSystemData.GetAllSectorsISEPPStatus();
            }
        }

        public bool ReadUserSystemDataFromDevice(MCUSERIALS m_MCUSerials)
        {
            // The parameter has the same name as the field and hides it, so the series passed in
            // is the one read, not m_MCUSerials.
            if (m_CLinkInterface == null)
                return false;
            // The buffer is refilled with 0xFF before each read. Bytes the device does not return
            // stay 0xFF rather than keeping values from an earlier read or file.
            for (int i = 0; i < m_UserSystemData.Length; i++)
                m_UserSystemData[i] = 0xFF;
            if (!m_CLinkInterface.ReadUserSystemData(m_MCUSerials, m_UserSystemData))
                return false;
            return true;
        }

        public bool WriteUserSystemDataToDevice(ref bool dispFlag)
        {
            // dispFlag is set to true on entry and no path below clears it, so SetUserSystemData
            // keeps showing its result messages.
            dispFlag = true;
            if (m_CLinkInterface == null)
                return false;
            if (m_obUserSystemData == null)
                return false;
            // The array to write comes from the data object, so every edit made through the
            // handlers and copied in by SetUserSystemData is included.
            byte[] UserSystemData = m_obUserSystemData.GetUserSystemDataArrays();
            // For these three device names, array byte 8 is forced to 0xFF before writing. They
            // are the same devices whose EOPB0 group the init methods hide.
            if ((ShareParameter.AT32Device == "AT32F403CBT6") || (ShareParameter.AT32Device == "AT32F413C8T7") || (ShareParameter.AT32Device == "AT32FEBKC8T7"))
                UserSystemData[8] = 0xFF;

            // A first byte of 0xA5 is the value index 0 of the FAP combo produces. After such a
            // write the block is read back through GetUserSystemData, which refreshes every
            // control.
            if (UserSystemData[0] == 0xA5)
            {
                if (!m_CLinkInterface.WriteUserSystemDataCheck(m_MCUSerials, UserSystemData))
                    return false;
                GetUserSystemData();
            }
            else
            {
                int cAccessProtection = 0;
                if (!m_CLinkInterface.WriteUserSystemDataCheck(m_MCUSerials, UserSystemData))
                {
                    return false;
                }

                // For 0xCC on a series where ShareParameter reports that level 2 cannot be
                // disabled, the write counts as a success at once and the data controls are locked
                // without querying the device.
                if (((UserSystemData[0] == 0xCC) && ShareParameter.MCUFAPLevel2CanNotDisable(m_MCUSerials)))
                {
                    EnableDisplay(false);
                    return true;
                }
                else
                {
                    cAccessProtection = 0;
                    // For other first-byte values, the write is confirmed by querying protection
                    // again. Only a reported level of 1 or 2 counts as success; any other level or
                    // a failed query returns false.
                    if (m_CLinkInterface.IsAccessProtected(out cAccessProtection, ShareParameter.AT32DeviceSerial) == 0)
                    {
                        if ((cAccessProtection == 1) || (cAccessProtection == 2))
                        {
                            EnableDisplay(false);
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }
            // Only the 0xA5 path reaches this line, re-enabling the data controls after the
            // read-back.
            EnableDisplay(true);
            return true;
        }

        private void checkBoxUSER_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_obUserSystemData != null)
            {
                // SetUSER takes seven flags, and their source depends on which boxes the layout
                // shows. This first group hides nRAM_PRT_CHK, so it passes true for that flag.
                if ((m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437) || (m_MCUSerials == MCUSERIALS.AT32F425) || (m_MCUSerials == MCUSERIALS.AT32F423) || (m_MCUSerials == MCUSERIALS.AT32A423) || (m_MCUSerials == MCUSERIALS.AT32M412) || (m_MCUSerials == MCUSERIALS.AT32M416) || (m_MCUSerials == MCUSERIALS.AT32G412) || (m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
                {
                    m_obUserSystemData.SetUSER(checkBox_nWDT_ATO_EN.Checked, checkBox_nDEPSLP_RST.Checked, checkBox_nSTDBY_RST.Checked, checkBox_BTOPT.Checked, checkBox_nWDT_DEPSLP.Checked, checkBox_nWDT_STDBY.Checked, true);
                }
                else if ((m_MCUSerials == MCUSERIALS.AT32L021) || (m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490) || (m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
                {
                    // These series show all three extra boxes, so every flag comes from a check
                    // box.
                    m_obUserSystemData.SetUSER(checkBox_nWDT_ATO_EN.Checked, checkBox_nDEPSLP_RST.Checked, checkBox_nSTDBY_RST.Checked, checkBox_BTOPT.Checked, checkBox_nWDT_DEPSLP.Checked, checkBox_nWDT_STDBY.Checked, checkBox_nRAM_PRT_CHK.Checked);
                }
                else
                {
                    // The remaining series hide the watchdog and RAM check boxes, so true is
                    // passed for all three.
                    m_obUserSystemData.SetUSER(checkBox_nWDT_ATO_EN.Checked, checkBox_nDEPSLP_RST.Checked, checkBox_nSTDBY_RST.Checked, checkBox_BTOPT.Checked, true, true, true);
                }
            }
            // Shows the SSB byte that SetUSER rebuilt, so the hex box always matches the ticks
            // after a click.
            textBoxUSER.Text = m_obUserSystemData.SSB.ToString("X2");
        }

        /// <summary>
        /// EPP Mapping 勾选事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void EPPListItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The list reports the changed item's index and new state. SetEPP updates the matching
            // sector in the data object, and the EPP boxes are refreshed from the recomputed
            // bytes.
            if (m_obUserSystemData != null)
            {
                m_obUserSystemData.SetEPP(e.Item.Index, e.Item.Checked);
                if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
                {
                    textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                    textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                    textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                    textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                    textBoxEPP4.Text = m_obUserSystemData.EPP[4].ToString("X2");
                    textBoxEPP5.Text = m_obUserSystemData.EPP[5].ToString("X2");
                    textBoxEPP6.Text = m_obUserSystemData.EPP[6].ToString("X2");
                    textBoxEPP7.Text = m_obUserSystemData.EPP[7].ToString("X2");
                }
                else
                {
                    textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                    textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                    textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                    textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                }
            }
            checkBoxSelectAll.Checked = m_obUserSystemData.GetAllSectorsISEPPStatus();
            // Sector states and the select-all box are refreshed only after the EPP bytes change.
            mapingListEPP.RefreshIteamWValue();//刷新扇区写权限值
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            int cAccessProtection = 0;
            // The protection level is queried first; a nonzero result means the device could not
            // be asked. It is reported through OperationResultErrorInfo and nothing is written.
            byte cResult = m_CLinkInterface.IsAccessProtected(out cAccessProtection, ShareParameter.AT32DeviceSerial);
            if (cResult == 0)
            {
                #region 读保护状态下只允许解除保护
                // While the device reports level 1 or 2, the only action allowed is choosing FAP
                // index 0 and confirming. Any other choice shows a warning and returns.
                if ((cAccessProtection == 1) || (cAccessProtection == 2))
                {
                    if (comboBox_FAP.SelectedIndex == 0)
                    {
                        if (MessageBox.Show(CInfoStringName.GetInfoString("DisableReadPro_Confirm_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            return;
                    }
                    else
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Read_Protected_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                        return;
                    }
                }
                #endregion

            }
            else
            {
                OperationResultErrorInfo(cResult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return;
            }

            // On series where ShareParameter reports that FAP level 2 cannot be disabled, choosing
            // index 2 needs a second confirmation in HighLevelFAPMessageForm. Cancel stops the
            // apply.
            if (ShareParameter.MCUFAPLevel2CanNotDisable(m_MCUSerials))
            {
                if (comboBox_FAP.SelectedIndex == 2)
                {
                    HighLevelFAPMessageForm highLevelFAPMessageForm = new HighLevelFAPMessageForm();
                    DialogResult dialogResult = highLevelFAPMessageForm.ShowDialog(this);
                    if (dialogResult == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }

            // The key boxes are validated on the UI thread, before the worker starts, because
            // Convert.ToByte in SetUserSystemData would throw on empty or non-hex text.
            if (!ParamCheck())
                return;
            // This is a static switch. It stops Windows Forms from throwing
            // InvalidOperationException when ApplyThread and the methods it calls set control
            // properties directly from the worker thread. Nothing in this form turns it back on.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false; //关闭多线程安全操作检查
            // The worker copies the UI thread's cultures so culture-dependent work matches the UI
            // thread. It runs as STA because it shows message boxes. The protection level found
            // above is passed in as its start argument.
            Thread applyThread = new Thread(new ParameterizedThreadStart(ApplyThread));
            applyThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            applyThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            applyThread.SetApartmentState(ApartmentState.STA);
            applyThread.Start(cAccessProtection);
        }

        private void ApplyThread(object tflag)
        {
            // Unboxes the protection level that buttonApply_Click passed when it started the
            // thread.
            int cAccessProtection = (int)tflag;
            // Opens the progress dialog from another thread that posts it to the UI thread. The 10
            // ms sleep gives the dialog a moment to start before its text and progress are set.
            new Thread(new ThreadStart(ShowForm)).Start();
            Thread.Sleep(10);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("OTP2_Save_Wait_Info"));
            frm_Progress.SetAllProgress();

            // A protected device only has its protection disabled. The FAP choice and all other
            // edits are not written on this path, and on success the block is re-read with
            // GetUserSystemData.
            if ((cAccessProtection == 1) || (cAccessProtection == 2))
            {
                bool cResultVer1_2 = m_CLinkInterface.DisableAccessProtection(ShareParameter.AT32DeviceSerial, cAccessProtection, ShareParameter.FlashSize);
                if (cResultVer1_2)
                {
                    GetUserSystemData();
                    frm_Progress.CloseBar();
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed"),
                        CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                }
                else
                {
                    frm_Progress.CloseBar();
                    // On failure the progress dialog is closed first. The error box uses
                    // ServiceNotification because it is shown from the worker thread without an
                    // owner window.
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                }
            }
            else
            {
                // ReadOTP2EOPB0Conform becomes true when the chosen EOPB0 entry differs from the
                // stored m_EOPB0_Value. Only the five series below are tested.
                bool ReadOTP2EOPB0Conform = false;
                if ((m_MCUSerials == MCUSERIALS.AT32F403A) || (m_MCUSerials == MCUSERIALS.AT32F407) || (m_MCUSerials == MCUSERIALS.AT32A403A))
                {
                    // Index 0 counts as a change when bit 0 of the stored byte is set, and index 1
                    // when it is clear. For example, stored 0xFF with index 0 chosen is a change.
                    if (((comboBox_EOPB0.SelectedIndex == 0) && ((m_EOPB0_Value & 0x1) == 0x1)) || ((comboBox_EOPB0.SelectedIndex == 1) && ((m_EOPB0_Value & 0x1) == 0)))
                    {
                        ReadOTP2EOPB0Conform = true;
                    }
                }
                else if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
                {
                    if (m_flashSize > 256 * 1024)
                    {
                        // Above 256 KB, index n matches stored low bits n for n from 0 to 5, and
                        // index 6 matches low bits 6 or 7. For example, stored 0xFF has low bits
                        // 7: index 6 is no change, while index 2 is a change.
                        if (((comboBox_EOPB0.SelectedIndex == 0) && ((m_EOPB0_Value & 0x7) != 0)) || ((comboBox_EOPB0.SelectedIndex == 1) && ((m_EOPB0_Value & 0x7) != 1)) || ((comboBox_EOPB0.SelectedIndex == 2) && ((m_EOPB0_Value & 0x7) != 2)) || ((comboBox_EOPB0.SelectedIndex == 3) && ((m_EOPB0_Value & 0x7) != 3)) || ((comboBox_EOPB0.SelectedIndex == 4) && ((m_EOPB0_Value & 0x7) != 4)) || ((comboBox_EOPB0.SelectedIndex == 5) && ((m_EOPB0_Value & 0x7) != 5)) || ((comboBox_EOPB0.SelectedIndex == 6) && ((m_EOPB0_Value & 0x7) != 0x6) && ((m_EOPB0_Value & 0x7) != 0x7)))
                        {
                            ReadOTP2EOPB0Conform = true;
                        }
                    }
                    else
                    {
                        // At 256 KB or less, the low two bits are compared, with index 2 matching
                        // both 2 and 3. For example, stored 0xFD has bits 1, so index 1 is no
                        // change.
                        if (((comboBox_EOPB0.SelectedIndex == 0) && ((m_EOPB0_Value & 0x3) != 0)) || ((comboBox_EOPB0.SelectedIndex == 1) && ((m_EOPB0_Value & 0x3) != 1)) || ((comboBox_EOPB0.SelectedIndex == 2) && ((m_EOPB0_Value & 0x3) != 2) && ((m_EOPB0_Value & 0x3) != 3)))
                        {
                            ReadOTP2EOPB0Conform = true;
                        }
                    }
                }

                if (ReadOTP2EOPB0Conform)
                {
                    ushort SlibSP = 0;
                    ushort SlibSDP = 0;
                    ushort SlibEP = 0;
                    ushort SlibCnt = 0;
                    int SlibAction = GetSlibStatus(out SlibSP, out SlibSDP, out SlibEP, out SlibCnt);
                    // An EOPB0 change is refused whenever GetSlibStatus reports a nonzero state.
                    // The progress dialog is closed and nothing is written.
                    if (SlibAction != 0)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("AT403A_EOPB0_Notset_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        frm_Progress.CloseBar();
                        return;
                    }
                }

                bool dispInfo = true;
                // SetUserSystemData copies the grid and key boxes into the object and then writes
                // it. dispInfo decides whether a result box is shown.
                if (!SetUserSystemData(ref dispInfo))
                {
                    frm_Progress.CloseBar();
                    if (dispInfo)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"),
                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    }
                    return;
                }
                else
                {
                    // After a successful write, the cached EOPB0 value follows the object, so the
                    // next apply compares against what was just written.
                    if ((m_MCUSerials == MCUSERIALS.AT32F403A) || (m_MCUSerials == MCUSERIALS.AT32F407) || (m_MCUSerials == MCUSERIALS.AT32A403A) || (m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437))
                        m_EOPB0_Value = m_obUserSystemData.EOPB0;
                    frm_Progress.CloseBar();
                    if (dispInfo)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed"),
                            CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                            MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    }
                }
            }
        }

        int GetSlibStatus(out ushort SlibSP, out ushort SlibSDP, out ushort SlibEP, out ushort SlibCnt)
        {
            // All outputs are zeroed first, so every early return leaves them at 0.
            SlibSP = 0;
            SlibSDP = 0;
            SlibEP = 0;
            SlibCnt = 0;
            if (m_CLinkInterface == null)
                return 0;

            int tRes = 0;
            byte SlibStatus = 0;
            byte isFastMode = 0;
            // F403_1/F403_2 and unknown series skip the device query and report 0. A nonzero
            // result from GetTargetSlibState is also treated as 0.
            switch (m_MCUSerials)
            {
                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                    return 0;
                case MCUSERIALS.AT32F413:
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32WB415:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32A403A:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    tRes = m_CLinkInterface.GetTargetSlibState(m_MCUSerials, out SlibStatus, out SlibCnt, out SlibSP, out SlibSDP, out SlibEP, out isFastMode);
                    if (tRes != 0)
                        return 0;
                    break;
                default:
                    return 0;
            }
            // The result is 0 unless the status byte equals 1. In that case an isFastMode of 1
            // gives 2, and any other value gives 1. Callers here only test for nonzero.
            if (SlibStatus == 1)
            {
                if (isFastMode == 0)
                    return 1;
                else if (isFastMode == 1)
                    return 2;
                else
                    return 1;
            }
            else
                return 0;
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            #region 读保护状态下清空数据
            int cAccessProtection = 0;
            byte cResult = m_CLinkInterface.IsAccessProtected(out cAccessProtection, ShareParameter.AT32DeviceSerial);
            if (cResult == 0)
            {
                // On a protected device the local buffer is reset to 0xFF and the data controls
                // are disabled. The controls keep the values they showed before.
                if ((cAccessProtection == 1) || (cAccessProtection == 2))
                {
                    for (int i = 0; i < m_UserSystemData.Length; i++)
                        m_UserSystemData[i] = 0xFF;
                    MessageBox.Show(CInfoStringName.GetInfoString("Read_Protected_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    EnableDisplay(false);
                    return;
                }
            }
            else
            {
                OperationResultErrorInfo(cResult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return;
            }
            #endregion
            // The wait cursor covers the synchronous device read on the UI thread.
            this.Cursor = Cursors.WaitCursor;
            if (GetUserSystemData())
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed")
                    , CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed")
                    , CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = Cursors.Arrow;
        }

        private bool SetUserSystemData(ref bool dispInfo)
        {
            dispInfo = true;
            if (m_obUserSystemData != null)
            {
                byte[] userdata = null;
                // The grid is read back first, so typed cell values replace the object's DATA
                // bytes. Blank cells arrive as 0xFF, as handled in GetDataTable.
                GetDataTable(this.dataGridView_W, out userdata);
                if (userdata != null)
                    m_obUserSystemData.SetData(userdata);

                // Eight key boxes are parsed for series that show keys 0 to 7, and four for series
                // that show keys 0 to 3. The other series write no keys. Convert.ToByte with base
                // 16 throws on empty or non-hex text, which ParamCheck rules out before this runs.
                switch (m_MCUSerials)
                {
                    case MCUSERIALS.AT32F403_1:
                    case MCUSERIALS.AT32F403_2:
                    case MCUSERIALS.AT32F413:
                    case MCUSERIALS.AT32F403A:
                    case MCUSERIALS.AT32F407:
                    case MCUSERIALS.AT32F435:
                    case MCUSERIALS.AT32F437:
                    case MCUSERIALS.AT32A403A:
                        m_obUserSystemData.SetBANK3KEY0(Convert.ToByte(textBox_SPIMKey0.Text, 16));
                        m_obUserSystemData.SetBANK3KEY1(Convert.ToByte(textBox_SPIMKey1.Text, 16));
                        m_obUserSystemData.SetBANK3KEY2(Convert.ToByte(textBox_SPIMKey2.Text, 16));
                        m_obUserSystemData.SetBANK3KEY3(Convert.ToByte(textBox_SPIMKey3.Text, 16));
                        m_obUserSystemData.SetBANK3KEY4(Convert.ToByte(textBox_SPIMKey4.Text, 16));
                        m_obUserSystemData.SetBANK3KEY5(Convert.ToByte(textBox_SPIMKey5.Text, 16));
                        m_obUserSystemData.SetBANK3KEY6(Convert.ToByte(textBox_SPIMKey6.Text, 16));
                        m_obUserSystemData.SetBANK3KEY7(Convert.ToByte(textBox_SPIMKey7.Text, 16));
                        break;
                    case MCUSERIALS.AT32F405:
                    case MCUSERIALS.AT32F402:
                    case MCUSERIALS.AT32F455:
                    case MCUSERIALS.AT32F456:
                    case MCUSERIALS.AT32F457:
                    case MCUSERIALS.AT32F490:
                        m_obUserSystemData.SetBANK3KEY0(Convert.ToByte(textBox_SPIMKey0.Text, 16));
                        m_obUserSystemData.SetBANK3KEY1(Convert.ToByte(textBox_SPIMKey1.Text, 16));
                        m_obUserSystemData.SetBANK3KEY2(Convert.ToByte(textBox_SPIMKey2.Text, 16));
                        m_obUserSystemData.SetBANK3KEY3(Convert.ToByte(textBox_SPIMKey3.Text, 16));
                        break;
                    case MCUSERIALS.AT32F415:
                    case MCUSERIALS.AT32F421:
                    case MCUSERIALS.AT32F425:
                    case MCUSERIALS.AT32L021:
                    case MCUSERIALS.AT32WB415:
                    case MCUSERIALS.AT32F423:
                    case MCUSERIALS.AT32M412:
                    case MCUSERIALS.AT32M416:
                    case MCUSERIALS.AT32G412:
                    case MCUSERIALS.AT32A423:
                    case MCUSERIALS.AT32F422:
                    case MCUSERIALS.AT32F426:
                        break;
                }
            }

            if (m_CLinkInterface != null)
            {
                bool dispFlag = false;
                // WriteUserSystemDataToDevice sets the display flag. It is passed back so
                // ApplyThread knows whether to show the result box.
                bool tFlag = WriteUserSystemDataToDevice(ref dispFlag);
                dispInfo = dispFlag;

                if (tFlag)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
                return false;
        }

        private bool GetUserSystemData()
        {
            if (m_CLinkInterface != null)
            {
                // PreConnect must succeed before the read. Otherwise false is returned and the
                // controls are left unchanged.
                if (!m_CLinkInterface.PreConnect())
                {
                    return false;
                }
                bool flag = ReadUserSystemDataFromDevice(m_MCUSerials);
                if (!flag)
                    return false;
                else
                {
                    // The data object is created only if missing; otherwise Set reparses the new
                    // buffer into the existing object. The constructor arguments match those used
                    // in the form's constructor.
                    if (m_obUserSystemData == null)
                    {
                        if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
                        {
                            m_obUserSystemData = new CUserSystemData(m_MCUSerials, (int)m_flashSize / (int)ShareParameter.FlashSectorSize, (byte)(4096 / ShareParameter.FlashSectorSize), m_UserSystemData, m_haveOtherMemory);
                        }
                        else
                        {
                            if (m_flashSize < 256 * 1024)
                                m_obUserSystemData = new CUserSystemData(m_MCUSerials, (int)m_flashSize / (int)ShareParameter.FlashSectorSize, 4, m_UserSystemData, m_haveOtherMemory);
                            else
                                m_obUserSystemData = new CUserSystemData(m_MCUSerials, (int)m_flashSize / (int)ShareParameter.FlashSectorSize, 2, m_UserSystemData, m_haveOtherMemory);
                        }
                    }
                    else
                        m_obUserSystemData.Set(m_UserSystemData);
                    // The EOPB0 baseline is refreshed only from device reads. A later apply
                    // therefore compares the selection against what the device actually holds.
                    if ((m_MCUSerials == MCUSERIALS.AT32F403A) || (m_MCUSerials == MCUSERIALS.AT32F407) || (m_MCUSerials == MCUSERIALS.AT32A403A) || (m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437))
                        m_EOPB0_Value = m_obUserSystemData.EOPB0;
                    // These Init calls repeat the constructor's refresh sequence except InitEPP.
                    // The EPP list keeps its items and only has its ticks cleared and re-applied
                    // below.
                    InitFAP();
                    InitUSER();
                    InitUSER1();
                    InitBootConfiguration();
                    InitData();
                    InitEOPB0();
                    InitBANK3KEY();

                    // All ticks are cleared before re-checking, so sectors not reported by
                    // GetEPPMapSectorIndex end up unchecked.
                    mapingListEPP.CheckAll(false);
                    mapingListEPP.Check(m_obUserSystemData.GetEPPMapSectorIndex(mapingListEPP.GetItemsNum()), true);
                    mapingListEPP.RefreshIteamWValue();//刷新扇区写权限值

                    if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
                    {
                        textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                        textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                        textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                        textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                        textBoxEPP4.Text = m_obUserSystemData.EPP[4].ToString("X2");
                        textBoxEPP5.Text = m_obUserSystemData.EPP[5].ToString("X2");
                        textBoxEPP6.Text = m_obUserSystemData.EPP[6].ToString("X2");
                        textBoxEPP7.Text = m_obUserSystemData.EPP[7].ToString("X2");
                    }
                    else
                    {
                        textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                        textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                        textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                        textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                    }
                    checkBoxSelectAll.Checked = m_obUserSystemData.GetAllSectorsISEPPStatus();
                    return true;
                }
            }
            else
                return false;
        }

        private bool GetUserSystemDataFromFile(string filePath)
        {
            // Reads the file into the shared buffer. On failure, false is returned before any
            // control is touched.
            bool flag = CUserSystemData.ReadUserSystemDataFromFile(filePath, m_UserSystemData);
            if (!flag)
                return false;
            else
            {
                if (m_obUserSystemData == null)
                {
                    if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
                    {
                        m_obUserSystemData = new CUserSystemData(m_MCUSerials, (int)m_flashSize / (int)ShareParameter.FlashSectorSize, (byte)(4096 / ShareParameter.FlashSectorSize), m_UserSystemData, m_haveOtherMemory);
                    }
                    else
                    {
                        if (m_flashSize < 256 * 1024)
                            m_obUserSystemData = new CUserSystemData(m_MCUSerials, (int)m_flashSize / (int)ShareParameter.FlashSectorSize, 4, m_UserSystemData, m_haveOtherMemory);
                        else
                            m_obUserSystemData = new CUserSystemData(m_MCUSerials, (int)m_flashSize / (int)ShareParameter.FlashSectorSize, 2, m_UserSystemData, m_haveOtherMemory);
                    }
                }
                else
                    m_obUserSystemData.Set(m_UserSystemData);

                // The controls are refreshed the same way as after a device read, but
                // m_EOPB0_Value is not updated. ApplyThread still compares the file's EOPB0 choice
                // against the device's last known value.
                InitFAP();
                InitUSER();
                InitUSER1();
                InitBootConfiguration();
                InitData();
                InitEOPB0();
                InitBANK3KEY();
                mapingListEPP.CheckAll(false);
                mapingListEPP.Check(m_obUserSystemData.GetEPPMapSectorIndex(mapingListEPP.GetItemsNum()), true);
                mapingListEPP.RefreshIteamWValue();//刷新扇区写权限值

                if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
                {
                    textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                    textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                    textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                    textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                    textBoxEPP4.Text = m_obUserSystemData.EPP[4].ToString("X2");
                    textBoxEPP5.Text = m_obUserSystemData.EPP[5].ToString("X2");
                    textBoxEPP6.Text = m_obUserSystemData.EPP[6].ToString("X2");
                    textBoxEPP7.Text = m_obUserSystemData.EPP[7].ToString("X2");
                }
                else
                {
                    textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                    textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                    textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                    textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                }
                checkBoxSelectAll.Checked = m_obUserSystemData.GetAllSectorsISEPPStatus();
                // Controls are re-enabled whatever FAP byte the file holds, overriding the
                // EnableDisplay call made inside InitFAP.
                EnableDisplay(true);
                return true;
            }
        }


        private void checkBoxSelectAll_MouseClick(object sender, MouseEventArgs e)
        {
            // The list's ticks are set to the select-all state before the object is updated.
            // SetEPP(bool) then marks or clears every sector at once.
            mapingListEPP.CheckAll(checkBoxSelectAll.Checked);
            if (m_obUserSystemData != null)
            {
                m_obUserSystemData.SetEPP(checkBoxSelectAll.Checked);
                if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
                {
                    textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                    textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                    textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                    textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                    textBoxEPP4.Text = m_obUserSystemData.EPP[4].ToString("X2");
                    textBoxEPP5.Text = m_obUserSystemData.EPP[5].ToString("X2");
                    textBoxEPP6.Text = m_obUserSystemData.EPP[6].ToString("X2");
                    textBoxEPP7.Text = m_obUserSystemData.EPP[7].ToString("X2");
                }
                else
                {
                    textBoxEPP0.Text = m_obUserSystemData.EPP[0].ToString("X2");
                    textBoxEPP1.Text = m_obUserSystemData.EPP[1].ToString("X2");
                    textBoxEPP2.Text = m_obUserSystemData.EPP[2].ToString("X2");
                    textBoxEPP3.Text = m_obUserSystemData.EPP[3].ToString("X2");
                }
            }
            // Sector states are refreshed after the bulk change so each item matches the new EPP
            // bytes.
            mapingListEPP.RefreshIteamWValue();//刷新扇区写权限值
        }

        private void button_loadfile_Click(object sender, EventArgs e)
        {
            string FilePath = string.Empty;
            OpenFileDialog theDialog = new OpenFileDialog();
            // All files are offered first. Whether a bin or hex file is accepted is decided by
            // CUserSystemData.ReadUserSystemDataFromFile.
            theDialog.Filter = "All FIles(*.*)|*.*|Bin Files(*.bin)|*.bin|Hex Files(*.hex)|*.hex";
            if (theDialog.ShowDialog(this) == DialogResult.OK)
            {
                FilePath = theDialog.FileName;
            }
            else
                return;
            this.Cursor = Cursors.WaitCursor;
            // A successful load refreshes every control through GetUserSystemDataFromFile. A
            // failed load leaves them unchanged.
            if (GetUserSystemDataFromFile(FilePath))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Succeed")
                , CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Failed")
                    , CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = Cursors.Arrow;
        }

        private void buttonSaveFile_Click(object sender, EventArgs e)
        {
            // The key boxes are checked before the dialog opens, because the Convert.ToByte calls
            // below would throw on bad input.
            if (!ParamCheck())
                return;

            string FilePath = string.Empty;
            SaveFileDialog theDialog = new SaveFileDialog();
            theDialog.Filter = "Bin Files(*.bin)|*.bin|Hex Files(*.hex)|*.hex";
            theDialog.DefaultExt = "hex | bin";
            theDialog.RestoreDirectory = true;
            theDialog.FileName = "UserSystemData";
            if (theDialog.ShowDialog(this) == DialogResult.OK)
            {
                FilePath = theDialog.FileName;
            }
            else
                return;

            #region 设置数据
            // The same grid and key copy as SetUserSystemData is done here. Saving a file
            // therefore also updates the data object, and a later apply writes the same values.
            byte[] userdata = null;
            GetDataTable(this.dataGridView_W, out userdata);
            if (userdata != null)
                m_obUserSystemData.SetData(userdata);
            switch (m_MCUSerials)
            {
                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                case MCUSERIALS.AT32F413:
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                case MCUSERIALS.AT32A403A:
                    m_obUserSystemData.SetBANK3KEY0(Convert.ToByte(textBox_SPIMKey0.Text, 16));
                    m_obUserSystemData.SetBANK3KEY1(Convert.ToByte(textBox_SPIMKey1.Text, 16));
                    m_obUserSystemData.SetBANK3KEY2(Convert.ToByte(textBox_SPIMKey2.Text, 16));
                    m_obUserSystemData.SetBANK3KEY3(Convert.ToByte(textBox_SPIMKey3.Text, 16));
                    m_obUserSystemData.SetBANK3KEY4(Convert.ToByte(textBox_SPIMKey4.Text, 16));
                    m_obUserSystemData.SetBANK3KEY5(Convert.ToByte(textBox_SPIMKey5.Text, 16));
                    m_obUserSystemData.SetBANK3KEY6(Convert.ToByte(textBox_SPIMKey6.Text, 16));
                    m_obUserSystemData.SetBANK3KEY7(Convert.ToByte(textBox_SPIMKey7.Text, 16));
                    break;
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32F490:
                    m_obUserSystemData.SetBANK3KEY0(Convert.ToByte(textBox_SPIMKey0.Text, 16));
                    m_obUserSystemData.SetBANK3KEY1(Convert.ToByte(textBox_SPIMKey1.Text, 16));
                    m_obUserSystemData.SetBANK3KEY2(Convert.ToByte(textBox_SPIMKey2.Text, 16));
                    m_obUserSystemData.SetBANK3KEY3(Convert.ToByte(textBox_SPIMKey3.Text, 16));
                    break;
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32WB415:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    break;
            }
            #endregion

            this.Cursor = Cursors.WaitCursor;
            // GetElementData produces the bytes handed to SaveUserSystemDataToFile, which picks
            // the file format.
            byte[] userSystemBytes = m_obUserSystemData.GetElementData();
            if (CUserSystemData.SaveUserSystemDataToFile(FilePath, userSystemBytes))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Savefile_Succeed")
                    , CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Savefile_Failed")
                    , CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = Cursors.Arrow;
        }

        private bool ParamCheck()
        {
            // Series without a visible key group skip validation entirely.
            switch (m_MCUSerials)
            {
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32WB415:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    return true;
                default:
                    break;
            }

            // Each visible key box must be non-empty and pass ShareParameter.IsHexadecimal. The
            // first failure shows a message naming the box's label and stops the check.
            if (string.IsNullOrEmpty(textBox_SPIMKey0.Text))
            {
                MessageBox.Show("\"" + label_SPIMKey0.Text + "\"" + CInfoStringName.GetInfoString("Input_Null_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            else if (!ShareParameter.IsHexadecimal(textBox_SPIMKey0.Text))
            {
                MessageBox.Show("\"" + label_SPIMKey0.Text + "\"" + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            if (string.IsNullOrEmpty(textBox_SPIMKey1.Text))
            {
                MessageBox.Show("\"" + label_SPIMKey1.Text + "\"" + CInfoStringName.GetInfoString("Input_Null_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            else if (!ShareParameter.IsHexadecimal(textBox_SPIMKey1.Text))
            {
                MessageBox.Show("\"" + label_SPIMKey1.Text + "\"" + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            if (string.IsNullOrEmpty(textBox_SPIMKey2.Text))
            {
                MessageBox.Show("\"" + label_SPIMKey2.Text + "\"" + CInfoStringName.GetInfoString("Input_Null_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            else if (!ShareParameter.IsHexadecimal(textBox_SPIMKey2.Text))
            {
                MessageBox.Show("\"" + label_SPIMKey2.Text + "\"" + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            if (string.IsNullOrEmpty(textBox_SPIMKey3.Text))
            {
                MessageBox.Show("\"" + label_SPIMKey3.Text + "\"" + CInfoStringName.GetInfoString("Input_Null_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }
            else if (!ShareParameter.IsHexadecimal(textBox_SPIMKey3.Text))
            {
                MessageBox.Show("\"" + label_SPIMKey3.Text + "\"" + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                return false;
            }

            // Keys 4 to 7 are checked on every series that reaches this point except F405, F402,
            // F490, F455, F456 and F457.
            if ((m_MCUSerials != MCUSERIALS.AT32F405) && (m_MCUSerials != MCUSERIALS.AT32F402) && (m_MCUSerials != MCUSERIALS.AT32F490) && (m_MCUSerials != MCUSERIALS.AT32F455) && (m_MCUSerials != MCUSERIALS.AT32F456) && (m_MCUSerials != MCUSERIALS.AT32F457))
            {
                if (string.IsNullOrEmpty(textBox_SPIMKey4.Text))
                {
                    MessageBox.Show("\"" + label_SPIMKey4.Text + "\"" + CInfoStringName.GetInfoString("Input_Null_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                else if (!ShareParameter.IsHexadecimal(textBox_SPIMKey4.Text))
                {
                    MessageBox.Show("\"" + label_SPIMKey4.Text + "\"" + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (string.IsNullOrEmpty(textBox_SPIMKey5.Text))
                {
                    MessageBox.Show("\"" + label_SPIMKey5.Text + "\"" + CInfoStringName.GetInfoString("Input_Null_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                else if (!ShareParameter.IsHexadecimal(textBox_SPIMKey5.Text))
                {
                    MessageBox.Show("\"" + label_SPIMKey5.Text + "\"" + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (string.IsNullOrEmpty(textBox_SPIMKey6.Text))
                {
                    MessageBox.Show("\"" + label_SPIMKey6.Text + "\"" + CInfoStringName.GetInfoString("Input_Null_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                else if (!ShareParameter.IsHexadecimal(textBox_SPIMKey6.Text))
                {
                    MessageBox.Show("\"" + label_SPIMKey6.Text + "\"" + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                if (string.IsNullOrEmpty(textBox_SPIMKey7.Text))
                {
                    MessageBox.Show("\"" + label_SPIMKey7.Text + "\"" + CInfoStringName.GetInfoString("Input_Null_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
                else if (!ShareParameter.IsHexadecimal(textBox_SPIMKey7.Text))
                {
                    MessageBox.Show("\"" + label_SPIMKey7.Text + "\"" + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 封包错误信息
        /// </summary>
        /// <param name="cResult"></param>
        /// <param name="errorInfo"></param>
        public void OperationResultErrorInfo(byte cResult, string errorInfo, bool ThreadDisplay)
        {
            // Result boxes shown from the worker thread need ServiceNotification because they have
            // no owner window. UI-thread callers pass false to get the default options.
            MessageBoxOptions tempMsgBoxOption = ((MessageBoxOptions)0x0);
            if (ThreadDisplay)
            {
                tempMsgBoxOption = MessageBoxOptions.ServiceNotification;
            }

            // Results 1, 2 and 3 are reported as a communication failure and the given text is not
            // shown. Any other value shows the given text.
            if ((cResult == 1) || (cResult == 2) || (cResult == 3))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_Communication_failed_Info"),
                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, tempMsgBoxOption);
            }
            else
                MessageBox.Show(errorInfo, CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, tempMsgBoxOption);
        }

        private void comboBox_FAP_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // fap starts as 0xFF, so a combo change with no data object reaches SetFAP on a null
            // object.
            byte fap = 0xFF;
            if (m_obUserSystemData != null)
            {
                // Index 0 always maps to 0xA5. On three-level series index 2 maps to 0xCC; every
                // other index maps to 0xFF. For example, index 1 on F415 gives 0xFF and the box
                // shows "FF".
                switch (m_MCUSerials)
                {
                    case MCUSERIALS.AT32F403_1:
                    case MCUSERIALS.AT32F403_2:
                    case MCUSERIALS.AT32F413:
                    case MCUSERIALS.AT32F403A:
                    case MCUSERIALS.AT32F407:
                    case MCUSERIALS.AT32F435:
                    case MCUSERIALS.AT32F437:
                    case MCUSERIALS.AT32A403A:
                        if (comboBox_FAP.SelectedIndex == 0)
                            fap = 0xA5;
                        else
                            fap = 0xFF;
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
                        if (comboBox_FAP.SelectedIndex == 0)
                            fap = 0xA5;
                        else if (comboBox_FAP.SelectedIndex == 2)
                            fap = 0xCC;
                        else
                            fap = 0xFF;
                        break;
                    default:
                        if (comboBox_FAP.SelectedIndex == 0)
                            fap = 0xA5;
                        else
                            fap = 0xFF;
                        break;
                }
            }
            // The byte is stored at once and echoed, but the data controls keep their enabled
            // state until a device read or write decides it.
            m_obUserSystemData.SetFAP(fap);
            textBoxFAP.Text = fap.ToString("X2");
        }

        private void comboBox_FAP_MouseHover(object sender, EventArgs e)
        {
            // The tip is shown at the pointer's position, converted into the combo's own
            // coordinates.
            Point tPint = comboBox_FAP.PointToClient(Control.MousePosition);
            // Only index 2, the third protection level, shows the warning tip while hovering.
            if (comboBox_FAP.SelectedIndex == 2)
            {
                toolTip1.Show(CInfoStringName.GetInfoString("Senior_Protection_Info"), comboBox_FAP, new Point(tPint.X, tPint.Y));
                toolTip1.Active = true;
            }
        }

        private void comboBox_FAP_MouseLeave(object sender, EventArgs e)
        {
            // The tip is hidden when the pointer leaves or the combo is clicked, so it does not
            // linger over the open drop-down.
            toolTip1.Hide(comboBox_FAP);
        }

        private void comboBox_FAP_MouseClick(object sender, MouseEventArgs e)
        {
            toolTip1.Hide(comboBox_FAP);
        }

        #region 用户数据

        /// <summary>
        /// 初始化数据表
        /// </summary>
        /// <returns></returns>
        private void InitDataTable(DataGridView dataGridView, byte[] optionByts_DATA, string[] tempheader)
        {
            // Builds a fresh DataTable each time. tArray holds the nine cells of the row being
            // built and is reused for every row.
            DataTable dataTable = null;
            string[] tArray = new string[9] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

            dataTable = new DataTable();
            for (int i = 0; i < tempheader.Length; i++)
            {
                dataTable.Columns.Add(tempheader[i]);
                tArray[i] = string.Empty;
            }

            // The row count is the byte count divided by eight, rounded up. For example, 20 bytes
            // give 3 rows labelled "Data 0---7 (0x)", "Data 8---15 (0x)" and "Data 16---19 (0x)",
            // and the last row has four blank cells.
            int row_len = 0, row_Remain_len = 0, OptByts_Len = optionByts_DATA.Length;
            if (OptByts_Len % 8 == 0)
                row_len = OptByts_Len / 8;
            else
                row_len = OptByts_Len / 8 + 1;
            row_Remain_len = OptByts_Len % 8;
            for (int j = 0; j < row_len; j++)
            {
                if (((j + 1) == row_len) && (row_Remain_len != 0))
                    tArray[0] = "Data " + (j * 8).ToString() + "---" + (j * 8 + row_Remain_len - 1).ToString() + " (0x)";
                else
                    tArray[0] = "Data " + (j * 8).ToString() + "---" + (j * 8 + 7).ToString() + " (0x)";
                // Byte j*8+i-1 fills column i. Positions past the end of the data get empty
                // strings, which GetDataTable later turns into 0xFF.
                for (int i = 1; i <= 8; i++)
                {
                    int index = j * 8 + i - 1;
                    if (index < optionByts_DATA.Length)
                        tArray[i] = optionByts_DATA[index].ToString("X2");
                    else
                        tArray[i] = string.Empty;
                }
                dataTable.Rows.Add(new object[] { tArray[0], tArray[1], tArray[2], tArray[3], tArray[4], tArray[5], tArray[6], tArray[7], tArray[8] });
            }
            // The old table is cleared first, then the new one is bound, so the grid never shows
            // columns from both.
            Set_table(null);
            Set_table(dataTable);
        }

        /// <summary>
        /// 数据表格显示
        /// </summary>
        /// <param name="d"></param>
        private void Set_table(DataTable d)
        {
            // When called from another thread, the call is repeated synchronously on the grid's
            // thread through Invoke.
            if (this.dataGridView_W.InvokeRequired)
            {
                SetGradViewCallback stcb = new SetGradViewCallback(Set_table);
                this.Invoke(stcb, new object[] { d });
            }
            else
            {
                if (d != null)
                {
                    dataGridView_W.DataSource = d;
                    dataGridView_W.Columns[0].Width = 130;
                    dataGridView_W.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
                    // Every byte column is 40 pixels wide, unsortable and limited to two
                    // characters, so each cell holds at most one hex byte.
                    for (int i = 1; i < d.Columns.Count; i++)
                    {
                        dataGridView_W.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                        dataGridView_W.Columns[i].Width = 40;
                        (dataGridView_W.Columns[i] as DataGridViewTextBoxColumn).MaxInputLength = 2;
                    }
                    // The label column is coloured like the header, frozen during horizontal
                    // scrolling and read-only, so only byte cells can be edited.
                    dataGridView_W.Columns[0].DefaultCellStyle.BackColor = Color.SandyBrown; //数据列表的背景颜色
                    dataGridView_W.Columns[0].Frozen = true;
                    dataGridView_W.Columns[0].ReadOnly = true;
                }
                else
                {
                    // With a null argument, the bound table is emptied and unbound only when the
                    // grid has more than one row.
                    if (dataGridView_W.Rows.Count > 1)
                    {
                        d = (DataTable)dataGridView_W.DataSource;
                        d.Rows.Clear();
                        d.Columns.Clear();
                        d = null;
                        dataGridView_W.DataSource = d;
                    }
                }
            }
        }

        /// <summary>
        /// 获取数据表格数据
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <returns></returns>
        private void GetDataTable(DataGridView dataGridView, out byte[] optionByts_DATA)
        {
            // Reads the bound table row by row across columns 1 to 8, skipping the label column.
            // Each row adds eight bytes to the result.
            DataTable datatable = (DataTable)dataGridView.DataSource;
            ArrayList aList = new ArrayList();
            int col_len = datatable.Columns.Count, row_Len = datatable.Rows.Count;
            List<byte> tlist = new List<byte>();
            for (int i = 0; i < row_Len; i++)
            {
                for (int j = 1; j < col_len; j++)
                {
                    // A blank cell becomes 0xFF; otherwise the text is parsed as hex. For example,
                    // cells "1A" and "" give 0x1A and 0xFF. byte.Parse throws FormatException on
                    // text that is not hex.
                    if (datatable.Rows[i][j].ToString().Length == 0)
                    {
                        tlist.Add((byte)0xFF);
                    }
                    else
                        tlist.Add(byte.Parse(datatable.Rows[i][j].ToString(), System.Globalization.NumberStyles.HexNumber));
                }
            }
            // Padding cells count too, so 20 data bytes come back as 24 with the last four set to
            // 0xFF.
            optionByts_DATA = tlist.ToArray();
        }

        private void dataGridView_W_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editing control is a text box for these text columns. Its whole text is selected
            // so typing replaces the old byte.
            m_DGVTxt = ((DataGridViewTextBoxEditingControl)e.Control);
            m_DGVTxt.SelectAll();
            m_DGVTxt.KeyPress += new KeyPressEventHandler(textBoxAddr_Read_KeyPress);
        }

        private void textBoxAddr_Read_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys are upper-cased and kept only if they are a hex digit or backspace. For
            // example, 'a' becomes 'A' and is accepted, while 'g' becomes 'G' and is swallowed by
            // setting Handled.
            e.Handled = "0123456789ABCDEFabcdef\b".IndexOf(char.ToUpper(e.KeyChar)) < 0;
        }

        private void button_Reset_Click(object sender, EventArgs e)
        {
            // Refills the grid from the series' template buffer. The data object's DATA bytes are
            // not touched until Apply or Save copies the grid back.
            byte[] UserDataarr = CUserSystemData.GetUserSystemData_UserDataTmpBuffer(m_MCUSerials);
            InitDataTable(dataGridView_W, UserDataarr, header0);
        }

        /// <summary>
        /// 用户数据导入文件操作。
        /// 导入bin文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_LoadUDBin_Click(object sender, EventArgs e)
        {
            string FilePath = string.Empty;
            OpenFileDialog theDialog = new OpenFileDialog();
            theDialog.Filter = "Bin Files(*.bin)|*.bin";
            if (theDialog.ShowDialog(this) == DialogResult.OK)
            {
                FilePath = theDialog.FileName;
            }
            else
                return;

            // The extension test uses the last three characters of the upper-cased path, so
            // "data.Bin" passes and "data.txt" is rejected.
            string filetype = FilePath.ToUpper();
            if (filetype.Substring(filetype.Length - 3, 3) != "BIN")
            {
                MessageBox.Show(CInfoStringName.GetInfoString("File_Format_Error_Info")
                       , CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The template buffer sets how many bytes are taken. For example, a 10-byte file into
            // a 16-byte template overwrites bytes 0 to 9 and keeps the template's bytes 10 to 15.
            // A 40-byte file supplies only its first 16 bytes.
            byte[] UserDataarr = CUserSystemData.GetUserSystemData_UserDataTmpBuffer(m_MCUSerials);
            FileStream fs;
            BinaryReader br;
            fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
            br = new BinaryReader(fs);
            // The file length decides how far to read. Taking the smaller of file and buffer
            // length keeps ReadByte from running past either end.
            int row = (int)fs.Length, bin_Len;

            if (row < UserDataarr.Length)
                bin_Len = row;
            else
                bin_Len = UserDataarr.Length;
            for (int i = 0; i < bin_Len; i++)
            {
                UserDataarr[i] = br.ReadByte();
            }
            br.Close();
            fs.Close();
            InitDataTable(dataGridView_W, UserDataarr, header0);
        }

        /// <summary>
        /// 用户数据另存为文件操作。
        /// 导出bin文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_SaveUDBin_Click(object sender, EventArgs e)
        {
            string FilePath = string.Empty;
            SaveFileDialog theDialog = new SaveFileDialog();
            theDialog.Filter = "Bin Files(*.bin)|*.bin";
            theDialog.DefaultExt = "bin";
            theDialog.RestoreDirectory = true;
            theDialog.FileName = "UserSystemData UserData";
            if (theDialog.ShowDialog(this) == DialogResult.OK)
            {
                FilePath = theDialog.FileName;
            }
            else
                return;

            byte[] userdata = null;
            // The grid may return more bytes than the series uses, because of padding cells. The
            // loop below stops at whichever limit comes first.
            GetDataTable(this.dataGridView_W, out userdata);
            int datarow = CUserSystemData.GetUserSystemData_UserDataLength(m_MCUSerials);
            FileStream fs;
            BinaryWriter bw;
            // FileMode.Create replaces an existing file, so the saved file holds exactly the bytes
            // written here.
            fs = new FileStream(FilePath, FileMode.Create);
            bw = new BinaryWriter(fs);
            for (int i = 0; i < datarow && i < userdata.Length; i++)
            {
                bw.Write(userdata[i]);
            }
            bw.Close();
            fs.Close();
        }

        #endregion

        #region 启动配置

        private void EPP_4Bytes_DisplayControl()
        {
            // Shows EPP boxes 0 to 3 and their label, and hides boxes 4 to 7 and their label. This
            // matches the four bytes the EPP methods fill on series other than F435/F437.
            label6.Visible = true;
            textBoxEPP0.Visible = true;
            textBoxEPP1.Visible = true;
            textBoxEPP2.Visible = true;
            textBoxEPP3.Visible = true;

            label5.Visible = false;
            textBoxEPP4.Visible = false;
            textBoxEPP5.Visible = false;
            textBoxEPP6.Visible = false;
            textBoxEPP7.Visible = false;
        }

        private void EPP_20Bytes_DisplayControl()
        {
            // Shows both groups of four EPP boxes for F435/F437, which fill EPP bytes 0 to 7.
            label6.Visible = true;
            textBoxEPP0.Visible = true;
            textBoxEPP1.Visible = true;
            textBoxEPP2.Visible = true;
            textBoxEPP3.Visible = true;

            label5.Visible = true;
            textBoxEPP4.Visible = true;
            textBoxEPP5.Visible = true;
            textBoxEPP6.Visible = true;
            textBoxEPP7.Visible = true;
        }

        private void comboBox_EOPB0_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (m_obUserSystemData != null)
            {
                switch (m_MCUSerials)
                {
                    case MCUSERIALS.AT32F435:
                    case MCUSERIALS.AT32F437:
                        // Above 256 KB, index n writes 0xF8 + n for n from 0 to 5. For example,
                        // index 2 writes 0xFA, whose low bits 2 make InitEOPB0 select index 2
                        // again.
                        if (m_flashSize > 256 * 1024)
                        {
                            switch (comboBox_EOPB0.SelectedIndex)
                            {
                                case 0:
                                    m_obUserSystemData.SetEOPB0(0xF8);
                                    break;
                                case 1:
                                    m_obUserSystemData.SetEOPB0(0xF9);
                                    break;
                                case 2:
                                    m_obUserSystemData.SetEOPB0(0xFA);
                                    break;
                                case 3:
                                    m_obUserSystemData.SetEOPB0(0xFB);
                                    break;
                                case 4:
                                    m_obUserSystemData.SetEOPB0(0xFC);
                                    break;
                                case 5:
                                    m_obUserSystemData.SetEOPB0(0xFD);
                                    break;
                                case 6:
                                    // For index 6, a stored byte whose low bits are already 6 or 7
                                    // is kept unchanged. Any other stored byte is replaced by
                                    // 0xFF, whose low bits are 7.
                                    if (((m_EOPB0_Value & 0x7) != 0x6) && ((m_EOPB0_Value & 0x7) != 0x7))
                                        m_obUserSystemData.SetEOPB0(0xFF);
                                    else
                                        m_obUserSystemData.SetEOPB0(m_EOPB0_Value);
                                    break;
                                default:
                                    m_obUserSystemData.SetEOPB0(0xFF);
                                    break;
                            }
                        }
                        else
                        {
                            // At 256 KB or less, index 0 writes 0xFC and index 1 writes 0xFD.
                            // Index 2 keeps a stored byte with low bits 2 or 3, and otherwise
                            // writes 0xFF.
                            switch (comboBox_EOPB0.SelectedIndex)
                            {
                                case 0:
                                    m_obUserSystemData.SetEOPB0(0xFC);
                                    break;
                                case 1:
                                    m_obUserSystemData.SetEOPB0(0xFD);
                                    break;
                                case 2:
                                    if (((m_EOPB0_Value & 0x3) != 0x2) && ((m_EOPB0_Value & 0x3) != 0x3))
                                        m_obUserSystemData.SetEOPB0(0xFF);
                                    else
                                        m_obUserSystemData.SetEOPB0(m_EOPB0_Value);
                                    break;
                                default:
                                    m_obUserSystemData.SetEOPB0(0xFF);
                                    break;
                            }
                        }
                        break;
                    case MCUSERIALS.AT32F403_1:
                    case MCUSERIALS.AT32F403_2:
                    case MCUSERIALS.AT32F403A:
                    case MCUSERIALS.AT32F407:
                    case MCUSERIALS.AT32A403A:
                        // The F403 group writes 0xFE for index 0 and 0xFF for index 1. These match
                        // InitEOPB0, which selects index 1 only for an exact 0xFF.
                        if (comboBox_EOPB0.SelectedIndex == 0)
                        {
                            m_obUserSystemData.SetEOPB0(0xFE);
                        }
                        else if (comboBox_EOPB0.SelectedIndex == 1)
                        {
                            m_obUserSystemData.SetEOPB0(0xFF);
                        }
                        break;
                    case MCUSERIALS.AT32F413:
                        // The F413 mapping depends on the mask version. Version 0 writes 0xFC,
                        // 0xFD and 0xFF for indices 0 to 2; other versions write 0xFE, 0xFF and
                        // 0xFD. Each value decodes back to the same index in InitEOPB0.
                        if (m_413MCUMashVersion == 0)
                        {
                            if (comboBox_EOPB0.SelectedIndex == 0)
                            {
                                m_obUserSystemData.SetEOPB0(0xFC);
                            }
                            else if (comboBox_EOPB0.SelectedIndex == 1)
                            {
                                m_obUserSystemData.SetEOPB0(0xFD);
                            }
                            else if (comboBox_EOPB0.SelectedIndex == 2)
                            {
                                m_obUserSystemData.SetEOPB0(0xFF);
                            }
                        }
                        else
                        {
                            if (comboBox_EOPB0.SelectedIndex == 0)
                            {
                                m_obUserSystemData.SetEOPB0(0xFE);
                            }
                            else if (comboBox_EOPB0.SelectedIndex == 1)
                            {
                                m_obUserSystemData.SetEOPB0(0xFF);
                            }
                            else if (comboBox_EOPB0.SelectedIndex == 2)
                            {
                                m_obUserSystemData.SetEOPB0(0xFD);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void checkBox_nBOOT0_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_obUserSystemData != null)
            {
                // All three USER1 controls are read together on each change. SetUSER1 rebuilds the
                // whole second byte rather than a single bit, and the result is shown in
                // textBoxUSER1.
                if ((m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
                {
                    m_obUserSystemData.SetUSER1(checkBox_nBOOT0_SW.Checked, checkBox_nBOOT0.Checked, (byte)comboBox_NRST_MODE.SelectedIndex);
                }
            }
            textBoxUSER1.Text = m_obUserSystemData.SSB1.ToString("X2");
        }

        private void checkBox_nBOOT0_SW_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_obUserSystemData != null)
            {
                if ((m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
                {                    
                        m_obUserSystemData.SetUSER1(checkBox_nBOOT0_SW.Checked, checkBox_nBOOT0.Checked, (byte)comboBox_NRST_MODE.SelectedIndex);
                }
            }
            textBoxUSER1.Text = m_obUserSystemData.SSB1.ToString("X2");

        }

        private void checkBoxBootPerEn1_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_obUserSystemData != null)
            {
                // Only F455, F456 and F457 apply the seven USART, USB and I2C enable boxes. For
                // any series with a data object, the first enable byte is still shown afterwards.
                if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
                {
                    m_obUserSystemData.SetBootPerEn1(checkBox_USART1_EN.Checked, checkBox_USART2_EN.Checked, checkBox_USART3_EN.Checked,
                        checkBox_USB_EN.Checked, checkBox_I2C1_EN.Checked, checkBox_I2C2_EN.Checked, checkBox_I2C3_EN.Checked);
                }
                textBox_BootEn1.Text = m_obUserSystemData.BOOT_EN1.ToString("X2");
            }
        }

        private void checkBoxBootPerEn2_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_obUserSystemData != null)
            {
                // The CAN1, CAN2, SPI1 and SPI2 boxes feed the second enable byte through
                // SetBootPerEn2, and the result is shown afterwards.
                if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
                {
                    m_obUserSystemData.SetBootPerEn2(checkBox_CAN1_EN.Checked, checkBox_CAN2_EN.Checked,
                        checkBox_SPI1_EN.Checked, checkBox_SPI2_EN.Checked);
                }
                textBox_BootEn2.Text = m_obUserSystemData.BOOT_EN2.ToString("X2");
            }
        }

        private void comboBox_NRST_MODE_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (m_obUserSystemData != null)
            {
                if ((m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
                {
                    // A committed NRST mode change rebuilds the second byte together with the two
                    // nBOOT0 boxes' current states.
                    m_obUserSystemData.SetUSER1(checkBox_nBOOT0_SW.Checked, checkBox_nBOOT0.Checked, (byte)comboBox_NRST_MODE.SelectedIndex);
                }
            }
            textBoxUSER1.Text = m_obUserSystemData.SSB1.ToString("X2");
        }

        private void setBootConfigurationStat(bool flag)
        {
            // Turning boot configuration on writes keys 0x4B and 0x5C, enables the eleven
            // peripheral boxes and loads their ticks from the object's decoded flags. Turning it
            // off writes 0xFF to both keys.
            byte BootKey1 = 0xFF;
            byte BootKey2 = 0xFF;
            if (flag)
            {
                BootKey1 = 0x4B;
                BootKey2 = 0x5C;
                m_obUserSystemData.SetBootKey(BootKey1, BootKey2);
                textBox_BootKey1.Text = BootKey1.ToString("X2");
                textBox_BootKey2.Text = BootKey2.ToString("X2");
                checkBox_USART1_EN.Enabled = true;
                checkBox_USART2_EN.Enabled = true;
                checkBox_USART3_EN.Enabled = true;
                checkBox_USB_EN.Enabled = true;
                checkBox_I2C1_EN.Enabled = true;
                checkBox_I2C2_EN.Enabled = true;
                checkBox_I2C3_EN.Enabled = true;
                checkBox_CAN1_EN.Enabled = true;
                checkBox_CAN2_EN.Enabled = true;
                checkBox_SPI1_EN.Enabled = true;
                checkBox_SPI2_EN.Enabled = true;

                textBox_BootEn1.Text = m_obUserSystemData.BOOT_EN1.ToString("X2");
                checkBox_USART1_EN.Checked = m_obUserSystemData.m_BnUSART1_EN;
                checkBox_USART2_EN.Checked = m_obUserSystemData.m_BnUSART2_EN;
                checkBox_USART3_EN.Checked = m_obUserSystemData.m_BnUSART3_EN;
                checkBox_USB_EN.Checked = m_obUserSystemData.m_BnUSB_EN;
                checkBox_I2C1_EN.Checked = m_obUserSystemData.m_BnI2C1_EN;
                checkBox_I2C2_EN.Checked = m_obUserSystemData.m_BnI2C2_EN;
                checkBox_I2C3_EN.Checked = m_obUserSystemData.m_BnI2C3_EN;

                textBox_BootEn2.Text = m_obUserSystemData.BOOT_EN2.ToString("X2");
                checkBox_CAN1_EN.Checked = m_obUserSystemData.m_BnCAN1_EN;
                checkBox_CAN2_EN.Checked = m_obUserSystemData.m_BnCAN2_EN;
                checkBox_SPI1_EN.Checked = m_obUserSystemData.m_BnSPI1_EN;
                checkBox_SPI2_EN.Checked = m_obUserSystemData.m_BnSPI2_EN;
            }
            else
            {
                BootKey1 = 0xFF;
                BootKey2 = 0xFF;
                m_obUserSystemData.SetBootKey(BootKey1, BootKey2);
                textBox_BootKey1.Text = BootKey1.ToString("X2");
                textBox_BootKey2.Text = BootKey2.ToString("X2");
                // In the off state, every peripheral enable flag is forced on in the object and in
                // the boxes before the boxes are disabled. The two enable bytes shown are
                // recomputed from those flags.
                m_obUserSystemData.SetBootPerEn1(true, true, true, true, true, true, true);
                m_obUserSystemData.SetBootPerEn2(true, true, true, true);
                checkBox_USART1_EN.Checked = true;
                checkBox_USART2_EN.Checked = true;
                checkBox_USART3_EN.Checked = true;
                checkBox_USB_EN.Checked = true;
                checkBox_I2C1_EN.Checked = true;
                checkBox_I2C2_EN.Checked = true;
                checkBox_I2C3_EN.Checked = true;
                checkBox_CAN1_EN.Checked = true;
                checkBox_CAN2_EN.Checked = true;
                checkBox_SPI1_EN.Checked = true;
                checkBox_SPI2_EN.Checked = true;
                textBox_BootEn1.Text = m_obUserSystemData.BOOT_EN1.ToString("X2");
                textBox_BootEn2.Text = m_obUserSystemData.BOOT_EN2.ToString("X2");

                checkBox_USART1_EN.Enabled = false;
                checkBox_USART2_EN.Enabled = false;
                checkBox_USART3_EN.Enabled = false;
                checkBox_USB_EN.Enabled = false;
                checkBox_I2C1_EN.Enabled = false;
                checkBox_I2C2_EN.Enabled = false;
                checkBox_I2C3_EN.Enabled = false;
                checkBox_CAN1_EN.Enabled = false;
                checkBox_CAN2_EN.Enabled = false;
                checkBox_SPI1_EN.Enabled = false;
                checkBox_SPI2_EN.Enabled = false;
            }
        }

        private void comboBox_BootPerEnable_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (m_obUserSystemData != null)
            {
                // The combo only changes the configuration on F455, F456 and F457. Index 1 turns
                // it on and any other index turns it off.
                if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
                {
                    if (comboBox_BootPerEnable.SelectedIndex == 1)
                    {
                        setBootConfigurationStat(true);
                    }
                    else
                    {
                        setBootConfigurationStat(false);
                    }
                }
            }
        }
        #endregion

    }
}
