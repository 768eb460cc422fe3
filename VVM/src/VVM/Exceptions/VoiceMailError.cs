using System.Xml.Serialization;

namespace VVM.Exceptions
{
    /// <summary>
    /// Represents an error from the VVM web service
    /// </summary>
    [XmlRoot(ElementName = "VoiceMailResponse")]
    public sealed class VoiceMailError
    {
        #region Fields

        /// <summary>
        /// Elements missing from the response keep their defaults: IsError false, ErrorCode 0, and
        /// null strings. XmlSerializer matches element names case-sensitively.
        /// </summary>
        private int _errorCode;
        private string _errorMessage;
        private bool _isError;
        private string _provisioningUrlBase;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether an error occurred while processing the request
        /// </summary>
        [XmlElement(ElementName = "isError")]
        public bool IsError
        {
            get { return _isError; }
            set { _isError = value; }
        }

        /// <summary>
        /// Gets or sets the error code
        /// </summary>
        [XmlElement(ElementName = "errorCode")]
        public int ErrorCode
        {
            // VoiceMailException.Create picks the exception type from this code, and codes it does
            // not list give the base type.
            get { return _errorCode; }
            set { _errorCode = value; }
        }
            
        /// <summary>
        /// Gets or sets the error message
        /// </summary>
        [XmlElement(ElementName = "errorMessage")]
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
        /// <summary>
        /// Gets or sets the base URL for the provisioning request
        /// </summary>
        [XmlElement(ElementName = "spUrl")]
        public string ProvisioningUrlBase
        {
            get { return _provisioningUrlBase; }
            set { _provisioningUrlBase = value; }
        }

        #endregion
    }
}
