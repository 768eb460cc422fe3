/*
 * Declares entry points into the native MMSLite.dll; each passes the compose struct by reference,
 * so native code may read or update it.
 */
using System.Runtime.InteropServices;

namespace Mitevio.Mobile.MMS
{
    internal static class NativeMethods
    {
        [DllImport("MMSLite.dll", SetLastError = true)]
        public static extern int LaunchByCommand(ref VZW_MAILCOMPOSEFIELDS myMmsStruct);

        [DllImport("MMSLite.dll", SetLastError = true)]
        public static extern int LaunchByCommandVideo(ref VZW_MAILCOMPOSEFIELDS myMmsStruct);
    }
}
