/*
 * Writes one named value into an XML file under a root element, optionally DES-encrypting it first
 * and storing the Base64 ciphertext instead. The file is loaded if present or else created with a
 * declaration and root. An existing element for the key is updated, otherwise a new one is
 * appended, and the whole document is then saved back. keys and xmlname must be set before savekey
 * is called.
 */
namespace JxCommonClass;

using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

public class SavKey
{
    /// <summary>
    /// 保存给定的key值。SFMW = true表示加密；DES 的密钥取 value 的前8个字符，不足8个时以空格补足
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <param name="SFMW"></param>
    public void savekey(String key, String value, bool SFMW)
    {
        DESCryptoServiceProvider des;
        if (SFMW)
        {
            des = new DESCryptoServiceProvider();
            // The same eight ASCII bytes serve as both key and IV; for the value "abc" they are
            // "abc" plus five spaces, and any non-ASCII character becomes '?'.
            byte[] b1 = Encoding.ASCII.GetBytes(value.PadRight(8).Substring(0, 8));
            MemoryStream v_stream = new MemoryStream();
            CryptoStream cstream = new CryptoStream(v_stream, des.CreateEncryptor(b1, b1), CryptoStreamMode.Write);
            StreamWriter sw = new StreamWriter(cstream);
            sw.Write(value);
            sw.Flush();
            cstream.FlushFinalBlock();
            // GetBuffer can be longer than the data written, so only Length bytes are encoded.
            value = Convert.ToBase64String(v_stream.GetBuffer(), 0, (int)v_stream.Length);
        }

        XmlDocument XmlDoc = new XmlDocument();
        // A null resolver keeps Load from fetching external resources that the file references.
        XmlDoc.XmlResolver = null;

        if (System.IO.File.Exists(this.xmlname))
        {
            //如果有文件，则打开文件
            XmlDoc.Load(this.xmlname);
            //获得
            XmlNodeList tmpodelist = XmlDoc.SelectNodes(this.keys + "/" + key);

            for (int i = 0; i < tmpodelist.Count; i++)
            {
                if (tmpodelist.Item(i).Name == key)
                {
                    tmpodelist.Item(i).InnerText = value;
                }
                else
                {
                    tmpodelist.Item(i).RemoveAll();
                }
            }

        }
        else
        {

            XmlDoc.AppendChild(XmlDoc.CreateXmlDeclaration("1.0", "gb2312", null));
            XmlNode newnode = XmlDoc.CreateElement(this.keys);
            XmlDoc.AppendChild(newnode);

        }


        // A new element for key is appended only when the root holds none yet; an existing one
        // was updated above.
        XmlNode xmlnode = XmlDoc.SelectSingleNode(this.keys);
        XmlElement xmlelement = XmlDoc.CreateElement(key);
        xmlelement.InnerText = value;
        if (xmlnode.SelectSingleNode(key) == null)
            xmlnode.AppendChild(xmlelement);
        XmlDoc.Save(this.xmlname);

    }

    public String keys { get; set; }
    public String xmlname { get; set; }
}
