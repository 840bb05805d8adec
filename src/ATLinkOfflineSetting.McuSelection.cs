/*
 * Code behind the ATLink offline settings form: handlers that push SWD speed, reset mode, target
 * stable time and voltage choices to the device through m_CLinkInterface, plus the MCU model and
 * device pickers that rebuild the security-library (slib) sector options. Each device-setting
 * handler follows the same pattern: check the link with ATLinkStatusCheck, send the value, and
 * only on ATLINKLIB.SUCCESS update a cached m_*SelectedIndex field. On any failure the combobox is
 * put back to that cached index, so the cache always holds the last value the device accepted.
 * Choosing an MCU type refills the device list and calls the device handler before picking the
 * slib sector initializer for that MCU family. The device handler also reloads the offline file
 * list when the flash sector size changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// Returns the lowest index below number whose statusFlag entry is false and which is not
        /// already listed in addfilePosFlag, or 0xFF when there is no such index (including number
        /// 0). Example: statusFlag {true,false,false}, addfilePosFlag {1}, number 3 gives index 0
        /// busy, index 1 reserved, so 2 is returned. statusFlag must hold at least number entries,
        /// otherwise indexing throws. Callers must treat 0xFF as "no free area" and not as an
        /// index.
        /// </summary>
        private byte GetATLinkOneIdleStorageArea(bool[] statusFlag, List<byte> addfilePosFlag, byte number)
        {
            int i;
            int i2;

            for (i = 0; i < number; i++)
            {
                if (!statusFlag[i])
                {
                    bool flag = false;
                    // Linear search of the reserved positions; each byte entry is widened to int
                    // for the comparison with i.
                    for (i2 = 0; i2 < addfilePosFlag.Count; i2++)
                    {
                        if (i == addfilePosFlag[i2])
                        {
                            flag = true;
                            break;
                        }
                    }
                    // Free in statusFlag and not reserved by a file being added, so this is the
                    // first usable slot.
                    if (!flag)
                    {
                        return (byte)i;
                    }
                }
            }
            return 0xff;
        }
        /// <summary>
        /// Sets the enabled state of the project and file buttons together. In project-file mode,
        /// the save-project-file, delete-file and open-user-system-data buttons stay disabled
        /// whatever statusFlag is.
        /// </summary>
        private void SendProjectControlStatus(bool statusFlag)
        {
            comboBox_ProjectName.Enabled = statusFlag;
            button_DeleteProject.Enabled = statusFlag;
            button_AddProject.Enabled = statusFlag;
            button_AddFile.Enabled = statusFlag;
            // m_projectFileMode overrides statusFlag for these three buttons only; the others
            // below still follow statusFlag.
            if (m_projectFileMode == true)
            {
                button_SaveOffProjectFile.Enabled = false;
                button_DeleteFile.Enabled = false;
                btn_OpenUserSystemDataFile.Enabled = false;
            }
            else
            {
                button_DeleteFile.Enabled = statusFlag;
                button_SaveOffProjectFile.Enabled = statusFlag;
                btn_OpenUserSystemDataFile.Enabled = statusFlag;
            }
            button_OpenOffProjectFile.Enabled = statusFlag;
            button_SaveProject.Enabled = statusFlag;
        }

        /// <summary>
        /// Maps the SWD speed combobox index to the value sent to ATLINKSetSWDSpeed: 0→100000,
        /// 1→500000, 2→1000000, 3→2000000, 4→5000000.
        /// </summary>
        private void comboBox_SWSpeed_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // When the link check fails, nothing is sent and the selection goes back to the last
            // speed the device accepted.
            if (!ATLinkStatusCheck())
            {
                comboBox_SWSpeed.SelectedIndex = m_SWSpeedSelectedIndex;
                return;
            }
            int selectIndex = comboBox_SWSpeed.SelectedIndex;
            // SelectedIndex is -1 when the box has no selection; this is reported as a save error
            // and the old index is restored.
            if (selectIndex == -1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                comboBox_SWSpeed.SelectedIndex = m_SWSpeedSelectedIndex;
                return;
            }
            int speedValue = 0;
            switch (selectIndex)
            {
                case 0:
                    speedValue = 100000;
                    break;
                case 1:
                    speedValue = 500000;
                    break;
                case 2:
                    speedValue = 1000000;
                    break;
                case 3:
                    speedValue = 2000000;
                    break;
                case 4:
                    speedValue = 5000000;
                    break;
                default:
                    break;
            }
            // The device call returns a status byte; anything other than ATLINKLIB.SUCCESS counts
            // as a failure.
            byte ret = m_CLinkInterface.ATLINKSetSWDSpeed(speedValue);
            if (ret != ATLINKLIB.SUCCESS)
            {
                // OperationResultErrorInfo shows the error for ret; the combobox is then put back
                // so the UI matches the device.
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_SWSpeed.SelectedIndex = m_SWSpeedSelectedIndex;
                return;
            }
            // The cache is updated only after the device accepted the speed. That keeps
            // m_SWSpeedSelectedIndex valid as the rollback target for the next change.
            m_SWSpeedSelectedIndex = comboBox_SWSpeed.SelectedIndex;
        }

        /// <summary>
        /// Sends the reset-mode combobox index itself as the mode byte, so the item order in the
        /// combobox is the encoding the device receives.
        /// </summary>
        private void comboBox_ResetMode_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
            {
                comboBox_ResetMode.SelectedIndex = m_ResetModeSelectedIndex;
                return;
            }
            byte resetMode = (byte)comboBox_ResetMode.SelectedIndex;
            byte ret = m_CLinkInterface.ATLINKSetRsetMode(resetMode);
            if (ret != ATLINKLIB.SUCCESS)
            {
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_ResetMode.SelectedIndex = m_ResetModeSelectedIndex;
                return;
            }
            // Record the accepted index as the new rollback target.
            m_ResetModeSelectedIndex = comboBox_ResetMode.SelectedIndex;
        }

        /// <summary>
        /// Maps the wait-time combobox index to the value given to ATLINKSetTargetStableTime:
        /// 0→500, 1→1000, 2→2000, 3→5000, 4→10000.
        /// </summary>
        private void comboBox_ButtomFreeWaitTime_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
            {
                comboBox_ButtomFreeWaitTime.SelectedIndex = m_ButtomFreeWaitTimeSelectedIndex;
                return;
            }
            // The index is cast to byte before the switch, so -1 (no selection) becomes 255 and
            // ends up in the default branch.
            byte ButtomFreeWaitTimeSelectIndex = (byte)comboBox_ButtomFreeWaitTime.SelectedIndex;
            uint minConnectTime = 0;
            switch (ButtomFreeWaitTimeSelectIndex)
            {
                case 0:
                    minConnectTime = 500;
                    break;
                case 1:
                    minConnectTime = 1000;
                    break;
                case 2:
                    minConnectTime = 2000;
                    break;
                case 3:
                    minConnectTime = 5000;
                    break;
                case 4:
                    minConnectTime = 10000;
                    break;
                // Any index outside 0 to 4 falls back to the smallest value, 500.
                default:
                    minConnectTime = 500;
                    break;
            }
            byte ret = m_CLinkInterface.ATLINKSetTargetStableTime(minConnectTime);
            if (ret != ATLINKLIB.SUCCESS)
            {
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_ButtomFreeWaitTime.SelectedIndex = m_ButtomFreeWaitTimeSelectedIndex;
                return;
            }
            // Cache the accepted index only after the device reported success.
            m_ButtomFreeWaitTimeSelectedIndex = comboBox_ButtomFreeWaitTime.SelectedIndex;
        }
        /// <summary>
        /// Selects the SPIM size that goes with the chosen flash type, using TypeSize indexed in
        /// the same order as the flash type items. The size can be changed by hand only for "Common
        /// Type1" and "Common Type2"; every other type locks it to the value from TypeSize.
        /// </summary>
        private void comboBoxFlashType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            int index = comboBoxFlashType.SelectedIndex;
            if (index >= 0)
            {
                comboBox_SPIMSize.SelectedItem = TypeSize[index];
            }
            if (comboBoxFlashType.SelectedItem.ToString() == "Common Type1" || comboBoxFlashType.SelectedItem.ToString() == "Common Type2")
            {
                comboBox_SPIMSize.Enabled = true;
            }
            else
            {
                comboBox_SPIMSize.Enabled = false;
            }
        }

        /// <summary>
        /// Sends the output-voltage on/off choice as the combobox index byte and caches it in
        /// m_OutputVoltageState only on success; otherwise the previous state is shown again.
        /// </summary>
        private void comboBox_VoltageEnable_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
            {
                comboBox_VoltageEnable.SelectedIndex = m_OutputVoltageState;
                return;
            }
            byte voltageState = (byte)comboBox_VoltageEnable.SelectedIndex;
            byte ret = m_CLinkInterface.ATLINKSetVoltageState(voltageState);
            if (ret != ATLINKLIB.SUCCESS)
            {
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_VoltageEnable.SelectedIndex = m_OutputVoltageState;
                return;
            }
            m_OutputVoltageState = comboBox_VoltageEnable.SelectedIndex;
        }

        /// <summary>
        /// Puts the voltage radio buttons and custom value box back to m_VoltageLevel and
        /// m_VoltageValue. The save handler calls it on every failure or cancel so the UI shows
        /// what the device last accepted.
        /// </summary>
        private void RecoverLastVoltageLevelAndValue()
        {
            switch (m_VoltageLevel)
            {
                case (byte)VOLTAGE_LEVEL.LEVEL_33Vx:
                    radioButton_VoltageLeve2.Checked = true;
                    textBox_VoltageCustomValue.Enabled = false;
                    label_V.Enabled = false;
                    break;

                case (byte)VOLTAGE_LEVEL.LEVEL_30V:
                    radioButton_VoltageLeve1.Checked = true;
                    textBox_VoltageCustomValue.Enabled = false;
                    label_V.Enabled = false;
                    break;

                // Only the custom level shows a value: m_VoltageValue is stored in thousandths of
                // a volt, so 1800 is shown as 1.8.
                case (byte)VOLTAGE_LEVEL.LEVEL_CUSTOM:
                    radioButton_VoltageLeve3.Checked = true;
                    textBox_VoltageCustomValue.Enabled = true;
                    label_V.Enabled = true;
                    double ft = ((1.0 * m_VoltageValue) / 1000);
                    textBox_VoltageCustomValue.Text = ft.ToString("");
                    break;

                // An unknown stored level falls back to the first radio button with the custom box
                // disabled.
                default:
                    radioButton_VoltageLeve1.Checked = true;
                    textBox_VoltageCustomValue.Enabled = false;
                    label_V.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Saves the selected output voltage: check the link, ask for confirmation, turn the radio
        /// choice into a level code and a value in thousandths, then send them to the device. Every
        /// exit path other than success calls RecoverLastVoltageLevelAndValue so the form shows the
        /// previous setting again.
        /// </summary>
        private void button_SaveVoltageLevel_Click(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
            {
                RecoverLastVoltageLevelAndValue();
                return;
            }
            // optional confirm message.
            if (MessageBox.Show(CInfoStringName.GetInfoString("ATLink_Output_VoltageValue_Modify_Info"),
                CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                RecoverLastVoltageLevelAndValue();
                return;
            }
            // Preset levels send fixed values (3000 and 3300). Only the custom level reads the
            // text box.
            byte levelChoose = 0;
            ushort levelValue = 0;
            byte ret;
            if (radioButton_VoltageLeve1.Checked == true)   // 1 - 3.0V
            {
                levelChoose = (byte)VOLTAGE_LEVEL.LEVEL_30V;
                levelValue = 3000;
            }
            else if (radioButton_VoltageLeve2.Checked == true)  // 0 - 3.3V
            {
                levelChoose = (byte)VOLTAGE_LEVEL.LEVEL_33Vx;
                levelValue = 3300;
            }
            else if (radioButton_VoltageLeve3.Checked == true)  // 2 - custom
            {
                levelChoose = (byte)VOLTAGE_LEVEL.LEVEL_CUSTOM;
                decimal cusValue;
                // decimal.TryParse uses the current culture's number format, so the decimal
                // separator the user types must match it.
                bool ft = decimal.TryParse(textBox_VoltageCustomValue.Text, out cusValue);
                if (ft == false)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_Output_VoltageValue_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    RecoverLastVoltageLevelAndValue();
                    return;
                }
                // Accepted range is 1.62 up to but not including 5.001. So 5.000 passes, while 1.6
                // or 5.001 are rejected before anything is sent.
                if (cusValue < 1.62m || cusValue >= 5.001m)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("ATLink_Output_VoltageValue_Error_Info"),
                        CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    RecoverLastVoltageLevelAndValue();
                    return;
                }
                // The decimal-to-ushort cast drops the fraction: 3.3333 becomes 3333.3, stored as
                // 3333. The range check above keeps the result at 1620 to 5000, which fits in a
                // ushort.
                levelValue = (ushort)(cusValue * 1000);
            }
            // The level value is written first and the current level selected second. If the
            // second call fails, the first has already been sent even though the form is reverted.
            ret = m_CLinkInterface.ATLINKSetVoltageLevelValue(levelChoose, levelValue);
            if (ret != ATLINKLIB.SUCCESS)
            {
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                RecoverLastVoltageLevelAndValue();
                return;
            }
            ret = m_CLinkInterface.ATLINKSetVoltageCurrentLevel(levelChoose);
            if (ret != ATLINKLIB.SUCCESS)
            {
                OperationResultErrorInfo(ret, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                RecoverLastVoltageLevelAndValue();
                return;
            }
            // m_VoltageValue is updated only for the custom level. Choosing a preset keeps the
            // last custom value, so it is shown again the next time custom is restored.
            m_VoltageLevel = levelChoose;
            if (levelChoose == (byte)VOLTAGE_LEVEL.LEVEL_CUSTOM)
                m_VoltageValue = levelValue;
            MessageBox.Show(CInfoStringName.GetInfoString("Save_Data_Success_Info"),
                       CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// CheckedChanged fires both when a button is checked and when it is unchecked, so each
        /// handler acts only on its own checked state. The two presets disable the custom value
        /// box; the third button enables it.
        /// </summary>
        private void radioButton_VoltageLeve1_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_VoltageLeve1.Checked == true)
            {
                textBox_VoltageCustomValue.Enabled = false;
                label_V.Enabled = false;
            }
        }

        private void radioButton_VoltageLeve2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_VoltageLeve2.Checked == true)
            {
                textBox_VoltageCustomValue.Enabled = false;
                label_V.Enabled = false;
            }
        }

        private void radioButton_VoltageLeve3_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_VoltageLeve3.Checked == true)
            {
                textBox_VoltageCustomValue.Enabled = true;
                label_V.Enabled = true;
            }            
        }

        /// <summary>
        /// Runs when the MCU type changes. It refills the device part list from
        /// ShareParameter.DevicePartNoList, selects the first part and runs the device handler. It
        /// then sets the slib options for the MCU family and refreshes the encryption, SPIM, BLE,
        /// MAC and OTP sections. The family index is looked up again from comboBox_MCUType.Text on
        /// every check.
        /// </summary>
        private void comboBox_MCUType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // -1 means the name is not in the supported list; in that case the method returns
            // without changing any control.
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) != -1)
            {
                int mcuIndex = GetMCUIndexFromSerialsName(comboBox_MCUType.Text);
                int deviceCount = ShareParameter.DevicePartNoList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)].Length;
                comboBox_MCUDeviceType.Items.Clear();

                for (int i = 0; i < deviceCount; i++)
                {
                    comboBox_MCUDeviceType.Items.Add(ShareParameter.DevicePartNoList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][i]);
                }
                // Selecting part 0 and calling the device handler directly (sender and args are
                // not used there) rebuilds the sectors and may reload the file list. That handler
                // runs with the previous slib position, so each family branch below sets the
                // position again.
                comboBox_MCUDeviceType.SelectedIndex = 0;
                comboBox_MCUDeviceType_SelectionChangeCommitted(null, null);
            }
            else
            {
                // error happen, because MCU isn't supported.
                return;
            }
            // This family has no slib support, so both slib checkboxes and their dependent
            // controls are disabled.
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F403_INDEX)
            {
                SlibParamDisplayControl(false, false);
                SpecialParamDisplay_MCU_TypeEflash(false);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F413_INDEX)
            {
                // f413 boot slib only support main flash.
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                // The device combo was filled from DevicePartNoList for the same MCU index, so its
                // SelectedIndex is used as the index into the matching FlashSizeList row to get
                // the flash size.
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                InitSlibSector_Mainflash_F413((int)flashSize);
                SlibParamDisplayControl(true, true);
                SpecialParamDisplay_MCU_TypeEflash(false);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F415_INDEX ||
                GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32WB415_OFFLINE_INDEX)
            {
                // f415, wb415 slib need user select sub type: main-flash & system memory.
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                // Because the slib position was just reset to index 0 (main flash), the main-flash
                // sector list is built for the newly chosen MCU.
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_F415((int)flashSize);
                else
                    InitSlibSector_SysMemo_F415((int)flashSize);
                SlibParamDisplayControl(true, true);
                SpecialParamDisplay_MCU_TypeEflash(true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F403A_INDEX ||
                GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A403A_OFFLINE_INDEX ||
                GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F407_INDEX)
            {
                // f403a, f407 boot slib only support main flash
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                // This group builds only a main-flash sector list and hides the extra
                // eflash-related parameters.
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                InitSlibSector_Mainflash_F403A_F407((int)flashSize);
                SlibParamDisplayControl(true, true);
                SpecialParamDisplay_MCU_TypeEflash(false);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F421_INDEX ||
                GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F425_INDEX ||
                GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32L021_INDEX)
            {
                // f421, f425, l021 boot slib need user select sub type: main-flash & system memory.
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_F421_F425_L021((int)flashSize);
                else
                    InitSlibSector_SysMemo_F421_F425_L021((int)flashSize);
                SlibParamDisplayControl(true, true);
                SpecialParamDisplay_MCU_TypeEflash(true);
            }

            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F423_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A423_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F405_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F402_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F490_OFFLINE_INDEX)
            {
                // Reset the slib position to main flash before reading it, so the new MCU always
                // starts with the main-flash sector list.
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_F423_A423_F405_F402_F490((int)flashSize);
                else
                    InitSlibSector_SysMemo_F423_A423_F405_F402_F490((int)flashSize);
                SlibParamDisplayControl(true, true);
                SpecialParamDisplay_MCU_TypeEflash(true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F455_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F456_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F457_OFFLINE_INDEX)
            {
                // f455, f456, f457 boot slib need user select sub type: main-flash & system memory.
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_F455_F456_F457((int)flashSize);
                else
                    InitSlibSector_SysMemo_F455_F456_F457((int)flashSize);
                SlibParamDisplayControl(true, true);
                SpecialParamDisplay_MCU_TypeEflash(true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F435_INDEX ||
                GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F437_INDEX)
            {
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                // This initializer also receives the MCU index, because one call covers both
                // models in this group.
                InitSlibSector_Mainflash_F435_F437(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), (int)flashSize);
                SlibParamDisplayControl(true, true);
                SpecialParamDisplay_MCU_TypeEflash(false);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32M416_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32M416_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32G412_OFFLINE_INDEX)
            {
                // This group and the next share the main-flash initializer but use different
                // system-memory initializers.
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flashSize);
                else
                    InitSlibSector_SysMemo_M412_M416_G412((int)flashSize);
                SlibParamDisplayControl(true, true);
                SpecialParamDisplay_MCU_TypeEflash(true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F422_OFFLINE_INDEX ||
                GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F426_INDEX)
            {
                // f422, f426 slib need user select sub type: main-flash & system memory.
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flashSize);
                else
                    InitSlibSector_SysMemo_F422_426((int)flashSize);
                SlibParamDisplayControl(true, true);
                SpecialParamDisplay_MCU_TypeEflash(true);
            }
            else
            {
                // Other MCU don't support slib, control all slib relative UI.
                SlibParamDisplayControl(false, false);
                // Families not matched above get all slib controls disabled and the eflash-related
                // parameters hidden.
                SpecialParamDisplay_MCU_TypeEflash(false);
            }
            // When the MCU has no encrypted transfer, the checkbox is unchecked as well as
            // disabled, so no hidden checked state stays behind.
            if (MCUHaveEncryptionTransmit(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                checkBox_EncryptionTransmit.Enabled = true;
            }
            else
            {
                checkBox_EncryptionTransmit.Checked = false;
                checkBox_EncryptionTransmit.Enabled = false;
            }
            // Later sections depend on the new MCU index and the part selected above, so they are
            // refreshed last.
            checkBox_runCanBeEnable();
            UpdateSlibNameDisplay(GetMCUIndexFromSerialsName(comboBox_MCUType.Text));
            EnableSPIMParamCheck();
            EnableBLEParamCheck();
            EnableMACParamCheck();
            EnableOTPParamCheck();
        }
        /// <summary>
        /// Sets the text of the slib start-data-sector label. The listed MCU families get one
        /// message string and all others get the second one. The switch uses the index taken from
        /// comboBox_MCUType.Text.
        /// </summary>
        private void UpdateSlibNameDisplay(int mcuSelected)
        {
            switch (GetMCUIndexFromSerialsName(comboBox_MCUType.Text))
            {
                case (int)MCU_INDEX.AT32F421_INDEX:
                case (int)MCU_INDEX.AT32F425_INDEX:
                case (int)MCU_INDEX.AT32F423_INDEX:
                case (int)MCU_INDEX.AT32F422_INDEX:
                case (int)MCU_INDEX.AT32F405_INDEX:
                case (int)MCU_INDEX.AT32F402_INDEX:
                case (int)MCU_INDEX.AT32A423_INDEX:
                case (int)MCU_INDEX.AT32L021_INDEX:
                case (int)MCU_INDEX.AT32F435_INDEX:
                case (int)MCU_INDEX.AT32F437_INDEX:
                case (int)MCU_INDEX.AT32F429_INDEX:
                case (int)MCU_INDEX.AT32F456_INDEX:
                case (int)MCU_INDEX.AT32G412_INDEX:
                case (int)MCU_INDEX.AT32M416_INDEX:
                case (int)MCU_INDEX.AT32F7002_INDEX:
                case (int)MCU_INDEX.AT32F7022_INDEX:
                case (int)MCU_INDEX.AT32F7029_INDEX:
                case (int)MCU_INDEX.AT32F426_INDEX:
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE1");
                    break;

                default:
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE2");
                    break;
            }
        }
        /// <summary>
        /// Runs when the part changes, and is also called from the MCU type handler. It rebuilds
        /// the slib sector lists for the new flash size and, unlike the type handler, keeps the
        /// current slib position. So here the system-memory list is built when position index 1 is
        /// selected.
        /// </summary>
        private void comboBox_MCUDeviceType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F413_INDEX)
            {
                // Flash size comes from FlashSizeList for the current MCU and part, in the same
                // way as in the type handler.
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                InitSlibSector_Mainflash_F413((int)flashSize);
                SlibParamDisplayControl(true, true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F415_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32WB415_OFFLINE_INDEX)
            {
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_F415((int)flashSize);
                else
                    InitSlibSector_SysMemo_F415((int)flashSize);
                SlibParamDisplayControl(true, true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F403A_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A403A_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F407_INDEX)
            {
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                InitSlibSector_Mainflash_F403A_F407((int)flashSize);
                SlibParamDisplayControl(true, true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F421_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F425_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32L021_INDEX)
            {
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_F421_F425_L021((int)flashSize);
                else
                    InitSlibSector_SysMemo_F421_F425_L021((int)flashSize);
                SlibParamDisplayControl(true, true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F423_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32A423_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F405_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F402_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F490_OFFLINE_INDEX)
            {
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_F423_A423_F405_F402_F490((int)flashSize);
                else
                    InitSlibSector_SysMemo_F423_A423_F405_F402_F490((int)flashSize);
                SlibParamDisplayControl(true, true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F455_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F456_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F457_OFFLINE_INDEX)
            {
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_F455_F456_F457((int)flashSize);
                else
                    InitSlibSector_SysMemo_F455_F456_F457((int)flashSize);
                SlibParamDisplayControl(true, true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F435_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F437_INDEX)
            {
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                InitSlibSector_Mainflash_F435_F437(GetMCUIndexFromSerialsName(comboBox_MCUType.Text), (int)flashSize);
                SlibParamDisplayControl(true, true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32M416_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32M416_OFFLINE_INDEX ||
                     GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32G412_OFFLINE_INDEX)
            {
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flashSize);
                else
                    InitSlibSector_SysMemo_M412_M416_G412((int)flashSize);
                SlibParamDisplayControl(true, true);
            }
            else if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == AT32F422_OFFLINE_INDEX ||
                GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == (int)MCU_INDEX.AT32F426_INDEX)
            {
                uint flashSize = ShareParameter.FlashSizeList[GetMCUIndexFromSerialsName(comboBox_MCUType.Text)][comboBox_MCUDeviceType.SelectedIndex];
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                    InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flashSize);
                else
                    InitSlibSector_SysMemo_F422_426((int)flashSize);
                SlibParamDisplayControl(true, true);
            }
            else
            {
                // MCU families without slib support get the slib checkboxes and their dependent
                // controls disabled.
                SlibParamDisplayControl(false, false);
            }

            // The offline file list is reloaded only when the flash sector size differs from the
            // one used the last time files were added.
            int sectorSize = GetFlashSectorSize();
            if (m_lastMCUSectorSize_ForAdd != sectorSize)
            {
                ReloadFileForOfflineAdd();
                // The cache is updated after the reload, so the next call compares against the
                // sector size the current list was built with.
                m_lastMCUSectorSize_ForAdd = sectorSize;
            }

            EnableSPIMParamCheck();
            EnableBLEParamCheck();
            EnableMACParamCheck();
            EnableOTPParamCheck();
        }
        /// <summary>
        /// Rebuilds the offline file list from the files already added. Each distinct file path is
        /// kept once, with the start address of its first entry, and both the list view and
        /// m_listFileInfo are cleared. Then each file is opened again through
        /// OpenFileForOfflineAdd. Example: entries a@0x08000000, a@0x08010000, b@0x08020000 are
        /// re-added as a@0x08000000 and b@0x08020000.
        /// </summary>
        private void ReloadFileForOfflineAdd()
        {
            // An empty list returns early, so nothing is cleared.
            if (m_listFileInfo.Count == 0)
                return;
            List<string> filePath = new List<string>();
            List<uint> addressAdd = new List<uint>();
            // get file path and have not duplicate
            for (int i = 0; i < m_listFileInfo.Count; i++)
            {
                // Contains is a linear search, so duplicate detection grows quadratically with the
                // number of entries.
                if (!filePath.Contains(m_listFileInfo[i].FilePath))
                {
                    filePath.Add(m_listFileInfo[i].FilePath);
                    addressAdd.Add(m_listFileInfo[i].StartAddress);
                }
            }
            // clear filelist
            listView_MultiFileList.Items.Clear();
            m_listFileInfo.Clear();

            // re-add files
            for (int i = 0; i < filePath.Count; i++)
            {
                bool flag = OpenFileForOfflineAdd(filePath[i], addressAdd[i]);
                // The first file that fails to open ends the reload; files after it stay out of
                // the list.
                if (!flag)
                    return;
            }
        }
        /// <summary>
        /// Sets which slib controls are usable. disableflag and enableflag allow the disable and
        /// enable checkboxes; the fields under a checkbox become active only if it is both allowed
        /// and checked. Disabling a checkbox does not uncheck it, so its checked state is kept.
        /// </summary>
        private void SlibParamDisplayControl(bool disableflag, bool enableflag)
        {
            checkBox_DisableSlib.Enabled = disableflag;
            checkBox_EnableSlib.Enabled = enableflag;
            if (checkBox_DisableSlib.Checked == true && disableflag == true)
            {
                label_SlibPassword_Disable1.Enabled = true;
                label_SlibPassword_Disable2.Enabled = true;
                textBox_SlibPassword_Disable.Enabled = true;
            }
            else
            {
                label_SlibPassword_Disable1.Enabled = false;
                label_SlibPassword_Disable2.Enabled = false;
                textBox_SlibPassword_Disable.Enabled = false;
            }
            if (checkBox_EnableSlib.Checked == true && enableflag == true)
            {
                // The slib position choice is offered only when the MCU supports AP mode, AP mode
                // is checked and the first download interface entry is selected; otherwise the
                // position combo is disabled at its current value.
                if (MCUHaveAPMode(GetMCUIndexFromSerialsName(comboBox_MCUType.Text))
                    && checkBox_APMode.Checked && comboBox_DownloadInterface_config.SelectedIndex == 0)
                {
                    label_SlibPosInMCU.Enabled = true;
                    comboBox_SlibPosInMCU.Enabled = true;
                }
                else
                {
                    label_SlibPosInMCU.Enabled = false;
                    comboBox_SlibPosInMCU.Enabled = false;
                }
                // Position index 1 disables the start and end sector pickers. The data sector and
                // password fields stay enabled for both positions.
                if (comboBox_SlibPosInMCU.SelectedIndex == 1)
                {
                    label_StartSector.Enabled = false;
                    comboBox_StartSector.Enabled = false;
                    label_EndSector.Enabled = false;
                    comboBox_EndSector.Enabled = false;
                }
                else
                {
                    label_StartSector.Enabled = true;
                    comboBox_StartSector.Enabled = true;
                    label_EndSector.Enabled = true;
                    comboBox_EndSector.Enabled = true;
                }
                label_StartDataSector.Enabled = true;
                comboBox_StartDataSector.Enabled = true;
                label_SlibPassword_Enable1.Enabled = true;
                label_SlibPassword_Enable2.Enabled = true;
                textBox_SlibPassword_Enable.Enabled = true;
            }
            else
            {
                // When the enable checkbox is not allowed or not checked, every control in the
                // enable section is disabled, including the position combo.
                label_SlibPosInMCU.Enabled = false;
                comboBox_SlibPosInMCU.Enabled = false;
                label_StartSector.Enabled = false;
                comboBox_StartSector.Enabled = false;
                label_StartDataSector.Enabled = false;
                comboBox_StartDataSector.Enabled = false;
                label_EndSector.Enabled = false;
                comboBox_EndSector.Enabled = false;
                label_SlibPassword_Enable1.Enabled = false;
                label_SlibPassword_Enable2.Enabled = false;
                textBox_SlibPassword_Enable.Enabled = false;
            }
        }
    }
}
