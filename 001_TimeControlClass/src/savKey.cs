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
            // Only the first two segments are ever written. Pass 0 writes value under root, named
            // after segment one. Pass 1 writes under segment one, named after segment two, then
            // stops. With "a,b,c", "c" is never used.
            for (int i = 0; i <= index; i++)
            {

                if (i == 0)
                {
                    saveKeyvalue("root", keyList.Split(',')[0], value, false);

                }
                else if (i == 1)
                {
                    saveKeyvalue(keyList.Split(',')[i - 1], keyList.Split(',')[i], value, false);
                    break;
                }
            }
        }

        /// <summary>
        /// 修改节点信息
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="keyName"></param>
        /// <param name="keyValue"></param>
        public void saveKeyvalue(string nodeName, string keyName, string keyValue, bool SFMW)
        {
            nodeName = nodeName.ToLower();
            try
            {
                try
                {
                    // Any exception from opening or writing the file is swallowed, so the caller
                    // gets no sign that a write failed.
                    JxDateBase.ClassXml.JxXmlDocument jxxml = new JxDateBase.ClassXml.JxXmlDocument(localXmlFilePath);
                    if (nodeName.ToLower().Equals("root") != true)
                    {
                        jxxml.writeKeyValue(nodeName, keyName, keyValue);
                    }
                    else
                    {
                        jxxml.writeKeyValue("root", keyName, keyValue);
                    }
                }
                catch (Exception) { }
            }
            catch (Exception) { }

        }

    }


}
