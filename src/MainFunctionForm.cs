/*
 * Main window of the programming tool: it connects to a debug link, shows memory and file contents
 * in grids, and keeps the list of files to download. The constructor builds the controls, marks
 * the checked language, applies saved settings, and hooks the link interface and the URL
 * downloader to two separate progress windows. It then creates the online download, offline
 * setting and SPIM dialogs, which all share the one link interface. Saved files are reloaded and
 * the J-Link MCU setup runs on background threads, and an online download thread is started last.
 * Two registry helpers find a J-Link install path and version, trying the current user first and
 * then the local machine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
        private const int ATLINKFWFILE_VERSION_ADDR = 0x00004000;
        private const int ATLINKLCDFWFILE_VERSION_LENGTH = 12;
        private const int ATLINKFWFILE_VERSION_LENGTH = 10;
        private const int DOWNLOAD_PATH_MAXLEN = 60;

        /// <summary>
        /// One link interface serves the whole form; the constructor hands this same object to
        /// DownLoadForm, ATLinkOfflineSetting and SPIMConfigForm, and binds its progress and
        /// communication callbacks to this form.
        /// </summary>
        CLinkInterface m_LinkInterface = new CLinkInterface();
        /// <summary>
        /// URL download progress and text go only to frm_Progress1, through SetProgressStep1 and
        /// SetProgressBarInfo1, so it never shares a bar with link operations.
        /// </summary>
        URLDownload m_URLDownload = new URLDownload();
        
        private MainForm m_obMainForm;

        /****************************************************************/
        //DataGridView没有提供方式访问cell内的Control。
        //因此dataGridView1中的“String Row”这个数据String类型的cell的应用程序界面为TextBox。
        //通过访问EditingControlShowing发生时的EditingControl,来获得单元formatFormatTopAddress的应用程序界面。
        //既这个变数再储存执行时单元格内TextBox。这个初期值是null。
        private DataGridViewTextBoxEditingControl m_DGVTxt = null;
        /****************************************************************/
        string[] header0 = new string[]{ "Address", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F", "ASCII" };
        /// <summary>
        /// Where header0 has 16 one-byte columns, header1 has 8 columns with offsets stepping by 2
        /// and header2 has 4 stepping by 4; all three cover offsets 0 to F in one row plus an ASCII
        /// column.
        /// </summary>
        string[] header1 = new string[] { "Address", "0", "2", "4", "6", "8", "A", "C", "E", "ASCII" };
        string[] header2 = new string[] { "Address", "0", "4", "8", "C", "ASCII" };
        /***************************************************************/
        int m_DeviceType;

        /// <summary>
        /// Set to this in the constructor and passed to SPIMConfigForm as its owner.
        /// </summary>
        private MainFunctionForm m_ThisForm;
        /// <summary>
        /// Starts at 0 and changes only through setEraseBank3WaitTime.
        /// </summary>
        private int eraseBank3WaitTime = 0;

        //窗体已经打开的按键使之不可用
        bool m_isConnecting = false;

        //是否显示版本更新窗口
        public bool m_ShowVersionUpgradeBox = true;
        public string m_strPartNo = string.Empty;

        //是否显示进度条
        public bool m_showProgressBarFlag = true;

        //ATLINK box HW Version
        public ATLinkHWVerison m_ATLinkVersion = ATLinkHWVerison.HW_VERSION_EZ;

        /***************************************************************/
        DownLoadForm dlf = null;  //在线烧录窗体;
        /// <summary>
        /// SetProgressStep sends link progress here when this window is visible and dlf is not.
        /// </summary>
        ATLinkOfflineSetting offLineSettingForm = null; //离线烧录窗体
        SPIMConfigForm SPIMConfig = null;//SPIM 开关窗口
        /// <summary>
        /// frm_Progress is the fallback target of SetProgressStep and is shown by ShowProgressBar;
        /// frm_Progress1 is driven only by the URL downloader and ShowProgressBar1.
        /// </summary>
        ProgressBarForm frm_Progress = new ProgressBarForm();       //进度条窗口
        ProgressBarForm frm_Progress1 = new ProgressBarForm();      //进度条窗口1

        /// <summary>
        /// dShowForm lets ShowForm and ShowForm1 post themselves back to the UI thread when called
        /// from a worker thread.
        /// </summary>
        private delegate void dShowForm();
        private delegate void SetGradViewCallback(DataTable d);
        private delegate void SetGradViewText(string text);

        // Static, because a language switch rebuilds this form while the old one holds the event.
        private static AutoResetEvent m_autoEvent = new AutoResetEvent(true);

        bool ThreadWorkFlag = false;//多线程在线烧录用来通讯的标志位
        bool m_updateFWFlag = false;//用来防止多个线程刷FW
        bool hasAddATMCU = false; //用来判断MCU是否已经添加成功
        /***************************************************************/

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These controls are created by InitializeComponent, which the constructor calls before
        /// touching any of them.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel tsslbl;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button buttonMemoryRefresh;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbox_datawidth;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txt_Size;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_memo1;
        private System.Windows.Forms.GroupBox groupBox_memo1;
        private System.Windows.Forms.DataGridView dataGridView_memo1;
        private System.Windows.Forms.Button button_EnableBank3;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txt_RAMsize;
        private System.Windows.Forms.TabPage tabPage_file1;
        private System.Windows.Forms.GroupBox groupBox_file1;
        private System.Windows.Forms.DataGridView dataGridView_file1;
        private System.Windows.Forms.TextBox txt_CheckSum;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button button_connect;
        private System.Windows.Forms.Button button_DownLoad;
        private System.Windows.Forms.TextBox textBox_DeviceInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox comboBox_LinkType;
        private System.Windows.Forms.ListView listView_MultiFileList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Button button_DeleteFile;
        private System.Windows.Forms.Button button_AddFile;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TextBox txt_address;
        private System.Windows.Forms.Button button_CRC;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem displayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem readMemoryOfFileSizeToolStripMenuItem;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.ToolStripMenuItem cRCVerifyToolStripMenuItem;
        private System.Windows.Forms.TextBox richTextBox_ATLINKInfo;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button button_FlashCRC;
        private System.Windows.Forms.ToolStripMenuItem VerifyMemoryOfFileSizeToolStripMenuItem;
        private System.Windows.Forms.Label label_BLE_Status;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem file1SaveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem memory1SaveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem MakeEnFileMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_JLink;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ATLink;
        private System.Windows.Forms.ToolStripMenuItem targetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem massEraseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flashEraseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem extFlashEraseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SysMemoEraseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setcorEraseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem blockEraseToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem UserSystemDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem accessProtectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FAPenableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FAPdisableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem accessProtectToolStripMenuItem_415;
        private System.Windows.Forms.ToolStripMenuItem FAPLevel1enableToolStripMenuItem_415;
        private System.Windows.Forms.ToolStripMenuItem FAPLevel2enableToolStripMenuItem_415;
        private System.Windows.Forms.ToolStripMenuItem FAPDisableToolStripMenuItem_415;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem DisableSlibToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem APModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem programeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem FlashCRCToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem DebugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem blueToothModuleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BLE_eraseMainSpaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BLE_setcorEraseToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem BLE_accessPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BLE_Access_enableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem BLE_Access_disableToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem bLEDebugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 简体中文ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manualToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ATLinkConDiagramStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ATLinkFWUpdateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ATLinkFWUpdateManualtoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ATLinkFWUpdateOnlinetoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ICPAutoDownload_toolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem WeldefenResouceDownload_toolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem versionToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.Button btn_SPIM_Config;
        private System.Windows.Forms.Button btn_QSPI_Config;
        private System.Windows.Forms.GroupBox groupBox_Extra;
        private System.Windows.Forms.ToolStripMenuItem OTPtoolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem QSPIEraseFlashToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem QSPIEraseSectorsToolStripMenuItem;

        /**********************************************************
         * 功能：构造函数
         * 输入：mianForm----父窗口
         **********************************************************/
        public MainFunctionForm(MainForm mainForm)
        {
            // Stored before InitLanguage, which reads the language from the parent, and before the
            // height clamp below, which reads its PannelHeight.
            m_obMainForm = mainForm;
            InitializeComponent();

            //初始化语言选项
            InitLanguage();

            m_ThisForm = this;
            listView_MultiFileList.HideSelection = false;

            // These menu items start hidden; LoadSettrings may change QSPI-related items later
            // through QSPIParamVisibleControl.
            accessProtectToolStripMenuItem_415.Visible = false;
            blueToothModuleToolStripMenuItem.Visible = false;
            toolStripSeparator14.Visible = false;
            QSPIEraseFlashToolStripMenuItem.Visible = false;
            QSPIEraseSectorsToolStripMenuItem.Visible = false;

            //初始化DLL 所属系列
            ShareParameter.AT32Device = "Cortex-M4";
            // Device type 1 is set together with the Cortex-M4 device string above.
            m_DeviceType = 1;
            //清空文件信息链表
            ShareParameter.listFileInfo.Clear();

            // The red connect button and the DISCONNECTED flag together mark the starting state
            // before any link is opened.
            button_connect.ForeColor = System.Drawing.Color.Red;
            ShareParameter.m_ConnectFlag = DeviceConnectStatus.DISCONNECTED;

            ShareParameter.m_OnlineButtonFree = false;
            button_connect.Focus();

            //访问配置文件，读入DataGridView显示
            LoadSettrings();

            // The form is never taller than the parent's panel: with PannelHeight 600 a 700-pixel
            // form becomes 600, while a 500-pixel form stays 500.
            int y = m_obMainForm.PannelHeight;
            if (this.Height > y)
            {
                this.Height = y;
            }
            
            label_BLE_Status.Text = "";
            //单线程工作状态

            m_LinkInterface.SetShowProgressPersentEvent(null);
            // Each callback is first set to null and then to this form's handler; the link reports
            // progress to SetProgressStep and status codes to SetCommunicationResult.
            m_LinkInterface.SetShowProgressPersentEvent(new CLinkInterface.ShowProgressPersentDelegate(SetProgressStep));
            m_LinkInterface.SetCommunicationEvent(null);
            m_LinkInterface.SetCommunicationEvent(new CLinkInterface.SetCommunicationResultDelegate(SetCommunicationResult));
            //#############################################################
            m_URLDownload.SetShowProgressPersentEvent(null);
            // The downloader reports both percentage and text, and both go to frm_Progress1.
            m_URLDownload.SetShowProgressPersentEvent(new URLDownload.ShowProgressPersentDelegate(SetProgressStep1));
            m_URLDownload.SetShowProgressInformationEvent(null);
            m_URLDownload.SetShowProgressInformationEvent(new URLDownload.ShowProgressInformationDelegate(SetProgressBarInfo1));
            //#############################################################
            dlf = new DownLoadForm(m_LinkInterface);//初始化
            dlf.ShowResultEvent3 += new DownLoadForm.ShowResultDelegate3(dlf_ShowResultEvent3);
            dlf.ShowResultEvent4 += new DownLoadForm.ShowResultDelegate4(dlf_ShowResultEvent4);
            dlf.ShowResultEvent5 += new DownLoadForm.ShowResultDelegate5(dlf_ShowResultEvent5);
            dlf.ShowResultEvent6 += new DownLoadForm.ShowResultDelegate6(dlf_ShowResultEvent6);
            dlf.ShowResultEvent7 += new DownLoadForm.ShowResultDelegate7(dlf_ShowResultEvent7);

            offLineSettingForm = new ATLinkOfflineSetting(m_LinkInterface);

            //初始化SPIM回调函数
            SPIMConfig = new SPIMConfigForm(m_ThisForm, m_LinkInterface);
            // SPIMConfig reports its enable state back through updateSPIMStatus.
            SPIMConfig.ShowSPIMEnableEvent += new SPIMConfigForm.ShowSPIMEnableDelegate(updateSPIMStatus);

            //注：此处设置过"System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false"后面能进入的下层不用再设置"System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false";
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            // The thread copies this thread's culture and UI culture so strings it loads match the
            // chosen language; STA is set before Start, as required. The constructor does not wait
            // for it.
            Thread th = new Thread(ICPToolOnlineDownload_ThreadForRun);
            th.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            th.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            th.SetApartmentState(ApartmentState.STA);
            th.Start();

        }
        private bool JlinkPathCheck(string pathStr)
        {
            // Thin wrapper kept so callers in this form do not reference SPIMAutoDetect directly;
            // GetExtFlashSize below does the same for ShareParameter.
            return SPIMAutoDetect.JlinkPathCheck(pathStr);
        }

        private uint GetExtFlashSize()
        {
            return ShareParameter.GetExtFlashSize();
        }

        //状态栏时间
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Each timer1 tick writes the current local date and time into the status strip.
            tsslbl.Text = DateTime.Now.ToString();
        }

        private void EnableControl(System.Windows.Forms.Control obControl, bool bEnable)  //控件状态更新
        {
            // Tests the control's own InvokeRequired, whereas VisibleControl below tests the
            // form's.
            if (obControl.InvokeRequired)
            {
                Action<bool> actionDelegate = (BEnable) =>
                {
                    obControl.Enabled = BEnable;
                };

                // Invoke needs a created window handle, so a worker thread waits here until this
                // form's handle exists.
                while (!this.IsHandleCreated)
                {

                }
                // Invoke runs the lambda on the thread that owns obControl and returns only after
                // it has finished.
                obControl.Invoke(actionDelegate, bEnable);
            }
            else
            {
                obControl.Enabled = bEnable;
            }
        }
        /// <summary>
        /// Same as EnableControl, but for Visible. It is marshalled to the UI thread when called
        /// from a worker. The window decides, not the control: a control shown for the first time
        /// has no handle yet, and Mono would create it on the worker, which then ends.
        /// </summary>
        private void VisibleControl(System.Windows.Forms.Control obControl, bool bEnable)  //控件状态更新
        {
            if (this.InvokeRequired)
            {
                Action<bool> actionDelegate = (BEnable) =>
                {
                    obControl.Visible = BEnable;
                };

                // Same wait as in EnableControl: the form's handle must exist before this.Invoke
                // can run.
                while (!this.IsHandleCreated)
                {

                }
                this.Invoke(actionDelegate, bEnable);
            }
            else
            {
                obControl.Visible = bEnable;
            }
        }

        private void SetCommunicationResult(byte cResult)
        {
            // Codes 1, 2 and 3 each end the connection and show the communication failure text;
            // any other code, such as 0, is ignored.
            if (cResult == 2 ||
                cResult == 3 ||
                cResult == 1)
            {
                DisConnectOperation(-1, true, 0);
                // The message comes from the resource set chosen in InitLanguage.
                OprationInfoDisplay(CInfoStringName.GetInfoString("Device_Communication_failed_Info"), false);
            }

        }

        /*********************************函数描述****START*************
        * 函数名：ShowForm
        * 功能描述：进度条窗口
        * 输入：    无
        * 输出：    无
        * 返回：    无
         ********************************函数描述******END***************/
        private void ShowForm()
        {
            // ShowProgressBar calls this from a new thread, so the first pass posts it to the UI
            // thread with BeginInvoke and returns at once; the second pass runs ShowDialog, which
            // blocks the UI thread's call until the progress window closes.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new dShowForm(ShowForm));
            }
            else
            {
                frm_Progress.ShowDialog(this);
            }
        }
        /*********************************函数描述****START*************
        * 函数名：ShowProgressBar
        * 功能描述：进度条窗口显示
        * 输入：    mode:0-擦掉，1-编程,2-校验
        * 输出：    无
        * 返回：    无
         ********************************函数描述******END***************/
        private void ShowProgressBar(int mode)
        {
            // With m_showProgressBarFlag false no window is shown, but SetProgressStep still sends
            // updates to frm_Progress.
            if (!m_showProgressBarFlag) return;

            //创建一个线程操作，载入这个窗体WaitBar...   
            Thread thread = new Thread(new ThreadStart(this.ShowForm));
            // The thread exists only to reach ShowForm, which moves the dialog onto the UI thread.
            thread.Start();
            // Mode 0 (erase) sets the bar to full; any other mode starts at 0 of 0x64, that is 0
            // of 100.
            if (mode == 0) frm_Progress.SetAllProgress();
            else frm_Progress.SetProgress(0x64, 0);
            // The short sleep yields to the new thread but does not wait for the dialog to appear.
            Thread.Sleep(10);
        }
        /*********************************函数描述****START*************
        * 函数名：ShowProgressBar
        * 功能描述：进度条窗口处理
        * 输入：    maxNo：   最大进度值
        *           currentNo:当前进度
        * 输出：    无
        * 返回：    无
         ********************************函数描述******END***************/
        private void SetProgressStep(int maxNo, int currentNo)
        {
            // Priority order for the target: dlf if visible, else the offline window if visible,
            // else frm_Progress. For example, with both dlf and the offline window visible, only
            // dlf is updated.
            if (dlf.Visible)
                dlf.SetProgress(maxNo, currentNo);
            else if (offLineSettingForm.Visible)
                offLineSettingForm.SetProgress(maxNo, currentNo);
            else
                frm_Progress.SetProgress(maxNo, currentNo);
        }
        private void SetProgressBarInfo(String info)//---11
        {
            // Writes the operation text into frm_Progress only; it does not follow the routing
            // used by SetProgressStep.
            frm_Progress.SetOprationInfo(info);
            Thread.Sleep(10);
        }
        /*********************************函数描述****START*************
        * 函数名：CloseProgressBar
        * 功能描述：进度条窗口关闭
        * 输入：     无
        * 输出：    无
        * 返回：    无
         ********************************函数描述******END***************/
        private void CloseProgressBar()
        {
            // Closes frm_Progress, which ends the ShowDialog started in ShowForm.
            frm_Progress.CloseBar();
            Thread.Sleep(10);
        }
       /**********************************************************
        * 功能：eraseBank3WaitTime
        * 输入：waitTime          ---时间
        **********************************************************/
        public void setEraseBank3WaitTime(int waitTime)
        {
            // Stores the wait time that later Bank 3 erase code can read.
            eraseBank3WaitTime = waitTime;
        }

        private void ShowForm1()
        {
            if (this.InvokeRequired)
            {
                // Same BeginInvoke and ShowDialog pattern as ShowForm, applied to frm_Progress1.
                this.BeginInvoke(new dShowForm(ShowForm1));
            }
            else
            {
                frm_Progress1.ShowDialog(this);
            }
        }
        /*********************************函数描述****START*************
        * 函数名：ShowProgressBar
        * 功能描述：进度条窗口显示
        * 输入：    mode:0-擦掉，1-编程,2-校验
        * 输出：    无
        * 返回：    无
         ********************************函数描述******END***************/
        private void ShowProgressBar1(int mode)
        {
            //创建一个线程操作，载入这个窗体WaitBar...   
            Thread thread = new Thread(new ThreadStart(this.ShowForm1));
            // Unlike ShowProgressBar, this ignores m_showProgressBarFlag and always shows the
            // window; mode 0 fills the bar and any other mode starts at 0 of 100.
            thread.Start();
            if (mode == 0) frm_Progress1.SetAllProgress();
            else frm_Progress1.SetProgress(0x64, 0);
            Thread.Sleep(10);
        }
        /*********************************函数描述****START*************
        * 函数名：ShowProgressBar
        * 功能描述：进度条窗口处理
        * 输入：    maxNo：   最大进度值
        *           currentNo:当前进度
        * 输出：    无
        * 返回：    无
         ********************************函数描述******END***************/
        private void SetProgressStep1(int maxNo, int currentNo)
        {
            // Used as the URL downloader's progress callback; there is no routing to other windows
            // here.
            frm_Progress1.SetProgress(maxNo, currentNo);
        }
        private void SetProgressBarInfo1(String info)//---11
        {
            frm_Progress1.SetOprationInfo(info);
        }
        /*********************************函数描述****START*************
        * 函数名：CloseProgressBar
        * 功能描述：进度条窗口关闭
        * 输入：     无
        * 输出：    无
        * 返回：    无
         ********************************函数描述******END***************/
        private void CloseProgressBar1()
        {
            // Closes frm_Progress1, which ends its modal loop started in ShowForm1.
            frm_Progress1.CloseBar();
            Thread.Sleep(10);
        }
        /*******************************************************************
        * 函数名         : InitLanguage
        * 函数功能       : 初始化语言选项
        * 输入           : null
        * 输出           : null        
        * 返回           : null
        * 说明           : null
        ********************************************************************/        
        private void InitLanguage()
        {
            // The resource base must be set before any CInfoStringName.GetInfoString lookup in
            // this form.
            CInfoStringName.SetResource("MivoNia.FormMain", typeof(MainForm));

            // en-US and any unknown value check English; only zh-CN checks Simplified Chinese.
            // Exactly one of the two items ends up checked.
            switch (m_obMainForm.GetLanguage())
            {
                case "en-US":
                    englishToolStripMenuItem.Checked = true;
                    简体中文ToolStripMenuItem.Checked = false;

                    break;
                case "zh-CN":
                    englishToolStripMenuItem.Checked = false;
                    简体中文ToolStripMenuItem.Checked = true;

                    break;
                default:
                    englishToolStripMenuItem.Checked = true;
                    简体中文ToolStripMenuItem.Checked = false;

                    break;
            }
        }

        /*********************************函数描述****START*************
        * 函数名：loadSettrings
        * 功能描述：访问配置文件，读入DataGridView显示，后台数据
        * 输入：    无
        * 输出：    无
        * 返回：    无
         ********************************函数描述******END***************/
        private void LoadSettrings()
        {
            #region LinkType
            // AT-Link selects combo index 0, enables the AT-Link firmware menus, and shows Debug,
            // OTP and the QSPI parameters. J-Link selects index 1, disables those menus and forces
            // QSPIEn false. Any other value falls back to index 0 like AT-Link but keeps Debug and
            // OTP hidden and leaves the QSPI controls as they are.
            if ("AT-Link" == ShareParameter.LinkType)
            {
                comboBox_LinkType.SelectedIndex = 0;

                richTextBox_ATLINKInfo.Visible = true;
                toolStripMenuItem_ATLink.Enabled = true;
                ATLinkFWUpdateToolStripMenuItem.Enabled = true;
                ATLinkFWUpdateManualtoolStripMenuItem.Enabled = true;
                ATLinkFWUpdateOnlinetoolStripMenuItem.Enabled = true;
                toolStripMenuItem_JLink.Enabled = false;

                DebugToolStripMenuItem.Visible = true;
                toolStripSeparator9.Visible = true;
                OTPtoolStripMenuItem.Visible = true;
                QSPIParamVisibleControl(true);
            }
            else if ("J-Link" == ShareParameter.LinkType)
            {
                comboBox_LinkType.SelectedIndex = 1;

                richTextBox_ATLINKInfo.Visible = false;
                toolStripMenuItem_ATLink.Enabled = false;
                ATLinkFWUpdateToolStripMenuItem.Enabled = false;
                ATLinkFWUpdateManualtoolStripMenuItem.Enabled = false;
                ATLinkFWUpdateOnlinetoolStripMenuItem.Enabled = false;

                toolStripMenuItem_JLink.Enabled = true;

                DebugToolStripMenuItem.Visible = false;
                toolStripSeparator9.Visible = false;
                OTPtoolStripMenuItem.Visible = false;

                ShareParameter.QSPIEn = false;
                QSPIParamVisibleControl(false);
            }
            else
            {
                comboBox_LinkType.SelectedIndex = 0;

                richTextBox_ATLINKInfo.Visible = true;
                toolStripMenuItem_ATLink.Enabled = true;
                ATLinkFWUpdateToolStripMenuItem.Enabled = true;
                ATLinkFWUpdateManualtoolStripMenuItem.Enabled = true;
                ATLinkFWUpdateOnlinetoolStripMenuItem.Enabled = true;
                toolStripMenuItem_JLink.Enabled = false;

                DebugToolStripMenuItem.Visible = false;
                toolStripSeparator9.Visible = false;
                OTPtoolStripMenuItem.Visible = false;
            }
            #endregion
            #region Other
            //TopAddr txt_address但显示内容
            txt_address.Text = ShareParameter.Address1;
            //TopAddr txt_Size 但显示内容
            txt_Size.Text = ShareParameter.Size1;
            // Port, port number and Bank 3 enable are reset on every load whatever the config
            // held, and the SPIM and QSPI buttons start disabled.
            ShareParameter.PortNum = 1;
            ShareParameter.Port = "SWD";
            btn_SPIM_Config.Enabled = false;
            ShareParameter.Bank3En = "false";
            btn_QSPI_Config.Enabled = false;
            //根据ShareParameter的初始化设置txt_Bank3Size的外观
            Bank3Size_updata(ShareParameter.Bank3Size);

            // A Bank 3 address that is not valid hexadecimal is replaced by "0".
            if (!ShareParameter.IsHexadecimal(ShareParameter.Bank3FLASHDA))
                ShareParameter.Bank3FLASHDA = "0";

            // BitMode must be 0, 1 or 2 to match the three cbox_datawidth entries; a saved 5 or -1
            // becomes 0.
            if (ShareParameter.BitMode < 0 || ShareParameter.BitMode > 2)
            {
                ShareParameter.BitMode = 0;
                cbox_datawidth.SelectedIndex = 0;
            }
            else
            {
                cbox_datawidth.SelectedIndex = ShareParameter.BitMode;
            }
            #endregion

            //注：此处设置过"System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false"后面能进入的下层不用再设置"System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false";
            //根据配置存储文件初始化Memory Info和File DataGrid。
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            // Saved files are opened on a worker thread so loading does not block the constructor;
            // that thread updates the file list UI through AddFileInfoToUIList, with the
            // cross-thread check turned off on the line above.
            Thread thOpenMultiFile = new Thread(OpenMultiFileForLoad);
            thOpenMultiFile.Start();

            //初始化J-Link添加ID
            if ("J-Link" == ShareParameter.LinkType)
            {
                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
                // MCU setup for J-Link runs on its own thread only when J-Link is the saved link
                // type.
                Thread th = new Thread(JLinkAddAT32MCUForThread);
                th.Start();
            }

            // Auto Show 
            tabControl1.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds ShareParameter.listFileInfo from the config file. Each entry's extension is
        /// checked, the file is opened, and its memory position is checked before it is added.
        /// </summary>
        public void OpenMultiFileForLoad()
        {
            List<string> flieNamelist = new List<string>();
            List<string> filePathlist = new List<string>();
            List<string> fileTypelist = new List<string>();

            // If the config cannot be loaded, or it lists no files, the method returns and the
            // existing file list is left as it is.
            XmlDocument xmlDoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
            if (xmlDoc == null)
                return;

            // The three lists run in parallel by index: flieNamelist holds each full file path and
            // filePathlist holds its start address as a hex string.
            OperateXML.GetMultiFileInfo(xmlDoc, ref flieNamelist, ref filePathlist, ref fileTypelist);

            if (flieNamelist.Count == 0)
                return;

            //清空文件信息链表
            ShareParameter.listFileInfo.Clear();

            for (int i = 0; i < flieNamelist.Count; i++)
            {
                //从OperateXML类中获取文件信息
                String tempPath = flieNamelist[i];
                // Get the file name.
                String temp1 = tempPath.Substring(tempPath.LastIndexOfAny(new char[] { '\\', '/' }));
                // Get the 1st char.
                String temp2 = temp1.Substring(1);
                // May distinguish lowercase and capital letters.
                String temp3 = temp2.ToUpper();

                FileInfo fileInfo = new FileInfo();
                fileInfo.FilePath = tempPath;
                // LoadFileType receives the bare file name, extension included.
                fileInfo.LoadFileType = temp2;
                String addrStr = filePathlist[i];
                // The address is parsed as base 16, so "08000000" gives 0x08000000.
                fileInfo.StartAddress = ShareParameter.StringToUInt32(addrStr, 16);

                // Only names ending in HEX, BIN, HENC, BENC, S19, SREC or SENC are loaded, matched
                // case-insensitively through temp3; other entries are skipped without a message.
                if (temp3.Substring(temp3.Length - 3, 3) != "HEX" &&
                    temp3.Substring(temp3.Length - 3, 3) != "BIN" &&
                    temp3.Substring(temp3.Length - 4, 4) != "HENC" &&
                    temp3.Substring(temp3.Length - 4, 4) != "BENC" &&
                    temp3.Substring(temp3.Length - 3, 3) != "S19" &&
                    temp3.Substring(temp3.Length - 4, 4) != "SREC" &&
                    temp3.Substring(temp3.Length - 4, 4) != "SENC")
                {

                }
                else
                {
                    // A file is added only if OpenDownloadFile succeeds. The whole list is then
                    // pushed to the UI again after each addition, so the display grows one file at
                    // a time.
                    if (true == OpenDownloadFile(ref fileInfo, true))
                    {
                        ShareParameter.CheckFileInMemoPos(ref fileInfo);
                        ShareParameter.listFileInfo.Add(fileInfo);
                        //更新File DataGrid的外观
                        AddFileInfoToUIList(ShareParameter.listFileInfo);
                    }
                }
            }
        }
        /********************************函数定义域****START**********************************
		 * 函数名称 : bool ReadRegeditForJlinkPath(out string pathText, out int JlinkVersion)
		 * 功能描述 : 读取注册表指定Jlink路径
		 * 输入     : null
		 * 输出     : pathText：事实路径
		 *				JlinkVersion：Jlink版本
		 * 返回     : true	正确完成
		               false	未正确完成	
		 
		 ********************************函数定义域****END**********************************/
        private bool ReadRegeditForJlinkPath(out string pathText, out int JlinkVersion)// --46
        {
            // Three lookups run in order: newest version subkey under the current user's J-Link
            // key, then the values on that key itself, then the same key under local machine. The
            // first that reads both values wins, and any exception, such as a missing key or
            // value, moves on to the next lookup.
            string Jlink_Install_Path = string.Empty;
            RegistryKey currentUserKey = Registry.CurrentUser;
            try
            {
                RegistryKey jlinkKey = currentUserKey.OpenSubKey("software\\segger\\J-Link");
                string[] jlinkVersionFloder = jlinkKey.GetSubKeyNames();
                // Subkey names are sorted as strings and the last is taken as the newest; with
                // names V9 and V10, V9 sorts last.
                Array.Sort(jlinkVersionFloder);
                RegistryKey key2 = currentUserKey.OpenSubKey("software\\segger\\J-Link\\" + jlinkVersionFloder[jlinkVersionFloder.Length - 1]);
                Jlink_Install_Path = key2.GetValue("InstallPath").ToString();
                string jlinkVersion = key2.GetValue("CurrentVersion").ToString();
                pathText = Jlink_Install_Path;
                // CurrentVersion is read as a string and converted by ShareParameter.IntParse.
                JlinkVersion = ShareParameter.IntParse(jlinkVersion);
                currentUserKey.Close();
                return true;
            }
            catch
            {

            }
            try
            {
                RegistryKey key3 = currentUserKey.OpenSubKey("software\\segger\\J-Link");
                Jlink_Install_Path = key3.GetValue("InstallPath").ToString();
                string jlinkVersion = key3.GetValue("CurrentVersion").ToString();
                pathText = Jlink_Install_Path;
                JlinkVersion = ShareParameter.IntParse(jlinkVersion);
                currentUserKey.Close();
                return true;
            }
            catch
            {

            }
            // The local machine hive is opened in the registry view that matches the operating
            // system's bitness, so a 32-bit process on a 64-bit system still reads the 64-bit
            // view.
            currentUserKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key3 = currentUserKey.OpenSubKey("software\\segger\\J-Link");
                Jlink_Install_Path = key3.GetValue("InstallPath").ToString();
                string jlinkVersion = key3.GetValue("CurrentVersion").ToString();
                pathText = Jlink_Install_Path;
                JlinkVersion = ShareParameter.IntParse(jlinkVersion);
                currentUserKey.Close();
                return true;
            }
            catch
            {

            }
            // When all three lookups fail, the out values are empty and 0, and the result is
            // false.
            currentUserKey.Close();
            pathText = string.Empty;
            JlinkVersion = 0;
            return false;
        }
        /********************************函数定义域****START**********************************
          * 函数名称 : bool ReadVersionForJlinkPath(string pathText, out string outpath, out int JlinkVersion)
          * 功能描述 : 根据JLink.exe路径读取注册表中对应的Jlink版本
          * 输入     : pathText：JLink.exe路径
          * 输出     : outpath：安装路径
          *				JlinkVersion：Jlink版本
          * 返回     : true	正确完成
                        false	未正确完成	
          
          ********************************函数定义域****END**********************************/
        private bool ReadVersionForJlinkPath(string pathText, out string outpath, out int JlinkVersion)// --46
        {
            // Outputs are set up front because an exception can jump past every assignment, and
            // out parameters must be set before any return.
            string Jlink_Install_Path = string.Empty;
            JlinkVersion = 0;
            outpath = string.Empty;
            RegistryKey currentUserKey = Registry.CurrentUser;
            try
            {
                RegistryKey jlinkKey = currentUserKey.OpenSubKey("software\\segger\\J-Link");
                string[] jlinkVersionFloder = jlinkKey.GetSubKeyNames();
                Array.Sort(jlinkVersionFloder);
                foreach (string jlinktemp in jlinkVersionFloder)
                {
                    RegistryKey key2 = currentUserKey.OpenSubKey("software\\segger\\J-Link\\" + jlinktemp);
                    Jlink_Install_Path = key2.GetValue("InstallPath").ToString();
                    string jlinkVersion = key2.GetValue("CurrentVersion").ToString();
                    // The match is exact and case-sensitive: InstallPath "C:\X" matches pathText
                    // "C:\X\JLink.exe" but not "c:\x\jlink.exe" or "C:\X\JLink.exe " with a
                    // trailing space.
                    if ((Jlink_Install_Path + "\\JLink.exe").Equals(pathText))
                    {
                        JlinkVersion = ShareParameter.IntParse(jlinkVersion);
                        outpath = Jlink_Install_Path;
                        // The first matching version subkey in sorted order wins. A subkey missing
                        // either value throws, which ends the loop and moves on to the next
                        // lookup.
                        return true;
                    }
                }
                currentUserKey.Close();
            }
            catch
            {

            }
            try
            {
                // Second try: the InstallPath and CurrentVersion values stored directly on the
                // current user's J-Link key.
                RegistryKey key3 = currentUserKey.OpenSubKey("software\\segger\\J-Link");
                Jlink_Install_Path = key3.GetValue("InstallPath").ToString();
                string jlinkVersion = key3.GetValue("CurrentVersion").ToString();
                if ((Jlink_Install_Path + "\\JLink.exe").Equals(pathText))
                {
                    JlinkVersion = ShareParameter.IntParse(jlinkVersion);
                    outpath = Jlink_Install_Path;
                    currentUserKey.Close();
                    return true;
                }

            }
            catch
            {

            }
            // Third try: the same comparison under the local machine J-Link key, in the view that
            // matches the operating system's bitness.
            currentUserKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key3 = currentUserKey.OpenSubKey("software\\segger\\J-Link");
                Jlink_Install_Path = key3.GetValue("InstallPath").ToString();
                string jlinkVersion = key3.GetValue("CurrentVersion").ToString();
                if ((Jlink_Install_Path + "\\JLink.exe").Equals(pathText))
                {
                    JlinkVersion = ShareParameter.IntParse(jlinkVersion);
                    outpath = Jlink_Install_Path;
                    currentUserKey.Close();
                    return true;
                }
            }
            catch
            {
            }
            // Reached only when no lookup matched pathText; the outputs return as empty and 0.
            pathText = string.Empty;
            JlinkVersion = 0;
            outpath = string.Empty;
            currentUserKey.Close();
            return false;
        }
    }
}
