/*
 * Provides an MD5 hex digest and a DES round trip between text and uppercase hex strings. Encode
 * and Decrypt are static shortcuts onto EncryptString and DecryptString. Both of those use the
 * UTF-8 bytes of the key as Key and IV alike, so only the same key string reverses an encryption.
 * GenerateKey returns a string shaped to serve as that key.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace JxCommonClass
{
	public class DesClass
	{
		/// 获取MD5加密字符串
		/// <param name="str">要加密的字符串</param>
		public static string GetMd5Str(string str)
		{
			MD5 md5 = MD5.Create();
			// Hashes the UTF-16 little-endian bytes, so the digest differs from one taken over the
			// UTF-8 bytes of the same text.
			byte[] bytes = Encoding.Unicode.GetBytes(str);
			byte[] hash = md5.ComputeHash(bytes);
			// Gives 16 dash-separated uppercase pairs, 47 characters in all.
			return BitConverter.ToString(hash);
		}

		/// 编码
		/// <param name="str">明文</param>
		/// <param name="key">密匙</param>
		/// <returns>暗文</returns>
		public static string Encode(string str, string key)
		{
			return new DesClass().EncryptString(str, key);
		}

		/// 解码
		/// <param name="pToDecrypt">暗文</param>
		/// <param name="sKey">密匙</param>
		/// <returns>明文</returns>
		public static string Decrypt(string pToDecrypt, string sKey)
		{
			return new DesClass().DecryptString(pToDecrypt, sKey);
		}

		/// 解密
		/// <param name="sInputString">要解密的字符串</param>
		/// <param name="sKey">解密密匙,需要同加密方相同</param>
		public string DecryptString(string sInputString, string sKey)
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			// Each pair of hex digits becomes one byte; an odd-length input drops its last digit,
			// and a non-hex pair makes Convert.ToInt32 throw.
			byte[] inputBytes = new byte[sInputString.Length / 2];
			int i = 0;
			checked
			{
				int last = sInputString.Length / 2 - 1;
				while (i <= last)
				{
					inputBytes[i] = (byte)Convert.ToInt32(sInputString.Substring(i * 2, 2), 16);
					i++;
				}
				byte[] keyBytes = Encoding.UTF8.GetBytes(sKey);
				// DES takes exactly 8 bytes for key and IV, so the key string must encode to 8
				// UTF-8 bytes or these setters throw.
				des.IV = keyBytes;
				des.Key = keyBytes;
				MemoryStream memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateDecryptor(), CryptoStreamMode.Write);
				cryptoStream.Write(inputBytes, 0, inputBytes.Length);
				// Completes the last block and strips its padding before the plain bytes are read
				// back.
				cryptoStream.FlushFinalBlock();
				return Encoding.UTF8.GetString(memoryStream.ToArray());
			}
		}

		/// 加密
		/// <param name="sInputString">要加密的字符串</param>
		/// <param name="sKey">加密密匙,需要同解密方相同</param>
		public string EncryptString(string sInputString, string sKey)
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			byte[] bytes = Encoding.UTF8.GetBytes(sInputString);
			byte[] keyBytes = Encoding.UTF8.GetBytes(sKey);
			des.IV = keyBytes;
			des.Key = keyBytes;
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateEncryptor(), CryptoStreamMode.Write);
			cryptoStream.Write(bytes, 0, bytes.Length);
			cryptoStream.FlushFinalBlock();
			string result = "";
			foreach (byte b in memoryStream.ToArray())
			{
				// Two uppercase digits per byte; with the default padding the output is a multiple
				// of 16 digits, e.g. a 5-byte input pads to one 8-byte block and gives 16 digits.
				result += b.ToString("X2");
			}
			return result;
		}

		/// 生成Key
		public string GenerateKey()
		{
			DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
			dESCryptoServiceProvider.GenerateKey();
			// EncryptString 用密匙的 UTF-8 字节, 所以每个字节只留低7位, 成为一个 ASCII 字符
			return ASCIIEncoding.ASCII.GetString(dESCryptoServiceProvider.Key.Select(b => (byte)(b & 0x7F)).ToArray());
		}
	}
}
