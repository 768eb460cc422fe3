using System;

namespace VVM.Exceptions
{
    /// <summary>
    /// The SIM gave no phone number.
    /// </summary>
    public class NoNumberFromSimException : Exception
    {
        public NoNumberFromSimException()
        { }
    }
}
