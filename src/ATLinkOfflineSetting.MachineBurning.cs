/*
 * Handles the machine-burning and device-setting controls of the AT-Link offline settings form,
 * and sends changed settings to the connected AT-Link through m_CLinkInterface. The family index
 * comes from the text of comboBox_MCUType through GetMCUIndexFromSerialsName, and most handlers
 * branch on it: it picks the Slib sector layout, the user system data length and the dialogs to
 * show. Handlers keep the m_MachiBurning* fields as the last values the device accepted, and fall
 * back to them when the device is not ready or refuses a write. The active-project handler sends a
 * code index, then reads back the offline download type to update the interface text and serial
 * controls. The FAP check helpers read the first byte of m_UserSystemData against the selected FAP
 * level and show confirmation dialogs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// Rebuilds the Slib sector choices when the user commits a new Slib position. Index 0 uses
        /// the main-flash initializers and any other index uses the SysMemo ones. Within each
        /// branch the family index picks one of five initializers, and any family not listed falls
        /// to the F415 one. The flash size passed to each initializer comes from the same table
        /// lookup.
        /// </summary>
        private void comboBox_SlibPosInMCU_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The family check comes before the table lookup because -1 would be an invalid first
            // index into FlashSizeList.
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == -1)
                return; /*选择设备系列不合法，不处理*/

            if (comboBox_MCUDeviceType.SelectedIndex == -1)
                return; /*选择器件型号不合法，不处理*/
            // FlashSizeList is indexed by family, then by the position of the device in
            // comboBox_MCUDeviceType, so the device combo's item order has to match the table row.
            // The uint result is cast to int for the initializers.
            uint max_flash_size = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];

            // Any position other than 0 takes the SysMemo path, so a third combo item would also
            // be treated as the AT-Link FW position.
            if (comboBox_SlibPosInMCU.SelectedIndex == 0)
            {
                /* 0 主flash */
                if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 5 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 8 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 9)
                {
                    /* AT32F421 F425 WB415 L021 */
                    InitSlibSector_Mainflash_F421_F425_L021((int)max_flash_size);
                }
                else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F423_OFFLINE_INDEX || 
                         GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A423_OFFLINE_INDEX ||
                         GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F405_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F402_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F490_OFFLINE_INDEX)
                {
                    /* F423 F405 F402 F490 */
                    InitSlibSector_Mainflash_F423_A423_F405_F402_F490((int)max_flash_size);
                }
                else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F455_OFFLINE_INDEX || 
                          GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 16 ||
                         GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F457_OFFLINE_INDEX)
                {
                    /* F455 F456 F457 */
                    InitSlibSector_Mainflash_F455_F456_F457((int)max_flash_size);
                }
                else if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 20 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32M416_OFFLINE_INDEX
                       || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32G412_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F422_OFFLINE_INDEX) || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 24)
                {
                    /* M412 M416 G412 F422 F426*/
                    InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)max_flash_size);
                }
                else
                {
                    /* F415 */
                    InitSlibSector_Mainflash_F415((int)max_flash_size);
                }
            }
            else
            {
                /* AT-Link FW */
                if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 5 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 8 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 9)
                {
                    /* AT32F421 F425 WB415 L021 */
                    InitSlibSector_SysMemo_F421_F425_L021((int)max_flash_size);
                }
                else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F423_OFFLINE_INDEX ||
                         GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A423_OFFLINE_INDEX ||
                         GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F405_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F402_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F490_OFFLINE_INDEX)
                {
                    /* F423 F405 F402 F490 */
                    InitSlibSector_SysMemo_F423_A423_F405_F402_F490((int)max_flash_size);
                }
                else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F455_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F457_OFFLINE_INDEX
                      || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 16)
                {
                    /* F455 F456 F457 */
                    InitSlibSector_SysMemo_F455_F456_F457((int)max_flash_size);
                }
                else if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 20 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32M416_OFFLINE_INDEX
                          || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32G412_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F422_OFFLINE_INDEX)|| GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 24)
                {
                    /* M412 M416 G412 F422 F426*/
                    InitSlibSector_SysMemo_M412_M416_G412((int)max_flash_size);
                }
                else
                {
                    /* F415 */
                    InitSlibSector_SysMemo_F415((int)max_flash_size);
                }
            }
            // The display refresh runs only when both guards at the top passed, because their
            // early returns skip it.
            SlibParamDisplayControl(true,true);
        }

        /**
         * @brief checkBox_APMode_Click
         * @param sender
         * @param e
         * @retval
         */
        private void checkBox_APMode_Click(object sender, EventArgs e)
        {
            // Checking the box only refreshes the Slib display. The sector list is left as it is.
            if (checkBox_APMode.Checked)
            {
                SlibParamDisplayControl(true, true);
            }
            else
            {
                /* 如果仅有单接口，那么AP模式无需配置Slib位置 */
                if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == -1)
                    return; /*选择设备系列不合法，不处理*/

                if (comboBox_MCUDeviceType.SelectedIndex == -1)
                    return; /*选择器件型号不合法，不处理*/
                uint max_flash_size = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];

                // The sectors are rebuilt only when position 1 is selected. If position 0 was
                // already selected, the current sector list is kept and only the display below is
                // refreshed.
                if (comboBox_SlibPosInMCU.SelectedIndex == 1)
                {
                    // Setting SelectedIndex in code does not raise SelectionChangeCommitted, which
                    // in WinForms fires only on a user change. So the main-flash initializer must
                    // be called directly here to match the new position.
                    comboBox_SlibPosInMCU.SelectedIndex = 0;

                    if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 5 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 8 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 9)
                    {
                        /* AT32F421 F425 WB415 L021 */
                        InitSlibSector_Mainflash_F421_F425_L021((int)max_flash_size);
                    }
                    else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F423_OFFLINE_INDEX || 
                             GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A423_OFFLINE_INDEX ||
                             GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F405_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F402_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F490_OFFLINE_INDEX)
                    {
                        /* F423 F405 F402 F490 */
                        InitSlibSector_Mainflash_F423_A423_F405_F402_F490((int)max_flash_size);
                    }
                    else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F455_OFFLINE_INDEX ||
                              GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F457_OFFLINE_INDEX ||
                             GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 16)
                    {
                        /* F455 F456 F457 */
                        InitSlibSector_Mainflash_F455_F456_F457((int)max_flash_size);
                    }
                    else if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 20 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32M416_OFFLINE_INDEX
                              || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32G412_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F422_OFFLINE_INDEX)|| GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 24)
                    {
                        /* M412 M416 G412 F422 F426*/
                        InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)max_flash_size);
                    }
                    else
                    {
                        /* F415 */
                        InitSlibSector_Mainflash_F415((int)max_flash_size);
                    }
                }
                // If the family or device guards above returned early, this refresh is skipped.
                SlibParamDisplayControl(true,true);
            }
        }

        /**
         * @brief comboBox_DownloadInterface_config_SelectionChangeCommitted
         * @param sender
         * @param e
         * @retval
         */
        private void comboBox_DownloadInterface_config_SelectionChangeCommitted(object sender, EventArgs e)
        {
            /* AP模式选项操作 */
            if (MCUHaveAPMode(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                // Interface index 0 enables the AP-mode checkbox, its key box and labels. Any
                // other index disables them and, as below, moves a Slib placed at position 1 back
                // to main flash.
                if (comboBox_DownloadInterface_config.SelectedIndex == 0)
                {
                    checkBox_APMode.Enabled = true;
                    label_APModeKey2.Enabled = true;
                    textBox_APModeKey.Enabled = true;
                    label_APModeKey.Enabled = true;
                }
                else
                {
                    // Once AP mode is unavailable, position 1 cannot stay selected. The block
                    // below resets it to 0 and rebuilds the main-flash sectors, calling the
                    // initializer directly for the same reason as in checkBox_APMode_Click.
                    checkBox_APMode.Enabled = false;
                    label_APModeKey2.Enabled = false;
                    textBox_APModeKey.Enabled = false;
                    label_APModeKey.Enabled = false;

                    /* 如果SLib要放在AP，那么将放置位置写到BootSRAM */
                    if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == -1)
                        return; /*选择设备系列不合法，不处理*/

                    if (comboBox_MCUDeviceType.SelectedIndex == -1)
                        return; /*选择器件型号不合法，不处理*/
                    uint max_flash_size = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];

                    // If position 0 is already selected, the sector list is left unchanged.
                    if (comboBox_SlibPosInMCU.SelectedIndex == 1)
                    {
                        comboBox_SlibPosInMCU.SelectedIndex = 0;
                        if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 5 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 8 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 9)
                        {
                            /* AT32F421 F425 WB415 L021 */
                            InitSlibSector_Mainflash_F421_F425_L021((int)max_flash_size);
                        }
                        else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F423_OFFLINE_INDEX || 
                                 GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A423_OFFLINE_INDEX ||
                                 GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F405_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F402_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F490_OFFLINE_INDEX)
                        {
                            /* F423 F405 F402 F490 */
                            InitSlibSector_Mainflash_F423_A423_F405_F402_F490((int)max_flash_size);
                        }
                        else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F455_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F457_OFFLINE_INDEX
                              || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 16)
                        {
                            /* F455 F456 F457 */
                            InitSlibSector_Mainflash_F455_F456_F457((int)max_flash_size);
                        }
                        else if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 20 || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32M416_OFFLINE_INDEX
                                  || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32G412_OFFLINE_INDEX || GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F422_OFFLINE_INDEX)|| GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == 24)
                        {
                            /* M412 M416 G412 F422 F426*/
                            InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)max_flash_size);
                        }
                        else
                        {
                            /* F415 */
                            InitSlibSector_Mainflash_F415((int)max_flash_size);
                        }
                    }
                }
                // This runs for both interface indexes of an AP-capable family. An early return on
                // an invalid family or device also skips the encryption and run-bin steps that
                // follow.
                SlibParamDisplayControl(true,true);
            }

            /* 数据加密传输选项操作 */
            if (MCUHaveEncryptionTransmit(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                // On both branches the encryption checkbox ends up disabled. It is also forced
                // unchecked only for families without encrypted transmit.
                checkBox_EncryptionTransmit.Enabled = false;//固定USB为高速率，减速器件也不会导致时钟变化
            }
            else
            {
                checkBox_EncryptionTransmit.Checked = false;
                checkBox_EncryptionTransmit.Enabled = false;
            }

            /* 运行的Bin文件是否有效 */
            checkBox_runCanBeEnable();
        } 

        /**
         * @brief trackBar_StartPin_ValueChanged
         * @param sender
         * @param e
         * @retval
         */
        private void trackBar_StartPin_ValueChanged(object sender, EventArgs e)
        {
            /* 设计的10ms为单位，因此需要10的整数倍 */
            int temp = (trackBar_StartPin.Value / 10) * 10;
            // The slider value is rounded down to a multiple of 10 for display. For example 157
            // shows as "150ms", and 9 shows as "0ms".
            label_StartPinValue.Text = temp.ToString() + "ms";
        }

        /**
         * @brief trackBar_BusyPin_ValueChanged
         * @param sender
         * @param e
         * @retval
         */
        private void trackBar_BusyPin_ValueChanged(object sender, EventArgs e)
        {
            /* 设计的10ms为单位，因此需要10的整数倍 */
            int temp = (trackBar_BusyPin.Value / 10) * 10;
            // Uses the same rounding as the start-pin label, so a value of 43 shows as "40ms".
            label_BusyPinValue.Text = temp.ToString() + "ms";
        }
        /**
         * @brief button_SaveMachineBurnning_Click
         * @param sender
         * @param e
         * @retval
         */
        private void button_SaveMachineBurnning_Click(object sender, EventArgs e)
        {
            // The button handler only forwards to the save routine.
            SaveMachineBurnningState();
        }

        /// <summary>
        /// Writes the machine-burning enable flag, level polarity and the two pin times to the
        /// AT-Link. The UI is put back to the cached m_MachiBurning* values in two cases: when the
        /// link check fails, and when the device returns a non-zero status. The cache is
        /// overwritten only after a zero status, so it always holds what the device last accepted.
        /// </summary>
        private void SaveMachineBurnningState()
        {
            // If the link is not ready, nothing is sent. Instead the checkbox, radio buttons and
            // sliders are reset to the cached values, which undoes any unsaved edits.
            if (!ATLinkStatusCheck())
            {
                if (m_MachiBurningEnable == 1)
                {
                    checkBox_MachineburningEnable.Checked = true;
                }
                else
                {
                    checkBox_MachineburningEnable.Checked = false;
                }
                if (m_MachiBurningLevelType == 1)
                {
                    radioButton_HighLevel.Checked = true;
                    radioButton_LowLevel.Checked = false;

                }
                else
                {
                    radioButton_HighLevel.Checked = false;
                    radioButton_LowLevel.Checked = true;
                }
                // The cached times are rounded down to a multiple of 10 before being written back.
                // For example, a cached 25 puts the slider at 20.
                trackBar_StartPin.Value = (m_MachiBurningStartValue / 10) * 10;
                trackBar_BusyPin.Value = (m_MachiBurningBusyValue / 10) * 10;
            }
            else
            {
                // These locals are sent to the device as they are. They are copied into the cache
                // only when the write returns 0.
                byte MachineburningProgram = 0;
                byte Polarity = 0;
                int StartPin_timeValue = 10;
                int BusyPin_timeValue = 10;
                if (checkBox_MachineburningEnable.Checked)
                    MachineburningProgram = 1;
                else
                    MachineburningProgram = 0;

                if (radioButton_LowLevel.Checked)
                    Polarity = 0;
                else
                    Polarity = 1;

                // The device receives the same rounded values the labels show. For example, slider
                // positions 57 and 123 are sent as 50 and 120.
                StartPin_timeValue = (trackBar_StartPin.Value / 10) * 10;
                BusyPin_timeValue = (trackBar_BusyPin.Value / 10) * 10;

                // A return value of 0 means success. Any other value is an error code passed to
                // OperationResultErrorInfo.
                byte return_status = m_CLinkInterface.ATLINKSetMachineBurningState(MachineburningProgram, Polarity, StartPin_timeValue, BusyPin_timeValue);
                // On failure the error is shown, then the controls are reset to the cached values,
                // the same way as for the not-ready case.
                if (return_status != 0)
                {
                    OperationResultErrorInfo(return_status, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                    if (m_MachiBurningEnable == 1)
                    {
                        checkBox_MachineburningEnable.Checked = true;
                    }
                    else
                    {
                        checkBox_MachineburningEnable.Checked = false;
                    }
                    if (m_MachiBurningLevelType == 1)
                    {
                        radioButton_HighLevel.Checked = true;
                        radioButton_LowLevel.Checked = false;

                    }
                    else
                    {
                        radioButton_HighLevel.Checked = false;
                        radioButton_LowLevel.Checked = true;
                    }
                    trackBar_StartPin.Value = (m_MachiBurningStartValue / 10) * 10;
                    trackBar_BusyPin.Value = (m_MachiBurningBusyValue / 10) * 10;
                }
                else
                {
                    /* 更新本地信息 */
                    m_MachiBurningEnable = MachineburningProgram;
                    // Polarity is 1 for high level and 0 for low level, which matches how
                    // m_MachiBurningLevelType == 1 is read back as High in the restore branches.
                    m_MachiBurningLevelType = Polarity;
                    m_MachiBurningStartValue = StartPin_timeValue;
                    m_MachiBurningBusyValue = BusyPin_timeValue;
                    MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }

            }
        }

        /**
         * @brief checkBox_MachineburningEnable_CheckedChanged
         * @param sender
         * @param e
         * @retval
         */
        private void checkBox_MachineburningEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Only enables or disables the parameter controls. Their values are left unchanged,
            // and nothing is sent until Save is pressed.
            if (checkBox_MachineburningEnable.Checked)
            {
                MachineburningParamEnable(true);
            }
            else
            {
                MachineburningParamEnable(false);
            }
        }

        /**
         * @brief MachineburningParamEnable
         * @param flag
         * @retval
         */
        private void MachineburningParamEnable(bool flag)
        {
            // The same flag applies to the polarity, start-pin and busy-pin groups, so all of them
            // are disabled together while machine burning is off.
            label_Polarity.Enabled = flag;
            radioButton_LowLevel.Enabled = flag;
            radioButton_HighLevel.Enabled = flag;

            label_StartPin.Enabled = flag;
            trackBar_StartPin.Enabled = flag;
            label_StartPinValue.Enabled = flag;

            label_BusyPin.Enabled = flag;
            trackBar_BusyPin.Enabled = flag;
            label_BusyPinValue.Enabled = flag;
        }

        /// <summary>
        /// Makes the selected project the active download project on the AT-Link. It then updates
        /// the active-project label, reloads the offline download interface and reads the download
        /// count again.
        /// </summary>
        private void button_SaveActiProject_Click(object sender, EventArgs e)
        {
            // When the link is not ready, the handler returns without any message or change.
            if (!ATLinkStatusCheck())
            {
                return;
            }
            else
            {
                int downloadProjectIndex = comboBox_DownloadProject.SelectedIndex;
                if (downloadProjectIndex == -1)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("No_Invalid_Project_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    byte mcu_index;
                    byte return_status;
                    byte index_value;
                    // The last combo item is handled apart from the project list: the handler
                    // sends 0xFF for both arguments. On error it stops before any label or
                    // interface update.
                    if (downloadProjectIndex == comboBox_DownloadProject.Items.Count - 1)
                    {
                        // This call returns before the loop below on a non-zero status. On success
                        // the loop still runs and may send a second code index if
                        // m_listProjectPara has an entry at this index.
                        index_value = m_CLinkInterface.ATLINKSetDownloadCodeIndex((byte)0xFF, (byte)0xFF);
                        if (index_value != 0)
                        {
                            OperationResultErrorInfo(index_value, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                            return;
                        }
                    }
                    // m_listProjectPara and m_listProjectExtraPara are read with the same index,
                    // so they must stay the same length and order as the project combo items.
                    for (int i = 0; i < m_listProjectPara.Count; i++)
                    {
                        if (i == downloadProjectIndex)
                        {
                            // What is sent as the second argument depends on para_valid. For 0xa0
                            // it is the first area position.
                            if (m_listProjectPara[i].para_valid == 0xa0)
                            {
                                byte CodeIndex = m_listProjectExtraPara[i].code_ListAreaPos[0];
                                byte uc = m_CLinkInterface.ATLINKSetDownloadCodeIndex(m_listProjectPara[i].para_valid, CodeIndex);
                                if (uc != 0)
                                {
                                    OperationResultErrorInfo(uc, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                                    return;
                                }
                            }
                            else if (m_listProjectPara[i].para_valid >= 0xb0 && m_listProjectPara[i].para_valid <= 0xbF)
                            {
                                // For para_valid in the range 0xb0 to 0xbf the count of area
                                // positions is sent instead. For example, three entries in
                                // code_ListAreaPos send 3. Any other para_valid sends nothing and
                                // the loop simply ends.
                                byte CodeIndex = (byte)m_listProjectExtraPara[i].code_ListAreaPos.Count;
                                byte uc = m_CLinkInterface.ATLINKSetDownloadCodeIndex(m_listProjectPara[i].para_valid, CodeIndex);
                                if (uc != 0)
                                {
                                    OperationResultErrorInfo(uc, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                                    return;
                                }
                            }
                            // Only the matching entry is handled, so the loop stops after it
                            // whether a command was sent or not.
                            break;
                        }
                    }
                    /* 更新显示，tab编程解锁界面加载当前激活工程 */
                    label_activeProject1.Text = comboBox_DownloadProject.Text;
                    // The last combo item is shown in red and any real project in green.
                    if (comboBox_DownloadProject.SelectedIndex == comboBox_DownloadProject.Items.Count - 1)
                        label_activeProject1.ForeColor = Color.Red;
                    else
                        label_activeProject1.ForeColor = Color.Green;

                    /* 加载脱机接口 */
                    mcu_index = 0;
                    // If the read fails, the interface text and the baud-rate and boot-switch
                    // controls keep their previous state, and no error is shown.
                    return_status = m_CLinkInterface.ATLINKGetOfflineDownloadType(out mcu_index);
                    if (return_status != 0)
                    {

                    }
                    else
                    {
                        // Type 0 shows SWD and type 1 shows ISP. Any other value clears the text.
                        if (mcu_index == 0)
                            textBox_DownloadInterface.Text = "SWD";
                        else if (mcu_index == 1)
                            textBox_DownloadInterface.Text = "ISP";
                        else
                            textBox_DownloadInterface.Text = string.Empty;

                        // Baud rate and boot switch are disabled only for type 0. Both ISP and an
                        // unknown type enable them.
                        if (mcu_index == 0)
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
                    /* ATLink是否存在下载次数限制 */
                    RereadDownloadTimes();
                }
            }
        }

        /**
         * @brief comboBox_USBToUsart_SelectionChangeCommitted
         * @param sender
         * @param e
         * @retval
         */
        private void comboBox_USBToUsart_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        /**
         * @brief FAPLevelCheck
         * @retval
         */
        private bool FAPLevelCheck()
        {
            // When the user has turned off this conflict message, the check is skipped and the
            // save goes ahead.
            if (!m_FAPConflictMessageShowFlag)
                return true;

            // A conflict is checked only when FAP and writing user system data are both enabled.
            // Otherwise the method returns true at once.
            if (cbox_EnableFAP.Checked && cbox_writeUserSystemData.Checked)
            {
                int newFAPLevel = 0;
                // Combo index 1 maps to level 2, and every other index maps to level 1. This
                // includes -1, for no selection.
                if (comboBox_FAPLevel.SelectedIndex == 0)
                    newFAPLevel = 1;
                else if (comboBox_FAPLevel.SelectedIndex == 1)
                    newFAPLevel = 2;
                else
                    newFAPLevel = 1;
                /* 如果启动下载器件FAP高级保护，那么不应该下载高级保护的user system data */
                if (m_UserSystemData[0] == 0xa5)
                    return true;
                else if (m_UserSystemData[0] == 0xCC && newFAPLevel == 1)
                {
                    // The dialog's show-again choice is stored for later calls, and its continue
                    // choice becomes the result. So the check returns true only if the user
                    // chooses to continue.
                    FAPConflictMessageBox FAPConflictMessage = new FAPConflictMessageBox();
                    FAPConflictMessage.ShowDialog(this);
                    m_FAPConflictMessageShowFlag = FAPConflictMessage.m_showAgainFlag;
                    return FAPConflictMessage.m_continueFlag;
                }
                else if (m_UserSystemData[0] == 0xFF && (newFAPLevel == 2))
                {
                    // Same handling as the other conflict case. Here the first USD byte is 0xFF
                    // and level 2 is selected.
                    FAPConflictMessageBox FAPConflictMessage = new FAPConflictMessageBox();
                    FAPConflictMessage.ShowDialog(this);
                    m_FAPConflictMessageShowFlag = FAPConflictMessage.m_showAgainFlag;
                    return FAPConflictMessage.m_continueFlag;
                }
                else
                    return true;
            }
            else
            {
                return true;
            }
        }

        /**
         * @brief FAPLevelWarning
         * @retval
         */
        private bool FAPLevelWarning()
        {
            // Up to two warnings can appear in a row, one for FAP level 2 and one for the USD.
            // Cancel on either one returns false, so a save that calls this stops at the first
            // refusal.
            if(cbox_EnableFAP.Checked)
            {
                int newFAPLevel = 0;
                if (comboBox_FAPLevel.SelectedIndex == 0)
                    newFAPLevel = 1;
                else if (comboBox_FAPLevel.SelectedIndex == 1)
                    newFAPLevel = 2;
                else
                    newFAPLevel = 1;

                /* 如果启动下载器件FAP高级保护，那么需要再提醒一次 */
                if (newFAPLevel == 2)
                {
                    // For any DialogResult other than Cancel, the check goes on to the USD test
                    // below.
                    HighLevelFAPMessageForm message = new HighLevelFAPMessageForm();
                    DialogResult result = message.ShowDialog(this);
                    if (result == DialogResult.Cancel)
                    {
                        return false;
                    }
                }

            }

            // This test is separate from the FAP one. For example, FAP at level 2 together with a
            // first USD byte of 0xCC shows the warning form twice.
            if (cbox_writeUserSystemData.Checked)
            {
                /* 需要写入高级保护的USD */
                if (m_UserSystemData[0] == 0xCC)
                {
                    HighLevelFAPMessageForm message = new HighLevelFAPMessageForm();
                    DialogResult result = message.ShowDialog(this);
                    if (result == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /**
         * @brief button_SWDAuto_Click
         * @param sender
         * @param e
         * @retval
         */
        private void button_SWDAuto_Click(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
                return;

            // The wait cursor is reset to Arrow on every path after the detect call. That covers
            // both a failed detect and a failed speed read.
            this.Cursor = Cursors.WaitCursor;
            byte return_status = m_CLinkInterface.ATLINKSetSWDAutoDetect();
            if (return_status != 0)
            {
                OperationResultErrorInfo(return_status, CInfoStringName.GetInfoString("SWD_Detect_Error_Info"), false);
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                /* 更新界面中SWD Freq选择的速率 */
                int SWDspeed = 0;
                return_status = m_CLinkInterface.ATLINKGetSWDSpeed(out SWDspeed);
                if (return_status == 0)
                {
                    // Only five speeds, given in Hz, map to a combo index. For example 1000000
                    // selects index 2, and any other value leaves the current selection unchanged.
                    switch (SWDspeed)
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
                    }
                    // The cache is updated from whatever index is now selected. This is the
                    // previous index if the speed had no match.
                    m_SWSpeedSelectedIndex = comboBox_SWSpeed.SelectedIndex;
                    MessageBox.Show(CInfoStringName.GetInfoString("SWD_Detect_Finished_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    OperationResultErrorInfo(return_status, CInfoStringName.GetInfoString("SWD_Detect_Error_Info"), false);
                }
                // This cursor reset covers the speed-read branches. The detect-failure branch
                // resets the cursor on its own.
                this.Cursor = Cursors.Arrow;
            }
        }

        /**
         * @brief comboBox_FAPLevel_MouseHover
         * @param sender
         * @param e
         * @retval
         */
        private void comboBox_FAPLevel_MouseHover(object sender, EventArgs e)
        {
            // The tooltip is placed at the mouse position in the combo's own coordinates, and it
            // is shown only while index 1 is selected.
            Point p = comboBox_FAPLevel.PointToClient(Control.MousePosition);
            if (comboBox_FAPLevel.SelectedIndex == 1)
            {
                toolTip1.Show(CInfoStringName.GetInfoString("Senior_Protection_Info"), comboBox_FAPLevel, new Point(p.X, p.Y));
                this.toolTip1.Active = true;
            }
        }

        /**
         * @brief comboBox_FAPLevel_MouseLeave
         * @param sender
         * @param e
         * @retval
         */
        private void comboBox_FAPLevel_MouseLeave(object sender, EventArgs e)
        {
            // The tooltip is hidden when the mouse leaves the combo, so it does not stay on
            // screen.
            toolTip1.Hide(comboBox_FAPLevel);
        }

        /**
         * @brief comboBox_FAPLevel_MouseClick
         * @param sender
         * @param e
         * @retval
         */
        private void comboBox_FAPLevel_MouseClick(object sender, MouseEventArgs e)
        {
            // The tooltip is also hidden on click, so it does not cover the opened list.
            toolTip1.Hide(comboBox_FAPLevel);
        }
        
        /**
         * @brief checkBox_EncryptionTransmit_Click
         * @param sender
         * @param e
         * @retval
         */
        private void checkBox_EncryptionTransmit_Click(object sender, EventArgs e)
        {
            /* 如果是数据加密模式，那么FAP高级保护不可使能 */
            if (checkBox_EncryptionTransmit.Checked)
            {
                // Turning encryption on forces the FAP checkbox on and locks it and its label, so
                // the user cannot turn FAP off while encryption is on.
                cbox_EnableFAP.Checked = true;
                cbox_EnableFAP.Enabled = false;
                label_FAPEnable.Enabled = false;
            }
            else
            {
                // Turning encryption off unlocks the FAP checkbox but leaves it checked. The user
                // has to clear it by hand.
                cbox_EnableFAP.Enabled = true;
                label_FAPEnable.Enabled = true;
            }
        }

        /**
         * @brief GetMCUUserSystemDataLength
         * @param 
         * @retval
         */
        private int GetMCUUserSystemDataLength()
        {
            // Returns the user system data length in bytes for the selected family index. It is
            // found with one switch on that index.
            int user_system_length = 0;
            // An invalid family (-1) or any index not listed falls to the default of 48.
            switch (GetMCUIndexFromSerialsName(comboBox_MCUType.Text))
            {
                case 0:/* Desktop");即386 */
                case 1:/* Mainstream");即403 415 421 425 */
                case 3:/* USB");即413 423 425 437 */
                case 4:/* Wi-Fi*/
                case 18:/*AT32WBA GreenPeak*/
                    // The first group of indexes all share a 48-byte length, the same as the
                    // default.
                    user_system_length = 48;
                    break;
                case 2:/* Performance*/
                case 10:/* Wireless*/
                    user_system_length = 1024;
                    break;

                case 5:/* Entry-level */
                    user_system_length = 512;
                    break;
                case 6:/* High performance */
                case 7:/* High performance2 */
                    user_system_length = 4096;
                    break;
                case 8:/* AT32F415 */
                    user_system_length = 512;
                    break;
                case 9:/* AT32F421*/
                    user_system_length = 512;
                    break;
                case 11:/* AT32F423*/
                case 19:/* AT32A423*/
                    user_system_length = 512;
                    break;
                case 12:/* AT32F405 */
                case 13:/* AT32F402 */
                case 14:/* AT32F490 */
                    user_system_length = 512;
                    break;
                case 15:/* AT32F455 */
                case 16:/* AT32F456 */
                case 17:/* AT32F457 */
                    user_system_length = 512;
                    break;
                case 20:/* AT32M412 */
                case 21:/* AT32M416 */
                case 22:/*AT32G412 */
                    user_system_length = 512;
                    break;
                case 23:/* AT32F422 */
                case 24:/* AT32F426 */
                    // Indexes 23 and 24 give 498, the only length here that is not a power of two
                    // or 48.
                    user_system_length = 498;
                    break;

                // The default is also reached when GetMCUIndexFromSerialsName returns -1, so an
                // unknown series still gets a length of 48.
                default:
                    user_system_length = 48;
                    break;
            }

            // The caller receives 48, 498, 512, 1024 or 4096, depending on which case matched.
            return user_system_length;
        } /* 获取某款MCU的USD长度 */
    }
}
