/*
 * Plain value type holding one listed entry's flags, owner, group, directory flag, time, name,
 * size and raw text.
 */
using System;

namespace JxCommonClass.ftp
{
    public struct FileStruct
    {
        public string Flags;
        public string Owner;
        public string Group;
        public Boolean IsDirectory;
        public DateTime CreateTime;
        public string Name;
        public int Size;
        public string Origin;
        public string[] OriginArr;
    }

}
