/*
 * Plays a sound file through the Win32 PlaySound call. Flag 0 asks for synchronous play, so
 * playsoundok returns once playback ends.
 */
using System;
using System.Runtime.InteropServices;

namespace JxCommonClass
{
    public class jxplaysound
    {
        [DllImport("winmm.dll", EntryPoint = "PlaySound")]
        public static extern int PlaySound(String lpszName, int hModule, int dwFlags);
        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="soundfile"> 文件名</param>
        public void playsoundok(string soundfile)
        {
            PlaySound(soundfile, 0, 0x00000000);
        }
    }
}
