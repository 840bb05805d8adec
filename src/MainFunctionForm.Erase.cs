/*
 * Handles the main form's menu actions: changing the UI language, saving grid contents, quitting,
 * and erasing target flash. There are three whole-chip erase modes (main plus external, main only,
 * external only) and two modes driven by a dialog (sector and block). Each whole-chip erase asks
 * for confirmation on the UI thread, clears cached memory data, and starts a worker that shows a
 * progress window. The worker runs BeginOperationCheck, queries write protection, calls the link
 * interface, reports each step through OprationInfoDisplay, and closes the progress window on each
 * return path shown. DownloadOperationCheck re-sorts the selected files by memory area and runs
 * the matching MCU, BLE and SPIM checks. Static helpers map a series and product ID to a
 * part-number string and decode packed flash, sector and RAM sizes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using MivoNia;

namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
        /// <summary>
        /// Switches the UI to English. It acts only when a main form exists and its language
        /// differs, so picking the language already active returns before anything is disconnected.
        /// Otherwise it disconnects first, then stores the shared setting, then rebuilds the main
        /// form's child forms under the shared event.
        /// </summary>
        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string language="en-US";

            // With no main form there is no current language to compare and no child form to
            // rebuild, so the click does nothing.
            if (m_obMainForm == null)
                return;

            // The test is plain string equality with the culture name. For example, if "en-US" is
            // already active, the handler returns here and the connection is kept.
            if(m_obMainForm.GetLanguage() == language)
                return;
            
            //Disconnect
            DisConnectOperation(0, true,0);

            // The shared setting is written before the wait on the event, so it already holds the
            // new culture while the rebuild waits.
            ShareParameter.Language = "en-US";

            // Waits for the shared event so the rebuild does not overlap other work that holds it.
            // Set is called afterwards to release it again. If SetChildForm throws, the event is
            // never set.
            m_autoEvent.WaitOne();

            // The language is handed to the main form before SetChildForm runs, and both calls sit
            // inside the WaitOne/Set pair.
            m_obMainForm.SetLanguage(language);
            m_obMainForm.SetChildForm();
            m_autoEvent.Set();

        }

        /// <summary>
        /// Same sequence as the English handler, with the "zh-CN" culture. An unchanged language or
        /// a missing main form returns before the disconnect.
        /// </summary>
        private void 简体中文ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string language = "zh-CN";

            if (m_obMainForm == null)
                return;

            if (m_obMainForm.GetLanguage() == language)
                return;

            //Disconnect
            DisConnectOperation(0, true,0);

            ShareParameter.Language = "zh-CN";

            // Same wait-and-set pairing as the English handler. The shared event stays unsignalled
            // if SetChildForm throws.
            m_autoEvent.WaitOne();

            m_obMainForm.SetLanguage(language);
            m_obMainForm.SetChildForm();
            m_autoEvent.Set();
        }

        /// <summary>
        /// Both save handlers share MemorySaveFile and differ only in which grid is passed: the
        /// file grid here, the memory grid in the next handler.
        /// </summary>
        private void file1SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MemorySaveFile(dataGridView_file1);
        }

        private void memory1SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MemorySaveFile(dataGridView_memo1);
        }

        /// <summary>
        /// Closes the main form object held in m_obMainForm rather than calling Close on this form.
        /// With no main form the click does nothing.
        /// </summary>
        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_obMainForm != null)
                m_obMainForm.Close();
        }

        /// <summary>
        /// Starts the combined main and external erase. Answering No returns before the memory grid
        /// or the dump files are touched. On Yes, the work moves to MassFlashEraseThread so this
        /// handler returns at once.
        /// </summary>
        private void massEraseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_EraseOperation_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // Clearing happens before the worker starts, so a later cancel or failure in the
            // worker still leaves the memory grid empty and both dump files deleted.
            ClearMemoDataGridView();

            // Cross-thread checks are switched off globally because the erase thread updates form
            // controls directly.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            // The thread is not kept or joined. As a new Thread is a foreground thread by default,
            // it keeps the process alive until the erase finishes.
            Thread thread = new Thread(new ThreadStart(MassFlashEraseThread));
            // The worker copies the UI culture so GetInfoString returns text in the chosen
            // language.
            thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thread.Start();
        }

        /// <summary>
        /// Erases main flash and then, if Bank3 is enabled, the external flash. The order of checks
        /// is: SPIM parameters, connection and protection via BeginOperationCheck, kept-sector
        /// prompt, write-protect query, main erase, external erase. Any failure closes the progress
        /// window and stops the later steps.
        /// </summary>
        private void MassFlashEraseThread()
        {
            // The progress window opens first, so each early return below must call
            // CloseProgressBar to remove it.
            ShowProgressBar(0);
            // The same wait text goes to the progress window and to the operation log; the false
            // flag is the same value used for the other in-progress messages.
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("MassFlash_Erase_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("MassFlash_Erase_Wait_Info"), false);

            // The SPIM parameters are checked before the connection, so bad settings fail without
            // probe traffic.
            if (ShareParameter.Bank3En == "true")
            {
                ////check SPIM Parameter
                if (SPIMParamCheck() == false)
                {
                    CloseProgressBar();
                    return;
                }
            }

            if (BeginOperationCheck(true) == false)
            {
                CloseProgressBar();
                return;
            }

            // The four sector bounds are filled by GetSlibStatus as out values, but only its
            // return code is used in this method.
            ushort SlibStartSectorNum = 0;
            ushort SlibEndSectorNum = 0;
            ushort NsaStartSectorNum = 0;
            ushort NsaEndSectorNum = 0;
            // Results 1 and 2 mean some sectors are kept from erase, and the user may cancel. The
            // flash-only erase asks only on result 1.
            int flagSlib = GetSlibStatus(out SlibStartSectorNum, out SlibEndSectorNum, out NsaStartSectorNum, out NsaEndSectorNum);
            if (flagSlib == 1 || flagSlib == 2)
            {
                // A No answer cancels before any erase command reaches the probe, and logs the
                // cancel message with the true flag used for final messages.
                if (MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Sector_No_Erase"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    CloseProgressBar();
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), true);
                    return;
                }
            }

            bool isEraseWriteProtect = false;
            bool isEraseBank3WriteProtect = false;
            // One query returns both write-protect flags. Main-flash protection blocks the whole
            // mass erase. Bank3 protection stops it only after main flash is already erased.
            m_LinkInterface.HasBeenEraseWriteProtect(out isEraseWriteProtect, out isEraseBank3WriteProtect);

            if (isEraseWriteProtect)
            {
                // ServiceNotification lets the box appear from this worker thread without an owner
                // window, the same option BeginOperationCheck picks when given true.
                MessageBox.Show(CInfoStringName.GetInfoString("Erase_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Erase_Addr_Protected"), true);
                // This branch has no return and skips the whole else block. Nothing is erased, and
                // the method ends after closing the progress window.
                CloseProgressBar();
            }
            else
            {
                uint flashSize = ShareParameter.GetFlashSize();
                byte result = 0;
                OprationInfoDisplay(CInfoStringName.GetInfoString("Flash_Erase_Wait_Info"), false);
                frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("Flash_Erase_Wait_Info"));
                // A zero result means success. Any other byte is a status code that
                // OperationResultErrorInfo turns into the shown error together with the failure
                // text.
                result = m_LinkInterface.MainFlashAllErase(ShareParameter.AT32DeviceSerial);
                if (result != 0)
                {
                    // The failure text is logged first and the detailed error is shown second, and
                    // only then does the progress window close.
                    OprationInfoDisplay(CInfoStringName.GetInfoString("Flash_Erase_Failed_Info"), true);
                    OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Flash_Erase_Failed_Info"), true);
                    CloseProgressBar();

                    return;
                }
                else
                {
                    // The log gets the main-flash success text, with false, before the optional
                    // external step and before the final combined message.
                    OprationInfoDisplay(CInfoStringName.GetInfoString("Flash_Erase_Info"), false);
                }


                // The external flash is erased only after the main flash succeeded. A Bank3
                // failure leaves the main flash already erased.
                if (ShareParameter.Bank3En == "true" && result == 0)
                {
                    // The Bank3 protect flag comes from the single query made before the main
                    // erase and is not read again, so the main flash is already erased when this
                    // stops the run.
                    if (isEraseBank3WriteProtect)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Erase_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        OprationInfoDisplay(CInfoStringName.GetInfoString("Erase_Addr_Protected"), true);
                        CloseProgressBar();
                        return;
                    }

                    // The wait text is switched to the external message before the Bank3 setup, so
                    // the progress window names the step that is about to run.
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ExtFlash_Erase_Wait_Info"), false);
                    frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("ExtFlash_Erase_Wait_Info"));
                    // The Bank3 mapping, type, size and hexadecimal address must be set on the
                    // probe before every external erase.
                    m_LinkInterface.EnableBank3Function(
                                                                                (Byte)ShareParameter.Bank3Remap,
                                                                                (Byte)ShareParameter.Bank3Type,
                                                                                ShareParameter.GetExtFlashSize(),
                                                                                ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));

                    // The form's eraseBank3WaitTime field is passed as the first argument, ahead
                    // of the device serial used by every probe call in this file.
                    result = m_LinkInterface.ExtFlashErase(this.eraseBank3WaitTime, ShareParameter.AT32DeviceSerial);
                    if (result != 0)
                    {
                        OprationInfoDisplay(CInfoStringName.GetInfoString("ExtFlash_Erase_Failed_Info"), true);
                        OperationResultErrorInfo(result, CInfoStringName.GetInfoString("ExtFlash_Erase_Failed_Info"), true);
                        CloseProgressBar();
                        return;
                    }
                    else
                    {
                        OprationInfoDisplay(CInfoStringName.GetInfoString("ExtFlash_Erase_Info"), false);
                    }
                }

                // Reached only when the main erase returned 0 and Bank3 is either disabled or was
                // also erased. The combined success text is logged with true.
                OprationInfoDisplay(CInfoStringName.GetInfoString("MassFlash_Erase_Info"), true);
                CloseProgressBar();
            }
        }

        /// <summary>
        /// Same launch sequence as the mass erase, including the confirmation and the grid and file
        /// clearing, but the worker erases internal flash only.
        /// </summary>
        private void flashEraseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_EraseOperation_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            ClearMemoDataGridView();

            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            Thread thread = new Thread(new ThreadStart(FlashEraseThread));
            thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thread.Start();
        }

        /// <summary>
        /// Erases internal flash only. There is no SPIM parameter check, and the Bank3 protect flag
        /// returned by the shared query is ignored.
        /// </summary>
        private void FlashEraseThread()
        {
            // The progress window and log start with the main-flash wait text, because no external
            // step follows in this worker.
            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("Flash_Erase_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("Flash_Erase_Wait_Info"), false);

            if (BeginOperationCheck(true) == false)
            {
                CloseProgressBar();
                return;
            }

            ushort SlibStartSectorNum = 0;
            ushort SlibEndSectorNum = 0;
                    ushort NsaStartSectorNum = 0;
                    ushort NsaEndSectorNum = 0;
            if (GetSlibStatus(out SlibStartSectorNum, out SlibEndSectorNum, out NsaStartSectorNum, out NsaEndSectorNum) == 1)
            {
                if (MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Sector_No_Erase"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    CloseProgressBar();
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), true);
                    return;
                }
            }

            bool isEraseWriteProtect = false;
            bool isEraseBank3WriteProtect = false;
            // The query still fills both flags. Only isEraseWriteProtect decides here, and a
            // protected main flash returns before any erase.
            m_LinkInterface.HasBeenEraseWriteProtect(out isEraseWriteProtect, out isEraseBank3WriteProtect);
            if (isEraseWriteProtect)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Erase_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Erase_Addr_Protected"), true);
                CloseProgressBar();
                return;
            }

            byte result = 0;
            uint flashSize = ShareParameter.GetFlashSize();
            // Calls FlashErase with the configured size from ShareParameter rather than the
            // whole-chip MainFlashAllErase used by the mass erase.
            result = m_LinkInterface.FlashErase(flashSize, ShareParameter.AT32DeviceSerial);
            if (result != 0)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("Flash_Erase_Failed_Info"), true);
                OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Flash_Erase_Failed_Info"), true);
                CloseProgressBar();

                return;
            }
            else
            {
                // On success the progress window closes before the final message. On failure the
                // messages come first and the window closes last.
                CloseProgressBar();
                OprationInfoDisplay(CInfoStringName.GetInfoString("Flash_Erase_Info"), true);
            }
        }

        /// <summary>
        /// Same launch sequence as the other two erase menus, with ExtFlashEraseThread as the
        /// worker.
        /// </summary>
        private void extFlashEraseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_EraseOperation_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            ClearMemoDataGridView();

            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
            Thread thread = new Thread(new ThreadStart(ExtFlashEraseThread));
            thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            thread.Start();
        }

        /// <summary>
        /// Used by each whole-chip erase before its worker starts. The file names are relative, so
        /// both files are looked up in the process's current working directory.
        /// </summary>
        private void ClearMemoDataGridView()
        {
            // The grid table is emptied and detached, and the cached dump files are deleted. This
            // keeps old memory contents from being shown or saved after an erase.
            DataTable oldDataTable = (DataTable)this.dataGridView_memo1.DataSource;
            // A null DataSource casts to null, so a grid that was never filled skips the Clear
            // call. A source of another type would throw InvalidCastException at the cast.
            if (oldDataTable != null)
            {
                oldDataTable.Clear();
            }
            oldDataTable = null;

            // Assigning null detaches the grid from the cleared table, so it shows no rows or
            // columns from the earlier read.
            dataGridView_memo1.DataSource = oldDataTable;
            // Forces a garbage collection right after the last reference to the table is dropped.
            GC.Collect();

            // File.Exists is checked first, so a missing file is skipped rather than passed to
            // Delete.
            if (File.Exists("data1.txt"))
            {
                File.Delete("data1.txt");
            }
            if (File.Exists("memo.txt"))
            {
                File.Delete("memo.txt");
            }

            // The memory group box caption is blanked as well, so no label from the earlier read
            // remains.
            groupBox_memo1.Text = "";
        }

        /// <summary>
        /// Erases only the external Bank3 flash. Only the Bank3 protect flag blocks it. When Bank3
        /// is disabled, the worker closes the progress window and returns with no message after the
        /// connection checks.
        /// </summary>
        private void ExtFlashEraseThread()
        {
            ShowProgressBar(0);
            frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("ExtFlash_Erase_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("ExtFlash_Erase_Wait_Info"), false);

            // Bank3En is compared as the exact string "true". Any other text, including a
            // different letter case, counts as disabled.
            if (ShareParameter.Bank3En == "true")
            {
                ////check SPIM Parameter
                if (SPIMParamCheck() == false)
                {
                    CloseProgressBar();
                    return;
                }
            }

            // BeginOperationCheck runs even when Bank3 is disabled, so a disconnected or protected
            // chip still reports before this worker finds there is nothing to erase.
            if (BeginOperationCheck(true) == false)
            {
                CloseProgressBar();
                return;
            }

            bool isEraseWriteProtect = false;
            bool isEraseBank3WriteProtect = false;

            m_LinkInterface.HasBeenEraseWriteProtect(out isEraseWriteProtect, out isEraseBank3WriteProtect);

            // The query fills both flags, but the main-flash flag is ignored, because only the
            // external flash is touched here.
            if (isEraseBank3WriteProtect)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Erase_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                OprationInfoDisplay(CInfoStringName.GetInfoString("Erase_Addr_Protected"), true);
                CloseProgressBar();
            }
            else
            {
                byte result = 0;
                // This second test of Bank3En decides whether an erase happens at all. The first
                // test only guarded the SPIM parameter check.
                if (ShareParameter.Bank3En == "true")
                {
                    // The Bank3 mapping, type, size and hexadecimal address are sent just before
                    // the erase, the same setup the mass erase performs.
                    m_LinkInterface.EnableBank3Function(
                                                                                (Byte)ShareParameter.Bank3Remap,
                                                                                (Byte)ShareParameter.Bank3Type,
                                                                                ShareParameter.GetExtFlashSize(),
                                                                                ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
                    result = m_LinkInterface.ExtFlashErase(this.eraseBank3WaitTime, ShareParameter.AT32DeviceSerial);
                }
                else
                {
                    CloseProgressBar();
                    return;
                }

                // Here the progress window closes before the result message in both outcomes,
                // unlike the mass erase's failure path.
                CloseProgressBar();

                if (result != 0)
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ExtFlash_Erase_Failed_Info"), true);
                    OperationResultErrorInfo(result, CInfoStringName.GetInfoString("ExtFlash_Erase_Failed_Info"), true);
                }
                else
                {
                    OprationInfoDisplay(CInfoStringName.GetInfoString("ExtFlash_Erase_Info"), true);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It uses a wait cursor during the SPIM and connection checks and
        /// restores the arrow cursor on every exit before the dialog opens. It passes false to
        /// BeginOperationCheck, so its message boxes use default options.
        /// </summary>
        private void setcorEraseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            if (ShareParameter.Bank3En == "true")
            {
                ////check SPIM Parameter
                if (SPIMParamCheck() == false)
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }


            if (BeginOperationCheck(false) == false)
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            this.Cursor = Cursors.Arrow;

            // The internal size comes from ShareParameter. The external size comes from the form's
            // own GetExtFlashSize, not from ShareParameter.GetExtFlashSize as used by the erase
            // workers.
            uint flashSize = ShareParameter.GetFlashSize();
            uint extFlashSize = 0;

            if(ShareParameter.Bank3En=="true")
                extFlashSize = GetExtFlashSize();
            // The last two arguments select the mode: 0 for sector erase, 1 for block erase.
            // External size stays 0 unless Bank3 is enabled.
            SectorBlockEraseForm seForm = new SectorBlockEraseForm(this.m_LinkInterface, flashSize, extFlashSize, 0, 0);
            // The result and finish handlers are attached before ShowDialog, which blocks this
            // handler until the modal dialog closes.
            seForm.ShowResultEvent += new SectorBlockEraseForm.ShowResultDelegate(dlf_ShowResultEvent5);
            seForm.SectorEraseFinishEvent += new SectorBlockEraseForm.SectorEraseFinishDelegate(dlf_ShowResultEvent7);
            seForm.ShowDialog(this);
        }

        /// <summary>
        /// Unlike the sector path, no SPIM parameter check runs here, because the dialog is given
        /// an external size of 0.
        /// </summary>
        private void blockEraseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            if (BeginOperationCheck(false) == false)
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            this.Cursor = Cursors.Arrow;

            uint flashSize = ShareParameter.GetFlashSize();
            // Block mode always passes 0 for external size, so only internal flash is offered.
            SectorBlockEraseForm seForm = new SectorBlockEraseForm(this.m_LinkInterface, flashSize, 0, 0, 1);
            seForm.ShowResultEvent += new SectorBlockEraseForm.ShowResultDelegate(dlf_ShowResultEvent5);
            seForm.SectorEraseFinishEvent += new SectorBlockEraseForm.SectorEraseFinishDelegate(dlf_ShowResultEvent7);
            seForm.ShowDialog(this);
        }

        /*
		 * function: we will check download status, if selected file is changed in the interval time
		 * 
		 */
        public bool DownloadOperationCheck()
        {
            // This uses "less than connected" rather than the two-state test in
            // BeginOperationCheck, so it relies on the connect states being ordered.
            if (ShareParameter.m_ConnectFlag < DeviceConnectStatus.LINK_MCU_CONNECTED)
            {
                // The options argument is 0 here, so this check never uses ServiceNotification,
                // whatever thread calls it.
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return false;
            }

            // The link tool is checked here once for every file set, and BeginOperationCheck
            // checks it again when an MCU area is involved.
            this.Cursor = Cursors.WaitCursor;

            if (ShareParameter.LinkType == "J-Link")
            {
                if (false == JlinkPathCheck(ShareParameter.JLinkPath))
                {
                    this.Cursor = Cursors.Arrow;
                    return false;
                }
            }
            else
            {
                if (false == ATLinkStatusCheck())
                {
                    this.Cursor = Cursors.Arrow;
                    return false;
                }
            }

            this.Cursor = Cursors.Arrow;

            // All three flags start false. With an empty file list, no area check runs and the
            // method returns true after the connection and link checks.
            bool needOPSOpt = false;
            bool needOPSBLEOpt = false;
            bool needSPIMOpt = false;

            // Each file's memory position is recomputed and written back before the flags are
            // read. This lets a file changed since selection be re-classified.
            for (int iKey = 0; iKey < ShareParameter.listFileInfo.Count; iKey++)
            {
                // The entry is passed by ref and then stored back at the same index, so an updated
                // or replaced value ends up in the list before its bits are tested.
                FileInfo fileItem = (FileInfo)ShareParameter.listFileInfo[iKey];
                ShareParameter.CheckFileInMemoPos(ref fileItem);
                ShareParameter.listFileInfo[iKey] = fileItem;

                // Bits 0x01 to 0x04 mark areas that need the MCU check, 0x08 marks BLE, and 0x10
                // marks the external SPIM flash. One file can set several bits, and then each
                // matching check runs.
                if (((ShareParameter.listFileInfo[iKey].FileInMemoPos & 0x01) == 0x01) || ((ShareParameter.listFileInfo[iKey].FileInMemoPos & 0x02) == 0x02)
                    || ((ShareParameter.listFileInfo[iKey].FileInMemoPos & 0x04) == 0x04))
                {
                    needOPSOpt = true;
                }


                // Example: FileInMemoPos 0x12 has bit 0x02 and bit 0x10 set, so needOPSOpt and
                // needSPIMOpt become true and needOPSBLEOpt stays false.
                if ((ShareParameter.listFileInfo[iKey].FileInMemoPos & 0x08) == 0x08)
                {
                    needOPSBLEOpt = true;
                }

                if ((ShareParameter.listFileInfo[iKey].FileInMemoPos & 0x10) == 0x10)
                {
                    needSPIMOpt = true;
                }
            }  // end for

            // The checks run in order MCU, BLE, SPIM, and the first failure stops the rest.
            if (needOPSOpt == true)
            {
                // Passing false keeps default message-box options for the MCU check.
                if (BeginOperationCheck(false) == false)
                {
                    return false;
                }
            }

            if (needOPSBLEOpt == true)
            {
                // The BLE check runs only when some file set bit 0x08, and only after any needed
                // MCU check has passed.
                if (BeginBLEOperationCheck(false) == false)
                {
                    return false;
                }
            }

            if (needSPIMOpt == true)
            {
                // The SPIM check passes false as well, so any message box it shows uses default
                // options.
                if (BeginQSPIOperationCheck(false) == false)
                {
                    return false;
                }
            }

            // Reached only when the connection and link checks passed and each needed area check
            // returned true.
            return true;
        }

        /// <summary>
        /// Shared precondition for erase and the other probe operations. It checks, in order, the
        /// connect state, the link tool for the chosen link type, and the chip's read protection.
        /// Each failure shows a message box, and most also log a line, before returning false.
        /// </summary>
        public bool BeginOperationCheck(bool ThreadDisplay)
        {
            // Zero means no special options. A worker thread passes true so the message box uses
            // ServiceNotification and can appear without an owner window on the UI thread.
            MessageBoxOptions messageBoxOptions = 0;

            if (ThreadDisplay)
            {
                messageBoxOptions = MessageBoxOptions.ServiceNotification;
            }


            // Both the plain MCU link state and the MCU-plus-BLE link state count as connected.
            // Any other state stops the operation before the probe is touched.
            if (ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_CONNECTED && ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_BLE_CONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, messageBoxOptions);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return false;
            }

            // The link type is compared as an exact string. Any other value, including an empty
            // one, takes the ATLinkStatusCheck branch.
            if (ShareParameter.LinkType == "J-Link")
            {
                if (false == JlinkPathCheck(ShareParameter.JLinkPath))
                {
                    return false;
                }
            }
            else
            {
                if (false == ATLinkStatusCheck())
                {
                    return false;
                }
            }

            // sts is used only when ret is 0. For example, ret 0 with sts 0 passes every test and
            // returns true.
            int sts = 0;
            byte ret = 0;
            // The protection state is read only when the call itself succeeds (ret 0). States 1
            // and 2 mean read-protected. State -1 means the chip did not answer, so the link is
            // torn down.
            ret = m_LinkInterface.IsAccessProtected(out sts, ShareParameter.AT32DeviceSerial);
            if (ret == 0)
            {
                if ((sts == 1) || (sts == 2))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Read_Protected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, messageBoxOptions);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("Read_Protected_Info"), true);
                    return false;
                }
                else if (sts == -1)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messageBoxOptions);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("CantConnect_Error_Info"), true);
                    // Drops the connection so later operations see the disconnected state and fail
                    // the first check.
                    DisConnectOperation(0, false, 1);
                    return false;
                }
            }
            else
            {
                // A failed query is reported through OperationResultErrorInfo with the
                // cannot-connect text. Unlike sts -1, the connection is left up.
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("CantConnect_Error_Info"), true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Precondition for BLE operations. It skips the connect-state test and the link-type
        /// branch, and always calls ATLinkStatusCheck whatever link type is set. ThreadDisplay is
        /// passed on to BLEModuleCheck and chooses the message-box options here.
        /// </summary>
        public bool BeginBLEOperationCheck(bool ThreadDisplay)
        {
            MessageBoxOptions messageBoxOptions = 0;

            if (ThreadDisplay)
            {
                messageBoxOptions = MessageBoxOptions.ServiceNotification;
            }


            // The BLE module is checked before the probe status, so a missing module reports
            // first.
            if (BLEModuleCheck(ThreadDisplay) == false)
            {
                return false;
            }


            // ATLinkStatusCheck shows no box of its own from this method, so a failure here
            // returns false without an added message.
            if (ATLinkStatusCheck() == false)
            {
                return false;
            }

            int sts = 0;
            byte ret = 0;

            // BLE uses its own protection query. Any non-zero state blocks the operation, unlike
            // the MCU check, which blocks only states 1 and 2.
            ret = m_LinkInterface.ATLINK_BLE_IsAccessProtected(out sts);

            if (ret == 0)
            {
                if (sts != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("BLE_Read_Protected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, messageBoxOptions);
                    OprationInfoDisplay(CInfoStringName.GetInfoString("BLE_Read_Protected_Info"), true);
                    return false;
                }
            }
            else
            {
                // A failed BLE protection query is reported with the BLE-disconnected text and the
                // status code in ret.
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), true);
                return false;
            }

            return true;
        }

        #region static method
            /// <summary>
            /// Maps a full 32-bit product ID to a part-number string by exact match. The ID is not
            /// split into fields, so any ID not listed gives an empty string.
            /// </summary>
            public static string GetAT32M412_M416_G412PartNo(uint sizeType)
            {
              // Every lookup clears the shared block size, even when the ID is not found. This is
              // a side effect callers depend on before the part number is known.
              ShareParameter.FlashBlockSize = 0;
              string ret = string.Empty;
              switch (sizeType)
              {
                  case 0x700221C0: ret = "AT32M412CBT7"; break;
                  case 0x70022101: ret = "AT32M412C8T7"; break;
                  case 0x700221C2: ret = "AT32M412KBT7"; break;
                  case 0x70022103: ret = "AT32M412K8T7"; break;
                  case 0x700221C4: ret = "AT32M412KBU7-4"; break;
                  case 0x70022105: ret = "AT32M412K8U7-4"; break;
                  case 0x700221C6: ret = "AT32M412EBP7"; break;
                  case 0x70022107: ret = "AT32M412E8P7"; break;
                  case 0x700221C8: ret = "AT32M416CBT7"; break;
                  case 0x70022109: ret = "AT32M416C8T7"; break;
                  case 0x700221CA: ret = "AT32M416KBT7"; break;
                  case 0x7002210B: ret = "AT32M416K8T7"; break;
                  case 0x700221CC: ret = "AT32M416KBU7-4"; break;
                  case 0x7002210D: ret = "AT32M416K8U7-4"; break;
                  case 0x700221CE: ret = "AT32M416EBP7"; break;
                  case 0x7002210F: ret = "AT32M416E8P7"; break;
                  case 0x700221D0: ret = "AT32G412CBT7"; break;
                  case 0x70022111: ret = "AT32G412C8T7"; break;
                  case 0x700221D2: ret = "AT32G412KBT7"; break;
                  case 0x70022113: ret = "AT32G412K8T7"; break;
                  case 0x700221D4: ret = "AT32G412KBU7-4"; break;
                  case 0x70022115: ret = "AT32G412K8U7-4"; break;
                  // An unknown ID returns an empty string.
                  default:
                      ret = string.Empty;
                      break;
              }
              return ret;
            }

            /// <summary>
            /// Same exact-match lookup as the M412 table, for the F422 and F426 IDs. An unknown ID
            /// gives an empty string after the block size has been reset.
            /// </summary>
            public static string GetAT32F422_F426PartNo(uint sizeType)
            {
              // Same side effect as the M412 lookup: the shared block size is reset on every call.
              ShareParameter.FlashBlockSize = 0;
              string ret = string.Empty;
              switch (sizeType)
              {
                  case 0x700921C0: ret = "AT32F422CBT7"; break;
                  case 0x70092101: ret = "AT32F422C8T7"; break;
                  case 0x700921C2: ret = "AT32F422KBT7"; break;
                  case 0x70092103: ret = "AT32F422K8T7"; break;
                  case 0x700921C4: ret = "AT32F422KBU7"; break;
                  case 0x70092105: ret = "AT32F422K8U7"; break;
                  case 0x700921C6: ret = "AT32F422KBU7-4"; break;
                  case 0x70092107: ret = "AT32F422K8U7-4"; break;
                  case 0x700921C8: ret = "AT32F422GBU7-4"; break;
                  case 0x70092109: ret = "AT32F422G8U7-4"; break;
                  case 0x700921CA: ret = "AT32F422FBP7"; break;
                  case 0x7009210B: ret = "AT32F422F8P7"; break;
                  case 0x700921CC: ret = "AT32F426CBT7"; break;
                  case 0x7009210D: ret = "AT32F426C8T7"; break;
                  case 0x700921CE: ret = "AT32F426KBT7"; break;
                  case 0x7009210F: ret = "AT32F426K8T7"; break;
                  case 0x700921D0: ret = "AT32F426KBU7"; break;
                  case 0x70092111: ret = "AT32F426K8U7"; break;
                  case 0x700921D2: ret = "AT32F426KBU7-4"; break;
                  case 0x70092113: ret = "AT32F426K8U7-4"; break;
                  case 0x700921D4: ret = "AT32F426GBU7-4"; break;
                  case 0x70092115: ret = "AT32F426G8U7-4"; break;
                  case 0x700921D6: ret = "AT32F426FBP7"; break;
                  case 0x70092117: ret = "AT32F426F8P7"; break;
                  default:
                      ret = string.Empty;
                      break;
              }
              return ret;
            }

            /// <summary>
            /// this function is only for display at the UI in the next call.
            /// </summary>
            public static string UpdataPartNumber(int pidvalue, MCUSERIALS uidvalue)
            {
              // The signed ID is reinterpreted bit for bit as unsigned. This lets values with the
              // top bit set, such as 0x700221C0, still match the uint case labels.
              uint value = (uint)pidvalue;
              // Lookup runs by series first, and the same ID is then matched against that series'
              // own table, so a wrong series gives no match even for a known ID.
              string ret=string.Empty;
              switch (uidvalue)
              {
                  // Series that share one table are grouped with stacked case labels that fall
                  // through to a single call.
                  case MCUSERIALS.AT32F403_1:
                  case MCUSERIALS.AT32F403_2:
                      ret = MainFunctionForm.GetAT32F403PartNo(value);
                      break;
                  case MCUSERIALS.AT32F413:
                      ret = MainFunctionForm.GetAT32F413PartNo(value);
                      break;
                  case MCUSERIALS.AT32F415:
                      ret = MainFunctionForm.GetAT32F415PartNo(value);
                      break;
                  case MCUSERIALS.AT32F403A:
                      ret = MainFunctionForm.GetAT32F403APartNo(value);
                      break;
                  case MCUSERIALS.AT32F407:
                      ret = MainFunctionForm.GetAT32F407PartNo(value);
                      break;
                  case MCUSERIALS.AT32A403A:
                      ret = MainFunctionForm.GetAT32A403APartNo(value);
                      break;
                  case MCUSERIALS.AT32F421:
                      ret = MainFunctionForm.GetAT32F421PartNo(value);
                      break;
                  case MCUSERIALS.AT32F435:
                      ret = MainFunctionForm.GetAT32F435PartNo(value);
                      break;
                  case MCUSERIALS.AT32F437:
                      ret = MainFunctionForm.GetAT32F437PartNo(value);
                      break;
                  case MCUSERIALS.AT32F425:
                      ret = MainFunctionForm.GetAT32F425PartNo(value);
                      break;
                  case MCUSERIALS.AT32L021:
                      ret = MainFunctionForm.GetAT32L021PartNo(value);
                      break;
                  case MCUSERIALS.AT32WB415:
                      ret = MainFunctionForm.GetAT32WB415PartNo(value);
                      break;
                    case MCUSERIALS.AT32F423:
                      ret = MainFunctionForm.GetAT32F423PartNo(value);
                      break;
                    case MCUSERIALS.AT32A423:
                      ret = MainFunctionForm.GetAT32A423PartNo(value);
                      break;
                  case MCUSERIALS.AT32F405:
                  // The F405, F402 and F490 series share one lookup, so their IDs must not overlap
                  // within that table.
                  case MCUSERIALS.AT32F402:
                  case MCUSERIALS.AT32F490:
                      ret = MainFunctionForm.GetAT32F405_402_490PartNo(value);
                      break;
                    case MCUSERIALS.AT32F455:
                    case MCUSERIALS.AT32F456:
                    case MCUSERIALS.AT32F457:
                      ret = MainFunctionForm.GetAT32F455_F456_F457PartNo(value);
                      break;
                  case MCUSERIALS.AT32M412:
                  case MCUSERIALS.AT32M416:
                  case MCUSERIALS.AT32G412:
                      // The M412, M416 and G412 series reach the table above, which also resets
                      // FlashBlockSize.
                      ret = MainFunctionForm.GetAT32M412_M416_G412PartNo(value);
                      break;
                  case MCUSERIALS.AT32F422:
                  case MCUSERIALS.AT32F426:
                      ret = MainFunctionForm.GetAT32F422_F426PartNo(value);
                      break;
                  // An unlisted series yields an empty string rather than an exception, so callers
                  // must handle an empty part number.
                  default:
                      ret=string.Empty;
                      break;

              }
              return ret;
            }

            /// <summary>
            /// this function called by the other class, we need to keep the interface is not changing
            /// </summary>
            public static int UpdataFlashSectorSize(int value)
            {
                // Bits 14:12 select the sector size. Code 0 has no fixed size and depends on flash
                // size: 256 KB or more gives 2 KB sectors, smaller gives 1 KB. Codes 5 to 7 return
                // 0, which callers must treat as unknown.
                int sizeSector=(value & 0x00007000) >> 12;	// +==sizeSector bit 14:12		
                // sectorBlockSize starts at 0, so a code with no case stays 0 after the default
                // branch.
                int sectorBlockSize=0;
                switch(sizeSector)
        	        {
                     case 0:
                            // Reuses the flash-size decode of the same value, so both decodes must
                            // agree on the bit layout. Example: flash code 9 gives 256 KB, so the
                            // sector size is 2048 bytes.
                            int flahsSize = UpdataFlashSize(value);
                            // With code 0 and a flash code of 23 or more, the flash size decodes
                            // to 0, so the sector size falls to 1024 bytes.
                            if (flahsSize >= 256)
                            {
                                sectorBlockSize = 2 * 1024;
                            }
                            else
                            {
                                sectorBlockSize = 1024;
                            }
        		            break;
                     // Example: value 0x1000 masks to 0x1000 and shifts to code 1, giving 512-byte
                     // sectors.
                     case 1:
        		            sectorBlockSize = 512;
        		            break;
                     case 2:
                            sectorBlockSize = 1024;
        		            break;
                     case 3:
        		            sectorBlockSize = 2 * 1024;
        		            break;
                     // Example: value 0x4000 shifts to code 4, giving 4096-byte sectors, the
                     // largest size decoded here.
                     case 4:
        		            sectorBlockSize = 4 * 1024;
        		            break;
                     default:
        		            sectorBlockSize = 0;	
        		            break;
        	        }
                // The sector size is in bytes, while UpdataFlashSize returns kilobytes.
                return  sectorBlockSize;
            }

           public static int UpdataFlashSize(int value)
            {
                // Bits 10:6 form a 5-bit code in KB. Example: value 0x240 masks to 0x240, shifts
                // to 9 and gives 256 KB. Codes 23 to 31 return 0.
                int sizeFlash=(value & 0x000007C0) >> 6;	// -==sizeFlash bit 10:6
        	    // flahsSize starts at 0, and the default branch sets 0 again for codes 23 to 31.
        	    int flahsSize = 0;

        	    switch(sizeFlash)
        	    {
                    case 0:  flahsSize = 16; break;
                    case 1:  flahsSize = 24; break;
                    case 2:  flahsSize = 32; break;
                    case 3:  flahsSize = 48; break;
                    case 4:  flahsSize = 64; break;
                    case 5:  flahsSize = 72; break;
                    case 6:  flahsSize = 96; break;
                    case 7:  flahsSize = 128; break;
                    case 8:  flahsSize = 192; break;
                    // Code 9 decodes to 256 KB, the threshold that UpdataFlashSectorSize compares
                    // against for code 0.
                    case 9:  flahsSize = 256; break;
                    case 10: flahsSize = 384; break;
                    case 11: flahsSize = 512; break;
                    case 12: flahsSize = 768; break;
                    case 13: flahsSize = 1024; break;
                    case 14: flahsSize = 1536; break;
                    case 15: flahsSize = 2048; break;
                    case 16: flahsSize = 4096; break;
                    case 17: flahsSize = 5120; break;
                    // Codes 8 and 18 both decode to 192 KB, so the size alone does not recover the
                    // code.
                    case 18: flahsSize = 192; break;
                    case 19: flahsSize = 960; break;
                    case 20: flahsSize = 1984; break;
                    case 21: flahsSize = 4032; break;
                    case 22: flahsSize = 448; break;
                    // Example: value 0x7C0 keeps all five bits, gives code 31 and returns 0.
                    default: flahsSize=0; break; 
        	    }
                return  flahsSize;
            }

           public static int UpdataRAMSize(int value)
            {
                // Bits 19:16 form a 4-bit RAM code in KB. Example: 0x00030000 gives code 3, which
                // is 32 KB. Codes 9 and 10 fall outside the ascending order. Codes 11 to 15 return
                // 0.
                int sizeRAM=(value & 0x000F0000) >> 16;//=+sizeRAM bit 19:16
                // RAMSize starts at 0, and codes with no case return that 0 through the default
                // branch.
                int RAMSize=0;
                switch(sizeRAM)
                {
                    // Code 0 decodes to 4 KB, the smallest RAM size in the table.
                    case 0: RAMSize = 4; break;
                     case 1:  RAMSize = 8; break;
                     case 2:  RAMSize =16; break;
                     case 3:  RAMSize = 32; break;
                     case 4:  RAMSize = 64; break;
                     case 5:  RAMSize = 96; break;
                     case 6:  RAMSize = 128; break;
                     case 7:  RAMSize = 256; break;
                     case 8:  RAMSize = 512; break;
                     // Example: value 0x00090000 shifts to code 9 and gives 20 KB, which is
                     // smaller than code 4's 64 KB.
                     case 9:  RAMSize = 20; break;
                     case 10: RAMSize = 48; break;
                     default: RAMSize=0; break;
                }
                // The result is in kilobytes, like UpdataFlashSize.
                return RAMSize;
            }
        #endregion static method 
    }
}
