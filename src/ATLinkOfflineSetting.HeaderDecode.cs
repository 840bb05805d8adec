/*
 * Decodes a fixed-size offline project header from raw bytes into an OfflineProjectFileHeader, as
 * a static member of the ATLinkOfflineSetting form. A single cursor walks the array from offset 0,
 * and each statement consumes the next field, so the order of the statements is the byte layout
 * itself. Multi-byte integers are read most significant byte first: each byte is shifted into
 * place and added. Input whose length differs from OFFLINE_PROJECTFILE_HEADER_LENGTH yields null
 * instead of a partial header.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        /// <summary>
        /// 将脱机工程配置字节数组转化为结构体
        /// </summary>
        public static OfflineProjectFileHeader BytesToFileHeadStuct(Byte[] configValue)
        {
            int i;
            // Read cursor shared by every field below. Each read advances it, so moving, adding or
            // removing one read shifts the offset of every later field.
            int nIndexForConfigValue = 0;
            OfflineProjectFileHeader fileHeader = new OfflineProjectFileHeader();
            // The length check is the only test of the input. A null array throws here at Length
            // rather than returning null, and field values such as code_number are taken as they
            // come.
            if (configValue.Length != OFFLINE_PROJECTFILE_HEADER_LENGTH)
            {
                return null;
            }

            // Big-endian assembly: the bytes 0x00 0x01 0x02 0x03 give 0x00010203. The shifted
            // parts never overlap, so adding them works like OR.
            fileHeader.file_version = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.file_version += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.file_version += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.file_version += ((UInt32)configValue[nIndexForConfigValue++]);

            // The byte is widened to UInt64 before shifting because a 32-bit shift count is masked
            // to 5 bits in C#, so a UInt32 shifted by 56 would really move by 24.
            fileHeader.mcu_type = ((UInt64)configValue[nIndexForConfigValue++]) << 56;
            fileHeader.mcu_type += ((UInt64)configValue[nIndexForConfigValue++]) << 48;
            fileHeader.mcu_type += ((UInt64)configValue[nIndexForConfigValue++]) << 40;
            fileHeader.mcu_type += ((UInt64)configValue[nIndexForConfigValue++]) << 32;
            fileHeader.mcu_type += ((UInt64)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.mcu_type += ((UInt64)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.mcu_type += ((UInt64)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.mcu_type += ((UInt64)configValue[nIndexForConfigValue++]);

            // code_number sets how many of the 16 slots in each of the three tables below get
            // filled. Any value of 16 or more fills all 16.
            fileHeader.code_number = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.code_number += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.code_number += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.code_number += ((UInt32)configValue[nIndexForConfigValue++]);


            // Each table always takes 64 bytes, 16 slots of 4 bytes, starting here at offset 16.
            // For example, with code_number 2 slots 0 and 1 are read, and the other 14 slots are
            // skipped as 56 bytes, leaving those array elements as the new header holds them.
            for (i = 0; i < 16; i++)
            {
                if (i < fileHeader.code_number)
                {
                    fileHeader.code_begin_addr[i] = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
                    fileHeader.code_begin_addr[i] += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
                    fileHeader.code_begin_addr[i] += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
                    fileHeader.code_begin_addr[i] += ((UInt32)configValue[nIndexForConfigValue++]);
                }
                else
                    nIndexForConfigValue += 4;
            }

            // The second 64-byte table starts at offset 80. Slot i here pairs with slot i of the
            // begin addresses.
            for (i = 0; i < 16; i++)
            {
                if (i < fileHeader.code_number)
                {
                    fileHeader.code_length[i] = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
                    fileHeader.code_length[i] += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
                    fileHeader.code_length[i] += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
                    fileHeader.code_length[i] += ((UInt32)configValue[nIndexForConfigValue++]);
                }
                else
                    nIndexForConfigValue += 4;
            }

            // The third table starts at offset 144. After it the cursor sits at 208, where
            // opt_data_flag is read.
            for (i = 0; i < 16; i++)
            {
                if (i < fileHeader.code_number)
                {
                    fileHeader.code_name_length[i] = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
                    fileHeader.code_name_length[i] += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
                    fileHeader.code_name_length[i] += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
                    fileHeader.code_name_length[i] += ((UInt32)configValue[nIndexForConfigValue++]);
                }
                else
                    nIndexForConfigValue += 4;
            }

            // This flag is a single byte. The 4-byte name length starts right after it.
            fileHeader.opt_data_flag = configValue[nIndexForConfigValue++];
            fileHeader.opt_name_length = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.opt_name_length += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.opt_name_length += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.opt_name_length += ((UInt32)configValue[nIndexForConfigValue++]);

            fileHeader.opt_data_length = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.opt_data_length += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.opt_data_length += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.opt_data_length += ((UInt32)configValue[nIndexForConfigValue++]);
            // Five one-byte options follow, at offsets 217 to 221 in this fixed order.
            fileHeader.erase_option = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.verify_option = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.reset_and_run_option = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.reset_mode = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.sn_flag = ((byte)configValue[nIndexForConfigValue++]);

            // The serial number values come as three 4-byte big-endian words at offsets 222, 226
            // and 230, then limited_times at 234.
            fileHeader.sn_initial_val = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.sn_initial_val += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.sn_initial_val += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.sn_initial_val += ((UInt32)configValue[nIndexForConfigValue++]);

            fileHeader.sn_inc_val = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.sn_inc_val += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.sn_inc_val += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.sn_inc_val += ((UInt32)configValue[nIndexForConfigValue++]);

            fileHeader.sn_addr = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.sn_addr += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.sn_addr += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.sn_addr += ((UInt32)configValue[nIndexForConfigValue++]);

            fileHeader.limited_times = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.limited_times += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.limited_times += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.limited_times += ((UInt32)configValue[nIndexForConfigValue++]);
            // This one-byte flag at offset 238 comes just before the 16-byte project descriptor
            // name.
            fileHeader.Encryption_flag = (byte)configValue[nIndexForConfigValue++];
            // The 16 bytes are copied raw. No text decoding or terminator handling is done here.
            for (i = 0; i < 16; i++)
                fileHeader.project_descriptor_name[i] = (byte)configValue[nIndexForConfigValue++];

            // spim_info is one byte at 255. spim_da and spim_size are 4-byte words at 256 and 260.
            fileHeader.spim_info = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.spim_da = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.spim_da += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.spim_da += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.spim_da += ((UInt32)configValue[nIndexForConfigValue++]);

            fileHeader.spim_size = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.spim_size += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.spim_size += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.spim_size += ((UInt32)configValue[nIndexForConfigValue++]);

            // This 16-byte block is copied raw, like the project descriptor name, and covers
            // offsets 264 to 279.
            for (i = 0; i < 16; i++)
                fileHeader.spim_descriptor_name[i] = (byte)configValue[nIndexForConfigValue++];

            // This flag is a single byte. Its 4-byte password follows immediately.
            fileHeader.slib_disable_flag = configValue[nIndexForConfigValue++];
            fileHeader.slib_disable_password = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.slib_disable_password += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.slib_disable_password += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.slib_disable_password += ((UInt32)configValue[nIndexForConfigValue++]);

            // The flag plus 4-byte password pattern repeats at offset 285.
            fileHeader.slib_enable_flag = configValue[nIndexForConfigValue++];
            fileHeader.slib_enable_password = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.slib_enable_password += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.slib_enable_password += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.slib_enable_password += ((UInt32)configValue[nIndexForConfigValue++]);
            // Each sector number is 2 bytes big-endian. For example, 0x01 0x20 gives 0x0120, which
            // is 288. The cast keeps the sum in UInt16.
            fileHeader.slib_startsector = (UInt16)(((UInt32)configValue[nIndexForConfigValue++]) << 8);
            fileHeader.slib_startsector += (UInt16)(((UInt32)configValue[nIndexForConfigValue++]));
            fileHeader.slib_startdatasector = (UInt16)(((UInt32)configValue[nIndexForConfigValue++]) << 8);
            fileHeader.slib_startdatasector += (UInt16)(((UInt32)configValue[nIndexForConfigValue++]));
            fileHeader.slib_endsector = (UInt16)(((UInt32)configValue[nIndexForConfigValue++]) << 8);
            fileHeader.slib_endsector += (UInt16)(((UInt32)configValue[nIndexForConfigValue++]));

            // These three single bytes sit at 296 to 298, then 24 raw serial bytes at 299 to 322.
            fileHeader.port_select = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.FAP_Enable = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.only_oneATLink = ((byte)configValue[nIndexForConfigValue++]);
            for (i = 0; i < 24; i++)
                fileHeader.ATLink_sn[i] = (byte)configValue[nIndexForConfigValue++];
            // A one-byte switch at 323 is followed by an 8-byte key at 324 to 331.
            fileHeader.only_oneDownload = ((byte)configValue[nIndexForConfigValue++]);
            for (i = 0; i < 8; i++)
                fileHeader.oneDownloadKey[i] = (byte)configValue[nIndexForConfigValue++];
            fileHeader.slib_sys_enable = ((byte)configValue[nIndexForConfigValue++]);
            // This field is a single byte, unlike the 2-byte sector numbers above. Widening it
            // would move every field after it.
            fileHeader.slib_sys_startdatasector = (byte)configValue[nIndexForConfigValue++];
            // The four key bytes are stored in file order, not combined into one integer.
            fileHeader.sys_APMode_key[0] = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.sys_APMode_key[1] = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.sys_APMode_key[2] = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.sys_APMode_key[3] = ((byte)configValue[nIndexForConfigValue++]);

            // Eight raw bytes at 338 to 345, then the SPI state, erase and protect bytes at 346 to
            // 348.
            for (i = 0; i < 8; i++)
                fileHeader.ATLink_AIN[i] = (byte)configValue[nIndexForConfigValue++];

            fileHeader.spi_ble_state = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.spi_ble_erase_option = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.spi_ble_protect = ((byte)configValue[nIndexForConfigValue++]);
            // The 4-byte CRC value is read big-endian like the other words, at 349 to 352.
            fileHeader.spi_ble_crc = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.spi_ble_crc += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.spi_ble_crc += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.spi_ble_crc += ((UInt32)configValue[nIndexForConfigValue++]);

            // Two flags share one byte at offset 353: bit 0 is mac_flag and bit 1 is mac_auto_inc.
            // The cursor advances only on the second read. For example, 0x02 gives mac_flag 0 and
            // mac_auto_inc 1, and 0x03 sets both.
            fileHeader.mac_flag = ((byte)(configValue[nIndexForConfigValue] & 0x01));
            fileHeader.mac_auto_inc = ((byte)((configValue[nIndexForConfigValue++] >> 1) & 0x01));

            fileHeader.mac_initial_addr = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.mac_initial_addr += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.mac_initial_addr += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.mac_initial_addr += ((UInt32)configValue[nIndexForConfigValue++]);

            // The value is 6 bytes, so the top 16 bits of the UInt64 stay zero. For example, 00 11
            // 22 33 44 55 gives 0x001122334455.
            fileHeader.mac_initial_val = ((UInt64)configValue[nIndexForConfigValue++]) << 40;
            fileHeader.mac_initial_val += ((UInt64)configValue[nIndexForConfigValue++]) << 32;
            fileHeader.mac_initial_val += ((UInt64)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.mac_initial_val += ((UInt64)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.mac_initial_val += ((UInt64)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.mac_initial_val += ((UInt64)configValue[nIndexForConfigValue++]);

            // The OTP block starts at 364: a one-byte switch, then name length and size as 4-byte
            // words ending at offset 372.
            fileHeader.otp_enable = ((byte)configValue[nIndexForConfigValue++]);
            fileHeader.otp_file_name_length = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.otp_file_name_length += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.otp_file_name_length += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.otp_file_name_length += ((UInt32)configValue[nIndexForConfigValue++]);

            fileHeader.otp_size = ((UInt32)configValue[nIndexForConfigValue++]) << 24;
            fileHeader.otp_size += ((UInt32)configValue[nIndexForConfigValue++]) << 16;
            fileHeader.otp_size += ((UInt32)configValue[nIndexForConfigValue++]) << 8;
            fileHeader.otp_size += ((UInt32)configValue[nIndexForConfigValue++]);

            // Extension bytes fill offsets 373 onward, so the fields read here total 373 plus
            // OFFLINE_PROJECTFILE_EXTEND_LENGTH bytes.
            for (i = 0; i < OFFLINE_PROJECTFILE_EXTEND_LENGTH; i++)
                fileHeader.extend_bytes[i] = (byte)configValue[nIndexForConfigValue++];
            // Reached only when the length matched, so the caller's only failure signal is the
            // null return above.
            return fileHeader;
        }


    }




}
