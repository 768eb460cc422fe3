/*
 * Declares the exception type that signals an expired voice-mail session.
 */
namespace VVM.Exceptions
{
    public sealed class SessionExpiredException : VoiceMailException
    {
        public SessionExpiredException() { }

        internal SessionExpiredException(VoiceMailError error)
            : base(error)
        {
        }
    }
} 
