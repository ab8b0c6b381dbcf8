/*
 * Runs clsFTP against a live local server. The FtpServer fixture is shared by every test in
 * FtpTests. Each test works under pub through a fresh client, and checks results on the server's
 * disk through Pub.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JxCommonClass.ftp;
using Xunit;

// vsftpd from Debian on 127.0.0.1 and a free port, with anonymous writes in pub/ under a root
// that is not writable; started for this class and stopped after it.
public class FtpServer : IDisposable
{
    /// <summary>
    /// A unique root per fixture keeps runs apart.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), "jxftp-" + Guid.NewGuid().ToString("N"));
    public readonly int Port = WebHost.FreePort();
    readonly Process vsftpd;

    public FtpServer()
    {
        Directory.CreateDirectory(Path.Combine(Root, "pub"));
        Directory.CreateDirectory(Root + "-empty");
        // Only pub is given to the ftp user, so anonymous uploads can write there but not at the
        // root.
        Process.Start("chown", "ftp " + Path.Combine(Root, "pub")).WaitForExit();
        string conf = Root + ".conf";
        // background=NO keeps the server in this process, so Kill in Dispose stops it. The empty
        // folder serves as secure_chroot_dir, and the trailing empty string ends the file with a
        // newline.
        File.WriteAllText(conf, string.Join("\n", "listen=YES", "listen_address=127.0.0.1", "listen_port=" + Port,
            "listen_ipv6=NO", "background=NO", "anonymous_enable=YES", "no_anon_password=YES", "local_enable=NO",
            "anon_root=" + Root, "write_enable=YES", "anon_upload_enable=YES", "anon_mkdir_write_enable=YES",
            "anon_other_write_enable=YES", "anon_umask=022", "seccomp_sandbox=NO", "secure_chroot_dir=" + Root + "-empty", ""));
        vsftpd = Process.Start(new ProcessStartInfo("/usr/sbin/vsftpd", conf) { UseShellExecute = false });
        // Polls the port 50 times at 100 ms, up to 5 s, and throws if it never accepts a
        // connection.
        for (int i = 0; i < 50; i++)
        {
            try { new TcpClient("127.0.0.1", Port).Close(); return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        throw new InvalidOperationException("vsftpd did not start");
    }

    public clsFTP Client()
    {
        // The client starts in pub and logs in anonymously.
        return new clsFTP(new Uri("ftp://127.0.0.1:" + Port + "/pub"), "anonymous", "test@");
    }

    public string Pub(string name)
    {
        return Path.Combine(Root, "pub", name);
    }

    public void Dispose()
    {
        // The server is stopped and awaited before its folders are deleted.
        vsftpd.Kill();
        vsftpd.WaitForExit();
        Directory.Delete(Root, true);
        // The chroot folder is deleted without recursion because it must stay empty.
        Directory.Delete(Root + "-empty");
        File.Delete(Root + ".conf");
    }
}

public class FtpTests : IClassFixture<FtpServer>
{
    readonly FtpServer server;
    /// <summary>
    /// xUnit builds a new FtpTests for each test, so each test gets its own local folder.
    /// </summary>
    readonly string local = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    public FtpTests(FtpServer server)
    {
        this.server = server;
        Directory.CreateDirectory(local);
    }

    string LocalFile(string name, string text)
    {
        string path = Path.Combine(local, name);
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public void UploadFromAFileAndFromBytesRefusingToOverwriteWhenAsked()
    {
        clsFTP ftp = server.Client();
        string uploaded = null;
        // UploadFileCompleted receives the remote file name.
        ftp.UploadFileCompleted += name => { uploaded = name; return true; };
        Assert.True(ftp.UploadFile(LocalFile("up.txt", "上传")));
        Assert.Equal("up.txt", uploaded);
        Assert.Equal("上传", File.ReadAllText(server.Pub("up.txt")));
        Assert.True(ftp.UploadFile(Encoding.UTF8.GetBytes("bytes"), "bytes.txt"));
        Assert.Equal("bytes", File.ReadAllText(server.Pub("bytes.txt")));
        // With overwrite false, an existing remote file gives false and the message 此文件已经存在于服务端.
        Assert.False(ftp.UploadFile(LocalFile("up.txt", "again"), "up.txt", false));
        Assert.Equal("此文件已经存在于服务端", ftp.ErrorMsg);
        Assert.False(ftp.UploadFile(Encoding.UTF8.GetBytes("again"), "bytes.txt", false));
        // The refused uploads left the first content in place.
        Assert.Equal("上传", File.ReadAllText(server.Pub("up.txt")));
    }

    [Fact]
    public void DownloadToAFileAFolderAndBytesWithProgressAndCompletedEvents()
    {
        File.WriteAllText(server.Pub("down.txt"), new string('x', 5000));
        clsFTP ftp = server.Client();
        long lastProgress = 0;
        string completed = null;
        // The handler gets total and transferred counts, and the last call reports all 5000 bytes.
        ftp.DownloadProgressChanged += (total, done) => { lastProgress = done; return true; };
        ftp.DownloadDataCompleted += name => { completed = name; return true; };
        Assert.True(ftp.DownloadFile("down.txt", Path.Combine(local, "a.txt")));
        Assert.Equal(5000, lastProgress);
        // DownloadDataCompleted receives the local path that was written.
        Assert.Equal(Path.Combine(local, "a.txt"), completed);
        // The folder-plus-name overload writes the same 5000 bytes.
        Assert.True(ftp.DownloadFile("down.txt", local, "b.txt"));
        Assert.Equal(5000, new FileInfo(Path.Combine(local, "b.txt")).Length);
        // The one-argument overload returns the content as bytes.
        Assert.Equal(5000, ftp.DownloadFile("down.txt").Length);
    }

    [Fact]
    public void TheBackgroundTransfersReachTheirCompletedEvents()
    {
        File.WriteAllText(server.Pub("async.txt"), "异步");
        clsFTP ftp = server.Client();
        var downloaded = new ManualResetEventSlim();
        var uploaded = new ManualResetEventSlim();
        ftp.DownloadDataCompleted += name => { downloaded.Set(); return true; };
        ftp.UploadFileCompleted += name => { uploaded.Set(); return true; };
        // The async calls return at once, so the test waits up to 10 s for the completed event.
        // ErrorMsg is shown if the wait fails.
        ftp.DownloadFileAsync("async.txt", local, "async.txt");
        Assert.True(downloaded.Wait(10000), ftp.ErrorMsg);
        Assert.Equal("异步", File.ReadAllText(Path.Combine(local, "async.txt")));
        ftp.UploadFileAsync(LocalFile("async-up.txt", "上"), "async-up.txt");
        Assert.True(uploaded.Wait(10000), ftp.ErrorMsg);
        Assert.Equal("上", File.ReadAllText(server.Pub("async-up.txt")));
    }

    [Fact]
    public void ListingsCarryNamesSizesAndTheFolderFlag()
    {
        clsFTP ftp = server.Client();
        Assert.True(ftp.MakeDirectory("list"));
        ftp.GotoDirectory("list");
        ftp.UploadFile(Encoding.UTF8.GetBytes("12345"), "five bytes.txt");
        ftp.MakeDirectory("folder");
        // The folder holds one file and one sub folder, so the full listing has two entries.
        FileStruct[] all = ftp.ListFilesAndDirectories();
        Assert.Equal(2, all.Length);
        FileStruct[] files = ftp.ListFiles();
        // A name containing a space comes through whole.
        Assert.Equal("five bytes.txt", Assert.Single(files).Name);
        Assert.Equal(5, files[0].Size);
        Assert.False(files[0].IsDirectory);
        // Flags hold the permission text of the listing line, and Origin holds the raw line.
        Assert.StartsWith("-rw", files[0].Flags);
        // The creation date is expected to match today's UTC date.
        Assert.Equal(DateTime.UtcNow.Date, files[0].CreateTime.Date);
        Assert.EndsWith("five bytes.txt", files[0].Origin);
        FileStruct folder = Assert.Single(ftp.ListDirectories());
        Assert.Equal("folder", folder.Name);
        Assert.True(folder.IsDirectory);
    }

    [Fact]
    public void FileExistSizeAndTime()
    {
        File.WriteAllText(server.Pub("info.txt"), "1234567");
        clsFTP ftp = server.Client();
        Assert.True(ftp.FileExist("info.txt"));
        Assert.False(ftp.FileExist("nothing.txt"));
        Assert.Equal(7, ftp.GetFileSize("info.txt"));
        // The remote time must be within five minutes of UTC now.
        Assert.InRange(ftp.GetFileTime("info.txt"), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(5));
    }

    [Fact]
    public void RenameMoveCopyAndDelete()
    {
        clsFTP ftp = server.Client();
        ftp.UploadFile(Encoding.UTF8.GetBytes("f"), "f1.txt");
        ftp.MakeDirectory("moved");
        Assert.True(ftp.ReName("f1.txt", "f2.txt"));
        Assert.True(File.Exists(server.Pub("f2.txt")));
        // Copying keeps the source; the later move removes it.
        Assert.True(ftp.CopyFileToAnotherDirectory("f2.txt", "moved"));
        Assert.True(File.Exists(server.Pub("f2.txt")) && File.Exists(server.Pub("moved/f2.txt")));
        // Delete takes a path relative to the current folder.
        ftp.DeleteFile("moved/f2.txt");
        Assert.False(File.Exists(server.Pub("moved/f2.txt")));
        Assert.True(ftp.MoveFileToAnotherDirectory("f2.txt", "moved"));
        Assert.False(File.Exists(server.Pub("f2.txt")));
        Assert.True(File.Exists(server.Pub("moved/f2.txt")));
    }

    [Fact]
    public void MakeCheckAndRemoveAFolder()
    {
        clsFTP ftp = server.Client();
        Assert.True(ftp.MakeDirectory("made"));
        Assert.True(ftp.DirectoryExist("made"));
        Assert.False(ftp.DirectoryExist("not-made"));
        Assert.True(ftp.RemoveDirectory("made"));
        Assert.False(Directory.Exists(server.Pub("made")));
    }

    [Fact]
    public void GotoEnterAndComeOutChangeWhereRelativeNamesGo()
    {
        clsFTP ftp = server.Client();
        ftp.MakeDirectory("nav");
        // GotoDirectory sets where relative names go.
        ftp.GotoDirectory("nav");
        Assert.True(ftp.UploadFile(Encoding.UTF8.GetBytes("1"), "in-nav.txt"));
        Assert.True(File.Exists(server.Pub("nav/in-nav.txt")));
        // Passing null returns to the starting folder.
        ftp.GotoDirectory(null);
        Assert.True(ftp.EnterOneSubDirectory("nav"));
        Assert.True(ftp.FileExist("in-nav.txt"));
        // ComeoutDirectory goes up one level and returns false once already at the top.
        Assert.True(ftp.ComeoutDirectory());
        Assert.False(ftp.FileExist("in-nav.txt"));
        Assert.True(ftp.UploadFile(Encoding.UTF8.GetBytes("2"), "at-top.txt"));
        Assert.True(File.Exists(server.Pub("at-top.txt")));
        Assert.False(ftp.ComeoutDirectory());
    }

    [Fact]
    public void AMissingFileLeavesItsMessageInErrorMsg()
    {
        clsFTP ftp = server.Client();
        // A missing local file gives false with its name in ErrorMsg.
        Assert.False(ftp.UploadFile(Path.Combine(local, "missing.txt"), "missing.txt", true));
        Assert.Contains("missing.txt", ftp.ErrorMsg);
        Assert.False(ftp.DownloadFile("missing.txt", Path.Combine(local, "missing.txt")));
        // A failed download leaves no local file, and the byte overload returns null.
        Assert.False(File.Exists(Path.Combine(local, "missing.txt")));
        Assert.Null(ftp.DownloadFile("missing.txt"));
    }
}
