/*
 * Runs the shutdown and sound calls with WINAPI_LOG pointing at a temporary file, then checks the
 * lines logged for each Windows API call, in order.
 */
using System;
using System.IO;
using Xunit;

// ShutDown and jxplaysound reach the Windows API stand-in in stubs/winapi, which logs each call.
public class WinApiTests
{
    /// <summary>
    /// The finally block clears WINAPI_LOG and deletes the log even when the action throws, so
    /// later calls in the process are not logged.
    /// </summary>
    static string[] Calls(Action action)
    {
        string log = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("WINAPI_LOG", log);
        try
        {
            action();
            return File.ReadAllLines(log);
        }
        finally
        {
            Environment.SetEnvironmentVariable("WINAPI_LOG", null);
            File.Delete(log);
        }
    }

    [Fact]
    public void BothShutDownClassesTakeThePrivilegeThenExitWindows()
    {
        // Both ShutDown classes must log the same five calls, and the 5 given to DoExitWin must
        // reach ExitWindowsEx unchanged.
        foreach (Action doExit in new Action[] { () => new TimeControlClass.ShutDown().DoExitWin(5), () => new JxCommonClass.ShutDown().DoExitWin(5) })
        {
            string[] calls = Calls(doExit);
            Assert.Equal("GetCurrentProcess", calls[0]);
            Assert.StartsWith("OpenProcessToken -1 ", calls[1]);
            Assert.Equal("LookupPrivilegeValue (null) SeShutdownPrivilege", calls[2]);
            Assert.Matches("^AdjustTokenPrivileges 124 0 1 19 ", calls[3]);
            Assert.Equal("ExitWindowsEx 5 0", calls[4]);
        }
    }

    [Fact]
    public void PlaySoundGetsTheWaveFileWithFlagsZero()
    {
        string wav = Path.GetTempFileName();
        File.WriteAllBytes(wav, System.Text.Encoding.ASCII.GetBytes("RIFF\x24\0\0\0WAVEfmt "));
        string[] calls = Calls(() => new JxCommonClass.jxplaysound().playsoundok(wav));
        Assert.Equal("PlaySound " + wav + " 0 0", calls[0]);
        // Calling PlaySound directly returns 1 for the existing file and 0 for a missing one.
        Assert.Equal(1, JxCommonClass.jxplaysound.PlaySound(wav, 0, 0));
        Assert.Equal(0, JxCommonClass.jxplaysound.PlaySound(wav + ".missing", 0, 0));
        File.Delete(wav);
    }
}
