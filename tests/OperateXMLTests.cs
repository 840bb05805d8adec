/*
 * Each test builds or writes a config file at its own temporary path and reads it back through
 * OperateXML. It then checks the values that LoadValue copies into ShareParameter's static fields.
 * xUnit makes a new instance for every test, so each test gets a fresh path, and Dispose deletes
 * that file afterwards. The tests cover the default file, a changed setting surviving a save and
 * reload, setting a node that is absent, and a malformed file.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace MivoNia.Tests
{
    public class OperateXMLTests : IDisposable
    {
        /// <summary>
        /// The random GUID keeps this file apart from any other run and from the program's own
        /// config.xml.
        /// </summary>
        private readonly string m_path = Path.Combine(Path.GetTempPath(), "mivonia_config_" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            // SettingANodeThatDoesNotExistAddsNothing never writes the file, and File.Delete does
            // nothing rather than throw when the file is absent.
            File.Delete(m_path);
        }

        // The same steps MainForm takes when no config.xml exists yet.
        private void CreateDefaultConfig()
        {
            XmlDocument doc = OperateXML.CreateXMLFile();
            OperateXML.AddInfo(doc);
            OperateXML.AddEXTFlashInfo(doc);
            OperateXML.AddQSPIInfo(doc);
            OperateXML.AddQSPIConfigCmdDefaultInfo(doc);
            OperateXML.SaveXMLDoc(doc, m_path);
        }

        [Fact]
        public void NewConfigIsWrittenWithDefaultsAndLoadsBack()
        {
            CreateDefaultConfig();
            // Clearing these first proves the asserted values come from the loaded file and not
            // from statics an earlier test left behind.
            ShareParameter.LinkType = null;
            ShareParameter.Port = null;

            XmlDocument loaded = OperateXML.LoadXMLFile(m_path);
            OperateXML.LoadValue(loaded);

            Assert.Equal("AT-Link", ShareParameter.LinkType);
            Assert.Equal("SWD", ShareParameter.Port);
            Assert.Equal("4000", ShareParameter.Speed);
            Assert.Equal("08000000", ShareParameter.Address1);
            Assert.Equal(2000, ShareParameter.i128KBEraseTime);
            Assert.Equal(10000, ShareParameter.i1024KBEraseTime);
        }

        [Fact]
        public void ChangedSettingSurvivesSaveAndReload()
        {
            CreateDefaultConfig();
            XmlDocument doc = OperateXML.LoadXMLFile(m_path);
            // The serial number is stored as eight hex digits, and the assert expects 0x2A (42),
            // so LoadValue reads it back as hex.
            OperateXML.SetXMLNodeInnerText(doc, "Configuration/DownloadSNLastNum", "0000002A");
            OperateXML.SetXMLNodeInnerText(doc, "Configuration/Speed", "1000");
            OperateXML.SaveXMLDoc(doc, m_path);

            OperateXML.LoadValue(OperateXML.LoadXMLFile(m_path));

            Assert.Equal(0x2A, ShareParameter.DownloadSNLastNum);
            Assert.Equal("1000", ShareParameter.Speed);
        }

        [Fact]
        public void SettingANodeThatDoesNotExistAddsNothing()
        {
            XmlDocument doc = OperateXML.CreateXMLFile();

            // A bare document from CreateXMLFile has no Speed node, so the set must not create
            // one, and reading a missing path gives an empty string.
            OperateXML.SetXMLNodeInnerText(doc, "Configuration/Speed", "1000");

            Assert.Equal(string.Empty, OperateXML.GetXMLNodeInnerText(doc, "/Speed"));
        }

        [Fact]
        public void DamagedConfigLoadsAsNull()
        {
            // The LinkType element is never closed, so the XML is malformed; LoadXMLFile must
            // return null rather than throw.
            File.WriteAllText(m_path, "<Configuration><LinkType>AT-Link</Configuration>");

            Assert.Null(OperateXML.LoadXMLFile(m_path));
        }
    }
}
