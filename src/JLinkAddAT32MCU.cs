/*
 * Registers the vendor's devices with a J-Link installation in one pass. It copies every flash
 * loader file from the tool's own Devices folder into the J-Link Devices folder, then rebuilds the
 * vendor's entries in JLinkDevices.xml. Entries tagged with the vendor are removed first and
 * regenerated from the shared part-number and flash-size tables, so running it again replaces them
 * rather than adding duplicates. Any exception, from file access or XML parsing, makes it return
 * false, and loader files copied before the failure stay in place.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace MivoNia
{
    /// <summary>
    /// 把AT32器件加入J-Link安装目录：Devices\SelriRix下的Flash算法文件，以及JLinkDevices.xml中每个型号的Device条目
    /// </summary>
    public class JLinkAddAT32MCU
    {
        private const string VENDOR = "SelriRix";

        /// <summary>
        /// jlinkDir is the J-Link install folder. The XML is saved only after every Device entry
        /// has been built, so a failure while building leaves the existing file on disk untouched.
        /// </summary>
        public bool AddAT32MCU(string jlinkDir)
        {
            try
            {
                string loaderDir = Path.Combine(Path.Combine(jlinkDir, "Devices"), VENDOR);
                // CreateDirectory does nothing when the folder already exists, so repeated runs do
                // not fail here.
                Directory.CreateDirectory(loaderDir);
                // The tool ships its flash loaders in the same relative folder.
                string sourceDir = Path.Combine(Path.Combine(ShareParameter.strCurrentDir, "Devices"), VENDOR);
                if (Directory.Exists(sourceDir))
                {
                    // Overwrite is true, so loaders already present in the J-Link folder are
                    // replaced by the tool's copies.
                    foreach (string file in Directory.GetFiles(sourceDir))
                        File.Copy(file, Path.Combine(loaderDir, Path.GetFileName(file)), true);
                }

                string xmlPath = Path.Combine(jlinkDir, "JLinkDevices.xml");
                XmlDocument xmlDoc = new XmlDocument();
                // When no file exists, a new document with an empty DataBase root is started, so
                // the rest of the method always has a root to work on.
                if (File.Exists(xmlPath))
                    xmlDoc.Load(xmlPath);
                else
                    xmlDoc.AppendChild(xmlDoc.CreateElement("DataBase"));
                XmlElement root = xmlDoc.DocumentElement;
                // Only Device children whose ChipInfo Vendor is this vendor are removed; entries
                // for every other vendor are kept as they were.
                foreach (XmlNode node in root.SelectNodes("Device[ChipInfo/@Vendor='" + VENDOR + "']"))
                    root.RemoveChild(node);

                // DevicePartNoList and FlashSizeList are read in parallel, series by series and
                // part by part, so FlashSizeList[series][i] is the flash size of partNumbers[i].
                for (int series = 0; series < ShareParameter.DevicePartNoList.Length; series++)
                {
                    string[] partNumbers = ShareParameter.DevicePartNoList[series];
                    string loader = null;
                    for (int i = 0; i < partNumbers.Length; i++)
                    {
                        string partNumber = partNumbers[i].Trim();
                        // Names starting with Universal get no Device entry.
                        if (partNumber.StartsWith("Universal"))
                            continue;
                        // One loader per series, named after the series, e.g. AT32F403A.FLM.
                        if (loader == null)
                            loader = "Devices/" + VENDOR + "/" + Regex.Match(partNumber, @"^AT32[A-Z]+\d{3}A?").Value + ".FLM";
                        XmlElement device = xmlDoc.CreateElement("Device");
                        XmlElement chipInfo = xmlDoc.CreateElement("ChipInfo");
                        chipInfo.SetAttribute("Vendor", VENDOR);
                        chipInfo.SetAttribute("Name", partNumber);
                        // Parts starting with AT32L021 are declared Cortex-M0; every other part is
                        // declared Cortex-M4.
                        chipInfo.SetAttribute("Core", partNumber.StartsWith("AT32L021") ? "JLINK_CORE_CORTEX_M0" : "JLINK_CORE_CORTEX_M4");
                        chipInfo.SetAttribute("WorkRAMAddr", "0x20000000");
                        chipInfo.SetAttribute("WorkRAMSize", "0x2000");
                        XmlElement flashBank = xmlDoc.CreateElement("FlashBankInfo");
                        flashBank.SetAttribute("Name", "Internal Flash");
                        // The base address is written as eight hex digits. MaxSize uses only as
                        // many digits as needed, so a size of 262144 becomes 0x40000.
                        flashBank.SetAttribute("BaseAddr", "0x" + ShareParameter.ATCHIP_FLASH_BASE_ADDRESS.ToString("X8"));
                        flashBank.SetAttribute("MaxSize", "0x" + ShareParameter.FlashSizeList[series][i].ToString("X"));
                        flashBank.SetAttribute("Loader", loader);
                        flashBank.SetAttribute("LoaderType", "FLASH_ALGO_TYPE_OPEN");
                        flashBank.SetAttribute("AlwaysPresent", "1");
                        device.AppendChild(chipInfo);
                        device.AppendChild(flashBank);
                        root.AppendChild(device);
                    }
                }
                xmlDoc.Save(xmlPath);
                return true;
            }
            catch
            {
                // Every exception ends up here, and the caller learns only that the run failed.
                return false;
            }
        }
    }
}
