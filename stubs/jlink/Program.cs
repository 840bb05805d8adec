// Stand-in for the J-Link commander program (JLink.exe), so that the program's J-Link path
// (src/JlinkCommunication*.cs) runs without a probe. It reads commander commands from standard
// input, prints the lines JlinkCommunication parses and keeps the simulated target memory in a
// file beside this exe. The attached series comes from ATLINK_STUB_SERIES (default AT32F403A).
// "JLink.exe --register" records this folder as the J-Link install in the registry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Win32;

namespace JLinkStandIn
{
    /// <summary>
    /// Unlike the real J-Link commander, this program reads no probe at all: every reply comes from
    /// the simulated chip picked here and from the memory file beside the exe.
    /// </summary>
    internal class Chip
    {
        public string Name;
        public uint Id, Pid, FlashCtrl, BootAddr, BootSize;

        public Chip(string name, uint id, uint pid, uint flashCtrl, uint bootAddr = 0, uint bootSize = 0)
        {
            Name = name; Id = id; Pid = pid; FlashCtrl = flashCtrl; BootAddr = bootAddr; BootSize = bootSize;
        }
    }

    internal static class Program
    {
        // Series id answers the project ID (bits 15..8) and UID byte 11; the PID word carries flash
        // and sector size the way MainFunctionForm.UpdataFlashSize/UpdataFlashSectorSize decode it.
        private static readonly Chip[] Chips =
        {
            new Chip("AT32F403", 0x01, 0x70050345, 0x40022000),
            new Chip("AT32F413", 0x04, 0x70030240, 0x40022000),
            new Chip("AT32F415", 0x05, 0x70030240, 0x40022000, 0x1FFFAC00, 18432),
            new Chip("AT32F403A", 0x07, 0x70050344, 0x40022000),
            new Chip("AT32F407", 0x08, 0x7005034B, 0x40022000),
            new Chip("AT32A403A", 0x18, 0x70050343, 0x40022000),
            new Chip("AT32F421", 0x09, 0x50020101, 0x40022000, 0x1FFFE400, 4096),
            new Chip("AT32F435", 0x0D, 0x70084549, 0x40023C00),
            new Chip("AT32F437", 0x0E, 0x7008454F, 0x40023C00),
            new Chip("AT32F425", 0x0F, 0x50092106, 0x40022000, 0x1FFFE400, 4096),
            new Chip("AT32L021", 0x10, 0x10012112, 0x40022000, 0x1FFFE400, 4096),
            new Chip("AT32WB415", 0x11, 0x70030250, 0x40022000, 0x1FFFAC00, 18432),
            new Chip("AT32F423", 0x12, 0x700A3249, 0x40023C00, 0x1FFFA400, 20480),
            new Chip("AT32A423", 0x1D, 0x700A3240, 0x40023C00, 0x1FFFA400, 20480),
            new Chip("AT32F405", 0x13, 0x70053240, 0x40023C00, 0x1FFFA400, 20480),
            new Chip("AT32F402", 0x14, 0x7005324A, 0x40023C00, 0x1FFFA400, 20480),
            new Chip("AT32F490", 0x1E, 0x70053254, 0x40023C00, 0x1FFFA400, 20480),
            new Chip("AT32F455", 0x15, 0x700632C4, 0x40023C00, 0x1FFF7C00, 26624),
            new Chip("AT32F456", 0x16, 0x700632CC, 0x40023C00, 0x1FFF7C00, 26624),
            new Chip("AT32F457", 0x17, 0x700632D4, 0x40023C00, 0x1FFF7C00, 26624),
            new Chip("AT32M412", 0x19, 0x700221C0, 0x40023C00, 0x1FFF8000, 28672),
            new Chip("AT32M416", 0x1A, 0x700221CA, 0x40023C00, 0x1FFF8000, 28672),
            new Chip("AT32G412", 0x1C, 0x700221D0, 0x40023C00, 0x1FFF8000, 28672),
            new Chip("AT32F422", 0x21, 0x700921C2, 0x40023C00, 0x1FFF8000, 28672),
            new Chip("AT32F426", 0x22, 0x700921CC, 0x40023C00, 0x1FFF8000, 28672),
        };

        private static readonly int[] FlashKB = { 16, 24, 32, 48, 64, 72, 96, 128, 192, 256, 384, 512, 768, 1024,
            1536, 2048, 4096, 5120, 192, 960, 1984, 4032, 448 };
        private static readonly byte[] Uid = { 0x5A, 0x0B, 0x1C, 0x2D, 0x3E, 0x4F, 0x50, 0x61, 0x72, 0x03, 0x14, 0x00 };

        private const uint FlashBase = 0x08000000, SpimBase = 0x08400000, UidAddr = 0x1FFFF7E8;
        private const uint Key1 = 0x45670123, Key2 = 0xCDEF89AB;
        private const int PageSize = 1024;

        private static Chip chip;
        private static uint flashSize, sectorSize, fc, debugBase, usdBase, usdSize;
        private static bool m0;
        private static string memPath, device = string.Empty;
        private static bool dirty;
        private static readonly Dictionary<uint, byte[]> pages = new Dictionary<uint, byte[]>();
        private static readonly Dictionary<uint, uint> regs = new Dictionary<uint, uint>();
        private static readonly HashSet<uint> unlocked = new HashSet<uint>();
        private static TextWriter o;

        private static int Main(string[] args)
        {
            // Started as "<InstallPath>\JLink.exe" under Mono the path keeps a backslash.
            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
            if (args.Length > 0 && args[0] == "--register")
                return Register(dir);

            string name = Environment.GetEnvironmentVariable("ATLINK_STUB_SERIES");
            if (string.IsNullOrEmpty(name))
                name = "AT32F403A";
            chip = Array.Find(Chips, c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (chip == null)
            {
                Console.Error.WriteLine("Unknown series " + name);
                return 1;
            }
            int code = (int)(chip.Pid & 0x7C0) >> 6;
            flashSize = (uint)FlashKB[code] * 1024;
            switch ((chip.Pid & 0x7000) >> 12)
            {
                case 0: sectorSize = flashSize >= 256 * 1024 ? 2048u : 1024u; break;
                case 1: sectorSize = 512; break;
                case 2: sectorSize = 1024; break;
                case 3: sectorSize = 2048; break;
                default: sectorSize = 4096; break;
            }
            m0 = chip.Name == "AT32L021";
            debugBase = m0 ? 0x40015800u : 0xE0042000u;
            fc = chip.FlashCtrl;
            bool f43x = chip.Id == 0x0D || chip.Id == 0x0E;
            usdBase = f43x ? 0x1FFFC000u : 0x1FFFF800u;
            usdSize = f43x ? 4096u : 2048u;
            memPath = Path.Combine(dir, "target_" + chip.Name + ".mem");
            Load();

            o = new StreamWriter(Console.OpenStandardOutput());
            o.WriteLine("J-Link commander stand-in, simulated target " + chip.Name);
            string line;
            while (true)
            {
                o.Write("J-Link>");
                line = Console.In.ReadLine();
                if (line == null)
                    break;
                string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (a.Length == 0)
                    continue;
                string cmd = a[0].ToLowerInvariant();
                if (cmd == "q")
                    break;
                Execute(cmd, a, line);
            }
            o.WriteLine();
            if (dirty)
                Save();
            o.Flush();
            return 0;
        }

        private static int Register(string dir)
        {
            Directory.CreateDirectory(Path.Combine(Path.Combine(dir, "Devices"), "SelriRix"));
            RegistryKey key = Registry.CurrentUser.CreateSubKey("software\\segger\\J-Link");
            key.SetValue("InstallPath", dir);
            // The program parses CurrentVersion as an integer and refuses J-Link below 62003.
            key.SetValue("CurrentVersion", "62003");
            key.Close();
            Console.WriteLine("Registered " + dir + " as J-Link install, CurrentVersion 62003");
            return 0;
        }

        private static void Execute(string cmd, string[] a, string line)
        {
            uint addr, val;
            switch (cmd)
            {
                case "si":
                    o.WriteLine("Selecting " + (a.Length > 1 ? a[1] : "SWD") + " as current target interface.");
                    break;
                case "speed":
                    o.WriteLine("Selecting " + (a.Length > 1 ? a[1] : "4000") + " kHz as target interface speed");
                    break;
                case "device":
                    device = a.Length > 1 ? a[1].TrimStart('-') : string.Empty;
                    break;
                // Connect always reports success and names a fixed core (Cortex-M0 for AT32L021,
                // Cortex-M4 otherwise), whatever device was selected, where the real commander
                // reports a failure when no target answers.
                case "connect":
                    o.WriteLine("Device \"" + device + "\" selected.");
                    o.WriteLine("Connecting to target via SWD");
                    o.WriteLine(m0 ? "Found Cortex-M0 r0p1, Little endian." : "Found Cortex-M4 r0p1, Little endian.");
                    break;
                case "rsettype":
                    o.WriteLine(a.Length > 1 && a[1] == "2" ? "Reset type RESETPIN: Resets core & peripherals via the reset pin."
                        : "Reset type NORMAL: Resets core & peripherals via SYSRESETREQ & VECTRESET bit.");
                    break;
                // Reset here only forgets written registers and unlock state and leaves memory
                // untouched, where the real command resets the target's core and peripherals.
                case "r":
                    regs.Clear();
                    unlocked.Clear();
                    o.WriteLine("Reset delay: 0 ms");
                    o.WriteLine("Reset device via AIRCR.SYSRESETREQ.");
                    break;
                // Go does nothing here, where the real commander's g starts the target CPU
                // running.
                case "g":
                case "-1,-1":
                    break;
                case "w2":
                case "w4":
                    if (a.Length < 3 || !Hex(a[1], out addr) || !Hex(a[2], out val))
                    {
                        o.WriteLine("Syntax error");
                        break;
                    }
                    int n = cmd[1] - '0';
                    o.WriteLine("Writing " + addr.ToString("X8") + " -> " + val.ToString("X" + (n * 2)));
                    Write(addr, val, n);
                    break;
                case "mem8":
                case "mem32":
                    if (a.Length < 3 || !Hex(a[1], out addr) || !Hex(a[2], out val))
                    {
                        o.WriteLine("Syntax error");
                        break;
                    }
                    Dump(addr, val, cmd == "mem8" ? 1 : 4);
                    break;
                case "loadbin":
                    LoadBin(line.Substring(line.IndexOf(a[0], StringComparison.Ordinal) + a[0].Length).Trim());
                    break;
                case "erase":
                    o.WriteLine("Erasing device...");
                    if (device.Contains("_EXT_"))
                    {
                        int mb = device.EndsWith("MB") ? int.Parse(device.Substring(device.LastIndexOf('_') + 1).TrimEnd('M', 'B')) : 16;
                        Erase(SpimBase, (uint)mb * 1024 * 1024);
                    }
                    else
                        Erase(FlashBase, flashSize);
                    o.WriteLine("Erasing done.");
                    break;
                default:
                    o.WriteLine("Unknown command. '?' for help.");
                    break;
            }
        }

        private static bool Hex(string s, out uint v)
        {
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                s = s.Substring(2);
            return uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v);
        }

        private static void Dump(uint addr, uint count, int width)
        {
            if (Fap() != 0 && addr < 0x10000000 && addr + count * (uint)width > FlashBase)
            {
                o.WriteLine("Could not read memory.");
                return;
            }
            int perLine = width == 1 ? 16 : 4;
            for (uint i = 0; i < count; i++)
            {
                uint at = addr + i * (uint)width;
                if (i % perLine == 0)
                    o.Write(at.ToString("X8") + " = ");
                uint v = 0;
                for (int b = width - 1; b >= 0; b--)
                    v = (v << 8) | Read(at + (uint)b);
                o.Write(v.ToString(width == 1 ? "X2" : "X8") + " ");
                if (i % perLine == perLine - 1 || i == count - 1)
                    o.WriteLine();
            }
        }

        private static void LoadBin(string rest)
        {
            string path;
            if (rest.StartsWith("\""))
            {
                int end = rest.IndexOf('"', 1);
                path = rest.Substring(1, end - 1);
                rest = rest.Substring(end + 1).Trim();
            }
            else
            {
                int sp = Math.Max(rest.IndexOfAny(new[] { ' ', '\t', ',' }), 0);
                path = rest.Substring(0, sp);
                rest = rest.Substring(sp).Trim();
            }
            uint addr;
            if (!Hex(rest.TrimStart(',', ' '), out addr))
            {
                o.WriteLine("Syntax error");
                return;
            }
            string file = File.Exists(path) ? path : path.Replace('\\', '/');
            if (!File.Exists(file))
            {
                o.WriteLine("Failed to open file.");
                return;
            }
            byte[] data = File.ReadAllBytes(file);
            o.WriteLine("Downloading file [" + path + "]...");
            if (Fap() != 0 && addr < 0x10000000 && addr + data.Length > FlashBase)
            {
                o.WriteLine("Error while programming flash: Target is read protected.");
                return;
            }
            int before = Fap();
            for (uint i = 0; i < data.Length; i++)
                Poke(addr + i, data[i]);
            FapCheck(before);
            o.WriteLine("J-Link: Flash download: Bank 0 @ 0x" + addr.ToString("X8") + ": 1 range affected (" + data.Length + " bytes)");
            o.WriteLine("O.K.");
        }

        // Memory: 0xFF reads back from erased flash, system memory and user system data, 0 elsewhere.
        private static bool FlashLike(uint a)
        {
            return (a >= FlashBase && a < 0x10000000) || (a >= 0x1FFF0000 && a < 0x20000000);
        }

        private static byte Peek(uint a)
        {
            byte[] p;
            if (pages.TryGetValue(a & ~(uint)(PageSize - 1), out p))
                return p[a & (PageSize - 1)];
            return FlashLike(a) ? (byte)0xFF : (byte)0;
        }

        private static void Poke(uint a, byte v)
        {
            if (a >= UidAddr && a < UidAddr + Uid.Length)
                return;
            uint key = a & ~(uint)(PageSize - 1);
            byte[] p;
            if (!pages.TryGetValue(key, out p))
            {
                p = new byte[PageSize];
                if (FlashLike(a))
                    for (int i = 0; i < PageSize; i++)
                        p[i] = 0xFF;
                pages[key] = p;
            }
            p[a & (PageSize - 1)] = v;
            dirty = true;
        }

        private static byte Read(uint a)
        {
            if (a >= 0x40000000)
                return (byte)(Reg(a & ~3u) >> (int)(8 * (a & 3)));
            if (a >= UidAddr && a < UidAddr + Uid.Length)
                return a == UidAddr + 11 ? (byte)chip.Id : Uid[a - UidAddr];
            return Peek(a);
        }

        private static void Erase(uint start, uint len)
        {
            for (uint a = start; a < start + len; a++)
            {
                if ((a & (PageSize - 1)) == 0 && a + PageSize <= start + len)
                {
                    if (pages.Remove(a))
                        dirty = true;
                    a += PageSize - 1;
                }
                else
                    Poke(a, 0xFF);
            }
        }

        // Flash areas change only through the flash controller: PG (bit 0) for main flash and
        // external flash, USDPRGM (bit 4, after the USD unlock) for user system data; bits only clear.
        private static void Write(uint a, uint v, int n)
        {
            if (a >= 0x40000000)
            {
                uint w = a & ~3u, old = Reg(w);
                int sh = (int)(8 * (a & 3));
                uint mask = (n == 4 ? 0xFFFFFFFFu : (1u << (8 * n)) - 1) << sh;
                SetReg(w, (old & ~mask) | ((v << sh) & mask));
                return;
            }
            if (FlashLike(a))
            {
                bool usd = a >= usdBase && a < usdBase + usdSize;
                bool enabled = usd ? (Reg(fc + 0x10) & 0x10) != 0 && unlocked.Contains(fc + 0x08)
                    : ((Reg(fc + 0x10) | Reg(fc + 0x50) | Reg(fc + 0x90)) & 1) != 0;
                if (!enabled)
                    return;
                int before = Fap();
                for (int i = 0; i < n; i++)
                    Poke(a + (uint)i, (byte)(Peek(a + (uint)i) & (v >> (8 * i))));
                FapCheck(before);
                return;
            }
            for (int i = 0; i < n; i++)
                Poke(a + (uint)i, (byte)(v >> (8 * i)));
        }

        // Access protection follows user system data byte 0: 0xA5 off, 0xCC high level, else on.
        private static int Fap()
        {
            byte b = Peek(usdBase);
            return b == 0xA5 ? 0 : b == 0xCC ? 3 : 1;
        }

        // Turning protection off erases the main flash.
        private static void FapCheck(int before)
        {
            if (before != 0 && Fap() == 0)
                Erase(FlashBase, flashSize);
        }

        private static uint Reg(uint a)
        {
            if (a == 0xE000ED00)
                return m0 ? 0x410CC601u : 0x410FC241u;
            if (a == debugBase)
                return chip.Pid;
            if (a == debugBase + 0x20)
                return chip.Id << 8;
            if (a == fc + 0x1C)
            {
                int fap = Fap();
                return (uint)((fap & 1) << 1) | (uint)((fap >> 1) << 26) | ((uint)Peek(usdBase + 2) << 2);
            }
            uint v;
            return regs.TryGetValue(a, out v) ? v : 0;
        }

        // Flash controller at fc: unlock keys at +04/+44/+84 (bank 1, bank 2, external flash) and
        // +08 (user system data); control +10/+50/+90 and address +14/+54/+94 per bank; CRC
        // requests at +F4 (result +F8) and +84/+88 (result +8C).
        private static void SetReg(uint a, uint v)
        {
            uint prev = Reg(a);
            regs[a] = v;
            if ((a == fc + 0x04 || a == fc + 0x44 || a == fc + 0x84 || a == fc + 0x08) && prev == Key1 && v == Key2)
                unlocked.Add(a);
            else if (a == fc + 0x10 || a == fc + 0x50 || a == fc + 0x90)
                Control(a - fc - 0x10, v);
            else if (a == fc + 0xF4 && (v & 0x80000000) != 0)
                regs[fc + 0xF8] = Crc(FlashBase + (v & 0xFFF) * sectorSize, ((v & 0x7FFFFFFF) >> 12) * sectorSize);
            else if (a == fc + 0xF4 && v >= 0x4000)
                regs[fc + 0xF8] = Crc(FlashBase + ((v - 0x4000) & 0x7F) * sectorSize, ((v - 0x4000) >> 7) * sectorSize);
            else if (a == fc + 0x88 && (v & 0x10000) != 0)
                regs[fc + 0x8C] = Crc(Reg(fc + 0x84), (v & 0xFFFF) * sectorSize);
        }

        // Control bits: SECERS 0x02, BLKERS 0x08, USDERS 0x20, ERSTR 0x40.
        private static void Control(uint bank, uint v)
        {
            if ((v & 0x40) == 0 || !unlocked.Contains(fc + 0x04 + bank))
                return;
            int before = Fap();
            uint a = Reg(fc + 0x14 + bank);
            if ((v & 0x20) != 0 && bank == 0 && unlocked.Contains(fc + 0x08))
                Erase(usdBase, usdSize);
            else if ((v & 0x02) != 0 && chip.BootSize != 0 && a >= chip.BootAddr && a < chip.BootAddr + chip.BootSize)
                Erase(chip.BootAddr, chip.BootSize);
            else if ((v & 0x02) != 0)
            {
                uint size = a >= SpimBase ? 4096u : sectorSize;
                Erase(a - a % size, size);
            }
            else if ((v & 0x08) != 0)
                Erase(a & ~0xFFFFu, 0x10000);
            FapCheck(before);
        }

        // CRC-32 of the flash CRC unit: polynomial 04C11DB7, start FFFFFFFF, little-endian words.
        private static uint Crc(uint addr, uint len)
        {
            uint crc = 0xFFFFFFFF;
            for (uint i = 0; i < len; i += 4)
            {
                crc ^= (uint)(Read(addr + i) | Read(addr + i + 1) << 8 | Read(addr + i + 2) << 16 | Read(addr + i + 3) << 24);
                for (int b = 0; b < 32; b++)
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
            }
            return crc;
        }

        // Memory file: pages of PageSize bytes, each preceded by its address; absent pages read
        // as erased. A new target starts with user system data A5 5A then FF 00 pairs.
        private static void Load()
        {
            if (!File.Exists(memPath))
            {
                for (uint i = 0; i < usdSize; i += 2)
                {
                    Poke(usdBase + i, i == 0 ? (byte)0xA5 : (byte)0xFF);
                    Poke(usdBase + i + 1, i == 0 ? (byte)0x5A : (byte)0x00);
                }
                return;
            }
            using (var r = new BinaryReader(File.OpenRead(memPath)))
            {
                while (r.BaseStream.Position < r.BaseStream.Length)
                    pages[r.ReadUInt32()] = r.ReadBytes(PageSize);
            }
        }

        private static void Save()
        {
            string tmp = memPath + ".tmp";
            using (var w = new BinaryWriter(File.Create(tmp)))
            {
                foreach (var p in pages)
                {
                    w.Write(p.Key);
                    w.Write(p.Value);
                }
            }
            if (File.Exists(memPath))
                File.Delete(memPath);
            File.Move(tmp, memPath);
        }
    }
}
