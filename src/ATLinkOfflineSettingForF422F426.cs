/*
 * Loads one project's SLIB settings into the form for this device family, from the project list
 * entry at pIndex or from a project file header, with the same rules in both overloads. There are
 * three paths: the slib_sys_enable flag wins over slib_enable_flag, and with neither set the
 * controls are cleared. Each path first rebuilds the sector lists with its own builder and only
 * then selects items. As a result, the position combo shows item 1 on the sys path, item 0 on the
 * main-flash path and nothing when SLIB is off.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        //////////////////////////////// F422系列 SLIB参数设置 /////////////////////////////////
        private void InitProjectSlibParam_F422_426(int Mcu_type, int pIndex)
        {
            // A zero disable flag empties the box. Any other value ticks it and shows the password
            // as eight hex digits.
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
            // With no offset, sector numbers are list indexes, so a stored sector of 5 selects
            // item 5.
            int sector_offset = 0;
            uint flash_code_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            // This test runs before the main-flash flag, so a project with both flags set is shown
            // on the sys path.
            if (m_listProjectPara[pIndex].slib_sys_enable == 1)
            {
                // On the sys path, the start sector is always the first item and the end sector
                // always the last; only the data sector comes from the stored value.
                InitSlibSector_SysMemo_F422_426((int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 1;
                comboBox_StartSector.SelectedIndex = 0;
                // 0xFF selects the last data-sector item. Any other value is used directly as the
                // index when it is below the item count; otherwise nothing is selected.
                if (m_listProjectPara[pIndex].slib_sys_startdatasector == 0xFF)
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                else if (m_listProjectPara[pIndex].slib_sys_startdatasector < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = (int)m_listProjectPara[pIndex].slib_sys_startdatasector;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
                // If the list is empty, Count - 1 is -1, which leaves the combo with no selection.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (m_listProjectPara[pIndex].slib_enable_flag == 1)
            {
                InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                int comboBox_SelectedItem = 0;
                comboBox_SelectedItem = m_listProjectPara[pIndex].slib_startsector - sector_offset;
                if ((comboBox_SelectedItem < comboBox_StartSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                comboBox_SelectedItem = m_listProjectPara[pIndex].slib_startdatasector - sector_offset;
                // The main-flash path marks the last data-sector item with 0x7ff, not the 0xFF
                // used on the sys path.
                if (m_listProjectPara[pIndex].slib_startdatasector == 0x7ff)
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                else if ((comboBox_SelectedItem < comboBox_StartDataSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartDataSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_SelectedItem = m_listProjectPara[pIndex].slib_endsector - sector_offset;
                if ((comboBox_SelectedItem < comboBox_EndSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_EndSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_EndSector.SelectedIndex = -1;
            }
            else
            {
                // With both flags off, the main-flash list is still built for the current flash
                // size, and every selection is cleared.
                InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flash_code_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;
                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;
                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Applies the same three-way choice as the overload above to values read from a project
        /// file header.
        /// </summary>
        private void InitProjectSlibParam_F422_426(int Mcu_type, OfflineProjectFileHeader objProjectFile)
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
            int sector_offset = 0;
            uint flash_code_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            if (objProjectFile.slib_sys_enable == 1)
            {
                InitSlibSector_SysMemo_F422_426((int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 1;
                comboBox_StartSector.SelectedIndex = 0;
                if (objProjectFile.slib_sys_startdatasector == 0xFF)
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                else if (objProjectFile.slib_sys_startdatasector < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = (int)objProjectFile.slib_sys_startdatasector;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (objProjectFile.slib_enable_flag == 1)
            {
                InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                int comboBox_SelectedItem = 0;
                // The (int) casts keep the index arithmetic in int, so the bounds checks behave as
                // in the list-based overload.
                comboBox_SelectedItem = (int)objProjectFile.slib_startsector - sector_offset;
                if ((comboBox_SelectedItem < comboBox_StartSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                comboBox_SelectedItem = (int)objProjectFile.slib_startdatasector - sector_offset;
                if (objProjectFile.slib_startdatasector == 0x7ff)
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                else if ((comboBox_SelectedItem < comboBox_StartDataSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartDataSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_SelectedItem = (int)objProjectFile.slib_endsector - sector_offset;
                if ((comboBox_SelectedItem < comboBox_EndSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_EndSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_EndSector.SelectedIndex = -1;
            }
            else
            {
                InitSlibSector_Mainflash_M412_M416_G412_F422_F426((int)flash_code_size);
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
