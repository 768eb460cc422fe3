/*
 * Keeps application settings as values under a per-user key below Software in the current-user
 * hive. SetValue creates the key path as needed and writes, GetValue reads, and DeleteValue
 * removes. The PIN and phone number are written with encrypted set, so they are stored as Base64
 * text from Rijndael.Encrypt and decrypted on read; other settings are stored as given. GetVolume
 * and SetVmailNotification use system keys outside the application key.
 */
using System.Windows.Forms;
using Microsoft.Win32;

using VVM.Classes;

namespace VVM
{
    public static class RegistryStore
    {
        
        public static void SetPin(string pin)
        {
            SetValue("Pin", pin, true);
        }

        public static string GetPin()
        {
            // Any failure, such as a missing key or value or a decryption error, returns an empty
            // string instead of throwing.
            try
            {
                return GetValue("Pin", true).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        public static void DeletePin()
        {
            DeleteValue("Pin");
        }

        public static void SetPasswordPolicyAccepted()
        {
            // Stored as the text of true.ToString(), which GetPasswordPolicyAccepted parses back
            // with bool.Parse; a missing or unparsable value reads as false.
            SetValue("PasswordPolicyAccepted", true.ToString(), false);
        }

        public static bool GetPasswordPolicyAccepted()
        {
            try
            {
                return bool.Parse(GetValue("PasswordPolicyAccepted", false).ToString());
            }
            catch
            {
                return false;
            }
        }

        public static void SetPhoneNumber(string phoneNumber)
        {
            SetValue("PhoneNumber", phoneNumber, true);
        }

        public static string GetPhoneNumber()
        {
            try
            {
                return GetValue("PhoneNumber", true).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static void SetProvisionURL(string provisionURL)
        {
            SetValue("ProvisionURL", provisionURL, false);
        }
        public static string GetProvisionURL()
        {
            // Unlike the PIN and phone-number getters, this getter and the plain getters after it
            // catch nothing, so a missing key or value reaches the caller as an exception.
            return GetValue("ProvisionURL", false).ToString();
        }
        public static void DeleteProvisionURL()
        {
            DeleteValue("ProvisionURL");
        }

        public static void SetDeviceMIN(string deviceMIN)
        {
            SetValue("DeviceMIN", deviceMIN, false);
        }
        public static string GetDeviceMIN()
        {
            return GetValue("DeviceMIN", false).ToString();
        }
        public static void DeleteDeviceMIN()
        {
            DeleteValue("DeviceMIN");
        }

        public static void SetSMSNotification(string smsnotification)
        {
            SetValue("SMSNotification", smsnotification, false);
        }
        public static string GetSMSNotification()
        {
            return GetValue("SMSNotification", false).ToString();
        }
        public static void DeleteSMSNotification()
        {
            DeleteValue("SMSNotification");
        }

        public static void SetAudioOutput(string output)
        {
            SetValue("AudioOutput", output, false);
        }
        public static string GetAudioOutput()
        {
            return GetValue("AudioOutput", false).ToString();
        }
        public static void DeleteAudioOutput()
        {
            DeleteValue("AudioOutput");
        }

        public static bool MessageCountExists()
        {
            try
            {
                // The cast succeeds only when the value exists and is stored as an int, the way
                // SetMessageCount writes it; anything else counts as absent.
                int count = (int)GetValue("MessageCount", false);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static void SetMessageCount(int count)
        {
            // Passed as an int rather than a string, so it is stored as an integer value that
            // MessageCountExists can cast back.
            SetValue("MessageCount", count, false);
        }

        public static void DeleteMessageCount()
        {
            DeleteValue("MessageCount");
        }


        public static int GetVolume()
        {
            int value = 0;

            try
            {
                RegistryKey hkcu = Registry.CurrentUser;
                RegistryKey volumeKey = hkcu.OpenSubKey("ControlPanel\\Volume");
                if (volumeKey != null)
                {
                    object oValue = volumeKey.GetValue("Volume");
                    // A missing key leaves the value at 0. A missing value or non-numeric text
                    // throws into the catch, which also yields 0.
                    value = int.Parse(oValue.ToString());
                }
            }
            catch
            {
                value = 0;
            }

            return value;
        }

        /// <summary>
        /// Sets a value on the status and soft key
        /// </summary>
        public static void SetVmailNotification(int count)
        {
            int line2Count = 0;

            try
            {
                RegistryKey line1Key = Registry.CurrentUser.OpenSubKey("System\\State\\Messages\\vmail\\Line1\\Unread", true);
                line1Key.SetValue("Count", count);
                line1Key.Close();

                //Read the count for line 2
                RegistryKey line2Key = Registry.CurrentUser.OpenSubKey("System\\State\\Messages\\vmail\\Line2\\Unread", true);
                try
                {
                    line2Count = (int)line2Key.GetValue("Count");
                }
                catch
                {

                }
                if (line2Key != null)
                    line2Key.Close();

                RegistryKey totalCountKey = Registry.CurrentUser.OpenSubKey("System\\State\\Messages\\vmail\\Total\\Unread", true);
                totalCountKey.SetValue("Count", count + line2Count);
                totalCountKey.Close();
            }
            catch
            {
                //this is not needed. if it fails just do nothing
            }
        }

        private static void DeleteValue(string name)
        {
            RegistryKey hkcu = Registry.CurrentUser;
            RegistryKey appsKey = hkcu.OpenSubKey("Software\\Dalradex\\VVM", true);
            // The false argument makes deleting an absent value a no-op. The application key
            // itself must exist, because OpenSubKey returns null otherwise.
            appsKey.DeleteValue(name, false);
            appsKey.Close();
        }

        private static void SetValue(string name, object value, bool encrypted)
        {
            // Encryption is applied to the value's string form, so an encrypted setting is always
            // stored as a string.
            if (encrypted)
                value = Rijndael.Encrypt(value.ToString(), true);
            RegistryKey hkcu = Registry.CurrentUser;
            RegistryKey softwareKey = hkcu.OpenSubKey("Software", true);
            // CreateSubKey opens an existing key or creates a missing one, so the first write
            // builds the path; only the Software key must already exist.
            RegistryKey dalradexKey = softwareKey.CreateSubKey("Dalradex");
            RegistryKey appsKey = dalradexKey.CreateSubKey("VVM");
            appsKey.SetValue(name, value);
            appsKey.Close();
            dalradexKey.Close();
            softwareKey.Close();
        }

        private static object GetValue(string name, bool encrypted)
        {
            RegistryKey hkcu = Registry.CurrentUser;
            RegistryKey appsKey = hkcu.OpenSubKey("Software\\Dalradex\\VVM");
            object value = appsKey.GetValue(name);
            appsKey.Close();
            if (encrypted)
                return Rijndael.Decrypt(value.ToString(), true);
            else
                return value;
        }
    }
}
