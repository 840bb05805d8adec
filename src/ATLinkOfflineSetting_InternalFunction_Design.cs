/*
 * Loads a stored project's SLIB protection settings into the offline-setting form. There is one
 * method per MCU family, and four of the five families have two overloads: one reads the entry of
 * m_listProjectPara at pIndex, and the other reads an OfflineProjectFileHeader. Each method first
 * sets the disable checkbox and password from slib_disable_flag. It then looks up the flash size
 * in ShareParameter.FlashSizeList by MCU type and the device combo's current selection, and calls
 * a family-specific InitSlibSector_* routine for the sector combos. Finally it turns stored sector
 * numbers into combo indices by subtracting a family offset: 2 or 4 for F413 and F415, 0 for the
 * rest. Any index outside the combo's items clears the selection instead of being applied. Except
 * in F413, the SysMemo flag is tested before the Mainflash flag, so a record with both set is
 * shown as SysMemo.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        //初始化工程界面的选项 (F413系列)
        private void InitProjectSlibParam_413(int Mcu_type, OfflineProjectFileHeader objProjectFile)
        {
            //特权保护： (关闭SLIB区特权保护)
            if (objProjectFile.slib_disable_flag == 0)
            {
                // A zero flag means privilege protection is not being turned off. The checkbox is
                // cleared and the password box emptied, so no value from a previously loaded
                // project stays visible.
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                // Any nonzero flag counts as set. "X8" writes the password as eight uppercase hex
                // digits, zero-padded, so 0x1A shows as 0000001A.
                textBox_SlibPassword_Disable.Text = objProjectFile.slib_disable_password.ToString("X8");
            }

            //电子加密：
            int temp = 2;
            // The flash size comes from the row for Mcu_type at the device combo's current index.
            // With no device selected the index is -1 and the lookup throws, so a device must be
            // chosen before this method runs.
            uint flash_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            // This picks the offset that turns stored sector numbers into combo indices. It is 2
            // by default and 4 when flash_size is below 262144. With offset 2, a stored sector 5
            // selects item 3; with offset 4, it selects item 1.
            if (flash_size < 262144)
            {
                temp = 4;
            }
            // The sector lists are built before any index is set, so the Items.Count bounds used
            // below are read after this call. In F413 it runs whether or not encryption is
            // enabled.
            InitSlibSector_Mainflash_F413((int)flash_size);

            // F413 tests only slib_enable_flag; there is no SysMemo branch. A zero flag clears
            // every SLIB selection.
            if (objProjectFile.slib_enable_flag == 0) //关闭SLIB区电子加密
            {
                // In a WinForms ComboBox, SelectedIndex -1 means nothing is selected. Each
                // control's leftover state is cleared the same way.
                comboBox_SlibPosInMCU.SelectedIndex = -1;

                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;

                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
            else //开启了SLIB区电子加密 (第1行固定)
            {
                // Any nonzero slib_enable_flag reaches this branch. Note that the F415 and later
                // methods test for exactly 1.
                checkBox_EnableSlib.Checked = true;
                // The enable password uses the same eight-digit uppercase hex format as the
                // disable password.
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                
                int temp2;

                // Converts the stored start sector into a list index. With offset 4, a stored
                // value of 3 gives -1, which the check below treats as out of range.
                temp2 = objProjectFile.slib_startsector - temp;
                // Setting SelectedIndex outside -1..Count-1 throws ArgumentOutOfRangeException.
                // Both ends are checked so that a bad stored value shows as a blank selection
                // instead.
                if ((temp2 < comboBox_StartSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartSector.SelectedIndex = -1;
                }


                // This difference is computed before the sentinel test and goes unused when the
                // stored value is 2047.
                temp2 = objProjectFile.slib_startdatasector - temp;
                // 2047 is matched before any offset arithmetic and selects the last item whatever
                // the offset. If the list is empty, Count-1 is -1, which just clears the
                // selection.
                if (objProjectFile.slib_startdatasector == 2047)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((temp2 < comboBox_StartDataSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartDataSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }


                // The end sector uses the same offset and bounds check. Start and end indices are
                // not compared with each other, so an end before the start is shown as stored.
                temp2 = objProjectFile.slib_endsector - temp;
                if ((temp2 < comboBox_EndSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_EndSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_EndSector.SelectedIndex = -1;
                }
            }
        }

        //初始化工程界面的选项 (F415系列)
        private void InitProjectSlibParam_415(int Mcu_type, int pIndex)
        {
            //特权保护： (关闭SLIB区特权保护)
            if (m_listProjectPara[pIndex].slib_disable_flag == 0)
            {
                // This overload reads from m_listProjectPara, so pIndex must be a valid index into
                // that list or the access throws.
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                // The password is shown as eight hex digits, as in the header-based overloads.
                textBox_SlibPassword_Disable.Text = m_listProjectPara[pIndex].slib_disable_password.ToString("X8");
            }

            //电子加密：
            int temp = 2;
            // The device combo must have a selection here too, or the table lookup fails on index
            // -1.
            uint flash_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            // The F415 offset follows the same rule as F413: 4 when flash_size is below 262144,
            // otherwise 2. Only the Mainflash branch uses it.
            if (flash_size < 262144)
            {
                temp = 4;
            }

            // SysMemo is tested first. When slib_sys_enable is 1, slib_enable_flag is never read,
            // so a record with both set loads as SysMemo.
            if (m_listProjectPara[pIndex].slib_sys_enable == 1)  //接口为：SysMemo
            {
                // Builds the SysMemo sector choices, which the fixed first and last selections
                // below depend on.
                InitSlibSector_SysMemo_F415((int)flash_size);

                checkBox_EnableSlib.Checked = true;
                // The SysMemo branch shows the same slib_enable_password field as the Mainflash
                // branch.
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                // The position combo gets 1 for SysMemo, 0 for Mainflash and -1 when encryption is
                // off. These are the only values these methods assign to it.
                comboBox_SlibPosInMCU.SelectedIndex = 1;

                // The start sector is fixed to the first item. The stored slib_startsector is not
                // used for SysMemo.
                comboBox_StartSector.SelectedIndex = 0;

                // 255 is the SysMemo sentinel for the data-sector start and selects the last item.
                // Mainflash uses 2047 for the same purpose.
                if (m_listProjectPara[pIndex].slib_sys_startdatasector == 255)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((uint)m_listProjectPara[pIndex].slib_sys_startdatasector < (uint)comboBox_StartDataSector.Items.Count)
                {
                    // This runs only when the uint comparison above passed. Casting both sides to
                    // uint turns a negative value into a very large one, so a single test rejects
                    // both negative and too-large values. No offset is subtracted: the stored
                    // SysMemo value is used directly as the index.
                    comboBox_StartDataSector.SelectedIndex = (int)m_listProjectPara[pIndex].slib_sys_startdatasector;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is fixed to the last item. An empty list yields -1, which clears
                // it.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (m_listProjectPara[pIndex].slib_enable_flag == 1) //接口为：Mainflash
            {
                // The Mainflash sector lists are built from flash size before the offset-adjusted
                // indices are applied.
                InitSlibSector_Mainflash_F415((int)flash_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                // Index 0 marks the Mainflash position.
                comboBox_SlibPosInMCU.SelectedIndex = 0;

                int temp2 = 0;
                // Subtracts the 2-or-4 offset. For example, with flash of 262144 or more the
                // offset is 2, so a stored value of 2 selects item 0.
                temp2 = m_listProjectPara[pIndex].slib_startsector - temp;
                if ((temp2 < comboBox_StartSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartSector.SelectedIndex = -1;
                }


                temp2 = m_listProjectPara[pIndex].slib_startdatasector - temp;
                // 2047 is tested before the offset result is used, so the sentinel works for
                // either offset.
                if (m_listProjectPara[pIndex].slib_startdatasector == 2047)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((temp2 < comboBox_StartDataSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartDataSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is converted and range-checked the same way as the start sector.
                temp2 = m_listProjectPara[pIndex].slib_endsector - temp;
                if ((temp2 < comboBox_EndSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_EndSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_EndSector.SelectedIndex = -1;
                }
            }
            else //默认关闭SLIB区电子加密
            {
                // With encryption off, the Mainflash lists are still built, so the sector combos
                // hold Mainflash choices even though every selection is cleared below.
                InitSlibSector_Mainflash_F415((int)flash_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;

                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;

                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }


        //初始化工程界面的选项 (F415系列)
        private void InitProjectSlibParam_415(int Mcu_type, OfflineProjectFileHeader objProjectFile)
        {
            //特权保护： (关闭SLIB区特权保护)
            if (objProjectFile.slib_disable_flag == 0)
            {
                // Same logic as the pIndex overload, but reading fields from the header object
                // passed in.
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                // Eight uppercase hex digits, zero-padded.
                textBox_SlibPassword_Disable.Text = objProjectFile.slib_disable_password.ToString("X8");
            }

            //电子加密：
            int temp = 2;
            // A device must be selected in the device combo, or this lookup throws.
            uint flash_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            // A flash_size below 262144 raises the Mainflash offset from 2 to 4.
            if (flash_size < 262144)
            {
                temp = 4;
            }

            // The SysMemo flag wins over the Mainflash flag when both are set.
            if (objProjectFile.slib_sys_enable == 1)  //接口为：SysMemo
            {
                // SysMemo choices are built before the fixed first-item and last-item selections
                // are made.
                InitSlibSector_SysMemo_F415((int)flash_size);

                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                // Position index 1 marks SysMemo.
                comboBox_SlibPosInMCU.SelectedIndex = 1;

                // For SysMemo the start is always the first item, whatever the header stores.
                comboBox_StartSector.SelectedIndex = 0;

                // 255 selects the last data-sector item. With an empty list this becomes -1.
                if (objProjectFile.slib_sys_startdatasector == 255)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((uint)objProjectFile.slib_sys_startdatasector < (uint)comboBox_StartDataSector.Items.Count)
                {
                    // The uint casts above make negative values fail the single upper-bound test.
                    // The stored value is used as the index with no offset.
                    comboBox_StartDataSector.SelectedIndex = (int)objProjectFile.slib_sys_startdatasector;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is always the last SysMemo item.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (objProjectFile.slib_enable_flag == 1) //接口为：Mainflash
            {
                // The Mainflash list is built first, so the bounds checks below use its item
                // count.
                InitSlibSector_Mainflash_F415((int)flash_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;

                int temp2 = 0;
                // For example, offset 4 and stored start 6 select item 2. A stored value below the
                // offset gives a negative result and a blank selection.
                temp2 = objProjectFile.slib_startsector - temp;
                if ((temp2 < comboBox_StartSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartSector.SelectedIndex = -1;
                }


                temp2 = objProjectFile.slib_startdatasector - temp;
                // The 2047 sentinel bypasses the offset and picks the last item.
                if (objProjectFile.slib_startdatasector == 2047)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((temp2 < comboBox_StartDataSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartDataSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector uses the same offset and range rule.
                temp2 = objProjectFile.slib_endsector - temp;
                if ((temp2 < comboBox_EndSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_EndSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_EndSector.SelectedIndex = -1;
                }
            }
            else //默认关闭SLIB区电子加密
            {
                // With both flags unset, the Mainflash lists are built and all SLIB selections and
                // the enable password are cleared.
                InitSlibSector_Mainflash_F415((int)flash_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;

                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;

                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }


        //初始化工程界面的选项 (F421_F425_L021 系列)
        private void InitProjectSlibParam_F421_F425_L021(int Mcu_type, int pIndex)
        {
            //特权保护： (关闭SLIB区特权保护)
            if (m_listProjectPara[pIndex].slib_disable_flag == 0)
            {
                // A zero flag clears the disable checkbox and its password text.
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                // Any nonzero flag sets the checkbox and shows the password as eight hex digits.
                textBox_SlibPassword_Disable.Text = m_listProjectPara[pIndex].slib_disable_password.ToString("X8");
            }

            //电子加密：
            int temp = 0;
            // The offset for this family is 0, so stored sector numbers are used directly as
            // indices. flash_size is only passed on to the sector-list builders and does not
            // affect the offset.
            uint flash_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];

            // SysMemo is tested before Mainflash, so slib_sys_enable == 1 decides the branch on
            // its own.
            if (m_listProjectPara[pIndex].slib_sys_enable == 1)  //接口为：SysMemo
            {
                // Builds the SysMemo choices for F421/F425/L021 before indices are set.
                InitSlibSector_SysMemo_F421_F425_L021((int)flash_size);

                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 1;

                // The start sector is fixed to item 0 in SysMemo mode.
                comboBox_StartSector.SelectedIndex = 0;

                // The sentinel 255 selects the last data-sector item.
                if (m_listProjectPara[pIndex].slib_sys_startdatasector == 255)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if (m_listProjectPara[pIndex].slib_sys_startdatasector < comboBox_StartDataSector.Items.Count)
                {
                    // The value is applied directly when it is below the item count.
                    comboBox_StartDataSector.SelectedIndex = (int)m_listProjectPara[pIndex].slib_sys_startdatasector;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is fixed to the last SysMemo item.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (m_listProjectPara[pIndex].slib_enable_flag == 1) //接口为：Mainflash
            {
                // The Mainflash lists are built before the direct-index selections below.
                InitSlibSector_Mainflash_F421_F425_L021((int)flash_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;

                int temp2 = 0;
                // Subtracting an offset of 0 leaves the value unchanged, so stored 7 selects item
                // 7 if at least 8 items exist and clears the selection otherwise.
                temp2 = m_listProjectPara[pIndex].slib_startsector - temp;
                if ((temp2 < comboBox_StartSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartSector.SelectedIndex = -1;
                }


                temp2 = m_listProjectPara[pIndex].slib_startdatasector - temp;
                // 2047 still means "last item" here, checked before the range test.
                if (m_listProjectPara[pIndex].slib_startdatasector == 2047)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((temp2 < comboBox_StartDataSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartDataSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is applied directly when it lies within the items.
                temp2 = m_listProjectPara[pIndex].slib_endsector - temp;
                if ((temp2 < comboBox_EndSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_EndSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_EndSector.SelectedIndex = -1;
                }
            }
            else //默认关闭SLIB区电子加密
            {
                // The off branch builds Mainflash lists and then clears every selection.
                InitSlibSector_Mainflash_F421_F425_L021((int)flash_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;

                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;

                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }


        //初始化工程界面的选项 (F421_F425_L021 系列)
        private void InitProjectSlibParam_F421_F425_L021(int Mcu_type, OfflineProjectFileHeader objProjectFile)
        {
            //特权保护： (关闭SLIB区特权保护)
            if (objProjectFile.slib_disable_flag == 0)
            {
                // Header-based twin of the pIndex overload above.
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                // The password is shown as eight uppercase hex digits.
                textBox_SlibPassword_Disable.Text = objProjectFile.slib_disable_password.ToString("X8");
            }

            //电子加密：
            int temp = 0;
            // The offset here is 0, and flash_size is used only for building the sector lists.
            uint flash_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            // SysMemo takes precedence over Mainflash when both flags are set.
            if (objProjectFile.slib_sys_enable == 1)  //接口为：SysMemo
            {
                // SysMemo sector choices come first, then the fixed and stored selections.
                InitSlibSector_SysMemo_F421_F425_L021((int)flash_size);

                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 1;

                // For SysMemo the start sector is always the first item.
                comboBox_StartSector.SelectedIndex = 0;

                // 255 is the SysMemo data-sector sentinel and selects the last item.
                if (objProjectFile.slib_sys_startdatasector == 255)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if (objProjectFile.slib_sys_startdatasector < comboBox_StartDataSector.Items.Count)
                {
                    comboBox_StartDataSector.SelectedIndex = (int)objProjectFile.slib_sys_startdatasector;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is always the last SysMemo item.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (objProjectFile.slib_enable_flag == 1) //接口为：Mainflash
            {
                // The Mainflash list is built before range-checking stored sector numbers against
                // it.
                InitSlibSector_Mainflash_F421_F425_L021((int)flash_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;

                int temp2 = 0;
                // With offset 0 the stored start sector is the index.
                temp2 = objProjectFile.slib_startsector - temp;
                if ((temp2 < comboBox_StartSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartSector.SelectedIndex = -1;
                }


                temp2 = objProjectFile.slib_startdatasector - temp;
                // The 2047 sentinel overrides the direct-index path.
                if (objProjectFile.slib_startdatasector == 2047)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((temp2 < comboBox_StartDataSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartDataSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The stored end sector is used directly when in range; otherwise the selection is
                // cleared.
                temp2 = objProjectFile.slib_endsector - temp;
                if ((temp2 < comboBox_EndSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_EndSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_EndSector.SelectedIndex = -1;
                }
            }
            else //默认关闭SLIB区电子加密
            {
                // The Mainflash lists are built even when encryption is off, and then all
                // selections are cleared.
                InitSlibSector_Mainflash_F421_F425_L021((int)flash_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;

                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;

                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }

        //初始化工程界面的选项 (F423_A423_F405_F402_F490 系列)
        private void InitProjectSlibParam_F423_A423_F405_F402_F490(int Mcu_type, int pIndex)
        {
            //特权保护： (关闭SLIB区特权保护)
            if (m_listProjectPara[pIndex].slib_disable_flag == 0)
            {
                // The disable section works as in the other families: zero clears it, nonzero
                // shows the password.
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                textBox_SlibPassword_Disable.Text = m_listProjectPara[pIndex].slib_disable_password.ToString("X8");
            }

            // There is no offset for this family: stored sector numbers map straight to combo
            // indices.
            int temp = 0;
            //电子加密：
            uint flash_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];

            // When slib_sys_enable is 1 the Mainflash flag is ignored.
            if (m_listProjectPara[pIndex].slib_sys_enable == 1)  //接口为：SysMemo
            {
                // Builds the SysMemo sector choices for this family before setting selections.
                InitSlibSector_SysMemo_F423_A423_F405_F402_F490((int)flash_size);

                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 1;

                // The start sector is fixed to item 0 for SysMemo.
                comboBox_StartSector.SelectedIndex = 0;

                // 255 selects the last data-sector item; other values are checked against the item
                // count.
                if (m_listProjectPara[pIndex].slib_sys_startdatasector == 255)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if (m_listProjectPara[pIndex].slib_sys_startdatasector < comboBox_StartDataSector.Items.Count)
                {
                    comboBox_StartDataSector.SelectedIndex = (int)m_listProjectPara[pIndex].slib_sys_startdatasector;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is fixed to the last item.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (m_listProjectPara[pIndex].slib_enable_flag == 1) //接口为：Mainflash
            {
                // Mainflash choices are built first, so the Items.Count bounds below reflect them.
                InitSlibSector_Mainflash_F423_A423_F405_F402_F490((int)flash_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;

                int temp2 = 0;
                // With offset 0, a stored start sector of 3 selects item 3 when the list has at
                // least 4 items.
                temp2 = m_listProjectPara[pIndex].slib_startsector - temp;
                if ((temp2 < comboBox_StartSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartSector.SelectedIndex = temp2;
                }
                else 
                {
                    comboBox_StartSector.SelectedIndex = -1;
                }

                // Computed before the sentinel test, so it goes unused when the stored value is
                // 2047.
                temp2 =  m_listProjectPara[pIndex].slib_startdatasector - temp;                
                if (m_listProjectPara[pIndex].slib_startdatasector == 2047)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((temp2 < comboBox_StartDataSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartDataSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is checked against its own list's item count.
                temp2 = m_listProjectPara[pIndex].slib_endsector - temp;
                if ((temp2 < comboBox_EndSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_EndSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_EndSector.SelectedIndex = -1;
                }
            }
            else //默认关闭SLIB区电子加密
            {
                // When encryption is off, the Mainflash lists are built and all selections
                // cleared.
                InitSlibSector_Mainflash_F423_A423_F405_F402_F490((int)flash_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;

                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;

                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }



        //初始化工程界面的选项 (F423_A423_F405_F402_F490 系列)
        private void InitProjectSlibParam_F423_A423_F405_F402_F490(int Mcu_type, OfflineProjectFileHeader objProjectFile)
        {
            //特权保护： (关闭SLIB区特权保护)
            if (objProjectFile.slib_disable_flag == 0)
            {
                // Same as the pIndex overload, but reading from the header object.
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                textBox_SlibPassword_Disable.Text = objProjectFile.slib_disable_password.ToString("X8");
            }

            //电子加密：
            int temp = 0;
            // This throws if the device combo has no selection.
            uint flash_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            // The SysMemo branch is checked first and wins over Mainflash.
            if (objProjectFile.slib_sys_enable == 1)  //接口为：SysMemo
            {
                // SysMemo sector choices for this family, built before the fixed selections.
                InitSlibSector_SysMemo_F423_A423_F405_F402_F490((int)flash_size);

                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 1;

                // The start sector is always item 0 for SysMemo.
                comboBox_StartSector.SelectedIndex = 0;

                // 255 selects the last data-sector item.
                if (objProjectFile.slib_sys_startdatasector == 255)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if (objProjectFile.slib_sys_startdatasector < comboBox_StartDataSector.Items.Count)
                {
                    comboBox_StartDataSector.SelectedIndex = (int)objProjectFile.slib_sys_startdatasector;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is always the last item.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (objProjectFile.slib_enable_flag == 1) //接口为：Mainflash
            {
                // Mainflash lists are built before any stored index is applied.
                InitSlibSector_Mainflash_F423_A423_F405_F402_F490((int)flash_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;

                int temp2 = 0;
                // With offset 0 the stored value is used unchanged.
                temp2 = objProjectFile.slib_startsector - temp;

                if ((temp2 < comboBox_StartSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartSector.SelectedIndex = -1;
                }

                temp2 = objProjectFile.slib_startdatasector - temp;               
                // 2047 bypasses the range check and picks the last item.
                if (objProjectFile.slib_startdatasector == 2047)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((temp2 < comboBox_StartDataSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartDataSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // Out-of-range end sectors leave the combo with no selection instead of throwing.
                temp2 = objProjectFile.slib_endsector - temp;
                if ((temp2 < comboBox_EndSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_EndSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_EndSector.SelectedIndex = -1;
                }
            }
            else //默认关闭SLIB区电子加密
            {
                // In the off state the Mainflash lists are still built, and then everything is
                // cleared.
                InitSlibSector_Mainflash_F423_A423_F405_F402_F490((int)flash_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;

                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;

                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }

        //初始化工程界面的选项 (M412 系列)
        private void InitProjectSlibParam_M412_M416_G412(int Mcu_type, int pIndex)
        {
            //特权保护： (关闭SLIB区特权保护)
            if (m_listProjectPara[pIndex].slib_disable_flag == 0)
            {
                // The disable flag and password are handled as in the other families.
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                textBox_SlibPassword_Disable.Text = m_listProjectPara[pIndex].slib_disable_password.ToString("X8");
            }

            //电子加密：
            int temp = 0;
            // The offset is 0 for this family, and the flash size is only passed to the
            // sector-list builders.
            uint flash_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            // SysMemo wins over Mainflash when both flags are set.
            if (m_listProjectPara[pIndex].slib_sys_enable == 1)  //接口为：SysMemo
            {
                // The SysMemo builder here differs from the Mainflash builder used in the other
                // two branches.
                InitSlibSector_SysMemo_M412_M416_G412((int)flash_size);

                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 1;

                // The start sector is fixed to item 0 in SysMemo mode.
                comboBox_StartSector.SelectedIndex = 0;

                // 255 selects the last data-sector item.
                if (m_listProjectPara[pIndex].slib_sys_startdatasector == 255)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if (m_listProjectPara[pIndex].slib_sys_startdatasector < comboBox_StartDataSector.Items.Count)
                {
                    comboBox_StartDataSector.SelectedIndex = (int)m_listProjectPara[pIndex].slib_sys_startdatasector;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is fixed to the last item.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (m_listProjectPara[pIndex].slib_enable_flag == 1) //接口为：Mainflash
            {
                // The Mainflash builder for this family is shared by name with F422/F426 and is
                // used in both the Mainflash and off branches.
                InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flash_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;

                int temp2 = 0;
                // With offset 0 the stored start sector is the index.
                temp2 = m_listProjectPara[pIndex].slib_startsector - temp;
                if ((temp2 < comboBox_StartSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartSector.SelectedIndex = -1;
                }

                temp2 = m_listProjectPara[pIndex].slib_startdatasector - temp;
                // 2047 selects the last data-sector item regardless of the item count.
                if (m_listProjectPara[pIndex].slib_startdatasector == 2047)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((temp2 < comboBox_StartDataSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartDataSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is applied directly if in range, otherwise cleared.
                temp2 = m_listProjectPara[pIndex].slib_endsector - temp;
                if ((temp2 < comboBox_EndSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_EndSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_EndSector.SelectedIndex = -1;
                }
            }
            else //默认关闭SLIB区电子加密
            {
                // When encryption is off, the Mainflash lists are built and then every selection
                // and the enable password are cleared.
                InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flash_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;

                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;

                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }

        //初始化工程界面的选项 (M412 系列)
        private void InitProjectSlibParam_M412_M416_G412(int Mcu_type, OfflineProjectFileHeader objProjectFile)
        {
            //特权保护： (关闭SLIB区特权保护)
            if (objProjectFile.slib_disable_flag == 0)
            {
                // Header-based twin of the pIndex overload above.
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                textBox_SlibPassword_Disable.Text = objProjectFile.slib_disable_password.ToString("X8");
            }

            //电子加密：
            int temp = 0;
            // The device combo must have a selection for this lookup to succeed.
            uint flash_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];

            // SysMemo takes precedence when slib_sys_enable is 1.
            if (objProjectFile.slib_sys_enable == 1)  //接口为：SysMemo
            {
                // SysMemo sector choices are built before the fixed selections.
                InitSlibSector_SysMemo_M412_M416_G412((int)flash_size);

                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 1;

                // The start sector is always item 0 for SysMemo.
                comboBox_StartSector.SelectedIndex = 0;

                // The sentinel 255 picks the last item.
                if (objProjectFile.slib_sys_startdatasector == 255)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if (objProjectFile.slib_sys_startdatasector < comboBox_StartDataSector.Items.Count)
                {
                    comboBox_StartDataSector.SelectedIndex = (int)objProjectFile.slib_sys_startdatasector;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // The end sector is always the last SysMemo item.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (objProjectFile.slib_enable_flag == 1) //接口为：Mainflash
            {
                // Uses the shared Mainflash builder, as in the pIndex overload.
                InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flash_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;

                int temp2 = 0;

                // Offset 0, so the stored start sector is used directly.
                temp2 = objProjectFile.slib_startsector - temp;
                if ((temp2 < comboBox_StartSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartSector.SelectedIndex = -1;
                }

                temp2 = objProjectFile.slib_startdatasector - temp;
                // 2047 overrides the direct-index mapping.
                if (objProjectFile.slib_startdatasector == 2047)
                {
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                }
                else if ((temp2 < comboBox_StartDataSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_StartDataSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_StartDataSector.SelectedIndex = -1;
                }

                // Out-of-range end sectors clear the selection.
                temp2 = objProjectFile.slib_endsector - temp;
                if ((temp2 < comboBox_EndSector.Items.Count) && temp2 >= 0)
                {
                    comboBox_EndSector.SelectedIndex = temp2;
                }
                else
                {
                    comboBox_EndSector.SelectedIndex = -1;
                }
            }
            else //默认关闭SLIB区电子加密
            {
                // Mainflash lists are built and all SLIB selections cleared, matching the pIndex
                // overload's off branch.
                InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flash_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;

                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;

                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }

    }
}
