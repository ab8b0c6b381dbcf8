namespace JxCommonClass;

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Enables the shutdown privilege on this process's token, then asks Windows to log off, shut down
/// or restart.
/// </summary>
public class ShutDown
{
    /// <summary>
    /// This constant is used to turn on shutdown privileges.
    /// </summary>
    internal const int TOKEN_ADJUST_PRIVILEGES = 0X00000020;

    /// <summary>
    /// Access right to query a token.
    /// </summary>
    internal const int TOKEN_QUERY = 0x00000008;

    /// <summary>
    /// This constant is used to turn on shutdown privileges.
    /// </summary>
    internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";

    /// <summary>
    /// This constant is used to turn on shutdown privileges.
    /// </summary>
    internal const int SE_PRIVILEGE_ENABLED = 0X00000002;

    /// <summary>
    /// Logs the user off
    /// </summary>
    internal const int EWX_LOGOFF = 0x00000000;

    /// <summary>
    /// Shuts the system down
    /// </summary>
    internal const int EWX_SHUTDOWN = 0x00000001;

    /// <summary>
    /// Shuts down and restarts the system
    /// </summary>
    internal const int EWX_REBOOT = 0x00000002;

    /// <summary>
    /// Forces processes to terminate
    /// </summary>
    internal const int EWX_FORCE = 0x00000004;

    /// <summary>
    /// Shuts the system down and turns off the power
    /// </summary>
    internal const int EWX_POWEROFF = 0x00000008;

    /// <summary>
    /// Forces processes to terminate if they do not respond
    /// </summary>
    internal const int EWX_FORCEIFHUNG = 0x00000010;
    /// <summary>
    /// Mirrors TOKEN_PRIVILEGES with one LUID_AND_ATTRIBUTES entry. Pack = 1 puts Luid straight
    /// after Count with no padding, giving 4 + 8 + 4 = 16 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct TokPriv1Luid
    {
        public int Count;
        public long Luid;
        public int Attr;
    }

    [DllImport("kernel32.dll", ExactSpelling = true)]
    internal static extern IntPtr GetCurrentProcess();

    [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern bool CloseHandle(IntPtr h);

    [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);

    [DllImport("advapi32.dll", SetLastError = true)]
    internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

    [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall,
    ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr rele);

    [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern bool ExitWindowsEx(int flg, int rea);

    /// <summary>
    /// 定义关闭电脑时的状态
    /// </summary>
    /// <param name="flg"></param>
    public void DoExitWin(int flg)
    {
        TokPriv1Luid tp;
        IntPtr hproc = GetCurrentProcess();
        IntPtr htok = IntPtr.Zero;
        // AdjustTokenPrivileges needs only this access right when no previous state is asked for.
        OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES, ref htok);
        // Count is 1 because the struct holds exactly one privilege.
        tp.Count = 1;
        tp.Luid = 0;
        tp.Attr = SE_PRIVILEGE_ENABLED;
        LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid);
        // A buffer length of 0 and a null previous-state pointer mean the old privilege state is
        // not returned.
        AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
        // The second argument is the shutdown reason code, here 0.
        ExitWindowsEx(flg, 0);
        CloseHandle(htok);

    }
}
