/*
 * Sorts a string array in place by length, longest first, and returns that same array.
 */
namespace JxCommonClass;

public class StringSort
{

    public string[] sortStr(string[] ar)
    {
        string s_ls;
        for (int x = 0; x <= ar.Length - 2; x++)
        {
            for (int j = 0; j <= ar.Length - 2; j++)
            {
                // Swaps only when the later string is strictly longer, so equal lengths keep their
                // order: ["a","ccc","bb"] becomes ["ccc","bb","a"].
                if (StringAdd.stringDec(ar[j + 1], ar[j]) > 0)
                {
                    s_ls = ar[j];
                    ar[j] = ar[j + 1];
                    ar[j + 1] = s_ls;
                }
            }
        }
        return ar;
    }
}
