/*
 * Fills the three SLIB sector pickers (code start, data start and end) for each MCU family,
 * validates the SLIB enable and disable passwords and sector choices, and handles several
 * offline-burning controls. Each InitSlibSector_* method works out a sector size, a first index
 * and an exclusive upper index, then calls SetSlibSector to rebuild all three lists and picks
 * default selections. EnableSlibParameterCheck depends on the three lists holding the same sectors
 * in the same order. The buzzer, boot-switch and baud-rate handlers send the chosen value to the
 * ATLink device and keep the last accepted index so the combo box can be reset when sending fails.
 */
using System;
using System.Windows.Forms;

// ---------------------------------------------------------------------------------------------------------
// 离线烧录脱机配置
// ---------------------------------------------------------------------------------------------------------

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// Rebuilds the start, data-start and end sector lists from indices sectorBeginIndex up to,
        /// but not including, sectorIndexMax, so the three lists always line up entry for entry.
        /// Each entry reads "Sector&lt;n&gt;--0x&lt;address&gt;" with the address in eight hex
        /// digits. If sectorIndexMax is not above sectorBeginIndex, every list is left empty. All
        /// three selections are cleared, so callers must set their own defaults afterwards.
        /// </summary>
        private void SetSlibSector(int sectorBeginIndex, int sectorIndexMax, int sectorSize, uint beginAddress)
        {
            int num = 0;
            this.comboBox_StartSector.Items.Clear();
            if (this.comboBox_StartSector.Items.Count == 0)
            {
                num = sectorBeginIndex;
                while (num < sectorIndexMax)
                {
                    // The branch is chosen by sectorBeginIndex and not by num, so a whole list
                    // uses one rule. For indices of 16384 or more, 16384 is subtracted before the
                    // sector size is applied, so the first such sector sits exactly at
                    // beginAddress. Example: num 16385, size 1024, beginAddress 0x1FFFE400 gives
                    // 0x1FFFE800. The long literal makes the sum long, and "X8" still prints eight
                    // digits for these values.
                    if (sectorBeginIndex >= 16384L)
                    {
                        this.comboBox_StartSector.Items.Add("Sector" + num.ToString() + "--0x" + (beginAddress + (num - 16384L) * sectorSize).ToString("X8"));
                    }
                    else
                    {
                        // Here the sector number counts from address beginAddress itself. Example:
                        // num 4, size 1024, beginAddress 0x08000000 gives 0x08001000, shown as
                        // "Sector4--0x08001000".
                        this.comboBox_StartSector.Items.Add("Sector" + num.ToString() + "--0x" + (beginAddress + num * sectorSize).ToString("X8"));
                    }
                    num++;
                }
                this.comboBox_StartSector.SelectedIndex = -1;
            }

            num = 0;
            this.comboBox_StartDataSector.Items.Clear();
            if (this.comboBox_StartDataSector.Items.Count == 0)
            {
                num = sectorBeginIndex;
                while (num < sectorIndexMax)
                {
                    if (sectorBeginIndex >= 16384L)
                    {
                        this.comboBox_StartDataSector.Items.Add("Sector" + num.ToString() + "--0x" + (beginAddress + (num - 16384L) * sectorSize).ToString("X8"));
                    }
                    else
                    {
                        this.comboBox_StartDataSector.Items.Add("Sector" + num.ToString() + "--0x" + (beginAddress + num * sectorSize).ToString("X8"));
                    }
                    num++;
                }
                // "None" is added only when at least one sector exists and always goes last. Its
                // index is Items.Count - 1, which EnableSlibParameterCheck reads as "no separate
                // data start". Because it is last, the sector indices in this list still match
                // those of the other two lists.
                if (this.comboBox_StartDataSector.Items.Count > 0)
                {
                    this.comboBox_StartDataSector.Items.Add("None");
                }
                this.comboBox_StartDataSector.SelectedIndex = -1;
            }

            num = 0;
            this.comboBox_EndSector.Items.Clear();
            if (this.comboBox_EndSector.Items.Count == 0)
            {
                num = sectorBeginIndex;
                while (num < sectorIndexMax)
                {
                    if (sectorBeginIndex >= 16384L)
                    {
                        this.comboBox_EndSector.Items.Add("Sector" + num.ToString() + "--0x" + (beginAddress + (num - 16384L) * sectorSize).ToString("X8"));
                    }
                    else
                    {
                        this.comboBox_EndSector.Items.Add("Sector" + num.ToString() + "--0x" + (beginAddress + num * sectorSize).ToString("X8"));
                    }
                    num++;
                }
                this.comboBox_EndSector.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Sectors are 1024 bytes below 262144 bytes of flash and 2048 otherwise. The size is
        /// capped at 65536 after the sector size has been chosen. Example: 131072 gives size 1024,
        /// a cap of 65536, a first index of 4 and an upper index of 64 - 1 = 63, so the lists show
        /// Sector4 to Sector62.
        /// </summary>
        void InitSlibSector_Mainflash_F413(int flahsSize)
        {
            int sectorBeginIndex = 0;
            int sectorIndexMax = 0;
            int sectorSize = 2048;
            if (flahsSize < 262144)
            {
                sectorSize = 1024;
            }

            if (flahsSize > 65536)
            {
                flahsSize = 65536;
            }

            if (sectorSize == 1024)
            {
                sectorBeginIndex = 4;
            }
            else
            {
                sectorBeginIndex = 2;
            }

            // Only this family subtracts one from the computed sector count, so the last sector
            // under the cap is not listed.
            sectorIndexMax = (flahsSize / sectorSize) - 1;
            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x08000000);

            // For main-flash layouts every list defaults to its first entry, including the
            // data-start list, whose first entry is a real sector and not "None".
            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 0)
            {
                comboBox_StartDataSector.SelectedIndex = 0;
            }

            if (comboBox_EndSector.Items.Count > 0)
            {
                comboBox_EndSector.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Same sector-size rule as the F413 method, but there is no cap and the full count is used
        /// as the upper index. Example: 262144 bytes gives size 2048, first index 2 and upper index
        /// 128, so Sector2 to Sector127 are listed.
        /// </summary>
        void InitSlibSector_Mainflash_F415(int flahsSize)
        {
            int sectorBeginIndex = 0;
            int sectorIndexMax = 0;
            int sectorSize = 2048;
            if (flahsSize < 262144)
            {
                sectorSize = 1024;
            }

            if (sectorSize == 1024)
            {
                sectorBeginIndex = 4;
            }
            else
            {
                sectorBeginIndex = 2;
            }

            sectorIndexMax = (flahsSize / sectorSize);
            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x08000000);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 0)
            {
                comboBox_StartDataSector.SelectedIndex = 0;
            }

            if (comboBox_EndSector.Items.Count > 0)
            {
                comboBox_EndSector.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// The size is capped at 131072 after the sector size is chosen, so large parts keep
        /// 2048-byte sectors. Example: 524288 gives size 2048, a cap of 131072 and upper index 64,
        /// so Sector2 to Sector63 are listed.
        /// </summary>
        void InitSlibSector_Mainflash_F403A_F407(int flahsSize)
        {
            int sectorBeginIndex = 0;
            int sectorIndexMax = 0;
            int sectorSize = 2048;
            if (flahsSize < 262144)
            {
                sectorSize = 1024;
            }

            if (flahsSize > 131072)
            {
                flahsSize = 131072;
            }

            if (sectorSize == 1024)
            {
                sectorBeginIndex = 4;
            }
            else
            {
                sectorBeginIndex = 2;
            }

            sectorIndexMax = (flahsSize / sectorSize); ;
            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x08000000);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 0)
            {
                comboBox_StartDataSector.SelectedIndex = 0;
            }

            if (comboBox_EndSector.Items.Count > 0)
            {
                comboBox_EndSector.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fixed 1024-byte sectors starting at sector 0, with no cap. Example: 65536 bytes lists
        /// Sector0 to Sector63.
        /// </summary>
        void InitSlibSector_Mainflash_F421_F425_L021(int flahsSize)
        {
            int sectorBeginIndex = 0;
            int sectorIndexMax = 0;
            int sectorSize = 1024;
            sectorIndexMax = (flahsSize / sectorSize);
            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x08000000);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 0)
            {
                comboBox_StartDataSector.SelectedIndex = 0;
            }

            if (comboBox_EndSector.Items.Count > 0)
            {
                comboBox_EndSector.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The sector size comes from the device ID of the selected device type rather than from
        /// flash size, so comboBox_MCUDeviceType must have a selection before this runs. Two pairs
        /// of IDs set 4096 or 2048 directly. Any other ID is passed, narrowed to int, to
        /// UpdataFlashSectorSize. Example: 2048-byte sectors and 1048576 bytes list Sector0 to
        /// Sector511.
        /// </summary>
        void InitSlibSector_Mainflash_F435_F437(int MCUType, int flahsSize)
        {
            int sectorBeginIndex = 0;
            int sectorIndexMax = 0;
            int sectorSize = 4096;
            ulong MCUID = ShareParameter.DeviceIDList[MCUType][comboBox_MCUDeviceType.SelectedIndex];
            if (MCUID == 0x0DFFFFFFF1UL || MCUID == 0x0EFFFFFFF1UL)
            {
                sectorSize = 4096;
            }
            else if (MCUID == 0x0DFFFFFFF0UL || MCUID == 0x0EFFFFFFF0UL)
            {
                sectorSize = 2048;
            }
            else
            {
                sectorSize = UpdataFlashSectorSize(MCUType, (int)MCUID);
            }

            sectorIndexMax = (flahsSize / sectorSize);
            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x08000000);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 0)
            {
                comboBox_StartDataSector.SelectedIndex = 0;
            }

            if (comboBox_EndSector.Items.Count > 0)
            {
                comboBox_EndSector.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Lists start at sector 0, with 1024-byte sectors below 262144 bytes and 2048 otherwise,
        /// and no cap. Example: 131072 bytes lists Sector0 to Sector127.
        /// </summary>
        void InitSlibSector_Mainflash_F423_A423_F405_F402_F490(int flahsSize)
        {
            int sectorBeginIndex = 0;
            int sectorIndexMax = 0;
            int sectorSize = 2048;
            if (flahsSize < 262144)
            {
                sectorSize = 1024;
            }

            sectorIndexMax = (flahsSize / sectorSize);
            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x08000000);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 0)
            {
                comboBox_StartDataSector.SelectedIndex = 0;
            }

            if (comboBox_EndSector.Items.Count > 0)
            {
                comboBox_EndSector.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Same sizing and range as the F423 group. Example: 262144 bytes gives 2048-byte sectors
        /// and Sector0 to Sector127.
        /// </summary>
        void InitSlibSector_Mainflash_M412_M416_G412_F422_F426(int flahsSize)
        {
            int sectorBeginIndex = 0;
            int sectorIndexMax = 0;
            int sectorSize = 2048;
            if (flahsSize < 262144)
            {
                sectorSize = 1024;
            }

            sectorIndexMax = (flahsSize / sectorSize);
            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x08000000);
            if(comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 0)
            {
                comboBox_StartDataSector.SelectedIndex = 0;
            }

            if (comboBox_EndSector.Items.Count > 0)
            {
                comboBox_EndSector.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fixed 2048-byte sectors from sector 0, with no cap. Example: 4194304 bytes lists Sector0
        /// to Sector2047.
        /// </summary>
        void InitSlibSector_Mainflash_F455_F456_F457(int flahsSize)
        {

            int sectorBeginIndex = 0;
            int sectorIndexMax = 0;
            int sectorSize = 2048;
            sectorIndexMax = (flahsSize / sectorSize);
            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x08000000);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 0)
            {
                comboBox_StartDataSector.SelectedIndex = 0;
            }

            if (comboBox_EndSector.Items.Count > 0)
            {
                comboBox_EndSector.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// System-memory layout. Indices start at 16384, so SetSlibSector measures addresses from
        /// 0x1FFFAC00, and the area size, 18432 bytes here, sets the sector count. flahsSize is
        /// used only to pick the sector size.
        /// </summary>
        void InitSlibSector_SysMemo_F415(int flahsSize)
        {
            int sectorBeginIndex = 16384;
            int sectorSize = 2048;
            if (flahsSize < 262144)
            {
                sectorSize = 1024;
            }
            // Division binds tighter than addition, so this is 16384 plus the sector count.
            // Example: 1024-byte sectors give 16384 + 18 = 16402, listing Sector16384 to
            // Sector16401. 2048-byte sectors give 9 entries.
            int sectorIndexMax = (int)(16384 + 18432 / sectorSize);

            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x1FFFAC00);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            // The data start defaults to the second entry, not the first. With a single sector,
            // entry 1 is "None".
            if (comboBox_StartDataSector.Items.Count > 1)
            {
                comboBox_StartDataSector.SelectedIndex = 1;
            }

            // The end defaults to the last sector. On an empty list this sets -1, which clears the
            // selection.
            comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
        }

        /// <summary>
        /// A 4096-byte system area of fixed 1024-byte sectors gives 16384 + 4 = 16388, so four
        /// sectors start at 0x1FFFE400. The data-start list then holds five entries and defaults to
        /// the second sector.
        /// </summary>
        void InitSlibSector_SysMemo_F421_F425_L021(int flahsSize)
        {
            int sectorBeginIndex = 16384;
            int sectorSize = 1024;
            int sectorIndexMax = (int)(16384 + 4096 / sectorSize);

            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x1FFFE400);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 1)
            {
                comboBox_StartDataSector.SelectedIndex = 1;
            }

            comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
        }

        /// <summary>
        /// A 20480-byte area gives 10 sectors of 2048 bytes or 20 of 1024 bytes, measured from
        /// 0x1FFFA400.
        /// </summary>
        void InitSlibSector_SysMemo_F423_A423_F405_F402_F490(int flahsSize)
        {
            int sectorBeginIndex = 16384;
            int sectorSize = 2048;
            if (flahsSize < 262144)
            {
                sectorSize = 1024;
            }
            int sectorIndexMax = (int)(16384 + 20480 / sectorSize);

            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x1FFFA400);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 1)
            {
                comboBox_StartDataSector.SelectedIndex = 1;
            }

            comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
        }

        /// <summary>
        /// A 28672-byte area gives 14 sectors of 2048 bytes or 28 of 1024 bytes, measured from
        /// 0x1FFF8000.
        /// </summary>
        void InitSlibSector_SysMemo_M412_M416_G412(int flahsSize)
        {
            int sectorBeginIndex = 16384;
            int sectorSize = 2048;
            if (flahsSize < 262144)
            {
                sectorSize = 1024;
            }
            int sectorIndexMax = (int)(16384 + 28672 / sectorSize);

            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x1FFF8000);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 1)
            {
                comboBox_StartDataSector.SelectedIndex = 1;
            }

            comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
        }

        /// <summary>
        /// Same area, base and sizing as the M412/M416/G412 system-memory method. Example:
        /// 1024-byte sectors list Sector16384 to Sector16411.
        /// </summary>
        void InitSlibSector_SysMemo_F422_426(int flahsSize)
        {
            int sectorBeginIndex = 16384;
            int sectorSize = 2048;
            if (flahsSize < 262144)
            {
                sectorSize = 1024;
            }
            int sectorIndexMax = (int)(16384 + 28672 / sectorSize);

            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x1FFF8000);

            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 1)
            {
                comboBox_StartDataSector.SelectedIndex = 1;
            }

            comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;

        }

        /// <summary>
        /// A 26624-byte area with fixed 2048-byte sectors gives 16384 + 13, so thirteen sectors
        /// measured from 0x1FFF7C00. The 2048 remainder left by the integer division is not listed.
        /// </summary>
        void InitSlibSector_SysMemo_F455_F456_F457(int flahsSize)
        {
            int sectorBeginIndex = 16384;

            int sectorSize = 2048;
            int sectorIndexMax = (int)(16384 + 26624 / sectorSize);

            SetSlibSector(sectorBeginIndex, sectorIndexMax, sectorSize, 0x1FFF7C00);
            if (comboBox_StartSector.Items.Count > 0)
            {
                comboBox_StartSector.SelectedIndex = 0;
            }

            if (comboBox_StartDataSector.Items.Count > 1)
            {
                comboBox_StartDataSector.SelectedIndex = 1;
            }

            comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
        }

        /// <summary>
        /// Checks the disable password in order: not empty, then valid hex, then neither 0 nor
        /// 0xFFFFFFFF. It stops with an error box at the first failure and returns true only when
        /// all checks pass.
        /// </summary>
        bool DisableSlibParamCheck()
        {
            //禁止Slib使能
            if (string.IsNullOrEmpty(textBox_SlibPassword_Disable.Text))
            {
                MessageBox.Show(label_SlibPassword_Disable1.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (ShareParameter.IsHexadecimal(textBox_SlibPassword_Disable.Text) == false)
            {
                MessageBox.Show(label_SlibPassword_Disable1.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                // Parsing runs only after the hex check has passed, so the text handed to
                // StringToUInt32 is already known to be hex.
                uint disablePassword = ShareParameter.StringToUInt32(textBox_SlibPassword_Disable.Text, 16);
                //密码不能为0和0xFFFFFFFF
                if (disablePassword == 0 || disablePassword == 0xFFFFFFFF)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_DisablePassword_InputError"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Returns false at the first problem and shows an error box for it. It first checks the
        /// AP-mode region when it applies, then applies the password rules used for disabling, then
        /// requires a selection in every sector list, and finally checks the order of the chosen
        /// sectors.
        /// </summary>
        bool EnableSlibParameterCheck()
        {
            //添加AP模式APBoot 区域选择
            if (MCUHaveAPMode(GetMCUIndexFromSerialsName(comboBox_MCUType.Text)))
            {
                // A region must be chosen only when the MCU supports AP mode, the first download
                // interface is selected and AP mode is ticked. In any other case an empty region
                // is accepted.
                if (comboBox_DownloadInterface_config.SelectedIndex == 0)
                {
                    if (checkBox_APMode.Checked)
                    {
                        if (comboBox_SlibPosInMCU.SelectedIndex == -1)
                        {
                            MessageBox.Show(label_SlibPosInMCU.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
            }

            //使能Slib密码检查
            if (string.IsNullOrEmpty(textBox_SlibPassword_Enable.Text))
            {
                MessageBox.Show(label_SlibPassword_Enable1.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (ShareParameter.IsHexadecimal(textBox_SlibPassword_Enable.Text) == false)
            {
                MessageBox.Show(label_SlibPassword_Enable1.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                uint enablePassword = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                //密码不能为0和0xFFFFFFFF
                if (enablePassword == 0 || enablePassword == 0xFFFFFFFF)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_EnablePassword_InputError"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    // The order checks below compare list positions directly. This works because
                    // SetSlibSector fills all three lists from the same range, so equal indices
                    // mean the same sector.
                    if (this.comboBox_StartSector.SelectedIndex == -1)
                    {
                        MessageBox.Show("\"" + label_StartSector.Text + "\" " + CInfoStringName.GetInfoString("Info_SLIB_PAGE_ERROR"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (this.comboBox_StartDataSector.SelectedIndex == -1)
                    {
                        MessageBox.Show("\"" + label_StartDataSector.Text + "\" " + CInfoStringName.GetInfoString("Info_SLIB_PAGE_ERROR"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    if (this.comboBox_EndSector.SelectedIndex == -1)
                    {
                        MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_SLIB_PAGE_ERROR"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    //F415 S415中Flash区域内核+boot+代码区域，F423/F403A/F407/F421/F425/M412/G412 内核+boot区域，代码区域， 
                    //为使Slib代码区域包含代码数据区域，需要Slib代码结束区域>=数据区域开始区域，
                    if (GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == 5 ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == 8 ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32F423_OFFLINE_INDEX ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32A423_OFFLINE_INDEX ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32F405_OFFLINE_INDEX ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32F402_OFFLINE_INDEX ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32F490_OFFLINE_INDEX ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == 20 ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32M416_OFFLINE_INDEX || 
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32G412_OFFLINE_INDEX || 
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32F422_OFFLINE_INDEX || 
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == 24 ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == 9 ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == 6 ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == 7 ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32F455_OFFLINE_INDEX ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == 16 ||
                        GetMCUIndexFromSerialsName(this.comboBox_MCUType.Text) == ATLinkOfflineSetting.AT32F457_OFFLINE_INDEX)
                    {
                        //表示Slib区域为存数据和代码区
                        if (this.comboBox_StartDataSector.SelectedIndex == (this.comboBox_StartDataSector.Items.Count - 1))
                        {
                            // The last data-start entry is "None", so only the code range is
                            // checked here: start must not come after end. Start equal to end is
                            // accepted.
                            if (this.comboBox_StartSector.SelectedIndex > this.comboBox_EndSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartSector.Text + "\"", CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                        else//表示Slib区域为只存代码区， Slib代码起始地址需要不大于数据起始地址， Slib代码结束地址需要不小于数据起始地址
                        {
                            // In this MCU group the code start may equal the data start. Example:
                            // start at index 3 and data at index 3 passes, while start 4 and data
                            // 3 fails.
                            if (this.comboBox_StartSector.SelectedIndex > this.comboBox_StartDataSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_StartDataSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartSector.Text + "\"", CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }

                            // The end must reach the data start so that the data start lies inside
                            // the code range. Example: data at 5 and end at 4 fails.
                            if (this.comboBox_EndSector.SelectedIndex < this.comboBox_StartDataSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartDataSector.Text + "\"", CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        //表示Slib区域为存数据和代码区
                        if (this.comboBox_StartDataSector.SelectedIndex == (this.comboBox_StartDataSector.Items.Count - 1))
                        {
                            // Same "None" rule as the first group: start must not be after end.
                            if (this.comboBox_StartSector.SelectedIndex > this.comboBox_EndSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartSector.Text + "\"", CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                        else//表示Slib区域为只存代码区， Slib代码起始地址需要小于数据起始地址， Slib代码结束地址需要不小于数据起始地址
                        {
                            // In the remaining MCUs the code start must lie strictly before the
                            // data start, so equal indices fail here and show the second message,
                            // Error2.
                            if (this.comboBox_StartSector.SelectedIndex >= this.comboBox_StartDataSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_StartDataSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error2") + " \"" + label_StartSector.Text + "\"", CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }

                            // As in the first group, the end may not come before the data start.
                            // An end equal to the data start is allowed.
                            if (this.comboBox_EndSector.SelectedIndex < this.comboBox_StartDataSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartDataSector.Text + "\"", CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }

                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Passes the current Enabled state of the enable checkbox through, so toggling disable
        /// does not change it.
        /// </summary>
        private void checkBox_DisableSlib_CheckedChanged(object sender, EventArgs e)
        {
            SlibParamDisplayControl(true, this.checkBox_EnableSlib.Enabled);
        }

        /// <summary>
        /// Passes true for both arguments of SlibParamDisplayControl whichever way the box was
        /// toggled.
        /// </summary>
        private void checkBox_EnableSlib_CheckedChanged(object sender, EventArgs e)
        {
            SlibParamDisplayControl(true, true);
        }

        private void comboBox_InputNum_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indices 0 to 4 halve the size shown, from 16MB down to 1MB. Any other index,
            // including -1, clears the label.
            switch (comboBox_InputNum.SelectedIndex)
            {
                case 0:
                    label_StorageSize.Text = "(16MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")";
                    break;
                case 1:
                    label_StorageSize.Text = "(8MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")";
                    break;
                case 2:
                    label_StorageSize.Text = "(4MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")";
                    break;
                case 3:
                    label_StorageSize.Text = "(2MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")";
                    break;
                case 4:
                    label_StorageSize.Text = "(1MB " + CInfoStringName.GetInfoString("ATLink_Offline_StorageArea_Info") + ")";
                    break;
                default:
                    label_StorageSize.Text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Lets a click on the label toggle the checkbox, but only while the checkbox is enabled,
        /// so a disabled option cannot be changed this way.
        /// </summary>
        private void label_FAPEnable_Click(object sender, EventArgs e)
        {
            if (this.cbox_EnableFAP.Enabled)
            {
                this.cbox_EnableFAP.Checked = !this.cbox_EnableFAP.Checked;
            }
        }

        /// <summary>
        /// Works out which controls are enabled. Encrypted transmission greys out the FAP option
        /// but leaves its tick as it is. Reset-run is then switched off when FAP is ticked, or when
        /// a user system data file is being written and FAPStatusInFile returns true.
        /// </summary>
        private void checkBox_runCanBeEnable()
        {
            if(this.checkBox_EncryptionTransmit.Checked)
            {
                this.cbox_EnableFAP.Enabled = false;
                this.label_FAPEnable.Enabled = false;
            }
            else
            {
                this.cbox_EnableFAP.Enabled = true;
                this.label_FAPEnable.Enabled = true;
            }

            // The tick is read even when the box has just been disabled, so a FAP tick left from
            // before still forces reset-run off.
            if (this.cbox_EnableFAP.Checked)
            {
                this.checkBox_ResetRun.Enabled = false;
                this.checkBox_ResetRun.Checked = false;
            }
            else
            {
                // The file is consulted only when writing user system data is ticked and the path
                // is non-empty and exists. A missing file leaves reset-run enabled.
                if (cbox_writeUserSystemData.Checked)
                {
                    if (!string.IsNullOrEmpty(m_UserSystemDataFilePath) && System.IO.File.Exists(m_UserSystemDataFilePath))
                    {
                        if (FAPStatusInFile())
                        {
                            this.checkBox_ResetRun.Enabled = false;
                            this.checkBox_ResetRun.Checked = false;
                            return ;
                        }
                    }
                }
                // Reset-run is re-enabled but not re-ticked. The user has to tick it again after
                // FAP is cleared.
                this.checkBox_ResetRun.Enabled = true;
            }
        }

        private void cbox_EnableFAP_CheckedChanged(object sender, EventArgs e)
        {
            checkBox_runCanBeEnable();
        }

        private void cbox_writeUserSystemData_CheckedChanged(object sender, EventArgs e)
        {
            checkBox_runCanBeEnable();
        }

        /// <summary>
        /// Polls on every tick. The TVCC value is refreshed only while the ATLink setting section
        /// is active, the link handle is not -1 and the form is visible.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (m_InATLinkSettingSector)
            {
                if (m_CLinkInterface.GetLinkHandle() != (System.IntPtr)(-1) && this.Visible == true)
                {
                    InitATLinkTVCCValue();
                }
            }
        }
        /// <summary>
        /// 设置工程文件文件名1显示
        /// </summary>
        /// <param name="str1"></param>
        private void SetProjectFileStatusInfo1(string str1)
        {
            this.label_ProjectStatus1.Text = str1;
        }
        /// <summary>
        /// 设置工程文件文件名2显示
        /// </summary>
        /// <param name="str2"></param>
        private void SetProjectFileStatusInfo2(string str2)
        {
            this.label_ProjectStatus2.Text = str2;
        }

        /// <summary>
        /// Sends the chosen buzzer state to the device and keeps the local choice in step with it.
        /// SelectionChangeCommitted fires only for user changes, so setting SelectedIndex back here
        /// does not raise it again.
        /// </summary>
        private void comboBox_Buzzer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
            {
                // m_BusserStateSelectedIndex holds the last value the device accepted, so
                // restoring it undoes a change made while the link check fails.
                comboBox_Buzzer.SelectedIndex = m_BusserStateSelectedIndex;
                return;
            }
            // The list position itself is sent as the state byte, so the order of the items has to
            // match the values the device expects.
            byte buzzerState = (byte)comboBox_Buzzer.SelectedIndex;
            byte Result = m_CLinkInterface.ATLINKSetBuzzerState(buzzerState);
            if (Result != 0)
            {
                OperationResultErrorInfo(Result, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_Buzzer.SelectedIndex = m_BusserStateSelectedIndex;
            }
            else
            {
                // A zero result means success, so the new index becomes the value to restore after
                // any later failure.
                m_BusserStateSelectedIndex = comboBox_Buzzer.SelectedIndex;
            }
        }

        /// <summary>
        /// Same pattern as the buzzer handler: check the link, send the selected index as a byte,
        /// and keep or restore m_BootModeSelectedIndex depending on the result.
        /// </summary>
        private void comboBox_BootSwitch_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!ATLinkStatusCheck())
            {
                comboBox_BootSwitch.SelectedIndex = m_BootModeSelectedIndex;
                return;
            }
            byte OnlineModeAutoBootMode = (byte)comboBox_BootSwitch.SelectedIndex;

            byte Result = m_CLinkInterface.ATLINKSetOfflineISPAutoBoot(OnlineModeAutoBootMode);
            if (Result != 0)
            {
                OperationResultErrorInfo(Result, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_BootSwitch.SelectedIndex = m_BootModeSelectedIndex;
            }
            else
            {
                m_BootModeSelectedIndex = comboBox_BootSwitch.SelectedIndex;
            }
        }
        /// <summary>
        /// 脱机下载波特率
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_BaudRate_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Uses the same check, send and restore pattern, with m_BaudRateSelectedIndex as the
            // last accepted choice.
            if (!ATLinkStatusCheck())
            {
                comboBox_BaudRate.SelectedIndex = m_BaudRateSelectedIndex;
                return;
            }

            // The rate is taken from the item text and parsed as decimal, not from the index.
            // Example: "115200" is sent as 115200.
            uint baudRate = ShareParameter.StringToUInt32(comboBox_BaudRate.Text, 10);

            byte Result = m_CLinkInterface.ATLINKSetOfflineISPUartBps(baudRate);
            if (Result != 0)
            {
                OperationResultErrorInfo(Result, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                comboBox_BaudRate.SelectedIndex = m_BaudRateSelectedIndex;
            }
            else
            {
                m_BaudRateSelectedIndex = comboBox_BaudRate.SelectedIndex;
            }
        }
    }
}
