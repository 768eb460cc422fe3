using System.Resources;
using VVM.Properties;

namespace VVM.Exceptions
{
    /// <summary>
    /// The mailbox has not been initialized.
    /// </summary>
    public sealed class MailNotInitializedException : VoiceMailException
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MailNotInitializedException"/> class.
        /// </summary>
        internal MailNotInitializedException(VoiceMailError error)
            : base(error)
        { }

        #endregion

    }
}
