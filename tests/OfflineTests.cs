/*
 * Drives the main form's AT-Link menu by calling its private handlers and setting its controls by
 * name, checking offline projects sent to and read back from the probe, offline runs and their
 * counters, project and parameter files, binding a project file to one probe, the EZ probe
 * settings and the probe picked from a list. Calls into a form go through Invoke or BeginInvoke so
 * they run on that form's thread. Answer, installed as Ui.Answer, fills the file, binding and
 * probe-list dialogs, steered by s_File and s_Binding, which a test sets before the click that
 * opens the dialog. Tests that set an environment variable clear it again and reconnect in their
 * finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// The AT-Link menu's jobs: offline projects (dialog, project and parameter files, sending to
    /// the probe, stand-alone runs), the EZ probe settings and the choice of a probe, against the
    /// AT-Link stand-in.
    /// </summary>
    public class OfflineTests
    {
        /// <summary>
        /// A 24-character serial written into the binding dialog; sending a project file bound to
        /// it is expected to fail with ProjectFile_SaveOneATLink_Error_Info.
        /// </summary>
        private const string OtherProbe = "0123456789ABCDEF01234567";

        /// <summary>Typed into the next file dialog.</summary>
        private static string s_File;

        /// <summary>Done in the binding dialog of a project file save before its OK.</summary>
        private static Action<ATLinkProjectFileSetting> s_Binding;

        /// <summary>
        /// Casts whatever Ui.Field yields for the name to T, so a wrong name or type fails at that
        /// call.
        /// </summary>
        private static T Ctl<T>(object form, string name)
        {
            return (T)Ui.Field(form, name);
        }

        /// <summary>
        /// Invoke blocks until the member has run on the form's thread; its return value is
        /// captured in the closure and handed back.
        /// </summary>
        private static object Call(Form form, string method, params object[] args)
        {
            object result = null;
            form.Invoke(new MethodInvoker(() => result = Ui.CallOn(form, method, args)));
            return result;
        }

        /// <summary>
        /// Calls an event handler by name the way a click would reach it, with a null sender and
        /// EventArgs.Empty.
        /// </summary>
        private static void Click(Form form, string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// IndexOf gives -1 for text not in the list, which clears the selection. Setting
        /// SelectedIndex from code does not raise SelectionChangeCommitted, so when committed is
        /// true the form's own handler named combo + "_SelectionChangeCommitted" is called
        /// afterwards.
        /// </summary>
        private static void Choose(Form form, string combo, string text, bool committed = true)
        {
            form.Invoke(new MethodInvoker(() =>
            {
                ComboBox box = Ctl<ComboBox>(form, combo);
                box.SelectedIndex = box.Items.IndexOf(text);
                if (committed)
                    Ui.CallOn(form, combo + "_SelectionChangeCommitted", null, EventArgs.Empty);
            }));
        }

        /// <summary>
        /// Looks up the displayed text for the key and checks whether any string in Ui.Messages
        /// contains it, holding the lock on Ui.Messages while it scans.
        /// </summary>
        private static bool Shown(string key)
        {
            string text = CInfoStringName.GetInfoString(key);
            lock (Ui.Messages)
                return Ui.Messages.Any(m => m.Contains(text));
        }

        /// <summary>
        /// Keeps the AT-Link menu's dialogs open for the test, types s_File into file dialogs,
        /// fills the binding dialog with s_Binding and picks the second probe in the probe list;
        /// one of these still open two seconds later is closed.
        /// </summary>
        private static DialogResult? Answer(Form form, string text)
        {
            // These two dialogs get None on every call, while the dialogs handled below are
            // answered at most once.
            if (form is ATLinkOfflineSetting || form is ATLinkSettingEZ)
                return DialogResult.None;
            // A DateTime in Tag marks a dialog whose answer is already queued: it gets None until
            // that deadline and null after it, so a dialog marked at time t gets None until t + 2
            // s.
            if (form.Tag is DateTime)
                return DateTime.Now < (DateTime)form.Tag ? DialogResult.None : (DialogResult?)null;
            // A file dialog's window is recognised by a private field named owner that holds a
            // FileDialog; ?. yields null for forms without that field.
            FileDialog file = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as FileDialog;
            ATLinkProjectFileSetting binding = form as ATLinkProjectFileSetting;
            ATLinkList list = form as ATLinkList;
            if (file == null && binding == null && list == null)
                return null;
            // The deadline is stored before the answer is queued, so the next call for this form
            // takes the Tag branch above instead of queuing a second answer.
            form.Tag = DateTime.Now.AddSeconds(2);
            // BeginInvoke queues the answer on the dialog's thread instead of running it inside
            // this call.
            form.BeginInvoke(new MethodInvoker(() =>
            {
                if (file != null)
                {
                    Ctl<ComboBox>(file, "fileNameComboBox").Text = s_File;
                    Ctl<Button>(file, "openSaveButton").PerformClick();
                }
                else if (binding != null)
                {
                    s_Binding(binding);
                    Ui.CallOn(binding, "btn_OK_Click", null, EventArgs.Empty);
                }
                else
                {
                    // Items[1] needs at least two probes in the list;
                    // ProbeChosenInTheListIsTheOneConnected expects the serial connected
                    // afterwards to end in 2.
                    Ctl<ListView>(list, "listView_ATLinkList").Items[1].Checked = true;
                    Ui.CallOn(list, "button_OK_Click", null, EventArgs.Empty);
                }
            }));
            return DialogResult.None;
        }

        /// <summary>Opens the AT-Link menu's dialog as the menu does and waits until it shows.</summary>
        private static T OpenATLinkMenu<T>() where T : Form
        {
            Ui.Answer = Answer;
            Ui.ClearLog();
            // The menu handler is queued with BeginInvoke rather than called, so this method goes
            // on while the handler runs; the wait then polls Application.OpenForms on the UI
            // thread for the first visible form of type T.
            Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, "toolStripMenuItem_ATLink_Click", null, EventArgs.Empty)));
            T form = null;
            Ui.WaitUntil(() =>
            {
                Ui.Invoke(() => form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible));
                return form != null;
            });
            return form;
        }

        private static void Close(Form form)
        {
            // Invoke needs a window handle, so a form whose handle was never created is not
            // invoked. The wait lasts until the form is neither visible nor modal, and then Answer
            // is removed.
            if (form.IsHandleCreated)
                form.Invoke(new MethodInvoker(form.Close));
            Ui.WaitUntil(() => !form.Visible && !form.Modal);
            Ui.Answer = null;
        }

        /// <summary>
        /// Opens the offline dialog with the probe's projects cleared (one storage area) and a
        /// new project for an AT32F403ACCU7 holding a hex file of data at address.
        /// </summary>
        private static ATLinkOfflineSetting NewProject(string name, uint address, byte[] data)
        {
            Ui.ConnectATLink();
            ATLinkOfflineSetting form = OpenATLinkMenu<ATLinkOfflineSetting>();
            form.Invoke(new MethodInvoker(() => Ctl<TabControl>(form, "tabControl_ATLink").SelectedIndex = 1));
            // The area count of 1 is picked without calling its commit handler;
            // button_SaveAreaNumber_Click then applies it before a project is added.
            Choose(form, "comboBox_InputNum", "1", false);
            Click(form, "button_SaveAreaNumber_Click");
            Click(form, "button_AddProject_Click");
            Choose(form, "comboBox_MCUProductType", CInfoStringName.GetInfoString("ProductLines_Mainstream_Info"));
            Choose(form, "comboBox_MCUType", "AT32F403A");
            Choose(form, "comboBox_MCUDeviceType", "AT32F403ACCU7");
            form.Invoke(new MethodInvoker(() => Ctl<TextBox>(form, "textBox_Descriptor").Text = name));
            // With null data no file is added, which leaves a project without a file for the
            // parameter and no-file tests. OpenFileForOfflineAdd gets uint.MaxValue as its second
            // argument and must return true.
            if (data != null)
                Assert.True((bool)Call(form, "OpenFileForOfflineAdd", Ui.HexFile(name + ".hex", address, data), uint.MaxValue));
            return form;
        }

        private static void SetLimit(Form form, string limit)
        {
            form.Invoke(new MethodInvoker(() =>
            {
                // A null limit unchecks the count box and clears its text; any other string,
                // including invalid ones such as "1x", is written as typed for the dialog to
                // check.
                Ctl<CheckBox>(form, "checkBox_DownloadTimes").Checked = limit != null;
                Ctl<TextBox>(form, "textBox_DownloadTimes").Text = limit;
            }));
        }

        /// <summary>Sends the project with the dialog's own button and waits until the probe has it.</summary>
        private static void Send(ATLinkOfflineSetting form)
        {
            Click(form, "button_OK_Click");
            // Sending counts as done only when the success message has been logged and the form's
            // m_SendNewProjectMode is false again, so the next step never starts while the send is
            // still under way.
            Ui.WaitUntil(() => Shown("Save_Data_Success_Info") && !(bool)Ui.Field(form, "m_SendNewProjectMode"));
        }

        private static string[] ProjectNames(Form form)
        {
            string[] names = null;
            form.Invoke(new MethodInvoker(() => names = Ctl<ComboBox>(form, "comboBox_ProjectName").Items.Cast<object>().Select(i => i.ToString()).ToArray()));
            return names;
        }

        private static string Text(Form form, string control)
        {
            string text = null;
            form.Invoke(new MethodInvoker(() => text = Ctl<Control>(form, control).Text));
            return text;
        }

        /// <summary>Sets an environment variable of the stand-in, disconnects and connects again.</summary>
        private static void Reconnect(string variable, string value)
        {
            Environment.SetEnvironmentVariable(variable, value);
            Ui.ConnectATLink();
            // The first connect and wait make sure a connection has finished. ConnectOperation
            // then takes the status to DISCONNECTED, which the second wait checks, before the last
            // connect runs with the new variable.
            Ui.WaitUntil(() => !(bool)Ui.Field(Ui.Main, "m_isConnecting"));
            Ui.Call("ConnectOperation");
            Ui.WaitUntil(() => ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED && !(bool)Ui.Field(Ui.Main, "m_isConnecting"));
            Ui.ConnectATLink();
        }

        [Fact]
        public void ProjectSentToTheProbeIsReadBackFromIt()
        {
            // 0x300 bytes at 0x08001000 with a limit of 3; after sending, the progress label must
            // read 100%.
            ATLinkOfflineSetting form = NewProject("sent", 0x08001000, ProbeTarget.Bytes(0x300, 5));
            try
            {
                SetLimit(form, "3");
                Send(form);
                Assert.Equal("100%", Text(form, "label_persent"));

                // The dialog is closed and opened again, so the names, MCU and limit checked below
                // come from what the probe returns.
                Close(form);
                form = OpenATLinkMenu<ATLinkOfflineSetting>();
                Assert.Equal(new[] { "sent" }, ProjectNames(form));
                Choose(form, "comboBox_ProjectName", "sent");
                Assert.Equal("AT32F403A", Text(form, "comboBox_MCUType"));
                Assert.Equal("AT32F403ACCU7", Text(form, "comboBox_MCUDeviceType"));
                Assert.Equal("3", Text(form, "textBox_DownloadTimes"));
                ListViewItem file = null;
                form.Invoke(new MethodInvoker(() => file = Ctl<ListView>(form, "listView_MultiFileList").Items[0]));
                // Columns 1, 2 and 4 of the first file row: the file name, 768 (0x300, the first
                // argument given to ProbeTarget.Bytes) and A1.
                Assert.Equal(new[] { "sent.hex", "768", "A1" }, new[] { 1, 2, 4 }.Select(i => file.SubItems[i].Text));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void OfflineDownloadProgramsTheTargetAndMovesTheCounts()
        {
            byte[] data = ProbeTarget.Bytes(0x400, 77);
            ATLinkOfflineSetting form = NewProject("run", 0x08003000, data);
            try
            {
                // A limit of 2 traced: the first run gives 1 success and 1 remaining, the
                // button-free run reaches 2 successes, and a third start is refused with
                // ATLink_DownloadTimes_Full_Info and 0 remaining.
                SetLimit(form, "2");
                Send(form);
                form.Invoke(new MethodInvoker(() => Ctl<TabControl>(form, "tabControl_ATLink").SelectedIndex = 2));

                Click(form, "button_offlineDownloadBegin_Click");
                Ui.WaitUntil(() => Text(form, "textBox_SuccessTimes") == "1" && Text(form, "textBox_ResidualTimes") == "1");
                // The target is read through the main form's m_LinkInterface and must equal the
                // bytes written at 0x08003000.
                CLinkInterface link = (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface");
                Assert.Equal(data, ProbeTarget.Read(link, 0x08003000, data.Length));

                Click(form, "button_OfflineButtonFree_Click");
                Ui.WaitUntil(() => Text(form, "textBox_SuccessTimes") == "2");
                Click(form, "button_Stop_Click");
                Assert.True(Shown("ATLink_OfflineBF_Cancel_Info"));

                Click(form, "button_offlineDownloadBegin_Click");
                Assert.True(Shown("ATLink_DownloadTimes_Full_Info"));
                Assert.Equal("0", Text(form, "textBox_ResidualTimes"));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ProjectFileSavedAndOpenedGivesTheSameSettings()
        {
            // One path in the current directory; s_File hands it to both the save dialog and the
            // open dialog.
            string path = Path.Combine(Environment.CurrentDirectory, "bound.atcp");
            ATLinkOfflineSetting form = NewProject("bound", 0x08002000, ProbeTarget.Bytes(0x200, 9));
            try
            {
                SetLimit(form, "5");
                form.Invoke(new MethodInvoker(() =>
                {
                    Ctl<CheckBox>(form, "cbox_writeSN").Checked = true;
                    Ctl<TextBox>(form, "textBox_SNAddr").Text = "08020000";
                    Ctl<TextBox>(form, "textBox_SNNum").Text = "00000010";
                }));
                s_File = path;
                // Setting Checked from code does not raise Click, so the one-download box's click
                // handler is called by hand; reopening the file is then expected to show
                // ProjectFile_Status2_Info.
                s_Binding = it =>
                {
                    Ctl<CheckBox>(it, "checkBox_OneDownload").Checked = true;
                    Ui.CallOn(it, "checkBox_OneDownload_Click", null, EventArgs.Empty);
                };
                Click(form, "button_SaveOffProjectFile_Click");
                Assert.True(File.Exists(path));

                // Adding a blank project first means the values asserted after opening can only
                // come from the file.
                Click(form, "button_AddProject_Click");
                Click(form, "button_OpenOffProjectFile_Click");
                Assert.Equal("bound", Text(form, "textBox_Descriptor"));
                Assert.Equal("AT32F403ACCU7", Text(form, "comboBox_MCUDeviceType"));
                Assert.Equal("5", Text(form, "textBox_DownloadTimes"));
                Assert.True(Ctl<CheckBox>(form, "cbox_writeSN").Checked);
                Assert.Equal(new[] { "08020000", "00000010" }, new[] { Text(form, "textBox_SNAddr"), Text(form, "textBox_SNNum") });
                Assert.Equal(CInfoStringName.GetInfoString("ProjectFile_Status2_Info"), Text(form, "label_ProjectStatus2"));

                Send(form);
                Assert.Equal(new[] { "bound" }, ProjectNames(form));
            }
            finally
            {
                Close(form);
                // Cleared so that a later save in another test does not reuse this lambda.
                s_Binding = null;
            }
        }

        [Fact]
        public void ParametersSavedAndLoadedGiveTheSameSettings()
        {
            string path = Path.Combine(Environment.CurrentDirectory, "para.XML");
            // Address 0 and null data: no file is added, and only the settings are saved and
            // loaded.
            ATLinkOfflineSetting form = NewProject("para", 0, null);
            try
            {
                SetLimit(form, "7");
                form.Invoke(new MethodInvoker(() =>
                {
                    // Verify off and erase option 0 are values that the loaded parameters must
                    // reproduce.
                    Ctl<CheckBox>(form, "checkBoxVerify").Checked = false;
                    Ctl<ComboBox>(form, "comboBox_EraseOption").SelectedIndex = 0;
                }));
                s_File = path;
                Click(form, "button_SavePara_Click");

                Click(form, "button_AddProject_Click");
                Click(form, "button_LoadPara_Click");
                Assert.Equal("para", Text(form, "textBox_Descriptor"));
                Assert.Equal("AT32F403A", Text(form, "comboBox_MCUType"));
                Assert.Equal("AT32F403ACCU7", Text(form, "comboBox_MCUDeviceType"));
                Assert.Equal("7", Text(form, "textBox_DownloadTimes"));
                Assert.False(Ctl<CheckBox>(form, "checkBoxVerify").Checked);
                Assert.Equal(0, Ctl<ComboBox>(form, "comboBox_EraseOption").SelectedIndex);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void SendingShowsTheProgramsMessageForNoFileOrABadLimit()
        {
            ATLinkOfflineSetting form = NewProject("checks", 0, null);
            try
            {
                // Each send is refused in turn, with its own message: no file, then a limit of 0,
                // then the non-numeric 1x; the empty project list confirms that nothing was
                // stored.
                Click(form, "button_OK_Click");
                Assert.True(Shown("MuliFile_No_File_Info"));

                Assert.True((bool)Call(form, "OpenFileForOfflineAdd", Ui.HexFile("checks.hex", 0x08001000, ProbeTarget.Bytes(16, 1)), uint.MaxValue));
                SetLimit(form, "0");
                Click(form, "button_OK_Click");
                Assert.True(Shown("ATLink_DownloadTimes_Error_Info"));
                SetLimit(form, "1x");
                Click(form, "button_OK_Click");
                Assert.True(Shown("Input_Numbers_Error_Info"));
                Assert.Empty(ProjectNames(form));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ProjectFileBindingTakesAWholeSerialAndHoldsToThatProbe()
        {
            ATLinkProjectFileSetting check = null;
            // SetParam with true and a serial of only four characters, 1234; OK must log
            // SN_Length_Error_Info and leave DialogResult at None.
            Ui.Invoke(() =>
            {
                check = new ATLinkProjectFileSetting();
                check.SetParam(true, "1234", false, string.Empty, string.Empty);
                Ui.CallOn(check, "btn_OK_Click", null, EventArgs.Empty);
                check.Dispose();
            });
            Assert.True(Shown("SN_Length_Error_Info"));
            Assert.Equal(DialogResult.None, check.DialogResult);

            string path = Path.Combine(Environment.CurrentDirectory, "other.atcp");
            ATLinkOfflineSetting form = NewProject("other", 0x08002000, ProbeTarget.Bytes(0x100, 3));
            try
            {
                s_File = path;
                // Binds the project file to OtherProbe. After saving, starting a blank project and
                // reopening the file, sending is expected to fail and store no project.
                s_Binding = it =>
                {
                    Ctl<CheckBox>(it, "cbox_OneATLink").Checked = true;
                    Ctl<TextBox>(it, "textBox_ATLinkSN").Text = OtherProbe;
                };
                Click(form, "button_SaveOffProjectFile_Click");
                Click(form, "button_AddProject_Click");
                Click(form, "button_OpenOffProjectFile_Click");
                Click(form, "button_OK_Click");
                Assert.True(Shown("ProjectFile_SaveOneATLink_Error_Info"));
                Assert.Empty(ProjectNames(form));
            }
            finally
            {
                Close(form);
                s_Binding = null;
            }
        }

        [Fact]
        public void EZProbeSettingsReadBackAsSet()
        {
            // ATLINK_STUB_HW is set to 0 for this test only; the finally clears it and reconnects
            // again.
            Reconnect("ATLINK_STUB_HW", "0");
            try
            {
                ATLinkSettingEZ form = OpenATLinkMenu<ATLinkSettingEZ>();
                // Speed, reset mode and key are set, the key is saved with its own button, and
                // reopening must show all three again.
                Choose(form, "comboBox_SWSpeed", "2 MHz");
                form.Invoke(new MethodInvoker(() =>
                {
                    Ctl<ComboBox>(form, "comboBox_ResetMode").SelectedIndex = 1;
                    Ui.CallOn(form, "comboBox_ResetMode_SelectionChangeCommitted", null, EventArgs.Empty);
                    Ctl<TextBox>(form, "textBox_key").Text = "Key123";
                }));
                Click(form, "button_SaveEncKey_Click");
                Close(form);

                form = OpenATLinkMenu<ATLinkSettingEZ>();
                Assert.Equal("2 MHz", Text(form, "comboBox_SWSpeed"));
                Assert.Equal(1, Ctl<ComboBox>(form, "comboBox_ResetMode").SelectedIndex);
                // Only the last four characters of the key, y123, are compared.
                Assert.EndsWith("y123", Text(form, "textBox_key"));

                // Factory parameters are expected to give 1 MHz and reset mode index 0.
                Click(form, "button_FactoryParam_Click");
                Assert.Equal("1 MHz", Text(form, "comboBox_SWSpeed"));
                Assert.Equal(0, Ctl<ComboBox>(form, "comboBox_ResetMode").SelectedIndex);
                Close(form);
            }
            finally
            {
                Ui.Answer = null;
                Reconnect("ATLINK_STUB_HW", null);
            }
        }

        [Fact]
        public void ProbeChosenInTheListIsTheOneConnected()
        {
            // Answer is installed before reconnecting, so an ATLinkList shown during the connect
            // gets its second item checked; the connected serial must then end in 2.
            Ui.Answer = Answer;
            try
            {
                Reconnect("ATLINK_STUB_PROBES", "2");
                Assert.EndsWith("2", ShareParameter.ATLinkSerialsNumber);
            }
            finally
            {
                Ui.Answer = null;
                Reconnect("ATLINK_STUB_PROBES", null);
            }
            // Once ATLINK_STUB_PROBES is cleared and the probe reconnected, the serial is expected
            // to end in 1 again.
            Assert.EndsWith("1", ShareParameter.ATLinkSerialsNumber);
        }
    }
}
