/*
 * Answers registration queries by delegating to class_u1: every call makes a new instance,
 * forwards its arguments unchanged and returns the result directly, so no class_u1 object outlives
 * the call.
 */
namespace TimeControlClass
{
	/// <summary>
	/// The registration helpers, answered by class_u1.
	/// </summary>
	public class Class_txtToCsv
	{
	    public string Header;
	    public int keycount;
	    public int start;
	    public string Prefix;
	    public string Suffix;
	    public int start0;
		private string buffer;

	    public bool istrue(string str0, string str1)
	    {
	        return new class_u1().istrue(str0, str1);
	    }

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
