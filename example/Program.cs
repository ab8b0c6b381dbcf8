/*
 * Runs each job once on fixed inputs and prints the result. The DES text, the AES text and the
 * built table are each turned back again to show a round trip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using JxCommonClass;
using TimeControlClass;

// Calls a few jobs of both libraries on input made here and prints what they give.
class Program
{
    static void Main()
    {
        // UTF8Encoding(false) writes no byte order mark ahead of the Chinese output.
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.WriteLine("拼音首字母: " + ChineseSpell.GetChineseSpell("中华人民共和国"));

        string des = DesClass.Encode("你好", "12345678");
        Console.WriteLine("DES: " + des + " -> " + DesClass.Decrypt(des, "12345678"));

        Md5Aes md5aes = new Md5Aes();
        string aes = md5aes.md5_aes("随机密钥");
        // md5_aes picks its own key and exposes it in keys. Decrypting the Base64-decoded text
        // with that key gives the plaintext back.
        byte[] plain = new AESEncryption().AESDecrypt(Convert.FromBase64String(aes), md5aes.keys);
        Console.WriteLine("AES, key " + md5aes.keys + ": " + aes + " -> " + Encoding.UTF8.GetString(plain));

        var rows = new List<List<string>>
        {
            new List<string> { "品名", "数量" },
            new List<string> { "苹果", "3" },
            new List<string> { "梨", "4" }
        };
        // Gives columns 序号, 品名, 数量 and three rows, the last being 合计 with 7.
        DataTable table = new txtToTable().list2table(rows, true, "数量", true);
        string json = table.ToJson();
        Console.WriteLine("list2table -> JSON: " + json);
        Console.WriteLine("JSON -> table: " + json.ToDataTable().Rows.Count + " rows");

        Console.WriteLine("vCard name: " + vcfAnalysis.utf8_to_string("=E5=BC=A0=E4=B8=89"));
        Console.WriteLine("user ID: " + new class_u1().getuserID());
    }
}
