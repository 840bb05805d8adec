/*
 * Drives the J-Link command-line tool as a child process to change on-chip option data and to
 * erase flash sectors and blocks. Each operation takes the shared lock and reuses the shared
 * process object p. It feeds a scripted session on standard input (probe, speed, device, connect,
 * reset, then raw register or memory writes), sends q, and reads all output before waiting for
 * exit. The two option-data writers pass that output through loadbinstatus.txt and parse it for
 * success. SectorEraseOperation and BlockEraseOperation sort sector addresses into banks by flash
 * size and hand each bank's list to a per-bank method, which opens one tool session per batch of
 * up to ten addresses.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Globalization;
using System.IO;

namespace MivoNia
{
    public partial class JlinkCommunication
    {
        /// <summary>
        /// jlink command program
        /// </summary>
        /// <param name="MCUType">MCU类型</param>
        /// <param name="InfoValue">开启写入FAP指令</param>
        /// <param name="FlashSize">下载区域大小</param>
        /// <returns>true 为成功，false为失败</returns>
        public  bool WriteUserSystemData_DisableFAP_F435_F437(MCUSERIALS MCUType, byte[] InfoValue, byte sLibState, string FlashSize)
        {
            // A null InfoValue fails at once, before PreConnect or any tool session.
            if (InfoValue == null)
                return false;


            // PreConnect must return true before the session is built; a false result ends the
            // call with false and nothing sent to the target.
            if (!PreConnect())
                return false;

           int timeM = 0;
            // FlashSize is text such as "1024KB": the characters before "KB" go to StringToUInt32
            // with 10 as the radix argument. A string without "KB" makes IndexOf return -1, and
            // Substring then throws ArgumentOutOfRangeException.
            uint iFlashSize = ShareParameter.StringToUInt32(FlashSize.Substring(0, FlashSize.IndexOf("KB")), 10);
            if(sLibState == 0)
            {
                // timeM is the pause in milliseconds after the halfword write to 1FFFC000 below,
                // chosen from the KB count. With sLibState 0, 4032 gives 30000, 2048 gives 15000
                // (it is not above 2048), 512 gives 8000 and 256 gives 2000.
                if (iFlashSize > 2048)
                    timeM = 30000;
                else if (iFlashSize > 1024)
                    timeM = 15000;
                else if (iFlashSize > 256)
                    timeM = 8000;
                else
                    timeM = 2000;
            }
            else
            {
                // With any nonzero sLibState the pause is 15000 above 256 KB and 4000 at or below
                // it. For example, 512 gives 15000 and 128 gives 4000.
                if (iFlashSize > 1024)
                    timeM = 15000;
                else if (iFlashSize > 256)
                    timeM = 15000;
                else
                    timeM = 4000;
            }


            uint iAddr = 0;
            string strAddr = string.Empty;

            iAddr = 0x1C;


            // strAddr is AT32MCU_REDAREGBASE_ADDR plus 0x1C, formatted as eight uppercase hex
            // digits. It names the word read back with mem32 at the end and is the key searched
            // for in the output.
            strAddr = (ShareParameter.AT32MCU_REDAREGBASE_ADDR + iAddr).ToString("X8");

            string[] fileLines;
            int j;
            string str;

            // The lock serialises use of the shared p and watch fields. Every session in these
            // methods is built inside the same lock, so their command scripts cannot interleave on
            // one process.
            lock (lockThis)
            {
                // StartInfo is set anew on each call because p is reused. Redirected stdin carries
                // the command script, and redirected stdout is where the result is read.
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();

                // watch is started right after the process starts and stopped after its output has
                // been read, so it spans the session.
                watch.Start();

                // Tool versions below JLINK_MIN_VERSION get PortNum in the si command; newer ones
                // get Port.
                if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);


                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);//速度
                // Device names containing "Cortex-" are passed unchanged. For other names,
                // DeviceNameWithDash decides whether a leading "-" is added.
                if (ShareParameter.AT32Device.Contains("Cortex-")) //CM0、CM4...
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }

                p.StandardInput.WriteLine("connect");
                // When PortNum is 0, an extra "-1,-1" line follows connect as the next input the
                // tool reads.
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");

                // ResetMode 1 maps to reset type 2, and any other value maps to 0. The type is
                // sent before each r command.
                int mRestType = 0;
                if (ShareParameter.ResetMode == 1)
                    mRestType = 2;
                p.StandardInput.WriteLine("RsetType " + mRestType.ToString());
                p.StandardInput.WriteLine("r");

                CloseWatchdog(MCUType);

                // The same pair of words, 45670123 then CDEF89AB, goes first to 40023C04 and then
                // to 40023C08, all before any write to 40023C10.
                p.StandardInput.WriteLine("w4 40023C04 45670123");
                p.StandardInput.WriteLine("w4 40023C04 CDEF89AB");
                p.StandardInput.WriteLine("w4 40023C08 45670123");
                p.StandardInput.WriteLine("w4 40023C08 CDEF89AB");

                // Thread.Sleep only delays the next WriteLine, so the pauses space the commands
                // out in time as the tool executes them one after another.
                Thread.Sleep(500);

                // 40023C10 is written 220, then 260 (0x220 with bit 0x40 added), given one second,
                // and then set to 210 before the halfword write to 1FFFC000.
                p.StandardInput.WriteLine("w4 40023C10 220");
                p.StandardInput.WriteLine("w4 40023C10 260");

                Thread.Sleep(1000);

                p.StandardInput.WriteLine("w4 40023C10 210");

                p.StandardInput.WriteLine("w2 1FFFC000 5AA5");

                // This pause scales with flash size through timeM; shortening it sends the
                // 1FFFC010 writes sooner after the 1FFFC000 write.
                Thread.Sleep(timeM);


                // Devices over 256KB get a different value series on 1FFFC010. With sLibState 0
                // one value is written, 05FA or 01FE: either way the EOPB0 byte's low bits are 2,
                // the third SRAM choice of the option bytes dialog.
                if (iFlashSize > 256)
                {
                    if (sLibState == 0)
                    {
                        p.StandardInput.WriteLine("w2 1FFFC010 05FA");

                    }
                    else
                    {
                        // In each halfword of this series, the low byte is the bitwise complement
                        // of the high byte (05/FA, 07/F8 and so on down to 00/FF). Nonzero
                        // sLibState sends all eight in this order.
                        p.StandardInput.WriteLine("w2 1FFFC010 05FA");
                        p.StandardInput.WriteLine("w2 1FFFC010 07F8");
                        p.StandardInput.WriteLine("w2 1FFFC010 06F9");
                        p.StandardInput.WriteLine("w2 1FFFC010 04FB");
                        p.StandardInput.WriteLine("w2 1FFFC010 03FC");
                        p.StandardInput.WriteLine("w2 1FFFC010 02FD");
                        p.StandardInput.WriteLine("w2 1FFFC010 01FE");
                        p.StandardInput.WriteLine("w2 1FFFC010 00FF");
                    }
                }
                else
                {
                    // At or below 256 KB, sLibState 0 sends only 01FE. Nonzero sLibState sends
                    // four halfwords, from 03FC down to 00FF, so the last value sent in both size
                    // branches is 00FF.
                    if (sLibState == 0)
                    {
                        p.StandardInput.WriteLine("w2 1FFFC010 01FE");
                    }
                    else
                    {
                        p.StandardInput.WriteLine("w2 1FFFC010 03FC");
                        p.StandardInput.WriteLine("w2 1FFFC010 02FD");
                        p.StandardInput.WriteLine("w2 1FFFC010 01FE");
                        p.StandardInput.WriteLine("w2 1FFFC010 00FF");
                    }
                }

                Thread.Sleep(500);

                // 40023C10 is cleared to 0 before the second reset, closing the control writes
                // begun above.
                p.StandardInput.WriteLine("w4 40023C10 0");

                // The reset type is recomputed exactly as before the first reset, so both resets
                // in the session use the same type.
                mRestType = 0;
                if (ShareParameter.ResetMode == 1)
                    mRestType = 2;
                p.StandardInput.WriteLine("RsetType " + mRestType.ToString());
                p.StandardInput.WriteLine("r");

                p.StandardInput.WriteLine("mem8 1FFFC000 200");


                CloseWatchdog(MCUType);

                // mem32 prints the one word at strAddr, which the parse below looks for. q must
                // come before ReadToEnd, since ReadToEnd returns only once the tool exits and
                // closes stdout.
                p.StandardInput.WriteLine("mem32 " + strAddr + " 1");
                p.StandardInput.WriteLine("q");

                // Output is read in full before WaitForExit, so the tool cannot stall on a full
                // stdout pipe. WaitForExit then waits at most 100000 ms.
                string strX = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();

                // The output passes through loadbinstatus.txt in the working directory.
                // WriteUserSystemData uses the same file name, and each deletes the file right
                // after reading it back.
                var fs = new StreamWriter("loadbinstatus.txt");
                fs.Write(strX);
                fs.Close();

                watch.Stop();
                p.WaitForExit(100000);
                p.Close();
            }

            // If the log file does not exist, the result is false.
            if (File.Exists("loadbinstatus.txt"))
            {
                fileLines = File.ReadAllLines("loadbinstatus.txt");
                File.Delete("loadbinstatus.txt");
            }
            else
                return false;

            // Only the first line containing strAddr followed by " =" decides the result; all
            // other lines are skipped.
            for (j = 0; j < fileLines.Length; j++)
            {
                int bootvalue = 0;
                if (fileLines[j].Contains(strAddr + " ="))
                {
                    // The eight characters before the last one are taken as the hex value, so the
                    // line must end with exactly one character after it. Bit 1 decides the result:
                    // 00000004 gives (4>>1)&1 = 0 and true, while 00000006 gives 1 and false.
                    str = fileLines[j].Substring(fileLines[j].Length - 9, 8);
                    bootvalue = ShareParameter.IntParse(str, System.Globalization.NumberStyles.HexNumber);
                    bootvalue = (bootvalue >> 1) & 0x1;
                    if (bootvalue == 1)
                    {
                        return false;
                    }
                    else
                        return true;
                }
            }

            // If no line in the output matches strAddr, the result is false.
            return false;
        }

        #region 用户选择字、AT32F415系列启动信息字写入处理函数
        /// <summary>
        /// jlink command program
        /// </summary>
        /// <param name="MCUType">MCU类型</param>
        /// <param name="InfoValue">用户选择字节数据</param>
        /// <returns>true:为成功，false：为失败</returns>
        public bool WriteUserSystemData(MCUSERIALS MCUType, byte[] InfoValue)
        {
            // A null InfoValue fails at once. An empty array still runs the whole session, loading
            // an empty file.
            if (InfoValue == null)
                return false;


            if (!PreConnect())
                return false;

            /* 生成.bin文件*/
            var fs = new FileStream("USD.bin", FileMode.Create);
            // The InfoValue bytes are written one by one to USD.bin in the working directory,
            // replacing any earlier file. The writer and stream are closed before the tool starts,
            // so the file is complete when loadbin reads it.
            var w = new BinaryWriter(fs);
            for (int j = 0; j < InfoValue.Length; j++)
            {
                w.Write(InfoValue[j]);
            }
            w.Close();
            fs.Close();
            /*---------------------*/

            /* 启动communication */
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();

                watch.Start();

                if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);


                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);//速度
                // The device name comes from GetAT32USDDeviceName with MCUType and the byte count
                // of InfoValue. It gets the same optional leading dash as elsewhere, but without
                // the "Cortex-" check.
                if (DeviceNameWithDash())
                    p.StandardInput.WriteLine("device -" + GetAT32USDDeviceName(MCUType, InfoValue.Length));
                else
                    p.StandardInput.WriteLine("device " + GetAT32USDDeviceName(MCUType, InfoValue.Length));
                p.StandardInput.WriteLine("connect");
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");

                int mRestType = 0;
                if (ShareParameter.ResetMode == 1)
                    mRestType = 2;
                p.StandardInput.WriteLine("RsetType " + mRestType.ToString());
                p.StandardInput.WriteLine("r");

                CloseWatchdog(MCUType);
                
                // loadbin writes USD.bin at the address from GetUserSystemDataBaseAddress, given
                // as eight hex digits, after the first reset and watchdog call.
                p.StandardInput.WriteLine("loadbin \"USD.bin\" " + GetUserSystemDataBaseAddress(MCUType).ToString("X8"));
                
                // After the load, the target is reset again with the same reset type before q is
                // sent.
                mRestType = 0;
                if (ShareParameter.ResetMode == 1)
                    mRestType = 2;
                p.StandardInput.WriteLine("RsetType " + mRestType.ToString());
                p.StandardInput.WriteLine("r");


                p.StandardInput.WriteLine("q");

                //读缓冲区数据 
                string strX = p.StandardOutput.ReadToEnd();
                // As in the method above, the full output is read before the 100000 ms
                // WaitForExit.
                p.StandardOutput.Close();

                //创建log文件
                var fs1 = new StreamWriter("loadbinstatus.txt");
                fs1.Write(strX);
                fs1.Close();

                watch.Stop();
                p.WaitForExit(100000);
                p.Close();
            }

            /*删除中间文件*/
            if (File.Exists("USD.bin"))
            {//存在
                // USD.bin is removed whether or not the load succeeded.
                File.Delete("USD.bin");
            }

            //获取log文件
            /*读取log文件*/
            string data = string.Empty;
            string[] fileLines;
            if (File.Exists("loadbinstatus.txt"))
            {
                fileLines = File.ReadAllLines("loadbinstatus.txt");
                File.Delete("loadbinstatus.txt");
            }
            else
                return false;

            // The loop stops two lines short of the end so that fileLines[k + 2] stays in range.
            // With fewer than three lines it never runs, and the result is false.
            for (int k = 0; k < (fileLines.Length - 2); k++)
            {
                if (fileLines[k].Contains("J-Link: Flash download"))
                {
                    // Success needs three consecutive lines: one containing "J-Link: Flash
                    // download", the next containing "O.K.", and the one after that containing
                    // "J-Link>Reset type".
                    if (fileLines[k + 2].Contains("J-Link>Reset type"))
                    {
                        data = fileLines[k + 1];
                        if (data.Contains("O.K."))
                            return true;
                    }
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// 扇区擦除
        /// </summary>
        /// <param name="sectorIndex">扇区索引值数组</param>
        ///<param name = "sectorIndexAddr" >扇区索引值对应的扇区地址数组</param>
        /// <returns></returns>
        public  bool SectorEraseOperation(int[] sectorIndex, int[] sectorIndexAddr, uint flashSize, MCUSERIALS MCUType, bool dispInfoFlag = true)
        {
            // The arrays are parallel, so sectorIndex[i] belongs to sectorIndexAddr[i]. Unequal
            // lengths return false before any session starts.
            if (sectorIndex.Length != sectorIndexAddr.Length)
            {
                return false;
            }

            var sectorIndexAddr_1 = new List<int>();
            var sectorIndex_1 = new List<int>();

            var sectorIndexAddr_2 = new List<int>();
            var sectorIndex_2 = new List<int>();

            var sectorIndexAddr_3 = new List<int>();
            var sectorIndex_3 = new List<int>();

            // flashSize is in bytes. Up to 512 KB both ends equal BANK1_GEGIN_ADDR + flashSize, so
            // the bank-2 test below never holds and every in-flash address goes to bank 1.
            uint bank1End = BANK1_GEGIN_ADDR + (uint)flashSize;
            uint bank2End = BANK1_GEGIN_ADDR + (uint)flashSize;

            if (flashSize > 512 * 1024)
            {
                // Above 512 KB, bank 1 ends at half the size rounded up to a multiple of 128 KB
                // (256 * 512 bytes). 1 MB divides evenly, so bank 1 ends 512 KB in. 4032 KB does
                // not divide evenly, so 31 full units become 32, half of 4 MB, and bank 1 ends 2
                // MB in, while bank 2 ends at 4032 KB.
                if (flashSize % (256 * 512) == 0)
                {
                    bank1End = BANK1_GEGIN_ADDR + (uint)(flashSize / 2);
                    bank2End = BANK1_GEGIN_ADDR + (uint)(flashSize);
                }
                else
                {
                    bank1End = BANK1_GEGIN_ADDR + (uint)(flashSize / (256 * 512) + 1) * (256 * 512) / 2;
                    bank2End = BANK1_GEGIN_ADDR + (uint)(flashSize);
                }
            }



            int i = 0;
            // The counter i keeps each address paired with its index while sorting. Addresses
            // outside all three ranges are dropped without error. The bank-3 range is the 16 MB
            // starting at BANK3_GEGIN_ADDR.
            foreach (int ad in sectorIndexAddr)
            {
                if (ad >= BANK1_GEGIN_ADDR && ad < bank1End)
                {
                    sectorIndexAddr_1.Add(ad);
                    sectorIndex_1.Add(sectorIndex[i]);
                }
                else if (ad >= bank1End && ad < bank2End)
                {
                    sectorIndexAddr_2.Add(ad);
                    sectorIndex_2.Add(sectorIndex[i]);
                }
                else if (ad >= BANK3_GEGIN_ADDR && ad < (BANK3_GEGIN_ADDR + 16 * 1024 * 1024))
                {
                    sectorIndexAddr_3.Add(ad);
                    sectorIndex_3.Add(sectorIndex[i]);
                }
                i++;
            }

            var sectorIndexAddr1 = sectorIndexAddr_1.ToArray();
            var sectorIndex1 = sectorIndex_1.ToArray();

            var sectorIndexAddr2 = sectorIndexAddr_2.ToArray();
            var sectorIndex2 = sectorIndex_2.ToArray();

            var sectorIndexAddr3 = sectorIndexAddr_3.ToArray();
            var sectorIndex3 = sectorIndex_3.ToArray();

            bool flag = false;
            // Banks run in the order 1, 2, 3, and the first false stops the rest. An empty list
            // makes a bank method return true at once.
            flag = SectorEraseBank1Operation(sectorIndexAddr1, sectorIndex1, MCUType, dispInfoFlag);
            if (!flag)
                return flag;

            flag = SectorEraseBank2Operation(sectorIndexAddr2, sectorIndex2, MCUType, dispInfoFlag);
            if (!flag)
                return flag;

            // Bank 3 is always called with dispInfoFlag true, whatever the caller passed.
            flag = SectorEraseBank3Operation(sectorIndexAddr3, sectorIndex3, MCUType, true);
            if (!flag)
                return flag;

            return true;
        }

        /// <summary>
        /// AT32F435/AT32F437/AT32F415扇区擦除
        /// </summary>
        /// <param name="addr">扇区地址数组</param>
        ///<param name = "index" >扇区地址对应的扇区索引值数组</param>
        /// <returns></returns>
        public bool SectorEraseBank1Operation(int[] addr, int[] index, MCUSERIALS MCUType, bool dispInfoFlag)
        {
            // An empty list returns true without starting the tool.
            if (addr.Length == 0)
                return true;

            string strOrder = string.Empty;

            int i = 0;

            //总共需要擦除扇区轮次
            int ordernum = 0;


            // ordernum is the number of sessions, one per batch of up to ten addresses. 23
            // addresses give 23 / 10 + 1 = 3 sessions of 10, 10 and 3; 20 addresses give exactly
            // 2.
            if (addr.Length % 10 == 0)
                ordernum = addr.Length / 10;
            else
                ordernum = addr.Length / 10 + 1;


            for (int j = 0; j < ordernum; j++)
            {
                // The cancel flag is checked once per batch. When it is set the method returns
                // true, so SectorEraseOperation moves on to the next bank, which checks the same
                // flag.
                if (m_cancelFlag)
                {
                    return true;
                }
                // PreConnect runs before each batch, outside the lock; a false result abandons the
                // remaining batches.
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

                    if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                    else
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);


                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);//速度

                    if (ShareParameter.AT32Device.Contains("Cortex-")) //CM0、CM4...
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    else
                    {
                        if (DeviceNameWithDash())
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        else
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }

                    p.StandardInput.WriteLine("connect");

                    if (ShareParameter.PortNum == 0)
                        p.StandardInput.WriteLine("-1,-1");

                    int mRestType = 0;
                    if (ShareParameter.ResetMode == 1)
                        mRestType = 2;
                    p.StandardInput.WriteLine("RsetType " + mRestType.ToString());

                    p.StandardInput.WriteLine("r");

                    // The listed series use registers at 40023C04, 40023C10 and 40023C14 with a
                    // 200 ms pause per sector. Every other series uses 40022004, 40022010 and
                    // 40022014 with a 100 ms pause.
                    if (MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437 || MCUType == MCUSERIALS.AT32F423 || MCUType == MCUSERIALS.AT32A423
                        || MCUType == MCUSERIALS.AT32F405 || MCUType == MCUSERIALS.AT32F402 || MCUType == MCUSERIALS.AT32F490 ||
                        MCUType == MCUSERIALS.AT32F455 || MCUType == MCUSERIALS.AT32F456 || MCUType == MCUSERIALS.AT32F457 || MCUType == MCUSERIALS.AT32M412 ||
                        MCUType == MCUSERIALS.AT32F422 || MCUType == MCUSERIALS.AT32F426 || MCUType == MCUSERIALS.AT32M416 || MCUType == MCUSERIALS.AT32G412)
                    {//AT32F435/F437/F423/A423/F405/F490//F402/F455/F456/F457/M412/0422
                        CloseWatchdog(MCUType);

                        //解锁SMPU
                        p.StandardInput.WriteLine("w4 40023C04 45670123");
                        p.StandardInput.WriteLine("w4 40023C04 cdef89ab");

                        // The one-second pause follows the key pair and comes before the first
                        // sector, so it is paid once per session, not once per sector.
                        Thread.Sleep(1000);
                        
                        // i walks at most ten entries of this batch and stops at the end of addr.
                        // Position j * 10 + i picks the address, and the same position in index
                        // when progress is shown.
                        for (i = 0; (i < 10) && (j * 10 + i) < addr.Length; i++)
                        {
                            // For each sector, 2 is written to 40023C10, the address (eight hex
                            // digits) to 40023C14, and then 42 (2 with bit 0x40 added) to
                            // 40023C10. After the pause, the control register is set to 0 before
                            // the next sector.
                            strOrder = addr[j * 10 + i].ToString("X8");
                            //写SMPU_CACTRL寄存器
                            p.StandardInput.WriteLine("w4 40023C10 2");
                            p.StandardInput.WriteLine("w4 40023C14 " + strOrder);
                            p.StandardInput.WriteLine("w4 40023C10 42");

                            Thread.Sleep(200);

                            p.StandardInput.WriteLine("w4 40023C10 0");

                            // Progress goes to ShowPersentEvent as the index in decimal and the
                            // address in hex, only when dispInfoFlag is set. index must then be at
                            // least as long as addr.
                            if (dispInfoFlag)
                            {
                                string idx = index[j * 10 + i].ToString();
                                string addrStr = addr[j * 10 + i].ToString("X8");
                                ShowPersentEvent(idx, addrStr);
                            }
                        }
                    }
                    else
                    {//AT32F415...
                        CloseWatchdog(MCUType);

                        //解锁SMPU
                        p.StandardInput.WriteLine("w4 40022004 45670123");
                        p.StandardInput.WriteLine("w4 40022004 cdef89ab");

                        Thread.Sleep(1000);

                        // Same per-sector sequence as the other branch: 2, the address, 42, a
                        // pause, then 0, here on 40022010 and 40022014.
                        for (i = 0; (i < 10) && (j * 10 + i) < addr.Length; i++)
                        {
                            strOrder = addr[j * 10 + i].ToString("X8");
                            //写SMPU_CACTRL寄存器
                            p.StandardInput.WriteLine("w4 40022010 2");
                            p.StandardInput.WriteLine("w4 40022014 " + strOrder);
                            p.StandardInput.WriteLine("w4 40022010 42");

                            Thread.Sleep(100);

                            p.StandardInput.WriteLine("w4 40022010 0");

                            if (dispInfoFlag)
                            {
                                string idx = index[j * 10 + i].ToString();
                                string addrStr = addr[j * 10 + i].ToString("X8");
                                ShowPersentEvent(idx, addrStr);
                            }
                        }
                    }

                    // q ends the session, and the output is drained before WaitForExit(5000). The
                    // text read here does not feed the return value, which is true once every
                    // batch has been sent or on cancel.
                    p.StandardInput.WriteLine("q");

                    //读缓冲区数据 
                    string strX = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();
                    p.WaitForExit(5000);
                    p.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Same batching, cancel and PreConnect rules as SectorEraseBank1Operation, against a
        /// second register set. Each register sits 0x40 above its bank-1 counterpart: 40023C44,
        /// 40023C50 and 40023C54, or 40022044, 40022050 and 40022054.
        /// </summary>
        public bool SectorEraseBank2Operation(int[] addr, int[] index, MCUSERIALS MCUType, bool dispInfoFlag)
        {
            if (addr.Length == 0)
                return true;

            string strOrder = string.Empty;

            int i = 0;

            //总共需要擦除扇区轮次
            int ordernum = 0;


            if (addr.Length % 10 == 0)
                ordernum = addr.Length / 10;
            else
                ordernum = addr.Length / 10 + 1;


            for (int j = 0; j < ordernum; j++)
            {
                if (m_cancelFlag)
                {
                    return true;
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

                    if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                    else
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);


                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);//速度
                    if (ShareParameter.AT32Device.Contains("Cortex-")) //CM0、CM4...
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    else
                    {
                        if (DeviceNameWithDash())
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        else
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }

                    p.StandardInput.WriteLine("connect");
                    if (ShareParameter.PortNum == 0)
                        p.StandardInput.WriteLine("-1,-1");

                    int mRestType = 0;
                    if (ShareParameter.ResetMode == 1)
                        mRestType = 2;
                    p.StandardInput.WriteLine("RsetType " + mRestType.ToString());

                    p.StandardInput.WriteLine("r");

                    // The series list and the per-sector pauses of 200 ms and 100 ms match
                    // SectorEraseBank1Operation.
                    if (MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437 || MCUType == MCUSERIALS.AT32F423 || MCUType == MCUSERIALS.AT32A423
                        || MCUType == MCUSERIALS.AT32F405 || MCUType == MCUSERIALS.AT32F402 || MCUType == MCUSERIALS.AT32F490 ||
                        MCUType == MCUSERIALS.AT32F455 || MCUType == MCUSERIALS.AT32F456 || MCUType == MCUSERIALS.AT32F457 || MCUType == MCUSERIALS.AT32M412 ||
                        MCUType == MCUSERIALS.AT32F422 || MCUType == MCUSERIALS.AT32F426 || MCUType == MCUSERIALS.AT32M416 || MCUType == MCUSERIALS.AT32G412)
                    {//AT32F435/F437/F423/A423/F405/F490//F402/F455/F456/F457/M412/0422

                        CloseWatchdog(MCUType);
                        //解锁SMPU
                        p.StandardInput.WriteLine("w4 40023C44 45670123");
                        p.StandardInput.WriteLine("w4 40023C44 cdef89ab");

                        Thread.Sleep(1000);
                       
                        // For each sector, 2 goes to 40023C50, the address to 40023C54, and 42 to
                        // 40023C50. After 200 ms, 40023C50 is set to 0.
                        for (i = 0; (i < 10) && (j * 10 + i) < addr.Length; i++)
                        {
                            strOrder = addr[j * 10 + i].ToString("X8");
                            //写SMPU_CACTRL寄存器
                            p.StandardInput.WriteLine("w4 40023C50 2");
                            p.StandardInput.WriteLine("w4 40023C54 " + strOrder);
                            p.StandardInput.WriteLine("w4 40023C50 42");

                            Thread.Sleep(200);

                            p.StandardInput.WriteLine("w4 40023C50 0");

                            if (dispInfoFlag)
                            {
                                string idx = index[j * 10 + i].ToString();
                                string Addr = addr[j * 10 + i].ToString("X8");
                                ShowPersentEvent(idx, Addr);
                            }
                        }

                    }
                    else
                    {//AT32F415系列...
                        CloseWatchdog(MCUType);

                        //解锁SMPU
                        p.StandardInput.WriteLine("w4 40022044 45670123");
                        p.StandardInput.WriteLine("w4 40022044 cdef89ab");

                        Thread.Sleep(1000);

                        // Other series follow the same order on 40022050 and 40022054, with a 100
                        // ms pause.
                        for (i = 0; (i < 10) && (j * 10 + i) < addr.Length; i++)
                        {
                            strOrder = addr[j * 10 + i].ToString("X8");
                            //写SMPU_CACTRL寄存器
                            p.StandardInput.WriteLine("w4 40022050 2");
                            p.StandardInput.WriteLine("w4 40022054 " + strOrder);
                            p.StandardInput.WriteLine("w4 40022050 42");

                            Thread.Sleep(100);

                            p.StandardInput.WriteLine("w4 40022050 0");

                            if (dispInfoFlag)
                            {
                                string idx = index[j * 10 + i].ToString();
                                string Addr = addr[j * 10 + i].ToString("X8");
                                ShowPersentEvent(idx, Addr);
                            }
                        }
                    }



                    // As in bank 1, only cancel and PreConnect affect the result; the output is
                    // drained before WaitForExit(5000).
                    p.StandardInput.WriteLine("q");

                    //读缓冲区数据 
                    string strX = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();
                    p.WaitForExit(5000);
                    p.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Batches of up to ten addresses like the other bank methods, but with no PreConnect
        /// before each batch and no series branch. Every target uses 40022090 and 40022094 with a
        /// 100 ms pause per sector.
        /// </summary>
        public bool SectorEraseBank3Operation(int[] addr, int[] index, MCUSERIALS MCUType, bool dispInfoFlag = true)
        {
            if (addr.Length == 0)
                return true;

            string strOrder = string.Empty;

            int i = 0;

            //总共需要擦除扇区轮次
            int ordernum = 0;


            if (addr.Length % 10 == 0)
                ordernum = addr.Length / 10;
            else
                ordernum = addr.Length / 10 + 1;


            for (int j = 0; j < ordernum; j++)
            {
                // A set cancel flag returns true before the next batch, as in the other bank
                // methods.
                if (m_cancelFlag)
                {
                    return true;
                }
                lock (lockThis)
                {
                    p.StartInfo.FileName = ShareParameter.JLinkPath;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardInput = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();

                    if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                    else
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);


                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);//速度
                    if (ShareParameter.AT32Device.Contains("Cortex-")) //CM0、CM4...
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    else
                    {
                        if (DeviceNameWithDash())
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        else
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }

                    p.StandardInput.WriteLine("connect");
                    if (ShareParameter.PortNum == 0)
                        p.StandardInput.WriteLine("-1,-1");

                    int mRestType = 0;
                    if (ShareParameter.ResetMode == 1)
                        mRestType = 2;
                    p.StandardInput.WriteLine("RsetType " + mRestType.ToString());

                    p.StandardInput.WriteLine("r");

                    CloseWatchdog(MCUType);


                    // EnableBank3Function gets Bank3Type as text, together with Bank3FLASHDA. It
                    // is called after the reset and watchdog call and before the one-second pause
                    // that precedes the first sector.
                    EnableBank3Function(ShareParameter.Bank3Type.ToString(), ShareParameter.Bank3FLASHDA);

                    Thread.Sleep(1000);


                    for (i = 0; (i < 10) && (j * 10 + i) < addr.Length; i++)
                    {
                        // For each sector, 2 goes to 40022090, the address to 40022094, and 42 to
                        // 40022090, followed by 100 ms and then 0.
                        strOrder = addr[j * 10 + i].ToString("X8");
                        //写SMPU_CACTRL寄存器
                        p.StandardInput.WriteLine("w4 40022090 2");
                        p.StandardInput.WriteLine("w4 40022094 " + strOrder);
                        p.StandardInput.WriteLine("w4 40022090 42");

                        Thread.Sleep(100);

                        p.StandardInput.WriteLine("w4 40022090 0");

                        if (dispInfoFlag)
                        {
                            string idx = index[j * 10 + i].ToString();
                            string Addr = addr[j * 10 + i].ToString("X8");
                            ShowPersentEvent(idx, Addr);
                        }
                    }

                    // The output is drained before the 5000 ms WaitForExit; the result stays true
                    // unless the run is cancelled, in which case it also returns true.
                    p.StandardInput.WriteLine("q");

                    //读缓冲区数据 
                    string strX = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();
                    p.WaitForExit(5000);
                    p.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Works like SectorEraseOperation but with two banks only. Addresses outside banks 1 and
        /// 2, including any in the bank-3 range, are dropped. Bank bounds follow the same rules, so
        /// for flash up to 512 KB everything goes to bank 1.
        /// </summary>
        public bool BlockEraseOperation(int[] sectorIndex, int[] sectorIndexAddr, uint flashSize, MCUSERIALS MCUType)
        {
            // Unequal array lengths return false before any session starts.
            if (sectorIndex.Length != sectorIndexAddr.Length)
            {
                return false;
            }

            var sectorIndexAddr_1 = new List<int>();
            var sectorIndex_1 = new List<int>();

            var sectorIndexAddr_2 = new List<int>();
            var sectorIndex_2 = new List<int>();


            uint bank1End = BANK1_GEGIN_ADDR + (uint)flashSize;
            uint bank2End = BANK1_GEGIN_ADDR + (uint)flashSize;

            if (flashSize > 512 * 1024)
            {
                if (flashSize % (256 * 512) == 0)
                {
                    bank1End = BANK1_GEGIN_ADDR + (uint)(flashSize / 2);
                    bank2End = BANK1_GEGIN_ADDR + (uint)(flashSize);
                }
                else
                {
                    bank1End = BANK1_GEGIN_ADDR + (uint)(flashSize / (256 * 512) + 1) * (256 * 512) / 2;
                    bank2End = BANK1_GEGIN_ADDR + (uint)(flashSize);
                }
            }


            int i = 0;
            foreach (int ad in sectorIndexAddr)
            {
                if (ad >= BANK1_GEGIN_ADDR && ad < bank1End)
                {
                    sectorIndexAddr_1.Add(ad);
                    sectorIndex_1.Add(sectorIndex[i]);
                }
                else if (ad >= bank1End && ad < bank2End)
                {
                    sectorIndexAddr_2.Add(ad);
                    sectorIndex_2.Add(sectorIndex[i]);
                }
                i++;
            }

            var sectorIndexAddr1 = sectorIndexAddr_1.ToArray();
            var sectorIndex1 = sectorIndex_1.ToArray();

            var sectorIndexAddr2 = sectorIndexAddr_2.ToArray();
            var sectorIndex2 = sectorIndex_2.ToArray();

            // BlockEraseBank1Operation runs first, with its default dispInfoFlag of true, and then
            // BlockEraseBank2Operation with true; the first false stops the sequence.
            bool flag = false;


            //第一个Banner
            flag = BlockEraseBank1Operation(sectorIndexAddr1, sectorIndex1, MCUType);
            if (!flag)
                return flag;

            //第二个Banner
            flag = BlockEraseBank2Operation(sectorIndexAddr2, sectorIndex2, MCUType, true);
            if (!flag)
                return flag;


            return true;
        }




        /// <summary>
        /// Same batching of up to ten addresses per session, and the same cancel and PreConnect
        /// checks, as the sector bank methods.
        /// </summary>
        public bool BlockEraseBank1Operation(int[] addr, int[] index, MCUSERIALS MCUType, bool dispInfoFlag = true)
        {
            if (addr.Length == 0)
                return true;

            string strOrder = string.Empty;

            int i = 0;

            //总共需要擦除扇区轮次
            int ordernum = 0;


            if (addr.Length % 10 == 0)
                ordernum = addr.Length / 10;
            else
                ordernum = addr.Length / 10 + 1;


            for (int j = 0; j < ordernum; j++)
            {
                if (m_cancelFlag)
                {
                    return true;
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

                    if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                    else
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);


                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);//速度

                    if (ShareParameter.AT32Device.Contains("Cortex-")) //CM0、CM4...
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    else
                    {
                        if (DeviceNameWithDash())
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        else
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }

                    p.StandardInput.WriteLine("connect");
                    if (ShareParameter.PortNum == 0)
                        p.StandardInput.WriteLine("-1,-1");

                    int mRestType = 0;
                    if (ShareParameter.ResetMode == 1)
                        mRestType = 2;
                    p.StandardInput.WriteLine("RsetType " + mRestType.ToString());
                    p.StandardInput.WriteLine("r");

                    // Only the two series in this test get erase writes. For any other MCUType the
                    // session still connects and resets, sends no erase command, and the method
                    // returns true.
                    if (MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437)
                    {//AT32F435/AT32F437系列
                        CloseWatchdog(MCUType);

                        //解锁SMPU
                        p.StandardInput.WriteLine("w4 40023C04 45670123");
                        p.StandardInput.WriteLine("w4 40023C04 cdef89ab");

                        // The pause after the key pair here is 500 ms, half that of the sector
                        // methods.
                        Thread.Sleep(500);
                        

                        // For each block, 8 goes to 40023C10, the address to 40023C14, and then 48
                        // (8 with bit 0x40 added). A 700 ms pause, longer than the sector methods'
                        // 200 ms, comes before the register is set to 0.
                        for (i = 0; (i < 10) && ((j * 10 + i) < addr.Length); i++)
                        {
                            strOrder = addr[j * 10 + i].ToString("X8");
                            //写SMPU_CACTRL寄存器
                            p.StandardInput.WriteLine("w4 40023C10 8");
                            p.StandardInput.WriteLine("w4 40023C14 " + strOrder);
                            p.StandardInput.WriteLine("w4 40023C10 48");

                            Thread.Sleep(700);

                            p.StandardInput.WriteLine("w4 40023C10 0");

                            // Progress reporting works as in the sector methods: index in decimal,
                            // address in hex, only when dispInfoFlag is set.
                            if (dispInfoFlag)
                            {
                                string idx = index[j * 10 + i].ToString();
                                string Addr = addr[j * 10 + i].ToString("X8");
                                ShowPersentEvent(idx, Addr);
                            }
                        }
                    }



                    // The output is drained before WaitForExit(5000) and does not affect the true
                    // result.
                    p.StandardInput.WriteLine("q");

                    //读缓冲区数据 
                    string strX = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();
                    p.WaitForExit(5000);
                    p.Close();
                }
            }

            return true;
        }
    }
}
