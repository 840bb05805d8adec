/*
 * Tests for making a file that is encrypted for one probe serial and for upgrading the probe's own
 * firmware, driven through the main window's private handlers and fields. Firmware tests build a
 * 32 KB image with a version block, encrypt it with FirmwareKey and push it through
 * ATLinkFWUpgrade on a link the test opens itself; afterwards they read the version back the same
 * way. Window-driven tests set Ui.Answer to catch dialogs and poll shared state from the test
 * thread with Until. They reset Ui.Answer in finally blocks so a failing test does not leave its
 * hook for the next one. The internal helpers are also usable from other classes in the test
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// Encrypted files made for one probe (File ▸ Make Encrypted File) and the probe firmware
    /// upgrade (Help menu), against the AT-Link stand-in.
    /// </summary>
    public class FirmwareAndFilesTests
    {
        /// <summary>
        /// Probe serial used both as the string key for Encryption and as the text typed into the
        /// serial boxes; the refusal test checks that shorter or dashed serials are rejected while
        /// this one is accepted.
        /// </summary>
        private const string ProbeSerial = "AB12CD34EF56000000000001";
        /// <summary>
        /// Integer key passed to the int overload of ByteDataEncryption for firmware images; the
        /// upgrade tests assert that the program accepts images encrypted with it.
        /// </summary>
        private const int FirmwareKey = 0x7F746071;

        /// <summary>
        /// The window's private m_LinkInterface, read by reflection, so target reads go through the
        /// connection the window itself holds.
        /// </summary>
        private static CLinkInterface Link
        {
            get { return (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface"); }
        }

        /// <summary>
        /// The probe's version bytes (major, minor, patch, hardware), read through a link of the
        /// test's own so the window is not connected again.
        /// </summary>
        internal static byte[] ProbeVersion()
        {
            byte[] version = new byte[4];
            // GetATLINKVersion returns 0 on success and fills the four bytes; index 3 is the
            // hardware byte that the firmware images must copy.
            Assert.Equal(0, OwnLink().GetATLINKVersion(version));
            return version;
        }

        private static CLinkInterface OwnLink()
        {
            // The library is initialised and its device list fetched before ATLINKOpen(null); the
            // count and names are discarded, and the open is asserted to succeed.
            CLinkInterface link = new CLinkInterface();
            byte count;
            DeviceNameInfo names;
            ATLINKLIB.ATLINK_Init();
            ATLINKLIB.ATLINK_GetATLinkDeviceList(out count, out names);
            Assert.True(link.ATLINKOpen(null));
            return link;
        }

        /// <summary>An encrypted 32 KB probe image whose version block names version (0xMMmmpp) and hw.</summary>
        internal static string FirmwareFile(string name, int version, byte hw)
        {
            // 0x8000 bytes (32 KB) of 0xFF. The version block sits at 0x4000: "ATLINK" in ASCII,
            // then the version big-endian, then hw. For example, 0x030507 gives 0x03, 0x05, 0x07
            // at 0x4006..0x4008, which is what ProbeVersion().Take(3) later reads back.
            byte[] image = Enumerable.Repeat((byte)0xFF, 0x8000).ToArray();
            Encoding.ASCII.GetBytes("ATLINK").CopyTo(image, 0x4000);
            image[0x4006] = (byte)(version >> 16);
            image[0x4007] = (byte)(version >> 8);
            image[0x4008] = (byte)version;
            image[0x4009] = hw;
            byte[] encrypted = null;
            // ByteDataEncryption allocates the output array and returns it through the ref
            // argument; it starts as null.
            Encryption.ByteDataEncryption(image.Length, FirmwareKey, image, ref encrypted);
            // The file goes to the current directory and is overwritten on every call with the
            // same name.
            string path = Path.Combine(Environment.CurrentDirectory, name);
            File.WriteAllBytes(path, encrypted);
            return path;
        }

        /// <summary>Puts the probe at version through the program's upgrade routine.</summary>
        internal static void SetProbeFirmware(int version)
        {
            CLinkInterface link = OwnLink();
            byte[] before = new byte[4];
            // The probe's present hardware byte (before[3]) is copied into the image so that the
            // hardware check passes; the refusal test flips that byte's low bit to make it fail.
            Assert.Equal(0, link.GetATLINKVersion(before));
            Assert.True(ATLinkFWUpgrade.ATLinkFWUpdate(link, FirmwareFile("set.benc", version, before[3])));
        }

        /// <summary>
        /// Waits without waking the window's thread: under Mono a worker thread's write to a text
        /// box can hang while that thread takes the window's events.
        /// </summary>
        internal static void Until(Func<bool> condition)
        {
            // Polls every 50 ms for up to 60 s. The condition is checked before the deadline, so
            // one that is already true returns at once. On timeout the assertion fails and lists
            // every message shown so far.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                if (DateTime.Now >= end) { System.Diagnostics.Process.Start("kill", "-QUIT " + System.Diagnostics.Process.GetCurrentProcess().Id).WaitForExit(); Thread.Sleep(2000); } // TEMPDEBUG
                Assert.True(DateTime.Now < end, "timed out; messages: " + string.Join(" | ", Ui.Messages));
                Thread.Sleep(50);
            }
        }

        internal static bool Logged(string key)
        {
            // True when the localized string for key appears anywhere in the txt_CheckSum log box.
            return Ui.Control<TextBox>("txt_CheckSum").Text.Contains(Text(key));
        }

        /// <summary>Ui.ConnectATLink, waiting until the connect thread has ended.</summary>
        internal static void Connect()
        {
            // Returning early lets every test call Connect, whatever state an earlier test left
            // behind.
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED && ShareParameter.LinkType == "AT-Link")
                return;
            // Index 0 of the link-type box is AT-Link; the J-Link tests use index 1 and expect
            // "AT-Link" after going back to 0.
            Ui.Invoke(() => Ui.Control<ComboBox>("comboBox_LinkType").SelectedIndex = 0);
            ShareParameter.ShowFWUpgradeBox = false;
            Ui.Call("ConnectOperation");
            // Both conditions are awaited because the connected flag alone does not show that the
            // connect thread has finished.
            Until(() => ShareParameter.m_ConnectFlag == DeviceConnectStatus.LINK_MCU_CONNECTED && !(bool)Ui.Field(Ui.Main, "m_isConnecting"));
        }

        /// <summary>Waits until the upgrade thread has shown its result, disconnected and closed its progress bar.</summary>
        internal static void WaitForUpgradeEnd()
        {
            ProgressBarForm progress = (ProgressBarForm)Ui.Field(Ui.Main, "frm_Progress");
            Button connect = Ui.Control<Button>("button_connect");
            // All three must hold together: the upgrade flag cleared, the connect button back to
            // its Connect caption after the disconnect, and the progress form hidden.
            Until(() => !(bool)Ui.Field(Ui.Main, "m_updateFWFlag") && connect.Text == Text("Connect_Opration_Info") && !progress.Visible);
        }

        /// <summary>Answers the firmware file dialog with path through its own OK button.</summary>
        private static DialogResult? PickFirmware(Form form, string path)
        {
            // Used as a Ui.Answer hook. It returns null for any form that is not an ATLinkFWPath.
            ATLinkFWPath dialog = form as ATLinkFWPath;
            if (dialog == null)
                return null;
            // The guard queues the OK click only once per path, even if the hook is called again
            // for the same dialog. BeginInvoke lets the hook return first. Because the hook
            // returns None, the dialog's own OK handler decides how it closes.
            if (dialog.m_FWFilePath != path)
            {
                dialog.m_FWFilePath = path;
                dialog.BeginInvoke(new MethodInvoker(() => Ui.CallOn(dialog, "button_OK_Click", null, EventArgs.Empty)));
            }
            return DialogResult.None;
        }

        /// <summary>Fills MakeEnFile as a user would and presses Encrypt; returns the last message shown.</summary>
        private static string Encrypt(MakeEnFile form, string source, string serial)
        {
            string message = null;
            Ui.Invoke(() =>
            {
                // The private m_OriginalFilePath is what the browse step would set. The text boxes
                // are filled to match, with a null source shown as empty text.
                typeof(MakeEnFile).GetField("m_OriginalFilePath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, source);
                ((TextBox)Ui.Field(form, "txt_OriginalFile")).Text = source ?? string.Empty;
                ((TextBox)Ui.Field(form, "txt_InputSN")).Text = serial;
                // The log is cleared first, so LastOrDefault is a message raised by this click, or
                // null if none was raised. Reading it is done under the lock on Ui.Messages.
                Ui.ClearLog();
                Ui.CallOn(form, "button_OK_Click", null, EventArgs.Empty);
                lock (Ui.Messages)
                    message = Ui.Messages.LastOrDefault();
            });
            return message;
        }

        internal static string Text(string key)
        {
            return CInfoStringName.GetInfoString(key);
        }

        [Fact]
        public void EncryptionGivesOtherBytesAndDecryptionGivesTheInputBack()
        {
            // 512 bytes counting 0..255 twice; both the string-key and the int-key overloads must
            // change the bytes and restore them exactly.
            byte[] plain = Enumerable.Range(0, 512).Select(i => (byte)i).ToArray();
            byte[] cipher = null, back = null;
            Encryption.ByteDataEncryption(plain.Length, ProbeSerial, plain, ref cipher);
            Encryption.ByteDataDecryption(cipher.Length, ProbeSerial, cipher, ref back);
            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, back);

            Encryption.ByteDataEncryption(plain.Length, FirmwareKey, plain, ref cipher);
            Encryption.ByteDataDecryption(cipher.Length, FirmwareKey, cipher, ref back);
            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, back);
        }

        [Fact]
        public void MadeEncryptedFileProgramsAndVerifies()
        {
            Connect();
            // 0x240 bytes (576) with a pattern that is not all one value, so the read-back at the
            // end is meaningful.
            byte[] content = Enumerable.Range(0, 0x240).Select(i => (byte)(i * 7 + 3)).ToArray();
            // A folder whose path is longer than the dialog's path box.
            string folder = Directory.CreateDirectory(Path.Combine(Environment.CurrentDirectory, "firmware encrypted for the production line")).Name;
            string hex = Ui.HexFile(Path.Combine(folder, "secret.hex"), 0x08003000, content);
            string henc = Path.ChangeExtension(hex, ".henc");

            MakeEnFile maker = null;
            DownLoadForm dlf = (DownLoadForm)Ui.Field(Ui.Main, "dlf");
            // Records the MakeEnFile as it appears and returns None for it and for the shared
            // DownLoadForm, so both stay open for the test to drive; every other form gets null.
            Ui.Answer = (form, text) =>
            {
                if (form is MakeEnFile)
                    maker = (MakeEnFile)form;
                return form == maker || form == dlf ? DialogResult.None : (DialogResult?)null;
            };
            try
            {
                // The handler is queued on the window's thread so this thread can keep polling
                // while the handler shows the form.
                Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, "MakeEnFileMenuItem_Click", null, EventArgs.Empty)));
                Until(() => maker != null && maker.Visible);
                Assert.Equal(Text("Encryption_File_Finished_Info"), Encrypt(maker, hex, ProbeSerial));
                Ui.Invoke(() => maker.Close());
                // The .henc file sits beside the hex file and must differ from it as text.
                Assert.NotEqual(File.ReadAllText(hex), File.ReadAllText(henc));

                // With the list cleared, the added .henc file is the only entry, and the wait
                // confirms that it arrived.
                ShareParameter.listFileInfo.Clear();
                Ui.CallOn(Ui.Main, "AddFileToTableAndList", new FileInfo { FilePath = henc, LoadFileType = Path.GetFileName(henc) });
                Until(() => ShareParameter.listFileInfo.Count == 1);
                Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, "programeToolStripMenuItem_Click", null, EventArgs.Empty)));
                Until(() => dlf.Visible);
                Ui.ClearLog();
                dlf.Invoke(new MethodInvoker(() =>
                {
                    ((TextBox)Ui.Field(dlf, "textBox_KeyForVerify")).Text = ProbeSerial;
                    Ui.CallOn(dlf, "btn_Start_Click", null, EventArgs.Empty);
                }));
                // m_DownloadFlag goes false once programming and verification have finished.
                Until(() => !dlf.m_DownloadFlag);
                Assert.True(Logged("Verification_OK_Info"));
                dlf.Invoke(new MethodInvoker(() => Ui.CallOn(dlf, "button_close_Click", null, EventArgs.Empty)));
            }
            finally
            {
                Ui.Answer = null;
                ShareParameter.listFileInfo.Clear();
            }
            // The plaintext is found at 0x08003000 on the target, so the encrypted file was
            // decrypted before it was written.
            Assert.Equal(content, ProbeTarget.Read(Link, 0x08003000, content.Length));
        }

        [Theory]
        [InlineData("AB-12345", true, "Encryption_Key_Error_Info")]
        [InlineData("AB123", true, "Encryption_Key_Error_Info")]
        [InlineData(ProbeSerial, false, "Encryption_File_Error_Info")]
        public void MakeEnFileRefusesABadSerialOrNoFile(string serial, bool withFile, string key)
        {
            string hex = Ui.HexFile("refused.hex", 0x08000000, new byte[16]);
            // An old .henc from a previous run is removed so the final File.Exists check shows
            // that this refusal wrote nothing.
            File.Delete(Path.ChangeExtension(hex, ".henc"));
            MakeEnFile form = null;
            // The form is built on the window's thread but never shown; Encrypt drives its OK
            // handler directly.
            Ui.Invoke(() => form = new MakeEnFile(Link));
            Assert.Equal(Text(key), Encrypt(form, withFile ? hex : null, serial));
            Ui.Invoke(() => form.Dispose());
            Assert.False(File.Exists(Path.ChangeExtension(hex, ".henc")));
        }

        [Theory]
        [InlineData("plain.bin", ".benc")]
        [InlineData("plain.srec", ".senc")]
        public void EncryptedBinAndSrecFilesDecryptToTheirSource(string name, string extension)
        {
            byte[] content = Enumerable.Range(0, 0x53).Select(i => (byte)(i * 11 + 1)).ToArray();
            string source = Path.Combine(Environment.CurrentDirectory, name);
            // The .bin source is the raw bytes; the .srec source holds the same bytes as S3
            // records starting at 0x08000400.
            if (extension == ".benc")
                File.WriteAllBytes(source, content);
            else
                File.WriteAllLines(source, SrecLines(0x08000400, content));
            MakeEnFile form = null;
            Ui.Invoke(() => form = new MakeEnFile(Link));
            Assert.Equal(Text("Encryption_File_Finished_Info"), Encrypt(form, source, ProbeSerial));
            Ui.Invoke(() => form.Dispose());

            FileInfo made = new FileInfo { FilePath = Path.ChangeExtension(source, extension), LoadFileType = Path.GetFileName(Path.ChangeExtension(source, extension)) };
            // OpenFile returns 0 on success. The first part's pData still holds the encrypted
            // bytes, which decrypt with the serial back to the source content.
            Assert.Equal(0, FileOperation.OpenFile(ref made));
            byte[] plain = null;
            Encryption.ByteDataDecryption(made.partInfo[0].PartSize, ProbeSerial, made.partInfo[0].pData, ref plain);
            Assert.Equal(content, plain);
        }

        /// <summary>
        /// Builds S3 records of at most 16 data bytes. The count byte is 5 + n (4 address bytes, n
        /// data bytes, 1 checksum). The address is big-endian, from reversing BitConverter's
        /// little-endian bytes. The checksum is the one's complement of the low byte of the sum of
        /// count, address and data. For 0x53 bytes this gives five 16-byte records and one 3-byte
        /// record with count 0x08.
        /// </summary>
        private static IEnumerable<string> SrecLines(uint address, byte[] data)
        {
            for (int i = 0; i < data.Length; i += 16)
            {
                byte[] at = BitConverter.GetBytes(address + (uint)i).Reverse().ToArray();
                byte[] record = new[] { (byte)(5 + Math.Min(16, data.Length - i)) }.Concat(at).Concat(data.Skip(i).Take(16)).ToArray();
                yield return "S3" + string.Concat(record.Select(b => b.ToString("X2"))) + ((byte)~record.Sum(b => b)).ToString("X2");
            }
            // Fixed S9 terminator with start address 0.
            yield return "S9030000FC";
        }

        [Fact]
        public void UpgradeThroughTheLinkLeavesTheProbeAtTheFilesVersion()
        {
            // 0x030507 should read back as 3, 5, 7; the hardware byte is left out of the
            // comparison.
            SetProbeFirmware(0x030507);
            Assert.Equal(new byte[] { 3, 5, 7 }, ProbeVersion().Take(3));
        }

        [Fact]
        public void BuiltInFirmwareUpgradeFromTheHelpMenu()
        {
            // The probe is first set to 3.0.9 so that it differs from the built-in image, which
            // the assertion expects to leave the probe at 3.1.0.
            SetProbeFirmware(0x030009);
            Connect();
            Ui.ClearLog();
            Ui.Call("ATLinkFWUpdateToolStripMenuItem_Click", null, EventArgs.Empty);
            WaitForUpgradeEnd();
            Assert.Contains(Text("ATLink_FWUpdata_Finished_Reconnect_Info"), Ui.Messages);
            Assert.Equal(new byte[] { 3, 1, 0 }, ProbeVersion().Take(3));
        }

        [Fact]
        public void FirmwareUpgradeFromAChosenFile()
        {
            // The chosen file carries the probe's own hardware byte, so only the version (3.2.0)
            // changes.
            string file = FirmwareFile("chosen.benc", 0x030200, ProbeVersion()[3]);
            Connect();
            Ui.ClearLog();
            Ui.Answer = (form, text) => PickFirmware(form, file);
            try
            {
                Ui.Call("ATLinkFWUpdateManualtoolStripMenuItem_Click", null, EventArgs.Empty);
                WaitForUpgradeEnd();
            }
            finally
            {
                Ui.Answer = null;
            }
            Assert.Equal(new byte[] { 3, 2, 0 }, ProbeVersion().Take(3));
        }

        [Theory]
        [InlineData(true, "Open_File_Failed_Info")]
        [InlineData(false, "ATLink_FileFWNotMatchHW_Info")]
        public void ChosenFirmwareThatIsCorruptOrForOtherHardwareIsRefused(bool corrupt, string key)
        {
            Connect();
            byte[] before = ProbeVersion();
            // The corrupt case keeps the right hardware byte but flips bits in the encrypted byte
            // at 0x4000, where the version block begins. The other case is well-formed but has the
            // hardware byte's low bit flipped. Each case expects its own last message and an
            // unchanged probe version.
            string file = FirmwareFile("refused.benc", 0x030300, corrupt ? before[3] : (byte)(before[3] ^ 1));
            if (corrupt)
            {
                byte[] data = File.ReadAllBytes(file);
                data[0x4000] ^= 0x5A;
                File.WriteAllBytes(file, data);
            }
            Ui.ClearLog();
            Ui.Answer = (form, text) => PickFirmware(form, file);
            try
            {
                Ui.Call("ATLinkFWUpdateManualtoolStripMenuItem_Click", null, EventArgs.Empty);
            }
            finally
            {
                Ui.Answer = null;
            }
            // The refusal is the last message shown, read under the lock; the version read
            // afterwards must equal the one taken before.
            lock (Ui.Messages)
                Assert.Equal(Text(key), Ui.Messages.Last());
            Assert.Equal(before, ProbeVersion());
        }
    }
}
