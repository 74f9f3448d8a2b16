using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Brarenix.Mobile.BTReader.Helpers
{
    /// <summary>
    /// What the app keeps in the phone's preferences.
    /// </summary>
    public static class AppSettings
    {
        private const string EulaAcceptedKey = "EulaAccepted";
        private const string RangeOfDetectionKey = "RangeOfDetection";
        private const string LanguageKey = "Language";
        private const string DevicesKey = "Devices";

        /// <summary>
        /// The support address that the Help and Info mails go to.
        /// </summary>
        public const string EmailAddress = "support@contoso.example";

        public static bool IsEulaAccepted
        {
            get => Preferences.Get(EulaAcceptedKey, false);
            set => Preferences.Set(EulaAcceptedKey, value);
        }

        /// <summary>
        /// The weakest signal (RSSI, dBm) of a reader that the scan lists; by default all are.
        /// </summary>
        public static int RangeOfDetection
        {
            get => Preferences.Get(RangeOfDetectionKey, int.MinValue);
            set => Preferences.Set(RangeOfDetectionKey, value);
        }

        /// <summary>
        /// The chosen culture's name; English until one is chosen.
        /// </summary>
        public static string Language
        {
            get => Preferences.Get(LanguageKey, "en-US");
            set => Preferences.Set(LanguageKey, value);
        }

        public static KnownDevices Devices { get; } = new KnownDevices();

        /// <summary>
        /// The saved readers, one entry per address.
        /// </summary>
        public class KnownDevices
        {
            public IEnumerable<KnownDevice> All =>
                JsonConvert.DeserializeObject<List<KnownDevice>>(Preferences.Get(DevicesKey, "[]"));

            /// <summary>
            /// Adds the device, replacing a saved one with the same address.
            /// </summary>
            public void Add(KnownDevice device)
            {
                Save(All.Where(d => d.Address != device.Address).Append(device));
            }

            public void Remove(KnownDevice device)
            {
                Save(All.Where(d => d.Address != device.Address));
            }

            private static void Save(IEnumerable<KnownDevice> devices)
            {
                Preferences.Set(DevicesKey, JsonConvert.SerializeObject(devices));
            }
        }
    }
}
