/*
 * Checks class_u1's registration helpers, then checks that five other classes give the same
 * answers.
 */
using System;
using TimeControlClass;
using Xunit;

public class RegistrationTests
{
    /// <summary>
    /// The text holds two codes ending in _32, and getreg must return the last.
    /// </summary>
    const string Text = "code: ab12c_32\r\nnew code: xy9z_32 then more";

    [Fact]
    public void ClassU1ChecksPiecesFindsTheLastCodeAndHashesTheMachine()
    {
        class_u1 u1 = new class_u1();
        Assert.True(u1.istrue("<a><key1>", "key1"));
        // A part of a tag name does not match; the whole name between angle brackets must match.
        Assert.False(u1.istrue("<a><key1>", "key"));
        Assert.Equal("xy9z_32", u1.getreg(Text));
        Assert.Equal("", u1.getreg("no code here"));
        // The user ID is 40 lowercase hex digits and is the same from every instance.
        Assert.Matches("^[0-9a-f]{40}$", u1.getuserID());
        Assert.Equal(u1.getuserID(), new class_u1().getuserID());
    }

    [Fact]
    public void TheFiveCopiesAnswerThroughClassU1()
    {
        string id = new class_u1().getuserID();
        // dynamic lets one set of calls run on five unrelated types.
        foreach (dynamic copy in new object[] { new Class1old(), new ConfigRecord(), new Class_csv2excel(), new Class_guangGao(), new Class_txtToCsv() })
        {
            Assert.False(copy.istrue("<a><b>", "c"));
            Assert.True(copy.istrue("<a><b>", "b"));
            Assert.Equal("xy9z_32", copy.getreg(Text));
            Assert.Equal(id, copy.getuserID());
        }
    }
}
