/*
 * Hosts the main window. On construction it records the working directory, then either loads
 * config.xml or creates it with default sections and saves it. In both cases it passes the
 * document to OperateXML.LoadValue. It then fits the window to the primary screen, picks a UI
 * language and embeds a MainFunctionForm inside panel1. The static ShareParameter class is the
 * shared store between the two forms, and SetShareParameter writes its values back into config.xml
 * whenever the child form is replaced and when the window closes. SetLanguage runs before
 * SetChildForm, so the child is constructed after CurrentUICulture has been set.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;

namespace MivoNia
{
    public class MainForm : Form
    {
        private Panel panel1;
        /// <summary>
        /// Recorded after any height clamp in the constructor, so it reflects the final layout of
        /// panel1.
        /// </summary>
        public int PannelHeight { get; private set; }
        /// <summary>
        /// The single child form embedded in panel1; SetChildForm closes any previous one before
        /// creating the next.
        /// </summary>
        private Form m_obChildForm = null;

        private string m_language = "en-US";

        private IContainer components = null;

        public MainForm()
        {
            InitializeComponent();
            string strCurrentPath = Environment.CurrentDirectory;
            ShareParameter.strCurrentDir = strCurrentPath;
            // Built by concatenation with a backslash, so this assumes a Windows-style working
            // directory.
            ShareParameter.ConfigFilePath = strCurrentPath + @"\config.xml";

            Console.WriteLine(ShareParameter.ConfigFilePath);
            if (File.Exists(ShareParameter.ConfigFilePath))
            {
                XmlDocument xmlDoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                XmlElement xmlRoot = xmlDoc.DocumentElement;
                OperateXML.LoadValue(xmlDoc);
            }
            else
            {
                // The new document is saved before LoadValue runs, so the next start takes the
                // existing-file branch.
                XmlDocument xmlDoc = OperateXML.CreateXMLFile();
                XmlElement xmlRoot = xmlDoc.DocumentElement;
                OperateXML.AddInfo(xmlDoc);
                OperateXML.AddEXTFlashInfo(xmlDoc);
                OperateXML.AddQSPIInfo(xmlDoc);
                OperateXML.AddQSPIConfigCmdDefaultInfo(xmlDoc);
                OperateXML.SaveXMLDoc(xmlDoc, ShareParameter.ConfigFilePath);
                OperateXML.LoadValue(xmlDoc);
            }

            int iPanelHeight = panel1.Height;
            int iWorkAreaHeight = Screen.PrimaryScreen.WorkingArea.Height;
            // Example: a form 900 pixels tall on a working area 860 pixels tall becomes 860 tall
            // and 20 pixels wider.
            if (this.Height > iWorkAreaHeight)
            {
                this.Height = iWorkAreaHeight;
                this.Width += 20;
            }
            this.PannelHeight = panel1.Height;

            m_language = ShareParameter.Language;
            // A missing stored language falls back to the thread culture, e.g. "zh-TW", which
            // SetLanguage then maps to "zh-CN".
            if(String.IsNullOrEmpty(m_language))
                m_language = Thread.CurrentThread.CurrentCulture.Name;
            SetLanguage(m_language);
            SetChildForm();
        }

        public void SetChildForm()
        {
            // Settings are saved before the old child is closed, so the replacement sees its
            // current values.
            if (m_obChildForm != null)
            {
                // The new child reloads its file list and settings from config.xml.
                SetShareParameter();
                m_obChildForm.Close();
                m_obChildForm = null;
            }

            m_obChildForm = new MainFunctionForm(this);

            if (m_obChildForm != null)
            {
                // A WinForms form must stop being top-level before it can be parented to a
                // control; otherwise setting Parent throws.
                m_obChildForm.TopLevel = false;
                m_obChildForm.Parent = panel1;
                m_obChildForm.Show();
            }
            
        }

        /// <summary>
        /// Lowercases the input, then searches for "en-" or "zh-" anywhere in the string. "EN-GB"
        /// gives "en-US", "zh-Hant-TW" gives "zh-CN", and "fr-FR" or "" gives "en-US". A null
        /// argument throws at ToLower. Otherwise the method returns true.
        /// </summary>
        public bool SetLanguage(string strLanguage)
        {
            strLanguage = strLanguage.ToLower();
            if (strLanguage.IndexOf("en-") != -1)
                strLanguage = "en-US";
            else if (strLanguage.IndexOf("zh-") != -1)
                strLanguage = "zh-CN";
            else
                strLanguage = "en-US";

            m_language = strLanguage;
            ShareParameter.Language = strLanguage;
            // Only the UI culture changes; CurrentCulture, and with it number and date formatting,
            // is left as it was.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(strLanguage);
            return true;
        }

        public string GetLanguage()
        {
            return m_language;
        }

        /// <summary>
        /// Removes two resource XML files from the zh-CN subfolder, saves settings, then calls
        /// Environment.Exit. That ends the process at once, so the close is never completed through
        /// normal form shutdown.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            string strCurrentPath = ShareParameter.strCurrentDir;
            string strResourcePath = strCurrentPath + @"\zh-CN\";
            string strResourceXmlVersionPath = strResourcePath + @"ResourceXmlVersion.xml";
            string strResourceXmlPath = strResourcePath + @"WeldefenDownloadResource.xml";
            if (File.Exists(strResourceXmlVersionPath))
                File.Delete(strResourceXmlVersionPath);
            if (File.Exists(strResourceXmlPath))
                File.Delete(strResourceXmlPath);

            SetShareParameter();
            Environment.Exit(0);
        }

        /// <summary>
        /// Writes nothing if config.xml is missing. Each value overwrites the inner text at its
        /// Configuration path.
        /// </summary>
        private void SetShareParameter()
        {
            if (File.Exists(ShareParameter.ConfigFilePath))
            {
                XmlDocument xmlDoc = OperateXML.LoadXMLFile(ShareParameter.ConfigFilePath);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Port", ShareParameter.Port);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Speed", ShareParameter.Speed);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Address", ShareParameter.Address1);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Size1", ShareParameter.Size1);

                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Bank3En", ShareParameter.Bank3En);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Bank3Size", ShareParameter.Bank3Size);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Bank3TypeName", ShareParameter.Bank3TypeName);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Bank3TypeValue", ShareParameter.Bank3Type.ToString());
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Bank3FLASHDA", ShareParameter.Bank3FLASHDA);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Bank3Remap", ShareParameter.Bank3Remap.ToString());

                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/BitMode", ShareParameter.BitMode.ToString());
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/LinkType", ShareParameter.LinkType);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/Language", ShareParameter.Language);
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/ResetMode", ShareParameter.ResetMode.ToString());
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/MCUSerialSelectIndex", ShareParameter.MCUSerialSelectIndex.ToString());
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/FlashCRCPositionIndex", ShareParameter.FlashCRCPositionIndex.ToString());
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/FlashCRCStartSectorIndex", ShareParameter.FlashCRCStartSectorIndex.ToString());
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/FlashCRCEndSectorIndex", ShareParameter.FlashCRCEndSectorIndex.ToString());
                // Addresses and lengths are stored as eight-digit uppercase hex, e.g. 4096 becomes
                // "00001000".
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/ATLinkDebugReadAddress", ShareParameter.ATLinkDebugReadAddress.ToString("X8"));
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/ATLinkDebugReadLength", ShareParameter.ATLinkDebugReadLength.ToString("X8"));
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/ATLinkDebugReadBit", ShareParameter.ATLinkDebugReadBit.ToString());
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/ATLinkDebugWriteAddress", ShareParameter.ATLinkDebugWriteAddress.ToString("X8"));
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/ATLinkDebugWriteLength", ShareParameter.ATLinkDebugWriteLength.ToString("X8"));
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/ATLinkDebugWriteBit", ShareParameter.ATLinkDebugWriteBit.ToString());
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/ShowFWUpgradeBox", ShareParameter.ShowFWUpgradeBox.ToString());
                OperateXML.SetXMLNodeInnerText(xmlDoc, "Configuration/ShowVersionUpgradeBox", ShareParameter.ShowVersionUpgradeBox.ToString());

                // The file list is written after the scalar settings, and the whole document is
                // saved in one call.
                OperateXML.AddMultiFileInfo(xmlDoc, ShareParameter.listFileInfo);
                OperateXML.SaveXMLDoc(xmlDoc, ShareParameter.ConfigFilePath);
            }
        }

        /// <summary>
        /// Standard disposal; components stays null here, so only the base form's resources are
        /// released.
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
        /// Panel and form size and placement come from MainForm's resource file through
        /// ApplyResources. Layout is suspended while the form is configured, and the FormClosing
        /// handler is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.panel1 = new Panel();
            this.SuspendLayout();

            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
