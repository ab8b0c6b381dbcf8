/*
 * Checks that AESEncryption round-trips UTF-8 text with the right key and not with another. Also
 * checks that Md5Aes output opens with AESDecrypt under the key Md5Aes exposes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using JxCommonClass;
using TimeControlClass;
using Xunit;

public class CipherTests
{
    [Fact]
    public void AesRoundTripsChineseTextAndAWrongKeyDoesNot()
    {
        AESEncryption aes = new AESEncryption();
        byte[] cipher = aes.AESEncrypt("你好, AES", "12345");
        Assert.NotEqual(Encoding.UTF8.GetBytes("你好, AES"), cipher);
        Assert.Equal("你好, AES", Encoding.UTF8.GetString(aes.AESDecrypt(cipher, "12345")));
        string wrong;
        // A wrong key may throw on the padding or return other bytes. Both count as failure, so a
        // throw is mapped to null.
        try { wrong = Encoding.UTF8.GetString(aes.AESDecrypt(cipher, "54321")); }
        catch (CryptographicException) { wrong = null; }
        Assert.NotEqual("你好, AES", wrong);
    }

    [Fact]
    public void Md5AesOutputDecryptsWithItsRandomKeyThroughAesEncryption()
    {
        Md5Aes md5aes = new Md5Aes();
        string encrypted = md5aes.md5_aes("明文 text");
        Assert.NotEqual("明文 text", encrypted);
        // The generated key is exactly 39 decimal digits.
        Assert.Matches("^[0-9]{39}$", md5aes.keys);
        byte[] plain = new AESEncryption().AESDecrypt(Convert.FromBase64String(encrypted), md5aes.keys);
        Assert.Equal("明文 text", Encoding.UTF8.GetString(plain));
    }
}
