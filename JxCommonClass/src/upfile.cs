/*
 * Saves an uploaded HTTP file under a folder and file name that callers set through the properties
 * before calling fileSaveAs. The save path is built as Path, a backslash, then FileName, and
 * fileSaveAs reads only those two values, not Sizes or FileType.
 */
using System;
using System.Web;
using System.IO;


namespace JxCommonClass
{
     public class upfile
    {
        private string strFilePath;
        private string strFileName;
        private int intFileSize;
        private string strFileType;

        public upfile()
        {
        }
        public string Path
        {
            set { strFilePath = value; }
            get { return strFilePath; }
        }

        public int Sizes
        {
            set { intFileSize = value; }
            get { return intFileSize; }
        }

        public string FileType
        {
            set { strFileType = value; }
            get { return strFileType; }
        }

        public string FileName
        {
            set { strFileName = value; }
            get { return strFileName; }
        }

        public string fileSaveAs(HttpPostedFile name, bool creatDirectory)
        {
            string strReturnPath;
            // When the folder is missing and creation is not allowed, the result is "1". Otherwise
            // it is the saved path, and callers tell the two apart by this value.
            if (!Directory.Exists(strFilePath))//如果目录并不存在
            {
                
                if ((creatDirectory)) { Directory.CreateDirectory(strFilePath); }
                else
                {
                    return "1";
                }
            }

            string strFullDir = System.IO.Path.GetFullPath(strFilePath).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
            string strFullFile = System.IO.Path.GetFullPath(strFilePath + "\\" + strFileName);
            // A FileName such as "..\a.txt" resolves outside the folder and throws before anything
            // is written.
            if (!strFullFile.StartsWith(strFullDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("FileName must stay inside Path.");
            }
      
            name.SaveAs(strFilePath + "\\"+strFileName);  //保存成为新的文本
            // FileName returns strFileName, so this matches the path just saved.
            strReturnPath = strFilePath + "\\" + FileName;
            return strReturnPath;//保存成功
        }
    }    
}
