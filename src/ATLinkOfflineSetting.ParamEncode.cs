/*
 * Packs a CODE_PARA parameter set into a fixed 200-byte buffer in one pass. Each field goes to the
 * next free offset, so the field order alone sets the layout. Single-byte fields are copied as
 * they are, multi-byte numbers are split with the most significant byte first, and fixed-length
 * byte arrays are copied element by element. The method is static and reads only its argument.
 * Bytes past the last field keep the 0xFF fill.
 */
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : System.Windows.Forms.Form
    {
        /// <summary>
        /// Offsets are cumulative, so inserting, removing or resizing any field moves every later
        /// field. The fixed part ends at offset 119. The rest takes 36 bytes plus
        /// OFFLINE_FILENAME_DESCRIP_LENGTH plus AT32F405_OFFLINE_INDEX, so those two constants
        /// together may not exceed 44, or the indexing throws IndexOutOfRangeException.
        /// </summary>
        public static byte[] StructToBytes(CODE_PARA structObj)
        {
            // Every byte starts as 0xFF, so any offset not written below, including the whole tail
            // after the last field, reads as 0xFF.
            byte[] OnDemandBuf = new byte[200];
            int i = 0;
            /* 所有参数置FFFF */
            for (i = 0; i < 200; i++) OnDemandBuf[i] = 0xff;

            // i is reused from the fill loop and must be reset here, because from now on it is the
            // write cursor that each i++ moves forward by one byte.
            i = 0;

            /* 把有效标志放到第一个缓冲区 */
            OnDemandBuf[i++] = structObj.para_valid;
            // Offsets 0 to 2 hold the three single-byte header fields, so the 32-bit serial start
            // value begins at offset 3.
            OnDemandBuf[i++] = structObj.para_cnt;
            OnDemandBuf[i++] = structObj.para_sequence;

            /* MCU初始序列号32位 */
            OnDemandBuf[i++] = (byte)((structObj.sn_initial_val >> 24) & 0xff);
            // Each 32-bit value is written big-endian. For sn_initial_val 0x12345678, the shifts
            // by 24, 16, 8 and 0 give 0x12, 0x34, 0x56 and 0x78 at offsets 3 to 6.
            OnDemandBuf[i++] = (byte)((structObj.sn_initial_val >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.sn_initial_val >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.sn_initial_val)&0xff);
            /* MCU自动增量值32位 */
            OnDemandBuf[i++] = (byte)((structObj.sn_inc_val >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.sn_inc_val >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.sn_inc_val >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.sn_inc_val)&0xff);
            /* MCU在哪个地址写序列号 */
            OnDemandBuf[i++] = (byte)((structObj.sn_addr >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.sn_addr >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.sn_addr >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.sn_addr)&0xff);
            /* MCU烧录次数 */
            OnDemandBuf[i++] = (byte)((structObj.limited_times >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.limited_times >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.limited_times >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.limited_times)&0xff);
            /* MCU类型 8字节 */
            OnDemandBuf[i++] = (byte)((structObj.mcu_type >> 56) & 0xff);
            // mcu_type takes eight bytes at offsets 19 to 26, shifted from 56 down to 0, so all 64
            // bits are kept, most significant first.
            OnDemandBuf[i++] = (byte)((structObj.mcu_type >> 48) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mcu_type >> 40) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mcu_type >> 32) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mcu_type >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mcu_type >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mcu_type >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mcu_type)&0xff);
            /* MCU HEX文件长度 32位 */
            OnDemandBuf[i++] = (byte)((structObj.code_length >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.code_length >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.code_length >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.code_length)&0xff);

            // code_begin_addr follows code_length directly at offsets 31 to 34, and the option
            // flags that follow start at offset 35.
            OnDemandBuf[i++] = (byte)((structObj.code_begin_addr >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.code_begin_addr >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.code_begin_addr >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.code_begin_addr)&0xff);
            /* MCU开始编程前是否执行整片/分块擦除 */
            OnDemandBuf[i++] = structObj.erase_option;
            /* MCU烧写完直接进行verify */
            OnDemandBuf[i++] = structObj.verify_option;
            /* MCU烧录成功后按照联机方式复位器件 */
            OnDemandBuf[i++] = structObj.reset_and_run_option;
            /* MCU复位方式 */
            OnDemandBuf[i++] = structObj.reset_mode;
            /* MCU是否需要下载数据FLASH */
            OnDemandBuf[i++] = structObj.download_data_flag;
            /* MCU是否需要下载OPT数据 */
            OnDemandBuf[i++] = structObj.opt_data_flag;
            /* MCU是否烧录序列号 */
            OnDemandBuf[i++] = structObj.sn_flag;
            /* MCU加密是否烧录密钥 */
            OnDemandBuf[i++] = structObj.Encryption_flag;
            /* MCU设置工程描述信息 */
            for (int ii = 0; ii < 16; ii++)
                OnDemandBuf[i++] = structObj.project_descriptor_name[ii];
            /* MCU是否需要烧录SPIM程序 */
            OnDemandBuf[i++] = structObj.FAP_Enable;
            // The project descriptor filled offsets 43 to 58, so FAP_Enable sits at 59 and
            // spim_flag at 60. Each 16-byte name loop needs its source array to hold at least 16
            // entries, or the read throws.
            OnDemandBuf[i++] = structObj.spim_flag;
            /* MCU设置SPIM信息 */
            for (int ii = 0; ii < 16; ii++)
                OnDemandBuf[i++] = structObj.spim_descriptor_name[ii];
            /* MCU设置SPIM起页号 */
            OnDemandBuf[i++] = structObj.spim_info;
            /* SPIM大小 32位 */
            OnDemandBuf[i++] = (byte)((structObj.spim_size >> 24) & 0xff);
            // spim_size and spim_da use the same big-endian split, at offsets 78 to 81 and 82 to
            // 85.
            OnDemandBuf[i++] = (byte)((structObj.spim_size >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.spim_size >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.spim_size)&0xff);
            /* SPIM数据地址 32位 */
            OnDemandBuf[i++] = (byte)((structObj.spim_da >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.spim_da >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.spim_da >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.spim_da)&0xff);

            /* slib关闭标志位 */
            OnDemandBuf[i++] = structObj.slib_disable_flag;
            // This line lacks the extra parentheses but still masks the shifted value, because >>
            // binds tighter than &. The disable password lands at offsets 87 to 90 and the enable
            // password at 92 to 95.
            OnDemandBuf[i++] = (byte)(structObj.slib_disable_password >> 24 & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.slib_disable_password >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.slib_disable_password >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.slib_disable_password)&0xff);
            /* slib选项字节配置 */
            OnDemandBuf[i++] = structObj.slib_enable_flag;
            OnDemandBuf[i++] = (byte)(structObj.slib_enable_password >> 24 & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.slib_enable_password >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.slib_enable_password >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.slib_enable_password)&0xff);
            /* slib配置起始页扇区号 */
            OnDemandBuf[i++] = (byte)((structObj.slib_startsector >> 8) & 0xff);
            // The three sector numbers get two bytes each, high byte first, so only their low 16
            // bits reach offsets 96 to 101.
            OnDemandBuf[i++] = (byte)((structObj.slib_startsector)&0xff);
            /* slib配置起始数据扇区号 */
            OnDemandBuf[i++] = (byte)((structObj.slib_startdatasector >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.slib_startdatasector)&0xff);
            /* slib配置结束页扇区号 */
            OnDemandBuf[i++] = (byte)((structObj.slib_endsector >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.slib_endsector)&0xff);
            /* port_select */
            OnDemandBuf[i++] = structObj.port_select;
            /* slib系统存储器使能 */
            OnDemandBuf[i++] = structObj.slib_sys_enable;
            /* slib系统存储器起始数据扇区号 */
            OnDemandBuf[i++] = structObj.slib_sys_startdatasector;
			/* slib系统存储器AP密钥 */
            OnDemandBuf[i++] = structObj.sys_APMode_key[0];
            // The four key bytes are copied in array order, not reversed, into offsets 105 to 108.
            OnDemandBuf[i++] = structObj.sys_APMode_key[1];
            OnDemandBuf[i++] = structObj.sys_APMode_key[2];
            OnDemandBuf[i++] = structObj.sys_APMode_key[3];

            /* OTP2生产字节 */
            OnDemandBuf[i++] = (byte)((structObj.otp2_length >> 24) & 0xff);
            // otp2_length occupies offsets 109 to 112, and the three single-byte SPI flash options
            // follow at 113 to 115.
            OnDemandBuf[i++] = (byte)((structObj.otp2_length >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.otp2_length >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.otp2_length)&0xff);

            /* spi flash下载模式 */
            OnDemandBuf[i++] = structObj.spi_ble_state;
            /* spi flash擦除选项 */
            OnDemandBuf[i++] = structObj.spi_ble_erase_option;
            /* spi flash保护选项 */
            OnDemandBuf[i++] = structObj.spi_ble_protect;
            /* crc值 */
            OnDemandBuf[i++] = (byte)((structObj.spi_ble_crc >> 24) & 0xff);
            // The CRC ends at offset 119. From offset 120 on, positions depend on
            // OFFLINE_FILENAME_DESCRIP_LENGTH and AT32F405_OFFLINE_INDEX, which set the lengths of
            // the file descriptor and SN key copies.
            OnDemandBuf[i++] = (byte)((structObj.spi_ble_crc >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.spi_ble_crc >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.spi_ble_crc)&0xff);

            /* 设置文件描述信息 */
            for (int ii = 0; ii < OFFLINE_FILENAME_DESCRIP_LENGTH; ii++)
                OnDemandBuf[i++] = structObj.file_descriptor_name[ii];

            /* 一次烧录密钥 */
            for (int ii = 0; ii < 8; ii++)
                OnDemandBuf[i++] = structObj.one_download_key[ii];

            /* ATLink AID密钥 */
            for (int ii = 0; ii < 8; ii++)
                OnDemandBuf[i++] = structObj.ATLink_AID_key[ii];

            /* ATLink SN密钥 */
            for (int ii = 0; ii < AT32F405_OFFLINE_INDEX; ii++)
                OnDemandBuf[i++] = structObj.ATLink_SN_key[ii];

            /* 设置mac使能及自动增量标志 */
            OnDemandBuf[i++] = (byte)((structObj.mac_flag & 0x01) + ((structObj.mac_auto_inc & 0X01) << 1));
            /* 设置mac初始地址 */
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_addr >> 24) & 0xff);
            // The byte before this one packs two flags: bit 0 comes from mac_flag and bit 1 from
            // mac_auto_inc, each masked to its lowest bit. So both set gives 0x03, and only auto
            // increment gives 0x02.
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_addr >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_addr >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_addr)&0xff);
            /* 设置mac初始值 */
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_val >> 40) & 0xff);
            // Only six bytes of mac_initial_val are written, with shifts from 40 down to 0, so
            // just its low 48 bits are kept and anything higher is dropped.
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_val >> 32) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_val >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_val >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_val >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.mac_initial_val)&0xff);

            /* otp参数 */
            OnDemandBuf[i++] = (byte)(structObj.otp_enable & 0x01);
            // otp_enable is reduced to its lowest bit, so any odd value is stored as 1 and any
            // even value as 0. The start address and size follow, big-endian.
            OnDemandBuf[i++] = (byte)((structObj.otp_start_addr >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.otp_start_addr >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.otp_start_addr >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.otp_start_addr)&0xff);
            OnDemandBuf[i++] = (byte)((structObj.otp_size >> 24) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.otp_size >> 16) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.otp_size >> 8) & 0xff);
            OnDemandBuf[i++] = (byte)((structObj.otp_size)&0xff);

            // The whole 200-byte array is returned, not just the i bytes written, so the 0xFF tail
            // goes with it.
            return OnDemandBuf;
        }
    }
}
