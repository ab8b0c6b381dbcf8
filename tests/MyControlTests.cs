/*
 * Checks MyControl's date and string helpers and its helpers for Web Forms text boxes and
 * drop-down lists, using controls built in memory.
 */
using System;
using System.Web.UI.WebControls;
using JxCommonClass;
using Xunit;

public class MyControlTests
{
    [Fact]
    public void DateAndStringHelpers()
    {
        Assert.Equal("2024-02-29", MyControl.GetDate(new DateTime(2024, 2, 29, 13, 5, 0)));
        // ConvertDate parses the text and drops the time.
        Assert.Equal("2024-03-01", MyControl.ConvertDate("2024/3/1 10:00"));
        DateTime d2 = new DateTime(2024, 1, 1);
        DateTime d1 = d2.AddDays(1).AddHours(3).AddMinutes(4).AddSeconds(5);
        // The gap is 1 day 3:04:05. Unit y gives 1, d gives 3, n gives 4, s gives 5, and an
        // unknown unit gives 1.
        Assert.Equal(new[] { 1, 3, 4, 5, 1 }, new[] { MyControl.DateDiff(d1, d2, "y"), MyControl.DateDiff(d1, d2, "d"), MyControl.DateDiff(d1, d2, "n"), MyControl.DateDiff(d1, d2, "s"), MyControl.DateDiff(d1, d2, "x") });
        Assert.True(MyControl.isDateTime(DateTime.Now.ToString("yyyy-MM-dd")));
        Assert.True(MyControl.isDateTime(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd")));
        Assert.False(MyControl.isDateTime("20xx-01-01"));
        // Trims and doubles each single quote.
        Assert.Equal("O''Neil", MyControl.FormatString(" O'Neil "));
        // The fill goes on the left up to the width, and a longer value is kept whole.
        Assert.Equal("0007", MyControl.PadRight("7", '0', 4));
        Assert.Equal("12345", MyControl.PadRight("12345", '0', 4));
    }

    [Fact]
    public void WebControlHelpers()
    {
        TextBox a = new TextBox { Text = " abc " }, b = new TextBox { Text = "x" };
        Assert.Equal("abc", MyControl.GetText(a));
        MyControl.ClearText(new[] { a, b });
        Assert.Equal("", a.Text + b.Text);
        DropDownList list = new DropDownList();
        list.Items.Add(new ListItem("北京", "010"));
        list.Items.Add(new ListItem("上海", "021"));
        list.SelectedIndex = 1;
        // The second argument 0 gives the selected value and 1 gives its text.
        Assert.Equal("021", MyControl.GetDdlValue(list, 0));
        Assert.Equal("上海", MyControl.GetDdlValue(list, 1));
        // time2 resets each list to its first item.
        MyControl.time2(new[] { list });
        Assert.Equal(0, list.SelectedIndex);
        DropDownList year = new DropDownList(), month = new DropDownList(), day = new DropDownList();
        // Items are plain numbers without leading zeros, so today's selection is compared with the
        // yyyy-M-d form.
        foreach (var pair in new[] { Tuple.Create(year, 2000, 2100), Tuple.Create(month, 1, 12), Tuple.Create(day, 1, 31) })
            for (int i = pair.Item2; i <= pair.Item3; i++)
                pair.Item1.Items.Add(i.ToString());
        MyControl.time(year, month, day);
        Assert.Equal(DateTime.Now.ToString("yyyy-M-d"), year.SelectedValue + "-" + month.SelectedValue + "-" + day.SelectedValue);
    }
}
