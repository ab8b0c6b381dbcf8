using System;
using System.Security.Cryptography;
using System.Text;


namespace JxCommonClass
{
    /// <summary>
    /// AES-128 加密：密钥是 key 文本 (UTF-8) 的 MD5，16 字节，IV 与密钥相同，同 DesClass 的做法
    /// </summary>
    public class StringCipher
    {
        private byte[] keyBytes;

        public StringCipher(string key)
        {
            keyBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
        }

        /// <summary>
        /// 加密 UTF-8 文本，返回密文字节的 Base64
        /// </summary>
        public string Encrypt(string plainText)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(plainText);
            Aes aes = Aes.Create();
            return Convert.ToBase64String(aes.CreateEncryptor(keyBytes, keyBytes).TransformFinalBlock(bytes, 0, bytes.Length));
        }

        /// <summary>
        /// 解密密文字节，返回明文的 UTF-8 字节；密钥不对时抛出 CryptographicException 或给出乱码
        /// </summary>
        public byte[] Decrypt(byte[] cipherBytes)
        {
            Aes aes = Aes.Create();
            return aes.CreateDecryptor(keyBytes, keyBytes).TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
        }
    }
}
