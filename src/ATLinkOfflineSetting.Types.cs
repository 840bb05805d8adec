/*
 * Declares the data holders nested in the ATLinkOfflineSetting form: two classes of public mutable
 * fields, four delegate types for callbacks, and a struct that bundles a project name with four
 * lists. One class describes an offline programming project as a whole, and the other holds the
 * parameters of a single code area. When an instance of either class is created, every numeric
 * field starts at zero and every byte or uint array is allocated at a fixed length, so code that
 * fills them can index the arrays at once. Apart from the header constructor, nothing here assigns
 * the fields; the types only carry data between other members of the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MivoNia;


namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// Header record mixing per-area arrays with single settings for erase, verify, SN, SLIB,
        /// SPIM, MAC and OTP. The three 16-element uint arrays can hold values for at most 16
        /// entries, so indexes into them must stay within 0 to 15 whatever count code_number holds.
        /// </summary>
        public class OfflineProjectFileHeader
        {
            public UInt32 file_version = 0;
            /// <summary>
            /// Sized 16 at construction, like code_length and code_name_length; writing index 16 or
            /// above throws IndexOutOfRangeException rather than growing the array.
            /// </summary>
            public uint[] code_begin_addr = new uint[16];
            public UInt64 mcu_type = 0;
            public UInt32 code_number = 0;                      //区域个数
            public uint[] code_length = new uint[16];
            public uint[] code_name_length = new uint[16];
            public byte opt_data_flag = 0;
            public UInt32 opt_name_length = 0;          //opt 文件名字长度
            public UInt32 opt_data_length = 0;          //opt文件长度
            public byte erase_option = 0;
            public byte verify_option = 0;
            public byte reset_and_run_option = 0;
            public byte reset_mode = 0;
            public byte[] project_descriptor_name = new byte[16];
            public byte sn_flag = 0;
            public UInt32 sn_initial_val = 0;
            public UInt32 sn_inc_val = 0;
            public UInt32 sn_addr = 0;
            public UInt32 limited_times = 0;
            public byte[] spim_descriptor_name = new byte[16];
            public byte Encryption_flag = 0;
            public byte spim_info = 0;
            public UInt32 spim_da = 0;
            public UInt32 spim_size = 0;
            public byte slib_disable_flag = 0;
            public UInt32 slib_disable_password = 0;
            public byte slib_enable_flag = 0;
            public UInt32 slib_enable_password = 0;
            public UInt16 slib_startsector = 0;
            public UInt16 slib_startdatasector = 0;
            public UInt16 slib_endsector = 0;
            public byte port_select = 0;

            /// <summary>
            /// ATLink_sn is 24 bytes, twice the 12-byte ATLink_SN_key in CODE_PARA, so a copy
            /// between the two must choose how many bytes to move. Copying the whole of this array
            /// into that one would run past its end.
            /// </summary>
            public byte[] ATLink_sn = new byte[24];
            public byte[] oneDownloadKey = new byte[8];

            public byte FAP_Enable = 0;
            public byte only_oneATLink = 0;
            public byte only_oneDownload = 0;

            public byte[] sys_APMode_key = new byte[4];

            public byte slib_sys_enable = 0;
            public byte slib_sys_startdatasector = 0;
            public byte[] ATLink_AIN = new byte[8];
            public byte spi_ble_state = 0;
            public byte spi_ble_erase_option = 0;
            public byte spi_ble_protect = 0;
            public UInt32 spi_ble_crc = 0;

            public byte mac_flag = 0;
            public byte mac_auto_inc = 0;
            public UInt32 mac_initial_addr = 0;
            /// <summary>
            /// mac_initial_val is 64-bit while mac_initial_addr is 32-bit, matching the same pair
            /// of widths in CODE_PARA.
            /// </summary>
            public UInt64 mac_initial_val = 0;

            //OTP
            public byte otp_enable = 0;
            public UInt32 otp_file_name_length = 0;          //otp 文件名字长度
            public UInt32 otp_size = 0;

            /// <summary>
            /// Allocated zero-filled at 911 bytes; nothing in this class writes to it.
            /// </summary>
            public byte[] extend_bytes = new byte[911];
            /// <summary>
            /// Field initializers run before this body and have already set every scalar to zero,
            /// so these assignments leave the values unchanged. Arrays are not touched here and
            /// keep the fresh zeroed arrays from their initializers, so a new array field needs its
            /// own initializer to be allocated.
            /// </summary>
            public OfflineProjectFileHeader()//结构体初始化
            {
                file_version = 0;
                mcu_type = 0;
                code_number = 0;
                opt_data_flag = 0;
                opt_name_length = 0;
                opt_data_length = 0;
                erase_option = 0;
                verify_option = 0;
                reset_and_run_option = 0;
                reset_mode = 0;
                sn_flag = 0;
                sn_initial_val = 0;
                sn_inc_val = 0;
                sn_addr = 0;
                limited_times = 0;
                Encryption_flag = 0;
                spim_info = 0;
                spim_da = 0;
                spim_size = 0;
                slib_disable_flag = 0;
                slib_disable_password = 0;
                slib_enable_flag = 0;
                slib_enable_password = 0;
                slib_startsector = 0;
                slib_startdatasector = 0;
                slib_endsector = 0;
                port_select = 0;
                FAP_Enable = 0;
                only_oneATLink = 0;
                only_oneDownload = 0;
                slib_sys_enable = 0;
                slib_sys_startdatasector = 0;
                spi_ble_state = 0;
                spi_ble_erase_option = 0;
                spi_ble_protect = 0;
                spi_ble_crc = 0;
                mac_flag = 0;
                mac_auto_inc = 0;
                mac_initial_addr = 0;
                mac_initial_val = 0;
                otp_enable = 0;
                otp_file_name_length = 0;
                otp_size = 0;
            }
        }


        /// <summary>
        /// Parameters for one code area. Unlike the header, code_begin_addr and code_length are
        /// single values rather than 16-slot arrays, and para_sequence together with para_cnt
        /// position this record among the areas of one MCU.
        /// </summary>
        public class CODE_PARA
        {
            public byte para_valid = 0;                //参数是否有效
            public byte para_cnt = 0;                  //该MCU的CODE总数
            public byte para_sequence = 0;             //CODE序号
            public UInt32 sn_initial_val = 0;           //SN初始值
            public UInt32 sn_inc_val = 0;               //SN增加值
            public UInt32 sn_addr = 0;                  //SN地址  
            public UInt32 limited_times = 0;            //有效烧录次数
            public UInt64 mcu_type = 0;
            public UInt32 code_length = 0;                                //CODE区字节数
            public UInt32 code_begin_addr = 0;                      //CODE起始地址
            public byte erase_option = 0;                       //擦除选项
            public byte verify_option = 0;                      //校验选项
            public byte reset_and_run_option = 0;               //烧录完成是否复位运行
            public byte reset_mode = 0;                         //烧录后运行配置 0：软件方式 2：硬件方式
            /// <summary>
            /// 16 bytes, the same length as project_descriptor_name in OfflineProjectFileHeader, so
            /// the whole array can be copied between the two without truncation.
            /// </summary>
            public byte[] project_descriptor_name = new byte[16];         //配置文件描述名
            public byte download_data_flag = 0;
            public byte opt_data_flag = 0;                      //OPT选项 byte状态下使用
            public byte sn_flag = 0;                            //SN烧录选项 
            public byte Encryption_flag = 0;
            public byte FAP_Enable = 0;
            public byte spim_flag = 0;                          //目前版本未使用
            public byte spim_info = 0;                          //spim烧录选项，用于flash下载数据 0：不烧录 1: DATA+CODE +配置 2：CODE 3：DATA +配置
            public UInt32 spim_size = 0;                        //spim大小
            public UInt32 spim_da = 0;                          //spim起始地址 
            public byte[] spim_descriptor_name = new byte[16];            //spim配置文件描述名
            public byte slib_disable_flag = 0;                          //禁止SLIB选项
            public UInt32 slib_disable_password = 0;                    //SLIB禁止密码
            public byte slib_enable_flag = 0;                           //激活SLIB选项
            public UInt32 slib_enable_password = 0;                     //SLIB激活密码
            public UInt16 slib_startsector = 0;                         //slib 安全sector 起始
            public UInt16 slib_startdatasector = 0;                     //slib 数据sector 起始
            public UInt16 slib_endsector = 0;                           //slib结束sector
            public byte port_select = 0;                               //下载口选择
            public byte[] sys_APMode_key = new byte[4];                 //sys AP模式下的下载口 
            public byte slib_sys_enable = 0;
            public byte slib_sys_startdatasector = 0;

            /// <summary>
            /// Twice the 16 bytes of project_descriptor_name and spim_descriptor_name, so a name
            /// that fits here may not fit those fields.
            /// </summary>
            public byte[] file_descriptor_name = new byte[32];            //文件描述名
            public byte[] one_download_key = new byte[8];
            public byte[] ATLink_AID_key = new byte[8];
            public byte[] ATLink_SN_key = new byte[12];
            /// <summary>
            /// Has no field of the same name in OfflineProjectFileHeader, so it has no direct
            /// header counterpart to copy from.
            /// </summary>
            public UInt32 otp2_length = 0;

            public byte spi_ble_state = 0;
            public byte spi_ble_erase_option = 0;
            public byte spi_ble_protect = 0;
            public UInt32 spi_ble_crc = 0;
            public byte mac_flag = 0;
            public UInt64 mac_initial_val = 0;
            public byte mac_auto_inc = 0;
            public UInt32 mac_initial_addr = 0;


            public byte otp_enable = 0;
            public UInt32 otp_start_addr = 0;
            public UInt32 otp_size= 0;
        }
        /// <summary>
        /// Callback signatures: dSetProgress takes a total and a current count, dSetInfoColor a
        /// colour, dSetOprationInfo a message string, and dSetControl nothing.
        /// </summary>
        public delegate void dSetProgress(int total, int current);
        public delegate void dSetInfoColor(Color tc);
        public delegate void dSetControl();
        public delegate void dSetOprationInfo(string str);
       
        /// <summary>
        /// As a struct, a default PROJECTEXTRAINFO has null lists until each one is assigned.
        /// Copying it copies only the list references, so every copy reads and adds to the same
        /// lists.
        /// </summary>
        public struct PROJECTEXTRAINFO
        {
            public string project_name;
            public List<byte> code_ListAreaPos;
            public List<UInt32> code_ListBeginAddress;
            public List<string> code_ListFileName;
            public List<UInt32> code_ListLength;

        }
    }
}
