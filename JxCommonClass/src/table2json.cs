using System;
using System.Collections.Generic;
using System.Web.Script.Serialization; //必须引用
using System.Data;

namespace JxCommonClass
{
    public static class table2json
    {
        /// <summary>
        /// Json格式字符串
        /// </summary>
        /// <returns></returns>
        public static string ToJson(this DataTable dt)
        {
            //返回DataRows[]
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            //添加DataRows[]中的每一个值
            foreach (DataRow dr in dt.Rows)
            {
                //类型 string:object
                Dictionary<string, object> row = new Dictionary<string, object>();
                // DataTable column names are unique, so Add never meets a duplicate key here.
                foreach (DataColumn col in dt.Columns)
                {
                    //添加key:value
                    row.Add(col.ColumnName, dr[col]);
                }
                //添加Dictionary<string, object>
                rows.Add(row);
            }

            // The result is a JSON array with one object per row, whose keys are the column names.
            return new JavaScriptSerializer().Serialize(rows);
        }


        /// <summary>
        /// Json to table
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static DataTable ToDataTable(this string json)
        {
            JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
            // Malformed JSON throws here, outside the try, and reaches the caller.
            object objTable = javaScriptSerializer.DeserializeObject(json);
            DataTable dt = new DataTable();
            // Any exception below is swallowed, and the table keeps whatever columns and rows were
            // added before it. ToJson writes an array with one object per row; any other top-level
            // value makes rows null, so the caller gets an empty table.
            try
            {
                object[] rows = objTable as object[];
                //得到json表的行
                foreach (object obj in rows)
                {
                    Dictionary<string, object> row = (Dictionary<string, object>)obj;
                    // The first object's keys become the string columns, in key order.
                    if (dt.Columns.Count == 0)
                    {
                        foreach (string colname in row.Keys)
                        {
                            dt.Columns.Add(colname);
                        }
                    }
                    DataRow r = dt.NewRow();
                    foreach (KeyValuePair<string, object> rowcolval in row)
                    {
                        r[rowcolval.Key] = Convert.ToString(rowcolval.Value);
                    }
                    dt.Rows.Add(r);
                }
            }
            catch(Exception) { }
            return dt;
        }
        /// <summary>
        /// 不管类型，统一转化为string类型,无值返回空值
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string ToStr(this object s, string format = "")
        {
            // Returns "" for null and for every type not listed, for example long, double or bool.
            string ret = "";
            if (s is string)
            {
                ret = s.ToString();
            }
            if (s is char)
            {
                ret = s.ToString();
            }
            if (s is int)
            {
                ret = s.ToString();
            }
            if (s is decimal)
            {
                // For a decimal, format only supplies a digit count: its trimmed length is the
                // number of decimal places. With format "ab", 1.5m becomes "1.50", and "count"
                // gives five places.
                if (format.ToLower().Trim() == "") ret = s.ToString();
                else
                ret = ((decimal)s).ToString("0." + (new string('0', format.ToLower().Trim().Length == 0 ? 1 : format.ToLower().Trim().Length)));
            }
            if (s is DateTime)
            {
                ret = s.ToString();
            }
            return ret;
        }
    }


}
