/*
 * Ends running processes by name. killexe reduces a path to its bare file name for
 * KillProcesssafe, which asks each matching process to close and kills it if asked in vain;
 * KillProcess kills one suffix match.
 */
using System;
using System.Diagnostics;


namespace JxCommonClass
{
    /// <summary>
    /// 关闭外部应用程序类
    /// </summary>
    public class kill
    {
        /// <summary>
        /// void KillProcess   关闭外部应用程序
        /// stating
        /// 外部应用程序exe的路径和名称(外部应用程序：如notepad.exe，work.exe，QQ.exe，qqdata.exe 等)
        /// </summary>
        public void killexe(string exe)
        {
            KillProcesssafe(System.IO.Path.GetFileNameWithoutExtension(exe));
        }

        //--------关闭应用程序
        /// <summary>
        /// 关闭程序名为
        /// </summary>
        /// <param name="processName"></param>
        public void KillProcesssafe(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            foreach (Process p in processes)
            {
                // False means no main window or the close message could not be posted; a true
                // result is not waited on.
                if (!p.CloseMainWindow())
                {
                    p.Kill();
                }
            }
        }

        public void KillProcess(string processName)
        {

            Process[] procs = Process.GetProcesses();

            foreach (Process proc in procs)
            {

                // A case-insensitive suffix test, so "pad" also matches notepad; the return stops
                // after the first match in enumeration order.
                if (proc.ProcessName.ToLower().EndsWith(processName.ToLower()))
                {

                    proc.Kill();

                    return;

                }

            }

        }
    }
}
