/*
 * Checks and flashes encrypted ATLink firmware images, taken either from a file path or, when the
 * path is empty, from an embedded resource picked by hardware version. Every image is decrypted
 * with the same fixed key. The decrypted bytes must carry the six-character tag "ATLINK" at a
 * fixed address, followed by a three-byte version and one hardware byte that has to equal the
 * numeric hardware version. Images for HW_VERSION_PRO and HW_VERSION_PRO_E start with an 8-byte
 * big-endian header giving the size of the main part and the size of a trailing LCD part, which
 * moves the tag 8 bytes later. GetATLinkFWFileVersion and GetATLinkFWFileValid only read and
 * check, while ATLinkFWUpdate drives the device through a CLinkInterface: optional LCD update,
 * entry into update mode with reconnect retries, write, checksum verify and run, stopping at the
 * first failed step.
 */
using System;
using System.IO;

namespace MivoNia
{
    /// <summary>
    /// Holder of static methods only; the checks and the update flow share nothing but the
    /// constants below and the decryption key 0x7F746071.
    /// </summary>
    class ATLinkFWUpgrade
    {
        #region ATLinkFWUpgrade 错误类型
        public const int SUCCESS = 0;                                   // 成功
        /// <summary>
        /// ERROR_BEGIN_N has the same value as FW_FILE_PATH_ERROR, so GetATLinkFWFileValid
        /// returning it reports a path error.
        /// </summary>
        public const int ERROR_BEGIN_N = 1;                             // 错误类型起始值
        public const int FW_FILE_PATH_ERROR = 1;                        // FW文件路径错误
        public const int FW_FILE_DATA_ERROR = 2;                        // FW文件内容错误
        public const int FW_FILE_NOTMATCH_HW_ERROR = 3;                 // FW文件与ATLink硬件版本不匹配
        #endregion

        /// <summary>
        /// Offset in the decrypted image where the "ATLINK" tag begins; for Pro and Pro_E images
        /// the 8-byte size header in front shifts it to 0x4008.
        /// </summary>
        const int ATLINKFWFILE_VERSION_ADDR = 0x4000;               // 版本存放地址, http裸机+multiboot
        /// <summary>
        /// 12 bytes = 6 tag bytes + 3 version bytes + 1 hardware byte + 2 LCD version bytes, the
        /// last two read at offsets 10 and 11 after the tag start.
        /// </summary>
        const int ATLINKLCDFWFILE_VERSION_LENGTH = 0x0C;            // LCD固件中，版本信息总长度(多12字节)
        /// <summary>
        /// 10 bytes = 6 tag bytes "ATLINK", 3 version bytes and 1 hardware version byte.
        /// </summary>
        const int ATLINKFWFILE_VERSION_LENGTH = 0x0A;               // ATLINK固件中，版本信息总长度

        /// <summary>
        /// 取得FW文件版本
        /// </summary>
        /// <param name="iversion">输出数据，表示版本信息</param>
        /// <param name="HWVersion">当前硬件版本</param>
        /// <param name="fwPath">文件路径</param>
        /// <returns>操作成功，返回true</returns>
        public static bool GetATLinkFWFileVersion(out int iversion, ATLinkHWVerison HWVersion, string fwPath)
        {
            // Stays 0 on every false return except a hardware mismatch, where the parsed version
            // has already been written before false is returned.
            iversion = 0;

            // Any exception, such as a missing file or a resource that is not found (strmST is
            // then null), ends in the catch and yields false.
            try
            {
                int ulength;
                Stream strmST;

                byte[] wBuffer;
                byte[] FlashBuff = null;

                // A null or empty path selects the firmware embedded in this assembly; the
                // resource name is chosen from HWVersion, and any hardware version not listed
                // returns false at once.
                if (string.IsNullOrEmpty(fwPath))
                {
                    strmST = null;
                    if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_BASIC)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Basic.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_V)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_V.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_PRO)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Pro.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_PRO_E)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Pro_E.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_E)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ_E.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_BASIC_E)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Basic_E.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_ISO)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_ISO.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_BASIC_E1)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Basic_E1.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_E256)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ_E256.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_PLUS) //HW_VERSION_PLUS_V10
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Plus_V10.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE) //HW_VERSION_EZ_BLE_V20
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ_V20.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_EZ_BLE_E) //HW_VERSION_EZ_BLE_V21
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ_V21.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_SLT_WB415_V10)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATSLT_WB415_V10.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_SLT_WB415_V11)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATSLT_WB415_V11.benc");
                    else if (HWVersion == ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10)
                        strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_ISO_Plus_V10.benc");
                    else
                        return false;


                    // The whole resource is read into one buffer and its length becomes ulength,
                    // which later bounds the version read.
                    FlashBuff = new Byte[strmST.Length];
                    strmST.Read(FlashBuff, 0, (int)strmST.Length);
                    ulength = (int)strmST.Length;
                    strmST.Close();
                }
                else
                {
                    // Reads the file byte by byte into FlashBuff; ulength is the file length cast
                    // to int.
                    FileStream fs = new FileStream(fwPath, FileMode.Open, FileAccess.Read);
                    BinaryReader br = new BinaryReader(fs);

                    ulength = (int)fs.Length;
                    FlashBuff = new byte[ulength];
                    for (int i = 0; i < ulength; i++)
                    {
                        FlashBuff[i] = br.ReadByte();
                    }

                    br.Close();
                    fs.Close();
                }

                // Decryption output goes into wBuffer by ref; all tag and version reads below use
                // wBuffer, while ulength still comes from the undecrypted input.
                wBuffer = null;
                Encryption.ByteDataDecryption((int)ulength, 0x7F746071, FlashBuff, ref wBuffer);

                // 检查版本
                int uVersionAdr = 0;
                // Pro and Pro_E images carry the 8-byte size header, so the tag is read at 0x4008
                // and 12 bytes must fit; a 0x4010-byte Pro image fails because 0x4010 < 0x4008 +
                // 0x0C = 0x4014.
                if (HWVersion == ATLinkHWVerison.HW_VERSION_PRO || HWVersion == ATLinkHWVerison.HW_VERSION_PRO_E)
                {
                    uVersionAdr = ATLINKFWFILE_VERSION_ADDR + 0x08;
                    if (ulength < uVersionAdr + ATLINKLCDFWFILE_VERSION_LENGTH)
                    {
                        return false;
                    }
                }
                else
                {
                    // Other images need at least 0x4000 + 0x0A = 0x400A bytes so that indices up
                    // to tag start + 9 exist.
                    uVersionAdr = ATLINKFWFILE_VERSION_ADDR;
                    if (ulength < uVersionAdr + ATLINKFWFILE_VERSION_LENGTH)
                    {
                        return false;
                    }
                }

                // Builds a six-character string by casting each decrypted byte to char; only an
                // exact "ATLINK" match continues.
                string uversion = ((char)wBuffer[uVersionAdr + 0]).ToString();
                uversion += ((char)wBuffer[uVersionAdr + 1]).ToString();
                uversion += ((char)wBuffer[uVersionAdr + 2]).ToString();
                uversion += ((char)wBuffer[uVersionAdr + 3]).ToString();
                uversion += ((char)wBuffer[uVersionAdr + 4]).ToString();
                uversion += ((char)wBuffer[uVersionAdr + 5]).ToString();
                if (uversion == "ATLINK")
                {
                    // Bytes tag+6 to tag+8 form a big-endian 24-bit number; bytes 0x01, 0x02, 0x03
                    // give 0x010203 = 66051.
                    iversion += wBuffer[uVersionAdr + 6] << 16;
                    iversion += wBuffer[uVersionAdr + 7] << 8;
                    iversion += wBuffer[uVersionAdr + 8];

                    // The hardware byte after the version must equal the enum value cast to byte;
                    // the version is still output when this fails.
                    if ((byte)HWVersion == wBuffer[uVersionAdr + 9])
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Returns false for I/O, decryption or index errors instead of throwing.
                return false;
            }
        }

        /// <summary>
        /// 获取ATLINK固件文件是否合法，以及是否与当前机型匹配
        /// </summary>
        /// <param name="fwPath">文件路径</param>
        /// <param name="bATLinkHWVersion">当前硬件版本</param>
        /// <returns>错误类型，成功返回SUCCESS</returns>
        public static int GetATLinkFWFileValid(string fwPath, ATLinkHWVerison bATLinkHWVersion)
        {
            // A null, empty or nonexistent path returns 1 without opening anything; unlike
            // GetATLinkFWFileVersion there is no embedded-resource fallback and no catch, so
            // exceptions from the readers reach the caller.
            if (string.IsNullOrEmpty(fwPath) || !File.Exists(fwPath))
            {
                return ERROR_BEGIN_N;
            }

            int tempRet = 0;
            // Pro and Pro_E images have the header-plus-LCD layout and need the LCD-aware check;
            // every other version uses the plain layout.
            if (bATLinkHWVersion == ATLinkHWVerison.HW_VERSION_PRO || bATLinkHWVersion == ATLinkHWVerison.HW_VERSION_PRO_E)
            {
                tempRet = GetATLinkFWFileValid_LCDATLink(bATLinkHWVersion, fwPath);
            }
            else
            {
                tempRet = GetATLinkFWFileValid_NormalATLink(bATLinkHWVersion, fwPath);
            }

            return tempRet;
        }

        /// <summary>
        /// Validates a plain image: decrypt, check length, match the "ATLINK" tag, then compare the
        /// hardware byte, giving SUCCESS, FW_FILE_DATA_ERROR or FW_FILE_NOTMATCH_HW_ERROR.
        /// </summary>
        private static int GetATLinkFWFileValid_NormalATLink(ATLinkHWVerison bATLinkHWVersion, string fwPath)
        {
            // The whole file is loaded before any check; a file that cannot be opened throws out
            // of this method.
            FileStream fs = new FileStream(fwPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            int nLength = (int)fs.Length;
            byte[] FlashBuff = new byte[nLength];
            for (int i = 0; i < nLength; i++)
            {
                FlashBuff[i] = br.ReadByte();
            }
            br.Close();
            fs.Close();

            //ATLink固件解密
            byte[] FlashBufDec = null;
            Encryption.ByteDataDecryption((int)nLength, 0x7F746071, FlashBuff, ref FlashBufDec);

            //版本信息
            int uVersionAdr = ATLINKFWFILE_VERSION_ADDR;
            // Files shorter than 0x4000 + 0x4000 = 0x8000 bytes are reported as
            // FW_FILE_DATA_ERROR; any longer file holds the ten bytes read after the tag.
            if (nLength < uVersionAdr + ATLINKFWFILE_VERSION_ADDR)
            {
                return FW_FILE_DATA_ERROR;
            }
            string uversion = ((char)FlashBufDec[uVersionAdr + 0]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 1]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 2]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 3]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 4]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 5]).ToString();
            if (uversion == "ATLINK")
            {
                // The version is assembled but only the hardware byte decides the result; a
                // matching tag and hardware byte give SUCCESS whatever the version is.
                int iversion = 0;
                byte tmpHWVersion = (byte)0x00;

                iversion += FlashBufDec[uVersionAdr + 6] << 16;
                iversion += FlashBufDec[uVersionAdr + 7] << 8;
                iversion += FlashBufDec[uVersionAdr + 8];
                tmpHWVersion = FlashBufDec[uVersionAdr + 9];
                // The enum's integer value is compared with the hardware byte; a file byte of 5
                // matches only the enum member whose value is 5.
                if ((int)bATLinkHWVersion != tmpHWVersion)
                {
                    return FW_FILE_NOTMATCH_HW_ERROR;
                }

                return SUCCESS;
            }
            else
            {
                return FW_FILE_DATA_ERROR;
            }
        }

        /// <summary>
        /// Validates a Pro/Pro_E image: the header sizes must add up to the file length, then the
        /// tag and hardware byte are checked as for the plain layout.
        /// </summary>
        private static int GetATLinkFWFileValid_LCDATLink(ATLinkHWVerison bATLinkHWVersion, string fwPath)
        {
            FileStream fs = new FileStream(fwPath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            int nLength = (int)fs.Length;

            // Fewer than 8 bytes cannot hold the two 4-byte size fields; the reader and stream are
            // closed before returning.
            if (nLength < 8)
            {
                br.Close();
                fs.Close();
                return FW_FILE_DATA_ERROR;
            }

            byte[] FlashBuff = new byte[nLength];
            for (int i = 0; i < nLength; i++)
            {
                FlashBuff[i] = br.ReadByte();
            }
            br.Close();
            fs.Close();

            //ATLink固件解密
            byte[] FlashBufDec = null;
            // Decryption covers the whole file, header included; the header fields below are read
            // from the undecrypted FlashBuff.
            Encryption.ByteDataDecryption((int)nLength, 0x7F746071, FlashBuff, ref FlashBufDec);

            //初始化校验
            int ILcdFwOffset = (FlashBuff[0] << 24) + (FlashBuff[1] << 16) + (FlashBuff[2] << 8) + FlashBuff[3];
            // Both header fields are big-endian 32-bit values; a first byte of 0x80 or more shifts
            // into the sign bit and makes the value negative.
            int ILcdFwSize = (FlashBuff[4] << 24) + (FlashBuff[5] << 16) + (FlashBuff[6] << 8) + FlashBuff[7];
            // Negative fields are rejected, so the sum below lies between 8 and about 2^32.
            if (ILcdFwOffset < 0 || ILcdFwSize < 0)
                return FW_FILE_DATA_ERROR;
            // Computed as long so two large fields cannot overflow int; offset 0x10000 and size
            // 0x2000 require a file of exactly 8 + 0x10000 + 0x2000 = 0x12008 bytes.
            long ILcdFileSize = 8L + ILcdFwOffset + ILcdFwSize;
            if(nLength != ILcdFileSize)
                return FW_FILE_DATA_ERROR;

            //版本信息
            int uVersionAdr = ATLINKFWFILE_VERSION_ADDR + 0x08;
            // After the header check the tag is read at 0x4008, and at least 0x4014 bytes must be
            // present for the 12-byte block.
            if (nLength < uVersionAdr + ATLINKLCDFWFILE_VERSION_LENGTH)
            {
                return FW_FILE_DATA_ERROR;
            }
            string uversion = ((char)FlashBufDec[uVersionAdr + 0]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 1]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 2]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 3]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 4]).ToString();
            uversion += ((char)FlashBufDec[uVersionAdr + 5]).ToString();
            if (uversion == "ATLINK")
            {
                // The main version and LCD version are parsed, but the result depends only on the
                // tag and the hardware byte.
                int iversion = 0;
                int ilcdVersion = 0;
                byte tmpHWVersion = (byte)0x00;

                iversion += FlashBufDec[uVersionAdr + 6] << 16;
                iversion += FlashBufDec[uVersionAdr + 7] << 8;
                iversion += FlashBufDec[uVersionAdr + 8];
                tmpHWVersion = FlashBufDec[uVersionAdr + 9];

                // The two bytes after the 10-byte block form a big-endian 16-bit LCD version, e.g.
                // 0x01, 0x05 give 0x0105 = 261.
                ilcdVersion += FlashBufDec[uVersionAdr + ATLINKFWFILE_VERSION_LENGTH] << 8;
                ilcdVersion += FlashBufDec[uVersionAdr + 11];

                if ((int)bATLinkHWVersion != tmpHWVersion)
                {
                    return FW_FILE_NOTMATCH_HW_ERROR;
                }

                return SUCCESS;
            }
            else
            {
                return FW_FILE_DATA_ERROR;
            }
        }

        /// <summary>
        /// Flashes firmware onto the connected device; the target hardware comes from the device's
        /// own version reply, not from a parameter, and an empty fwPath falls back to an embedded
        /// image. With noAppFlag true on a Pro/Pro_E device the LCD part is never flashed. Returns
        /// true only after the device accepts the run command; any failed step returns false at
        /// once.
        /// </summary>
        public static bool ATLinkFWUpdate(CLinkInterface m_LinkInterface, string fwPath, bool noAppFlag = false)
        {
            if (m_LinkInterface == null)
                return false;

            int tempReconnectCnt = 0;
            
            byte RetFlag = 0;
            byte uCode = 0;
            int returncode = 0;
            // Filled by GetATLINKVersion; index 3 holds the hardware version code used for every
            // branch below.
            byte[] ATLinkVer = new byte[4];
            int i = 0;
            byte[] FlashBuff = null;
            uint flashaddr = 0;
            int sizeApp = 0;
            byte[] FlashBufferApp = null;
            byte[] FlashBufferLcd = null;
            int sizeLcd = 0;
            int sizeboot = 0;
            byte[] LcdVerBuff = new byte[2];
            byte wHWFlag = 0;
            // Device-side LCD version, built from the two bytes returned by ATLINKGetLCDFWVersion.
            int NewVersion = 0;

            // Querying the device must come first: the hardware code in ATLinkVer[3] picks both
            // the embedded image and the Pro/Pro_E layout.
            uCode = m_LinkInterface.GetATLINKVersion(ATLinkVer);
            if (uCode != ATLINKLIB.SUCCESS)
            {
                return false;
            }

            // 更新ATLink固件
            if (string.IsNullOrEmpty(fwPath))
            {
                // Same version-to-resource table as GetATLinkFWFileVersion, keyed on the device's
                // byte; an unknown code returns false, and a resource that is not found throws at
                // strmST.Length since nothing here catches.
                Stream strmST = null;
                if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_BASIC)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Basic.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_V)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_V.benc");
                else if( ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_PRO)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Pro.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_PRO_E)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Pro_E.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ_E)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ_E.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_BASIC_E)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Basic_E.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_ISO)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_ISO.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_BASIC_E1)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Basic_E1.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ_E256)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ_E256.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_PLUS) //HW_VERSION_PLUS_V10
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_Plus_V10.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ_BLE) //HW_VERSION_EZ_BLE_V20
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ_V20.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_EZ_BLE_E) //HW_VERSION_EZ_BLE_V21
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_EZ_V21.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_SLT_WB415_V10)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATSLT_WB415_V10.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_SLT_WB415_V11)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATSLT_WB415_V11.benc");
                else if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10)
                    strmST = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MivoNia.ATLink_ISO_Plus_V10.benc");
                else
                    return false;

                // sizeApp is the whole input length at this point, header and LCD part included
                // for Pro/Pro_E.
                FlashBuff = new Byte[strmST.Length];
                strmST.Read(FlashBuff, 0, (int)strmST.Length);
                sizeApp = (int)strmST.Length;
                strmST.Close();
            }
            else
            {
                // No File.Exists check here; an unreadable path throws to the caller.
                FileStream fs = new FileStream(fwPath, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);

                sizeApp = (int)fs.Length;
                FlashBuff= new byte[sizeApp];
                for (i = 0; i < sizeApp; i++)
                {
                    FlashBuff[i] = br.ReadByte();
                }

                br.Close();
                fs.Close();
            }

            // Pro/Pro_E images are split into the main part and the LCD part using the 8-byte
            // header; other devices receive the whole input unchanged.
            if (ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_PRO || ATLinkVer[3] == (byte)ATLinkHWVerison.HW_VERSION_PRO_E)
            {

                // Needed before reading FlashBuff[0] to FlashBuff[7].
                if (sizeApp < 8)
                {
                    return false;
                }

                byte[] FlashBufDec = null;
                // FlashBufDec supplies the LCD part and the version block; the main part is copied
                // from FlashBuff as read.
                Encryption.ByteDataDecryption((int)sizeApp, 0x7F746071, FlashBuff, ref FlashBufDec);

                //初始化校验
                int ILcdFwOffset = (FlashBuff[0] << 24) + (FlashBuff[1] << 16) + (FlashBuff[2] << 8) + FlashBuff[3];
                int ILcdFwSize = (FlashBuff[4] << 24) + (FlashBuff[5] << 16) + (FlashBuff[6] << 8) + FlashBuff[7];

                // Same rules as GetATLinkFWFileValid_LCDATLink: non-negative fields that, with the
                // header, add up to the file length, e.g. 0x12008 bytes for offset 0x10000 and
                // size 0x2000.
                if (ILcdFwOffset < 0 || ILcdFwSize < 0 || 8L + ILcdFwOffset + ILcdFwSize != sizeApp)
                {
                    return false;
                }

                // The first header field is the length of the main part, which starts right after
                // the header at index 8; the LCD part follows it at 8 + sizeboot.
                sizeboot = ILcdFwOffset;
                sizeLcd = ILcdFwSize;
                FlashBufferApp = new byte[sizeboot];
                FlashBufferLcd = new byte[sizeLcd];

                //保存ATLink驱动数据及LCD驱动数据
                Array.Copy(FlashBuff, 8, FlashBufferApp, 0, sizeboot);
                // The LCD part is handled only when present and noAppFlag is false; otherwise
                // sizeLcd becomes 0 so the later total length covers only the main part.
                if (sizeLcd > 0 && !noAppFlag)
                {
                    //LCD版本
                    Array.Copy(FlashBufDec, 8 + sizeboot, FlashBufferLcd, 0, sizeLcd);
                    // Reads the device's current LCD firmware version into LcdVerBuff with
                    // argument 0x02; a failure aborts before anything is written.
                    uCode = m_LinkInterface.ATLINKGetLCDFWVersion(0x02, LcdVerBuff);
                    if (uCode != ATLINKLIB.SUCCESS)
                    {
                        return false;
                    }

                    // Big-endian: bytes 0x01, 0x05 give 0x0105.
                    NewVersion = (LcdVerBuff[0] << 8) + LcdVerBuff[1];

                    // The version block is checked only in this LCD branch; a Pro image with no
                    // LCD part, or with noAppFlag set, is flashed without a tag check.
                    int uVersionAdr = ATLINKFWFILE_VERSION_ADDR + 0x08;
                    if (sizeApp < uVersionAdr + ATLINKLCDFWFILE_VERSION_LENGTH)
                    {
                        return false;
                    }

                    string uversion = ((char)FlashBufDec[uVersionAdr + 0]).ToString();
                    uversion += ((char)FlashBufDec[uVersionAdr + 1]).ToString();
                    uversion += ((char)FlashBufDec[uVersionAdr + 2]).ToString();
                    uversion += ((char)FlashBufDec[uVersionAdr + 3]).ToString();
                    uversion += ((char)FlashBufDec[uVersionAdr + 4]).ToString();
                    uversion += ((char)FlashBufDec[uVersionAdr + 5]).ToString();
                    if (uversion == "ATLINK")
                    {
                        int uAllversion = 0;
                        int ulcdVersion = 0;

                        // The main version and hardware byte are parsed here, but only the LCD
                        // version decides whether the LCD is updated.
                        uAllversion += FlashBufDec[uVersionAdr + 6] << 16;
                        uAllversion += FlashBufDec[uVersionAdr + 7] << 8;
                        uAllversion += FlashBufDec[uVersionAdr + 8];
                        wHWFlag = FlashBufDec[uVersionAdr + 9];

                        ulcdVersion += FlashBufDec[uVersionAdr + ATLINKFWFILE_VERSION_LENGTH] << 8;
                        ulcdVersion += FlashBufDec[uVersionAdr + 11];

                        // The LCD is reflashed when the file's LCD version differs from the
                        // device's or the device reports 0; device 0x0104 with file 0x0105
                        // triggers an update, while equal non-zero versions skip it.
                        if (ulcdVersion != NewVersion || NewVersion == 0)
                        {
                            // The four LCD calls run in this order: enter mode, begin, send
                            // sizeLcd bytes, end; any failure stops before the main firmware is
                            // touched.
                            uCode = m_LinkInterface.ATLINKEnterLCDFWUpdateMode();
                            if (uCode != ATLINKLIB.SUCCESS)
                            {
                                return false;
                            }

                            uCode = m_LinkInterface.ATLINKLCDFWUpdateBegin(false);
                            if (uCode != ATLINKLIB.SUCCESS)
                            {
                                return false;
                            }

                            // The third argument is the combined length sizeboot + sizeLcd;
                            // returncode is filled here and later passed to ATLINKFWUpdate.
                            uCode = m_LinkInterface.ATLINKLCDFWUpdate(sizeLcd, FlashBufferLcd, sizeboot + sizeLcd, out returncode);
                            if (uCode != ATLINKLIB.SUCCESS)
                            {
                                return false;
                            }

                            uCode = m_LinkInterface.ATLINKLCDFWUpdateEnd();
                            if (uCode != ATLINKLIB.SUCCESS)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // An LCD that is already current contributes nothing to the later
                            // total length.
                            sizeLcd = 0;
                        }
                    }
                    else
                    {
                        // A Pro image whose decrypted tag is not "ATLINK" is refused before the
                        // main firmware is touched.
                        return false;
                    }
                }
                else
                {
                    sizeLcd = 0;
                }
            }
            else
            {
                // Non-Pro devices get the whole input buffer as the main image, without decryption
                // or splitting; FlashBufferApp and FlashBuff are the same array.
                FlashBufferApp = FlashBuff;
                sizeboot = sizeApp;
            }

            // Marks the shared connection status as disconnected before the device enters update
            // mode and may restart.
            ShareParameter.m_ConnectFlag = DeviceConnectStatus.DISCONNECTED;
            // Up to 20 attempts; each not-ready reply costs a 2-second wait plus a reconnect, so
            // at most about 40 seconds of waiting before giving up.
            for (tempReconnectCnt = 0; tempReconnectCnt < 20; tempReconnectCnt++)
            {
                // A communication error exits immediately; RetFlag 1 means the device is ready to
                // receive firmware.
                uCode = m_LinkInterface.ATLINKEnterFWUpdateMode(out RetFlag);
                if (uCode != ATLINKLIB.SUCCESS)
                {
                    return false;
                }

                if (RetFlag == 1)
                {
                    // ATLINK固件返回“ready”,可以更新ATLINK固件
                    break;
                }

                // Waits for the device to restart before reconnecting.
                System.Threading.Thread.Sleep(2000);

                // 尝试重新与ATLINK设备建立连接(设备是重启模式)
                int returnRet = m_LinkInterface.ATLinkReConnect();
                // Failing to reconnect ends the update, since later calls would have no link.
                if (returnRet != ATLINKLIB.SUCCESS)
                {
                    // 无法继续执行固件更新过程，返回false
                    return false;
                }
            }
            // Reached after 20 not-ready replies; flashing never starts then.
            if (RetFlag != 1)
                return false ;

            uCode = m_LinkInterface.ATLINKFWUpdateBegin();
            if (uCode != ATLINKLIB.SUCCESS)
            {
                return false;
            }

            // Writes sizeboot bytes of the main image starting at flash address 0; the total
            // length passed is sizeboot + sizeLcd, where sizeLcd is 0 unless the LCD was just
            // updated, and returncode is 0 unless the LCD update set it.
            uCode = m_LinkInterface.ATLINKFWUpdate(flashaddr, sizeboot, FlashBufferApp, sizeboot + sizeLcd, returncode);
            if (uCode != ATLINKLIB.SUCCESS)
            {
                return false;
            }

            // 32-bit unsigned sum of every byte written; it wraps on overflow, e.g. bytes 0xFF and
            // 0x01 sum to 0x100.
            uint sum = 0;
            // End precedes verify; the checksum is sent only after the device accepts the end of
            // transfer.
            uCode = m_LinkInterface.ATLINKFWUpdateEnd(0);
            if (uCode != ATLINKLIB.SUCCESS)
            {
                return false;
            }

            for (i = 0; i < sizeboot; i++)
                sum += FlashBufferApp[i];

            // The device checks this sum against what it received; an error here stops before the
            // run command.
            uCode = m_LinkInterface.ATLINKFWUpdateVerify(sum);
            if (uCode != ATLINKLIB.SUCCESS)
            {
                return false;
            }

            // Starts the new firmware; true is returned only when this last command succeeds.
            uCode = m_LinkInterface.ATLINKFWRun();
            if (uCode != ATLINKLIB.SUCCESS)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
