/*
 * Checks that values written by the two SavKey classes are read back by loadLanguageClass and
 * LoadKey. Also checks that XmlFiles reads, changes and saves nodes in place.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

public class KeyFileTests
{
    static string NewXml(string text)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, text);
        return file;
    }

    [Fact]
    public void SavKeyWritesWhatLoadLanguageClassReads()
    {
        string file = NewXml("<root><other>keep</other></root>");
        // keys is a comma-separated path of element names below the root where savekey stores each
        // value.
        var sav = new TimeControlClass.SavKey { localXmlFile = file, keys = "Main,Form1" };
        sav.savekey("Title", "Hello", false);
        sav.savekey("Ok", "确定", false);
        // loadLanguageClass is static, so its file and path are set on the type before reading.
        TimeControlClass.loadLanguageClass.localXmlFile = file;
        TimeControlClass.loadLanguageClass.keys = "Main,Form1";
        Assert.Equal("Hello", TimeControlClass.loadLanguageClass.FLoadLan("Title", false));
        Assert.Equal("确定", TimeControlClass.loadLanguageClass.FLoadLan("Ok", false));
        // Writing keys leaves other nodes in the file untouched.
        Assert.Equal("keep", new TimeControlClass.XmlFiles(file).GetNodeValue("other"));
        sav.keys = "a,b,c";
        sav.savekey("Deep", "3", false);
        TimeControlClass.loadLanguageClass.keys = "a,b,c";
        Assert.Equal("3", TimeControlClass.loadLanguageClass.FLoadLan("Deep", false));
        // A missing file gives null.
        TimeControlClass.loadLanguageClass.localXmlFile = file + ".missing";
        Assert.Null(TimeControlClass.loadLanguageClass.FLoadLan("Title", false));
        File.Delete(file);
    }

    [Fact]
    public void XmlFilesReadsSetsAndAddsNodesAndSavesThem()
    {
        string file = NewXml("<cfg><port value=\"21\">21</port><port value=\"22\">22</port></cfg>");
        var xml = new TimeControlClass.XmlFiles(file);
        Assert.Equal("21", xml.GetNodeValue("port"));
        Assert.Equal(2, xml.GetNodeList("port").Count);
        // text() and @value select the first port's content and attribute.
        xml.SetNodeValue("port/text()", "2121");
        xml.SetNodeValue("port/@value", "8021");
        Assert.True(xml.addNode("port", "note"));
        // addNode puts note under every port and returns false when no node matches.
        Assert.False(xml.addNode("missing", "note"));
        Assert.ThrowsAny<Exception>(() => xml.SetNodeValue("port/note/@value", "1"));
        // A fresh instance sees the changes, so each call has already written the file.
        var saved = new TimeControlClass.XmlFiles(file);
        Assert.Equal("2121", saved.GetNodeValue("port"));
        Assert.Equal("8021", saved.GetNodeValue("port/@value"));
        Assert.Equal(2, saved.GetNodeList("port/note").Count);
        File.Delete(file);
    }

    [Fact]
    public void JxSavKeyWritesKeysThatLoadKeyReadsBack()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        var sav = new JxCommonClass.SavKey { keys = "keys", xmlname = file };
        sav.savekey("user", "admin", false);
        // Saving the same key again overwrites it, so three keys leave three children.
        sav.savekey("user", "root", false);
        sav.savekey("pwd", "12345678", true);
        sav.savekey("name", "admin", true);
        var doc = new XmlDocument();
        doc.Load(file);
        Assert.Equal(3, doc.DocumentElement.ChildNodes.Count);
        Assert.NotEqual("admin", doc.SelectSingleNode("keys/name").InnerText);
        string stored = doc.SelectSingleNode("keys/pwd").InnerText;
        Assert.NotEqual("12345678", stored);
        // An encrypted value is stored as Base64 of 16 bytes.
        Assert.Equal(16, Convert.FromBase64String(stored).Length);
        var load = new JxCommonClass.LoadKey { xmlname = file };
        Assert.Equal("root", load.FLoadKey("user", false));
        // FLoadKey also leaves the value it read in keys.
        Assert.Equal("root", load.keys);
        // Reading with the encrypted flag returns the stored text as is.
        Assert.Equal(stored, load.FLoadKey("pwd", true));
        Assert.Equal("", load.FLoadKey("missing", false));
        File.Delete(file);
        // A missing key or a deleted file gives an empty string.
        Assert.Equal("", load.FLoadKey("user", false));
    }
}
