using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace MivoNia
{
    /// <summary>
    /// Every native entry point here uses the Cdecl calling convention, and all but a few return a
    /// one-byte status code. Compare the code against SUCCESS (0), FAILED, CANCELED or the error
    /// codes below. Changing the calling convention or a parameter type on one side only would
    /// corrupt the stack or the arguments.
    /// </summary>
    public static class ATLINKLIB
    {
        /*======================================================================
         * DLL Error Definition  2020-08-29
         * 
         *====================================================================*/
        /*======================================*/
        /* Status code                          */
        /*======================================*/
        /* clear state */
        public const byte SUCCESS = 0;
        /* return fail */
        public const byte FAILED = 160;
        /* return cancel */
        public const byte CANCELED = 161;

        /*======================================*/
        /* Error offset                         */
        /*======================================*/
        public const byte ERROR_OFFSET = 0;
        /// <summary>
        /// Both offsets are zero, so transport and HID error codes reach callers as their raw
        /// values 1 to 8. They do not overlap PROGRAM_ERROR_OFFSET (32) or the codes 33 to 35.
        /// </summary>
        public const byte HID_ERROR_OFFSET = 0;

        /*======================================*/
        /* Error code field definition          */
        /*======================================*/
        /* invalid handle value */
        public const byte TRANS_INVALID_HANDLE_VALUE = 1;
        /* write data fail */
        public const byte TRANS_WRITE_ERROR = 2;
        /* read data fail*/
        public const byte TRANS_READ_ERROR = 3;
        /* read parameters fail */
        public const byte TRANS_READ_PARAMS_ERROR = 4;
        /* hid set return fail */
        public const byte HID_SET_RETURN_ERROR = 5;
        /* hid get return fail */
        public const byte HID_GET_RETURN_ERROR = 6;
        /* Cannot find USB Device */
        public const byte TRANS_HANDLE_NO_DEVICE_ERROR = 7;
        /* init failed */
        public const byte HID_INIT_FAIL_ERROR = 8;

        /*======================================*/
        /* Program error offset                 */
        /*======================================*/
        public const byte PROGRAM_ERROR_OFFSET = 32;

        /*======================================*/
        /* Program error code field   definition*/
        /*======================================*/
        /* input param error */
        public const byte INPUT_PARAMS_ERROR = 33;
        /* memory allocation fail */
        public const byte INPUT_PARAMS_MEMORY_ALLOCATION_ERROR = 34;

        /*======================================*/
        /* DLL Error offset                 */
        /*======================================*/
        public const byte LIB_LOADING_ERROR = 35; /*error loading dynamic library file*/



        /*================================================*/
        /* ATLINKLIB parameters                           */
        /*================================================*/
        /*======================================*/
        /* command value                        */
        /*======================================*/
        public const byte ATLINK_CMD_RESPONSE_FF = 0xFF;
        /// <summary>
        /// The response values sit at the top of the byte range (0xF1 to 0xFF), clear of the status
        /// codes 0 to 35 and 160 to 161.
        /// </summary>
        public const byte ATLINK_CMD_RESPONSE_FE = 0xFE;
        /* the following command value is for BLE */
        public const byte ATLINK_CMD_RESPONSE_F1 = 0xF1;
        /// <summary>
        /// F1 to F3 share the BLE heading above them, so keep any new BLE response values inside
        /// this group.
        /// </summary>
        public const byte ATLINK_CMD_RESPONSE_F2 = 0xF2;
        /// <summary>
        /// Last of the BLE response values.
        /// </summary>
        public const byte ATLINK_CMD_RESPONSE_F3 = 0xF3;

        /*======================================*/
        /* LINK state value                     */
        /*======================================*/
        public const byte LINK_STEP_STATE_LINK_INIT = 0;
        /// <summary>
        /// The link states run contiguously from 0 to 5, with LINK_STEP_STATE_LINK_UNKNOWN as the
        /// highest value. A byte read from GetOfflineStepState outside 0 to 5 matches none of these
        /// names.
        /// </summary>
        public const byte LINK_STEP_STATE_LINK_IDLE = 1;
        /// <summary>
        /// A target is attached and the link is not downloading.
        /// </summary>
        public const byte LINK_STEP_STATE_LINK_CONNECTED_TARGET = 2;
        /// <summary>
        /// An offline download is in progress.
        /// </summary>
        public const byte LINK_STEP_STATE_LINK_DOWNLOADING = 3;
        /// <summary>
        /// The download has finished and the link is waiting for the target to be removed.
        /// </summary>
        public const byte LINK_STEP_STATE_LINK_WAIT_FOR_DISCONNECT = 4;
        /// <summary>
        /// Catch-all state and the highest value in the range.
        /// </summary>
        public const byte LINK_STEP_STATE_LINK_UNKNOWN = 5;

        /*======================================*/
        /* LINK DN TIMES TYPE                    */
        /*======================================*/
        public const byte LINK_DOWNLOADTIMES_SUCCESS = 0; /**< successful download times */
        /// <summary>
        /// Pass one of these three as timesType to ATLINK_GetDownloadTimes.
        /// </summary>
        public const byte LINK_DOWNLOADTIMES_FAILED = 1;  /**< failed download times */
        /// <summary>
        /// The total is requested separately rather than added up here, so read it directly instead
        /// of summing success and failed.
        /// </summary>
        public const byte LINK_DOWNLOADTIMES_TOTAL = 2;  /**< total download times */


        /// <summary>
        /// The status byte compares against SUCCESS. The other calls here take a handle obtained
        /// from ATLINK_Open.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_Init();

        /// <summary>
        /// Returns no status, so a failure during teardown cannot be seen from managed code.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ATLINK_Exit();

        /// <summary>
        /// Both values come back through out parameters. Read num and seriallist only when the
        /// returned status is SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetATLinkDeviceList(out byte num, out DeviceNameInfo seriallist);

        /// <summary>
        /// No CharSet is set, so the char[] is marshalled with the default ANSI conversion. The
        /// returned IntPtr is the handle that every thandle parameter below expects.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ATLINK_Open(char[] serial_number);

        /// <summary>
        /// Releases the handle from ATLINK_Open. Do not pass that IntPtr to any other call
        /// afterwards.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ATLINK_Close(IntPtr thandle);

        /// <summary>
        /// max_len must not exceed serial_number.Length, because the native side writes into the
        /// array up to that length. [Out] copies the characters back after the call.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetSerialNumber(IntPtr thandle,
                                                         [Out, MarshalAs(UnmanagedType.LPArray)] char[] serial_number,
                                                         int max_len);

        /// <summary>
        /// Same buffer rule as GetSerialNumber: max_len must not exceed manufacturer.Length.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetManufacturer(IntPtr thandle,
                                                         [Out, MarshalAs(UnmanagedType.LPArray)] char[] manufacturer,
                                                         int max_len);

        /// <summary>
        /// Same buffer rule as GetSerialNumber: max_len must not exceed product.Length.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetProduct(IntPtr thandle,
                                                    [Out, MarshalAs(UnmanagedType.LPArray)] char[] product,
                                                    int max_len);

        /// <summary>
        /// nonblock is passed as a plain int.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetNonblocking(IntPtr thandle, int nonblock);

        /// <summary>
        /// The state byte is meaningful only when the call returns SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetAppState(IntPtr thandle, out byte state);

        /// <summary>
        /// length must not exceed pVersion.Length, since the native side fills the managed array up
        /// to length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetVersion(IntPtr thandle, int length, byte[] pVersion);

        /// <summary>
        /// keyData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetEncKey(IntPtr thandle, int length, byte[] keyData);

        /// <summary>
        /// pKeyData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetEncKey(IntPtr thandle, int length, byte[] pKeyData);

        /// <summary>
        /// The mode byte is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetRsetMode(IntPtr thandle, out byte mode);

        /// <summary>
        /// mode is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetRsetMode(IntPtr thandle, byte mode);

        /// <summary>
        /// UID must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetLinkUID(IntPtr thandle, int length, byte[] UID);

        /// <summary>
        /// The state byte is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetButtonFreeState(IntPtr thandle, out byte state);

        /// <summary>
        /// state is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetButtonFreeState(IntPtr thandle, byte state);

        /// <summary>
        /// The returned byte compares with the LINK_STEP_STATE_ constants above.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetOfflineStepState(IntPtr thandle, out byte state);

        /// <summary>
        /// speed is returned as an int and is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetSWDSpeed(IntPtr thandle, out int speed);

        /// <summary>
        /// speed is passed as a plain int.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetSWDSpeed(IntPtr thandle, int speed);

        /// <summary>
        /// All three out bytes are filled by one call. Read them only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetStatus_Target(IntPtr thandle, out byte hasTarget, out byte FAPStatus, out byte EPPStatus);

        /// <summary>
        /// No length is passed, so deviceID must already be as large as the native side writes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetDeviceID_Target(IntPtr thandle, byte[] deviceID);

        /**
        * @brief set the device id.
        *
        * Set device ID
        * @param deviceID_UID the device UID
        * @param deviceID_PID the device PID
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetDeviceID_Target(IntPtr thandle, byte deviceID_UID, int deviceID_PID);

        /// <summary>
        /// flashSize is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetFlashSize_Target(IntPtr thandle, out int flashSize);

        /// <summary>
        /// state is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetState_Target(IntPtr thandle, byte state);

        /// <summary>
        /// Reads length bytes starting at address into pData, so pData.Length must be at least
        /// length.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_UPLoad_Target(IntPtr thandle, uint address, int length, byte[] pData);

        /// <summary>
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_ReadUserSystemData_Target(IntPtr thandle, int length, byte[] pData);

        /// <summary>
        /// pData must hold at least length bytes. areaType picks the area being read.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_ReadOTPData_Target(IntPtr thandle, uint address, int length, byte[] pData, byte areaType);

        /// <summary>
        /// Begin/End pair. Main-flash writes through ATLINK_DownLoad_Target belong between this
        /// call and ATLINK_WriteMainFlashEnd_Target.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteMainFlashBegin_Target(IntPtr thandle);

        /// <summary>
        /// Closes the main-flash write sequence opened by WriteMainFlashBegin.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteMainFlashEnd_Target(IntPtr thandle);

        /// <summary>
        /// Begin/End pair for SPIM writes, with the same bracketing as the main-flash pair.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteSPIMBegin_Target(IntPtr thandle);

        /// <summary>
        /// Closes the SPIM write sequence.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteSPIMEnd_Target(IntPtr thandle);

        /// <summary>
        /// Begin/End pair around ATLINK_WriteUserSystemData_Target.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteUserSystemDataBegin_Target(IntPtr thandle);

        /// <summary>
        /// Closes the user system data write sequence.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteUserSystemDataEnd_Target(IntPtr thandle);

        /// <summary>
        /// Begin/End pair around ATLINKDevice_DownloadOTPData_Target.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DownloadOTPDataBegin_Target(IntPtr thandle);

        /// <summary>
        /// Closes the OTP download sequence.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DownloadOTPDataEnd_Target(IntPtr thandle);

        /// <summary>
        /// Writes length bytes from pData to address, so pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DownLoad_Target(IntPtr thandle, uint address, int length, byte[] pData);

        /// <summary>
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteUserSystemData_Target(IntPtr thandle, int length, byte[] pData);

        /// <summary>
        /// This name starts with ATLINKDevice_, unlike its neighbours. The EntryPoint comes from
        /// the method name, so the name must match the export exactly.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINKDevice_DownloadOTPData_Target(IntPtr thandle, uint offsetAddress, int length, byte[] pData, byte areaType);

        /// <summary>
        /// NbSectors is a UInt16, which limits one call to 65535 sectors.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SectorErase_Target(IntPtr thandle, uint address, UInt16 NbSectors);

        /// <summary>
        /// NbBlocks is a UInt16, which limits one call to 65535 blocks.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BlockErase_Target(IntPtr thandle, uint address, UInt16 NbBlocks);

        /// <summary>
        /// Erases bank 1 only.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_Bank1AllErase_Target(IntPtr thandle);

        /// <summary>
        /// Erases bank 2 only.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_Bank2AllErase_Target(IntPtr thandle);

        /// <summary>
        /// Erases the whole main flash.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_MainFlashAllErase_Target(IntPtr thandle);

        /// <summary>
        /// Erases the whole SPIM area.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SPIMAllErase_Target(IntPtr thandle);
        
        /// <summary>
        /// The default Level = 1 is filled in by the C# compiler at each call site. Native callers
        /// do not see it, and changing it only affects code that is recompiled.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_AccessProtect_Target(IntPtr thandle,byte Level = 1);

        /// <summary>
        /// Takes no parameters beyond the handle.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_UnAccessProtect_Target(IntPtr thandle);

        /// <summary>
        /// NbSectors should equal the number of entries used in pSectors, because only the array
        /// pointer crosses the boundary.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_EraseWriteProtect_Target(IntPtr thandle, int NbSectors, int[] pSectors);

        /// <summary>
        /// Takes no parameters beyond the handle.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_UnEraseWriteProtect_Target(IntPtr thandle);

        /// <summary>
        /// lockbank is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_LockFlash_Target(IntPtr thandle, byte lockbank);

        /// <summary>
        /// unlockbank is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_UnLockFlash_Target(IntPtr thandle, byte unlockbank);

        /// <summary>
        /// FlashSize and FlashDA are 32-bit unsigned. remap and FlashType are single bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_EnableSPIM_Target(IntPtr thandle, byte remap, byte FlashType, uint FlashSize, uint FlashDA);

        /// <summary>
        /// Acts on the link itself. The _Target variants below act on the target.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_EncryptionTrans(IntPtr thandle);

        /// <summary>
        /// Acts on the link; its counterpart is ATLINK_EncryptionTrans.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DisEncryptionTrans(IntPtr thandle);

        /// <summary>
        /// Target-side counterpart of ATLINK_EncryptionTrans.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_EncryptionTrans_Target(IntPtr thandle);

        /// <summary>
        /// Target-side counterpart of ATLINK_DisEncryptionTrans.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DisEncryptionTrans_Target(IntPtr thandle);

        /**
        * @brief write data into flash memory.
        * @param IntPtr the ATLink handle.
        * @param codeIndex specify which binary to write
        * @param address the array offset address.
        * @param length the write length.
        * @param  pData the data buffer of writing.
        *
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteMainData_Device(IntPtr thandle, byte codeIndex, uint address, int length, byte[] pData);

        /// <summary>
        /// No address parameter here, unlike WriteMainData. pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteOPTData_Device(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// Extended variant with the same signature as WriteOPTData_Device.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteOPTDataExtend_Device(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_WriteOTPData_Device(IntPtr thandle, byte codeIndex, uint address, int length, byte[] pData);

        /**
        * @brief set OTP lock Parameters.
        * @param IntPtr the ATLink handle.
        * @param codeIndex specify which binary to use
        * @param address the array offset address.
        * @param length the data length.
        * @param  pData the parameter data buffer.
        *
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetOTPLockParameters_Device(IntPtr thandle, byte codeIndex, uint address, int length, byte[] pData);

        /**
        * @brief set OTP Write Parameters.
        * @param IntPtr the ATLink handle.
        * @param codeIndex specify which binary to use
        * @param address the array offset address.
        * @param length the data length.
        * @param  pData the parameter data buffer.
        *
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetOTPWriteParameters_Device(IntPtr thandle, byte codeIndex, uint address, int length, byte[] pData);

        /**
        * @brief read data from flash memory.
        * @param IntPtr the ATLink handle.
        * @param codeIndex specify which binary to upload
        * @param address the array offset address.
        * @param length the read length.
        * @param  pData the data buffer of reading.
        *
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_ReadMainData_Device(IntPtr thandle, byte codeIndex, uint address, int length, byte[] pData);

        /// <summary>
        /// pData must hold at least length bytes for the native side to fill.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_ReadOPTData_Device(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// Extended variant with the same buffer rule.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_ReadOPTDataExtend_Device(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// number is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetCodeNumber(IntPtr thandle, out byte number);

        /// <summary>
        /// number is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetCodeNumber(IntPtr thandle, byte number);

        /// <summary>
        /// The two out bytes form one index pair, binType and binPos.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetDownloadCodeIndex(IntPtr thandle, out byte binType, out byte binPos);

        /// <summary>
        /// Takes the same binType and binPos pair that GetDownloadCodeIndex returns.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetDownloadCodeIndex(IntPtr thandle, byte binType, byte binPos);

        /// <summary>
        /// Identified by the same binType and binPos pair.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DeleteOfflineConfIndex(IntPtr thandle, byte binType, byte binPos);

        /// <summary>
        /// Takes no parameters beyond the handle.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BeginOfflineDownloadCode(IntPtr thandle);

        /// <summary>
        /// The A to D parts share one signature. Each buffer must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetOfflineConfig_Apart(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// Same shape as the A part.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetOfflineConfig_Bpart(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// Same shape as the A part.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetOfflineConfig_Cpart(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// Same shape as the A part.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetOfflineConfig_Dpart(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// The setters mirror the A to D getters. pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetOfflineConfig_Apart(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// Same shape as the A part.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetOfflineConfig_Bpart(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// Same shape as the A part.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetOfflineConfig_Cpart(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /// <summary>
        /// Same shape as the A part.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetOfflineConfig_Dpart(IntPtr thandle, byte codeIndex, int length, byte[] pData);

        /**
        * @brief verify data in flash memory.
        * @param IntPtr the ATLink handle.
        * @param codeIndex specify which binary to verify
        * @param length the data length.
        * @param checkSum the expected checksum.
        *
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_VerifyMainData_Device(IntPtr thandle, byte codeIndex, int length, uint checkSum);

        /// <summary>
        /// The state byte is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetOfflineDNState(IntPtr thandle, out byte state);

        /// <summary>
        /// timesType takes a LINK_DOWNLOADTIMES_ constant. DNTimes is valid only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetDownloadTimes(IntPtr thandle, byte binType, byte binPos, byte timesType, out int DNTimes);
   

        /* Command 19h */
        /**
        * @brief  Reset Factory data
        *
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_FactoryDataReset(IntPtr thandle);

        /// <summary>
        /// Also returns a state byte, valid only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_EnterFWUpdateMode(IntPtr thandle, out byte state);

        /// <summary>
        /// These calls are named as one sequence: enter update mode, Begin, SetCodeRange, FWUpdate
        /// chunks, End, Verify, then FWRun.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_FWUpdateBegin(IntPtr thandle);

        /// <summary>
        /// Declares the address and length range that the following FWUpdate calls write into.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_FWUpdateSetCodeRange(IntPtr thandle, uint address, int length);

        /// <summary>
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_FWUpdate(IntPtr thandle, uint address, int length, byte[] pData);

        /// <summary>
        /// flag is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_FWUpdateEnd(IntPtr thandle, byte flag);

        /// <summary>
        /// checksum is a 32-bit unsigned value.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_FWUpdateVerify(IntPtr thandle, uint checksum);

        /// <summary>
        /// Takes no parameters beyond the handle.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_FWRun(IntPtr thandle);

        /* Command 1Ah */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetTargetStableTime(IntPtr thandle, uint times);

        /// <summary>
        /// times is a 32-bit unsigned value, valid only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetTargetStableTime(IntPtr thandle, out uint times);

        /// <summary>
        /// pLevel is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetVoltageCurrentLevel(IntPtr thandle, out byte pLevel);

        /// <summary>
        /// Level is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetVoltageCurrentLevel(IntPtr thandle, byte Level);

        /// <summary>
        /// level selects the entry to read, and the value returned is 16 bits wide (0 to 65535).
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetVoltageLevelValue(IntPtr thandle, byte level, out UInt16 pValue);

        /// <summary>
        /// Value is 16 bits wide, so anything above 65535 cannot be passed.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetVoltageLevelValue(IntPtr thandle, byte level, UInt16 Value);

        /// <summary>
        /// pState is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetVoltageState(IntPtr thandle, out byte pState);

        /// <summary>
        /// State is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetVoltageState(IntPtr thandle, byte State);

        /// <summary>
        /// value is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetBLESPIRate(IntPtr thandle, out byte value);

        /// <summary>
        /// value is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetBLESPIRate(IntPtr thandle, byte value);

        /// <summary>
        /// value is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetUsartAutoMode(IntPtr thandle, out byte value);

        /// <summary>
        /// value is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetUsartAutoMode(IntPtr thandle, byte value);

        /// <summary>
        /// Five values come back from one call. The four page fields are 16-bit.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetSlibState_Target(IntPtr thandle, out byte pState, out UInt16 pSlibCnt, out UInt16 pSlibSP, out UInt16 pSlibSDP, out UInt16 pSlibEP);

        /// <summary>
        /// The password is passed as a 32-bit unsigned value.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DisableSlib_Target(IntPtr thandle, uint pPassword);

        /// <summary>
        /// SlibSP, SlibSDP and SlibEP are 16-bit page values, in the same form GetSlibState_Target
        /// returns.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_EnableSlib_Target(IntPtr thandle, uint pPassword, UInt16 SlibSP, UInt16 SlibSDP, UInt16 SlibEP);

        /// <summary>
        /// sectorIndex is 16-bit, and the CRC comes back as 32-bit unsigned.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetSectorCRCValue_Target(IntPtr thandle, UInt16 sectorIndex, out uint pCrcValue);

        /// <summary>
        /// Covers sectorNum sectors starting at sectorIndex. Both values are 16-bit.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetCRCValue_Target(IntPtr thandle, UInt16 sectorIndex, UInt16 sectorNum, out uint pCrcValue);
        
        /*
         * Command 2Ah
         */
        /**
        * @brief get current time in seconds.
        *
        * @param ti out time
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetCurrentTimeSeconds(out ulong ti);

        /**
        * @brief get Last ATLink Communication Times
        *
        * @param ti out time in ms
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetLastATLinkCommunicationTimes(IntPtr thandle, out ulong ti);

         /**
         * @brief get Last Target Communication Times
         * @param ti out time in ms
         */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetLastTargetCommunicationTimes(IntPtr thandle, out ulong ti);

        /**
        * @brief get Last BLE Communication Times
        * @param ti out time in ms
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetLastBLECommunicationTimes(IntPtr thandle, out ulong ti);

        /**
        * @brief get Target connection status.
        * @param state out connection status
        *
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetTargetConnectState(IntPtr thandle, out byte state);

        /**
        * @brief get selected offline download type
        * @param pdType out the type for all support offline download type.
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetOfflineDownloadType(IntPtr thandle, out byte pdType);

        /**
        * @brief select the offline download type
        * @param bType used for select which range in selectable ranges
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetOfflineDownloadType(IntPtr thandle, byte bType);

        /**
        * @brief get ISP Uart Bps value.
        * @param puBps out ptr for uart bps value
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetOfflineISPUartBps(IntPtr thandle, out uint puBps);

        /**
        * @brief set ISP Uart Bps value.
        * @param uBps the uart bps value
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetOfflineISPUartBps(IntPtr thandle, uint uBps);

        /**
        * @brief get ISP Auto boot
        * @param pdBootMode out ptr for ISP Auto boot, 0-disable, 1-enable
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetOfflineISPAutoBoot(IntPtr thandle, out byte pdBootMode);

        /**
        * @brief set ISP Auto boot
        * @param bootMode the ISP Auto boot value, 0-disable, 1-enable
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetOfflineISPAutoBoot(IntPtr thandle, byte bootMode);

        /**
        * @brief get Buzzer status
        * @param pState out ptr for Buzzer status
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetBuzzerState(IntPtr thandle, out byte pState);
        /**
        * @brief set Buzzer status
        * @param bState param for Buzzer status
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetBuzzerState(IntPtr thandle, byte bState);

        /**
        * @brief get TVCC Voltage value
        * @param pValue the TVCC Voltage value, unit mV
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetTVCCVoltageValue(IntPtr thandle, out int pValue);

        /**
        * @brief read target memory content.
        *
        * @param address read address
        * @param length the read length and buffer size
        * @param buffer out buffer
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DebugReadMemory_Device(IntPtr thandle, uint address, int length, byte[] buffer);

        /**
        * @brief get Target system Slib Status
        * @param pState out ptr for system Slib Status
        * @param pSlibSDP out ptr for system Slib End Page
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetSysSlibState_Target(IntPtr thandle, out byte pState, out UInt16 pSlibSDP);

        
        /**
        * @brief disable Target system Slib.
        *
        * @param pPassword the password
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DisableSysSlib_Target(IntPtr thandle, uint pPassword);
        /**
        * @brief enable Target system Slib.
        *
        * @param pPassword the password
        * @param SlibSDP the Target system Slib End Page address
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_EnableSysSlib_Target(IntPtr thandle, uint pPassword, UInt16 SlibSDP);

        /**
        * @brief get Target system AP Mode
        * @param pState out ptr for system AP Mode, 0-SYS Area enable, 1-APP Area enable
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetSysAPMode_Target(IntPtr thandle, out byte pState);

        /**
        * @brief set Target System AP Mode status
        * @param setKey the values to be set
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetSysAPMode_Target(IntPtr thandle, uint setKey);
        /**
        * @brief all erase System Memory of target.
        *
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SysMemoryAllErase_Target(IntPtr thandle);

        /**
        * @brief get machine burning state
        * @param pEnable ptr for enable state, 1-enable, 0-_disable
        * @param pPolarity ptr for polarity, 1-high polarity, 0-low polarity
        * @param pStartPinValue ptr for start pin value
        * @param pBusyPinValue ptr for busy pin value
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetMachineBurningState(IntPtr thandle, out byte pEnable, out byte pPolarity, out int pStartPinValue, out int pBusyPinValue);

        /**
        * @brief set machine burning state
        * @param enable enable state, 1-enable, 0-_disable
        * @param polarity polarity, 1-high polarity, 0-low polarity
        * @param StartPinValue  start pin value
        * @param BusyPinValue busy pin value
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetMachineBurningState(IntPtr thandle, byte Enable, byte Polarity, int StartPinValue, int BusyPinValue);

        /**
         * @brief Read the content of target memory.
         *
         * @param address, start address.
         * @param buffer, out buffer.
         * @param length, buffer's size.
         * @int foramt, read memory format. 0-byte; 1-halfword; 2-word.
         *
         * @return @ref ERROR_CODE_DEFINITION_FIELD
         */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DebugReadMemory_Target(IntPtr thandle, uint address, int length, byte[] buffer, byte format);

        /**
         * @brief Write the content to target memory.
         *
         * @param address, start address.
         * @param buffer, write buffer.
         * @param length, buffer's size.
         * @int foramt, write memory format. 0-byte; 1-halfword; 2-word.
         *
         * @return @ref ERROR_CODE_DEFINITION_FIELD
         */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DebugWriteMemory_Target(IntPtr thandle, uint address, int length, byte[] buffer, byte format);
        /**
         * @brief Read value of a single register.
         *
         * @param address, register address.
         * @param value, out value.
         *
         * @return @ref ERROR_CODE_DEFINITION_FIELD
         */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DebugReadRegister_Target(IntPtr thandle, uint address, out uint value);

        /**
         * @brief Write the content to single register.
         *
         * @param address, start address.
         * @param value, write word.
         *
         * @return @ref ERROR_CODE_DEFINITION_FIELD
         */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_DebugWriteRegister_Target(IntPtr thandle, uint address, uint value);

        /**
        * @brief get USB To Usart Mode status
        * @param pState out ptr for USB To Usart Mode status, 0-OFF, 1-ON
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetUSBToUsartState(IntPtr thandle, out byte pState);

        /**
        * @brief set USB to Usart Mode status
        * @param bState value, 0-OFF, 1-ON
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetUSBToUsartState(IntPtr thandle, byte bState);

        /**
        * @brief Check the SWD connect status.
        *
        * @return @ref ERROR_CODE_DEFINITION_FIELD
        */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetSWDAutoDetect(IntPtr thandle);


        /// <summary>
        /// pVersion must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetLCDFWVersion(IntPtr thandle, int length, byte[] pVersion);


        /// <summary>
        /// Takes no parameters beyond the handle.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_EnterLCDFWUpdateMode(IntPtr thandle);

        /// <summary>
        /// bool with no MarshalAs attribute marshals as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_LCDFWUpdateBegin(IntPtr thandle, bool encFlag);


        /// <summary>
        /// length is passed as a plain int.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_LCDFWUpdateSetCodeSize(IntPtr thandle, int length);


        /// <summary>
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_LCDFWUpdate(IntPtr thandle, int length, byte[] pData);


        /// <summary>
        /// Takes no parameters beyond the handle.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_LCDFWUpdateEnd(IntPtr thandle);

        /// <summary>
        /// enableFlag is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetProjectOneDownloadFunc(IntPtr thandle,  out byte enableFlag);


        /// <summary>
        /// version is a 32-bit unsigned value.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_SetICPVersion(IntPtr thandle, uint version);

        
        /* BLE APIs */
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_WB415_Connect(IntPtr thandle);

        /// <summary>
        /// Counterpart of ATLINK_BLECHIP_WB415_Connect.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_WB415_DisConnect(IntPtr thandle);

        /// <summary>
        /// posflag is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_SelectFlashSpace(IntPtr thandle, byte posflag);

        /// <summary>
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_WriteFlash(IntPtr thandle, uint address, int length, byte[] pData);

        /// <summary>
        /// pData must hold at least length bytes for the native side to fill.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_ReadFlash(IntPtr thandle, uint address, int length, byte[] pData);

        /// <summary>
        /// Erases the BLE chip's main flash only.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_EraseMainFlash(IntPtr thandle);

        /// <summary>
        /// Erases the NVR area only.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_EraseNVRFlash(IntPtr thandle);

        /// <summary>
        /// Erases the RDN area only.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_EraseRDNFlash(IntPtr thandle);

        /// <summary>
        /// Erases all BLE chip flash areas in one call.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_EraseAllFlash(IntPtr thandle);

        /// <summary>
        /// num is an int here, unlike the UInt16 counts used by the target erase calls.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_SectorErase(IntPtr thandle, uint address, int num);

        /// <summary>
        /// num is an int here, like BLECHIP_SectorErase.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_BlockErase(IntPtr thandle, uint address, int num);

        /// <summary>
        /// Both the address and the value are single bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_WriteReg(IntPtr thandle, byte address, byte value);

        /// <summary>
        /// value is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_ReadReg(IntPtr thandle, byte address, out byte value);

        /// <summary>
        /// Sends one command byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_SPICommand(IntPtr thandle, byte value);

        /// <summary>
        /// value is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_GetFlashSpace(IntPtr thandle, out byte value);

        /// <summary>
        /// Counterpart of BLECHIP_DisableProtect.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_EnableProtect(IntPtr thandle);

        /// <summary>
        /// Counterpart of BLECHIP_EnableProtect.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_DisableProtect(IntPtr thandle);

        /// <summary>
        /// value is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_GetProtectStatus(IntPtr thandle, out byte value);

        /// <summary>
        /// value is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_CheckCRC(IntPtr thandle, out byte value);

        /// <summary>
        /// flag is an int and value is a 32-bit unsigned value.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_BLECHIP_SetCRCValue(IntPtr thandle, int flag, uint value);

        /// <summary>
        /// Takes no handle and returns no status, so it cannot report a failure.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ATLINK_SetTransTypeRule(byte type);

        /// <summary>
        /// type is meaningful only on SUCCESS.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_GetTransType(IntPtr thandle, out byte type);



        /********QSPI**************/

        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_Bit_Write(IntPtr thandle,
            UInt32 registerAddr, UInt32 operationBit, UInt32 bitValue, bool OnlyWrite);

        /// <summary>
        /// state is passed as a single byte.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_Set_State(IntPtr thandle, byte state);

        /// <summary>
        /// baseAddr is a 32-bit unsigned value.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_Set_Register_Base_Addr(IntPtr thandle, UInt32 baseAddr);

        /// <summary>
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_DownLoad_Target(IntPtr thandle, UInt32 address, int length, byte[] pData);

        /// <summary>
        /// pData must hold at least length bytes for the native side to fill.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_Upload(IntPtr thandle, UInt32 address, int length, byte[] pData);

        /// <summary>
        /// NbSectors is a UInt16, which limits one call to 65535 sectors.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_SectorErase(IntPtr thandle, UInt32 address, UInt16 NbSectors);


        /// <summary>
        /// NbBlocks is a UInt16, which limits one call to 65535 blocks.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_BlockErase(IntPtr thandle, UInt32 address, UInt16 NbBlocks);


        /// <summary>
        /// Takes no parameters beyond the handle.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_ChipErase(IntPtr thandle);

        /// <summary>
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_Config_Cmd_Parameter(IntPtr thandle, int length, byte[] pData);


        /// <summary>
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_Custom_Cmd_Parameter(IntPtr thandle, int length, byte[] pData);

        /// <summary>
        /// deviceID is passed by ref, so it is read from and written back to the caller's variable.
        /// pData must hold at least length bytes.
        /// </summary>
        [DllImport("ATLINKLIB.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ATLINK_QSPI_Read_DeviceID(IntPtr thandle, int length, byte[] pData, ref UInt32 deviceID);
    }

}
