/*
 * Exercises the JxCommonClass helpers against real temp files, processes and the registry. Each
 * test builds its own input and removes what it created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using JxCommonClass;
using Microsoft.Win32;
using Xunit;

public class CommonJobsTests
{
    [Fact]
    public void ChineseSpellGivesPinyinInitialsAndKeepsOtherCharacters()
    {
        // The initials are only checked when the default code page is 936, so that is asserted
        // first.
        Assert.Equal(936, Encoding.Default.CodePage);
        // Characters that are not Chinese pass through unchanged: the space, a and 1 stay.
        Assert.Equal("ZGR a1", ChineseSpell.GetChineseSpell("中国人 a1"));
    }

    [Fact]
    public void DesRoundTripsChineseTextAndAWrongKeyFails()
    {
        string cipher = DesClass.Encode("你好 DES", "12345678");
        // The DES output is uppercase hex.
        Assert.Matches("^[0-9A-F]+$", cipher);
        Assert.Equal("你好 DES", DesClass.Decrypt(cipher, "12345678"));
        string wrong;
        try { wrong = DesClass.Decrypt(cipher, "87654321"); }
        catch (CryptographicException) { wrong = null; }
        Assert.NotEqual("你好 DES", wrong);
        // The MD5 comes back as dash-separated uppercase hex pairs.
        Assert.Equal("CE-14-73-CF-80-C6-B3-FD-A8-E3-DF-C0-06-AD-C3-15", DesClass.GetMd5Str("abc"));
        Assert.Equal(8, new DesClass().GenerateKey().Length);
        // Twenty generated keys make 160 characters. Fewer than 20 question marks means the keys
        // are mostly encodable characters, and the keys are shown if the check fails.
        string keys = string.Concat(new string[20].Select(k => new DesClass().GenerateKey()));
        Assert.True(keys.Count(c => c == '?') < 20, keys);
    }

    [Fact]
    public void GetEncodingReadsTheMarkOrGivesTheCallersDefault()
    {
        string file = Path.GetTempFileName();
        // Writes the bytes to the temp file, then calls the one-argument overload when fallback is
        // null and the two-argument one otherwise.
        Func<byte[], Encoding, Encoding> of = (bytes, fallback) => { File.WriteAllBytes(file, bytes); return fallback == null ? TxtFileEncoding.GetEncoding(file) : TxtFileEncoding.GetEncoding(file, fallback); };
        Assert.Equal(Encoding.UTF8, of(new byte[] { 0xEF, 0xBB, 0xBF, 0x41 }, null));
        // FF FE marks UTF-16 little endian (code page 1200), and FE FF marks big endian (1201).
        Assert.Equal(1200, of(new byte[] { 0xFF, 0xFE, 0x41, 0x00 }, null).CodePage);
        Assert.Equal(1201, of(new byte[] { 0xFE, 0xFF, 0x00, 0x41 }, null).CodePage);
        // Without a mark, the one-argument form gives Encoding.Default and the other gives the
        // caller's fallback.
        Assert.Equal(Encoding.Default, of(new byte[] { 0xD6, 0xD0 }, null));
        Assert.Equal(Encoding.UTF8, of(new byte[] { 0xD6, 0xD0 }, Encoding.UTF8));
        File.Delete(file);
    }

    [Fact]
    public void ZipDirZipsAndUnzipsWithAPasswordAndSkipsEntriesLeavingTheTarget()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(Path.Combine(dir, "in", "sub"));
        File.WriteAllText(Path.Combine(dir, "in", "a.txt"), "甲");
        File.WriteAllText(Path.Combine(dir, "in", "sub", "b.txt"), "乙");
        ZipDir zip = new ZipDir();
        // The directory is zipped with a password, and UnZip rebuilds the sub folder under the
        // target.
        Assert.True(zip.ZipFileDictory(Path.Combine(dir, "in"), Path.Combine(dir, "d.zip"), "pw"));
        zip.UnZip(Path.Combine(dir, "d.zip"), Path.Combine(dir, "out"), "pw");
        Assert.Equal("甲", File.ReadAllText(Path.Combine(dir, "out", "a.txt")));
        Assert.Equal("乙", File.ReadAllText(Path.Combine(dir, "out", "sub", "b.txt")));
        Assert.True(zip.Zip(Path.Combine(dir, "in", "a.txt"), Path.Combine(dir, "f.zip"), ""));
        zip.UnZip(Path.Combine(dir, "f.zip"), Path.Combine(dir, "one"), "");
        Assert.Equal("甲", File.ReadAllText(Path.Combine(dir, "one", "a.txt")));
        // An entry named ../escaped.txt would land beside the target folder. The test builds one
        // directly and expects UnZip to skip it.
        using (var s = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(Path.Combine(dir, "evil.zip"))))
        {
            s.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("../escaped.txt"));
            s.Write(new byte[] { 65 }, 0, 1);
        }
        zip.UnZip(Path.Combine(dir, "evil.zip"), Path.Combine(dir, "safe"), "");
        Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Copying sleep under a unique name makes that the process name. It then polls 50 times at 100
    /// ms, up to 5 s, until the process can be found by name.
    /// </summary>
    static Process StartSleep(string name)
    {
        string copy = Path.Combine(Path.GetTempPath(), name);
        File.Copy("/bin/sleep", copy, true);
        Process p = Process.Start(copy, "60");
        for (int i = 0; i < 50 && Process.GetProcessesByName(name).Length == 0; i++)
            Thread.Sleep(100);
        return p;
    }

    [Fact]
    public void KillEndsTheNamedProcess()
    {
        Process first = StartSleep("jxkilltestsafe");
        // killexe must match the name even with .exe added, and KillProcess even in uppercase.
        new kill().killexe("jxkilltestsafe.exe");
        Assert.True(first.WaitForExit(5000));
        Process second = StartSleep("jxkilltestend");
        new kill().KillProcess("JXKILLTESTEND");
        Assert.True(second.WaitForExit(5000));
        File.Delete(Path.Combine(Path.GetTempPath(), "jxkilltestsafe"));
        File.Delete(Path.Combine(Path.GetTempPath(), "jxkilltestend"));
    }

    [Fact]
    public void RecCSetsChecksAndDeletesTheRunEntry()
    {
        // Creates the Run key first so SetAutoRun has a key to write into.
        Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").Close();
        RecC rec = new RecC();
        Assert.True(rec.SetAutoRun("JxTestApp", @"C:\app\jx.exe"));
        Assert.Equal(@"C:\app\jx.exe", Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").GetValue("JxTestApp"));
        // MICROSOFT is expected to match regardless of case, while the Run value just written does
        // not count.
        Assert.True(rec.IsRegeditExist("MICROSOFT"));
        Assert.False(rec.IsRegeditExist("JxTestApp"));
        Assert.True(rec.delRegKey("JxTestApp"));
        // A second delete finds nothing and returns false.
        Assert.False(rec.delRegKey("JxTestApp"));
    }

    [Fact]
    public void StringHelpersJoinMeasureAndSortByLength()
    {
        // stradd trims each piece, skips blank ones and joins the rest with a bar.
        Assert.Equal("a", StringAdd.stradd(" a "));
        Assert.Equal("a|b", StringAdd.stradd(" a ", "b "));
        Assert.Equal("b", StringAdd.stradd("  ", "b"));
        Assert.Equal("-123-|", StringAdd.straddtel(" 123 "));
        Assert.Equal(-1, StringAdd.stringDec(null, "x"));
        // Longest first; equal lengths keep their input order, bb before dd.
        Assert.Equal(new[] { "ccc", "bb", "dd", "a" }, new StringSort().sortStr(new[] { "a", "bb", "ccc", "dd" }));
    }

    [Fact]
    public void ServiceInfoAnswersUnknownForAServiceThatIsNotThere()
    {
        var info = new TimeControlClass.ServiceInfo();
        Assert.False(info.ServiceIsExisted("jx-no-such-service"));
        Assert.Equal("Unknown", info.GetStatu("jx-no-such-service"));
    }
}
