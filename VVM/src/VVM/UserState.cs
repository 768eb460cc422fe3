/*
 * Holds one process-wide user record that Initialize creates and Current returns; Current throws
 * until Initialize has run. Initialize takes the phone number from a debug setting or the SIM,
 * falling back to the registry, then loads the PIN and the device MIN. Session key, PIN and
 * location stay settable after that.
 */
using System;
using Microsoft.Wireless;
using VVM.Exceptions;

namespace VVM
{
    public class UserState
    {
        #region Private Members
        //now a singleton
        private static UserState _current;

        private string _deviceSource = "WM";
        private string _messageFormat = "QCP";
        private string _location = "VZWX";
        private string _sessionKey = string.Empty;
        private string _pin = string.Empty;
        private string _mobileDeviceNumber = string.Empty;
        private string _mobileDeviceMIN = string.Empty;
        #endregion

        #region Constructor
        private UserState() { }
        public static void Initialize()
        {
            // A fresh instance replaces any earlier one, so calling Initialize again drops a
            // stored session key and location.
            _current = new UserState();
            try
            {
                _current._mobileDeviceNumber = (DebugState.HardCodeNumber)?DebugState.PhoneNumber:Sim.GetPhoneNumber();
                Logger.WriteLine("Number---" + _current._mobileDeviceNumber);
            }
            catch(NoNumberFromSimException)
            {

                Logger.WriteLine("Numberexception ---" + _current._mobileDeviceNumber);
                // Only NoNumberFromSimException falls back to the registry. Any other exception
                // propagates, leaving _current assigned but without a number.
                _current._mobileDeviceNumber = RegistryStore.GetPhoneNumber();
            }
            // Only a non-empty number is written back, so an empty result never overwrites the
            // stored one.
            if (!string.IsNullOrEmpty(_current.MobileDeviceNumber)) { RegistryStore.SetPhoneNumber(_current._mobileDeviceNumber); }
            _current._pin = RegistryStore.GetPin();
            DebugState.OptionalUpgradeAvailable = false;
            _current._mobileDeviceMIN = DeviceManager.GetDeviceMIN();
        }
        #endregion

        #region Properties
        public string MobileDeviceNumber { get { return _mobileDeviceNumber; } }
        public string MobileDeviceMIN { get { return _mobileDeviceMIN; } }
        public string MessageFormat { get { return _messageFormat; } }
        public string DeviceSource { get { return _deviceSource; } }
        public string SessionKey
        {
            get { return _sessionKey; }
            set { _sessionKey = value; }
        }
        public string Pin
        {
            get { return _pin; }
            set { _pin = value; }
        }
        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }
        #endregion
        /// <summary>
        /// Determines if the Pin is valid or not
        /// </summary>
        public bool IsPinValid()
        {
            // Valid means non-empty with every character a digit, because \D matches any
            // non-digit. For example, "1234" passes, while "12a4" and "" fail.
            if (string.IsNullOrEmpty(_pin) || System.Text.RegularExpressions.Regex.IsMatch(_pin, @"\D")) { return false; }
            return true;
        }
        /// <summary>
        /// Return the current UserState object.
        /// </summary>
        public static UserState Current
        {
            get
            {
                if (_current == null) { throw new System.Exception("UserState not initialized"); }
                return _current;
            }
        }
    }
}
