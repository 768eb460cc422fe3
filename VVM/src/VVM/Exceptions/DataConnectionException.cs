using System;
using VVM.Properties;

namespace VVM.Exceptions
{
    /// <summary>
    /// The voicemail web service could not be reached.
    /// </summary>
    public class DataConnectionException : Exception
    {
        public DataConnectionException()
            : base(Resources.ExceptionDataConnection)
        { }
    }
}
