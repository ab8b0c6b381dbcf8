/*
 * Wraps FtpWebRequest and WebClient to download, upload, list, rename, delete and create items on
 * one FTP server, with both blocking and asynchronous transfers. Relative names are joined to the
 * base Uri and the current DirectoryPath by ResolveUri, so GotoDirectory and EnterOneSubDirectory
 * change where every later call lands. Each synchronous request is built by CreateRequest, and its
 * response is kept in the shared ftpWebResponse field so the catch blocks can close it. Most
 * methods catch failures, put the message in ErrorMsg and return false, null, 0 or
 * DateTime.MinValue instead of throwing. Progress and completion go out through four events, and
 * for async transfers a progress handler that returns false cancels the transfer. Calls on one
 * instance share ftpWebResponse, ftpWebRequest and ErrorMsg, so overlapping calls overwrite each
 * other's values.
 */
namespace JxCommonClass.ftp
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Holds the server Uri, the credentials, an optional proxy and a working directory. The
    /// default constructor leaves Uri null, so Uri must be set before any relative name is used,
    /// because ResolveUri reads it.
    /// </summary>
    public class clsFTP
    {
        /// <summary>
        /// Holds the last request built by CreateRequest. UploadFile reads it back to open the
        /// request stream and then to fetch the server's reply.
        /// </summary>
        private FtpWebRequest ftpWebRequest;
        /// <summary>
        /// Holds the response of the latest synchronous call. It is kept in a field so that a catch
        /// block can close it when a later step throws.
        /// </summary>
        private FtpWebResponse ftpWebResponse;
        /// <summary>
        /// Base server address. ResolveUri uses only its scheme, host and path, so any query or
        /// fragment is dropped.
        /// </summary>
        private Uri FtpUri;
        /// <summary>
        /// Working directory under the base Uri, exposed as DirectoryPath. ResolveUri inserts it
        /// between the base path and each relative name. Null or empty means the base path itself.
        /// </summary>
        private string SaveDirectoryPath;
        private string strUserName;
        private string strPassword;
        /// <summary>
        /// Message of the last failure, exposed as ErrorMsg. Only ListFilesAndDirectories clears it
        /// on success, so after any other call it may still hold an older message.
        /// </summary>
        private string strErr;
        private WebProxy objProxy;
        /// <summary>
        /// Copied into KeepAlive on each request. The constructors set it to false, so each request
        /// closes its connection when done.
        /// </summary>
        private bool DeleteFileOnServer;
        /// <summary>
        /// Directory saved by EnterOneSubDirectory for ComeoutDirectory to return to. Null means
        /// there is nothing to return to.
        /// </summary>
        private string CurrentWorkPath;
        /// <summary>
        /// Backing delegates for the four public events. Each one is checked for null before it is
        /// invoked, so having no handlers is fine.
        /// </summary>
        private De_DownloadProgressChanged DownloadProgressChangedEvent;
        private De_DownloadDataCompleted DownloadDataCompletedEvent;
        private De_UploadProgressChanged UploadProgressChangedEvent;
        private De_UploadFileCompleted UploadFileCompletedEvent;

        /// <summary>
        /// Gets the local path of the finished download. Async downloads pass their UserState,
        /// which the callers set to that same full local path.
        /// </summary>
        public delegate bool De_DownloadDataCompleted(string fileName);

        /// <summary>
        /// The bool result is read only by the async progress hooks, where false cancels the
        /// transfer. The synchronous loops ignore it. With several handlers, only the last one's
        /// return value is seen.
        /// </summary>
        public delegate bool De_DownloadProgressChanged(long totalFileSize, long downloadFileSize);

        /// <summary>
        /// Gets the remote name exactly as the caller gave it, not the resolved Uri.
        /// </summary>
        public delegate bool De_UploadFileCompleted(string fileName);

        public delegate bool De_UploadProgressChanged(long totalFileSize, long uploadedFileSize);

        /// <summary>
        /// Must be absolute, because ResolveUri calls GetLeftPart on it, and GetLeftPart throws for
        /// a relative Uri.
        /// </summary>
        public Uri Uri
        {
            get
            {
                return this.FtpUri;
            }
            set
            {
                this.FtpUri = value;
            }
        }

        /// <summary>
        /// ResolveUri trims leading and trailing slashes from this value, so "a/b/", "/a/b" and
        /// "a/b" all give the same server path.
        /// </summary>
        public string DirectoryPath
        {
            get
            {
                return this.SaveDirectoryPath;
            }
            set
            {
                this.SaveDirectoryPath = value;
            }
        }

        /// <summary>
        /// Used, together with Password, to build a new NetworkCredential for every request and web
        /// client.
        /// </summary>
        public string UserName
        {
            get
            {
                return this.strUserName;
            }
            set
            {
                this.strUserName = value;
            }
        }

        public string ErrorMsg
        {
            get
            {
                return this.strErr;
            }
            set
            {
                this.strErr = value;
            }
        }

        public string Password
        {
            get
            {
                return this.strPassword;
            }
            set
            {
                this.strPassword = value;
            }
        }

        /// <summary>
        /// When null, requests keep their default proxy, because CreateRequest and CreateWebClient
        /// assign the proxy only when it is non-null.
        /// </summary>
        public WebProxy Proxy
        {
            get
            {
                return this.objProxy;
            }
            set
            {
                this.objProxy = value;
            }
        }

        /// <summary>
        /// Raised after each chunk of a synchronous download, with the reported total size and the
        /// bytes received so far. For async downloads, a handler that returns false cancels the
        /// transfer.
        /// </summary>
        public event De_DownloadProgressChanged DownloadProgressChanged
        {
            add
            {
                this.DownloadProgressChangedEvent += value;
            }
            remove
            {
                this.DownloadProgressChangedEvent -= value;
            }
        }

        /// <summary>
        /// Raised by the synchronous file download and by async downloads that finish without error
        /// or cancellation. The in-memory download never raises it.
        /// </summary>
        public event De_DownloadDataCompleted DownloadDataCompleted
        {
            add
            {
                this.DownloadDataCompletedEvent += value;
            }
            remove
            {
                this.DownloadDataCompletedEvent -= value;
            }
        }

        /// <summary>
        /// Raised after each 2048 byte chunk of a synchronous file upload, and by the web client
        /// during async uploads. A false return cancels only async uploads.
        /// </summary>
        public event De_UploadProgressChanged UploadProgressChanged
        {
            add
            {
                this.UploadProgressChangedEvent += value;
            }
            remove
            {
                this.UploadProgressChangedEvent -= value;
            }
        }

        /// <summary>
        /// Raised after the server has replied to a finished STOR. A failed or cancelled async
        /// upload does not raise it.
        /// </summary>
        public event De_UploadFileCompleted UploadFileCompleted
        {
            add
            {
                this.UploadFileCompletedEvent += value;
            }
            remove
            {
                this.UploadFileCompletedEvent -= value;
            }
        }

        /// <summary>
        /// The constructor sets the values through the public properties, and DeleteFileOnServer
        /// starts false, which turns off KeepAlive on later requests.
        /// </summary>
        public clsFTP(Uri FtpUri, string strUserName, string strPassword)
        {
            this.FtpUri = null;
            this.DeleteFileOnServer = false;
            this.Uri = FtpUri;
            this.UserName = strUserName;
            this.Password = strPassword;
        }

        /// <summary>
        /// Same as the three-argument constructor, plus a proxy that CreateRequest and
        /// CreateWebClient apply to every request and client.
        /// </summary>
        public clsFTP(Uri FtpUri, string strUserName, string strPassword, WebProxy objProxy)
        {
            this.FtpUri = null;
            this.DeleteFileOnServer = false;
            this.Uri = FtpUri;
            this.UserName = strUserName;
            this.Password = strPassword;
            this.objProxy = objProxy;
        }

        /// <summary>
        /// Leaves Uri null. Set Uri and the credentials before calling anything that takes a
        /// relative name.
        /// </summary>
        public clsFTP()
        {
            this.FtpUri = null;
            this.DeleteFileOnServer = false;
        }

        /// <summary>
        /// Builds and sends one request. Any exception, including the WebException that an FTP
        /// error reply raises, is stored in ErrorMsg and turned into a null return instead of being
        /// thrown.
        /// </summary>
        private FtpWebResponse GetResponse(Uri uri, string method)
        {
            FtpWebResponse response;
            try
            {
                FtpWebRequest request = this.CreateRequest(uri, method);
                response = request.GetResponse() as FtpWebResponse;
            }
            catch (Exception exception)
            {
                this.strErr = exception.Message;
                response = null;
            }
            return response;
        }

        /// <summary>
        /// Same as the other overload, but RenameTo carries the new name, which FtpWebRequest uses
        /// as the target of the RENAME method.
        /// </summary>
        private FtpWebResponse GetResponse(Uri uri, string method, string filename)
        {
            FtpWebResponse response;
            try
            {
                FtpWebRequest request = this.CreateRequest(uri, method);
                request.RenameTo = filename;
                response = request.GetResponse() as FtpWebResponse;
            }
            catch (Exception exception)
            {
                this.strErr = exception.Message;
                response = null;
            }
            return response;
        }

        /// <summary>
        /// Builds a new request for each call, with the resolved Uri, the method, fresh credentials
        /// and binary mode. Binary mode leaves line endings in the transferred bytes unchanged.
        /// </summary>
        private FtpWebRequest CreateRequest(Uri uri, string method)
        {
            FtpWebRequest request = WebRequest.Create(this.ResolveUri(uri)) as FtpWebRequest;
            if (this.objProxy != null)
            {
                request.Proxy = this.objProxy;
            }
            request.Method = method;
            request.Credentials = new NetworkCredential(this.UserName, this.Password);
            request.KeepAlive = this.DeleteFileOnServer;
            request.UseBinary = true;
            // The request is stored so that UploadFile can reach it after it is built.
            this.ftpWebRequest = request;
            return request;
        }

        private Uri ResolveUri(Uri uri)
        {
            if (uri.IsAbsoluteUri)
            {
                return uri;
            }
            string basePath = this.FtpUri.GetLeftPart(UriPartial.Path).TrimEnd('/');
            string directory = string.IsNullOrEmpty(this.SaveDirectoryPath) ? "" : "/" + this.SaveDirectoryPath.Trim('/');
            // An empty name leaves a trailing '/', so ListFilesAndDirectories("") addresses the
            // working directory itself.
            string name = uri.OriginalString.TrimStart('/');
            return new Uri(basePath + directory + "/" + name);
        }

        /// <summary>
        /// Only the async methods use this. Each call makes a new client, so the handlers attached
        /// to it belong to that one transfer only.
        /// </summary>
        private FtpWebClient CreateWebClient()
        {
            FtpWebClient wc = new FtpWebClient();
            wc.Credentials = new NetworkCredential(this.UserName, this.Password);
            if (this.objProxy != null)
            {
                wc.Proxy = this.objProxy;
            }
            return wc;
        }

        /// <summary>
        /// Streams the server file to LocalPath in 2048 byte chunks. FileMode.Create overwrites any
        /// file already there. Returns false on failure, with the reason in ErrorMsg.
        /// </summary>
        public bool DownloadFile(string RemoteFileName, string LocalPath)
        {
            bool downloaded;
            FileStream outputStream = null;
            try
            {
                Uri uri = new Uri(RemoteFileName, UriKind.RelativeOrAbsolute);
                // A failed request gives null here, so reading ContentLength on the next line
                // throws, and control goes to the catch, which returns false.
                this.ftpWebResponse = this.GetResponse(uri, "RETR");
                long fileSize = this.ftpWebResponse.ContentLength;
                outputStream = new FileStream(LocalPath, FileMode.Create);
                Stream ftpStream = this.ftpWebResponse.GetResponseStream();
                int bufferSize = 2048;
                long downloadedSize = 0L;
                byte[] byteBuffer = new byte[bufferSize];
                int bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);
                while (bytesRead > 0)
                {
                    outputStream.Write(byteBuffer, 0, bytesRead);
                    downloadedSize += bytesRead;
                    if (this.DownloadProgressChangedEvent != null)
                    {
                        this.DownloadProgressChangedEvent(fileSize, downloadedSize);
                    }
                    bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);
                }
                // Both streams are closed before the completed event fires, so a handler can open
                // the local file right away.
                ftpStream.Close();
                outputStream.Close();
                if (this.DownloadDataCompletedEvent != null)
                {
                    this.DownloadDataCompletedEvent(LocalPath);
                }
                downloaded = true;
                this.ftpWebResponse.Close();
            }
            catch (Exception exception)
            {
                // A partly written local file is deleted, so a failed download leaves nothing at
                // LocalPath. If the FileStream was never created, the path is left alone.
                if (outputStream != null)
                {
                    outputStream.Close();
                    File.Delete(LocalPath);
                }
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.strErr = exception.Message;
                downloaded = false;
            }
            return downloaded;
        }

        /// <summary>
        /// Joins the parts with a backslash, so "C:\dl" and "a.txt" give "C:\dl\a.txt". A LocalPath
        /// that already ends in '\' gives a doubled separator.
        /// </summary>
        public bool DownloadFile(string RemoteFileName, string LocalPath, string LocalFileName)
        {
            return this.DownloadFile(RemoteFileName, LocalPath + @"\" + LocalFileName);
        }

        /// <summary>
        /// Does the same transfer into memory in 1024 byte chunks. Progress reports the bytes
        /// buffered so far. No completed event is raised. Returns null on failure.
        /// </summary>
        public byte[] DownloadFile(string RemoteFileName)
        {
            MemoryStream stream;
            byte[] data;
            try
            {
                Uri uri = new Uri(RemoteFileName, UriKind.RelativeOrAbsolute);
                this.ftpWebResponse = this.GetResponse(uri, "RETR");
                long fileSize = this.ftpWebResponse.ContentLength;
                Stream ftpStream = this.ftpWebResponse.GetResponseStream();
                stream = new MemoryStream();
                int bufferSize = 1024;
                byte[] byteBuffer = new byte[bufferSize];
                int bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);
                while (bytesRead > 0)
                {
                    stream.Write(byteBuffer, 0, bytesRead);
                    if (this.DownloadProgressChangedEvent != null)
                    {
                        this.DownloadProgressChangedEvent(fileSize, stream.Length);
                    }
                    bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);
                }
                ftpStream.Close();
                // MemoryStream.ToArray still works after Close, so the buffered bytes survive the
                // close.
                stream.Close();
                data = stream.ToArray();
                this.ftpWebResponse.Close();
            }
            catch (Exception exception)
            {
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.strErr = exception.Message;
                data = null;
            }
            return data;
        }

        /// <summary>
        /// Returns as soon as the transfer starts. The result arrives later through
        /// OnDownloadFileCompleted. The full local path is also passed as UserState, and it comes
        /// back as the argument of DownloadDataCompleted.
        /// </summary>
        public void DownloadFileAsync(string RemoteFileName, string LocalPath, string LocalFileName)
        {
            try
            {
                // Resolved here because the web client receives the Uri directly and does not go
                // through CreateRequest.
                Uri uri = this.ResolveUri(new Uri(RemoteFileName, UriKind.RelativeOrAbsolute));
                FtpWebClient wc = this.CreateWebClient();
                wc.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadFileCompleted);
                wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged);
                wc.DownloadFileAsync(uri, LocalPath + @"\" + LocalFileName, LocalPath + @"\" + LocalFileName);
            }
            catch (Exception exception)
            {
                this.strErr = exception.Message;
            }
        }

        /// <summary>
        /// Same as the three-argument async download, but the caller gives the full local path,
        /// which also serves as UserState.
        /// </summary>
        public void DownloadFileAsync(string RemoteFileName, string LocalFullPath)
        {
            try
            {
                Uri uri = this.ResolveUri(new Uri(RemoteFileName, UriKind.RelativeOrAbsolute));
                FtpWebClient wc = this.CreateWebClient();
                wc.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadFileCompleted);
                wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged);
                wc.DownloadFileAsync(uri, LocalFullPath, LocalFullPath);
            }
            catch (Exception exception)
            {
                this.strErr = exception.Message;
            }
        }

        /// <summary>
        /// An error only updates ErrorMsg, and a cancelled transfer raises nothing. So
        /// DownloadDataCompleted fires only for a download that finished cleanly.
        /// </summary>
        private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                this.strErr = e.Error.Message;
            }
            else if (!e.Cancelled && this.DownloadDataCompletedEvent != null)
            {
                this.DownloadDataCompletedEvent(e.UserState as string);
            }
        }

        /// <summary>
        /// A handler returning false makes this call CancelAsync. The client then completes with
        /// Cancelled set, so OnDownloadFileCompleted skips the completed event.
        /// </summary>
        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (this.DownloadProgressChangedEvent != null && !this.DownloadProgressChangedEvent(e.TotalBytesToReceive, e.BytesReceived))
            {
                this.strErr = "您取消了操作";
                ((WebClient) sender).CancelAsync();
            }
        }

        /// <summary>
        /// Uploads under the local file's own name and overwrites any remote file.
        /// </summary>
        public bool UploadFile(string LocalFullPath)
        {
            return this.UploadFile(LocalFullPath, Path.GetFileName(LocalFullPath), true);
        }

        public bool UploadFile(string LocalFullPath, bool OverWriteRemoteFile)
        {
            return this.UploadFile(LocalFullPath, Path.GetFileName(LocalFullPath), OverWriteRemoteFile);
        }

        /// <summary>
        /// This overload refuses to overwrite by default, unlike the single-argument overloads and
        /// every async overload, which overwrite.
        /// </summary>
        public bool UploadFile(string LocalFullPath, string RemoteFileName)
        {
            return this.UploadFile(LocalFullPath, RemoteFileName, false);
        }

        /// <summary>
        /// Streams a local file to the server with STOR in 2048 byte chunks, raising progress after
        /// each one. Returns false on failure, or when the file exists and overwriting is off.
        /// </summary>
        public bool UploadFile(string LocalFullPath, string RemoteFileName, bool OverWriteRemoteFile)
        {
            bool uploaded;
            FileStream fileStream = null;
            Stream requestStream = null;
            try
            {
                // With overwriting off, FileExist's SIZE request decides. A SIZE failure of any
                // kind counts as absent, so the upload goes on.
                if (!OverWriteRemoteFile && this.FileExist(RemoteFileName))
                {
                    this.strErr = "此文件已经存在于服务端";
                    return false;
                }
                // The local file is opened before the STOR request, so a missing local file fails
                // before any data connection is made.
                fileStream = new FileStream(LocalFullPath, FileMode.Open, FileAccess.Read);
                Uri uri = new Uri(RemoteFileName, UriKind.RelativeOrAbsolute);
                this.ftpWebRequest = this.CreateRequest(uri, "STOR");
                requestStream = this.ftpWebRequest.GetRequestStream();
                int buffSize = 2048;
                long stepTotal = fileStream.Length;
                long total = 0L;
                byte[] bArray = new byte[buffSize];
                int bytesRead = fileStream.Read(bArray, 0, buffSize);
                while (bytesRead > 0)
                {
                    requestStream.Write(bArray, 0, bytesRead);
                    total += bytesRead;
                    if (this.UploadProgressChangedEvent != null)
                    {
                        this.UploadProgressChangedEvent(stepTotal, total);
                    }
                    bytesRead = fileStream.Read(bArray, 0, buffSize);
                }
                fileStream.Close();
                fileStream = null;
                // The request stream must be closed before GetResponse, which waits for the
                // server's reply to the finished transfer.
                requestStream.Close();
                requestStream.Dispose();
                requestStream = null;
                // The completed event fires only after the server reply, and passes RemoteFileName
                // as the caller gave it.
                this.ftpWebResponse = this.ftpWebRequest.GetResponse() as FtpWebResponse;
                if (this.UploadFileCompletedEvent != null)
                {
                    this.UploadFileCompletedEvent(RemoteFileName);
                }
                this.ftpWebResponse.Close();
                uploaded = true;
            }
            catch (Exception exception)
            {
                if (requestStream != null)
                {
                    requestStream.Close();
                    requestStream.Dispose();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.strErr = exception.Message;
                uploaded = false;
            }
            return uploaded;
        }

        /// <summary>
        /// Byte uploads overwrite by default.
        /// </summary>
        public bool UploadFile(byte[] FileBytes, string RemoteFileName)
        {
            return this.UploadFile(FileBytes, RemoteFileName, true);
        }

        /// <summary>
        /// Writes the whole array in one call, so no progress event is raised. Only the completed
        /// event fires.
        /// </summary>
        public bool UploadFile(byte[] FileBytes, string RemoteFileName, bool OverWriteRemoteFile)
        {
            bool uploaded;
            Stream stm = null;
            try
            {
                if (!OverWriteRemoteFile && this.FileExist(RemoteFileName))
                {
                    this.strErr = "此文件已经存在于服务端";
                    return false;
                }
                Uri uri = new Uri(RemoteFileName, UriKind.RelativeOrAbsolute);
                this.ftpWebRequest = this.CreateRequest(uri, "STOR");
                stm = this.ftpWebRequest.GetRequestStream();
                stm.Write(FileBytes, 0, FileBytes.Length);
                stm.Close();
                stm.Dispose();
                stm = null;
                this.ftpWebResponse = this.ftpWebRequest.GetResponse() as FtpWebResponse;
                if (this.UploadFileCompletedEvent != null)
                {
                    this.UploadFileCompletedEvent(RemoteFileName);
                }
                this.ftpWebResponse.Close();
                uploaded = true;
            }
            catch (Exception exception)
            {
                if (stm != null)
                {
                    stm.Close();
                    stm.Dispose();
                }
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                uploaded = false;
                this.strErr = exception.Message;
            }
            return uploaded;
        }

        public void UploadFileAsync(string LocalFullPath)
        {
            this.UploadFileAsync(LocalFullPath, Path.GetFileName(LocalFullPath), true);
        }

        public void UploadFileAsync(string LocalFullPath, bool OverWriteRemoteFile)
        {
            this.UploadFileAsync(LocalFullPath, Path.GetFileName(LocalFullPath), OverWriteRemoteFile);
        }

        public void UploadFileAsync(string LocalFullPath, string RemoteFileName)
        {
            this.UploadFileAsync(LocalFullPath, RemoteFileName, true);
        }

        /// <summary>
        /// When the file exists and overwriting is off, only ErrorMsg is set, and no event fires.
        /// </summary>
        public void UploadFileAsync(string LocalFullPath, string RemoteFileName, bool OverWriteRemoteFile)
        {
            try
            {
                if (!OverWriteRemoteFile && this.FileExist(RemoteFileName))
                {
                    this.strErr = "此文件已经存在于服务端";
                }
                else
                {
                    Uri uri = this.ResolveUri(new Uri(RemoteFileName, UriKind.RelativeOrAbsolute));
                    FtpWebClient wc = this.CreateWebClient();
                    wc.UploadFileCompleted += new UploadFileCompletedEventHandler(this.OnUploadFileCompleted);
                    wc.UploadProgressChanged += new UploadProgressChangedEventHandler(this.OnUploadProgressChanged);
                    // RemoteFileName travels as UserState and comes back as the argument of
                    // UploadFileCompleted.
                    wc.UploadFileAsync(uri, "STOR", LocalFullPath, RemoteFileName);
                }
            }
            catch (Exception exception)
            {
                this.strErr = exception.Message;
            }
        }

        public void UploadFileAsync(byte[] FileBytes, string RemoteFileName)
        {
            this.UploadFileAsync(FileBytes, RemoteFileName, true);
        }

        public void UploadFileAsync(byte[] FileBytes, string RemoteFileName, bool OverWriteRemoteFile)
        {
            try
            {
                if (!OverWriteRemoteFile && this.FileExist(RemoteFileName))
                {
                    this.strErr = "此文件已经存在于服务端";
                }
                else
                {
                    Uri uri = this.ResolveUri(new Uri(RemoteFileName, UriKind.RelativeOrAbsolute));
                    FtpWebClient wc = this.CreateWebClient();
                    // Completion is handled inline because no UserState is passed to
                    // UploadDataAsync. The closure captures RemoteFileName instead.
                    wc.UploadDataCompleted += delegate(object sender, UploadDataCompletedEventArgs e)
                    {
                        if (e.Error != null)
                        {
                            this.strErr = e.Error.Message;
                        }
                        else if (!e.Cancelled && this.UploadFileCompletedEvent != null)
                        {
                            this.UploadFileCompletedEvent(RemoteFileName);
                        }
                    };
                    wc.UploadProgressChanged += new UploadProgressChangedEventHandler(this.OnUploadProgressChanged);
                    wc.UploadDataAsync(uri, "STOR", FileBytes);
                }
            }
            catch (Exception exception)
            {
                this.strErr = exception.Message;
            }
        }

        /// <summary>
        /// An error only sets ErrorMsg, and a cancelled upload raises nothing.
        /// </summary>
        private void OnUploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                this.strErr = e.Error.Message;
            }
            else if (!e.Cancelled && this.UploadFileCompletedEvent != null)
            {
                this.UploadFileCompletedEvent(e.UserState as string);
            }
        }

        /// <summary>
        /// A handler returning false cancels the client. The completion handlers then see Cancelled
        /// and skip the completed event.
        /// </summary>
        private void OnUploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            if (this.UploadProgressChangedEvent != null && !this.UploadProgressChangedEvent(e.TotalBytesToSend, e.BytesSent))
            {
                this.strErr = "您取消了操作";
                ((WebClient) sender).CancelAsync();
            }
        }

        /// <summary>
        /// Lists the working directory, because the empty name resolves to it with a trailing '/'.
        /// </summary>
        public FileStruct[] ListFilesAndDirectories()
        {
            return this.ListFilesAndDirectories("");
        }

        /// <summary>
        /// Reads the LIST reply as text lines in the system default encoding, joins them with '\n'
        /// and hands them to ParseFileList. Returns null when the request fails or the listing is
        /// empty, and clears ErrorMsg on success.
        /// </summary>
        public FileStruct[] ListFilesAndDirectories(string st)
        {
            FtpWebResponse response = this.GetResponse(new Uri(st, UriKind.RelativeOrAbsolute), "LIST");
            if (response == null)
            {
                return null;
            }
            Stream responseStream = response.GetResponseStream();
            if (responseStream == null)
            {
                return null;
            }
            StreamReader stmReader = new StreamReader(responseStream, Encoding.Default);
            List<string> lines = new List<string>();
            string line = stmReader.ReadLine();
            while (line != null)
            {
                lines.Add(line);
                line = stmReader.ReadLine();
            }
            if (lines.Count == 0)
            {
                response.Close();
                return null;
            }
            // The lines are joined back together because ParseFileList splits its input on '\n'.
            string joined = "";
            foreach (string item in lines.ToArray())
            {
                if (joined.Equals(""))
                {
                    joined = item;
                }
                else
                {
                    joined = joined + "\n" + item;
                }
            }
            response.Close();
            this.strErr = "";
            return this.ParseFileList(joined);
        }

        /// <summary>
        /// Returns an empty array, never null, when the listing fails or is empty.
        /// </summary>
        public FileStruct[] ListFiles()
        {
            List<FileStruct> f = new List<FileStruct>();
            FileStruct[] listAll = this.ListFilesAndDirectories();
            if (listAll == null)
            {
                return f.ToArray();
            }
            foreach (FileStruct file in listAll)
            {
                if (!file.IsDirectory)
                {
                    f.Add(file);
                }
            }
            return f.ToArray();
        }

        /// <summary>
        /// Like ListFiles, but keeps only directories, and also returns an empty array when listing
        /// fails.
        /// </summary>
        public FileStruct[] ListDirectories()
        {
            List<FileStruct> directories = new List<FileStruct>();
            FileStruct[] listAll = this.ListFilesAndDirectories();
            if (listAll == null)
            {
                return directories.ToArray();
            }
            int i = 0;
            while (i < listAll.Length)
            {
                FileStruct file = listAll[i];
                if (file.IsDirectory)
                {
                    directories.Add(file);
                }
                i++;
            }
            return directories.ToArray();
        }

        /// <summary>
        /// Each record fills what its listing style carries, and Origin with the line itself.
        /// </summary>
        private FileStruct[] ParseFileList(string datastring)
        {
            List<FileStruct> fileList = new List<FileStruct>();
            // Blank lines are skipped, including the empty piece that a '\r\n' ending leaves once
            // Trim removes the '\r'.
            string[] files = datastring.Split(new char[] { '\n' });
            foreach (string line in files)
            {
                string record = line.Trim();
                if (record.Length == 0)
                {
                    continue;
                }
                // The style is guessed from the whole listing each time, so every record in one
                // listing is parsed the same way.
                switch (this.GuessFileListStyle(files))
                {
                    case FileListStyle.BSD:
                        fileList.Add(this.ParseBsdRecord(record));
                        break;

                    case FileListStyle.UnixStyle:
                        fileList.Add(this.ParseUnixRecord(record));
                        break;

                    case FileListStyle.Windows95:
                        fileList.Add(this.ParseWindowsRecord(record));
                        break;

                    case FileListStyle.Unknown:
                        // A record of unknown style keeps only Origin, with a fixed marker text in
                        // front, and counts as a file.
                        fileList.Add(this.ParseDefaultRecord("***默认格式***" + record));
                        break;
                }
            }
            return fileList.ToArray();
        }

        /// <summary>
        /// A BSD line has the Unix columns, with a year in place of the time for older files.
        /// </summary>
        private FileStruct ParseBsdRecord(string record)
        {
            return this.ParseUnixRecord(record);
        }

        /// <summary>
        /// "drwxr-xr-x 2 owner group 4096 Jan 01 12:00 name": flags, link count, owner, group,
        /// size, month, day, time or year, then the name, which may hold spaces.
        /// </summary>
        private FileStruct ParseUnixRecord(string record)
        {
            FileStruct f = new FileStruct();
            f.Origin = record;
            string processstr = record;
            f.Flags = this.RemovePart(ref processstr, ' ', 0);
            f.IsDirectory = f.Flags.Length > 0 && f.Flags[0] == 'd';
            // The link count is passed over.
            f.Owner = this.RemovePart(ref processstr, ' ', 1);
            f.Group = this.RemovePart(ref processstr, ' ', 0);
            // Convert.ToInt32 throws for a size that is not a number or is beyond int range.
            // Nothing in the listing path catches that, so it reaches the caller of the listing
            // methods.
            f.Size = Convert.ToInt32(this.RemovePart(ref processstr, ' ', 0));
            string month = this.RemovePart(ref processstr, ' ', 0);
            string day = this.RemovePart(ref processstr, ' ', 0);
            // The third date piece is a time for recent files and a year for older ones, and the
            // two formats cover both. When neither fits, TryParseExact leaves CreateTime at
            // DateTime.MinValue.
            string dateStr = month + " " + day + " " + this.RemovePart(ref processstr, ' ', 0);
            DateTime.TryParseExact(dateStr, new string[] { "MMM d HH:mm", "MMM d yyyy" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out f.CreateTime);
            // Whatever is left, spaces included, becomes the name. For a link, that includes the "
            // -> target" part.
            f.Name = processstr;
            return f;
        }

        /// <summary>
        /// Goes through the lines in order and returns the first style that any line matches,
        /// trying Unix, then Windows, then BSD on each line. A "total 12" line matches none and is
        /// passed over. The Unix pattern needs a time, so if the first matching line shows a year,
        /// the listing is classed as BSD, which is parsed the same way.
        /// </summary>
        private FileListStyle GuessFileListStyle(string[] records)
        {
            Regex regexBsd = new Regex(@".*(\w{3}\s+\d{1,2}\s+(\d{2}:\d{2}|\d{4}))\s+(.+)", RegexOptions.IgnoreCase);
            Regex regexWin95 = new Regex(@"(\d{1,2}-\d{1,2}-\d{1,2}\s+[0-2][0-9]:[0-5][0-9]+[AaPp][Mm])\s+((<DIR>)|([0-9]+))\s+(.+)", RegexOptions.IgnoreCase);
            Regex regexUnix = new Regex(@"(d|-){1}([-|r][-|w][-|x]){3}\s+(([0-9]{1,2})\s+([a-zA-Z0-9]{1,9}\s+[a-zA-Z0-9]{1,9})\s+([0-9]{1,12})\s+([a-zA-z]{3}\s+[0-9]{2}\s+[0-9]{2}:[0-9]{2}))\s+(.*)", RegexOptions.IgnoreCase);
            foreach (string record in records)
            {
                if (regexUnix.IsMatch(record))
                {
                    return FileListStyle.UnixStyle;
                }
                if (regexWin95.IsMatch(record))
                {
                    return FileListStyle.Windows95;
                }
                if (regexBsd.IsMatch(record))
                {
                    return FileListStyle.BSD;
                }
            }
            return FileListStyle.Unknown;
        }

        /// <summary>
        /// "01-02-03 10:15AM &lt;DIR&gt; name" or "01-02-03 10:15AM 1234 name".
        /// </summary>
        private FileStruct ParseWindowsRecord(string record)
        {
            FileStruct f = new FileStruct();
            f.Origin = record;
            string processstr = record;
            // The date and time pieces are rejoined for the exact format. A time without AM or PM,
            // or a four digit year, does not parse and leaves CreateTime at MinValue.
            string dateStr = this.RemovePart(ref processstr, ' ', 0) + " " + this.RemovePart(ref processstr, ' ', 0);
            DateTime.TryParseExact(dateStr, "MM-dd-yy hh:mmtt", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out f.CreateTime);
            string sizeOrDir = this.RemovePart(ref processstr, ' ', 0);
            f.IsDirectory = sizeOrDir.ToUpper() == "<DIR>";
            if (!f.IsDirectory)
            {
                // Like the Unix size, a value that is not a number or is beyond int range throws
                // and reaches the caller of the listing methods.
                f.Size = Convert.ToInt32(sizeOrDir);
            }
            f.Name = processstr;
            return f;
        }

        /// <summary>
        /// Size, Name and CreateTime stay at their defaults.
        /// </summary>
        private FileStruct ParseDefaultRecord(string record)
        {
            FileStruct f = new FileStruct();
            f.IsDirectory = false;
            f.Origin = record;
            return f;
        }

        /// <summary>
        /// Peels the first count + 1 pieces off the front of str, skipping runs of the separator,
        /// and returns the last of them; str keeps the rest after it. For example, "a  b c" with
        /// ' ' and 1 gives "b" and leaves "c". A count past the last piece gives "".
        /// </summary>
        private string RemovePart(ref string str, char separator, int count)
        {
            string part = "";
            for (int i = 0; i <= count; i++)
            {
                // Trimming first makes a run of separators count as one, so an empty piece is
                // never returned while text remains.
                str = str.TrimStart(separator);
                int end = str.IndexOf(separator);
                part = end < 0 ? str : str.Substring(0, end);
                str = end < 0 ? "" : str.Substring(end).TrimStart(separator);
            }
            return part;
        }

        /// <summary>
        /// Returns false on any failure, including a refused login or a lost connection, not only
        /// when the directory is missing.
        /// </summary>
        public bool DirectoryExist(string RemoteDirectoryName)
        {
            try
            {
                // The trailing '/' makes the request enter the folder itself, which fails for a
                // missing one, rather than list a name inside its parent.
                Uri uri = new Uri(RemoteDirectoryName.TrimEnd('/') + "/", UriKind.RelativeOrAbsolute);
                // A directory counts as present when the server lists that path without error.
                this.ftpWebResponse = this.GetResponse(uri, "LIST");
                this.ftpWebResponse.Close();
            }
            catch (Exception exception)
            {
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.ErrorMsg = exception.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// A SIZE request that succeeds means the file exists. Any failure, including a refused
        /// login, returns false.
        /// </summary>
        public bool FileExist(string RemoteFileName)
        {
            try
            {
                Uri uri = new Uri(RemoteFileName, UriKind.RelativeOrAbsolute);
                this.ftpWebResponse = this.GetResponse(uri, "SIZE");
                this.ftpWebResponse.Close();
            }
            catch (Exception exception)
            {
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.ErrorMsg = exception.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns no result. A failure shows only as a new message in ErrorMsg.
        /// </summary>
        public void DeleteFile(string RemoteFileName)
        {
            try
            {
                Uri uri = new Uri(RemoteFileName, UriKind.RelativeOrAbsolute);
                this.ftpWebResponse = this.GetResponse(uri, "DELE");
                this.ftpWebResponse.Close();
            }
            catch (Exception exception)
            {
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.ErrorMsg = exception.Message;
            }
        }

        /// <summary>
        /// NewFileName goes into RenameTo as given, without passing through ResolveUri. Returns
        /// false on failure, with the reason in ErrorMsg.
        /// </summary>
        public bool ReName(string RemoteFileName, string NewFileName)
        {
            bool blnSucceed;
            try
            {
                Uri uri = new Uri(RemoteFileName, UriKind.RelativeOrAbsolute);
                this.ftpWebResponse = this.GetResponse(uri, "RENAME", NewFileName);
                this.ftpWebResponse.Close();
                blnSucceed = true;
            }
            catch (Exception exception)
            {
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.ErrorMsg = exception.Message;
                blnSucceed = false;
            }
            return blnSucceed;
        }

        /// <summary>
        /// Copies by downloading the whole file into memory, then uploading it to
        /// DirectoryName/name with overwrite on. Example: "x/a.txt" into "y" writes "y/a.txt". Both
        /// steps go through ResolveUri, so DirectoryName is under the working directory unless it
        /// is absolute.
        /// </summary>
        public bool CopyFileToAnotherDirectory(string RemoteFile, string DirectoryName)
        {
            byte[] data = this.DownloadFile(RemoteFile);
            if (data == null)
            {
                return false;
            }
            return this.UploadFile(data, DirectoryName + "/" + Path.GetFileName(RemoteFile), true);
        }

        /// <summary>
        /// Moves with a server-side rename to DirectoryName/name, using the same naming as the
        /// copy, so no data passes through the client.
        /// </summary>
        public bool MoveFileToAnotherDirectory(string RemoteFile, string DirectoryName)
        {
            return this.ReName(RemoteFile, DirectoryName + "/" + Path.GetFileName(RemoteFile));
        }

        /// <summary>
        /// Creates the named directory relative to the working directory. Returns false on any
        /// failure, with the reason in ErrorMsg.
        /// </summary>
        public bool MakeDirectory(string DirectoryName)
        {
            bool blnSucceed;
            try
            {
                Uri uri = new Uri(DirectoryName, UriKind.RelativeOrAbsolute);
                this.ftpWebResponse = this.GetResponse(uri, "MKD");
                this.ftpWebResponse.Close();
                blnSucceed = true;
            }
            catch (Exception exception)
            {
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.ErrorMsg = exception.Message;
                blnSucceed = false;
            }
            return blnSucceed;
        }

        /// <summary>
        /// Removes the named directory through RMD, with the same path resolution and the same
        /// failure handling as MakeDirectory.
        /// </summary>
        public bool RemoveDirectory(string DirectoryName)
        {
            bool blnSucceed;
            try
            {
                Uri uri = new Uri(DirectoryName, UriKind.RelativeOrAbsolute);
                this.ftpWebResponse = this.GetResponse(uri, "RMD");
                this.ftpWebResponse.Close();
                blnSucceed = true;
            }
            catch (Exception exception)
            {
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.ErrorMsg = exception.Message;
                blnSucceed = false;
            }
            return blnSucceed;
        }

        /// <summary>
        /// Checks only the characters that are invalid in local paths on this machine, not the
        /// server's rules. Null gives false.
        /// </summary>
        public bool IsValidPathChars(string DirectoryName)
        {
            return DirectoryName != null && DirectoryName.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }

        public bool IsValidFileChars(string FileName)
        {
            return FileName != null && FileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Only sets DirectoryPath, and nothing is sent to the server. So a missing directory is
        /// not detected here, and the result is always true. CurrentWorkPath is left as it was.
        /// </summary>
        public bool GotoDirectory(string DirectoryName)
        {
            this.SaveDirectoryPath = DirectoryName;
            return true;
        }

        public bool EnterOneSubDirectory(string DirectoryName)
        {
            // Only one level is remembered. For example, starting at "a", entering "b" then "c"
            // gives "a/b/c". One ComeoutDirectory returns to "a/b", and a second call returns
            // false.
            // From the top, where DirectoryPath is not set, "" is remembered, so coming out returns
            // to the top.
            this.CurrentWorkPath = this.SaveDirectoryPath ?? "";
            // From the top, "b" gives "/b", which ResolveUri trims to the same path as "b".
            this.SaveDirectoryPath = this.SaveDirectoryPath + @"/" + DirectoryName;
            return true;
        }

        /// <summary>
        /// Clears CurrentWorkPath after restoring it, so the saved level can be used only once.
        /// </summary>
        public bool ComeoutDirectory()
        {
            if (this.CurrentWorkPath != null)
            {
                this.SaveDirectoryPath = this.CurrentWorkPath;
                this.CurrentWorkPath = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// MDTM's reply text holds the reply code, a space, then fourteen digits: four for the
        /// year, then two each for month, day, hour, minute and second. Returns DateTime.MinValue
        /// when the request fails.
        /// </summary>
        public DateTime GetFileTime(string name)
        {
            string dateTimeStr = null;
            try
            {
                Uri uri = new Uri(name, UriKind.RelativeOrAbsolute);
                this.ftpWebResponse = this.GetResponse(uri, "MDTM");
                dateTimeStr = this.ftpWebResponse.StatusDescription;
                this.ftpWebResponse.Close();
            }
            catch (Exception exception)
            {
                this.ErrorMsg = exception.Message;
            }
            if (dateTimeStr == null)
            {
                return DateTime.MinValue;
            }
            // A reply in any other shape makes Convert or the DateTime constructor throw. This
            // code runs outside the try, so that exception reaches the caller.
            int space = dateTimeStr.IndexOf(' ');
            string dtStr = dateTimeStr.Substring(space + 1);
            int year = Convert.ToInt32(dtStr.Substring(0, 4));
            int month = Convert.ToInt32(dtStr.Substring(4, 2));
            int day = Convert.ToInt32(dtStr.Substring(6, 2));
            int hour = Convert.ToInt32(dtStr.Substring(8, 2));
            int minute = Convert.ToInt32(dtStr.Substring(10, 2));
            int second = Convert.ToInt32(dtStr.Substring(12, 2));
            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// Reads the size that the SIZE reply reports through ContentLength. Returns 0 on failure,
        /// which is the same value an empty file gives.
        /// </summary>
        public int GetFileSize(string name)
        {
            int size = 0;
            try
            {
                Uri uri = new Uri(name, UriKind.RelativeOrAbsolute);
                this.ftpWebResponse = this.GetResponse(uri, "SIZE");
                size = (int) this.ftpWebResponse.ContentLength;
                this.ftpWebResponse.Close();
            }
            catch (Exception exception)
            {
                if (this.ftpWebResponse != null)
                {
                    this.ftpWebResponse.Close();
                }
                this.ErrorMsg = exception.Message;
            }
            return size;
        }

        /// <summary>
        /// A WebClient that turns on binary mode for the FTP requests it creates, matching
        /// CreateRequest, so async transfers keep their bytes unchanged.
        /// </summary>
        internal class FtpWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri address)
            {
                WebRequest request = base.GetWebRequest(address);
                // Requests that are not FTP pass through untouched.
                FtpWebRequest ftpRequest = request as FtpWebRequest;
                if (ftpRequest != null)
                {
                    ftpRequest.UseBinary = true;
                }
                return request;
            }

            public FtpWebClient()
            {
            }
        }
    }
}
