/*
 * Serves files from the web application's folder over the current HTTP response. MapPathFile turns
 * a site-relative name into a physical path, and EnsureWithinRoot rejects any path that resolves
 * outside that folder, before any output is written. DownLoadold sends the whole file at once,
 * with a type chosen by extension. DownLoad goes through ResponseFile, which honours a Range start
 * and throttles output in timed rounds.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace JxCommonClass
{
	public class FileDown
	{
		/// /router/Router_PET/temp/123.mp4 输出形式:mp4
		public static string FileNameExtension(string FileName)
		{
			string result = null;
			try
			{
				int index = FileName.LastIndexOf(".");
				// With no dot, LastIndexOf gives -1, so the whole name comes back lowercased
				// ("README" gives "readme"); a null name is caught and yields null.
				result = FileName.Substring(index + 1).ToLower();
			}
			catch (Exception)
			{
			}
			return result;
		}

		public static string MapPathFile(string FileName)
		{
			string root = null;
			try
			{
				if (HttpContext.Current.Request.ApplicationPath.Length > 1)
				{
					// Cuts the application path before its last slash, so "/a/b" maps "/a"; any
					// failure falls back to the site root below.
					root = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath.Substring(0, HttpContext.Current.Request.ApplicationPath.LastIndexOf("/")));
				}
			}
			catch (Exception)
			{
				root = null;
			}
			if (root == null)
			{
				root = HttpContext.Current.Server.MapPath("/");
			}
			// Plain concatenation with no separator added between the two parts.
			string result = root + FileName;
			FileDown.EnsureWithinRoot(root, result);
			return result;
		}

		private static void EnsureWithinRoot(string root, string path)
		{
			// The appended separator keeps C:\site2\x from passing as inside C:\site, and
			// GetFullPath resolves ".." segments first. A path that resolves to the root folder
			// itself also fails.
			string fullRoot = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(path);
			if (!fullPath.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("文件路径不在站点目录内", "FileName");
			}
		}

		public static void DownLoadold(string FileName)
		{
			string text = FileDown.MapPathFile(FileName);
			HttpContext.Current.Response.Clear();
			HttpContext.Current.Response.ContentType = "application/octet-stream ";
			HttpContext.Current.Response.ContentEncoding = Encoding.GetEncoding("GB2312");
			// Only these exact lowercase extensions change the type; the switch always overwrites
			// the type set just above.
			switch (FileDown.FileNameExtension(FileName))
			{
				case "mp3":
					HttpContext.Current.Response.ContentType = "audio/MPEG3";
					break;
				case "midi":
					HttpContext.Current.Response.ContentType = "audio/MIDI";
					break;
				case "real":
					HttpContext.Current.Response.ContentType = "audio/REALAUDIO";
					break;
				case "asx":
					HttpContext.Current.Response.ContentType = "video/X-MS-VIDEO";
					break;
				default:
					HttpContext.Current.Response.ContentType = "application/octet-stream";
					break;
			}
			HttpContext.Current.Response.WriteFile(text);
			HttpContext.Current.Response.End();
		}

		public static void DownLoad(string FileName)
		{
			// Sends 102400 bytes per second as four 25600-byte packs per round; the name is
			// URL-encoded for the Content-Disposition header.
			FileDown.ResponseFile(HttpContext.Current.Request, HttpContext.Current.Response, HttpContext.Current.Server.UrlEncode(FileName), FileDown.MapPathFile(FileName), 102400L);
		}

		public static bool ResponseFile(HttpRequest _Request, HttpResponse _Response, string _fileName, string _fullPath, long _speed)
		{
			Stream stream = null;
			try
			{
				checked
				{
					stream = File.OpenRead(_fullPath);
					long fileLength = stream.Length;
					_Response.ContentType = "application/x-zip-compressed";
					_Response.ContentEncoding = Encoding.GetEncoding("GB2312");
					if (_Request.Headers["Range"] != null)
					{
						_Response.StatusCode = 206;
						// Takes the digits after "bytes=", so "bytes=500-999" gives 500. Any end
						// value is ignored, so a 1000-byte file yields Content-Length 500 and
						// "bytes 500-999/1000". A header with no start digits makes long.Parse
						// throw, which returns false.
						long startBytes = long.Parse(Regex.Replace(_Request.Headers["Range"], "bytes=([0-9]*).*", "$1"));
						stream.Seek(startBytes, SeekOrigin.Begin);
						_Response.AddHeader("Content-Length", (fileLength - startBytes).ToString());
						_Response.AddHeader("Content-Range", string.Concat(new string[]
						{
							"bytes ",
							startBytes.ToString(),
							"-",
							(fileLength - 1L).ToString(),
							"/",
							fileLength.ToString()
						}));
					}
					else
					{
						_Response.AddHeader("Content-Disposition", "attachment; filename=" + _fileName);
						_Response.AddHeader("Content-Length", fileLength.ToString());
					}
					int packSize = 400;
					// Counts 400-byte packs over the whole file, even after a Range seek; the
					// extra reads then return 0 and write nothing.
					int packCount = (int)Math.Ceiling((double)stream.Length / packSize);
					byte[] buffer = new byte[packSize];
					if (_speed == 0L)
					{
						while (_Response.IsClientConnected && packCount > 0)
						{
							int bytesRead = stream.Read(buffer, 0, packSize);
							_Response.OutputStream.Write(buffer, 0, bytesRead);
							_Response.Flush();
							packCount--;
						}
					}
					else
					{
						int packsPerSecond = 4;
						// Each pack is a quarter of _speed; packCount drops once per round, so the
						// loop normally ends when Read returns 0.
						packSize = unchecked((int)_speed) / packsPerSecond;
						buffer = new byte[packSize];
						while (_Response.IsClientConnected && packCount > 0)
						{
							int i = 0;
							while (i < packsPerSecond && _Response.IsClientConnected)
							{
								int bytesRead = stream.Read(buffer, 0, packSize);
								if (bytesRead <= 0)
								{
									packCount = 0;
									break;
								}
								_Response.OutputStream.Write(buffer, 0, bytesRead);
								_Response.Flush();
								i++;
							}
							// 每一轮送出 _speed 字节后等一秒; 读到文件尾 (packCount = 0) 时不再等
							if (packCount > 0)
							{
								System.Threading.Thread.Sleep(1000);
							}
							packCount--;
						}
					}
					return true;
				}
			}
			catch (Exception)
			{
				// Any failure, including overflow inside the checked block, returns false,
				// possibly after part of the response was already written.
				return false;
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}
		}
	}
}
