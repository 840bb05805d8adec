/*
 * Tests that drive the main window's J-Link jobs through its own handlers, against the J-Link
 * commander found under stubs/jlink. The Install fixture points the current user's J-Link registry
 * values at that folder for the whole class and restores them afterwards. The constructor deletes
 * the target_*.mem files so each test starts from a blank target. Connect, Disconnect and the
 * Connect-button handler share one toggle. Settle waits out the progress dialog before each job
 * and clears the log, and OpenDialog/Close hold a dialog open through Ui.Answer and then release
 * it. Set-up writes and reads go straight through the window's link layer, not through the jobs
 * under test.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// The main window's jobs over J-Link, through its own handlers, against the J-Link commander
    /// stand-in (stubs/jlink, registered as "JLink.exe --register" does), which each test starts
    /// from a blank AT32F403A target.
    /// </summary>
    public class JLinkTests : IClassFixture<JLinkTests.Install>, IDisposable
    {
        /// <summary>
        /// Found once, before the fixture or any test uses it; the static initializer fails through
        /// the assertion in FindStandIn if the folder is absent.
        /// </summary>
        private static readonly string StandInDir = FindStandIn();

        /// <summary>
        /// Registers the stand-in while the class runs and leaves the main window disconnected
        /// from it afterwards, so that other tests' settings do not meet a live J-Link session.
        /// </summary>
        public class Install : IDisposable
        {
            /// <summary>
            /// The values present before the class ran; null means the value did not exist.
            /// </summary>
            private readonly object m_InstallPath, m_Version;

            public Install()
            {
                // CreateSubKey opens the key or creates it. The CurrentVersion written here is the
                // 62003 that the menu test later waits to see in ShareParameter.JlinkVersion.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"software\segger\J-Link"))
                {
                    m_InstallPath = key.GetValue("InstallPath");
                    m_Version = key.GetValue("CurrentVersion");
                    key.SetValue("InstallPath", StandInDir);
                    key.SetValue("CurrentVersion", "62003");
                }
            }

            public void Dispose()
            {
                // Disconnects only when a J-Link session is still live, so the next class does not
                // start on it.
                if (ShareParameter.LinkType == "J-Link" && ShareParameter.m_ConnectFlag != DeviceConnectStatus.DISCONNECTED)
                    Disconnect();
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"software\segger\J-Link"))
                {
                    Restore(key, "InstallPath", m_InstallPath);
                    Restore(key, "CurrentVersion", m_Version);
                }
            }

            private static void Restore(RegistryKey key, string name, object value)
            {
                // A value that did not exist before is deleted, without throwing if it is already
                // gone, so the key ends as it began.
                if (value == null)
                    key.DeleteValue(name, false);
                else
                    key.SetValue(name, value);
            }
        }

        public JLinkTests(Install install)
        {
            // Deleting the target_*.mem files in that folder is what starts each test from a blank
            // target.
            foreach (string mem in Directory.GetFiles(StandInDir, "target_*.mem"))
                File.Delete(mem);
        }

        public void Dispose()
        {
            // Clears any dialog hook a failed test left behind.
            Ui.Answer = null;
        }

        private static string FindStandIn()
        {
            // Walks up from the base directory until a folder holds stubs/jlink.
            // Path.GetDirectoryName returns null at the root, which ends the loop and fails the
            // assertion. The result is the folder of the first JLink.exe found anywhere beneath
            // it.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !Directory.Exists(Path.Combine(dir, "stubs", "jlink")))
                dir = Path.GetDirectoryName(dir);
            Assert.True(dir != null, "J-Link stand-in not found");
            return Path.GetDirectoryName(Directory.GetFiles(Path.Combine(dir, "stubs", "jlink"), "JLink.exe", SearchOption.AllDirectories).First());
        }

        private static CLinkInterface Link
        {
            get { return (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface"); }
        }

        /// <summary>Picks J-Link in the link-type box and connects as the Connect button does.</summary>
        private static void Connect()
        {
            // Index 1 is J-Link. It is selected even when the window is already connected, and in
            // that case the method returns at once.
            Ui.Invoke(() => Ui.Control<ComboBox>("comboBox_LinkType").SelectedIndex = 1);
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED)
                return;
            Settle();
            // button_connect_Click toggles the connection, which is why Connect checks the state
            // first; Disconnect calls it unconditionally and so expects a live connection.
            Ui.Call("button_connect_Click", null, EventArgs.Empty);
            Ui.WaitUntil(() => ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED && !(bool)Ui.Field(Ui.Main, "m_isConnecting"));
        }

        private static void Disconnect()
        {
            Settle();
            Ui.Call("button_connect_Click", null, EventArgs.Empty);
            Ui.WaitUntil(() => ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED && !(bool)Ui.Field(Ui.Main, "m_isConnecting"));
        }

        private static FileInfo AddFile(string path)
        {
            // With the list cleared, the file added is entry 0, and the wait confirms the window's
            // handler has added it.
            ShareParameter.listFileInfo.Clear();
            Ui.CallOn(Ui.Main, "AddFileToTableAndList", new FileInfo { FilePath = path, LoadFileType = Path.GetFileName(path) });
            Ui.WaitUntil(() => ShareParameter.listFileInfo.Count == 1);
            return ShareParameter.listFileInfo[0];
        }

        private static FileInfo AddFile(string name, uint address, byte[] data)
        {
            return AddFile(Ui.HexFile(name, address, data));
        }

        /// <summary>Writes a file straight to the target (set-up, not a job under test).</summary>
        private static void Flash(string name, uint address, byte[] data)
        {
            uint crc = 0;
            // The link layer's download result must be 0. The returned CRC is not checked.
            Assert.Equal(0, Link.DownloadToDevice(AddFile(name, address, data), ShareParameter.AT32DeviceSerial, new byte[16], ref crc));
        }

        /// <summary>Reads target memory through the link layer.</summary>
        private static byte[] Read(uint address, int size)
        {
            byte[] data = new byte[size];
            // Reads size bytes from address into data at offset 0 and asserts the return code 0.
            Assert.Equal(0, Link.ReadMemory(address, size, data, 0, size, ShareParameter.AT32DeviceSerial));
            return data;
        }

        /// <summary>Calls a handler that shows a dialog of type T and leaves the dialog open.</summary>
        private static T OpenDialog<T>(string handler) where T : Form
        {
            // Settles first so no earlier progress dialog is caught. The hook keeps the first form
            // of type T open by returning None and returns null for all others. BeginInvoke keeps
            // this thread free while the handler shows the dialog.
            Settle();
            T dialog = null;
            Ui.Answer = (form, text) =>
            {
                if (!(form is T))
                    return null;
                dialog = (T)form;
                return DialogResult.None;
            };
            Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, handler, null, EventArgs.Empty)));
            Ui.WaitUntil(() => dialog != null);
            return dialog;
        }

        /// <summary>Lets the dialog left open be closed as every other dialog is.</summary>
        private static void Close(Form dialog)
        {
            Settle();
            // A dialog the program keeps (DownLoadForm) is answered once per Tag.
            dialog.Invoke(new MethodInvoker(() => dialog.Tag = null));
            // With the hook cleared, the dialog gets the same answer as any other. The empty
            // Invoke waits until the window's thread has handled what closing queued.
            Ui.Answer = null;
            Ui.WaitUntil(() => !dialog.Visible);
            Ui.Invoke(() => { });
        }

        /// <summary>
        /// Waits until the main window's progress dialog of the last job has closed and its
        /// ShowDialog has returned (it is shown from a thread of its own, so a little later):
        /// under Mono a job that shows it again before that leaves it open. Then clears the log.
        /// </summary>
        /// <summary>Reads target memory into the memory grid once no progress bar is up.</summary>
        private static byte[] SettledReadGrid(uint address, int size)
        {
            // Settles first so the grid read does not start while the previous job's progress
            // dialog is still up.
            Settle();
            return Ui.ReadGrid(address, size);
        }

        /// <summary>
        /// Waits until the main window's progress dialog has been neither visible nor modal for
        /// more than 300 ms. Any sighting resets the quiet time, and each poll first runs an empty
        /// Invoke so the window's thread has processed its queue. The log is cleared afterwards.
        /// </summary>
        private static void Settle()
        {
            ProgressBarForm progress = (ProgressBarForm)Ui.Field(Ui.Main, "frm_Progress");
            DateTime quiet = DateTime.Now;
            Ui.WaitUntil(() =>
            {
                Ui.Invoke(() => { });
                if (progress.Visible || progress.Modal)
                    quiet = DateTime.Now;
                return DateTime.Now - quiet > TimeSpan.FromMilliseconds(300);
            });
            Ui.ClearLog();
        }

        /// <summary>
        /// Programs the listed file with DownLoadForm's Start button after setting its options,
        /// then puts back the options the shared dialog keeps.
        /// </summary>
        private static void Download(Action<DownLoadForm> options)
        {
            // The erase option is saved before options runs. Options, saving and Start all run in
            // one Invoke on the dialog's thread. Afterwards the erase option is put back and the
            // serial box is unchecked, because the window keeps this DownLoadForm for later tests.
            DownLoadForm dlf = OpenDialog<DownLoadForm>("programeToolStripMenuItem_Click");
            ComboBox erase = (ComboBox)Ui.Field(dlf, "comboBox_EraseOptions");
            CheckBox sn = (CheckBox)Ui.Field(dlf, "cbox_writeSN");
            int eraseIndex = 0;
            dlf.Invoke(new MethodInvoker(() =>
            {
                eraseIndex = erase.SelectedIndex;
                options(dlf);
                Ui.CallOn(dlf, "btn_Start_Click", null, EventArgs.Empty);
            }));
            Ui.WaitUntil(() => !dlf.m_DownloadFlag);
            dlf.Invoke(new MethodInvoker(() =>
            {
                erase.SelectedIndex = eraseIndex;
                sn.Checked = false;
            }));
            Close(dlf);
        }

        private static byte[] Bytes(int count, int seed)
        {
            // seed + 31·i + i/251, truncated to a byte. Bytes(3, 2) is 2, 33, 64. The i/251 term
            // shifts the pattern after every 251 bytes, so it does not simply repeat every 256
            // bytes.
            return Enumerable.Range(0, count).Select(i => (byte)(seed + i * 31 + i / 251)).ToArray();
        }

        private static void EnableProtection()
        {
            Settle();
            Ui.Call("FAPenableToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.WaitForLog("EnableFAP_Program_Success_Info");
        }

        private static int ProtectionLevel()
        {
            int level;
            // IsAccessProtected returns 0 on success and reports the level; the tests expect 1
            // after the plain enable, 2 after the F415 high level, and 0 after disabling.
            Assert.Equal(0, Link.IsAccessProtected(out level, ShareParameter.AT32DeviceSerial));
            return level;
        }

        /// <summary>Connects to a target of another series; the next Connect() is back on AT32F403A.</summary>
        private static void ConnectAs(string series, Action job)
        {
            // Connect followed by Disconnect leaves a disconnected J-Link session from any
            // starting state. The series is passed in ATLINK_STUB_SERIES, which processes started
            // afterwards inherit. The finally block clears it and disconnects, so the next Connect
            // sees an AT32F403A again.
            Connect();
            Disconnect();
            Environment.SetEnvironmentVariable("ATLINK_STUB_SERIES", series);
            try
            {
                Connect();
                job();
            }
            finally
            {
                Environment.SetEnvironmentVariable("ATLINK_STUB_SERIES", null);
                Disconnect();
            }
        }

        [Fact]
        public void WindowBuiltInJLinkModeConnectsDisconnectsAndSwitchesBack()
        {
            Connect();
            Disconnect();
            // The language menu builds the window again from the settings, as a start in J-Link
            // mode does: the QSPI button comes up hidden.
            Ui.Call("简体中文ToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.Call("englishToolStripMenuItem_Click", null, EventArgs.Empty);
            // After both language rebuilds, the link-type box must still show J-Link.
            Assert.Equal(1, Ui.Control<ComboBox>("comboBox_LinkType").SelectedIndex);
            Connect();
            Disconnect();
            Connect();
            // Selecting AT-Link while connected over J-Link must end the J-Link session without
            // the Connect button.
            Ui.Invoke(() => Ui.Control<ComboBox>("comboBox_LinkType").SelectedIndex = 0);
            Ui.WaitUntil(() => ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED && !(bool)Ui.Field(Ui.Main, "m_isConnecting"));
            Assert.Equal("AT-Link", ShareParameter.LinkType);
        }

        [Fact]
        public void SwitchingToJLinkConnectsAndDisconnectsTheTarget()
        {
            Connect();
            Assert.Equal(CLinkInterface.LINK_JLINK, Link.GetLinkType());
            // The commander path is the registry's InstallPath joined with a backslash.
            Assert.Equal(StandInDir + "\\JLink.exe", ShareParameter.JLinkPath);
            Assert.Equal(MCUSERIALS.AT32F403A, ShareParameter.AT32DeviceSerial);
            Assert.Equal("AT32F403AVGT7", ShareParameter.AT32Device);
            Assert.Equal("1024KB", ShareParameter.FlashSize);
            Assert.Equal(2048, ShareParameter.FlashSectorSize);

            Disconnect();
            // Back on AT-Link the link layer talks to the AT-Link probe again.
            Ui.ConnectATLink();
            Assert.Equal(CLinkInterface.LINK_ATLINK, Link.GetLinkType());
        }

        [Fact]
        public void JLinkMenuTakesTheChosenCommanderAndAddsTheDevices()
        {
            Connect();
            // The device file starts as an empty database, and the path and version settings are
            // cleared. Choosing the commander in JlinkSetting must then fill in the version and
            // XML path and add the device entry.
            string xml = Path.Combine(StandInDir, "JLinkDevices.xml");
            File.WriteAllText(xml, "<DataBase />");
            // As after starting with no J-Link in the registry.
            ShareParameter.JLinkPath = ShareParameter.JLinkXMLPath = string.Empty;
            ShareParameter.JlinkVersion = 0;
            JlinkSetting form = OpenDialog<JlinkSetting>("toolStripMenuItem1_Click");
            form.Invoke(new MethodInvoker(() =>
            {
                ((TextBox)Ui.Field(form, "textBox_Path")).Text = StandInDir + "\\JLink.exe";
                Ui.CallOn(form, "button_OK_Click", null, EventArgs.Empty);
            }));
            // Clearing the hook lets the dialog close. The wait on JlinkVersion shows that the OK
            // handler's work has finished.
            Ui.Answer = null;
            Ui.WaitUntil(() => ShareParameter.JlinkVersion == 62003);
            Ui.Invoke(() => { });

            Assert.Equal(StandInDir + "\\JLinkDevices.xml", ShareParameter.JLinkXMLPath);
            Assert.Contains("\"AT32F403AVGT7\"", File.ReadAllText(xml));
            // Choosing a commander leaves the window disconnected, so the test reconnects at the
            // end.
            Assert.Equal(DeviceConnectStatus.DISCONNECTED, ShareParameter.m_ConnectFlag);
            Connect();
        }

        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        public void ProgrammedFileReadsBackAndOnlyEraseAllClearsTheRest(int eraseOption)
        {
            Connect();
            // The program file joins two hex files: the first file's final line (its end record)
            // is dropped and the second file is appended whole. This gives 0x300 bytes at
            // 0x08001000 and 0x90 bytes at 0x08003000, with 0x08001300..0x08002FFF left in
            // between. The bytes at 0x08008000 sit outside the file.
            byte[] other = Bytes(16, 1), a = Bytes(0x300, 2), b = Bytes(0x90, 3);
            Flash("jother.hex", 0x08008000, other);
            string[] first = File.ReadAllLines(Ui.HexFile("ja.hex", 0x08001000, a));
            string[] second = File.ReadAllLines(Ui.HexFile("jb.hex", 0x08003000, b));
            string path = Path.Combine(Environment.CurrentDirectory, "jprogram.hex");
            File.WriteAllLines(path, first.Take(first.Length - 1).Concat(second));
            AddFile(path);

            Download(dlf => ((ComboBox)Ui.Field(dlf, "comboBox_EraseOptions")).SelectedIndex = eraseOption);

            // 0x2000 + 0x90 bytes from 0x08001000 cover both ranges and the gap, which must read
            // as erased 0xFF.
            byte[] grid = SettledReadGrid(0x08001000, 0x2000 + b.Length);
            Assert.Equal(a, grid.Take(a.Length));
            Assert.All(grid.Skip(a.Length).Take(0x2000 - a.Length), x => Assert.Equal(0xFF, x));
            Assert.Equal(b, grid.Skip(0x2000));
            // Only erase option 0 clears the unrelated bytes at 0x08008000; option 2 leaves them.
            Assert.Equal(eraseOption == 0 ? Enumerable.Repeat((byte)0xFF, 16) : other, Read(0x08008000, 16));
        }

        [Fact]
        public void EncryptedFilesAreRefusedOverJLink()
        {
            Connect();
            // An S-record file; the .senc name marks it as encrypted for one AT-Link.
            string path = Path.Combine(Environment.CurrentDirectory, "jenc.senc");
            // One S3 record of 16 bytes at 0x08000000, framed by S0 and S7 records.
            File.WriteAllLines(path, new[] { "S0030000FC", "S3150800000001080F161D242B323940474E555C636A8A", "S70508000000F2" });
            AddFile(path);
            Ui.Invoke(() => Ui.Control<ListView>("listView_MultiFileList").Items[0].Selected = true);
            Settle();
            Ui.Call("programeToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.Call("VerifyMemoryOfFileSizeToolStripMenuItem_Click", null, EventArgs.Empty);
            string refused = CInfoStringName.GetInfoString("JLINK_NotSupport_FileFormat_Info");
            // Both the program and the verify handler must show the refusal, and nothing is
            // written to the target.
            Assert.Equal(new[] { refused, refused }, Ui.Messages);
            Assert.All(Read(0x08000000, 16), x => Assert.Equal(0xFF, x));
        }

        [Fact]
        public void MassEraseLeavesTheFlashErased()
        {
            Connect();
            Flash("jerase.hex", 0x08000000, Enumerable.Repeat((byte)0x5A, 0x100).ToArray());
            Settle();
            Ui.Call("massEraseToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.WaitForLog("MassFlash_Erase_Info");
            Assert.All(Read(0x08000000, 0x100), x => Assert.Equal(0xFF, x));
        }

        [Fact]
        public void ExtFlashEraseErasesTheSpim()
        {
            Connect();
            // These Bank3 settings are shared statics, so they are saved here and restored in
            // finally for the tests that follow.
            string en = ShareParameter.Bank3En, size = ShareParameter.Bank3Size, name = ShareParameter.Bank3TypeName, da = ShareParameter.Bank3FLASHDA;
            int type = ShareParameter.Bank3Type;
            try
            {
                ShareParameter.Bank3En = "true";
                ShareParameter.Bank3Size = "16MB";
                ShareParameter.Bank3TypeName = "EN25QH128A";
                ShareParameter.Bank3Type = 1;
                ShareParameter.Bank3FLASHDA = "0";
                // Byte 1 of Bytes(0x100, 7) is 38, so a value other than 0xFF shows that the write
                // to 0x08400000 took effect before the erase.
                Flash("jspim.hex", 0x08400000, Bytes(0x100, 7));
                Assert.NotEqual(0xFF, Read(0x08400000, 16)[1]);
                Settle();
                Ui.Call("extFlashEraseToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("ExtFlash_Erase_Info");
                Assert.All(Read(0x08400000, 0x100), x => Assert.Equal(0xFF, x));
            }
            finally
            {
                ShareParameter.Bank3En = en;
                ShareParameter.Bank3Size = size;
                ShareParameter.Bank3TypeName = name;
                ShareParameter.Bank3Type = type;
                ShareParameter.Bank3FLASHDA = da;
            }
        }

        [Fact]
        public void SectorEraseErasesOnlyTheCheckedSector()
        {
            Connect();
            // Three 2048-byte sectors from 0x08000000. Item 1 is the second sector,
            // 0x08000800..0x08000FFF, and only it must read 0xFF afterwards.
            byte[] content = Bytes(3 * 2048, 3);
            Flash("jsector.hex", 0x08000000, content);
            SectorBlockEraseForm form = OpenDialog<SectorBlockEraseForm>("setcorEraseToolStripMenuItem_Click");
            Settle();
            form.Invoke(new MethodInvoker(() =>
            {
                ((ListView)Ui.Field(form, "listView_Sectors")).Items[1].Checked = true;
                Ui.CallOn(form, "button_Erase_Click", null, EventArgs.Empty);
            }));
            Ui.WaitForLog("Sector_Erase_Finished_Info");
            Close(form);

            byte[] data = Read(0x08000000, content.Length);
            Assert.Equal(content.Take(2048), data.Take(2048));
            Assert.All(data.Skip(2048).Take(2048), x => Assert.Equal(0xFF, x));
            Assert.Equal(content.Skip(4096), data.Skip(4096));
        }

        [Fact]
        public void VerifyOfTheFileRangeFindsTheFirstDifferingByte()
        {
            Connect();
            byte[] content = Bytes(0x200, 5);
            Flash("jverify.hex", 0x08002000, content);
            // Flipping bit 4 of byte 0x123 puts the first difference at 0x08002000 + 0x123 =
            // 0x08002123, the address the log must name.
            content[0x123] ^= 0x10;
            AddFile("jverify2.hex", 0x08002000, content);
            Ui.Invoke(() => Ui.Control<ListView>("listView_MultiFileList").Items[0].Selected = true);
            Settle();
            Ui.Call("VerifyMemoryOfFileSizeToolStripMenuItem_Click", null, EventArgs.Empty);
            string error = CInfoStringName.GetInfoString("Memory_ReadCheck_Error_Info") + " 0x08002123";
            Ui.WaitUntil(() => Ui.Log.Contains(error));
        }

        [Fact]
        public void FileCrcCheckMatchesTheProgrammedFileOnly()
        {
            Connect();
            // 2·2048 + 10 = 4106 bytes. The first check uses the file Flash left in the list and
            // must match. The second lists a copy with byte 4099 changed and must report an error.
            byte[] content = Bytes(2 * 2048 + 10, 9);
            Flash("jcrc.hex", 0x08000000, content);
            Settle();
            Ui.Call("button_CRC_Click", null, EventArgs.Empty);
            Ui.WaitForLog("Memory_CRCCheck_Success_Info");

            content[2 * 2048 + 3] ^= 1;
            AddFile("jcrc2.hex", 0x08000000, content);
            Settle();
            Ui.Call("button_CRC_Click", null, EventArgs.Empty);
            Ui.WaitForLog("Memory_CRCCheck_Error_Info");
        }

        [Fact]
        public void FlashCrcOfASectorIsTheCrcOfItsWords()
        {
            Connect();
            byte[] sector = Bytes(2048, 4);
            Flash("jflashcrc.hex", 0x08000800, sector);
            // CRC-32 with polynomial 0x04C11DB7, processed MSB first, with an initial value of all
            // ones and no final XOR. It runs over little-endian 32-bit words. Sector index 1 in
            // the dialog is the sector flashed at 0x08000800.
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < sector.Length; i += 4)
            {
                crc ^= BitConverter.ToUInt32(sector, i);
                for (int bit = 0; bit < 32; bit++)
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
            }
            FlashCRCForm form = OpenDialog<FlashCRCForm>("button_FlashCRC_Click");
            Label value = (Label)Ui.Field(form, "label_CRCValue");
            form.Invoke(new MethodInvoker(() =>
            {
                ((ComboBox)Ui.Field(form, "comboBox_StartSector")).SelectedIndex = 1;
                ((ComboBox)Ui.Field(form, "comboBox_EndSector")).SelectedIndex = 1;
                Ui.CallOn(form, "button_GetCRC_Click", null, EventArgs.Empty);
            }));
            // The label is read once it shows a value starting with 0x, and its text is kept
            // before the dialog closes.
            Ui.WaitUntil(() => value.Text.StartsWith("0x"));
            string text = value.Text;
            Close(form);
            Assert.Equal("0x" + crc.ToString("X8"), text);
        }

        [Fact]
        public void AccessProtectionOnBlocksReadingAndOffErasesTheFlash()
        {
            Connect();
            Flash("jfap.hex", 0x08000000, Bytes(0x100, 11));
            EnableProtection();
            Assert.Equal(1, ProtectionLevel());
            Settle();
            // Refreshing the memory view of a protected target must log the read-protected
            // message.
            Ui.Call("buttonMemoryRefresh_Click", null, EventArgs.Empty);
            Ui.WaitForLog("Read_Protected_Info");

            Settle();
            Ui.Call("FAPdisableToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.WaitForLog("Disable_FAP_Success_Info");
            Assert.Equal(0, ProtectionLevel());
            Assert.All(Read(0x08000000, 0x100), x => Assert.Equal(0xFF, x));
        }

        [Fact]
        public void ConnectingToAProtectedTargetRemovesTheProtectionWhenAsked()
        {
            Connect();
            Flash("jlocked.hex", 0x08000000, Bytes(0x100, 13));
            EnableProtection();
            Disconnect();

            // The hook ticks the dialog's disable box on that dialog's own thread and returns OK,
            // so connecting removes the protection and erases the flash.
            Ui.Answer = (form, text) =>
            {
                if (!(form is FAPMessageForm))
                    return null;
                form.Invoke(new MethodInvoker(() => ((CheckBox)Ui.Field(form, "checkBox_DisableFAP")).Checked = true));
                return DialogResult.OK;
            };
            Connect();
            Ui.Answer = null;
            Assert.Equal(MCUSERIALS.AT32F403A, ShareParameter.AT32DeviceSerial);
            Assert.Equal(0, ProtectionLevel());
            Assert.All(Read(0x08000000, 0x100), x => Assert.Equal(0xFF, x));
        }

        [Fact]
        public void UserSystemDataWrittenFromTheDialogIsInTheTarget()
        {
            Connect();
            FormUserSystemData form = OpenDialog<FormUserSystemData>("UserSystemDataToolStripMenuItem_Click");
            Settle();
            ProgressBarForm progress = (ProgressBarForm)Ui.Field(form, "frm_Progress");
            string done = CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed");
            // The result box is answered once the dialog's progress bar has closed.
            Ui.Answer = (f, text) => f == form || (text == done && progress.Visible) ? DialogResult.None : (DialogResult?)null;
            form.Invoke(new MethodInvoker(() =>
            {
                DataTable table = (DataTable)((DataGridView)Ui.Field(form, "dataGridView_W")).DataSource;
                // Sets the first row's value to 0x3C. The target stores every byte followed by its
                // complement, giving A5/5A, FF/00, 3C/C3 and FF/00 at 0x1FFFF800.
                table.Rows[0][1] = "3C";
                Ui.CallOn(form, "buttonApply_Click", null, EventArgs.Empty);
            }));
            Ui.WaitUntil(() => Ui.Messages.Contains(done));
            Close(form);
            Assert.Equal(new byte[] { 0xA5, 0x5A, 0xFF, 0x00, 0x3C, 0xC3, 0xFF, 0x00 }, Read(0x1FFFF800, 8));
        }

        [Fact]
        public void SystemMemoryEraseErasesTheBootMemory()
        {
            ConnectAs("AT32F415", () =>
            {
                Assert.Equal(MCUSERIALS.AT32F415, ShareParameter.AT32DeviceSerial);
                // The F415 system memory is written at 0x1FFFAC00 and must read 0xFF after the
                // erase.
                Flash("jsys.hex", 0x1FFFAC00, Bytes(0x100, 8));
                Settle();
                Ui.Call("SysMemoEraseToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("SysMemo_Erase_Info");
                Assert.All(Read(0x1FFFAC00, 0x100), x => Assert.Equal(0xFF, x));
            });
        }

        [Fact]
        public void HighLevelProtectionOfAnF415IsRemovedAgain()
        {
            ConnectAs("AT32F415", () =>
            {
                Flash("jhigh.hex", 0x08000000, Bytes(0x100, 12));
                Settle();
                Ui.Call("FAPLevel2enableToolStripMenuItem_415_Click", null, EventArgs.Empty);
                Ui.WaitForLog("EnableFAP_Program_Success_Info");
                Assert.Equal(2, ProtectionLevel());
                Settle();
                Ui.Call("FAPDisableToolStripMenuItem_415_Click", null, EventArgs.Empty);
                Ui.WaitForLog("Disable_FAP_Success_Info");
                Assert.Equal(0, ProtectionLevel());
                Assert.All(Read(0x08000000, 0x100), x => Assert.Equal(0xFF, x));
            });
        }

        [Fact]
        public void ProgrammingWritesTheSerialNumber()
        {
            Connect();
            AddFile("jsn.hex", 0x08001000, Bytes(0x100, 2));
            Download(dlf =>
            {
                ((CheckBox)Ui.Field(dlf, "cbox_writeSN")).Checked = true;
                ((TextBox)Ui.Field(dlf, "textBox_SNAddr")).Text = "08002000";
                ((TextBox)Ui.Field(dlf, "textBox_SNNum")).Text = "12345678";
                ((TextBox)Ui.Field(dlf, "textBox_SNStep")).Text = "1";
            });
            // The serial number text 12345678 is taken as hex and stored little-endian at
            // 0x08002000 as 78 56 34 12; the byte after it stays 0xFF.
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12, 0xFF }, Read(0x08002000, 16).Take(5));
        }
    }
}
