/*
 * Small trimming and joining helpers for building pipe-delimited strings and for comparing string
 * lengths.
 */
namespace JxCommonClass;

public static class StringAdd
{
    /// <summary>
    /// 添加连接字符串
    /// </summary>
    /// <param name="string1"></param>
    /// <returns></returns>
    public static string stradd(string string1)
    {
        return string1.Trim();
    }

    public static string straddonlynum(string string1)
    {
        return string1.Trim();
    }

    public static string stradd(string string1, string string2)
    {

        // A blank first part yields only the trimmed second, so " x " and "y" give "x|y", while "
        // " and "y" give "y".
        if ((string1 == "") || (string1.Trim() == ""))
        {
            return string2.Trim();
        }
        else
        {
            return (string1.Trim() + "|" + string2.Trim());
        }
    }

    public static string straddtel(string string1)
    {
        // For " 123 " the result is "-123-|".
        return "-" + string1.Trim() + "-" + "|";
    }

    public static int stringDec(string string1, string string2)
    {
        int i = 0;
        try
        {
            i = string1.Length - string2.Length;
        }
        catch
        {
            // Reached when either argument is null.
            return -1;
        }
        return i;
    }
}
