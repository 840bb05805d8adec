/*
 * Provides the firmware-download options dialog. The constructor keeps the form inside the primary
 * screen's working area and, for the zh-CN language, shifts the slib password controls left.
 * InitComponent copies the stored ShareParameter settings into the controls, then enables or
 * disables option groups according to the connection state (BLE only, MCU only, or MCU plus BLE)
 * and the in*Flag region fields. InitSlib and UpdataSlibFlag decide from link type, connection
 * state and device series whether the slib panel applies; InitSlib also queries the target through
 * m_CLinkInterface, so the interface passed to the constructor must be live before it runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// 固件下载界面
    /// </summary>
    public partial class DownLoadForm : Form
    {
        //UserSystemData文件路径显示最大长度
        private const int
        UserSystemData_PATH_MAXLEN = 58;

        /// <summary>
        /// (窗口接口)CLinkInterface指针
        /// </summary>
        private CLinkInterface m_CLinkInterface;
        private int m_SlibStaus = 0;
        private int m_SlibRemainTimes = 0;

        public bool m_CancelFlag = false;    //flag for cancel button
        public bool m_DownloadFlag = false;  //flag for whether downloaded 

        /// <summary>
        /// flag for set whether erase bootloader before download.1:yes,2:no
        /// </summary>
        public int m_EraseFlag;

        /// <summary>
        /// flag for set whether erase bootloader of AT32F415 BLE MCU before download.1:yes,2:no
        /// </summary>
        public int m_EraseBLEFlag;

        /// <summary>
        /// true,aterbootloader download use BLE FAP,else ohter
        /// </summary>
        public bool m_EnableBLEFAPFlag;

        /// <summary>
        /// true,aterbootloader download need disable BLE FAP,else ohter
        /// </summary>
        public bool m_DisableBLEFAPFlag;

        /// <summary>
        /// flag for set whether verifity after download
        /// </summary>
        public bool m_VerifyFlag;

        /// <summary>
        /// flag for set whether write SN after download.1:yes,0:no
        /// </summary>
        public bool m_WriteSNFlag;

        /// <summary>
        /// flag for set whether write Mac after download.1:yes,0:no
        /// </summary>
        public bool m_WriteMacFlag;

        /// <summary>
        /// flag for set whether write Option Bytes after download.1:yes,0:no
        /// </summary>
        public bool m_WriteOPTFlag;
       
        /// <summary>
        /// if true,FAP will be enable after download.
        /// </summary>
        public bool m_EnableFAPFlag;

        /// <summary>
        /// level of FAP to enable
        /// </summary>
        public int m_EnableFAPLevel;

        /// <summary>
        /// flag for bottom area free
        /// </summary>
        public bool m_BottomFreeFlag;

        /// <summary>
        /// path for optin file.
        /// </summary>
        public string m_OPTFilePath;

        /// <summary>
        /// address of write ser number after download
        /// </summary>
        public string m_SNAddress;

        /// <summary>
        /// value of write ser number after download
        /// </summary>
        public string m_SNValue;

        /// <summary>
        /// step value of write ser number after download
        /// </summary>
        public string m_SNStep;

        /// <summary>
        /// flag for if true,reset MCu and run new app.
        /// </summary>
        public bool m_ResetRun;

        /// <summary>
        /// flag for if true,disable FAP after verification or download
        /// </summary>
        public bool m_DisableFAPFlag;

        /// <summary>
        /// flag for if true,disable slib after verification or download
        /// </summary>
        private bool m_DisableSlibFlag;

        /// <summary>
        /// flag for if true,enable slib after verification or download
        /// </summary>
        private bool m_EnableSlibFlag;

        /// <summary>
        /// password for disable slib
        /// </summary>
        private string m_DisablePassword;

        /// <summary>
        /// password for enable slib
        /// </summary>
        private string m_EnablePassword;

        /// <summary>
        /// start sector for slib
        /// </summary>
        private int m_SlibPos;
        private int m_SlibStartSector;
        private int m_SlibStartDataSector;
        private int m_SlibEndSector;

        /// <summary>
        /// flag for bottom area free time
        /// </summary>
        public uint m_ButtomFreeWaitTime;

        /// <summary>
        /// current boradband link info
        /// </summary>
        private string m_ATLinkInfo;

        /// <summary>
        /// current target info
        /// </summary>
        private string m_TargetInfo;

        /// <summary>
        /// current ble link info
        /// </summary>
        private string m_BLEInfo;


        /// <summary>
        /// flag for is in system memery or not
        /// </summary>
        private bool inFlashFlag = false;
        /// <summary>
        /// flag for is in spim memery or not
        /// </summary>
        private bool inSPIMFlag = false;
        /// <summary>
        /// flag for is in sys memery or not
        /// </summary>
        private bool inSYSFlag = false;

        /// <summary>
        /// Read by OptionsEnableControl. When the connection is neither BLE only nor MCU only, this
        /// flag alone decides whether the BLE group box is enabled.
        /// </summary>
        private bool inBLEFlag = false;

        /// <summary>
        /// One of the four region flags (flash, SYS, SPIM, QSPI). If any of them is true,
        /// OptionsEnableControl enables the erase option label and combo box.
        /// </summary>
        private bool inQSPIFlag = false;

        /// <summary>
        /// MAC地址
        /// </summary>
        public string m_MacAddress;

        /// <summary>
        /// (16进制格式值)MAC初始值
        /// </summary>
        public string m_MacValue;

        /// <summary>
        /// flag for mac auto increase
        /// </summary>
        public bool m_macAutoIncrease;

        /// <summary>
        /// OptionBytes填充数据
        /// </summary>
        private byte[] m_UserSystemData = new byte[2048];

        /// <summary>
        /// Each event below uses the delegate with the same trailing digit. For example,
        /// ShowResultEvent3 takes an erase flag and returns a byte, and ShowResultEvent6 passes
        /// three strings.
        /// </summary>
        public delegate byte ShowResultDelegate3(int eraseFlag);
        public delegate bool ShowResultDelegate4();
        public delegate void ShowResultDelegate5(string str);
        public delegate void ShowResultDelegate6(string str1, string str2, string str3);
        public delegate void ShowResultDelegate7(int fileIndex);

        public event ShowResultDelegate3 ShowResultEvent3;

        public event ShowResultDelegate4 ShowResultEvent4;

        public event ShowResultDelegate5 ShowResultEvent5;

        public event ShowResultDelegate6 ShowResultEvent6;

        public event ShowResultDelegate7 ShowResultEvent7;

        /// <summary>
        /// Returns the current invocation list of ShowResultEvent5, which is null while nothing is
        /// subscribed. Code that invokes through this property has to allow for that null.
        /// </summary>
        private ShowResultDelegate5 m_ShowResultEvent { get { return ShowResultEvent5; } }

        /// <summary>
        /// Set by InitSlib and UpdataSlibFlag. When it is false after InitSlib's dispatch, every
        /// slib control is disabled and reset.
        /// </summary>
        private bool m_HaveSlibFlag = false;
        private bool m_HaveWriteMac = false;
        /// <summary>
        /// 生成可执行进程
        /// </summary>
        System.Diagnostics.Process p = new System.Diagnostics.Process();

        /// <summary>
        /// 时钟
        /// </summary>
        System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();

        private bool m_FAPMessageShowFlag = true;
        private bool m_FAPBLEMessageShowFlag = true;
        private bool m_FAPConflictMessageShowFlag = true;

        /// <summary>
        /// (界面构造)句柄，参数为CLINK通信接口
        /// </summary>
        public DownLoadForm(CLinkInterface LinkInterface)
        {
            // Must run first. The size clamping and the zh-CN position shifts below read the sizes
            // and locations that the designer sets here.
            InitializeComponent();
            //set main form position to current working area.
            int tempWidth = 0, tempHeight = 0;
            // WorkingArea leaves out the taskbar and docked bars, so the form is clamped to the
            // space a window can actually use.
            int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;

            //Start--界面使用像素排列，可能存在高分辨率计算机需要放大界面
            //imagine: resolution is 1024X768,border with title bar = 8/31,with out bar = 0
            if (this.Height > screenHeight)
            {
                // Example: a designer height of 900 on a 768-pixel working area becomes 768. A
                // form that already fits keeps its designer size.
                this.Height = screenHeight;
                tempHeight = 0;
            }
            if (this.Width > screenWidth)
            {
                this.Width = screenWidth;
                tempWidth = 0;
            }
            this.Width += tempWidth;
            this.Height += tempHeight;
            //End--界面使用像素排列，可能存在高分辨率计算机需要放大界面

            label_SlibPosInMCU.Enabled = false;
            // The slib position selector starts disabled. In the code here, only
            // InitSlib_MCU_TypeEflash enables it, and only when the target reports AP mode.
            comboBox_SlibPosInMCU.Enabled = false;

            // Stored before any method that talks to the target. SetComponentValue checks it for
            // null, but InitSlib, IsAT32F403BMCU and IsSysAPMode call it directly.
            m_CLinkInterface = LinkInterface;

            // For Chinese text, five slib controls move 30 pixels left while Y is unchanged.
            // Example: X = 200 becomes 170. This runs once per construction.
            if (ShareParameter.Language == "zh-CN")
            {
                int atX = textBox_SlibPassword_Enable.Location.X;
                int atY = textBox_SlibPassword_Enable.Location.Y;
                atX -= 30;
                textBox_SlibPassword_Enable.Location = new System.Drawing.Point(atX, atY);

                atX = textBox_SlibPassword_Disable.Location.X;
                atY = textBox_SlibPassword_Disable.Location.Y;
                atX -= 30;
                textBox_SlibPassword_Disable.Location = new System.Drawing.Point(atX, atY);

                atX = label_SlibPassword_Enable2.Location.X;
                atY = label_SlibPassword_Enable2.Location.Y;
                atX -= 30;

                label_SlibPassword_Enable2.Location = new System.Drawing.Point(atX, atY);

                atX = label_SlibPassword_Disable2.Location.X;
                atY = label_SlibPassword_Disable2.Location.Y;
                atX -= 30;
                label_SlibPassword_Disable2.Location = new System.Drawing.Point(atX, atY);

                atX = button_DisableSlib.Location.X;
                atY = button_DisableSlib.Location.Y;
                atX -= 30;
                button_DisableSlib.Location = new System.Drawing.Point(atX, atY);
            }
        }

        /// <summary>
        /// SetComponentValue runs first so the checkboxes hold the stored settings.
        /// OptionsEnableControl runs last because it reads cbox_writeUserSystemData.Checked,
        /// cbox_writeSN.Checked and the in*Flag fields to decide what to enable.
        /// </summary>
        public void InitComponent()
        {
            SetComponentValue();

                     UpdateDownloadPositionFlag();  

            EraseTypeSet();
            SetPersentProgress();
            SetOprationInfo(string.Empty);
            checkBox_runCanBeEnable();
            OptionsEnableControl();
        }

        /// <summary>
        /// 设置组件的值，使一致
        /// </summary>
        public void SetComponentValue()
        {
            // Cancel is disabled every time the stored values are reloaded into the form.
            btn_Cancel.Enabled = false;

            //用户域数据
            if (ShareParameter.DownloadUserSystemDataFlag == 0)
            {
                cbox_writeUserSystemData.Checked = false;
            }
            else
            {
                cbox_writeUserSystemData.Checked = true;
            }
            // The stored path is passed with the 58-character limit, and the text box shows
            // whatever FilePathLengthProcess returns for it.
            txt_UserSystemDataFile.Text = FilePathLengthProcess(ShareParameter.DownloadUserSystemDataFilePath, UserSystemData_PATH_MAXLEN);
            // Setting Checked raises CheckedChanged only when the value actually changes. Calling
            // the handler directly applies the dependent enable state even when the stored value
            // matches the current one.
            cbox_writeUserSystemData_CheckedChanged(null, null);

            //密钥操作
            if (ShareParameter.DownloadVerifyFlag == 0)
            {
                // With verification off, the key controls are disabled. With it on,
                // InitEncryptionKeyForVefiry is called instead before the box is checked.
                EnableENCKeyControl(false);
                cbox_verification.Checked = false;
            }
            else
            {
                InitEncryptionKeyForVefiry();
                cbox_verification.Checked = true;
            }

            //序列号值
            if (ShareParameter.DownloadSNFlag == 0)
            {
                cbox_writeSN.Checked = false;
            }
            else
            {
                cbox_writeSN.Checked = true;
            }
            // Called directly for the same reason as the user system data handler: an unchanged
            // Checked value raises no event.
            cbox_writeSN_CheckedChanged(null, null);

            // X8 gives eight uppercase hex digits, padded with zeros. Example: 0x1000 is shown as
            // 00001000. The step and last number use the same format.
            textBox_SNAddr.Text = ShareParameter.DownloadSNAddr.ToString("X8");
            textBox_SNStep.Text = ShareParameter.DownloadSNStep.ToString("X8");
            textBox_SNNum.Text = ShareParameter.DownloadSNLastNum.ToString("X8");

            //MAC
            if (ShareParameter.DownloadMacFlag == 0)
            {
                cbox_writeMac.Checked = false;
            }
            else
            {
                cbox_writeMac.Checked = true;
            }
            cbox_writeMac_CheckedChanged(null, null);

            // The MAC write address uses the same eight-digit hex format as the SN address.
            textBox_MacAddr.Text = ShareParameter.DownloadMacAddr.ToString("X8");
            cbox_AutoIncrease.Checked = ShareParameter.DownloadMacAutoIncrease;

            //限制MAC地址内容
            string[] macLastValue = new string[6];
            byte atTempByte;
            int atTempValue;
            // Unpacks the low 48 bits of DownloadMacLastValue into six hex byte strings, most
            // significant first, because index 0 (the lowest byte) lands in slot 5. Example:
            // 0xA1B2C3D4E5F6 gives A1, B2, C3, D4, E5, F6. Bits above 48 are dropped.
            for (int atIndex = 0; atIndex < 6; atIndex++)
            {
                atTempByte = (Byte)((ShareParameter.DownloadMacLastValue >> (8 * atIndex)) & 0xFFL);
                macLastValue[5 - atIndex] = atTempByte.ToString("X2");
            }
            if ((from str in macLastValue select str).Count() == 6)
            {
                // Each two-digit string is parsed back as hex through ShareParameter.IntParse and
                // written with X2. Mac1 therefore receives the most significant byte and Mac6 the
                // least, and atTempValue ends up holding the last byte.
                textBox_Mac1.Text = (atTempValue = (ShareParameter.IntParse(macLastValue[0], NumberStyles.HexNumber))).ToString("X2");
                textBox_Mac2.Text = (atTempValue = (ShareParameter.IntParse(macLastValue[1], NumberStyles.HexNumber))).ToString("X2");
                textBox_Mac3.Text = (atTempValue = (ShareParameter.IntParse(macLastValue[2], NumberStyles.HexNumber))).ToString("X2");
                textBox_Mac4.Text = (atTempValue = (ShareParameter.IntParse(macLastValue[3], NumberStyles.HexNumber))).ToString("X2");
                textBox_Mac5.Text = (atTempValue = (ShareParameter.IntParse(macLastValue[4], NumberStyles.HexNumber))).ToString("X2");
                textBox_Mac6.Text = (atTempValue = (ShareParameter.IntParse(macLastValue[5], NumberStyles.HexNumber))).ToString("X2");
            }

            //run app
            if (ShareParameter.DownloadResetRunFlag == 0)
            {
                // Only a stored value of exactly 1 checks Run. Zero and any other value, handled
                // by the last branch, leave it unchecked.
                checkBox_run.Checked = false;
            }
            else if (ShareParameter.DownloadResetRunFlag == 1)
            {
                checkBox_run.Checked = true;
            }
            else
            {
                checkBox_run.Checked = false;
            }

            //底层区域加密
            if (ShareParameter.DownloadButtomFree == 0)
                checkBox_BottomFree.Checked = false;
            else
                checkBox_BottomFree.Checked = true;
            // Called directly so the controls that depend on the bottom-free box follow the stored
            // value even when Checked did not change.
            checkBox_BottomFree_CheckedChanged(null, null);

            // The stored wait time is used directly as an item index, unlike the FAP level below,
            // which falls back to 0. It must therefore be a valid index or -1, because ComboBox
            // throws ArgumentOutOfRangeException for other values.
            comboBox_ButtomFreeWaitTime.SelectedIndex = ShareParameter.ButtomFreeWaitTime;

            //关闭FAP加密
            if (ShareParameter.DownloadDisableFAP == 0)
                checkBoxDisableFAP.Checked = false;
            else
                checkBoxDisableFAP.Checked = true;

            //使能FAP加密
            if (ShareParameter.DownloadEnableFAP == 0)
                cbox_EnableFAP.Checked = false;
            else
                cbox_EnableFAP.Checked = true;

            //使能FAP加密等级
            if (ShareParameter.DownloadEnableFAPLevel < comboBox_FAPLevel.Items.Count)
                comboBox_FAPLevel.SelectedIndex = ShareParameter.DownloadEnableFAPLevel;
            else
                comboBox_FAPLevel.SelectedIndex = 0;

            // Without a link interface, the link-dependent enabling and BLE group visibility below
            // are skipped. A UART link disables the bottom-free option and its wait time; every
            // other link type enables them.
            if (m_CLinkInterface != null)
            {
                if (m_CLinkInterface.GetLinkType() == (byte)CLinkLinkType.ENUM_LINK_TYPE_UART) //Link type is COM
                {
                    checkBox_BottomFree.Enabled = false;
                    label1_ButtoFfreeWaitTime.Enabled = false;
                    comboBox_ButtomFreeWaitTime.Enabled = false;
                }
                else                                                                       //other link type is not COM
                {
                    checkBox_BottomFree.Enabled = true;
                    label1_ButtoFfreeWaitTime.Enabled = true;
                    comboBox_ButtomFreeWaitTime.Enabled = true;
                }

                // The BLE group is visible only when a BLE device is connected, alone or together
                // with an MCU.
                if(ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED 
                || ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
                {
                    groupBox_BLE.Visible = true;
                }
                else
                {
                    groupBox_BLE.Visible = false;
                }
            }
            // Any nonzero stored value checks the corresponding slib box. Whether the box is
            // enabled is decided later by InitSlib and OptionsEnableControl.
            if (ShareParameter.DownloadDisableSlib == 0)
            {
                checkBox_DisableSlib.Checked = false;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
            }

            if (ShareParameter.DownloadEnableSlib == 0)
            {
                checkBox_EnableSlib.Checked = false;
            }
            else
            {
                checkBox_EnableSlib.Checked = true;
            }

            // The FAP level selector is shown only for device series that MCUHaveFAPLevel2
            // accepts. Its Enabled state is still set by OptionsEnableControl.
            if (ShareParameter.MCUHaveFAPLevel2(ShareParameter.AT32DeviceSerial))
            {
                comboBox_FAPLevel.Visible = true;
            }
            else
            {
                comboBox_FAPLevel.Visible = false;
            }
        }

        /// <summary>
        /// With BLE only, this disables the MCU-side options and enables the BLE group. Otherwise
        /// it re-enables them according to checkbox states and region flags. Both slib checkboxes
        /// are enabled unconditionally on that path, so calling this after InitSlib overrides
        /// InitSlib's disabling of them.
        /// </summary>
        public void OptionsEnableControl()
        {
            if(ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED)
            {
                label_EraseOptions.Enabled = false;
                comboBox_EraseOptions.Enabled = false;
                checkBox_DisableSlib.Enabled = false;
                checkBox_EnableSlib.Enabled = false;
                checkBoxDisableFAP.Enabled = false;
                cbox_EnableFAP.Enabled = false;
                comboBox_FAPLevel.Enabled = false;
                cbox_writeUserSystemData.Enabled = false;
                groupBox4.Enabled = false;
                cbox_writeSN.Enabled = false;
                // Passes false to WriteSNInit, just as the non-BLE path does when the SN box is
                // unchecked.
                WriteSNInit(false);
                checkBox_run.Enabled = false;
                groupBox_BLE.Enabled = true;
            }
            else
            {
                // Only the four memory-region flags count here. Example: if only inBLEFlag is
                // true, the erase options stay disabled.
                if (inFlashFlag ||inSYSFlag || inSPIMFlag ||inQSPIFlag)
                {
                    label_EraseOptions.Enabled = true;
                    comboBox_EraseOptions.Enabled = true;
                }
                else
                {
                    label_EraseOptions.Enabled = false;
                    comboBox_EraseOptions.Enabled = false;
                }

                checkBox_DisableSlib.Enabled = true;
                checkBox_EnableSlib.Enabled = true;

                checkBoxDisableFAP.Enabled = true;
                cbox_EnableFAP.Enabled = true;
                comboBox_FAPLevel.Enabled = true;

                cbox_writeUserSystemData.Enabled = true;
                // The user-system-data file group is enabled only while its checkbox is checked.
                if (cbox_writeUserSystemData.Checked)
                    groupBox4.Enabled = true;
                else
                    groupBox4.Enabled = false;

                cbox_writeSN.Enabled = true;
                if (cbox_writeSN.Checked)
                    WriteSNInit(true);
                else
                    WriteSNInit(false);

                // On this path, checkBox_runCanBeEnable decides whether Run is enabled. The
                // BLE-only path above always disables it.
                checkBox_runCanBeEnable();

                // An MCU-only connection always disables the BLE group. Any other state reaching
                // this point, such as MCU plus BLE, defers to inBLEFlag.
                if(ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)//no ble
                {
                    groupBox_BLE.Enabled = false;
                }
                else
                {
                    if(inBLEFlag)
                    {
                        groupBox_BLE.Enabled = true;
                    }
                    else
                    {
                        groupBox_BLE.Enabled = false;
                    }
                }
               
            }
        }
       /// <summary>
       /// Applies only to the AT32F403_2 series; every other series returns false. It reads the
       /// 12-byte UID and takes bits 4 to 6 of byte 9. Example: 0x9C shifts to 0x9, and masking
       /// with 7 gives 1, so the method returns true. A failed UID read sets the label to 0, which
       /// returns false.
       /// </summary>
       public bool IsAT32F403BMCU()
        {
            MCUSERIALS atDeviceSerial = ShareParameter.AT32DeviceSerial;
            if ((atDeviceSerial == MCUSERIALS.AT32F403_2) )
            {
                byte[] atUID = new byte[12];
                byte atChipLabel = 1;
                // A return code of 0 means the UID was read. Only then is atUID trusted.
                if (m_CLinkInterface.GetTargetDeviceUID(atUID, ShareParameter.AT32DeviceSerial) == 0)
                {
                    atChipLabel = (byte)((atUID[9] >> 4) & 0x7);
                }
                else
                    atChipLabel = 0;
                if (atChipLabel == 1)
                {
                    return true;
                }
                else
                    return false;

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the AT32F403A sector set, reads the slib status, and then enables the whole slib
        /// panel. The position selector is forced to its first entry and locked, and the
        /// remaining-count labels are shown.
        /// </summary>
        public void InitSlib_403A_407()
        {
            InitSlibSector(MCUSERIALS.AT32F403A);

            if (GetSlibStatus()==false)
            {
                // A failed status read only shows this error box. The method still goes on to
                // enable every slib control.
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null")
                                    , CInfoStringName.GetInfoString("Messagebox_Error_Info")
                                    , MessageBoxButtons.OK
                                    , MessageBoxIcon.Hand
                                    , MessageBoxDefaultButton.Button1
                                    , (MessageBoxOptions)0
                                   );
            }

            label_SlibCount1.Visible = true;
            label_SlibCount2.Visible = true;

            label_SlibPosInMCU.Enabled = false;
            comboBox_SlibPosInMCU.Enabled = false;
            // Requires the position combo box to hold at least one item, because index 0 is
            // selected unconditionally.
            comboBox_SlibPosInMCU.SelectedIndex = 0;

            label_SLibStatus.Enabled = true;
            label_SlibStatusInfo.Enabled = true;
            label_SlibCount1.Enabled = true;
            label_SlibCount2.Enabled = true;
            label_SlibPassword_Enable1.Enabled = true;
            label_SlibPassword_Enable2.Enabled = true;
            textBox_SlibPassword_Enable.Enabled = true;
            label_StartSector.Enabled = true;
            comboBox_StartSector.Enabled = true;
            label_StartDataSector.Enabled = true;
            comboBox_StartDataSector.Enabled = true;
            label_EndSector.Enabled = true;
            comboBox_EndSector.Enabled = true;
            button_DisableSlib.Enabled = true;
            checkBox_DisableSlib.Enabled = true;
            checkBox_EnableSlib.Enabled = true;
            label_SlibPassword_Disable1.Enabled = true;
            label_SlibPassword_Disable2.Enabled = true;
            textBox_SlibPassword_Disable.Enabled = true;
        }

        /// <summary>
        /// Same steps as InitSlib_403A_407, but with the AT32F413 sector set. InitSlib uses it only
        /// for the AT32F413 series.
        /// </summary>
        public void InitSlib_413()
        {

            InitSlibSector(MCUSERIALS.AT32F413);

            if (GetSlibStatus() == false)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null")
                                    , CInfoStringName.GetInfoString("Messagebox_Error_Info")
                                    , MessageBoxButtons.OK
                                    , MessageBoxIcon.Hand
                                    , MessageBoxDefaultButton.Button1
                                    , (MessageBoxOptions)0
                                   );
            }

            label_SlibCount1.Visible = true;
            label_SlibCount2.Visible = true;

            label_SlibPosInMCU.Enabled = false;
            comboBox_SlibPosInMCU.Enabled = false;
            comboBox_SlibPosInMCU.SelectedIndex = 0;

            label_SLibStatus.Enabled = true;
            label_SlibStatusInfo.Enabled = true;
            label_SlibCount1.Enabled = true;
            label_SlibCount2.Enabled = true;
            label_SlibPassword_Enable1.Enabled = true;
            label_SlibPassword_Enable2.Enabled = true;
            textBox_SlibPassword_Enable.Enabled = true;
            label_StartSector.Enabled = true;
            comboBox_StartSector.Enabled = true;
            label_StartDataSector.Enabled = true;
            comboBox_StartDataSector.Enabled = true;
            label_EndSector.Enabled = true;
            comboBox_EndSector.Enabled = true;
            button_DisableSlib.Enabled = true;
            checkBox_DisableSlib.Enabled = true;
            checkBox_EnableSlib.Enabled = true;
            label_SlibPassword_Disable1.Enabled = true;
            label_SlibPassword_Disable2.Enabled = true;
            textBox_SlibPassword_Disable.Enabled = true;
        }

        /// <summary>
        /// Returns true only when the query succeeds and reports mode 0x01. A failed query returns
        /// false and leaves ShareParameter.MCUIsAPMode unchanged; a successful query updates it
        /// either way.
        /// </summary>
        public bool IsSysAPMode()
        {
            byte atSysAPMode = 0;
            byte atResult = m_CLinkInterface.GetSysAPMode_Target(out atSysAPMode);
            // Any nonzero result code from the link is treated as a failed query.
            if (atResult != 0x00)
            {
                return false;
            }
            else
            {
                if (atSysAPMode == 0x01)
                {
                    ShareParameter.MCUIsAPMode = true;
                    return true;
                }
                else
                {
                    ShareParameter.MCUIsAPMode = false;
                    return false;
                }
                
            }
        }

        /// <summary>
        /// Used by InitSlib for the large group of newer series, and calls no InitSlibSector. The
        /// position selector is enabled only in AP mode and is not reset, so the sector combo boxes
        /// follow whatever position is already selected. The remaining-count labels are hidden.
        /// </summary>
        public void InitSlib_MCU_TypeEflash()
        {

            if (IsSysAPMode())
            {
                label_SlibPosInMCU.Enabled = true;
                comboBox_SlibPosInMCU.Enabled = true;
            }
            else
            {
                label_SlibPosInMCU.Enabled = false;
                comboBox_SlibPosInMCU.Enabled = false;
            }
            if (GetSlibStatus() == false)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null")
                                    , CInfoStringName.GetInfoString("Messagebox_Error_Info")
                                    , MessageBoxButtons.OK
                                    , MessageBoxIcon.Hand
                                    , MessageBoxDefaultButton.Button1
                                    , (MessageBoxOptions)0
                                   );
            }

            label_SlibCount1.Visible = false;
            label_SlibCount2.Visible = false;

            label_SLibStatus.Enabled = true;
            label_SlibStatusInfo.Enabled = true;
            label_SlibCount1.Enabled = true;
            label_SlibCount2.Enabled = true;
            label_SlibPassword_Enable1.Enabled = true;
            label_SlibPassword_Enable2.Enabled = true;
            textBox_SlibPassword_Enable.Enabled = true;
            label_SlibPassword_Disable1.Enabled = true;
            label_SlibPassword_Disable2.Enabled = true;
            textBox_SlibPassword_Disable.Enabled = true;

            label_StartSector.Enabled = true;
            label_StartDataSector.Enabled = true;
            label_EndSector.Enabled = true;

            // Position index 1 leaves only the start data sector editable. Any other index,
            // including -1, enables all three sector selectors.
            if (comboBox_SlibPosInMCU.SelectedIndex == 1)
            {
                comboBox_StartSector.Enabled = false;
                comboBox_StartDataSector.Enabled = true;
                comboBox_EndSector.Enabled = false;
            }
            else
            {
                comboBox_StartSector.Enabled = true;
                comboBox_StartDataSector.Enabled = true;
                comboBox_EndSector.Enabled = true;
            }
            
            button_DisableSlib.Enabled = true;
            checkBox_DisableSlib.Enabled = true;
            checkBox_EnableSlib.Enabled = true;
        }
        
        public void InitSlib_435_437()
        {
            InitSlibSector(MCUSERIALS.AT32F435);

            label_SlibPosInMCU.Enabled = false;
            comboBox_SlibPosInMCU.Enabled = false;
            // The position is fixed to the first entry before the status read, and the selector
            // stays locked for these series.
            comboBox_SlibPosInMCU.SelectedIndex = 0;

            if (GetSlibStatus() == false)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null")
                                    , CInfoStringName.GetInfoString("Messagebox_Error_Info")
                                    , MessageBoxButtons.OK
                                    , MessageBoxIcon.Hand
                                    , MessageBoxDefaultButton.Button1
                                    , (MessageBoxOptions)0
                                   );
            }

            // The remaining-count labels are hidden when the flash sector size is exactly 4096
            // bytes and shown for any other size, for example 2048.
            if (ShareParameter.FlashSectorSize == (1024 * 4))
            {
                label_SlibCount1.Visible = false;
                label_SlibCount2.Visible = false;
            }
            else
            {
                label_SlibCount1.Visible = true;
                label_SlibCount2.Visible = true;
            }

            label_SLibStatus.Enabled = true;
            label_SlibStatusInfo.Enabled = true;
            label_SlibCount1.Enabled = true;
            label_SlibCount2.Enabled = true;
            label_SlibPassword_Enable1.Enabled = true;
            label_SlibPassword_Enable2.Enabled = true;
            textBox_SlibPassword_Enable.Enabled = true;
            label_SlibPassword_Disable1.Enabled = true;
            label_SlibPassword_Disable2.Enabled = true;
            textBox_SlibPassword_Disable.Enabled = true;

            label_StartSector.Enabled = true;
            label_StartDataSector.Enabled = true;
            label_EndSector.Enabled = true;
            if (comboBox_SlibPosInMCU.SelectedIndex == 1)
            {
                comboBox_StartSector.Enabled = false;
                comboBox_StartDataSector.Enabled = true;
                comboBox_EndSector.Enabled = false;
            }
            else
            {
                comboBox_StartSector.Enabled = true;
                comboBox_StartDataSector.Enabled = true;
                comboBox_EndSector.Enabled = true;
            }
            button_DisableSlib.Enabled = true;
            checkBox_DisableSlib.Enabled = true;
            checkBox_EnableSlib.Enabled = true;
        }

        /// <summary>
        /// Slib applies only over a USB link. The device series then selects one of the per-series
        /// setups. When no setup applies, including AT32F403_1, AT32F403_2 and unlisted series,
        /// every slib control is disabled and reset.
        /// </summary>
        public void InitSlib()
        {

            // Every non-USB link type skips the per-series setup and falls through with slib
            // unavailable.
            if (m_CLinkInterface.GetLinkType() == (byte)CLinkLinkType.ENUM_LINK_TYPE_USB)
            {
                switch (ShareParameter.AT32DeviceSerial)
                {
                    case MCUSERIALS.AT32F403_1:
                    case MCUSERIALS.AT32F403_2:

                        m_HaveSlibFlag = false;

                        break;
                    case MCUSERIALS.AT32F413:
                        {
                            InitSlib_413();

                            m_HaveSlibFlag = true;
                        }
                        break;
                    case MCUSERIALS.AT32F403A:
                    case MCUSERIALS.AT32F407:
                    case MCUSERIALS.AT32A403A:
                        {
                            InitSlib_403A_407();

                            m_HaveSlibFlag = true;
                        }
                        break;
                    case MCUSERIALS.AT32F435:
                    case MCUSERIALS.AT32F437:
                        {
                            InitSlib_435_437();

                            m_HaveSlibFlag = true;
                        }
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
                        {
                            InitSlib_MCU_TypeEflash();

                            m_HaveSlibFlag = true;
                        }
                        break;
                    default:
                        m_HaveSlibFlag = false;
                        break;
                }
            }
            else
            {
                m_HaveSlibFlag = false;
            }

            if (m_HaveSlibFlag == false)
            {
                label_SlibPosInMCU.Enabled = false;
                comboBox_SlibPosInMCU.Enabled = false;
                label_SLibStatus.Enabled = false;
                label_SlibStatusInfo.Enabled = false;
                label_SlibCount1.Enabled = false;
                label_SlibCount2.Enabled = false;
                label_SlibPassword_Enable1.Enabled = false;
                label_SlibPassword_Enable2.Enabled = false;
                textBox_SlibPassword_Enable.Enabled = false;
                label_SlibPassword_Disable1.Enabled = false;
                label_SlibPassword_Disable2.Enabled = false;
                textBox_SlibPassword_Disable.Enabled = false;

                label_StartSector.Enabled = false;
                comboBox_StartSector.Enabled = false;
                label_StartDataSector.Enabled = false;
                comboBox_StartDataSector.Enabled = false;
                label_EndSector.Enabled = false;
                comboBox_EndSector.Enabled = false;
                button_DisableSlib.Enabled = false;
                checkBox_DisableSlib.Enabled = false;
                checkBox_EnableSlib.Enabled = false;

                // Resets the status and count texts to NA in black. It also clears all three
                // sector selections with -1, which ComboBox accepts as no selection.
                label_SlibStatusInfo.Text = "NA";
                label_SlibStatusInfo.ForeColor = System.Drawing.Color.Black;
                label_SlibCount2.Text = "NA";
                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }

        }

        /// <summary>
        /// The MAC tab is attached to the settings tab control only when a BLE device is connected.
        /// Setting Parent to null removes it from the tab control, so it can be attached again
        /// later.
        /// </summary>
        public void InitMac()
        {
            if(ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED 
                || ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
            {
                tabPage_Mac_Setting.Parent = tabControl_Setting;
            }
            else
            {
                tabPage_Mac_Setting.Parent = null;
            }
        }

        /// <summary>
        /// Decides slib availability from the connection state and series alone. It does not check
        /// the link type and does not touch any control. With BLE only or no connection, the flag
        /// is false; with an MCU connection, only AT32F403_1, AT32F403_2 and unlisted series give
        /// false.
        /// </summary>
        public void UpdataSlibFlag()
        {

            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED
                || ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
            {
                switch (ShareParameter.AT32DeviceSerial)
                {
                    case MCUSERIALS.AT32F403_1:
                    case MCUSERIALS.AT32F403_2:

                        m_HaveSlibFlag = false;

                        break;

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
                        {
                            m_HaveSlibFlag = true;
                        }
                        break;
                    default:
                        m_HaveSlibFlag = false;
                        break;
                }
            }
            else
                m_HaveSlibFlag = false;
        }

    }
}
