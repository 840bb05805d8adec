using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MivoNia
{
    public struct DeviceNameInfo
    {
        /// <summary>
        /// Marshalled as a fixed inline array of 9801 bytes; the managed array must hold exactly
        /// that many elements before it is passed to native code.
        /// </summary>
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
        /// The three digits give the line width used in the instruction, address and data phases;
        /// for example, 114 means one line, then one line, then four lines.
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
        /// The names are ordered so each value equals its byte count; inserting a member in the
        /// middle would shift every value after it.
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
        /// The value equals the number of address bytes, from 0 to 4.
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
        QSPI_RSTSC_HW_AUTO = 0,
        QSPI_RSTSC_SW_ONCE
    }

    public enum QSPI_COMMAND_TYPE
    {
        ADVANCED_COMMAND = 0,
        CUSTOM_COMMAND,
        READ_DEVICEID_COMMAND
    }

    /// <summary>
    /// sectorSize and blockSize are single bytes, so they cannot hold a raw byte count above 255.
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
