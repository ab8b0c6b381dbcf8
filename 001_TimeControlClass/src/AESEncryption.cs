using System.Security.Cryptography;
namespace TimeControlClass
{
	/// <summary>
	/// Placeholder: both methods return null whatever the input.
	/// </summary>
	public class AESEncryption
	{
		private static byte[] keyBytes;

	    public byte[] AESEncrypt(string plainText, string strKey)
	    {
	        return null;
	    }

	    public byte[] AESDecrypt(byte[] cipherText, string strKey)
	    {
	        return null;
	    }
	}
}
