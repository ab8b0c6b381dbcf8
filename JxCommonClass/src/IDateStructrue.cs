namespace JxCommonClass;

/// <summary>
/// 数据结构的公共成员
/// </summary>
public interface IDateStructrue
{
    int Count { get; }

    void Clear();
}
