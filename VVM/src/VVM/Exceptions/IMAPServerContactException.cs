namespace VVM.Exceptions
{
    /// <summary>
    /// The IMAP server could not be contacted
    /// </summary>
    public sealed class IMAPServerContactException : VoiceMailException
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="IMAPServerContactException"/> class.
        /// </summary>
        internal IMAPServerContactException(VoiceMailError error)
            : base(error)
        { }

        #endregion
    }
}
