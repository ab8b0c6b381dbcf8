using System.Security.Cryptography;
using System.Text;
using System.Threading;


namespace JxCommonClass
{
    //md5_aes  密钥
    public class Md5Aes
    {
        /// <summary>
        /// 获取AES的一串唯一字符串密钥
        /// </summary>
        public string keys;
        public string md5_aes(string str)
        {
            Thread.Sleep(1);
            string sjz = "1234567890";

            int cd = 39;

            string KeyStr;



            KeyStr = "";
            RandomNumberGenerator rad = new RNGCryptoServiceProvider();
            byte[] b = new byte[1];
            // The key is cd (39) decimal digits, enough for the 128-bit AES key StringCipher makes of it.
            for (int i = 1; i <= cd; i++)
            {
                do
                {
                    rad.GetBytes(b);
                } while (b[0] >= 250);
                KeyStr += sjz[b[0] % sjz.Length];//随机数的长
            }

            // Overwritten on every call; read it right after this call to decrypt that result.
            keys = KeyStr;//AES 加密的密钥

            StringCipher sc = new StringCipher(keys);
            return sc.Encrypt(str);//返回第一次加密
        }
    }
}
