/*
 * Drives the J-Link Commander executable as a child process on the shared process object p:
 * commands are written to its standard input, and its console output is read back and searched for
 * register values. The self-contained methods (sLib disable, AP mode read/set, erase) each start
 * the tool, connect, reset, stop the watchdog, do their work, quit and parse the output under
 * lockThis. The download path is split across calls instead: JLinkConnect opens the session and
 * leaves it running, then the download, serial-number and sLib-enable methods add commands to it.
 * JLinkConnectClose then ends the session and saves the output to loadbinstatus.txt, which the
 * state checkers read and JLinkDeleteDownloadTempFile removes. The watchdog helpers pick a
 * debug-register address and value by MCU series.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;

namespace MivoNia
{
    public partial class JlinkCommunication
    {
        #region method-4 setting

        /// <summary>
        /// Returns 0 when the read-back protection status word has bit 1 set and bit 0 clear after
        /// the password is written, and returns 1 otherwise, including when PreConnect fails or the
        /// output file is missing.
        /// </summary>
        public byte JLINKSetDisableSlib_Method_4(uint pPassword)
        {
            // Nothing is started on the probe when PreConnect fails; the caller gets the same
            // error code 1 as a failed status check.
            if (!PreConnect())
                return 0x01;

            int FLASH_OBR;      //返回8/32,指示flash大小16KB或者64KB
            byte RDP1;          //RDP1为1
            byte RDP0;          //RDP0为0
            // Everything from process start to parsing runs under lockThis, so two callers cannot
            // reuse the single process object p or the shared memo.txt file at the same time.
            lock (lockThis)
            {

                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                // The process must be started with all three streams redirected before any
                // WriteLine, because every step below talks to it only through StandardInput and
                // reads the replies from StandardOutput.
                p.Start();
                //这应该是命令的发送过程
                if (ShareParameter.JlinkVersion >= JlinkCommunication.JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);
                // Device names containing "Cortex-" are always sent as is; other names get a
                // leading dash only when DeviceNameWithDash() says so.
                if(ShareParameter.AT32Device.Contains("Cortex-"))
                    p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                else
                {
                    if (DeviceNameWithDash())
                        p.StandardInput.WriteLine("device -" + ShareParameter.AT32Device);
                    else
                        p.StandardInput.WriteLine("device " + ShareParameter.AT32Device);
                }
                p.StandardInput.WriteLine("connect");
                // The "-1,-1" line is sent only when PortNum is 0, right after connect.
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");// 选择SWD接口复位后连接到USB调试口
                // ResetMode 1 maps to reset type 2, and every other value maps to 0; the same type
                // is sent before each "r" in this method.
                int RstType = 0;
                if (ShareParameter.ResetMode == 1)
                    RstType = 2;
                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");

                // CloseWatchdog writes its commands into the same session, so it must come after
                // connect and reset and before the password write.
                CloseWatchdog(ShareParameter.AT32DeviceSerial);
                //写数据
                p.StandardInput.WriteLine("w4 40023CD4 " + (pPassword).ToString("X8"));         //write security code and  BOTH ( double check )
                
                // The pause after the password write grows with the flash size string: "4032KB"
                // waits 15 s, "1024KB" or "960KB" waits 5 s, and every other size waits 4 s. An
                // unmatched string such as "256KB" falls into the 4 s case.
                if (ShareParameter.FlashSize == "4032KB")
                    Thread.Sleep(15000);
                else if (ShareParameter.FlashSize == "1024KB" || ShareParameter.FlashSize == "960KB")
                    Thread.Sleep(5000);
                else if (ShareParameter.FlashSize == "512KB")
                    Thread.Sleep(4000);
                else
                    Thread.Sleep(4000); //检查是否满足寄存器写响应间隔要求，please do not remove
                // The two mem32 reads are issued after the pause, so their values in the output
                // reflect the state after the password write. The parser below looks for exactly
                // these two addresses.
                p.StandardInput.WriteLine("mem32 40023C0C " + "1");
                //读数据
                p.StandardInput.WriteLine("mem32 40023CD8 " + "1");

                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");

                // ReadToEnd only returns once the tool closes its output, so "q" must be the last
                // command written; without it the call would block.
                p.StandardInput.WriteLine("q");
                //获取管道中放的dos命令的值
                string strOutput = (string)p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                //把得到的数据用流打印在memo.txt里面
                StreamWriter swLog = new StreamWriter("memo.txt");
                // The captured console text goes through memo.txt in the working directory and is
                // read back and deleted below.
                swLog.Write(strOutput);
                swLog.Close();

                p.StandardInput.AutoFlush = true;
                p.WaitForExit();
                p.Close();

                // Defaults before parsing: RDP1 and RDP0 both 0 means a missing status line ends
                // in return 1.
                FLASH_OBR = 1;
                RDP1 = 0;
                RDP0 = 0;
                string[] strList;
                // If memo.txt is missing, the method returns 1 without parsing.
                if (File.Exists("memo.txt"))
                {
                    strList = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return 1;   //0x01
                // Every line is scanned and later matches overwrite earlier ones, so if an address
                // appears more than once, the last reply wins. A line matches either the prompt
                // form "J-Link>ADDR" or the "ADDR = " form.
                for (int index = 0; index < strList.Length; index++)
                {
                    if (strList[index].Contains("J-Link>40023C0C") || strList[index].Contains("40023C0C" + " = "))
                    {
                        // Takes AT32F415_OTP2_LENGTH / 2 characters that end one character before
                        // the end of the line, which is where the hex value sits in a mem32 reply.
                        // The text is parsed as hexadecimal.
                        string portstr = strList[index].Substring(strList[index].Length - AT32F415_OTP2_LENGTH / 2 - 1, AT32F415_OTP2_LENGTH / 2);
                        FLASH_OBR = ShareParameter.IntParse(portstr, System.Globalization.NumberStyles.HexNumber);

                    }
                    if (strList[index].Contains("J-Link>40023CD8") || strList[index].Contains("40023CD8" + " = "))
                    {
                        string portstr = strList[index].Substring(strList[index].Length - AT32F415_OTP2_LENGTH / 2 - 1, AT32F415_OTP2_LENGTH / 2);
                        int RDPstr = ShareParameter.IntParse(portstr, System.Globalization.NumberStyles.HexNumber);
                        // Splits the status word into two bits. For example, a value of 2 gives
                        // RDP1 = 1 and RDP0 = 0, which passes, while 3 gives RDP0 = 1 and fails.
                        RDP1 = (byte)((RDPstr >> 1) & 0x01);
                        RDP0 = (byte)(RDPstr & 0x01);
                    }
                }
                // Only the combination RDP1 = 1 and RDP0 = 0 counts as success; FLASH_OBR affects
                // only whether an extra delay happens before returning 0.
                if (RDP1 == 1 && RDP0 == 0)
                {
                    if ((FLASH_OBR == 32) || (FLASH_OBR == 0))
                    {
                        return 0;//0x00
                    }
                    else
                    {
                        // When FLASH_OBR is neither 32 nor 0, the method waits a further 2 s and
                        // still reports success.
                        Thread.Sleep(2000);
                        return 0;
                    }
                }
                else
                    return 1; //0x01
            }
        }
        #endregion



        #region method-5 setting

        /// <summary>
        /// Follows the same session, parsing and return rules as JLINKSetDisableSlib_Method_4,
        /// except for the register addresses and a fixed pause. The password goes to 40023C7C and
        /// the status is read from 40023C80.
        /// </summary>
        public byte JLINKSetDisableSlib_Method_5(uint pPassword)
        {
            if (!PreConnect())
                return 0x01;

            int FLASH_OBR;      //返回8/32,指示flash大小16KB或者64KB
            byte RDP1;          //RDP1为1
            byte RDP0;          //RDP0为0
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                //这应该是命令的发送过程
                if (ShareParameter.JlinkVersion >= JlinkCommunication.JLINK_MIN_VERSION)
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
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");// 选择SWD接口复位后连接到USB调试口
                int RstType = 0;
                if (ShareParameter.ResetMode == 1)
                    RstType = 2;
                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");

                CloseWatchdog(ShareParameter.AT32DeviceSerial);
                //写数据
                p.StandardInput.WriteLine("w4 40023C7C " + (pPassword).ToString("X8"));     //write security code and BOTH ( double check )
                // Unlike method 4, this pause is a fixed 1.5 s regardless of FlashSize.
                Thread.Sleep(1500);             //检查是否满足寄存器写响应间隔要求，please do not remove
                // The flash status word is parsed into FLASH_OBR below. As in method 4, its value
                // only decides whether there is an extra 2 s wait.
                p.StandardInput.WriteLine("mem32 40023C0C " + "1");             //read flash status
                //读数据
                p.StandardInput.WriteLine("mem32 40023C80 " + "1");             //read protect status

                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");
                p.StandardInput.WriteLine("q");
                //获取管道中放的dos命令的值
                string strOutput = (string)p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                //把得到的数据用流打印在memo.txt里面
                StreamWriter swLog = new StreamWriter("memo.txt");
                swLog.Write(strOutput);
                swLog.Close();

                p.StandardInput.AutoFlush = true;
                p.WaitForExit();
                p.Close();

                FLASH_OBR = 1;      //返回8/32,指示flash大小16KB或者64KB
                RDP1 = 0;          //RDP1为1
                RDP0 = 0;          //RDP0为0
                string[] strList;
                if (File.Exists("memo.txt"))
                {
                    strList = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return 1;   //0x01
                for (int index = 0; index < strList.Length; index++)
                {
                    if (strList[index].Contains("J-Link>40023C0C") || strList[index].Contains("40023C0C" + " = "))
                    {
                        string portstr = strList[index].Substring(strList[index].Length - AT32F415_OTP2_LENGTH / 2 - 1, AT32F415_OTP2_LENGTH / 2);
                        FLASH_OBR = ShareParameter.IntParse(portstr, System.Globalization.NumberStyles.HexNumber);

                    }
                    // This status line is matched by the 40023C80 address; the bit split and the
                    // pass rule are the same as in method 4.
                    if (strList[index].Contains("J-Link>40023C80") || strList[index].Contains("40023C80" + " = "))
                    {
                        string portstr = strList[index].Substring(strList[index].Length - AT32F415_OTP2_LENGTH / 2 - 1, AT32F415_OTP2_LENGTH / 2);
                        int RDPstr = ShareParameter.IntParse(portstr, System.Globalization.NumberStyles.HexNumber);
                        RDP1 = (byte)((RDPstr >> 1) & 0x01);
                        RDP0 = (byte)(RDPstr & 0x01);
                    }
                }
                // For example, a status value of 0x00000002 returns 0, while 0x00000000 or
                // 0x00000001 returns 1.
                if (RDP1 == 1 && RDP0 == 0)
                {
                    if ((FLASH_OBR == 32) || (FLASH_OBR == 0))
                    {
                        return 0;//0x00
                    }
                    else
                    {
                        Thread.Sleep(2000);
                        return 0;
                    }
                }
                else
                    return 1; //0x01
            }
        }
        #endregion

        /// <summary>
        /// Reads the word at REDAREGBASE + 0x74 and puts its bit 0 in pState. It returns 0 on
        /// success; it returns 1 if PreConnect fails, memo.txt is missing or no reply line for the
        /// address is found, and in those cases pState stays 0.
        /// </summary>
        public byte JLINK_GetSysAPMode_Target(out byte  pState)
        {
            pState = 0;     //初值
            if (!PreConnect())
                return 0x01;

            // The address is built from the series-specific base in ShareParameter, so the same
            // code serves every MCU that sets that base. It is formatted as eight uppercase hex
            // digits for both the command and the search text.
            uint unTargetAddr = ShareParameter.AT32MCU_REDAREGBASE_ADDR + 0x74;    //SYSTEM配置寄存器B地址


            // 0xFF works as a "not found" marker, because a value parsed from the reply is masked
            // to bit 0 and can only be 0 or 1.
            byte nCurState = 0xFF;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                //这应该是命令的发送过程
                if (ShareParameter.JlinkVersion >= JlinkCommunication.JLINK_MIN_VERSION)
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
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");// 选择SWD接口复位后连接到USB调试口
                int RstType = 0;
                if (ShareParameter.ResetMode == 1)
                    RstType = 2;
                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");

                CloseWatchdog(ShareParameter.AT32DeviceSerial);
                // Only a read is issued here; no write or second reset happens before "q".
                p.StandardInput.WriteLine("mem32 " + unTargetAddr.ToString("X8") + " 1");
                //读数据
                p.StandardInput.WriteLine("q");
                //获取管道中放的dos命令的值
                string strOutput = (string)p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                //把得到的数据用流打印在memo.txt里面
                StreamWriter swLog = new StreamWriter("memo.txt");
                swLog.Write(strOutput);
                swLog.Close();

                p.StandardInput.AutoFlush = true;

                p.WaitForExit();
                p.Close();

                nCurState = 0xFF;
                string[] strList;
                if (File.Exists("memo.txt"))
                {
                    strList = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return 1;           //err

                for (int index = 0; index < strList.Length; index++)
                {
                    // The search text must use the same "X8" format as the command, otherwise the
                    // address in the reply would not match.
                    if (strList[index].Contains("J-Link>" + unTargetAddr.ToString("X8")) || strList[index].Contains(unTargetAddr.ToString("X8") + " = "))
                    {
                        string strRead = strList[index].Substring(strList[index].Length - AT32F415_OTP2_LENGTH / 2 - 1, AT32F415_OTP2_LENGTH / 2);
                        int state = ShareParameter.IntParse(strRead, System.Globalization.NumberStyles.HexNumber);
                        // Only bit 0 is kept. For example, a reply of 00000003 gives a state of 1.
                        nCurState = (byte)(state & 0x01);
                    }
                }
                // Any parsed reply, 0 or 1, counts as success; only the 0xFF marker means the read
                // failed.
                if(nCurState != 0xFF)
                {
                    pState = nCurState;
                    return 0;
                }
                else
                    return 1; //0x01
            }
        }
        /// <summary>
        /// Writes setKey to REDAREGBASE + 0x170, writes zero to REDAREGBASE + 0x16C, resets the
        /// target, and then reads back REDAREGBASE + 0x74. It returns 0 only when bit 0 of that
        /// word reads as 1.
        /// </summary>
        public byte JLINKSetSysAPMode(uint setKey)
        {
            if (!PreConnect())
                return 0x01;

            // This is the same status address that JLINK_GetSysAPMode_Target reads, so a
            // successful set can be checked later with that method.
            uint unTargetAddr = ShareParameter.AT32MCU_REDAREGBASE_ADDR + 0x74;    //SYSTEM配置寄存器B地址


            byte nCurState = 0xFF;
            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                //这应该是命令的发送过程
                if (ShareParameter.JlinkVersion >= JlinkCommunication.JLINK_MIN_VERSION)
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
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");// 选择SWD接口复位后连接到USB调试口
                int RstType = 0;
                if (ShareParameter.ResetMode == 1)
                    RstType = 2;
                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");

                CloseWatchdog(ShareParameter.AT32DeviceSerial);
                //写数据
                uint unKeyAddr = ShareParameter.AT32MCU_REDAREGBASE_ADDR + 0x170;    //SYSTEM配置寄存器地址，KEY
                // The key is sent as eight hex digits. For example, setKey 0x1234 becomes
                // "00001234".
                p.StandardInput.WriteLine("w4 " + unKeyAddr.ToString("X8") + " " + setKey.ToString("X8"));
                Thread.Sleep(100);
                // The variable is reused for a second address; the zero written here follows the
                // key write after a 100 ms pause.
                unKeyAddr = ShareParameter.AT32MCU_REDAREGBASE_ADDR + 0x16C;      //SYSTEM配置寄存器地址，KEY
                p.StandardInput.WriteLine("w4 " + unKeyAddr.ToString("X8") + " 00000000");
                Thread.Sleep(100);
               
                // The reset comes before the read, so the status value reflects the mode after
                // reset rather than straight after the writes.
                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");

                //读数据
                p.StandardInput.WriteLine("mem32 " + unTargetAddr.ToString("X8") + " 1");
                // There is a second reset after the read, so the target is reset again before the
                // session ends.
                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");

                p.StandardInput.WriteLine("q");
                //获取管道中放的dos命令的值
                string strOutput = (string)p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                //把得到的数据用流打印在memo.txt里面
                StreamWriter swLog = new StreamWriter("memo.txt");
                swLog.Write(strOutput);
                swLog.Close();

                p.StandardInput.AutoFlush = true;
                p.WaitForExit();
                p.Close();


                nCurState = 0xFF;
                string[] strList;
                if (File.Exists("memo.txt"))
                {
                    strList = File.ReadAllLines("memo.txt");
                    File.Delete("memo.txt");
                }
                else
                    return 1;           //err

                for (int index = 0; index < strList.Length; index++)
                {
                    if (strList[index].Contains("J-Link>" + unTargetAddr.ToString("X8")) || strList[index].Contains(unTargetAddr.ToString("X8") + " = "))
                    {
                        string strRead = strList[index].Substring(strList[index].Length - AT32F415_OTP2_LENGTH / 2 - 1, AT32F415_OTP2_LENGTH / 2);
                        int state = ShareParameter.IntParse(strRead, System.Globalization.NumberStyles.HexNumber);
                        nCurState = (byte)(state & 0x01);
                    }
                }
                // Unlike the get method, a parsed value of 0 is a failure here, just like the 0xFF
                // not-found marker.
                if (nCurState == 1)
                {
                    return 0;
                }
                else
                    return 1; //0x01
            }
        }


       

        #region flash erase
        /// <summary>
        /// Returns true at once, without touching the target, when m_cancelFlag is set. It returns
        /// false only when PreConnect fails; otherwise it returns true after the command sequence,
        /// because the captured output is read but never checked.
        /// </summary>
        public bool SysMemoryErase(uint addr)
        {
            // Holds addr formatted as eight hex digits, the value written to REDAREGBASE + 0x14
            // below.
            string FLASH_ACR = "";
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
                if (ShareParameter.JlinkVersion >= JlinkCommunication.JLINK_MIN_VERSION)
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
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");// 选择SWD接口复位后连接到USB调试口
                int RstType = 0;
                if (ShareParameter.ResetMode == 1)
                    RstType = 2;
                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");

                // The watchdog must be handled before the key writes, in the same session.
                CloseWatchdog(ShareParameter.AT32DeviceSerial);
                //解锁radar - flashms key
                uint unTargetAddr = ShareParameter.AT32MCU_REDAREGBASE_ADDR + 0x04;    //AT32系列存储器配置寄存器地址
                // Two fixed words are written back to back to REDAREGBASE + 0x04, and their order
                // is kept; the 1 s pause follows before the erase registers are touched.
                p.StandardInput.WriteLine("w4 " + unTargetAddr.ToString("X8") + " 45670123");
                p.StandardInput.WriteLine("w4 " + unTargetAddr.ToString("X8") + " cdef89ab");
                Thread.Sleep(1000);

                FLASH_ACR = addr.ToString("X8");

                unTargetAddr = ShareParameter.AT32MCU_REDAREGBASE_ADDR + 0x10;    //das系统配置寄存器地址，mass erase bit
                // The erase uses four writes to two registers in this order: 2 to +0x10, addr to
                // +0x14, 0x42 to +0x10 (which keeps bit 1 and adds 0x40), and finally 0 to +0x10.
                p.StandardInput.WriteLine("w4 " + unTargetAddr.ToString("X8") + " 2");
                unTargetAddr = ShareParameter.AT32MCU_REDAREGBASE_ADDR + 0x14;    //das系统配置寄存器地址，two zone claim address
                p.StandardInput.WriteLine("w4 " + unTargetAddr.ToString("X8") + " " + FLASH_ACR);
                unTargetAddr = ShareParameter.AT32MCU_REDAREGBASE_ADDR + 0x10;    //das系统配置寄存器地址，mass erase command
                p.StandardInput.WriteLine("w4 " + unTargetAddr.ToString("X8") + " 42");
                Thread.Sleep(100);             //do not remove
                unTargetAddr = ShareParameter.AT32MCU_REDAREGBASE_ADDR + 0x10;    //das系统配置寄存器地址，mass erasebit and mass erase command
                p.StandardInput.WriteLine("w4 " + unTargetAddr.ToString("X8") + " 0");

                p.StandardInput.WriteLine("q");
                //获取管道中放的dos命令的值
                string strOutput = (string)p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                // Waits at most 5 s for the tool to exit before Close, while the other methods
                // wait without limit.
                p.WaitForExit(5000);
                p.Close();
            }
            return true;
        }
        #endregion

        #region downloading of flash/SLib/useroption/useroptionpassword

        /// <summary>
        /// Starts J-Link, connects, resets and stops the watchdog, then returns with the session
        /// still open. The download, serial-number and sLib-enable methods write their commands
        /// into this same process, and JLinkConnectClose must be called to quit it.
        /// </summary>
        public bool JLinkConnect(uint FileInMemoPos, int MCUType)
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
                // The stopwatch starts here and is stopped in JLinkConnectClose, so it measures
                // the whole session.
                watch.Start();
                if (ShareParameter.JlinkVersion >= JlinkCommunication.JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);

                // Unlike the other methods, the device name comes from GetUniversalDeviceName for
                // the given position, and it is always sent with the dash rule, without the
                // "Cortex-" check.
                string strDevName = GetUniversalDeviceName(FileInMemoPos);
                if (DeviceNameWithDash())
                    p.StandardInput.WriteLine("device -" + GetUniversalDeviceName(FileInMemoPos));
                else
                    p.StandardInput.WriteLine("device " + GetUniversalDeviceName(FileInMemoPos));
                p.StandardInput.WriteLine("connect");
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");// 选择SWD接口复位后连接到USB调试口
                int RstType = 0;
                if (ShareParameter.ResetMode == 1)
                    RstType = 2;
                p.StandardInput.WriteLine("RsetType " + RstType);
                p.StandardInput.WriteLine("r");

                // lockThis is released when this method returns, so only the connect steps run
                // under the lock; the rest of the session does not.
                CloseWatchdog(ShareParameter.AT32DeviceSerial);
            }
            return true;
        }


        /// <summary>
        /// Queues a loadbin of strFilePath at strFileAddr into the open session from JLinkConnect;
        /// it has no effect unless that session is running. The result is only known after
        /// JLinkConnectClose, through JLinkGetDownloadFileState.
        /// </summary>
        public void JLinkDownloadToDevice_ForSlib(string strFilePath, string strFileAddr, bool writeBank3Flag)
        {
            // When writeBank3Flag is true, EnableBank3Function runs first with the configured
            // Bank3 type and address, before the wait and the loadbin command.
            if(writeBank3Flag)
            {
                EnableBank3Function(ShareParameter.Bank3Type.ToString(), ShareParameter.Bank3FLASHDA);
            }

            Thread.Sleep(1000);          //800-1000毫秒，写flash前要把xdat写准备好
            // The path is wrapped in quotes so that paths with spaces reach loadbin as one
            // argument.
            p.StandardInput.WriteLine("loadbin \"" + strFilePath + "\" " + strFileAddr);

        }

        /// <summary>
        /// Builds tempSN.bin from the hex string value and loads it at addr in the open session,
        /// then queues a mem32 read of that address. JLinkGetWriteSNState_ForSlib checks that reply
        /// later, once JLinkConnectClose has saved the output.
        /// </summary>
        public void JLinkWriteSNNumber_ForSlib(string addr, string value)
        {
            ArrayList aList = new ArrayList();
            aList = ShareParameter.SplitLength(value, 2);
            FileStream fs = new FileStream("tempSN.bin", System.IO.FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            // The pieces are written in reverse order, each parsed as one hex byte. For example,
            // if value "12345678" splits into "12","34","56","78", the file holds the bytes 78 56
            // 34 12.
            for (int i = aList.Count - 1; i >= 0; i--)
                bw.Write(Convert.ToByte(aList[i].ToString(), 16));
            bw.Close();
            fs.Close();

            int uniqueID = ShareParameter.IntParse(addr, System.Globalization.NumberStyles.HexNumber);
            // The address is parsed as hex. For example, "08400100" gives 0x08400100, which lies
            // in the range 0x08400000 inclusive to 0x09400000 exclusive, so the Bank3 setup runs
            // first.
            if (uniqueID >= 0x08400000 && uniqueID < 0x09400000)
            {
                EnableBank3Function(ShareParameter.Bank3Type.ToString(), ShareParameter.Bank3FLASHDA);
            }

            Thread.Sleep(1000);              //800-1000毫秒，写flash前要把xdat写准备好
            p.StandardInput.WriteLine("loadbin tempSN.bin " + addr);
            Thread.Sleep(100);          //
            // The read-back uses the same addr string that JLinkGetWriteSNState_ForSlib later
            // searches for, so both must be formatted the same way.
            p.StandardInput.WriteLine("mem32 " + addr + " 1");
        }

        //method-5

        public void JLinkEnableSlib_Method_5(int slibPos, uint password, uint range)
        {
            if (slibPos == 0x00)
            {
                // For slibPos 0 the range is written unchanged to 40023D64; for slibPos 1 it goes
                // to 40023D68 in a shifted form. Any other slibPos writes nothing. The password is
                // written last in both cases.
                p.StandardInput.WriteLine("w4 40023D70 A35F6D24");          //unlock flash write until protect
                Thread.Sleep(200);              //延时
                p.StandardInput.WriteLine("w4 40023D64 " + range.ToString("X8"));   //flash_fwpt - 只能保护原来的搬移SRAM
                p.StandardInput.WriteLine("w4 40023D60 " + password.ToString("X8"));
            }
            else if (slibPos == 0x01)
            {
                p.StandardInput.WriteLine("w4 40023D70 A35F6D24");          //unlock flash write until protect
                Thread.Sleep(200);              //延时
                // The range moves into the upper half-word and 0x5A9D fills the lower half. For
                // example, a range of 0x0010 becomes 0x00105A9D.
                range = (range << 16) + 0x5A9D;
                p.StandardInput.WriteLine("w4 40023D68 " + range.ToString("X8"));   //flash_eccr
                p.StandardInput.WriteLine("w4 40023D60 " + password.ToString("X8"));
            }
        }

        //method-4
        public void JLinkEnableSlib_Method_4(uint password, uint range1, uint range2)
        {
            // All four writes go into the open session in this order: the fixed word, the password
            // to 40023CDC, range1 to 40023CE0, then range2 to 40023CE4.
            p.StandardInput.WriteLine("w4 40023CF0 A35F6D24");          //unlock flash write until protect
            Thread.Sleep(200);              //延时
            p.StandardInput.WriteLine("w4 40023CDC " + password.ToString("X8"));
            p.StandardInput.WriteLine("w4 40023CE0 " + range1.ToString("X8"));  //flash_fwpt - 只能保护原来的搬移SRAM

            // Bit 31 is always set on range2 before it is sent. For example, 0x00000040 is sent as
            // 80000040.
            range2 |= 0x80000000;
        
            p.StandardInput.WriteLine("w4 40023CE4 " + range2.ToString("X8"));
            
        }


        //m1 m2
        public void JLinkEnableSlib_Method_1_2(uint password, uint range)
        {
            // This uses the same order as the other enable methods, but the registers are at
            // 400220xx: the range goes to 400220E0 before the password goes to 400220DC.
            p.StandardInput.WriteLine("w4 400220F0 A35F6D24");          //unlock flash write until protect
            Thread.Sleep(200);              //延时
            p.StandardInput.WriteLine("w4 400220E0 " + range.ToString("X8"));   //flash_eccr
            p.StandardInput.WriteLine("w4 400220DC " + password.ToString("X8"));
        }

        //m3
        public void JLinkEnableSlib_Method_3(int slibPos, uint password, uint range)
        {
            // This follows the same slibPos 0/1 pattern as JLinkEnableSlib_Method_5, with
            // registers at 400221xx instead of 40023Dxx; other slibPos values write nothing.
            if (slibPos == 0x00)        //bank1
            {
                p.StandardInput.WriteLine("w4 40022170 A35F6D24");          //unlock flash write until protect
                Thread.Sleep(200);              //延时
                p.StandardInput.WriteLine("w4 40022164 " + range.ToString("X8"));   //flash_fwpt - 只能保护原来的搬移SRAM
                p.StandardInput.WriteLine("w4 40022160 " + password.ToString("X8"));
            }
            else if (slibPos == 0x01)   //bank2
            {
                p.StandardInput.WriteLine("w4 40022170 A35F6D24");          //unlock flash write until protect
                Thread.Sleep(200);              //延时
                // As in method 5, a range of 0x0003 becomes 0x00035A9D.
                range = (range << 16) + 0x5A9D;
                p.StandardInput.WriteLine("w4 40022168 " + range.ToString("X8"));   //flash_eccr
                p.StandardInput.WriteLine("w4 40022160 " + password.ToString("X8"));
            }
        }
        

        /// <summary>
        /// Ends the session opened by JLinkConnect: it resets with the configured type, quits, and
        /// saves the full console output to loadbinstatus.txt for the state checkers. It must be
        /// called after all loadbin and mem32 commands have been queued.
        /// </summary>
        public void JLinkConnectClose()
        {
            int RstType = 0;
            if (ShareParameter.ResetMode == 1)
                RstType = 2;
            p.StandardInput.WriteLine("RsetType " + RstType);
            p.StandardInput.WriteLine("r");

            p.StandardInput.WriteLine("q");
            //获取管道中放的dos命令的值
            string strOutput = (string)p.StandardOutput.ReadToEnd();
            p.StandardOutput.Close();
            //把得到的数据用流打印在loadbinstatus.txt里面
            StreamWriter swLog = new StreamWriter("loadbinstatus.txt");
            swLog.Write(strOutput);
            swLog.Close();
            // The stopwatch stops after the output has been read, so the time includes the tool
            // working through every queued command.
            watch.Stop();

            // Waits up to 100 s for the tool to exit before releasing the process.
            p.WaitForExit(100000);
            p.Close();

            


        }

        /// <summary>
        /// Reads loadbinstatus.txt and returns true if an "O.K." line follows a "J-Link: Flash
        /// download" line near a line that mentions strFilePath. It returns false if the file is
        /// missing or no such line is found.
        /// </summary>
        public bool JLinkGetDownloadFileState(string strFilePath)
        {
            string strOutput = string.Empty;
            string[] strList;
            if (File.Exists("loadbinstatus.txt"))
            {
                strList = File.ReadAllLines("loadbinstatus.txt");
            }
            else
                return false;
            //这里的index不能瞎定位
            for (int index = 0; index < strList.Length - 3; index++)
            {
                // Starting from the line that mentions the path, up to 10 lines are scanned for
                // the download line, and the one or two lines after it are checked for "O.K.". The
                // loop bounds stop at Length - 3, so nextindex + 3 always stays inside the array.
                if (strList[index].Contains(strFilePath))
                {
                    for (int nextindex = index; nextindex < index + 10 && nextindex < strList.Length - 3; nextindex++)
                    {
                        if (strList[nextindex + 1].Contains("J-Link: Flash download"))
                        {
                            strOutput = strList[nextindex + 2];
                            if (strOutput.Contains("O.K."))
                                return true;
                            strOutput = strList[nextindex + 3];
                            if (strOutput.Contains("O.K."))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the first mem32 reply for addr in loadbinstatus.txt with value and returns the
        /// result of that first match. It returns false when the file is missing or no reply line
        /// is found.
        /// </summary>
        public bool JLinkGetWriteSNState_ForSlib(string addr, string value)
        {
            string strOutput = string.Empty;
            string[] strList;
            if (File.Exists("loadbinstatus.txt"))
            {
                strList = File.ReadAllLines("loadbinstatus.txt");
            }
            else
                return false;

            for (int index = 0; index < strList.Length - 2; index++)
            {
                if (strList[index].Contains("J-Link>" + addr) || strList[index].Contains(addr + " = "))
                {
                    // The reply is cut out with the same AT32F415_OTP2_LENGTH rule as the other
                    // parsers, and both sides are converted with StringToUInt32 before they are
                    // compared.
                    strOutput = strList[index].Substring(strList[index].Length - AT32F415_OTP2_LENGTH / 2 - 1, AT32F415_OTP2_LENGTH / 2);
                    uint val = ShareParameter.StringToUInt32(strOutput, AT32F415_OTP2_LENGTH);
                    if (val == ShareParameter.StringToUInt32(value, AT32F415_OTP2_LENGTH))
                        return true;
                    else
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the session output and the serial-number image after the state checks have read
        /// them; files that do not exist are skipped.
        /// </summary>
        public void JLinkDeleteDownloadTempFile()
        {
            if (File.Exists("loadbinstatus.txt"))
            {
                File.Delete("loadbinstatus.txt");
            }
            if (File.Exists("tempSN.bin"))
            {
                File.Delete("tempSN.bin");
            }
        }
        #endregion

        #region 看门狗地址、写入数据关系
        /// <summary>
        /// Returns the watchdog debug register address as eight hex digits: AT32MCU_DEBUGBASE_ADDR
        /// + 8 for the listed series and + 4 for all others. For example, a base of 0xE0042000
        /// would give "E0042008" for AT32F435.
        /// </summary>
        public string GetWatchDogDebugAddressString(MCUSERIALS MCUType)
        {
            uint WATCHDOG_DATA_ADDR = 0;
            uint un_TstFunctionLength = 0;
            string strWritAddr = string.Empty;

            if (MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437
                || MCUType == MCUSERIALS.AT32F423 || MCUType == MCUSERIALS.AT32A423
                || MCUType == MCUSERIALS.AT32F405 || MCUType == MCUSERIALS.AT32F402
                || MCUType == MCUSERIALS.AT32F490  || MCUType == MCUSERIALS.AT32F455
                || MCUType == MCUSERIALS.AT32F456 || MCUType == MCUSERIALS.AT32F457
                || MCUType == MCUSERIALS.AT32M412 || MCUType == MCUSERIALS.AT32M416
                || MCUType == MCUSERIALS.AT32G412 || MCUType == MCUSERIALS.AT32F422
                || MCUType == MCUSERIALS.AT32F426 )
                un_TstFunctionLength = 8;
            else
                un_TstFunctionLength = 4;
            WATCHDOG_DATA_ADDR = ShareParameter.AT32MCU_DEBUGBASE_ADDR + un_TstFunctionLength;
            strWritAddr = WATCHDOG_DATA_ADDR.ToString("X8");
            return strWritAddr;
        }

        /// <summary>
        /// Returns the value paired with that address for the same list of series: 4096 (sent as
        /// "00001000") for the listed series and 256 (sent as "00000100") for all others.
        /// </summary>
        public string GetWatchDogDebugAddressValueString(MCUSERIALS MCUType)
        {
            uint un_TstFunctionLength = 0;
            string strWritAddrValue = string.Empty;

            if (MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437
                || MCUType == MCUSERIALS.AT32F423 || MCUType == MCUSERIALS.AT32A423
                || MCUType == MCUSERIALS.AT32F405 || MCUType == MCUSERIALS.AT32F402
                || MCUType == MCUSERIALS.AT32F490 || MCUType == MCUSERIALS.AT32F455
                || MCUType == MCUSERIALS.AT32F456 || MCUType == MCUSERIALS.AT32F457
                || MCUType == MCUSERIALS.AT32M412 || MCUType == MCUSERIALS.AT32M416
                || MCUType == MCUSERIALS.AT32G412 || MCUType == MCUSERIALS.AT32F422
                || MCUType == MCUSERIALS.AT32F426 )
                un_TstFunctionLength = 4096;
            else
                un_TstFunctionLength = 256;
            strWritAddrValue = un_TstFunctionLength.ToString("X8");
            return strWritAddrValue;
        }

        /// <summary>
        /// Returns 0x1FFFC000 for AT32F435 and AT32F437 and 0x1FFFF800 for every other series.
        /// </summary>
        public uint GetUserSystemDataBaseAddress(MCUSERIALS MCUType)
        {
            uint un_UserDataAddr = 0;
            if (MCUType == MCUSERIALS.AT32F435 || MCUType == MCUSERIALS.AT32F437)
                un_UserDataAddr = 0x1FFFC000;
            else
                un_UserDataAddr = 0x1FFFF800;
            return un_UserDataAddr;
        }

        /// <summary>
        /// Writes into the running session, so p must already be started and connected. Two fixed
        /// core-register writes come first, then an extra write for AT32L021 only, and finally the
        /// series-specific debug address and value.
        /// </summary>
        public void CloseWatchdog(MCUSERIALS MCUType)
        {
            p.StandardInput.WriteLine("w4 e000edf0 a05f0003");
            p.StandardInput.WriteLine("w4 e000edfc 01");

            //这句需另当别论
            if (MCUType == MCUSERIALS.AT32L021)
                p.StandardInput.WriteLine("w4 40021018 400000");

            // The address and value come from the two helpers above, which use the same series
            // list, so an address and value are always picked as a pair.
            p.StandardInput.WriteLine("w4 " + GetWatchDogDebugAddressString(MCUType) + " " + GetWatchDogDebugAddressValueString(MCUType));
        }
        #endregion
    }
}
