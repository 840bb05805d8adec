/*
 * Drives the J-Link command-line tool as a child process for the AT32L021 series: one method reads
 * a single 32-bit register word, and the other fills the first 8 KB of SRAM at 0x20000000 with
 * 0xFFFFFFFF one kilobyte at a time. Both reuse the shared Process p under lockThis, and both pipe
 * the same connect sequence into its standard input: interface, speed, device, connect, reset
 * type, reset and the watchdog step. Each session ends with q, then all output is read, written to
 * memo.txt, read back and deleted. DeviceNameWithDash decides whether the device command gets a
 * leading dash.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.IO;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class JlinkCommunication
    {
        /// <summary>
        /// A single Process instance is reused by every session. Each call rewrites StartInfo and
        /// closes the process before the next Start, so overlapping calls must go through lockThis.
        /// </summary>
        Process p = new Process();
        Stopwatch watch = new Stopwatch();

        #region variables
        public bool m_cancelFlag = false;
        public bool m_ConnectFlag = false;
        byte[] UserSystemData = new byte[24];
        
        /// <summary>
        /// Guards p and the memo.txt file so that only one J-Link session per instance runs at a
        /// time.
        /// </summary>
        private  object lockThis = new Object();
        #endregion

        public delegate void ShowInfoDelegate(string indexstr);
        public delegate void ShowPersentDelegate(string indexstr, string addrstr);


        /// <summary>
        /// Returns true with the parsed word only when the tool's output has a line containing
        /// "4002201C =". Otherwise value is 0 and the result is false, including when PreConnect
        /// fails or memo.txt is missing.
        /// </summary>
        public bool ReadUserSystemDataSSDRegInfo_L021(out uint value)
        {
            if (!PreConnect())
            {
                value = 0;
                return false;
            }
            string read_memo_file = "memo.txt";
            string mem32_line;
            uint regValue = 0;
            mem32_line = "4002201C";

            lock (lockThis)
            {
                p.StartInfo.FileName = ShareParameter.JLinkPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // Tool versions below JLINK_MIN_VERSION are given PortNum for si, and newer ones
                // are given Port.
                if (ShareParameter.JlinkVersion < JLINK_MIN_VERSION)
                    p.StandardInput.WriteLine("si " + ShareParameter.PortNum);
                else
                    p.StandardInput.WriteLine("si " + ShareParameter.Port);
                p.StandardInput.WriteLine("speed " + ShareParameter.Speed);
                // Names containing "Cortex-" are passed unchanged; other names get a leading dash
                // only when DeviceNameWithDash returns true.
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
                // Sent only when PortNum is zero, right after connect and before the reset type.
                if (ShareParameter.PortNum == 0)
                    p.StandardInput.WriteLine("-1,-1");

                int setvalue = 0;
                // ResetMode 1 selects reset type 2, and any other mode selects 0.
                if (ShareParameter.ResetMode == 1)
                    setvalue = 2;

                p.StandardInput.WriteLine("RsetType " + setvalue.ToString());

                p.StandardInput.WriteLine("r");
                CloseWatchdog(MCUSERIALS.AT32L021);

                // Reads one 32-bit word at 0x4002201C. The reply line is found later by this
                // address followed by " =".
                p.StandardInput.WriteLine("mem32 " + mem32_line + " 1");

                // q must be written before ReadToEnd, because ReadToEnd returns only once the tool
                // exits and closes its output. Reading all output before WaitForExit also keeps a
                // full output pipe from stalling the child.
                p.StandardInput.WriteLine("q");
                //获取cmd的输出信息 
                string strRst = p.StandardOutput.ReadToEnd();
                p.StandardOutput.Close();
                // The output is written to memo.txt in the working directory, so the parsing below
                // reads it back line by line.
                StreamWriter sw_memo = new StreamWriter(read_memo_file);
                sw_memo.Write(strRst);
                sw_memo.Close();

                p.StandardInput.AutoFlush = true;
                p.WaitForExit();//等待程序执行完退出进程
                p.Close();
                regValue = 0;
                value = 0;
                int i = 0;
                if (File.Exists(read_memo_file))
                {
                    // The file is deleted right after reading, so a later call never parses output
                    // left over from this one.
                    string[] str = File.ReadAllLines(read_memo_file);
                    File.Delete(read_memo_file);
                    for (i = 0; i < str.Length; i++)
                    {
                        if (str[i].Contains(mem32_line + " ="))
                        {
                            // Takes the eight characters that end one character before the line's
                            // end; for a 30-character line that is positions 21 to 28.
                            string sDataTmp = str[i].Substring(str[i].Length - 9, 8);
                            regValue = ShareParameter.StringToUInt32(sDataTmp, AT32F415_OTP2_LENGTH);
                            break;
                        }
                    }
                    // i stays below str.Length only if the loop broke on a match, so this is the
                    // found case.
                    if (i < str.Length)
                    {
                        value = regValue;
                        return true;
                    }
                    else
                    {
                        value = 0;
                        return false;
                    }
                }
                else
                    return false;
            }
        }



        /// <summary>
        /// Runs one full J-Link session per 1 KB page: connect, reset, 256 word writes of FFFFFFFF,
        /// reset again, quit. It gives no result, and returns early if PreConnect fails.
        /// </summary>
        public void JLinkWriteSram_L021()
        {
            if (!PreConnect())
                return;
            string read_memo_file = "memo.txt";
            uint SRAMADDRESSSTART = 0x20000000;
            uint  PAGESIZE=1024;
            // 8192 / 1024 gives 8 pages.
            uint NUMPAGE = 8192 / PAGESIZE;
            uint testNumPage = 0;
            uint pageAddress;
            string strPageAddress;
            uint i;
            lock (lockThis)
            {
                for (testNumPage = 0; testNumPage < NUMPAGE; testNumPage++)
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
                        p.StandardInput.WriteLine("-1,-1");

                    int setvalue = 0;
                    if (ShareParameter.ResetMode == 1)
                        setvalue = 2;

                    p.StandardInput.WriteLine("RsetType " + setvalue.ToString());

                    p.StandardInput.WriteLine("r");
                    CloseWatchdog(MCUSERIALS.AT32L021);
                    
                    pageAddress = 0;
                    strPageAddress = String.Empty;
                    // PAGESIZE / 4 = 256 word writes cover one page.
                    for (i = 0; i < (PAGESIZE / 4); i++)
                    {
                        // The word address is base + page * 1024 + i * 4; for page 2 and i = 3
                        // that is 0x20000000 + 2048 + 12 = 0x2000080C, sent as 2000080C.
                        pageAddress = SRAMADDRESSSTART + testNumPage * PAGESIZE + i * 4; //页地址
                        strPageAddress = pageAddress.ToString("X8");
                        p.StandardInput.WriteLine("w4 " + strPageAddress + " FFFFFFFF");
                    }


                    // Resets the target again after the page is written, before quitting the tool.
                    p.StandardInput.WriteLine("r");
                    p.StandardInput.WriteLine("q");
                    //获取cmd的输出信息 
                    string strRst = p.StandardOutput.ReadToEnd();
                    p.StandardOutput.Close();
                    StreamWriter sw_memo = new StreamWriter(read_memo_file);
                    sw_memo.Write(strRst);
                    sw_memo.Close();

                    p.StandardInput.AutoFlush = true;
                    p.WaitForExit();//等待程序执行完退出进程
                    p.Close();

                    // If memo.txt is missing, the method returns at once and the remaining pages
                    // are not written.
                    if (File.Exists(read_memo_file))
                    {
                        String[] str = File.ReadAllLines(read_memo_file);
                        File.Delete(read_memo_file);
                    }
                    else
                        return;
                }
            }
        }

        /// <summary>
        /// Returns true when the serial is none of the thirteen listed series, and also for
        /// AT32A403A. AT32L021 itself therefore yields false, and its device name is sent without a
        /// dash.
        /// </summary>
        public bool DeviceNameWithDash()
        {
            if (!((ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F403_1) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F403_2) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F403A) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F407) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F413) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F415) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F421) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F423) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F425) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F435) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32F437) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32L021) &&
                (ShareParameter.AT32DeviceSerial != MCUSERIALS.AT32WB415))
                || ShareParameter.AT32DeviceSerial == MCUSERIALS.AT32A403A)
                return true;
            else
                return false;
        }
    }
}
