/*
 * Names the flash memory, or set of memories, where data is held.
 */
using MivoNia;

namespace MivoNia
{
    public enum DataInMemoPos
    {
        FILE_POS_IN_MAIN_FLASH = 0,
        FILE_POS_IN_SPIM_FLASH,
        FILE_POS_IN_BOOT_FLASH,
        FILE_POS_IN_BLE_FLASH,
        /// <summary>
        /// Combinations are plain sequential codes, 4 here, not bit flags.
        /// </summary>
        FILE_POS_IN_MAIN_BOOT_FLASH,
        FILE_POS_IN_MAIN_BLE_FLASH,
        FILE_POS_IN_MAIN_SPIM_FLASH,
        FILE_POS_IN_BOOT_BLE_FLASH,
        FILE_POS_IN_MAIN_BOOT_BLE_FLASH,
    }
}
