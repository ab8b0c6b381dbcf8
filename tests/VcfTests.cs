/*
 * Parses three vCards through vcfAnalysis and checks the Vcard records, the DataTable built from
 * them, one record's labelled text and the quoted-printable decoder. Parsed is shared by the
 * tests: it writes the cards to a temporary file and loads its lines into list. Only then does it
 * call parse, which reads list.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using TimeControlClass;
using Xunit;

public class VcfTests
{
    const string Cards =
        "BEGIN:VCARD\r\nVERSION:2.1\r\nN:张;三;;;\r\nFN:张三\r\nTEL:111\r\nTEL:222\r\nEMAIL;INTERNET:zs@a.cn\r\nORG:甲\r\nTITLE:经理\r\nNOTE:n1\r\nEND:VCARD\r\n" +
        "BEGIN:VCARD\r\nVERSION:2.1\r\nN:李;四;;;\r\nFN:李四\r\nTEL:333\r\nEMAIL;INTERNET:ls@a.cn\r\nORG:乙\r\nTITLE:工程师\r\nNOTE:n2\r\nEND:VCARD\r\n" +
        "BEGIN:VCARD\r\nVERSION:2.1\r\nN:王;五;;;\r\nFN:王五\r\nTEL:444\r\nTEL:555\r\nTEL:666\r\nEMAIL;INTERNET:ww@a.cn\r\nORG:丙\r\nTITLE:主任\r\nNOTE:n3\r\nEND:VCARD\r\n";

    static vcfAnalysis Parsed()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, Cards);
        var vcf = new vcfAnalysis { list = new List<string>(File.ReadAllLines(file)) };
        File.Delete(file);
        vcf.parse();
        return vcf;
    }

    [Fact]
    public void ParseGivesOneRecordPerCardAndGetTableFilesTheNumbersByPosition()
    {
        vcfAnalysis vcf = Parsed();
        List<vcfAnalysis.Vcard> cards = vcf.getVcards();
        Assert.Equal(3, cards.Count);
        Assert.Equal(new[] { "张;三;;;", "李;四;;;", "王;五;;;" }, cards.ConvertAll(c => c.name));
        Assert.Equal(new[] { "张三", "李四", "王五" }, cards.ConvertAll(c => c.fname));
        Assert.Equal(new[] { "444", "555", "666" }, cards[2].tels);
        Assert.Equal("ls@a.cn", cards[1].email);
        Assert.Equal(new[] { "乙", "工程师", "n2", "2.1" }, new[] { cards[1].org, cards[1].title, cards[1].note, cards[1].version });
        DataTable table = vcf.getTable();
        Assert.Equal(3, table.Rows.Count);
        // The first card has two TEL lines, so its third number cell is DBNull, while the third
        // card fills all three.
        Assert.Equal(new object[] { "张三", "张;三;;;", "zs@a.cn", "111", "222", System.DBNull.Value }, table.Rows[0].ItemArray);
        Assert.Equal(new object[] { "王五", "王;五;;;", "ww@a.cn", "444", "555", "666" }, table.Rows[2].ItemArray);
    }

    [Fact]
    public void ToStringLabelsTheNumbersByPosition()
    {
        string text = Parsed().getVcards()[0].toString();
        // The first TEL is labelled tel and the second cell, and the text ends with a bare
        // carriage return.
        Assert.Equal("name:张;三;;;\r\nfname:张三\r\ntel:111\r\ncell:222\r\nCATEGORIES:\r\nnote:n1\r\norg:甲\r\ntitle:经理\r\nadr_work:\r\nEmail:zs@a.cn\r", text);
    }

    [Fact]
    public void Utf8ToStringDecodesQuotedPrintableAndKeepsPlainText()
    {
        Assert.Equal("张三", vcfAnalysis.utf8_to_string("=E5=BC=A0=E4=B8=89"));
        // The =b before a space is not a two-digit hex escape, so it stays as written, while
        // =E5=BC=A0 is decoded.
        Assert.Equal("a=b 张 c", vcfAnalysis.utf8_to_string("a=b =E5=BC=A0 c"));
    }
}
