using System;
using VVM.Properties;

namespace VVM.Exceptions
{
    /// <summary>
    /// Carries the VoiceMailError that made transcoding fail; created only inside this assembly.
    /// </summary>
    public sealed class TranscodingException : VoiceMailException
    {
        internal TranscodingException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// Derives from Exception, not VoiceMailException, so it has no VoiceMailError and its message
    /// comes from resources.
    /// </summary>
    public class RequiredUpgradeException : Exception
    {
        public RequiredUpgradeException()
            : base(Resources.ExceptionRequiredUpgrade)
        {
        }
    }

    public sealed class ProvisioningServerContactException : VoiceMailException
    {
        internal ProvisioningServerContactException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// Raised with a VoiceMailError when the mailbox is in use elsewhere.
    /// </summary>
    public sealed class MailBoxInUseException : VoiceMailException
    {
        internal MailBoxInUseException(VoiceMailError error)
            : base(error)
        {
        }
    }
}
