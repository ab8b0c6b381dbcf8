/*
 * Round-trips a DataTable through ToJson and ToDataTable, and checks the ToStr extension.
 */
using System;
using System.Data;
using JxCommonClass;
using Xunit;

public class Table2JsonTests
{
    [Fact]
    public void ToDataTableReadsWhatToJsonWrites()
    {
        DataTable table = new DataTable();
        table.Columns.Add("name", typeof(string));
        table.Columns.Add("qty", typeof(int));
        table.Columns.Add("city", typeof(string));
        table.Rows.Add("a\"b", 3, "北京");
        table.Rows.Add("c", 42, "上海");
        // Column order and the quote inside a value survive, but every value comes back as a
        // string, so 3 becomes "3".
        DataTable back = table.ToJson().ToDataTable();
        Assert.Equal(new[] { "name", "qty", "city" }, new[] { back.Columns[0].ColumnName, back.Columns[1].ColumnName, back.Columns[2].ColumnName });
        Assert.Equal(2, back.Rows.Count);
        Assert.Equal(new object[] { "a\"b", "3", "北京" }, back.Rows[0].ItemArray);
        Assert.Equal(new object[] { "c", "42", "上海" }, back.Rows[1].ItemArray);
    }

    [Fact]
    public void OtherShapesGiveAnEmptyTableAndMalformedJsonThrows()
    {
        // An object root or a bare number gives an empty table; truncated JSON throws.
        Assert.Equal(0, "{\"a\":[1,2],\"count\":2}".ToDataTable().Rows.Count);
        Assert.Equal(0, "7".ToDataTable().Rows.Count);
        Assert.ThrowsAny<Exception>(() => "[{\"a\":".ToDataTable());
    }

    [Fact]
    public void ToStrFormatsDecimalsAndGivesNothingForUnlistedTypes()
    {
        // A decimal is written with two places even with the argument ab.
        Assert.Equal("1.50", 1.5m.ToStr("ab"));
        // A long and a null both give an empty string.
        Assert.Equal("", 2L.ToStr());
        Assert.Equal("", ((object)null).ToStr());
    }
}
