/*
 * Holds the message keys the program uses to fetch user-facing text from a .NET resource set, plus
 * the lookup that turns a key into text for the current UI culture. SetResource must run first: it
 * builds one ResourceManager from a resource base name and the assembly that defines a given type,
 * and stores it in a static field that every caller shares. GetInfoString then takes a key string,
 * usually one of the constants below, and asks that manager for the object of that name. It
 * returns the object's string form. Calling SetResource again replaces the manager, so every later
 * lookup reads from the new resource set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Reflection;

namespace MivoNia
{
    //自定义语言，只负责获取当前语言的资源字符串。
    public static class CInfoStringName
    {
        //比较结果集字符串
        public const string Matching_Info = "Matching_Info";
        /// <summary>
        /// GetInfoString passes the string value, not the C# identifier, to
        /// ResourceManager.GetObject. A resource entry named exactly "Mismatching_Info" must
        /// therefore exist in the loaded resource set, or the lookup yields null.
        /// </summary>
        public const string Mismatching_Info = "Mismatching_Info";
        /// <summary>
        /// These are const fields, so the compiler copies each literal into every calling method. A
        /// changed value only takes effect in another assembly after that assembly is rebuilt
        /// against this one.
        /// </summary>
        public const string DontCompare_Info = "DontCompare_Info";

        /// <summary>
        /// This block runs through File2_Path_Empty_Info and covers operation prompts, file format
        /// and emptiness checks, a null-address case, the Jlink path, an empty grid, and save
        /// results. Each value repeats its identifier, so searching the resource file for the
        /// identifier finds the matching entry.
        /// </summary>
        public const string Operation_Choose_Info = "Operation_Choose_Info";
        public const string File_Format_Error_Info = "File_Format_Error_Info";
        public const string File_Empty_Error_Info = "File_Empty_Error_Info";
        public const string Address_Null_NotCompare_Info = "Address_Null_NotCompare_Info";     
        public const string Jlink_Path_Error_Info = "Jlink_Path_Error_Info";
        public const string GridView_Nodata_Info = "GridView_Nodata_Info";
        public const string Save_Data_Error_Info = "Save_Data_Error_Info";
        public const string Save_Data_Success_Info = "Save_Data_Success_Info";
        public const string File_Path_Empty_Info = "File_Path_Empty_Info";
        /// <summary>
        /// File1_Path_Empty_Info and File2_Path_Empty_Info are keys separate from
        /// File_Path_Empty_Info. Each needs its own resource entry, even if the translated texts
        /// read the same.
        /// </summary>
        public const string File1_Path_Empty_Info = "File1_Path_Empty_Info";
        public const string File2_Path_Empty_Info = "File2_Path_Empty_Info";

        /// <summary>
        /// ResourceManager matches names case-sensitively by default. "Begin_Comparewith_SPIM"
        /// therefore only finds an entry spelled with exactly this casing, for example not
        /// "Begin_CompareWith_SPIM".
        /// </summary>
        public const string Begin_Comparewith_Flash = "Begin_Comparewith_Flash";
        public const string Begin_Comparewith_SPIM = "Begin_Comparewith_SPIM";
        public const string Save_Multiple_Addr_File = "Save_Multiple_Addr_File";

        /// <summary>
        /// The Bank13 keys split by source: one file, several files, a Flash read, SN data or Mac
        /// data. Each source has its own key and resource entry, so the message can differ by case.
        /// </summary>
        public const string Isnot_Empty_Info = "Isnot_Empty_Info";
        public const string File_Include_Bank13_Info = "File_Include_Bank13_Info";
        public const string MultiFile_Include_Bank13_Info = "MultiFile_Include_Bank13_Info";
        public const string ReadFlash_Include_Bank13_Info = "ReadFlash_Include_Bank13_Info";
        public const string SNFlash_Include_Bank13_Info = "SNFlash_Include_Bank13_Info";
        public const string MacFlash_Include_Bank13_Info = "MacFlash_Include_Bank13_Info";
        /// <summary>
        /// There is one size-limit key per memory region or combination, from Flash alone up to
        /// Flash, SPIM and SysMemo together, plus SysMemo and BLEMemo alone. The caller picks the
        /// key that matches the region it checked, and the resource set supplies the wording.
        /// </summary>
        public const string Greaterthan_Flash_Error_Info = "Greaterthan_Flash_Error_Info";
        public const string Greaterthan_FlashAndSPIM_Error_Info = "Greaterthan_FlashAndSPIM_Error_Info";
        public const string Greaterthan_FlashAndSPIMAndSysMemo_Error_Info = "Greaterthan_FlashAndSPIMAndSysMemo_Error_Info";
        public const string Greaterthan_SysMemo_Error_Info = "Greaterthan_SysMemo_Error_Info";
        public const string Greaterthan_BLEMemo_Error_Info = "Greaterthan_BLEMemo_Error_Info";
        /// <summary>
        /// The MultiFile_AddrRange keys parallel the Greaterthan keys but carry separate names for
        /// the multi-file case. Because the two families stay apart, their texts can differ per
        /// language without touching code.
        /// </summary>
        public const string MultiFile_AddrRange_Flash_Error_Info = "MultiFile_AddrRange_Flash_Error_Info";
        public const string MultiFile_AddrRange_BLESector_Flash_Error_Info = "MultiFile_AddrRange_BLESector_Flash_Error_Info";
        public const string Greaterthan_EXTFlash_Error_Info = "Greaterthan_EXTFlash_Error_Info";
        public const string Greaterthan_QSPI_Error_Info = "Greaterthan_QSPI_Error_Info";
        public const string MultiFile_AddrRange_SPIM_Error_Info = "MultiFile_AddrRange_SPIM_Error_Info";
        public const string MultiFile_NotSuport_SPIM_Error_Info = "MultiFile_NotSuport_SPIM_Error_Info";
        public const string Greaterthan_RAM_Error_Info = "Greaterthan_RAM_Error_Info";
        /// <summary>
        /// The Lessthan keys cover an address below a region start in three forms: generic, Flash
        /// and SPIM. Greaterthan_JlinkSize_Error_Info follows the Greaterthan naming pattern but
        /// sits at the end of this group.
        /// </summary>
        public const string Lessthan_Address_Error_Info = "Lessthan_Address_Error_Info";
        public const string Lessthan_FlashAddress_Error_Info = "Lessthan_FlashAddress_Error_Info";
        public const string Lessthan_SPIMAddress_Error_Info = "Lessthan_SPIMAddress_Error_Info";
        public const string Greaterthan_JlinkSize_Error_Info = "Greaterthan_JlinkSize_Error_Info";
        /// <summary>
        /// GetInfoString returns the result of ToString on the resource object. For a string entry,
        /// which is what these keys name, that result is the stored text itself.
        /// </summary>
        public const string Address_Range_Info = "Address_Range_Info";
        public const string File_Close_Info = "File_Close_Info";
        public const string File_Saveas_Info = "File_Saveas_Info";

        /// <summary>
        /// MuliFile_No_File_Info has the same spelling in identifier and value. The matching
        /// resource entry must use that spelling for the lookup to succeed.
        /// </summary>
        public const string MuliFile_No_File_Info = "MuliFile_No_File_Info";
        //FLASH擦除信息
        public const string MassFlash_Erase_Wait_Info = "MassFlash_Erase_Wait_Info";
        /// <summary>
        /// The erase keys come in wait, result and failure forms for each region: mass Flash,
        /// Flash, sector, SysMemo and ExtFlash. Each stage of an erase can then show its own text
        /// from the resource set.
        /// </summary>
        public const string MassFlash_Erase_Info = "MassFlash_Erase_Info";
        public const string Flash_Erase_Info = "Flash_Erase_Info";
        public const string Flash_Erase_Failed_Info = "Flash_Erase_Failed_Info";
        public const string Sector_Erase_Failed_Info = "Sector_Erase_Failed_Info";
        public const string Flash_Erase_Wait_Info = "Flash_Erase_Wait_Info";
        /// <summary>
        /// SysMemo erase keys form a wait, done and failed triple, like the ExtFlash triple that
        /// follows.
        /// </summary>
        public const string SysMemo_Erase_Wait_Info = "SysMemo_Erase_Wait_Info";
        public const string SysMemo_Erase_Info = "SysMemo_Erase_Info";
        public const string SysMemo_Erase_Failed_Info = "SysMemo_Erase_Failed_Info";
        public const string ExtFlash_Erase_Info = "ExtFlash_Erase_Info";
        public const string ExtFlash_Erase_Failed_Info = "ExtFlash_Erase_Failed_Info";
        public const string ExtFlash_Erase_Wait_Info = "ExtFlash_Erase_Wait_Info";

        /// <summary>
        /// BLE erase keys split by space (all, code, NVR and RDN), each with wait, done and failed
        /// keys. That makes twelve keys in this run, and each needs a resource entry of the same
        /// name.
        /// </summary>
        public const string BLE_AllSpace_Erase_Wait_Info = "BLE_AllSpace_Erase_Wait_Info";
        public const string BLE_AllSpace_Erase_Info = "BLE_AllSpace_Erase_Info";
        public const string BLE_AllSpace_Erase_Failed_Info = "BLE_AllSpace_Erase_Failed_Info";
        public const string BLE_CodeSpace_Erase_Wait_Info = "BLE_CodeSpace_Erase_Wait_Info";
        public const string BLE_CodeSpace_Erase_Info = "BLE_CodeSpace_Erase_Info";
        public const string BLE_CodeSpace_Erase_Failed_Info = "BLE_CodeSpace_Erase_Failed_Info";
        public const string BLE_NVRSpace_Erase_Wait_Info = "BLE_NVRSpace_Erase_Wait_Info";
        public const string BLE_NVRSpace_Erase_Info = "BLE_NVRSpace_Erase_Info";
        public const string BLE_NVRSpace_Erase_Failed_Info = "BLE_NVRSpace_Erase_Failed_Info";
        public const string BLE_RDNSpace_Erase_Wait_Info = "BLE_RDNSpace_Erase_Wait_Info";
        public const string BLE_RDNSpace_Erase_Info = "BLE_RDNSpace_Erase_Info";
        public const string BLE_RDNSpace_Erase_Failed_Info = "BLE_RDNSpace_Erase_Failed_Info";
        /// <summary>
        /// Separate sector wait keys exist for BLE, general and Slib sectors. Completion has a
        /// single key, Sector_Erase_Finished_Info.
        /// </summary>
        public const string BLE_Sector_Erase_Wait_Info = "BLE_Sector_Erase_Wait_Info";
        public const string Sector_Erase_Wait_Info = "Sector_Erase_Wait_Info";
        public const string Slib_Sector_Erase_Wait_Info = "Slib_Sector_Erase_Wait_Info";
        public const string Sector_Erase_Finished_Info = "Sector_Erase_Finished_Info";

        /// <summary>
        /// These are the file-open keys: opening, data-width change on load, failure and success.
        /// After them come four keys named for checksum, file, file size and bytes.
        /// </summary>
        public const string Is_Openning_Info = "Is_Openning_Info";
        public const string File_DataWidth_Change_Info = "File_DataWidth_Change_Info";
        public const string Open_Failed_Info = "Open_Failed_Info";
        public const string Open_Success_Info = "Open_Success_Info";
        public const string CheckSum_Info = "CheckSum_Info";
        public const string File_Info = "File_Info";
        public const string File_Size_Info = "File_Size_Info";
        public const string Bytes_Info = "Bytes_Info";

        /// <summary>
        /// Verification has one pair of keys, OK and failed. QSPI has its own verification failure
        /// key further down, which is a separate entry.
        /// </summary>
        public const string Verification_OK_Info = "Verification_OK_Info";
        public const string Verification_Failed_Info = "Verification_Failed_Info";

        //烧写信息
        public const string Download_Failed_Info = "Download_Failed_Info";
        /// <summary>
        /// Programming keys run from failure and success through progress, finish, checksum and
        /// wait. Current_Time_Info, Enable_Bank3_Finished_Info, FileAddr_Same_Error_Info and
        /// Download_Ram_Error_Info share this block.
        /// </summary>
        public const string Download_Success_Info = "Download_Success_Info";
        public const string Download_Programming_Info = "Download_Programming_Info";
        public const string Programming_Finished_Info = "Programming_Finished_Info";
        public const string Programming_Checksum_Info = "Programming_Checksum_Info";
        public const string Programming_Wait_Info = "Programming_Wait_Info";
        public const string Current_Time_Info = "Current_Time_Info";
        public const string Enable_Bank3_Finished_Info = "Enable_Bank3_Finished_Info";
        public const string FileAddr_Same_Error_Info = "FileAddr_Same_Error_Info";
        public const string Download_Ram_Error_Info = "Download_Ram_Error_Info";

        //用户信息操作
        public const string Info_Operation_Succeed = "Info_UserSystemData_Operation_Succeed";
        public const string Info_Operation_Failed = "Info_Operation_Succeed";
        /// <summary>
        /// Loading user system data has success, failure and a separate path-error key. Saving has
        /// only success and failure keys.
        /// </summary>
        public const string Info_UserSystemData_Loadfile_Succeed = "Info_UserSystemData_Loadfile_Succeed";
        public const string Info_UserSystemData_Loadfile_Failed = "Info_UserSystemData_Loadfile_Failed";
        public const string Info_UserSystemData_Loadfile_Path_Error = "Info_UserSystemData_Loadfile_Path_Error";
        public const string Info_UserSystemData_Savefile_Succeed = "Info_UserSystemData_Savefile_Succeed";
        public const string Info_UserSystemData_Savefile_Failed = "Info_UserSystemData_Savefile_Failed";

        //编程任务
        public const string CheckedItem_Protected = "CheckedItem_Protected";
        /// <summary>
        /// The protection keys name what is blocked: a checked item, the SN address, the Mac
        /// address, the download address or the erase address. CheckedItem_Protected opens the set
        /// just above.
        /// </summary>
        public const string SN_Addr_Protected = "SN_Addr_Protected";
        public const string Mac_Addr_Protected = "Mac_Addr_Protected";
        public const string Download_Addr_Protected = "Download_Addr_Protected";
        public const string Erase_Addr_Protected = "Erase_Addr_Protected";

        //对器件执行编程前操作
        public const string Read_Protected_Info = "Read_Protected_Info";
        /// <summary>
        /// SPIM_Addr_Protected sits beside Read_Protected_Info rather than with the other
        /// address-protection keys. The lookup does not depend on where a constant is declared,
        /// only on its value.
        /// </summary>
        public const string SPIM_Addr_Protected = "SPIM_Addr_Protected";

        //机身码信息
        public const string SN_Addr_Invalid_Info = "SN_Addr_Invalid_Info";
        /// <summary>
        /// The SN keys cover an invalid address, an invalid sector and a continue variant, then
        /// programming success, wait and failure. With SN_Addr_Invalid_Info above, there are six SN
        /// keys.
        /// </summary>
        public const string SN_Addr_SectorInvalid_Info = "SN_Addr_SectorInvalid_Info";
        public const string SN_Addr_Invalid_Continue_Info = "SN_Addr_Invalid_Continue_Info";
        public const string SN_Program_Success_Info = "SN_Program_Success_Info";
        public const string SN_Program_Wait_Info = "SN_Program_Wait_Info";
        public const string SN_Program_Fail_Info = "SN_Program_Fail_Info";

        //Mac地址信息
        public const string Mac_Addr_Invalid_Info = "Mac_Addr_Invalid_Info";
        /// <summary>
        /// The Mac keys mirror the six SN keys one for one. A state added to one set needs its own
        /// key and resource entry in the other set if both are to show it.
        /// </summary>
        public const string Mac_Addr_SectorInvalid_Info = "Mac_Addr_SectorInvalid_Info";
        public const string Mac_Addr_Invalid_Continue_Info = "Mac_Addr_Invalid_Continue_Info";
        public const string Mac_Program_Success_Info = "Mac_Program_Success_Info";
        public const string Mac_Program_Wait_Info = "Mac_Program_Wait_Info";
        public const string Mac_Program_Fail_Info = "Mac_Program_Fail_Info";

        //用户数据信息
        public const string UserSystemData_Program_Success_Info = "UserSystemData_Program_Success_Info";
        /// <summary>
        /// User-data programming has success, wait and failure keys, the same three programming
        /// states as SN and Mac.
        /// </summary>
        public const string UserSystemData_Program_Wait_Info = "UserSystemData_Program_Wait_Info";
        public const string UserSystemData_Program_Fail_Info = "UserSystemData_Program_Fail_Info";

        //安全设置信息
        public const string EnableFAP_Program_Wait_Info = "EnableFAP_Program_Wait_Info";
        /// <summary>
        /// FAP enable has wait, success and failure keys, plus EnableFAP_Has_Been_Info for a device
        /// already in that state.
        /// </summary>
        public const string EnableFAP_Program_Success_Info = "EnableFAP_Program_Success_Info";
        public const string EnableFAP_Program_Fail_Info = "EnableFAP_Program_Fail_Info";
        public const string EnableFAP_Has_Been_Info = "EnableFAP_Has_Been_Info";

        //安全设置信息,解除读保护
        public const string Disable_FAP_Info = "Disable_FAP_Info";
        /// <summary>
        /// The disable-FAP set has a plain key, success, failure and Disable_Has_Been_Info. It has
        /// no wait key, unlike the enable set.
        /// </summary>
        public const string Disable_FAP_Success_Info = "Disable_FAP_Success_Info";
        public const string Disable_FAP_Failed_Info = "Disable_FAP_Failed_Info";
        public const string Disable_Has_Been_Info = "Disable_Has_Been_Info";

        /// <summary>
        /// BLE_DisableReadPro_Confirm_Info is its own entry, distinct from
        /// DisableReadPro_Confirm_Info among the device-info keys below.
        /// </summary>
        public const string BLE_DisableReadPro_Confirm_Info = "BLE_DisableReadPro_Confirm_Info";

        //BLE安全设置信息
        public const string BLE_Read_Protected_Info = "BLE_Read_Protected_Info";
        /// <summary>
        /// The BLE FAP keys repeat the non-BLE FAP set with a BLE_ prefix in both identifier and
        /// value, which gives the BLE path its own resource entries.
        /// </summary>
        public const string BLE_EnableFAP_Program_Wait_Info = "BLE_EnableFAP_Program_Wait_Info";
        public const string BLE_EnableFAP_Program_Success_Info = "BLE_EnableFAP_Program_Success_Info";
        public const string BLE_EnableFAP_Program_Fail_Info = "BLE_EnableFAP_Program_Fail_Info";
        public const string BLE_EnableFAP_Has_Been_Info = "BLE_EnableFAP_Has_Been_Info";

        //BLE安全设置信息,解除读保护
        public const string BLE_Disable_FAP_Info = "BLE_Disable_FAP_Info";
        /// <summary>
        /// The BLE disable keys match the non-BLE disable keys one for one, including the
        /// already-disabled state.
        /// </summary>
        public const string BLE_Disable_FAP_Success_Info = "BLE_Disable_FAP_Success_Info";
        public const string BLE_Disable_FAP_Failed_Info = "BLE_Disable_FAP_Failed_Info";
        public const string BLE_Disable_Has_Been_Info = "BLE_Disable_Has_Been_Info";

        /// <summary>
        /// BLE_WriteCRC_Failed_Info stands alone with no matching success key.
        /// </summary>
        public const string BLE_WriteCRC_Failed_Info = "BLE_WriteCRC_Failed_Info";

        //操作信息
        public const string DisConnect_Info = "DisConnect_Info";
        /// <summary>
        /// The connection keys cover disconnect prompts, including one tied to a Jlink change, then
        /// connect, success and failure. Separate disconnect keys follow for target, ATLINK and
        /// BLE. Device_Connect_failed_Info has a lower-case f, and with case-sensitive lookup its
        /// resource entry must match.
        /// </summary>
        public const string DisConnect_Opration_Info = "DisConnect_Opration_Info";
        public const string Jlinkchange_DisConnect_Opration_Info = "Jlinkchange_DisConnect_Opration_Info";
        public const string Connect_Opration_Info = "Connect_Opration_Info";
        public const string Device_Connect_Success_Info = "Device_Connect_Success_Info";
        public const string Device_Connect_failed_Info = "Device_Connect_failed_Info";
        public const string Device_Target_Disconnected_Info = "Device_Target_Disconnected_Info";
        public const string Device_ATLINK_Disconnected_Info = "Device_ATLINK_Disconnected_Info";
        public const string Device_BLE_Disconnected_Info= "Device_BLE_Disconnected_Info";
        public const string Device_Communication_failed_Info = "Device_Communication_failed_Info";
        /// <summary>
        /// The CantConnect and GetStatus keys separate four causes: a general connect failure, a
        /// target connect failure, a target status read failure and a FAP-enabled case. Each cause
        /// can then carry its own text.
        /// </summary>
        public const string CantConnect_Error_Info = "CantConnect_Error_Info";
        public const string CantConnect_Target_Error_Info = "CantConnect_Target_Error_Info";
        public const string GetStatus_Target_Error_Info = "GetStatus_Target_Error_Info";
        public const string CantConnect_FAP_Enable_Info = "CantConnect_FAP_Enable_Info";
        /// <summary>
        /// Sector_Info and Block_Info sit with the erase-finished, erase-confirmation, read-verify
        /// and manual-open-error keys.
        /// </summary>
        public const string Sector_Info = "Sector_Info";
        public const string Block_Info = "Block_Info";
        public const string Erase_Finished_Info = "Erase_Finished_Info";
        public const string Ensure_EraseOperation_Info = "Ensure_EraseOperation_Info";
        public const string ReadMemory_Verify_Info = "ReadMemory_Verify_Info";
        public const string Open_Manual_Error_Info = "Open_Manual_Error_Info";

        //MessageBox
        public const string Messagebox_Warning_Info = "Messagebox_Warning_Info";
        /// <summary>
        /// The message-box keys come in four kinds: warning, confirm, error and information.
        /// Messagebox_Warning_Info opens the set above this line.
        /// </summary>
        public const string Messagebox_Confirm_Info = "Messagebox_Confirm_Info";
        public const string Messagebox_Error_Info = "Messagebox_Error_Info";
        public const string Messagebox_Information_Info = "Messagebox_Information_Info";

        //器件信息读写
        public const string Flash_Name_Info = "Flash_Name_Info";
        /// <summary>
        /// The device-info keys name Flash, ExtFlash, part number and Flash size. They also cover a
        /// read error, a not-supported case, the read-protection removal confirm and
        /// AT403A_EOPB0_Notset_Info.
        /// </summary>
        public const string ExtFlash_Name_Info = "ExtFlash_Name_Info";
        public const string PartNo_Name_Info = "PartNo_Name_Info";
        public const string FlashSize_Name_Info = "FlashSize_Name_Info";
        public const string Read_DeviceInfo_Error_Info = "Read_DeviceInfo_Error_Info";
        public const string DeviceInfo_NotSupport_Error_Info = "DeviceInfo_NotSupport_Error_Info";
        public const string DisableReadPro_Confirm_Info = "DisableReadPro_Confirm_Info";
        public const string AT403A_EOPB0_Notset_Info = "AT403A_EOPB0_Notset_Info";

        /// <summary>
        /// Info_Operation_RP_E_Message stands alone. The SRP_E family below has both a plain
        /// message key and a warning message key.
        /// </summary>
        public const string Info_Operation_RP_E_Message = "Info_Operation_RP_E_Message";

        public const string Info_Operation_SRP_E_Message = "Info_Operation_SRP_E_Message";
        public const string Info_Operation_SRP_E_Warning_Message = "Info_Operation_SRP_E_Warning_Message";

        /// <summary>
        /// Download file size keys exist per region, one for Flash and one for SPIM.
        /// </summary>
        public const string Flash_DownloadFile_Size_Info = "Flash_DownloadFile_Size_Info";
        public const string SPIM_DownloadFile_Size_Info = "SPIM_DownloadFile_Size_Info";

        //添加SPIM
        public const string Input_Null_Info = "Input_Null_Info";
        /// <summary>
        /// The SPIM-add keys cover empty input, a duplicate name, no type chosen, autodetect
        /// failure and progress, and a cannot-delete case.
        /// </summary>
        public const string SPIMName_Same_Info = "SPIMName_Same_Info";
        public const string SPIMType_NoChoose_Info = "SPIMType_NoChoose_Info";
        public const string SPIM_Autodetect_Failed_Info = "SPIM_Autodetect_Failed_Info";
        public const string SPIM_Cannot_Delete_Info = "SPIM_Cannot_Delete_Info";
        public const string SPIM_Autodetect_Info = "SPIM_Autodetect_Info";

        /// <summary>
        /// The JLlink keys cover a low version and a file copy error. The double L appears in both
        /// identifier and value, so the resource entry must carry it too.
        /// </summary>
        public const string JLlink_Version_Low_Info = "JLlink_Version_Low_Info";
        public const string JLlink_Copyfile_Error_Info = "JLlink_Copyfile_Error_Info";

        //加载界面
        public const string Bank3_FLASHDA_Error_Info = "Bank3_FLASHDA_Error_Info";
        /// <summary>
        /// The loading-screen keys cover two tab pages and a Bank3 size key, following
        /// Bank3_FLASHDA_Error_Info above.
        /// </summary>
        public const string TabPage_File1_Info = "TabPage_File1_Info";
        public const string TabPage_File2_Info = "TabPage_File2_Info";
        public const string Bank3_Size_Info = "Bank3_Size_Info";

        //校验信息
        public const string Memory_CRCCheck_Wait_Info = "Memory_CRCCheck_Wait_Info";
        /// <summary>
        /// The CRC check keys cover wait, error and success, plus no file chosen. They include
        /// not-supported variants for SPIM, QSPI and BLE, and an MCU-level SPIM not-supported key.
        /// </summary>
        public const string Memory_CRCCheck_Error_Info = "Memory_CRCCheck_Error_Info";
        public const string Memory_CRCCheck_Success_Info = "Memory_CRCCheck_Success_Info";
        public const string Memory_Choose_NoFile_Info = "Memory_Choose_NoFile_Info";
        public const string Memory_CRCCheck_NotSuportSPIM_Info = "Memory_CRCCheck_NotSuportSPIM_Info";
        public const string Memory_CRCCheck_NotSuportQSPI_Info = "Memory_CRCCheck_NotSuportQSPI_Info";
        public const string Memory_CRCCheck_NotSuportBLE_Info = "Memory_CRCCheck_NotSuportBLE_Info";
        public const string MCU_NotSuportSPIM_Info = "MCU_NotSuportSPIM_Info";

        //读取信息
        public const string Memory_Reading_Info = "Memory_Reading_Info";
        /// <summary>
        /// There is one read-progress key per region: general memory, Flash, SPIM, SysMemo, BLE and
        /// QSPI. BLE ATLink connected and not-connected keys follow, along with JLink and MCU
        /// not-supported cases for BLE.
        /// </summary>
        public const string Flash_Reading_Info = "Flash_Reading_Info";
        public const string SPIM_Reading_Info = "SPIM_Reading_Info";
        public const string SysMemo_Reading_Info = "SysMemo_Reading_Info";
        public const string BLE_Reading_Info = "BLE_Reading_Info";
        public const string QSPI_Reading_Info = "QSPI_Reading_Info";
        public const string BLE_ATLink_Connect_Info = "BLE_ATLink_Connect_Info";
        public const string BLE_ATLink_NotConnect_Info = "BLE_ATLink_NotConnect_Info";
        public const string BLE_JLink_NotSupport_Info = "BLE_JLink_NotSupport_Info";
        public const string BLE_MCU_NotSupport_Info = "BLE_MCU_NotSupport_Info";
        /// <summary>
        /// Data-width change has start, finished and failed keys. They are separate from
        /// File_DataWidth_Change_Info, which belongs to the file-open group.
        /// </summary>
        public const string DataWidth_Change_Info = "DataWidth_Change_Info";
        public const string DataWidth_ChangeFinish_Info = "DataWidth_ChangeFinish_Info";
        public const string DataWidth_ChangeFailed_Info = "DataWidth_ChangeFailed_Info";
        /// <summary>
        /// Memory read ends with either the finished key or the failed key. QSPI has its own pair
        /// further down.
        /// </summary>
        public const string Memory_Read_Finished_Info = "Memory_Read_Finished_Info";
        public const string Memory_Read_Failed_Info = "Memory_Read_Failed_Info";

        //烧写信息
        public const string NOSPIM_Type_Info = "NOSPIM_Type_Info";
        /// <summary>
        /// The pre-programming checks cover a missing SPIM type, a missing type or DA, and no valid
        /// file overall, for Flash or for SPIM. They also cover identical Flash and SPIM file
        /// addresses and nothing chosen to download, overall or for Flash.
        /// </summary>
        public const string NOSPIM_TypeOrDA_Info = "NOSPIM_TypeOrDA_Info";
        public const string NO_Valid_Download_File_Info = "NO_Valid_Download_File_Info";
        public const string NO_Flash_Valid_Download_File_Info = "NO_Flash_Valid_Download_File_Info";
        public const string NO_SPIM_Valid_Download_File_Info = "NO_SPIM_Valid_Download_File_Info";
        public const string FlashFile_SPIMFile_Addr_Same_Info = "FlashFile_SPIMFile_Addr_Same_Info";
        public const string NO_Choose_Download_Check_Info = "NO_Choose_Download_Check_Info";
        public const string NO_Flash_Download_Check_Info = "NO_Flash_Download_Check_Info";

        /// <summary>
        /// OTP2_Save_Wait_Info is a single wait key with no matching result key in this block.
        /// </summary>
        public const string OTP2_Save_Wait_Info = "OTP2_Save_Wait_Info";

        //保存文件
        public const string File_Save_Wait_Info = "File_Save_Wait_Info";
        /// <summary>
        /// The save-file keys cover waiting and cancel. Success and error for saving data appear in
        /// the first block.
        /// </summary>
        public const string File_Save_Cancel_Info = "File_Save_Cancel_Info";

        //ATLink连接
        public const string Connect_Device_Info = "Connect_Device_Info";
        /// <summary>
        /// The ATLink connection keys give labels for serial number, firmware version, AIN and
        /// version. HID init and no-device errors follow, then firmware mismatch against hardware
        /// or ICP, an open error and connect success.
        /// </summary>
        public const string ATLink_SerialNumber_Info = "ATLink_SerialNumber_Info";
        public const string ATLink_FWVersion_Info = "ATLink_FWVersion_Info";
        public const string ATLink_AIN_Info = "ATLink_AIN_Info";
        public const string ATLink_Version_Info = "ATLink_Version_Info";
        public const string HID_Init_Error_Info = "HID_Init_Error_Info";
        public const string ATLink_NoDevice_Error_Info = "ATLink_NoDevice_Error_Info";
        public const string ATLink_FileFWNotMatchHW_Info = "ATLink_FileFWNotMatchHW_Info";
        public const string ATLink_FileFWNotMatchICP_Info = "ATLink_FileFWNotMatchICP_Info";
        public const string ATLink_DeviceOpen_Error_Info = "ATLink_DeviceOpen_Error_Info";
        public const string ATLink_Connect_Success_Info = "ATLink_Connect_Success_Info";

        //添加固件信息
        public const string MultiFile_Address_Same_Info = "MultiFile_Address_Same_Info";
        /// <summary>
        /// The firmware-add keys flag a repeated address or address sector, for multiple files or
        /// for a hex file. They also cover the file count limit, no device, a device change and its
        /// failure, and closing the download form.
        /// </summary>
        public const string MultiFile_AddressSector_Same_Info = "MultiFile_AddressSector_Same_Info";
        public const string HexFile_AddressSector_Same_Info = "HexFile_AddressSector_Same_Info";
        public const string MultiFile_Max_Number_Info = "MultiFile_Max_Number_Info";
        public const string MultiFile_Add_NoDevice_Info = "MultiFile_Add_NoDevice_Info";
        public const string Change_Device_Info = "Change_Device_Info";
        public const string Change_Device_Failed_Info = "Change_Device_Failed_Info";
        public const string Close_DownloadForm_Info = "Close_DownloadForm_Info";
        public const string Encryption_Key_Error_Info = "Encryption_Key_Error_Info";
        /// <summary>
        /// The encryption keys include two key-error variants, numbered by suffix, and a file
        /// error. Finished and failed results follow, with a JLINK file-format key between them.
        /// </summary>
        public const string Encryption_Key_Error1_Info = "Encryption_Key_Error1_Info";
        public const string Encryption_File_Error_Info = "Encryption_File_Error_Info";
        public const string JLINK_NotSupport_FileFormat_Info = "JLINK_NotSupport_FileFormat_Info";
        public const string Encryption_File_Finished_Info = "Encryption_File_Finished_Info";
        public const string Encryption_File_failed_Info = "Encryption_File_failed_Info";

        //代码编号
        public const string ATLink_CodeNum_ParamError_Info = "ATLink_CodeNum_ParamError_Info";
        /// <summary>
        /// The code-number keys cover a parameter error and a modify message.
        /// </summary>
        public const string ATLink_CodeNum_Modify_Info = "ATLink_CodeNum_Modify_Info";

        //离线工程
        public const string ATLink_Storage_Full_Info = "ATLink_Storage_Full_Info";
        /// <summary>
        /// The offline-project keys cover full storage, deleting a configuration (success or
        /// failure), finished reading a configuration, programming progress and None_Info. They
        /// also cover no usable project, no target and a cancel key.
        /// </summary>
        public const string ATLink_DeleteConf_Success_Info = "ATLink_DeleteConf_Success_Info";
        public const string ATLink_DeleteConf_Failed_Info = "ATLink_DeleteConf_Failed_Info";
        public const string ATLink_ReadConf_Finish_Info = "ATLink_ReadConf_Finish_Info";
        public const string OfflineProject_Programming_Info = "OfflineProject_Programming_Info";
        public const string None_Info = "None_Info";
        public const string No_Invalid_Project_Info = "No_Invalid_Project_Info";
        public const string ATLink_NOTarget_Info = "ATLink_NOTarget_Info";
        public const string ATLink_OfflineBF_Cancel_Info = "ATLink_OfflineBF_Cancel_Info";

        //操作模式
        public const string ATLink_ButtonFree_Mode_Info = "ATLink_ButtonFree_Mode_Info";
        /// <summary>
        /// The operation-mode keys cover button-free mode, its not-connected case and a busy state.
        /// Numbered options follow: two EncType keys, four EraseOption keys and two ResetOption
        /// keys, each digit with its own resource entry. A download-count error and a HEX part key
        /// close the set.
        /// </summary>
        public const string ATLink_ButtonFree_Mode_NotConnect_Info = "ATLink_ButtonFree_Mode_NotConnect_Info";
        public const string ATLink_BUSY_Info = "ATLink_BUSY_Info";
        public const string ATLink_EncType0_Info = "ATLink_EncType0_Info";
        public const string ATLink_EncType1_Info = "ATLink_EncType1_Info";
        public const string ATLink_EraseOption0_Info = "ATLink_EraseOption0_Info";
        public const string ATLink_EraseOption1_Info = "ATLink_EraseOption1_Info";
        public const string ATLink_EraseOption2_Info = "ATLink_EraseOption2_Info";
        public const string ATLink_EraseOption3_Info = "ATLink_EraseOption3_Info";
        public const string ATLink_ResetOption0_Info = "ATLink_ResetOption0_Info";
        public const string ATLink_ResetOption1_Info = "ATLink_ResetOption1_Info";
        public const string ATLink_HEX_Part_Info = "ATLink_HEX_Part_Info";
        public const string ATLink_DownloadTimes_Error_Info = "ATLink_DownloadTimes_Error_Info";
        
        //在线升级
        public const string ATLink_FWUpdata_NoApp_Info = "ATLink_FWUpdata_NoApp_Info";
        /// <summary>
        /// The online firmware update keys cover no app, cancel, finished, failed, processing,
        /// finished-then-reconnect and a confirm prompt. Two more keys cover a higher version, one
        /// informative and one asking for confirmation.
        /// </summary>
        public const string ATLink_FWUpdata_Cancel_Info = "ATLink_FWUpdata_Cancel_Info";
        public const string ATLink_FWUpdata_Finished_Info = "ATLink_FWUpdata_Finished_Info";
        public const string ATLink_FWUpdata_Failed_Info = "ATLink_FWUpdata_Failed_Info";
        public const string ATLink_FWUpdata_Processing_Info = "ATLink_FWUpdata_Processing_Info";
        public const string ATLink_FWUpdata_Finished_Reconnect_Info = "ATLink_FWUpdata_Finished_Reconnect_Info";
        public const string ATLink_FWUpdata_Confirm_Info = "ATLink_FWUpdata_Confirm_Info";
        public const string ATLink_FWUpdata_HighVersion_Info = "ATLink_FWUpdata_HighVersion_Info";
        public const string ATLink_FWUpdata_HighVersion_Confirm_Info = "ATLink_FWUpdata_HighVersion_Confirm_Info";

        /// <summary>
        /// These ATLink keys cover no FAP, cancel and canceling, full download count and the
        /// offline storage area. They also cover a failed file open, a storage area or size that is
        /// not enough, and a project descriptor error.
        /// </summary>
        public const string ATLink_No_FAP_Info = "ATLink_No_FAP_Info";
        public const string ATLink_Operation_Cancel_Info = "ATLink_Operation_Cancel_Info";
        public const string ATLink_Operation_Canceling_Info = "ATLink_Operation_Canceling_Info";
        public const string ATLink_DownloadTimes_Full_Info = "ATLink_DownloadTimes_Full_Info";
        public const string ATLink_Offline_StorageArea_Info = "ATLink_Offline_StorageArea_Info";
        public const string Open_File_Failed_Info = "Open_File_Failed_Info";
        public const string ATLink_Offline_SA_NotEnough_Info = "ATLink_Offline_SA_NotEnough_Info";
        public const string ATLink_Offline_SASize_NotEnough_Info = "ATLink_Offline_SASize_NotEnough_Info";
        public const string ATLink_Offline_ProjectDescriptor_Error_Info = "ATLink_Offline_ProjectDescriptor_Error_Info";

        /// <summary>
        /// The input-check keys cover hex format, 4-byte and 2-byte alignment, letters-and-numbers
        /// only and numbers only. Output voltage modify and error keys follow.
        /// </summary>
        public const string Input_HEX_Error_Info = "Input_HEX_Error_Info";
        public const string Input_4BytesAligned_Error_Info = "Input_4BytesAligned_Error_Info";
        public const string Input_2BytesAligned_Error_Info = "Input_2BytesAligned_Error_Info";
        public const string Input_Letters_Numbers_Error_Info = "Input_Letters_Numbers_Error_Info";
        public const string Input_Numbers_Error_Info = "Input_Numbers_Error_Info"; 
        public const string ATLink_Output_VoltageValue_Modify_Info = "ATLink_Output_VoltageValue_Modify_Info";
        public const string ATLink_Output_VoltageValue_Error_Info = "ATLink_Output_VoltageValue_Error_Info";

        //Erase页面
        public const string Flash_All_Erase_Info = "Flash_All_Erase_Info";
        /// <summary>
        /// The Erase page has full-erase keys for Flash, SPIM, SYSM, QSPI and everything, a
        /// separate And_Info key and a sector full-erase key. Each is fetched on its own; nothing
        /// here joins them.
        /// </summary>
        public const string SPIM_All_Erase_Info = "SPIM_All_Erase_Info";
        public const string SYSM_All_Erase_Info = "SYSM_All_Erase_Info";
        public const string QSPI_All_Erase_Info = "QSPI_All_Erase_Info";
        public const string All_Erase_Info = "All_Erase_Info";
        public const string And_Info = "And_Info";
        public const string Sector_All_Erase_Info = "Sector_All_Erase_Info";

        /// <summary>
        /// Info_Disable and Info_Enable are a plain pair of state keys used as they stand.
        /// </summary>
        public const string Info_Disable = "Info_Disable";
        public const string Info_Enable = "Info_Enable";


        /// <summary>
        /// Slib password input errors are keyed separately for disabling and for enabling.
        /// </summary>
        public const string Info_Slib_DisablePassword_InputError = "Info_Slib_DisablePassword_InputError";
        public const string Info_Slib_EnablePassword_InputError = "Info_Slib_EnablePassword_InputError";

        /// <summary>
        /// Slib disable has wait, succeeded and failed keys. Slib_RemainTimes_LessThanTen_Info
        /// covers a remaining count below ten.
        /// </summary>
        public const string Disable_Slib_Wait_Info = "Disable_Slib_Wait_Info";
        public const string Disable_Slib_succeed_Info = "Disable_Slib_succeed_Info";
        public const string Disable_Slib_failed_Info = "Disable_Slib_failed_Info";
        public const string Slib_RemainTimes_LessThanTen_Info = "Slib_RemainTimes_LessThanTen_Info";

        /// <summary>
        /// Slib enable has wait, succeeded and failed keys, matching the disable triple above.
        /// </summary>
        public const string Enable_Slib_Wait_Info = "Enable_Slib_Wait_Info";
        public const string Enable_Slib_succeed_Info = "Enable_Slib_succeed_Info";
        public const string Enable_Slib_failed_Info = "Enable_Slib_failed_Info";

        /// <summary>
        /// These keys use upper-case SLIB where others use Slib. Because lookup is case-sensitive
        /// by default, Info_SLIB_PAGE_ERROR and a name like Info_Slib_Page_Error would be two
        /// different entries.
        /// </summary>
        public const string Info_SLIB_HASBEEN_ENABLE_ERROR = "Info_SLIB_HASBEEN_ENABLE_ERROR";
        public const string Info_SLIB_PAGE_ERROR = "Info_SLIB_PAGE_ERROR";
        /// <summary>
        /// The three begin-page messages, numbered 1 to 3, are three separate resource entries.
        /// </summary>
        public const string Info_SLIB_BEGINPAGE_MESSAGE1 = "Info_SLIB_BEGINPAGE_MESSAGE1";
        public const string Info_SLIB_BEGINPAGE_MESSAGE2 = "Info_SLIB_BEGINPAGE_MESSAGE2";
        public const string Info_SLIB_BEGINPAGE_MESSAGE3 = "Info_SLIB_BEGINPAGE_MESSAGE3";

        /// <summary>
        /// The Slib status keys cover a password error, a null status, already disabled, a sector
        /// selection error and two numbered compare errors. They also cover a sector or block that
        /// must not be erased and an operating sector inside Slib.
        /// </summary>
        public const string Info_SLIB_PASSWORD_ERROR = "Info_SLIB_PASSWORD_ERROR";
        public const string Info_Slib_Status_Null = "Info_Slib_Status_Null";
        public const string Info_Slib_Hasbeen_Disable = "Info_Slib_Hasbeen_Disable";
        public const string Info_Sector_Select_Error1 = "Info_Sector_Select_Error1";
        public const string Info_Slib_Enable_Compare_Error1 = "Info_Slib_Enable_Compare_Error1";
        public const string Info_Slib_Enable_Compare_Error2 = "Info_Slib_Enable_Compare_Error2";
        public const string Info_Slib_Sector_No_Erase = "Info_Slib_Sector_No_Erase";
        public const string Info_Slib_Block_No_Erase = "Info_Slib_Block_No_Erase";
        public const string Info_Slib_OperateSector_InSlib = "Info_Slib_OperateSector_InSlib";


        /// <summary>
        /// These offline keys cover a descriptor or a file name that is too long.
        /// </summary>
        public const string Info_Offline_Descriptor_Greater = "Info_Offline_Descriptor_Greater";
        public const string Info_Offline_Filename_Greater = "Info_Offline_Filename_Greater";

        /// <summary>
        /// The length errors cover SN and AIN. CANNOT_FF00_Error_Info is used as spelled.
        /// </summary>
        public const string SN_Length_Error_Info = "SN_Length_Error_Info";
        public const string AIN_Length_Error_Info = "AIN_Length_Error_Info";
        public const string CANNOT_FF00_Error_Info = "CANNOT_FF00_Error_Info";

        /// <summary>
        /// The project-file keys cover saving for one ATLink (not supported, or an error) and
        /// saving one download (AIN error, or a general error). Two numbered status keys follow.
        /// </summary>
        public const string ProjectFile_SaveOneATLink_NotSupport_Error_Info = "ProjectFile_SaveOneATLink_NotSupport_Error_Info";
        public const string ProjectFile_SaveOneATLink_Error_Info = "ProjectFile_SaveOneATLink_Error_Info";
        public const string ProjectFile_SaveOneDownload_AIN_Error_Info = "ProjectFile_SaveOneDownload_AIN_Error_Info";
        public const string ProjectFile_SaveOneDownload_Error_Info = "ProjectFile_SaveOneDownload_Error_Info";
        public const string ProjectFile_Status1_Info = "ProjectFile_Status1_Info";
        public const string ProjectFile_Status2_Info = "ProjectFile_Status2_Info";

        //安全设置界面操作
        public const string Info_FAP_Enable = "Info_FAP_Enable";
        /// <summary>
        /// The security-settings keys cover FAP enable and disable, then enable at level 1 and
        /// level 2, each level with its own entry.
        /// </summary>
        public const string Info_FAP_Disable = "Info_FAP_Disable";
        public const string Info_FAP_Enable_Level1 = "Info_FAP_Enable_Level1";
        public const string Info_FAP_Enable_Level2 = "Info_FAP_Enable_Level2";

        /// <summary>
        /// The AP mode keys cover enable success and failure and an already-in-AP-mode case.
        /// </summary>
        public const string Enable_APMode_Success_Info = "Enable_APMode_Success_Info";
        public const string Enable_APMode_Fail_Info = "Enable_APMode_Fail_Info";
        public const string HasBeen_APMode_Info = "HasBeen_APMode_Info";

        /// <summary>
        /// AP mode also has a wait key and a warning key, kept apart from the result keys above.
        /// </summary>
        public const string Enable_APMode_Wait_Info = "Enable_APMode_Wait_Info";
        public const string Enable_APMode_Warning_Info = "Enable_APMode_Warning_Info";

        /// <summary>
        /// Cancel_Operation_Info is a generic cancel key, separate from
        /// ATLink_Operation_Cancel_Info.
        /// </summary>
        public const string Cancel_Operation_Info = "Cancel_Operation_Info";

        /// <summary>
        /// The SysMemo include keys cover multiple files and a Flash read. Address-range errors for
        /// multiple files follow for SysMemo, BLEMemo and QSPI.
        /// </summary>
        public const string MultiFile_Include_SysMemo_Info = "MultiFile_Include_SysMemo_Info";
        public const string ReadFlash_Include_SysMemo_Info = "ReadFlash_Include_SysMemo_Info";
        public const string MultiFile_AddrRange_SysMemo_Error_Info = "MultiFile_AddrRange_SysMemo_Error_Info";
        public const string MultiFile_AddrRange_BLEMemo_Error_Info = "MultiFile_AddrRange_BLEMemo_Error_Info";
        public const string MultiFile_AddrRange_QSPI_Error_Info = "MultiFile_AddrRange_QSPI_Error_Info";

        /// <summary>
        /// These keys cover errors for the FAP level choice and the AP mode key.
        /// </summary>
        public const string FAP_LevelChoose_Error_Info = "FAP_LevelChoose_Error_Info";
        public const string APMode_key_Error_Info = "APMode_key_Error_Info";

        /// <summary>
        /// The delete-confirm key pairs with Ensure_EraseOperation_Info, which is the erase-confirm
        /// key.
        /// </summary>
        public const string Ensure_DeleteOperation_Info = "Ensure_DeleteOperation_Info";

        /// <summary>
        /// The download-time checks cover a FAP conflict and a Bank3 flash DA that is not 4-byte
        /// aligned.
        /// </summary>
        public const string Download_FAPConflict_Error_Info = "Download_FAPConflict_Error_Info";
        public const string Bank3_FlashDA_not4BytesError_Info = "Bank3_FlashDA_not4BytesError_Info";

        //SWD引脚检测
        public const string SWD_Detect_Error_Info = "SWD_Detect_Error_Info";
        /// <summary>
        /// SWD pin detection has an error key above and a finished key here.
        /// </summary>
        public const string SWD_Detect_Finished_Info = "SWD_Detect_Finished_Info";

        /// <summary>
        /// Senior_Protection_Info is a single key with no companions in this block.
        /// </summary>
        public const string Senior_Protection_Info = "Senior_Protection_Info";

        //LCD屏消息框
        public const string ATLink_LCDConnect_Error_Info = "ATLink_LCDConnect_Error_Info";

        // 调试
        public const string Debug_Read_Address_Info = "Debug_Read_Address_Info";
        /// <summary>
        /// The debug keys cover read and write, each with address, length, success and failure. A
        /// separate key reports an error while getting the data to write.
        /// </summary>
        public const string Debug_Read_Length_Info = "Debug_Read_Length_Info";
        public const string Debug_Read_Success_Info = "Debug_Read_Success_Info";
        public const string Debug_Read_Failed_Info = "Debug_Read_Failed_Info";
        public const string Debug_Write_Address_Info = "Debug_Write_Address_Info";
        public const string Debug_Write_Length_Info = "Debug_Write_Length_Info";
        public const string Debug_Write_Success_Info = "Debug_Write_Success_Info";
        public const string Debug_Write_Failed_Info = "Debug_Write_Failed_Info";
        public const string Debug_Get_WriteData_Error_Info = "Debug_Get_WriteData_Error_Info";


        //联网请求
        public const string ICP_New_Version_Info = "ICP_New_Version_Info";
        /// <summary>
        /// The network keys cover ICP: a new version, download success and failure, connection
        /// failure, already latest and a failure to open the link. ATLink firmware keys follow: a
        /// new version, a download failure, format and failure errors for the downloaded file, and
        /// a default-file upgrade.
        /// </summary>
        public const string ICP_Download_Success_Info = "ICP_Download_Success_Info";
        public const string ICP_Download_Failed_Info = "ICP_Download_Failed_Info";
        public const string ICP_Network_Connection_Failed_Info = "ICP_Network_Connection_Failed_Info";
        public const string ICP_Current_New_Version_Info = "ICP_Current_New_Version_Info";
        public const string Open_Download_Link_Failed_Info = "Open_Download_Link_Failed_Info";
        public const string ATLink_New_Version_Info = "ATLink_New_Version_Info";
        public const string ATLinkFW_Download_Failed_Info = "ATLinkFW_Download_Failed_Info";
        public const string Downloaded_FWFile_Format_Error_Info = "Downloaded_FWFile_Format_Error_Info";
        public const string Downloaded_FWFile_Failed_Error_Info = "Downloaded_FWFile_Failed_Error_Info";
        public const string Upgrade_Default_ATLinkFWFile_Info = "Upgrade_Default_ATLinkFWFile_Info";

        //计算校验和
        public const string CRC_inSlibOrOtherArea_MixedError_Info = "CRC_inSlibOrOtherArea_MixedError_Info";
        /// <summary>
        /// The CRC calculation keys cover a mixed Slib and other-area error, success, failure and
        /// in-progress. They also include an F413 maximum-length warning.
        /// </summary>
        public const string CRC_Calculation_Succeed_Info = "CRC_Calculation_Succeed_Info";
        public const string CRC_Calculation_Failed_Info = "CRC_Calculation_Failed_Info";
        public const string CRC_Calculating_Info = "CRC_Calculating_Info";
        public const string CRC_F413_MaxLeng_Warning_Info = "CRC_F413_MaxLeng_Warning_Info";

        // 读取校验
        public const string Memory_ReadCheck_Error_Info = "Memory_ReadCheck_Error_Info";
        /// <summary>
        /// Read check has an error key above and a success key here.
        /// </summary>
        public const string Memory_ReadCheck_Success_Info = "Memory_ReadCheck_Success_Info";

        //添加Key
        public const string OTP2_Key_SPIM_Name_Info = "OTP2_Key_SPIM_Name_Info";
        /// <summary>
        /// There are OTP2 key name labels for SPIM and QSPI.
        /// </summary>
        public const string OTP2_Key_QSPI_Name_Info = "OTP2_Key_QSPI_Name_Info";

        // 添加QSPI
        //sector erase
        public const string QSPI_Sector_Erase_Info = "QSPI_Sector_Erase_Info";
        /// <summary>
        /// The QSPI erase keys name sector, block and chip erase. Wait, finished and failed triples
        /// follow for sector, block and all-space erase.
        /// </summary>
        public const string QSPI_Block_Erase_Info = "QSPI_Block_Erase_Info";
        public const string QSPI_Chip_Erase_Info = "QSPI_Chip_Erase_Info";
        public const string QSPI_Sector_Erase_Wait_Info = "QSPI_Sector_Erase_Wait_Info";
        public const string QSPI_Sector_Erase_Finished_Info = "QSPI_Sector_Erase_Finished_Info";
        public const string QSPI_Sector_Erase_Failed_Info = "QSPI_Sector_Erase_Failed_Info";
        //BLock擦除信息
        public const string QSPI_Block_Erase_Wait_Info = "QSPI_Block_Erase_Wait_Info";
        /// <summary>
        /// The block-erase finished and failed keys match the sector triple above.
        /// </summary>
        public const string QSPI_Block_Erase_Finished_Info = "QSPI_Block_Erase_Finished_Info";
        public const string QSPI_Block_Erase_Failed_Info = "QSPI_Block_Erase_Failed_Info";
        //全片擦除信息
        public const string QSPI_AllSpace_Erase_Wait_Info = "QSPI_AllSpace_Erase_Wait_Info";
        /// <summary>
        /// The all-space erase keys are wait, done and failed, matching the BLE all-space keys in
        /// shape.
        /// </summary>
        public const string QSPI_AllSpace_Erase_Info = "QSPI_AllSpace_Erase_Info";
        public const string QSPI_AllSpace_Erase_Failed_Info = "QSPI_AllSpace_Erase_Failed_Info";
        //Config和GPIO时钟配置失败
        public const string QSPI_Config_Failed_Info = "QSPI_Config_Failed_Info";
        /// <summary>
        /// The QSPI setup failure keys cover config, clock enable, GPIO config, setting the
        /// register base address and setting the state.
        /// </summary>
        public const string QSPI_Clock_Enable_Failed_Info = "QSPI_Clock_Enable_Failed_Info";
        public const string QSPI_GPIO_Config_Failed_Info = "QSPI_GPIO_Config_Failed_Info";
        public const string QSPI_Set_Register_Base_Addr_Failed_Info = "QSPI_Set_Register_Base_Addr_Failed_Info";
        public const string QSPI_Set_State_Failed_Info = "QSPI_Set_State_Failed_Info";
        //下载信息
        public const string QSPI_Verification_Failed_Info = "QSPI_Verification_Failed_Info";

        /// <summary>
        /// QSPI download has failed, success and programming keys, separate from the Flash download
        /// keys.
        /// </summary>
        public const string QSPI_Download_Failed_Info = "QSPI_Download_Failed_Info";
        public const string QSPI_Download_Success_Info = "QSPI_Download_Success_Info";
        public const string QSPI_Download_Programming_Info = "QSPI_Download_Programming_Info";
        /// <summary>
        /// QSPI configuration keys cover a saved configuration and a configuration file that failed
        /// to open.
        /// </summary>
        public const string Save_QSPI_Configuration_Success_Info = "Save_QSPI_Configuration_Success_Info";
        //页面操作
        public const string Open_QSPI_Configuration_File_Failed_Info = "Open_QSPI_Configuration_File_Failed_Info";
        //全片读取
        public const string QSPI_Read_Finished_Info = "QSPI_Read_Finished_Info";
        /// <summary>
        /// QSPI read has finished and failed keys, apart from the general memory read pair.
        /// </summary>
        public const string QSPI_Read_Failed_Info = "QSPI_Read_Failed_Info";
        //未使能QSPI
        public const string QSPI_Disabled_Info = "QSPI_Disabled_Info";
        //器件异常
        public const string QSPI_Read_DeviceID_Failed_Info = "QSPI_Read_DeviceID_Failed_Info";
        //Jlink不支持QSPI
        public const string QSPI_JLink_NotSupport_Info = "QSPI_JLink_NotSupport_Info";
        /// <summary>
        /// These QSPI keys cover including QSPI in multiple files or a Flash read, and an address
        /// JLink does not support. QSPI_JLink_NotSupport_Info above is the general case.
        /// </summary>
        public const string MultiFile_Include_QSPI_Info = "MultiFile_Include_QSPI_Info";
        public const string ReadFlash_Include_QSPI_Info = "ReadFlash_Include_QSPI_Info";
        public const string Addr_QSPI_JLink_NotSupport_Info = "Addr_QSPI_JLink_NotSupport_Info";

        // OTP数据操作
        public const string OTP_Write_Data_No_Selected_Info = "OTP_Write_Data_No_Selected_Info";
        /// <summary>
        /// The OTP keys cover read and write for data and for lock, with separate failure keys.
        /// Success keys follow, then saving data or lock to a file and a no-support key.
        /// </summary>
        public const string OTP_Read_Data_Failed_Info = "OTP_Read_Data_Failed_Info";
        public const string OTP_Read_Lock_Failed_Info = "OTP_Read_Lock_Failed_Info";
        public const string OTP_Read_Success_Info = "OTP_Read_Success_Info";
        public const string OTP_Write_Data_Failed_Info = "OTP_Write_Data_Failed_Info";
        public const string OTP_Write_Lock_Failed_Info = "OTP_Write_Lock_Failed_Info";
        public const string OTP_Write_Success_Info = "OTP_Write_Success_Info";
        public const string OTP_Save_Data_To_File_Success_Info = "OTP_Save_Data_To_File_Success_Info";
        public const string OTP_Save_Data_To_File_Failed_Info = "OTP_Save_Data_To_File_Failed_Info";
        public const string OTP_Save_Lock_To_File_Failed_Info = "OTP_Save_Lock_To_File_Failed_Info";
        public const string OTP_No_Support_Info = "OTP_No_Support_Info";

        //OTP数据加载
        public const string Info_OTPData_Loadfile_Path_Error = "Info_OTPData_Loadfile_Path_Error";
        /// <summary>
        /// OTP data loading has a path error key above and a failed key here.
        /// </summary>
        public const string Info_OTPData_Loadfile_Failed = "Info_OTPData_Loadfile_Failed";

        //添加OTP
        public const string Info_Clear_OTP_TABLE = "Info_Clear_OTP_TABLE";
        //SSB粒度,OTP和LOCK数据信息
        public const string Info_SSB_nWDT_ATO_EN = "Info_SSB_nWDT_ATO_EN";
        /// <summary>
        /// There is one SSB option key per option field, eight in all, counting
        /// Info_SSB_nWDT_ATO_EN above.
        /// </summary>
        public const string Info_SSB_nDEPSLP_RST = "Info_SSB_nDEPSLP_RST";
        public const string Info_SSB_nSTDBY_RST = "Info_SSB_nSTDBY_RST";
        public const string Info_SSB_BTOPT = "Info_SSB_BTOPT";
        public const string Info_SSB_nBOOT1 = "Info_SSB_nBOOT1";
        public const string Info_SSB_nDEPSLP_WDT = "Info_SSB_nDEPSLP_WDT";
        public const string Info_SSB_nSTDBY_WDT = "Info_SSB_nSTDBY_WDT";
        public const string Info_SSB_nRAM_PRT_CHK = "Info_SSB_nRAM_PRT_CHK";

        /// <summary>
        /// Input_Data_Out_Max_Info stands alone after the SSB keys.
        /// </summary>
        public const string Input_Data_Out_Max_Info = "Input_Data_Out_Max_Info";
        //QSPI型号信息
        public const string QSPI_Read_DeviceID_Tips_Info = "QSPI_Read_DeviceID_Tips_Info";
        //RESET引脚
        public const string Info_Reset_Input_OutPut = "Info_Reset_Input_OutPut";
        /// <summary>
        /// The RESET pin keys cover input-output, input and GPIO.
        /// </summary>
        public const string Info_Reset_Input = "Info_Reset_Input";
        public const string Info_GPIO = "Info_GPIO";

        /// <summary>
        /// There is one key per product line, seven in all, from Mainstream to WirelessBLE.
        /// </summary>
        public const string ProductLines_Mainstream_Info = "ProductLines_Mainstream_Info";
        public const string ProductLines_Valueline_Info = "ProductLines_Valueline_Info";
        public const string ProductLines_HighPerformance_Info = "ProductLines_HighPerformance_Info";
        public const string ProductLines_Automotive_Info = "ProductLines_Automotive_Info";
        public const string ProductLines_Motor_Info = "ProductLines_Motor_Info";
        public const string ProductLines_LowPower_Info = "ProductLines_LowPower_Info";
        public const string ProductLines_WirelessBLE_Info = "ProductLines_WirelessBLE_Info";

        /// <summary>
        /// This single manager is shared by every caller in the process. It stays null until
        /// SetResource runs, so a GetInfoString call before that throws NullReferenceException.
        /// Each SetResource call replaces it.
        /// </summary>
        private static ResourceManager m_ResourceManager;

        /// <summary>
        /// The type argument only selects the assembly: Assembly.GetAssembly returns the assembly
        /// that defines it, and a null type throws ArgumentNullException. The ResourceManager
        /// constructor does not load resources. A wrong base name only surfaces on the first
        /// lookup, as MissingManifestResourceException.
        /// </summary>
        public static void SetResource(string strBaseName, Type type)
        {
            m_ResourceManager = new ResourceManager(strBaseName, Assembly.GetAssembly(type));
        }

        /// <summary>
        /// GetObject with no culture argument uses the thread's CurrentUICulture and falls back
        /// through parent cultures to the neutral resources. For example, with zh-CN it tries
        /// zh-CN, then zh, then the neutral set.
        /// </summary>
        public static string GetInfoString(string strName)
        {
            // If no culture holds strName, GetObject returns null and the ToString call throws
            // NullReferenceException. A null strName throws ArgumentNullException. A non-string
            // entry returns that object's own ToString result.
            return m_ResourceManager.GetObject(strName).ToString();
        }
    }



}
