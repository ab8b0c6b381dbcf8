/*
 * Picks a text encoding for a file or stream by checking its first two to four bytes for a
 * byte-order mark, and falls back to a given encoding or to Encoding.Default. The file-name
 * overloads open the file read-only and pass the stream to the stream overload, which does all the
 * checking. The stream overload seeks to the start to read, then seeks back to the position it
 * found. This lets a caller detect the encoding of an open stream and keep reading from where it
 * was.
 */
using System;
using System.Text;
using System.IO;

namespace JxCommonClass
{
    public class TxtFileEncoding
    {
        public static System.Text.Encoding GetEncoding(string fileName)
        {
            return GetEncoding(fileName, System.Text.Encoding.Default);
        }

        public static System.Text.Encoding GetEncoding(FileStream stream)
        {
            return GetEncoding(stream, System.Text.Encoding.Default);
        }

        public static System.Text.Encoding GetEncoding(string fileName,
        System.Text.Encoding defaultEncoding)
        {
            // FileMode.Open makes a missing file throw here instead of creating it.
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            System.Text.Encoding targetEncoding = GetEncoding(fs, defaultEncoding);
            fs.Close();
            return targetEncoding;
        }

        public static System.Text.Encoding GetEncoding(FileStream stream,
        System.Text.Encoding defaultEncoding)
        {
            System.Text.Encoding targetEncoding = defaultEncoding;
            // A null stream, or one shorter than two bytes, skips every check and gets
            // defaultEncoding with its position untouched.
            if (stream != null && stream.Length >= 2)
            {
                //保存文件流的前4个字节  
                byte byte1 = 0;
                byte byte2 = 0;
                byte byte3 = 0;
                byte byte4 = 0;
                //保存当前Seek位置  
                long origPos = stream.Seek(0, SeekOrigin.Current);
                // Reading always starts at byte 0, whatever the caller's position. Length was
                // checked first, so ReadByte does not return -1 here and Convert.ToByte does not
                // fail.
                stream.Seek(0, SeekOrigin.Begin);
                byte1 = Convert.ToByte(stream.ReadByte());
                byte2 = Convert.ToByte(stream.ReadByte());
                if (stream.Length >= 3)
                {
                    byte3 = Convert.ToByte(stream.ReadByte());
                }
                // Bytes past the end stay 0, so a three-byte stream compares as if its fourth byte
                // were 0x00. The Length >= 4 test in the UTF-16 little-endian branch below keeps
                // that from being read as a UTF-32 mark.
                if (stream.Length >= 4)
                {
                    byte4 = Convert.ToByte(stream.ReadByte());
                }
                //根据文件流的前4个字节判断Encoding  
                //Unicode {0xFF, 0xFE};  
                //BE-Unicode {0xFE, 0xFF};  
                //UTF8 {0xEF, 0xBB, 0xBF};  
                if (byte1 == 0xFE && byte2 == 0xFF)//UnicodeBe  
                {
                    targetEncoding = System.Text.Encoding.BigEndianUnicode;
                }
                if (byte1 == 0xFF && byte2 == 0xFE && byte3 != 0xFF)//Unicode  
                {
                    targetEncoding = System.Text.Encoding.Unicode;
                }
                // This if/else chain runs after the checks above and overrides them, so it decides
                // the result. A stream of 2 or more bytes with no recognised mark gets
                // defaultEncoding.
                if (byte1 == 0xef && byte2 == 0xbb && byte3 == 0xbf)//UTF8  
                {
                    targetEncoding = System.Text.Encoding.UTF8;
                }
                else
                {
                    // Order matters here. On a stream of four or more bytes, FF FE 00 00 fails the
                    // UTF-16 little-endian test and reaches the UTF-32 little-endian one (12000).
                    // A three-byte FF FE 00 stops at UTF-16 little-endian (1200).
                    if (byte1 == 0xfe && byte2 == 0xff)
                    {
                        //unicode big endian  
                        targetEncoding = System.Text.Encoding.GetEncoding(1201);
                    }
                    else if (byte1 == 0xff && byte2 == 0xfe && !(stream.Length >= 4 && byte3 == 0x00 && byte4 == 0x00))
                    {
                        //unicode  
                        targetEncoding = System.Text.Encoding.GetEncoding(1200);
                    }
                    else if (byte1 == 0x00 && byte2 == 0x00 && byte3 == 0xfe && byte4 == 0xff)
                    {
                        //utf-32 big endian  
                        targetEncoding = System.Text.Encoding.GetEncoding(12001);
                    }
                    else if ((byte1 == 0xff && byte2 == 0xfe && byte3 == 0x00 && byte4 == 0x00))
                    {
                        //utf-32 bit  
                        targetEncoding = System.Text.Encoding.GetEncoding(12000);
                    }
                    else if (byte1 == 0x2b && byte2 == 0x2f && byte3 == 0x76 && (byte4 == 0x38 || byte4 == 0x39
                        || byte4 == 0x2b || byte4 == 0x2f))
                    {
                        //UTF-7  
                        targetEncoding = System.Text.Encoding.UTF7;
                    }


                    else
                    {
                        //Default-936  
                        targetEncoding = defaultEncoding;
                    }
                }
                // Puts the stream back where the caller had it; only streams that were actually
                // read are moved back.
                stream.Seek(origPos, SeekOrigin.Begin);
            }
            return targetEncoding;
        }//function  
    }
}
