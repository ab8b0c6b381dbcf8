/*
 * Turns delimited text into a DataTable of string columns. toTable reads the file in the encoding
 * TxtFileEncoding detects, drops header and empty lines, splits each line and passes the rows to
 * list2table. list2table sizes the table to the longest row and names the columns from a title
 * row, from fieldNames, or as c plus the index. It can also put a running 序号 column first and
 * append a 合计 row of column totals.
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
        /// 文本文件转表：跳过前 headCount 行和空行，每行按 splitC 分列，交给 list2table
        /// </summary>
        public DataTable toTable(string txtFileName, bool haveTitle, string sumFields, char splitC, int headCount, bool xuHao)
        {
            try
            {
                string[] listArray = File.ReadAllLines(txtFileName, TxtFileEncoding.GetEncoding(txtFileName));
                List<List<string>> listName = new List<List<string>>();
                // Starting at headCount skips that many lines. When headCount is at least the line
                // count, list2table gets an empty list.
                for (int i = headCount; i < listArray.Length; i++)
                {
                    // Only zero-length lines are dropped, so a line of spaces becomes a one-cell
                    // row.
                    if (!(listArray[i].Length == 0))
                    {
                        listName.Add(new List<string>(listArray[i].Split(splitC)));
                    }
                }
                return list2table(listName, haveTitle, sumFields, xuHao);
            }
            catch
            {
                // A missing file or any other error gives null, as ToTable does.
                return null;
            }
        }

        /// <summary>
        /// 列表转表，列都是字符串。haveTitle：第一行是列名，否则列名同 ToTableOnly；
        /// xuHao：第一列"序号"从1编号；sumFields：逗号分隔的列名，最后加一行"合计"
        /// </summary>
        public DataTable list2table(List<List<string>> listName, bool haveTitle, string sumFields, bool xuHao)
        {
            DataTable txtTable = new DataTable();
            // first shifts every data cell one column right when 序号 takes index 0.
            int first = xuHao ? 1 : 0;
            if (xuHao)
            {
                txtTable.Columns.Add("序号", System.Type.GetType("System.String"));
            }
            int width = 0;
            // Width is the longest row, so short rows leave their trailing cells DBNull.
            foreach (List<string> list in listName)
            {
                width = Math.Max(width, list.Count);
            }
            for (int c = 0; c < width; c++)
            {
                string strCol = "";
                // A title is used only where the first row reaches. Otherwise fieldNames is used,
                // then c plus the index: with two fieldNames, the fourth untitled column is c3.
                // Names must be distinct, because DataTable refuses a duplicate.
                if (haveTitle && c < listName[0].Count)
                {
                    strCol = listName[0][c];
                }
                else if (c >= fieldNames.Length)
                {
                    strCol = "c" + c.ToString();
                }
                else
                {
                    strCol = fieldNames[c];
                }
                txtTable.Columns.Add(strCol, System.Type.GetType("System.String"));
            }
            for (int i = haveTitle ? 1 : 0; i < listName.Count; i++)
            {
                DataRow r = txtTable.NewRow();
                if (xuHao)
                {
                    // Counts the rows already added, so data rows are numbered 1, 2, 3 and the
                    // title row is never counted.
                    r[0] = (txtTable.Rows.Count + 1).ToString();
                }
                for (int c = 0; c < listName[i].Count; c++)
                {
                    r[c + first] = listName[i][c];
                }
                txtTable.Rows.Add(r);
            }
            if (!string.IsNullOrEmpty(sumFields))
            {
                DataRow sum = txtTable.NewRow();
                // Without xuHao this label goes in the first data column, and is overwritten if
                // that column is also summed.
                sum[0] = "合计";
                // Names are not trimmed, so a space after a comma or an unknown name makes the row
                // indexer throw, and toTable then returns null.
                foreach (string field in sumFields.Split(','))
                {
                    decimal total = 0;
                    foreach (DataRow r in txtTable.Rows)
                    {
                        decimal d;
                        // Cells that do not parse, DBNull included, add nothing. Example: 苹果 3 and
                        // 梨 4 under 数量 give 合计 7.
                        if (decimal.TryParse(r[field].ToString(), out d))
                        {
                            total += d;
                        }
                    }
                    sum[field] = total.ToString();
                }
                txtTable.Rows.Add(sum);
            }
            return txtTable;
        }
    }
}
