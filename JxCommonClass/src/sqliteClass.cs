/*
 * Chooses a database password string based on whether sqlite3.exe is in the application's startup
 * folder.
 */
namespace JxCommonClass;

using System;
using System.IO;
using System.Windows.Forms;

public class sqliteClass
{
    private string pwd()
    {
        String ss = Application.StartupPath.ToString() + @"\sqlite3.exe";
        try
        {
            if (File.Exists(ss))
            {
                // Finding the tool gives an empty string; a missing tool or a failed check gives
                // the quoted literal.
                ss = "";
            }
            else
            {
                ss = @"""YOUR_DB_PASSWORD""";
            }
        }
        catch (Exception)
        {

            ss = @"""YOUR_DB_PASSWORD""";
        }

        return ss;
    }
}
