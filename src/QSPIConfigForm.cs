/*
 * Backs a dialog for editing a QSPI setup: the QSPI entry and its address range, the pin used for
 * each signal, a few flash parameters, and three grids of command fields. On load it reads saved
 * choices from the XML file at ShareParameter.ConfigFilePath and the command lists held in
 * ShareParameter, and shows numeric fields as "0x" hex text and coded fields as words. Grid cells
 * are edited through overlay controls: a hex-only TextBox for numbers and a ComboBox for coded
 * fields, each laid over the current cell and writing its text back. OK, Save and Read Device ID
 * each call updataConfigFromUI, which parses the grids back into ShareParameter, and then
 * updateConfigXml, which writes the controls and lists into an XML document. Two enable check
 * boxes decide which controls can be used and copy their state into ShareParameter flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MivoNia
{
    public partial class QSPIConfigForm : Form
    {
        /// <summary>
        /// Signature of the parameterless notification raised when OK is pressed.
        /// </summary>
        public delegate void ShowQSPIEnableDelegate();
        /// <summary>
        /// Raised by btn_OK_Click after the configuration file has been saved and before the dialog
        /// closes. It is invoked without a null check, so the owner has to subscribe before OK can
        /// be pressed.
        /// </summary>
        public event ShowQSPIEnableDelegate ShowQSPIEnableEvent;
        /// <summary>
        /// Link passed in by the constructor; only button_ReadDeviceID_Click uses it, handing it to
        /// ShareParameter.QSPIReadDeviceId.
        /// </summary>
        private CLinkInterface m_CLinkInterface = null;
        /// <summary>
        /// Text of the QSPI entry whose pins were last loaded. comboBox_QSPI_SelectedIndexChanged
        /// compares against it so that choosing the same entry again does not clear and reload the
        /// pin lists; it starts empty, so the first real selection always loads.
        /// </summary>
        private string last_qspi_sel = string.Empty;

        /// <summary>
        /// Creates the controls, keeps the link and puts the four flash-parameter lists on their
        /// starting entries (busy 0, sckout 0, sector size 2, block size 1), the same indices
        /// button_SetDefault_Click restores. InitGPIOPinConfig may later replace them with values
        /// saved in the configuration file.
        /// </summary>
        public QSPIConfigForm(CLinkInterface LinkInterface)
        {
            // Must run first, because every control used below is created inside
            // InitializeComponent.
            this.InitializeComponent();
            m_CLinkInterface = LinkInterface;
            comboBox_Busy.SelectedIndex = 0;
            comboBox_sckout.SelectedIndex = 0;
            comboBox_SectorSize.SelectedIndex = 2;
            comboBox_BlockSize.SelectedIndex = 1;

            // The hover text for the Read Device ID button comes from the localized info-string
            // table.
            toolTip_info.SetToolTip(button_ReadDeviceID, CInfoStringName.GetInfoString("QSPI_Read_DeviceID_Tips_Info"));
        }

        /*加载数据到GridView*/
        private void InitDataTable(DataGridView dataGridView, bool bDefault)
        {
            // Builds the advanced-command grid from ShareParameter.listQSPIConfigCmdType: one row
            // per command, eight text columns. With bDefault each field comes from defaultValue,
            // which Set Default uses; otherwise it comes from value, the current setting. Each
            // command's listCmdStruct is read at fixed positions 2 to 8, so every entry needs at
            // least nine items in this order: code, instruction length, address, address length,
            // data counter, dummy cycles, operation mode.
            string[] columnName = new string[] 
            { 
                "Description", 
                "Instruction Code", 
                "Instruction Length", 
                "Addr Value", 
                "Addr Length", 
                "Data Counter", 
                "Dummy Cycle", 
                "Operation Mode" 
            };

            System.Data.DataTable table = null;
            string[] columnStr = new string[8];

            // Columns are added without a type, so every cell holds a string; the numbers become
            // text here and GetQSPIConfigCmdTypeFromDataTale parses them back.
            table = new System.Data.DataTable();
            for (int index = 0; index < columnName.Length; index++)
            {
                table.Columns.Add(columnName[index]);
                columnStr[index] = string.Empty;
            }

            //生成指令
            for (int i = 0; i < ShareParameter.listQSPIConfigCmdType.Count; i++)
            {
                // Numeric fields are shown as "0x" plus upper-case hex with no padding, e.g. a
                // code of 159 gives "0x9F" and a dummy count of 8 gives "0x8". Length and mode
                // fields go through QSPICmdStructStringByUInt32; a value it has no word for, such
                // as an instruction length of 2, yields null, which the table stores as DBNull and
                // the grid shows blank. Convert.ToInt16 throws OverflowException for a value above
                // 32767.
                if (bDefault)
                {
                    table.Rows.Add(new object[]{
                        ShareParameter.listQSPIConfigCmdType[i].discription,
                        "0x" + ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[2].defaultValue.ToString("X"),
                        QSPICmdStructStringByUInt32("instruction_length", Convert.ToInt16(ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[3].defaultValue)),
                        "0x" + ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[4].defaultValue.ToString("X"),
                        QSPICmdStructStringByUInt32("address_length", Convert.ToInt16(ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[5].defaultValue)),
                        "0x" + ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[6].defaultValue.ToString("X"), 
                        "0x" + ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[7].defaultValue.ToString("X"),
                        QSPICmdStructStringByUInt32("operation_mode", Convert.ToInt16(ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[8].defaultValue)),
                    });
                }
                else
                {
                    // Same layout as the default branch, but built from value, which
                    // updateQSPIConfigCmdTypeList and the file import write to.
                    table.Rows.Add(new object[]{
                        ShareParameter.listQSPIConfigCmdType[i].discription,
                        "0x" + ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[2].value.ToString("X"),
                        QSPICmdStructStringByUInt32("instruction_length", Convert.ToInt16(ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[3].value)),
                        "0x" + ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[4].value.ToString("X"),
                        QSPICmdStructStringByUInt32("address_length", Convert.ToInt16(ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[5].value)),
                        "0x" + ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[6].value.ToString("X"),
                        "0x" + ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[7].value.ToString("X"),
                        QSPICmdStructStringByUInt32("operation_mode", Convert.ToInt16(ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[8].value)),
                    });
                }
            }

            // The grid's previous table, if it has one, is emptied and disposed before the new one
            // is bound.
            DataTable oldTable = (System.Data.DataTable)dataGridView.DataSource;
            if (oldTable != null)
            {
                oldTable.Clear();
                oldTable.Columns.Clear();
                oldTable.Dispose();
                oldTable = null;
            }

            dataGridView.DataSource = oldTable;
            dataGridView.DataSource = table;

            // Widths and flags are set by index, so they depend on the order in columnName.
            // Description is frozen and read-only because GetQSPIConfigCmdTypeFromDataTale matches
            // rows back to commands by that text.
            dataGridView.Columns[0].Width = 130;
            dataGridView.Columns[0].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dataGridView.Columns[0].DefaultCellStyle.BackColor = Color.SandyBrown;
            dataGridView.Columns[0].Frozen = true;
            dataGridView.Columns[0].ReadOnly = true;
            dataGridView.Columns[1].Width = 110;
            dataGridView.Columns[2].Width = 120;
            dataGridView.Columns[3].Width = 90;
            dataGridView.Columns[4].Width = 104;

            // Sorting is turned off on every column so the row order stays the list order.
            for (int i = 0; i < dataGridView.Columns.Count; i++)
            {
                dataGridView.Columns[i].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            }

        }

        /*加载数据到GridView*/
        private void InitCustomCmdDataTable(DataGridView dataGridView, bool bDefault)
        {
            // Builds the custom-command grid from ShareParameter.listQSPICustomCmdType the same
            // way InitDataTable does, with three more fields read from listCmdStruct positions 9
            // to 11 (read status source, read status enable, write data enable), so each entry
            // needs at least twelve items. Two unbound check-box columns sit in front of the bound
            // ones, which moves every data column right by two: Description is at grid column 2
            // and Operation Mode at 9.
            string[] columnName = new string[] 
            { 
                "Description", 
                "Instruction Code", 
                "Instruction Length", 
                "Addr Value", 
                "Addr Length", 
                "Data Counter", 
                "Dummy Cycle", 
                "Operation Mode" ,
                "Read Status",
                "Read Enable",
                "WriteState Enable"
            };

            System.Data.DataTable table = null;
            string[] columnStr = new string[12];

            table = new System.Data.DataTable();
            for (int index = 0; index < columnName.Length; index++)
            {
                table.Columns.Add(columnName[index]);
                columnStr[index] = string.Empty;
            }

            //载入自定义指令
            for (int i = 0; i < ShareParameter.listQSPICustomCmdType.Count; i++)
            {
                // The coded fields after operation mode map 0 and 1 to "Hardware"/"Software" or
                // "False"/"True"; any other number leaves the cell blank.
                if (bDefault)
                {
                    table.Rows.Add(new object[]{
                        ShareParameter.listQSPICustomCmdType[i].discription,
                        "0x" + ShareParameter.listQSPICustomCmdType[i].listCmdStruct[2].defaultValue.ToString("X"),
                        QSPICmdStructStringByUInt32("instruction_length", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[3].defaultValue)),
                        "0x" + ShareParameter.listQSPICustomCmdType[i].listCmdStruct[4].defaultValue.ToString("X"),
                        QSPICmdStructStringByUInt32("address_length", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[5].defaultValue)),
                        "0x" + ShareParameter.listQSPICustomCmdType[i].listCmdStruct[6].defaultValue.ToString("X"),
                        "0x" + ShareParameter.listQSPICustomCmdType[i].listCmdStruct[7].defaultValue.ToString("X"),
                        QSPICmdStructStringByUInt32("operation_mode", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[8].defaultValue)),
                        QSPICmdStructStringByUInt32("read_status_config", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[9].defaultValue)),
                        QSPICmdStructStringByUInt32("read_status_enable", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[10].defaultValue)),
                        QSPICmdStructStringByUInt32("write_data_enable", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[11].defaultValue)),
                    });
                }
                else
                {
                    table.Rows.Add(new object[]{
                        ShareParameter.listQSPICustomCmdType[i].discription,
                        "0x" + ShareParameter.listQSPICustomCmdType[i].listCmdStruct[2].value.ToString("X"),
                        QSPICmdStructStringByUInt32("instruction_length", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[3].value)),
                        "0x" + ShareParameter.listQSPICustomCmdType[i].listCmdStruct[4].value.ToString("X"),
                        QSPICmdStructStringByUInt32("address_length", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[5].value)),
                        "0x" + ShareParameter.listQSPICustomCmdType[i].listCmdStruct[6].value.ToString("X"),
                        "0x" + ShareParameter.listQSPICustomCmdType[i].listCmdStruct[7].value.ToString("X"),
                        QSPICmdStructStringByUInt32("operation_mode", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[8].value)),
                        QSPICmdStructStringByUInt32("read_status_config", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[9].value)),
                        QSPICmdStructStringByUInt32("read_status_enable", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[10].value)),
                        QSPICmdStructStringByUInt32("write_data_enable", Convert.ToInt16(ShareParameter.listQSPICustomCmdType[i].listCmdStruct[11].value)),
                    });
                }
            }

            if (dataGridView.Columns.Count == 0)
            {
                DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
                dataGridViewCheckBoxColumn1.HeaderText = "If Use";
                dataGridViewCheckBoxColumn1.Name = "CheckBoxColumn";
                dataGridView.Columns.Insert(0, dataGridViewCheckBoxColumn1);
                DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2 = new DataGridViewCheckBoxColumn();
                dataGridViewCheckBoxColumn2.HeaderText = "Wait Busy";
                dataGridViewCheckBoxColumn2.Name = "CheckBoxColumn";
                dataGridView.Columns.Insert(1, dataGridViewCheckBoxColumn2);
            }

            // Same teardown and two-step rebinding as in InitDataTable.
            DataTable oldTable = (System.Data.DataTable)dataGridView.DataSource;
            if (oldTable != null)
            {
                oldTable.Clear();
                oldTable.Columns.Clear();
                oldTable.Dispose();
                oldTable = null;
            }

            dataGridView.DataSource = oldTable;
            dataGridView.DataSource = table;

            // Unbound cells have no data behind them, so their values are filled after binding,
            // with grid row i taking list entry i; this relies on the table rows having been added
            // in list order. Defaults clear both boxes. Otherwise If Use copies if_use, and Wait
            // Busy is ticked only when busyBit is exactly 1, so a busyBit of 0 or 2 both give an
            // empty box.
            for (int i = 0; i < ShareParameter.listQSPICustomCmdType.Count; i++)
            {
                if (bDefault)
                {
                    dataGridView.Rows[i].Cells[0].Value = false;
                    dataGridView.Rows[i].Cells[1].Value = false;
                }
                else
                {
                    dataGridView.Rows[i].Cells[0].Value = ShareParameter.listQSPICustomCmdType[i].if_use;
                    dataGridView.Rows[i].Cells[1].Value = ShareParameter.listQSPICustomCmdType[i].busyBit == 1 ? true : false;
                }
            }

            // Widths for the two check-box columns; the bound columns keep their automatic widths.
            dataGridView.Columns[0].Width = 50;
            dataGridView.Columns[1].Width = 70;

            // Sorting is turned off on every column of dataGridView2 so row i stays list entry i,
            // which GetQSPICustomCmdTypeFromDataTale depends on.
            for (int i = 0; i < dataGridView2.Columns.Count; i++)
            {
                dataGridView2.Columns[i].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            }

        }

        /*加载数据到GridView*/
        private void InitOtherCmdTable(DataGridView dataGridView, bool bDefault)
        {
            // Builds the read-device-ID command grid from ShareParameter.listQSPIOtherCmdType,
            // using the same eight columns and the same fixed listCmdStruct positions 2 to 8 as
            // InitDataTable.
            string[] columnName = new string[] 
            { 
                "Description", 
                "Instruction Code", 
                "Instruction Length", 
                "Addr Value", 
                "Addr Length", 
                "Data Counter", 
                "Dummy Cycle", 
                "Operation Mode" 
            };

            System.Data.DataTable table = null;
            string[] columnStr = new string[8];

            table = new System.Data.DataTable();
            for (int index = 0; index < columnName.Length; index++)
            {
                table.Columns.Add(columnName[index]);
                columnStr[index] = string.Empty;
            }

            //生成指令
            for (int i = 0; i < ShareParameter.listQSPIOtherCmdType.Count; i++)
            {
                if (bDefault)
                {
                    table.Rows.Add(new object[]{
                        ShareParameter.listQSPIOtherCmdType[i].discription,
                        "0x" + ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[2].defaultValue.ToString("X"),
                        QSPICmdStructStringByUInt32("instruction_length", Convert.ToInt16(ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[3].defaultValue)),
                        "0x" + ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[4].defaultValue.ToString("X"),
                        QSPICmdStructStringByUInt32("address_length", Convert.ToInt16(ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[5].defaultValue)),
                        "0x" + ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[6].defaultValue.ToString("X"),
                        "0x" + ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[7].defaultValue.ToString("X"),
                        QSPICmdStructStringByUInt32("operation_mode", Convert.ToInt16(ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[8].defaultValue)),
                    });
                }
                else
                {
                    table.Rows.Add(new object[]{
                        ShareParameter.listQSPIOtherCmdType[i].discription,
                        "0x" + ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[2].value.ToString("X"),
                        QSPICmdStructStringByUInt32("instruction_length", Convert.ToInt16(ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[3].value)),
                        "0x" + ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[4].value.ToString("X"),
                        QSPICmdStructStringByUInt32("address_length", Convert.ToInt16(ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[5].value)),
                        "0x" + ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[6].value.ToString("X"),
                        "0x" + ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[7].value.ToString("X"),
                        QSPICmdStructStringByUInt32("operation_mode", Convert.ToInt16(ShareParameter.listQSPIOtherCmdType[i].listCmdStruct[8].value)),
                    });
                }
            }

            // Same teardown and two-step rebinding as in InitDataTable.
            DataTable oldTable = (System.Data.DataTable)dataGridView.DataSource;
            if (oldTable != null)
            {
                oldTable.Clear();
                oldTable.Columns.Clear();
                oldTable.Dispose();
                oldTable = null;
            }

            dataGridView.DataSource = oldTable;
            dataGridView.DataSource = table;

            dataGridView.Columns[0].Width = 130;
            dataGridView.Columns[0].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dataGridView.Columns[0].DefaultCellStyle.BackColor = Color.SandyBrown;
            dataGridView.Columns[0].Frozen = true;
            dataGridView.Columns[0].ReadOnly = true;
            dataGridView.Columns[1].Width = 110;
            dataGridView.Columns[2].Width = 120;
            dataGridView.Columns[3].Width = 90;
            dataGridView.Columns[4].Width = 104;
            // Unlike the advanced grid, Data Counter (column 5) is read-only here.
            // dataGridView3_EditingControlShowing also returns early for this column, so no
            // overlay text box is shown for it.
            dataGridView.Columns[5].ReadOnly = true;

            for (int i = 0; i < dataGridView.Columns.Count; i++)
            {
                dataGridView.Columns[i].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            }

        }

        /// <summary>
        /// Fills the QSPI selector from ShareParameter.listQSPIConfigFromXml and picks the entry
        /// saved under /QSPIType, but only when the /MCUSerial saved with it equals the current
        /// ShareParameter.AT32DeviceSerial; otherwise it picks the first entry. Changing the
        /// selection raises comboBox_QSPI_SelectedIndexChanged, which loads that entry's pin lists.
        /// With an empty list the selector stays empty and nothing is selected.
        /// </summary>
        public void InitQSPIConfig()
        {
            // Clearing first makes repeated calls rebuild the list instead of appending to it.
            comboBox_QSPISelect.Items.Clear();
            bool flag = false;
            System.Xml.XmlDocument configFileDoc = new System.Xml.XmlDocument();
            // The document is read from disk on every call, so it reflects whatever the file holds
            // at that moment.
            configFileDoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);

            string deviceId = OperateXML.GetXMLNodeInnerText(configFileDoc, "/MCUSerial");

            // The serial is compared as the text Convert.ToString produces; a file written for a
            // different serial falls back to the first QSPI entry.
            string device_id_string = Convert.ToString(ShareParameter.AT32DeviceSerial);
            if (device_id_string == deviceId)
                flag = true;

            //加载配置文件的QSPI内容到界面显示
            if (ShareParameter.listQSPIConfigFromXml.Count > 0)
            {
                string qspiID = OperateXML.GetXMLNodeInnerText(configFileDoc, "/QSPIType");
                List<string> str_list = new List<string>();
                foreach (QSPI_CONFIG tmp in ShareParameter.listQSPIConfigFromXml)
                {
                    comboBox_QSPISelect.Items.Add(tmp.QSPISelect);
                    str_list.Add(tmp.QSPISelect);

                }
                // Both conditions must hold: the saved type has to be in this list and the file
                // has to belong to this device. For example, with entries [A, B], saved type B and
                // a matching serial, index 1 is selected; with a different serial index 0 is
                // selected even though B is in the list.
                if (str_list.Contains(qspiID) & flag)
                {
                    comboBox_QSPISelect.SelectedIndex = str_list.IndexOf(qspiID);
                    flag = true;
                }
                else
                {
                    comboBox_QSPISelect.SelectedIndex = 0;
                    flag = false;
                }
            }
        }

        /*
         * 描述：从配置文件加载配置到界面显示
         * 
         */
        public void InitGPIOPinConfig()
        {

            // Loads the address ranges and pins of the selected QSPI entry, the advanced-command
            // flag, and the busy, sckout, sector and block settings from the configuration file
            // into the controls, using the first item wherever a saved value is not offered. It
            // runs from Load and from comboBox_QSPI_SelectedIndexChanged and uses the selector's
            // SelectedItem and SelectedIndex directly, so a QSPI entry must be selected. It ends
            // by setting checkBox_EnQSPI, which does not raise that box's MouseClick handler, so
            // enabling the dependent controls is left to checkBox_EnQSPI_Opration.
            if (comboBox_QSPISelect.Items.Count < 0)
            {
                return;
            }
            // Every pin list is cleared because each QSPI entry offers its own pins; entries from
            // the previous selection would otherwise stay.
            comboBox_Addr.Items.Clear();
            comboBox_IO0.Items.Clear();
            comboBox_IO1.Items.Clear();
            comboBox_IO2.Items.Clear();
            comboBox_IO3.Items.Clear();
            comboBox_SCK.Items.Clear();
            comboBox_CS.Items.Clear();
            System.Xml.XmlDocument configFileDoc = new System.Xml.XmlDocument();
            configFileDoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
            //加载配置文件的QSPI内容到界面显示
            if (ShareParameter.listQSPIConfigFromXml.Count > 0)
            {
                string Xml_qspiID = OperateXML.GetXMLNodeInnerText(configFileDoc, "/QSPIType");
                // The pin lists below are looked up by the selector's text, while address ranges
                // use its index into listQSPIConfigFromXml. Both work because InitQSPIConfig added
                // the items in list order.
                string qspiID = comboBox_QSPISelect.SelectedItem.ToString();


                string Xml_Addr_Range = OperateXML.GetXMLNodeInnerText(configFileDoc, "/QSPI_Addr_Range");
                foreach (ADDRESS_RANGE tmp in ShareParameter.listQSPIConfigFromXml[comboBox_QSPISelect.SelectedIndex].listAddressRange)
                {
                    // Each range is shown as two zero-padded eight-digit upper-case hex numbers,
                    // e.g. start 0x1000 and end 0x1FFF give "0x00001000-0x00001FFF".
                    // updateConfigXml saves this exact text and passes it to getAddrRange, so the
                    // format has to stay the same in both places.
                    string addr_range_item = "0x" + tmp.startAddr.ToString("X8") + "-0x" + tmp.endAddr.ToString("X8");
                    comboBox_Addr.Items.Add(addr_range_item);
                }
                if (comboBox_Addr.Items.Count > 0)
                {
                    bool flag = false;
                    for (int i = 0; i < comboBox_Addr.Items.Count; i++)
                    {
                        // This is an exact string comparison: the saved /QSPI_Addr_Range must
                        // match the formatted text in case and padding, or the first range is
                        // chosen.
                        if (Xml_Addr_Range == comboBox_Addr.Items[i].ToString())
                        {
                            comboBox_Addr.SelectedIndex = i;
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        comboBox_Addr.SelectedIndex = 0;

                    }
                }

                /*加载QSPI IO0引脚*/
                string str_io0 = OperateXML.GetXMLNodeInnerText(configFileDoc, "/IO0_PIN");
                // The pins offered for IO0 depend on the selected QSPI entry. The saved pin text
                // comes from the file no matter which entry it was saved for, so after switching
                // entries it is selected only if the new list contains it; otherwise the first pin
                // is.
                List<string> str_io0_list = ShareParameter.GetGPIOConfigPinList(qspiID, "IO0");
                foreach (string tmp in str_io0_list)
                {
                    comboBox_IO0.Items.Add(tmp);
                }
                if (comboBox_IO0.Items.Count > 0)
                {
                    if (str_io0_list.Contains(str_io0))
                        comboBox_IO0.SelectedIndex = str_io0_list.IndexOf(str_io0);
                    else
                        comboBox_IO0.SelectedIndex = 0;
                }

                /*加载QSPI IO1引脚*/
                string str_io1 = OperateXML.GetXMLNodeInnerText(configFileDoc, "/IO1_PIN");
                // The same list variable is reused for each signal; the same steps repeat for IO1,
                // IO2, IO3, SCK and CS.
                str_io0_list = ShareParameter.GetGPIOConfigPinList(qspiID, "IO1");
                foreach (string tmp in str_io0_list)
                {
                    comboBox_IO1.Items.Add(tmp);
                }
                if (comboBox_IO1.Items.Count > 0)
                {
                    if (str_io0_list.Contains(str_io1))
                        comboBox_IO1.SelectedIndex = str_io0_list.IndexOf(str_io1);
                    else
                        comboBox_IO1.SelectedIndex = 0;
                }

                /*加载QSPI IO2引脚*/
                string str_io2 = OperateXML.GetXMLNodeInnerText(configFileDoc, "/IO2_PIN");
                str_io0_list = ShareParameter.GetGPIOConfigPinList(qspiID, "IO2");
                foreach (string tmp in str_io0_list)
                {
                    comboBox_IO2.Items.Add(tmp);
                }
                if (comboBox_IO2.Items.Count > 0)
                {
                    if (str_io0_list.Contains(str_io2))
                        comboBox_IO2.SelectedIndex = str_io0_list.IndexOf(str_io2);
                    else
                        comboBox_IO2.SelectedIndex = 0;
                }

                /*加载QSPI IO3引脚*/
                string str_io3 = OperateXML.GetXMLNodeInnerText(configFileDoc, "/IO3_PIN");
                str_io0_list = ShareParameter.GetGPIOConfigPinList(qspiID, "IO3");
                foreach (string tmp in str_io0_list)
                {
                    comboBox_IO3.Items.Add(tmp);
                }
                if (comboBox_IO3.Items.Count > 0)
                {
                    if (str_io0_list.Contains(str_io3))
                        comboBox_IO3.SelectedIndex = str_io0_list.IndexOf(str_io3);
                    else
                        comboBox_IO3.SelectedIndex = 0;
                }

                /*加载QSPI SCK引脚*/
                string str_sck = OperateXML.GetXMLNodeInnerText(configFileDoc, "/SCK_PIN");
                str_io0_list = ShareParameter.GetGPIOConfigPinList(qspiID, "SCK");
                foreach (string tmp in str_io0_list)
                {
                    comboBox_SCK.Items.Add(tmp);
                }
                if (comboBox_SCK.Items.Count > 0)
                {
                    if (str_io0_list.Contains(str_sck))
                        comboBox_SCK.SelectedIndex = str_io0_list.IndexOf(str_sck);
                    else
                        comboBox_SCK.SelectedIndex = 0;
                }


                /*加载QSPI CS引脚*/
                string str_cs = OperateXML.GetXMLNodeInnerText(configFileDoc, "/CS_PIN");
                str_io0_list = ShareParameter.GetGPIOConfigPinList(qspiID, "CS");
                foreach (string tmp in str_io0_list)
                {
                    comboBox_CS.Items.Add(tmp);
                }
                if (comboBox_CS.Items.Count > 0)
                {
                    if (str_io0_list.Contains(str_cs))
                        comboBox_CS.SelectedIndex = str_io0_list.IndexOf(str_cs);
                    else
                        comboBox_CS.SelectedIndex = 0;
                }

                /*加载QSPI CmdType*/
                bool bAdvancedQSPI = Convert.ToBoolean(OperateXML.GetXMLNodeInnerText(configFileDoc, "/QSPIAdvancedEnable"));
                // Setting Checked to a different value raises
                // checkBox_EnQSPICmdType_CheckedChanged, which updates grid enabling and
                // ShareParameter.QSPIAdvancedEn. Convert.ToBoolean accepts "true" or "false" in
                // any case, returns false for a null string and throws FormatException on any
                // other text.
                checkBox_EnQSPICmdType.Checked = bAdvancedQSPI;

                string str_busy_offset = OperateXML.GetXMLNodeInnerText(configFileDoc, "/Busy_Offset_Bit");
                // Saved text that is not in the list leaves the previous selection, such as the
                // constructor default, in place (Mono's SelectedItem would clear it).
                if (comboBox_Busy.Items.Contains(str_busy_offset))
                    comboBox_Busy.SelectedItem = str_busy_offset;

                // Unlike the other three settings, sckout is stored as an index, not as item text.
                // Convert.ToInt32 returns 0 for null. The list holds two items, so only 0 or 1 can
                // be selected, and any other number makes the SelectedIndex setter throw
                // ArgumentOutOfRangeException.
                int intSckout = Convert.ToInt32(OperateXML.GetXMLNodeInnerText(configFileDoc, "/sckout_mode"));
                comboBox_sckout.SelectedIndex = intSckout;

                // Sector and block sizes are stored as item text and are applied only when that
                // text is one of the items, like the busy setting above.
                string str_sectorsize = OperateXML.GetXMLNodeInnerText(configFileDoc, "/QSPI_Sector_Size");
                if (comboBox_SectorSize.Items.Contains(str_sectorsize))
                    comboBox_SectorSize.SelectedItem = str_sectorsize;

                string str_blocksize = OperateXML.GetXMLNodeInnerText(configFileDoc, "/QSPI_Block_Size");
                if (comboBox_BlockSize.Items.Contains(str_blocksize))
                    comboBox_BlockSize.SelectedItem = str_blocksize;
            }
            else
            {
                // With no QSPI entries available, QSPIEnable is set to false in the loaded
                // document, which this method does not save. The error names
                // ShareParameter.QSPIConfigFilePath, and the early return leaves checkBox_EnQSPI
                // as it was.
                OperateXML.SetXMLNodeInnerText(configFileDoc, "Configuration/QSPIEnable", "false");
                MessageBox.Show(CInfoStringName.GetInfoString("Open_QSPI_Configuration_File_Failed_Info") + ShareParameter.QSPIConfigFilePath, CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // The saved enable flag is used only when a QSPI entry is selected. Assigning Checked
            // does not raise the MouseClick handler, so ShareParameter.QSPIEn is not changed here.
            bool bEnableQSPI = Convert.ToBoolean(OperateXML.GetXMLNodeInnerText(configFileDoc, "/QSPIEnable"));
            if (bEnableQSPI == true && comboBox_QSPISelect.SelectedIndex != -1)
            {
                checkBox_EnQSPI.Checked = bEnableQSPI;
            }
            else
            {
                checkBox_EnQSPI.Checked = false;
            }
        }

        /*描述：QSPI初始化被触发通知对应的引脚使能*/
        private void checkBox_EnQSPI_Opration()
        {
            // Enables or disables, as one group, the QSPI selector, the address range, the six pin
            // lists with their labels and the advanced-command check box, following
            // checkBox_EnQSPI. The grids are handled by checkBox_EnCmdType_Opration, called at the
            // end, because they depend on both check boxes.
            if (checkBox_EnQSPI.Checked == true)
            {
                comboBox_QSPISelect.Enabled = true;
                label_QSPISelect.Enabled = true;
                label_Addr.Enabled = true;
                comboBox_Addr.Enabled = true;

                comboBox_IO0.Enabled = true;
                comboBox_IO1.Enabled = true;
                comboBox_IO2.Enabled = true;
                comboBox_IO3.Enabled = true;
                comboBox_SCK.Enabled = true;
                comboBox_CS.Enabled = true;
                label_IO0.Enabled = true;
                label_IO1.Enabled = true;
                label_IO2.Enabled = true;
                label_IO3.Enabled = true;
                label_SCK.Enabled = true;
                label_CS.Enabled = true;

                checkBox_EnQSPICmdType.Enabled = true;
            }
            else
            {
                comboBox_QSPISelect.Enabled = false;
                label_QSPISelect.Enabled = false;
                label_Addr.Enabled = false;
                comboBox_Addr.Enabled = false;

                comboBox_IO0.Enabled = false;
                comboBox_IO1.Enabled = false;
                comboBox_IO2.Enabled = false;
                comboBox_IO3.Enabled = false;
                comboBox_SCK.Enabled = false;
                comboBox_CS.Enabled = false;
                label_IO0.Enabled = false;
                label_IO1.Enabled = false;
                label_IO2.Enabled = false;
                label_IO3.Enabled = false;
                label_SCK.Enabled = false;
                label_CS.Enabled = false;

                checkBox_EnQSPICmdType.Enabled = false;
            }
            // Called in both branches, so clearing the main switch also greys out the grids even
            // when the advanced box stays ticked.
            checkBox_EnCmdType_Opration();
        }

        /*描述：QSPI高级配置开关使能*/
        private void checkBox_EnCmdType_Opration()
        {
            // The grids can be used only when both the QSPI switch and the advanced-command box
            // are ticked. groupBox1 holds the busy, sckout, sector, block and Set Default controls
            // together with the first grid, so they follow the same rule; dataGridView3 is not
            // touched here.
            if (checkBox_EnQSPICmdType.Checked == true && (checkBox_EnQSPI.Checked == true))
            {
                this.groupBox1.Enabled = true;
                this.dataGridView1.Enabled = true;
                this.dataGridView1.ForeColor = Color.Black;
                this.dataGridView2.Enabled = true;
                this.dataGridView2.ForeColor = Color.Black;

                // Check-box cells do not grey out with the grid, so each row's two check-box cells
                // get an explicit style: standard and black when usable, flat and dark grey when
                // not. The casts assume cells 0 and 1 are the check-box columns that
                // InitCustomCmdDataTable inserted; before the grid is bound it has no rows and the
                // loop does nothing.
                foreach (DataGridViewRow row in this.dataGridView2.Rows)
                {
                    DataGridViewCheckBoxCell checkCell = (DataGridViewCheckBoxCell)row.Cells[0];
                    checkCell.FlatStyle = FlatStyle.Standard;
                    checkCell.Style.ForeColor = Color.Black;

                    checkCell = (DataGridViewCheckBoxCell)row.Cells[1];
                    checkCell.FlatStyle = FlatStyle.Standard;
                    checkCell.Style.ForeColor = Color.Black;
                }
            }
            else
            {
                this.groupBox1.Enabled = false;
                this.dataGridView1.Enabled = false;
                this.dataGridView1.ForeColor = Color.Gray;
                this.dataGridView2.Enabled = false;
                this.dataGridView2.ForeColor = Color.Gray;

                foreach (DataGridViewRow row in this.dataGridView2.Rows)
                {
                    DataGridViewCheckBoxCell checkCell = (DataGridViewCheckBoxCell)row.Cells[0];
                    checkCell.FlatStyle = FlatStyle.Flat;
                    checkCell.Style.ForeColor = Color.DarkGray;

                    checkCell = (DataGridViewCheckBoxCell)row.Cells[1];
                    checkCell.FlatStyle = FlatStyle.Flat;
                    checkCell.Style.ForeColor = Color.DarkGray;
                }
            }
        }

        /*描述：QSPI使能是否使用高级指令、自定义指令操作*/
        private void checkBox_EnQSPICmdType_CheckedChanged(object sender, EventArgs e)
        {
            // Fires both for user clicks and for code that sets Checked, such as InitGPIOPinConfig
            // and buttonLoadFile_Click, so ShareParameter.QSPIAdvancedEn follows the box in every
            // case. Grid enabling is refreshed first.
            checkBox_EnCmdType_Opration();

            if (checkBox_EnQSPICmdType.Checked == true)
            {
                ShareParameter.QSPIAdvancedEn = true;
            }
            else
            {
                ShareParameter.QSPIAdvancedEn = false;
            }

        }


        /*描述：QSPI使能开关*/
        private void checkBox_QSPI_MouseClick(object sender, EventArgs e)
        {
            // This handler is attached to MouseClick, so changes to checkBox_EnQSPI made by code
            // do not pass through it. It reads Checked after the click has toggled the box and
            // copies it into ShareParameter.QSPIEn straight away, before OK is pressed.
            checkBox_EnQSPI_Opration();

            if (checkBox_EnQSPI.Checked == true)
            {
                ShareParameter.QSPIEn = true;
            }
            else
            {
                ShareParameter.QSPIEn = false;
            }
        }

        /*描述：QSPI配置确定按钮*/
        private void btn_OK_Click(object sender, EventArgs e)
        {
            //update config parameter
            updataConfigFromUI();

            //update config file
            System.Xml.XmlDocument configFileDoc = new System.Xml.XmlDocument();
            // Order matters: updataConfigFromUI has already copied the grids into the
            // ShareParameter command lists, and updateConfigXml reads those lists into this
            // document, so swapping the two calls would save the previous values. The current file
            // is loaded and changed in place rather than rebuilt.
            configFileDoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
            updateConfigXml(configFileDoc);
            OperateXML.SaveXMLDoc(configFileDoc, ShareParameter.ConfigFilePath);
            // Raised after the save, so a subscriber that reads the configuration sees the new
            // values; DialogResult.OK is then returned to the code that showed the dialog.
            ShowQSPIEnableEvent();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Copies the form's state into ShareParameter: the advanced flag, busy and sckout as list
        /// indices, sector and block size parsed from their item text, and all three grids into
        /// their command lists. The lists are then written to the command file at
        /// ShareParameter.QSPIConfigFilePath. Callers run this before updateConfigXml, which
        /// depends on the refreshed lists.
        /// </summary>
        public void updataConfigFromUI()
        {
            // The clock-enable and pin lists are cleared, or created when null, so that
            // updateConfigXml's calls to GetQSPI_GPIO_PIN and GetQSPIClockEnableInfo start from
            // empty lists rather than ones left over from an earlier run.
            if (ShareParameter.QSPI_Current_Config.listClockEnable == null)
                ShareParameter.QSPI_Current_Config.listClockEnable = new List<ClockEnbaleConfig>();
            else
                ShareParameter.QSPI_Current_Config.listClockEnable.Clear();

            if (ShareParameter.QSPI_Current_Config.listQSPI_GPIO == null)
                ShareParameter.QSPI_Current_Config.listQSPI_GPIO = new List<QSPI_PIN_CONFIG>();
            else
                ShareParameter.QSPI_Current_Config.listQSPI_GPIO.Clear();

            ShareParameter.QSPIAdvancedEn = checkBox_EnQSPICmdType.Checked;
            // Busy and sckout keep the selected index cast to byte; if nothing were selected, the
            // index -1 would become 255.
            ShareParameter.QSPI_Current_Config.busyBit = (byte)comboBox_Busy.SelectedIndex;
            ShareParameter.QSPI_Current_Config.sckMode = (byte)comboBox_sckout.SelectedIndex;
            // Sizes are parsed from the displayed text with Convert.ToByte, so every item in these
            // two lists must be a whole number from 0 to 255; other text throws FormatException or
            // OverflowException.
            ShareParameter.QSPI_Current_Config.sectorSize = Convert.ToByte(comboBox_SectorSize.Text);
            ShareParameter.QSPI_Current_Config.blockSize = Convert.ToByte(comboBox_BlockSize.Text);

            //获取QSPI CofigCmdType指令参数
            GetQSPIConfigCmdTypeFromDataTale();
            // Each reader walks its grid and writes parsed values into the matching command list.
            // The advanced and read-ID readers match rows by description; the custom reader
            // matches by row position.
            GetQSPICustomCmdTypeFromDataTale();
            GetQSPIOtherCmdTypeFromDataTale();
            // All three lists are written to ShareParameter.QSPIConfigFilePath, which is a
            // different file from the ConfigFilePath that btn_OK_Click saves. This write happens
            // on every call, including from buttonSaveFile_Click before its file dialog is shown.
            OperateXML.UpdateQSPICmdType(ShareParameter.QSPIConfigFilePath, ShareParameter.listQSPIConfigCmdType, QSPI_COMMAND_TYPE.ADVANCED_COMMAND);
            OperateXML.UpdateQSPICmdType(ShareParameter.QSPIConfigFilePath, ShareParameter.listQSPICustomCmdType, QSPI_COMMAND_TYPE.CUSTOM_COMMAND);
            OperateXML.UpdateQSPICmdType(ShareParameter.QSPIConfigFilePath, ShareParameter.listQSPIOtherCmdType, QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND);

        }

        /// <summary>
        /// Writes the form's choices into xmlDoc under Configuration, and along the way fills
        /// ShareParameter.QSPI_Current_Config with the chosen QSPI entry, base address, pins and
        /// clock-enable data, and sets the global start and end addresses. When no QSPI entry is
        /// selected, only the serial and the enable flag are written. The caller saves the document
        /// afterwards: btn_OK_Click and button_ReadDeviceID_Click save it to the configuration
        /// file, buttonSaveFile_Click to a file the user picks.
        /// </summary>
        public void updateConfigXml(System.Xml.XmlDocument xmlDoc)
        {
            OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/MCUSerial", ShareParameter.AT32DeviceSerial.ToString());
            // Booleans are saved in lower case, e.g. "true"; Convert.ToBoolean reads them back
            // regardless of case.
            OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/QSPIEnable", Convert.ToString(checkBox_EnQSPI.Checked).ToLower());

            if (comboBox_QSPISelect.SelectedIndex != -1)
            {
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/QSPIType", comboBox_QSPISelect.SelectedItem.ToString());
                ShareParameter.QSPI_Current_Config.QSPI_Select = comboBox_QSPISelect.SelectedItem.ToString();
                // The base address is looked up from the QSPI entry's name, not from any other
                // control on the form.
                ShareParameter.QSPI_Current_Config.baseAddr = ShareParameter.GetQSPIBaseAddr(ShareParameter.QSPI_Current_Config.QSPI_Select);

                if (comboBox_Addr.SelectedIndex != -1)
                {
                    string strAddrRange = comboBox_Addr.SelectedItem.ToString();

                    // The range is looked up from the same text shown in comboBox_Addr, so
                    // getAddrRange has to accept the eight-digit hex pair format that
                    // InitGPIOPinConfig builds.
                    ADDRESS_RANGE addrRanget = ShareParameter.getAddrRange(ShareParameter.QSPI_Current_Config.QSPI_Select, strAddrRange);

                    //full address
                    ShareParameter.ATCHIP_QSPI_START_ADDRESS = addrRanget.startAddr;
                    ShareParameter.ATCHIP_QSPI_END_ADDRESS = addrRanget.endAddr;
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/QSPI_Addr_Range", strAddrRange);
                }

                if (comboBox_IO0.SelectedIndex != -1)
                {
                    // For each selected pin, the text is saved, GetQSPI_GPIO_PIN records it for
                    // the signal, and the port clock is requested as "GPIO" plus the second
                    // character of the pin text; a pin text such as "PB6" gives "GPIOB". Pin text
                    // shorter than two characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/IO0_PIN", comboBox_IO0.SelectedItem.ToString());
                    ShareParameter.GetQSPI_GPIO_PIN(comboBox_QSPISelect.SelectedItem.ToString(), "IO0", comboBox_IO0.SelectedItem.ToString(), ref ShareParameter.QSPI_Current_Config);
                    ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "GPIO" + comboBox_IO0.SelectedItem.ToString().Substring(1, 1), ref ShareParameter.QSPI_Current_Config);

                }

                // The same three steps repeat for IO1, IO2, IO3, SCK and CS. A list with no
                // selection is skipped, so its file node and pin entry are left unchanged.
                if (comboBox_IO1.SelectedIndex != -1)
                {
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/IO1_PIN", comboBox_IO1.SelectedItem.ToString());
                    ShareParameter.GetQSPI_GPIO_PIN(comboBox_QSPISelect.SelectedItem.ToString(), "IO1", comboBox_IO1.SelectedItem.ToString(), ref ShareParameter.QSPI_Current_Config);
                    ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "GPIO" + comboBox_IO1.SelectedItem.ToString().Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                }

                if (comboBox_IO2.SelectedIndex != -1)
                {
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/IO2_PIN", comboBox_IO2.SelectedItem.ToString());
                    ShareParameter.GetQSPI_GPIO_PIN(comboBox_QSPISelect.SelectedItem.ToString(), "IO2", comboBox_IO2.SelectedItem.ToString(), ref ShareParameter.QSPI_Current_Config);
                    ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "GPIO" + comboBox_IO2.SelectedItem.ToString().Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                }

                if (comboBox_IO3.SelectedIndex != -1)
                {
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/IO3_PIN", comboBox_IO3.SelectedItem.ToString());
                    ShareParameter.GetQSPI_GPIO_PIN(comboBox_QSPISelect.SelectedItem.ToString(), "IO3", comboBox_IO3.SelectedItem.ToString(), ref ShareParameter.QSPI_Current_Config);
                    ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "GPIO" + comboBox_IO3.SelectedItem.ToString().Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                }

                if (comboBox_SCK.SelectedIndex != -1)
                {
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/SCK_PIN", comboBox_SCK.SelectedItem.ToString());
                    ShareParameter.GetQSPI_GPIO_PIN(comboBox_QSPISelect.SelectedItem.ToString(), "SCK", comboBox_SCK.SelectedItem.ToString(), ref ShareParameter.QSPI_Current_Config);
                    ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "GPIO" + comboBox_SCK.SelectedItem.ToString().Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                }

                if (comboBox_CS.SelectedIndex != -1)
                {
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/CS_PIN", comboBox_CS.SelectedItem.ToString());
                    ShareParameter.GetQSPI_GPIO_PIN(comboBox_QSPISelect.SelectedItem.ToString(), "CS", comboBox_CS.SelectedItem.ToString(), ref ShareParameter.QSPI_Current_Config);
                    ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "GPIO" + comboBox_CS.SelectedItem.ToString().Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                }

                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/QSPIAdvancedEnable", Convert.ToString(checkBox_EnQSPICmdType.Checked).ToLower());


                // Busy offset is saved as item text, while updataConfigFromUI keeps its index.
                // InitGPIOPinConfig matches the text against the items, and buttonLoadFile_Click
                // converts it to a number and uses it as the index.
                if (comboBox_Busy.SelectedIndex != -1)
                {
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Busy_Offset_Bit", comboBox_Busy.SelectedItem.ToString());
                }

                if (comboBox_sckout.SelectedIndex != -1)
                {
                    // sckout is the only setting saved as its index, which matches how
                    // InitGPIOPinConfig and buttonLoadFile_Click read it back.
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/sckout_mode", comboBox_sckout.SelectedIndex.ToString());
                }

                if (comboBox_SectorSize.SelectedIndex != -1)
                {
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/QSPI_Sector_Size", comboBox_SectorSize.SelectedItem.ToString());
                }

                if (comboBox_BlockSize.SelectedIndex != -1)
                {
                    OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/QSPI_Block_Size", comboBox_BlockSize.SelectedItem.ToString());
                }

                // Command values come from the ShareParameter lists, so updataConfigFromUI must
                // have run first for grid edits to reach this document.
                OperateXML.ModifyQSPICmdTypeValue(xmlDoc, ShareParameter.listQSPIConfigCmdType, QSPI_COMMAND_TYPE.ADVANCED_COMMAND);
                OperateXML.ModifyQSPICmdTypeValue(xmlDoc, ShareParameter.listQSPICustomCmdType, QSPI_COMMAND_TYPE.CUSTOM_COMMAND);
                OperateXML.ModifyQSPICmdTypeValue(xmlDoc, ShareParameter.listQSPIOtherCmdType, QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND);

                // QSPIEn is set again from the check box when the settings are written.
                ShareParameter.QSPIEn = checkBox_EnQSPI.Checked;
                // Besides the per-pin port clocks, these fixed keys request the GPIO and QSPI
                // reset entries and the QSPI clock itself for the selected entry.
                ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "GPIOReset1", ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "GPIOReset2", ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "QSPIReset1", ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "QSPIReset2", ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(comboBox_QSPISelect.SelectedItem.ToString(), "QSPI", ref ShareParameter.QSPI_Current_Config);
            }
        }

        /*描述：获取QSPI配置指令值参数到ShareParameter*/
        private bool GetQSPIConfigCmdTypeFromDataTale()
        {
            // Reads every row of the advanced grid back into ShareParameter.listQSPIConfigCmdType.
            // Rows whose Description cell is null are skipped. Each cell's ToString is passed on,
            // so a DBNull cell arrives as an empty string. The method always returns true, and its
            // callers ignore the result.
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                if (dataGridView1.Rows[i].Cells[0].Value != null)
                {
                    updateQSPIConfigCmdTypeList(ShareParameter.listQSPIConfigCmdType,
                        dataGridView1.Rows[i].Cells[0].Value.ToString(),
                        dataGridView1.Rows[i].Cells[1].Value.ToString(),
                        dataGridView1.Rows[i].Cells[2].Value.ToString(),
                        dataGridView1.Rows[i].Cells[3].Value.ToString(),
                        dataGridView1.Rows[i].Cells[4].Value.ToString(),
                        dataGridView1.Rows[i].Cells[5].Value.ToString(),
                        dataGridView1.Rows[i].Cells[6].Value.ToString(),
                        dataGridView1.Rows[i].Cells[7].Value.ToString());
                }
            }
            return true;
        }

        /// <summary>
        /// Same as GetQSPIConfigCmdTypeFromDataTale, for the read-device-ID grid and
        /// ShareParameter.listQSPIOtherCmdType.
        /// </summary>
        private bool GetQSPIOtherCmdTypeFromDataTale()
        {
            for (int i = 0; i < this.dataGridView3.Rows.Count; i++)
            {
                if (dataGridView3.Rows[i].Cells[0].Value != null)
                {
                    updateQSPIConfigCmdTypeList(ShareParameter.listQSPIOtherCmdType,
                        dataGridView3.Rows[i].Cells[0].Value.ToString(),
                        dataGridView3.Rows[i].Cells[1].Value.ToString(),
                        dataGridView3.Rows[i].Cells[2].Value.ToString(),
                        dataGridView3.Rows[i].Cells[3].Value.ToString(),
                        dataGridView3.Rows[i].Cells[4].Value.ToString(),
                        dataGridView3.Rows[i].Cells[5].Value.ToString(),
                        dataGridView3.Rows[i].Cells[6].Value.ToString(),
                        dataGridView3.Rows[i].Cells[7].Value.ToString());
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the custom grid back into ShareParameter.listQSPICustomCmdType by row index,
        /// passing all thirteen cells: the two check boxes, Description and the ten bound fields.
        /// The null test is on the If Use cell, which InitCustomCmdDataTable fills for every row.
        /// </summary>
        private bool GetQSPICustomCmdTypeFromDataTale()
        {
            for (int i = 0; i < this.dataGridView2.Rows.Count; i++)
            {
                if (dataGridView2.Rows[i].Cells[0].Value != null)
                {

                    // Here the row position i is the key, unlike the advanced and read-ID grids,
                    // so the grid's rows must stay in list order.
                    updateQSPICustomCmdTypeList(
                        i,
                        dataGridView2.Rows[i].Cells[0].Value.ToString(),
                        dataGridView2.Rows[i].Cells[1].Value.ToString(),
                        dataGridView2.Rows[i].Cells[2].Value.ToString(),
                        dataGridView2.Rows[i].Cells[3].Value.ToString(),
                        dataGridView2.Rows[i].Cells[4].Value.ToString(),
                        dataGridView2.Rows[i].Cells[5].Value.ToString(),
                        dataGridView2.Rows[i].Cells[6].Value.ToString(),
                        dataGridView2.Rows[i].Cells[7].Value.ToString(),
                        dataGridView2.Rows[i].Cells[8].Value.ToString(),
                        dataGridView2.Rows[i].Cells[9].Value.ToString(),
                        dataGridView2.Rows[i].Cells[10].Value.ToString(),
                        dataGridView2.Rows[i].Cells[11].Value.ToString(),
                        dataGridView2.Rows[i].Cells[12].Value.ToString()
                        );
                }
            }
            return true;
        }

        /// <summary>
        /// Finds every command whose description equals name and parses each display string into
        /// the listCmdStruct entry whose name field matches. Entries with other names keep their
        /// values. If no description matches, the row's values are dropped; if two commands share a
        /// description, both get the same values.
        /// </summary>
        private void updateQSPIConfigCmdTypeList(List<QSPI_CMD_TYPE> listQSPICMD, string name, string instruction_code_value, string instruction_length_value,
            string address_code_value, string address_length_value, string data_counter_value, string second_dummy_cycle_num_value, string operation_mode_value)
        {
            for (int i = 0; i < listQSPICMD.Count; i++)
            {
                if (listQSPICMD[i].discription == name)
                {
                    for (int j = 0; j < listQSPICMD[i].listCmdStruct.Count; j++)
                    {
                        QSPI_CMD_STRUCT struct_tmp = listQSPICMD[i].listCmdStruct[j];
                        // Updates are matched by the entry's name field, while InitDataTable reads
                        // fixed positions 2 to 8, so the two agree only while each list keeps
                        // these names at those positions.
                        switch (listQSPICMD[i].listCmdStruct[j].name)
                        {
                            case "instruction_code":
                                listQSPICMD[i].listCmdStruct[j].value =
                                    QSPICmdStructValueByString("instruction_code", instruction_code_value);
                                break;
                            case "instruction_length":
                                listQSPICMD[i].listCmdStruct[j].value =
                                    QSPICmdStructValueByString("instruction_length", instruction_length_value);
                                break;
                            case "address_code":
                                listQSPICMD[i].listCmdStruct[j].value =
                                    QSPICmdStructValueByString("address_code", address_code_value);
                                break;
                            case "address_length":
                                listQSPICMD[i].listCmdStruct[j].value =
                                     QSPICmdStructValueByString("address_length", address_length_value);
                                break;
                            case "data_counter":
                                listQSPICMD[i].listCmdStruct[j].value =
                                     QSPICmdStructValueByString("data_counter", data_counter_value);
                                break;
                            case "second_dummy_cycle_num":
                                listQSPICMD[i].listCmdStruct[j].value =
                                    QSPICmdStructValueByString("second_dummy_cycle_num", second_dummy_cycle_num_value);
                                break;
                            case "operation_mode":
                                listQSPICMD[i].listCmdStruct[j].value =
                                     QSPICmdStructValueByString("operation_mode", operation_mode_value);
                                break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Writes one custom-grid row into list entry rowIndex. If Use and Wait Busy come from the
        /// check-box text, e.g. "True" gives if_use true and busyBit 1. The description is taken as
        /// edited, then each named field is parsed by QSPICmdStructValueByString. A rowIndex beyond
        /// the list changes nothing.
        /// </summary>
        private void updateQSPICustomCmdTypeList(int rowIndex, string if_use, string waitBusyBit, string name, string instruction_code_value, string instruction_length_value,
    string address_code_value, string address_length_value, string data_counter_value, string second_dummy_cycle_num_value, string operation_mode_value,
    string read_status_config_value, string read_status_enable_value, string write_data_enable_value)
        {
            for (int i = 0; i < ShareParameter.listQSPICustomCmdType.Count; i++)
            {
                if (i == rowIndex)
                {
                    ShareParameter.listQSPICustomCmdType[i].if_use = Convert.ToBoolean(if_use);
                    // Check-box cells hold booleans whose text is "True" or "False";
                    // Convert.ToBoolean turns that back into a bool, and Convert.ToByte maps it to
                    // 1 or 0.
                    ShareParameter.listQSPICustomCmdType[i].busyBit = Convert.ToByte(Convert.ToBoolean(waitBusyBit));
                    ShareParameter.listQSPICustomCmdType[i].discription = name;
                    for (int j = 0; j < ShareParameter.listQSPICustomCmdType[i].listCmdStruct.Count; j++)
                    {
                        QSPI_CMD_STRUCT struct_tmp = ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j];
                        switch (ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].name)
                        {
                            case "instruction_code":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                    QSPICmdStructValueByString("instruction_code", instruction_code_value);
                                break;
                            case "instruction_length":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                    QSPICmdStructValueByString("instruction_length", instruction_length_value);
                                break;
                            case "address_code":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                    QSPICmdStructValueByString("address_code", address_code_value);
                                break;
                            case "address_length":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                     QSPICmdStructValueByString("address_length", address_length_value);
                                break;
                            case "data_counter":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                     QSPICmdStructValueByString("data_counter", data_counter_value);
                                break;
                            case "second_dummy_cycle_num":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                    QSPICmdStructValueByString("second_dummy_cycle_num", second_dummy_cycle_num_value);
                                break;
                            case "operation_mode":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                     QSPICmdStructValueByString("operation_mode", operation_mode_value);
                                break;
                            case "read_status_config":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                    QSPICmdStructValueByString("read_status_config", read_status_config_value);
                                break;
                            case "read_status_enable":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                     QSPICmdStructValueByString("read_status_enable", read_status_enable_value);
                                break;
                            case "write_data_enable":
                                ShareParameter.listQSPICustomCmdType[i].listCmdStruct[j].value =
                                     QSPICmdStructValueByString("write_data_enable", write_data_enable_value);
                                break;
                        }

                    }
                }
            }
        }

        /*描述：QSPI配置取消按钮*/
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Closes without writing either file. ShareParameter.QSPIEn and QSPIAdvancedEn may
            // already have been changed by the check-box handlers, and they are left as they are.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /*描述：QSPI选择下拉框变更，加载对应的引脚配置*/
        private void comboBox_QSPI_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads pins and address ranges only when the QSPI selection actually changes. It
            // returns while the list is empty, and the text comparison with last_qspi_sel skips
            // the reload when the same entry is chosen again.
            if (comboBox_QSPISelect.Items.Count < 1)
            {
                return;
            }
            if (comboBox_QSPISelect.Text == last_qspi_sel)
            {
                return;
            }
            last_qspi_sel = comboBox_QSPISelect.Text;
            InitGPIOPinConfig();
        }

        /*参数1：要添加items*/
        /*参数2：要添加的列*/
        /*参数3：配置指令和自定义指令的区分*/
        private void ComboBoxAddItem(ref ComboBox cb, int ColumnIndex, bool bConfigCmd)
        {
            // Fills an overlay combo with the choices for one grid column. bConfigCmd true means
            // the eight-column layout of the advanced and read-ID grids, with lengths at columns 2
            // and 4 and mode at 7. False means the custom grid, where the same fields sit two
            // columns further right and columns 10 to 12 add the status and enable choices. Each
            // list is in numeric order, so an item's index equals the value
            // QSPICmdStructValueByString stores: "144" is item 4 and stores 4.
            cb.Items.Clear();
            if (bConfigCmd)
            {
                switch (ColumnIndex)
                {
                    // These strings must match QSPICmdStructStringByUInt32 and
                    // QSPICmdStructValueByString exactly, because cell text is converted with
                    // those two methods.
                    case 2:
                        cb.Items.Add("0 byte");
                        cb.Items.Add("1 byte");
                        break;
                    case 4:
                        cb.Items.Add("0 byte");
                        cb.Items.Add("1 byte");
                        cb.Items.Add("2 byte");
                        cb.Items.Add("3 byte");
                        cb.Items.Add("4 byte");
                        break;
                    case 7:
                        cb.Items.Add("111");
                        cb.Items.Add("112");
                        cb.Items.Add("114");
                        cb.Items.Add("122");
                        cb.Items.Add("144");
                        cb.Items.Add("222");
                        cb.Items.Add("444");
                        break;
                }
            }
            else
            {
                switch (ColumnIndex)
                {
                    case 4:
                        cb.Items.Add("0 byte");
                        cb.Items.Add("1 byte");
                        break;
                    case 6:
                        cb.Items.Add("0 byte");
                        cb.Items.Add("1 byte");
                        cb.Items.Add("2 byte");
                        cb.Items.Add("3 byte");
                        cb.Items.Add("4 byte");
                        break;
                    case 9:
                        cb.Items.Add("111");
                        cb.Items.Add("112");
                        cb.Items.Add("114");
                        cb.Items.Add("122");
                        cb.Items.Add("144");
                        cb.Items.Add("222");
                        cb.Items.Add("444");
                        break;
                    case 10:
                        cb.Items.Add("Hardware");
                        cb.Items.Add("Software");
                        break;
                    case 11:
                    case 12:
                        cb.Items.Add("False");
                        cb.Items.Add("True");
                        break;
                }
            }
        }

        /// <summary>
        /// Turns a stored field value into the text the grid shows for the coded columns:
        /// operation_mode 3 gives "122" and read_status_config 1 gives "Software". A column name
        /// not listed here falls through to decimal text, so 12 gives "12". A listed column with a
        /// value not listed returns null, which shows as a blank cell.
        /// </summary>
        private string QSPICmdStructStringByUInt32(string ColumnString, int value)
        {
            string returnStr = null;

            switch (ColumnString)
            {
                case "instruction_length":
                    switch (value)
                    {
                        case 0:
                            returnStr = "0 byte";
                            break;
                        case 1:
                            returnStr = "1 byte";
                            break;
                    }
                    break;
                case "address_length":
                    switch (value)
                    {
                        case 0:
                            returnStr = "0 byte";
                            break;
                        case 1:
                            returnStr = "1 byte";
                            break;
                        case 2:
                            returnStr = "2 byte";
                            break;
                        case 3:
                            returnStr = "3 byte";
                            break;
                        case 4:
                            returnStr = "4 byte";
                            break;
                    }
                    break;
                case "operation_mode":
                    switch (value)
                    {
                        case 0:
                            returnStr = "111";
                            break;
                        case 1:
                            returnStr = "112";
                            break;
                        case 2:
                            returnStr = "114";
                            break;
                        case 3:
                            returnStr = "122";
                            break;
                        case 4:
                            returnStr = "144";
                            break;
                        case 5:
                            returnStr = "222";
                            break;
                        case 6:
                            returnStr = "444";
                            break;
                    }
                    break;
                case "read_status_config":
                    switch (value)
                    {
                        case 0:
                            returnStr = "Hardware";
                            break;
                        case 1:
                            returnStr = "Software";
                            break;
                    }
                    break;
                case "pe_mode_enable":
                case "read_status_enable":
                case "write_data_enable":
                    switch (value)
                    {
                        case 0:
                            returnStr = "False";
                            break;
                        case 1:
                            returnStr = "True";
                            break;
                    }
                    break;
                default:
                    returnStr = value.ToString();
                    break;
            }

            return returnStr;

        }

        /// <summary>
        /// Parses grid text back into a stored value; for the coded columns it is the reverse of
        /// QSPICmdStructStringByUInt32. Unrecognised text for a coded column, including the empty
        /// string from a blank cell, gives 0. instruction_code and every name not listed here
        /// (address, data counter, dummy cycles) are parsed as hex. Convert.ToUInt32 with base 16
        /// accepts the "0x" prefix, so "0x1F" gives 31 and a dummy-cycle cell of "0x10" gives 16,
        /// not 10.
        /// </summary>
        private UInt32 QSPICmdStructValueByString(string ColumnString, string strValue)
        {
            UInt32 returnValue = 0;
            switch (ColumnString)
            {
                case "instruction_code":
                    returnValue = Convert.ToUInt32(strValue, 16);
                    break;
                case "instruction_length":
                    switch (strValue)
                    {
                        case "0 byte":
                            returnValue = 0;
                            break;
                        case "1 byte":
                            returnValue = 1;
                            break;
                    }
                    break;
                case "address_length":
                    switch (strValue)
                    {
                        case "0 byte":
                            returnValue = 0;
                            break;
                        case "1 byte":
                            returnValue = 1;
                            break;
                        case "2 byte":
                            returnValue = 2;
                            break;
                        case "3 byte":
                            returnValue = 3;
                            break;
                        case "4 byte":
                            returnValue = 4;
                            break;
                    }
                    break;
                case "operation_mode":
                    switch (strValue)
                    {
                        case "111":
                            returnValue = 0;
                            break;
                        case "112":
                            returnValue = 1;
                            break;
                        case "114":
                            returnValue = 2;
                            break;
                        case "122":
                            returnValue = 3;
                            break;
                        case "144":
                            returnValue = 4;
                            break;
                        case "222":
                            returnValue = 5;
                            break;
                        case "444":
                            returnValue = 6;
                            break;
                    }
                    break;
                case "read_status_config":
                    switch (strValue)
                    {
                        case "Hardware":
                            returnValue = 0;
                            break;
                        case "Software":
                            returnValue = 1;
                            break;
                    }
                    break;
                case "pe_mode_enable":
                case "read_status_enable":
                case "write_data_enable":
                    switch (strValue)
                    {
                        case "False":
                            returnValue = 0;
                            break;
                        case "True":
                            returnValue = 1;
                            break;
                    }
                    break;
                default:
                    // Text with no hex digits, such as a lone "0x" left when an overlay text box
                    // is emptied, makes Convert.ToUInt32 throw. Eight hex digits, the most the
                    // text boxes allow, always fit: "0xFFFFFFFF" gives 4294967295.
                    returnValue = Convert.ToUInt32(strValue, 16);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Order matters here. The QSPI selector must be filled before InitGPIOPinConfig reads its
        /// selection. The grids must be bound before checkBox_EnQSPI_Opration styles the custom
        /// grid's check-box cells. That last call applies the enabling that setting Checked in
        /// InitGPIOPinConfig did not trigger.
        /// </summary>
        private void QSPIConfigForm_Load(object sender, EventArgs e)
        {
            InitQSPIConfig();
            InitGPIOPinConfig();
            InitDataTable(dataGridView1, false);
            InitCustomCmdDataTable(dataGridView2, false);
            InitOtherCmdTable(dataGridView3, false);
            checkBox_EnQSPI_Opration();

            // The overlay combos' write-back handlers are attached only after the grids are bound,
            // so the CurrentCellChanged calls raised during binding fill and place the combos
            // without writing into cells.
            this.cbInput1.SelectedIndexChanged += cbInput1_SelectedIndexChanged;
            this.cbInput2.SelectedIndexChanged += cbInput2_SelectedIndexChanged;
        }
        /// <summary>
        /// Copies the chosen item text into the grid cell the overlay covers. It also fires when
        /// dataGridView1_CurrentCellChanged sets cbInput1.Text to the cell's own value, which
        /// writes the same text back.
        /// </summary>
        private void cbInput1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.dataGridView1.CurrentCell.Value = cbInput1.Text;
        }
        /// <summary>
        /// Same write-back, for the custom grid.
        /// </summary>
        private void cbInput2_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.dataGridView2.CurrentCell.Value = cbInput2.Text;
        }

        /// <summary>
        /// Moves the input overlays when the current cell changes. Both overlays are hidden and
        /// emptied first; then, for a coded column, cbInput1 is filled with that column's choices,
        /// preselected from the cell's text and laid over the cell. The overlay and the grid are
        /// both in groupBox1, so adding the grid's Top and Left to the cell rectangle positions the
        /// combo in the group box's coordinates. Returns before the grid is bound.
        /// </summary>
        private void dataGridView1_CurrentCellChanged(object sender, EventArgs e)
        {
            if (this.dataGridView1.DataSource == null)
                return;

            textBox1.Text = "";
            textBox1.Visible = false;

            cbInput1.Items.Clear();
            cbInput1.Width = 0;
            cbInput1.Visible = false;

            System.Data.DataTable dataTable = (System.Data.DataTable)this.dataGridView1.DataSource;
            DataGridViewCell cell = this.dataGridView1.CurrentCell;

            // A row index at or beyond the table's row count is skipped.
            if (cell != null && cell.RowIndex < dataTable.Rows.Count)
            {
                if (displayComboBox(cell.ColumnIndex, true))
                {
                    ComboBoxAddItem(ref cbInput1, cell.ColumnIndex, true);
                    // On a DropDownList combo, setting Text selects the item with that text; a
                    // blank cell matches no item and leaves nothing selected.
                    this.cbInput1.Text = cell.Value.ToString();
                    Rectangle rect = this.dataGridView1.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, true);
                    this.cbInput1.Size = rect.Size;
                    this.cbInput1.Top = rect.Top + this.dataGridView1.Top;
                    this.cbInput1.Left = rect.Left + this.dataGridView1.Left;

                    this.cbInput1.Visible = true;
                }
                else
                {
                    this.cbInput1.Visible = false;
                }
            }
        }

        /// <summary>
        /// Reports whether a grid column takes its value from a fixed list. For the eight-column
        /// grids these are the two length columns and operation mode (2, 4, 7). For the custom grid
        /// they are the same fields moved by two (4, 6, 9) plus read status and the two enables (10
        /// to 12). ComboBoxAddItem must offer items for exactly these columns.
        /// </summary>
        private bool displayComboBox(int columnIndex, bool bConfigCmd)
        {
            if (bConfigCmd)
            {
                if (columnIndex == 2 || columnIndex == 4 || columnIndex == 7)
                    return true;
                else
                    return false;
            }
            else
            {
                if (columnIndex == 4 || columnIndex == 6 || columnIndex == 9 || columnIndex == 10 || columnIndex == 11 || columnIndex == 12)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// The overlay is placed at fixed coordinates and does not move when the grid scrolls, so
        /// scrolling hides and empties it; moving to another cell shows it again.
        /// </summary>
        private void dataGridView1_Scroll(object sender, ScrollEventArgs e)
        {
            cbInput1.Items.Clear();
            cbInput1.Width = 0;
            cbInput1.Visible = false;
        }

        /// <summary>
        /// Restores the four flash-parameter lists to the constructor's starting indices and
        /// rebuilds all three grids from defaultValue, which also clears both check boxes on every
        /// custom row. Nothing reaches ShareParameter or any file until OK, Save or Read Device ID
        /// reads the grids back.
        /// </summary>
        private void button_SetDefault_Click(object sender, EventArgs e)
        {
            comboBox_Busy.SelectedIndex = 0;
            comboBox_sckout.SelectedIndex = 0;
            comboBox_SectorSize.SelectedIndex = 2;
            comboBox_BlockSize.SelectedIndex = 1;

            InitDataTable(dataGridView1, true);
            InitCustomCmdDataTable(dataGridView2, true);
            InitOtherCmdTable(dataGridView3, true);
        }

        /// <summary>
        /// Same overlay logic as dataGridView1_CurrentCellChanged, using the custom grid's column
        /// layout and cbInput2 inside groupBox3.
        /// </summary>
        private void dataGridView2_CurrentCellChanged(object sender, EventArgs e)
        {
            if (this.dataGridView2.DataSource == null)
                return;

            textBox2.Text = "";
            textBox2.Visible = false;

            cbInput2.Items.Clear();
            cbInput2.Width = 0;
            cbInput2.Visible = false;

            System.Data.DataTable dataTable = (System.Data.DataTable)this.dataGridView2.DataSource;
            DataGridViewCell cell = this.dataGridView2.CurrentCell;

            if (cell != null && cell.RowIndex < dataTable.Rows.Count)
            {
                if (displayComboBox(cell.ColumnIndex, false))
                {
                    ComboBoxAddItem(ref cbInput2, cell.ColumnIndex, false);
                    this.cbInput2.Text = cell.Value.ToString();
                    Rectangle rect = this.dataGridView2.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, true);
                    this.cbInput2.Size = rect.Size;
                    this.cbInput2.Top = rect.Top + this.dataGridView2.Top;
                    this.cbInput2.Left = rect.Left + this.dataGridView2.Left;

                    this.cbInput2.Visible = true;
                }
                else
                {
                    this.cbInput2.Visible = false;
                }
            }
        }

        /// <summary>
        /// Hides cbInput2 on scroll, the same way dataGridView1_Scroll does.
        /// </summary>
        private void dataGridView2_Scroll(object sender, ScrollEventArgs e)
        {
            cbInput2.Items.Clear();
            cbInput2.Width = 0;
            cbInput2.Visible = false;
        }

        /// <summary>
        /// When the grid starts editing a hex column (code at 1, address at 3, data counter at 5,
        /// dummy cycles at 6), textBox1 is laid over the cell with the value minus its "0x" prefix
        /// and takes focus. Typing then goes through textBox1_KeyPress's hex filter instead of the
        /// grid's own editor, and textBox1_Leave writes the result back. For other columns the box
        /// stays hidden.
        /// </summary>
        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (this.dataGridView1.DataSource == null)
                return;
            textBox1.Text = "";
            textBox1.Width = 0;
            textBox1.Visible = false;

            System.Data.DataTable dataTable = (System.Data.DataTable)this.dataGridView1.DataSource;
            DataGridViewCell cell = this.dataGridView1.CurrentCell;
            if (cell != null)
            {
                if (cell.ColumnIndex == 1 || cell.ColumnIndex == 3 || cell.ColumnIndex == 5 || cell.ColumnIndex == 6)
                {
                    Rectangle rect = this.dataGridView1.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, true);
                    textBox1.AutoSize = false;
                    textBox1.Size = rect.Size;
                    textBox1.Height = textBox1.Height + 1;
                    textBox1.Top = rect.Top + this.dataGridView1.Top;
                    textBox1.Left = rect.Left + this.dataGridView1.Left;
                    textBox1.Visible = true;
                    if (cell.ColumnIndex == 1)
                    {
                        // Length limits cap the number of hex digits: 2 for the instruction code
                        // and dummy cycles (at most 0xFF, which is 255), and 8 for address and
                        // data counter (at most 0xFFFFFFFF).
                        textBox1.MaxLength = 2;
                    }
                    else if (cell.ColumnIndex == 3 || cell.ColumnIndex == 5)
                    {
                        textBox1.MaxLength = 8;
                    }
                    else if (cell.ColumnIndex == 6)
                    {
                        textBox1.MaxLength = 2;
                    }

                    string str = cell.Value.ToString();
                    // Substring(2) removes the "0x" added by InitDataTable or textBox1_Leave, e.g.
                    // "0x9F" becomes "9F"; a cell shorter than two characters makes it throw.
                    str = str.Substring(2);
                    this.textBox1.Text = str;
                    this.textBox1.Focus();
                    this.textBox1.SelectAll();
                }
                else
                {
                    this.textBox1.Visible = false;
                }
            }
        }

        /// <summary>
        /// Lets through only decimal digits and backspace (character 8), and swallows every other
        /// key by setting Handled.
        /// </summary>
        private void dataGridView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                if (e.KeyChar != 8)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same digit-and-backspace filter as dataGridView1_KeyPress.
        /// </summary>
        private void Cells_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                if (e.KeyChar != 8)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Writes the typed digits back, with the "0x" prefix, into whichever cell is current when
        /// focus leaves, then hides the overlay. An emptied box stores "0x", which
        /// QSPICmdStructValueByString later cannot parse.
        /// </summary>
        private void textBox1_Leave(object sender, EventArgs e)
        {
            this.dataGridView1.CurrentCell.Value = "0x" + this.textBox1.Text;
            this.textBox1.Text = "";
            this.textBox1.Visible = false;
        }

        /// <summary>
        /// Accepts 0-9, A-F, a-f and backspace. Lower-case letters are replaced with upper case,
        /// e.g. 'b' becomes 'B', so the cell text matches the upper-case hex that InitDataTable
        /// produces. Any other key is swallowed through Handled.
        /// </summary>
        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar >= '0' && e.KeyChar <= '9' || (e.KeyChar >= 'A' && e.KeyChar <= 'F') || (e.KeyChar >= 'a' && e.KeyChar <= 'f') || e.KeyChar == 8)
            {
                if (e.KeyChar >= 'a' && e.KeyChar <= 'f')
                {
                    e.KeyChar = Convert.ToChar(e.KeyChar.ToString().ToUpper());
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same hex filter, for the custom grid's overlay.
        /// </summary>
        private void textBox2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar >= '0' && e.KeyChar <= '9' || (e.KeyChar >= 'A' && e.KeyChar <= 'F') || (e.KeyChar >= 'a' && e.KeyChar <= 'f') || e.KeyChar == 8)
            {
                if (e.KeyChar >= 'a' && e.KeyChar <= 'f')
                {
                    e.KeyChar = Convert.ToChar(e.KeyChar.ToString().ToUpper());
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same write-back as textBox1_Leave, into the custom grid's current cell.
        /// </summary>
        private void textBox2_Leave(object sender, EventArgs e)
        {
            this.dataGridView2.CurrentCell.Value = "0x" + this.textBox2.Text;
            this.textBox2.Text = "";
            this.textBox2.Visible = false;
        }

        /// <summary>
        /// Hex overlay for the custom grid. Columns 3 (code) and 8 (dummy cycles) take two digits,
        /// and columns 5 (address) and 7 (data counter) take eight; these are the advanced grid's
        /// columns moved right by two.
        /// </summary>
        private void dataGridView2_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (this.dataGridView2.DataSource == null)
                return;
            textBox2.Text = "";
            textBox2.Width = 0;
            textBox2.Visible = false;

            System.Data.DataTable dataTable = (System.Data.DataTable)this.dataGridView2.DataSource;
            DataGridViewCell cell = this.dataGridView2.CurrentCell;
            if (cell != null)
            {
                if (cell.ColumnIndex == 3 || cell.ColumnIndex == 5 || cell.ColumnIndex == 7 || cell.ColumnIndex == 8)
                {
                    Rectangle rect = this.dataGridView2.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, true);
                    textBox2.AutoSize = false;
                    textBox2.Size = rect.Size;
                    textBox2.Height = textBox2.Height + 1;
                    textBox2.Top = rect.Top + this.dataGridView2.Top;
                    textBox2.Left = rect.Left + this.dataGridView2.Left;
                    textBox2.Visible = true;
                    if (cell.ColumnIndex == 3 || cell.ColumnIndex == 8)
                    {
                        textBox2.MaxLength = 2;
                    }
                    else if (cell.ColumnIndex == 5 || cell.ColumnIndex == 7)
                    {
                        textBox2.MaxLength = 8;
                    }

                    string str = cell.Value.ToString();
                    str = str.Substring(2);
                    this.textBox2.Text = str;
                    this.textBox2.Focus();
                    this.textBox2.SelectAll();
                }
                else
                {
                    this.textBox2.Visible = false;
                }
            }
        }

        /// <summary>
        /// Exports the current settings to a .ATQC file the user picks. updataConfigFromUI runs
        /// before the dialog, so ShareParameter and the command file are already updated even if
        /// the user cancels. An existing file with that name is deleted. A new document is then
        /// built from the base QSPI nodes, the three command sections and the values from
        /// updateConfigXml, which also refreshes ShareParameter.QSPI_Current_Config.
        /// </summary>
        private void buttonSaveFile_Click(object sender, EventArgs e)
        {

            updataConfigFromUI();

            string filename = string.Empty;
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.Filter = "AT QSPI Config Files(*.ATQC)|*.ATQC";
            saveFileDlg.DefaultExt = "ATQC";
            saveFileDlg.RestoreDirectory = true;
            saveFileDlg.FileName = "QSPIConfigData";

            if (saveFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                filename = saveFileDlg.FileName;
                if (System.IO.File.Exists(filename))
                {
                    System.IO.File.Delete(filename);
                }
            }
            else
                return;

            // The wait cursor is shown while the document is built and written, and is set back to
            // the arrow afterwards.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            System.Xml.XmlDocument xmlDoc = OperateXML.CreateXMLFile();
            OperateXML.AddQSPIInfo(xmlDoc);
            OperateXML.AddQSPIConfigCmdInfo(xmlDoc, QSPI_COMMAND_TYPE.ADVANCED_COMMAND);
            OperateXML.AddQSPIConfigCmdInfo(xmlDoc, QSPI_COMMAND_TYPE.CUSTOM_COMMAND);
            OperateXML.AddQSPIConfigCmdInfo(xmlDoc, QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND);
            updateConfigXml(xmlDoc);
            OperateXML.SaveXMLDoc(xmlDoc, filename);

            this.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        /// <summary>
        /// Imports a .ATQC file into ShareParameter and the form. When /QSPIEnable is false,
        /// nothing else is read. Otherwise the QSPI entry, address range, pins, clocks, flash
        /// parameters and command values are taken from the file, and the matching controls are
        /// selected by text or index. comboBox_QSPISelect and checkBox_EnQSPI keep their current
        /// state, so if a pin or range is not in the list currently shown, that combo keeps its
        /// previous item.
        /// </summary>
        private void buttonLoadFile_Click(object sender, EventArgs e)
        {
            string filename = string.Empty;
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "AT QSPI Config Files(*.ATQC)|*.ATQC";
            if (openFileDlg.ShowDialog(this) == DialogResult.OK)
            {
                filename = openFileDlg.FileName;
            }
            else
                return;

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            System.Xml.XmlDocument xmlDoc = OperateXML.LoadXMLFile(filename);

            // Clear is called directly, so both lists must already exist before a file is
            // imported.
            ShareParameter.QSPI_Current_Config.listClockEnable.Clear();
            ShareParameter.QSPI_Current_Config.listQSPI_GPIO.Clear();

            // The file's flag goes straight into ShareParameter.QSPIEn; when it is false, the rest
            // of the file is ignored.
            ShareParameter.QSPIEn = Convert.ToBoolean(OperateXML.GetXMLNodeInnerText(xmlDoc, "/QSPIEnable"));
            if (ShareParameter.QSPIEn)
            {
                ShareParameter.QSPI_Current_Config.QSPI_Select= OperateXML.GetXMLNodeInnerText(xmlDoc, "/QSPIType");
                ShareParameter.QSPI_Current_Config.baseAddr = ShareParameter.GetQSPIBaseAddr(ShareParameter.QSPI_Current_Config.QSPI_Select);
                string strAddrRange = OperateXML.GetXMLNodeInnerText(xmlDoc, "/QSPI_Addr_Range");
                ADDRESS_RANGE addrRanget = ShareParameter.getAddrRange(ShareParameter.QSPI_Current_Config.QSPI_Select, strAddrRange);

                //full address
                ShareParameter.ATCHIP_QSPI_START_ADDRESS = addrRanget.startAddr;
                ShareParameter.ATCHIP_QSPI_END_ADDRESS = addrRanget.endAddr;
                comboBox_Addr.SelectedItem = strAddrRange;

                //IO
                ShareParameter.GetQSPI_GPIO_PIN(ShareParameter.QSPI_Current_Config.QSPI_Select, "IO0", OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO0_PIN"), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPI_GPIO_PIN(ShareParameter.QSPI_Current_Config.QSPI_Select, "IO1", OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO1_PIN"), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPI_GPIO_PIN(ShareParameter.QSPI_Current_Config.QSPI_Select, "IO2", OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO2_PIN"), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPI_GPIO_PIN(ShareParameter.QSPI_Current_Config.QSPI_Select, "IO3", OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO3_PIN"), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPI_GPIO_PIN(ShareParameter.QSPI_Current_Config.QSPI_Select, "SCK", OperateXML.GetXMLNodeInnerText(xmlDoc, "/SCK_PIN"), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPI_GPIO_PIN(ShareParameter.QSPI_Current_Config.QSPI_Select, "CS", OperateXML.GetXMLNodeInnerText(xmlDoc, "/CS_PIN"), ref ShareParameter.QSPI_Current_Config);

                // Port clocks are taken from the second character of each pin's text, as in
                // updateConfigXml.
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO0_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO1_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO2_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO3_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(xmlDoc, "/SCK_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "GPIO" + OperateXML.GetXMLNodeInnerText(xmlDoc, "/CS_PIN").Substring(1, 1), ref ShareParameter.QSPI_Current_Config);

                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "GPIOReset1", ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "GPIOReset2", ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "QSPIReset1", ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "QSPIReset2", ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "QSPI", ref ShareParameter.QSPI_Current_Config);
                ShareParameter.GetQSPIClockEnableInfo(ShareParameter.QSPI_Current_Config.QSPI_Select, "QSPI", ref ShareParameter.QSPI_Current_Config);

                comboBox_IO0.SelectedItem = OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO0_PIN");
                comboBox_IO1.SelectedItem = OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO1_PIN");
                comboBox_IO2.SelectedItem = OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO2_PIN");
                comboBox_IO3.SelectedItem = OperateXML.GetXMLNodeInnerText(xmlDoc, "/IO3_PIN");
                comboBox_SCK.SelectedItem = OperateXML.GetXMLNodeInnerText(xmlDoc, "/SCK_PIN");
                comboBox_CS.SelectedItem = OperateXML.GetXMLNodeInnerText(xmlDoc, "/CS_PIN");

                ShareParameter.QSPIAdvancedEn = Convert.ToBoolean(OperateXML.GetXMLNodeInnerText(xmlDoc, "/QSPIAdvancedEnable"));
                checkBox_EnQSPICmdType.Checked = ShareParameter.QSPIAdvancedEn;

                // Sector and block sizes are parsed as numbers and selected by their decimal text,
                // e.g. "4" gives 4 and then selects "4"; a leading zero such as "04" still selects
                // "4", and a value outside 0 to 255 throws.
                ShareParameter.QSPI_Current_Config.sectorSize = Convert.ToByte(OperateXML.GetXMLNodeInnerText(xmlDoc, "/QSPI_Sector_Size"));
                comboBox_SectorSize.SelectedItem = ShareParameter.QSPI_Current_Config.sectorSize.ToString();

                ShareParameter.QSPI_Current_Config.blockSize = Convert.ToByte(OperateXML.GetXMLNodeInnerText(xmlDoc, "/QSPI_Block_Size"));
                comboBox_BlockSize.SelectedItem = ShareParameter.QSPI_Current_Config.blockSize.ToString();

                ShareParameter.QSPI_Current_Config.sckMode = Convert.ToByte(OperateXML.GetXMLNodeInnerText(xmlDoc, "/sckout_mode"));
                // sckout and busy are used as list indices, and a number beyond a list's length
                // makes the SelectedIndex setter throw ArgumentOutOfRangeException. The busy node
                // holds item text, so on this path it must parse to that item's index.
                comboBox_sckout.SelectedIndex = (int)ShareParameter.QSPI_Current_Config.sckMode;

                ShareParameter.QSPI_Current_Config.busyBit = Convert.ToByte(OperateXML.GetXMLNodeInnerText(xmlDoc, "/Busy_Offset_Bit"));
                comboBox_Busy.SelectedIndex = (int)ShareParameter.QSPI_Current_Config.busyBit;

                // Command values are read into the three lists, which are passed by ref so the
                // helper may replace them. All three grids are then rebuilt from value so they
                // show what was loaded.
                OperateXML.GetQSPICmdTypeValue(xmlDoc, ref ShareParameter.listQSPIConfigCmdType, QSPI_COMMAND_TYPE.ADVANCED_COMMAND);
                OperateXML.GetQSPICmdTypeValue(xmlDoc, ref ShareParameter.listQSPICustomCmdType, QSPI_COMMAND_TYPE.CUSTOM_COMMAND);
                OperateXML.GetQSPICmdTypeValue(xmlDoc, ref ShareParameter.listQSPIOtherCmdType, QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND);

                InitDataTable(dataGridView1, false);
                InitCustomCmdDataTable(dataGridView2, false);
                InitOtherCmdTable(dataGridView3, false);
            }

            this.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        /// <summary>
        /// Saves the form's settings to the configuration file the same way btn_OK_Click does, but
        /// without raising ShowQSPIEnableEvent or closing, then asks
        /// ShareParameter.QSPIReadDeviceId to read the ID over m_CLinkInterface. On success the ID
        /// is stored in ShareParameter.QSPI_DeviceID and shown as upper-case hex of at least four
        /// digits, e.g. 0x5 gives "0005" and 0x123456 gives "123456". On failure an error box is
        /// shown and the text box keeps its previous content.
        /// </summary>
        private void button_ReadDeviceID_Click(object sender, EventArgs e)
        {
            updataConfigFromUI();
            System.Xml.XmlDocument configFileDoc = new System.Xml.XmlDocument();
            configFileDoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
            updateConfigXml(configFileDoc);
            OperateXML.SaveXMLDoc(configFileDoc, ShareParameter.ConfigFilePath);

            UInt32 qspi_id = 0x00000000;
            if (ShareParameter.QSPIReadDeviceId(m_CLinkInterface, ref qspi_id))
            {
                //record device id
                ShareParameter.QSPI_DeviceID = qspi_id;
                textBox_DeviceID.Text = qspi_id.ToString("X4");
            }
            else
            {
                MessageBox.Show(CInfoStringName.GetInfoString("QSPI_Read_DeviceID_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Hides cbInput3 on scroll, the same way dataGridView1_Scroll does.
        /// </summary>
        private void dataGridView3_Scroll(object sender, ScrollEventArgs e)
        {
            cbInput3.Items.Clear();
            cbInput3.Width = 0;
            cbInput3.Visible = false;
        }

        /// <summary>
        /// Same overlay logic as dataGridView1_CurrentCellChanged, using the eight-column layout
        /// (bConfigCmd true), since the read-ID grid has the same columns as the advanced grid.
        /// </summary>
        private void dataGridView3_CurrentCellChanged(object sender, EventArgs e)
        {
            if (this.dataGridView3.DataSource == null)
                return;

            textBox3.Text = "";
            textBox3.Visible = false;

            cbInput3.Items.Clear();
            cbInput3.Width = 0;
            cbInput3.Visible = false;

            System.Data.DataTable dataTable = (System.Data.DataTable)this.dataGridView3.DataSource;
            DataGridViewCell cell = this.dataGridView3.CurrentCell;

            if (cell != null && cell.RowIndex < dataTable.Rows.Count)
            {
                if (displayComboBox(cell.ColumnIndex, true))
                {
                    ComboBoxAddItem(ref cbInput3, cell.ColumnIndex, true);
                    this.cbInput3.Text = cell.Value.ToString();
                    Rectangle rect = this.dataGridView3.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, true);
                    this.cbInput3.Size = rect.Size;
                    this.cbInput3.Top = rect.Top + this.dataGridView3.Top;
                    this.cbInput3.Left = rect.Left + this.dataGridView3.Left;

                    this.cbInput3.Visible = true;
                }
                else
                {
                    this.cbInput3.Visible = false;
                }
            }
        }

        /// <summary>
        /// Hex overlay for the read-ID grid, with the same column limits as the advanced grid. For
        /// column 5, Data Counter, it returns before any overlay is shown, which matches the
        /// read-only flag set by InitOtherCmdTable.
        /// </summary>
        private void dataGridView3_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (this.dataGridView3.DataSource == null)
                return;
            textBox3.Text = "";
            textBox3.Width = 0;
            textBox3.Visible = false;
            System.Data.DataTable dataTable = (System.Data.DataTable)this.dataGridView3.DataSource;
            DataGridViewCell cell = this.dataGridView3.CurrentCell;
            if (cell.ColumnIndex == 5)
            {
                return;
            }
            if (cell != null)
            {
                if (cell.ColumnIndex == 1 || cell.ColumnIndex == 3 || cell.ColumnIndex == 5 || cell.ColumnIndex == 6)
                {
                    Rectangle rect = this.dataGridView3.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, true);
                    textBox3.AutoSize = false;
                    textBox3.Size = rect.Size;
                    textBox3.Height = textBox3.Height + 1;
                    textBox3.Top = rect.Top + this.dataGridView3.Top;
                    textBox3.Left = rect.Left + this.dataGridView3.Left;
                    textBox3.Visible = true;
                    if (cell.ColumnIndex == 1)
                    {
                        textBox3.MaxLength = 2;
                    }
                    else if (cell.ColumnIndex == 3 || cell.ColumnIndex == 5)
                    {
                        textBox3.MaxLength = 8;
                    }
                    else if (cell.ColumnIndex == 6)
                    {
                        textBox3.MaxLength = 2;
                    }

                    string str = cell.Value.ToString();
                    str = str.Substring(2);
                    this.textBox3.Text = str;
                    this.textBox3.Focus();
                    this.textBox3.SelectAll();
                }
                else
                {
                    this.textBox3.Visible = false;
                }
            }
        }

        /// <summary>
        /// Same hex filter, for the read-ID grid's overlay.
        /// </summary>
        private void textBox3_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar >= '0' && e.KeyChar <= '9' || (e.KeyChar >= 'A' && e.KeyChar <= 'F') || (e.KeyChar >= 'a' && e.KeyChar <= 'f') || e.KeyChar == 8)
            {
                if (e.KeyChar >= 'a' && e.KeyChar <= 'f')
                {
                    e.KeyChar = Convert.ToChar(e.KeyChar.ToString().ToUpper());
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Writes the digits back, with "0x", into the read-ID grid's current cell and hides the
        /// overlay.
        /// </summary>
        private void textBox3_Leave(object sender, EventArgs e)
        {
            this.dataGridView3.CurrentCell.Value = "0x" + this.textBox3.Text;
            this.textBox3.Text = "";
            this.textBox3.Visible = false;
        }

        /// <summary>
        /// Attached in InitializeComponent to the Read Device ID button's MouseHover, MouseLeave,
        /// MouseClick and MouseEnter events. The button's hover text comes from the tooltip set in
        /// the constructor, and the read itself runs in button_ReadDeviceID_Click.
        /// </summary>
        private void button_ReadDeviceID_MouseHover(object sender, EventArgs e)
        {
        }

        private void button_ReadDeviceID_MouseLeave(object sender, EventArgs e)
        {

        }

        private void button_ReadDeviceID_MouseClick(object sender, MouseEventArgs e)
        {

        }

        private void button_ReadDeviceID_MouseEnter(object sender, EventArgs e)
        {

        }
    }
}
