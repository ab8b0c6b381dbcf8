using System;
using Microsoft.Win32;
using System.Management;

namespace TimeControlClass
{
    public class SavKey
    {
        private string localXmlFilePath;
        private string keyList="";

        public string localXmlFile
        {
            get { return localXmlFilePath; }
            set { localXmlFilePath = value; }
        }
        public string keys
        {
            get { return keyList; }
            set { keyList = value; }
        }

        /// <summary>
        /// 写一个key
        /// </summary>
        /// <param name="key">要写入的key</param>
        /// <param name="value">要写入的取值value</param>
        public void savekey(string key, string value, bool SFMW)
        {
            //获取key的属性节点
            int index = 0;
            // This also lowercases the stored key list, so later reads of keys see the lowercased
            // form.
            keyList = keyList.ToLower();
            string ary = keyList;
            // Counts the commas: "a,b,c" gives index 2.
            while (ary.Contains(","))
            {
                index = index + 1;
                ary = ary.Substring(ary.IndexOf(",") + 1);
            }
            // Each segment is found or added under the one before it, as loadLanguageClass reads
            // /root/a/b/c, and value is written into the element key under the last one. Empty
            // segments are skipped, as they are there.
            string nodePath = "root";
            for (int i = 0; i <= index; i++)
            {
                string node = keyList.Split(',')[i];
                if (node.Length > 0)
                {
                    saveKeyvalue(nodePath, node, null, false);
                    nodePath = nodePath == "root" ? node : nodePath + "/" + node;
                }
            }
            saveKeyvalue(nodePath, key, value, false);
        }

        /// <summary>
        /// 修改节点信息
        /// </summary>
        /// <param name="nodeName">"root", or a path of elements below it</param>
        /// <param name="keyName"></param>
        /// <param name="keyValue">null only finds or adds keyName</param>
        public void saveKeyvalue(string nodeName, string keyName, string keyValue, bool SFMW)
        {
            nodeName = nodeName.ToLower();
            try
            {
                try
                {
                    // Any exception from opening or writing the file reaches the caller.
                    XmlFiles jxxml = new XmlFiles(localXmlFilePath);
                    if (nodeName.ToLower().Equals("root") != true)
                    {
                        jxxml.writeKeyValue(nodeName, keyName, keyValue);
                    }
                    else
                    {
                        jxxml.writeKeyValue("root", keyName, keyValue);
                    }
                }
                catch (Exception) { throw; }
            }
            catch (Exception) { throw; }

        }

    }


}
