namespace VVM.Exceptions
{
    /// <summary>
    /// The requested self provisioning step is not complete
    /// </summary>
    public sealed class SelfProvisioningException : VoiceMailException
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelfProvisioningException"/> class.
        /// </summary>
        internal SelfProvisioningException(VoiceMailError error)
            : base(error)
        { }

        #endregion

    }
}
