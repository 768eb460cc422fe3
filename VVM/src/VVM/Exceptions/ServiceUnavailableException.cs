namespace VVM.Exceptions
{
    /// <summary>
    /// The service is not available in the user's area
    /// </summary>
    public sealed class ServiceUnavailableException : VoiceMailException
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceUnavailableException"/> class.
        /// </summary>
        internal ServiceUnavailableException(VoiceMailError error)
            : base(error)
        { }

        #endregion
    }
}
