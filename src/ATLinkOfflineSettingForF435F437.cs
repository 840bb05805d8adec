/*
 * Loads one project's SLIB settings into the form for this device family, taking the values either
 * from the project list entry at pIndex or from a project file header; both overloads follow the
 * same steps. Only main-flash SLIB is handled. The sector lists are rebuilt for the device type
 * and flash size, and the stored sector numbers, with no offset, become list indexes. With the
 * enable flag off, the lists are still rebuilt, but every selection is cleared.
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
        //////////////////////////////// F435F437系列 SLIB参数设置 /////////////////////////////////
        private void InitProjectSlibParam_F435F437(int Mcu_type, int pIndex)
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

            // 扇区起始编号偏移量
            int sector_start_offset = 0;
            // The size is indexed by the device combo's selected index, so a device must be
            // selected before this runs.
            uint flash_code_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];

            if (m_listProjectPara[pIndex].slib_enable_flag == 1)
            {
                // Here the sector-list builder takes Mcu_type as well as the flash size, and the
                // lists are rebuilt before any index is checked against their counts.
                InitSlibSector_Mainflash_F435_F437(Mcu_type, (int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = m_listProjectPara[pIndex].slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                int comboBox_SelectedItem = 0;
                // With an offset of 0, a stored start sector of 3 selects item 3. A value at or
                // past the item count gives -1 and no selection.
                comboBox_SelectedItem = m_listProjectPara[pIndex].slib_startsector - sector_start_offset;
                if ((comboBox_SelectedItem < comboBox_StartSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                comboBox_SelectedItem = m_listProjectPara[pIndex].slib_startdatasector - sector_start_offset;
                // This family marks the last data-sector item with 0xffff. The test comes before
                // the range check, so that value is never treated as an index.
                if (m_listProjectPara[pIndex].slib_startdatasector == 0xffff)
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
                InitSlibSector_Mainflash_F435_F437(Mcu_type, (int)flash_code_size);
                comboBox_SlibPosInMCU.SelectedIndex = -1;
                checkBox_EnableSlib.Checked = false;
                textBox_SlibPassword_Enable.Text = string.Empty;
                comboBox_StartSector.SelectedIndex = -1;
                comboBox_StartDataSector.SelectedIndex = -1;
                comboBox_EndSector.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Same steps as the overload above, reading from a project file header. The (int) casts
        /// keep the index arithmetic in int, so the same bounds checks apply.
        /// </summary>
        private void InitProjectSlibParam_F435F437(int Mcu_type, OfflineProjectFileHeader objProjectFile)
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
            int sector_start_offset = 0;
            uint flash_code_size = ShareParameter.FlashSizeList[Mcu_type][comboBox_MCUDeviceType.SelectedIndex];
            if (objProjectFile.slib_enable_flag == 1)
            {
                InitSlibSector_Mainflash_F435_F437(Mcu_type, (int)flash_code_size);
                checkBox_EnableSlib.Checked = true;
                textBox_SlibPassword_Enable.Text = objProjectFile.slib_enable_password.ToString("X8");
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                int comboBox_SelectedItem = 0;
                comboBox_SelectedItem = (int)objProjectFile.slib_startsector - sector_start_offset;
                if ((comboBox_SelectedItem < comboBox_StartSector.Items.Count) && (comboBox_SelectedItem >= 0))
                    comboBox_StartSector.SelectedIndex = comboBox_SelectedItem;
                else
                    comboBox_StartSector.SelectedIndex = -1;
                comboBox_SelectedItem = (int)objProjectFile.slib_startdatasector - sector_start_offset;
                if (objProjectFile.slib_startdatasector == 0xffff)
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
                InitSlibSector_Mainflash_F435_F437(Mcu_type, (int)flash_code_size);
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
