using System;
using System.Collections;
using System.Collections.Generic;   
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MivoNia
{
    /// <summary>
    /// Every member is static, so the class is never instantiated and each field is one
    /// program-wide value; whatever one caller writes here is what every later reader sees, with no
    /// copies per window or per operation.
    /// </summary>
    class ShareParameter
    {

        //检测工具软件更新
        public static bool ShowFWUpgradeBox = true;
        //检测在线升级XML文件更新
        public static bool ShowVersionUpgradeBox = true;


        //下载地址
        public const string URL_BASE_ADDR = @"http://download.vendor.example/download/";
        /// <summary>
        /// The alternative download roots sit beside URL_BASE_ADDR; only URL_BASE_ADDR is used here
        /// as the initial value of URLBaseAddress, and the two file names are meant to be appended
        /// to whichever root is in use.
        /// </summary>
        public const string URL_BASE_ADDR_SE = @"https://www.vendor.example/download/";
        public const string URL_BASE_ADDR_SE_EN = @"https://www.vendor-global.example/download/";
        public const string URL_XMLVERSION_FILENAME = @"ResourceXmlVersion.xml";
        public const string URL_XMLRESOURCE_FILENAME = @"WeldefenDownloadResource.xml";
        //下载地址，config.xml的URLBaseAddress，默认URL_BASE_ADDR
        public static string URLBaseAddress = URL_BASE_ADDR;


        /// <summary>
        /// Holds the debug base address for the current device; it stays 0 until
        /// DetermineMCUBaseAddr copies one of the two constants below into it.
        /// </summary>
        public static uint AT32MCU_DEBUGBASE_ADDR = 0; 
        public const uint AT32MCU_DEBUGBASE_ADDR_M4 = 0xE004_2000;
        public const uint AT32MCU_DEBUGBASE_ADDR_M0 = 0x4001_5800;

        /// <summary>
        /// Same pattern as AT32MCU_DEBUGBASE_ADDR: 0 until DetermineMCUBaseAddr chooses between the
        /// F435/F437 value and the other value.
        /// </summary>
        public static uint AT32MCU_REDAREGBASE_ADDR = 0; 
        public const uint AT32MCU_REDAREGBASE_ADDR_F435F437 = 0x4002_3C00;
        public const uint AT32MCU_REDAREGBASE_ADDR_OTHER = 0x40022000;

        public const int ICP_TOOL_VERSION = 0x0003_0020;

        //连接操作结果(与CLinkInterface的返回值和GetLinkHandle比较)
        public const byte RESULT_SUCCESS = 0;
        public const byte RESULT_ERROR_OPERATE_FAIL = 1;
        /// <summary>
        /// Declared as int, unlike the byte results above, so the value -1 can be stored and cannot
        /// be confused with RESULT_SUCCESS (0) or RESULT_ERROR_OPERATE_FAIL (1).
        /// </summary>
        public const int ATLink_Open_Faild = -1;

        /// <summary>
        /// Offline MCU model indexes: members that have an ATLinkOfflineSetting.*_OFFLINE_INDEX
        /// constant carry its value, the others follow after the last one (24).
        /// </summary>
        public enum MCUModleIndex
        {
            Index_AT32F403_OFFLINE = ATLinkOfflineSetting.AT32F403_OFFLINE_INDEX,
            Index_AT32F413_OFFLINE = ATLinkOfflineSetting.AT32F413_OFFLINE_INDEX,
            Index_AT32F415_OFFLINE = ATLinkOfflineSetting.AT32F415_OFFLINE_INDEX,
            Index_AT32F403A_OFFLINE = ATLinkOfflineSetting.AT32F403A_OFFLINE_INDEX,
            Index_AT32F407_OFFLINE = ATLinkOfflineSetting.AT32F407_OFFLINE_INDEX,
            Index_AT32F421_OFFLINE = ATLinkOfflineSetting.AT32F421_OFFLINE_INDEX,
            Index_AT32F435_OFFLINE = ATLinkOfflineSetting.AT32F435_OFFLINE_INDEX,
            Index_AT32F437_OFFLINE = ATLinkOfflineSetting.AT32F437_OFFLINE_INDEX,
            Index_AT32F425_OFFLINE = ATLinkOfflineSetting.AT32F425_OFFLINE_INDEX,
            Index_AT32WB415_OFFLINE = ATLinkOfflineSetting.AT32WB415_OFFLINE_INDEX,
            Index_AT32F423_OFFLINE = ATLinkOfflineSetting.AT32F423_OFFLINE_INDEX,
            Index_AT32F405_OFFLINE = ATLinkOfflineSetting.AT32F405_OFFLINE_INDEX,
            Index_AT32F402_OFFLINE = ATLinkOfflineSetting.AT32F402_OFFLINE_INDEX,
            Index_AT32F490_OFFLINE = ATLinkOfflineSetting.AT32F490_OFFLINE_INDEX,
            Index_AT32F455_OFFLINE = ATLinkOfflineSetting.AT32F455_OFFLINE_INDEX,
            Index_AT32F456_OFFLINE = ATLinkOfflineSetting.AT32F456_OFFLINE_INDEX,
            Index_AT32F457_OFFLINE = ATLinkOfflineSetting.AT32F457_OFFLINE_INDEX,
            Index_AT32A423_OFFLINE = ATLinkOfflineSetting.AT32A423_OFFLINE_INDEX,
            Index_AT32G412_OFFLINE = ATLinkOfflineSetting.AT32G412_OFFLINE_INDEX,
            Index_AT32F422_OFFLINE = ATLinkOfflineSetting.AT32F422_OFFLINE_INDEX,
            /// <summary>
            /// The explicit 25 restarts numbering so the following members get 26 to 33 (A403CRCT7
            /// = 26 through G413 = 33). C# accepts duplicate enum values without complaint, so 25
            /// has to stay above every ATLinkOfflineSetting index used above, or two models would
            /// share one number.
            /// </summary>
            Index_AT32A403ARCL7_OFFLINE = 25,
            Index_AT32A403CRCT7_OFFLINE,
            Index_AT32A435_OFFLINE,
            Index_AT32A437_OFFLINE,
            Index_AT32F403ACRCT7_OFFLINE,
            Index_AT32F403ARCT7_OFFLINE,
            Index_AT32F421_NEW_OFFLINE,
            Index_AT32F458_OFFLINE,
            Index_AT32G413_OFFLINE
        }

        public static int AT32_WB415_BLE_SECTOR_SIZE = 512;//蓝牙扇区大小
        public static uint AT32_WB415_BLE_FLASH_SIZE = 0x27FF8;//蓝牙flash存储区大小
        /// <summary>
        /// Together with AT32_WB415_BLE_FLASH_SIZE this defines the BLE window [0, 0x27FF8) that
        /// CheckFileInMemoPos and txt_MacAddress_ValidInfo test against. With the default 0 start,
        /// every part starting below 0x27FF8 is flagged as BLE content, whatever the device.
        /// </summary>
        public static uint AT32_WB415_BLE_FLASH_ADDRESS = 0x0;//蓝牙flash存储区地址
        public static uint AT32_WB415_BLE_SECTORERASE_MAX_FLASH_SIZE = 0x027E00;//32KB块块擦除的最大地址

        /// <summary>
        /// Each non-zero value is a separate bit, so CheckFileInMemoPos can OR several into
        /// FileInMemoPos: a file with parts in main flash and in SPIM gets 1 | 2 = 3.
        /// FILE_POS_ERROR (0) means no bit was set, which is what a file whose parts match no
        /// window ends up with.
        /// </summary>
        public const uint FILE_POS_ERROR = 0;
        public const uint FILE_POS_IN_MAIN_FLASH = 1;
        public const uint FILE_POS_IN_SPIM_FLASH = 2;
        public const uint FILE_POS_IN_BOOT_FLASH = 4;
        public const uint FILE_POS_IN_BLE_FLASH = 8;
        public const uint FILE_POS_IN_QSPI_FLASH = 16;

        public const int ATCHIP_MCU_COR_M0 = 0;
        public const int ATCHIP_MCU_COR_M4 = 4;

        //====Base offset
        public const uint ATCHIP_FLASH_BASE_ADDRESS = (0x8000000);
        /// <summary>
        /// 0x8000000 + 0x400000 = 0x8400000, which is exactly ATCHIP_SPIM_BASE_ADDRESS. The range
        /// checks below therefore express main flash as [ATCHIP_FLASH_BASE_ADDRESS,
        /// ATCHIP_SPIM_BASE_ADDRESS) and never read this size directly.
        /// </summary>
        public const uint ATCHIP_FLASH_MAX_SIZE = (0x400000);
        public const uint ATCHIP_FLASH_PAGE_BEGININDEX = (0);

        public const uint ATCHIP_SPIM_BASE_ADDRESS = (0x8400000);
        /// <summary>
        /// The SPIM window spans 0x8400000 to 0x93FFFFF, which is 16 MiB. GetExtFlashSize turns a
        /// Bank3Size of "16MB" into the same 0x1000000.
        /// </summary>
        public const uint ATCHIP_SPIM_MAX_SIZE = (0x1000000);
        public const uint ATCHIP_SPIM_PAGE_SIZE = (4096);
        /// <summary>
        /// Sector indexes from the three memories share one int space and are kept apart by
        /// offsets. Main flash counts from 0, system memory from ATCHIP_SYS_PAGE_BEGININDEX
        /// (0x4000) and SPIM pages from 0x8000. Even 4 MB of main flash in 1 KB sectors needs only
        /// 0x400000 / 0x400 = 4096 indexes, below 0x4000. 16 MiB of SPIM in 4096-byte pages needs
        /// 4096 pages, ending at 0x8FFF. So the ranges never meet.
        /// </summary>
        public const uint ATCHIP_SPIM_PAGE_BEGININDEX = (0x8000);

        /// <summary>
        /// Several series share one OTP3 window: 421, 425 and L021 all use 0x1FFFE400 with 4096
        /// bytes, 423 and 405/402/490 both use 0x1FFFA400 with 20480 bytes, and M412/M416 and
        /// F422/F426 both use 0x1FFF8000 with 28672 bytes. The 415 window ends at 0x1FFFAC00 +
        /// 0x4800 = 0x1FFFF400.
        /// </summary>
        public const uint ATCHIP_OTP3_SIZE_415 = (18432);
        public const uint ATCHIP_OTP3_ADDRESS_415 = (0x1FFFAC00);
        public const uint ATCHIP_OTP3_SIZE_421 = (4096);
        public const uint ATCHIP_OTP3_ADDRESS_421 = (0x1FFFE400);
        public const uint ATCHIP_OTP3_SIZE_425 = (4096);
        public const uint ATCHIP_OTP3_ADDRESS_425 = (0x1FFFE400);
        public const uint ATCHIP_OTP3_SIZE_L021 = (4096);
        public const uint ATCHIP_OTP3_ADDRESS_L021 = (0x1FFFE400);
        public const uint ATCHIP_OTP3_SIZE_423 = (20480);
        public const uint ATCHIP_OTP3_ADDRESS_423 = (0x1FFFA400);
        public const uint ATCHIP_OTP3_SIZE_405_402_490 = (20480);
        public const uint ATCHIP_OTP3_ADDRESS_405_402_490 = (0x1FFFA400);
        public const uint ATCHIP_OTP3_SIZE_455_456_457 = (26624);
        public const uint ATCHIP_OTP3_ADDRESS_455_456_457 = (0x1FFF7C00);
        public const uint ATCHIP_OTP3_ADDRESS_M412_M416 = (0x1FFF8000);
        public const uint ATCHIP_OTP3_SIZE_M412_M416 = (28672);
        public const uint ATCHIP_OTP3_ADDRESS_F422_F426 = (0x1FFF8000);
        public const uint ATCHIP_OTP3_SIZE_F422_F426 = (28672);
        public const uint ATCHIP_SYS_PAGE_BEGININDEX = (0x4000);

        public const int OTP2_LENGTH_AT32F415 = 512;
        public const int OTP2_DATA_LENGTH_AT32F415 = 506;
        public const int OTP2_LENGTH_AT32 = 24;
        public const int OTP2_DATA_LENGTH_AT32 = 8;
        public const int OTP2_EPP_LENGTH_AT32 = 4;
        public const int OTP2_LENGTH_AT32F421 = 256;
        public const int OTP2_DATA_LENGTH_AT32F421 = 250;
        public const int OTP2_LENGTH_AT32F425 = 256;
        public const int OTP2_DATA_LENGTH_AT32F425 = 250;
        public const int OTP2_LENGTH_AT32L021 = 256;
        public const int OTP2_DATA_LENGTH_AT32L021 = 250;
        public const int OTP2_LENGTH_AT32F422_426 = 256;
        public const int OTP2_DATA_LENGTH_AT32F422_426 = 249;
        public const int OTP2_LENGTH_AT32F423 = 256;
        public const int OTP2_DATA_LENGTH_AT32F423 = 250;
        public const int OTP2_LENGTH_AT32F455_456_457 = 256;
        public const int OTP2_DATA_LENGTH_AT32F455_456_457 = 216;
        public const int OTP2_LENGTH_AT32F405_402_490 = 256;
        public const int OTP2_DATA_LENGTH_AT32F405_402 = 220;
        public const int OTP2_LENGTH_AT32F435F437_1 = 256;
        public const int OTP2_DATA_LENGTH_AT32F435F437_1 = 220;
        public const int OTP2_LENGTH_AT32F435F437_2 = 2048;
        /// <summary>
        /// 2048 - 36 = 2012 data bytes out of the 2048-byte OTP2 area.
        /// </summary>
        public const int OTP2_DATA_LENGTH_AT32F435F437_2 = (2048 - 36);
        public const int OTP2_EPP_LENGTH_AT32F435F437 = 20;
        public const int OTP2_LENGTH_AT32M412_M416_G412 = 256;
        public const int OTP2_DATA_LENGTH_AT32M412_M416 = 250;
        /// <summary>
        /// Equal to the largest OTP2 length above (OTP2_LENGTH_AT32F435F437_2), so a buffer of this
        /// size can hold any of the OTP2 areas listed.
        /// </summary>
        public const int OTP2_MAX_LENGTH = 2048;


        //====MCU Reg Addr
        public const uint AT32MCU_CORID_ADDR = 0xE000_ed00;
        public const uint AT32MCU_UID_ADDR = 0x1FFFF7F0;
        public const uint OTP2_BASE_ADDRESS_F435F437 = 0x1FFFC000;
        public const uint OTP2_BASE_ADDRESS_OTHER = 0x1FFFF800;


        /// <summary>
        /// This field and the settings below have no initializer, so strings start as null and
        /// numbers as 0 until some other code assigns them. The size helpers and number parsers in
        /// this class turn null or empty text into 0 rather than throwing.
        /// </summary>
        public static string strCurrentDir;

        public static byte FileCRCFillData = 0xFF;//CRC校验数据的填充值
        public static string LinkType;
        public static string Language;

        public static string JLinkPath;
        public static string JLinkXMLPath;
        public static int JlinkVersion;

        public static int AT32DeviceCore;
        public static string AT32DeviceCoreType;
        public static string AT32Device;
        public static MCUSERIALS AT32DeviceSerial;
        public static int Bank3Remap;

        public static string Port;
        public static int PortNum;

        public static string Address1;
        public static string Size1;
        public static string Speed;

        /// <summary>
        /// FlashSize and RAMSize are expected to hold text such as "256KB", and Bank3Size text such
        /// as "16MB"; GetFlashSize, GetRAMSize and GetExtFlashSize parse the decimal number in
        /// front of the unit. Bank3En is compared with the exact literal "false", so "False" does
        /// not count as disabled.
        /// </summary>
        public static string FlashSize;
        public static string RAMSize;
        public static string Bank3En;
        public static string Bank3Size;
        public static string Bank3TypeName;
        public static int Bank3Type;
        public static string Bank3FLASHDA;

        public static bool MCUIsAPMode; //flash_c2.37版本新增AP/MC模式判断


        public static bool QSPIEn;
        public static bool QSPIAdvancedEn;

        public static FileInfo CurrentDisplayFileInfo;

        public static string Memorystartsddress;
        public static int Memorychecksum;

        public static string ConfigFilePath;
        public static string QSPIConfigFilePath;
        public static string SaveFilePath = "";

        public static int DownloadEraseType;

        public static int DownloadBLEEraseType;
        public static int DownloadBLEDisableFAP;
        public static int DownloadBLEEnableFAP;

        public static int DownloadVerifyFlag;

        public static int DownloadSNFlag;
        public static int DownloadSNAddr;
        public static int DownloadSNStep;
        public static int DownloadSNLastNum;

        public static int DownloadResetRunFlag;
        public static int DownloadButtomFree;
        public static int ButtomFreeWaitTime;//等待时间(*100ms)

        public static int DownloadDisableFAP;
        public static int DownloadEnableFAP;
        public static int DownloadEnableFAPLevel;

        public static int DownloadMacFlag;
        public static int DownloadMacAddr;
        public static ulong DownloadMacLastValue;
        public static bool DownloadMacAutoIncrease;

        public static int ResetMode;
        public static int BitMode;

        public static int DownloadDisableSlib;
        public static int DownloadEnableSlib;

        public static int MCUSerialSelectIndex;
        public static int FlashCRCPositionIndex;
        public static int FlashCRCStartSectorIndex;
        public static int FlashCRCEndSectorIndex;

        /// <summary>
        /// OTP3 window of the current device. Both values are 0 until assigned, and while they are
        /// 0 the OTP3 branches of txt_address_ValidInfo and txt_SNaddress_ValidInfo match nothing.
        /// FlashGetSectorIndex also measures system-memory offsets from ATCHIP_OTP3_ADDRESS, so
        /// this field needs to hold the system memory start before that call.
        /// </summary>
        public static uint ATCHIP_OTP3_SIZE;
        public static uint ATCHIP_OTP3_ADDRESS;
        /// <summary>
        /// ReadQSPIConfigFromXml writes these from the selected address range. While both are 0, no
        /// start address passes startAddr &gt;= 0 &amp;&amp; startAddr &lt; 0 in
        /// CheckFileInMemoPos, so no QSPI bit is set.
        /// </summary>
        public static uint ATCHIP_QSPI_START_ADDRESS;
        public static uint ATCHIP_QSPI_END_ADDRESS;

        public static uint ATLinkDebugReadAddress;
        public static uint ATLinkDebugReadLength;
        public static uint ATLinkDebugReadBit;
        public static uint ATLinkDebugWriteAddress;
        public static uint ATLinkDebugWriteLength;
        public static uint ATLinkDebugWriteBit;

        public static uint OTP_Data_Address;
        public static int OTP_Data_Length;
        public static uint OTP_Lock_Address;
        public static int OTP_Lock_Length;

        public static int BLEFlashSectorSize;
        public static uint BLEFlashSize;
        /// <summary>
        /// txt_address_ValidInfo uses BLEFlashAddress and BLEFlashSize to accept addresses below
        /// main flash, but only while m_ConnectFlag reports a BLE connection.
        /// </summary>
        public static uint BLEFlashAddress;

        public static int i128KBEraseTime;
        public static int i256KBEraseTime;
        public static int i512KBEraseTime;
        public static int i1024KBEraseTime;

        public static int DownloadUserSystemDataFlag;//1:下载,0:不下载
        public static string DownloadUserSystemDataFilePath;

        public static int FlashSectorSize;
        public static int FlashBlockSize;

        public static ATLinkHWVerison ATLinkType;
        public static string ATLinkSerialsNumber;
        public static string ATLinkAINNumber;
        public static string ATLinkEncKeyForVerify;

        public static DeviceConnectStatus m_ConnectFlag;
        public static bool m_OnlineButtonFree;

        public static QSPICurrentConfigInfo QSPI_Current_Config;

        /// <summary>
        /// LoadQSPIConfigFromXml fills these lists. listQSPIConfigFromXml holds every QSPI
        /// selection with its pins, clock enables and address ranges; GetQSPIBaseAddr,
        /// GetQSPI_GPIO_PIN, GetQSPIClockEnableInfo, GetGPIOConfigPinList and getAddrRange search
        /// it. The three command lists are split by QSPI_COMMAND_TYPE. All four start as empty
        /// lists, not null.
        /// </summary>
        public static List<QSPI_CONFIG> listQSPIConfigFromXml = new List<QSPI_CONFIG>();
        public static List<QSPI_CMD_TYPE> listQSPIConfigCmdType = new List<QSPI_CMD_TYPE>();
        public static List<QSPI_CMD_TYPE> listQSPICustomCmdType = new List<QSPI_CMD_TYPE>();
        public static List<QSPI_CMD_TYPE> listQSPIOtherCmdType = new List<QSPI_CMD_TYPE>();
        public static uint QSPI_DeviceID = 0;

        /// <summary>
        /// Files queued for download. MultiFileDownloadAddrClashCheck compares each part of a new
        /// file against every part of every entry here.
        /// </summary>
        public static List<FileInfo> listFileInfo = new List<FileInfo>();
        /// <summary>
        /// A jagged array of seven rows of series names, grouped by row; reading one name takes
        /// both a row and a column index.
        /// </summary>
        public static string[][] ProductMCUTypeList =
        {
            new string[] {"AT32F402", "AT32F403", "AT32F403A", "AT32F405", "AT32F407", "AT32F413", "AT32F455",
                "AT32F456", "AT32F457", "AT32F490" },
            new string[] {"AT32F415", "AT32F421", "AT32F422", "AT32F423", "AT32F425", "AT32F426" },
            new string[] {"AT32F435", "AT32F437"},
            new string[] {"AT32A403A", "AT32A423"},
            new string[] {"AT32M412", "AT32M416", "AT32G412"},
            new string[] {"AT32L021"},
            new string[] {"AT32WB415"}            
        };
        /// <summary>
        /// Part numbers per series. DevicePartNoList, DeviceIDList and FlashSizeList line up by row
        /// and column: the first row has 17 entries in all three tables, the 413 row 13 and the 490
        /// row 2. A new part therefore has to go into the same position in all three. Row entries
        /// starting with "Universal" are catch-all choices, some split by sector size.
        /// </summary>
        public static string[][] DevicePartNoList =
        {
            new string[] {"Universal", "AT32F403ZCT6", "AT32F403VCT6", "AT32F403RCT6", "AT32F403CCT6", "AT32F403ZGT6", "AT32F403VGT6", "AT32F403RGT6", "AT32F403CGT6", "AT32F403ZET6 ", 
                "AT32F403VET6", "AT32F403RET6", "AT32F403CET6", "AT32F403CGU6", "AT32F403CEU6", "AT32F403CCU6", "AR8F403CGT6" },
            new string[] {"Universal-1KBytes/sector", "Universal-2KBytes/sector", "AT32F413RCT7", "AT32F413RBT7", "AT32F413CCT7", 
                "AT32F413CBT7", "AT32F413C8T7", "AT32F413KCU7-4", "AT32F413KBU7-4", "AT32F413CCU7", 
                "AT32F413CBU7", "AT32FEBKC8T7", "AT32F413TBU7" },
            new string[] {"Universal-1KBytes/sector", "Universal-2KBytes/sector", "AT32F415RCT7", "AT32F415CCT7", "AT32F415KCU7-4", "AT32F415RCT7-7", "AT32F415RBT7", "AT32F415CBT7", "AT32F415KBU7-4",
                "AT32F415RBT7-7", "AT32F415R8T7", "AT32F415C8T7", "AT32F415K8U7-4", "AT32F415R8T7-7", "AT32F415CCU7", "AT32F415CBU7", "AT32F415RCW", "AT32F415RBW", "KC9060"},
            new string[] {"Universal", "AT32F403AVCT7", "AT32F403ARCT7", "AT32F403ACCT7", "AT32F403ACCU7", "AT32F403AVET7", "AT32F403ARET7", "AT32F403ACET7", "AT32F403ACEU7", "AT32F403AVGT7",
                "AT32F403ARGT7", "AT32F403ACGT7", "AT32F403ACGU7", "AR8F403CGT6-A", "AT32F403AVGW"},
            new string[] {"Universal", "AT32F407VCT7", "AT32F407RCT7", "AT32F407VET7", "AT32F407RET7", "AT32F407VGT7", "AT32F407RGT7", "AT32F407AVCT7", "AT32F407AVGT7"},
            new string[] {"Universal", "AT32F421C8T7", "AT32F421K8T7", "AT32F421K8U7", "AT32F421K8U7-4", "AT32F421F8U7", "AT32F421F8P7", "AT32F421G8U7", "AT32F421C6T7","AT32F421K6T7",
                    "AT32F421K6U7", "AT32F421K6U7-4", "AT32F421F6U7", "AT32F421F6P7", "AT32F421G6U7", "AT32F421C4T7","AT32F421K4T7", "AT32F421K4U7" ,"AT32F421K4U7-4", "AT32F421F4U7", "AT32F421F4P7",
                    "AT32F421G4U7", "AT32F421PF8P7", "AT32F421PF4P7", "AT32F421C8W", "AT32F421C8W-YY", "AT32F4212C8T7"},
            new string[] {"Universal-2KBytes/sector", "Universal-4KBytes/sector", "AT32F435ZMT7", "AT32F435ZGT7", "AT32F435ZCT7", "AT32F435VMT7", "AT32F435VGT7", "AT32F435VCT7", "AT32F435RMT7", "AT32F435RGT7",
                "AT32F435RCT7", "AT32F435CMT7", "AT32F435CGT7","AT32F435CCT7","AT32F435CMU7", "AT32F435CGU7", "AT32F435CCU7", "AT32F435ZDT7", "AT32F435VDT7", "AT32F435RDT7", "AT32F435CDT7","AT32F435CDU7"},
            new string[] {"Universal-2KBytes/sector", "Universal-4KBytes/sector", "AT32F437ZMT7", "AT32F437ZGT7", "AT32F437ZCT7", "AT32F437VMT7", "AT32F437VGT7", "AT32F437VCT7", "AT32F437RMT7",
                "AT32F437RGT7", "AT32F437RCT7", "AT32F437ZDT7", "AT32F437VDT7", "AT32F437RDT7"},
            new string[] {"Universal", "AT32F425R8T7", "AT32F425R6T7", "AT32F425R8T7-7", "AT32F425R6T7-7", "AT32F425C8T7", "AT32F425C6T7", "AT32F425C8U7", "AT32F425C6U7", "AT32F425K8T7", 
                "AT32F425K6T7", "AT32F425K8U7-4", "AT32F425K6U7-4", "AT32F425F8P7", "AT32F425F6P7", "AT32F425G8U7", "AT32F425G6U7"},
            new string[] {"Universal", "AT32L021C8T7", "AT32L021C6T7", "AT32L021C4T7", "AT32L021K8T7", "AT32L021K6T7", "AT32L021K4T7", "AT32L021K8U7", "AT32L021K6U7", "AT32L021K4U7", "AT32L021K8U7-4",
                "AT32L021K6U7-4", "AT32L021K4U7-4", "AT32L021F8U7", "AT32L021F6U7", "AT32L021F4U7", "AT32L021F8P7", "AT32L021F6P7", "AT32L021F4P7", "AT32L021G8U7", "AT32L021G6U7", "AT32L021G4U7"},
            new string[] {"AT32WB415CCU7-7"},
            new string[] {"Universal-1KBytes/sector", "Universal-2KBytes/sector", "AT32F423VCT7", "AT32F423VBT7", "AT32F423V8T7", "AT32F423RCT7", "AT32F423RBT7", "AT32F423R8T7",
                "AT32F423RCT7-7", "AT32F423RBT7-7", "AT32F423R8T7-7", "AT32F423CCT7", "AT32F423CBT7", "AT32F423C8T7", "AT32F423CCU7", "AT32F423CBU7", "AT32F423C8U7", 
                    "AT32F423CBU7-7","AT32F423TCU7", "AT32F423TBU7", "AT32F423T8U7", "AT32F423KCU7-4", "AT32F423KBU7-4", "AT32F423K8U7-4", "AT32F423VCW"},
            new string[] {"Universal-1KBytes/sector", "Universal-2KBytes/sector", "AT32F405RCT7", "AT32F405RBT7", "AT32F405RCT7-7", "AT32F405RBT7-7", "AT32F405CCT7", "AT32F405CBT7",
                "AT32F405CCU7", "AT32F405CBU7", "AT32F405KCU7-4", "AT32F405KBU7-4"},
            new string[] {"Universal-1KBytes/sector", "Universal-2KBytes/sector", "AT32F402RCT7", "AT32F402RBT7", "AT32F402RCT7-7", "AT32F402RBT7-7", "AT32F402CCT7",
                "AT32F402CBT7", "AT32F402CCU7", "AT32F402CBU7", "AT32F402KCU7-4", "AT32F402KBU7-4"},
            new string[] {"Universal-1KBytes/sector", "AT32F490RCT7"},
            new string[] {"Universal", "AT32F455ZET7", "AT32F455ZCT7", "AT32F455VET7", "AT32F455VCT7", "AT32F455RET7", "AT32F455RCT7", "AT32F455CET7", "AT32F455CCT7", "AT32F455CEU7", "AT32F455CCU7"},
            new string[] {"Universal", "AT32F456ZET7", "AT32F456ZCT7", "AT32F456VET7", "AT32F456VCT7", "AT32F456RET7", "AT32F456RCT7", "AT32F456CET7", "AT32F456CCT7", "AT32F456CEU7", "AT32F456CCU7"},
            new string[] {"Universal", "AT32F457ZET7", "AT32F457ZCT7", "AT32F457VET7", "AT32F457VCT7", "AT32F457RET7", "AT32F457RCT7"},
            new string[] {"Universal", "AT32A403AVCT7", "AT32A403ARCT7", "AT32A403ACCT7", "AT32A403ACCU7", "AT32A403AVET7", "AT32A403ARET7", "AT32A403ACET7", "AT32A403ACEU7", "AT32A403AVGT7",
                "AT32A403ARGT7", "AT32A403ACGT7", "AT32A403ACGU7"},
            new string[] {"Universal-1KBytes/sector", "Universal-2KBytes/sector", "AT32A423VCT7", "AT32A423VBT7", "AT32A423V8T7", "AT32A423RCT7", "AT32A423RBT7", "AT32A423R8T7",
                "AT32A423RCT7-7", "AT32A423RBT7-7", "AT32A423R8T7-7", "AT32A423CCT7", "AT32A423CBT7", "AT32A423C8T7", "AT32A423CCU7", "AT32A423CBU7", "AT32A423C8U7", 
                    "AT32A423TCU7","AT32A423TBU7","AT32A423T8U7","AT32A423KCU7-4", "AT32A423KBU7-4", "AT32A423K8U7-4"},
            new string[] {"Universal", "AT32M412CBT7", "AT32M412C8T7", "AT32M412KBT7", "AT32M412K8T7", "AT32M412KBU7-4", "AT32M412K8U7-4", "AT32M412EBP7", "AT32M412EBP7"},
            new string[] {"Universal", "AT32M416CBT7", "AT32M416C8T7", "AT32M416KBT7", "AT32M416K8T7", "AT32M416KBU7-4", "AT32M416K8U7-4", "AT32M416EBP7", "AT32M416EBP7"},
            new string[] {"Universal", "AT32G412CBT7", "AT32G412C8T7", "AT32G412KBT7", "AT32G412K8T7", "AT32G412KBU7-4", "AT32G412K8U7-4"},
            new string[] {"Universal", "AT32F422CBT7", "AT32F422C8T7","AT32F422KBT7","AT32F422K8T7","AT32F422KBU7","AT32F422K8U7","AT32F422KBU7-4","AT32F422K8U7-4","AT32F422GBU7-4","AT32F422G8U7-4","AT32F422FBP7","AT32F422F8P7" },
            new string[] {"Universal", "AT32F426CBT7", "AT32F426C8T7","AT32F426KBT7","AT32F426K8T7","AT32F426KBU7","AT32F426K8U7","AT32F426KBU7-4","AT32F426K8U7-4","AT32F426GBU7-4","AT32F426G8U7-4","AT32F426FBP7","AT32F426F8P7" }
        };
        /// <summary>
        /// Each value pairs with the part number at the same row and column of DevicePartNoList.
        /// The values need more than 32 bits, which is why the rows are ulong[].
        /// </summary>
        public static ulong[][] DeviceIDList =
        {
            new ulong[] {12884901873, 10469311040, 10469311041, 10469311042, 10469311043, 10469311300, 10469311301, 10469311302, 10469311303, 10469311176, 10469311177, 10469311178,
                    10469311179, 10469311308, 10469311181, 10469311054, 12616794944 },
            new ulong[] {21474836464, 21474836465, 19059114560, 19059114433, 19059114562, 19059114435, 19059114246, 19059114564, 19059114437, 19059114567,
                19059114442, 19059114249, 19059114443},
            new ulong[] {25769803760, 25769803761, 23354081856, 23354081857, 23354081858, 23354081859, 23354081732, 23354081733, 23354081734, 23354081735,
                23354081544, 23354081545, 23354081546, 23354081547, 23354081868, 23354081741, 23354081870, 23354081743, 25501565378},
            new ulong[] {34359738353, 31944147520, 31944147521, 31944147522, 31944147523, 31944147661, 31944147662, 31944147663, 31944147664, 31944147780, 31944147781, 31944147782, 31944147783,
                    34091631424, 34091631445},
            new ulong[] {38654705649, 36239114825, 36239114826, 36239114961, 36239114962, 36239115083, 36239115084, 36239114836, 36239115091},
            new ulong[] {42949672945, 39997014272, 39997014273, 39997014274, 39997014275, 39997014276, 39997014277, 39997014290, 39997014150, 39997014151, 39997014152,
                39997014153, 39997014154, 39997014155, 39997014163, 39996948492, 39996948493, 39996948494, 39996948495, 39996948496, 39996948497, 39996948500, 39997014293, 39996948502, 39997014295, 42144497920, 39997014296},
            new ulong[] {60129542128, 60129542129, 57714165056, 57714160449, 57714160194, 57714165059, 57714160452, 57714160197, 57714165062, 57714160455, 57714160200,
                57714165065, 57714160458, 57714160203, 57714165068, 57714160461, 57714160206, 57714165144, 57714165145, 57714165146, 57714165147, 57714165148},
            new ulong[] {64424509424, 64424509425, 62009132367, 62009127760, 62009127505, 62009132370, 62009127763, 62009127508, 62009132373, 62009127766, 62009127511,
                62009132445, 62009132446, 62009132447},
            new ulong[] {68719476721, 65767284992, 65767284865, 65767284995, 65767284868, 65767284998, 65767284871, 65767285001, 65767284874, 65767285004, 65767284877,
                65767285007, 65767284880, 65767285010, 65767284883, 65767285013, 65767284886},
            new ulong[] {73014444017, 68987986196, 68987986061, 68987985926, 68987986195, 68987986060, 68987985925, 68987986194, 68987986059, 68987985924, 68987986193,
                68987986058, 68987985923, 68987986192, 68987986057, 68987985922, 68987986191, 68987986056, 68987985921, 68987986190, 68987986055, 68987985920},
            new ulong[] {74893689424},
            new ulong[] {81604378608, 81604378609, 79189127744, 79189123521, 79188664578, 79189127747, 79189123524, 79188664581, 79189127750, 79189123527, 79188664584,
                79189127753, 79189123530, 79188664587, 79189127756, 79189123533, 79188664590, 79189123543, 79189127760, 79189123537, 79188664594, 79189127763, 79189123540, 79188664597, 79189127769},
            new ulong[] {85899345904, 85899345905, 83483767360, 83483697601, 83483767362, 83483697603, 83483767364, 83483697605, 83483767366, 83483697607, 83483767368, 83483697609},
            new ulong[] {90194313200, 90194313201, 87778734666, 87778664907, 87778734668, 87778664909, 87778734670, 87778664911, 87778734672, 87778664913, 87778734674, 87778664915},
            new ulong[] {133143986160, 130728407636},
            new ulong[] {94489280497, 92073767616, 92073701953, 92073767618, 92073701955, 92073767620, 92073701957, 92073767622, 92073701959, 92073767624, 92073701961},
            new ulong[] {98784247793, 96368734922, 96368669259, 96368734924, 96368669261, 96368734926, 96368669263, 96368734928, 96368669265, 96368734930, 96368669267},
            new ulong[] {103079215089, 100663702228, 100663636565, 100663702230, 100663636567, 100663702232, 100663636569},
            new ulong[] {107374182385, 104958591554, 104958591557, 104958591560, 104958591563, 104958591681, 104958591684, 104958591687, 104958591690, 104958591808,
                104958591811, 104958591814, 104958591817},
            new ulong[] {128849018864, 128849018865, 126433768000, 126433763777, 126433304834, 126433768003, 126433763780, 126433304837, 126433768006, 126433763783,
                126433304840, 126433768009, 126433763786, 126433304843, 126433768012, 126433763789, 126433304846, 126433768016, 126433763793, 126433304850,
                126433768019, 126433763796, 126433304853},
            new ulong[] {111669149681, 109253370304, 109253370113, 109253370306, 109253370115, 109253370308, 109253370117, 109253370310, 109253370119},
            new ulong[] {115964116977, 113548337608, 113548337417, 113548337610, 113548337419, 113548337612, 113548337421, 113548337614, 113548337423},
            new ulong[] {124554051569, 122138272208, 122138272017, 122138272210, 122138272019, 122138272212, 122138272021},
            new ulong[] {146028888049, 143613567424, 143613567233, 143613567426, 143613567235, 143613567428, 143613567237, 143613567430, 143613567239, 143613567432,
                143613567241, 143613567434, 143613567243},
            new ulong[] {150323855345, 147908534732, 147908534541, 147908534734, 147908534543, 147908534736, 147908534545, 147908534738, 147908534547, 147908534740,
                147908534549, 147908534742, 147908534551}
        };
        /// <summary>
        /// Flash size in bytes for the part at the same row and column. For example, the first
        /// row's "Universal" entry maps to 0x100000 (1 MB) and AT32F403RCT6 maps to 0x40000 =
        /// 262144 bytes (256 KB).
        /// </summary>
        public static uint[][] FlashSizeList =
        {
            new uint[] {0x100000, 0x40000, 0x40000, 0x40000, 0x40000, 0x100000, 0x100000, 0x100000, 0x100000, 0x80000,0x80000,0x80000,0x80000,0x100000,0x80000,0x40000,0x100000},
            new uint[] {0x20000, 0x40000, 0x40000, 0x20000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000,0x40000, 0x20000, 0x10000, 0x20000},
            new uint[] {0x20000, 0x40000, 0x40000, 0x40000, 0x40000, 0x40000, 0x20000, 0x20000,0x20000, 0x20000, 0x10000, 0x10000, 0x10000, 0x10000, 0x40000, 0x20000, 0x40000, 0x20000,0x20000},
            new uint[] {0x100000, 0x40000, 0x40000, 0x40000, 0x40000, 0x80000, 0x80000, 0x80000, 0x80000, 0x100000,0x100000,0x100000,0x100000,0x100000,0x100000},
            new uint[] {0x100000, 0x40000, 0x40000, 0x80000, 0x80000, 0x100000, 0x100000, 0x40000, 0x100000},
            new uint[] {0x10000, 0x10000, 0x10000, 0x10000, 0x10000, 0x10000,0x10000, 0x10000, 0x8000, 0x8000, 0x8000, 0x8000, 0x8000, 0x8000, 0x8000, 0x4000, 0x4000, 0x4000, 0x4000, 0x4000, 0x4000, 0x4000,0x10000, 0x4000, 0x10000, 0x10000,0x10000},
            new uint[] {0x100000,0x3F0000, 0x3F0000, 0x100000, 0x40000, 0x3F0000,0x100000, 0x40000, 0x3F0000, 0x100000, 0x40000, 0x3F0000,0x100000, 0x40000, 0x3F0000,0x100000, 0x40000,0x70000, 0x70000, 0x70000,0x70000,0x70000},
            new uint[] {0x100000, 0x3F0000, 0x3F0000, 0x100000, 0x40000, 0x3F0000, 0x100000, 0x40000, 0x3F0000, 0x100000, 0x40000, 0x70000,0x70000, 0x70000},
            new uint[] {0x10000,0x10000,0x8000,0x10000,0x8000,0x10000,0x8000,0x10000,0x8000,0x10000,0x8000,0x10000,0x8000,0x10000,0x8000,0x10000,0x8000},
            new uint[] {0x10000,0x10000,0x8000,0x4000,0x10000,0x8000,0x4000,0x10000,0x8000,0x4000,0x10000,0x8000,0x4000,0x10000,0x8000,0x4000,0x10000,0x8000,0x4000,0x10000,0x8000,0x4000},
            new uint[] {0x40000},
            new uint[] {0x20000, 0x40000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000, 0x10000, 0x20000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000, 0x10000, 0x40000},
            new uint[] {0x20000, 0x40000, 0x40000, 0x20000, 0x40000, 0x20000, 0x40000, 0x20000, 0x40000, 0x20000, 0x40000, 0x20000},
            new uint[] {0x20000, 0x40000, 0x40000, 0x20000, 0x40000, 0x20000, 0x40000, 0x20000, 0x40000, 0x20000, 0x40000, 0x20000},
            new uint[] {0x40000, 0x40000},
            new uint[]  {0x80000, 0x80000, 0x40000, 0x80000, 0x40000, 0x80000, 0x40000, 0x80000, 0x40000, 0x80000, 0x40000},
            new uint[]  {0x80000, 0x80000, 0x40000, 0x80000, 0x40000, 0x80000, 0x40000, 0x80000, 0x40000, 0x80000, 0x40000},
            new uint[]  {0x80000, 0x80000, 0x40000, 0x80000, 0x40000, 0x80000, 0x40000},
            new uint[] {0x100000, 0x40000, 0x40000, 0x40000, 0x40000, 0x80000, 0x80000, 0x80000, 0x80000, 0x100000,0x100000,0x100000,0x100000},
            new uint[] {0x20000, 0x40000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000, 0x10000, 0x40000, 0x20000,0x10000, 0x40000, 0x20000,0x10000,0x40000, 0x20000, 0x10000},
            new uint[] {0x20000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000},
            new uint[] {0x20000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000},
            new uint[] {0x20000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000},
            new uint[] {0x20000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000},
            new uint[] {0x20000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000, 0x20000, 0x10000},
        };
        /// <summary>
        /// Code names for offline SWD results. Position 0 is "SUCCESS", so a result code can be
        /// used as an index directly.
        /// </summary>
        public static string[] Offline_SWD_Error_String = 
        {
            "SUCCESS", "NOT_SELECT_PROJECT", "PARA_INVALID", "TIMES_OVER", "CONNECT_TARGET_FAIL", "PARA_ERROR", "TARGET_INVALID", "GET_FLASH_SIZE_FAIL", "TARGET_MISMATCH", 
            "DISABLE_FAP_FAIL", "OPERATE_EPP_FAIL", "SLIB_OFF_FAIL", "UPDATE_SPIM_ENCKEY_FAIL", "UNLOCK_FAIL", "ENABLE_SPIM_FAIL", "GET_ENCKEY_FAIL", "SET_SLIB_FAIL",
            "GET_SLIB_FAIL", "ERASE_FAIL", "GET_CODE_OFFSET_FAIL", "WRITE_CODE_OFFSET_FAIL", "GET_SN_OFFSET_FAIL", "WRITE_SN_OFFSET_FAIL", "WRITE_SN_FAIL", "PROGRAM_FAIL", "VERIFY_FAIL", 
            "WRITE_USD_FAIL", "COMMON_FAIL", "LINK_STOP_FAIL", "SET_BOOT_AP_MODE_FAIL", "SPECIAL_OPERATION_FAIL", "CODE_SLIB_OVERLAP_FAIL", "OFFLINE_MISMATCHING_FAIL", "WRITE_OTP_FAIL"
        };
        /// <summary>
        /// Unlike the SWD table, this one has no "SUCCESS" entry: "NOT_SELECT_PROJECT" sits at
        /// index 0 here but at index 1 in Offline_SWD_Error_String. The two tables cannot share one
        /// index.
        /// </summary>
        public static string[] Offline_ISP_Error_String =
        {
            "NOT_SELECT_PROJECT", "PARA_INVALID", "TIMES_OVER", "DETECT_FAIL", "TARGET_INVALID",
            "TARGET_MISMATCH", "PARA_ERROR", "GET_COMMANDS_FAIL", "GET_PROTOCOL_VER_FAIL", "GET_DEVICE_VERSION_FAIL",
            "GET_DEVICE_ID_FAIL", "GET_FAP_STATUS_FAIL", "FAP_PROTECT_FAIL", "FAP_UNPROTECT_FAIL", "GET_EPP_STATUS_FAIL",
            "GET_FLASH_SIZE_FAIL", "EPP_PROTECT_FAIL", "EPP_UNPROTECT_FAIL", "GET_SLIB_STATE_FAIL", "SLIB_OFF_FAIL",
            "SET_ENC_FAIL", "UPDATE_SPIM_ENCKEY_FAIL", "ENABLE_SPIM_FAIL", "SET_SLIB_FAIL", "ERASE_FAIL",
            "GET_CODE_OFFSET_FAIL", "WRITE_CODE_OFFSET_FAIL", "GET_SN_OFFSET_FAIL", "WRITE_SN_OFFSET_FAIL", "WRITE_SN_FAIL",
            "PROGRAM_FAIL", "VERIFY_FAIL", "WRITE_USD_FAIL", "COMMON_FAIL", "CODE_SLIB_OVERLAP_FAIL", "OFFLINE_MISMATCHING_FAIL", "WRITE_OTP_FAIL"
        };
        /// <summary>
        /// Only four names, so any index outside 0 to 3 throws IndexOutOfRangeException.
        /// </summary>
        public static string[] Offline_BLE_Error_String =
        {
            "OFFLINE_BLE_PARA_ERROR", "OFFLINE_BLE_CONNECT_FAIL", "OFFLINE_BLE_VERIFY_FAIL", "OFFLINE_BLE_CRC_FAIL" 
        };
        /// <summary>
        /// Blanks the shown file's path, type, checksum, start address, size and memory-position
        /// bits. partInfo is emptied in place rather than replaced, so anything else holding that
        /// list sees it empty too; when partInfo is null it is left null.
        /// </summary>
        public static void SetCurrentfileNULL()
        {
            CurrentDisplayFileInfo.FilePath = "";
            CurrentDisplayFileInfo.LoadFileType = "";
            CurrentDisplayFileInfo.Filechecksum = 0;
            CurrentDisplayFileInfo.StartAddress = 0;
            CurrentDisplayFileInfo.FileSize = 0;
            CurrentDisplayFileInfo.FileInMemoPos = 0;

            if (CurrentDisplayFileInfo.partInfo != null)
                CurrentDisplayFileInfo.partInfo.Clear();
        }



        /// <summary>
        /// Returns the main flash size in bytes from text such as "256KB": Substring keeps "256",
        /// which becomes 256 * 1024 = 262144. Null or empty text gives 0. A non-numeric prefix also
        /// gives 0 through StringToUInt32. Text without "KB" makes IndexOf return -1, and Substring
        /// then throws ArgumentOutOfRangeException.
        /// </summary>
        public static uint GetFlashSize()
        {
            if (String.IsNullOrEmpty(FlashSize))
                return 0;
            else
            {               
                uint FlashKSize = StringToUInt32(FlashSize.Substring(0, FlashSize.IndexOf("KB")), 10) * 1024 ;
                return FlashKSize;
            }
        }
        /// <summary>
        /// Same parsing as GetFlashSize, applied to RAMSize: "48KB" gives 48 * 1024 = 49152.
        /// </summary>
        public static uint GetRAMSize()
        {
            if (String.IsNullOrEmpty(RAMSize))
                return 0;
            else
            {               
                uint SramKSize = StringToUInt32(RAMSize.Substring(0, RAMSize.IndexOf("KB")), 10) * 1024;
                return SramKSize;
            }
        }
        /// <summary>
        /// Parses Bank3Size with an "MB" unit and scales by 1024 * 1024, so "16MB" gives 16777216
        /// (0x1000000), the whole SPIM window. The address checks subtract 1 from this value, which
        /// is why 0 cannot be used as an upper bound.
        /// </summary>
        public static uint GetExtFlashSize()
        {
            if (String.IsNullOrEmpty(Bank3Size))
                return 0;
            else
            {
                uint SramKSize = StringToUInt32(Bank3Size.Substring(0, Bank3Size.IndexOf("MB")), 10) * 1024 * 1024;
                return SramKSize;
            }
        }

        /// <summary>
        /// Wraps Convert.ToInt32 so that empty text, malformed digits, overflow or an unsupported
        /// base all return 0. A caller cannot tell a failure from a real zero. With base 16,
        /// Convert accepts up to eight hex digits, so "FFFFFFFF" comes back as -1 rather than
        /// failing.
        /// </summary>
        public static int StringToInt32(string value, int fromBase)
        {
            if (String.IsNullOrEmpty(value))
            {
                return 0;
            }
            else
            {
                try
                {
                    return Convert.ToInt32(value, fromBase);
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Unsigned counterpart used for the hex address fields: StringToUInt32("08001000", 16)
        /// gives 0x08001000. Bad text gives 0, and the address checks then treat 0 as an address
        /// below main flash.
        /// </summary>
        public static uint StringToUInt32(string value, int fromBase)
        {
            if (String.IsNullOrEmpty(value))
            {
                return 0;
            }
            else
            {
                try
                {
                    return Convert.ToUInt32(value, fromBase);
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// 64-bit counterpart with the same 0-on-failure rule, wide enough for values such as
        /// DeviceIDList entries or DownloadMacLastValue.
        /// </summary>
        public static ulong StringToUInt64(string value, int fromBase)
        {
            if (String.IsNullOrEmpty(value))
            {
                return 0;
            }
            else
            {
                try
                {
                    return Convert.ToUInt64(value, fromBase);
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// int.Parse with the caller's NumberStyles. For example, NumberStyles.HexNumber lets "1F"
        /// parse to 31, but a "0x" prefix then fails and returns 0. The current culture applies,
        /// and any exception becomes 0.
        /// </summary>
        public static int IntParse(string value, NumberStyles style)
        {
            if (String.IsNullOrEmpty(value))
            {
                return 0;
            }
            else
            {
                try
                {
                    return int.Parse(value, style);
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Plain decimal int.Parse. Overflow, bad text and empty input all return 0.
        /// </summary>
        public static int IntParse(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return 0;
            }
            else
            {
                try
                {
                    return int.Parse(value);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Shortens a backslash-separated path for display. Text shorter than maxLen is returned
        /// unchanged; text exactly maxLen long skips the loop and also comes back unchanged. Longer
        /// paths have folders replaced by ".." from the second-to-last component backwards until
        /// the text fits. Example with maxLen 24: "C:\work\project\out\app.hex" (27 characters)
        /// becomes "C:\work\project\..\app.hex" (26), then "C:\work\..\..\app.hex" (21), and the
        /// loop stops. Null or empty input returns string.Empty.
        /// </summary>
        public static string FilePathLengthProcess(string filePath, int maxLen)
        {
            if (string.IsNullOrEmpty(filePath))
                return string.Empty;

            if (filePath.Length < maxLen)
            {
                return filePath;
            }


            string filePathTemp = filePath;

            string[] filePathGroup = filePathTemp.Split('\\');
            // filePathGroupLen counts from the end: 2 points at the folder just before the file
            // name, 3 at the one before that, and so on. The first component (the drive) is never
            // turned into "..", because the round that would reach index 0 trims the file name
            // instead.
            int filePathGroupLen = 2;

            while((filePathTemp.Length>maxLen) && (filePathGroupLen <= filePathGroup.Count()))
            {
                int skipLen = filePathTemp.Length - maxLen;

                // Reached only after every middle folder is already "..". It cuts the file name's
                // front by skipLen + 2 characters to make room for the ".." prefix; Math.Min keeps
                // Substring inside the name, so an over-long cut leaves just "..".
                if (filePathGroupLen == filePathGroup.Count())
                {
                    filePathGroup[filePathGroup.Count() - 1] = filePathGroup[filePathGroup.Count() - 1].Substring(Math.Min(skipLen + 2, filePathGroup[filePathGroup.Count() - 1].Length));
                    filePathGroup[filePathGroup.Count() - 1] = ".." + filePathGroup[filePathGroup.Count() - 1];
                }
                else
                    filePathGroup[filePathGroup.Count() - filePathGroupLen] = "..";


                filePathTemp = "";

                for(int i=0;i<filePathGroup.Count();i++)
                {
                    if( i + 1 == filePathGroup.Count() )
                    {
                        filePathTemp += filePathGroup[i];
                    }
                    else
                        filePathTemp = filePathTemp + filePathGroup[i] + "\\";
                }

                // Each round rebuilds filePathTemp from all the groups and advances one component.
                // The loop ends once the text fits or every component has been tried, so the
                // result can still exceed maxLen.
                filePathGroupLen ++;

            }

            return filePathTemp;
        }


        /// <summary>
        /// Cuts the trimmed text into pieces of length characters, with a shorter last piece:
        /// "ABCDEFG" with length 3 gives "ABC", "DEF", "G". Leading and trailing whitespace never
        /// appears in the pieces. Empty or all-whitespace input returns an empty list.
        /// </summary>
        public static ArrayList SplitLength(string sourceString, int length)
        {
            ArrayList arr = new ArrayList();

            for (int i = 0; i < sourceString.Trim().Length; i += length)
            {
                if ((sourceString.Trim().Length - i) >= length)
                {
                    arr.Add(sourceString.Trim().Substring(i, length));
                }
                else
                {
                    arr.Add(sourceString.Trim().Substring(i, sourceString.Trim().Length - i));
                }
            }

            return arr;
        }

        //判断字符串是否只包含数字和字母
        public static bool IsHexadecimal(string str)
        {
            // Accepts only 0-9, a-f and A-F, so "1A2b" passes and "1G" does not. Because of the *,
            // an empty string also passes. A null argument makes Regex.IsMatch throw
            // ArgumentNullException.
            string pattern = "^[a-fA-F0-9]*$";
            return Regex.IsMatch(str, pattern);
        }

        /// <summary>
        /// ASCII letters and digits only; an empty string passes. Spaces, '-' and non-ASCII letters
        /// fail.
        /// </summary>
        public static bool IsLettersAndNumbers(string str)
        {
            string pattern = "^[a-zA-Z0-9]*$";
            return Regex.IsMatch(str, pattern);
        }

        /// <summary>
        /// ASCII digits only. An empty string passes, so callers that need a value must check
        /// length themselves.
        /// </summary>
        public static bool IsNumbers(string str)
        {
            string pattern = "^[0-9]*$";
            return Regex.IsMatch(str, pattern);
        }

        /// <summary>
        /// Gives the same answer as IsLettersAndNumbers with the same pattern, written as an
        /// explicit if.
        /// </summary>
        public static bool StrIsLettersOrNumbers(string value)
        {
            //如果可以包含其他字符，就修改正则表达式"^[a-zA-Z0-9]*$"
            string str_pattern = @"^[a-zA-Z0-9]*$";
            if (Regex.IsMatch(value, str_pattern))
            {
                return true;
            }
            return false;
        }

        //判断MCUBASE
        public static void DetermineMCUBaseAddr(MCUSERIALS MCUSerial)
        {
            // Writes the two shared base-address fields from the series. The long first list uses
            // the M4 debug base with the F435/F437 register base. L021 alone uses the M0 debug
            // base with the other register base. Every remaining series, for example F403 or F415,
            // falls into the last branch: the M4 debug base with the other register base.
            if(MCUSerial == MCUSERIALS.AT32F435 || MCUSerial == MCUSERIALS.AT32F437 || MCUSerial == MCUSERIALS.AT32F423 || MCUSerial == MCUSERIALS.AT32A423 ||
                MCUSerial == MCUSERIALS.AT32F405 || MCUSerial == MCUSERIALS.AT32F402 || MCUSerial == MCUSERIALS.AT32F490 || MCUSerial == MCUSERIALS.AT32F455 ||
                MCUSerial == MCUSERIALS.AT32F456 || MCUSerial == MCUSERIALS.AT32F457 || MCUSerial == MCUSERIALS.AT32M412 || MCUSerial == MCUSERIALS.AT32M416 ||
                MCUSerial == MCUSERIALS.AT32G412 || MCUSerial == MCUSERIALS.AT32F422 || MCUSerial == MCUSERIALS.AT32F426)
            {
                AT32MCU_DEBUGBASE_ADDR = AT32MCU_DEBUGBASE_ADDR_M4;
                AT32MCU_REDAREGBASE_ADDR = AT32MCU_REDAREGBASE_ADDR_F435F437;
            }
            else if (MCUSerial == MCUSERIALS.AT32L021)
            {
                AT32MCU_DEBUGBASE_ADDR = AT32MCU_DEBUGBASE_ADDR_M0;
                AT32MCU_REDAREGBASE_ADDR = AT32MCU_REDAREGBASE_ADDR_OTHER;
            }
            else
            {
                AT32MCU_DEBUGBASE_ADDR = AT32MCU_DEBUGBASE_ADDR_M4;
                AT32MCU_REDAREGBASE_ADDR = AT32MCU_REDAREGBASE_ADDR_OTHER;
            }
        }



        /// <summary>
        /// Recomputes FileInMemoPos from scratch by scanning every part's start address and OR-ing
        /// in one bit per memory kind found. Only start addresses are tested, so a part is
        /// classified by where it begins. Example: parts at 0x08000000 and 0x08400100 give
        /// FILE_POS_IN_MAIN_FLASH | FILE_POS_IN_SPIM_FLASH = 3. A file with no parts keeps
        /// FILE_POS_ERROR.
        /// </summary>
        public static void CheckFileInMemoPos(ref FileInfo tempFileinfo)
        {
            bool Mainchip = false;
            bool SIPMemo = false;
            bool OPTMemo = false;
            bool BleMemo = false;
            bool QSPIMemo = false;

            string fileTyp = tempFileinfo.LoadFileType.ToUpper();
            tempFileinfo.FileInMemoPos = FILE_POS_ERROR;

            for (int i = 0; i < tempFileinfo.partInfo.Count; ++i)
            {
                uint startAddr = tempFileinfo.partInfo[i].PartStartAddress;

                // Tested independently of the other windows, so with the default BLE window [0,
                // 0x27FF8) any low start address adds the BLE bit while also being checked against
                // the other ranges.
                if ((startAddr >= AT32_WB415_BLE_FLASH_ADDRESS) &&
                    (startAddr < (AT32_WB415_BLE_FLASH_ADDRESS + AT32_WB415_BLE_FLASH_SIZE)))
                {
                    BleMemo = true;
                }

                // QSPI counts only for the series accepted by MCUSurpportQSPI and only inside the
                // range that ReadQSPIConfigFromXml stored. If the QSPI range overlaps another
                // window, one part can set both bits.
                if ((startAddr >= ATCHIP_QSPI_START_ADDRESS) &&
                    (startAddr < ATCHIP_QSPI_END_ADDRESS) &&(
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F435 || 
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F437 ||
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F402 ||
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F405 ||
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F490 ||
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F455 ||
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F456 ||
                    ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F457 
                    ))
                {
                    QSPIMemo = true;
                }

                if ((startAddr >= ATCHIP_FLASH_BASE_ADDRESS) &&
                    startAddr < ATCHIP_SPIM_BASE_ADDRESS)
                {
                    Mainchip = true;
                }

                if ((startAddr >= ATCHIP_SPIM_BASE_ADDRESS) &&
                    startAddr < (ATCHIP_SPIM_BASE_ADDRESS + ATCHIP_SPIM_MAX_SIZE))
                {
                    SIPMemo = true;
                }

                // An else-if chain, so the first matching window wins. All branches set the same
                // flag, so the order does not change the result. The windows cover 0x1FFF7C00 up
                // to 0x1FFFF400 in pieces, whatever the current device's own OTP3 window is.
                if ((startAddr >= ATCHIP_OTP3_ADDRESS_415) &&
                    startAddr < (ATCHIP_OTP3_ADDRESS_415 + ATCHIP_OTP3_SIZE_415))
                {
                    OPTMemo = true;
                }
                else if ((startAddr >= ATCHIP_OTP3_ADDRESS_421) &&
                    startAddr < (ATCHIP_OTP3_ADDRESS_421 + ATCHIP_OTP3_SIZE_421))
                {
                    OPTMemo = true;
                }
                else if ((startAddr >= ATCHIP_OTP3_ADDRESS_425) &&
                    startAddr < (ATCHIP_OTP3_ADDRESS_425 + ATCHIP_OTP3_SIZE_425))
                {
                    OPTMemo = true;
                }
                else if ((startAddr >= ATCHIP_OTP3_ADDRESS_L021) &&
                    startAddr < (ATCHIP_OTP3_ADDRESS_L021 + ATCHIP_OTP3_SIZE_L021))
                {
                    OPTMemo = true;
                }
                else if ((startAddr >= ATCHIP_OTP3_ADDRESS_423) &&
                    startAddr < (ATCHIP_OTP3_ADDRESS_423 + ATCHIP_OTP3_SIZE_423))
                {
                    OPTMemo = true;
                }
                else if ((startAddr >= ATCHIP_OTP3_ADDRESS_405_402_490) &&
                    startAddr < (ATCHIP_OTP3_ADDRESS_405_402_490 + ATCHIP_OTP3_SIZE_405_402_490))
                {
                    OPTMemo = true;
                }
                else if ((startAddr >= ATCHIP_OTP3_ADDRESS_405_402_490) &&
                    startAddr < (ATCHIP_OTP3_ADDRESS_405_402_490 + ATCHIP_OTP3_SIZE_405_402_490))
                {
                    OPTMemo = true;
                }
                else if ((startAddr >= ATCHIP_OTP3_ADDRESS_M412_M416) &&
                    startAddr < (ATCHIP_OTP3_ADDRESS_M412_M416 + ATCHIP_OTP3_SIZE_M412_M416))
                {
                    OPTMemo = true;
                }
                else if ((startAddr >= ATCHIP_OTP3_ADDRESS_455_456_457) &&
                    startAddr < (ATCHIP_OTP3_ADDRESS_455_456_457 + ATCHIP_OTP3_SIZE_455_456_457))
                {
                    OPTMemo = true;
                }
            }

            // The bits are applied after the loop, so several parts in the same memory still set a
            // bit only once.
            if (Mainchip)
            {
                tempFileinfo.FileInMemoPos |= FILE_POS_IN_MAIN_FLASH;
            }
            if (SIPMemo)
            {
                tempFileinfo.FileInMemoPos |= FILE_POS_IN_SPIM_FLASH;
            }
            if (OPTMemo)
            {
                tempFileinfo.FileInMemoPos |= FILE_POS_IN_BOOT_FLASH;
            }
            if(BleMemo)
            {
                tempFileinfo.FileInMemoPos |= FILE_POS_IN_BLE_FLASH;
            }
            if(QSPIMemo)
            {
                tempFileinfo.FileInMemoPos |= FILE_POS_IN_QSPI_FLASH;
            }
        }
        //多文件下载之前的地址重合检测
        public static bool MultiFileDownloadAddrClashCheck(FileInfo newFileInfo, out string fileName, int currentIndex = -1)
        {
            // Returns true when newFileInfo overlaps no queued file, and false at the first clash,
            // with fileName set to that file's LoadFileType. Both part ends are treated as
            // inclusive. Existing [0x08000000, 0x08000FFF] against new [0x08000800, 0x08001FFF]
            // clashes on the first test; [0x08000000, 0x08000FFF] against [0x08000FFF, 0x08001FFF]
            // also clashes, because they share 0x08000FFF.
            fileName = string.Empty;
            uint currentFileInfoStartAddr = 0;
            uint currentFileInfoEndAddr = 0;
            uint newFileInfoStartAddr = 0;
            uint newFileInfoEndAddr = 0;
            if (listFileInfo == null)
                return true;

            for(int i=0;i< listFileInfo.Count;i++)
            {
                // currentIndex lets the caller skip the entry being replaced, so a file is not
                // reported as clashing with itself. The default -1 matches no index, so no entry
                // is skipped.
                if (i == currentIndex)        //已下载中的与将要下载的地址重合
                    continue;
                FileInfo currentFileInfo = listFileInfo[i];

                for(int j=0;j< currentFileInfo.partInfo.Count;j++)
                {
                    currentFileInfoStartAddr = currentFileInfo.partInfo[j].PartStartAddress;
                    currentFileInfoEndAddr = currentFileInfo.partInfo[j].PartEndAddress;

                    for (int k = 0; k < newFileInfo.partInfo.Count; k++)
                    {
                        newFileInfoStartAddr = newFileInfo.partInfo[k].PartStartAddress;
                        newFileInfoEndAddr = newFileInfo.partInfo[k].PartEndAddress;

                        // Four tests cover every way two closed intervals can meet: the new start
                        // inside the old part, the new end inside it, the old start inside the new
                        // part, or the old end inside it. The last two catch a new part that
                        // encloses the old one completely.
                        if ((newFileInfoStartAddr >= currentFileInfoStartAddr) && (newFileInfoStartAddr <= currentFileInfoEndAddr))
                        {
                            fileName = currentFileInfo.LoadFileType;//地址重合的文件类型
                            return false;
                        }
                        if ((newFileInfoEndAddr >= currentFileInfoStartAddr) && (newFileInfoEndAddr <= currentFileInfoEndAddr))
                        {
                            fileName = currentFileInfo.LoadFileType;//地址重合的文件类型
                            return false;
                        }
                        if ((currentFileInfoStartAddr >= newFileInfoStartAddr) && (currentFileInfoStartAddr <= newFileInfoEndAddr))
                        {
                            fileName = currentFileInfo.LoadFileType;//地址重合的文件类型
                            return false;
                        }
                        if ((currentFileInfoEndAddr >= newFileInfoStartAddr) && (currentFileInfoEndAddr <= newFileInfoEndAddr))
                        {
                            fileName = currentFileInfo.LoadFileType;//地址重合的文件类型
                            return false;
                        }
                    }
                }
            }
            return true;
        }


        //检查地址是否有效、、
        public static bool txt_address_ValidInfo(string strAddr)
        {

            // Validates a hex start address typed by the user against the current device.
            // Addresses below main flash pass only during a BLE connection and inside the BLE
            // window. Main flash passes up to base + FlashSize - 1: with "256KB" that is
            // 0x0803FFFF, so 0x08040000 fails. SPIM needs Bank3En to be other than "false" and
            // must stay within Bank3Size. OTP3 needs MCUIsAPMode. Anything else fails. Unparsable
            // text becomes 0 and lands in the low-address branch.
            if (String.IsNullOrEmpty(strAddr))
            {
                return false;
            }

            uint u32Addr = StringToUInt32(strAddr, 16);
            uint u32FlashSize = GetFlashSize();
            uint u32ExtFlashSize = GetExtFlashSize();

            //地址范围检测
            if (u32Addr < ATCHIP_FLASH_BASE_ADDRESS)
            {
                // The BLE window comes from BLEFlashAddress and BLEFlashSize, not from the
                // AT32_WB415_* defaults. With BLEFlashAddress 0, the address 0 (which is also what
                // bad text parses to) is accepted while connected.
                if (m_ConnectFlag == DeviceConnectStatus.LINK_BLE_CONNECTED || m_ConnectFlag == DeviceConnectStatus.LINK_MCU_BLE_CONNECTED) //对于蓝牙芯片只需守时起始地址即可
                {
                    if (u32Addr >= ShareParameter.BLEFlashAddress && u32Addr < (ShareParameter.BLEFlashAddress + ShareParameter.BLEFlashSize))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                // If FlashSize is empty, GetFlashSize returns 0 and the bound becomes
                // ATCHIP_FLASH_BASE_ADDRESS - 1, so every main-flash address fails here.
                if ((u32Addr >= ATCHIP_FLASH_BASE_ADDRESS) && (u32Addr < ATCHIP_SPIM_BASE_ADDRESS))
                {
                    if (u32Addr > (ATCHIP_FLASH_BASE_ADDRESS + u32FlashSize - 1))
                    {
                        return false;
                    }
                }
                else if ((u32Addr >= ATCHIP_SPIM_BASE_ADDRESS) && (u32Addr < (ATCHIP_SPIM_BASE_ADDRESS + ATCHIP_SPIM_MAX_SIZE)))
                {
                    // When Bank3En is anything other than the exact text "false", including null,
                    // the check falls through to the Bank3Size bound. An empty Bank3Size then
                    // makes the bound SPIM base - 1, so every address fails.
                    if (Bank3En == "false")
                        return false;
                    if (u32Addr > (ATCHIP_SPIM_BASE_ADDRESS + u32ExtFlashSize - 1))
                    {
                        return false;
                    }
                }
                else if (u32Addr >= ATCHIP_OTP3_ADDRESS &&
                  u32Addr < (ATCHIP_OTP3_ADDRESS + ATCHIP_OTP3_SIZE))
                {
                    // Uses the shared ATCHIP_OTP3_ADDRESS and ATCHIP_OTP3_SIZE, so the window is
                    // whatever was last stored for the connected device; while both are 0 this
                    // branch is never reached.
                    if (MCUIsAPMode == false)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Same windows as txt_address_ValidInfo, without the BLE case, and a serial number also
        /// needs its 4 bytes to fit in main flash or SPIM. With FlashSize "256KB", 0x0803FFFC
        /// passes (last byte 0x0803FFFF) and 0x0803FFFD fails.
        /// </summary>
        public static bool txt_SNaddress_ValidInfo(string strAddr)
        {
            if (String.IsNullOrEmpty(strAddr))
            {
                return false;
            }

            uint u32sSNddr = ShareParameter.StringToUInt32(strAddr, 16);
            uint u32FlashSize = ShareParameter.GetFlashSize();
            uint u32ExtFlashSize = ShareParameter.GetExtFlashSize();

            if (u32sSNddr < ATCHIP_FLASH_BASE_ADDRESS)
            {
                return false;
            }
            else
            {
                if (u32sSNddr >= ATCHIP_FLASH_BASE_ADDRESS && u32sSNddr < ATCHIP_SPIM_BASE_ADDRESS)
                {
                    if (u32sSNddr > (ATCHIP_FLASH_BASE_ADDRESS + u32FlashSize - 1))
                    {
                        return false;
                    }
                    // addr + 4 - 1 is the address of the last serial byte. The preceding check on
                    // the first byte is already covered by this one whenever the sum does not
                    // wrap.
                    if (u32sSNddr + 4 - 1 > (ATCHIP_FLASH_BASE_ADDRESS + u32FlashSize - 1))
                    {
                        return false;
                    }
                }
                else if (u32sSNddr >= ATCHIP_SPIM_BASE_ADDRESS && u32sSNddr < (ATCHIP_SPIM_BASE_ADDRESS + ATCHIP_SPIM_MAX_SIZE))
                {
                    if (Bank3En == "false")
                        return false;

                    if (u32sSNddr > (ATCHIP_SPIM_BASE_ADDRESS + u32ExtFlashSize - 1))
                    {
                        return false;
                    }

                    if (u32sSNddr + 4 - 1 > (ATCHIP_SPIM_BASE_ADDRESS + u32ExtFlashSize - 1))
                    {
                        return false;
                    }
                }
                else if (u32sSNddr >= ATCHIP_OTP3_ADDRESS &&
                u32sSNddr < (ATCHIP_OTP3_ADDRESS + ATCHIP_OTP3_SIZE))
                {
                    if (ShareParameter.MCUIsAPMode == false)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Accepts a MAC address only inside the BLE window [AT32_WB415_BLE_FLASH_ADDRESS, +
        /// AT32_WB415_BLE_FLASH_SIZE). Its six bytes must also end at or below
        /// AT32_WB415_BLE_FLASH_ADDRESS + GetFlashSize() - 1. With FlashSize "256KB" and the
        /// default window, 0x27FF0 passes (last byte 0x27FF5) and 0x27FF8 fails the window test.
        /// u32ExtFlashSize is read but plays no part in the result.
        /// </summary>
        public static bool txt_MacAddress_ValidInfo(string strAddr)
        {
            if (String.IsNullOrEmpty(strAddr))
            {
                return false;
            }
            uint u32Addr = ShareParameter.StringToUInt32(strAddr, 16);
            uint u32FlashSize = ShareParameter.GetFlashSize();
            uint u32ExtFlashSize = ShareParameter.GetExtFlashSize();

            if (u32Addr >= AT32_WB415_BLE_FLASH_ADDRESS && u32Addr < (AT32_WB415_BLE_FLASH_ADDRESS + AT32_WB415_BLE_FLASH_SIZE))
            {
                if (u32Addr > (AT32_WB415_BLE_FLASH_ADDRESS + u32FlashSize - 1))
                {
                    return false;
                }
                if (u32Addr + 6 - 1 > (AT32_WB415_BLE_FLASH_ADDRESS + u32FlashSize - 1))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lists every sector index that a file's parts touch, in the separate index spaces: main
        /// flash from 0, SPIM pages from 0x8000, system memory from 0x4000. Parts outside all three
        /// windows add nothing. Duplicates are kept when two parts share a sector. FlashSectorSize
        /// must be positive, or the modulo throws DivideByZeroException.
        /// </summary>
        public static int[] GetNecessarySectorIndex(FileInfo tempFileInfo, int FlashSectorSize,
           uint SystemMemoryAddress, uint SystemMemorySize)
        {
            List<int> fileSectorIndexList = new List<int>();
            int[] sectorIndexArray;

            for (int i = 0; i < tempFileInfo.partInfo.Count; ++i)
            {
                uint PartAddr = 0;

                string fileType = tempFileInfo.LoadFileType.ToUpper();
                PartAddr = tempFileInfo.partInfo[i].PartStartAddress;
                if ((PartAddr >= ATCHIP_FLASH_BASE_ADDRESS) && (PartAddr < ATCHIP_SPIM_BASE_ADDRESS))
                {
                    int PartLength = 0;
                    // The offset inside the first sector is added to the size before rounding up,
                    // so a part that starts mid-sector and spills into extra sectors counts them.
                    // Example with 2048-byte sectors: PartAddr 0x08000900 and PartSize 0x1000 give
                    // offset 256 and (4096 + 256) / 2048 = 2 with a remainder, so 3 sectors. The
                    // modulo is taken on the absolute address, which works because 0x8000000 is a
                    // multiple of 1 KB, 2 KB and 4 KB sectors.
                    int FirstSectorStartOffV = (int)PartAddr % FlashSectorSize;

                    if ((tempFileInfo.partInfo[i].PartSize + FirstSectorStartOffV) % FlashSectorSize == 0)
                        PartLength = (tempFileInfo.partInfo[i].PartSize + FirstSectorStartOffV) / FlashSectorSize;
                    else
                        PartLength = (tempFileInfo.partInfo[i].PartSize + FirstSectorStartOffV) / FlashSectorSize + 1;

                    // Continuing the example, (0x08000900 - 0x08000000) / 2048 = 1, so sectors 1,
                    // 2 and 3 are added, covering 0x800 through 0x1FFF.
                    int sectorIndex = (int)(PartAddr - ATCHIP_FLASH_BASE_ADDRESS) / FlashSectorSize;
                    for (int j = sectorIndex; j < (sectorIndex + PartLength); ++j)
                    {
                        fileSectorIndexList.Add(j);
                    }
                }
                else if ((PartAddr >= ATCHIP_SPIM_BASE_ADDRESS) && (PartAddr < (ATCHIP_SPIM_BASE_ADDRESS + ATCHIP_SPIM_MAX_SIZE)))
                {
                    int PartLength = 0;
                    int FirstSectorStartOffV = (int)PartAddr % (int)ATCHIP_SPIM_PAGE_SIZE;

                    if ((tempFileInfo.partInfo[i].PartSize + FirstSectorStartOffV) % ATCHIP_SPIM_PAGE_SIZE == 0)
                        PartLength = (tempFileInfo.partInfo[i].PartSize + FirstSectorStartOffV) / (int)ATCHIP_SPIM_PAGE_SIZE;
                    else
                        PartLength = (tempFileInfo.partInfo[i].PartSize + FirstSectorStartOffV) / (int)ATCHIP_SPIM_PAGE_SIZE + 1;

                    // SPIM always uses 4096-byte pages, whatever FlashSectorSize is. A 100-byte
                    // part at 0x08401000 has offset 0, rounds up to 1 page, and gets index 0x8000
                    // + 0x1000 / 4096 = 0x8001.
                    int pageIndex = (int)ATCHIP_SPIM_PAGE_BEGININDEX + (int)((PartAddr - ATCHIP_SPIM_BASE_ADDRESS) / ATCHIP_SPIM_PAGE_SIZE);
                    for (int j = pageIndex; j < pageIndex + PartLength; ++j)
                    {
                        fileSectorIndexList.Add(j);
                    }
                }
                else if ((PartAddr >= SystemMemoryAddress) && (PartAddr < SystemMemoryAddress + SystemMemorySize))
                {
                    int PartLength = 0;
                    // Here the offset is measured from SystemMemoryAddress rather than taken from
                    // the absolute address, so system memory that does not start on a sector
                    // boundary still numbers its first sector 0x4000.
                    int FirstSectorStartOffV = (int)(PartAddr - SystemMemoryAddress) % FlashSectorSize;

                    if ((tempFileInfo.partInfo[i].PartSize + FirstSectorStartOffV) % FlashSectorSize == 0)
                        PartLength = (tempFileInfo.partInfo[i].PartSize + FirstSectorStartOffV) / FlashSectorSize;
                    else
                        PartLength = (tempFileInfo.partInfo[i].PartSize + FirstSectorStartOffV) / FlashSectorSize + 1;
                    int sysSector = (int)ATCHIP_SYS_PAGE_BEGININDEX + (int)(PartAddr - SystemMemoryAddress) / FlashSectorSize;
                    for (int j = sysSector; j < (sysSector + PartLength); ++j)
                    {
                        fileSectorIndexList.Add(j);
                    }
                }  
            }
            // The caller gets the indexes in part order, not sorted and not deduplicated.
            sectorIndexArray = fileSectorIndexList.ToArray();
            return sectorIndexArray;
        }
        /// <summary>
        /// Maps one address to the same index spaces as GetNecessarySectorIndex: 0x08000800 with
        /// 2048-byte sectors gives 1, and 0x08402000 gives 0x8000 + 2 = 0x8002. Addresses in no
        /// window return -1, which callers have to test before using the value as an index.
        /// </summary>
        public static int FlashGetSectorIndex(uint addr, int FlashSectorSize,uint SystemMemoryAddress, uint SystemMemorySize)
        {
            if(addr < ATCHIP_SPIM_BASE_ADDRESS && addr >= ATCHIP_FLASH_BASE_ADDRESS)
            {
                int pageoffset = (int)addr - (int)ATCHIP_FLASH_BASE_ADDRESS;
                int pageIndex = pageoffset / FlashSectorSize;
                return pageIndex;
            }
            else if(addr >= ATCHIP_SPIM_BASE_ADDRESS && addr < (ATCHIP_SPIM_BASE_ADDRESS + ATCHIP_SPIM_MAX_SIZE))
            {
                int pageoffset = (int)addr - (int)ATCHIP_SPIM_BASE_ADDRESS;
                int pageIndex = (int)ATCHIP_SPIM_PAGE_BEGININDEX + pageoffset / (int)ATCHIP_SPIM_PAGE_SIZE;
                return pageIndex;
            }
            else if(addr >= SystemMemoryAddress && addr < (SystemMemoryAddress + SystemMemorySize))
            {

                // The range test uses SystemMemoryAddress and SystemMemorySize, but the offset is
                // taken from the shared ATCHIP_OTP3_ADDRESS. The two agree only when that field
                // holds the same start as the parameter.
                int pageoffset = (int)(addr - ATCHIP_OTP3_ADDRESS);
                int pageIndex = (int)ATCHIP_SYS_PAGE_BEGININDEX + pageoffset / FlashSectorSize;
                return pageIndex;
            }
            return -1;
        }

        /// <summary>
        /// Gives the OTP3 window for a series from the constants above. WB415 shares the F415
        /// window, and A423 shares the F423 window. Any series not listed, for example F403, F413,
        /// F435 or F437, gets addr 0 and size 0, an empty window that no range check matches.
        /// </summary>
        public static void GetBootMemoryInfo(MCUSERIALS SerialsIndex, out uint addr, out uint size)
        {
            addr = 0;
            size = 0;
            if (SerialsIndex == MCUSERIALS.AT32F415 || SerialsIndex == MCUSERIALS.AT32WB415)
            {
                addr = ATCHIP_OTP3_ADDRESS_415;
                size = ATCHIP_OTP3_SIZE_415;
            }
            else if (SerialsIndex == MCUSERIALS.AT32F421)
            {
                addr = ATCHIP_OTP3_ADDRESS_421;
                size = ATCHIP_OTP3_SIZE_421;
            }
            else if (SerialsIndex == MCUSERIALS.AT32F425)
            {
                addr = ATCHIP_OTP3_ADDRESS_425;
                size = ATCHIP_OTP3_SIZE_425;
            }
            else if (SerialsIndex == MCUSERIALS.AT32F423 || SerialsIndex == MCUSERIALS.AT32A423)
            {
                addr = ATCHIP_OTP3_ADDRESS_423;
                size = ATCHIP_OTP3_SIZE_423;
            }
            else if (SerialsIndex == MCUSERIALS.AT32F405 || SerialsIndex == MCUSERIALS.AT32F402 || SerialsIndex == MCUSERIALS.AT32F490)
            {
                addr = ATCHIP_OTP3_ADDRESS_405_402_490;
                size = ATCHIP_OTP3_SIZE_405_402_490;
            }
            else if (SerialsIndex == MCUSERIALS.AT32F455 || SerialsIndex == MCUSERIALS.AT32F456 || SerialsIndex == MCUSERIALS.AT32F457)
            {
                addr = ATCHIP_OTP3_ADDRESS_455_456_457;
                size = ATCHIP_OTP3_SIZE_455_456_457;
            }
            else if (SerialsIndex == MCUSERIALS.AT32L021)
            {
                addr = ATCHIP_OTP3_ADDRESS_L021;
                size = ATCHIP_OTP3_SIZE_L021;
            }
            else if (SerialsIndex == MCUSERIALS.AT32M412 || SerialsIndex == MCUSERIALS.AT32M416 || SerialsIndex == MCUSERIALS.AT32G412)
            {
                addr = ATCHIP_OTP3_ADDRESS_M412_M416;
                size = ATCHIP_OTP3_SIZE_M412_M416;
            }
            else if (SerialsIndex == MCUSERIALS.AT32F422 || SerialsIndex == MCUSERIALS.AT32F426)
            {
                addr = ATCHIP_OTP3_ADDRESS_F422_F426;
                size = ATCHIP_OTP3_SIZE_F422_F426;
            }
        }

        /// <summary>
        /// Inverted list: false for every series named and true for any other, so a new series
        /// value reports SPIM support until it is added here.
        /// </summary>
        public static bool MCUHaveSPIM(MCUSERIALS SerialsIndex)
        {
            if (SerialsIndex == MCUSERIALS.AT32F415 || SerialsIndex == MCUSERIALS.AT32WB415 || SerialsIndex == MCUSERIALS.AT32F421 || SerialsIndex == MCUSERIALS.AT32F425
                || SerialsIndex == MCUSERIALS.AT32F423 || SerialsIndex == MCUSERIALS.AT32A423 ||SerialsIndex == MCUSERIALS.AT32F405 || SerialsIndex == MCUSERIALS.AT32F402 || SerialsIndex == MCUSERIALS.AT32F490
                || SerialsIndex == MCUSERIALS.AT32F455 || SerialsIndex == MCUSERIALS.AT32F456
                || SerialsIndex == MCUSERIALS.AT32F457 || SerialsIndex == MCUSERIALS.AT32L021 || SerialsIndex == MCUSERIALS.AT32M412 || SerialsIndex == MCUSERIALS.AT32M416
                || SerialsIndex == MCUSERIALS.AT32G412 || SerialsIndex == MCUSERIALS.AT32F435 || SerialsIndex == MCUSERIALS.AT32F437
                || SerialsIndex == MCUSERIALS.AT32F422 || SerialsIndex == MCUSERIALS.AT32F426)
                return false;
            else
                return true;
        }
        /// <summary>
        /// The AP-mode list matches the SPIM list except that F435 and F437 are left out, so those
        /// two report neither SPIM nor AP mode. Series not named return false.
        /// </summary>
        public static bool MCUHaveAPMode(MCUSERIALS SerialsIndex)
        {
            if (SerialsIndex == MCUSERIALS.AT32F415 || SerialsIndex == MCUSERIALS.AT32WB415 || SerialsIndex == MCUSERIALS.AT32F421 || SerialsIndex == MCUSERIALS.AT32F425
                || SerialsIndex == MCUSERIALS.AT32F423 || SerialsIndex == MCUSERIALS.AT32A423 || SerialsIndex == MCUSERIALS.AT32F405 || SerialsIndex == MCUSERIALS.AT32F402 || SerialsIndex == MCUSERIALS.AT32F490
                || SerialsIndex == MCUSERIALS.AT32F455 || SerialsIndex == MCUSERIALS.AT32F456
                || SerialsIndex == MCUSERIALS.AT32F457 || SerialsIndex == MCUSERIALS.AT32L021 || SerialsIndex == MCUSERIALS.AT32M412 || SerialsIndex == MCUSERIALS.AT32M416
                || SerialsIndex == MCUSERIALS.AT32G412 || SerialsIndex == MCUSERIALS.AT32F422 || SerialsIndex == MCUSERIALS.AT32F426)
                return true;
            else
                return false;
        }
        /// <summary>
        /// The same eight series as the QSPI test in CheckFileInMemoPos. A series added in one
        /// place also has to be added in the other, or files in its QSPI range will not be flagged.
        /// </summary>
        public static bool MCUSurpportQSPI(MCUSERIALS SerialsIndex)
        {
            if (SerialsIndex == MCUSERIALS.AT32F435 || SerialsIndex == MCUSERIALS.AT32F437 ||
                SerialsIndex == MCUSERIALS.AT32F402 || SerialsIndex == MCUSERIALS.AT32F405 || SerialsIndex == MCUSERIALS.AT32F490 || SerialsIndex == MCUSERIALS.AT32F455 || SerialsIndex == MCUSERIALS.AT32F456
                || SerialsIndex == MCUSERIALS.AT32F457)
                return true;
            else
                return false;
        }

        //判断MCU是否有FAP Level2
        public static bool MCUHaveFAPLevel2(MCUSERIALS SerialsIndex)
        {
            // Uses the same series list as MCUHaveAPMode, so the two answers currently always
            // agree.
            if (SerialsIndex == MCUSERIALS.AT32F415 || SerialsIndex == MCUSERIALS.AT32WB415 || SerialsIndex == MCUSERIALS.AT32F421 || SerialsIndex == MCUSERIALS.AT32F425
                || SerialsIndex == MCUSERIALS.AT32F423 || SerialsIndex == MCUSERIALS.AT32A423 || SerialsIndex == MCUSERIALS.AT32F405 || SerialsIndex == MCUSERIALS.AT32F402 || SerialsIndex == MCUSERIALS.AT32F490
                || SerialsIndex == MCUSERIALS.AT32F455 || SerialsIndex == MCUSERIALS.AT32F456
                || SerialsIndex == MCUSERIALS.AT32F457 || SerialsIndex == MCUSERIALS.AT32L021 || SerialsIndex == MCUSERIALS.AT32M412 || SerialsIndex == MCUSERIALS.AT32M416
                || SerialsIndex == MCUSERIALS.AT32G412 || SerialsIndex == MCUSERIALS.AT32F422 || SerialsIndex == MCUSERIALS.AT32F426)
                return true;
            else
                return false;
        }
        /// <summary>
        /// The MCUHaveFAPLevel2 list minus F415, WB415 and F421. Those three report FAP level 2 but
        /// not this restriction.
        /// </summary>
        public static bool MCUFAPLevel2CanNotDisable(MCUSERIALS SerialsIndex)
        {
            if (SerialsIndex == MCUSERIALS.AT32F425
            || SerialsIndex == MCUSERIALS.AT32F423 || SerialsIndex == MCUSERIALS.AT32A423 || SerialsIndex == MCUSERIALS.AT32F405 || SerialsIndex == MCUSERIALS.AT32F402 || SerialsIndex == MCUSERIALS.AT32F490 || SerialsIndex == MCUSERIALS.AT32F455
                || SerialsIndex == MCUSERIALS.AT32F456 || SerialsIndex == MCUSERIALS.AT32F457
                || SerialsIndex == MCUSERIALS.AT32L021 || SerialsIndex == MCUSERIALS.AT32M412 || SerialsIndex == MCUSERIALS.AT32M416
                || SerialsIndex == MCUSERIALS.AT32G412 || SerialsIndex == MCUSERIALS.AT32F422 || SerialsIndex == MCUSERIALS.AT32F426)
                return true;
            else
                return false;
        }
        /// <summary>
        /// For the listed series SLIB starts at sector 0. Any other series starts at sector 4 when
        /// sectors are 0x400 bytes and at sector 2 otherwise; with 0x800-byte sectors both choices
        /// put the start at byte offset 0x1000.
        /// </summary>
        public static int GetSlibBeginSector(MCUSERIALS SerialsIndex, uint SectorSize)
        {
            int sectorIndex = 0;
            if (SerialsIndex == MCUSERIALS.AT32F421 || SerialsIndex == MCUSERIALS.AT32F425
                || SerialsIndex == MCUSERIALS.AT32F423 || SerialsIndex == MCUSERIALS.AT32A423 ||SerialsIndex == MCUSERIALS.AT32F405 || SerialsIndex == MCUSERIALS.AT32F402 || SerialsIndex == MCUSERIALS.AT32F490|| SerialsIndex == MCUSERIALS.AT32F455 || SerialsIndex == MCUSERIALS.AT32F456
                || SerialsIndex == MCUSERIALS.AT32F457 || SerialsIndex == MCUSERIALS.AT32L021 || SerialsIndex == MCUSERIALS.AT32M412 || SerialsIndex == MCUSERIALS.AT32M416
                || SerialsIndex == MCUSERIALS.AT32G412 || SerialsIndex == MCUSERIALS.AT32F435 || SerialsIndex == MCUSERIALS.AT32F437
                || SerialsIndex == MCUSERIALS.AT32F422 || SerialsIndex == MCUSERIALS.AT32F426)
                sectorIndex = 0;
            else
            {
                if (SectorSize == 0x400)
                    sectorIndex = 4;
                else
                    sectorIndex = 2;
            }
            return sectorIndex;
        }

        //Qspi 相关配置
        public static bool LoadQSPIConfigFromXml()
        {
            // The steps run in a fixed order and the method stops at the first failed read. Every
            // list is cleared just before its own read, so an early failure leaves earlier lists
            // filled, the failing one partly filled or empty, and later lists holding their
            // previous contents. listQSPIConfigFromXml must be filled before
            // ReadQSPIConfigFromXml, which only searches it.
            listQSPIConfigFromXml.Clear();
            if (!OperateXML.GetQSPIConfig(QSPIConfigFilePath, ref listQSPIConfigFromXml))
                return false;

            listQSPIConfigCmdType.Clear();
            if (!OperateXML.GetQSPICmdType(QSPIConfigFilePath, ref listQSPIConfigCmdType, QSPI_COMMAND_TYPE.ADVANCED_COMMAND))
            {
                return false;
            }

            listQSPICustomCmdType.Clear();
            if (!OperateXML.GetQSPICmdType(QSPIConfigFilePath, ref listQSPICustomCmdType, QSPI_COMMAND_TYPE.CUSTOM_COMMAND))
            {
                return false;
            }

            listQSPIOtherCmdType.Clear();
            if (!OperateXML.GetQSPICmdType(QSPIConfigFilePath, ref listQSPIOtherCmdType, QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND))
            {
                return false;
            }

            //从qspi配置文件中读取用户设置的值
            XmlDocument doc = OperateXML.LoadXMLFile(ConfigFilePath);

            // Overlays the user's saved values from ConfigFilePath onto the command lists just
            // read from QSPIConfigFilePath. These calls run only after all four reads succeed, and
            // their own outcome does not affect the true returned.
            OperateXML.GetQSPICmdTypeValue(doc, ref listQSPIConfigCmdType, QSPI_COMMAND_TYPE.ADVANCED_COMMAND);
            OperateXML.GetQSPICmdTypeValue(doc, ref listQSPICustomCmdType, QSPI_COMMAND_TYPE.CUSTOM_COMMAND);
            OperateXML.GetQSPICmdTypeValue(doc, ref listQSPIOtherCmdType, QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND);
            return true;
        }
        /// <summary>
        /// The parameter hides the static ConfigFilePath field, so the file read is the one passed
        /// in. Both pin lists are emptied on every call, even when nothing else is read, so a
        /// mismatched serial leaves QSPI_Current_Config with no pins or clocks while QSPIEn keeps
        /// its old value.
        /// </summary>
        public static void ReadQSPIConfigFromXml(string ConfigFilePath)
        {
            XmlDocument doc = OperateXML.LoadXMLFile(ConfigFilePath);
            bool bFind = false;

            // The file applies only to the device whose MCUSERIALS name matches the MCUSerial node
            // text exactly, for example the text "AT32F435" for MCUSERIALS.AT32F435.
            string currentSerial = OperateXML.GetXMLNodeInnerText(doc, "/MCUSerial");
            if (currentSerial == Convert.ToString(AT32DeviceSerial))
                bFind = true;

            // The lists are created here on first use. QSPISendBasicConfig returns false while
            // either is still null, so this method has to run before any QSPI send.
            if (QSPI_Current_Config.listClockEnable == null)
            {
                QSPI_Current_Config.listClockEnable = new List<ClockEnbaleConfig>();
            }
            if (QSPI_Current_Config.listQSPI_GPIO == null)
            {
                QSPI_Current_Config.listQSPI_GPIO = new List<QSPI_PIN_CONFIG>();
            }
            QSPI_Current_Config.listClockEnable.Clear();
            QSPI_Current_Config.listQSPI_GPIO.Clear();

            // With QSPIEn false the method returns right after reading the flag, leaving the
            // address range, base address and timing fields from any earlier call in place.
            if (bFind)
            {
                QSPIEn = Convert.ToBoolean(OperateXML.GetXMLNodeInnerText(doc, "/QSPIEnable"));

                if (!QSPIEn)
                {
                    return;
                }

                //1. QSPI_Interface
                QSPI_Current_Config.QSPI_Select = OperateXML.GetXMLNodeInnerText(doc, "/QSPIType");
                // GetQSPIBaseAddr returns 0 when QSPIType names no entry in listQSPIConfigFromXml,
                // for example when LoadQSPIConfigFromXml has not run.
                QSPI_Current_Config.baseAddr = GetQSPIBaseAddr(QSPI_Current_Config.QSPI_Select);

                //   A. 获取flash地址映射范围
                string addrRange = OperateXML.GetXMLNodeInnerText(doc, "/QSPI_Addr_Range");
                // The XML stores the range as text, which getAddrRange compares with strings built
                // as "0x" + eight uppercase hex digits + "-0x" + eight digits.
                ADDRESS_RANGE addrRegion = getAddrRange(QSPI_Current_Config.QSPI_Select, addrRange);
                ATCHIP_QSPI_START_ADDRESS = addrRegion.startAddr;
                ATCHIP_QSPI_END_ADDRESS = addrRegion.endAddr;

                //   B. 获取引脚名称
                GetQSPI_GPIO_PIN(QSPI_Current_Config.QSPI_Select, "IO0", OperateXML.GetXMLNodeInnerText(doc, "/IO0_PIN"), ref ShareParameter.QSPI_Current_Config);
                GetQSPI_GPIO_PIN(QSPI_Current_Config.QSPI_Select, "IO1", OperateXML.GetXMLNodeInnerText(doc, "/IO1_PIN"), ref ShareParameter.QSPI_Current_Config);
                GetQSPI_GPIO_PIN(QSPI_Current_Config.QSPI_Select, "IO2", OperateXML.GetXMLNodeInnerText(doc, "/IO2_PIN"), ref ShareParameter.QSPI_Current_Config);
                GetQSPI_GPIO_PIN(QSPI_Current_Config.QSPI_Select, "IO3", OperateXML.GetXMLNodeInnerText(doc, "/IO3_PIN"), ref ShareParameter.QSPI_Current_Config);
                GetQSPI_GPIO_PIN(QSPI_Current_Config.QSPI_Select, "SCK", OperateXML.GetXMLNodeInnerText(doc, "/SCK_PIN"), ref ShareParameter.QSPI_Current_Config);
                GetQSPI_GPIO_PIN(QSPI_Current_Config.QSPI_Select, "CS", OperateXML.GetXMLNodeInnerText(doc, "/CS_PIN"), ref ShareParameter.QSPI_Current_Config);

                //   C. 获取CRM时钟勾选值
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(doc, "/IO0_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                // Substring(1, 1) takes the second character of the pin text, so a pin written as
                // "PB2" adds the "GPIOB" clock entry. Pin text shorter than two characters makes
                // Substring throw ArgumentOutOfRangeException. Because GetQSPIClockEnableInfo
                // skips names already present, six pins on one port add that port's clock only
                // once.
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(doc, "/IO1_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(doc, "/IO2_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(doc, "/IO3_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(doc, "/SCK_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(doc, "/CS_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);

                // These named entries are added after the per-port ones, so the port clocks appear
                // first in listClockEnable, and QSPISendBasicConfig writes them in that order.
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "GPIOReset1", ref ShareParameter.QSPI_Current_Config);
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "GPIOReset2", ref ShareParameter.QSPI_Current_Config);
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "QSPIReset1", ref ShareParameter.QSPI_Current_Config);
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "QSPIReset2", ref ShareParameter.QSPI_Current_Config);
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "QSPI", ref ShareParameter.QSPI_Current_Config);
                GetQSPIClockEnableInfo(QSPI_Current_Config.QSPI_Select, "QSPI", ref ShareParameter.QSPI_Current_Config);
                                

                //2 时序配置
                QSPIAdvancedEn = Convert.ToBoolean(OperateXML.GetXMLNodeInnerText(doc, "/QSPIAdvancedEnable"));
                // Convert.ToBoolean throws FormatException for text other than true/false in any
                // letter case. Convert.ToByte throws for non-numeric text or values above 255, and
                // the exception leaves the method with the fields before it already updated.
                QSPI_Current_Config.sectorSize = Convert.ToByte(OperateXML.GetXMLNodeInnerText(doc, "/QSPI_Sector_Size"));
                QSPI_Current_Config.blockSize = Convert.ToByte(OperateXML.GetXMLNodeInnerText(doc, "/QSPI_Block_Size"));
                QSPI_Current_Config.sckMode = Convert.ToByte(OperateXML.GetXMLNodeInnerText(doc, "/sckout_mode"));
                QSPI_Current_Config.busyBit = Convert.ToByte(OperateXML.GetXMLNodeInnerText(doc, "/Busy_Offset_Bit"));
            }
        }
        //获取外设基地址
        public static uint GetQSPIBaseAddr(string QSPI_Select)
        {
            // The first selection with a matching QSPISelect wins; 0 means no match.
            for (int i = 0; i < listQSPIConfigFromXml.Count; i++)
            {
                if (listQSPIConfigFromXml[i].QSPISelect == QSPI_Select)
                {
                    return listQSPIConfigFromXml[i].baseAddr;
                }
            }
            return 0;
        }
        //获取GPIO绑定引脚       
        public static bool GetQSPI_GPIO_PIN(string QSPI_Select, string IOName, string PinName, ref QSPICurrentConfigInfo currConfig)
        {
            // Walks selection, then IO name, then pin name, and appends the first matching pin
            // configuration to currConfig.listQSPI_GPIO. Each successful call adds one entry, so
            // calling it twice for the same IO adds the pin twice. No match returns false and
            // leaves the list unchanged.
            for (int i = 0; i < listQSPIConfigFromXml.Count; i++)
            {
                if (listQSPIConfigFromXml[i].QSPISelect != QSPI_Select)
                    continue;

                for (int j = 0; j < listQSPIConfigFromXml[i].listQSPI_GPIO.Count; j++)
                {
                    if (listQSPIConfigFromXml[i].listQSPI_GPIO[j].GPIO_Name != IOName)
                        continue;

                    for (int k = 0; k < listQSPIConfigFromXml[i].listQSPI_GPIO[j].listPinConfig.Count; k++)
                    {
                        if (listQSPIConfigFromXml[i].listQSPI_GPIO[j].listPinConfig[k].IO_Pin_Name == PinName)
                        {
                            currConfig.listQSPI_GPIO.Add(listQSPIConfigFromXml[i].listQSPI_GPIO[j].listPinConfig[k]);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        //获取CRM时钟使能配置    
        public static bool GetQSPIClockEnableInfo(string QSPI_Select, string PinType, ref QSPICurrentConfigInfo currConfig)
        {
            // Looks up the first clock-enable entry named PinType under the selection. It appends
            // that entry unless one with the same name is already in currConfig.listClockEnable;
            // the duplicate case still returns true. false means the selection or the name was not
            // found.
            for (int i = 0; i < listQSPIConfigFromXml.Count; i++)
            {
                if (listQSPIConfigFromXml[i].QSPISelect != QSPI_Select)
                    continue;

                for (int j = 0; j < listQSPIConfigFromXml[i].listClockEnable.Count; j++)
                {
                    if (listQSPIConfigFromXml[i].listClockEnable[j].name == PinType)
                    {
                        foreach(ClockEnbaleConfig clockEnbale in currConfig.listClockEnable)
                        {
                            if(clockEnbale.name == listQSPIConfigFromXml[i].listClockEnable[j].name)
                            {
                                return true;
                            }
                        }
                        currConfig.listClockEnable.Add(listQSPIConfigFromXml[i].listClockEnable[j]);
                        return true;
                    }
                }
            }
            return false;
        }
        public static List<string> GetGPIOConfigPinList(string QSPI_Select, string IOName)
        {
            // Collects the pin names for IOName from every selection entry that matches, for
            // example to fill a choice list. No match gives an empty list, never null.
            List<string> IOPin = new List<string>();
            for (int i = 0; i < listQSPIConfigFromXml.Count; i++)
            {
                if (listQSPIConfigFromXml[i].QSPISelect != QSPI_Select)
                    continue;

                for (int j = 0; j < listQSPIConfigFromXml[i].listQSPI_GPIO.Count; j++)
                {
                    if (listQSPIConfigFromXml[i].listQSPI_GPIO[j].GPIO_Name == IOName)
                    {
                        for (int k = 0; k < listQSPIConfigFromXml[i].listQSPI_GPIO[j].listPinConfig.Count; k++)
                            IOPin.Add(listQSPIConfigFromXml[i].listQSPI_GPIO[j].listPinConfig[k].IO_Pin_Name);
                    }
                }
            }
            return IOPin;
        }

        /// <summary>
        /// 获取QSPI地址开始地址和结束地址
        /// </summary>
        /// <param name="QSPISelect"></param>
        /// <param name="addrRange"></param>
        /// <returns></returns>
        public static ADDRESS_RANGE getAddrRange(string QSPISelect, string addrRange)
        {
            // Compares each range of the matching selection, formatted with uppercase hex, against
            // the given text. The match is case-sensitive, so "0x9000abcd-..." would not match an
            // entry built as "0x9000ABCD-...".
            ADDRESS_RANGE flashAddrRange = new ADDRESS_RANGE();
            for (int i = 0; i < listQSPIConfigFromXml.Count; i++)
            {
                if (listQSPIConfigFromXml[i].QSPISelect == QSPISelect)
                {
                    for (int j = 0; j < listQSPIConfigFromXml[i].listAddressRange.Count; j++)
                    {
                        flashAddrRange = listQSPIConfigFromXml[i].listAddressRange[j];
                        // Example: startAddr 0x1000 and endAddr 0x1FFF format as
                        // "0x00001000-0x00001FFF", the text expected in the QSPI_Addr_Range node.
                        string addrRegion = "0x" + flashAddrRange.startAddr.ToString("X8") + "-0x" + flashAddrRange.endAddr.ToString("X8");
                        if (addrRegion == addrRange)
                        {
                            break;
                        }
                    }
                }
            }
            return flashAddrRange;
        }

        /// <summary>
        /// 发送下载算法之前必须要进行的GPIO设置：cmd=0x41
        /// </summary>
        /// <returns></returns>
        public static bool QSPISendBasicConfig(CLinkInterface LinkInterface)
        {
            // Sends in order: every clock/reset entry, then each pin's listCEC entries, then the
            // QSPI register base address, then state 0. Any non-zero result from the link stops
            // the sequence with false, and writes already sent are not undone here. Both lists
            // must have been created by ReadQSPIConfigFromXml.
            if (ShareParameter.QSPI_Current_Config.listClockEnable == null || ShareParameter.QSPI_Current_Config.listQSPI_GPIO == null)
                return false;

            int result = 0;
            //1. 配置使能重启时序
            for (int i = 0; i < ShareParameter.QSPI_Current_Config.listClockEnable.Count; i++)
            {
                ClockEnbaleConfig tmpClockEnableInfo = ShareParameter.QSPI_Current_Config.listClockEnable[i];
                // QSPI_Bit_Write is called once per entry, so the order of listClockEnable set by
                // ReadQSPIConfigFromXml is the order the writes go out.
                result = LinkInterface.QSPI_Bit_Write(tmpClockEnableInfo);
                if (result != 0)
                    return false;
            }
            for (int i = 0; i < ShareParameter.QSPI_Current_Config.listQSPI_GPIO.Count; i++)
            {
                for (int j = 0; j < ShareParameter.QSPI_Current_Config.listQSPI_GPIO[i].listCEC.Count; j++)
                {
                    ClockEnbaleConfig tmpClockEnableInfo = ShareParameter.QSPI_Current_Config.listQSPI_GPIO[i].listCEC[j];
                    result = LinkInterface.QSPI_Bit_Write(tmpClockEnableInfo);
                    if (result != 0)
                        return false;
                }
            }

            //3. QSPI基地址
            result = LinkInterface.QSPI_Set_Register_Base_Addr(ShareParameter.QSPI_Current_Config.baseAddr);
            // baseAddr may be 0 if the selection was not found in the option list; it is still
            // sent.
            if (result != 0)
                return false;

            //4. Config使能
            result = LinkInterface.QSPI_Set_State(0);
            if (result != 0)
                return false;
            return true;
        }

        /// <summary>
        ///  发送下载算法之前必须要进行的QSPI时序设置：cmd = 0x42
        /// </summary>
        /// <param name="LinkInterface"></param>
        /// <returns></returns>
        public static bool QSPISendConfiguration(CLinkInterface LinkInterface)
        {
            //发送时序配置指令之前，先发送前置GPIO配置信息：cmd = 0x42
            if (!QSPISendBasicConfig(LinkInterface))
                return false;

            // The basic configuration is always sent first. The two command-parameter sends follow
            // only when QSPIAdvancedEn is set, otherwise success after the basic step is enough.
            // Custom commands are sent only after the timing parameters succeed.
            int result = 0;
            //1. 配置时序配置参数QSPICFG
            if (QSPIAdvancedEn)
            {
                result = LinkInterface.QSPI_Config_Cmd_Parameter(ShareParameter.QSPI_Current_Config, listQSPIConfigCmdType);
                if (result != 0)
                    return false;

                //2.配置特殊指令
                result = LinkInterface.QSPI_Custom_Cmd_Parameter(ShareParameter.QSPI_Current_Config, listQSPICustomCmdType);
                if (result != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 获取qspi的device id
        /// </summary>
        /// <param name="LinkInterface"></param>
        /// <returns></returns>
        public static bool QSPIReadDeviceId(CLinkInterface LinkInterface, ref uint deviceID)
        {
            //发送时序配置指令之前，先发送前置GPIO配置信息：cmd = 0x42
            if (!QSPISendBasicConfig(LinkInterface))
                return false;
            // Runs the same basic configuration first, then asks the link for the ID using the
            // READ_DEVICEID command list. deviceID is written only by the link call; any non-zero
            // result returns false.
            int result = 0;
            result = LinkInterface.QSPI_Read_DeviceID(ShareParameter.QSPI_Current_Config, listQSPIOtherCmdType, ref deviceID);
            if (result != 0)
                return false;
            return true;
        }
        //通过命令编号获取命令结构体
        public static QSPI_CMD_STRUCT getQSPICmdStructByCmdNo(List<QSPI_CMD_TYPE> listQSPICmd, int qspi_cmd_no, string parameterName)
        {
            // Returns the struct named parameterName under command number qspi_cmd_no. Without a
            // match it returns a new default QSPI_CMD_STRUCT, so callers cannot tell "not found"
            // from an all-default entry.
            QSPI_CMD_STRUCT setCmdParam = new QSPI_CMD_STRUCT();
            for (int i = 0; i < listQSPICmd.Count; i++)
            {
                if (listQSPICmd[i].cmd_no == qspi_cmd_no)
                {
                    for (int j = 0; j < listQSPICmd[i].listCmdStruct.Count; j++)
                    {
                        if (listQSPICmd[i].listCmdStruct[j].name == parameterName)
                        {
                            // The loops have no break, so if several commands or structs match,
                            // the last one in list order is returned.
                            setCmdParam = listQSPICmd[i].listCmdStruct[j];
                        }
                    }
                }
            }
            return setCmdParam;
        }
    }
}
