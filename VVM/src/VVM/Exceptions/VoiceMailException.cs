using System;

namespace VVM.Exceptions
{
    /// <summary>
    /// Base class for all exceptions for reuqests to the VVM web service
    /// </summary>
    public class VoiceMailException : Exception
    {
        #region Fields

        /// <summary>
        /// The error that was returned from the server
        /// </summary>
        private VoiceMailError _error;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the error that was returned from the web service
        /// </summary>
        public VoiceMailError Error
        {
            // Null when the exception was built from a message or with the parameterless
            // constructor.
            get { return _error; }
        }

        #endregion

        #region Constructor

        protected VoiceMailException() { }
        protected VoiceMailException(string message)
            : base(message) { }

        /// <summary>
        /// error must not be null, because its fields are read before the body runs. For example,
        /// code 106 with text "X" gives the message "VVM Error: 106 - X".
        /// </summary>
        protected VoiceMailException(VoiceMailError error)
            : base(string.Format("VVM Error: {0} - {1}", error.ErrorCode, error.ErrorMessage))
        {
            this._error = error;
        }

        #endregion

        #region Methods

        // To create derived exceptions based on error codes

        public static VoiceMailException Create(VoiceMailError error)
        {
            // error must not be null. A response without errorCode deserializes to 0, which falls
            // through to the default case.
            switch (error.ErrorCode)
            {
                case 102: 
                    return new IMAPServerContactException(error);	//IMAP Server Contact Error
                case 106: 
                    return new InvalidLoginException(error);	//Invalid VVM Login Name or Password
                case 110: 
                    return new MailBoxInUseException(error);	//Mailbox In Use
                case 111: 
                    return new NoSuchMessageException(error);	//No Such Message
                case 112: 
                    return new InvalidVoiceMailLocationException(error);	//Invalid Voicemail Location Number
                case 200: 
                    return new XMLParseException(error);	//XML Parse Error
                case 201: 
                    return new NonProvisionedPhoneException(error);	//Non Provisioned Phone, Provisioning Required
                case 202: 
                    return new MailNotInitializedException(error);	//Mail Not Initialized



                // Both self-provisioning codes map to separate types, so callers can catch each
                // one on its own.
                case 402:
                    return new SelfProvisioningContactException(error);
                case 403:
                    return new SelfProvisioningException(error);
                case 600: 
                    return new XmlParseRequestException(error);	//XML Parsing error in service request
                case 601: 
                    return new IncompleteXmlRequestException(error);	//XML Incomplete
                case 602: 
                    return new VVMGatewayContactException(error);	//VVM Gateway Contact Error
                case 603: 
                    return new InvalidVersionNumberException(error);	//Invalid Version Number
                case 608: 
                    return new ProvisioningServerContactException(error);	//Provisioning Server Contact Error
                case 610: 
                    return new SessionExpiredException(error);	//SessionExpired 
                case 620: 
                    return new TranscodingException(error);	//Error due to Transcoding
                // Unlisted codes still keep the server error in Error, so callers can inspect
                // ErrorCode themselves.
                default:
                    return new VoiceMailException(error);
            }
        }

        #endregion

    }
}
