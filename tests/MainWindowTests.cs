/*
 * Drives the main window through its own event handlers and checks what the user would see: grids,
 * file list, buttons, log messages and the saved configuration. The helpers reach private members
 * through Ui.Field, Ui.Call and Ui.CallOn, answer dialogs through the Ui.Answer callback, and poll
 * with Ui.WaitUntil or Ui.WaitForLog where the window works on another thread. ShareParameter is
 * static state that all tests share, so tests clear the file list before use or wrap their work in
 * KeepingSettings, and each one that sets Ui.Answer resets it to null in a finally block. Flash
 * contents are set up by downloading through the window's own CLinkInterface and read back through
 * Ui.ReadGrid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// The main window's jobs through its own handlers, against the AT-Link stand-in.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Clears the shared list first, so the returned entry is the only one and later lookups by
        /// index 0 find it.
        /// </summary>
        private static FileInfo AddFile(string name, uint address, byte[] data)
        {
            ShareParameter.listFileInfo.Clear();
            string path = Ui.HexFile(name, address, data);
            FileInfo file = new FileInfo { FilePath = path, LoadFileType = name };
            // The list grows only after this call returns, so the count is polled rather than
            // checked at once.
            Ui.CallOn(Ui.Main, "AddFileToTableAndList", file);
            Ui.WaitUntil(() => ShareParameter.listFileInfo.Count == 1);
            return ShareParameter.listFileInfo[0];
        }

        /// <summary>
        /// The menu handler opens the download form modally, so it is posted with BeginInvoke; an
        /// Invoke would block until that form closed.
        /// </summary>
        [Fact]
        public void ProgrammedFileReadsBackInTheMemoryGrid()
        {
            Ui.ConnectATLink();
            // 0x300 bytes of a repeating pattern, each byte (i * 13 + 7) truncated to 8 bits; for
            // example i = 20 gives 267, stored as 0x0B.
            byte[] content = Enumerable.Range(0, 0x300).Select(i => (byte)(i * 13 + 7)).ToArray();
            AddFile("program.hex", 0x08001000, content);

            DownLoadForm dlf = (DownLoadForm)Ui.Field(Ui.Main, "dlf");
            // Only the download form gets DialogResult.None; every other form gets null.
            Ui.Answer = (form, text) => form == dlf ? DialogResult.None : (DialogResult?)null;
            try
            {
                Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, "programeToolStripMenuItem_Click", null, EventArgs.Empty)));
                Ui.WaitUntil(() => dlf.Visible);
                dlf.Invoke(new MethodInvoker(() => Ui.CallOn(dlf, "btn_Start_Click", null, EventArgs.Empty)));
                // The download has finished once m_DownloadFlag is false; the form is checked as
                // hidden only after Answer is reset.
                Ui.WaitUntil(() => !dlf.m_DownloadFlag);
            }
            finally
            {
                Ui.Answer = null;
            }
            Ui.WaitUntil(() => !dlf.Visible);

            Assert.Equal(content, Ui.ReadGrid(0x08001000, content.Length));
        }

        /// <summary>
        /// Programs 0x5A into the first 0x100 bytes and confirms it reads back before erasing, so
        /// the final 0xFF check cannot pass on a flash that was already blank.
        /// </summary>
        [Fact]
        public void MassEraseLeavesTheFlashErased()
        {
            Ui.ConnectATLink();
            FileInfo file = AddFile("erase.hex", 0x08000000, Enumerable.Repeat((byte)0x5A, 0x100).ToArray());
            uint crc = 0;
            CLinkInterface link = (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface");
            Assert.Equal(0, link.DownloadToDevice(file, ShareParameter.AT32DeviceSerial, new byte[0x27FF8], ref crc));
            Assert.All(Ui.ReadGrid(0x08000000, 0x100), b => Assert.Equal(0x5A, b));
            // The log is cleared so WaitForLog matches the erase's own message, not one left from
            // earlier work.
            Ui.ClearLog();
            Ui.Call("massEraseToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.WaitForLog("MassFlash_Erase_Info");
            Assert.All(Ui.ReadGrid(0x08000000, 0x100), b => Assert.Equal(0xFF, b));
        }

        private static string Text(string key)
        {
            return CInfoStringName.GetInfoString(key);
        }

        /// <summary>
        /// Reads the node from the configuration file on disk, so a check sees only what the
        /// program has actually saved.
        /// </summary>
        private static string Config(string node)
        {
            return OperateXML.GetXMLNodeInnerText(OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath), "Configuration/" + node);
        }

        /// <summary>
        /// Empties the list and the current file, then redraws the window's list from the empty
        /// collection so the UI matches.
        /// </summary>
        private static void ClearFiles()
        {
            ShareParameter.listFileInfo.Clear();
            ShareParameter.SetCurrentfileNULL();
            Ui.Call("AddFileInfoToUIList", ShareParameter.listFileInfo);
        }

        /// <summary>Adds files to the list as the Add button's thread does, without clearing it.</summary>
        private static void AddMore(params string[] paths)
        {
            foreach (string path in paths)
            {
                // The count is taken before each add because a refused file leaves it unchanged
                // and the wait below would then time out.
                int count = ShareParameter.listFileInfo.Count;
                Ui.CallOn(Ui.Main, "AddFileToTableAndList", new FileInfo { FilePath = path, LoadFileType = Path.GetFileName(path) });
                Ui.WaitUntil(() => ShareParameter.listFileInfo.Count == count + 1);
            }
        }

        /// <summary>
        /// Each entry is the file name (sub-item 1) and its address range (sub-item 3), for example
        /// "r1.hex 08001000-0800101F".
        /// </summary>
        private static string[] ListedRanges()
        {
            string[] ranges = null;
            Ui.Invoke(() => ranges = Ui.Control<ListView>("listView_MultiFileList").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + " " + i.SubItems[3].Text).ToArray());
            return ranges;
        }

        /// <summary>
        /// Returns null when the grid has no DataTable bound; column 0 holds the row address, and
        /// for a byte grid columns 1 to 16 hold the data and column 17 the text.
        /// </summary>
        private static string[] GridRow(string grid, int row)
        {
            string[] cells = null;
            Ui.Invoke(() =>
            {
                DataTable table = (DataTable)Ui.Control<DataGridView>(grid).DataSource;
                cells = table == null ? null : table.Rows[row].ItemArray.Select(c => c.ToString()).ToArray();
            });
            return cells;
        }

        /// <summary>
        /// Writes a fixed header line, one S3 record per 16 data bytes with a 4-byte address, and a
        /// fixed closing line.
        /// </summary>
        private static string SRecFile(string name, uint address, byte[] data)
        {
            List<string> lines = new List<string> { "S0030000FC" };
            for (int i = 0; i < data.Length; i += 16)
            {
                // The count byte covers the data plus 4 address bytes and 1 checksum byte, so a
                // full record has 16 + 5 = 21 (0x15); the address bytes are reversed so they come
                // out most significant first on a little-endian host.
                byte[] record = new[] { (byte)(Math.Min(16, data.Length - i) + 5) }.Concat(BitConverter.GetBytes(address + (uint)i).Reverse()).Concat(data.Skip(i).Take(16)).ToArray();
                // The checksum is the ones' complement of the low byte of the sum of the count,
                // address and data bytes.
                lines.Add("S3" + string.Concat(record.Concat(new[] { (byte)~record.Sum(b => b) }).Select(b => b.ToString("X2"))));
            }
            lines.Add("S70500000000FA");
            string path = Path.Combine(Environment.CurrentDirectory, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>A saved hex or srec file as the program reads it: start address and data.</summary>
        private static Tuple<uint, byte[]> Image(string path)
        {
            // Goes through the program's own reader, so saved files are checked the way the
            // program would load them.
            FileInfo file = new FileInfo { FilePath = path, LoadFileType = Path.GetFileName(path) };
            Assert.Equal(0, FileOperation.OpenFile(ref file));
            // The start address comes from the first part only, and the parts' used bytes are
            // joined end to end, so a gap between parts does not show in the bytes.
            return Tuple.Create(file.partInfo[0].PartStartAddress, file.partInfo.SelectMany(p => p.pData.Take(p.PartSize)).ToArray());
        }

        /// <summary>Programs data into the target flash (set-up for the memory grid).</summary>
        private static void Program(uint address, byte[] data)
        {
            Ui.ConnectATLink();
            FileInfo file = new FileInfo { FilePath = Ui.HexFile("flash.hex", address, data), LoadFileType = "flash.hex" };
            Assert.Equal(0, FileOperation.OpenFile(ref file));
            // The file is checked against the memory layout before download, as the window does
            // before programming.
            ShareParameter.CheckFileInMemoPos(ref file);
            uint crc = 0;
            CLinkInterface link = (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface");
            Assert.Equal(0, link.DownloadToDevice(file, ShareParameter.AT32DeviceSerial, new byte[0x27FF8], ref crc));
        }

        /// <summary>
        /// Runs action answering the program's dialogs as a user would: types fileName into a
        /// file dialog and presses its Open/Save button, types address into an address form and
        /// presses OK.
        /// </summary>
        private static void Typing(string fileName, string address, Action action)
        {
            // Remembers each form already answered, so a form that passes through Answer more than
            // once is typed into only once.
            HashSet<Form> typed = new HashSet<Form>();
            Ui.Answer = (form, text) =>
            {
                // A file dialog is recognised by its window type name, and the FileDialog itself
                // is taken from that window's owner field.
                FileDialog dialog = form.GetType().Name == "DialogForm" ? Ui.Field(form, "owner") as FileDialog : null;
                if (dialog == null && !(form is BinFileAddressForm) && !(form is MemoryStartAddressForm))
                    return null;
                // Answer can be called from more than one thread, so additions to the set are
                // locked.
                lock (typed)
                    if (typed.Add(form))
                        form.BeginInvoke(new MethodInvoker(() =>
                        {
                            if (dialog != null)
                            {
                                ((ComboBox)Ui.Field(dialog, "fileNameComboBox")).Text = fileName;
                                // Calls FileDialog's non-public OnClickOpenSaveButton through
                                // reflection, as pressing Open or Save would.
                                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
                            }
                            else
                            {
                                ((TextBox)Ui.Field(form, "textBox_Address")).Text = address;
                                Ui.CallOn(form, "button_OK_Click", null, EventArgs.Empty);
                            }
                        }));
                // Every form this callback handles gets DialogResult.None; forms it ignores got
                // null above.
                return DialogResult.None;
            };
            try
            {
                action();
            }
            finally
            {
                Ui.Answer = null;
            }
        }

        /// <summary>Runs action and puts the shared settings and the working folder back.</summary>
        private static void KeepingSettings(Action action)
        {
            // The empty Invoke returns only after the UI thread has run it, so delegates queued
            // before it have run before the settings are copied.
            Ui.Invoke(() => { });
            // Only static fields that can be written are copied: const and readonly fields are
            // left out, since SetValue could not put them back.
            FieldInfo[] fields = typeof(ShareParameter).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
            object[] values = fields.Select(f => f.GetValue(null)).ToArray();
            // The list's field keeps the same list object, so restoring the field alone would keep
            // any changes made to it; its contents are copied here and put back below.
            List<FileInfo> files = ShareParameter.listFileInfo.ToList();
            string cwd = Environment.CurrentDirectory;
            try
            {
                action();
            }
            finally
            {
                // The working folder is restored before the fields, and the finally block runs
                // even when action throws, so a failing test does not change later ones.
                Environment.CurrentDirectory = cwd;
                for (int i = 0; i < fields.Length; i++)
                    fields[i].SetValue(null, values[i]);
                ShareParameter.listFileInfo.Clear();
                ShareParameter.listFileInfo.AddRange(files);
            }
        }

        /// <summary>Starts the program once more in dir, on a thread of its own, and hands its window to check.</summary>
        private static void StartIn(string dir, Action<MainForm, MainFunctionForm> check)
        {
            // The working folder is changed and left changed here, so callers wrap this in
            // KeepingSettings.
            Environment.CurrentDirectory = dir;
            Exception error = null;
            // A new STA thread gives the window its own UI thread, separate from the running
            // window.
            Thread thread = new Thread(() =>
            {
                MainForm form = new MainForm();
                try
                {
                    // The check runs right after construction, with no message loop running on
                    // this thread.
                    check(form, (MainFunctionForm)Ui.Field(form, "m_obChildForm"));
                }
                catch (Exception e)
                {
                    // The exception is kept and the form is still disposed, so a failed check
                    // leaves no window open.
                    error = e;
                }
                form.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Runs action from the UI thread's message loop, as a click does: through Invoke it would
        /// run in the caller's context, which takes back the UI culture it sets.
        /// </summary>
        private static void FromLoop(Action action)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            Exception error = null;
            Ui.Invoke(() =>
            {
                // The timer is created on the UI thread, so its Tick is raised from that thread's
                // message loop, as a click would be.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 1 };
                timer.Tick += (s, e) =>
                {
                    // Disposing the timer in its first Tick stops further ticks, so action runs
                    // once.
                    timer.Dispose();
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    done.Set();
                };
                timer.Start();
            });
            // Fails the test if action has not finished within 60 seconds.
            Assert.True(done.WaitOne(60000));
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Compares a start address and data by value; plain Tuple equality would compare the byte
        /// arrays by reference.
        /// </summary>
        private class ImageComparer : IEqualityComparer<Tuple<uint, byte[]>>
        {
            public bool Equals(Tuple<uint, byte[]> a, Tuple<uint, byte[]> b)
            {
                return a.Item1 == b.Item1 && a.Item2.SequenceEqual(b.Item2);
            }

            /// <summary>
            /// Uses the address alone, so images that compare equal always have equal hash codes.
            /// </summary>
            public int GetHashCode(Tuple<uint, byte[]> image)
            {
                return (int)image.Item1;
            }
        }

        [Fact]
        public void StartUpCreatesAMissingConfigAndRestoresASavedOne()
        {
            // A new empty folder with a unique name, so the first start finds no configuration
            // file.
            string dir = Path.Combine(Environment.CurrentDirectory, "startup" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string hex = Ui.HexFile("restored.hex", 0x08004000, Enumerable.Range(0, 0x40).Select(i => (byte)i).ToArray());
            KeepingSettings(() =>
            {
                // With no configuration the start address shows as 08000000, and the start is
                // expected to write the file.
                StartIn(dir, (form, main) => Assert.Equal("08000000", ((TextBox)Ui.Field(main, "txt_address")).Text));
                Assert.True(File.Exists(ShareParameter.ConfigFilePath));

                XmlDocument config = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                OperateXML.SetXMLNodeInnerText(config, "Configuration/Address", "08004000");
                // Size1 is hex: 0x40 bytes from 08004000 end at 0800403F, the range the list shows
                // below.
                OperateXML.SetXMLNodeInnerText(config, "Configuration/Size1", "40");
                OperateXML.SetXMLNodeInnerText(config, "Configuration/BitMode", "2");
                OperateXML.SetXMLNodeInnerText(config, "Configuration/Language", "zh-CN");
                // The update URL points at a local port where no server is expected to answer.
                OperateXML.SetXMLNodeInnerText(config, "Configuration/URLBaseAddress", "http://127.0.0.1:9/");
                FileInfo file = new FileInfo { FilePath = hex, StartAddress = 0x08004000 };
                OperateXML.AddMultiFileInfo(config, new List<FileInfo> { file });
                OperateXML.SaveXMLDoc(config, ShareParameter.ConfigFilePath);

                StartIn(dir, (form, main) =>
                {
                    Assert.Equal("08004000", ((TextBox)Ui.Field(main, "txt_address")).Text);
                    Assert.Equal("40", ((TextBox)Ui.Field(main, "txt_Size")).Text);
                    Assert.Equal(2, ((ComboBox)Ui.Field(main, "cbox_datawidth")).SelectedIndex);
                    Assert.Equal("zh-CN", form.GetLanguage());
                    Assert.Equal(new ComponentResourceManager(typeof(MainFunctionForm)).GetString("button_AddFile.Text", new CultureInfo("zh-CN")), ((Button)Ui.Field(main, "button_AddFile")).Text);
                    ListView list = (ListView)Ui.Field(main, "listView_MultiFileList");
                    Ui.WaitUntil(() => list.Items.Count == 1);
                    // Waits for the item because the listed file shows up only some time after
                    // construction.
                    Assert.Equal("08004000-0800403F", list.Items[0].SubItems[3].Text);
                });
            });
            // The second start loaded a file into the shared list, so the running window's list is
            // redrawn from the restored list.
            Ui.Call("AddFileInfoToUIList", ShareParameter.listFileInfo);
        }

        /// <summary>The firmware version the probe reports, as the windows show it (V3.0.9).</summary>
        private static string ProbeVersion(CLinkInterface link)
        {
            byte[] version = new byte[4];
            Assert.Equal(0, (int)link.GetATLINKVersion(version));
            // The first three version bytes are joined with dots after a "V".
            return "V" + version[0] + "." + version[1] + "." + version[2];
        }

        [Fact]
        public void StartUpUpdateCheckIsQuietWhenNoServerAnswers()
        {
            string versionFile = ShareParameter.strCurrentDir + "\\zh-CN\\ResourceXmlVersion.xml";
            KeepingSettings(() =>
            {
                // Points the update check at a local port where nothing answers; KeepingSettings
                // puts the URL back afterwards.
                ShareParameter.URLBaseAddress = "http://127.0.0.1:9/";
                Ui.Invoke(() => Ui.Control<ToolStripMenuItem>("ICPAutoDownload_toolStripMenuItem").DisplayStyle = ToolStripItemDisplayStyle.Text);
                Ui.ClearLog();
                // Runs the update method on the test thread and waits for it to return, without a
                // separate thread.
                Ui.CallOn(Ui.Main, "ICPToolOnlineDownload_ThreadForRun");
            });
            // No message box, no downloaded version file and an unchanged menu item together show
            // that the failed check made no visible change.
            Assert.Empty(Ui.Messages);
            Assert.False(File.Exists(versionFile));
            Assert.Equal(ToolStripItemDisplayStyle.Text, Ui.Control<ToolStripMenuItem>("ICPAutoDownload_toolStripMenuItem").DisplayStyle);
        }

        [Fact]
        public void ConnectButtonOpensProbeAndTargetAndDisconnectsAgain()
        {
            Ui.ConnectATLink();
            CLinkInterface link = (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface");
            // ConnectATLink leaves the window connected, so this first click disconnects.
            Ui.Call("button_connect_Click", null, EventArgs.Empty);
            // A link handle of -1 is what the test expects once the probe is closed.
            Ui.WaitUntil(() => ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED && link.GetLinkHandle() == (IntPtr)(-1));
            Ui.WaitUntil(() => Ui.Control<Button>("button_connect").Text == Text("Connect_Opration_Info"));
            Assert.Equal("", Ui.Control<TextBox>("richTextBox_ATLINKInfo").Text + Ui.Control<TextBox>("textBox_DeviceInfo").Text);

            Ui.ClearLog();
            // The second click connects again, and the info boxes are checked for the probe's
            // serial and version and the target series.
            Ui.Call("button_connect_Click", null, EventArgs.Empty);
            Ui.WaitForLog("Device_Connect_Success_Info");
            Assert.Equal(DeviceConnectStatus.LINK_MCU_CONNECTED, ShareParameter.m_ConnectFlag);
            Assert.Contains("AB12CD34EF56000000000001", Ui.Control<TextBox>("richTextBox_ATLINKInfo").Text);
            Assert.Contains(ProbeVersion(link), Ui.Control<TextBox>("richTextBox_ATLINKInfo").Text);
            Assert.Contains("AT32F403A", Ui.Control<TextBox>("textBox_DeviceInfo").Text);
            Assert.Equal(Text("DisConnect_Opration_Info"), Ui.Control<Button>("button_connect").Text);
        }

        [Fact]
        public void ProtectedTargetConnectsAsTheSeriesTheUserPicks()
        {
            Ui.ConnectATLink();
            CLinkInterface link = (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface");
            byte[] options = new byte[2048];
            // Reads the target's option bytes, changes the first one and writes them back, so the
            // next connection attempt fails.
            Assert.True(link.ReadUserSystemData(MCUSERIALS.AT32F403A, options));
            options[0] = 0xFF;
            Assert.True(link.WriteUserSystemDataCheck(MCUSERIALS.AT32F403A, options));
            Ui.Call("button_connect_Click", null, EventArgs.Empty);
            Ui.WaitUntil(() => ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED);
            Ui.Answer = (form, text) =>
            {
                // The series combo box is set on the form's own thread, and both the series form
                // and the following message form are answered with OK.
                if (form is MCUSelectForm)
                    form.Invoke(new MethodInvoker(() => ((ComboBox)Ui.Field(form, "comboBox_MCU")).SelectedItem = MCUSERIALS.AT32F403A));
                return form is MCUSelectForm || form is FAPMessageForm ? DialogResult.OK : (DialogResult?)null;
            };
            try
            {
                Ui.ClearLog();
                Ui.Call("button_connect_Click", null, EventArgs.Empty);
                Ui.WaitForLog("Device_Connect_Success_Info");
            }
            finally
            {
                Ui.Answer = null;
                // Protection is removed in finally so later tests find the target readable even
                // when this one fails.
                link.DisableAccessProtection(MCUSERIALS.AT32F403A, 1, string.Empty);
            }
            Assert.Contains("AT32F403A", Ui.Control<TextBox>("textBox_DeviceInfo").Text);
        }

        [Fact]
        public void LinkMonitorNoticesALostProbe()
        {
            Ui.ConnectATLink();
            Ui.ClearLog();
            // Closes the probe behind the window's back; the window is expected to notice on its
            // own and log the loss.
            ATLINKLIB.ATLINK_Close(((CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface")).GetLinkHandle());
            Ui.WaitForLog("Device_ATLINK_Disconnected_Info", 10);
            Assert.Equal(DeviceConnectStatus.DISCONNECTED, ShareParameter.m_ConnectFlag);
            Assert.Equal(Text("Connect_Opration_Info"), Ui.Control<Button>("button_connect").Text);
        }

        [Fact]
        public void AddButtonListsHexBinAndSrecFiles()
        {
            ClearFiles();
            string hex = Ui.HexFile("add.hex", 0x08001000, Enumerable.Repeat((byte)0x11, 0x100).ToArray());
            string bin = Path.Combine(Environment.CurrentDirectory, "add.bin");
            File.WriteAllBytes(bin, Enumerable.Repeat((byte)0x22, 0x40).ToArray());
            string srec = SRecFile("add.srec", 0x08006000, Enumerable.Range(0, 0x30).Select(i => (byte)i).ToArray());
            // The hex and srec files carry their own addresses; only the bin file needs an address
            // typed in, here 08003000, giving 0x40 bytes to 0800303F.
            Typing(hex, null, () => Ui.Call("button_AddFile_Click", null, EventArgs.Empty));
            Typing(bin, "08003000", () => Ui.Call("button_AddFile_Click", null, EventArgs.Empty));
            Typing(srec, null, () => Ui.Call("button_AddFile_Click", null, EventArgs.Empty));
            Ui.WaitUntil(() => ListedRanges().Length == 3);
            Assert.Equal(new[] { "add.hex 08001000-080010FF", "add.bin 08003000-0800303F", "add.srec 08006000-0800602F" }, ListedRanges());
            // The file grid shows the file added last, the srec at 0x08006000.
            Assert.Equal("0x08006000", GridRow("dataGridView_file1", 0)[0]);
        }

        [Fact]
        public void FileListRefusesAClashingAndASixthFile()
        {
            ClearFiles();
            AddMore(Ui.HexFile("first.hex", 0x08001000, new byte[0x100]));
            Ui.ClearLog();
            // 0x08001080 falls inside the first file's range 0x08001000 to 0x080010FF, so the file
            // is refused and the list keeps one entry.
            Ui.CallOn(Ui.Main, "AddFileToTableAndList", new FileInfo { FilePath = Ui.HexFile("clash.hex", 0x08001080, new byte[0x10]), LoadFileType = "clash.hex" });
            Assert.Single(ShareParameter.listFileInfo);
            Assert.Contains(Ui.Messages, m => m.StartsWith(Text("MultiFile_Address_Same_Info")));

            // Adds files at 0x08003000 to 0x08006000 (i from 2 to 5), bringing the list to five
            // entries.
            AddMore(Enumerable.Range(2, 4).Select(i => Ui.HexFile("more" + i + ".hex", 0x08001000 + (uint)i * 0x1000, new byte[0x10])).ToArray());
            Ui.ClearLog();
            // No Typing is needed: with five files the button reports the limit before any dialog
            // opens.
            Ui.Call("button_AddFile_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { Text("MultiFile_Max_Number_Info") }, Ui.Messages);
            Assert.Equal(5, ShareParameter.listFileInfo.Count);
        }

        [Fact]
        public void RemoveTakesTheSelectedFileOrElseTheLast()
        {
            ClearFiles();
            AddMore(Ui.HexFile("r1.hex", 0x08001000, new byte[0x20]), Ui.HexFile("r2.hex", 0x08002000, new byte[0x20]), Ui.HexFile("r3.hex", 0x08003000, new byte[0x20]));
            // With the middle item selected, the delete removes r2; with nothing selected
            // afterwards, the next delete removes the last item, r3.
            Ui.Invoke(() => Ui.Control<ListView>("listView_MultiFileList").Items[1].Selected = true);
            Ui.Call("button_DeleteFile_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "r1.hex 08001000-0800101F", "r3.hex 08003000-0800301F" }, ListedRanges());

            Assert.NotNull(GridRow("dataGridView_file1", 0));
            Ui.Call("button_DeleteFile_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "r1.hex 08001000-0800101F" }, ListedRanges());
            // r3 was the file shown in the grid, so removing it unbinds the grid.
            Assert.Null(Ui.Control<DataGridView>("dataGridView_file1").DataSource);
        }

        [Fact]
        public void DoubleClickShowsTheChosenFileInTheFileGrid()
        {
            ClearFiles();
            AddMore(Ui.HexFile("show1.hex", 0x08001000, Enumerable.Range(0, 0x24).Select(i => (byte)(i + 0x40)).ToArray()), Ui.HexFile("show2.hex", 0x08002000, new byte[0x20]));
            // After adding, the grid shows the file added last, show2.
            Assert.Equal("0x08002000", GridRow("dataGridView_file1", 0)[0]);
            ListView list = Ui.Control<ListView>("listView_MultiFileList");
            ListViewItem shown = null;
            Ui.Invoke(() => (shown = list.Items[0]).Selected = true);
            Ui.Call("listView_MultiFileList_DoubleClick", null, EventArgs.Empty);
            // The worker ends by rebuilding the list and selecting the shown file's new row.
            Ui.WaitUntil(() => { bool done = false; Ui.Invoke(() => done = list.Items.Count == 2 && list.Items[0] != shown && list.Items[0].Selected); return done; });
            // Row 0 starts at show1's address with bytes 0x40 and 0x41.
            Assert.Equal(new[] { "0x08001000", "40", "41" }, GridRow("dataGridView_file1", 0).Take(3));
            // The short last row's text holds its own four bytes only.
            Assert.Equal("`abc", GridRow("dataGridView_file1", 2)[17]);
            // Displaying a file switches to the second tab.
            Assert.Equal(1, Ui.Control<TabControl>("tabControl1").SelectedIndex);

            Ui.Invoke(() => list.SelectedItems.Clear());
            Ui.ClearLog();
            Ui.Call("displayToolStripMenuItem_Click", null, EventArgs.Empty);
            // With no item selected the display command only reports that no file is chosen.
            Assert.Equal(new[] { Text("Memory_Choose_NoFile_Info") }, Ui.Messages);
        }

        [Fact]
        public void EditedFileGridCellIsShownAsHexWithItsText()
        {
            ClearFiles();
            AddMore(Ui.HexFile("edit.hex", 0x08001000, Enumerable.Range(0, 0x10).Select(i => (byte)(i + 0x40)).ToArray()));
            DataGridView grid = Ui.Control<DataGridView>("dataGridView_file1");
            Ui.Invoke(() =>
            {
                grid.CurrentCell = grid.Rows[0].Cells[2];
                grid.BeginEdit(true);
                // The value is typed in lower case and the grid shows it in upper case.
                grid.EditingControl.Text = "5a";
                grid.EndEdit();
            });
            string[] row = GridRow("dataGridView_file1", 0);
            Assert.Equal(new[] { "0x08001000", "40", "5A", "42" }, row.Take(4));
            // The text column follows the edit: byte 0x5A is shown as "Z" between "@" (0x40) and
            // "B" (0x42).
            Assert.Equal("@ZBCDEFGHIJKLMNO", row[17]);
        }

        [Fact]
        public void MemoryReadRefusesWhatTheTargetCannotGive()
        {
            Ui.ConnectATLink();
            // Each case is an address, a hex size and the message key expected: the first range
            // runs past the end of flash, and the second size is not hex.
            foreach (string[] input in new[] { new[] { "080FFF00", "200", "Greaterthan_Flash_Error_Info" }, new[] { "08000000", "1G", "Input_HEX_Error_Info" } })
            {
                Ui.ClearLog();
                Ui.Invoke(() =>
                {
                    Ui.Control<TextBox>("txt_address").Text = input[0];
                    Ui.Control<TextBox>("txt_Size").Text = input[1];
                });
                Ui.Call("buttonMemoryRefresh_Click", null, EventArgs.Empty);
                Assert.Single(Ui.Messages);
                // Only the message's end is checked, so any prefix before the text is allowed.
                Assert.EndsWith(Text(input[2]), Ui.Messages[0]);
            }
        }

        [Fact]
        public void DataWidthChangeRedrawsBothGridsInWords()
        {
            byte[] data = Enumerable.Range(0, 0x40).Select(i => (byte)(i * 3 + 1)).ToArray();
            // The same bytes are programmed into flash and loaded as a file, so both grids are
            // expected to show the same words.
            Program(0x08005000, data);
            AddFile("width.hex", 0x08005000, data);
            // Reads the memory grid once so it holds data before the width changes.
            Ui.ReadGrid(0x08005000, data.Length);
            Ui.ClearLog();
            try
            {
                // Setting the index does not run the handler by itself, so the committed event is
                // raised by hand next.
                Ui.Invoke(() => Ui.Control<ComboBox>("cbox_datawidth").SelectedIndex = 2);
                Ui.Call("cbox_datawidth_SelectionChangeCommitted", null, EventArgs.Empty);
                Ui.WaitForLog("DataWidth_ChangeFinish_Info");
                // Expected words are little-endian 32-bit values in eight hex digits; the first
                // four bytes 1, 4, 7, 10 give "0A070401".
                string[] words = new[] { "0x08005000" }.Concat(Enumerable.Range(0, 4).Select(i => BitConverter.ToUInt32(data, i * 4).ToString("X8"))).ToArray();
                Assert.Equal(words, GridRow("dataGridView_memo1", 0).Take(5));
                Assert.Equal(words, GridRow("dataGridView_file1", 0).Take(5));
                Assert.Equal(2, ShareParameter.BitMode);
            }
            finally
            {
                // Both the combo box and BitMode are reset in finally, so later tests read bytes
                // again.
                Ui.Invoke(() => Ui.Control<ComboBox>("cbox_datawidth").SelectedIndex = 0);
                ShareParameter.BitMode = 0;
            }
        }

        [Fact]
        public void MemoryGridSavesAsBinHexAndSrec()
        {
            // 0x11C bytes do not fill whole 16-byte rows, so the short last row is saved as well.
            byte[] data = Enumerable.Range(0, 0x11C).Select(i => (byte)(i * 7 + 5)).ToArray();
            Program(0x08007000, data);
            Ui.ReadGrid(0x08007000, data.Length);
            string stem = Path.Combine(Environment.CurrentDirectory, "saved" + Guid.NewGuid().ToString("N"));
            // Saves the same grid once per extension; the dialog's typed name decides the format.
            foreach (string extension in new[] { ".bin", ".hex", ".srec" })
            {
                Ui.ClearLog();
                Typing(stem + extension, null, () => Ui.Call("memory1SaveAsToolStripMenuItem_Click", null, EventArgs.Empty));
                Ui.WaitForLog("Save_Data_Success_Info");
            }
            // The bin file holds only the raw bytes, while the hex and srec files are read back
            // with their start address.
            Assert.Equal(data, File.ReadAllBytes(stem + ".bin"));
            Assert.Equal(Tuple.Create(0x08007000u, data), Image(stem + ".hex"), new ImageComparer());
            Assert.Equal(Tuple.Create(0x08007000u, data), Image(stem + ".srec"), new ImageComparer());
        }

        [Fact]
        public void OffsetGridSavesAtTheTypedStartAddress()
        {
            byte[] data = Enumerable.Range(0, 0x30).Select(i => (byte)(0xA0 - i)).ToArray();
            // The file starts at address 0; the address typed into the address form, 20001000, is
            // where the saved file is expected to start.
            AddFile("offset.hex", 0, data);
            string saved = Path.Combine(Environment.CurrentDirectory, "offset" + Guid.NewGuid().ToString("N") + ".hex");
            Ui.ClearLog();
            Typing(saved, "20001000", () => Ui.Call("file1SaveAsToolStripMenuItem_Click", null, EventArgs.Empty));
            Ui.WaitForLog("Save_Data_Success_Info");
            Assert.Equal(Tuple.Create(0x20001000u, data), Image(saved), new ImageComparer());
        }

        [Fact]
        public void FileGridWithAGapSavesOneBinPerBlock()
        {
            ClearFiles();
            string first = Ui.HexFile("gap1.hex", 0x08001000, Enumerable.Repeat((byte)0x31, 0x20).ToArray());
            string second = Ui.HexFile("gap2.hex", 0x08002000, Enumerable.Repeat((byte)0x32, 0x10).ToArray());
            string both = Path.Combine(Environment.CurrentDirectory, "gap.hex");
            // The first file's end-of-file record is dropped so both files' records are read as
            // one file with two separate blocks.
            File.WriteAllLines(both, File.ReadAllLines(first).Where(l => l != ":00000001FF").Concat(File.ReadAllLines(second)));
            AddMore(both);
            string stem = Path.Combine(Environment.CurrentDirectory, "blocks" + Guid.NewGuid().ToString("N"));
            Ui.ClearLog();
            Typing(stem + ".bin", null, () => Ui.Call("file1SaveAsToolStripMenuItem_Click", null, EventArgs.Empty));
            Ui.WaitForLog("Save_Data_Success_Info");
            Assert.Equal(Text("Save_Multiple_Addr_File"), Ui.Messages[0]);
            // Saving a file with a gap as bin writes a folder named after the stem, with one file
            // per block named by its index and start address.
            Assert.Equal(Enumerable.Repeat((byte)0x31, 0x20), File.ReadAllBytes(Path.Combine(stem, "1_0x08001000.bin")));
            Assert.Equal(Enumerable.Repeat((byte)0x32, 0x10), File.ReadAllBytes(Path.Combine(stem, "2_0x08002000.bin")));
            // No single bin file is written for a file with a gap.
            Assert.False(File.Exists(stem + ".bin"));
        }

        [Fact]
        public void LanguageSwitchRebuildsTheWindowWithTheChineseResources()
        {
            ComponentResourceManager texts = new ComponentResourceManager(typeof(MainFunctionForm));
            ResourceManager messages = new ResourceManager("MivoNia.FormMain", typeof(MainForm).Assembly);
            CultureInfo chinese = new CultureInfo("zh-CN");
            MainFunctionForm english = Ui.Main;
            try
            {
                // Runs from the message loop because the handler sets the UI culture, which an
                // Invoke would not keep.
                FromLoop(() => Ui.CallOn(Ui.Main, "简体中文ToolStripMenuItem_Click", null, EventArgs.Empty));
                // The switch builds a new main window, so Ui.Main now refers to a different
                // object.
                Assert.NotSame(english, Ui.Main);
                Assert.Equal(texts.GetString("button_AddFile.Text", chinese), Ui.Control<Button>("button_AddFile").Text);
                Assert.NotEqual(texts.GetString("button_AddFile.Text", CultureInfo.InvariantCulture), Ui.Control<Button>("button_AddFile").Text);
                Ui.ClearLog();
                // The refresh reports a message in Chinese, which shows that message texts follow
                // the new language as well.
                FromLoop(() => Ui.CallOn(Ui.Main, "buttonMemoryRefresh_Click", null, EventArgs.Empty));
                Assert.Contains(messages.GetString("DisConnect_Info", chinese), Ui.Log);
                Assert.Equal("zh-CN", Config("Language"));
            }
            finally
            {
                // Switches back in finally so the following tests run in English.
                FromLoop(() => Ui.CallOn(Ui.Main, "englishToolStripMenuItem_Click", null, EventArgs.Empty));
            }
            Assert.Equal("en-US", Config("Language"));
            Assert.Equal(texts.GetString("button_AddFile.Text", CultureInfo.InvariantCulture), Ui.Control<Button>("button_AddFile").Text);
        }

        [Fact]
        public void HelpMenuOpensTheManualAndShowsTheDiagramAndVersion()
        {
            Ui.ConnectATLink();
            // The extra "run" folder makes ..\Document resolve to a folder inside this unique test
            // folder.
            string dir = Path.Combine(Environment.CurrentDirectory, "help" + Guid.NewGuid().ToString("N"), "run");
            Directory.CreateDirectory(dir);
            string manual = ShareParameter.Language == "en-US" ? "..\\Document\\UM_ICP_Programmer_En.pdf" : "..\\Document\\UM_ICP_Programmer.pdf";
            List<Form> shown = new List<Form>();
            string probe = null;
            KeepingSettings(() =>
            {
                Ui.Answer = (form, text) =>
                {
                    lock (shown)
                        shown.Add(form);
                    if (form is VersionAboutBox)
                        probe = ((Label)Ui.Field(form, "label_Probe")).Text;
                    return null;
                };
                try
                {
                    Environment.CurrentDirectory = dir;
                    Ui.ClearLog();
                    Ui.Call("manualToolStripMenuItem_Click", null, EventArgs.Empty);
                    // With no manual present, the menu reports an error message.
                    Assert.Equal(new[] { Text("Open_Manual_Error_Info") }, Ui.Messages);

                    // Under Mono a document opens only when it is executable, so the manual is a
                    // script that leaves a mark.
                    Directory.CreateDirectory("../Document");
                    File.WriteAllText(manual, "#!/bin/sh\necho opened > opened.txt\n");
                    // Makes the script executable; backslashes are turned into slashes for the
                    // shell command.
                    Process.Start(new ProcessStartInfo("chmod", "+x " + manual.Replace('\\', '/')) { UseShellExecute = false }).WaitForExit();
                    Ui.ClearLog();
                    Ui.Call("manualToolStripMenuItem_Click", null, EventArgs.Empty);
                    // The script writes opened.txt into its working folder, so waiting for it
                    // shows that the manual was actually started.
                    Ui.WaitUntil(() => File.Exists(Path.Combine(dir, "opened.txt")));
                    Assert.Empty(Ui.Messages);

                    // The diagram and version forms are only recorded by Answer, which returns
                    // null for every form.
                    Ui.Call("ATLinkConDiagramStripMenuItem_Click", null, EventArgs.Empty);
                    Ui.Call("versionToolStripMenuItem_Click", null, EventArgs.Empty);
                }
                finally
                {
                    Ui.Answer = null;
                }
            });
            Assert.Contains(shown, f => f is ATLinkConnectionDiagram);
            // The about box is expected to show the probe's serial and its version.
            Assert.Contains("AB12CD34EF56000000000001", probe);
            Assert.Contains(ProbeVersion((CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface")), probe);
        }

        [Fact]
        public void QuitSavesTheSettingsToTheConfig()
        {
            // Adds a file at 0x08003000 so the saved file list has one known entry to check.
            AddFile("quit.hex", 0x08003000, new byte[0x20]);
            KeepingSettings(() =>
            {
                Ui.Invoke(() =>
                {
                    Ui.Control<TextBox>("txt_address").Text = "08003000";
                    Ui.Control<TextBox>("txt_Size").Text = "20";
                });
                ShareParameter.BitMode = 1;
                // SetShareParameter writes the settings to the configuration file, and the checks
                // below read it back from disk.
                Ui.Invoke(() => Ui.CallOn(Ui.Field(Ui.Main, "m_obMainForm"), "SetShareParameter"));
                Assert.Equal("08003000", Config("Address"));
                Assert.Equal("20", Config("Size1"));
                Assert.Equal("1", Config("BitMode"));
                Assert.Equal(ShareParameter.Language, Config("Language"));
                List<string> paths = new List<string>(), addresses = new List<string>(), types = new List<string>();
                // The paths, addresses and types are read back through the same XML helpers the
                // program uses.
                OperateXML.GetMultiFileInfo(OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath), ref paths, ref addresses, ref types);
                Assert.Equal(new[] { ShareParameter.listFileInfo[0].FilePath }, paths);
                Assert.Equal(new[] { "08003000" }, addresses);
            });
        }
    }
}
