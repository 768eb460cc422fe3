using System;
using VVM.Properties;

namespace VVM.Exceptions
{
    /// <summary>
    /// Exception thrown when trying to log in while on the phone
    /// </summary>
    public sealed class LoginWhileOnPhoneCallException : VoiceMailException
    {
        #region Constructor

        /// <summary>
        /// Message comes from a resource string, so Error stays null because no server error
        /// exists.
        /// </summary>
        public LoginWhileOnPhoneCallException()
            : base(Resources.ExceptionLoginWhileOnPhoneCall)
        { }
        #endregion

    }
}
