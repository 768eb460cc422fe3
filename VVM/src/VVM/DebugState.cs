/*
 * Holds debug switches and settings as static properties. They are set once from the application
 * settings file on first use of the class and can be changed in code afterwards.
 */
using System;
using System.Configuration;

namespace VVM
{
    /// <summary>
    /// The program's debug settings, first read from the settings file that ships with it.
    /// </summary>
    public static class DebugState
    {
        public static bool AllowFlightModeDataConnection { get; set; } = IsSet("AllowFlightModeDataConnection");
        public static bool HardCodeNumber { get; set; } = IsSet("HardCodeNumber");
        public static string PhoneNumber { get; set; } = ConfigurationManager.AppSettings["PhoneNumber"];
        public static string WebServiceEndPoint { get; set; } = ConfigurationManager.AppSettings["WebServiceEndPoint"];
        /// <summary>
        /// These two are not read from the settings file; they start as null and false.
        /// </summary>
        public static string UpgradeUrl { get; set; }
        public static bool OptionalUpgradeAvailable { get; set; }

        private static bool IsSet(string name)
        {
            // Only the text "true", in any letter case, turns a switch on; a missing key or any
            // other value leaves it off.
            return string.Equals(ConfigurationManager.AppSettings[name], "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
