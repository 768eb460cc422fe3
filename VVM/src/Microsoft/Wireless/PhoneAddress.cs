using System;

namespace Microsoft.Wireless
{
    // Type of address stored in PhoneAddress.
    //
    /// <summary>
    /// Type of address stored in PhoneAddress.
    /// </summary>
#pragma warning disable 1591
    public enum AddressType
    {
        Unknown = 0,
        International = 1,
        National = 2,
        NetworkSpecific = 3,
        Subscriber = 4,
        Alphanumeric = 5,
        Abbreviated = 6
    }
#pragma warning restore 1591

    #region PhoneAddress

    /// <summary>
    /// A value type, so copies are independent; Address is null in a default instance.
    /// </summary>
    public struct PhoneAddress
    {
        /// <summary>
        /// Defaults to Unknown, which is zero.
        /// </summary>
        public AddressType AddressType;
        public String Address;
    }

    #endregion PhoneAddress
}
