/*
 * Wraps the native probe library and an m_JLink helper behind one set of methods, choosing the
 * path by m_LinkType. Most ATLINKLIB wrappers take m_mutex, call the library with m_LinkHandle,
 * and pass the status to Done, which releases the lock and reports failures to the registered
 * callback. Bulk reads and writes go through TransferBlocks, which moves 4 KB pieces, polls
 * m_CancelFlag and reports percentage progress. Downloads route each file part by its address
 * range to QSPI, BLE, SPIM or main flash, while sector erase, sector images and protection checks
 * share one sector-index mapping built from ShareParameter. Handle-based calls need a probe opened
 * with ATLINKOpen first, and programming steps run inside the library's Begin/End pairs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

[assembly: InternalsVisibleTo("MivoNia.Tests")]

namespace MivoNia
{
    /// <summary>
    /// The program's link layer. One instance is shared by every form. AT-Link calls go to
    /// ATLINKLIB with the stored handle, J-Link calls to a JlinkCommunication; members that both
    /// probes offer switch on the link type. Status results are bytes, 0 = success,
    /// ATLINKLIB.CANCELED = cancelled by SetCancelFlag(true).
    /// </summary>
    public class CLinkInterface
    {
        /// <summary>
        /// ShowProgress is the only place this is invoked, and it passes 100 as maxNo and a
        /// percentage as currentNo, so handlers see values from 0 to 100.
        /// </summary>
        public delegate void ShowProgressPersentDelegate(int maxNo, int currentNo);
        /// <summary>
        /// Done is the only caller, and it calls this only with a failing status; success is not
        /// reported through this delegate.
        /// </summary>
        public delegate void SetCommunicationResultDelegate(byte cResult);

        /// <summary>
        /// IsJLink compares only with LINK_JLINK, so any other value takes the ATLINKLIB paths.
        /// </summary>
        public const int LINK_ATLINK = 0;
        public const int LINK_JLINK = 1;

        /// <summary>
        /// Held around every ATLINKLIB call; callers take it around ATLINK_Exit.
        /// </summary>
        public Mutex m_mutex = new Mutex();

        /// <summary>
        /// This is the byte count of one native transfer. TransferBlocks splits longer runs, so
        /// 10000 bytes go as 4096, 4096 and 1808.
        /// </summary>
        private const int TRANS_BLOCK_SIZE = 0x1000;
        /// <summary>
        /// This is the feedback value Crc32Feed XORs in when a set top bit is shifted out.
        /// </summary>
        private const uint CRC32_POLY = 0x04C11DB7;
        private const uint AT32_UID_ADDR = 0x1FFFF7E8;
        /// <summary>
        /// GetTargetDeviceUID reads this many bytes from AT32_UID_ADDR; the caller's array must
        /// hold at least 12 bytes.
        /// </summary>
        private const int AT32_UID_LENGTH = 12;
        /// <summary>
        /// This is the buffer size handed to ATLINK_GetDeviceID_Target; ReadDeviceID uses only
        /// bytes 0 to 4 of it.
        /// </summary>
        private const int DEVICE_ID_LENGTH = 16;

        /// <summary>
        /// These are the column sets for MemoryUpdateGridViewAndCheckSum. Each row covers 16 bytes,
        /// so there are 16, 8 or 4 value columns between Address and ASCII.
        /// </summary>
        private static readonly string[] m_GridHeader8 = { "Address", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F", "ASCII" };
        private static readonly string[] m_GridHeader16 = { "Address", "0", "2", "4", "6", "8", "A", "C", "E", "ASCII" };
        private static readonly string[] m_GridHeader32 = { "Address", "0", "4", "8", "C", "ASCII" };

        /// <summary>
        /// A value of -1 marks that no probe is open; ATLINKOpen, ATLinkDisConnect, ATLinkReConnect
        /// and PreConnect all compare against it.
        /// </summary>
        private IntPtr m_LinkHandle = (IntPtr)(-1);
        private int m_LinkType = LINK_ATLINK;
        /// <summary>
        /// This is the serial passed to the last ATLINKOpen. ATLinkReConnect reopens with it, so a
        /// null here again means the only probe present.
        /// </summary>
        private char[] m_SerialNumber = null;
        /// <summary>
        /// TransferBlocks, JLinkDownloadParts and both batch erase loops poll this between pieces.
        /// Only SetCancelFlag changes it, so it stays set until SetCancelFlag(false) is called.
        /// </summary>
        private bool m_CancelFlag = false;
        private JlinkCommunication m_JLink = new JlinkCommunication();
        /// <summary>
        /// Maps a source file path to the temporary .bin files queued for it. They are kept until
        /// JLinkDeleteDownloadTempFile, because JLinkGetDownloadFileState_ForSlib checks results
        /// per temporary file after the session.
        /// </summary>
        private Dictionary<string, List<string>> m_SlibTempFiles = new Dictionary<string, List<string>>();
        private ShowProgressPersentDelegate m_ShowProgressPersentEvent = null;
        private SetCommunicationResultDelegate m_SetCommunicationResultEvent = null;

        /// <summary>
        /// This is the common shape of the ATLINKLIB block calls, so TransferBlocks can drive
        /// reads, writes and device stores. ATLINKWriteMainDataDevice and ATLINKLCDFWUpdate adapt
        /// calls with other parameters to it using anonymous methods.
        /// </summary>
        private delegate byte BlockTransfer(IntPtr handle, uint address, int length, byte[] data);

        #region link state and callbacks

        public void SetShowProgressPersentEvent(ShowProgressPersentDelegate d)
        {
            // This replaces any earlier handler. Passing null turns progress reporting off, since
            // ShowProgress tests for null.
            m_ShowProgressPersentEvent = d;
        }

        public void SetCommunicationEvent(SetCommunicationResultDelegate d)
        {
            // This replaces any earlier handler, and null stops failure reports, since Done tests
            // for null.
            m_SetCommunicationResultEvent = d;
        }

        public int GetLinkType()
        {
            return m_LinkType;
        }

        public void SetLinkType(int type)
        {
            // This only selects which path later calls take and opens nothing; ATLINKOpen switches
            // the type back to LINK_ATLINK.
            m_LinkType = type;
        }

        public IntPtr GetLinkHandle()
        {
            return m_LinkHandle;
        }

        public void SetCancelFlag(bool flag)
        {
            m_CancelFlag = flag;
            // The flag is also forwarded to m_JLink so that whichever path is running sees the
            // cancel.
            m_JLink.SetCancelFlag(flag);
        }

        private bool IsJLink()
        {
            return m_LinkType == LINK_JLINK;
        }

        /// <summary>
        /// Ends a native call started with m_mutex.WaitOne(): releases the mutex, then reports a
        /// failed status to the communication callback (outside the lock, since the callback may
        /// disconnect through this interface).
        /// </summary>
        private byte Done(byte ret)
        {
            m_mutex.ReleaseMutex();
            // Copying the delegate to a local means the null test and the call use the same value,
            // even if a new handler is set in between.
            SetCommunicationResultDelegate d = m_SetCommunicationResultEvent;
            if (ret != ATLINKLIB.SUCCESS && d != null)
                d(ret);
            return ret;
        }

        /// <summary>The windows show progress as a percentage (of 100).</summary>
        private void ShowProgress(int maxNo, int currentNo)
        {
            ShowProgressPersentDelegate d = m_ShowProgressPersentEvent;
            if (d != null)
                d(100, (int)((long)currentNo * 100 / maxNo));
        }

        /// <summary>
        /// Moves length bytes between data[offset..] and the probe in TRANS_BLOCK_SIZE pieces,
        /// checking the cancel flag and reporting done + moved of total after each piece.
        /// </summary>
        private byte TransferBlocks(BlockTransfer transfer, bool read, uint address, byte[] data, int offset, int length, int done, int total)
        {
            // One buffer is reused for every piece. Only n bytes are copied into it for writes and
            // out of it for reads, so bytes left over from the previous piece are not copied past
            // n.
            byte[] block = new byte[TRANS_BLOCK_SIZE];
            for (int pos = 0; pos < length; pos += TRANS_BLOCK_SIZE)
            {
                // Cancel is checked before each piece, so it takes effect within one 4 KB
                // transfer. Pieces already moved stay where they were written.
                if (m_CancelFlag)
                    return ATLINKLIB.CANCELED;
                int n = Math.Min(TRANS_BLOCK_SIZE, length - pos);
                if (!read)
                    Array.Copy(data, offset + pos, block, 0, n);
                // The lock is taken per piece rather than for the whole run, so other threads'
                // calls can slip in between pieces. Done releases the lock and reports a failure.
                m_mutex.WaitOne();
                // The target address advances with pos, so the second piece of a run starting at A
                // goes to A + 0x1000.
                byte ret = Done(transfer(m_LinkHandle, address + (uint)pos, n, block));
                if (ret != ATLINKLIB.SUCCESS)
                    return ret;
                if (read)
                    Array.Copy(block, 0, data, offset + pos, n);
                // done is what earlier parts of the larger operation already moved, and total is
                // that operation's size, so several calls together add up to one 0-100 run.
                ShowProgress(total, done + pos + n);
            }
            return ATLINKLIB.SUCCESS;
        }

        #endregion

        #region AT-Link probe

        /// <summary>
        /// Opens the probe with the given serial (null: the only one present) after the caller
        /// has run ATLINK_Init and ATLINK_GetATLinkDeviceList. Switches the interface to AT-Link.
        /// </summary>
        public bool ATLINKOpen(char[] serialNumber)
        {
            // The open runs under the lock but not through Done, so a failed open returns false
            // without reaching the failure callback.
            m_mutex.WaitOne();
            m_LinkHandle = ATLINKLIB.ATLINK_Open(serialNumber);
            m_mutex.ReleaseMutex();
            m_SerialNumber = serialNumber;
            m_LinkType = LINK_ATLINK;
            // Success is judged only by the handle; the serial and link type are stored even when
            // the open fails.
            return m_LinkHandle != (IntPtr)(-1);
        }

        /// <summary>
        /// Closes the handle and shuts the library down; the caller runs ATLINK_Init again
        /// before the next open.
        /// </summary>
        public void ATLinkDisConnect()
        {
            // The handle is closed only when one is open, then reset to -1 before ATLINK_Exit, so
            // no later call reuses the closed handle.
            m_mutex.WaitOne();
            if (m_LinkHandle != (IntPtr)(-1))
                ATLINKLIB.ATLINK_Close(m_LinkHandle);
            m_LinkHandle = (IntPtr)(-1);
            ATLINKLIB.ATLINK_Exit();
            m_mutex.ReleaseMutex();
        }

        /// <summary>
        /// Re-enumerates and reopens the probe opened last. 0 = reopened, 1 = no probe found,
        /// 2 = open failed.
        /// </summary>
        public int ATLinkReConnect()
        {
            byte count = 0;
            DeviceNameInfo names = new DeviceNameInfo();
            // The whole close, exit, init, enumerate and open sequence runs under one lock, so no
            // other call reaches the library while it is being rebuilt.
            m_mutex.WaitOne();
            if (m_LinkHandle != (IntPtr)(-1))
                ATLINKLIB.ATLINK_Close(m_LinkHandle);
            m_LinkHandle = (IntPtr)(-1);
            ATLINKLIB.ATLINK_Exit();
            ATLINKLIB.ATLINK_Init();
            ATLINKLIB.ATLINK_GetATLinkDeviceList(out count, out names);
            // The probe is reopened only when enumeration found at least one, and the serial from
            // the last ATLINKOpen is used.
            if (count > 0)
                m_LinkHandle = ATLINKLIB.ATLINK_Open(m_SerialNumber);
            m_mutex.ReleaseMutex();
            // After the lock is released, the count separates "nothing enumerated" (1) from
            // "enumerated but the open failed" (2). Neither case goes through Done.
            if (count == 0)
                return 1;
            return m_LinkHandle == (IntPtr)(-1) ? 2 : 0;
        }

        public void ATLINK_SetTransTypeRule(byte type)
        {
            m_mutex.WaitOne();
            // This call takes no handle and its status is neither returned nor passed to the
            // callback.
            ATLINKLIB.ATLINK_SetTransTypeRule(type);
            m_mutex.ReleaseMutex();
        }

        public byte ATLINK_GetTransType(out byte type)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetTransType(m_LinkHandle, out type));
        }

        public byte ATLink_SetICPVersion(uint version)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetICPVersion(m_LinkHandle, version));
        }

        public byte ATLINKGetSerialNumber(out string serial)
        {
            // The library writes a NUL-terminated string into a 64-character buffer. Splitting on
            // '\0' keeps the text before the first NUL, and an untouched buffer gives an empty
            // string.
            char[] buffer = new char[64];
            m_mutex.WaitOne();
            byte ret = Done(ATLINKLIB.ATLINK_GetSerialNumber(m_LinkHandle, buffer, buffer.Length));
            serial = new string(buffer).Split('\0')[0];
            return ret;
        }

        public byte ATLINKGetProduct(out string product)
        {
            char[] buffer = new char[64];
            m_mutex.WaitOne();
            byte ret = Done(ATLINKLIB.ATLINK_GetProduct(m_LinkHandle, buffer, buffer.Length));
            product = new string(buffer).Split('\0')[0];
            return ret;
        }

        public byte ATLINKGetAppState(out byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetAppState(m_LinkHandle, out state));
        }

        /// <summary>
        /// Fills version[0..2] with the firmware version and version[3] with the hardware code.
        /// </summary>
        public byte GetATLINKVersion(byte[] version)
        {
            m_mutex.WaitOne();
            // version.Length is passed as the capacity, so the caller sizes the array; the layout
            // above needs at least 4 bytes.
            return Done(ATLINKLIB.ATLINK_GetVersion(m_LinkHandle, version.Length, version));
        }

        /// <summary>
        /// The probe's AIN: its 8-byte link UID as 16 hex digits.
        /// </summary>
        public byte GetATLINKAIN(out string ain)
        {
            byte[] uid = new byte[8];
            m_mutex.WaitOne();
            byte ret = Done(ATLINKLIB.ATLINK_GetLinkUID(m_LinkHandle, uid.Length, uid));
            // BitConverter.ToString yields text like "01-A2-..."; removing the dashes leaves 16
            // uppercase hex digits, so bytes 01 A2 start "01A2". A failed read gives an empty
            // string.
            ain = ret == ATLINKLIB.SUCCESS ? BitConverter.ToString(uid).Replace("-", "") : string.Empty;
            return ret;
        }

        public byte ATLINKGetCurrentTimeSeconds(out ulong seconds)
        {
            m_mutex.WaitOne();
            // This call takes no handle, so it does not depend on an open probe.
            return Done(ATLINKLIB.ATLINK_GetCurrentTimeSeconds(out seconds));
        }

        public byte ATLINKGetLastATLinkCommunicationTimes(out ulong t)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetLastATLinkCommunicationTimes(m_LinkHandle, out t));
        }

        public byte ATLINKGetLastTargetCommunicationTimes(out ulong t)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetLastTargetCommunicationTimes(m_LinkHandle, out t));
        }

        public byte ATLINKGetLastBLECommunicationTimes(out ulong t)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetLastBLECommunicationTimes(m_LinkHandle, out t));
        }

        public byte ATLINKGetTargetConnectState(out byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetTargetConnectState(m_LinkHandle, out state));
        }

        public byte ATLINKGetButtonFreeState(out byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetButtonFreeState(m_LinkHandle, out state));
        }

        public byte ATLINKSetButtonFreeState(byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetButtonFreeState(m_LinkHandle, state));
        }

        public byte ATLINKGetOfflineStepState(out byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetOfflineStepState(m_LinkHandle, out state));
        }

        public byte ATLINKGetTVCCVoltageValue(out int millivolts)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetTVCCVoltageValue(m_LinkHandle, out millivolts));
        }

        public byte ATLINKGetVoltageState(out byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetVoltageState(m_LinkHandle, out state));
        }

        public byte ATLINKSetVoltageState(byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetVoltageState(m_LinkHandle, state));
        }

        public byte ATLINKGetVoltageCurrentLevel(out byte level)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetVoltageCurrentLevel(m_LinkHandle, out level));
        }

        public byte ATLINKSetVoltageCurrentLevel(byte level)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetVoltageCurrentLevel(m_LinkHandle, level));
        }

        public byte ATLINKGetVoltageLevelValue(byte level, out ushort value)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetVoltageLevelValue(m_LinkHandle, level, out value));
        }

        public byte ATLINKSetVoltageLevelValue(byte level, ushort value)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetVoltageLevelValue(m_LinkHandle, level, value));
        }

        public byte ATLINKGetBuzzerState(out byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetBuzzerState(m_LinkHandle, out state));
        }

        public byte ATLINKSetBuzzerState(byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetBuzzerState(m_LinkHandle, state));
        }

        public byte ATLINKGetBLESPIRate(out byte rate)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetBLESPIRate(m_LinkHandle, out rate));
        }

        public byte ATLINKSetBLESPIRate(byte rate)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetBLESPIRate(m_LinkHandle, rate));
        }

        public byte ATLINKGetUsartAutoMode(out byte mode)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetUsartAutoMode(m_LinkHandle, out mode));
        }

        public byte ATLINKSetUsartAutoMode(byte mode)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetUsartAutoMode(m_LinkHandle, mode));
        }

        public byte ATLINKGetSWDSpeed(out int speed)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetSWDSpeed(m_LinkHandle, out speed));
        }

        public byte ATLINKSetSWDSpeed(int speed)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetSWDSpeed(m_LinkHandle, speed));
        }

        public byte ATLINKSetSWDAutoDetect()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetSWDAutoDetect(m_LinkHandle));
        }

        public byte ATLINKGetRsetMode(out byte mode)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetRsetMode(m_LinkHandle, out mode));
        }

        public byte ATLINKSetRsetMode(byte mode)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetRsetMode(m_LinkHandle, mode));
        }

        public byte ATLINKGetTargetStableTime(out uint ms)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetTargetStableTime(m_LinkHandle, out ms));
        }

        public byte ATLINKSetTargetStableTime(uint ms)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetTargetStableTime(m_LinkHandle, ms));
        }

        public byte ATLINKGetEncKey(int length, byte[] key)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetEncKey(m_LinkHandle, length, key));
        }

        public byte ATLINKSetEncKey(int length, byte[] key)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetEncKey(m_LinkHandle, length, key));
        }

        public byte ATLINKFactoryDataReset()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_FactoryDataReset(m_LinkHandle));
        }

        #endregion

        #region target identity and state

        /// <summary>
        /// True when the probe answers: J-Link through its commander, AT-Link when the handle is
        /// open and the probe replies to a status query.
        /// </summary>
        public bool PreConnect()
        {
            // The m_JLink path answers through its own check. The ATLINKLIB path returns false at
            // once when no handle is open, without touching the library.
            if (IsJLink())
                return m_JLink.PreConnect();
            if (m_LinkHandle == (IntPtr)(-1))
                return false;
            byte state;
            // The app-state query serves only as a reply test; its value is discarded, and a
            // failure is passed through Done to the callback.
            return ATLINKGetAppState(out state) == ATLINKLIB.SUCCESS;
        }

        /// <summary>
        /// ATLINK_GetDeviceID_Target fills the target's identity: bytes 0..3 = PID (the debug ID
        /// code, little-endian), byte 4 = UID (the series code, MCUSERIALS). A UID of 0 or 0xFF means
        /// the chip hides it (access protection) and counts as not read.
        /// </summary>
        private byte ReadDeviceID(out int uid, out int pid)
        {
            byte[] id = new byte[DEVICE_ID_LENGTH];
            m_mutex.WaitOne();
            byte ret = Done(ATLINKLIB.ATLINK_GetDeviceID_Target(m_LinkHandle, id));
            // Both values are zero after a failed call. The PID is read as a little-endian int, so
            // bytes 78 56 34 12 give 0x12345678.
            uid = ret == ATLINKLIB.SUCCESS ? id[4] : 0;
            pid = ret == ATLINKLIB.SUCCESS ? BitConverter.ToInt32(id, 0) : 0;
            return ret;
        }

        public bool ReadUIDInfo(out int uid, MCUSERIALS mcu)
        {
            if (IsJLink())
                return m_JLink.ReadUIDInfo(out uid, mcu);
            int pid;
            // Short-circuit evaluation tests uid only after a successful read, so a hidden UID (0
            // or 0xFF) fails even though the call succeeded.
            return ReadDeviceID(out uid, out pid) == ATLINKLIB.SUCCESS && uid != 0 && uid != 0xFF;
        }

        public bool ReadPIDInfo(out int pid, MCUSERIALS mcu)
        {
            if (IsJLink())
                return m_JLink.ReadPIDInfo(out pid, mcu);
            int uid;
            // Unlike ReadUIDInfo, this succeeds whenever the call does, even when the UID byte is
            // hidden.
            return ReadDeviceID(out uid, out pid) == ATLINKLIB.SUCCESS;
        }

        public byte ATLINKSetTargetDeviceID(byte uid, int pid)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetDeviceID_Target(m_LinkHandle, uid, pid));
        }

        public bool ReadMCUCoreIDInfo(out int coreId)
        {
            // This goes to m_JLink whatever m_LinkType is.
            return m_JLink.ReadMCUCoreIDInfo(out coreId);
        }

        public bool ReadProjectIDInfo(out int projectId)
        {
            // Like ReadMCUCoreIDInfo, this goes to m_JLink whatever the link type.
            return m_JLink.ReadProjectIDInfo(out projectId);
        }

        /// <summary>
        /// 1 attaches to the target (connect check), 0 resets it.
        /// </summary>
        public byte SetTargetState(byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetState_Target(m_LinkHandle, state));
        }

        public byte RestAndRun()
        {
            if (IsJLink())
            {
                // The m_JLink reset uses the series stored in ShareParameter, and SUCCESS is
                // returned once that call comes back.
                m_JLink.RestAndRun(ShareParameter.AT32DeviceSerial);
                return ATLINKLIB.SUCCESS;
            }
            // The ATLINKLIB path resets through SetTargetState with state 0.
            return SetTargetState(0);
        }

        /// <summary>
        /// Reads the 12-byte unique ID (0x1FFFF7E8) into uid.
        /// </summary>
        public byte GetTargetDeviceUID(byte[] uid, MCUSERIALS mcu)
        {
            if (IsJLink())
                return m_JLink.GetDeviceUid(uid, mcu);
            m_mutex.WaitOne();
            // The 12 bytes are read with the ordinary upload call in one go, not through
            // TransferBlocks, so no progress or cancel check applies.
            return Done(ATLINKLIB.ATLINK_UPLoad_Target(m_LinkHandle, AT32_UID_ADDR, AT32_UID_LENGTH, uid));
        }

        #endregion

        #region target memory

        public byte ReadMemory(uint address, int length, byte[] buffer, int alreadyRead, int total, MCUSERIALS mcu)
        {
            if (IsJLink())
            {
                // The m_JLink path reads the whole length in one call and reports progress once,
                // at the end; m_CancelFlag is not polled here.
                if (!m_JLink.ReadMemory(buffer, address, length, mcu))
                    return ATLINKLIB.FAILED;
                ShowProgress(total, alreadyRead + length);
                return ATLINKLIB.SUCCESS;
            }
            // With the BLE chip connected its flash takes the low addresses.
            if (IsBLEAddress(address) && ShareParameter.BLEFlashSize != 0)
                return TransferBlocks(ATLINKLIB.ATLINK_BLECHIP_ReadFlash, true, address, buffer, 0, length, alreadyRead, total);
            // All other addresses, outside the BLE branch, go through the target upload call in 4
            // KB pieces.
            return TransferBlocks(ATLINKLIB.ATLINK_UPLoad_Target, true, address, buffer, 0, length, alreadyRead, total);
        }

        /// <summary>
        /// format is the access width in bits (8, 16, 32); the library takes 0, 1, 2.
        /// </summary>
        public byte ATLINKDebugReadMemoryTarget(uint address, int length, byte[] buffer, byte format)
        {
            m_mutex.WaitOne();
            // Dividing by 16 maps the width to the library code: 8 gives 0, 16 gives 1, 32 gives
            // 2. Any other width maps by the same integer division.
            return Done(ATLINKLIB.ATLINK_DebugReadMemory_Target(m_LinkHandle, address, length, buffer, (byte)(format / 16)));
        }

        public byte ATLINKDebugWriteMemoryTarget(uint address, int length, byte[] buffer, byte format)
        {
            m_mutex.WaitOne();
            // This uses the same width mapping as the read: 8, 16 and 32 give 0, 1 and 2.
            return Done(ATLINKLIB.ATLINK_DebugWriteMemory_Target(m_LinkHandle, address, length, buffer, (byte)(format / 16)));
        }

        private static bool IsBLEAddress(uint address)
        {
            // The range is half-open, so the address start + size itself falls outside.
            // IsQSPIAddress and IsSPIMAddress follow the same pattern.
            return address >= ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS && address < ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS + ShareParameter.AT32_WB415_BLE_FLASH_SIZE;
        }

        private static bool IsQSPIAddress(uint address)
        {
            return address >= ShareParameter.ATCHIP_QSPI_START_ADDRESS && address < ShareParameter.ATCHIP_QSPI_END_ADDRESS;
        }

        private static bool IsSPIMAddress(uint address)
        {
            return address >= ShareParameter.ATCHIP_SPIM_BASE_ADDRESS && address < ShareParameter.ATCHIP_SPIM_BASE_ADDRESS + ShareParameter.ATCHIP_SPIM_MAX_SIZE;
        }

        /// <summary>
        /// Writes one part to MCU flash (main, system memory or SPIM) inside the matching
        /// Begin/End pair.
        /// </summary>
        private byte WriteTargetFlash(uint address, byte[] data, int length, int done, int total)
        {
            // The mode is chosen from the part's first address only, so a part that crosses the
            // SPIM boundary is written entirely in the mode of its start.
            bool spim = IsSPIMAddress(address);
            m_mutex.WaitOne();
            // If Begin fails, the method returns before any data is sent or End is called.
            byte ret = Done(spim ? ATLINKLIB.ATLINK_WriteSPIMBegin_Target(m_LinkHandle) : ATLINKLIB.ATLINK_WriteMainFlashBegin_Target(m_LinkHandle));
            if (ret != ATLINKLIB.SUCCESS)
                return ret;
            // The transfer result is held, not returned, so End still runs after a failed or
            // cancelled transfer and the target leaves write mode.
            ret = TransferBlocks(ATLINKLIB.ATLINK_DownLoad_Target, false, address, data, 0, length, done, total);
            m_mutex.WaitOne();
            byte end = Done(spim ? ATLINKLIB.ATLINK_WriteSPIMEnd_Target(m_LinkHandle) : ATLINKLIB.ATLINK_WriteMainFlashEnd_Target(m_LinkHandle));
            // A transfer error takes priority over End's status; after a good transfer, End's
            // status becomes the result.
            return ret != ATLINKLIB.SUCCESS ? ret : end;
        }

        /// <summary>
        /// Programs every part of the file except QSPI parts (QSPI_DownloadToDevice writes those).
        /// With AT-Link, BLE parts go to the BLE chip and are copied into bleImage, and crc is
        /// then set non-zero so the caller writes the BLE image CRC.
        /// </summary>
        public byte DownloadToDevice(FileInfo file, MCUSERIALS mcu, byte[] bleImage, ref uint crc)
        {
            if (IsJLink())
                return JLinkDownloadParts(file, mcu);
            // An encrypted file is decrypted by the probe with its own key while the target
            // transfer is in encrypted mode.
            string fileType = file.LoadFileType.ToUpper();
            // ToUpper makes the suffix test case-insensitive, so "app.henc" matches as "APP.HENC"
            // does.
            bool encrypted = fileType.EndsWith("HENC") || fileType.EndsWith("BENC") || fileType.EndsWith("SENC");
            if (encrypted)
            {
                m_mutex.WaitOne();
                // If encrypted mode cannot be entered, nothing is written.
                byte ret = Done(ATLINKLIB.ATLINK_EncryptionTrans_Target(m_LinkHandle));
                if (ret != ATLINKLIB.SUCCESS)
                    return ret;
            }
            byte result = DownloadParts(file, bleImage, ref crc);
            if (encrypted)
            {
                // Encrypted mode is left after all parts, whatever the download result. The leave
                // call's status is not returned, though Done still reports a failure.
                m_mutex.WaitOne();
                Done(ATLINKLIB.ATLINK_DisEncryptionTrans_Target(m_LinkHandle));
            }
            return result;
        }

        private byte DownloadParts(FileInfo file, byte[] bleImage, ref uint crc)
        {
            // done grows by every part handled, skipped QSPI parts included, so progress stays
            // aligned with file.FileSize.
            int done = 0;
            foreach (HEXFILEPARTINFO part in file.partInfo)
            {
                uint address = part.PartStartAddress;
                byte ret = ATLINKLIB.SUCCESS;
                // QSPI parts are skipped only when the file is flagged for QSPI flash. Otherwise
                // they fall through to WriteTargetFlash like any MCU address.
                if (IsQSPIAddress(address) && (file.FileInMemoPos & ShareParameter.FILE_POS_IN_QSPI_FLASH) != 0)
                {
                    done += part.PartSize;
                    continue;
                }
                // A BLE-range part goes to the BLE chip only when the file is flagged for BLE
                // flash; otherwise it is written as MCU flash.
                if (IsBLEAddress(address) && (file.FileInMemoPos & ShareParameter.FILE_POS_IN_BLE_FLASH) != 0)
                {
                    ret = TransferBlocks(ATLINKLIB.ATLINK_BLECHIP_WriteFlash, false, address, part.pData, 0, part.PartSize, done, file.FileSize);
                    if (ret == ATLINKLIB.SUCCESS)
                    {
                        // The part is copied into bleImage at an offset equal to its address, and
                        // Math.Min clips it at the image end. For example, a 0x100-byte part at
                        // 0xF80 in a 0x1000-byte image copies 0x80 bytes.
                        Array.Copy(part.pData, 0, bleImage, (int)address, Math.Min(part.PartSize, bleImage.Length - (int)address));
                        // The CRC is recomputed over the whole image from 0xFFFFFFFF after each
                        // BLE part, so crc ends as the image CRC after the last one. crc keeps the
                        // caller's value when no BLE part succeeds.
                        uint imageCrc = 0xFFFFFFFF;
                        GetCRCCode(bleImage, bleImage.Length, ref imageCrc);
                        crc = imageCrc;
                    }
                }
                else
                    ret = WriteTargetFlash(address, part.pData, part.PartSize, done, file.FileSize);
                // The first failing part stops the loop, and later parts are not written.
                if (ret != ATLINKLIB.SUCCESS)
                    return ret;
                done += part.PartSize;
            }
            return ATLINKLIB.SUCCESS;
        }

        /// <summary>
        /// The J-Link commander loads binaries only, so each part is written to a temporary .bin
        /// and loaded at its address.
        /// </summary>
        private byte JLinkDownloadParts(FileInfo file, MCUSERIALS mcu)
        {
            int done = 0;
            foreach (HEXFILEPARTINFO part in file.partInfo)
            {
                // Cancel is checked only between parts; a part already handed to m_JLink runs to
                // its end.
                if (m_CancelFlag)
                    return ATLINKLIB.CANCELED;
                string binFile = WritePartFile(part);
                // The address is passed as eight hex digits, so 0x08000000 becomes "08000000"; the
                // file's memory flags are passed along unchanged.
                bool ok = m_JLink.DownloadToDevice(binFile, part.PartStartAddress.ToString("X8"), file.FileInMemoPos, mcu);
                // The temporary file is deleted right after its load, whether or not the load
                // succeeded.
                File.Delete(binFile);
                if (!ok)
                    return ATLINKLIB.FAILED;
                done += part.PartSize;
                ShowProgress(file.FileSize, done);
            }
            return ATLINKLIB.SUCCESS;
        }

        private static string WritePartFile(HEXFILEPARTINFO part)
        {
            // Format "N" gives 32 hex digits with no dashes, so every part gets its own file name
            // in the temp folder.
            string binFile = Path.Combine(Path.GetTempPath(), "MivoNia_" + Guid.NewGuid().ToString("N") + ".bin");
            // FileMode.Create overwrites an existing file, and only PartSize bytes of pData are
            // written.
            using (FileStream fs = new FileStream(binFile, FileMode.Create))
                fs.Write(part.pData, 0, part.PartSize);
            return binFile;
        }

        /// <summary>
        /// Erases main flash: bank 1 only when flashSize fits in it (512 KB), else all banks.
        /// </summary>
        public byte FlashErase(uint flashSize, MCUSERIALS mcu)
        {
            if (IsJLink())
            {
                // The m_JLink path erases main flash for mcu, and SUCCESS is returned once that
                // call comes back.
                m_JLink.FlashErase(mcu);
                return ATLINKLIB.SUCCESS;
            }
            // The lock is taken before the branch, and whichever Done runs releases it.
            m_mutex.WaitOne();
            if (flashSize <= JlinkCommunication.BANK1_MAX_SIZE)
                return Done(ATLINKLIB.ATLINK_Bank1AllErase_Target(m_LinkHandle));
            return Done(ATLINKLIB.ATLINK_MainFlashAllErase_Target(m_LinkHandle));
        }

        public byte MainFlashAllErase(MCUSERIALS mcu)
        {
            if (IsJLink())
            {
                // This uses the same m_JLink erase as FlashErase, with no bank-size choice on that
                // path.
                m_JLink.FlashErase(mcu);
                return ATLINKLIB.SUCCESS;
            }
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_MainFlashAllErase_Target(m_LinkHandle));
        }

        /// <summary>
        /// Erases the whole SPIM flash; the call returns when the erase is done, so waitTime (the
        /// caller's estimate of its length) needs no waiting here.
        /// </summary>
        public byte ExtFlashErase(int waitTime, MCUSERIALS mcu)
        {
            if (IsJLink())
            {
                // The m_JLink erase returns no status, so SUCCESS is reported once it comes back.
                m_JLink.ExtFlashErase_JLinkErase(mcu);
                return ATLINKLIB.SUCCESS;
            }
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SPIMAllErase_Target(m_LinkHandle));
        }

        public byte SysMemoryErase()
        {
            if (IsJLink())
            {
                uint address, size;
                // The m_JLink path needs the start address of the series' system memory; the size
                // returned alongside it is not passed on.
                ShareParameter.GetBootMemoryInfo(ShareParameter.AT32DeviceSerial, out address, out size);
                return m_JLink.SysMemoryErase(address) ? ATLINKLIB.SUCCESS : ATLINKLIB.FAILED;
            }
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SysMemoryAllErase_Target(m_LinkHandle));
        }

        /// <summary>
        /// Start address of a sector in GetNecessarySectorIndex's index space (main flash from 0,
        /// system memory from ATCHIP_SYS_PAGE_BEGININDEX, SPIM pages from
        /// ATCHIP_SPIM_PAGE_BEGININDEX), and its size.
        /// </summary>
        private static uint SectorAddress(int sectorIndex, out int sectorSize)
        {
            // The SPIM range is tested first because it uses its own page size. Index
            // SPIM_PAGE_BEGININDEX + 3 maps to the SPIM base plus three pages.
            if (sectorIndex >= ShareParameter.ATCHIP_SPIM_PAGE_BEGININDEX)
            {
                sectorSize = (int)ShareParameter.ATCHIP_SPIM_PAGE_SIZE;
                return ShareParameter.ATCHIP_SPIM_BASE_ADDRESS + (uint)(sectorIndex - ShareParameter.ATCHIP_SPIM_PAGE_BEGININDEX) * ShareParameter.ATCHIP_SPIM_PAGE_SIZE;
            }
            sectorSize = ShareParameter.FlashSectorSize;
            // System memory sectors use the main flash sector size, but are counted from the boot
            // memory start rather than the flash base.
            if (sectorIndex >= ShareParameter.ATCHIP_SYS_PAGE_BEGININDEX)
            {
                uint sysAddress, sysSize;
                ShareParameter.GetBootMemoryInfo(ShareParameter.AT32DeviceSerial, out sysAddress, out sysSize);
                return sysAddress + (uint)(sectorIndex - ShareParameter.ATCHIP_SYS_PAGE_BEGININDEX) * (uint)sectorSize;
            }
            // Main flash sectors count from the flash base; for example, index 5 with 2048-byte
            // sectors gives base + 0x2800.
            return ShareParameter.ATCHIP_FLASH_BASE_ADDRESS + (uint)sectorIndex * (uint)sectorSize;
        }

        private static int[] FileSectorIndexes(FileInfo file)
        {
            uint sysAddress, sysSize;
            ShareParameter.GetBootMemoryInfo(ShareParameter.AT32DeviceSerial, out sysAddress, out sysSize);
            // This passes the same boot memory range and sector size that SectorAddress uses, so
            // indexes map back to the same addresses.
            return ShareParameter.GetNecessarySectorIndex(file, ShareParameter.FlashSectorSize, sysAddress, sysSize);
        }

        /// <summary>
        /// Erases every MCU flash sector (main, system memory, SPIM) that the files touch, each
        /// once.
        /// </summary>
        public byte SectorErase(List<FileInfo> files)
        {
            // The SortedSet drops duplicates and orders indexes ascending, so a sector shared by
            // several files is erased once and erasing runs from low to high.
            SortedSet<int> sectors = new SortedSet<int>();
            foreach (FileInfo file in files)
                sectors.UnionWith(FileSectorIndexes(file));
            int done = 0;
            foreach (int sector in sectors)
            {
                if (m_CancelFlag)
                    return ATLINKLIB.CANCELED;
                int size;
                uint address = SectorAddress(sector, out size);
                m_mutex.WaitOne();
                // Each call erases one sector, given by its start address.
                byte ret = Done(ATLINKLIB.ATLINK_SectorErase_Target(m_LinkHandle, address, 1));
                if (ret != ATLINKLIB.SUCCESS)
                    return ret;
                // Progress counts sectors, not bytes: the 3rd of 12 sectors reports 25.
                ShowProgress(sectors.Count, ++done);
            }
            return ATLINKLIB.SUCCESS;
        }

        /// <summary>
        /// Erases the one sector holding address: an MCU flash sector, or a BLE flash sector for
        /// addresses in the BLE chip's range.
        /// </summary>
        public byte SectorErase(uint address)
        {
            // The lock is held through the branch and released by Done on either path.
            m_mutex.WaitOne();
            if (address < ShareParameter.ATCHIP_FLASH_BASE_ADDRESS && IsBLEAddress(address))
            {
                // Aligns down to the BLE sector start; with a 0x1000-byte sector, 0x1234 becomes
                // 0x1000.
                uint bleSector = address - address % (uint)ShareParameter.AT32_WB415_BLE_SECTOR_SIZE;
                return Done(ATLINKLIB.ATLINK_BLECHIP_SectorErase(m_LinkHandle, bleSector, 1));
            }
            // SPIM addresses use the SPIM page size; every other MCU address uses the main flash
            // sector size.
            uint sectorSize = IsSPIMAddress(address) ? ShareParameter.ATCHIP_SPIM_PAGE_SIZE : (uint)ShareParameter.FlashSectorSize;
            // System memory sectors count from its own start, which is not sector aligned.
            uint baseAddress = address - ShareParameter.ATCHIP_OTP3_ADDRESS < ShareParameter.ATCHIP_OTP3_SIZE ? ShareParameter.ATCHIP_OTP3_ADDRESS : 0;
            // Alignment is relative to baseAddress: with base B and size S, address B + S + 10
            // erases from B + S. A base of 0 gives plain alignment.
            return Done(ATLINKLIB.ATLINK_SectorErase_Target(m_LinkHandle, address - (address - baseAddress) % sectorSize, 1));
        }

        /// <summary>
        /// Erases the block that holds address.
        /// </summary>
        public byte ATLINKBlockErase(uint address)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BlockErase_Target(m_LinkHandle, address, 1));
        }

        /// <summary>
        /// Reads the target's OTP: areaType 0 is the data area, 1 the lock bytes; address is
        /// absolute.
        /// </summary>
        public byte ATLINKReadOTPData(uint address, int length, byte[] data, byte areaType)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_ReadOTPData_Target(m_LinkHandle, address, length, data, areaType));
        }

        /// <summary>
        /// Writes the target's OTP: areaType as above, offset from the start of that area.
        /// </summary>
        public byte ATLINKWriteOTPData(uint offset, int length, byte[] data, byte areaType)
        {
            m_mutex.WaitOne();
            // Begin, data and End are raw calls under one lock, and Done runs once at the end, so
            // the lock is released once and a single status is reported.
            byte ret = ATLINKLIB.ATLINK_DownloadOTPDataBegin_Target(m_LinkHandle);
            if (ret == ATLINKLIB.SUCCESS)
                ret = ATLINKLIB.ATLINKDevice_DownloadOTPData_Target(m_LinkHandle, offset, length, data, areaType);
            // End is sent even when Begin or the data write failed, and the first failure is the
            // one returned.
            byte endRet = ATLINKLIB.ATLINK_DownloadOTPDataEnd_Target(m_LinkHandle);
            return Done(ret != ATLINKLIB.SUCCESS ? ret : endRet);
        }

        /// <summary>
        /// J-Link: erases main flash sectors startSector..endSector.
        /// </summary>
        public void JLinkMainFlashSectorErase(int startSector, int endSector, int sectorSize)
        {
            // The range is inclusive: 2..4 gives 3 sectors, and an end before the start returns
            // without erasing.
            int count = endSector - startSector + 1;
            if (count <= 0)
                return;
            int[] indexes = new int[count];
            int[] addresses = new int[count];
            for (int i = 0; i < count; i++)
            {
                indexes[i] = startSector + i;
                // Each address is base + index * size; for example, index 3 with 2048-byte sectors
                // gives base + 0x1800. The result is cast to int for the m_JLink call.
                addresses[i] = (int)ShareParameter.ATCHIP_FLASH_BASE_ADDRESS + (startSector + i) * sectorSize;
            }
            // The flash size and series come from ShareParameter, not from the caller.
            m_JLink.SectorEraseOperation(indexes, addresses, ShareParameter.GetFlashSize(), ShareParameter.AT32DeviceSerial, false);
        }

        /// <summary>
        /// Maps the SPIM (bank 3) with the given settings. J-Link maps it inside each commander
        /// session from ShareParameter, so nothing is sent for J-Link here.
        /// </summary>
        public void EnableBank3Function(byte remap, byte flashType, uint flashSize, uint flashDA)
        {
            if (IsJLink())
                return;
            m_mutex.WaitOne();
            // The status is reported through Done but not returned.
            Done(ATLINKLIB.ATLINK_EnableSPIM_Target(m_LinkHandle, remap, flashType, flashSize, flashDA));
        }

        /// <summary>
        /// Hex value as flash bytes, least significant first ("11223344" is stored 44 33 22 11).
        /// </summary>
        private static byte[] HexValueBytes(string value)
        {
            // Digit pairs are read from the front, and an odd trailing digit is left out: "123"
            // gives the single byte 0x12.
            int count = value.Length / 2;
            byte[] bytes = new byte[count];
            for (int i = 0; i < count; i++)
                bytes[count - 1 - i] = Convert.ToByte(value.Substring(i * 2, 2), 16);
            return bytes;
        }

        public bool WriteSNNumber(string addressHex, string valueHex, MCUSERIALS mcu)
        {
            if (IsJLink())
                return m_JLink.WriteSNNumber(addressHex, valueHex, mcu);
            byte[] bytes = HexValueBytes(valueHex);
            // This goes through WriteTargetFlash, so the main-flash or SPIM Begin/End pair is
            // chosen by address, and progress runs from 0 to 100 over bytes.Length.
            return WriteTargetFlash(ShareParameter.StringToUInt32(addressHex, 16), bytes, bytes.Length, 0, bytes.Length) == ATLINKLIB.SUCCESS;
        }

        /// <summary>
        /// Writes the MAC record (hex, least significant byte first) into the BLE chip's flash.
        /// </summary>
        public bool WriteMacValue(string addressHex, string valueHex, MCUSERIALS mcu)
        {
            byte[] bytes = HexValueBytes(valueHex);
            m_mutex.WaitOne();
            // The bytes are written straight to BLE chip flash in one call, with no Begin/End pair
            // or erase step here.
            return Done(ATLINKLIB.ATLINK_BLECHIP_WriteFlash(m_LinkHandle, ShareParameter.StringToUInt32(addressHex, 16), bytes.Length, bytes)) == ATLINKLIB.SUCCESS;
        }

        public byte SetSysAPMode_Target(uint key)
        {
            // The m_JLink path returns its own status byte.
            if (IsJLink())
                return m_JLink.JLINKSetSysAPMode(key);
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetSysAPMode_Target(m_LinkHandle, key));
        }

        public byte GetSysAPMode_Target(out byte state)
        {
            if (IsJLink())
                return m_JLink.JLINK_GetSysAPMode_Target(out state);
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetSysAPMode_Target(m_LinkHandle, out state));
        }

        public int SPIMAutoDetect(MCUSERIALS mcu)
        {
            if (IsJLink())
                return m_JLink.SPIMAutoDetect(mcu);
            // The same probe as the J-Link one: map SPIM as type 2, then 1, program a test word
            // through the bank-3 config register and keep the type that reads it back.
            byte[] on = BitConverter.GetBytes(1u);
            byte[] off = BitConverter.GetBytes(0u);
            byte[] pattern = BitConverter.GetBytes(0xAABBCCDDu);
            byte[] erased = BitConverter.GetBytes(0xFFFFFFFFu);
            // The byte loop runs for type 2, then 1, and stops at 0.
            for (byte type = 2; type > 0; type--)
            {
                byte[] read = new byte[4];
                EnableBank3Function((byte)ShareParameter.Bank3Remap, type, ShareParameter.GetExtFlashSize(), ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA, 16));
                ATLINKDebugWriteMemoryTarget(0x40022090, 4, on, 8);
                ATLINKDebugWriteMemoryTarget(ShareParameter.ATCHIP_SPIM_BASE_ADDRESS, 4, pattern, 8);
                ATLINKDebugWriteMemoryTarget(0x40022090, 4, off, 8);
                byte ret = ATLINKDebugReadMemoryTarget(ShareParameter.ATCHIP_SPIM_BASE_ADDRESS, 4, read, 8);
                // The test location is written back to 0xFFFFFFFF after every attempt, whether or
                // not the readback matched.
                ATLINKDebugWriteMemoryTarget(ShareParameter.ATCHIP_SPIM_BASE_ADDRESS, 4, erased, 8);
                // Only the read status and the value decide the outcome. The first type that reads
                // the pattern back is returned, and 0 is returned when neither does.
                if (ret == ATLINKLIB.SUCCESS && BitConverter.ToUInt32(read, 0) == 0xAABBCCDD)
                    return type;
            }
            return 0;
        }

        #endregion

        #region checksums and CRC

        /// <summary>
        /// Sets ShareParameter.Memorychecksum to the byte sum of data[0..size).
        /// </summary>
        public void MemoryUpdateCheckSum(string startAddressHex, int size, byte[] data)
        {
            // Each byte adds at most 255, so an int sum holds more than 8 million bytes before it
            // could overflow.
            int sum = 0;
            for (int i = 0; i < size; i++)
                sum += data[i];
            ShareParameter.Memorychecksum = sum;
        }

        /// <summary>
        /// One part as memory-view rows (address, 16 bytes as 8/16/32-bit little-endian values,
        /// ASCII), with the byte sum of the part.
        /// </summary>
        public DataTable MemoryUpdateGridViewAndCheckSum(string startAddressHex, int size, int bitNum, out int checksum, byte[] data)
        {
            // Any bitNum other than 16 or 32 falls back to the 8-bit view.
            string[] header = bitNum == 32 ? m_GridHeader32 : (bitNum == 16 ? m_GridHeader16 : m_GridHeader8);
            // width is the number of bytes per cell, giving 16 / width value columns. This matches
            // the header lengths 18, 10 and 6, that is 1 + 16 + 1, 1 + 8 + 1 and 1 + 4 + 1.
            int width = bitNum == 32 ? 4 : (bitNum == 16 ? 2 : 1);
            uint startAddress = ShareParameter.StringToUInt32(startAddressHex, 16);
            DataTable table = new DataTable();
            foreach (string column in header)
                table.Columns.Add(column);
            checksum = 0;
            for (int row = 0; row < size; row += 16)
            {
                object[] cells = new object[header.Length];
                // A row's address is the start plus the row offset, so the second row from
                // 0x08000000 reads "0x08000010".
                cells[0] = "0x" + (startAddress + (uint)row).ToString("X8");
                StringBuilder ascii = new StringBuilder();
                for (int col = 0; col < 16 / width; col++)
                {
                    StringBuilder value = new StringBuilder();
                    // A cell's bytes are written highest first, showing the little-endian value:
                    // bytes 11 22 33 44 in the 32-bit view read "44332211".
                    for (int b = width - 1; b >= 0; b--)
                    {
                        int i = row + col * width + b;
                        // Bytes past size are left out, so the last row can have shorter or empty
                        // cells.
                        if (i < size)
                            value.Append(data[i].ToString("X2"));
                    }
                    cells[col + 1] = value.ToString();
                }
                // The checksum and the ASCII column cover only the row's real bytes. Bytes 0x20 to
                // 0x7E print as characters; any other byte prints as '.'.
                for (int i = row; i < Math.Min(row + 16, size); i++)
                {
                    checksum += data[i];
                    ascii.Append(data[i] >= 0x20 && data[i] < 0x7F ? (char)data[i] : '.');
                }
                cells[header.Length - 1] = ascii.ToString();
                table.Rows.Add(cells);
            }
            return table;
        }

        private static uint Crc32Feed(uint crc, uint value, int bits)
        {
            // The value is aligned to the top of the register: bits = 8 shifts it left by 24, and
            // bits = 32 leaves it as is.
            crc ^= value << (32 - bits);
            for (int i = 0; i < bits; i++)
                crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ CRC32_POLY : crc << 1;
            return crc;
        }

        /// <summary>
        /// CRC-32 (poly 0x04C11DB7, MSB first, no reflection, no final XOR) of data[0..length)
        /// fed byte by byte, continuing from crc.
        /// </summary>
        public void GetCRCCode(byte[] data, int length, ref uint crc)
        {
            // The caller seeds crc, and DownloadParts seeds it with 0xFFFFFFFF. Feeding
            // consecutive pieces in turn gives the same CRC as one call over the whole range.
            for (int i = 0; i < length; i++)
                crc = Crc32Feed(crc, data[i], 8);
        }

        public uint HigBitToLowBit(uint value)
        {
            // Reverses the bit order, so bit 0 becomes bit 31: 0x0000000F gives 0xF0000000, and 1
            // gives 0x80000000.
            uint result = 0;
            for (int i = 0; i < 32; i++)
            {
                result = (result << 1) | (value & 1);
                value >>= 1;
            }
            return result;
        }

        /// <summary>
        /// What the target's CRC unit gives for data[0..size): the same CRC from 0xFFFFFFFF, fed
        /// one little-endian 32-bit word at a time (a short last word is padded with 0xFF).
        /// </summary>
        public uint GetLoadFileCRCCode_413(byte[] data, int size)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < size; i += 4)
            {
                uint word = 0;
                // Each word is assembled little-endian: bytes 11 22 33 44 give 0x44332211. With
                // size 6, data[4] = AA and data[5] = BB, the second word is 0xFFFFBBAA.
                for (int b = 3; b >= 0; b--)
                    word = (word << 8) | (i + b < size ? data[i + b] : (byte)0xFF);
                crc = Crc32Feed(crc, word, 32);
            }
            return crc;
        }

        /// <summary>
        /// The image of one sector (index as in ShareParameter.GetNecessarySectorIndex) as the
        /// file would leave it in erased flash: file bytes where the file has data, else
        /// ShareParameter.FileCRCFillData. False when the file has no byte in that sector.
        /// </summary>
        public bool GetNecessarySectorData(FileInfo file, int sectorIndex, out byte[] sectorData, out int size)
        {
            // The start and size come from SectorAddress, the same mapping SectorErase uses for
            // these indexes.
            uint sectorStart = SectorAddress(sectorIndex, out size);
            sectorData = new byte[size];
            // The fill byte is written first, so gaps between parts and outside the file keep it.
            for (int i = 0; i < size; i++)
                sectorData[i] = ShareParameter.FileCRCFillData;
            bool found = false;
            foreach (HEXFILEPARTINFO part in file.partInfo)
            {
                // The overlap is a half-open interval computed in long, so start + size cannot
                // wrap at the top of the 32-bit space. A 20-byte part starting 10 bytes before the
                // sector copies 10 bytes from part offset 10 to sector offset 0.
                long from = Math.Max((long)part.PartStartAddress, sectorStart);
                long to = Math.Min((long)part.PartStartAddress + part.PartSize, (long)sectorStart + size);
                if (from >= to)
                    continue;
                Array.Copy(part.pData, from - part.PartStartAddress, sectorData, from - sectorStart, to - from);
                found = true;
            }
            return found;
        }

        public byte ATLINKGetTargetSectorCRCValue(ushort sectorIndex, out uint crc)
        {
            m_mutex.WaitOne();
            // On the ATLINKLIB path the probe computes the sector's CRC itself.
            return Done(ATLINKLIB.ATLINK_GetSectorCRCValue_Target(m_LinkHandle, sectorIndex, out crc));
        }

        /// <summary>
        /// J-Link SLIB/CRC code comes in per-series variants, chosen by flash controller: 1 for
        /// AT32F413 (and series without an entry), 2 for F403A/F407/A403A, 3 for the 0x40022000
        /// parts with AP mode, 4 for F435/F437, 5 for the other 0x40023C00 parts.
        /// </summary>
        private static int JLinkMethod(MCUSERIALS mcu)
        {
            switch (mcu)
            {
                case MCUSERIALS.AT32F403A:
                case MCUSERIALS.AT32F407:
                case MCUSERIALS.AT32A403A:
                    return 2;
                case MCUSERIALS.AT32F415:
                case MCUSERIALS.AT32WB415:
                case MCUSERIALS.AT32F421:
                case MCUSERIALS.AT32F425:
                case MCUSERIALS.AT32L021:
                    return 3;
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    return 4;
                case MCUSERIALS.AT32F423:
                case MCUSERIALS.AT32A423:
                case MCUSERIALS.AT32F405:
                case MCUSERIALS.AT32F402:
                case MCUSERIALS.AT32F490:
                case MCUSERIALS.AT32F455:
                case MCUSERIALS.AT32F456:
                case MCUSERIALS.AT32F457:
                case MCUSERIALS.AT32M412:
                case MCUSERIALS.AT32M416:
                case MCUSERIALS.AT32G412:
                case MCUSERIALS.AT32F422:
                case MCUSERIALS.AT32F426:
                    return 5;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// CRC of sectorCount sectors from startSector, computed by the target.
        /// </summary>
        public bool GetTargetCRCValue(MCUSERIALS mcu, uint sectorSize, ushort startSector, ushort sectorCount, bool crcInSlib, out uint crc)
        {
            if (!IsJLink())
            {
                m_mutex.WaitOne();
                // On the ATLINKLIB path the probe computes the CRC over the range. mcu, sectorSize
                // and crcInSlib are used only by the m_JLink variants.
                return Done(ATLINKLIB.ATLINK_GetCRCValue_Target(m_LinkHandle, startSector, sectorCount, out crc)) == ATLINKLIB.SUCCESS;
            }
            // The m_JLink variant is chosen by flash controller: only method 1 takes crcInSlib,
            // and methods 3 and 5 need sectorSize.
            switch (JLinkMethod(mcu))
            {
                case 1: return m_JLink.JLINKGetTargetCRCValue_Method_1(startSector, sectorCount, crcInSlib, out crc);
                case 2: return m_JLink.JLINKGetTargetCRCValue_Method_2(startSector, sectorCount, out crc);
                case 3: return m_JLink.JLINKGetTargetCRCValue_Method_3(sectorSize, startSector, sectorCount, out crc);
                case 4: return m_JLink.JLINKGetTargetCRCValue_Method_4(startSector, sectorCount, out crc);
                default: return m_JLink.JLINKGetTargetCRCValue_Method_5(sectorSize, startSector, sectorCount, out crc);
            }
        }

        /// <summary>
        /// True when the target's CRC of every listed sector equals the matching fileCrcs entry.
        /// </summary>
        public bool JLINKGetTargetSectorCRCValue(MCUSERIALS mcu, uint sectorSize, int[] sectors, uint[] fileCrcs)
        {
            // This has no link-type test and goes straight to m_JLink; sectors[i] is compared with
            // fileCrcs[i].
            switch (JLinkMethod(mcu))
            {
                case 1: return m_JLink.JLINKGetTargetSectorCRCValue_Method_1(sectors, fileCrcs);
                case 2: return m_JLink.JLINKGetTargetSectorCRCValue_Method_2(sectors, fileCrcs);
                case 3: return m_JLink.JLINKGetTargetSectorCRCValue_Method_3(sectorSize, sectors, fileCrcs);
                case 4: return m_JLink.JLINKGetTargetSectorCRCValue_Method_4(sectors, fileCrcs);
                default: return m_JLink.JLINKGetTargetSectorCRCValue_Method_5(sectorSize, sectors, fileCrcs);
            }
        }

        #endregion

        #region user system data, access protection, SLIB

        /// <summary>
        /// Reads the option bytes (values only, GetUserSystemDataLength of them) into buffer.
        /// J-Link reads the flash image, where each value is followed by its complement.
        /// </summary>
        public bool ReadUserSystemData(MCUSERIALS mcu, byte[] buffer)
        {
            // The length is clipped both to the series length and to the buffer, so a short buffer
            // reads only its own size.
            int length = Math.Min(CUserSystemData.GetUserSystemDataLength(mcu), buffer.Length);
            if (!IsJLink())
            {
                m_mutex.WaitOne();
                return Done(ATLINKLIB.ATLINK_ReadUserSystemData_Target(m_LinkHandle, length, buffer)) == ATLINKLIB.SUCCESS;
            }
            // The m_JLink image is twice as long, a value then its complement, and only the even
            // bytes are kept: A5 5A FF 00 gives A5 FF.
            byte[] image = new byte[length * 2];
            if (!m_JLink.ReadUserSystemData(mcu, image, image.Length))
                return false;
            for (int i = 0; i < length; i++)
                buffer[i] = image[i * 2];
            return true;
        }

        /// <summary>
        /// Writes the option bytes and reads them back; true when they match (F435/F437 bytes 36
        /// and 37 are not compared, the chip sets them itself).
        /// </summary>
        public bool WriteUserSystemDataCheck(MCUSERIALS mcu, byte[] data)
        {
            int length = Math.Min(CUserSystemData.GetUserSystemDataLength(mcu), data.Length);
            if (IsJLink())
            {
                byte[] image = new byte[length * 2];
                // The image is built the same way in reverse: value then complement, so 0xA5 is
                // written as A5 5A.
                for (int i = 0; i < length; i++)
                {
                    image[i * 2] = data[i];
                    image[i * 2 + 1] = (byte)~data[i];
                }
                if (!m_JLink.WriteUserSystemData(mcu, image))
                    return false;
            }
            else
            {
                m_mutex.WaitOne();
                // Begin, write and End each take and release the lock separately. End runs only
                // after Begin succeeded, and a write error takes priority over End's status.
                byte ret = Done(ATLINKLIB.ATLINK_WriteUserSystemDataBegin_Target(m_LinkHandle));
                if (ret == ATLINKLIB.SUCCESS)
                {
                    m_mutex.WaitOne();
                    ret = Done(ATLINKLIB.ATLINK_WriteUserSystemData_Target(m_LinkHandle, length, data));
                    m_mutex.WaitOne();
                    byte end = Done(ATLINKLIB.ATLINK_WriteUserSystemDataEnd_Target(m_LinkHandle));
                    if (ret == ATLINKLIB.SUCCESS)
                        ret = end;
                }
                if (ret != ATLINKLIB.SUCCESS)
                    return false;
            }
            byte[] readBack = new byte[length];
            // The readback goes through the same link path as the write, so both use one layout.
            if (!ReadUserSystemData(mcu, readBack))
                return false;
            bool f435 = mcu == MCUSERIALS.AT32F435 || mcu == MCUSERIALS.AT32F437;
            for (int i = 0; i < length; i++)
            {
                if (f435 && (i == 36 || i == 37))
                    continue;
                if (readBack[i] != data[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The erase/program protection (EPP) bits of the connected target, from its option
        /// bytes; null when they cannot be read.
        /// </summary>
        private CUserSystemData ReadEPP(out int sectorCount)
        {
            MCUSERIALS mcu = ShareParameter.AT32DeviceSerial;
            uint flashSize = ShareParameter.GetFlashSize();
            // The sector count is flash size divided by sector size, e.g. 256 KB / 2 KB = 128. A
            // zero sector size gives 0, and the method then returns null without reading.
            sectorCount = ShareParameter.FlashSectorSize > 0 ? (int)flashSize / ShareParameter.FlashSectorSize : 0;
            byte[] usd = new byte[ShareParameter.OTP2_MAX_LENGTH];
            if (sectorCount == 0 || !ReadUserSystemData(mcu, usd))
                return null;
            byte sectorsPerBit;
            // For MCUSERIALS.AT32F435/AT32F437, one bit covers 4 KB, so 2 KB sectors give 2
            // sectors per bit; other series use 4 below 256 KB of flash, otherwise 2.
            if (mcu == MCUSERIALS.AT32F435 || mcu == MCUSERIALS.AT32F437)
                sectorsPerBit = (byte)(4096 / ShareParameter.FlashSectorSize);
            else
                sectorsPerBit = (byte)(flashSize < 256 * 1024 ? 4 : 2);
            uint sysAddress, sysSize;
            ShareParameter.GetBootMemoryInfo(mcu, out sysAddress, out sysSize);
            // otherMemory is true when SPIM flash is configured or the series has system memory.
            bool otherMemory = ShareParameter.GetExtFlashSize() > 0 || sysSize != 0;
            return new CUserSystemData(mcu, sectorCount, sectorsPerBit, usd, otherMemory);
        }

        private bool SectorsProtected(int[] sectors)
        {
            int sectorCount;
            CUserSystemData usd = ReadEPP(out sectorCount);
            // Option bytes that cannot be read are treated as no protection.
            if (usd == null)
                return false;
            HashSet<int> protectedSectors = new HashSet<int>(usd.GetEPPMapSectorIndex(sectorCount));
            // SPIM pages share the single other-flash bit, and main flash sectors are looked up in
            // the EPP map. A sector at or above ATCHIP_SYS_PAGE_BEGININDEX that is not a SPIM page
            // is not reported as protected.
            foreach (int sector in sectors)
            {
                if (sector >= ShareParameter.ATCHIP_SPIM_PAGE_BEGININDEX)
                {
                    if (usd.GetOtherFlashSEPPStatus())
                        return true;
                }
                else if (sector < ShareParameter.ATCHIP_SYS_PAGE_BEGININDEX && protectedSectors.Contains(sector))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when the flash sector holding address is erase/program protected. Addresses
        /// outside main flash and SPIM (e.g. BLE flash) are never protected.
        /// </summary>
        public bool HasBeenEraseWriteProtect(uint address)
        {
            uint sysAddress, sysSize;
            ShareParameter.GetBootMemoryInfo(ShareParameter.AT32DeviceSerial, out sysAddress, out sysSize);
            // Addresses below the main flash base, or a sector size that is not positive, return
            // false before any option bytes are read.
            if (address < ShareParameter.ATCHIP_FLASH_BASE_ADDRESS || ShareParameter.FlashSectorSize <= 0)
                return false;
            int sector = ShareParameter.FlashGetSectorIndex(address, ShareParameter.FlashSectorSize, sysAddress, sysSize);
            // A negative index counts as not protected; otherwise the option bytes are read again
            // on each call.
            return sector >= 0 && SectorsProtected(new int[] { sector });
        }

        public bool HasBeenEraseWriteProtect(FileInfo file)
        {
            if (ShareParameter.FlashSectorSize <= 0)
                return false;
            // Checks every sector the file touches and is true as soon as one of them is
            // protected.
            return SectorsProtected(FileSectorIndexes(file));
        }

        /// <summary>
        /// mainFlashProtected: some main flash sector is protected; otherProtected: the SPIM and
        /// system memory bit is set.
        /// </summary>
        public void HasBeenEraseWriteProtect(out bool mainFlashProtected, out bool otherProtected)
        {
            int sectorCount;
            CUserSystemData usd = ReadEPP(out sectorCount);
            // Both are false when the option bytes cannot be read.
            mainFlashProtected = usd != null && usd.GetMainFlashSEPPStatus();
            otherProtected = usd != null && usd.GetOtherFlashSEPPStatus();
        }

        /// <summary>
        /// Returns 0 when the level was read; fapLevel is 0 (none), 1, 2, or -1 (no target).
        /// </summary>
        public byte IsAccessProtected(out int fapLevel, MCUSERIALS mcu)
        {
            if (IsJLink())
            {
                fapLevel = m_JLink.IsAccessProtected(mcu);
                // On the m_JLink path only JLINK_ERR.ERROR_OTHER counts as a failed read; any
                // other value passes through as the level, with SUCCESS returned.
                return fapLevel == (int)JLINK_ERR.ERROR_OTHER ? ATLINKLIB.FAILED : ATLINKLIB.SUCCESS;
            }
            byte hasTarget, fap, epp;
            m_mutex.WaitOne();
            byte ret = Done(ATLINKLIB.ATLINK_GetStatus_Target(m_LinkHandle, out hasTarget, out fap, out epp));
            // The level is -1 after a failed query or when no target is attached; otherwise it is
            // the fap byte.
            fapLevel = ret != ATLINKLIB.SUCCESS || hasTarget == 0 ? -1 : fap;
            return ret;
        }

        public bool DisableAccessProtection(MCUSERIALS mcu, int currentFapLevel, string flashSize)
        {
            if (IsJLink())
                return m_JLink.DisableAccessProtection(mcu, currentFapLevel, flashSize);
            m_mutex.WaitOne();
            // On the ATLINKLIB path, protection is lifted with one call and the level and size
            // arguments are not passed to it.
            return Done(ATLINKLIB.ATLINK_UnAccessProtect_Target(m_LinkHandle)) == ATLINKLIB.SUCCESS;
        }

        /// <summary>
        /// SLIB state, remaining count and start/data-start/end sectors; position is 1 when the
        /// SLIB sits in the system area (AP-mode parts), else 0.
        /// </summary>
        public byte GetTargetSlibState(MCUSERIALS mcu, out byte state, out ushort remainCount, out ushort startSector, out ushort dataStartSector, out ushort endSector, out byte position)
        {
            position = 0;
            if (IsJLink())
            {
                switch (JLinkMethod(mcu))
                {
                    case 3: return m_JLink.JLINKGetSlibStatus_Method_3(out state, out startSector, out dataStartSector, out endSector, out remainCount, out position);
                    case 4: return m_JLink.JLINKGetSlibStatus_Method_4(out state, out startSector, out dataStartSector, out endSector, out remainCount);
                    case 5: return m_JLink.JLINKGetSlibStatus_Method_5(out state, out startSector, out dataStartSector, out endSector, out remainCount, out position);
                    default: return m_JLink.JLINKGetSlibStatus_Method_1_2(out state, out startSector, out dataStartSector, out endSector, out remainCount);
                }
            }
            m_mutex.WaitOne();
            byte ret = Done(ATLINKLIB.ATLINK_GetSlibState_Target(m_LinkHandle, out state, out remainCount, out startSector, out dataStartSector, out endSector));
            // The system SLIB is queried only after the main query succeeded and only for series
            // with AP mode.
            if (ret == ATLINKLIB.SUCCESS && ShareParameter.MCUHaveAPMode(mcu))
            {
                byte sysState;
                ushort sysDataStart;
                m_mutex.WaitOne();
                ret = Done(ATLINKLIB.ATLINK_GetSysSlibState_Target(m_LinkHandle, out sysState, out sysDataStart));
                // The system SLIB is reported only when the main one is not active (state != 1).
                // Its data start replaces the main one, and ret becomes the status of the system
                // query.
                if (ret == ATLINKLIB.SUCCESS && sysState == 1 && state != 1)
                {
                    state = 1;
                    dataStartSector = sysDataStart;
                    position = 1;
                }
            }
            return ret;
        }

        public byte SetTargetDisableSlib(MCUSERIALS mcu, uint password)
        {
            if (!IsJLink())
            {
                m_mutex.WaitOne();
                return Done(ATLINKLIB.ATLINK_DisableSlib_Target(m_LinkHandle, password));
            }
            // The m_JLink variant is chosen per series; each variant takes only the password.
            switch (JLinkMethod(mcu))
            {
                case 1: return m_JLink.JLINKSetDisableSlib_Method_1(password);
                case 2: return m_JLink.JLINKSetDisableSlib_Method_2(password);
                case 3: return m_JLink.JLINKSetDisableSlib_Method_3(password);
                case 4: return m_JLink.JLINKSetDisableSlib_Method_4(password);
                default: return m_JLink.JLINKSetDisableSlib_Method_5(password);
            }
        }

        public byte SetTargetDisableSysSlib(MCUSERIALS mcu, uint password)
        {
            // Nothing is sent on the m_JLink path; it returns FAILED at once.
            if (IsJLink())
                return ATLINKLIB.FAILED;
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_DisableSysSlib_Target(m_LinkHandle, password));
        }

        public byte ATLINKSetTargetEnableSlib(uint password, ushort startSector, ushort dataStartSector, ushort endSector)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_EnableSlib_Target(m_LinkHandle, password, startSector, dataStartSector, endSector));
        }

        public byte EnableSysSlib_Target(uint password, ushort dataStartSector)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_EnableSysSlib_Target(m_LinkHandle, password, dataStartSector));
        }

        #endregion

        #region J-Link session (SLIB download)

        public bool JLinkConnect(uint fileInMemoPos, int mcuType)
        {
            return m_JLink.JLinkConnect(fileInMemoPos, mcuType);
        }

        public void JLinkConnectClose()
        {
            m_JLink.JLinkConnectClose();
        }

        /// <summary>
        /// Queues the file's parts, each as a temporary .bin, into the open session.
        /// </summary>
        public void JLinkDownloadToDevice_ForSlib(FileInfo file)
        {
            List<string> binFiles = new List<string>();
            foreach (HEXFILEPARTINFO part in file.partInfo)
            {
                string binFile = WritePartFile(part);
                binFiles.Add(binFile);
                // The SPIM flag is passed along per part, so every part of one file is queued with
                // the same setting.
                m_JLink.JLinkDownloadToDevice_ForSlib(binFile, part.PartStartAddress.ToString("X8"), (file.FileInMemoPos & ShareParameter.FILE_POS_IN_SPIM_FLASH) != 0);
            }
            // A second call for the same path replaces the list stored for it.
            m_SlibTempFiles[file.FilePath] = binFiles;
        }

        /// <summary>
        /// True when the closed session's log shows every part of the file loaded.
        /// </summary>
        public bool JLinkGetDownloadFileState_ForSlib(string filePath)
        {
            List<string> binFiles;
            // A path that was never queued counts as not loaded.
            if (!m_SlibTempFiles.TryGetValue(filePath, out binFiles))
                return false;
            foreach (string binFile in binFiles)
            {
                if (!m_JLink.JLinkGetDownloadFileState(binFile))
                    return false;
            }
            return true;
        }

        public void JLinkWriteSNNumber_ForSlib(string address, string value)
        {
            m_JLink.JLinkWriteSNNumber_ForSlib(address, value);
        }

        public bool JLinkGetWriteSNState_ForSlib(string address, string value)
        {
            return m_JLink.JLinkGetWriteSNState_ForSlib(address, value);
        }

        public void JLinkDeleteDownloadTempFile()
        {
            // The m_JLink temporary files are removed first, then the ones kept here. Clearing the
            // map makes later state checks return false.
            m_JLink.JLinkDeleteDownloadTempFile();
            foreach (List<string> binFiles in m_SlibTempFiles.Values)
            {
                foreach (string binFile in binFiles)
                    File.Delete(binFile);
            }
            m_SlibTempFiles.Clear();
        }

        /// <summary>
        /// Enables the SLIB in the open session: info1 is the packed sector word, info2 the data
        /// start sector (F435/F437 only), slibPos 0 main flash / 1 system area (AP-mode parts).
        /// </summary>
        public void JLinkEnableSlib(MCUSERIALS mcu, int slibPos, uint password, uint info1, uint info2)
        {
            // Methods 1 and 2 share one call. Method 4 is the only one that uses info2, and the
            // only one that does not take slibPos.
            switch (JLinkMethod(mcu))
            {
                case 3:
                    m_JLink.JLinkEnableSlib_Method_3(slibPos, password, info1);
                    break;
                case 4:
                    m_JLink.JLinkEnableSlib_Method_4(password, info1, info2);
                    break;
                case 5:
                    m_JLink.JLinkEnableSlib_Method_5(slibPos, password, info1);
                    break;
                default:
                    m_JLink.JLinkEnableSlib_Method_1_2(password, info1);
                    break;
            }
        }

        public bool JLinkReadUserSystemDataSSDRegInfo_L021(out uint value)
        {
            return m_JLink.ReadUserSystemDataSSDRegInfo_L021(out value);
        }

        public void JLinkWriteSram_L021()
        {
            m_JLink.JLinkWriteSram_L021();
        }

        #endregion

        #region QSPI

        public byte QSPI_Bit_Write(ClockEnbaleConfig cfg)
        {
            // The QSPI calls go to ATLINKLIB only; the m_JLink path gets FAILED with nothing sent.
            if (IsJLink())
                return ATLINKLIB.FAILED;
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_QSPI_Bit_Write(m_LinkHandle, cfg.RegisterAddress, cfg.OperateBit, cfg.BitValue, cfg.OnlyWrite));
        }

        public byte QSPI_Set_Register_Base_Addr(uint baseAddr)
        {
            if (IsJLink())
                return ATLINKLIB.FAILED;
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_QSPI_Set_Register_Base_Addr(m_LinkHandle, baseAddr));
        }

        /// <summary>
        /// 0 = QSPI mode, 1 = SPI mode.
        /// </summary>
        public byte QSPI_Set_State(byte state)
        {
            if (IsJLink())
                return ATLINKLIB.FAILED;
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_QSPI_Set_State(m_LinkHandle, state));
        }

        /// <summary>
        /// Parameter block for the QSPI commands: sectorSize, blockSize, sckMode, busyBit, then for
        /// each command in use cmd_no, busyBit, the number of values and each value as 4 bytes
        /// little-endian.
        /// </summary>
        private static byte[] QSPICommandBlock(QSPICurrentConfigInfo cfg, List<QSPI_CMD_TYPE> cmds)
        {
            // For example, one command in use with two values gives 4 + 3 + 8 = 15 bytes. Commands
            // not in use add nothing.
            List<byte> block = new List<byte> { cfg.sectorSize, cfg.blockSize, cfg.sckMode, cfg.busyBit };
            foreach (QSPI_CMD_TYPE cmd in cmds)
            {
                if (!cmd.if_use)
                    continue;
                // A null value list counts as zero values, so only the three header bytes are
                // added.
                int count = cmd.listCmdStruct == null ? 0 : cmd.listCmdStruct.Count;
                block.Add(cmd.cmd_no);
                block.Add(cmd.busyBit);
                // The count is stored as a single byte.
                block.Add((byte)count);
                for (int i = 0; i < count; i++)
                    block.AddRange(BitConverter.GetBytes(cmd.listCmdStruct[i].value));
            }
            return block.ToArray();
        }

        public byte QSPI_Config_Cmd_Parameter(QSPICurrentConfigInfo cfg, List<QSPI_CMD_TYPE> cmds)
        {
            if (IsJLink())
                return ATLINKLIB.FAILED;
            byte[] block = QSPICommandBlock(cfg, cmds);
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_QSPI_Config_Cmd_Parameter(m_LinkHandle, block.Length, block));
        }

        public byte QSPI_Custom_Cmd_Parameter(QSPICurrentConfigInfo cfg, List<QSPI_CMD_TYPE> cmds)
        {
            if (IsJLink())
                return ATLINKLIB.FAILED;
            byte[] block = QSPICommandBlock(cfg, cmds);
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_QSPI_Custom_Cmd_Parameter(m_LinkHandle, block.Length, block));
        }

        public byte QSPI_Read_DeviceID(QSPICurrentConfigInfo cfg, List<QSPI_CMD_TYPE> cmds, ref uint deviceID)
        {
            if (IsJLink())
                return ATLINKLIB.FAILED;
            byte[] block = QSPICommandBlock(cfg, cmds);
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_QSPI_Read_DeviceID(m_LinkHandle, block.Length, block, ref deviceID));
        }

        public byte QSPI_ChipErase()
        {
            if (IsJLink())
                return ATLINKLIB.FAILED;
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_QSPI_ChipErase(m_LinkHandle));
        }

        /// <summary>
        /// Erases count QSPI sectors (or blocks) from the one holding address, a QSPI-mapped
        /// address.
        /// </summary>
        public byte QSPI_SectorErase(uint address, ushort count)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_QSPI_SectorErase(m_LinkHandle, address, count));
        }

        public byte QSPI_BlockErase(uint address, ushort count)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_QSPI_BlockErase(m_LinkHandle, address, count));
        }

        public byte QSPI_ReadMemory(uint address, int length, byte[] buffer, int alreadyRead, int total, MCUSERIALS mcu)
        {
            if (IsJLink())
                return ATLINKLIB.FAILED;
            // QSPI reads run in 4 KB pieces with cancel checks and progress through
            // TransferBlocks.
            return TransferBlocks(ATLINKLIB.ATLINK_QSPI_Upload, true, address, buffer, 0, length, alreadyRead, total);
        }

        /// <summary>
        /// Programs the file's parts that lie in the QSPI window.
        /// </summary>
        public byte QSPI_DownloadToDevice(FileInfo file, MCUSERIALS mcu)
        {
            if (IsJLink())
                return ATLINKLIB.FAILED;
            int done = 0;
            foreach (HEXFILEPARTINFO part in file.partInfo)
            {
                // Parts outside the QSPI window are skipped here but still added to done,
                // mirroring DownloadParts, so progress stays aligned with FileSize.
                if (IsQSPIAddress(part.PartStartAddress))
                {
                    byte ret = TransferBlocks(ATLINKLIB.ATLINK_QSPI_DownLoad_Target, false, part.PartStartAddress, part.pData, 0, part.PartSize, done, file.FileSize);
                    if (ret != ATLINKLIB.SUCCESS)
                        return ret;
                }
                done += part.PartSize;
            }
            return ATLINKLIB.SUCCESS;
        }

        #endregion

        #region BLE chip behind the AT-Link

        public bool ATLINK_Connect_BLETarget()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_WB415_Connect(m_LinkHandle)) == ATLINKLIB.SUCCESS;
        }

        public byte ATLINK_DisConnect_BLETarget()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_WB415_DisConnect(m_LinkHandle));
        }

        /// <summary>
        /// state 1 when the BLE chip answers a flash-space query, else 0.
        /// </summary>
        public byte ATLINK_BLE_GetConnectState(out byte state)
        {
            byte space;
            m_mutex.WaitOne();
            // The lock is released directly rather than through Done, so a missing BLE chip is not
            // reported to the failure callback.
            byte ret = ATLINKLIB.ATLINK_BLECHIP_GetFlashSpace(m_LinkHandle, out space);
            m_mutex.ReleaseMutex();
            state = (byte)(ret == ATLINKLIB.SUCCESS ? 1 : 0);
            // SUCCESS is returned in every case; the answer is carried in state.
            return ATLINKLIB.SUCCESS;
        }

        public byte ATLINK_BLE_IsAccessProtected(out int status)
        {
            byte value;
            m_mutex.WaitOne();
            byte ret = Done(ATLINKLIB.ATLINK_BLECHIP_GetProtectStatus(m_LinkHandle, out value));
            // value is copied into status even when the call failed.
            status = value;
            return ret;
        }

        public bool ATLINK_BLE_EnableAccessProtected()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_EnableProtect(m_LinkHandle)) == ATLINKLIB.SUCCESS;
        }

        public bool ATLINK_BLE_DisableAccessProtected()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_DisableProtect(m_LinkHandle)) == ATLINKLIB.SUCCESS;
        }

        public byte ATLINK_BLE_Erase_AllSpace()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_EraseAllFlash(m_LinkHandle));
        }

        public byte ATLINK_BLE_Erase_CodeSpace()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_EraseMainFlash(m_LinkHandle));
        }

        public byte ATLINK_BLE_SectorErase(uint address, int count)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_SectorErase(m_LinkHandle, address, count));
        }

        public byte ATLINK_BLE_BlockErase(uint address, int count)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_BlockErase(m_LinkHandle, address, count));
        }

        public byte ATLINK_BLE_ReadFlash(uint address, ushort length, byte[] buffer)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_ReadFlash(m_LinkHandle, address, length, buffer));
        }

        public byte ATLINK_BLE_WriteFlash(uint address, ushort length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_WriteFlash(m_LinkHandle, address, length, data));
        }

        public byte ATLINK_BLE_ReadRegister(byte address, out byte value)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_ReadReg(m_LinkHandle, address, out value));
        }

        public byte ATLINK_BLE_WriteRegister(byte address, byte value)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_WriteReg(m_LinkHandle, address, value));
        }

        public byte ATLINK_BLE_CheckCRC(out byte value)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_CheckCRC(m_LinkHandle, out value));
        }

        public byte ATLINK_BLECHIP_SelectFlashSpace(byte space)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_SelectFlashSpace(m_LinkHandle, space));
        }

        public byte DownloadBLECRCValue_ATLink(int flag, uint crc)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BLECHIP_SetCRCValue(m_LinkHandle, flag, crc));
        }

        /// <summary>
        /// Erases every BLE flash sector that the files' BLE parts touch, each once.
        /// </summary>
        public byte BLESectorErase(List<FileInfo> files)
        {
            uint sectorSize = (uint)ShareParameter.AT32_WB415_BLE_SECTOR_SIZE;
            SortedSet<uint> sectors = new SortedSet<uint>();
            foreach (FileInfo file in files)
            {
                // Files not flagged for BLE flash are skipped entirely.
                if ((file.FileInMemoPos & ShareParameter.FILE_POS_IN_BLE_FLASH) == 0)
                    continue;
                foreach (HEXFILEPARTINFO part in file.partInfo)
                {
                    // Parts outside the BLE range and empty parts are skipped.
                    if (!IsBLEAddress(part.PartStartAddress) || part.PartSize <= 0)
                        continue;
                    // Walks from the aligned start of the first sector to the sector holding the
                    // part's last byte: start 0x1100, size 0x2000, sector 0x1000 gives 0x1000,
                    // 0x2000 and 0x3000.
                    for (uint a = part.PartStartAddress - part.PartStartAddress % sectorSize; a <= part.PartStartAddress + (uint)part.PartSize - 1; a += sectorSize)
                        sectors.Add(a);
                }
            }
            int done = 0;
            foreach (uint sector in sectors)
            {
                if (m_CancelFlag)
                    return ATLINKLIB.CANCELED;
                // Each sector is erased with its own locked call, one sector at a time.
                byte ret = ATLINK_BLE_SectorErase(sector, 1);
                if (ret != ATLINKLIB.SUCCESS)
                    return ret;
                ShowProgress(sectors.Count, ++done);
            }
            return ATLINKLIB.SUCCESS;
        }

        #endregion

        #region offline projects stored on the AT-Link

        public byte ATLinkGetCodeNumber(out byte count)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetCodeNumber(m_LinkHandle, out count));
        }

        public byte ATLinkSetCodeNumber(byte count)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetCodeNumber(m_LinkHandle, count));
        }

        public byte ATLINKGetDownloadCodeIndex(out byte binType, out byte binPos)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetDownloadCodeIndex(m_LinkHandle, out binType, out binPos));
        }

        public byte ATLINKSetDownloadCodeIndex(byte binType, byte binPos)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetDownloadCodeIndex(m_LinkHandle, binType, binPos));
        }

        public byte ATLINKDeleteOfflineConfIndex(byte binType, byte binPos)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_DeleteOfflineConfIndex(m_LinkHandle, binType, binPos));
        }

        public byte ATLINKBeginOfflineDownloadCode()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_BeginOfflineDownloadCode(m_LinkHandle));
        }

        public byte ATLINKGetOfflineConfigApart(byte codeIndex, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetOfflineConfig_Apart(m_LinkHandle, codeIndex, length, data));
        }

        public byte ATLINKGetOfflineConfigBpart(byte codeIndex, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetOfflineConfig_Bpart(m_LinkHandle, codeIndex, length, data));
        }

        public byte ATLINKGetOfflineConfigCpart(byte codeIndex, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetOfflineConfig_Cpart(m_LinkHandle, codeIndex, length, data));
        }

        public byte ATLINKGetOfflineConfigDpart(byte codeIndex, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetOfflineConfig_Dpart(m_LinkHandle, codeIndex, length, data));
        }

        public byte ATLINKSetOfflineConfigApart(byte codeIndex, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetOfflineConfig_Apart(m_LinkHandle, codeIndex, length, data));
        }

        public byte ATLINKSetOfflineConfigBpart(byte codeIndex, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetOfflineConfig_Bpart(m_LinkHandle, codeIndex, length, data));
        }

        public byte ATLINKSetOfflineConfigCpart(byte codeIndex, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetOfflineConfig_Cpart(m_LinkHandle, codeIndex, length, data));
        }

        public byte ATLINKSetOfflineConfigDpart(byte codeIndex, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetOfflineConfig_Dpart(m_LinkHandle, codeIndex, length, data));
        }

        public byte ATLINKGetOfflineDNState(out byte state)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetOfflineDNState(m_LinkHandle, out state));
        }

        public byte ATLINKGetDownloadTimes(byte binType, byte binPos, byte timesType, out int times)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetDownloadTimes(m_LinkHandle, binType, binPos, timesType, out times));
        }

        public byte ATLINKGetOfflineDownloadType(out byte type)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetOfflineDownloadType(m_LinkHandle, out type));
        }

        public byte ATLINKGetOfflineISPUartBps(out uint bps)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetOfflineISPUartBps(m_LinkHandle, out bps));
        }

        public byte ATLINKSetOfflineISPUartBps(uint bps)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetOfflineISPUartBps(m_LinkHandle, bps));
        }

        public byte ATLINKGetOfflineISPAutoBoot(out byte mode)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetOfflineISPAutoBoot(m_LinkHandle, out mode));
        }

        public byte ATLINKSetOfflineISPAutoBoot(byte mode)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetOfflineISPAutoBoot(m_LinkHandle, mode));
        }

        public byte ATLINKGetMachineBurningState(out byte enable, out byte polarity, out int startPin, out int busyPin)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetMachineBurningState(m_LinkHandle, out enable, out polarity, out startPin, out busyPin));
        }

        public byte ATLINKSetMachineBurningState(byte enable, byte polarity, int startPin, int busyPin)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetMachineBurningState(m_LinkHandle, enable, polarity, startPin, busyPin));
        }

        public byte ATLINKGetProjectOneDownloadFunc(out bool supported)
        {
            byte flag;
            m_mutex.WaitOne();
            byte ret = Done(ATLINKLIB.ATLINK_GetProjectOneDownloadFunc(m_LinkHandle, out flag));
            // supported is true only when the query succeeds and the flag is non-zero.
            supported = ret == ATLINKLIB.SUCCESS && flag != 0;
            return ret;
        }

        public byte ATLINKWriteOPTDataDevice(byte codeIndex, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_WriteOPTData_Device(m_LinkHandle, codeIndex, length, data));
        }

        public byte ATLINKOffWriteOTPDataDevice(byte codeIndex, uint address, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_WriteOTPData_Device(m_LinkHandle, codeIndex, address, length, data));
        }

        public byte ATLINKOffSetOTPLockParametersDevice(byte codeIndex, uint address, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetOTPLockParameters_Device(m_LinkHandle, codeIndex, address, length, data));
        }

        public byte ATLINKOffSetOTPWriteParametersDevice(byte codeIndex, uint address, int length, byte[] data)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_SetOTPWriteParameters_Device(m_LinkHandle, codeIndex, address, length, data));
        }

        /// <summary>
        /// Stores the file's parts back to back as code file.StoreATLinkPosition on the probe;
        /// offset and totalSize place this file in the progress of the whole project.
        /// </summary>
        public byte ATLINKWriteMainDataDevice(FileInfo file, uint offset, uint totalSize)
        {
            // The index is captured by the anonymous method so the adapted call matches
            // BlockTransfer.
            byte codeIndex = file.StoreATLinkPosition;
            BlockTransfer write = delegate (IntPtr handle, uint address, int length, byte[] data)
            {
                return ATLINKLIB.ATLINK_WriteMainData_Device(handle, codeIndex, address, length, data);
            };
            // stored is the offset inside the stored code, so parts are packed back to back: sizes
            // 100 and 50 put the second part at 100. Progress is offset + stored out of totalSize.
            uint stored = 0;
            foreach (HEXFILEPARTINFO part in file.partInfo)
            {
                byte ret = TransferBlocks(write, false, stored, part.pData, 0, part.PartSize, (int)(offset + stored), (int)totalSize);
                if (ret != ATLINKLIB.SUCCESS)
                    return ret;
                stored += (uint)part.PartSize;
            }
            return ATLINKLIB.SUCCESS;
        }

        /// <summary>
        /// The checksum is the byte sum of the parts; a file opened from a project file carries
        /// only the parts' sums.
        /// </summary>
        public byte ATLINKVerifyMainDataDevice(FileInfo file)
        {
            uint sum = 0;
            // The sum is a uint, so it wraps past 2^32.
            foreach (HEXFILEPARTINFO part in file.partInfo)
                sum += (uint)part.PartChecksum;
            m_mutex.WaitOne();
            // Sends the code index, the file size and the summed checksum in one call.
            return Done(ATLINKLIB.ATLINK_VerifyMainData_Device(m_LinkHandle, file.StoreATLinkPosition, file.FileSize, sum));
        }

        #endregion

        #region probe firmware update

        public byte ATLINKEnterFWUpdateMode(out byte ready)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_EnterFWUpdateMode(m_LinkHandle, out ready));
        }

        public byte ATLINKFWUpdateBegin()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_FWUpdateBegin(m_LinkHandle));
        }

        /// <summary>
        /// Sends the whole image to address; progress runs from progressOffset (what the LCD
        /// update already sent) towards totalLength.
        /// </summary>
        public byte ATLINKFWUpdate(uint address, int length, byte[] data, int totalLength, int progressOffset)
        {
            m_mutex.WaitOne();
            // The code range is set first, and a failure there sends no data.
            byte ret = Done(ATLINKLIB.ATLINK_FWUpdateSetCodeRange(m_LinkHandle, address, length));
            if (ret != ATLINKLIB.SUCCESS)
                return ret;
            // The image goes to address in 4 KB pieces, and progressOffset is added so the bar
            // continues from where the LCD update stopped.
            return TransferBlocks(ATLINKLIB.ATLINK_FWUpdate, false, address, data, 0, length, progressOffset, totalLength);
        }

        public byte ATLINKFWUpdateEnd(byte flag)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_FWUpdateEnd(m_LinkHandle, flag));
        }

        public byte ATLINKFWUpdateVerify(uint checksum)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_FWUpdateVerify(m_LinkHandle, checksum));
        }

        public byte ATLINKFWRun()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_FWRun(m_LinkHandle));
        }

        public byte ATLINKGetLCDFWVersion(int length, byte[] version)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_GetLCDFWVersion(m_LinkHandle, length, version));
        }

        public byte ATLINKEnterLCDFWUpdateMode()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_EnterLCDFWUpdateMode(m_LinkHandle));
        }

        public byte ATLINKLCDFWUpdateBegin(bool encrypted)
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_LCDFWUpdateBegin(m_LinkHandle, encrypted));
        }

        /// <summary>
        /// Sends the LCD image; progress (bytes sent) is the offset for the following ATLINKFWUpdate.
        /// </summary>
        public byte ATLINKLCDFWUpdate(int length, byte[] data, int totalLength, out int progress)
        {
            // progress stays 0 unless the full image was sent.
            progress = 0;
            m_mutex.WaitOne();
            byte ret = Done(ATLINKLIB.ATLINK_LCDFWUpdateSetCodeSize(m_LinkHandle, length));
            if (ret != ATLINKLIB.SUCCESS)
                return ret;
            // The LCD call takes no address, so the address TransferBlocks computes is dropped.
            // This works because TransferBlocks sends the pieces in ascending order.
            BlockTransfer write = delegate (IntPtr handle, uint address, int n, byte[] block)
            {
                return ATLINKLIB.ATLINK_LCDFWUpdate(handle, n, block);
            };
            // Progress starts at 0; for example, a 20000-byte LCD image out of 120000 runs from 0
            // to 16, and the main update then continues from 20000.
            ret = TransferBlocks(write, false, 0, data, 0, length, 0, totalLength);
            if (ret == ATLINKLIB.SUCCESS)
                progress = length;
            return ret;
        }

        public byte ATLINKLCDFWUpdateEnd()
        {
            m_mutex.WaitOne();
            return Done(ATLINKLIB.ATLINK_LCDFWUpdateEnd(m_LinkHandle));
        }

        #endregion
    }
}
