/*
 * Drives the J-Link command-line program as a child process to read from and act on an AT32
 * target. Each public method checks PreConnect, starts the shared process p under lockThis, and
 * pipes a common opening script: probe selection, speed, device, connect, reset type and reset. It
 * then adds its own memory reads and writes and ends with q. The text output goes to a scratch
 * file in the working directory (memo.txt or data1.txt), which is read back line by line and
 * deleted, then scanned for the echoed address of the word wanted. The sector CRC checks compare
 * each word read from 400220F8 with the caller's expected array in order; dispatchers choose a
 * variant by PortNum, and all settings come from the static ShareParameter.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32.SafeHandles;
using System.Threading;


namespace MivoNia
{
    public partial class JlinkCommunication
    {
        /// <summary>
        /// Builds a J-Link device name for the external bank from the chip family, Bank3Type (1 or
        /// 2) and Bank3Remap (0 or 1), with Bank3Size appended. For example, AT32F407 with type 2,
        /// remap 1 and size 16 gives AT32F407_EXT_TYPE2_REAMP1_16.
        /// </summary>
        public string GetSPIMDeviceName()
        {
            if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F413)
            {
                if (ShareParameter.Bank3Type == 1)
                {
                    if(ShareParameter.Bank3Remap == 0)  return "AT32F413_EXT_TYPE1_REAMP0_" + ShareParameter.Bank3Size;
                    if (ShareParameter.Bank3Remap == 1) return "AT32F413_EXT_TYPE1_REAMP1_" + ShareParameter.Bank3Size;
                }
                else if (ShareParameter.Bank3Type == 2)
                {
                    if (ShareParameter.Bank3Remap == 0) return "AT32F413_EXT_TYPE2_REAMP0_" + ShareParameter.Bank3Size;
                    if (ShareParameter.Bank3Remap == 1) return "AT32F413_EXT_TYPE2_REAMP1_" + ShareParameter.Bank3Size;
                }
            }
            else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403_1 || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403_2)
            {
                // Both AT32F403 serial values share one name set, and the remap value is not part
                // of it. Type 1 with size 16 gives AT32F403_EXT_TYPE1_16 whatever Bank3Remap
                // holds.
                if (ShareParameter.Bank3Type == 1)
                {
                    return "AT32F403_EXT_TYPE1_" + ShareParameter.Bank3Size;
                }
                else if (ShareParameter.Bank3Type == 2)
                {
                    return "AT32F403_EXT_TYPE2_" + ShareParameter.Bank3Size;
                }
            }
            else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F403A)
            {
                if (ShareParameter.Bank3Type == 1)
                {
                    if (ShareParameter.Bank3Remap == 0) return "AT32F403A_EXT_TYPE1_REAMP0_" + ShareParameter.Bank3Size;
                    if (ShareParameter.Bank3Remap == 1) return "AT32F403A_EXT_TYPE1_REAMP1_" + ShareParameter.Bank3Size;
                }
                else if (ShareParameter.Bank3Type == 2)
                {
                    if (ShareParameter.Bank3Remap == 0) return "AT32F403A_EXT_TYPE2_REAMP0_" + ShareParameter.Bank3Size;
                    if (ShareParameter.Bank3Remap == 1) return "AT32F403A_EXT_TYPE2_REAMP1_" + ShareParameter.Bank3Size;
                }
            }
            else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32F407)
            {
                if (ShareParameter.Bank3Type == 1)
                {
                    if (ShareParameter.Bank3Remap == 0) return "AT32F407_EXT_TYPE1_REAMP0_" + ShareParameter.Bank3Size;
                    if (ShareParameter.Bank3Remap == 1) return "AT32F407_EXT_TYPE1_REAMP1_" + ShareParameter.Bank3Size;
                }
                else if (ShareParameter.Bank3Type == 2)
                {
                    if (ShareParameter.Bank3Remap == 0) return "AT32F407_EXT_TYPE2_REAMP0_" + ShareParameter.Bank3Size;
                    if (ShareParameter.Bank3Remap == 1) return "AT32F407_EXT_TYPE2_REAMP1_" + ShareParameter.Bank3Size;
                }
            }
            else if (ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32A403A)
            {
                if (ShareParameter.Bank3Type == 1)
                {
                    if (ShareParameter.Bank3Remap == 0) return "AT32A403A_EXT_TYPE1_REAMP0_" + ShareParameter.Bank3Size;
                    if (ShareParameter.Bank3Remap == 1) return "AT32A403A_EXT_TYPE1_REAMP1_" + ShareParameter.Bank3Size;
                }
                else if (ShareParameter.Bank3Type == 2)
                {
                    if (ShareParameter.Bank3Remap == 0) return "AT32A403A_EXT_TYPE2_REAMP0_" + ShareParameter.Bank3Size;
                    if (ShareParameter.Bank3Remap == 1) return "AT32A403A_EXT_TYPE2_REAMP1_" + ShareParameter.Bank3Size;
                }
            }
            // Reached for any other family, and also when the family matches but type or remap has
            // no name, e.g. AT32F413 with Bank3Remap 2.
            return ShareParameter.AT32Device;
        }

        /// <summary>
        /// Runs one J-Link session that connects, applies the configured reset type, resets the
        /// target, sends g to let it run and then quits. The output is redirected but not read
        /// back, and the stopwatch brackets only the scripted commands.
        /// </summary>
        public void RestAndRun(MCUSERIALS MCUType)
        {
            // PreConnect gates every session in this file; if it fails, nothing is started and the
            // method returns its failure result.
            if (!PreConnect())
                return;
            lock (lockThis)
            {
                // The same Process object p is reused by every method, so its start settings are
                // assigned again before each start; each method holds lockThis while driving p.
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;

                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();

                watch.Start();
                // J-Link versions at or above JLINK_MIN_VERSION get the Port setting after si,
                // older ones the numeric PortNum.
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine(("si " + ShareParameter.Port));
                else
                    p.StandardInput.WriteLine(("si " + ShareParameter.PortNum));
                p.StandardInput.WriteLine(("speed " + ShareParameter.Speed));

                // Names containing Cortex- are sent unchanged; other names get a leading dash only
                // when DeviceNameWithDash returns true.
                if (ShareParameter.AT32Device.Contains("Cortex-"))
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }

                p.StandardInput.WriteLine(("connect"));

                // Only when PortNum is 0 is the extra line -1,-1 sent straight after connect;
                // every session in this file repeats this step.
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine(("-1,-1"));

                // Here the watchdog step is queued before the reset-type and reset commands,
                // whereas the other methods queue it after r.
                CloseWatchdog(MCUType);

                // ResetMode 1 maps to reset type 2; any other ResetMode value sends 0.
                int resetType = 0;
                if (ShareParameter.ResetMode == 1)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType " + resetType.ToString());

                // r resets the core, g resumes execution and q ends the session so the process can
                // exit.
                p.StandardInput.WriteLine(("r"));
                p.StandardInput.WriteLine(("g"));
                p.StandardInput.WriteLine(("q"));
                watch.Stop();
                // Waits at most 5 seconds for J-Link to exit before releasing the process handle.
                p.WaitForExit(5000);
                p.Close();
            }
        }

        /// <summary>
        /// Finds which bank setting makes the word at 08400000 writable. It tries bank 2 and then
        /// bank 1, each in a fresh session, and returns the first bank whose test pattern AABBCCDD
        /// reads back. It returns 0 when neither bank matches, when PreConnect fails or when the
        /// output file is missing.
        /// </summary>
        public int SPIMAutoDetect(MCUSERIALS MCUType)
        {
            int bank = 0;
            // The loop counts down, so bank 2 is tried before bank 1, and the loop ends after bank
            // 1.
            bank = 2;
            for(;  bank > 0; bank--)
            {

                // PreConnect is checked on each pass; a failure on the second pass returns 0 even
                // though bank 2 was already tried.
                if (!PreConnect())
                    return 0;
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
                        p.StandardInput.WriteLine(("si " + ShareParameter.Port));
                    else
                        p.StandardInput.WriteLine(("si " + ShareParameter.PortNum));
                    p.StandardInput.WriteLine(("speed " + ShareParameter.Speed));

                    // The device name comes from GetUniversalDeviceName(2) whatever bank is being
                    // tried; only the argument to EnableBank3Function changes from pass to pass.
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + GetUniversalDeviceName(2));  //!!!固定用SPIM2 安全bit判断
                    else
                        p.StandardInput.WriteLine("device " + GetUniversalDeviceName(2));  //!!!固定用SPIM2 安全bit判断

                    p.StandardInput.WriteLine(("connect"));

                    if (ShareParameter.PortNum == 0)
                        p.StandardInput.WriteLine(("-1,-1"));

                    int resetType = 0;
                    if (ShareParameter.ResetMode == 1)
                        resetType = 2;
                    p.StandardInput.WriteLine("RsetType " + resetType.ToString());

                    p.StandardInput.WriteLine(("r"));

                    CloseWatchdog(MCUType);
                    // The current bank is passed as text ("2" or "1") together with Bank3FLASHDA;
                    // this runs after the reset and watchdog step and before the test write.
                    EnableBank3Function(Convert.ToString(bank), ShareParameter.Bank3FLASHDA);

                    // The pattern write is bracketed by writing 1 and then 0 to this register,
                    // with the 100 ms pause between the pattern write and the 0 write.
                    p.StandardInput.WriteLine("w4 40022090 1"); //FLASHCTL->B2CFG
                    //working at 08400000

                    p.StandardInput.WriteLine("w4 08400000 AABBCCDD");
                    System.Threading.Thread.Sleep(100);
                    p.StandardInput.WriteLine("w4 40022090 0"); //FLASHCTL->B2CFG

                    // This readback is the line the parse below looks for; the word is then set
                    // back to FFFFFFFF in the same session.
                    p.StandardInput.WriteLine("mem32 08400000 1");
                    p.StandardInput.WriteLine("w4 08400000 FFFFFFFF");



                    p.StandardInput.WriteLine(("q"));
                    // ReadToEnd returns only when J-Link closes its output after q, so the text
                    // holds the replies to every command queued above.
                    string output = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();

                    // Output passes through memo.txt in the working directory. The CRC methods use
                    // the same file name, so the file is read and deleted under the lock too.
                    StreamWriter streamWriter = new StreamWriter("memo.txt");
                    streamWriter.Write(output);
                    streamWriter.Close();

                    p.StandardInput.AutoFlush = true;
                    p.WaitForExit();
                    p.Close();
                    // 判断是否成功读出数据 mem32 08400000 1  
                    // AT32F435_437 08400000 存放扩展存储的第一个地址数据
                    string userData = string.Empty;
                    int i = 0;
                    string[] dataLines;
                    // A missing file ends the whole search with 0 rather than moving on to the
                    // next bank.
                    if (File.Exists("memo.txt"))
                    {
                        dataLines = File.ReadAllLines("memo.txt");
                        File.Delete("memo.txt");

                    }
                    else
                        return 0;

                    for (i = 0; i < dataLines.Length; i++)
                    {
                        if (dataLines[i].Contains("08400000 = "))
                        {
                            // Takes the eight characters that end one before the last character of
                            // the first matching line; matching on "08400000 = " ensures the line
                            // is long enough.
                            userData = dataLines[i].Substring(dataLines[i].Length - 9, 8);
                            break;
                        }
                    }


                    // The comparison ignores case. userData stays empty if no line matched, which
                    // fails the test and moves on to the next bank.
                    if (userData.ToUpper().Equals("AABBCCDD"))
                    {
                        return bank;
                    }
                }
            }
            return 0;

        }

        /// <summary>
        /// Reads 12 bytes at 1FFFF7E8 with mem8 and stores them in UID[0..11], so UID must hold at
        /// least 12 bytes. Returns 0 on success and 1 when PreConnect fails, the output file is
        /// missing or no full line of bytes is found.
        /// </summary>
        public byte GetDeviceUid(byte[] UID, MCUSERIALS MCUType)
        {
            if (!PreConnect())
                return 1;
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
                    p.StandardInput.WriteLine(("si " + ShareParameter.Port));
                else
                    p.StandardInput.WriteLine(("si " + ShareParameter.PortNum));
                p.StandardInput.WriteLine(("speed " + ShareParameter.Speed));

                // From BANK3_JLINK_VERSION on, the configured device name is used as in the other
                // methods; older J-Link versions get the generic Cortex-M4 device instead.
                if (ShareParameter.JlinkVersion >= BANK3_JLINK_VERSION)
                {
                    if (ShareParameter.AT32Device.Contains("Cortex-"))
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    else
                    {
                        if (DeviceNameWithDash())
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        else
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }
                }
                else
                {
                    p.StandardInput.WriteLine("device Cortex-M4");
                }

                p.StandardInput.WriteLine(("connect"));

                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine(("-1,-1"));

                int resetType = 0;
                if (ShareParameter.ResetMode == 1)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType " + resetType.ToString());

                p.StandardInput.WriteLine(("r"));

                CloseWatchdog(MCUType);

                // 0C asks for twelve bytes, matching the twelve entries parsed below.
                p.StandardInput.WriteLine(("mem8 1FFFF7E8 0C"));
                p.StandardInput.WriteLine(("q"));

                string output = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();

                // This method uses its own scratch file, data1.txt, rather than memo.txt.
                StreamWriter streamWriter = new StreamWriter("data1.txt");
                streamWriter.Write(output);
                streamWriter.Close();
                p.Close();
            }

            string uidReadData = string.Empty;

            int i = 0;

            string[] dataLines;
            if (File.Exists("data1.txt"))
            {
                dataLines = File.ReadAllLines("data1.txt");
                File.Delete("data1.txt");
            }
            else
                return 1;

            for (i = 0; i < dataLines.Length; i++)
            {
                if (dataLines[i].Contains("1FFFF7E8 = "))
                {
                    // Keeps 35 characters ending one before the line's last character. That is
                    // twelve two-digit hex bytes with single spaces between them: 12 × 3 − 1 = 35.
                    uidReadData = dataLines[i].Substring(dataLines[i].Length - 36, 35);
                    break;
                }
            }

            // An empty result means no line matched; anything shorter than 35 characters cannot
            // hold all twelve bytes.
            if (uidReadData.Length < 35)
                return 1;

            // Byte i starts at offset 3·i, so byte 0 is characters 0–1 and byte 11 is characters
            // 33–34. Each pair goes through StringToInt32 and is cast to a byte.
            for (i = 0; i < 12; i++)
            {
                UID[i] = (byte)ShareParameter.StringToInt32(uidReadData.Substring(0 + i * 3, 2), AT32F415_OTP2_LENGTH);
            }


            return 0;
        }

        /// <summary>
        /// Reads one CRC for a run of sectors. It writes an encoded start word to 400220F4, waits 2
        /// seconds, reads 400220F8 and returns that word in pCrcValue. When CRCInSlib is true, the
        /// read is bracketed by setting and clearing SLIB.PCFG. It returns true only if a matching
        /// output line was found.
        /// </summary>
        public Boolean JLINKGetTargetCRCValue_Method_1(ushort sectorIndex, ushort sectorNum, bool CRCInSlib, out uint pCrcValue)
        {

            UInt32 fileCrc32Value = 0;

            // pCrcValue stays 0 on every failure path.
            pCrcValue = 0;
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
                    p.StandardInput.WriteLine(("si " + ShareParameter.Port));
                else
                    p.StandardInput.WriteLine(("si " + ShareParameter.PortNum));
                p.StandardInput.WriteLine(("speed " + ShareParameter.Speed));
                if (ShareParameter.AT32Device.Contains("Cortex-"))
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine(("connect"));

                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine(("-1,-1"));

                int resetType = 0;
                if (ShareParameter.ResetMode == 1)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType " + resetType.ToString());

                p.StandardInput.WriteLine(("r"));
                CloseWatchdog(ShareParameter.AT32DeviceSerial);

                uint crcStartAddr = 0;
                if (CRCInSlib)
                {
                    p.StandardInput.WriteLine(("w4 4002209C 1"));  //SLIB.PCFG = 1
                }
                // The word packs sectorIndex into the low bits and sectorNum shifted left by 7
                // above it, on top of 0x4000. sectorIndex 5 with sectorNum 3 gives 0x4000 + 0x180
                // + 5 = 0x4185, sent as 00004185. sectorIndex stays out of the sectorNum bits only
                // while it is below 128.
                crcStartAddr = 0x4000 + ((UInt32)(sectorNum) << 7) + (UInt32)(sectorIndex);

                p.StandardInput.WriteLine(("w4 400220F4 " + crcStartAddr.ToString("X8")));
                // Fixed 2-second pause before the read command is written; the sector-list
                // variants use much shorter pauses per sector.
                Thread.Sleep(2000);
                p.StandardInput.WriteLine(("mem32 400220F8 1"));
                if (CRCInSlib)
                {
                    p.StandardInput.WriteLine(("w4 4002209C 0"));  //SLIB.PCFG = 0
                }
                p.StandardInput.WriteLine(("q"));

                string output = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();

                StreamWriter streamWriter = new StreamWriter("memo.txt");
                streamWriter.Write(output);
                streamWriter.Close();
                p.Close();

                fileCrc32Value = 0;

                string memo400220F8hex = "400220F8";


                string[] dataLines;
                if (File.Exists("memo.txt"))
                {
                    dataLines = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return false;

                // The first line that echoes the address, either after the J-Link> prompt or as
                // "address = value", supplies the result; later matches are ignored.
                for (int j = 0; j < dataLines.Length; j++)
                {
                    if (dataLines[j].Contains("J-Link>" + memo400220F8hex) || dataLines[j].Contains(memo400220F8hex + " = "))
                    {
                        // The value text is the eight characters before the line's last character,
                        // converted by StringToUInt32.
                        string subString1 = dataLines[j].Substring(dataLines[j].Length - 9, 8);
                        fileCrc32Value = ShareParameter.StringToUInt32(subString1, AT32F415_OTP2_LENGTH);
                        pCrcValue = fileCrc32Value;
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Picks the batched, session-per-batch variant when PortNum is 0 and the single-session
        /// variant otherwise. Both return true only when every sector's CRC matches pFileCrcValue
        /// in order.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_1(int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            if (ShareParameter.PortNum == 0)
                return JLINKGetTargetSectorCRCValue_Method_1_JTAG(aSectorIndexs, pFileCrcValue);
            else
                return JLINKGetTargetSectorCRCValue_Method_1_SWD(aSectorIndexs, pFileCrcValue);
        }

        /// <summary>
        /// Checks a list of sectors in one session. For each entry of aSectorIndexs it writes
        /// 0x4080 plus the index to 400220F4, pauses 10 ms and reads 400220F8, toggling SLIB.PCFG
        /// around sectors inside the active SLIB page range. Results are matched one to one, in
        /// order, against pFileCrcValue, so both arrays must list sectors in the same order.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_1_SWD(int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            Byte slibActivationFlag = 0;
            UInt16 slibStartPage = 0;
            UInt16 slibLengthPage = 0;
            UInt16 slibEndPage = 0;
            UInt16 pageCount = 0;

            // SLIB status is fetched in its own step before this session, and a return of 1
            // aborts. Only the activation flag and the start and end pages are used below.
            if (JLINKGetSlibStatus_Method_1_2(out slibActivationFlag, out slibStartPage, out slibLengthPage, out slibEndPage, out pageCount) == 1)
            {
                return false;
            }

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
                    p.StandardInput.WriteLine(("si " + ShareParameter.Port));
                else
                    p.StandardInput.WriteLine(("si " + ShareParameter.PortNum));
                p.StandardInput.WriteLine(("speed " + ShareParameter.Speed));
                if (ShareParameter.AT32Device.Contains("Cortex-"))
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine(("connect"));

                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine(("-1,-1"));

                int resetType = 0;
                if (ShareParameter.ResetMode == 1)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType " + resetType.ToString());

                p.StandardInput.WriteLine(("r"));
                
                CloseWatchdog(ShareParameter.AT32DeviceSerial);

                uint crcStartAddr = 0;
                for (int j = 0; j < aSectorIndexs.Length; j++)
                {
                    // The range is inclusive: with SLIB on pages 10 to 12, sectors 10, 11 and 12
                    // get the PCFG bracket and sector 13 does not.
                    if (slibActivationFlag == 1)
                    {
                        if ((aSectorIndexs[j] >= slibStartPage) && (aSectorIndexs[j] <= (slibEndPage)))
                        {
                            p.StandardInput.WriteLine(("w4 4002209C 1"));  //SLIB.PCFG = 1
                        }
                    }
                    // Sector 5 gives 0x4085, written as 00004085.
                    crcStartAddr = 0x4080 + (UInt32)aSectorIndexs[j];

                    p.StandardInput.WriteLine(("w4 400220F4 " + crcStartAddr.ToString("X8")));
                    System.Threading.Thread.Sleep(10);
                    p.StandardInput.WriteLine(("mem32 400220F8 1"));
                    if (slibActivationFlag == 1)
                    {
                        if ((aSectorIndexs[j] >= slibStartPage) && (aSectorIndexs[j] <= (slibEndPage)))
                        {
                            p.StandardInput.WriteLine(("w4 4002209C 0"));  //SLIB.PCFG = 0
                        }
                    }
                }
                p.StandardInput.WriteLine(("q"));

                // The whole command list is sent before any output is read, so all reads come back
                // in one block after q.
                string output = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();

                StreamWriter streamWriter = new StreamWriter("memo.txt");
                streamWriter.Write(output);
                streamWriter.Close();
                p.Close();

                UInt32 fileCrc32Value = 0;
                int pfileNumIndex = 0;  //从0开始依次增加

                string memo400220F8hex = "400220F8";


                string[] dataLines;
                if (File.Exists("memo.txt"))
                {
                    dataLines = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return false;

                // pfileNumIndex advances once per matching line, pairing the k-th read with
                // pFileCrcValue[k]; the first mismatch returns false at once.
                for (int j = 0; j < dataLines.Length; j++)
                {
                    if (dataLines[j].Contains("J-Link>" + memo400220F8hex) || dataLines[j].Contains(memo400220F8hex + " = "))
                    {
                        string subString1 = dataLines[j].Substring(dataLines[j].Length - 9, 8);
                        fileCrc32Value = ShareParameter.StringToUInt32(subString1, AT32F415_OTP2_LENGTH);
                        if (fileCrc32Value != pFileCrcValue[pfileNumIndex])
                            return false;
                        pfileNumIndex += 1; //找到下一个

                    }
                }
                // Fails when nothing was read or when fewer values came back than expected; e.g. 4
                // expected values with 3 matching lines gives false.
                if ((pfileNumIndex == 0) || (pfileNumIndex != pFileCrcValue.Length))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Same check as the SWD variant, but split into batches of 10 sectors, each in its own
        /// J-Link session with a 500 ms pause after the watchdog step. pfileNumIndex carries across
        /// batches, so the k-th expected value still pairs with the k-th sector overall.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_1_JTAG(int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            Byte slibActivationFlag = 0;
            UInt16 slibStartPage = 0;
            UInt16 slibLengthPage = 0;
            UInt16 slibEndPage = 0;
            UInt16 pageCount = 0;

            if (JLINKGetSlibStatus_Method_1_2(out slibActivationFlag, out slibStartPage, out slibLengthPage, out slibEndPage, out pageCount) == 1)
            {
                return false;
            }

            if (!PreConnect())
                return false;
            // The batch count is the ceiling of Length / 10: 25 sectors give 3 batches of 10, 10
            // and 5, and 20 give exactly 2. An empty list gives 0 batches.
            int numLimit = 10;
            int batchNum = 0;
            if (aSectorIndexs.Length % numLimit == 0)     //因jlink传输数据上限
                batchNum = aSectorIndexs.Length / numLimit;
            else
                batchNum = aSectorIndexs.Length / numLimit + 1;

            UInt32 fileCrc32Value = 0;
            int pfileNumIndex = 0;  //从0开始依次增加

            for (int i = 0; i < batchNum; i++)
            {
                // The lock is taken per batch, so it is released between sessions.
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
                        p.StandardInput.WriteLine(("si " + ShareParameter.Port));
                    else
                        p.StandardInput.WriteLine(("si " + ShareParameter.PortNum));
                    p.StandardInput.WriteLine(("speed " + ShareParameter.Speed));
                    if (ShareParameter.AT32Device.Contains("Cortex-"))
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    else
                    {
                        if (DeviceNameWithDash())
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        else
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }

                    p.StandardInput.WriteLine(("connect"));

                    if (ShareParameter.PortNum == 0)
                        p.StandardInput.WriteLine(("-1,-1"));

                    int resetType = 0;
                    if (ShareParameter.ResetMode == 1)
                        resetType = 2;
                    p.StandardInput.WriteLine("RsetType " + resetType.ToString());

                    p.StandardInput.WriteLine(("r"));

                    CloseWatchdog(ShareParameter.AT32DeviceSerial);
                    Thread.Sleep(500);

                    uint crcStartAddr = 0;
                    for (int j = 0; j < numLimit; j++)
                    {
                        // index runs from i*10 to i*10+9; the break stops the last, partial batch
                        // at the end of the array.
                        int index = i * numLimit + j;
                        if (index >= aSectorIndexs.Length)
                        {
                            break;
                        }
                        
                        if (slibActivationFlag == 1)
                        {
                            if ((aSectorIndexs[index] >= slibStartPage) && (aSectorIndexs[index] <= (slibEndPage)))
                            {
                                p.StandardInput.WriteLine(("w4 4002209C 1"));  //SLIB.PCFG = 1
                            }
                        }

                        crcStartAddr = 0x4080 + (UInt32)aSectorIndexs[index];

                        p.StandardInput.WriteLine(("w4 400220F4 " + crcStartAddr.ToString("X8")));
                        // Through the dispatcher PortNum is 0 here, so 50 ms applies; 10 ms is
                        // used only when this method is called directly with another PortNum.
                        if(ShareParameter.PortNum == 0)
                            System.Threading.Thread.Sleep(50);
                        else
                            System.Threading.Thread.Sleep(10);
                        p.StandardInput.WriteLine(("mem32 400220F8 1"));

                        if (slibActivationFlag == 1)
                        {
                            if ((aSectorIndexs[index] >= slibStartPage) && (aSectorIndexs[index] <= (slibEndPage)))
                            {
                                p.StandardInput.WriteLine(("w4 4002209C 0"));  //SLIB.PCFG = 0
                            }
                        }
                    }
                    p.StandardInput.WriteLine(("q"));

                    string output = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();

                    StreamWriter streamWriter = new StreamWriter("memo.txt");
                    streamWriter.Write(output);
                    streamWriter.Close();
                    p.Close();
                    fileCrc32Value = 0;


                    string memo400220F8hex = "400220F8";


                    string[] dataLines;
                    // A missing file fails the whole check, even after earlier batches matched.
                    if (File.Exists("memo.txt"))
                    {
                        dataLines = File.ReadAllLines("memo.txt");
                        File.Delete("memo.txt");
                    }
                    else
                        return false;

                    for (int j = 0; j < dataLines.Length; j++)
                    {
                        if (dataLines[j].Contains("J-Link>" + memo400220F8hex) || dataLines[j].Contains(memo400220F8hex + " = "))
                        {
                            string subString1 = dataLines[j].Substring(dataLines[j].Length - 9, 8);
                            fileCrc32Value = ShareParameter.StringToUInt32(subString1, AT32F415_OTP2_LENGTH);
                            if (fileCrc32Value != pFileCrcValue[pfileNumIndex])
                                return false;
                            pfileNumIndex += 1; //找到下一个

                        }
                    }
                }
            }
            // Checked once after all batches, so a count short by even one value fails, and an
            // empty sector list fails because pfileNumIndex is 0.
            if ((pfileNumIndex == 0) || (pfileNumIndex != pFileCrcValue.Length))
                return false;
            return true;
        }

        /// <summary>
        /// Like the method 1 single read but with a different start-word layout and no SLIB
        /// handling. The wait before the read scales with sectorNum at 1 second per started block
        /// of 60 sectors.
        /// </summary>
        public bool JLINKGetTargetCRCValue_Method_2(ushort sectorIndex, ushort sectorNum, out uint pCrcValue)
        {

            UInt32 fileCrc32Value = 0;

            pCrcValue = 0;
            if (!PreConnect())
                return false;

            int batchNum = 60;   //CRC值计算时间不固定。调试器和CPU直接频率性能大约影响动态变化0~3倍。一次最多计算60个扇区，超过强度会失败，需要4096个延时
            int txDataaLate = 0; 
            // sectorNum 60 gives 1000 ms, 61 gives 2000 ms, and 0 gives no wait at all.
            if (sectorNum % batchNum == 0)
                txDataaLate = sectorNum / batchNum * 1000;     
            else
                txDataaLate = (sectorNum / batchNum + 1) * 1000;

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
                    p.StandardInput.WriteLine(("si " + ShareParameter.Port));
                else
                    p.StandardInput.WriteLine(("si " + ShareParameter.PortNum));
                p.StandardInput.WriteLine(("speed " + ShareParameter.Speed));
                if (ShareParameter.AT32Device.Contains("Cortex-"))
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine(("connect"));

                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine(("-1,-1"));

                int resetType = 0;
                if (ShareParameter.ResetMode == 1)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType " + resetType.ToString());

                p.StandardInput.WriteLine(("r"));


                CloseWatchdog(ShareParameter.AT32DeviceSerial);

                UInt32 crcStartAddr = 0;
                // Bit 31 is set, sectorNum sits from bit 12 up and sectorIndex below it. sectorNum
                // 2 with sectorIndex 10 gives 0x80000000 + 0x2000 + 0xA = 0x8000200A.
                crcStartAddr = 0x80000000 + ((UInt32)(sectorNum) << 12) + (UInt32)(sectorIndex);


                p.StandardInput.WriteLine(("w4 400220F4 " + crcStartAddr.ToString("X8")));
                System.Threading.Thread.Sleep(txDataaLate);
                p.StandardInput.WriteLine(("mem32 400220F8 1"));
                p.StandardInput.WriteLine(("q"));

                string output = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();

                StreamWriter streamWriter = new StreamWriter("memo.txt");
                streamWriter.Write(output);
                streamWriter.Close();
                p.Close();

                fileCrc32Value = 0;

                string memo400220F8hex = "400220F8";


                string[] dataLines;
                if (File.Exists("memo.txt"))
                {
                    dataLines = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return false;

                for (int j = 0; j < dataLines.Length; j++)
                {
                    // Same parse as method 1: the first echoing line supplies pCrcValue and ends
                    // the method.
                    if (dataLines[j].Contains("J-Link>" + memo400220F8hex) || dataLines[j].Contains(memo400220F8hex + " = "))
                    {
                        string subString1 = dataLines[j].Substring(dataLines[j].Length - 9, 8);
                        fileCrc32Value = ShareParameter.StringToUInt32(subString1, AT32F415_OTP2_LENGTH);
                        pCrcValue = fileCrc32Value;
                        return true;
                    }
                }
            }
            // Reached when no output line echoed 400220F8.
            return false;
        }

        /// <summary>
        /// Same dispatch rule as method 1: PortNum 0 selects the JTAG variant of method 2, and any
        /// other value selects the SWD variant below.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_2(int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            if (ShareParameter.PortNum == 0)
                return JLINKGetTargetSectorCRCValue_Method_2_JTAG(aSectorIndexs, pFileCrcValue);
            else
                return JLINKGetTargetSectorCRCValue_Method_2_SWD(aSectorIndexs, pFileCrcValue);
        }

        /// <summary>
        /// Checks sectors in batches of up to 64, with a fresh session per batch. For each sector
        /// it writes 0x80001000 plus the sector index to 400220F4 and reads 400220F8 after 10 ms;
        /// no SLIB status is consulted. Values are compared in order against pFileCrcValue across
        /// all batches.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_2_SWD(int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            if (!PreConnect())
                return false;


            UInt32 fileCrc32Value = 0;
            int pfileNumIndex = 0;  //从0开始依次增加

            // Unlike the method 1 JTAG variant, the lock is held across every batch, so no other
            // locked session can run until all batches are done.
            lock (lockThis)
            {
                int numLimit = 64;
                int batchNum = 0;
                // 130 sectors give 3 batches (64, 64, 2), and 128 give exactly 2.
                if (aSectorIndexs.Length % numLimit == 0)
                    batchNum = aSectorIndexs.Length / numLimit;
                else
                    batchNum = aSectorIndexs.Length / numLimit + 1;

                for (int i = 0; i < batchNum; i++)
                {
                    p.StartInfo.FileName = ShareParameter.JLinkPath;
                    p.StartInfo.UseShellExecute = false;

                    p.StartInfo.RedirectStandardInput = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();

                    if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                        p.StandardInput.WriteLine(("si " + ShareParameter.Port));
                    else
                        p.StandardInput.WriteLine(("si " + ShareParameter.PortNum));
                    p.StandardInput.WriteLine(("speed " + ShareParameter.Speed));
                    if (ShareParameter.AT32Device.Contains("Cortex-"))
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    else
                    {
                        if (DeviceNameWithDash())
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        else
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }
                    p.StandardInput.WriteLine(("connect"));

                    if (ShareParameter.PortNum == 0)
                        p.StandardInput.WriteLine(("-1,-1"));

                    int resetType = 0;
                    if (ShareParameter.ResetMode == 1)
                        resetType = 2;
                    p.StandardInput.WriteLine("RsetType " + resetType.ToString());

                    p.StandardInput.WriteLine(("r"));


                    CloseWatchdog(ShareParameter.AT32DeviceSerial);

                    UInt32 crcStartAddr = 0;

                    for (int j = 0; j < numLimit; j++)
                    {
                        int index = i * numLimit + j;
                        if(index >= aSectorIndexs.Length)
                        {
                            break;
                        }

                        // Sector 3 gives 0x80001003, written as 80001003.
                        crcStartAddr = (UInt32)(0x80001000 + aSectorIndexs[index]);


                        p.StandardInput.WriteLine(("w4 400220F4 " + crcStartAddr.ToString("X8")));
                        System.Threading.Thread.Sleep(10);
                        p.StandardInput.WriteLine(("mem32 400220F8 1"));
                    }
                    p.StandardInput.WriteLine(("q"));

                    string output = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();

                    StreamWriter streamWriter = new StreamWriter("memo.txt");
                    streamWriter.Write(output);
                    streamWriter.Close();
                    p.Close();


                    fileCrc32Value = 0;

                    string memo400220F8hex = "400220F8";


                    string[] dataLines;
                    // A missing file on any batch fails the whole check.
                    if (File.Exists("memo.txt"))
                    {
                        dataLines = File.ReadAllLines("memo.txt");
                        File.Delete("memo.txt");
                    }
                    else
                        return false;

                    for (int j = 0; j < dataLines.Length; j++)
                    {
                        if (dataLines[j].Contains("J-Link>" + memo400220F8hex) || dataLines[j].Contains(memo400220F8hex + " = "))
                        {
                            string subString1 = dataLines[j].Substring(dataLines[j].Length - 9, 8);
                            fileCrc32Value = ShareParameter.StringToUInt32(subString1, AT32F415_OTP2_LENGTH);
                            if (fileCrc32Value != pFileCrcValue[pfileNumIndex])
                                return false;
                            pfileNumIndex += 1; //找到下一个

                        }
                    }
                }
            }
            // An empty aSectorIndexs gives 0 batches, runs no session and fails here because
            // pfileNumIndex is 0.
            if ((pfileNumIndex == 0) || (pfileNumIndex != pFileCrcValue.Length))
                return false;
            return true;

        }

    }
}
