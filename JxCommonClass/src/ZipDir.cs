/*
 * Packs files and folders into password-protected zip archives and extracts them, using
 * SharpZipLib streams. The directory overload opens one output stream and hands it to the
 * recursive overload. The recursive overload writes each folder's files before descending into its
 * subfolders, and builds entry names from the parent prefix it has gathered so far. Single-file
 * zipping reads the whole file into memory and writes it as one entry. Extraction resolves each
 * entry to a full path and drops any entry that would land outside the target folder.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
namespace JxCommonClass
{
    public class ZipDir
    {
        /// <summary>
        /// Every recursive call shares stream s, so all entries go into one archive.
        /// ParentFolderName is empty at the root, otherwise it ends in "/". For example, zipping
        /// d:\a that holds b\c.txt gives the entry "b/c.txt".
        /// </summary>
        public bool ZipFileDictory(string FolderToZip, ZipOutputStream s, string ParentFolderName)
        {
            s.SetLevel(6); // 压缩质量和压缩速度的平衡点
            foreach (string file in Directory.GetFiles(FolderToZip))
            {
                ZipEntry entry = new ZipEntry(ParentFolderName + Path.GetFileName(file));
                entry.DateTime = DateTime.Now;
                using (FileStream fileStream = File.OpenRead(file))
                {
                    // The length is set on the entry before PutNextEntry writes its header.
                    entry.Size = fileStream.Length;
                    s.PutNextEntry(entry);
                    int size;
                    // The last pass reads 0 bytes and writes nothing, which ends the loop, so an
                    // empty file still gets an entry with no data.
                    do
                    {
                        byte[] buffer = new byte[1024 * 3];
                        size = fileStream.Read(buffer, 0, buffer.Length);
                        s.Write(buffer, 0, size);
                    } while (size > 0);
                }
                s.CloseEntry();
            }
            foreach (string folder in Directory.GetDirectories(FolderToZip))
            {
                // Subfolders are visited only after this folder's files are written, and each one
                // adds its own name plus "/" to the prefix.
                if (!this.ZipFileDictory(folder, s, ParentFolderName + Path.GetFileName(folder) + "/"))
                {
                    return false;
                }
            }

            return true;

        }
        //递归遍历目录
        ////FolderToZip=@"d:\\a\\" , ZipedFile=@"d:\\temp.zip"
        public bool ZipFileDictory(string FolderToZip, string ZipedFile, string Password)
        {
            // File.Create replaces any existing archive at ZipedFile.
            ZipOutputStream s = new ZipOutputStream(File.Create(ZipedFile));
            s.Password = Password;

            try
            {
                    // The root call passes an empty prefix, so top-level files sit at the archive
                    // root and the name of FolderToZip itself does not appear in entry names.
                    if (this.ZipFileDictory(FolderToZip, s, ""))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
            }
            finally
            {
                // Finish writes the archive's closing directory before Close, and being in finally
                // it runs even when the walk throws.
                s.Finish();
                s.Close();
            }
            
        }
        /// <summary>  
        /// 压缩文件  
        /// </summary>  
        /// <param name="FileToZip">要压缩的文件全名</param>  
        /// <param name="ZipedFile">压缩后的文件名</param>  
        /// <param name="Password">密码</param>  
        public static bool ZipFile(string FileToZip, string ZipedFile, string Password)
        {
            ZipEntry zipEntry;
            FileStream fileStream;
            byte[] buffer;
            // The whole file goes into a buffer sized to its length, filled by a single Read call.
            using (fileStream = File.OpenRead(FileToZip))
            {

                buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
            }
            using (ZipOutputStream s = new ZipOutputStream(File.Create(ZipedFile)))
            {
                s.Password = Password;
                s.SetLevel(6);
                zipEntry = new ZipEntry(Path.GetFileName(FileToZip));
                zipEntry.DateTime = DateTime.Now;
                zipEntry.Size = buffer.Length;
                s.PutNextEntry(zipEntry);
                s.Write(buffer, 0, buffer.Length);
                s.CloseEntry();
                s.Finish();
            }
            // Every path that finishes returns true, so failures show up only as exceptions.
            return true;
        }
        public bool Zip(string FileToZip, string ZipedFile, string Password)
        {
            // This instance method passes straight through to the static ZipFile.
            if (ZipFile(FileToZip, ZipedFile, Password))
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>  
        /// 解压功能(解压压缩文件到指定目录)  
        /// </summary>  
        /// <param name="FileToUpZip">待解压的文件</param>  
        /// <param name="ZipedFolder">指定解压目标目录</param>  
        /// <param name="Password">密码</param>  
        public void UnZip(string FileToUpZip, string ZipedFolder, string Password)
        {
            ZipEntry theEntry;
            if (!Directory.Exists(ZipedFolder))
            {
                Directory.CreateDirectory(ZipedFolder);
            }
            // The trailing separator keeps a sibling folder from passing the prefix test, so with
            // root "out\" a path under "out2" is rejected.
            string rootPath = Path.GetFullPath(ZipedFolder);
            if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                rootPath += Path.DirectorySeparatorChar;
            }
            ZipInputStream s = new ZipInputStream(File.OpenRead(FileToUpZip));
            s.Password = Password;
            try
            {
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Entries with an empty name are skipped.
                    if (theEntry.Name == "")
                    {
                        continue;
                    }
                    // GetFullPath collapses ".." segments, so an entry like "../x.txt" resolves
                    // outside rootPath and is skipped without notice.
                    string fileName = Path.GetFullPath(Path.Combine(ZipedFolder, theEntry.Name));
                    if (!fileName.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    if (theEntry.IsDirectory)
                    {
                        Directory.CreateDirectory(fileName);
                        continue;
                    }
                    // A file entry can arrive before, or without, its directory entry, so parent
                    // folders are created here.
                    string directoryName = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                    using (FileStream streamWriter = File.Create(fileName))
                    {
                        int size;
                        byte[] buffer = new byte[1024 * 3];
                        // Each Read returns only the current entry's data and returns 0 at that
                        // entry's end.
                        while ((size = s.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            streamWriter.Write(buffer, 0, size);
                        }
                    }
                }
            }
            finally
            {
                s.Close();
            }
        }

        public ZipDir()
        {
        }

    }
}
