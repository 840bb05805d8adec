/*
 * Builds, reads and edits the XML settings document whose root element is Configuration, and moves
 * values between it and the static fields of ShareParameter. A new document comes from
 * CreateXMLFile and gets its default children from AddInfo, AddParametersInfo, AddQSPIInfo,
 * AddEXTFlashInfo and AddQSPIConfigCmdDefaultInfo; SaveXMLDoc writes it, LoadXMLFile reads a
 * stored one back, and LoadValue then fills ShareParameter from it. Scalar settings are reached
 * through GetXMLNodeInnerText and SetXMLNodeInnerText, which turn a simple path into a descendant
 * search. List settings live in Member elements with attributes under Bank3TypeList,
 * MultiFileList, QSPI_FileList and the three QSPI command lists. Many methods catch every
 * exception and report failure as null, an empty string, false or an unchanged document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// A static-only helper class with no state of its own; the only shared state it touches is the
    /// static fields of ShareParameter, read or written by methods such as LoadValue, AddInfo,
    /// AddQSPIConfigCmdInfo and GetQSPICmdInfo.
    /// </summary>
    class OperateXML
    {
        //创建XML文档
        public static XmlDocument CreateXMLFile()
        {
            // Returns an in-memory document holding only an XML declaration and an empty
            // Configuration root. Every Add and Get method finds its parent with
            // SelectSingleNode("Configuration"), so the root must keep that name. Because the
            // declaration names UTF-8, XmlDocument.Save writes the file in that encoding.
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode node = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "");
            // The declaration is appended before the root because XmlDocument only accepts a
            // declaration as the first node of the document.
            xmlDoc.AppendChild(node);
            XmlElement northbyLaw = xmlDoc.CreateElement("Configuration");
            xmlDoc.AppendChild(northbyLaw);
            return xmlDoc;
        }

        /// <summary>
        /// Creates an element with no namespace, sets its text and appends it as the last child of
        /// parentNode. InnerText escapes markup characters, so a value such as a&lt;b is stored as
        /// text and not parsed. A null parentNode throws. AddInfo, AddParametersInfo and
        /// AddQSPIInfo call this without a try block, so a document that lacks Configuration makes
        /// them throw to their caller.
        /// </summary>
        public static void AppendXMLNode(XmlDocument xmlDoc, XmlNode parentNode, string name, string value)
        {
            XmlNode newNode = xmlDoc.CreateNode(XmlNodeType.Element, name, null);    
            newNode.InnerText = value;
            parentNode.AppendChild(newNode);
        }

        /// <summary>
        /// Works like AppendXMLNode but leaves the new element empty. The element must be created
        /// by the document that owns parentNode; otherwise AppendChild throws.
        /// </summary>
        public static void AppendXMLElement(XmlDocument xmlDoc, XmlNode parentNode, string name)
        {
            XmlElement newElemt = xmlDoc.CreateElement(name);
            parentNode.AppendChild(newElemt);
        }

        
        /// <summary>
        /// Writes the document to saveFilePath and replaces any existing file. Any exception, such
        /// as one from a missing folder or a locked file, is caught and dropped, so the method
        /// returns normally whether or not the file was written.
        /// </summary>
        public static void SaveXMLDoc(XmlDocument xmlDoc, string saveFilePath)
        {
            try
            {
                xmlDoc.Save(saveFilePath);

            }
            catch
            {

            }
        }

        /// <summary>
        /// Parses the file at saveFilePath into a new document. A missing file, an unreadable path
        /// and malformed XML all end in the catch, which returns null. Each file-based reader below
        /// checks for that null before it goes on.
        /// </summary>
        public static XmlDocument LoadXMLFile(string saveFilePath)
        {
            try
            {
                // A fresh document is created on every call, so the returned object is never
                // shared with an earlier load.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(saveFilePath);
                return xmlDoc;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the text of the first matching element, or an empty string when nothing matches
        /// or the XPath is invalid. It never returns null, which LoadValue relies on when it passes
        /// the result straight to number parsing and Convert.ToBoolean.
        /// </summary>
        public static String GetXMLNodeInnerText(XmlDocument xmlDoc ,string xpath)
        {
            try
            {
                // Every slash is doubled, so "/LinkType" becomes "//LinkType" and matches the
                // first LinkType element anywhere in document order, and "/A/B" becomes "//A//B".
                // The name therefore has to be distinct enough that its first occurrence is the
                // one wanted.
                xpath = Regex.Replace(xpath, "/", "//");
                XmlNode node = xmlDoc.SelectSingleNode(xpath);
                // InnerText joins the text of all descendants. An element that holds a nested
                // child of the same name, as AddInfo builds them, therefore yields the child's
                // value: <Port><Port>SWD</Port></Port> reads as SWD.
                if (node == null)
                    return  string.Empty;
                else
                    return node.InnerText;
            }
            catch
            {
                return string.Empty;
            }
            
        }

        /// <summary>
        /// Writes value into the first element found by the same slash-doubling search that
        /// GetXMLNodeInnerText uses. A path that matches nothing or fails to compile leaves the
        /// document unchanged and gives the caller no signal.
        /// </summary>
        public static void SetXMLNodeInnerText(XmlDocument xmlDoc, string xpath, string value)
        {
            try
            {
                xpath = Regex.Replace(xpath, "/", "//");
                XmlNode node = xmlDoc.SelectSingleNode(xpath);
                // When a node is found, setting InnerText replaces all of its children with one
                // text node. The nested default child that AddInfo creates is dropped on the first
                // write: <Port><Port>SWD</Port></Port> set to JTAG becomes <Port>JTAG</Port>, and
                // reading still returns the new value.
                if (node == null)
                {
                    return;
                }
                else
                    node.InnerText = value;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds a Bank3TypeList element holding nine Member entries, each with Name, Value and
        /// Size attributes, and appends it as the last child of Configuration in a single step at
        /// the end. It neither looks for nor removes an existing list, so a second call leaves two
        /// lists, and the other Bank3 methods see only the first through SelectSingleNode. There is
        /// no try block, so a missing Configuration root throws at the final append.
        /// </summary>
        public static void AddEXTFlashInfo(System.Xml.XmlDocument xmlDoc)
        {

            // SelectSingleNode with a bare name, evaluated on the document node, returns the root
            // only when the root is named Configuration.
            System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");

            XmlElement xeTypeList = xmlDoc.CreateElement("Bank3TypeList");

            // Value is stored as a text digit, which GetEXTFlashInfo reads back with
            // NumberStyles.HexNumber. Size is stored as display text such as 16MB and is never
            // parsed in this class.
            XmlElement xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "GD25Q127C");
            xl.SetAttribute("Value", "1");
            xl.SetAttribute("Size", "16MB");
            xeTypeList.AppendChild(xl);

            xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "GD25Q64C");
            xl.SetAttribute("Value", "1");
            xl.SetAttribute("Size", "8MB");
            xeTypeList.AppendChild(xl);

            xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "GD25Q32C");
            xl.SetAttribute("Value", "1");
            xl.SetAttribute("Size", "4MB");
            xeTypeList.AppendChild(xl);

            xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "GD25Q16C");
            xl.SetAttribute("Value", "1");
            xl.SetAttribute("Size", "2MB");
            xeTypeList.AppendChild(xl);

            xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "GD25Q80C");
            xl.SetAttribute("Value", "1");
            xl.SetAttribute("Size", "1MB");
            xeTypeList.AppendChild(xl);

            xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "W25Q128V");
            xl.SetAttribute("Value", "1");
            xl.SetAttribute("Size", "16MB");
            xeTypeList.AppendChild(xl);

            xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "EN25QH128A");
            xl.SetAttribute("Value", "2");
            xl.SetAttribute("Size", "16MB");
            xeTypeList.AppendChild(xl);

            // Members come back from GetEXTFlashInfo in document order, so the two Common Type
            // entries keep their places at the end of the returned lists, in this append order.
            xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "Common Type1");
            xl.SetAttribute("Value", "1");
            xl.SetAttribute("Size", "16MB");
            xeTypeList.AppendChild(xl);

            xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "Common Type2");
            xl.SetAttribute("Value", "2");
            xl.SetAttribute("Size", "16MB");
            xeTypeList.AppendChild(xl);

            nodeConfiguration.AppendChild(xeTypeList);
        }

        /// <summary>
        /// Appends one Member with the given Name, Value and Size to the existing Bank3TypeList.
        /// The type is written in decimal by int.ToString, while GetEXTFlashInfo passes
        /// NumberStyles.HexNumber when it reads Value back, so the writing and reading sides must
        /// be changed together. No duplicate check is made. If Configuration or Bank3TypeList is
        /// missing, the resulting exception is caught and nothing is added.
        /// </summary>
        public static void AddOneEXTFlashInfo(System.Xml.XmlDocument xmlDoc,string typeName, int type, string typeSize) 
        {
            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                // A missing Bank3TypeList yields null here, and the AppendChild below then throws
                // into the empty catch.
                System.Xml.XmlNode nodeFlashType = nodeConfiguration.SelectSingleNode("Bank3TypeList");

                System.Xml.XmlElement xl = xmlDoc.CreateElement("Member");
                xl.SetAttribute("Name", typeName);
                xl.SetAttribute("Value", type.ToString());
                xl.SetAttribute("Size", typeSize);
                nodeFlashType.AppendChild(xl);
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Finds the first Member whose Name equals typeName, using the case-sensitive ordinal
        /// comparison of string.Equals, sets its Size and returns true; Value is left as it was. It
        /// returns false when no Member matches, when the list or root is missing, or when a child
        /// is not an element and the cast throws. Only the in-memory document changes, so
        /// SaveXMLDoc must follow for the file to change.
        /// </summary>
        public static bool ModifyOneEXTFlashInfo(System.Xml.XmlDocument xmlDoc, string typeName, string typeSize)
        {
            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                System.Xml.XmlNode nodeFlashType = nodeConfiguration.SelectSingleNode("Bank3TypeList");

                System.Xml.XmlNodeList flashInfoList = nodeFlashType.ChildNodes;
                foreach (XmlNode flashInfoNode in flashInfoList)
                {
                    XmlElement flashElement = (XmlElement)flashInfoNode;
                    if (flashElement.GetAttribute("Name").Equals(typeName))
                    {
                        flashElement.SetAttribute("Size", typeSize);
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the first Member whose Name equals typeName. If none matches, or the list is
        /// missing, the document stays as it was, and no result is returned in either case.
        /// </summary>
        public static void DeleteOneEXTFlashInfo(System.Xml.XmlDocument xmlDoc, string typeName)
        {
            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                System.Xml.XmlNode nodeFlashType = nodeConfiguration.SelectSingleNode("Bank3TypeList");

                System.Xml.XmlNodeList flashInfoList = nodeFlashType.ChildNodes;
                foreach (XmlNode flashInfoNode in flashInfoList)
                {
                    XmlElement flashElement = (XmlElement)flashInfoNode;
                    if (flashElement.GetAttribute("Name").Equals(typeName))
                    {
                        nodeFlashType.RemoveChild(flashElement);
                        // ChildNodes is a live view of the children, so the loop stops right after
                        // RemoveChild instead of going on through a list that has just shrunk. For
                        // the same reason only the first of several same-named Members is removed.
                        break;
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Fills three parallel lists so that index i in each describes the same Member. The lists
        /// are cleared first, so they end up empty when Bank3TypeList is missing. Name and Size
        /// come back as raw attribute text, with an empty string for a missing attribute. Value
        /// goes through ShareParameter.IntParse with NumberStyles.HexNumber.
        /// </summary>
        public static void GetEXTFlashInfo(System.Xml.XmlDocument xmlDoc, ref List<String> typeName, ref List<int> typeValue, ref List<string> typeSize) 
        {
            typeName.Clear();
            typeValue.Clear();
            typeSize.Clear();

            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                System.Xml.XmlNode nodeFlashType = nodeConfiguration.SelectSingleNode("Bank3TypeList");

                // Members are read in document order, which is the order in which AddEXTFlashInfo
                // and AddOneEXTFlashInfo appended them.
                System.Xml.XmlNodeList flashInfoList = nodeFlashType.ChildNodes;

                foreach (XmlNode flashInfoNode in flashInfoList)
                {
                    XmlElement flashElement = (XmlElement)flashInfoNode;
                    string strValue  =  flashElement.GetAttribute("Value");
                    // If IntParse throws for this Member, the catch ends the whole read before any
                    // of its three values is added. The three lists therefore always stay the same
                    // length and hold only the members read before the failing one.
                    int value = ShareParameter.IntParse(strValue,System.Globalization.NumberStyles.HexNumber);
                    string name = flashElement.GetAttribute("Name") as string;
                    string size = flashElement.GetAttribute("Size") as string;

                    typeName.Add(name);
                    typeValue.Add(value);
                    typeSize.Add(size);

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the MultiFileList under Configuration with one Member per entry, each carrying
        /// Path and Address attributes. StartAddress is written with the format X8, eight uppercase
        /// hex digits without a prefix: 0x8000000 becomes 08000000 and 0x1A2B becomes 00001A2B.
        /// Errors, such as a missing root, are caught, and the document is left in whatever state
        /// it had reached.
        /// </summary>
        public static void AddMultiFileInfo(XmlDocument xmlDoc, List<FileInfo> listFileInfo)
        {
            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                System.Xml.XmlNode nodeMultiFile = nodeConfiguration.SelectSingleNode("MultiFileList");
                 
                if(nodeMultiFile!=null)
                    nodeConfiguration.RemoveChild(nodeMultiFile);

                System.Xml.XmlElement xeTypeList = null;
                // The old list has already been removed at this point, so an empty input still
                // clears the stored files and leaves no MultiFileList rather than an empty one.
                if (listFileInfo.Count > 0)
                {
                    xeTypeList = xmlDoc.CreateElement("MultiFileList");
                }
                else
                    return;

                for (int i=0 ;i < listFileInfo.Count ; i++)
                {
                    XmlElement xl = xmlDoc.CreateElement("Member");
                    xl.SetAttribute("Path", listFileInfo[i].FilePath);
                    xl.SetAttribute("Address", listFileInfo[i].StartAddress.ToString("X8"));
                    xeTypeList.AppendChild(xl);

                    // The same element is appended on every pass. AppendChild on a node that is
                    // already in the tree moves it, so after the loop Configuration holds exactly
                    // one MultiFileList, added on the first pass.
                    nodeConfiguration.AppendChild(xeTypeList);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Reads every Member under MultiFileList into three parallel lists of raw strings: Path,
        /// Address and Type. Address stays as the hex text that AddMultiFileInfo wrote, such as
        /// 08000000, and is not parsed here. Members written by AddMultiFileInfo have no Type
        /// attribute, so GetAttribute gives an empty string for them. The lists are cleared first.
        /// </summary>
        public static void GetMultiFileInfo(System.Xml.XmlDocument xmlDoc, ref List<string> pathList , ref List<string> adressList , ref List<string> typeList)
        {
            pathList.Clear();
            adressList.Clear();
            typeList.Clear();
            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                System.Xml.XmlNode nodeMultiFile = nodeConfiguration.SelectSingleNode("MultiFileList");

                // No MultiFileList is exactly what AddMultiFileInfo leaves after an empty input,
                // so the reader returns empty lists rather than treating this as an error.
                if (nodeMultiFile == null)
                    return;

                System.Xml.XmlNodeList mutilFileList = nodeMultiFile.ChildNodes;

                if (mutilFileList == null)
                    return;

                foreach (XmlNode mutilFileNode in mutilFileList)
                {
                    // A non-element child, such as a comment, makes this cast throw. The catch
                    // then keeps whatever was collected before it, with the three lists still the
                    // same length.
                    XmlElement mutilFileElement = (XmlElement)mutilFileNode;

                    string path = mutilFileElement.GetAttribute("Path") as string;
                    string address = mutilFileElement.GetAttribute("Address") as string;
                    string type = mutilFileElement.GetAttribute("Type") as string;

                    pathList.Add(path);
                    adressList.Add(address);
                    typeList.Add(type);

                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Does the same rebuild as AddMultiFileInfo for the QSPI_FileList element. Any existing
        /// list is removed, an empty input leaves none, and each file becomes a Member with a Path
        /// and an X8 hex Address. Because the two elements are separate, each set of files is
        /// replaced without touching the other.
        /// </summary>
        public static void AddQSPIFileInfo(XmlDocument xmlDoc, List<FileInfo> listFileInfo)
        {
            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                System.Xml.XmlNode nodeQSPIFile = nodeConfiguration.SelectSingleNode("QSPI_FileList");

                if (nodeQSPIFile != null)
                    nodeConfiguration.RemoveChild(nodeQSPIFile);

                System.Xml.XmlElement xeTypeList = null;
                if (listFileInfo.Count > 0)
                {
                    xeTypeList = xmlDoc.CreateElement("QSPI_FileList");
                }
                else
                    return;

                for (int i = 0; i < listFileInfo.Count; i++)
                {
                    XmlElement xl = xmlDoc.CreateElement("Member");
                    xl.SetAttribute("Path", listFileInfo[i].FilePath);
                    xl.SetAttribute("Address", listFileInfo[i].StartAddress.ToString("X8"));
                    xeTypeList.AppendChild(xl);

                    // As in AddMultiFileInfo, the repeated appends only move the one list element,
                    // so exactly one QSPI_FileList results.
                    nodeConfiguration.AppendChild(xeTypeList);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets up the main scalar settings in two passes. The first pass appends one empty element
        /// per setting directly under Configuration. The second finds each one with a '//' search
        /// and appends a child of the same name that holds the default, giving pairs such as
        /// &lt;Speed&gt;&lt;Speed&gt;4000&lt;/Speed&gt;&lt;/Speed&gt;. Readers see the default
        /// because InnerText includes descendant text. The first SetXMLNodeInnerText on an element
        /// flattens it to plain text. There is no try block, so a missing Configuration root throws
        /// to the caller.
        /// </summary>
        public static void AddInfo(XmlDocument xmlDoc)
        {
            System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
            AppendXMLNode(xmlDoc , nodeConfiguration, "LinkType", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Language", "");
            AppendXMLNode(xmlDoc , nodeConfiguration, "Port", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Speed", "");
            AppendXMLNode(xmlDoc , nodeConfiguration, "Address", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Size1", "");
            AppendXMLNode(xmlDoc , nodeConfiguration, "Bank3En", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3Size", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3TypeName", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3TypeValue", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3FLASHDA", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3Remap", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ResetMode", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "BitMode", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadEraseType", ""); 
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadBLEEraseType", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadBLEDisableFAP", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadBLEEnableFAP", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadVerifyFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadSNFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadSNAddr", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadSNStep", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadSNLastNum", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadResetRunFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadDisableFAP", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadEnableFAP", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadEnableFAPLevel", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadButtomFree", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadMacFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadMacAddr", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadMacAutoIncrease", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadMacLastValue", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ButtomFreeWaitTime", "");

            AppendXMLNode(xmlDoc, nodeConfiguration, "i128KBEraseTime", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "i256KBEraseTime", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "i512KBEraseTime", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "i1024KBEraseTime", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadUserSystemDataFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration,"DownloadUserSystemDataFilePath","");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadDisableSlib", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadEnableSlib", "");

            
            AppendXMLNode(xmlDoc, nodeConfiguration, "MCUSerialSelectIndex", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "FlashCRCPositionIndex", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "FlashCRCStartSectorIndex", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "FlashCRCEndSectorIndex", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugReadAddress", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugReadLength", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugReadBit", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugWriteAddress", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugWriteLength", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugWriteBit", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ShowFWUpgradeBox", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ShowVersionUpgradeBox", "");
            // Unlike the others, this element gets its value here, copied from
            // ShareParameter.URL_BASE_ADDR, and it has no nested child in the second pass below.
            AppendXMLNode(xmlDoc, nodeConfiguration, "URLBaseAddress", ShareParameter.URL_BASE_ADDR);


            


            // Each '//Name' search returns the first element of that name in document order, which
            // is the outer element just added, so each default lands inside it. If the document
            // already held an earlier element of the same name, for example from a second call,
            // the default would go into that one instead.
            nodeConfiguration = xmlDoc.SelectSingleNode("//LinkType");
            AppendXMLNode(xmlDoc, nodeConfiguration, "LinkType", "AT-Link"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Language");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Language", ""); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Port");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Port", "SWD"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Speed");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Speed", "4000"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Address");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Address", "08000000"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Size1");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Size1", "100"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Bank3En");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3En", "false"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Bank3Size");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3Size", ""); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Bank3TypeName");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3TypeName", "");
            nodeConfiguration = xmlDoc.SelectSingleNode("//Bank3TypeValue");
            // Bank3TypeValue defaults to 1 while Bank3TypeName stays empty. LoadValue reads this
            // value only when the name is non-empty, and otherwise sets the type to 1 anyway.
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3TypeValue", "1");
            nodeConfiguration = xmlDoc.SelectSingleNode("//Bank3FLASHDA");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3FLASHDA", "0"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Bank3Remap");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Bank3Remap", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ResetMode");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ResetMode", "0"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//BitMode");
            AppendXMLNode(xmlDoc, nodeConfiguration, "BitMode", "0"); 

            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadEraseType");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadEraseType", "1");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadBLEEraseType");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadBLEEraseType", "1");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadBLEDisableFAP");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadBLEDisableFAP", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadBLEEnableFAP");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadBLEEnableFAP", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadVerifyFlag");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadVerifyFlag", "1");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadSNFlag");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadSNFlag", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadSNAddr");
            // The address is stored as 08010000 without a 0x prefix. LoadValue reads
            // DownloadSNAddr with NumberStyles.HexNumber and, if that throws, falls back to the
            // matching number 0x08010000.
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadSNAddr", "08010000");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadSNStep");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadSNStep", "1");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadSNLastNum");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadSNLastNum", "1");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadMacFlag");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadMacFlag", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadMacAddr");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadMacAddr", "00027FF0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadMacAutoIncrease");
            // Boolean settings store the text true or false because LoadValue reads them with
            // Convert.ToBoolean, which accepts those words in any letter case but rejects 0, 1 and
            // empty text.
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadMacAutoIncrease", "false");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadMacLastValue");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadMacLastValue", "0");

            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadResetRunFlag");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadResetRunFlag", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadDisableFAP");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadDisableFAP", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadEnableFAP");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadEnableFAP", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadEnableFAPLevel");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadEnableFAPLevel", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadButtomFree");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadButtomFree", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ButtomFreeWaitTime");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ButtomFreeWaitTime", "0");




            // The four erase times are stored as plain digits. LoadValue reads them without a
            // NumberStyles argument and, when parsing throws, falls back to these same numbers:
            // 2000, 4000, 8000 and 10000.
            nodeConfiguration = xmlDoc.SelectSingleNode("//i128KBEraseTime");
            AppendXMLNode(xmlDoc, nodeConfiguration, "i128KBEraseTime", "2000");
            nodeConfiguration = xmlDoc.SelectSingleNode("//i256KBEraseTime");
            AppendXMLNode(xmlDoc, nodeConfiguration, "i256KBEraseTime", "4000");
            nodeConfiguration = xmlDoc.SelectSingleNode("//i512KBEraseTime");
            AppendXMLNode(xmlDoc, nodeConfiguration, "i512KBEraseTime", "8000");
            nodeConfiguration = xmlDoc.SelectSingleNode("//i1024KBEraseTime");
            AppendXMLNode(xmlDoc, nodeConfiguration, "i1024KBEraseTime", "10000");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadUserSystemDataFlag");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadUserSystemDataFlag", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadUserSystemDataFilePath");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadUserSystemDataFilePath", "");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadDisableSlib");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadDisableSlib", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//DownloadEnableSlib");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownloadEnableSlib", "0");


            nodeConfiguration = xmlDoc.SelectSingleNode("//MCUSerialSelectIndex");
            AppendXMLNode(xmlDoc, nodeConfiguration, "MCUSerialSelectIndex", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//FlashCRCPositionIndex");
            AppendXMLNode(xmlDoc, nodeConfiguration, "FlashCRCPositionIndex", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//FlashCRCStartSectorIndex");
            AppendXMLNode(xmlDoc, nodeConfiguration, "FlashCRCStartSectorIndex", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//FlashCRCEndSectorIndex");
            AppendXMLNode(xmlDoc, nodeConfiguration, "FlashCRCEndSectorIndex", "0");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ATLinkDebugReadAddress");
            // The six ATLink debug values are read back by ShareParameter.StringToUInt32 with 16
            // as its second argument. LoadValue's fallbacks, 0x08000000, 4 and 1, mirror the
            // values written here.
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugReadAddress", "08000000");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ATLinkDebugReadLength");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugReadLength", "4");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ATLinkDebugReadBit");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugReadBit", "1");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ATLinkDebugWriteAddress");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugWriteAddress", "08000000");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ATLinkDebugWriteLength");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugWriteLength", "4");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ATLinkDebugWriteBit");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ATLinkDebugWriteBit", "1");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ShowFWUpgradeBox");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ShowFWUpgradeBox", "true");
            nodeConfiguration = xmlDoc.SelectSingleNode("//ShowVersionUpgradeBox");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ShowVersionUpgradeBox", "true");
        }

        /// <summary>
        /// Copies the settings that AddInfo writes from xmlDoc into the static fields of
        /// ShareParameter, and writes nothing back to the document. String settings are taken as
        /// they are and become empty when their element is missing. Each numeric or boolean setting
        /// is converted in its own try block, so if one conversion throws, only that field takes
        /// its fallback and the rest still load. Each fallback equals the default that AddInfo
        /// writes for the same element.
        /// </summary>
        public static void LoadValue(System.Xml.XmlDocument xmlDoc)
        {
            // Paths are given as "/Name" and widened to "//Name" by GetXMLNodeInnerText, so each
            // one finds the first element of that name anywhere, including the outer element of
            // AddInfo's nested pairs.
            ShareParameter.LinkType = OperateXML.GetXMLNodeInnerText(xmlDoc, "/LinkType");
            // JLinkPath is not stored in the document and is cleared on every load.
            ShareParameter.JLinkPath = "";
            ShareParameter.Language = OperateXML.GetXMLNodeInnerText(xmlDoc, "/Language");
            ShareParameter.Port = OperateXML.GetXMLNodeInnerText(xmlDoc, "/Port");
            ShareParameter.Address1 = OperateXML.GetXMLNodeInnerText(xmlDoc, "/Address");
            ShareParameter.Size1 = OperateXML.GetXMLNodeInnerText(xmlDoc, "/Size1");
            ShareParameter.Speed = OperateXML.GetXMLNodeInnerText(xmlDoc, "/Speed");
            ShareParameter.Bank3En = OperateXML.GetXMLNodeInnerText(xmlDoc, "/Bank3En");
            ShareParameter.Bank3Size = OperateXML.GetXMLNodeInnerText(xmlDoc, "/Bank3Size");
            ShareParameter.Bank3TypeName = OperateXML.GetXMLNodeInnerText(xmlDoc, "/Bank3TypeName");
            ShareParameter.Bank3FLASHDA = OperateXML.GetXMLNodeInnerText(xmlDoc, "/Bank3FLASHDA");

            // The file path is copied as text; nothing here checks that the file exists.
            ShareParameter.DownloadUserSystemDataFilePath = OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadUserSystemDataFilePath");
            
            try
            {
                // Flags, addresses and counts are parsed with NumberStyles.HexNumber. The erase
                // times, the wait time and the index fields further down use the IntParse overload
                // without a style.
                ShareParameter.DownloadUserSystemDataFlag = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadUserSystemDataFlag"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadUserSystemDataFlag = 0;
            }

            try
            {
                ShareParameter.i128KBEraseTime = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/i128KBEraseTime"));
            }
            catch
            {
                ShareParameter.i128KBEraseTime = 2000;
            }

            try
            {
                ShareParameter.i256KBEraseTime = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/i256KBEraseTime"));
            }
            catch
            {
                ShareParameter.i256KBEraseTime = 4000;
            }

            try
            {
                ShareParameter.i512KBEraseTime = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/i512KBEraseTime"));
            }
            catch
            {
                ShareParameter.i512KBEraseTime = 8000;
            }

            try
            {
                ShareParameter.i1024KBEraseTime = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/i1024KBEraseTime"));
            }
            catch
            {
                ShareParameter.i1024KBEraseTime = 10000;
            }

            // With no Bank3TypeName, the stored Bank3TypeValue is ignored and the type is set to
            // 1, so the stored value is used only when a name comes with it.
            if (string.IsNullOrEmpty(ShareParameter.Bank3TypeName))
            {
                ShareParameter.Bank3TypeName = "";
                ShareParameter.Bank3Type = 1;
            }
            else
            {
                try
                {
                    // If the stored text fails to parse, the type falls back to 1, the same value
                    // used when no name is set.
                    ShareParameter.Bank3Type = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/Bank3TypeValue"), System.Globalization.NumberStyles.HexNumber);
                }
                catch
                {
                    ShareParameter.Bank3Type = 1;
                }
            }

            try
            {
                ShareParameter.ResetMode = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ResetMode"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.ResetMode = 0;
            }
            try
            {
                ShareParameter.BitMode = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/BitMode"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.BitMode = 0;
            }

            try
            {
                ShareParameter.DownloadEraseType = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadEraseType"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadEraseType = 1;
            }

            try
            {
                ShareParameter.DownloadBLEEraseType = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadBLEEraseType"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadBLEEraseType = 1;
            }

            try
            {
                ShareParameter.DownloadBLEDisableFAP = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadBLEDisableFAP"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadBLEDisableFAP = 0;
            }

            try
            {
                ShareParameter.DownloadBLEEnableFAP = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadBLEEnableFAP"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadBLEEnableFAP = 0;
            }

            try
            {
                ShareParameter.DownloadVerifyFlag = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadVerifyFlag"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadVerifyFlag = 1;
            }

            try
            {
                ShareParameter.ButtomFreeWaitTime = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ButtomFreeWaitTime"));
            }
            catch
            {
                ShareParameter.ButtomFreeWaitTime = 0;
            }
            try
            {
                ShareParameter.DownloadButtomFree = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadButtomFree"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadButtomFree = 0;
            }
            try
            {
                ShareParameter.DownloadDisableFAP = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadDisableFAP"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadDisableFAP = 0;
            }
            try
            {
                ShareParameter.DownloadEnableFAP = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadEnableFAP"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadEnableFAP = 0;
            }
            try
            {
                ShareParameter.DownloadEnableFAPLevel = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadEnableFAPLevel"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadEnableFAPLevel = 0;
            }
            try
            {
                ShareParameter.DownloadSNFlag = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadSNFlag"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadSNFlag = 0;
            }
            try
            {
                // The address is hex text without a prefix, such as 08010000. The fallback
                // 0x08010000 is the same number that AddInfo stores as text.
                ShareParameter.DownloadSNAddr = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadSNAddr"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadSNAddr = 0x08010000;
            }
            try
            {
                ShareParameter.DownloadSNStep = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadSNStep"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadSNStep = 1;
            }
            try
            {
                ShareParameter.DownloadSNLastNum = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadSNLastNum"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadSNLastNum = 1;
            }
            try
            {
                ShareParameter.DownloadResetRunFlag = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadResetRunFlag"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadResetRunFlag = 0;
            }
            try
            {
                ShareParameter.Bank3Remap = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/Bank3Remap"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.Bank3Remap = 0;
            }
            try
            {
                 ShareParameter.DownloadDisableSlib= ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadDisableSlib"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadDisableSlib = 0;
            }
            try
            {
                ShareParameter.DownloadEnableSlib = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadEnableSlib"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadEnableSlib= 0;
            }
            try
            {
                // The MCU and CRC index fields use the overload without a NumberStyles argument,
                // unlike the flags above, and each falls back to 0.
                ShareParameter.MCUSerialSelectIndex = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/MCUSerialSelectIndex"));
            }
            catch
            {
                ShareParameter.MCUSerialSelectIndex = 0;
            }

            try
            {
                ShareParameter.FlashCRCPositionIndex = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/FlashCRCPositionIndex"));
            }
            catch
            {
                ShareParameter.FlashCRCPositionIndex = 0;
            }
            try
            {
                ShareParameter.FlashCRCStartSectorIndex = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/FlashCRCStartSectorIndex"));
            }
            catch
            {
                ShareParameter.FlashCRCStartSectorIndex = 0;
            }
            try
            {
                ShareParameter.FlashCRCEndSectorIndex = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/FlashCRCEndSectorIndex"));
            }
            catch
            {
                ShareParameter.FlashCRCEndSectorIndex = 0;
            }
            try
            {
                // StringToUInt32 gets 16 as its second argument here, as in the other ATLink debug
                // fields, so all six use the hex text form that AddInfo writes, such as 08000000.
                ShareParameter.ATLinkDebugReadAddress = ShareParameter.StringToUInt32(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ATLinkDebugReadAddress"), 16);
            }
            catch
            {
                ShareParameter.ATLinkDebugReadAddress = 0x08000000;
            }
            try
            {
                ShareParameter.ATLinkDebugReadLength = ShareParameter.StringToUInt32(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ATLinkDebugReadLength"),16);
            }
            catch
            {
                ShareParameter.ATLinkDebugReadLength = 4;
            }
            try
            {
                ShareParameter.ATLinkDebugReadBit = ShareParameter.StringToUInt32(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ATLinkDebugReadBit"), 16);
            }
            catch
            {
                ShareParameter.ATLinkDebugReadBit = 1;
            }
            try
            {
                ShareParameter.ATLinkDebugWriteAddress = ShareParameter.StringToUInt32(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ATLinkDebugWriteAddress"), 16);
            }
            catch
            {
                ShareParameter.ATLinkDebugWriteAddress = 0x08000000;
            }
            try
            {
                ShareParameter.ATLinkDebugWriteLength = ShareParameter.StringToUInt32(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ATLinkDebugWriteLength"), 16);
            }
            catch
            {
                ShareParameter.ATLinkDebugWriteLength = 4;
            }
            try
            {
                ShareParameter.ATLinkDebugWriteBit = ShareParameter.StringToUInt32(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ATLinkDebugWriteBit"), 16);
            }
            catch
            {
                ShareParameter.ATLinkDebugWriteBit = 1;
            }

            try
            {
                ShareParameter.DownloadMacFlag = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadMacFlag"), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadMacFlag = 0;
            }
            try
            {
                // The fallback 0x00027FF0 is the number that AddInfo writes as the hex text
                // 00027FF0.
                ShareParameter.DownloadMacAddr = ShareParameter.IntParse(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadMacAddr"),System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                ShareParameter.DownloadMacAddr = 0x00027FF0;
            }
            try
            {
                // Convert.ToBoolean accepts only true or false, in any letter case. A missing
                // element gives an empty string, which throws FormatException, and the setting
                // lands on false here.
                ShareParameter.DownloadMacAutoIncrease = Convert.ToBoolean(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadMacAutoIncrease"));
            }
            catch
            {
                ShareParameter.DownloadMacAutoIncrease = false;
            }
            try
            {
                // MacLastValue alone uses the 64-bit converter, StringToUInt64, with the same
                // second argument of 16 as the ATLink fields.
                ShareParameter.DownloadMacLastValue = ShareParameter.StringToUInt64(OperateXML.GetXMLNodeInnerText(xmlDoc, "/DownloadMacLastValue"), 16);
            }
            catch
            {
                ShareParameter.DownloadMacLastValue = 0;
            }

            try
            {
                // An empty or unrecognised value throws in Convert.ToBoolean, so these two
                // settings fall back to true, unlike DownloadMacAutoIncrease, which falls back to
                // false.
                ShareParameter.ShowFWUpgradeBox = Convert.ToBoolean(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ShowFWUpgradeBox"));
            }
            catch
            {
                ShareParameter.ShowFWUpgradeBox= true;
            }
            try
            {
                ShareParameter.ShowVersionUpgradeBox = Convert.ToBoolean(OperateXML.GetXMLNodeInnerText(xmlDoc, "/ShowVersionUpgradeBox"));
            }
            catch
            {
                ShareParameter.ShowVersionUpgradeBox = true;
            }
            // An older file without the setting downloads from the built-in address.
            ShareParameter.URLBaseAddress = OperateXML.GetXMLNodeInnerText(xmlDoc, "/URLBaseAddress");
            if (string.IsNullOrEmpty(ShareParameter.URLBaseAddress))
                ShareParameter.URLBaseAddress = ShareParameter.URL_BASE_ADDR;
        }

        /// <summary>
        /// Opens the file at XmlFileName, separately from any document already in memory, and
        /// returns the text of Configuration/FileVersion. A file that will not load, a missing
        /// FileVersion and a root not named Configuration all give an empty string; the last case
        /// arrives through a null reference caught below.
        /// </summary>
        public static String GetXMLVersion(String XmlFileName)
        {
            try
            {
                XmlDocument xmlDoc = LoadXMLFile(XmlFileName);
                if (xmlDoc == null)
                    return  string.Empty;
                    
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                // The version is looked up as a direct child of the root, not by a descendant
                // search as in GetXMLNodeInnerText.
                System.Xml.XmlNode nodeVersion = nodeConfiguration.SelectSingleNode("FileVersion");

                if(nodeVersion == null)
                    return string.Empty;

                return nodeVersion.InnerText;
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Loads the file at XmlFileName and searches the children of Configuration/strNode1 for
        /// the first one that has a direct child whose whole text equals strNode2. It returns the
        /// text of that entry's strNode3 child. For example, with strNode1 List, strNode2 B and
        /// strNode3 Url, in
        /// &lt;List&gt;&lt;Item&gt;&lt;Id&gt;A&lt;/Id&gt;&lt;Url&gt;u1&lt;/Url&gt;&lt;/Item&gt;&lt;Item&gt;&lt;Id&gt;B&lt;/Id&gt;&lt;Url&gt;u2&lt;/Url&gt;&lt;/Item&gt;&lt;/List&gt;
        /// the second Item matches and u2 is returned. No match, no strNode3 child, a failed load
        /// or a missing strNode1 all give an empty string.
        /// </summary>
        public static String GetURLDownloadXMLElement(String XmlFileName,string strNode1, string strNode2, string strNode3)
        {
            try
            {
                XmlDocument xmlDoc = LoadXMLFile(XmlFileName);
                if (xmlDoc == null)
                    return  string.Empty;
                   
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                // A missing strNode1 gives null here, and the ChildNodes access below throws,
                // which the catch turns into an empty string.
                System.Xml.XmlNode nodeVersion = nodeConfiguration.SelectSingleNode(strNode1);

                System.Xml.XmlNodeList nodeList = nodeVersion.ChildNodes;

               String  strName = string.Empty;

                XmlNode updateNode = null;
                foreach (System.Xml.XmlNode node in nodeList)
                {

                    System.Xml.XmlNodeList childList = node.ChildNodes;
                    foreach (System.Xml.XmlNode childNode in childList)
                    { 
                        // The comparison is exact and case-sensitive on InnerText, so whitespace
                        // around the stored text prevents a match.
                        if(childNode.InnerText == strNode2)
                        {
                            updateNode = node;
                            break;
                        }
                    }

                    if (updateNode != null)
                    {
                        // The inner break only leaves the loop over the children. This check ends
                        // the outer loop too, so the first matching entry in document order wins.
                        break;
                    }
                }

                if (updateNode != null)
                {
                    // strNode3 is an XPath relative to the matched entry, so a plain name selects
                    // that entry's direct child of that name.
                    System.Xml.XmlNode urlNode = updateNode.SelectSingleNode(strNode3);

                    if (urlNode != null)
                        strName = urlNode.InnerText;
                }

                return strName;
            }
            catch
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Appends the project-parameter elements under Configuration, all with empty text. Each is
        /// a single direct child, without the nested default pair that AddInfo builds, so reading
        /// any of them before it is set gives an empty string. There is no try block, so a missing
        /// Configuration root throws to the caller.
        /// </summary>
        public static void AddParametersInfo(System.Xml.XmlDocument xmlDoc)
        {
            System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ProjectName", ""); //工程名称 
            AppendXMLNode(xmlDoc, nodeConfiguration, "MCUType", ""); //目标芯片系列 
            AppendXMLNode(xmlDoc, nodeConfiguration, "MCUNameType", ""); //目标芯片类型 


            AppendXMLNode(xmlDoc, nodeConfiguration, "EraseOption", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownLoadTimesFlag", ""); //多次烧录标志 
            AppendXMLNode(xmlDoc, nodeConfiguration, "DownLoadTimes", ""); //多次烧录次数 
            AppendXMLNode(xmlDoc, nodeConfiguration, "InterfaceType", ""); //接口类型，SWD,JTAG等 
            AppendXMLNode(xmlDoc, nodeConfiguration, "EncryptionFlag", ""); //程序加密标志 
            AppendXMLNode(xmlDoc, nodeConfiguration, "VerifyFlag", ""); //烧录返回校验标志 
            AppendXMLNode(xmlDoc, nodeConfiguration, "ResetAndRunFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "ResetAndRunType", ""); //芯片复位后是否运行标志以及复位后在bootloader中停留的时间 
            AppendXMLNode(xmlDoc, nodeConfiguration, "WriteUserSystemDataFlag", ""); //用户区参数烧录标志 
            AppendXMLNode(xmlDoc, nodeConfiguration, "UserSystemDataPath", ""); //用户区参数配置文件路径 
            AppendXMLNode(xmlDoc, nodeConfiguration, "FAPFlag", ""); //FAP锁定使能标志 
            AppendXMLNode(xmlDoc, nodeConfiguration, "FAPType", ""); //FAP等级 
            AppendXMLNode(xmlDoc, nodeConfiguration, "APModeFlag", ""); //AP通讯模式使能标志 
            AppendXMLNode(xmlDoc, nodeConfiguration, "APModeKeys", ""); //AP通讯模式密码 
            AppendXMLNode(xmlDoc, nodeConfiguration, "SNNumFlag", ""); //芯片SN烧录标志 
            AppendXMLNode(xmlDoc, nodeConfiguration, "SNAddress", ""); //芯片SN烧录地址 
            AppendXMLNode(xmlDoc, nodeConfiguration, "SNInitValue", ""); //芯片SN烧录初值 
            AppendXMLNode(xmlDoc, nodeConfiguration, "SNStepValue", ""); //芯片SN烧录初值增加量 
            AppendXMLNode(xmlDoc, nodeConfiguration, "MacFlag", ""); //芯片Mac烧录标志 
            AppendXMLNode(xmlDoc, nodeConfiguration, "MacAddress", ""); //芯片Mac烧录地址 
            AppendXMLNode(xmlDoc, nodeConfiguration, "MacInitValue", ""); //芯片Mac烧录初值 
            AppendXMLNode(xmlDoc, nodeConfiguration, "MacAutoIncreaseValue", ""); //芯片Mac烧录后自动保存累加值标志 

            AppendXMLNode(xmlDoc, nodeConfiguration, "SPIMType", ""); //SPIM类型 
            AppendXMLNode(xmlDoc, nodeConfiguration, "SPIMSize", ""); //SPIM容量 
            AppendXMLNode(xmlDoc, nodeConfiguration, "SPIMFlashDA", ""); //SPIM Flash数据缓存使能 
            AppendXMLNode(xmlDoc, nodeConfiguration, "SPIMRemap", ""); //SPIM重映射开始地址 

            AppendXMLNode(xmlDoc, nodeConfiguration, "SlibEnableFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "SlibEnablePassword", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "SlibDisableFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "SlibDisablePassword", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "SlibPos", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "SlibStartSector", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "SlibStartDataSector", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "SlibEndSector", "");

            AppendXMLNode(xmlDoc, nodeConfiguration, "BLEEraseOption", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "BLEFAPFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "WriteOTPDataFlag", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "OTPDataPath", "");
        }


        /// <summary>
        /// Loads the file at XmlFileName. For each top-level element whose name attribute equals
        /// QSPIType, it finds the children whose name attribute equals GPIOConfigName and collects
        /// the name attribute of each of their children. Matches from several sections are appended
        /// in document order, so duplicates are possible. It returns an empty list when nothing
        /// matches and null when the file will not load or any exception occurs, so callers must
        /// handle both results.
        /// </summary>
        public static List<String> GetGPIOConfigPinList(String XmlFileName,string QSPIType, string GPIOConfigName)
        {
            List<String> gpioList = new List<string>();
            try
            {
                XmlDocument xmlDoc = LoadXMLFile(XmlFileName);
                if (xmlDoc == null)
                    return null;

                System.Xml.XmlElement root = xmlDoc.DocumentElement;
                // foreach casts each child of the root to XmlElement, so a comment or text node at
                // this level throws and the method returns null. The same holds for the two inner
                // levels, which cast explicitly.
                foreach (System.Xml.XmlElement element in root)
                {
                    // Sections are matched on their name attribute, not their element name, so any
                    // top-level element can match, and every match adds its pins.
                    if (element.GetAttribute("name") == QSPIType)
                    {
                        System.Xml.XmlNodeList listGPIOConfig = element.ChildNodes;

                        
                        foreach (System.Xml.XmlNode node in listGPIOConfig)
                        {

                            System.Xml.XmlElement element1 = (System.Xml.XmlElement)node;
                            if (element1.GetAttribute("name") == GPIOConfigName)
                            {
                                // The pins are the children of the matched GPIO config, and their
                                // name attributes are added in document order.
                                System.Xml.XmlNodeList listGPIOPin = node.ChildNodes;
                                foreach (System.Xml.XmlNode node1 in listGPIOPin)
                                {
                                    System.Xml.XmlElement element2 = (System.Xml.XmlElement)node1;
                                    gpioList.Add(element2.GetAttribute("name"));

                                    
                                }
                            }
                            
                        }

                    }
                }

                return gpioList;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Loads the file at XmlFileName and appends to listQSPIConfig one QSPI_CONFIG per
        /// top-level QSPIType element. Each holds the element's name, its hex baseAddress and three
        /// lists built from its AddressRange, ClockEnable and GPIOConfig children. The list is not
        /// cleared first. The method returns true once the whole file is read, even when no
        /// QSPIType exists, and false on a failed load or any parse error; after such an error the
        /// list keeps the configurations completed before it.
        /// </summary>
        public static bool GetQSPIConfig(String XmlFileName, ref List<QSPI_CONFIG> listQSPIConfig)
        {
            try
            {
                XmlDocument xmlDoc = LoadXMLFile(XmlFileName);
                if (xmlDoc == null)
                    return false;

                System.Xml.XmlElement root = xmlDoc.DocumentElement;
                foreach (System.Xml.XmlElement element in root)
                {

                    // Only elements named QSPIType are read here, whereas GetGPIOConfigPinList
                    // matches on the name attribute of any top-level element.
                    if (element.Name != "QSPIType")
                        continue;
                    // QSPI_CONFIG is declared without new and filled field by field, which C#
                    // allows only for a value type. Every field must be assigned before the Add
                    // below copies it into the list. The three lists inside are references, so the
                    // copy shares them.
                    QSPI_CONFIG qspiConfig ;
                    qspiConfig.QSPISelect = element.GetAttribute("name") ;
                    // Hex attributes are parsed with UInt32.Parse and NumberStyles.HexNumber. This
                    // accepts digits such as 08000000 but throws on a 0x prefix or an empty value,
                    // which ends the whole read with false.
                    qspiConfig.baseAddr = UInt32.Parse(element.GetAttribute("baseAddress"),System.Globalization.NumberStyles.HexNumber);
                    qspiConfig.listClockEnable = new List<ClockEnbaleConfig>();
                    qspiConfig.listAddressRange = new List<ADDRESS_RANGE>();
                    qspiConfig.listQSPI_GPIO = new List<QSPI_GPIO_CONFIG>();
                     System.Xml.XmlNodeList listChildNode = element.ChildNodes;

                     foreach (System.Xml.XmlNode node in listChildNode)
                     {
                         // Children with other names, including comment nodes, fall through every
                         // branch and are skipped.
                         if (node.Name == "AddressRange")
                         {
                             System.Xml.XmlNodeList listAddress = node.ChildNodes;
                             foreach (System.Xml.XmlNode addressRangeNode in listAddress)
                             {
                                 ADDRESS_RANGE addressRange;
                                 System.Xml.XmlElement addressElement = (System.Xml.XmlElement)addressRangeNode;
                                 addressRange.name = addressElement.GetAttribute("name");
                                 // Start and end addresses are both parsed as hex, so startAddress
                                 // 90000000 gives 0x90000000.
                                 addressRange.startAddr = UInt32.Parse(addressElement.GetAttribute("startAddress"), System.Globalization.NumberStyles.HexNumber);
                                 addressRange.endAddr = UInt32.Parse(addressElement.GetAttribute("endAddress"), System.Globalization.NumberStyles.HexNumber);

                                 qspiConfig.listAddressRange.Add(addressRange);
                             }
                         }
                         else if(node.Name == "ClockEnable")
                         {
                             // A fresh list replaces the one created above, so if an element has
                             // more than one ClockEnable child, only the last one's entries
                             // remain.
                             qspiConfig.listClockEnable = new List<ClockEnbaleConfig>();
                             System.Xml.XmlNodeList listClock = node.ChildNodes;
                             foreach (System.Xml.XmlNode clockNode in listClock)
                             {
                                 ClockEnbaleConfig clockEnbaleConfig;
                                 System.Xml.XmlElement clockEnableElement = (System.Xml.XmlElement)clockNode;
                                 clockEnbaleConfig.name = clockEnableElement.GetAttribute("name");
                                 clockEnbaleConfig.RegisterAddress = UInt32.Parse(clockEnableElement.GetAttribute("RegisterAddress"), System.Globalization.NumberStyles.HexNumber);
                                 clockEnbaleConfig.OperateBit = UInt32.Parse(clockEnableElement.GetAttribute("OperateBit"), System.Globalization.NumberStyles.HexNumber);
                                 clockEnbaleConfig.BitValue = UInt32.Parse(clockEnableElement.GetAttribute("BitValue"), System.Globalization.NumberStyles.HexNumber);
                                 // OnlyWrite must be an integer: Convert.ToInt32 followed by
                                 // ToBoolean turns 0 into false and any other number into true,
                                 // while text such as true throws.
                                 clockEnbaleConfig.OnlyWrite = Convert.ToBoolean(Convert.ToInt32(clockEnableElement.GetAttribute("OnlyWrite")));
                                 clockEnbaleConfig.remark = clockEnableElement.GetAttribute("Remark");

                                 qspiConfig.listClockEnable.Add(clockEnbaleConfig);
                             }
                         }
                         else if (node.Name == "GPIOConfig")
                         {
                             System.Xml.XmlElement gpioNode = (System.Xml.XmlElement)node;
                             QSPI_GPIO_CONFIG qspi_GPIO_CONFIG;
                             qspi_GPIO_CONFIG.GPIO_Name = gpioNode.GetAttribute("name");
                             qspi_GPIO_CONFIG.listPinConfig = new List<QSPI_PIN_CONFIG>();

                             System.Xml.XmlNodeList gpioConfigList = node.ChildNodes;
                             foreach (System.Xml.XmlNode pinConfigNode in gpioConfigList)
                             {
                                 System.Xml.XmlElement element2 = (System.Xml.XmlElement)pinConfigNode;
                                 QSPI_PIN_CONFIG pinConfig;
                                 pinConfig.listCEC = new List<ClockEnbaleConfig>();
                                 pinConfig.IO_Pin_Name = element2.GetAttribute("name");

                                 // Each pin carries its own list of register writes in listCEC,
                                 // built from the pin's children in document order.
                                 System.Xml.XmlNodeList listCEC = pinConfigNode.ChildNodes;
                                 foreach (System.Xml.XmlNode cecNode in listCEC)
                                 {
                                     // This entry starts from default because its name field is
                                     // not read from the XML, and the compiler requires every
                                     // field of a value type to be set before use. name therefore
                                     // stays null.
                                     ClockEnbaleConfig clockEnbaleConfig = default(ClockEnbaleConfig);
                                    System.Xml.XmlElement cecElement = (System.Xml.XmlElement)cecNode  ;
                                    clockEnbaleConfig.RegisterAddress = UInt32.Parse(cecElement.GetAttribute("RegisterAddress"), System.Globalization.NumberStyles.HexNumber);
                                    clockEnbaleConfig.OperateBit = UInt32.Parse(cecElement.GetAttribute("OperateBit"), System.Globalization.NumberStyles.HexNumber);
                                     clockEnbaleConfig.BitValue = UInt32.Parse(cecElement.GetAttribute("BitValue"), System.Globalization.NumberStyles.HexNumber);
                                     clockEnbaleConfig.OnlyWrite = Convert.ToBoolean(Convert.ToInt32(cecElement.GetAttribute("OnlyWrite")));
                                     clockEnbaleConfig.remark = cecElement.GetAttribute("Remark");
                                     pinConfig.listCEC.Add(clockEnbaleConfig);
                                 }
                                 qspi_GPIO_CONFIG.listPinConfig.Add(pinConfig);
                             }

                            qspiConfig.listQSPI_GPIO.Add(qspi_GPIO_CONFIG);
                         }


                    }

                    listQSPIConfig.Add(qspiConfig);
               }

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Loads the file at XmlFileName and appends to listQSPICmdType one QSPI_CMD_TYPE per child
        /// of the top-level list element chosen by type. Each command reads its name, cmdNo, if_use
        /// and busyBit attributes, and each of its children becomes a QSPI_CMD_STRUCT. The list is
        /// not cleared first. An unknown type leaves nodeName empty, so no element matches and the
        /// method returns true having added nothing. A failed load or any conversion error returns
        /// false and keeps the commands added before it.
        /// </summary>
        public static bool GetQSPICmdType(String XmlFileName, ref List<QSPI_CMD_TYPE> listQSPICmdType, QSPI_COMMAND_TYPE type)
        {
            String nodeName = "";
            if (type == QSPI_COMMAND_TYPE.ADVANCED_COMMAND)
            {
                nodeName = "QSPIConfigCmdList";
            }
            else if (type == QSPI_COMMAND_TYPE.CUSTOM_COMMAND)
            {
                nodeName = "QSPICustomCmdList";
            }
            else if (type == QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND)
            {
                nodeName = "QSPIOtherCmdList";
            }

            try
            {
                XmlDocument xmlDoc = LoadXMLFile(XmlFileName);
                if (xmlDoc == null)
                    return false;

                System.Xml.XmlElement root = xmlDoc.DocumentElement;
                foreach (System.Xml.XmlElement element in root)
                {
                    if (element.Name != nodeName)
                        continue;
                    System.Xml.XmlNodeList CommandList = element.ChildNodes;

                    foreach (System.Xml.XmlNode node in CommandList)
                    {
                        // Other methods assign fields of these entries through list indexers,
                        // which C# allows only for a class, so the objects added here are shared
                        // with every later holder of the list.
                        QSPI_CMD_TYPE qspiCommandType = new QSPI_CMD_TYPE();
                        System.Xml.XmlElement cmdElement = (System.Xml.XmlElement)node;
                        qspiCommandType.discription = cmdElement.GetAttribute("name");
                        // cmdNo and busyBit go through Convert.ToByte in decimal, so they must lie
                        // between 0 and 255; 256 throws OverflowException. if_use must be True or
                        // False in any letter case, the form that bool.ToString writes.
                        qspiCommandType.cmd_no = Convert.ToByte( cmdElement.GetAttribute("cmdNo"));
                        string flag = cmdElement.GetAttribute("if_use");
                        bool a = Convert.ToBoolean(flag);
                        qspiCommandType.if_use = Convert.ToBoolean(cmdElement.GetAttribute("if_use"));
                        qspiCommandType.busyBit = Convert.ToByte(cmdElement.GetAttribute("busyBit"));
                        qspiCommandType.listCmdStruct = new List<QSPI_CMD_STRUCT>();

                        System.Xml.XmlNodeList childCmdList = node.ChildNodes;
                        foreach (System.Xml.XmlNode cmdChildNode in childCmdList)
                        {
                            QSPI_CMD_STRUCT qspiCmdStruct = new QSPI_CMD_STRUCT();
                            System.Xml.XmlElement cmdStructElement = (System.Xml.XmlElement)cmdChildNode;
                            qspiCmdStruct.name = cmdStructElement.GetAttribute("name");
                            qspiCmdStruct.type = cmdStructElement.GetAttribute("type");

                            // value and defaultValue start out equal. Later loaders such as
                            // GetQSPICmdTypeValue overwrite value, and fall back to defaultValue
                            // when a stored value will not convert.
                            qspiCmdStruct.value = qspiCmdStruct.defaultValue = Convert.ToUInt32(cmdStructElement.GetAttribute("defaultValue"));
                            qspiCommandType.listCmdStruct.Add(qspiCmdStruct);
                        }

                        listQSPICmdType.Add(qspiCommandType);



                    }

                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the file at XmlFileName, updates the commands under the list element chosen by
        /// type from listQSPICmdType, and saves the result back to the same path. Commands are
        /// paired with list entries by cmdNo. For every type, each child element whose name
        /// attribute equals a struct name in the matching entry gets a value attribute holding that
        /// struct's current value. A failed load, or any exception before Save, leaves the file
        /// unwritten.
        /// </summary>
        public static void UpdateQSPICmdType(String XmlFileName, List<QSPI_CMD_TYPE> listQSPICmdType, QSPI_COMMAND_TYPE type)
        {
            String nodeName = "";
            if (type == QSPI_COMMAND_TYPE.ADVANCED_COMMAND)
            {
                nodeName = "QSPIConfigCmdList";
            }
            else if (type == QSPI_COMMAND_TYPE.CUSTOM_COMMAND)
            {
                nodeName = "QSPICustomCmdList";
            }
            else if (type == QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND)
            {
                nodeName = "QSPIOtherCmdList";
            }

            try
            {
                XmlDocument xmlDoc = LoadXMLFile(XmlFileName);
                if (xmlDoc == null)
                    return ;

                System.Xml.XmlElement root = xmlDoc.DocumentElement;
                // As in GetQSPICmdType, foreach casts the root's children to XmlElement, so a
                // comment at that level throws and skips the save.
                foreach (System.Xml.XmlElement element in root)
                {
                    if (element.Name != nodeName)
                        continue;
                    System.Xml.XmlNodeList CommandList = element.ChildNodes;

                    foreach (System.Xml.XmlNode node in CommandList)
                    {
                        System.Xml.XmlElement cmdElement = (System.Xml.XmlElement)node;
                        string cmdNo = cmdElement.GetAttribute("cmdNo");
                        string name = cmdElement.GetAttribute("name");
                        for (int i = 0; i < listQSPICmdType.Count; i++)
                        {
                            // cmdNo is converted again for each list entry. A value outside 0 to
                            // 255 throws and stops the whole update before anything is saved.
                            if (Convert.ToByte(cmdNo) == listQSPICmdType[i].cmd_no)
                            {
                                // Only custom commands have their name, if_use and busyBit
                                // attributes rewritten. Advanced and other commands keep those
                                // attributes and change only their child values.
                                if (type == QSPI_COMMAND_TYPE.CUSTOM_COMMAND)
                                {
                                    cmdElement.SetAttribute("name", listQSPICmdType[i].discription);
                                    cmdElement.SetAttribute("if_use", listQSPICmdType[i].if_use.ToString());
                                    cmdElement.SetAttribute("busyBit", listQSPICmdType[i].busyBit.ToString());
                                }


                            System.Xml.XmlNodeList childCmdList = node.ChildNodes;
                            foreach (System.Xml.XmlNode cmdChildNode in childCmdList)
                            {
                                System.Xml.XmlElement cmdStructElement = (System.Xml.XmlElement)cmdChildNode;

                                for (int k = 0; k < listQSPICmdType[i].listCmdStruct.Count; k++)
                                {
                                    if (cmdStructElement.GetAttribute("name") == listQSPICmdType[i].listCmdStruct[k].name)
                                    {
                                        // The new number goes into a value attribute, and the
                                        // defaultValue attribute is left as it was. GetQSPICmdType
                                        // reads defaultValue, so these written values do not come
                                        // back through it.
                                        cmdStructElement.SetAttribute("value", listQSPICmdType[i].listCmdStruct[k].value.ToString());
                                    }
                                }


                            }

                            }
                        }
                    }

                }

                // Saving only after every element has been processed means that a failure part way
                // through leaves the file as it was.
                xmlDoc.Save(XmlFileName);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Adds the QSPI settings under Configuration with the same two-pass layout as AddInfo:
        /// first an empty element per setting, then a same-named child holding the default, placed
        /// inside the first element found by a '//' search. QSPIEnable starts as true,
        /// QSPIAdvancedEnable as false, sckout_mode as 0, and the rest empty. IO0_PIN gets no
        /// nested child, so it stays a single empty element while the others become pairs. No try
        /// block guards the method.
        /// </summary>
        public static void AddQSPIInfo(System.Xml.XmlDocument xmlDoc)
        {
            System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
            AppendXMLNode(xmlDoc, nodeConfiguration, "MCUSerial", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPIEnable", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPIType", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPI_Addr_Range", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "IO0_PIN", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "IO1_PIN", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "IO2_PIN", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "IO3_PIN", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "SCK_PIN", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "CS_PIN", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPIAdvancedEnable", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Busy_Offset_Bit", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "sckout_mode", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPI_Sector_Size", "");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPI_Block_Size", "");

            nodeConfiguration = xmlDoc.SelectSingleNode("//MCUSerial");
            AppendXMLNode(xmlDoc, nodeConfiguration, "MCUSerial", ""); 
            // '//QSPIType' finds the first QSPIType anywhere in the document, which here is the
            // settings element just added under Configuration.
            nodeConfiguration = xmlDoc.SelectSingleNode("//QSPIType");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPIType", "");
            nodeConfiguration = xmlDoc.SelectSingleNode("//QSPI_Addr_Range");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPI_Addr_Range", "");
            nodeConfiguration = xmlDoc.SelectSingleNode("//QSPIEnable");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPIEnable", "true"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//IO1_PIN");
            AppendXMLNode(xmlDoc, nodeConfiguration, "IO1_PIN", "");
            nodeConfiguration = xmlDoc.SelectSingleNode("//IO2_PIN");
            AppendXMLNode(xmlDoc, nodeConfiguration, "IO2_PIN", ""); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//IO3_PIN");
            AppendXMLNode(xmlDoc, nodeConfiguration, "IO3_PIN", ""); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//SCK_PIN");
            AppendXMLNode(xmlDoc, nodeConfiguration, "SCK_PIN", ""); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//CS_PIN");
            AppendXMLNode(xmlDoc, nodeConfiguration, "CS_PIN", "");
            nodeConfiguration = xmlDoc.SelectSingleNode("//QSPIAdvancedEnable");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPIAdvancedEnable", "false"); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//Busy_Offset_Bit");
            AppendXMLNode(xmlDoc, nodeConfiguration, "Busy_Offset_Bit", ""); 
            nodeConfiguration = xmlDoc.SelectSingleNode("//sckout_mode");
            AppendXMLNode(xmlDoc, nodeConfiguration, "sckout_mode", "0"); 
            
            nodeConfiguration = xmlDoc.SelectSingleNode("//QSPI_Sector_Size");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPI_Sector_Size", "");
            nodeConfiguration = xmlDoc.SelectSingleNode("//QSPI_Block_Size");
            AppendXMLNode(xmlDoc, nodeConfiguration, "QSPI_Block_Size", "");
        }

        /// <summary>
        /// Writes one of the three QSPI command lists from the matching ShareParameter list:
        /// listQSPIConfigCmdType, listQSPICustomCmdType or listQSPIOtherCmdType. Each command
        /// becomes a Member with Name, cmdNo, if_use and busyBit attributes, plus one attribute per
        /// struct, named after the struct and holding its value. GetQSPICmdTypeValue and
        /// ModifyQSPICmdTypeValue match on this flat layout by attribute name. An existing list of
        /// the same name is not removed, so a second call adds a second list that readers using
        /// SelectSingleNode never reach.
        /// </summary>
        public static void AddQSPIConfigCmdInfo(System.Xml.XmlDocument xmlDoc ,QSPI_COMMAND_TYPE type)
        {
            System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
            XmlElement xe = null;
            if(type == QSPI_COMMAND_TYPE.ADVANCED_COMMAND)
            {
                xe = xmlDoc.CreateElement("QSPIConfigCmdList");

                for (int i = 0; i < ShareParameter.listQSPIConfigCmdType.Count; i++)
                {
                    QSPI_CMD_TYPE cmdType = ShareParameter.listQSPIConfigCmdType[i];
                    XmlElement xl = xmlDoc.CreateElement("Member");
                    xl.SetAttribute("Name", cmdType.discription);
                    xl.SetAttribute("cmdNo", cmdType.cmd_no.ToString());
                    xl.SetAttribute("if_use", cmdType.if_use.ToString());
                    xl.SetAttribute("busyBit", cmdType.busyBit.ToString());

                    for (int k = 0; k < cmdType.listCmdStruct.Count; k++)
                    {
                        QSPI_CMD_STRUCT qspiType = cmdType.listCmdStruct[k];
                        // The struct name becomes an XML attribute name, so it must be a valid XML
                        // name with no spaces; otherwise SetAttribute throws, and with no try
                        // block here the exception reaches the caller. A struct named like one of
                        // the four fixed attributes would overwrite that attribute.
                        xl.SetAttribute(qspiType.name, qspiType.value.ToString());
                    }

                    xe.AppendChild(xl);
                }
            }
            else if (type == QSPI_COMMAND_TYPE.CUSTOM_COMMAND)
            {
                xe = xmlDoc.CreateElement("QSPICustomCmdList");

                for (int i = 0; i < ShareParameter.listQSPICustomCmdType.Count; i++)
                {
                    QSPI_CMD_TYPE cmdType = ShareParameter.listQSPICustomCmdType[i];
                    XmlElement xl = xmlDoc.CreateElement("Member");
                    xl.SetAttribute("Name", cmdType.discription);
                    xl.SetAttribute("cmdNo", cmdType.cmd_no.ToString());
                    xl.SetAttribute("if_use", cmdType.if_use.ToString());
                    xl.SetAttribute("busyBit", cmdType.busyBit.ToString());

                    for (int k = 0; k < cmdType.listCmdStruct.Count; k++)
                    {
                        QSPI_CMD_STRUCT qspiType = cmdType.listCmdStruct[k];
                        xl.SetAttribute(qspiType.name, qspiType.value.ToString());
                    }

                    xe.AppendChild(xl);
                }
            }
            else if (type == QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND)
            {
                xe = xmlDoc.CreateElement("QSPIOtherCmdList");

                for (int i = 0; i < ShareParameter.listQSPIOtherCmdType.Count; i++)
                {
                    QSPI_CMD_TYPE cmdType = ShareParameter.listQSPIOtherCmdType[i];
                    XmlElement xl = xmlDoc.CreateElement("Member");
                    xl.SetAttribute("Name", cmdType.discription);
                    xl.SetAttribute("cmdNo", cmdType.cmd_no.ToString());
                    xl.SetAttribute("if_use", cmdType.if_use.ToString());
                    xl.SetAttribute("busyBit", cmdType.busyBit.ToString());

                    for (int k = 0; k < cmdType.listCmdStruct.Count; k++)
                    {
                        QSPI_CMD_STRUCT qspiType = cmdType.listCmdStruct[k];
                        xl.SetAttribute(qspiType.name, qspiType.value.ToString());
                    }

                    xe.AppendChild(xl);
                }
            }

            // The finished list is appended only after all its Members are built, and it becomes
            // the last child of Configuration.
            nodeConfiguration.AppendChild(xe);

        }

        /// <summary>
        /// Writes the built-in command set as three lists under Configuration: QSPIConfigCmdList
        /// with commands 0 to 6, QSPICustomCmdList with 7 to 11, and QSPIOtherCmdList with 12. The
        /// cmdNo values are unique across all three lists, which matters because
        /// GetQSPICmdTypeValue and ModifyQSPICmdTypeValue pair XML entries with in-memory commands
        /// by cmdNo. Every Member carries the same twelve field attributes, and a struct's value is
        /// picked up only if its name equals one of them.
        /// </summary>
        public static void AddQSPIConfigCmdDefaultInfo(System.Xml.XmlDocument xmlDoc)
        {
            System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
            XmlElement xe = xmlDoc.CreateElement("QSPIConfigCmdList");

            // Commands 0 to 6 are all enabled. True is the text that bool.ToString produces and
            // that Convert.ToBoolean reads back.
            XmlElement xl = xmlDoc.CreateElement("Member");
            xl.SetAttribute("Name", "write enable");
            xl.SetAttribute("cmdNo", "0");
            xl.SetAttribute("if_use", "True");
            xl.SetAttribute("busyBit", "0");
            xl.SetAttribute("pe_mode_enable", "0");
            xl.SetAttribute("pe_mode_operate_code", "0");
            xl.SetAttribute("instruction_code", "6");
            xl.SetAttribute("instruction_length", "1");
            xl.SetAttribute("address_code", "0");
            xl.SetAttribute("address_length", "0");
            xl.SetAttribute("data_counter", "0");
            xl.SetAttribute("second_dummy_cycle_num", "0");
            xl.SetAttribute("operation_mode", "0");
            xl.SetAttribute("read_status_config", "0");
            xl.SetAttribute("read_status_enable", "0");
            xl.SetAttribute("write_data_enable", "1");
            xe.AppendChild(xl);
            XmlElement xl1 = xmlDoc.CreateElement("Member");
            xl1.SetAttribute("Name", "read status register");
            xl1.SetAttribute("cmdNo", "1");
            xl1.SetAttribute("if_use", "True");
            xl1.SetAttribute("busyBit", "0");
            xl1.SetAttribute("pe_mode_enable", "0");
            xl1.SetAttribute("pe_mode_operate_code", "0");
            xl1.SetAttribute("instruction_code", "5");
            xl1.SetAttribute("instruction_length", "1");
            xl1.SetAttribute("address_code", "0");
            xl1.SetAttribute("address_length", "0");
            xl1.SetAttribute("data_counter", "0");
            xl1.SetAttribute("second_dummy_cycle_num", "0");
            xl1.SetAttribute("operation_mode", "0");
            xl1.SetAttribute("read_status_config", "0");
            xl1.SetAttribute("read_status_enable", "1");
            xl1.SetAttribute("write_data_enable", "0");
            xe.AppendChild(xl1);
            XmlElement xl2 = xmlDoc.CreateElement("Member");
            xl2.SetAttribute("Name", "write data");
            xl2.SetAttribute("cmdNo", "2");
            xl2.SetAttribute("if_use", "True");
            xl2.SetAttribute("busyBit", "0");
            xl2.SetAttribute("pe_mode_enable", "0");
            xl2.SetAttribute("pe_mode_operate_code", "0");
            // instruction_code values are decimal text. GetQSPICmdTypeValue reads them with
            // Convert.ToUInt32, so 50 here is the number fifty, not hex 0x50.
            xl2.SetAttribute("instruction_code", "50");
            xl2.SetAttribute("instruction_length", "1");
            xl2.SetAttribute("address_code", "0");
            xl2.SetAttribute("address_length", "3");
            xl2.SetAttribute("data_counter", "0");
            xl2.SetAttribute("second_dummy_cycle_num", "0");
            xl2.SetAttribute("operation_mode", "2");
            xl2.SetAttribute("read_status_config", "0");
            xl2.SetAttribute("read_status_enable", "0");
            xl2.SetAttribute("write_data_enable", "1");
            xe.AppendChild(xl2);
            XmlElement xl3 = xmlDoc.CreateElement("Member");
            xl3.SetAttribute("Name", "read data");
            xl3.SetAttribute("cmdNo", "3");
            xl3.SetAttribute("if_use", "True");
            xl3.SetAttribute("busyBit", "0");
            xl3.SetAttribute("pe_mode_enable", "0");
            xl3.SetAttribute("pe_mode_operate_code", "0");
            xl3.SetAttribute("instruction_code", "235");
            xl3.SetAttribute("instruction_length", "1");
            xl3.SetAttribute("address_code", "0");
            xl3.SetAttribute("address_length", "3");
            xl3.SetAttribute("data_counter", "0");
            // This is the only default command with a nonzero second_dummy_cycle_num, namely 6,
            // and its operation_mode is 4.
            xl3.SetAttribute("second_dummy_cycle_num", "6");
            xl3.SetAttribute("operation_mode", "4");
            xl3.SetAttribute("read_status_config", "0");
            xl3.SetAttribute("read_status_enable", "0");
            xl3.SetAttribute("write_data_enable", "0");
            xe.AppendChild(xl3);
            XmlElement xl4 = xmlDoc.CreateElement("Member");
            xl4.SetAttribute("Name", "sector erase");
            xl4.SetAttribute("cmdNo", "4");
            xl4.SetAttribute("if_use", "True");
            xl4.SetAttribute("busyBit", "0");
            xl4.SetAttribute("pe_mode_enable", "0");
            xl4.SetAttribute("pe_mode_operate_code", "0");
            xl4.SetAttribute("instruction_code", "32");
            xl4.SetAttribute("instruction_length", "1");
            xl4.SetAttribute("address_code", "0");
            xl4.SetAttribute("address_length", "3");
            xl4.SetAttribute("data_counter", "0");
            xl4.SetAttribute("second_dummy_cycle_num", "0");
            xl4.SetAttribute("operation_mode", "0");
            xl4.SetAttribute("read_status_config", "0");
            xl4.SetAttribute("read_status_enable", "0");
            xl4.SetAttribute("write_data_enable", "1");
            xe.AppendChild(xl4);
            XmlElement xl5 = xmlDoc.CreateElement("Member");
            xl5.SetAttribute("Name", "block erase");
            xl5.SetAttribute("cmdNo", "5");
            xl5.SetAttribute("if_use", "True");
            xl5.SetAttribute("busyBit", "0");
            xl5.SetAttribute("pe_mode_enable", "0");
            xl5.SetAttribute("pe_mode_operate_code", "0");
            xl5.SetAttribute("instruction_code", "216");
            xl5.SetAttribute("instruction_length", "1");
            xl5.SetAttribute("address_code", "0");
            xl5.SetAttribute("address_length", "3");
            xl5.SetAttribute("data_counter", "0");
            xl5.SetAttribute("second_dummy_cycle_num", "0");
            xl5.SetAttribute("operation_mode", "0");
            xl5.SetAttribute("read_status_config", "0");
            xl5.SetAttribute("read_status_enable", "0");
            xl5.SetAttribute("write_data_enable", "1");
            xe.AppendChild(xl5);
            XmlElement xl6 = xmlDoc.CreateElement("Member");
            xl6.SetAttribute("Name", "chip erase");
            xl6.SetAttribute("cmdNo", "6");
            xl6.SetAttribute("if_use", "True");
            xl6.SetAttribute("busyBit", "0");
            xl6.SetAttribute("pe_mode_enable", "0");
            xl6.SetAttribute("pe_mode_operate_code", "0");
            xl6.SetAttribute("instruction_code", "199");
            xl6.SetAttribute("instruction_length", "1");
            xl6.SetAttribute("address_code", "0");
            xl6.SetAttribute("address_length", "0");
            xl6.SetAttribute("data_counter", "0");
            xl6.SetAttribute("second_dummy_cycle_num", "0");
            xl6.SetAttribute("operation_mode", "0");
            xl6.SetAttribute("read_status_config", "0");
            xl6.SetAttribute("read_status_enable", "0");
            xl6.SetAttribute("write_data_enable", "1");
            xe.AppendChild(xl6);

            // The config list is attached before the next two are built, so the three lists end up
            // under Configuration in the order config, custom, other.
            nodeConfiguration.AppendChild(xe);
            // The five custom slots start disabled, with instruction_code 0 and instruction_length
            // 1. ModifyQSPICmdTypeValue later rewrites their if_use, busyBit and field attributes
            // in place, matched by cmdNo.
            XmlElement xe1 = xmlDoc.CreateElement("QSPICustomCmdList");
            XmlElement xl7 = xmlDoc.CreateElement("Member");
            xl7.SetAttribute("Name", "custom cmd1");
            xl7.SetAttribute("cmdNo", "7");
            xl7.SetAttribute("if_use", "False");
            xl7.SetAttribute("busyBit", "0");
            xl7.SetAttribute("pe_mode_enable", "0");
            xl7.SetAttribute("pe_mode_operate_code", "0");
            xl7.SetAttribute("instruction_code", "0");
            xl7.SetAttribute("instruction_length", "1");
            xl7.SetAttribute("address_code", "0");
            xl7.SetAttribute("address_length", "0");
            xl7.SetAttribute("data_counter", "0");
            xl7.SetAttribute("second_dummy_cycle_num", "0");
            xl7.SetAttribute("operation_mode", "0");
            xl7.SetAttribute("read_status_config", "0");
            xl7.SetAttribute("read_status_enable", "0");
            xl7.SetAttribute("write_data_enable", "0");
            xe1.AppendChild(xl7);
            XmlElement xl8 = xmlDoc.CreateElement("Member");
            xl8.SetAttribute("Name", "custom cmd2");
            xl8.SetAttribute("cmdNo", "8");
            xl8.SetAttribute("if_use", "False");
            xl8.SetAttribute("busyBit", "0");
            xl8.SetAttribute("pe_mode_enable", "0");
            xl8.SetAttribute("pe_mode_operate_code", "0");
            xl8.SetAttribute("instruction_code", "0");
            xl8.SetAttribute("instruction_length", "1");
            xl8.SetAttribute("address_code", "0");
            xl8.SetAttribute("address_length", "0");
            xl8.SetAttribute("data_counter", "0");
            xl8.SetAttribute("second_dummy_cycle_num", "0");
            xl8.SetAttribute("operation_mode", "0");
            xl8.SetAttribute("read_status_config", "0");
            xl8.SetAttribute("read_status_enable", "0");
            xl8.SetAttribute("write_data_enable", "0");
            xe1.AppendChild(xl8);
            XmlElement xl9 = xmlDoc.CreateElement("Member");
            xl9.SetAttribute("Name", "custom cmd3");
            xl9.SetAttribute("cmdNo", "9");
            xl9.SetAttribute("if_use", "False");
            xl9.SetAttribute("busyBit", "0");
            xl9.SetAttribute("pe_mode_enable", "0");
            xl9.SetAttribute("pe_mode_operate_code", "0");
            xl9.SetAttribute("instruction_code", "0");
            xl9.SetAttribute("instruction_length", "1");
            xl9.SetAttribute("address_code", "0");
            xl9.SetAttribute("address_length", "0");
            xl9.SetAttribute("data_counter", "0");
            xl9.SetAttribute("second_dummy_cycle_num", "0");
            xl9.SetAttribute("operation_mode", "0");
            xl9.SetAttribute("read_status_config", "0");
            xl9.SetAttribute("read_status_enable", "0");
            xl9.SetAttribute("write_data_enable", "0");
            xe1.AppendChild(xl9);
            XmlElement xl10 = xmlDoc.CreateElement("Member");
            xl10.SetAttribute("Name", "custom cmd4");
            xl10.SetAttribute("cmdNo", "10");
            xl10.SetAttribute("if_use", "False");
            xl10.SetAttribute("busyBit", "0");
            xl10.SetAttribute("pe_mode_enable", "0");
            xl10.SetAttribute("pe_mode_operate_code", "0");
            xl10.SetAttribute("instruction_code", "0");
            xl10.SetAttribute("instruction_length", "1");
            xl10.SetAttribute("address_code", "0");
            xl10.SetAttribute("address_length", "0");
            xl10.SetAttribute("data_counter", "0");
            xl10.SetAttribute("second_dummy_cycle_num", "0");
            xl10.SetAttribute("operation_mode", "0");
            xl10.SetAttribute("read_status_config", "0");
            xl10.SetAttribute("read_status_enable", "0");
            xl10.SetAttribute("write_data_enable", "0");
            xe1.AppendChild(xl10);
            XmlElement xl11 = xmlDoc.CreateElement("Member");
            xl11.SetAttribute("Name", "custom cmd5");
            xl11.SetAttribute("cmdNo", "11");
            xl11.SetAttribute("if_use", "False");
            xl11.SetAttribute("busyBit", "0");
            xl11.SetAttribute("pe_mode_enable", "0");
            xl11.SetAttribute("pe_mode_operate_code", "0");
            xl11.SetAttribute("instruction_code", "0");
            xl11.SetAttribute("instruction_length", "1");
            xl11.SetAttribute("address_code", "0");
            xl11.SetAttribute("address_length", "0");
            xl11.SetAttribute("data_counter", "0");
            xl11.SetAttribute("second_dummy_cycle_num", "0");
            xl11.SetAttribute("operation_mode", "0");
            xl11.SetAttribute("read_status_config", "0");
            xl11.SetAttribute("read_status_enable", "0");
            xl11.SetAttribute("write_data_enable", "0");
            xe1.AppendChild(xl11);

            nodeConfiguration.AppendChild(xe1);

            // The other list holds one command, number 12, with address_length 3 and data_counter
            // 2. GetQSPICmdTypeValue loads it when called with READ_DEVICEID_COMMAND.
            XmlElement xe2 = xmlDoc.CreateElement("QSPIOtherCmdList");
            XmlElement xl12 = xmlDoc.CreateElement("Member");
            xl12.SetAttribute("Name", "Read DeviceID");
            xl12.SetAttribute("cmdNo", "12");
            xl12.SetAttribute("if_use", "False");
            xl12.SetAttribute("busyBit", "0");
            xl12.SetAttribute("pe_mode_enable", "0");
            xl12.SetAttribute("pe_mode_operate_code", "0");
            xl12.SetAttribute("instruction_code", "144");
            xl12.SetAttribute("instruction_length", "1");
            xl12.SetAttribute("address_code", "0");
            xl12.SetAttribute("address_length", "3");
            xl12.SetAttribute("data_counter", "2");
            xl12.SetAttribute("second_dummy_cycle_num", "0");
            xl12.SetAttribute("operation_mode", "0");
            xl12.SetAttribute("read_status_config", "0");
            xl12.SetAttribute("read_status_enable", "0");
            xl12.SetAttribute("write_data_enable", "0");
            xe2.AppendChild(xl12);

            nodeConfiguration.AppendChild(xe2);
        }


        /// <summary>
        /// For ADVANCED_COMMAND only, updates ShareParameter.listQSPIConfigCmdType in place from
        /// the QSPIConfigCmdList in xmlDoc. Members are paired with commands by their Name
        /// attribute against discription, not by cmdNo, and if_use and busyBit are copied over. A
        /// bad value or a missing list stops the update at that point, with earlier commands
        /// already changed. Other types leave everything as it was.
        /// </summary>
        public static void GetQSPICmdInfo(System.Xml.XmlDocument xmlDoc, ref List<QSPI_CMD_TYPE> listQSPICmdType, QSPI_COMMAND_TYPE type)
        {
            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");

                if (type == QSPI_COMMAND_TYPE.ADVANCED_COMMAND)
                {
                    // SelectSingleNode returns the first QSPIConfigCmdList, so a document holding
                    // two, for instance after AddQSPIConfigCmdInfo has been called twice, is read
                    // from the older one.
                    System.Xml.XmlNode nodeQspiConfigCmdList = nodeConfiguration.SelectSingleNode("QSPIConfigCmdList");
                    System.Xml.XmlNodeList qspiCmdTypeList = nodeQspiConfigCmdList.ChildNodes;
                    foreach (XmlNode cmdInfoNode in qspiCmdTypeList)
                    {
                        System.Xml.XmlElement cmdElement = (System.Xml.XmlElement)cmdInfoNode;
                        string name = cmdElement.GetAttribute("Name");
                        for (int i = 0; i < ShareParameter.listQSPIConfigCmdType.Count; i++)
                        {
                            if (name == ShareParameter.listQSPIConfigCmdType[i].discription)
                            {
                                // Assigning through the list indexer works only because
                                // QSPI_CMD_TYPE is a reference type, so the shared command object
                                // itself changes and every holder of the list sees the change.
                                ShareParameter.listQSPIConfigCmdType[i].if_use = Convert.ToBoolean(cmdElement.GetAttribute("if_use")); ;
                                ShareParameter.listQSPIConfigCmdType[i].busyBit = Convert.ToByte(cmdElement.GetAttribute("busyBit"));

                                for (int j = 0; j < ShareParameter.listQSPIConfigCmdType[i].listCmdStruct.Count; j++)
                                {
                                    if (ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[j].name == cmdElement.GetAttribute("busyBit"))
                                    {
                                        ShareParameter.listQSPIConfigCmdType[i].listCmdStruct[j].value = 0;
                                    }
                                }

                            }
                        }
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取XML文件中各个指令的值
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="type"></param>
        public static void GetQSPICmdTypeValue(System.Xml.XmlDocument xmlDoc, ref List<QSPI_CMD_TYPE> listQSPICmdType, QSPI_COMMAND_TYPE type)
        {
            // Chooses the list element by type. For each Member, it finds the in-memory commands
            // with the same cmdNo and copies if_use, busyBit and every field attribute whose name
            // equals a struct name. For example, a Member with cmdNo=3 and instruction_code=235
            // gives the command with cmd_no 3 the value 235 in its instruction_code struct.
            // Structs with no attribute of their name keep their current value. A bad cmdNo,
            // if_use or busyBit ends the update in the outer catch, with earlier commands already
            // changed.
            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                System.Xml.XmlNode node = null;

                if (type == QSPI_COMMAND_TYPE.ADVANCED_COMMAND)
                {
                    node = nodeConfiguration.SelectSingleNode("QSPIConfigCmdList");
                }
                else if (type == QSPI_COMMAND_TYPE.CUSTOM_COMMAND)
                {
                    node = nodeConfiguration.SelectSingleNode("QSPICustomCmdList");
                }
                else if (type == QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND)
                {
                    node = nodeConfiguration.SelectSingleNode("QSPIOtherCmdList");
                }
                

                // An unknown type, or a document without the chosen list, leaves node null. The
                // exception raised here is caught below and nothing changes.
                System.Xml.XmlNodeList nodeList = node.ChildNodes;

                foreach (XmlNode xmlNode in nodeList)
                {
                    System.Xml.XmlElement element = (System.Xml.XmlElement)xmlNode;
                    // cmdNo must be decimal text for a byte. Anything else throws, and the outer
                    // catch ends the whole load.
                    byte cmdno = Convert.ToByte(element.GetAttribute("cmdNo"));


                    for (int i = 0; i < listQSPICmdType.Count; i++)
                    {
                        if (listQSPICmdType[i].cmd_no == cmdno)
                        {
                            listQSPICmdType[i].if_use = Convert.ToBoolean(element.GetAttribute("if_use"));
                            listQSPICmdType[i].busyBit =Convert.ToByte(element.GetAttribute("busyBit"));

                            for (int k = 0; k < listQSPICmdType[i].listCmdStruct.Count; k++)
                            {
                                // This loop scans the Member's attributes for one named like the
                                // struct and stops at the first match. Attribute names are unique
                                // within an element, so at most one can match.
                                for (int j = 0; j < xmlNode.Attributes.Count; j++)
                                {
                                    if (listQSPICmdType[i].listCmdStruct[k].name == xmlNode.Attributes[j].Name)
                                    {
                                        // This inner try isolates one field. Text such as -1 or
                                        // abc makes Convert.ToUInt32 throw, and only this struct
                                        // falls back to its defaultValue while the other fields
                                        // and commands keep loading.
                                        try
                                        {
                                            listQSPICmdType[i].listCmdStruct[k].value = Convert.ToUInt32(xmlNode.Attributes[j].Value);
                                        }
                                        catch
                                        {
                                            listQSPICmdType[i].listCmdStruct[k].value = (Convert.ToUInt32(listQSPICmdType[i].listCmdStruct[k].defaultValue));
                                        }
                                        break;
                                    }
                                }

                            }

                            // continue only moves on to the next list entry, so every in-memory
                            // command that shares this cmd_no is updated, not just the first.
                            continue;
                        }
                        
                    }

                    
                }
               
            }
            catch
            {

            }
        }


        /// <summary>
        /// Writes the in-memory commands back into the chosen list of xmlDoc, the reverse of
        /// GetQSPICmdTypeValue. Members are matched by cmdNo, if_use and busyBit are rewritten, and
        /// each attribute that already exists under a struct's name gets that struct's value. No
        /// attribute is added, so a struct without a matching attribute is not stored. Only the
        /// in-memory document changes, so SaveXMLDoc must follow. The normal path and the catch
        /// both return false.
        /// </summary>
        public static bool ModifyQSPICmdTypeValue(System.Xml.XmlDocument xmlDoc, List<QSPI_CMD_TYPE> listQSPICmdType, QSPI_COMMAND_TYPE type)
        {
            try
            {
                System.Xml.XmlNode nodeConfiguration = xmlDoc.SelectSingleNode("Configuration");
                System.Xml.XmlNode node = null;

                if (type == QSPI_COMMAND_TYPE.ADVANCED_COMMAND)
                {
                    node = nodeConfiguration.SelectSingleNode("QSPIConfigCmdList");
                }
                else if (type == QSPI_COMMAND_TYPE.CUSTOM_COMMAND)
                {
                    node = nodeConfiguration.SelectSingleNode("QSPICustomCmdList");
                }
                else if (type == QSPI_COMMAND_TYPE.READ_DEVICEID_COMMAND)
                {
                    node = nodeConfiguration.SelectSingleNode("QSPIOtherCmdList");
                }

                // As in GetQSPICmdTypeValue, a missing list leaves node null, and the resulting
                // exception is caught and false is returned.
                System.Xml.XmlNodeList nodeList = node.ChildNodes;
                foreach (XmlNode xmlNode in nodeList)
                {
                    System.Xml.XmlElement element = (System.Xml.XmlElement)xmlNode;
                    byte cmdno = Convert.ToByte(element.GetAttribute("cmdNo"));
                    for (int i = 0; i < listQSPICmdType.Count; i++)
                    {
                        if (listQSPICmdType[i].cmd_no == cmdno)
                        {
                            // if_use is written with bool.ToString, which gives True or False, the
                            // text that Convert.ToBoolean reads back in GetQSPICmdTypeValue.
                            element.SetAttribute("if_use" , listQSPICmdType[i].if_use.ToString());
                            element.SetAttribute("busyBit", listQSPICmdType[i].busyBit.ToString());

                            for (int k = 0; k < listQSPICmdType[i].listCmdStruct.Count; k++)
                            {
                                for (int j = 0; j < xmlNode.Attributes.Count; j++)
                                {
                                    if (listQSPICmdType[i].listCmdStruct[k].name == xmlNode.Attributes[j].Name)
                                    {

                                        // SetAttribute on an existing name changes only its value,
                                        // so the attribute count and order that the surrounding
                                        // loop walks stay the same while it runs.
                                        element.SetAttribute(xmlNode.Attributes[j].Name, listQSPICmdType[i].listCmdStruct[k].value.ToString());
                                        break;
                                    }
                                }


                            }
                            
                            continue;
                        }

                    }


                }


                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
