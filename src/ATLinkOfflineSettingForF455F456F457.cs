/*
 * Puts one project's SLIB settings into the form for this device family, reading them from the
 * project list entry at pIndex or from a project file header; both overloads share the same logic.
 * One of three paths is chosen: slib_sys_enable takes priority over slib_enable_flag, and when
 * neither is 1 the controls are cleared. Whichever path runs rebuilds the sector lists with its
 * matching builder before choosing items. The position combo ends on item 1 for the sys path, item
 * 0 for main flash and no selection when SLIB is off.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {

       // F455 F456 F457 SLIB参数设置
        private void InitProjectSlibParam_F455_F456_F457(int Mcu_type, int pIndex)
        {
            // A zero disable flag clears the box. Any other value ticks it and shows the password
            // as eight hex digits, for example 0x00ABCDEF as 00ABCDEF.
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
            // The offset is zero, so stored sector numbers are used as list indexes unchanged: a
            // stored sector of 2 selects item 2.
            int sector_offset = 0;
            uint flash_code_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            // Because this test comes first, a project with both flags set to 1 loads on the sys
            // path and its main-flash sectors are ignored.
            if (m_listProjectPara[pIndex].slib_sys_enable == 1)
            {
                // On the sys path, only the data sector comes from the project; the start sector
                // is fixed to the first item and the end sector to the last.
                InitSlibSector_SysMemo_F455_F456_F457((int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 1;
                comboBox_StartSector.SelectedIndex = 0;
                // 0xFF picks the last data-sector item, and a smaller value is used as the index
                // only while it is below the item count.
                if (m_listProjectPara[pIndex].slib_sys_startdatasector == 0xFF)
                    comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
                else if (m_listProjectPara[pIndex].slib_sys_startdatasector < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = (int)m_listProjectPara[pIndex].slib_sys_startdatasector;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
                // For an empty list this gives -1, which simply leaves the combo unselected.
                comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
            }
            else if (m_listProjectPara[pIndex].slib_enable_flag == 1)
            {
                InitSlibSector_Mainflash_F455_F456_F457((int)flash_code_size);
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
                // On the main-flash path, the marker for the last data-sector item is 0x7ff
                // instead of 0xFF.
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
                // The main-flash list is rebuilt even when SLIB is off, so the sector lists always
                // match the current flash size while all selections are cleared.
                InitSlibSector_Mainflash_F455_F456_F457((int)flash_code_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;
                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;
                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Runs the same three-way choice as the overload above on values taken from a project file
        /// header.
        /// </summary>
        private void InitProjectSlibParam_F455_F456_F457(int Mcu_type, OfflineProjectFileHeader objProjectFile)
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
                InitSlibSector_SysMemo_F455_F456_F457((int)flash_code_size);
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
                InitSlibSector_Mainflash_F455_F456_F457((int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                int comboBox_SelectedItem = 0;
                // Casting to int before subtracting keeps the arithmetic signed, so a value below
                // the offset would fail the lower bound and clear the selection.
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
                InitSlibSector_Mainflash_F455_F456_F457((int)flash_code_size);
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
