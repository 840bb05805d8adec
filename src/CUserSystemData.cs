/*
 * Holds one microcontroller's user system data as named fields and converts it between three byte
 * forms: the raw block read from or written to the device, a 4096-byte image that pairs each byte
 * with its bitwise complement, and HEX or BIN files. The constructor sizes DATA and EPP from the
 * MCUSERIALS value and passes the raw block to Set. Set splits the block into FAP, SSB, DATA, EPP
 * and key bytes and decodes the flag properties from SSB, SSB1 and the BOOT_EN bytes. The Set*
 * methods work the other way: they store flags and rebuild SSB, SSB1 or the BOOT_EN bytes, after
 * which GetUserSystemDataArrays or GetElementData serialize the fields. The EPP helpers treat a
 * cleared EPP bit as a protected group of sectors, normally m_bSectorsPerBit of them, with an
 * extended bitmap past the first 128 KiB for the AT32F435 and AT32F437 branch. Layout sizes for
 * that branch also read ShareParameter.FlashSectorSize, so that value is expected to stay the same
 * between construction and later calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// An instance is tied to one MCUSERIALS value for its whole life. m_MCUSerials selects the
    /// byte layout in Set, the setters, the EPP helpers and both serializers, so the same field
    /// sits at different raw offsets depending on the series. For example, BANK3KEY0 sits at raw
    /// offset 26 in the AT32F405, AT32F455 and AT32F435 branches but at offset 16 in the fallback
    /// 24-byte layout.
    /// </summary>
    public class CUserSystemData
    {
        /// <summary>
        /// Number of flash sectors covered by one EPP bit in the main bitmap. The EPP helpers
        /// divide by it, so it must be nonzero. The AT32F415 and AT32WB415 branch forces it to 2
        /// and ignores the constructor argument.
        /// </summary>
        private byte m_bSectorsPerBit = 0;
        /// <summary>
        /// Total sector count. It decides which EPP bytes IsEPPnUsed reports as used, and it bounds
        /// which sector indexes the map methods return.
        /// </summary>
        private int m_nSectorNums = 0;
        /// <summary>
        /// When true, bit 7 of EPP[3] is handled as a separate area. SetEPP(true) clears that bit
        /// even when EPP[3] covers no main sectors, and GetAllSectorsISEPPStatus then requires the
        /// bit to be clear.
        /// </summary>
        private bool m_haveOtherMemory = false;
        private MCUSERIALS m_MCUSerials;


        /// <summary>
        /// Raw bytes at offsets 0 and 1 in every layout Set parses. SSB is the source for the flag
        /// properties below, and SetUSER rebuilds SSB from those flags.
        /// </summary>
        public byte FAP { get; private set; }
        public byte SSB { get; private set; }
        /// <summary>
        /// Second option byte. Set parses it from raw offset 2 only in the AT32F422/AT32F426
        /// layout, which is why DATA there has 249 bytes instead of 250.
        /// </summary>
        public byte SSB1 { get; private set; } = 0;
        /// <summary>
        /// The boot key and boot enable bytes exist only in the AT32F455/AT32F456/AT32F457 layout,
        /// at raw offsets 38 to 41. Other series leave them at 0 unless a setter writes them.
        /// </summary>
        public byte BOOT_KEY1 { get; private set; } = 0;
        public byte BOOT_KEY2 { get; private set; } = 0;
        public byte BOOT_EN1 { get; private set; } = 0;
        public byte BOOT_EN2 { get; private set; } = 0;

        /// <summary>
        /// Boot interface flags that Set decodes from BOOT_EN1 (bits 0–3 and 5–7) and BOOT_EN2
        /// (bits 0–3), only for the AT32F455 group. Bit 4 of BOOT_EN1 has no flag; SetBootPerEn1
        /// sets it through its base value.
        /// </summary>
        public bool m_BnUSART1_EN { get; private set; } = false;
        public bool m_BnUSART2_EN { get; private set; } = false;
        public bool m_BnUSART3_EN { get; private set; } = false;
        public bool m_BnUSB_EN { get; private set; } = false;
        public bool m_BnI2C1_EN { get; private set; } = false;
        public bool m_BnI2C2_EN { get; private set; } = false;
        public bool m_BnI2C3_EN { get; private set; } = false;
        public bool m_BnCAN1_EN { get; private set; } = false;
        public bool m_BnCAN2_EN { get; private set; } = false;
        public bool m_BnSPI1_EN { get; private set; } = false;
        public bool m_BnSPI2_EN { get; private set; } = false;

        /// <summary>
        /// DATA holds the user bytes in raw order, leaving out the header, keys and skipped
        /// offsets; EPP holds the protection bitmap. The constructor allocates both once with
        /// series-specific lengths, and Set, SetData and the serializers index them with fixed
        /// counts without checking the lengths again.
        /// </summary>
        public byte[] DATA { get; private set; }
        public byte[] EPP { get; private set; }

        /// <summary>
        /// Flags derived from SSB by Set and stored directly by SetUSER. Which bits carry meaning
        /// depends on the series, and Set forces the unsupported ones to false.
        /// </summary>
        public bool m_BnRAM_PRT_CHK { get; private set; } = false;
        public bool m_BnWDT_STDBY { get; private set; } = false;
        public bool m_BnWDT_DEPSLP { get; private set; } = false;
        public bool m_BnWDT_ATO_EN { get; private set; } = false;
        public bool m_BnDEPSLP_RST { get; private set; } = false;
        public bool m_BnSTDBY_RST { get; private set; } = false;
        /// <summary>
        /// Two-bit value taken from SSB1 bits 2 and 3. Set fills it only for AT32F422/AT32F426 and
        /// resets it to 0 for other series.
        /// </summary>
        public byte m_BnNRST_MODE { get; private set; } = 0x00;
        public bool m_BnBOOT0 { get; private set; } = false;
        public bool m_BnBOOT0_SW { get; private set; } = false;
        /// <summary>
        /// Read from SSB bit 4 (0x10) for the series listed in Set, and from bit 3 (0x08)
        /// otherwise, which covers AT32F415, AT32F435 and AT32F437. SetUSER writes it back using
        /// the same split.
        /// </summary>
        public bool m_BBFB2 { get; private set; } = false;
        /// <summary>
        /// EOPB0 and RES1 are parsed only in the AT32F435/AT32F437 and fallback layouts, at raw
        /// offsets 8 and 9.
        /// </summary>
        public byte EOPB0 { get; private set; } = 0;
        public byte RES1 { get; private set; } = 0;
        /// <summary>
        /// BANK3KEY0–3 are parsed in the AT32F405, AT32F455, AT32F435 and fallback branches.
        /// BANK3KEY4–7 are parsed only in the AT32F435 and fallback branches.
        /// </summary>
        public byte BANK3KEY0 { get; private set; } = 0;
        public byte BANK3KEY1 { get; private set; } = 0;
        public byte BANK3KEY2 { get; private set; } = 0;
        public byte BANK3KEY3 { get; private set; } = 0;
        public byte BANK3KEY4 { get; private set; } = 0;
        public byte BANK3KEY5 { get; private set; } = 0;
        public byte BANK3KEY6 { get; private set; } = 0;
        public byte BANK3KEY7 { get; private set; } = 0;


        /// <summary>
        /// ???????CUserSystemData
        /// </summary>
        /// <param name="userSystemData">??????????????????????????</param>
        /// <param name="nSectorNums">???????????.</param>
        public CUserSystemData(MCUSERIALS MCUSerials, int nSectorNums, byte bSectorsPerBit, byte[] userSystemData, bool haveOtherMemory)
        {
            // The arrays are sized here and never reallocated, so DATA.Length and EPP.Length stay
            // fixed for the instance. Set then fills them. A null userSystemData throws at Set's
            // Length check, and a block that is too short leaves the arrays and flags at their
            // zero defaults.
            m_MCUSerials = MCUSerials;
            m_nSectorNums = nSectorNums;

            if (MCUSerials == MCUSERIALS.AT32F415 || MCUSerials == MCUSERIALS.AT32WB415)
            {
                // This series uses a fixed 2 sectors per bit. The 506 DATA bytes plus FAP, SSB and
                // four EPP bytes make up the 512-byte raw block.
                m_bSectorsPerBit = 2;
                DATA = new byte[506];
                EPP = new byte[4];
            }
            else if (MCUSerials == MCUSERIALS.AT32F421)
            {
                // Every branch from here on takes sectors per bit from the argument.
                m_bSectorsPerBit = bSectorsPerBit;
                DATA = new byte[250];
                EPP = new byte[4];
            }
            else if (MCUSerials == MCUSERIALS.AT32F435 || MCUSerials == MCUSERIALS.AT32F437)
            {
                m_bSectorsPerBit = bSectorsPerBit;
                // The DATA size follows the flash sector size at construction time: 2012 bytes for
                // 4096-byte sectors (2048-byte raw block), otherwise 220 bytes (256-byte raw
                // block). EPP has 20 bytes, 4 for the main bitmap and 16 for the extended one.
                if (ShareParameter.FlashSectorSize == 4096)
                    DATA = new byte[2012];
                else
                    DATA = new byte[220];
                EPP = new byte[20];//20????
            }
            else if (MCUSerials == MCUSERIALS.AT32F425)
            {
                m_bSectorsPerBit = bSectorsPerBit;
                DATA = new byte[250];
                EPP = new byte[4];
            }
            else if (MCUSerials == MCUSERIALS.AT32F423 || MCUSerials == MCUSERIALS.AT32A423)
            {
                m_bSectorsPerBit = bSectorsPerBit;
                DATA = new byte[250];
                EPP = new byte[4];
            }
            else if (MCUSerials == MCUSERIALS.AT32F405 || MCUSerials == MCUSERIALS.AT32F402 || MCUSerials == MCUSERIALS.AT32F490)
            {
                m_bSectorsPerBit = bSectorsPerBit;
                // 220 comes from the 2 DATA bytes in the header plus the 218 raw bytes from offset
                // 38 to 255.
                DATA = new byte[220];
                EPP = new byte[4];//20????
            }
            else if (MCUSerials == MCUSERIALS.AT32F455 || MCUSerials == MCUSERIALS.AT32F456 || MCUSerials == MCUSERIALS.AT32F457)
            {
                m_bSectorsPerBit = bSectorsPerBit;
                // 216 comes from the 2 header DATA bytes plus raw offsets 42 to 255, because
                // offsets 38–41 hold the boot key and boot enable bytes.
                DATA = new byte[216];
                EPP = new byte[4];//20????
            }
            else if(MCUSerials == MCUSERIALS.AT32L021)
            {
                m_bSectorsPerBit = bSectorsPerBit;
                DATA = new byte[250];
                EPP = new byte[4];//20????
            }
            else if (MCUSerials == MCUSERIALS.AT32M412 || MCUSerials == MCUSERIALS.AT32M416 || MCUSerials == MCUSERIALS.AT32G412)
            {
                m_bSectorsPerBit = bSectorsPerBit;
                DATA = new byte[250];
                EPP = new byte[4];//4????????
            }
            else if (MCUSerials == MCUSERIALS.AT32F422 || MCUSerials == MCUSERIALS.AT32F426)
            {
                m_bSectorsPerBit = bSectorsPerBit;
                // 249 because raw offset 2 carries SSB1 instead of a DATA byte.
                DATA = new byte[249];
                EPP = new byte[4];//4????????
            }
            else
            {
                m_bSectorsPerBit = bSectorsPerBit;
                // Fallback for any series not named above: a 24-byte raw block with 8 DATA bytes.
                DATA = new byte[8];
                EPP = new byte[4];
            }

            m_haveOtherMemory = haveOtherMemory;
            Set(userSystemData);
        }

        public void Set(byte[] userSystemData)
        {
            // Parses a raw block into the fields. A block shorter than the series' raw length
            // returns before anything is written, so the previous values and derived flags stay as
            // they were.
            if ((m_MCUSerials == MCUSERIALS.AT32F415) || (m_MCUSerials == MCUSERIALS.AT32WB415))
            {
                if (userSystemData.Length < 512)
                {
                    return;
                }
                // Layout: 0 is FAP, 1 is SSB, 2–3 are DATA[0..1] and 4–7 are EPP[0..3]. Raw bytes
                // 8..511 then fill DATA[2..505]; for example, i = 505 reads raw 511, the last
                // byte.
                FAP = userSystemData[0];
                SSB = userSystemData[1];
                DATA[0] = userSystemData[2];
                DATA[1] = userSystemData[3];
                EPP[0] = userSystemData[4];
                EPP[1] = userSystemData[5];
                EPP[2] = userSystemData[6];
                EPP[3] = userSystemData[7];
                for (int i = 2; i < 506; i++)
                {
                    DATA[i] = userSystemData[8 + i - 2];
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F421) ||
                (m_MCUSerials == MCUSERIALS.AT32F425) ||
                (m_MCUSerials == MCUSERIALS.AT32F423) ||
                (m_MCUSerials == MCUSERIALS.AT32A423) ||
                (m_MCUSerials == MCUSERIALS.AT32L021) ||
                (m_MCUSerials == MCUSERIALS.AT32M412) ||
                (m_MCUSerials == MCUSERIALS.AT32M416) ||
                (m_MCUSerials == MCUSERIALS.AT32G412))
            {
                if (userSystemData.Length < 256)
                {
                    return;
                }
                // Same shape as the branch above but 256 bytes long: raw bytes 8..255 fill
                // DATA[2..249].
                FAP = userSystemData[0];
                SSB = userSystemData[1];
                DATA[0] = userSystemData[2];
                DATA[1] = userSystemData[3];
                EPP[0] = userSystemData[4];
                EPP[1] = userSystemData[5];
                EPP[2] = userSystemData[6];
                EPP[3] = userSystemData[7];
                for (int i = 2; i < 250; i++)
                {
                    DATA[i] = userSystemData[8 + i - 2];
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490))
            {
                if (userSystemData.Length < 256)//??????
                {
                    return;
                }
                // iSrc walks the raw block and iDst walks DATA. The two DATA bytes in the header
                // advance both cursors, so the tail copy continues at DATA[2].
                int iSrc = 0;
                int iDst = 0;
                FAP = userSystemData[iSrc++];
                SSB = userSystemData[iSrc++];
                DATA[iDst++] = userSystemData[iSrc++];
                DATA[iDst++] = userSystemData[iSrc++];
                EPP[0] = userSystemData[iSrc++];
                EPP[1] = userSystemData[iSrc++];
                EPP[2] = userSystemData[iSrc++];
                EPP[3] = userSystemData[iSrc++];

                // Raw offsets 8–25 are skipped and not stored. GetUserSystemDataArrays writes 0xFF
                // back into them.
                while (iSrc < 26)
                {
                    iSrc++;//??0xff
                }
                BANK3KEY0 = userSystemData[iSrc++];
                BANK3KEY1 = userSystemData[iSrc++];
                BANK3KEY2 = userSystemData[iSrc++];
                BANK3KEY3 = userSystemData[iSrc++];
                // Offsets 30–37 are skipped as well, so the tail starts at raw 38 and its 218
                // bytes land in DATA[2..219].
                while (iSrc < 38)
                {
                    iSrc++;//0xff,BANK3KEY????0xff??????????
                }
                for (; iSrc < 256; iSrc++)
                {
                    DATA[iDst++] = userSystemData[iSrc];
                }


            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
            {
                if (userSystemData.Length < 256)//??????
                {
                    return;
                }
                int iSrc = 0;
                int iDst = 0;
                FAP = userSystemData[iSrc++];
                SSB = userSystemData[iSrc++];
                DATA[iDst++] = userSystemData[iSrc++];
                DATA[iDst++] = userSystemData[iSrc++];
                EPP[0] = userSystemData[iSrc++];
                EPP[1] = userSystemData[iSrc++];
                EPP[2] = userSystemData[iSrc++];
                EPP[3] = userSystemData[iSrc++];

                while (iSrc < 26)
                {
                    iSrc++;//??0xff
                }
                BANK3KEY0 = userSystemData[iSrc++];
                BANK3KEY1 = userSystemData[iSrc++];
                BANK3KEY2 = userSystemData[iSrc++];
                BANK3KEY3 = userSystemData[iSrc++];
                while (iSrc < 38)
                {
                    iSrc++;//0xff,BANK3KEY????0xff??????????
                }
                // Unlike the AT32F405 group, offsets 38–41 carry BOOT_KEY1, BOOT_KEY2, BOOT_EN1
                // and BOOT_EN2. DATA therefore receives raw 42..255 as DATA[2..215].
                BOOT_KEY1 = userSystemData[iSrc++];
                BOOT_KEY2 = userSystemData[iSrc++];
                BOOT_EN1 = userSystemData[iSrc++];
                BOOT_EN2 = userSystemData[iSrc++];
                for (; iSrc < 256; iSrc++)
                {
                    DATA[iDst++] = userSystemData[iSrc];
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437))
            {
                // The required raw length follows the same FlashSectorSize test as the
                // constructor, so DATA has room for the tail copied below.
                if (ShareParameter.FlashSectorSize == 4096)
                {
                    if (userSystemData.Length < 2048)
                    {
                        return;
                    }
                }
                else
                {
                    if (userSystemData.Length < 256)
                    {
                        return;
                    }
                }

                FAP = userSystemData[0];
                SSB = userSystemData[1];
                DATA[0] = userSystemData[2];
                DATA[1] = userSystemData[3];
                EPP[0] = userSystemData[4];
                EPP[1] = userSystemData[5];
                EPP[2] = userSystemData[6];
                EPP[3] = userSystemData[7];
                // EOPB0 and RES1 sit between EPP[3] and EPP[4], so the 20 EPP bytes are split in
                // the raw block: raw 4–7, then raw 10–25.
                EOPB0 = userSystemData[8];
                RES1 = userSystemData[9];
                EPP[4] = userSystemData[10];
                EPP[5] = userSystemData[11];
                EPP[6] = userSystemData[12];
                EPP[7] = userSystemData[13];
                EPP[8] = userSystemData[14];
                EPP[9] = userSystemData[15];
                EPP[10] = userSystemData[16];
                EPP[11] = userSystemData[17];
                EPP[12] = userSystemData[18];
                EPP[13] = userSystemData[19];
                EPP[14] = userSystemData[20];
                EPP[15] = userSystemData[21];
                EPP[16] = userSystemData[22];
                EPP[17] = userSystemData[23];
                EPP[18] = userSystemData[24];
                EPP[19] = userSystemData[25];
                BANK3KEY0 = userSystemData[26];
                BANK3KEY1 = userSystemData[27];
                BANK3KEY2 = userSystemData[28];
                BANK3KEY3 = userSystemData[29];
                BANK3KEY4 = userSystemData[30];
                BANK3KEY5 = userSystemData[31];
                BANK3KEY6 = userSystemData[32];
                BANK3KEY7 = userSystemData[33];
                // Raw offsets 34–37 are skipped and DATA[2..] starts at raw 38. For example, with
                // 220 DATA bytes, i = 219 reads raw 255, and with 2012 DATA bytes, i = 2011 reads
                // raw 2047.
                if (ShareParameter.FlashSectorSize == 4096)
                {
                    for (int i = 2; i < 2012; i++)
                    {
                        DATA[i] = userSystemData[38 + i - 2];
                    }
                }
                else
                {
                    for (int i = 2; i < 220; i++)
                    {
                        DATA[i] = userSystemData[38 + i - 2];
                    }
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
            {
                if (userSystemData.Length < 249)
                {
                    return;
                }
                // The layout is shifted by SSB1: raw 3 is DATA[0] and raw 8 onward fills
                // DATA[1..248], so the last byte read is raw 255.
                FAP = userSystemData[0];
                SSB = userSystemData[1];
                SSB1 = userSystemData[2];
                DATA[0] = userSystemData[3];
                EPP[0] = userSystemData[4];
                EPP[1] = userSystemData[5];
                EPP[2] = userSystemData[6];
                EPP[3] = userSystemData[7];
                for (int i = 1; i < 249; i++)
                {
                    DATA[i] = userSystemData[8 + i - 1];
                }
            }
            else
            {
                // Fallback 24-byte layout: DATA[2..7] come from raw 10–15 after EOPB0 and RES1,
                // followed by eight BANK3KEY bytes at raw 16–23.
                if (userSystemData.Length < 24)
                {
                    return;
                }
                FAP = userSystemData[0];
                SSB = userSystemData[1];
                DATA[0] = userSystemData[2];
                DATA[1] = userSystemData[3];
                EPP[0] = userSystemData[4];
                EPP[1] = userSystemData[5];
                EPP[2] = userSystemData[6];
                EPP[3] = userSystemData[7];
                EOPB0 = userSystemData[8];
                RES1 = userSystemData[9];
                DATA[2] = userSystemData[10];
                DATA[3] = userSystemData[11];
                DATA[4] = userSystemData[12];
                DATA[5] = userSystemData[13];
                DATA[6] = userSystemData[14];
                DATA[7] = userSystemData[15];
                BANK3KEY0 = userSystemData[16];
                BANK3KEY1 = userSystemData[17];
                BANK3KEY2 = userSystemData[18];
                BANK3KEY3 = userSystemData[19];
                BANK3KEY4 = userSystemData[20];
                BANK3KEY5 = userSystemData[21];
                BANK3KEY6 = userSystemData[22];
                BANK3KEY7 = userSystemData[23];
            }

            // Flag decoding runs for every branch that passed its length check. Bits 0–2 of SSB
            // mean the same in all layouts; for example, SSB 0x8B sets WDT_ATO_EN and DEPSLP_RST
            // but leaves STDBY_RST false.
            m_BnWDT_ATO_EN = (SSB & 1) == 0 ? false : true;
            m_BnDEPSLP_RST = (SSB & 2) == 0 ? false : true;
            m_BnSTDBY_RST = (SSB & 4) == 0 ? false : true;
            // The BBFB2 bit position depends on the series: 0x10 for the series listed here, 0x08
            // for the rest.
            if ((m_MCUSerials == MCUSERIALS.AT32F421) ||
                (m_MCUSerials == MCUSERIALS.AT32F425) ||
                (m_MCUSerials == MCUSERIALS.AT32F422) ||
                (m_MCUSerials == MCUSERIALS.AT32F426) ||
                (m_MCUSerials == MCUSERIALS.AT32F423) ||
                (m_MCUSerials == MCUSERIALS.AT32A423) ||
                (m_MCUSerials == MCUSERIALS.AT32F405) ||
                (m_MCUSerials == MCUSERIALS.AT32F402) ||
                (m_MCUSerials == MCUSERIALS.AT32F490) ||
                (m_MCUSerials == MCUSERIALS.AT32F455) ||
                (m_MCUSerials == MCUSERIALS.AT32F456) ||
                (m_MCUSerials == MCUSERIALS.AT32F457) ||
                (m_MCUSerials == MCUSERIALS.AT32L021) ||
                (m_MCUSerials == MCUSERIALS.AT32M412) ||
                (m_MCUSerials == MCUSERIALS.AT32M416) ||
                (m_MCUSerials == MCUSERIALS.AT32G412))
            {
                m_BBFB2 = (SSB & 16) == 0 ? false : true;
            }
            else
            {
                m_BBFB2 = (SSB & 8) == 0 ? false : true;
            }

            // This group decodes bits 5 and 6 and forces RAM_PRT_CHK to false. The next group also
            // reads bit 7. All remaining series, including AT32F415 and AT32F421, get all three
            // flags set to false.
            if ((m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437) ||
                (m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426) ||
                (m_MCUSerials == MCUSERIALS.AT32F423) || (m_MCUSerials == MCUSERIALS.AT32A423) ||
                (m_MCUSerials == MCUSERIALS.AT32F425) ||
                (m_MCUSerials == MCUSERIALS.AT32M412) || (m_MCUSerials == MCUSERIALS.AT32M416) || (m_MCUSerials == MCUSERIALS.AT32G412))
            {
                m_BnWDT_DEPSLP = (SSB & 32) == 0 ? false : true;
                m_BnWDT_STDBY = (SSB & 64) == 0 ? false : true;
                m_BnRAM_PRT_CHK = false;//????
            }
            else if((m_MCUSerials == MCUSERIALS.AT32L021) || (m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490) || (m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
            {
                m_BnWDT_DEPSLP = (SSB & 32) == 0 ? false : true;
                m_BnWDT_STDBY = (SSB & 64) == 0 ? false : true;
                m_BnRAM_PRT_CHK = (SSB & 128) == 0 ? false : true;
            }
            else
            {
                m_BnWDT_DEPSLP = false;
                m_BnWDT_STDBY = false;
                m_BnRAM_PRT_CHK = false;
            }

            // SSB1 holds the NRST mode in bits 2–3 and the two BOOT0 flags in bits 0–1. For
            // example, SSB1 0xF6 gives mode 1, BOOT0 true and BOOT0_SW false. Other series reset
            // these three to their defaults.
            if ((m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
            {
                m_BnNRST_MODE = (byte)(SSB1 >> 2 & 0x03);
                m_BnBOOT0 = ((SSB1 & 0x02) == 0) ? false : true;
                m_BnBOOT0_SW = ((SSB1 & 0x01) == 0) ? false : true;
            }
            else
            {
                m_BnNRST_MODE = 0x00;
                m_BnBOOT0 = false;
                m_BnBOOT0_SW = false;
            }

            // The boot flags are refreshed only for the AT32F455 group. For other series they keep
            // whatever SetBootPerEn1 or SetBootPerEn2 last stored.
            if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
            {
                m_BnUSART1_EN = (BOOT_EN1 & 0x01) == 0 ? false : true;
                m_BnUSART2_EN = (BOOT_EN1 & 0x02) == 0 ? false : true;
                m_BnUSART3_EN = (BOOT_EN1 & 0x04) == 0 ? false : true;
                m_BnUSB_EN = (BOOT_EN1 & 0x08) == 0 ? false : true;
                m_BnI2C1_EN = (BOOT_EN1 & 0x20) == 0 ? false : true;
                m_BnI2C2_EN = (BOOT_EN1 & 0x40) == 0 ? false : true;
                m_BnI2C3_EN = (BOOT_EN1 & 0x80) == 0 ? false : true;

                m_BnCAN1_EN = (BOOT_EN2 & 0x01) == 0 ? false : true;
                m_BnCAN2_EN = (BOOT_EN2 & 0x02) == 0 ? false : true;
                m_BnSPI1_EN = (BOOT_EN2 & 0x04) == 0 ? false : true;
                m_BnSPI2_EN = (BOOT_EN2 & 0x08) == 0 ? false : true;
            }
        }

        /// <summary>
        /// ????FAP??????
        /// </summary>
        public void SetFAP(byte FAPValue)
        {
            // Only stores the byte; nothing in this class is derived from FAP.
            FAP = FAPValue;
        }

        /// <summary>
        /// ??BootKey
        /// </summary>
        public void SetBootKey(byte BootKey1Value, byte BootKey2Value)
        {
            // Stored as given. Only the AT32F455 group layouts of GetElementData and
            // GetUserSystemDataArrays serialize these bytes.
            BOOT_KEY1 = BootKey1Value;
            BOOT_KEY2 = BootKey2Value;
        }

        /// <summary>
        /// ????USER????
        /// </summary>
        /// <param name="bnWDT_ATO_EN">??????????????????????????AT-START-F421???????????????????????SSB?0λ</param>
        /// <param name="bnDEPSLP_RST">??????SLEEP?u???????A????????u???????????????λ?????????SSB ?1p???</param>
        /// <param name="bnSTDBY_RST">?????STANDBY?u???????A????????u???????????????λ?????????SSB?2p???</param>
        /// <param name="bBFB2">BANK1??2??flash????,??????????????????????????SSB?4p???(AT32F403A??????SSB?3p???)</param>
        /// <param name="bnWDT_DEPSLP">AT32F423/AT32F435/AT32F437??:?????SLEEP/DEEPSLEEP???????????u??????????????WDT??????.??????????WDT?????????????????SSB?5p???</param>
        /// <param name="bnWDT_STDBY">AT32F423/AT32F435/AT32F437??:?????STDBY/STOP???????????u??????????????WDT??????.??????????WDT?????????????????SSB?6p???</param>
        /// <param name="bnRAM_PRT_CHK">AT32L021??:??????????0xFF,????????,MCU????????,???????????INAC??</param>
        public void SetUSER(bool bnWDT_ATO_EN, bool bnDEPSLP_RST, bool bnSTDBY_RST, bool bBFB2,
            bool bnWDT_DEPSLP= true,bool bnWDT_STDBY = true,bool bnRAM_PRT_CHK = true)
        {
            // The flag properties are updated for every series, but only the bits that the branch
            // below writes reach SSB, so for some series a stored flag has no effect on the
            // serialized byte. The last three parameters default to true, so callers that omit
            // them set those bits where the branch writes them.
            m_BnWDT_ATO_EN = bnWDT_ATO_EN;
            m_BnDEPSLP_RST = bnDEPSLP_RST;
            m_BnSTDBY_RST = bnSTDBY_RST;
            m_BBFB2 = bBFB2;
            m_BnWDT_DEPSLP = bnWDT_DEPSLP;
            m_BnWDT_STDBY = bnWDT_STDBY;
            m_BnRAM_PRT_CHK = bnRAM_PRT_CHK;


            if (m_MCUSerials == MCUSERIALS.AT32F421)
            {
                // Each branch rebuilds SSB from scratch, starting from a fixed base value and
                // OR-ing in one bit per true flag. SSB bits that the base and the flags do not
                // cover are lost. For AT32F421, only bits 0, 1, 2 and 4 come from flags.
                SSB = 0xe8;
                if (bnWDT_ATO_EN)
                {
                    SSB |= 0x01;
                }

                if (bnDEPSLP_RST)
                {
                    SSB |= 0x02;
                }

                if (bnSTDBY_RST)
                {
                    SSB |= 0x04;
                }

                if (bBFB2)
                {
                    SSB |= 0x10;
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F425))
            {
                // Example: ATO_EN and DEPSLP_RST true, STDBY_RST and BFB2 false, and both watchdog
                // defaults true gives 0x88 | 0x01 | 0x02 | 0x20 | 0x40 = 0xEB. Set decodes this
                // back to the same flags.
                SSB = 0x88;
                if (bnWDT_ATO_EN)
                {
                    SSB |= 0x01;
                }

                if (bnDEPSLP_RST)
                {
                    SSB |= 0x02;
                }

                if (bnSTDBY_RST)
                {
                    SSB |= 0x04;
                }

                if (bBFB2)
                {
                    SSB |= 0x10;
                }

                // These read the stored fields, which were just set from the parameters above, so
                // they reflect bnWDT_DEPSLP and bnWDT_STDBY.
                if (m_BnWDT_DEPSLP)
                {
                    SSB |= 0x20;
                }

                if (m_BnWDT_STDBY)
                {
                    SSB |= 0x40;
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426) ||
                (m_MCUSerials == MCUSERIALS.AT32F423) || (m_MCUSerials == MCUSERIALS.AT32A423) ||
                (m_MCUSerials == MCUSERIALS.AT32M412) || (m_MCUSerials == MCUSERIALS.AT32M416) || (m_MCUSerials == MCUSERIALS.AT32G412))
            {
                SSB = 0x88;
                if (bnWDT_ATO_EN)
                {
                    SSB |= 0x01;
                }

                if (bnDEPSLP_RST)
                {
                    SSB |= 0x02;
                }

                if (bnSTDBY_RST)
                {
                    SSB |= 0x04;
                }

                if (bBFB2)
                {
                    SSB |= 0x10;
                }

                if (m_BnWDT_DEPSLP)
                {
                    SSB |= 0x20;
                }

                if (m_BnWDT_STDBY)
                {
                    SSB |= 0x40;
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32L021))
            {
                // This branch also writes bit 7 from RAM_PRT_CHK, matching the group in Set that
                // decodes bit 7.
                SSB = 0x08;
                if (bnWDT_ATO_EN)
                {
                    SSB |= 0x01;
                }

                if (bnDEPSLP_RST)
                {
                    SSB |= 0x02;
                }

                if (bnSTDBY_RST)
                {
                    SSB |= 0x04;
                }

                if (bBFB2)
                {
                    SSB |= 0x10;
                }
                if (m_BnWDT_DEPSLP)
                {
                    SSB |= 0x20;
                }

                if (m_BnWDT_STDBY)
                {
                    SSB |= 0x40;
                }
                if (m_BnRAM_PRT_CHK)
                {
                    SSB |= 0x80;
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490) || (m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
            {
                // Same bits as the AT32L021 branch. These series are also in Set's bit-7 group, so
                // RAM_PRT_CHK survives a round trip.
                SSB = 0x08;
                if (bnWDT_ATO_EN)
                {
                    SSB |= 0x01;
                }

                if (bnDEPSLP_RST)
                {
                    SSB |= 0x02;
                }

                if (bnSTDBY_RST)
                {
                    SSB |= 0x04;
                }

                if (bBFB2)
                {
                    SSB |= 0x10;
                }
                if (m_BnWDT_DEPSLP)
                {
                    SSB |= 0x20;
                }

                if (m_BnWDT_STDBY)
                {
                    SSB |= 0x40;
                }
                if (m_BnRAM_PRT_CHK)
                {
                    SSB |= 0x80;
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437))
            {
                // For AT32F435/AT32F437, BBFB2 goes to 0x08 rather than 0x10, in line with Set
                // reading bit 3 for these series.
                SSB = 0x90;//SSW????????
                if (bnWDT_ATO_EN)
                {
                    SSB |= 0x01;//??????λ
                }

                if (bnDEPSLP_RST)
                {
                    SSB |= 0x02;//???????SLEEP?u???????A????????u

                }

                if (bnSTDBY_RST)
                {
                    SSB |= 0x04;//???????STANDBY?u???????A????????u
                }

                if (bBFB2)
                {
                    SSB |= 0x08;//????BANK1???2???flash????,??????????????????????????SSB?4p???
                }
                if (m_BnWDT_DEPSLP)
                {
                    SSB |= 0x20;//????SLEEP/DEEPSLEEP???????????u???????????????
                }

                if (m_BnWDT_STDBY)
                {
                    SSB |= 0x40;//????STDBY/STOP???????????u???????????????
                }
            }
            else
            {
                // Fallback, which includes AT32F415: only bits 0–3 come from flags on top of the
                // base value, and the watchdog sleep flags and RAM_PRT_CHK are stored without
                // touching SSB.
                SSB = 0xf0;
                if (bnWDT_ATO_EN)
                {
                    SSB |= 0x01;
                }

                if (bnDEPSLP_RST)
                {
                    SSB |= 0x02;
                }

                if (bnSTDBY_RST)
                {
                    SSB |= 0x04;
                }

                if (bBFB2)
                {
                    SSB |= 0x08;
                }
            }
        }

        /// <summary>
        /// ????USER1???????AT-START-F422/426??
        /// </summary>
        /// <param name="bnBOOT0_SW">???0λBOOT0???????1?????????????AT-START-F422/426??????Bit0,??????????</param>
        /// <param name="bnBOOT0">???1λBOOT0????????????BOOT0?0000000000000000????1?000000000000?000xAT-START-F422/426??????Bit1,??????????</param>
        public void SetUSER1(bool bnBOOT0_SW, bool bnBOOT0, byte bnNRST_MODE)
        {
            // The flags are stored for every series, but SSB1 is rebuilt only for
            // AT32F422/AT32F426. bnNRST_MODE is expected in the range 0–3 so that it lands in bits
            // 2–3. For example, BOOT0_SW true, BOOT0 false and mode 2 give 0xF0 | 0x01 | 0x08 =
            // 0xF9, which Set decodes back to mode 2.
            m_BnBOOT0 = bnBOOT0;
            m_BnBOOT0_SW = bnBOOT0_SW;
            m_BnNRST_MODE = bnNRST_MODE;

            if (m_MCUSerials == MCUSERIALS.AT32F422 || m_MCUSerials == MCUSERIALS.AT32F426)
            {
                SSB1 = 0xF0;
                if (bnBOOT0_SW)
                {
                    SSB1 |= 0x01;
                }

                if (bnBOOT0)
                {
                    SSB1 |= 0x02;
                }

                SSB1 |= (byte)(bnNRST_MODE << 2);
            }
        }

        /// <summary>
        /// ????BOOTPRE??
        /// </summary>
        public void SetBootPerEn1(bool bnUSART1_EN, bool bnUSART2_EN, bool bnUSART3_EN, bool bnUSB_EN,
            bool bnI2C1_EN, bool bnI2C2_EN, bool bnI2C3_EN)
        {
            // Stores all seven flags. BOOT_EN1 is rebuilt only for the AT32F455 group, with bit 4
            // always set by the 0x10 base. For example, USART1 and USB enabled give 0x19, which
            // Set decodes back to the same flags.
            m_BnUSART1_EN = bnUSART1_EN;
            m_BnUSART2_EN = bnUSART2_EN;
            m_BnUSART3_EN = bnUSART3_EN;
            m_BnUSB_EN = bnUSB_EN;
            m_BnI2C1_EN = bnI2C1_EN;
            m_BnI2C2_EN = bnI2C2_EN;
            m_BnI2C3_EN = bnI2C3_EN;

            if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
            {
                BOOT_EN1 = 0x10;
                if (m_BnUSART1_EN)
                {
                    BOOT_EN1 |= 0x01;
                }

                if (m_BnUSART2_EN)
                {
                    BOOT_EN1 |= 0x02;
                }

                if (m_BnUSART3_EN)
                {
                    BOOT_EN1 |= 0x04;
                }

                if (m_BnUSB_EN)
                {
                    BOOT_EN1 |= 0x08;
                }
                if (m_BnI2C1_EN)
                {
                    BOOT_EN1 |= 0x20;
                }

                if (m_BnI2C2_EN)
                {
                    BOOT_EN1 |= 0x40;
                }

                if (m_BnI2C3_EN)
                {
                    BOOT_EN1 |= 0x80;
                }
            }
        }

        public void SetBootPerEn2(bool bnCAN1_EN, bool bnCAN2_EN, bool bnSPI1_EN, bool bnSPI2_EN)
        {
            // Stores all four flags. For the AT32F455 group, BOOT_EN2 keeps its upper four bits
            // set through the 0xf0 base and takes CAN1, CAN2, SPI1 and SPI2 in bits 0–3; for
            // example, CAN1 and SPI2 give 0xF9.
            m_BnCAN1_EN = bnCAN1_EN;
            m_BnCAN2_EN = bnCAN2_EN;
            m_BnSPI1_EN = bnSPI1_EN;
            m_BnSPI2_EN = bnSPI2_EN;

            if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
            {
                BOOT_EN2 = 0xf0;
                if (m_BnCAN1_EN)
                {
                    BOOT_EN2 |= 0x01;
                }

                if (m_BnCAN2_EN)
                {
                    BOOT_EN2 |= 0x02;
                }

                if (m_BnSPI1_EN)
                {
                    BOOT_EN2 |= 0x04;
                }

                if (m_BnSPI2_EN)
                {
                    BOOT_EN2 |= 0x08;
                }

            }
        }

        /// <summary>
        /// ????E????????
        /// </summary>
        public void SetEOPB0(byte EValue)
        {
            // Serialized only by the AT32F435/AT32F437 and fallback layouts.
            EOPB0 = EValue;
        }
        /// <summary>
        /// ????DATA???????
        /// </summary>
        public void SetData(byte[] bData)
        {
            // Copies a prefix of bData into DATA, sized to the length the constructor allocated
            // for the series (for example 250 for AT32F421). Shorter input is ignored without
            // error, longer input is truncated, and EPP and the header bytes stay untouched.
            if (m_MCUSerials == MCUSERIALS.AT32F415 || m_MCUSerials == MCUSERIALS.AT32WB415)
            {
                if (bData.Length < 506)
                {
                    return;
                }

                for (int i = 0; i < 506; i++)
                {
                    DATA[i] = bData[i];
                }
            }
            else if (m_MCUSerials == MCUSERIALS.AT32F421)
            {
                if (bData.Length < 250)
                {
                    return;
                }

                for (int i = 0; i < 250; i++)
                {
                    DATA[i] = bData[i];
                }

            }
            else if (m_MCUSerials == MCUSERIALS.AT32F425)
            {
                if (bData.Length < 250)
                {
                    return;
                }
                for (int i = 0; i < 250; i++)
                {
                    DATA[i] = bData[i];
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F423) || (m_MCUSerials == MCUSERIALS.AT32A423))
            {
                if (bData.Length < 250)
                {
                    return;
                }

                for (int i = 0; i < 250; i++)
                {
                    DATA[i] = bData[i];
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32M412) || (m_MCUSerials == MCUSERIALS.AT32M416) || (m_MCUSerials == MCUSERIALS.AT32G412))
            {
                if (bData.Length < 250)
                {
                    return;
                }

                for (int i = 0; i < 250; i++)
                {
                    DATA[i] = bData[i];
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
            {
                if (bData.Length < 249)
                {
                    return;
                }

                for (int i = 0; i < 249; i++)
                {
                    DATA[i] = bData[i];
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490))
            {
                if (bData.Length < 220)//??????8???
                {
                    return;
                }
                for (int i = 0; i < 220; i++)
                {
                    DATA[i] = bData[i];
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
            {
                if (bData.Length < 216)//??????8???
                {
                    return;
                }
                for (int i = 0; i < 216; i++)
                {
                    DATA[i] = bData[i];
                }
            }
            else if (m_MCUSerials == MCUSERIALS.AT32L021)
            {
                if (bData.Length < 250)
                {
                    return;
                }
                for (int i = 0; i < 250; i++)
                {
                    DATA[i] = bData[i];
                }
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437))
            {
                // Uses the current FlashSectorSize, which must agree with the value seen at
                // construction, because DATA was sized from it then.
                if (ShareParameter.FlashSectorSize == 4096)
                {
                    if (bData.Length < 2012)
                    {
                        return;
                    }
                    for (int i = 0; i < 2012; i++)
                    {
                        DATA[i] = bData[i];
                    }
                }
                else
                {
                    if (bData.Length < 220)
                    {
                        return;
                    }
                    for (int i = 0; i < 220; i++)
                    {
                        DATA[i] = bData[i];
                    }
                }
            }
            else
            {
                // Fallback series copy 8 bytes, matching the 8-byte DATA of the 24-byte layout.
                if (bData.Length < 8)
                {
                    return;
                }
                for (int i = 0; i < 8; i++)
                {
                    DATA[i] = bData[i];
                }
            }
        }

        /// <summary>
        /// ????BANK3KEY0(??>=100K????AT32F435/AT32F437)
        /// </summary>
        public void SetBANK3KEY0(byte Key)
        {
            // Stores one key byte with no series check. Whether it is serialized depends on the
            // layout; BANK3KEY4–7 are written only by the AT32F435/AT32F437 and fallback layouts.
            BANK3KEY0 = Key;
        }

        /// <summary>
        /// ????BANK3KEY1(??>=100K????AT32F435/AT32F437)
        /// </summary>
        public void SetBANK3KEY1(byte Key)
        {
            BANK3KEY1 = Key;
        }

        /// <summary>
        /// ????BANK3KEY2(??>=100K????AT32F435/AT32F437)
        /// </summary>
        public void SetBANK3KEY2(byte Key)
        {
            BANK3KEY2 = Key;
        }

        /// <summary>
        /// ????BANK3KEY3(??>=100K????AT32F435/AT32F437)
        /// </summary>
        public void SetBANK3KEY3(byte Key)
        {
            BANK3KEY3 = Key;
        }
        /// <summary>
        /// ????BANK3KEY4(??>=100K????AT32F435/AT32F437)
        /// </summary>
        public void SetBANK3KEY4(byte Key)
        {
            BANK3KEY4 = Key;
        }

        /// <summary>
        /// ????BANK3KEY5(??>=100K????AT32F435/AT32F437)
        /// </summary>
        public void SetBANK3KEY5(byte Key)
        {
            BANK3KEY5 = Key;
        }

        /// <summary>
        /// ????BANK3KEY6(??>=100K????AT32F435/AT32F437)
        /// </summary>
        public void SetBANK3KEY6(byte Key)
        {
            BANK3KEY6 = Key;
        }

        /// <summary>
        /// ????BANK3KEY7(??>=100K????AT32F435/AT32F437)
        /// </summary>
        public void SetBANK3KEY7(byte Key)
        {
            BANK3KEY7 = Key;
        }

        /// <summary>
        /// ??EPP1????????
        /// </summary>
        /// <returns></returns>
        public bool IsEPP1Used()
        {
            // True when sectors extend past the groups covered by EPP[0]. For example, with 2
            // sectors per bit, 20 sectors give 20 > 16, so this returns true.
            return (m_nSectorNums > (m_bSectorsPerBit * 8)) ? true : false;
        }

        /// <summary>
        /// ??EPP2????????
        /// </summary>
        /// <returns></returns>
        public bool IsEPP2Used()
        {
            // For example, with 2 sectors per bit, this needs more than 32 sectors.
            return (m_nSectorNums > (m_bSectorsPerBit * 16)) ? true : false;
        }

        /// <summary>
        /// ??EPP3????????
        /// </summary>
        /// <returns></returns>
        public bool IsEPP3Used()
        {
            // For example, with 2 sectors per bit, this needs more than 48 sectors.
            return (m_nSectorNums > (m_bSectorsPerBit * 24)) ? true : false;
        }

        /// <summary>
        /// ??EPP??????????????????
        /// </summary>
        /// <returns></returns>
        public bool IsEPPnUsed(int EPPn, out int nBitNum)
        {
            // nBitNum reports how many low bits of byte EPPn cover sectors: 8 for a full byte, the
            // remainder for the last partial byte, and 0 when the byte is unused.
            nBitNum = 0;
            //????????q??????
            if (EPPn < 4)
            {
                // temp is the number of protection bits needed, rounding up a partial group. For
                // example, 50 sectors at 2 per bit need 25 bits, so n = 3 full bytes and i = 1
                // leftover bit: EPP0–2 are full, EPP3 uses 1 bit, and nothing beyond is used.
                int temp = m_nSectorNums / m_bSectorsPerBit;
                if (m_nSectorNums % m_bSectorsPerBit != 0)
                {
                    temp++;
                }

                int n = temp / 8;
                int i = temp % 8;

                if (EPPn < n)
                {
                    nBitNum = 8;
                    return true;
                }
                else if (EPPn == n)
                {
                    // When the bit count is an exact multiple of 8, the byte right after the full
                    // ones is unused.
                    if (i == 0)
                    {
                        return false;
                    }
                    else
                    {
                        nBitNum = i;
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                //??????4p???
                int nExtBIT = (128 / (ShareParameter.FlashSectorSize / 1024));
                // Bytes 4 and up cover the sectors past the first 128 KiB, and that same sector
                // count is both the offset and the number of sectors per extended bit. With
                // 4096-byte sectors it is 32, so 1024 sectors give 992 extended sectors and 31
                // bits: n = 3 and i = 7, so EPP4–6 are full and EPP7 uses 7 bits. FlashSectorSize
                // / 1024 must be between 1 and 128, or one of the divisions is by zero.
                int nExtSector = (int)(m_nSectorNums - (128 / (ShareParameter.FlashSectorSize / 1024)));
                int temp = nExtSector / nExtBIT;
                if (nExtSector % nExtBIT != 0)
                {
                    temp++;
                }

                int n = temp / 8;
                int i = temp % 8;

                if (EPPn < n + 4)
                {
                    nBitNum = 8;
                    return true;
                }
                else if (EPPn == n + 4)
                {
                    if (i == 0)
                    {
                        return false;
                    }
                    else
                    {
                        nBitNum = i;
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// ????nSectorIndex????або???????
        /// </summary>
        /// <param name="nSectorIndex">?????????????????.</param>
        /// <param name="bEnable">????????????????.</param>
        public void SetEPP(int nSectorIndex, bool bEnable)
        {
            // A cleared EPP bit marks its sector group as protected. Enabling ANDs the byte with
            // the inverted bit mask and disabling ORs the bit in, so every sector that shares the
            // bit changes with it.
            if ((m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437))
            {
                // Sector indexes below this start use the main bitmap in EPP[0..3], with
                // m_bSectorsPerBit sectors per bit. From the start onward, the extended bitmap in
                // EPP[4..] uses nExtSectorMapStart sectors per bit.
                int nExtSectorMapStart = (int)(128 / (ShareParameter.FlashSectorSize / 1024));
                byte m_EPPBitMaskTem = 0;
                byte bitMaskModeTem = 0;

                //?????????128K
                if (nSectorIndex < nExtSectorMapStart)
                {
                    m_EPPBitMaskTem = m_bSectorsPerBit;
                    // The bit within the byte is the group number modulo 8. For example, with 2
                    // sectors per bit, index 21 is group 10, which gives bit 2; the loop picks
                    // EPP[1] because 21 lies in the range 16..31.
                    bitMaskModeTem = (byte)(1 << ((nSectorIndex / (int)m_EPPBitMaskTem) % 8));
                    if (bEnable)
                        bitMaskModeTem = (byte)~bitMaskModeTem;

                    //AT32F435????4????????page????page????256K????????????????bit=8
                    for (int loop = 0; loop < 4; loop++)
                    {
                        //??????????????loop???0~7
                        //?????????????????????????????????????????0 -1
                        if ((nSectorIndex >= m_EPPBitMaskTem * 8 * loop) &&
                            (nSectorIndex <= ((m_EPPBitMaskTem * 8 * (loop + 1)) - 1)))
                        {
                            EPP[loop] = bEnable ? (byte)(EPP[loop] & bitMaskModeTem) : (byte)(EPP[loop] | bitMaskModeTem);
                            break;
                        }
                    }
                }
                //??????128K
                else
                {
                    // Example with 4096-byte sectors: the start is 32, so index 40 becomes 8, and
                    // with 32 sectors per bit that is bit 0 of EPP[4]. Index 300 becomes 268,
                    // which is group 8, so bit 0 of EPP[5].
                    nSectorIndex -= nExtSectorMapStart;
                    m_EPPBitMaskTem = (byte)(128 / (ShareParameter.FlashSectorSize / 1024));
                    bitMaskModeTem = (byte)(1 << ((nSectorIndex / (int)m_EPPBitMaskTem) % 8));
                    if (bEnable)
                        bitMaskModeTem = (byte)~bitMaskModeTem;
                    //AT32F435????28p????page????4~EPP.Length??????????page????4K????8bit??????????bit=16
                    for (int loop = 4; loop < EPP.Length; loop++)
                    {
                        //??????????????loop???0~7
                        //?????????????????????????????????????????0 -1
                        if ((nSectorIndex >= m_EPPBitMaskTem * 8 * (loop - 4)) &&
                            (nSectorIndex <= ((m_EPPBitMaskTem * 8 * (loop - 4 + 1)) - 1)))
                        {
                            EPP[loop] = bEnable ? (byte)(EPP[loop] & bitMaskModeTem) : (byte)(EPP[loop] | bitMaskModeTem);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Other series: EPP[0..2] hold 8 groups each and EPP[3] bits 0–6 hold 7 more. Bit
                // 7 of EPP[3] stands for every sector from 31 × m_bSectorsPerBit to the end, and
                // also for indexes at or past m_nSectorNums.
                byte m_EPPBitMaskTem = m_bSectorsPerBit;
                byte bitMaskModeTem = (byte)(1 << ((nSectorIndex / (int)m_EPPBitMaskTem) % 8));
                if (bEnable)
                    bitMaskModeTem = (byte)~bitMaskModeTem;

                if (nSectorIndex < m_nSectorNums)
                {
                    //?????EPP0?p
                    if (nSectorIndex >= 0 && nSectorIndex <= ((m_EPPBitMaskTem * 8) - 1))
                    {
                        EPP[0] = bEnable ? (byte)(EPP[0] & bitMaskModeTem) : (byte)(EPP[0] | bitMaskModeTem);
                    }
                    //?????EPP1?p
                    else if (nSectorIndex >= (m_EPPBitMaskTem * 8) && (nSectorIndex <= (m_EPPBitMaskTem * 8 * 2) - 1))
                    {
                        EPP[1] = bEnable ? (byte)(EPP[1] & bitMaskModeTem) : (byte)(EPP[1] | bitMaskModeTem);
                    }
                    //?????EPP2?p
                    else if ((nSectorIndex >= (m_EPPBitMaskTem * 8 * 2)) && (nSectorIndex <= (m_EPPBitMaskTem * 8 * 3) - 1))
                    {
                        EPP[2] = bEnable ? (byte)(EPP[2] & bitMaskModeTem) : (byte)(EPP[2] | bitMaskModeTem);
                    }
                    //?????EPP3???????p
                    else if ((nSectorIndex >= (m_EPPBitMaskTem * 8 * 3)) && (nSectorIndex <= (m_EPPBitMaskTem * 8 * 3) + (m_EPPBitMaskTem * 7) - 1))
                    {
                        // For example, with 2 sectors per bit, indexes 48–61 map to EPP[3] bits
                        // 0–6; index 61 is group 30, which gives bit 6.
                        EPP[3] = bEnable ? (byte)(EPP[3] & bitMaskModeTem) : (byte)(EPP[3] | bitMaskModeTem);
                    }
                    //?????EPP3???????p
                    else if ((nSectorIndex >= (m_EPPBitMaskTem * 8 * 3) + (m_EPPBitMaskTem * 7)) && (nSectorIndex <= (m_nSectorNums - 1)))
                    {
                        // With 2 sectors per bit, everything from index 62 to the last sector
                        // shares bit 7, so one call changes the protection of that whole range.
                        EPP[3] = bEnable ? (byte)(EPP[3] & 0x7f) : (byte)(EPP[3] | 0x80);
                    }
                }
                else
                {
                    // Indexes at or beyond m_nSectorNums go to bit 7 of EPP[3] as well.
                    EPP[3] = bEnable ? (byte)(EPP[3] & 0x7f) : (byte)(EPP[3] | 0x80);
                }

            }
        }

        /// <summary>
        /// ????EEP?????n??p,???????FEE??????????????FLASH??????
        /// </summary>
        /// <param name="bEnableAll">?????????????</param>
        public void SetEPP(bool bEnableAll)
        {
            // Enabling protects every used sector group at once. (0xff >> n) << n clears the n
            // used low bits and keeps the unused high bits set; for example, n = 5 gives 0xE0 and
            // n = 8 gives 0x00. Bytes that IsEPPnUsed reports as unused keep their value, except
            // EPP[3] when m_haveOtherMemory is set.
            if (bEnableAll)
            {
                for (int i = 0; i < EPP.Length; i++)
                {
                    if (i == 3)
                    {
                        int tempBitIndex = 0;
                        if (IsEPPnUsed(i, out tempBitIndex))
                        {
                            // Starting from 0x7f also clears bit 7; for example, n = 5 gives 0x60.
                            // When EPP[3] covers no main sectors, only bit 7 is cleared, through
                            // the plain 0x7f.
                            if (m_haveOtherMemory)
                                EPP[i] = (byte)((0x7f >> tempBitIndex) << tempBitIndex);//?????????????0x7f?????p???????????p????
                            else
                                EPP[i] = (byte)((0xff >> tempBitIndex) << tempBitIndex);//?????????????0xff??????p???????????p????
                        }
                        else
                        {
                            if (m_haveOtherMemory)
                                EPP[i] = (byte)0x7f;
                        }
                    }
                    else
                    {
                        int tempBitIndex = 0;

                        if (IsEPPnUsed(i, out tempBitIndex))
                            EPP[i] = (byte)((0xff >> tempBitIndex) << tempBitIndex);
                        else
                            continue;
                    }
                }
            }
            else
            {
                //??????????????FLASH??????????
                for (int i = 0; i < EPP.Length; i++)
                {
                    // Disabling writes 0xFF to every EPP byte, including the extended bytes and
                    // bit 7 of EPP[3].
                    EPP[i] = (byte)0xff;
                }
            }
        }

        /// <summary>
        /// ????????EPP???????
        /// </summary>
        /// <returns></returns>
        public bool GetAllSectorsISEPPStatus()
        {
            // Returns true only if every used protection bit is clear. temp has the used bits
            // clear and the unused bits set, so EPP | temp equals temp exactly when none of the
            // used bits is set. For example, with n = 3, temp is 0xF8: an EPP value of 0xF8 passes
            // and 0xF9 fails.
            for (int i = 0; i < EPP.Length; i++)
            {
                int tempBitIndex = 0;
                //EPP3????7d?p???????1????????????????????????????
                if (i == 3)
                {
                    if (IsEPPnUsed(i, out tempBitIndex))
                    {
                        byte temp = (byte)((0xff >> tempBitIndex) << tempBitIndex);
                        // With the other memory present, bit 7 joins the checked bits, so it must
                        // be clear too.
                        if (m_haveOtherMemory)
                            temp &= 0x7f;
                        byte EPPValueNeedCheck = (byte)(EPP[i] | temp);

                        if (EPPValueNeedCheck != temp)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // When EPP[3] covers no main sectors, only bit 7 is checked, and only when
                        // the other memory exists.
                        if (m_haveOtherMemory)
                        {
                            if ((EPP[i] >> 7) != 0)
                                return false;
                        }
                        else
                            continue;
                    }
                }
                else
                {
                    if (IsEPPnUsed(i, out tempBitIndex))
                    {
                        byte temp = (byte)((0xff >> tempBitIndex) << tempBitIndex);
                        byte EPPValueNeedCheck = (byte)(EPP[i] | temp);

                        if (EPPValueNeedCheck != temp)
                        {
                            return false;
                        }
                    }
                    else
                        continue;
                }
            }

            return true;
        }

        /// <summary>
        /// ???????FLASH????SECTOR????????EPP??????
        /// </summary>
        public bool GetMainFlashSEPPStatus()
        {
            // Returns true as soon as a used byte has a cleared bit among its used low bits,
            // meaning at least one main sector group is protected. Returns false when all used
            // bits are set. Bit 7 of EPP[3] counts here only when it is one of the used bits.
            for (int i = 0; i < EPP.Length; i++)
            {
                int tempBitIndex = 0;

                if (IsEPPnUsed(i, out tempBitIndex))
                {

                    // 2^n − 1 sets the n used low bits; for example, n = 3 gives 0x07, and n = 8
                    // gives 255, which still fits a byte. An EPP value of 0x05 compared against
                    // 0x07 reports protection.
                    byte btTemp = (byte)(Math.Pow(2, tempBitIndex) - 1);
                    byte EPPValueNeedCheck = (byte)(0xff & btTemp);
                    byte EPPValueGetFromMCU = (byte)(EPP[i] & btTemp);

                    if (EPPValueGetFromMCU != EPPValueNeedCheck)
                    {
                        return true;
                    }
                }
                else
                    continue;
            }

            return false;
        }

        /// <summary>
        /// ???????FLASH????SECTOR????????EPP??????
        /// </summary>
        /// <returns>??????ECC???д??</returns>
        public bool GetOtherFlashSEPPStatus()
        {
            // True when bit 7 of EPP[3] is clear, the bit that SetEPP(true) clears when
            // m_haveOtherMemory is set.
            if ((EPP[3] >> 7) == 0)
                return true;
            return false;
        }

        /// <summary>
        /// ???????????????
        /// </summary>
        /// <returns></returns>
        public int[] GetEPPMapSectorIndex(int actualItemsNum)
        {
            // Lists the sector indexes whose protection bit is clear. Each clear bit expands to
            // its group of sectors, and groups are filtered to indexes below m_nSectorNums, except
            // for the bit-7 tail of the other series.
            List<int> list = new List<int>();
            byte m_EPPBitMaskTem = m_bSectorsPerBit;
            byte bitMaskModeTem = 0;
            //?????EPP????????ESCTOR??????EPP[X] & 0x01 == 0x00
            //????????????????????0
            if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
            {
                for (int i = 0; i < EPP.Length; i++)
                {
                    //?????????128K
                    if (i < 4)
                    {
                        m_EPPBitMaskTem = m_bSectorsPerBit;
                        bitMaskModeTem = 0;
                        for (; bitMaskModeTem < 8; bitMaskModeTem++)
                        {
                            if ((EPP[i] & (1 << bitMaskModeTem)) == 0x00)
                            {
                                for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                                {
                                    // A group starts at (bit + 8 × byte) × sectors per bit. For
                                    // example, EPP[1] bit 3 with 2 sectors per bit yields sectors
                                    // 22 and 23.
                                    int sectorIndex = (bitMaskModeTem + (i * 8)) * m_EPPBitMaskTem + ii;
                                    if (sectorIndex < m_nSectorNums)
                                        list.Add(sectorIndex);
                                }
                            }
                        }
                    }

                    //??????128K
                    else
                    {
                        int nExtSectorMapStart = (int)(128 / (ShareParameter.FlashSectorSize / 1024));
                        m_EPPBitMaskTem = (byte)(128 / (ShareParameter.FlashSectorSize / 1024));
                        bitMaskModeTem = 0;
                        for (; bitMaskModeTem < 8; bitMaskModeTem++)
                        {
                            if ((EPP[i] & (1 << bitMaskModeTem)) == 0x00)
                            {
                                for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                                {
                                    // Extended groups are offset by nExtSectorMapStart. For
                                    // example, with 4096-byte sectors, EPP[5] bit 1 yields 32 + (1
                                    // + 8) × 32 = 320 through 351, each kept only if it is below
                                    // m_nSectorNums.
                                    int sectorIndex = nExtSectorMapStart + (bitMaskModeTem + ((i - 4) * 8)) * m_EPPBitMaskTem + ii;
                                    if (sectorIndex < m_nSectorNums)
                                        list.Add(sectorIndex);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                m_EPPBitMaskTem = m_bSectorsPerBit;
                bitMaskModeTem = 0;
                for (; bitMaskModeTem < 8; bitMaskModeTem++)
                {
                    if ((EPP[0] & (1 << bitMaskModeTem)) == 0x00)
                    {
                        for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                        {
                            int sectorIndex = bitMaskModeTem * m_EPPBitMaskTem + ii;
                            if (sectorIndex < m_nSectorNums)
                                list.Add(sectorIndex);
                        }
                    }
                }

                bitMaskModeTem = 0;
                for (; bitMaskModeTem < 8; bitMaskModeTem++)
                {
                    if ((EPP[1] & (1 << bitMaskModeTem)) == 0x00)
                    {
                        for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                        {
                            int sectorIndex = (bitMaskModeTem + 8) * m_EPPBitMaskTem + ii;
                            if (sectorIndex < m_nSectorNums)
                                list.Add(sectorIndex);
                        }
                    }
                }

                bitMaskModeTem = 0;
                for (; bitMaskModeTem < 8; bitMaskModeTem++)
                {
                    if ((EPP[2] & (1 << bitMaskModeTem)) == 0x00)
                    {
                        for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                        {
                            int sectorIndex = (bitMaskModeTem + 16) * m_EPPBitMaskTem + ii;
                            if (sectorIndex < m_nSectorNums)
                                list.Add(sectorIndex);
                        }
                    }
                }

                //??????8p???FLASH
                bitMaskModeTem = 0;
                // Only bits 0–6 are read here; bit 7 is handled as the tail below.
                for (; bitMaskModeTem < 7; bitMaskModeTem++)
                {
                    if ((EPP[3] & (1 << bitMaskModeTem)) == 0x00)
                    {
                        for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                        {
                            int sectorIndex = (bitMaskModeTem + 24) * m_EPPBitMaskTem + ii;
                            if (sectorIndex < m_nSectorNums)
                                list.Add(sectorIndex);
                        }
                    }
                }

                //??????????????
                //??????????????,??????????SECTOR???????
                if ((EPP[3] & 0x80) == 0x00)
                {
                    // A clear bit 7 adds every sector from 31 × m_bSectorsPerBit to m_nSectorNums
                    // − 1, then adds the extra items up to actualItemsNum − 1 when that count is
                    // larger. For example, with 2 sectors per bit, 64 sectors and actualItemsNum
                    // 66, indexes 62–65 are added.
                    for (int ii = ((m_EPPBitMaskTem * 8 * 3) + (m_EPPBitMaskTem * 7)); ii <= (m_nSectorNums - 1); ii++)
                    {
                        list.Add(ii);
                    }

                    if (actualItemsNum > m_nSectorNums)
                    {
                        for (int ii = m_nSectorNums; ii <= (actualItemsNum - 1); ii++)
                            list.Add(ii);
                    }
                }
            }

            return list.ToArray();
        }


        /// <summary>
        /// ???????????,??????????????????index
        /// </summary>
        /// <returns></returns>
        public int[] GetEPPMapSectorIndex(int nSectorIndex, int actualItemsNum)
        {
            // Returns the sector indexes that share the protection bit of nSectorIndex, whether
            // that bit is set or not, so a caller can change or display the whole group together.
            List<int> list = new List<int>();
            byte m_EPPBitMaskTem = m_bSectorsPerBit;
            byte bitMaskModeTem = (byte)((nSectorIndex / m_EPPBitMaskTem) % 8);
            //?????EPP????????ESCTOR??????EPP[X] & 0x01 == 0x00
            //????????????????????0
            if (m_MCUSerials == MCUSERIALS.AT32F435 || m_MCUSerials == MCUSERIALS.AT32F437)
            {
                for (int i = 0; i < EPP.Length; i++)
                {
                    //?????????128K
                    if (i < 4)
                    {
                        m_EPPBitMaskTem = m_bSectorsPerBit;
                        // For example, with 2 sectors per bit, index 21 is group 10, which is bit
                        // 2 of byte 1, giving sectors 20 and 21.
                        bitMaskModeTem = (byte)((nSectorIndex / m_EPPBitMaskTem) % 8);
                        if ((nSectorIndex >= (m_EPPBitMaskTem * 8 * i)) &&
                           (nSectorIndex < (m_EPPBitMaskTem * 8 * (i + 1))))
                        {
                            for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                            {
                                int sectorIndex = (bitMaskModeTem + (i * 8)) * m_EPPBitMaskTem + ii;
                                if (sectorIndex < m_nSectorNums)
                                    list.Add(sectorIndex);
                            }
                            break;
                        }
                    }

                    //??????128K
                    else
                    {
                        int nExtSectorMapStart = (int)(128 / (ShareParameter.FlashSectorSize / 1024));
                        int nExtSectorIndex = (int)(nSectorIndex - 128 / (ShareParameter.FlashSectorSize / 1024));

                        // For the extended bytes, the index is rebased by nExtSectorMapStart and
                        // divided by the extended group size, mirroring SetEPP. For example, with
                        // 4096-byte sectors, index 300 gives 320 − 32 = 268 and then sectors
                        // 288..319 from EPP[5] bit 0.
                        m_EPPBitMaskTem = (byte)(128 / (ShareParameter.FlashSectorSize / 1024));
                        bitMaskModeTem = (byte)((nExtSectorIndex / m_EPPBitMaskTem) % 8);

                        if ((nExtSectorIndex >= (m_EPPBitMaskTem * 8 * (i - 4))) &&
                            (nExtSectorIndex <= ((m_EPPBitMaskTem * 8 * (i - 4 + 1)) - 1)))
                        {
                            for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                            {
                                int sectorIndex = nExtSectorMapStart + (bitMaskModeTem + ((i - 4) * 8)) * m_EPPBitMaskTem + ii;
                                if (sectorIndex < m_nSectorNums)
                                    list.Add(sectorIndex);
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // For the other series, groups in EPP[0..2] and in EPP[3] bits 0–6 return
                // m_bSectorsPerBit indexes without filtering against m_nSectorNums. The bit-7 tail
                // returns the whole range from 31 × m_bSectorsPerBit to actualItemsNum − 1.
                if (nSectorIndex < m_nSectorNums)
                {
                    //?????EPP0?p
                    if (nSectorIndex >= 0 && nSectorIndex <= ((m_EPPBitMaskTem * 8) - 1))
                    {
                        for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                            list.Add(bitMaskModeTem * m_EPPBitMaskTem + ii);
                    }
                    //?????EPP1?p
                    else if (nSectorIndex >= (m_EPPBitMaskTem * 8) && (nSectorIndex <= (m_EPPBitMaskTem * 8 * 2) - 1))
                    {
                        for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                            list.Add((bitMaskModeTem + 8) * m_EPPBitMaskTem + ii);
                    }
                    //?????EPP2?p
                    else if ((nSectorIndex >= (m_EPPBitMaskTem * 8 * 2)) && (nSectorIndex <= (m_EPPBitMaskTem * 8 * 3) - 1))
                    {
                        for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                            list.Add((bitMaskModeTem + 16) * m_EPPBitMaskTem + ii);
                    }
                    //?????EPP3???????p
                    else if ((nSectorIndex >= (m_EPPBitMaskTem * 8 * 3)) && (nSectorIndex <= (m_EPPBitMaskTem * 8 * 3) + (m_EPPBitMaskTem * 7) - 1))
                    {
                        for (int ii = 0; ii < m_EPPBitMaskTem; ii++)
                            list.Add((bitMaskModeTem + 24) * m_EPPBitMaskTem + ii);
                    }
                    //?????EPP3???????p
                    else if ((nSectorIndex >= (m_EPPBitMaskTem * 8 * 3) + (m_EPPBitMaskTem * 7)) && (nSectorIndex <= (actualItemsNum - 1)))
                    {
                        for (int ii = ((m_EPPBitMaskTem * 8 * 3) + (m_EPPBitMaskTem * 7)); ii <= (actualItemsNum - 1); ii++)
                            list.Add(ii);
                    }
                }
                else
                {
                    // For indexes past m_nSectorNums, the tail range is added when the index falls
                    // inside it, followed by every index from m_nSectorNums to actualItemsNum − 1.
                    if (nSectorIndex >= (m_EPPBitMaskTem * 8 * 3) + (m_EPPBitMaskTem * 7) && (nSectorIndex <= (actualItemsNum - 1)))
                    {
                        for (int ii = ((m_EPPBitMaskTem * 8 * 3) + (m_EPPBitMaskTem * 7)); ii <= (actualItemsNum - 1); ii++)
                            list.Add(ii);
                    }

                    for (int ii = m_nSectorNums; ii <= (actualItemsNum - 1); ii++)
                        list.Add(ii);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// ??????????Sector????и??q????????
        /// </summary>
        /// <param name="aSectorIndexs"></param>
        /// <returns></returns>
        public int[] FilterEPPSectorIndexForEraseWriteProtect(int[] aSectorIndexs)
        {
            // Converts sector indexes to protection-bit numbers (index / m_bSectorsPerBit). A
            // number is dropped only when it repeats the previous one, so sorted input yields
            // distinct numbers. For example, with 2 sectors per bit, [0, 1, 2, 5, 4] gives [0, 1,
            // 2], while [0, 4, 1] gives [0, 2, 0].
            List<int> list = new List<int>();
            byte m_EPPBitMaskTem = m_bSectorsPerBit;
            int PreEPPIndex = 0;

            PreEPPIndex = -1;

            foreach (var item in aSectorIndexs)
            {
                // Entries of 32 × 1024 or more are skipped without updating the previous-number
                // comparison.
                if (item >= 32 * 1024)
                    continue;

                var tempEPPIndex = item / m_EPPBitMaskTem;

                if (PreEPPIndex != tempEPPIndex)
                {

                    list.Add(tempEPPIndex);
                    PreEPPIndex = tempEPPIndex;
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// ??????????????в??????????????????????Ωш????????ф?
        /// </summary>
        /// <returns></returns>
        public byte[] GetElementData()
        {
            // Builds a fixed 4096-byte image in which each user system data byte is followed by
            // its bitwise complement: raw byte k sits at position 2k and its complement at 2k + 1.
            // Positions that no branch writes keep the FF 00 filler.
            byte[] EleArr = new byte[1024 * 4];

            //???????????????????????FF 00
            for (int i = 0; i < (1024 * 4); i += 2)
            {
                EleArr[i] = 0xff;
                EleArr[i + 1] = 0x00;
            }

            if (m_MCUSerials == MCUSERIALS.AT32F415 || m_MCUSerials == MCUSERIALS.AT32WB415)
            {
                EleArr[0] = FAP;
                EleArr[1] = (byte)~FAP;
                EleArr[2] = SSB;
                EleArr[3] = (byte)~SSB;
                EleArr[4] = DATA[0];
                EleArr[5] = (byte)~DATA[0];
                EleArr[6] = DATA[1];
                EleArr[7] = (byte)~DATA[1];
                EleArr[8] = EPP[0];
                EleArr[9] = (byte)~EPP[0];
                EleArr[10] = EPP[1];
                EleArr[11] = (byte)~EPP[1];
                EleArr[12] = EPP[2];
                EleArr[13] = (byte)~EPP[2];
                EleArr[14] = EPP[3];
                EleArr[15] = (byte)~EPP[3];
                // Pairs from position 16 onward carry DATA[2..505]. i = 1022 maps to DATA[2 + 503]
                // = DATA[505], so the image covers the 512-byte raw block in 1024 bytes.
                for (int i = 16; i < 1024; i += 2)
                {
                    EleArr[i] = DATA[2 + (i - 16) / 2];
                    EleArr[i + 1] = (byte)~DATA[2 + (i - 16) / 2];
                }

                return EleArr;
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F421) ||
              (m_MCUSerials == MCUSERIALS.AT32F423) ||
              (m_MCUSerials == MCUSERIALS.AT32A423) ||
              (m_MCUSerials == MCUSERIALS.AT32F425) ||
              (m_MCUSerials == MCUSERIALS.AT32L021) ||
              (m_MCUSerials == MCUSERIALS.AT32M412) || (m_MCUSerials == MCUSERIALS.AT32M416) || (m_MCUSerials == MCUSERIALS.AT32G412))
            {
                EleArr[0] = FAP;
                EleArr[1] = (byte)~FAP;
                EleArr[2] = SSB;
                EleArr[3] = (byte)~SSB;
                EleArr[4] = DATA[0];
                EleArr[5] = (byte)~DATA[0];
                EleArr[6] = DATA[1];
                EleArr[7] = (byte)~DATA[1];
                EleArr[8] = EPP[0];
                EleArr[9] = (byte)~EPP[0];
                EleArr[10] = EPP[1];
                EleArr[11] = (byte)~EPP[1];
                EleArr[12] = EPP[2];
                EleArr[13] = (byte)~EPP[2];
                EleArr[14] = EPP[3];
                EleArr[15] = (byte)~EPP[3];
                // Covers the 256-byte raw block: i = 510 maps to DATA[249].
                for (int i = 16; i < 512; i += 2)
                {
                    EleArr[i] = DATA[2 + (i - 16) / 2];
                    EleArr[i + 1] = (byte)~DATA[2 + (i - 16) / 2];
                }

                return EleArr;
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
            {
                EleArr[0] = FAP;
                EleArr[1] = (byte)~FAP;
                EleArr[2] = SSB;
                EleArr[3] = (byte)~SSB;
                EleArr[4] = SSB1;
                EleArr[5] = (byte)~SSB1;
                EleArr[6] = DATA[0];
                EleArr[7] = (byte)~DATA[0];
                EleArr[8] = EPP[0];
                EleArr[9] = (byte)~EPP[0];
                EleArr[10] = EPP[1];
                EleArr[11] = (byte)~EPP[1];
                EleArr[12] = EPP[2];
                EleArr[13] = (byte)~EPP[2];
                EleArr[14] = EPP[3];
                EleArr[15] = (byte)~EPP[3];
                for (int i = 16; i < 512; i += 2)
                {
                    // The DATA index starts at 1 because SSB1 took raw offset 2; i = 510 maps to
                    // DATA[248].
                    EleArr[i] = DATA[1 + (i - 16) / 2];
                    EleArr[i + 1] = (byte)~DATA[1 + (i - 16) / 2];
                }

                return EleArr;
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490))
            {
                // Here iSrc is the image position and iDst the DATA index, unlike their roles in
                // Set, where iSrc walks the raw block.
                int iSrc = 0;
                int iDst = 0;
                EleArr[iSrc++] = FAP;
                EleArr[iSrc++] = (byte)~FAP;
                EleArr[iSrc++] = SSB;
                EleArr[iSrc++] = (byte)~SSB;
                EleArr[iSrc++] = DATA[iDst];
                EleArr[iSrc++] = (byte)~DATA[iDst++];
                EleArr[iSrc++] = DATA[iDst];
                EleArr[iSrc++] = (byte)~DATA[iDst++];
                EleArr[iSrc++] = EPP[0];
                EleArr[iSrc++] = (byte)~EPP[0];
                EleArr[iSrc++] = EPP[1];
                EleArr[iSrc++] = (byte)~EPP[1];
                EleArr[iSrc++] = EPP[2];
                EleArr[iSrc++] = (byte)~EPP[2];
                EleArr[iSrc++] = EPP[3];
                EleArr[iSrc++] = (byte)~EPP[3];

                // Pads up to position 52 = 2 × 26, the image of the raw offsets Set skips.
                // BANK3KEY0–3 follow at raw 26–29, then the image is padded again up to 76 = 2 ×
                // 38.
                while (iSrc < 52)
                {
                    EleArr[iSrc++] = 0xff;
                    EleArr[iSrc++] = 0x00;
                }
                EleArr[iSrc++] = BANK3KEY0;
                EleArr[iSrc++] = (byte)~BANK3KEY0;
                EleArr[iSrc++] = BANK3KEY1;
                EleArr[iSrc++] = (byte)~BANK3KEY1;
                EleArr[iSrc++] = BANK3KEY2;
                EleArr[iSrc++] = (byte)~BANK3KEY2;
                EleArr[iSrc++] = BANK3KEY3;
                EleArr[iSrc++] = (byte)~BANK3KEY3;

                while (iSrc < 76)
                {
                    EleArr[iSrc++] = 0xff;
                    EleArr[iSrc++] = 0x00;
                }

                // DATA[2..219] fill positions 76–511 as 218 pairs.
                for (; iSrc < 512; iSrc += 2)
                {
                    EleArr[iSrc] = DATA[iDst];
                    EleArr[iSrc + 1] = (byte)~DATA[iDst++];
                }

                return EleArr;


            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
            {
                int iSrc = 0;
                int iDst = 0;
                EleArr[iSrc++] = FAP;
                EleArr[iSrc++] = (byte)~FAP;
                EleArr[iSrc++] = SSB;
                EleArr[iSrc++] = (byte)~SSB;
                EleArr[iSrc++] = DATA[iDst];
                EleArr[iSrc++] = (byte)~DATA[iDst++];
                EleArr[iSrc++] = DATA[iDst];
                EleArr[iSrc++] = (byte)~DATA[iDst++];
                EleArr[iSrc++] = EPP[0];
                EleArr[iSrc++] = (byte)~EPP[0];
                EleArr[iSrc++] = EPP[1];
                EleArr[iSrc++] = (byte)~EPP[1];
                EleArr[iSrc++] = EPP[2];
                EleArr[iSrc++] = (byte)~EPP[2];
                EleArr[iSrc++] = EPP[3];
                EleArr[iSrc++] = (byte)~EPP[3];

                while (iSrc < 52)
                {
                    EleArr[iSrc++] = 0xff;
                    EleArr[iSrc++] = 0x00;
                }
                EleArr[iSrc++] = BANK3KEY0;
                EleArr[iSrc++] = (byte)~BANK3KEY0;
                EleArr[iSrc++] = BANK3KEY1;
                EleArr[iSrc++] = (byte)~BANK3KEY1;
                EleArr[iSrc++] = BANK3KEY2;
                EleArr[iSrc++] = (byte)~BANK3KEY2;
                EleArr[iSrc++] = BANK3KEY3;
                EleArr[iSrc++] = (byte)~BANK3KEY3;

                while (iSrc < 76)
                {
                    EleArr[iSrc++] = 0xff;
                    EleArr[iSrc++] = 0x00;
                }

                // The boot bytes occupy raw 38–41, which are image positions 76–83, so
                // DATA[2..215] fill positions 84–511.
                EleArr[iSrc++] = BOOT_KEY1;
                EleArr[iSrc++] = (byte)~BOOT_KEY1;
                EleArr[iSrc++] = BOOT_KEY2;
                EleArr[iSrc++] = (byte)~BOOT_KEY2;
                EleArr[iSrc++] = BOOT_EN1;
                EleArr[iSrc++] = (byte)~BOOT_EN1;
                EleArr[iSrc++] = BOOT_EN2;
                EleArr[iSrc++] = (byte)~BOOT_EN2;

                for (; iSrc < 512; iSrc += 2)
                {
                    EleArr[iSrc] = DATA[iDst];
                    EleArr[iSrc + 1] = (byte)~DATA[iDst++];
                }

                return EleArr;
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437))
            {
                EleArr[0] = FAP;
                EleArr[1] = (byte)~FAP;
                EleArr[2] = SSB;
                EleArr[3] = (byte)~SSB;
                EleArr[4] = DATA[0];
                EleArr[5] = (byte)~DATA[0];
                EleArr[6] = DATA[1];
                EleArr[7] = (byte)~DATA[1];
                EleArr[8] = EPP[0];
                EleArr[9] = (byte)~EPP[0];
                EleArr[10] = EPP[1];
                EleArr[11] = (byte)~EPP[1];
                EleArr[12] = EPP[2];
                EleArr[13] = (byte)~EPP[2];
                EleArr[14] = EPP[3];
                EleArr[15] = (byte)~EPP[3];
                EleArr[16] = EOPB0;
                EleArr[17] = (byte)~EOPB0;
                EleArr[18] = RES1;
                EleArr[19] = (byte)~RES1;
                EleArr[20] = EPP[4];
                EleArr[21] = (byte)~EPP[4];
                EleArr[22] = EPP[5];
                EleArr[23] = (byte)~EPP[5];
                EleArr[24] = EPP[6];
                EleArr[25] = (byte)~EPP[6];
                EleArr[26] = EPP[7];
                EleArr[27] = (byte)~EPP[7];
                EleArr[28] = EPP[8];
                EleArr[29] = (byte)~EPP[8];
                EleArr[30] = EPP[9];
                EleArr[31] = (byte)~EPP[9];
                EleArr[32] = EPP[10];
                EleArr[33] = (byte)~EPP[10];
                EleArr[34] = EPP[11];
                EleArr[35] = (byte)~EPP[11];
                EleArr[36] = EPP[12];
                EleArr[37] = (byte)~EPP[12];
                EleArr[38] = EPP[13];
                EleArr[39] = (byte)~EPP[13];
                EleArr[40] = EPP[14];
                EleArr[41] = (byte)~EPP[14];
                EleArr[42] = EPP[15];
                EleArr[43] = (byte)~EPP[15];
                EleArr[44] = EPP[16];
                EleArr[45] = (byte)~EPP[16];
                EleArr[46] = EPP[17];
                EleArr[47] = (byte)~EPP[17];
                EleArr[48] = EPP[18];
                EleArr[49] = (byte)~EPP[18];
                EleArr[50] = EPP[19];
                EleArr[51] = (byte)~EPP[19];
                EleArr[52] = BANK3KEY0;
                EleArr[53] = (byte)~BANK3KEY0;
                EleArr[54] = BANK3KEY1;
                EleArr[55] = (byte)~BANK3KEY1;
                EleArr[56] = BANK3KEY2;
                EleArr[57] = (byte)~BANK3KEY2;
                EleArr[58] = BANK3KEY3;
                EleArr[59] = (byte)~BANK3KEY3;
                EleArr[60] = BANK3KEY4;
                EleArr[61] = (byte)~BANK3KEY4;
                EleArr[62] = BANK3KEY5;
                EleArr[63] = (byte)~BANK3KEY5;
                EleArr[64] = BANK3KEY6;
                EleArr[65] = (byte)~BANK3KEY6;
                EleArr[66] = BANK3KEY7;
                EleArr[67] = (byte)~BANK3KEY7;
                // Raw offsets 34–37 have no field, so they get the FF 00 filler explicitly.
                EleArr[68] = 0xFF;
                EleArr[69] = 0x00;
                EleArr[70] = 0xFF;
                EleArr[71] = 0x00;
                EleArr[72] = 0xFF;
                EleArr[73] = 0x00;
                EleArr[74] = 0xFF;
                EleArr[75] = 0x00;
                // With 4096-byte sectors, DATA[2..2011] fill the image to its end: i = 4094 maps
                // to DATA[2 + 2009] = DATA[2011]. Otherwise the copy stops at 512, with i = 510
                // mapping to DATA[219].
                if (ShareParameter.FlashSectorSize == 4096)
                {
                    //??Flash??4096???F435?F437??????д??
                    for (int i = 76; i < (1024 * 4); i += 2)
                    {
                        EleArr[i] = DATA[2 + (i - 76) / 2];
                        EleArr[i + 1] = (byte)~DATA[2 + (i - 76) / 2];
                    }
                }
                else
                {
                    for (int i = 76; i < 512; i += 2)
                    {
                        EleArr[i] = DATA[2 + (i - 76) / 2];
                        EleArr[i + 1] = (byte)~DATA[2 + (i - 76) / 2];
                    }
                }

                return EleArr;
            }
            else
            {
                // Fallback: the 24 raw bytes become 48 image bytes in the same order that
                // GetUserSystemDataArrays uses.
                EleArr[0] = FAP;
                EleArr[1] = (byte)~FAP;
                EleArr[2] = SSB;
                EleArr[3] = (byte)~SSB;
                EleArr[4] = DATA[0];
                EleArr[5] = (byte)~DATA[0];
                EleArr[6] = DATA[1];
                EleArr[7] = (byte)~DATA[1];
                EleArr[8] = EPP[0];
                EleArr[9] = (byte)~EPP[0];
                EleArr[10] = EPP[1];
                EleArr[11] = (byte)~EPP[1];
                EleArr[12] = EPP[2];
                EleArr[13] = (byte)~EPP[2];
                EleArr[14] = EPP[3];
                EleArr[15] = (byte)~EPP[3];
                EleArr[16] = EOPB0;
                EleArr[17] = (byte)~EOPB0;
                EleArr[18] = RES1;
                EleArr[19] = (byte)~RES1;
                EleArr[20] = DATA[2];
                EleArr[21] = (byte)~DATA[2];
                EleArr[22] = DATA[3];
                EleArr[23] = (byte)~DATA[3];
                EleArr[24] = DATA[4];
                EleArr[25] = (byte)~DATA[4];
                EleArr[26] = DATA[5];
                EleArr[27] = (byte)~DATA[5];
                EleArr[28] = DATA[6];
                EleArr[29] = (byte)~DATA[6];
                EleArr[30] = DATA[7];
                EleArr[31] = (byte)~DATA[7];
                EleArr[32] = BANK3KEY0;
                EleArr[33] = (byte)~BANK3KEY0;
                EleArr[34] = BANK3KEY1;
                EleArr[35] = (byte)~BANK3KEY1;
                EleArr[36] = BANK3KEY2;
                EleArr[37] = (byte)~BANK3KEY2;
                EleArr[38] = BANK3KEY3;
                EleArr[39] = (byte)~BANK3KEY3;
                EleArr[40] = BANK3KEY4;
                EleArr[41] = (byte)~BANK3KEY4;
                EleArr[42] = BANK3KEY5;
                EleArr[43] = (byte)~BANK3KEY5;
                EleArr[44] = BANK3KEY6;
                EleArr[45] = (byte)~BANK3KEY6;
                EleArr[46] = BANK3KEY7;
                EleArr[47] = (byte)~BANK3KEY7;

                return EleArr;
            }
        }

        /// <summary>
        /// ??????????????????в???????USER SYSTEM DATA????????????????????????????????????????????????????????????С??512??
        /// </summary>
        /// <returns></returns>
        public byte[] GetUserSystemDataArrays()
        {
            // The inverse of Set: rebuilds the raw block in the series layout, with the length
            // GetUserSystemDataLength gives for the series, so the result can be passed back to
            // Set.
            byte[] EleArr;

            if ((m_MCUSerials == MCUSERIALS.AT32F415) || (m_MCUSerials == MCUSERIALS.AT32WB415))
            {
                EleArr = new Byte[512];
                EleArr[0] = FAP;
                EleArr[1] = SSB;
                EleArr[2] = DATA[0];
                EleArr[3] = DATA[1];
                EleArr[4] = EPP[0];
                EleArr[5] = EPP[1];
                EleArr[6] = EPP[2];
                EleArr[7] = EPP[3];
                for (int i = 8; i < EleArr.Length; i++)
                {
                    EleArr[i] = DATA[2 + (i - 8)];
                }

                return EleArr;
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F421) ||
                (m_MCUSerials == MCUSERIALS.AT32F425) ||
                (m_MCUSerials == MCUSERIALS.AT32F423) ||
                (m_MCUSerials == MCUSERIALS.AT32A423) ||
                (m_MCUSerials == MCUSERIALS.AT32L021) ||
                (m_MCUSerials == MCUSERIALS.AT32M412) ||
                (m_MCUSerials == MCUSERIALS.AT32M416) ||
                (m_MCUSerials == MCUSERIALS.AT32G412))
            {
                EleArr = new Byte[256];
                EleArr[0] = FAP;
                EleArr[1] = SSB;
                EleArr[2] = DATA[0];
                EleArr[3] = DATA[1];
                EleArr[4] = EPP[0];
                EleArr[5] = EPP[1];
                EleArr[6] = EPP[2];
                EleArr[7] = EPP[3];
                for (int i = 8; i < EleArr.Length; i++)
                {
                    EleArr[i] = DATA[2 + (i - 8)];
                }

                return EleArr;
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F405) || (m_MCUSerials == MCUSERIALS.AT32F402) || (m_MCUSerials == MCUSERIALS.AT32F490))
            {
                EleArr = new Byte[256];
                int iSrc = 0;
                int iDst = 0;
                EleArr[iSrc++] = FAP;
                EleArr[iSrc++] = SSB;
                EleArr[iSrc++] = DATA[iDst++];
                EleArr[iSrc++] = DATA[iDst++];
                EleArr[iSrc++] = EPP[0];
                EleArr[iSrc++] = EPP[1];
                EleArr[iSrc++] = EPP[2];
                EleArr[iSrc++] = EPP[3];
                // Raw offsets 8–25 and 30–37 are written as 0xFF, because Set does not keep their
                // values.
                while (iSrc < 26)
                {
                    EleArr[iSrc++] = 0xff;
                }
                EleArr[iSrc++] = BANK3KEY0;
                EleArr[iSrc++] = BANK3KEY1;
                EleArr[iSrc++] = BANK3KEY2;
                EleArr[iSrc++] = BANK3KEY3;
                while (iSrc < 38)//BANK3KEY????0xff
                {
                    EleArr[iSrc++] = 0xff;
                }
                for (; iSrc < 256; iSrc++)
                {
                    EleArr[iSrc] = DATA[iDst++];
                }
                return EleArr;
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F455) || (m_MCUSerials == MCUSERIALS.AT32F456) || (m_MCUSerials == MCUSERIALS.AT32F457))
            {
                EleArr = new Byte[256];
                int iSrc = 0;
                int iDst = 0;
                EleArr[iSrc++] = FAP;
                EleArr[iSrc++] = SSB;
                EleArr[iSrc++] = DATA[iDst++];
                EleArr[iSrc++] = DATA[iDst++];
                EleArr[iSrc++] = EPP[0];
                EleArr[iSrc++] = EPP[1];
                EleArr[iSrc++] = EPP[2];
                EleArr[iSrc++] = EPP[3];
                while (iSrc < 26)
                {
                    EleArr[iSrc++] = 0xff;
                }
                EleArr[iSrc++] = BANK3KEY0;
                EleArr[iSrc++] = BANK3KEY1;
                EleArr[iSrc++] = BANK3KEY2;
                EleArr[iSrc++] = BANK3KEY3;
                while (iSrc < 38)//BANK3KEY????0xff
                {
                    EleArr[iSrc++] = 0xff;
                }
                EleArr[iSrc++] = BOOT_KEY1;
                EleArr[iSrc++] = BOOT_KEY2;
                EleArr[iSrc++] = BOOT_EN1;
                EleArr[iSrc++] = BOOT_EN2;
                for (; iSrc < 256; iSrc++)
                {
                    EleArr[iSrc] = DATA[iDst++];
                }
                return EleArr;
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F435) || (m_MCUSerials == MCUSERIALS.AT32F437))
            {
                // The buffer is prefilled with 0xFF, which leaves raw 34–37 at 0xFF because the
                // DATA copy starts at ii + 4 = 38.
                if (ShareParameter.FlashSectorSize == 4096)
                {
                    EleArr = new Byte[2048];
                    //IAP??????д??IAP?????FLASH????FF
                    for (int i = 0; i < 2048; i++)
                        EleArr[i] = 0xFF;
                }
                else
                {
                    EleArr = new Byte[256];
                    //IAP??????д??IAP?????FLASH????FF
                    for (int i = 0; i < 256; i++)
                        EleArr[i] = 0xFF;
                }

                int ii = 0;
                EleArr[ii++] = FAP;
                EleArr[ii++] = SSB;
                EleArr[ii++] = DATA[0];
                EleArr[ii++] = DATA[1];
                EleArr[ii++] = EPP[0];
                EleArr[ii++] = EPP[1];
                EleArr[ii++] = EPP[2];
                EleArr[ii++] = EPP[3];
                EleArr[ii++] = EOPB0;
                EleArr[ii++] = RES1;
                EleArr[ii++] = EPP[4];
                EleArr[ii++] = EPP[5];
                EleArr[ii++] = EPP[6];
                EleArr[ii++] = EPP[7];
                EleArr[ii++] = EPP[8];
                EleArr[ii++] = EPP[9];
                EleArr[ii++] = EPP[10];
                EleArr[ii++] = EPP[11];
                EleArr[ii++] = EPP[12];
                EleArr[ii++] = EPP[13];
                EleArr[ii++] = EPP[14];
                EleArr[ii++] = EPP[15];
                EleArr[ii++] = EPP[16];
                EleArr[ii++] = EPP[17];
                EleArr[ii++] = EPP[18];
                EleArr[ii++] = EPP[19];
                EleArr[ii++] = BANK3KEY0;
                EleArr[ii++] = BANK3KEY1;
                EleArr[ii++] = BANK3KEY2;
                EleArr[ii++] = BANK3KEY3;
                EleArr[ii++] = BANK3KEY4;
                EleArr[ii++] = BANK3KEY5;
                EleArr[ii++] = BANK3KEY6;
                EleArr[ii++] = BANK3KEY7;

                // Positions from 38 to the end map to DATA[2..]. For example, with 256 bytes, i =
                // 255 reads DATA[219], and with 2048 bytes, i = 2047 reads DATA[2011].
                for (int i = (ii + 4); i < EleArr.Length; i++)
                {
                    EleArr[i] = DATA[2 + (i - (ii + 4))];
                }
                return EleArr;
            }
            else if ((m_MCUSerials == MCUSERIALS.AT32F422) || (m_MCUSerials == MCUSERIALS.AT32F426))
            {
                EleArr = new Byte[256];
                EleArr[0] = FAP;
                EleArr[1] = SSB;
                EleArr[2] = SSB1;
                EleArr[3] = DATA[0];
                EleArr[4] = EPP[0];
                EleArr[5] = EPP[1];
                EleArr[6] = EPP[2];
                EleArr[7] = EPP[3];
                for (int i = 8; i < EleArr.Length; i++)
                {
                    // i = 255 reads DATA[248], the last DATA byte of this layout, because DATA[0]
                    // already went to raw offset 3.
                    EleArr[i] = DATA[1 + (i - 8)];
                }

                return EleArr;
            }
            else
            {
                EleArr = new Byte[24];
                EleArr[0] = FAP;
                EleArr[1] = SSB;
                EleArr[2] = DATA[0];
                EleArr[3] = DATA[1];
                EleArr[4] = EPP[0];
                EleArr[5] = EPP[1];
                EleArr[6] = EPP[2];
                EleArr[7] = EPP[3];
                EleArr[8] = EOPB0;
                EleArr[9] = RES1;
                EleArr[10] = DATA[2];
                EleArr[11] = DATA[3];
                EleArr[12] = DATA[4];
                EleArr[13] = DATA[5];
                EleArr[14] = DATA[6];
                EleArr[15] = DATA[7];
                EleArr[16] = BANK3KEY0;
                EleArr[17] = BANK3KEY1;
                EleArr[18] = BANK3KEY2;
                EleArr[19] = BANK3KEY3;
                EleArr[20] = BANK3KEY4;
                EleArr[21] = BANK3KEY5;
                EleArr[22] = BANK3KEY6;
                EleArr[23] = BANK3KEY7;
                return EleArr;
            }

        }

        #region ???????????????

        /// <summary>
        /// ?????????????У????????????????HEX??????????????????HEX????????????д?
        /// </summary>
        /// <param name="UserSystemData">?????????????е??????</param>
        public static bool ReadUserSystemDataFromFile(string filePath, byte[] UserSystemData)
        {
            //???????????????
            if (String.IsNullOrEmpty(filePath))
                return false;

            if (UserSystemData == null)
                return false;

            //??????????????????
            if (!File.Exists(filePath))
            {
                return false;
            }
            else
            {
                // Any exception inside the try, such as a substring taken from a line that is too
                // short, turns into a false result. The caller's buffer is set to 0xFF first, so
                // bytes the file does not reach keep that value, even on failure.
                try
                {
                    //???????
                    for (int i = 0; i < UserSystemData.Length; i++)
                        UserSystemData[i] = 0xFF;

                    byte[] FileContentForRead = null;

                    int indexMem = 0;

                    // The file type is chosen by the last three characters of the path, compared
                    // case-insensitively to HEX; any other path is read as a binary file.
                    if (filePath.Substring(filePath.Length - 3, 3).ToUpper() == "HEX")
                    {
                        string[] hexFileArr = File.ReadAllLines(filePath);

                        //HEX???????
                        if ((hexFileArr == null) || (hexFileArr.Length == 0))
                        {
                            return false;
                        }

                        int indexHex = 0;
                        int baseAddress = 0;
                        System.Collections.Generic.List<Byte> ListStr = new System.Collections.Generic.List<Byte>();   //???????

                        //??HEX???????
                        for (int i = 0; i < hexFileArr.Length; i++)
                        {
                            //??????
                            if (String.IsNullOrEmpty(hexFileArr[i]))
                                continue;

                            //??????
                            if (hexFileArr[i].Substring(7, 2) == "04")
                            {
                                //?????????

                                int tempBaseAddress = ShareParameter.StringToInt32(hexFileArr[i].Substring(9, 4), 16);
                                baseAddress = Convert.ToInt32((tempBaseAddress) * Math.Pow(2, 16));

                                for (int memi = i + 1; memi < hexFileArr.Length; memi++)
                                {
                                    if (String.IsNullOrEmpty(hexFileArr[memi]))
                                        continue;

                                    if (hexFileArr[memi].Substring(7, 2) == "00")
                                    {
                                        indexHex = ShareParameter.StringToInt32(hexFileArr[memi].Substring(3, 4), 16);

                                        break;
                                    }
                                }

                            }
                            //???????
                            else if (hexFileArr[i].Substring(7, 2) == "01")
                            {
                                // An end-of-file record (type 01) stops parsing, so lines after it
                                // are ignored.
                                break;
                            }
                            //??????????
                            else if (hexFileArr[i].Substring(7, 2) == "00")
                            {
                                // For a data record, the text after ':' consists of two length
                                // characters, four address characters, two type characters, the
                                // data and two trailing checksum characters. Only the data is
                                // kept, and its count of character pairs must equal the declared
                                // length.
                                string[] hexFileSplit = Regex.Split(hexFileArr[i], ":");           //????????м???
                                string str = hexFileSplit[1];                                     //?????????????
                                string strLenth = str.Substring(0, 2);                             //??????????????
                                string strData = str.Substring(8, str.Length - 2 - 8);            //???????????????
                                int num = ShareParameter.IntParse(strLenth, NumberStyles.HexNumber);

                                var chechDatas = new System.Collections.ArrayList();

                                chechDatas = ShareParameter.SplitLength(strData, 2);

                                // A length mismatch fails the whole read, after the buffer has
                                // already been filled with 0xFF.
                                if (chechDatas.Count != num)
                                {
                                    return false;
                                }

                                //??????????????
                                for (int j = 0; j < chechDatas.Count; j++)
                                {
                                    //??????????
                                    ListStr.Add(Convert.ToByte(chechDatas[j].ToString(), 16));
                                    // Bytes are appended in file order, so the record addresses do
                                    // not affect where a byte lands.
                                    indexMem++;
                                }
                            }


                        }
                        // At most 4096 data bytes are accepted. Only even positions are kept,
                        // which matches the value-then-complement pairs of GetElementData. For
                        // example, 512 data bytes into a 256-byte buffer fill all 256, while 100
                        // data bytes fill the first 50 and leave the rest at 0xFF.
                        if (indexMem <= 4096)
                        {
                            FileContentForRead = ListStr.ToArray();

                            int count = 0;

                            // count is capped at twice the buffer length; for example, 4096 bytes
                            // into a 256-byte buffer give count 512, which fills 256 entries.
                            if (UserSystemData.Length < (indexMem / 2))
                            {
                                count = UserSystemData.Length * 2;
                            }
                            else
                                count = indexMem;

                            for (int i = 0; i < count / 2; i++)
                            {
                                UserSystemData[i] = (byte)FileContentForRead[i * 2];
                            }

                            return true;
                        }

                        return false;
                    }

                    //???????BIN?????????
                    FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    // Binary path: files over 4096 bytes are rejected. The same even-position rule
                    // applies, with each odd-position byte read and discarded.
                    BinaryReader binReader = new BinaryReader(fs);
                    int FileLength = (int)fs.Length;                    //????bin????????

                    if (FileLength > 4096)
                    {
                        binReader.Close();
                        fs.Close();
                        return false;
                    }

                    int count1 = 0;

                    if (UserSystemData.Length < (FileLength / 2))
                    {
                        count1 = UserSystemData.Length * 2;
                    }
                    else
                        count1 = FileLength;

                    for (int i = 0; i < count1; i++)
                    {
                        if (i % 2 == 0)
                            UserSystemData[((int)(i / 2))] = (byte)binReader.ReadByte();
                        else
                            binReader.ReadByte();
                    }

                    binReader.Close();
                    fs.Close();
                }
                catch
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// ?????????????У????????????????????????????????
        /// </summary>
        /// <param name="tempUserSystemData">????????????е??????</param>
        public static bool SaveUserSystemDataToFile(string filePath, byte[] tempUserSystemData)
        {
            //???????????????
            if (String.IsNullOrEmpty(filePath))
                return false;

            // Writes the buffer exactly as given, replacing any existing file; unlike the reader,
            // I/O exceptions are not caught here. Because the reader keeps only even positions,
            // reading the file back restores the values only when the buffer alternated them with
            // filler bytes, as the output of GetElementData does.
            if (tempUserSystemData == null)
                return false;

            byte checkSum = 0;                               //????????????????У????
            string strLineToFile = string.Empty;                       //??????????????

            string strHexFileContent = string.Empty;                   //????????HEX??????


            //??????????HEX??????????HEX???????????HEX??????????BIN???????
            if (filePath.Substring(filePath.Length - 3, 3).ToUpper() == "HEX")
            {
                FileStream fs = new FileStream(filePath, FileMode.Create);
                StreamWriter sw = new StreamWriter(fs);

                // Two fixed address records are written before the data records.
                strHexFileContent += ":020000040000FA\r\n";              //??λ?????????ж???????
                strHexFileContent += ":020000020000FC\r\n";              //??λ?????????ж???????

                ushort ExtendSegmentAddress = 0;     //????????ж????????

                for (int i = 0; i < tempUserSystemData.Length; i++)
                {
                    //??HEX????????????У???
                    if (i % 16 == 0)
                    {
                        // Each 16-byte group becomes one type-00 record: ':10', a four-digit
                        // address, '00', 32 hex digits and a checksum. The checksum accumulates
                        // the count, both address bytes and each data byte.
                        checkSum = 0;
                        strLineToFile = string.Empty;

                        strLineToFile = ":10" + (ExtendSegmentAddress).ToString("X4") + "00";

                        checkSum += 0x10;
                        checkSum += (byte)(ExtendSegmentAddress & 0xFF);
                        checkSum += (byte)((ExtendSegmentAddress >> 8) & 0xFF);
                    }

                    strLineToFile += tempUserSystemData[i].ToString("X2");

                    checkSum += tempUserSystemData[i];

                    // A record is appended when its 16th byte arrives, so buffer lengths that are
                    // multiples of 16, such as 256 or 4096, fill whole records.
                    if ((i + 1) % 16 == 0)
                    {
                        // The checksum is the low byte of 0x100 minus the sum, the two's
                        // complement of the sum. For example, a sum of 0x35 gives 0xCB, and a sum
                        // of 0 gives 0x100, whose last two hex digits are 00.
                        strLineToFile += (((0x100) - checkSum)).ToString("X8").Substring(6, 2);

                        strLineToFile += "\r\n";

                        strHexFileContent += strLineToFile;

                        ExtendSegmentAddress += 16;
                    }
                }

                // End-of-file record, written without a trailing line break.
                strHexFileContent += ":00000001FF";

                //??????
                sw.Write(strHexFileContent);

                sw.Flush();
                sw.Close();
                fs.Close();
            }
            else                //BIN????
            {
                FileStream fs = new FileStream(filePath, FileMode.Create);
                BinaryWriter bin = new BinaryWriter(fs);

                for (int i = 0; i < tempUserSystemData.Length; i++)
                {
                    // Each byte is written unchanged, because converting it to a hex string and
                    // back yields the same value.
                    bin.Write(Convert.ToByte(tempUserSystemData[i].ToString("X2"), 16));
                }

                bin.Close();
                fs.Close();
            }

            return true;
        }

        /// <summary>
        /// ???????????????С
        /// </summary>
        /// <param name="MCUType">MCU?????????.</param>
        public static int GetUserSystemDataLength(MCUSERIALS MCUType)
        {
            // Raw user system data length per series, matching the buffer length Set requires and
            // GetUserSystemDataArrays returns. Unknown series fall back to 24, the length of the
            // fallback layout.
            int userDataLength = 0;
            switch (MCUType)
            {
                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                case MCUSERIALS.AT32F413:
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32A403A:
                    userDataLength = 24;
                    break;
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32WB415:
                    userDataLength = 512;
                    break;
                case MCUSERIALS.AT32F421:
                    userDataLength = 256;
                    break;
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    // Depends on the current FlashSectorSize, like the constructor does.
                    if (ShareParameter.FlashSectorSize == 4096)
                        userDataLength = 2048;
                    else
                        userDataLength = 256;
                    break;
                case MCUSERIALS.AT32F425:
                    userDataLength = 256;
                    break;
                case MCUSERIALS.AT32L021:
                    userDataLength = 256;
                    break;
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32A423:
                    userDataLength = 256;
                    break;
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F490:
                    userDataLength = 256;
                    break;
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                    userDataLength = 256;
                    break;
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                    userDataLength = 256;
                    break;
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    userDataLength = 256;
                    break;
                default:
                    userDataLength = 24;
                    break;
            }
            return userDataLength;
        }

        /// <summary>
        /// ???????????ж????????????DATA???????
        /// </summary>
        /// <param name="MCUType"></param>
        /// <returns></returns>
        public static int GetUserSystemData_UserDataLength(MCUSERIALS MCUType)
        {
            // DATA length per series, the same values the constructor allocates. It equals the raw
            // length minus the bytes taken by the header, keys and skipped offsets; for example,
            // 256 − 36 = 220 for AT32F405.
            int userDataLength = 0;
            if ((MCUType == MCUSERIALS.AT32F415) || (MCUType == MCUSERIALS.AT32WB415))
            {
                userDataLength = 506;
            }
            else if (MCUType == MCUSERIALS.AT32F421)
            {
                userDataLength = 250;
            }
            else if (MCUType == MCUSERIALS.AT32F425)
            {
                userDataLength = 250;
            }
            else if (MCUType == MCUSERIALS.AT32L021)
            {
                userDataLength = 250;
            }
            else if ((MCUType == MCUSERIALS.AT32F435) || (MCUType == MCUSERIALS.AT32F437))
            {
                if (ShareParameter.FlashSectorSize == 4096)
                    userDataLength = 2012;
                else
                    userDataLength = 220;
            }
            else if ((MCUType == MCUSERIALS.AT32F423) || (MCUType == MCUSERIALS.AT32A423))
            {
                userDataLength = 250;
            }
            else if ((MCUType == MCUSERIALS.AT32F405) || (MCUType == MCUSERIALS.AT32F402) || (MCUType == MCUSERIALS.AT32F490))
            {
                userDataLength = 220;
            }
            else if ((MCUType == MCUSERIALS.AT32F455) || (MCUType == MCUSERIALS.AT32F456) || (MCUType == MCUSERIALS.AT32F457))
            {
                userDataLength = 216;
            }
            else if ((MCUType == MCUSERIALS.AT32M412) || (MCUType == MCUSERIALS.AT32M416) || (MCUType == MCUSERIALS.AT32G412))
            {
                userDataLength = 250;
            }
            else if ((MCUType == MCUSERIALS.AT32F422) || (MCUType == MCUSERIALS.AT32F426))
            {
                userDataLength = 249;
            }
            else
            {
                userDataLength = 8;
            }

            return userDataLength;
        }

        /// <summary>
        /// 获取User system data中用户可输入的字节数组
        /// </summary>
        /// <param name="MCUType"></param>
        /// <returns></returns>
        public static byte[] GetUserSystemData_UserDataTmpBuffer(MCUSERIALS MCUType)
        {
            // Allocates a buffer of the series' DATA length and fills it with 0xFF. Its length
            // satisfies the length check in SetData for the same series.
            byte[] userDataTmp = null;
            if ((MCUType == MCUSERIALS.AT32F415) || (MCUType == MCUSERIALS.AT32WB415))
            {
                userDataTmp = new byte[506];
            }
            else if (MCUType == MCUSERIALS.AT32F421)
            {
                userDataTmp = new byte[250];
            }
            else if (MCUType == MCUSERIALS.AT32F425)
            {
                userDataTmp = new byte[250];
            }
            else if (MCUType == MCUSERIALS.AT32L021)
            {
                userDataTmp = new byte[250];
            }
            else if ((MCUType == MCUSERIALS.AT32F435) || (MCUType == MCUSERIALS.AT32F437))
            {
                if (ShareParameter.FlashSectorSize == 4096)
                    userDataTmp = new byte[2012];
                else
                    userDataTmp = new byte[220];
            }
            else if ((MCUType == MCUSERIALS.AT32F423) || (MCUType == MCUSERIALS.AT32A423))
            {
                userDataTmp = new byte[250];
            }
            else if ((MCUType == MCUSERIALS.AT32F405) || (MCUType == MCUSERIALS.AT32F402) || (MCUType == MCUSERIALS.AT32F490))
            {
                userDataTmp = new byte[220];
            }
            else if ((MCUType == MCUSERIALS.AT32F455) || (MCUType == MCUSERIALS.AT32F456) || (MCUType == MCUSERIALS.AT32F457))
            {
                userDataTmp = new byte[216];
            }
            else if ((MCUType == MCUSERIALS.AT32M412) || (MCUType == MCUSERIALS.AT32M416) || (MCUType == MCUSERIALS.AT32G412))
            {
                userDataTmp = new byte[250];
            }
            else if ((MCUType == MCUSERIALS.AT32F422) || (MCUType == MCUSERIALS.AT32F426))
            {
                userDataTmp = new byte[249];
            }
            else
            {
                userDataTmp = new byte[8];
            }

            for (int i = 0; i < userDataTmp.Length; i++)
            {
                userDataTmp[i] = 0xFF;
            }

            return userDataTmp;
        }

        #endregion
    }
}
