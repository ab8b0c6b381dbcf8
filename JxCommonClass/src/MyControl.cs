/*
 * Static helpers with no shared state: read, clear and preset ASP.NET Web Forms text boxes and
 * drop-down lists, format and compare dates, check fixed-layout date strings, and prepare or pad
 * input strings. Only isDateTime catches exceptions; the others let bad or null input throw.
 */
using System;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.Management;

namespace JxCommonClass
{
    /// <summary>
    /// 自定义的Web控件类，用来对一些系统内置的控件提供自定义的设置
    /// </summary>
    public class MyControl
    {
        /// <summary>
        /// 获得表单文本框的值
        /// </summary>
        /// <param name="ctrl">文本框</param>
        /// <returns>文本框的值</returns>
        public static string GetText(System.Web.UI.WebControls.TextBox ctrl)
        {
            return ctrl.Text.Trim();
        }


        /// <summary>
        /// 自定义清空表单中文本框的值
        /// </summary>
        /// <param name="list">包含所有文本框的数组</param>
        public static void ClearText(TextBox[] list)
        {
            foreach (TextBox tempCtrl in list)
            {
                tempCtrl.Text = "";
            }
        }


        /// <summary>
        /// 获得下拉列表框的值
        /// </summary>
        /// <param name="ctrl">下拉列表框</param>
        /// <param name="strType">0 返回值，1 列表文本</param>
        /// <returns>下拉列表框的值</returns>
        public static string GetDdlValue(DropDownList ctrl, int strType)
        {
            // Any strType other than 0 returns the item text; with nothing selected, SelectedItem
            // is null and this throws.
            if (strType == 0)
                return ctrl.SelectedValue;
            else
                return ctrl.SelectedItem.Text.ToString();
        }


        /// <summary>
        /// 设置多个下拉列表框为初始化选择项
        /// </summary>
        /// <param name="list">包含所有下拉列表框的数组</param>
        public static void time2(DropDownList[] list)
        {
            foreach (DropDownList tempCtrl in list)
            {
                // Index 0 selects the first item of each list.
                tempCtrl.SelectedIndex = 0;
            }
        }


        /// <summary>
        /// 设置3个下拉列表框为当前日期
        /// </summary>
        /// <param name="ctrl1">年份下拉列表框</param>
        /// <param name="ctrl2">月份下拉列表框</param>
        /// <param name="ctrl3">日期下拉列表框</param>
        public static void time(DropDownList ctrl1, DropDownList ctrl2, DropDownList ctrl3)
        {
            // Now.Year, Month and Day give unpadded numbers, so March is "3" and item values must
            // match that form.
            ctrl1.SelectedValue = System.DateTime.Now.Year.ToString();
            ctrl2.SelectedValue = System.DateTime.Now.Month.ToString();
            ctrl3.SelectedValue = System.DateTime.Now.Day.ToString();
        }

        /// <summary>
        /// 根据给定的日期返回转换的日期字符串
        /// </summary>
        /// <param name="AddDate">要显示的日期</param>
        /// <returns>返回字符串</returns>
        public static string GetDate(System.DateTime AddDate)
        {
            //以下进行日期切换

            return AddDate.Date.ToString("yyyy-MM-dd");
        }


        /// <summary>
        /// String日期转换为yyyy-MM-dd格式
        /// </summary>
        /// <param name="strDate">传入的日期，String</param>
        /// <returns>返回日期，格式 “2008-01-01”</returns>
        public static string ConvertDate(string strDate)
        {
            // Parsing follows the current culture: text it can't read throws FormatException, and
            // null becomes DateTime.MinValue, giving "0001-01-01".
            return Convert.ToDateTime(strDate).Date.ToString("yyyy-MM-dd");
        }


        /// <summary>
        /// 日期比较的函数
        /// </summary>
        /// <param name="d1">日期1，如果是倒计时，填时间比较大的日期</param>
        /// <param name="d2">日期2，如果是倒计时，填时间比较小的日期</param>
        /// <param name="drf">返回的方式 两种方式： y-->年date天，__-->月__天，d-->时dddd，n-->分nnnn，s-->秒ssss</param>
        /// <returns></returns>
        public static int DateDiff(DateTime d1, DateTime d2, string drf)
        {

            TimeSpan d3 = d1.Subtract(d2);

            // "y" and any unknown code give whole days; "d", "n" and "s" give only that part of
            // the span, not totals. For 1 day 2 h 30 min, "y" is 1, "d" is 2 and "n" is 30. d1
            // earlier than d2 gives negatives.
            switch (drf)
            {
                case "y":
                    return d3.Days;
                case "d":
                    return d3.Hours;
                case "n":
                    return d3.Minutes;
                case "s":
                    return d3.Seconds;
                default:
                    return d3.Days;
            }


        }


        /// <summary>
        /// 判断指定的日期是否为YYYY-mm-dd格式的日期，要求对日期中的“年份”、“月份”、“日期”分别进行判断
        /// </summary>
        /// <param name="dateStr">要判断的日期字符串</param>
        /// <returns></returns>
        public static bool isDateTime(string dateStr)
        {
            try
            {
                // Fields are read at fixed offsets 0–3, 5–6 and 8–9, and the separator characters
                // are never checked. A string shorter than ten characters makes Substring throw,
                // which the catch turns into false.
                int year = int.Parse(dateStr.Substring(0, 4)); //将 YYYY_mm_dd 格式中的 YYYY截取出来判断年份是否正确 返回指定位置和长度的子字符串。
                int month = int.Parse(dateStr.Substring(5, 2)); //将 YYYY_mm_dd 格式中的mm截取出来判断月份是否正确

                int day = int.Parse(dateStr.Substring(8, 2));//将日期YYYY_mm_dd中的dd截取出来判断日期是否正确

                //如果年份大于今年或早于10年前，则返回false
                if (year > DateTime.Now.Year || year < DateTime.Now.AddYears(-10).Year) return false;


                //如果月份小于1或大于12，则返回false
                if (month < 1 || month > 12) return false;

                //判断日期
                switch (month)
                {
                    // Months with 31 days.
                    case 1:case 3: case 5: case 7: case 8: case 10: case 12:
                        if (day < 1 || day > 31) return false;
                        break;
                    case 4: case 6: case 9:  case 11: case 13:
                        if (day < 1 || day > 30) return false;
                        break;
                    // Every year divisible by 4 is treated as a leap year and allows day 29.
                    case 2:
                        //先判断是否为闰年 如果是，则2月份的闰月为29日，否则就为28日
                        if (year % 4 == 0)
                        {
                            if (day < 1 || day > 29) return false;
                        }
                        else
                        {
                            if (day < 1 || day > 28) return false;
                        }
                        break;
                    default:
                        break;
                }

                return true;
            }
            catch
            {
                return false;
            }

        }


        /// <summary>
        /// 对录入的字符进行处理
        /// </summary>
        /// <param name="strString">要转换的字符串</param>
        /// <returns>转换后的字符串</returns>
        public static string FormatString(string strString)
        {
            strString = strString.Trim();
            // Each single quote is doubled, so O'Neil becomes O''Neil, after the surrounding
            // whitespace has been trimmed.
            strString = strString.Replace("'", "''");
            return strString;
        }

        //定义编码字符:-将src中0-9字符前补充total个c字符，就是让0-9字符转换成total个c能显示的字符例如0001
        public static string PadRight(string src, char c, int totalLength)
        {
            string x = "";
            if (src.Length > totalLength)
            {
                return src;
            }
            // Adds totalLength minus src.Length copies of c in front of src, so ("7", '0', 4)
            // gives "0007". A string already at totalLength gets none.
            for (int i = 0; i < totalLength - src.Length; i++)
            {
                x = x + c;
            }
            return (x + src);

        }

       
    }





}
