/*
 * Drives the J-Link command-line program as a child process to read and change identification,
 * protection and user system data on AT32 microcontrollers. Every method that opens a J-Link
 * session, apart from PreConnect, first calls PreConnect, which runs a session containing only "q"
 * and gives up if the output says the probe cannot be reached over USB. The method then starts the
 * shared process p again under lockThis and writes a whole command script to standard input:
 * interface, speed, device, connect, reset type, reset, a memory read or write, and "q". ReadToEnd
 * collects all output once the program quits, and the text takes a round trip through a temporary
 * file in the working directory before the reply lines after the queried address are cut apart.
 * Path, port, speed, device name and reset mode are read from ShareParameter on every call, so
 * changes there apply to the next session.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Collections;
using System.Threading;

namespace MivoNia
{
    public partial class JlinkCommunication
    {
        //J-Link的版本号是一个4位数，4位数字按照10进制的顺序去理解，可以解析成实际的JlinkVersion软件版本号：
        //第一位数是软件的主版本，1代表V1,以此类推
        //第二位数是软件的次版本，2代表V.2,以此类推
        //第三、四为数，相当于实际版本号的最后两位。
        public const int BANK3_JLINK_VERSION = 62003;
        //S架构标准最低版本要求
        public const int JLINK_MIN_VERSION = 51200;
        //bank3起始地址
        public const int BANK3_GEGIN_ADDR = 138412032;
        // 用于擦写的bank3 size最大值，2^24
        public const int BANK3_MAX_SIZE = 16777216;
        //bank1 起始地址
        public const int BANK1_GEGIN_ADDR = 134217728;
        // 用于擦写的bank1 size最大值，2^19
        public const int BANK1_MAX_SIZE = 524288;
        //bank2 起始地址
        public const int BANK2_GEGIN_ADDR = 134742016;
        //用于擦写的bank2 size最大值,2^19
        public const int BANK2_MAX_SIZE = 524288;
        //AT32F415 OTP2 数据长度
        public const int AT32F415_OTP2_LENGTH = 16;
        //AT32F4xx OTP2 数据长度
        public const int AT32F4xx_OTP2_LENGTH = 24;
        //CUserSystemData属性
        public CUserSystemData m_obUserSystemData
        {
            get;
            // Only code inside JlinkCommunication, including its other partial parts, can assign
            // this property.
            private set;
        }
        //进度指示代理
        public event ShowInfoDelegate ShowInfoEvent;
        /// <summary>
        /// Assigned through SetDelegateEvent1 below; ShowInfoEvent is assigned through
        /// SetDelegateEvent.
        /// </summary>
        public event ShowPersentDelegate ShowPersentEvent;

        //设置事件队列
        public void SetDelegateEvent(ShowInfoDelegate tempEvent)
        {
            // Plain assignment replaces every handler already attached instead of adding one, and
            // passing null clears the event.
            this.ShowInfoEvent = tempEvent;
        }

        //设置事件队列
        public void SetDelegateEvent1(ShowPersentDelegate tempEvent)
        {
            // Same replacing behaviour as SetDelegateEvent, for the progress event.
            this.ShowPersentEvent = tempEvent;
        }

        /// <summary>
        /// 预读取
        /// </summary>
        /// <returns></returns>
        public bool PreConnect()
        {
            // nReturn is used as the scan index over the output lines, so after the loop it is
            // below memo.Length only when a failure message was found.
            int nReturn;
            string[] memo;
            
                //锁住线程
            lock (this.lockThis)
            {
                //开始一个进程，进程名为J-Link
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                //是否指定操作系统外壳进程启动程序
                p.StartInfo.UseShellExecute = false;
                //是否由调用程序获取输入流
                p.StartInfo.RedirectStandardInput = true;
                //是否由调用程序获取输出流
                p.StartInfo.RedirectStandardOutput = true;
                //是否由调用程序获取错误输出流
                p.StartInfo.RedirectStandardError = true;
                //是否在新窗口创建
                p.StartInfo.CreateNoWindow = true;
                //开始
                p.Start();
                //写一个命令
                p.StandardInput.WriteLine("q");
                //读取输出流
                string str = p.StandardOutput.ReadToEnd();
                //关闭输出流
                p.StandardOutput.Close();
                //打开输出的文件
                StreamWriter sw = new StreamWriter("memo.txt");
                // ReadToEnd returns only after J-Link has run "q" and closed its output, so the
                // file holds the complete session log.
                sw.Write(str);
                sw.Close();
                //转储命令
                p.StandardInput.AutoFlush = true;
                //等待此进程关闭
                p.WaitForExit();
                //关闭进程
                p.Close();
                nReturn = 0;
                // The log goes through memo.txt and comes back split into lines; the file is
                // deleted at once, and if it is missing the probe counts as unreachable.
                if (File.Exists("memo.txt"))
                {
                    memo = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return false;
                nReturn = 0;
                for (; nReturn < memo.Length; ++nReturn)
                {
                    // Upper-casing makes the match case-insensitive, and both spellings of the USB
                    // failure message are accepted.
                    string strN = memo[nReturn].ToUpper();
                    //判断调试器不连接或USB线不支持的时候，返回false，对J-Link紧急恢复定制
                    if (strN.Contains("CANNOT CONNECT TO J-LINK VIA USB") || strN.Contains("CAN NOT CONNECT TO J-LINK VIA USB"))
                    {
                        break;
                    }
                }
                // A failure line stops the loop early, leaving nReturn below memo.Length, so
                // PreConnect reports false. A log without either message counts as a successful
                // connection, even if it is empty.
                if (nReturn < memo.Length)
                    return false;

                return true;
            }
        }

        public void SetCancelFlag(bool flag)
        {
            m_cancelFlag = flag;
        }
        #region 按钮事件相关的

        /// <summary>
        /// 检测芯片
        /// </summary>
        /// <returns>检测是否成功</returns>
        public bool ReadMCUCoreIDInfo(out int value)
        {
            // PreConnect runs and releases lockThis before this session takes it again, so another
            // thread can use p between the two sessions. When the probe is unreachable, value is 0
            // and no further commands are sent.
            if (!PreConnect())
            {
                value = 0;
                return false;
            }                

            int nReturn, nLineNum;
            string[] memo;
            // The same address is formatted as eight upper-case hex digits, "E000ED00", both for
            // the mem32 command and to find the reply line.
            uint uDirCMDIDCODE = 0xE000ED00;
            //锁住线程
            lock (this.lockThis)
            {
                //开始一个进程，进程名为J-Link
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                //是否指定操作系统外壳进程启动程序
                p.StartInfo.UseShellExecute = false;
                //是否由调用程序获取输入流
                p.StartInfo.RedirectStandardInput = true;
                //是否由调用程序获取输出流
                p.StartInfo.RedirectStandardOutput = true;
                //是否由调用程序获取错误输出流
                p.StartInfo.RedirectStandardError = true;
                //是否在新窗口创建
                p.StartInfo.CreateNoWindow = true;
                //开始
                p.Start();
                //写一个命令
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                // The whole script is queued before any output is read. The interface line uses
                // Port when the installed J-Link version is at least JLINK_MIN_VERSION and PortNum
                // otherwise.
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);
                // Names containing "Cortex-" are always passed as they are. Only other names may
                // get the leading "-" when DeviceNameWithDash returns true.
                if (ShareParameter.AT32Device.Contains(@"Cortex-"))
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine("connect");
                // The extra "-1,-1" line follows "connect" only when PortNum is 0.
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");
                // The reset type sent is 0 by default and 2 only when ResetMode equals
                // RESETMODE_HW; the same choice is repeated in every session below.
                int resetType = 0;
                if (ShareParameter.ResetMode == (int)RESETMODE.RESETMODE_HW)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType "+resetType.ToString());
                p.StandardInput.WriteLine("r");
                string iDCODEStr = uDirCMDIDCODE.ToString(@"X8");
                // Reads one 32-bit word; J-Link echoes it on a line that contains the address
                // followed by " =".
                p.StandardInput.WriteLine("mem32 " + iDCODEStr + " 1");
                p.StandardInput.WriteLine("q");
                //读取输出流
                string str = p.StandardOutput.ReadToEnd();
                //关闭输出流
                p.StandardOutput.Close();
                //打开输出的文件
                StreamWriter sw = new StreamWriter("memoK.txt");
                // This session uses memoK.txt, a name different from the memo.txt written by
                // PreConnect.
                sw.Write(str);
                sw.Close();
                //转储命令
                p.StandardInput.AutoFlush = true;
                //等待此进程关闭
                p.WaitForExit();
                //关闭进程
                p.Close();
            }
            // Unlike the other readers, this method parses after releasing lockThis.
            nReturn = 0;
            value = 0;
            nLineNum = 0;
            if (File.Exists("memoK.txt"))
            {
                memo = File.ReadAllLines("memoK.txt");
                File.Delete("memoK.txt");
            }
            else
                return false;
            nLineNum = 0;
            for (; nLineNum < memo.Length; ++nLineNum)
            {
                string iDCODEStr2 = uDirCMDIDCODE.ToString(@"X8");
                if (memo[nLineNum].Contains(iDCODEStr2 + " ="))
                {
                    // The code takes the eight characters that end one character before the end of
                    // the line as the hex word. Index 6 of that word is the nibble for bits 4 to
                    // 7. For example, "12345678" gives "7", which parses to 7.
                    string idCodeStr = memo[nLineNum].Substring(memo[nLineNum].Length - 9, 8);
                    idCodeStr = idCodeStr.Substring(6, 1);
                    nReturn = ShareParameter.IntParse(idCodeStr, NumberStyles.HexNumber);
                    break;
                }
            }
            // Only a found reply line gives true; otherwise value is reset to 0.
            if (nLineNum < memo.Length)
            {
                value = nReturn;
                return true;
            }
            else
            {
                value = 0;
                return false;
            }
            
        }
        //处理器军号检测
        public bool ReadProjectIDInfo(out int value)
        {
            // Same PreConnect gate as ReadMCUCoreIDInfo: failure gives value 0 and no session.
            if (!PreConnect())
            {
                value = 0;
                return false;
            }
                

            int nReturn, nLineNum;
            uint uDirCMDProjectID = 32;
            // The word read is at AT32MCU_DEBUGBASE_ADDR plus 32 (0x20), written as eight hex
            // digits.
            string ProjectIDCMD = (ShareParameter.AT32MCU_DEBUGBASE_ADDR + uDirCMDProjectID).ToString(@"X8");
            string[] memo;
            lock (this.lockThis)
            {
                //开始一个进程，进程名为J-Link
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                //是否指定操作系统外壳进程启动程序
                p.StartInfo.UseShellExecute = false;
                //是否由调用程序获取输入流
                p.StartInfo.RedirectStandardInput = true;
                //是否由调用程序获取输出流
                p.StartInfo.RedirectStandardOutput = true;
                //是否由调用程序获取错误输出流
                p.StartInfo.RedirectStandardError = true;
                //是否在新窗口创建
                p.StartInfo.CreateNoWindow = true;
                //开始
                p.Start();
                //写一个命令
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);
                if (ShareParameter.AT32Device.Contains(@"Cortex-"))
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
                int resetType = 0;
                if (ShareParameter.ResetMode == (int)RESETMODE.RESETMODE_HW)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType "+resetType.ToString());
                p.StandardInput.WriteLine("r");
                // The command is built from ProjectIDCMD, so the reply line found below carries
                // the same address text.
                p.StandardInput.WriteLine("mem32 " + ProjectIDCMD + " 1");
                p.StandardInput.WriteLine("q");
                //读取输出流
                string str = p.StandardOutput.ReadToEnd();
                //关闭输出流
                p.StandardOutput.Close();
                //打开输出的文件
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(str);
                sw.Close();
                //转储命令
                p.StandardInput.AutoFlush = true;
                //等待此进程关闭
                p.WaitForExit();
                //关闭进程
                p.Close();
                nReturn = 0;
                value = 0;
                nLineNum = 0;
                if (File.Exists("memo.txt"))
                {
                    memo = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return false;
                nLineNum = 0;
                for (; nLineNum < memo.Length; ++nLineNum)
                {
                    if (memo[nLineNum].Contains(ProjectIDCMD + " ="))
                    {
                        // Characters 4 and 5 of the eight-digit word are bits 8 to 15. For
                        // example, "12345678" gives "56", which parses to 0x56 = 86.
                        string projectIDStr = memo[nLineNum].Substring(memo[nLineNum].Length - 9, 8);
                        projectIDStr = projectIDStr.Substring(4, 2);
                        nReturn = ShareParameter.IntParse(projectIDStr, NumberStyles.HexNumber);
                        break;
                    }
                }
                // value is set only when a matching line was found; a missing line or a missing
                // file gives false.
                if (nLineNum < memo.Length)
                {
                    value = nReturn;
                    return true;
                }
                else
                {
                    value = 0;
                    return false;
                }
            }
        }
        //接入保护
        public int IsAccessProtected(MCUSERIALS MCUType)
        {
            // The result mixes two enums cast to int: JLINK_ERR.ERROR_OTHER for a failed
            // connection, a missing log or a missing reply, and FAP_CMD_RET values when the word
            // was read. Callers must compare against both.
            if (!PreConnect())
                return (int)JLINK_ERR.ERROR_OTHER;

            uint uDirCMD = 0;
            string DirCMD = string.Empty;
            uDirCMD = 28;
            // The protection word is at AT32MCU_REDAREGBASE_ADDR plus 28 (0x1C). cmdValue below
            // formats the same address, so the sent command and the searched text match.
            DirCMD = (ShareParameter.AT32MCU_REDAREGBASE_ADDR + uDirCMD).ToString(@"X8");

            int nLineNum;
            string[] memo;            
            lock (this.lockThis)
            {
                //开始一个进程，进程名为J-Link
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                //是否指定操作系统外壳进程启动程序
                p.StartInfo.UseShellExecute = false;
                //是否由调用程序获取输入流
                p.StartInfo.RedirectStandardInput = true;
                //是否由调用程序获取输出流
                p.StartInfo.RedirectStandardOutput = true;
                //是否由调用程序获取错误输出流
                p.StartInfo.RedirectStandardError = true;
                //是否在新窗口创建
                p.StartInfo.CreateNoWindow = true;
                //开始
                p.Start();
                //写一个命令
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);
                if (ShareParameter.AT32Device.Contains(@"Cortex-"))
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
                int resetType = 0;
                if (ShareParameter.ResetMode == (int)RESETMODE.RESETMODE_HW)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType "+resetType.ToString());
                p.StandardInput.WriteLine("r");
                //处理AT32F435/437上电看门狗
                CloseWatchdog(MCUType);
                string cmdValue = (ShareParameter.AT32MCU_REDAREGBASE_ADDR + uDirCMD).ToString(@"X8");
                p.StandardInput.WriteLine("mem32 " + cmdValue + " 1");
                p.StandardInput.WriteLine("q");
                //读取输出流
                string str = p.StandardOutput.ReadToEnd();
                //关闭输出流
                p.StandardOutput.Close();
                //打开输出的文件
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(str);
                sw.Close();
                //等待此进程关闭
                p.WaitForExit(5000);
                //关闭进程
                p.Close();
                if (File.Exists("memo.txt"))
                {
                    memo = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return (int)JLINK_ERR.ERROR_OTHER;
                int FAP = 0;
                nLineNum = 0;
                for (; nLineNum < memo.Length; ++nLineNum)
                {
                    FAP = 0;
                    if (memo[nLineNum].Contains(DirCMD + " ="))
                    {
                        string strProtect = memo[nLineNum].Substring(memo[nLineNum].Length - 9, 8);
                        FAP = ShareParameter.IntParse(strProtect, NumberStyles.HexNumber);
                        // Two bits are combined into a two-bit code, with bit 26 as the high bit
                        // and bit 1 as the low bit. For example, 0x00000002 gives 1
                        // (FAP_PROTECTED), 0x04000002 gives 3 (FAP_DDISABLED), and 0x04000000 or 0
                        // gives 2 or 0, both FAP_NOTPROTECTED.
                        FAP = ((FAP >> 26 & 1) << 1) + (FAP >> 1 & 1);
                        if (FAP == 0x01)//完全保护
                        {
                            return (int)FAP_CMD_RET.FAP_PROTECTED;
                        }
                        else if (FAP == 0x03)
                        {
                            return (int)FAP_CMD_RET.FAP_DDISABLED;
                        }
                        return (int)FAP_CMD_RET.FAP_NOTPROTECTED;
                    }
                }
                    // Reached only when no line carries the protection address.
                    return (int)JLINK_ERR.ERROR_OTHER;
            }

        }
        //读取UID信息
        public bool ReadUIDInfo(out int value, MCUSERIALS MCUType)
        {
            if (!PreConnect())
            {
                value = 0;
                return false;
            }
            string cmdValue = string.Empty;
            // The fixed address 0x1FFFF7F0 is read for every MCUType; the MCUType argument only
            // selects the watchdog handling.
            cmdValue = 0x1FFFF7F0u.ToString("X8");
            int nReturn, nLineNum;
            string[] memo;
            lock (this.lockThis)
            {
                //开始一个进程，进程名为J-Link
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                //是否指定操作系统外壳进程启动程序
                p.StartInfo.UseShellExecute = false;
                //是否由调用程序获取输入流
                p.StartInfo.RedirectStandardInput = true;
                //是否由调用程序获取输出流
                p.StartInfo.RedirectStandardOutput = true;
                //是否由调用程序获取错误输出流
                p.StartInfo.RedirectStandardError = true;
                //是否在新窗口创建
                p.StartInfo.CreateNoWindow = true;
                //开始
                p.Start();
                //写一个命令
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);
                if (ShareParameter.AT32Device.Contains(@"Cortex-"))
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
                int resetType = 0;
                if (ShareParameter.ResetMode == (int)RESETMODE.RESETMODE_HW)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType "+resetType.ToString());
                //恢复正常的微芯片功能
                p.StandardInput.WriteLine("r");
                //处理AT32F435/437上电看门狗
                CloseWatchdog(MCUType);
                //返回所选区域的字节
                p.StandardInput.WriteLine("mem32 " + cmdValue + " 1");
                p.StandardInput.WriteLine("q");
                //读取输出流
                string str = p.StandardOutput.ReadToEnd();
                //关闭输出流
                p.StandardOutput.Close();
                //打开输出的文件
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(str);
                sw.Close();
                //转储命令
                p.StandardInput.AutoFlush = true;
                //等待此进程关闭
                p.WaitForExit();
                //关闭进程
                p.Close();
                int UID;
                nReturn = 1;
                value = 0;
                nLineNum = 0;
                if (File.Exists("memo.txt"))
                {
                    memo = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return false;
                nLineNum = 0;
                for (; nLineNum < memo.Length; ++nLineNum)
                {
                    if (memo[nLineNum].Contains(cmdValue + " ="))
                    {
                        string str1 = memo[nLineNum].Substring(memo[nLineNum].Length - 9, 8);
                        // Characters 0 and 1 of the word are its top byte, bits 24 to 31. For
                        // example, "12345678" gives "12", which parses to 18.
                        str1 = str1.Substring(0, 2);
                        nReturn =  ShareParameter.IntParse(str1, NumberStyles.HexNumber);
                        break;
                    }
                }
                UID = nReturn;
                // nReturn keeps its start value of 1 when no line matches, but that value is never
                // returned: the failure branch sets value to 0.
                if (nLineNum < memo.Length)
                {
                    value = UID;
                    return true;
                }
                else
                {
                    value = 0;
                    return false;
                }
            }

        }

        public bool ReadPIDInfo(out int value, MCUSERIALS MCUType)
        {
            if (!PreConnect())
            {
                value = 0;
                return false;
            }
            string cmdValue = string.Empty;
            // The word is read at AT32MCU_DEBUGBASE_ADDR itself, without an offset.
            cmdValue = (ShareParameter.AT32MCU_DEBUGBASE_ADDR).ToString("X8");
            int nReturn, nLineNum;
            string[] memo;
            lock (this.lockThis)
            {
                //开始一个进程，进程名为J-Link
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                //是否指定操作系统外壳进程启动程序
                p.StartInfo.UseShellExecute = false;
                //是否由调用程序获取输入流
                p.StartInfo.RedirectStandardInput = true;
                //是否由调用程序获取输出流
                p.StartInfo.RedirectStandardOutput = true;
                //是否由调用程序获取错误输出流
                p.StartInfo.RedirectStandardError = true;
                //是否在新窗口创建
                p.StartInfo.CreateNoWindow = true;
                //开始
                p.Start();
                //写一个命令
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);
                if (ShareParameter.AT32Device.Contains(@"Cortex-"))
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
                int resetType = 0;
                if (ShareParameter.ResetMode == (int)RESETMODE.RESETMODE_HW)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType "+resetType.ToString());
                p.StandardInput.WriteLine("r");
                //处理AT32F435/437上电看门狗
                CloseWatchdog(MCUType);
                //返回所选区域的字节
                p.StandardInput.WriteLine("mem32 " + cmdValue + " 1");
                p.StandardInput.WriteLine("q");
                //读取输出流
                string str = p.StandardOutput.ReadToEnd();
                //关闭输出流
                p.StandardOutput.Close();
                //打开输出的文件
                StreamWriter sw = new StreamWriter("memo.txt");
                sw.Write(str);
                sw.Close();
                //转储命令
                p.StandardInput.AutoFlush = true;
                //等待此进程关闭
                p.WaitForExit();
                //关闭进程
                p.Close();
                int code;
                nReturn = 1;
                value = 0;
                nLineNum = 0;
                if (File.Exists("memo.txt"))
                {
                    memo = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return false;
                nLineNum = 0;
                for (; nLineNum < memo.Length; ++nLineNum)
                {
                    if (memo[nLineNum].Contains(cmdValue + " ="))
                    {
                        string str1 = memo[nLineNum].Substring(memo[nLineNum].Length - 9, 8);
                        // The whole eight-digit word is parsed, not a slice of it.
                        nReturn = ShareParameter.IntParse(str1, NumberStyles.HexNumber);
                        break;
                    }
                }
                code = nReturn;
                if (nLineNum < memo.Length)
                {
                    value = code;
                    return true;
                }
                else
                {
                    value = 0;
                    return false;
                }
            }

        }
        //逻辑接入保护(开启无库操作，关闭安全库)
        public bool DisableAccessProtection(MCUSERIALS MCUType, int currentFAPLevel, string FlashSize)
        {
            // The buffer holds two bytes per user system data entry. The first pair is 0xA5, 0x5A,
            // and each later pair is filled by the rules below.
            int buffLength = CUserSystemData.GetUserSystemDataLength(MCUType);
            byte[] m_ar = new byte[buffLength * 2];
            m_ar[0] = 0xa5;
            m_ar[1] = 0x5a;
            //Clear keys
            for (int i = 2; i < buffLength * 2; i+= 2)
            {
                // For AT32F435/437, pair indexes 36 and 37 (bytes 72 to 75) become 00 00. Pair
                // index 8 (bytes 16 and 17) becomes FA 05. Every other pair, and every pair for
                // the other series, becomes FF 00.
                if ((MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437) && ((i / 2 == 36) || (i / 2 == 37)))
                {
                    m_ar[i] = 0x00;
                    m_ar[i + 1] = 0x00;
                }
                else if ((MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437) && (i / 2 == 8))//此处为三部魔术字
                {
                    m_ar[i] = 0xfa;
                    m_ar[i + 1] = 0x05;
                }
                else
                {
                    m_ar[i] = 0xff;
                    m_ar[i + 1] = 0x00;
                }
                
            }
            // For AT32F435/437 the protection level passed on is data1 from
            // JLINKGetSlibStatus_Method_4, and currentFAPLevel is not used. FlashSize is forwarded
            // to the write method.
            if (MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437)
            {
                byte data1 = 0;
                ushort data2 = 0;
                ushort data3 = 0;
                ushort data4 = 0;
                ushort data5 = 0;
                //读取F4的保护等级
                JLINKGetSlibStatus_Method_4(out data1, out data2, out data3, out data4, out data5);
                //关闭F4保护，进入无库升级流程
                bool ret = WriteUserSystemData_DisableFAP_F435_F437(MCUType, m_ar, data1, FlashSize);
                return ret;
            }
            else
            {
                // The other series go to WriteUserSystemData_DisableFAP, where currentFAPLevel
                // decides whether the extra register writes are sent first.
                return WriteUserSystemData_DisableFAP(MCUType, m_ar, currentFAPLevel);
            }
        }

        ////获取AT32FXXX的USD数据
        ////param
        ////pData->存放数据的接地指针
        ////size->USD数据长度-注：分配的指针长度应大于获取USD数据的实际长度
        ////return
        ////操作指令应答成功并且驱动区域数据获取完成返回true，否则返回false
        public bool ReadUserSystemData(MCUSERIALS MCUType, byte[] pData, int size)
        {
            // pData must hold at least size bytes, because the parser writes indexes 0 to size-1.
            if (pData == null)
                return false;
            if (!PreConnect())
                return false;
            // The same base address is used for the mem8 command and to locate the first reply
            // line.
            uint m_uUSerSysdataBaseAdd = GetUserSystemDataBaseAddress(MCUType);

            int nCurrents;
            string[] memo;
            lock (this.lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                //是否使用操作系统shell启动
                p.StartInfo.UseShellExecute = false;
                //接受来自调用程序的输入信息
                p.StartInfo.RedirectStandardInput = true;
                //由调用程序获取输出信息
                p.StartInfo.RedirectStandardOutput = true;
                //重定向标准错误输出
                p.StartInfo.RedirectStandardError = true;
                //不显示程序窗口
                p.StartInfo.CreateNoWindow = true;
                //启动程序
                p.Start();
                //启动计时器
                watch.Start();
                //向Dos窗口输入命令
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);
                if (DeviceNameWithDash())
                {
                    // The device name depends on pData.Length rather than size. For AT32F435/437,
                    // only a buffer of exactly 512 bytes selects the _512 variant.
                    p.StandardInput.WriteLine("device -" + GetAT32USDDeviceName(MCUType, pData.Length));
                }
                else
                {
                    p.StandardInput.WriteLine("device " + GetAT32USDDeviceName(MCUType, pData.Length));
                }
                p.StandardInput.WriteLine("connect");
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");
                int resetType = 0;
                if (ShareParameter.ResetMode == (int)RESETMODE.RESETMODE_HW)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType "+resetType.ToString());
                p.StandardInput.WriteLine("r");
                //处理AT32F435/437上电看门狗
                CloseWatchdog(MCUType);
                //获取用户数据的指定内存和大小的数据
                p.StandardInput.WriteLine("mem8 " + m_uUSerSysdataBaseAdd.ToString("X8") + " " + size.ToString("X8"));
                //退出执行结果
                p.StandardInput.WriteLine("q");
                //保存流数据
                string str = p.StandardOutput.ReadToEnd();
                //关闭
                p.StandardOutput.Close();
                //将反馈的数据存放在 data1.txt 文件中
                StreamWriter sw = new StreamWriter("data1.txt");
                sw.Write(str);
                sw.Close();
                p.Close();
            }
            // nCurrents counts the bytes stored into pData; the result is true only when it
            // reaches size exactly.
            nCurrents = 0;
            //若文件存在，表示数据已被读取
            if (File.Exists("data1.txt"))
            {
                //存放传回来的所有字符
                memo = File.ReadAllLines("data1.txt");
                File.Delete("data1.txt");
            }
            else
            {
                return false;
            }

            ArrayList datalist = new ArrayList();
            int nLineNum = 0;
            // If no line has both the base address and " = ", nLineNum ends at memo.Length and the
            // copy loop never runs. The result is then true only when size is 0.
            for (; nLineNum < memo.Length; ++nLineNum)
            {
                //判断是否为包含指定地址的数据起始行
                if (memo[nLineNum].Contains(m_uUSerSysdataBaseAdd.ToString("X8")) && memo[nLineNum].Contains(" = "))
                {
                    break;
                }
            }
            string str1 = "";
            string[] dataStrs = null;
            for (int nLoopNum = nLineNum; nLoopNum < memo.Length; ++nLoopNum)
            {
                //去掉memo.txt中行首尾的空格
                str1 = memo[nLoopNum].Trim();//去掉字符串前后空格  
                // Copying stops at a bare "J-Link>" prompt, at a line containing "<= 0x10000", or
                // at "Could not read memory", so later log text is not parsed as data.
                if (str1.Contains("J-Link>") && str1.Length == "J-Link>".Length)
                {
                    break;
                }
                if (str1.Contains("<= 0x10000"))
                {
                    break;
                }
                if (str1.Contains("Could not read memory"))
                {
                    break;
                }
                // Splitting on single spaces turns "ADDR = A5 5A FF 00" into ["ADDR", "=", "A5",
                // "5A", "FF", "00"]. Two spaces in a row would produce an empty token.
                dataStrs = Regex.Split(str1, " ");//Regex.Split所指定的正则表达式模式在指定的输入字符串中匹配项的位置
                //开始读数据
                for (int nLoopNum_1 = 1; nLoopNum_1 < dataStrs.Length - 1; ++nLoopNum_1)
                {
                    if (nCurrents < size)
                    {
                        // The constant 16, named AT32F415_OTP2_LENGTH, is passed as the second
                        // argument of StringToInt32. The result is truncated to a byte.
                        pData[nCurrents] = (byte)(ShareParameter.StringToInt32(dataStrs[nLoopNum_1 + 1].ToString(), AT32F415_OTP2_LENGTH));
                        ++nCurrents;
                    }
                    else
                        break;
                }

            }

            return nCurrents == size;
        }

        private string GetAT32USDDeviceName(MCUSERIALS MCUType, int USDLength)
        {
            string retStr = string.Empty;
            // Maps the series to the J-Link device name of its user system data region. AT32F403_1
            // and AT32F403_2 share one name, and any series not listed also falls back to
            // "AT32F403USD".
            switch (MCUType)
            {
                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                    retStr = "AT32F403USD";
                    break;
                case MCUSERIALS.AT32F413:
                    retStr = "AT32F413USD";
                    break;
                case MCUSERIALS.AT32F415:
                    retStr = "AT32F415USD";
                    break;
                case MCUSERIALS.AT32F403A:
                    retStr = "AT32F403AUSD";
                    break;
                case MCUSERIALS.AT32A403A:
                    retStr = "AT32A403AUSD";
                    break;
                case MCUSERIALS.AT32F407:
                    retStr = "AT32F407USD";
                    break;
                case MCUSERIALS.AT32F421:
                    retStr = "AT32F421USD";
                    break;
                case MCUSERIALS.AT32F435:
                    // Only a length of exactly 512 gives the _512 name; every other length,
                    // including 0, gives _4096.
                    if(USDLength == 512)
                        retStr = "AT32F435USD_512";
                    else
                        retStr = "AT32F435USD_4096";
                    break;
                case MCUSERIALS.AT32F437:
                    if (USDLength == 512)
                        retStr = "AT32F437USD_512";
                    else
                        retStr = "AT32F437USD_4096";
                        break;
                case MCUSERIALS.AT32F425:
                    retStr = "AT32F425USD";
                    break;
                case MCUSERIALS.AT32L021:
                    retStr = "AT32L021USD";
                    break;
                case MCUSERIALS.AT32WB415:
                    retStr = "AT32WB415USD";
                    break;
                case MCUSERIALS.AT32F423:
                    retStr = "AT32F423USD";
                    break;
                case MCUSERIALS.AT32A423:
                    retStr = "AT32A423USD";
                    break;
                case MCUSERIALS.AT32M412:
                    retStr = "AT32M412USD";
                    break;
                case MCUSERIALS.AT32M416:
                    retStr = "AT32M416USD";
                    break;
                case MCUSERIALS.AT32G412:
                    retStr = "AT32G412USD";
                    break;
                case MCUSERIALS.AT32F405:
                    retStr = "AT32F405USD";
                    break;
                case MCUSERIALS.AT32F402:
                    retStr = "AT32F402USD";
                    break;
                case MCUSERIALS.AT32F490:
                    retStr = "AT32F490USD";
                    break;
                case MCUSERIALS.AT32F455:
                    retStr = "AT32F455USD";
                    break;
                case MCUSERIALS.AT32F456:
                    retStr = "AT32F456USD";
                    break;
                case MCUSERIALS.AT32F457:
                    retStr = "AT32F457USD";
                    break;
                case MCUSERIALS.AT32F422:
                    retStr = "AT32F422USD";
                    break;
                case MCUSERIALS.AT32F426:
                    retStr = "AT32F426USD";
                    break;
                default:
                    retStr = "AT32F403USD";
                    break;
            }
            return retStr;
        }

        //逻辑接入保护(开启无库操作)
        //非F4系列逻辑解除保护(开启无库操作)
        public bool WriteUserSystemData_DisableFAP(MCUSERIALS MCUType, byte[] InfoValue, int currentFAPLevel)
        {
            // Returns false without touching the target when InfoValue is null or PreConnect
            // fails. In both cases USD.bin is not created.
            if (InfoValue == null)
                return false;
            if (!PreConnect())
            {
                return false;
            }

            //将读取的用户数据写入到USD.bin中
            FileStream fs = new FileStream("USD.bin", FileMode.Create);
            // USD.bin is created or overwritten in the working directory with InfoValue byte for
            // byte; loadbin later writes this file to the target.
            BinaryWriter bw = new BinaryWriter(fs);
            for (int nLoopNum = 0; nLoopNum < InfoValue.Length; ++nLoopNum)
            {
                bw.Write(InfoValue[nLoopNum]);
            }
            bw.Close();
            fs.Close();

            uint uDirCMD = 0;
            string DirCMD = string.Empty;
            uDirCMD = 28;
            // The protection word is read back from AT32MCU_REDAREGBASE_ADDR plus 28 after the
            // write, to judge success.
            DirCMD = (ShareParameter.AT32MCU_REDAREGBASE_ADDR + uDirCMD).ToString(@"X8");
            string[] memo;
            lock (this.lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                watch.Start();
                if (ShareParameter.JlinkVersion >= JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);
                if (DeviceNameWithDash())
                {
                    // As in ReadUserSystemData, the device name follows the buffer length, here
                    // InfoValue.Length.
                    p.StandardInput.WriteLine("device -" + GetAT32USDDeviceName(MCUType, InfoValue.Length));
                }
                else
                {
                    p.StandardInput.WriteLine("device " + GetAT32USDDeviceName(MCUType, InfoValue.Length));
                }
                p.StandardInput.WriteLine("connect");
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");
                int resetType = 0;
                if (ShareParameter.ResetMode == (int)RESETMODE.RESETMODE_HW)
                    resetType = 2;
                // Only when the caller reports READSTATE_HLPROTECT is an extra reset sent,
                // followed by the register writes below.
                if(currentFAPLevel == (int)AT32ReadState.READSTATE_HLPROTECT)
                {
                    p.StandardInput.WriteLine("RsetType " + resetType.ToString());
                    p.StandardInput.WriteLine("r");
                    CloseWatchdog(MCUType);
                    //解除保护
                    p.StandardInput.WriteLine("w4 40022004 45670123");
                    // Each of the two registers gets the same pair of words, and a third register
                    // is then written. The 400 ms sleeps pause the host between writing these
                    // lines to J-Link's input.
                    p.StandardInput.WriteLine("w4 40022004 CDEF89AB");
                    System.Threading.Thread.Sleep(400);
                    p.StandardInput.WriteLine("w4 40022008 45670123");
                    p.StandardInput.WriteLine("w4 40022008 CDEF89AB");
                    System.Threading.Thread.Sleep(400);
                    p.StandardInput.WriteLine("w4 40022010 10000");
                    System.Threading.Thread.Sleep(400);
                }
                // The target is reset again before loadbin in every case, whether or not the extra
                // writes were sent.
                p.StandardInput.WriteLine("RsetType " + resetType.ToString());
                p.StandardInput.WriteLine("r");
                CloseWatchdog(MCUType);
                //写用户选择字
                p.StandardInput.WriteLine("loadbin \"USD.bin\" "+ GetUserSystemDataBaseAddress(MCUType).ToString("X8"));
                // resetType is recomputed with the same rule as before, so it still holds 0 or 2.
                resetType = 0;
                if (ShareParameter.ResetMode == (int)RESETMODE.RESETMODE_HW)
                    resetType = 2;
                p.StandardInput.WriteLine("RsetType " + resetType.ToString());
                p.StandardInput.WriteLine("r");
                // The host waits 500 ms after queuing the reset and before queuing the watchdog
                // handling and the read-back.
                System.Threading.Thread.Sleep(500);
                CloseWatchdog(MCUType);
                p.StandardInput.WriteLine("mem32 " + DirCMD + " 1");
                p.StandardInput.WriteLine("q");
                string str = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                // The session log goes through loadbinstatus.txt and is parsed after lockThis is
                // released.
                StreamWriter sw = new StreamWriter("loadbinstatus.txt");
                sw.Write(str);
                sw.Close();
                // watch is a shared stopwatch; this method stops it after the output has been
                // read.
                watch.Stop();
                // The wait for exit is capped at 100000 ms.
                p.WaitForExit(100000);
                p.Close();
            }
            // USD.bin is removed after the session whatever the outcome, so it does not outlive
            // the call.
            if (File.Exists("USD.bin"))
            {
                File.Delete("USD.bin");
            }
            if (File.Exists("loadbinstatus.txt"))
            {
                memo = File.ReadAllLines("loadbinstatus.txt");
                File.Delete("loadbinstatus.txt");
            }
            else
                return false;
            int FAP = 0;
            int nLineNum = 0;
            for (; nLineNum < memo.Length; ++nLineNum)
            {
                FAP = 0;
                if (memo[nLineNum].Contains(DirCMD + " ="))
                {
                    string strProtect = memo[nLineNum].Substring(memo[nLineNum].Length - 9, 8);
                    FAP = ShareParameter.IntParse(strProtect, NumberStyles.HexNumber);
                    // The same two-bit code as in IsAccessProtected is computed: bit 26 is the
                    // high bit and bit 1 the low bit.
                    FAP = ((FAP >> 26 & 1) << 1) + (FAP >> 1 & 1);
                    // Codes 1 and 3 mean protection is still reported after the write, so the
                    // method returns false. Codes 0 and 2 return true. For example, a read-back of
                    // 0x04000000 gives 2, which is success.
                    if (FAP == 0x01)//完全保护
                    {
                        return false;
                    }
                    else if (FAP == 0x03)
                    {
                        return false;
                    }
                    return true;
                }
            }
            // A log without the protection address line counts as failure.
            return false;
        }
        #endregion
    }
}
