/*
 * Takes a recipient, a subject and one attachment from the command line and fills the
 * compose-fields structure with them. It passes the structure by reference to MMSUtil.Attach, or
 * to SendVideo when the first argument is --video, and prints the call's result.
 */
using System;
using System.Runtime.InteropServices;
using Mitevio.Mobile.MMS;

namespace MMSExample
{
    /// <summary>
    /// MMSExample [--video] TO SUBJECT ATTACHMENT: hands the message to the device's MMS composer.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            bool video = args.Length > 0 && args[0] == "--video";
            // With --video, four arguments are needed, otherwise three. Any other count prints the
            // usage line and returns 2.
            if (args.Length != (video ? 4 : 3))
            {
                Console.Error.WriteLine("usage: MMSExample [--video] TO SUBJECT ATTACHMENT");
                return 2;
            }
            int first = video ? 1 : 0;
            VZW_MAILCOMPOSEFIELDS fields = new VZW_MAILCOMPOSEFIELDS
            {
                pszTo = args[first],
                pszSubject = args[first + 1],
                pszAttachments = args[first + 2],
                cAttachments = 1,
            };
            // cbSize carries the marshalled size of the structure passed to the call.
            fields.cbSize = (uint)Marshal.SizeOf(fields);
            int result = video ? MMSUtil.SendVideo(ref fields) : MMSUtil.Attach(ref fields);
            Console.WriteLine("{0} returned {1}", video ? "SendVideo" : "Attach", result);
            // Returns 0 whatever the MMS call returned.
            return 0;
        }
    }
}
