#region
//  - using directives
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Xml;
#endregion

namespace MivoNia
{
    public partial class DownLoadForm : Form
    {
        /// <summary>
        /// Erases the main flash region (EraseFlash argument 0) after a protection check. It
        /// returns false with a red status and a warning box when the first flag from
        /// HasBeenEraseWriteProtect is set or when EraseFlash returns non-zero. Otherwise it
        /// returns true with a green status. AllEraseOperation calls it when inFlashFlag is set.
        /// </summary>
        private bool FlashAllErase()
        {
            //---------erase flash---
            bool PERLKey = false;
            bool ProtectKey = false;

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Flash_Erase_Wait_Info"));

            // HasBeenEraseWriteProtect fills both flags through out parameters. This method acts
            // only on the first one (PERLKey), whereas SPIMAllErase and SysMemoryAllErase act only
            // on the second (ProtectKey).
            m_CLinkInterface.HasBeenEraseWriteProtect(out PERLKey, out ProtectKey);
            if (PERLKey == true)
            {
                // The timestamped line goes to the result log through ShowResultEvent5, and the
                // same text is shown in red in the status label before the modal warning. The two
                // trailing line breaks leave a blank line in the log after a failed step.
                String sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Erase_Addr_Protected") + "\r\n\r\n";
                ShowResultEvent5(sText);

                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Erase_Addr_Protected"));
                SetPersentProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("Erase_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            else if (0 != EraseFlash(0))
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Flash_Erase_Failed_Info"));
                SetPersentProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("Flash_Erase_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("Flash_Erase_Info"));
            }
            return true;
        }

        /// <summary>
        /// Runs the same sequence as FlashAllErase for region 1 with the ExtFlash status strings.
        /// The blocking condition here is the second protection flag (ProtectKey), not PERLKey.
        /// </summary>
        private bool SPIMAllErase()
        {
            //---------erase flash---
            bool PERLKey = false;
            bool ProtectKey = false;

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("ExtFlash_Erase_Wait_Info"));

            m_CLinkInterface.HasBeenEraseWriteProtect(out PERLKey, out ProtectKey);
            if (ProtectKey == true)
            {
                String sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Erase_Addr_Protected") + "\r\n\r\n";
                ShowResultEvent5(sText);

                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Erase_Addr_Protected"));
                SetPersentProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("Erase_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            else if (0 != EraseFlash(1))
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("ExtFlash_Erase_Failed_Info"));
                SetPersentProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("ExtFlash_Erase_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("ExtFlash_Erase_Info"));
            }
            return true;
        }
        /// <summary>
        /// Runs the same sequence for region 2 with the SysMemo status strings. Like SPIMAllErase,
        /// it is blocked by ProtectKey.
        /// </summary>
        private bool SysMemoryAllErase()
        {
            //---------erase flash---
            bool PERLKey = false;
            bool ProtectKey = false;

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("SysMemo_Erase_Wait_Info"));


            m_CLinkInterface.HasBeenEraseWriteProtect(out PERLKey, out ProtectKey);
            if (ProtectKey == true)
            {
                String sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Erase_Addr_Protected") + "\r\n\r\n";
                ShowResultEvent5(sText);

                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("Erase_Addr_Protected"));
                SetPersentProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("Erase_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            else if (0 != EraseFlash(2))
            {
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(CInfoStringName.GetInfoString("SysMemo_Erase_Failed_Info"));
                SetPersentProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("SysMemo_Erase_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                return false;
            }
            else
            {
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(CInfoStringName.GetInfoString("SysMemo_Erase_Info"));
            }
            return true;
        }
        /// <summary>
        /// Runs the enabled erases in a fixed order: system memory, main flash, SPIM, then QSPI. It
        /// stops at the first erase that returns false. The cancel flag is checked once before
        /// anything starts and again after each successful erase, so a cancel takes effect between
        /// regions, not during one. With no region flag set, it returns true without erasing
        /// anything.
        /// </summary>
        private bool AllEraseOperation()
        {
            // No progress has been set yet at this point, so a cancel here only reports and
            // returns. The later cancel checks also call SetPersentProgress.
            if (m_CancelFlag == true)
            {
                this.OperationCancelInfo();
                return false;
            }

            SetAllProgress();
            if (inSYSFlag)
            {
                // A failed erase returns here without OperationCancelInfo, because the erase
                // method has already set the red status and shown its own warning.
                if (false == this.SysMemoryAllErase())
                   return false;
                if(m_CancelFlag == true)
                {
                    this.OperationCancelInfo();
                    SetPersentProgress();
                    return false;
                }
            }
            if (inFlashFlag)
            {
                if (false == this.FlashAllErase())
                    return false;
                if(m_CancelFlag == true)
                {
                    this.OperationCancelInfo();
                    SetPersentProgress();
                    return false;
                }
            }
            if (inSPIMFlag)
            {
                if (false == this.SPIMAllErase())
                    return false;
                if(m_CancelFlag == true)
                {
                    this.OperationCancelInfo();
                    SetPersentProgress();
                    return false;
                }
            }
            if (inQSPIFlag)
            {
                if (false == this.QSPIAllErase())
                    return false;
                if(m_CancelFlag == true)
                {
                    this.OperationCancelInfo();
                    SetPersentProgress();
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Programs each file in ShareParameter.listFileInfo in list order, optionally verifies it,
        /// and then optionally writes a MAC and a CRC. Bits of FileInMemoPos send a file through
        /// the internal download path, the QSPI path, both or neither. _data_buffer and crcValue
        /// are shared by every DownloadToDevice call, so the final CRC step covers whatever all
        /// files left in the buffer. The first failure, protection hit or cancel returns false at
        /// once, and later files are left unprogrammed.
        /// </summary>
        private bool MultiFileDownloadOperation()
        {
            // crcValue stays 0 unless DownloadToDevice changes it through the ref parameter. The
            // CRC step at the end runs only when it is non-zero.
            UInt32 crcValue = 0;
            // The buffer is sized to the WB415 BLE flash size and pre-filled with 0xFF. Bytes that
            // no file writes into therefore keep 0xFF when the CRC is computed at the end.
            byte[] _data_buffer = new byte[ShareParameter.AT32_WB415_BLE_FLASH_SIZE];
            int result = 0;

            for (int i = 0; i < _data_buffer.Length; i++) _data_buffer[i] = 0xFF;

            for (int FileNo = 0; FileNo < ShareParameter.listFileInfo.Count; FileNo++)
            {
                FileInfo fileInfo = ShareParameter.listFileInfo[FileNo];
                String sText = String.Empty;

                bool Verify_result = false;

                // By De Morgan, this is true when any of bits 0x01, 0x02, 0x04 or 0x08 is set,
                // which is the same as (FileInMemoPos & 0x0F) != 0. Example: 0x10 skips this block
                // and takes only the QSPI block below; 0x12 runs both; 0x00 runs neither and goes
                // straight to the verify step.
                if (!((fileInfo.FileInMemoPos & 0x01) != 0x01 && (fileInfo.FileInMemoPos & 0x02) != 0x02 && (fileInfo.FileInMemoPos & 0x04) != 0x04)
                    || (fileInfo.FileInMemoPos & 0x08) == 0x08)               
                {
                    if (m_CancelFlag == true)
                    {
                        OperationCancelInfo();
                        return false;
                    }

                    // The progress call depends on link type. Type 0 calls SetPersentProgress
                    // before programming and any other type calls SetAllProgress. Type 1 later
                    // calls SetFinishedProgress on success or SetPersentProgress on failure.
                    if (m_CLinkInterface.GetLinkType() == 0)
                        SetPersentProgress();
                    else
                        SetAllProgress();

                    // Bit 0x02 enables bank 3 before the protection check and download, so both
                    // see that configuration. The call passes the remap value, the type, the
                    // external flash size and the Bank3FLASHDA string converted with radix 16.
                    if ((fileInfo.FileInMemoPos & 0x02) == 0x02)
                    {
                        m_CLinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap, (byte)ShareParameter.Bank3Type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
                    }

                    // This overload takes the file itself, so protection is checked per file. A
                    // hit aborts the whole run, including the files later in the list.
                    if (m_CLinkInterface.HasBeenEraseWriteProtect(fileInfo) == true)
                    {
                        sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("Download_Addr_Protected") + "\r\n\r\n";
                        ShowResultEvent5(sText);

                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Download_Addr_Protected"));
                        if (m_CLinkInterface.GetLinkType() == 1)
                            SetPersentProgress();
                        MessageBox.Show(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Download_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        return false;
                    }
                    if (m_CancelFlag == true)
                    {
                        OperationCancelInfo();
                        return false;
                    }

                    SetOprationInfoColor(Color.Black);
                    SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Download_Programming_Info"));
                    sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("Download_Programming_Info") + "\r\n";
                    ShowResultEvent5(sText);

                    // DownloadToDevice receives the shared buffer and crcValue by reference. A
                    // result of 0 means success, 0xA1 is handled as a cancel, and any other value
                    // is a download failure.
                    result = m_CLinkInterface.DownloadToDevice(fileInfo, ShareParameter.AT32DeviceSerial, _data_buffer, ref crcValue);
                    if (result == 0)
                    {
                        sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("Download_Success_Info") + "\r\n";
                        ShowResultEvent5(sText);
                        SetOprationInfoColor(Color.Green);
                        SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Download_Success_Info"));
                        if (m_CLinkInterface.GetLinkType() == 1)
                            SetFinishedProgress();
                    }
                    else
                    {
                        // A 0xA1 result is reported through OperationCancelInfo, without the
                        // failure log line or message box.
                        if (result == 0xA1)
                        {
                            this.OperationCancelInfo();
                            return false;
                        }
                        sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("Download_Failed_Info") + "\r\n\r\n";
                        ShowResultEvent5(sText);

                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Download_Failed_Info"));
                        if (m_CLinkInterface.GetLinkType() == 1)
                            SetPersentProgress();
                        MessageBox.Show(fileInfo.FilePath + " " + CInfoStringName.GetInfoString("Download_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                        return false;
                    }
                    // This second cancel check comes after a successful download, so a cancel
                    // takes effect before the QSPI step or the next file.
                    if (m_CancelFlag == true)
                    {
                        OperationCancelInfo();
                        return false;
                    }

                }
                //-------------qspi-----------------
                if ((fileInfo.FileInMemoPos & 0x10) == 0x10)
                {

                    // Bit 0x10 sends the file to QSPI_DownloadToDevice, which is not given the
                    // shared buffer or crcValue. The cancel check is repeated right after the
                    // progress update below.
                    if (m_CancelFlag == true)
                    {
                        OperationCancelInfo();
                        return false;
                    }

                    if (m_CLinkInterface.GetLinkType() == 0)
                        SetPersentProgress();
                    else
                        SetAllProgress();

                    if (m_CancelFlag == true)
                    {
                        OperationCancelInfo();
                        return false; ;
                    }

                    SetOprationInfoColor(Color.Black);
                    SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("QSPI_Download_Programming_Info"));
                    sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("QSPI_Download_Programming_Info") + "\r\n";
                    ShowResultEvent5(sText);

                    // This uses the same result convention as the internal download: 0 is success,
                    // 0xA1 is cancel and anything else is failure.
                    result = m_CLinkInterface.QSPI_DownloadToDevice(fileInfo, ShareParameter.AT32DeviceSerial);
                    if (result == 0)
                    {
                        sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("QSPI_Download_Success_Info") + "\r\n";
                        ShowResultEvent5(sText);
                        SetOprationInfoColor(Color.Green);
                        SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("QSPI_Download_Success_Info"));

                        if (m_CLinkInterface.GetLinkType() == 1)
                            SetFinishedProgress();
                    }
                    else
                    {
                        if (result == 0xA1)
                        {
                            this.OperationCancelInfo();
                            return false;
                        }
                        sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("QSPI_Download_Failed_Info") + "\r\n\r\n";
                        ShowResultEvent5(sText);

                        SetOprationInfoColor(Color.Red);
                        SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("QSPI_Download_Failed_Info"));
                        if (m_CLinkInterface.GetLinkType() == 1)
                            SetPersentProgress();
                        MessageBox.Show(fileInfo.FilePath + " " + CInfoStringName.GetInfoString("QSPI_Download_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);

                        return false;
                    }

                    if (m_CancelFlag == true)
                    {
                        OperationCancelInfo();
                        return false;
                    }
                }

                // Verification runs only for link type 0, or for type 1 when IsAT32F403BMCU() is
                // true. In every other case, and whenever m_VerifyFlag is off, a blank line is
                // written to the log to separate files.
                if (m_VerifyFlag == true)
                {
                    if (m_CLinkInterface.GetLinkType() == 0 ||
                        (m_CLinkInterface.GetLinkType() == 1 && IsAT32F403BMCU() == true))
                    {
                        SetPersentProgress();
                        SetOprationInfoColor(Color.Black);
                        SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("ReadMemory_Verify_Info"));

                        // For link type 0 with that MCU, SetTargetState(0) is called before the
                        // memory is read back.
                        if (m_CLinkInterface.GetLinkType() == 0 && IsAT32F403BMCU() == true)
                        {
                            m_CLinkInterface.SetTargetState(0);
                        }
                        sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("ReadMemory_Verify_Info") + "\r\n";
                        ShowResultEvent5(sText);

                        // MultiFileDownloadVerify logs both checksums and sets the status itself,
                        // so this caller adds only the message box. If the cancel flag was set
                        // during verification, cancellation is reported instead of the failure
                        // box.
                        Verify_result = MultiFileDownloadVerify(FileNo);
                        if (Verify_result == false)
                        {
                            if (m_CancelFlag == true)
                            {
                                OperationCancelInfo();
                                return false;
                            }
                            MessageBox.Show(fileInfo.FilePath + " " + CInfoStringName.GetInfoString("Verification_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                            return false;
                        }
                    }
                    else
                    {
                        ShowResultEvent5("\r\n");
                    }
                }
                else
                {
                    ShowResultEvent5("\r\n");
                }
            }

            // The MAC is written once, after all files, and only when m_WriteMacFlag is set and
            // the connection state is one of the two BLE states. On failure,
            // Reset_After_SlibEnable is called before returning false.
            if (m_WriteMacFlag && (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED || ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))   //写MAC地址
             {               
                 {
                    if (!WriteMacOperation())                      //写mac地址
                    {
                        this.Reset_After_SlibEnable();
                        return false;
                    }
                    // The MAC value is split into six bytes, lowest byte first. For a value of
                    // 0x112233445566, macBytes[0] is 0x66 and macBytes[5] is 0x11. The string is
                    // parsed again on each pass through the loop.
                    byte[] macBytes = new byte[6];
                    for (int i = 0; i < 6; i++)
                    {
                        macBytes[5 - i] = (byte)(ShareParameter.StringToUInt64(m_MacValue, 16) >> (8 * (5 - i)));
                   }
                   // The MAC is copied into the shared buffer at m_MacAddress before the CRC step,
                   // so the CRC covers the MAC bytes too. Array.Copy throws if that offset plus 6
                   // runs past the buffer length.
                   Array.Copy(macBytes, 0, _data_buffer, ShareParameter.StringToUInt32(m_MacAddress, 16), 6);
               }
            }

            // The CRC is computed over the whole buffer starting from 0xFFFFFFFF and passed
            // through HigBitToLowBit. It is then sent with DownloadBLECRCValue_ATLink, which
            // follows the same 0 / 0xA1 / other result convention as the downloads.
            if (crcValue != 0x0)
            {
                uint crcRegValue = UInt32.MaxValue;
                m_CLinkInterface.GetCRCCode(_data_buffer, _data_buffer.Length, ref crcRegValue);
                crcRegValue = m_CLinkInterface.HigBitToLowBit(crcRegValue);

                result = m_CLinkInterface.DownloadBLECRCValue_ATLink(1, crcRegValue);
                if(result != 0)
                {
                    if(result == 0xA1)
                    {
                        this.OperationCancelInfo();
                        return false;
                    }
                    String sText = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("BLE_WriteCRC_Failed_Info") + "\r\n\r\n";
                    ShowResultEvent5(sText);

                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("BLE_WriteCRC_Failed_Info"));
                    MessageBox.Show(CInfoStringName.GetInfoString("BLE_WriteCRC_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return false;
                }
            }

   
            return true;
        }

        /// <summary>
        /// Downloads all files with Slib enabled over the JLink connection and optionally writes a
        /// serial number. The order is: protection checks for every file and for the SN address,
        /// optional sector erase, connect, enable Slib, download each file, write the SN, close,
        /// then read back the per-file and SN results. Each download's return value is ignored;
        /// success is judged afterwards by JLinkGetDownloadFileState_ForSlib for each file path.
        /// JLinkDeleteDownloadTempFile is called on every exit after a successful connect.
        /// </summary>
        private bool MultiFileDownloadWriteSNForJLinkSlibOperation()
        {
            //------download Slib FiLe--
            SetAllProgress();

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Download_Programming_Info"));
            String sText = DateTime.Now.ToLongTimeString().ToString() + " :  " + CInfoStringName.GetInfoString("Download_Programming_Info") + "\r\n";
            ShowResultEvent5(sText);

            int FileNo = 0;
            FileInfo fileInfo;
            // This first pass only checks the cancel flag and protection, and nothing is written.
            // A protected file therefore stops the run before any erase or connect.
            for (FileNo = 0; FileNo < ShareParameter.listFileInfo.Count; FileNo++)
            {
                fileInfo = ShareParameter.listFileInfo[FileNo];
                if (m_CancelFlag == true)
                {
                    OperationCancelInfo();
                    return false;
                }

                SetAllProgress();

                SetOprationInfoColor(Color.Black);
                SetOprationInfo(CInfoStringName.GetInfoString("Download_Programming_Info"));
                if (m_CLinkInterface.HasBeenEraseWriteProtect(fileInfo) == true)
                {
                    sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("Download_Addr_Protected") + "\r\n\r\n";
                    ShowResultEvent5(sText);

                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Download_Addr_Protected"));
                    SetFinishedProgress();
                    MessageBox.Show(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Download_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return false;
                }
            }

            //--------------slib write sn number-----------
            if (m_WriteSNFlag == true)
            {
                // The SN address string is converted with radix 16 and checked with the address
                // overload of HasBeenEraseWriteProtect, again before anything is erased.
                if (m_CLinkInterface.HasBeenEraseWriteProtect(ShareParameter.StringToUInt32(m_SNAddress, 16)) == true)
                {
                    sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("SN_Addr_Protected") + "\r\n\r\n";
                    ShowResultEvent5(sText);

                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("SN_Addr_Protected"));
                    SetFinishedProgress();
                    MessageBox.Show(CInfoStringName.GetInfoString("SN_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return false;
                }
            }

            // Only an m_EraseFlag value of 1 erases sectors m_SlibStartSector through
            // m_SlibEndSector using FlashSectorSize. The result of that erase is not checked.
            if (m_EraseFlag == 1)
            {
                //---------1.erase flash------           
                SetOprationInfoColor(Color.Black);
                SetOprationInfo(CInfoStringName.GetInfoString("Slib_Sector_Erase_Wait_Info"));
                m_CLinkInterface.JLinkMainFlashSectorErase(m_SlibStartSector, m_SlibEndSector, ShareParameter.FlashSectorSize);
            }

            SetOprationInfoColor(Color.Black);
            SetOprationInfo(CInfoStringName.GetInfoString("Download_Programming_Info"));

            // A failed connect returns false without a message box and before any temp-file
            // cleanup.
            if (m_CLinkInterface.JLinkConnect(13, 0) == false)
                return false;

            UInt32 SlibInfo = 0x00000000;
            UInt32 SlibInfo2 = 0x00000000;
            if (ShareParameter.MCUHaveAPMode(ShareParameter.AT32DeviceSerial) == true)
            {
                if(0 == this.m_SlibPos)
                {
                    // Packs three fields into one word: the end sector in bits 22–31 (10 bits),
                    // the start data sector in bits 11–21 and the start sector in bits 0–10 (11
                    // bits each). Example: end 5, data 3 and start 2 give (5<<22)|(3<<11)|2 =
                    // 0x01401802. Larger values are silently cut by the masks.
                    SlibInfo = (UInt32)(((this.m_SlibEndSector & 0x3FF) << 22) | ((this.m_SlibStartDataSector & 0x7FF) << 11) | ((this.m_SlibStartSector) & 0x7FF));         //0--main; 1--info;
                    m_CLinkInterface.JLinkEnableSlib(ShareParameter.AT32DeviceSerial, 0, ShareParameter.StringToUInt32(m_EnablePassword, 16), SlibInfo, 0);
                }
                else
                {
                    // When m_SlibPos is non-zero, only the start data sector is passed, and the
                    // second argument is 1 instead of 0.
                    SlibInfo = (UInt32)this.m_SlibStartDataSector;
                    m_CLinkInterface.JLinkEnableSlib(ShareParameter.AT32DeviceSerial, 1, ShareParameter.StringToUInt32(m_EnablePassword, 16), SlibInfo, 0);
                }
            }
            else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437)
            {
                // These two serials use 16-bit fields instead: the end sector in the upper half
                // and the start sector in the lower half, with the data sector in a second word.
                // Example: end 0x20 and start 0x10 give 0x00200010.
                SlibInfo = (UInt32)(((this.m_SlibEndSector & 0xFFFF) << 16) | ((this.m_SlibStartSector) & 0xFFFF));
                SlibInfo2 = (UInt32)(((this.m_SlibStartDataSector & 0xFFFF)));
                m_CLinkInterface.JLinkEnableSlib(ShareParameter.AT32DeviceSerial, 0, ShareParameter.StringToUInt32(m_EnablePassword, 16), SlibInfo, SlibInfo2);
            }
            else
            {
                // All other serials get the same 10/11/11-bit packing as the main-area case above.
                SlibInfo = (UInt32)(((this.m_SlibEndSector & 0x3FF) << 22) | ((this.m_SlibStartDataSector & 0x7FF) << 11) | ((this.m_SlibStartSector) & 0x7FF));         //0--main; 1--info;
                m_CLinkInterface.JLinkEnableSlib(ShareParameter.AT32DeviceSerial, 0, ShareParameter.StringToUInt32(m_EnablePassword, 16), SlibInfo, 0);
            }

            // The cancel flag is checked before each file and once more after the loop. A cancel
            // closes the connection and deletes the temp file before returning.
            for (FileNo = 0; FileNo < ShareParameter.listFileInfo.Count; FileNo++)
            {
                fileInfo = ShareParameter.listFileInfo[FileNo];
                if (m_CancelFlag == true)
                {
                    OperationCancelInfo();
                    m_CLinkInterface.JLinkConnectClose();
                    m_CLinkInterface.JLinkDeleteDownloadTempFile();
                    return false;
                }
                m_CLinkInterface.JLinkDownloadToDevice_ForSlib(fileInfo);
            }
            if (m_CancelFlag == true)
            {
                OperationCancelInfo();
                m_CLinkInterface.JLinkConnectClose();
                m_CLinkInterface.JLinkDeleteDownloadTempFile();
                return false;
            }

            //--------------slib write sn number-----------
            if (m_WriteSNFlag == true)
            {
                // The SN text is written while the connection is still open. Its outcome is read
                // back later with JLinkGetWriteSNState_ForSlib.
                m_CLinkInterface.JLinkWriteSNNumber_ForSlib(m_SNAddress, textBox_SNNum.Text);
            }
            // Results are read after the connection is closed, and the first file reported as
            // failed stops the method. The status is turned green only after every file passes.
            m_CLinkInterface.JLinkConnectClose();
            for (FileNo = 0; FileNo < ShareParameter.listFileInfo.Count; FileNo++)
            {
                fileInfo = ShareParameter.listFileInfo[FileNo];
                if (m_CLinkInterface.JLinkGetDownloadFileState_ForSlib(fileInfo.FilePath) == true)
                {
                    sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("Download_Success_Info") + "\r\n";
                    ShowResultEvent5(sText);
                }
                else
                {
                    sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.FilePath + "] " + CInfoStringName.GetInfoString("Download_Failed_Info") + "\r\n\r\n";
                    ShowResultEvent5(sText);

                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Download_Failed_Info"));
                    SetFinishedProgress();
                    MessageBox.Show(fileInfo.FilePath + " " + CInfoStringName.GetInfoString("Download_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    m_CLinkInterface.JLinkDeleteDownloadTempFile();
                    return false;
                }
            }
            SetOprationInfoColor(Color.Green);
            SetOprationInfo(CInfoStringName.GetInfoString("Download_Success_Info"));

            if (m_WriteSNFlag == true)
            {
                if (m_CLinkInterface.JLinkGetWriteSNState_ForSlib(m_SNAddress, textBox_SNNum.Text) == true)
                {
                    sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("SN_Program_Success_Info") + " " + textBox_SNNum.Text + "->" + m_SNAddress + "\r\n";
                    ShowResultEvent5(sText);

                    SetOprationInfoColor(Color.Green);
                    SetOprationInfo(CInfoStringName.GetInfoString("SN_Program_Success_Info") + " " + textBox_SNNum.Text + "->" + m_SNAddress);

                    // The next SN is the current SN plus the step, both parsed with HexNumber
                    // style and formatted as eight hex digits. For example, "0000000A" with step
                    // "00000002" becomes "0000000C". The text box is advanced before the config
                    // file is checked.
                    ShareParameter.DownloadSNLastNum = ShareParameter.IntParse(textBox_SNNum.Text, System.Globalization.NumberStyles.HexNumber) + ShareParameter.IntParse(textBox_SNStep.Text, System.Globalization.NumberStyles.HexNumber);
                    textBox_SNNum.Text = ShareParameter.DownloadSNLastNum.ToString("X8");
                    // If the config file is missing, the method returns false after the SN has
                    // been programmed and the text box advanced, but without saving
                    // DownloadSNLastNum.
                    if (!File.Exists(ShareParameter.ConfigFilePath))
                    {
                        m_CLinkInterface.JLinkDeleteDownloadTempFile();
                        return false;
                    }
                    // The new value is stored under Configuration/DownloadSNLastNum in the config
                    // file, so the next run starts from it.
                    XmlDocument myDoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                    OperateXML.SetXMLNodeInnerText(myDoc, "Configuration/DownloadSNLastNum", textBox_SNNum.Text);
                    OperateXML.SaveXMLDoc(myDoc, ShareParameter.ConfigFilePath);
                }
                else
                {
                    sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("SN_Program_Fail_Info") + " " + textBox_SNNum.Text + "->" + m_SNAddress + "\r\n\r\n";
                    ShowResultEvent5(sText);

                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("SN_Program_Fail_Info"));
                    m_CLinkInterface.JLinkDeleteDownloadTempFile();
                    SetFinishedProgress();
                    MessageBox.Show(CInfoStringName.GetInfoString("SN_Program_Fail_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                    return false;
                }
            }
            m_CLinkInterface.JLinkDeleteDownloadTempFile();

            sText = "\r\n";
            ShowResultEvent5(sText);

            SetFinishedProgress();
            return true;
        }

        /// <summary>
        /// Compares ShareParameter.Memorychecksum, as left by ShowMemeoyInfoForCheck, with the
        /// file's Filechecksum, logs both in hex, and sets a green or red status. It returns false
        /// for an index at or past the end of the list. No message box is shown here; the caller
        /// shows one.
        /// </summary>
        private bool MultiFileDownloadVerify(int fileNo)
        {   
            if (fileNo >= ShareParameter.listFileInfo.Count)
            {
                return false;
            }

            // The field is zeroed before ShowMemeoyInfoForCheck runs, and the comparison below
            // reads whatever that call leaves in this shared field.
            ShareParameter.Memorychecksum = 0;

            FileInfo fileInfo = ShareParameter.listFileInfo[fileNo];
            ShowMemeoyInfoForCheck(fileInfo, null);
            String sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Programming_Checksum_Info") + ": 0x" + ShareParameter.Memorychecksum.ToString("X8") + "\r\n";
            ShowResultEvent5(sText);
            sText = DateTime.Now.ToLongTimeString().ToString() + " :  [" + fileInfo.LoadFileType + "] " + CInfoStringName.GetInfoString("CheckSum_Info") + ": 0x" + fileInfo.Filechecksum.ToString("X8") + "\r\n";
            ShowResultEvent5(sText);
            // Only exact equality passes. On a mismatch, both a verification-failed line and a
            // download-failed line go to the log.
            if (ShareParameter.Memorychecksum == fileInfo.Filechecksum)
            {
                sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Verification_OK_Info") + "\r\n\r\n";
                ShowResultEvent5(sText);

                SetOprationInfoColor(Color.Green);
                SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Verification_OK_Info"));
            }
            else
            {
                sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Verification_Failed_Info") + "\r\n";
                ShowResultEvent5(sText);

                sText = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Download_Failed_Info") + "\r\n\r\n";
                ShowResultEvent5(sText);

                SetOprationInfoColor(Color.Red);
                SetOprationInfo(fileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Verification_Failed_Info"));
                return false;
            }
            return true;
        }

    }
}
