/*
 * Saves the offline-programming form's options to an XML file and restores them, and holds
 * per-family checks that enable or size parts of the form. The save handler reads each control
 * into a node under Configuration: checkboxes become "1" or "0", combo boxes their SelectedIndex,
 * text boxes their text, and the MAC bytes one 12-digit hex number. The load handler reads the
 * same names back in a fixed order. It restores the product, family and device combos first and
 * calls their SelectionChangeCommitted handlers directly so the dependent lists are refilled
 * before any saved index is applied against them. Most helpers decide their result from the family
 * index that GetMCUIndexFromSerialsName gives for comboBox_MCUType.Text. The handlers share the
 * form fields m_UserSystemDataFilePath, m_OTPDataFilePath and m_BLESPIRateSelectedIndex.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace MivoNia
{
    public partial class ATLinkOfflineSetting : Form
    {

         /// <summary>
         /// Builds a new XML document, writes every option on the form into it and saves it to the
         /// chosen path. If the dialog is cancelled, nothing is created or written. The node names
         /// here must match the ones button_LoadPara_Click reads, so adding an option means adding
         /// it in both places. Combo values are written as SelectedIndex, so a combo with no
         /// selection is saved as -1.
         /// </summary>
         private void button_SavePara_Click(object sender, EventArgs e)
        {
            // This only stays empty on the cancel path, which returns before the name is used.
            string filename = string.Empty;

            SaveFileDialog save = new SaveFileDialog();

            // Only .XML files are listed. DefaultExt adds the extension when the user types a bare
            // name, and RestoreDirectory puts the process's current directory back after the
            // dialog closes.
            save.Filter = "XML Files(*.XML)|*.XML";
            save.DefaultExt = "XML";
            save.RestoreDirectory = true;
            // The dialog opens with "Parameters" as the suggested name; the user can change it.
            save.FileName = "Parameters";



            // Passing this makes the form the owner of the dialog. Any result other than OK ends
            // the method with no file written.
            if (save.ShowDialog(this) == DialogResult.OK)
            {
                // The full path from the dialog is used unchanged as the save target.
                filename = save.FileName;
            }
            else
            {
                return;
            }

            // The document is created fresh on every save, so nothing from an earlier save or load
            // carries over.
            XmlDocument ConfigurationXMLDoc = OperateXML.CreateXMLFile();
            XmlElement root = ConfigurationXMLDoc.DocumentElement;

            // AddParametersInfo runs before any value is set, so each SetXMLNodeInnerText call
            // below works on the document it has prepared.
            OperateXML.AddParametersInfo(ConfigurationXMLDoc);

            // The descriptor text is stored as typed, with no trimming or length check here.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/ProjectName", textBox_Descriptor.Text);
            // This saves the family index that GetMCUIndexFromSerialsName returns for the
            // displayed name, not the position in comboBox_MCUType. The loader uses it as an index
            // into DeviceIDList to find the product line and family again.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/MCUType", GetMCUIndexFromSerialsName(comboBox_MCUType.Text).ToString());
            // This is the position in the device combo, and it only means something against the
            // list filled for the saved family. The loader therefore applies it after that list
            // has been rebuilt.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/MCUNameType", comboBox_MCUDeviceType.SelectedIndex.ToString());
            
            // The saved erase code differs from the combo index. Index 0 saves 0, index 2 saves 3,
            // and every other index, including 1 and -1, saves 1. The loader maps these back, so
            // both mappings must change together.
            if (comboBox_EraseOption.SelectedIndex == 0)
                // all erase
                OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/EraseOption", ((int)0).ToString());
            else if (comboBox_EraseOption.SelectedIndex == 2)
                // alter erase
                OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/EraseOption", ((int)3).ToString());
            else
                // sector erase
                OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/EraseOption", ((int)1).ToString());

            // The BLE erase choice is saved as its raw combo index. It is written whether or not
            // the BLE group is visible.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/BLEEraseOption", comboBox_BLE_EraseOptions.SelectedIndex.ToString());
            // Each flag below is written as "1" only when its checkbox is checked, and "0"
            // otherwise. The loader checks a box only for an exact value of 1.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/BLEFAPFlag", checkBox_BLE_EnableFAP.Checked == true ? "1" : "0");

            // The flag and the count are stored separately, so the typed count is kept even when
            // the option is switched off.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/DownLoadTimesFlag", checkBox_DownloadTimes.Checked == true ? "1" : "0");
            // The count is saved as raw text and is not parsed or range-checked here.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/DownLoadTimes", textBox_DownloadTimes.Text);

            // The download interface is saved by its position in the combo.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/InterfaceType", comboBox_DownloadInterface_config.SelectedIndex.ToString());

            // The encryption and verify flags are independent; each is written from its own
            // checkbox.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/EncryptionFlag", checkBox_EncryptionTransmit.Checked == true ? "1" : "0");
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/VerifyFlag", checkBoxVerify.Checked == true ? "1" : "0");
            
            // The reset type index is saved even when the reset-and-run flag is off, so both come
            // back as they were.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/ResetAndRunFlag", checkBox_ResetRun.Checked == true ? "1" : "0");
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/ResetAndRunType", comboBox_ResetOption.SelectedIndex.ToString());
            
            // This flag records whether user system data should be written; the file it refers to
            // is saved separately just below.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/WriteUserSystemDataFlag", cbox_writeUserSystemData.Checked == true ? "1" : "0");
            // The path comes from the m_UserSystemDataFilePath field, not from the text box. The
            // loader shows a version cut to 60 characters, so reading the box would lose the full
            // path.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/UserSystemDataPath", m_UserSystemDataFilePath);

            // The FAP level index is stored beside the flag even when the flag is off.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/FAPFlag", cbox_EnableFAP.Checked == true ? "1" : "0");
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/FAPType", comboBox_FAPLevel.SelectedIndex.ToString());

            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/APModeFlag", checkBox_APMode.Checked == true ? "1" : "0");
            // The AP mode key is stored exactly as typed in the text box.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/APModeKeys", textBox_APModeKey.Text);
            
            // The SN flag and its address, start value and step are stored. All three numbers are
            // raw text with no validation here.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SNNumFlag", cbox_writeSN.Checked == true ? "1" : "0");
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SNAddress", textBox_SNAddr.Text);
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SNInitValue", textBox_SNNum.Text);
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SNStepValue", textBox_SNStep.Text);

            // The MAC flag and the MAC address field are written first; the start value is built
            // just below from the six byte boxes.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/MacFlag", cbox_writeMac.Checked == true ? "1" : "0");
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/MacAddress", textBox_MacAddr.Text);

            // The six boxes are read as hex and placed from most to least significant byte, so box
            // 1 lands in bits 40 to 47. Boxes 00, 11, 22, 33, 44, 55 give 0x001122334455. Each box
            // is expected to hold one byte, 00 to FF, because the parts are added together rather
            // than masked.
            ulong macinitlvalue = (ShareParameter.StringToUInt64(textBox_Mac1.Text, 16) << 40) +
                (ShareParameter.StringToUInt64(textBox_Mac2.Text, 16) << 32) +
                (ShareParameter.StringToUInt64(textBox_Mac3.Text, 16) << 24) +
                (ShareParameter.StringToUInt64(textBox_Mac4.Text, 16) << 16) +
                (ShareParameter.StringToUInt64(textBox_Mac5.Text, 16) << 8) +
                (ShareParameter.StringToUInt64(textBox_Mac6.Text, 16) << 0);
            // X12 always writes exactly twelve hex digits, so leading zero bytes survive.
            // 0x001122334455 is stored as "001122334455", and the loader can read it back byte for
            // byte.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/MacInitValue", macinitlvalue.ToString("X12"));
            // This flag decides whether the MAC value is increased automatically; the loader's
            // EnableMACParamCheck call relies on it.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/MacAutoIncreaseValue", cbox_AutoIncrease.Checked == true ? "1" : "0");

            // The flash type and size are saved by combo index, and the flash DA by its text.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SPIMType", comboBoxFlashType.SelectedIndex.ToString());
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SPIMSize", comboBox_SPIMSize.SelectedIndex.ToString());
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SPIMFlashDA", textBoxFLASHDA.Text);
            // Only the first remap radio button is recorded, as 1 when checked. On load, 0 just
            // unchecks it and does not select another button.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SPIMRemap", radioButton_OffLineRemap1.Checked == true ? "1" : "0");

            // The Slib enable and disable flags and their passwords are each saved as separate
            // nodes, with the passwords taken as typed.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SlibEnableFlag", checkBox_EnableSlib.Checked == true ? "1" : "0");
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SlibEnablePassword", textBox_SlibPassword_Enable.Text);
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SlibDisableFlag", checkBox_DisableSlib.Checked == true ? "1" : "0");
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SlibDisablePassword", textBox_SlibPassword_Disable.Text);
            // The Slib position and the three sector indices are all combo positions. The sector
            // lists depend on the position, which is why the loader restores the position first.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SlibPos", comboBox_SlibPosInMCU.SelectedIndex.ToString());
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SlibStartSector", comboBox_StartSector.SelectedIndex.ToString());
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SlibStartDataSector", comboBox_StartDataSector.SelectedIndex.ToString());
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/SlibEndSector", comboBox_EndSector.SelectedIndex.ToString());

            // The OTP flag comes from the checkbox and the path from the m_OTPDataFilePath field.
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/WriteOTPDataFlag", checkBox_WriteOTPData.Checked == true ? "1" : "0");
            OperateXML.SetXMLNodeInnerText(ConfigurationXMLDoc, "Configuration/OTPDataPath", m_OTPDataFilePath);

            // The confirmation is shown after SaveXMLDoc returns, with no check of its result
            // here.
            OperateXML.SaveXMLDoc(ConfigurationXMLDoc, filename);

            // The success text and caption are looked up through CInfoStringName by key, so the
            // message follows the configured language.
            MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Savefile_Succeed"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

         /// <summary>
         /// Asks for an XML file and restores every saved option into the form. The order matters
         /// because several combos are refilled by handlers that depend on earlier choices. The
         /// product, family and device come first. Then come the plain options and the MAC, OTP and
         /// flash settings, then the Slib position before its sectors. The AP mode and SN click
         /// handlers run last to update which controls are enabled.
         /// </summary>
         private void button_LoadPara_Click(object sender, EventArgs e)
        {
            // Like in the save handler, this only stays empty on the cancel path.
            string filename = string.Empty;

            OpenFileDialog open = new OpenFileDialog();

            // Unlike the save dialog, no RestoreDirectory or default name is set here.
            open.Filter = "XML Files(*.XML)|*.XML";

            // Any result other than OK returns without touching the form.
            if (open.ShowDialog(this) == DialogResult.OK)
            {
                filename = open.FileName;
            }
            else
            {
                return;
            }

            // The extension check accepts any name whose last three characters are XML,
            // case-insensitively. A name shorter than three characters would make Substring throw.
            string filenameUpper = filename.ToUpper();
            // For example, "C:\cfg\Parameters.xml" becomes "C:\CFG\PARAMETERS.XML", whose last
            // three characters are "XML", so the check passes.
            string confirmUpper = filenameUpper.Substring(filenameUpper.Length - 3, 3);

            // On a mismatch only the error box is shown, and the form keeps its current values.
            if (confirmUpper != "XML")
            {
                MessageBox.Show(CInfoStringName.GetInfoString("File_Format_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            else
            {
                // The result of LoadXMLFile is used directly by every read below.
                XmlDocument ConfigurationXMLDoc = OperateXML.LoadXMLFile(filename);

                // The load paths are written as "/Name", not the "Configuration/Name" used when
                // saving. Both name the same option, so each pair must be renamed together.
                textBox_Descriptor.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/ProjectName");

                // Each stored value is read with Index_AT32WB415_OFFLINE as the fallback passed to
                // StringToInt32. An index at or beyond the item count clears the selection to -1.
                // A negative index is not caught by this test.
                int indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/MCUType"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                // MCUType is the offline index; its series gives the product line and the place in it.
                MCUSERIALS mcuSerial = (MCUSERIALS)((ShareParameter.DeviceIDList[indexinMCUType][0] >> OFFLINE_FILENAME_DESCRIP_LENGTH) & 0xFF);
                // The family series decides which product entry is selected. The product handler
                // is then called directly so the family combo is filled for that product before a
                // family index is chosen.
                comboBox_MCUProductType.SelectedIndex = GetProductIndexFromSerials(mcuSerial);
                // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
                // handler is called by hand with null arguments.
                comboBox_MCUProductType_SelectionChangeCommitted(null, null);
                // The saved value was a global family index. From here on it is replaced by the
                // family's position inside the product's list, which is what comboBox_MCUType
                // expects.
                indexinMCUType = GetMCUIndexFromSerials(mcuSerial);
                // A position past the end of the refilled list clears the selection rather than
                // throwing.
                if (indexinMCUType < comboBox_MCUType.Items.Count)
                    comboBox_MCUType.SelectedIndex = indexinMCUType;
                else
                    comboBox_MCUType.SelectedIndex = -1;

                // The MCU family must be applied before the device combo is filled. The handler
                // call below repopulates the MCU-dependent lists, and only after that is the saved
                // MCUNameType index meaningful against them.
                UpdateSlibNameDisplay(GetMCUIndexFromSerialsName(comboBox_MCUType.Text));

                // The handler is invoked directly with null arguments because setting
                // SelectedIndex in code does not raise SelectionChangeCommitted.
                comboBox_MCUType_SelectionChangeCommitted(null, null);

                // The device index is read only now, after
                // comboBox_MCUType_SelectionChangeCommitted has refilled the device list for the
                // restored family.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/MCUNameType"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                // As with the family, an out-of-range device index leaves the combo with no
                // selection.
                if (indexinMCUType < comboBox_MCUDeviceType.Items.Count)
                    comboBox_MCUDeviceType.SelectedIndex = indexinMCUType;
                else
                    comboBox_MCUDeviceType.SelectedIndex = -1;

                // This refreshes the controls that depend on the device before the remaining
                // options are applied.
                comboBox_MCUDeviceType_SelectionChangeCommitted(null, null);

                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/EraseOption"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                // This is the inverse of the save mapping: 0 gives index 0, 3 gives index 2, and
                // any other value, including an unparsable one, selects index 1.
                if (indexinMCUType == 0)
                    // all erase
                    comboBox_EraseOption.SelectedIndex = 0;
                else if (indexinMCUType == 3)
                    // alter erase
                    comboBox_EraseOption.SelectedIndex = 2;
                else
                    // sector erase
                    comboBox_EraseOption.SelectedIndex = 1;

                // The BLE erase list is in place by now because the MCU handlers above have run.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/BLEEraseOption"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBox_BLE_EraseOptions.Items.Count)
                    comboBox_BLE_EraseOptions.SelectedIndex = indexinMCUType;
                else
                    comboBox_BLE_EraseOptions.SelectedIndex = -1;

                // Every flag follows this pattern: an exact 1 checks the box, and anything else,
                // including 0, unchecks it.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/BLEFAPFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    checkBox_BLE_EnableFAP.Checked = true;
                else
                    checkBox_BLE_EnableFAP.Checked = false;

                // The download count flag is restored here; the count text follows.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/DownLoadTimesFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    checkBox_DownloadTimes.Checked = true;
                else
                    checkBox_DownloadTimes.Checked = false;
                // The count text is restored whether or not the flag is set, mirroring the save.
                textBox_DownloadTimes.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/DownLoadTimes");

                // The interface position is checked against the current item count before it is
                // applied.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/InterfaceType"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBox_DownloadInterface_config.Items.Count)
                    comboBox_DownloadInterface_config.SelectedIndex = indexinMCUType;
                else
                    comboBox_DownloadInterface_config.SelectedIndex = -1;

                // The encryption flag turns the checkbox on only for a stored value of 1.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/EncryptionFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    checkBox_EncryptionTransmit.Checked = true;
                else
                    checkBox_EncryptionTransmit.Checked = false;

                // The verify flag is restored the same way.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/VerifyFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    checkBoxVerify.Checked = true;
                else
                    checkBoxVerify.Checked = false;

                // The reset-and-run flag is restored before its type below.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/ResetAndRunFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    checkBox_ResetRun.Checked = true;
                else
                    checkBox_ResetRun.Checked = false;

                // The reset type position is bounds-checked against the current item count.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/ResetAndRunType"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBox_ResetOption.Items.Count)
                    comboBox_ResetOption.SelectedIndex = indexinMCUType;
                else
                    comboBox_ResetOption.SelectedIndex = -1;

                // The user system data flag is restored before its file is read below.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/WriteUserSystemDataFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    cbox_writeUserSystemData.Checked = true;
                else
                    cbox_writeUserSystemData.Checked = false;
                // The path is kept in full for saving and for reading the data file; only the
                // displayed text is shortened to 60 characters.
                m_UserSystemDataFilePath = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/UserSystemDataPath");
                txt_UserSystemDataFile.Text = ShareParameter.FilePathLengthProcess(m_UserSystemDataFilePath, 60);
                //验证UserSystemData数据格式
                if (null == (m_UserSystemData =  ReadUserSystemDataFromFile_ATLinkOffline(m_UserSystemDataFilePath)))
                {
                    // A failed read with an empty path means nothing was configured, so the
                    // warning only appears when a path was actually given.
                    if (!string.IsNullOrEmpty(m_UserSystemDataFilePath))
                    {
                        //提示
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Loadfile_Failed"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                }

                // The FAP flag is restored first, then its level.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/FAPFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    cbox_EnableFAP.Checked = true;
                else
                    cbox_EnableFAP.Checked = false;

                // The FAP level position is bounds-checked against the current item count.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/FAPType"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBox_FAPLevel.Items.Count)
                    comboBox_FAPLevel.SelectedIndex = indexinMCUType;
                else
                    comboBox_FAPLevel.SelectedIndex = -1;

                // The AP mode flag is set here, but the enabled state of its controls is left to
                // checkBox_APMode_Click at the end.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/APModeFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    checkBox_APMode.Checked = true;
                else
                    checkBox_APMode.Checked = false;
                // The AP key text is restored as stored, whatever the flag is.
                textBox_APModeKey.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/APModeKeys");

                // The SN flag is set here; cbox_writeSN_Click at the end updates its controls.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SNNumFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    cbox_writeSN.Checked = true;
                else
                    cbox_writeSN.Checked = false;
                // The SN address, start value and step are copied back as text without parsing.
                textBox_SNAddr.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SNAddress");
                textBox_SNNum.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SNInitValue");
                textBox_SNStep.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SNStepValue");

                // The MAC flag is restored; the MAC controls are enabled only by
                // EnableMACParamCheck further down.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/MacFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    cbox_writeMac.Checked = true;
                else
                    cbox_writeMac.Checked = false;
                // The MAC address field is restored as stored text.
                textBox_MacAddr.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/MacAddress");

                // This reverses the save: the value is parsed as hex, and byte j, counted from the
                // least significant end, goes to textBox index 5 - j. For example, 0x001122334455
                // gives the bytes 00, 11, 22, 33, 44, 55 in box order.
                ulong macinitvalue = ShareParameter.StringToUInt64(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/MacInitValue"),16);
                // The array holds one two-digit hex string per MAC box, in box order.
                string[] macvalue = new string[6];
             
                for (int j = 0; j < 6; j++)
                {
                    // Only the low 48 bits are used; any higher bits in a longer stored value are
                    // dropped here.
                    byte temp = (byte)((macinitvalue >> (8 * j)) & 0xFF);
                    // The index is reversed so that the most significant byte lands in box 1,
                    // matching the save order.
                    macvalue[(5 - j)] = temp.ToString("X2");
                }
                // The array is created with six elements just above, so this test is always true.
                if (macvalue.Count() == 6)
                {
                    // Each byte is parsed back and formatted again as two upper-case hex digits,
                    // so byte 0x0A shows as "0A".
                    textBox_Mac1.Text = ShareParameter.IntParse(macvalue[0], System.Globalization.NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac2.Text = ShareParameter.IntParse(macvalue[1], System.Globalization.NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac3.Text = ShareParameter.IntParse(macvalue[2], System.Globalization.NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac4.Text = ShareParameter.IntParse(macvalue[3], System.Globalization.NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac5.Text = ShareParameter.IntParse(macvalue[4], System.Globalization.NumberStyles.HexNumber).ToString("X2");
                    textBox_Mac6.Text = ShareParameter.IntParse(macvalue[5], System.Globalization.NumberStyles.HexNumber).ToString("X2");
                }

                // The auto-increase flag must be set before EnableMACParamCheck runs below.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/MacAutoIncreaseValue"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    cbox_AutoIncrease.Checked = true;
                else
                    cbox_AutoIncrease.Checked = false;
                // This runs after both the family and the MAC flag are restored. The MAC controls
                // end up enabled only for the WB415 family with the MAC box checked.
                EnableMACParamCheck();

                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/WriteOTPDataFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                // Any value other than exactly 1 leaves the OTP box unchecked and skips
                // InitOTPAndLOCKInfo.
                if (indexinMCUType == 1)
                {
                    checkBox_WriteOTPData.Checked = true;
                    // The OTP and lock information is only initialised when the flag is set; the
                    // OTP path is restored in either case.
                    InitOTPAndLOCKInfo();
                }
                else
                    checkBox_WriteOTPData.Checked = false;
                // The stored OTP path goes into the text box; the m_OTPDataFilePath field is not
                // assigned here.
                textBox_OTPDataFile.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/OTPDataPath");
                // This runs after the OTP flag is restored. For a family outside the OTP list it
                // disables the controls even if the file had the flag set.
                EnableOTPParamCheck();

                // The flash type position is bounds-checked before it is applied.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SPIMType"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBoxFlashType.Items.Count)
                    comboBoxFlashType.SelectedIndex = indexinMCUType;
                else
                    comboBoxFlashType.SelectedIndex = -1;

                // The flash size position is checked the same way; the DA text follows.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SPIMSize"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBox_SPIMSize.Items.Count)
                    comboBox_SPIMSize.SelectedIndex = indexinMCUType;
                else
                    comboBox_SPIMSize.SelectedIndex = -1;
                // The flash DA is restored as raw text.
                textBoxFLASHDA.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SPIMFlashDA");

                // Only the first remap radio button is set from the file, as noted at save time.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SPIMRemap"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    radioButton_OffLineRemap1.Checked = true;
                else
                    radioButton_OffLineRemap1.Checked = false;

                // The Slib enable flag and password are restored as a pair.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SlibEnableFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    checkBox_EnableSlib.Checked = true;
                else
                    checkBox_EnableSlib.Checked = false;
                // The enable password is restored as stored text.
                textBox_SlibPassword_Enable.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SlibEnablePassword");

                // The Slib disable flag and password are restored as a pair.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SlibDisableFlag"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType == 1)
                    checkBox_DisableSlib.Checked = true;
                else
                    checkBox_DisableSlib.Checked = false;
                // The disable password is restored as stored text.
                textBox_SlibPassword_Disable.Text = OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SlibDisablePassword");

                // The position is applied before its handler rebuilds the sector lists.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SlibPos"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBox_SlibPosInMCU.Items.Count)
                    comboBox_SlibPosInMCU.SelectedIndex = indexinMCUType;
                else
                    comboBox_SlibPosInMCU.SelectedIndex = -1;

                // The Slib sector combos depend on the position selection, so it is applied first
                // and committed before the start, data and end sector indices are restored.
                comboBox_SlibPosInMCU_SelectionChangeCommitted(null, null);

                // The sector indices are checked against the lists the position handler has just
                // filled.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SlibStartSector"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBox_StartSector.Items.Count)
                    comboBox_StartSector.SelectedIndex = indexinMCUType;
                else
                    comboBox_StartSector.SelectedIndex = -1;

                // The start data sector index is checked the same way.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SlibStartDataSector"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBox_StartDataSector.Items.Count)
                    comboBox_StartDataSector.SelectedIndex = indexinMCUType;
                else
                    comboBox_StartDataSector.SelectedIndex = -1;

                // The end sector index is checked the same way.
                indexinMCUType = ShareParameter.StringToInt32(OperateXML.GetXMLNodeInnerText(ConfigurationXMLDoc, "/SlibEndSector"), (int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE);
                if (indexinMCUType < comboBox_EndSector.Items.Count)
                    comboBox_EndSector.SelectedIndex = indexinMCUType;
                else
                    comboBox_EndSector.SelectedIndex = -1;

                // The click handlers are replayed last so that the AP mode and SN controls are
                // enabled according to the restored check states.
                checkBox_APMode_Click(null, null);
                // Like the AP mode handler just above, this is called directly because setting
                // Checked in code does not raise Click.
                cbox_writeSN_Click(null, null);
            }
        }

         /// <summary>
         /// This returns a flash sector size in bytes, taken from bits 12 to 14 of value. For
         /// example, 0x3000 gives 3, which means 2048. Codes 0 and 7 derive the size from the flash
         /// size of the selected device. Codes 5 and 6 return 0. The MCUType argument and the
         /// device combo's SelectedIndex must both be valid indices into FlashSizeList.
         /// </summary>
         public int UpdataFlashSectorSize(int MCUType, int value)
        {
            // all erase/sector erase
            int ms = (value & 0x7000) >> 12;
            // Bits 12 to 14 give a code from 0 to 7. For example, 0x7000 gives 7, which takes the
            // same path as 0.
            int flashSectorSizeTmp = 0;
            switch (ms)
            {
                case 0:
                // The device flash size is looked up only for these two codes, so only they need a
                // valid device selection.
                case 7:
                    // A device with 256 KB or more of flash uses 2 KB sectors; smaller devices use
                    // 1 KB sectors.
                    uint flashSize = ShareParameter.FlashSizeList[MCUType][comboBox_MCUDeviceType.SelectedIndex];
                    // get flash sector size
                    if (flashSize >= 256 * 1024)
                        flashSectorSizeTmp = 2048;
                    else
                        flashSectorSizeTmp = 1024;
                    break;
                // Codes 1 to 4 double from 512: 1 gives 512, 2 gives 1024, 3 gives 2048 and 4
                // gives 4096.
                case 1:
                    flashSectorSizeTmp = 512;
                    break;
                case 2:
                    flashSectorSizeTmp = 1024;
                    break;
                case 3:
                    flashSectorSizeTmp = 2048;
                    break;
                case 4:
                    flashSectorSizeTmp = 4096;
                    break;
                // Because the code is three bits, only 5 and 6 reach this branch.
                default:
                    flashSectorSizeTmp = 0;
                    break;
            }
            // A return value of 0 means the code named no known sector size.
            return flashSectorSizeTmp;
        }

        //根据界面信息EnableBLEParam系列函数
        private void EnableBLEParamDisplay(bool enableFlag)
        {
            //检查MCU厂型
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) !=((int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE))
            {
                //不是BLE，禁止
                groupBox_BLE.Visible = false;
            }
            else
            {
                //是BLE，根据条件来启用
                groupBox_BLE.Visible = true;
                // Visibility depends only on the MCU family; enableFlag only controls whether the
                // controls can be used.
                groupBox_BLE.Enabled = enableFlag;
            }
        }

        /// <summary>
        /// The BLE group starts hidden or disabled. It is enabled if any programmed start address
        /// falls inside the half-open range from AT32_WB415_BLE_FLASH_ADDRESS up to that address
        /// plus AT32_WB415_BLE_FLASH_SIZE. The loop does not stop early, but once the group is
        /// enabled it stays enabled.
        /// </summary>
        public void EnableBLEParamCheck()
        {
            // The group is reset to its disabled state first, so a BLE range found in an earlier
            // check does not persist after the file list changes.
            EnableBLEParamDisplay(false);
            // m_addProjectMode picks the source of start addresses: the files in m_listFileInfo,
            // or the address list of the selected project in m_listProjectExtraPara.
            if (m_addProjectMode)
            {
                for (int i = 0; i < m_listFileInfo.Count; ++i)
                {
                    // Only each file's start address is tested, not its length, so a file starting
                    // below the BLE range never enables the group.
                    uint start_address = m_listFileInfo[i].StartAddress;
                    //检查BLE区域
                    if ((start_address >= ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS) && (start_address < (ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS + ShareParameter.AT32_WB415_BLE_FLASH_SIZE)))
                    {
                        //开启界面
                        EnableBLEParamDisplay(true);
                    }
                }
            }
            else
            {
                // If no project is selected, the BLE group stays disabled.
                if (comboBox_ProjectName.SelectedIndex != -1)
                {
                    // The selected project index is used directly as an index into
                    // m_listProjectExtraPara, so that list must line up with
                    // comboBox_ProjectName's items.
                    for (int i = 0; i < m_listProjectExtraPara[comboBox_ProjectName.SelectedIndex].code_ListBeginAddress.Count; ++i)
                    {
                        // Each begin address of the selected project is tested against the same
                        // BLE range as in the file-list branch.
                        uint start_address = m_listProjectExtraPara[comboBox_ProjectName.SelectedIndex].code_ListBeginAddress[i];
                        //检查BLE区域
                        if ((start_address >= ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS) && (start_address < (ShareParameter.AT32_WB415_BLE_FLASH_ADDRESS + ShareParameter.AT32_WB415_BLE_FLASH_SIZE)))
                        {
                            //开启界面
                            EnableBLEParamDisplay(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the WB415 family offers MAC writing. For that family the MAC fields follow the
        /// checkbox; for any other family they are disabled.
        /// </summary>
        public void EnableMACParamCheck()
        {
            // The family is taken from the text shown in comboBox_MCUType, so this must run after
            // that combo has been set.
            if (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == ((int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE))
            {
                cbox_writeMac.Enabled = true;
                // With the checkbox usable, the MAC fields follow its current checked state.
                EnableMacParamDisplay(cbox_writeMac.Checked);
            }
            else
            {
                // The checkbox is disabled but its checked state is left alone; only the fields
                // are forced off.
                cbox_writeMac.Enabled = false;
                EnableMacParamDisplay(false);
            }
        }

        /// <summary>
        /// OTP data can only be written for the families listed here. For any other family the
        /// checkbox, the path box and the browse button are all disabled.
        /// </summary>
        public void EnableOTPParamCheck()
        {
            // The family is looked up from the displayed name once per comparison; each lookup
            // uses the same text, so the result matches for every test.
            if ((GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == ((int)ShareParameter.MCUModleIndex.Index_AT32F455_OFFLINE)) ||
            (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == ((int)ShareParameter.MCUModleIndex.Index_AT32F456_OFFLINE)) ||
            (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == ((int)ShareParameter.MCUModleIndex.Index_AT32F457_OFFLINE)) ||
            (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == ((int)ShareParameter.MCUModleIndex.Index_AT32F458_OFFLINE)) ||
            (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == ((int)ShareParameter.MCUModleIndex.Index_AT32G412_OFFLINE)) ||
            (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == ((int)ShareParameter.MCUModleIndex.Index_AT32F422_OFFLINE)) ||
            (GetMCUIndexFromSerialsName(comboBox_MCUType.Text) == ((int)ShareParameter.MCUModleIndex.Index_AT32F421_NEW_OFFLINE)))
            {
                // All three OTP controls are switched on or off together.
                checkBox_WriteOTPData.Enabled = true;
                textBox_OTPDataFile.Enabled = true;
                button_OpenOTPDataFile.Enabled = true;
            }
            else
            {
                checkBox_WriteOTPData.Enabled = false;
                textBox_OTPDataFile.Enabled = false;
                button_OpenOTPDataFile.Enabled = false;
            }
        }

         //以下是工程烧录部分

         private void comboBox_BLE_SPI_Rate_SelectionChangeCommitted(object sender, EventArgs e)
        {
             // If the link check fails, the previous selection is restored, so the combo never
             // shows a rate the device did not accept.
             if (!ATLinkStatusCheck())
            {
                // The stored index is put back and the device is not contacted when the link check
                // fails.
                comboBox_BLE_SPI_Rate.SelectedIndex = m_BLESPIRateSelectedIndex;
                return;
            }
             // The combo position itself is the value sent to the device as the rate parameter.
             byte paraIndex = (byte)comboBox_BLE_SPI_Rate.SelectedIndex;
             byte OperationResult = m_CLinkInterface.ATLINKSetBLESPIRate(paraIndex);
             //处理错误
             if (OperationResult != ATLINKLIB.SUCCESS)
             {
                 // On a device error the message is shown and the combo is reset to the last
                 // accepted rate.
                 OperationResultErrorInfo(OperationResult, CInfoStringName.GetInfoString("Save_Data_Error_Info"), false);
                 comboBox_BLE_SPI_Rate.SelectedIndex = m_BLESPIRateSelectedIndex;
                 return;
             }
            // The remembered index is only updated after the device reports success, so it always
            // reflects the last rate that was actually applied.
            m_BLESPIRateSelectedIndex = comboBox_BLE_SPI_Rate.SelectedIndex;
           
        }


        //根据MCUIndex，返回Boot区域的地址和容量
        public void GetBootMemoryInfo(int index, out uint addr, out uint size)
        {
            // An index not handled below leaves both the address and the size at 0. Callers must
            // treat a size of 0 as meaning there is no known boot area.
            addr = 0;
            // Both outputs are set before any test, so every path assigns them as the out
            // parameters require.
            size = 0;
            // Each family maps to a boot area address and a size in bytes. For example, 18 * 1024
            // is 18432 bytes starting at 0x1FFFAC00.
            if ((index == ((int)ShareParameter.MCUModleIndex.Index_AT32F403A_OFFLINE)) || (index == ((int)ShareParameter.MCUModleIndex.Index_AT32WB415_OFFLINE)))
            {
                // For example, 0x1FFFAC00 plus 18 * 1024 (0x4800) ends at 0x1FFFF400. The 4 KB and
                // 20 KB areas below reach the same end address from their lower starts.
                addr = 0x1FFFAC00;
                size = 18 * 1024;
            }
            else if (index == ((int)ShareParameter.MCUModleIndex.Index_AT32F415_OFFLINE))
            {
                // 4 * 1024 is 0x1000, so this area runs from 0x1FFFE400 to 0x1FFFF400.
                addr = 0x1FFFE400;
                size = 4 * 1024;
            }
            else if (index == ((int)ShareParameter.MCUModleIndex.Index_AT32F421_OFFLINE))
            {
                addr = 0x1FFFE400;
                size = 4 * 1024;
            }
            else if ((index == ((int)ShareParameter.MCUModleIndex.Index_AT32F423_OFFLINE)) || (index == ((int)ShareParameter.MCUModleIndex.Index_AT32A423_OFFLINE)))
            {
                // 20 * 1024 is 0x5000, so this area runs from 0x1FFFA400 to 0x1FFFF400.
                addr = 0x1FFFA400;
                size = 20 * 1024;
            }
            else if ((index == ((int)ShareParameter.MCUModleIndex.Index_AT32A403ARCL7_OFFLINE)) || (index == ((int)ShareParameter.MCUModleIndex.Index_AT32A403CRCT7_OFFLINE))
                || (index == ((int)ShareParameter.MCUModleIndex.Index_AT32F490_OFFLINE)))
            {
                addr = 0x1FFFA400;
                size = 20 * 1024;
            }
            else if (index == ((int)ShareParameter.MCUModleIndex.Index_AT32F425_OFFLINE))
            {
                addr = 0x1FFFE400;
                size = 4 * 1024;
            }
            else if ((index == ((int)ShareParameter.MCUModleIndex.Index_AT32F455_OFFLINE)) || (index == ((int)ShareParameter.MCUModleIndex.Index_AT32F456_OFFLINE))
                || (index == ((int)ShareParameter.MCUModleIndex.Index_AT32F457_OFFLINE)))
            {
                // 26 * 1024 is 0x6800, so this area runs from 0x1FFF7C00 to 0x1FFFE400.
                addr = 0x1FFF7C00;
                size = 26 * 1024;
            }
            else if ((index == ((int)ShareParameter.MCUModleIndex.Index_AT32G412_OFFLINE)) || (index == ((int)ShareParameter.MCUModleIndex.Index_AT32G413_OFFLINE)))
            {
                // 28 * 1024 is 0x7000, so this area runs from 0x1FFF8000 to 0x1FFFF000. The F422
                // and new F421 branch below uses the same values.
                addr = 0x1FFF8000;
                size = 28 * 1024;
            }
            else if ((index == ((int)ShareParameter.MCUModleIndex.Index_AT32F422_OFFLINE)) || (index == ((int)ShareParameter.MCUModleIndex.Index_AT32F421_NEW_OFFLINE)))
            {
                addr = 0x1FFF8000;
                size = 28 * 1024;
            }
        }

        //以下是工程自动下载部分

        private bool MCUHaveSPIM(int MCUIndex)
        {
            // The result is inverted: the families listed return false, and every other index,
            // including unknown ones, returns true.
            if ((MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403A_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F407_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F413_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F415_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F421_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F423_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F425_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A423_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F437_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A403ARCL7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A403CRCT7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403ACRCT7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403ARCT7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F405_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F402_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F435_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A435_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A437_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F457_OFFLINE)))
            {
                // This list holds every family in the MCUHaveAPMode list plus F405 and F402, so
                // those two return false here and also false there.
                return false;
            }
            // Any index not listed, including one outside the enum, is treated as having SPIM.
            return true;
        }


        /// <summary>
        /// Only the listed families support AP mode; any unknown index returns false.
        /// </summary>
        private bool MCUHaveAPMode(int MCUIndex)
        {
            // Eighteen families are listed; any other index returns false.
            if ((MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403A_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F407_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F413_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F415_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F421_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F423_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F425_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A423_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F437_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A403ARCL7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A403CRCT7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403ACRCT7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403ARCT7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F435_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A435_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A437_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F457_OFFLINE)))
            {
                // A listed family reports AP mode support.
                return true;
            }
            // Any index not in the list, including an unknown one, reports no AP mode.
            return false;
        }


        /// <summary>
        /// Only the listed families support FAP level 2; any unknown index returns false. The list
        /// currently matches the one in MCUHaveAPMode.
        /// </summary>
        private bool MCUHaveFAPLevel2(int MCUIndex)
        {
            // Eighteen families are listed, the same ones as in MCUHaveAPMode.
            if ((MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403A_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F407_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F413_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F415_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F421_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F423_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F425_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A423_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F437_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A403ARCL7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A403CRCT7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403ACRCT7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F403ARCT7_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F435_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A435_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32A437_OFFLINE)) ||
                (MCUIndex == ((int)ShareParameter.MCUModleIndex.Index_AT32F457_OFFLINE)))
            {
                // A listed family reports FAP level 2 support.
                return true;
            }
            // Any index not in the list, including an unknown one, reports no FAP level 2.
            return false;
        }

        
    }
}
