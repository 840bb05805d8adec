/*
 * Edits the bank-3 settings kept in ShareParameter: the enable flag, the detected flash type and
 * size, a hex address and a remap choice. The constructor first copies ShareParameter into the
 * controls, then sets which controls are enabled from the checkbox, then applies device-specific
 * remap rules. After that, each handler writes user changes back to ShareParameter. The detect
 * button opens SPIMAutoDetect, which reports back through ShowSPIMTypeEvent; that stores the type
 * and size, passes an erase wait time to the main form and saves the size to the XML config.
 * Closing the form raises ShowSPIMEnableEvent for its subscribers.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Xml;
using System.IO;


namespace MivoNia
{
    public partial class SPIMConfigForm : Form
    {
        private CLinkInterface m_LinkInterface;
        private MainFunctionForm m_mainForm;

        public delegate void ShowSPIMEnableDelegate();
        public event ShowSPIMEnableDelegate ShowSPIMEnableEvent;

        /// <summary>
        /// Order matters: Bank3Remap_Option reads radioButton_Remap1.Checked, so InitCtrlValue must
        /// set the radio buttons from ShareParameter before it runs.
        /// </summary>
        public SPIMConfigForm(MainFunctionForm mainForm, CLinkInterface LinkInterface)
        {
            InitializeComponent();
            m_mainForm = mainForm;
            m_LinkInterface = LinkInterface;

            InitCtrlValue();
            checkBox_ENBank3_Opration();
            Bank3Remap_Option();
        
        }

        /// <summary>
        /// Setting Text and Checked here raises the TextChanged and CheckedChanged handlers, so
        /// loading can clamp the stored address, show its warning box, and rewrite
        /// ShareParameter.Bank3Remap.
        /// </summary>
        public void InitCtrlValue()
        {
          
            textBox_SPIMType.Text = ShareParameter.Bank3TypeName;
            textBox_Bank3Size.Text = ShareParameter.Bank3Size;

            // The size comes first: the address box's TextChanged checks the address against it.
            textBox_SPIMFLASHDA.Text = ShareParameter.Bank3FLASHDA;

            // Any nonzero Bank3Remap selects Remap1.
            if (ShareParameter.Bank3Remap == 0)
            {
                this.radioButton_Remap0.Checked = true;
                this.radioButton_Remap1.Checked = false;
            }
            else
            {
                this.radioButton_Remap0.Checked = false;
                this.radioButton_Remap1.Checked = true;
            }
        }

        /// <summary>
        /// On the AT32F403/435/437 serials, and on the three listed AT32F413 parts, the radio
        /// buttons are hidden and remap is forced to 0. On every other device the radios are shown
        /// and ShareParameter takes the current radio choice.
        /// </summary>
        public void Bank3Remap_Option()
        {
            switch (ShareParameter.AT32DeviceSerial)
            {

                case MCUSERIALS.AT32F403_1:
                case MCUSERIALS.AT32F403_2:
                case MCUSERIALS.AT32F435:
                case MCUSERIALS.AT32F437:
                    this.radioButton_Remap0.Visible = false;
                    this.radioButton_Remap1.Visible = false;
                    ShareParameter.Bank3Remap = 0;
                    break;
                case MCUSERIALS.AT32F413:
                    if ((ShareParameter.AT32Device == "AT32F413KCU7-4") || (ShareParameter.AT32Device == "AT32F413KBU7-4") || (ShareParameter.AT32Device == "AT32F413TBU7"))
                    {
                        this.radioButton_Remap0.Checked = true;
                        this.radioButton_Remap0.Visible = false;
                        this.radioButton_Remap1.Visible = false;
                        ShareParameter.Bank3Remap = 0;
                    }
                    else
                    {
                        this.radioButton_Remap0.Visible = true;
                        this.radioButton_Remap1.Visible = true;
                        if (radioButton_Remap1.Checked)
                            ShareParameter.Bank3Remap = 1;
                        else
                            ShareParameter.Bank3Remap = 0;
                    }

                    break;

                default:
                    this.radioButton_Remap0.Visible = true;
                    this.radioButton_Remap1.Visible = true;
                    if (radioButton_Remap1.Checked)
                        ShareParameter.Bank3Remap = 1;
                    else
                        ShareParameter.Bank3Remap = 0;
                   
                    break;
            }


            // Re-syncs the radios with the possibly forced value. For example, a stored remap of 1
            // on an AT32F435 becomes 0, and Remap0 ends up checked even though it is hidden.
            if (ShareParameter.Bank3Remap == 0)
            {
                this.radioButton_Remap0.Checked = true;
                this.radioButton_Remap1.Checked = false;
            }
            else
            {
                this.radioButton_Remap0.Checked = false;
                this.radioButton_Remap1.Checked = true;
            }



        }

        /// <summary>
        /// Shows or hides every bank-3 control as one group; btn_OK and label_BLE_Status are left
        /// alone.
        /// </summary>
        private void SPIMParamVisibleControl(bool flag)
        {

            this.checkBox_ENBank3.Visible = flag;
            this.label2.Visible = flag;
            this.label1.Visible = flag;

            this.textBox_SPIMFLASHDA.Visible = flag;
            this.label8.Visible = flag;
            this.textBox_SPIMType.Visible = flag;
            this.textBox_Bank3Size.Visible = flag;
            this.button_SPIMChoose.Visible = flag;

            this.radioButton_Remap0.Visible = flag;
            this.radioButton_Remap1.Visible = flag;
        }

        /// <summary>
        /// Close raises FormClosing, whose handler invokes ShowSPIMEnableEvent again, so
        /// subscribers receive it twice when OK is pressed.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            ShowSPIMEnableEvent();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void button_SPIMChoose_Click(object sender, EventArgs e)
        {
            // Detection needs a connected device; otherwise only a warning is shown.
            if (ShareParameter.m_ConnectFlag == DeviceConnectStatus.DISCONNECTED)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("DisConnect_Info"),
                CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // Each click creates a new modeless detection window, so this form stays usable;
                // its result returns through ShowSPIMTypeEvent below. SetDefaultChecked is called
                // after Show.
                SPIMAutoDetect SPIMAutoDete = new SPIMAutoDetect(m_LinkInterface);
                SPIMAutoDete.ShowSPIMTypeEvent += ShowSPIMTypeEvent;
                SPIMAutoDete.Show();
                SPIMAutoDete.SetDefaultChecked();
            }

        }

        /// <summary>
        /// Only Remap0 has this handler wired. Checking Remap1 unchecks Remap0 in the same
        /// container, so this one handler sees both changes. If neither button is checked, remap
        /// falls back to 0.
        /// </summary>
        private void radioButton_Remap0_CheckedChanged(object sender, EventArgs e)
        {
            // bank3 remap0
            if (radioButton_Remap0.Checked)
                ShareParameter.Bank3Remap = 0;
            else if (radioButton_Remap1.Checked)
                ShareParameter.Bank3Remap = 1;
            else
                ShareParameter.Bank3Remap = 0;
        }

        /// <summary>
        /// Only typeValue 1 or 2 is accepted. Any other value, such as 0, unchecks the enable box,
        /// clears the type and stored size, disables the controls, and so sets Bank3En to "false".
        /// Setting Checked from code raises no MouseClick, which is why the enable logic is
        /// repeated here.
        /// </summary>
        public void ShowSPIMTypeEvent(string typeName, int typeValue, string size)
        {

            if ((typeValue < 1) || (typeValue > 2))
            {
                this.checkBox_ENBank3.Checked = false;
                this.textBox_SPIMType.Text = String.Empty;
                ShareParameter.Bank3TypeName = String.Empty;
                ShareParameter.Bank3Type = 0;
                ShareParameter.Bank3Size = String.Empty;
            
                checkBox_ENBank3_Opration();
                if(checkBox_ENBank3.Checked)
                    ShareParameter.Bank3En = "true";
                else
                    ShareParameter.Bank3En = "false";
            }
            else
            {
                this.textBox_SPIMType.Text = typeName;
                this.textBox_Bank3Size.Text = size;

                ShareParameter.Bank3TypeName = typeName;
                ShareParameter.Bank3Type = typeValue;
                ShareParameter.Bank3Size = size;
                // Also refreshes the main form's erase wait time and the size saved in the config
                // file.
                Bank3Size_updata(size);
            }
        }

        /// <summary>
        /// Enabled state of all bank-3 controls follows the checkbox; the checkbox itself always
        /// stays enabled.
        /// </summary>
        public void checkBox_ENBank3_Opration()
        {
            if (this.checkBox_ENBank3.Checked)
            {
                this.textBox_Bank3Size.Enabled = true;
                this.label8.Enabled = true;
                this.textBox_SPIMType.Enabled = true;
                this.button_SPIMChoose.Enabled = true;
                this.radioButton_Remap0.Enabled = true;
                this.radioButton_Remap1.Enabled = true;
                this.label1.Enabled = true;
                this.label2.Enabled = true;
                this.textBox_SPIMFLASHDA.Enabled = true;
            }
            else
            {
                this.textBox_Bank3Size.Enabled = false;
                this.label8.Enabled = false;
                this.textBox_SPIMType.Enabled = false;
                this.button_SPIMChoose.Enabled = false;
                this.radioButton_Remap0.Enabled = false;
                this.radioButton_Remap1.Enabled = false;
                this.label1.Enabled = false;
                this.label2.Enabled = false;
                this.textBox_SPIMFLASHDA.Enabled = false;
            }
        }


        /// <summary>
        /// Maps the size string to an erase wait time; for example, "4MB" gives 25. Unknown strings
        /// get 70, the same as "16MB".
        /// </summary>
        public void Bank3Size_updata(String size)
        {
            int eraseBank3WaitTime = 0;
            switch (size)
            {
                case "1MB":
                    eraseBank3WaitTime = 10;
                    break;

                case "2MB":
                    eraseBank3WaitTime = 15;
                    break;

                case "4MB":
                    eraseBank3WaitTime = 25;
                    break;

                case "8MB":
                    eraseBank3WaitTime = 35;
                    break;

                case "16MB":
                    eraseBank3WaitTime = 70;
                    break;

                default:
                    eraseBank3WaitTime = 70;
                    break;
            }

            m_mainForm.setEraseBank3WaitTime(eraseBank3WaitTime);

            ShareParameter.Bank3Size = size;
            // With no config file, the size is still updated in memory and on the main form, but
            // nothing is saved.
            if (!File.Exists(ShareParameter.ConfigFilePath))
                return;
            XmlDocument xmlDocConfig = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);

            //Save the configurations that selected on GUI
            OperateXML.SetXMLNodeInnerText(xmlDocConfig, "Configuration/Bank3Size", ShareParameter.Bank3Size.ToString());
            OperateXML.SaveXMLDoc(xmlDocConfig, ShareParameter.ConfigFilePath);

        }

        /// <summary>
        /// By the time MouseClick fires, Checked already holds the new state, so Bank3En records
        /// the value the user just clicked.
        /// </summary>
        private void checkBox_ENBank3_MouseClick(object sender, MouseEventArgs e)
        {
            checkBox_ENBank3_Opration();
            if (checkBox_ENBank3.Checked)
                ShareParameter.Bank3En = "true";
            else
                ShareParameter.Bank3En = "false";
        }


        /// <summary>
        /// An empty box is replaced with "0", which raises this handler again with that text. The
        /// address is parsed as hex and compared with the flash size in bytes. With "2MB", entering
        /// "300000" exceeds 0x200000, so a warning is shown and the text becomes "200000". That
        /// re-entry passes, because an address equal to the size is allowed. With no size set, the
        /// limit is 0, so any nonzero address is clamped to "0".
        /// </summary>
        private void textBox_SPIMFLASHDA_TextChanged(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(this.textBox_SPIMFLASHDA.Text))
                this.textBox_SPIMFLASHDA.Text = "0";

            ShareParameter.Bank3FLASHDA = this.textBox_SPIMFLASHDA.Text;


            UInt32 bank3FlashValue = ShareParameter.StringToUInt32(ShareParameter.Bank3FLASHDA,16);
            if (bank3FlashValue > GetExtFlashSize())
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Bank3_FLASHDA_Error_Info"),
                CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bank3FlashValue = GetExtFlashSize();
                textBox_SPIMFLASHDA.Text = bank3FlashValue.ToString("X");
                ShareParameter.Bank3FLASHDA =  bank3FlashValue.ToString("X");
            }
          
                
        }

        /// <summary>
        /// Parses the decimal digits before "MB" and scales them to bytes; "16MB" gives 16777216. A
        /// non-empty size must contain "MB", because IndexOf returns -1 otherwise and Substring
        /// rejects a negative length.
        /// </summary>
        private UInt32 GetExtFlashSize()
        {
            if (String.IsNullOrEmpty(this.textBox_Bank3Size.Text))
                return 0;
            else
            {
                UInt32 size = ShareParameter.StringToUInt32(this.textBox_Bank3Size.Text.Substring(0, this.textBox_Bank3Size.Text.IndexOf("MB")),10);
                size *= 1024*1024;
                return size;
            }
        }
    

        /// <summary>
        /// Raised on every close, including a close through OK or the window's close box.
        /// </summary>
        private void SPIMConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ShowSPIMEnableEvent();
        }
    }
}
