/*
 * Turns pipe-separated text files into DataTables with all-string columns and one row per line.
 * Each reader detects the encoding with TxtFileEncoding.GetEncoding, reads the whole file and
 * splits it into lines on carriage return and line feed. It then splits each line on '|' and adds
 * a column whenever a line is wider than the table so far. ToTableOnly and ToTableOnlyWithOrder
 * name those columns from the static fieldNames list, set once by the static constructor. The
 * short toTable and list2table overloads only forward with default arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Data;

namespace JxCommonClass
{
    public partial class txtToTable
    {
        /// <summary>
        /// Column names by field position, shared by all instances and filled before any instance
        /// method can run.
        /// </summary>
        private static string[] fieldNames;

        public DataTable toTable(string txtFileName, bool haveTitle, char splitC, bool xuHao)
        {
            return toTable(txtFileName, haveTitle, "", splitC, 0, xuHao);
        }
        public DataTable toTable(string txtFileName, bool haveTitle, char splitC, bool xuHao, int headCount)
        {
            return toTable(txtFileName, haveTitle, "", splitC, headCount, xuHao);
        }

        public DataTable list2table(List<List<string>> listName, bool haveTitle, string sumFields)
        {
            return list2table(listName, haveTitle, sumFields, false);
        }


        /// <summary>
        /// 2012-03-21
        /// 三种参数ddl
        /// </summary>
        /// <param name="listName"></param>
        /// <param name="haveTitle"></param>
        /// <param name="xuHao"></param>
        /// <returns></returns>
        public DataTable list2table(List<List<string>> listName, bool haveTitle, bool xuHao)
        {
            return list2table(listName, haveTitle, "", xuHao);
        }



        public DataTable ToTable(string txtFileName,string firstname)
        {
            try
            {
                DataTable txtTable = new DataTable();
                //加列
                txtTable.Columns.Add(firstname, System.Type.GetType("System.String"));

                // The file is opened twice: once for the byte-order check and once here for the
                // text.
                string txtFile = File.ReadAllText(txtFileName, TxtFileEncoding.GetEncoding(txtFileName));

                // Splitting on '\r' and '\n' separately leaves an empty entry between the two
                // characters of each CRLF pair. This method keeps those entries, so each one
                // becomes a row whose first cell is empty.
                string[] listArray = txtFile.Split('\r', '\n');

                for (int i = 0; i < listArray.Length; i++)
                {
                   

                    string[] str = listArray[i].Split('|');
                    DataRow r = txtTable.NewRow();
                    r[firstname] = "";
                    for (int c = 0; c < str.Length; c++)
                    {
                        // Column 0 already exists as firstname, so added columns start at index 1.
                        // For example, the line "a|b|c" gives the columns firstname, c1 and c2.
                        // Rows from shorter lines keep DBNull in the later columns.
                        if (c >= txtTable.Columns.Count)
                        {
                            txtTable.Columns.Add("c" + c.ToString(), System.Type.GetType("System.String"));
                        }
                        r[c] = str[c]; 
                    }

                    txtTable.Rows.Add(r);
                }
                return txtTable;
            }
            catch
            {
                // Any failure, such as a missing or locked file, gives null instead of a partial
                // table, so callers must check for null.
                return null;
            }
        }

        /// <summary>  
        /// txt文件数据，格式化，txt里面以竖线分隔，            
        /// </summary>  
        /// <param name="txtFileName"> </param>
        /// <returns>返回DataTable</returns>  
        public DataTable ToTableOnly(string txtFileName)
        {
            try
            {
                DataTable txtTable = new DataTable();


                string txtFile = File.ReadAllText(txtFileName, TxtFileEncoding.GetEncoding(txtFileName));

                string[] listArray = txtFile.Split('\r', '\n');

                for (int i = 0; i < listArray.Length; i++)
                {

                    // Empty entries, including those between '\r' and '\n', are skipped, so blank
                    // lines add no rows.
                    if (!(listArray[i].Length == 0))
                    {
                        string[] str = listArray[i].Split('|');
                        DataRow r = txtTable.NewRow();
                        for (int c = 0; c < str.Length; c++)
                        {
                            if (c >= txtTable.Columns.Count)
                            {
                                string strCol = "";
                                // The first 26 fields take the fixed names; after that the name is
                                // 'c' plus the index. For example, the 28th field (c = 27) becomes
                                // column c27.
                                if (c >= fieldNames.Length)
                                {
                                    strCol = "c" + c.ToString();
                                }
                                else
                                {
                                    strCol = fieldNames[c];
                                }
                                // Columns are only ever added, so the table is as wide as its
                                // widest line.
                                txtTable.Columns.Add(strCol, System.Type.GetType("System.String"));
                            }
                            r[c] = str[c];
                        }

                        txtTable.Rows.Add(r);
                    }
                }
                return txtTable;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 仅转文本，不处理任何字段
        /// </summary>
        /// <param name="txtFileName"></param>
        /// <returns></returns>
        public DataTable ToTableOnlyWithOrder(string txtFileName)
        {
            try
            {
                DataTable txtTable = new DataTable();


                // Same steps as ToTableOnly: encoding detection, skipping blank lines, and naming
                // columns from fieldNames.
                string txtFile = File.ReadAllText(txtFileName, TxtFileEncoding.GetEncoding(txtFileName));

                string[] listArray = txtFile.Split('\r', '\n');

                for (int i = 0; i < listArray.Length; i++)
                {

                    if (!(listArray[i].Length == 0))
                    {
                        string[] str = listArray[i].Split('|');
                        DataRow r = txtTable.NewRow();
                        for (int c = 0; c < str.Length; c++)
                        {
                            if (c >= txtTable.Columns.Count)
                            {
                                string strCol = "";
                                if (c >= fieldNames.Length)
                                {
                                    strCol = "c" + c.ToString();
                                }
                                else
                                {
                                    strCol = fieldNames[c];
                                }
                                txtTable.Columns.Add(strCol, System.Type.GetType("System.String"));
                            }
                            r[c] = str[c];
                        }

                        txtTable.Rows.Add(r);
                    }
                }
                return txtTable;
            }
            catch
            {
                return null;
            }
        }


        static txtToTable()
        {
            // Holds 26 names, one for each field position from 0 to 25.
            fieldNames = new string[] { "医疗机构名称", "医疗机构编码", "行政区划", "人员类型", "人员类型代码", "账户余额", "人员姓名", "性别", "性别代码", "单位名称", "单位类型", "单位类型代码", "证件类型", "证件号码", "证件扫描件地址", "指纹", "铠甲工号", "工矿类型", "工矿类型代码", "公职人员类型", "公职人员类型代码", "公职人员单位名称", "公职人员证件类型", "公职人员证件号码", "公职人员证件扫描件", "出生日期" };
        }
    }
}
