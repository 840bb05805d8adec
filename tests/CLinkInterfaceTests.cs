/*
 * Tests CLinkInterface against the AT-Link library. ProbeTarget puts the series and flash geometry
 * into the static ShareParameter fields, builds FileInfo images from address/byte pairs, and reads
 * target memory back. Each CLinkInterfaceATLinkTests instance resets the library, opens a probe
 * and sets the target state before its test runs, and disconnects in Dispose. Most tests start by
 * erasing the whole main flash, so every later read can be compared with the bytes the test wrote
 * or with 0xFF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// Target set-up shared by the probe tests: the series the stand-ins answer with
    /// (ATLINK_STUB_SERIES, default AT32F403A: 1024 KB flash in 2 KB sectors).
    /// </summary>
    public static class ProbeTarget
    {
        /// <summary>
        /// Feeds ShareParameter.FlashSectorSize and every sector offset that the erase and CRC
        /// tests compute, so all these numbers stay consistent.
        /// </summary>
        public const int SectorSize = 2048;

        /// <summary>
        /// Reread from the environment on each access, so a later change to ATLINK_STUB_SERIES
        /// takes effect. Enum.Parse throws if the name is not a MCUSERIALS member.
        /// </summary>
        public static MCUSERIALS Series
        {
            get { return (MCUSERIALS)Enum.Parse(typeof(MCUSERIALS), Environment.GetEnvironmentVariable("ATLINK_STUB_SERIES") ?? "AT32F403A"); }
        }

        /// <summary>
        /// Writes shared static state that the program's link and file code read, so it must run
        /// before a connection or a FileInfo is built. The flash size is always "1024KB", whatever
        /// Series names.
        /// </summary>
        public static void Select()
        {
            ShareParameter.AT32DeviceSerial = Series;
            ShareParameter.FlashSectorSize = SectorSize;
            ShareParameter.FlashSize = "1024KB";
            ShareParameter.Bank3Size = string.Empty;
            ShareParameter.DetermineMCUBaseAddr(Series);
        }

        /// <summary>
        /// Truncates to the low 8 bits. Because 31 is odd, i * 31 alone would repeat every 256
        /// bytes, and the i / 251 term shifts the pattern every 251 bytes. For example, with seed
        /// 1: i = 0 gives 1, i = 1 gives 32, and i = 251 gives 7783, which is 103 as a byte.
        /// </summary>
        public static byte[] Bytes(int count, int seed)
        {
            return Enumerable.Range(0, count).Select(i => (byte)(seed + i * 31 + i / 251)).ToArray();
        }

        /// <summary>
        /// Each pair becomes one part with an inclusive end address. For example, 5000 bytes at
        /// 0x08001000 end at 0x08002387. FileSize is the sum of all part lengths, and the finished
        /// file goes by ref through ShareParameter.CheckFileInMemoPos, which may change it.
        /// </summary>
        public static FileInfo File(params KeyValuePair<uint, byte[]>[] parts)
        {
            FileInfo file = new FileInfo { FilePath = "app.hex", LoadFileType = "app.hex", partInfo = new List<HEXFILEPARTINFO>() };
            foreach (KeyValuePair<uint, byte[]> p in parts)
            {
                HEXFILEPARTINFO part = new HEXFILEPARTINFO { PartStartAddress = p.Key, PartSize = p.Value.Length, PartEndAddress = p.Key + (uint)p.Value.Length - 1 };
                // Relies on HEXFILEPARTINFO already holding a pData array at least as long as the
                // data; otherwise Array.Copy throws.
                Array.Copy(p.Value, part.pData, p.Value.Length);
                file.partInfo.Add(part);
                file.FileSize += p.Value.Length;
            }
            ShareParameter.CheckFileInMemoPos(ref file);
            return file;
        }

        public static KeyValuePair<uint, byte[]> Part(uint address, byte[] data)
        {
            return new KeyValuePair<uint, byte[]>(address, data);
        }

        /// <summary>
        /// A return value of 0 from ReadMemory is taken as success. The same length is passed both
        /// as the read size and as the buffer count.
        /// </summary>
        public static byte[] Read(CLinkInterface link, uint address, int length)
        {
            byte[] buffer = new byte[length];
            Assert.Equal(0, link.ReadMemory(address, length, buffer, 0, length, Series));
            return buffer;
        }

        public static void AssertErased(byte[] data)
        {
            // Erased flash reads back as 0xFF in every byte.
            Assert.All(data, b => Assert.Equal(0xFF, b));
        }
    }

    /// <summary>
    /// Through the AT-Link: needs the ATLINKLIB stand-in (stubs/ATLINKLIB.c) built where the test
    /// run loads ATLINKLIB.dll from.
    /// </summary>
    public class CLinkInterfaceATLinkTests : IDisposable
    {
        private readonly CLinkInterface m_link = new CLinkInterface();

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own connection.
        /// ATLINK_Exit runs while holding the link's mutex, so the library starts each test freshly
        /// initialised. The test also requires at least one listed device before opening.
        /// </summary>
        public CLinkInterfaceATLinkTests()
        {
            ProbeTarget.Select();
            m_link.m_mutex.WaitOne();
            ATLINKLIB.ATLINK_Exit();
            m_link.m_mutex.ReleaseMutex();
            Assert.Equal(0, ATLINKLIB.ATLINK_Init());
            byte count;
            DeviceNameInfo names;
            ATLINKLIB.ATLINK_GetATLinkDeviceList(out count, out names);
            Assert.True(count >= 1);
            Assert.True(m_link.ATLINKOpen(null));
            Assert.Equal(0, m_link.SetTargetState(1));
        }

        public void Dispose()
        {
            // Disconnects even when the test failed, so the next constructor's Exit/Init cycle
            // starts from a closed link.
            m_link.ATLinkDisConnect();
        }

        [Fact]
        public void ConnectReadsProbeAndTargetIdentity()
        {
            string serial;
            byte[] version = new byte[4];
            int uid, pid, level;

            Assert.Equal(CLinkInterface.LINK_ATLINK, m_link.GetLinkType());
            Assert.Equal(0, m_link.ATLINKGetSerialNumber(out serial));
            Assert.False(string.IsNullOrEmpty(serial));
            Assert.Equal(0, m_link.GetATLINKVersion(version));
            // AT32ErrorMCU2 is passed as the series argument, yet the UID must decode to the
            // configured series.
            Assert.True(m_link.ReadUIDInfo(out uid, MCUSERIALS.AT32ErrorMCU2));
            Assert.Equal(ProbeTarget.Series, (MCUSERIALS)uid);
            Assert.True(m_link.ReadPIDInfo(out pid, MCUSERIALS.AT32ErrorMCU2));
            Assert.NotEqual(0, pid);
            // A fresh target must report level 0; the protection test below expects level 1 only
            // after its own write.
            Assert.Equal(0, m_link.IsAccessProtected(out level, ProbeTarget.Series));
            Assert.Equal(0, level);
        }

        [Fact]
        public void DownloadedPartsReadBackAndTheGapStaysErased()
        {
            // Two parts: 300 bytes at 0x08000000 and 5000 bytes at 0x08001000. The 0x1000 - 300 =
            // 3796 bytes from 0x0800012C up to the second part are never written and must stay
            // 0xFF.
            byte[] a = ProbeTarget.Bytes(300, 1), b = ProbeTarget.Bytes(5000, 2);
            FileInfo file = ProbeTarget.File(ProbeTarget.Part(0x08000000, a), ProbeTarget.Part(0x08001000, b));
            int progressMax = 0, progress = 0;
            uint crc = 0;

            Assert.Equal(0, m_link.MainFlashAllErase(ProbeTarget.Series));
            // The callback keeps only the last values, so the final report must be 100 of 100. It
            // is cleared again right after the download.
            m_link.SetShowProgressPersentEvent(delegate (int max, int cur) { progressMax = max; progress = cur; });
            Assert.Equal(0, m_link.DownloadToDevice(file, ProbeTarget.Series, new byte[16], ref crc));
            m_link.SetShowProgressPersentEvent(null);

            Assert.Equal(a, ProbeTarget.Read(m_link, 0x08000000, a.Length));
            Assert.Equal(b, ProbeTarget.Read(m_link, 0x08001000, b.Length));
            ProbeTarget.AssertErased(ProbeTarget.Read(m_link, 0x08000000 + 300, 0x1000 - 300));
            Assert.Equal(100, progressMax);
            Assert.Equal(100, progress);
            // The crc passed by ref is expected to come back unchanged at 0.
            Assert.Equal(0u, crc);
        }

        [Fact]
        public void SectorEraseClearsOnlyTheSectorHoldingTheAddress()
        {
            // Three sectors of data (6144 bytes). The erase address 0x08000805 lies inside the
            // second sector (0x08000800 to 0x08000FFF), so only that sector may change.
            byte[] data = ProbeTarget.Bytes(3 * ProbeTarget.SectorSize, 3);
            uint crc = 0;
            Assert.Equal(0, m_link.MainFlashAllErase(ProbeTarget.Series));
            Assert.Equal(0, m_link.DownloadToDevice(ProbeTarget.File(ProbeTarget.Part(0x08000000, data)), ProbeTarget.Series, new byte[16], ref crc));

            Assert.Equal(0, m_link.SectorErase(0x08000000 + ProbeTarget.SectorSize + 5));

            byte[] after = ProbeTarget.Read(m_link, 0x08000000, data.Length);
            Assert.Equal(data.Take(ProbeTarget.SectorSize), after.Take(ProbeTarget.SectorSize));
            ProbeTarget.AssertErased(after.Skip(ProbeTarget.SectorSize).Take(ProbeTarget.SectorSize).ToArray());
            Assert.Equal(data.Skip(2 * ProbeTarget.SectorSize), after.Skip(2 * ProbeTarget.SectorSize));
        }

        [Fact]
        public void EraseOfAFileListClearsExactlyTheSectorsTheFilesTouch()
        {
            byte[] data = ProbeTarget.Bytes(4 * ProbeTarget.SectorSize, 4);
            uint crc = 0;
            Assert.Equal(0, m_link.MainFlashAllErase(ProbeTarget.Series));
            Assert.Equal(0, m_link.DownloadToDevice(ProbeTarget.File(ProbeTarget.Part(0x08000000, data)), ProbeTarget.Series, new byte[16], ref crc));
            // A 2048-byte part from 0x08000900 ends at 0x080010FF, crossing into sectors 1 and 2,
            // so sectors 0 and 3 must keep their data.
            FileInfo touching = ProbeTarget.File(ProbeTarget.Part(0x08000000 + ProbeTarget.SectorSize + 0x100, new byte[ProbeTarget.SectorSize]));

            // The same file is listed twice; the duplicate must not widen the erased range.
            Assert.Equal(0, m_link.SectorErase(new List<FileInfo> { touching, touching }));

            byte[] after = ProbeTarget.Read(m_link, 0x08000000, data.Length);
            Assert.Equal(data.Take(ProbeTarget.SectorSize), after.Take(ProbeTarget.SectorSize));
            ProbeTarget.AssertErased(after.Skip(ProbeTarget.SectorSize).Take(2 * ProbeTarget.SectorSize).ToArray());
            Assert.Equal(data.Skip(3 * ProbeTarget.SectorSize), after.Skip(3 * ProbeTarget.SectorSize));
        }

        [Fact]
        public void TargetSectorCrcEqualsTheCrcOfTheFilesSectorImage()
        {
            // 3000 bytes from 0x08000400 run to 0x08000FB7, covering the last 1 KB of sector 0 and
            // most of sector 1.
            FileInfo file = ProbeTarget.File(ProbeTarget.Part(0x08000400, ProbeTarget.Bytes(3000, 5)));
            uint crc = 0, rangeCrc;
            Assert.Equal(0, m_link.MainFlashAllErase(ProbeTarget.Series));
            Assert.Equal(0, m_link.DownloadToDevice(file, ProbeTarget.Series, new byte[16], ref crc));

            // For each sector the file touches, the file-side CRC of the file's sector image, the
            // probe's sector CRC and a one-sector GetTargetCRCValue must all agree.
            foreach (int sector in ShareParameter.GetNecessarySectorIndex(file, ProbeTarget.SectorSize, 0, 0))
            {
                byte[] image;
                int size;
                uint targetCrc;
                Assert.True(m_link.GetNecessarySectorData(file, sector, out image, out size));
                Assert.Equal(0, m_link.ATLINKGetTargetSectorCRCValue((ushort)sector, out targetCrc));
                Assert.Equal(m_link.GetLoadFileCRCCode_413(image, size), targetCrc);
                Assert.True(m_link.GetTargetCRCValue(ProbeTarget.Series, ProbeTarget.SectorSize, (ushort)sector, 1, false, out rangeCrc));
                Assert.Equal(targetCrc, rangeCrc);
            }
        }

        [Fact]
        public void CancelledDownloadStopsBeforeWritingAndReportsCancel()
        {
            uint crc = 0;
            Assert.Equal(0, m_link.MainFlashAllErase(ProbeTarget.Series));
            // With the cancel flag set before the download starts, nothing may be written; the
            // flag is cleared afterwards so the read-back runs normally.
            m_link.SetCancelFlag(true);

            Assert.Equal(ATLINKLIB.CANCELED, m_link.DownloadToDevice(ProbeTarget.File(ProbeTarget.Part(0x08000000, ProbeTarget.Bytes(64, 6))), ProbeTarget.Series, new byte[16], ref crc));

            m_link.SetCancelFlag(false);
            ProbeTarget.AssertErased(ProbeTarget.Read(m_link, 0x08000000, 64));
        }

        [Fact]
        public void UserSystemDataRoundTripsAndItsEppBitsProtectTheirSectors()
        {
            // The option-byte image is all 0xFF except byte 0 (0xA5) and byte 4 (0xFE). The
            // assertions then require the sector at 0x08000800 to be protected, but not the sector
            // at 0x08001000 and not address 0x1000.
            byte[] usd = new byte[CUserSystemData.GetUserSystemDataLength(ProbeTarget.Series)];
            for (int i = 0; i < usd.Length; i++)
                usd[i] = 0xFF;
            usd[0] = 0xA5;
            usd[4] = 0xFE;
            // The read buffer is larger than the data, and only the first usd.Length bytes are
            // compared.
            byte[] read = new byte[2048];
            bool mainProtected, otherProtected;

            Assert.True(m_link.WriteUserSystemDataCheck(ProbeTarget.Series, usd));
            Assert.True(m_link.ReadUserSystemData(ProbeTarget.Series, read));
            Assert.Equal(usd, read.Take(usd.Length));
            Assert.True(m_link.HasBeenEraseWriteProtect(0x08000000 + ProbeTarget.SectorSize));
            Assert.False(m_link.HasBeenEraseWriteProtect(0x08000000 + 2 * ProbeTarget.SectorSize));
            Assert.False(m_link.HasBeenEraseWriteProtect(0x1000u));
            // Only the main-flash flag is checked here; otherProtected is not asserted.
            m_link.HasBeenEraseWriteProtect(out mainProtected, out otherProtected);
            Assert.True(mainProtected);

            // Setting byte 4 back to 0xFF must clear the protection, so a file at 0x08000000 no
            // longer reports a protected sector.
            usd[4] = 0xFF;
            Assert.True(m_link.WriteUserSystemDataCheck(ProbeTarget.Series, usd));
            Assert.False(m_link.HasBeenEraseWriteProtect(ProbeTarget.File(ProbeTarget.Part(0x08000000, new byte[16]))));
        }

        [Fact]
        public void ProtectedTargetHidesItsSeriesUntilProtectionIsDisabled()
        {
            byte[] usd = new byte[CUserSystemData.GetUserSystemDataLength(ProbeTarget.Series)];
            for (int i = 0; i < usd.Length; i++)
                usd[i] = 0xFF;
            int level, uid;

            // This write's result is not asserted. Unlike the test above, byte 0 stays 0xFF here,
            // and the next lines expect protection level 1.
            m_link.WriteUserSystemDataCheck(ProbeTarget.Series, usd);
            Assert.Equal(0, m_link.IsAccessProtected(out level, ProbeTarget.Series));
            Assert.Equal(1, level);
            // While the target is protected, its UID cannot be read.
            Assert.False(m_link.ReadUIDInfo(out uid, MCUSERIALS.AT32ErrorMCU2));

            // The level just read and an empty string are passed on; afterwards level 0 and a
            // readable UID are required.
            Assert.True(m_link.DisableAccessProtection(ProbeTarget.Series, level, string.Empty));
            Assert.Equal(0, m_link.IsAccessProtected(out level, ProbeTarget.Series));
            Assert.Equal(0, level);
            Assert.True(m_link.ReadUIDInfo(out uid, MCUSERIALS.AT32ErrorMCU2));
            Assert.Equal(ProbeTarget.Series, (MCUSERIALS)uid);
        }

        [Fact]
        public void FailedCallIsPassedToTheCommunicationCallback()
        {
            byte reported = 0;
            // After disconnecting, the library is re-initialised without opening a probe, so the
            // next probe call has to fail. The callback must receive that same non-zero code, and
            // the handle must show the open-failed value.
            m_link.SetCommunicationEvent(delegate (byte r) { reported = r; });
            m_link.ATLinkDisConnect();
            Assert.Equal(0, ATLINKLIB.ATLINK_Init());
            byte mode;

            byte ret = m_link.ATLINKGetRsetMode(out mode);

            Assert.NotEqual(0, ret);
            Assert.Equal(ret, reported);
            Assert.Equal((IntPtr)ShareParameter.ATLink_Open_Faild, m_link.GetLinkHandle());
        }
    }
}
