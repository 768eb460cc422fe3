using System;
using VVM.Properties;

namespace VVM.Exceptions
{
    /// <summary>
    /// Thrown when login is attempted without a PIN or data connection
    /// </summary>
    public class NoPinOrDataConnectionException : System.Exception
    {
        /// <summary>
        /// Derives from Exception, not VoiceMailException, so catch blocks for VoiceMailException
        /// do not catch it.
        /// </summary>
        public NoPinOrDataConnectionException()
            : base(Resources.ExceptionNoPinOrDataConnection)
        { }
    }
}
