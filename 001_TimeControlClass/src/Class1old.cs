using System.Data.SqlClient;
using System.Timers;
using JxCommonClass;
using System.Management;
using System.IO.Ports ;
namespace TimeControlClass
{
    /// <summary>
    /// istrue returns true for any input, and getreg and getuserID return an empty string whatever
    /// they receive.
    /// </summary>
    public class Class1old
    {
        public string SecondText;
        public int keycount;
        public bool istrue(string str0, string str1)
        {
            return true ;
        }
        public int start;
       public string ThirdText, FourthText;
        private string storedValue;
        public string getreg(string str0)
        {
            return "";
        }
        public string getuserID()
        {
            return "";
        }
    }
}
