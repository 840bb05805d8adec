/*
 * Validates and carries out the enabling of a slib region on the connected target, and checks that
 * planned file and SN writes do not land inside that region. EnableSlibParameterCheck reads the
 * password box and the three sector combo boxes. EnableSlibFunction picks a link call from
 * ShareParameter.AT32DeviceSerial and feeds it the m_EnablePassword and m_Slib* sector fields.
 * MultiFileDownloadInSlibCheck and SNAddressInSlibCheck turn the combo selections into absolute
 * sector numbers and reject any sector that falls inside them. The rest handles BLE erase
 * dispatch, the SPIM and EOPB0 queries, MAC control enabling, the FAP level tooltip and disposal.
 */
#region using
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
#endregion

namespace MivoNia
{
    public partial class DownLoadForm : System.Windows.Forms.Form
    {
        #region private bool EnableSlibParameterCheck()
        /// <summary>
        /// Returns true only when the slib status, the password and the three sector selections all
        /// pass. Each failure shows one message box and returns false at once, so only the first
        /// problem found is reported and no field other than the UI changes.
        /// </summary>
        private bool EnableSlibParameterCheck()
        {
            // Status 2 always blocks. Status 1 blocks unless m_DisableSlibFlag is set. Any other
            // status value falls through to the input checks below.
            if(m_SlibStaus == 2)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_Status_Null"), 
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
            else if(m_SlibStaus == 1)
            {
                if(!m_DisableSlibFlag)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_SLIB_HASBEEN_ENABLE_ERROR"), 
                        CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }
            }

            // An empty password is rejected before the hex test. The label text is prefixed to the
            // message so the user sees which field is wrong.
            if (string.IsNullOrEmpty(textBox_SlibPassword_Enable.Text))
            {
                MessageBox.Show(label_SlibPassword_Enable1.Text + CInfoStringName.GetInfoString("Isnot_Empty_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            else
            {
                if (!ShareParameter.IsHexadecimal(textBox_SlibPassword_Enable.Text))
                {
                    MessageBox.Show(label_SlibPassword_Enable1.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"),
                                       CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);

                    return false;

                }
                else
                    {
                    // The text is parsed as base 16, so "1A2B" gives 0x1A2B. Exactly two values
                    // are refused: "0" yields 0x00000000 and "FFFFFFFF" yields 0xFFFFFFFF, and
                    // both fail here.
                    uint passordVal = ShareParameter.StringToUInt32(textBox_SlibPassword_Enable.Text, 16);
                    if (passordVal == 0x00000000 || passordVal == 0xFFFFFFFF)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Slib_EnablePassword_InputError"),
                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error
                            );
                        return false;
                    }

                    else if(comboBox_StartSector.SelectedIndex == -1)
                    {
                        // A SelectedIndex of -1 means nothing is picked. The start, start data and
                        // end combos are tested in that order.
                        MessageBox.Show("\"" + label_StartSector.Text + "\" " + CInfoStringName.GetInfoString("Info_SLIB_PAGE_ERROR"),
                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error
                            );
                        return false;
                    }
                    else if (comboBox_StartDataSector.SelectedIndex == -1)
                    {
                        MessageBox.Show("\"" + label_StartDataSector.Text + "\" " + CInfoStringName.GetInfoString("Info_SLIB_PAGE_ERROR"),
                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error
                            );
                        return false;
                    }
                    else if (comboBox_EndSector.SelectedIndex == -1)
                    {
                        MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_SLIB_PAGE_ERROR"),
                            CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error
                            );
                        return false;
                    }


                    // && binds tighter than ||, so all the != tests form one group that is then
                    // ORed with the F426 test. This branch therefore runs for every serial outside
                    // the listed set, and F426 is not in that set. Listed serials take the else
                    // branch, whose start-versus-data comparison is strict.
                    if((ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F421)
                     &&(ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F425) 
                     && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F423) 
                     && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32A423) 
                     && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F405) 
                     && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F402) 
                      && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F490)
                       && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F455)
                      && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F456)
                       && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F457)
                     && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32L021)
                       && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F435)
                        && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F437)
                            && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32M412)
                            && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32M416)
                            && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32G412)
                     && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F422)
                   || (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F426))
                    {
                        // When the start data combo is on its last item, the data start is not
                        // compared at all, and only start ≤ end is required. For example, start
                        // index 3 with end index 1 fails.
                        if(comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count-1)
                        {
                            if(comboBox_StartSector.SelectedIndex > comboBox_EndSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartSector.Text + "\"",
                                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error
                                        );
                                return false;
                            }
                        }
                        else
                        {
                            // Otherwise the order start ≤ start data ≤ end must hold, so start 2,
                            // data 2, end 5 passes in this branch.
                            if (comboBox_StartSector.SelectedIndex > comboBox_StartDataSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_StartDataSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartSector.Text + "\"", 
                                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error
                                    );
                                return false;
                            }

                            if (comboBox_EndSector.SelectedIndex < comboBox_StartDataSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartDataSector.Text + "\"",
                                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error
                                        );
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (comboBox_StartDataSector.SelectedIndex == comboBox_StartDataSector.Items.Count - 1)
                        {
                            if (comboBox_StartSector.SelectedIndex > comboBox_EndSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartSector.Text + "\"",
                                    CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error
                                    );
                                return false;
                            }
                        }
                        else
                        {
                            // Here the start must lie strictly before the data start. Start 2,
                            // data 2, end 5 therefore fails with Compare_Error2, although the
                            // other branch would accept it.
                            if (comboBox_StartSector.SelectedIndex >= comboBox_StartDataSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_StartDataSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error2") + " \"" + label_StartSector.Text + "\"",
                                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error
                                        );
                                return false;
                            }

                            if (comboBox_EndSector.SelectedIndex < comboBox_StartDataSector.SelectedIndex)
                            {
                                MessageBox.Show("\"" + label_EndSector.Text + "\" " + CInfoStringName.GetInfoString("Info_Slib_Enable_Compare_Error1") + " \"" + label_StartDataSector.Text + "\"",
                                        CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error
                                        );
                                return false;
                            }
                        }
                    }

                    // All checks passed. Nothing above changes any field; the only effect is the
                    // message boxes shown on failure.
                    return true;
                }

            }

        }
        #endregion

        #region private bool EnableSlibFunction()
        // Slib enable
        private bool EnableSlibFunction()
        {
            bool returFlag = true;

            switch (ShareParameter.AT32DeviceSerial)
            {
                // These two serials, like the default branch, report success without issuing any
                // link command.
                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                    returFlag = true;
                    break;

                // These serials write the region through ATLINKSetTargetEnableSlib with all three
                // sector numbers.
                case MCUSERIALS.AT32F413:
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                case MCUSERIALS.AT32A403A:
                    returFlag = EnableSlibFunction_sub();
                    break;

                // These serials use the variant that enables the sys slib instead when the form is
                // in sys AP mode with m_SlibPos 1.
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
                    returFlag = EnableSlibFunction_sub_MCU_TypeEflash();
                    break;

                default:
                    returFlag = true;
                    break;
            }

            return returFlag;
        }

        /// <summary>
        /// The sequence is: mark all progress, show black wait text, pause 200 ms, issue the link
        /// command, mark progress finished, then report in red or green. Thread.Sleep blocks
        /// whichever thread runs this method.
        /// </summary>
        private bool EnableSlibFunction_sub()
        {
            SetAllProgress();

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Enable_Slib_Wait_Info"));

            Thread.Sleep(200);

            // The password comes from m_EnablePassword, not from the text box validated in
            // EnableSlibParameterCheck, and is parsed as hex.
            uint passwordVal = ShareParameter.StringToUInt32(m_EnablePassword, 16);

            // The sector fields are narrowed to ushort, so only their low 16 bits are passed. For
            // example, 65537 would arrive as 1.
            byte returnVal = m_CLinkInterface.ATLINKSetTargetEnableSlib(passwordVal, (ushort)m_SlibStartSector, 
                                                                        (ushort)m_SlibStartDataSector, (ushort)m_SlibEndSector);

            SetFinishedProgress();

            // Any result other than ATLINKLIB.SUCCESS counts as failure. The code itself is not
            // passed on; the caller only gets false.
            if (returnVal != ATLINKLIB.SUCCESS)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Enable_Slib_failed_Info"));

                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Enable_Slib_succeed_Info"));

                // On success the method pauses another 200 ms after the green message before
                // returning. Failure returns without that pause.
                Thread.Sleep(200);

                return true;
            }
        }

        /// <summary>
        /// Follows the same progress, message and pause sequence as EnableSlibFunction_sub, but
        /// chooses between two link commands by mode.
        /// </summary>
        private bool EnableSlibFunction_sub_MCU_TypeEflash()
        {
            SetAllProgress();

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Enable_Slib_Wait_Info"));

            Thread.Sleep(200);

            uint passwordVal = ShareParameter.StringToUInt32(m_EnablePassword, 16);
            // Sys slib takes only the password and the start data sector. When IsSysAPMode() is
            // false or m_SlibPos is not 1, the regular three-sector call is used instead.
            byte returnVal = 0;

            // sys slib
            if (IsSysAPMode() && m_SlibPos == 1) // sys slib
            {
                // enable sys slib
                returnVal = m_CLinkInterface.EnableSysSlib_Target(passwordVal, (ushort)m_SlibStartDataSector); //password         
            }
            else
                returnVal = m_CLinkInterface.ATLINKSetTargetEnableSlib(passwordVal, (ushort)m_SlibStartSector,
                                                                (ushort)m_SlibStartDataSector, (ushort)m_SlibEndSector);

            SetFinishedProgress();

            // Result handling matches EnableSlibFunction_sub: anything but SUCCESS gives red text
            // and false.
            if (returnVal != ATLINKLIB.SUCCESS)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Enable_Slib_failed_Info"));

                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Enable_Slib_succeed_Info"));

                Thread.Sleep(200);

                return true;
            }
        }
        #endregion

        #region private bool MultiFileDownloadInSlibCheck()
        // 检测文件是否与slib区域冲突
        private bool MultiFileDownloadInSlibCheck()
        {
            // FlashSectorSize is cast to uint only for GetSlibBeginSector. GetNecessarySectorIndex
            // below receives the uncast value.
            uint sectorSize = (uint)ShareParameter.FlashSectorSize;
            // Combo index 0 maps to this absolute sector when the slib position combo is on its
            // first entry.
            int slibBeginSector = ShareParameter.GetSlibBeginSector(ShareParameter.AT32DeviceSerial, sectorSize);

            // 需要被操作的扇区
            int[] fileSectors = null;

            // 实际的slib开始扇区和结束扇区
            int beginSector = 0;
            int endSector = 0;

            // Each entry in listFileInfo is checked, and an empty list returns true. The first
            // conflicting sector stops the scan with a message naming that file's LoadFileType.
            for (int i = 0; i < ShareParameter.listFileInfo.Count; i++)
            {
                fileSectors = null;
                // 返回选中文件中的需要操作的sector的位置

                fileSectors = ShareParameter.GetNecessarySectorIndex(
                                            ShareParameter.listFileInfo[i],
                                            ShareParameter.FlashSectorSize,
                                            ShareParameter.ATCHIP_OTP3_ADDRESS,
                                            ShareParameter.ATCHIP_OTP3_SIZE);

                // 计算实际slib开始扇区和结束扇区
                if (comboBox_SlibPosInMCU.SelectedIndex == 0)
                {
                    // Combo indices become absolute sectors. With slibBeginSector 10, start index
                    // 2 and end index 5 give the inclusive range 12..15. These bounds do not
                    // depend on i, so every pass yields the same range.
                    beginSector = comboBox_StartSector.SelectedIndex + slibBeginSector;
                    endSector = comboBox_EndSector.SelectedIndex + slibBeginSector;
                }
                else
                {
                    // Any other slib position uses a fixed base of 16384, so start index 0 maps to
                    // sector 16384 and end index 3 maps to 16387.
                    beginSector = comboBox_StartSector.SelectedIndex + 16384;
                    endSector = comboBox_EndSector.SelectedIndex + 16384;
                }
                    

                // Both ends are inclusive, so a file sector equal to beginSector or endSector is a
                // conflict.
                for (int j = 0; j < fileSectors.Length; j++)
                {
                    // 判断该文件是否与slib区域冲突
                    if ((fileSectors[j] >= beginSector) && (fileSectors[j] <= endSector))
                    {
                        MessageBox.Show(ShareParameter.listFileInfo[i].LoadFileType + " " + CInfoStringName.GetInfoString("Info_Slib_OperateSector_InSlib")
                            , CInfoStringName.GetInfoString("Messagebox_Error_Info")
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Error);

                        return false;
                    }

                }
            }

            return true;

        }

        // 检测SN地址  是否与slib区域冲突
        private bool SNAddressInSlibCheck()
        {
            // Without the SN write option there is no SN address to test, so the check passes at
            // once.
            if (!m_WriteSNFlag)
                return true;

            uint sectorSize = (uint)ShareParameter.FlashSectorSize;
            int slibBeginSector = ShareParameter.GetSlibBeginSector(ShareParameter.AT32DeviceSerial, sectorSize);

            // 实际的slib开始扇区和结束扇区
            int beginSector = 0;
            int endSector = 0;

            // 计算实际slib开始扇区和结束扇区
            if (comboBox_SlibPosInMCU.SelectedIndex == 0)
            {
                // Uses the same index-to-sector mapping as MultiFileDownloadInSlibCheck: base
                // slibBeginSector for position 0, 16384 otherwise.
                beginSector = comboBox_StartSector.SelectedIndex + slibBeginSector;
                endSector = comboBox_EndSector.SelectedIndex + slibBeginSector;
            }
            else
            {
                beginSector = comboBox_StartSector.SelectedIndex + 16384;
                endSector = comboBox_EndSector.SelectedIndex + 16384;
            }

           
            // 返回SN地址的位置
            uint beginAddress = uint.Parse(m_SNAddress, System.Globalization.NumberStyles.HexNumber);
            // m_SNAddress is parsed as plain hex by uint.Parse, which throws on text that is not
            // hex. The SN spans four bytes, so its last byte is begin + 3; for example, 0x08000FFE
            // runs to 0x08001001.
            uint endAddress = beginAddress + 4 - 1;
            // The sector holding the first SN byte is tested first, against the same inclusive
            // range.
            Int32 snAddressSector = ShareParameter.FlashGetSectorIndex(beginAddress, ShareParameter.FlashSectorSize, ShareParameter.ATCHIP_OTP3_ADDRESS, ShareParameter.ATCHIP_OTP3_SIZE);
            
            // 判断SN地址是否与slib区域冲突
            if ((snAddressSector >= beginSector) && (snAddressSector <= endSector))
            {
                MessageBox.Show(cbox_writeSN.Text + " " + labeladdr1.Text + " " + CInfoStringName.GetInfoString("Info_Slib_OperateSector_InSlib")
               , CInfoStringName.GetInfoString("Messagebox_Error_Info")
               , MessageBoxButtons.OK
               , MessageBoxIcon.Error);

                return false;
            }

            // The last byte is tested as well, because the four bytes can cross into the next
            // sector when they start near a sector's end. If either sector lies in the range, the
            // check fails.
            snAddressSector = ShareParameter.FlashGetSectorIndex(endAddress, ShareParameter.FlashSectorSize, ShareParameter.ATCHIP_OTP3_ADDRESS, ShareParameter.ATCHIP_OTP3_SIZE);

            if ((snAddressSector >= beginSector) && (snAddressSector <= endSector))
            {
                MessageBox.Show(cbox_writeSN.Text + " " + labeladdr1.Text + " " + CInfoStringName.GetInfoString("Info_Slib_OperateSector_InSlib")
               , CInfoStringName.GetInfoString("Messagebox_Error_Info")
               , MessageBoxButtons.OK
               , MessageBoxIcon.Error);

                return false;
            }

            return true;
        }
        #endregion

        #region private void comboBox_SlibPosInMCU_SelectionChangeCommitted(object sender, EventArgs e)

        /// <summary>
        /// Runs when the user commits a new slib position. Index 0 redraws the regular slib status,
        /// passing four 2s for F415 and WB415 and four 0s for every other serial. Any other index
        /// redraws the sys slib status.
        /// </summary>
        private void comboBox_SlibPosInMCU_SelectionChangeCommitted(object sender, EventArgs e)
        {
            MCUSERIALS devserial = ShareParameter.AT32DeviceSerial;

            if (comboBox_SlibPosInMCU.SelectedIndex == 0)
            {
                if (devserial == MCUSERIALS.AT32F415 || devserial == MCUSERIALS.AT32WB415)
                {
                    SlibStatusDisplay_MCU_TypeEflash(devserial, 2, 2, 2, 2);
                }
                else
                {
                    SlibStatusDisplay_MCU_TypeEflash(devserial, 0, 0, 0, 0);
                }
            }
            else
            {
                SysSlibStatusDisplay(devserial, 1);
            }
        }
        #endregion

        #region public bool IsUseSPIMEncryption()
        // 是否是SPIM加密
        public bool IsUseSPIMEncryption()
        {
            // inSPIMFlag is a field, reset first so a true from an earlier call does not carry
            // over. It stays set even when this method returns false.
            inSPIMFlag = false;

            for (int i = 0; i < ShareParameter.listFileInfo.Count; i++)
            {
                // A file counts when every bit of FILE_POS_IN_SPIM_FLASH is set in its
                // FileInMemoPos. The first match ends the loop.
                if ((ShareParameter.listFileInfo[i].FileInMemoPos & ShareParameter.FILE_POS_IN_SPIM_FLASH) == ShareParameter.FILE_POS_IN_SPIM_FLASH)
                {
                    inSPIMFlag = true;
                    break;
                }
            }

            // if has sn bit
            if (m_WriteSNFlag)
            {
                // The SN address here comes from textBox_SNAddr parsed as hex, not from
                // m_SNAddress.
                uint snaddressVal = ShareParameter.StringToUInt32(textBox_SNAddr.Text, 16);

                // Only devices with SPIM test the SN address. The window runs from 0x8400000 up to
                // but not including 0x9400000 (0x8400000 + 0x1000000), so 0x93FFFFFF counts and
                // 0x9400000 does not.
                if (ShareParameter.MCUHaveSPIM(ShareParameter.AT32DeviceSerial))
                {
                    // SPIM area
                    if ((snaddressVal >= 0x8400000) && (snaddressVal < (0x8400000 + 0x1000000)))
                    {
                        inSPIMFlag = true;
                    }
                }
            }

            // The result is true only when something targets SPIM and Bank3FLASHDA parses as a
            // nonzero hex value. A value of "0" gives false even when SPIM files are present.
            uint DASectorData = ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16);
            if (inSPIMFlag && (DASectorData != 0))
                return true;
            else
                return false;
        }
        #endregion

        #region public bool IsEnableSlibAndWriteEOPB0()
        /// <summary>
        /// Only F403A, F407, A403A, F435 and F437 can return true. For them, m_HaveSlibFlag,
        /// m_EnableSlibFlag and m_WriteOPTFlag must all be set.
        /// </summary>
        public bool IsEnableSlibAndWriteEOPB0()
        {
            if ((ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F403A)
               && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F407)
               && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32A403A)
               && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F435)
               && (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F437))
                return false;

            if (m_HaveSlibFlag)
            {
                if (m_EnableSlibFlag)
                {
                    if (m_WriteOPTFlag)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region private void comboBox_FAPLevel_MouseHover(object sender, EventArgs e)
        #region comboBox_FAPLevel_MouseHover
        /// <summary>
        /// Shows the tooltip only while index 1 is selected in the FAP level combo. The screen
        /// mouse position is converted to the combo's client coordinates, because that overload of
        /// Show places the tip relative to the given control.
        /// </summary>
        private void comboBox_FAPLevel_MouseHover(object sender, EventArgs e)
        {
            System.Drawing.Point pt = comboBox_FAPLevel.PointToClient(System.Windows.Forms.Control.MousePosition);
            if (comboBox_FAPLevel.SelectedIndex == 1)
            {
                toolTip1.Show(CInfoStringName.GetInfoString("Senior_Protection_Info"), comboBox_FAPLevel, new Point(pt.X, pt.Y));
                toolTip1.Active = true;
            }
        }
        #endregion

        #region comboBox_FAPLevel_MouseLeave
        /// <summary>
        /// Leaving the combo hides the tooltip shown on hover.
        /// </summary>
        private void comboBox_FAPLevel_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.Hide(comboBox_FAPLevel);
        }
        #endregion

        #region comboBox_FAPLevel_MouseClick
        /// <summary>
        /// A click also hides the tooltip, so it does not stay over the combo while the user picks
        /// a level.
        /// </summary>
        private void comboBox_FAPLevel_MouseClick(object sender, MouseEventArgs e)
        {
            toolTip1.Hide(comboBox_FAPLevel);
        }
        #endregion
        #endregion

        #region private bool BLEEraseOperation()
        /// <summary>
        /// Cancel is tested before any progress change, so a cancelled run shows the cancel info
        /// and returns false without erasing.
        /// </summary>
        private bool BLEEraseOperation()
        {
            // 点击了取消按钮
            if (m_CancelFlag)
            {
                OperationCancelInfo();
                return false;
            }

            // 所有进度设置为完成状态
            SetAllProgress();

            // m_EraseBLEFlag selects whole-space, code-space or sector erase. Any other value
            // returns true without erasing anything.
            if (m_EraseBLEFlag == (int)BLE_ERASE_TYPE.BLE_ERASE_ALLSPACE)
            {
                return BLEEraseAllSpace();
            }
            else if (m_EraseBLEFlag == (int)BLE_ERASE_TYPE.BLE_ERASE_CODESPACE)
            {
                return BLEEraseCodeSpace();
            }
            else if (m_EraseBLEFlag == (int)BLE_ERASE_TYPE.BLE_ERASE_SECTORERASE)
            {
                return BLESectorEraseOperation();
            }

            return true;
        }

        private bool BLEEraseAllSpace()
        {
            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Wait_Info"));

            // A nonzero EraseFlash result means failure. The status line turns red,
            // SetPersentProgress runs, and a warning box repeats the same text before false is
            // returned.
            if (EraseFlash((int)ERASE_TYPE.ERASE_BLE_ALLSPACE) != 0)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Failed_Info"));
                SetPersentProgress();

                MessageBox.Show(CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Failed_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("BLE_AllSpace_Erase_Info"));

                return true;
            }
        }

        /// <summary>
        /// Follows the same flow as BLEEraseAllSpace, but with the code-space erase type and its
        /// own message keys.
        /// </summary>
        private bool BLEEraseCodeSpace()
        {
            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Wait_Info"));

            if (EraseFlash((int)ERASE_TYPE.ERASE_BLE_CODESPACE) != 0)
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Failed_Info"));
                SetPersentProgress();

                MessageBox.Show(CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Failed_Info"),
                    CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("BLE_CodeSpace_Erase_Info"));

                return true;
            }
        }
        #endregion

        #region private void cbox_writeMac_CheckedChanged(object sender, EventArgs e)
        /// <summary>
        /// One checkbox drives the enabled state of every MAC-related label and text box and of the
        /// auto-increase box, and all of them get the same value.
        /// </summary>
        private void cbox_writeMac_CheckedChanged(object sender, EventArgs e)
        {
            if (cbox_writeMac.Checked)
            {
                labelWriteAddr.Enabled = true;
                labelHex.Enabled = true;
                textBox_MacAddr.Enabled = true;

                labelDeviceAddr.Enabled = true;
                textBox_Mac1.Enabled = true;
                textBox_Mac2.Enabled = true;
                textBox_Mac3.Enabled = true;
                textBox_Mac4.Enabled = true;
                textBox_Mac5.Enabled = true;
                textBox_Mac6.Enabled = true;

                label1.Enabled = true;
                label2.Enabled = true;
                label3.Enabled = true;
                label4.Enabled = true;
                label5.Enabled = true;
                
                cbox_AutoIncrease.Enabled = true;
            }
            else
            {
                labelWriteAddr.Enabled = false;
                labelHex.Enabled = false;
                textBox_MacAddr.Enabled = false;

                labelDeviceAddr.Enabled = false;
                textBox_Mac1.Enabled = false;
                textBox_Mac2.Enabled = false;
                textBox_Mac3.Enabled = false;
                textBox_Mac4.Enabled = false;
                textBox_Mac5.Enabled = false;
                textBox_Mac6.Enabled = false;

                label1.Enabled = false;
                label2.Enabled = false;
                label3.Enabled = false;
                label4.Enabled = false;
                label5.Enabled = false;

                cbox_AutoIncrease.Enabled = false;
            }

            // After the controls change, the download position flag, the erase type and the option
            // enables are recomputed, whether the box was checked or cleared.
            UpdateDownloadPositionFlag();
            EraseTypeSet();

            OptionsEnableControl();
        }
        #endregion

        #region protected override void Dispose(bool disposing)
        /// <summary>
        /// Disposes the designer components container only when disposing is true and it exists,
        /// then always calls the base Form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
