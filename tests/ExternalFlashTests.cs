/*
 * Drives the external-flash features end to end through the main window: the SPIM bank 3 settings
 * and type list, the QSPI configuration and erase dialogs of an AT32F437, and the BLE flash,
 * registers and protection of an AT32WB415. Each test runs inside a WithSpim, WithQspi or WithBle
 * wrapper, which reconnects to the needed device and closes leftover dialogs in its finally block.
 * Dialogs are opened through Open, which posts the menu or button handler to the main window's
 * thread and waits for the visible form. Results are checked on flash contents read back with
 * ReadGrid, on config.xml on disk and on the message keys reported by Said.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// External flash (SPIM bank 3, QSPI) and the WB415's BLE chip through the main window and
    /// their dialogs, against the AT-Link stand-in.
    /// </summary>
    public class ExternalFlashTests
    {
        /// <summary>
        /// Base addresses of the SPIM and QSPI regions as the tests address them; downloads, erases
        /// and read-backs are all given as offsets from these.
        /// </summary>
        private const uint SpimBase = 0x08400000, QspiBase = 0x90000000;

        private static CLinkInterface Link
        {
            get { return (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface"); }
        }

        /// <summary>Runs a main-window handler that shows a modal T and returns T, which Ui leaves open.</summary>
        private static T Open<T>(string handler) where T : Form
        {
            // The answer returns None for the awaited dialog type and null for any other form, so
            // only a T is singled out here.
            Ui.Answer = (form, text) => form is T ? DialogResult.None : (DialogResult?)null;
            // BeginInvoke posts the handler without waiting: a handler that shows a modal dialog
            // with ShowDialog blocks until it closes, so a blocking call would never return to the
            // test.
            Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, handler, null, EventArgs.Empty)));
            T dialog = null;
            // The dialog is found by type and visibility, not by a reference from the handler,
            // which shows it on the main window's thread.
            Ui.WaitUntil(() => (dialog = Shown<T>()) != null);
            return dialog;
        }

        private static T Shown<T>() where T : Form
        {
            try
            {
                // Only a visible T counts, so a T that is created but not yet shown, or one that
                // is already closed, is passed over.
                return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            }
            catch (InvalidOperationException)
            {
                // Enumerating OpenForms while the UI thread opens or closes a window throws
                // InvalidOperationException; null reads as no window yet, and the caller's wait
                // condition stays false.
                return null;
            }
        }

        private static void Close(Form form)
        {
            Ui.On(form, form.Close);
            // Waits for the form to hide before the answer callback is reset, so the callback is
            // still in place while the form closes.
            Ui.WaitUntil(() => !form.Visible);
            Ui.Answer = null;
        }

        /// <summary>Closes what a failed test left open; Ui answers each dialog only once.</summary>
        private static void CloseDialogs()
        {
            Ui.Answer = null;
            Form[] open = null;
            // Forms are collected inside Ui.Invoke; the modeless SPIM type list is included by
            // type because it is not modal.
            Ui.Invoke(() => open = Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f.Modal || f is SPIMAutoDetect)).ToArray());
            foreach (Form form in open)
                form.BeginInvoke(new MethodInvoker(form.Close));
            // With nothing open the array is empty and All is true at once, so a passing test does
            // not wait here.
            Ui.WaitUntil(() => open.All(f => !f.Visible));
        }

        private static string ConfigValue(string node)
        {
            // Reads config.xml from disk each time, so a test sees what the program saved, not
            // only what ShareParameter holds; for example "Bank3Size" is looked up as
            // "/Bank3Size".
            return OperateXML.GetXMLNodeInnerText(OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath), "/" + node);
        }

        private static byte[] Pattern(int size)
        {
            // A non-repeating byte pattern, so shifted or misplaced data shows up in a comparison:
            // i = 0 gives 3, i = 1 gives 10, and i = 37 gives 262, which wraps to 6.
            return Enumerable.Range(0, size).Select(i => (byte)(i * 7 + 3)).ToArray();
        }

        private static FileInfo AddFile(string name, uint address, byte[] data)
        {
            // Clearing the list first lets the count of 1 below mean that this file, and only this
            // one, has been added.
            ShareParameter.listFileInfo.Clear();
            FileInfo file = new FileInfo { FilePath = Ui.HexFile(name, address, data), LoadFileType = name };
            Ui.CallOn(Ui.Main, "AddFileToTableAndList", file);
            Ui.WaitUntil(() => ShareParameter.listFileInfo.Count == 1);
            // Returns the entry as it sits in ShareParameter.listFileInfo, which is what the link
            // calls in the tests are given.
            return ShareParameter.listFileInfo[0];
        }

        /// <summary>Programs a file as Download and DownLoadForm's Start button do.</summary>
        private static void Download(string name, uint address, byte[] data)
        {
            AddFile(name, address, data);
            DownLoadForm dlf = Open<DownLoadForm>("programeToolStripMenuItem_Click");
            Ui.Press(dlf, "btn_Start_Click");
            // m_DownloadFlag going false marks the end of the download started by Start; the
            // dialog is closed only after that.
            Ui.WaitUntil(() => !dlf.m_DownloadFlag);
            Close(dlf);
        }

        // ---- SPIM (bank 3) on the default AT32F403A ----

        private static void WithSpim(Action test)
        {
            Ui.Main.ToString();
            // The four string settings and the numeric type are saved before the test and put back
            // in finally, so a test that sets or changes bank 3 leaves no trace for the next one.
            string[] saved = { ShareParameter.Bank3En, ShareParameter.Bank3TypeName, ShareParameter.Bank3Size, ShareParameter.Bank3FLASHDA };
            int type = ShareParameter.Bank3Type;
            try
            {
                Ui.Reconnect(null);
                Ui.ClearLog();
                test();
            }
            finally
            {
                // Dialogs are closed first, even when the test failed, so no open SPIM dialog is
                // left while the settings are put back.
                CloseDialogs();
                ShareParameter.Bank3En = saved[0];
                ShareParameter.Bank3TypeName = saved[1];
                ShareParameter.Bank3Size = saved[2];
                ShareParameter.Bank3FLASHDA = saved[3];
                ShareParameter.Bank3Type = type;
            }
        }

        private static void EnableSpim(string typeName, string size)
        {
            // Sets bank 3 directly, without the dialog, for tests whose subject is not the SPIM
            // dialog itself; type 1 and FLASH_DA "0" are the values these tests start from.
            ShareParameter.Bank3En = "true";
            ShareParameter.Bank3TypeName = typeName;
            ShareParameter.Bank3Type = 1;
            ShareParameter.Bank3Size = size;
            ShareParameter.Bank3FLASHDA = "0";
        }

        /// <summary>Opens the SPIM dialog with bank 3 ticked and its type list (modeless) on top.</summary>
        private static SPIMAutoDetect OpenSpimTypes(out SPIMConfigForm spim)
        {
            // The form is copied to a local because a lambda cannot capture an out parameter such
            // as spim.
            SPIMConfigForm dialog = spim = Open<SPIMConfigForm>("btn_SPIM_Config_Click");
            Ui.On(spim, () =>
            {
                // Setting Checked from code does not raise MouseClick, so the click handler is
                // called by hand after the box is ticked.
                Ui.Get<CheckBox>(dialog, "checkBox_ENBank3").Checked = true;
                Ui.CallOn(dialog, "checkBox_ENBank3_MouseClick", null, null);
                // The choose button opens the type list as a modeless window, so this lambda
                // returns and the list is then waited for by type.
                Ui.CallOn(dialog, "button_SPIMChoose_Click", null, EventArgs.Empty);
            });
            SPIMAutoDetect types = null;
            Ui.WaitUntil(() => (types = Shown<SPIMAutoDetect>()) != null);
            return types;
        }

        private static void Check(SPIMAutoDetect types, string typeName)
        {
            // Matches the type name in the second column; First throws when no row has that name,
            // which fails the test.
            Ui.On(types, () => Ui.Get<ListView>(types, "listView_SPIMType").Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == typeName).Checked = true);
        }

        [Fact]
        public void SpimChosenInItsDialogTakesAFileThatReadsBack()
        {
            WithSpim(() =>
            {
                SPIMConfigForm spim;
                SPIMAutoDetect types = OpenSpimTypes(out spim);
                Check(types, "GD25Q80C");
                Ui.Press(types, "button_OK_Click");
                Ui.Press(spim, "btn_OK_Click");
                Ui.WaitUntil(() => !spim.Visible);
                Ui.Answer = null;
                // The SPIM button turning green is the visible sign that the main window took the
                // new bank 3 settings.
                Ui.WaitUntil(() => Ui.Control<Button>("btn_SPIM_Config").ForeColor == Color.Green);
                Assert.Equal("GD25Q80C", ShareParameter.Bank3TypeName);
                // GD25Q80C is stored with the size 1MB, read back from config.xml.
                Assert.Equal("1MB", ConfigValue("Bank3Size"));

                byte[] content = Pattern(0x300);
                // The file starts 0x100 bytes into the SPIM region, and its 0x300 bytes are read
                // back from the same address.
                Download("spim.hex", SpimBase + 0x100, content);
                Assert.Equal(content, Ui.ReadGrid(SpimBase + 0x100, content.Length));
            });
        }

        [Fact]
        public void SpimSectorEraseClearsOnlyTheChosenPage()
        {
            WithSpim(() =>
            {
                EnableSpim("GD25Q80C", "1MB");
                // 0x2000 bytes fill two 0x1000 pages: the first must survive the erase and the
                // second must come back as 0xFF.
                byte[] content = Pattern(0x2000);
                uint crc = 0;
                // Programs through the link directly, bypassing the download dialog; 0 is the
                // success code.
                Assert.Equal(0, Link.DownloadToDevice(AddFile("spim2.hex", SpimBase, content), ShareParameter.AT32DeviceSerial, new byte[0x27FF8], ref crc));

                SectorBlockEraseForm erase = Open<SectorBlockEraseForm>("setcorEraseToolStripMenuItem_Click");
                // Sectors are picked by the address kept in each row's Tag, here the page at
                // SpimBase + 0x1000.
                Ui.On(erase, () => Ui.Get<ListView>(erase, "listView_Sectors").Items.Cast<ListViewItem>().First(i => (uint)i.Tag == SpimBase + 0x1000).Checked = true);
                Ui.Press(erase, "button_Erase_Click");
                Ui.WaitForLog("Sector_Erase_Finished_Info");
                Close(erase);

                byte[] read = Ui.ReadGrid(SpimBase, content.Length);
                Assert.Equal(content.Take(0x1000), read.Take(0x1000));
                Assert.All(read.Skip(0x1000), b => Assert.Equal(0xFF, b));
            });
        }

        [Fact]
        public void SpimAutoDetectAddsANamedTypeThatCanBeDeletedAgain()
        {
            WithSpim(() =>
            {
                EnableSpim("GD25Q127C", "16MB");
                SPIMConfigForm spim;
                SPIMAutoDetect types = OpenSpimTypes(out spim);
                // The first name is refused as taken and the second is accepted, which checks the
                // duplicate check and the path that follows it.
                string[] names = { "GD25Q64C", "Detected1" };
                int tried = 0;
                Ui.Answer = (form, text) =>
                {
                    // Only the SPIM dialog and the name prompt are answered by this callback; any
                    // other form gets null.
                    if (!(form is SPIMConfigForm || form is AutoDetectNameForm))
                        return null;
                    // A name that is taken is refused; the next one is accepted.
                    if (form is AutoDetectNameForm && form.Tag == null)
                    {
                        // The Tag marks the prompt as already being filled, so repeated answers
                        // for the same form do not queue a second name.
                        form.Tag = "typed";
                        form.BeginInvoke(new MethodInvoker(() =>
                        {
                            Ui.Get<TextBox>(form, "textBox_Name").Text = names[tried++];
                            Ui.CallOn(form, "button_OK_Click", null, EventArgs.Empty);
                            // A prompt still visible after OK has refused the name; clearing the
                            // Tag lets the next answer type names[1].
                            if (form.Visible)
                                form.Tag = null;
                        }));
                    }
                    return DialogResult.None;
                };
                Ui.Press(types, "button_AutoDetect_Click");
                Assert.True(Ui.Said("SPIMName_Same_Info"));
                // The detected type is saved with the value 2 and an empty size.
                Assert.Contains("Name=\"Detected1\" Value=\"2\" Size=\"\"", File.ReadAllText(ShareParameter.ConfigFilePath));

                Check(types, "Detected1");
                Ui.Press(types, "button_delete_Click");
                Assert.DoesNotContain("Detected1", File.ReadAllText(ShareParameter.ConfigFilePath));
                Ui.Press(types, "button_Cancel_Click");
                Close(spim);
            });
        }

        [Fact]
        public void SpimDialogsRefuseWhatTheFlashCannotTake()
        {
            WithSpim(() =>
            {
                EnableSpim("GD25Q80C", "1MB");
                // A stored FLASH_DA inside the flash stays when the dialog is made, as at the start.
                ShareParameter.Bank3FLASHDA = "80000";
                // Building and disposing the dialog replays the start-up check of the stored
                // FLASH_DA: 0x80000 is 512 KB, inside the 1 MB flash, so it is neither reported
                // nor changed.
                Ui.On(Ui.Main, () => new SPIMConfigForm(Ui.Main, Link).Dispose());
                Assert.False(Ui.Said("Bank3_FLASHDA_Error_Info"));
                Assert.Equal("80000", ShareParameter.Bank3FLASHDA);

                SPIMConfigForm spim;
                SPIMAutoDetect types = OpenSpimTypes(out spim);
                // Built-in types stay; a type without a size is not taken.
                Check(types, "W25Q128V");
                Ui.Press(types, "button_delete_Click");
                Assert.True(Ui.Said("SPIM_Cannot_Delete_Info"));
                // Clearing the size list leaves the type without a size, which OK must refuse.
                Ui.On(types, () => Ui.Get<ComboBox>(types, "comboBox_Bank3Size").SelectedIndex = -1);
                Ui.Press(types, "button_OK_Click");
                Assert.True(Ui.Said("Bank3_Size_Info"));
                // The refused OK leaves the earlier type in place.
                Assert.Equal("GD25Q80C", ShareParameter.Bank3TypeName);
                Ui.Press(types, "button_Cancel_Click");

                // FLASH_DA may not pass the flash size (1 MB): it is cut back to it.
                Ui.On(spim, () => Ui.Get<TextBox>(spim, "textBox_SPIMFLASHDA").Text = "180000");
                Assert.True(Ui.Said("Bank3_FLASHDA_Error_Info"));
                Assert.Equal("100000", ShareParameter.Bank3FLASHDA);
                Close(spim);
            });
        }

        // ---- QSPI on an AT32F437 ----

        /// <summary>
        /// Puts the shipped QSPI definitions of the series where the program reads them, in
        /// QSPI\&lt;series&gt;.xml beside config.xml.
        /// </summary>
        private static void WriteQspiDefinitions(string series)
        {
            // The folder is created under the working directory, where the program looks for QSPI
            // definitions.
            Directory.CreateDirectory(Path.Combine(Environment.CurrentDirectory, "QSPI"));
            // Copies the series file shipped beside the test binaries, overwriting any copy from
            // an earlier run.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QSPI", series + ".xml"), Environment.CurrentDirectory + "\\QSPI\\" + series + ".xml", true);
        }

        private static void WithQspi(Action test)
        {
            try
            {
                Ui.Main.ToString();
                // The definitions are in place before the reconnect to the AT32F437.
                WriteQspiDefinitions("AT32F437");
                Ui.Reconnect("AT32F437");
                Ui.ClearLog();
                test();
            }
            finally
            {
                CloseDialogs();
                // Reconnecting with null returns to the default device for the tests that follow.
                Ui.Reconnect(null);
            }
        }

        [Fact]
        public void QspiConfiguredInItsDialogTakesAFileAndErasesItsSectors()
        {
            WithQspi(() =>
            {
                QSPIConfigForm config = Open<QSPIConfigForm>("btn_QSPI_Config_Click");
                Ui.On(config, () =>
                {
                    Ui.Get<CheckBox>(config, "checkBox_EnQSPI").Checked = true;
                    // As with the SPIM box, the click handler is called by hand because setting
                    // Checked does not raise MouseClick.
                    Ui.CallOn(config, "checkBox_QSPI_MouseClick", null, EventArgs.Empty);
                    Ui.Get<CheckBox>(config, "checkBox_EnQSPICmdType").Checked = true;
                    Ui.Get<ComboBox>(config, "comboBox_SectorSize").SelectedItem = "8";
                });
                Ui.Press(config, "btn_OK_Click");
                Ui.WaitUntil(() => !config.Visible);
                Ui.Answer = null;
                // The QSPI sector erase menu item becomes available once QSPI is enabled and
                // accepted.
                Ui.WaitUntil(() => Ui.Control<ToolStripMenuItem>("QSPIEraseSectorsToolStripMenuItem").Available);
                Assert.Equal("8", ConfigValue("QSPI_Sector_Size"));

                byte[] content = Pattern(0x3000);
                Download("qspi.hex", QspiBase, content);
                Assert.Equal(content, Ui.ReadGrid(QspiBase, content.Length));

                // The configuration sent before the erase sets 8 KB sectors.
                QSPIEraseSectors erase = Open<QSPIEraseSectors>("QSPIEraseSectorsToolStripMenuItem_Click");
                // With 8 KB sectors, the address 0x1000 falls in the sector from 0x0000 to 0x1FFF,
                // so those 0x2000 bytes are erased and the last 0x1000 of the file stay.
                Ui.On(erase, () => Ui.Get<TextBox>(erase, "textBox_Address").Text = (QspiBase + 0x1000).ToString("X8"));
                Ui.Press(erase, "button_Erase_Click");
                Ui.WaitUntil(() => Ui.Said("QSPI_Sector_Erase_Finished_Info"));
                Close(erase);
                byte[] read = Ui.ReadGrid(QspiBase, content.Length);
                Assert.All(read.Take(0x2000), b => Assert.Equal(0xFF, b));
                Assert.Equal(content.Skip(0x2000), read.Skip(0x2000));

                // The whole-space erase then clears what the sector erase left, checked at 0x2000
                // to 0x2FFF.
                Ui.Call("QSPIEraseFlashToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("QSPI_AllSpace_Erase_Info");
                Assert.All(Ui.ReadGrid(QspiBase + 0x2000, 0x1000), b => Assert.Equal(0xFF, b));
            });
        }

        /// <summary>Answers the next file dialog with path through its own Save/Open button (Mono's dialog).</summary>
        private static Func<Form, string, DialogResult?> FileDialogTakes(string path, Form keepOpen)
        {
            return (form, text) =>
            {
                // The config dialog stays open behind the file dialog and is answered with None.
                if (form == keepOpen)
                    return DialogResult.None;
                // The file dialog's window is recognised by a private field named owner that holds
                // the FileDialog; forms without it get null.
                FieldInfo owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                FileDialog dialog = owner == null ? null : owner.GetValue(form) as FileDialog;
                if (dialog == null)
                    return null;
                // The Tag makes sure the path is typed and the button pressed only once for each
                // dialog window.
                if (form.Tag == null)
                {
                    form.Tag = "typed";
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                        Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
                    }));
                }
                return DialogResult.None;
            };
        }

        [Fact]
        public void QspiSettingsSavedToAFileComeBackFromIt()
        {
            WithQspi(() =>
            {
                // The process id in the name keeps concurrent runs from sharing one settings file.
                string path = Path.Combine(Path.GetTempPath(), "MivoNia.Tests." + System.Diagnostics.Process.GetCurrentProcess().Id + ".ATQC");
                QSPIConfigForm config = Open<QSPIConfigForm>("btn_QSPI_Config_Click");
                ComboBox sectorSize = Ui.Get<ComboBox>(config, "comboBox_SectorSize");
                Ui.On(config, () => sectorSize.SelectedItem = "16");
                Ui.Answer = FileDialogTakes(path, config);
                Ui.Press(config, "buttonSaveFile_Click");
                // The saved file is XML with the sector size at its root, read back here as "16".
                Assert.Equal("16", OperateXML.GetXMLNodeInnerText(OperateXML.LoadXMLFile(path), "/QSPI_Sector_Size"));

                // The value is changed to 2 before loading, so getting 16 back proves the value
                // came from the file.
                Ui.On(config, () => sectorSize.SelectedItem = "2");
                Ui.Answer = FileDialogTakes(path, config);
                Ui.Press(config, "buttonLoadFile_Click");
                Assert.Equal("16", (string)sectorSize.SelectedItem);
                Ui.Press(config, "btn_cancel_Click");
                Ui.WaitUntil(() => !config.Visible);
                File.Delete(path);
            });
        }

        [Fact]
        public void QspiSectorEraseRefusesAddressesOutsideTheQspiWindow()
        {
            WithQspi(() =>
            {
                bool enabled = ShareParameter.QSPIEn;
                // With QSPI off, Erase must refuse at once with QSPI_Disabled_Info.
                ShareParameter.QSPIEn = false;
                QSPIEraseSectors erase = Open<QSPIEraseSectors>("QSPIEraseSectorsToolStripMenuItem_Click");
                Ui.Press(erase, "button_Erase_Click");
                Assert.True(Ui.Said("QSPI_Disabled_Info"));
                ShareParameter.QSPIEn = true;
                // The first address is not hex (it contains G); the second is hex but below the
                // QSPI window, in main flash.
                foreach (string address in new[] { "9G000000", "08000000" })
                {
                    Ui.On(erase, () => Ui.Get<TextBox>(erase, "textBox_Address").Text = address);
                    Ui.Press(erase, "button_Erase_Click");
                }
                Assert.True(Ui.Said("Input_HEX_Error_Info"));
                Assert.True(Ui.Said("Greaterthan_QSPI_Error_Info"));
                // Neither address may reach the confirmation question, so nothing is erased.
                Assert.False(Ui.Said("Ensure_EraseOperation_Info"));
                Close(erase);
                ShareParameter.QSPIEn = enabled;
            });
        }

        // ---- the BLE chip of an AT32WB415 ----

        private static void WithBle(Action test)
        {
            try
            {
                Ui.Reconnect("AT32WB415");
                Ui.ClearLog();
                test();
            }
            finally
            {
                CloseDialogs();
                Ui.Reconnect(null);
            }
        }

        private static string BleWord(BLEDebugForm debug, uint address, string write = null)
        {
            Ui.On(debug, () =>
            {
                // The address is typed as hex without leading zeros, for example 0x100 as "100".
                Ui.Get<TextBox>(debug, "textBox_FlashAddr").Text = address.ToString("X");
                // A read starts from an empty value box, so the text returned comes from the read
                // and not from an earlier entry.
                Ui.Get<TextBox>(debug, "textBox_FlashValue").Text = write ?? string.Empty;
                Ui.CallOn(debug, write == null ? "button_Flash_Read_Click" : "button_Flash_Write_Click", null, EventArgs.Empty);
            });
            // Returns the value box after the call, which for a read holds the word read.
            return Ui.Get<TextBox>(debug, "textBox_FlashValue").Text;
        }

        [Fact]
        public void BleFlashWrittenInTheDebugDialogReadsBackAndErasesBySectorAndSpace()
        {
            WithBle(() =>
            {
                BLEDebugForm debug = Open<BLEDebugForm>("bLEDebugToolStripMenuItem_Click");
                // Two words are written, one in the first sector and one past it at 0x400, so the
                // sector erase can be checked on both sides.
                BleWord(debug, 0x100, "12345678");
                BleWord(debug, 0x400, "CAFEF00D");
                Assert.Equal("12345678", BleWord(debug, 0x100));
                // This key holds the dialog's failure text.
                Assert.False(Ui.Said("Info_Operation_Succeed"));
                Close(debug);

                SectorBlockEraseForm erase = Open<SectorBlockEraseForm>("BLE_setcorEraseToolStripMenuItem_Click");
                Ui.On(erase, () => Ui.Get<ListView>(erase, "listView_Sectors").Items[0].Checked = true);
                Ui.Press(erase, "button_Erase_Click");
                Ui.WaitForLog("Sector_Erase_Finished_Info");
                Close(erase);
                // Reads 0x400 bytes from 0x100: offsets 0 to 0xFF must be erased, and offset 0x300
                // is address 0x400, where CAFEF00D sits stored low byte first as 0D F0 FE CA.
                byte[] read = Ui.ReadGrid(0x100, 0x400);
                Assert.All(read.Take(0x100), b => Assert.Equal(0xFF, b));
                Assert.Equal(new byte[] { 0x0D, 0xF0, 0xFE, 0xCA }, read.Skip(0x300).Take(4));

                Ui.Call("BLE_eraseMainSpaceToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("BLE_CodeSpace_Erase_Info");
                // The code-space erase then also clears the word at 0x400.
                Assert.All(Ui.ReadGrid(0x400, 0x10), b => Assert.Equal(0xFF, b));
            });
        }

        [Fact]
        public void BleImageProgrammedByADownloadPassesTheChipsCrcCheck()
        {
            WithBle(() =>
            {
                // The whole chip is erased first so the CRC is computed over a known image.
                Ui.Call("BLE_eraseAllSpaceMainNVRRDNToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("BLE_AllSpace_Erase_Info");
                byte[] content = Pattern(0x200);
                // 0x200 bytes of the pattern at 0x1000, read back before the CRC check.
                Download("ble.hex", 0x1000, content);
                Assert.Equal(content, Ui.ReadGrid(0x1000, content.Length));

                BLEDebugForm debug = Open<BLEDebugForm>("bLEDebugToolStripMenuItem_Click");
                Ui.Press(debug, "button_CRC_Check_Click");
                Assert.True(Ui.Get<RadioButton>(debug, "radioButton_CRC_Done").Checked);
                Assert.True(Ui.Get<RadioButton>(debug, "radioButton_CRC_Pass").Checked);
                Close(debug);
            });
        }

        [Fact]
        public void BleProtectionBlocksTheFlashUntilItIsRemovedWithItsContent()
        {
            WithBle(() =>
            {
                byte[] word = { 1, 2, 3, 4 };
                // 0 is success; the same write must fail once access protection is on.
                Assert.Equal(0, Link.ATLINK_BLE_WriteFlash(0x100, 4, word));
                Ui.Call("BLE_Access_enableToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("BLE_EnableFAP_Program_Success_Info");
                Assert.NotEqual(0, Link.ATLINK_BLE_WriteFlash(0x100, 4, word));
                // Enabling protection a second time reports that it is already on.
                Ui.Call("BLE_Access_enableToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("BLE_EnableFAP_Has_Been_Info");

                Ui.Call("BLE_Access_disableToolStripMenuItem_Click", null, EventArgs.Empty);
                Ui.WaitForLog("BLE_Disable_FAP_Success_Info");
                int status;
                Assert.Equal(0, Link.ATLINK_BLE_IsAccessProtected(out status));
                // A status of 0 means protection is off; removing it also erased the flash, so the
                // word at 0x100 reads as 0xFF.
                Assert.Equal(0, status);
                Assert.All(Ui.ReadGrid(0x100, 0x10), b => Assert.Equal(0xFF, b));
            });
        }

        [Fact]
        public void BleDebugDialogWritesRegistersAndRefusesNonHexInput()
        {
            WithBle(() =>
            {
                BLEDebugForm debug = Open<BLEDebugForm>("bLEDebugToolStripMenuItem_Click");
                Ui.On(debug, () =>
                {
                    Ui.Get<TextBox>(debug, "textBox_RegAddr").Text = "2";
                    Ui.Get<TextBox>(debug, "textBox_RegValue").Text = "5A";
                    Ui.CallOn(debug, "button_Reg_Write_Click", null, EventArgs.Empty);
                    // The value box is emptied before the read, so "5A" afterwards comes from the
                    // register.
                    Ui.Get<TextBox>(debug, "textBox_RegValue").Text = string.Empty;
                    Ui.CallOn(debug, "button_Reg_Read_Click", null, EventArgs.Empty);
                });
                Assert.Equal("5A", Ui.Get<TextBox>(debug, "textBox_RegValue").Text);
                Assert.False(Ui.Said("Debug_Write_Failed_Info"));

                string before = BleWord(debug, 0x100);
                // "XYZ" is not hex: the write is refused, and the word read before it must still
                // be there.
                BleWord(debug, 0x100, "XYZ");
                Assert.True(Ui.Said("Input_HEX_Error_Info"));
                Assert.Equal(before, BleWord(debug, 0x100));
                Close(debug);
            });
        }
    }
}
