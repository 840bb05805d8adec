/*
 * Declares the enums and structs shared with the programmer's device calls. They name MCU series
 * codes, ATLINK hardware versions and connection states, QSPI transfer settings, offline project
 * indexes, voltage levels, display widths and erase options, plus a fixed-size device-name buffer
 * and the current QSPI setup. Most MCU_INDEX values come from ATLinkOfflineSetting constants, so
 * the two stay equal.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MivoNia
{
    /// <summary>
    /// ByValArray with SizeConst 9801 makes the marshaller treat the array as 9801 bytes inline, so
    /// the native struct is 9801 bytes long. A default managed instance still has a null array.
    /// </summary>
    public struct DeviceNameInfo
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9801)]
        public byte[] deviceInfo;
    }

    /// <summary>
    /// MCU系列
    /// </summary>
    public enum MCUSERIALS
    {
        /// <summary>
        /// 1
        /// </summary>
        AT32F403_1 = 0x01,
        /// <summary>
        /// 2
        /// </summary>
        AT32F403_2 = 0x02,
        /// <summary>
        /// 4
        /// </summary>
        AT32F413 = 0x04,
        /// <summary>
        /// 5
        /// </summary>
        AT32F415 = 0x05,
        /// <summary>
        /// 7
        /// </summary>
        AT32F403A = 0x07,
        /// <summary>
        /// 8
        /// </summary>
        AT32F407 = 0x08,
        /// <summary>
        /// 9
        /// </summary>
        AT32F421 = 0x09,
        /// <summary>
        /// 13
        /// </summary>
        AT32F435 = 0x0D,
        /// <summary>
        /// 14
        /// </summary>
        AT32F437 = 0x0E,
        /// <summary>
        /// 15
        /// </summary>
        AT32F425 = 0x0F,
        /// <summary>
        /// 16
        /// </summary>
        AT32L021 = 0x10,
        /// <summary>
        /// 17
        /// </summary>
        AT32WB415 = 0x11,
        /// <summary>
        /// 18
        /// </summary>
        AT32F423 = 0x12,
        /// <summary>
        /// 19
        /// </summary>
        AT32F405 = 0x13,
        /// <summary>
        /// 20
        /// </summary>
        AT32F402 = 0x14,
        /// <summary>
        /// 21
        /// </summary>
        AT32F455 = 0x15,
        /// <summary>
        /// 22
        /// </summary>
        AT32F456 = 0x16,
        /// <summary>
        /// 23
        /// </summary>
        AT32F457 = 0x17,
        /// <summary>
        /// 24
        /// </summary>
        AT32A403A = 0x18,
        /// <summary>
        /// 25
        /// </summary>
        AT32M412 = 0x19,
        /// <summary>
        /// 26
        /// </summary>
        AT32M416 = 0x1A,
        /// <summary>
        /// 28
        /// </summary>
        AT32G412 = 0x1C,
        /// <summary>
        /// 29
        /// </summary>
        AT32A423 = 0x1D,
        /// <summary>
        /// 30
        /// </summary>
        AT32F490 = 0x1E,
        /// <summary>
        /// 33
        /// </summary>
        AT32F422 = 0x21,
        /// <summary>
        /// 34
        /// </summary>
        AT32F426 = 0x22,
        /// <summary>
        /// 错误的MCU1
        /// </summary>
        AT32ErrorMCU1 = 0xff,
        /// <summary>
        /// 错误的MCU2
        /// </summary>
        AT32ErrorMCU2 = 0x00
    }

    /// <summary>
    /// ATLINK的硬件版本
    /// </summary>
    public enum ATLinkHWVerison
    {
        /// <summary>
        /// The values run from 0 to 15 with no gaps, so a raw code above 15 casts to an unnamed
        /// value.
        /// </summary>
        HW_VERSION_EZ = 0,

        HW_VERSION_BASIC = 1,

        HW_VERSION_V = 2,

        HW_VERSION_PRO = 3,

        HW_VERSION_PRO_E = 4,

        HW_VERSION_EZ_E = 5,

        HW_VERSION_BASIC_E = 6,

        HW_VERSION_ISO = 7,

        HW_VERSION_BASIC_E1 = 8,

        HW_VERSION_EZ_E256 = 9,

        HW_VERSION_PLUS = 10,

        HW_VERSION_EZ_BLE = 11,

        HW_VERSION_EZ_BLE_E = 12,

        HW_VERSION_SLT_WB415_V10 = 13,

        HW_VERSION_ISO_PLUS_V10 = 14,

        HW_VERSION_SLT_WB415_V11 = 15
    }
    /// <summary>
    /// 设备的连接状态
    /// </summary>
    public enum DeviceConnectStatus
    {
        /// <summary>
        /// The values run from 0 to 4 in order of the names.
        /// </summary>
        DISCONNECTED = 0,

        LINK_CONNECTED = 1,

        LINK_MCU_CONNECTED = 2,

        LINK_BLE_CONNECTED = 3,

        LINK_MCU_BLE_CONNECTED = 4
    }

    /// <summary>
    /// qspi操作模式定义
    /// </summary>
    public enum qspi_operate_mode_type
    {
        /// <summary>
        /// The members after the first are numbered implicitly from 1 to 6; for example,
        /// QSPI_OPERATE_MODE_144 is 4. Reordering them would change the numbers they carry.
        /// </summary>
        QSPI_OPERATE_MODE_111 = 0x00,
        QSPI_OPERATE_MODE_112,
        QSPI_OPERATE_MODE_114,
        QSPI_OPERATE_MODE_122,
        QSPI_OPERATE_MODE_144,
        QSPI_OPERATE_MODE_222,
        QSPI_OPERATE_MODE_444
    }

    /// <summary>
    /// qspi指令长度定义
    /// </summary>
    public enum qspi_cmd_inslen_type
    {
        /// <summary>
        /// QSPI_CMD_INSLEN_1_BYTE is implicitly 1, so each value equals its byte count.
        /// </summary>
        QSPI_CMD_INSLEN_0_BYTE = 0,
        QSPI_CMD_INSLEN_1_BYTE
    }

    /// <summary>
    /// qspi指令地址长度定义
    /// </summary>
    public enum qspi_cmd_adrlen_type
    {
        /// <summary>
        /// Each value equals its byte count; for example, QSPI_CMD_ADRLEN_3_BYTE is 3.
        /// </summary>
        QSPI_CMD_ADRLEN_0_BYTE = 0,
        QSPI_CMD_ADRLEN_1_BYTE,
        QSPI_CMD_ADRLEN_2_BYTE,
        QSPI_CMD_ADRLEN_3_BYTE,
        QSPI_CMD_ADRLEN_4_BYTE
    }

    /// <summary>
    /// qspi状态读取定义
    /// </summary>
    public enum qspi_read_status_conf_type
    {
        /// <summary>
        /// QSPI_RSTSC_SW_ONCE is implicitly 1.
        /// </summary>
        QSPI_RSTSC_HW_AUTO = 0,
        QSPI_RSTSC_SW_ONCE
    }

    /// <summary>
    /// These are numbered 0, 1 and 2 in declaration order.
    /// </summary>
    public enum QSPI_COMMAND_TYPE
    {
        ADVANCED_COMMAND = 0,
        CUSTOM_COMMAND,
        READ_DEVICEID_COMMAND
    }

    /// <summary>
    /// 离线工程的MCU系列，与ATLinkOfflineSetting的*_OFFLINE_INDEX相同
    /// </summary>
    public enum MCU_INDEX
    {
        /// <summary>
        /// Each value is copied from an ATLinkOfflineSetting constant, so changing a constant there
        /// changes the matching member here. Those constants must be compile-time integral
        /// constants for the enum to compile.
        /// </summary>
        AT32F403_INDEX = ATLinkOfflineSetting.AT32F403_OFFLINE_INDEX,
        AT32F413_INDEX = ATLinkOfflineSetting.AT32F413_OFFLINE_INDEX,
        AT32F415_INDEX = ATLinkOfflineSetting.AT32F415_OFFLINE_INDEX,
        AT32F403A_INDEX = ATLinkOfflineSetting.AT32F403A_OFFLINE_INDEX,
        AT32F407_INDEX = ATLinkOfflineSetting.AT32F407_OFFLINE_INDEX,
        AT32F421_INDEX = ATLinkOfflineSetting.AT32F421_OFFLINE_INDEX,
        AT32F435_INDEX = ATLinkOfflineSetting.AT32F435_OFFLINE_INDEX,
        AT32F437_INDEX = ATLinkOfflineSetting.AT32F437_OFFLINE_INDEX,
        AT32F425_INDEX = ATLinkOfflineSetting.AT32F425_OFFLINE_INDEX,
        AT32L021_INDEX = ATLinkOfflineSetting.AT32L021_OFFLINE_INDEX,
        AT32F423_INDEX = ATLinkOfflineSetting.AT32F423_OFFLINE_INDEX,
        AT32F405_INDEX = ATLinkOfflineSetting.AT32F405_OFFLINE_INDEX,
        AT32F402_INDEX = ATLinkOfflineSetting.AT32F402_OFFLINE_INDEX,
        AT32F456_INDEX = ATLinkOfflineSetting.AT32F456_OFFLINE_INDEX,
        AT32A423_INDEX = ATLinkOfflineSetting.AT32A423_OFFLINE_INDEX,
        AT32M416_INDEX = ATLinkOfflineSetting.AT32M416_OFFLINE_INDEX,
        AT32G412_INDEX = ATLinkOfflineSetting.AT32G412_OFFLINE_INDEX,
        AT32F422_INDEX = ATLinkOfflineSetting.AT32F422_OFFLINE_INDEX,
        AT32F426_INDEX = ATLinkOfflineSetting.AT32F426_OFFLINE_INDEX,
        // No offline index names these series, so they sit after the last one.
        AT32F429_INDEX = 25,
        /// <summary>
        /// The implicit numbering continues from 25, so AT32F7002_INDEX is 26, AT32F7022_INDEX is
        /// 27 and AT32F7029_INDEX is 28.
        /// </summary>
        AT32F7002_INDEX,
        AT32F7022_INDEX,
        AT32F7029_INDEX
    }

    /// <summary>
    /// 离线输出电压档位
    /// </summary>
    public enum VOLTAGE_LEVEL
    {
        /// <summary>
        /// Only three levels are named, 0 to 2, with 2 as the custom setting.
        /// </summary>
        LEVEL_33Vx = 0,
        LEVEL_30V = 1,
        LEVEL_CUSTOM = 2
    }

    /// <summary>
    /// 内存显示的数据宽度（位数）
    /// </summary>
    public enum ProgramDataWidth
    {
        /// <summary>
        /// Each value is the width in bits, so bytes per item is the value divided by 8; for
        /// example, 32 / 8 = 4.
        /// </summary>
        PROGRAM_WIDTH_8BITS = 8,
        PROGRAM_WIDTH_16BITS = 16,
        PROGRAM_WIDTH_32BITS = 32
    }

    /// <summary>
    /// EraseFlash的擦除对象，与MainFunctionForm.dlf_ShowResultEvent3的eraseFlag相同
    /// </summary>
    public enum ERASE_TYPE
    {
        /// <summary>
        /// Numbering starts at 3, and values 0 to 2 have no name in this enum.
        /// </summary>
        ERASE_BLE_ALLSPACE = 3,
        ERASE_BLE_CODESPACE = 4
    }

    /// <summary>
    /// BLE擦除选项，与comboBox_BLE_EraseOptions的序号相同
    /// </summary>
    public enum BLE_ERASE_TYPE
    {
        /// <summary>
        /// These numbers differ from ERASE_TYPE, where code space is 4 rather than 0. Converting
        /// one enum to the other needs a mapping, not a cast.
        /// </summary>
        BLE_ERASE_CODESPACE = 0,
        BLE_ERASE_ALLSPACE = 1,
        BLE_ERASE_SECTORERASE = 2
    }

    /// <summary>
    /// ATLINK按键免除（脱机）状态
    /// </summary>
    public enum ATLinkStep
    {
        /// <summary>
        /// Two states, 0 and 1.
        /// </summary>
        STEP_TM_EN_0 = 0,
        STEP_TM_DIS_1 = 1
    }

    /// <summary>
    /// 离线工程配置写入ATLINK时的错误码
    /// </summary>
    public enum UsbOperationErrorCode
    {
        /// <summary>
        /// Only one code is named, 0x24 (36).
        /// </summary>
        EC_ADD_FILEDATE_LENGTHERR = 0x24
    }

    /// <summary>
    /// listQSPI_GPIO here holds pins directly, whereas QSPI_CONFIG groups its pins under GPIO
    /// entries. Since this is a struct, copies share both lists.
    /// </summary>
    public struct QSPICurrentConfigInfo
    {
        public string QSPI_Select;
        public uint baseAddr;

        public byte sectorSize;
        public byte blockSize;
        public byte sckMode;
        public byte busyBit;
        public List<ClockEnbaleConfig> listClockEnable;
        public List<QSPI_PIN_CONFIG> listQSPI_GPIO;
    }
}
