/*
 * Declares the types that describe where an address lies on the chip, which one-time-programmable
 * (OTP) area an action targets, how a QSPI interface is set up, a 32-bit error code split into two
 * halves, and a loaded file broken into parts. QSPI_CONFIG nests the others: it holds address
 * ranges, clock-enable register writes and GPIO groups, and each GPIO group holds pins with their
 * own clock-enable lists. FileInfo collects HEXFILEPARTINFO parts in one list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MivoNia
{
    #region 枚值定義
    /// <summary>
    /// AddressPosition 地址在哪里
    /// </summary>
    public enum AddressPosition
    {
        /// <summary>
        /// NULL is 0, so an unset AddressPosition field reads as NULL rather than ERROR.
        /// </summary>
        NULL = 0,
        /// <summary>
        /// 在芯片主flash
        /// </summary>
        IN_MAINFLASH = 1,
        /// <summary>
        /// 在芯片SPIM
        /// </summary>
        IN_SPIM = 2,
        /// <summary>
        /// 在芯片BootMemory
        /// </summary>
        IN_BOOTMEMORY = 3,
        /// <summary>
        /// 在芯片BLE
        /// </summary>
        IN_BLE = 4,
        /// <summary>
        /// 在芯片QSPI
        /// </summary>
        IN_QSPI = 5,
        /// <summary>
        /// 错误
        /// </summary>
        ERROR = 6
    }

    /// <summary>
    /// 函数 AT_OTP_Action 中指示操作数据还是lock区
    /// </summary>
    public enum OTPDATATYPE
    {
        OTP_DATA_AREA = 0,
        /// <summary>
        /// Takes the value 1 implicitly, after the data area's 0.
        /// </summary>
        OTP_LOCK_AREA
    }
    #endregion


    #region 結構體
    /// <summary>
    /// This is a struct whose fields are lists, so a copy shares the same list objects, and a
    /// default instance has every list null.
    /// </summary>
    public struct QSPI_CONFIG
    {
        public string QSPISelect;
        public uint baseAddr;
        public List<ADDRESS_RANGE> listAddressRange;
        public List<ClockEnbaleConfig> listClockEnable;
        public List<QSPI_GPIO_CONFIG> listQSPI_GPIO;
    }

    public struct ADDRESS_RANGE
    {
        public string name;
        public uint startAddr;
        public uint endAddr;
    }

    /// <summary>
    /// This is a class, unlike its neighbours, so every holder of one instance sees the same
    /// changes to value.
    /// </summary>
    public class QSPI_CMD_STRUCT
    {
        public string name;
        public string type;
        public uint value;
        public uint defaultValue;
    }

    public class QSPI_CMD_TYPE
    {
        public string discription;
        public byte cmd_no;
        public bool if_use;
        public byte busyBit;
        public List<QSPI_CMD_STRUCT> listCmdStruct;
    }

    public struct QSPI_GPIO_CONFIG
    {
        public string GPIO_Name;
        public List<QSPI_PIN_CONFIG> listPinConfig;
    }

    public struct QSPI_PIN_CONFIG
    {
        public string IO_Pin_Name;
        public List<ClockEnbaleConfig> listCEC;
    }

    public struct ClockEnbaleConfig
    {
        public string name;
        public uint RegisterAddress;
        public uint OperateBit;
        public uint BitValue;
        public bool OnlyWrite;
        public string remark;
    }

    #region 错误代码结构 SHORT_UNION
    /// <summary>
    /// Hig is declared first, so inside SHORT_UNION it sits at byte offset 0 and Low at offset 2.
    /// </summary>
    public struct SHORT_BYTE
    {
        public Int16 Hig;
        public Int16 Low;
    }

    /// <summary>
    /// Both fields start at offset 0 and share the same 4 bytes. On a little-endian machine, Int_v
    /// = 0x00010002 reads as Short_v.Hig = 2 and Short_v.Low = 1.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct SHORT_UNION
    {
        [FieldOffset(0)]
        public SHORT_BYTE Short_v;
        [FieldOffset(0)]
        public UInt32 Int_v;
    }
    #endregion


    /// <summary>
    /// One contiguous part of a loaded file: PartEndAddress is inclusive, and pData holds up to
    /// one 64 KB package.
    /// </summary>
    public class HEXFILEPARTINFO
    {
        public UInt32 PartStartAddress;
        public UInt32 PartEndAddress;
        public Int32 PartSize;
        public Int32 PartChecksum;
        /// <summary>
        /// Each part allocates a 0x10000 (65536) byte buffer when it is built, whatever its
        /// PartSize.
        /// </summary>
        public byte[] pData = new byte[0x10000];
    }

    public class OTP_CONFIG_INFO
    {
        public UInt32 PartAddress;
        /// <summary>
        /// Each OTP entry carries a fixed 32-byte data buffer.
        /// </summary>
        public byte[] pData = new byte[32];
        public byte LockFlag;
        public byte WriteFlag;
    }

    public struct FileInfo
    {
        /// <summary>
        /// bin文件下载地址
        /// </summary>
        public string FilePath;
        /// <summary>
        /// 用于区分hex还是bin文件
        /// </summary>
        public string LoadFileType;
        public Int32 Filechecksum;
        public UInt32 StartAddress;
        public Int32 FileSize;
        public UInt32 FileInMemoPos;
        /// <summary>
        /// FileInfo is a struct, so copies share this list, and a default instance leaves it null.
        /// </summary>
        public List<HEXFILEPARTINFO> partInfo;
        public Byte StoreATLinkPosition;
    }
    #endregion
}
