/*
 * Logs off, shuts down, reboots or powers off the local machine through Win32 calls. DoExitWin
 * opens the current process token, enables the shutdown privilege on it, passes the caller's flags
 * to ExitWindowsEx, then closes the token handle. The privilege has to be enabled before
 * ExitWindowsEx for a shutdown or reboot to be allowed.
 */
using System;
using System.Runtime.InteropServices;
namespace TimeControlClass
{
    public class ShutDown
    {
        //获得当前进程的句柄
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess", ExactSpelling = true)]
        internal static extern IntPtr GetCurrentProcess();
        //关闭令牌句柄
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true, SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr h);
        //打开进程的访问令牌
        [DllImport("advapi32.dll", EntryPoint = "OpenProcessToken", ExactSpelling = true, SetLastError = true)]
        internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);
        /// <summary>
        /// These are combined with OR at the open-token call as 32 | 8 = 40 (0x28), asking for the
        /// rights to change and read the token's privileges.
        /// </summary>
        internal const int TokenAdjustPrivileges = 32;//0x20
        internal const int TokenQuery = 8;//0x8 
        internal const int PrivilegeEnabled = 2;//0x2
        //获取关机权限的常量
        internal const string ShutdownPrivilegeName = "SeShutdownPrivilege";
        [DllImport("advapi32.dll", EntryPoint = "LookupPrivilegeValue", SetLastError = true)]
        internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);
        //定义用于获取权限信息的结构体
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct TokenPrivileges
        {
            /// <summary>
            /// Pack = 1 keeps Luid at offset 4, right after the count, giving the 16-byte layout of
            /// a one-entry native privilege list; default packing would align the long to offset 8.
            /// </summary>
            public int PrivilegeCount;
            public long Luid;
            public int Attributes;
        }

        //调整访问令牌的权限
        [DllImport("advapi32.dll", EntryPoint = "AdjustTokenPrivileges", ExactSpelling = true, SetLastError = true)]
        internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokenPrivileges newst, int len, IntPtr prev, IntPtr rele);

        //注销的常量  
        internal const int ExitLogoff = 0x0;
        //关机的常量
        internal const int ExitShutdown = 0x1;
        //重启的常量
        internal const int ExitReboot = 0x2;
        //强制执行的常量
        internal const int ExitForce = 0x4;
        //PowerOff
        internal const int ExitPowerOff = 0x8;
        //进程无响应时强制执行的常量
        internal const int ExitForceIfHung = 0x10;

        //调用ExitWindowsEx
        [DllImport("user32.dll", EntryPoint = "ExitWindowsEx", ExactSpelling = true, SetLastError = true)]
        internal static extern bool ExitWindowsEx(int flg, int rea);

        /// <summary>
        /// flg is a bitwise OR of the Exit constants, e.g. ExitShutdown | ExitForce = 0x5 for a
        /// forced shutdown.
        /// </summary>
        public void DoExitWin(int flg)
        {
            TokenPrivileges tp;
            IntPtr hproc = GetCurrentProcess();
            IntPtr htok = IntPtr.Zero;
            OpenProcessToken(hproc, TokenAdjustPrivileges | TokenQuery, ref htok);
            tp.PrivilegeCount = 1;
            tp.Luid = 0;
            tp.Attributes = PrivilegeEnabled;
            LookupPrivilegeValue(null, ShutdownPrivilegeName, ref tp.Luid);
            AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
            ExitWindowsEx(flg, 0);
            CloseHandle(htok);
        }


    }
}
