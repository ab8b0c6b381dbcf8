/*
 * Reads one text value from an XML file, located by the shared static file path and
 * comma-separated keys list, which must both be set before FLoadLan is called.
 */
using System;
using System.IO;
using System.Xml;


namespace TimeControlClass
{
    public class loadLanguageClass
    {
        private static string localXmlFilePath;
        private static string keyList = "";

        public static string localXmlFile
        {
            get { return localXmlFilePath; }
            set { localXmlFilePath = value; }
        }
        public static string keys
        {
            get { return keyList; }
            set { keyList = value; }
        }

        public static string FLoadLan(string key, bool SFMW)
        {
            try
            {
                if (string.IsNullOrEmpty(localXmlFilePath) || !File.Exists(localXmlFilePath))
                    return null;
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(localXmlFilePath);
                string path = "/root";
                // Keys are lower-cased and empty segments skipped: keys "Main,,Menu" with key
                // "Title" selects /root/main/menu/Title; a null or empty list selects /root/Title.
                foreach (string node in (keyList ?? "").ToLower().Split(','))
                {
                    if (node.Length > 0)
                        path = path + "/" + node;
                }
                XmlNode found = document.SelectSingleNode(path + "/" + key);
                // Null covers a missing file, a missing node and any load failure alike.
                return found == null ? null : found.InnerText;
            }
            catch (Exception)
            {
                return null;
            }
        }

    }

}
