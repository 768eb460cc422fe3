// Stand-in for the Windows Mobile SDK's Microsoft.WindowsMobile.Status (not the SDK itself): a
// phone with its radio on and no call, whose states change only through SystemState.Change.
using System;
using System.Collections.Generic;

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
        /// <summary>1 while the radio is off.</summary>
        PhoneRadioState,
        /// <summary>1 while a call is talking.</summary>
        PhoneCalls,
        /// <summary>1 while a call is ringing.</summary>
        PhoneIncomingCall,
        /// <summary>Flags: 1 hands-free control, 2 hands-free audio.</summary>
        BluetoothState
    }

    public class ChangeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Watches one system property and raises Changed when it changes.
    /// </summary>
    public class SystemState
    {
        private static readonly Dictionary<SystemProperty, int> values = new Dictionary<SystemProperty, int>();
        private static readonly List<SystemState> watchers = new List<SystemState>();
        private readonly SystemProperty property;

        public SystemState(SystemProperty property)
        {
            this.property = property;
            lock (watchers)
                watchers.Add(this);
        }

        public event EventHandler<ChangeEventArgs> Changed;

        public static bool PhoneRadioOff { get { return Value(SystemProperty.PhoneRadioState) != 0; } }
        public static bool PhoneCallTalking { get { return Value(SystemProperty.PhoneCalls) != 0; } }
        public static bool PhoneIncomingCall { get { return Value(SystemProperty.PhoneIncomingCall) != 0; } }
        public static bool BluetoothStateHandsFreeControl { get { return (Value(SystemProperty.BluetoothState) & 1) != 0; } }
        public static bool BluetoothStateHandsFreeAudio { get { return (Value(SystemProperty.BluetoothState) & 2) != 0; } }

        /// <summary>
        /// Sets a property, as the phone would, and raises Changed on each instance that watches it.
        /// </summary>
        public static void Change(SystemProperty property, int value)
        {
            List<SystemState> watching;
            lock (watchers)
            {
                values[property] = value;
                watching = watchers.FindAll(w => w.property == property);
            }
            foreach (SystemState state in watching)
                if (state.Changed != null)
                    state.Changed(state, new ChangeEventArgs());
        }

        private static int Value(SystemProperty property)
        {
            lock (watchers)
                return values.TryGetValue(property, out int value) ? value : 0;
        }
    }
}
