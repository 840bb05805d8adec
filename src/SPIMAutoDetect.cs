/*
 * Shows a dialog for choosing the external SPI flash type and size used for bank 3. The catalog is
 * read from the config XML into three parallel lists, and the list view rows are rebuilt from
 * those lists. Only one row can be checked at a time, and checking a row syncs the size combo. OK
 * raises ShowSPIMTypeEvent with the chosen name, value and size. Auto-detect, delete and size
 * changes each load the config file, edit it, save it, and update both the lists and the rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace MivoNia
{
    public partial class SPIMAutoDetect : Form
    {
        /// <summary>
        /// Used only by auto-detect and its pre-checks; when it is null, auto-detect returns
        /// without doing anything.
        /// </summary>
        private CLinkInterface m_CLinkInterface;
        /// <summary>
        /// Subscribers receive the flash type name, its numeric type value and the size text, in
        /// that order.
        /// </summary>
        public delegate void ShowSPIMTypeDelegate(string addr1, Int32 typeValue, string size);
        public event ShowSPIMTypeDelegate ShowSPIMTypeEvent;

        /// <summary>
        /// Parallel lists: entry i of TypeName, TypeValue and TypeSize describe the same flash
        /// type, so every add or remove must touch all three at the same index.
        /// </summary>
        List<string> TypeName = new List<string>();
        List<int> TypeValue = new List<int>();
        List<string> TypeSize = new List<string>();
        string m_lastName = string.Empty;

        public SPIMAutoDetect(CLinkInterface LinkInterface)
        {
            InitializeComponent();
            int offsetHeight = 0;
            int offsetWidth = 0;

            // Clamps the form to the primary screen's working area; both offsets stay zero, so the
            // additions below leave the clamped size unchanged.
            int maxHeight = Screen.PrimaryScreen.WorkingArea.Height;
            int maxWidth = Screen.PrimaryScreen.WorkingArea.Width;
            if (this.Height > maxHeight)
            {
                this.Height = maxHeight;
                offsetHeight = 0;
            }
            if (this.Width > maxWidth)
            {
                this.Width = maxWidth;
                offsetWidth = 0;
            }
            this.Width += offsetWidth;
            this.Height += offsetHeight;

            // The catalog must be loaded before AddItems builds rows from it; without a config
            // file the lists stay empty and the view shows no rows.
            GetFlashTypeFromXml();
            AddItems();
            m_CLinkInterface = LinkInterface;
        }

        /// <summary>
        /// Returns false and leaves the lists untouched when the config file does not exist.
        /// </summary>
        public bool GetFlashTypeFromXml()
        {
            if (File.Exists(ShareParameter.ConfigFilePath))
            {
                XmlDocument xd = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                XmlElement xe = xd.DocumentElement;
                // Fills the three lists through ref parameters.
                OperateXML.GetEXTFlashInfo(xd, ref TypeName, ref TypeValue, ref TypeSize);
                return true;
            }
            else
            {
                return false;
            }
        }

        public void AddItems()
        {
            // Splits the width 20/50/30 percent, dividing first in integer math: a width of 455
            // gives 45, so the columns are 90, 225 and 135.
            listView_SPIMType.Columns[0].Width = listView_SPIMType.Width / 10 * 2; 
            listView_SPIMType.Columns[1].Width = listView_SPIMType.Width / 10 * 5;
            listView_SPIMType.Columns[2].Width = listView_SPIMType.Width / 10 * 3;

            // Each row has three cells: column 0 is the 1-based position, column 1 the type name
            // and column 2 the size text; SubItems[0] already exists as the item's own text.
            for (Int16 i = 0; i < TypeName.Count; i++)
            {
                ListViewItem lvi = new ListViewItem();
                lvi.UseItemStyleForSubItems = false;
                lvi.SubItems.Add(TypeName[i]);
                lvi.SubItems.Add(TypeSize[i]);
                lvi.SubItems[0].Text = (i + 1).ToString();
                listView_SPIMType.Items.Add(lvi);

            }

            // Checks the first row whose name equals the current bank-3 type, which fires
            // ItemChecked and syncs the combo; if nothing matches, no row is checked.
            for (Int16 k = 0; k < listView_SPIMType.Items.Count; k++)
            {
                if (listView_SPIMType.Items[k].SubItems[1].Text == ShareParameter.Bank3TypeName)
                {
                    listView_SPIMType.Items[k].Checked = true;
                    break;
                }
            }
            listView_SPIMType.EndUpdate();
        }
        /// <summary>
        /// Does the same as the check loop in AddItems, but falls back to the first row when no
        /// name matches.
        /// </summary>
        public void SetDefaultChecked()
        {
            Int16 iIndex = 0;
            for (iIndex = 0; iIndex < listView_SPIMType.Items.Count; iIndex++)
            {
                if (listView_SPIMType.Items[iIndex].SubItems[1].Text == ShareParameter.Bank3TypeName)
                {
                    listView_SPIMType.Items[iIndex].Checked = true;
                    break;
                }
            }

            // iIndex reaches Items.Count only when the loop finished without a break, meaning no
            // match.
            if (iIndex == listView_SPIMType.Items.Count)
                listView_SPIMType.Items[0].Checked = true;
        }

        /// <summary>
        /// Keeps the check boxes single-select: checking one row unchecks every other row. Those
        /// uncheck events re-enter this handler with Checked false and do nothing.
        /// </summary>
        private void listView_SPIMType_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked == true)
            {
                for (Int16 i = 0; i < listView_SPIMType.Items.Count; i++)
                {

                    if (i == e.Item.Index)
                    {
                        Int16 j = 0;
                        // Selects the combo entry whose text equals the row's size cell.
                        for (j = 0; j < comboBox_Bank3Size.Items.Count; j++)
                        {
                            if (comboBox_Bank3Size.Items[j].ToString() == e.Item.SubItems[2].Text)
                            {
                                comboBox_Bank3Size.SelectedIndex = j;
                                break;

                            }
                        }
                        // j equals Items.Count only if no entry matched, so the combo is cleared
                        // (index -1). An empty size from auto-detect ends up here.
                        if (j == comboBox_Bank3Size.Items.Count)
                            comboBox_Bank3Size.SelectedIndex = -1;

                        // For these listed types the size cannot be changed, so the combo is
                        // disabled; for all other names it is enabled.
                        switch (e.Item.SubItems[1].Text)
                        {
                            case "GD25Q127C":
                            case "GD25Q64C":
                            case "GD25Q32C":
                            case "GD25Q16C":
                            case "GD25Q80C":
                            case "W25Q128V":
                            case "EN25QH128A":
                                comboBox_Bank3Size.Enabled = false;
                                break;
                            default:
                                comboBox_Bank3Size.Enabled = true;
                                break;
                        }
                    }
                    else
                    {
                        listView_SPIMType.Items[i].Checked = false;
                    }

                }
            }

        }

        /// <summary>
        /// Rejects the click when nothing is checked. Otherwise it takes the first checked row's
        /// name and looks up its value at the first matching index. typeValue stays 0 when the name
        /// is not found.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {

            if (listView_SPIMType.CheckedItems.Count == 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("SPIMType_NoChoose_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                return;
            }
            else
            {
                string Strtemp = string.Empty;
                foreach (ListViewItem item in listView_SPIMType.CheckedItems)
                {
                    Strtemp = item.SubItems[1].Text;
                    break;
                }
                Int32 typeValue = 0;
                for (Int16 i = 0; i < TypeName.Count; i++)
                {
                    if (Strtemp == TypeName[i])
                    {
                        typeValue = TypeValue[i];
                        break;
                    }
                }

                // A blank combo, for example for a new auto-detected entry with an empty size,
                // blocks OK until a size is picked.
                if(string.IsNullOrEmpty(comboBox_Bank3Size.Text))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Bank3_Size_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                    return;
                }
                // The event is raised before the dialog sets its result and closes.
                ShowSPIMTypeEvent(Strtemp, typeValue, comboBox_Bank3Size.Text);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Flow: confirm with the user, run the connection checks under a wait cursor, ask the
        /// device for a type value (0 means failure), and ask for a name. The new entry is then
        /// appended to the lists and the config file, and the view is rebuilt.
        /// </summary>
        private void button_AutoDetect_Click(object sender, EventArgs e)
        {
            if (DialogResult.No == MessageBox.Show(CInfoStringName.GetInfoString("SPIM_Autodetect_Info"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                return;
            if (m_CLinkInterface == null)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            if (!BeginOperationCheck())
            {
                // Restores the cursor on every early return after the wait cursor was set.
                this.Cursor = Cursors.Arrow;
                return;
            }
            Int32 sorTypeValue = m_CLinkInterface.SPIMAutoDetect(ShareParameter.AT32DeviceSerial);
            this.Cursor = Cursors.Arrow;
            if (sorTypeValue == 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("SPIM_Autodetect_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);
                return;
            }


            AutoDetectNameForm autoDetectNameForm = new AutoDetectNameForm();
            // The name form receives the current names.
            autoDetectNameForm.SetTempNameList(TypeName);
            DialogResult sorDR = autoDetectNameForm.ShowDialog(this);
            if (sorDR == DialogResult.OK)
            {
                TypeName.Add(autoDetectNameForm.GetName());
                TypeValue.Add(sorTypeValue);
                // New entries start with an empty size, so the user must choose one before OK
                // succeeds.
                TypeSize.Add("");

                // The in-memory lists are extended even when there is no config file; only the XML
                // write depends on the file.
                if (File.Exists(ShareParameter.ConfigFilePath))
                {
                    XmlDocument xd = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                    OperateXML.AddOneEXTFlashInfo(xd, autoDetectNameForm.GetName(), sorTypeValue, string.Empty);
                    OperateXML.SaveXMLDoc(xd, ShareParameter.ConfigFilePath);
                }

                // Clearing first is required because AddItems appends rows instead of replacing
                // them.
                listView_SPIMType.Items.Clear();
                AddItems();
                // Re-checks the current bank-3 type, or the first row if that type is gone.
                SetDefaultChecked();
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Deletes the first checked type unless it is one of the built-in names. All removal from
        /// the XML and the lists only happens when the config file exists.
        /// </summary>
        private void button_delete_Click(object sender, EventArgs e)
        {
            if (listView_SPIMType.CheckedItems.Count == 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("SPIMType_NoChoose_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                return;
            }
            string Strtemp = string.Empty;
            foreach (ListViewItem item in listView_SPIMType.CheckedItems)
            {
                Strtemp = item.SubItems[1].Text;
                break;
            }

            if (!DeleteItemCheck(Strtemp))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("SPIM_Cannot_Delete_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                return;
            }

            if (File.Exists(ShareParameter.ConfigFilePath))
            {
                XmlDocument xd = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                OperateXML.DeleteOneEXTFlashInfo(xd, Strtemp);
                OperateXML.SaveXMLDoc(xd, ShareParameter.ConfigFilePath);


                // The name is removed by value and the matching value and size by index i, which
                // keeps the three lists aligned.
                for (int i = 0; i < TypeName.Count; i++)
                {
                    if (Strtemp == TypeName[i])
                    {
                        TypeName.Remove(Strtemp);
                        TypeValue.RemoveAt(i);
                        TypeSize.RemoveAt(i);
                    }
                }

                // The rebuild re-checks the bank-3 type only if it is still in the list.
                listView_SPIMType.Items.Clear();
                AddItems();

                // When the deleted type was the active bank-3 type, the selection reverts to
                // GD25Q127C with value 1 and size 16MB, and subscribers are told through the
                // event.
                if(ShareParameter.Bank3TypeName.Equals(Strtemp))
                {
                    // Guards against an empty list; checking row 0 fires ItemChecked before the
                    // shared values are reset.
                    if (listView_SPIMType.Items.Count != 0)
                        listView_SPIMType.Items[0].Checked = true;

                    ShareParameter.Bank3Type = 1;
                    ShareParameter.Bank3TypeName = "GD25Q127C";
                    ShowSPIMTypeEvent(ShareParameter.Bank3TypeName, ShareParameter.Bank3Type, "16MB");
                }
            }
        }
        /// <summary>
        /// Returns false for the nine built-in names listed below and true for any other name,
        /// including an empty one.
        /// </summary>
        private bool DeleteItemCheck(string str)
        {
            bool retFlag = false;
            switch (str)
            {
                case "GD25Q127C":
                case "GD25Q64C":
                case "GD25Q32C":
                case "GD25Q16C":
                case "GD25Q80C":
                case "W25Q128V":
                case "EN25QH128A":
                case "Common Type1":
                case "Common Type2":
                    retFlag = false;
                    break;
                default:
                    retFlag = true;
                    break;

            }
            return retFlag;

        }

        /// <summary>
        /// Runs the checks in a fixed order, and the first failure returns false. First comes the
        /// link-specific check: the J-Link path or the AT-Link state. Then PreConnect, the
        /// access-protection query, the erase/write-protect query and finally the chip ID read.
        /// Every failure shows a message except the silent AT-Link query errors.
        /// </summary>
        public bool BeginOperationCheck()
        {
            if (ShareParameter.LinkType == "J-Link")
            {
                if (!JlinkPathCheck(ShareParameter.JLinkPath))
                {
                    return false;
                }
            }
            else
            {
                if (!ATLinkStatusCheck())
                {
                    return false;
                }
            }

            if (!m_CLinkInterface.PreConnect())
            {
                MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);
                return false;
            }


            int protectedtype = 0;

            // A nonzero Ret means the query itself failed. Only then is protectedtype ignored.
            byte Ret = m_CLinkInterface.IsAccessProtected(out protectedtype, ShareParameter.AT32DeviceSerial);
            if (Ret != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);
                return false;
            }

            // Types 1 and 2 both count as read-protected; any value other than 1, 2 or -1 lets the
            // check continue.
            if (protectedtype == 1 || protectedtype == 2)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Read_Protected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            else if (protectedtype == -1)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);//disconnected
                return false;
            }

            Boolean BEV = m_CLinkInterface.HasBeenEraseWriteProtect(0x8000);
            if (BEV)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("SPIM_Addr_Protected"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                return false;
            }

            int chipId = 0;
            // Only the success flag matters here; chipId is not used afterwards.
            bool bds = m_CLinkInterface.ReadPIDInfo(out chipId, MCUSERIALS.AT32ErrorMCU2);

            if (!bds)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("CantConnect_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes only when the text from the last backslash on is exactly "\JLink.exe", matched
        /// case-sensitively. "D:\Tools\JLink.exe" passes. "D:\Tools\jlink.exe" fails, and so does a
        /// bare "JLink.exe", because it has no backslash and yields an empty string.
        /// </summary>
        internal static bool JlinkPathCheck(string pathStr)
        {
            if (string.IsNullOrEmpty(pathStr))
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Jlink_Path_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            int sepIndex = pathStr.LastIndexOf("\\");
            string str2 = sepIndex < 0 ? string.Empty : pathStr.Substring(sepIndex);
            if (str2 != "\\JLink.exe")
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Jlink_Path_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Makes two queries, and a nonzero return from either fails without a message. The first
        /// rejects button-free mode. The second requires the offline step state to equal 1 and
        /// otherwise reports the probe as busy.
        /// </summary>
        private bool ATLinkStatusCheck()
        {
            Byte ATLinkState = (Byte)ATLinkStep.STEP_TM_EN_0;
            //check is freestyle mode
            Byte Ret = m_CLinkInterface.ATLINKGetButtonFreeState(out ATLinkState);
            if (Ret != 0)
            {
                return false;
            }
            else if (ATLinkState == (Byte)ATLinkStep.STEP_TM_DIS_1) //freestyle mode
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_ButtonFree_Mode_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            //check is busy
            ATLinkState = (Byte)ATLinkStep.STEP_TM_EN_0;
            Ret = m_CLinkInterface.ATLINKGetOfflineStepState(out ATLinkState);
            if (Ret != 0)
            {
                return false;
            }
            else if (ATLinkState != 1) // busy
            {
                MessageBox.Show(CInfoStringName.GetInfoString("ATLink_BUSY_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
                return false;
            }
            return true;
        }

        /// <summary>
        /// SelectionChangeCommitted fires only on user changes, so setting SelectedIndex in
        /// ItemChecked does not write back here. Only the first checked row is updated: its size
        /// cell, its XML entry and TypeSize at the matching index. None of this happens without a
        /// config file.
        /// </summary>
        private void comboBox_Bank3Size_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (listView_SPIMType.CheckedItems.Count == 0)
                return;
            string str = string.Empty;
            if (File.Exists(ShareParameter.ConfigFilePath))
            {
                XmlDocument xd = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                foreach (ListViewItem item in listView_SPIMType.CheckedItems)
                {
                    item.SubItems[2].Text = comboBox_Bank3Size.Text;
                    OperateXML.ModifyOneEXTFlashInfo(xd, item.SubItems[1].Text, item.SubItems[2].Text);
                    int typeIndex = TypeName.IndexOf(item.SubItems[1].Text);
                    // IndexOf returns -1 when the name is missing from TypeName; in that case
                    // TypeSize is left unchanged.
                    if (typeIndex >= 0)
                        TypeSize[typeIndex] = item.SubItems[2].Text;
                    break;
                }
                OperateXML.SaveXMLDoc(xd, ShareParameter.ConfigFilePath);
            }

        }
    }
}
