using System;
using System.Linq;
using System.Xml;

namespace TimeControlClass
{
    /// <summary>
    /// This class adds handy functions to existing XmlDocument class.
    /// </summary>
    public class XmlFiles : XmlDocument
    {
        private string xmlFileName;
        public string XmlFileName
        {
            get { return xmlFileName; }
            set { xmlFileName = value; }
        }
        /// <summary>
        /// Clearing XmlResolver before Load stops external DTDs and entities from being fetched.
        /// Load throws on a missing file or malformed XML.
        /// </summary>
        public XmlFiles(string xmlFile)
        {
            // load the Xml file
            XmlResolver = null;
            Load(xmlFile);
            XmlFileName = xmlFile;
        }
        /// <summary>
        /// Locates associated XmlNode from a XPath
        /// </summary>
        /// <param name="xPath">a path to node we're interested in</param>
        /// <returns>XmlNode if found, null otherwise</returns>
        public XmlNode FindNode(string xPath)
        {
            // check if it is a valid xml document
            if (DocumentElement == null)
                return null;

            // try to find the requested node
            XmlNode node = DocumentElement.SelectSingleNode(xPath);
            return node;
        }
        /// <summary>
        /// Reads the value from XmlDocument
        /// </summary>
        /// <param name="xPath">a path to node we're interested in</param>
        /// <returns>string if found, null otherwise</returns>
        public string GetNodeValue(string xPath)
        {
            XmlNode node = FindNode(xPath);
            if (node == null)
                return null;
            return node.InnerText;
        }
        /// <summary>
        /// Writes the value into XmlDocument
        /// </summary>
        /// <param name="xPath">a path to node to save</param>
        /// <param name="Value">a value need to save</param>
        public void SetNodeValue(string xPath, string Value)
        {
            // The path must end in "/text()" or "/@value", both exactly seven characters, so
            // cutting them leaves the element path. For example, "cfg/port/text()" becomes
            // "cfg/port". A path shorter than seven characters throws.
            XmlNodeList myNodeList = DocumentElement.SelectNodes(xPath.Substring(0, xPath.Length - 7));
            foreach (XmlNode oNode in myNodeList)
            {
                try
                {
                    if (xPath.EndsWith("/text()")) { oNode.InnerText = Value; }
                    else
                    {
                        // If the node has no value attribute, the indexer gives null and the
                        // exception reaches the caller, so that node is neither changed nor saved.
                        if (xPath.EndsWith("/@value")) { oNode.Attributes["value"].Value = Value; }
                    }
                    // The whole file is written once for each matched node.
                    oNode.OwnerDocument.Save(XmlFileName);

                }
                catch { throw; }
            }


        }
        public XmlNodeList GetNodeList(string xPath)
        {
            // Returns null when there is no root element, rather than an empty list.
            if (DocumentElement == null)
                return null;
            XmlNodeList nodes = DocumentElement.SelectNodes(xPath);
            return nodes;
        }
        /// <summary>
        /// Adds an element nodeName under each node that xPath matches and saves the file. Returns
        /// false, and changes nothing, when xPath matches no node.
        /// </summary>
        public bool addNode(string xPath, string nodeName)
        {
            XmlNodeList myNodeList = DocumentElement.SelectNodes(xPath);
            foreach (XmlNode oNode in myNodeList)
            {
                oNode.AppendChild(CreateElement(nodeName));
            }
            if (myNodeList.Count == 0)
                return false;
            Save(XmlFileName);
            return true;
        }
        /// <summary>
        /// Finds or adds the child keyName under nodeName ("root" is the document element, any
        /// other name a path below it), sets its text to keyValue unless that is null, and saves
        /// the file.
        /// </summary>
        public void writeKeyValue(string nodeName, string keyName, string keyValue)
        {
            string xPath = nodeName == "root" ? "." : nodeName;
            if (FindNode(xPath + "/" + keyName) == null)
                addNode(xPath, keyName);
            if (keyValue != null)
                SetNodeValue(xPath + "/" + keyName + "/text()", keyValue);
        }
    }

}
