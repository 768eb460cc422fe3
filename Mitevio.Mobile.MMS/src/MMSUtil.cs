namespace Mitevio.Mobile.MMS
{
    /// <summary> MMS helper methods.</summary>
    public class MMSUtil
    {
        /// <summary> Attach media(image, audio, video) to MMS through invoking native MMSLite.dll.</summary>
        /// <param name="myMmsStruct">The MMS struct.</param>
        /// <returns>integer value indicates the outcome.</returns>
        public static int Attach(ref VZW_MAILCOMPOSEFIELDS myMmsStruct)
        {
            // The struct is passed by reference, so the native call may change its fields; the
            // caller's copy reflects those changes after return.
            return NativeMethods.LaunchByCommand(ref myMmsStruct);
        }

        /// <summary> Send audio and/or video file through invoking native MMSLite.dll.</summary>
        /// <param name="myMmsStruct">The MMS struct.</param>
        /// <returns>integer value indicates the outcome.</returns>
        public static int SendVideo(ref VZW_MAILCOMPOSEFIELDS myMmsStruct)
        {
            // Same contract as Attach, but routed to the separate video entry point of the native
            // library.
            return NativeMethods.LaunchByCommandVideo(ref myMmsStruct);
        }
    }
}
