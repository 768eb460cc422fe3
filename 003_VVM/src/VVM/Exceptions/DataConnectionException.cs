using System;

namespace VVM.Exceptions
{
    /// <summary>
    /// The voicemail web service could not be reached.
    /// </summary>
    public class DataConnectionException : Exception
    {
        public DataConnectionException()
            : base("The voicemail service could not be reached.")
        { }
    }
}
