/*
 * Sets up the offline-programming settings form and then keeps it in step with the connected
 * device. The constructor fits the window to the primary screen and fills the combo boxes with
 * localized strings and with flash types from GetFlashTypeFromXml. InitDlg resets the controls,
 * reads the device's current settings and offline code-area layout through m_CLinkInterface, and
 * then starts a background thread. While the offline-download tab is selected, that thread polls
 * the device and hands off to OfflineDownloadTargetState or OfflineButtonFreeTargetState to show
 * progress, results and refreshed counts. The flag m_OfflineStateMonitorMode is shared by the form
 * and the thread, and clearing it stops both of the thread's polling loops.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Timers;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        //存储串口数据
        #region OfflineIspDefine
        public string m_DeviceSerils = string.Empty;                //当前设备的UID
        public List<FileInfo> m_listFileInfo = new List<FileInfo>();                          //各个文件的文件信息列表
        public List<byte> m_listFileStoragePos = new List<byte>();	                          //文件下载存储区域
        public List<CODE_PARA> m_listCodePara = new List<CODE_PARA>(); 	                  //下载文件配置参数
        public List<byte> m_listCodeStoragePos = new List<byte>();                            //代码区下载存储区域
        public List<string> m_listCodeFileName = new List<string>();                          //各个文件的文件名列表
        public List<CODE_PARA> m_listProjectPara = new List<CODE_PARA>(); 	                  //各个预编目标下载文件参数，用于保存用户文件配置设置
        public List<PROJECTEXTRAINFO> m_listProjectExtraPara = new List<PROJECTEXTRAINFO>();  //各个预编目标下载文件附加参数，用于保存用户文件配置设置
        /// <summary>
        /// Assigned from the device's code-area count in InitATLinkOfflineParam. The storage label
        /// there shows 16 MB divided by this count when the count is 1, 2, 4, 8 or 16.
        /// </summary>
        public byte m_codeCount = 0;                                                          //下载文件数（1、2、4、8），即构建的预编项目个数        
        /// <summary>
        /// One flag per data area, indexes 0 to 15. ResettingDataAreaStatus clears all sixteen.
        /// </summary>
        public bool[] m_DataAreaValidFlag = new bool[16];                                     //下载数据区的是否有效标志位
        public byte[] m_UserSystemData = null;                                                //用户系统数据
        public string m_strOptName = string.Empty;                                            //当前配置的选项字符串

        //共用参数定义
        public int BMaxNum = -1;                                                                //ATLink 批量模式最大数                
        public bool m_InATLinkSettingSector = true;                                             //处于ATLink设置界面
        private bool m_FAPMessageShowFlag = true;                                               //FAP弹出标志位
        private bool m_FAPConflictMessageShowFlag = true;                                       //FAP冲突用户确认
        private bool m_FAPBLEMessageShowFlag = true;                                            //BLE芯片FAP弹出提示标志位
        #endregion

        //新建离线烧录预编程工程参数
        public bool m_OfflineStateMonitorMode = false;                                          //离线状态监控模式
        public bool m_SendNewProjectMode = false;                                               //下载预编程配置文件模式
        public bool m_addProjectMode = true;                                                    //添加预编程工程模式
        public string m_partNo = string.Empty;                                                  //选择的MCU型号
        /// <summary>
        /// Holds the monitor thread started by InitDlg. The thread sets this back to null when its
        /// loop ends normally or when the button-free query fails.
        /// </summary>
        Thread newth = null;                                                                    //离线下载监控线程

        //全局变量参数
        public string m_CurrentProjectName = string.Empty;                                      //当前工程名
        /// <summary>
        /// Each of these caches the combo index that InitATLinkParam chose from a device reading. A
        /// value of -1 means the read failed or the value matched no list entry.
        /// </summary>
        public int m_SWSpeedSelectedIndex = -1;                                                 //SWD速度选择
        public int m_ResetModeSelectedIndex = -1;                                               //复位模式选择
        public int m_ButtomFreeWaitTimeSelectedIndex = -1;                                      //ButtomFree检测等待时间选择
        public int m_DownloadProjectSelectedIndex = -1;                                         //下载工程选择
        public int m_InputNumSelectedIndex = -1;                                                //输入个数选择
        public int m_OutputVoltageState = -1;                                                   //输出电压设置状态
        public ushort m_VoltageValue = 0;                                                       //输出电压值
        public byte m_VoltageLevel = 0;                                                         //输出电压等级值
        public int m_BLESPIRateSelectedIndex = -1;                                              //BLE芯片SPi下载速率选择
        public int m_MachiBurningEnable = 0;                                                    //机械臂烧录使能
        public int m_MachiBurningLevelType = 0;                                                 //机械臂烧录电平使能
        /// <summary>
        /// The start and busy times are in milliseconds. InitATLinkParam clamps them to the range
        /// 20 to 1000 and uses 20 as the default when a read fails.
        /// </summary>
        public int m_MachiBurningStartValue = 20;                                               //机械臂烧录起始时间
        public int m_MachiBurningBusyValue = 20;                                                //机械臂烧录忙时间
        public int m_BusserStateSelectedIndex = -1;                                             //蜂鸣器状态选择  
        public int m_USBToUsartStateSelectedIndex = -1;                                         //USB转串口设置选择
        public int m_BootModeSelectedIndex = -1;                                                //MCU启动模式选择
        public int m_BaudRateSelectedIndex = -1;                                                //BaudRate波特率选择  

        //FlashInfo
        List<string> TypeName = new List<string>();
        List<int> TypeValue = new List<int>();
        List<string> TypeSize = new List<string>();
   
        //ButtomFree工程下载标志
        public bool m_statusButtonFree = false;

        //工程文件读写
        public bool m_projectFileMode = false;                                                 //加载预编程文件模式
        public uint m_projectFileVersion = 0;
        public int m_lastMCUSectorSize_ForAdd = 0;                                             //为ATLink-Mini600X标准下载模式添加预下载Sector的索引
        private List<OTP_CONFIG_INFO> m_listWriteOTPData = new List<OTP_CONFIG_INFO>();        //下载OTP数据配置

        //进度条辅助参数
        private System.Drawing.Color m_lastColor = Color.Black;
        private string m_lastStr = string.Empty;
        private int m_lastCrurent = 0;
        private System.Windows.Forms.ProgressBarStyle m_lastSytle = ProgressBarStyle.Marquee;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="LinkInterface"></param>
        public ATLinkOfflineSetting(CLinkInterface LinkInterface)
        {
            // InitializeComponent creates the controls, so it must run before any of the control
            // setup below.
            InitializeComponent();
            m_CLinkInterface = LinkInterface;

            int MovelHeight = 0;
            int MoveWidth = 0;

            // If the form is taller or wider than the primary screen's working area, that
            // dimension is clamped to the working area. A dimension that already fits keeps its
            // designer size.
            int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            if (this.Height > screenHeight)
            {
                this.Height = screenHeight;
                MovelHeight = 0;
            }
            if (this.Width > screenWidth)
            {
                this.Width = screenWidth;
                MoveWidth = 0;
            }
            this.Width += MoveWidth;
            this.Height += MovelHeight;

            //ATLink Main界面擦除选项
            comboBox_EraseOption.Items.Clear();
            comboBox_EraseOption.Items.Add(CInfoStringName.GetInfoString("ATLink_EraseOption0_Info"));
            comboBox_EraseOption.Items.Add(CInfoStringName.GetInfoString("ATLink_EraseOption1_Info"));
            comboBox_EraseOption.Items.Add(CInfoStringName.GetInfoString("ATLink_EraseOption3_Info"));
            comboBox_EraseOption.SelectedIndex = 1;

            //Main界面复位选项
            comboBox_ResetOption.Items.Clear();
            comboBox_ResetOption.Items.Add(CInfoStringName.GetInfoString("ATLink_ResetOption0_Info"));
            comboBox_ResetOption.Items.Add(CInfoStringName.GetInfoString("ATLink_ResetOption1_Info"));
            comboBox_ResetOption.SelectedIndex = 0;

            //Setting界面复位选项
            comboBox_ResetMode.Items.Clear();
            comboBox_ResetMode.Items.Add(CInfoStringName.GetInfoString("ATLink_ResetOption0_Info"));
            comboBox_ResetMode.Items.Add(CInfoStringName.GetInfoString("ATLink_ResetOption1_Info"));
            comboBox_ResetMode.SelectedIndex = -1;

            // The loop below and the TypeSize[0] lookup need this call to leave at least one entry
            // in each list. With empty lists, SelectedIndex = 0 and TypeSize[0] would throw.
            GetFlashTypeFromXml();

            comboBoxFlashType.Items.Clear();
            for (int i = 0; i < TypeName.Count; i++)
            {
                comboBoxFlashType.Items.Add(TypeName[i]);
            }
            comboBoxFlashType.SelectedIndex = 0;
            // Selects the first flash type's size string by item value, so the size combo must
            // contain that same string for the selection to match.
            comboBox_SPIMSize.SelectedItem = TypeSize[0];
            textBoxFLASHDA.Text = "0";

            //MCU类型
            comboBox_MCUProductType.Items.Add(CInfoStringName.GetInfoString("ProductLines_Mainstream_Info"));
            comboBox_MCUProductType.Items.Add(CInfoStringName.GetInfoString("ProductLines_Valueline_Info"));
            comboBox_MCUProductType.Items.Add(CInfoStringName.GetInfoString("ProductLines_HighPerformance_Info"));
            comboBox_MCUProductType.Items.Add(CInfoStringName.GetInfoString("ProductLines_Automotive_Info"));
            comboBox_MCUProductType.Items.Add(CInfoStringName.GetInfoString("ProductLines_Motor_Info"));
            comboBox_MCUProductType.Items.Add(CInfoStringName.GetInfoString("ProductLines_LowPower_Info"));
            comboBox_MCUProductType.Items.Add(CInfoStringName.GetInfoString("ProductLines_WirelessBLE_Info"));
            comboBox_MCUType.SelectedIndex = -1;

            int MaxPartNo = ShareParameter.DevicePartNoList[0].Length;
            comboBox_MCUDeviceType.Items.Clear();
            comboBox_MCUDeviceType.SelectedIndex = -1;
        }

        #region 对话框初始化
        /// <summary>
        /// 设置下载时间为空
        /// </summary>
        public void SetDownloadTimeNull()
        {
            // Blanks the total label and the four counter boxes so that no counts are shown until
            // they are read from the device again.
            label_DownLoadAllTimes.Text = string.Empty;
            textBox_SuccessTimes.Text = string.Empty;
            textBox_FailedTimes.Text = string.Empty;
            textBox_ResidualTimes.Text = string.Empty;
            textBox_DownloadedTimes.Text = string.Empty;
        }

        /// <summary>
        /// 初始化ATLink离线烧录工程设置
        /// </summary>
        public void InitDlg()
        {
            // Restores the default control state before any device reads. It then resets progress,
            // loads the device settings, loads the code-area layout and finally starts the monitor
            // thread, so the thread only polls after the form has been filled.
            comboBox_EraseOption.SelectedIndex = 1;
            comboBox_ResetOption.SelectedIndex = 0;
            checkBoxVerify.Checked = true;
            cbox_EnableFAP.Checked = true;
            checkBox_DownloadTimes.Enabled = true;
            textBox_DownloadTimes.Enabled = true;
            cbox_writeUserSystemData.Enabled = true;
            checkBox_WriteOTPData.Enabled = true;
            SetDownloadTimeNull();
            //初始化进度条和信息状态
            InitProgressBarAndInfo();
            //初始化ATlink设置参数，从ATLink获取参数
            InitATLinkParam();
            //初始化离线下载参数信息
            InitATLinkOfflineParam();
            // This property is static, so it switches off the cross-thread check for every control
            // in the process. That lets the monitor thread set control properties directly instead
            // of marshalling the calls to the UI thread.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;//这个类中我们不检查跨线程的调用是否合法(因为.net2.0以后加强了安全机制,,不允许在winform中直接跨线程访问控件的属性)
            newth = null;
            newth = new Thread(new ThreadStart(OfflineDownloadStateThread));
            // Copies the UI thread's culture and UI culture, so formatting and resource lookups on
            // the new thread follow the same language settings.
            newth.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            newth.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            // The apartment state has to be set before Start, because it cannot be changed once
            // the thread is running.
            newth.SetApartmentState(ApartmentState.STA);
            newth.Start();  
        }

        /// <summary>
        /// Runs on the monitor thread for as long as m_OfflineStateMonitorMode stays true. Each
        /// pass asks the device whether a button-free project is loaded and then delegates to the
        /// matching state handler. Any failed query ends the thread.
        /// </summary>
        private void OfflineDownloadStateThread()
        {
            EnableDownloadButton(true, false);
            m_OfflineStateMonitorMode = true;
            while (m_OfflineStateMonitorMode)
            {
                // Thread.Sleep takes milliseconds, so each pass waits AT32WB415_OFFLINE_INDEX ms.
                // When another tab is selected, the pass skips every device query but the loop
                // keeps running, so polling resumes as soon as the offline tab is shown again.
                Thread.Sleep(AT32WB415_OFFLINE_INDEX);
                if(this.tabControl_ATLink.SelectedTab != this.tabPage_OfflineDownload)
                {
                    continue;
                }
                byte buttomFreeState = 0;
                // A non-zero result means the query failed. The thread then clears newth and
                // exits, and polling stops until InitDlg starts a new thread.
                byte result = m_CLinkInterface.ATLINKGetButtonFreeState(out buttomFreeState);
                if (result != 0)
                {
                    newth = null;
                    return;
                }

                //BottomFree 工程
                if (buttomFreeState == 1)
                {
                    // A button-free state of 1 selects the button-free path. Each pass then calls
                    // OfflineButtonFreeTargetState once, and m_statusButtonFree records the mode
                    // for the next pass.
                    EnableDownloadButton(false, true);
                    OfflineButtonFreeTargetState();
                    m_statusButtonFree = true;
                }
                else  //非BottomFree 工程
                {
                    byte stepState = 0;
                    result = m_CLinkInterface.ATLINKGetOfflineStepState(out stepState);
                    if (result != 0)
                    {
                        return;
                    }

                    // Step state 3 is treated as programming in progress.
                    // OfflineDownloadTargetState blocks this thread until the device reports step
                    // 1 or the monitor flag is cleared.
                    if (stepState == 3)     
                    {
                        EnableDownloadButton(false, false);
                        OfflineDownloadTargetState();
                    }
                    else
                    {
                        // For any other step state the download buttons are re-enabled. The
                        // leftover progress text is cleared only on the first pass after leaving
                        // button-free mode, because m_statusButtonFree is reset just below.
                        EnableDownloadButton(true, false);
                        if (m_statusButtonFree)
                            SetDownloadProgressInfo("");
                    }

                    m_statusButtonFree = false;
                }
            }

            // Reached only when m_OfflineStateMonitorMode has been cleared. Each early return
            // above leaves the loop without reaching this line.
            newth = null;
        }

        /// <summary>
        /// 监控到烧录中的状态信息
        /// </summary>
        private void OfflineDownloadTargetState()
        {
            // Shows the programming message in black and sets the overall progress display. It
            // then polls the step state every 100 ms until the device reports step 1, and reads
            // the download result once after that.
            SetDownloadInfoColor(Color.Black);
            SetDownloadProgressInfo(CInfoStringName.GetInfoString("Download_Programming_Info"));
            SetDownloadAllProgress();

            byte DNStep = 0;
            byte result = 0;
            //wait Download finished
            while (true)
            {
                // The flag is checked before each sleep, so clearing it abandons the wait and
                // skips the result display and the count refresh.
                if (!m_OfflineStateMonitorMode)
                    return;
                Thread.Sleep(100);
                result = m_CLinkInterface.ATLINKGetOfflineStepState(out DNStep);
                if (result != 0)
                {
                    SetDownloadInfoColor(Color.Red);
                    SetDownloadProgressInfo(CInfoStringName.GetInfoString("Info_Operation_Succeed"));
                    OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Info_Operation_Succeed"), true);
                    return;
                }

                // Only step 1 ends the wait. Every other step value keeps the loop polling, and
                // there is no time limit.
                if (DNStep == 1)
                {
                    break;
                }
            }
            byte DNResult = 0;
            result = m_CLinkInterface.ATLINKGetOfflineDNState(out DNResult);
            if (result != 0)
            {
                SetDownloadInfoColor(Color.Red);
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("Info_Operation_Succeed"));
                OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Info_Operation_Succeed"), true);
            }
            else
            {
                // A result of 0 shows the success text in green. Any other code is shown in red
                // with its number and the text from GetOfflineDownloadErrorString; for example,
                // code 52 is shown with entry 2 of the ISP table.
                if (DNResult == 0)
                {
                    SetDownloadProgressInfo(CInfoStringName.GetInfoString("Download_Success_Info"));
                    SetDownloadInfoColor(Color.Green);
                }
                else
                {
                    // The counts are reread after both success and failure, but not when the
                    // result query itself fails.
                    SetDownloadProgressInfo(CInfoStringName.GetInfoString("Download_Failed_Info") + "(error code " + DNResult + ":  " + GetOfflineDownloadErrorString((int)DNResult) + ")");
                    SetDownloadInfoColor(Color.Red);
                }
                //Reread Download Times
                RereadDownloadTimes();
            }
        }

        /// <summary>
        /// ButtomFree检测结果
        /// </summary>
        private void OfflineButtonFreeTargetState()
        {
            // Makes one step-state reading per call and does not wait, because the monitor thread
            // calls it again on every pass while button-free mode lasts. Step values other than 1,
            // 3 and 4 leave the display as it is.
            SetDownloadAllProgress();

            byte stepState = 0;
            byte result = m_CLinkInterface.ATLINKGetOfflineStepState(out stepState);
            if (result != 0)
            {
                SetDownloadInfoColor(Color.Red);
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("Info_Operation_Succeed"));
                OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Info_Operation_Succeed"), true);
                return;
            }

            // Step 1 shows the no-target message and refreshes the download counts.
            if (stepState == 1)
            {
                SetDownloadInfoColor(Color.Black);
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("ATLink_NOTarget_Info"));
                RereadDownloadTimes();
            }
            else if (stepState == 3)
            {
                SetDownloadInfoColor(Color.Black);
                SetDownloadProgressInfo(CInfoStringName.GetInfoString("Download_Programming_Info"));
            }
            else if (stepState == 4)
            {
                // Step 4 reads the result code. Code 0 shows the change-device prompt in green,
                // and code 3 gets its own message because it is tested before the generic error
                // branch.
                byte DNResult = 0;
                result = m_CLinkInterface.ATLINKGetOfflineDNState(out DNResult);
                if (result != 0)
                {
                    SetDownloadInfoColor(Color.Red);
                    SetDownloadProgressInfo(CInfoStringName.GetInfoString("Info_Operation_Succeed"));
                    OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Info_Operation_Succeed"), true);
                }
                else
                {
                    if (DNResult == 0)
                    {
                        SetDownloadInfoColor(Color.Green);
                        SetDownloadProgressInfo(CInfoStringName.GetInfoString("Change_Device_Info"));
                    }
                    else if (DNResult == 3)         //下载次数满了
                    {
                        SetDownloadProgressInfo(CInfoStringName.GetInfoString("ATLink_DownloadTimes_Full_Info"));
                        SetDownloadInfoColor(Color.Red);
                    }
                    else
                    {
                        // Any other result code is shown with its number and the lookup text, as
                        // in OfflineDownloadTargetState.
                        SetDownloadInfoColor(Color.Red);
                        SetDownloadProgressInfo(CInfoStringName.GetInfoString("Change_Device_Failed_Info") + "(error code " + DNResult + ":  " + GetOfflineDownloadErrorString((int)DNResult) + ")");
                    }
                    //Reread Download Times
                    RereadDownloadTimes();
                }
            }
        }

        /// <summary>
        /// 通讯错误信息错误码转换
        /// </summary>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        private string GetOfflineDownloadErrorString(int errorCode)
        {
            // Maps a result code to text by range. Codes 0 to 49 index the SWD table directly,
            // codes 50 to 99 index the ISP table at code minus 50, and codes of 100 and above
            // index the BLE table at code minus 100. For example, 105 reads BLE entry 5. A
            // negative code, or an index past the end of its table, returns the fixed invalid-code
            // text.
            if (errorCode < 0)
                return "Error code invalid";
            else if (errorCode < 50)
            {
                // The callers in this class pass a byte, so the codes they pass lie between 0 and
                // 255.
                if (errorCode < ShareParameter.Offline_SWD_Error_String.Length)
                    return ShareParameter.Offline_SWD_Error_String[errorCode];
                else
                    return "Error code invalid";
            }
            else if (errorCode < 100)
            {
                if (errorCode - 50 < ShareParameter.Offline_ISP_Error_String.Length)
                    return ShareParameter.Offline_ISP_Error_String[errorCode - 50];
                else
                    return "Error code invalid";
            }
            else
            {
                if (errorCode - 100 < ShareParameter.Offline_BLE_Error_String.Length)
                    return ShareParameter.Offline_BLE_Error_String[errorCode - 100];
                else
                    return "Error code invalid";
            }
        }

        /// <summary>
        /// 对话框控件使能
        /// </summary>
        private void EnableAddProject()
        {
            // Only enables controls. It enables the file, project-option, MCU-selection and
            // save/load controls together, so that the whole project editor becomes usable at
            // once.
            button_AddFile.Enabled = true;
            button_DeleteFile.Enabled = true;
            btn_OpenUserSystemDataFile.Enabled = true;
            checkBox_EncryptionTransmit.Enabled = true;

            //Mini600x 标准下载模式设置
            checkBox_DownloadTimes.Enabled = true;
            textBox_DownloadTimes.Enabled = true;
            cbox_writeUserSystemData.Enabled = true;
            checkBox_WriteOTPData.Enabled = true;
            //63x 标准下载模式设置
            label_EraseOption.Enabled = true;
            comboBox_EraseOption.Enabled = true;
            //BLE轻触下载模式设置
            label1label_DownloadInterface_config.Enabled = true;
            comboBox_DownloadInterface_config.Enabled = true;

            //工程配置
            label_FAPEnable.Enabled = true;
            cbox_EnableFAP.Enabled = true;
            comboBox_FAPLevel.Enabled = true;
            checkBox_ResetRun.Enabled = true;
            checkBoxVerify.Enabled = true;
            textBox_Descriptor.Enabled = true;

            //工程配置及保存工程文件
            comboBox_MCUProductType.Enabled = true;
            comboBox_MCUType.Enabled = true;
            comboBox_MCUDeviceType.Enabled = true;
            button_SaveOffProjectFile.Enabled = true;
            button_SaveProject.Enabled = true;

            //加载和存储参数设置
            button_LoadPara.Enabled = true;
            button_SavePara.Enabled = true;
        }

        /// <summary>
        /// 初始化进度条和信息状态
        /// </summary>
        private void InitProgressBarAndInfo()
        {
            //对话框控件初始化
            SetOprationInfo(string.Empty);
            // Clears the operation text, resets its colour to black and resets the percentage
            // progress bar, so that no earlier result is still shown.
            SetOperationInfoColor(Color.Black);
            SetPersentProgress();
        }

        //初始化TVCC值
        private void InitATLinkTVCCValue()
        {
            // TVCCValue receives the target voltage reading and stays 0 when the read fails, in
            // which case the label is blanked.
            int TVCCValue = 0;
            byte result = 0;
            result = m_CLinkInterface.ATLINKGetTVCCVoltageValue(out TVCCValue);
            if (result != 0)
            {
                label_TVCCValue.Text = string.Empty;
            }
            else
            {
                // Integer division and multiplication truncate the reading to a whole multiple of
                // AT32WB415_OFFLINE_INDEX. Dividing by 1000 then gives volts, so a truncated value
                // of 3300 shows as "3.3V".
                TVCCValue = TVCCValue / AT32WB415_OFFLINE_INDEX * AT32WB415_OFFLINE_INDEX;
                double TVCCShowValue = (1.0 * TVCCValue) / 1000;
                label_TVCCValue.Text = TVCCShowValue.ToString() + "V";
            }
        }

        /// <summary>
        /// 初始化ATLink设置参数，从ATLink获取参数
        /// </summary>
        private void InitATLinkParam()
        {
            //初始值
            m_SWSpeedSelectedIndex = -1;
            // Every cached value is reset before any read. A failed read therefore leaves its
            // field at -1, at 0, or at the 20 ms default, instead of keeping a value from an
            // earlier session. Each read below is independent, so one failure only affects its own
            // controls.
            m_ResetModeSelectedIndex = -1;
            m_ButtomFreeWaitTimeSelectedIndex = -1;
            m_DownloadProjectSelectedIndex = -1;
            //VCC
            m_OutputVoltageState = -1;
            m_VoltageValue = 0;
            m_VoltageLevel = 0;
            m_BusserStateSelectedIndex = -1;            
            m_USBToUsartStateSelectedIndex = -1;
            m_BootModeSelectedIndex = -1;
            m_BaudRateSelectedIndex = -1;
            m_BLESPIRateSelectedIndex = -1;
            m_MachiBurningEnable = 0;
            m_MachiBurningLevelType = 0;
            m_MachiBurningStartValue = 20;
            m_MachiBurningBusyValue = 20;

            //获取SWD速度模式
            int SWVMode = 0;
            byte result = m_CLinkInterface.ATLINKGetSWDSpeed(out SWVMode);
            if (result != 0)
            {
                comboBox_SWSpeed.SelectedIndex = -1;
            }
            else
            {
                // Maps the SWD clock in Hz to the five speed entries. Any other speed matches no
                // case and leaves the combo's current selection in place, and that selection is
                // then copied into m_SWSpeedSelectedIndex.
                switch (SWVMode)
                {
                    case 100000: comboBox_SWSpeed.SelectedIndex = 0; break;
                    case 500000: comboBox_SWSpeed.SelectedIndex = 1; break;
                    case 1000000: comboBox_SWSpeed.SelectedIndex = 2; break;
                    case 2000000: comboBox_SWSpeed.SelectedIndex = 3; break;
                    case 5000000: comboBox_SWSpeed.SelectedIndex = 4; break;
                    default: break;
                }
                m_SWSpeedSelectedIndex = comboBox_SWSpeed.SelectedIndex;
            }

            //获取复位模式
            byte ResetMode = 0;
            result = m_CLinkInterface.ATLINKGetRsetMode(out ResetMode);
            if (result != 0)
            {
                comboBox_ResetMode.SelectedIndex = -1;
                m_ResetModeSelectedIndex = -1;
            }
            else
            {
                // The reset mode byte is used directly as the index into the two reset entries
                // added in the constructor.
                comboBox_ResetMode.SelectedIndex = ResetMode;
                m_ResetModeSelectedIndex = ResetMode;
            }

            //获取TargetStableTime
            uint ButtomFreeTime = 0;
            result = m_CLinkInterface.ATLINKGetTargetStableTime(out ButtomFreeTime);
            if (result != 0)
            {
                comboBox_ButtomFreeWaitTime.SelectedIndex = -1;
            }
            else
            {
                // Maps the stable time in milliseconds to the five wait entries. Any other value
                // clears the selection.
                switch (ButtomFreeTime)
                {
                    case 500: comboBox_ButtomFreeWaitTime.SelectedIndex = 0; break;
                    case 1000: comboBox_ButtomFreeWaitTime.SelectedIndex = 1; break;
                    case 2000: comboBox_ButtomFreeWaitTime.SelectedIndex = 2; break;
                    case 5000: comboBox_ButtomFreeWaitTime.SelectedIndex = 3; break;
                    case 10000: comboBox_ButtomFreeWaitTime.SelectedIndex = 4; break;
                    default: comboBox_ButtomFreeWaitTime.SelectedIndex = -1; break;
                }
                m_ButtomFreeWaitTimeSelectedIndex = comboBox_ButtomFreeWaitTime.SelectedIndex;
            }

            //加密传输密钥
            byte[] EncKey = new byte[4];
            // Reads 4 key bytes, decodes them with Encoding.Default and shows them after a fixed
            // run of asterisks.
            result = m_CLinkInterface.ATLINKGetEncKey(4, EncKey);
            if (result != 0)
            {
                textBox_key.Text = string.Empty;
            }
            else
            {
                string showEncKey = Encoding.Default.GetString(EncKey);
                showEncKey = "********************" + showEncKey;
                textBox_key.Text = showEncKey;
            }

            //ATLink类型
            byte[] ATLinkVersion = new byte[4];
            // Byte 3 of the version array selects which hardware-specific groups are enabled
            // below. A failed read leaves all four bytes at 0, which does not match 2, 3 or 4, so
            // the output-voltage group is disabled.
            result = m_CLinkInterface.GetATLINKVersion(ATLinkVersion);
            if (result != 0)
            {
                
            }

            //ATLink-ISO 和 ATLink-ISO Plus V20 显示输出电压控件
            if (ATLinkVersion[3] == 2 
                || ATLinkVersion[3] == 3 
                || ATLinkVersion[3] == 4)
            {
                // Version codes 2, 3 and 4 enable the output-voltage group and read its state,
                // level and custom value.
                groupBox_OutputVoltage.Enabled = true;

                byte VoltageState = 0;
                result = m_CLinkInterface.ATLINKGetVoltageState(out VoltageState);
                if (result != 0)
                {
                    comboBox_VoltageEnable.SelectedIndex = -1;
                }
                else
                {
                    switch (VoltageState)
                    {
                        case 0: comboBox_VoltageEnable.SelectedIndex = 0; break;
                        case 1: comboBox_VoltageEnable.SelectedIndex = 1; break;
                        default: comboBox_VoltageEnable.SelectedIndex = -1; break;
                    }
                    m_OutputVoltageState = comboBox_VoltageEnable.SelectedIndex;
                }
                byte VoltageLevel = 0;
                ushort VoltageValue = 0;
                result = m_CLinkInterface.ATLINKGetVoltageCurrentLevel(out VoltageLevel);
                if (result != 0)
                {
                    radioButton_VoltageLeve1.Checked = true;
                    textBox_VoltageCustomValue.Enabled = false;
                    label_V.Enabled = false;
                }
                else
                {
                    // Level 0 checks radioButton_VoltageLeve2 and level 1 checks
                    // radioButton_VoltageLeve1. Only level 2 checks the custom radio and enables
                    // the custom value box, and any other level falls back to
                    // radioButton_VoltageLeve1.
                    switch (VoltageLevel)
                    {
                        case 0: radioButton_VoltageLeve2.Checked = true; textBox_VoltageCustomValue.Enabled = false; label_V.Enabled = false; break;
                        case 1: radioButton_VoltageLeve1.Checked = true; textBox_VoltageCustomValue.Enabled = false; label_V.Enabled = false; break;
                        case 2: radioButton_VoltageLeve3.Checked = true; textBox_VoltageCustomValue.Enabled = true; label_V.Enabled = true; break;
                        default: radioButton_VoltageLeve1.Checked = true; textBox_VoltageCustomValue.Enabled = false; label_V.Enabled = false; break;
                    }
                    m_VoltageLevel = VoltageLevel;
                }

                // Always queries the level-2 value, whatever the current level is, so the custom
                // box shows the stored custom voltage. The reading is divided by 1000, so 3300
                // shows as "3.3".
                VoltageLevel = 2;
                result = m_CLinkInterface.ATLINKGetVoltageLevelValue(VoltageLevel, out VoltageValue);
                if (result != 0)
                {
                    textBox_VoltageCustomValue.Text = string.Empty;
                }
                else
                {
                    if (VoltageLevel == 2)
                    {
                        double VoltageShowValue = (1.0 * VoltageValue) / 1000;
                        textBox_VoltageCustomValue.Text = VoltageShowValue.ToString();
                        m_VoltageValue = VoltageValue;
                    }
                }

                //初始化TVCC-TARGET 端工作电压值
                InitATLinkTVCCValue();
            }
            else
            {
                groupBox_OutputVoltage.Enabled = false;
            }

            //ATLink-BLE和ATLink-Mini600V7x才能显示下载速度设置控件
            if (ATLinkVersion[3] == AT32WB415_OFFLINE_INDEX 
                || ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10 
                || ATLinkVersion[3] == AT32F402_OFFLINE_INDEX 
                || ATLinkVersion[3] == AT32F455_OFFLINE_INDEX)
            {
                // The SPI rate controls are enabled for three version codes, or when
                // ShareParameter.ATLinkType is HW_VERSION_ISO_PLUS_V10. Rates 0 to 2 select
                // matching entries, and any other rate clears the selection.
                label_BLE_SPI_Rate.Enabled = true;
                comboBox_BLE_SPI_Rate.Enabled = true;

                byte SPIRate = 0xFF;
                result = m_CLinkInterface.ATLINKGetBLESPIRate(out SPIRate);
                if (result != 0)
                {
                    comboBox_BLE_SPI_Rate.SelectedIndex = -1;
                    m_BLESPIRateSelectedIndex = -1;
                }
                else
                {
                    switch (SPIRate)
                    {
                        case 0: comboBox_BLE_SPI_Rate.SelectedIndex = 0; break;
                        case 1: comboBox_BLE_SPI_Rate.SelectedIndex = 1; break;
                        case 2: comboBox_BLE_SPI_Rate.SelectedIndex = 2; break;
                        default: comboBox_BLE_SPI_Rate.SelectedIndex = -1; break;
                    }
                    m_BLESPIRateSelectedIndex = comboBox_BLE_SPI_Rate.SelectedIndex;
                }
            }
            else
            {
                // On hardware without this setting, the rate is cleared as well as disabled, so
                // m_BLESPIRateSelectedIndex stays -1.
                comboBox_BLE_SPI_Rate.SelectedIndex = -1;
                m_BLESPIRateSelectedIndex = -1;
                label_BLE_SPI_Rate.Enabled = false;
                comboBox_BLE_SPI_Rate.Enabled = false;
            }

            //蜂鸣器状态
            byte BuzzerState = 0;
            result = m_CLinkInterface.ATLINKGetBuzzerState(out BuzzerState);
            if (result != 0)
            {
                comboBox_Buzzer.SelectedIndex = -1;
                m_BusserStateSelectedIndex = -1;
            }
            else
            {
                // The buzzer state is used as the index only if it is within the combo's item
                // count. Otherwise the selection is cleared, which avoids an out-of-range index.
                if (BuzzerState < comboBox_Buzzer.Items.Count)
                    comboBox_Buzzer.SelectedIndex = BuzzerState;
                else
                    comboBox_Buzzer.SelectedIndex = -1;
                m_BusserStateSelectedIndex = comboBox_Buzzer.SelectedIndex;
            }

            //USB ISP设置
            byte USBISPState = 0;
            result = m_CLinkInterface.ATLINKGetUsartAutoMode(out USBISPState);
            if (result != 0)
            {
                comboBox_UartAutoBoot.SelectedIndex = -1;
            }
            else
            {
                // The device value 1 selects entry 1, and every other value, including unknown
                // ones, selects entry 0.
                if (USBISPState == 1)
                    comboBox_UartAutoBoot.SelectedIndex = 1;
                else
                    comboBox_UartAutoBoot.SelectedIndex = 0;
            }

            //离线下载接口
            byte DonwloadType = 0;
            result = m_CLinkInterface.ATLINKGetOfflineDownloadType(out DonwloadType);
            if (result != 0)
            {
                textBox_DownloadInterface.Text = string.Empty;
                label_BaudRate.Enabled = false;
                comboBox_BaudRate.Enabled = false;
                label_BootSwitch.Enabled = false;
                comboBox_BootSwitch.Enabled = false;
            }
            else
            {
                // Interface type 0 shows SWD and 1 shows ISP. The baud-rate and boot-switch
                // controls are enabled for every non-zero type, including unknown ones that show
                // empty text.
                if (DonwloadType == 0)
                    textBox_DownloadInterface.Text = "SWD";
                else if (DonwloadType == 1)
                    textBox_DownloadInterface.Text = "ISP";
                else
                    textBox_DownloadInterface.Text = string.Empty;

                if (DonwloadType == 0)
                {
                    label_BaudRate.Enabled = false;
                    comboBox_BaudRate.Enabled = false;
                    label_BootSwitch.Enabled = false;
                    comboBox_BootSwitch.Enabled = false;
                }
                else
                {
                    label_BaudRate.Enabled = true;
                    comboBox_BaudRate.Enabled = true;
                    label_BootSwitch.Enabled = true;
                    comboBox_BootSwitch.Enabled = true;
                }
            }

            //启动模式
            byte OfflineAutoBoot = 0;
            result = m_CLinkInterface.ATLINKGetOfflineISPAutoBoot(out OfflineAutoBoot);
            if (result != 0)
            {
                comboBox_BootSwitch.SelectedIndex = -1;
                m_BootModeSelectedIndex = comboBox_BootSwitch.SelectedIndex;
            }
            else
            {
                // As with the buzzer, the boot mode is used as the index only if it is within
                // range, and m_BootModeSelectedIndex takes whatever selection results.
                if (OfflineAutoBoot < comboBox_BootSwitch.Items.Count)
                    comboBox_BootSwitch.SelectedIndex = OfflineAutoBoot;
                else
                    comboBox_BootSwitch.SelectedIndex = -1;
                m_BootModeSelectedIndex = comboBox_BootSwitch.SelectedIndex;
            }

            //波特率
            UInt32 ISPBaudRate = 0;
            result = m_CLinkInterface.ATLINKGetOfflineISPUartBps(out ISPBaudRate);
            if (result != 0)
            {
                comboBox_BaudRate.SelectedIndex = -1;
                m_BaudRateSelectedIndex = comboBox_BaudRate.SelectedIndex;
            }
            else
            {
                // Maps the ISP baud rate to three entries: 19200 to 0, 115200 to 1 and 256000 to
                // 2. Any other rate clears the selection.
                switch (ISPBaudRate)
                {
                    case 19200: comboBox_BaudRate.SelectedIndex = 0; break;
                    case 115200: comboBox_BaudRate.SelectedIndex = 1; break;
                    case 256000: comboBox_BaudRate.SelectedIndex = 2; break;
                    default: comboBox_BaudRate.SelectedIndex = -1; break;
                }
                m_BaudRateSelectedIndex = comboBox_BaudRate.SelectedIndex;
            }

            //机械臂连接使能
            byte MachineburningEnable = 0;
            byte MachineburningLevelType = 0;
            int MachineburningStartTime = AT32WB415_OFFLINE_INDEX;
            int MachineburningBusyTime = AT32WB415_OFFLINE_INDEX;
            // These are out parameters, so a call that returns normally must assign them, and the
            // initial values above do not survive it.
            result = m_CLinkInterface.ATLINKGetMachineBurningState(out MachineburningEnable, out MachineburningLevelType, out MachineburningStartTime, out MachineburningBusyTime);
            if (result != 0)
            {
                // A result of 255 disables the whole group. Any other failure keeps the group
                // enabled but unchecks it, selects the low level, sets both times to 20 ms and
                // blanks their labels.
                if(result == 255)
                {
                    groupBox_Machineburning.Enabled = false;
                }
                else
                {
                    groupBox_Machineburning.Enabled = true;
                }
                checkBox_MachineburningEnable.Checked = false;
                MachineburningParamEnable(false);
                radioButton_LowLevel.Checked = true;
                trackBar_StartPin.Value = 20;
                m_MachiBurningStartValue = 20;
                trackBar_BusyPin.Value = 20;
                m_MachiBurningBusyValue = 20;
                label_StartPinValue.Text = string.Empty;
                label_BusyPinValue.Text = string.Empty;
            }
            else
            {
                // When the read succeeds, the enable flag, level type and both times are copied
                // into the controls and into their cached fields together, so the two always
                // agree.
                groupBox_Machineburning.Enabled = true;
                if (MachineburningEnable == 1)
                {
                    checkBox_MachineburningEnable.Checked = true;
                    m_MachiBurningEnable = 1;
                    MachineburningParamEnable(true);
                }
                else
                {
                    checkBox_MachineburningEnable.Checked = false;
                    m_MachiBurningEnable = 0;
                    MachineburningParamEnable(false);
                }

                //机械臂连接电平
                if (MachineburningLevelType == 1)
                {
                    radioButton_LowLevel.Checked = false;
                    radioButton_HighLevel.Checked = true;
                    m_MachiBurningLevelType = 1;
                }
                else
                {
                    radioButton_LowLevel.Checked = true;
                    radioButton_HighLevel.Checked = false;
                    m_MachiBurningLevelType = 0;
                }

                //机械臂启动时间
                if (MachineburningStartTime < 20)
                {
                    // Times below 20 become 20 and times above 1000 become 1000. Values in between
                    // are truncated to a multiple of AT32WB415_OFFLINE_INDEX, and the busy time
                    // below follows the same rule.
                    trackBar_StartPin.Value = 20;
                    m_MachiBurningStartValue = 20;
                }
                else if (MachineburningStartTime > 1000)
                {
                    trackBar_StartPin.Value = 1000;
                    m_MachiBurningStartValue = 1000;
                }
                else
                {
                    trackBar_StartPin.Value = (MachineburningStartTime / AT32WB415_OFFLINE_INDEX) * AT32WB415_OFFLINE_INDEX;
                    m_MachiBurningStartValue = (MachineburningStartTime / AT32WB415_OFFLINE_INDEX) * AT32WB415_OFFLINE_INDEX;
                }

                //机械臂忙时间
                if (MachineburningBusyTime < 20)
                {
                    trackBar_BusyPin.Value = 20;
                    m_MachiBurningBusyValue = 20;
                }
                else if (MachineburningBusyTime > 1000)
                {
                    trackBar_BusyPin.Value = 1000;
                    m_MachiBurningBusyValue = 1000;
                }
                else
                {
                    trackBar_BusyPin.Value = (MachineburningBusyTime / AT32WB415_OFFLINE_INDEX) * AT32WB415_OFFLINE_INDEX;
                    m_MachiBurningBusyValue = (MachineburningBusyTime / AT32WB415_OFFLINE_INDEX) * AT32WB415_OFFLINE_INDEX;
                }

                // The labels are built from the trackbar values after clamping, so they show the
                // values actually applied, in ms.
                label_StartPinValue.Text = trackBar_StartPin.Value.ToString() + "ms";
                label_BusyPinValue.Text = trackBar_BusyPin.Value.ToString() + "ms";
            }
        }

        /// <summary>
        /// 初始化ATLink离线烧录工程设置，从ATLink获取参数
        /// </summary>
        private void InitATLinkOfflineParam()
        {
            // Reads the device's code-area count and uses it to set the data-area controls, the
            // input-count selection and the storage label. It then loads the per-area
            // configuration and refreshes the area status, in that order.
            if (m_CLinkInterface == null)
                return;
            //获取代码区数量
            byte CodeCount = 0;
            // A failed read is not reported here, and CodeCount stays 0.
            byte result = m_CLinkInterface.ATLinkGetCodeNumber(out CodeCount);
            if (result != 0)
            {
            }

            DataAreaStatusNumberControl(CodeCount);

            // Finds the entry by comparing its text with the count. If no entry matches, as
            // happens with a count of 0, both the selection and m_InputNumSelectedIndex are left
            // unchanged.
            for (int i = 0; i < comboBox_InputNum.Items.Count; i++)
            {
                if (CodeCount.ToString() == comboBox_InputNum.Items[i].ToString())
                {
                    comboBox_InputNum.SelectedIndex = i;
                    m_InputNumSelectedIndex = i;
                    break;
                }
            }

            // Each area gets 16 MB divided by the count; for example, 4 areas give "(4MB …)".
            // Counts outside 1, 2, 4, 8 and 16 blank the label.
            switch(CodeCount)
            {
                case 1: label_StorageSize.Text = "(16MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")"; break;
                case 2: label_StorageSize.Text = "(8MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")"; break;
                case 4: label_StorageSize.Text = "(4MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")"; break;
                case 8: label_StorageSize.Text = "(2MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")"; break;
                case 16: label_StorageSize.Text = "(1MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")"; break;
                default: label_StorageSize.Text = string.Empty; break;
            }

            // The count is cached and the current project name is cleared before
            // InitATLinkOfflineCodeConfig loads the per-area data. UpdataDataAreaStatus runs last
            // so that it shows what was just loaded.
            m_codeCount = CodeCount;
            m_CurrentProjectName = string.Empty;

            //从MCU调试模式中获取数据
            InitATLinkOfflineCodeConfig(CodeCount);

            //更新各数据区数据信息
            UpdataDataAreaStatus();
        }

        /// <summary>
        /// 重置工程数据
        /// </summary>
        private void ResettingDataAreaStatus()
        {
            // Clears only the three code lists and the validity flags. m_listFileInfo,
            // m_listProjectPara, m_listProjectExtraPara and m_codeCount keep their contents.
            m_listCodePara.Clear();
            m_listCodeStoragePos.Clear();
            m_listCodeFileName.Clear();

            // Marks all sixteen data areas invalid, whatever the current code-area count is.
            for (byte i = 0; i < 16; i++)
            {
                m_DataAreaValidFlag[i] = false;
            }
        }
        #endregion
    }  
}
