/*
 * A stack contract: peek, pop, push, search, and empty or full tests.
 */
namespace JxCommonClass;

/// <summary>
/// 栈的操作
/// </summary>
public interface IStack<T>
{
    bool IsEmpty { get; }

    T GetTop();

    T Pop();

    void Push(T item);

    bool Contains(T item);

    bool IsFull { get; }
}
