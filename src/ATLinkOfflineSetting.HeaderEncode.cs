namespace MivoNia
{
    using System;
    using System.Windows.Forms;
    partial class ATLinkOfflineSetting
    {
        public static byte[] FileHeadStructToBytes(OfflineProjectFileHeader structObj)
        {
            byte[] bytes = new byte[OFFLINE_PROJECTFILE_HEADER_LENGTH];
            int index = 0;
            int i;

            //down struct offlineProjectFileHead
            bytes[index++] = (Byte)(structObj.file_version >> 24);
            bytes[index++] = (Byte)(structObj.file_version >> 16);
            bytes[index++] = (Byte)(structObj.file_version >> 8);
            bytes[index++] = (Byte)(structObj.file_version);

            bytes[index++] = (Byte)(structObj.mcu_type >> 56);
            bytes[index++] = (Byte)(structObj.mcu_type >> 48);
            bytes[index++] = (Byte)(structObj.mcu_type >> 40);
            bytes[index++] = (Byte)(structObj.mcu_type >> 32);
            bytes[index++] = (Byte)(structObj.mcu_type >> 24);
            bytes[index++] = (Byte)(structObj.mcu_type >> 16);
            bytes[index++] = (Byte)(structObj.mcu_type >> 8);
            bytes[index++] = (Byte)(structObj.mcu_type);

            bytes[index++] = (Byte)(structObj.code_number >> 24);
            bytes[index++] = (Byte)(structObj.code_number >> 16);
            bytes[index++] = (Byte)(structObj.code_number >> 8);
            bytes[index++] = (Byte)(structObj.code_number);

            for (i = 0; i < 16; i++)
            {
                if (i < structObj.code_number)
                {
                    bytes[index++] = (Byte)(structObj.code_begin_addr[i] >> 24);
                    bytes[index++] = (Byte)(structObj.code_begin_addr[i] >> 16);
                    bytes[index++] = (Byte)(structObj.code_begin_addr[i] >> 8);
                    bytes[index++] = (Byte)(structObj.code_begin_addr[i]);
                }
                else
                {
                    index += 4;
                }
            }

            for (i = 0; i < 16; i++)
            {
                if (i < structObj.code_number)
                {
                    bytes[index++] = (Byte)(structObj.code_length[i] >> 24);
                    bytes[index++] = (Byte)(structObj.code_length[i] >> 16);
                    bytes[index++] = (Byte)(structObj.code_length[i] >> 8);
                    bytes[index++] = (Byte)(structObj.code_length[i]);
                }
                else
                {
                    index += 4;
                }
            }

            for (i = 0; i < 16; i++)
            {
                if (i < structObj.code_number)
                {
                    bytes[index++] = (Byte)(structObj.code_name_length[i] >> 24);
                    bytes[index++] = (Byte)(structObj.code_name_length[i] >> 16);
                    bytes[index++] = (Byte)(structObj.code_name_length[i] >> 8);
                    bytes[index++] = (Byte)(structObj.code_name_length[i]);
                }
                else
                {
                    index += 4;
                }
            }

            bytes[index++] = structObj.opt_data_flag;
            bytes[index++] = (Byte)(structObj.opt_name_length >> 24);
            bytes[index++] = (Byte)(structObj.opt_name_length >> 16);
            bytes[index++] = (Byte)(structObj.opt_name_length >> 8);
            bytes[index++] = (Byte)(structObj.opt_name_length);
            bytes[index++] = (Byte)(structObj.opt_data_length >> 24);
            bytes[index++] = (Byte)(structObj.opt_data_length >> 16);
            bytes[index++] = (Byte)(structObj.opt_data_length >> 8);
            bytes[index++] = (Byte)(structObj.opt_data_length);
            bytes[index++] = structObj.erase_option;
            bytes[index++] = structObj.verify_option;
            bytes[index++] = structObj.reset_and_run_option;
            bytes[index++] = structObj.reset_mode;
            bytes[index++] = structObj.sn_flag;
            bytes[index++] = (Byte)(structObj.sn_initial_val >> 24);
            bytes[index++] = (Byte)(structObj.sn_initial_val >> 16);
            bytes[index++] = (Byte)(structObj.sn_initial_val >> 8);
            bytes[index++] = (Byte)(structObj.sn_initial_val);
            bytes[index++] = (Byte)(structObj.sn_inc_val >> 24);
            bytes[index++] = (Byte)(structObj.sn_inc_val >> 16);
            bytes[index++] = (Byte)(structObj.sn_inc_val >> 8);
            bytes[index++] = (Byte)(structObj.sn_inc_val);
            bytes[index++] = (Byte)(structObj.sn_addr >> 24);
            bytes[index++] = (Byte)(structObj.sn_addr >> 16);
            bytes[index++] = (Byte)(structObj.sn_addr >> 8);
            bytes[index++] = (Byte)(structObj.sn_addr);

            bytes[index++] = (Byte)(structObj.limited_times >> 24);
            bytes[index++] = (Byte)(structObj.limited_times >> 16);
            bytes[index++] = (Byte)(structObj.limited_times >> 8);
            bytes[index++] = (Byte)(structObj.limited_times);
            bytes[index++] = structObj.Encryption_flag;
            for (i = 0; i < 16; i++)
            {
                bytes[index++] = structObj.project_descriptor_name[i];
            }

            bytes[index++] = structObj.spim_info;
            bytes[index++] = (Byte)(structObj.spim_da >> 24);
            bytes[index++] = (Byte)(structObj.spim_da >> 16);
            bytes[index++] = (Byte)(structObj.spim_da >> 8);
            bytes[index++] = (Byte)(structObj.spim_da);
            bytes[index++] = (Byte)(structObj.spim_size >> 24);
            bytes[index++] = (Byte)(structObj.spim_size >> 16);
            bytes[index++] = (Byte)(structObj.spim_size >> 8);
            bytes[index++] = (Byte)(structObj.spim_size);
            for (i = 0; i < 16; i++)
            {
                bytes[index++] = structObj.spim_descriptor_name[i];
            }

            bytes[index++] = structObj.slib_disable_flag;
            bytes[index++] = (Byte)(structObj.slib_disable_password >> 24);
            bytes[index++] = (Byte)(structObj.slib_disable_password >> 16);
            bytes[index++] = (Byte)(structObj.slib_disable_password >> 8);
            bytes[index++] = (Byte)(structObj.slib_disable_password);
            bytes[index++] = structObj.slib_enable_flag;
            bytes[index++] = (Byte)(structObj.slib_enable_password >> 24);
            bytes[index++] = (Byte)(structObj.slib_enable_password >> 16);
            bytes[index++] = (Byte)(structObj.slib_enable_password >> 8);
            bytes[index++] = (Byte)(structObj.slib_enable_password);
            bytes[index++] = (Byte)(structObj.slib_startsector >> 8);
            bytes[index++] = (Byte)(structObj.slib_startsector);
            bytes[index++] = (Byte)(structObj.slib_startdatasector >> 8);
            bytes[index++] = (Byte)(structObj.slib_startdatasector);
            bytes[index++] = (Byte)(structObj.slib_endsector >> 8);
            bytes[index++] = (Byte)(structObj.slib_endsector);

            bytes[index++] = structObj.port_select;


            bytes[index++] = structObj.FAP_Enable;
            bytes[index++] = structObj.only_oneATLink;
            for (i = 0; i < 24; i++)
            {
                bytes[index++] = structObj.ATLink_sn[i];
            }
            bytes[index++] = structObj.only_oneDownload;

            for (i = 0; i < 8; i++)
            {
                bytes[index++] = structObj.oneDownloadKey[i];
            }

            bytes[index++] = structObj.slib_sys_enable;
            bytes[index++] = structObj.slib_sys_startdatasector;
            bytes[index++] = structObj.sys_APMode_key[0];
            bytes[index++] = structObj.sys_APMode_key[1];
            bytes[index++] = structObj.sys_APMode_key[2];
            bytes[index++] = structObj.sys_APMode_key[3];


            for (i = 0; i < 8; i++)
            {
                bytes[index++] = structObj.ATLink_AIN[i];
            }



            bytes[index++] = (structObj.spi_ble_state);
            bytes[index++] = (structObj.spi_ble_erase_option);
            bytes[index++] = (structObj.spi_ble_protect);
            bytes[index++] = (Byte)(structObj.spi_ble_crc >> 24);
            bytes[index++] = (Byte)(structObj.spi_ble_crc >> 16);
            bytes[index++] = (Byte)(structObj.spi_ble_crc >> 8);
            bytes[index++] = (Byte)(structObj.spi_ble_crc);


            bytes[index++] = (Byte)((structObj.mac_flag & 0x01) + ((structObj.mac_auto_inc & 0x01) << 1));

            bytes[index++] = (Byte)(structObj.mac_initial_addr >> 24);
            bytes[index++] = (Byte)(structObj.mac_initial_addr >> 16);
            bytes[index++] = (Byte)(structObj.mac_initial_addr >> 8);
            bytes[index++] = (Byte)(structObj.mac_initial_addr);

            bytes[index++] = (Byte)(structObj.mac_initial_val >> 40);
            bytes[index++] = (Byte)(structObj.mac_initial_val >> 32);
            bytes[index++] = (Byte)(structObj.mac_initial_val >> 24);
            bytes[index++] = (Byte)(structObj.mac_initial_val >> 16);
            bytes[index++] = (Byte)(structObj.mac_initial_val >> 8);
            bytes[index++] = (Byte)(structObj.mac_initial_val);

            bytes[index++] = structObj.otp_enable;
            bytes[index++] = (Byte)(structObj.otp_file_name_length >> 24);
            bytes[index++] = (Byte)(structObj.otp_file_name_length >> 16);
            bytes[index++] = (Byte)(structObj.otp_file_name_length >> 8);
            bytes[index++] = (Byte)(structObj.otp_file_name_length);
            bytes[index++] = (Byte)(structObj.otp_size >> 24);
            bytes[index++] = (Byte)(structObj.otp_size >> 16);
            bytes[index++] = (Byte)(structObj.otp_size >> 8);
            bytes[index++] = (Byte)(structObj.otp_size);
            //up struct offlineProjectFileHead

            //down struct extendStructFileHead
            for (i = 0; i < 911; i++)
            {
                bytes[index++] = structObj.extend_bytes[i];
            }
            //up struct extendStructFileHead
            return bytes;
        }
    }
}
