/*
 * Checks the address and fill-byte dialogs without showing them. Private fields and handlers are
 * reached by reflection. The check methods are expected to return a resource key name for an
 * error, or null when the input is valid, and button_OK_Click is invoked directly to inspect
 * DialogResult and the ShareParameter field the dialog stores.
 */
using System;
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
        /// <summary>
        /// Finds only non-public instance fields; a wrong name makes GetField return null, and the
        /// GetValue call then throws.
        /// </summary>
        private static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        private static object Call(object target, string method, params object[] args)
        {
            // Invokes a non-public instance method with the given arguments and returns its result
            // boxed, or null for a void method.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        // ShareParameter is internal to the program's assembly.
        private static readonly Type Share = typeof(CInfoStringName).Assembly.GetType("MivoNia.ShareParameter");

        private static void SetShare(string field, object value)
        {
            // Type.GetField without binding flags finds only public fields; null is passed as the
            // target because the field is static.
            Share.GetField(field).SetValue(null, value);
        }

        private static void PressOK(Form form)
        {
            // Passes a null sender and EventArgs.Empty, as a button click with no sender would.
            Call(form, "button_OK_Click", null, EventArgs.Empty);
        }

        [Theory]
        [InlineData("", "Isnot_Empty_Info")]
        [InlineData("0800G000", "Input_HEX_Error_Info")]
        [InlineData("0x8000", "Input_HEX_Error_Info")]
        [InlineData("08004000", null)]
        public void BinFileAddressFormChecksTheAddress(string text, string expectedKey)
        {
            // Non-hex characters and a "0x" prefix are refused with the same key; only plain hex
            // digits pass.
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
            // Null leaves the default start address "08000000". Lower-case hex is then accepted,
            // and GetAddr is compared by numeric value, so its letter case does not matter.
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
                // A blank inside the digits counts as a format error, not an empty field.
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
            // The static field keeps the text exactly as typed.
            Assert.Equal("20001000", Share.GetField("Memorystartsddress").GetValue(null));
        }

        // ---- through the probe stand-in ----

        private const int SectorSize = 2048;

        /// <summary>
        /// Sets the same ATLINK_STUB_SERIES variable that ProbeTarget.Series reads, resets the
        /// library, and opens a probe with the target state set. It then marks ShareParameter as
        /// connected with the given series and a 2048-byte sector.
        /// </summary>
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

        [Theory]
        [InlineData("", "Isnot_Empty_Info")]
        [InlineData("G0", "Input_HEX_Error_Info")]
        [InlineData("00", null)]
        public void FileCRCFormChecksTheFillByte(string text, string expectedKey)
        {
            // "G0" is refused as non-hex and "00" is accepted. After OK the shared fill byte is 0,
            // and it is set back to 0xFF so that value does not carry into later tests.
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
