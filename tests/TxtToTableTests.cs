/*
 * Feeds txtToTable a temporary text file and a list of string lists, then checks the DataTable it
 * returns: the column names, the row count, the cell values and a trailing total row. It also
 * checks that a missing file gives null.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using JxCommonClass;
using Xunit;

public class TxtToTableTests
{
    [Fact]
    public void ToTableSkipsTheHeaderLineTakesTheTitleAndNumbersTheRows()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "导出报表\r\n姓名|金额\r\n\r\n张三|1.5\r\n李四|2\r\n", System.Text.Encoding.Default);
        // The file holds a title line, a header line, a blank line and two data rows, and only two
        // rows come back, so the blank line yields no row.
        DataTable table = new txtToTable().toTable(file, true, '|', true, 1);
        File.Delete(file);
        Assert.Equal(new[] { "序号", "姓名", "金额" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName });
        Assert.Equal(2, table.Rows.Count);
        Assert.Equal(new object[] { "1", "张三", "1.5" }, table.Rows[0].ItemArray);
        Assert.Equal(new object[] { "2", "李四", "2" }, table.Rows[1].ItemArray);
    }

    [Fact]
    public void List2TableSumsTheNamedColumnsAndNamesColumnsLikeToTableOnly()
    {
        var lists = new List<List<string>> { new List<string> { "a", "1", "10" }, new List<string> { "b", "2.5", "20" }, new List<string> { "c" } };
        DataTable table = new txtToTable().list2table(lists, false, "医疗机构编码,行政区划");
        Assert.Equal("医疗机构名称", table.Columns[0].ColumnName);
        Assert.Equal(4, table.Rows.Count);
        Assert.Equal(System.DBNull.Value, table.Rows[2][1]);
        // Rows holding 1 and 10, and 2.5 and 20, give the total row 3.5 and 30.
        Assert.Equal(new object[] { "合计", "3.5", "30" }, table.Rows[3].ItemArray);
    }

    [Fact]
    public void AMissingFileGivesNull()
    {
        Assert.Null(new txtToTable().toTable("/nonexistent/x.txt", true, '|', false));
    }
}
