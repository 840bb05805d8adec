/*
 * The tests drive the main window's handlers and its download, erase and CRC dialogs by reflection
 * through Ui, then check the target's memory through the window's own link object. A typical test
 * connects, seeds memory with Write, lists hex files with Files, and runs a dialog on the UI
 * thread. It then waits on the dialog's download flag or on a log message. The constructor
 * snapshots the writable ShareParameter statics with the listed name prefixes, plus config.xml,
 * and Dispose puts both back. Ui.Answer tells Ui which dialogs to leave open; each helper that
 * sets it clears it again when it closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// Programming, erasing, reading back, verifying and CRC checks through the main window's own
    /// handlers and dialogs, against the AT-Link stand-in.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Start of the main flash; the sector arithmetic below treats sectors of the default
        /// series as 2048 bytes.
        /// </summary>
        private const uint Flash = 0x08000000;

        /// <summary>
        /// Maps each saved static field to the value it held before the test.
        /// </summary>
        private readonly Dictionary<FieldInfo, object> m_Saved;
        private readonly string m_Config;

        /// <summary>The dialogs save their settings; each test leaves them as it found them.</summary>
        public ProgramTests()
        {
            // Every helper below reaches into this running main window, so nothing can work
            // without it.
            Assert.NotNull(Ui.Main);
            // Consts and readonly fields are skipped, since they cannot be written back in
            // Dispose; the prefixes cover download, hands-free, CRC and bank-3 settings, so Bank3
            // below needs no cleanup of its own.
            m_Saved = typeof(ShareParameter).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => !f.IsInitOnly && !f.IsLiteral && new[] { "Download", "ButtomFree", "FileCRC", "FlashCRC", "Bank3" }.Any(f.Name.StartsWith))
                .ToDictionary(f => f, f => f.GetValue(null));
            // Read as text from the working directory so Dispose can restore it byte for byte; if
            // the file is missing, the test fails here before doing anything.
            m_Config = File.ReadAllText("config.xml");
        }

        public void Dispose()
        {
            foreach (KeyValuePair<FieldInfo, object> saved in m_Saved)
                saved.Key.SetValue(null, saved.Value);
            File.WriteAllText("config.xml", m_Config);
        }

        private static DownLoadForm Dlf
        {
            // The main window's own download dialog instance, read from its private field by name.
            get { return (DownLoadForm)Ui.Field(Ui.Main, "dlf"); }
        }

        private static CLinkInterface Link
        {
            // The window's connection to the target; the tests use it to seed and check memory
            // without going through the dialogs.
            get { return (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface"); }
        }

        private static T C<T>(object form, string name)
        {
            // Fetches a private control or field of a form by name; a wrong name or type fails at
            // the cast.
            return (T)Ui.Field(form, name);
        }

        private static byte[] Bytes(int size, int seed)
        {
            // Byte i is (i * seed + 7) truncated to 8 bits, so seed 3 gives 07, 0A, 0D and so on.
            // Different seeds give contents that cannot be mistaken for one another.
            return Enumerable.Range(0, size).Select(i => (byte)(i * seed + 7)).ToArray();
        }

        /// <summary>
        /// Adds a file to the list as Add does, on the UI thread (from another thread the list's
        /// repaint races the UI thread's under Mono).
        /// </summary>
        private static void List(string path)
        {
            int count = ShareParameter.listFileInfo.Count;
            Ui.Call("AddFileToTableAndList", new FileInfo { FilePath = path, LoadFileType = Path.GetFileName(path) });
            // The count check proves that the handler really added the entry.
            Assert.Equal(count + 1, ShareParameter.listFileInfo.Count);
        }

        /// <summary>Lists hex files (address, data) in the main window.</summary>
        private static void Files(params object[] addressData)
        {
            // Clearing first makes these files the only ones that are programmed.
            ShareParameter.listFileInfo.Clear();
            // Arguments come in pairs: a boxed uint address, then a byte array. An int literal
            // would fail the cast, which is why callers write 0x08001000u.
            for (int i = 0; i < addressData.Length; i += 2)
                List(Ui.HexFile("f" + i + ".hex", (uint)addressData[i], (byte[])addressData[i + 1]));
        }

        private static byte[] Read(uint address, int size)
        {
            byte[] data = new byte[size];
            // A nonzero result from ReadMemory means the read failed and fails the test.
            Assert.Equal(0, Link.ReadMemory(address, size, data, 0, size, ShareParameter.AT32DeviceSerial));
            return data;
        }

        private static void Write(uint address, byte[] data)
        {
            // The sector holding address is erased first so the write lands on erased bytes.
            Assert.Equal(0, Link.SectorErase(address));
            // WriteTargetFlash is private and is reached by name; it returns a byte, and 0 means
            // success.
            Assert.Equal((byte)0, Ui.CallOn(Link, "WriteTargetFlash", address, data, data.Length, 0, data.Length));
        }

        /// <summary>Connects to a target of the default series, whatever an earlier test left attached.</summary>
        private static void Connect()
        {
            // Passing null selects the default series.
            Ui.Reconnect(null);
        }

        /// <summary>Opens the download dialog as the Download button does; Ui leaves it open.</summary>
        private static DownLoadForm OpenDownload()
        {
            DownLoadForm dlf = Dlf;
            // Returning None for this dialog keeps Ui from closing it; null leaves every other
            // form to Ui's usual handling.
            Ui.Answer = (form, text) => form == dlf ? DialogResult.None : (DialogResult?)null;
            Exception error = null;
            // BeginInvoke queues the click without waiting for it, leaving the test thread free to
            // poll for the dialog while the handler runs.
            Ui.Main.BeginInvoke(new MethodInvoker(() =>
            {
                try
                {
                    Ui.CallOn(Ui.Main, "programeToolStripMenuItem_Click", null, EventArgs.Empty);
                }
                catch (Exception e)
                {
                    // An exception thrown on the UI thread would not reach the test, so it is
                    // caught here and rethrown below.
                    error = e;
                }
            }));
            // The handle must exist before the form's Invoke can be used, so the wait covers both
            // conditions.
            Ui.WaitUntil(() => (dlf.Visible && dlf.IsHandleCreated) || error != null);
            if (error != null)
                throw error;
            return dlf;
        }

        private static void Start(DownLoadForm dlf, Action<DownLoadForm> setUp)
        {
            // Control changes and the click both run on the UI thread. Start returns once the
            // click handler returns, but the download may still be running, so callers wait on
            // m_DownloadFlag.
            dlf.Invoke(new MethodInvoker(() =>
            {
                setUp(dlf);
                Ui.CallOn(dlf, "btn_Start_Click", null, EventArgs.Empty);
            }));
        }

        private static void Cancel(DownLoadForm dlf)
        {
            dlf.Invoke(new MethodInvoker(() => Ui.CallOn(dlf, "btn_Cancel_Click", null, EventArgs.Empty)));
            // The flag clears once the running download has stopped.
            Ui.WaitUntil(() => !dlf.m_DownloadFlag);
        }

        private static void CloseDownload(DownLoadForm dlf)
        {
            // In hands-free mode a download can still be running here, so it is cancelled before
            // the dialog is closed.
            if (dlf.m_DownloadFlag)
                Cancel(dlf);
            if (dlf.Visible)
                dlf.Invoke(new MethodInvoker(() => Ui.CallOn(dlf, "button_close_Click", null, EventArgs.Empty)));
            Ui.WaitUntil(() => !dlf.Visible);
            // Clearing Answer stops later dialogs from being kept open by this rule.
            Ui.Answer = null;
        }

        /// <summary>
        /// Opens the download dialog and, for each run, sets its controls, presses Start and waits
        /// for the run to end; then closes the dialog.
        /// </summary>
        private static void Download(params Action<DownLoadForm>[] runs)
        {
            DownLoadForm dlf = OpenDownload();
            try
            {
                // The runs share one opening of the dialog and run strictly one after another.
                // Waiting for the flag keeps the next run's settings from being changed during a
                // run.
                foreach (Action<DownLoadForm> run in runs)
                {
                    Start(dlf, run);
                    Ui.WaitUntil(() => !dlf.m_DownloadFlag);
                }
            }
            finally
            {
                // Closing in finally means a failed assertion inside a run still leaves the dialog
                // closed for the next test.
                CloseDownload(dlf);
            }
        }

        private static void Options(DownLoadForm dlf, int erase, bool verify)
        {
            // Index 0 is the mass-erase option and index 1 the sector erase, as the tests below
            // use them. Every optional step is turned off, so each test switches on only what it
            // checks.
            C<ComboBox>(dlf, "comboBox_EraseOptions").SelectedIndex = erase;
            C<CheckBox>(dlf, "cbox_verification").Checked = verify;
            C<CheckBox>(dlf, "cbox_writeSN").Checked = false;
            C<CheckBox>(dlf, "cbox_EnableFAP").Checked = false;
            C<CheckBox>(dlf, "checkBoxDisableFAP").Checked = false;
            C<CheckBox>(dlf, "checkBox_run").Checked = false;
            C<CheckBox>(dlf, "checkBox_BottomFree").Checked = false;
            C<CheckBox>(dlf, "cbox_writeUserSystemData").Checked = false;
        }

        [Fact]
        public void ProgramsFilesWithSectorEraseVerifyAndSerialNumber()
        {
            Connect();
            byte[] a = Bytes(0x300, 13), b = Bytes(0x900, 3), other = Bytes(0x100, 5);
            // This sector lies outside both files; sector erase must leave it untouched.
            Write(0x08008000, other);
            Files(0x08001000u, a, 0x08004000u, b);
            Ui.ClearLog();
            Download(dlf =>
            {
                Options(dlf, 1, true);
                // The serial-number settings are address 08010000, start value 12345678 and step
                // 2.
                C<CheckBox>(dlf, "cbox_writeSN").Checked = true;
                C<TextBox>(dlf, "textBox_SNAddr").Text = "08010000";
                C<TextBox>(dlf, "textBox_SNNum").Text = "12345678";
                C<TextBox>(dlf, "textBox_SNStep").Text = "00000002";
            });
            Assert.Equal(a, Read(0x08001000, a.Length));
            Assert.Equal(b, Read(0x08004000, b.Length));
            Assert.Equal(other, Read(0x08008000, other.Length));
            // The serial number is written little-endian: 0x12345678 becomes 78 56 34 12.
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, Read(0x08010000, 4));
            // Splitting on the message and subtracting one counts its occurrences; two listed
            // files give two verification successes.
            Assert.Equal(2, Ui.Log.Split(new[] { CInfoStringName.GetInfoString("Verification_OK_Info") }, StringSplitOptions.None).Length - 1);

            // The dialog opens with the next serial number, as it was saved.
            Download(dlf => Assert.Equal("1234567A", C<TextBox>(dlf, "textBox_SNNum").Text));
            // The second run writes 12345678 + 2 = 1234567A, and the saved last number then
            // advances by another step to 1234567C.
            Assert.Equal(new byte[] { 0x7A, 0x56, 0x34, 0x12 }, Read(0x08010000, 4));
            Assert.Equal(0x1234567C, ShareParameter.DownloadSNLastNum);
        }

        [Fact]
        public void MassEraseOptionErasesTheRestOfTheFlash()
        {
            Connect();
            byte[] a = Bytes(0x200, 11);
            // Data outside the file's sector that only a mass erase would clear.
            Write(0x08008000, Bytes(0x100, 5));
            Files(0x08001000u, a);
            Download(dlf => Options(dlf, 0, false));
            Assert.Equal(a, Read(0x08001000, a.Length));
            Assert.All(Read(0x08008000, 0x100), b => Assert.Equal(0xFF, b));
        }

        [Fact]
        public void WritesTheUserSystemDataOfAFile()
        {
            Connect();
            // There are 24 option values, all 0xFF except the three set below.
            byte[] values = Enumerable.Repeat((byte)0xFF, 24).ToArray();
            values[0] = 0xA5;
            values[2] = 0x12;
            values[3] = 0x34;
            // A folder whose path is longer than the download dialog's path box.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Environment.CurrentDirectory, "option bytes kept for the production line")).FullName, "usd.bin");
            // Each value is followed by its bitwise complement, for example A5 5A and 12 ED, so
            // the file is 48 bytes, while the read-back below yields only the 24 values.
            File.WriteAllBytes(path, values.SelectMany(v => new[] { v, (byte)~v }).ToArray());
            string saved = ShareParameter.DownloadUserSystemDataFilePath;
            Files(0x08001000u, Bytes(0x100, 3));
            try
            {
                ShareParameter.DownloadUserSystemDataFilePath = path;
                Download(dlf =>
                {
                    Options(dlf, 1, false);
                    C<CheckBox>(dlf, "cbox_writeUserSystemData").Checked = true;
                    // Even on this long folder path, the box must still end in the file name after
                    // the mouse-leave handler has run.
                    Ui.CallOn(dlf, "txt_UserSystemDataFile_MouseLeave", null, EventArgs.Empty);
                    Assert.EndsWith("usd.bin", C<TextBox>(dlf, "txt_UserSystemDataFile").Text);
                });
            }
            finally
            {
                ShareParameter.DownloadUserSystemDataFilePath = saved;
            }
            byte[] data = new byte[24];
            Assert.True(Link.ReadUserSystemData(ShareParameter.AT32DeviceSerial, data));
            Assert.Equal(values, data);
        }

        [Fact]
        public void AccessProtectionIsEnabledAtTheChosenLevelAndLiftedBeforeTheNextDownload()
        {
            try
            {
                // Reconnects to a specific series; finally returns to the default so later tests
                // do not start on it.
                Ui.Reconnect("AT32F415");
                byte[] a = Bytes(0x100, 9);
                Files(0x08001000u, a);
                int level = -1;
                Download(dlf =>
                {
                    Options(dlf, 1, false);
                    C<CheckBox>(dlf, "cbox_EnableFAP").Checked = true;
                    // Level index 1 reads back from the target as level 2.
                    C<ComboBox>(dlf, "comboBox_FAPLevel").SelectedIndex = 1;
                }, dlf =>
                {
                    Assert.Equal(0, Link.IsAccessProtected(out level, ShareParameter.AT32DeviceSerial));
                    Assert.Equal(2, level);
                    // The second run lifts protection while programming and verifying the same
                    // file; afterwards the level is 0 and the file's bytes read back.
                    Options(dlf, 1, true);
                    C<CheckBox>(dlf, "checkBoxDisableFAP").Checked = true;
                });
                Assert.Equal(0, Link.IsAccessProtected(out level, ShareParameter.AT32DeviceSerial));
                Assert.Equal(0, level);
                Assert.Equal(a, Read(0x08001000, a.Length));
            }
            finally
            {
                Ui.Reconnect(null);
            }
        }

        [Fact]
        public void SlibIsEnabledWithAPasswordAndDisabledOnlyWithIt()
        {
            Connect();
            byte[] code = Bytes(0x1000, 7);
            Files(0x08001000u, code);
            byte state, position;
            ushort remain, start, dataStart, end;
            DownLoadForm dlf = OpenDownload();
            try
            {
                Start(dlf, d =>
                {
                    Options(d, 1, false);
                    C<CheckBox>(d, "checkBox_EnableSlib").Checked = true;
                    C<TextBox>(d, "textBox_SlibPassword_Enable").Text = "12345678";
                    // The indexes read back as start sector 2 and end sector 3. Those are the two
                    // 2048-byte sectors that hold the 0x1000 bytes at 0x08001000.
                    C<ComboBox>(d, "comboBox_StartSector").SelectedIndex = 0;
                    ComboBox data = C<ComboBox>(d, "comboBox_StartDataSector");
                    data.SelectedIndex = data.Items.Count - 1;
                    C<ComboBox>(d, "comboBox_EndSector").SelectedIndex = 1;
                });
                Ui.WaitUntil(() => !dlf.m_DownloadFlag);
                Assert.Equal(0, Link.GetTargetSlibState(ShareParameter.AT32DeviceSerial, out state, out remain, out start, out dataStart, out end, out position));
                Assert.Equal(new[] { 1, 2, 3 }, new int[] { state, start, end });
                byte[] hidden = new byte[0x100];
                // The protected range must not be readable while the feature is on, so a nonzero
                // result is expected.
                Assert.NotEqual(0, Link.ReadMemory(0x08001000, hidden.Length, hidden, 0, hidden.Length, ShareParameter.AT32DeviceSerial));

                // The dialog's own Disable button with a wrong password costs one try.
                string failed = CInfoStringName.GetInfoString("Disable_Slib_failed_Info");
                dlf.Invoke(new MethodInvoker(() =>
                {
                    C<TextBox>(dlf, "textBox_SlibPassword_Disable").Text = "87654321";
                    Ui.CallOn(dlf, "button_DisableSlib_Click", null, EventArgs.Empty);
                }));
                // The failure text appearing and the button being enabled again together mark the
                // end of the disable attempt.
                Ui.WaitUntil(() => C<Label>(dlf, "label_OperationInfo").Text == failed && C<Button>(dlf, "button_DisableSlib").Enabled);
                Assert.Equal(0, Link.GetTargetSlibState(ShareParameter.AT32DeviceSerial, out state, out remain, out start, out dataStart, out end, out position));
                // The feature is still on, and the remaining tries read 254 after the one wrong
                // password.
                Assert.Equal(new[] { 1, 254 }, new int[] { state, remain });

                Start(dlf, d =>
                {
                    Options(d, 1, false);
                    C<CheckBox>(d, "checkBox_EnableSlib").Checked = false;
                    // This time it is disabled during a download with the right password;
                    // afterwards the state is 0 and the code reads back.
                    C<CheckBox>(d, "checkBox_DisableSlib").Checked = true;
                    C<TextBox>(d, "textBox_SlibPassword_Disable").Text = "12345678";
                });
                Ui.WaitUntil(() => !dlf.m_DownloadFlag);
            }
            finally
            {
                CloseDownload(dlf);
            }
            Assert.Equal(0, Link.GetTargetSlibState(ShareParameter.AT32DeviceSerial, out state, out remain, out start, out dataStart, out end, out position));
            Assert.Equal(0, state);
            Assert.Equal(code, Read(0x08001000, code.Length));
        }

        [Fact]
        public void HandsFreeModeProgramsUntilCancelled()
        {
            Connect();
            byte[] a = Bytes(0x100, 17);
            Files(0x08001000u, a);
            DownLoadForm dlf = OpenDownload();
            try
            {
                Start(dlf, d =>
                {
                    Options(d, 1, true);
                    // Hands-free mode keeps the download running from one device to the next.
                    C<CheckBox>(d, "checkBox_BottomFree").Checked = true;
                });
                string change = CInfoStringName.GetInfoString("Change_Device_Info");
                // The prompt to change the device appears once the first device is done, while the
                // download flag is still set.
                Ui.WaitUntil(() => C<Label>(dlf, "label_OperationInfo").Text == change);
                Assert.True(dlf.m_DownloadFlag);
                Assert.Equal(a, Read(0x08001000, a.Length));
                Cancel(dlf);
            }
            finally
            {
                CloseDownload(dlf);
            }
            // Cancelling must leave its own message in the log.
            Ui.WaitForLog("ATLink_Operation_Cancel_Info");
        }

        /// <summary>
        /// Each row breaks one serial-number field, and key names the message expected. 0801000G is
        /// not hex, 08010002 is not 4-byte aligned, 08001010 falls inside the listed file's 0x100
        /// bytes at 0x08001000, and 08100000 lies past the end of the flash.
        /// </summary>
        [Theory]
        [InlineData("", "00000001", "00000001", "Isnot_Empty_Info")]
        [InlineData("0801000G", "00000001", "00000001", "Input_HEX_Error_Info")]
        [InlineData("08010002", "00000001", "00000001", "Input_4BytesAligned_Error_Info")]
        [InlineData("08010000", "XYZ", "00000001", "Input_HEX_Error_Info")]
        [InlineData("08010000", "00000001", "", "Isnot_Empty_Info")]
        [InlineData("08001010", "00000001", "00000001", "SN_Addr_Invalid_Info")]
        [InlineData("08100000", "00000001", "00000001", "SN_Addr_Invalid_Info")]
        public void TheSerialNumberSettingsAreChecked(string address, string value, string step, string key)
        {
            Connect();
            Files(0x08001000u, Bytes(0x100, 3));
            byte[] before = Read(0x08010000, 4);
            Ui.ClearLog();
            Download(dlf =>
            {
                Options(dlf, 1, false);
                C<CheckBox>(dlf, "cbox_writeSN").Checked = true;
                C<TextBox>(dlf, "textBox_SNAddr").Text = address;
                C<TextBox>(dlf, "textBox_SNNum").Text = value;
                C<TextBox>(dlf, "textBox_SNStep").Text = step;
            });
            string text = CInfoStringName.GetInfoString(key);
            // The UI thread can append to Messages while this runs, hence the lock.
            lock (Ui.Messages)
                Assert.Contains(Ui.Messages, m => m.Contains(text));
            // A refused setting must leave the serial-number address unwritten.
            Assert.Equal(before, Read(0x08010000, 4));
        }

        [Fact]
        public void TheMacIsCheckedAndWrittenToTheBleChip()
        {
            try
            {
                Ui.Reconnect("AT32WB415");
                Files(0x08001000u, Bytes(0x100, 3));
                // Builds a run that writes the MAC bytes 11, 22, …, 66 (i * 0x11) to the given
                // address.
                Func<string, Action<DownLoadForm>> mac = address => dlf =>
                {
                    Options(dlf, 1, false);
                    C<CheckBox>(dlf, "cbox_writeMac").Checked = true;
                    C<TextBox>(dlf, "textBox_MacAddr").Text = address;
                    for (int i = 1; i <= 6; i++)
                        C<TextBox>(dlf, "textBox_Mac" + i).Text = (i * 0x11).ToString("X2");
                };
                Ui.ClearLog();
                // 00001002 is unaligned and 00030000 is refused as an invalid address; only
                // 00001000 is written.
                Download(mac("00001002"), mac("00030000"), mac("00001000"));
                lock (Ui.Messages)
                {
                    Assert.Contains(Ui.Messages, m => m.Contains(CInfoStringName.GetInfoString("Input_4BytesAligned_Error_Info")));
                    Assert.Contains(CInfoStringName.GetInfoString("Mac_Addr_Invalid_Info"), Ui.Messages);
                }
                byte[] written = new byte[8];
                Assert.Equal(0, Link.ATLINK_BLE_ReadFlash(0x1000, 8, written));
                // The six bytes land in reverse order, 66 down to 11, and the two bytes after them
                // stay FF.
                Assert.Equal(new byte[] { 0x66, 0x55, 0x44, 0x33, 0x22, 0x11, 0xFF, 0xFF }, written);
            }
            finally
            {
                Ui.Reconnect(null);
            }
        }

        [Fact]
        public void AFileOutsideTheFlashIsRefused()
        {
            Connect();
            Files(0x08001000u, Bytes(0x100, 3));
            // Known data is written first, so the test can show that the refused download changed
            // nothing.
            Write(0x08001000, Bytes(0x100, 1));
            byte[] before = Read(0x08001000, 0x100);
            // The listed file is read again at Start; it now lies past the end of the flash.
            File.Copy(Ui.HexFile("far.hex", 0x08100000, Bytes(0x100, 3)), ShareParameter.listFileInfo[0].FilePath, true);
            Ui.ClearLog();
            Download(dlf => Options(dlf, 1, false));
            string text = CInfoStringName.GetInfoString("MultiFile_AddrRange_Flash_Error_Info");
            lock (Ui.Messages)
                Assert.Contains(Ui.Messages, m => m.Contains(text));
            Assert.Equal(before, Read(0x08001000, 0x100));
        }

        [Fact]
        public void AnEncryptedFileIsProgrammedAndVerifiedWithTheProbeKey()
        {
            Connect();
            Write(0x08001000, Bytes(0x100, 1));
            byte[] plain = Bytes(0x100, 4), encrypted = null;
            // The plain bytes are encrypted with the same 24-character key that the third run
            // supplies.
            Encryption.ByteDataEncryption(plain.Length, "AB12CD34EF56000000000001", plain, ref encrypted);
            ShareParameter.listFileInfo.Clear();
            List(Ui.HexFile("enc.henc", 0x08001000, encrypted));
            Func<string, Action<DownLoadForm>> withKey = key => dlf =>
            {
                Options(dlf, 1, true);
                C<TextBox>(dlf, "textBox_KeyForVerify").Text = key;
            };
            Ui.ClearLog();
            // The short key is expected to draw the key error, the wrong key the single
            // verification failure, and the right key the success and the plain bytes on the
            // target.
            Download(withKey("abc"), withKey("WRONGKEY01"), withKey("AB12CD34EF56000000000001"));
            Assert.Equal(plain, Read(0x08001000, plain.Length));
            lock (Ui.Messages)
            {
                Assert.Contains(CInfoStringName.GetInfoString("Encryption_Key_Error_Info"), Ui.Messages);
                Assert.Single(Ui.Messages, m => m.Contains(CInfoStringName.GetInfoString("Verification_Failed_Info")));
            }
            Assert.Contains(CInfoStringName.GetInfoString("Verification_OK_Info"), Ui.Log);
        }

        // ---- erase from the Target menu ----

        private static void Bank3()
        {
            // The shared bank-3 settings and the link's own setup must agree; 16 << 20 is 16 MB,
            // matching Bank3Size.
            ShareParameter.Bank3En = "true";
            ShareParameter.Bank3Size = "16MB";
            ShareParameter.Bank3TypeName = "Type 1";
            ShareParameter.Bank3Type = 1;
            ShareParameter.Bank3FLASHDA = "0";
            ShareParameter.Bank3Remap = 0;
            Link.EnableBank3Function(0, 1, 16 << 20, 0);
        }

        [Fact]
        public void FlashAndSpimEraseFromTheTargetMenuEraseTheirOwnMemory()
        {
            Connect();
            Bank3();
            Write(0x08002000, Bytes(0x100, 5));
            // The second write goes to the bank-3 range, which is only writable after Bank3 has
            // enabled it.
            Write(0x08401000, Bytes(0x100, 7));
            Ui.ClearLog();
            Ui.Call("flashEraseToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.WaitForLog("Flash_Erase_Info");
            Assert.All(Read(0x08002000, 0x100), b => Assert.Equal(0xFF, b));
            // Flash erase must leave the bank-3 data untouched; only the external erase below
            // clears it.
            Assert.Equal(Bytes(0x100, 7), Read(0x08401000, 0x100));

            Ui.Call("extFlashEraseToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.WaitForLog("ExtFlash_Erase_Info");
            Assert.All(Read(0x08401000, 0x100), b => Assert.Equal(0xFF, b));
        }

        [Fact]
        public void SystemMemoryEraseErasesTheSystemMemoryOfAnApModeTarget()
        {
            try
            {
                Ui.Reconnect("AT32F415");
                // Puts the target into AP mode for this test; a nonzero result fails here.
                Assert.Equal(0, Link.SetSysAPMode_Target(0xA35F6D24));
                Write(ShareParameter.ATCHIP_OTP3_ADDRESS, Bytes(0x100, 5));
                Ui.ClearLog();
                Ui.Call("SysMemoEraseToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("SysMemo_Erase_Info");
                Assert.All(Read(ShareParameter.ATCHIP_OTP3_ADDRESS, 0x100), b => Assert.Equal(0xFF, b));
            }
            finally
            {
                Ui.Reconnect(null);
            }
        }

        /// <summary>Runs a main-window handler that shows a modal T, which is left open, and returns T.</summary>
        private static T Open<T>(string handler) where T : Form
        {
            // Only forms of type T are kept open; every other form gets Ui's usual handling.
            Ui.Answer = (form, text) => form is T ? DialogResult.None : (DialogResult?)null;
            Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, handler, null, EventArgs.Empty)));
            T dialog = null;
            Ui.WaitUntil(() =>
            {
                try
                {
                    // Enumerating OpenForms while the UI thread opens or closes a form can throw
                    // InvalidOperationException; the poll ignores it and tries again.
                    dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.IsHandleCreated);
                }
                catch (InvalidOperationException)
                {
                }
                return dialog != null;
            });
            return dialog;
        }

        private static void Close(Form dialog)
        {
            // Close must run on the form's UI thread, so it is invoked there.
            dialog.Invoke(new MethodInvoker(dialog.Close));
            Ui.WaitUntil(() => !dialog.Visible);
            Ui.Answer = null;
        }

        /// <summary>Checks the listed units at these addresses in the erase dialog and erases them.</summary>
        private static void EraseInDialog(string handler, params uint[] addresses)
        {
            SectorBlockEraseForm form = Open<SectorBlockEraseForm>(handler);
            try
            {
                Ui.ClearLog();
                form.Invoke(new MethodInvoker(() =>
                {
                    // Each item's Tag holds its start address as a uint; exactly the given
                    // addresses end up checked and all others unchecked.
                    foreach (ListViewItem item in C<ListView>(form, "listView_Sectors").Items)
                        item.Checked = addresses.Contains((uint)item.Tag);
                    Ui.CallOn(form, "button_Erase_Click", null, EventArgs.Empty);
                }));
                Ui.WaitForLog("Sector_Erase_Finished_Info");
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void SectorEraseThroughTheMenuErasesTheCheckedFlashSectorAndSpimPage()
        {
            Connect();
            Bank3();
            // Two 2048-byte flash sectors are written separately, so erasing one must leave the
            // other intact.
            byte[] data = Bytes(2 * 2048, 7);
            Write(Flash, data.Take(2048).ToArray());
            Write(Flash + 2048, data.Skip(2048).ToArray());
            Write(0x08400000, Bytes(0x100, 3));
            Write(0x08401000, Bytes(0x100, 5));
            // The flash sector at Flash and the bank-3 unit at 0x08400000 are checked; their
            // neighbours at Flash + 2048 and 0x08401000 must survive.
            EraseInDialog("setcorEraseToolStripMenuItem_Click", Flash, 0x08400000u);
            Assert.All(Read(Flash, 2048), b => Assert.Equal(0xFF, b));
            Assert.Equal(data.Skip(2048).ToArray(), Read(Flash + 2048, 2048));
            Assert.All(Read(0x08400000, 0x100), b => Assert.Equal(0xFF, b));
            Assert.Equal(Bytes(0x100, 5), Read(0x08401000, 0x100));
        }

        [Fact]
        public void BlockEraseThroughTheMenuErasesTheCheckedBlock()
        {
            try
            {
                Ui.Reconnect("AT32F437");
                Write(Flash + 0x0F000, Bytes(0x100, 5));
                Write(Flash + 0x10000, Bytes(0x100, 7));
                // Only the block starting at Flash + 0x10000 is checked; the data just below it at
                // 0x0F000 must survive.
                EraseInDialog("blockEraseToolStripMenuItem_Click", Flash + 0x10000);
                Assert.Equal(Bytes(0x100, 5), Read(Flash + 0x0F000, 0x100));
                Assert.All(Read(Flash + 0x10000, 0x100), b => Assert.Equal(0xFF, b));
            }
            finally
            {
                Ui.Reconnect(null);
            }
        }

        // ---- read, verify and CRC of a listed file ----

        private static void Select(int index)
        {
            Ui.Invoke(() =>
            {
                ListView list = Ui.Control<ListView>("listView_MultiFileList");
                // Leaves exactly one item selected, the one that the file handlers act on.
                foreach (ListViewItem item in list.Items)
                    item.Selected = item.Index == index;
            });
        }

        [Fact]
        public void ReadOfAListedFileShowsItsRangeInTheMemoryGrid()
        {
            Connect();
            byte[] a = Bytes(0x40, 3), b = Bytes(0x20, 5);
            Files(0x08001000u, a, 0x08002000u, b);
            // Only the second file's range is written, and that file is the one selected below.
            Write(0x08002000, b);
            Select(1);
            Ui.Invoke(() => Ui.Control<ComboBox>("cbox_datawidth").SelectedIndex = 0);
            Ui.ClearLog();
            Ui.Call("readMemoryOfFileSizeToolStripMenuItem_Click", null, EventArgs.Empty);
            byte[] shown = null;
            Ui.WaitUntil(() =>
            {
                Ui.Invoke(() =>
                {
                    System.Data.DataTable table = Ui.Control<DataGridView>("dataGridView_memo1").DataSource as System.Data.DataTable;
                    // Each row carries 16 byte columns after column 0, shown as hex text. The 0x20
                    // bytes of b fill two rows, and polling continues until exactly that many
                    // bytes are shown.
                    shown = table == null ? null : table.Rows.Cast<System.Data.DataRow>().SelectMany(r => Enumerable.Range(1, 16).Select(c => Convert.ToByte((string)r[c], 16))).ToArray();
                });
                return shown != null && shown.Length == b.Length;
            });
            Assert.Equal(b, shown);
        }

        [Fact]
        public void VerifyOfAListedFilePassesThenFailsAfterTheTargetChanges()
        {
            Connect();
            byte[] a = Bytes(0x100, 3);
            Files(0x08001000u, a);
            Write(0x08001000, a);
            Select(0);
            Ui.ClearLog();
            Ui.Call("VerifyMemoryOfFileSizeToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.WaitForLog("Memory_ReadCheck_Success_Info");

            // Flipping the byte at offset 0x80 makes the error name 0x08001000 + 0x80 =
            // 0x08001080.
            a[0x80] ^= 0xFF;
            Write(0x08001000, a);
            Ui.Call("VerifyMemoryOfFileSizeToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.WaitForLog("Memory_ReadCheck_Error_Info");
            Assert.Contains("0x08001080", Ui.Log);
        }

        /// <summary>Runs the file CRC check with this fill byte given in its options dialog.</summary>
        private static void FileCrc(string handler, string fill)
        {
            Ui.Answer = (form, text) =>
            {
                // The Tag marks a form already filled, so later calls for the same form fall
                // through to Ui's usual handling.
                if (!(form is FileCRCForm) || form.Tag as string == "filled")
                    return null;
                form.Tag = "filled";
                // The fill and the OK click are queued rather than run inline, so they happen
                // after this callback returns; None keeps the form open until then.
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    C<TextBox>(form, "textBox_FillData").Text = fill;
                    Ui.CallOn(form, "button_OK_Click", null, EventArgs.Empty);
                }));
                return DialogResult.None;
            };
            try
            {
                Ui.ClearLog();
                Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, handler, null, EventArgs.Empty)));
                string pass = CInfoStringName.GetInfoString("Memory_CRCCheck_Success_Info"), fail = CInfoStringName.GetInfoString("Memory_CRCCheck_Error_Info");
                // The wait ends on either outcome; callers then wait for the specific one they
                // expect.
                Ui.WaitUntil(() => Ui.Log.Contains(pass) || Ui.Log.Contains(fail));
            }
            finally
            {
                Ui.Answer = null;
            }
        }

        [Fact]
        public void FileCrcMatchesTheTargetThenDiffersAfterItChanges()
        {
            Connect();
            byte[] a = Bytes(0x100, 3);
            Files(0x08001000u, a);
            Write(0x08001000, a);
            FileCrc("button_CRC_Click", "FF");
            Ui.WaitForLog("Memory_CRCCheck_Success_Info");

            // The bytes of the sector the file leaves out count as the fill byte.
            FileCrc("cRCVerifyToolStripMenuItem_Click", "00");
            Ui.WaitForLog("Memory_CRCCheck_Error_Info");
            // Write erased the whole sector, so the bytes past the file read 0xFF. A fill of FF
            // therefore matches and 00 does not, and the chosen fill byte is saved.
            Assert.Equal(0, ShareParameter.FileCRCFillData);

            a[0x10] ^= 0x01;
            Write(0x08001000, a);
            FileCrc("button_CRC_Click", "FF");
            Ui.WaitForLog("Memory_CRCCheck_Error_Info");
        }

        /// <summary>The contract CRC: CRC-32/MPEG-2 over little-endian 32-bit words.</summary>
        private static uint Crc(byte[] data)
        {
            // Starts from FFFFFFFF, XORs each little-endian 4-byte word in, and shifts 32 times
            // with polynomial 04C11DB7, with no final XOR. The data length must be a multiple of
            // 4, or the read of the last word throws.
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < data.Length; i += 4)
            {
                crc ^= BitConverter.ToUInt32(data, i);
                for (int bit = 0; bit < 32; bit++)
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
            }
            return crc;
        }

        [Fact]
        public void FlashCrcOfASectorRangeIsTheCrcOfItsBytes()
        {
            Connect();
            // The 0x300 bytes fill part of sector 3, inside the range checked below.
            Write(Flash + 3 * 2048, Bytes(0x300, 11));
            FlashCRCForm form = Open<FlashCRCForm>("button_FlashCRC_Click");
            try
            {
                form.Invoke(new MethodInvoker(() =>
                {
                    // Indexes 2 to 4 cover sectors 2 to 4, three 2048-byte sectors starting at
                    // Flash + 2 * 2048, which is the range read back for the expected value.
                    C<ComboBox>(form, "comboBox_StartSector").SelectedIndex = 2;
                    C<ComboBox>(form, "comboBox_EndSector").SelectedIndex = 4;
                    Ui.CallOn(form, "button_GetCRC_Click", null, EventArgs.Empty);
                }));
                Label value = C<Label>(form, "label_CRCValue");
                // The label holds "0x" and eight uppercase hex digits once the CRC is ready.
                Ui.WaitUntil(() => value.Text.StartsWith("0x"));
                Assert.Equal("0x" + Crc(Read(Flash + 2 * 2048, 3 * 2048)).ToString("X8"), value.Text);
            }
            finally
            {
                Close(form);
            }
        }
    }
}
