/*
 * Drives the capacity-two JxCommonClass stack through IStack, then through IDateStructrue for
 * Count and Clear.
 */
using JxCommonClass;
using Xunit;

public class StackTests
{
    [Fact]
    public void PushPopTopContainsFullClearThroughTheInterfaces()
    {
        IStack<string> stack = new Stack<string>(2);
        Assert.True(stack.IsEmpty);
        stack.Push("a");
        stack.Push("b");
        Assert.True(stack.IsFull);
        Assert.Equal("b", stack.GetTop());
        Assert.True(stack.Contains("a"));
        Assert.Equal("b", stack.Pop());
        // Pop removes the item, so Contains no longer finds it.
        Assert.False(stack.Contains("b"));
        IDateStructrue data = (IDateStructrue)stack;
        Assert.Equal(1, data.Count);
        data.Clear();
        Assert.Equal(0, data.Count);
        Assert.True(stack.IsEmpty);
    }
}
