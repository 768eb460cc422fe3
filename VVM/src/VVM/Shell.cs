/*
 * Starts a program or opens a file through the native ShellExecuteEx. LaunchApp pins
 * null-terminated character copies of the path and of the verb "Open", stores their addresses in a
 * ShellExecuteInfo, and passes it to the native call.
 */
using System;
using System.Runtime.InteropServices;

namespace VVM
{
    public class Shell
    {
        [StructLayout(LayoutKind.Sequential)]
        sealed class ShellExecuteInfo
        {
            /// <summary>
            /// 60 bytes matches the fifteen four-byte fields below when pointers are 32-bit.
            /// </summary>
            public uint cbSize = 60;
            public uint fMask = 0x0040;
            public IntPtr hwnd = IntPtr.Zero;
            public IntPtr lpVerb = IntPtr.Zero;
            public IntPtr lpFile = IntPtr.Zero;
            public IntPtr lpParameters = IntPtr.Zero;
            public IntPtr lpDirectory = IntPtr.Zero;
            public int nShow = 1;
            public IntPtr hInstApp = IntPtr.Zero;
            public IntPtr lpIDList = IntPtr.Zero;
            public IntPtr lpClass = IntPtr.Zero;
            public IntPtr hkeyClass = IntPtr.Zero;
            public uint dwHotKey = 0;
            public IntPtr hIcon = IntPtr.Zero;
            public IntPtr hProcess = IntPtr.Zero;
        }

        [DllImport("coredll", SetLastError = true)]
        static extern bool ShellExecuteEx(ShellExecuteInfo ex);

        public static void LaunchApp(string strPath)
        {
            ShellExecuteInfo info = new ShellExecuteInfo();

            GCHandle fileHandle = GCHandle.Alloc((strPath + '\0').ToCharArray(), GCHandleType.Pinned);

            info.lpFile = fileHandle.AddrOfPinnedObject();
            info.nShow = 1;

            GCHandle verbHandle = GCHandle.Alloc(("Open" + '\0').ToCharArray(), GCHandleType.Pinned);
            info.lpVerb = verbHandle.AddrOfPinnedObject();

            ShellExecuteEx(info);
            // The handles are freed only after ShellExecuteEx returns, because the native side
            // reads the path and verb through the pinned addresses.
            fileHandle.Free();
            verbHandle.Free();
        }
    }
}
