/*
 * Runs a Windows Forms debug window that reads and edits registers and flash on a device reached
 * through CLinkInterface. Registers 0, 1 and 4 are decoded bit by bit into radio-button groups,
 * and clicks on the register 1 and register 4 groups are encoded back into a byte, written, and
 * verified. The form keeps a cached copy of each of those three bytes plus the selected flash
 * space in m_space; every decode or verified write updates them, and any failure redraws the panel
 * from the cache. Free-form hex boxes allow raw register access, 32-bit flash word read and write,
 * and chip, sector and block erase. Every click handler checks ShareParameter.m_ConnectFlag before
 * it touches the link.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MivoNia
{
    public class BLEDebugForm : Form
    {
        
        /// <summary>
        /// Link used for every register, flash, CRC and erase call. When it is null, InitDebugParam
        /// returns early; the click handlers call it without a null check.
        /// </summary>
        private CLinkInterface m_LinkInterface;
        /// <summary>
        /// Last value of register 0 confirmed by a read or a verified write.
        /// ControlRegister_00_Click redraws the status panel from it.
        /// </summary>
        byte ControlRegister_00_Value;
        /// <summary>
        /// Last confirmed value of register 1. ControlRegister_01_Click restores the space and mode
        /// buttons from it when a write or its read-back fails.
        /// </summary>
        byte ControlRegister_01_Value;
        /// <summary>
        /// Last confirmed value of register 4. ControlRegister_04_Click restores the control
        /// buttons from it when a write or its read-back fails.
        /// </summary>
        byte ControlRegister_04_Value;

        /// <summary>
        /// Flash space decoded from register 1: 0 is main, and 1 and 2 are the other two spaces.
        /// Flash handlers use it to decide how to turn the typed address into the address they
        /// send; chip erase re-selects it.
        /// </summary>
        int m_space;

        #region Control
        private GroupBox groupBox_WorkSpace;      
        private RadioButton radioButton_MainSpace;
        private RadioButton radioButton_RDNSpace;
        private RadioButton radioButton_NVRSpace;
        private GroupBox groupBox_WorkMode;
        private RadioButton radioButton_MbistMode;
        private RadioButton radioButton_NormalMode;
        private GroupBox groupBox_Contrl;
        private Label label_Retry_En;
        private RadioButton radioButton_Retry_En_Dis;
        private RadioButton radioButton_Retry_En_En;
        private Label label_Ex_Prepgm;
        private RadioButton radioButton_Ex_Prepgm_Dis;
        private RadioButton radioButton_Ex_Prepgm_En;
        private Label label_Ex_Vread1;
        private RadioButton radioButton_Ex_Vread1_Dis;
        private RadioButton radioButton_Ex_Vread1_En;
        private Label label_Ex_Vread0;
        private RadioButton radioButton_Ex_Vread0_Dis;
        private RadioButton radioButton_Ex_Vread0_En;
        private GroupBox groupBox_FlashStatu;
        private Button button_CRC_Check;
        private Label label_Check_Statu;
        private RadioButton radioButton_CRC_NoRdy;
        private RadioButton radioButton_CRC_Done;
        private Label label_CRC_Pass;
        private RadioButton radioButton_CRC_Fail;
        private RadioButton radioButton_CRC_Pass;
        private GroupBox groupBox_Ram_Statu;
        private Label label_Ram_Check_DO;
        private RadioButton radioButton_Ram_Check_NoRdy;
        private RadioButton radioButton_Ram_Check_Done;
        private Label label_Ram_Check_OK;
        private RadioButton radioButton_Ram_Check_OK_0;
        private RadioButton radioButton_Ram_Check_OK_1;
        private Label label_Ram_Check_Fail;
        private RadioButton radioButton_Ram_Check_Fail_0;
        private RadioButton radioButton_Ram_Check_Fail_1;
        #endregion
        #region Register Control
        private GroupBox groupBox_Reg_Control;
        private Button button_Reg_Write;
        private Button button_Reg_Read;
        private TextBox textBox_RegValue;
        private TextBox textBox_RegAddr;
        private Label label_Reg_Value;
        private Label label_Reg_Addr;
        #endregion
        #region Flash Control
        private GroupBox groupBox_Flash_Control;
        private TextBox textBox_FlashValue;
        private TextBox textBox_FlashAddr;
        private Label label_Flash_Value;
        private Label label_Flash_Addr;
        private Button button_Flash_Read;
        private Button button_Chip_Erase;
        private Button button_Flash_Write;
        private Button button_Block_Erase;
        private Button button_Sector_Erase;
        #endregion
        private GroupBox groupBox_All_Register;
        private Button button_Register_Refresh;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel9;
        private Panel panel8;
        private Panel panel7;
        private Panel panel6;
        private Panel panel4;
        private Panel panel5;
        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first, because InitDebugParam writes Checked on the radio
        /// buttons it creates. The form is shrunk to the primary screen's working area when it is
        /// larger. Then the caches are zeroed and the three registers are read from the device
        /// before the form is shown.
        /// </summary>
        public BLEDebugForm(CLinkInterface LinkInterface)
        {                   
            InitializeComponent();
            int subHeight = 0;
            int subWidth = 0;
            int prihei = Screen.PrimaryScreen.WorkingArea.Height;
            int priwid = Screen.PrimaryScreen.WorkingArea.Width;
            if (this.Height > prihei)
            {
                this.Height = prihei;
                subHeight = 0;
            }
            if (this.Width > priwid)
            {
                this.Width = priwid;
                subWidth = 0;
            }
            this.Width += subWidth;
            this.Height += subHeight;
            m_LinkInterface = LinkInterface;
            ControlRegister_00_Value = 0;
            ControlRegister_01_Value = 0;
            ControlRegister_04_Value = 0;
            this.InitDebugParam();
        }
        
        /// <summary>
        /// Reads register 4, then 1, then 0. Each value is decoded into its panel, and the cache is
        /// updated only after that read succeeds. The first nonzero return code shows an error box
        /// and stops, so registers later in the order keep their old cached values and panels.
        /// Returns true only when all three reads succeed. It does not check the connection flag;
        /// callers that need that check do it before calling.
        /// </summary>
        private bool InitDebugParam()
        {
            if (m_LinkInterface == null) return false;     
            byte address = 4;
            byte regValue = 0;
            byte RtCode = m_LinkInterface.ATLINK_BLE_ReadRegister(address, out regValue);
            if (RtCode != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            this.InitRegister_04_Param(regValue);
            ControlRegister_04_Value = regValue;
            address = 1;
            regValue = 0;
            RtCode = m_LinkInterface.ATLINK_BLE_ReadRegister(address, out regValue);
            if (RtCode != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            this.InitRegister_01_Param(regValue);
            ControlRegister_01_Value = regValue;
            address = 0;
            regValue = 0;
            RtCode = m_LinkInterface.ATLINK_BLE_ReadRegister(address, out regValue);
            if (RtCode != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            this.InitRegister_00_Param(regValue);
            ControlRegister_00_Value = regValue;
            return true;
        }

        /// <summary>
        /// Decodes register 0 into five status button pairs: bit 0 is RAM check done, bit 1 RAM OK,
        /// bit 2 RAM fail, bit 4 CRC done, bit 5 CRC pass. Bits 3, 6 and 7 are ignored. Example:
        /// 0x33 = 0011 0011 sets Done, OK_1, Fail_0, CRC Done and CRC Pass. Setting Checked in code
        /// raises CheckedChanged, not Click, so decoding never fires the click handlers that write
        /// to the device.
        /// </summary>
        private void InitRegister_00_Param(byte value)
        {                        
            byte rambusy = 0;
            byte ramOK = 0;
            byte ramFail = 0;
            byte crcbusy = 0;
            byte crcOK = 0;
            rambusy = (byte)(value & 0x01);
            ramOK = (byte)((value >> 1) & 0x01);
            ramFail = (byte)((value >> 2) & 0x01);
            crcbusy = (byte)((value >> 4) & 0x01);
            crcOK = (byte)((value >> 5) & 0x01);
            if (rambusy == 1) radioButton_Ram_Check_Done.Checked = true;
            else radioButton_Ram_Check_NoRdy.Checked = true;
            if (ramOK == 1) radioButton_Ram_Check_OK_1.Checked = true;
            else radioButton_Ram_Check_OK_0.Checked = true;
            if (ramFail == 1) radioButton_Ram_Check_Fail_1.Checked = true;
            else radioButton_Ram_Check_Fail_0.Checked = true;
            if (crcbusy == 1) radioButton_CRC_Done.Checked = true;
            else radioButton_CRC_NoRdy.Checked = true;
            if (crcOK == 1) radioButton_CRC_Pass.Checked = true;
            else radioButton_CRC_Fail.Checked = true;
        }
        /// <summary>
        /// Decodes register 1, where bits 4–5 are the space code and bits 6–7 the work mode.
        /// Example: 0xD0 = 1101 0000 gives space (0xD0 &gt;&gt; 4) &amp; 3 = 1 (the NVR button,
        /// m_space 1) and mode (0xD0 &gt;&gt; 6) &amp; 3 = 3 (the Mbist button). A space code of 0
        /// or 3 falls through to the main space with m_space 0. Bits 0–3 are not decoded.
        /// </summary>
        private void InitRegister_01_Param(byte value)
        {
            byte spaceCode = 0;
            byte workMode = 0;
            spaceCode = (byte)((value >> 4) & 0x3);
            workMode = (byte)((value >> 6) & 0x3); 
            if (spaceCode == 1)
            {
                radioButton_NVRSpace.Checked = true;
                m_space = 1;
            }
            else if (spaceCode == 2)
            {
                radioButton_RDNSpace.Checked = true;
                m_space = 2;
            }
            else
            {
                radioButton_MainSpace.Checked = true;
                m_space = 0;
            }
                       
            // Only modes 0 and 3 have buttons. A mode of 1 or 2 leaves whichever mode button was
            // checked before.
            if (workMode == 0) radioButton_NormalMode.Checked = true;
            else if (workMode == 3) radioButton_MbistMode.Checked = true;
        }
        /// <summary>
        /// Decodes register 4: bit 0 is the Ex_Vread0 enable, bit 1 Ex_Vread1, bit 2 Ex_Prepgm, bit
        /// 4 Retry_En. Example: 0x15 = 0001 0101 enables Vread0, Prepgm and Retry and disables
        /// Vread1. Bits 3 and 5–7 are ignored.
        /// </summary>
        private void InitRegister_04_Param(byte value)
        {
            byte exVrd0En = 0;
            byte exVrd1En = 0;
            byte exPreEn = 0;
            byte retryRerasOn = 0;
            exVrd0En = (byte)(value & 0x01);
            exVrd1En = (byte)((value >> 1) & 0x01);
            exPreEn = (byte)((value >> 2) & 0x01);
            retryRerasOn = (byte)((value >> 4) & 0x01);
            if (exVrd0En == 1) radioButton_Ex_Vread0_En.Checked = true;
            else radioButton_Ex_Vread0_Dis.Checked = true;
            if (exVrd1En == 1) radioButton_Ex_Vread1_En.Checked = true;
            else radioButton_Ex_Vread1_Dis.Checked = true;
            if (exPreEn == 1) radioButton_Ex_Prepgm_En.Checked = true;
            else radioButton_Ex_Prepgm_Dis.Checked = true;
            if (retryRerasOn == 1) radioButton_Retry_En_En.Checked = true;
            else radioButton_Retry_En_Dis.Checked = true;
        }

        /// <summary>
        /// Reloads registers 4, 1 and 0 from the device. Any m_ConnectFlag value below 3 is treated
        /// as disconnected, and the handlers below use the same test.
        /// </summary>
        private void button_Register_Refresh_Click(object sender, EventArgs e)
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else this.InitDebugParam();
        }
        /// <summary>
        /// Handles a click on any space or mode button. It builds the new register 1 value from the
        /// current buttons, writes it, reads it back and compares. The cache and m_space change
        /// only when the read-back equals the written byte. A write error, read error or mismatch
        /// redraws the buttons from ControlRegister_01_Value, which undoes the click the user just
        /// made.
        /// </summary>
        private void ControlRegister_01_Click(object sender, EventArgs e)
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                byte spaceCode = 0;
                byte workMode = 0;
                // If no space button is checked, spaceCode stays 0 (main); if no mode button is
                // checked, workMode stays 0 (normal).
                if (radioButton_NVRSpace.Checked) spaceCode = 1;
                else if (radioButton_RDNSpace.Checked) spaceCode = 2;
                else if (radioButton_MainSpace.Checked) spaceCode = 0;
                if (radioButton_NormalMode.Checked) workMode = 0;
                else if(radioButton_MbistMode.Checked) workMode = 3;

                byte address = 1;
                byte regvalue = 0;
                byte Rtvalue = 0;
                // Bits 0–3 are always written as zero here, whatever the device held there.
                // Example: NVR and Mbist give (1 << 4) + (3 << 6) = 16 + 192 = 0xD0.
                regvalue = (byte)((spaceCode << 4) + (workMode << 6));
               
                byte RtCode = m_LinkInterface.ATLINK_BLE_WriteRegister(address, regvalue);
                if (RtCode != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.InitRegister_01_Param(ControlRegister_01_Value);
                    return;
                }
                else
                {
                    RtCode = m_LinkInterface.ATLINK_BLE_ReadRegister(address, out Rtvalue);
                    if (RtCode != 0)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.InitRegister_01_Param(ControlRegister_01_Value);
                        return;
                    }
                    else if (Rtvalue != regvalue)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.InitRegister_01_Param(ControlRegister_01_Value);
                        return;
                    }
                }
                // Redrawing from the confirmed value also updates m_space, so later flash
                // operations use the new space.
                ControlRegister_01_Value = regvalue;
                this.InitRegister_01_Param(ControlRegister_01_Value);
            }

        }

        /// <summary>
        /// Handles a click on any control button. It encodes the four enable flags into register 4,
        /// then follows the same write, read back, compare and roll back sequence as
        /// ControlRegister_01_Click.
        /// </summary>
        private void ControlRegister_04_Click(object sender, EventArgs e)
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                byte exVrd0En = 0;
                byte exVrd1En = 0;
                byte exPreEn = 0;
                byte retryRerasOn = 0;
                if (radioButton_Ex_Vread0_En.Checked) exVrd0En = 1;
                else exVrd0En = 0;
                if (radioButton_Ex_Vread1_En.Checked) exVrd1En = 1;
                else exVrd1En = 0;
                if (radioButton_Ex_Prepgm_En.Checked) exPreEn = 1;
                else exPreEn = 0;
                if (radioButton_Retry_En_En.Checked) retryRerasOn = 1;
                else retryRerasOn = 0;

                byte address = 4;
                byte regvalue = 0;
                byte Rtvalue = 0;
                // Bits 3 and 5–7 are written as zero. Example: all four enabled gives 1 | 2 | 4 |
                // 16 = 0x17.
                regvalue = (byte)(exVrd0En | (exVrd1En << 1) | (exPreEn << 2) | (retryRerasOn << 4));  
                              
                byte RtCode = m_LinkInterface.ATLINK_BLE_WriteRegister(address, regvalue);
                if (RtCode != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.InitRegister_04_Param(ControlRegister_04_Value);
                    return;
                }
                else
                {
                    RtCode = m_LinkInterface.ATLINK_BLE_ReadRegister(address, out Rtvalue);
                    if (RtCode != 0)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.InitRegister_04_Param(ControlRegister_04_Value);
                        return;
                    }
                    else if(Rtvalue!=regvalue)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.InitRegister_04_Param(ControlRegister_04_Value);
                        return;
                    }
                }
                ControlRegister_04_Value = regvalue;
                this.InitRegister_04_Param(ControlRegister_04_Value);
            }
        }
        /// <summary>
        /// Starts a CRC check on the device. If that call returns 0, it reads register 0 and shows
        /// the CRC and RAM flags from it. The status shown comes from that register read, not from
        /// the value the CRC call returns. Either step failing shows an error and leaves the panel
        /// and cache unchanged.
        /// </summary>
        private void button_CRC_Check_Click(object sender, EventArgs e)
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                byte Rtvalue = 0;
                byte RtCode = m_LinkInterface.ATLINK_BLE_CheckCRC(out Rtvalue);
                if (RtCode != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    byte address = 0;
                    byte regVaule = 0;
                    RtCode = m_LinkInterface.ATLINK_BLE_ReadRegister(address, out regVaule);
                    if (RtCode != 0)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else
                    {
                        this.InitRegister_00_Param(regVaule);
                        ControlRegister_00_Value = regVaule;
                    }
                }                             
            }
        }
        /// <summary>
        /// The status buttons only display register 0. Any click on one is undone at once by
        /// redrawing from the cached value, and no device access is made.
        /// </summary>
        private void ControlRegister_00_Click(object sender, EventArgs e)
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }else this.InitRegister_00_Param(ControlRegister_00_Value);
        }
       
        /// <summary>
        /// Validation before a raw register write. Both boxes must hold hex text, but an empty box
        /// passes the test. The address and value are then parsed by the caller.
        /// </summary>
        private bool WriteRegister_ClickCheck()
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!String.IsNullOrEmpty(textBox_RegAddr.Text))
            {
                if (!ShareParameter.IsHexadecimal(textBox_RegAddr.Text))
                {
                    MessageBox.Show(label_Reg_Addr.Text +" "+ CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            if (!String.IsNullOrEmpty(textBox_RegValue.Text))
            {
                if (!ShareParameter.IsHexadecimal(textBox_RegValue.Text))
                {
                    MessageBox.Show(label_Reg_Value.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// Same as WriteRegister_ClickCheck, but only the address box is checked, because a read
        /// does not use the value box.
        /// </summary>
        private bool ReadRegister_ClickCheck()
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!String.IsNullOrEmpty(textBox_RegAddr.Text))
            {
                if (!ShareParameter.IsHexadecimal(textBox_RegAddr.Text))
                {
                    MessageBox.Show(label_Reg_Addr.Text +" "+ CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Reads any register address typed as hex. The byte cast keeps the low eight bits of the
        /// parsed number, so "104" addresses 0x04.
        /// </summary>
        private void button_Reg_Read_Click(object sender, EventArgs e)
        {
            if (!this.ReadRegister_ClickCheck()) return;
            byte address = (byte)(ShareParameter.IntParse(textBox_RegAddr.Text, System.Globalization.NumberStyles.HexNumber));
            byte regValue = 0;
            byte RtCode = m_LinkInterface.ATLINK_BLE_ReadRegister(address, out regValue);
            if (RtCode != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Addresses 0, 1 and 4 are also mirrored into their panels and caches, so a raw
                // read keeps the decoded view in step. Other addresses only update the value box.
                if (address == 0x00)
                {
                    this.InitRegister_00_Param(regValue);
                    ControlRegister_00_Value = regValue;
                }
                else if (address == 0x01)
                {
                    this.InitRegister_01_Param(regValue);
                    ControlRegister_01_Value = regValue; 
                }
                else if (address == 0x04)
                {
                    this.InitRegister_04_Param(regValue);
                    ControlRegister_04_Value = regValue;
                }                   
                // Shown as two uppercase hex digits; for example 0x0A becomes "0A".
                textBox_RegValue.Text = regValue.ToString("X2");
            }
            
        }

        /// <summary>
        /// Writes a byte to a typed register address, then reads it back. A read-back mismatch gets
        /// its own message. Only a matching read-back updates the panels, caches and the value box.
        /// Like the address, the value is cut to its low eight bits, so "1FF" writes 0xFF.
        /// </summary>
        private void button_Reg_Write_Click(object sender, EventArgs e)
        {
            if (!this.WriteRegister_ClickCheck()) return;

            byte address = (byte)(ShareParameter.IntParse(textBox_RegAddr.Text, System.Globalization.NumberStyles.HexNumber));
            byte wvalue = (byte)(ShareParameter.IntParse(textBox_RegValue.Text, System.Globalization.NumberStyles.HexNumber));
            byte RtCode = m_LinkInterface.ATLINK_BLE_WriteRegister(address, wvalue);
            if (RtCode != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                byte Rtvalue = 0;
                RtCode = m_LinkInterface.ATLINK_BLE_ReadRegister(address, out Rtvalue);
                if (RtCode != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if (Rtvalue != wvalue)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Debug_Write_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    // A raw write to register 1 through this path updates m_space as well, through
                    // InitRegister_01_Param.
                    if (address == 0x00)
                    {
                        this.InitRegister_00_Param(wvalue);
                        ControlRegister_00_Value = wvalue;
                    }
                    else if (address == 0x01)
                    {
                        this.InitRegister_01_Param(wvalue);
                        ControlRegister_01_Value = wvalue;
                    }
                    else if (address == 0x04)
                    {
                        this.InitRegister_04_Param(wvalue);
                        ControlRegister_04_Value = wvalue;
                    }                      
                    textBox_RegValue.Text = wvalue.ToString("X2");
                }
            }            
       }

        /// <summary>
        /// Rounds the typed flash address down to a multiple of 4 and writes it back to the box as
        /// eight hex digits. Example: "1003" becomes 0x1000 and is shown as "00001000". It is only
        /// called in the main space, where addresses are byte addresses of 32-bit words.
        /// </summary>
        private void FlashAddressFormat()
        {
            uint address = (uint)(ShareParameter.IntParse(textBox_FlashAddr.Text, System.Globalization.NumberStyles.HexNumber));
            if (address % 4 != 0)
            {
                address = (address / 4) * 4;
            }
            textBox_FlashAddr.Text = address.ToString("X8");
        }
        /// <summary>
        /// Validation before a flash write. The address box and value box must each be hex or
        /// empty.
        /// </summary>
        private bool WriteFlash_ClickCheck()
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!String.IsNullOrEmpty(textBox_FlashAddr.Text))
            {
                if (!ShareParameter.IsHexadecimal(textBox_FlashAddr.Text))
                {
                    MessageBox.Show(label_Flash_Addr.Text +" "+ CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            if (!String.IsNullOrEmpty(textBox_FlashValue.Text))
            {
                if (!ShareParameter.IsHexadecimal(textBox_FlashValue.Text))
                {
                    MessageBox.Show(label_Flash_Value.Text +" "+ CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Validation before a flash read. Only the address box is checked.
        /// </summary>
        private bool ReadFlash_ClickCheck()
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!String.IsNullOrEmpty(textBox_FlashAddr.Text))
            {
                if (!ShareParameter.IsHexadecimal(textBox_FlashAddr.Text))
                {
                    MessageBox.Show(label_Flash_Addr.Text + " " + CInfoStringName.GetInfoString("Input_HEX_Error_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Reads one 32-bit word (4 bytes) from flash. In the main space, the typed address is
        /// first aligned down and shown again.
        /// </summary>
        private void button_Flash_Read_Click(object sender, EventArgs e)
        {
            if (!this.ReadFlash_ClickCheck()) return;
            if (m_space == 0x00) this.FlashAddressFormat();
            uint address = (uint)(ShareParameter.IntParse(textBox_FlashAddr.Text, System.Globalization.NumberStyles.HexNumber));           
            // In spaces 1 and 2 the typed number is treated as a word index and scaled to a byte
            // address. Example: "10" reads from 0x40.
            if (m_space == 1 || m_space == 2)
            {
                address = address * 4;
            }
            byte[] readBuf = new byte[4];
            byte RtCode = m_LinkInterface.ATLINK_BLE_ReadFlash(address, (ushort)4, readBuf);
            if (RtCode != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // The buffer is shown most significant byte first. Example: bytes {0x78, 0x56,
                // 0x34, 0x12} display as "12345678".
                string Flashdata = readBuf[3].ToString("X2") + readBuf[2].ToString("X2") 
                      + readBuf[1].ToString("X2") + readBuf[0].ToString("X2");
                textBox_FlashValue.Text = Flashdata;
            }
        }

        /// <summary>
        /// Writes one 32-bit word to flash, then reads the same 4 bytes back and compares them byte
        /// by byte. The address is handled as in button_Flash_Read_Click. Success shows no message;
        /// only failures are reported.
        /// </summary>
        private void button_Flash_Write_Click(object sender, EventArgs e)
        {
            if (!this.WriteFlash_ClickCheck()) return; 
            if (m_space == 0x00) this.FlashAddressFormat();
            uint address = (uint)(ShareParameter.IntParse(textBox_FlashAddr.Text, System.Globalization.NumberStyles.HexNumber));
            uint wvalue = (uint)(ShareParameter.IntParse(textBox_FlashValue.Text, System.Globalization.NumberStyles.HexNumber));

            if (m_space == 1 || m_space == 2)
            {
                address = address * 4;
           
            }
            byte[] wrFlash = new byte[4];
            // The value is split least significant byte first, matching the order the read path
            // rebuilds. Example: 0x12345678 becomes {0x78, 0x56, 0x34, 0x12}.
            wrFlash[0] = (byte)(wvalue & 0xFF);
            wrFlash[1] = (byte)((wvalue>>8)&0xFF);
            wrFlash[2] = (byte)((wvalue >> 16) & 0xFF);
            wrFlash[3] = (byte)((wvalue>>24)&0xFF);
            byte RtCode = m_LinkInterface.ATLINK_BLE_WriteFlash(address, (ushort)4, wrFlash);
            if (RtCode != 0)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                byte[] readBuf = new byte[4];
                RtCode = m_LinkInterface.ATLINK_BLE_ReadFlash(address, (ushort)4, readBuf);
                if (RtCode != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if ((wrFlash[0] != readBuf[0]) || (wrFlash[1] != readBuf[1]) || (wrFlash[2] != readBuf[2]) || (wrFlash[3] != readBuf[3]))
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Debug_Write_Failed_Info"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }           
        }

        /// <summary>
        /// Erases all flash spaces, then selects the space held in m_space again. The success box
        /// appears only when both calls return 0. An erase error skips the re-selection.
        /// </summary>
        private void button_Chip_Erase_Click(object sender, EventArgs e)
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                byte RtCode = m_LinkInterface.ATLINK_BLE_Erase_AllSpace();
                if (RtCode != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    RtCode = m_LinkInterface.ATLINK_BLECHIP_SelectFlashSpace((byte)m_space);
                    if (RtCode != 0)
                    {
                        MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Erases at the typed address. Spaces 1 and 2 scale the address by 4 as the read and write
        /// paths do. In the main space the address is passed as typed, without the rounding
        /// FlashAddressFormat applies. The address box is not checked as hex here before it is
        /// parsed.
        /// </summary>
        private void button_Sector_Erase_Click(object sender, EventArgs e)
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                uint address = (uint)(ShareParameter.IntParse(textBox_FlashAddr.Text, System.Globalization.NumberStyles.HexNumber));
                if (m_space == 1 || m_space == 2)
                {
                    address = address * 4;
                }
                byte RtCode = m_LinkInterface.ATLINK_BLE_SectorErase(address, 0x01);
                if (RtCode != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }            
        }

        /// <summary>
        /// Same address handling as button_Sector_Erase_Click, but it calls the block erase on the
        /// link.
        /// </summary>
        private void button_Block_Erase_Click(object sender, EventArgs e)
        {
            if ((int)ShareParameter.m_ConnectFlag < 3)
            {
                MessageBox.Show(CInfoStringName.GetInfoString("Device_BLE_Disconnected_Info"), CInfoStringName.GetInfoString("Messagebox_Warning_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                uint address = (uint)(ShareParameter.IntParse(textBox_FlashAddr.Text, System.Globalization.NumberStyles.HexNumber));
                if (m_space == 1 || m_space == 2)
                {
                    address = address * 4;
                }
                byte RtCode = m_LinkInterface.ATLINK_BLE_BlockErase(address, 0x01);
                if (RtCode != 0)
                {
                    MessageBox.Show(CInfoStringName.GetInfoString("Info_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Error_Info"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else MessageBox.Show(CInfoStringName.GetInfoString("Info_UserSystemData_Operation_Succeed"), CInfoStringName.GetInfoString("Messagebox_Confirm_Info"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }        
                     
        #region Initialize
        /// <summary>
        /// Standard Form disposal: when called from Dispose(), it releases the designer container
        /// before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control and loads its text, size and position from the form's resources.
        /// Layout is suspended until all children are added. Each button pair sits in its own
        /// Panel, and RadioButtons are mutually exclusive only within their parent container, so
        /// each pair acts as a separate group. Every space and mode button is wired to
        /// ControlRegister_01_Click, every control button to ControlRegister_04_Click, and every
        /// status button to ControlRegister_00_Click. These wirings are what make a click send a
        /// register write.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BLEDebugForm));
            this.groupBox_WorkSpace = new System.Windows.Forms.GroupBox();
            this.radioButton_RDNSpace = new System.Windows.Forms.RadioButton();
            this.radioButton_NVRSpace = new System.Windows.Forms.RadioButton();
            this.radioButton_MainSpace = new System.Windows.Forms.RadioButton();
            this.groupBox_WorkMode = new System.Windows.Forms.GroupBox();
            this.radioButton_MbistMode = new System.Windows.Forms.RadioButton();
            this.radioButton_NormalMode = new System.Windows.Forms.RadioButton();
            this.groupBox_Contrl = new System.Windows.Forms.GroupBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.radioButton_Retry_En_Dis = new System.Windows.Forms.RadioButton();
            this.radioButton_Retry_En_En = new System.Windows.Forms.RadioButton();
            this.label_Retry_En = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.radioButton_Ex_Prepgm_Dis = new System.Windows.Forms.RadioButton();
            this.radioButton_Ex_Prepgm_En = new System.Windows.Forms.RadioButton();
            this.panel7 = new System.Windows.Forms.Panel();
            this.radioButton_Ex_Vread1_Dis = new System.Windows.Forms.RadioButton();
            this.radioButton_Ex_Vread1_En = new System.Windows.Forms.RadioButton();
            this.panel6 = new System.Windows.Forms.Panel();
            this.radioButton_Ex_Vread0_Dis = new System.Windows.Forms.RadioButton();
            this.radioButton_Ex_Vread0_En = new System.Windows.Forms.RadioButton();
            this.label_Ex_Prepgm = new System.Windows.Forms.Label();
            this.label_Ex_Vread1 = new System.Windows.Forms.Label();
            this.label_Ex_Vread0 = new System.Windows.Forms.Label();
            this.groupBox_FlashStatu = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButton_CRC_Fail = new System.Windows.Forms.RadioButton();
            this.radioButton_CRC_Pass = new System.Windows.Forms.RadioButton();
            this.button_CRC_Check = new System.Windows.Forms.Button();
            this.label_Check_Statu = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButton_CRC_NoRdy = new System.Windows.Forms.RadioButton();
            this.radioButton_CRC_Done = new System.Windows.Forms.RadioButton();
            this.label_CRC_Pass = new System.Windows.Forms.Label();
            this.groupBox_Ram_Statu = new System.Windows.Forms.GroupBox();
            this.label_Ram_Check_DO = new System.Windows.Forms.Label();
            this.label_Ram_Check_OK = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.radioButton_Ram_Check_Fail_1 = new System.Windows.Forms.RadioButton();
            this.radioButton_Ram_Check_Fail_0 = new System.Windows.Forms.RadioButton();
            this.label_Ram_Check_Fail = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.radioButton_Ram_Check_OK_1 = new System.Windows.Forms.RadioButton();
            this.radioButton_Ram_Check_OK_0 = new System.Windows.Forms.RadioButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.radioButton_Ram_Check_NoRdy = new System.Windows.Forms.RadioButton();
            this.radioButton_Ram_Check_Done = new System.Windows.Forms.RadioButton();
            this.groupBox_Reg_Control = new System.Windows.Forms.GroupBox();
            this.button_Reg_Write = new System.Windows.Forms.Button();
            this.button_Reg_Read = new System.Windows.Forms.Button();
            this.textBox_RegValue = new System.Windows.Forms.TextBox();
            this.textBox_RegAddr = new System.Windows.Forms.TextBox();
            this.label_Reg_Value = new System.Windows.Forms.Label();
            this.label_Reg_Addr = new System.Windows.Forms.Label();
            this.groupBox_Flash_Control = new System.Windows.Forms.GroupBox();
            this.button_Block_Erase = new System.Windows.Forms.Button();
            this.button_Sector_Erase = new System.Windows.Forms.Button();
            this.button_Chip_Erase = new System.Windows.Forms.Button();
            this.button_Flash_Write = new System.Windows.Forms.Button();
            this.button_Flash_Read = new System.Windows.Forms.Button();
            this.textBox_FlashValue = new System.Windows.Forms.TextBox();
            this.textBox_FlashAddr = new System.Windows.Forms.TextBox();
            this.label_Flash_Value = new System.Windows.Forms.Label();
            this.label_Flash_Addr = new System.Windows.Forms.Label();
            this.groupBox_All_Register = new System.Windows.Forms.GroupBox();
            this.button_Register_Refresh = new System.Windows.Forms.Button();
            this.groupBox_WorkSpace.SuspendLayout();
            this.groupBox_WorkMode.SuspendLayout();
            this.groupBox_Contrl.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.groupBox_FlashStatu.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox_Ram_Statu.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.groupBox_Reg_Control.SuspendLayout();
            this.groupBox_Flash_Control.SuspendLayout();
            this.groupBox_All_Register.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_WorkSpace
            // 
            this.groupBox_WorkSpace.Controls.Add(this.radioButton_RDNSpace);
            this.groupBox_WorkSpace.Controls.Add(this.radioButton_NVRSpace);
            this.groupBox_WorkSpace.Controls.Add(this.radioButton_MainSpace);
            resources.ApplyResources(this.groupBox_WorkSpace, "groupBox_WorkSpace");
            this.groupBox_WorkSpace.Name = "groupBox_WorkSpace";
            this.groupBox_WorkSpace.TabStop = false;
            // 
            // radioButton_RDNSpace
            // 
            resources.ApplyResources(this.radioButton_RDNSpace, "radioButton_RDNSpace");
            this.radioButton_RDNSpace.Name = "radioButton_RDNSpace";
            this.radioButton_RDNSpace.TabStop = true;
            this.radioButton_RDNSpace.UseVisualStyleBackColor = true;
            this.radioButton_RDNSpace.Click += new System.EventHandler(this.ControlRegister_01_Click);
            // 
            // radioButton_NVRSpace
            // 
            resources.ApplyResources(this.radioButton_NVRSpace, "radioButton_NVRSpace");
            this.radioButton_NVRSpace.Name = "radioButton_NVRSpace";
            this.radioButton_NVRSpace.TabStop = true;
            this.radioButton_NVRSpace.UseVisualStyleBackColor = true;
            this.radioButton_NVRSpace.Click += new System.EventHandler(this.ControlRegister_01_Click);
            // 
            // radioButton_MainSpace
            // 
            resources.ApplyResources(this.radioButton_MainSpace, "radioButton_MainSpace");
            this.radioButton_MainSpace.Name = "radioButton_MainSpace";
            this.radioButton_MainSpace.TabStop = true;
            this.radioButton_MainSpace.UseVisualStyleBackColor = true;
            this.radioButton_MainSpace.Click += new System.EventHandler(this.ControlRegister_01_Click);
            // 
            // groupBox_WorkMode
            // 
            this.groupBox_WorkMode.Controls.Add(this.radioButton_MbistMode);
            this.groupBox_WorkMode.Controls.Add(this.radioButton_NormalMode);
            resources.ApplyResources(this.groupBox_WorkMode, "groupBox_WorkMode");
            this.groupBox_WorkMode.Name = "groupBox_WorkMode";
            this.groupBox_WorkMode.TabStop = false;
            // 
            // radioButton_MbistMode
            // 
            resources.ApplyResources(this.radioButton_MbistMode, "radioButton_MbistMode");
            this.radioButton_MbistMode.Name = "radioButton_MbistMode";
            this.radioButton_MbistMode.TabStop = true;
            this.radioButton_MbistMode.UseVisualStyleBackColor = true;
            this.radioButton_MbistMode.Click += new System.EventHandler(this.ControlRegister_01_Click);
            // 
            // radioButton_NormalMode
            // 
            resources.ApplyResources(this.radioButton_NormalMode, "radioButton_NormalMode");
            this.radioButton_NormalMode.Name = "radioButton_NormalMode";
            this.radioButton_NormalMode.TabStop = true;
            this.radioButton_NormalMode.UseVisualStyleBackColor = true;
            this.radioButton_NormalMode.Click += new System.EventHandler(this.ControlRegister_01_Click);
            // 
            // groupBox_Contrl
            // 
            this.groupBox_Contrl.Controls.Add(this.panel9);
            this.groupBox_Contrl.Controls.Add(this.label_Retry_En);
            this.groupBox_Contrl.Controls.Add(this.panel8);
            this.groupBox_Contrl.Controls.Add(this.panel7);
            this.groupBox_Contrl.Controls.Add(this.panel6);
            this.groupBox_Contrl.Controls.Add(this.label_Ex_Prepgm);
            this.groupBox_Contrl.Controls.Add(this.label_Ex_Vread1);
            this.groupBox_Contrl.Controls.Add(this.label_Ex_Vread0);
            resources.ApplyResources(this.groupBox_Contrl, "groupBox_Contrl");
            this.groupBox_Contrl.Name = "groupBox_Contrl";
            this.groupBox_Contrl.TabStop = false;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.radioButton_Retry_En_Dis);
            this.panel9.Controls.Add(this.radioButton_Retry_En_En);
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // radioButton_Retry_En_Dis
            // 
            resources.ApplyResources(this.radioButton_Retry_En_Dis, "radioButton_Retry_En_Dis");
            this.radioButton_Retry_En_Dis.Name = "radioButton_Retry_En_Dis";
            this.radioButton_Retry_En_Dis.TabStop = true;
            this.radioButton_Retry_En_Dis.UseVisualStyleBackColor = true;
            this.radioButton_Retry_En_Dis.Click += new System.EventHandler(this.ControlRegister_04_Click);
            // 
            // radioButton_Retry_En_En
            // 
            resources.ApplyResources(this.radioButton_Retry_En_En, "radioButton_Retry_En_En");
            this.radioButton_Retry_En_En.Name = "radioButton_Retry_En_En";
            this.radioButton_Retry_En_En.TabStop = true;
            this.radioButton_Retry_En_En.UseVisualStyleBackColor = true;
            this.radioButton_Retry_En_En.Click += new System.EventHandler(this.ControlRegister_04_Click);
            // 
            // label_Retry_En
            // 
            resources.ApplyResources(this.label_Retry_En, "label_Retry_En");
            this.label_Retry_En.Name = "label_Retry_En";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.radioButton_Ex_Prepgm_Dis);
            this.panel8.Controls.Add(this.radioButton_Ex_Prepgm_En);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // radioButton_Ex_Prepgm_Dis
            // 
            resources.ApplyResources(this.radioButton_Ex_Prepgm_Dis, "radioButton_Ex_Prepgm_Dis");
            this.radioButton_Ex_Prepgm_Dis.Name = "radioButton_Ex_Prepgm_Dis";
            this.radioButton_Ex_Prepgm_Dis.TabStop = true;
            this.radioButton_Ex_Prepgm_Dis.UseVisualStyleBackColor = true;
            this.radioButton_Ex_Prepgm_Dis.Click += new System.EventHandler(this.ControlRegister_04_Click);
            // 
            // radioButton_Ex_Prepgm_En
            // 
            resources.ApplyResources(this.radioButton_Ex_Prepgm_En, "radioButton_Ex_Prepgm_En");
            this.radioButton_Ex_Prepgm_En.Name = "radioButton_Ex_Prepgm_En";
            this.radioButton_Ex_Prepgm_En.TabStop = true;
            this.radioButton_Ex_Prepgm_En.UseVisualStyleBackColor = true;
            this.radioButton_Ex_Prepgm_En.Click += new System.EventHandler(this.ControlRegister_04_Click);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.radioButton_Ex_Vread1_Dis);
            this.panel7.Controls.Add(this.radioButton_Ex_Vread1_En);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // radioButton_Ex_Vread1_Dis
            // 
            resources.ApplyResources(this.radioButton_Ex_Vread1_Dis, "radioButton_Ex_Vread1_Dis");
            this.radioButton_Ex_Vread1_Dis.Name = "radioButton_Ex_Vread1_Dis";
            this.radioButton_Ex_Vread1_Dis.TabStop = true;
            this.radioButton_Ex_Vread1_Dis.UseVisualStyleBackColor = true;
            this.radioButton_Ex_Vread1_Dis.Click += new System.EventHandler(this.ControlRegister_04_Click);
            // 
            // radioButton_Ex_Vread1_En
            // 
            resources.ApplyResources(this.radioButton_Ex_Vread1_En, "radioButton_Ex_Vread1_En");
            this.radioButton_Ex_Vread1_En.Name = "radioButton_Ex_Vread1_En";
            this.radioButton_Ex_Vread1_En.TabStop = true;
            this.radioButton_Ex_Vread1_En.UseVisualStyleBackColor = true;
            this.radioButton_Ex_Vread1_En.Click += new System.EventHandler(this.ControlRegister_04_Click);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.radioButton_Ex_Vread0_Dis);
            this.panel6.Controls.Add(this.radioButton_Ex_Vread0_En);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // radioButton_Ex_Vread0_Dis
            // 
            resources.ApplyResources(this.radioButton_Ex_Vread0_Dis, "radioButton_Ex_Vread0_Dis");
            this.radioButton_Ex_Vread0_Dis.Name = "radioButton_Ex_Vread0_Dis";
            this.radioButton_Ex_Vread0_Dis.TabStop = true;
            this.radioButton_Ex_Vread0_Dis.UseVisualStyleBackColor = true;
            this.radioButton_Ex_Vread0_Dis.Click += new System.EventHandler(this.ControlRegister_04_Click);
            // 
            // radioButton_Ex_Vread0_En
            // 
            resources.ApplyResources(this.radioButton_Ex_Vread0_En, "radioButton_Ex_Vread0_En");
            this.radioButton_Ex_Vread0_En.Name = "radioButton_Ex_Vread0_En";
            this.radioButton_Ex_Vread0_En.TabStop = true;
            this.radioButton_Ex_Vread0_En.UseVisualStyleBackColor = true;
            this.radioButton_Ex_Vread0_En.Click += new System.EventHandler(this.ControlRegister_04_Click);
            // 
            // label_Ex_Prepgm
            // 
            resources.ApplyResources(this.label_Ex_Prepgm, "label_Ex_Prepgm");
            this.label_Ex_Prepgm.Name = "label_Ex_Prepgm";
            // 
            // label_Ex_Vread1
            // 
            resources.ApplyResources(this.label_Ex_Vread1, "label_Ex_Vread1");
            this.label_Ex_Vread1.Name = "label_Ex_Vread1";
            // 
            // label_Ex_Vread0
            // 
            resources.ApplyResources(this.label_Ex_Vread0, "label_Ex_Vread0");
            this.label_Ex_Vread0.Name = "label_Ex_Vread0";
            // 
            // groupBox_FlashStatu
            // 
            this.groupBox_FlashStatu.Controls.Add(this.panel1);
            this.groupBox_FlashStatu.Controls.Add(this.button_CRC_Check);
            this.groupBox_FlashStatu.Controls.Add(this.label_Check_Statu);
            this.groupBox_FlashStatu.Controls.Add(this.panel2);
            this.groupBox_FlashStatu.Controls.Add(this.label_CRC_Pass);
            resources.ApplyResources(this.groupBox_FlashStatu, "groupBox_FlashStatu");
            this.groupBox_FlashStatu.Name = "groupBox_FlashStatu";
            this.groupBox_FlashStatu.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButton_CRC_Fail);
            this.panel1.Controls.Add(this.radioButton_CRC_Pass);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // radioButton_CRC_Fail
            // 
            resources.ApplyResources(this.radioButton_CRC_Fail, "radioButton_CRC_Fail");
            this.radioButton_CRC_Fail.Name = "radioButton_CRC_Fail";
            this.radioButton_CRC_Fail.TabStop = true;
            this.radioButton_CRC_Fail.UseVisualStyleBackColor = true;
            this.radioButton_CRC_Fail.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // radioButton_CRC_Pass
            // 
            resources.ApplyResources(this.radioButton_CRC_Pass, "radioButton_CRC_Pass");
            this.radioButton_CRC_Pass.Name = "radioButton_CRC_Pass";
            this.radioButton_CRC_Pass.TabStop = true;
            this.radioButton_CRC_Pass.UseVisualStyleBackColor = true;
            this.radioButton_CRC_Pass.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // button_CRC_Check
            // 
            resources.ApplyResources(this.button_CRC_Check, "button_CRC_Check");
            this.button_CRC_Check.Name = "button_CRC_Check";
            this.button_CRC_Check.UseVisualStyleBackColor = true;
            this.button_CRC_Check.Click += new System.EventHandler(this.button_CRC_Check_Click);
            // 
            // label_Check_Statu
            // 
            resources.ApplyResources(this.label_Check_Statu, "label_Check_Statu");
            this.label_Check_Statu.Name = "label_Check_Statu";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButton_CRC_NoRdy);
            this.panel2.Controls.Add(this.radioButton_CRC_Done);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // radioButton_CRC_NoRdy
            // 
            resources.ApplyResources(this.radioButton_CRC_NoRdy, "radioButton_CRC_NoRdy");
            this.radioButton_CRC_NoRdy.Name = "radioButton_CRC_NoRdy";
            this.radioButton_CRC_NoRdy.TabStop = true;
            this.radioButton_CRC_NoRdy.UseVisualStyleBackColor = true;
            this.radioButton_CRC_NoRdy.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // radioButton_CRC_Done
            // 
            resources.ApplyResources(this.radioButton_CRC_Done, "radioButton_CRC_Done");
            this.radioButton_CRC_Done.Name = "radioButton_CRC_Done";
            this.radioButton_CRC_Done.TabStop = true;
            this.radioButton_CRC_Done.UseVisualStyleBackColor = true;
            this.radioButton_CRC_Done.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // label_CRC_Pass
            // 
            resources.ApplyResources(this.label_CRC_Pass, "label_CRC_Pass");
            this.label_CRC_Pass.Name = "label_CRC_Pass";
            // 
            // groupBox_Ram_Statu
            // 
            this.groupBox_Ram_Statu.Controls.Add(this.label_Ram_Check_DO);
            this.groupBox_Ram_Statu.Controls.Add(this.label_Ram_Check_OK);
            this.groupBox_Ram_Statu.Controls.Add(this.panel3);
            this.groupBox_Ram_Statu.Controls.Add(this.label_Ram_Check_Fail);
            this.groupBox_Ram_Statu.Controls.Add(this.panel4);
            this.groupBox_Ram_Statu.Controls.Add(this.panel5);
            resources.ApplyResources(this.groupBox_Ram_Statu, "groupBox_Ram_Statu");
            this.groupBox_Ram_Statu.Name = "groupBox_Ram_Statu";
            this.groupBox_Ram_Statu.TabStop = false;
            // 
            // label_Ram_Check_DO
            // 
            resources.ApplyResources(this.label_Ram_Check_DO, "label_Ram_Check_DO");
            this.label_Ram_Check_DO.Name = "label_Ram_Check_DO";
            // 
            // label_Ram_Check_OK
            // 
            resources.ApplyResources(this.label_Ram_Check_OK, "label_Ram_Check_OK");
            this.label_Ram_Check_OK.Name = "label_Ram_Check_OK";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.radioButton_Ram_Check_Fail_1);
            this.panel3.Controls.Add(this.radioButton_Ram_Check_Fail_0);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // radioButton_Ram_Check_Fail_1
            // 
            resources.ApplyResources(this.radioButton_Ram_Check_Fail_1, "radioButton_Ram_Check_Fail_1");
            this.radioButton_Ram_Check_Fail_1.Name = "radioButton_Ram_Check_Fail_1";
            this.radioButton_Ram_Check_Fail_1.TabStop = true;
            this.radioButton_Ram_Check_Fail_1.UseVisualStyleBackColor = true;
            this.radioButton_Ram_Check_Fail_1.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // radioButton_Ram_Check_Fail_0
            // 
            resources.ApplyResources(this.radioButton_Ram_Check_Fail_0, "radioButton_Ram_Check_Fail_0");
            this.radioButton_Ram_Check_Fail_0.Name = "radioButton_Ram_Check_Fail_0";
            this.radioButton_Ram_Check_Fail_0.TabStop = true;
            this.radioButton_Ram_Check_Fail_0.UseVisualStyleBackColor = true;
            this.radioButton_Ram_Check_Fail_0.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // label_Ram_Check_Fail
            // 
            resources.ApplyResources(this.label_Ram_Check_Fail, "label_Ram_Check_Fail");
            this.label_Ram_Check_Fail.Name = "label_Ram_Check_Fail";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.radioButton_Ram_Check_OK_1);
            this.panel4.Controls.Add(this.radioButton_Ram_Check_OK_0);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // radioButton_Ram_Check_OK_1
            // 
            resources.ApplyResources(this.radioButton_Ram_Check_OK_1, "radioButton_Ram_Check_OK_1");
            this.radioButton_Ram_Check_OK_1.Name = "radioButton_Ram_Check_OK_1";
            this.radioButton_Ram_Check_OK_1.TabStop = true;
            this.radioButton_Ram_Check_OK_1.UseVisualStyleBackColor = true;
            this.radioButton_Ram_Check_OK_1.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // radioButton_Ram_Check_OK_0
            // 
            resources.ApplyResources(this.radioButton_Ram_Check_OK_0, "radioButton_Ram_Check_OK_0");
            this.radioButton_Ram_Check_OK_0.Name = "radioButton_Ram_Check_OK_0";
            this.radioButton_Ram_Check_OK_0.TabStop = true;
            this.radioButton_Ram_Check_OK_0.UseVisualStyleBackColor = true;
            this.radioButton_Ram_Check_OK_0.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.radioButton_Ram_Check_NoRdy);
            this.panel5.Controls.Add(this.radioButton_Ram_Check_Done);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // radioButton_Ram_Check_NoRdy
            // 
            resources.ApplyResources(this.radioButton_Ram_Check_NoRdy, "radioButton_Ram_Check_NoRdy");
            this.radioButton_Ram_Check_NoRdy.Name = "radioButton_Ram_Check_NoRdy";
            this.radioButton_Ram_Check_NoRdy.TabStop = true;
            this.radioButton_Ram_Check_NoRdy.UseVisualStyleBackColor = true;
            this.radioButton_Ram_Check_NoRdy.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // radioButton_Ram_Check_Done
            // 
            resources.ApplyResources(this.radioButton_Ram_Check_Done, "radioButton_Ram_Check_Done");
            this.radioButton_Ram_Check_Done.Name = "radioButton_Ram_Check_Done";
            this.radioButton_Ram_Check_Done.TabStop = true;
            this.radioButton_Ram_Check_Done.UseVisualStyleBackColor = true;
            this.radioButton_Ram_Check_Done.Click += new System.EventHandler(this.ControlRegister_00_Click);
            // 
            // groupBox_Reg_Control
            // 
            this.groupBox_Reg_Control.Controls.Add(this.button_Reg_Write);
            this.groupBox_Reg_Control.Controls.Add(this.button_Reg_Read);
            this.groupBox_Reg_Control.Controls.Add(this.textBox_RegValue);
            this.groupBox_Reg_Control.Controls.Add(this.textBox_RegAddr);
            this.groupBox_Reg_Control.Controls.Add(this.label_Reg_Value);
            this.groupBox_Reg_Control.Controls.Add(this.label_Reg_Addr);
            resources.ApplyResources(this.groupBox_Reg_Control, "groupBox_Reg_Control");
            this.groupBox_Reg_Control.Name = "groupBox_Reg_Control";
            this.groupBox_Reg_Control.TabStop = false;
            // 
            // button_Reg_Write
            // 
            resources.ApplyResources(this.button_Reg_Write, "button_Reg_Write");
            this.button_Reg_Write.Name = "button_Reg_Write";
            this.button_Reg_Write.UseVisualStyleBackColor = true;
            this.button_Reg_Write.Click += new System.EventHandler(this.button_Reg_Write_Click);
            // 
            // button_Reg_Read
            // 
            resources.ApplyResources(this.button_Reg_Read, "button_Reg_Read");
            this.button_Reg_Read.Name = "button_Reg_Read";
            this.button_Reg_Read.UseVisualStyleBackColor = true;
            this.button_Reg_Read.Click += new System.EventHandler(this.button_Reg_Read_Click);
            // 
            // textBox_RegValue
            // 
            resources.ApplyResources(this.textBox_RegValue, "textBox_RegValue");
            this.textBox_RegValue.Name = "textBox_RegValue";
            // 
            // textBox_RegAddr
            // 
            resources.ApplyResources(this.textBox_RegAddr, "textBox_RegAddr");
            this.textBox_RegAddr.Name = "textBox_RegAddr";
            // 
            // label_Reg_Value
            // 
            resources.ApplyResources(this.label_Reg_Value, "label_Reg_Value");
            this.label_Reg_Value.Name = "label_Reg_Value";
            // 
            // label_Reg_Addr
            // 
            resources.ApplyResources(this.label_Reg_Addr, "label_Reg_Addr");
            this.label_Reg_Addr.Name = "label_Reg_Addr";
            // 
            // groupBox_Flash_Control
            // 
            this.groupBox_Flash_Control.Controls.Add(this.button_Block_Erase);
            this.groupBox_Flash_Control.Controls.Add(this.button_Sector_Erase);
            this.groupBox_Flash_Control.Controls.Add(this.button_Chip_Erase);
            this.groupBox_Flash_Control.Controls.Add(this.button_Flash_Write);
            this.groupBox_Flash_Control.Controls.Add(this.button_Flash_Read);
            this.groupBox_Flash_Control.Controls.Add(this.textBox_FlashValue);
            this.groupBox_Flash_Control.Controls.Add(this.textBox_FlashAddr);
            this.groupBox_Flash_Control.Controls.Add(this.label_Flash_Value);
            this.groupBox_Flash_Control.Controls.Add(this.label_Flash_Addr);
            resources.ApplyResources(this.groupBox_Flash_Control, "groupBox_Flash_Control");
            this.groupBox_Flash_Control.Name = "groupBox_Flash_Control";
            this.groupBox_Flash_Control.TabStop = false;
            // 
            // button_Block_Erase
            // 
            resources.ApplyResources(this.button_Block_Erase, "button_Block_Erase");
            this.button_Block_Erase.Name = "button_Block_Erase";
            this.button_Block_Erase.UseVisualStyleBackColor = true;
            this.button_Block_Erase.Click += new System.EventHandler(this.button_Block_Erase_Click);
            // 
            // button_Sector_Erase
            // 
            resources.ApplyResources(this.button_Sector_Erase, "button_Sector_Erase");
            this.button_Sector_Erase.Name = "button_Sector_Erase";
            this.button_Sector_Erase.UseVisualStyleBackColor = true;
            this.button_Sector_Erase.Click += new System.EventHandler(this.button_Sector_Erase_Click);
            // 
            // button_Chip_Erase
            // 
            resources.ApplyResources(this.button_Chip_Erase, "button_Chip_Erase");
            this.button_Chip_Erase.Name = "button_Chip_Erase";
            this.button_Chip_Erase.UseVisualStyleBackColor = true;
            this.button_Chip_Erase.Click += new System.EventHandler(this.button_Chip_Erase_Click);
            // 
            // button_Flash_Write
            // 
            resources.ApplyResources(this.button_Flash_Write, "button_Flash_Write");
            this.button_Flash_Write.Name = "button_Flash_Write";
            this.button_Flash_Write.UseVisualStyleBackColor = true;
            this.button_Flash_Write.Click += new System.EventHandler(this.button_Flash_Write_Click);
            // 
            // button_Flash_Read
            // 
            resources.ApplyResources(this.button_Flash_Read, "button_Flash_Read");
            this.button_Flash_Read.Name = "button_Flash_Read";
            this.button_Flash_Read.UseVisualStyleBackColor = true;
            this.button_Flash_Read.Click += new System.EventHandler(this.button_Flash_Read_Click);
            // 
            // textBox_FlashValue
            // 
            resources.ApplyResources(this.textBox_FlashValue, "textBox_FlashValue");
            this.textBox_FlashValue.Name = "textBox_FlashValue";
            // 
            // textBox_FlashAddr
            // 
            resources.ApplyResources(this.textBox_FlashAddr, "textBox_FlashAddr");
            this.textBox_FlashAddr.Name = "textBox_FlashAddr";
            // 
            // label_Flash_Value
            // 
            resources.ApplyResources(this.label_Flash_Value, "label_Flash_Value");
            this.label_Flash_Value.Name = "label_Flash_Value";
            // 
            // label_Flash_Addr
            // 
            resources.ApplyResources(this.label_Flash_Addr, "label_Flash_Addr");
            this.label_Flash_Addr.Name = "label_Flash_Addr";
            // 
            // groupBox_All_Register
            // 
            this.groupBox_All_Register.Controls.Add(this.button_Register_Refresh);
            this.groupBox_All_Register.Controls.Add(this.groupBox_Reg_Control);
            this.groupBox_All_Register.Controls.Add(this.groupBox_Ram_Statu);
            this.groupBox_All_Register.Controls.Add(this.groupBox_Contrl);
            this.groupBox_All_Register.Controls.Add(this.groupBox_WorkMode);
            this.groupBox_All_Register.Controls.Add(this.groupBox_FlashStatu);
            this.groupBox_All_Register.Controls.Add(this.groupBox_WorkSpace);
            resources.ApplyResources(this.groupBox_All_Register, "groupBox_All_Register");
            this.groupBox_All_Register.Name = "groupBox_All_Register";
            this.groupBox_All_Register.TabStop = false;
            // 
            // button_Register_Refresh
            // 
            resources.ApplyResources(this.button_Register_Refresh, "button_Register_Refresh");
            this.button_Register_Refresh.Name = "button_Register_Refresh";
            this.button_Register_Refresh.UseVisualStyleBackColor = true;
            this.button_Register_Refresh.Click += new System.EventHandler(this.button_Register_Refresh_Click);
            // 
            // BLEDebugForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupBox_All_Register);
            this.Controls.Add(this.groupBox_Flash_Control);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "BLEDebugForm";
            this.groupBox_WorkSpace.ResumeLayout(false);
            this.groupBox_WorkSpace.PerformLayout();
            this.groupBox_WorkMode.ResumeLayout(false);
            this.groupBox_WorkMode.PerformLayout();
            this.groupBox_Contrl.ResumeLayout(false);
            this.groupBox_Contrl.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.groupBox_FlashStatu.ResumeLayout(false);
            this.groupBox_FlashStatu.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox_Ram_Statu.ResumeLayout(false);
            this.groupBox_Ram_Statu.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.groupBox_Reg_Control.ResumeLayout(false);
            this.groupBox_Reg_Control.PerformLayout();
            this.groupBox_Flash_Control.ResumeLayout(false);
            this.groupBox_Flash_Control.PerformLayout();
            this.groupBox_All_Register.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    } 
}
