/*
 * Lays out the compose fields handed by reference to MMSLite.dll; because structs default to
 * sequential layout, field order and types fix the native memory layout, and reordering them
 * breaks interop.
 */
using System.Runtime.InteropServices;

namespace Mitevio.Mobile.MMS
{
    public struct VZW_MAILCOMPOSEFIELDS
    {
        public uint cbSize;
        public uint dwFlags;
        /// <summary>
        /// LPTStr marshals each string as a pointer to a platform-default character string.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszTo;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszCc;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszBcc;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszSubject;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszBody;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszAttachments;
        public uint cAttachments; 
        [MarshalAs(UnmanagedType.LPTStr)]
        public string  pszAccount;             
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszMsgClass;
    }
}
