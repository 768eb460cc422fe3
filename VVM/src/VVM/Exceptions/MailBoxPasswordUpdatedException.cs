using System.Resources;

using VVM.Properties;

namespace VVM.Exceptions
{
    /// <summary>
    /// Mailbox password updated since the last retrieval. User must be re-provisioned.
    /// </summary>
    public class MailBoxPasswordUpdatedException : VoiceMailException
    {
        /// <summary>
        /// Carries no server error, so Error stays null and Message is the default.
        /// </summary>
        public MailBoxPasswordUpdatedException()
        {

        }
    }
}
