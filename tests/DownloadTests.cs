/*
 * TestServer serves repository files over HttpListener on a free loopback port. It rewrites the
 * fixed base address inside XML lists to its own prefix, records every Range header, and can
 * ignore Range or cut its next reply short. DownloadTests points ShareParameter.URLBaseAddress at
 * such a server through WithServer, which also answers folder dialogs. The tests drive the
 * program's menu handlers through Ui and wait for the messages Ui collects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// A download server on a free 127.0.0.1 port, as the server stand-in (stubs/server) is one: it
    /// serves the repository's files, with the stand-in's lists pointing at itself. It honours Range
    /// unless told not to and can cut its next reply short.
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        public readonly string Prefix;
        public readonly string Root;
        /// <summary>
        /// When false, ranged requests get the whole file from byte 0 with status 200.
        /// </summary>
        public bool HonourRange = true;
        /// <summary>
        /// One-shot: the next reply sends only this many bytes, and the value then returns to -1.
        /// </summary>
        public int CutAfter = -1;
        /// <summary>
        /// Holds the Range header of every request, null when absent, in arrival order.
        /// </summary>
        public readonly List<string> Ranges = new List<string>();

        public TestServer()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped again so
            // HttpListener can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Prefix = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            Root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder to the first directory that contains
            // stubs/server, and uses it as the served root.
            while (!Directory.Exists(Path.Combine(Root, "stubs", "server")))
                Root = Path.GetDirectoryName(Root);
            m_listener.Prefixes.Add(Prefix);
            m_listener.Start();
            // Runs as a background thread, so it does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    // Once Dispose closes the listener, GetContext throws and the loop ends.
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                HttpListenerResponse response = context.Response;
                string path = Path.Combine(Root, context.Request.Url.AbsolutePath.TrimStart('/'));
                if (!File.Exists(path))
                {
                    response.StatusCode = 404;
                    response.Close();
                    continue;
                }
                // Only .xml files are rewritten, so the lists' links lead back to this server;
                // other files are sent byte for byte.
                byte[] data = path.EndsWith(".xml") ? Encoding.UTF8.GetBytes(File.ReadAllText(path).Replace("http://127.0.0.1:8000/", Prefix)) : File.ReadAllBytes(path);
                string range = context.Request.Headers["Range"];
                lock (Ranges)
                    Ranges.Add(range);
                int from = 0;
                if (range != null && HonourRange)
                {
                    // Only the open-ended "bytes=N-" form is parsed. For example, "bytes=1000-" on
                    // a 4000-byte file gives a 206 reply with "bytes 1000-3999/4000".
                    from = int.Parse(range.Substring("bytes=".Length).TrimEnd('-'));
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", "bytes " + from + "-" + (data.Length - 1) + "/" + data.Length);
                }
                // ContentLength64 still announces the full remainder. A cut reply therefore ends
                // early, and Abort drops the connection so the client sees a truncated body.
                int count = CutAfter >= 0 ? CutAfter : data.Length - from;
                CutAfter = -1;
                response.ContentLength64 = data.Length - from;
                try
                {
                    response.OutputStream.Write(data, from, count);
                    response.OutputStream.Flush();
                    if (count < data.Length - from)
                        response.Abort();
                    else
                        response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }
    }

    /// <summary>
    /// The download jobs: URLDownload against a local server and the Help menu's jobs
    /// that use it. The program finds the server through ShareParameter.URLBaseAddress.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>Where the program keeps the downloaded lists and firmware (its own path form).</summary>
        private static string Cache(string name)
        {
            return ShareParameter.strCurrentDir + "\\zh-CN\\" + name;
        }

        /// <summary>
        /// Points the program at baseAddress for action, with the lists of an earlier server
        /// dropped, and every folder dialog answered with folder.
        /// </summary>
        private static void WithServer(string baseAddress, string folder, Func<Form, string, DialogResult?> answer, Action action)
        {
            // Deletes the cached version and resource lists so they are fetched again from the new
            // base address.
            Ui.ClearLog();
            string old = ShareParameter.URLBaseAddress;
            ShareParameter.URLBaseAddress = baseAddress;
            File.Delete(Cache(ShareParameter.URL_XMLVERSION_FILENAME));
            File.Delete(Cache(ShareParameter.URL_XMLRESOURCE_FILENAME));
            // Any form with a private "owner" field holding a FolderBrowserDialog gets folder and
            // OK. Other forms go to answer, or get null when none is given.
            Ui.Answer = (form, text) =>
            {
                FolderBrowserDialog dialog = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as FolderBrowserDialog;
                if (dialog == null)
                    return answer == null ? null : answer(form, text);
                dialog.SelectedPath = folder;
                return DialogResult.OK;
            };
            try
            {
                action();
            }
            finally
            {
                Ui.Answer = null;
                ShareParameter.URLBaseAddress = old;
            }
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Environment.CurrentDirectory, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string Message(string start)
        {
            string text = null;
            // Polls the collected messages under their lock until one starts with the given text,
            // and returns that message.
            FirmwareAndFilesTests.Until(() =>
            {
                lock (Ui.Messages)
                    text = Ui.Messages.FirstOrDefault(m => m.StartsWith(start));
                return text != null;
            });
            return text;
        }

        private static string Text(string key)
        {
            return FirmwareAndFilesTests.Text(key);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DownloadCutHalfWayResumesToTheWholeFile(bool honourRange)
        {
            using (TestServer server = new TestServer())
            {
                byte[] whole = File.ReadAllBytes(Path.Combine(server.Root, "src", "Firmware", "ATLink_EZ.benc"));
                string folder = NewFolder() + Path.DirectorySeparatorChar;
                string url = server.Prefix + "src/Firmware/ATLink_EZ.benc";
                URLDownload download = new URLDownload();
                string file;
                server.HonourRange = honourRange;
                // The first reply stops halfway through the file.
                server.CutAfter = whole.Length / 2;

                // The first call must fail and leave a shorter partial file. The second call has
                // to complete it, whether the server resumes with 206 or ignores Range and sends
                // everything again with 200.
                Assert.False(download.Download_ResumeBreakPoint(url, folder, whole.Length, out file));
                Assert.True(new System.IO.FileInfo(file).Length < whole.Length);
                Assert.True(download.Download_ResumeBreakPoint(url, folder, whole.Length, out file));
                Assert.Equal(whole, File.ReadAllBytes(file));
                // In both modes the resuming request must carry a Range header.
                Assert.StartsWith("bytes=", server.Ranges.Last());
            }
        }

        [Fact]
        public void MissingListReportsItsError()
        {
            using (TestServer server = new TestServer())
                WithServer(server.Prefix + "missing/", null, null, () =>
                {
                    // The list is requested from a path the server does not have, so it answers
                    // 404. The failure message must contain that code, and no list may be cached.
                    Ui.Call("ICPAutoDownload_toolStripMenuItem_Click", null, EventArgs.Empty);
                    Assert.Contains("404", Message(Text("ICP_Network_Connection_Failed_Info")));
                    Assert.False(File.Exists(Cache(ShareParameter.URL_XMLVERSION_FILENAME)));
                });
        }

        [Fact]
        public void CheckForUpdatesDownloadsTheNewerTool()
        {
            string folder = NewFolder();
            using (TestServer server = new TestServer())
                WithServer(server.Prefix + "stubs/server/", folder, null, () =>
                {
                    Ui.Call("ICPAutoDownload_toolStripMenuItem_Click", null, EventArgs.Empty);
                    // The tool is saved into the answered folder under the file name from the
                    // server's list and must match the served file byte for byte.
                    string file = folder + "\\ICP_Tool_V3.0.21.txt";
                    Assert.Equal(Text("ICP_Download_Success_Info") + file, Message(Text("ICP_Download_Success_Info")));
                    Assert.Contains(Text("ICP_New_Version_Info"), Ui.Messages);
                    Assert.Equal(File.ReadAllBytes(Path.Combine(server.Root, "stubs", "server", "ICP_Tool_V3.0.21.txt")), File.ReadAllBytes(file));
                });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void StartUpCheckOffersTheNewerToolOrStaysQuiet(bool serverAnswers)
        {
            bool offered = false;
            using (TestServer server = new TestServer())
                WithServer(serverAnswers ? server.Prefix + "stubs/server/" : "http://127.0.0.1:9/", null, (form, text) =>
                {
                    // Records whether the version dialog appeared, and cancels it.
                    offered |= form is VersionConfirmMessageBox;
                    return form is VersionConfirmMessageBox ? DialogResult.Cancel : (DialogResult?)null;
                }, () =>
                {
                    ShareParameter.ShowVersionUpgradeBox = true;
                    // The start-up check runs on its own STA thread because it may open a dialog;
                    // the test waits up to 60 seconds.
                    Thread thread = new Thread(() => Ui.CallOn(Ui.Main, "ICPToolOnlineDownload_ThreadForRun"));
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    Assert.True(thread.Join(60000));
                });
            Assert.Equal(serverAnswers, offered);
            // The start-up check shows no messages either way; when a newer version exists, the
            // menu item switches to image-and-text display.
            Assert.Empty(Ui.Messages);
            if (serverAnswers)
                Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, Ui.Control<ToolStripMenuItem>("ICPAutoDownload_toolStripMenuItem").DisplayStyle);
        }

        [Fact]
        public void OnlineFirmwareUpgradeLeavesTheProbeAtTheServersVersion()
        {
            // Sets the probe's reported firmware value before connecting. After the online
            // upgrade, the first three version bytes must read 3, 1, 0.
            FirmwareAndFilesTests.SetProbeFirmware(0x030005);
            FirmwareAndFilesTests.Connect();
            using (TestServer server = new TestServer())
                WithServer(server.Prefix + "stubs/server/", null, null, () =>
                {
                    Ui.Call("ATLinkFWUpdateOnlinetoolStripMenuItem_Click", null, EventArgs.Empty);
                    FirmwareAndFilesTests.WaitForUpgradeEnd();
                    Assert.Contains(Text("ATLink_FWUpdata_Finished_Reconnect_Info"), Ui.Messages);
                    // Waits until the downloaded firmware file has been removed from the cache.
                    FirmwareAndFilesTests.Until(() => !File.Exists(Cache("ATLink_Plus_V10.benc")));
                });
            Assert.Equal(new byte[] { 3, 1, 0 }, FirmwareAndFilesTests.ProbeVersion().Take(3));
        }

        [Fact]
        public void ResourceListShowsTheServersEntriesAndDownloadsOne()
        {
            string folder = NewFolder();
            WeldefenMcuResource list = null;
            using (TestServer server = new TestServer())
                WithServer(server.Prefix + "stubs/server/", folder, (form, text) =>
                {
                    if (form is WeldefenMcuResource)
                        list = (WeldefenMcuResource)form;
                    return form == list ? DialogResult.None : (DialogResult?)null;
                }, () =>
                {
                    // The menu handler is queued on the main form's thread, and the test waits
                    // until the list form is visible before using it.
                    Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, "WeldefenResouceDownload_toolStripMenuItem_Click", null, EventArgs.Empty)));
                    FirmwareAndFilesTests.Until(() => list != null && list.Visible);
                    // Runs on the list form's thread: checks the first row's three columns,
                    // selects that row and presses Download.
                    list.Invoke(new MethodInvoker(() =>
                    {
                        ListView items = (ListView)Ui.Field(list, "listView_Resource");
                        Assert.Equal(new[] { "AT32F403A", "1.0.0", "107" }, items.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                        items.Items[0].Selected = true;
                        Ui.CallOn(list, "button_Download_Click", null, EventArgs.Empty);
                    }));
                    string file = folder + "\\AT32F403A_Resource.txt";
                    Assert.Equal(Text("ICP_Download_Success_Info") + file, Message(Text("ICP_Download_Success_Info")));
                    Assert.Equal(File.ReadAllBytes(Path.Combine(server.Root, "stubs", "server", "AT32F403A_Resource.txt")), File.ReadAllBytes(file));
                    // Closes the list on its own thread once the downloaded file has been checked.
                    list.Invoke(new MethodInvoker(() => list.Close()));
                });
        }
    }
}
