using System;
using JxCommonClass;
namespace TimeControlClass
{
	/// <summary>
	/// AES over the scheme of JxCommonClass.StringCipher: the key is the MD5 of strKey, so what
	/// Md5Aes.md5_aes returns decrypts here with its keys.
	/// </summary>
	public class AESEncryption
	{
	    public byte[] AESEncrypt(string plainText, string strKey)
	    {
	        return Convert.FromBase64String(new StringCipher(strKey).Encrypt(plainText));
	    }

	    /// <summary>
	    /// Returns the UTF-8 bytes of the plain text.
	    /// </summary>
	    public byte[] AESDecrypt(byte[] cipherText, string strKey)
	    {
	        return new StringCipher(strKey).Decrypt(cipherText);
	    }
	}
}
