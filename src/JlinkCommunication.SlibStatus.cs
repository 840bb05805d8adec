/*
 * Reads and changes security-library state on a target microcontroller by driving an external
 * command process at ShareParameter.JLinkPath. Each method holds lockThis while it starts the
 * shared Process p and sends a fixed script through standard input. The script selects the
 * interface, speed and device, connects, resets and calls CloseWatchdog. It then reads or writes
 * registers and ends with "q". The full output is saved to memo.txt, read back line by line and
 * deleted; lines naming a register address are decoded by taking an eight-digit hex value near the
 * line end and masking bit fields. Every method returns 1 at once when PreConnect fails, and
 * otherwise returns 0 or 1 depending on which register lines were found and what their bits hold.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace MivoNia
{
    public partial class JlinkCommunication
    {
        /// JLINKGetSlibStatus_Method_4  gets status register SLIB_STS* and SLIB_MISC_STS* state.
        public byte JLINKGetSlibStatus_Method_4(out byte enableStatus, out ushort startSector, out ushort startDataSector, out ushort endSector, out ushort countRemainTimes)
        {
            // Every out parameter is set to zero before the first return, since C# requires that.
            // A PreConnect failure, or a register line missing from the output, therefore leaves
            // callers with these zeros.
            enableStatus = 0;
            ///*enableStatus = 1,enable*/*enableStatus = 0,disable*/
            startSector = 0; ///*512*/512*512 offset
            startDataSector = 0;
            endSector = 0;
            countRemainTimes = 0;
            // PreConnect runs before the lock is taken. When it reports false the method returns 1
            // and the external process is never started.
            if (!PreConnect()) return 1;

            bool flagMisc, flagStart, flagCount;
            UInt32 tempRegValue;
            // lockThis serializes use of the shared Process object p and of the fixed file name
            // memo.txt, so two calls cannot interleave their command scripts or overwrite each
            // other's captured output.
            lock (lockThis)
            {
                // The redirect flags must be set before Start. Commands are sent through
                // StandardInput and the whole response is read from StandardOutput, which requires
                // UseShellExecute to be false.
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;//write in
                p.StartInfo.RedirectStandardOutput = true; //output
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;  ///*if(StartInfo.CreateNoWindow=false)显示调用dos窗体*/
                p.Start();
                // The interface argument depends on the detected tool version: at or above
                // JLINK_MIN_VERSION the value of ShareParameter.Port is sent, and below it the
                // numeric PortNum is sent.
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION) p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else p.StandardInput.WriteLine("si " + ShareParameter.PortNum);///* 选择接口类型 SWD*/
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);///* 接口速度设置*/
                // Core names containing "Cortex-" are passed unchanged. For other names,
                // DeviceNameWithDash decides whether a leading "-" is added.
                if (ShareParameter.AT32Device.Contains("Cortex-")) p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);///*目标设备选择*/
                else
                {
                    if (DeviceNameWithDash()) p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);///* 兼容上一版本*/
                    else p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine("connect");///*命令”连接目标设备”*/
                // Only when PortNum is 0 is an extra "-1,-1" line sent right after "connect", as
                // the next input the process reads.
                if (ShareParameter.PortNum == 0) p.StandardInput.WriteLine("-1,-1");
                int mode = 0;
                // ResetMode 1 maps to reset type 2, and every other ResetMode value uses type 0.
                // The "r" that follows resets with that type before any register is read.
                if (ShareParameter.ResetMode == 1) mode = 2;
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                // CloseWatchdog runs after the reset and before the register reads are queued.
                CloseWatchdog(ShareParameter.AT32DeviceSerial);///*关闭看门狗*/
                // Four single-word reads are queued. The parser below finds each one by its
                // address text, so the order of these lines does not affect decoding in this
                // method.
                p.StandardInput.WriteLine("mem32 40023CC8 1");
                p.StandardInput.WriteLine("mem32 40023CCC 1");
                p.StandardInput.WriteLine("mem32 40023CD0 1");
                p.StandardInput.WriteLine("mem32 40023CD8 1");//printf reg value
                // "q" ends the session. ReadToEnd below returns only when the process closes its
                // output, so it would keep waiting while the process stayed alive.
                p.StandardInput.WriteLine("q");
                // The string holds the whole session, echoed commands included, and is then routed
                // through memo.txt rather than parsed directly.
                string output = p.StandardOutput.ReadToEnd(); // 读取进程的输出                
                p.StandardOutput.Close(); // 关闭StandardOutput（或者StandardInput）之后，不能再从这个流读（写）东西了
                // The output file is a relative path, so it lands in the current working
                // directory. Every method here uses the same name, so the lock covers writing
                // it and reading and deleting it below.
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(output);
                sw.Close();
                // This path closes the process without calling WaitForExit, because ReadToEnd has
                // already drained all of its output.
                p.Close();
                // One flag per kind of register line. Success requires a line for the enable bit,
                // at least one sector line and the count line.
                flagMisc = false;
                flagStart = false;
                flagCount = false;
                tempRegValue = 0;
                if (File.Exists("memo.txt"))
                {
                    //Read all text
                    string[] strNo = File.ReadAllLines("memo.txt");//read all lines
                    // The file is deleted right after it is read and before parsing, so no
                    // memo.txt is left behind whatever the parse outcome.
                    File.Delete("memo.txt");
                    for (int i = 0; i < strNo.Length; i++)
                    {
                        // Each line is matched in two forms: the prompt-echo form "J-Link>address"
                        // or the "address = " form. A matched line is at least 11 characters long,
                        // so the Substring start index below is never negative.
                        if ((strNo[i].Contains("J-Link>40023CCC")) || (strNo[i].Contains("40023CCC = ")))
                        {
                            // This takes the eight characters that end one character before the
                            // end of the line. The code expects exactly one character to follow
                            // the eight hex digits of the value.
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                            // The enable flag is bit 3 alone: for example 0x0000000C gives 1 and
                            // 0x00000007 gives 0.
                            tempRegValue = (tempRegValue >> 3) & 0x01;//bit3
                            enableStatus = (byte)tempRegValue;
                            flagMisc = true;
                        }
                        // This register supplies only startDataSector, from its low 16 bits; for
                        // example 0x00010040 gives 0x0040 = 64. It sets flagStart just as the
                        // 40023CD0 line does, so either line alone satisfies that flag.
                        if ((strNo[i].Contains("J-Link>40023CC8")) || (strNo[i].Contains("40023CC8 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                            startDataSector = (ushort)(tempRegValue & 0x0000ffff);
                            flagStart = true;
                        }
                        if ((strNo[i].Contains("J-Link>40023CD0")) || (strNo[i].Contains("40023CD0 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                            // Two 16-bit fields come from one word: 0x00200010 gives startSector
                            // 0x10 = 16 and endSector 0x20 = 32.
                            startSector = (ushort)(tempRegValue & 0x0000ffff);
                            endSector = (ushort)((tempRegValue >> 16) & 0x0000ffff);
                            flagStart = true;
                        }
                        if ((strNo[i].Contains("J-Link>40023CD8")) || (strNo[i].Contains("40023CD8 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                            // The mask keeps nine bits starting at bit 16: 0x01FF0000 gives 511,
                            // and 0x00030000 gives 3.
                            countRemainTimes = (ushort)((tempRegValue >> 16) & 0x000001ff); //bit16-24
                            flagCount = true;
                        }
                    }
                    // Outputs already parsed are kept even when this returns 1 because one of the
                    // three kinds of line was missing.
                    if (flagMisc && flagStart && flagCount) return 0;
                    return 1;
                }
                // This is reached only if memo.txt cannot be found after it was written; all
                // outputs stay zero.
                return 1;
            }
        }

        public byte JLINKGetSlibStatus_Method_1_2(out byte enableStatus, out ushort startSector, out ushort startDataSector, out ushort endSector, out ushort countRemainTimes)
        {
            // The outputs start at zero for the same reasons as in JLINKGetSlibStatus_Method_4.
            enableStatus = 0;
            ///*enableStatus = 1,enable*/*enableStatus = 0,disable*/
            startSector = 0; ///*2K*/2K*1024 offset
            startDataSector = 0;
            endSector = 0;
            countRemainTimes = 0;
            // The same PreConnect guard applies: on failure the method returns 1 and nothing is
            // sent.
            if (!PreConnect()) return 1;
            bool flagMisc, flagStart, flagCount;
            UInt32 tempRegValue;
            // The same lock protects p and memo.txt; the session script up to CloseWatchdog
            // matches JLINKGetSlibStatus_Method_4.
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;//write in
                p.StartInfo.RedirectStandardOutput = true; //output
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;  ///*if(StartInfo.CreateNoWindow=false)显示调用dos窗体*/
                p.Start();
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION) p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else p.StandardInput.WriteLine("si " + ShareParameter.PortNum);///* 选择接口类型 SWD*/
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);///* 接口速度设置*/
                if (ShareParameter.AT32Device.Contains("Cortex-")) p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);///*目标设备选择*/
                else
                {
                    if (DeviceNameWithDash()) p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);///* 兼容上一版本*/
                    else p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine("connect");///*命令”连接目标设备”*/
                if (ShareParameter.PortNum == 0) p.StandardInput.WriteLine("-1,-1");
                int mode = 0;
                if (ShareParameter.ResetMode == 1) mode = 2;
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                CloseWatchdog(ShareParameter.AT32DeviceSerial);///*关闭看门狗*/
                // Three reads, one fewer than JLINKGetSlibStatus_Method_4, because here a single
                // packed register carries the start, data-start and end sectors.
                p.StandardInput.WriteLine("mem32 400220CC 1");
                p.StandardInput.WriteLine("mem32 400220D0 1");
                p.StandardInput.WriteLine("mem32 400220D8 1");//printf reg value
                p.StandardInput.WriteLine("q");
                string output = p.StandardOutput.ReadToEnd(); // 读取进程的输出                
                p.StandardOutput.Close(); // 关闭StandardOutput（或者StandardInput）之后，不能再从这个流读（写）东西了
                // The output takes the same path through memo.txt under the shared lock.
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(output);
                sw.Close();
                p.Close();
                flagMisc = false;
                flagStart = false;
                flagCount = false;
                tempRegValue = 0;
                if (File.Exists("memo.txt"))
                {
                    //Read all text
                    string[] strNo = File.ReadAllLines("memo.txt");//read all lines
                    // The file is removed before the lines are parsed.
                    File.Delete("memo.txt");
                    for (int i = 0; i < strNo.Length; i++)
                    {
                        // Bit 3 of the first register is the enable flag, as in
                        // JLINKGetSlibStatus_Method_4.
                        if ((strNo[i].Contains("J-Link>400220CC")) || (strNo[i].Contains("400220CC = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                            tempRegValue = (tempRegValue >> 3) & 0x01;//bit3
                            enableStatus = (byte)tempRegValue;
                            flagMisc = true;
                        }
                        if ((strNo[i].Contains("J-Link>400220D0")) || (strNo[i].Contains("400220D0 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                            // The word splits as 11, 11 and 10 bits. For example 0x01802002 gives
                            // startSector 2 (bits 0-10), startDataSector 4 (bits 11-21) and
                            // endSector 6 (bits 22-31).
                            startSector = (ushort)(tempRegValue & 0x000007ff);
                            startDataSector = (ushort)((tempRegValue >> 11) & 0x000007ff);
                            endSector = (ushort)((tempRegValue >> 22) & 0x000003ff);
                            flagStart = true;
                        }
                        if ((strNo[i].Contains("J-Link>400220D8")) || (strNo[i].Contains("400220D8 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                            // The remaining count is bits 16 to 24, as in
                            // JLINKGetSlibStatus_Method_4; for example 0x00050000 gives 5.
                            countRemainTimes = (ushort)((tempRegValue >> 16) & 0x000001ff); //bit16-24
                            flagCount = true;
                        }
                    }
                    // It returns 0 only when all three register lines appeared in the output.
                    if (flagMisc && flagStart && flagCount) return 0;
                    return 1;
                }
                return 1;
            }
        }

        /// JLINKGetSlibStatus_Method_3 gets register SLIB_PSWD enable bit[3] and page mode bit[2] state.
        /// If is page mode,bit[23:16] determines to lock which sector;
        /// whether it is page mode or normal mode,the SLIB_CTRL determines the range of the security library;
        public byte JLINKGetSlibStatus_Method_3(out byte enableStatus, out ushort startSector, out ushort startDataSector, out ushort endSector, out ushort countRemainTimes, out byte positon)
        {
            // Six outputs, including positon. countRemainTimes is never read from the target in
            // this method and is always returned as 0.
            enableStatus = 0;
            ///*enableStatus = 1,enable*/*enableStatus = 0,disable*/
            startSector = 0; ///*2K*/2K*1024 offset
            startDataSector = 0;
            endSector = 0;
            countRemainTimes = 0;
            positon = 0;
            // The same PreConnect guard applies before any output is produced.
            if (!PreConnect()) return 1;
            bool flagPswd;
            UInt32 tempRegValue;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;//write in
                p.StartInfo.RedirectStandardOutput = true; //output
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;  ///*if(StartInfo.CreateNoWindow=false)显示调用dos窗体*/
                p.Start();
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION) p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else p.StandardInput.WriteLine("si " + ShareParameter.PortNum);///* 选择接口类型 SWD*/
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);///* 接口速度设置*/
                if (ShareParameter.AT32Device.Contains("Cortex-")) p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);///*目标设备选择*/
                else
                {
                    if (DeviceNameWithDash()) p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);///* 兼容上一版本*/
                    else p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine("connect");///*命令”连接目标设备”*/
                if (ShareParameter.PortNum == 0) p.StandardInput.WriteLine("-1,-1");
                int mode = 0;
                if (ShareParameter.ResetMode == 1) mode = 2;
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                CloseWatchdog(ShareParameter.AT32DeviceSerial);///*关闭看门狗*/
                // Only two registers are read here; no remaining-count register is queried.
                p.StandardInput.WriteLine("mem32 40022074 1");
                p.StandardInput.WriteLine("mem32 40022078 1");
                p.StandardInput.WriteLine("q");
                string output = p.StandardOutput.ReadToEnd(); // 读取进程的输出                
                p.StandardOutput.Close(); // 关闭StandardOutput（或者StandardInput）之后，不能再从这个流读（写）东西了
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(output);
                sw.Close();
                p.Close();
                // A single flag: success depends only on finding the first register's line. The
                // second register is optional.
                flagPswd = false;
                tempRegValue = 0;
                if (File.Exists("memo.txt"))
                {
                    //Read all text
                    string[] strNo = File.ReadAllLines("memo.txt");//read all lines
                    File.Delete("memo.txt");
                    for (int i = 0; i < strNo.Length; i++)
                    {
                        if ((strNo[i].Contains("J-Link>40022074")) || (strNo[i].Contains("40022074 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                            // Bit 3 is the enable flag. positon is taken from bit 2 only when the
                            // feature is enabled, and when positon is 1 the sector comes from bits
                            // 23 to 16. For example 0x0005000C sets bits 3 and 2 and gives
                            // startDataSector 5.
                            enableStatus = (byte)((tempRegValue >> 3) & 0x01);//bit3
                            if (enableStatus == 1)
                            {
                                positon = (byte)((tempRegValue >> 2) & 0x01);//bit2
                                if (positon == 1)
                                {
                                    startDataSector = (ushort)((tempRegValue >> 16) & 0x000000ff);
                                }
                            }
                            flagPswd = true;
                        }
                        if ((strNo[i].Contains("J-Link>40022078")) || (strNo[i].Contains("40022078 = ")))
                        {
                            // This test uses enableStatus and positon as the earlier line set
                            // them. The 40022078 line is decoded only if the 40022074 line came
                            // before it in the output; otherwise the test sees the zero defaults
                            // and the line is skipped.
                            if (enableStatus == 1 && positon == 0)
                            {
                                string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                                tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                                // The same 11, 11 and 10 bit split as
                                // JLINKGetSlibStatus_Method_1_2: 0x01802002 gives 2, 4 and 6.
                                startSector = (ushort)(tempRegValue & 0x000007ff);
                                startDataSector = (ushort)((tempRegValue >> 11) & 0x000007ff);
                                endSector = (ushort)((tempRegValue >> 22) & 0x000003ff);
                            }
                        }
                    }
                    // It returns 0 whenever the first register line was found, even when the
                    // feature is disabled, so callers tell the states apart with enableStatus and
                    // positon.
                    if (flagPswd) return 0;
                    return 1;
                }
                return 1;
            }
        }

        /// <summary>
        /// The same flow and decoding as JLINKGetSlibStatus_Method_3, but the registers read are at
        /// 40023C74 and 40023C78.
        /// </summary>
        public byte JLINKGetSlibStatus_Method_5(out byte enableStatus, out ushort startSector, out ushort startDataSector, out ushort endSector, out ushort countRemainTimes, out byte positon)
        {
            // The outputs start at zero; countRemainTimes is never read in this method and stays
            // 0.
            enableStatus = 0;
            ///*enableStatus = 1,enable*/*enableStatus = 0,disable*/
            startSector = 0; ///*512*/512 offset
            startDataSector = 0;
            endSector = 0;
            countRemainTimes = 0;
            positon = 0;
            // On a PreConnect failure it returns 1 with every output still zero.
            if (!PreConnect()) return 1;
            bool flagPswd;
            UInt32 tempRegValue;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;//write in
                p.StartInfo.RedirectStandardOutput = true; //output
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;  ///*if(StartInfo.CreateNoWindow=false)显示调用dos窗体*/
                p.Start();
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION) p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else p.StandardInput.WriteLine("si " + ShareParameter.PortNum);///* 选择接口类型 SWD*/
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);///* 接口速度设置*/
                if (ShareParameter.AT32Device.Contains("Cortex-")) p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);///*目标设备选择*/
                else
                {
                    if (DeviceNameWithDash()) p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);///* 兼容上一版本*/
                    else p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine("connect");///*命令”连接目标设备”*/
                if (ShareParameter.PortNum == 0) p.StandardInput.WriteLine("-1,-1");
                int mode = 0;
                if (ShareParameter.ResetMode == 1) mode = 2;
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                CloseWatchdog(ShareParameter.AT32DeviceSerial);///*关闭看门狗*/
                // The first address supplies the enable and positon bits, and the second the
                // packed sector range.
                p.StandardInput.WriteLine("mem32 40023C74 1");
                p.StandardInput.WriteLine("mem32 40023C78 1");
                p.StandardInput.WriteLine("q");
                string output = p.StandardOutput.ReadToEnd(); // 读取进程的输出                
                p.StandardOutput.Close(); // 关闭StandardOutput（或者StandardInput）之后，不能再从这个流读（写）东西了
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(output);
                sw.Close();
                p.Close();
                flagPswd = false;
                tempRegValue = 0;
                if (File.Exists("memo.txt"))
                {
                    //Read all text
                    string[] strNo = File.ReadAllLines("memo.txt");//read all lines
                    // The file is deleted before parsing, as in the other methods.
                    File.Delete("memo.txt");
                    for (int i = 0; i < strNo.Length; i++)
                    {
                        if ((strNo[i].Contains("J-Link>40023C74")) || (strNo[i].Contains("40023C74 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                            // The enable flag is bit 3 and positon is bit 2. With positon 1, bits
                            // 23 to 16 give startDataSector; for example 0x0003000C gives 3.
                            enableStatus = (byte)((tempRegValue >> 3) & 0x01);//bit3
                            if (enableStatus == 1)
                            {
                                positon = (byte)((tempRegValue >> 2) & 0x01);//bit2
                                if (positon == 1)
                                {
                                    startDataSector = (ushort)((tempRegValue >> 16) & 0x000000ff);
                                }
                            }
                            flagPswd = true;
                        }
                        if ((strNo[i].Contains("J-Link>40023C78")) || (strNo[i].Contains("40023C78 = ")))
                        {
                            // This is decoded only if the enable line appeared earlier in the
                            // output with enable 1 and positon 0. Otherwise the sector outputs
                            // keep their earlier values.
                            if (enableStatus == 1 && positon == 0)
                            {
                                string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                                tempRegValue = ShareParameter.StringToUInt32(textTemp, 16);
                                // The range word splits as 11, 11 and 10 bits, starting from bit
                                // 0.
                                startSector = (ushort)(tempRegValue & 0x000007ff);
                                startDataSector = (ushort)((tempRegValue >> 11) & 0x000007ff);
                                endSector = (ushort)((tempRegValue >> 22) & 0x000003ff);
                            }
                        }
                    }
                    // The return value reflects only whether the 40023C74 line was present.
                    if (flagPswd) return 0;
                    return 1;
                }
                return 1;
            }
        }

        /// This method deals with AT32F413.
        public byte JLINKSetDisableSlib_Method_1(uint pPassword)
        {
            // There are no out parameters, so the guard simply returns 1 when PreConnect fails.
            if (!PreConnect()) return 1;

            int countRemainValue;
            byte enableStatus, securityFlag;
            // The lock covers the whole session and the use of memo.txt, as in the status methods.
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;//write in
                p.StartInfo.RedirectStandardOutput = true; //output
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;  ///*if(StartInfo.CreateNoWindow=false)显示调用dos窗体*/
                p.Start();
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION) p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else p.StandardInput.WriteLine("si " + ShareParameter.PortNum);///* 选择接口类型 SWD*/
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);///* 接口速度设置*/
                if (ShareParameter.AT32Device.Contains("Cortex-")) p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);///*目标设备选择*/
                else
                {
                    if (DeviceNameWithDash()) p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);///* 兼容上一版本*/
                    else p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine("connect");///*命令”连接目标设备”*/
                if (ShareParameter.PortNum == 0) p.StandardInput.WriteLine("-1,-1");
                int mode = 0;
                if (ShareParameter.ResetMode == 1) mode = 2;
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                CloseWatchdog(ShareParameter.AT32DeviceSerial);///*关闭看门狗*/
                // "w4" writes the password as one 32-bit word. ToString("X8") pads it to eight
                // uppercase hex digits, so 0x1234 is sent as "00001234".
                p.StandardInput.WriteLine("w4 400220D4 " + pPassword.ToString("X8"));
                // The 1500 ms pause falls between sending the write and sending the readback
                // commands below.
                Thread.Sleep(1500);
                // The value read here is parsed into countRemainValue, which decides only the
                // length of the final wait.
                p.StandardInput.WriteLine("mem32 4002200C 1");//ISR
                p.StandardInput.WriteLine("mem32 400220D8 1");//printf reg value
                // A second reset with the same type follows the readback and comes before "q".
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                p.StandardInput.WriteLine("q");
                string output = p.StandardOutput.ReadToEnd(); // 读取进程的输出                
                p.StandardOutput.Close();
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(output);
                sw.Close();
                p.StandardInput.AutoFlush = true;
                // WaitForExit blocks until the process has ended, after its output was already
                // read in full, and then the process is closed.
                p.WaitForExit();///* 等待进程退出 */
                p.Close();
                // Defaults before parsing: countRemainValue is 1, so a missing line takes the
                // 2-second branch. enableStatus and securityFlag are 0, so a missing flag line
                // makes the method return 1.
                countRemainValue = 1;
                enableStatus = 0;
                securityFlag = 0;
                if (File.Exists("memo.txt"))
                {
                    //Read all text
                    string[] strNo = File.ReadAllLines("memo.txt");//read all lines
                    File.Delete("memo.txt");
                    for (int i = 0; i < strNo.Length; i++)
                    {
                        if ((strNo[i].Contains("J-Link>4002200C")) || (strNo[i].Contains("4002200C = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            // IntParse with HexNumber turns the eight digits into an int;
                            // "00000020" gives 32.
                            countRemainValue = ShareParameter.IntParse(textTemp, NumberStyles.HexNumber);
                        }
                        if ((strNo[i].Contains("J-Link>400220D8")) || (strNo[i].Contains("400220D8 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            int regPswdValue = ShareParameter.IntParse(textTemp, NumberStyles.HexNumber);
                            // Bit 1 goes to enableStatus and bit 0 to securityFlag. 0x00000002
                            // gives 1 and 0, which counts as success; 0x00000003 gives 1 and 1,
                            // which counts as failure.
                            enableStatus = (byte)((regPswdValue >> 1) & 0x01);//bit1
                            securityFlag = (byte)(regPswdValue & 0x01);     //bit0
                        }
                    }
                    // Success requires bit 1 set and bit 0 clear in the last matched flag line.
                    if (enableStatus == 1 && securityFlag == 0)
                    {
                        // Both branches return 0. The count only decides whether to wait: 32 or 0
                        // return immediately, while any other value, such as 16 or the default 1,
                        // first sleeps 2000 ms.
                        if (countRemainValue == 32 || countRemainValue == 0)///*502KB*/
                        {
                            return 0;
                        }
                        else///*1024KB*/
                        {
                            Thread.Sleep(2000);
                            return 0;
                        }
                    }
                    // Any other combination of the two flag bits is reported as failure.
                    return 1;
                }
                // Reached only when memo.txt is not found after writing.
                return 1;
            }
        }

        /// This method deals with AT32F415.
        public byte JLINKSetDisableSlib_Method_2(uint pPassword)
        {
            // The same PreConnect guard applies.
            if (!PreConnect()) return 1;

            int countRemainValue;
            byte enableStatus, securityFlag;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;//write in
                p.StartInfo.RedirectStandardOutput = true; //output
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;  ///*if(StartInfo.CreateNoWindow=false)显示调用dos窗体*/
                p.Start();
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION) p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else p.StandardInput.WriteLine("si " + ShareParameter.PortNum);///* 选择接口类型 SWD*/
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);///* 接口速度设置*/
                if (ShareParameter.AT32Device.Contains("Cortex-")) p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);///*目标设备选择*/
                else
                {
                    if (DeviceNameWithDash()) p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);///* 兼容上一版本*/
                    else p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine("connect");///*命令”连接目标设备”*/
                if (ShareParameter.PortNum == 0) p.StandardInput.WriteLine("-1,-1");
                int mode = 0;
                if (ShareParameter.ResetMode == 1) mode = 2;
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                CloseWatchdog(ShareParameter.AT32DeviceSerial);///*关闭看门狗*/
                // The password goes to the same 400220D4 address as in
                // JLINKSetDisableSlib_Method_1.
                p.StandardInput.WriteLine("w4 400220D4 " + pPassword.ToString("X8"));
                // String equality here is exact and case-sensitive: only "1024KB" gets 5000 ms.
                // "512KB" and every other value, including null, get 4000 ms.
                if (ShareParameter.FlashSize == "1024KB") Thread.Sleep(5000);
                else if (ShareParameter.FlashSize == "512KB") Thread.Sleep(4000);
                else Thread.Sleep(4000);
                // The same two readbacks follow: one for countRemainValue and one for the flag
                // bits.
                p.StandardInput.WriteLine("mem32 4002200C 1");//ISR
                p.StandardInput.WriteLine("mem32 400220D8 1");//printf reg value
                // The target is reset again before the session ends.
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                p.StandardInput.WriteLine("q");
                string output = p.StandardOutput.ReadToEnd(); // 读取进程的输出                
                p.StandardOutput.Close();
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(output);
                sw.Close();
                p.StandardInput.AutoFlush = true;
                // The process is waited for and closed before memo.txt is parsed.
                p.WaitForExit();///* 等待进程退出 */
                p.Close();
                // The same defaults as JLINKSetDisableSlib_Method_1: a missing count line means
                // the extra wait, and a missing flag line means failure.
                countRemainValue = 1;
                enableStatus = 0;
                securityFlag = 0;
                if (File.Exists("memo.txt"))
                {
                    //Read all text
                    string[] strNo = File.ReadAllLines("memo.txt");//read all lines
                    // The file is deleted before its lines are examined.
                    File.Delete("memo.txt");
                    for (int i = 0; i < strNo.Length; i++)
                    {
                        if ((strNo[i].Contains("J-Link>4002200C")) || (strNo[i].Contains("4002200C = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            countRemainValue = ShareParameter.IntParse(textTemp, NumberStyles.HexNumber);
                        }
                        if ((strNo[i].Contains("J-Link>400220D8")) || (strNo[i].Contains("400220D8 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            int regPswdValue = ShareParameter.IntParse(textTemp, NumberStyles.HexNumber);
                            // The same bit layout: bit 1 is enableStatus and bit 0 is
                            // securityFlag.
                            enableStatus = (byte)((regPswdValue >> 1) & 0x01);//bit1
                            securityFlag = (byte)(regPswdValue & 0x01);     //bit0
                        }
                    }
                    // Success again means bit 1 set and bit 0 clear.
                    if (enableStatus == 1 && securityFlag == 0)
                    {
                        if (countRemainValue == 32 || countRemainValue == 0)///*502KB*/
                        {
                            return 0;
                        }
                        else///*1024KB*/
                        {
                            // Any count other than 32 or 0 adds 2000 ms before the method reports
                            // success.
                            Thread.Sleep(2000);
                            return 0;
                        }
                    }
                    // The flag bits did not match, so the method returns 1.
                    return 1;
                }
                return 1;
            }
        }

        /// This method deals with AT32F421.
        public byte JLINKSetDisableSlib_Method_3(uint pPassword)
        {
            // On a PreConnect failure it returns 1 without starting the process.
            if (!PreConnect()) return 1;

            int countRemainValue;
            byte enableStatus, securityFlag;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;//write in
                p.StartInfo.RedirectStandardOutput = true; //output
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;  ///*if(StartInfo.CreateNoWindow=false)显示调用dos窗体*/
                p.Start();
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION) p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else p.StandardInput.WriteLine("si " + ShareParameter.PortNum);///* 选择接口类型 SWD*/
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);///* 接口速度设置*/
                if (ShareParameter.AT32Device.Contains("Cortex-")) p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);///*目标设备选择*/
                else
                {
                    if (DeviceNameWithDash()) p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);///* 兼容上一版本*/
                    else p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine("connect");///*命令”连接目标设备”*/
                if (ShareParameter.PortNum == 0) p.StandardInput.WriteLine("-1,-1");
                int mode = 0;
                if (ShareParameter.ResetMode == 1) mode = 2;
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                CloseWatchdog(ShareParameter.AT32DeviceSerial);///*关闭看门狗*/
                // The password is written as eight hex digits to 4002207C instead of 400220D4.
                p.StandardInput.WriteLine("w4 4002207C " + pPassword.ToString("X8"));
                Thread.Sleep(1500);
                p.StandardInput.WriteLine("mem32 4002200C 1");//ISR
                // The flag bits are read from 40022080, which is the address the parser below
                // matches.
                p.StandardInput.WriteLine("mem32 40022080 1");//printf reg value
                p.StandardInput.WriteLine("RsetType " + mode.ToString());
                p.StandardInput.WriteLine("r");
                p.StandardInput.WriteLine("q");
                string output = p.StandardOutput.ReadToEnd(); // 读取进程的输出                
                p.StandardOutput.Close();
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(output);
                sw.Close();
                p.StandardInput.AutoFlush = true;
                p.WaitForExit();///* 等待进程退出 */
                p.Close();
                // The defaults decide the outcome when a line is missing: the count falls to the
                // waiting branch and the flags to failure.
                countRemainValue = 1;
                enableStatus = 0;
                securityFlag = 0;
                if (File.Exists("memo.txt"))
                {
                    //Read all text
                    string[] strNo = File.ReadAllLines("memo.txt");//read all lines
                    // The file is deleted before parsing.
                    File.Delete("memo.txt");
                    for (int i = 0; i < strNo.Length; i++)
                    {
                        if ((strNo[i].Contains("J-Link>4002200C")) || (strNo[i].Contains("4002200C = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            countRemainValue = ShareParameter.IntParse(textTemp, NumberStyles.HexNumber);
                        }
                        // Matched in either output form, like every other register line in this
                        // file.
                        if ((strNo[i].Contains("J-Link>40022080")) || (strNo[i].Contains("40022080 = ")))
                        {
                            string textTemp = strNo[i].Substring(strNo[i].Length - 9, 8);
                            int regPswdValue = ShareParameter.IntParse(textTemp, NumberStyles.HexNumber);
                            // Bit 1 goes to enableStatus and bit 0 to securityFlag; 0x00000002
                            // succeeds and 0x00000000 fails.
                            enableStatus = (byte)((regPswdValue >> 1) & 0x01);//bit1
                            securityFlag = (byte)(regPswdValue & 0x01);     //bit0
                        }
                    }
                    // Only bit 1 set with bit 0 clear leads to a return of 0.
                    if (enableStatus == 1 && securityFlag == 0)
                    {
                        if (countRemainValue == 32 || countRemainValue == 0)///*502KB*/
                        {
                            return 0;
                        }
                        else///*1024KB*/
                        {
                            // The extra 2000 ms applies to any count other than 32 or 0, the
                            // missing-line default 1 included.
                            Thread.Sleep(2000);
                            return 0;
                        }
                    }
                    // Any other flag combination gives 1.
                    return 1;
                }
                return 1;
            }
        }
    }
}
