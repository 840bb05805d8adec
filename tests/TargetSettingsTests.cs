/*
 * Drives the Target menu's handlers and dialogs in the main window through the Ui helper, then
 * checks the target itself through the link object held by the main window. OnTarget chooses the
 * target and restores it afterwards. Open starts a handler with BeginInvoke, so that its modal
 * dialog runs while the test thread polls Shown for it. Answering installs Ui.Answer, so that
 * nested dialogs are handled on their own thread. Form.Tag is shared between these helpers:
 * "typed" stops an answer from running twice, and "closed" hides a dialog that is closing.
 * Program, Read, Protection and SlibState go straight to the link, so results do not depend on
 * what the dialogs display.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// The Target menu's settings jobs (option bytes, OTP, access protection, SLIB, AP mode, debug
    /// memory access) through the main window and its dialogs, against the AT-Link stand-in. A test
    /// on the default target leaves it as it found it; one that needs another series works on a
    /// fresh target of it and then connects a fresh default target again.
    /// </summary>
    public class TargetSettingsTests
    {
        /// <summary>
        /// SRAM address used by the debug tests; SetDebug types it into the address boxes as eight
        /// hex digits (20000100), and Read checks the bytes at the same place.
        /// </summary>
        private const uint Sram = 0x20000100;

        /// <summary>
        /// Read from the main window's private field on every use rather than cached, so it is the
        /// link the window holds at that moment, including after a Reconnect.
        /// </summary>
        private static CLinkInterface Link
        {
            get { return (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface"); }
        }

        /// <summary>Presses Connect/Disconnect and waits for the connect thread to end in state.</summary>
        private static void Toggle(Func<bool> state)
        {
            // The same handler connects and disconnects. The wait needs m_isConnecting to be false
            // as well as state to hold, so the test does not go on while the connect thread is
            // still running.
            Ui.Call("ConnectOperation");
            Ui.WaitUntil(() => !(bool)Ui.Field(Ui.Main, "m_isConnecting") && state());
        }

        /// <summary>Runs test on the connected default target (series null) or a fresh one of series.</summary>
        private static void OnTarget(string series, Action test)
        {
            // A null series keeps the default target through ConnectATLink; any other series
            // reconnects to a fresh target of that series.
            if (series == null)
                Ui.ConnectATLink();
            else
                Ui.Reconnect(series);
            // Clearing the log means Said and WaitForLog only match messages raised by this test.
            Ui.ClearLog();
            try
            {
                test();
            }
            finally
            {
                // Runs even when the test fails. Resetting Ui.Answer keeps this test's answer
                // closures from handling a later test's dialogs, and a non-default series is
                // swapped back to a fresh default target.
                Ui.Answer = null;
                if (series != null)
                    Ui.Reconnect(null);
            }
        }

        /// <summary>An answer that keeps a dialog open for the test.</summary>
        private static readonly Action Keep = () => { };

        /// <summary>
        /// Answers each dialog that fill gives an action for by running it once on the dialog's
        /// thread (the action closes the dialog), or keeps it open for Keep; null answers as Ui does.
        /// </summary>
        private static void Answering(Func<Form, Action> fill)
        {
            // The answer is DialogResult.None rather than null for any form that fill handles, so
            // null still means Ui's own answer.
            Ui.Answer = (form, text) =>
            {
                Action action = fill(form);
                if (action == null)
                    return null;
                // Keep queues nothing. For any other action, the "typed" tag makes the action run
                // at most once per form, even if Answer is called for that form again. BeginInvoke
                // queues the action on the form's own thread instead of running it inside this
                // callback.
                if (action != Keep && form.Tag == null)
                {
                    form.Tag = "typed";
                    form.BeginInvoke(new MethodInvoker(action));
                }
                return DialogResult.None;
            };
        }

        /// <summary>Runs a main-window handler that shows a modal T and returns the T, left open.</summary>
        private static T Open<T>(string handler, Func<Form, Action> fill = null) where T : Form
        {
            // The T itself is kept open for the test. Every other form goes to fill, or is left to
            // Ui's default answer when fill is null.
            Answering(form => form is T ? Keep : fill == null ? null : fill(form));
            // The handler blocks while its modal dialog is open, so it is queued on the main
            // window's thread. This thread returns at once and polls for the dialog.
            Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, handler, null, EventArgs.Empty)));
            T dialog = null;
            // The predicate stores the dialog it finds, so the same form that ended the wait is
            // returned.
            Ui.WaitUntil(() => (dialog = Shown<T>()) != null);
            return dialog;
        }

        private static T Shown<T>() where T : Form
        {
            try
            {
                // A dialog tagged "closed" by Close can still report Visible for a while, so it is
                // skipped here. The form collection can change on the UI thread while this thread
                // enumerates it. That throws InvalidOperationException, which counts as not shown
                // yet, so WaitUntil polls again.
                return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Tag as string != "closed");
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        private static void Close(Form dialog)
        {
            // Closing happens on the dialog's thread. The tag is set before Close so Shown no
            // longer returns this dialog. The wait then holds until the window is actually hidden.
            Ui.On(dialog, () =>
            {
                dialog.Tag = "closed";
                dialog.Close();
            });
            Ui.WaitUntil(() => !dialog.Visible);
        }

        private static void WaitForMessage(string key)
        {
            // Polls rather than checking once, because callers use it for messages raised from
            // another thread.
            Ui.WaitUntil(() => Ui.Said(key));
        }

        /// <summary>A file dialog's answer: path typed into it and its Open/Save button pressed.</summary>
        private static Action TypedPath(Form form, string path)
        {
            // Only a form whose type has a private instance field named owner holding a FileDialog
            // gets an answer. For any other form the result is null, and Ui answers that form
            // itself.
            FieldInfo owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
            FileDialog dialog = owner == null ? null : owner.GetValue(form) as FileDialog;
            if (dialog == null)
                return null;
            return () =>
            {
                // The file name box and the Open/Save button are private controls of the
                // FileDialog, reached by name through Ui.Get.
                Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
            };
        }

        private static void Program(uint address, byte[] data)
        {
            // The list is emptied first, so the file added by the handler is entry 0. Waiting for
            // a count of exactly 1 confirms the handler added it. A nonzero return from
            // DownloadToDevice fails the test.
            ShareParameter.listFileInfo.Clear();
            Ui.CallOn(Ui.Main, "AddFileToTableAndList", new FileInfo { FilePath = Ui.HexFile("target.hex", address, data), LoadFileType = "target.hex" });
            Ui.WaitUntil(() => ShareParameter.listFileInfo.Count == 1);
            uint crc = 0;
            Assert.Equal(0, Link.DownloadToDevice(ShareParameter.listFileInfo[0], ShareParameter.AT32DeviceSerial, new byte[0x27FF8], ref crc));
        }

        private static byte[] Read(uint address, int length)
        {
            byte[] data = new byte[length];
            // Reads length bytes starting at address; any nonzero return fails the test.
            Assert.Equal(0, Link.ReadMemory(address, length, data, 0, length, ShareParameter.AT32DeviceSerial));
            return data;
        }

        private static int Protection()
        {
            int level;
            // The level the tests below expect: 0 unprotected, 1 after a FAP enable, 2 after the
            // high-level enable.
            Assert.Equal(0, Link.IsAccessProtected(out level, ShareParameter.AT32DeviceSerial));
            return level;
        }

        private static byte[] Bytes(int count, int seed)
        {
            // Byte i is i*7 + seed cut to 8 bits. For example, seed 3 gives 3, 10, 17, and i = 37
            // gives 262 mod 256 = 6. Most bytes therefore differ from 0xFF, so an erased region
            // shows.
            return Enumerable.Range(0, count).Select(i => (byte)(i * 7 + seed)).ToArray();
        }

        // ---- user system data (option bytes) ----

        private static DataTable UserData(FormUserSystemData dialog)
        {
            // The option bytes as a table of hex strings bound to the dialog's grid; tests read
            // and write cells as row 0, column n.
            return (DataTable)Ui.Get<DataGridView>(dialog, "dataGridView_W").DataSource;
        }

        private static int[] Checked(FormUserSystemData dialog)
        {
            int[] items = null;
            // CheckedIndices is read on the dialog's thread and copied into an int array before it
            // is handed back.
            Ui.On(dialog, () => items = Ui.Get<MapingList>(dialog, "mapingListEPP").CheckedIndices.Cast<int>().ToArray());
            return items;
        }

        /// <summary>
        /// Presses Apply and waits for its message and for its progress window, which its own thread
        /// shows, to come and go (closing the dialog before that would leave it without an owner).
        /// </summary>
        private static void Apply(FormUserSystemData dialog, string message)
        {
            Ui.Press(dialog, "buttonApply_Click");
            WaitForMessage(message);
        }

        [Fact]
        public void OptionBytesAppliedInTheDialogAreReadBackFromTheTarget()
        {
            // The original 24 option bytes are read first so the finally block can write them
            // back, even if an assertion fails.
            OnTarget(null, () =>
            {
                MCUSERIALS series = ShareParameter.AT32DeviceSerial;
                byte[] original = new byte[24];
                Assert.True(Link.ReadUserSystemData(series, original));
                try
                {
                    FormUserSystemData dialog = Open<FormUserSystemData>("UserSystemDataToolStripMenuItem_Click");
                    Ui.On(dialog, () =>
                    {
                        // Checks item 5, clears the nSTDBY_RST box, and sets a data cell. The
                        // box's mouse-click handler is called by hand, because setting Checked in
                        // code does not raise a mouse click.
                        Ui.Get<MapingList>(dialog, "mapingListEPP").Items[5].Checked = true;
                        CheckBox standby = Ui.Get<CheckBox>(dialog, "checkBox_nSTDBY_RST");
                        standby.Checked = false;
                        Ui.CallOn(dialog, "checkBoxUSER_MouseClick", standby, null);
                        UserData(dialog).Rows[0][2] = "5A";
                    });
                    Apply(dialog, "Info_UserSystemData_Operation_Succeed");
                    Close(dialog);

                    byte[] target = new byte[24];
                    Assert.True(Link.ReadUserSystemData(series, target));
                    // Expected bytes: byte 1 is USER with bit 2 cleared by the standby box (0xFB),
                    // and byte 3 is the 5A typed into data column 2. Byte 4 is EPP0 with bit 2
                    // cleared, because sector 5 falls in the two-sector group 4–5 (5 / 2 = 2),
                    // giving 0xFB.
                    Assert.Equal(new byte[] { 0xA5, 0xFB, 0xFF, 0x5A, 0xFB, 0xFF, 0xFF, 0xFF }, target.Take(8));
                    Assert.All(target.Skip(8), b => Assert.Equal(0xFF, b));

                    dialog = Open<FormUserSystemData>("UserSystemDataToolStripMenuItem_Click");
                    // A fresh dialog reads the option bytes back from the target. One EPP bit
                    // checks both sectors of its group, so 4 and 5 come back checked.
                    Assert.Equal(new[] { 4, 5 }, Checked(dialog));
                    Assert.Equal("FB", Ui.Get<TextBox>(dialog, "textBoxUSER").Text);
                    Assert.Equal("5A", UserData(dialog).Rows[0][2]);
                    Close(dialog);
                }
                finally
                {
                    // Writes back the option bytes saved at the start, so the default target is
                    // left as it was found.
                    Assert.True(Link.WriteUserSystemDataCheck(series, original));
                }
            });
        }

        [Theory]
        [InlineData("usd.bin")]
        [InlineData("usd.hex")]
        public void OptionBytesSavedToAFileLoadBackIntoTheDialog(string name)
        {
            // The file is created in the working directory and deleted once the test body has run.
            string path = Path.Combine(Environment.CurrentDirectory, name);
            OnTarget(null, () =>
            {
                // File dialogs raised by Save and Load get this path typed in; the option-byte
                // dialog itself is kept open.
                FormUserSystemData dialog = Open<FormUserSystemData>("UserSystemDataToolStripMenuItem_Click", form => TypedPath(form, path));
                Ui.On(dialog, () =>
                {
                    // Item 9 lies in group 8–9, which is EPP0 bit 4 (9 / 2 = 4), so EPP0 becomes
                    // 0xFF with 0x10 cleared, giving 0xEF.
                    Ui.Get<MapingList>(dialog, "mapingListEPP").Items[9].Checked = true;
                    UserData(dialog).Rows[0][4] = "C3";
                });
                Ui.Press(dialog, "buttonSaveFile_Click");
                Assert.True(Ui.Said("Info_UserSystemData_Savefile_Succeed"));
                // Loading from the target, which was never written, clears the checks. The file
                // load that follows must therefore be what brings them back.
                Ui.Press(dialog, "buttonLoad_Click");
                Assert.Empty(Checked(dialog));

                Ui.Press(dialog, "button_loadfile_Click");
                Assert.True(Ui.Said("Info_UserSystemData_Loadfile_Succeed"));
                Assert.Equal(new[] { 8, 9 }, Checked(dialog));
                Assert.Equal("EF", Ui.Get<TextBox>(dialog, "textBoxEPP0").Text);
                Assert.Equal("C3", UserData(dialog).Rows[0][4]);
                Close(dialog);
            });
            File.Delete(path);
        }

        [Fact]
        public void UserDataSavedAsBinLoadsBackAndOtherFilesAreRefused()
        {
            // typed is captured by the answer lambda and read each time a file dialog appears.
            // Changing it later redirects the next file dialog to the text file.
            string path = Path.Combine(Environment.CurrentDirectory, "userdata.bin");
            string text = Path.Combine(Environment.CurrentDirectory, "userdata.txt");
            File.WriteAllText(text, "01");
            string typed = path;
            OnTarget(null, () =>
            {
                FormUserSystemData dialog = Open<FormUserSystemData>("UserSystemDataToolStripMenuItem_Click", form => TypedPath(form, typed));
                Ui.On(dialog, () => UserData(dialog).Rows[0][8] = "7E");
                Ui.Press(dialog, "button_SaveUDBin_Click");
                // The user data is saved as a raw binary of 8 bytes.
                Assert.Equal(8, new System.IO.FileInfo(path).Length);
                // Reset puts every data cell back to FF, so the load that follows has something to
                // restore.
                Ui.Press(dialog, "button_Reset_Click");
                Assert.Equal("FF", UserData(dialog).Rows[0][8]);

                Ui.Press(dialog, "button_LoadUDBin_Click");
                Assert.Equal("7E", UserData(dialog).Rows[0][8]);
                typed = text;
                // A .txt file is refused with a format error, and the grid keeps the value loaded
                // from the binary.
                Ui.Press(dialog, "button_LoadUDBin_Click");
                Assert.True(Ui.Said("File_Format_Error_Info"));
                Assert.Equal("7E", UserData(dialog).Rows[0][8]);
                Close(dialog);
            });
            File.Delete(path);
            File.Delete(text);
        }

        /// <summary>
        /// One EPP bit protects a group of sectors: 4 below 256 KB of flash, else 2; the last bit
        /// of EPP3 all remaining sectors; on F435/F437 EPP4.. 128 KB each above the first 128 KB.
        /// </summary>
        [Theory]
        [InlineData("AT32F421", 5, 4, 7, "textBoxEPP0", "FD")]
        [InlineData(null, 70, 62, 511, "textBoxEPP3", "7F")]
        [InlineData("AT32F437", 100, 64, 127, "textBoxEPP4", "FE")]
        public void CheckingASectorProtectsItsWholeEppGroup(string series, int sector, int first, int last, string epp, string value)
        {
            // Worked cases: on AT32F421, sector 5 is in group 4–7 (5 / 4 = 1), so EPP0 bit 1 gives
            // FD. On the default target, sector 70 is past 61, so it falls under EPP3's last bit,
            // giving 7F for sectors 62–511. On AT32F437, sector 100 is in the first 128 KB group
            // above 128 KB (sectors 64–127), which is EPP4 bit 0, giving FE.
            OnTarget(series, () =>
            {
                FormUserSystemData dialog = Open<FormUserSystemData>("UserSystemDataToolStripMenuItem_Click");
                MapingList map = Ui.Get<MapingList>(dialog, "mapingListEPP");
                Ui.On(dialog, () => map.Items[sector].Checked = true);
                Assert.Equal(Enumerable.Range(first, last - first + 1), Checked(dialog));
                Assert.Equal(value, Ui.Get<TextBox>(dialog, epp).Text);
                // The tests expect column 3 of the group's last item to show 0. Its items belong
                // to the dialog's list, so it is read on the dialog's thread.
                Ui.On(dialog, () => Assert.Equal("0", map.Items[last].SubItems[3].Text));
                Close(dialog);
            });
        }

        [Theory]
        [InlineData(null, "textBox_SPIMKey5", "", "Input_Null_Info")]
        [InlineData(null, "textBox_SPIMKey5", "G1", "Input_HEX_Error_Info")]
        [InlineData("AT32F455", "textBox_SPIMKey0", "G1", "Input_HEX_Error_Info")]
        public void ApplyRefusesABadSpimKeyAndWritesNothing(string series, string box, string key, string message)
        {
            // Data column 1 is set to 00, so a write would change target byte 2. The SPIM key box
            // is then given an empty or non-hex value.
            OnTarget(series, () =>
            {
                FormUserSystemData dialog = Open<FormUserSystemData>("UserSystemDataToolStripMenuItem_Click");
                Ui.On(dialog, () =>
                {
                    UserData(dialog).Rows[0][1] = "00";
                    Ui.Get<TextBox>(dialog, box).Text = key;
                });
                Ui.Press(dialog, "buttonApply_Click");
                Assert.True(Ui.Said(message));
                Close(dialog);
                byte[] target = new byte[24];
                Assert.True(Link.ReadUserSystemData(ShareParameter.AT32DeviceSerial, target));
                // Byte 2 still reading 0xFF shows that Apply stopped at the key check and wrote
                // nothing.
                Assert.Equal(0xFF, target[2]);
            });
        }

        [Fact]
        public void DialogProtectsTheTargetAndLiftsProtectionOnlyWithAnErase()
        {
            OnTarget(null, () =>
            {
                // Programs known data first, so the erase done when protection is removed can be
                // seen later.
                Program(0x08004000, Bytes(0x100, 3));
                FormUserSystemData dialog = Open<FormUserSystemData>("UserSystemDataToolStripMenuItem_Click");
                ComboBox fap = Ui.Get<ComboBox>(dialog, "comboBox_FAP");
                // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
                // handler is called after it on the dialog's thread.
                Action<int> choose = index => Ui.On(dialog, () =>
                {
                    fap.SelectedIndex = index;
                    Ui.CallOn(dialog, "comboBox_FAP_SelectionChangeCommitted", fap, EventArgs.Empty);
                });
                choose(1);
                Apply(dialog, "Info_UserSystemData_Operation_Succeed");
                Assert.Equal(1, Protection());

                Ui.ClearLog();
                // Applying again while the target is protected is refused with Read_Protected_Info
                // instead of writing.
                Ui.Press(dialog, "buttonApply_Click");
                Assert.True(Ui.Said("Read_Protected_Info"));
                choose(0);
                // Dropping back to level 0 asks for confirmation, which Ui answers by default. The
                // target ends up unprotected and erased.
                Apply(dialog, "Info_UserSystemData_Operation_Succeed");
                Assert.True(Ui.Said("DisableReadPro_Confirm_Info"));
                Close(dialog);
                Assert.Equal(0, Protection());
                Assert.All(Read(0x08004000, 0x100), b => Assert.Equal(0xFF, b));
            });
        }

        // ---- OTP ----

        private static DataGridViewRow OtpRow(FormOTPData dialog, int row)
        {
            return Ui.Get<DataGridView>(dialog, "dataGridView_OTP").Rows[row];
        }

        /// <summary>
        /// Column 0 selects the row for writing, column 2 holds its hex data and column 3 its lock
        /// flag.
        /// </summary>
        private static void SetOtpRow(FormOTPData dialog, int row, string data, bool write, bool lockRow)
        {
            Ui.On(dialog, () =>
            {
                DataGridViewRow cells = OtpRow(dialog, row);
                cells.Cells[0].Value = write;
                cells.Cells[2].Value = data;
                cells.Cells[3].Value = lockRow;
            });
        }

        private static string OtpData(FormOTPData dialog, int row)
        {
            string data = null;
            Ui.On(dialog, () => data = (string)OtpRow(dialog, row).Cells[2].Value);
            return data;
        }

        private static bool OtpLocked(FormOTPData dialog, int row)
        {
            bool locked = false;
            Ui.On(dialog, () => locked = (bool)OtpRow(dialog, row).Cells[3].Value);
            return locked;
        }

        /// <summary>
        /// Runs on a fresh AT32F455. Row 2 gets 64 hex digits, which is 32 bytes. Row 5 gets one
        /// byte, A5, and is locked.
        /// </summary>
        [Fact]
        public void OtpWrittenReadsBackAndALockedBlockRefusesChanges()
        {
            OnTarget("AT32F455", () =>
            {
                FormOTPData dialog = Open<FormOTPData>("OTPtoolStripMenuItem_Click");
                string data = "00112233445566778899AABBCCDDEEFF0102030405060708090A0B0C0D0E0F10";
                SetOtpRow(dialog, 2, data, true, false);
                SetOtpRow(dialog, 5, "A5", true, true);
                Ui.Press(dialog, "button_Write_Click");
                Assert.True(Ui.Said("OTP_Write_Success_Info"));

                // Clear resets the grid to F, so the values shown after Read must have come from
                // the target.
                Ui.Press(dialog, "button_Clear_Click");
                Assert.Equal(new string('F', 64), OtpData(dialog, 2));
                Ui.Press(dialog, "button_Read_Click");
                Assert.Equal(data, OtpData(dialog, 2));
                // A short block reads back padded with F to 64 digits: "A5" plus 62 F.
                Assert.Equal("A5" + new string('F', 62), OtpData(dialog, 5));
                Assert.True(OtpLocked(dialog, 5));
                Assert.False(OtpLocked(dialog, 2));

                // Trying to overwrite and unlock locked row 5 fails, and a fresh Read shows its
                // data unchanged.
                SetOtpRow(dialog, 5, "00", true, false);
                Ui.Press(dialog, "button_Write_Click");
                Assert.True(Ui.Said("OTP_Write_Data_Failed_Info"));
                Ui.Press(dialog, "button_Read_Click");
                Assert.Equal("A5" + new string('F', 62), OtpData(dialog, 5));
                Close(dialog);
            });
        }

        /// <summary>Runs test on the UI thread with an OTP dialog for an AT32F455, without a probe.</summary>
        private static void WithOtpDialog(Action<FormOTPData> test)
        {
            // The shared series is set to AT32F455 for the life of the form, and restored in
            // finally together with Ui.Answer. The form is made with a null argument on the UI
            // thread and disposed after the test.
            MCUSERIALS series = ShareParameter.AT32DeviceSerial;
            ShareParameter.AT32DeviceSerial = MCUSERIALS.AT32F455;
            try
            {
                Ui.Invoke(() =>
                {
                    using (FormOTPData form = new FormOTPData(null))
                        test(form);
                });
            }
            finally
            {
                ShareParameter.AT32DeviceSerial = series;
                Ui.Answer = null;
            }
        }

        [Fact]
        public void OtpSavedAsAttpOpensInTheDialogAndInTheOfflineProject()
        {
            string path = Path.Combine(Environment.CurrentDirectory, "otp.attp");
            Ui.ClearLog();
            Answering(form => TypedPath(form, path));
            WithOtpDialog(form =>
            {
                DataGridViewRowCollection rows = Ui.Get<DataGridView>(form, "dataGridView_OTP").Rows;
                rows[1].Cells[0].Value = true;
                rows[1].Cells[2].Value = "CAFE";
                rows[1].Cells[3].Value = true;
                // The handlers are called directly on the UI thread. Their file dialogs get the
                // path typed in through the Answering set above.
                Ui.CallOn(form, "button_Save_Click", null, EventArgs.Empty);
                Ui.CallOn(form, "button_Clear_Click", null, EventArgs.Empty);
                Assert.Equal(new string('F', 64), rows[1].Cells[2].Value);
                Ui.CallOn(form, "button_Open_Click", null, EventArgs.Empty);
                // "CAFE" comes back padded with 60 F to 64 digits, and the lock flag survives the
                // file round trip.
                Assert.Equal("CAFE" + new string('F', 60), rows[1].Cells[2].Value);
                Assert.True((bool)rows[1].Cells[3].Value);
            });
            Assert.True(Ui.Said("OTP_Save_Data_To_File_Success_Info"));

            ATLinkOfflineSetting offline = (ATLinkOfflineSetting)Ui.Field(Ui.Main, "offLineSettingForm");
            // The offline settings form opens the same file. Its records store a set flag as 0 and
            // a clear one as 0xFF: row 1 was selected and locked, row 2 was left untouched.
            Assert.True((bool)Ui.CallOn(offline, "OTPProjectFileOpen", path));
            System.Collections.Generic.List<OTP_CONFIG_INFO> records = (System.Collections.Generic.List<OTP_CONFIG_INFO>)Ui.Field(offline, "m_listWriteOTPData");
            Assert.Equal(0x1FFFE420u, records[1].PartAddress);
            Assert.Equal(new byte[] { 0xCA, 0xFE, 0xFF }, records[1].pData.Take(3));
            Assert.Equal(0, records[1].LockFlag);
            Assert.Equal(0, records[1].WriteFlag);
            Assert.Equal(0xFF, records[2].WriteFlag);
            // The offline form keeps its record list, so it is emptied here to keep it out of
            // later tests.
            records.Clear();
            File.Delete(path);
        }

        /// <summary>Every selected block is checked before anything is written (there is no probe here).</summary>
        [Theory]
        [InlineData(null, "OTP_Write_Data_No_Selected_Info")]
        [InlineData("12G4", "Input_HEX_Error_Info")]
        [InlineData("123", "Input_HEX_Error_Info")]
        [InlineData("00112233445566778899AABBCCDDEEFF0102030405060708090A0B0C0D0E0F1011", "Input_Data_Out_Max_Info")]
        public void OtpWriteChecksTheBlocksBeforeWriting(string data, string message)
        {
            // WriteOTP's first parameter is filled in by the call. Reflection copies that value
            // back into args[0], which is where the message key is read from.
            object[] args = { null };
            bool written = true;
            WithOtpDialog(form =>
            {
                DataGridViewRowCollection rows = Ui.Get<DataGridView>(form, "dataGridView_OTP").Rows;
                // With null data no row is selected, which gives the no-selection message.
                // Otherwise rows 0 and 3 are selected, and row 3 gets non-hex data, an odd digit
                // count, or 66 digits (33 bytes, one more than a block holds).
                rows[0].Cells[0].Value = data != null;
                rows[3].Cells[0].Value = data != null;
                rows[3].Cells[2].Value = data;
                written = (bool)Ui.CallOn(form, "WriteOTP", args);
            });
            Assert.False(written);
            Assert.Equal(message, args[0]);
        }

        // ---- access protection ----

        [Fact]
        public void TargetMenuProtectsTheFlashAndUnprotectingErasesIt()
        {
            OnTarget(null, () =>
            {
                Program(0x08002000, Bytes(0x80, 1));
                // The menu's FAP enable sets level 1, and a second enable reports that protection
                // is already on.
                Ui.Call("FAPenableToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("EnableFAP_Program_Success_Info");
                Assert.Equal(1, Protection());
                Ui.Call("FAPenableToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("EnableFAP_Has_Been_Info");

                // Disabling erases the programmed range back to 0xFF, and a second disable reports
                // that protection is already off.
                Ui.Call("FAPdisableToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("Disable_FAP_Success_Info");
                Assert.Equal(0, Protection());
                Assert.All(Read(0x08002000, 0x80), b => Assert.Equal(0xFF, b));
                Ui.Call("FAPdisableToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("Disable_Has_Been_Info");
            });
        }

        /// <summary>
        /// The 415-style menu's high level: on series where it is permanent a warning dialog comes
        /// first (Cancel stops) and removing it is refused; elsewhere a question, and it is removable.
        /// </summary>
        [Theory]
        [InlineData("AT32F415", false)]
        [InlineData("AT32F455", true)]
        public void HighLevelProtectionFromThe415StyleMenu(string series, bool permanent)
        {
            OnTarget(series, () =>
            {
                Program(0x08001000, Bytes(0x40, 9));
                // On a permanent series the warning form is answered Cancel first; the log must
                // show the cancel and protection must stay 0. The second answer then lets the
                // enable go ahead.
                if (permanent)
                {
                    Ui.Answer = (form, text) => form is HighLevelFAPMessageForm ? DialogResult.Cancel : (DialogResult?)null;
                    Ui.Call("FAPLevel2enableToolStripMenuItem_415_Click", null, EventArgs.Empty);
                    Assert.Contains(CInfoStringName.GetInfoString("ATLink_Operation_Cancel_Info"), Ui.Log);
                    Assert.Equal(0, Protection());
                    Ui.Answer = (form, text) => form is HighLevelFAPMessageForm ? DialogResult.OK : (DialogResult?)null;
                }
                Ui.Call("FAPLevel2enableToolStripMenuItem_415_Click", null, EventArgs.Empty);
                Ui.WaitForLog("EnableFAP_Program_Success_Info");
                // The SRP question is expected only on series where the level can be removed.
                Assert.Equal(!permanent, Ui.Said("Info_Operation_SRP_E_Message"));
                Assert.Equal(2, Protection());

                Ui.Call("FAPDisableToolStripMenuItem_415_Click", null, EventArgs.Empty);
                // Removing level 2 fails on a permanent series and leaves it at 2. Elsewhere it
                // succeeds and erases the range.
                Ui.WaitForLog(permanent ? "Disable_FAP_Failed_Info" : "Disable_FAP_Success_Info");
                Assert.Equal(permanent ? 2 : 0, Protection());
                if (!permanent)
                    Assert.All(Read(0x08001000, 0x40), b => Assert.Equal(0xFF, b));
            });
        }

        /// <summary>
        /// Connecting to a protected chip asks for its series, then offers to remove the protection
        /// (which erases the flash); cancelling that offer leaves the target unconnected.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConnectingToAProtectedChipOffersToUnprotectIt(bool unprotect)
        {
            OnTarget("AT32F407", () =>
            {
                // The chip is protected and then disconnected, so the next connect meets a
                // protected target.
                Program(0x08003000, Bytes(0x40, 5));
                Ui.Call("FAPenableToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("EnableFAP_Program_Success_Info");
                Toggle(() => ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED);

                bool offered = false;
                Answering(form =>
                {
                    // The series-selection form is answered with AT32F407. The protection offer
                    // gets its box checked and then OK or Cancel, depending on unprotect.
                    if (form is MCUSelectForm)
                        return () =>
                        {
                            Ui.Get<ComboBox>(form, "comboBox_MCU").SelectedItem = MCUSERIALS.AT32F407;
                            form.DialogResult = DialogResult.OK;
                        };
                    if (form is FAPMessageForm)
                        return () =>
                        {
                            Ui.Get<CheckBox>(form, "checkBox_DisableFAP").Checked = true;
                            form.DialogResult = unprotect ? DialogResult.OK : DialogResult.Cancel;
                            offered = true;
                        };
                    return null;
                });
                // Waits on offered rather than on the connect flag, because a cancelled offer
                // leaves the target unconnected.
                Toggle(() => offered);
                Assert.Equal(unprotect, ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED);
                Assert.Equal(unprotect ? 0 : 1, Protection());
                if (unprotect)
                    Assert.All(Read(0x08003000, 0x40), b => Assert.Equal(0xFF, b));
            });
        }

        // ---- SLIB ----

        private static int SlibState(out ushort remaining)
        {
            // Only the state byte and the remaining tries are used by the tests: state 1 means
            // enabled and 0 disabled. A nonzero return fails the test.
            byte state, position;
            ushort start, data, end;
            Assert.Equal(0, Link.GetTargetSlibState(ShareParameter.AT32DeviceSerial, out state, out remaining, out start, out data, out end, out position));
            return state;
        }

        [Fact]
        public void SlibDisableRefusesAWrongPasswordAtTheCostOfATryAndTheRightOneErases()
        {
            OnTarget(null, () =>
            {
                Program(0x08004000, Bytes(0x40, 2));
                ushort tries;
                // Reads the tries left before SLIB is enabled, so the test can later check that
                // exactly one was used.
                SlibState(out tries);
                // Enables SLIB with password 0x5EC12E7 from sector 2 to sector 5. The password
                // dialog later shows these values.
                Assert.Equal(0, Link.ATLINKSetTargetEnableSlib(0x5EC12E7, 2, 2047, 5));
                string password = "11111111", shown = null;
                Answering(form => form is DisableSlibPasswordForm ? () =>
                {
                    shown = string.Join("|", Ui.Get<Label>(form, "label_SlibStatusInfo").Text, Ui.Get<ComboBox>(form, "comboBox_StartSector").Text,
                        Ui.Get<ComboBox>(form, "comboBox_EndSector").Text, Ui.Get<Label>(form, "label_SlibCount2").Text);
                    Ui.Get<TextBox>(form, "textBoxPassword").Text = password;
                    Ui.CallOn(form, "btn_OK_Click", null, EventArgs.Empty);
                } : (Action)null);
                Ui.Call("DisableSlibToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("Disable_Slib_failed_Info");
                // The start and end sectors appear with addresses 0x08001000 (2 × 0x800) and
                // 0x08002800 (5 × 0x800), the last field shows the tries read before, and the
                // wrong password costs one try.
                Assert.Equal("Enabled|Sector2--0x08001000|Sector5--0x08002800|" + tries, shown);
                ushort left;
                Assert.Equal(1, SlibState(out left));
                Assert.Equal(tries - 1, left);

                // The right password typed as eight hex digits, zero-padded, disables SLIB and
                // erases the programmed data.
                password = "05EC12E7";
                Ui.ClearLog();
                Ui.Call("DisableSlibToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("Disable_Slib_succeed_Info");
                Assert.Equal(0, SlibState(out left));
                Assert.All(Read(0x08004000, 0x40), b => Assert.Equal(0xFF, b));
            });
        }

        [Theory]
        [InlineData("", "Isnot_Empty_Info")]
        [InlineData("12G4", "Input_HEX_Error_Info")]
        [InlineData("0", "Info_Slib_DisablePassword_InputError")]
        [InlineData("FFFFFFFF", "Info_Slib_DisablePassword_InputError")]
        [InlineData("0a1B2c3D", null)]
        public void SlibPasswordDialogChecksThePassword(string text, string message)
        {
            // The dialog is built on the UI thread and its OK handler is called directly, with no
            // target involved.
            Ui.ClearLog();
            DialogResult result = DialogResult.None;
            uint password = 0;
            Ui.Invoke(() =>
            {
                using (DisableSlibPasswordForm form = new DisableSlibPasswordForm())
                {
                    Ui.Get<TextBox>(form, "textBoxPassword").Text = text;
                    Ui.CallOn(form, "btn_OK_Click", null, EventArgs.Empty);
                    result = form.DialogResult;
                    password = form.m_password;
                }
            });
            // A refused password leaves DialogResult at None, so the dialog stays open and
            // m_password stays 0. Hex is parsed regardless of case, so "0a1B2c3D" becomes
            // 0x0A1B2C3D. Both "0" and "FFFFFFFF" are refused with the same message.
            Assert.Equal(message == null ? DialogResult.OK : DialogResult.None, result);
            Assert.Equal(message == null ? 0x0A1B2C3Du : 0, password);
            if (message != null)
                Assert.True(Ui.Said(message));
        }

        // ---- AP mode ----

        [Fact]
        public void ApModeIsEnabledWithTheKeyAfterTheWarning()
        {
            OnTarget("AT32F415", () =>
            {
                // The first attempt answers the warning with Cancel, matched by its text; AP mode
                // must stay 0.
                Ui.Answer = (form, text) => text == CInfoStringName.GetInfoString("Enable_APMode_Warning_Info") ? DialogResult.Cancel : (DialogResult?)null;
                Ui.Call("APModeToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("Cancel_Operation_Info");
                byte mode;
                Assert.Equal(0, Link.GetSysAPMode_Target(out mode));
                Assert.Equal(0, mode);

                // Only the key dialog is filled in this time; the warning falls to Ui's default
                // answer. After success the shared flag is set and the system-memory erase item is
                // available.
                Answering(form => form is EnableSysAPMode ? () =>
                {
                    Ui.Get<TextBox>(form, "textBox_Password").Text = "A35F6D24";
                    Ui.CallOn(form, "button_OK_Click", null, EventArgs.Empty);
                } : (Action)null);
                Ui.Call("APModeToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("Enable_APMode_Success_Info");
                Assert.Equal(0, Link.GetSysAPMode_Target(out mode));
                Assert.Equal(1, mode);
                Assert.True(ShareParameter.MCUIsAPMode);
                Assert.True(Ui.Control<ToolStripMenuItem>("SysMemoEraseToolStripMenuItem").Available);

                // Calling the item again reports that AP mode is already on.
                Ui.Call("APModeToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("HasBeen_APMode_Info");
            });
        }

        [Theory]
        [InlineData("", "Isnot_Empty_Info")]
        [InlineData("A35F6D2Z", "Input_HEX_Error_Info")]
        [InlineData("12345678", "APMode_key_Error_Info")]
        [InlineData("a35f6d24", null)]
        public void ApModeKeyDialogChecksTheKey(string text, string message)
        {
            // The form is built and checked on the test thread. CheckPassword returns the message
            // key, or null when the key is accepted, and the key is accepted in lower case too.
            using (EnableSysAPMode form = new EnableSysAPMode())
            {
                Ui.Get<TextBox>(form, "textBox_Password").Text = text;
                Assert.Equal(message, Ui.CallOn(form, "CheckPassword"));
                if (message == null)
                {
                    Ui.CallOn(form, "button_OK_Click", null, EventArgs.Empty);
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    Assert.Equal(0xA35F6D24u, form.m_password);
                }
            }
        }

        // ---- debug memory access ----

        /// <summary>Opens the debug dialog, runs test on it, closes it and restores the settings it stores.</summary>
        private static void WithDebugDialog(Action<ATLinkDebugForm> test)
        {
            Ui.ConnectATLink();
            Ui.ClearLog();
            // Saves the six shared debug settings, which are put back in finally after the dialog
            // closes.
            uint readAddress = ShareParameter.ATLinkDebugReadAddress, writeAddress = ShareParameter.ATLinkDebugWriteAddress;
            uint readLength = ShareParameter.ATLinkDebugReadLength, writeLength = ShareParameter.ATLinkDebugWriteLength;
            uint readBit = ShareParameter.ATLinkDebugReadBit, writeBit = ShareParameter.ATLinkDebugWriteBit;
            ATLinkDebugForm dialog = Open<ATLinkDebugForm>("DebugToolStripMenuItem_Click");
            try
            {
                test(dialog);
            }
            finally
            {
                Close(dialog);
                Ui.Answer = null;
                ShareParameter.ATLinkDebugReadAddress = readAddress;
                ShareParameter.ATLinkDebugWriteAddress = writeAddress;
                ShareParameter.ATLinkDebugReadLength = readLength;
                ShareParameter.ATLinkDebugWriteLength = writeLength;
                ShareParameter.ATLinkDebugReadBit = readBit;
                ShareParameter.ATLinkDebugWriteBit = writeBit;
            }
        }

        private static void SetDebug(ATLinkDebugForm dialog, string side, int bits, int length)
        {
            Ui.On(dialog, () =>
            {
                // Control names are built from side and width: for example W with 32 bits gives
                // radioButton_W4x, and R gives textBoxAddr_Read and numericUpDown_Rlength.
                Ui.Get<RadioButton>(dialog, "radioButton_" + side + bits / 8 + "x").Checked = true;
                Ui.Get<TextBox>(dialog, "textBoxAddr_" + (side == "R" ? "Read" : "Write")).Text = Sram.ToString("X8");
                Ui.Get<NumericUpDown>(dialog, "numericUpDown_" + side + "length").Value = length;
            });
        }

        private static string[] Cells(ATLinkDebugForm dialog, string grid, int count)
        {
            string[] cells = null;
            // Reads cells 1 to count of row 0 as strings; cell 0 is skipped.
            Ui.On(dialog, () => cells = Enumerable.Range(1, count).Select(c => Convert.ToString(Ui.Get<DataGridView>(dialog, grid).Rows[0].Cells[c].Value)).ToArray());
            return cells;
        }

        /// <summary>
        /// Cells of 16 and 32 bits hold values: the target keeps them least significant byte first,
        /// as the memory grid shows them.
        /// </summary>
        [Theory]
        [InlineData(8, new[] { "11", "22", "33", "44", "55", "66", "77", "88" }, new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 })]
        [InlineData(16, new[] { "1122", "3344", "5566", "7788" }, new byte[] { 0x22, 0x11, 0x44, 0x33, 0x66, 0x55, 0x88, 0x77 })]
        [InlineData(32, new[] { "11223344", "55667788" }, new byte[] { 0x44, 0x33, 0x22, 0x11, 0x88, 0x77, 0x66, 0x55 })]
        public void DebugWriteThenReadReturnsTheValues(int bits, string[] values, byte[] memory)
        {
            // Each case writes 8 bytes, so there are 8 / (bits / 8) values. With 16 bits, "1122"
            // is stored as 22 11.
            WithDebugDialog(dialog =>
            {
                SetDebug(dialog, "W", bits, 8);
                Ui.On(dialog, () =>
                {
                    for (int i = 0; i < values.Length; i++)
                        Ui.Get<DataGridView>(dialog, "dataGridView_W").Rows[0].Cells[i + 1].Value = values[i];
                });
                Ui.Press(dialog, "button_Write_Click");
                // The write's result is checked both on the dialog's status label and by reading
                // SRAM directly.
                Assert.Equal(CInfoStringName.GetInfoString("Debug_Write_Success_Info"), Ui.Get<Label>(dialog, "label_WriteInfo").Text);
                Assert.Equal(memory, Read(Sram, 8));

                SetDebug(dialog, "R", bits, 8);
                Ui.Press(dialog, "button_Read_Click");
                Assert.Equal(values, Cells(dialog, "dataGridView_R", values.Length));
            });
        }

        [Theory]
        [InlineData("R", 8, 4, "", "Isnot_Empty_Info")]
        [InlineData("R", 8, 4, "2000G000", "Input_HEX_Error_Info")]
        [InlineData("R", 16, 3, null, "Input_2BytesAligned_Error_Info")]
        [InlineData("R", 8, 4, "30000000", "Debug_Read_Failed_Info")]
        [InlineData("W", 32, 6, null, "Input_4BytesAligned_Error_Info")]
        [InlineData("W", 8, 4, null, "Debug_Get_WriteData_Error_Info")]
        public void DebugChecksAddressLengthAndData(string side, int bits, int length, string address, string message)
        {
            WithDebugDialog(dialog =>
            {
                // Sets the width, the SRAM address and the length for the chosen side. An address
                // given by the case is typed into the read box; only read cases give one.
                SetDebug(dialog, side, bits, length);
                if (address != null)
                    Ui.On(dialog, () => Ui.Get<TextBox>(dialog, "textBoxAddr_Read").Text = address);
                Ui.Press(dialog, side == "R" ? "button_Read_Click" : "button_Write_Click");
                // A length of 3 is not 2-byte aligned for 16 bits, and 6 is not 4-byte aligned for
                // 32 bits. An 8-bit write of 4 bytes with an untouched grid reports a data error.
                // In every case the side's status label must show the failure text.
                Assert.True(Ui.Said(message));
                Assert.Equal(CInfoStringName.GetInfoString(side == "R" ? "Debug_Read_Failed_Info" : "Debug_Write_Failed_Info"),
                    Ui.Get<Label>(dialog, side == "R" ? "label_ReadInfo" : "label_WriteInfo").Text);
            });
        }
    }
}
