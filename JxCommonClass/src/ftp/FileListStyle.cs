namespace JxCommonClass.ftp
{
    /// <summary>
    /// The listing styles that clsFTP tells apart.
    /// </summary>
    public enum FileListStyle
    {
        UnixStyle,
        Windows95,
        BSD,
        Unknown
    }
}
