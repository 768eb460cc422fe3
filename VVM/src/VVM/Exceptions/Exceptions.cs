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

    /// <summary>
    /// The login name or password is wrong.
    /// </summary>
    public sealed class InvalidLoginException : VoiceMailException
    {
        internal InvalidLoginException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// The message does not exist.
    /// </summary>
    public sealed class NoSuchMessageException : VoiceMailException
    {
        internal NoSuchMessageException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// The voicemail location number is wrong.
    /// </summary>
    public sealed class InvalidVoiceMailLocationException : VoiceMailException
    {
        internal InvalidVoiceMailLocationException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// The server could not parse XML.
    /// </summary>
    public sealed class XMLParseException : VoiceMailException
    {
        internal XMLParseException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// The phone is not provisioned.
    /// </summary>
    public sealed class NonProvisionedPhoneException : VoiceMailException
    {
        internal NonProvisionedPhoneException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// The self provisioning server could not be contacted.
    /// </summary>
    public sealed class SelfProvisioningContactException : VoiceMailException
    {
        internal SelfProvisioningContactException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// The service request's XML could not be parsed.
    /// </summary>
    public sealed class XmlParseRequestException : VoiceMailException
    {
        internal XmlParseRequestException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// The VVM gateway could not be contacted.
    /// </summary>
    public sealed class VVMGatewayContactException : VoiceMailException
    {
        internal VVMGatewayContactException(VoiceMailError error)
            : base(error)
        {
        }
    }

    /// <summary>
    /// The version number is not valid.
    /// </summary>
    public sealed class InvalidVersionNumberException : VoiceMailException
    {
        internal InvalidVersionNumberException(VoiceMailError error)
            : base(error)
        {
        }
    }
}
