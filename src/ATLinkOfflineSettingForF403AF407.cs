/*
 * Loads one project's SLIB settings into the form's SLIB controls for this device family, either
 * from the project list entry at pIndex or from a project file header; both overloads apply the
 * same rules. The flash size of the selected device picks a sector offset, the main-flash sector
 * lists are rebuilt, and each stored sector number becomes a list index by subtracting that
 * offset. A stored number that falls outside a rebuilt list leaves that list with no selection
 * instead of throwing.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.IO.Ports;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        //////////////////////////////// F403AF407系列 SLIB参数设置 /////////////////////////////////
        private void InitProjectSlibParam_F403AF407(int Mcu_type, int pIndex)
        {
            // A zero disable flag clears the box. Any other value ticks it and shows the password
            // as eight upper-case hex digits, so 0x1A2B shows as 00001A2B.
            if (m_listProjectPara[pIndex].slib_disable_flag == 0)
            {
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                textBox_SlibPassword_Disable.Text = m_listProjectPara[pIndex].slib_disable_password.ToString("X8");
            }

            // 扇区起始编号偏移量 F407 256K以下扇区偏移为4，否则为2
            int sector_start_offset = 2;
            // The size is looked up by the device combo's selected index, so a device must be
            // selected before this runs.
            uint flash_code_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            if (flash_code_size < 0x40000)
            {
                sector_start_offset = 4;
            }

            // The sector lists are rebuilt in both branches before any index is chosen, so the
            // bounds checks below test against the new item counts.
            if (m_listProjectPara[pIndex].slib_enable_flag == 1)
            {
                InitSlibSector_Mainflash_F403A_F407((int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                int comboBox_SelectedItem = 0;
                // Example: with 128 KB of flash (0x20000, below 0x40000) the offset is 4, so a
                // stored start sector of 6 selects item 2. A stored 3 gives -1 and leaves no
                // selection.
                comboBox_SelectedItem = m_listProjectPara[pIndex].slib_startsector - sector_start_offset;
                if ((comboBox_SelectedItem < comboBox_StartSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                comboBox_SelectedItem = m_listProjectPara[pIndex].slib_startdatasector - sector_start_offset;
                // 0x7ff is tested before the range check and selects the last data-sector item,
                // whatever the subtraction gave.
                if (m_listProjectPara[pIndex].slib_startdatasector == 0x7ff)
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                else if ((comboBox_SelectedItem < comboBox_StartDataSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartDataSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_SelectedItem = m_listProjectPara[pIndex].slib_endsector - sector_start_offset;
                if ((comboBox_SelectedItem < comboBox_EndSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_EndSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_EndSector.SelectedIndex = -1;
            }
            else
            {
                // With SLIB not enabled, the list is still rebuilt to match the current device,
                // but the position and all sector selections are cleared.
                InitSlibSector_Mainflash_F403A_F407((int)flash_code_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;
                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;
                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Follows the same rules as the overload above, reading the values from a project file
        /// header instead of the project list.
        /// </summary>
        private void InitProjectSlibParam_F403AF407(int Mcu_type, OfflineProjectFileHeader objProjectFile)
        {
            if (objProjectFile.slib_disable_flag == 0)
            {
                checkBox_DisableSlib.Checked = false;
                textBox_SlibPassword_Disable.Text = string.Empty;
            }
            else
            {
                checkBox_DisableSlib.Checked = true;
                textBox_SlibPassword_Disable.Text = objProjectFile.slib_disable_password.ToString("X8");
            }

            // 扇区起始编号偏移量 F407 256K以下扇区偏移为4，否则为2
            int sector_start_offset = 2;
            uint flash_code_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            if (flash_code_size < 0x40000)
            {
                sector_start_offset = 4;
            }

            if (objProjectFile.slib_enable_flag == 1)
            {
                InitSlibSector_Mainflash_F403A_F407((int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                int comboBox_SelectedItem = 0;
                // The cast keeps the subtraction in int, so a stored value below the offset comes
                // out negative, fails the lower bound and clears the selection.
                comboBox_SelectedItem = (int)objProjectFile.slib_startsector - sector_start_offset;
                if ((comboBox_SelectedItem < comboBox_StartSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                comboBox_SelectedItem = (int)objProjectFile.slib_startdatasector - sector_start_offset;
                if (objProjectFile.slib_startdatasector == 0x7ff)
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                else if ((comboBox_SelectedItem < comboBox_StartDataSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartDataSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_SelectedItem = (int)objProjectFile.slib_endsector - sector_start_offset;
                if ((comboBox_SelectedItem < comboBox_EndSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_EndSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_EndSector.SelectedIndex = -1;
            }
            else
            {
                InitSlibSector_Mainflash_F403A_F407((int)flash_code_size);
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
