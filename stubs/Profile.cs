// Stand-in for the ASCOM Platform's Profile (ASCOM.Utilities, not served here). It keeps each
// driver's values for real under HKEY_CURRENT_USER\Software\ASCOM\<DeviceType> Drivers\<driverId>,
// which Mono keeps in files under the user's home.
using System;
using Microsoft.Win32;

namespace ASCOM.Utilities
{
    public class Profile : IDisposable
    {
        public string DeviceType { get; set; }

        private string KeyName(string driverId)
        {
            return @"Software\ASCOM\" + DeviceType + @" Drivers\" + driverId;
        }

        public string GetValue(string driverId, string name, string subKey, string defaultValue)
        {
            string keyName = string.IsNullOrEmpty(subKey) ? KeyName(driverId) : KeyName(driverId) + @"\" + subKey;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? defaultValue : value.ToString();
            }
        }

        public void WriteValue(string driverId, string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName(driverId)))
            {
                key.SetValue(name, value);
            }
        }

        // The description is the key's default value.
        public void Register(string driverId, string description)
        {
            WriteValue(driverId, string.Empty, description);
        }

        public void Unregister(string driverId)
        {
            Registry.CurrentUser.DeleteSubKeyTree(KeyName(driverId), false);
        }

        public void Dispose()
        {
        }
    }
}
