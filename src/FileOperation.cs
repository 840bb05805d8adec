/*
 * Loads a firmware image in Intel HEX, Motorola S-record or raw binary form into the FileInfo
 * passed by reference, cutting the data into parts of consecutive addresses. OpenFile picks a
 * loader from the path's suffix. Each loader checks again that the file exists and has the right
 * suffix, empties or creates partInfo, and stages each part's bytes in a 0x10000-byte buffer. When
 * a part closes, its bytes are copied into pData and its start, end, size and byte sum are filled
 * in. Afterwards FileSize and Filechecksum (the sum of all part sums) are set. Results are the
 * integer codes declared below, and any exception thrown while parsing becomes
 * FILE_OPEN_FORMAT_ERROR.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections;
using System.IO;

namespace MivoNia
{
    /// <summary>
    /// Holds no state: all methods are static and only report back through the FileInfo argument
    /// and the returned code.
    /// </summary>
    class FileOperation
    {
        /// <summary>
        /// 打开文件成功
        /// </summary>
        public const int FILE_OPERATION_SUCCESS = 0;
        /// <summary>
        /// 文件不存在
        /// </summary>
        public const int FILE_OPEN_NOT_EXISTES_ERROR = 1;
        /// <summary>
        /// 文件为空
        /// </summary>
        public const int FILE_OPEN_EMPTY_ERROR = 2;
        /// <summary>
        /// 文件格式错误
        /// </summary>
        public const int FILE_OPEN_FORMAT_ERROR = 3;

        /// <summary>
        /// 根据文件后缀名打开不同类型的文件
        /// </summary>
        /// <param name="tempFileinfo"></param>
        /// <returns></returns>
        public static int OpenFile(ref FileInfo tempFileinfo)
        {
            int retVal = 0;
            // Suffixes are compared without regard to case and without needing a dot, so any path
            // whose last three characters are HEX, in any case, is loaded as Intel HEX. HEX/HENC
            // is tried first, then SREC/S19/SENC, then BIN/BENC.
            if(tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 3, 3).ToUpper() == "HEX" ||
               tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 4, 4).ToUpper() == "HENC")
            {
                retVal = OpenFile_Hex(ref tempFileinfo);
            }
            else if((tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length -4,4).ToUpper() == "SREC") ||
                    (tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 3, 3).ToUpper() == "S19") ||
                    (tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 4, 4).ToUpper() == "SENC"))
            {
                retVal = OpenFile_MotorolaS(ref tempFileinfo);
            }
            else if(tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 3, 3).ToUpper() == "BIN" ||
                    tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 4, 4).ToUpper() == "BENC")
            {
                retVal = OpenFile_Bin(ref tempFileinfo);
            }
            else
            {
                // An unknown suffix returns at once, without opening the file and without touching
                // partInfo.
                return FILE_OPEN_FORMAT_ERROR;
            }
            return retVal;
        }

        /// <summary>
        /// 以HEX格式打开文件
        /// </summary>
        /// <param name="tempFileinfo"></param>
        /// <returns></returns>
        public static int OpenFile_Hex(ref FileInfo tempFileinfo)
        {
            // The existence check runs before the suffix check, so a missing file reports
            // NOT_EXISTES even when its suffix is also wrong.
            if (!File.Exists(tempFileinfo.FilePath))
            {
                return FILE_OPEN_NOT_EXISTES_ERROR;
            }
            else
            {
                // The suffix is checked again because this method is public and can be called
                // without going through OpenFile.
                if(tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 3, 3).ToUpper() != "HEX" &&
                   tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 4, 4).ToUpper() != "HENC")
                {
                    return FILE_OPEN_FORMAT_ERROR;
                }
      
                try
                {
                    ArrayList listEachRowOfData = new ArrayList();//每一行的数据 
                    // Holds the current part's start address as an eight-digit hex string. It
                    // stays empty until the first part opens, and it is parsed back into
                    // PartStartAddress whenever a part is closed.
                    string addressTemp = "";
                    // checksum is a plain sum of the current part's data bytes, not the record
                    // checksum. sumChecaksum adds up the sums of all closed parts.
                    int checksum = 0;
                    int sumChecaksum = 0;
                    // Clearing the reused list makes sure no parts from an earlier load survive
                    // into this one.
                    if (tempFileinfo.partInfo == null)
                        tempFileinfo.partInfo = new List<HEXFILEPARTINFO>();
                    else
                        tempFileinfo.partInfo.Clear();
                    // Staging area for the current part's bytes, copied into pData when the part
                    // closes. A part longer than 0x10000 bytes writes past its end, and the catch
                    // below turns the resulting exception into a format error.
                    byte[] arrByte = new byte[0x10000];//最多64k的数据
                    int arrByteLen = 0;
                    // TempAddress is a record's 16-bit offset, AddressExtend holds the upper 16
                    // address bits from the last 04 record, lineDateLen counts the bytes in the
                    // current part, and startAddress is the absolute address the next contiguous
                    // data byte must have.
                    uint TempAddress = 0;
                    uint AddressExtend = 0;
                    int lineDateLen = 0;
                    uint startAddress = 0;
                    string[] AllLinesData = File.ReadAllLines(tempFileinfo.FilePath);//将文件行转换到字符串数组中      
                    if (AllLinesData == null || AllLinesData.Length == 0)
                    {
                        return FILE_OPEN_EMPTY_ERROR;
                    }
                    // In a record ":LLAAAATT…", characters 7–8 are the type, so the first line
                    // must be an extended linear address (04) record. An empty first line makes
                    // Substring throw, which is reported as a format error.
                    if (AllLinesData[0].Substring(7, 2) != "04")
                    {
                        return FILE_OPEN_FORMAT_ERROR;
                    }
                    for (int i = 0; i < AllLinesData.Length; i++)
                    {
                        if (string.IsNullOrEmpty(AllLinesData[i]))
                        {
                            continue;
                        }
                        // A 04 record changes the upper address bits. It closes the open part and
                        // opens a new one at the address of the next data record.
                        if (AllLinesData[i].Substring(7, 2) == "04")//扩展地址
                        {
                            // The four hex digits after the type are the upper address word. For
                            // example, "0800" gives 0x0800 × 2^16 = 0x08000000.
                            int temp = ShareParameter.StringToInt32(AllLinesData[i].Substring(9, 4), 16);
                            AddressExtend = Convert.ToUInt32(temp * Math.Pow(2, 16));
                            // Looks ahead for the first following data (00) record and takes its
                            // 16-bit offset as the start of the new part. Blank lines are skipped
                            // along the way.
                            for (int j = 1; j < AllLinesData.Length - i; j++)
                            {
                                if (string.IsNullOrEmpty(AllLinesData[i + j]))
                                {
                                    continue;
                                }
                                if (AllLinesData[i + j].Substring(7, 2) == "00")
                                {
                                    TempAddress = ShareParameter.StringToUInt32(AllLinesData[i + j].Substring(3, 4), 16);
                                    break;
                                }
                                else if (AllLinesData[i + j].Substring(7, 2) == "04")
                                {
                                    // Two 04 records with no data record between them are treated
                                    // as malformed.
                                    return FILE_OPEN_FORMAT_ERROR;
                                }
                            }
                            // Closes the open part: its start is restored from addressTemp, its
                            // size and bytes come from the staging buffer, and the running sums
                            // are moved on. The same close is repeated wherever a part ends below.
                            if (tempFileinfo.partInfo.Count > 0)
                            {
                                if (addressTemp == string.Empty)
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = 0;
                                else
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);

                                tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartSize = arrByteLen;
                                Array.Copy(arrByte, tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].pData, arrByteLen);
                                // End address is start plus byte count minus one. For example, a
                                // part at 0x08000000 holding 0x20 bytes ends at 0x0800001F.
                                tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartEndAddress = (tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress + (uint)lineDateLen) - 1;
                                tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartChecksum = checksum;
                                sumChecaksum += checksum;
                                checksum = 0;
                                arrByteLen = 0;
                            }
                            // Because startAddress equals the first data record's absolute
                            // address, that record continues this new part instead of opening
                            // another one.
                            startAddress = TempAddress + AddressExtend;
                            uint temp1 = TempAddress + AddressExtend;
                            addressTemp = temp1.ToString("X8");
                            HEXFILEPARTINFO tempData = new HEXFILEPARTINFO();
                            tempData.PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);
                            tempData.PartEndAddress = 0;
                            tempData.PartSize = 0;
                            tempFileinfo.partInfo.Add(tempData);
                            // The byte count restarts for the new part. checksum and arrByteLen
                            // were already reset when the previous part closed.
                            lineDateLen = 0;
                        }
                        else if (AllLinesData[i].Substring(7, 2) == "01")
                        {
                            // An end-of-file (01) record closes the part in progress.
                            if (tempFileinfo.partInfo.Count > 0)
                            {
                                if (addressTemp == string.Empty)
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = 0;
                                else
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);

                                tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartSize = arrByteLen;
                                Array.Copy(arrByte, tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].pData, arrByteLen);
                                tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartEndAddress = (tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress + (uint)lineDateLen) - 1;
                                tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartChecksum = checksum;
                                sumChecaksum += checksum;
                                checksum = 0;
                                arrByteLen = 0;
                            }
                        }
                        else if (AllLinesData[i].Substring(7, 2) == "00")
                        {
                            // Everything after the colon is kept: length (0–1), offset (2–5), type
                            // (6–7), data, then the two-digit record checksum.
                            string[] strLine = Regex.Split(AllLinesData[i], ":");
                            string strtempdata = strLine[1];
                            string strtemp = strtempdata.Substring(0, 2);//除了":" 开始得到数据长度的字符串
                            // Drops the first eight characters and the last two, leaving only data
                            // digits. For example, "0400000001020304F2" yields "01020304".
                            string strData = strtempdata.Substring(8, strtempdata.Length - 2 - 8);
                            int Len = ShareParameter.IntParse(strtemp, System.Globalization.NumberStyles.HexNumber);//获取数据长度的值
                            listEachRowOfData = ShareParameter.SplitLength(strData, 2);
                            TempAddress = ShareParameter.StringToUInt32(AllLinesData[i].Substring(3, 4), 16);//得到数据起始地址
                            uint tempa = TempAddress + AddressExtend;
                            // If this record's absolute address does not match the address that
                            // would follow the previous byte, there is a gap or a jump, so the
                            // current part is closed and a new one opened at this record's
                            // address.
                            if (tempa != startAddress)
                            {
                                if (tempFileinfo.partInfo.Count > 0)
                                {
                                    if (addressTemp == string.Empty)
                                        tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = 0;
                                    else
                                        tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);

                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartSize = arrByteLen;
                                    Array.Copy(arrByte, tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].pData, arrByteLen);
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartEndAddress = (tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress + (uint)lineDateLen) - 1;
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartChecksum = checksum;
                                    sumChecaksum += checksum;
                                    checksum = 0;
                                    arrByteLen = 0;
                                }
                                startAddress = TempAddress + AddressExtend;
                                uint temp1 = TempAddress + AddressExtend;
                                addressTemp = temp1.ToString("X8");
                                HEXFILEPARTINFO tempData = new HEXFILEPARTINFO();
                                tempData.PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);
                                tempData.PartEndAddress = 0;
                                tempData.PartSize = 0;
                                tempFileinfo.partInfo.Add(tempData);
                                lineDateLen = 0;
                            }
                            // The declared length must match the number of two-character data
                            // pieces found; a record that is too short or too long is rejected.
                            if (listEachRowOfData.Count != Len)
                            {
                                return FILE_OPEN_FORMAT_ERROR;
                            }
                            lineDateLen += Len;
                            for (int k = 0; k < listEachRowOfData.Count; k++)//将数据转换为byte字节
                            {
                                // Each byte is added to the part sum and stored. startAddress
                                // advances one per byte, so the next contiguous record matches at
                                // the check above.
                                checksum += ShareParameter.StringToInt32(listEachRowOfData[k].ToString(), 16);
                                arrByte[arrByteLen] = System.Convert.ToByte(listEachRowOfData[k].ToString(), 16);
                                arrByteLen++;
                                startAddress++;
                            }
                            // When the file ends on a data record with no 01 record after it, the
                            // part is closed here.
                            if ((i + 1) == AllLinesData.Length)//最后一行
                            {
                                if (tempFileinfo.partInfo.Count > 0)
                                {
                                    if (addressTemp == string.Empty)
                                        tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = 0;
                                    else
                                        tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);

                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartSize = arrByteLen;
                                    Array.Copy(arrByte, tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].pData, arrByteLen);
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartEndAddress = (tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress + (uint)lineDateLen) - 1;
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartChecksum = checksum;
                                    sumChecaksum += checksum;
                                    checksum = 0;
                                    arrByteLen = 0;
                                }
                            }
                        }
                    }
                    // FileSize counts data bytes only; any gaps between parts are not included.
                    int sizeOfFile = 0;
                    for (int i = 0; i < tempFileinfo.partInfo.Count; i++)
                    {
                        sizeOfFile += tempFileinfo.partInfo[i].PartSize;
                    }
                    tempFileinfo.FileSize = sizeOfFile;
                    tempFileinfo.Filechecksum = sumChecaksum;
                    // StartAddress becomes the start of the first part opened, in file order.
                    if (tempFileinfo.partInfo.Count > 0)
                        tempFileinfo.StartAddress = tempFileinfo.partInfo[0].PartStartAddress;
                    else
                        tempFileinfo.StartAddress = 0;

                    // A file that yields no parts reports EMPTY, even though FileSize,
                    // Filechecksum and StartAddress have already been written.
                    if (tempFileinfo.partInfo == null)
                        return FILE_OPEN_EMPTY_ERROR;
                    else
                    {
                        if (tempFileinfo.partInfo.Count == 0)
                            return FILE_OPEN_EMPTY_ERROR;
                    }
                }
                catch
                {
                    // Any parse failure, such as a short line, bad hex digits or a staging-buffer
                    // overrun, is reported as a format error.
                    return FILE_OPEN_FORMAT_ERROR;
                }
                return FILE_OPERATION_SUCCESS;
            }
        }

        /// <summary>
        /// 以Motorola-S格式打开文件
        /// </summary>
        /// <param name="tempFileinfo"></param>
        /// <returns></returns>
        public static int OpenFile_MotorolaS(ref FileInfo tempFileinfo)
        {
            // As in the HEX loader, a missing file is reported before the suffix is checked.
            if (!File.Exists(tempFileinfo.FilePath))
            {
                return FILE_OPEN_NOT_EXISTES_ERROR;
            }
            else
            {
                if (tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 4, 4).ToUpper() != "SREC" &&
                    tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 3, 3).ToUpper() != "S19" &&
                    tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 4, 4).ToUpper() != "SENC")
                {
                    return FILE_OPEN_FORMAT_ERROR;
                }

                try
                {
                    // The data pieces of the current S1/S2/S3 record.
                    ArrayList listEachRowOfData = new ArrayList();//每一行的数据 
                    // Start of the current part as an eight-digit hex string, parsed back when the
                    // part closes.
                    string addressTemp = "";
                    int checksum = 0;
                    int sumChecaksum = 0;
                    if (tempFileinfo.partInfo == null)
                        tempFileinfo.partInfo = new List<HEXFILEPARTINFO>();
                    else
                        tempFileinfo.partInfo.Clear();
                    // Staging buffer for one part. The size check below never lets a part grow
                    // past 0x10000 bytes.
                    byte[] arrByte = new byte[0x10000];//最多64k的数据
                    int arrByteLen = 0;
                    // lineDataCnt is the byte count of the current part. starttaddress is the
                    // current record's address. startaddressTemp is the address the next
                    // contiguous byte would have.
                    int lineDataCnt = 0;                   
                    uint starttaddress = 0;
                    uint startaddressTemp = 0;
                    string[] AllLinesData = File.ReadAllLines(tempFileinfo.FilePath);//将文件行转换到字符串数组中      
                    if (AllLinesData == null || AllLinesData.Length == 0)
                    {
                        return FILE_OPEN_EMPTY_ERROR;
                    }

                    for (int i = 0; i < AllLinesData.Length; i++)
                    {
                        string Content = AllLinesData[i];
                        // Blank lines are skipped; any other line shorter than four characters
                        // cannot hold a type and count and is rejected.
                        if (string.IsNullOrEmpty(AllLinesData[i]))
                        {
                            continue;
                        }
                        if (Content.Length < 4)
                        {
                            return FILE_OPEN_FORMAT_ERROR;
                        }
                        if (Content.Substring(0, 2).ToUpper() == "S3" || Content.Substring(0, 2).ToUpper() == "S2"
                           || Content.Substring(0, 2).ToUpper() == "S1")
                        {
                            // The address field has 4, 6 or 8 hex digits for S1, S2 and S3
                            // records, that is 2, 3 or 4 bytes.
                            int addressLength = 0;
                            starttaddress = 0;
                            if (Content.Substring(0, 2).ToUpper() == "S1")
                            {
                                addressLength = 4;
                            }
                            else if (Content.Substring(0, 2).ToUpper() == "S2")
                            {
                                addressLength = 6;
                            }
                            else
                            {
                                addressLength = 8;
                            }
                            starttaddress = ShareParameter.StringToUInt32(Content.Substring(4, addressLength), 16);
                            // The count field covers the address bytes, the data bytes and one
                            // checksum byte.
                            int bytenum = ShareParameter.StringToInt32(Content.Substring(2, 2), 16); //获取数据长度的值
                            // For example, "S113…" has count 0x13 = 19, so an S1 record carries 19
                            // − 2 − 1 = 16 data bytes.
                            int datalength = bytenum - addressLength / 2 - 1;
                            // The line must hold at least all counted bytes after the
                            // four-character type and count; a truncated line is rejected.
                            if (Content.Length < 4 + bytenum * 2)
                            {
                                return FILE_OPEN_FORMAT_ERROR;
                            }
                            // A new part opens when the address does not follow on from the
                            // previous line, when this line would take the current part past 0x10000
                            // bytes, or when no part exists yet. The unsigned difference is non-zero
                            // exactly when the two addresses differ.
                            if (startaddressTemp - starttaddress != 0 || lineDataCnt + datalength > 0x10000 || tempFileinfo.partInfo.Count == 0)
                            {
                                // Closes the previous part. Its end is start plus lineDataCnt
                                // minus one, so 0x100 bytes from 0x1000 end at 0x10FF.
                                if (tempFileinfo.partInfo.Count > 0)
                                {
                                    if (addressTemp == string.Empty)
                                        tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = 0;
                                    else
                                        tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);

                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartSize = arrByteLen;
                                    Array.Copy(arrByte, tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].pData, arrByteLen);
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartEndAddress = (uint)(tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress + lineDataCnt) - 1;
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartChecksum = checksum;
                                    sumChecaksum += checksum;
                                    checksum = 0;
                                    arrByteLen = 0;
                                }
                                // The new part starts at this record's address, and its counters
                                // restart from zero.
                                startaddressTemp = starttaddress;
                                addressTemp = startaddressTemp.ToString("X8");
                                HEXFILEPARTINFO tempData = new HEXFILEPARTINFO();
                                tempData.PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);
                                tempData.PartEndAddress = 0;
                                tempData.PartSize = 0;
                                tempFileinfo.partInfo.Add(tempData);
                                lineDataCnt = 0;
                                checksum = 0;
                                arrByteLen = 0;
                            }
                            // The bytes of this record are added to the part, and startaddressTemp
                            // is then moved past them one byte at a time, so a record that follows
                            // directly continues the same part.
                            lineDataCnt += datalength;
                            startaddressTemp = starttaddress;
                            // Takes only the data digits and leaves out the address before them
                            // and the checksum byte after them.
                            string content = Content.Substring(4 + addressLength, datalength * 2);
                            listEachRowOfData = ShareParameter.SplitLength(content, 2);
                            for (int j = 0; j < listEachRowOfData.Count; j++)//将数据转换为byte字节
                            {
                                checksum += ShareParameter.StringToInt32(listEachRowOfData[j].ToString(), 16);
                                arrByte[arrByteLen] = System.Convert.ToByte(listEachRowOfData[j].ToString(), 16);
                                arrByteLen++;
                                startaddressTemp++;
                            }
                            // If the file ends on a data record with no S7/S8/S9 after it, the
                            // part is closed here.
                            if ((i + 1) == AllLinesData.Length)//最后一行
                            {
                                if (tempFileinfo.partInfo.Count > 0)
                                {
                                    if (addressTemp == string.Empty)
                                        tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = 0;
                                    else
                                        tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);

                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartSize = arrByteLen;
                                    Array.Copy(arrByte, tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].pData, arrByteLen);
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartEndAddress = (uint)(tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress + lineDataCnt) - 1;
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartChecksum = checksum;
                                    sumChecaksum += checksum;
                                    checksum = 0;
                                    arrByteLen = 0;
                                }
                            }
                        }
                        else if (Content.Substring(0, 2).ToUpper() == "S7" || Content.Substring(0, 2).ToUpper() == "S8" || Content.Substring(0, 2).ToUpper() == "S9")
                        {
                            if (tempFileinfo.partInfo.Count > 0)
                            {
                                if (addressTemp == string.Empty)
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = 0;
                                else
                                    tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress = (uint)ShareParameter.IntParse(addressTemp, System.Globalization.NumberStyles.HexNumber);

                                tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartSize = arrByteLen;
                                Array.Copy(arrByte, tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].pData, arrByteLen);
                                tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartEndAddress = (uint)(tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartStartAddress + lineDataCnt) - 1;
                                tempFileinfo.partInfo[tempFileinfo.partInfo.Count - 1].PartChecksum = checksum;
                                sumChecaksum += checksum;
                                checksum = 0;
                                arrByteLen = 0;
                            }
                        }
                        else if (Content.Substring(0, 2).ToUpper() == "S0" || Content.Substring(0, 2).ToUpper() == "S5")
                        {
                            continue;
                        }
                        else
                        {
                            return FILE_OPEN_FORMAT_ERROR;
                        }
                    }
                    int fileSize = 0;
                    // LoadFileType receives the file name after the last '\' or '/'. With no
                    // separator in the path, LastIndexOfAny gives −1, Substring throws, and the
                    // catch reports a format error.
                    string fileType = tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.LastIndexOfAny(new char[] { '\\', '/' }));
                    tempFileinfo.LoadFileType = fileType.Substring(1);
                    for (int i = 0; i < tempFileinfo.partInfo.Count; i++)
                    {
                        fileSize += tempFileinfo.partInfo[i].PartSize;
                    }
                    // FileSize is the sum of part sizes, and Filechecksum is the sum of every
                    // closed part's byte sum.
                    tempFileinfo.FileSize = fileSize;
                    tempFileinfo.Filechecksum = sumChecaksum;
                    if (tempFileinfo.partInfo.Count > 0)
                        tempFileinfo.StartAddress = tempFileinfo.partInfo[0].PartStartAddress;
                    else
                        tempFileinfo.StartAddress = 0;
                    // A file with no data records produces no parts and reports EMPTY.
                    if (tempFileinfo.partInfo == null)
                        return FILE_OPEN_EMPTY_ERROR;
                    else
                    {
                        if (tempFileinfo.partInfo.Count == 0)
                            return FILE_OPEN_EMPTY_ERROR;
                    }
                }
                catch
                {
                    // Bad hex digits, short fields and similar problems all become a format error.
                    return FILE_OPEN_FORMAT_ERROR;
                }
                return FILE_OPERATION_SUCCESS;
            }
        }

        /// <summary>
        /// 以BIN格式打开文件
        /// </summary>
        /// <param name="tempFileinfo"></param>
        /// <returns></returns>
        public static int OpenFile_Bin(ref FileInfo tempFileinfo)
        {
            // As in the other loaders, a missing file is reported before the suffix is checked.
            if (!File.Exists(tempFileinfo.FilePath))
            {
                return FILE_OPEN_NOT_EXISTES_ERROR;
            }
            else
            {
                if (tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 3, 3).ToUpper() != "BIN" &&
                    tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.Length - 4, 4).ToUpper() != "BENC")
                {
                    return FILE_OPEN_FORMAT_ERROR;
                }
                try
                {
                    // datalengthcnt is the byte sum of the current part, despite its name.
                    // sumChecaksum totals these sums over all parts.
                    int datalengthcnt = 0;
                    int sumChecaksum = 0;
                    if (tempFileinfo.partInfo == null)
                        tempFileinfo.partInfo = new List<HEXFILEPARTINFO>();
                    else
                        tempFileinfo.partInfo.Clear();
                    // Staging buffer for one 0x10000-byte part.
                    byte[] arrByte = new byte[0x10000];//最多64k的数据
                    int arrByteLen = 0;
                    FileStream fs = new FileStream(tempFileinfo.FilePath, FileMode.Open, FileAccess.Read);
                    BinaryReader br = new BinaryReader(fs);
                    // The whole file is read; its length is cast to int.
                    int sizeoffile = (int)fs.Length;
                    int sizeoffilevalid = (int)fs.Length;
                    // A zero-length file returns EMPTY before any part is built.
                    if (sizeoffilevalid == 0)
                    {
                        return FILE_OPEN_EMPTY_ERROR;
                    }

                    byte data = 0;
                    // Bytes are read one at a time into the buffer. A part is emitted whenever the
                    // buffer fills or the last byte has been read.
                    for (int i = 0; i < sizeoffilevalid; i++)
                    {
                        data = br.ReadByte();
                        datalengthcnt += data;
                        arrByte[arrByteLen] = data;
                        arrByteLen++;
                        if (arrByteLen == 0x10000 || i + 1 == sizeoffilevalid)
                        {
                            HEXFILEPARTINFO temp = new HEXFILEPARTINFO();
                            // No address comes from a binary file, so the StartAddress already set
                            // on tempFileinfo is used as the base, and each part sits 0x10000
                            // above the one before. For example, a 150000-byte file with base
                            // 0x08000000 gives parts at 0x08000000 and 0x08010000 of 65536 bytes
                            // each, and one at 0x08020000 of 18928 bytes.
                            uint tempaddr = tempFileinfo.StartAddress;
                            temp.PartStartAddress = tempaddr + (uint)tempFileinfo.partInfo.Count * 0x10000;
                            temp.PartSize = arrByteLen;
                            // End address is inclusive: 0x08000000 + 65536 − 1 = 0x0800FFFF.
                            temp.PartEndAddress = (uint)(temp.PartStartAddress + temp.PartSize - 1);
                            Array.Copy(arrByte, temp.pData, arrByteLen);
                            // The part's checksum is the plain sum of its bytes, which is then
                            // reset for the next part.
                            temp.PartChecksum = datalengthcnt;
                            sumChecaksum += datalengthcnt;
                            datalengthcnt = 0;
                            tempFileinfo.partInfo.Add(temp);
                            arrByteLen = 0;
                        }
                    }
                    // The stream and reader are closed only on this path; an early return or an
                    // exception leaves them to be released later.
                    fs.Close();
                    br.Close();

                    string fileType = tempFileinfo.FilePath.Substring(tempFileinfo.FilePath.LastIndexOfAny(new char[] { '\\', '/' }));
                    // The file name must contain a dot; without one, indexing element 1 throws and
                    // the catch reports a format error.
                    string[] strarry = fileType.Substring(1).Split('.');
                    string Filetype = strarry[1];
                    tempFileinfo.LoadFileType = fileType.Substring(1);
                    // FileSize here is the raw file length, which equals the sum of all part
                    // sizes.
                    tempFileinfo.FileSize = sizeoffile;
                    tempFileinfo.Filechecksum = sumChecaksum;
                    if (tempFileinfo.partInfo == null)
                        return FILE_OPEN_EMPTY_ERROR;
                    else
                    {
                        if (tempFileinfo.partInfo.Count == 0)
                            return FILE_OPEN_EMPTY_ERROR;
                    }
                }
                catch
                {
                    // Read errors and name parsing errors alike are reported as a format error.
                    return FILE_OPEN_FORMAT_ERROR;
                }
                return FILE_OPERATION_SUCCESS;
            }
        }
    }
}
