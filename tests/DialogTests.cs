using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MivoNia.Tests
{
    /// <summary>
    /// The dialogs are created but never shown. Creating a form needs a display (run under Xvfb).
    /// </summary>
    public class DialogTests
    {
        private static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        // ShareParameter is internal to the program's assembly.
        private static readonly Type Share = typeof(CInfoStringName).Assembly.GetType("MivoNia.ShareParameter");

        private static void SetShare(string field, object value)
        {
            Share.GetField(field).SetValue(null, value);
        }

        private static void PressOK(Form form)
        {
            Call(form, "button_OK_Click", null, EventArgs.Empty);
        }

        [Theory]
        [InlineData("", "Isnot_Empty_Info")]
        [InlineData("0800G000", "Input_HEX_Error_Info")]
        [InlineData("0x8000", "Input_HEX_Error_Info")]
        [InlineData("08004000", null)]
        public void BinFileAddressFormChecksTheAddress(string text, string expectedKey)
        {
            using (BinFileAddressForm form = new BinFileAddressForm(false))
            {
                ((TextBox)Get(form, "textBox_Address")).Text = text;
                Assert.Equal(expectedKey, Call(form, "CheckAddress"));
            }
        }

        [Fact]
        public void BinFileAddressFormAcceptsAValidAddress()
        {
            BinFileAddressForm form = new BinFileAddressForm(false);
            form.SetBeginAddress(null);
            Assert.Equal("08000000", form.GetAddr());
            form.SetBeginAddress("0800a000");
            PressOK(form);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(0x0800A000u, Convert.ToUInt32(form.GetAddr(), 16));
        }

        [Theory]
        [InlineData("", "Isnot_Empty_Info")]
        [InlineData("2000 1000", "Input_HEX_Error_Info")]
        [InlineData("20001000", null)]
        public void MemoryStartAddressFormChecksTheAddress(string text, string expectedKey)
        {
            using (MemoryStartAddressForm form = new MemoryStartAddressForm())
            {
                ((TextBox)Get(form, "textBox_Address")).Text = text;
                Assert.Equal(expectedKey, Call(form, "CheckAddress"));
            }
        }

        [Fact]
        public void MemoryStartAddressFormStoresAValidAddress()
        {
            MemoryStartAddressForm form = new MemoryStartAddressForm();
            ((TextBox)Get(form, "textBox_Address")).Text = "20001000";
            PressOK(form);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("20001000", Share.GetField("Memorystartsddress").GetValue(null));
        }

        [Theory]
        [InlineData("", "Isnot_Empty_Info")]
        [InlineData("A35F6D2Z", "Input_HEX_Error_Info")]
        [InlineData("12345678", "APMode_key_Error_Info")]
        [InlineData("a35f6d24", null)]
        public void EnableSysAPModeChecksTheKey(string text, string expectedKey)
        {
            using (EnableSysAPMode form = new EnableSysAPMode())
            {
                ((TextBox)Get(form, "textBox_Password")).Text = text;
                Assert.Equal(expectedKey, Call(form, "CheckPassword"));
            }
        }

        [Fact]
        public void EnableSysAPModeReturnsAValidKey()
        {
            EnableSysAPMode form = new EnableSysAPMode();
            ((TextBox)Get(form, "textBox_Password")).Text = "A35F6D24";
            PressOK(form);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(0xA35F6D24u, form.m_password);
        }

        // ---- through the probe stand-in ----

        private const int SectorSize = 2048;
        private const uint FlashBase = 0x08000000;

        private static CLinkInterface Connect(MCUSERIALS series)
        {
            Environment.SetEnvironmentVariable("ATLINK_STUB_SERIES", series.ToString());
            CInfoStringName.SetResource("MivoNia.FormMain", typeof(CInfoStringName));
            ATLINKLIB.ATLINK_Exit();
            ATLINKLIB.ATLINK_Init();
            byte count;
            DeviceNameInfo devices;
            ATLINKLIB.ATLINK_GetATLinkDeviceList(out count, out devices);
            CLinkInterface link = new CLinkInterface();
            Assert.True(link.ATLINKOpen(null));
            Assert.Equal(0, (int)link.SetTargetState(1));
            SetShare("AT32DeviceSerial", series);
            SetShare("FlashSectorSize", SectorSize);
            SetShare("m_ConnectFlag", DeviceConnectStatus.LINK_MCU_CONNECTED);
            return link;
        }

        private static void Program(CLinkInterface link, FileInfo file)
        {
            foreach (HEXFILEPARTINFO part in file.partInfo)
            {
                for (uint address = part.PartStartAddress; address <= part.PartEndAddress; address += SectorSize)
                    Assert.Equal(0, (int)link.SectorErase(address));
            }
            uint crc = 0;
            Assert.Equal(0, (int)link.DownloadToDevice(file, MCUSERIALS.AT32F403A, new byte[0x27FF8], ref crc));
        }

        [Fact]
        public void SectorEraseClearsOnlyTheChosenSector()
        {
            CLinkInterface link = Connect(MCUSERIALS.AT32F403A);
            HEXFILEPARTINFO part = new HEXFILEPARTINFO();
            part.PartStartAddress = FlashBase;
            part.PartSize = 2 * SectorSize;
            part.PartEndAddress = part.PartStartAddress + (uint)part.PartSize - 1;
            for (int i = 0; i < part.PartSize; i++)
            {
                part.pData[i] = (byte)(i * 7);
                part.PartChecksum += part.pData[i];
            }
            FileInfo file = new FileInfo();
            file.FilePath = "sectors.bin";
            file.LoadFileType = "sectors.bin";
            file.StartAddress = part.PartStartAddress;
            file.FileSize = part.PartSize;
            file.Filechecksum = part.PartChecksum;
            file.FileInMemoPos = 1;
            file.partInfo = new List<HEXFILEPARTINFO> { part };
            Program(link, file);

            SectorBlockEraseForm form = new SectorBlockEraseForm(link, 0x10000, 0, 0, 0);
            Assert.Equal((byte)0, Call(form, "EraseOne", part.PartStartAddress));

            byte[] data = new byte[part.PartSize];
            Assert.Equal(0, (int)link.ReadMemory(part.PartStartAddress, data.Length, data, 0, data.Length, MCUSERIALS.AT32F403A));
            for (int i = 0; i < SectorSize; i++)
                Assert.Equal(0xFF, data[i]);
            for (int i = SectorSize; i < part.PartSize; i++)
                Assert.Equal(part.pData[i], data[i]);
        }

        [Fact]
        public void OTPDataWrittenReadsBack()
        {
            CLinkInterface link = Connect(MCUSERIALS.AT32F455);
            FormOTPData form = new FormOTPData(link);
            DataGridView grid = (DataGridView)Get(form, "dataGridView_OTP");
            string data = "00112233445566778899AABBCCDDEEFF0102030405060708090A0B0C0D0E0F10";
            grid.Rows[2].Cells[0].Value = true;
            grid.Rows[2].Cells[2].Value = data;
            grid.Rows[5].Cells[0].Value = true;
            grid.Rows[5].Cells[2].Value = "A5";
            grid.Rows[5].Cells[3].Value = true;
            object[] args = { null };
            Assert.True((bool)Call(form, "WriteOTP", args), (string)args[0]);

            Call(form, "ClearTable");
            Assert.True((bool)Call(form, "ReadOTP", args), (string)args[0]);
            Assert.Equal(data, grid.Rows[2].Cells[2].Value);
            Assert.Equal("A5" + new string('F', 62), grid.Rows[5].Cells[2].Value);
            Assert.Equal(new string('F', 64), grid.Rows[3].Cells[2].Value);
            Assert.True((bool)grid.Rows[5].Cells[3].Value);
            Assert.False((bool)grid.Rows[2].Cells[3].Value);
        }

        [Theory]
        [InlineData("", "Isnot_Empty_Info")]
        [InlineData("G0", "Input_HEX_Error_Info")]
        [InlineData("00", null)]
        public void FileCRCFormChecksTheFillByte(string text, string expectedKey)
        {
            using (FileCRCForm form = new FileCRCForm())
            {
                ((TextBox)Get(form, "textBox_FillData")).Text = text;
                Assert.Equal(expectedKey, Call(form, "CheckFillData"));
                if (expectedKey == null)
                {
                    PressOK(form);
                    Assert.Equal((byte)0, Share.GetField("FileCRCFillData").GetValue(null));
                    SetShare("FileCRCFillData", (byte)0xFF);
                }
            }
        }
    }
}
