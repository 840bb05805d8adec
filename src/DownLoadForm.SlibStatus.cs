/*
 * Reads a target chip's SLIB configuration over the debug link, shows it in the form's SLIB
 * fields, and copies the form's download settings into member fields. Sector lists are built per
 * chip series, either from main flash starting at a series-specific first sector or from the OTP3
 * area when the library sits in system memory. The readers turn device page numbers into list
 * indices by subtracting that first-sector offset, and GetDownLoadParam adds it back when it
 * collects the settings. The data-start list ends with a "None" item that stands for a
 * series-specific sentinel page: 2047, 0xFFFF or 255. The F413, F403A/F407 and F435/F437 readers
 * select items in lists that must already be filled, while the Eflash readers rebuild their lists
 * themselves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class DownLoadForm : Form
    {
        /// <summary>
        /// Fills the three main-flash sector lists for a series. The first switch picks the
        /// data-start label text. The second sets the sector count and the first listed sector k.
        /// Each list then gets one item per sector from k to sectorcount-1, with its address
        /// counted from 0x08000000. The readers subtract this same k when they map a device page to
        /// a list index.
        /// </summary>
        private void InitSlibSector(MCUSERIALS MCUSerial)
        {
            switch(MCUSerial)
            {
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE1");
                    break;
                default :
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE2");
                    break;
            }
            // j is the loop index and k the first listed sector. A series absent from the next
            // switch leaves sectorcount and k at 0, so no sector items are added.
            int j = 0 , k = 0;
            uint flashsize = ShareParameter.GetFlashSize();
            uint flashsectorsize = (uint)ShareParameter.FlashSectorSize;
            uint sectorcount = 0;
            comboBox_StartSector.Enabled = true;
            comboBox_StartDataSector.Enabled = true;
            comboBox_EndSector.Enabled = true;
            switch (MCUSerial)
            {
                case MCUSERIALS.AT32F413:
                    // Flash above 64 KB is capped at 0x10000 and one sector is dropped from the
                    // count. With 1 KB sectors that gives 63, so the lists run from Sector4 to
                    // Sector62; with 2 KB sectors it gives 31, so they run from Sector2 to
                    // Sector30.
                    if (flashsize > 0x00010000)
                            flashsize = 0x00010000;
                        sectorcount = flashsize / flashsectorsize - 1;
                        // The first listed sector is 4 for 1 KB sectors and 2 for any other size,
                        // matching the offset the F413 reader subtracts.
                        if (flashsectorsize==0x0400)
                            k = 4;
                        else
                            k = 2;
                    break;
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32WB415:
                    // These series have no cap, so the whole flash size is divided into sectors.
                    sectorcount = flashsize / flashsectorsize;
                    if (flashsectorsize == 0x0400)
                        k = 4;
                    else
                        k = 2;
                    break;
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32A403A:
                    // Flash above 128 KB is capped at 0x20000; with 2 KB sectors that is 64
                    // sectors, listed from Sector2 to Sector63.
                    if (flashsize > 0x00020000)
                        flashsize = 0x00020000;
                    sectorcount = flashsize / flashsectorsize;
                    if (flashsectorsize == 0x0400)
                        k = 4;
                    else
                        k = 2;
                    break;
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    // These series list every sector from 0, which is why their reader subtracts
                    // no offset.
                    sectorcount = flashsize / flashsectorsize;
                    k = 0;
                    break;
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    sectorcount = flashsize / flashsectorsize;
                    k = 0;
                    break;
            }
            comboBox_StartSector.Items.Clear();
            if (comboBox_StartSector.Items.Count == 0)
            {
                for (j = k; j < sectorcount; j++)
                {
                    // The address is computed in long arithmetic from 0x08000000 and printed as
                    // eight hex digits; for example, sector 4 with 1 KB sectors gives 0x08001000.
                    comboBox_StartSector.Items.Add("Sector" + j.ToString() + "--0x" + (0x08000000L + j * flashsectorsize).ToString("X8"));
                }
                comboBox_StartSector.SelectedIndex = 0;
            }
            comboBox_StartDataSector.Items.Clear();
            if (comboBox_StartDataSector.Items.Count == 0)
            {
                for (j = k; j < sectorcount; j++)
                {
                    comboBox_StartDataSector.Items.Add("Sector" + j.ToString() + "--0x" + (0x08000000L + j * flashsectorsize).ToString("X8"));
                }
                if (comboBox_StartDataSector.Items.Count > 0)
                    comboBox_StartDataSector.Items.Add("None");
                comboBox_StartDataSector.SelectedIndex = 0;
            }
            comboBox_EndSector.Items.Clear();
            if (comboBox_EndSector.Items.Count == 0)
            {
                for (j = k; j < sectorcount; j++)
                {
                    comboBox_EndSector.Items.Add("Sector" + j.ToString() + "--0x" + (0x08000000L + j * flashsectorsize).ToString("X8"));
                }
                comboBox_EndSector.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Fills the three lists for a library placed in the OTP3 area. The sector count is the
        /// OTP3 size divided by the sector size. Item labels number sectors from 0x4000, printed in
        /// decimal, so the first item is Sector16384. Addresses start at
        /// ShareParameter.ATCHIP_OTP3_ADDRESS. Unlike InitSlibSector, this method leaves every list
        /// with no selection; SysSlibStatusDisplay makes the selections.
        /// </summary>
        private void InitSysSlibSector_MCU_TypeEflash(MCUSERIALS MCUSerial)
        {
            switch (MCUSerial)
            {              
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE1");
                    break;
                default:
                    label_StartDataSector.Text = CInfoStringName.GetInfoString("Info_SLIB_BEGINPAGE_MESSAGE2");
                    break;
            }
            int j = 0;
            uint flashsize = ShareParameter.ATCHIP_OTP3_SIZE;
            uint flashsectorsize = (uint)ShareParameter.FlashSectorSize;
            uint sectorcount = 0;
            sectorcount = flashsize / flashsectorsize;
            comboBox_StartSector.Items.Clear();
            j = 0;
            comboBox_StartSector.Items.Clear();
            if (comboBox_StartSector.Items.Count == 0)
            {
                for (j = 0; j < sectorcount; j++)
                {
                    comboBox_StartSector.Items.Add("Sector" + (j + 0x4000).ToString() + "--0x" + (ShareParameter.ATCHIP_OTP3_ADDRESS + j * flashsectorsize).ToString("X8"));
                }
                comboBox_StartSector.SelectedIndex = -1;
            }
            j = 0;
            comboBox_StartDataSector.Items.Clear();
            if (comboBox_StartDataSector.Items.Count == 0)
            {
                for (j = 0; j < sectorcount; j++)
                {
                    comboBox_StartDataSector.Items.Add("Sector" + (j + 0x4000).ToString() + "--0x" + (ShareParameter.ATCHIP_OTP3_ADDRESS + j * flashsectorsize).ToString("X8"));
                }
                if (comboBox_StartDataSector.Items.Count > 0)
                    comboBox_StartDataSector.Items.Add("None");
                comboBox_StartDataSector.SelectedIndex = -1;
            }
            j = 0;
            comboBox_EndSector.Items.Clear();
            if (comboBox_EndSector.Items.Count == 0)
            {
                for (j = 0; j < sectorcount; j++)
                {
                    comboBox_EndSector.Items.Add("Sector" + (j + 0x4000).ToString() + "--0x" + (ShareParameter.ATCHIP_OTP3_ADDRESS + j * flashsectorsize).ToString("X8"));
                }
                comboBox_EndSector.SelectedIndex = -1;
            }
        }
        /// <summary>
        /// Reads the SLIB state of an AT32F413 target and shows it. The fields are first reset to
        /// the unknown state (status 2, count 0, "NA") and are filled from GetTargetSlibState only
        /// if it returns 0. Setting index 0 up front needs the lists to already hold items, since a
        /// ComboBox with no items rejects index 0. Returns false when there is no link or the read
        /// fails, leaving the reset values shown.
        /// </summary>
        private bool GetSlibStatus_F413()
        {
            if (m_CLinkInterface == null)
                return false;
            int Err = 0 ;
            byte slibcfg = 0;
            ushort slibcount = 0;
            ushort slib_spage = 0;
            ushort slib_sdpage = 0;
            ushort slib_epage = 0;
            //初始化界面
            label_SlibStatusInfo.Text = "NA";
            label_SlibStatusInfo.ForeColor = Color.Black;
            m_SlibStaus = 2;
            label_SlibCount2.Text = "NA";
            m_SlibRemainTimes = 0;
            comboBox_StartSector.SelectedIndex = 0;
            comboBox_StartDataSector.SelectedIndex = 0;
            comboBox_EndSector.SelectedIndex = 0;
            byte repeatp = 0;
            //获取SLIB状态
            Err = m_CLinkInterface.GetTargetSlibState(MCUSERIALS.AT32F413,out slibcfg, out slibcount, out slib_spage, out slib_sdpage, out slib_epage , out repeatp);
            if (Err != 0)
                return false;
            //显示SLIB状态
            if (slibcfg == 0)
            {
                // slibcfg 0 is shown as disabled and 1 as enabled in green; any other value keeps
                // the unknown state 2.
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Disable");
                label_SlibStatusInfo.ForeColor = Color.Black;
                m_SlibStaus = 0;
            }
            else if (slibcfg == 1)
            {
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Enable");
                label_SlibStatusInfo.ForeColor = Color.Green;
                m_SlibStaus = 1;
            }
            else
            {
                label_SlibStatusInfo.Text = "NA";
                label_SlibStatusInfo.ForeColor = Color.Black;
                m_SlibStaus = 2;
            }
            // The remaining count is shown and stored in m_SlibRemainTimes whatever slibcfg was.
            label_SlibCount2.Text = slibcount.ToString();
            m_SlibRemainTimes = slibcount;
            //显示slib sector
            ushort startsectorindex = 0;
            uint flashsectorsize = (uint)ShareParameter.FlashSectorSize;
            // The offset mirrors k in InitSlibSector, so list index = device page - offset.
            if (flashsectorsize == 0x0400)
                startsectorindex = 4;
            else
                startsectorindex = 2;
            // The subtraction is on ushort and wraps. With offset 4, page 10 becomes index 6,
            // while page 2 wraps to 65534, fails the count test and clears the selection.
            slib_spage -= startsectorindex;
            if (slib_spage >= 0 && slib_spage < comboBox_StartSector.Items.Count)
                comboBox_StartSector.SelectedIndex = slib_spage;
            else
                comboBox_StartSector.SelectedIndex = -1;
            // Page 2047 marks "no data sector" and selects the trailing "None" item instead of
            // going through the offset.
            if (slib_sdpage == 2047)
                comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
            else
            {
                slib_sdpage -= startsectorindex;
                if (slib_sdpage >= 0 && slib_sdpage < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = slib_sdpage;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
            }
            slib_epage -= startsectorindex;
            if (slib_epage >= 0 && slib_epage < comboBox_EndSector.Items.Count)
                comboBox_EndSector.SelectedIndex = slib_epage;
            else
                comboBox_EndSector.SelectedIndex = -1;
            return true;
        }
        /// <summary>
        /// Reads the SLIB state for the newer series and shows it according to where the library
        /// sits. The lists are cleared with nothing selected, then repeatp chooses between main
        /// flash (0) and the OTP3 area (1). Both display helpers rebuild their lists, so after a
        /// successful read the lists are refilled; after a failed read they stay empty and the
        /// method returns false.
        /// </summary>
        private bool GetSlibStatus_MCU_TypeEflash(MCUSERIALS MCUSerias)
        {
            if (m_CLinkInterface == null)
                return false;
            int Err = 0;
            byte slibcfg = 0;
            ushort slibcount = 0;
            ushort slib_spage = 0;
            ushort slib_sdpage = 0;
            ushort slib_epage = 0;
            //初始化界面
            label_SlibStatusInfo.Text = "NA";
            label_SlibStatusInfo.ForeColor = Color.Black;
            m_SlibStaus = 2;
            label_SlibCount2.Text = "NA";
            m_SlibRemainTimes = 0;
            comboBox_StartSector.Items.Clear();
            comboBox_StartDataSector.Items.Clear();
            comboBox_EndSector.Items.Clear();
            comboBox_StartSector.SelectedIndex = -1;
            comboBox_StartDataSector.SelectedIndex = -1;
            comboBox_EndSector.SelectedIndex = -1;
            byte repeatp = 0;
            //获取SLIB状态
            Err = m_CLinkInterface.GetTargetSlibState(MCUSerias, out slibcfg, out slibcount, out slib_spage, out slib_sdpage, out slib_epage, out repeatp);
            if (Err != 0)
                return false;
            //显示SLIB状态
            if (slibcfg == 1 && repeatp == 0)
            {
                // Enabled in main flash: the position box is set to 0, and the main-flash lists
                // are rebuilt and selected from the returned pages.
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Enable");
                label_SlibStatusInfo.ForeColor = Color.Green;
                m_SlibStaus = 1;
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                SlibStatusDisplay_MCU_TypeEflash(MCUSerias, slibcount, slib_spage, slib_sdpage, slib_epage);
            }
            else if (slibcfg == 1 && repeatp == 1)
            {
                // Enabled in system memory: the position box is set to 1 and only the data-start
                // page is passed on, since start and end are fixed to the whole OTP3 area.
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Enable");
                label_SlibStatusInfo.ForeColor = Color.Green;
                m_SlibStaus = 1;
                comboBox_SlibPosInMCU.SelectedIndex = 1;
                SysSlibStatusDisplay(MCUSerias, slib_sdpage);
            }               
            else
            {               
                // Every other case, including slibcfg 1 with a repeatp other than 0 or 1, is shown
                // as disabled, and the returned pages are still shown in the main-flash lists.
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Disable");
                label_SlibStatusInfo.ForeColor = Color.Black;
                m_SlibStaus = 0;
                comboBox_SlibPosInMCU.SelectedIndex = 0;
                SlibStatusDisplay_MCU_TypeEflash(MCUSerias, slibcount, slib_spage, slib_sdpage, slib_epage);
            }               
            return true;
        }       
        /// <summary>
        /// Same flow and page mapping as the F413 reader, used for AT32F403A, AT32F407 and
        /// AT32A403A. The link call always names AT32F403A, and the offset is again 4 for 1 KB
        /// sectors and 2 otherwise.
        /// </summary>
        private bool GetSlibStatus_F403A_F407()
        {
            if (m_CLinkInterface == null)
                return false;
            int Err = 0 ;
            byte slibcfg = 0;
            ushort slibcount = 0;
            ushort slib_spage = 0;
            ushort slib_sdpage = 0;
            ushort slib_epage = 0;
            //初始化界面
            label_SlibStatusInfo.Text = "NA";
            label_SlibStatusInfo.ForeColor = Color.Black;
            m_SlibStaus = 2;
            label_SlibCount2.Text = "NA";
            m_SlibRemainTimes = 0;
            comboBox_StartSector.SelectedIndex = 0;
            comboBox_StartDataSector.SelectedIndex = 0;
            comboBox_EndSector.SelectedIndex = 0;
            //获取SLIB状态
            byte repeatp = 0;
            Err = m_CLinkInterface.GetTargetSlibState(MCUSERIALS.AT32F403A, out slibcfg, out slibcount, out slib_spage, out slib_sdpage, out slib_epage, out repeatp);
            
            if (Err != 0)
                return false;
            //显示SLIB状态
            if (slibcfg == 0)
            {
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Disable");
                label_SlibStatusInfo.ForeColor = Color.Black;
                m_SlibStaus = 0;
            }
            else if (slibcfg == 1)
            {
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Enable");
                label_SlibStatusInfo.ForeColor = Color.Green;
                m_SlibStaus = 1;
            }
            else 
            {
                label_SlibStatusInfo.Text = "NA";
                label_SlibStatusInfo.ForeColor = Color.Black;
                m_SlibStaus = 2;
            }
            label_SlibCount2.Text = slibcount.ToString();
            m_SlibRemainTimes = slibcount;
            //显示slib sector
            ushort startsectorindex = 0;
            uint flashsectorsize = (uint)ShareParameter.FlashSectorSize;
            if (flashsectorsize == 0x0400)
                startsectorindex = 4;
            else
                startsectorindex = 2;
            slib_spage -= startsectorindex;
            if (slib_spage >= 0 && slib_spage < comboBox_StartSector.Items.Count)
                comboBox_StartSector.SelectedIndex = slib_spage;
            else
                comboBox_StartSector.SelectedIndex = -1;
            // 2047 again stands for no data sector and picks "None".
            if (slib_sdpage == 2047)                
                comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
           else
           {
                slib_sdpage -= startsectorindex;
                if (slib_sdpage >= 0 && slib_sdpage < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = slib_sdpage;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
            }              
            slib_epage -= startsectorindex;
            if (slib_epage >= 0 && slib_epage < comboBox_EndSector.Items.Count)
                comboBox_EndSector.SelectedIndex = slib_epage;
            else
                comboBox_EndSector.SelectedIndex = -1;
            return true;
        }
        /// <summary>
        /// Same flow for AT32F435 and AT32F437, with the link call naming AT32F435. These lists
        /// start at sector 0, so the offset is 0 and pages map straight to indices. Here 0xFFFF,
        /// not 2047, selects "None".
        /// </summary>
        private bool GetSlibStatus_F435_F437()
        {
            if (m_CLinkInterface == null)
                return false;
            int Err = 0;
            byte slibcfg = 0;
            ushort slibcount = 0;
            ushort slib_spage = 0;
            ushort slib_sdpage = 0;
            ushort slib_epage = 0;
            //初始化界面
            label_SlibStatusInfo.Text = "NA";
            label_SlibStatusInfo.ForeColor = Color.Black;
            m_SlibStaus = 2;
            label_SlibCount2.Text = "NA";
            m_SlibRemainTimes = 0;
            comboBox_StartSector.SelectedIndex = 0;
            comboBox_StartDataSector.SelectedIndex = 0;
            comboBox_EndSector.SelectedIndex = 0;
            //获取SLIB状态
            byte repeatp = 0;
            Err = m_CLinkInterface.GetTargetSlibState(MCUSERIALS.AT32F435, out slibcfg, out slibcount, out slib_spage, out slib_sdpage, out slib_epage, out repeatp);
           
            if (Err != 0)
                return false;
            //显示SLIB状态
            if (slibcfg == 0)
            {
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Disable");
                label_SlibStatusInfo.ForeColor = Color.Black;
                m_SlibStaus = 0;
            }
            else if (slibcfg == 1)
            {
                label_SlibStatusInfo.Text = CInfoStringName.GetInfoString("Info_Enable");
                label_SlibStatusInfo.ForeColor = Color.Green;
                m_SlibStaus = 1;
            }
            else
            {
                label_SlibStatusInfo.Text = "NA";
                label_SlibStatusInfo.ForeColor = Color.Black;
                m_SlibStaus = 2;
            }
            label_SlibCount2.Text = slibcount.ToString();
            m_SlibRemainTimes = slibcount;
            //显示slib sector
            ushort startsectorindex = 0;
            // Subtracting 0 leaves pages unchanged, so page 3 selects index 3 (Sector3).
            slib_spage -= startsectorindex;
            if (slib_spage >= 0 && slib_spage < comboBox_StartSector.Items.Count)
                comboBox_StartSector.SelectedIndex = slib_spage;
            else
                comboBox_StartSector.SelectedIndex = -1;
            // The no-data sentinel for these series is the full ushort value, matching the 65535
            // that GetDownLoadParam sends for them.
            if (slib_sdpage == 0xFFFF)
                comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
            else
            {
                slib_sdpage -= startsectorindex;
                if (slib_sdpage >= 0 && slib_sdpage < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = slib_sdpage;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
            }
            slib_epage -= startsectorindex;
            if (slib_epage >= 0 && slib_epage < comboBox_EndSector.Items.Count)
                comboBox_EndSector.SelectedIndex = slib_epage;
            else
                comboBox_EndSector.SelectedIndex = -1;      
            return true;
        }

        /// <summary>
        /// Reports only where an enabled library sits: pos is repeatp when slibcfg is 1, and 0
        /// otherwise. pos is set before the null check because an out parameter must be assigned on
        /// every return path. False means there is no link or the read failed.
        /// </summary>
        private bool GetSlibPosition_MCU_TypeEflash(MCUSERIALS MCUSerias,out int pos)
        {
            pos = 0;
            if (m_CLinkInterface == null)
                return false;
            int Err = 0;
            byte slibcfg = 0;
            ushort slibcount = 0;
            ushort slib_spage = 0;
            ushort slib_sdpage = 0;
            ushort slib_epage = 0;
            byte repeatp = 0;
            //获取SLIB状态
            Err = m_CLinkInterface.GetTargetSlibState(MCUSerias, out slibcfg, out slibcount, out slib_spage, out slib_sdpage, out slib_epage, out repeatp);
            if (Err != 0)
                return false;
            if (slibcfg == 1)
            {               
                pos = repeatp;               
            }                
            else
            {
                pos = 0;    
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the main-flash lists through InitSlibSector, enables all three boxes and shows
        /// the remaining count. Device pages are mapped to indices by subtracting the offset from
        /// GetSlibBeginSector, which is looked up for ShareParameter.AT32DeviceSerial rather than
        /// for the MCUSerias argument. 2047 selects "None", and pages below the offset wrap as
        /// ushort and clear the selection.
        /// </summary>
        private void SlibStatusDisplay_MCU_TypeEflash(MCUSERIALS MCUSerias, ushort SlibCnt, ushort SlibSP, ushort SlibSDP, ushort SlibEP)
        {
            InitSlibSector(MCUSerias);
            comboBox_StartSector.Enabled = true;
            comboBox_StartDataSector.Enabled = true;
            comboBox_EndSector.Enabled = true;
            label_SlibCount2.Text = SlibCnt.ToString();
            m_SlibRemainTimes = SlibCnt;
            //显示slib sector
            uint flashsectorsize = (uint)ShareParameter.FlashSectorSize;
            ushort startsectorindex = (ushort)ShareParameter.GetSlibBeginSector(ShareParameter.AT32DeviceSerial, flashsectorsize);
            SlibSP -= startsectorindex;
            if (SlibSP >= 0 && SlibSP < comboBox_StartSector.Items.Count)
                comboBox_StartSector.SelectedIndex = SlibSP;
            else
                comboBox_StartSector.SelectedIndex = -1;
            if (SlibSDP == 2047)
                comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
            else
            {
                SlibSDP -= startsectorindex;
                if (SlibSDP >= 0 && SlibSDP < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = SlibSDP;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
            }
            SlibEP -= startsectorindex;
            if (SlibEP >= 0 && SlibEP < comboBox_EndSector.Items.Count)
                comboBox_EndSector.SelectedIndex = SlibEP;
            else
                comboBox_EndSector.SelectedIndex = -1;
        }

        /// <summary>
        /// Shows a library placed in the OTP3 area. The lists are rebuilt from OTP3, and start and
        /// end are locked to the first and last sector, so the library covers the whole area and
        /// only the data start can change. SlibSDP is used as an index with no offset, and 255
        /// selects "None".
        /// </summary>
        private void SysSlibStatusDisplay(MCUSERIALS MCUSerias, ushort SlibSDP)
        {
            InitSysSlibSector_MCU_TypeEflash(MCUSerias);
            comboBox_StartSector.Enabled = false;
            comboBox_StartDataSector.Enabled = true;
            comboBox_EndSector.Enabled = false;

            comboBox_StartSector.SelectedIndex = 0;

            if (SlibSDP == 255)
                comboBox_StartDataSector.SelectedIndex = comboBox_StartDataSector.Items.Count - 1;
            else
            {
                if (SlibSDP >= 0 && SlibSDP < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = SlibSDP;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;
            }
            // The end list has no "None" item, so its last index is the final OTP3 sector.
            comboBox_EndSector.SelectedIndex = comboBox_EndSector.Items.Count - 1;
        }

        /// <summary>
        /// Chooses the SLIB reader for the current series. Series not listed use the F413 reader.
        /// The readers fill the form's SLIB fields, so a worker thread's call runs on the form's thread.
        /// </summary>
        private bool GetSlibStatus()
        {
            // Invoke blocks until the UI thread has run this method again, then its boxed bool
            // result is unboxed and returned.
            if (InvokeRequired)
                return (bool)Invoke(new Func<bool>(GetSlibStatus));
            // The series comes from shared parameters, not from an argument, so it must be set
            // before this call.
            MCUSERIALS MCUSerias = ShareParameter.AT32DeviceSerial;
            bool IsDownSucess = false;
            switch (MCUSerias)
            {
                case MCUSERIALS.AT32F413:
                    IsDownSucess = GetSlibStatus_F413();
                    break;
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32A403A:
                    IsDownSucess = GetSlibStatus_F403A_F407();
                    break;
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    IsDownSucess = GetSlibStatus_F435_F437();
                    break;
                // These series, including AT32F415 and AT32WB415, go to the reader that handles
                // both main-flash and system-memory placement.
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32L021:
                case MCUSERIALS.AT32WB415:
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    IsDownSucess = GetSlibStatus_MCU_TypeEflash(MCUSerias);
                    break;
                default:
                    IsDownSucess = GetSlibStatus_F413();
                    break;
            }
            return IsDownSucess;
        }
        /// <summary>
        /// Shows an error both in the status line, in red, and in a modal box with an OK button.
        /// Result codes 1, 2 and 3 are reported as a communication failure and errorInfo is
        /// ignored; any other code shows errorInfo as given.
        /// </summary>
        public  void OperationResultErrorInfo(byte cResult ,string errorInfo ,bool ThreadDisplay)
        {            
            MessageBoxOptions messageOption = 0;
            // When ThreadDisplay is true the box gets MessageBoxOptions.ServiceNotification;
            // otherwise the options value stays 0, meaning no extra options.
            if (ThreadDisplay)
            {
                messageOption = MessageBoxOptions.ServiceNotification;             
            }
            if (cResult == 2 || cResult == 3 || cResult == 1)
            {                
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Device_Communication_failed_Info"));   
                MessageBox.Show(CInfoStringName.GetInfoString("Device_Communication_failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messageOption);                
            }
            else
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(errorInfo); 
                MessageBox.Show(errorInfo, CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messageOption);               
            }
        }
        /// <summary>
        /// Copies the form's controls into the member fields used by the download run. A BLE link
        /// keeps the BLE erase, BLE FAP and verify choices and the MAC settings. It turns off
        /// main-flash erase, SN, user system data, FAP, reset-and-run and SLIB actions. Any other
        /// link reads all of these from the controls.
        /// </summary>
        public void GetDownLoadParam()
        {
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED)
            {             
                m_EraseFlag = 0;               
                m_EraseBLEFlag = comboBox_BLE_EraseOptions.SelectedIndex;
                m_EnableBLEFAPFlag = checkBox_BLE_EnableFAP.Checked;
                m_DisableBLEFAPFlag = checkBox_BLE_DisableFAP.Checked;                
                m_VerifyFlag = cbox_verification.Checked;               
                if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED) ||
                    (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
                {
                    m_WriteMacFlag = cbox_writeMac.Checked;
                    m_MacAddress = textBox_MacAddr.Text;
                    m_macAutoIncrease = cbox_AutoIncrease.Checked;
                    // Each text box holds one hex byte, shifted into a 48-bit value with the first
                    // box highest. Boxes AA, BB, CC, DD, EE, FF give 0xAABBCCDDEEFF. The value is
                    // formatted as twelve hex digits with leading zeros, so 00 in every box but 01
                    // in the last gives 000000000001.
                    UInt64 s = (ShareParameter.StringToUInt64(textBox_Mac1.Text, 16) << 40) +
                        (ShareParameter.StringToUInt64(textBox_Mac2.Text, 16) << 32) +
                        (ShareParameter.StringToUInt64(textBox_Mac3.Text, 16) << 24) +
                        (ShareParameter.StringToUInt64(textBox_Mac4.Text, 16) << 16) +
                        (ShareParameter.StringToUInt64(textBox_Mac5.Text, 16) << 8) +
                        ShareParameter.StringToUInt64(textBox_Mac6.Text, 16);                    
                    m_MacValue = s.ToString("X12");
                }
                m_WriteSNFlag = false;
                m_SNAddress = string.Empty;
                m_SNValue = string.Empty;
                m_SNStep = string.Empty;
                m_WriteOPTFlag = false;
                m_EnableFAPFlag = false;
                // The FAP level is still read from its box even though FAP enabling is set to
                // false on this path.
                m_EnableFAPLevel = comboBox_FAPLevel.SelectedIndex;
                // Bottom-free counts only when the box is both checked and enabled; a checked but
                // disabled box is treated as unchecked.
                if (checkBox_BottomFree.Checked && checkBox_BottomFree.Enabled)
                    m_BottomFreeFlag = true;
                else
                    m_BottomFreeFlag = false;
                m_OPTFilePath = string.Empty;
                m_DisableFAPFlag = false;
                m_ResetRun = false;
                m_DisableSlibFlag = false;
                m_EnableSlibFlag = false;
                // The BLE path uses the fixed 500 ms wait without reading the wait-time box.
                m_ButtomFreeWaitTime = 500;
            }
            else
            {
                // Erase indices 0, 1 and 2 map directly; any other index, including -1 for no
                // selection, falls back to 1.
                if (comboBox_EraseOptions.SelectedIndex == 0)
                {
                    m_EraseFlag = 0;
                }
                else if (comboBox_EraseOptions.SelectedIndex == 1)
                {
                    m_EraseFlag = 1;
                }
                else if (comboBox_EraseOptions.SelectedIndex == 2)
                    m_EraseFlag = 2;
                else
                    m_EraseFlag = 1;

                m_EraseBLEFlag = comboBox_BLE_EraseOptions.SelectedIndex;
                m_EnableBLEFAPFlag = checkBox_BLE_EnableFAP.Checked;
                m_DisableBLEFAPFlag = checkBox_BLE_DisableFAP.Checked;

                m_VerifyFlag = cbox_verification.Checked;
                m_WriteSNFlag = cbox_writeSN.Checked;
                m_WriteOPTFlag = cbox_writeUserSystemData.Checked;
                m_EnableFAPFlag = cbox_EnableFAP.Checked;
                m_EnableFAPLevel = comboBox_FAPLevel.SelectedIndex;
                if (checkBox_BottomFree.Checked && checkBox_BottomFree.Enabled)
                    m_BottomFreeFlag = true;
                else
                    m_BottomFreeFlag = false;
                // The SN address, value and step are stored as raw text, and the user system data
                // path is copied even when its checkbox is off.
                m_OPTFilePath = txt_UserSystemDataFile.Text;
                m_SNAddress = textBox_SNAddr.Text;
                m_SNValue = textBox_SNNum.Text;
                m_SNStep = textBox_SNStep.Text;
                m_DisableFAPFlag = checkBoxDisableFAP.Checked;
                if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED) ||
                    (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
                {
                    m_WriteMacFlag = cbox_writeMac.Checked;
                    m_MacAddress = textBox_MacAddr.Text;
                    m_macAutoIncrease = cbox_AutoIncrease.Checked;
                    UInt64 s = (ShareParameter.StringToUInt64(textBox_Mac1.Text, 16) << 40) +
                        (ShareParameter.StringToUInt64(textBox_Mac2.Text, 16) << 32) +
                        (ShareParameter.StringToUInt64(textBox_Mac3.Text, 16) << 24) +
                        (ShareParameter.StringToUInt64(textBox_Mac4.Text, 16) << 16) +
                        (ShareParameter.StringToUInt64(textBox_Mac5.Text, 16) << 8) +
                        ShareParameter.StringToUInt64(textBox_Mac6.Text, 16);                    
                    m_MacValue = s.ToString("X12");
                }
                // Reset-and-run, like bottom-free, needs its box to be both checked and enabled.
                if (checkBox_run.Checked && checkBox_run.Enabled)
                    m_ResetRun = true;
                else
                    m_ResetRun = false;
                // SLIB disable and enable are taken only when m_HaveSlibFlag is set, and each
                // carries its own password text.
                if (m_HaveSlibFlag && checkBox_DisableSlib.Checked)
                {
                    m_DisableSlibFlag = true;
                    m_DisablePassword = textBox_SlibPassword_Disable.Text;
                }
                else
                    m_DisableSlibFlag = false;
                if (m_HaveSlibFlag && checkBox_EnableSlib.Checked)
                {
                    uint flashsectorsize = (uint)ShareParameter.FlashSectorSize;
                    // addoffset is the same first-sector offset the display code subtracts, so
                    // adding it turns a list index back into a device page; with an offset of 4,
                    // index 0 becomes page 4.
                    int addoffset = ShareParameter.GetSlibBeginSector(ShareParameter.AT32DeviceSerial, flashsectorsize);
                    m_EnableSlibFlag = true;
                    m_EnablePassword = textBox_SlibPassword_Enable.Text;
                    // Any position index other than 1, including no selection, is treated as
                    // main-flash placement and marked with m_SlibPos 0.
                    if (comboBox_SlibPosInMCU.SelectedIndex != 1)
                    {
                        m_SlibStartSector = comboBox_StartSector.SelectedIndex + addoffset;
                        // The last data-start item is "None" and is sent as the sentinel the
                        // readers recognise: 65535 for AT32F435/AT32F437 and 2047 for other
                        // series.
                        if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                        {
                            if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435 ||
                                ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437)
                                m_SlibStartDataSector = 65535;
                            else
                                m_SlibStartDataSector = 2047;
                        }
                        else
                            m_SlibStartDataSector = comboBox_StartDataSector.SelectedIndex + addoffset;
                        m_SlibEndSector = comboBox_EndSector.SelectedIndex + addoffset;
                        m_SlibPos = 0;
                    }
                    else 
                    {
                        // System-memory placement uses raw indices with no offset, and "None"
                        // becomes 255, matching SysSlibStatusDisplay; m_SlibPos 1 marks this
                        // placement.
                        m_SlibStartSector = comboBox_StartSector.SelectedIndex;
                        if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                            m_SlibStartDataSector = 255;
                        else
                            m_SlibStartDataSector = comboBox_StartDataSector.SelectedIndex;
                        m_SlibEndSector = comboBox_EndSector.SelectedIndex;
                        m_SlibPos = 1;
                    }
                }
                else
                    m_EnableSlibFlag = false;
                switch (comboBox_ButtomFreeWaitTime.SelectedIndex)
                {
                    case 0:
                        m_ButtomFreeWaitTime = 500;
                        break;
                    case 1:
                        m_ButtomFreeWaitTime = 1000;
                        break;
                    case 2:
                        m_ButtomFreeWaitTime = 2000;
                        break;
                    case 3:
                        m_ButtomFreeWaitTime = 5000;
                        break;
                    case 4:
                        m_ButtomFreeWaitTime = 10000;
                        break;
                    default:
                        m_ButtomFreeWaitTime = 500;
                        break;
                }
                //不支持用户自定义底层自由等待时间，赋固定的 最小值 500ms
                m_ButtomFreeWaitTime = 500;
            }         
        }

        /// <summary>
        /// Enables the verification-key controls only when the link type is exactly "AT-Link" and
        /// the download file reports encryption; every other case disables them.
        /// </summary>
        public  void InitEncryptionKeyForVefiry()
        {
            if (ShareParameter.LinkType == "AT-Link")
            {
                if (DownloadFileHasEncryption() == true)
                {
                    EnableENCKeyControl(true);
                    return;
                }
            }
            EnableENCKeyControl(false);           
        }
        
        /// <summary>
        /// Switches the key label and its text box together, so the label's state follows the text
        /// box.
        /// </summary>
        private void EnableENCKeyControl(bool flag)
        {
            label_KeyForVerify.Enabled = flag;
            textBox_KeyForVerify.Enabled = flag;
        }
    }
}
