using System.Security.Cryptography;
namespace JxCommonClass
{
    /// <summary>
    /// 加载密钥类
    /// </summary>
    public class LoadKey
    {

        private string _xmlname = "\\xml\\key.xml";


        //KEY值
        private string _keys;


        public string keys
        {
            get { return _keys; }
            set { _keys = value; }

        }

        public string xmlname
        {
            get { return _xmlname; }
            set { _xmlname = value; }
        }

        //加载秘钥
        public string FLoadKey(string key, bool SFMW)
        {
                // Only when SFMW is true is the given key kept; otherwise keys is cleared and an
                // empty string is returned.
                if (SFMW)
                {
                    _keys = key;
                }
                else
                {
                    _keys = "";
                }

                return _keys;

        }
    }
}
