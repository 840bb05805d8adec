/*
 * Gives the user a settings dialog for a link device, where each control mirrors one device
 * parameter read and written through the CLinkInterface passed to the constructor. InitATLinkParam
 * fills every control from the device at start-up and again after a key save or factory reset.
 * Each change handler first calls ATLinkStatusCheck, then writes the new value, and treats a
 * return code of 0 as success. The m_*SelectedIndex fields remember the last index the device
 * accepted, so a rejected change can restore the old selection. Nonzero codes go to
 * OperationResultErrorInfo, which picks the message to show.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkSettingEZ : Form
    {
        /// <summary>
        /// The device interface that every read and write in this dialog goes through; it is set
        /// once in the constructor.
        /// </summary>
        CLinkInterface m_CLinkInterface;
        /// <summary>
        /// The last combo index confirmed by the device for each setting, or -1 when that value is
        /// unknown; handlers restore these after a refused or failed write.
        /// </summary>
        public int m_SWSpeedSelectedIndex   = -1;
        public int m_ResetModeSelectedIndex  = -1;
        public int m_USBToUsartStateSelectedIndex = -1;
        public int m_BLESPIRateSelectedIndex = -1;

        public ATLinkSettingEZ(CLinkInterface LinkInterface)
        {
            InitializeComponent();

            m_CLinkInterface = LinkInterface;

            // The reset-mode entries must exist before InitATLinkParam runs, because it uses the
            // mode read from the device directly as an index into this list.
            comboBox_ResetMode.Items.Clear();
            comboBox_ResetMode.Items.Add(CInfoStringName.GetInfoString("ATLink_ResetOption0_Info"));
            comboBox_ResetMode.Items.Add(CInfoStringName.GetInfoString("ATLink_ResetOption1_Info"));

            comboBox_ResetMode.SelectedIndex = -1;

            InitATLinkParam();
        }

        /// <summary>
        /// Reads each parameter from the device and selects the matching combo entry, skipping any
        /// value whose read returns a nonzero code. Each successful read also refreshes the stored
        /// index. Setting SelectedIndex from code does not raise SelectionChangeCommitted, so this
        /// method never writes back to the device.
        /// </summary>
        private void InitATLinkParam()
        {

            m_SWSpeedSelectedIndex = -1;
            m_ResetModeSelectedIndex = -1;
            m_USBToUsartStateSelectedIndex = -1;

            int iATLinkSpeed = 0;
            byte cresult = m_CLinkInterface.ATLINKGetSWDSpeed(out iATLinkSpeed);
            if (cresult == 0)
            {
                // Maps the reported SWD speed to the five designer items in rising order, so
                // 1000000 gives index 2. An unlisted speed leaves the current selection as it is
                // (-1 on first load), and that index is then copied into m_SWSpeedSelectedIndex.
                switch(iATLinkSpeed)
                {
                    case 100000:
                        comboBox_SWSpeed.SelectedIndex = 0;
                        break;
                    case 500000:
                        comboBox_SWSpeed.SelectedIndex = 1;
                        break;
                    case 1000000:
                        comboBox_SWSpeed.SelectedIndex = 2;
                        break;
                     case 2000000:
                        comboBox_SWSpeed.SelectedIndex = 3;
                        break;
                    case 5000000:
                        comboBox_SWSpeed.SelectedIndex = 4;
                        break;
                    default:
                        break;
                }

                m_SWSpeedSelectedIndex = comboBox_SWSpeed.SelectedIndex;
            }
            
            byte cResetMode = 0;
            cresult = m_CLinkInterface.ATLINKGetRsetMode(out cResetMode);
            if (cresult == 0)
            {
                // The reported mode is used directly as the item index, so it has to be 0 or 1 to
                // match the two entries added in the constructor.
                comboBox_ResetMode.SelectedIndex = (int)cResetMode;
                m_ResetModeSelectedIndex = cResetMode;
            }

            // Four key bytes are read and turned into text with the system default encoding. The
            // literal asterisk prefix is put in front of them, so the box never shows the full
            // stored key.
            byte[] EncryptionKey = new byte[4];
            cresult = m_CLinkInterface.ATLINKGetEncKey(4, EncryptionKey);
            if (cresult == 0)
            {
                string newKey = System.Text.Encoding.Default.GetString(EncryptionKey);
                textBox_key.Text = "********************" + newKey;
            }

            byte[] hwVer = new byte[4];
            cresult = m_CLinkInterface.GetATLINKVersion(hwVer);

            // The BLE SPI rate controls are enabled only when the fourth byte of the version read
            // is 11 or 12. Otherwise they are disabled and cleared, and their stored index is set
            // to -1.
            if (hwVer[3] == (byte)11 || hwVer[3] == (byte)12)
            {
                label_BLE_SPI_Rate.Enabled = true;
                comboBox_BLE_SPI_Rate.Enabled = true;

                byte bleSPIRate = 0xff;

                cresult = m_CLinkInterface.ATLINKGetBLESPIRate(out bleSPIRate);
                if (cresult != 0)
                {
                    comboBox_BLE_SPI_Rate.SelectedIndex = -1;
                    m_BLESPIRateSelectedIndex = -1;
                }
                else
                {
                    // Rates 0, 1 and 2 map one-to-one to the three designer items; any other value
                    // clears the selection.
                    switch (bleSPIRate)
                    {
                        case 0:
                            comboBox_BLE_SPI_Rate.SelectedIndex = 0;
                            break;
                        case 1:
                            comboBox_BLE_SPI_Rate.SelectedIndex = 1;
                            break;
                        case 2:
                            comboBox_BLE_SPI_Rate.SelectedIndex = 2;
                            break;

                        default:
                            comboBox_BLE_SPI_Rate.SelectedIndex = -1;
                            break;
                    }

                    m_BLESPIRateSelectedIndex = comboBox_BLE_SPI_Rate.SelectedIndex;
                }

            }
            else
            {
                comboBox_BLE_SPI_Rate.SelectedIndex = -1;
                m_BLESPIRateSelectedIndex = -1;
                label_BLE_SPI_Rate.Enabled = false;
                comboBox_BLE_SPI_Rate.Enabled = false;
            }

            byte UsartAutoMode = 0;
            cresult = m_CLinkInterface.ATLINKGetUsartAutoMode(out UsartAutoMode);
            if(cresult != 0)
            {
                comboBox_UartAutoBoot.SelectedIndex = -1;
            }
            else
            {
                // A reported mode of 1 selects the second item, and every other value selects the
                // first.
                if(UsartAutoMode == 1)
                    comboBox_UartAutoBoot.SelectedIndex = 1;
                else
                    comboBox_UartAutoBoot.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows an error box for a failed device call. Result codes 1, 2 and 3 show the generic
        /// communication-failure text and ignore errorInfo, while any other code shows errorInfo.
        /// When ThreadDisplay is true, ServiceNotification is added to the message box options.
        /// </summary>
        public void OperationResultErrorInfo(byte cResult, string errorInfo, bool ThreadDisplay)
        {
            MessageBoxOptions messageBoxOptions = 0;

            if (ThreadDisplay)
            {
                messageBoxOptions = MessageBoxOptions.ServiceNotification;
            }
            //Device Communication failed
            if (cResult == 2 ||
                cResult == 3 ||
                cResult == 1
                )
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_Communication_failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                   MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messageBoxOptions);
            }
            else
            {
                MessageBox.Show(errorInfo, CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                   MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messageBoxOptions);
            }
        }

        /// <summary>
        /// Checks that the device can take a settings change. It returns false with a message if
        /// either status read fails, if the button-free state reads 1, or if the offline step state
        /// reads anything other than 1. All write paths call this first.
        /// </summary>
        bool ATLinkStatusCheck()
        {
            byte btnPressed = 0;
            byte cresult = m_CLinkInterface.ATLINKGetButtonFreeState(out btnPressed);
            if (cresult != 0)
            {
                OperationResultErrorInfo(cresult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return false;
            }
            else if(btnPressed == 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_ButtonFree_Mode_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                return false;
            }

            btnPressed = 0;
            cresult = m_CLinkInterface.ATLINKGetOfflineStepState(out btnPressed);
            if (cresult != 0)
            {
                OperationResultErrorInfo(cresult, CInfoStringName.GetInfoString("Info_Operation_Succeed"), false);
                return false;
            }
            else if (btnPressed != 1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_BUSY_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                return false;
            }

            return true;
        }

        private void comboBox_SWSpeed_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // If the status check fails, the previous confirmed index is put back. Setting it from
            // code does not raise this event again.
            if(!ATLinkStatusCheck())
            {
                comboBox_SWSpeed.SelectedIndex = m_SWSpeedSelectedIndex;
                return;
            }

            int iIndex = comboBox_SWSpeed.SelectedIndex;
            if(iIndex == -1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                   MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                comboBox_SWSpeed.SelectedIndex = m_SWSpeedSelectedIndex;
                return;
            }

            // Inverse of the speed table in InitATLinkParam: index 3 sends 2000000. Index -1 was
            // rejected above, so only indexes 0 to 4 reach this switch.
            int iSpeed = 0;
            switch(iIndex)
            {
                case 0:
                    iSpeed = 100000;
                    break;
                case 1:
                    iSpeed = 500000;
                    break;
                case 2:
                    iSpeed = 1000000;
                    break;
                case 3:
                    iSpeed = 2000000;
                    break;
                case 4:
                    iSpeed = 5000000;
                    break;
                default:
                    break;
            }

            byte cresult = m_CLinkInterface.ATLINKSetSWDSpeed(iSpeed);
            if (cresult != 0)
            {
                OperationResultErrorInfo(cresult, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_SWSpeed.SelectedIndex = m_SWSpeedSelectedIndex;
            }
            else
            {
                // The new index is recorded only after the device accepts the write, so a later
                // failure reverts to the last speed that was really applied.
                m_SWSpeedSelectedIndex = comboBox_SWSpeed.SelectedIndex;
            }
            
        }

        private void comboBox_ResetMode_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if(!ATLinkStatusCheck())
            {
                comboBox_ResetMode.SelectedIndex = m_ResetModeSelectedIndex;
                return;
            }

            // The combo index is sent as the mode byte, keeping the same 0/1 meaning used when the
            // mode is read.
            byte cResetMode = (byte)comboBox_ResetMode.SelectedIndex;
            byte cresult = m_CLinkInterface.ATLINKSetRsetMode(cResetMode);
            if (cresult != 0)
            {
                OperationResultErrorInfo(cresult, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_ResetMode.SelectedIndex = m_ResetModeSelectedIndex;
            }
            else
            {
                m_ResetModeSelectedIndex = comboBox_ResetMode.SelectedIndex;
            }
        }

        /// <summary>
        /// Validates the typed key and writes it to the device, but only after ATLinkStatusCheck
        /// passes.
        /// </summary>
        private void button_SaveEncKey_Click(object sender, EventArgs e)
        {
            if(!ATLinkStatusCheck())
            {
                return;
            }

            string EncryptionKey = textBox_key.Text;
            byte[] Key = null;
            // A valid key is 6 to 24 characters long and must pass
            // ShareParameter.IsLettersAndNumbers. Both kinds of rejection show the same message,
            // and nothing is sent.
            if ((string.IsNullOrEmpty(EncryptionKey) || EncryptionKey.Length < 6) || EncryptionKey.Length > 24)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Encryption_Key_Error_Info"),
                       CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (!ShareParameter.IsLettersAndNumbers(EncryptionKey))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Encryption_Key_Error_Info"),
                       CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // The byte count sent is the encoded length, so with single-byte characters
                // "abc123" sends 6 bytes.
                Key = Encoding.Default.GetBytes(EncryptionKey);
                byte cresult = m_CLinkInterface.ATLINKSetEncKey(Key.Length, Key);
                if (cresult != 0)
                {
                    OperationResultErrorInfo(cresult, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                }
                else
                {
                    // Reloading replaces the typed key with the masked text read back from the
                    // device, and it also refreshes the other controls.
                    InitATLinkParam();
                    MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Success_Info"),
                           CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                           MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void button_FactoryParam_Click(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
            {
                return;
            }

            // The wait cursor stays on while the blocking reset call runs, and it is restored on
            // both the success and failure paths.
            this.Cursor = Cursors.WaitCursor;

            byte cresult = m_CLinkInterface.ATLINKFactoryDataReset();
            if (cresult == 0)
            {
                //update params in software
                InitATLinkParam();

                MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed"),
                        CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.Cursor = Cursors.Arrow;
        }

        private void button_Cancel1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void comboBox_USBToUsart_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        private void button_SWDAuto_Click(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;

            // Starts SWD speed detection on the device, then reads back the speed it chose, so the
            // combo box shows the detected value.
            byte cresult = m_CLinkInterface.ATLINKSetSWDAutoDetect();
            if(cresult != 0)
            {
                OperationResultErrorInfo(cresult, CInfoStringName.GetInfoString("SWD_Detect_Error_Info"), false);
                // The cursor is restored here because this early return skips the reset at the end
                // of the method.
                this.Cursor = Cursors.Arrow;
                return;
            }

            int iATLinkSpeed = 0;
            cresult = m_CLinkInterface.ATLINKGetSWDSpeed(out iATLinkSpeed);
            if (cresult != 0)
            {
                OperationResultErrorInfo(cresult, CInfoStringName.GetInfoString("SWD_Detect_Error_Info"), false);
            }
            else
            {
                // Same speed-to-index table as in InitATLinkParam; an unlisted speed leaves the
                // selection unchanged.
                switch (iATLinkSpeed)
                {
                    case 100000:
                        comboBox_SWSpeed.SelectedIndex = 0;
                        break;
                    case 500000:
                        comboBox_SWSpeed.SelectedIndex = 1;
                        break;
                    case 1000000:
                        comboBox_SWSpeed.SelectedIndex = 2;
                        break;
                    case 2000000:
                        comboBox_SWSpeed.SelectedIndex = 3;
                        break;
                    case 5000000:
                        comboBox_SWSpeed.SelectedIndex = 4;
                        break;
                    default:
                        break;
                }

                m_SWSpeedSelectedIndex = comboBox_SWSpeed.SelectedIndex;

                MessageBox.Show(CInfoStringName.GetInfoString("SWD_Detect_Finished_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                   MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, 0);
            }

            this.Cursor = Cursors.Arrow;
        }

        private void comboBox_BLE_SPI_Rate_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
            {
                comboBox_BLE_SPI_Rate.SelectedIndex = m_BLESPIRateSelectedIndex;
                return;
            }

            // The index 0 to 2 is sent as the rate byte, matching the mapping used when the rate
            // is read.
            byte bleSPIRate = (byte)comboBox_BLE_SPI_Rate.SelectedIndex;

            byte cresult = m_CLinkInterface.ATLINKSetBLESPIRate(bleSPIRate);
            if (cresult != 0)
            {
                OperationResultErrorInfo(cresult, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_BLE_SPI_Rate.SelectedIndex = m_BLESPIRateSelectedIndex;
            }
            else
            {
                m_BLESPIRateSelectedIndex = comboBox_BLE_SPI_Rate.SelectedIndex;
            }
        }

        private void comboBox_UartAutoBoot_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if(!ATLinkStatusCheck())
            {
                // If the status check fails, the first item is selected instead of a stored
                // previous value.
                comboBox_UartAutoBoot.SelectedIndex = 0;
                return;
            }

            // The selected index, 0 or 1, is written as the mode byte. On failure an error is
            // shown and the selection is left as the user set it.
            byte UsartAutoMode = (byte)comboBox_UartAutoBoot.SelectedIndex;
            byte cresult = m_CLinkInterface.ATLINKSetUsartAutoMode(UsartAutoMode);
            if (cresult != 0)
            {
                OperationResultErrorInfo(cresult, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
            }
        }
    }
}
