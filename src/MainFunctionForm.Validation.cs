/*
 * Validates the address and size typed for a memory read, then reads that memory on a worker
 * thread and shows it in the memory grid. buttonMemoryRefresh_Click runs ReadMemory_ClickCheck on
 * the UI thread. That check places the address in a memory region with GetAddressPos, runs the
 * region's begin-operation check, then runs the matching address and size validators. Each
 * validator shows a warning box, writes the same text to the operation log and returns false, so a
 * caller only has to stop on false. When every check passes, the handler clears the grid and
 * starts MemeoyRefreshThread, which picks a data width and calls ShowMemeoyInfoForRefresh to read
 * the device, fill the grid and store the checksum.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.Threading;


namespace MivoNia
{
    public partial class MainFunctionForm : Form
    {
        #region FLASH地址和大小参数检查函数

        /// <summary>
        /// Checks an internal-flash start address against the range 0x08000000 through 0x08000000 +
        /// GetFlashSize() - 1. Each failure shows the message in a warning box and in the operation
        /// log, then returns false. Example: with a flash size of 0x40000, 0x0803FFFF passes and
        /// 0x08040000 fails with the greater-than message.
        /// </summary>
        private bool Flash_address_ValidInfo(string strAddr, string info)
        {
            if (string.IsNullOrEmpty(strAddr))
            {
                MessageBox.Show(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED)
            {
                MessageBox.Show(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else
            {
                // The text is parsed as hex. The lower bound is tested first, so an address below
                // the range gets the less-than message and never reaches the upper test.
                uint ulAddress = ShareParameter.StringToUInt32(strAddr, 16);
                uint MaxLen = ShareParameter.GetFlashSize();

                if (ulAddress < 0x08000000u)
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Lessthan_FlashAddress_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Lessthan_FlashAddress_Error_Info"), true);
                    return false;
                }
                else if(ulAddress > (0x08000000u + MaxLen - 1))
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), true);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Does the same range test for the SPIM region, using base 0x08400000 and the size from
        /// GetExtFlashSize(). This method has no connection-state branch. Example: with an external
        /// size of 0x400000, addresses 0x08400000 through 0x087FFFFF pass.
        /// </summary>
        private bool SPIM_address_ValidInfo(string strAddr, string info)
        {
            if (string.IsNullOrEmpty(strAddr))
            {
                MessageBox.Show(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else
            {
                uint ulAddress = ShareParameter.StringToUInt32(strAddr, 16);
                // MaxLen is read only after the emptiness test, and only this region's size is
                // fetched.
                uint MaxLen = GetExtFlashSize();

                if (ulAddress < 0x08400000u)
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Lessthan_SPIMAddress_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Lessthan_SPIMAddress_Error_Info"), true);
                    return false;
                }
                else if(ulAddress > (0x08400000u + MaxLen - 1))
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_EXTFlash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_EXTFlash_Error_Info"), true);
                    return false;
                }

                return true;
            }

        }
        /// <summary>
        /// Checks a read size together with its start address, choosing the memory range from the
        /// start address and the Bank3En setting. The end limits here are exclusive: address plus
        /// size may equal the end of the region, but may not pass it.
        /// </summary>
        private bool txt_size_ValidInfo(string strAddr, string strSize, string info)
        {
            if (string.IsNullOrEmpty(strSize))
            {
                MessageBox.Show(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else
            {
                uint ulAddress = ShareParameter.StringToUInt32(strAddr, 16);
                // Both values are parsed as hex, so a size of "100" means 256 bytes.
                uint ulMemoSize = ShareParameter.StringToUInt32(strSize, 16);
                uint MaxLen = ShareParameter.GetFlashSize();
                uint ExMaxLen = GetExtFlashSize();

                // This size cap applies to every region and is checked before any range. 0x10000
                // is 65536 bytes, so a size of 0x10001 fails even when the memory is larger.
                if (ulMemoSize > 0x10000u)
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_JlinkSize_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_JlinkSize_Error_Info"), true);
                    return false;
                }
                else
                {

                    // Bank3En is compared as text. Only the exact string "false" takes this
                    // branch; any other value is handled as enabled.
                    if (ShareParameter.Bank3En == "false")              //如果Flash+SPIM未启用，则不允许读取SPIM
                    {
                        // With SPIM disabled, any address at or above 0x08400000 is refused
                        // outright. This message carries no info prefix.
                        if (ulAddress >= 0x08400000u)
                        {
                            MessageBox.Show(CInfoStringName.GetInfoString("File_Include_Bank13_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            OprationInfoDisplay(CInfoStringName.GetInfoString("File_Include_Bank13_Info"), true);
                            return false;
                        }
                        else
                        {
                            // Example: with a flash size of 0x40000, address 0x0803F000 and size
                            // 0x1000 end at 0x08040000, which equals the limit and passes. A size
                            // of 0x1001 fails.
                            if ((ulAddress + ulMemoSize) > (0x08000000u + MaxLen))
                            {
                                MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), true);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // With SPIM enabled, 0x08400000 splits the addresses. A read starting
                        // below it must end inside main flash; a read starting at or above it must
                        // end inside SPIM.
                        if (ulAddress < 0x08400000u)       //起始地址在Flash地址范围
                        {
                            if ((ulAddress + ulMemoSize) > (0x08000000u + MaxLen))
                            {
                                MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), true);
                                return false;
                            }
                        }
                        else
                        {
                            // A SPIM read needs both a SPIM type name and a SPIM size configured.
                            // Without them the NOSPIM message is shown before any range test.
                            if ((String.IsNullOrEmpty(ShareParameter.Bank3TypeName)) || (String.IsNullOrEmpty(ShareParameter.Bank3Size)))
                            {
                                MessageBox.Show(CInfoStringName.GetInfoString("NOSPIM_Type_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                OprationInfoDisplay(CInfoStringName.GetInfoString("NOSPIM_Type_Info"), true);
                                return false;
                            }
                            else
                            {
                                // Uses the same exclusive end rule, against 0x08400000 plus
                                // GetExtFlashSize().
                                if ((ulAddress + ulMemoSize) > (0x08400000u + ExMaxLen))
                                {
                                    MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_EXTFlash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_EXTFlash_Error_Info"), true);
                                    return false;
                                }
                            }
                        }
                    }
                    return true;

                }
            }
        }

        /// <summary>
        /// Checks that a read of strSize bytes starting at strAddr ends no later than the end of
        /// internal flash. The start address is not range-checked here; ReadMemory_ClickCheck calls
        /// Flash_address_ValidInfo before this.
        /// </summary>
        private bool Flash_size_ValidInfo(string strAddr, string strSize, string info)
        {
            if (string.IsNullOrEmpty(strSize))
            {
                MessageBox.Show(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else
            {
                uint ulAddress = ShareParameter.StringToUInt32(strAddr, 16);
                uint ulMemoSize = ShareParameter.StringToUInt32(strSize, 16);
                uint MaxLen = ShareParameter.GetFlashSize();

                // The end is exclusive. Example: with a flash size of 0x40000, a read at
                // 0x0803FF00 of 0x100 bytes ends exactly at 0x08040000 and passes.
                if ((ulAddress + ulMemoSize) > (0x08000000u + MaxLen))
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), true);
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Checks that a read ends within the OTP3 area, whose end is ATCHIP_OTP3_ADDRESS +
        /// ATCHIP_OTP3_SIZE. Only the end is tested; ReadMemory_ClickCheck places the start inside
        /// OTP3 before calling this.
        /// </summary>
        private bool SysMemory_size_ValidInfo(string strAddr, string strSize, string info)
        {
            if (string.IsNullOrEmpty(strSize))
            {
                MessageBox.Show(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else
            {
                uint ulAddress = ShareParameter.StringToUInt32(strAddr, 16);
                uint ulMemoSize = ShareParameter.StringToUInt32(strSize, 16);

                // The limit is exclusive, so a read ending on the last OTP3 byte passes.
                if ((ulAddress + ulMemoSize) > (ShareParameter.ATCHIP_OTP3_ADDRESS + ShareParameter.ATCHIP_OTP3_SIZE))
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_SysMemo_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_SysMemo_Error_Info"), true);
                    return false;
                }
                return true;
            }
        }
        //BLE
        private bool BLEMemory_size_ValidInfo(string strAddr, string strSize, string info)
        {
            // Checks a BLE read the same way, against AT32_WB415_BLE_FLASH_ADDRESS +
            // AT32_WB415_BLE_FLASH_SIZE as the exclusive end. ReadMemory_ClickCheck calls it only
            // after GetAddressPos has placed the address in BLE memory and a BLE link is up.
            if (string.IsNullOrEmpty(strSize))
            {
                MessageBox.Show(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else
            {
                uint ulAddress = ShareParameter.StringToUInt32(strAddr, 16);
                uint ulMemoSize = ShareParameter.StringToUInt32(strSize, 16);

                if ((ulAddress + ulMemoSize) > (ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS + ShareParameter.AT32_WB415_BLE_FLASH_SIZE))
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_BLEMemo_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_BLEMemo_Error_Info"), true);
                    return false;
                }
                return true;
            }
        }
        //QSPI
        private bool QSPIMemory_size_ValidInfo(string strAddr, string strSize, string info)
        {
            // Checks a QSPI read: the address plus the size may not pass ATCHIP_QSPI_END_ADDRESS,
            // which is used as the exclusive end. The failure reuses the external-flash message.
            if (string.IsNullOrEmpty(strSize))
            {
                MessageBox.Show(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else
            {
                uint ulAddress = ShareParameter.StringToUInt32(strAddr, 16);
                uint ulMemoSize = ShareParameter.StringToUInt32(strSize, 16);

                if ((ulAddress + ulMemoSize) > (ShareParameter.ATCHIP_QSPI_END_ADDRESS))
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_EXTFlash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_EXTFlash_Error_Info"), true);
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Checks the end of a SPIM read. Paired with SPIM_address_ValidInfo, it bounds both ends
        /// of the read. Example: with an external size of 0x400000, a read at 0x087FFF00 of 0x100
        /// bytes ends at 0x08800000, which equals the limit and passes.
        /// </summary>
        private bool SPIM_size_ValidInfo(string strAddr, string strSize, string info)
        {
            if (string.IsNullOrEmpty(strSize))
            {
                MessageBox.Show(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(info + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else
            {
                uint ulAddress = ShareParameter.StringToUInt32(strAddr, 16);
                uint ulMemoSize = ShareParameter.StringToUInt32(strSize, 16);
                uint MaxLen = GetExtFlashSize();

                if ((ulAddress + ulMemoSize) > (0x08400000u + MaxLen))
                {
                    MessageBox.Show(info + CInfoStringName.GetInfoString("Greaterthan_EXTFlash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(info + CInfoStringName.GetInfoString("Greaterthan_EXTFlash_Error_Info"), true);
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region Read Memory
        private bool ReadMemory_ClickCheck()  //Read Memory合法性检查
        {
            // This relies on the numeric order of DeviceConnectStatus: any status below
            // LINK_MCU_CONNECTED counts as not connected, and the read is refused before any input
            // is looked at.
            if (ShareParameter.m_ConnectFlag < DeviceConnectStatus.LINK_MCU_CONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                OprationInfoDisplay(CInfoStringName.GetInfoString("DisConnect_Info"), true);
                return false;
            }
            else if (string.IsNullOrEmpty(txt_address.Text))
            {
                // Emptiness is tested before the hex format, so blank text gets the empty message.
                // The format and emptiness checks here use an error icon, while the range
                // validators use a warning icon.
                MessageBox.Show(label5.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                OprationInfoDisplay(label5.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else if (!ShareParameter.IsHexadecimal(txt_address.Text))
            {
                MessageBox.Show(label5.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                OprationInfoDisplay(label5.Text + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), true);
                return false;
            }
            else if (string.IsNullOrEmpty(txt_Size.Text))
            {
                MessageBox.Show(label13.Text + " " + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                OprationInfoDisplay(label13.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                return false;
            }
            else if (!ShareParameter.IsHexadecimal(txt_Size.Text))
            {
                MessageBox.Show(label13.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                OprationInfoDisplay(label13.Text + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), true);
                return false;
            }
            else
            {
                // Both fields are known to be hex here, so GetAddressPos returns a region or
                // ERROR.
                AddressPosition AddrPosition = GetAddressPos(txt_address.Text);

                // The begin-operation checks run before any range check, each with false as its
                // argument. Main flash, SPIM and boot memory share one check; BLE and QSPI each
                // have their own. A failure there stops the read before the range checks.
                if (AddrPosition == AddressPosition.IN_MAINFLASH || AddrPosition == AddressPosition.IN_SPIM || AddrPosition == AddressPosition.IN_BOOTMEMORY)
                {
                    if (!BeginOperationCheck(false))
                    {
                        return false;
                    }

                }
                if (AddrPosition == AddressPosition.IN_BLE)
                {
                    if (!BeginBLEOperationCheck(false))
                    {
                        return false;
                    }
                }
                if (AddrPosition == AddressPosition.IN_QSPI)
                {
                    if (!BeginQSPIOperationCheck(false))
                    {
                        return false;
                    }
                }

                if (AddrPosition == AddressPosition.NULL)
                {
                    MessageBox.Show(label5.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    OprationInfoDisplay(label5.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"), true);
                    return false;
                }
                else if (AddrPosition == AddressPosition.IN_MAINFLASH)      //Flash地址检查
                {
                    // The start address is checked first, then the end of the read, with the
                    // address label prefixing address messages and the size label prefixing size
                    // messages.
                    if (!Flash_address_ValidInfo(txt_address.Text, label5.Text))
                    {
                        return false;
                    }
                    if (!Flash_size_ValidInfo(txt_address.Text, txt_Size.Text, label13.Text))
                    {
                        return false;
                    }
                }
                else if (AddrPosition == AddressPosition.IN_SPIM)    //SPIM地址检查
                {
                    // A typed SPIM address is refused while Bank3En is the text "false", before
                    // the SPIM parameters are checked.
                    if (ShareParameter.Bank3En == "false")
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("ReadFlash_Include_Bank13_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        OprationInfoDisplay(CInfoStringName.GetInfoString("ReadFlash_Include_Bank13_Info"), true);
                        return false;
                    }
                    // SPIMParamCheck runs before the range checks, and the range checks then size
                    // against GetExtFlashSize().
                    if (!SPIMParamCheck())
                    {
                        return false;
                    }
                    if (!SPIM_address_ValidInfo(txt_address.Text, label5.Text))
                    {
                        return false;
                    }
                    if (!SPIM_size_ValidInfo(txt_address.Text, txt_Size.Text, label13.Text))
                    {
                        return false;
                    }
                }
                else if ((AddrPosition == AddressPosition.IN_BOOTMEMORY))   //MEMO检查
                {
                    // Boot-memory addresses are accepted only when MCUIsAPMode is set, and then
                    // only inside OTP3.
                    if (ShareParameter.MCUIsAPMode)
                    {
                        uint ulAddress = ShareParameter.StringToUInt32(txt_address.Text, 16);

                        // The OTP3 test is half-open: the address must be at least
                        // ATCHIP_OTP3_ADDRESS and below ATCHIP_OTP3_ADDRESS + ATCHIP_OTP3_SIZE.
                        // Any other boot address gets the flash, SPIM and system-memory message.
                        if (ulAddress >= ShareParameter.ATCHIP_OTP3_ADDRESS && ulAddress < (ShareParameter.ATCHIP_OTP3_ADDRESS + ShareParameter.ATCHIP_OTP3_SIZE))
                        {
                            if (!SysMemory_size_ValidInfo(txt_address.Text, txt_Size.Text, label13.Text))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            MessageBox.Show(label5.Text + CInfoStringName.GetInfoString("Greaterthan_FlashAndSPIMAndSysMemo_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            OprationInfoDisplay(label5.Text + CInfoStringName.GetInfoString("Greaterthan_FlashAndSPIMAndSysMemo_Error_Info"), true);
                            return false;
                        }
                    }
                    else
                    {
                        // Outside AP mode, any boot-memory address is refused with the flash and
                        // SPIM range message.
                        MessageBox.Show(label5.Text + CInfoStringName.GetInfoString("Greaterthan_FlashAndSPIM_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        OprationInfoDisplay(label5.Text + CInfoStringName.GetInfoString("Greaterthan_FlashAndSPIM_Error_Info"), true);
                        return false;
                    }
                }
                else if (AddrPosition == AddressPosition.IN_BLE)      //BLE地址检查
                {
                    // A BLE read needs either a BLE-only link or a combined MCU and BLE link.
                    if ((ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED) || (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
                    {

                        if (!BLEMemory_size_ValidInfo(txt_address.Text, txt_Size.Text, label13.Text))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        MessageBox.Show(label5.Text + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        OprationInfoDisplay(label5.Text + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), true);
                        return false;
                    }
                }
                else if (AddrPosition == AddressPosition.IN_QSPI)    //QSPI检查
                {
                    // A QSPI read needs QSPIEn set, and then an MCU-only link. Any other status is
                    // refused with the flash range message.
                    if (!ShareParameter.QSPIEn)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("ReadFlash_Include_QSPI_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        OprationInfoDisplay(CInfoStringName.GetInfoString("ReadFlash_Include_QSPI_Info"), true);
                        return false;
                    }
                    if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
                    {
                        if (!QSPIMemory_size_ValidInfo(txt_address.Text, txt_Size.Text, label13.Text))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        MessageBox.Show(label5.Text + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        OprationInfoDisplay(label5.Text + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), true);
                        return false;
                    }
                }
                else
                {
                    // This branch catches ERROR, an address that no region claimed.
                    MessageBox.Show(label5.Text + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    OprationInfoDisplay(label5.Text + CInfoStringName.GetInfoString("Greaterthan_Flash_Error_Info"), true);
                    return false;
                }

                // Reached only when the region's begin-operation check and its range checks have
                // all passed.
                return true;
            }
        }

        /// <summary>
        /// The memory an address falls in, by the same ranges that place a file's parts. Text that
        /// is not hex gives NULL and an address in no memory gives ERROR.
        /// </summary>
        private AddressPosition GetAddressPos(string strAddr)
        {
            // The hex test comes first, so text that is not hex is never parsed.
            if (!ShareParameter.IsHexadecimal(strAddr))
                return AddressPosition.NULL;
            // Builds a one-part FileInfo whose single part starts at the typed address. This lets
            // the classification used for loaded files, CheckFileInMemoPos, place a typed address
            // too.
            FileInfo addrInfo = new FileInfo();
            addrInfo.LoadFileType = string.Empty;
            addrInfo.partInfo = new List<HEXFILEPARTINFO>();
            addrInfo.partInfo.Add(new HEXFILEPARTINFO());
            addrInfo.partInfo[0].PartStartAddress = ShareParameter.StringToUInt32(strAddr, 16);
            ShareParameter.CheckFileInMemoPos(ref addrInfo);
            // FileInMemoPos is a bit mask. The tests run in a fixed order (QSPI, main flash, SPIM,
            // boot, BLE), and the first set bit decides the result, so changing the order changes
            // which region claims an address that has several bits set.
            if ((addrInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_QSPI_FLASH) != 0)
                return AddressPosition.IN_QSPI;
            if ((addrInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_MAIN_FLASH) != 0)
                return AddressPosition.IN_MAINFLASH;
            if ((addrInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_SPIM_FLASH) != 0)
                return AddressPosition.IN_SPIM;
            if ((addrInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_BOOT_FLASH) != 0)
                return AddressPosition.IN_BOOTMEMORY;
            if ((addrInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_BLE_FLASH) != 0)
                return AddressPosition.IN_BLE;
            return AddressPosition.ERROR;
        }

        /// <summary>
        /// Reads the memory from the address and size boxes into the memory grid.
        /// </summary>
        private bool ShowMemeoyInfoForRefresh(ProgramDataWidth dataWidth, string strAddr, string strSize)
        {
            // Parses the address and size again from the strings passed in. The size is cast to
            // int, because the read calls and the grid builder take int counts.
            uint startAddr = ShareParameter.StringToUInt32(strAddr, 16);
            int readSize = (int)ShareParameter.StringToUInt32(strSize, 16);
            // The buffer is exactly readSize bytes; the read fills it from offset 0 for readSize
            // bytes.
            byte[] readMemeoryData = new byte[readSize];
            AddressPosition addrPosition = GetAddressPos(strAddr);

            // The progress bar is shown before the link calls. Both the failure path and the
            // success path close it before returning.
            ShowProgressBar(1);
            SetProgressBarInfo(CInfoStringName.GetInfoString("Memory_Reading_Info"));
            // A SPIM read first enables bank 3 on the link with the configured remap, type,
            // external size and the hex-parsed Bank3FLASHDA value. Other regions skip this step.
            if (addrPosition == AddressPosition.IN_SPIM)
                m_LinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap, (byte)ShareParameter.Bank3Type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
            byte result;
            // QSPI addresses use their own read call. Every other region, including boot and BLE,
            // goes through ReadMemory with the device serial.
            if (addrPosition == AddressPosition.IN_QSPI)
                result = m_LinkInterface.QSPI_ReadMemory(startAddr, readSize, readMemeoryData, 0, readSize, ShareParameter.AT32DeviceSerial);
            else
                result = m_LinkInterface.ReadMemory(startAddr, readSize, readMemeoryData, 0, readSize, ShareParameter.AT32DeviceSerial);
            // A non-zero result code means the read failed. OperationResultErrorInfo reports the
            // code, and the grid is left as the click handler cleared it.
            if (result != 0)
            {
                CloseProgressBar();
                OperationResultErrorInfo(result, CInfoStringName.GetInfoString("Memory_Read_Failed_Info"), true);
                return false;
            }

            int checkSum = 0;
            // The grid table and the checksum are built in one pass over the buffer, using the
            // address formatted as eight hex digits and the chosen data width.
            DataTable valuetable = m_LinkInterface.MemoryUpdateGridViewAndCheckSum(startAddr.ToString("X8"), readSize, (int)dataWidth, out checkSum, readMemeoryData);
            // The checksum is also stored in ShareParameter.Memorychecksum, so it outlives this
            // call.
            ShareParameter.Memorychecksum = checkSum;
            SetMemoryInfo1_table(valuetable);
            // The group caption shows the inclusive range, start to start + size - 1. Example:
            // start 0x08000000 and size 0x100 give [0x08000000 0x080000FF], followed by the
            // checksum in hex.
            SetMemoryInfo1_groupInfo(CInfoStringName.GetInfoString("Address_Range_Info") + "[0x" + startAddr.ToString("X8") + " 0x" + (startAddr + (uint)readSize - 1).ToString("X8") + "]    "
                + CInfoStringName.GetInfoString("CheckSum_Info") + ": 0x" + checkSum.ToString("X8"));
            CloseProgressBar();
            return true;
        }

        private void buttonMemoryRefresh_Click(object sender, EventArgs e)
        {
            // The wait cursor covers only the validation. It is reset on both paths before the
            // worker thread starts.
            this.Cursor = Cursors.WaitCursor;
            OprationInfoDisplay(CInfoStringName.GetInfoString("Memory_Reading_Info"), false);
            // All validation, and every message box it may show, runs here on the UI thread before
            // any worker exists.
            if (!ReadMemory_ClickCheck())
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            this.Cursor = Cursors.Arrow;
            // The rows of the old table are cleared and the grid is detached. Together with the
            // blank caption, this means a failed read leaves an empty grid rather than stale data.
            DataTable dt = (DataTable)dataGridView_memo1.DataSource;
            if (dt != null) dt.Clear();
            dt = null;
            dataGridView_memo1.DataSource = dt;
            groupBox_memo1.Text = string.Empty;
            Control.CheckForIllegalCrossThreadCalls = false;
            //线程读内存
            Thread refreshthread = new Thread(new ThreadStart(MemeoyRefreshThread));
            // The worker copies the UI thread's culture and UI culture, so text it fetches and
            // formats matches the form's language.
            refreshthread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            refreshthread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            refreshthread.Start();  //启动线程
        }

        /// <summary>
        /// Runs on the worker thread. SelectedIndex 0, or -1 when nothing is selected, gives an
        /// 8-bit width; 1 gives 16-bit; any other index gives 32-bit.
        /// </summary>
        private void MemeoyRefreshThread()
        {
            bool ret = false;
            if (cbox_datawidth.SelectedIndex == 0 || cbox_datawidth.SelectedIndex == -1)
            {
                // The address and size are read again from the text boxes at this point, not
                // captured when the button was clicked.
                ret = ShowMemeoyInfoForRefresh(ProgramDataWidth.PROGRAM_WIDTH_8BITS, txt_address.Text, txt_Size.Text);
            }
            else if (cbox_datawidth.SelectedIndex == 1)
            {
                ret = ShowMemeoyInfoForRefresh(ProgramDataWidth.PROGRAM_WIDTH_16BITS, txt_address.Text, txt_Size.Text);
            }
            else
            {
                ret = ShowMemeoyInfoForRefresh(ProgramDataWidth.PROGRAM_WIDTH_32BITS, txt_address.Text, txt_Size.Text);
            }
            // The first tab is selected after every read, whether it succeeded or failed.
            tabControl1.SelectedIndex = 0;
            // The final log line reports finished or failed from ShowMemeoyInfoForRefresh's
            // result. On failure it comes after the specific error already reported there.
            if (ret)
                OprationInfoDisplay(CInfoStringName.GetInfoString("Memory_Read_Finished_Info"), true);
            else
                OprationInfoDisplay(CInfoStringName.GetInfoString("Memory_Read_Failed_Info"), true);
        }

        #endregion
    }
}
