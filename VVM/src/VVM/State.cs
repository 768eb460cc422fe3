/*
 * Re-raises changes in four Windows Mobile system properties (phone radio, calls, incoming call
 * and Bluetooth) as static events, and reports the current phone and Bluetooth status. The static
 * constructor creates one SystemState watcher per property and hooks its Changed event. Each
 * handler reads the current SystemState value to decide which event, if any, to raise.
 */
using System;
using Microsoft.WindowsMobile.Status;

namespace VVM
{
    /// <summary>
    /// The static constructor runs on first use of any member, including subscribing to an event,
    /// so the watchers exist before any handler is attached.
    /// </summary>
    public static class State
    {
        /// <summary>
        /// Static fields keep the watchers reachable for the life of the process, so their Changed
        /// notifications continue.
        /// </summary>
        private static SystemState _flightMode;
        private static SystemState _phoneCall;
        private static SystemState _phoneIncomingCall;
        private static SystemState _blueTooth;

        public static event EventHandler<EventArgs> FlightModeChanged;
        public static event EventHandler<EventArgs> PhoneCallEnded;
        public static event EventHandler<EventArgs> PhoneCallStarted;
        public static event EventHandler<EventArgs> PhoneIncomingCall;
        public static event EventHandler<EventArgs> BluetoothChanged;

        static State()
        {
            _flightMode = new SystemState(SystemProperty.PhoneRadioState);
            _phoneCall = new SystemState(SystemProperty.PhoneCalls);
            _phoneIncomingCall = new SystemState(SystemProperty.PhoneIncomingCall);
            _blueTooth = new SystemState(SystemProperty.BluetoothState);

            _flightMode.Changed += _flightMode_Changed;
            _phoneCall.Changed += _phoneCall_Changed;
            _phoneIncomingCall.Changed += _phoneIncomingCall_Changed;
            _blueTooth.Changed += _blueTooth_Changed;
        }

        private static void _phoneIncomingCall_Changed(object sender, ChangeEventArgs args)
        {
            // Raised only when an incoming call is present; the change back to no incoming call
            // raises nothing.
            if (SystemState.PhoneIncomingCall)
                if (PhoneIncomingCall != null)
                    PhoneIncomingCall(sender, args);
        }

        private static void _phoneCall_Changed(object sender, ChangeEventArgs args)
        {
            // Each change is classified by the current talking state, so a change while no call is
            // talking raises PhoneCallEnded even if no call had started.
            if (SystemState.PhoneCallTalking)
            {
                if (PhoneCallStarted != null)
                    PhoneCallStarted(sender, args);
            }
            else
            {
                if (PhoneCallEnded != null)
                    PhoneCallEnded(sender, args);
            }
        }

        private static void _flightMode_Changed(object sender, ChangeEventArgs args)
        {
            // Subscribers get a plain EventArgs, not the ChangeEventArgs.
            if (FlightModeChanged != null)
                FlightModeChanged(sender, new EventArgs());
        }

        private static void _blueTooth_Changed(object sender, ChangeEventArgs args)
        {
            if (BluetoothChanged != null)
                BluetoothChanged(sender, new EventArgs());
        }

        public static bool Connected
        {
            get
            {
                // The debug flag short-circuits both radio and call checks.
                if (DebugState.AllowFlightModeDataConnection)
                    return true;

                // Example: radio on and no call talking gives true; a call in progress gives
                // false.
                return !SystemState.PhoneRadioOff && !SystemState.PhoneCallTalking;
            }
        }

        public static bool RadioOff
        {
            get { return SystemState.PhoneRadioOff; }
        }

        public static bool PhoneCallTalking
        {
            get { return SystemState.PhoneCallTalking; }
        }

        public static bool BluetoothHandsFreeControl
        {
            get { return SystemState.BluetoothStateHandsFreeControl; }
        }

        public static bool BluetoothHandsFreeAudio
        {
            get { return SystemState.BluetoothStateHandsFreeAudio; }
        }
    }
}
