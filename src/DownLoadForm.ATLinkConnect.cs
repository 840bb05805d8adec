/*
 * Connects to a debug probe through ATLINKLIB and m_CLinkInterface, identifies the target MCU and
 * BLE side, and runs flash downloads with checksum verification. btn_Start_Click validates the
 * connection and options, then starts a worker thread. BeginDownloadThread runs one download.
 * BeginButtomFreeDownloadThread repeats downloads, reconnecting through ATLinkConnect and
 * ATLinkGetTargetInfo between them. Verification reads each file part back, optionally re-encrypts
 * it with ShareParameter.ATLinkEncKeyForVerify, and sums per-part checksums into
 * ShareParameter.Memorychecksum, which callers compare with FileInfo.Filechecksum. State is shared
 * through ShareParameter fields and form fields such as m_CancelFlag, m_TargetInfo and
 * m_ATLinkInfo.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Drawing;

namespace MivoNia
{
    public partial class DownLoadForm : Form
    {
        #region FlashDowmload

        /// <summary>
        /// Erases the whole QSPI area. It returns true only when the erase call reports 0, and
        /// reports progress and the result through the operation-info label.
        /// </summary>
        bool QSPIAllErase()
        {
              // A cancel raised before the erase starts skips it entirely, so no partial erase is
              // attempted.
              if (m_CancelFlag)
              {
                  OperationCancelInfo();
                  return false;
              }

              SetOprationInfoColor(Color.Black);
              SetOprationInfo(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Wait_Info"));
              // Any nonzero code from EraseFlash counts as failure. The argument is passed through
              // unchanged.
              int result = EraseFlash(5);
              if (result != 0)
              {
                  SetOprationInfoColor(Color.Red);
                  SetOprationInfo(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Failed_Info"));
                  SetPersentProgress();
                  // ServiceNotification shows the box even though this may run off the UI thread,
                  // and the call blocks until it is dismissed.
                  MessageBox.Show(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Failed_Info"),
                                      CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                                      MessageBoxButtons.OK,
                                      MessageBoxIcon.Warning,
                                      MessageBoxDefaultButton.Button1,
                                      MessageBoxOptions.ServiceNotification);
                  return false;
              }

              SetOprationInfoColor(Color.Green);
              SetOprationInfo(CInfoStringName.GetInfoString("QSPI_AllSpace_Erase_Info"));
              return true;
         }

        /// <summary>
        /// Verifies one downloaded file from QSPI by rereading it and comparing the summed part
        /// checksums with the file's stored checksum. An out-of-range index returns false without
        /// logging anything.
        /// </summary>
        bool QSPI_DownloadVerify(int fileNo)
        {
            if (fileNo >= ShareParameter.listFileInfo.Count)
            {
                return false;
            }
            string info;
            // This is reset before the read so that a read that stops early leaves a value that
            // cannot be mistaken for a previous file's checksum.
            ShareParameter.Memorychecksum = 0;
            FileInfo tempFileInfo = (FileInfo)ShareParameter.listFileInfo[fileNo];

            QSPI_ShowMemeoyInfoForCheck(tempFileInfo);
            // Both checksums are logged as 8-digit uppercase hex, for example 0x0001A2F0, so the
            // two lines can be compared by eye.
            info = DateTime.Now.ToLongTimeString().ToString() + " : "+ CInfoStringName.GetInfoString("Programming_Checksum_Info") + ": 0x" + ShareParameter.Memorychecksum.ToString("X8") + "\r\n";
            ShowResultEvent5(info);
            info = DateTime.Now.ToLongTimeString().ToString() + " :  [" + tempFileInfo.LoadFileType + "] "+ CInfoStringName.GetInfoString("CheckSum_Info") + ": 0x" + tempFileInfo.Filechecksum.ToString("X8")+"\r\n";
            ShowResultEvent5(info);

            // QSPI_ShowMemeoyInfoForCheck writes the partial sum on a part mismatch, so a failing
            // part also makes this comparison fail.
            if (ShareParameter.Memorychecksum == tempFileInfo.Filechecksum)
            {
                info = DateTime.Now.ToLongTimeString().ToString()+" : " + CInfoStringName.GetInfoString("Verification_OK_Info") + "\r\n\r\n"; ;
                ShowResultEvent5(info);
                SetOprationInfoColor(Color.Green);
                SetOprationInfo(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Verification_OK_Info"));
                return true;
            }
            else
            {
                info = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Verification_Failed_Info") + "\r\n"; ;
                ShowResultEvent5(info);
                info = DateTime.Now.ToLongTimeString().ToString() + " : " + CInfoStringName.GetInfoString("Download_Failed_Info") + "\r\n\r\n";
                ShowResultEvent5(info);
                SetOprationInfoColor(Color.Red);
                SetOprationInfo(tempFileInfo.LoadFileType + " " + CInfoStringName.GetInfoString("Verification_Failed_Info"));
                return false;
            }

        }

        /// <summary>
        /// Reads back every part of a file from the memory that matches its position flags and
        /// checksums it part by part. The running total is left in ShareParameter.Memorychecksum.
        /// It stops at the first cancel, read error or part mismatch.
        /// </summary>
        void ShowMemeoyInfoForCheck(FileInfo tempFileInfo,string strinfo=null) 
        {
            String strLoadFileType = tempFileInfo.LoadFileType.ToUpper();
            int totalCheckSum = 0;         

            // Bit value 2 of FileInMemoPos enables the bank-3 mapping before any read, using the
            // external flash size and the configured bank-3 address parsed as hex.
            if ((tempFileInfo.FileInMemoPos & 2) == 2)
            {
                m_CLinkInterface.EnableBank3Function((byte)ShareParameter.Bank3Remap,
                    (byte)ShareParameter.Bank3Type,
                    ShareParameter.GetExtFlashSize(),
                    ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
            }


            int totalFileSize = tempFileInfo.FileSize;
            int alreadyReadSize = 0;

            // The parts are read in list order. alreadyReadSize accumulates their sizes and is
            // passed to each read together with totalFileSize.
            for (int fileIndex = 0; fileIndex < tempFileInfo.partInfo.Count; fileIndex++)
            {
                // The buffer starts zero-filled. If neither branch below matches the part's flags
                // and address, no read happens, result stays 0, and these zeros are what gets
                // checksummed.
                byte[] data = new byte[tempFileInfo.partInfo[fileIndex].PartSize];
                byte[] encdata = null;
                UInt32 startAddress = 0;
                byte result = 0;
                startAddress = tempFileInfo.partInfo[fileIndex].PartStartAddress;

                // Main, SPIM, boot and BLE flash parts use the normal read, but only when the
                // part's start address lies outside the QSPI window [ATCHIP_QSPI_START_ADDRESS,
                // ATCHIP_QSPI_END_ADDRESS).
                if (((tempFileInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_MAIN_FLASH) == ShareParameter.FILE_POS_IN_MAIN_FLASH || (tempFileInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_SPIM_FLASH) == ShareParameter.FILE_POS_IN_SPIM_FLASH || (tempFileInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_BOOT_FLASH) == ShareParameter.FILE_POS_IN_BOOT_FLASH || (tempFileInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_BLE_FLASH) == ShareParameter.FILE_POS_IN_BLE_FLASH)
                    && (startAddress < ShareParameter.ATCHIP_QSPI_START_ADDRESS || startAddress >= ShareParameter.ATCHIP_QSPI_END_ADDRESS))
                {
                    result = m_CLinkInterface.ReadMemory(startAddress, tempFileInfo.partInfo[fileIndex].PartSize, data, alreadyReadSize, totalFileSize, ShareParameter.AT32DeviceSerial);
                }

                else if ((tempFileInfo.FileInMemoPos & ShareParameter.FILE_POS_IN_QSPI_FLASH) == ShareParameter.FILE_POS_IN_QSPI_FLASH
                    && (startAddress >= ShareParameter.ATCHIP_QSPI_START_ADDRESS && startAddress < ShareParameter.ATCHIP_QSPI_END_ADDRESS) )
                {
                    // QSPI parts use the QSPI read only when their start address lies inside the
                    // same half-open window.
                    result = m_CLinkInterface.QSPI_ReadMemory(startAddress, tempFileInfo.partInfo[fileIndex].PartSize, data, alreadyReadSize, totalFileSize, ShareParameter.AT32DeviceSerial);
                }
                // Cancel is checked after the read, so a part already in progress completes its
                // read first.
                if (m_CancelFlag)
                {
                    OperationCancelInfo();
                    return;
                }

                // A failed read returns without storing totalCheckSum. Memorychecksum keeps
                // whatever it held, which is 0 when the caller reset it and no part has been
                // summed yet.
                if (result != 0)
                {
                    return;
                }
                alreadyReadSize = alreadyReadSize + tempFileInfo.partInfo[fileIndex].PartSize;


                // Upper-cased type names ending in BENC, HENC or SENC mark encrypted downloads.
                // For these, the plain data read back is encrypted with the verify key so that its
                // checksum can match the checksum recorded for the encrypted file.
                if (strLoadFileType.Substring(strLoadFileType.Length - 4, 4) == "BENC"
                            || strLoadFileType.Substring(strLoadFileType.Length - 4, 4) == "HENC"
                            || strLoadFileType.Substring(strLoadFileType.Length - 4, 4) == "SENC"
                    )
                {
                    encdata = null;
                    Encryption.ByteDataEncryption(tempFileInfo.partInfo[fileIndex].PartSize, ShareParameter.ATLinkEncKeyForVerify, data, ref encdata);
                    // If encryption yields no output, the method returns without updating the
                    // total, so verification then fails or reflects only the earlier parts.
                    if (encdata != null)
                        m_CLinkInterface.MemoryUpdateCheckSum(startAddress.ToString("X8"), tempFileInfo.partInfo[fileIndex].PartSize, encdata);
                    else
                        return;
                }
                else
                {
                    m_CLinkInterface.MemoryUpdateCheckSum(startAddress.ToString("X8"), tempFileInfo.partInfo[fileIndex].PartSize, data);
                }

                // The code treats ShareParameter.Memorychecksum, as set by MemoryUpdateCheckSum,
                // as this part's checksum. For example, parts summing to 0x10 and 0x20 give a
                // total of 0x30.
                totalCheckSum = totalCheckSum + ShareParameter.Memorychecksum;
                // On a part mismatch, only the parts read so far are stored. In the example above,
                // a mismatch on the first part leaves 0x10, which cannot equal a file total of
                // 0x30.
                if (ShareParameter.Memorychecksum != tempFileInfo.partInfo[fileIndex].PartChecksum)
                {
                    ShareParameter.Memorychecksum = totalCheckSum;
                    return;
                }
            }
            ShareParameter.Memorychecksum = totalCheckSum;
        }

        /// <summary>
        /// Does the same read-back and checksum as ShowMemeoyInfoForCheck, but reads every part
        /// through the QSPI read regardless of its position flags or address, and without the
        /// bank-3 setup.
        /// </summary>
        void QSPI_ShowMemeoyInfoForCheck(FileInfo tempFileInfo, string strinfo = null)
        {
            String strLoadFileType = tempFileInfo.LoadFileType.ToUpper();
            int totalCheckSum = 0;

            int totalFileSize = tempFileInfo.FileSize;
            int alreadyReadSize = 0;

            for (int fileIndex = 0; fileIndex < tempFileInfo.partInfo.Count; fileIndex++)
            {
                byte[] data = new byte[tempFileInfo.partInfo[fileIndex].PartSize];
                byte[] encdata = null;
                UInt32 startAddress = 0;
                byte result = 0;
                startAddress = tempFileInfo.partInfo[fileIndex].PartStartAddress;
                // The running offset and the total size are passed to each read, as in the general
                // variant.
                result = m_CLinkInterface.QSPI_ReadMemory(startAddress, tempFileInfo.partInfo[fileIndex].PartSize, data, alreadyReadSize, totalFileSize, ShareParameter.AT32DeviceSerial);
 
                if (m_CancelFlag)
                {
                    OperationCancelInfo();
                    return;
                }

                if (result != 0)
                {
                    return;
                }
                alreadyReadSize = alreadyReadSize + tempFileInfo.partInfo[fileIndex].PartSize;


                // The same BENC/HENC/SENC suffix test selects re-encryption with the verify key
                // before checksumming.
                if (strLoadFileType.Substring(strLoadFileType.Length - 4, 4) == "BENC"
                    || strLoadFileType.Substring(strLoadFileType.Length - 4, 4) == "HENC"
                     || strLoadFileType.Substring(strLoadFileType.Length - 4, 4) == "SENC"
                    )
                {
                    encdata = null;
                    Encryption.ByteDataEncryption(tempFileInfo.partInfo[fileIndex].PartSize, ShareParameter.ATLinkEncKeyForVerify, data, ref encdata);
                    if (encdata != null)
                        m_CLinkInterface.MemoryUpdateCheckSum(startAddress.ToString("X8"), tempFileInfo.partInfo[fileIndex].PartSize, encdata);
                    else
                        return;
                }
                else
                {
                    m_CLinkInterface.MemoryUpdateCheckSum(startAddress.ToString("X8"), tempFileInfo.partInfo[fileIndex].PartSize, data);
                }

                totalCheckSum = totalCheckSum + ShareParameter.Memorychecksum;
                // A mismatch stores the partial total and stops. A mismatch on a later part
                // therefore leaves the sum of all parts up to and including that one.
                if (ShareParameter.Memorychecksum != tempFileInfo.partInfo[fileIndex].PartChecksum)
                {
                    ShareParameter.Memorychecksum = totalCheckSum;
                    return;
                }
            }
            ShareParameter.Memorychecksum = totalCheckSum;
        }
        #endregion

        #region Link

        /// <summary>
        /// Re-initialises the probe library, requires exactly one probe, opens it, and checks that
        /// its application state is 1. It then reads the serial number, firmware version, transport
        /// type and, for some hardware kinds, the analog input. It fills m_ATLinkInfo and marks the
        /// link as LINK_CONNECTED. Any failing step returns false.
        /// </summary>
        bool ATLinkConnect(out string errorInfo)
        {
            m_ATLinkInfo = string.Empty;
            byte deviceCount = 99;
            DeviceNameInfo deviceInfo = new DeviceNameInfo();
            deviceInfo.deviceInfo = new byte[99 * 99];
            string[] deviceStringInfo = new string[99];
            errorInfo = string.Empty;

            // Exit is serialised with m_CLinkInterface.m_mutex, so it cannot tear down the library
            // while another holder of the mutex is using it. Init then runs outside the lock.
            m_CLinkInterface.m_mutex.WaitOne();
            ATLINKLIB.ATLINK_Exit();
            m_CLinkInterface.m_mutex.ReleaseMutex();

            ATLINKLIB.ATLINK_Init();
            ATLINKLIB.ATLINK_GetATLinkDeviceList(out deviceCount, out deviceInfo);
            // With no device, errorInfo gets the localized message. With several devices, the
            // method returns false and errorInfo stays empty.
            if (deviceCount <= 0)
            {
                errorInfo = CInfoStringName.GetInfoString("ATLink_NoDevice_Error_Info");
                return false;
            }
            else if (deviceCount > 1)
            {
                return false;
            }
            // Passing null to ATLINKOpen is relied on here because the single listed device is the
            // one to open.
            bool openResult =  m_CLinkInterface.ATLINKOpen(null);
            if (!openResult)
            {
                 return false;
            }

            m_CLinkInterface.ATLink_SetICPVersion(0x00030020u);
            string SN = string.Empty;
            byte result = m_CLinkInterface.ATLINKGetSerialNumber(out SN);
            if (result != 0) return false;
            //Get APP State
            byte AppState = 0;
            result = m_CLinkInterface.ATLINKGetAppState(out AppState);
            if (result != 0) return false;
            // Only an application state of exactly 1 is accepted. Any other value ends the connect
            // with false.
            if (AppState != 1) return false;

            byte[] FWVersion = new byte[4];
            result = m_CLinkInterface.GetATLINKVersion(FWVersion);
            if (result != 0) return false;

            string hwName = string.Empty;
            // Firmware bytes 0 to 2 form the shown version, for example {2,1,3,…} gives V2.1.3.
            // Byte 3 selects the hardware name. Several codes share a name, and codes 0 to 15 are
            // the only accepted ones: anything else returns false before ShareParameter.ATLinkType
            // is set.
            if (FWVersion[3] == 0)
            { hwName = "AT-Link-EZ"; }
            else if (FWVersion[3] == 1)
            { hwName = "AT-Link"; }
            else if (FWVersion[3] == 2)
            { hwName = "AT-Link-V"; }
            else if (FWVersion[3] == 3)
            { hwName = "AT-Link-Pro"; }
            else if (FWVersion[3] == 4)
            { hwName = "AT-Link-Pro"; }
            else if (FWVersion[3] == 5)
            { hwName = "AT-Link-EZ"; }
            else if (FWVersion[3] == 6)
            { hwName = "AT-Link"; }
            else if (FWVersion[3] == 7)
            { hwName = "AT-Link ISO"; }
            else if (FWVersion[3] == 8)
            { hwName = "AT-Link"; }
            else if (FWVersion[3] == 9)
            { hwName = "AT-Link-EZ"; }
            else if (FWVersion[3] == 10)
            { hwName = "AT-Link Plus"; }
            else if (FWVersion[3] == 11)
            { hwName = "AT-Link-EZ BLE"; }
            else if (FWVersion[3] == 12)
            { hwName = "AT-Link-EZ BLE"; }
            else if (FWVersion[3] == 13)
            { hwName = "ATSLT_WB415"; }
            else if (FWVersion[3] == 15)
            { hwName = "ATSLT_WB415"; }
            else if (FWVersion[3] == 14)
            { hwName = "AT-Link ISO Plus"; }
            else
            {
                return false;
            }
            // The hardware code is stored as ATLinkHWVerison, and ATLinkGetBLEInfo later uses it
            // to decide whether a BLE target can exist.
            ShareParameter.ATLinkType = (ATLinkHWVerison)FWVersion[3];
            string analogNum = string.Empty;
            string ain = string.Empty;
            // Hardware codes 0, 5, 9, 11 and 12 skip the analog input read. For them, ain and
            // ShareParameter.ATLinkAINNumber end up empty.
            if (FWVersion[3] != 0 && FWVersion[3] != 5 && FWVersion[3] != 9 && FWVersion[3] != 11 && FWVersion[3] != 12)
            {
                result = m_CLinkInterface.GetATLINKAIN(out analogNum);
                if (result != 0)
                {
                    return false;
                }
                ain = CInfoStringName.GetInfoString("ATLink_AIN_Info") + ": " + analogNum;
            }

            byte in_IFType = 0;
            string IFTpye = "";
            // Transport type 0 is labelled HID and 1 WinUSB. Other values give no label, and the
            // call's return value is not checked.
            m_CLinkInterface.ATLINK_GetTransType(out in_IFType);
            if(in_IFType == 0)
                IFTpye = "(HID)";
            else if(in_IFType == 1)
                IFTpye = "(WinUSB)";
            else
                IFTpye = "";
            ShareParameter.ATLinkAINNumber = analogNum;
            string versionInfo = CInfoStringName.GetInfoString("ATLink_FWVersion_Info") + ": V" + FWVersion[0] + "." + FWVersion[1] + "." + FWVersion[2];
            // m_ATLinkInfo becomes two lines: the name, version and analog input, then the serial
            // number and transport label.
            m_ATLinkInfo = hwName + "        " + versionInfo + "      " + ain + "\r\n";
            m_ATLinkInfo = m_ATLinkInfo + CInfoStringName.GetInfoString("ATLink_SerialNumber_Info") + ":    " + SN+ "      " + IFTpye;
            ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_CONNECTED;

            return true;
        }

        /// <summary>
        /// Queries the MCU and then the BLE target, upgrades ShareParameter.m_ConnectFlag for each
        /// success, and decides overall success from connectTimes and the in*Flag download areas. A
        /// failure never downgrades the flag.
        /// </summary>
        bool ATLinkGetTargetInfo(int connectTimes)
        {
            SetAllProgress();
            bool MCUResult = false;
            bool BLEResult = false;
            MCUResult = ATLinkGetMCUInfo(connectTimes);
            if (MCUResult)
            {
                ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_MCU_CONNECTED;
            }
            else
                m_TargetInfo = CInfoStringName.GetInfoString("DisConnect_Info");

            // The BLE query always runs, even when the MCU query failed.
            BLEResult = ATLinkGetBLEInfo(connectTimes);

            if (BLEResult)
            {
                // Relies on m_ConnectFlag still holding the MCU state from just above. If the MCU
                // failed, a BLE success gives LINK_BLE_CONNECTED instead.
                if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
                    ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_MCU_BLE_CONNECTED;
                else
                    ShareParameter.m_ConnectFlag = DeviceConnectStatus.LINK_BLE_CONNECTED;
            }

            // The area flags tested below are read only after UpdataSlibFlag runs.
            UpdataSlibFlag();

            // On the first attempt (connectTimes 0), when both MCU areas and BLE are targeted, one
            // success is enough. On later attempts both must succeed. For example, with
            // inFlashFlag and inBLEFlag set, MCU ok and BLE failed, this gives true at 0 and false
            // at 1.
            if ((connectTimes == 0))
            {
                if ((inFlashFlag || inSYSFlag || inSPIMFlag) && inBLEFlag)
                {
                    if (MCUResult || BLEResult)
                        return true;
                    else
                        return false;
                }
                else if (inBLEFlag)
                    return BLEResult;
                else
                    return MCUResult;
            }
            else
            {
                if ((inFlashFlag || inSYSFlag || inSPIMFlag) && inBLEFlag)
                {
                    if (MCUResult && BLEResult)
                        return true;
                    else
                        return false;
                }
                else if (inBLEFlag)
                    return BLEResult;
                else
                    return MCUResult;
            }
        }

        /// <summary>
        /// Connects to the MCU and reads its protection level, chip ID and sub-type. From these it
        /// stores device serial, flash size, sector size and OTP area in ShareParameter, and builds
        /// m_TargetInfo. It may lift read protection when allowed.
        /// </summary>
        bool ATLinkGetMCUInfo(int connectTimes)
        {
            byte result = m_CLinkInterface.SetTargetState(1);
            if (result != 0)
            { return false; }

            //Get MCU Serial
            int mcuTemp = 0;
            // This first UID read discards its result. The later read at 446 is the one that sets
            // the device serial.
            m_CLinkInterface.ReadUIDInfo(out mcuTemp, MCUSERIALS.AT32ErrorMCU2);

            //Get FAP state
            int FAPlevel = 0;
            result = m_CLinkInterface.IsAccessProtected(out FAPlevel, ShareParameter.AT32DeviceSerial);
            if (result != 0)
            {
                return false;
            }
            // For protection levels 1 and 2 on the first attempt, the method reports success
            // immediately without reading the chip ID. ShareParameter.AT32DeviceSerial and the
            // flash fields keep their earlier values.
            if ((FAPlevel == 1) || (FAPlevel == 2))
            {
                if (connectTimes == 0)
                {
                    m_TargetInfo = CInfoStringName.GetInfoString("Device_Connect_Success_Info");
                    return true;
                }
                // On later attempts, a protected chip is refused unless m_DisableFAPFlag allows
                // lifting the protection, which is done for the current AT32DeviceSerial at the
                // detected level.
                if (m_DisableFAPFlag == false)
                {
                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("Read_Protected_Info"));
                    return false;
                }

                SetOprationInfoColor(Color.Black);
                SetOprationInfo(CInfoStringName.GetInfoString("Disable_FAP_Info"));
                bool disResult = m_CLinkInterface.DisableAccessProtection(ShareParameter.AT32DeviceSerial, FAPlevel, string.Empty);
                if (disResult == false)
                {
                    SetOprationInfoColor(Color.Red);
                    SetOprationInfo(CInfoStringName.GetInfoString("Disable_FAP_Failed_Info"));
                    return false;
                }
                else
                    SetOprationInfo(CInfoStringName.GetInfoString("Disable_FAP_Success_Info"));
            }
            else if (FAPlevel == -1)
            {
                return false;
            }

            //Get ChipID
            int ChipIDTemp = 0;
            // The chip ID drives the flash size, part number and sector size below.
            if (m_CLinkInterface.ReadPIDInfo(out ChipIDTemp, MCUSERIALS.AT32ErrorMCU2) == false)
            {
                return false;
            }
            // The size is shown in kilobytes, for example a return of 256 gives "256KB".
            string FlashSizeStr = MainFunctionForm.UpdataFlashSize(ChipIDTemp).ToString() + "KB";
            if (string.IsNullOrEmpty(FlashSizeStr))
            {
                return false;
            }

            MCUSERIALS deviceSerial = MCUSERIALS.AT32ErrorMCU2;
            // The UID read returns the sub-type, which is cast to MCUSERIALS. The part number and
            // boot memory layout depend on both the chip ID and this sub-type.
            if (m_CLinkInterface.ReadUIDInfo(out mcuTemp, MCUSERIALS.AT32ErrorMCU2) == true)//read sub mcu type
            {
                deviceSerial = (MCUSERIALS)mcuTemp;
                string PartNumberStr = MainFunctionForm.UpdataPartNumber(ChipIDTemp, deviceSerial);
                if (string.IsNullOrEmpty(PartNumberStr))
                {
                    return false;
                }

                UInt32 OPTMemoryAddress = 0;
                UInt32 OPTMemorySize = 0;
                ShareParameter.GetBootMemoryInfo(deviceSerial, out OPTMemoryAddress, out OPTMemorySize);

                // The boot memory address and size from GetBootMemoryInfo are stored as the OTP3
                // area for later operations.
                ShareParameter.ATCHIP_OTP3_SIZE = OPTMemorySize; 
                ShareParameter.ATCHIP_OTP3_ADDRESS = OPTMemoryAddress;

                ShareParameter.AT32DeviceSerial = deviceSerial;
                ShareParameter.FlashSize = FlashSizeStr;
                ShareParameter.FlashSectorSize = MainFunctionForm.UpdataFlashSectorSize(ChipIDTemp);
                m_TargetInfo = CInfoStringName.GetInfoString("PartNo_Name_Info") + ":   " + PartNumberStr + "       " + CInfoStringName.GetInfoString("FlashSize_Name_Info") + ": " + FlashSizeStr;
             }
             else
             {
                 return false;
             }
            return true;
        }

        /// <summary>
        /// Connects the BLE target only for hardware types that carry one. On success it loads the
        /// fixed WB415 BLE flash geometry into ShareParameter. A failed connect zeroes that
        /// geometry, and other hardware clears m_BLEInfo; both cases return false.
        /// </summary>
        bool ATLinkGetBLEInfo(int connectTimes)
        {
            if ((ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_PLUS ||
                ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10 ||
                ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_SLT_WB415_V10 ||
                ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_SLT_WB415_V11 ||
                ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_EZ_BLE)
                || ShareParameter.ATLinkType == ATLinkHWVerison.HW_VERSION_EZ_BLE_E)
            {
                if (m_CLinkInterface.ATLINK_Connect_BLETarget())
                {
                    ShareParameter.BLEFlashSectorSize = ShareParameter.AT32_WB415_BLE_SECTOR_SIZE;
                    ShareParameter.BLEFlashSize = ShareParameter.AT32_WB415_BLE_FLASH_SIZE;
                    ShareParameter.BLEFlashAddress = ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS;
                    m_BLEInfo = CInfoStringName.GetInfoString("BLE_ATLink_Connect_Info");
                }
                else
                {
                    ShareParameter.BLEFlashSectorSize = 0;
                    ShareParameter.BLEFlashSize = 0;
                    ShareParameter.BLEFlashAddress = 0;
                    m_BLEInfo = CInfoStringName.GetInfoString("BLE_ATLink_NotConnect_Info");
                    return false;
                }
            }
            else
            {
                m_BLEInfo = string.Empty;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns true as soon as any listed file's upper-cased type ends in HENC, BENC or SENC.
        /// An empty list gives false.
        /// </summary>
        bool DownloadFileHasEncryption()
        {
            int i;
            for (i = 0; i < ShareParameter.listFileInfo.Count; i++)
            {
                FileInfo tempFileInfo = (FileInfo)ShareParameter.listFileInfo[i];
                string LoadFileType = tempFileInfo.LoadFileType.ToUpper();
                if (LoadFileType.Substring(LoadFileType.Length - 4, 4) == "HENC" ||
                    LoadFileType.Substring(LoadFileType.Length - 4, 4) == "BENC"
                     || LoadFileType.Substring(LoadFileType.Length - 4, 4) == "SENC"
                  )
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Before a verified download, checks the verify key when the link is the probe and any
        /// file is encrypted, then stores it for the read-back encryption. Otherwise it returns
        /// true without touching the key.
        /// </summary>
        bool ATLinkDownloadVerifyCheck()
        {
            if (ShareParameter.LinkType == "AT-Link")
            {
                if (DownloadFileHasEncryption())
                {
                    string verifyKey = textBox_KeyForVerify.Text;
                    // A key that fails the IsLettersAndNumbers check is rejected before the length
                    // test.
                    if (!ShareParameter.IsLettersAndNumbers(verifyKey))
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Encryption_Key_Error_Info"),
                                   CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                    MessageBoxButtons.OK,
                                   MessageBoxIcon.Error,
                                    MessageBoxDefaultButton.Button1,
                                   (MessageBoxOptions)0);
                        return false;
                    }

                    // Accepted keys have 6 to 24 characters. For example, "abc12" (5) or a
                    // 25-character key shows the error box and returns false.
                    if (string.IsNullOrEmpty(verifyKey) ||
                       verifyKey.Length < 6 || verifyKey.Length > 24)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Encryption_Key_Error_Info"),
                                   CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                    MessageBoxButtons.OK,
                                   MessageBoxIcon.Error,
                                    MessageBoxDefaultButton.Button1,
                                   (MessageBoxOptions)0);
                        return false;
                    }
                    ShareParameter.ATLinkEncKeyForVerify = verifyKey;
                }
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Runs the pre-download checks in a fixed order, any of which can abort. It then locks the
        /// Start button and launches the download on a separate STA thread, so the UI stays
        /// responsive.
        /// </summary>
        private void btn_Start_Click(object sender, EventArgs e)
        {
            #region ATLink,
            // Relies on DeviceConnectStatus ordering: any value below LINK_MCU_CONNECTED, such as
            // a bare probe connection or a BLE-only one, blocks the download.
            if (ShareParameter.m_ConnectFlag < DeviceConnectStatus.LINK_MCU_CONNECTED)
            {
                SetPersentProgress();
                MessageBox.Show(CInfoStringName.GetInfoString("Device_Target_Disconnected_Info"),
                                      CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                                      MessageBoxButtons.OK,
                                      MessageBoxIcon.Error,
                                      MessageBoxDefaultButton.Button1,
                                      (MessageBoxOptions)0);
                return;
            }
            #endregion

            #region GetDownLoadParameter;UpdateDownloadPositionFlag

            // The parameters and position flags must be refreshed before the checks below, because
            // they read the resulting m_*Flag fields.
            GetDownLoadParam();
            UpdateDownloadPositionFlag();
            #endregion

            #region DisableSlibPasswordCheck,MultiFileDownload,SNAddrValid,MacAddrValid,
            if (m_DisableSlibFlag == true)
            {
                if (DisableSlibPasswordCheck() == false) return;
            }
            if (m_EnableSlibFlag == true)
            {
                if (EnableSlibParameterCheck() == false) return;
            }

            if (MultiFileDownloadCheck() == false) {
                return;
            }

            if (m_WriteSNFlag == true)
            {
                if(SNAddrValid() == false)
                {
                    return;
                }
            }

            // MAC addresses are validated only when a BLE target is connected. With MCU-only
            // states, the MAC check is skipped even if m_WriteMacFlag is set.
            if (m_WriteMacFlag == true && (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED || ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED))
            {
                if (MacAddrValid() == false)
                {
                    return;
                }
            }

            if (m_VerifyFlag == true)
            {
                if(ATLinkDownloadVerifyCheck() == false) return;
            }
            #endregion

            #region Read5KOPTData
            // The cancel flag is cleared here, before the long-running steps, so a cancel from an
            // earlier run does not stop this one.
            m_CancelFlag = false;

            if (m_WriteOPTFlag == true)
            { 
                if (ReadUserSystemDataFromFile_ForDownload(ShareParameter.DownloadUserSystemDataFilePath,
                                                ShareParameter.AT32DeviceSerial,
                                                m_UserSystemData)==false)
                { 
                    return;
                }
            }
            #endregion

            #region FAPCheck
            if (FAPMessageContinue() == false)
            {
                return;
            }

            // Level-2 protection is handled only on devices that have it. Devices where it cannot
            // be disabled first show an extra warning that can abort.
            if (ShareParameter.MCUHaveFAPLevel2(ShareParameter.AT32DeviceSerial))
            {
                if (ShareParameter.MCUFAPLevel2CanNotDisable(ShareParameter.AT32DeviceSerial))
                {
                    if (FAPLevelWarning() ==false) 
                    {
                        return;
                    }
                }

                if (FAPLevelCheck()==false)
                {
                    return;
                }
            }
           

            #endregion

            #region Start
            // m_DownloadFlag stays true until the worker thread finishes and clears it.
            m_DownloadFlag = true;

            btn_Start.Enabled = false;

            // The interface's own cancel flag is reset together with m_CancelFlag, so interface
            // operations do not stop immediately on a stale cancel.
            m_CLinkInterface.SetCancelFlag(false);

           
            ShowResultEvent4();


            CheckForIllegalCrossThreadCalls = false;
            Thread thrDownload = null;
            if (m_BottomFreeFlag)
                thrDownload = new Thread(BeginButtomFreeDownloadThread);
            else
                thrDownload = new Thread(BeginDownloadThread);

            // Copying both cultures makes the worker format values and load localized resources
            // the same way as the UI thread.
            thrDownload.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            thrDownload.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thrDownload.SetApartmentState(ApartmentState.STA);
            thrDownload.Start();
            #endregion
        }

        /// <summary>
        /// Repeats download cycles until cancelled. After each download it polls the probe every
        /// 100 ms. It waits until the target has been seen as disconnected at least once, and then
        /// until enough consecutive successful reconnects have occurred before downloading again.
        /// </summary>
        public void BeginButtomFreeDownloadThread()
        {
            int disConnectTimes = 0;
            int count = 0;
            string sInfo = string.Empty;

            Invoke((MethodInvoker)delegate
            {
                button_close.Enabled = false;
                btn_Cancel.Enabled = true;
            });
            // m_OnlineButtonFree stays true for the whole loop and is cleared only after it ends.
            ShareParameter.m_OnlineButtonFree = true;
            while (true)
            {
                // Cancel is checked before each download and at each poll. The inner break returns
                // here, and this break ends the loop.
                if (m_CancelFlag)
                {
                    break;
                }
                BeginDownload();
                // Resetting disConnectTimes to 0 makes ATLinkGetTargetInfo use its lenient
                // first-attempt rule until a failure is seen.
                disConnectTimes = 0;
                count = 0;
                while (true)
                {
                    if (m_CancelFlag)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                    // Each poll fully disconnects and reconnects the probe, so a removed or
                    // replaced target is detected.
                    m_CLinkInterface.ATLinkDisConnect();
                    bool bResult = ATLinkConnect(out sInfo);
                    if (bResult)
                    {
                        bool bGetInfoResult = ATLinkGetTargetInfo(disConnectTimes);
                        if (!bGetInfoResult)
                        {
                            // Target lookup failing counts as a disconnect and restarts the run of
                            // successful reconnects.
                            disConnectTimes++;
                            count = 0;
                            ShowResultEvent6(m_ATLinkInfo, m_TargetInfo,m_BLEInfo);
                            continue;
                        }
                        ShowResultEvent6(m_ATLinkInfo, m_TargetInfo, m_BLEInfo);
                        // Successes only count after a disconnect, so the board that was just
                        // programmed, still attached, never triggers a second download.
                        if (disConnectTimes > 0)
                        {
                            count++;
                            // The wait time is turned into a number of polls. For example, 2000
                            // gives 2000/100/2 = 10 consecutive successful reconnects before the
                            // next download.
                            UInt32 typeCount = m_ButtomFreeWaitTime / 100 / 2;
                            if (count == typeCount)
                            {
                                ShowResultEvent6(m_ATLinkInfo, m_TargetInfo, m_BLEInfo);
                                break;
                            }
                        }

                    }
                    else
                    {
                        // A failed probe connect also counts as a disconnect and resets the
                        // success count.
                        disConnectTimes++;
                        count = 0;
                        ShowResultEvent6(m_ATLinkInfo, m_TargetInfo, m_BLEInfo);
                    }
                }

            }

            SetPersentProgress();

            // Buttons are restored through Invoke because this runs on the worker thread.
            Invoke((MethodInvoker)delegate
            {
                btn_Start.Enabled = true;
                button_close.Enabled = true;
                btn_Cancel.Enabled = false;
            });
            m_DownloadFlag = false;
            ShareParameter.m_OnlineButtonFree = false;
            // The cancel message is shown only after the loop has exited and the UI has been
            // restored.
            if (m_CancelFlag)
            {
                OperationCancelInfo();
            }
        }

        /// <summary>
        /// Runs a single download on the worker thread. It disables Close and enables Cancel for
        /// its duration, then restores the buttons and clears m_DownloadFlag.
        /// </summary>
        public void BeginDownloadThread()
        {
            Invoke((MethodInvoker)delegate
            {
                button_close.Enabled = false;
                btn_Cancel.Enabled = true;
            });
            BeginDownload();
            Invoke((MethodInvoker)delegate
            {
                btn_Start.Enabled = true;
                button_close.Enabled = true;
                btn_Cancel.Enabled = false;
            });
            m_DownloadFlag = false;
        }
    }
}
