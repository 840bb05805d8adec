/*
 * Drives an external debug-probe command tool as a child process to erase, program, read back and
 * verify flash memory on AT32 microcontrollers. Every public operation takes `lockThis`,
 * configures the shared process `p`, and starts a session. It then writes a command script to
 * standard input, ending with `q`, and reads all output only after that. `DownloadToDevice` and
 * `ReadMemory` save the tool's output to a text file, reload it and scan it for known markers to
 * decide success or to pull out data. `WriteSNNumber` combines a download with a read-back to
 * confirm the written value. `GetUniversalDeviceName` and `EnableBank3Function` pick the device
 * name and the extra register setup for memory beyond the main flash range.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace MivoNia
{
    public partial class JlinkCommunication
    {
        /// <summary>
        /// Erases flash sectors by address, opening a new tool session for each group of up to ten
        /// addresses. It returns false only when `PreConnect` fails; an empty list, a cancel and a
        /// completed run all return true. The `index` array runs parallel to `addr` and must be at
        /// least as long, because the same `eraseOffset` indexes both.
        /// </summary>
        public bool BlockEraseBank2Operation(int[] addr, int[] index, MCUSERIALS MCUType, bool dispInfoFlag = true)
        {
            string input;
            // With no addresses there is nothing to erase, so no session is started.
            if (0 == addr.Length)
            {
                return true;
            }
            int eraseOffset = 0;
            int execCount = 0;
            // The session count is the ceiling of Length / 10. For example, 23 addresses give 23 /
            // 10 = 2 with a remainder, so 3 sessions handle 10, 10 and 3 addresses.
            if (0 == (addr.Length % 10))
            {
                execCount = addr.Length / 10;
            }
            else
            {
                execCount = addr.Length / 10 + 1;
            }
            // `eraseOffset` is declared outside this loop, so each session continues where the
            // last one stopped rather than starting again at zero.
            for (int erase10Cycle = 0; erase10Cycle < execCount; erase10Cycle++)
            {
                // The cancel flag is checked only between sessions, so a cancel takes effect after
                // the current group of up to ten sectors has finished.
                if (m_cancelFlag)
                {
                    return true;
                }
                if (!PreConnect())
                    return false;
                // `p` is one shared process object that every method here reconfigures and
                // restarts. The lock keeps two operations from setting its start options or
                // writing to its input at the same time.
                lock (lockThis)
                {
                    p.StartInfo.FileName = ShareParameter.JLinkPath;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardInput = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.CreateNoWindow = true;
                    // Redirected input lets the commands below be queued in order before any
                    // output is read. The tool handles them one after another.
                    p.Start();
                    // Tool versions at or above `JLINK_MIN_VERSION` are sent
                    // `ShareParameter.Port`; older ones are sent the numeric `PortNum`.
                    if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);
                    else
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);

                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);

                    // Device names containing "Cortex-" are always sent without the leading dash.
                    if (ShareParameter.AT32Device.Contains("Cortex-"))
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    else
                    {
                        // A name with a leading '-' is sent only for non-Cortex device names, and
                        // only when DeviceNameWithDash says so.
                        if (DeviceNameWithDash())
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        else
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }

                    p.StandardInput.WriteLine("connect");

                    // When `PortNum` is 0, an extra "-1,-1" line is queued right after `connect`,
                    // so it is there when the tool asks for further input during the connect.
                    if (0 == ShareParameter.PortNum)
                        p.StandardInput.WriteLine("-1,-1");

                    int resetNum = 0;
                    // `ResetMode` 1 maps to reset type 2; any other value maps to reset type 0.
                    if (1 == ShareParameter.ResetMode)
                        resetNum = 2;
                    p.StandardInput.WriteLine("RsetType " + resetNum.ToString());
                    p.StandardInput.WriteLine("r");

                    // Only AT32F435 and AT32F437 get erase commands. For any other type the
                    // session just connects, resets and quits without erasing.
                    if (MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437)
                    {
                        CloseWatchdog(MCUType);
                        // These two values are written to the same register in this fixed order
                        // before any sector command, and the order must be kept.
                        p.StandardInput.WriteLine("w4 40023C44 45670123");
                        p.StandardInput.WriteLine("w4 40023C44 cdef89ab");

                        // Gives the target 500 ms after the writes above before the first sector
                        // command.
                        Thread.Sleep(500);
                        // The inner loop stops at ten addresses or at the end of the array,
                        // whichever comes first. That is what limits each session to one group.
                        for (int i = 0; i < 10 && eraseOffset < addr.Length; i++)
                        {
                            input = addr[eraseOffset].ToString("X8");
                            // Each sector uses the same three-step sequence: write 8 to the
                            // control register, write the sector address, then write 48 to start
                            // the operation.
                            p.StandardInput.WriteLine("w4 40023C50 8");
                            p.StandardInput.WriteLine("w4 40023C54 " + input);
                            p.StandardInput.WriteLine("w4 40023C50 48");

                            // There is no status poll, so the fixed 700 ms wait is the only thing
                            // that lets the operation finish before the register is cleared to 0.
                            Thread.Sleep(700);
                            p.StandardInput.WriteLine("w4 40023C50 0");
                            string strIndex = index[eraseOffset].ToString();
                            string strAddr = addr[eraseOffset].ToString("X8");
                            // The offset must advance before the progress event fires, and here it
                            // comes after its values are read, so the event reports the sector
                            // just handled.
                            eraseOffset++;
                            ShowPersentEvent(strIndex, strAddr);
                        }
                    }

                    // `q` must be queued before `ReadToEnd`, because that call returns only when
                    // the tool closes its output on exit. Reading first would block forever.
                    p.StandardInput.WriteLine("q");

                    string cmdInfo = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();
                    // The wait is bounded at 5 s. The output text is read so the pipe empties, but
                    // the return value does not depend on it.
                    p.WaitForExit(5000);
                    p.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Writes a hex value to `addr` by building a temporary binary file and downloading it. It
        /// then opens a second session, reads the 32-bit word back, and returns true only if the
        /// read-back word equals `value`.
        /// </summary>
        public bool WriteSNNumber(string addr, string value, MCUSERIALS MCUType)
        {
            ArrayList alHex = new ArrayList();
            // `SplitLength` splits `value` into 2-character pieces, one per byte.
            alHex = ShareParameter.SplitLength(value, 2);

            // The file name is relative, so it is created in the process's current directory.
            FileStream fs = new FileStream("tempSN.bin", FileMode.Create);
            if (null == fs)
            {
                return false;
            }
            BinaryWriter w = new BinaryWriter(fs);
            // The bytes are written in reverse order of the pairs. For example, "12345678" gives
            // the pairs 12, 34, 56, 78, and the file holds 78 56 34 12. That is the little-endian
            // layout of the word that is read back and compared later.
            for (int i = alHex.Count - 1; i >= 0; i--)
                w.Write(Convert.ToByte(alHex[i].ToString(), JlinkCommunication.AT32F415_OTP2_LENGTH));
            w.Close();
            fs.Close();
            int intAddr = ShareParameter.IntParse(addr, NumberStyles.HexNumber);
            uint memPos = 0;
            // The address range sets the memory-position flag. 0x08000000 up to but not including
            // 0x08400000 gives 1. 0x08400000 up to but not including 0x09400000 gives 2, which
            // makes `DownloadToDevice` enable the bank-3 setup and use a universal device name.
            // Anything else gives 4, which also selects a universal name but without the bank-3
            // setup.
            if (intAddr >= 0x08000000 && intAddr < 0x08400000)
            {
                memPos = 0x01;
            }
            else if (intAddr >= 0x08400000 && intAddr < 0x09400000)
            {
                memPos = 0x02;
            }
            else
            {
                memPos = 0x4;
            }
            bool dataRet = DownloadToDevice("tempSN.bin", addr, memPos, MCUType);
            // The temporary file is deleted whether or not the download worked, and before the
            // result is checked.
            if (File.Exists("tempSN.bin"))
            {
                File.Delete("tempSN.bin");
            }
            // Without a confirmed download there is nothing to verify, so the read-back session is
            // skipped.
            if (!dataRet)
            {
                return false;
            }
            /*************读取SN***********/

            if (!PreConnect())
                return false;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);

                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);

                if (ShareParameter.AT32Device.Contains("Cortex-"))
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }

                p.StandardInput.WriteLine("connect");
                if (0 == ShareParameter.PortNum)
                    p.StandardInput.WriteLine("-1,-1");
                int resetNum = 0;
                if (1 == ShareParameter.ResetMode)
                    resetNum = 2;
                p.StandardInput.WriteLine("RsetType " + resetNum.ToString());
                p.StandardInput.WriteLine("r");

                CloseWatchdog(MCUType);

                // The same range that chose flag 2 above also needs the bank-3 setup in this
                // session; without it the read-back of that region would not use that setup.
                if (intAddr >= 0x08400000 && intAddr < 0x09400000)
                {
                    EnableBank3Function(ShareParameter.Bank3Type.ToString(), ShareParameter.Bank3FLASHDA);
                }

                Thread.Sleep(100);
                // Reads one 32-bit word at `addr`. `addr` goes into the command as the caller's
                // text, unchanged.
                p.StandardInput.WriteLine("mem32 " + addr + " 1");
                p.StandardInput.WriteLine("q");
                string strInfo = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                // The output goes through `memo.txt` so it can be split into lines with
                // `ReadAllLines`. The file is deleted right after it is read.
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(strInfo);
                sw.Close();
                p.WaitForExit(5000);
                p.Close();
                // This starts as a placeholder. It is replaced only when a matching output line is
                // found; otherwise the method returns false before any comparison.
                int modifyedCode = 1;
                string[] allLines = null;
                if (File.Exists("memo.txt"))
                {
                    allLines = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return false;
                int n = 0;
                for (n = 0; n < allLines.Length; n++)
                {
                    // The match is by plain, case-sensitive text, so `addr` must be written
                    // exactly as the tool prints the address, or no line matches and the method
                    // returns false.
                    if (allLines[n].Contains("J-Link>" + addr) || allLines[n].Contains(addr + " = "))
                    {
                        // Takes a substring that starts 9 characters before the end of the line,
                        // with length `AT32F415_OTP2_LENGTH / 2`. This is the word value at the
                        // end of the echoed line.
                        string strNo = allLines[n].Substring(allLines[n].Length - 9, JlinkCommunication.AT32F415_OTP2_LENGTH / 2);
                        modifyedCode = ShareParameter.IntParse(strNo, NumberStyles.HexNumber);
                        break;
                    }
                }
                // When the loop ran to the end without a `break`, no line held the address.
                if (n >= allLines.Length)
                    return false;
                // Both sides are parsed as hex integers, so leading zeros or letter case in
                // `value` do not affect the comparison.
                if (ShareParameter.IntParse(value, NumberStyles.HexNumber) == modifyedCode)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Writes a fixed register setup for the bank-3 region into the session that is already
        /// open. It only writes to `p.StandardInput`, so it must be called after `p.Start()` and
        /// `connect`, inside the caller's lock. Device series not named in either branch get no
        /// writes at all.
        /// </summary>
        public void EnableBank3Function(string SPIMType, string SPIMDA)
        {
            if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403_1
                || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403_2)
            {
                // The AT32F403_1 and AT32F403_2 series use a single fixed pin setup; `Bank3Remap`
                // is not checked here.
                p.StandardInput.WriteLine("w4 40021018 000D");
                p.StandardInput.WriteLine("w4 40010804 888BB44B");
                p.StandardInput.WriteLine("w4 40010c00 BB4844B4");
                p.StandardInput.WriteLine("w4 4001001c 200000");
                p.StandardInput.WriteLine("w4 40022088 " + SPIMType);
                p.StandardInput.WriteLine("w4 40022098 " + SPIMDA);
                p.StandardInput.WriteLine("w4 40022084 45670123");
                p.StandardInput.WriteLine("w4 40022084 cdef89ab");
            }
            else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F413
                || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403A
                || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F407
                || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32A403A)
            {
                p.StandardInput.WriteLine("w4 40021018 000D");
                // `Bank3Remap` 0 selects the first pin setup, ending with 8 written to 40010030.
                // Any other value selects the second setup, which also writes 40010c04 and ends
                // with 9.
                if (0 == ShareParameter.Bank3Remap)
                {
                    p.StandardInput.WriteLine("w4 40010804 888BB44B");
                    p.StandardInput.WriteLine("w4 40010c00 BB4844B4");
                    p.StandardInput.WriteLine("w4 40010030  8");
                }
                else
                {
                    p.StandardInput.WriteLine("w4 40010804  8884444B");
                    p.StandardInput.WriteLine("w4 40010c00  BB4844B4");
                    p.StandardInput.WriteLine("w4 40010c04  4444BB44");
                    p.StandardInput.WriteLine("w4 40010030  9");
                }

                // Both branches then write the caller's type and data strings as text, followed by
                // the same two values to 40022084 in a fixed order.
                p.StandardInput.WriteLine("w4 40022088 " + SPIMType);
                p.StandardInput.WriteLine("w4 40022098 " + SPIMDA);
                p.StandardInput.WriteLine("w4 40022084  45670123");
                p.StandardInput.WriteLine("w4 40022084  cdef89ab");
            }
        }

        /// <summary>
        /// Opens a session for the configured device and sends a whole-chip `erase`. It returns
        /// without doing anything if `PreConnect` fails. The caller gets no success or failure
        /// result, because the output is read and discarded.
        /// </summary>
        public void FlashErase(MCUSERIALS MCUType)
        {
            if (!PreConnect())
                return;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;

                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();

                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);

                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);

                if (ShareParameter.AT32Device.Contains("Cortex-"))
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }

                p.StandardInput.WriteLine("connect");

                if (0 == ShareParameter.PortNum)
                    p.StandardInput.WriteLine("-1,-1");

                int resetNum = 0;
                if (1 == ShareParameter.ResetMode)
                    resetNum = 2;
                p.StandardInput.WriteLine("RsetType " + resetNum.ToString());
                p.StandardInput.WriteLine("r");

                CloseWatchdog(MCUType);

                // The watchdog is closed before the erase; the order is `connect`, reset,
                // `CloseWatchdog`, then `erase`.
                p.StandardInput.WriteLine("erase");//make sure erased

                p.StandardInput.WriteLine("q");	//for close jlink
                // `AutoFlush` is set after the commands are written, so it has no effect on them.
                p.StandardInput.AutoFlush = true;
                // The output must be read to the end before waiting, so a full output pipe cannot
                // block the tool's exit.
                p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                // The wait has no timeout. If the probe stops, this call does not return.
                p.WaitForExit();
                p.Close();
            }
        }

        /// <summary>
        /// Works the same way as `FlashErase`, but the device name comes from `GetSPIMDeviceName`,
        /// so the `erase` targets that device instead of `AT32Device`. Like `FlashErase`, it
        /// returns no result.
        /// </summary>
        public void ExtFlashErase_JLinkErase(MCUSERIALS MCUType)
        {
            if (!PreConnect())
                return;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;

                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();

                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);

                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);

                // There is no "Cortex-" check here; only `DeviceNameWithDash` decides whether the
                // dash prefix is added.
                if (DeviceNameWithDash())
                    p.StandardInput.WriteLine("device -" + GetSPIMDeviceName());
                else
                    p.StandardInput.WriteLine("device " + GetSPIMDeviceName());

                p.StandardInput.WriteLine("connect");
                if (0 == ShareParameter.PortNum)
                    p.StandardInput.WriteLine("-1,-1");
                int resetNum = 0;
                if (1 == ShareParameter.ResetMode)
                    resetNum = 2;
                p.StandardInput.WriteLine("RsetType " + resetNum.ToString());
                p.StandardInput.WriteLine("r");

                CloseWatchdog(MCUType);
                p.StandardInput.WriteLine("erase");//make sure erased
                p.StandardInput.WriteLine("q");	//for close jlink
                p.StandardInput.AutoFlush = true;
                p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                // The wait has no timeout. If the tool does not exit after `q`, this call and the
                // lock it holds never return.
                p.WaitForExit();
                p.Close();
            }
        }

        /// <summary>
        /// Reads size bytes from startAddr into pData. pData must hold at least size bytes. It
        /// returns false if the output file is missing or no line matches the address; pData is
        /// then left untouched.
        /// </summary>
        public bool ReadMemory(byte[] pData, uint startAddr, int size, MCUSERIALS MCUType)
        {
            if (!PreConnect())
                return false;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();

                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);

                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);

                if (ShareParameter.AT32Device.Contains("Cortex-"))
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }

                p.StandardInput.WriteLine("connect");

                if (0 == ShareParameter.PortNum)
                    p.StandardInput.WriteLine("-1,-1");

                int resetNum = 0;
                if (1 == ShareParameter.ResetMode)
                    resetNum = 2;
                p.StandardInput.WriteLine("RsetType " + resetNum.ToString());
                p.StandardInput.WriteLine("r");

                CloseWatchdog(MCUType);

                // Reads in the 0x08400000 up to 0x09400000 window need the bank-3 setup in the
                // session before memory is read.
                if (startAddr >= 0x08400000 && startAddr < 0x09400000)
                {
                    EnableBank3Function(ShareParameter.Bank3Type.ToString(), ShareParameter.Bank3FLASHDA);
                }

                // The target gets a fixed 1 s after the setup before the read command.
                Thread.Sleep(1000);
                // The address and byte count are sent as 8 hex digits. For example, startAddr
                // 0x08000000 and size 256 give "mem8 08000000 00000100".
                p.StandardInput.WriteLine("mem8 {0} {1}", startAddr.ToString("X8"), size.ToString("X8"));
                p.StandardInput.WriteLine("q");

                // All output is read only after `q`, so this returns once the tool exits. The
                // process is closed without waiting for its exit code.
                string strInfo = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                StreamWriter sw = new StreamWriter("data1.txt");
                sw.Write(strInfo);
                sw.Close();

                p.Close();
            }

            // `i` counts the bytes stored in `pData`, across all dump lines.
            int i = 0;
            string[] allLines;
            if (File.Exists("data1.txt"))
            {
                allLines = File.ReadAllLines("data1.txt");
                File.Delete("data1.txt");
            }
            else
            {
                return false;
            }


            ArrayList codeList = new ArrayList();

            int lineCount = 0;
            // Skips everything before the first dump line that holds the start address and " = ".
            // If no such line exists, nothing was read and false is returned.
            for (lineCount = 0; lineCount < allLines.Length; lineCount++)
            {
                if (allLines[lineCount].Contains(startAddr.ToString("X8")) && allLines[lineCount].Contains(" = "))
                    break;
            }
            if (lineCount >= allLines.Length)
                return false;
            string tempLine = "";
            string[] codeListItems = null;

            // Parsing starts at the first matching line and continues until one of the stop
            // markers below or the end of the file.
            for (int m = lineCount; m < allLines.Length; m++)
            {
                tempLine = allLines[m].Trim();
                // A trimmed line that contains only the 7-character "J-Link>" prompt marks the end
                // of the dump.
                if (tempLine.Contains("J-Link>") && 7 == tempLine.Length)
                    break;
                // Lines containing "<= 0x10000" or "Could not read memory" also end the parse;
                // bytes already stored are kept.
                if (tempLine.Contains("<= 0x10000"))
                    break;
                if (tempLine.Contains("Could not read memory"))
                    break;
                // Splitting on single spaces gives the address as token 0 and the "=" sign as
                // token 1, followed by the byte tokens.
                codeListItems = Regex.Split(tempLine, " ");

                // Because `k` starts at 1 and indexes `k + 1`, tokens 2 up to the last one are
                // read. For "08000000 = 1A 2B" that gives 1A and 2B.
                for (int k = 1; k < codeListItems.Length - 1; k++)
                {
                    // Once `size` bytes are stored, further tokens are ignored. If the dump holds
                    // fewer, the rest of `pData` keeps its earlier contents.
                    if (i < size)
                    {
                        pData[i] = (byte)ShareParameter.StringToInt32(codeListItems[k + 1].ToString(), JlinkCommunication.AT32F415_OTP2_LENGTH);
                        i++;
                    }
                    else
                        break;
                }
            }
            // The result is true once a start line was found, even if fewer than `size` bytes were
            // parsed.
            return true;
        }

        /// <summary>
        /// Programs a binary file at the given address text. `FileInMemoPos` picks the device name
        /// and whether bank-3 setup is done. Success is decided only from the tool's output: the
        /// method returns true when a flash-download line is followed by an "O.K." line and then a
        /// reset-type prompt.
        /// </summary>
        public bool DownloadToDevice(string strFilePath, string strFileAddr, uint FileInMemoPos, MCUSERIALS MCUType)
        {
            if (!PreConnect())
                return false;

            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // `watch` is started and stopped around the session without a `Reset`, so by the
                // Stopwatch rules its elapsed time adds up across calls.
                watch.Start();

                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);

                // Position flags with bit 0x02, 0x04 or 0x08 set get a universal device name;
                // others get `AT32Device`.
                string DeviceName = GetUniversalDeviceName(FileInMemoPos);
                if (DeviceNameWithDash())
                    p.StandardInput.WriteLine("device -" + GetUniversalDeviceName(FileInMemoPos));
                else
                    p.StandardInput.WriteLine("device " + GetUniversalDeviceName(FileInMemoPos));

                p.StandardInput.WriteLine("connect");
                if (0 == ShareParameter.PortNum)
                    p.StandardInput.WriteLine("-1,-1");

                int resetNum = 0;
                if (1 == ShareParameter.ResetMode)
                    resetNum = 2;
                p.StandardInput.WriteLine("RsetType " + resetNum.ToString());
                p.StandardInput.WriteLine("r");

                CloseWatchdog(MCUType);

                // Only bit 0x02 triggers the bank-3 register setup. A flag of 4 changes the device
                // name but skips this setup.
                if (((FileInMemoPos & 0x02) == 0x02))
                {
                    EnableBank3Function(ShareParameter.Bank3Type.ToString(), ShareParameter.Bank3FLASHDA);
                }
                // The 1 s pause comes before `loadbin`, after the watchdog and bank-3 writes.
                Thread.Sleep(1000);
                // The path is quoted so paths with spaces reach the tool as one argument.
                // `strFileAddr` is passed as given.
                p.StandardInput.WriteLine("loadbin \"" + strFilePath + "\" " + strFileAddr);

                // A second reset after the download is needed because the success check below
                // looks for the reset-type prompt two lines after the download message.
                resetNum = 0;
                if (1 == ShareParameter.ResetMode)
                    resetNum = 2;
                p.StandardInput.WriteLine("RsetType " + resetNum.ToString());
                p.StandardInput.WriteLine("r");
                p.StandardInput.WriteLine("q");

                string strInfo = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                StreamWriter sw = new StreamWriter("loadbinstatus.txt");
                sw.Write(strInfo);
                sw.Close();

                watch.Stop();
                // The wait is capped at 100 s, since a large download can take much longer than
                // the 5 s used elsewhere.
                p.WaitForExit(100 * 1000);
                p.Close();
            }

            string line = string.Empty;
            string[] allLines;
            if (File.Exists("loadbinstatus.txt"))
            {
                allLines = File.ReadAllLines("loadbinstatus.txt");
                File.Delete("loadbinstatus.txt");
            }
            else
                return false;
            // The loop stops two lines early, so `allLines[i + 2]` is always in range.
            for (int i = 0; i < allLines.Length - 2; i++)
            {
                if (allLines[i].Contains("J-Link: Flash download"))
                {
                    // All three lines must line up: the download message, then a line containing
                    // "O.K.", then the reset prompt. A failed or missing message leaves the method
                    // to return false.
                    if (allLines[i + 2].Contains("J-Link>Reset type"))
                    {
                        line = allLines[i + 1];
                        if (line.Contains("O.K."))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Maps the selected device series and its configured flash options to a tool device name
        /// for the given position flags. Any combination that matches no branch falls through to
        /// `AT32Device`, and so does a position without bits 0x02, 0x04 or 0x08.
        /// </summary>
        public string GetUniversalDeviceName(uint FileInMemoPos)
        {
            // Bits 0x02, 0x04 and 0x08 can each turn on the lookup on their own. For example, 1
            // skips it and returns `AT32Device`, while 2, 4 or 8 enter it.
            if (!(((FileInMemoPos & 0x02) != 0x02) && ((FileInMemoPos & 0x04) != 0x04)) || (FileInMemoPos & 0x08) == 0x08)
            {
                // AT32F403 names depend on `Bank3Type` (1 or 2) and `FlashSectorSize` (1024 or
                // 2048). Any other value falls through to `AT32Device`.
                if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403_1
                    || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403_2)
                {
                    if (1 == ShareParameter.Bank3Type && 1024 == ShareParameter.FlashSectorSize)
                        return "AT32F403_UNIVERSAL_TYPE1_1KPAGE";
                    else if (1 == ShareParameter.Bank3Type && 2048 == ShareParameter.FlashSectorSize)
                        return "AT32F403_UNIVERSAL_TYPE1_2KPAGE";
                    else if (2 == ShareParameter.Bank3Type && 1024 == ShareParameter.FlashSectorSize)
                        return "AT32F403_UNIVERSAL_TYPE2_1KPAGE";
                    else if (2 == ShareParameter.Bank3Type && 2048 == ShareParameter.FlashSectorSize)
                        return "AT32F403_UNIVERSAL_TYPE2_2KPAGE";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F413)
                {
                    // AT32F413 adds `Bank3Remap` (0 or 1) on top of type and sector size. For
                    // example, type 2, size 2048 and remap 1 give
                    // "AT32F413_UNIVERSAL_TYPE2_REMAP_2KPAGE".
                    if (1 == ShareParameter.Bank3Type && 1024 == ShareParameter.FlashSectorSize)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32F413_UNIVERSAL_TYPE1_NOREMAP_1KPAGE";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32F413_UNIVERSAL_TYPE1_REMAP_1KPAGE";
                    }
                    else if (1 == ShareParameter.Bank3Type && 2048 == ShareParameter.FlashSectorSize)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32F413_UNIVERSAL_TYPE1_NOREMAP_2KPAGE";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32F413_UNIVERSAL_TYPE1_REMAP_2KPAGE";
                    }
                    else if (2 == ShareParameter.Bank3Type && 1024 == ShareParameter.FlashSectorSize)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32F413_UNIVERSAL_TYPE2_NOREMAP_1KPAGE";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32F413_UNIVERSAL_TYPE2_REMAP_1KPAGE";
                    }
                    else if (2 == ShareParameter.Bank3Type && 2048 == ShareParameter.FlashSectorSize)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32F413_UNIVERSAL_TYPE2_NOREMAP_2KPAGE";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32F413_UNIVERSAL_TYPE2_REMAP_2KPAGE";
                    }
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403A)
                {
                    // The AT32F403A, AT32F407 and AT32A403A branches choose by `Bank3Type` and
                    // `Bank3Remap` only; sector size is not checked.
                    if (1 == ShareParameter.Bank3Type)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32F403A_UNIVERSAL_TYPE1_NOREMAP";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32F403A_UNIVERSAL_TYPE1_REMAP";
                    }
                    else if (2 == ShareParameter.Bank3Type)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32F403A_UNIVERSAL_TYPE2_NOREMAP";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32F403A_UNIVERSAL_TYPE2_REMAP";
                    }
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F407)
                {
                    if (1 == ShareParameter.Bank3Type)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32F407_UNIVERSAL_TYPE1_NOREMAP";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32F407_UNIVERSAL_TYPE1_REMAP";
                    }
                    else if (2 == ShareParameter.Bank3Type)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32F407_UNIVERSAL_TYPE2_NOREMAP";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32F407_UNIVERSAL_TYPE2_REMAP";
                    }
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32A403A)
                {
                    if (1 == ShareParameter.Bank3Type)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32A403A_UNIVERSAL_TYPE1_NOREMAP";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32A403A_UNIVERSAL_TYPE1_REMAP";
                    }
                    else if (2 == ShareParameter.Bank3Type)
                    {
                        if (0 == ShareParameter.Bank3Remap)
                            return "AT32A403A_UNIVERSAL_TYPE2_NOREMAP";
                        else if (1 == ShareParameter.Bank3Remap)
                            return "AT32A403A_UNIVERSAL_TYPE2_REMAP";
                    }
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F415)
                {
                    // The remaining series choose by exact `FlashSize` text such as "64KB". A size
                    // written any other way, or not listed for that series, falls through to
                    // `AT32Device`.
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32F415_APMODE_64";
                    else if ("128KB" == ShareParameter.FlashSize)
                        return "AT32F415_APMODE_128";
                    else if ("256KB" == ShareParameter.FlashSize)
                        return "AT32F415_APMODE_256";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32WB415)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32WB415_APMODE_64";
                    else if ("128KB" == ShareParameter.FlashSize)
                        return "AT32WB415_APMODE_128";
                    else if ("256KB" == ShareParameter.FlashSize)
                        return "AT32WB415_APMODE_256";

                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F421)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32F421_APMODE_64";
                    else if ("32KB" == ShareParameter.FlashSize)
                        return "AT32F421_APMODE_32";
                    else if ("16KB" == ShareParameter.FlashSize)
                        return "AT32F421_APMODE_16";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F425)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32F425_APMODE_64";
                    else if ("32KB" == ShareParameter.FlashSize)
                        return "AT32F425_APMODE_32";
                    else if ("16KB" == ShareParameter.FlashSize)
                        return "AT32F425_APMODE_16";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32L021)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32L021_APMODE_64";
                    else if ("32KB" == ShareParameter.FlashSize)
                        return "AT32L021_APMODE_32";
                    else if ("16KB" == ShareParameter.FlashSize)
                        return "AT32L021_APMODE_16";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F423)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32F423_APMODE_64";
                    else if ("128KB" == ShareParameter.FlashSize)
                        return "AT32F423_APMODE_128";
                    else if ("256KB" == ShareParameter.FlashSize)
                        return "AT32F423_APMODE_256";

                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32A423)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32A423_APMODE_64";
                    else if ("128KB" == ShareParameter.FlashSize)
                        return "AT32A423_APMODE_128";
                    else if ("256KB" == ShareParameter.FlashSize)
                        return "AT32A423_APMODE_256";

                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32M412)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32M412_APMODE_64";
                    else if ("128KB" == ShareParameter.FlashSize)
                        return "AT32M412_APMODE_128";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32M416)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32M416_APMODE_64";
                    else if ("128KB" == ShareParameter.FlashSize)
                        return "AT32M416_APMODE_128";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32G412)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32G412_APMODE_64";
                    else if ("128KB" == ShareParameter.FlashSize)
                        return "AT32G412_APMODE_128";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F405)
                {
                    if ("128KB" == ShareParameter.FlashSize)
                        return "AT32F405_APMODE_128";
                    else if ("256KB" == ShareParameter.FlashSize)
                        return "AT32F405_APMODE_256";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F402)
                {
                    if ("128KB" == ShareParameter.FlashSize)
                        return "AT32F402_APMODE_128";
                    else if ("256KB" == ShareParameter.FlashSize)
                        return "AT32F402_APMODE_256";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F490)
                {
                    if ("128KB" == ShareParameter.FlashSize)
                        return "AT32F490_APMODE_128";
                    else if ("256KB" == ShareParameter.FlashSize)
                        return "AT32F490_APMODE_256";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F455)
                {
                    if ("256KB" == ShareParameter.FlashSize)
                        return "AT32F455_APMODE_256";
                    else if ("512KB" == ShareParameter.FlashSize)
                        return "AT32F455_APMODE_512";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F456)
                {
                    if ("256KB" == ShareParameter.FlashSize)
                        return "AT32F456_APMODE_256";
                    else if ("512KB" == ShareParameter.FlashSize)
                        return "AT32F456_APMODE_512";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F457)
                {
                    if ("256KB" == ShareParameter.FlashSize)
                        return "AT32F457_APMODE_256";
                    else if ("512KB" == ShareParameter.FlashSize)
                        return "AT32F457_APMODE_512";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F422)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32F422_APMODE_64";
                    else if ("128KB" == ShareParameter.FlashSize)
                        return "AT32F422_APMODE_128";
                }
                else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F426)
                {
                    if ("64KB" == ShareParameter.FlashSize)
                        return "AT32F426_APMODE_64";
                    else if ("128KB" == ShareParameter.FlashSize)
                        return "AT32F426_APMODE_128";
                }
            }
            // Series with no branch here, AT32F435 and AT32F437 among them, always get the
            // configured device name.
            return ShareParameter.AT32Device;
        }
    }
}
