/*
 * Writes small Intel HEX, S-record and binary files into a fresh temporary folder and opens them
 * with FileOperation.OpenFile. The tests check how the data is split into parts, the part and file
 * checksums, the sizes and the error codes. The assembly attribute turns off parallel runs for all
 * the tests, because they share ShareParameter statics, the probe library and the
 * ATLINK_STUB_SERIES variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MivoNia.Tests
{
    /// <summary>
    /// xUnit creates an instance per test, so each test gets its own folder, and Dispose deletes it
    /// recursively.
    /// </summary>
    public class FileOperationTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "mivonia_file_" + Guid.NewGuid().ToString("N"));

        public FileOperationTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        // The parsers take the file type from the text after the last backslash, as on Windows.
        private string PathOf(string name)
        {
            return m_dir + "\\" + name;
        }

        private static string HexRecord(int type, int address, params byte[] data)
        {
            // Builds an Intel HEX line: length, 16-bit address (high byte first), type, data, then
            // a checksum that makes all bytes sum to 0 mod 256. For example, HexRecord(1, 0) gives
            // ":00000001FF". When the sum is already a multiple of 256, 0x100 casts to a checksum
            // of 0.
            List<byte> rec = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type };
            rec.AddRange(data);
            byte sum = (byte)(0x100 - rec.Sum(b => b) % 0x100);
            return ":" + string.Concat(rec.Select(b => b.ToString("X2"))) + sum.ToString("X2");
        }

        private static byte[] Bytes(int count, int seed)
        {
            // Byte values follow seed + 7 * i, truncated to 8 bits.
            return Enumerable.Range(0, count).Select(i => (byte)(seed + i * 7)).ToArray();
        }

        private FileInfo Open(string name, string[] lines, uint startAddress = 0)
        {
            File.WriteAllLines(PathOf(name), lines);
            return new FileInfo { FilePath = PathOf(name), StartAddress = startAddress };
        }

        [Fact]
        public void HexFileSplitsIntoPartsAtAddressGaps()
        {
            // A type-4 record of 0x0800 sets the upper address half to 0x08000000. Data a at
            // 0x0000 and b at 0x0010 are contiguous and form one 32-byte part ending at
            // 0x0800001F, while c at 0x0100 opens a second part. FileSize is 16 + 16 + 4 = 36, and
            // StartAddress changes from 0 to 0x08000000.
            byte[] a = Bytes(16, 1), b = Bytes(16, 50), c = Bytes(4, 200);
            FileInfo file = Open("app.hex", new[] {
                HexRecord(4, 0, 0x08, 0x00), HexRecord(0, 0x0000, a), HexRecord(0, 0x0010, b),
                HexRecord(0, 0x0100, c), HexRecord(1, 0) });

            Assert.Equal(FileOperation.FILE_OPERATION_SUCCESS, FileOperation.OpenFile(ref file));

            Assert.Equal(2, file.partInfo.Count);
            Assert.Equal(0x08000000u, file.partInfo[0].PartStartAddress);
            Assert.Equal(0x0800001Fu, file.partInfo[0].PartEndAddress);
            Assert.Equal(a.Concat(b), file.partInfo[0].pData.Take(32));
            Assert.Equal(0x08000100u, file.partInfo[1].PartStartAddress);
            Assert.Equal(c, file.partInfo[1].pData.Take(file.partInfo[1].PartSize));
            Assert.Equal(a.Sum(x => x) + b.Sum(x => x), file.partInfo[0].PartChecksum);
            Assert.Equal(36, file.FileSize);
            Assert.Equal(a.Concat(b).Concat(c).Sum(x => x), file.Filechecksum);
            Assert.Equal(0x08000000u, file.StartAddress);
        }

        [Fact]
        public void HexDataRecordShorterThanItsLengthIsRefused()
        {
            // Replaces the length field with 0x10 (16) while only 8 data bytes and the old
            // checksum remain.
            string bad = HexRecord(0, 0, Bytes(8, 3)).Remove(1, 2).Insert(1, "10");
            FileInfo file = Open("bad.hex", new[] { HexRecord(4, 0, 0x08, 0x00), bad, HexRecord(1, 0) });

            Assert.Equal(FileOperation.FILE_OPEN_FORMAT_ERROR, FileOperation.OpenFile(ref file));
        }

        [Fact]
        public void HexWithoutLeadingExtendedAddressIsRefused()
        {
            FileInfo file = Open("noext.hex", new[] { HexRecord(0, 0, Bytes(4, 1)), HexRecord(1, 0) });

            Assert.Equal(FileOperation.FILE_OPEN_FORMAT_ERROR, FileOperation.OpenFile(ref file));
        }

        [Fact]
        public void HexWithEmptyAddressBlockIsRefused()
        {
            // A second extended-address record follows the first with no data between them.
            FileInfo file = Open("empty.hex", new[] {
                HexRecord(4, 0, 0x08, 0x00), HexRecord(4, 0, 0x08, 0x01), HexRecord(0, 0, Bytes(4, 1)), HexRecord(1, 0) });

            Assert.Equal(FileOperation.FILE_OPEN_FORMAT_ERROR, FileOperation.OpenFile(ref file));
        }

        [Fact]
        public void SRecordFileSplitsIntoPartsAtAddressGaps()
        {
            FileInfo file = Open("app.s19", new[] {
                "S00D000068656C6C6F20202020203E",
                "S3090800000001020304E4", "S3090800000405060708D0", "S309080010001122334434", "S70508000000F2" });

            // The two 4-byte S3 records at 0x08000000 and 0x08000004 join into one 8-byte part,
            // and the record at 0x08001000 starts a second part. LoadFileType keeps the name after
            // the last backslash.
            Assert.Equal(FileOperation.FILE_OPERATION_SUCCESS, FileOperation.OpenFile(ref file));

            Assert.Equal(2, file.partInfo.Count);
            Assert.Equal(0x08000000u, file.partInfo[0].PartStartAddress);
            Assert.Equal(8, file.partInfo[0].PartSize);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, file.partInfo[0].pData.Take(8));
            Assert.Equal(0x08001000u, file.partInfo[1].PartStartAddress);
            Assert.Equal(new byte[] { 0x11, 0x22, 0x33, 0x44 }, file.partInfo[1].pData.Take(4));
            Assert.Equal(0x11 + 0x22 + 0x33 + 0x44, file.partInfo[1].PartChecksum);
            Assert.Equal("app.s19", file.LoadFileType);

            // 0x10008 contiguous bytes in 24-byte lines: a new part opens before the line that
            // would take the first past 64 KB.
            file = Open("big.srec", Enumerable.Range(0, 0x10008 / 24).Select(i =>
            {
                // The count byte 29 covers 4 address bytes, 24 data bytes and 1 checksum byte. The
                // address is written big-endian, and the checksum is the ones' complement of the
                // byte sum.
                byte[] record = new[] { (byte)(24 + 5) }.Concat(BitConverter.GetBytes(0x08000000u + (uint)i * 24).Reverse()).Concat(Enumerable.Repeat((byte)i, 24)).ToArray();
                return "S3" + string.Concat(record.Concat(new[] { (byte)~record.Sum(x => x) }).Select(x => x.ToString("X2")));
            }).ToArray());
            Assert.Equal(FileOperation.FILE_OPERATION_SUCCESS, FileOperation.OpenFile(ref file));
            Assert.Equal(new[] { 0x08000000u, 0x0800FFF0u }, file.partInfo.Select(x => x.PartStartAddress));
            Assert.Equal(new[] { 0xFFF0, 24 }, file.partInfo.Select(x => x.PartSize));
        }

        [Fact]
        public void SRecordWithUnknownRecordTypeIsRefused()
        {
            // An S4 record type is not accepted.
            FileInfo file = Open("bad.srec", new[] { "S3090800000001020304E4", "S4050800000000" });

            Assert.Equal(FileOperation.FILE_OPEN_FORMAT_ERROR, FileOperation.OpenFile(ref file));
        }

        [Fact]
        public void SRecordLineShorterThanItsCountIsRefused()
        {
            // The count announces 9 bytes, but the checksum byte is absent.
            FileInfo file = Open("cut.srec", new[] { "S3090800000001020304" });

            Assert.Equal(FileOperation.FILE_OPEN_FORMAT_ERROR, FileOperation.OpenFile(ref file));
        }

        [Fact]
        public void BinFileIsCutIn64KPartsFromTheGivenStartAddress()
        {
            // 0x10005 bytes from 0x08004000 split into a full 64 KB part and a 5-byte part at
            // 0x08014000. FileSize and the checksum still cover the whole image.
            byte[] image = Bytes(0x10000 + 5, 9);
            File.WriteAllBytes(PathOf("img.bin"), image);
            FileInfo file = new FileInfo { FilePath = PathOf("img.bin"), StartAddress = 0x08004000 };

            Assert.Equal(FileOperation.FILE_OPERATION_SUCCESS, FileOperation.OpenFile(ref file));

            Assert.Equal(2, file.partInfo.Count);
            Assert.Equal(0x08004000u, file.partInfo[0].PartStartAddress);
            Assert.Equal(0x10000, file.partInfo[0].PartSize);
            Assert.Equal(0x08014000u, file.partInfo[1].PartStartAddress);
            Assert.Equal(image.Skip(0x10000), file.partInfo[1].pData.Take(5));
            Assert.Equal(image.Length, file.FileSize);
            Assert.Equal(image.Sum(x => x), file.Filechecksum);
            Assert.Equal("img.bin", file.LoadFileType);
        }

        [Fact]
        public void EmptyBinMissingFileAndUnknownExtensionAreReported()
        {
            File.WriteAllBytes(PathOf("empty.bin"), new byte[0]);
            FileInfo empty = new FileInfo { FilePath = PathOf("empty.bin") };
            FileInfo missing = new FileInfo { FilePath = PathOf("missing.hex") };
            FileInfo text = Open("notes.txt", new[] { "hello" });

            // Each failure has its own code: an empty .bin, a path that does not exist, and an
            // extension the parsers do not handle.
            Assert.Equal(FileOperation.FILE_OPEN_EMPTY_ERROR, FileOperation.OpenFile(ref empty));
            Assert.Equal(FileOperation.FILE_OPEN_NOT_EXISTES_ERROR, FileOperation.OpenFile(ref missing));
            Assert.Equal(FileOperation.FILE_OPEN_FORMAT_ERROR, FileOperation.OpenFile(ref text));
        }
    }
}
