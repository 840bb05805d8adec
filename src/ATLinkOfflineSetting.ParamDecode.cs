/*
 * Decodes a 200-byte configuration block into a CODE_PARA value by reading its fields one after
 * another with a single running cursor, so each field's offset is fixed by the sizes of all the
 * fields read before it. Multi-byte integers are stored big-endian, with the most significant byte
 * first. A block of any other length yields a freshly constructed CODE_PARA with nothing read from
 * the input. The method is static and touches no form state.
 */
using System.Windows.Forms;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {
        public static CODE_PARA BytesToStuct(byte[] configValue)
        {
            CODE_PARA tCodePara = new CODE_PARA();
            // Only an exact length of 200 is decoded; shorter or longer input returns the new
            // CODE_PARA unchanged rather than throwing.
            if (configValue.Length != 200)
            {
                return tCodePara;
            }
            // nIndex is the single cursor for the whole layout, so inserting, removing or resizing
            // any read shifts every later field.
            int nIndex = 0;
            // The first three fields are one byte each, at offsets 0 to 2.
            tCodePara.para_valid = configValue[nIndex++];     
            tCodePara.para_cnt = configValue[nIndex++];  
            tCodePara.para_sequence = configValue[nIndex++];   
            // The integer is built by adding each byte at its shift, which relies on the field
            // starting at zero. For example, bytes 00 00 01 02 at offsets 3 to 6 give 0x0102,
            // which is 258.
            tCodePara.sn_initial_val += (uint)(configValue[nIndex++] << 24);    
            tCodePara.sn_initial_val += (uint)(configValue[nIndex++] << 16);  
            tCodePara.sn_initial_val += (uint)(configValue[nIndex++] << 8);  
            tCodePara.sn_initial_val += configValue[nIndex++];   
            tCodePara.sn_inc_val += (uint)(configValue[nIndex++] << 24);   
            tCodePara.sn_inc_val += (uint)(configValue[nIndex++] << 16);     
            tCodePara.sn_inc_val += (uint)(configValue[nIndex++] << 8); 
            tCodePara.sn_inc_val += configValue[nIndex++];   
            tCodePara.sn_addr += (uint)(configValue[nIndex++] << 24); 
            tCodePara.sn_addr += (uint)(configValue[nIndex++] << 16);
            tCodePara.sn_addr += (uint)(configValue[nIndex++] << 8);  
            tCodePara.sn_addr += configValue[nIndex++]; 
            tCodePara.limited_times += (uint)(configValue[nIndex++] << 24); 
            tCodePara.limited_times += (uint)(configValue[nIndex++] << 16);
            tCodePara.limited_times += (uint)(configValue[nIndex++] << 8);
            tCodePara.limited_times += configValue[nIndex++];
            // mcu_type is eight bytes at offsets 19 to 26. Each byte is cast to ulong before
            // shifting because a C# int shift uses only the low five bits of its count, so a shift
            // by 56 would act as a shift by 24.
            tCodePara.mcu_type += (ulong)configValue[nIndex++] << 56;
            tCodePara.mcu_type += (ulong)configValue[nIndex++] << 48;
            tCodePara.mcu_type += (ulong)configValue[nIndex++] << 40;
            tCodePara.mcu_type += (ulong)configValue[nIndex++] << 32;
            tCodePara.mcu_type += (ulong)configValue[nIndex++] << 24;
            tCodePara.mcu_type += (ulong)configValue[nIndex++] << 16;
            tCodePara.mcu_type += (ulong)configValue[nIndex++] << 8;
            tCodePara.mcu_type += configValue[nIndex++];
            tCodePara.code_length += (uint)(configValue[nIndex++] << 24);
            tCodePara.code_length += (uint)(configValue[nIndex++] << 16);
            tCodePara.code_length += (uint)(configValue[nIndex++] << 8); 
            tCodePara.code_length += configValue[nIndex++];   
            tCodePara.code_begin_addr += (uint)(configValue[nIndex++] << 24);
            tCodePara.code_begin_addr += (uint)(configValue[nIndex++] << 16);
            tCodePara.code_begin_addr += (uint)(configValue[nIndex++] << 8);
            tCodePara.code_begin_addr += configValue[nIndex++];
            // Eight single-byte option flags occupy offsets 35 to 42.
            tCodePara.erase_option = configValue[nIndex++];  
            tCodePara.verify_option = configValue[nIndex++]; 
            tCodePara.reset_and_run_option = configValue[nIndex++]; 
            tCodePara.reset_mode = configValue[nIndex++];
            tCodePara.download_data_flag = configValue[nIndex++];
            tCodePara.opt_data_flag = configValue[nIndex++];  
            tCodePara.sn_flag = configValue[nIndex++];   
            tCodePara.Encryption_flag = configValue[nIndex++];   
            // The project name is a fixed 16 raw bytes at offsets 43 to 58, copied as they are
            // with no text decoding.
            for (int i = 0; i < 16; i++)
            {
                tCodePara.project_descriptor_name[i] = configValue[nIndex++];
            }
            tCodePara.FAP_Enable = configValue[nIndex++];
            tCodePara.spim_flag = configValue[nIndex++];
            for (int i = 0; i < 16; i++)
            {
                tCodePara.spim_descriptor_name[i] = configValue[nIndex++];
            }
            tCodePara.spim_info = configValue[nIndex++];
            tCodePara.spim_size += (uint)(configValue[nIndex++] << 24);
            tCodePara.spim_size += (uint)(configValue[nIndex++] << 16);
            tCodePara.spim_size += (uint)(configValue[nIndex++] << 8);
            tCodePara.spim_size += configValue[nIndex++];
            tCodePara.spim_da += (uint)(configValue[nIndex++] << 24);
            tCodePara.spim_da += (uint)(configValue[nIndex++] << 16);
            tCodePara.spim_da += (uint)(configValue[nIndex++] << 8);
            tCodePara.spim_da += configValue[nIndex++];
            tCodePara.slib_disable_flag = configValue[nIndex++];
            tCodePara.slib_disable_password += (uint)(configValue[nIndex++] << 24);
            tCodePara.slib_disable_password += (uint)(configValue[nIndex++] << 16);
            tCodePara.slib_disable_password += (uint)(configValue[nIndex++] << 8);
            tCodePara.slib_disable_password += configValue[nIndex++];
            tCodePara.slib_enable_flag = configValue[nIndex++];
            tCodePara.slib_enable_password += (uint)(configValue[nIndex++] << 24);
            tCodePara.slib_enable_password += (uint)(configValue[nIndex++] << 16);
            tCodePara.slib_enable_password += (uint)(configValue[nIndex++] << 8);
            tCodePara.slib_enable_password += configValue[nIndex++];
            // The three sector numbers are 16-bit values taking two bytes each, at offsets 96 to
            // 101.
            tCodePara.slib_startsector += (ushort)(configValue[nIndex++] << 8);
            tCodePara.slib_startsector += configValue[nIndex++];
            tCodePara.slib_startdatasector += (ushort)(configValue[nIndex++] << 8);
            tCodePara.slib_startdatasector += configValue[nIndex++];
            tCodePara.slib_endsector += (ushort)(configValue[nIndex++] << 8);
            tCodePara.slib_endsector += configValue[nIndex++];
            tCodePara.port_select = configValue[nIndex++];
            tCodePara.slib_sys_enable = configValue[nIndex++];
            // Unlike slib_startdatasector, this field is a single byte.
            tCodePara.slib_sys_startdatasector = configValue[nIndex++];
            tCodePara.sys_APMode_key[0] = configValue[nIndex++];
            tCodePara.sys_APMode_key[1] = configValue[nIndex++];
            tCodePara.sys_APMode_key[2] = configValue[nIndex++];
            tCodePara.sys_APMode_key[3] = configValue[nIndex++];
            tCodePara.otp2_length += (uint)(configValue[nIndex++] << 24);
            tCodePara.otp2_length += (uint)(configValue[nIndex++] << 16);
            tCodePara.otp2_length += (uint)(configValue[nIndex++] << 8);
            tCodePara.otp2_length += configValue[nIndex++];
            tCodePara.spi_ble_state = configValue[nIndex++];
            tCodePara.spi_ble_erase_option = configValue[nIndex++];
            tCodePara.spi_ble_protect = configValue[nIndex++];
            tCodePara.spi_ble_crc += (uint)(configValue[nIndex++] << 24);
            tCodePara.spi_ble_crc += (uint)(configValue[nIndex++] << 16);
            tCodePara.spi_ble_crc += (uint)(configValue[nIndex++] << 8);
            tCodePara.spi_ble_crc += configValue[nIndex++];
            // file_descriptor_name begins at offset 120. From here on the offsets depend on
            // OFFLINE_FILENAME_DESCRIP_LENGTH and AT32F405_OFFLINE_INDEX. The fixed-size reads
            // that follow take 36 bytes, so those two constants together must not exceed 44, or
            // the reads run past the array and throw IndexOutOfRangeException.
            for (int i = 0; i < OFFLINE_FILENAME_DESCRIP_LENGTH; i++)
            {
                tCodePara.file_descriptor_name[i] = configValue[nIndex++];
            }
            for (int i = 0; i < 8; i++)
            {
                tCodePara.one_download_key[i] = configValue[nIndex++];
            }
            for (int i = 0; i < 8; i++)
            {
                tCodePara.ATLink_AID_key[i] = configValue[nIndex++];
            }
            for (int i = 0; i < AT32F405_OFFLINE_INDEX; i++)
            {
                tCodePara.ATLink_SN_key[i] = configValue[nIndex++];
            }
            // One byte packs two flags: bit 0 is mac_flag and bit 1 is mac_auto_inc. The cursor
            // advances only on the second read, so the two lines must stay in this order. For
            // example, 0x02 gives mac_flag 0 and mac_auto_inc 1, and 0x03 sets both to 1.
            tCodePara.mac_flag = (byte)(configValue[nIndex] & 0x01);
            tCodePara.mac_auto_inc = (byte)((configValue[nIndex++] >> 1) & 0x01);
            tCodePara.mac_initial_addr += (uint)(configValue[nIndex++] << 24);
            tCodePara.mac_initial_addr += (uint)(configValue[nIndex++] << 16);
            tCodePara.mac_initial_addr += (uint)(configValue[nIndex++] << 8);
            tCodePara.mac_initial_addr += configValue[nIndex++];
            // The MAC value is six bytes, the highest shifted by 40, so the top 16 bits of the
            // ulong stay zero.
            tCodePara.mac_initial_val += (ulong)configValue[nIndex++] << 40;
            tCodePara.mac_initial_val += (ulong)configValue[nIndex++] << 32;
            tCodePara.mac_initial_val += (ulong)configValue[nIndex++] << 24;
            tCodePara.mac_initial_val += (ulong)configValue[nIndex++] << 16;
            tCodePara.mac_initial_val += (ulong)configValue[nIndex++] << 8;
            tCodePara.mac_initial_val += (ulong)configValue[nIndex++];
            // Only bit 0 of this byte is kept, so 0xFF and 0x01 both give otp_enable 1.
            tCodePara.otp_enable = (byte)(configValue[nIndex++] & 0x01);
            tCodePara.otp_start_addr += (uint)configValue[nIndex++] << 24;
            tCodePara.otp_start_addr += (uint)configValue[nIndex++] << 16;
            tCodePara.otp_start_addr += (uint)configValue[nIndex++] << 8;
            tCodePara.otp_start_addr += (uint)configValue[nIndex++];
            tCodePara.otp_size += (uint)configValue[nIndex++] << 24;
            tCodePara.otp_size += (uint)configValue[nIndex++] << 16;
            tCodePara.otp_size += (uint)configValue[nIndex++] << 8;
            tCodePara.otp_size += (uint)configValue[nIndex++];
            // Any bytes after otp_size, up to the 200-byte length, are left unread.
            return tCodePara;
        }
    }
}
