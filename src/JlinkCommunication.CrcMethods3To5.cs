/*
 * Reads sector checksums from a target chip by driving the J-Link command-line program through
 * redirected standard input and parsing its captured output. It either returns one value or
 * compares a series of values with expected file checksums. Each method that talks to the chip
 * follows the same path: the PreConnect gate, then lockThis, then configuring and starting the
 * shared process p, then sending interface, speed, device, connect, reset and watchdog setup. It
 * then writes a command word, waits, reads a result register with mem32, sends q, saves all output
 * to memo.txt, rereads and deletes that file, and picks values from lines containing the result
 * address. The list methods split the index array into batches, relaunch J-Link for each batch,
 * and compare readings with pFileCrcValue by a running counter. The process p, lockThis and
 * memo.txt in the working directory are shared by all of these methods, so the lock keeps one
 * J-Link session and one log file in use at a time.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class JlinkCommunication
    {
        /// <summary>
        /// Checks each listed sector against the expected value at the same running position in
        /// pFileCrcValue, in batches of 30 sectors per J-Link session. It returns true only when at
        /// least one reading was found, every reading matched, and the number of readings equals
        /// pFileCrcValue.Length.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_2_JTAG(int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            // Nothing is launched when PreConnect reports false; the caller gets false and no
            // reading is taken.
            if (PreConnect() == false)
            {
                return false;
            }

            // 已校验的扇区数
            int index = 0;

            // The lock covers every batch, so no other method that takes lockThis can reuse p or
            // memo.txt until the whole list is done. A return inside the block releases the lock
            // on the way out.
            lock (lockThis)
            {
                // 数组分片循环: (假设可以传入N个扇区)数组分 (N/30) 片，每循环一次计算一片扇区的CRC校验值
                int loopindex = 0;
                int total_packs = 30;                                            // 每片扇区数
                // The batch count is the ceiling of Length/30. For 70 sectors, 70 % 30 is 10, so
                // 70/30 + 1 gives 3 sessions of 30, 30 and 10 sectors. An empty array gives 0
                // sessions, which leads to a false result at the end.
                if((aSectorIndexs.Length) % total_packs == 0)
                {
                    loopindex = aSectorIndexs.Length / total_packs;
                }
                else
                {                                                                // 除得尽取商，除不尽取商+1
                    loopindex = aSectorIndexs.Length / total_packs + 1;
                }

                // Each pass starts a fresh J-Link process and repeats the whole connect sequence,
                // because the previous session ended with q and p was closed.
                for (int i = 0; i < loopindex; i++)
                {
                    // 初始化JLink软件进程
                    p.StartInfo.FileName = ShareParameter.JLinkPath;                     // 要执行的软件JLink.exe
                    // StartInfo is set again before every Start. Redirecting input and output is
                    // what lets commands be sent with WriteLine and the session text be read back
                    // with ReadToEnd.
                    p.StartInfo.UseShellExecute = false;                                 // 是否使用操作系统shell启动
                    p.StartInfo.RedirectStandardInput = true;                            // 接受来自调用程序的输入信息
                    p.StartInfo.RedirectStandardOutput = true;                           // 由调用程序获取输出信息
                    p.StartInfo.RedirectStandardError = true;                            // 重定向标准错误输出
                    p.StartInfo.CreateNoWindow = true;                                   // 不显示程序窗口

                    // 启动JLink进程
                    p.Start();

                    // 根据JLink固件版本区分加载不同的jlink仿真器命令参数(仿真器的端口号是USB还是TCPIP)
                    // USB: si 1 支持jlink软件V5.10g和AT-LINK固件
                    //      si 0 支持jlink软件V5.12a和AT-LINK固件
                    // TCPIP: si 0 支持jlink软件V5.10e和jlink公版固件
                    if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                    {
                        // J-Link software older than JLINK_MIN_VERSION gets PortNum after si, and
                        // newer software gets Port; both come from ShareParameter and are sent as
                        // text.
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                    }
                    else
                    {
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);
                    }                    // 设置连接类型(连USB还是TCPIP)
                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);          // 设置连接速度

                    // 设置芯片 && 加判定是否是系列芯片名会被JLink软件识别并替换为对应的系列芯片
                    if (ShareParameter.AT32Device.Contains("Cortex-"))
                    {
                        // A device name containing Cortex- is sent unchanged. Other names go
                        // through DeviceNameWithDash, which decides whether a leading dash is
                        // placed before the name.
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }
                    else
                    {
                        if (DeviceNameWithDash())
                        {                                                                 // 需要在芯片名前面加 -
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        }
                        else
                        {
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);// 设置芯片系列或者型号
                        }
                    }

                    // 连接芯片
                    p.StandardInput.WriteLine("connect");

                    // 设置端口之前要先连接下载器
                    if (ShareParameter.PortNum == 0)                                       // 为0可能是JTAG
                    {
                        // Sent after connect only when PortNum is 0. The Method_4 dispatcher uses
                        // the same test to choose its JTAG variant.
                        p.StandardInput.WriteLine("-1,-1");
                    }

                    // 设置复位模式
                    int mode = 0;
                    // Only ResetMode 1 changes the reset type, to 2; every other value sends
                    // RsetType 0 before the r reset command.
                    if (ShareParameter.ResetMode == 1)                                     // 软件复位
                    {
                        mode = 0x02;
                    }
                    p.StandardInput.WriteLine("RsetType " + mode);                         // 设置执行复位方式
                    p.StandardInput.WriteLine("r");                                        // 执行复位

                    // 关闭芯片看门狗
                    CloseWatchdog(ShareParameter.AT32DeviceSerial);

                    // This 500 ms pause delays the first sector command until after the reset and
                    // watchdog steps have been written, and it adds half a second to every batch.
                    Thread.Sleep(500);

                    // 测试CRC命令
                    UInt32 m_sectorCrcValue = 0;

                    // 定义一个临时变量表示索引(要发CRC命令进行计算的扇区索引)
                    int ptr = 0;
                    // At most 30 sector commands are sent per session. ptr maps batch i and slot j
                    // into the whole array, so i = 2 and j = 5 give ptr 65. The loop stops at the
                    // first ptr past the end, which makes the last batch shorter.
                    for (int j = 0; j < total_packs; j++)                                 // 循环运行，每片发送30次CRC命令
                    {
                        ptr = i * total_packs + j;
                        if (ptr >= aSectorIndexs.Length)
                        {
                            break;
                        }
                        else {
                            // 写入扇区索引，再读取CRC校验值
                            m_sectorCrcValue = (uint)(0x80001000 + aSectorIndexs[ptr]);
                            // The written word is 0x80001000 plus the sector index, so index 7 is
                            // sent as 80001007 in X8 form. Each write is followed 20 ms later by a
                            // mem32 read of the result register, so one value line per sector is
                            // expected in the log.
                            p.StandardInput.WriteLine("w4 400220F4 " + m_sectorCrcValue.ToString("X8"));
                            Thread.Sleep(20);
                            p.StandardInput.WriteLine("mem32 400220F8 1");                // 读CRC值
                        }
                    }

                    // 关闭JLink
                    p.StandardInput.WriteLine("q");                                       // 结束进程(关闭JLink软件)
                    // ReadToEnd returns only once J-Link has exited after q and closed its output,
                    // so every command must already be written. The whole session text arrives in
                    // one string.
                    string str = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();

                    // 写入 TXT 
                    StreamWriter sw = new System.IO.StreamWriter("memo.txt");
                    // The captured text passes through memo.txt in the current working directory.
                    // It is read back and deleted below, and every method in this class uses the
                    // same file name.
                    sw.Write(str);
                    sw.Close();

                    // 关闭本次JLink进程
                    p.Close();

                    // 每循环一次，获取30个扇区的CRC校验值
                    UInt32 m_ChipCrcValue = 0;
                    // Only the result register address is searched for. The echoed command line
                    // reads J-Link>mem32 400220F8 1, which contains neither J-Link>400220F8 nor
                    // "400220F8 = ", so only the value lines match.
                    string strRegAddr = "400220F8";
                    if (File.Exists("memo.txt"))
                    {
                        // Deleting the file right after reading it keeps a later session from
                        // picking up this session's log.
                        string[] aLineStr = File.ReadAllLines("memo.txt");
                        File.Delete("memo.txt");

                        // 逐行判断log文件，获取校验值
                        for (int j = 0; j < aLineStr.Length; j++)
                        {
                            if (aLineStr[j].Contains("J-Link>" + strRegAddr) || aLineStr[j].Contains(strRegAddr + " = "))
                            {
                                // 日志格式示例:
                                // J-Link>mem32 400220F8 1
                                // 400220F8 = 0007E42E
                                string AddrValue = aLineStr[j].Substring(aLineStr[j].Length - 9, 8);
                                // The hex value is taken as the 8 characters that end one
                                // character before the line end, so the line must carry one
                                // trailing character after the digits. For "400220F8 = 0007E42E "
                                // (20 characters) the slice starts at index 11 and yields
                                // 0007E42E.
                                m_ChipCrcValue = ShareParameter.StringToUInt32(AddrValue, AT32F415_OTP2_LENGTH);

                                // Readings are matched by order, not by sector index: the k-th
                                // value line across all batches is compared with pFileCrcValue[k].
                                // A mismatch ends the whole check at once. If there are more value
                                // lines than entries, index runs past the array and an
                                // IndexOutOfRangeException is thrown.
                                if (m_ChipCrcValue != pFileCrcValue[index])                         // 判断芯片扇区CRC值与文件扇区CRC值是否匹配
                                {
                                    return false;
                                }

                                // index carries over between batches, so the first reading of the
                                // second batch is compared with entry 30.
                                index++;
                            }
                        }
                    }
                    else
                    {
                        // A missing log file fails the check and skips any remaining batches.
                        return false;
                    }
                }
            }

            // 判断是否校验完所有的扇区
            if(index==0 || index != pFileCrcValue.Length )
            {
                // Returns false when nothing was read, for example with an empty array, or when
                // the number of readings differs from the number of expected values.
                return false;
            }

            return true;
        }

        // 32位算数求和crc校验
        // 请注意看门狗的关闭流程！
        public bool JLINKGetTargetCRCValue_Method_3(uint sectorSize, UInt16 sectorIndex, UInt16 sectorNum, out UInt32 pCrcValue)
        {

            // Gets one checksum over sectorNum consecutive sectors starting at sectorIndex in a
            // single J-Link session and returns it through pCrcValue. pCrcValue is set to 0 first,
            // so every false return leaves it at 0.
            pCrcValue = 0;
            if (PreConnect() == false)
            {
                return false;
            }

            // The lock spans the session and the log parsing; each return below leaves through it
            // and releases lockThis.
            lock (lockThis) {
                // 初始化JLink软件进程
                p.StartInfo.FileName = ShareParameter.JLinkPath;                     // 要执行的软件JLink.exe
                p.StartInfo.UseShellExecute = false;                                 // 是否使用操作系统shell启动
                p.StartInfo.RedirectStandardInput = true;                            // 接受来自调用程序的输入信息
                p.StartInfo.RedirectStandardOutput = true;                           // 由调用程序获取输出信息
                p.StartInfo.RedirectStandardError = true;                            // 重定向标准错误输出
                p.StartInfo.CreateNoWindow = true;                                   // 不显示程序窗口

                // 启动JLink进程
                p.Start();

                // 根据JLink固件版本区分加载不同的jlink仿真器命令参数(仿真器的端口号是USB还是TCPIP)
                // USB: si 1 支持jlink软件V5.10g和AT-LINK固件
                //      si 0 支持jlink软件V5.12a和AT-LINK固件
                // TCPIP: si 0 支持jlink软件V5.10e和jlink公版固件
                if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                {
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                }
                else
                {
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                }                    // 设置连接类型(连USB还是TCPIP)
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);          // 设置连接速度

                // 设置芯片 && 加判定是否是系列芯片名会被JLink软件识别并替换为对应的系列芯片
                if (ShareParameter.AT32Device.Contains("Cortex-"))
                {
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                else
                {
                    if (DeviceNameWithDash())
                    {                                                                 // 需要在芯片名前面加 -
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    }
                    else
                    {
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);// 设置芯片系列或者型号
                    }
                }

                // 连接芯片
                p.StandardInput.WriteLine("connect");

                // 设置端口之前要先连接下载器
                if (ShareParameter.PortNum == 0)                                       // 为0可能是JTAG
                {
                    p.StandardInput.WriteLine("-1,-1");
                }

                // 设置复位模式
                int mode = 0;
                if (ShareParameter.ResetMode == 1)                                     // 软件复位
                {
                    mode = 0x02;
                }
                p.StandardInput.WriteLine("RsetType " + mode);                         // 设置执行复位方式
                p.StandardInput.WriteLine("r");                                        // 执行复位

                // 关闭芯片看门狗
                CloseWatchdog(ShareParameter.AT32DeviceSerial);

                // CRC32位算术求和校验
                UInt32 m_sectorAddr = 0;
                // sectorIndex is a UInt16, so the >= 0 test always holds. Below 16384 the address
                // is 0x08000000 plus index times sectorSize, so index 5 with 1024-byte sectors
                // gives 0x08001400. From 16384 to 32767 it counts from ATCHIP_OTP3_ADDRESS, so
                // 16386 with 2048-byte sectors adds 0x1000. Indexes of 32768 and above use the
                // first formula again.
                if (sectorIndex >= 0 && sectorIndex < 16384)                           // 主Flash
                {
                    m_sectorAddr = 0x08000000u + (((uint)sectorIndex - 0) * sectorSize);
                }
                else if (sectorIndex >= 16384 && sectorIndex < 32768)
                {
                    m_sectorAddr = ShareParameter.ATCHIP_OTP3_ADDRESS + (((uint)sectorIndex - ((uint)16384)) * sectorSize);
                }
                else
                {
                    m_sectorAddr = 0x08000000u + (((uint)sectorIndex - 0) * sectorSize);
                }

                // 写入扇区地址和扇区数量，启动芯片扇区CRC计算
                p.StandardInput.WriteLine("w4 40022084 " + m_sectorAddr.ToString("X8"));
                // The control word puts the sector count in the low 16 bits and sets bit 16.
                // sectorNum 8 gives 00010008, and sectorNum 300 gives 0001012C.
                p.StandardInput.WriteLine("w4 40022088 " + (((sectorNum & 0xFFFF) | ((uint)1 << 16))).ToString("X8"));
                // A fixed one-second pause comes before the read is sent, whatever sectorNum is;
                // Method_4 instead scales its wait with the count.
                Thread.Sleep(1000);

                // 读取CRC结果寄存器
                p.StandardInput.WriteLine("mem32 4002208C 1");
                // q must follow the read so that the value appears in the log before J-Link exits
                // and ReadToEnd returns.
                p.StandardInput.WriteLine("q");                                       // 结束进程(关闭JLink软件)
                // The process is stopped before parsing. The log is parsed under the lock, so no
                // other method writes memo.txt in the meantime.
                string str = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();                                                         // 关闭输出流

                // 写入 TXT 
                StreamWriter sw = new System.IO.StreamWriter("memo.txt");
                sw.Write(str);
                sw.Close();

                // 关闭本次JLink进程
                p.Close();

                // 读取TXT
                // 读取log文件，找到寄存器地址所在行，获取校验值
                UInt32 m_chipCrcValue = 0;
                string strRegAddr = "4002208C";
                // The first matching line wins, so the method returns as soon as one value line is
                // found. When there is no match or no file, control falls through to the false at
                // the end.
                if (File.Exists("memo.txt"))
                {
                    string[] aLineStr = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                    for (int j = 0; j < aLineStr.Length; j++)
                    {
                        if (aLineStr[j].Contains("J-Link>" + strRegAddr) || aLineStr[j].Contains(strRegAddr + " = "))
                        {
                            // 日志格式示例:
                            // J-Link>mem32 4002208C 1
                            // 4002208C = 0007E42E
                            string AddrValue = aLineStr[j].Substring(aLineStr[j].Length - 9, 8);
                            // Same slice as in the other methods: 8 characters ending one
                            // character before the end of the line.
                            m_chipCrcValue = ShareParameter.StringToUInt32(AddrValue, AT32F415_OTP2_LENGTH);

                            pCrcValue = m_chipCrcValue;
                            return true;
                        }
                    }
                }

                // 读TXT中校验内容失败，判定读校验失败
                return false;
            }
        }

        /// <summary>
        /// Checks a list of sectors one at a time, using the same address and control registers as
        /// the single-range Method_3 with the count fixed at 1, in batches of 64 per J-Link
        /// session. It returns true only if readings exist, all match pFileCrcValue in order, and
        /// their number equals its length.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_3(uint sectorSize, int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            if (PreConnect() == false)
            {
                return false;
            }

            int index = 0;
            // The batch count is the ceiling of Length/64: 130 sectors give 2 + 1 = 3 sessions of
            // 64, 64 and 2 sectors.
            int total_packs = aSectorIndexs.Length / 64;
            if (aSectorIndexs.Length % 64 != 0)
            {
                total_packs++;
            }

            // 注意：(假设可以传入N个扇区)数组分 (N/64) 片，数组循环 (N/64) 次，每循环一次计算64个扇区的CRC校验值(寄存器每次仅能施加在1个扇区)
            int nIndex = 0;
            // Here the lock is taken inside the batch loop. It is released between sessions, so
            // another caller waiting on lockThis can run its own J-Link session between two
            // batches.
            for (int i = 0; i < total_packs; i++)                                  // 数组分片循环: (假设可以传入N个扇区)数组分 (N/64) 片，每循环一次计算一片扇区的CRC校验值
            {
                lock (lockThis)
                {
                    // 初始化JLink软件进程
                    p.StartInfo.FileName = ShareParameter.JLinkPath;                     // 要执行的软件JLink.exe
                    p.StartInfo.UseShellExecute = false;                                 // 是否使用操作系统shell启动
                    p.StartInfo.RedirectStandardInput = true;                            // 接受来自调用程序的输入信息
                    p.StartInfo.RedirectStandardOutput = true;                           // 由调用程序获取输出信息
                    p.StartInfo.RedirectStandardError = true;                            // 重定向标准错误输出
                    p.StartInfo.CreateNoWindow = true;                                   // 不显示程序窗口

                    // 启动JLink进程
                    p.Start();

                    // 根据JLink固件版本区分加载不同的jlink仿真器命令参数(仿真器的端口号是USB还是TCPIP)
                    // USB: si 1 支持jlink软件V5.10g和AT-LINK固件
                    //      si 0 支持jlink软件V5.12a和AT-LINK固件
                    // TCPIP: si 0 支持jlink软件V5.10e和jlink公版固件
                    if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                    {
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                    }
                    else
                    {
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);
                    }                    // 设置连接类型(连USB还是TCPIP)
                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);          // 设置连接速度

                    // 设置芯片 && 加判定是否是系列芯片名会被JLink软件识别并替换为对应的系列芯片
                    if (ShareParameter.AT32Device.Contains("Cortex-"))
                    {
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }
                    else
                    {
                        if (DeviceNameWithDash())
                        {                                                                 // 需要在芯片名前面加 -
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        }
                        else
                        {
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);// 设置芯片系列或者型号
                        }
                    }

                    // 连接芯片
                    p.StandardInput.WriteLine("connect");

                    // 设置端口之前要先连接下载器
                    if (ShareParameter.PortNum == 0)                                       // 为0可能是JTAG
                    {
                        p.StandardInput.WriteLine("-1,-1");
                    }

                    // 设置复位模式
                    int mode = 0;
                    if (ShareParameter.ResetMode == 1)                                     // 软件复位
                    {
                        mode = 0x02;
                    }
                    p.StandardInput.WriteLine("RsetType " + mode);                         // 设置执行复位方式
                    p.StandardInput.WriteLine("r");                                        // 执行复位

                    // 关闭芯片看门狗
                    CloseWatchdog(ShareParameter.AT32DeviceSerial);

                    // CRC32位算术求和校验
                    UInt32 m_sectorAddr = 0;

                    // 定义一个临时变量表示索引(要发CRC命令进行计算的扇区索引)
                    for (int j = 0; j < 64; j++)                                 // 循环运行，发送64次CRC命令
                    {
                        // nIndex spans the whole array, so batch 1, slot 3 is element 67.
                        nIndex = i * 64 + j;

                        if (nIndex >= aSectorIndexs.Length)
                            break;

                        // An index from 0 to 16383 maps into the range starting at 0x08000000, and
                        // 16384 to 32767 into the range starting at ATCHIP_OTP3_ADDRESS, both
                        // stepping by sectorSize. Any other value, negatives included, is skipped
                        // with continue, so nothing is written and no value line is produced.
                        if (aSectorIndexs[nIndex] >= 0 && aSectorIndexs[nIndex] < 16384)                           // 主Flash
                        {
                            // int times uint is computed as long and then cast to uint, so index
                            // 10 with 2048-byte sectors adds 0x5000 to the base.
                            m_sectorAddr = 0x08000000u + (uint)((aSectorIndexs[nIndex] - 0) * sectorSize);
                        }
                        else if (aSectorIndexs[nIndex] >= 16384 && aSectorIndexs[nIndex] < 32768)
                        {
                            m_sectorAddr = ShareParameter.ATCHIP_OTP3_ADDRESS + (uint)((aSectorIndexs[nIndex] - ((int)16384)) * sectorSize);
                        }
                        else continue;

                        // The address goes first, then the control word 00010001 (count 1 with bit
                        // 16 set), then a 10 ms pause and the read. Each accepted sector therefore
                        // yields one value line.
                        p.StandardInput.WriteLine("w4 40022084 " + m_sectorAddr.ToString("X8"));
                        p.StandardInput.WriteLine("w4 40022088 " + (((1 & 0xFFFF) | ((uint)1 << 16))).ToString("X8"));
                        Thread.Sleep(10);
                        p.StandardInput.WriteLine("mem32 4002208C 1");
                    }

                    // 写入 TXT 
                    p.StandardInput.WriteLine("q");                                       // 结束进程(关闭JLink软件)
                    // The batch output is read only after q, so each session's log holds up to 64
                    // value lines in the order the sectors were sent.
                    string str = p.StandardOutput.ReadToEnd();

                    // 日志格式示例:
                    // J-Link>mem32 4002208C 1
                    // 4002208C = 2FA4F6A4
                    // J-Link>q
                    p.StandardOutput.Close();

                    // memo.txt is written, read back and deleted before this pass ends and
                    // lockThis is released.
                    StreamWriter sw = new System.IO.StreamWriter("memo.txt");
                    sw.Write(str);
                    sw.Close();

                    // 关闭本次JLink进程
                    p.Close();

                    UInt32 m_chipCrcValue = 0;
                    string strRegAddr = "4002208C";
                    if (File.Exists("memo.txt"))
                    {
                        string[] aLineStr = File.ReadAllLines("memo.txt");
                        File.Delete("memo.txt");

                        // 逐行判断log文件，获取校验值
                        for (int j = 0; j < aLineStr.Length; j++)
                        {
                            if (aLineStr[j].Contains("J-Link>" + strRegAddr) || aLineStr[j].Contains(strRegAddr + " = "))
                            {
                                string AddrValue = aLineStr[j].Substring(aLineStr[j].Length - 9, 8);
                                m_chipCrcValue = ShareParameter.StringToUInt32(AddrValue, AT32F415_OTP2_LENGTH);

                                // index counts only the readings actually found, not positions in
                                // aSectorIndexs, and it keeps counting across batches. The second
                                // batch's first reading is compared with entry 64 only when no
                                // sector of the first batch was skipped.
                                if (m_chipCrcValue != pFileCrcValue[index])                         // 判断芯片扇区CRC值与文件扇区CRC值是否匹配
                                {
                                    return false;
                                }

                                index++;
                            }
                        }
                    }
                    else
                    {
                        // A missing log file returns false from inside the lock and abandons the
                        // remaining batches.
                        return false;
                    }
                } // end of lock
            } 

            // Fails for an empty list, when every index was skipped, or when the number of
            // readings differs from pFileCrcValue.Length.
            if (index == 0 || index != pFileCrcValue.Length)
            {
                return false;
            }

            return true;
        }




        // 获取CRC值        32位算数求和           
        // 请注意看门狗的关闭流程！
        public bool JLINKGetTargetCRCValue_Method_4(UInt16 sectorIndex, UInt16 sectorNum, out UInt32 pCrcValue)
        {
            // Returns one checksum for sectorNum sectors from sectorIndex, using a single command
            // word and result register. pCrcValue stays 0 on every false return.
            pCrcValue = 0;
            if (PreConnect() == false)
            {
                return false;
            }

            // 根据扇区数量确定等待CRC计算完成的时间
            int waitTime = 5000;
            // The wait grows with sectorNum: above 512 it is 5000 ms, 257 to 512 gives 4000, 129
            // to 256 gives 3000, 65 to 128 gives 2000, and 64 or fewer gives 1000. For example,
            // 200 sectors wait 3 seconds. The initial 5000 is always replaced by one of these
            // branches.
            if (sectorNum > 512)
            {
                waitTime = 5000;
            }
            else if (sectorNum > 256)
            {
                waitTime = 4000;
            }
            else if (sectorNum > 128)
            {
                waitTime = 3000;
            }
            else if (sectorNum > 64)
            {
                waitTime = 2000;
            }
            else
            {
                waitTime = 1000;
            }

            // The parsing happens inside the lock, and a missing log file returns false while
            // the lock is still held.
            lock (lockThis)
            {
                // 初始化JLink软件进程
                p.StartInfo.FileName = ShareParameter.JLinkPath;                     // 要执行的软件JLink.exe
                p.StartInfo.UseShellExecute = false;                                 // 是否使用操作系统shell启动
                p.StartInfo.RedirectStandardInput = true;                            // 接受来自调用程序的输入信息
                p.StartInfo.RedirectStandardOutput = true;                           // 由调用程序获取输出信息
                p.StartInfo.RedirectStandardError = true;                            // 重定向标准错误输出
                p.StartInfo.CreateNoWindow = true;                                   // 不显示程序窗口

                // 启动JLink进程
                p.Start();

                // 根据JLink固件版本区分加载不同的jlink仿真器命令参数(仿真器的端口号是USB还是TCPIP)
                // USB: si 1 支持jlink软件V5.10g和AT-LINK固件
                //      si 0 支持jlink软件V5.12a和AT-LINK固件
                // TCPIP: si 0 支持jlink软件V5.10e和jlink公版固件
                if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                {
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                }
                else
                {
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                }                    // 设置连接类型(连USB还是TCPIP)
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);          // 设置连接速度

                // 设置芯片 && 加判定是否是系列芯片名会被JLink软件识别并替换为对应的系列芯片
                if (ShareParameter.AT32Device.Contains("Cortex-"))
                {
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                else
                {
                    if (DeviceNameWithDash())
                    {                                                                 // 需要在芯片名前面加 -
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    }
                    else
                    {
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }

                    // 设置芯片系列或者型号
                }

                // 连接芯片
                p.StandardInput.WriteLine("connect");

                // 设置端口之前要先连接下载器
                if (ShareParameter.PortNum == 0)                                       // 为0可能是JTAG
                {
                    p.StandardInput.WriteLine("-1,-1");
                }

                // 设置复位模式
                int mode = 0;
                if (ShareParameter.ResetMode == 1)                                     // 软件复位
                {
                    mode = 0x02;
                }
                p.StandardInput.WriteLine("RsetType " + mode);                         // 设置执行复位方式
                p.StandardInput.WriteLine("r");                                        // 执行复位

                // 关闭芯片看门狗
                CloseWatchdog(ShareParameter.AT32DeviceSerial);

                // 写入CRC命令: 0x80000000 + (sectorNum << 12) + sectorIndex
                UInt32 sectorAddr = 0;
                // One word carries everything: bit 31 set, sectorNum shifted left by 12, and
                // sectorIndex added. sectorNum 2 and sectorIndex 5 give 80002005. The two fields
                // stay apart only while sectorIndex is below 0x1000, because it is added rather
                // than masked. sectorNum at its UInt16 maximum already reaches 0x8FFFF000 before
                // the index is added.
                sectorAddr = 0x80000000 + ((uint)sectorNum << 12) + sectorIndex;

                // 获取扇区CRC校验值
                p.StandardInput.WriteLine("w4 40023CF4 " + sectorAddr.ToString("X8"));
                // The size-dependent pause sits between the write and the read command, which
                // delays when mem32 reaches J-Link.
                Thread.Sleep(waitTime);                                   // 等待CRC计算完成
                p.StandardInput.WriteLine("mem32 40023CF8 1");

                // 写入 TXT 
                p.StandardInput.WriteLine("q");                                       // 结束进程(关闭JLink软件)
                // ReadToEnd waits for the process to exit, which the q above triggers.
                string str = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();                                                         // 关闭输出流

                // 写入 TXT 
                StreamWriter sw = new System.IO.StreamWriter("memo.txt");
                sw.Write(str);
                sw.Close();

                // 关闭本次JLink进程
                p.Close();

                // 读取TXT
                // 读取log文件，找到寄存器地址所在行，获取校验值
                UInt32 m_chipCrcValue = 0;
                string strRegAddr = "40023CF8";
                // A missing file returns false right here. A file with no matching line reaches
                // the false at the end of the method, after the lock has been left.
                if (File.Exists("memo.txt"))
                {
                    string[] aLineStr = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                    for (int j = 0; j < aLineStr.Length; j++)
                    {
                        if (aLineStr[j].Contains("J-Link>" + strRegAddr) || aLineStr[j].Contains(strRegAddr + " = "))
                        {
                            // 日志格式示例:
                            // J-Link>mem32 40023CF8 1
                            // 40023CF8 = 0007E42E
                            string AddrValue = aLineStr[j].Substring(aLineStr[j].Length - 9, 8);
                            // The value is the 8 characters that end one character before the end
                            // of the matched line.
                            m_chipCrcValue = ShareParameter.StringToUInt32(AddrValue, AT32F415_OTP2_LENGTH);

                            pCrcValue = m_chipCrcValue;
                            return true;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            // 读TXT中校验内容失败，判定读校验失败
            return false;
        }

        // 32位异或+算术混合模式校验
        public bool JLINKGetTargetSectorCRCValue_Method_4(int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            // PortNum 0 selects the JTAG variant and every other value selects the SWD variant.
            // The two differ only in a 200 ms pause that the JTAG variant adds before its sector
            // commands.
            if (ShareParameter.PortNum == 0)
                return JLINKGetTargetSectorCRCValue_Method_4_JTAG(aSectorIndexs, pFileCrcValue);
            else
                return JLINKGetTargetSectorCRCValue_Method_4_SWD(aSectorIndexs, pFileCrcValue);
        }

        /// <summary>
        /// Checks sectors in batches of 128 per J-Link session. It uses the same
        /// 0x80001000-plus-index command word as Method_2_JTAG, but with the command register at
        /// 40023CF4, the result register at 40023CF8 and a 10 ms pause per sector. It returns true
        /// only when readings exist, all match in order, and their number equals
        /// pFileCrcValue.Length.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_4_SWD(int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            if (PreConnect() == false)
            {
                return false;
            }

            // 已校验的扇区数
            int index = 0;

            // As in Method_2_JTAG, the lock is held across all batches rather than taken per
            // batch.
            lock (lockThis)
            {
                int loopindex = 0;
                int total_packs = 128;                                           // 每片扇区数
                // The batch count is the ceiling of Length/128: 300 sectors give 2 + 1 = 3
                // sessions of 128, 128 and 44 sectors.
                if ((aSectorIndexs.Length) % total_packs == 0)
                {
                    loopindex = aSectorIndexs.Length / total_packs;
                }
                else
                {                                                                // 除得尽取商，除不尽取商+1
                    loopindex = aSectorIndexs.Length / total_packs + 1;
                }
                for (int i = 0; i < loopindex; i++)
                {
                    // 初始化JLink软件进程
                    p.StartInfo.FileName = ShareParameter.JLinkPath;                     // 要执行的软件JLink.exe
                    p.StartInfo.UseShellExecute = false;                                 // 是否使用操作系统shell启动
                    p.StartInfo.RedirectStandardInput = true;                            // 接受来自调用程序的输入信息
                    p.StartInfo.RedirectStandardOutput = true;                           // 由调用程序获取输出信息
                    p.StartInfo.RedirectStandardError = true;                            // 重定向标准错误输出
                    p.StartInfo.CreateNoWindow = true;                                   // 不显示程序窗口

                    // 启动JLink进程
                    p.Start();

                    // 根据JLink固件版本区分加载不同的jlink仿真器命令参数(仿真器的端口号是USB还是TCPIP)
                    // USB: si 1 支持jlink软件V5.10g和AT-LINK固件
                    //      si 0 支持jlink软件V5.12a和AT-LINK固件
                    // TCPIP: si 0 支持jlink软件V5.10e和jlink公版固件
                    if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                    {
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                    }
                    else
                    {
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);
                    }                    // 设置连接类型(连USB还是TCPIP)
                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);          // 设置连接速度

                    // 设置芯片 && 加判定是否是系列芯片名会被JLink软件识别并替换为对应的系列芯片
                    if (ShareParameter.AT32Device.Contains("Cortex-"))
                    {
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }
                    else
                    {
                        if (DeviceNameWithDash())
                        {                                                                 // 需要在芯片名前面加 -
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        }
                        else
                        {
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);// 设置芯片系列或者型号
                        }
                    }

                    // 连接芯片
                    p.StandardInput.WriteLine("connect");

                    // 设置端口之前要先连接下载器
                    if (ShareParameter.PortNum == 0)                                       // 为0可能是JTAG
                    {
                        // When this method is reached through the dispatcher, PortNum is never 0,
                        // so this line is not sent on that path.
                        p.StandardInput.WriteLine("-1,-1");
                    }

                    // 设置复位模式
                    int mode = 0;
                    if (ShareParameter.ResetMode == 1)                                     // 软件复位
                    {
                        mode = 0x02;
                    }
                    p.StandardInput.WriteLine("RsetType " + mode);                         // 设置执行复位方式
                    p.StandardInput.WriteLine("r");                                        // 执行复位

                    // 关闭芯片看门狗
                    CloseWatchdog(ShareParameter.AT32DeviceSerial);

                    // 测试CRC32位异或+算数求和混合校验
                    UInt32 m_sectorCrcValue = 0;
                    int ptr = 0;
                    for (int j = 0; j < 128; j++)                                      // 每片发送128次CRC命令
                    {
                        // ptr = i * 128 + j, so batch 1, slot 0 is element 128. Unlike the
                        // Method_3 and Method_5 list methods, every element is sent whatever its
                        // value.
                        ptr = i * 128 + j;
                        if (ptr >= aSectorIndexs.Length)
                        {
                            break;
                        }
                        else {

                            // 写入扇区索引，再读取CRC校验值
                            m_sectorCrcValue = (uint)(0x80001000 + aSectorIndexs[ptr]);
                            // Index 7 becomes 80001007, the same word the single-range Method_4
                            // builds for sectorNum 1 and sectorIndex 7. A negative index lowers
                            // the word, so -1 gives 80000FFF.
                            p.StandardInput.WriteLine("w4 40023CF4 " + m_sectorCrcValue.ToString("X8"));
                            System.Threading.Thread.Sleep(10);
                            p.StandardInput.WriteLine("mem32 40023CF8 1");                // 读CRC值
                        }
                    }

                    // 写入 TXT 
                    p.StandardInput.WriteLine("q");                                       // 结束进程(关闭JLink软件)
                    // Output is collected only after q has been sent, so all of the batch's
                    // commands are already in the session.
                    string str = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();

                    // 写入 TXT 
                    StreamWriter sw = new System.IO.StreamWriter("memo.txt");
                    sw.Write(str);
                    sw.Close();

                    // 关闭本次JLink进程
                    p.Close();

                    // 每循环一次，获取128个扇区的CRC校验值
                    UInt32 m_ChipCrcValue = 0;
                    string strRegAddr = "40023CF8";
                    if (File.Exists("memo.txt"))
                    {
                        string[] aLineStr = File.ReadAllLines("memo.txt");
                        File.Delete("memo.txt");

                        // 逐行判断log文件，获取校验值
                        for (int j = 0; j < aLineStr.Length; j++)
                        {
                            if (aLineStr[j].Contains("J-Link>" + strRegAddr) || aLineStr[j].Contains(strRegAddr + " = "))
                            {
                                // 日志格式示例:
                                // J-Link>mem32 40023CF8 1
                                // 40023CF8 = 0007E42E
                                string AddrValue = aLineStr[j].Substring(aLineStr[j].Length - 9, 8);
                                // The value is the 8 characters that end one character before the
                                // end of the matched line.
                                m_ChipCrcValue = ShareParameter.StringToUInt32(AddrValue, AT32F415_OTP2_LENGTH);

                                // index keeps counting across batches, so the first reading of the
                                // second batch is compared with entry 128.
                                if (m_ChipCrcValue != pFileCrcValue[index])                         // 判断芯片扇区CRC值与文件扇区CRC值是否匹配
                                {
                                    return false;
                                }

                                index++;
                            }
                        }
                    }
                    else
                    {
                        // A missing log file returns false and leaves the remaining batches unrun.
                        return false;
                    }
                }
            }

            // 判断是否校验完所有的扇区
            if (index == 0 || index != pFileCrcValue.Length)
            {
                // Returns false for an empty list or when the number of readings differs from the
                // number of expected values.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same batches of 128, the same command word and the same result checks as the
        /// SWD variant, plus a 200 ms pause after the setup commands of each batch.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_4_JTAG(int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            if (PreConnect() == false)
            {
                return false;
            }

            // 已校验的扇区数
            int index = 0;

            lock (lockThis)
            {
                int loopindex = 0;
                int total_packs = 128;                                           // 每片扇区数
                if ((aSectorIndexs.Length) % total_packs == 0)
                {
                    loopindex = aSectorIndexs.Length / total_packs;
                }
                else
                {                                                                // 除得尽取商，除不尽取商+1
                    loopindex = aSectorIndexs.Length / total_packs + 1;
                }
                for (int i = 0; i < loopindex; i++)
                {
                    // 初始化JLink软件进程
                    p.StartInfo.FileName = ShareParameter.JLinkPath;                     // 要执行的软件JLink.exe
                    p.StartInfo.UseShellExecute = false;                                 // 是否使用操作系统shell启动
                    p.StartInfo.RedirectStandardInput = true;                            // 接受来自调用程序的输入信息
                    p.StartInfo.RedirectStandardOutput = true;                           // 由调用程序获取输出信息
                    p.StartInfo.RedirectStandardError = true;                            // 重定向标准错误输出
                    p.StartInfo.CreateNoWindow = true;                                   // 不显示程序窗口

                    // 启动JLink进程
                    p.Start();

                    // 根据JLink固件版本区分加载不同的jlink仿真器命令参数(仿真器的端口号是USB还是TCPIP)
                    // USB: si 1 支持jlink软件V5.10g和AT-LINK固件
                    //      si 0 支持jlink软件V5.12a和AT-LINK固件
                    // TCPIP: si 0 支持jlink软件V5.10e和jlink公版固件
                    if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                    {
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                    }
                    else
                    {
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);
                    }                    // 设置连接类型(连USB还是TCPIP)
                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);          // 设置连接速度

                    // 设置芯片 && 加判定是否是系列芯片名会被JLink软件识别并替换为对应的系列芯片
                    if (ShareParameter.AT32Device.Contains("Cortex-"))
                    {
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }
                    else
                    {
                        if (DeviceNameWithDash())
                        {                                                                 // 需要在芯片名前面加 -
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        }
                        else
                        {
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);// 设置芯片系列或者型号
                        }
                    }

                    // 连接芯片
                    p.StandardInput.WriteLine("connect");

                    // 设置端口之前要先连接下载器
                    if (ShareParameter.PortNum == 0)                                       // 为0可能是JTAG
                    {
                        // On the dispatcher path PortNum is 0 here, so -1,-1 is always sent after
                        // connect.
                        p.StandardInput.WriteLine("-1,-1");
                    }

                    // 设置复位模式
                    int mode = 0;
                    if (ShareParameter.ResetMode == 1)                                     // 软件复位
                    {
                        mode = 0x02;
                    }
                    p.StandardInput.WriteLine("RsetType " + mode);                         // 设置执行复位方式
                    p.StandardInput.WriteLine("r");                                        // 执行复位

                    // 关闭芯片看门狗
                    CloseWatchdog(ShareParameter.AT32DeviceSerial);

                    // 测试CRC32位异或+算数求和混合校验
                    UInt32 m_sectorCrcValue = 0;
                    int ptr = 0;

                    // Adds 200 ms per batch before the first sector write, so 300 sectors add 600
                    // ms across three sessions.
                    Thread.Sleep(200);
                    for (int j = 0; j < 128; j++)                                      // 每片发送128次CRC命令
                    {
                        ptr = i * 128 + j;
                        if (ptr >= aSectorIndexs.Length)
                        {
                            break;
                        }
                        else {

                            // 写入扇区索引，再读取CRC校验值
                            m_sectorCrcValue = (uint)(0x80001000 + aSectorIndexs[ptr]);
                            // The word is 0x80001000 plus the index, so index 7 is sent as
                            // 80001007; the 10 ms pause comes before its read.
                            p.StandardInput.WriteLine("w4 40023CF4 " + m_sectorCrcValue.ToString("X8"));
                            System.Threading.Thread.Sleep(10);
                            p.StandardInput.WriteLine("mem32 40023CF8 1");                // 读CRC值
                        }
                    }

                    // 写入 TXT 
                    p.StandardInput.WriteLine("q");                                       // 结束进程(关闭JLink软件)
                    string str = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();

                    // 写入 TXT 
                    StreamWriter sw = new System.IO.StreamWriter("memo.txt");
                    sw.Write(str);
                    sw.Close();

                    // 关闭本次JLink进程
                    p.Close();

                    // 每循环一次，获取128个扇区的CRC校验值
                    UInt32 m_ChipCrcValue = 0;
                    string strRegAddr = "40023CF8";
                    if (File.Exists("memo.txt"))
                    {
                        string[] aLineStr = File.ReadAllLines("memo.txt");
                        File.Delete("memo.txt");

                        // 逐行判断log文件，获取校验值
                        for (int j = 0; j < aLineStr.Length; j++)
                        {
                            if (aLineStr[j].Contains("J-Link>" + strRegAddr) || aLineStr[j].Contains(strRegAddr + " = "))
                            {
                                // 日志格式示例:
                                // J-Link>mem32 40023CF8 1
                                // 40023CF8 = 0007E42E
                                string AddrValue = aLineStr[j].Substring(aLineStr[j].Length - 9, 8);
                                // The value is the 8 characters that end one character before the
                                // end of the matched line.
                                m_ChipCrcValue = ShareParameter.StringToUInt32(AddrValue, AT32F415_OTP2_LENGTH);

                                // The k-th value line across all batches is compared with
                                // pFileCrcValue[k]; the first mismatch returns false.
                                if (m_ChipCrcValue != pFileCrcValue[index])                         // 判断芯片扇区CRC值与文件扇区CRC值是否匹配
                                {
                                    return false;
                                }

                                index++;
                            }
                        }
                    }
                    else
                    {
                        // A missing log file returns false and leaves the remaining batches unrun.
                        return false;
                    }
                }
            }

            // 判断是否校验完所有的扇区
            if (index == 0 || index != pFileCrcValue.Length)
            {
                // True needs at least one reading and exactly as many readings as pFileCrcValue
                // has entries.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same flow as the single-range Method_3, but writes the address and control
        /// words at 40023C84 and 40023C88 and takes the result from 40023C8C. pCrcValue stays 0 on
        /// every false return.
        /// </summary>
        public bool JLINKGetTargetCRCValue_Method_5(uint sectorSize, UInt16 sectorIndex, UInt16 sectorNum, out UInt32 pCrcValue)
        {

            pCrcValue = 0;
            if (PreConnect() == false)
            {
                return false;
            }

            lock (lockThis)
            {
                // 初始化JLink软件进程
                p.StartInfo.FileName = ShareParameter.JLinkPath;                     // 要执行的软件JLink.exe
                p.StartInfo.UseShellExecute = false;                                 // 是否使用操作系统shell启动
                p.StartInfo.RedirectStandardInput = true;                            // 接受来自调用程序的输入信息
                p.StartInfo.RedirectStandardOutput = true;                           // 由调用程序获取输出信息
                p.StartInfo.RedirectStandardError = true;                            // 重定向标准错误输出
                p.StartInfo.CreateNoWindow = true;                                   // 不显示程序窗口

                // 启动JLink进程
                p.Start();

                // 根据JLink固件版本区分加载不同的jlink仿真器命令参数(仿真器的端口号是USB还是TCPIP)
                // USB: si 1 支持jlink软件V5.10g和AT-LINK固件
                //      si 0 支持jlink软件V5.12a和AT-LINK固件
                // TCPIP: si 0 支持jlink软件V5.10e和jlink公版固件
                if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                {
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                }
                else
                {
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                }                    // 设置连接类型(连USB还是TCPIP)
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);          // 设置连接速度

                // 设置芯片 && 加判定是否是系列芯片名会被JLink软件识别并替换为对应的系列芯片
                if (ShareParameter.AT32Device.Contains("Cortex-"))
                {
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                else
                {
                    if (DeviceNameWithDash())
                    {                                                                 // 需要在芯片名前面加 -
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    }
                    else
                    {
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);// 设置芯片系列或者型号
                    }
                }

                // 连接芯片
                p.StandardInput.WriteLine("connect");

                // 设置端口之前要先连接下载器
                if (ShareParameter.PortNum == 0)                                       // 为0可能是JTAG
                {
                    p.StandardInput.WriteLine("-1,-1");
                }

                // 设置复位模式
                int mode = 0;
                if (ShareParameter.ResetMode == 1)                                     // 软件复位
                {
                    mode = 0x02;
                }
                p.StandardInput.WriteLine("RsetType " + mode);                         // 设置执行复位方式
                p.StandardInput.WriteLine("r");                                        // 执行复位

                // 关闭芯片看门狗
                CloseWatchdog(ShareParameter.AT32DeviceSerial);

                // CRC32位算术求和校验
                UInt32 m_sectorAddr = 0;
                // Same mapping as Method_3: below 16384 counts from 0x08000000, 16384 to 32767
                // counts from ATCHIP_OTP3_ADDRESS, and anything higher uses the first formula. For
                // example, index 3 with 4096-byte sectors gives 0x08003000.
                if (sectorIndex >= 0 && sectorIndex < 16384)                           // 主Flash
                {
                    m_sectorAddr = 0x08000000u + (((uint)sectorIndex - 0) * sectorSize);
                }
                else if (sectorIndex >= 16384 && sectorIndex < 32768)
                {
                    m_sectorAddr = ShareParameter.ATCHIP_OTP3_ADDRESS + (((uint)sectorIndex - ((uint)16384)) * sectorSize);
                }
                else
                {
                    m_sectorAddr = 0x08000000u + (((uint)sectorIndex - 0) * sectorSize);
                }

                // 写入扇区地址和扇区数量，启动芯片扇区CRC计算
                p.StandardInput.WriteLine("w4 40023C84 " + m_sectorAddr.ToString("X8"));
                // The count sits in the low 16 bits with bit 16 set, so sectorNum 16 gives
                // 00010010.
                p.StandardInput.WriteLine("w4 40023C88 " + (((sectorNum & 0xFFFF) | ((uint)1 << 16))).ToString("X8"));
                Thread.Sleep(1000);

                // 读取CRC结果寄存器
                p.StandardInput.WriteLine("mem32 40023C0C 1");
                // Both 40023C0C and 40023C8C are read in the same session, before q ends it.
                p.StandardInput.WriteLine("mem32 40023C8C 1");
                p.StandardInput.WriteLine("q");                                       // 结束进程(关闭JLink软件)
                string str = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();                                                         // 关闭输出流

                // 写入 TXT 
                StreamWriter sw = new System.IO.StreamWriter("memo.txt");
                sw.Write(str);
                sw.Close();

                // 关闭本次JLink进程
                p.Close();

                // 读取TXT
                // 读取log文件，找到寄存器地址所在行，获取校验值
                UInt32 m_chipCrcValue = 0;
                // Only lines containing 40023C8C match. A "40023C0C = " line contains neither
                // search string and is passed over.
                string strRegAddr = "40023C8C";
                if (File.Exists("memo.txt"))
                {
                    string[] aLineStr = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                    for (int j = 0; j < aLineStr.Length; j++)
                    {
                        if (aLineStr[j].Contains("J-Link>" + strRegAddr) || aLineStr[j].Contains(strRegAddr + " = "))
                        {
                            // 日志格式示例:
                            // J-Link>mem32 40023C8C 1
                            // 40023C8C = 0007E42E
                            string AddrValue = aLineStr[j].Substring(aLineStr[j].Length - 9, 8);
                            // The value is the 8 characters that end one character before the end
                            // of the matched line, and the first match is returned.
                            m_chipCrcValue = ShareParameter.StringToUInt32(AddrValue, AT32F415_OTP2_LENGTH);

                            pCrcValue = m_chipCrcValue;
                            return true;
                        }
                    }
                }

                // 读TXT中校验内容失败，判定读校验失败
                return false;
            }
        }

        /// <summary>
        /// Per-sector version of Method_5 in batches of 64. It takes lockThis once per batch, maps
        /// indexes the way the Method_3 list method does, and sends a count of 1 per sector.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue_Method_5(uint sectorSize, int[] aSectorIndexs, UInt32[] pFileCrcValue)
        {
            if (PreConnect() == false)
            {
                return false;
            }

            // 已校验的扇区数
            int index = 0;

            // The batch count is the ceiling of Length/64: 64 sectors give exactly 1 session, and
            // 65 give 2.
            int total_packs = aSectorIndexs.Length / 64;
            if (aSectorIndexs.Length % 64 != 0)
            {
                total_packs++;
            }

            int nIndex = 0;
            // The lock is taken per pass, so other callers can run between batches.
            for (int i = 0; i < total_packs; i++)                    // 数组分片循环: (假设可以传入N个扇区)数组分 (N/64) 片，每循环一次计算一片扇区的CRC校验值
            {
                lock (lockThis)
                {
                    // 初始化JLink软件进程
                    p.StartInfo.FileName = ShareParameter.JLinkPath;                     // 要执行的软件JLink.exe
                    p.StartInfo.UseShellExecute = false;                                 // 是否使用操作系统shell启动
                    p.StartInfo.RedirectStandardInput = true;                            // 接受来自调用程序的输入信息
                    p.StartInfo.RedirectStandardOutput = true;                           // 由调用程序获取输出信息
                    p.StartInfo.RedirectStandardError = true;                            // 重定向标准错误输出
                    p.StartInfo.CreateNoWindow = true;                                   // 不显示程序窗口

                    // 启动JLink进程
                    p.Start();

                    // 根据JLink固件版本区分加载不同的jlink仿真器命令参数(仿真器的端口号是USB还是TCPIP)
                    // USB: si 1 支持jlink软件V5.10g和AT-LINK固件
                    //      si 0 支持jlink软件V5.12a和AT-LINK固件
                    // TCPIP: si 0 支持jlink软件V5.10e和jlink公版固件
                    if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                    {
                        p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                    }
                    else
                    {
                        p.StandardInput.WriteLine("si " + ShareParameter.Port);
                    }                    // 设置连接类型(连USB还是TCPIP)
                    p.StandardInput.WriteLine("speed " + ShareParameter.Speed);          // 设置连接速度

                    // 设置芯片 && 加判定是否是系列芯片名会被JLink软件识别并替换为对应的系列芯片
                    if (ShareParameter.AT32Device.Contains("Cortex-"))
                    {
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                    }
                    else
                    {
                        if (DeviceNameWithDash())
                        {                                                                 // 需要在芯片名前面加 -
                            p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                        }
                        else
                        {
                            p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);// 设置芯片系列或者型号
                        }
                    }

                    // 连接芯片
                    p.StandardInput.WriteLine("connect");

                    // 设置端口之前要先连接下载器
                    if (ShareParameter.PortNum == 0)                                       // 为0可能是JTAG
                    {
                        p.StandardInput.WriteLine("-1,-1");
                    }

                    // 设置复位模式
                    int mode = 0;
                    if (ShareParameter.ResetMode == 1)                                     // 软件复位
                    {
                        mode = 0x02;
                    }
                    p.StandardInput.WriteLine("RsetType " + mode);                         // 设置执行复位方式
                    p.StandardInput.WriteLine("r");                                        // 执行复位

                    // 关闭芯片看门狗
                    CloseWatchdog(ShareParameter.AT32DeviceSerial);

                    // CRC32位算术求和校验
                    UInt32 m_sectorAddr = 0;

                    // 定义一个临时变量表示索引(要发CRC命令进行计算的扇区索引)
                    for (int j = 0; j < 64; j++)                                      // 每片发送64次CRC命令
                    {
                        nIndex = i * 64 + j;
                        if (nIndex >= aSectorIndexs.Length)
                            break;

                        // Indexes outside 0 to 32767 are skipped with continue and produce no
                        // reading, so they consume no entry of pFileCrcValue.
                        if (aSectorIndexs[nIndex] >= 0 && aSectorIndexs[nIndex] < 16384)                           // 主Flash
                        {
                            m_sectorAddr = 0x08000000u + (uint)((aSectorIndexs[nIndex] - 0) * sectorSize);
                        }
                        else if (aSectorIndexs[nIndex] >= 16384 && aSectorIndexs[nIndex] < 32768)
                        {
                            m_sectorAddr = ShareParameter.ATCHIP_OTP3_ADDRESS + (uint)((aSectorIndexs[nIndex] - ((int)16384)) * sectorSize);
                        }
                        else continue;

                        // Address first, then the control word 00010001 (count 1, bit 16 set),
                        // then a 10 ms pause before the reads.
                        p.StandardInput.WriteLine("w4 40023C84 " + m_sectorAddr.ToString("X8"));
                        p.StandardInput.WriteLine("w4 40023C88 " + (((1 & 0xFFFF) | ((uint)1 << 16))).ToString("X8"));
                        Thread.Sleep(10);
                        // Two registers are read per sector, but only 40023C8C lines are compared,
                        // so each accepted sector adds one to index.
                        p.StandardInput.WriteLine("mem32 40023C0C 1");
                        p.StandardInput.WriteLine("mem32 40023C8C 1");
                    }

                    // 写入 TXT 
                    p.StandardInput.WriteLine("q");                                       // 结束进程(关闭JLink软件)
                    string str = p.StandardOutput.ReadToEnd();

                    // 日志格式示例:
                    // J-Link>mem32 40023C8C 1
                    // 40023C8C = 2FA4F6A4
                    // J-Link>q
                    p.StandardOutput.Close();

                    StreamWriter sw = new System.IO.StreamWriter("memo.txt");
                    sw.Write(str);
                    sw.Close();

                    // 关闭本次JLink进程
                    p.Close();

                    UInt32 m_chipCrcValue = 0;
                    string strRegAddr = "40023C8C";
                    if (File.Exists("memo.txt"))
                    {
                        string[] aLineStr = File.ReadAllLines("memo.txt");
                        File.Delete("memo.txt");

                        // 逐行判断log文件，获取校验值
                        for (int j = 0; j < aLineStr.Length; j++)
                        {
                            if (aLineStr[j].Contains("J-Link>" + strRegAddr) || aLineStr[j].Contains(strRegAddr + " = "))
                            {
                                // The value is the 8 characters that end one character before the
                                // end of the line.
                                string AddrValue = aLineStr[j].Substring(aLineStr[j].Length - 9, 8);
                                m_chipCrcValue = ShareParameter.StringToUInt32(AddrValue, AT32F415_OTP2_LENGTH);

                                // Readings are compared by their running position across batches;
                                // the first mismatch returns false.
                                if (m_chipCrcValue != pFileCrcValue[index])                         // 判断芯片扇区CRC值与文件扇区CRC值是否匹配
                                {
                                    return false;
                                }

                                index++;
                            }
                        }
                    }
                    else
                    {
                        // A missing log file returns false from inside the lock and skips the
                        // remaining batches.
                        return false;
                    }
                } // end of lock
            }

            // Fails for an empty list, when all indexes were skipped, or when the number of
            // readings differs from pFileCrcValue.Length.
            if (index == 0 || index != pFileCrcValue.Length)
            {
                return false;
            }

            return true;
        }
    }
}
