using System.Resources;
using VVM.Properties;

namespace VVM.Exceptions
{
    /// <summary>
    /// The XML request is incomplete
    /// </summary>
    public sealed class IncompleteXmlRequestException : VoiceMailException
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="IncompleteXmlRequestException"/> class.
        /// </summary>
        internal IncompleteXmlRequestException(VoiceMailError error)
            : base(error)
        { }

        #endregion

    }
}
