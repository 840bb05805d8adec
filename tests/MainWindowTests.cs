using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// The main window's jobs through its own handlers, against the AT-Link stand-in.
    /// </summary>
    public class MainWindowTests
    {
        private static FileInfo AddFile(string name, uint address, byte[] data)
        {
            ShareParameter.listFileInfo.Clear();
            string path = Ui.HexFile(name, address, data);
            FileInfo file = new FileInfo { FilePath = path, LoadFileType = name };
            Ui.CallOn(Ui.Main, "AddFileToTableAndList", file);
            Ui.WaitUntil(() => ShareParameter.listFileInfo.Count == 1);
            return ShareParameter.listFileInfo[0];
        }

        /// <summary>Reads target memory into the memory grid as the Refresh button does.</summary>
        private static byte[] ReadGrid(uint address, int size)
        {
            Ui.ClearLog();
            Ui.Invoke(() =>
            {
                Ui.Control<ComboBox>("cbox_datawidth").SelectedIndex = 0;
                Ui.Control<TextBox>("txt_address").Text = address.ToString("X8");
                Ui.Control<TextBox>("txt_Size").Text = size.ToString("X");
            });
            Ui.Call("buttonMemoryRefresh_Click", null, EventArgs.Empty);
            Ui.WaitForLog("Memory_Read_Finished_Info");
            byte[] data = null;
            Ui.Invoke(() =>
            {
                DataTable table = (DataTable)Ui.Control<DataGridView>("dataGridView_memo1").DataSource;
                data = table.Rows.Cast<DataRow>().SelectMany(r => Enumerable.Range(1, 16).Select(c => Convert.ToByte((string)r[c], 16))).ToArray();
            });
            return data;
        }

        [Fact]
        public void ProgrammedFileReadsBackInTheMemoryGrid()
        {
            Ui.ConnectATLink();
            byte[] content = Enumerable.Range(0, 0x300).Select(i => (byte)(i * 13 + 7)).ToArray();
            AddFile("program.hex", 0x08001000, content);

            DownLoadForm dlf = (DownLoadForm)Ui.Field(Ui.Main, "dlf");
            Ui.Answer = (form, text) => form == dlf ? DialogResult.None : (DialogResult?)null;
            try
            {
                Ui.Main.BeginInvoke(new MethodInvoker(() => Ui.CallOn(Ui.Main, "programeToolStripMenuItem_Click", null, EventArgs.Empty)));
                Ui.WaitUntil(() => dlf.Visible);
                dlf.Invoke(new MethodInvoker(() => Ui.CallOn(dlf, "btn_Start_Click", null, EventArgs.Empty)));
                Ui.WaitUntil(() => !dlf.m_DownloadFlag);
            }
            finally
            {
                Ui.Answer = null;
            }
            Ui.WaitUntil(() => !dlf.Visible);

            Assert.Equal(content, ReadGrid(0x08001000, content.Length));
        }

        [Fact]
        public void MassEraseLeavesTheFlashErased()
        {
            Ui.ConnectATLink();
            FileInfo file = AddFile("erase.hex", 0x08000000, Enumerable.Repeat((byte)0x5A, 0x100).ToArray());
            uint crc = 0;
            CLinkInterface link = (CLinkInterface)Ui.Field(Ui.Main, "m_LinkInterface");
            Assert.Equal(0, link.DownloadToDevice(file, ShareParameter.AT32DeviceSerial, new byte[0x27FF8], ref crc));
            Assert.All(ReadGrid(0x08000000, 0x100), b => Assert.Equal(0x5A, b));
            Ui.ClearLog();
            Ui.Call("massEraseToolStripMenuItem_Click", null, EventArgs.Empty);
            Ui.WaitForLog("MassFlash_Erase_Info");
            Assert.All(ReadGrid(0x08000000, 0x100), b => Assert.Equal(0xFF, b));
        }
    }
}
