using System;
using System.Security.Cryptography;
using System.Text;
using Brarenix.Mobile.Core.Services;

namespace Brarenix.Mobile.Core.BiometricSensor
{
    /// <summary>
    /// The ids that this phone shows to readers: each a stable 10-digit number derived from the
    /// device id, one for Bluetooth and one for NFC.
    /// </summary>
    public static class DeviceIdExtensions
    {
        public static string AsBleId(this IDeviceInfo deviceInfo)
        {
            return Derive("BLE", deviceInfo.Id);
        }

        public static string AsNfcId(this IDeviceInfo deviceInfo)
        {
            return Derive("NFC", deviceInfo.Id);
        }

        private static string Derive(string kind, string deviceId)
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(kind + ":" + deviceId));
                return BitConverter.ToUInt32(hash, 0).ToString("D10");
            }
        }
    }
}
