/*
 * Handles several tasks for the main form: picking and downloading probe firmware, editing the
 * memory grid, registering devices with the JLink install, erasing and protecting the BLE chip,
 * and setting up the UI for each MCU series. Firmware lookups read the resource XML under
 * ShareParameter.strCurrentDir\zh-CN and compare its version with the local firmware file's
 * version. The JLink methods store the install path, devices XML path and version in
 * ShareParameter, and JLinkSupportATDevice later reads that XML path. BLE menu handlers run their
 * checks on the UI thread, then start a worker thread that drives m_LinkInterface and reports
 * through the progress bar, OprationInfoDisplay and message boxes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Microsoft.Win32;
using System.Threading;


namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {

        /// <summary>
        /// Downloads the firmware listed for the given probe hardware and returns the local file
        /// name, or an empty string when the download XML is missing, no URL is listed, or the
        /// download fails. The directory is always the zh-CN resource folder, whatever the UI
        /// language; only the URL choice depends on the language.
        /// </summary>
        private string ATLinkOnlineDownload_ForConnect(ATLinkHWVerison HWVersion)
        {
            string strDataBaseDir = ShareParameter.strCurrentDir;
            string strNewResDir = strDataBaseDir + "\\" + "zh-CN" + "\\";
            string strResVerPath = strNewResDir + "ResourceXmlVersion.xml";
            string strResDownloadPath = strNewResDir + "WeldefenDownloadResource.xml";
            string strATLinkFWPath = string.Empty;
            string fileName = string.Empty;

            // Without the download list there is nothing to look up, so the caller gets the empty
            // path.
            if (!File.Exists(strResDownloadPath))
            {
                return strATLinkFWPath;
            }

            string DB_ATLinkType = string.Empty;
            // Maps the hardware version to the element key used in the XML. Any value not listed
            // falls back to "EZ", so an unknown probe looks up the EZ entry. This table is
            // repeated in GetATLinkFWLatestVersion; the two must be kept in step.
            if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ) DB_ATLinkType = "EZ";
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_BASIC) DB_ATLinkType = ("Basic");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_PRO) DB_ATLinkType = ("Pro");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_PRO_E) DB_ATLinkType = ("Pro_E");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_E) DB_ATLinkType = ("EZ_E");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_BASIC_E) DB_ATLinkType = ("Basic_E");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_ISO) DB_ATLinkType = ("ISO");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_BASIC_E1) DB_ATLinkType = ("Basic_E1");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_E256) DB_ATLinkType = ("EZ_E256");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_PLUS) DB_ATLinkType = ("Plus_V10");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE) DB_ATLinkType = ("EZ_V20");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE_E) DB_ATLinkType = ("EZ_V21");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_SLT_WB415_V10) DB_ATLinkType = ("SLT_WB415_V10");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10) DB_ATLinkType = ("ISO_Plus_V10");
            else if (HWVersion == ATLinkHWVerison.HW_VERSION_SLT_WB415_V11) DB_ATLinkType = ("SLT_WB415_V11");
            else DB_ATLinkType = "EZ";

            string strServerVersion = OperateXML.GetURLDownloadXMLElement(strResDownloadPath, "ATLinkFW", DB_ATLinkType, "Version");
            //Version 
            int intVersion = VersionString2Int(strServerVersion, System.Globalization.NumberStyles.None);
            //FW full path
            fileName = string.Empty;
            //String Directory
            string ATLinkDownloadDir = strNewResDir;
            //HTTP Download URL
            string urlPath = string.Empty;
            // English UIs (any language string containing "en-") prefer the URLEN entry and fall
            // back to URL when it is empty. Every other language reads URL directly.
            if (ShareParameter.Language.IndexOf("en-") != -1)
            {
                urlPath = OperateXML.GetURLDownloadXMLElement(strResDownloadPath, "ATLinkFW", DB_ATLinkType, "URLEN");
                if (string.IsNullOrEmpty(urlPath))
                    urlPath = OperateXML.GetURLDownloadXMLElement(strResDownloadPath, "ATLinkFW", DB_ATLinkType, "URL");
            }
            else
            {
                urlPath = OperateXML.GetURLDownloadXMLElement(strResDownloadPath, "ATLinkFW", DB_ATLinkType, "URL");
            }
            //FW size
            string sizeString = OperateXML.GetURLDownloadXMLElement(strResDownloadPath, "ATLinkFW", DB_ATLinkType, "Size");
            // A missing or unparsable Size entry gives whatever StringToInt32 returns for its
            // second argument. The progress bar mode below depends on whether the result is zero.
            int FWSize = ShareParameter.StringToInt32(sizeString, ATLINKFWFILE_VERSION_LENGTH);

            // A null urlPath is not caught here, because only an exact empty string returns early.
            if (urlPath == string.Empty)
            {
                return strATLinkFWPath;
            }
            //Display Downlaod Process Bar & information
            if (FWSize == 0)
                ShowProgressBar1((int)(0));
            else
                ShowProgressBar1((int)(1));

            SetProgressBarInfo1(CInfoStringName.GetInfoString("Download_Programming_Info"));

            // The download blocks this thread until it ends. fileName is filled by the downloader
            // and is only returned when it reports success.
            bool bResult = m_URLDownload.Download_ResumeBreakPoint(urlPath, ATLinkDownloadDir, FWSize, out fileName);

            // The progress bar is closed before checking the result, so it goes away on both
            // success and failure.
            CloseProgressBar1();

            if (!bResult)
            {
                return strATLinkFWPath;
            }
            else
            {
                return fileName;
            }
        }
        /// <summary>
        /// Get latest ATLink firmware version from download list or local file
        /// </summary>
        /// <param name="bHWVersion"></param>
        /// <param name="FWPos"></param>
        public int GetATLinkFWLatestVersion(ATLinkHWVerison bHWVersion, out int FWPos)
        {
            // Builds the same resource paths as ATLinkOnlineDownload_ForConnect. Both XML files
            // must exist before the server version is read.
            string strDataBaseDir = ShareParameter.strCurrentDir;
            string strNewResDir = strDataBaseDir + "\\" + "zh-CN" + "\\";
            string strResVerPath = strNewResDir + "ResourceXmlVersion.xml";
            string strResDownloadPath = strNewResDir + "WeldefenDownloadResource.xml";

            // Server_Version stays 0 when either XML file is missing, so the local file version
            // wins unless it is also 0 or lower.
            int Server_Version = 0;
            int Local_Version = 0;
            FWPos = 0;
            if (File.Exists(strResVerPath) && File.Exists(strResDownloadPath))
            {
                string ATLinkType = string.Empty;
                if (bHWVersion == ATLinkHWVerison.HW_VERSION_EZ) ATLinkType = "EZ";
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_BASIC) ATLinkType = ("Basic");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_PRO) ATLinkType = ("Pro");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_PRO_E) ATLinkType = ("Pro_E");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_EZ_E) ATLinkType = ("EZ_E");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_BASIC_E) ATLinkType = ("Basic_E");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_ISO) ATLinkType = ("ISO");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_BASIC_E1) ATLinkType = ("Basic_E1");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_EZ_E256) ATLinkType = ("EZ_E256");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_PLUS) ATLinkType = ("Plus_V10");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE) ATLinkType = ("EZ_V20");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE_E) ATLinkType = ("EZ_V21");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_SLT_WB415_V10) ATLinkType = ("SLT_WB415_V10");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10) ATLinkType = ("ISO_Plus_V10");
                else if (bHWVersion == ATLinkHWVerison.HW_VERSION_SLT_WB415_V11) ATLinkType = ("SLT_WB415_V11");
                else ATLinkType = "EZ";

                string strServerVersion = OperateXML.GetURLDownloadXMLElement(strResDownloadPath, "ATLinkFW", ATLinkType, "Version");

                Server_Version = VersionString2Int(strServerVersion, System.Globalization.NumberStyles.None);
            }

            // Reads the version of the firmware file held locally for this hardware. It runs
            // whether or not the server list exists.
            ATLinkFWUpgrade.GetATLinkFWFileVersion(out Local_Version, bHWVersion, string.Empty);

            // The server entry is chosen only when it is strictly newer. On a tie, for example
            // both equal to 0x010203, the local version is returned with FWPos 0.
            if (Server_Version > Local_Version)
            {
                FWPos = 1;
                return Server_Version;
            }
            else
            {
                FWPos = 0;
                return Local_Version;
            }
        }

        //check ATLink FIrmware upgrade or not
        public bool ATLinkFWNeedUpgrade(byte[] bATLinkVersion)
        {
            // Expects at least 4 bytes: bytes 0 to 2 are the running firmware version and byte 3
            // is the hardware version. A shorter array throws IndexOutOfRangeException.
            int FWPos = 0;
            int FWLatestVSN = GetATLinkFWLatestVersion((ATLinkHWVerison)bATLinkVersion[3], out FWPos);
            // Packs the three version bytes big-endian into one int. For example {1, 2, 3} gives
            // 0x010203 = 66051, which is then compared with the value from
            // GetATLinkFWLatestVersion.
            int FWCurrentVSN = ((int)bATLinkVersion[0] << 16) + ((int)bATLinkVersion[1] << 8) + (int)bATLinkVersion[2];
            // Equal versions report no upgrade; only a strictly larger latest version returns
            // true.
            if (FWLatestVSN > FWCurrentVSN)
                return true;
            return false;
        }

        /// <summary>
        /// Deal calculate CRC32 File
        /// </summary>
        private void FlashCRCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passes null sender and args, so button_FlashCRC_Click must not depend on either.
            button_FlashCRC_Click(null, null);
        }

        /// <summary>
        /// Edit content should be Hex chars
        /// </summary>
        private void textBoxAddr_Read_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled to true drops the key. Any character whose upper-case form is not a
            // hex digit or backspace is rejected, so cells and address boxes only take hex digits
            // and deletions.
            e.Handled = ("0123456789ABCDEFabcdef\b".IndexOf(char.ToUpper(e.KeyChar)) < 0);
        }

        /// <summary>
        /// Data Grid Wiev Cell Value Changed
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Holds one row of 16 bytes whatever the data width; the width selects how many cells
            // fill it.
            byte[] byte_temp = new byte[16];
            int Row = e.RowIndex;
            int Col = e.ColumnIndex;
            // The sender is cast directly, so this handler must only be attached to DataGridView
            // controls.
            DataGridView DGV = (DataGridView)sender;


            //edit memory
            if (cbox_datawidth.SelectedIndex == 0) //byte
            {
                // Writing column 17 below raises this event again with Col 17. Returning here
                // stops that second call from repacking the row and writing the text again, which
                // would loop.
                if (Col == 17) return;
                // Writes the edited cell back as two uppercase hex digits, so "a" is shown as
                // "0A". Only a changed text is written: Mono raises this event again for every
                // write, even of the same text.
                string cellText = (ShareParameter.StringToUInt32(DGV.Rows[Row].Cells[Col].Value.ToString(), 16)).ToString("X2");
                if (DGV.Rows[Row].Cells[Col].Value.ToString() != cellText)
                    DGV.Rows[Row].Cells[Col].Value = cellText;
                for (int i = 1; i < 17; i++)
                {
                    // An empty cell counts as 0xFF, the same as erased flash, so blank cells still
                    // fill the 16-byte row.
                    if (DGV.Rows[Row].Cells[i].Value.ToString() == string.Empty)
                        byte_temp[i - 1] = 0xFF;
                    else
                        byte_temp[i - 1] = Byte.Parse(DGV.Rows[Row].Cells[i].Value.ToString(), System.Globalization.NumberStyles.HexNumber);
                }
                // Decodes the row with the system ANSI code page and shows NUL bytes as dots. Trim
                // then removes whitespace at the ends, so the text can be shorter than 16
                // characters.
                string tempString = System.Text.Encoding.Default.GetString(byte_temp).Replace("\0", ".").Trim();
                tempString = tempString.Replace("\b", ".");//replace backspace
                DGV.Rows[Row].Cells[17].Value = tempString;
            }
            else if (cbox_datawidth.SelectedIndex == 1) //half word
            {
                if (Col == 9) return;
                // Normalizes the edited cell to four upper-case hex digits, for example "abc"
                // becomes "0ABC". Only changed text is written back, for the same reason as in
                // byte mode.
                string cellText = (ShareParameter.StringToUInt32(DGV.Rows[Row].Cells[Col].Value.ToString(), 16)).ToString("X4");
                if (DGV.Rows[Row].Cells[Col].Value.ToString() != cellText)
                    DGV.Rows[Row].Cells[Col].Value = cellText;
                for (int i = 1; i < 9; i++)
                {
                    if (DGV.Rows[Row].Cells[i].Value.ToString() == string.Empty)
                    {
                        // An empty half word fills both of its bytes with 0xFF.
                        byte_temp[i * 2 - 2] = 0xFF;
                        byte_temp[i * 2 - 1] = 0xFF;
                    }
                    else
                    {
                        uint values = ShareParameter.StringToUInt32(DGV.Rows[Row].Cells[i].Value.ToString(), 16);
                        // Half words are stored low byte first. For example "1234" fills the pair
                        // with 0x34 and then 0x12, matching little-endian memory order.
                        byte_temp[i * 2 - 2] = (byte)(values & 0xFF);
                        byte_temp[i * 2 - 1] = (byte)((values >> 8) & 0xFF);
                    }
                }
                string tempString = System.Text.Encoding.Default.GetString(byte_temp).Replace("\0", ".").Trim();
                tempString = tempString.Replace("\b", ".");//replace backspace
                DGV.Rows[Row].Cells[9].Value = tempString;
            }
            else if (cbox_datawidth.SelectedIndex == 2) //word
            {
                if (Col == 5) return;
                // Normalizes the cell to eight hex digits, for example "1F" becomes "0000001F".
                // Only changed text is written back.
                string cellText = (ShareParameter.StringToUInt32(DGV.Rows[Row].Cells[Col].Value.ToString(), 16)).ToString("X8");
                if (DGV.Rows[Row].Cells[Col].Value.ToString() != cellText)
                    DGV.Rows[Row].Cells[Col].Value = cellText;
                for (int i = 1; i < 5; i++)
                {
                    if (DGV.Rows[Row].Cells[i].Value.ToString() == string.Empty)
                    {
                        byte_temp[i * 4 - 4] = 0xFF;
                        byte_temp[i * 4 - 3] = 0xFF;
                        byte_temp[i * 4 - 2] = 0xFF;
                        byte_temp[i * 4 - 1] = 0xFF;
                    }
                    else
                    {
                        uint values = ShareParameter.StringToUInt32(DGV.Rows[Row].Cells[i].Value.ToString(), 16);
                        // Words are split low byte first. For example "12345678" fills the four
                        // bytes with 78 56 34 12.
                        byte_temp[i * 4 - 4] = (byte)(values & 0xFF);
                        byte_temp[i * 4 - 3] = (byte)((values >> 8) & 0xFF);
                        byte_temp[i * 4 - 2] = (byte)((values >> 16) & 0xFF);
                        byte_temp[i * 4 - 1] = (byte)((values >> 24) & 0xFF);
                    }
                }
                string tempString = System.Text.Encoding.Default.GetString(byte_temp).Replace("\0", ".").Trim();
                tempString = tempString.Replace("\b", ".");//replace backspace
                DGV.Rows[Row].Cells[5].Value = tempString;
            }
        }

        /// <summary>
        /// Data Grid Wiev Editing Control Showing
        /// </summary>
        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The cast assumes every editable column uses a text box cell; any other editing
            // control makes it throw InvalidCastException.
            m_DGVTxt = (DataGridViewTextBoxEditingControl)e.Control;
            // Selects the existing text so typing replaces the whole value instead of appending to
            // it.
            m_DGVTxt.SelectAll();
            // Applies the same hex-only key filter as the address box to the cell editor.
            m_DGVTxt.KeyPress += new KeyPressEventHandler(textBoxAddr_Read_KeyPress);
        }

        /// <summary>
        /// Registers the AT32 devices with the JLink installation found in the registry. It runs at
        /// most once per form, because hasAddATMCU is shared with JLinkAddAT32MCU. Its message
        /// boxes use ServiceNotification so they can be shown from a worker thread that owns no
        /// window.
        /// </summary>
        private void JLinkAddAT32MCUForThread()
        {
            if (hasAddATMCU) return;
            // The flag is set before any work, so a failed attempt is not retried by either
            // variant.
            hasAddATMCU = true;
            //add Weldefen MCU to Jlink, should be locked to as JLink opened
            string jLinkPath = string.Empty;
            int jlinkVersion = 0;
            // On success this also records JLink.exe and JLinkDevices.xml under the found folder
            // in ShareParameter, which JLinkSupportATDevice reads later.
            if (ReadRegeditForJlinkPath(out jLinkPath, out jlinkVersion))
            {
                ShareParameter.JLinkPath = jLinkPath + "\\JLink.exe";
                ShareParameter.JLinkXMLPath = jLinkPath + "\\JLinkDevices.xml";
                ShareParameter.JlinkVersion = jlinkVersion;
                // 62003 is the lowest version value from ReadRegeditForJlinkPath for which devices
                // are added. Below it only a warning is shown, but the paths stay recorded.
                if (jlinkVersion >= 62003)
                {
                    JLinkAddAT32MCU tmp = new JLinkAddAT32MCU();
                    // A failed add is reported only when the device entries are not already
                    // present, so an earlier successful install does not raise a warning.
                    if (!tmp.AddAT32MCU(jLinkPath))
                    {
                        if (!JLinkHasAT32MCU(jLinkPath))
                            MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Copyfile_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    }
                }
                else
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Version_Low_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                }
            }
            else
            {
                // When no installation is found, the shared JLink fields are cleared so later
                // checks see an empty path and version 0. The same low-version message is then
                // shown.
                ShareParameter.JLinkPath = string.Empty;
                ShareParameter.JLinkXMLPath = string.Empty;
                ShareParameter.JlinkVersion = 0;
                MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Version_Low_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
        }

        /// <summary>
        /// Does the same as JLinkAddAT32MCUForThread but shows plain message boxes, for use on the
        /// UI thread. Whichever variant runs first sets hasAddATMCU and blocks the other.
        /// </summary>
        private void JLinkAddAT32MCU()
        {
            if (hasAddATMCU) return;
            hasAddATMCU = true;
            //add Weldefen MCU to Jlink, should be locked to as JLink opened
            string jLinkPath = string.Empty;
            int jlinkVersion = 0;
            if (ReadRegeditForJlinkPath(out jLinkPath, out jlinkVersion))
            {
                ShareParameter.JLinkPath = jLinkPath + "\\JLink.exe";
                ShareParameter.JLinkXMLPath = jLinkPath + "\\JLinkDevices.xml";
                ShareParameter.JlinkVersion = jlinkVersion;
                if (jlinkVersion >= 62003)
                {
                    JLinkAddAT32MCU tmp = new JLinkAddAT32MCU();
                    if (!tmp.AddAT32MCU(jLinkPath))
                    {
                        if (!JLinkHasAT32MCU(jLinkPath))
                            MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Copyfile_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Version_Low_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                ShareParameter.JLinkPath = string.Empty;
                ShareParameter.JLinkXMLPath = string.Empty;
                ShareParameter.JlinkVersion = 0;
                MessageBox.Show(CInfoStringName.GetInfoString("JLlink_Version_Low_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Returns true only when both the Devices\SelriRix folder and JLinkDevices.xml exist and
        /// some line of the XML contains "SelriRix". The check is a plain text match on each line,
        /// not an XML parse.
        /// </summary>
        private bool JLinkHasAT32MCU(string JLinkDriverPath)
        {
            string devicePath = JLinkDriverPath + "\\JLinkDevices.xml";
            string ATFlmFilePath = JLinkDriverPath + "\\Devices\\SelriRix";
            //dir Exists
            if (!Directory.Exists(ATFlmFilePath))
                return false;
            //xml Exists
            if (!File.Exists(devicePath))
                return false;
            //xml 
            string[] devicePathContent = File.ReadAllLines(devicePath);
            for (int i = 0; i < devicePathContent.Length; i++)
            {
                if (devicePathContent[i].Contains("SelriRix"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the JLinkDevices.xml path stored by the JLink add methods. If that path was
        /// cleared or never set, File.Exists fails and this returns false.
        /// </summary>
        private bool JLinkSupportATDevice(string strPartNo)
        {
            if (!File.Exists(ShareParameter.JLinkXMLPath))
                return false;
            string[] devicePathContent = File.ReadAllLines(ShareParameter.JLinkXMLPath);
            for (int i = 0; i < devicePathContent.Length; i++)
            {
                // This is a substring test on each line, so a part number that is the start of a
                // longer one also matches.
                if (devicePathContent[i].Contains(strPartNo))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// SPIM Param Visible Control
        /// </summary>
        /// <param name="flag"></param>
        private void SPIMParamVisibleControl(bool flag)
        {
            VisibleControl(btn_SPIM_Config, flag);
        }

        /// <summary>
        /// QSPI Param Visible Control
        /// </summary>
        /// <param name="flag"></param>
        private void QSPIParamVisibleControl(bool flag)
        {
            VisibleControl(btn_QSPI_Config, flag);
        }

        /// <summary>
        /// BLE Status Visible Control
        /// </summary>
        /// <param name="flag"></param>
        private void BLE_StatusVisibleControl(bool flag)
        {
            VisibleControl(label_BLE_Status, flag);
        }

        /// <summary>
        /// All Space Erase Operation
        /// </summary>
        private void BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing is erased unless the user confirms; "No" returns before the grid is cleared.
            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_EraseOperation_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            ClearMemoDataGridView();
            // Turns off the cross-thread check on all controls so the worker thread can update the
            // form directly.
            CheckForIllegalCrossThreadCalls = false;
            Thread thr = new Thread(new ThreadStart(BLE_MassFlashEraseThread));
            // Copies both cultures to the worker so localized text and formatting there match the
            // UI thread. The thread is a foreground thread, so it keeps the process alive until
            // the erase ends.
            thr.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thr.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thr.Start();
        }

        /// <summary>
        /// Code Space Erase Operation
        /// </summary>
        private void BLE_eraseMainSpaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_EraseOperation_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            ClearMemoDataGridView();
            CheckForIllegalCrossThreadCalls = false;
            // Starts the code-space erase on a worker thread with the same confirmation, grid
            // clearing and culture setup as the all-space erase.
            Thread thr = new Thread(new ThreadStart(BLE_MainSpaceEraseThread));
            thr.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thr.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thr.Start();
        }

        /// <summary>
        /// BLE FAP Enable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BLE_Access_enableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //(1)connect ATLINK
            if (!BLEModuleCheck(false))
            {
                // The module and probe checks run on the UI thread; no worker is started unless
                // both pass.
                return;
            }
            //(2) check ATLink status
            if (!ATLinkStatusCheck())
            {
                return;
            }
            CheckForIllegalCrossThreadCalls = false;
            // Runs the enable sequence on a worker thread, which shows its own confirmation and
            // result dialogs.
            Thread thr = new Thread(new ThreadStart(BLE_EnableFAPOperation));
            thr.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thr.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thr.Start();
        }

        /// <summary>
        /// Runs on a worker thread. It reads the protection state first and only asks to enable
        /// protection when the chip reports it off (status 0). A nonzero status means it is already
        /// enabled.
        /// </summary>
        public void BLE_EnableFAPOperation()
        {
            OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Wait_Info"), false);

            int m_FAPStatus = 0;
            byte error = m_LinkInterface.ATLINK_BLE_IsAccessProtected(out m_FAPStatus);
            // A nonzero error from the status query stops the operation before any change is made.
            if (error != 0)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Fail_Info"), true);
                OperationResultErrorInfo(error, CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Fail_Info"), true);
            }
            else if (m_FAPStatus != 0)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_EnableFAP_Has_Been_Info"), true);
                MessageBox.Show(CInfoStringName.GetInfoString("BLE_EnableFAP_Has_Been_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
            else
            {
                // ServiceNotification lets this confirmation appear from the worker thread. "No"
                // only reports that the operation was cancelled.
                if (MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_RP_E_Message"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.No)
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), true);
                }
                else
                {
                    ShowProgressBar(0);
                    frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Wait_Info"));
                    // This blocks until the probe answers. The progress bar is closed on both
                    // outcomes before any result is shown.
                    bool bFlag = m_LinkInterface.ATLINK_BLE_EnableAccessProtected();

                    if (!bFlag)
                    {
                        CloseProgressBar();
                        OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Fail_Info"), true);
                        OperationResultErrorInfo(error, CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Fail_Info"), true);
                    }
                    else
                    {
                        CloseProgressBar();
                        OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Success_Info"), true);
                        MessageBox.Show(CInfoStringName.GetInfoString("BLE_EnableFAP_Program_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    }
                }
            }
        }

        /// <summary>
        /// BLE FAP Disable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BLE_Access_disableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //is Connected
            //(1)connect ATLINK
            if (!BLEModuleCheck(false))
            {
                // Same guard order as the enable handler: BLE module first, then probe status,
                // before the worker starts.
                return;
            }
            //(2) check ATLink status
            if (!ATLinkStatusCheck())
            {
                return;
            }
            CheckForIllegalCrossThreadCalls = false;
            Thread thr = new Thread(new ThreadStart(BLE_DisableFAPOperation));
            thr.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thr.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thr.Start();
        }

        /// <summary>
        /// Mirrors BLE_EnableFAPOperation with the state reversed: status 0 means protection is
        /// already off and nothing is sent. A nonzero status leads to the confirmation and then the
        /// disable command.
        /// </summary>
        public void BLE_DisableFAPOperation()
        {
            OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_Disable_FAP_Info"), false);

            int m_FAPStatus = 0;
            byte error = m_LinkInterface.ATLINK_BLE_IsAccessProtected(out m_FAPStatus);

            if (error != 0)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_Disable_FAP_Failed_Info"), true);
                OperationResultErrorInfo(error, CInfoStringName.GetInfoString("BLE_Disable_FAP_Failed_Info"), true);
            }
            else if (m_FAPStatus == 0)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_Disable_Has_Been_Info"), true);
                MessageBox.Show(CInfoStringName.GetInfoString("BLE_Disable_Has_Been_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
            }
            else
            {
                if (MessageBox.Show(CInfoStringName.GetInfoString("BLE_DisableReadPro_Confirm_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.No)
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), true);
                }
                else
                {
                    ShowProgressBar(0);
                    frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("BLE_Disable_FAP_Info"));
                    // Blocks until the probe answers; the progress bar is closed on both outcomes.
                    bool bFlag = m_LinkInterface.ATLINK_BLE_DisableAccessProtected();
                    if (!bFlag)
                    {
                        CloseProgressBar();
                        OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_Disable_FAP_Failed_Info"), true);
                        OperationResultErrorInfo(error, CInfoStringName.GetInfoString("BLE_Disable_FAP_Failed_Info"), true);
                    }
                    else
                    {
                        CloseProgressBar();
                        OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_Disable_FAP_Success_Info"), true);
                        MessageBox.Show(CInfoStringName.GetInfoString("BLE_Disable_FAP_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread started by the all-space erase menu item. The progress bar
        /// opens before the connection check, so each early return must close it.
        /// </summary>
        private void BLE_MassFlashEraseThread()
        {
            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Wait_Info"), false);
            // BeginBLEOperationCheck runs here with true, while the sector-erase and debug
            // handlers on the UI thread pass false.
            if (!BeginBLEOperationCheck(true))
            {
                CloseProgressBar();
                return;
            }

            byte errorCode = m_LinkInterface.ATLINK_BLE_Erase_AllSpace();
            if (errorCode != 0)
            {
                CloseProgressBar();
                OperationResultErrorInfo(errorCode, CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Failed_Info"), true);
                return;
            }
            // After a successful erase it selects flash space 0, the same call the debug dialog
            // uses to return to code space. The result of this call does not change the success
            // message.
            errorCode = m_LinkInterface.ATLINK_BLECHIP_SelectFlashSpace((byte)0);
            OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Info"), true);
            CloseProgressBar();
            return;
        }

        /// <summary>
        /// Same flow as BLE_MassFlashEraseThread but erases only the code space and does not
        /// reselect a flash space afterwards.
        /// </summary>
        private void BLE_MainSpaceEraseThread()
        {
            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Wait_Info"), false);
            if (!BeginBLEOperationCheck(true))
            {
                CloseProgressBar();
                return;
            }

            byte errorCode = m_LinkInterface.ATLINK_BLE_Erase_CodeSpace();
            if (errorCode != 0)
            {
                CloseProgressBar();
                OperationResultErrorInfo(errorCode, CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Failed_Info"), true);
                return;
            }

            OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Info"), true);
            CloseProgressBar();
            return;
        }

        /// <summary>
        /// BLE sector erase
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BLE_setcorEraseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The wait cursor covers only the connection check; it is reset on both paths before
            // the modal dialog opens.
            this.Cursor = Cursors.WaitCursor;
            if (!BeginBLEOperationCheck(false))
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            this.Cursor = Cursors.Arrow;
            // The erase dialog is limited to the BLE sector-erase maximum size from
            // ShareParameter. Its two events report results back to this form while the dialog is
            // open.
            uint len = ShareParameter.AT32_WB415_BLE_SECTORERASE_MAX_FLASH_SIZE;
            SectorBlockEraseForm form = new SectorBlockEraseForm(m_LinkInterface, 0, 0, len, 2);
            form.ShowResultEvent += new SectorBlockEraseForm.ShowResultDelegate(dlf_ShowResultEvent5);
            form.SectorEraseFinishEvent += new SectorBlockEraseForm.SectorEraseFinishDelegate(dlf_ShowResultEvent7);
            form.ShowDialog(this);
        }

        /// <summary>
        /// BLE Debug Form
        /// </summary>
        private void bLEDebugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (!BeginBLEOperationCheck(false))
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            // The debug dialog gets the shared link interface and may switch flash spaces, so the
            // space is reset once the dialog closes.
            this.Cursor = Cursors.Arrow;
            BLEDebugForm debugForm = new BLEDebugForm(m_LinkInterface);
            debugForm.ShowDialog(this);
            //reset to Code Space
            m_LinkInterface.ATLINK_BLECHIP_SelectFlashSpace((byte)0);
        }

        private void InitUIAndParam(MCUSERIALS mcuSerial)
        {
            // Groups MCU series by their setup routine. The F403 variants and any series not
            // listed use the F403 setup, F413 has its own, and F403A, F407 and A403A share one.
            // F435 and F437 share another, and every other listed series uses
            // InitUIAndParam_MCU_TypeEflash.
            switch (mcuSerial)
            {
                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                    InitUIAndParam_F403();
                    break;
                case MCUSERIALS.AT32F413:
                    InitUIAndParam_F413();
                    break;
                case MCUSERIALS.AT32F415:
                    InitUIAndParam_MCU_TypeEflash();
                    break;
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32A403A:
                    InitUIAndParam_F403A_F407();
                    break;
                case MCUSERIALS.AT32F421:
                    InitUIAndParam_MCU_TypeEflash();
                    break;
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    InitUIAndParam_F435_F437();
                    break;
                case MCUSERIALS.AT32F425:
                    InitUIAndParam_MCU_TypeEflash();
                    break;
                case MCUSERIALS.AT32L021:
                    InitUIAndParam_MCU_TypeEflash();
                    break;
                case MCUSERIALS.AT32WB415:
                    InitUIAndParam_MCU_TypeEflash();
                    break;
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32A423:
                    InitUIAndParam_MCU_TypeEflash();
                    break;
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F490:
                    InitUIAndParam_MCU_TypeEflash();
                    break;
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                    InitUIAndParam_MCU_TypeEflash();
                    break;
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    InitUIAndParam_MCU_TypeEflash();
                    break;
                default:
                    InitUIAndParam_F403();
                    break;
            }
        }

        /// <summary>
        /// Show ATLink Connection Diagram
        /// </summary>
        private void ATLinkConDiagramStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the connection diagram as a modal dialog owned by this form, so the main form
            // is blocked until it closes.
            ATLinkConnectionDiagram frmATLinkConDiagram = new ATLinkConnectionDiagram();
            frmATLinkConDiagram.ShowDialog(this);
            return;
        }
    }
}
