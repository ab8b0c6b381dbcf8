namespace TimeControlClass
{
	/// <summary>
	/// Placeholder: istrue always returns true; getreg and getuserID always return null.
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
	        return true;
	    }

	    public string getreg(string str0)
	    {
	        return null;
	    }

	    public string getuserID()
	    {
	        return null;
	    }
	}
}
