using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// The program's main window, started once as the program starts it (in a scratch working
    /// folder, with its config.xml), on its own UI thread. Every modal dialog that comes up is
    /// answered: message boxes with Yes/OK and the program's continue boxes with continue unless a
    /// test sets Answer, other dialogs as Answer says or closed. The window stays open until the test domain unloads: closing it would end the process.
    /// </summary>
    internal static class Ui
    {
        private static MainForm m_MainForm;
        private static System.Threading.Timer m_Answerer;
        private static readonly Type MessageBoxForm = typeof(System.Windows.Forms.MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
        private static readonly Dictionary<Form, DateTime> m_Answered = new Dictionary<Form, DateTime>();

        /// <summary>Texts of the message boxes answered so far.</summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// Decides a dialog's result (a message box's by its text); null keeps the default,
        /// DialogResult.None leaves the dialog open.
        /// </summary>
        public static Func<Form, string, DialogResult?> Answer;

        public static MainFunctionForm Main
        {
            get
            {
                Start();
                return (MainFunctionForm)Field(m_MainForm, "m_obChildForm");
            }
        }

        private static void Start()
        {
            if (m_MainForm != null)
                return;
            string dir = Path.Combine(Path.GetTempPath(), "MivoNia.Tests." + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            // No download server: the start-up update check fails at once.
            System.Xml.XmlDocument config = OperateXML.CreateXMLFile();
            OperateXML.AddInfo(config);
            OperateXML.AddEXTFlashInfo(config);
            OperateXML.AddQSPIInfo(config);
            OperateXML.AddQSPIConfigCmdDefaultInfo(config);
            OperateXML.SetXMLNodeInnerText(config, "Configuration/URLBaseAddress", "http://127.0.0.1:9/");
            OperateXML.SaveXMLDoc(config, Path.Combine(dir, "config.xml"));

            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                m_MainForm = new MainForm();
                m_MainForm.Shown += (s, e) => shown.Set();
                Application.Run(m_MainForm);
            });
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.WaitOne(60000));
            m_Answerer = new System.Threading.Timer(AnswerDialogs, null, 100, 100);
            // Unloading the test domain with the message loop still running can hang Mono for
            // good; the loop ends first, without the window's own exit of the whole process.
            AppDomain.CurrentDomain.DomainUnload += (s, e) =>
            {
                m_Answerer.Dispose();
                m_MainForm.Invoke(new Action(() =>
                {
                    m_MainForm.FormClosing -= (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), m_MainForm, "MainForm_FormClosing");
                    Application.ExitThread();
                }));
                ui.Join(10000);
            };
        }

        private static void AnswerDialogs(object state)
        {
            lock (m_Answered)
                AnswerOpenDialogs();
        }

        private static void AnswerOpenDialogs()
        {
            Form[] forms;
            try
            {
                forms = Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                return;
            }
            // A dialog closed since its answer is answered again when it comes back.
            foreach (Form closed in m_Answered.Keys.Where(f => !f.Visible).ToList())
                m_Answered.Remove(closed);
            foreach (Form form in forms)
            {
                if (form is MainForm || form is MainFunctionForm || form is ProgressBarForm || !form.Modal || !form.Visible)
                    continue;
                string text = null;
                DialogResult result = DialogResult.Cancel;
                if (form.GetType() == MessageBoxForm)
                {
                    text = (string)Field(form, "msgbox_text");
                    MessageBoxButtons buttons = (MessageBoxButtons)Field(form, "msgbox_buttons");
                    result = buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
                }
                else if (form.GetType().GetField("m_continueFlag") != null)
                {
                    // The program's continue/cancel boxes: go on, as a user would.
                    form.GetType().GetField("m_continueFlag").SetValue(form, true);
                    result = DialogResult.OK;
                }
                Func<Form, string, DialogResult?> answer = Answer;
                DialogResult? chosen = answer == null ? null : answer(form, text);
                if (chosen == DialogResult.None)
                    continue;
                if (chosen.HasValue)
                    result = chosen.Value;
                // A dialog is answered once each time it is shown; forms the program reuses come
                // up again later.
                DateTime answeredAt;
                if (m_Answered.TryGetValue(form, out answeredAt) && DateTime.Now - answeredAt < TimeSpan.FromSeconds(2))
                    continue;
                m_Answered[form] = DateTime.Now;
                if (text != null)
                    lock (Messages)
                        Messages.Add(text);
                try
                {
                    form.BeginInvoke(new MethodInvoker(() => form.DialogResult = result));
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>Runs action on the UI thread and waits for it.</summary>
        public static void Invoke(Action action)
        {
            Main.Invoke(action);
        }

        /// <summary>Calls a MainFunctionForm member on the UI thread.</summary>
        public static object Call(string method, params object[] args)
        {
            object result = null;
            Invoke(() => result = CallOn(Main, method, args));
            return result;
        }

        public static object CallOn(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length);
            try
            {
                return info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static object Field(object target, string name)
        {
            Type type = target.GetType();
            FieldInfo field = null;
            for (; field == null && type != null; type = type.BaseType)
                field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return field.GetValue(target);
        }

        public static T Control<T>(string name)
        {
            return (T)Field(Main, name);
        }

        /// <summary>The main window's log.</summary>
        public static string Log
        {
            get
            {
                string text = null;
                Invoke(() => text = Control<TextBox>("txt_CheckSum").Text);
                return text;
            }
        }

        public static void ClearLog()
        {
            Invoke(() => Control<TextBox>("txt_CheckSum").Clear());
            lock (Messages)
                Messages.Clear();
        }

        public static void WaitUntil(Func<bool> condition, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out; log: " + Log + " messages: " + string.Join(" | ", Messages));
                Thread.Sleep(50);
            }
        }

        /// <summary>Waits until the log holds text (a message key's text).</summary>
        public static void WaitForLog(string key, int seconds = 60)
        {
            string text = CInfoStringName.GetInfoString(key);
            WaitUntil(() => Log.Contains(text), seconds);
        }

        /// <summary>Whether a message box with the text of the key was answered.</summary>
        public static bool Said(string key)
        {
            string text = CInfoStringName.GetInfoString(key);
            lock (Messages)
                return Messages.Any(m => m.Contains(text));
        }

        /// <summary>Runs action on the form's UI thread; message boxes it raises are answered.</summary>
        public static void On(Form form, Action action)
        {
            form.Invoke(new MethodInvoker(action));
        }

        /// <summary>Presses a dialog's button (runs its Click handler on the dialog's thread).</summary>
        public static void Press(Form form, string handler)
        {
            On(form, () => CallOn(form, handler, null, EventArgs.Empty));
        }

        public static T Get<T>(object form, string name)
        {
            return (T)Field(form, name);
        }

        /// <summary>Reads target memory into the memory grid as the Refresh button does.</summary>
        public static byte[] ReadGrid(uint address, int size)
        {
            ClearLog();
            Invoke(() =>
            {
                Control<ComboBox>("cbox_datawidth").SelectedIndex = 0;
                Control<TextBox>("txt_address").Text = address.ToString("X8");
                Control<TextBox>("txt_Size").Text = size.ToString("X");
            });
            Call("buttonMemoryRefresh_Click", null, EventArgs.Empty);
            WaitForLog("Memory_Read_Finished_Info");
            byte[] data = null;
            Invoke(() =>
            {
                System.Data.DataTable table = (System.Data.DataTable)Control<DataGridView>("dataGridView_memo1").DataSource;
                data = table.Rows.Cast<System.Data.DataRow>().SelectMany(r => Enumerable.Range(1, 16).Where(c => (string)r[c] != "").Select(c => Convert.ToByte((string)r[c], 16))).ToArray();
            });
            return data;
        }

        /// <summary>Connects the main window to the AT-Link stand-in as the Connect button does.</summary>
        public static void ConnectATLink()
        {
            Start();
            Func<bool> idle = () => !(bool)Field(Main, "m_isConnecting");
            // Other tests drive the probe library directly and may have closed the window's link:
            // the Connect button disconnects first.
            WaitUntil(idle);
            if (ShareParameter.m_ConnectFlag != DeviceConnectStatus.DISCONNECTED)
            {
                Call("ConnectOperation");
                WaitUntil(() => idle() && ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED);
            }
            Invoke(() => Control<ComboBox>("comboBox_LinkType").SelectedIndex = 0);
            ShareParameter.ShowFWUpgradeBox = false;
            Call("ConnectOperation");
            WaitUntil(() => idle() && ShareParameter.m_ConnectFlag >= DeviceConnectStatus.LINK_MCU_CONNECTED);
        }

        /// <summary>Connects the main window again, to a fresh target of series (null: the default).</summary>
        public static void Reconnect(string series)
        {
            Environment.SetEnvironmentVariable("ATLINK_STUB_SERIES", series);
            ConnectATLink();
        }

        /// <summary>Writes a small Intel HEX file with data at address and returns its path.</summary>
        public static string HexFile(string name, uint address, byte[] data)
        {
            List<string> lines = new List<string>();
            lines.Add(HexLine(0, 4, new byte[] { (byte)(address >> 24), (byte)(address >> 16) }));
            for (int i = 0; i < data.Length; i += 16)
                lines.Add(HexLine((ushort)(address + i), 0, data.Skip(i).Take(16).ToArray()));
            lines.Add(":00000001FF");
            string path = Path.Combine(Environment.CurrentDirectory, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        private static string HexLine(ushort offset, byte type, byte[] data)
        {
            byte[] record = new byte[] { (byte)data.Length, (byte)(offset >> 8), (byte)offset, type }.Concat(data).ToArray();
            byte sum = (byte)(-record.Sum(b => b));
            return ":" + string.Concat(record.Concat(new[] { sum }).Select(b => b.ToString("X2")));
        }
    }
}
