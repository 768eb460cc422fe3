/*
 * Places a voice call through the native PhoneMakeCall API. Both MakeCall overloads end in the
 * two-argument one. It fills a PhoneMakeCallInfo with a pinned, null-terminated copy of the number
 * and a flag that chooses whether to prompt before dialing, then turns a nonzero native result
 * into an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Wireless
{
    public class Phone
    {
        [StructLayout(LayoutKind.Sequential)]
        struct PhoneMakeCallInfo
        {
            public IntPtr cbSize;
            public IntPtr dwFlags;
            public IntPtr pszDestAddress;
            public IntPtr pszAppName;
            public IntPtr pszCalledParty;
            public IntPtr pszComment;
        };

        static long PMCF_DEFAULT = 0x00000001;
        static long PMCF_PROMPTBEFORECALLING = 0x00000002;

        [DllImport("phone.dll")]
        private static extern IntPtr PhoneMakeCall(ref PhoneMakeCallInfo ppmci);

        public static void MakeCall(string PhoneNumber)
        {
            MakeCall(PhoneNumber, false);
        }
        public static void MakeCall(string PhoneNumber, bool PromptBeforeCall)
        {
            unsafe
            {
                // The native side reads a null-terminated wide string, so the terminator is
                // appended before the characters are copied into the array that gets pinned.
                PhoneNumber = PhoneNumber + '\0';
                char[] p = PhoneNumber.ToCharArray();

                // pszDestAddress points into this pinned array, so PhoneMakeCall must be called
                // inside this block, where the address stays valid.
                fixed (char* pPhone = p)
                {
                    PhoneMakeCallInfo CallInfo = new PhoneMakeCallInfo();

                    CallInfo.cbSize = (IntPtr)Marshal.SizeOf(CallInfo);

                    CallInfo.pszDestAddress = (IntPtr)pPhone;
                    if (PromptBeforeCall)
                        CallInfo.dwFlags = (IntPtr)PMCF_PROMPTBEFORECALLING;
                    else
                        CallInfo.dwFlags = (IntPtr)PMCF_DEFAULT;

                    if (PhoneMakeCall(ref CallInfo) != IntPtr.Zero)
                        throw new Exception("Could not place the call");
                }
            }
        }
    }
}
