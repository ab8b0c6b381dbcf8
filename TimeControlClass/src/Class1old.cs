/*
 * Forwards each registration call to a new class_u1, so answers match class_u1 and nothing is kept
 * between calls. The public fields take no part in these three methods.
 */
using System.Data.SqlClient;
using System.Timers;
using JxCommonClass;
using System.Management;
using System.IO.Ports ;
namespace TimeControlClass
{
    /// <summary>
    /// The registration helpers, answered by class_u1.
    /// </summary>
    public class Class1old
    {
        public string SecondText;
        public int keycount;
        public bool istrue(string str0, string str1)
        {
            return new class_u1().istrue(str0, str1);
        }
        public int start;
       public string ThirdText, FourthText;
        private string storedValue;
        public string getreg(string str0)
        {
            return new class_u1().getreg(str0);
        }
        public string getuserID()
        {
            return new class_u1().getuserID();
        }
    }
}
