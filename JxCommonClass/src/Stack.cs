/*
 * Array-backed generic stack with a fixed capacity (64 by default) that never grows; top is both
 * the element count and the index of the next free slot.
 */
namespace JxCommonClass;

using System;

public class Stack<T> : IStack<T>, IDateStructrue
{
    private T[] sdata;
    private int top;

    public Stack()
        : this(64) { }

    public Stack(int size)
    {
        sdata = new T[size];
    }

    #region IDateStructrue 成员

    public int Count
    {
        get { return top; }
    }

    public void Clear()
    {
        sdata.Initialize();
        top = 0;
    }

    #endregion

    #region IStack<T> 成员

    public bool IsEmpty
    {
        get { return top == 0 ? true : false; }
    }

    public T GetTop()
    {
        // Calling this or Pop on an empty stack throws IndexOutOfRangeException.
        return sdata[top - 1];
    }

    public T Pop()
    {
        return sdata[--top];
    }

    public void Push(T item)
    {
        // Pushing when IsFull is true throws IndexOutOfRangeException, so check IsFull first.
        sdata[top++] = item;
    }

    public bool Contains(T item)
    {
        for (int i = 0; i < top; i++)
            if (sdata[i].Equals(item))
                return true;
        return false;
    }

    public bool IsFull
    {
        get { return top == sdata.Length ? true : false; }
    }
    #endregion
}
