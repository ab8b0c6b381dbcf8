using System.IO;
using System.Security.Cryptography;
using System.Xml;
namespace JxCommonClass
{
    /// <summary>
    /// 加载密钥类
    /// </summary>
    public class LoadKey
    {

        private string _xmlname = "\\xml\\key.xml";


        //KEY值
        private string _keys;


        public string keys
        {
            get { return _keys; }
            set { _keys = value; }

        }

        public string xmlname
        {
            get { return _xmlname; }
            set { _xmlname = value; }
        }

        //加载秘钥
        public string FLoadKey(string key, bool SFMW)
        {
                // Reads back what SavKey.savekey stored for key in xmlname: the last such element,
                // as files saved before savekey updated an existing one may hold several, or ""
                // when the file or the key is missing. SavKey keys its DES with the value itself,
                // so with SFMW the stored Base64 cannot be decrypted and is returned as stored.
                _keys = "";
                if (File.Exists(_xmlname))
                {
                    XmlDocument XmlDoc = new XmlDocument();
                    XmlDoc.XmlResolver = null;
                    XmlDoc.Load(_xmlname);
                    XmlNodeList nodes = XmlDoc.DocumentElement.SelectNodes(key);
                    if (nodes.Count > 0)
                    {
                        _keys = nodes[nodes.Count - 1].InnerText;
                    }
                }

                return _keys;

        }
    }
}
