using System;
using Microsoft.Wireless;

namespace VVM
{
    #region enums

    // Font sizes for displays
    //
    /// <summary>
    /// Font sizes for displays
    /// </summary>
    public enum DisplayFont
    {
        /// <summary>
        /// Ordered from largest to smallest, so a higher value means a smaller font.
        /// </summary>
        XXXLarge = 0,
        XXLarge = 1,
        XLarge,
        Large,
        Medium,
        Small
    }

    // List of identifiers for each phone number type.
    //
    /// <summary>
    /// List of identifiers for each phone number type.
    /// </summary>
    public enum PhoneNumberType
    {
        /// <summary>
        /// Values start at zero and follow declaration order, so reordering changes any stored or
        /// indexed value.
        /// </summary>
        BusinessTelephoneNumber = 0,
        RadioTelephoneNumber,
        CarTelephoneNumber,
        CompanyTelephoneNumber,
        HomeTelephoneNumber,
        MobileTelephoneNumber,
        BusinessFaxNumber,
        HomeFaxNumber,
        /// <summary>
        /// Unlisted is last, after every real number kind.
        /// </summary>
        Unlisted
    }

    // Indicates the display orientation of the device.
    //
    /// <summary>
    /// Indicates the display orientation of the device.
    /// </summary>
    public enum DisplayMode
    {
        Portrait = 0,
        Landscape,
        Square
    }

    // Types of visual voicemail message icons.
    //
    public enum VoiceMailIcon
    {
        /// <summary>
        /// Implicit values follow declaration order; inserting a member shifts every later value.
        /// </summary>
        Unopened = 0,
        Opened,
        Playing,
        Urgent,
        Private,
        System,
        Expiring
    }

    // Types of visual voicemail.
    //
    public enum VoiceMailType
    {
        Voice = 0,
        Fax,
        DeliveryStatus,
        ReceiptDisposition,
        System,
        /// <summary>
        /// Unknown is last rather than zero, so a default VoiceMailType is Voice.
        /// </summary>
        Unknown
    }

    #endregion enums

    #region delegates

    public delegate void StartLoadEventHandler(Object sender, EventArgs e);

    #endregion delegates
}
