/*
 * Runs the web handler behind a real HTTP server and drives it with HTTP requests. WebHost is an
 * xUnit class fixture, so a single instance is built before the first WebTests test and disposed
 * after the last, and all the tests share it. It lays out a web root, writes an nginx config,
 * starts both servers on free loopback ports and waits until a request succeeds. Each test then
 * writes files into Root and calls the handler's job query parameter through Get or WebClient.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// nginx-light on 127.0.0.1 passing every request by FastCGI to fastcgi-mono-server4, over a web
// root made of web/Handler.ashx and a bin/ with the built JxCommonClass.dll; started for this
// class and stopped after it.
public class WebHost : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "jxweb-" + Guid.NewGuid().ToString("N"));
    public readonly string Root;
    public readonly int Port = FreePort();
    readonly Process nginx, fastcgi;

    /// <summary>
    /// Binding to port 0 makes the system pick an unused port, and the listener is stopped at once
    /// so that nginx or the FastCGI server can bind it.
    /// </summary>
    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public WebHost()
    {
        Root = Path.Combine(Dir, "root");
        string here = AppDomain.CurrentDomain.BaseDirectory;
        Directory.CreateDirectory(Path.Combine(Root, "bin"));
        Directory.CreateDirectory(Path.Combine(Dir, "tmp"));
        File.Copy(Path.Combine(here, "web", "Handler.ashx"), Path.Combine(Root, "Handler.ashx"));
        foreach (string dll in new[] { "JxCommonClass.dll", "ICSharpCode.SharpZipLib.dll" })
            File.Copy(Path.Combine(here, dll), Path.Combine(Root, "bin", dll));
        int fastcgiPort = FreePort();
        string tmp = Path.Combine(Dir, "tmp");
        // The temp paths, the pid file and the error log all point under Dir, the folder Dispose
        // deletes. daemon off keeps nginx in the foreground, so the started Process is nginx
        // itself and WaitForExit in Dispose waits for it.
        File.WriteAllText(Path.Combine(Dir, "nginx.conf"), $@"daemon off;
pid {Dir}/nginx.pid;
error_log {Dir}/error.log;
events {{}}
http {{
  access_log off;
  client_body_temp_path {tmp}; fastcgi_temp_path {tmp}; proxy_temp_path {tmp}; uwsgi_temp_path {tmp}; scgi_temp_path {tmp};
  server {{
    listen 127.0.0.1:{Port};
    root {Root};
    location / {{
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO """";
      fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:{fastcgiPort};
    }}
  }}
}}
");
        nginx = Process.Start(new ProcessStartInfo("/usr/sbin/nginx", $"-c {Dir}/nginx.conf -p {Dir}") { UseShellExecute = false });
        var start = new ProcessStartInfo("/usr/bin/fastcgi-mono-server4", $"/applications=/:{Root} /socket=tcp:127.0.0.1:{fastcgiPort}") { UseShellExecute = false };
        // MONO_IOMAP=all asks Mono to map file paths case-insensitively and to accept backslashes
        // as separators.
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        fastcgi = Process.Start(start);
        File.WriteAllText(Path.Combine(Root, "ready.txt"), "ok");
        // Polls up to 100 times, 200 ms apart, for about 20 seconds, because requests fail with
        // WebException until both servers accept connections.
        for (int i = 0; i < 100; i++)
        {
            try { Get("job=map&file=ready.txt"); return; }
            catch (WebException) { Thread.Sleep(200); }
        }
        throw new InvalidOperationException("the web host did not start");
    }

    public HttpWebResponse Get(string query, int rangeFrom = -1)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create($"http://127.0.0.1:{Port}/Handler.ashx?{query}");
        // AddRange with a single value sends an open-ended range, bytes=N-, in the Range header.
        if (rangeFrom >= 0)
            request.AddRange(rangeFrom);
        return (HttpWebResponse)request.GetResponse();
    }

    public void Dispose()
    {
        // nginx -s stop signals the running master through the pid file under Dir, while the
        // FastCGI server is killed outright.
        Process.Start("/usr/sbin/nginx", $"-c {Dir}/nginx.conf -p {Dir} -s stop").WaitForExit();
        nginx.WaitForExit();
        fastcgi.Kill();
        fastcgi.WaitForExit();
        Directory.Delete(Dir, true);
    }
}

public class WebTests : IClassFixture<WebHost>
{
    readonly WebHost host;

    public WebTests(WebHost host)
    {
        this.host = host;
    }

    static byte[] Body(HttpWebResponse response)
    {
        // The response is disposed once its body has been read, which frees the connection for the
        // next request.
        using (response)
        using (MemoryStream body = new MemoryStream())
        {
            response.GetResponseStream().CopyTo(body);
            return body.ToArray();
        }
    }

    [Fact]
    public void DownLoadSendsTheWholeFileOrTheRangeAsked()
    {
        byte[] data = new byte[1000];
        new Random(7).NextBytes(data);
        File.WriteAllBytes(Path.Combine(host.Root, "data.bin"), data);
        HttpWebResponse whole = host.Get("job=down&file=data.bin");
        Assert.Equal("attachment; filename=data.bin", whole.Headers["Content-Disposition"]);
        Assert.Equal(data, Body(whole));
        // Asking from byte 10 of 1000 gives 206 with the range 10-999, which is the last 990
        // bytes.
        HttpWebResponse part = host.Get("job=down&file=data.bin", 10);
        Assert.Equal(HttpStatusCode.PartialContent, part.StatusCode);
        Assert.Equal("bytes 10-999/1000", part.Headers["Content-Range"]);
        Assert.Equal(new ArraySegment<byte>(data, 10, 990), Body(part));
    }

    [Fact]
    public void DownLoadOldTypesAnMp3AndAnythingElse()
    {
        File.WriteAllText(Path.Combine(host.Root, "song.mp3"), "mp3");
        File.WriteAllText(Path.Combine(host.Root, "notes.txt"), "txt");
        using (HttpWebResponse mp3 = host.Get("job=old&file=song.mp3"))
            Assert.Equal("audio/MPEG3", mp3.ContentType);
        HttpWebResponse other = host.Get("job=old&file=notes.txt");
        Assert.Equal("application/octet-stream", other.ContentType);
        Assert.Equal("txt", Encoding.ASCII.GetString(Body(other)));
    }

    [Fact]
    public void MapPathFileMapsIntoTheSiteAndRefusesANameThatLeavesIt()
    {
        // The mapped path is compared only after doubled slashes are collapsed.
        Assert.Equal(Path.Combine(host.Root, "ready.txt"), Encoding.UTF8.GetString(Body(host.Get("job=map&file=ready.txt"))).Replace("//", "/"));
        var refused = Assert.Throws<WebException>(() => host.Get("job=map&file=../outside.txt"));
        Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)refused.Response).StatusCode);
    }

    [Fact]
    public void FileSaveAsSavesIntoPathCreatesItWhenAskedAndRefusesToLeaveIt()
    {
        string local = Path.GetTempFileName();
        File.WriteAllText(local, "上传内容");
        string url = $"http://127.0.0.1:{host.Port}/Handler.ashx?job=up&";
        WebClient client = new WebClient();
        // Without create the handler answers 1 and does not create the missing folder. With
        // create=1 it makes the folder, saves the file and answers with the saved path joined by a
        // backslash.
        Assert.Equal("1", Encoding.UTF8.GetString(client.UploadFile(url + "path=none&name=a.txt", local)));
        Assert.False(Directory.Exists(Path.Combine(host.Root, "none")));
        string saved = Encoding.UTF8.GetString(client.UploadFile(url + "path=up&name=a.txt&create=1", local));
        Assert.Equal(Path.Combine(host.Root, "up") + "\\a.txt", saved);
        Assert.Equal("上传内容", File.ReadAllText(Path.Combine(host.Root, "up", "a.txt")));
        // The name decodes to ..\b.txt, which would land in the root, and the handler answers with
        // an error and writes nothing there.
        Assert.Throws<WebException>(() => client.UploadFile(url + "path=up&name=..%5Cb.txt", local));
        Assert.False(File.Exists(Path.Combine(host.Root, "b.txt")));
        File.Delete(local);
    }
}
