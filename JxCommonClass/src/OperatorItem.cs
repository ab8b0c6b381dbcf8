/*
 * Holds process-wide session values as static properties and lists, so every caller reads and
 * writes one shared copy with no instance needed. The string properties start as empty strings and
 * the flags as false, so reads before any assignment get those values instead of null.
 */
namespace JxCommonClass;

using System;
using System.Collections.Generic;

public class OperatorItem
{
    /// <summary>
    /// Runs once before the type is first used, so the six lists are never null when code first
    /// appends to them; each starts empty.
    /// </summary>
    static OperatorItem()
    {
        OperatorItem.bmList = new List<string>();
        OperatorItem.kucunidList = new List<string>();
        OperatorItem.kucunslList = new List<decimal>();
        OperatorItem.dj0List = new List<decimal>();
        OperatorItem.dj1List = new List<decimal>();
        OperatorItem.slList = new List<decimal>();
    }

    public static string OperatorCode { get; set; } = "";
    public static string OperatorName { get; set; } = "";
    public static string Password { get; set; } = "";
    public static string UserLog { get; set; } = "";
    public static string defaultzjm { get; set; } = "";
    public static bool ischuku { get; set; } = false;
    public static string bm { get; set; } = "";
    public static string kucunid { get; set; } = "";
    public static decimal kucunsl { get; set; }
    public static decimal dj0 { get; set; }
    public static decimal dj1 { get; set; }
    public static bool isreg { get; set; } = false;
    public static String danhao { get; set; } = "";
    public static String danhaobz { get; set; } = "";

    public static List<string> bmList;
    public static List<string> kucunidList;
    public static List<decimal> kucunslList;
    public static List<decimal> dj0List;
    public static List<decimal> dj1List;
    public static List<decimal> slList;
}
