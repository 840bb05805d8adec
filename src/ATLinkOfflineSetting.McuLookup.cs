/*
 * Maps AT32 device series to the several index schemes the offline settings form uses, and handles
 * a few of the form's UI events. Series enum values become a product group plus a position within
 * that group. Series name strings become offline indices, which the boolean helpers and
 * GetSlibBeginSector use to answer per-device questions. OTP data is loaded from a binary .attp
 * file into m_listWriteOTPData, after which InitOTPAndLOCKInfo sets the shared OTP data and lock
 * address ranges for ShareParameter.AT32DeviceSerial. Choosing a product type refills the MCU-type
 * combo and then runs the MCU-type handler, so dependent settings follow.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// Returns true only for the listed offline indices, which mix literal values and
        /// *_OFFLINE_INDEX constants. Callers must pass an index from GetMCUIndexFromSerialsName's
        /// scheme: there 9 means AT32L021, while GetMCUIndexFromSerials also returns 9, for
        /// AT32F490.
        /// </summary>
        bool MCUFAPLevel2CanNotDisable(int MCUIndex)
        {
            if (MCUIndex == 8 || MCUIndex == AT32F423_OFFLINE_INDEX || MCUIndex == AT32A423_OFFLINE_INDEX
                || MCUIndex == AT32F405_OFFLINE_INDEX || MCUIndex == AT32F402_OFFLINE_INDEX || MCUIndex == AT32F490_OFFLINE_INDEX
                || MCUIndex == 20 || MCUIndex == AT32M416_OFFLINE_INDEX || MCUIndex == AT32G412_OFFLINE_INDEX
                || MCUIndex == AT32F422_OFFLINE_INDEX || MCUIndex == 24 || MCUIndex == 9
                || MCUIndex == AT32F455_OFFLINE_INDEX || MCUIndex == 16 || MCUIndex == AT32F457_OFFLINE_INDEX)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Membership test in the same offline-index scheme; any index not listed yields false.
        /// </summary>
        bool MCUHaveEncryptionTransmit(int MCUIndex)
        {
            if (MCUIndex == 0 || MCUIndex == 3 || MCUIndex == 4
                || MCUIndex == AT32F402_OFFLINE_INDEX || MCUIndex == AT32F405_OFFLINE_INDEX || MCUIndex == 1
                || MCUIndex == 2 || MCUIndex == 5 || MCUIndex == AT32F423_OFFLINE_INDEX
                || MCUIndex == 8 || MCUIndex == 6 || MCUIndex == 7
                || MCUIndex == AT32F422_OFFLINE_INDEX || MCUIndex == 24 || MCUIndex == AT32F455_OFFLINE_INDEX
                || MCUIndex == 16 || MCUIndex == AT32F457_OFFLINE_INDEX || MCUIndex == AT32F490_OFFLINE_INDEX
                || MCUIndex == AT32A403A_OFFLINE_INDEX || MCUIndex == AT32A423_OFFLINE_INDEX || MCUIndex == 20
                || MCUIndex == AT32M416_OFFLINE_INDEX || MCUIndex == AT32G412_OFFLINE_INDEX || MCUIndex == 9
                || MCUIndex == AT32WB415_OFFLINE_INDEX)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Only the offline index of AT32WB415 yields true.
        /// </summary>
        bool MCUHaveMAC(int MCUIndex)
        {
            if (MCUIndex == AT32WB415_OFFLINE_INDEX)
                return true;
            else
                return false;
        }

        //从serials获得productindex
        private int GetProductIndexFromSerials(MCUSERIALS tempType)
        {
            // Starts at 0, so a series matched by none of the branches below, such as AT32F490,
            // lands in group 0 alongside the AT32F40x and AT32F45x series. Results range from 0 to
            // 6.
            int tempProductIndex = 0;

            if (tempType == MCUSERIALS.AT32F402 || tempType == MCUSERIALS.AT32F403_1 || tempType == MCUSERIALS.AT32F403_2
                || tempType == MCUSERIALS.AT32F403A || tempType == MCUSERIALS.AT32F405 || tempType == MCUSERIALS.AT32F407
                || tempType == MCUSERIALS.AT32F413 || tempType == MCUSERIALS.AT32F455 || tempType == MCUSERIALS.AT32F456
                || tempType == MCUSERIALS.AT32F457)
                tempProductIndex = 0;
            else if (tempType == MCUSERIALS.AT32F421 || tempType == MCUSERIALS.AT32F415 || tempType == MCUSERIALS.AT32F422
                || tempType == MCUSERIALS.AT32F423 || tempType == MCUSERIALS.AT32F425 || tempType == MCUSERIALS.AT32F426)
                tempProductIndex = 1;
            else if (tempType == MCUSERIALS.AT32F435 || tempType == MCUSERIALS.AT32F437)
                tempProductIndex = 2;
            else if (tempType == MCUSERIALS.AT32A403A || tempType == MCUSERIALS.AT32A423)
                tempProductIndex = 3;
            else if (tempType == MCUSERIALS.AT32M412 || tempType == MCUSERIALS.AT32M416|| tempType == MCUSERIALS.AT32G412)
                tempProductIndex = 4;
            else if (tempType == MCUSERIALS.AT32L021)
                tempProductIndex = 5;
            else if(tempType == MCUSERIALS.AT32WB415)
                tempProductIndex = 6;

            return tempProductIndex;
        }

        //从serials获得mcuindex
        private int GetMCUIndexFromSerials(MCUSERIALS tempType)
        {
            // Positions restart at 0 inside each group from GetProductIndexFromSerials, so a
            // result names a device only together with its group: AT32F435 gives group 2, position
            // 0, and AT32F415 gives group 1, position 0.
            int tempMcuIndex = 0;
            // Both AT32F403 enum variants share position 1.
            if (tempType == MCUSERIALS.AT32F403_1 || tempType == MCUSERIALS.AT32F403_2)
                tempMcuIndex = 1;
            else if (tempType == MCUSERIALS.AT32F402)
                tempMcuIndex = 0;
            else if (tempType == MCUSERIALS.AT32F403A)
                tempMcuIndex = 2;
            else if (tempType == MCUSERIALS.AT32F405)
                tempMcuIndex = 3;
            else if (tempType == MCUSERIALS.AT32F407)
                tempMcuIndex = 4;
            else if (tempType == MCUSERIALS.AT32F413)
                tempMcuIndex = 5;
            else if (tempType == MCUSERIALS.AT32F415)
                tempMcuIndex = 0;
            else if (tempType == MCUSERIALS.AT32F421)
                tempMcuIndex = 1;
            else if (tempType == MCUSERIALS.AT32F422)
                tempMcuIndex = 2;
            else if (tempType == MCUSERIALS.AT32F423)
                tempMcuIndex = 3;
            else if (tempType == MCUSERIALS.AT32F425)
                tempMcuIndex = 4;
            else if (tempType == MCUSERIALS.AT32F426)
                tempMcuIndex = 5;
            else if (tempType == MCUSERIALS.AT32F435)
                tempMcuIndex = 0;
            else if (tempType == MCUSERIALS.AT32F437)
                tempMcuIndex = 1;
            else if (tempType == MCUSERIALS.AT32F455)
                tempMcuIndex = 6;
            else if (tempType == MCUSERIALS.AT32F456)
                tempMcuIndex = 7;
            else if (tempType == MCUSERIALS.AT32F457)
                tempMcuIndex = 8;
            else if (tempType == MCUSERIALS.AT32F490)
                tempMcuIndex = 9;
            else if (tempType == MCUSERIALS.AT32A403A)
                tempMcuIndex = 0;
            else if (tempType == MCUSERIALS.AT32A423)
                tempMcuIndex = 1;
            else if (tempType == MCUSERIALS.AT32M412)
                tempMcuIndex = 0;
            else if (tempType == MCUSERIALS.AT32M416)
                tempMcuIndex = 1;
            else if (tempType == MCUSERIALS.AT32G412)
                tempMcuIndex = 2;
            else if (tempType == MCUSERIALS.AT32L021)
                tempMcuIndex = 0;
            else if (tempType == MCUSERIALS.AT32WB415)
                tempMcuIndex = 0;
            else
                tempMcuIndex = -1;

            // Returns -1 for an unmatched series, unlike GetProductIndexFromSerials, which falls
            // back to 0.
            return tempMcuIndex;
        }

        /// <summary>
        /// Uses a different numbering from GetMCUIndexFromSerials: the offline index consumed by
        /// MCUFAPLevel2CanNotDisable, MCUHaveEncryptionTransmit, MCUHaveMAC and GetSlibBeginSector.
        /// </summary>
        private int GetMCUIndexFromSerialsName(string serialsName)
        {
            int tempMcuIndex = 0;

            // Matching is exact and case-sensitive, so "at32f403" yields -1. A null name throws at
            // this first Equals call.
            if (serialsName.Equals("AT32F402"))
                tempMcuIndex = AT32F402_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32F403"))
                tempMcuIndex = 0;
            else if (serialsName.Equals("AT32F403A"))
                tempMcuIndex = 3;
            else if (serialsName.Equals("AT32F405"))
                tempMcuIndex = AT32F405_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32F407"))
                tempMcuIndex = 4;
            else if (serialsName.Equals("AT32F413"))
                tempMcuIndex = 1;
            else if (serialsName.Equals("AT32F415"))
                tempMcuIndex = 2;
            else if (serialsName.Equals("AT32F421"))
                tempMcuIndex = 5;
            else if (serialsName.Equals("AT32F422"))
                tempMcuIndex = AT32F422_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32F423"))
                tempMcuIndex = AT32F423_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32F425"))
                tempMcuIndex = 8;
            else if (serialsName.Equals("AT32F426"))
                tempMcuIndex = 24;
            else if (serialsName.Equals("AT32F435"))
                tempMcuIndex = 6;
            else if (serialsName.Equals("AT32F437"))
                tempMcuIndex = 7;
            else if (serialsName.Equals("AT32F455"))
                tempMcuIndex = AT32F455_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32F456"))
                tempMcuIndex = 16;
            else if (serialsName.Equals("AT32F457"))
                tempMcuIndex = AT32F457_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32F490"))
                tempMcuIndex = AT32F490_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32A403A"))
                tempMcuIndex = AT32A403A_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32A423"))
                tempMcuIndex = AT32A423_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32M412"))
                tempMcuIndex = 20;
            else if (serialsName.Equals("AT32M416"))
                tempMcuIndex = AT32M416_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32G412"))
                tempMcuIndex = AT32G412_OFFLINE_INDEX;
            else if (serialsName.Equals("AT32L021"))
                tempMcuIndex = 9;
            else if (serialsName.Equals("AT32WB415"))
                tempMcuIndex = AT32WB415_OFFLINE_INDEX;
            else
                tempMcuIndex = -1;

            return tempMcuIndex;
        }

        /// <summary>
        /// Returns a starting sector from an offline index and a flash size in bytes.
        /// </summary>
        private int GetSlibBeginSector(int MCUIndex, uint flashSize)
        {
            int tempIndex = 0;
            // Every listed index starts at sector 0, whatever flashSize is.
            if (MCUIndex == 5 || MCUIndex == 8
                || MCUIndex == AT32F423_OFFLINE_INDEX || MCUIndex == AT32A423_OFFLINE_INDEX
                || MCUIndex == AT32F405_OFFLINE_INDEX || MCUIndex == AT32F402_OFFLINE_INDEX
                || MCUIndex == AT32F490_OFFLINE_INDEX || MCUIndex == 20 || MCUIndex == AT32M416_OFFLINE_INDEX
                || MCUIndex == AT32G412_OFFLINE_INDEX || MCUIndex == AT32F422_OFFLINE_INDEX || MCUIndex == 24
                || MCUIndex == 9 || MCUIndex == 6 || MCUIndex == 7
                || MCUIndex == AT32F455_OFFLINE_INDEX || MCUIndex == 16 || MCUIndex == AT32F457_OFFLINE_INDEX)
            {
                tempIndex = 0;
            }
            else
            {
                // 256*1024 = 262144 bytes. A 128 KB part (131072) gets 4; a part of exactly 256 KB
                // or more gets 2.
                if(flashSize < 256*1024) //256kB
                    tempIndex = 4;
                else
                    tempIndex = 2;
            }

            return tempIndex;
        }

        private void cbox_writeMac_Click(object sender, EventArgs e)
        {
            // A CheckBox raises Click after Checked has toggled, so the display follows the new
            // state.
            if (cbox_writeMac.Checked)
                EnableMacParamDisplay(true);
            else
                EnableMacParamDisplay(false);
        }

        private void button_OpenOTPDataFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Only .attp files are offered.
            dlg.Filter = "Attp Files(*.attp)|*.attp";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // OTPProjectFileOpen replaces m_listWriteOTPData before anything else here
                // changes. A false result returns at once and leaves the path, text box and
                // checkbox as they were.
                bool status = OTPProjectFileOpen(dlg.FileName);
                if (status)
                    MessageBox.Show(dlg.FileName + " " + CInfoStringName.GetInfoString("Open_Success_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, 0);
                else
                    return;

                // The path and UI state are recorded only after a successful load.
                m_OTPDataFilePath = dlg.FileName;
                // The path is shortened to 60 characters for display only; m_OTPDataFilePath keeps
                // the full path.
                textBox_OTPDataFile.Text = ShareParameter.FilePathLengthProcess(dlg.FileName, 60);
                checkBox_WriteOTPData.Checked = true;
                // Recomputes the OTP address ranges for the currently selected device serial.
                InitOTPAndLOCKInfo();
            }
        }

        private bool OTPProjectFileOpen(string FilePath)
        {
            // The list is cleared first, so an empty file leaves it empty and still returns true.
            // Exceptions from opening or reading the file are not caught here and reach the
            // caller.
            m_listWriteOTPData.Clear();
            var fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
            var streamReader = new BinaryReader(fileStream);
            int fileLength = (int)fileStream.Length;
            byte[] tempData = new byte[fileLength];

            // Reads the whole file byte by byte into tempData.
            for (int i = 0; i < fileLength; i++)
            {
                tempData[i] = streamReader.ReadByte();
            }

            streamReader.Close();
            fileStream.Close();

            int tempIndex = 0;
            // The loop count assumes 40-byte records. Each pass advances tempIndex by 4 +
            // OFFLINE_FILENAME_DESCRIP_LENGTH + 2. Bytes past the last whole 40 are ignored; for
            // example, a 100-byte file yields 2 records.
            for (int i = 0; i < fileLength / 40; i++)
            {
                OTP_CONFIG_INFO tempConfig = new OTP_CONFIG_INFO();
                // The address is read big-endian: bytes 1F FF E4 00 give 0x1FFFE400.
                tempConfig.PartAddress = (uint)((tempData[tempIndex] << 24) + (tempData[tempIndex + 1] << 16) + (tempData[tempIndex + 2] << 8) + tempData[tempIndex + 3]);
                tempIndex += 4;
                // Requires tempConfig.pData to be allocated by OTP_CONFIG_INFO with at least
                // OFFLINE_FILENAME_DESCRIP_LENGTH bytes.
                Array.Copy(tempData, tempIndex, tempConfig.pData, 0, OFFLINE_FILENAME_DESCRIP_LENGTH);
                tempIndex += OFFLINE_FILENAME_DESCRIP_LENGTH;
                // The lock flag comes first, then the write flag, one byte each.
                tempConfig.LockFlag = tempData[tempIndex++];
                tempConfig.WriteFlag = tempData[tempIndex++];
                m_listWriteOTPData.Add(tempConfig);
            }
            return true;
        }

        private void checkBoxWriteOTPData_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void InitOTPAndLOCKInfo()
        {
            // The ranges are keyed on ShareParameter.AT32DeviceSerial, not on the form's combo
            // selection.
            switch (ShareParameter.AT32DeviceSerial)
            {
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                    // The data region spans 0x1FFFE400 to 0x1FFFF3FF, since 0x1000 is 4096 bytes.
                    ShareParameter.OTP_Data_Address = 0x1FFFE400;
                    ShareParameter.OTP_Data_Length = 0x1000;
                    // Both device groups use the same lock region, 0x80 bytes from 0x1FFFF500.
                    ShareParameter.OTP_Lock_Address = 0x1FFFF500;
                    ShareParameter.OTP_Lock_Length = 0x80;
                    break;
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    // 0x400 bytes (1024) from 0x1FFFF000 also ends at 0x1FFFF3FF, the same end as
                    // the larger group.
                    ShareParameter.OTP_Data_Address = 0x1FFFF000;
                    ShareParameter.OTP_Data_Length = 0x400;
                    ShareParameter.OTP_Lock_Address = 0x1FFFF500;
                    ShareParameter.OTP_Lock_Length = 0x80;
                    break;
                default:
                    // Every other series gets zero addresses and zero lengths.
                    ShareParameter.OTP_Data_Address = 0;
                    ShareParameter.OTP_Data_Length = 0;
                    ShareParameter.OTP_Lock_Address = 0;
                    ShareParameter.OTP_Lock_Length = 0;
                    break;
            }
        }

        private void comboBox_UartAutoBoot_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // When the link check fails, the selection goes back to 0 and nothing is sent to the
            // device.
            if (!ATLinkStatusCheck())
            {
                comboBox_UartAutoBoot.SelectedIndex = 0;
                return;
            }
            // The combo position itself is the mode value sent.
            byte value = (byte)comboBox_UartAutoBoot.SelectedIndex;

            byte status = m_CLinkInterface.ATLINKSetUsartAutoMode(value);
            // A nonzero status is reported as an error, but the combo keeps the new selection.
            if (status != 0)
            {
                OperationResultErrorInfo(status, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
            }
        }

        private void comboBox_MCUProductType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected.
            if (comboBox_MCUProductType.SelectedIndex != -1)
            {
                int tempProductIndex = comboBox_MCUProductType.SelectedIndex;
                // The selected position indexes ProductMCUTypeList, so the product combo's item
                // order must match that list's outer order.
                int tempMCUTypeLength = ShareParameter.ProductMCUTypeList[tempProductIndex].Length;

                comboBox_MCUType.Items.Clear();
                for (int i = 0; i < tempMCUTypeLength; i++)
                {
                    comboBox_MCUType.Items.Add(ShareParameter.ProductMCUTypeList[tempProductIndex][i]);
                }
                // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
                // MCU-type handler is called directly. It receives null sender and args and must
                // not rely on them.
                comboBox_MCUType.SelectedIndex = 0;
                comboBox_MCUType_SelectionChangeCommitted(null, null);
            }
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; base.Dispose runs in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
