/*
 * Shows a dialog listing the connected AT-Link devices and lets the user pick one of them.
 * GetATLinkInfo restarts the ATLINKLIB library and reads the flat serial buffer it returns. It
 * then opens each device to read its version bytes and transport type, and stores one AT_Link_Info
 * per device in ATLinkInfoList. AddItems turns that list into checkbox rows, so it shows only what
 * GetATLinkInfo has already collected. The ItemChecked handler keeps at most one row checked, and
 * the OK handler copies that row's serial into m_DeviceSerils before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// ATLINK 列表
    /// </summary>
    public partial class ATLinkList : Form
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ATLinkList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 所选的ATLINK串号
        /// </summary>
        public string m_DeviceSerils = string.Empty;

        /// <summary>
        /// 所有的ATLINK信息列表
        /// </summary>
        List<AT_Link_Info> ATLinkInfoList = new List<AT_Link_Info>();

        /// <summary>
        /// ATLINK结构体
        /// </summary>
        public struct AT_Link_Info
        {
            /// <summary>
            /// 设备串号
            /// </summary>
            public string serial;
            /// <summary>
            /// 固件版本
            /// </summary>
            public string version;

            /// <summary>
            /// 硬件版本
            /// </summary>
            public string hwversion;

            /// <summary>
            /// 传输方式
            /// </summary>
            public string trantype;
        };  

        /// <summary>
        /// 获取ATLINK列表
        /// </summary>
        public void GetATLinkInfo()
        {
            string deviceserial = string.Empty;
            // One slot per device index; each slot starts null and characters are appended with
            // +=, which treats null as an empty string.
            string[] alldevserial = new string[99];
            // Each call shuts the library down before initialising it again.
            ATLINKLIB.ATLINK_Exit();
            byte deviceCount = 99;
            DeviceNameInfo deviceInfo = new DeviceNameInfo();

            byte ReturnCode = ATLINKLIB.ATLINK_Init();
            // Both deviceCount and deviceInfo are out parameters filled by the library, so the 99
            // assigned above is overwritten.
            ATLINKLIB.ATLINK_GetATLinkDeviceList(out deviceCount, out deviceInfo);
            // When fewer than two devices are reported, the method returns without adding any
            // entry and ATLinkInfoList stays as it was.
            if (deviceCount < 2)
                return;
            for (int i = 0; i < deviceCount; i++)
            {
                AT_Link_Info temp_ATLinkInfo = new AT_Link_Info();
                IntPtr deviceId = (IntPtr)(-1);

                // deviceInfo.deviceInfo is read as consecutive 99-byte slots, one per device, and
                // slot i starts at i*99, so device 2 begins at byte 198. A serial ends at the
                // first NUL byte or after 99 bytes.
                for (int j = 0; j < 99; j++)
                {
                    if (deviceInfo.deviceInfo[i * 99 + j] == (byte)'\0')
                    {
                        break;
                    }
                    else
                    {
                        alldevserial[i] += ((char)(deviceInfo.deviceInfo[i * 99 + j])).ToString();
                    }
                }
                temp_ATLinkInfo.serial = alldevserial[i];

                // ATLINK_Open takes the serial as a char array and returns -1 when it cannot open
                // the device. That device is then skipped and the loop moves on to the next one.
                deviceId = ATLINKLIB.ATLINK_Open(temp_ATLinkInfo.serial.ToArray());
                if (deviceId == (IntPtr)(-1))
                {
                    continue;
                }

                // bufVer receives four bytes: the first three form the firmware version and the
                // fourth selects the hardware name below.
                byte[] bufVer = new byte[4];
                ReturnCode = ATLINKLIB.ATLINK_GetVersion(deviceId, 4, bufVer);
                // A failed version read ends the whole scan, so devices after this one are not
                // listed; entries already added stay in the list.
                if (ReturnCode != 0)
                {
                    return;
                }

                string HWVerstr = string.Empty;
                ATLinkHWVerison HW_Verison = (ATLinkHWVerison)(bufVer[3]);
                // Several codes map to the same display name, for example 0, 5 and 9 all give
                // "AT-Link-EZ". Any code not handled here ends the scan in the same way as a
                // failed version read.
                if (bufVer[3] == 0)
                    HWVerstr = "AT-Link-EZ";
                else if (bufVer[3] == 1)
                    HWVerstr = "AT-Link";
                else if (bufVer[3] == 2)
                    HWVerstr = "AT-Link-V";
                else if (bufVer[3] == 3)
                    HWVerstr = "AT-Link-Pro";
                else if (bufVer[3] == 4)
                    HWVerstr = "AT-Link-Pro";
                else if (bufVer[3] == 5)
                    HWVerstr = "AT-Link-EZ";
                else if (bufVer[3] == 6)
                    HWVerstr = "AT-Link";
                else if (bufVer[3] == 7)
                    HWVerstr = "AT-Link ISO";
                else if (bufVer[3] == 8)
                    HWVerstr = "AT-Link";
                else if (bufVer[3] == 9)
                    HWVerstr = "AT-Link-EZ";
                else if (bufVer[3] == (int)ATLinkHWVerison.HW_VERSION_PLUS)
                    HWVerstr = "AT-Link Plus";
                else if (bufVer[3] == (int)ATLinkHWVerison.HW_VERSION_EZ_BLE)
                    HWVerstr = "AT-Link-EZ BLE";
                else if (bufVer[3] == (int)ATLinkHWVerison.HW_VERSION_EZ_BLE_E)
                    HWVerstr = "AT-Link-EZ BLE";
                else if (bufVer[3] == (int)ATLinkHWVerison.HW_VERSION_SLT_WB415_V10)
                    HWVerstr = "ATSLT_WB415";
                else if (bufVer[3] == (int)ATLinkHWVerison.HW_VERSION_SLT_WB415_V11)
                    HWVerstr = "ATSLT_WB415";
                else if (bufVer[3] == (int)ATLinkHWVerison.HW_VERSION_ISO_PLUS_V10)
                    HWVerstr = "AT-Link ISO Plus";
                else
                    return;

                temp_ATLinkInfo.hwversion = HWVerstr;

                byte transType = 0;
                string transtypestr = "";
                // Transport code 0 is shown as "(HID)" and 1 as "(WinUSB)"; any other value leaves
                // the suffix empty.
                ATLINKLIB.ATLINK_GetTransType(deviceId, out transType);
                if (transType == 0)
                    transtypestr = "(HID)";
                else if (transType == 1)
                    transtypestr = "(WinUSB)";

                temp_ATLinkInfo.trantype = transtypestr;

                // For bufVer {2, 1, 5, x} this gives "V2.1.5".
                temp_ATLinkInfo.version = "V" + bufVer[0].ToString("") + "." + bufVer[1].ToString("") + "." + bufVer[2].ToString("");

                ATLinkInfoList.Add(temp_ATLinkInfo);

                // The device is closed only after its entry has been added.
                ATLINKLIB.ATLINK_Close(deviceId);
            }
        }
        /// <summary>
        /// 添加列表项
        /// </summary>
        public void AddItems()
        {
            // Columns take 10%, 45% and 44% of the list width, so a 500-pixel list gives widths of
            // 50, 225 and 220.
            listView_ATLinkList.Columns[0].Width = (int)(listView_ATLinkList.Width * (1.0 / 100.0) * 10);
            listView_ATLinkList.Columns[1].Width = (int)(listView_ATLinkList.Width * (1.0 / 100.0) * 45);
            listView_ATLinkList.Columns[2].Width = (int)(listView_ATLinkList.Width * (1.0 / 100.0) * 44);

            for (int i = 0; i < ATLinkInfoList.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                // Lets each sub-item keep its own font and colours instead of copying the item's
                // style.
                item.UseItemStyleForSubItems = false;
                // A new item already has sub-item 0, so the serial becomes sub-item 1, which
                // button_OK_Click reads back. The combined text, for example "AT-Link
                // V2.1.5(HID)", becomes sub-item 2.
                item.SubItems.Add(ATLinkInfoList[i].serial);
                item.SubItems.Add(ATLinkInfoList[i].hwversion + " " + ATLinkInfoList[i].version + ATLinkInfoList[i].trantype);
                item.SubItems[0].Text = (i + 1).ToString();
                listView_ATLinkList.Items.Add(item);
            }

            // The first row starts checked, so pressing OK returns a serial even if the user
            // changes nothing.
            if (listView_ATLinkList.Items.Count > 0)
                listView_ATLinkList.Items[0].Checked = true;
            listView_ATLinkList.EndUpdate();      //结束数据处理，UI界面一次性绘制
        }
        /// <summary>
        /// 确认按钮
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            // m_DeviceSerils is cleared first, so with no checked row the dialog still closes with
            // OK but returns an empty serial.
            m_DeviceSerils = string.Empty;
            foreach (ListViewItem item in listView_ATLinkList.CheckedItems)
            {
                m_DeviceSerils = item.SubItems[1].Text;
                break;
            }
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// ListView复选框处理
        /// </summary>
        private void listView_ATLinkList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Checking a row unchecks every other checked row, so at most one stays checked. Each
            // uncheck raises this event again with Checked false, which does nothing.
            if (e.Item.Checked)
            {
                foreach (ListViewItem item in listView_ATLinkList.CheckedItems)
                {
                    if (e.Item != item)
                        item.Checked = false;
                }
            }
        }

        #region 窗体布局
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 窗体布局变量
        /// </summary>
        private ListView listView_ATLinkList;
        /// <summary>
        /// Becomes Columns[0], which AddItems fills with 1-based row numbers.
        /// </summary>
        private ColumnHeader columnHeader1;
        /// <summary>
        /// 硬件类型
        /// </summary>
        public ColumnHeader columnHeader2;
        private Button button_Cancel;
        private Button button_OK;
        private Label label_tips;
        /// <summary>
        /// 固件版本
        /// </summary>
        public ColumnHeader columnHeader3;

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, and only when one was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 窗体布局
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ATLinkList));
            this.listView_ATLinkList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.label_tips = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.listView_ATLinkList.CheckBoxes = true;
            this.listView_ATLinkList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            resources.ApplyResources(this.listView_ATLinkList, "listView_ATLinkList");
            this.listView_ATLinkList.GridLines = true;
            this.listView_ATLinkList.MultiSelect = false;
            this.listView_ATLinkList.Name = "listView_ATLinkList";
            this.listView_ATLinkList.UseCompatibleStateImageBehavior = false;
            this.listView_ATLinkList.View = System.Windows.Forms.View.Details;
            this.listView_ATLinkList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ATLinkList_ItemChecked);
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.Name = "button_OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            resources.ApplyResources(this.label_tips, "label_tips");
            this.label_tips.Name = "label_tips";
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label_tips);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.listView_ATLinkList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "ATLinkList";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
