/*
 * Runs device and download actions for the main form: a system-memory erase guarded by library and
 * protection checks, a check of the external flash bank settings, the link debug window, and
 * online updates for a desktop tool and for the probe firmware. Every online update first calls
 * OnlineResourceXMLDownload, which refreshes a version XML and a resource XML in the zh-CN folder
 * under the current directory. The callers then read Version, URL/URLEN and Size entries from the
 * resource XML. They pack the version into an integer with VersionString2Int and compare it with a
 * fixed value or with the connected probe's version. A newer version is downloaded with resume
 * support. Menu handlers start STA worker threads that copy the window thread's cultures, and
 * those workers use Invoke for cursor changes and folder dialogs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Globalization;
using MivoNia;
using System.IO;

namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
        /// <summary>
        /// Every exit path closes the progress bar that is reset at the start. The erase runs only
        /// after BeginOperationCheck passes, GetSlibStatus does not report 2, and the link reports
        /// no read protection. A nonzero erase status goes to OperationResultErrorInfo with the
        /// failure text.
        /// </summary>
        private void SysMemoryEraseThread ()
        {
            //清除进度条
            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("SysMemo_Erase_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("SysMemo_Erase_Wait_Info"), false);
            // If the pre-operation check fails, the worker stops before anything is sent to the
            // device, and the bar is closed here because nothing else will close it.
            if (!BeginOperationCheck(true))
            {
                CloseProgressBar();
                return;
            }

            // These four out values are required by the GetSlibStatus signature; this method only
            // looks at the returned status code.
            ushort addrOffset = 0;
            ushort addrLength = 0;
            ushort bankOffset1 = 0;
            ushort bankLength1 = 0;
            // A status of 2 blocks the erase with a service-notification error box and a status
            // line. Every other status lets the erase continue.
            if (2 == GetSlibStatus(out addrOffset, out addrLength, out bankOffset1, out bankLength1))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_OperateSector_InSlib"),
                CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                MessageBoxButtons.OK, MessageBoxIcon.Stop,
                MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("Info_Slib_OperateSector_InSlib"));
                return;
            }
            //判断是否可操作
            bool bPartialWriteProtect = false;
            bool bPartialReadProtect = false;
            // Both flags are filled by the link interface, but only the read-protect flag below
            // decides whether the erase is refused.
            m_LinkInterface.HasBeenEraseWriteProtect(out bPartialWriteProtect, out bPartialReadProtect);
            //部分擦写保护
            if (bPartialReadProtect)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Erase_Addr_Protected"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Erase_Addr_Protected"));
                CloseProgressBar();
                return;
            }
            byte returnStatus = 0;
            // Zero means success. Any other byte is treated as an error code and passed on
            // unchanged for display.
            returnStatus = m_LinkInterface.SysMemoryErase();
            if (0 != returnStatus)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("SysMemo_Erase_Failed_Info"));
                OperationResultErrorInfo(returnStatus, CInfoStringName.GetInfoString("SysMemo_Erase_Failed_Info"));
                CloseProgressBar();
                return;
            }
            // On success the bar is closed before the completion text is shown, matching the order
            // used on the failure paths.
            CloseProgressBar();
            OprationInfoDisplay(CInfoStringName.GetInfoString("SysMemo_Erase_Info"));
        }

        /// <summary>
        /// Checks the Bank3 settings in a fixed order and stops at the first failure, which shows a
        /// box and returns false. The type name and size must be non-empty, and FLASH_DA must be
        /// non-empty, hexadecimal and a multiple of 4. True is returned only when every check
        /// passes.
        /// </summary>
        private bool SPIMParamCheck ()
        {
            if (string.IsNullOrEmpty(ShareParameter.Bank3TypeName) || string.IsNullOrEmpty(ShareParameter.Bank3Size))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("NOSPIM_Type_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay(CInfoStringName.GetInfoString("NOSPIM_Type_Info"));
                return false;
            }
            if (string.IsNullOrEmpty(ShareParameter.Bank3FLASHDA))
            {
                // The message is built from a literal prefix plus a localized suffix. The box text
                // has a space after the prefix, but the status-line text below has none.
                MessageBox.Show("FLASH_DA " + CInfoStringName.GetInfoString("Isnot_Empty_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Stop,
                    MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay("FLASH_DA" + CInfoStringName.GetInfoString("Isnot_Empty_Info"));
                return false;
            }
            if (!ShareParameter.IsHexadecimal(ShareParameter.Bank3FLASHDA))
            {
                MessageBox.Show("FLASH_DA " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Stop,
                    MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay("FLASH_DA" + CInfoStringName.GetInfoString("Input_HEX_Error_Info"));
                return false;
            }

            // FLASH_DA is parsed in base 16 only after the hex check above, so this conversion
            // sees digits it can read. For example, "2000" gives 8192, which passes the alignment
            // test.
            uint FlashDA = ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16);
            // The address must be 4-byte aligned. For example, "2002" gives 8194, and 8194 % 4 =
            // 2, so it is rejected. Unlike the checks above, this failure shows only a box and
            // writes no status line.
            if ((FlashDA % 4) != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Bank3_FlashDA_not4BytesError_Info"),
                                CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Opens the debug dialog modally with the shared link interface. It does so only when a
        /// device is connected, the link type is not "J-Link" and ATLinkStatusCheck passes. The
        /// J-Link case returns without any message.
        /// </summary>
        private void DebugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"));
                return;
            }
            if (ShareParameter.LinkType == "J-Link")
            {
                return;
            }
            if (!ATLinkStatusCheck())
            { return; }

            ATLinkDebugForm frm = new ATLinkDebugForm(m_LinkInterface);
            frm.ShowDialog(this);
        }

        private void ICPAutoDownload_toolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This static setting turns off WinForms' cross-thread control check for the whole
            // process, so the worker's direct control access does not throw.
            Control.CheckForIllegalCrossThreadCalls = false;
            Thread NewThread = new Thread(new ThreadStart(ICPToolOnlineDownload_ThreadForMenu));
            // The worker copies both cultures so that it runs with the same culture settings as
            // the window thread.
            NewThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            NewThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            // STA is set before Start because the folder browser the worker opens is a shell
            // dialog, and shell dialogs need a single-threaded apartment.
            NewThread.SetApartmentState(ApartmentState.STA);
            NewThread.Start();
        }

        /// <summary>
        /// Menu-driven ICP tool check. Unlike ICPToolOnlineDownload_ThreadForRun, it reports a
        /// network failure, a missing URL and an up-to-date result in message boxes. The user
        /// always chooses the save folder.
        /// </summary>
        private void ICPToolOnlineDownload_ThreadForMenu()
        {
            string strCurrentDir = ShareParameter.strCurrentDir;
            string strFullPathStore = strCurrentDir + "\\zh-CN\\";
            string XmlVersionFile = strFullPathStore + "ResourceXmlVersion.xml";
            string XmlResourceFile = strFullPathStore + "WeldefenDownloadResource.xml";
            string errorInfo = string.Empty;

            // The cursor is a property of the window, so it is set through Invoke from this worker
            // thread and restored on both the failure path and the success path.
            this.Invoke(new Action(() => this.Cursor = Cursors.WaitCursor));
            if (!OnlineResourceXMLDownload(XmlVersionFile, XmlResourceFile, out errorInfo))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ICP_Network_Connection_Failed_Info") + errorInfo,
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                this.Invoke(new Action(() => this.Cursor = Cursors.Arrow));
                return;
            }
            this.Invoke(new Action(() => this.Cursor = Cursors.Arrow));

            string strICPToolVersion = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "Version");
            // The version parts are read as hex. For example, "3.0.21" packs to 0x030021, and
            // "3.0.20" packs to 0x030020. A string that cannot be parsed gives 0 and lands in the
            // up-to-date branch.
            int iVersion = VersionString2Int(strICPToolVersion, NumberStyles.HexNumber);
            // The comparison is strict, so only versions above 0x030020 are offered. A value equal
            // to it shows the current-version message instead.
            if (iVersion > 0x030020)
            {
                if (MessageBox.Show(CInfoStringName.GetInfoString("ICP_New_Version_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.Cancel)
                {
                    return;
                }
                FolderBrowserDialog FolderBrowserDlg = new FolderBrowserDialog();
                // The folder dialog is created here but shown on the window thread through Invoke
                // and owned by m_ThisForm. Any result other than OK ends the flow silently.
                if ((DialogResult)Invoke(new Func<DialogResult>(() => FolderBrowserDlg.ShowDialog(m_ThisForm))) != DialogResult.OK)
                    return;
                string downloadFile = string.Empty;
                // A backslash is appended so the download routine receives a folder path that ends
                // in a separator.
                string strFileSaveFolder = FolderBrowserDlg.SelectedPath + "\\";

                string url = string.Empty;

                // A language string containing "en-" prefers the URLEN entry and falls back to URL
                // when URLEN is null or empty. Any other language reads URL directly.
                if (ShareParameter.Language.IndexOf("en-") != -1)
                {
                    url = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "URLEN");
                    if (string.IsNullOrEmpty(url))
                        url = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "URL");
                }
                else
                    url = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "URL");

                string strFileSize = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "Size");
                // The Size entry is converted by StringToInt32, with the class constant
                // ATLINKFWFILE_VERSION_LENGTH as the second argument. A result of 0 selects the
                // other progress-bar mode below.
                int intFileSize = ShareParameter.StringToInt32(strFileSize, ATLINKFWFILE_VERSION_LENGTH);

                // An empty URL is reported as a network failure, because there is nothing to
                // download.
                if (url == string.Empty)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ICP_Network_Connection_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Stop,
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return;
                }

                // ShowProgressBar1 gets 0 when no file size is known and 1 when a size was read.
                if (intFileSize == 0)
                    ShowProgressBar1(0);
                else
                    ShowProgressBar1(1);

                SetProgressBarInfo1(CInfoStringName.GetInfoString("Download_Programming_Info"));
                // Download_ResumeBreakPoint returns success and passes back the saved file path
                // through downloadFile. That path is appended to both the success message and the
                // failure message.
                bool DwlResult = m_URLDownload.Download_ResumeBreakPoint(url, strFileSaveFolder, intFileSize, out downloadFile);
                // The bar is closed before the result box so it does not stay open behind the
                // modal message.
                CloseProgressBar1();
                if (DwlResult)
                    MessageBox.Show(CInfoStringName.GetInfoString("ICP_Download_Success_Info") + downloadFile,
                        CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                else
                    MessageBox.Show(CInfoStringName.GetInfoString("ICP_Download_Failed_Info") + downloadFile,
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ICP_Current_New_Version_Info"),
                               CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                               MessageBoxButtons.OK, MessageBoxIcon.Information,
                               MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
        }

        /// <summary>
        /// Quiet variant of the ICP check. It waits one second, then returns without a message on a
        /// network failure or an empty URL. When a newer tool exists, it marks the help menu and
        /// the ICP item with ImageAndText before deciding whether to prompt. The prompt depends on
        /// ShareParameter.ShowVersionUpgradeBox and a VersionConfirmMessageBox rather than a plain
        /// OK/Cancel box.
        /// </summary>
        private void ICPToolOnlineDownload_ThreadForRun()
        {
            Thread.Sleep(1000);
            string strCurrentDir = ShareParameter.strCurrentDir;
            string strFullPathStore = strCurrentDir + "\\zh-CN\\";
            string XmlVersionFile = strFullPathStore + "ResourceXmlVersion.xml";
            string XmlResourceFile = strFullPathStore + "WeldefenDownloadResource.xml";
            string errorInfo = string.Empty;

            if (!OnlineResourceXMLDownload(XmlVersionFile, XmlResourceFile, out errorInfo))
            { return; }

            String strICPToolVersion = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "Version");
            int iVersion = VersionString2Int(strICPToolVersion, NumberStyles.HexNumber);
            // This uses the same strict threshold and hex parsing as the menu variant, so both
            // variants agree on what counts as newer.
            if (iVersion > 0x030020)
            {
                // These menu styles are set before the prompt checks, so the marks stay even when
                // the prompt is disabled or declined.
                helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                ICPAutoDownload_toolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

                //是否显示版本升级提示框
                if (!ShareParameter.ShowVersionUpgradeBox)
                    return;
                VersionConfirmMessageBox confirmBox = new VersionConfirmMessageBox();
                // Dialogs of this worker thread are shown on the window's thread, as Mono needs.
                Invoke(new Func<DialogResult>(() => confirmBox.ShowDialog(this)));
                // The dialog's show-again choice is stored back, so a false value makes later runs
                // return at the check above after marking the menus.
                ShareParameter.ShowVersionUpgradeBox = confirmBox.m_showAgainFlag;
                // The user declined, so the flow stops here with the menu marks kept.
                if (!confirmBox.m_continueFlag)
                    return;
                FolderBrowserDialog FolderBrowserDlg = new FolderBrowserDialog();
                if ((DialogResult)Invoke(new Func<DialogResult>(() => FolderBrowserDlg.ShowDialog(m_ThisForm))) != DialogResult.OK)
                    return;

                string downloadFile = string.Empty;
                string strFileSaveFolder = FolderBrowserDlg.SelectedPath + "\\";

                string url = string.Empty;

                if (ShareParameter.Language.IndexOf("en-") != -1)
                {
                    url = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "URLEN");
                    if (string.IsNullOrEmpty(url))
                        url = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "URL");
                }
                else
                    url = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "URL");

                string strFileSize = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "WeldefenTool", "ICP Tool", "Size");
                int intFileSize = ShareParameter.StringToInt32(strFileSize, ATLINKFWFILE_VERSION_LENGTH);

                // An empty URL ends this quiet variant without telling the user.
                if (url == string.Empty)
                {
                    return;
                }

                if (intFileSize == 0)
                    ShowProgressBar1(0);
                else
                    ShowProgressBar1(1);
                SetProgressBarInfo1(CInfoStringName.GetInfoString("Download_Programming_Info"));
                bool blInfoReturn = m_URLDownload.Download_ResumeBreakPoint(url, strFileSaveFolder, intFileSize, out downloadFile);
                CloseProgressBar1();
                if (blInfoReturn)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ICP_Download_Success_Info") + downloadFile,
                                    CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                }
                else
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ICP_Download_Failed_Info") + downloadFile,
                                    CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Stop,
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                }
            }
            else
            {
                // The help item is first set to text only and then recomputed. It stays text only
                // when both the firmware item and the ICP item are text only. If either sub-item
                // is marked with an image, the help item shows ImageAndText as well.
                helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;

                if ((ATLinkFWUpdateOnlinetoolStripMenuItem.DisplayStyle == ToolStripItemDisplayStyle.Text) &&
                    (ICPAutoDownload_toolStripMenuItem.DisplayStyle == ToolStripItemDisplayStyle.Text))
                {
                    helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                }
                else
                {
                    helpToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                }
            }
        }
        private int VersionString2Int(string strVersion, NumberStyles style)
        {
            try
            {
                // With no dot, IndexOf returns -1 and Substring(0, -1) throws, so the method
                // returns 0.
                string strSub1 = strVersion.Substring(0, strVersion.IndexOf("."));
                string strSub2 = strVersion.Substring(strVersion.IndexOf(".") + 1);
                string strSub3 = strSub2.Substring(strSub2.IndexOf(".") + 1);
                // This runs after strSub3 is taken, because strSub2 still has to hold the
                // remainder "b.c" when the third part is cut from it.
                strSub2 = strSub2.Substring(0, strSub2.IndexOf("."));
                byte[] byData = new byte[3];
                byData[0] = byte.Parse(strSub1, style);
                byData[1] = byte.Parse(strSub2, style);
                byData[2] = byte.Parse(strSub3, style);
                int iVersion = (byData[0] << 16) + (byData[1] << 8) + byData[2];
                return iVersion;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The version file is downloaded on every call. The resource XML is downloaded only when
        /// it is missing locally or when its version differs from the version file's version. Any
        /// failed download returns false with errorInfo from the download routine; otherwise the
        /// method returns true. When neither version parses, both become 0 and compare equal, so
        /// the existing resource XML is kept.
        /// </summary>
        private bool OnlineResourceXMLDownload(string XmlVersionFile, string XmlResourceFile, out string errorInfo)
        {
            string sVersionFileName = "ResourceXmlVersion.xml";
            string sResourcXMLFileName = "WeldefenDownloadResource.xml";
            int iOnlineFWVersion = 0;
            int iLocalFWVersion = 0;
            errorInfo = string.Empty;

            if (!m_URLDownload.Download_ResourceFile(sVersionFileName, XmlVersionFile, out errorInfo))
            {
                return false;
            }
            string sOnlineVersion = OperateXML.GetXMLVersion(XmlVersionFile);
            iOnlineFWVersion = VersionString2Int(sOnlineVersion, NumberStyles.HexNumber);

            if (!File.Exists(XmlResourceFile))
            {
                if (!m_URLDownload.Download_ResourceFile(sResourcXMLFileName, XmlResourceFile, out errorInfo))
                {
                    return false;
                }
            }
            else
            {
                // sOnlineVersion is reused here to hold the version read from the local resource
                // XML.
                sOnlineVersion = OperateXML.GetXMLVersion(XmlResourceFile);
                iLocalFWVersion = VersionString2Int(sOnlineVersion, NumberStyles.HexNumber);
                // Any difference, older or newer, triggers a fresh download, so the local file
                // follows the online one exactly.
                if (iOnlineFWVersion != iLocalFWVersion)
                {
                    if (!m_URLDownload.Download_ResourceFile(sResourcXMLFileName, XmlResourceFile, out errorInfo))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs on the window thread as a click handler, so the cursor is set directly and the
        /// window waits while the XML files are refreshed. The resource dialog opens only after the
        /// refresh succeeds.
        /// </summary>
        private void WeldefenResouceDownload_toolStripMenuItem_Click(object sender, EventArgs e)
        {
            string strCurrentDir = ShareParameter.strCurrentDir;
            string strFullPathStore = strCurrentDir + "\\zh-CN\\";
            string XmlVersionFile = strFullPathStore + "ResourceXmlVersion.xml";
            string XmlResourceFile = strFullPathStore + "WeldefenDownloadResource.xml";
            string errorInfo = string.Empty;

            this.Cursor = Cursors.WaitCursor;
            if (!OnlineResourceXMLDownload(XmlVersionFile, XmlResourceFile, out errorInfo))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ICP_Network_Connection_Failed_Info") + errorInfo,
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.Cursor = Cursors.Arrow;
                return;
            }
            this.Cursor = Cursors.Arrow;
            WeldefenMcuResource WeldefenMcuResourceForm = new WeldefenMcuResource();
            WeldefenMcuResourceForm.ShowDialog(this);
        }

        private void ATLinkFWUpdateOnlinetoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The same connection and probe-status checks as the debug menu. There is no J-Link
            // exception here, and the checks run on the window thread before the worker starts.
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"));
                return;
            }
            if (!ATLinkStatusCheck())
            { return; }
            // The thread setup matches the ICP menu handler: the cross-thread check is turned off,
            // both cultures are copied and STA is set for any dialogs.
            Control.CheckForIllegalCrossThreadCalls = false;
            Thread NewThread = new Thread(new ThreadStart(ATLinkFWUpdateOnlineThread));
            NewThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            NewThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            NewThread.SetApartmentState(ApartmentState.STA);
            NewThread.Start();
        }

        /// <summary>
        /// Reads the probe's version, downloads newer matching firmware, and validates it. When the
        /// file's version can be read, it must exceed the probe's version. Then the file is handed
        /// to ATLinkFWUpdateThread and deleted once that call returns. If the version read fails,
        /// it shows an error and calls DisConnectOperation(1, true, 0).
        /// </summary>
        private void ATLinkFWUpdateOnlineThread()
        {
            // The buffer holds four bytes: the first three are the version and the fourth is the
            // hardware variant cast to ATLinkHWVerison.
            byte[] byResult = new byte[4];
            byte ErrorStatus = m_LinkInterface.GetATLINKVersion(byResult);
            if (ErrorStatus != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"),
                       CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                       MessageBoxButtons.OK, MessageBoxIcon.Stop,
                       MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_DeviceOpen_Error_Info"), false);
                DisConnectOperation(1, true, 0);
                return;
            }
            // This packs the bytes the same way VersionString2Int does, so the two values compare
            // directly. For example, bytes 2, 1 and 5 give 0x020105.
            int ATLinkVersion = (byResult[0] << 16) + (byResult[1] << 8) + byResult[2];

            string downloadFile = ATLinkFWOnlineDownload(ATLinkVersion, (ATLinkHWVerison)byResult[3]);
            // An empty path means the user cancelled, no newer firmware exists or the download
            // failed. In each case the user was already told inside the download method.
            if (downloadFile == string.Empty)
                return;

            if (!GetATLinkFWFileValid(downloadFile, (ATLinkHWVerison)byResult[3], true))
            { return; }

            Int32 FWVersion = 0;
            // This second gate checks the downloaded file itself. If the file's version cannot be
            // read, the gate is skipped and the upgrade still proceeds.
            if (ATLinkFWUpgrade.GetATLinkFWFileVersion(out FWVersion, (ATLinkHWVerison)byResult[3], downloadFile))
            {
                // A file that is equal to or older than the probe's version is refused with the
                // same message used when no online update is offered.
                if (FWVersion <= ATLinkVersion)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_HighVersion_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return;
                }
            }

            ATLinkFWUpdateThread(downloadFile);
            if (File.Exists(downloadFile))
                File.Delete(downloadFile);
        }

        /// <summary>
        /// Refreshes the XML files, picks the resource section from the hardware variant and
        /// compares versions. It downloads into the zh-CN folder rather than a folder the user
        /// chooses. It returns the saved file path, or an empty string on a network failure,
        /// cancellation, an empty URL, a failed download, or when the online version is not newer.
        /// </summary>
        private string ATLinkFWOnlineDownload(int iATLinkVersion, ATLinkHWVerison HWVersion)
        {
            string strCurrentDir = ShareParameter.strCurrentDir;
            string strFullPathStore = strCurrentDir + "\\zh-CN\\";
            string XmlVersionFile = strFullPathStore + "ResourceXmlVersion.xml";
            string XmlResourceFile = strFullPathStore + "WeldefenDownloadResource.xml";
            string downloadFile = string.Empty;
            string errorInfo = string.Empty;

            this.Invoke(new Action(() => this.Cursor = Cursors.WaitCursor));
            if (!OnlineResourceXMLDownload(XmlVersionFile, XmlResourceFile, out errorInfo))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ICP_Network_Connection_Failed_Info") + errorInfo,
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                this.Invoke(new Action(() => this.Cursor = Cursors.Arrow));
                return downloadFile;
            }
            this.Invoke(new Action(() => this.Cursor = Cursors.Arrow));

            String strHWVersion = string.Empty;
            // Each known hardware variant selects a section name in the resource XML. Several of
            // these names differ from the enum member names, and any unrecognized value falls back
            // to the "EZ" section.
            if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ)
                strHWVersion = "EZ";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_BASIC)
                strHWVersion = "Basic";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_PRO)
                strHWVersion = "Pro";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_PRO_E)
                strHWVersion = "Pro_E";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_E)
                strHWVersion = "EZ_E";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_BASIC_E)
                strHWVersion = "Basic_E";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_ISO)
                strHWVersion = "ISO";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_BASIC_E1)
                strHWVersion = "Basic_E1";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_E256)
                strHWVersion = "EZ_E256";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_PLUS)
                strHWVersion = "Plus_V10";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE)
                strHWVersion = "EZ_V20";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE_E)
                strHWVersion = "EZ_V21";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_SLT_WB415_V10)
                strHWVersion = "SLT_WB415_V10";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10)
                strHWVersion = "ISO_Plus_V10";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_SLT_WB415_V11)
                strHWVersion = "SLT_WB415_V11";
            else
                strHWVersion = "EZ";

            String strATLinkVersion = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "ATLinkFW", strHWVersion, "Version");
            // Unlike the ICP tool, firmware version parts are parsed as decimal digits only. For
            // example, "2.1.5" gives 0x020105, which equals a probe reporting bytes 2, 1 and 5 and
            // so is not offered.
            int iVersion = VersionString2Int(strATLinkVersion, NumberStyles.None);
            // The comparison is strict. An equal or older online version shows an information box
            // and returns the still-empty path.
            if (iVersion > iATLinkVersion)
            {
                if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_New_Version_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.Cancel)
                {
                    return downloadFile;
                }

                string url = string.Empty;
                // The firmware is saved next to the XML files, and the caller deletes it after the
                // upgrade.
                string strFileSaveFolder = strFullPathStore;

                if (ShareParameter.Language.IndexOf("en-") != -1)
                {
                    url = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "ATLinkFW", strHWVersion, "URLEN");
                    if (string.IsNullOrEmpty(url))
                        url = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "ATLinkFW", strHWVersion, "URL");
                }
                else
                    url = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "ATLinkFW", strHWVersion, "URL");

                string strFileSize = OperateXML.GetURLDownloadXMLElement(XmlResourceFile, "ATLinkFW", strHWVersion, "Size");
                // The Size conversion and the progress-bar mode choice below follow the same rules
                // as the ICP download.
                int intFileSize = ShareParameter.StringToInt32(strFileSize, ATLINKFWFILE_VERSION_LENGTH);

                if (url == string.Empty)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ICP_Network_Connection_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Stop,
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return downloadFile;
                }

                if (intFileSize == 0)
                    ShowProgressBar1(0);
                else
                    ShowProgressBar1(1);
                SetProgressBarInfo1(CInfoStringName.GetInfoString("Download_Programming_Info"));
                bool DwlResult = m_URLDownload.Download_ResumeBreakPoint(url, strFileSaveFolder, intFileSize, out downloadFile);
                CloseProgressBar1();
                if (!DwlResult)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLinkFW_Download_Failed_Info") + downloadFile,
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Stop,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    // An empty string is returned instead of downloadFile, so a partial or failed
                    // file path never reaches validation or upgrade.
                    return string.Empty;
                }

                return downloadFile;
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_FWUpdata_HighVersion_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return downloadFile;
            }
        }
    }
}
