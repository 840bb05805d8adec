/*
 * Handles the main form's QSPI and SPIM actions: the two configuration dialogs, whole-chip and
 * sector erase of QSPI flash, and the OTP data dialog. Both config handlers first require a
 * connected MCU link and a passing probe check before they open a modal dialog. The QSPI enable
 * flag in ShareParameter.QSPIEn is changed through the config dialog. That flag then sets the
 * config button's colour, decides whether the erase menu items are shown, and decides whether an
 * erase sends configuration first. Chip erase sends the QSPI configuration to the MCU over
 * m_LinkInterface and then erases on a worker thread behind a progress bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace  MivoNia
{
    public partial class MainFunctionForm : Form
    {
        /// <summary>
        /// Opens the QSPI config dialog only after the connection and probe checks pass. When the
        /// dialog closes, shows or hides the QSPI erase menu items and their separator to match
        /// ShareParameter.QSPIEn.
        /// </summary>
        private void btn_QSPI_Config_Click(object sender, EventArgs e)
        {
            // Only the plain and BLE MCU-connected states pass. Any other status is reported in a
            // warning box and in the operation log, and nothing else happens.
            if ((ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_CONNECTED) && (ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return;
            }
            // The wait cursor covers the probe check, and every exit path below puts the Arrow
            // cursor back.
            this.Cursor = Cursors.WaitCursor;

            // A LinkType of exactly "J-Link" checks the configured J-Link path. Any other link
            // type uses the ATLink status check instead.
            if (ShareParameter.LinkType == "J-Link")
            {
                if (JlinkPathCheck(ShareParameter.JLinkPath) == false)
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }
            else
            {
                if (ATLinkStatusCheck() == false)
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }

            this.Cursor = Cursors.Arrow;
            //打开QSPI config窗口
            QSPIConfigForm newForm = new QSPIConfigForm(m_LinkInterface);
            // The dialog raises ShowQSPIEnableEvent, so the button colour can change while the
            // dialog is still open.
            newForm.ShowQSPIEnableEvent += updateQSPIStatus;
            newForm.ShowDialog(this);

            // This runs after the modal dialog returns, so the menu reflects the final enable
            // state.
            if (ShareParameter.QSPIEn == true)
            {
                toolStripSeparator14.Visible = true;
                QSPIEraseFlashToolStripMenuItem.Visible = true;
                QSPIEraseSectorsToolStripMenuItem.Visible = true;
            }
            else 
            {
                toolStripSeparator14.Visible = false;
                QSPIEraseFlashToolStripMenuItem.Visible = false;
                QSPIEraseSectorsToolStripMenuItem.Visible = false;
            }
        }

        /// <summary>
        /// Uses the same gating as the QSPI handler, but shows the form's shared SPIMConfig
        /// instance instead of creating a new dialog.
        /// </summary>
        private void btn_SPIM_Config_Click(object sender, EventArgs e)
        {
            if ((ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_CONNECTED) && (ShareParameter.m_ConnectFlag != DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return;
            }
            this.Cursor = Cursors.WaitCursor;

            if (ShareParameter.LinkType == "J-Link")
            {
                if (JlinkPathCheck(ShareParameter.JLinkPath) == false)
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }
            else
            {
                if (ATLinkStatusCheck() == false)
                {
                    this.Cursor = Cursors.Arrow;
                    return;
                }
            }

            this.Cursor = Cursors.Arrow;
            //打开SPIMconfig窗口
            this.SPIMConfig.InitCtrlValue();
            this.SPIMConfig.checkBox_ENBank3_Opration();
            this.SPIMConfig.Bank3Remap_Option();
            this.SPIMConfig.ShowDialog(this);
        }

        /// <summary>
        /// Sets the button to green when QSPIEn is true and black otherwise. When called off the UI
        /// thread, it re-invokes itself through Invoke and returns, so the event can fire from any
        /// thread.
        /// </summary>
        private void updateQSPIStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateQSPIStatus));
                return;
            }
            if (ShareParameter.QSPIEn == true)
            {
                btn_QSPI_Config.ForeColor = Color.Green;
            }
            else
            {
                btn_QSPI_Config.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Bank3En is compared with the string "true", unlike the bool QSPIEn. This method does no
        /// thread marshalling, so it has to be called on the UI thread.
        /// </summary>
        private void updateSPIMStatus()
        {
            if (ShareParameter.Bank3En == "true")
            {
                btn_SPIM_Config.ForeColor = Color.Green;
            }
            else
            {
                btn_SPIM_Config.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Opens the OTP data dialog modally over the shared link interface; no connection check is
        /// made here.
        /// </summary>
        private void OTPtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormOTPData newForm = new FormOTPData(m_LinkInterface);
            newForm.ShowDialog(this);
        }

        /// <summary>
        /// Asks for confirmation, and answering No aborts. Otherwise it clears the memo grid and
        /// runs the chip erase on a background thread.
        /// </summary>
        private void QSPIEraseFlashToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(CInfoStringName.GetInfoString("Ensure_EraseOperation_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            ClearMemoDataGridView();

            Control.CheckForIllegalCrossThreadCalls = false;

            System.Threading.Thread QSPIReadFlash_Thread = new System.Threading.Thread(new ThreadStart(QSPIFlashEraseThread));
            // Copies the UI thread's culture and UI culture to the worker, so culture-dependent
            // lookups and formatting there match the UI thread.
            QSPIReadFlash_Thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            QSPIReadFlash_Thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            QSPIReadFlash_Thread.Start();
        }

        /// <summary>
        /// Runs on the worker thread. It shows the progress bar, sends the QSPI configuration, and
        /// then issues the chip erase. A state of 0 is reported as success; any other value is
        /// passed to OperationResultErrorInfo together with the failure message.
        /// </summary>
        private void QSPIFlashEraseThread()
        {
            ShowProgressBar(0);
            this.frm_Progress.SetOprationInfo(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Wait_Info"));
            OprationInfoDisplay(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Wait_Info"), false);
            byte state = 0;
            // When QSPI is disabled, the progress bar closes and the method returns with no erase
            // and no message.
            if (ShareParameter.QSPIEn == true)
            {
                if (!(ShareParameter.QSPISendConfiguration(m_LinkInterface))) //download QSPI config to MCU before erasing flash
                {
                    CloseProgressBar();
                    return;
                }
                state = m_LinkInterface.QSPI_ChipErase();
            }
            else
            {
                CloseProgressBar();
                return;
            }
            // The progress bar is closed before the result is written to the operation log.
            CloseProgressBar();
            if (state != 0)
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Failed_Info"), true);
                OperationResultErrorInfo(state, CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Failed_Info"), true);
            }
            else
            {
                OprationInfoDisplay(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Info"), true);
            }
        }

        /// <summary>
        /// When QSPI is enabled, sends the configuration first; if that fails, it shows a
        /// ServiceNotification warning and returns. When QSPI is disabled, no configuration is sent
        /// and the sector erase dialog still opens.
        /// </summary>
        private void QSPIEraseSectorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            if (ShareParameter.QSPIEn == true)
            {
                if (!(ShareParameter.QSPISendConfiguration(m_LinkInterface))) //download QSPI config to MCU before erasing flash
                {
                    CloseProgressBar();
                    this.Cursor = Cursors.Arrow;
                    MessageBox.Show(CInfoStringName.GetInfoString("QSPI_Config_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return;
                }
            }

            this.Cursor = Cursors.Arrow;
            QSPIEraseSectors newForm = new QSPIEraseSectors(m_LinkInterface);
            // Results from the sector erase dialog are reported back through dlf_ShowResultEvent5.
            newForm.ShowResultEvent += dlf_ShowResultEvent5;
            newForm.ShowDialog(this);
        }

        private void dataGridView_memo1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {//DataGridView点击cell事件
        }

        /// <summary>
        /// When disposing managed resources, disposes the designer component container, then hands
        /// off to Form's Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
