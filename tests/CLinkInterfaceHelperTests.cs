/*
 * Checks the CLinkInterface helpers that need no probe: the byte-wise CRC, the word-wise flash
 * CRC, bit reversal, building a sector image from a loaded file, and the checksum and grid view of
 * memory. Several tests write static ShareParameter settings such as FlashSectorSize and
 * AT32DeviceSerial, so each test sets what it relies on itself instead of depending on the order
 * the tests run in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// CLinkInterface members that compute without a probe.
    /// </summary>
    public class CLinkInterfaceHelperTests
    {
        private readonly CLinkInterface m_link = new CLinkInterface();

        /// <summary>
        /// Builds a file with one part whose end address is inclusive. For example, 0x600 bytes at
        /// 0x08000300 end at 0x080008FF.
        /// </summary>
        private static FileInfo FileWithPart(uint address, byte[] data)
        {
            HEXFILEPARTINFO part = new HEXFILEPARTINFO { PartStartAddress = address, PartSize = data.Length, PartEndAddress = address + (uint)data.Length - 1 };
            Array.Copy(data, part.pData, data.Length);
            return new FileInfo { FilePath = "app.hex", LoadFileType = "app.hex", partInfo = new List<HEXFILEPARTINFO> { part }, FileSize = data.Length };
        }

        /// <summary>
        /// Gives a deterministic pattern in which byte i is seed + 13 * i, truncated to 8 bits. For
        /// example, Bytes(3, 1) gives 01 0E 1B.
        /// </summary>
        private static byte[] Bytes(int count, int seed)
        {
            return Enumerable.Range(0, count).Select(i => (byte)(seed + i * 13)).ToArray();
        }

        [Fact]
        public void ByteWiseCrcMatchesTheCrc32Mpeg2CheckValue()
        {
            uint crc = 0xFFFFFFFF;
            m_link.GetCRCCode(Encoding.ASCII.GetBytes("123456789"), 9, ref crc);

            // 0x0376E6E7 is the standard CRC-32/MPEG-2 check value for "123456789", which uses no
            // final XOR.
            Assert.Equal(0x0376E6E7u, crc);
        }

        [Fact]
        public void ByteWiseCrcContinuesFromTheCallersValueAndStopsAtLength()
        {
            // Feeding 10 bytes and then the next 20 must match one pass over 30 bytes. This shows
            // that the length argument, not the array length, bounds the input, and that the
            // running value carries over between calls.
            byte[] data = Bytes(40, 5);
            uint whole = 0xFFFFFFFF, split = 0xFFFFFFFF;
            m_link.GetCRCCode(data, 30, ref whole);
            m_link.GetCRCCode(data, 10, ref split);
            m_link.GetCRCCode(data.Skip(10).ToArray(), 20, ref split);

            Assert.Equal(whole, split);
        }

        [Fact]
        public void FlashCrcFeedsLittleEndianWordsLikeTheTargetsCrcUnit()
        {
            // The documented example of the CRC unit: one word 0x12345678 gives 0xDF8A8A2B.
            Assert.Equal(0xDF8A8A2Bu, m_link.GetLoadFileCRCCode_413(new byte[] { 0x78, 0x56, 0x34, 0x12 }, 4));
        }

        [Fact]
        public void HigBitToLowBitReversesAllThirtyTwoBits()
        {
            Assert.Equal(0x80000000u, m_link.HigBitToLowBit(1));
            // 0x12345678 is 0001 0010 ... 0111 1000 in binary; read backwards it is 0001 1110 ...
            // 0100 1000, which is 0x1E6A2C48.
            Assert.Equal(0x1E6A2C48u, m_link.HigBitToLowBit(0x12345678));
        }

        [Fact]
        public void SectorImageHoldsFileBytesOverErasedFlash()
        {
            // The span 0x08000300..0x080008FF touches 0x400-byte sectors 0, 1 and 2. Sector 0
            // holds 0x300 bytes of 0xFF, then the first 0x100 data bytes. Sector 2 holds data from
            // offset 0x500, then 0xFF.
            ShareParameter.FlashSectorSize = 0x400;
            byte[] data = Bytes(0x600, 1);
            FileInfo file = FileWithPart(0x08000300, data);
            int[] sectors = ShareParameter.GetNecessarySectorIndex(file, 0x400, 0, 0);

            byte[] first, last;
            int size;
            Assert.Equal(new[] { 0, 1, 2 }, sectors);
            Assert.True(m_link.GetNecessarySectorData(file, 0, out first, out size));
            Assert.Equal(0x400, size);
            Assert.All(first.Take(0x300), b => Assert.Equal(0xFF, b));
            Assert.Equal(data.Take(0x100), first.Skip(0x300));
            Assert.True(m_link.GetNecessarySectorData(file, 2, out last, out size));
            Assert.Equal(data.Skip(0x500), last.Take(0x100));
            Assert.All(last.Skip(0x100), b => Assert.Equal(0xFF, b));
        }

        [Fact]
        public void SectorWithoutFileDataIsRefused()
        {
            ShareParameter.FlashSectorSize = 0x400;
            byte[] image;
            int size;

            // Sector 5 starts at 0x08001400, far past the 16 bytes at 0x08000000.
            Assert.False(m_link.GetNecessarySectorData(FileWithPart(0x08000000, Bytes(16, 1)), 5, out image, out size));
        }

        [Fact]
        public void SpimAndSystemMemorySectorsUseTheirOwnBaseAndSize()
        {
            ShareParameter.FlashSectorSize = 0x400;
            ShareParameter.AT32DeviceSerial = MCUSERIALS.AT32F415;
            byte[] image;
            int size;

            // The 0x8001 and 0x4001 indexes select the external (SPIM) and system-memory areas.
            // Each file part starts its sector, so the image begins with the file's bytes.
            Assert.True(m_link.GetNecessarySectorData(FileWithPart(0x08401000, Bytes(8, 3)), 0x8001, out image, out size));
            Assert.Equal(4096, size);
            Assert.Equal(Bytes(8, 3), image.Take(8));
            Assert.True(m_link.GetNecessarySectorData(FileWithPart(0x1FFFB000, Bytes(8, 4)), 0x4001, out image, out size));
            Assert.Equal(0x400, size);
            Assert.Equal(Bytes(8, 4), image.Take(8));
        }

        [Fact]
        public void CheckSumCoversOnlyTheGivenSize()
        {
            // Only the first 3 bytes count: 0xFF + 0x01 + 0x10 = 0x110, leaving out 0x77.
            m_link.MemoryUpdateCheckSum("08000000", 3, new byte[] { 0xFF, 0x01, 0x10, 0x77 });

            Assert.Equal(0x110, ShareParameter.Memorychecksum);
        }

        [Fact]
        public void GridShowsLittleEndianWordsAndAShortLastRow()
        {
            byte[] data = Bytes(20, 0x30);
            int checksum;

            // 20 bytes at four 4-byte words per row give two rows. The second row, at 0x08000110,
            // holds one word, so its "4" column is empty. Each cell shows its word most
            // significant byte first, and the checksum is the plain byte sum.
            DataTable table = m_link.MemoryUpdateGridViewAndCheckSum("08000100", 20, 32, out checksum, data);

            Assert.Equal(new[] { "Address", "0", "4", "8", "C", "ASCII" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("0x08000100", table.Rows[0][0]);
            Assert.Equal(string.Concat(data.Take(4).Reverse().Select(b => b.ToString("X2"))), table.Rows[0][1]);
            Assert.Equal("0x08000110", table.Rows[1][0]);
            Assert.Equal(string.Empty, table.Rows[1][2]);
            Assert.Equal(data.Sum(b => b), checksum);
        }
    }
}
