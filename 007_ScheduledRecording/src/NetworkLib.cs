/*
 * Maps a RestartOptions value to a Windows power call. Suspend and hibernate go to
 * SetSuspendState, and every other action except NoAction goes to ExitWindowsEx. The shutdown-type
 * actions first enable SeShutdownPrivilege in the process token. A Win32 call that returns false
 * is turned into a Win32Exception carrying its last error code, which is why each import sets
 * SetLastError.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace NetworkLib {
    /// <summary>
    /// What the computer does when a recording has ended.
    /// </summary>
    public enum RestartOptions {
        NoAction, LogOff, ShutDown, Reboot, PowerOff, Suspend, Hibernate, LogOffforced,
        DoNothing = NoAction, Shutdown = ShutDown
    }

    /// <summary>
    /// Ends the Windows session or puts the computer to sleep (ExitWindowsEx / SetSuspendState).
    /// </summary>
    public static class WindowsController {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ExitWindowsEx(int uFlags, int dwReason);

        [DllImport("powrprof.dll", SetLastError = true)]
        private static extern bool SetSuspendState(bool hibernate, bool forceCritical, bool disableWakeEvent);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr process, int access, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string system, string name, out long luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr token, bool disableAll, ref TokenPrivilege state, int length, IntPtr previous, IntPtr returnLength);

        /// <summary>
        /// Mirrors TOKEN_PRIVILEGES with a single entry. Pack = 4 puts the 8-byte LUID at offset 4,
        /// right after Count, as the native layout has it, instead of padding it out to offset 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct TokenPrivilege { public int Count; public long Luid; public int Attributes; }

        private const int EWX_LOGOFF = 0, EWX_SHUTDOWN = 1, EWX_REBOOT = 2, EWX_FORCE = 4, EWX_POWEROFF = 8;

        public static void ExitWindows(RestartOptions how, bool force) {
            if (how == RestartOptions.NoAction) return;
            if (how == RestartOptions.Suspend || how == RestartOptions.Hibernate) {
                if (!SetSuspendState(how == RestartOptions.Hibernate, force, false)) throw new Win32Exception(Marshal.GetLastWin32Error());
                return;
            }
            // LogOff and LogOffforced both fall through to EWX_LOGOFF (0); the forced variant
            // differs only by the EWX_FORCE bit added on the next line.
            int flags = how == RestartOptions.Reboot ? EWX_REBOOT : how == RestartOptions.PowerOff ? EWX_POWEROFF
                : how == RestartOptions.ShutDown ? EWX_SHUTDOWN : EWX_LOGOFF;
            // Worked example: ShutDown with force gives 1 | 4 = 5, and 5 with the force bit masked
            // off is 1, so the privilege is enabled. LogOffforced gives 4, which masks to 0, so it
            // is not.
            if (force || how == RestartOptions.LogOffforced) flags |= EWX_FORCE;
            // Shutting down, unlike logging off, needs the shutdown privilege enabled first.
            if ((flags & ~EWX_FORCE) != EWX_LOGOFF) EnableShutdownPrivilege();
            if (!ExitWindowsEx(flags, 0)) throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        private static void EnableShutdownPrivilege() {
            IntPtr token;
            TokenPrivilege tp = new TokenPrivilege { Count = 1, Attributes = 2 }; // SE_PRIVILEGE_ENABLED
            // The || chain stops at the first call that fails, so the exception carries that
            // call's error code.
            if (!OpenProcessToken(Process.GetCurrentProcess().Handle, 0x28, out token) // TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY
                || !LookupPrivilegeValue(null, "SeShutdownPrivilege", out tp.Luid)
                || !AdjustTokenPrivileges(token, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero))
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
